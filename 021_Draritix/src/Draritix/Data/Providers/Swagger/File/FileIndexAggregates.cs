/*
 * Answers MIN, MAX, COUNT(*) and COUNT(column) from per-file index records of row counts, null
 * counts, kinds and text bounds, without reading the data. Answer walks the requests and fills a
 * result array in request order. COUNT sums the counts directly; MIN and MAX go to ObtainBound,
 * which folds the bounds of all files under one kind. ConvertToTypedBound then parses the winning
 * text and converts it to the column's declared type. A refusal anywhere discards all results,
 * returns null and names the reason in refusalReason.
 */
using System.Globalization;
using Draritix.Basics;

namespace Draritix.Data.Providers.Swagger.File;

/// <summary>
/// Bounds and counts answer MIN, MAX, COUNT(*) and COUNT of a column. <br />
/// Other aggregates are left to the provider which reads the data.
/// </summary>
public static class FileIndexAggregates
{
    /// <summary>
    /// Answer the aggregate requests from the index alone. <br />
    /// When one request cannot be answered it stops at it.
    /// </summary>
    public static object?[]? Answer(GlobalState owner, ExecutionOptions executionOptions, IReadOnlyList<FileIndexFileRecord> records, AggregateRequest[] aggregateRequests, DatabaseColumnDefinitionCollection fields, out string? refusalReason)
    {
        // On success refusalReason stays null and result i answers request i. A null array is
        // returned only together with a reason.
        refusalReason = null;

        var results = new object?[aggregateRequests.Length];
        
        for (var i = 0; i < aggregateRequests.Length; i++)
        {
            var aggregateRequest = aggregateRequests[i];

            switch (aggregateRequest.Function)
            {
                case AggregateFunction.Count:
                {
                    if (aggregateRequest.Column == null)
                    {
                        // COUNT(*) sums Rows over every record, so files of 10 and 5 rows give 15.
                        // An empty record list gives 0.
                        var all = 0L;
                        
                        foreach (var record in records)
                        {
                            all += record.Rows;
                        }

                        results[i] = all;

                        break;
                    }
                    
                    // Each file adds its rows minus its nulls, so 10 rows with 3 nulls adds 7. A
                    // file whose record has no statistics for the column adds nothing.
                    var counted = 0L;
                    
                    foreach (var record in records)
                    {
                        if (record.Columns == null || !record.Columns.TryGetValue(aggregateRequest.Column.Name, out var statistics))
                        {
                            continue;
                        }
                        
                        counted += record.Rows - statistics.NullCount;
                    }

                    results[i] = counted;
                    
                    break;
                }

                case AggregateFunction.Min:
                case AggregateFunction.Max:
                {
                    if (aggregateRequest.Column == null)
                    {
                        // Without a column there are no bounds to consult, so the whole set is
                        // refused.
                        refusalReason = "a smallest or largest value is asked for without naming a column";
                        
                        return null;
                    }

                    var bound = ObtainBound(owner, executionOptions, records, aggregateRequest, fields, out refusalReason);

                    // ObtainBound returns null with no reason when no file holds a value. That
                    // null is a valid answer and is stored, so only the reason tells a refusal
                    // apart.
                    if (refusalReason != null)
                    {
                        return null;
                    }
                    
                    results[i] = bound;

                    break;
                }

                default:
                    // Any other function refuses the whole set, and results already computed for
                    // earlier requests are dropped.
                    refusalReason = $"the aggregate '{aggregateRequest.Function}' cannot be answered from an index which holds bounds and counts";

                    return null;
            }
        }

        return results;
    }

    /// <summary>
    /// The smallest or the largest bound over all files. <br />
    /// A bound is an observed value, so over several files the smallest of the smallest is the smallest of the lot.
    /// </summary>
    private static object? ObtainBound(GlobalState owner, ExecutionOptions executionOptions, IReadOnlyList<FileIndexFileRecord> records, AggregateRequest aggregateRequest, DatabaseColumnDefinitionCollection fields, out string? refusalReason)
    {
        refusalReason = null;

        var column = aggregateRequest.Column 
                     ?? throw new DraritixSystemException(owner, executionOptions, "itgensgr372", "Missing aggregate column.");

        var name = column.Name;

        // The kind is fixed by the first file that has statistics, and every later file must match
        // it. Bounds are kept as text until the end.
        var kind      = FileIndexColumnKind.Unknown;
        
        string? bound = null;
        
        foreach (var record in records)
        {
            if (   record.Columns == null 
                || !record.Columns.TryGetValue(name, out var statistics)
                || statistics.Kind == FileIndexColumnKind.Unknown)
            {
                // An empty file, or a column which held nothing but nulls, contributes no statistics at all.
                
                continue;
            }

            // Mixed kinds within one file leave no single ordering in which to compare bounds.
            if (statistics.Kind == FileIndexColumnKind.Other)
            {
                refusalReason = $"the column '{name}' holds values of more than one kind in '{record.File}', so the index describes no ordering for it";

                return null;
            }

            // A truncated text bound may not be a value that really occurs, so it cannot serve as
            // MIN or MAX.
            if (statistics.TextTruncated)
            {
                refusalReason = $"the bounds of '{name}' in '{record.File}' are truncated, so they are bounds rather than values";

                return null;
            }

            if (kind == FileIndexColumnKind.Unknown)
            {
                kind = statistics.Kind;
            }
            else if (kind != statistics.Kind)
            {
                refusalReason = $"the column '{name}' is of one kind in one file and of another in '{record.File}'";

                return null;
            }

            // MIN reads each file's Minimum and MAX its Maximum. A file without that bound is
            // skipped.
            var candidate = aggregateRequest.Function == AggregateFunction.Min ? statistics.Minimum : statistics.Maximum;

            if (candidate == null)
            {
                continue;
            }

            // The first bound found is taken as it stands. Later ones replace it only when
            // FileIndexValue.Compare, given the shared kind, finds them smaller for MIN or larger
            // for MAX.
            if (bound == null)
            {
                bound = candidate;
            }
            else if (aggregateRequest.Function == AggregateFunction.Min)
            {
                if (FileIndexValue.Compare(kind, candidate, bound) < 0)
                {
                    bound = candidate;
                }
            }
            else if (FileIndexValue.Compare(kind, candidate, bound) > 0)
            {
                bound = candidate;
            }
        }

        if (bound == null)
        {
            // No file holds a value, so the answer is null.
            
            return null;
        }

        // Only the single winning text is parsed and converted. It is converted against the column
        // definition looked up by name.
        return ConvertToTypedBound(owner, executionOptions, kind, bound, fields.GetDatabaseColumnDefinitionByColumnNameUnsafe(owner, executionOptions, name, true), out refusalReason);
    }

    /// <summary>
    /// Reading the bounds as the value the column declares.
    /// </summary>
    internal static object? ConvertIndexValue(GlobalState owner, ExecutionOptions executionOptions, FileIndexColumnKind kind, string bound, DatabaseColumn? column, out string? refusalReason)
    {
        // Gives other index code the same parsing and conversion that MIN and MAX use.
        return ConvertToTypedBound(owner, executionOptions, kind, bound, column, out refusalReason);
    }

    /// <summary>
    /// Reading the bounds as the value the column declares, so that a MIN over a date column is a date and not a text
    /// which happens to sort alike.
    /// </summary>
    private static object? ConvertToTypedBound(GlobalState owner, ExecutionOptions executionOptions, FileIndexColumnKind kind, string bound, DatabaseColumn? column, out string? refusalReason)
    {
        refusalReason = null;

        object? value;

        switch (kind)
        {
            case FileIndexColumnKind.Text:
                value = bound;
                
                break;

            case FileIndexColumnKind.Boolean:
                // Only the exact lowercase text "true" gives true; "True" or any other text gives
                // false.
                value = string.Equals(bound, "true", StringComparison.Ordinal);
                
                break;

            case FileIndexColumnKind.Integer:
                // Parsing uses the invariant culture and allows surrounding whitespace and a
                // leading sign, but no group separators, so "1,000" is refused.
                if (!long.TryParse(bound, NumberStyles.Integer, CultureInfo.InvariantCulture, out var integer))
                {
                    refusalReason = $"the index holds '{bound}' where a whole number is expected";
                    
                    return null;
                }
                
                value = integer;
                
                break;

            case FileIndexColumnKind.Decimal:
                // NumberStyles.Any also allows group separators and exponents, so "1.5e3" reads as
                // 1500.
                if (!decimal.TryParse(bound, NumberStyles.Any, CultureInfo.InvariantCulture, out var number))
                {
                    refusalReason = $"the index holds '{bound}' where a number is expected";
                    
                    return null;
                }
                
                value = number;
                
                break;

            case FileIndexColumnKind.DateTime:
                // AssumeUniversal treats a text without an offset as UTC. AdjustToUniversal shifts
                // a text with an offset, so 02:00 at +02:00 becomes 00:00 UTC.
                if (!DateTime.TryParse(bound, CultureInfo.InvariantCulture, DateTimeStyles.AdjustToUniversal | DateTimeStyles.AssumeUniversal, out var instant))
                {
                    refusalReason = $"the index holds '{bound}' where a moment is expected";
                    
                    return null;
                }
                
                // The result is explicitly marked Utc, so callers never see a Local or Unspecified
                // kind.
                value = DateTime.SpecifyKind(instant, DateTimeKind.Utc);
                
                break;

            default:
                // Other and Unknown kinds land here, because neither carries an ordering to read.
                refusalReason = "the index describes no ordering for this column";
                
                return null;
        }

        // Without a declared type, the parsed long, decimal, bool, DateTime or text is returned as
        // it is.
        if (string.IsNullOrEmpty(column?.DotnetDataType))
        {
            return value;
        }

        try
        {
            // Converts the parsed value to the column's declared .NET type.
            return DataUtility.ConvertTo(owner, executionOptions, DotnetDataType.GetType(owner, executionOptions, column.DotnetDataTypeChecked, false), value, null, false);
        }
        catch (Exception e) when (e is FormatException or InvalidCastException or OverflowException)
        {
            refusalReason = $"the value '{bound}' of the index cannot be read as the type the column declares";

            return null;
        }
    }
}
