using System;
using System.Collections.Generic;
using System.Net;
using Newtonsoft.Json;
using System.Text.Json.Serialization;

using Draritix.Basics;

namespace Draritix.Data
{
    /// <summary>
    /// A request using the native platform of a provider, e.g. Microsoft 365.
    /// </summary>
    public class NativePlatformScalarRequest
    {
        /* Request definition. */

        /// <summary>
        /// URL for external (aka native) access to the platform API.
        ///
        /// Example: <c>https://api.businesscentral.dynamics.com/v2.0/{tenantId}/PRODUCTION/api/v2.0/companies({companyId})/generalLedgerEntries</c>.
        /// </summary>
        public string Url { get; set; }

        /// <summary>
        /// The HTTP method: GET, PATCH, PUT, DELETE, POST.
        /// </summary>
        public string HttpMethod { get; set; }

        /// <summary>
        /// The HTTP headers: a hash from name to value.
        /// </summary>
        public Dictionary<string, string> HttpHeaders { get; set; }

        /// <summary>
        /// The group of the system originating the request, for instance SynchronousQueue.
        /// Combined with the reference makes the resulting row unique.
        /// </summary>
        public string OrigSystemGroup { get; set; }

        /// <summary>
        /// The text to post.
        /// </summary>
        public string PayloadText { get; set; }

        /// <summary>
        /// The content type of the payload, such as <c>text/plain</c>, <c>application/json</c>, etc.
        /// </summary>
        public string ContentType { get; set; }

        /// <summary>
        /// The reference of the system originating the request, for instance a row primary key.
        /// Combined with the group makes the resulting rows unique.
        /// </summary>
        public string OrigSystemReference { get; set; }

        /// <summary>
        /// Whether to not actually execute the request but validate it only. Defaults to false.
        /// </summary>
        public bool DryRun { get; set; }
        
        /// <summary>
        /// Whether a dataflow giving access to the result via a blob is preferred ('true'), to get specific binary results.
        /// Defaults to false.
        /// </summary>
        public bool BlobPreferred { get; set; }

        /// <summary>
        /// Whether to raise and error on execution failures, instead of returning the error message in a component. Defaults to false.
        /// </summary>
        public bool FailOnError { get; set; }
        
        /* Result. */

        /// <summary>
        /// Whether the call succeeded.
        /// </summary>
        public bool Successful { get; internal set; }
        
        /// <summary>
        /// When the result set has a single component and a single row and the value is a text, the result text.
        /// </summary>
        public string ResultText { get; internal set; }
        
        /// <summary>
        /// When the result set has a single component and a single row and the value is a datetime, the result date/time.
        /// </summary>
        public DateTime? ResultDateTime { get; internal set; }

        /// <summary>
        /// When the result set has a single component and a single row and the value is a number, the result number.
        /// </summary>
        public decimal? ResultNumber { get; internal set; }
        
        /// <summary>
        /// When the result set has a single component and a single row and the value is a binary, the result binary.
        /// </summary>
        public byte[] ResultBlob { get; internal set; }
        
        /// <summary>
        /// Date/time execution started.
        /// </summary>
        public DateTime DateStartedUtc { get; internal set; }
        
        /// <summary>
        /// Date/time execution ended.
        /// </summary>
        public DateTime DateEndedUtc { get; internal set; }
        
        /// <summary>
        /// Duration in milliseconds between start and end of execution.
        /// </summary>
        public double DurationMs { get { return (this.DateEndedUtc - this.DateStartedUtc).TotalMilliseconds; } }

        /// <summary>
        /// HTTP status code, 200/.../299 if success, 400/.../410 if invalid request, 500 if server error. Not filled if no HTTP-request was made, for instance because of an invalid password.
        /// </summary>
        public HttpStatusCode? HttpStatusCode { get; internal set; }

        /// <summary>
        /// Runtime "using" id (incrementing for each SQL statement within a connection). For browsing in the logs.
        /// </summary>
        public long TransactionId { get; internal set; }

        /// <summary>
        /// Code of the error message, if not successful.
        /// </summary>
        public string ErrorMessageCode { get; internal set; }

        /// <summary>
        /// Text of the error message, to display, if not successful.
        /// </summary>
        public string ErrorMessageText { get; internal set; }

        /* Caching */

        /// <summary>
        /// Whether to retrieve the answer from the HTTP disk cache.
        ///
        /// When 'true' and the answer is available in the HTTP disk cache, then that answer is used.
        /// </summary>
        public bool? RetrieveFromHttpDiskCache { get; set; }
        
        /// <summary>
        /// Whether to store the answer in the HTTP disk cache, for later requests that retrieve
        /// from it.
        /// </summary>
        public bool? StoreInHttpDiskCache { get; set; }
        
        /// <summary>
        /// Maximum age in seconds of an answer retrieved from the HTTP disk cache.
        /// </summary>
        public int? RetrieveFromHttpDiskCacheMaxAgeSec { get; set; }

        /// <summary>
        /// Maximum age in seconds an answer stored in the HTTP disk cache stays usable.
        /// </summary>
        public int? StoreAnswerInDiskCacheMaxAgeSec { get; set; }

        /// <summary>
        /// Whether to retrieve the answer from the HTTP memory cache, the in-process counterpart of
        /// the disk cache.
        /// </summary>
        public bool? RetrieveFromHttpMemoryCache { get; set; }
        
        /// <summary>
        /// Whether to store the answer in the HTTP memory cache.
        /// </summary>
        public bool? StoreInHttpMemoryCache { get; set; }

        /// <summary>
        /// Maximum age in seconds of an answer retrieved from the HTTP memory cache.
        /// </summary>
        public int? RetrieveFromHttpMemoryCacheMaxAgeSec { get; set; }

        /// <summary>   
        /// Maximum number of seconds for execution.
        /// </summary>
        public int? TimeoutSec { get; set; }

        /// <summary>
        /// Stores a raw result in exactly one of the four typed result properties and marks the
        /// call successful. A null result leaves all four null and still counts as success.
        /// </summary>
        public void SetResult(GlobalState owner, ExecutionOptions executionOptions, object result)
        {
            // Clear every typed result first, so a request reused for a second call never keeps a
            // value from the first one next to the new one.
            ResultBlob = null;
            ResultText = null;
            ResultDateTime = null;
            ResultNumber = null;

            if (result != null)
            {
                // The order of the type checks matters: a byte array must go to the blob before
                // the numeric check could claim it, and a single byte, itself numeric, is also
                // kept as a one-byte blob rather than a number.
                if (result is byte[] theResultBlob)
                {
                    ResultBlob = theResultBlob;
                }
                else if (result is byte)
                {
                    byte theResultBlobWrapped = (byte)result;
                    // A single byte such as 0x2A becomes a blob of length 1, not the number 42.
                    ResultBlob = new[] { theResultBlobWrapped };
                }
                else if (result is string theResultText)
                {
                    ResultText = theResultText;
                }
                else if (result is DateTime)
                {
                    DateTime theResultDateTime = (DateTime)result;
                    // Date/time results are normalized to UTC, in line with the UTC start and end
                    // dates of this request.
                    ResultDateTime = DataUtility.ConvertDateTimeKindToUtc(owner, executionOptions, theResultDateTime);
                }
                else if (DataUtility.IsNumericType(owner, executionOptions, result.GetType()))
                {
                    // Every numeric type is widened to decimal, so callers read one property
                    // whatever the provider returned, for instance an int 7 or a double 7.5.
                    ResultNumber = DataUtility.ConvertToDecimal(owner, executionOptions, result);
                }
                else
                {
                    // Any other type, for instance a Guid or a boolean, falls back to its text
                    // form, so a non-null result always fills one property.
                    ResultText = DataBasicUtility.ConvertToString(owner, executionOptions, result);
                }
            }

            // Successful is set last and unconditionally here; SetHttpResult overrides it
            // afterwards based on the status code.
            Successful = true;
        }

        /// <summary>
        /// Like SetResult, but success then depends on the HTTP status: 200 to 299 succeed, any
        /// other status fails even when a result body was stored.
        /// </summary>
        public void SetHttpResult(GlobalState owner, ExecutionOptions executionOptions, object result, HttpStatusCode? httpStatusCode)
        {
            // The result is stored before the status is judged, so a failing call such as a 404
            // still exposes its body, for example as ResultText.
            SetResult(owner, executionOptions, result);

            this.HttpStatusCode = httpStatusCode;
            // Without a status code no HTTP request was made, and the call counts as successful;
            // only an actual status outside 200..299 marks failure.
            Successful =
                !httpStatusCode.HasValue ||
                (((int)httpStatusCode >= 200) && ((int)httpStatusCode <= 299));
        }

        /// <summary>
        /// Fills only the error text from the exception and all its messages; Successful and
        /// ErrorMessageCode are left untouched, so the caller must set those itself.
        /// </summary>
        internal void SetExceptionDetails(GlobalState owner, ExecutionOptions executionOptions, Exception e)
        {
            ErrorMessageText =
                e.GetAllMessages(
                    owner,
                    executionOptions,
                    false,
                    null,
                    true,
                    true,
                    true,
                    true);
        }
    }
}
