using System;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Net.Sockets;
using Draritix.Basics;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using NJsonSchema;

namespace Draritix.Data.Providers.Http;

/// <summary>
/// Worker to get and store HTTP caching.
/// </summary>
public static partial class HttpWorker
{
    /// <summary>
    /// Try retrieve previously cached results from memory.
    /// </summary>
    /// <param name="owner">Counters, connections, etc.</param>
    /// <param name="executionOptions">Execution options.</param>
    /// <param name="sqlExecutionStep">SQL execution step for statistics or <c>null</c>.</param>
    /// <param name="self">Data provider invoking getting.</param>
    /// <param name="httpFetchAndCacheStatistics">Statistics HTTP fetch and caching.</param>
    /// <param name="objectDefinition">Object definition description to write (enhanced) session history.</param>
    /// <param name="parameters">Named parameterList.</param>
    /// <param name="callSafeNameOverrule">Overrule call safe name (optional).</param>
    /// <param name="publicQueryParameters">Public query parameters.</param>
    /// <param name="resultCacheId">Identifier to cache the results of the function execution; should be unique per distinct result shape.</param>
    /// <param name="maxAgeSec">Maximum age in seconds. Use <c>null</c> to ignore duration stamp.</param>
    /// <param name="expectedUrl">Optional expected URL for verification.</param>
    /// <param name="dataContainerId">Container like account, collection, company, partition or other container.</param>
    /// <param name="httpResponseCacheObject">Cached HTTP response.</param>
    /// <param name="executionStatistics">Execution statistics for the run.</param>
    /// <returns><c>True</c> if cached results should be returned, <c>false</c> otherwise.</returns>
    public static bool TryGetHttpFromMemoryCache(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, IDataProvider self, HttpFetchAndCacheStatistics httpFetchAndCacheStatistics, ObjectDefinition objectDefinition, ParameterList parameters, string callSafeNameOverrule, string publicQueryParameters, string resultCacheId, int? maxAgeSec, string expectedUrl, string dataContainerId,
      [NotNullWhen(true)] out HttpResponseCacheObject httpResponseCacheObject, 
      [NotNullWhen(true)] out ExecutionStatistics executionStatistics
      )
    {
      try
      {
        // The start is taken before the lookup, so the measured fetch time includes the dictionary
        // lookup and all the validation checks.
        var timeStart = DateTime.UtcNow;
            
        if (httpFetchAndCacheStatistics.HttpMemoryResponseCache != null &&
            httpFetchAndCacheStatistics.HttpMemoryResponseCache.TryGetValue(resultCacheId, out httpResponseCacheObject))
            {
              // A null maximum age accepts an entry of any age. Otherwise the creation stamp of
              // the entry must pass the age check.
              if (!maxAgeSec.HasValue ||
                    DataUtility.AcceptableAgeUtc(owner, executionOptions, httpResponseCacheObject.CreationDateUtc, maxAgeSec))
              {
                if (expectedUrl != null)
                {
                  // A null value stored under the key is logged as unsupported format. It is
                  // counted with the first flag set, while the other rejections below set the
                  // second flag for incorrect contents.
                  if (httpResponseCacheObject == null)
                  {
                    DraritixTrace.WriteLine(owner, executionOptions, "Found payload in unsupported HTTP disk cache format in memory.", "itgengpr124", LoggingLevel.Warning);

                    // The out value is set to null on every rejection, so callers never see a
                    // rejected entry.
                    httpResponseCacheObject = null;

                    httpFetchAndCacheStatistics.IncrementHttpMemoryCacheMisses(owner, executionOptions, true, false, self.Name);
                     
                    executionStatistics = null;
                    return false;
                  }

                  // The string inequality operator compares ordinally and is case-sensitive, so a
                  // URL that differs only in case is rejected.
                  if (httpResponseCacheObject.Url != expectedUrl)
                  {
                    DraritixTrace.WriteLine(owner, executionOptions, $"Ignore HTTP memory cache due to incorrect contents. Expected URL '{expectedUrl}', in file '{httpResponseCacheObject.Url}'.", "itgengpr125", LoggingLevel.Warning);

                    httpResponseCacheObject = null;
                        
                    httpFetchAndCacheStatistics.IncrementHttpMemoryCacheMisses(owner, executionOptions, false, true, self.Name);

                    executionStatistics = null;
                    return false;
                  }
                }

                // The data container check runs only when an ID is given. A null or empty ID
                // accepts an entry from any container.
                if (!string.IsNullOrEmpty(dataContainerId) && httpResponseCacheObject.DataContainerId != dataContainerId)
                {
                  DraritixTrace.WriteLine(owner, executionOptions, $"Ignore HTTP memory cache due to incorrect contents. Expected data container ID '{dataContainerId}', in file '{httpResponseCacheObject.DataContainerId}'. URL: {expectedUrl}", "itgengpr126", LoggingLevel.Warning);

                  httpResponseCacheObject = null;
                        
                  httpFetchAndCacheStatistics.IncrementHttpMemoryCacheMisses(owner, executionOptions, false, true, self.Name);

                  executionStatistics = null;
                  return false;
                }

                // The log-on code is asked from the provider on each call, so a change of user is
                // reflected without clearing the cache.
                var userLogOnCode = self.GetUserLogOnCode(owner, executionOptions);

                // As with the container, an empty or null log-on code skips the user check. This
                // check is done so that a response cached for another logged-on user is not
                // reused.
                if (!string.IsNullOrEmpty(userLogOnCode) && httpResponseCacheObject.LogOnCode != userLogOnCode)
                {
                  DraritixTrace.WriteLine(owner, executionOptions, $"Ignore HTTP memory cache due to incorrect contents. Expected user log on code '{userLogOnCode}', in file '{httpResponseCacheObject.LogOnCode}'. URL: {expectedUrl}", "itgengpr127", LoggingLevel.Warning);

                  httpResponseCacheObject = null;
                        
                  httpFetchAndCacheStatistics.IncrementHttpMemoryCacheMisses(owner, executionOptions, false, true, self.Name);

                  executionStatistics = null;
                  return false;
                }

                var timeAfterIo = DateTime.UtcNow;

                if (IsValidContents(owner, executionOptions, httpResponseCacheObject))
                {
                  // The session size is the binary length plus the text length. For example, 0
                  // binary bytes and 2048 text bytes give 2048.
                  var responseBinaryBodyLength = httpResponseCacheObject.ResponseBinaryBodyLength + httpResponseCacheObject.ResponseTextBodyLength;
                  
                  // The measured time runs from before the lookup and the checks. The internal
                  // time runs only from after them. For example, 3 ms of checks followed by 1 ms
                  // here gives about 4 ms measured and 1 ms internal.
                  var measuredInternalTotalFetchTimeMs = (DateTime.UtcNow - timeStart).TotalMilliseconds;
                  var internalTotalFetchTimeMs = (DateTime.UtcNow - timeAfterIo).TotalMilliseconds;
                  // No HTTP call happens on a memory hit, so the time before and after HTTP is
                  // zero.
                  var internalBeforeHttpTimeMs = 0d;
                  var internalAfterHttpTimeMs = 0d;
                  
                  executionStatistics =
                    new ExecutionStatistics(
                      httpResponseCacheObject.Url,
                      httpResponseCacheObject.ResponseHeaders,
                      true,
                      false,
                      resultCacheId,
                      httpResponseCacheObject.ResponseTextBodyLength,
                      httpResponseCacheObject.ResponseContentType,
                      httpResponseCacheObject.ResponseStatusCode,
                      httpResponseCacheObject.CreationDateUtc,
                      httpResponseCacheObject.RemoteCorrelationIds,
                      null);
                  
                  var loggedSessionIO =
                    self.RegisterSessionIO(
                      owner,
                      executionOptions,
                      sqlExecutionStep,
                      "READ",
                      timeStart,
                      measuredInternalTotalFetchTimeMs,
                      internalTotalFetchTimeMs,
                      internalBeforeHttpTimeMs,
                      internalAfterHttpTimeMs,
                      true,
                      expectedUrl,
                      null,
                      null,
                      httpResponseCacheObject.PartitionCode,
                      responseBinaryBodyLength,
                      0L,
                      0,
                      0L,
                      objectDefinition,
                      executionOptions.GetOrAddConcurrentActions(),
                      callSafeNameOverrule,
                      null,
                      null,
                      null,
                      null,
                      parameters,
                      publicQueryParameters,
                      executionStatistics,
                      true, false, false,
                      resultCacheId,
                      httpResponseCacheObject.IsSharedEnvironment,
                      httpResponseCacheObject.IsInternalOnly
                    );

                  // The creation stamp is copied onto the session record, so the session history
                  // shows the age of the reused data and not the time it was read.
                  loggedSessionIO.CachedDataCreationDateUtc = httpResponseCacheObject.CreationDateUtc;
                  executionStatistics.LoggedSessionIO = loggedSessionIO;
            
                  // The cache ID is cut to 100 characters with an ellipsis to keep the trace line
                  // short.
                  DraritixTrace.WriteLine(
                    owner,
                    executionOptions,
                    $"Found results already in HTTP memory cache as ID '{resultCacheId.CutOutWithEllipsis(100)}', {httpResponseCacheObject.HitsPerHour:N0} hits/hour (created {httpResponseCacheObject.CreationDateUtc} UTC, maximum age {maxAgeSec:N0} sec).",
                    "itgengpr128",
                    LoggingLevel.Debug,
                    null,
                    null,
                    measuredInternalTotalFetchTimeMs,
                    responseBinaryBodyLength,
                    null,
                    null,
                    null,
                    httpResponseCacheObject.PartitionCode,
                    null,
                    null,
                    httpFetchAndCacheStatistics.GetHttpMemoryCacheHits(owner, executionOptions),
                    httpFetchAndCacheStatistics.GetHttpMemoryCacheMisses(owner, executionOptions),
                    httpFetchAndCacheStatistics.GetHttpMemoryCacheIncorrectContentHits(owner, executionOptions),
                    httpFetchAndCacheStatistics.GetHttpMemoryCacheUnsupportedFormatHits(owner, executionOptions));
                  
                  // The hit is registered after the trace line, so the hit, miss and
                  // incorrect-content counters in that log entry show the state before this hit is
                  // counted.
                  httpResponseCacheObject.RegisterHit(owner, executionOptions);
                  httpFetchAndCacheStatistics.IncrementHttpMemoryCacheHits(owner, executionOptions, self.Name);
                
                  // The SQL execution step is optional, so the API call is counted there only when
                  // a step is given.
                  sqlExecutionStep?.IncrementApiCallsMemoryCache(owner, executionOptions);
                      
                  return true;
                }

                executionStatistics = null;
                return false;
              }
                
              // This is reached only when a maximum age was given and the entry is older than it.
              // The entry is rejected as a plain miss, not as incorrect contents.
              DraritixTrace.WriteLine(owner, executionOptions, $"Found too old results in HTTP memory cache as ID '{resultCacheId.CutOutWithEllipsis(100)}' (created {httpResponseCacheObject.CreationDateUtc} UTC, maximum age {maxAgeSec:N0} sec).", "itgengpr129", LoggingLevel.Debug);

              httpResponseCacheObject = null;

              httpFetchAndCacheStatistics.IncrementHttpMemoryCacheMisses(owner, executionOptions, false, false, self.Name);
                    
              executionStatistics = null;
              return false;
            }

        // No memory cache exists or the key is absent. Both count as a plain miss with neither
        // flag set.
        httpFetchAndCacheStatistics.IncrementHttpMemoryCacheMisses(owner, executionOptions, false, false, self.Name);

        httpResponseCacheObject = null;
        executionStatistics = null;
        return false;
      }
      catch (Exception e)
      {
        // The cache ID, the maximum age and the expected URL are attached to the exception data.
        // The bare throw that follows keeps the original stack trace.
        e.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-get-http-memory-cache-id", resultCacheId, false);
        e.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-get-http-memory-cache-max-age-sec", maxAgeSec, false);
        e.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-get-http-memory-cache-expected-url", expectedUrl, false);

        throw;
      }
    }

    /// <summary>
    /// Try retrieve previously cached results from disk.
    /// </summary>
    /// <param name="owner">Counters, connections, etc.</param>
    /// <param name="executionOptions">Execution options.</param>
    /// <param name="sqlExecutionStep">SQL execution step for statistics or <c>null</c>.</param>
    /// <param name="self">HTTP data provider.</param>
    /// <param name="objectDefinition">Object definition description to write (enhanced) session history.</param>
    /// <param name="parameters">Named parameterList.</param>
    /// <param name="callSafeNameOverrule">Overrule call safe name (optional).</param>
    /// <param name="publicQueryParameters">Public query parameters.</param>
    /// <param name="cacheSettings">Settings with maximum age and cache only flag.</param>
    /// <param name="cacheId">Identifier to cache the results of the function execution; should be unique per distinct result shape. Use <c>null</c>/<c>String.empty</c> to skip caching.</param>
    /// <param name="diskCacheFilePath">Path to look for cache entries; use <c>null</c>, <c>String.empty</c> or <c>NULL</c> to skip disc cache.</param>
    /// <param name="expectedUrl">Optional expected URL for verification.</param>
    /// <param name="dataContainerId">Container like account, collection, company, partition or other container.</param>
    /// <param name="dataContainerAlias">Container alias like account, collection, company, partition or other container.</param>
    /// <param name="expectPreamble">Wheter or not to expect the preamble in the first lines of the file.</param>
    /// <param name="partitionCode">Hopefully used to validate there is no data mixing.</param>
    /// <param name="tableName">Name of the table to cache.</param>
    /// <param name="httpResponseCacheObject">Cached HTTP response.</param>
    /// <param name="executionStatistics">Execution statistics for the run.</param>
    /// <returns><c>True</c> if cached results should be returned, <c>false</c> otherwise.</returns>
    public static bool TryGetHttpFromDiskCacheFromFile(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, IHttpBasedProvider self, ObjectDefinition objectDefinition, ParameterList parameters, string callSafeNameOverrule, string publicQueryParameters, CacheSettings cacheSettings, string cacheId, string diskCacheFilePath, string expectedUrl, string dataContainerId, string dataContainerAlias, bool expectPreamble, string partitionCode, string tableName,
      [NotNullWhen(true)] out HttpResponseCacheObject httpResponseCacheObject, 
      [NotNullWhen(true)] out ExecutionStatistics executionStatistics
      )
    {
      // These provider settings are read here so that the overload taking a plain data provider
      // can receive them as explicit arguments.
      var httpWorkerConfig = self.HttpWorkerConfig;
     
      var httpFetchAndCacheStatistics = self.HttpFetchAndCacheStatistics;

      // The provider decides whether a cache file is removed when the configured RSA key is
      // invalid.
      var removeFileOnCryptographicException = self.RemoveFileOnCryptographicException;

      var userLogOnCode = self.GetUserLogOnCode(owner, executionOptions);

      // No custom RSA key or key label is passed, so the disk lookup uses only the provider's own
      // settings.
      return
        TryGetHttpFromDiskCacheFromFileOnDataProvider(
          owner,
          executionOptions,
          sqlExecutionStep,
          self,
          httpWorkerConfig,
          httpFetchAndCacheStatistics,
          objectDefinition,
          parameters,
          callSafeNameOverrule,
          publicQueryParameters,
          cacheSettings,
          cacheId,
          diskCacheFilePath,
          expectedUrl,
          dataContainerId,
          dataContainerAlias,
          expectPreamble,
          partitionCode,
          tableName,
          removeFileOnCryptographicException,
          null,
          null,
          out httpResponseCacheObject,
          out executionStatistics
          );
    }

    /// <summary>
    /// Try retrieve previously cached results from disk.
    /// </summary>
    /// <param name="owner">Counters, connections, etc.</param>
    /// <param name="executionOptions">Execution options.</param>
    /// <param name="sqlExecutionStep">SQL execution step for statistics or null.</param>
    /// <param name="self">Data provider supporting HTTP disk caching.</param>
    /// <param name="config">HTTP worker configuration.</param>
    /// <param name="httpFetchAndCacheStatistics">Statistics HTTP fetch and caching.</param>
    /// <param name="objectDefinition">Object definition description to write (enhanced) session history.</param>
    /// <param name="parameters">Named parameterList.</param>
    /// <param name="callSafeNameOverrule">Overrule call safe name (optional).</param>
    /// <param name="publicQueryParameters">Public query parameters.</param>
    /// <param name="cacheSettings">Caching settings.</param>
    /// <param name="cacheId">Identifier to cache the results of the function execution; should be unique per distinct result shape. Use <c>null</c>/<c>String.empty</c> to skip caching.</param>
    /// <param name="diskCacheFilePath">Path to look for cache entries; use <c>null</c>, <c>String.empty</c> or <c>NULL</c> to skip disc cache.</param>
    /// <param name="expectedUrl">Optional expected URL for verification.</param>
    /// <param name="dataContainerId">Container like account, collection, company, partition or other container.</param>
    /// <param name="dataContainerAlias">Container alias like account, collection, company, partition or other container.</param>
    /// <param name="expectPreamble">Whether or not to expect the preamble in the first lines of the file.</param>
    /// <param name="partitionCode">Hopefully used to validate there is no data mixing.</param>
    /// <param name="tableName">Name of the table to cache.</param>
    /// <param name="removeFileOnCryptographicException">Whether to remove the file when the configured RSA key is invalid.</param>
    /// <param name="customRsaKeyToExtractPrivateFrom">Optional RSA public/private key material for cache decryption.</param>
    /// <param name="customRsaKeyLabel">Optional RSA key label.</param>
    /// <param name="httpResponseCacheObject">Cached HTTP response.</param>
    /// <param name="executionStatistics">Execution statistics for the run.</param>
    /// <returns><c>True</c> if cached results should be returned, <c>false</c> otherwise.</returns>
    public static bool TryGetHttpFromDiskCacheFromFileOnDataProvider(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, IDataProvider self, HttpWorkerConfig config, HttpFetchAndCacheStatistics httpFetchAndCacheStatistics, ObjectDefinition objectDefinition, ParameterList parameters, string callSafeNameOverrule, string publicQueryParameters, CacheSettings cacheSettings, string cacheId, string diskCacheFilePath, string expectedUrl, string dataContainerId, string dataContainerAlias, bool expectPreamble, string partitionCode, string tableName, bool removeFileOnCryptographicException, byte[] customRsaKeyToExtractPrivateFrom, string customRsaKeyLabel,
      [NotNullWhen(true)] out HttpResponseCacheObject httpResponseCacheObject,
      [NotNullWhen(true)] out ExecutionStatistics executionStatistics
      )
    {
      // This passes false where the stream variant passes true, and the stream output is
      // discarded.
      return
        TryGetHttpFromDiskCacheFromFileOnDataProviderCore(
          owner,
          executionOptions,
          sqlExecutionStep,
          self,
          config,
          httpFetchAndCacheStatistics,
          objectDefinition,
          parameters,
          callSafeNameOverrule,
          publicQueryParameters,
          cacheSettings,
          cacheId,
          diskCacheFilePath,
          expectedUrl,
          dataContainerId,
          dataContainerAlias,
          expectPreamble,
          partitionCode,
          tableName,
          removeFileOnCryptographicException,
          customRsaKeyToExtractPrivateFrom,
          customRsaKeyLabel,
          false,
          out httpResponseCacheObject,
          out executionStatistics,
          out _);
    }

    /// <summary>
    /// Try retrieve previously cached results from disk as a stream.
    /// </summary>
    /// <param name="owner">Counters, connections, etc.</param>
    /// <param name="executionOptions">Execution options.</param>
    /// <param name="sqlExecutionStep">SQL execution step for statistics or null.</param>
    /// <param name="self">HTTP data provider.</param>
    /// <param name="objectDefinition">Object definition description to write (enhanced) session history.</param>
    /// <param name="parameters">Named parameterList.</param>
    /// <param name="callSafeNameOverrule">Overrule call safe name (optional).</param>
    /// <param name="publicQueryParameters">Public query parameters.</param>
    /// <param name="cacheSettings">Caching settings.</param>
    /// <param name="cacheId">Identifier to cache the results of the function execution; should be unique per distinct result shape. Use <c>null</c>/<c>empty</c> to skip caching.</param>
    /// <param name="diskCacheFilePath">Path to look for cache entries; use <c>null</c>, <c>empty</c> or <c>NULL</c> to skip disc cache.</param>
    /// <param name="dataContainerId">Container like account, collection, company, partition or other container.</param>
    /// <param name="dataContainerAlias">Container alias like account, collection, company, partition or other container.</param>
    /// <param name="partitionCode">Hopefully used to validate there is no data mixing.</param>
    /// <param name="tableName">Name of the table to cache.</param>
    /// <param name="httpResponseCacheObject">Cached HTTP response metadata.</param>
    /// <param name="executionStatistics">Execution statistics for the run.</param>
    /// <param name="responseBodyStream">Response body stream from disk cache.</param>
    /// <returns><c>True</c> if cached results should be returned, <c>false</c> otherwise.</returns>
    public static bool TryGetHttpFromDiskCacheFromFileAsStream(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, IHttpBasedProvider self, ObjectDefinition objectDefinition, ParameterList parameters, string callSafeNameOverrule, string publicQueryParameters, CacheSettings cacheSettings, string cacheId, string diskCacheFilePath, string dataContainerId, string dataContainerAlias, string partitionCode, string tableName,
      [NotNullWhen(true)] out HttpResponseCacheObject httpResponseCacheObject,
      [NotNullWhen(true)] out ExecutionStatistics executionStatistics,
      [NotNullWhen(true)] out Stream responseBodyStream
      )
    {
      // The stream is held in a local variable until success is certain, so the finally block can
      // dispose it on any failure path.
      Stream responseBodyStreamFromCache = null;

      try
      {
        // No expected URL is passed, so the URL check in the core is not done for the stream
        // variant. No preamble is expected and no custom RSA key is used. The true argument
        // requests the body as a stream.
        if (TryGetHttpFromDiskCacheFromFileOnDataProviderCore(
              owner,
              executionOptions,
              sqlExecutionStep,
              self,
              self.HttpWorkerConfig,
              self.HttpFetchAndCacheStatistics,
              objectDefinition,
              parameters,
              callSafeNameOverrule,
              publicQueryParameters,
              cacheSettings,
              cacheId,
              diskCacheFilePath,
              null,
              dataContainerId,
              dataContainerAlias,
              false,
              partitionCode,
              tableName,
              self.RemoveFileOnCryptographicException,
              null,
              null,
              true,
              out httpResponseCacheObject,
              out executionStatistics,
              out responseBodyStreamFromCache) && responseBodyStreamFromCache != null)
        {
          responseBodyStream = responseBodyStreamFromCache;
          // Clearing the local hands ownership of the stream to the caller, so the finally block
          // does not dispose a stream that is being returned.
          responseBodyStreamFromCache = null;

          return true;
        }

        // The outputs are cleared even if the core had set them, so a caller never gets cache
        // metadata without a body stream. A true result with a null stream is treated as a miss.
        httpResponseCacheObject = null;
        executionStatistics = null;
        responseBodyStream = null;
        return false;
      }
      finally
      {
        // This disposes the stream on every path where it was not handed out: when the core
        // returns false, when it throws, or when it returns true without a stream.
        responseBodyStreamFromCache?.Dispose();
      }
    }
  }
