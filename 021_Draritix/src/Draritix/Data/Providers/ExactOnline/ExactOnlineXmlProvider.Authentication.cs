using Draritix.Basics;
using Draritix.Data.Providers.Http;
using Draritix.Data.Providers.OData;

using Microsoft.Net.Http.Headers;

using System.Diagnostics.CodeAnalysis;
using System.Net;
using System.Net.Mime;
using System.Text;
using System.Xml.Serialization;


namespace Draritix.Data.Providers.ExactOnline;

/// <summary>
/// Provides access to Exact Online APIs using XML formats.
/// </summary>
public partial class ExactOnlineXmlProvider : XmlProviderFromHttpBase
{
  /// <inheritdoc />
  protected byte[] GetBytes(
    GlobalState owner,
    ExecutionOptions executionOptions,
    SqlExecutionStep? sqlExecutionStep,
    string relativeUrl,
    ParameterList? parameters,
    out ExecutionStatistics executionStatistics,
#if NETFRAMEWORK
    // .NET Framework's MediaTypeNames has no JSON type.
    string? contentType = "application/json",
#else
    string? contentType = MediaTypeNames.Application.Json,
#endif
    string? userAgent = null,
    int? timeoutMs = null,
    bool preventRetry = false,
    CookieContainer? cookies = null,
    string? partitionCode = null,
    ObjectDefinition? objectDefinition = null)
  {
    var httpWorkerConfig = HttpWorkerConfig;

    string? absoluteUrl = null;
    var retryCounter = 0;

    var not0Retried = true;

    long httpGetTimeoutMs = httpWorkerConfig.HttpGetTimeoutMs;
    long httpGetTimeoutMaxOnRetryMs = httpWorkerConfig.HttpGetTimeoutMaxOnRetryMs;

    while (not0Retried)
    {
      // Cancellation is checked before every attempt, including retries, so a cancelled run never
      // issues another request.
      var cancellationToken = executionOptions
        .CancellationToken;

      cancellationToken.ThrowIfCancellationRequested();

      try
      {
        var debugId = Guid.NewGuid();

        retryCounter++;

        var uriCandidate = new Uri(relativeUrl, UriKind.RelativeOrAbsolute);

        // An absolute URL is used unchanged, without ApiBaseUrl.
        if (uriCandidate.IsAbsoluteUri)
        {
          DraritixTrace.WriteLine(owner, executionOptions, $"The URI '{HttpHelper.AnonymizeUrl(owner, executionOptions, relativeUrl)}' is already absolute. No need to prefix it.", "itgenexl237", LoggingLevel.Debug);

          absoluteUrl = relativeUrl;
        }
        else
        {
          // No separator is inserted, so ApiBaseUrl and relativeUrl must join correctly as they
          // are.
          StringBuilder stringBuilder = new(256);

          stringBuilder.Append(ApiBaseUrl);
          stringBuilder.Append(relativeUrl);

          absoluteUrl = stringBuilder.ToString();
        }

        HttpWorker.ValidateUrl(owner, executionOptions, httpWorkerConfig, absoluteUrl);

        // retryCounter is passed so the request timeout can grow per attempt, up to
        // httpGetTimeoutMaxOnRetryMs. An explicit timeoutMs replaces only the starting timeout.
        var request =
          HttpHelper.GetHttpGetRequest(
            owner,
            executionOptions,
            Manager,
            absoluteUrl,
            contentType,
            userAgent,
            timeoutMs ?? httpWorkerConfig.HttpGetTimeoutMs,
            httpGetTimeoutMaxOnRetryMs,
            retryCounter,
            false,
            null,
            maxAcceptedUrlLength: httpWorkerConfig.MaxAcceptedUrlLength,
            httpClient: GetHttpClient(owner, executionOptions),
            dataContainerId: Name);

        request.CookieContainer = cookies;

        // Authentication is added on every attempt, so a retry after reauthentication sends the
        // refreshed token.
        AddAuthenticationToRequest(owner, executionOptions, sqlExecutionStep, request);

        return HttpWorker.DoRequestBytes(
          owner,
          executionOptions,
          sqlExecutionStep,
          this,
          "READ",
          request,
          absoluteUrl,
          objectDefinition: objectDefinition,
          queryObject: null,
          partitionCode: partitionCode,
          callSafeNameOverrule: null,
          anonymizedPostData: null,
          allowRetryOnNoConnectionMade: true,
          allowRetryOnConnectionLoss: true,
          parameters: parameters,
          nativeCallUid: debugId,
          throwExceptionOnNonSuccessfulStatusCode: true,
          requestBody: null,
          timeoutInitialMs: httpGetTimeoutMs,
          timeoutMaxOnRetryMs: httpGetTimeoutMaxOnRetryMs,
          resultCacheId: null,
          publicQueryParameters: null,
          out executionStatistics,
          out var _);
      }
      catch (Exception e) when (e.IsSelfOrInnerOAuthException())
      {
        // Retries happen only for OAuth failures, and only while retries are allowed and the
        // attempt count is below MaxRetryCount. retryCounter counts attempts, including the first,
        // so MaxRetryCount 3 allows at most 3 requests: after the third failure retryCounter is 3,
        // which is not below 3.
        not0Retried = !preventRetry && retryCounter < MaxRetryCount;

        if (not0Retried)
        {
          // A retry also needs a successful reauthentication. If it fails, the loop stops and the
          // OAuth exception is rethrown.
          not0Retried = Reauthenticate(owner, executionOptions, sqlExecutionStep);
        }

        if (not0Retried)
        {
          continue;
        }

        // The OAuth path records only the URL and MIME type. Partition properties are added only
        // in the general catch below.
        e.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-exactonlinexml-get-relative-url", relativeUrl);
        e.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-exactonlinexml-get-mime-type", contentType);

        throw;
      }
      catch (Exception e)
      {
        e.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-exactonlinexml-get-relative-url", relativeUrl);
        e.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-exactonlinexml-get-mime-type", contentType);

        AddPartitionPropertiesToException(owner, executionOptions, sqlExecutionStep, e, partitionCode, objectDefinition, null, parameters);

        throw;
      }
    }


    // Every path through the loop returns, continues or throws. This throw covers a loop exit with
    // none of these.
    throw new DraritixSystemException(
      owner,
      executionOptions,
      "itgenexl107",
      "Internal error! Action did not succeed, but no error.");
  }

  /// <summary>
  /// Maximum number of retries on expired token.
  /// </summary>
  private int MaxRetryCount
  {
    get => maxRetryAttempts;
    set => maxRetryAttempts = value;
  }

  /// <summary>
  /// Reauthenticates using this provider.
  /// </summary>
  /// <param name="owner">Overall execution context.</param>
  /// <param name="executionOptions">Options for execution, for example at what moment to cancel.</param>
  /// <param name="sqlExecutionStep">Optional execution step this method is run from.</param>
  /// <returns>Whether the reauthentication succeeded.</returns>
  protected override bool Reauthenticate(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep? sqlExecutionStep)
  {
    // The XML provider works only together with the combined REST and XML provider.
    // Reauthentication is delegated to it, and AddAuthenticationToRequest reads its refresh
    // setting.
    if (_combinedProvider == null)
    {
      throw new DraritixSystemException(
        owner,
        executionOptions,
        "itgenexl073",
        "Use of the Exact Online XML provider is only supported with the combined Exact Online REST and XML provider.");
    }

    return
      _combinedProvider.Reauthenticate(
        owner,
        executionOptions,
        sqlExecutionStep);
  }

  /// <inheritdoc />
  protected override bool Login(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep? sqlExecutionStep, Credentials? credentials)
  {
    // Login fails early when no OAuth token is present, before the base login runs.
    var accessToken = GetOAuthToken(owner, executionOptions);
    if (accessToken == null)
    {
      throw CreateAuthenticationException(owner, executionOptions, sqlExecutionStep, "itgenexl338", null, null, null, null, null, null);
    }

    return base.Login(owner, executionOptions, sqlExecutionStep, credentials);
  }

  /// <inheritdoc />
  protected override void AddAuthenticationToRequest(
    GlobalState owner,
    ExecutionOptions executionOptions,
    SqlExecutionStep? sqlExecutionStep,
    IDraritixHttpRequest? request)
  {
    if (request == null)
    {
      throw new DraritixSystemException(
        owner,
        executionOptions,
        "itgenexl340",
        "Missing " + Name + " web request to add authentication to.");
    }

    try
    {
      var accessToken = GetOAuthToken(owner, executionOptions);
      if (accessToken == null)
      {
        throw new ValidationException(
          owner,
          executionOptions,
          "itgenexl341",
          StringifyFormat.FormatSafe(Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_oda044_msg_par1"), ((ITranslator)Helpers.Translations).GetTranslation(owner, executionOptions, DisplayName)),
          kindRequest: Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_oda044_hint"),
          url: request.RequestUri?.ToString()
        );
      }

      // Without an expiry time, the token is never refreshed here before use.
      if (accessToken.ExpiresUtc != null)
      {
        int preExpiryLimitSec = _combinedProvider.RestProvider.RefreshOAuthTokenBeforeExpirationSec;
        // The refresh margin is clamped to between 5 and 3600 seconds. A setting of 0 becomes 5
        // and 7200 becomes 3600. With a margin of 60 and a token expiring at 12:00:00 UTC, every
        // request after 11:59:00 triggers a refresh first.
        int numberOfSecondsBeforeRefresh = Math.Min(Math.Max(preExpiryLimitSec, 5), 3600);

        var utcNowCache = DateTime.UtcNow;

        // Both sides are UTC, so ExpiresUtc must hold a UTC time for the margin to be correct.
        if (utcNowCache > accessToken.ExpiresUtc.Value.AddSeconds(-numberOfSecondsBeforeRefresh))
        {
          try
          {
            var successAcquired = Reauthenticate(owner, executionOptions, sqlExecutionStep);

            // When Reauthenticate returns false, the current token is kept and still sent. An
            // expired token then surfaces as an OAuth failure, which GetBytes can retry.
            if (successAcquired)
            {
              DraritixTrace.WriteLine(
                owner,
                executionOptions,
                $"Acquire {Name} new token. The current OAuth token was set to expire at {accessToken.ExpiresUtc.Value.ToString("dd'-'MM'-'yyyy' 'HH':'mm':'ss'.'fffff")}. A pre-expiry limit was used of {numberOfSecondsBeforeRefresh:N0} seconds.",
                "itgenexl342",
                LoggingLevel.Debug,
                tags: LoggingTags.OAuthTags,
                providerName: Name,
                dataContainerAlias: DataContainerAlias
              );

              // The token is fetched again after a refresh and may now be null, which the check
              // below catches.
              accessToken = GetOAuthToken(owner, executionOptions);
            }
          }
          catch (Exception e3)
          {
            // Token details and the refresh calculation are attached to the exception for
            // diagnosis. The original exception is then rethrown unchanged.
            if (accessToken != null)
            {
              e3.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-exactonlinexml-add-expires-utc", accessToken.ExpiresUtc?.ToString("yyyyMMddHHmmssfff"));
              e3.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-exactonlinexml-add-redirect-uri", accessToken.RedirectUri);

              if (accessToken.Type != null)
              {
                e3.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-exactonlinexml-add-token-parameter", accessToken.Type.RequestQueryParameter);
                e3.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-exactonlinexml-add-type-description", accessToken.Type.Description);
              }
            }

            e3.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-exactonlinexml-add-refresh-sec-calc", numberOfSecondsBeforeRefresh);
            e3.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-exactonlinexml-add-refresh-sec", preExpiryLimitSec);
            e3.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-exactonlinexml-add-refresh-utc-now", utcNowCache.ToString("yyyyMMddHHmmssfff"));

            throw;
          }
        }
      }

      if (accessToken == null)
      {
        throw new DraritixSystemException(
          owner,
          executionOptions,
          "itgenexl343",
          "The " + Name + " OAuth access token is not available for adding it to the HTTP request.", url: request.RequestUri?.ToString()
        );
      }

      if (string.IsNullOrEmpty(accessToken.TokenValue))
      {
        var missingTokenException = new DraritixSystemException(
          owner,
          executionOptions,
          "itgenexl344",
          "The " + Name + " OAuth access token is not available for adding it to the HTTP request.",
          url: request.RequestUri?.ToString());
        missingTokenException.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-exactonlinexml-add-expires-utc", accessToken.ExpiresUtc?.ToString("yyyyMMddHHmmssfff"));
        missingTokenException.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-exactonlinexml-add-redirect-uri", accessToken.RedirectUri);
        missingTokenException.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-exactonlinexml-add-type-description", accessToken.Type.Description);
        throw missingTokenException;
      }

      // Authorization codes are rejected. Only an access token may become the Bearer header.
      if (accessToken.Type == OAuthTokenType.AuthorizationCode)
      {
        var authorizationCodeException = new DraritixSystemException(
          owner,
          executionOptions,
          "itgenexl345",
          "The " + Name + " OAuth token is an authorization code instead of an access code.");
        authorizationCodeException.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-exactonlinexml-add-expires-utc", accessToken.ExpiresUtc?.ToString("yyyyMMddHHmmssfff"));
        authorizationCodeException.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-exactonlinexml-add-redirect-uri", accessToken.RedirectUri);
        throw authorizationCodeException;
      }

      // Each attempt builds a new request, so this header is added once per request.
      request.Headers.Add(
        HeaderNames.Authorization,
        $"Bearer {accessToken.TokenValue}");

    }
    catch (Exception e1)
    {
      // Every failure while adding authentication carries the request URL. This includes the
      // validation and system exceptions thrown above.
      e1.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-exactonlinexml-add-auth-url", request.RequestUri?.ToString());
      throw;
    }
  }

  /// <summary>Executes an action on the provider, e.g. uploading an XML batch import document.</summary>
  /// <param name="owner">Overall execution context.</param>
  /// <param name="executionOptions">Options for execution, for example at what moment to cancel.</param>
  /// <param name="sqlExecutionStep">Optional execution step this method is run from.</param>
  /// <param name="action">Action to execute.</param>
  /// <param name="parameters">Optional arguments to the action.</param>
  /// <param name="callSafeNameOverrule">Escaped form of the action for use under e.g. /api/ or insteadof: .</param>
  /// <returns>Tuple constructed from status and number of records affected (or -1 of not supported).</returns>
  /// <exception cref="DraritixException">In case of problem executing the action.</exception>
  public override (ActionResultStatus, long) ExecuteAction(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep? sqlExecutionStep, string action, ParameterList parameters, string? callSafeNameOverrule = null)
  {
    try
    {
      // Only the batch import action is handled here. All other actions go to the base
      // implementation.
      if (action == EOL_BATCH_IMPORT_XML)
      {
        // When the provider is not opened, nothing is uploaded, and the caller gets an unknown
        // status with -1 records.
        if (IsOpened)
        {
          var tag = parameters?.GetValueOrDefault(owner, executionOptions, "topic").ConvertToString(owner, executionOptions);

          var xmlDocument = parameters?.GetValueOrDefault(owner, executionOptions, "xml").ConvertToString(owner, executionOptions);

          var division = parameters?.GetValueOrDefault(owner, executionOptions, "division").ConvertToString(owner, executionOptions);

          // A topic and an XML document are both required. An empty value counts as missing.
          if (string.IsNullOrEmpty(tag))
          {
            throw new ValidationException(
              owner,
              executionOptions,
              "itgenexl032",
              Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_exl032_user_message"));
          }

          if (string.IsNullOrEmpty(xmlDocument))
          {
            throw new ValidationException(
              owner,
              executionOptions,
              "itgenexl033",
              Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_exl033_user_message"));
          }

          DraritixTrace.WriteLine(owner, executionOptions, $"Uploading document of {xmlDocument.Length:N0} characters for topic '{tag}'.", "itgenexl238", LoggingLevel.Debug, quantity: xmlDocument.Length);

          ObjectDefinition? objectDefinitionCandidate =
            null;

          QueryObject? queryObjectCandidate =
            null;

          var divisionInUse = division;

          // A missing or empty division falls back to "DEFAULT" before partition validation and
          // upload.
          if (String.IsNullOrEmpty(divisionInUse))
          {
            divisionInUse = "DEFAULT";
          }

          // The partition is validated before the upload, so a division that fails validation is
          // never posted.
          ValidatePartitionUse(owner, executionOptions, sqlExecutionStep, divisionInUse, objectDefinitionCandidate, queryObjectCandidate, parameters, true);

          PostXmlUpload(
            owner,
            executionOptions,
            sqlExecutionStep,
            tag,
            divisionInUse,
            xmlDocument,
            true,
            null,
            null,
            "ACTION",
            null,
            objectDefinitionCandidate,
            queryObjectCandidate,
            parameters,
            null,
            out string _,
            out string _,
            out string _,
            out var tagException,
            out long recordsAffected,
            out long warningCount,
            out long normalErrorCount,
            out long noAccessCount,
            out long errorCount,
            callSafeNameOverrule
          );

          // A non-null tagException alone does not fail the action. Only a non-zero count in a
          // class that is not ignored rethrows it. The classes are checked in the order fatal,
          // no-access, normal, then warnings. The first class that is not ignored throws, and
          // later classes are not logged. If every non-zero class is ignored, or all counts are
          // zero, the action reports success.
          if (tagException != null)
          {
            if (errorCount != 0)
            {
              if (_ignoreFatalErrors)
              {
                DraritixTrace.WriteLine(owner, executionOptions, $"Ignore {errorCount:N0} fatal errors.", "itgenexl239", LoggingLevel.Warning, quantity: errorCount);
              }
              else
              {
                throw tagException;
              }
            }

            if (noAccessCount != 0)
            {
              if (_ignoreNoAccessErrors)
              {
                DraritixTrace.WriteLine(owner, executionOptions, $"Ignore {noAccessCount:N0} no-access errors.", "itgenexl240", LoggingLevel.Warning, quantity: noAccessCount);
              }
              else
              {
                throw tagException;
              }
            }

            if (normalErrorCount != 0)
            {
              if (_ignoreNormalErrors)
              {
                DraritixTrace.WriteLine(owner, executionOptions, $"Ignore {normalErrorCount:N0} normal errors.", "itgenexl241", LoggingLevel.Warning, quantity: normalErrorCount);
              }
              else
              {
                throw tagException;
              }
            }

            if (warningCount != 0)
            {
              if (_ignoreWarningsInActions)
              {
                DraritixTrace.WriteLine(owner, executionOptions, $"Ignore {warningCount:N0} warnings.", "itgenexl242", LoggingLevel.Debug, quantity: warningCount);
              }
              else
              {
                throw tagException;
              }
            }
          }

          return (ActionResultStatus.Successful, recordsAffected);
        }
        else
        {
          return (ActionResultStatus.Incapable, -1);
        }
      }

      // The action name is attached to any exception from either branch before it is rethrown.
      return base.ExecuteAction(owner, executionOptions, sqlExecutionStep, action, parameters, callSafeNameOverrule);
    }
    catch (Exception e)
    {
      e.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-exactonline-execute-action", action);
      throw;
    }
  }

  /// <summary>Executes an action on the provider returning a table.</summary>
  /// <param name="owner">Overall execution context.</param>
  /// <param name="executionOptions">Options for execution, for example at what moment to cancel.</param>
  /// <param name="sqlExecutionStep">Optional execution step this method is run from.</param>
  /// <param name="action">Action to execute.</param>
  /// <param name="parameters">Optional arguments to the action.</param>
  /// <param name="callSafeNameOverrule">Escaped form of the action for use under e.g. /api/ or insteadof: .</param>
  public override (ActionResultStatus, ResultSet?) ExecuteTable(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep? sqlExecutionStep, string action, ParameterList parameters, string? callSafeNameOverrule = null)
  {
    // A closed provider gives a failed status and no result set instead of throwing.
    if (!IsOpened)
    {
      DraritixTrace.WriteLine(owner, executionOptions, "Execute table not possible since provider not open.", "itgenexl191", LoggingLevel.Debug);

      return (ActionResultStatus.Error, null);
    }

    return base.ExecuteTable(owner, executionOptions, sqlExecutionStep, action, parameters, callSafeNameOverrule);
  }

  /// <summary>Executes an action on the provider returning a scalar value.</summary>
  /// <param name="owner">Overall execution context.</param>
  /// <param name="executionOptions">Options for execution, for example at what moment to cancel.</param>
  /// <param name="sqlExecutionStep">Optional execution step this method is run from.</param>
  /// <param name="action">Action to execute.</param>
  /// <param name="parameters">Optional arguments to the action.</param>
  /// <param name="callSafeNameOverrule">Escaped form of the action for use under e.g. /api/ or insteadof: .</param>
  public override (ActionResultStatus, object?) ExecuteScalar(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep? sqlExecutionStep, string action, ParameterList parameters, string? callSafeNameOverrule = null)
  {
    if (!IsOpened)
    {
      DraritixTrace.WriteLine(owner, executionOptions, "Execute scalar not possible since provider not open.", "itgenexl192", LoggingLevel.Debug);

      return (ActionResultStatus.Error, null);
    }

    // When the provider is open, no scalar action is supported here. The result is an unknown
    // status with a null value.
    return (ActionResultStatus.Incapable, null);
  }

  /// <summary>
  /// Retrieves data from a source to a sink.
  /// </summary>
  /// <param name="owner">Overall execution context.</param>
  /// <param name="executionOptions">Options for execution, for example at what moment to cancel.</param>
  /// <param name="sqlExecutionStep">Optional execution step this method is run from.</param>
  /// <param name="sparseArrayPool">Pool for faster execution.</param>
  /// <param name="requestedTableNameName">Table name, either schema-prefixed alias or display name.</param>
  /// <param name="queryObject">Query metadata and authorization, extended by this provider.</param>
  /// <param name="parameters">Values to processing action, extended by this provider.</param>
  /// <param name="needsFilter">Whether a filter on raw data is desired.</param>
  /// <param name="resultSet">The result set to use for writing the result to. Could be null in case of error.</param>
  /// <returns>The result of the load.</returns>
  protected override bool GetData(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep? sqlExecutionStep, SparseArrayPool sparseArrayPool, string? requestedTableNameName, QueryObject queryObject, ParameterList? parameters, bool needsFilter, [NotNullWhen(true)] out YieldedResultSet? resultSet)
  {
    lastRowNumber = 0;

    return base.GetData(owner, executionOptions, sqlExecutionStep, sparseArrayPool, requestedTableNameName, queryObject, parameters, needsFilter, out resultSet);
  }

}
