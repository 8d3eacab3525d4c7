/*
 * Records each request in centralized monitoring. Invoke gets or creates the monitored-request
 * record from the injected IDraritixCentralizedMonitoring, swaps the response body for a
 * TrackingStream and runs the rest of the pipeline. Afterwards it fills in user identity and byte
 * counts and, when the configured phase includes SignalStartEnd, sets the status, content type and
 * end time before finalizing the record. The optional LogPhase and OnRequestEnd delegates from the
 * monitoring options are awaited at the start and end. Pipeline exceptions are stored on the
 * record, logged and rethrown, so a failure still reaches the caller.
 */
using Draritix.Basics;
using Draritix.Web.Core.Authentication.Basic;

using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.DependencyInjection;

using System;
using System.Threading.Tasks;

namespace Draritix.Web.Core.CentralizedMonitoring
{
    /// <summary>
    /// Middleware which intercepts and measures requests.
    /// </summary>
    public class CentralizedMonitoringMiddleware
    {
        private readonly RequestDelegate _next;
        private readonly CentralizedMonitoringMiddlewareOptions _options;

        /// <summary>
        /// Character cap that TruncateAnsweredStatusCode applies to the Accept and User-Agent
        /// header strings before they are parsed or traced.
        /// </summary>
        private const int AnsweredStatusCodeMaximumLength = 500;

        /// <summary>
        /// UseMiddleware builds this once when the pipeline is assembled, so these checks fail
        /// while the pipeline is being built rather than on each request.
        /// </summary>
        public CentralizedMonitoringMiddleware(RequestDelegate next, CentralizedMonitoringMiddlewareOptions options)
        {
            var gsExec = GlobalState.ForMethod(
                nameof(CentralizedMonitoringMiddleware)
                );

            var execTransBase = AspNetCoreHelper.GetDefaultExecutionOptions(
                gsExec,
                null
                , ".ctor"
                );

            if (null == next)
            {
                throw new DraritixSystemException(
                    owner: gsExec
                    , executionOptions: execTransBase
                    , validationCode: "itgenmme004"
                    , errorMessage: "Missing next request delegate."
                );
            }

            if (null == options)
            {
                throw new DraritixSystemException(
                    owner: gsExec
                    , executionOptions: execTransBase
                    , validationCode: "itgenmme005"
                    , errorMessage: "Missing options for next request delegate."
                );
            }

            _next = next;
            _options = options;

            // Only Unset is rejected. Any other value, including combined flags, is accepted, and
            // Invoke tests each flag on its own with a bitwise AND.
            if (CentralizedMonitoringMiddlewarePhase.Unset == _options.Phase)
            {
                throw new DraritixSystemException(
                    owner: gsExec
                    , executionOptions: execTransBase
                    , validationCode: "itgenmme012"
                    , errorMessage: $"Invalid middleware phase '{options.Phase}'."
                );
            }

            DraritixTrace.WriteLine(
                level: LoggingLevel.Debug
                , owner: gsExec
                , executionOptions: execTransBase
                , messageId: "itgenmme009"
                , message: $"Configured monitoring of requests."
                );
        }

        /// <summary>
        /// Runs once per request. ASP.NET Core resolves the monitoring parameter by method
        /// injection, so IDraritixCentralizedMonitoring must be registered, for example through
        /// AddDraritixCentralizedMonitoring.
        /// </summary>
        public async Task Invoke(HttpContext httpContext, IDraritixCentralizedMonitoring monitoring)
        {
            var (gsExec, execTransBase) = AspNetCoreHelper.GetRequestContext(httpContext);
            // Only GetOrAddMonitoredRequest receives this cancellation token; every later call
            // gets just execTransBase.
            var execTrans = AspNetCoreHelper.GetDefaultCancellationToken(
                gsExec
                , execTransBase
                , httpContext
                );

            try
            {
                // The returned record is used for the rest of the call. Because the identity steps
                // below write only fields that are still empty, any values already on it are kept.
                var monitoredRequest = await monitoring.GetOrAddMonitoredRequest(
                    gsExec
                    , execTransBase
                    , httpContext
                    , "itgenmme067"
                    , execTrans
                );

                // Read once and reused for the RequestFinished call, so both phase callbacks get
                // the same delegate instance.
                var logPhaseDelegate = monitoring.Options.LogPhase;

                if (null != logPhaseDelegate)
                {
                    await logPhaseDelegate(
                        gsExec
                        , execTransBase
                        , Phase.RequestStarted
                        , monitoredRequest
                    );
                }

                // Declared outside the try so the finally block can read them. streamTracked stays
                // null if the TrackingStream constructor throws, and the byte-count steps skip in
                // that case.
                TrackingStream streamTracked = null;
                Exception exceptionRaised = null;

                try
                {
                    // Position right after rewrite; middleware's own stream.

                    streamTracked = new TrackingStream(httpContext.Response.Body);
                    // Every later middleware writes through the tracking stream, so LengthWritten
                    // counts the response bytes as they pass this point in the pipeline.
                    httpContext.Response.Body = streamTracked;

                    await _next(httpContext);
                }
                catch (Exception ex)
                {
                    // Kept so the status code computed in the finally block can take the failure
                    // into account.
                    exceptionRaised = ex;

                    await monitoring.SetMonitoredRequestException(
                        gsExec
                        , execTransBase
                        , httpContext
                        , ex
                    );

                    // A bare throw keeps the stack trace. The finally block still runs, and the
                    // outer catch logs the failure before it propagates.
                    throw;
                }
                finally
                {
                    // Before anything else, identification of user and pool identity.
                    
                    if (string.IsNullOrEmpty(monitoredRequest.User))
                    {
                        // The identity fields are filled only after the pipeline has run, once
                        // later middleware may have set httpContext.User. Each field is written
                        // only while it is still empty.
                        var user = AspNetCoreHelper.GetPoolIdentityId(
                            gsExec,
                            execTransBase,
                            httpContext.User
                        );

                        monitoredRequest.User = user;
                    }

                    if (string.IsNullOrEmpty(monitoredRequest.UserEmailAddress))
                    {
                        var user = BasicAuthenticationUtility.GetEmailAddressFromClaims(
                            gsExec,
                            execTransBase,
                            httpContext
                        );

                        monitoredRequest.UserEmailAddress = user;
                    }

                    if (string.IsNullOrEmpty(monitoredRequest.UserEmailAddressOffered))
                    {
                        monitoredRequest.UserEmailAddressOffered = AspNetCoreHelper.GetEmailAddressOffered(
                            gsExec,
                            execTransBase,
                            httpContext
                        );
                    }

                    if (string.IsNullOrEmpty(monitoredRequest.PoolIdentityOffered))
                    {
                        monitoredRequest.PoolIdentityOffered = AspNetCoreHelper.GetPoolIdentityIdOffered(
                            gsExec,
                            execTransBase,
                            httpContext
                        );
                    }

                    // Phase is a set of flags, and the AND isolates one of them. For example,
                    // PreResponseCompression | SignalStartEnd enters this branch and the
                    // SignalStartEnd branch but not the PostResponseCompression one. The tracked
                    // byte count goes to CompressedResponseLengthNetwork here and to
                    // UncompressedResponseLengthNetwork in the next branch.
                    if (CentralizedMonitoringMiddlewarePhase.PreResponseCompression == (_options.Phase & CentralizedMonitoringMiddlewarePhase.PreResponseCompression) 
                        && null != streamTracked)
                    {
                        monitoredRequest.CompressedResponseLengthNetwork = streamTracked.LengthWritten;
                    }

                    if (CentralizedMonitoringMiddlewarePhase.PostResponseCompression == (_options.Phase & CentralizedMonitoringMiddlewarePhase.PostResponseCompression) 
                        && null != streamTracked)
                    {
                        monitoredRequest.UncompressedResponseLengthNetwork = streamTracked.LengthWritten;
                    }

                    // Only an instance with SignalStartEnd closes the record. Status, content type
                    // and end time are set before FinalizeMonitoredRequest, and the trace and end
                    // callbacks run afterwards, so they see the final values.
                    if (CentralizedMonitoringMiddlewarePhase.SignalStartEnd == (_options.Phase & CentralizedMonitoringMiddlewarePhase.SignalStartEnd))
                    {
                        var answeredStatusCode = AspNetCoreHelper.GetAnsweredStatusCode(
                            gsExec
                            , execTransBase
                            , httpContext
                            , exceptionRaised
                        );

                        monitoredRequest.StatusCode = answeredStatusCode;
                        monitoredRequest.ResponseContentType = httpContext.Response.ContentType;

                        // Taken after the pipeline and the identity steps but before finalizing,
                        // so the end time includes downstream work but not the finalize and
                        // callback time.
                        monitoredRequest.EndUtc = DateTime.UtcNow;

                        await monitoring.FinalizeMonitoredRequest(
                            gsExec
                            , execTransBase
                            , httpContext
                            , monitoredRequest
                        );

                        TraceAnsweredRequest(
                            gsExec,
                            execTransBase,
                            httpContext,
                            answeredStatusCode);

                        if (null != logPhaseDelegate)
                        {
                            await logPhaseDelegate(
                                gsExec
                                , execTransBase
                                , Phase.RequestFinished
                                , monitoredRequest
                            );
                        }

                        // OnRequestEnd runs last, after finalizing and after the RequestFinished
                        // log phase. Like LogPhase, it is skipped when null.
                        var onRequestEndDelegate = monitoring.Options.OnRequestEnd;

                        if (onRequestEndDelegate != null)
                        {
                            await onRequestEndDelegate(
                                gsExec
                                , execTransBase
                                , monitoredRequest
                            );
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Catches failures from the pipeline, which were already recorded above, and from
                // the monitoring calls themselves. It logs them at Error level with the full
                // exception text and rethrows so the host still sees the error.
                DraritixTrace.WriteLine(
                    owner: gsExec
                    , executionOptions: execTransBase
                    , messageId: "itgenmme032"
                    , level: LoggingLevel.Error
                    , message: $"Invocation of centralized monitoring middleware failed: {ex}");

                throw;
            }
        }

        /// <summary>
        /// Traces the completion of an answered request: method, request path,
        /// preferred response content type, raw and parsed client 'Accept'
        /// header, actually answered 'Content-Type', HTTP status code, etc.
        /// </summary>
        private static void TraceAnsweredRequest(GlobalState gsExec,
            ExecutionOptions execTransBase,
            HttpContext httpContext,
            int? answeredStatusCodeNullable)
        {
            // The Accept header values are joined into one string and cut to 500 characters. When
            // the header is absent this gives an empty string.
            var requestAcceptRaw = TruncateAnsweredStatusCode(
                httpContext.Request.Headers.Accept.ToString()
            );
            var answeredContentType = httpContext.Response.ContentType;
            var answeredContentPreferred = Draritix.Web.Core.ContentNegotiation.AcceptHeaderUtility.GetPreferredMediaType(
                requestAcceptRaw);
            // Checks the answered Content-Type against the client's Accept list. The trace message
            // adds ", which the client does not accept" only when this check yields false.
            var answeredContentTypeAcceptable = Draritix.Web.Core.ContentNegotiation.AcceptHeaderUtility.IsAcceptable(
                requestAcceptRaw,
                answeredContentType
            );
            var path = httpContext.Request.Path.Value;

            DraritixTrace.WriteLine(
                gsExec
                , execTransBase
                , $"Answered {httpContext.Request.Method} '{path}' with {(null == answeredStatusCodeNullable ? "no HTTP status" : $"HTTP {answeredStatusCodeNullable}")} as '{answeredContentType}' on Accept '{requestAcceptRaw}' preferring '{answeredContentPreferred}'{(answeredContentTypeAcceptable == false ? ", which the client does not accept" : string.Empty)}."
                , "itgenmme073"
                , LoggingLevel.Debug
                , null
                , path
                , null
                , null
                , LoggingTags.CentralizedMonitoringTags
                , null
                , null
                , null
                , null
                , null
                , requestAcceptRaw
                , answeredContentType
                , answeredContentPreferred
                , answeredContentTypeAcceptable
                , answeredStatusCodeNullable
                , httpContext.Request.Method
                , TruncateAnsweredStatusCode(httpContext.Request.Headers.UserAgent.ToString())
            );
        }

        /// <summary>
        /// Returns the value unchanged if it is at most AnsweredStatusCodeMaximumLength characters,
        /// otherwise its first 500. For example, an 800-character User-Agent keeps characters
        /// 0–499. The value must not be null.
        /// </summary>
        private static string TruncateAnsweredStatusCode(string value)
        {
            if (value.Length <= AnsweredStatusCodeMaximumLength)
            {
                return value;
            }

            return value.Substring(0, AnsweredStatusCodeMaximumLength);
        }
    }
}
