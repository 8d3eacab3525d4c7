using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text;

using Draritix.Basics;
using Draritix.Data;

namespace Draritix.Sql.V1;

/// <summary>
/// Utility class for use when compiling expressions, like fetching generic methods.
/// </summary>
public static partial class ExpressionUtility
{
    /// <summary>
    /// Appended after every column value so that, for example, a row with values "a" and "bc" and a
    /// row with values "ab" and "c" build different keys.
    /// </summary>
    private const String cSeperator = "!!##%%&&((";

    /// <summary>
    /// Check if the given instance or type reference is not null, to facilitate Sonarqube.
    /// </summary>
    internal static T RequireMember<T>(T? v, String methodOrPropertyName)
    {
        if (v is null)
        {
            var gs     = GlobalState.ForMethod ("ThrowIfNull");
            var defOpt = ExecutionOptions.GetDefaultExecutionOptions (gs, null);

            throw new DraritixSystemException(gs, defOpt, "itgensql452", $"Missing refected method/property '{methodOrPropertyName}'.");
        }

        return v!;
    }

    /// <summary>
    /// Combines the leading ISparseArray columns into an object for an in memory dictionary group operation.
    /// </summary>
    public static object? CombineColumnValues(ISparseArray row, String splitter = ExpressionUtility.cSeperator)
    {
        var groupByColumns = Enumerable.Range(0, row.Length).ToArray();
        return ExpressionUtility.CombineColumnValues(row, groupByColumns, splitter);
    }

    /// <summary>
    /// Combines the ISparseArray columns into an object for an in memory dictionary group operation.
    /// </summary>
    public static object? CombineColumnValues(ISparseArray row, int[] groupByColumns, String splitter = ExpressionUtility.cSeperator)
    {
        // With no columns there is no key, and null is returned.
        if (groupByColumns is null || groupByColumns.Length == 0)
        {
            return null;
        }

        // A single column keeps its own value as the key, so equality is decided by that value's
        // type rather than by its text.
        if (groupByColumns.Length == 1)
        {
            return row[groupByColumns[0]];
        }

        // Capacity is only a guess of 40 characters per column; longer values just grow the
        // builder.
        var sb = new StringBuilder(groupByColumns.Length * 40);

        foreach (var i in groupByColumns)
        {
            // Values are appended as text, so two values that print alike, and null next to an
            // empty string, give the same key.
            sb.Append(row[i]);
            sb.Append(splitter);
        }

        return sb.ToString();
    }

    /// <summary>
    /// Distinct of enumerable.
    /// </summary>
    public static IEnumerable<ISparseArray> Distinct(GlobalState owner, ExecutionOptions executionOptions, IEnumerable<ISparseArray> enumerable)
    {
         var rowsPassed = new HashSet<Object>();

         foreach (var item in enumerable)
         {
             // Add succeeds only for unique items.

             var key = ExpressionUtility.CombineColumnValues(item);

             // A null key can be added once, so rows whose key is null collapse to the first of
             // them.
             if (rowsPassed.Add(key!))
             {
                 yield return item;
             }
         }
    }
    
    /// <summary>
    /// Intersect of two enumerables.
    /// </summary>
    public static IEnumerable<ISparseArray> Intersect(GlobalState owner, ExecutionOptions executionOptions, IEnumerable<ISparseArray> enumerable1, IEnumerable<ISparseArray> enumerable2)
    {
        // The second set is read in full before the first is enumerated.
        var items = new HashSet<Object>(enumerable2.Select(t => ExpressionUtility.CombineColumnValues(t)));

        foreach (var item in enumerable1)
        {
            var key = ExpressionUtility.CombineColumnValues(item);

            // Remove rather than Contains, so each key from the second set yields at most one row:
            // the result has no duplicates even when the first set repeats a row.
            if (items.Remove(key!))
            {
                yield return item;
            }
        }
    }
}
