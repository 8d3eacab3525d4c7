using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;
using Draritix.Basics;

namespace Draritix.Data.Providers.Swagger.File;

/// <summary>
/// Collects the values of a single column inside the statistics collector.
/// </summary>
public sealed class FileIndexColumnCollector
{
    /// <summary>
    /// The maximum number of distinct hashes tracked; beyond it the column is considered too volatile.
    /// </summary>
    private const int MaximumDistinctValues = 10_000;

    /// <summary>
    /// The maximum number of distinct values persisted for columns other than text and boolean;
    /// more distinct values are tracked as hashes instead.
    /// </summary>
    private const int MaximumPersistedValues = 200;

    /// <summary>
    /// The maximum number of bytes of the persisted distinct values.
    /// </summary>
    private const int MaximumPersistedValuesBytes = 16 * 1024;

    /// <summary>
    /// The occurrence count of each distinct value, until the values are tracked as hashes.
    /// </summary>
    private readonly Dictionary<string, long> _observedCounts = new(StringComparer.Ordinal);

    private HashSet<ulong>? _hashes;
    private FileIndexColumnKind _kind = FileIndexColumnKind.Unknown;
    private string? _minimum;
    private string? _maximum;
    private long _valueCount;
    private long _valuesBytes;
    private bool _sorted = true;
    private string? _lastValue;
    private bool _overflow;
    private bool _textTruncated;
    private long _nullCount;

    /// <summary>
    /// The number of non-null values added.
    /// </summary>
    public long ValueCount => _valueCount;

    /// <summary>
    /// Adds a value.
    /// </summary>
    public void Add(GlobalState owner, ExecutionOptions executionOptions, object value)
    {
        if (value is null || ReferenceEquals(value, DBNull.Value))
        {
            return;
        }

        // Counted before the kind checks, so Other columns still get correct null counts in Build.
        _valueCount++;

        if (_kind == FileIndexColumnKind.Other)
        {
            return;
        }

        var kind = FileIndexValue.GetKind(value);

        if (_kind == FileIndexColumnKind.Unknown)
        {
            _kind = kind;
        }
        else if (_kind != kind)
        {
            // Mixing kinds makes the column Other for good. Build then reports no minimum, maximum
            // or values for it.
            _kind = FileIndexColumnKind.Other;

            return;
        }

        if (_kind == FileIndexColumnKind.Other)
        {
            return;
        }

        var text = FileIndexValue.Write(owner, executionOptions, _kind, value);

        if (text is null)
        {
            _kind = FileIndexColumnKind.Other;

            return;
        }

        // Sorted means non-decreasing in the order added. Equal neighbours keep it true.
        if (_lastValue is not null &&
            FileIndexValue.Compare(_kind, text, _lastValue) < 0)
        {
            _sorted = false;
        }

        _lastValue = text;

        if (_minimum is null || FileIndexValue.Compare(_kind, text, _minimum) < 0)
        {
            _minimum = text;
        }

        if (_maximum is null || FileIndexValue.Compare(_kind, text, _maximum) > 0)
        {
            _maximum = text;
        }

        // Minimum, maximum and sort order keep being tracked after the distinct tracking
        // overflows.
        if (_overflow)
        {
            return;
        }

        if (_hashes is null)
        {
            if (_observedCounts.TryGetValue(text, out var count))
            {
                _observedCounts[text] = count + 1;

                return;
            }

            // Text and boolean columns may keep up to 4096 values and 64 KB; other kinds may keep
            // 200 values and 16 KB.
            var canTrackValues =
                _observedCounts.Count < (_kind == FileIndexColumnKind.Text || _kind == FileIndexColumnKind.Boolean
                    ? 4096
                    : MaximumPersistedValues) &&
                _valuesBytes + text.Length <= (_kind == FileIndexColumnKind.Text || _kind == FileIndexColumnKind.Boolean
                    ? 64 * 1024
                    : MaximumPersistedValuesBytes);

            if (canTrackValues)
            {
                _observedCounts[text] = 1;
                _valuesBytes += text.Length;

                return;
            }

            // Switching to hashes is permanent, and the occurrence counts are lost from here on.
            _hashes = [];

            foreach (var knownText in _observedCounts.Keys)
            {
                _hashes.Add(FileIndexBloom.GetHash(knownText));
            }

            _observedCounts.Clear();
        }

        var hash = FileIndexBloom.GetHash(text);

        // A hash already in the set is still accepted at the cap; only a new distinct hash beyond
        // 10,000 causes the overflow.
        if (_hashes.Count >= MaximumDistinctValues && !_hashes.Contains(hash))
        {
            // The column value range is too volatile for a useful bloom filter.
            _overflow = true;
            _hashes = null;

            return;
        }

        if (_hashes.Add(hash))
        {
            // _valuesBytes accumulates over both phases and decides in Build whether a bloom
            // filter is built.
            _valuesBytes += text.Length;
        }
    }

    /// <summary>
    /// Builds the statistics after <paramref name="rowCount"/> rows were added.
    /// </summary>
    public FileIndexColumnStatistics? Build(long rowCount)
    {
        // Covers rows that lack the column as well as null values.
        _nullCount = rowCount - _valueCount;

        if (_kind == FileIndexColumnKind.Unknown || _kind == FileIndexColumnKind.Other)
        {
            // Unknown means no non-null value was seen. Its distinct count of 0 is then exact, and
            // the column counts as sorted.
            return new FileIndexColumnStatistics
            {
                Kind = _kind,
                NullCount = _nullCount,
                DistinctCount = 0,
                DistinctCountIsExact = _kind == FileIndexColumnKind.Unknown,
                Sorted = _kind == FileIndexColumnKind.Unknown
            };
        }

        var minimum = _minimum;
        var maximum = _maximum;

        // A single short text value is kept as is.
        var singleTextValue = _kind == FileIndexColumnKind.Text &&
                              minimum is not null && minimum.Length <= 256 &&
                              String.Equals(minimum, maximum, StringComparison.Ordinal);

        if (_kind == FileIndexColumnKind.Text && !singleTextValue)
        {
            if (minimum is not null)
            {
                minimum = FileIndexValue.TruncateForMinimum(minimum, out var minimumTruncated);

                _textTruncated |= minimumTruncated;
            }

            if (maximum is not null)
            {
                maximum = FileIndexValue.TruncateForMaximum(maximum, out var maximumTruncated);

                _textTruncated |= maximumTruncated;
            }
        }

        var statistics = new FileIndexColumnStatistics
        {
            Kind = _kind,
            Minimum = minimum,
            Maximum = maximum,
            NullCount = _nullCount,
            DistinctCount = _overflow ? MaximumDistinctValues : _hashes is null ? _observedCounts.Count : _hashes.Count,
            DistinctCountIsExact = !_overflow,
            Sorted = _sorted,
            TextTruncated = _textTruncated
        };

        if (_overflow)
        {
            return statistics;
        }

        if (_hashes is null)
        {
            // The distinct values are persisted for pruning.
            var values = _observedCounts.Keys.ToList();

            // The counts are added in the same sorted order so the two lists stay parallel.
            values.Sort((first, second) => FileIndexValue.Compare(_kind, first, second));

            var counts = new List<long>(values.Count);

            foreach (var value in values)
            {
                counts.Add(_observedCounts[value]);
            }

            statistics.Values = values;
            statistics.Counts = counts;
        }
        else if (!_sorted &&
                 (_kind == FileIndexColumnKind.Text ||
                  _kind == FileIndexColumnKind.Boolean ||
                  _valuesBytes <= MaximumPersistedValuesBytes))
        {
            // A bloom filter only fits the size budget for small domains.
            statistics.Bloom = FileIndexBloom.BuildFromHashes(_hashes);
        }

        return statistics;
    }
}
