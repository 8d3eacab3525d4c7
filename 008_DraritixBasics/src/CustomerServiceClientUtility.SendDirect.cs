/*
 * Sends one HTTP request (POST by default) with a byte payload to the Customer Service and returns
 * the response body as text with trailing whitespace removed. The request is built by HttpHelper,
 * then gets the caller's cookies, a clamped read/write timeout, optional X-Draritix-* headers
 * taken from the execution options, and client-hint headers describing the machine. When the
 * service answers with an HTTP error, the body is parsed in turn as either of two JSON error
 * formats and rethrown as a typed Draritix exception. If neither format matches, the raw body and
 * details are attached to the original exception's Data. Every failure is annotated with the
 * request parameters, and the finally block records call statistics and elapsed time whether the
 * call succeeded or not.
 */
using System;
using System.IO;
using System.Linq;
using System.Net;

namespace Draritix.Basics
{
    /// <summary>
    /// Draritix Customer Service utilities.
    /// </summary>
    public static partial class CustomerServiceClientUtility
    {
        #region POST



        /// <summary>
        /// Builds, sends and reads one request; method defaults to "POST", and the body is written
        /// only for that exact value. The timeout is used both for the request timeout and for its
        /// read/write timeout. On failure it always rethrows, either the caught exception or a
        /// translated Draritix exception, after attaching diagnostic data.
        /// </summary>
        private static string SendDirect(
            GlobalState owner,
            ExecutionOptions executionOptions,
            IBasicProviderManager manager,
            string url,
            byte[] uncompressedData,
            string userAgent,
            bool compress,
            long timeoutMs,
            System.Net.CookieContainer cookies,
            string acceptHeader,
            string contentTypeHeader,
            string method = "POST"
        )
        {
            // Taken before any work so that the elapsed time logged in the finally block covers
            // request building, sending and error handling.
            DateTime start = DateTime.UtcNow;

            string result = null;
            // Stays true unless the outer catch runs; RegisterCallStatistics in the finally block
            // reads it.
            bool success = true;

            // Never changed in this method, so requests are always built with isDeveloperMode
            // false.
            bool developerMode = false;

            IDraritixHttpRequest httpRequest;

            byte[] data;

            try
            {
                httpRequest = HttpHelper.GetHttpPostRequest(owner, executionOptions, manager, url, acceptHeader, userAgent,
                    timeoutMs, readWriteTimeoutMs: timeoutMs, httpVersion: 1, useCookies: false,
                    contentType: contentTypeHeader,
                    method: method,
                    isSessionMaintaining: true,
                    isDeveloperMode: developerMode);

                // The caller's container is assigned directly to the request, even though it was
                // built with useCookies: false.
                httpRequest.CookieContainer = cookies;

                // ReadWriteTimeout is an int while the parameter is a long, so larger values are
                // capped: 3,000,000,000 ms becomes 2,147,483,647 ms instead of wrapping to a
                // negative number.
                httpRequest.ReadWriteTimeout = timeoutMs > int.MaxValue
                    ? int.MaxValue
                    : (int)timeoutMs;

                if (compress)
                {
                    data = CompressionUtility.CompressBytes(owner, executionOptions, uncompressedData, L);
                }
                else
                {
                    data = uncompressedData;
                }

                // With compress false this catches a null uncompressedData before ContentLength
                // dereferences it, raising itgencsy218 instead of a NullReferenceException.
                if (data == null)
                {
                    throw new DraritixSystemException(owner, executionOptions,
                        "itgencsy218", "The payload is not allowed to be null.",
                        "Please contact Draritix Support.");
                }

                // ContentLength is set from the bytes that will be written, i.e. the compressed
                // array when compression ran.
                httpRequest.ContentLength = data.Length;

                // Each optional context header is added only when its option has text; empty or
                // null options send no header at all.
                if (!string.IsNullOrEmpty(executionOptions.GuiAction))
                {
                    httpRequest.Headers["X-Draritix-Action"] = executionOptions.GuiAction;
                }

                if (!string.IsNullOrEmpty(executionOptions.GuiLanguage))
                {
                    httpRequest.Headers["X-Draritix-Language"] =
                        executionOptions.GuiLanguage;
                }

                if (!string.IsNullOrEmpty(executionOptions.GuiModuleName))
                {
                    httpRequest.Headers["X-Draritix-Module-Name"] =
                        executionOptions.GuiModuleName;
                }

                if (!string.IsNullOrEmpty(executionOptions.GuiModuleVersion))
                {
                    httpRequest.Headers["X-Draritix-Module-Version"] =
                        executionOptions.GuiModuleVersion;
                }

                if (!string.IsNullOrEmpty(executionOptions.GuiOsUser))
                {
                    // Only the OS user goes through ToHeaderSafeValue; the other option values are
                    // set as they are.
                    httpRequest.Headers["X-Draritix-Os-User"] =
                        HttpHelper.ToHeaderSafeValue(executionOptions.GuiOsUser);
                }

                // PartyUid is nullable, so the header is added only when a value is present and
                // carries its ToString() form.
                if (executionOptions.PartyUid.HasValue)
                {
                    httpRequest.Headers["X-Draritix-PartyUid"] =
                        executionOptions.PartyUid!.ToString();
                }

                httpRequest.Headers["Sec-CH-UA-Platform"] = OsPlatformUtility.GetClientHintOSPlatformName(owner, executionOptions);
                httpRequest.Headers["Sec-Ch-Ua"]="CustomerServiceClientUtility";
                httpRequest.Headers["Sec-Ch-Ua-Model"] = BaseSystemHelper.GetComputerSystemModel(owner, executionOptions);
                // Converts physical memory from bytes to whole gibibytes by dividing by
                // 1,073,741,824: 17,179,869,184 bytes gives "16". N0 then formats it with no
                // decimals and the current culture's group separator.
                httpRequest.Headers["Device-Memory"] = $"{(BaseSystemHelper.GetPhysicalMemoryInBytes(owner, executionOptions)/(1024uL*1024*1024)):N0}";

                // A true compress flag ends the call here with itgencsy006, after the payload has
                // been compressed and the headers set; nothing is sent.
                if (compress)
                {
                    throw new DraritixSystemException(
                        owner, executionOptions,
                        "itgencsy006",
                        "Compression is not available for posting messages to the URL '" + url + "'.");
                }

                // The comparison is ordinal and case-sensitive, so "post" or any other method
                // sends no body from this call even though ContentLength was set.
                if (method == "POST")
                {
                    // Disposing the stream completes the request body before GetResponse is
                    // called.
                    using (Stream requestStream = httpRequest.GetRequestStream(owner, executionOptions))
                    {
                        requestStream.Write(data, 0, data.Length);
                    }
                }

                try
                {
                    using (IDraritixHttpResponse httpResponse = httpRequest.GetResponse(owner, executionOptions))
                    {
                        // StreamReader's default encoding handling (UTF-8 with byte-order-mark
                        // detection) decides how the body is decoded.
                        using (StreamReader sr = new StreamReader(httpResponse.GetResponseStream(owner, executionOptions)))
                        {
                            result = sr.ReadToEnd();
                        }

                        DraritixTrace.WriteLine(owner, executionOptions, $"Response status '{httpResponse.StatusCode}', length {httpResponse.ContentLength:N0}.",
                            "itgencsy070", LoggingLevel.Debug, loggingTags: LoggingTags.CustomerServiceLoggerTags);
                    }
                }
                catch (DraritixHttpException
                         httpException)
                {
                    DraritixTrace.WriteLine(owner, executionOptions,
                        $"A web exception occurred during communication with Customer Service for {method} on {url}: {httpException}",
                        "itgencsy071", LoggingLevel.Debug, loggingTags: LoggingTags.CustomerServiceLoggerTags, noExecutionOptionsHandlerId: httpException.GetNoExecutionOptionsHandlerId());

                    // Only the translated exception is inspected for status and body; when the
                    // translation returns null, the original exception is rethrown at the end of
                    // this catch with nothing added.
                    DraritixHttpException alternativeHttpException = HttpHelper.TryTranslateTransportFailure(owner, executionOptions, httpException);

                    if (alternativeHttpException != null)
                    {
                        string responseContent = null;
                        string contentEncoding = null;

                        // The body and its Content-Encoding are read only when the translated
                        // exception has both a payload and a status code; otherwise
                        // responseContent stays null and no structured parsing is tried.
                        if (alternativeHttpException.ResponsePayload != null)
                        {
                            if (alternativeHttpException.StatusCode.HasValue)
                            {
                                if (alternativeHttpException.StatusCode.Value ==
                                    HttpStatusCode.ServiceUnavailable)
                                {
                                    DraritixTrace.WriteLine(owner, executionOptions,
                                        "Customer Service reports unavailable.",
                                        "itgencsy289", loggingTags: LoggingTags.CustomerServiceLoggerTags);
                                }

                                // The status is stored on the original httpException, not the
                                // translated one, because the original is what gets rethrown when
                                // no structured error is recognised.
                                httpException.Data.AddOrKeepUntyped(
                                    owner, executionOptions, "draritix-httphelper-post-error-status", alternativeHttpException.StatusCode.Value.ToString(),
                                    logFindingAsError: false);

                                responseContent = alternativeHttpException.ResponseBody;
                                contentEncoding = alternativeHttpException.ResponsePayload.GetResponseHeader("Content-Encoding");
                            }
                        }

                        // Logged even when the encoding is null, in which case the quoted value is
                        // empty.
                        DraritixTrace.WriteLine(owner, executionOptions, "Error content is encoded as '" + contentEncoding + "'.", "itgencsy072", LoggingLevel.Debug, loggingTags: LoggingTags.CustomerServiceLoggerTags);

                        if (!string.IsNullOrEmpty(responseContent))
                        {
                            // A quick test for a brace, done before attempting JSON parsing; a
                            // body without "{" goes straight to being attached as plain text.
                            if (responseContent.Contains("{"))
                            {
                                CustomerService.Models.Errors.RootObject errorContainer;

                                try
                                {
                                    // First attempt: the primary error format with fields such as
                                    // ExceptionType, MessageCode and NaturalKey.
                                    errorContainer = _deserializeObjectWithErrorDetail<CustomerService.Models.Errors.RootObject>(owner,
                                        executionOptions,
                                        responseContent,
                                        BasicJsonUtility.DefaultJsonSerializerSettings);

                                    // JSON that parses but fills none of the six fields is treated
                                    // as not matching, so control moves on to the alternative
                                    // format.
                                    if (errorContainer != null &&
                                        errorContainer.ErrorMessage == null
                                        && errorContainer.ExceptionType == null
                                        && errorContainer.KindRequest == null
                                        && errorContainer.MessageCode == null
                                        && errorContainer.NaturalKey == null
                                        && errorContainer.StackTrace == null)
                                    {
                                        // Not relevant as there is no content.
                                        errorContainer = null;
                                    }
                                }
                                catch (Exception)
                                {
                                    DraritixTrace.WriteLine(owner, executionOptions,
                                        "Can't convert error from Draritix Customer Service using JSON error format. Read as text.",
                                        "itgencsy073", loggingTags: LoggingTags.CustomerServiceLoggerTags);
                                    errorContainer = null;
                                }

                                // A populated primary-format error always ends in a throw, so
                                // neither the plain-text path below nor the rethrow of
                                // httpException runs for it.
                                if (errorContainer != null)
                                {
                                    // A missing code falls back to itgencsy209, and a missing
                                    // message falls back to a translated text for an unknown
                                    // message.
                                    string messageCode = !string.IsNullOrEmpty(errorContainer.MessageCode)
                                        ? errorContainer.MessageCode
                                        : "itgencsy209";
                                    string errorMessage = !string.IsNullOrEmpty(errorContainer.ErrorMessage)
                                        ? errorContainer.ErrorMessage
                                        : Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_csy209_unknown_msg");

                                    Exception resultException;

                                    // The server's ExceptionType chooses the local exception
                                    // class. The system, SQL and validation branches keep the
                                    // server's kind, stack trace and natural key and wrap
                                    // httpException as the inner exception.
                                    if (errorContainer.ExceptionType == ExceptionTypeDraritixSystem)
                                    {
                                        resultException = new DraritixSystemException(owner, executionOptions,
                                            messageCode, errorMessage,
                                            errorContainer.KindRequest, errorContainer.StackTrace,
                                            errorContainer.NaturalKey,
                                            httpException);
                                    }
                                    else if (errorContainer.ExceptionType == ExceptionTypeDraritixSql)
                                    {
                                        resultException = new DraritixSqlException(owner, executionOptions,
                                            messageCode, errorMessage,
                                            errorContainer.KindRequest, errorContainer.StackTrace,
                                            errorContainer.NaturalKey,
                                            httpException);
                                    }
                                    else if (errorContainer.ExceptionType == ExceptionTypeValidation)
                                    {
                                        resultException = new ValidationException(owner, executionOptions,
                                            messageCode, errorMessage,
                                            errorContainer.KindRequest, errorContainer.StackTrace,
                                            errorContainer.NaturalKey,
                                            httpException);
                                    }
                                    else if (errorContainer.ExceptionType == ExceptionTypeOther)
                                    {
                                        // The "other" branch checks the raw MessageCode, not
                                        // messageCode: an empty server code gives itgencsy031 here
                                        // rather than the itgencsy209 fallback.
                                        if (string.IsNullOrEmpty(errorContainer.MessageCode))
                                        {
                                            resultException = new DraritixSystemException(
                                                owner, executionOptions,
                                                "itgencsy031", errorMessage);
                                        }
                                        else
                                        {
                                            resultException = new DraritixSystemException(
                                                owner, executionOptions,
                                                messageCode, errorMessage);
                                        }
                                    }
                                    else
                                    {
                                        // An unknown or null ExceptionType discards the server's
                                        // code and message and raises the fixed itgencsy042 error.
                                        resultException = new DraritixSystemException(
                                                owner, executionOptions,
                                                "itgencsy042", "An internal Draritix Customer Service error occurred.");
                                    }

                                    // Thrown from inside the inner catch, so the outer catch still
                                    // annotates it with the request details before it leaves the
                                    // method.
                                    throw resultException;
                                }
                                else
                                {
                                    CustomerService.Models.ErrorsAlt.RootObject errorAltContainer;

                                    try
                                    {
                                        // Second attempt: the alternative format, whose error sits
                                        // in an Error object with Code, Message and Details.
                                        errorAltContainer = _deserializeObjectWithErrorDetail<CustomerService.Models.ErrorsAlt.RootObject>(
                                            owner, executionOptions,
                                            responseContent, BasicJsonUtility.DefaultJsonSerializerSettings);
                                    }
                                    catch (Exception)
                                    {
                                        DraritixTrace.WriteLine(owner, executionOptions,
                                            "Can't convert error from Draritix Customer Service using JSON alternative error format. Read as text.",
                                            "itgencsy278", loggingTags: LoggingTags.CustomerServiceLoggerTags);
                                        errorAltContainer = null;
                                    }

                                    // A parsed document without an Error object is not used, and
                                    // handling falls through to attaching the text.
                                    if (errorAltContainer != null && errorAltContainer.Error != null)
                                    {
                                        string messageCode = !string.IsNullOrEmpty(errorAltContainer.Error.Code)
                                            ? errorAltContainer.Error.Code
                                            : "itgencsy279";
                                        string errorMessage = !string.IsNullOrEmpty(errorAltContainer.Error.Message)
                                            ? errorAltContainer.Error.Message
                                            : Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_csy209_unknown_msg");

                                        // The natural key comes from the first non-null detail
                                        // whose Code is exactly "NaturalKey" and whose Message has
                                        // text; a null Details list gives a null key.
                                        string message = errorAltContainer.Error.Details?.FirstOrDefault(n =>
                                            n != null &&
                                            n.Code == "NaturalKey" &&
                                            !string.IsNullOrEmpty(n.Message))?.Message;

                                        // Every alternative-format error is raised as a
                                        // DraritixSystemException, whatever its code, and has no
                                        // inner exception.
                                        throw new DraritixSystemException(owner, executionOptions,
                                            messageCode, errorMessage,
                                            naturalKey: message);
                                    }
                                }
                            }

                            // Reached when the body has no brace or neither JSON format matched;
                            // the body is logged at debug level.
                            DraritixTrace.WriteLine(owner, executionOptions,
                                "Can not process error as structed data: " +
                                responseContent, "itgencsy290", LoggingLevel.Debug,
                                loggingTags: LoggingTags.CustomerServiceLoggerTags);

                            // The raw body travels with the rethrown exception so callers can see
                            // the server's text.
                            httpException.Data.AddOrKeepUntyped(
                                owner, executionOptions, "draritix-httphelper-post-error-message",
                                responseContent,
                                logFindingAsError: false);
                        }

                        // The encoding is attached only when a header value was found, which needs
                        // a payload and status code on the translated exception.
                        if (!string.IsNullOrEmpty(contentEncoding))
                        {
                            httpException.Data.AddOrKeepUntyped(
                                owner, executionOptions, "draritix-httphelper-post-error-content-encoding",
                                contentEncoding,
                                logFindingAsError: false);
                        }
                    }

                    // A bare throw rethrows the original httpException and keeps its stack trace,
                    // now carrying the data added above.
                    throw;
                }
                catch (System.Net.Sockets.SocketException
                       socketException)
                {
                    DraritixTrace.WriteLine(owner, executionOptions, "Network socket exception for Customer Service.",
                        "itgencsy074", loggingTags: LoggingTags.CustomerServiceLoggerTags, noExecutionOptionsHandlerId: socketException.GetNoExecutionOptionsHandlerId());
                    // The socket error code is stored as text so it survives in the exception's
                    // Data alongside the message.
                    socketException.Data.AddOrKeepUntyped(
                        owner, executionOptions, "draritix-httphelper-post-socket-error-code", $"{socketException.SocketErrorCode}",
                        logFindingAsError: false);
                    throw;
                }

                // Runs only after a response was read without an exception, so result holds the
                // response body at this point.
                result = result.TrimEnd(ExtensionMethods.WhiteSpacesArray);
            }
            catch (Exception exception)
            {
                // Every exception leaving the try block is tagged with the request parameters,
                // including the typed ones thrown from the error parsing above.
                exception.Data.AddOrKeepUntyped(
                    owner, executionOptions, "draritix-post-message-url", url,
                    logFindingAsError: false);
                exception.Data.AddOrKeepUntyped(
                    owner, executionOptions, "draritix-post-message-user-agent", userAgent,
                    logFindingAsError: false);

                // Marks the call as failed for RegisterCallStatistics in the finally block.
                success = false;

                exception.Data.AddOrKeepUntyped(
                    owner, executionOptions, "draritix-post-message-compress", compress,
                    logFindingAsError: false);

                exception.Data.AddOrKeepUntyped(
                    owner, executionOptions, "draritix-post-message-accept-header", acceptHeader,
                    logFindingAsError: false);

                exception.Data.AddOrKeepUntyped(
                    owner, executionOptions, "draritix-post-message-content-type-header", contentTypeHeader,
                    logFindingAsError: false);

                // Thirty seconds is 30,000 ms, so a 30,000 timeout is not recorded and any other
                // value, such as 60,000, is.
                if (timeoutMs != TimeSpan.FromSeconds(30).TotalMilliseconds)
                {
                    exception.Data.AddOrKeepUntyped(
                        owner, executionOptions, "draritix-post-message-timeout-ms",
                        timeoutMs,
                        logFindingAsError: false);
                }

                if (exception is DraritixHttpException httpException)
                {
                    // Only a 500 response gets extra logging; other status codes are just rethrown
                    // with the data already attached.
                    if (httpException.StatusCode == HttpStatusCode.InternalServerError)
                    {
                        DraritixTrace.WriteLine(owner, executionOptions,
                            $"Web server internal server error occurred when posting message to '{HttpHelper.AnonymizeUrlWhenExternal(owner, executionOptions, url)}'.",
                            "itgencsy075", loggingTags: LoggingTags.CustomerServiceLoggerTags);

                        // Sent through the sensitive log because the debug information is taken
                        // from the raw response payload.
                        DraritixTrace.WriteSensitiveLine(owner, executionOptions,
                            HttpHelper.GetDebugInformation(owner, executionOptions, null, httpException.ResponsePayload, null,
                                false, out _, out _),
                            "itgencsy241", LoggingLevel.Debug, loggingTags: LoggingTags.CustomerServiceLoggerTags);

                        // result is non-null only when the body had been read before the failure;
                        // otherwise "(empty response)" is logged instead.
                        if (!string.IsNullOrEmpty(result))
                        {
                            DraritixTrace.WriteLine(owner, executionOptions, result,
                                "itgencsy076", LoggingLevel.Debug, loggingTags: LoggingTags.CustomerServiceLoggerTags);
                        }
                        else
                        {
                            DraritixTrace.WriteLine(owner, executionOptions,
                                "(empty response)",
                                "itgencsy300", LoggingLevel.Debug, loggingTags: LoggingTags.CustomerServiceLoggerTags);
                        }
                    }
                }

                throw;
            }
            finally
            {
                // Runs on success and failure alike, so every call is counted with its outcome and
                // duration measured from start.
                RegisterCallStatistics(
                    success,
                    (DateTime.UtcNow - start).TotalMilliseconds);

                // The URL is passed through AnonymizeUrlWhenExternal before it is logged, and the
                // line reads "POST" whatever method was used.
                DraritixTrace.WriteLine(owner, executionOptions, "POST on '" + HttpHelper.AnonymizeUrlWhenExternal(owner, executionOptions, url) + "'.",
                    "itgencsy077", LoggingLevel.Debug, elapsedTimeMs: (DateTime.UtcNow - start).TotalMilliseconds, loggingTags: LoggingTags.CustomerServiceLoggerTags);
            }

            // Reached only on success, so a caller never receives a null from a failed request;
            // failures always come back as exceptions.
            return result;
        }



        #endregion
    }
}
