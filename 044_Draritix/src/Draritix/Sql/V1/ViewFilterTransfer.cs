using System.Collections.Generic;

using Draritix.Basics;
using Draritix.Data;

namespace Draritix.Sql.V1;

/// <summary>
/// Carries the filters of the reader of a view over to the rows of the select of the view, below
/// its select list.
/// </summary>
internal static class ViewFilterTransfer
{
    /// <summary>
    /// The column below the select list that each column of the select list hands through, keyed
    /// by the name under which the select list names it, as the select list iterator does; null
    /// for a column computed by the select list. Of two columns of the same name only the first is
    /// kept.
    /// </summary>
    /// <param name="owner">Owner.</param>
    /// <param name="executionOptions">Execution options.</param>
    /// <param name="selectNameColumnMapping">Columns of the select list: source position, column below, column of the select list, whether it may be handed down with its name, origin path.</param>
    internal static Dictionary<string, DatabaseColumn> GetColumnMapping(
        GlobalState                                                   owner,
        ExecutionOptions                                              executionOptions,
        List<(int, DatabaseColumn, DatabaseColumn, bool, string)> selectNameColumnMapping)
    {
        var result = new Dictionary<string, DatabaseColumn>(selectNameColumnMapping.Count, SqlUtility.ColumnNameComparer);

        foreach (var (_, source, value, mayBeHandedDown, _) in selectNameColumnMapping)
        {
            var name = mayBeHandedDown ? value.Name : value.MostUnqualifiedName;

            result.TryAdd(name, source);
        }

        return result;
    }
}
