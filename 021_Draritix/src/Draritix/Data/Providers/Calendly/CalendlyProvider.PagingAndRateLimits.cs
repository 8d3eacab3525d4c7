/*
 * Calendly paging, request building, value conversion, rate-limit reading and error mapping for a
 * provider that reads JSON over HTTP. ReadDataFromJsonToken takes rows from each response page and
 * returns whether to fetch the URL given in its "pagination.next_page" field. GetServerSideFilters
 * builds the single request URL from the base URL, the query string made by
 * GetParametersAsQueryString, a page-size count and path placeholders. GetRateLimitInfo and
 * GetErrorFromResponseContent read response headers and error bodies after each call. Partitions
 * are not supported, so GetPartitionsUncached always reports Incapable.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.Linq;
using System.Text;
using Draritix.Basics;
using Draritix.Data.Providers.Calendly.Errors;
using Draritix.Data.Providers.OData;
using Newtonsoft.Json;

namespace Draritix.Data.Providers.Calendly;

public partial class CalendlyProvider : JsonProviderFromHttpWithOAuthBase
{
  /// <summary>
  /// Paging leniency is stored in UseTestEnvironment, the same flag that controls next-page URL
  /// rewriting and same-URL handling in ReadDataFromJsonToken. The owner, options and step
  /// arguments are not read.
  /// </summary>
  private bool IsLenientPagingEnabled(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep? _sqlExecutionStep)
  {
    return UseTestEnvironment;
  }

  /// <summary>
  /// Writes UseTestEnvironment, so it also changes paging behaviour in ReadDataFromJsonToken.
  /// </summary>
  private void SetLenientPagingEnabled(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep? _sqlExecutionStep, bool value)
  {
    UseTestEnvironment = value;
  }

  /// <summary>
  /// Reads UsePersonalAccessTokenFlag; the other arguments are not read.
  /// </summary>
  private bool IsAlternateFlagEnabled(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep? _sqlExecutionStep)
  {
    return UsePersonalAccessTokenFlag;
  }

  /// <summary>
  /// Writes UsePersonalAccessTokenFlag; the other arguments are not read.
  /// </summary>
  private void SetAlternateFlagEnabled(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep? _sqlExecutionStep, bool value)
  {
    UsePersonalAccessTokenFlag = value;
  }

  /// <summary>
  /// With no partitions, GetPartitionsUncached below answers Incapable and no partition code is
  /// chosen.
  /// </summary>
  public override bool SupportsPartitions => false;

  public override bool SupportsNoSelectedPartitions => false;

  public override bool SupportsMultipleSelectedPartitions => false;

  public override bool IsDataModelStatic => false;

  /// <summary>
  /// Handles one response page and returns (proceed, nextUrl): proceed is true only when next_page
  /// is non-empty and differs from the current url. Rows are added to rows, and rowsRetrieved is
  /// raised by the same count that is reported to the session IO statistics.
  /// </summary>
  protected override (bool, string?) ReadDataFromJsonToken(
    GlobalState owner, ExecutionOptions executionOptions,
    SqlExecutionStep? sqlExecutionStep,
    JsonValueRef? token, ExecutionStatistics executionStatistics, string basePath,
    List<JsonWalkInfo> allFieldTypes, List<NamedArray> rows,
    ObjectDefinition objectDefinition,
    JsonDatabaseColumnDefinitionCollection? fields, QueryObject? queryObject,
    ParameterList? parameters, ref long rowsRetrieved,
    AdditionalResultInformation? additionalResultInformation, string url,
    string? partitionCode,
    HashSet<string>? selectFields = null,
    string? fullQualifiedNameOverrule = null,
    NamedArrayPool? namedArrayPool = null)
  {
    try
    {
      // proceed stays false unless a usable next page is found, so a missing or non-object token
      // ends paging.
      bool proceed = false;
      string? nextUrl = null;
      int preRequestDelayMs = 0;

      if (token != null && token.IsObject)
      {
        // List responses carry their rows in a "collection" array. Any other object goes through
        // EnumerateRows one row at a time, which lets single-resource responses also produce rows.
        JsonValueRef? rowsRef = token["collection"];
        if (rowsRef != null && rowsRef.IsArray)
        {
          long rowsRetrievedHere = ExtractRowsFromJsonData(
            owner, executionOptions, sqlExecutionStep,
            objectDefinition, queryObject, parameters, rows, basePath, allFieldTypes,
            rowsRef, fields, additionalResultInformation, partitionCode, selectFields,
            url, fullQualifiedNameOverrule, namedArrayPool);

          // The batch count is reported once here. The per-row branch reports 1 for each row so
          // that both branches keep the same totals.
          IncreaseLogicalSessionIORows(owner, executionOptions, sqlExecutionStep, executionStatistics, rowsRetrievedHere);
          rowsRetrieved += rowsRetrievedHere;
        }
        else
        {
          foreach (var (namedArray, objectContent) in EnumerateRows(owner, executionOptions, sqlExecutionStep, basePath, allFieldTypes, token, namedArrayPool))
          {
            FillInPseudoColumnsDuringProcess(
              owner, executionOptions, sqlExecutionStep, objectDefinition, objectContent,
              namedArray, fields, additionalResultInformation, selectFields,
              fullQualifiedNameOverrule);

            rows.Add(namedArray);
            IncreaseLogicalSessionIORows(owner, executionOptions, sqlExecutionStep, executionStatistics, 1L);
            rowsRetrieved += 1;
          }
        }

        // Paging needs both "pagination" and "pagination.next_page"; if either is missing, proceed
        // stays false and nextUrl stays null.
        JsonValueRef? pagination = token["pagination"];

        if (pagination != null)
        {
          JsonValueRef? nextPageRef = pagination["next_page"];

          if (nextPageRef != null)
          {
            nextUrl = nextPageRef.ToObject<string>();

            if (!string.IsNullOrEmpty(nextUrl)
              && UseTestEnvironment
              && nextUrl.StartsWith("https://api.calendly.com/"))
            {
              const string CALENDLY_BASE = "https://api.calendly.com/";

              nextUrl =
                GetApiBaseUrlTrimSlash(owner, executionOptions, objectDefinition)
                + "/"
                + nextUrl[CALENDLY_BASE.Length..];
            }

            // A next page equal to the current url would repeat the same request. Outside the test
            // environment this throws itgencly022; in the test environment proceed stays false, so
            // paging simply stops.
            if (!string.IsNullOrEmpty(nextUrl) && nextUrl == url)
            {
              if (!this.UseTestEnvironment)
              {
                throw new DraritixSystemException(
                  owner,
                  executionOptions,
                  "itgencly022",
                  "The next page URL is the same as the current page URL.",
                  null,
                  null,
                  nextUrl);
              }
            }
            else
            {
              proceed = !string.IsNullOrEmpty(nextUrl);
            }
          }
        }
      }

      // The delay passed here is the local preRequestDelayMs, which this method never changes from
      // its starting value of 0.
      ReduceNextPreRequestDelayMs(
        owner,
        executionOptions,
        preRequestDelayMs);

      return (proceed, nextUrl);
    }
    catch (Exception e)
    {
      // The base path is attached to the exception data before rethrowing, so the failing section
      // can be found in logs. throw; keeps the original stack trace.
      e.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-calendly-read-data-from-json-token-base-path", basePath);
      throw;
    }
  }

  protected override void GetServerSideFilters(
    GlobalState owner, ExecutionOptions executionOptions,
    SqlExecutionStep? sqlExecutionStep,
    string dataObject, string requestedObject,
    ODataObjectDefinition objectDefinition,
    JsonDatabaseColumnDefinitionCollection fields,
    QueryObject? queryObject,
    ParameterList? parameters,
    string baseServiceUrl,
    out Dictionary<string, List<SimpleFilter>>? clientSideFilters,
    out string[] serviceUrls)
  {
    // Calendly API does not use OData-style $filter parameters.
    // Instead, function parameters (like user, organization, etc.) are passed as query parameters.

    // First process the parameters from the job.

    string serviceUrl = baseServiceUrl;
    // Table-function parameters become the first part of the query string. The separator is '?'
    // when the URL has no query yet and '&' otherwise.
    string? parametersAsOData = GetParametersAsQueryString(owner, executionOptions, objectDefinition, parameters, null);

    if (!string.IsNullOrEmpty(parametersAsOData))
    {
      if (serviceUrl.Contains('?'))
      {
        serviceUrl = serviceUrl + '&' + parametersAsOData;
      }
      else
      {
        serviceUrl = serviceUrl + '?' + parametersAsOData;
      }
    }

    CalendlyObjectDefinitionTag? tag = objectDefinition.Tag as CalendlyObjectDefinitionTag;
    // Only objects whose tag marks them as paged get count=PageSize. For example, with PageSize
    // 100 this appends "&count=100" or "?count=100".
    if (tag is {SupportsPaging: true})
    {
      string countParam = $"count={this.PageSize}";
      serviceUrl = serviceUrl.Contains('?') ? serviceUrl + "&" + countParam : serviceUrl + "?" + countParam;
    }

    // A filter dictionary is created only when the query has filters. It is filled only when every
    // filter is AND-combined; otherwise it stays empty.
    if (queryObject is {FilterGroups: { }, HasAnyFilter: true})
    {
      clientSideFilters = new Dictionary<string, List<SimpleFilter>>(queryObject.FilterCount);

      if (queryObject.AreAllFiltersAnd)
      {
        foreach (FilterGroup filterGroup in queryObject.FilterGroups)
        {
          GetServerSideFiltersRecursive(owner, executionOptions, filterGroup, fields, dataObject, clientSideFilters);
        }
      }
    }
    else
    {
      clientSideFilters = null;
    }

    // Substitute variables in serviceUrl.

    if (parameters != null)
    {
      // Path placeholders such as "{uri}" are replaced by the URL-encoded parameter value. A null
      // value is passed to UrlEncode as null. Parameters named in the path are skipped by
      // GetParametersAsQueryString, so they do not appear twice.
      foreach (Parameter param in parameters)
      {
        string name = param.Name;

        if (serviceUrl.Contains("{" + name + "}"))
        {
          string substitute = Draritix.Basics.HttpHelper.UrlEncode(owner, executionOptions, param.Value?.ToString());
          serviceUrl = serviceUrl.Replace("{" + name + "}", substitute);
        }
      }
    }

    // Always exactly one URL, because the provider has no partitions to fan out over.
    serviceUrls = [serviceUrl];

    return;
  }

  /// <summary>
  /// Builds "name=value&amp;name=value" from parameters that are declared in
  /// TableFunctionParameters and marked URL-relevant. Returns null when parameters or the
  /// declarations are missing, and an empty string when nothing qualifies.
  /// </summary>
  protected override string? GetParametersAsQueryString(
    GlobalState owner,
    ExecutionOptions executionOptions,
    ODataObjectDefinition objectDefinition,
    ParameterList? parameters,
    string[]? parametersThatMaybeMissing = null)
  {
    if (parameters != null && objectDefinition is { TableFunctionParameters: { } })
    {
      StringBuilder _result = new StringBuilder(128);

      // isAdded is true until the first pair is written. It controls whether '&' goes before a
      // pair, so the string never starts with '&'.
      bool isAdded = true;
      int counter = 0;

      foreach (Parameter? parameter in parameters)
      {
        if (objectDefinition.TableFunctionParameters?[parameter.Name] is { } tableFunctionParameter
          && TableFunctionParameterIsUrlRelevant(tableFunctionParameter))
        {
          string? stringValue;

          // RFC 3339 parameters must be DateTime. The formatted date gets a trailing "Z" for UTC.
          // Any other value type becomes null, and the parameter is then left out.
          if (tableFunctionParameter.DataFormat == DataFormat.DateTimeAsRfc3339)
          {
            if (parameter.Value is DateTime parameterValue)
            {
              stringValue = DataUtility.ToRfc3339DateString(owner, executionOptions, parameterValue) + "Z";
            }
            else
            {
              stringValue = null;
            }
          }
          else if (tableFunctionParameter.DotnetDataType == "boolean")
          {
            // Booleans are lowercased, so true becomes "true" rather than "True".
            stringValue = DataBasicUtility.ConvertToString(owner, executionOptions, parameter.Value)?.ToLower();
          }
          else if (tableFunctionParameter.DotnetDataType == "string")
          {
            // No URL-encoding: later performed.
            // Not a for a URI: no quotes.

            stringValue = DataBasicUtility.ConvertToString(owner, executionOptions, parameter.Value);
          }
          else
          {
            // Not a string: no quotes.

            stringValue = DataBasicUtility.ConvertToString(owner, executionOptions, parameter.Value);
          }

          // Must the parameter be placed in the path?

          if (objectDefinition.ServiceUrlForSelect?.Contains("{" + tableFunctionParameter.SourceDefaulted + "}") ?? false)
          {
            // A parameter named as "{Source}" in ServiceUrlForSelect is left out of the query
            // string. GetServerSideFilters substitutes it into the path instead.
            continue;
          }

          // Null or empty values are not written at all, so optional parameters without a value
          // add nothing to the URL.
          if (!string.IsNullOrEmpty(stringValue))
          {
            // Is it added to the query string?

            if (!isAdded)
            {
              _result.Append('&');
            }
            else
            {
              isAdded = false;
            }

            _result.Append(parameter.Name);
            _result.Append('=');
            // Only the value is URL-encoded; the parameter name is appended as given.
            _result.Append(Draritix.Basics.HttpHelper.UrlEncode(owner, executionOptions, stringValue));
          }
        }

        counter++;
      }

      return _result.ToString();
    }
    else
    {
      return null;
    }
  }

  /// <summary>
  /// Always Incapable, with a PartitionInfo whose lists are null, in line with SupportsPartitions
  /// being false.
  /// </summary>
  public override (ActionResultStatus, PartitionInfo) GetPartitionsUncached(
    GlobalState owner,
    ExecutionOptions executionOptions,
    SqlExecutionStep? sqlExecutionStep,
    bool failWhenPartitionListNotAvailable)
  {
    return (
      ActionResultStatus.Incapable,
      new PartitionInfo(owner, executionOptions, this.Manager, this, null, null));
  }

  /// <summary>
  /// Shared empty join lists, kept as static fields so no new arrays are created.
  /// </summary>
  private static readonly (string, string, string, string, string, string)[] EmptyJoinsFirst = [];
  private static readonly (string, string, string, string, string, string)[] EmptyJoinsSecond = [];
  private static readonly (string, string, string, string, string, string)[] EmptyJoinsThird = [];

  /// <summary>
  /// Every foreign key below shares this single-element list of required parameters, "uri".
  /// </summary>
  private static readonly string[] DefaultRequiredParameters = ["uri"];

  /// <summary>
  /// Each entry names a table, its key column list, a pair of target names, the required
  /// parameters, the default ForeignKeyKind and a null last element.
  /// </summary>
  private static readonly (string, IReadOnlyList<string>, string, string, IReadOnlyList<string>, ForeignKeyKind, string?)[] ForeignKeyDefinitions =
    [
      // User availability
      ("UserBusyTimes", new[] { "user_uri" }, "Calendly", "Me", DefaultRequiredParameters, default(ForeignKeyKind), null),
      ("UserAvailabilitySchedules", new[] { "user_uri" }, "Calendly", "Me", DefaultRequiredParameters, default(ForeignKeyKind), null),
      ("UserAvailabilityScheduleRules", new[] { "user_uri" }, "Calendly", "Me", DefaultRequiredParameters, default(ForeignKeyKind), null),
      ("UserAvailabilityScheduleRuleIntervals", new[] { "user_uri" }, "Calendly", "Me", DefaultRequiredParameters, default(ForeignKeyKind), null),

      // Groups related
      ("GroupRelations", new[] { "group_uri" }, "Views", "Groups", DefaultRequiredParameters, default(ForeignKeyKind), null),

      // Event related
      ("EventTypeAvailableTimesNextWeek", new[] { "event_type_uri" }, "Views", "EventTypes", DefaultRequiredParameters, default(ForeignKeyKind), null),
      ("EventTypeHosts", new[] { "event_type_uri" }, "Views", "EventTypes", DefaultRequiredParameters, default(ForeignKeyKind), null),
      ("EventInvitees", new[] { "event_uri" }, "Views", "Events", DefaultRequiredParameters, default(ForeignKeyKind), null),
      ("EventInviteeQuestionsAndAnswers", new[] { "event_uri" }, "Views", "Events", DefaultRequiredParameters, default(ForeignKeyKind), null),

      // Routing forms
      ("RoutingFormSubmissions", new[] { "form_uri" }, "Views", "RoutingForms", DefaultRequiredParameters, default(ForeignKeyKind), null),
      ("RoutingFormSubmissionQuestionsAndAnswers", new[] { "form_uri" }, "Views", "RoutingForms", DefaultRequiredParameters, default(ForeignKeyKind), null),
    ];

  private static readonly DateTime DRIVER_CREATED_ON = new DateTime(2024, 09, 19);
  private static readonly DateTime DRIVER_LAST_FULL_REVIEW_ON = new DateTime(2024, 09, 19);
  private static readonly DateTime DRIVER_LAST_DISCRETION_REVIEW_ON = new DateTime(2026, 12, 05);

  /// <summary>
  /// Yields the base statements unchanged and adds none of its own.
  /// </summary>
  public override IEnumerable<string> GetSampleSqlStatements(GlobalState owner,
    ExecutionOptions executionOptions,
    SqlExecutionStep? sqlExecutionStep,
    long? productBasedLimit)
  {
    foreach (string statement in base.GetSampleSqlStatements(owner, executionOptions, sqlExecutionStep, productBasedLimit))
    {
      yield return statement;
    }
  }

  /// <summary>
  /// Converts one JSON value into a column value. Arrays become a ", "-joined string, values with a
  /// DataFormat follow that format, and the rest are converted to field.Type and then passed
  /// through field.Converter.
  /// </summary>
  private object? ConvertJsonValue(GlobalState owner,
    ExecutionOptions executionOptions,
    JsonWalkInfo field,
    JsonValueRef jsonTokenValue)
  {
    object? result;

    if (jsonTokenValue.IsArray)
    {
      result = StringifyFormat.JoinNull(", ", jsonTokenValue.Values<object>());
    }
    else if (field.DataFormat != null)
    {
      switch (field.DataFormat)
      {
          case DataFormat.DateTimeAsUnixEpoch:
            // Reads the value as whole seconds since the Unix epoch; a null value is passed on as
            // null.
            long? unixSeconds = jsonTokenValue.ToObject<long?>();

            result = ConvertUnixEpochToDateTime(owner, executionOptions, unixSeconds);
            break;
        case DataFormat.DateTimeAsUnixMilliEpoch:
          long? unixTimestamp = jsonTokenValue.ToObject<long?>();

          result = ConvertUnixEpochMilliToDateTime(owner, executionOptions, unixTimestamp);
          break;
      case DataFormat.DecimalCommaAsSeparator:
          string? decimalString = jsonTokenValue.ToObject<string>();

          if (!string.IsNullOrEmpty(decimalString))
          {
            // Decimal-comma text is parsed with the nl-nl culture, so "12,50" becomes 12.50. Null
            // or empty text gives null.
            result = DataUtility.ConvertToDecimal(owner, executionOptions, decimalString, CultureInfo.GetCultureInfo("nl-nl"));
          }
          else
          {
            result = null;
          }

          break;
        default:
          // Any format not listed above is rejected with itgencly011, not converted by guessing.
          throw new DraritixSystemException(
            owner,
            executionOptions,
            "itgencly011",
            $"Unspecified conversion for data format '{field.DataFormat}'.");
      }
    }
    else
    {
      try
      {
        object? typeValue;

        switch (jsonTokenValue)
        {
          // Scalars are converted to the declared column type. Objects are kept as the raw
          // JsonValueRef for the converter or for the caller.
          case { IsScalar: true }:
            typeValue = jsonTokenValue.ToObject(field.Type);
            break;
          case { IsObject: true }:
            typeValue = jsonTokenValue;
            break;
          default:
            // This exception is thrown inside the try, so the catch below also wraps it as
            // itgencly012.
            throw new DraritixSystemException(
              owner,
              executionOptions,
              "itgencly030",
              $"Unsupported JSON value of kind '{jsonTokenValue.Kind}'.");
        }

        if (field.Converter != null)
        {
          result = field.Converter(typeValue);
        }
        else
        {
          result = typeValue;
        }

        // Strings are trimmed after conversion, so surrounding whitespace never reaches the row.
        if (result is string resultString)
        {
          result = resultString.Trim();
        }
      }
      catch (Exception e)
      {
        // The raw value is read as a string only to put it in the message. The field name and type
        // are also added to the exception data.
        string? jsonValue = jsonTokenValue.ToObject<string>();

        DraritixSystemException conversionException =
          new (
            owner,
            executionOptions,
            "itgencly012",
            $"Can't convert field '{field.Name}' with value '{jsonValue}' to type '{field.Type.GetReadableName()}'.",
            null,
            null,
            null,
            e);

        conversionException.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-odata-extract-field-name", field.Name);
        conversionException.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-odata-extract-field-type-name", field.Type.FullName);

        throw conversionException;
      }
    }

    return result;
  }

  /// <summary>
  /// Uses 90% of X-RateLimit-Limit as the allowed requests, cast down to a whole number. For
  /// example, a limit of 100 gives 90; a missing header defaults to 10, which gives 9.
  /// </summary>
  private long? GetAllowedRequestsPerWindow(
    GlobalState owner, 
    ExecutionOptions executionOptions,
    Dictionary<string, string> headers)
  {
    long? rateLimit = HttpHelperExtended.GetHeaderLong(owner, executionOptions, headers, "X-RateLimit-Limit");
    rateLimit ??= 10; // default

    return (long)(rateLimit * 0.9);
  }

  private long? GetRemainingRequests(
    GlobalState owner, 
    ExecutionOptions executionOptions,
    Dictionary<string, string> headers)
  {
    return HttpHelperExtended.GetHeaderLong(owner, executionOptions, headers, "X-RateLimit-Remaining");
  }

  /// <summary>
  /// With no headers, a default RateLimitInfo is returned. Otherwise the allowed count, remaining
  /// count and window reset are taken from the X-RateLimit headers.
  /// </summary>
  protected override RateLimitInfo GetRateLimitInfo(
    GlobalState owner, 
    ExecutionOptions executionOptions,
    string? partitionCode, 
    Dictionary<string, string>? headers, 
    ObjectDefinition? objectDefinition,
    string? remoteCorrelationIds)
  {
    if (headers is null)
    {
      return new RateLimitInfo(owner, executionOptions);
    }

    long? partitionsPerMinute = GetAllowedRequestsPerWindow(owner, executionOptions, headers);
    long? partitionsFree = GetRemainingRequests(owner, executionOptions, headers);

    DateTime? minuteEpochNext;

    // X-RateLimit-Reset is read as seconds from now. One extra second is added, so a reset of 30
    // gives a window end 31 seconds after the current UTC time.
    long? resetSeconds = HttpHelperExtended.GetHeaderLong(owner, executionOptions, headers, "X-RateLimit-Reset");

    if (resetSeconds != null)
    {
      long minuteEpochCurrent = resetSeconds.Value + 1;

      minuteEpochNext = DateTime.UtcNow.AddSeconds(minuteEpochCurrent);
    }
    else
    {
      minuteEpochNext = null;
    }

    return new RateLimitInfo(
      owner, 
      executionOptions,
      null,
      null,
      null,
      null,
      null,
      null,
      null,
      partitionsPerMinute,
      partitionsFree,
      minuteEpochNext,
      null,
      null,
      null,
      partitionCode,
      objectDefinition,
      remoteCorrelationIds);
  }


  /// <summary>
  /// Maps a JSON error body to an OData4Error with a provider error number. It returns null when
  /// the text is not JSON or deserializes to null, leaving handling to the caller.
  /// </summary>
  public override ODataErrorProcessingInstructions? GetErrorFromResponseContent(
    GlobalState owner,
    ExecutionOptions executionOptions,
    SqlExecutionStep? sqlExecutionStep,
    string? responseText,
    ObjectDefinition? objectDefinition,
    QueryObject? queryObject,
    string? partitionCode,
    HttpWebResponsePayload? httpWebResponse,
    ParameterList? parameters,
    string url,
    DateTime occurredUtc)
  {
    if (DataUtility.IsTextPossiblyJson(responseText))
    {
      string? fullQualifiedName = objectDefinition?.GetFullQualifiedName(owner, executionOptions, sqlExecutionStep);

      Errors.Error? parsedError;
      
      try
      {
        // Deserialization failures are rethrown with the first 4096 characters of the body
        // attached as exception data.
        parsedError = JsonConvert.DeserializeObject<Errors.Error>(responseText, BasicJsonUtility.DefaultJsonSerializerSettings);
      }
      catch (Exception e)
      {
        e.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-calendly-error-json", responseText?.CutOutWithEllipsis(4096));

        throw;
      }

      if (parsedError is { })
      {
        string dataProviderError = parsedError.ErrorMessage;

        // An empty error message is replaced by the translated unknown-error sentence, so the user
        // never sees a blank error.
        if (string.IsNullOrEmpty(dataProviderError))
        {
          dataProviderError = ((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_unknown_error_sentence");
        }

        // Details become "parameter: message" pairs. For example, a message "Invalid argument"
        // with a detail for "count" becomes "Invalid argument (count: ...)".
        string detailsError = StringifyFormat.JoinNull(", ", parsedError.Details?.Select(q => $"{q.Parameter}: {q.Message}"));

        if (!string.IsNullOrEmpty(detailsError))
        {
          dataProviderError = dataProviderError + " (" + detailsError + ")"; 
        }

        string draritixErrorNumber;

        if (parsedError.Title == "Permission Denied")
        {
          // The compared text is the message after details were appended, so it matches only when
          // the response had no details.
          if (dataProviderError == "Please upgrade your Calendly account to Enterprise.")
          {
            draritixErrorNumber = "itgencly024"; // Calendly Enterprise account required.
          }
          else
          {
            draritixErrorNumber = "itgencly023";
          }
        }
        else
        {
          // Unknown titles are traced with part of the body and fall back to the generic
          // itgencly021.
          DraritixTrace.WriteLine(owner, executionOptions, "Could not map title '" + parsedError.Title + "' to Calendly error: " + responseText?.CutOutWithEllipsis(512), "itgencly025");
          draritixErrorNumber = "itgencly021";
        }

        OData4Error res = 
          new (
            owner,
            executionOptions,
            draritixErrorNumber,
            dataProviderError,
            null,
            null,
            null,
            occurredUtc,
            this.Name,
            fullQualifiedName,
            partitionCode);

        DraritixTrace.WriteLine(owner, executionOptions, "Mapped Calendly error to " + res.Label + ", from " + responseText?.CutOutWithEllipsis(512), "itgencly015");

        // Every mapped error is marked as not an overload, not recoverable and not ignorable, so
        // no retry or skip is signalled.
        return
          new ODataErrorProcessingInstructions(
            res,
            isApiOverload: false,
            isRecoverable: false,
            isIgnorable: false);
      }
    }

    // Only non-empty text that could not be mapped is traced; empty bodies return null with no
    // trace.
    if (!string.IsNullOrEmpty(responseText))
    {
      DraritixTrace.WriteLine(owner, executionOptions, "Could not map text to Calendly error: " + responseText?.CutOutWithEllipsis(512), "itgencly016");
    }

    return null;
  }

  /// <summary>
  /// Returns "request: &lt;id&gt;" when the response has the RequestIdHeader, so the call can be
  /// matched to the server's logs; otherwise it returns null.
  /// </summary>
  public override string? GetRemoteCorrelationIds(GlobalState owner, ExecutionOptions executionOptions, Dictionary<string, string>? httpHeaders)
  {
    if (httpHeaders?.TryGetValue(RequestIdHeader, out string? requestId) == true)
    {
      return "request: " + requestId;
    }

    return null;
  }
  
  #region Static Throughput

  public static StaticThroughputTable StaticThroughputOfCalendlyProvider
  {
    get
    {
      return StaticThroughputHolder.Table;
    }
  }

  public override StaticThroughputTable? StaticThroughput => StaticThroughputOfCalendlyProvider;

  /// <summary>
  /// The table is kept in a nested static class, so it is built by that class's type initializer
  /// rather than the provider's.
  /// </summary>
  private static class StaticThroughputHolder
  {
    /// <summary>
    /// Each line of the text holds a name and a figure separated by tabs, followed by empty
    /// columns.
    /// </summary>
    internal static readonly StaticThroughputTable Table =
      new StaticThroughputTable(
        new StaticThroughputFigures(212d, null, null, null),
        "Calendly.Calendly.Me\t192.0\t\t\t\nCalendly.Calendly.UserBusyTimesByUserAndDate\t214.0\t\t\t\nOrganization\t179.0\t\t\t\nSettings\t177.0\t\t\t\n");
  }
  
  #endregion
}
