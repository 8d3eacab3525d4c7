using System;
using System.Collections.Generic;
using Draritix.Basics;

namespace Draritix.Data.Providers.Freshservice;

/// <summary>
/// What the Freshservice provider uses and no file of its family declares, written from its callers, and what no file
/// holds, declared absent: no file registers the Freshservice tables (their names, paths and columns; AddCustomFields and
/// AddStatsFields have none to fill) or reads the incremental statistics.
/// </summary>
public partial class FreshserviceProvider
{
    /// <summary>
    /// The names of the Freshservice tables are in no file, as their registration is in none: each constant stands for its
    /// table under its own member name, which no registered table bears, so the partitions of the ticket, asset, requester
    /// and agent lists and the incremental reads are chosen for no table. The open reads the requester groups under
    /// RequesterGroupsObject's name.
    /// </summary>
    private const string TicketsObject = nameof(TicketsObject);
    private const string RecentTicketsObject = nameof(RecentTicketsObject);
    private const string SearchTicketsObject = nameof(SearchTicketsObject);
    private const string TicketsIncrementalEndpoint = nameof(TicketsIncrementalEndpoint);
    private const string StatisticsIncrementalObject = nameof(StatisticsIncrementalObject);
    private const string AssetsObject = nameof(AssetsObject);
    private const string RequestersObject = nameof(RequestersObject);
    private const string AgentsObject = nameof(AgentsObject);
    private const string RequesterGroupsObject = nameof(RequesterGroupsObject);

    /// <summary>
    /// The rate limit partitions of the ticket, asset, requester and agent lists, each made once on first use.
    /// </summary>
    private Partition ticketListPartition;
    private Partition assetListPartition;
    private Partition requesterListPartition;
    private Partition agentListPartition;

    /// <summary>
    /// The subscription tier that the open derives from the minute limit (DatabaseServiceTier).
    /// </summary>
    private string configuredValue;

    /// <summary>
    /// The company setting: the account's name or URL, of which the API address is made (CheckUrls).
    /// </summary>
    private string company;

    /// <summary>
    /// The number of waits on a refusal for too many requests (429) that Retry-After asked for, handed to the wait as its
    /// attempt.
    /// </summary>
    private int retryCount;

    /// <summary>
    /// The steps to which the incremental read of the tickets floors a time: the finest (whole seconds, the step of
    /// updated_at), two minutes, a quarter of an hour, half a day and a week.
    /// </summary>
    private static readonly TimeSpan fineRounding = TimeSpan.FromSeconds(1);
    private static readonly TimeSpan twoMinuteRounding = TimeSpan.FromMinutes(2);
    private static readonly TimeSpan quarterHourRounding = TimeSpan.FromMinutes(15);
    private static readonly TimeSpan halfDayRounding = TimeSpan.FromHours(12);
    private static readonly TimeSpan weekRounding = TimeSpan.FromDays(7);

    /// <summary>
    /// The company setting, as the provider attribute reads it.
    /// </summary>
    private string GetCurrentCompany(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep)
        => Company;

    /// <summary>
    /// Sets the company setting, as the provider attribute writes it.
    /// </summary>
    private void SetCurrentCompany(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, string value)
        => Company = value;

    /// <summary>
    /// The calls allowed per minute (X-Ratelimit-Total).
    /// </summary>
    private static long? GetMinuteLimitHeader(GlobalState owner, ExecutionOptions executionOptions, Dictionary<string, string> headers)
        => HttpHelperExtended.GetHeaderLong(owner, executionOptions, headers, "X-Ratelimit-Total");

    /// <summary>
    /// The calls left in the current minute (X-Ratelimit-Remaining).
    /// </summary>
    private static long? GetMinuteRemainingHeader(GlobalState owner, ExecutionOptions executionOptions, Dictionary<string, string> headers)
        => HttpHelperExtended.GetHeaderLong(owner, executionOptions, headers, "X-Ratelimit-Remaining");

    /// <summary>
    /// The time of the answer (the Date header); null when absent or not a date.
    /// </summary>
    private static DateTime? GetDateHeader(GlobalState owner, ExecutionOptions executionOptions, Dictionary<string, string> headers)
        => headers != null && headers.TryGetValue("Date", out var value) && DateTimeOffset.TryParse(value, System.Globalization.CultureInfo.InvariantCulture, System.Globalization.DateTimeStyles.AssumeUniversal, out var date) ? date.UtcDateTime : null;

    /// <summary>
    /// The reading of the incremental statistics table is in no file: none, as the base answers for a table it adds no
    /// rows of its own for.
    /// </summary>
    private IEnumerable<NamedArray> SyncStatistics(GlobalState owner, ExecutionOptions executionOptions, ObjectDefinition objectDefinition, JsonDatabaseColumnDefinitionCollection allFields, Partition partition, ParameterList parameters, AdditionalResultInformation additionalInfo, NamedArrayPool namedArrayPool)
        => null;

    /// <summary>
    /// Adds a column in the form the statistics columns name its arguments (AddStatsFields): the display control, the
    /// length, the padding and the JSON path it is read from.
    /// </summary>
    private void AddField(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, DataContainerMetadata dataContainerMetadata, string catalogName, string schemaName, string tableName, string fieldName, string edmDataType, bool nullable, string betweenTypeCode, int? size, TextPadding? padding, string jsonPropertyName)
        => AddField(owner, executionOptions, sqlExecutionStep, dataContainerMetadata, catalogName, schemaName, tableName, fieldName, edmDataType, nullable, betweenTypeCode, size, padding, jsonPropertyName);

    /// <summary>
    /// One page request of the incremental read of the tickets in the fetch log (fetchLog): what was asked (the group, its
    /// starting point, the cache age allowed), when it ran, what the page held and why the read went on or stopped
    /// (GetTicketsIncremental), and where the page request stood when it ended or failed (GetTicketsIncrementalPage).
    /// </summary>
    private sealed class PendingItem
    {
        public string ProviderTableName { get; set; }
        public DateTime ProviderTableDate { get; set; }
        public Guid AuditId { get; set; }
        public object DataCached { get; set; }
        public bool IsFinished { get; set; }
        public string SchemaName { get; set; }
        public DateTime? ExecutionStartDateTime { get; set; }
        public DateTime? ExecutionEndDateTime { get; set; }
        public int? MaxDataCachedAgeSec { get; set; }
        public long? IdFirstInPage { get; set; }
        public long? IdLastInPage { get; set; }
        public long? IdMinimum { get; set; }
        public long? IdMaximum { get; set; }
        public DateTime? FirstUpdatedAtInPage { get; set; }
        public DateTime? LastUpdatedAtInPage { get; set; }
        public DateTime? MinimumUpdatedAt { get; set; }
        public DateTime? MaximumUpdatedAt { get; set; }
        public long RecordCount { get; set; }
        public long RecordCountAlreadyKnown { get; set; }
        public long RecordCountNew { get; set; }
        public bool FromCache { get; set; }
        public DateTime? ActualFromDateTime { get; set; }
        public string Reasoning { get; set; }
        public string NeedsMoreData { get; set; }
        public DateTime LastUpdatedAt { get; set; }
        public string Error { get; set; }
        public int PageCurrent { get; set; }
        public long RowCount { get; set; }
        public long RetrievedBytes { get; set; }
        public int CurrentPageIndex { get; set; }
        public DateTime CurrentUpdatedSince { get; set; }
        public string CurrentUrl { get; set; }
    }
}
