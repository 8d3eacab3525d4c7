using System.Collections.Generic;
using Draritix.Basics;
using Newtonsoft.Json.Linq;

namespace Draritix.Data.Providers.OData;

/// <summary>
/// Basic support for JSON ODataV4 services.
/// </summary>
public abstract class ODataV4ProviderBase : JsonProviderFromHttpBase
{
  /// <summary>
  /// To create a connection.
  /// </summary>
  /// <param name="owner">Container for the global state of this data provider.</param>
  /// <param name="executionOptions">Options related to the execution of the query or command.</param>
  /// <param name="sqlExecutionStep">Step in the SQL language containing the information to process.</param>
  protected ODataV4ProviderBase(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep)
    : base(owner, executionOptions, sqlExecutionStep)
  {
  }

  /// <summary>
  /// Supported EDM version.
  /// </summary>
  public override sealed int? SupportedEdmVersion { get; } = 4;

  /// <summary>
  /// Retrieves the descendant arrays within a token.
  /// </summary>
  /// <param name="owner">Container for the global state of this data provider.</param>
  /// <param name="executionOptions">Options related to the execution of the query or command.</param>
  /// <param name="sqlExecutionStep">Step in the SQL language containing the information to process.</param>
  /// <param name="token">Container for the path of Json attributes and the corresponding Json element.</param>
  /// <param name="executionStatistics">Statistics related to advancing in the enumerator.</param>
  /// <param name="basePath">Path of tags.</param>
  /// <param name="allFieldTypes">Types of all fields found.</param>
  /// <param name="rows">Rows added.</param>
  /// <param name="objectDefinition">Definition of the object being processed.</param>
  /// <param name="fields">Container for all fields in the object.</param>
  /// <param name="queryObject">Container for the query object being processed.</param>
  /// <param name="parameters">List of parameters.</param>
  /// <param name="rowsRetrieved">Number of rows retrieved; modifyable for sampling.</param>
  /// <param name="additionalResultInformation">Additional information related to results which could be of use to the consumer.</param>
  /// <param name="url">URL of the current request.</param>
  /// <param name="partitionCode">Code of the partition, when applicable.</param>
  /// <param name="selectFields">Subset of the fields to retrieve if any.</param>
  /// <param name="fullQualifiedNameOverrule">Override for full qualified name of object.</param>
  /// <param name="namedArrayPool">Object pool for memory and reference efficiency.</param>
  /// <returns>Indicator if to continue and the next URL to retrieve.</returns>
  protected override (bool continueNext, string nextUrl) ReadDataFromJsonToken(GlobalState owner,
    ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, JsonValueRef token,
    ExecutionStatistics executionStatistics, string basePath, List<JsonWalkInfo> allFieldTypes, List<NamedArray> rows,
    ObjectDefinition objectDefinition, JsonDatabaseColumnDefinitionCollection fields, QueryObject queryObject,
    ParameterList parameters, ref long rowsRetrieved, AdditionalResultInformation additionalResultInformation,
    string url, string partitionCode, HashSet<string> selectFields, string fullQualifiedNameOverrule,
    NamedArrayPool namedArrayPool)
  {
    // Routes token reading to the shared OData version 4 reader instead of the base reading, so
    // every provider deriving from this class reads result rows and paging links the version 4
    // way. The returned pair tells the caller whether to go on and which URL to fetch next.
    // rowsRetrieved is passed by reference, so any change the reader makes, such as for sampling,
    // reaches the caller's count. The OAuth version 4 base makes the same call; keep both in step
    // when the parameter list changes.
    return ReadDataFromODataVersion4JsonToken(owner, executionOptions, sqlExecutionStep, token, executionStatistics,
      basePath, allFieldTypes, rows, objectDefinition, fields, queryObject, parameters, ref rowsRetrieved,
      additionalResultInformation, url, partitionCode, selectFields, fullQualifiedNameOverrule, namedArrayPool);
  }
}
