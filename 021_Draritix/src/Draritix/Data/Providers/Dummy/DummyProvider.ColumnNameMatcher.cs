/*
 * Compares a column filter's name with the name of one column, ignoring case. The matcher holds a
 * column position and a lookup state, and on each call it reads the name at that position from the
 * state's shared field collection.
 */
using System;
using Discretion2;

namespace Draritix.Data.Providers.Dummy;

public partial class DummyProvider
{
    private sealed class ColumnLookupState
    {
        public DatabaseColumnDefinitionCollection fields;
    }

    private sealed class ColumnNameMatcher
    {
        public int ColumnIndex;
        public ColumnLookupState lookupState;

        internal bool MatchesColumnName(ExpressionEvaluator.ColumnFilter filter)
        {
            // Ordinal case-insensitive, so "Name" matches "NAME".
            return string.Equals(filter.ColumnName, lookupState.fields[ColumnIndex].Name, StringComparison.OrdinalIgnoreCase);
        }
    }
}
