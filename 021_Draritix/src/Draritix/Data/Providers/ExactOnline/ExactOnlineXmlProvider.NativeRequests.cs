/*
 * Runs a caller-supplied native scalar request for this provider and hands the response body back
 * through the request object. It first builds a cache key from the URL, content type, a hash of
 * the payload text and the binary-or-text choice. It then looks in the HTTP memory cache, then the
 * disk cache, and only if both miss does it issue a live GET using cookies taken from the OAuth
 * token. A freshly fetched answer is then offered to the memory and disk caches, each guarded by
 * its settings flag and a Can-store check. A closed provider logs a warning and returns Error,
 * while an open one with no URL throws.
 */
using System.Net;
using System.Text.Json.Nodes;

using Draritix.Basics;
using Draritix.Data.Providers.Http;
using Draritix.Data.Providers.OData;

namespace Draritix.Data.Providers.ExactOnline
{
    public partial class ExactOnlineXmlProvider : XmlProviderFromHttpBase
    {
        /// <summary>
        /// Returns Successful once the body has been handed to nativePlatformRequest.SetResult,
        /// whether it came from a cache or the network. Only the request, parameters, partitionCode
        /// and tableName shape the work; sqlExecutionStep is passed through to cache and HTTP
        /// calls, and fullQualifiedNameOverrule is not read in this method.
        /// </summary>
        public override ActionResultStatus ExecuteNativeRequestScalarResult(GlobalState owner,
                                                                               ExecutionOptions executionOptions,
                                                                               SqlExecutionStep sqlExecutionStep,
                                                                               NativePlatformScalarRequest nativePlatformRequest,
                                                                               string fullQualifiedNameOverrule,
                                                                               ParameterList parameters,
                                                                               string partitionCode,
                                                                               string tableName)
        {
            // Read once so the same worker configuration supplies the memory and disk compression
            // levels and the disk write-error policy below.
            var httpCfg = HttpWorkerConfig;

            // An unopened provider does no cache lookups or network work at all; it falls through
            // to the warning branch at the end.
            if (IsOpened)
            {
                // These four values are copied up front because every later step (cache key, cache
                // lookups, HTTP call, cache storage) reads them; the payload text is used only for
                // the cache key hash in this method.
                var payloadTextSend = nativePlatformRequest.PayloadText;
                var contentTypeSend = nativePlatformRequest.ContentType;
                var urlSend = nativePlatformRequest.Url;
                var blobPreferred = nativePlatformRequest.BlobPreferred;

                // A null or empty URL throws before any cache lookup, so no key containing an
                // empty URL is ever built or stored.
                if (string.IsNullOrEmpty(urlSend))
                {
                    throw new DraritixSystemException(owner,
                                                       executionOptions,
                                                       "itgenexl072",
                                                       "Missing URL for native request.");
                }

                // Holds either a byte[] or a string depending on blobPreferred; it stays null if
                // neither cache hits nor the live branch runs.
                object bodyContent = null;

                // The local copy of the content type is the one interpolated into the cache key,
                // while the HTTP calls use contentTypeSend.
                var localContentTypeSend = contentTypeSend;

                // Example: URL "/api/a", content type "text/xml", blobPreferred false gives
                // "native-/api/a-text/xml-<md5hex>-False"; a null content type leaves an empty
                // segment ("/api/a--"), and a null hash result becomes "empty". Including
                // blobPreferred keeps binary and text answers for the same URL under separate
                // keys.
                var tempHashContentText =
                    $"native-{urlSend}-{localContentTypeSend}-{ComputeMd5Hex(owner, executionOptions, payloadTextSend) ?? "empty"}-{blobPreferred}";

                // The allow/store flags and the memory cache maximum age all come from here, so
                // execution options and IsPublicDataSource decide which of the four cache steps
                // below may run.
                var cacheSettings = httpCfg.GetCacheSettingsFromExecutionOptions(owner, executionOptions, IsPublicDataSource);
                // Filled by whichever cache lookup or HTTP call runs last; the live branch's value
                // is what the store steps rely on.
                ExecutionStatistics executionStatistics = null;

                // Becomes true only after a live fetch, so answers read from a cache are never
                // written back to either cache.
                var cachedContentAvailable = false;
                // Cleared by the first cache hit so later lookups and the live fetch are skipped.
                var retrieveAnswer = true;

                // No object definition or partition key is known for a native request, so the
                // cache calls receive null for both, and the working table name is simply
                // tableName.
                ObjectDefinition objectDefinition = null;
                string pf_VirtualWorkingTableName = tableName;
                string pf_VirtualPartitionKey = null;

                // Memory is checked before disk; a hit here clears retrieveAnswer, which makes the
                // disk condition short-circuit so TryGetHttpFromDiskCache is not even called.
                if (retrieveAnswer &&
                    cacheSettings.AllowRetrieveFromHttpMemoryCache &&
                    HttpWorker.TryGetHttpFromMemoryCache(owner,
                                                         executionOptions,
                                                         sqlExecutionStep,
                                                         this,
                                                         objectDefinition,
                                                         parameters,
                                                         pf_VirtualWorkingTableName,
                                                         pf_VirtualPartitionKey,
                                                         tempHashContentText,
                                                         cacheSettings.RetrieveFromHttpMemoryCacheMaxAgeSec,
                                                         urlSend,
                                                         DataContainerId,
                                                         out var httpResponseCacheObjectFromMemory,
                                                         out executionStatistics))
                {
                    // The cached object is read back in the same form the caller asked for, binary
                    // body when blobPreferred, text body otherwise.
                    if (blobPreferred)
                    {
                        bodyContent = httpResponseCacheObjectFromMemory.GetResponseBinaryBody(owner, executionOptions);
                    }
                    else
                    {
                        bodyContent = httpResponseCacheObjectFromMemory.GetResponseTextBody(owner, executionOptions);
                    }

                    retrieveAnswer = false;
                }

                // The disk lookup receives the whole cacheSettings plus container alias, partition
                // code and table name, unlike the memory lookup, which only gets the maximum age.
                if (retrieveAnswer &&
                    cacheSettings.AllowRetrieveFromDiskCache &&
                    HttpWorker.TryGetHttpFromDiskCache(owner,
                                                       executionOptions,
                                                       sqlExecutionStep,
                                                       this,
                                                       objectDefinition,
                                                       parameters,
                                                       pf_VirtualWorkingTableName,
                                                       pf_VirtualPartitionKey,
                                                       cacheSettings,
                                                       tempHashContentText,
                                                       urlSend,
                                                       DataContainerId,
                                                       DataContainerAlias,
                                                       true,
                                                       partitionCode,
                                                       tableName,
                                                       out var httpResponseCacheObjectFromDisk,
                                                       out executionStatistics))
                {
                    // Same binary-or-text split as the memory hit, so the caller always receives
                    // the type matching blobPreferred.
                    if (blobPreferred)
                    {
                        bodyContent = httpResponseCacheObjectFromDisk.GetResponseBinaryBody(owner, executionOptions);
                    }
                    else
                    {
                        bodyContent = httpResponseCacheObjectFromDisk.GetResponseTextBody(owner, executionOptions);
                    }

                    retrieveAnswer = false;
                }

                // Reached only when neither cache produced an answer, either because it was not
                // allowed or because nothing matched the key.
                if (retrieveAnswer)
                {
                    // Converts seconds to milliseconds, e.g. TimeoutSec 30 gives 30000; with no
                    // TimeoutSec the value stays null and is passed on as null to the HTTP call.
                    int? tpTimeoutMillis =
                        (executionOptions.TimeoutSec.HasValue)
                            ? executionOptions.TimeoutSec * 1000
                            : null;

                    // Stays null unless the token carries a "cookies" entry that is actually a
                    // CookieContainer; the "as" cast turns any other type into null.
                    CookieContainer cookies = null;

                    // The token is fetched here only for its AdditionalData; this method does not
                    // add the token to any header itself.
                    var token = GetOAuthToken(owner, executionOptions);

                    if (token?.AdditionalData != null &&
                        token.AdditionalData.TryGetValue("cookies", out var cookiesOut))
                    {
                        cookies = cookiesOut as CookieContainer;
                    }

                    GetRemoteCorrelationIds(owner, executionOptions, httpHeaders: null);

                    // The binary path uses GetBytes and the text path uses Get, so the object
                    // stored in bodyContent matches the type the cache-hit branches produce.
                    if (blobPreferred)
                    {
                        bodyContent = GetBytes(owner,
                                               executionOptions,
                                               sqlExecutionStep,
                                               urlSend,
                                               parameters,
                                               out executionStatistics,
                                               contentTypeSend,
                                               null,
                                               tpTimeoutMillis,
                                               false,
                                               cookies);
                    }
                    else
                    {
                        // The null argument after the URL and the discarded out value are
                        // positional parameters of Get; only the body and the execution statistics
                        // are kept.
                        bodyContent = Get(owner,
                                          executionOptions,
                                          sqlExecutionStep,
                                          urlSend,
                                          null,
                                          parameters,
                                          out executionStatistics,
                                          out _,
                                          contentTypeSend,
                                          timeoutMs: tpTimeoutMillis,
                                          cookies: cookies);
                    }

                    // Setting this flag is what routes the fresh answer into the storage steps
                    // below.
                    cachedContentAvailable = true;
                }

                // Skipped entirely after a cache hit, so no statistics check and no cache writes
                // happen for answers that came from a cache.
                if (cachedContentAvailable)
                {
                    // Both cache objects are built from the statistics' headers, return URL,
                    // content type and status code, so a live fetch without statistics throws here
                    // instead of failing inside those constructors.
                    if (executionStatistics == null)
                    {
                        throw new DraritixSystemException(owner,
                                                           executionOptions,
                                                           "itgenexl350",
                                                           "Execution statistics missing.");
                    }

                    // CanStoreAnswerInHttpMemoryCache gets the body and statistics, so the
                    // decision can depend on the response, not just the settings flag.
                    if (cachedContentAvailable &&
                        cacheSettings.StoreAnswerInHttpMemoryCache &&
                        CanStoreAnswerInHttpMemoryCache(owner, executionOptions, sqlExecutionStep, bodyContent, executionStatistics))
                    {
                        // Recorded with method "GET" and the same tempHashContentText that the
                        // memory lookup uses, so a later identical request can find it.
                        HttpResponseCacheObject httpResponseCacheObject;

                        if (blobPreferred)
                        {
                            // The "as byte[]" cast matches what GetBytes produced on the blob
                            // path; the memory cache compression level is taken from the worker
                            // configuration.
                            httpResponseCacheObject = new HttpResponseCacheObject(owner,
                                                                                  executionOptions,
                                                                                  bodyContent as byte[],
                                                                                  executionStatistics.Headers,
                                                                                  executionStatistics.ReturnUrl,
                                                                                  "GET",
                                                                                  null,
                                                                                  httpCfg.HttpMemoryCacheCompressionLevel,
                                                                                  tempHashContentText,
                                                                                  DataContainerId,
                                                                                  GetUserLogOnCode(owner, executionOptions),
                                                                                  executionStatistics.ResponseContentType,
                                                                                  executionStatistics.ResponseStatusCode,
                                                                                  partitionCode,
                                                                                  tableName,
                                                                                  executionStatistics);
                        }
                        else
                        {
                            // Text variant of the same entry; the user logon code, container id,
                            // partition code and table name are stored alongside the body.
                            httpResponseCacheObject = new HttpResponseCacheObject(owner,
                                                                                  executionOptions,
                                                                                  bodyContent as string,
                                                                                  executionStatistics.Headers,
                                                                                  executionStatistics.ReturnUrl,
                                                                                  "GET",
                                                                                  null,
                                                                                  httpCfg.HttpMemoryCacheCompressionLevel,
                                                                                  tempHashContentText,
                                                                                  DataContainerId,
                                                                                  GetUserLogOnCode(owner, executionOptions),
                                                                                  executionStatistics.ResponseContentType,
                                                                                  executionStatistics.ResponseStatusCode,
                                                                                  partitionCode,
                                                                                  tableName,
                                                                                  executionStatistics);
                        }

                        // Runs before the disk step, so a fresh answer may end up in both caches,
                        // each under its own settings flag and Can-store check.
                        HttpWorker.MemorizeInHttpMemoryCache(owner, executionOptions, sqlExecutionStep, this, httpResponseCacheObject, DataContainerId);
                    }

                    // Evaluated independently of the memory step, so a disk write can happen even
                    // when memory storage was refused.
                    if (cachedContentAvailable &&
                        cacheSettings.StoreAnswerInDiskCache &&
                        CanStoreAnswerInHttpDiskCache(owner, executionOptions, sqlExecutionStep, bodyContent, executionStatistics))
                    {
                        // A separate object is built for disk because it uses
                        // HttpDiskCacheCompressionLevel rather than the memory level.
                        HttpResponseCacheObject httpResponseCacheObject;

                        if (blobPreferred)
                        {
                            // Binary body for disk storage, otherwise identical in key, headers
                            // and metadata to the memory entry.
                            httpResponseCacheObject = new HttpResponseCacheObject(owner,
                                                                                  executionOptions,
                                                                                  bodyContent as byte[],
                                                                                  executionStatistics.Headers,
                                                                                  executionStatistics.ReturnUrl,
                                                                                  "GET",
                                                                                  null,
                                                                                  httpCfg.HttpDiskCacheCompressionLevel,
                                                                                  tempHashContentText,
                                                                                  DataContainerId,
                                                                                  GetUserLogOnCode(owner, executionOptions),
                                                                                  executionStatistics.ResponseContentType,
                                                                                  executionStatistics.ResponseStatusCode,
                                                                                  partitionCode,
                                                                                  tableName,
                                                                                  executionStatistics);
                        }
                        else
                        {
                            // Text body for disk storage, built with the same key as the disk
                            // lookup above.
                            httpResponseCacheObject = new HttpResponseCacheObject(owner,
                                                                                  executionOptions,
                                                                                  bodyContent as string,
                                                                                  executionStatistics.Headers,
                                                                                  executionStatistics.ReturnUrl,
                                                                                  "GET",
                                                                                  null,
                                                                                  httpCfg.HttpDiskCacheCompressionLevel,
                                                                                  tempHashContentText,
                                                                                  DataContainerId,
                                                                                  GetUserLogOnCode(owner, executionOptions),
                                                                                  executionStatistics.ResponseContentType,
                                                                                  executionStatistics.ResponseStatusCode,
                                                                                  partitionCode,
                                                                                  tableName,
                                                                                  executionStatistics);
                        }

                        // Whether a failed disk write is ignored comes from
                        // HttpWorkerConfig.HttpDiskCacheIgnoreWriteErrors in the worker config.
                        HttpWorker.MemorizeInHttpDiskCache(owner,
                                                           executionOptions,
                                                           sqlExecutionStep,
                                                           this,
                                                           cacheSettings,
                                                           httpResponseCacheObject,
                                                           Name,
                                                           DataContainerId,
                                                           DataContainerAlias,
                                                           httpCfg.HttpDiskCacheIgnoreWriteErrors,
                                                           true,
                                                           partitionCode,
                                                           objectDefinition,
                                                           tableName);
                    }
                }

                // The result is set with whatever bodyContent holds at this point, from the memory
                // cache, the disk cache or the live fetch.
                nativePlatformRequest.SetResult(owner, executionOptions, bodyContent);

                // Successful is returned once SetResult has been called; failures before this
                // point surface as exceptions, not as an Error status.
                return ActionResultStatus.Successful;
            }
            else
            {
                // Unlike the missing-URL case, a closed provider does not throw; it logs a warning
                // and reports Error to the caller.
                DraritixTrace.WriteLine(owner, executionOptions, $"Execute native scalar request not possible since provider not open.", "itgenexl193", LoggingLevel.Warning);

                return ActionResultStatus.Error;
            }
        }
    }
}
