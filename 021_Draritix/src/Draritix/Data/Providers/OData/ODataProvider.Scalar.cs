/*
 * Answers single-value requests for an OData-backed provider in two ways. ExecuteScalar maps a
 * fixed set of action names to one value, mostly a field of freshly fetched user information, plus
 * the data container id and database version. ExecuteNativeRequestScalarResult runs a raw HTTP
 * request described by a NativePlatformScalarRequest: it builds a cache key, tries the memory
 * cache and then the disk cache, and otherwise fetches live, using Get or GetBytes for GET and
 * HttpWorker.Post or PostReturningBytes for any other method. Fresh answers are stored in both
 * caches when allowed, and the payload and status code travel back to the caller through
 * SetHttpResult. Both methods need IsOpened to be true; otherwise they write a trace line and
 * report Failed.
 */
using System;
using System.Collections.Generic;
using System.Dynamic;
using System.Linq;
using System.Text;

using Draritix.Basics;
using Draritix.Data.Providers.Http;

namespace Draritix.Data.Providers.OData;

public abstract partial class ODataProvider
{
    /// <summary>
    /// Returns a status plus value: Ok with a non-empty value, Empty when the value is missing or
    /// the action is not recognised, and Failed only when the provider is not open. Action names
    /// are matched exactly and case-sensitively by the string switch, so "getcurrentuserfullname"
    /// falls through to the default branch. A null action also lands in the default branch and
    /// yields Empty. Besides owner and executionOptions, only parameters is read, and only when an
    /// exception is being annotated.
    /// </summary>
    public override (ActionResultStatus ActionResultStatus, Object ReturnValue) ExecuteScalar(
            GlobalState owner,
            ExecutionOptions executionOptions,
            SqlExecutionStep sqlExecutionStep,
            String action,
            ParameterList parameters,
            String callSafeNameOverrule = null)
    {
        // The whole body sits inside the try so that any exception, including one raised while
        // fetching user information or the database version, gets the action and parameters
        // attached before it propagates.
        try
        {
            // When the provider is closed, no action is attempted, not even the ones that read
            // only local state such as DataContainerId. Control skips to the trace-and-Failed path
            // below.
            if (IsOpened)
            {
                switch (action)
                {
                    // Each user-related case calls GetUserInformation on its own. Asking for the
                    // logon code and then the full name therefore makes two separate lookups, and
                    // nothing is kept between calls here. The null-conditional access turns a null
                    // user record into Empty instead of a NullReferenceException.
                    case "GetCurrentUserLogonCode":
                        {
                            UserInformation userInformation = GetUserInformation(owner, executionOptions);

                            // Null and "" both count as missing. A user whose LogOnCode is ""
                            // yields (Empty, null), not (Ok, "").
                            return string.IsNullOrEmpty(userInformation?.LogOnCode)
                                ? (ActionResultStatus.Empty, null)
                                : (ActionResultStatus.Ok, userInformation?.LogOnCode);
                        }
                    case "GetCurrentUserFullName":
                        {
                            UserInformation userInformation = GetUserInformation(owner, executionOptions);

                            // Same shape as the logon code case: Empty for a null user or a null
                            // or empty FullName, otherwise Ok with the name exactly as stored.
                            return string.IsNullOrEmpty(userInformation?.FullName)
                                ? (ActionResultStatus.Empty, null)
                                : (ActionResultStatus.Ok, userInformation?.FullName);
                        }
                    case "GetCurrentUserEmailAddress":
                        {
                            UserInformation userInformation = GetUserInformation(owner, executionOptions);

                            return string.IsNullOrEmpty(userInformation?.EmailAddress)
                                ? (ActionResultStatus.Empty, null)
                                : (ActionResultStatus.Ok, userInformation?.EmailAddress);
                        }
                    case "GetCurrentUserPhoneNumber":
                        {
                            UserInformation userInformation = GetUserInformation(owner, executionOptions);

                            return string.IsNullOrEmpty(userInformation?.PhoneNumber)
                                ? (ActionResultStatus.Empty, null)
                                : (ActionResultStatus.Ok, userInformation?.PhoneNumber);
                        }
                    // Company fields come from the same per-user information record, so the
                    // company reported is the one attached to the current user and not a
                    // provider-level setting.
                    case "GetCurrentCompanyId":
                        {
                            UserInformation userInformation = GetUserInformation(owner, executionOptions);

                            return string.IsNullOrEmpty(userInformation?.CompanyId)
                                ? (ActionResultStatus.Empty, null)
                                : (ActionResultStatus.Ok, userInformation?.CompanyId);
                        }
                    case "GetCurrentCompanyName":
                        {
                            UserInformation userInformation = GetUserInformation(owner, executionOptions);

                            return string.IsNullOrEmpty(userInformation?.CompanyName)
                                ? (ActionResultStatus.Empty, null)
                                : (ActionResultStatus.Ok, userInformation?.CompanyName);
                        }
                    case "GetCurrentUserMobileNumber":
                        {
                            UserInformation userInformation = GetUserInformation(owner, executionOptions);

                            return string.IsNullOrEmpty(userInformation?.MobileNumber)
                                ? (ActionResultStatus.Empty, null)
                                : (ActionResultStatus.Ok, userInformation?.MobileNumber);
                        }
                    // The contact and social-profile cases that follow all use the identical
                    // null-or-empty test, so whitespace-only values such as " " count as present
                    // and are returned with Ok.
                    case "GetCurrentUserTwitter":
                        {
                            UserInformation userInformation = GetUserInformation(owner, executionOptions);

                            return string.IsNullOrEmpty(userInformation?.Twitter)
                                ? (ActionResultStatus.Empty, null)
                                : (ActionResultStatus.Ok, userInformation?.Twitter);
                        }
                    case "GetCurrentUserLinkedIn":
                        {
                            UserInformation userInformation = GetUserInformation(owner, executionOptions);

                            return string.IsNullOrEmpty(userInformation?.LinkedIn)
                                ? (ActionResultStatus.Empty, null)
                                : (ActionResultStatus.Ok, userInformation?.LinkedIn);
                        }
                    case "GetCurrentUserWebSite":
                        {
                            UserInformation userInformation = GetUserInformation(owner, executionOptions);

                            return string.IsNullOrEmpty(userInformation?.WebSite)
                                ? (ActionResultStatus.Empty, null)
                                : (ActionResultStatus.Ok, userInformation?.WebSite);
                        }
                    case "GetCurrentUserSkype":
                        {
                            UserInformation userInformation = GetUserInformation(owner, executionOptions);

                            return string.IsNullOrEmpty(userInformation?.Skype)
                                ? (ActionResultStatus.Empty, null)
                                : (ActionResultStatus.Ok, userInformation?.Skype);
                        }
                    // Only the language case changes the value before returning it. It is
                    // lowercased so that callers compare language codes in one form.
                    case "GetCurrentUserLanguage":
                        {
                            UserInformation      userInformation = GetUserInformation(owner, executionOptions);

                            // A null user record or an empty Language gives Empty before any
                            // lowercasing is attempted.
                            if (string.IsNullOrEmpty(userInformation?.Language))
                            {
                                return (ActionResultStatus.Empty, null);
                            }

                            String result = userInformation?.Language;

                            if (!String.IsNullOrEmpty(result))
                            {
                                // ToLower uses the current culture, so "EN-US" becomes "en-us"
                                // under most cultures. A culture with special casing rules for "I"
                                // may produce a different result.
                                result = result.ToLower();
                            }

                            return (ActionResultStatus.Ok, result);
                        }
                    // DataContainerId is provider state rather than user information, so this case
                    // needs no remote lookup. An unset or empty id gives Empty.
                    case "GetDataContainerId":
                        if (string.IsNullOrEmpty(DataContainerId))
                        {
                            return (ActionResultStatus.Empty, null);
                        }

                        return (ActionResultStatus.Ok, DataContainerId);

                    // The version cases always report Ok, whatever value the helper returns,
                    // including null. They do not use the Empty convention of the other cases.
                    case "GetDatabaseVersion":
                        return (ActionResultStatus.Ok, GetDatabaseVersion(owner, executionOptions));

                    case "GetDatabaseVersionNumber":
                        return (ActionResultStatus.Ok, GetDatabaseVersionNumber(owner, executionOptions));

                    // Unknown actions give Empty rather than Failed. A caller cannot tell an
                    // unsupported action apart from a supported one whose value happens to be
                    // missing.
                    default:
                        return (ActionResultStatus.Empty, null);
                }
            }

            // Reached only when IsOpened is false, because every switch branch returns. The code
            // string "itgenoda724" tags this message in the trace output.
            DraritixTrace.WriteLine(
                owner,
                executionOptions,
                "Execute scalar not possible since provider not open.",
                "itgenoda724"
            );

            // Failed is reserved for the closed-provider case. Errors inside an open provider
            // surface as exceptions instead.
            return (ActionResultStatus.Failed, null);
        }
        catch (Exception e)
        {
            // Stores the requested action in the exception's Data dictionary under a fixed key, so
            // handlers further up can see which scalar action failed.
            e
                .Data
                .AddOrKeepUntyped(owner, executionOptions, "draritix-odata-execute-scalar-action", action);

            // The null-conditional keeps a null parameter list from throwing a second exception
            // inside the catch. A null list is recorded as a null value.
            e
                .Data
                .AddOrKeepUntyped(owner, executionOptions, "draritix-odata-execute-scalar-parameters", parameters?.ToString());

            // A bare throw rethrows the same exception with its original stack trace and the added
            // Data entries intact.
            throw;
        }
    }

    /// <summary>
    /// Results are not returned directly. The payload (a String, or a Byte[] when BlobPreferred is
    /// set) and the HTTP status code are delivered through nativePlatformRequest.SetHttpResult, and
    /// the return value is only Ok or Failed. An empty URL or a failing request raises an exception
    /// instead of returning Failed. The request object is modified: a missing HttpMethod is written
    /// back as "GET".
    /// </summary>
    protected override ActionResultStatus ExecuteNativeRequestScalarResult(
            GlobalState                 owner,
            ExecutionOptions            executionOptions,
            SqlExecutionStep            sqlExecutionStep,
            NativePlatformScalarRequest nativePlatformRequest,
            String                      fullQualifiedNameOverrule,
            ParameterList               parameters,
            string?                     partitionCode,
            string?                     tableName
        )
    {
        // The worker configuration is read once into a local. The same instance then supplies the
        // cache settings and the memory and disk compression levels used further down.
        var httpWorkerConfig = HttpWorkerConfig;

        if (IsOpened)
        {
            // Each request field is copied to a local once. Only HttpMethod can be changed later,
            // and that change is written back to the request as well.
            String                 payload             = nativePlatformRequest.PayloadText;
            String                 contentType         = nativePlatformRequest.ContentType;
            String                 url                 = nativePlatformRequest.Url;
            String                 httpMethod          = nativePlatformRequest.HttpMethod;
            Dictionary<string, string>? httpHeaders    = nativePlatformRequest.HttpHeaders;
            // BlobPreferred decides the type of the payload throughout: every cache read, live
            // fetch and cache write below branches on it, choosing binary bodies when true and
            // text bodies when false.
            Boolean   blobPreferred = nativePlatformRequest.BlobPreferred;
            Boolean   failOnError   = nativePlatformRequest.FailOnError;

            // defaultSchema stays null and is passed through to the cache and HTTP helpers
            // unchanged.
            String  defaultSchema       = null;

            // A missing URL is a hard error raised as DraritixSystemException with code
            // "itgenoda381", not a Failed status, so nothing is cached or sent.
            if (String.IsNullOrEmpty(url))
            {
                throw new DraritixSystemException(owner, executionOptions, "itgenoda381", "Missing URL for native request.", partitionCode: partitionCode, tableName: tableName);
            }

            // An empty method defaults to GET, both in the local and on the request object. The
            // cache key and the GET-or-other branch below then see "GET".
            if (String.IsNullOrEmpty(httpMethod))
            {
                httpMethod = "GET";
                nativePlatformRequest.HttpMethod = "GET";
            }

            Object payloadToReturn = null;

            var urlKey                  = $"native-{url}-{httpMethod}-{contentType}-{Encryption.DetermineChecksum(owner, executionOptions, payload) ?? "empty"}-{blobPreferred}";

            // Whether the caches may be read or written, and how old a memory entry may be, comes
            // from the execution options together with whether this data source is public.
            CacheSettings                    cacheSettings = httpWorkerConfig.GetCacheSettingsFromExecutionOptions
                                                             (
                                                              owner,
                                                              executionOptions,
                                                              IsPublicDataSource
                                                             );

            // Statistics stay null unless a cache lookup or the live call fills them through its
            // out parameter. Every later use reads them with null-conditional access.
            ExecutionStatistics lastExecutionStatistics = null;
            // Set only after a successful live fetch. Answers that came from a cache are never
            // written back into either cache.
            var   memResult         = false;

            //
            // Read from cache?
            //

            var          readyForReadFromCache = true;
            // This request targets no entity type, so a null object definition is passed to every
            // cache and HTTP call.
            ObjectDefinition? objectDefinition = null; // no objectDefinition applicable for scalar requests.
            var tableNameResolved = tableName;

            // The memory cache is tried first, and only when settings allow it. Because &&
            // short-circuits, the lookup is not called at all when memory retrieval is disabled. A
            // hit fills memHttpResponseCacheObject and the statistics stored with it.
            if (readyForReadFromCache
                && cacheSettings.AllowRetrieveFromHttpMemoryCache
                && Draritix.Data.Providers.Http.HttpWorker.TryGetHttpFromMemoryCache(owner,
                                                                                       executionOptions,
                                                                                       sqlExecutionStep,
                                                                                       this,
                                                                                       objectDefinition,
                                                                                       parameters,
                                                                                       tableNameResolved,
                                                                                       defaultSchema,
                                                                                       urlKey,
                                                                                       cacheSettings.RetrieveFromHttpMemoryCacheMaxAgeSec,
                                                                                       url,
                                                                                       DataContainerId,
                                                                                       out var memHttpResponseCacheObject,
                                                                                       out lastExecutionStatistics))
            {
                // The cached entry offers both a binary and a text view of the body, and the blob
                // flag picks one, so the payload type matches what a live fetch would have
                // produced.
                if (blobPreferred)
                {
                    payloadToReturn = memHttpResponseCacheObject.GetResponseBinaryBody(owner, executionOptions);
                }
                else
                {
                    payloadToReturn = memHttpResponseCacheObject.GetResponseTextBody(owner, executionOptions);
                }

                // Clearing the flag makes both the disk lookup and the live fetch below skip.
                readyForReadFromCache = false;
            }

            // The disk cache is consulted only after a memory miss and only when settings allow
            // it. The lookup also receives the data container alias, the partition code and the
            // table name.
            if (readyForReadFromCache
                && cacheSettings.AllowRetrieveFromDiskCache
                && Draritix.Data.Providers.Http.HttpWorker.TryGetHttpFromDiskCache(owner,
                                                                          executionOptions,
                                                                          sqlExecutionStep,
                                                                          this,
                                                                          objectDefinition,
                                                                          parameters,
                                                                          tableNameResolved,
                                                                          defaultSchema,
                                                                          cacheSettings,
                                                                          urlKey,
                                                                          url,
                                                                          DataContainerId,
                                                                          DataContainerAlias,
                                                                          true,
                                                                          partitionCode,
                                                                          tableName,
                                                                          out var diskHttpResponseCacheObject,
                                                                          out lastExecutionStatistics))
            {
                // Same binary-or-text choice as for the memory hit, so callers see the same
                // payload type whichever cache answered.
                if (blobPreferred)
                {
                    payloadToReturn = diskHttpResponseCacheObject.GetResponseBinaryBody(owner, executionOptions);
                }
                else
                {
                    payloadToReturn = diskHttpResponseCacheObject.GetResponseTextBody(owner, executionOptions);
                }

                readyForReadFromCache = false;
            }

            //
            // Read from source if not from cache.
            //

            if (readyForReadFromCache)
            {
                // Native requests carry no parsed query, so a null query object is passed to every
                // HTTP helper.
                QueryObject queryObject = null;

                // The method is compared case-insensitively, so "get" and "Get" take this branch
                // as well. Every other method, including PUT and DELETE, goes to the Post helpers
                // with the method passed along. On this GET branch neither the payload text nor
                // httpHeaders is handed to the helper.
                if (String.Equals(httpMethod, "GET", StringComparison.OrdinalIgnoreCase))
                {
                    if (blobPreferred)
                    {
                        // A separate local receives the statistics by reference. If the helper has
                        // filled them before throwing, the catch block below can still report the
                        // status code.
                        ExecutionStatistics lastExecutionStatistics1 = null;
                        try
                        {
                            // GetBytes fetches the body as bytes. failOnError is passed through,
                            // so whether an HTTP error status throws or returns a payload is left
                            // to the helper.
                            payloadToReturn = GetBytes(owner, executionOptions, sqlExecutionStep, url, objectDefinition, queryObject, contentType, null, cacheSettings, true, false, false,
                                                        fullQualifiedNameOverrule, parameters, failOnError, null, out lastExecutionStatistics1, defaultSchema: defaultSchema);
                        }
                        catch (Exception)
                        {
                            // On failure the request still receives a result before the exception
                            // propagates: a null payload, since the assignment never completed,
                            // and whatever status code the statistics captured.
                            nativePlatformRequest.SetHttpResult(owner, executionOptions, payloadToReturn, lastExecutionStatistics1?.ResponseStatusCode);
                            throw;
                        }

                        // Only after a successful fetch are the statistics copied to the shared
                        // variable used for caching and row counting.
                        lastExecutionStatistics = lastExecutionStatistics1;
                    }
                    else
                    {
                        ExecutionStatistics lastExecutionStatistics2 = null;
                        try
                        {
                            // The text variant of the GET fetch. It receives content type and
                            // failOnError in the same way as the binary call above.
                            payloadToReturn = this.Get(owner, executionOptions, sqlExecutionStep, url, contentType, objectDefinition, queryObject, null, cacheSettings,
                                                       false, false, parameters, out lastExecutionStatistics2,
                                                        fullQualifiedNameOverrule, failOnError: failOnError, defaultSchema: defaultSchema);
                        }
                        catch (Exception)
                        {
                            // Same failure handling as the binary GET: null payload, plus the
                            // status code if the statistics were filled before the exception.
                            nativePlatformRequest.SetHttpResult(owner, executionOptions, payloadToReturn, lastExecutionStatistics2?.ResponseStatusCode);
                            throw;
                        }

                        lastExecutionStatistics = lastExecutionStatistics2;
                    }
                }
                else
                {
                    // The payload text is encoded as UTF-8 bytes. For example, {"a":1} becomes 7
                    // bytes. A null or empty payload gives null, so the request is sent without a
                    // body.
                    var payloadBytes = !String.IsNullOrEmpty(nativePlatformRequest.PayloadText) ? Encoding.UTF8.GetBytes(nativePlatformRequest.PayloadText) : null;

                    if (blobPreferred)
                    {
                        try
                        {
                            // For non-GET methods the custom headers and the encoded body are
                            // sent. "application/json" and the request content type are passed as
                            // the two content-type arguments, and httpMethod carries the actual
                            // verb. The shared statistics variable receives the out value
                            // directly.
                            payloadToReturn =
                                Draritix.Data.Providers.Http.HttpWorker.PostReturningBytes(
                                                                                owner,
                                                                                executionOptions,
                                                                                sqlExecutionStep,
                                                                                this,
                                                                                url,
                                                                                httpHeaders,
                                                                                payloadBytes,
                                                                                null,
                                                                                cacheSettings,
                                                                                objectDefinition,
                                                                                queryObject,
                                                                                false,
                                                                                parameters,
                                                                                out lastExecutionStatistics,
                                                                                "application/json",
                                                                                contentType,
                                                                                true,
                                                                                false,
                                                                                null,
                                                                                httpMethod,
                                                                                fullQualifiedNameOverrule,
                                                                                failOnError,
                                                                                null
                                                                            );
                        }
                        catch (Exception)
                        {
                            // Records the status code the failed call left in the shared
                            // statistics, if any, before rethrowing.
                            nativePlatformRequest.SetHttpResult(owner, executionOptions, payloadToReturn, lastExecutionStatistics?.ResponseStatusCode);
                            throw;
                        }
                    }
                    else
                    {
                        try
                        {
                            ODataErrorProcessingInstructions postODataErrorProcessingInstructions;

                            // The text variant of the non-GET request, with the same headers,
                            // body, content-type arguments, method and failOnError as the binary
                            // call.
                            payloadToReturn =
                                HttpWorker.Post(
                                                                            owner,
                                                                            executionOptions,
                                                                            sqlExecutionStep,
                                                                            this,
                                                                            url,
                                                                            httpHeaders,
                                                                            payloadBytes,
                                                                            null,
                                                                            cacheSettings,
                                                                            objectDefinition,
                                                                            queryObject,
                                                                            false,
                                                                            parameters,
                                                                            out lastExecutionStatistics,
                                                                            out postODataErrorProcessingInstructions,
                                                                            "application/json",
                                                                            contentType,
                                                                            true,
                                                                            false,
                                                                            null,
                                                                            httpMethod,
                                                                            fullQualifiedNameOverrule,
                                                                            failOnError,
                                                                            null,
                                                                            null
                                                                        );
                        }
                        catch (Exception)
                        {
                            // The error path mirrors the other three fetch variants, so a caller
                            // inspecting the request after an exception always finds a result set.
                            nativePlatformRequest.SetHttpResult(owner, executionOptions, payloadToReturn, lastExecutionStatistics?.ResponseStatusCode);
                            throw;
                        }
                    }
                }

                // Reached only when a live fetch finished without throwing. This is what allows
                // the storing steps below to run.
                memResult = true;
            }

            //
            // Store in cache.
            //

            if (memResult)
            {
                // Storing in memory needs both the setting and CanStoreAnswerInHttpMemoryCache
                // approving this payload and its statistics, so the helper can refuse particular
                // answers.
                if (memResult
                    && cacheSettings.StoreAnswerInHttpMemoryCache
                    && CanStoreAnswerInHttpMemoryCache(owner, executionOptions, sqlExecutionStep, payloadToReturn, lastExecutionStatistics))
                {
                    HttpResponseCacheObject memHttpResponseCacheObjectToStore;

                    // The cast matches the blob flag. If the payload is not of the expected type,
                    // "as" yields null rather than throwing.
                    if (blobPreferred)
                    {
                        // The entry uses the memory-cache compression level and is tagged with the
                        // same urlKey used for lookup, the data container and the current user's
                        // logon code, together with the response headers, content type and status
                        // code from the statistics.
                        memHttpResponseCacheObjectToStore = new HttpResponseCacheObject(
                                                                                 owner,
                                                                                 executionOptions,
                                                                                 payloadToReturn as Byte[],
                                                                                 lastExecutionStatistics?.Headers,
                                                                                 lastExecutionStatistics?.ReturnUrl,
                                                                                 "GET",
                                                                                 null,
                                                                                 httpWorkerConfig.HttpMemoryCacheCompressionLevel,
                                                                                 urlKey,
                                                                                 DataContainerId,
                                                                                 GetUserLogOnCode(owner, executionOptions),
                                                                                 lastExecutionStatistics?.ResponseContentType,
                                                                                 lastExecutionStatistics?.ResponseStatusCode,
                                                                                 partitionCode,
                                                                                 tableName,
                                                                                 lastExecutionStatistics
                                                                                );
                    }
                    else
                    {
                        memHttpResponseCacheObjectToStore = new HttpResponseCacheObject(
                                                                                 owner,
                                                                                 executionOptions,
                                                                                 payloadToReturn as String,
                                                                                 lastExecutionStatistics?.Headers,
                                                                                 lastExecutionStatistics?.ReturnUrl,
                                                                                 "GET",
                                                                                 null,
                                                                                 httpWorkerConfig.HttpMemoryCacheCompressionLevel,
                                                                                 urlKey,
                                                                                 DataContainerId,
                                                                                 GetUserLogOnCode(owner, executionOptions),
                                                                                 lastExecutionStatistics?.ResponseContentType,
                                                                                 lastExecutionStatistics?.ResponseStatusCode,
                                                                                 partitionCode,
                                                                                 tableName,
                                                                                 lastExecutionStatistics
                                                                                );
                    }

                    // Hands the built entry to the shared memory cache, scoped by DataContainerId.
                    Draritix.Data.Providers.Http.HttpWorker.MemorizeInHttpMemoryCache(
                                                                       owner,
                                                                       executionOptions,
                                                                       sqlExecutionStep,
                                                                       this,
                                                                       memHttpResponseCacheObjectToStore,
                                                                       DataContainerId
                                                                      );
                }

                // The disk store is decided separately from the memory store, so a fresh answer
                // can land in both, either or neither cache.
                if (memResult
                    && cacheSettings.StoreAnswerInDiskCache
                    && CanStoreAnswerInHttpDiskCache(owner, executionOptions, sqlExecutionStep, payloadToReturn, lastExecutionStatistics))
                {
                    HttpResponseCacheObject diskHttpResponseCacheObjectToStore;

                    if (blobPreferred)
                    {
                        // Built like the memory entry, except that it uses the disk-cache
                        // compression level from the configuration.
                        diskHttpResponseCacheObjectToStore = new HttpResponseCacheObject(
                                                                                  owner,
                                                                                  executionOptions,
                                                                                  payloadToReturn as Byte[],
                                                                                  lastExecutionStatistics?.Headers,
                                                                                  lastExecutionStatistics?.ReturnUrl,
                                                                                  "GET",
                                                                                  null,
                                                                                  httpWorkerConfig.HttpDiskCacheCompressionLevel,
                                                                                  urlKey,
                                                                                  DataContainerId,
                                                                                  GetUserLogOnCode(owner, executionOptions),
                                                                                  lastExecutionStatistics?.ResponseContentType,
                                                                                  lastExecutionStatistics?.ResponseStatusCode,
                                                                                  partitionCode,
                                                                                  tableName,
                                                                                  lastExecutionStatistics
                                                                                 );
                    }
                    else
                    {
                        diskHttpResponseCacheObjectToStore = new HttpResponseCacheObject(
                                                                                  owner,
                                                                                  executionOptions,
                                                                                  payloadToReturn as String,
                                                                                  lastExecutionStatistics?.Headers,
                                                                                  lastExecutionStatistics?.ReturnUrl,
                                                                                  "GET",
                                                                                  null,
                                                                                  httpWorkerConfig.HttpDiskCacheCompressionLevel,
                                                                                  urlKey,
                                                                                  DataContainerId,
                                                                                  GetUserLogOnCode(owner, executionOptions),
                                                                                  lastExecutionStatistics?.ResponseContentType,
                                                                                  lastExecutionStatistics?.ResponseStatusCode,
                                                                                  partitionCode,
                                                                                  tableName,
                                                                                  lastExecutionStatistics
                                                                                 );
                    }

                    // Writes the entry to disk together with the provider name, data container
                    // alias, partition code and table name. Whether write errors are ignored comes
                    // from HttpDiskCacheIgnoreWriteErrors.
                    Draritix.Data.Providers.Http.HttpWorker.MemorizeInHttpDiskCache(
                                                                      owner,
                                                                      executionOptions,
                                                                      sqlExecutionStep,
                                                                      this,
                                                                      cacheSettings,
                                                                      diskHttpResponseCacheObjectToStore,
                                                                      Name,
                                                                      DataContainerId,
                                                                      DataContainerAlias,
                                                                      httpWorkerConfig.HttpDiskCacheIgnoreWriteErrors,
                                                                      true,
                                                                      partitionCode,
                                                                      objectDefinition,
                                                                      tableNameResolved
                                                                     );
                }
            }

            // The success path always ends here, whether the payload came from memory, disk or a
            // live call. On a cache hit the status code is taken from the statistics stored with
            // the cached entry.
            nativePlatformRequest.SetHttpResult(owner, executionOptions, payloadToReturn, lastExecutionStatistics?.ResponseStatusCode);

            // A native scalar request counts as one row of I/O for the logical session, using
            // whatever statistics were gathered.
            this.IncreaseLogicalSessionIORows(owner, executionOptions, sqlExecutionStep, lastExecutionStatistics, 1);

            return ActionResultStatus.Ok;
        }

        // Reached only when the provider is closed. No URL check, cache lookup or HTTP call is
        // made, and the request object gets no result.
        DraritixTrace.WriteLine(
            owner,
            executionOptions,
            "Execute native scalar request not possible since provider not open.", "itgenoda725", partitionCode: partitionCode, tableName: tableName
        );

        // Failed appears only in this case. Every problem that occurs while the provider is open
        // surfaces as an exception instead.
        return ActionResultStatus.Failed;
    }
}
