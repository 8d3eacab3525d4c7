using System;
using System.Text.Json.Nodes;

using Draritix.Basics;
using Draritix.Data.Providers.Http;

using Newtonsoft.Json.Linq;

#nullable enable

namespace Draritix.Data.Providers.OData;

/// <summary>
/// Provider capable of fetching information using JSON payloads.
/// </summary>
public interface IJsonConsumingProvider : IDataProvider
{
    /// <summary>
    /// Flag indicating whether to use is <code>JsonPath</code> syntax.
    /// </summary>
    bool UseNewJsonPathSyntax
    {
        // Call CanCleanFieldValueProviderSpecific once per object definition and name overrule and
        // pass the answer to ExtractAndConvertField as providerCanCleanSpecific; a different
        // objectDefinition or fullQualifiedNameOverrule needs a new answer. fieldType always
        // describes the metadata type, so the payload may hold a JSON string for an integer
        // column. ConvertUnixEpochToDateTime counts seconds and ConvertUnixEpochMilliToDateTime
        // milliseconds: one day after the epoch is 86400 for the first and 86400000 for the
        // second. A present-day millisecond value of about 1.7e12 read as seconds is some 54,000
        // years, beyond DateTime's range, so null comes back; a seconds value of about 1.7e9 read
        // as milliseconds lands about 20 days after the epoch.
        get;
    }

    /// <summary>
    /// Maximum number of parallel fills per partition because of provider limitations.
    /// </summary>
    /// <param name="owner">Owning object.</param>
    /// <param name="executionOptions">Provider with session information.</param>
    /// <returns>Minimum of maximum number of mathematical threads and queue workers.</returns>
    int GetMaxParallelFillPseudoColumns(GlobalState owner, ExecutionOptions executionOptions);

    /// <summary>
    /// Convert UNIX epoch timestamps to a .NET <see cref="DateTime"/> instance.
    /// UNIX epoches are defined as seconds since 1/1 1970.
    /// .NET epoch is <code>1/1 0001</code>.
    /// </summary>
    /// <param name="owner">Owning object.</param>
    /// <param name="executionOptions">Provider with session information.</param>
    /// <param name="unixEpochTime">UNIX (seconds since 1970) compatible value.</param>
    /// <returns>Proper <see cref="DateTime"/> instance; null when conversion error..</returns>
    DateTime? ConvertUnixEpochToDateTime(GlobalState owner, ExecutionOptions executionOptions, long? unixEpochTime);

    /// <summary>
    /// Convert UNIX epoch timestamps to a .NET <see cref="DateTime"/> instance.
    /// UNIX epoches are defined as milliseconds (!!!) since 1/1 1970.
    /// .NET epoch is <code>1/1 0001</code>.
    /// </summary>
    /// <param name="owner">Owning object.</param>
    /// <param name="executionOptions">Provider with session information.</param>
    /// <param name="unixEpochTime">UNIX milliseconds (milliseconds since 1970) compatible value.</param>
    /// <returns>Proper <see cref="DateTime"/> instance; null when conversion error..</returns>
    DateTime? ConvertUnixEpochMilliToDateTime(GlobalState owner, ExecutionOptions executionOptions, long? unixEpochTime);

    /// <summary>
    /// Flag indicating whether to provider wants to clean JSON values itself, depending on the current context.
    /// </summary>
    /// <param name="owner">Owning object.</param>
    /// <param name="executionOptions">Provider with session information.</param>
    /// <param name="sqlExecutionStep">Current execution step containing session, url loading mode and rate limiting information.</param>
    /// <param name="objectDefinition">Current object being processed.</param>
    /// <param name="fullQualifiedNameOverrule">Overruling name with possible parent of a node.</param>
    /// <returns>Flag indicating whether the provider wants to clean or not.</returns>
    bool CanCleanFieldValueProviderSpecific(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, ObjectDefinition objectDefinition, string? fullQualifiedNameOverrule);

    /// <summary>
    /// Redirects cleaning in general to the target provider.
    /// </summary>
    /// <param name="owner">Owning object.</param>
    /// <param name="executionOptions">Provider with session information.</param>
    /// <param name="fieldType">Data type of the field in the metadata (not the data returned by the provider!).</param>
    /// <param name="value">Value to clean.</param>
    /// <returns>Cleaned value.</returns>
    object? CleanFieldValue(GlobalState owner, ExecutionOptions executionOptions, JsonWalkInfo fieldType, object? value);

    /// <summary>
    /// Provider specific way of determining the answer on whether or not to clean.
    /// Provider returning <code>False</code> here at <see cref="CanCleanFieldValueProviderSpecific"/> remains untouched.
    /// </summary>
    /// <param name="owner">Owning object.</param>
    /// <param name="executionOptions">Provider with session information.</param>
    /// <param name="sqlExecutionStep">Current execution step containing session, url loading mode and rate limiting information.</param>
    /// <param name="fieldType">Data type of the field in the metadata (not the data returned by the provider!).</param>
    /// <param name="value">Value to clean.</param>
    /// <param name="objectDefinition">Current context.</param>
    /// <param name="fullQualifiedNameOverrule">Overruling name with possible parent of a node, <code>null</code> when no overrule.</param>
    /// <returns>Cleaned value.</returns>
    object? CleanFieldValueProviderSpecific(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, JsonWalkInfo fieldType, object? value, ObjectDefinition objectDefinition, string? fullQualifiedNameOverrule);

    /// <summary>
    /// Raises an exception in case of a problematic field value; for instance a <see cref="DBNull"/>.
    /// </summary>
    /// <param name="owner">Owning object.</param>
    /// <param name="executionOptions">Provider with session information.</param>
    /// <param name="sqlExecutionStep">Current execution step containing session, url loading mode and rate limiting information.</param>
    /// <param name="fieldType">Data type of the field in the metadata (not the data returned by the provider!).</param>
    /// <param name="value">Value to check.</param>
    /// <param name="objectDefinition">Object with the field to check.</param>
    void CheckFieldValue(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, JsonWalkInfo fieldType, object? value, ObjectDefinition objectDefinition);

    /// <summary>
    /// Extracts and cleans a value from a JSON <paramref name="token"/>.
    /// </summary>
    /// <param name="owner">Owning object.</param>
    /// <param name="executionOptions">Provider with session information.</param>
    /// <param name="sqlExecutionStep">Current execution step containing session, url loading mode and rate limiting information.</param>
    /// <param name="objectDefinition">Object being extracted.</param>
    /// <param name="queryObject">Current query object.</param>
    /// <param name="parameters">Parameters for @-references in the execution.</param>
    /// <param name="fieldType">Column definition of the value in the metadata (not the data returned by the provider!).</param>
    /// <param name="token">JSON token with the value to extract.</param>
    /// <param name="partitionCode">Code of the partition in multi-threaded extraction.</param>
    /// <param name="providerCanCleanSpecific">Flag indicating whether the provider wants to clean (saves multiple calls).</param>
    /// <param name="callSafeNameOverrule">Path in JSON which should be used when ignoring JSON paths or <code>null</code> to use the property name of the object definition.</param>
    /// <returns>Cleaned value of the field.</returns>
    object? ExtractAndConvertField(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, ObjectDefinition objectDefinition, QueryObject queryObject, ParameterList parameters, JsonWalkInfo fieldType, JToken token, string? partitionCode, bool providerCanCleanSpecific, string? callSafeNameOverrule);


    /// <summary>
    /// Extracts and cleans a value from a JSON <paramref name="node"/>.
    /// </summary>
    /// <param name="owner">Owning object.</param>
    /// <param name="executionOptions">Provider with session information.</param>
    /// <param name="sqlExecutionStep">Current execution step containing session, url loading mode and rate limiting information.</param>
    /// <param name="objectDefinition">Object being extracted.</param>
    /// <param name="queryObject">Current query object.</param>
    /// <param name="parameters">Parameters for @-references in the execution.</param>
    /// <param name="fieldType">Column definition of the value in the metadata (not the data returned by the provider!).</param>
    /// <param name="node">System.Text.Json node with the value to extract.</param>
    /// <param name="partitionCode">Code of the partition in multi-threaded extraction.</param>
    /// <param name="providerCanCleanSpecific">Flag indicating whether the provider wants to clean (saves multiple calls).</param>
    /// <param name="callSafeNameOverrule">Path in JSON which should be used when ignoring JSON paths or <code>null</code> to use the property name of the object definition.</param>
    /// <returns>Cleaned value of the field.</returns>
    object? ExtractAndConvertField(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, ObjectDefinition objectDefinition, QueryObject queryObject, ParameterList parameters, JsonWalkInfo fieldType, JsonNode node, string? partitionCode, bool providerCanCleanSpecific, string? callSafeNameOverrule);

    /// <summary>
    /// Flag indicating whether to report json values not mapped to a property.
    /// </summary>
    bool ReportUnmappedJsonValues
    {
        // When true, JSON values without a matching property are to be reported rather than passed
        // over silently.
        get;
    }

    /// <summary>
    /// Flag indicating whether to use the new json string framework (>=.NET Core 3.0).
    /// </summary>
    bool UseSystemTextJson
    {
        // The JsonNode overload of ExtractAndConvertField is the System.Text.Json path; the JToken
        // overload serves Newtonsoft.Json.
        get;
    }

    /// <summary>
    /// Flag indicating whether to use the new <see cref="System.Text.Json.JsonDocument"/> in exchange for <see cref="JsonObject"/>.
    /// </summary>
    bool UseJsonDocument
    {
        // A JsonDocument is read-only and IDisposable, holding pooled memory until disposed; a
        // JsonObject is mutable and needs no disposal.
        get;
    }

    /// <summary>
    /// Flag indicating whether to ignore the full JSON path for a subset of the fields.
    /// </summary>
    bool IsJsonPathIgnoredForFields (GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, ObjectDefinition objectDefinition, string? callSafeNameOverrule, string? jsonPath);
}
