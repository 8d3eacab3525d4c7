/*
 * Answers two kinds of single-value request for an HTTP-based JSON provider. ExecuteScalar maps a
 * named action to one value taken from the current user's information, the data container id or
 * the database version. ExecuteNativeRequestScalarResult runs a raw HTTP request described by a
 * NativePlatformScalarRequest. Both return an error status instead of running while the provider
 * is not open. The native request looks in the HTTP memory cache, then the disk cache, and goes
 * over the network only when both miss. A freshly fetched answer may then be stored in either
 * cache under the same key, and the body and status code go back to the caller through the request
 * object's SetHttpResult rather than through the return value.
 */
using Draritix.Basics;
using Draritix.Data.Providers.Http;
using NJsonSchema.Validation;


using System;
using System.Data;
using System.Data.Odbc;
using System.Diagnostics.CodeAnalysis;
using System.Linq.Expressions;
using System.Runtime.CompilerServices;
using System.Text;
using System.Text.Json;

using Binder = Microsoft.CSharp.RuntimeBinder.Binder;
using CompilerServices = System.Runtime.CompilerServices;

namespace Draritix.Data.Providers.OData
{
  /// <summary>
  /// A provider base for providers that process OData in JSON.
  /// </summary>
  public abstract partial class JsonProviderFromHttpBase : HttpBasedProvider, IJsonConsumingProvider
  {
    /// <summary>
    /// Executes the specified action, if supported. Else ActionResultStatus.Incapable is returned.
    /// </summary>
    /// <param name="owner">Statement.</param>
    /// <param name="executionOptions">Execution options for the action.</param>
    /// <param name="sqlExecutionStep">Current SQL fragment.</param>
    /// <param name="action">Name of the action to execute.</param>
    /// <param name="parameters">Possible parameters for the action.</param>
    /// <param name="callSafeNameOverrule">Overrule name of the function to call.</param>
    /// <returns>Result status and value.</returns>
    [SuppressMessage("Maintainability",
                     "MA0051:Method is too long",
                     Justification = "Reviewed.")]
    public override (ActionResultStatus, object) ExecuteScalar(
      GlobalState                 owner,
      ExecutionOptions            executionOptions,
      SqlExecutionStep            sqlExecutionStep,
      String                      action,
      ParameterList               parameters,
      String                      callSafeNameOverrule = null)
    {

      // Any exception raised below gets the action name and the parameter text added to its Data
      // and is then rethrown, so whoever handles it can see which action failed.
      try
      {
        // A closed provider does no lookups at all: the failure is traced and returned as Error
        // rather than thrown, so callers must check the status.
        if (!IsOpened)
        {
          DraritixTrace.WriteLine(
            owner,
            executionOptions,
            "Execute scalar not possible since provider not open.",
            "itgenoda724",
            LoggingLevel.Error,
            null,
            null,
            null,
            null,
            null,
            Name);

          return (ActionResultStatus.Error, null);
        }

        // The switch matches action names exactly and case-sensitively. An unknown name reaches
        // the default branch and yields Incapable, which tells the caller this provider cannot
        // answer it.
        switch (action)
        {
          // Each user-information case calls GetUserInformation anew. It returns Incapable when
          // the record is null or the chosen field is null or empty, so a user whose LogOnCode is
          // "" gives (Incapable, null), not (Successful, "").
          case "GetCurrentUserLogonCode":
            {
              var userInformation =
                GetUserInformation(
                  owner,
                  executionOptions);

              // The null-conditional access turns a missing user record into Incapable instead of
              // a NullReferenceException.
              return
                string.IsNullOrEmpty(userInformation?.LogOnCode)
                  ? (ActionResultStatus.Incapable, null)
                  : (ActionResultStatus.Successful, userInformation?.LogOnCode);
            }

          case "GetCurrentUserFullName":
            {
              var userInformation =
                GetUserInformation(
                  owner,
                  executionOptions);

              return
                string.IsNullOrEmpty(userInformation?.FullName)
                  ? (ActionResultStatus.Incapable, null)
                  : (ActionResultStatus.Successful, userInformation?.FullName);
            }

          case "GetCurrentUserEmailAddress":
            {
              var userInformation =
                GetUserInformation(
                  owner,
                  executionOptions);

              return
                string.IsNullOrEmpty(userInformation?.EmailAddress)
                  ? (ActionResultStatus.Incapable, null)
                  : (ActionResultStatus.Successful, userInformation?.EmailAddress);
            }

          case "GetCurrentUserPhoneNumber":
            {
              var userInformation =
                GetUserInformation(
                  owner,
                  executionOptions);

              return
                string.IsNullOrEmpty(userInformation?.PhoneNumber)
                  ? (ActionResultStatus.Incapable, null)
                  : (ActionResultStatus.Successful, userInformation?.PhoneNumber);
            }

          case "GetCurrentCompanyId":
            {
              var userInformation =
                GetUserInformation(
                  owner,
                  executionOptions);

              return
                string.IsNullOrEmpty(userInformation?.CompanyId)
                  ? (ActionResultStatus.Incapable, null)
                  : (ActionResultStatus.Successful, userInformation?.CompanyId);
            }

          // Company id and company name come from the same user-information record as the personal
          // fields, so they describe the current user's company.
          case "GetCurrentCompanyName":
            {
              var userInformation =
                GetUserInformation(
                  owner,
                  executionOptions);

              return
                string.IsNullOrEmpty(userInformation?.CompanyName)
                  ? (ActionResultStatus.Incapable, null)
                  : (ActionResultStatus.Successful, userInformation?.CompanyName);
            }

          case "GetCurrentUserMobileNumber":
            {
              var userInformation =
                GetUserInformation(
                  owner,
                  executionOptions);

              return
                string.IsNullOrEmpty(userInformation?.MobileNumber)
                  ? (ActionResultStatus.Incapable, null)
                  : (ActionResultStatus.Successful, userInformation?.MobileNumber);
            }

          case "GetCurrentUserTwitter":
            {
              var userInformation =
                GetUserInformation(
                  owner,
                  executionOptions);

              return
                string.IsNullOrEmpty(userInformation?.Twitter)
                  ? (ActionResultStatus.Incapable, null)
                  : (ActionResultStatus.Successful, userInformation?.Twitter);
            }

          case "GetCurrentUserLinkedIn":
            {
              var userInformation =
                GetUserInformation(
                  owner,
                  executionOptions);

              return
                string.IsNullOrEmpty(userInformation?.LinkedIn)
                  ? (ActionResultStatus.Incapable, null)
                  : (ActionResultStatus.Successful, userInformation?.LinkedIn);
            }

          case "GetCurrentUserWebSite":
            {
              var userInformation =
                GetUserInformation(
                  owner,
                  executionOptions);

              return
                string.IsNullOrEmpty(userInformation?.WebSite)
                  ? (ActionResultStatus.Incapable, null)
                  : (ActionResultStatus.Successful, userInformation?.WebSite);
            }

          case "GetCurrentUserSkype":
            {
              var userInformation =
                GetUserInformation(
                  owner,
                  executionOptions);

              return
                string.IsNullOrEmpty(userInformation?.Skype)
                  ? (ActionResultStatus.Incapable, null)
                  : (ActionResultStatus.Successful, userInformation?.Skype);
            }

          // Language is the only field that is transformed: a non-empty value is lower-cased with
          // the current culture, so "EN-US" is returned as "en-us".
          case "GetCurrentUserLanguage":
            {
              var userInformation =
                GetUserInformation(
                  owner,
                  executionOptions);

              var language = userInformation?.Language;

              // The guard keeps ToLower from being called on a null language.
              if (!string.IsNullOrEmpty(language))
              {
                language = language.ToLower();
              }

              // Emptiness is tested on the original value, but lower-casing never turns a
              // non-empty string into an empty one, so the outcome matches a test on the
              // lower-cased value.
              return
                  string.IsNullOrEmpty(userInformation?.Language)
                    ? (ActionResultStatus.Incapable, null)
                    : (ActionResultStatus.Successful, language);
            }

          // DataContainerId is a property of the provider itself, so no user lookup is made, and
          // an empty id is treated the same as an absent one.
          case "GetDataContainerId":
            {
              return
                !string.IsNullOrEmpty(DataContainerId)
                  ? (ActionResultStatus.Successful, DataContainerId)
                  : (ActionResultStatus.Incapable, null);
            }

          // Both version actions report Successful with whatever the helper returns. There is no
          // Incapable check on these two.
          case "GetDatabaseVersion":
            {
              return (ActionResultStatus.Successful, GetDatabaseVersion(owner, executionOptions));
            }

          case "GetDatabaseVersionNumber":
            {
              return (ActionResultStatus.Successful, GetDatabaseVersionNumber(owner, executionOptions));
            }

          default:
            return (ActionResultStatus.Incapable, null);
        }
      }
      catch (Exception e)
      {
        // The action and the string form of the parameters are attached under fixed keys. When no
        // parameter list was given, parameters?.ToString() passes null.
        e.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-odata-execute-scalar-action", action);
        e.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-odata-execute-scalar-parameters", parameters?.ToString());

        // A bare throw rethrows the same exception object with its original stack trace, now
        // carrying the added data.
        throw;
      }
    }

    /// <summary>
    /// Executes a native request without any result: e.g. PING.
    /// </summary>
    /// <param name="owner">Statement.</param>
    /// <param name="executionOptions">Execution options for the action.</param>
    /// <param name="sqlExecutionStep">Current SQL fragment.</param>
    /// <param name="nativePlatformRequest">Native platform request to execute.</param>
    /// <param name="fullQualifiedNameOverrule">Table name overrule.</param>
    /// <param name="parameters">Possible parameters for the action.</param>
    /// <param name="partitionCode">Partition code of the current table field definition.</param>
    /// <param name="tableName">Fully qualified table name of the current table field definition or null.</param>
    /// <returns>Result status and value.</returns>
    public override ActionResultStatus ExecuteNativeRequestScalarResult(
      GlobalState                 owner,
      ExecutionOptions            executionOptions,
      SqlExecutionStep            sqlExecutionStep,
      NativePlatformScalarRequest nativePlatformRequest,
      string                      fullQualifiedNameOverrule,
      ParameterList               parameters,
      string                      partitionCode,
      string                      tableName)
    {
      // Same open check as ExecuteScalar, with the table name and partition code added to the
      // trace. It returns Error without touching nativePlatformRequest.
      if (!IsOpened)
      {
        DraritixTrace.WriteLine(
          owner,
          executionOptions,
          "Execute native scalar request not possible since provider not open.",
          "itgenoda725",
          LoggingLevel.Error,
          null,
          null,
          null,
          null,
          null,
          Name,
          tableName,
          partitionCode);

        return ActionResultStatus.Error;
      }

      // The config is read once into a local, so the cache settings and compression levels below
      // all come from the same instance.
      var httpWorkerConfig = HttpWorkerConfig;

      // The request's fields are copied into locals. Only HttpMethod is written back, and only
      // when it is defaulted below.
      var payload     = nativePlatformRequest.PayloadText;
      var contentType = nativePlatformRequest.ContentType;
      var url         = nativePlatformRequest.Url;
      var method      = nativePlatformRequest.HttpMethod;
      var headers     = nativePlatformRequest.HttpHeaders;
      var blob        = nativePlatformRequest.BlobPreferred;
      // faulty is passed as throwExceptionOnNonSuccessfulStatusCode to whichever network call is
      // made.
      var faulty      = nativePlatformRequest.FailOnError;

      // contentEncoding stays null throughout. It is passed to both cache lookups and stored in
      // the cache entries.
      var contentEncoding = (string)null;

      // A missing URL is thrown as a DraritixSystemException, unlike the closed-provider case,
      // which only returns a status.
      if (string.IsNullOrEmpty(url))
      {
        throw new DraritixSystemException(
          owner,
          executionOptions,
          "itgenoda381",
          "Missing URL for native request.",
          partitionCode: partitionCode,
          tableName: tableName);
      }

      // An empty method defaults to GET and is written back, so after the call the request shows
      // the method that was actually used.
      if (string.IsNullOrEmpty(method))
      {
        method                       = "GET";
        nativePlatformRequest.HttpMethod = method;
      }

      // result stays null until a cache hit or a network call fills it. It holds a byte array or
      // text depending on blob.
      object result = null;

      // Differ per PATCH or GET.
      var cacheKey          = $"native-{url}-{method}-{contentType}-{Encryption.DetermineChecksum(owner, executionOptions, payload) ?? "empty"}-{blob}";
      // The key above joins URL, method, content type, the payload checksum ("empty" when that is
      // null) and the blob flag. For example, url "u", method GET, a null content type and a null
      // checksum give "native-u-GET--empty-False", so a binary read and a text read of one URL
      // never share an entry. The cache settings depend on the execution options and on
      // IsPublicDataSource, and they gate every read and write below.
      var cacheSettings     = httpWorkerConfig.GetCacheSettingsFromExecutionOptions(owner, executionOptions, IsPublicDataSource);
      // Despite its name, this variable ends up holding the statistics from whichever source
      // answered: the memory cache, the disk cache or the HTTP call. It then supplies the status
      // code, headers and row accounting.
      var executionStatisticsFromMemoryCache = (ExecutionStatistics)null;

      // The first cache hit clears this flag, which skips the later lookups and the network call.
      var needToRetrieveHttp = true;

      // No object definition is tied to a native request, so null is passed to both cache lookups
      // and to the disk store.
      var webCachedFunction = (ObjectDefinition)null;

      // The table name is passed as the security token to the cache lookups and to disk storage.
      var securityToken =
             tableName;

      // The memory cache is tried first, with RetrieveFromHttpMemoryCacheMaxAgeSec passed as the
      // age limit. The same cache key is used here as for storing.
      if (needToRetrieveHttp
          &&
          cacheSettings.AllowRetrieveFromHttpMemoryCache
          &&
          HttpWorker.TryGetHttpFromMemoryCache(
            owner,
            executionOptions,
            sqlExecutionStep,
            this,
            webCachedFunction,
            parameters,
            securityToken,
            contentEncoding,
            cacheKey,
            cacheSettings.RetrieveFromHttpMemoryCacheMaxAgeSec,
            url,
            DataContainerId,
            out var memoryCacheObject,
            out executionStatisticsFromMemoryCache))
      {
        // blob decides whether the cached body is read as bytes or as text, matching the blob flag
        // that is part of the key.
        if (blob)
        {
          result = memoryCacheObject.GetResponseBinaryBody(owner, executionOptions);
        }
        else
        {
          result = memoryCacheObject.GetResponseTextBody(owner, executionOptions);
        }

        needToRetrieveHttp = false;
      }

      // Native requests carry no OData function or query, so null is passed for both to the
      // network calls.
      ObjectDefinition odataFunction = null;

      // The disk cache is consulted only after a memory miss. A hit overwrites the statistics
      // variable with the disk entry's statistics.
      if (needToRetrieveHttp
          &&
          cacheSettings.AllowRetrieveFromDiskCache
          &&
          HttpWorker.TryGetHttpFromDiskCache(
            owner,
            executionOptions,
            sqlExecutionStep,
            this,
            webCachedFunction,
            parameters,
            securityToken,
            contentEncoding,
            cacheSettings,
            cacheKey,
            url,
            DataContainerId,
            DataContainerAlias,
            true,
            partitionCode,
            tableName,
            out var diskCacheObject,
            out executionStatisticsFromMemoryCache))
      {
        if (blob)
        {
          result = diskCacheObject.GetResponseBinaryBody(owner, executionOptions);
        }
        else
        {
          result = diskCacheObject.GetResponseTextBody(owner, executionOptions);
        }

        needToRetrieveHttp = false;
      }

      if (needToRetrieveHttp)
      {
        // Real HTTP request needed.
        QueryObject odataQuery = null;

        // GET is compared case-insensitively, so "get" also takes the read path. Every other
        // method goes to the write path, with the payload as the body.
        if (string.Equals(method, "GET", StringComparison.OrdinalIgnoreCase))
        {
          if (blob)
          {
            // These statistics are declared outside the try so the catch can report the status
            // code of a failed request when statistics were produced.
            ExecutionStatistics executionStatisticsFromHttpRequest = null;

            try
            {
              result = GetBytes(
                owner,
                executionOptions,
                sqlExecutionStep,
                url,
                odataFunction,
                odataQuery,
                contentType,
                null,
                cacheSettings,
                true,
                false,
                false,
                fullQualifiedNameOverrule,
                parameters,
                faulty,
                null,
                out executionStatisticsFromHttpRequest);
            }
            catch (Exception)
            {
              // Before the exception is rethrown, the request still receives the current result
              // and any status code, so a caller inspecting it after the throw sees the HTTP
              // status.
              nativePlatformRequest.SetHttpResult(owner, executionOptions, result, executionStatisticsFromHttpRequest?.ResponseStatusCode);

              throw;
            }

            // The HTTP statistics are copied into the shared variable, so the cache storing and
            // row counting below use this response's data.
            executionStatisticsFromMemoryCache =
              executionStatisticsFromHttpRequest;
          }
          else
          {
            ExecutionStatistics executionStatisticsFromHttpRequest = null;

            try
            {
              result = Get(owner,
                executionOptions,
                sqlExecutionStep,
                url,
                contentType,
                odataFunction,
                odataQuery,
                null,
                cacheSettings,
                false,
                false,
                parameters,
                out executionStatisticsFromHttpRequest,
                fullQualifiedNameOverrule,
                throwExceptionOnNonSuccessfulStatusCode: faulty);
            }
            catch (Exception)
            {
              nativePlatformRequest.SetHttpResult(owner, executionOptions, result, executionStatisticsFromHttpRequest?.ResponseStatusCode);

              throw;
            }

            executionStatisticsFromMemoryCache =
              executionStatisticsFromHttpRequest;
          }
        }
        else
        {
          // The payload is encoded as UTF-8 without a byte order mark. A null or empty payload
          // sends no body at all.
          var body = !string.IsNullOrEmpty(nativePlatformRequest.PayloadText)
                       ? EncodingUtility.Utf8NoBom.GetBytes(nativePlatformRequest.PayloadText)
                       : null;

          if (blob)
          {
            try
            {
              // The chosen method is passed through. Statistics go straight into the shared
              // variable through out, so no copy step is needed as on the GET path.
              result = HttpWorker.PostReturningBytes(
                owner,
                executionOptions,
                sqlExecutionStep,
                this,
                "WRITE",
                url,
                headers,
                body,
                null,
                cacheSettings,
                odataFunction,
                odataQuery,
                false,
                parameters,
                out executionStatisticsFromMemoryCache,
                "application/json",
                contentType,
                true,
                false,
                null,
                method: method,
                fullQualifiedNameOverrule,
                throwExceptionOnNonSuccessfulStatusCode: faulty);
            }
            catch (Exception)
            {
              // As on the GET path, the request gets the result and status code before the
              // exception propagates.
              nativePlatformRequest.SetHttpResult(owner, executionOptions, result, executionStatisticsFromMemoryCache?.ResponseStatusCode);

              throw;
            }
          }
          else
          {
            try
            {
              // The text variant of the write call also returns ODataErrorProcessingInstructions,
              // which are discarded here.
              result = HttpWorker.Post(
                owner,
                executionOptions,
                sqlExecutionStep,
                this,
                "WRITE",
                url,
                headers,
                body,
                null,
                cacheSettings,
                odataFunction,
                odataQuery,
                false,
                parameters,
                out executionStatisticsFromMemoryCache,
                out ODataErrorProcessingInstructions _,
                "application/json",
                contentType,
                true,
                false,
                null,
                method,
                fullQualifiedNameOverrule,
                throwExceptionOnNonSuccessfulStatusCode: faulty);
            }
            catch (Exception)
            {
              nativePlatformRequest.SetHttpResult(owner, executionOptions, result, executionStatisticsFromMemoryCache?.ResponseStatusCode);

              throw;
            }
          }
        }

        needToRetrieveHttp = true;
      }

      // Storing happens only after a network fetch. Answers served from a cache are not stored
      // again, so a disk hit is never copied into the memory cache.
      if (needToRetrieveHttp)
      {
        #region Memorize in HTTP memory cache
        // The answer goes into memory only when the settings allow it and
        // CanStoreAnswerInHttpMemoryCache accepts both the result and its statistics.
        if (needToRetrieveHttp
            &&
            cacheSettings.StoreAnswerInHttpMemoryCache
            &&
            CanStoreAnswerInHttpMemoryCache(
              owner,
              executionOptions,
              sqlExecutionStep,
              result,
              executionStatisticsFromMemoryCache))
        {
          HttpResponseCacheObject httpResponseCacheObject;

          // blob picks the byte[] or the string constructor overload. The as cast yields null if
          // result holds the other type.
          if (blob)
          {
            // Memory entries use HttpMemoryCacheCompressionLevel and record the key, the container
            // id, the current user's logon code, and the response headers, content type and status
            // code.
            httpResponseCacheObject = new HttpResponseCacheObject(
              owner,
              executionOptions,
              result as byte[],
              executionStatisticsFromMemoryCache?.Headers,
              executionStatisticsFromMemoryCache?.ReturnUrl,
              "GET",
              contentEncoding,
              httpWorkerConfig.HttpMemoryCacheCompressionLevel,
              cacheKey,
              DataContainerId,
              GetUserLogOnCode(owner, executionOptions),
              executionStatisticsFromMemoryCache?.ResponseContentType,
              executionStatisticsFromMemoryCache?.ResponseStatusCode,
              partitionCode,
              tableName,
              executionStatisticsFromMemoryCache);
          }
          else
          {
            httpResponseCacheObject = new HttpResponseCacheObject(
              owner,
              executionOptions,
              result as string,
              executionStatisticsFromMemoryCache?.Headers,
              executionStatisticsFromMemoryCache?.ReturnUrl,
              "GET",
              contentEncoding,
              httpWorkerConfig.HttpMemoryCacheCompressionLevel,
              cacheKey,
              DataContainerId,
              GetUserLogOnCode(owner, executionOptions),
              executionStatisticsFromMemoryCache?.ResponseContentType,
              executionStatisticsFromMemoryCache?.ResponseStatusCode,
              partitionCode,
              tableName,
              executionStatisticsFromMemoryCache);
          }

          HttpWorker.MemorizeInHttpMemoryCache(
            owner,
            executionOptions,
            sqlExecutionStep,
            this,
            httpResponseCacheObject,
            DataContainerId);
        }
        #endregion

        #region Memorize in HTTP disk cache
        // The disk store is checked independently of the memory store, so one answer can be
        // written to both caches.
        if (needToRetrieveHttp
            &&
            cacheSettings.StoreAnswerInDiskCache
            &&
            CanStoreAnswerInHttpDiskCache(
              owner,
              executionOptions,
              sqlExecutionStep,
              result,
              executionStatisticsFromMemoryCache))
        {
          HttpResponseCacheObject httpResponseCacheObject;

          if (blob)
          {
            // Built like the memory entry, except that it uses HttpDiskCacheCompressionLevel.
            httpResponseCacheObject = new HttpResponseCacheObject(
              owner,
              executionOptions,
              result as byte[],
              executionStatisticsFromMemoryCache?.Headers,
              executionStatisticsFromMemoryCache?.ReturnUrl,
              "GET",
              contentEncoding,
              httpWorkerConfig.HttpDiskCacheCompressionLevel,
              cacheKey,
              DataContainerId,
              GetUserLogOnCode(owner, executionOptions),
              executionStatisticsFromMemoryCache?.ResponseContentType,
              executionStatisticsFromMemoryCache?.ResponseStatusCode,
              partitionCode,
              tableName,
              executionStatisticsFromMemoryCache);
          }
          else
          {
            httpResponseCacheObject = new HttpResponseCacheObject(
              owner,
              executionOptions,
              result as string,
              executionStatisticsFromMemoryCache?.Headers,
              executionStatisticsFromMemoryCache?.ReturnUrl,
              "GET",
              contentEncoding,
              httpWorkerConfig.HttpDiskCacheCompressionLevel,
              cacheKey,
              DataContainerId,
              GetUserLogOnCode(owner, executionOptions),
              executionStatisticsFromMemoryCache?.ResponseContentType,
              executionStatisticsFromMemoryCache?.ResponseStatusCode,
              partitionCode,
              tableName,
              executionStatisticsFromMemoryCache);
          }

          // The disk store also receives the cache settings, the provider name, the container
          // alias, the partition code and the table-name security token. The configured
          // HttpDiskCacheIgnoreWriteErrors value is passed along as well.
          HttpWorker.MemorizeInHttpDiskCache(
            owner,
            executionOptions,
            sqlExecutionStep,
            this,
            cacheSettings,
            httpResponseCacheObject,
            Name,
            DataContainerId,
            DataContainerAlias,
            httpWorkerConfig.HttpDiskCacheIgnoreWriteErrors,
            true,
            partitionCode,
            webCachedFunction,
            securityToken);
        }
        #endregion
      }

      // Every path that reaches this line, whether a memory hit, a disk hit or a network call,
      // hands the request the result and the status code of the source that answered.
      nativePlatformRequest.SetHttpResult(owner, executionOptions, result, executionStatisticsFromMemoryCache?.ResponseStatusCode);

      // One logical row is counted against the session for each native request, whether or not a
      // cache served it.
      IncreaseLogicalSessionIORows(owner, executionOptions, sqlExecutionStep, executionStatisticsFromMemoryCache, 1);

      // Successful only means the call completed without an exception. The HTTP status code
      // reaches the caller through SetHttpResult above.
      return ActionResultStatus.Successful;
    }
  }
}
