/*
 * Builds the column layouts and row lists for the tables that describe one data provider: its
 * attributes, partitions, slot-based rate limiters with their slots, reserved words, database
 * messages and HTTP memory cache entries. Each table has a pair of methods: a Get...Columns method
 * returns a newly built, fixed list of column definitions (name, label text or {res:...} markup,
 * width, kind, optional format), and a Get...Rows method reads the provider and returns rows.
 * Every row loader first asks MayShow and returns an empty list when it says no. Row order is
 * chosen per table: attributes put changed values first and then sort by code, reserved words sort
 * ascending, messages and cache entries put the newest first, and partitions and rate limiters
 * keep the provider's order.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Draritix.Basics;
using Draritix.Data;
using Draritix.Producer.Data;
using DataContext = Draritix.Producer.Data.DataContext;

namespace Draritix.Producer;

/// <summary>
/// One column in a property list table.
/// </summary>
public sealed class DataContainerListColumn
{
    /// <summary>
    /// The column key; all five fields are set once in the constructor and only exposed through
    /// getters, so a column definition cannot change after it is built.
    /// </summary>
    private readonly string _name;
    private readonly string _label;
    private readonly int _width;
    private readonly DataContainerListColumnKind _kind;
    /// <summary>
    /// Null means no format string is applied; the numeric columns below pass "N0".
    /// </summary>
    private readonly string? _format;

    /// <summary>
    /// Constructor.
    /// </summary>
    public DataContainerListColumn(string name, string label, int width, DataContainerListColumnKind kind, string? format = null)
    {
        // Values are stored exactly as given, with no checks, so a null format stays null.
        _name = name;
        _label = label;
        _width = width;
        _kind = kind;
        _format = format;
    }

    /// <summary>
    /// Column name.
    /// </summary>
    public string Name => _name;

    /// <summary>
    /// Column label with optional resource markup ({res:...}).
    /// </summary>
    public string Label => _label;

    /// <summary>
    /// Column width.
    /// </summary>
    public int Width => _width;

    /// <summary>
    /// Column data type.
    /// </summary>
    public DataContainerListColumnKind Kind => _kind;

    /// <summary>
    /// Optional standard .NET format string (e.g. N0).
    /// </summary>
    public string? Format => _format;
}

/// <summary>
/// Loaders of the tables behind the datacontainer list entries.
/// </summary>
public static class DataContainerLists
{
    /// <summary>
    /// Checks whether the provider-scoped property lists may be shown to the current user.
    /// Operating system level providers are only shown when access to operating system properties is allowed.
    /// </summary>
    public static bool MayShow(GlobalState owner, ExecutionOptions executionOptions, IDataProvider provider)
    {
        // True when the license allows operating system properties, or otherwise only when the
        // provider is not an OS level one. Example: the license denies access and the provider is
        // OS level, so both sides are false and every row loader returns an empty list.
        return Basics.LicenseUtility.AllowAccessToOsProperties(owner, executionOptions)
                || !KnownProviders.IsOsLevelProvider(owner, executionOptions, provider.Name);
    }

    /// <summary>
    /// Columns of the provider attributes table.
    /// </summary>
    public static IReadOnlyList<DataContainerListColumn> GetProviderAttributeColumns(GlobalState owner, ExecutionOptions executionOptions)
    {
        // Two columns below take their label from these translations as text, while all other
        // labels are {res:...} markup.
        var translations = DataContext.Current.Translations;

        // A new list is built on each call, and the order of the entries here is the column order
        // of the table.
        return new List<DataContainerListColumn>
        {
            new("Code", "{res:fenladex_code}", 260, DataContainerListColumnKind.Text),
            new("Label", "{res:fenladex_label}", 240, DataContainerListColumnKind.Text),
            new("Value", "{res:fenladex_value}", 300, DataContainerListColumnKind.Text),
            new("DefaultValue", "{res:fenladex_default_value}", 300, DataContainerListColumnKind.Text),
            new("IsChanged", "{res:fenladex_changed}", 90, DataContainerListColumnKind.CheckBox),
            new("Origin", "{res:fenladex_origin}", 140, DataContainerListColumnKind.Text),
            new("Category", "{res:fenladex_category}", 140, DataContainerListColumnKind.Text),
            new("IsRequired", "{res:fenladex_required}", 90, DataContainerListColumnKind.CheckBox),
            new("ValueKind", translations.fenladex_value_kind, 120, DataContainerListColumnKind.Text),
            new("AllowedValues", translations.fenladex_allowed_values, 240, DataContainerListColumnKind.Text),
            new("DataType", "{res:fenladex_dotnet_data_type}", 120, DataContainerListColumnKind.Text),
            new("IsObsoleted", "{res:fenladex_obsoleted}", 90, DataContainerListColumnKind.CheckBox),
            new("Description", "{res:fenladex_description}", 500, DataContainerListColumnKind.Text),
            new("Explanation", "{res:fenladex_explanation}", 500, DataContainerListColumnKind.Text)
        };
    }

    /// <summary>
    /// All provider attributes - most important first.
    /// </summary>
    public static List<ProviderAttributeRow> GetProviderAttributeRows(GlobalState owner, ExecutionOptions executionOptions, IDataProvider provider)
    {
        // The list is created before the check so a denied caller gets an empty list, never null.
        var result = new List<ProviderAttributeRow>();

        if (!MayShow(owner, executionOptions, provider))
        {
            return result;
        }

        // Even when MayShow passes for a provider that is not OS level, single attributes flagged
        // as revealing OS properties are still skipped below unless this is true.
        var allowOsProperties = Basics.LicenseUtility.AllowAccessToOsProperties(owner, executionOptions);

        // ToList copies the attributes first, so the loop walks a snapshot of the provider's
        // collection.
        foreach (var attribute in provider.ProviderAttributes.ToList())
        {
            if (!allowOsProperties
                    && attribute.ValueRevealsOsProperties)
            {
                continue;
            }

            // Attributes without a getter get a null value; the getter is called with null as its
            // last argument.
            var value = attribute.HasGetter
                    ? attribute.GetValue(owner, executionOptions, null)
                    : null;

            var defaultValue = attribute.DefaultValue;

            // An attribute without a getter never counts as changed, whatever its default is.
            // Example: value 30 and default 30 compare equal, so this is false; a null value
            // against an empty string default also compares equal through AreEqual.
            var isChanged = attribute.HasGetter
                    && !AreEqual(value, defaultValue);

            string? displayValue;
            string? displayDefaultValue;

            // isChanged was already worked out from the real values, so an attribute whose values
            // are hidden here can still show as changed.
            switch (attribute.ValueDisplaySecurityLevel)
            {
                case ProviderAttributeValueDisplaySecurityLevel.Hide:

                    // Both value cells show the same mask, whether or not the values exist.
                    displayValue = "***";
                    displayDefaultValue = "***";
                    break;

                case ProviderAttributeValueDisplaySecurityLevel.Obfuscate:

                    // At this level neither the value nor the default is shown; the cells stay
                    // empty.
                    displayValue = null;
                    displayDefaultValue = null;
                    break;

                default:

                    // Values are shown through their own ToString, and null stays null.
                    displayValue = value?.ToString();
                    displayDefaultValue = defaultValue?.ToString();
                    break;
            }

            // Label, category label, description and explanation go through
            // ResourceTextHelper.TranslateOrNothing. A missing category gives null, and allowed
            // values are joined with ", ", so ["A", "B"] becomes "A, B".
            result.Add(new ProviderAttributeRow(
                    attribute.Code,
                    ResourceTextHelper.TranslateOrNothing(owner, executionOptions, attribute.Label),
                    displayValue,
                    displayDefaultValue,
                    isChanged,
                    attribute.Origin.ToString(),
                    attribute.Category is null ? null : ResourceTextHelper.TranslateOrNothing(owner, executionOptions, attribute.Category.Label),
                    attribute.Required,
                    attribute.ValueKind.ToString(),
                    attribute.AllowedValues is null ? null : string.Join(", ", attribute.AllowedValues),
                    DataTypeName(attribute.Type),
                    attribute.Obsoleted,
                    ResourceTextHelper.TranslateOrNothing(owner, executionOptions, attribute.Description),
                    ResourceTextHelper.TranslateOrNothing(owner, executionOptions, attribute.Explanation)));
        }

        // Most important first: changed values, then by code.

        return result.OrderByDescending(static a => a.IsChanged)
                        .ThenBy(static a => a.Code, StringComparer.OrdinalIgnoreCase)
                        .ToList();
    }

    /// <summary>
    /// Gives the short type name, unwrapping Nullable&lt;T&gt; first. Example: int? gives "Int32",
    /// and a null type gives null. Type.Name has no namespace, and for a generic type it carries
    /// the arity suffix, as in "List`1".
    /// </summary>
    private static string? DataTypeName(Type? type)
    {
        if (type is null)
        {
            return null;
        }

        return (Nullable.GetUnderlyingType(type) ?? type).Name;
    }

    /// <summary>
    /// Compares the text forms of both values ordinally and case-sensitively, with null taken as
    /// the empty string. Example: the int 1 and the string "1" are equal, "True" and "true" are
    /// not, and null equals "".
    /// </summary>
    private static bool AreEqual(object? a, object? b)
    {
        return string.Equals(a?.ToString() ?? string.Empty,
                                b?.ToString() ?? string.Empty,
                                StringComparison.Ordinal);
    }

    /// <summary>
    /// Columns of the provider partitions table.
    /// </summary>
    public static IReadOnlyList<DataContainerListColumn> GetPartitionColumns(GlobalState owner, ExecutionOptions executionOptions)
    {
        // Partition columns; the DateTime kind is used for the UTC moments of first use, creation
        // and modification.
        return new List<DataContainerListColumn>
        {
            new("Code", "{res:fenladex_code}", 160, DataContainerListColumnKind.Text),
            new("Label", "{res:fenladex_label}", 300, DataContainerListColumnKind.Text),
            new("Name", "{res:fenladex_name}", 240, DataContainerListColumnKind.Text),
            new("ShortName", "{res:fenladex_short_name}", 160, DataContainerListColumnKind.Text),
            new("IsSelected", "{res:fenladex_selected_flag}", 90, DataContainerListColumnKind.CheckBox),
            new("IsSelectedByDefault", "{res:fenladex_selected_by_default_flag}", 90, DataContainerListColumnKind.CheckBox),
            new("IsUsed", "{res:fenladex_used_flag}", 90, DataContainerListColumnKind.CheckBox),
            new("FirstUseUtc", "{res:fenladex_first_use}", 150, DataContainerListColumnKind.DateTime),
            new("AllowWrite", "{res:fenladex_allow_write}", 90, DataContainerListColumnKind.CheckBox),
            new("IsActive", "{res:fenladex_active_flag}", 90, DataContainerListColumnKind.CheckBox),
            new("IsArchived", "{res:fenladex_archived_flag}", 90, DataContainerListColumnKind.CheckBox),
            new("Rollup", "{res:fenladex_roll_up}", 160, DataContainerListColumnKind.Text),
            new("MasterRollup", "{res:fenladex_master_roll_up}", 160, DataContainerListColumnKind.Text),
            new("Description", "{res:fenladex_description}", 400, DataContainerListColumnKind.Text),
            new("CompanyName", "{res:fenladex_company_name}", 240, DataContainerListColumnKind.Text),
            new("CompanyCity", "{res:fenladex_company_city}", 160, DataContainerListColumnKind.Text),
            new("CompanyCountry", "{res:fenladex_company_country}", 120, DataContainerListColumnKind.Text),
            new("CompanyCoCNumber", "{res:fenladex_company_coc_number}", 140, DataContainerListColumnKind.Text),
            new("CompanyVatNumber", "{res:fenladex_company_vat_number}", 140, DataContainerListColumnKind.Text),
            new("CreatedUtc", "{res:fenladex_created}", 150, DataContainerListColumnKind.DateTime),
            new("ModifiedUtc", "{res:fenladex_modified}", 150, DataContainerListColumnKind.DateTime)
        };
    }

    /// <summary>
    /// All available partitions.
    /// </summary>
    public static List<PartitionRow> GetPartitionRows(GlobalState owner, ExecutionOptions executionOptions, IDataProvider provider)
    {
        // As in the other loaders, an empty list rather than null stands for nothing to show.
        var result = new List<PartitionRow>();

        // Providers without partition support get an empty list, and GetPartitionsCached is not
        // called for them.
        if (!MayShow(owner, executionOptions, provider)
                || !provider.SupportsPartitions)
        {
            return result;
        }

        // The result is a pair: Item1 holds the status and Item2 the partition container, which
        // may be null.
        var partitionInfo = provider.GetPartitionsCached(owner, executionOptions, null);

        // A failed status or a missing container both give an empty list; no error reaches the
        // caller.
        if (!partitionInfo.Item1.IsSuccessState()
                || partitionInfo.Item2 is null)
        {
            return result;
        }

        // Locking the partitions collection itself means the loop is coordinated with any other
        // code that locks the same object while it changes the collection.
        lock (partitionInfo.Item2.Partitions)
        {
            foreach (var partition in partitionInfo.Item2.Partitions)
            {
                // Arguments follow the row constructor, not the column order (ShortName comes
                // before Name here). The selected flag is computed from owner and execution
                // options, while the default selection is a plain property.
                result.Add(new PartitionRow(
                        partition.Code,
                        partition.ShortName,
                        partition.Name,
                        partition.Description,
                        partition.Label,
                        partition.GetIsSelected(owner, executionOptions),
                        partition.IsSelectedByDefault,
                        partition.AllowWrite,
                        partition.IsUsed,
                        partition.FirstUseDateUtc,
                        partition.IsActive,
                        partition.IsArchived,
                        partition.Rollup,
                        partition.MasterRollup,
                        partition.CompanyName,
                        partition.CompanyCity,
                        partition.CompanyCountry,
                        partition.CompanyCoCNumber,
                        partition.CompanyVatNumber,
                        partition.CreatedUtc,
                        partition.ModifiedUtc));
            }
        }

        // Partitions are returned in the order the provider holds them, without sorting.
        return result;
    }

    /// <summary>
    /// Columns of the slot-based rate limiters table.
    /// </summary>
    public static IReadOnlyList<DataContainerListColumn> GetSlotBasedRateLimiterColumns(GlobalState owner, ExecutionOptions executionOptions)
    {
        // Rate limiter columns; every count and duration uses "N0", so it shows with group
        // separators and no decimals.
        return new List<DataContainerListColumn>
        {
            new("Type", "{res:fenladex_type}", 140, DataContainerListColumnKind.Text),
            new("Code", "{res:fenladex_code}", 200, DataContainerListColumnKind.Text),
            new("Label", "{res:fenladex_label}", 240, DataContainerListColumnKind.Text),
            new("NumberOfSlotsInPeriod", "{res:fenladex_number_of_slots_in_period}", 120, DataContainerListColumnKind.Number, "N0"),
            new("DurationPeriodMs", "{res:fenladex_duration_period_ms}", 120, DataContainerListColumnKind.Number, "N0"),
            new("FirstFreeSlot", "{res:fenladex_slot_number}", 100, DataContainerListColumnKind.Number, "N0"),
            new("SlotsHit", "{res:fenladex_number_of_hits}", 100, DataContainerListColumnKind.Number, "N0"),
            new("TotalSleepCount", "{res:fenladex_number_of_sleeps}", 100, DataContainerListColumnKind.Number, "N0"),
            new("TotalSleepDurationMs", "{res:fenladex_sleep_duration_ms}", 120, DataContainerListColumnKind.Number, "N0"),
            new("LastContext", "{res:fenladex_last_context}", 300, DataContainerListColumnKind.Text),
            new("LastSleepDurationMs", "{res:fenladex_last_sleep_duration_ms}", 120, DataContainerListColumnKind.Number, "N0"),
            new("LastSleepStartUtc", "{res:fenladex_last_sleep_start}", 150, DataContainerListColumnKind.DateTime),
            new("LastSleepContext", "{res:fenladex_last_sleep_context}", 300, DataContainerListColumnKind.Text),
            new("LastHitSlot0Utc", "{res:fenladex_last_hit_slot0}", 150, DataContainerListColumnKind.DateTime),
            new("PreviousSleepDurationMs", "{res:fenladex_previous_sleep_duration_ms}", 120, DataContainerListColumnKind.Number, "N0"),
            new("PreviousSleepStartUtc", "{res:fenladex_previous_sleep_start}", 150, DataContainerListColumnKind.DateTime),
            new("PreviousSleepContext", "{res:fenladex_previous_sleep_context}", 300, DataContainerListColumnKind.Text),
            new("PreviousHitSlot0Utc", "{res:fenladex_previous_hit_slot0}", 150, DataContainerListColumnKind.DateTime)
        };
    }

    /// <summary>
    /// All slot-based rate limiters including their slots.
    /// </summary>
    public static List<SlotBasedRateLimiterRow> GetSlotBasedRateLimiterRows(GlobalState owner, ExecutionOptions executionOptions, IDataProvider provider)
    {
        // Rows are collected into a new list, which stays empty when nothing may be shown.
        var result = new List<SlotBasedRateLimiterRow>();

        // Denied providers yield no rate limiter rows at all, so no slot rows are built either.
        if (!MayShow(owner, executionOptions, provider))
        {
            return result;
        }

        // Each limiter becomes one row in provider order, with its slots nested in it as a list
        // built by ToSlotRows; only the label is translated.
        foreach (var rateLimiter in provider.GetSlotBasedRateLimiters(owner, executionOptions))
        {
            result.Add(new SlotBasedRateLimiterRow(
                    rateLimiter.Type.ToString(),
                    rateLimiter.Code,
                    ResourceTextHelper.TranslateOrNothing(owner, executionOptions, rateLimiter.Label),
                    rateLimiter.NumberOfSlotsInPeriod,
                    rateLimiter.DurationPeriodMs,
                    rateLimiter.FirstFreeSlot,
                    rateLimiter.LastContext,
                    rateLimiter.SlotsHit,
                    rateLimiter.TotalSleepCnt,
                    rateLimiter.TotalSleepDurationMs,
                    rateLimiter.PreviousSleepDurationMs,
                    rateLimiter.PreviousSleepStartUtc,
                    rateLimiter.PreviousSleepContext,
                    rateLimiter.PreviousHitSlot0Utc,
                    rateLimiter.LastSleepDurationMs,
                    rateLimiter.LastSleepStartUtc,
                    rateLimiter.LastSleepContext,
                    rateLimiter.LastHitSlot0Utc,
                    ToSlotRows(rateLimiter)));
        }

        return result;
    }

    /// <summary>
    /// Columns of the rate limiter slots table.
    /// </summary>
    public static IReadOnlyList<DataContainerListColumn> GetRateLimiterSlotColumns(GlobalState owner, ExecutionOptions executionOptions)
    {
        // Columns of the nested table that shows the slot rows of one rate limiter.
        return new List<DataContainerListColumn>
        {
            new("SlotNumber", "{res:fenladex_slot_number}", 120, DataContainerListColumnKind.Number, "N0"),
            new("LastRegistrationUtc", "{res:fenladex_last_slot_registration}", 200, DataContainerListColumnKind.DateTime)
        };
    }

    /// <summary>
    /// The index into SlotStartMomentsUtc becomes the slot number, starting at zero. Example: three
    /// moments give slots 0, 1 and 2 with their moments; an empty array gives an empty list.
    /// </summary>
    private static List<RateLimiterSlotRow> ToSlotRows(SlotbasedRateLimit rateLimiter)
    {
        var slots = rateLimiter.SlotStartMomentsUtc;

        // The capacity is set to the slot count up front, since exactly one row is added per slot.
        var result = new List<RateLimiterSlotRow>(slots.Length);

        for(var index=0; index < slots.Length; index++)
        {
            result.Add(new RateLimiterSlotRow(index, slots[index]));
        }

        return result;
    }

    /// <summary>
    /// Columns of the reserved words table.
    /// </summary>
    public static IReadOnlyList<DataContainerListColumn> GetReservedWordColumns(GlobalState owner, ExecutionOptions executionOptions)
    {
        // A single text column; each row holds one word.
        return new List<DataContainerListColumn>
        {
            new("ReservedWord", "{res:fenladex_reserved_word}", 300, DataContainerListColumnKind.Text)
        };
    }

    /// <summary>
    /// All reserved words - sorted ascending.
    /// </summary>
    public static List<ReservedWordRow> GetReservedWordRows(GlobalState owner, ExecutionOptions executionOptions, IDataProvider provider)
    {
        // Each early exit builds its own new empty list.
        if (!MayShow(owner, executionOptions, provider))
        {
            return new List<ReservedWordRow>();
        }

        // The provider is called with null as its last argument and may return null.
        var reservedWords = provider.GetReservedWords(owner, executionOptions, null);

        // A null word list is treated the same as an empty one.
        if (reservedWords is null)
        {
            return new List<ReservedWordRow>();
        }

        // Sorting is ordinal and case-insensitive, and duplicates are kept. Example: "select" and
        // "FROM" come out as "FROM", "select".
        return reservedWords.OrderBy(static a => a, StringComparer.OrdinalIgnoreCase)
                                .Select(static a => new ReservedWordRow(a))
                                .ToList();
    }

    /// <summary>
    /// Columns of the database messages table.
    /// </summary>
    public static IReadOnlyList<DataContainerListColumn> GetDatabaseMessageColumns(GlobalState owner, ExecutionOptions executionOptions)
    {
        // Columns for database messages; the message type is shown as text.
        return new List<DataContainerListColumn>
        {
            new("RegistrationUtc", "{res:fenladex_registration_date}", 150, DataContainerListColumnKind.DateTime),
            new("Type", "{res:fenladex_type}", 120, DataContainerListColumnKind.Text),
            new("Payload", "{res:fenladex_payload}", 600, DataContainerListColumnKind.Text),
            new("SourceName", "{res:fenladex_source_name}", 200, DataContainerListColumnKind.Text),
            new("ChannelName", "{res:fenladex_channel_name}", 200, DataContainerListColumnKind.Text)
        };
    }

    /// <summary>
    /// All database messages - most recent first.
    /// </summary>
    public static List<DatabaseMessageRow> GetDatabaseMessageRows(GlobalState owner, ExecutionOptions executionOptions, IDataProvider provider)
    {
        // Denied providers return an empty list before the provider is asked for messages.
        if (!MayShow(owner, executionOptions, provider))
        {
            return new List<DatabaseMessageRow>();
        }

        // Each message is projected first, with its type enum turned into text, and then sorted by
        // registration time, newest first. LINQ's ordering is stable, so messages with the same
        // time keep the provider's order.
        return provider.GetDatabaseMessages(owner, executionOptions)
                        .Select(static a => new DatabaseMessageRow(a.DatabaseMessageType.ToString(),
                                                                    a.Payload,
                                                                    a.SourceName,
                                                                    a.ChannelName,
                                                                    a.RegistrationUtc))
                        .OrderByDescending(static a => a.RegistrationUtc)
                        .ToList();
    }

    /// <summary>
    /// Columns of the HTTP cache content table.
    /// </summary>
    public static IReadOnlyList<DataContainerListColumn> GetHttpCacheContentColumns(GlobalState owner, ExecutionOptions executionOptions)
    {
        // Columns of the HTTP cache table; lengths, counts and ids use "N0".
        return new List<DataContainerListColumn>
        {
            new("RequestUrl", "{res:fenladex_request_url}", 500, DataContainerListColumnKind.Text),
            new("HttpMethod", "{res:fenladex_http_method}", 90, DataContainerListColumnKind.Text),
            new("CreatedUtc", "{res:fenladex_created}", 150, DataContainerListColumnKind.DateTime),
            new("CacheHits", "{res:fenladex_cache_hits}", 90, DataContainerListColumnKind.Number, "N0"),
            new("CacheHitsPerHour", "{res:fenladex_cache_hits_per_hour}", 110, DataContainerListColumnKind.Number, "N0"),
            new("FirstHitUtc", "{res:fenladex_cache_first_hit}", 150, DataContainerListColumnKind.DateTime),
            new("LastHitUtc", "{res:fenladex_cache_last_hit}", 150, DataContainerListColumnKind.DateTime),
            new("RequestBodyLength", "{res:fenladex_http_request_body_length}", 120, DataContainerListColumnKind.Number, "N0"),
            new("ResponseBodyLength", "{res:fenladex_http_response_body_length}", 120, DataContainerListColumnKind.Number, "N0"),
            new("ResponseBodyBytesLength", "{res:fenladex_http_response_body_bytes_length}", 120, DataContainerListColumnKind.Number, "N0"),
            new("RequestBodyGzippedLength", "{res:fenladex_http_request_body_gzipped_length}", 120, DataContainerListColumnKind.Number, "N0"),
            new("ResponseBodyGzippedLength", "{res:fenladex_http_response_body_gzipped_length}", 120, DataContainerListColumnKind.Number, "N0"),
            new("ResponseHeaders", "{res:fenladex_http_response_headers}", 400, DataContainerListColumnKind.Text),
            new("CacheKey", "{res:fenladex_cache_key}", 300, DataContainerListColumnKind.Text),
            new("ManagedThreadId", "{res:fenladex_managed_thread_id}", 100, DataContainerListColumnKind.Number, "N0"),
            new("TaskId", "{res:fenladex_task_id}", 100, DataContainerListColumnKind.Number, "N0"),
            new("RequestId", "{res:fenladex_request_id}", 200, DataContainerListColumnKind.Text),
            new("InboundCorrelationIds", "{res:fenladex_inbound_correlation_ids}", 200, DataContainerListColumnKind.Text)
        };
    }

    /// <summary>
    /// All HTTP memory cache entries of the provider - most recent first.
    /// </summary>
    public static List<HttpCacheContentRow> GetHttpCacheContentRows(GlobalState owner, ExecutionOptions executionOptions, IDataProvider provider)
    {
        // Rows are collected unsorted here and ordered only at the end.
        var result = new List<HttpCacheContentRow>();

        // Denied providers return before the cache is read.
        if (!MayShow(owner, executionOptions, provider))
        {
            return result;
        }

        // ToList copies the cache dictionary's pairs first, so the loop walks a snapshot of its
        // entries. The dictionary key is passed as the first row value.
        foreach (var pair in provider.HttpFetchAndCacheStatistics.HttpMemoryResponseCache.ToList())
        {
            var cacheObject = pair.Value;

            // HitsPerHour is cast to int, so any fraction is dropped, for example 12.9 becomes 12.
            // The response headers are flattened by HttpHelper into one URL query string.
            result.Add(new HttpCacheContentRow(
                    pair.Key,
                    cacheObject.CreationDateUtc,
                    cacheObject.Url,
                    cacheObject.Method,
                    cacheObject.Hits,
                    (int)cacheObject.HitsPerHour,
                    cacheObject.FirstHitUtc,
                    cacheObject.LastHitUtc,
                    HttpHelper.DictionaryToStringAsUrlQueryString(owner, executionOptions, cacheObject.ResponseHeaders),
                    cacheObject.RequestTextBodyLength,
                    cacheObject.ResponseTextBodyLength,
                    cacheObject.ResponseBinaryBodyLength,
                    cacheObject.RequestTextBodyCompressedLength,
                    cacheObject.ResponseTextBodyCompressedLength,
                    cacheObject.ManagedThreadId,
                    cacheObject.TaskId,
                    cacheObject.RequestId,
                    cacheObject.InboundCorrelationIds));
        }

        // Newest creation time first; entries with the same time keep their snapshot order.
        return result.OrderByDescending(static a => a.CreatedUtc).ToList();
    }
}
