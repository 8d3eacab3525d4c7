using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using System.Threading;
using Draritix.Basics;

namespace Draritix.Data;

/// <summary>
/// Process level memory of the column mapping of the results of statement executions.
///
/// The columns of the last parse of a statement are remembered here per provider, data source,
/// database and statement text, so that a later execution of the same statement can use them
/// instead of discovering them again. Remembered mappings expire after <see cref="Expiry"/> and
/// are dropped when <see cref="Invalidate"/> is called.
/// </summary>
public static class ColumnMappingCache
{
    /// <summary>
    /// Maximum number of remembered statements.
    /// </summary>
    public const int MAX_ENTRIES = 512;

    /// <summary>
    /// Maximum length of a remembered statement text; longer statements are not remembered, to
    /// bound the retained memory.
    /// </summary>
    public const int MAX_STATEMENT_LENGTH = 8192;

    /// <summary>
    /// The time span after which a remembered mapping is refreshed.
    /// </summary>
    public static readonly TimeSpan                                                         Expiry = TimeSpan.FromMinutes(5);

    /// <summary>
    /// Expressed in Stopwatch ticks because it is compared with differences of
    /// Stopwatch.GetTimestamp, not with TimeSpan ticks. Example: at a frequency of 10,000,000 per
    /// second, 5 minutes is 300 × 10,000,000 = 3,000,000,000 ticks. Static fields initialize in
    /// text order, so this must stay after Expiry.
    /// </summary>
    private static readonly long                                                            ExpiryTicks = (long)(Expiry.TotalSeconds * Stopwatch.Frequency);

    private static readonly ConcurrentDictionary<ColumnMappingCacheKey, ColumnMappingCacheEntry> mapByCacheKey = new();

    private static long                         _generation;
    private static long                         _hits;
    private static long                         _misses;
    private static long                         _callsSaved;

    /// <summary>
    /// Number of runs which used the remembered mapping with a reader of the describing schema.
    /// </summary>
    public static long                          Hits                    => Interlocked.Read(ref _hits);

    /// <summary>
    /// Number of runs which parsed the pipeline because no remembered mapping applied.
    /// </summary>
    public static long                          Misses                  => Interlocked.Read(ref _misses);

    /// <summary>
    /// Number of lookups served by <see cref="TryGetRemembered"/>.
    /// </summary>
    public static long                          CallsSaved              => Interlocked.Read(ref _callsSaved);

    /// <summary>
    /// Number of remembered mappings.
    /// </summary>
    public static int                           Count                   => mapByCacheKey.Count;

    /// <summary>
    /// Registers the runtime settings by which the remembering can be observed, scoped by type.
    /// </summary>
    static ColumnMappingCache()
    {
        RuntimeSettingValues.RegisterCurrentValue
            ( $"{typeof(ColumnMappingCache).FullName}.Enabled"
            , typeof(ColumnMappingCache).FullName
            , $"The number of statements whose column mapping the process remembers now, at most {MAX_ENTRIES}."
            , (_, _) => $"{Count}, {Hits} hits, {Misses} misses, {CallsSaved} calls saved"
            );
    }

    /// <summary>
    /// Indicates whether a statement text qualifies to remember its column mapping: the
    /// remembering is enabled and the text is not empty and not longer than
    /// <see cref="MAX_STATEMENT_LENGTH"/>.
    /// </summary>
    public static bool IsEligible(string? statementText)
    {
        // Enabled is evaluated on every call.
        return Enabled
               &&
               !String.IsNullOrEmpty(statementText)
               &&
               statementText!.Length <= MAX_STATEMENT_LENGTH;
    }

    /// <summary>
    /// Indicates whether the process level remembering applies to the running process, as
    /// configured in the runtime settings.
    /// </summary>
    public static bool Enabled =>
        RuntimeSettings.Current.Data.ColumnMappingCache.Enabled;

    /// <summary>
    /// Invalidates all remembered mappings, e.g. when object definitions have changed.
    /// </summary>
    public static void Invalidate()
    {
        // The generation is raised before clearing. An entry stored concurrently under the old
        // generation then fails the generation check on read, even if it lands after the clear.
        Interlocked.Increment(ref _generation);
        mapByCacheKey.Clear();
    }

    /// <summary>
    /// Returns the remembered mapping of the statement when it was remembered for a reader of the
    /// describing schema; the statement was then not parsed.
    /// </summary>
    public static bool TryGet(ColumnMappingCacheKey key, IDataReader dataReader, out ColumnMappingCacheEntry? entry)
    {
        if (!mapByCacheKey.TryGetValue(key, out entry))
        {
            Interlocked.Increment(ref _misses);
            return false;
        }

        // An entry is used only while its generation is current, it is younger than Expiry, and it
        // describes the reader's schema. Removal by key and entry together leaves in place a newer
        // entry stored meanwhile by another thread.
        if (    entry.Generation != Interlocked.Read(ref _generation)
             || Stopwatch.GetTimestamp() - entry.CreatedTimestamp > ExpiryTicks
             || !entry.Describes(dataReader)
           )
        {
            // Outdated or another schema; the fresh parse remembers again.
            mapByCacheKey.TryRemove(new KeyValuePair<ColumnMappingCacheKey, ColumnMappingCacheEntry>(key, entry));
            Interlocked.Increment(ref _misses);
            entry = null;
            return false;
        }

        Interlocked.Increment(ref _hits);
        return true;
    }

    /// <summary>
    /// Returns the remembered mapping of the statement regardless of the reader, for the
    /// pipelines which enumerate the remembered columns directly rather than query them.
    /// </summary>
    public static bool TryGetRemembered(ColumnMappingCacheKey key, out ColumnMappingCacheEntry? entry)
    {
        // Unlike TryGet, this checks no reader and counts no misses. It also leaves stale entries
        // in place, where a later Store overwrites them.
        if (!mapByCacheKey.TryGetValue(key, out entry)
            || entry.Generation != Interlocked.Read(ref _generation)
            || Stopwatch.GetTimestamp() - entry.CreatedTimestamp > ExpiryTicks)
        {
            entry = null;
            return false;
        }

        Interlocked.Increment(ref _callsSaved);
        return true;
    }

    /// <summary>
    /// Removes a remembered mapping which turned out to be not matching the reader. Called by the
    /// pipelines which use <see cref="TryGetRemembered"/> when they find that their schema query
    /// column names do not occur in the remembered mapping.
    /// </summary>
    public static void Forget(ColumnMappingCacheKey key, ColumnMappingCacheEntry entry)
    {
        // Removes only while the key still maps to this entry, so a mapping stored since by
        // another run survives.
        mapByCacheKey.TryRemove(new KeyValuePair<ColumnMappingCacheKey, ColumnMappingCacheEntry>(key, entry));
    }

    /// <summary>
    /// Remembers the columns of a run, when no invalidation happened in between.
    /// </summary>
    public static void Store(ColumnMappingCacheKey key, IDataReader dataReader, DatabaseColumn[] columns, long generationAtStart)
    {
        // Comparing with the generation captured before the parse keeps a mapping discovered
        // across an Invalidate from being stored.
        if (generationAtStart != Interlocked.Read(ref _generation))
        {
            // Definitions changed while the columns were discovered.
            return;
        }

        // When full, everything is dropped instead of evicting one entry. The count check and the
        // insert are separate steps, so concurrent stores can take the count slightly above
        // MAX_ENTRIES.
        if (mapByCacheKey.Count >= MAX_ENTRIES)
        {
            // Crude but bounded: the remembered mappings are cheap to rediscover.
            mapByCacheKey.Clear();
        }

        // Overwrites any entry of the same key. The entry is stamped with generationAtStart, so an
        // Invalidate after the check above still makes it stale.
        mapByCacheKey[key] = ColumnMappingCacheEntry.Create(dataReader, columns, generationAtStart);
    }

    /// <summary>
    /// Current generation, captured before a parse to detect invalidations during it.
    /// </summary>
    public static long CurrentGeneration()
    {
        return Interlocked.Read(ref _generation);
    }

    /// <summary>
    /// Indicates whether a statement text is a definition statement, which changes what object
    /// definitions are.
    /// </summary>
    public static bool IsDefinitionStatement(string statementText)
    {
        if (String.IsNullOrEmpty(statementText))
        {
            return false;
        }

        // Only leading white space is skipped before the case-insensitive keyword match.
        string trimmed = statementText.TrimStart();

        // 'do' must be followed by white space or '$', so 'do $$ ... $$' matches while 'double' or
        // a bare 'do' does not. The other keywords match as plain prefixes.
        return trimmed.StartsWith("create", StringComparison.OrdinalIgnoreCase)
               || trimmed.StartsWith("alter", StringComparison.OrdinalIgnoreCase)
               || trimmed.StartsWith("drop", StringComparison.OrdinalIgnoreCase)
               || trimmed.StartsWith("rename", StringComparison.OrdinalIgnoreCase)
               || trimmed.StartsWith("truncate", StringComparison.OrdinalIgnoreCase)
               || trimmed.StartsWith("comment", StringComparison.OrdinalIgnoreCase)
               || trimmed.StartsWith("refresh", StringComparison.OrdinalIgnoreCase)
               // Anonymous code blocks.
               || (trimmed.StartsWith("do", StringComparison.OrdinalIgnoreCase)
                   && trimmed.Length > 2
                   && (Char.IsWhiteSpace(trimmed[2]) || trimmed[2] == '$'));
    }
}
