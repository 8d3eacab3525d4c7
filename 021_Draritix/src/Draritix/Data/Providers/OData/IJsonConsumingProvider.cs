using System;
using System.Text.Json.Nodes;
using Draritix.Basics;
using Newtonsoft.Json.Linq;

namespace Draritix.Data.Providers.OData;

/// <summary>
/// Provider consuming JSON.
/// </summary>
public interface IJsonConsumingProvider : IDataProvider, DrabeDexProvider, IBasicProviderInfo, IDmlProvider
{
    /// <summary>
    /// Whether the new JSON path syntax is used.
    /// </summary>
    bool UseNewJsonPathSyntax { get; }

    /// <summary>
    /// Get the maximum parallelism when filling pseudo columns.
    /// </summary>
    int GetMaxParallelFillPseudoColumns(GlobalState owner, ExecutionOptions executionOptions);

    /// <summary>
    /// Convert a Unix epoch in seconds to a date/time.
    /// </summary>
    DateTime? ConvertUnixEpochToDateTime(GlobalState owner, ExecutionOptions executionOptions, long? unixEpochTime);

    /// <summary>
    /// Convert a Unix epoch in milliseconds to a date/time.
    /// </summary>
    DateTime? ConvertUnixEpochMilliToDateTime(GlobalState owner, ExecutionOptions executionOptions, long? unixEpochTime);

    /// <summary>
    /// Whether the provider can clean field values in a provider specific way.
    /// </summary>
    bool CanCleanFieldValueProviderSpecific(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, ObjectDefinition objectDefinition, string fullQualifiedNameOverrule);

    /// <summary>
    /// Clean a field value.
    /// </summary>
    object CleanFieldValue(GlobalState owner, ExecutionOptions executionOptions, JsonWalkInfo fieldType, object value);

    /// <summary>
    /// Clean a field value in a provider specific way.
    /// </summary>
    object CleanFieldValueProviderSpecific(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, JsonWalkInfo fieldType, object value, ObjectDefinition objectDefinition, string fullQualifiedNameOverrule);

    /// <summary>
    /// Check a field value.
    /// </summary>
    void CheckFieldValue(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, JsonWalkInfo fieldType, object value, ObjectDefinition objectDefinition);

    /// <summary>
    /// Extract and convert a field from a Newtonsoft token.
    /// </summary>
    object ExtractAndConvertField(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, ObjectDefinition objectDefinition, QueryObject queryObject, ParameterList parameters, JsonWalkInfo fieldType, JToken token, string partitionCode, bool providerCanCleanSpecific, string callSafeNameOverrule);

    /// <summary>
    /// Extract and convert a field from a System.Text.Json node.
    /// </summary>
    object ExtractAndConvertField(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, ObjectDefinition objectDefinition, QueryObject queryObject, ParameterList parameters, JsonWalkInfo fieldType, JsonNode node, string partitionCode, bool providerCanCleanSpecific, string callSafeNameOverrule);

    /// <summary>
    /// Whether unmapped JSON values are reported.
    /// </summary>
    bool ReportUnmappedJsonValues { get; }

    /// <summary>
    /// Whether System.Text.Json is used.
    /// </summary>
    bool UseSystemTextJson { get; }

    /// <summary>
    /// Whether JsonDocument is used.
    /// </summary>
    bool UseJsonDocument { get; }

    /// <summary>
    /// Whether a JSON path is ignored for fields.
    /// </summary>
    bool IsJsonPathIgnoredForFields(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, ObjectDefinition objectDefinition, string callSafeNameOverrule, string jsonPath);
}

/// <summary>
/// Method of selecting fields on OData requests.
/// </summary>
public enum ODataFieldSelectionMethod
{
    /// <summary>
    /// NotAllowed is 0, so it is the value of default(ODataFieldSelectionMethod) and of any field
    /// never assigned. Code that reads an unset setting gets NotAllowed, not NotRequired.
    /// </summary>
    NotAllowed,
    NotRequired,
    /// <summary>
    /// Values count from 0 in declaration order, so Required is 2 and RequiredExpanded is 3.
    /// Inserting a member shifts every later number wherever the numbers are stored or compared.
    /// </summary>
    Required,
    RequiredExpanded,
    /// <summary>
    /// Supported is last, with value 4. New members belong after it so existing values keep their
    /// numbers.
    /// </summary>
    Supported,
}
