using System;
using System.Collections.Generic;
using System.Linq;
using Draritix.Basics;

namespace Draritix.Data.Providers.Swagger.File;

/// <summary>
/// Decides whether a data file can possibly hold any record a filter in a query could match, from the statistics
/// the file's index holds. The proof is one sided: a file is only left out when the statistics show no record of
/// it can match every filter; whenever the statistics cannot say, the file is read. A filter outside the type of
/// its column is never used as a reason to leave a file out.
/// </summary>
public static class FileIndexPruner
{
    /// <summary>
    /// The largest number of distinct values a column must hold in full before exact values are stored; a column
    /// beyond it keeps only its minimum and maximum, and perhaps a filter.
    /// </summary>
    public const int EXACT_VALUES_MAXIMUM = 4096;

    /// <summary>
    /// The largest total size, in text characters, of the exact values one index holds.
    /// </summary>
    public const int EXACT_VALUES_TEXT_MAXIMUM = 64 * 1024;

    /// <summary>
    /// Whether the file might hold a record with every filter of the query, by the statistics of the index; the
    /// proof is one sided, so a <c>true</c> answer never means a record was found.
    /// </summary>
    /// <param name="owner">the owner of the provider.</param>
    /// <param name="executionOptions">the options of the provider.</param>
    /// <param name="record">the index record of the file.</param>
    /// <param name="filtersPerColumnName">the filters, one list of comparisons on the same column in each pair.</param>
    /// <param name="reason">the condition that rules the file out, null when the file might hold a matching record.</param>
    public static bool MayMatch
    (
        GlobalState                                      owner
    ,   ExecutionOptions                                 executionOptions
    ,   FileIndexFileRecord                              record
    ,   Dictionary<string, List<SimpleFilter>>           filtersPerColumnName
    ,   out string                                       reason
    )
    {
        reason = null;

        if (record.Columns == null || record.Columns.Count == 0)
        {
            // An index written before column statistics; nothing can be proven.
            return true;
        }

        // This check comes after the one on column statistics, so an index without column
        // statistics keeps even an empty file.
        if (record.Rows == 0)
        {
            // An empty file holds no record at all.
            reason = "the file holds no records";
            return false;
        }

        foreach (KeyValuePair<string, List<SimpleFilter>> forColumn in filtersPerColumnName)
        {
            if (!record.Columns.TryGetValue(forColumn.Key, out FileIndexColumnStatistics columnStatistics))
            {
                // A dropped column is not used to rule the file out.
                if (record.Dropped != null && record.Dropped.Contains(forColumn.Key, SqlUtility.ColumnNameComparer))
                {
                    // A dropped column skips all its filters, whatever they ask.
                    continue;
                }

                // A column the file never held can never match a filter that means something.
                columnStatistics = GetNullThroughout(record);
            }

            foreach (SimpleFilter filter in forColumn.Value)
            {
                // Every filter on every column must be possible. The first one that is not ends
                // the search and leaves its reason.
                if (!FilterMayMatch(owner, executionOptions, forColumn.Key, columnStatistics, record, filter, out reason))
                {
                    return false;
                }
            }
        }

        // A true answer always comes with a null reason.
        reason = null;
        return true;
    }

    /// <summary>
    /// The statistics of a column the file never held: every record of the file holds an empty value in it, and
    /// there are no distinct values.
    /// </summary>
    public static FileIndexColumnStatistics GetNullThroughout(FileIndexFileRecord record)
    {
        // The kind Unknown stops equality and range filters from reading bounds. FilterMayMatch
        // turns a NullCount equal to Rows into a rule-out. For example, 500 rows with NullCount
        // 500 rule out any comparison on a value.
        return
            new FileIndexColumnStatistics
                {
                    Kind                       = FileIndexColumnKind.Unknown
                ,   NullCount                  = record.Rows
                ,   DistinctCount              = 0
                ,   DistinctCountIsExact       = true
                ,   Sorted                     = true
                };
    }

    /// <summary>
    /// Whether one filter might be true for a record the file holds, by its statistics; an unreadable value and a
    /// comparison not judged here answer that it might.
    /// </summary>
    private static bool FilterMayMatch
    (
        GlobalState                                      owner
    ,   ExecutionOptions                                 executionOptions
    ,   string                                           columnName
    ,   FileIndexColumnStatistics                        columnStatistics
    ,   FileIndexFileRecord                              record
    ,   SimpleFilter                                     filter
    ,   out string                                       reason
    )
    {
        reason = null;

        if (filter.CompareOperator == CompareOperator.IsNull)
        {
            // A value not readable as a boolean counts as asking for IS NULL, and false asks for
            // IS NOT NULL.
            if (DataUtility.ConvertToBoolean(owner, executionOptions, filter.Value) ?? true)
            {
                // The filter asks for an empty value, which no record holds when there are no empty values.
                if (columnStatistics.NullCount == 0)
                {
                    reason = "no record of the file has '" + columnName + "' empty";
                    return false;
                }
            }
            else if (record.Rows > 0 && columnStatistics.NullCount == record.Rows)
            {
                // Every value of the column the file held was empty.
                reason = "every record of the file has '" + columnName + "' empty";
                return false;
            }

            return true;
        }

        // IsNull is judged above, so only comparisons on a value reach this point, and each of
        // them is false on an empty value.
        if (columnStatistics.Kind == FileIndexColumnKind.Unknown
            || columnStatistics.Kind == FileIndexColumnKind.Other)
        {
            // A column the file never held holds the empty value only, so a filter on it that means something fails.
            if (columnStatistics.Kind == FileIndexColumnKind.Unknown && columnStatistics.NullCount == record.Rows && record.Rows > 0)
            {
                reason = "every record of the file has '" + columnName + "' empty";
                return false;
            }

            // A column of a type no filter can be written in holds a value this provider cannot reason with.
            return true;
        }

        switch (filter.CompareOperator)
        {
            case CompareOperator.Equals:
                string single = WriteFilterValue(owner, executionOptions, columnStatistics.Kind, filter.Value);
                if (single == null)
                {
                    return true;
                }

                return ValueMayMatch(columnStatistics, single, columnName, out reason);

            case CompareOperator.In:
                System.Collections.IEnumerable list = filter.Value as System.Collections.IEnumerable;
                // A string is itself enumerable over its characters, so it is judged as one value
                // and not as a list.
                if (list == null || filter.Value is string)
                {
                    string only = WriteFilterValue(owner, executionOptions, columnStatistics.Kind, filter.Value);
                    if (only == null)
                    {
                        return true;
                    }

                    return ValueMayMatch(columnStatistics, only, columnName, out reason);
                }

                // An element that is readable but absent changes nothing, and one element that may
                // be held keeps the file at once.
                bool anyUnreadable = false;
                foreach (object item in list)
                {
                    string one = WriteFilterValue(owner, executionOptions, columnStatistics.Kind, item);
                    if (one == null)
                    {
                        // An unreadable element may be the one the column holds.
                        anyUnreadable = true;
                        break;
                    }

                    // The reason for one element is dropped, because the whole list gets a single
                    // reason below.
                    if (ValueMayMatch(columnStatistics, one, columnName, out string _))
                    {
                        return true;
                    }
                }

                if (anyUnreadable)
                {
                    return true;
                }

                reason = "the file holds none of the values listed for '" + columnName + "'";
                return false;

            case CompareOperator.MoreThanOrEqual:
            case CompareOperator.MoreThan:
                // Every value the file holds lies below the filter value.
                string lower = WriteFilterValue(owner, executionOptions, columnStatistics.Kind, filter.Value);
                if (lower == null || columnStatistics.Maximum == null)
                {
                    return true;
                }

                int maximumComparison = FileIndexValue.Compare(columnStatistics.Kind, columnStatistics.Maximum, lower);
                // An equal maximum rules the file out only for GT, and only when no bound was cut
                // down. GE keeps the file, since the maximum itself matches it.
                if (maximumComparison < 0 || (maximumComparison == 0 && filter.CompareOperator == CompareOperator.MoreThan && !columnStatistics.TextTruncated))
                {
                    reason = "the largest '" + columnName + "' of the file is below what the filter asks for";
                    return false;
                }

                return true;

            case CompareOperator.LessThanOrEqual:
            case CompareOperator.LessThan:
                // Every value the file holds lies above the filter value.
                string upper = WriteFilterValue(owner, executionOptions, columnStatistics.Kind, filter.Value);
                if (upper == null || columnStatistics.Minimum == null)
                {
                    return true;
                }

                int minimumComparison = FileIndexValue.Compare(columnStatistics.Kind, columnStatistics.Minimum, upper);
                // An equal minimum rules the file out only for LT, and only when no bound was cut
                // down. LE keeps the file, since the minimum itself matches it.
                if (minimumComparison > 0 || (minimumComparison == 0 && filter.CompareOperator == CompareOperator.LessThan && !columnStatistics.TextTruncated))
                {
                    reason = "the smallest '" + columnName + "' of the file is above what the filter asks for";
                    return false;
                }

                return true;

            case CompareOperator.Like:
                string prefix = GetPlainPrefixOfLike(filter.Value);
                // A pattern is judged only against exact values, never against the bounds, so a
                // file without exact values is always kept.
                if (prefix == null || !columnStatistics.HasExactValues)
                {
                    return true;
                }

                if (columnStatistics.AnyValue(value => value.StartsWith(prefix, StringComparison.OrdinalIgnoreCase)))
                {
                    // Case insensitive, so a value differing only in case keeps the file.
                    return true;
                }

                reason = "no value of '" + columnName + "' in the file starts with what the pattern asks for";
                return false;

            case CompareOperator.Between:
                string from = WriteFilterValue(owner, executionOptions, columnStatistics.Kind, filter.Value);
                string to   = WriteFilterValue(owner, executionOptions, columnStatistics.Kind, filter.Value2);
                // One unreadable end keeps the file, even when the other end alone could rule it
                // out.
                if (from == null || to == null)
                {
                    return true;
                }

                // Both ends are inclusive, so a maximum equal to from or a minimum equal to to
                // keeps the file.
                if (columnStatistics.Maximum != null && FileIndexValue.Compare(columnStatistics.Kind, columnStatistics.Maximum, from) < 0)
                {
                    reason = "every '" + columnName + "' of the file is below the range asked for";
                    return false;
                }

                if (columnStatistics.Minimum != null && FileIndexValue.Compare(columnStatistics.Kind, columnStatistics.Minimum, to) > 0)
                {
                    reason = "every '" + columnName + "' of the file is above the range asked for";
                    return false;
                }

                return true;

            default:
                // Any other comparison cannot be judged from the statistics.
                return true;
        }
    }

    /// <summary>
    /// The columns filtered on an equality, a list of possible values or a pattern, which the exact values of the
    /// index can judge.
    /// </summary>
    public static IReadOnlyCollection<string> GetColumnsPrunedOnValues(Dictionary<string, List<SimpleFilter>> filtersPerColumnName)
    {
        List<string> columns = new List<string>();

        foreach (KeyValuePair<string, List<SimpleFilter>> forColumn in filtersPerColumnName)
        {
            // Each column is listed at most once, since the dictionary holds each key once. A
            // column with only range or null filters is left out.
            if (forColumn.Value.Any
                (   filter =>
                        filter.CompareOperator == CompareOperator.Equals
                    ||  filter.CompareOperator == CompareOperator.In
                    ||  filter.CompareOperator == CompareOperator.Like)
               )
            {
                columns.Add(forColumn.Key);
            }
        }

        return columns;
    }

    /// <summary>
    /// The fixed text of a <c>LIKE</c> pattern that only asks a value to begin with it: after repeated <c>%</c>
    /// are merged, the pattern must end in its only <c>%</c> and hold no <c>_</c>. Null otherwise, and for a
    /// pattern with an empty prefix.
    /// </summary>
    public static string GetPlainPrefixOfLike(object pattern)
    {
        if (pattern is not string text || text.Length == 0)
        {
            return null;
        }

        // "%%" matches the same as "%".
        while (text.Contains("%%", StringComparison.Ordinal))
        {
            // One Replace pass turns "%%%" into "%%", so the loop repeats until none are left;
            // "a%%%" ends as "a%".
            text = text.Replace("%%", "%", StringComparison.Ordinal);
        }

        // The text up to the last "%", when the pattern ends in its only "%" and has no "_".
        if (!text.EndsWith("%", StringComparison.Ordinal) || text.IndexOf('%') != text.Length - 1 || text.IndexOf('_') >= 0)
        {
            return null;
        }

        // Examples: "abc%" gives "abc", while "a%c%", "%" and "ab_%" give null.
        string prefix = text.Substring(0, text.Length - 1);

        return prefix.Length == 0 ? null : prefix;
    }

    /// <summary>
    /// Whether the file might hold a record with the value given in the column. With exact values only values
    /// the file holds can answer; otherwise the bounds of the column and its filter answer what they can.
    /// </summary>
    private static bool ValueMayMatch(FileIndexColumnStatistics columnStatistics, string value, string columnName, out string reason)
    {
        reason = null;

        // Exact values answer alone; the bounds and the filter are consulted only when there are
        // none.
        if (columnStatistics.HasExactValues)
        {
            if (columnStatistics.ContainsValue(value))
            {
                return true;
            }

            reason = "the file does not hold the value asked for in '" + columnName + "'";
            return false;
        }

        // A cut-down minimum lies at or below the true one, and a cut-down maximum lies above it,
        // so these tests hold for cut-down bounds as well.
        if (columnStatistics.Minimum != null && FileIndexValue.Compare(columnStatistics.Kind, value, columnStatistics.Minimum) < 0)
        {
            reason = "the value asked for in '" + columnName + "' is below the smallest the file holds";
            return false;
        }

        if (columnStatistics.Maximum != null && FileIndexValue.Compare(columnStatistics.Kind, value, columnStatistics.Maximum) > 0)
        {
            reason = "the value asked for in '" + columnName + "' is above the largest the file holds";
            return false;
        }

        // The filter over the values never says a value is missing when it is there.
        if (columnStatistics.Bloom != null && !FileIndexBloom.MayContain(columnStatistics.Bloom, value))
        {
            reason = "the filter over '" + columnName + "' says the file does not hold the value asked for";
            return false;
        }

        return true;
    }

    /// <summary>
    /// The filter value in the writing of an exact value of a column of its kind, or null when the filter value
    /// does not mean a value of that kind, in which case the file cannot be ruled out over the filter.
    /// </summary>
    private static string WriteFilterValue(GlobalState owner, ExecutionOptions executionOptions, FileIndexColumnKind kind, object value)
    {
        if (value == null || value == DBNull.Value)
        {
            return null;
        }

        FileIndexColumnKind filterKind = FileIndexValue.GetKind(value);

        // A whole number written where the column holds numbers with a decimal point is the same number; anything
        // else on a type mismatch says nothing about the values of the column.
        if (filterKind != kind
            && !(filterKind == FileIndexColumnKind.Integer && kind == FileIndexColumnKind.Decimal))
        {
            // A decimal filter value on an integer column, such as 2.5, ends here.
            return null;
        }

        try
        {
            // The value is written in the column's kind, so the integer 5 on a Decimal column
            // becomes "5", comparable with its decimal writings.
            return FileIndexValue.Write(owner, executionOptions, kind, value);
        }
        catch (Exception exception) when (exception is FormatException || exception is InvalidCastException || exception is OverflowException)
        {
            // Exceptions of any other type are not caught and reach the caller.
            return null;
        }
    }
}
