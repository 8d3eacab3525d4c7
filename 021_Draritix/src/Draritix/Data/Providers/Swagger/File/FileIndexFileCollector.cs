using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Text.Json;
using System.Text.Json.Serialization;
using Draritix.Basics;

namespace Draritix.Data.Providers.Swagger.File;

/// <summary>
/// Collects statistics of a data file while its rows are read for a query.
/// </summary>
public sealed class FileIndexFileCollector
{
    /// <summary>
    /// Lower bound of the budget, so small files still keep useful statistics. For example, a 40 KB
    /// file at 10% would allow 4 KB, which is raised to 16 KB.
    /// </summary>
    private const long MinimumBudget = 16 * 1024;

    private readonly Dictionary<string, FileIndexColumnCollector> _columns =
        new(SqlUtility.ColumnNameComparer);

    /// <summary>
    /// The number of rows added.
    /// </summary>
    public long RowCount { get; private set; }

    /// <summary>
    /// Adds a row with its column and values.
    /// </summary>
    public void AddRow(GlobalState owner, ExecutionOptions executionOptions, NamedArray row, IReadOnlyCollection<string> columnNames)
    {
        // Counted for every row, even rows whose values are all null, because each column's null
        // count is later derived as RowCount minus the values that column received.
        RowCount++;

        foreach (var entry in row)
        {
            // Null values never create a collector, so a column that is null in every row gets no
            // statistics entry at all.
            if (entry.Value is null)
            {
                continue;
            }

            if (!_columns.TryGetValue(entry.Key, out var collector))
            {
                collector = new FileIndexColumnCollector();
                _columns[entry.Key] = collector;
            }

            collector.Add(owner, executionOptions, entry.Value);
        }
    }

    /// <summary>
    /// Builds the statistics bounded by the size budget.
    /// </summary>
    /// <param name="fileName">The file name.</param>
    /// <param name="sizeBytes">The current size of the data file: the compressed size, when compressed.</param>
    /// <param name="modifiedUtc">The last modification in UTC.</param>
    /// <param name="dataSizeBytes">The uncompressed size of the data file; <c>0</c> when not compressed.</param>
    /// <param name="budgetPercentage">The maximum estimated size of the statistics as percentage of the data file, with a minimum of 16 KB.</param>
    public FileIndexFileRecord Build(GlobalState owner, ExecutionOptions executionOptions, string fileName, long sizeBytes, DateTime modifiedUtc, long dataSizeBytes, int budgetPercentage = 10)
    {
        var columns = new Dictionary<string, FileIndexColumnStatistics?>(_columns.Count, SqlUtility.ColumnNameComparer);

        foreach (var pair in _columns)
        {
            var statistics = pair.Value.Build(RowCount);

            if (statistics is not null)
            {
                columns[pair.Key] = statistics;
            }
        }

        var columnCollection = new FileIndexColumns(columns);
        var record = new FileIndexFileRecord
        {
            File = fileName,
            Size = sizeBytes,
            DataSize = dataSizeBytes,
            ModifiedUtc = modifiedUtc,
            Rows = RowCount,
            Columns = columnCollection,
            IndexedAtUtc = DateTime.UtcNow,
            SchemaVersion = 3,
            CollectorVersion = 2
        };

        // The budget is based on the uncompressed size when it is known, and on the stored size
        // otherwise.
        ApplyBudget(
            record,
            columnCollection,
            dataSizeBytes > 0 ? dataSizeBytes : sizeBytes,
            budgetPercentage);

        return record;
    }

    /// <summary>
    /// Reduces the collected values and bloom filters until they fit the size budget of the data file;
    /// the largest bloom filters are dropped first, then the lists of distinct values.
    /// </summary>
    private static void ApplyBudget(FileIndexFileRecord record, FileIndexColumns columns, long dataSizeBytes, int budgetPercentage)
    {
        // The percentage is clamped to 1..100. For example, 50 MB at 10% gives 5 MB, and 100 KB at
        // 10% gives 10 KB, which is raised to 16 KB.
        var budget = Math.Max(MinimumBudget, dataSizeBytes * Math.Min(100, Math.Max(1, budgetPercentage)) / 100);

        // Each pass removes one bloom filter or one values list, or breaks, so the loop always
        // ends. The record can still exceed the budget when nothing is left to remove.
        while (MetadataSize(record) > budget)
        {
            KeyValuePair<string, FileIndexColumnStatistics>? withBloom = null;
            var bloomSize = 0;

            foreach (var member in columns)
            {
                var bits = member.Value.Bloom?.Bits;

                if (bits is null)
                {
                    continue;
                }

                if (withBloom is null || bits.Length > bloomSize)
                {
                    withBloom = member;
                    bloomSize = bits.Length;
                }
            }

            if (withBloom is not null)
            {
                // This changes the statistics object held by record.Columns, which is the same
                // collection, so the next MetadataSize call sees the reduction.
                withBloom.Value.Value.Bloom = null;

                (record.Dropped ??= []).Add(withBloom.Value.Key);

                continue;
            }

            // No bloom filters left to remove; drop the values of the column with the most distinct values per actual value.
            KeyValuePair<string, FileIndexColumnStatistics>? withValues = null;

            foreach (var member in columns)
            {
                if (member.Value.Values is null)
                {
                    continue;
                }

                if (withValues is null || CompareDecisiveness(member.Value, withValues.Value.Value, record.Rows) > 0)
                {
                    withValues = member;
                }
            }

            if (withValues is null)
            {
                break;
            }

            // Values and Counts are parallel lists and must be cleared together.
            withValues.Value.Value.Values = null;
            withValues.Value.Value.Counts = null;

            (record.Dropped ??= []).Add(withValues.Value.Key);
        }
    }

    /// <summary>
    /// Positive when the first column has more distinct values per actual value than the second one;
    /// the empty values do not count. Ties are decided by the size of the values.
    /// </summary>
    private static int CompareDecisiveness(FileIndexColumnStatistics first, FileIndexColumnStatistics second, long rowCount)
    {
        // The floor of 1 keeps an all-null column from having zero actual values.
        // Cross-multiplying in decimal avoids division and long overflow. For example, 50 distinct
        // of 100 vs 10 of 1000 gives 50000 vs 1000, so the first column is dropped first.
        var firstActuals = Math.Max(1, rowCount - first.NullCount);
        var secondActuals = Math.Max(1, rowCount - second.NullCount);

        var determining = ((decimal)first.DistinctCount * secondActuals).CompareTo((decimal)second.DistinctCount * firstActuals);

        return determining != 0 ? determining : ValuesSize(first).CompareTo(ValuesSize(second));
    }

    private static long ValuesSize(FileIndexColumnStatistics statistics)
    {
        long size = 0;

        if (statistics.Values is not null)
        {
            foreach (var value in statistics.Values)
            {
                size += value.Length;
            }
        }

        return size;
    }

    /// <summary>
    /// An estimate of the persisted size of the statistics record.
    /// </summary>
    private static long MetadataSize(FileIndexFileRecord record)
    {
        // A rough JSON estimate: 200 bytes of fixed overhead per record and 120 per column.
        // Lengths are counted in characters, not encoded bytes.
        long size = 200 + record.File.Length;

        if (record.Columns is not null)
        {
            foreach (var member in record.Columns)
            {
                size += 120 + member.Key.Length;
                size += (member.Value.Minimum?.Length ?? 0) + (member.Value.Maximum?.Length ?? 0);
                size += ValuesSize(member.Value) + (member.Value.Values?.Count ?? 0) * 3; // Text with '",'.

                if (member.Value.Counts is not null)
                {
                    foreach (var count in member.Value.Counts)
                    {
                        // Approximates the digits plus separator: 2 for one digit, 4 for up to
                        // three, 8 otherwise.
                        size += count < 10 ? 2 : count < 1000 ? 4 : 8;
                    }
                }

                size += member.Value.Bloom?.Bits?.Length ?? 0;
            }
        }

        if (record.Dropped is not null)
        {
            foreach (var name in record.Dropped)
            {
                size += name.Length + 3;
            }
        }

        return size;
    }
}
