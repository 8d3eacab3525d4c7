using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Xml;

using Draritix.Basics;
using Draritix.Data.Providers.Http;

using Newtonsoft.Json;

namespace Draritix.Data.Providers.OData;

/// <summary>
/// Base class for providers using an OData API.
/// </summary>
public abstract partial class ODataProvider
  : HttpBasedProvider,
    IJsonConsumingProvider
  {
  /// <summary>
  /// Check the value of a field with the metadata.
  /// </summary>
  /// <param name="owner">Owner of the communication.</param>
  /// <param name="executionOptions">Execution options to consider.</param>
  /// <param name="sqlExecutionStep">Step requiring this information for execution.</param>
  /// <param name="fieldType">JSON walk information on a field.</param>
  /// <param name="value">Value of the column in the result.</param>
  /// <param name="objectDefinition">Metadata of the entity being processed.</param>
  protected void CheckFieldValue(
    GlobalState owner,
    ExecutionOptions executionOptions,
    SqlExecutionStep sqlExecutionStep,
    JsonWalkInfo fieldType,
    object value,
    ObjectDefinition objectDefinition)
    {
    // Null values pass without a check, as do values of every type other than DateTime and Guid.
    if (value != null)
      {
      switch (value)
        {
        // A boxed non-null DateTime? also matches here, since boxing a nullable yields the
        // underlying value.
        case DateTime valueAsDateTime:
          // new DateTime() equals DateTime.MinValue. DateTime equality compares ticks only, so a
          // MinValue of any Kind is refused rather than passed on as a real date.
          if (valueAsDateTime == new DateTime())
            {
            String translation =
              Helpers.Translations.GetTranslationOfKey(
                owner,
                executionOptions,
                "fenladex_sql_odr027_user_message_par3");

            // The message is formatted with the field name, the qualified entity name (null when
            // objectDefinition is null) and whether the field is nullable.
            throw
              new DraritixSqlException(
                owner,
                executionOptions,
                "itgenodr027",
                translation.FormatSafe(
                  fieldType.Name,
                  objectDefinition
                    ?.GetFullQualifiedName(
                      owner,
                      executionOptions,
                      sqlExecutionStep),
                  fieldType.Nullable),
                Helpers.Translations.GetTranslationOfKey(
                  owner,
                  executionOptions,
                  "fenladex_sql_odr027_hint"));
            }

          break;

        case Guid valueAsGuid:
          // new Guid() equals Guid.Empty. Only that default identifier is refused; every other
          // Guid passes.
          if (valueAsGuid == new Guid())
            {
            String translation =
              Helpers.Translations.GetTranslationOfKey(
                owner,
                executionOptions,
                "fenladex_sql_odr028_user_message_par3");

            // Same message arguments as for dates, under its own code and translation keys.
            throw
              new DraritixSqlException(
                owner,
                executionOptions,
                "itgenodr028",
                translation.FormatSafe(
                  fieldType.Name,
                  objectDefinition
                    ?.GetFullQualifiedName(
                      owner,
                      executionOptions,
                      sqlExecutionStep),
                  fieldType.Nullable),
                Helpers.Translations.GetTranslationOfKey(
                  owner,
                  executionOptions,
                  "fenladex_sql_odr028_hint"));
            }

          break;
        }
      }
    }

  /// <summary>
  /// Get data using the THE API and deserializes that to an object of indicated type..
  /// </summary>
  /// <param name="owner">Owner of the communication.</param>
  /// <param name="executionOptions">Execution options to consider.</param>
  /// <param name="sqlExecutionStep">Step requiring this information for execution.</param>
  /// <param name="relativeUrl">URL to communicate with.</param>
  /// <param name="objectDefinition">Meta data for the object to retrieve.</param>
  /// <param name="queryObject">Query object behind this request.</param>
  /// <param name="partitionCode">The code to show for a stall when no session could be acquired.</param>
  /// <param name="cacheSettings">Cache settings for the created statement.</param>
  /// <param name="executionStatistics">Statistics about the request.</param>
  /// <param name="allowRetryOnConnectionLoss">Allow retry when a temporary connection loss was detected. Set this to false on the session manager to prevent an infinite loop.</param>
  /// <param name="callSafeNameOverrule">When set, this name is used for partitioning rather than the fully qualified name from <paramref name="objectDefinition"/>.</param>
  /// <param name="dataContainerIdOverrule">When set, the data container to use rather than from <paramref name="objectDefinition"/>.</param>
  /// <param name="preventRetryOnAuthenticationFailure">When true, first prevent a new retrieve of the current session and when false allow that to retry the authentication.</param>
  /// <param name="parameters">List with the execution step's parameters.</param>
  /// <param name="publicQueryParameters">When set, the URL parameters specified for the public API; no optimizations are possible then.</param>
  public T GetAndDeserializeJson<T>(
    GlobalState owner,
    ExecutionOptions executionOptions,
    SqlExecutionStep sqlExecutionStep,
    string relativeUrl,
    ObjectDefinition objectDefinition,
    QueryObject queryObject,
    string partitionCode,
    CacheSettings cacheSettings,
    bool allowRetryOnConnectionLoss,
    bool preventRetryOnAuthenticationFailure,
    ParameterList parameters,
    out ExecutionStatistics executionStatistics,
    string callSafeNameOverrule = null,
    string dataContainerIdOverrule = null,
    string publicQueryParameters = null)
    =>
      GetAndDeserializeJson<T>(
        owner,
        executionOptions,
        sqlExecutionStep,
        relativeUrl,
        parameters,
        out executionStatistics,
        out _,
        objectDefinition,
        queryObject,
        partitionCode,
        cacheSettings,
        allowRetryOnConnectionLoss,
        preventRetryOnAuthenticationFailure,
        "application/json",
        callSafeNameOverrule,
        dataContainerIdOverrule,
        dataContainerAliasOverrule: null,
        publicQueryParameters: publicQueryParameters);

  /// <summary>
  /// Get data using the HTTP API and deserializes that to an object of the indicated type.
  /// </summary>
  /// <param name="owner">Owner of the communication.</param>
  /// <param name="executionOptions">Execution options to consider.</param>
  /// <param name="sqlExecutionStep">Step requiring this information for execution.</param>
  /// <param name="relativeUrl">URL to communicate with.</param>
  /// <param name="parameters">List of query parameters.</param>
  /// <param name="executionStatistics">Statistics about the request.</param>
  /// <param name="oDataErrorProcessingInstructions">Instructions for how to process an erroneous response. If not a null then an error has occurred.</param>
  /// <param name="objectDefinition">Metadata of the object to retrieve.</param>
  /// <param name="queryObject">Query object behind this request.</param>
  /// <param name="partitionCode">The code to show for a stall when no session could be acquired.</param>
  /// <param name="cacheSettings">Cache settings for the created statement.</param>
  /// <param name="allowRetryOnConnectionLoss">Allow retry when a temporary connection loss was detected. Set this to false on the session manager to prevent an infinite loop.</param>
  /// <param name="preventRetryOnAuthenticationFailure">When true, first prevent a new retrieve of the current session and when false allow that to retry the authentication.</param>
  /// <param name="mimeType">MIME-type of the data.</param>
  /// <param name="callSafeNameOverrule">When set, this name is used for partitioning rather than the fully qualified name from <paramref name="objectDefinition"/>.</param>
  /// <param name="dataContainerIdOverrule">When set, the data container to use rather than from <paramref name="objectDefinition"/>.</param>
  /// <param name="dataContainerAliasOverrule">When set, the data container to use rather than from the provider instance.</param>
  /// <param name="publicQueryParameters">When set, the URL parameters specified for the public API; no optimizations are possible then.</param>
  /// <param name="authenticate">When false, no HTTP API authentication is performed.</param>
  /// <param name="headers">Optional headers to use instead of the provider's.</param>
  protected internal T GetAndDeserializeJson<T>(
    GlobalState owner,
    ExecutionOptions executionOptions,
    SqlExecutionStep sqlExecutionStep,
    string relativeUrl,
    ParameterList parameters,
    out ExecutionStatistics executionStatistics,
    out ODataErrorProcessingInstructions oDataErrorProcessingInstructions,
    ObjectDefinition objectDefinition,
    QueryObject queryObject,
    string partitionCode,
    CacheSettings cacheSettings,
    bool allowRetryOnConnectionLoss,
    bool preventRetryOnAuthenticationFailure,
    string mimeType = "application/json",
    string callSafeNameOverrule = null,
    string dataContainerIdOverrule = null,
    string dataContainerAliasOverrule = null,
    string publicQueryParameters = null,
    bool authenticate = true,
    Dictionary<string, string> headers = null)
    {
    // Any exception leaving this method, including the rethrown parse errors, carries the relative
    // URL and the partition properties, added in the outer catch.
    try
      {
      HttpWorkerConfig
        config =
          HttpWorkerConfig;

      String
        json;

      Int32
        charactersReceived;

      T
        toReturn;

      // These are assigned before the loop because definite assignment cannot see that a while on
      // a variable runs at least once. Every attempt overwrites them.
      toReturn = default;
      executionStatistics = null;
      oDataErrorProcessingInstructions = null;

      int
        tries = 0;

      bool
        done = false;

      // Starts from the configured initial pause and grows only after a failed parse, so the first
      // retry waits about the initial value.
      long
        sleepMs =
          config
            .invalidJsonOnGetSleepInitialMs;

      // An empty override is treated as absent here, and the result is null when there is neither
      // an override nor objectDefinition. It names the call in warnings, pauses and traces, while
      // GetInternal receives callSafeNameOverrule unchanged.
      String safeName =
        string.IsNullOrEmpty(callSafeNameOverrule)
          ? objectDefinition?.GetFullQualifiedName(
              owner,
              executionOptions,
              sqlExecutionStep)
          : callSafeNameOverrule;

      // Each pass performs a fresh GET, not a second parse of the same text. Only a
      // JsonReaderException from deserialization leads to another pass; every other outcome ends
      // the loop by returning or throwing.
      while (!done)
        {
        tries++;

        try
          {
          json =
            HttpWorker
              .GetInternal(
                owner,
                executionOptions,
                sqlExecutionStep,
                this,
                relativeUrl,
                headers,
                mimeType,
                objectDefinition,
                queryObject,
                partitionCode,
                cacheSettings,
                callSafeNameOverrule,
                allowRetryOnConnectionLoss,
                preventRetryOnAuthenticationFailure,
                parameters,
                dataContainerIdOverrule,
                dataContainerAliasOverrule,
                true,
                out executionStatistics,
                out oDataErrorProcessingInstructions,
                publicQueryParameters,
                authenticate);

          // A null body counts as 0 characters for the trace.
          charactersReceived =
            json == null
              ? 0
              : json.Length;
          }
        catch (Exception)
          {
          throw;
          }

        DateTime
          startProcessing =
            DateTime.UtcNow;

        // Finished retrieving JSON; now deserialize into object.
        if (
          !String.IsNullOrEmpty(json)
          && (executionStatistics?.ResponseStatusCode == null
              || executionStatistics?.ResponseStatusCode == HttpStatusCode.OK
              || executionStatistics?.ResponseStatusCode == HttpStatusCode.PartialContent
             )
        )
          {
          // Reached only for a non-empty body whose status code is missing, 200 or 206. A missing
          // status code, including missing statistics, counts as success.
          try
            {
            toReturn =
              DeserializeJson<T>(
                owner,
                executionOptions,
                sqlExecutionStep,
                relativeUrl,
                json,
                relativeUrl,
                objectDefinition,
                queryObject,
                partitionCode,
                parameters);

            done = true;
            }
          catch (JsonReaderException jreExc)
            {
            // Only malformed JSON is retried. tries was raised before the GET, so with
            // invalidJsonOnGetMaxTries at 3 the third failed parse is rethrown and at most three
            // GETs are made.
            if (tries < config.invalidJsonOnGetMaxTries)
              {
              String message =
                $"Try again on receiving invalid JSON: try #{tries:N0}, maximum tries {config.invalidJsonOnGetMaxTries:N0}.";

              Manager
                .HandleUnexpectedException(
                  owner,
                  executionOptions,
                  null,
                  new DraritixSystemException(
                    owner,
                    executionOptions,
                    "itgenoda336",
                    message,
                    callSafeName: safeName,
                    partitionCode: partitionCode,
                    position: tries.ToString(),
                    innerException: jreExc),
                  false,
                  null,
                  false,
                  null,
                  LoggingLevel.Warning,
                  null,
                  null,
                  null,
                  this);

              // The pause is the current base times 1 plus NextDouble. With NextDouble in [0, 1),
              // the wait lies between sleepMs and just under twice sleepMs, which spreads out
              // retries from parallel callers.
              ThreadUtility.Sleep(
                owner,
                executionOptions,
                sqlExecutionStep,
                (int) (sleepMs * (1.0 + rndTimeVariationsOnException.NextDouble())),
                "itgenoda789",
                "invalid json rate limit odata api",
                partitionCode,
                safeName);

              // The base grows geometrically and is truncated to whole milliseconds. With an
              // initial 500 ms and a multiplicator of 2, the bases run 500, 1000, 2000, 4000 until
              // the maximum stops them.
              sleepMs =
                (int) (sleepMs
                       * config
                          .invalidJsonOnGetSleepMultiplicator);

              // The cap applies to the base before the random factor, so a single pause can still
              // reach up to twice invalidJsonOnGetSleepMaxMs.
              if (sleepMs
                  > config
                    .invalidJsonOnGetSleepMaxMs)
                {
                sleepMs =
                  config
                    .invalidJsonOnGetSleepMaxMs;
                }

              done = false;
              }
            else
              {
              done = true;

              // The raw body is attached so the unparsable text travels with the error. The
              // rethrow skips the sibling catch below and goes straight to the outer catch, which
              // also adds the relative URL and the partition properties.
              jreExc
                .Data
                .AddOrKeepUntyped(
                  owner,
                  executionOptions,
                  "draritix-odata-get-json",
                  json);

              throw;
              }
            }
          catch (Exception deserializeException)
            {
            // This catch must stay after the JsonReaderException catch, since C# rejects a general
            // catch placed before a more specific one. Any other exception from DeserializeJson is
            // never retried; it gets the same body entry and is rethrown at once.
            deserializeException
              .Data
              .AddOrKeepUntyped(
                owner,
                executionOptions,
                "draritix-odata-get-json",
                json);

            done = true;

            throw;
            }

          // Traced only after a successful parse. The count is the string length in UTF-16 code
          // units, not bytes.
          DraritixTrace
            .WriteLine(
              owner,
              executionOptions,
              $"Retrieved {charactersReceived:N0} characters of JSON-formatted data for type '{typeof(T).Name}'.",
              "itgenoda424",
              null,
              null,
              null,
              charactersReceived,
              providerAlias: Name,
              dataContainerAlias: DataContainerAlias,
              partitionCode: partitionCode,
              callSafeName: safeName,
              relatedCorrelationIds: executionStatistics?.RemoteCorrelationIds);
          }
        else if (!string.IsNullOrEmpty(json))
          {
          // Reached for a non-empty body with a status other than 200 or 206. default(T) is
          // returned instead of an exception, so the status in executionStatistics and
          // oDataErrorProcessingInstructions are what set this apart from a successful empty
          // result.
          toReturn = default;

          if (!String.IsNullOrEmpty(json))
            {
            DraritixTrace
              .WriteLine(
                owner,
                executionOptions,
                $"Retrieved JSON-formatted data for type '{typeof(T).Name}' in combination with HTTP error {executionStatistics?.ResponseStatusCode}.",
                "itgenoda826",
                providerAlias: Name,
                dataContainerAlias: DataContainerAlias,
                partitionCode: partitionCode,
                callSafeName: safeName,
                relatedCorrelationIds: executionStatistics?.RemoteCorrelationIds);
            }
          else
            {
            DraritixTrace
              .WriteLine(
                owner,
                executionOptions,
                $"Retrieved no JSON-formatted data for type '{typeof(T).Name}' in combination with HTTP error {executionStatistics?.ResponseStatusCode}.",
                "itgenoda825",
                providerAlias: Name,
                dataContainerAlias: DataContainerAlias,
                partitionCode: partitionCode,
                callSafeName: safeName,
                relatedCorrelationIds: executionStatistics?.RemoteCorrelationIds);
            }

          done = true;
          }
        else
          {
          // Reached only when the body is null or empty, whatever the status. default(T) is
          // returned and no retry is made.
          toReturn = default;

          if (!String.IsNullOrEmpty(json))
            {
            DraritixTrace
              .WriteLine(
                owner,
                executionOptions,
                $"Retrieved JSON-formatted data for type '{typeof(T).Name}' in combination with HTTP error {executionStatistics?.ResponseStatusCode}.",
                "itgenoda705",
                providerAlias: Name,
                dataContainerAlias: DataContainerAlias,
                partitionCode: partitionCode,
                callSafeName: safeName,
                relatedCorrelationIds: executionStatistics?.RemoteCorrelationIds);
            }
          else
            {
            DraritixTrace
              .WriteLine(
                owner,
                executionOptions,
                $"Retrieved no JSON-formatted data for type '{typeof(T).Name}' in combination with HTTP error {executionStatistics?.ResponseStatusCode}.",
                "itgenoda425",
                providerAlias: Name,
                dataContainerAlias: DataContainerAlias,
                partitionCode: partitionCode,
                callSafeName: safeName,
                relatedCorrelationIds: executionStatistics?.RemoteCorrelationIds);
            }

          done = true;
          }
        } // while not done.

      return toReturn;
      }
    catch (Exception exc)
      {
      exc.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-odata-get-relative-url", relativeUrl);

      AddPartitionPropertiesToException(owner, executionOptions, sqlExecutionStep, exc, partitionCode, objectDefinition, queryObject, parameters);

      throw;
      }
    }

  /// <summary>
  /// Retrieve an XML document using HTTP API in a single call.
  /// </summary>
  /// <param name="owner">Owner of the communication.</param>
  /// <param name="executionOptions">Execution options to consider.</param>
  /// <param name="sqlExecutionStep">Step requiring this information for execution.</param>
  /// <param name="relativeUrl">Relative URL to retrieve.</param>
  /// <param name="parameters">List of query parameters.</param>
  /// <param name="executionStatistics">Statistics about the request.</param>
  /// <param name="oDataErrorProcessingInstructions">Instructions for how to process an erroneous response. If not a null then an error has occurred.</param>
  /// <param name="objectDefinition">The metadata of the object to perform the call for.</param>
  /// <param name="queryObject">Query object behind this request.</param>
  /// <param name="partitionCode">The code show for a stall when no session could be acquired.</param>
  /// <param name="cacheSettings">The cache settings for this request.</param>
  /// <param name="preventRetryOnAuthenticationFailure">When true, first prevent a new retrieve of the current session and when false allow that to retry the authentication.</param>
  /// <param name="mimeType">The optional mime-type to use for the incoming data.</param>
  /// <param name="callSafeNameOverrule">When set, this name is used for partitioning rather than the fully qualified name from <paramref name="objectDefinition"/>.</param>
  /// <param name="dataContainerIdOverrule">When set, the data container to use rather than from <paramref name="objectDefinition"/>.</param>
  /// <param name="dataContainerAliasOverrule">When set, the data container to use rather than from the provider instance.</param>
  /// <param name="publicQueryParameters">When set, the URL parameters specified for the public API; no optimizations are possible then.</param>
  /// <param name="authenticate">When false, no HTTP API authentication is performed.</param>
  /// <param name="headers">Optional headers to use instead of the provider's.</param>
  /// <returns>The HTTP API result as an XML document.</returns>
  protected internal XmlDocument GetAndDeserializeXml(
    GlobalState owner,
    ExecutionOptions executionOptions,
    SqlExecutionStep sqlExecutionStep,
    string relativeUrl,
    ParameterList parameters,
    out ExecutionStatistics executionStatistics,
    out ODataErrorProcessingInstructions oDataErrorProcessingInstructions,
    ObjectDefinition objectDefinition,
    QueryObject queryObject,
    string partitionCode,
    CacheSettings cacheSettings,
    bool allowRetry,
    bool preventRetryOnAuthenticationFailure,
    string mimeType = "application/xml",
    string callSafeNameOverrule = null,
    string dataContainerIdOverrule = null,
    string dataContainerAliasOverrule = null,
    string publicQueryParameters = null,
    bool authenticate = true,
    Dictionary<string, string> headers = null)
    {
    try
      {
      HttpWorkerConfig
        config =
          HttpWorkerConfig;

      String
        xml;
      
      Int32
        charactersReceived;
      
      XmlDocument
        toReturn;

      // Assigned up front for the same definite assignment reason as in the JSON overload; null
      // stays the result for every branch that does not load.
      toReturn = null;
      executionStatistics = null;
      oDataErrorProcessingInstructions = null;

      int
        tries = 0;

      bool
        done = false;

      long
        sleepMs =
          config
            .invalidJsonOnGetSleepInitialMs;

      // Same retry scheme as the JSON overload, reusing the invalidJsonOnGet settings for tries
      // and pauses. Only an XmlException from loading leads to another GET.
      while (!done)
        {
        tries++;

        try
          {
          xml =
            HttpWorker
              .GetInternal(
                owner,
                executionOptions,
                sqlExecutionStep,
                this,
                relativeUrl,
                headers,
                mimeType,
                objectDefinition,
                queryObject,
                partitionCode,
                cacheSettings,
                callSafeNameOverrule,
                allowRetry,
                preventRetryOnAuthenticationFailure,
                parameters,
                dataContainerIdOverrule,
                dataContainerAliasOverrule,
                true,
                out executionStatistics,
                out oDataErrorProcessingInstructions,
                publicQueryParameters,
                authenticate);

          charactersReceived =
            xml == null
              ? 0
              : xml.Length;
          }
        catch (Exception)
          {
          throw;
          }

        DateTime
          startProcessing =
            DateTime.UtcNow;

        // Finished retrieving XML; now deserialize into XML object.
        if (
          !String.IsNullOrEmpty(xml)
          && (executionStatistics?.ResponseStatusCode == null
              || executionStatistics?.ResponseStatusCode
              ==
              HttpStatusCode.OK
          )
        )
          {
          // Loaded only for a non-empty body whose status code is missing or 200. Unlike the JSON
          // overload, 206 falls through to the branch that returns null.
          try
            {
            toReturn = LoadXml(owner, executionOptions, xml);
            
            done = true;
            }
          catch (XmlException xmlExc)
            {
            // tries was raised before the GET, so with a maximum of 3 the third malformed response
            // is rethrown.
            if (tries < config.invalidJsonOnGetMaxTries)
              {
              String message =
                $"Try again on receiving invalid XML: try #{tries:N0}, maximum tries {config.invalidJsonOnGetMaxTries:N0}.";

              Manager
                .HandleUnexpectedException(
                  owner,
                  executionOptions,
                  null,
                  new DraritixSystemException(
                    owner,
                    executionOptions,
                    "itgenoda783",
                    message,
                    position: tries.ToString(),
                    innerException: xmlExc),
                  false,
                  null,
                  false,
                  null,
                  LoggingLevel.Warning,
                  null,
                  null,
                  null,
                  this);

              // The pause lies between the base and just under twice the base. The name shown for
              // the stall comes from objectDefinition, without callSafeNameOverrule.
              ThreadUtility.Sleep(
                owner,
                executionOptions,
                sqlExecutionStep,
                (int) (sleepMs * (1.0 + rndTimeVariationsOnException.NextDouble())),
                "itgenoda790",
                "invalid json rate limit odata api",
                partitionCode,
                objectDefinition?.GetFullQualifiedName(
                  owner,
                  executionOptions,
                  sqlExecutionStep));

              sleepMs =
                (int) (sleepMs
                       * config
                          .invalidJsonOnGetSleepMultiplicator);

              if (sleepMs
                  > config
                    .invalidJsonOnGetSleepMaxMs)
                {
                sleepMs =
                  config
                    .invalidJsonOnGetSleepMaxMs;
                }

              done = false;
              }
            else
              {
              done = true;

              // The raw text is attached before rethrowing. The rethrow bypasses the sibling catch
              // and reaches the outer catch, which adds the relative URL and partition properties.
              xmlExc
                .Data
                .AddOrKeepUntyped(
                  owner,
                  executionOptions,
                  "draritix-odata-get-xml",
                  xml);

              throw;
              }
            }
          catch (Exception deserializeException)
            {
            // Any exception other than XmlException is not retried; it carries the body and is
            // rethrown at once.
            deserializeException
              .Data
              .AddOrKeepUntyped(
                owner,
                executionOptions,
                "draritix-odata-get-xml",
                xml);

            done = true;

            throw;
            }

          DraritixTrace
            .WriteLine(
              owner,
              executionOptions,
              $"Retrieved {charactersReceived:N0} characters of XML-formatted data.",
              "itgenoda784",
              null,
              null,
              null,
              charactersReceived,
              providerAlias: Name,
              dataContainerAlias: DataContainerAlias,
              relatedCorrelationIds: executionStatistics?.RemoteCorrelationIds);
          }
        else
          {
          // Reached for an empty body or a status other than 200. null is returned without retry,
          // and the trace text tells an empty body apart from one with content.
          toReturn = null;

          if (!String.IsNullOrEmpty(xml))
            {
            DraritixTrace
              .WriteLine(
                owner,
                executionOptions,
                $"Retrieved XML-formatted data in combination with HTTP error {executionStatistics?.ResponseStatusCode}.",
                "itgenoda785",
                providerAlias: Name,
                dataContainerAlias: DataContainerAlias,
                relatedCorrelationIds: executionStatistics?.RemoteCorrelationIds);
            }
          else
            {
            DraritixTrace
              .WriteLine(
                owner,
                executionOptions,
                $"Retrieved no XML-formatted data in combination with HTTP error {executionStatistics?.ResponseStatusCode}.",
                "itgenoda786",
                providerAlias: Name,
                dataContainerAlias: DataContainerAlias,
                relatedCorrelationIds: executionStatistics?.RemoteCorrelationIds);
            }

          done = true;
          }
        } // while not done.

      return toReturn;
      }
    catch (Exception exc)
      {
      exc.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-odata-get-relative-url", relativeUrl);

      AddPartitionPropertiesToException(owner, executionOptions, sqlExecutionStep, exc, partitionCode, objectDefinition, queryObject, parameters);

      throw;
      }
    }

  /// Load an XML without failing for valid character references.
  private XmlDocument LoadXml(GlobalState owner, ExecutionOptions executionOptions, String xml)
    {
    // Builds a new document on each call. The callers only pass text that is non-empty.
    XmlDocument
      toReturn;

    toReturn = new XmlDocument();

    // With both checks on, XmlDocument.LoadXml applies the framework's full character checking.
    // Turning either flag off switches to a reader with CheckCharacters off, which relaxes both
    // kinds of check together; the two flags are not applied one by one.
    if (CheckXmlOnInvalidCharacterReferences && CheckXmlOnInvalidCharacters)
      {
      toReturn.LoadXml(xml);
      }
    else
      {
      XmlReaderSettings
        settings = new XmlReaderSettings { CheckCharacters = false };

      if (!CheckXmlOnInvalidCharacters)
        {
        // Only character 11, the vertical tab, is rewritten to a newline, and only when
        // CheckXmlOnInvalidCharacters is off. Other control characters in the text are left as
        // they are.
        xml =
          xml.Replace((char) 11, '\n');
        }

      // Both readers are disposed when loading ends, also when Load throws an XmlException that
      // the retry loop catches.
      using (StringReader sr = new StringReader(xml))
      using (XmlReader
             r =
               XmlReader.Create(
                 sr,
                 settings))
        {
        // Positions the reader on the root element, so Load reads from the root onward. The XML
        // declaration and any comments or processing instructions before the root are left out of
        // the document.
        r.MoveToContent();

        toReturn.Load(r);
        }
      }

    return toReturn;
    }

  /// <summary>
  /// Execute a GET against the configured provider.
  /// </summary>
  /// <param name="owner">Owner of the communication.</param>
  /// <param name="executionOptions">Execution options to consider.</param>
  /// <param name="sqlExecutionStep">Step requiring this information for execution.</param>
  /// <param name="relativeUrl">URL to GET, will be added to the base URL.</param>
  /// <param name="objectDefinition">Meta data for the object to GET.</param>
  /// <param name="queryObject">Query object behind this request.</param>
  /// <param name="mimeType">MIME type of the request.</param>
  /// <param name="partitionCode">The code to show for a stall when no session could be acquired.</param>
  /// <param name="cacheSettings">Cache setting to consider during the GET-request.</param>
  /// <param name="executionStatistics">Statistics about this request.</param>
  /// <param name="allowRetry">Allow retry when a temporary connection loss was detected. Set this to false on the session manager to prevent an infinite loop.</param>
  /// <param name="preventRetryOnAuthenticationFailure">When true, first prevent a new retrieve of the current session and when false allow that to retry the authentication.</param>
  /// <param name="callSafeNameOverrule">When set, this name is used for partitioning rather than the fully qualified name from <paramref name="objectDefinition"/>.</param>
  /// <param name="dataContainerIdOverrule">When set, overrules the data container identifier to GET from, rather than the standard one. The slater is typically used during creation to prevent creating a new provider.</param>
  /// <param name="dataContainerAliasOverrule">When set, overrules the data container alias to GET from, rather than the standard one. The slater is typically used during creation to prevent creating a new provider.</param>
  /// <param name="throwExceptionOnNonSuccessfulStatusCode">When true, throw an exception is thrown when receiving a HTTP status code which is not in the range 200-299 (i.e. an error); when false, no exception is thrown on an HTTP status code in the range 300-500 (i.e to allow processing for 401, which is not a problem for the dictionary) and an exception is thrown for 500 or lower.</param>
  /// <param name="publicQueryParameters">When set, the URL parameters specified for the public API; no optimizations are possible then.</param>
  /// <param name="authenticate">When false, no HTTP API authentication is performed.</param>
  /// <param name="headers">Alternative headers to use for this API-call.</param>
  /// <returns>The response of the host.</returns>
  protected String Get(
    GlobalState owner,
    ExecutionOptions executionOptions,
    SqlExecutionStep sqlExecutionStep,
    string relativeUrl,
    string mimeType,
    ObjectDefinition objectDefinition,
    QueryObject queryObject,
    string partitionCode,
    CacheSettings cacheSettings,
    bool allowRetry,
    bool preventRetryOnAuthenticationFailure,
    ParameterList parameters,
    out ExecutionStatistics executionStatistics,
    string callSafeNameOverrule = null,
    string dataContainerIdOverrule = null,
    string dataContainerAliasOverrule = null,
    bool throwExceptionOnNonSuccessfulStatusCode = true,
    string publicQueryParameters = null,
    bool authenticate = true,
    Dictionary<String, String> headers = null)
  {
    // The error processing instructions from GetInternal are discarded, so callers get only the
    // raw body and the statistics.
    ODataErrorProcessingInstructions
      oDataErrorProcessingInstructions;

    // There is no retry on malformed content here, and throwExceptionOnNonSuccessfulStatusCode is
    // passed on as given, defaulting to true.
    return
      HttpWorker
        .GetInternal(
          owner,
          executionOptions,
          sqlExecutionStep,
          this,
          relativeUrl,
          headers,
          mimeType,
          objectDefinition,
          queryObject,
          partitionCode,
          cacheSettings,
          callSafeNameOverrule,
          allowRetry,
          preventRetryOnAuthenticationFailure,
          parameters,
          dataContainerIdOverrule,
          dataContainerAliasOverrule,
          throwExceptionOnNonSuccessfulStatusCode,
          out executionStatistics,
          out oDataErrorProcessingInstructions,
          publicQueryParameters,
          authenticate);
  }

  /// <summary>
  /// Execute a GET against the configured provider.
  /// </summary>
  /// <param name="owner">Owner of the communication.</param>
  /// <param name="executionOptions">Execution options to consider.</param>
  /// <param name="sqlExecutionStep">Step requiring this information for execution.</param>
  /// <param name="relativeUrl">URL to GET, will be added to the base URL.</param>
  /// <param name="objectDefinition">Meta data for the object to GET.</param>
  /// <param name="queryObject">Query object behind this request.</param>
  /// <param name="mimeType">MIME type of the request.</param>
  /// <param name="partitionCode">The code to show for a stall when no session could be acquired.</param>
  /// <param name="cacheSettings">Cache setting to consider during the GET-request.</param>
  /// <param name="authenticate">When false, no HTTP API authentication is performed.</param>
  /// <param name="executionStatistics">Statistics about this request.</param>
  /// <param name="allowRetry">Allow retry when a temporary connection loss was detected. Set this to false on the session manager to prevent an infinite loop.</param>
  /// <param name="preventRetryOnAuthenticationFailure">When true, first prevent a new retrieve of the current session and when false allow that to retry the authentication.</param>
  /// <param name="callSafeNameOverrule">When set, this name is used for partitioning rather than the fully qualified name from <paramref name="objectDefinition"/>.</param>
  /// <param name="throwExceptionOnNonSuccessfulStatusCode">When true, throw an exception when an HTTP status code is returned which is not in the range 200-299 (i.e. an error) and when false then do not throw an exception on an HTTP status code in the range 300-500 (i.e to allow processing for 401, which is not a problem for the dictionary) and also throw an exception for 500 or lower.</param>
  /// <param name="timeoutMs">Defines the timeout for the HTTP request; <code>null</code> if not to be used.</param>
  /// <param name="publicQueryParameters">When set, the URL parameters specified for the public API; no optimizations are possible then.</param>
  /// <returns>Empty byte array or contents of the resource.</returns>
  protected byte[] GetBytes(
    GlobalState owner,
    ExecutionOptions executionOptions,
    SqlExecutionStep sqlExecutionStep,
    string relativeUrl,
    ObjectDefinition objectDefinition,
    QueryObject queryObject,
    string mimeType,
    string partitionCode,
    CacheSettings cacheSettings,
    bool authenticate,
    bool allowRetry,
    bool preventRetryOnAuthenticationFailure,
    string callSafeNameOverrule,
    ParameterList parameters,
    bool throwExceptionOnNonSuccessfulStatusCode,
    Int32? timeoutMs,
    out ExecutionStatistics executionStatistics,
    string publicQueryParameters = null)
    =>
      HttpWorker
        .GetBytesInternal(
          owner,
          executionOptions,
          sqlExecutionStep,
          this,
          relativeUrl,
          mimeType,
          objectDefinition,
          queryObject,
          partitionCode,
          cacheSettings,
          callSafeNameOverrule,
          authenticate,
          allowRetry,
          preventRetryOnAuthenticationFailure,
          parameters,
          throwExceptionOnNonSuccessfulStatusCode,
          timeoutMs,
          out executionStatistics,
          publicQueryParameters);

  /// <summary>
  /// Post JSON data to the provider and returns a typed result.
  /// </summary>
  /// <param name="owner">Owner of the communication.</param>
  /// <param name="executionOptions">Execution options to consider.</param>
  /// <param name="sqlExecutionStep">Step requiring this information for execution.</param>
  /// <param name="relativeUrl">URL to POST, will be added to the base URL.</param>
  /// <param name="inHeaders">Alternate headers to send; when <code>null</code> then the provider's headers are used.</param>
  /// <param name="postValues">Form-URL parameters to POST.</param>
  /// <param name="cacheSettings">Cache setting to consider during the POST-request.</param>
  /// <param name="objectDefinition">Meta data for the object to POST.</param>
  /// <param name="queryObject">Query object behind this request.</param>
  /// <param name="allowRetry">Allow retry when a temporary connection loss was detected. Set this to false on the session manager to prevent an infinite loop.</param>
  /// <param name="executionStatistics">Statistics about this request.</param>
  /// <param name="oDataErrorProcessingInstructions">Instructions for how to process an erroneous response. If not a null then an error has occurred.</param>
  /// <param name="authenticate">When false, no HTTP API authentication is performed.</param>
  /// <param name="preventRetryOnAuthenticationFailure">When true, first prevent a new retrieve of the current session and when false allow that to retry the authentication.</param>
  /// <param name="partitionCode">The code to show for a stall when no session could be acquired.</param>
  /// <param name="method">What method to call, e.g. POST or PATCH.</param>
  /// <param name="acceptMimeType">Mime-type to accept in the HTTP request.</param>
  /// <param name="contentType">Content type to indicate in the HTTP request.</param>
  /// <param name="callSafeNameOverrule">When set, this name is used for partitioning rather than the fully qualified name from <paramref name="objectDefinition"/>.</param>
  /// <param name="publicQueryParameters">When set, the URL parameters specified for the public API; no optimizations are possible then.</param>
  protected T PostTyped<T>(
    GlobalState owner,
    ExecutionOptions executionOptions,
    SqlExecutionStep sqlExecutionStep,
    string relativeUrl,
    Dictionary<string, string> inHeaders,
    Dictionary<string, string> postValues,
    CacheSettings cacheSettings,
    ObjectDefinition objectDefinition,
    QueryObject queryObject,
    bool allowRetry,
    out ExecutionStatistics executionStatistics,
    out ODataErrorProcessingInstructions oDataErrorProcessingInstructions,
    bool authenticate = true,
    bool preventRetryOnAuthenticationFailure = false,
    string partitionCode = null,
    string method = null,
    string acceptMimeType = "application/json",
    string contentType = "application/json; charset=utf-8",
    string callSafeNameOverrule = null,
    string publicQueryParameters = null)
    {
    HttpWorkerConfig
      config =
        HttpWorkerConfig;

    String
      json;

    T
      toReturn;

    // Assigned before the loop so the out parameters and the result are definitely assigned for
    // the compiler.
    toReturn = default;

    executionStatistics = null;
    oDataErrorProcessingInstructions = null;

    int
      tries = 0;

    bool
      done = false;

    // The POST path has its own invalidJsonOnPost settings for the initial pause, multiplicator,
    // maximum and tries, separate from the GET ones.
    long
      sleepMs =
        config
          .invalidJsonOnPostSleepInitialMs;

    // Taken from objectDefinition only, and null when it is null. It names the call in pauses;
    // callSafeNameOverrule goes to PostFormUrlEncoded instead.
    string safeName =
      objectDefinition?.GetFullQualifiedName(
        owner,
        executionOptions,
        sqlExecutionStep);

    // Each pass sends the request with postValues again, so a retry repeats the whole call. Only a
    // JsonReaderException leads to another pass.
    while (!done)
      {
      json =
        PostFormUrlEncoded(
          owner,
          executionOptions,
          sqlExecutionStep,
          relativeUrl,
          postValues,
          inHeaders,
          cacheSettings,
          objectDefinition,
          queryObject,
          authenticate,
          out executionStatistics,
          out oDataErrorProcessingInstructions,
          preventRetryOnAuthenticationFailure,
          allowRetry,
          partitionCode,
          method: method,
          contentType: acceptMimeType,
          callSafeNameOverrule: callSafeNameOverrule,
          didRetryOnException: true);

      // Finished retrieving JSON; now deserialize into object.
      if (json != null)
        {
        // Parsed whenever the body is not null, an empty string included, and without any check of
        // the status code, unlike the GET path.
        try
          {
          toReturn =
            DeserializeJson<T>(
              owner,
              executionOptions,
              sqlExecutionStep,
              relativeUrl,
              json,
              relativeUrl,
              objectDefinition,
              queryObject,
              partitionCode,
              parameters: null);

          done = true;
          }
        catch (JsonReaderException jreExc)
          {
          // The limit is checked before tries is raised at the end of the pass, so a maximum of 3
          // allows three retries after the first attempt.
          if (tries < config.invalidJsonOnPostMaxTries)
            {
            // A fresh correlation id per warning lets each retry be traced on its own.
            Guid correlationId = Guid.NewGuid();

            String message =
              $"Try again on receiving invalid JSON: try #{tries:N0}, maximum tries {config.invalidJsonOnPostMaxTries:N0}.";

            Manager
              .HandleUnexpectedException(
                owner,
                executionOptions,
                null,
                new DraritixSystemException(
                  owner,
                  executionOptions,
                  "itgenoda337",
                  message,
                  position: tries.ToString(),
                  innerException: jreExc,
                  correlationId: correlationId),
                false,
                null,
                false,
                null,
                LoggingLevel.Warning,
                null,
                null,
                null,
                this);

            ThreadUtility.Sleep(
              owner,
              executionOptions,
              sqlExecutionStep,
              (int) (sleepMs * (1.0 + rndTimeVariationsOnException.NextDouble())),
              "itgenoda793",
              "invalid json rate limit odata api",
              partitionCode,
              safeName);

            sleepMs =
              (int) (sleepMs
                     * config
                        .invalidJsonOnPostSleepMultiplicator);

            if (sleepMs
                > config
                  .invalidJsonOnPostSleepMaxMs)
              {
              sleepMs =
                config
                  .invalidJsonOnPostSleepMaxMs;
              }

            done = false;
            }
          else
            {
            done = true;

            // The raw body is attached before rethrowing. This method has no outer catch, so no
            // relative URL or partition properties are added here.
            jreExc
              .Data
              .AddOrKeepUntyped(
                owner,
                executionOptions,
                "draritix-odata-post-json",
                json);

            throw;
            }
          }
        catch (Exception deserializeException)
          {
          // Errors other than malformed JSON are not retried; they carry the body and are rethrown
          // immediately.
          deserializeException
            .Data
            .AddOrKeepUntyped(
              owner,
              executionOptions,
              "draritix-odata-post-json",
              json);

          done = true;

          throw;
          }
        }
      else
        {
        // A null body returns default(T) without retry.
        toReturn = default;
        done = true;
        }

      // tries is raised only after an attempt, so the first failed parse is checked with 0. With
      // invalidJsonOnPostMaxTries at 3, up to four requests are sent before the reader error is
      // rethrown, and the warning text counts from try #0.
      tries++;
      // while not done.
      }

    return toReturn;
    }
  }
