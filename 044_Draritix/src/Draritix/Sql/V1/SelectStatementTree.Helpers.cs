using System;
using System.Collections.Generic;
using System.Linq;

using Draritix.Basics;
using Draritix.Data;

namespace Draritix.Sql.V1;

/// <summary>
/// Lookups of the select statement tree used while its parts are prepared and executed.
/// </summary>
internal partial class SelectStatementTree
{
    /// <summary>
    /// The .NET data types whose values are equal only when they are the same value, so that the
    /// key of a group holds the value of each of its rows. Of other types equal values may
    /// differ, such as 1.0 and 1.00 as decimal or a moment in another time zone.
    /// </summary>
    private static readonly HashSet<string> dataTypesHeldByTheKeyOfAGroup = new(StringComparer.OrdinalIgnoreCase)
    {
        DotnetDataType.Boolean,
        DotnetDataType.Byte,
        DotnetDataType.SByte,
        DotnetDataType.Char,
        DotnetDataType.Int16,
        DotnetDataType.Int32,
        DotnetDataType.Int64,
        DotnetDataType.UInt16,
        DotnetDataType.UInt32,
        DotnetDataType.UInt64,
        DotnetDataType.Guid,
        DotnetDataType.String,
        DotnetDataType.TimeSpan
    };

    /// <summary>
    /// Labels of the columns the select list reads, by column name; filled from the columns of the
    /// source when the projection is described.
    /// </summary>
    private Dictionary<string, string> nameToLabelMapping = new(SqlUtility.ColumnNameComparer);

    /// <summary>
    /// Labels of the columns by name; of two columns of the same name the first counts.
    /// </summary>
    private static Dictionary<string, string> GetNameToLabelMapping(IEnumerable<DatabaseColumn> sourceColumns)
    {
        var result = new Dictionary<string, string>(SqlUtility.ColumnNameComparer);

        foreach (var column in sourceColumns ?? [])
        {
            if (column?.Name != null && !string.IsNullOrEmpty(column.LabelSingular))
            {
                result.TryAdd(column.Name, column.LabelSingular);
            }
        }

        return result;
    }

    /// <summary>
    /// Positions in the rows of the top join of the columns a where condition reads; null when the
    /// condition reads no column or a name which is not a column of the joined rows.
    /// </summary>
    /// <param name="owner">Owner.</param>
    /// <param name="executionOptions">Execution options.</param>
    /// <param name="top">Top join of the chain.</param>
    /// <param name="whole">The condition.</param>
    private static int[] GetPositionsForWherePushDown(GlobalState owner, ExecutionOptions executionOptions, JoinIterator top, JoinPredicateOperand whole)
    {
        // An identifier which resolved to no column is read from an enclosing row, which is only
        // known on top.
        if (whole?.FieldsUsed == null
            || whole.FieldsUsed.Length == 0
            || whole.FieldIdentifierCount > whole.FieldsUsed.Length)
        {
            return null;
        }

        var positions = new SortedSet<int>();

        foreach (var field in whole.FieldsUsed)
        {
            var position = -1;

            for (var i = 0; i < top.FieldCount; i++)
            {
                if (ReferenceEquals(top.Fields[i], field))
                {
                    position = i;

                    break;
                }
            }

            if (position < 0)
            {
                // Only a name that denotes one column of the joined rows can be placed.
                var matches = Enumerable.Range(0, top.FieldCount)
                                        .Where(i => SqlUtility.ColumnNameComparer.Equals(top.Fields[i].NameWithSourceAlias, field.NameWithSourceAlias))
                                        .Take(2)
                                        .ToArray();

                if (matches.Length != 1)
                {
                    return null;
                }

                position = matches[0];
            }

            positions.Add(position);
        }

        return positions.ToArray();
    }

    /// <summary>
    /// The lowest input of the joins of the chain which holds every column at the positions, and on
    /// which a where condition gives the same rows: an input which no join from there to the top
    /// pads with nulls. Null when there is none.
    /// </summary>
    /// <param name="joinChain">Joins along the left inputs, from the top down.</param>
    /// <param name="positions">Positions in the rows of the top join of the columns read.</param>
    private static (JoinIterator join, WherePushDownSide side)? FindLowestInputForWherePushDown(List<JoinIterator> joinChain, int[] positions)
    {
        var minimum = positions.Min();
        var maximum = positions.Max();

        for (var level = joinChain.Count - 1; level >= 0; level--)
        {
            // The input must sit in the left input of every join above it, and those joins must
            // keep the rows of their left input as they are.
            if (joinChain.Take(level).Any(above => PadsWithNulls(above.JoinDefinition.JoinType, WherePushDownSide.Left)))
            {
                continue;
            }

            var join      = joinChain[level];
            var leftCount = join.LeftResultSet.FieldCount;

            // The columns of the left input come first in the joined rows, then those of the right
            // input; a semi join or scalar subquery between two joins adds its columns after them.
            if (maximum < leftCount)
            {
                if (!PadsWithNulls(join.JoinDefinition.JoinType, WherePushDownSide.Left))
                {
                    return (join, WherePushDownSide.Left);
                }
            }
            else if (minimum >= leftCount && maximum < leftCount + join.RightResultSet.FieldCount)
            {
                if (!PadsWithNulls(join.JoinDefinition.JoinType, WherePushDownSide.Right))
                {
                    return (join, WherePushDownSide.Right);
                }
            }
        }

        return null;
    }

    /// <summary>
    /// Whether the join adds rows padded with nulls for the rows of the other input without a match
    /// on that side; a condition evaluated on that input before the join would then give other rows.
    /// </summary>
    private static bool PadsWithNulls(JoinType joinType, WherePushDownSide side)
        => joinType switch
           {
               JoinType.FullOuter or JoinType.Outer => true,
               JoinType.LeftOuter                   => side == WherePushDownSide.Right,
               JoinType.RightOuter                  => side == WherePushDownSide.Left,
               _                                    => false
           };

    /// <summary>
    /// Compares a qualifier and column name with the column name comparer.
    /// </summary>
    private sealed class QualifiedColumnComparer : IEqualityComparer<(string qualifier, string column)>
    {
        internal static readonly QualifiedColumnComparer Instance = new();

        public bool Equals((string qualifier, string column) x, (string qualifier, string column) y)
            => SqlUtility.ColumnNameComparer.Equals(x.qualifier ?? string.Empty, y.qualifier ?? string.Empty)
               && SqlUtility.ColumnNameComparer.Equals(x.column ?? string.Empty, y.column ?? string.Empty);

        public int GetHashCode((string qualifier, string column) obj)
            => HashCode.Combine(
                SqlUtility.ColumnNameComparer.GetHashCode(obj.qualifier ?? string.Empty),
                SqlUtility.ColumnNameComparer.GetHashCode(obj.column ?? string.Empty));
    }
}
