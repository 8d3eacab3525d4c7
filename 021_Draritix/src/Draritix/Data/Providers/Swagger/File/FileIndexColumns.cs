/*
 * Gives lookup and enumeration of per-column pruning statistics from one of three sources: a
 * resolver pair of delegates, an already deserialized dictionary, or raw JSON bytes. In raw mode
 * nothing is parsed until first use: ScanRaw records the byte range of each column once, and
 * TryGetValue deserializes one column on demand, then moves it from the raw ranges into the
 * members cache under the shared lock. The JSON converter reads into the dictionary form and
 * writes by enumerating, which materializes every raw column.
 */
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Text;
using System.Text.Json;
using System.Text.Json.Serialization;
using Draritix.Basics;

namespace Draritix.Data.Providers.Swagger.File;

/// <summary>
/// Pruning statistics for all columns of a file.
/// </summary>
[JsonConverter(typeof(FileIndexColumnsJsonConverter))]
public sealed class FileIndexColumns : IEnumerable<KeyValuePair<string, FileIndexColumnStatistics>>
{
    /// <param name="resolve">Resolves the statistics of a column.</param>
    /// <param name="names">Provides the names of the stored columns.</param>
    public FileIndexColumns(Func<string, FileIndexColumnStatistics?> resolve, Func<IReadOnlyCollection<string>> names)
    {
        // In resolver mode every lookup, count and enumeration goes through these delegates; the
        // members and raw fields stay unset.
        _resolve = resolve;
        _names = names;
    }

    /// <summary>
    /// Creates an instance with deserialized members.
    /// </summary>
    public FileIndexColumns(Dictionary<string, FileIndexColumnStatistics?> statistics)
    {
        // The copy uses the column-name comparer, so lookups follow the same name matching as the
        // other modes.
        _members = new Dictionary<string, FileIndexColumnStatistics?>(statistics, SqlUtility.ColumnNameComparer);
    }

    /// <summary>
    /// Creates an instance that parses its members with <see cref="Utf8JsonReader"/>.
    /// </summary>
    public FileIndexColumns(ReadOnlyMemory<byte> raw)
    {
        // Stored only; parsing waits for the first lookup, count or enumeration.
        _raw = raw;
    }

    /// <summary>
    /// Reads member names and the raw range of each value.
    /// </summary>
    private void ScanRaw()
    {
        // The first check skips the lock once scanned; the second, inside the lock, stops two
        // threads from scanning twice. Empty input never sets the ranges, so Count stays 0.
        if (_rawRanges is not null || _raw.IsEmpty)
        {
            return;
        }

        lock (_sync)
        {
            if (_rawRanges is not null)
            {
                return;
            }

            var ranges = new Dictionary<string, ReadOnlyMemory<byte>>(SqlUtility.ColumnNameComparer);

            try
            {
                // The reader treats the whole buffer as final, so incomplete JSON surfaces as a
                // JsonException, which keeps the ranges found so far.
                var reader = new Utf8JsonReader(_raw.Span);

                if (reader.Read() && reader.TokenType == JsonTokenType.StartObject)
                {
                    // The loop ends at the closing brace or at any token that is not a property
                    // name, such as a nested non-object root.
                    while (reader.Read() && reader.TokenType == JsonTokenType.PropertyName)
                    {
                        var name = reader.GetString() ?? string.Empty;

                        if (!reader.Read())
                        {
                            break;
                        }

                        // Example: for {"a":{"x":1}} the value starts at index 5, TrySkip passes
                        // the whole nested object, BytesConsumed becomes 12, and the slice is the
                        // 7 bytes {"x":1}. The checked casts throw OverflowException rather than
                        // wrap.
                        var start = checked((int)reader.TokenStartIndex);

                        if (!reader.TrySkip())
                        {
                            break;
                        }

                        var end = checked((int)reader.BytesConsumed);

                        // A repeated property name keeps the range of its last occurrence.
                        ranges[name] = _raw.Slice(start, end - start);
                    }
                }
            }
            catch (JsonException)
            {
            }

            // Created here so TryGetValue can add materialized columns without checking for null.
            _members ??= new Dictionary<string, FileIndexColumnStatistics?>(SqlUtility.ColumnNameComparer);
            _rawRanges = ranges;
        }
    }

    /// <summary>
    /// Gets the statistics of a column, if it was collected.
    /// </summary>
    public bool TryGetValue(string columnName, [NotNullWhen(true)] out FileIndexColumnStatistics? statistics)
    {
        if (_resolve is not null)
        {
            var resolved = _resolve(columnName);

            if (resolved is null)
            {
                statistics = null;

                return false;
            }

            statistics = resolved;

            return true;
        }

        ScanRaw();

        ReadOnlyMemory<byte> raw = default;
        bool hasRaw;

        // Only the dictionary accesses are locked; deserialization below runs outside the lock, so
        // two threads may parse the same column and the later store wins.
        lock (_sync)
        {
            if (_members?.TryGetValue(columnName, out var materialized) == true)
            {
                statistics = materialized;

                return true;
            }

            hasRaw = _rawRanges?.TryGetValue(columnName, out raw) == true;
        }

        if (hasRaw)
        {
            FileIndexColumnStatistics? column;

            try
            {
                column = JsonSerializer.Deserialize<FileIndexColumnStatistics>(raw.Span, FileIndexManifest.SerializerOptions);
            }
            catch (JsonException)
            {
                column = null;
            }

            lock (_sync)
            {
                // The range is removed even when parsing failed, so a malformed column is reported
                // once as present by ContainsKey and afterwards as absent.
                _rawRanges?.Remove(columnName);

                if (column is not null)
                {
                    _members ??= new Dictionary<string, FileIndexColumnStatistics?>(SqlUtility.ColumnNameComparer);
                    _members[columnName] = column;
                }
            }

            if (column is not null)
            {
                statistics = column;

                return true;
            }
        }

        statistics = null;

        return false;
    }

    /// <summary>
    /// <see langword="true"/> when statistics were collected for the column.
    /// </summary>
    public bool ContainsKey(string columnName)
    {
        if (_resolve is not null)
        {
            return _resolve(columnName) is not null;
        }

        ScanRaw();

        // A column still held as raw bytes counts as present before it is parsed.
        return _members?.ContainsKey(columnName) == true ||
               _rawRanges?.ContainsKey(columnName) == true;
    }

    /// <summary>
    /// The number of columns with collected statistics.
    /// </summary>
    public int Count
    {
        get
        {
            if (_names is not null)
            {
                return _names().Count;
            }

            ScanRaw();

            // A column lives in exactly one of the two dictionaries, so the sum does not double
            // count: with 3 raw columns and one read, it is 1 + 2 = 3.
            return (_members?.Count ?? 0) + (_rawRanges?.Count ?? 0);
        }
    }

    /// <summary>
    /// The statistics of <paramref name="columnName"/>, or <see langword="null"/> when no
    /// statistics were collected.
    /// </summary>
    public FileIndexColumnStatistics? this[string columnName] =>
        TryGetValue(columnName, out var statistics) ? statistics : null;

    /// <summary>
    /// The statistics of the stored columns.
    /// </summary>
    public IEnumerable<FileIndexColumnStatistics> Values
    {
        get
        {
            foreach (var statistics in this)
            {
                yield return statistics.Value;
            }
        }
    }

    /// <summary>
    /// The stored columns with their statistics.
    /// </summary>
    public IEnumerator<KeyValuePair<string, FileIndexColumnStatistics>> GetEnumerator()
    {
        if (_names is not null)
        {
            foreach (var name in _names())
            {
                // Names for which the resolver returns null are skipped, so the enumeration can
                // yield fewer items than Count.
                if (TryGetValue(name, out var statistics))
                {
                    yield return new KeyValuePair<string, FileIndexColumnStatistics>(name, statistics);
                }
            }

            yield break;
        }

        ScanRaw();

        // Names are copied first because TryGetValue removes entries from the raw ranges, which
        // would invalidate an enumerator over that dictionary.
        var names = new List<string>();

        if (_members is not null)
        {
            names.AddRange(_members.Keys);
        }

        if (_rawRanges is not null)
        {
            names.AddRange(_rawRanges.Keys);
        }

        foreach (var name in names)
        {
            if (TryGetValue(name, out var statistics))
            {
                yield return new KeyValuePair<string, FileIndexColumnStatistics>(name, statistics);
            }
        }
    }

    IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();

    private readonly object _sync = new();
    private Dictionary<string, FileIndexColumnStatistics?>? _members;
    private Dictionary<string, ReadOnlyMemory<byte>>? _rawRanges;
    private ReadOnlyMemory<byte> _raw;
    private readonly Func<string, FileIndexColumnStatistics?>? _resolve;
    private readonly Func<IReadOnlyCollection<string>>? _names;
}

/// <summary>
/// Converts the column collection of a file.
/// </summary>
public sealed class FileIndexColumnsJsonConverter : JsonConverter<FileIndexColumns>
{
    /// <inheritdoc/>
    public override FileIndexColumns? Read(ref Utf8JsonReader reader, Type typeToConvert, JsonSerializerOptions options)
    {
        if (reader.TokenType == JsonTokenType.Null)
        {
            return null;
        }

        // The result is an instance in dictionary mode; raw and resolver modes only arise from the
        // other constructors.
        var members = JsonSerializer.Deserialize<Dictionary<string, FileIndexColumnStatistics?>>(ref reader, options);

        return members is null ? null : new FileIndexColumns(members);
    }

    /// <inheritdoc/>
    public override void Write(Utf8JsonWriter writer, FileIndexColumns value, JsonSerializerOptions options)
    {
        writer.WriteStartObject();

        // Enumerating parses any remaining raw columns; those that fail to deserialize are left
        // out of the output.
        foreach (var member in value)
        {
            writer.WritePropertyName(member.Key);

            JsonSerializer.Serialize(writer, member.Value, options);
        }

        writer.WriteEndObject();
    }
}
