using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Net;

using Draritix.Basics;
using Draritix.Data.Providers.Http;
using Draritix.Data.Providers.OData;

using System.Text.Json.Nodes;

using App.Discretion;

using JsonObject=System.Text.Json.Nodes.JsonObject;

namespace Draritix.Data.Providers.Smartsheet;

/// <summary>
///   <p>
///     Collects data from Smartsheet over its REST API, through the standard Draritix interfaces:
///   </p>
///   <blockquote>SQL &hellip; .NET &hellip; database &hellip; OData &hellip; Http &hellip; Smartsheet</blockquote>
/// </summary>
public partial class SmartsheetProvider
  : JsonProviderFromHttpBase
{
  /// <summary>
  ///   Log on to the remote data source.
  /// </summary>
  /// <param name="owner">Execution state.</param>
  /// <param name="executionOptions">Options defining what to do.</param>
  /// <param name="sqlExecutionStep">Execution step to count as authentication round-trip time.</param>
  /// <param name="credentials">Credentials, either from the user, configuration or authentication server.</param>
  /// <returns>
  /// Returns true for a successful login.
  /// </returns>
  protected override bool Login(
    GlobalState                owner,
    ExecutionOptions           executionOptions,
    SqlExecutionStep?          sqlExecutionStep,
    Credentials                credentials
  )
  {
    var responseText
      =
      HttpWorker.GetInternal(
        owner,
        executionOptions,
        sqlExecutionStep,
        this,
        ResolveUrl("/users/me"),
        null,
        "application/json",
        null,
        null,
        "DEFAULT",
        GetDefaultCacheSettings(owner, executionOptions),
        "users-me",
        true,
        true,
        null,
        null,
        null,
        false,
        out var executionStatistics,
        out _,
        null,
        true
      );

    // Only 401 is treated as a refused token. Other failures proceed and fail at the id check
    // below.
    if (executionStatistics is not null
        && executionStatistics.ResponseStatusCode == HttpStatusCode.Unauthorized)
    {
      DraritixTrace.WriteLine(
        owner,
        executionOptions,
        "Smartsheet refused the token in region '" + Region + "': "
          + responseText?.CutOutWithEllipsis(512),
        "itgensmk302"
      );

      return false;
    }

    var user
      =
      SmartsheetJsonHelpers.ParseJsonOrNull(
        responseText
      );

    // JsonRoot is set before the id check, even when parsing fails (then null).
    // OnAfterOpenInternal reads the account id and email from it.
    JsonRoot = user;

    var userId
      =
      SmartsheetJsonHelpers.GetPropertyLong(
        user,
        "id"
      );

    // Only a response with a numeric "id" counts as a successful login. A 200 answer without one
    // fails too.
    return userId.HasValue;
  }

  /// <summary>
  /// Is executed after some form of opening.
  /// Will not change the provided objects.
  /// Context can be 'CONNECT', 'OPEN', 'FROMPOOL', 'RETURNTOPOOL'.
  /// </summary>
  protected override void OnAfterOpenInternal(
    GlobalState       owner,
    ExecutionOptions  executionOptions,
    SqlExecutionStep? sqlExecutionStep,
    string            context
  )
  {
    base
      .OnAfterOpenInternal(
        owner,
        executionOptions,
        sqlExecutionStep,
        context
      );

    DraritixTrace.WriteLine(
      owner,
      executionOptions,
      "Retrieve post login info on Smartsheet provider.",
      "itgensmk303"
    );

    // The language is fixed to English before GetUserLanguageCode is read for the user information
    // below.
    base
      .SetUserLanguageCode(
        owner,
        executionOptions,
        "en"
      );

    // The data container identifier uses the account id, not the user id. For example, Region "eu"
    // with account id 4711 gives "smartsheet/eu/4711". Without an account id, the first characters
    // of a checksum of the token are used instead.
    var userIdUser
      =
      SmartsheetJsonHelpers.GetNestedPropertyLong(
        JsonRoot,
        "account",
        "id"
      );

    var email
      =
      SmartsheetJsonHelpers.GetPropertyString(
        JsonRoot,
        "email"
      );

    var id
      =
      "smartsheet/"
        + Region
        + "/"
        + (userIdUser.HasValue
            ? userIdUser.Value.ToString(CultureInfo.InvariantCulture)
            : Encryption.DetermineChecksum(owner, executionOptions, Password)?.CutOutWithEllipsis(8)
          );

    SetUserInformation(
      owner,
      executionOptions,
      new UserInformation(
        owner,
        executionOptions,
        email,
        id,
        GetUserLanguageCode(owner, executionOptions)
      )
    );

    // The same identifier is used for the user information and the data container.
    SetDataContainerId(
      owner,
      executionOptions,
      () => id
    );

    DraritixTrace.WriteLine(
      owner,
      executionOptions,
      "Smartsheet data container ID is '" + DataContainerId + "'.",
      "itgensmk304"
    );
  }

  /// <summary>
  /// Adds provider specific authentication to API requests.
  /// </summary>
  protected override void AddAuthenticationToRequest(
    GlobalState                owner,
    ExecutionOptions           executionOptions,
    SqlExecutionStep           sqlExecutionStep,
    IDraritixHttpRequest      request
  )
  {
    // The token is trimmed, so surrounding whitespace from a pasted token does not invalidate the
    // header.
    request.Headers.Add(
      nameof(HttpRequestHeader.Authorization),
      "Bearer " + Password?.Trim()
    );
  }

  /// <summary>
  /// Error message to use when password is invalid.
  /// <remarks>
  /// Designed for translation.
  /// </remarks>
  /// </summary>
  protected override string GetInvalidPasswordMessage()
  {
    // This returns a translation key, not display text.
    return "fenladex_smk_incorrect_token";
  }

  /// <summary>
  /// Predefined and overruled and finalized caching settings for Smartsheet requests.
  /// </summary>
  internal CacheSettings GetDefaultCacheSettings(
    GlobalState                owner,
    ExecutionOptions           executionOptions
  )
  {
    // Based on AllUserDisabledSettings, so login and default requests ignore the user's cache
    // options.
    return
      PredefinedCacheSettings
        .AllUserDisabledSettings
        .ClonePredefinedAndMerge(owner, executionOptions, CacheType.Temporary, IsPublicDataSource);
  }

  /// <summary>
  /// Smartsheet caching settings for requests (based on execution options).
  /// </summary>
  internal CacheSettings ResolveCacheSettings(
    GlobalState                owner,
    ExecutionOptions           executionOptions
  )
  {
    // Unlike GetDefaultCacheSettings, this follows the cache options in the execution options.
    return
      HttpWorkerConfig
        .GetCacheSettingsFromExecutionOptions(
          owner,
          executionOptions,
          IsPublicDataSource
        );
  }

  /// <summary>
  ///   Request Smartsheet API end point (read-only GET or write-capable POST/PUT/DELETE).
  /// </summary>
  /// <param name="owner">Execution state.</param>
  /// <param name="executionOptions">Options defining what to do.</param>
  /// <param name="sqlExecutionStep">Execution step to attribute statistics to.</param>
  /// <param name="method">HTTP method: GET, POST, PUT or DELETE.</param>
  /// <param name="path">API path, for instance /users/me.</param>
  /// <param name="payload">Request body for write methods (UTF-8 JSON), none otherwise.</param>
  /// <param name="contentType">Content type of the request body, none when there is no body.</param>
  /// <param name="changesData">Does the request make data changes on Smartsheet-side.</param>
  /// <param name="usePaging">Whether to use paging.</param>
  /// <param name="cacheSettings">Cache settings.</param>
  /// <param name="objectDefinition">Definition of the queried type to make subtle optimizations and error detections possible.</param>
  /// <param name="queryObject">SQL query object to make subtle optimizations possible.</param>
  /// <param name="parameters">Query string parameters when available.</param>
  /// <param name="executionStatistics">Execution statistics and exit URL.</param>
  /// <param name="suffixForCacheScope">Suffix for cache scope to use a diferent cache perspective on the same URL.</param>
  /// <returns>
  ///   JSON as text.
  /// </returns>
  internal string SendRequest(
    GlobalState                owner,
    ExecutionOptions           executionOptions,
    SqlExecutionStep?          sqlExecutionStep,
    string                     method,
    string                     path,
    byte[]?                    payload,
    string?                    contentType,
    bool                       changesData,
    bool                       usePaging,
    CacheSettings              cacheSettings,
    ObjectDefinition?          objectDefinition,
    QueryObject?               queryObject,
    ParameterList?             parameters,
    out ExecutionStatistics?   executionStatistics,
    string?                    suffixForCacheScope = null
  )
  {
    var url
      =
      ResolveUrl(
        path
      );

    // The comparison is ordinal and case-sensitive: "get" takes the POST route below. A non-GET
    // request with changesData false is labelled READ there.
    try
    {
    if (string.Equals(method, "GET", StringComparison.Ordinal))
    {
      // Read methods (GET, e.g. /users/me) go through the standard GET machinery.

      var result
        =
        HttpWorker.GetInternal(
          owner,
          executionOptions,
          sqlExecutionStep,
          this,
          url,
          null,
          "application/json",
          objectDefinition,
          queryObject,
          "DEFAULT",
          cacheSettings,
          suffixForCacheScope,
          usePaging,
          false,
          parameters,
          null,
          null,
          true,
          out var executionStatistics1,
          out _,
          null,
          true
        );

      executionStatistics = executionStatistics1;
      return result;
    }

    // Write methods (POST/PUT/DELETE) go through the Http-layer POST to allow non-GET methods.

    var responseText
      =
      HttpWorker.Post(
        owner,
        executionOptions,
        sqlExecutionStep,
        this,
        changesData ? "WRITE" : "READ",
        url,
        null,
        payload,
        null,
        cacheSettings,
        objectDefinition,
        queryObject,
        usePaging,
        parameters,
        out var executionStatistics2,
        out _,
        "application/json",
        contentType,
        true,
        false,
        null,
        method,
        suffixForCacheScope,
        true,
        null,
        null
      );

    executionStatistics = executionStatistics2;
    return responseText;
    }
    catch (DraritixHttpException exception) when (exception.ResponsePayload != null)
    {
      // An error answer of Smartsheet is raised with its message code and text (GetErrorFromResponseContent, which
      // IsSmartsheetAccessError reads back); one it gives none for as it came.
      Exception refusal = GetErrorFromResponseContent(owner, executionOptions, sqlExecutionStep, exception.ResponsePayload.Payload, objectDefinition, queryObject, "DEFAULT", exception.ResponsePayload, parameters, url, DateTime.UtcNow)?.GetException(owner, executionOptions, objectDefinition?.GetFullQualifiedName(owner, executionOptions, sqlExecutionStep) ?? path);

      if (refusal == null)
      {
        throw;
      }

      throw refusal;
    }
  }

  /// <summary>
  ///   Request a Smartsheet API result (read-only GET or write-capable POST/PUT/DELETE).
  /// </summary>
  /// <param name="owner">Execution state.</param>
  /// <param name="executionOptions">Options defining what to do.</param>
  /// <param name="sqlExecutionStep">Execution step to attribute statistics to.</param>
  /// <param name="method">HTTP method: GET, POST, PUT or DELETE.</param>
  /// <param name="path">API path, for instance /users/me.</param>
  /// <param name="payload">Request body for write methods, none otherwise.</param>
  /// <param name="changesData">Does the request make data changes on Smartsheet-side.</param>
  /// <param name="usePaging">Whether to use paging.</param>
  /// <param name="cacheSettings">Cache settings.</param>
  /// <param name="objectDefinition">Definition of the queried type to make subtle optimizations and error detections possible.</param>
  /// <param name="queryObject">SQL query object to make subtle optimizations possible.</param>
  /// <param name="parameters">Query string parameters when available.</param>
  /// <param name="suffixForCacheScope">Suffix for cache scope to use a diferent cache perspective on the same URL.</param>
  /// <returns>
  ///   JSON as a dynamic object.
  /// </returns>
  internal JsonNode SendJsonRequest(
    GlobalState                owner,
    ExecutionOptions           executionOptions,
    SqlExecutionStep?          sqlExecutionStep,
    string                     method,
    string                     path,
    JsonNode?                  payload,
    bool                       changesData,
    bool                       usePaging,
    CacheSettings              cacheSettings,
    ObjectDefinition?          objectDefinition,
    QueryObject?               queryObject,
    ParameterList?             parameters,
    string?                    suffixForCacheScope = null
  )
  {
    // Without a payload, neither a body nor a content type is sent.
    var payloadBytes
      =
      payload is null
        ? null
        : SmartsheetJsonHelpers.JsonNodeToBytes(payload);

    return
      SmartsheetJsonHelpers.ParseJsonOrNull(
        SendRequest(
          owner,
          executionOptions,
          sqlExecutionStep,
          method,
          path,
          payloadBytes,
          payload is null ? null : "application/json; charset=utf-8",
          changesData,
          usePaging,
          cacheSettings,
          objectDefinition,
          queryObject,
          parameters,
          out _,
          suffixForCacheScope
        )
      );
  }

  /// <summary>
  ///   Request a Smartsheet API result (read-only GET/write-capable POST, PUT or DELETE)
  ///   with default cache settings.
  /// </summary>
  /// <param name="owner">Execution state.</param>
  /// <param name="executionOptions">Options defining what to do.</param>
  /// <param name="sqlExecutionStep">Execution step to attribute statistics to.</param>
  /// <param name="method">HTTP method: GET, POST, PUT or DELETE.</param>
  /// <param name="path">API path, for instance /users/me.</param>
  /// <param name="payload">Request body for write methods, none otherwise.</param>
  /// <param name="objectDefinition">Definition of the queried type to make subtle optimizations and error detections possible.</param>
  /// <param name="queryObject">SQL query object to make subtle optimizations possible.</param>
  /// <param name="parameters">Query string parameters when available.</param>
  /// <param name="suffixForCacheScope">Suffix for cache scope to use a diferent cache perspective on the same URL.</param>
  /// <returns>
  ///   JSON as a dynamic object.
  /// </returns>
  internal JsonNode SendJsonRequestWithDefaults(
    GlobalState                owner,
    ExecutionOptions           executionOptions,
    SqlExecutionStep?          sqlExecutionStep,
    string                     method,
    string                     path,
    JsonNode?                  payload,
    ObjectDefinition?          objectDefinition,
    QueryObject?               queryObject,
    ParameterList?             parameters,
    string?                    suffixForCacheScope = null
  )
  {
    // Always passes changesData true and no paging. For GET this has no effect, because the GET
    // branch of SendRequest does not use changesData.
    return
      SendJsonRequest(
        owner,
        executionOptions,
        sqlExecutionStep,
        method,
        path,
        payload,
        true,
        false,
        GetDefaultCacheSettings(owner, executionOptions),
        objectDefinition,
        queryObject,
        parameters,
        suffixForCacheScope
      );
  }

  /// <summary>
  /// Percent-encodes a value for use in a URL as specified in RFC 3986.
  /// </summary>
  internal static string UrlEncode(
    string path
  )
  {
    // EscapeDataString also encodes "/" and "?", so a value cannot add path segments or query
    // parameters. For example, "a b/c" becomes "a%20b%2Fc".
    return Uri.EscapeDataString(path);
  }

  /// <summary>
  ///   Provides runtime-specific error handling instructions based on a Smartsheet response,
  /// </summary>
  /// <param name="owner">Execution state.</param>
  /// <param name="executionOptions">Options defining what to do.</param>
  /// <param name="sqlExecutionStep">Execution step to attribute statistics to; null when there is none.</param>
  /// <param name="responseText">Full server response text.</param>
  /// <param name="objectDefinition">Object definition for additional information.</param>
  /// <param name="queryObject">Object query for additional information.</param>
  /// <param name="partitionCode">Partition to process.</param>
  /// <param name="httpWebResponse">Http response payload details.</param>
  /// <param name="parameters">Query string parameters when available.</param>
  /// <param name="url">URL used for this request.</param>
  /// <param name="occurredUtc">When the response was received.</param>
  /// <returns>
  ///   If handled, it returns a complete configuration; otherwise - if null - a standard translation will apply.
  /// </returns>
  public override ODataErrorProcessingInstructions? GetErrorFromResponseContent(
    GlobalState                 owner,
    ExecutionOptions            executionOptions,
    SqlExecutionStep?           sqlExecutionStep,
    string?                     responseText,
    ObjectDefinition?           objectDefinition,
    QueryObject?                queryObject,
    string                      partitionCode,
    HttpWebResponsePayload?     httpWebResponse,
    ParameterList?              parameters,
    string                      url,
    DateTime                    occurredUtc
  )
  {
    int statusCode
      =
      (int)(httpWebResponse?.StatusCode ?? 0);

    // Without a status code, or for 5xx answers, null hands the error to the standard translation.
    // Only 4xx answers get Smartsheet-specific text here.
    if (statusCode == 0 || statusCode >= 500)
    {
      return
        null;
    }

    // The body may not be JSON. Then errorCode and refId stay null and the message falls back to
    // the first 512 characters of the raw text.
    var errorResponse
      =
      SmartsheetJsonHelpers.ParseJsonOrNull(
        responseText
      );

    var errorCode
      =
      SmartsheetJsonHelpers.GetPropertyString(
        errorResponse,
        "errorCode"
      );

    var errorMessage
      =
      SmartsheetJsonHelpers.GetPropertyString(
        errorResponse,
        "message"
      ) ?? responseText?.CutOutWithEllipsis(512);

    // Smartsheet reports a support reference in the 'refId' field; include it in the message.

    var refId
      =
      SmartsheetJsonHelpers.GetPropertyString(
        errorResponse,
        "refId"
      );

    string? mapped = null;
    string? mappedText = null;
    bool isTemporary = false;
    bool isAuthorizationIndependent = false;

    switch (statusCode)
    {
      case 401:
        mapped = "itgensmk306";
        mappedText = StringifyFormat.FormatSafe(GetTranslation(owner, executionOptions, "fenladex_smk_unauthorized_par1"), Region);
        break;

      case 403:
        // A 403 counts as forbidden only when the body carries a Smartsheet errorCode. Without one
        // it falls through to the generic itgensmk309 mapping below.
        if (errorCode is not null)
        {
          mapped = "itgensmk307";
          mappedText = GetTranslation(owner, executionOptions, "fenladex_smk_forbidden");
        }
        break;

      case 404:
        // Same rule as 403: a 404 without an errorCode, such as an HTML page from a proxy, becomes
        // the generic refusal rather than not found.
        if (errorCode is not null)
        {
          mapped = "itgensmk308";
          mappedText = GetTranslation(owner, executionOptions, "fenladex_smk_not_found");
        }
        break;

      // Rate limiting is the only case marked temporary and independent of authorization, so it is
      // not reported as a credential problem.
      case 429:
        mapped = "itgensmk305";
        mappedText = GetTranslation(owner, executionOptions, "fenladex_smk_too_many_requests");
        isTemporary = true;
        isAuthorizationIndependent = true;
        break;
    }

    // Every 4xx without a specific mapping above, including 400, 409 and 410, ends up as the
    // generic refusal.
    if (mapped is null)
    {
      mapped = "itgensmk309";
      mappedText = GetTranslation(owner, executionOptions, "fenladex_smk_request_refused");
    }

    // Missing parts are shown as "-". For example, a 400 with no errorCode and no refId reads "...
    // Smartsheet -: <message> (HTTP 400, refId -)".
    string errorMessageFull
      =
      $"{mappedText} Smartsheet {errorCode ?? "-"}: {errorMessage} (HTTP {statusCode}, refId {refId ?? "-"})";

    var odataError
      =
      new OData4Error(
        owner,
        executionOptions,
        mapped,
        errorMessageFull,
        null,
        null,
        null,
        occurredUtc,
        Name,
        objectDefinition?.GetFullQualifiedName(owner, executionOptions, sqlExecutionStep),
        partitionCode
      );

    var answerGenericError
      =
      new ODataErrorProcessingInstructions(
        odataError,
        isTemporary,
        isAuthorizationIndependent,
        false
      );

    Draritix.Basics.DraritixTrace.WriteLine(
      owner, executionOptions,
      $"Mapped Smartsheet HTTP {statusCode} errorCode {errorCode} to {mapped}, refId {refId}.",
      "itgensmk310"
    );

    return
      answerGenericError;
  }

  /// <summary>
  /// Translates a key into the user's language.
  /// </summary>
  internal static string GetTranslation(
    GlobalState       owner,
    ExecutionOptions  executionOptions,
    string            key
  )
  {
    return
      Helpers
        .Translations
        .GetTranslationOfKey(
          owner,
          executionOptions,
          key
        );
  }

  /// <summary>
  /// Whether partitions are supported for Smartsheet configuration: no.
  /// </summary>
  public override bool SupportsPartitions
  {
    get
    {
      return false;
    }
  }

  /// <summary>
  /// Whether no partitions are supported for Smartsheet context settings: no.
  /// </summary>
  public override bool SupportsNoSelectedPartitions
  {
    get
    {
      return false;
    }
  }

  /// <summary>
  /// Whether multiple partitions are supported for Smartsheet context settings: no.
  /// </summary>
  public override bool SupportsMultipleSelectedPartitions
  {
    get
    {
      return false;
    }
  }

  /// <summary>
  /// Smartsheet data model is static.
  /// </summary>
  public override bool IsDataModelStatic
  {
    get
    {
      return true;
    }
  }

  /// <summary>
  ///   <p>
  ///     Flags whether simple filters are supported for data manipulation language on all relevant fields
  ///     to filter on (key fields). The requirements are:
  ///   </p>
  ///   <ol>
  ///     <li>The filter supports one set of one field with equals operator.</li>
  ///     <li>The value type is a string.</li>
  ///   </ol>
  ///   <p>
  ///   In practice, one can provide within the query the column names that combined form
  ///   a filter.
  ///   </p>
  /// </summary>
  public override bool SupportsSimpleFilterUpdate
  {
    get
    {
      return true;
    }
  }

  /// <summary>
  ///   <p>
  ///     Flags whether simple filters are supported for data manipulation language on all relevant fields
  ///     to filter on (key fields). The requirements are:
  ///   </p>
  ///   <ol>
  ///     <li>The filter supports one set of one field with equals operator.</li>
  ///     <li>The value type is a string.</li>
  ///   </ol>
  ///   <p>
  ///   In practice, one can provide within the query the column names that combined form
  ///   a filter.
  ///   </p>
  /// </summary>
  public override bool SupportsSimpleFilterDelete
  {
    get
    {
      return true;
    }
  }

  /// <summary>
  /// Smartsheet provider does not support partitions.
  /// </summary>
  public override (ActionResultStatus, PartitionInfo) GetPartitionsUncached(
    GlobalState                owner,
    ExecutionOptions           executionOptions,
    SqlExecutionStep?          sqlExecutionStep,
    bool                       failWhenPartitionListNotAvailable
  )
  {
    // Success with an empty partition description, so callers proceed without any partition.
    return
      (ActionResultStatus.Successful,
        new PartitionInfo(
          owner,
          executionOptions,
          Manager,
          this,
          null,
          null
        )
      );
  }

  /// <summary>
  /// SQL statements to serve as examples (not to execute).
  /// </summary>
  public override IEnumerable<string> GetSampleSqlStatements(
    GlobalState       owner,
    ExecutionOptions  executionOptions,
    SqlExecutionStep? sqlExecutionStep,
    long?             productBasedLimit
  )
  {
    yield
      return
        "select sht.name\r\n,      sht.access_level\r\n,      sht.modified_at\r\nfrom   Smartsheet.Sheets.Sheets sht\r\norder\r\nby     sht.modified_at desc";

    yield
      return
        "select sht.name sheet_name\r\n,      cel.row_id\r\n,      cel.column_title\r\n,      cel.display_value\r\nfrom   Smartsheet.Sheets.Sheets sht\r\njoin   Smartsheet.Sheets.SheetCells cel\r\non     cel.sheet_id = sht.sheet_id\r\norder\r\nby     sht.name\r\n,      cel.row_id";

    yield
      return
        "select sht.name\r\n,      count(*) row_count\r\nfrom   Smartsheet.Sheets.Sheets sht\r\njoin   Smartsheet.Sheets.SheetRows row\r\non     row.sheet_id = sht.sheet_id\r\ngroup\r\nby     sht.name";

    yield
      return
        "select wsp.name workspace_name\r\n,      fim.resource_type\r\n,      fim.name\r\nfrom   Smartsheet.Workspaces.Workspaces wsp\r\njoin   Smartsheet.Workspaces.FolderItems fim\r\non     fim.workspace_id = wsp.workspace_id";
  }

  /// <summary>
  ///   Gets server side filters on behalf of an entity in a partition for a service URL.
  /// </summary>
  /// <param name="owner">Execution state.</param>
  /// <param name="executionOptions">Options defining what to do.</param>
  /// <param name="sqlExecutionStep">Execution step to attribute statistics to.</param>
  /// <param name="dataObject">Data object.</param>
  /// <param name="requestedObject">Requested object.</param>
  /// <param name="objectDefinition">Definition of the queried type.</param>
  /// <param name="fields">Fields of the queried type.</param>
  /// <param name="queryObject">SQL query object.</param>
  /// <param name="parameters">Query string parameters when available.</param>
  /// <param name="baseServiceUrl">Base service URL.</param>
  /// <param name="clientSideFilters">Filters which can only be handled client side.</param>
  /// <param name="serviceUrls">Array of specific service URLs if desired due to a split from server side filtering.</param>
  protected override void GetServerSideFilters(
    GlobalState                owner,
    ExecutionOptions           executionOptions,
    SqlExecutionStep?          sqlExecutionStep,
    string                     dataObject,
    string                     requestedObject,
    ODataObjectDefinition      objectDefinition,
    JsonDatabaseColumnDefinitionCollection?      fields,
    QueryObject?               queryObject,
    ParameterList?             parameters,
    string                     baseServiceUrl,
    out Dictionary<string,List<SimpleFilter>>?    clientSideFilters,
    out string[]               serviceUrls
  )
  {
    // Object definitions whose Tag is not an ObjectKind keep the generic filtering.
    if (objectDefinition.Tag is not ObjectKind)
    {
      base
        .GetServerSideFilters(
          owner,
          executionOptions,
          sqlExecutionStep,
          dataObject,
          requestedObject,
          objectDefinition,
          fields,
          queryObject,
          parameters,
          baseServiceUrl,
          out clientSideFilters,
          out serviceUrls
        );
    }
    else
    {
      if (queryObject is not null
          && queryObject.FilterGroups is not null
          && queryObject.HasAnyFilter
         )
      {
        clientSideFilters =
          new Dictionary<string, List<SimpleFilter>>(
            queryObject.FilterCount
          );

        // Filters are only collected when all are combined with AND. Otherwise the dictionary
        // stays empty, not null.
        if (queryObject.AreAllFiltersAnd)
        {
          foreach (var odataFilterGroup in queryObject.FilterGroups)
          {
            GetServerSideFiltersRecursive(
              owner,
              executionOptions,
              odataFilterGroup,
              fields,
              dataObject,
              clientSideFilters
            );
          }
        }
      }
      else
        clientSideFilters = null;

      // Always a single service URL; no split into several requests takes place.
      serviceUrls = new string[] { baseServiceUrl };
    }
  }

  /// <summary>
  /// Retrieves the literal text of an equality filter on the provided column from the query, when such a filter is present.
  /// </summary>
  internal static string? GetEqualityFilterValue(
    GlobalState       owner,
    ExecutionOptions  executionOptions,
    QueryObject?      queryObject,
    string            columnName
  )
  {
    // Only filters combined purely with AND are used. Under OR, an equality on one column would
    // not limit all rows, so null is returned.
    if (queryObject is null
        || !queryObject.HasAnyFilter
        || !queryObject.AreAllFiltersAnd
       )
    {
      return null;
    }

    foreach (var queryFilter in queryObject.GetAllFilters())
    {
      // The first equality filter on the column wins; column names match case-insensitively. A
      // second equality on the same column is ignored here.
      if (queryFilter.CompareOperator == CompareOperator.Equals
          && string.Equals(queryFilter.Field?.Name, columnName, StringComparison.OrdinalIgnoreCase)
         )
      {
        return DataBasicUtility.ConvertToString(owner, executionOptions, queryFilter.Value);
      }
    }

    return null;
  }

  /// <summary>
  /// URL for retrieving the count of rows, when available. <c>null</c> does not support this.
  /// Smartsheet lists carry a <c>totalCount</c> JSON property; the single-row probe <c>?page=1&amp;pageSize=1</c> gets it on the cheapest path.
  /// </summary>
  protected override string? GetUrlForCount(
    string    baseUrl,
    string?   filterQueryParameter
  )
  {
    // A count URL is only offered for unfiltered requests whose base URL is an exact member of
    // knownEndpoints. For example, "/sheets" becomes "/sheets?page=1&pageSize=1". A base URL that
    // already has a query string would not match.
    if (string.IsNullOrEmpty(filterQueryParameter)
        && _functionRoutesWithoutRegion.Contains(baseUrl)
       )
    {
      return
        baseUrl + "?page=1&pageSize=1";
    }

    return null;
  }

  /// <summary>
  ///   Accept header for count requests.
  /// </summary>
  protected override string? AcceptHeaderForCount
  {
    get
    {
      return "application/json";
    }
  }

  /// <summary>
  /// Smartsheet count from the probe response answer; <c>null</c> when missing or negative.
  /// </summary>
  protected override long? GetCountFromAnswer(
    GlobalState       owner,
    ExecutionOptions  executionOptions,
    string            answer
  )
  {
    var count
      =
      SmartsheetJsonHelpers.GetPropertyLong(
        SmartsheetJsonHelpers.ParseJsonOrNull(
          answer
        ),
        "totalCount"
      );

    // A missing, non-numeric or negative totalCount gives null, meaning no count is available.
    return count.HasValue && count.Value >= 0 ? count.Value : null;
  }

  /// <summary>
  ///   Retrieves all data from the entity within a partition for a service URL.
  /// </summary>
  protected override IEnumerable<NamedArray> FetchDataOnePartition(
    GlobalState                owner,
    ExecutionOptions           executionOptions,
    string                     serviceUrl,
    string                     partitionCode,
    string                     basePath,
    List<JsonWalkInfo>         allFieldTypes,
    ObjectDefinition           objectDefinition,
    JsonDatabaseColumnDefinitionCollection      fields,
    QueryObject?               queryObject,
    ParameterList?             parameters,
    SqlExecutionStep?          sqlExecutionStep,
    string?                    callSafeNameOverrule,
    HashSet<string>?           selectFields,
    NamedArrayPool             namedArrayPool
  )
  {
    // Definitions without an ObjectKind tag are read by the generic JSON reader.
    if (objectDefinition.Tag is not ObjectKind objectKind)
    {
      return
        base
          .FetchDataOnePartition(
            owner,
            executionOptions,
            serviceUrl,
            partitionCode,
            basePath,
            allFieldTypes,
            objectDefinition,
            fields,
            queryObject,
            parameters,
            sqlExecutionStep,
            callSafeNameOverrule,
            selectFields,
            namedArrayPool
          );
    }

    var all
      =
      new SheetQueryContext(
        owner,
        executionOptions,
        sqlExecutionStep,
        objectKind,
        objectDefinition,
        queryObject,
        parameters
      );

    return ReadRowsFromJsonArray(all, new JsonArray(ReadObjects(all).Select(row => row.Parent == null ? row : row.DeepClone()).ToArray()), allFieldTypes, fields, serviceUrl, partitionCode, selectFields, namedArrayPool);
  }

  /// <summary>
  /// Processes a Smartsheet array into rows.
  /// </summary>
  private List<NamedArray> ReadRowsFromJsonArray(
    SheetQueryContext          all,
    JsonArray                  valueArray,
    List<JsonWalkInfo>         allFieldTypes,
    JsonDatabaseColumnDefinitionCollection      fields,
    string                     dataContainer,
    string                     commonSchemaName,
    HashSet<string>?           selectFields,
    NamedArrayPool             namedArrayPool
  )
  {
    List<NamedArray> answer = new List<NamedArray>(valueArray.Count);

    // An empty array returns the empty list at once, without calling the JSON walker.
    if (valueArray.Count == 0)
    {
      return
        answer;
    }

    long count = 0;

    ReadDataFromJsonToken(
      all.GlobalState,
      all.ExecutionOptions,
      all.ExecutionStep,
      JsonValueRef.Of(all.GlobalState, all.ExecutionOptions, valueArray),
      null,
      null,
      allFieldTypes,
      answer,
      all.Definition,
      fields,
      all.Query,
      all.Parameters,
      ref count,
      new AdditionalResultInformation(),
      dataContainer,
      commonSchemaName,
      selectFields,
      null,
      namedArrayPool
    );

    return
      answer;
  }

  /// <summary>
  ///   Does the exception represent an access restriction (403) or a missing object (404)?
  /// </summary>
  private static bool IsSmartsheetAccessError(
    Exception  ex
  )
  {
    // Detection relies on the codes itgensmk307 and itgensmk308, which GetErrorFromResponseContent
    // assigns to 403 and 404 answers, appearing in an exception message somewhere along the
    // inner-exception chain. Renaming those codes there silently breaks this check. A 403 or 404
    // without an errorCode gets itgensmk309 instead, so this check does not treat it as an access
    // error.
    for (var current = ex; current is not null; current = current.InnerException)
    {
      if (current.Message.Contains("itgensmk307", StringComparison.Ordinal)
          || current.Message.Contains("itgensmk308", StringComparison.Ordinal)
         )
      {
        return
          true;
      }
    }

    return
      false;
  }

  /// <summary>
  ///   Iterates Smartsheet API content of the Smartsheet object.
  /// </summary>
  /// <returns>
  ///   An enumeration of results.
  /// </returns>
  private IEnumerable<JsonObject> ReadObjects(
    SheetQueryContext          all
  )
  {
    // Each ObjectKind needs its own case here; a kind without one ends in the exception at the
    // default branch.
    switch (all.Session)
    {
      case ObjectKind.Sheet:
        // The per-sheet path uses page=1&pageSize=1, so probing a single sheet fetches at most one
        // row.
        return
          ReadRows(
            all,
            "sheet_id",
            sheetId => "/sheets/" + sheetId + "?page=1&pageSize=1",
            "/sheets" + BuildModifiedSinceFilter(all, "modifiedSince", "?"),
            false,
            MapSheet
          );

      case ObjectKind.Column:
        return GetRowsPerSheet(all, ReadColumns);

      // Rows and cells share one reader.
      case ObjectKind.Row2:
        return GetRowsPerSheet(all, EncodeSheetId);

      case ObjectKind.Cell:
        return GetRowsPerSheet(all, EncodeSheetId);

      case ObjectKind.Attachment:
        return GetRowsPerSheet(all, GetSheetAttachments);

      // Discussions and comments share one reader.
      case ObjectKind.Discussion:
        return GetRowsPerSheet(all, ReadDiscussions);

      case ObjectKind.Comment:
        return GetRowsPerSheet(all, ReadDiscussions);

      case ObjectKind.AutomationRule:
        return GetRowsPerSheet(all, GetAutomationRules);

      case ObjectKind.CrossSheetReference:
        return GetRowsPerSheet(all, ReadCrossSheetReferences);

      case ObjectKind.SummaryField:
        return GetRowsPerSheet(all, GetSheetSummary);

      case ObjectKind.Share:
        return GetRowsPerSheet(all, GetSheetShares);

      case ObjectKind.Workspace:
        return
          ReadRows(
            all,
            "workspace_id",
            workspaceId => "/workspaces/" + workspaceId + "/metadata",
            "/workspaces",
            true,
            MapWorkspace
          );

      // Folders and folder items share one reader.
      case ObjectKind.Folder:
        return GetFolderRows(all);

      case ObjectKind.FolderItem:
        return GetFolderRows(all);

      case ObjectKind.Report:
        return
          GetPagedRows(
            all,
            "/reports" + BuildModifiedSinceFilter(all, "modifiedSince", "?"),
            e
              => MapNamedElement(e, "report_id")
          );

      case ObjectKind.Dashboard:
        return
          GetPagedRows(
            all,
            "/sights",
            e
              => MapNamedElement(e, "dashboard_id")
          );

      // An email filter is pushed to the server as an encoded query parameter; otherwise all users
      // are listed.
      case ObjectKind.User:
        return
          GetPagedRows(
            all,
            all.ResolveQueryValue("email") is { } emailFilter
              ? "/users?email=" + UrlEncode(emailFilter)
              : "/users",
            MapUser
          );

      case ObjectKind.CurrentUser:
        return ReadCurrentUser(all);

      case ObjectKind.Group:
        return
          GetPagedRows(
            all,
            "/groups",
            MapGroup
          );

      case ObjectKind.GroupMember:
        return GetGroupMemberRows(all);

      case ObjectKind.Contact:
        return
          GetPagedRows(
            all,
            "/contacts",
            MapContact
          );

      case ObjectKind.Webhook:
        return
          GetPagedRows(
            all,
            "/webhooks",
            MapWebhook
          );

      case ObjectKind.Favorite:
        return
          GetPagedRows(
            all,
            "/favorites",
            MapFavorite
          );

      case ObjectKind.Template:
        return
          GetPagedRows(
            all,
            "/templates",
            MapTemplate
          );

      case ObjectKind.ServerInfo:
        return GetLocales(all);

      default:
        throw new DraritixSystemException(all.GlobalState, all.ExecutionOptions, "itgensmk313", $"No reader for Smartsheet object '{all.Session}'.");
    }
  }

  /// <summary>
  /// Requests a path from Smartsheet and translates it to a JSON object.
  /// </summary>
  private JsonNode GetJsonResponse(
    SheetQueryContext   all,
    string              path
  )
  {
    // Reads always use GET with paging, without marking data changes, and with cache settings
    // taken from the execution options.
    var answer
      =
      SendRequest(
        all.GlobalState,
        all.ExecutionOptions,
        all.ExecutionStep,
        "GET",
        path,
        null,
        null,
        false,
        true,
        ResolveCacheSettings(all.GlobalState, all.ExecutionOptions),
        all.Definition,
        all.Query,
        all.Parameters,
        out _
      );

    return
      ParseResponseObject(
        all.GlobalState,
        all.ExecutionOptions,
        path,
        answer
      );
  }

  /// <summary>
  /// Translates a Smartsheet answer to a JSON object, raising an error for plain text or error responses.
  /// </summary>
  internal static JsonNode ParseResponseObject(
    GlobalState        owner,
    ExecutionOptions   executionOptions,
    string             path,
    string?            answer
  )
  {
    var jsonResponse
      =
      SmartsheetJsonHelpers.ParseJsonOrNull(
        answer
      );

    // A null answer, a JSON array or a bare JSON value is rejected here. Callers can therefore
    // rely on receiving a JSON object.
    if (jsonResponse is not JsonObject jsonResponseObject)
    {
      throw new DraritixSystemException(owner, executionOptions, "itgensmk318", StringifyFormat.FormatSafe(GetTranslation(owner, executionOptions, "fenladex_smk_answer_not_json_par2"), path, answer?.CutOutWithEllipsis(256) ?? string.Empty));
    }

    // An object that has errorCode or error but no data is treated as a failure even though the
    // HTTP call succeeded. An object containing data passes, even when it also has an errorCode.
    if (!jsonResponseObject.ContainsKey("data")
        && (jsonResponseObject.ContainsKey("errorCode") || jsonResponseObject.ContainsKey("error")))
    {
      // The code is taken from the top-level errorCode first, then from a nested error.code. The
      // same order applies to the message.
      string? errorCode
        =
        SmartsheetJsonHelpers.GetPropertyString(
          jsonResponse,
          "errorCode"
        ) ?? SmartsheetJsonHelpers.GetNestedPropertyString(
          jsonResponse,
          "error",
          "code"
        );

      string? errorMessage
        =
        SmartsheetJsonHelpers.GetPropertyString(
          jsonResponse,
          "message"
        ) ?? SmartsheetJsonHelpers.GetNestedPropertyString(
          jsonResponse,
          "error",
          "message"
        );

      throw new DraritixSystemException(owner, executionOptions, "itgensmk319", StringifyFormat.FormatSafe(GetTranslation(owner, executionOptions, "fenladex_smk_error_with_success_par4"), path, errorCode, errorMessage, SmartsheetJsonHelpers.GetPropertyString(jsonResponse, "refId")));
    }

    return
      jsonResponse;
  }

  /// <summary>
  /// Identifiers of the sheets to read object-specific child resources of.
  /// </summary>
  private IEnumerable<string> GetSheetIds(
    SheetQueryContext   all
  )
  {
    var sheetId
      =
      all.ResolveQueryValue("sheet_id");

    // A sheet_id that is given but not numeric yields no identifiers. No sheet is then requested
    // and the query returns no rows, instead of falling back to listing all sheets.
    if (sheetId is not null)
    {
      return
        long.TryParse(sheetId, NumberStyles.Integer, CultureInfo.InvariantCulture, out _)
          ? [sheetId]
          : [];
    }

    // Lists every sheet at 100 per page. Entries without an id are dropped. ToList ensures the
    // listing runs once, not again on each enumeration.
    return
      GetPagedData(all, "/sheets", 100)
        .Select(
          row
            => SmartsheetJsonHelpers.GetPropertyString(row, "id")
        )
        .Where(
          id
            => id is not null
        )
        .Cast<string>()
        .ToList();
  }

  /// <summary>
  /// Optional row and column query string parameters taken from the source query.
  /// </summary>
  private string BuildRowsQueryString(
    SheetQueryContext    all,
    bool                 includeColumnIds
  )
  {
    // The result always starts with "&" when it is not empty, so the caller's path must already
    // contain a "?".
    var answer
      =
      string.Empty;

    var rowId
      =
      all.ResolveQueryValue("row_id");

    // The row identifier is appended to the URL without encoding, so only values that parse as a
    // long are passed on. Other values are left out, and the filter is then not applied server
    // side.
    if (rowId is not null
        && long.TryParse(rowId, NumberStyles.Integer, CultureInfo.InvariantCulture, out _))
    {
      answer += "&rowIds=" + rowId;
    }

    // Column identifiers and the rowsModifiedSince filter are mutually exclusive: includeColumnIds
    // selects one or the other. For example, row_id 12 and column_id 34 with includeColumnIds give
    // "&rowIds=12&columnIds=34".
    if (includeColumnIds)
    {
      var columnId
        =
        all.ResolveQueryValue("column_id");

      if (columnId is not null
          && long.TryParse(columnId, NumberStyles.Integer, CultureInfo.InvariantCulture, out _))
      {
        answer += "&columnIds=" + columnId;
      }
    }

    if (!includeColumnIds)
    {
      answer
        +=
        BuildModifiedSinceFilter(
          all,
          "rowsModifiedSince",
          "&"
        );
    }

    return
      answer;
  }

  /// <summary>
  /// The incremental query string date filter, one second earlier to compensate for exclusive comparison.
  /// </summary>
  private string BuildModifiedSinceFilter(
    SheetQueryContext    all,
    string               parameter,
    string               separator
  )
  {
    var modifiedAt
      =
      GetDateFilterValue(
        all.GlobalState,
        all.ExecutionOptions,
        all.Query,
        "modified_at"
      );

    // Without a modified_at filter the result is empty, including the separator, so the path stays
    // unchanged.
    if (modifiedAt is null)
    {
      return string.Empty;
    }

    // One second is subtracted, so a filter of 10:00:00 is sent as 09:59:59 and the colons are
    // percent-encoded as %3A. The trailing Z is written literally; no time zone conversion happens
    // here.
    return separator + parameter + "=" + UrlEncode(modifiedAt.Value.AddSeconds(-1).ToString("yyyy-MM-dd'T'HH:mm:ss'Z'", CultureInfo.InvariantCulture));
  }
}
