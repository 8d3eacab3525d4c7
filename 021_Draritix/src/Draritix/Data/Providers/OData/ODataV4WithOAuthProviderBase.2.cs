using System;
using System.Collections.Generic;
using Draritix.Basics;

namespace Draritix.Data.Providers.OData;

/// <summary>
/// Basic support for JSON ODataV4 services. Access token is pre-fetched as an oauth token.
/// </summary>
public abstract class
  ODataV4WithOAuthProviderBase : JsonProviderFromHttpWithOAuthBase
{
  /// <summary>
  /// To create a connection.
  /// </summary>
  /// <param name="owner">Container for the global state of this data provider.</param>
  /// <param name="executionOptions">Options related to the execution of the query or command.</param>
  /// <param name="sqlExecutionStep">Step in the SQL language containing the information to process.</param>
  public ODataV4WithOAuthProviderBase(GlobalState owner, ExecutionOptions executionOptions,
    SqlExecutionStep sqlExecutionStep)
    : base(owner, executionOptions, sqlExecutionStep)
  {
  }

  /// <summary>
  /// Supported EDM version.
  /// </summary>
  public override sealed int? SupportedEdmVersion { get; } = 4;

  /// <summary>
  /// Retrieves an indicator if an error occurred and a descriptive error string.
  /// </summary>
  /// <param name="owner">Container for the global state of this data provider.</param>
  /// <param name="executionOptions">Options related to the execution of the query or command.</param>
  /// <param name="sqlExecutionStep">Step in the SQL language containing the information to process.</param>
  /// <param name="htmlText">Contents to process in most cases as HTML.</param>
  /// <param name="objectDefinition">Definition of the object being processed.</param>
  /// <param name="queryObject">Container for the query object being processed.</param>
  /// <param name="partitionCode">Code of the partition, when applicable.</param>
  /// <param name="httpWebResponse">WebResponse with headers.</param>
  /// <param name="parameters">List of parameters.</param>
  /// <param name="url">URL of the current request.</param>
  /// <param name="occurredUtc">Date/time in UTC indicating when the event occurred.</param>
  public override ODataErrorProcessingInstructions GetErrorFromResponseContent(GlobalState owner,
    ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, string htmlText,
    ObjectDefinition objectDefinition, QueryObject queryObject, string partitionCode,
    HttpWebResponsePayload httpWebResponse, ParameterList parameters, string url, DateTime occurredUtc)
  {
    // Only a body that may be JSON is parsed as an OData version 4 error. Any other body, such as
    // an HTML page, skips parsing and ends in a null result.
    if (DataUtility.IsTextPossiblyJson(htmlText))
    {
      OData4Error odata4Error;

      try
      {
        // Deserializes with the shared default settings so the error is read the same way as other
        // JSON here. A body that is the JSON literal null yields a null odata4Error, which is
        // passed on unchanged.
        odata4Error =
          Newtonsoft.Json.JsonConvert.DeserializeObject<OData4Error>(htmlText,
            BasicJsonUtility.DefaultJsonSerializerSettings);
      }
      catch (Exception e)
      {
        // Attaches at most 4096 characters of the body to the exception data before it leaves, so
        // the failing text can be inspected without putting a whole large response into the
        // exception.
        e.Data.AddOrKeepUntyped(owner,
          executionOptions, "draritix-odata-error-json",
          htmlText?.CutOutWithEllipsis(4096), false);
        // A bare throw keeps the original stack trace, and a parse failure propagates instead of
        // becoming a null result.
        throw;
      }

      return new ODataErrorProcessingInstructions(odata4Error, false, false, false);
    }

    // Null means no structured error could be taken from this content.
    return null;
  }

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

  protected override (bool, string) ReadDataFromJsonToken(GlobalState owner,
    ExecutionOptions executionOptions,
    SqlExecutionStep sqlExecutionStep, JsonValueRef token,
    ExecutionStatistics executionStatistics,
    string basePath,
    List<JsonWalkInfo> allFieldTypes, List<NamedArray> rows,
    ObjectDefinition objectDefinition, JsonDatabaseColumnDefinitionCollection fields, QueryObject queryObject,
    ParameterList parameters, ref long rowsRetrieved,
    AdditionalResultInformation additionalResultInformation, string url, string partitionCode,
    HashSet<string> selectFields, string fullQualifiedNameOverrule, NamedArrayPool namedArrayPool)
  {
    // Same routing to the shared version 4 reader as in the non-OAuth version 4 base, so both read
    // rows and paging links alike. Passing rowsRetrieved by reference lets the reader update the
    // caller's count.
    return ReadDataFromODataVersion4JsonToken(owner, executionOptions, sqlExecutionStep, token,
      executionStatistics, basePath, allFieldTypes, rows, objectDefinition, fields, queryObject, parameters,
      ref rowsRetrieved, additionalResultInformation, url, partitionCode, selectFields,
      fullQualifiedNameOverrule, namedArrayPool);
  }
}
