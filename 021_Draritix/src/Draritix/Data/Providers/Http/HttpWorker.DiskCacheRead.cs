/*
 * Reads a cached HTTP response back from a managed disk cache file and rebuilds it as an
 * HttpResponseCacheObject, or reports a miss so the caller can fetch again. The file bytes are
 * decrypted when encryption is required or when an encryption fingerprint is found. They are then
 * decompressed into a byte array or a stream, and either parsed as a JSON preamble or wrapped as a
 * raw body. Preamble contents are checked against the expected URL, data container ID and user log
 * on code, then the age is checked against the retrieval maximum before unpacking. Most outcomes
 * update the shared HttpFetchAndCacheStatistics counters, a hit also registers session I/O and
 * traces sizes, and unexpected failures are rethrown with cache details added to the exception
 * data.
 */
using System;
using System.Collections.Concurrent;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Linq;
using System.Linq.Expressions;
using System.Net;
using System.Net.Http;
using System.Runtime.CompilerServices;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using System.Text.Json;
using System.Web;

using Draritix.Basics;
using Draritix.Data;

using Microsoft.Data.SqlClient;

using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

using NJsonSchema;

using MimeType = Draritix.Data.MimeType;
using SslProtocols = System.Security.Authentication.SslProtocols;

namespace Draritix.Data.Providers.Http
{
    /// <summary>
    /// Core logic for reading over HTTP.
    /// </summary>
    public static partial class HttpWorker
    {
        /// <summary>
        /// Returns true only when the file exists, decrypts and decompresses, passes the preamble
        /// checks and the age limit, and TryUnpackToDataTableFromHttpCacheObject succeeds; only
        /// then are both httpResponseCacheObject and executionStatistics set. responseBodyStream is
        /// only produced when bodyAsStream is true and expectPreamble is false; in every other case
        /// it stays null and the body lives in the cache object's decompressed byte array. In
        /// streaming mode the stream is opened before the checks, so it may already be assigned
        /// when the method later returns false.
        /// </summary>
        private static bool TryGetHttpFromDiskCacheFromFileOnDataProviderCore
        (
            GlobalState owner,
            ExecutionOptions executionOptions,
            SqlExecutionStep sqlExecutionStep,
            IDataProvider self,
            HttpWorkerConfig config,
            HttpFetchAndCacheStatistics httpFetchAndCacheStatistics,
            ObjectDefinition objectDefinition,
            ParameterList parameters,
            string callSafeNameOverrule,
            string publicQueryParameters,
            CacheSettings cacheSettings,
            string cacheId,
            string diskCacheFilePath,
            string expectedUrl,
            string dataContainerId,
            string dataContainerAlias,
            bool expectPreamble,
            string partitionCode,
            string tableName,
            bool   removeFileOnCryptographicException,
            byte[] customRsaKeyToExtractPrivateFrom,
            string customRsaKeyLabel,
            bool   bodyAsStream,
            [NotNullWhen(true)] out HttpResponseCacheObject httpResponseCacheObject,
            [NotNullWhen(true)] out ExecutionStatistics executionStatistics,
            out Stream responseBodyStream
        )
        {
            // Both values are passed by ref to CompressionUtility, which fills in whether the data
            // was actually compressed and, when streaming, how many bytes it expands to.
            bool isDecompressed = default;
            long? bytesDecompressed = default;
            // As an out parameter it must be assigned before any return, and most paths never
            // touch it again.
            responseBodyStream = null;

            // Kept as a local copy because it can be switched on below when the file turns out to
            // be encrypted, without changing cacheSettings.
            var requireEncryption = cacheSettings.RequireEncryption;
            // A null value means no age limit; see the age check near the end.
            var maximumAgeSeconds = cacheSettings.RetrieveFromDiskCacheMaxAgeSec;

            // Nullable so the trace messages and the outer catch can record "not yet known" when a
            // failure happens before the decryption or decompression stage.
            bool? isDecompressedFinal = null;
            bool? isEncrypted         = null;

            // Assigned only inside the inner try; its catch always throws, so the value is
            // definitely set afterwards.
            double diskFileReadInMs;

            // Reference point for elapsedInMilliseconds4, the whole-call duration reported on a
            // hit.
            var start = DateTime.UtcNow;

            try
            {
                // The data container ID feeds the file lookup, the key retrieval and the preamble
                // check, so a missing one throws; the outer catch adds cache details and rethrows.
                if (String.IsNullOrEmpty(dataContainerId))
                {
                    throw new DraritixSystemException(
                        owner,
                        executionOptions,
                        "itgengpr085",
                        $"Missing data container ID when handling cache ID '{cacheId}'."
                    );
                }

                // absoluteTimeout is now plus StoreAnswerInDiskCacheMaxAgeSec, or plus 604800
                // seconds when that setting is null; for example a setting of 3600 gives now plus
                // one hour.
                var currentTimestamp = DateTime.UtcNow;
                var absoluteTimeout  = currentTimestamp.AddSeconds(cacheSettings.StoreAnswerInDiskCacheMaxAgeSec ?? 604800);
                // This single context is reused for the read and for every delete call below, so
                // all of them address the file under the same file type and life cycle.
                var managedFileContext =
                    new ManagedFileContext(
                        owner,
                        executionOptions,
                        executionOptions.PoolIdentityId,
                        "itgengpr277",
                        ManagedFileTypes.ExternalApiCalls,
                        new ManagedFileLifeCycle(
                            owner,
                            executionOptions,
                            "permanent-generic",
                            ManagedFileLifeCycleTypes.Permanent,
                            absoluteTimeout
                        )
                    );

                // objectDefinition may be null, in which case all three names are null and are
                // passed on as null.
                var catalogName    = objectDefinition?.CatalogName;
                var schemaName     = objectDefinition?.SchemaName;
                var safeObjectName = objectDefinition?.GetFullQualifiedName(owner, executionOptions, sqlExecutionStep);

                byte[] compressedFileContents;

                try
                {
                    // tic and toc time only the file read; the result ends up as diskFileReadInMs,
                    // which is passed to RegisterSessionIO on a hit.
                    var    tic      = DateTime.UtcNow;

                    (var foundFile, compressedFileContents) = ManagedFilesUtility.ReadBytes(owner, executionOptions, sqlExecutionStep, managedFileContext, diskCacheFilePath, self.Name, dataContainerId, self.DataContainerAlias, partitionCode, catalogName, schemaName, safeObjectName, callSafeNameOverrule, false);

                    var    toc      = DateTime.UtcNow - tic;

                    diskFileReadInMs = toc.TotalMilliseconds;

                    // A missing file is an ordinary miss: the counter is bumped and false is
                    // returned without any decryption or decompression work.
                    if (!foundFile)
                    {
                        httpResponseCacheObject = default;
                        httpFetchAndCacheStatistics.IncrementHttpMemoryCacheMisses(owner, executionOptions, false, false, self.Name);
                        executionStatistics = default;

                        return false;
                    }
                }
                catch (Exception ex)
                {
                    // When the exception may come from a damaged file, the file and its cache
                    // state are deleted first so that later reads do not hit the same file; the
                    // exception is still rethrown below.
                    if (CanHaveDamagedDiskCacheFile(owner, executionOptions, ex))
                    {
                        // Delete the file and other cache state information.
                        ManagedFilesUtility.DeleteFile(owner, executionOptions, sqlExecutionStep, managedFileContext, diskCacheFilePath, self.Name, dataContainerId, dataContainerAlias, partitionCode, catalogName, schemaName, safeObjectName, callSafeNameOverrule, true);
                    }

                    // Access denied is traced together with the file information and rethrown
                    // wrapped in a DraritixSystemException that also carries an anonymized path
                    // and the original exception.
                    if (FileBasicUtility.IsAccessDeniedException(owner, executionOptions, ex))
                    {
                        var fullInformation = FileBasicUtility.GetFileInfo(owner, executionOptions, diskCacheFilePath);

                        DraritixTrace.WriteLine(owner, executionOptions, fullInformation, "itgengpr171");

                        throw new DraritixSystemException(owner, executionOptions, "itgengpr290", $"Access denied on file '{diskCacheFilePath}'.", null, null, LicenseUtility.AnonymizeFilePath(owner, executionOptions, diskCacheFilePath), ex, partitionCode: partitionCode, tableName: safeObjectName);
                    }

                    // Every other read failure propagates unchanged to the outer catch.
                    throw;
                }

                // Counts the bytes as stored on disk, before decryption or decompression; null
                // contents count as 0.
                httpFetchAndCacheStatistics.IncrementHttpDiskCacheRead(owner, executionOptions, compressedFileContents?.Length ?? 0);
                // The log on code is needed twice: for the encryption key and for the preamble
                // check further down.
                var userLogOnCode = self.GetUserLogOnCode(owner, executionOptions);

                // Even when the driver does not require encryption, contents carrying the
                // encryption fingerprint are decrypted rather than treated as plain compressed
                // data. A warning is traced, and with removeFileOnCryptographicException set the
                // file is deleted immediately; the bytes already in memory are still used for this
                // read.
                if (!requireEncryption && 
                    StrongAsymmetricKey.HasEncryptionFingerprint(owner, executionOptions, compressedFileContents)
                   )
                {
                    // Allow unrequested encryption.
                    requireEncryption = true;

                    DraritixTrace.WriteLine(owner, executionOptions, $"Driver {self.Name} does not use encryption, but the disk cache contents were encrypted.", "itgengpr337", LoggingLevel.Warning);

                    if (removeFileOnCryptographicException)
                    {
                        ManagedFilesUtility.DeleteFile(owner, executionOptions, sqlExecutionStep, managedFileContext, diskCacheFilePath, self.Name, dataContainerId, dataContainerAlias, partitionCode, catalogName, schemaName, safeObjectName, callSafeNameOverrule, true);
                    }
                }

                // Null only in the unencrypted branch when the file contents themselves are null.
                ArraySegment<byte>? compressedDataSegment;

                if (requireEncryption)
                {
                    // Missing encrypted contents count as a miss and return false rather than
                    // letting decryption fail on an empty array.
                    if (compressedFileContents == null || compressedFileContents.Length == 0)
                    {
                        DraritixTrace.WriteLine(owner, executionOptions, $"The encrypted contents of the disk cache file are missing in file '{diskCacheFilePath}.", "itgengpr087", LoggingLevel.Warning, partitionCode: partitionCode, objectName: tableName);

                        httpResponseCacheObject = default;
                        executionStatistics = default;
                        httpFetchAndCacheStatistics.IncrementHttpMemoryCacheMisses(owner, executionOptions, true, false, self.Name);

                        return false;
                    }

                    // Despite its name, this times the decryption; the failure handlers below also
                    // use it to report how long the failed attempt took.
                    var startDecompress = DateTime.UtcNow;

                    try
                    {
                        // The key is obtained from the user log on code and the data container ID.
                        var compressionKeyBytes   = GetEncryptionKey(owner, executionOptions, true, userLogOnCode, dataContainerId);
                        // The file bytes are first decoded into an AES tuple; the long-message
                        // decryption then returns the plaintext as a segment, optionally using the
                        // custom RSA key and label.
                        var tupleFromFileContents = AesTuple.DecodeInPlace(owner, executionOptions, compressedFileContents, "http disk cache");

                        compressedDataSegment = StrongAsymmetricKey.DecryptAesLongMessageToSegment(owner, executionOptions, tupleFromFileContents, compressionKeyBytes, customRsaKeyToExtractPrivateFrom, customRsaKeyLabel);

                        var toc     = DateTime.UtcNow - startDecompress;
                        var tocInMs = toc.TotalMilliseconds;

                        // A null segment counts as 0 bytes for the statistics and the trace.
                        var decryptedLength = compressedDataSegment?.Count ?? 0;

                        httpFetchAndCacheStatistics.IncrementHttpDiskCacheReadDecrypt(owner, executionOptions, decryptedLength, tocInMs);

                        // Only decryptions slower than 250 ms are traced, at Debug level; for
                        // example, 400 ms for 2000000 bytes logs "took rather long (400 ms,
                        // 2,000,000 bytes)" under a culture with comma grouping.
                        if (tocInMs > 250)
                        {
                            DraritixTrace.WriteLine(owner, executionOptions, $"Decryption of '{cacheId}' took rather long ({tocInMs:N0} ms, {decryptedLength:N0} bytes).", "itgengpr131", LoggingLevel.Debug, partitionCode: partitionCode, objectName: tableName, bytes: decryptedLength);
                        }
                    }
                    catch (CryptographicException cryptographicException)
                    {
                        // A cryptographic failure is treated as a cache miss rather than an error.
                        // The optional delete runs in its own try so that a failed removal is only
                        // logged and cannot turn the miss into an exception.
                        DraritixTrace.WriteLine(owner, executionOptions, $"Invalid encrypted disk cache file '{diskCacheFilePath}' due to cryptographic problem: {cryptographicException}", "itgengpr132", LoggingLevel.Warning, partitionCode: partitionCode, objectName: tableName);

                        httpResponseCacheObject = default;
                        executionStatistics = default;
                        httpFetchAndCacheStatistics.IncrementHttpDiskCacheMisses(owner, executionOptions, false, false, true, (DateTime.UtcNow - startDecompress).TotalMilliseconds, self.Name);

                        if (removeFileOnCryptographicException)
                        {
                            try
                            {
                                DraritixTrace.WriteLine(owner, executionOptions, $"Try to remove the invalid encrypted disk cache file, ignoring problems.", "itgengpr133", LoggingLevel.Debug, partitionCode: partitionCode, objectName: tableName);

                                ManagedFilesUtility.DeleteFile(owner, executionOptions, sqlExecutionStep, managedFileContext, diskCacheFilePath, self.Name, dataContainerId, dataContainerAlias, partitionCode, catalogName, schemaName, safeObjectName, callSafeNameOverrule, true);
                            }
                            catch (Exception ex)
                            {
                                DraritixTrace.WriteLine(owner, executionOptions, $"Removal of disk cache file failed: {ex}", "itgengpr134", LoggingLevel.Warning, partitionCode: partitionCode, objectName: tableName);
                            }
                        }

                        return false;
                    }
                    catch (DraritixCryptographicException draritixCryptographicException)
                    {
                        // DraritixCryptographicException gets the same handling as
                        // CryptographicException: trace, miss counter, best-effort delete and
                        // return false.
                        DraritixTrace.WriteLine(owner, executionOptions, $"Invalid encrypted disk cache file '{diskCacheFilePath}' due to Draritix controlled cryptographic problem: {draritixCryptographicException}", "itgengpr135", LoggingLevel.Warning, partitionCode: partitionCode, objectName: tableName);

                        httpResponseCacheObject = default;
                        executionStatistics = default;
                        httpFetchAndCacheStatistics.IncrementHttpDiskCacheMisses(owner, executionOptions, false, false, true, (DateTime.UtcNow - startDecompress).TotalMilliseconds, self.Name);

                        if (removeFileOnCryptographicException)
                        {
                            try
                            {
                                DraritixTrace.WriteLine(owner, executionOptions, $"Try to remove the invalid encrypted disk cache file, ignoring problems.", "itgengpr136", LoggingLevel.Debug, partitionCode: partitionCode, objectName: tableName);

                                ManagedFilesUtility.DeleteFile(owner, executionOptions, sqlExecutionStep, managedFileContext, diskCacheFilePath, self.Name, dataContainerId, dataContainerAlias, partitionCode, catalogName, schemaName, safeObjectName, callSafeNameOverrule, true);
                            }
                            catch (Exception ex)
                            {
                                DraritixTrace.WriteLine(owner, executionOptions, $"Removal of disk cache file failed: {ex}", "itgengpr137", LoggingLevel.Warning, partitionCode: partitionCode, objectName: tableName);
                            }
                        }

                        return false;
                    }
                    catch (ValidationException validationException) when (
                        validationException.MessageCode == "itgenday009" ||
                        validationException.MessageCode == "itgenday080" ||
                        validationException.MessageCode == "itgenday013" ||
                        validationException.MessageCode == "itgenday014" ||
                        validationException.MessageCode == "itgenday023" ||
                        validationException.MessageCode == "itgenday024" ||
                        validationException.MessageCode == "itgenday025" ||
                        validationException.MessageCode == "itgenday026" ||
                        validationException.MessageCode == "itgenday032" ||
                        validationException.MessageCode == "itgenday033" ||
                        validationException.MessageCode == "itgenday034" ||
                        validationException.MessageCode == "itgenday035" ||
                        validationException.MessageCode == "itgenale013" ||
                        validationException.MessageCode == "itgenale011" ||
                        validationException.MessageCode == "itgenale003" ||
                        validationException.MessageCode == "itgenale005" ||
                        validationException.MessageCode == "itgenale006" ||
                        validationException.MessageCode == "itgenale007" ||
                        validationException.MessageCode == "itgenale008" ||
                        validationException.MessageCode == "itgenale009" ||
                        validationException.MessageCode == "itgenale010"
                    )
                    {
                        // Only the validation message codes listed in the filter count as an
                        // invalid file and a plain miss; unlike the cryptographic cases, the file
                        // is not deleted here.
                        DraritixTrace.WriteLine(owner, executionOptions, $"Invalid encrypted disk cache file '{diskCacheFilePath}' according to recognized custom logic: {validationException}", "itgengpr170", LoggingLevel.Warning, partitionCode: partitionCode, objectName: tableName);

                        httpResponseCacheObject = default;
                        executionStatistics = default;
                        httpFetchAndCacheStatistics.IncrementHttpDiskCacheMisses(owner, executionOptions, false, false, true, (DateTime.UtcNow - startDecompress).TotalMilliseconds, self.Name);

                        return false;
                    }
                    catch (Exception ex)
                    {
                        // Any other exception, including a ValidationException with an unlisted
                        // code, is logged at Error, counted with the third flag false, and
                        // rethrown to the outer catch.
                        if (ex is ValidationException)
                        {
                            DraritixTrace.WriteLine(owner, executionOptions, $"Invalid encrypted disk cache file '{diskCacheFilePath}' according to custom logic: {ex}", "itgengpr138", LoggingLevel.Error, partitionCode: partitionCode, objectName: tableName);
                        }
                        else
                        {
                            DraritixTrace.WriteLine(owner, executionOptions, $"Invalid encrypted disk cache file '{diskCacheFilePath}' according to other exception of type {ex.GetType().Name}: {ex}", "itgengpr139", LoggingLevel.Error, partitionCode: partitionCode, objectName: tableName);
                        }

                        httpFetchAndCacheStatistics.IncrementHttpDiskCacheMisses(owner, executionOptions, false, false, false, (DateTime.UtcNow - startDecompress).TotalMilliseconds, self.Name);

                        throw;
                    }

                    // Set only after decryption succeeded; each failure path above returns or
                    // throws first.
                    isEncrypted = true;
                }
                else
                {
                    // Without encryption, the segment wraps the whole file array without copying
                    // it.
                    compressedDataSegment = compressedFileContents != null ? new ArraySegment<byte>(compressedFileContents) : null;

                    isEncrypted = false;
                }

                byte[] decompressedFileContents; 
                int    decompressedLength;

                // Streaming is possible only without a preamble, because the preamble path hands
                // the full decompressed byte array to FromJson.
                if (bodyAsStream && !expectPreamble)
                {
                    responseBodyStream = CompressionUtility.OpenReadDecompressedSegment(owner, executionOptions, compressedDataSegment, ref isDecompressed, ref bytesDecompressed);

                    decompressedFileContents = default;

                    // bytesDecompressed is a long, so it is clamped to int; for example 3000000000
                    // becomes 2147483647, and an unknown count becomes 0.
                    decompressedLength = bytesDecompressed.HasValue ? (int)Math.Min(int.MaxValue, bytesDecompressed.Value) : 0;
                }
                else
                {
                    // isDecompressed reports whether the data really was compressed, which decides
                    // whether the decompression statistic below is bumped.
                    decompressedFileContents = CompressionUtility.DecompressSegment(owner, executionOptions, compressedDataSegment, ref isDecompressed);

                    decompressedLength = decompressedFileContents?.Length ?? 0;
                }

                // Copied for the trace messages and for the outer catch's exception data.
                isDecompressedFinal = isDecompressed;

                if (isDecompressed)
                {
                    httpFetchAndCacheStatistics.IncrementHttpDiskCacheReadDecompress(owner, executionOptions, decompressedLength);
                }

                string unsupportedFormatMessage;

                if (expectPreamble)
                {
                    // A null result is handled below as an unsupported format, with
                    // unsupportedFormatMessage included in the trace.
                    httpResponseCacheObject = HttpResponseCacheObject.FromJson(owner, executionOptions, decompressedFileContents, true, out unsupportedFormatMessage);
                }
                else
                {
                    unsupportedFormatMessage = null;

                    // Without a preamble, the raw body is wrapped in a new cache object with
                    // status OK and the current data container ID; the identity checks below apply
                    // only in preamble mode.
                    httpResponseCacheObject = new HttpResponseCacheObject(
                        owner,
                        executionOptions,
                        decompressedFileContents,
                        null,
                        null,
                        null,
                        null,
                        null,
                        null,
                        dataContainerId,
                        null,
                        null,
                        HttpStatusCode.OK,
                        partitionCode: partitionCode,
                        objectName: tableName,
                        null
                    );

                    // In streaming mode the byte array is null, so the binary body length is taken
                    // from the stream's decompressed count instead.
                    if (responseBodyStream != null)
                    {
                        httpResponseCacheObject.ResponseBinaryBodyLength = decompressedLength;
                    }
                }

                // Reached only when the preamble could not be parsed; this counts as a miss with
                // the first flag true.
                if (httpResponseCacheObject == null)
                {
                    DraritixTrace.WriteLine(owner, executionOptions, $"Found payload in unsupported HTTP disk cache format in file '{diskCacheFilePath}': {unsupportedFormatMessage}, compressed {isDecompressedFinal}, encrypted {isEncrypted}.", "itgengpr140", LoggingLevel.Warning, partitionCode: partitionCode, objectName: tableName);

                    httpResponseCacheObject = default;
                    executionStatistics     = default;
                    httpFetchAndCacheStatistics.IncrementHttpDiskCacheMisses(owner, executionOptions, true, false, false, null, self.Name);

                    return false;
                }

                // The URL must match exactly; a null expectedUrl skips this check.
                if (expectPreamble &&
                    expectedUrl != null &&
                    httpResponseCacheObject.Url != expectedUrl
                   )
                {
                    DraritixTrace.WriteLine(owner, executionOptions, $"Ignore HTTP disk cache file '{diskCacheFilePath}' due to incorrect contents. Expected URL '{expectedUrl}', URL in file is '{httpResponseCacheObject.Url}', created on {httpResponseCacheObject.CreationDateUtc} UTC, compressed {isDecompressedFinal}, encrypted {isEncrypted}.", "itgengpr141", LoggingLevel.Warning, partitionCode: partitionCode, objectName: tableName);

                    httpResponseCacheObject = default;
                    executionStatistics     = default;

                    httpFetchAndCacheStatistics.IncrementHttpDiskCacheMisses(owner, executionOptions, false, true, false, null, self.Name);

                    return false;
                }

                // Only apply when an explicit preamble is used.
                if (expectPreamble &&
                    httpResponseCacheObject.DataContainerId != dataContainerId
                   )
                {
                    // A file written for another data container is ignored as incorrect content
                    // rather than served.
                    DraritixTrace.WriteLine(owner, executionOptions, $"Ignore HTTP memory cache due to incorrect contents. Expected data container ID '{dataContainerId}', data container ID in file is '{httpResponseCacheObject.DataContainerId}', created on {httpResponseCacheObject.CreationDateUtc} UTC, compressed {isDecompressedFinal}, encrypted {isEncrypted}. URL: {expectedUrl}", "itgengpr142", LoggingLevel.Warning, partitionCode: partitionCode, objectName: tableName);

                    httpResponseCacheObject = default;
                    executionStatistics     = default;
                    httpFetchAndCacheStatistics.IncrementHttpDiskCacheMisses(owner, executionOptions, false, true, false, null, self.Name);

                    return false;
                }

                // Only apply when an explicit preamble is used.
                if (expectPreamble &&
                    httpResponseCacheObject.LogOnCode != userLogOnCode
                   )
                {
                    // The stored log on code must equal the current user's, so one user's cached
                    // response is not returned to another.
                    DraritixTrace.WriteLine(owner, executionOptions, $"Ignore HTTP memory cache due to incorrect contents. Expected user log on code '{userLogOnCode}', in file '{httpResponseCacheObject.LogOnCode}', compressed {isDecompressedFinal}, encrypted {isEncrypted}. URL: {expectedUrl}", "itgengpr143", LoggingLevel.Warning, partitionCode: partitionCode, objectName: tableName);

                    httpResponseCacheObject = default;
                    executionStatistics     = default;
                    httpFetchAndCacheStatistics.IncrementHttpDiskCacheMisses(owner, executionOptions, false, true, false, null, self.Name);

                    return false;
                }

                // A null maximum accepts any age; otherwise AcceptableAgeUtc decides from the
                // stored CreationDateUtc.
                if (maximumAgeSeconds == null ||
                    DataUtility.AcceptableAgeUtc(owner, executionOptions, httpResponseCacheObject.CreationDateUtc, maximumAgeSeconds)
                   )
                {
                    var     readCacheTics = DateTime.UtcNow;
                    // Unpacking is the last gate; when it fails, the method returns false with
                    // executionStatistics reset, while httpResponseCacheObject keeps the parsed
                    // object.
                    bool    isUnpacked    = TryUnpackToDataTableFromHttpCacheObject(owner, executionOptions, httpResponseCacheObject);

                    if (isUnpacked)
                    {
                        var binaryPayloadLength = httpResponseCacheObject.ResponseBinaryBodyLength;
                        var textPayloadLength = httpResponseCacheObject.ResponseTextBodyLength;

                        // elapsedInMilliseconds4 covers the whole call since start, and
                        // elapsedInMilliseconds3 covers only the time since unpacking began.
                        var elapsedInMilliseconds4 = (DateTime.UtcNow - start).TotalMilliseconds;
                        var elapsedInMilliseconds3 = (DateTime.UtcNow - readCacheTics).TotalMilliseconds;

                        // Zero because the response came from disk, not from the network.
                        var millisecondsNetworkDelay = 0;

                        // The statistics are built from the stored response, so the URL, headers,
                        // status, creation date and correlation IDs reflect the original fetch.
                        executionStatistics = new ExecutionStatistics(
                            httpResponseCacheObject.Url,
                            httpResponseCacheObject.ResponseHeaders,
                            false,
                            true,
                            cacheId,
                            httpResponseCacheObject.ResponseTextBodyLength,
                            httpResponseCacheObject.ResponseContentType,
                            httpResponseCacheObject.ResponseStatusCode,
                            httpResponseCacheObject.CreationDateUtc,
                            httpResponseCacheObject.RemoteCorrelationIds,
                            null
                        );

                        // Registers a READ session I/O whose size is the binary plus the text body
                        // length; the returned record is stamped with the cached creation date and
                        // linked back into executionStatistics.
                        var loggedSessionIo = self.RegisterSessionIO(
                            owner,
                            executionOptions,
                            sqlExecutionStep,
                            "READ",
                            start,
                            elapsedInMilliseconds4,
                            elapsedInMilliseconds3,
                            diskFileReadInMs,
                            millisecondsNetworkDelay,
                            true,
                            expectedUrl,
                            null,
                            null,
                            httpResponseCacheObject.PartitionCode,
                            httpResponseCacheObject.ResponseBinaryBodyLength + httpResponseCacheObject.ResponseTextBodyLength,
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
                            false,
                            true,
                            false,
                            correlationId: cacheId,
                            isSharedEnvironment: httpResponseCacheObject.IsSharedEnvironment,
                            isInternal: httpResponseCacheObject.IsInternalOnly
                        );

                        loggedSessionIo.CachedDataCreationDateUtc = httpResponseCacheObject.CreationDateUtc;

                        executionStatistics.LoggedSessionIO = loggedSessionIo;

                        // One builder produces two trace lines and is cleared between them.
                        var sb = new StringBuilder(256);

                        sb.Append("Found results already in disk cache as ID '");
                        sb.Append(cacheId);
                        sb.Append("' in file '");
                        sb.Append(diskCacheFilePath);
                        sb.Append("' (created ");
                        // The creation time is printed in a fixed day-month-year pattern with five
                        // fractional second digits.
                        sb.Append(httpResponseCacheObject.CreationDateUtc.ToString("dd'-'MM'-'yyyy' 'HH':'mm':'ss'.'fffff"));
                        sb.Append(" UTC");

                        sb.Append(", ");

                        // For example, a maximum of 86400 renders as "maximum age 86,400 sec"
                        // under a culture with comma grouping, while null renders as "no maximum
                        // age".
                        if (!maximumAgeSeconds.HasValue)
                        {
                            sb.Append("no maximum age");
                        }
                        else
                        {
                            sb.Append("maximum age ");
                            sb.AppendFormat("{0:N0}", maximumAgeSeconds);
                            sb.Append(" sec");
                        }

                        sb.Append(").");

                        DraritixTrace.WriteLine(owner, executionOptions, sb.ToString(), "itgengpr144", LoggingLevel.Debug, partitionCode: partitionCode, objectName: tableName, milliseconds: elapsedInMilliseconds4, bytes: binaryPayloadLength + textPayloadLength);

                        sb.Clear();

                        sb.Append("Compressed: ");
                        sb.Append(isDecompressedFinal);
                        sb.Append(", ");

                        sb.Append("encrypted: ");
                        sb.Append(isEncrypted);
                        sb.Append(", ");

                        sb.Append("compressed/encrypted: ");
                        sb.AppendFormat("{0:N0}", compressedDataSegment?.Count ?? 0);
                        sb.Append(" bytes");
                        sb.Append(", ");

                        sb.Append("decompressed/decrypted: ");
                        sb.AppendFormat("{0:N0}", decompressedLength);
                        sb.Append(" bytes");
                        sb.Append(", ");

                        sb.Append("decompressed/decrypted payload: ");

                        // Each length is appended only when nonzero; for example, binary 0 and
                        // text 1200 give "1,200 char", and both zero give " none".
                        if (binaryPayloadLength != 0)
                        {
                            sb.AppendFormat("{0:N0}", binaryPayloadLength);
                            sb.Append(" byte");
                        }

                        if (textPayloadLength != 0)
                        {
                            sb.AppendFormat("{0:N0}", textPayloadLength);
                            sb.Append(" char");
                        }

                        if (textPayloadLength == 0 && binaryPayloadLength == 0)
                        {
                            sb.Append(" none");
                        }

                        sb.Append(", ");

                        sb.Append("rows: ");
                        sb.AppendFormat("{0:N0}", httpResponseCacheObject.RowCount);
                        sb.Append(".");

                        // This trace carries the cumulative disk cache counters read from the
                        // shared statistics; it runs before the hit counter is incremented, so the
                        // hit total shown excludes this call.
                        DraritixTrace.WriteLine(owner, executionOptions, sb.ToString(),
                                                 "itgengpr292",
                                                 LoggingLevel.Debug,
                                                 null,
                                                 null,
                                                 elapsedInMilliseconds4,
                                                 binaryPayloadLength + textPayloadLength,
                                                 null,
                                                 null,
                                                 tableName,
                                                 partitionCode,
                                                 null,
                                                 null,
                                                 httpFetchAndCacheStatistics.GetHttpDiskCacheHits(owner, executionOptions),
                                                 httpFetchAndCacheStatistics.GetHttpDiskCacheMisses(owner, executionOptions),
                                                 httpFetchAndCacheStatistics.GetHttpDiskCacheIncorrectContentHits(owner, executionOptions),
                                                 httpFetchAndCacheStatistics.GetHttpDiskCacheUnsupportedFormatHits(owner, executionOptions),
                                                 httpFetchAndCacheStatistics.GetHttpDiskCacheUnsupportedEncryptionHits(owner, executionOptions),
                                                 compressedDataSegment?.Count ?? 0,
                                                 decompressedLength,
                                                 httpResponseCacheObject.RowCount
                        );

                        // The hit is counted only after tracing, and the step-level counter is
                        // bumped when a SQL execution step is present.
                        httpFetchAndCacheStatistics.IncrementHttpDiskCacheHits(owner, executionOptions, self.Name);

                        // For calls on object-level.
                        sqlExecutionStep?.IncrementApiCallsDiskCache(owner, executionOptions);

                        return true;
                    }

                    executionStatistics = default;

                    return false;
                }

                // An entry that is too old is a normal miss, traced at Debug level with the age
                // limit and the creation time.
                DraritixTrace.WriteLine(owner, executionOptions, $"Found too old results in disk cache as ID '{cacheId}' in file '{diskCacheFilePath}' (created {httpResponseCacheObject.CreationDateUtc} UTC, maximum age {maximumAgeSeconds:N0} sec, compressed {isDecompressedFinal}, encrypted {isEncrypted}).", "itgengpr145", LoggingLevel.Debug, partitionCode: partitionCode, objectName: tableName);

                httpResponseCacheObject = default;
                executionStatistics = default;
                httpFetchAndCacheStatistics.IncrementHttpDiskCacheMisses(owner, executionOptions, false, false, false, null, self.Name);

                return false;
            }
            catch (Exception exception)
            {
                // Recognize administrative information when busy.
                exception.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-get-disk-cache-id", cacheId);
                // Cache context is attached to the exception's Data before the rethrow, including
                // the rethrows from the inner handlers; the nullable flags show null when the
                // failure happened before that stage.
                exception.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-get-disk-cache-max-age-sec", maximumAgeSeconds);
                exception.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-get-disk-cache-expected-url", expectedUrl);
                exception.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-get-disk-cache-file-path", diskCacheFilePath);
                exception.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-get-disk-cache-compressed", isDecompressedFinal);
                exception.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-get-disk-cache-encrypted", isEncrypted);
                exception.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-exception-over-web-data-container-id", dataContainerId);
                exception.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-exception-partition", partitionCode);

                throw;
            }
        }
    }
}
