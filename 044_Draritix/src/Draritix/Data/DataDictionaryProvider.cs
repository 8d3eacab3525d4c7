using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using CsvHelper;
using Draritix.Basics;
using Draritix.Data.Properties;

namespace Draritix.Data ;

public partial class DataDictionaryProvider : GenericServiceDataProvider
{
    /// <summary>
    /// Constructs the data dictionary of a session.
    /// </summary>
    /// <param name="owner">Owner.</param>
    /// <param name="executionOptions">Execution options.</param>
    /// <param name="sqlExecutionStep">SQL execution step.</param>
    public DataDictionaryProvider(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep)
        : base(owner, executionOptions, sqlExecutionStep)
    {
    }

    /// <summary>
    /// Name of the provider, under which statements also address the data dictionary, such as DataDictionary.tables.
    /// </summary>
    public override string Name => "DataDictionary";

    /// <summary>
    /// One period of a time zone: from its start up to the start of the next period, with its offset from GMT in
    /// seconds and whether daylight saving time applies.
    /// </summary>
    private sealed record TimeZoneDefinition(string Name, string CountryCode, string Abbreviation, DateTime StartUtc, object NextStartUtc, object GmtOffset, object DaylightSavingTime);

    /// <summary>
    /// Lock under which the time zone periods are read once.
    /// </summary>
    private static readonly object timeZoneDefinitionsLock = new object();

    /// <summary>
    /// The time zone periods once read; null until then. Volatile because it is read without the lock.
    /// </summary>
    private static volatile TimeZoneDefinition[] timeZoneDefinitions;

    /// <summary>
    /// Texts read so far, so that equal texts of the time zone file share one string.
    /// </summary>
    private struct TextInternState
    {
        public Dictionary<string, string> texts;
    }

    /// <summary>
    /// The string already read with the same text, else the text itself, which is kept for later equal texts.
    /// </summary>
    private static string InternText(string text, ref TextInternState state)
    {
        if (text == null)
            return null;

        if (state.texts.TryGetValue(text, out var shared))
            return shared;

        state.texts.Add(text, text);

        return text;
    }

    private static TimeZoneDefinition[] GetTimeZoneDefinitions(GlobalState owner, ExecutionOptions executionOptions)
    {
        // Read once into a local so the null check and the return use the same reference.
        var cachedTimeZones = timeZoneDefinitions;

        if (cachedTimeZones != null)
            return cachedTimeZones;

        lock (timeZoneDefinitionsLock)
        {
            // Checked again under the lock because another thread may have filled the cache
            // between the unlocked read and taking the lock. Without this second check the CSV
            // would be parsed twice and the first array replaced.
            if (timeZoneDefinitions != null)
                return timeZoneDefinitions;

            // RFC 4180 without a header, comments or trimming; every row has the same number of
            // fields and a line break inside a quoted field is bad data.
            var readerOptions = new CsvReaderOptions
                                {
                                    BufferSize = 16384
                                  , HasHeader = false
                                  , Mode = CsvMode.Rfc4180
                                  , Quote = '"'
                                  , Escape = '"'
                                  , CommentPrefix = null
                                  , SkipEmptyLines = false
                                  , AllowLineBreaksInQuotes = false
                                  , MalformedData = CsvMalformedDataHandling.Throw
                                  , FieldCountMismatch = CsvFieldCountHandling.Throw
                                  , IncludeValuesInExceptions = true
                                  , TrimWhitespace = false
                                };

            var epoch = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);

            var entriesByName = new Dictionary<string, List<(string Name, string CountryCode, string Abbreviation, DateTime StartUtc, int GmtOffset, bool DaylightSavingTime)>>();

            var internState = new TextInternState { texts = new Dictionary<string, string>(StringComparer.Ordinal) };

            CsvReader csvReader;

            try
            {
                // The reader checks its options when it is made.
                csvReader = CsvReader.FromText(Resources.time_zone_csv, readerOptions);
            }
            catch (ArgumentException e)
            {
                throw new DraritixSystemException(owner
                                                 , executionOptions
                                                 , "itgenddr057"
                                                 , "The CSV configuration for time zones fails validation."
                                                 , null
                                                 , null
                                                 , null
                                                 , e);
            }

            int entryCount = 0;

            using (csvReader)
            {
                while (csvReader.Read())
                {
                    var record = csvReader.Current;

                    // Each text goes through InternText with a shared ordinal dictionary, so repeated
                    // names, country codes and abbreviations can share one string instance.
                    string name = InternText(record.GetString(0), ref internState);
                    string countryCode = InternText(record.GetString(1), ref internState);
                    string abbreviation = InternText(record.GetString(2), ref internState);
                    long? startSeconds = DataUtility.ConvertToLong(owner, executionOptions, record.GetString(3));
                    int? gmtOffset = DataUtility.ConvertToInt32(owner, executionOptions, record.GetString(4));
                    bool? daylightSavingTime = DataUtility.ConvertToBoolean(owner, executionOptions, record.GetString(5));

                    // Country code and abbreviation may be empty; name, start, offset and daylight
                    // flag are required, and any missing one stops the whole load.
                    if (string.IsNullOrEmpty(name))
                        throw new DraritixSystemException(owner, executionOptions, "itgenddr047", "Missing name.");

                    if (!startSeconds.HasValue)
                        throw new DraritixSystemException(owner, executionOptions, "itgenddr039", "Missing start timestamp.");

                    if (!gmtOffset.HasValue)
                        throw new DraritixSystemException(owner, executionOptions, "itgenddr040", "Missing GMT offset.");

                    if (!daylightSavingTime.HasValue)
                        throw new DraritixSystemException(owner, executionOptions, "itgenddr041", "Missing daylight saving time indicator.");

                    if (!entriesByName.TryGetValue(name, out var entries))
                    {
                        entries = new List<(string Name, string CountryCode, string Abbreviation, DateTime StartUtc, int GmtOffset, bool DaylightSavingTime)>();
                        entriesByName.Add(name, entries);
                    }

                    // Start is whole seconds after the Unix epoch in UTC, so 86400 gives
                    // 1970-01-02 00:00 UTC.
                    entries.Add((name, countryCode, abbreviation, epoch.AddSeconds(startSeconds.Value), gmtOffset.Value, daylightSavingTime.Value));

                    entryCount++;
                }
            }

            // Sized to the total row count because every row becomes exactly one element.
            var timeZones = new List<TimeZoneDefinition>(entryCount);

            foreach (var entries in entriesByName.Values)
            {
                // Rows for one name may appear in any order in the CSV; sorting by start lets each
                // entry end where the next begins. Entries with equal starts keep their file
                // order.
                var orderedEntries = entries.OrderBy(x => x.StartUtc).ToList();

                for (int index = 0; index < orderedEntries.Count; index++)
                {
                    var entry = orderedEntries[index];

                    // Null marks the last period of a zone, which stays open-ended: an entry
                    // starting at 2000-01-01 followed by one at 2010-01-01 covers up to 2010,
                    // while the final entry has no end.
                    object nextStartUtc = index + 1 < orderedEntries.Count
                        ? orderedEntries[index + 1].StartUtc
                        : null;

                    timeZones.Add(new TimeZoneDefinition(entry.Name
                                        , entry.CountryCode
                                        , entry.Abbreviation
                                        , entry.StartUtc
                                        , nextStartUtc
                                        , BoxedValues.Of(entry.GmtOffset)
                                        , BoxedValues.Of(entry.DaylightSavingTime)));
                }
            }

            // Assigned only after the whole array is built, so readers taking the lock-free path
            // never see a partial table. Any exception above leaves the cache empty and the next
            // call parses again.
            timeZoneDefinitions = timeZones.ToArray();

            return timeZoneDefinitions;
        }
    }

    public static RateLimitInfo GetRateLimitInfoOfDataContainer(IDataProvider provider, PartitionInfo partitionInfo)
    {
        var rateLimitInfoByDefaultPartition = provider.DefaultPartitionForRateLimits?.Statistics?.RateLimitInfo;

        // A default partition that has an established time wins outright, even if another
        // partition is newer.
        if (rateLimitInfoByDefaultPartition is { LastEstablishedUtc: not null })
            return rateLimitInfoByDefaultPartition;

        RateLimitInfo? rateLimitInfoMostRecent = null;

        // Locks the partition collection so it is not changed while being enumerated.
        if (partitionInfo?.Partitions != null)
            lock (partitionInfo.Partitions)
            {
                foreach (var partition in partitionInfo.Partitions)
                {
                    var candidateRateLimitInfo = partition?.Statistics?.RateLimitInfo;
                    if (candidateRateLimitInfo is not { LastEstablishedUtc: not null })
                        continue;

                    // Strict comparison, so on equal times the partition met first is kept.
                    if (rateLimitInfoMostRecent is
                        {
                            LastEstablishedUtc: not null
                        }
                        && candidateRateLimitInfo.LastEstablishedUtc <= rateLimitInfoMostRecent.LastEstablishedUtc)
                        continue;

                    rateLimitInfoMostRecent = candidateRateLimitInfo;
                }
            }

        // Null when neither the default partition nor any partition has an established rate limit.
        return rateLimitInfoMostRecent;
    }

    /// <summary>
    /// Null in, null out; otherwise the code comes from DiscretionUtility.
    /// </summary>
    private static string GetDiscretionLevelCode(DiscretionLevel? discretionLevel)
    {
        if (discretionLevel.HasValue)
            return DiscretionUtility.GetLevelCode(discretionLevel.Value);

        return null;
    }
}
