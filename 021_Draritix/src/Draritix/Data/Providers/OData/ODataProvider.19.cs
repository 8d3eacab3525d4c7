/*
 * Adds two OData-specific behaviours on top of the HTTP-based provider: a synthetic one-row table
 * holding the signed-in user's thumbnail, and native scalar HTTP requests with two-level caching.
 * ExecuteTable answers only the thumbnail action from in-memory user information and hands every
 * other action, or any call on a closed provider, to the base implementation.
 * ExecuteNativeRequestScalarResult checks the memory cache first, then the disk cache, and only on
 * two misses calls the source through the GET or payload-carrying helpers. Fresh answers are then
 * written back to whichever caches the settings allow. Both the HTTP outcome and the status code
 * are pushed back onto the request object, including when the call fails.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Text;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text.Json;
using Draritix.Basics;
using Draritix.Data.Providers.Abstractions;
using Draritix.Data.Providers.Http;
using Draritix.Data.Providers.Metadata;
using Draritix.Data.Providers.OData;
using Draritix.Data.Querying.Statement;
using Draritix.Data.Querying.Statement.Definition;
using Draritix.Data.Querying.Result;
using Draritix.Data.Querying.Selection;
using Microsoft.OData.Edm;
using Microsoft.OData.Edm.Csdl;

#pragma warning disable IDISP002
#pragma warning disable IDISP003
#pragma warning disable IDISP004
#pragma warning disable IDISP008

namespace Draritix.Data.Providers.OData
{
    /// <summary>
    /// Provider at https://www.odata.org.
    /// </summary>
    public abstract class ODataProvider
    : HttpBasedProvider
    {
        /// <summary>
        /// Table retrieval interface.
        /// </summary>
        public override (ActionResultStatus, ResultSet) ExecuteTable(
            GlobalState owner,
            ExecutionOptions executionOptions,
            SqlExecutionStep? sqlExecutionStep,
            string action,
            ParameterList parameters,
            string? callSafeNameOverrule = null
            )
        {
            {
                // A closed provider cannot serve even the locally built thumbnail table, so the
                // whole request goes to the base class, which decides how to treat it.
                if (!IsOpened)
                {
                    // Passes every argument through unchanged so the base class sees exactly what
                    // the caller sent, including any safe-name overrule.
                    return base.ExecuteTable(owner, executionOptions, sqlExecutionStep, action, parameters, callSafeNameOverrule);
                }

                // The string switch compares ordinally and is case-sensitive, so
                // "getCurrentUserThumbnail" would not match and would fall to the default branch.
                switch (action)
                {
                    // Builds the answer entirely from the cached UserInformation without any HTTP
                    // call, which is why this case needs no parameters and ignores
                    // sqlExecutionStep.
                    case "GetCurrentUserThumbnail":
                        {
                            // The value 3 matches the three columns added below; adding a column
                            // means updating this, the row size and the row values together.
                            var getCurrentUserThumbnailColDef = new DatabaseColumnDefinitionCollection(3);
                            // Post-incremented at each Add, so the columns get indexes 0, 1 and 2
                            // in declaration order; the row values below must follow the same
                            // order.
                            var getCurrentUserThumbnailColumnIndex = 0;

                            // Column 0 carries the MIME type as text, so a consumer knows how to
                            // interpret the bytes in column 1.
                            getCurrentUserThumbnailColDef
                                .Add(
                                     owner,
                                     executionOptions,
                                     new DatabaseColumn(
                                                        owner,
                                                        executionOptions,
                                                        getCurrentUserThumbnailColumnIndex++,
                                                        "mimeType",
                                                        "string",
                                                        "varchar2"
                                                        )
                                     );

                            // Column 1 holds the raw picture bytes, typed as a .NET byte array and
                            // mapped to a blob database type.
                            getCurrentUserThumbnailColDef
                                .Add(
                                     owner,
                                     executionOptions,
                                     new DatabaseColumn(
                                                        owner,
                                                        executionOptions,
                                                        getCurrentUserThumbnailColumnIndex++,
                                                        "bytes",
                                                        "byte[]",
                                                        "blob"
                                                        )
                                     );

                            // Column 2 holds the picture location as text, for consumers that
                            // would rather fetch the image themselves than read the blob.
                            getCurrentUserThumbnailColDef
                                .Add(
                                     owner,
                                     executionOptions,
                                     new DatabaseColumn(
                                                        owner,
                                                        executionOptions,
                                                        getCurrentUserThumbnailColumnIndex++,
                                                        "pictureUrl",
                                                        "string",
                                                        "varchar2"
                                                        )
                                     );

                            // The table always holds exactly one row, since there is only one
                            // current user.
                            var getCurrentUserThumbnailTable = new List<ISparseArray>(1);

                            // The size 3 matches the column count; values are appended
                            // positionally by the Add calls that follow.
                            ISparseArray getCurrentUserThumbnailRow = new SparseArray(owner, executionOptions, 3);

                            // Falls back to "image/png" when there is no user information or no
                            // MIME type, so this column is never null even when the other two are.
                            getCurrentUserThumbnailRow.Add(UserInformation?.PictureMimeType ?? "image/png");
                            // Without user information this appends null, and the row still keeps
                            // three cells so positions line up with the column definitions.
                            getCurrentUserThumbnailRow.Add(UserInformation?.PictureBlob);
                            // Same null rule as the blob: a missing UserInformation or missing URL
                            // yields a null cell rather than an exception.
                            getCurrentUserThumbnailRow.Add(UserInformation?.PictureUrl);

                            // The row is added only after all three cells are filled, so the table
                            // never holds a partially built row.
                            getCurrentUserThumbnailTable.Add(getCurrentUserThumbnailRow);

                            // Combines the column definitions and the single row into a result set
                            // bound to this provider's Manager; the last argument is passed as
                            // null.
                            var getCurrentUserThumbnailResultSet = new ResultSet(
                                                                                 owner,
                                                                                 executionOptions,
                                                                                 Manager,
                                                                                 getCurrentUserThumbnailColDef,
                                                                                 getCurrentUserThumbnailTable,
                                                                                 null
                                                                                 );

                            // Always reports success, even when every user field was null, because
                            // an empty thumbnail is still a valid one-row answer.
                            return (ActionResultStatus.Succeeded, getCurrentUserThumbnailResultSet);
                        }

                    // Any other action name, including differently cased thumbnail requests, is
                    // left to the base provider.
                    default:
                        return base.ExecuteTable(owner, executionOptions, sqlExecutionStep, action, parameters, callSafeNameOverrule);
                }
            }
        }

        /// <summary>
        /// Executes a native request for scalar or local structured returns.
        /// </summary>
        protected override ActionResultStatus ExecuteNativeRequestScalarResult(
            GlobalState owner,
            ExecutionOptions executionOptions,
            SqlExecutionStep? sqlExecutionStep,
            NativePlatformScalarRequest nativePlatformRequest,
            string? fullQualifiedNameOverrule,
            ParameterList parameters,
            string partitionCode,
            string tableName
            )
        {
            // Unlike ExecuteTable, a closed provider here is not delegated: the request is traced
            // and reported as failed without touching caches or the network.
            if (!IsOpened)
            {
                // The trace carries table and partition so the failure can be tied to the query
                // that issued the native request.
                DraritixTrace.WriteLine(
                                         owner,
                                         executionOptions,
                                         "Execute native scalar request not possible since provider not open.",
                                         "itgenoda725",
                                         tableName: tableName,
                                         partitionCode: partitionCode
                                         );

                // Returns Failed without calling SetHttpResult, so the request object keeps
                // whatever result it had before this call.
                return ActionResultStatus.Failed;
            }

            // Copies the request fields into locals once; only HttpMethod is written back later,
            // when it defaults to GET.
            var payloadText  = nativePlatformRequest.PayloadText;
            var contentType  = nativePlatformRequest.ContentType;
            var url          = nativePlatformRequest.Url;
            var method       = nativePlatformRequest.HttpMethod;
            var headers      = nativePlatformRequest.HttpHeaders;
            // When true, the body is handled as bytes end to end: the cache reads
            // ResponseBinaryBody, the source call goes through GetBytes or PostReturningBytes, and
            // the cache entry is built from a byte array.
            var blobPreferred = nativePlatformRequest.BlobPreferred;
            // Forwarded to every source helper so the HTTP layer decides whether an error status
            // throws or is returned as data.
            var failOnError  = nativePlatformRequest.FailOnError;

            // A missing URL is treated as a programming or configuration error and throws, whereas
            // a closed provider only returns Failed.
            if (string.IsNullOrEmpty(url))
            {
                throw new DraritixSystemException(
                                                   owner,
                                                   executionOptions,
                                                   "itgenoda381",
                                                   "Missing URL for native request.",
                                                   tableName: tableName,
                                                   partitionCode: partitionCode
                                                   );
            }

            // Null or empty counts as unspecified; any other value is kept as given and compared
            // case-insensitively below.
            if (string.IsNullOrEmpty(method))
            {
                method = "GET";
                // Writes the default back onto the request so callers inspecting it afterwards see
                // the method that was actually used.
                nativePlatformRequest.HttpMethod = method;
            }

            // Stays null until a cache hit or a source call assigns it; on a cache hit it can
            // still be null if the cached body of the preferred kind is null.
            object? returnValue                      = null;
            // The cache key combines URL, method, content type, a payload checksum and the blob
            // flag, so the same URL read as text and as bytes gets two entries. For example url
            // "svc/People", method "GET", content type "application/json" and blobPreferred false
            // give "native-svc/People-GET-application/json-<checksum>-False"; if the checksum
            // comes back null, that segment reads "empty".
            var     nativeRequestCacheObjectCode     = $"native-{url}-{method}-{contentType}-{Encryption.DetermineChecksum(owner, executionOptions, payloadText) ?? "empty"}-{blobPreferred}";
            // One settings object drives every decision below: whether each cache may be read, its
            // maximum age, whether answers are stored, encryption and compression.
            var     nativeRequestCacheSettingsManual = GetCacheSettingsFromExecutionOptions(owner, executionOptions);

            // Filled by whichever step produces the answer, either a cache lookup or a source
            // call, and read afterwards for the cache entries, the status code and the row count.
            ExecutionStatistics?        executionStatistics = null;
            // Set only after a successful source call, so answers served from a cache are never
            // written back to the caches.
            bool                        storeAnswer         = false;
            // Acts as the hand-off flag between the three stages: any cache hit clears it, and the
            // later stages then skip themselves.
            var                         retrieveFromSource  = true;
            ObjectDefinition?           objectDefinition    = null;
            // The table name doubles as the object name for cache lookups and for storage in the
            // disk cache.
            var                         objectName          = tableName;

            {
                // The memory cache is tried first; a hit here clears retrieveFromSource, so
                // neither the disk cache nor the network is consulted.
                if (retrieveFromSource && nativeRequestCacheSettingsManual.AllowRetrieveFromHttpMemoryCache && TryGetHttpFromMemoryCache(
                                                                                                                                          owner,
                                                                                                                                          executionOptions,
                                                                                                                                          sqlExecutionStep,
                                                                                                                                          objectDefinition,
                                                                                                                                          parameters,
                                                                                                                                          objectName,
                                                                                                                                          null,
                                                                                                                                          nativeRequestCacheObjectCode,
                                                                                                                                          nativeRequestCacheSettingsManual.RetrieveFromHttpMemoryCacheMaxAgeSec,
                                                                                                                                          url,
                                                                                                                                          DataContainerId,
                                                                                                                                          out var httpResponseCacheObject,
                                                                                                                                          out executionStatistics
                                                                                                                                          ))
                {
                    // Picks the body that matches the requested representation, so a blob caller
                    // gets bytes and a text caller gets a string from the same cache entry shape.
                    if (blobPreferred)
                    {
                        returnValue = httpResponseCacheObject!.ResponseBinaryBody;
                    }
                    else
                    {
                        returnValue = httpResponseCacheObject!.ResponseTextBody;
                    }

                    // Clearing the flag is what keeps the disk lookup and source call from running
                    // after a memory hit.
                    retrieveFromSource = false;
                }

                // Reached only on a memory miss or when memory reads are disabled; the disk lookup
                // enforces its own maximum age and the encryption requirement from the settings.
                if (retrieveFromSource
                    && nativeRequestCacheSettingsManual.AllowRetrieveFromDiskCache
                    && TryGetHttpFromDiskCache(
                                               owner,
                                               executionOptions,
                                               sqlExecutionStep,
                                               objectDefinition,
                                               parameters,
                                               objectName,
                                               null,
                                               nativeRequestCacheSettingsManual,
                                               nativeRequestCacheObjectCode,
                                               nativeRequestCacheSettingsManual.RetrieveFromDiskCacheMaxAgeSec,
                                               nativeRequestCacheSettingsManual.RequireEncryption,
                                               url,
                                               DataContainerId,
                                               true,
                                               partitionCode,
                                               tableName,
                                               out var httpDiskResponseCacheObject,
                                               out executionStatistics
                                               ))
                {
                    // Same body selection as the memory hit, applied to the entry read from disk.
                    if (blobPreferred)
                    {
                        returnValue = httpDiskResponseCacheObject!.ResponseBinaryBody;
                    }
                    else
                    {
                        returnValue = httpDiskResponseCacheObject!.ResponseTextBody;
                    }

                    // After a disk hit the answer is neither fetched again nor re-stored, because
                    // storeAnswer stays false.
                    retrieveFromSource = false;
                }

                // Only here does network traffic happen, after both caches missed or were not
                // allowed.
                if (retrieveFromSource)
                {
                    QueryObject? forwardedQueryObject = null;
                    
                    // Only GET takes the bodiless path; every other verb (POST, PUT, PATCH, DELETE
                    // and so on) is sent with the payload and the original method string.
                    if (method.Equals("GET", StringComparison.OrdinalIgnoreCase))
                    {
                        if (blobPreferred)
                        {
                            // Kept in its own local so the catch block can still report a status
                            // code if GetBytes throws after reporting statistics.
                            ExecutionStatistics? bytesExecutionStatistics = null;

                            try
                            {
                                returnValue = GetBytes(
                                                       owner,
                                                       executionOptions,
                                                       sqlExecutionStep,
                                                       url,
                                                       objectDefinition,
                                                       forwardedQueryObject,
                                                       contentType,
                                                       null,
                                                       nativeRequestCacheSettingsManual,
                                                       true,
                                                       false,
                                                       false,
                                                       fullQualifiedNameOverrule,
                                                       parameters,
                                                       failOnError,
                                                       null,
                                                       out bytesExecutionStatistics,
                                                       null
                                                       );
                            }
                            catch (Exception)
                            {
                                // Before rethrowing, the request records whatever value and status
                                // are known, so callers handling the exception can still read the
                                // HTTP outcome.
                                nativePlatformRequest.SetHttpResult(owner, executionOptions, returnValue, bytesExecutionStatistics?.ResponseStatusCode);

                                // A bare throw keeps the original exception and stack trace
                                // intact.
                                throw;
                            }

                            // Copied to the shared variable only on success, where the cache
                            // entries and the final SetHttpResult read it.
                            executionStatistics = bytesExecutionStatistics;
                        }
                        else
                        {
                            // Same pattern as the byte path: a dedicated local lets the catch
                            // block read any status reported before the failure.
                            ExecutionStatistics? nativeExecutionStatistics = null;

                            try
                            {
                                // The text GET path; request headers from the native request are
                                // not passed on this route, unlike the payload-carrying verbs
                                // below.
                                returnValue = Get(
                                                  owner,
                                                  executionOptions,
                                                  sqlExecutionStep,
                                                  url,
                                                  contentType,
                                                  objectDefinition,
                                                  forwardedQueryObject,
                                                  null,
                                                  nativeRequestCacheSettingsManual,
                                                  false,
                                                  false,
                                                  parameters,
                                                  out nativeExecutionStatistics,
                                                  fullQualifiedNameOverrule,
                                                  null,
                                                  failOnError,
                                                  null,
                                                  true,
                                                  null
                                                  );
                            }
                            catch (Exception)
                            {
                                // Records the partial result and status on the request before
                                // rethrowing, as in the byte branch.
                                nativePlatformRequest.SetHttpResult(owner, executionOptions, returnValue, nativeExecutionStatistics?.ResponseStatusCode);

                                throw;
                            }

                            executionStatistics = nativeExecutionStatistics;
                        }
                    }
                    else
                    {
                        // Stays null when there is no payload, so the helpers receive no body
                        // rather than an empty array.
                        byte[]? payloadBytes = null;

                        if (!string.IsNullOrEmpty(nativePlatformRequest.PayloadText))
                        {
                            // The payload is encoded as UTF-8; for example "é" becomes two bytes,
                            // so the byte count can exceed the character count.
                            payloadBytes = System.Text.Encoding.UTF8.GetBytes(nativePlatformRequest.PayloadText);
                        }

                        // Blob preference picks the byte-returning helper; both helpers receive
                        // the caller's method, headers and content type.
                        if (blobPreferred)
                        {
                            try
                            {
                                // The argument "application/json" and the request's contentType
                                // are passed in separate positions, so the request content type
                                // does not replace it.
                                returnValue = PostReturningBytes(
                                                                 owner,
                                                                 executionOptions,
                                                                 sqlExecutionStep,
                                                                 url,
                                                                 headers,
                                                                 payloadBytes,
                                                                 null,
                                                                 nativeRequestCacheSettingsManual,
                                                                 objectDefinition,
                                                                 forwardedQueryObject,
                                                                 false,
                                                                 parameters,
                                                                 out executionStatistics,
                                                                 "application/json",
                                                                 contentType,
                                                                 true,
                                                                 false,
                                                                 null,
                                                                 method,
                                                                 fullQualifiedNameOverrule,
                                                                 failOnError,
                                                                 null
                                                                 );
                            }
                            catch (Exception)
                            {
                                // Here executionStatistics is the shared variable set through the
                                // out parameter, so the reported status is whatever the helper
                                // assigned before failing.
                                nativePlatformRequest.SetHttpResult(owner, executionOptions, returnValue, executionStatistics?.ResponseStatusCode);

                                throw;
                            }
                        }
                        else
                        {
                            // Receives error-handling details from Post; this method does not read
                            // them after the call.
                            ODataErrorProcessingInstructions? errorProcessingInstructions = null;

                            try
                            {
                                // The text counterpart of PostReturningBytes, with the same
                                // headers, payload, method and failure handling.
                                returnValue = Post(
                                                   owner,
                                                   executionOptions,
                                                   sqlExecutionStep,
                                                   url,
                                                   headers,
                                                   payloadBytes,
                                                   null,
                                                   nativeRequestCacheSettingsManual,
                                                   objectDefinition,
                                                   forwardedQueryObject,
                                                   false,
                                                   parameters,
                                                   out executionStatistics,
                                                   out errorProcessingInstructions,
                                                   "application/json",
                                                   contentType,
                                                   true,
                                                   false,
                                                   null,
                                                   method,
                                                   fullQualifiedNameOverrule,
                                                   failOnError,
                                                   null,
                                                   null
                                                   );
                            }
                            catch (Exception)
                            {
                                // Keeps the request's reported result consistent with the failure
                                // before the exception propagates.
                                nativePlatformRequest.SetHttpResult(owner, executionOptions, returnValue, executionStatistics?.ResponseStatusCode);

                                throw;
                            }
                        }
                    }

                    // Reached only when the source call returned normally, so only fresh answers
                    // are cached.
                    storeAnswer = true;
                }

                // Each cache is written independently, so the settings can store an answer in
                // memory, on disk, both or neither.
                if (storeAnswer)
                {
                    if (storeAnswer && nativeRequestCacheSettingsManual.StoreAnswerInHttpMemoryCache)
                    {
                        // The entry is built with the memory cache compression level; the "as"
                        // casts give null if the value is not of the expected type, so the byte or
                        // string overload follows blobPreferred and not the runtime type.
                        var cachedResponse = blobPreferred
                                                 ? new HttpResponseCacheObject(
                                                                               owner,
                                                                               executionOptions,
                                                                               returnValue as byte[],
                                                                               executionStatistics?.Headers,
                                                                               executionStatistics?.ReturnUrl,
                                                                               "GET",
                                                                               null,
                                                                               HttpMemoryCacheCompressionLevel,
                                                                               nativeRequestCacheObjectCode,
                                                                               DataContainerId,
                                                                               GetUserLogOnCode(owner, executionOptions),
                                                                               executionStatistics?.ResponseContentType,
                                                                               executionStatistics?.ResponseStatusCode,
                                                                               partitionCode,
                                                                               tableName,
                                                                               executionStatistics
                                                                               )
                                                 : new HttpResponseCacheObject(
                                                                               owner,
                                                                               executionOptions,
                                                                               returnValue as string,
                                                                               executionStatistics?.Headers,
                                                                               executionStatistics?.ReturnUrl,
                                                                               "GET",
                                                                               null,
                                                                               HttpMemoryCacheCompressionLevel,
                                                                               nativeRequestCacheObjectCode,
                                                                               DataContainerId,
                                                                               GetUserLogOnCode(owner, executionOptions),
                                                                               executionStatistics?.ResponseContentType,
                                                                               executionStatistics?.ResponseStatusCode,
                                                                               partitionCode,
                                                                               tableName,
                                                                               executionStatistics
                                                                               );

                        // Stored under the same code computed above, so an identical later request
                        // hits this entry in the first lookup stage.
                        MemorizeInHttpMemoryCache(owner, executionOptions, sqlExecutionStep, cachedResponse, DataContainerId);
                    }

                    if (storeAnswer && nativeRequestCacheSettingsManual.StoreAnswerInDiskCache)
                    {
                        // Built separately from the memory entry because the disk cache uses its
                        // own compression level.
                        var cachedResponse = blobPreferred
                                                 ? new HttpResponseCacheObject(
                                                                               owner,
                                                                               executionOptions,
                                                                               returnValue as byte[],
                                                                               executionStatistics?.Headers,
                                                                               executionStatistics?.ReturnUrl,
                                                                               "GET",
                                                                               null,
                                                                               HttpDiskCacheCompressionLevel,
                                                                               nativeRequestCacheObjectCode,
                                                                               DataContainerId,
                                                                               GetUserLogOnCode(owner, executionOptions),
                                                                               executionStatistics?.ResponseContentType,
                                                                               executionStatistics?.ResponseStatusCode,
                                                                               partitionCode,
                                                                               tableName,
                                                                               executionStatistics
                                                                               )
                                                 : new HttpResponseCacheObject(
                                                                               owner,
                                                                               executionOptions,
                                                                               returnValue as string,
                                                                               executionStatistics?.Headers,
                                                                               executionStatistics?.ReturnUrl,
                                                                               "GET",
                                                                               null,
                                                                               HttpDiskCacheCompressionLevel,
                                                                               nativeRequestCacheObjectCode,
                                                                               DataContainerId,
                                                                               GetUserLogOnCode(owner, executionOptions),
                                                                               executionStatistics?.ResponseContentType,
                                                                               executionStatistics?.ResponseStatusCode,
                                                                               partitionCode,
                                                                               tableName,
                                                                               executionStatistics
                                                                               );

                        // Disk writes honour the encryption requirement and compression from the
                        // settings; HttpDiskCacheIgnoreWriteErrors is passed along to decide how
                        // write failures are handled.
                        MemorizeInHttpDiskCache(
                                                owner,
                                                executionOptions,
                                                sqlExecutionStep,
                                                nativeRequestCacheSettingsManual,
                                                cachedResponse,
                                                DataContainerId,
                                                nativeRequestCacheSettingsManual.RequireEncryption,
                                                HttpDiskCacheIgnoreWriteErrors,
                                                nativeRequestCacheSettingsManual.Compression,
                                                true,
                                                partitionCode,
                                                objectDefinition,
                                                objectName
                                                );
                    }
                }
            }

            // Runs on every successful path, whether the value came from memory, disk or the
            // source, so callers always find the final value and status on the request.
            nativePlatformRequest.SetHttpResult(owner, executionOptions, returnValue, executionStatistics?.ResponseStatusCode);

            // Counts one logical row for each answered request; with no statistics available,
            // nothing is counted.
            executionStatistics?.IncreaseLogicalSessionIORows(owner, executionOptions, 1);

            // Success means an answer was produced or read from cache; with failOnError off, an
            // HTTP error status can still end here, with its code recorded on the request.
            return ActionResultStatus.Succeeded;
        }
    }
}
