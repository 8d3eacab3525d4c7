using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text.Json.Serialization;
using Draritix.Basics;

namespace Draritix.Data.Providers.Swagger.File;

/// <summary>
/// What the data file index stores to test whether a value is among the distinct values of a column when those
/// no longer fit in the index: the filter of a column with more distinct values than the exact values an index
/// holds.
/// </summary>
public sealed class FileIndexBloomRecord
{
    /// <summary>
    /// The hash function the filter is built with; "xxh64" by default.
    /// </summary>
    [JsonPropertyName("hash")]
    public string Hash { get; set; } = "xxh64";

    /// <summary>
    /// The number that takes part in the hashing of the values.
    /// </summary>
    [JsonPropertyName("seed")]
    public long Seed { get; set; }

    /// <summary>
    /// The number of bits of the filter.
    /// </summary>
    [JsonPropertyName("m")]
    public int BitCount { get; set; }

    /// <summary>
    /// The number of hash functions taken per value held.
    /// </summary>
    [JsonPropertyName("k")]
    public int HashCount { get; set; }

    /// <summary>
    /// The bits of the filter as text.
    /// </summary>
    [JsonPropertyName("bits")]
    public string Bits { get; set; }

    /// <summary>
    /// The bits of the filter as bytes; not written to JSON.
    /// </summary>
    [JsonIgnore]
    public byte[] BitBytes { get; set; }
}

/// <summary>
/// What the data file index stores to judge a filter on a column by: the kind of the values, the extremes of the
/// column, the number of empty values and distinct ones, optionally the exact distinct values with the number of
/// rows for each, and optionally a filter over the values for a column with more of them.
/// </summary>
public sealed class FileIndexColumnStatistics
{
    private List<string>                      _values;

    private List<long>                        _counts;

    private FileIndexBloomRecord              _bloom;

    private Func<List<string>>                _valuesLoader;

    private Func<FileIndexBloomRecord>        _bloomLoader;

    /// <summary>
    /// When set, these answer HasExactValues, HasCounts and lookups themselves. The lists are built
    /// from them only when Values or Counts is read.
    /// </summary>
    private VddvValues                        _lazy;

    /// <summary>
    /// This caches IndexOfValue for lists of 20 or more values; the Values setter clears it.
    /// </summary>
    private Dictionary<string, int>           _valueIndexes;

    /// <summary>
    /// The kind of the values of the column, which makes their writing comparable.
    /// </summary>
    [JsonPropertyName("type")]
    public FileIndexColumnKind Kind { get; set; }

    /// <summary>
    /// The smallest value of the column, in its writing, or null when unknown.
    /// </summary>
    [JsonPropertyName("min")]
    public string Minimum { get; set; }

    /// <summary>
    /// The largest value of the column, in its writing, or null when unknown.
    /// </summary>
    [JsonPropertyName("max")]
    public string Maximum { get; set; }

    /// <summary>
    /// The number of records of the data file with an empty value in the column.
    /// </summary>
    [JsonPropertyName("nulls")]
    public long NullCount { get; set; }

    /// <summary>
    /// The number of distinct values of the column, empty values left out; exact when
    /// <see cref="DistinctCountIsExact"/>, a lower bound otherwise.
    /// </summary>
    [JsonPropertyName("distinct")]
    public long DistinctCount { get; set; }

    /// <summary>
    /// Whether <see cref="DistinctCount"/> is the number of distinct values and not a lower bound of it.
    /// </summary>
    [JsonPropertyName("distinctExact")]
    public bool DistinctCountIsExact { get; set; }

    /// <summary>
    /// Whether the column is marked as sorted in the index.
    /// </summary>
    [JsonPropertyName("sorted")]
    public bool Sorted { get; set; }

    /// <summary>
    /// Whether the minimum or maximum was cut down to a shorter writing, so that a filter value equal to it
    /// cannot rule the file out.
    /// </summary>
    [JsonPropertyName("truncated")]
    public bool TextTruncated { get; set; }

    /// <summary>
    /// The distinct values of the column, in their writing, or null when the index holds no exact values.
    /// </summary>
    [JsonPropertyName("values")]
    public List<string> Values
    {
        get
        {
            // Loaded once, when first asked for.
            if (_values == null && _valuesLoader != null)
            {
                // The loader is cleared after one run, so it runs at most once even when it gives
                // null. After that the lazy values are tried.
                _values = _valuesLoader.Invoke();
                _valuesLoader = null;
            }

            if (_values == null && _lazy != null)
            {
                // _lazy stays set after this, so lookups still go to it.
                MaterializeExactValues();
            }

            return _values;
        }

        set
        {
            // A list set here replaces any loader, lazy values and index cache, so none of them
            // can answer for values that are no longer held.
            _values = value;
            _valuesLoader = null;
            _lazy = null;
            _valueIndexes = null;
        }
    }

    /// <summary>
    /// The number of records of the data file for each value of <see cref="Values"/> in the same order; null
    /// when they were left out.
    /// </summary>
    [JsonPropertyName("counts")]
    public List<long> Counts
    {
        get
        {
            if (_counts == null && _lazy != null)
            {
                MaterializeExactValues();
            }

            return _counts;
        }

        set
        {
            // Setting counts drops the lazy values, after which HasExactValues and HasCounts read
            // the lists. HasCounts also needs the two lists to be of equal length.
            _counts = value;
            _lazy = null;
        }
    }

    /// <summary>
    /// Whether the index holds the exact distinct values of the column.
    /// </summary>
    [JsonIgnore]
    public bool HasExactValues => _lazy?.Exact ?? Values != null;

    /// <summary>
    /// Whether the index holds the number of rows of the file for each of the exact values.
    /// </summary>
    [JsonIgnore]
    public bool HasCounts => _lazy?.HasCounts ?? Values != null && Counts != null && Counts.Count == Values.Count;

    /// <summary>
    /// Whether the exact values of the column hold the value given, in the writing of the column.
    /// </summary>
    public bool ContainsValue(string value)
    {
        // The lazy values answer without building the lists.
        if (_lazy != null)
        {
            return _lazy.ContainsValue(value, out _);
        }

        return IndexOfValue(value) >= 0;
    }

    /// <summary>
    /// The number of rows of the file with the value given, zero when it holds none, or a negative number when the
    /// index does not hold the counts.
    /// </summary>
    public long GetCountOfValue(string value)
    {
        if (!HasCounts)
        {
            // -1 means the count is unknown and 0 means the value is not held, so callers must
            // tell the two apart.
            return -1;
        }

        if (_lazy != null)
        {
            return _lazy.ContainsValue(value, out long count) ? count : 0;
        }

        int                 index               = IndexOfValue(value);
        IReadOnlyList<long> countAlignedToValue = Counts;

        return index < 0 ? 0 : countAlignedToValue == null ? -1 : countAlignedToValue[index];
    }

    /// <summary>
    /// Whether any exact value of the column fulfils the predicate; false when there are no exact values.
    /// </summary>
    public bool AnyValue(Func<string, bool> predicate)
    {
        if (_lazy != null)
        {
            return _lazy.Any(predicate);
        }

        if (Values == null)
        {
            return false;
        }

        foreach (string value in Values)
        {
            if (predicate(value))
            {
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// The exact values of the column with the rows of the file each holds for it; the counts are unknown
    /// (negative) when the index does not hold them.
    /// </summary>
    public IEnumerable<KeyValuePair<string, long>> GetValuesWithCounts()
    {
        if (_lazy != null)
        {
            return _lazy.AllValuesWithCounts();
        }

        return EnumerateValuesWithCounts();
    }

    private IEnumerable<KeyValuePair<string, long>> EnumerateValuesWithCounts()
    {
        List<string>  values = Values;
        if (values == null)
        {
            yield break;
        }

        // Counts of a different length than the values are ignored, and every count is then given
        // as -1.
        IReadOnlyList<long> counts = HasCounts ? Counts : null;

        for (int i = 0; i < values.Count; i++)
        {
            yield return new KeyValuePair<string, long>(values[i], counts == null ? -1 : counts[i]);
        }
    }

    /// <summary>
    /// Whether the counts of the exact values of the column completed the rows of the file, the empty values kept
    /// apart.
    /// </summary>
    public bool AreCountsWhole(long rows)
    {
        if (!HasCounts)
        {
            return false;
        }

        long total = 0;

        foreach (KeyValuePair<string, long> valueWithCount in GetValuesWithCounts())
        {
            // A count of zero or less cannot stand for rows, so the counts are not whole.
            if (valueWithCount.Value <= 0)
            {
                return false;
            }

            total += valueWithCount.Value;
        }

        // For example, 10 rows with 2 empty values need counts that sum to 8, such as 5 and 3.
        return total == rows - NullCount;
    }

    private int IndexOfValue(string value)
    {
        List<string>  values = Values;
        if (values == null)
        {
            return -1;
        }

        if (values.Count < 20)
        {
            // A handful of comparisons is cheaper than building a dictionary, which is built at most once.
            for (int i = 0; i < values.Count; i++)
            {
                if (string.Equals(values[i], value, StringComparison.Ordinal))
                {
                    return i;
                }
            }

            return -1;
        }

        Dictionary<string, int>  indexes = _valueIndexes;
        if (indexes == null)
        {
            indexes = new Dictionary<string, int>(values.Count, StringComparer.Ordinal);
            for (int i = 0; i < values.Count; i++)
            {
                indexes[values[i]] = i;
            }

            _valueIndexes = indexes;
        }

        return indexes.TryGetValue(value, out int index) ? index : -1;
    }

    /// <summary>
    /// Turns the lazily held exact values of the column into lists of values and counts.
    /// </summary>
    private void MaterializeExactValues()
    {
        // Lazy values that are not exact give no lists, so Values stays null.
        VddvValues lazy = _lazy;
        if (lazy == null || !lazy.Exact)
        {
            return;
        }

        List<string>  values = new List<string>();
        List<long>    counts = lazy.HasCounts ? new List<long>() : null;

        foreach (KeyValuePair<string, long> valueWithCount in lazy.AllValuesWithCounts())
        {
            values.Add(valueWithCount.Key);
            // Counts are added in the same order as values, so index i of each list belongs
            // together.
            counts?.Add(valueWithCount.Value);
        }

        _values = values;
        _counts = counts;
    }

    /// <summary>
    /// The filter over the values of the column, or null when the index holds none.
    /// </summary>
    [JsonPropertyName("bloom")]
    public FileIndexBloomRecord Bloom
    {
        get
        {
            // The loader is cleared after one run, so it runs at most once even when it gives
            // null.
            if (_bloom == null && _bloomLoader != null)
            {
                _bloom = _bloomLoader.Invoke();
                _bloomLoader = null;
            }

            return _bloom;
        }

        set
        {
            _bloom = value;
            _bloomLoader = null;
        }
    }

    /// <summary>
    /// Sets the loaders of the values of the column and of the filter over them, run when first asked for.
    /// </summary>
    internal void Materialize(Func<List<string>> valuesLoader, Func<FileIndexBloomRecord> bloomLoader)
    {
        // A list or filter already set wins over these loaders, since the getters call a loader
        // only while their field is null.
        _valuesLoader = valuesLoader;
        _bloomLoader  = bloomLoader;
    }

    /// <summary>
    /// Sets the lazily held exact values of this column.
    /// </summary>
    internal void Materialize(VddvValues lazy)
    {
        // The getter tries the values loader first, so clearing it makes the lazy values the
        // source.
        _lazy         = lazy;
        _valuesLoader = null;
    }
}

/// <summary>
/// The writing, kinds and order of the values of a column of a data file index.
/// </summary>
public static class FileIndexValue
{
    /// <summary>
    /// The number of characters a text minimum or maximum is cut down to.
    /// </summary>
    public const int TEXT_TRUNCATION_LENGTH = 32;

    /// <summary>
    /// The largest number of characters of a single value used as a bound.
    /// </summary>
    public const int SINGLE_VALUE_BOUND_LENGTH = 256;

    /// <summary>
    /// The data type text for a column of the kind.
    /// </summary>
    public static string GetDataTypeText(FileIndexColumnKind kind)
    {
        switch (kind)
        {
            case FileIndexColumnKind.Text:       return "varchar2";
            case FileIndexColumnKind.Integer:    return "int64";
            case FileIndexColumnKind.Decimal:    return "number";
            case FileIndexColumnKind.DateTime:   return "datetime";
            case FileIndexColumnKind.Boolean:    return "boolean";
            case FileIndexColumnKind.Unknown:    return "unknown";
            default:                             return "other";
        }
    }

    /// <summary>
    /// The kind a value has; a value of none of the known kinds is of the kind <see cref="FileIndexColumnKind.Other"/>.
    /// </summary>
    public static FileIndexColumnKind GetKind(object value)
    {
        if (value is string)
        {
            return FileIndexColumnKind.Text;
        }

        if (value is bool)
        {
            return FileIndexColumnKind.Boolean;
        }

        // ulong is put with Decimal because it may exceed long, which the Convert.ToInt64 in Write
        // cannot take.
        if (value is sbyte || value is byte || value is short || value is ushort || value is int || value is uint || value is long)
        {
            return FileIndexColumnKind.Integer;
        }

        if (value is ulong || value is decimal || value is float || value is double)
        {
            return FileIndexColumnKind.Decimal;
        }

        if (value is DateTime || value is DateTimeOffset)
        {
            return FileIndexColumnKind.DateTime;
        }

        return FileIndexColumnKind.Other;
    }

    /// <summary>
    /// The writing of a value of the kind, independent of culture.
    /// </summary>
    public static string Write(GlobalState owner, ExecutionOptions executionOptions, FileIndexColumnKind kind, object value)
    {
        if (value == null || value == DBNull.Value)
        {
            return null;
        }

        switch (kind)
        {
            case FileIndexColumnKind.Text:
                // Trailing spaces are an insignificant difference between values in SQL, so they are left out.
                string text = value as string ?? DataBasicUtility.ConvertToString(owner, executionOptions, value);
                // TrimEnd drops all trailing white space, not spaces alone.
                return text == null ? null : text.TrimEnd();

            case FileIndexColumnKind.Boolean:
                // "false" sorts ordinally before "true", which matches false before true.
                return Convert.ToBoolean(value, CultureInfo.InvariantCulture) ? "true" : "false";

            case FileIndexColumnKind.Integer:
                return Convert.ToInt64(value, CultureInfo.InvariantCulture).ToString(CultureInfo.InvariantCulture);

            case FileIndexColumnKind.Decimal:
                // Neither the culture of the machine nor the scientific notation.
                return Convert.ToDecimal(value, CultureInfo.InvariantCulture).ToString("0.################################", CultureInfo.InvariantCulture);

            case FileIndexColumnKind.DateTime:
                // A date and time with an offset is written in UTC.
                DateTime asUtc = value is DateTimeOffset offset ? offset.UtcDateTime : Convert.ToDateTime(value, CultureInfo.InvariantCulture);
                // The writing has a fixed width, so the ordinal order that Compare uses for dates
                // follows the order of time.
                return asUtc.ToString("yyyy-MM-ddTHH:mm:ss.fffffff", CultureInfo.InvariantCulture) + "Z";

            default:
                return null;
        }
    }

    /// <summary>
    /// The order of two values of the column in their writing: the order the values of the kind have, or the
    /// ordinal order of a kind this provider cannot order.
    /// </summary>
    public static int Compare(FileIndexColumnKind kind, string left, string right)
    {
        if (kind == FileIndexColumnKind.Text)
        {
            return SqlTextComparison.Compare(left, right);
        }

        if (kind == FileIndexColumnKind.Integer || kind == FileIndexColumnKind.Decimal)
        {
            // Numbers are compared as numbers; a writing that is not one falls back to the ordinal order.
            if (decimal.TryParse(left, NumberStyles.Any, CultureInfo.InvariantCulture, out decimal a)
                && decimal.TryParse(right, NumberStyles.Any, CultureInfo.InvariantCulture, out decimal b))
            {
                // For example, "10" and "9" compare as numbers, so 10 comes after 9, whereas
                // ordinally "10" sorts first.
                return a.CompareTo(b);
            }

            return string.CompareOrdinal(left, right);
        }

        // Boolean and DateTime rely on their fixed writing for the ordinal order to be their
        // order.
        return string.CompareOrdinal(left, right);
    }

    /// <summary>
    /// A minimum, cut down to <see cref="TEXT_TRUNCATION_LENGTH"/> characters, so that the writing of the index
    /// stays short; below every value starting with the value cut down. Marked when anything was cut down.
    /// </summary>
    public static string TruncateForMinimum(string value, out bool truncated)
    {
        // The cut value is a prefix of the value, so it never lies above it.
        truncated = value.Length > TEXT_TRUNCATION_LENGTH;

        return truncated ? value.Substring(0, TEXT_TRUNCATION_LENGTH) : value;
    }

    /// <summary>
    /// A maximum, cut down to <see cref="TEXT_TRUNCATION_LENGTH"/> characters with the last character that can be
    /// raised raised by one and the characters after it dropped, so it lies above every value starting with the
    /// value cut down; null when no character can be raised.
    /// </summary>
    public static string TruncateForMaximum(string value, out bool truncated)
    {
        truncated = value.Length > TEXT_TRUNCATION_LENGTH;

        if (!truncated)
        {
            return value;
        }

        // For example, with 40 characters whose 32nd is 'a', the result is the first 31 characters
        // followed by 'b'.
        char[] text = value.Substring(0, TEXT_TRUNCATION_LENGTH).ToCharArray();

        for (int i = text.Length - 1; i >= 0; i--)
        {
            // A character at its largest value cannot be raised.
            if (text[i] == char.MaxValue)
            {
                // Trailing characters at char.MaxValue are dropped and the one before them raised.
                // When all 32 are at char.MaxValue, the result is null.
                continue;
            }

            text[i]++;
            return new string(text, 0, i + 1);
        }

        // Null means no upper bound can be written for the value.
        return null;
    }
}
