/*
 * Builds one error description for an HTTP response from any of several sources: a thrown
 * exception, a bare status code, an error page request, an OData error body or an API error body.
 * Each factory sets what its source supplies and then calls FillMissing. FillMissing fills the
 * remaining gaps from the HttpContext, the current Activity, execution options and a help-tip
 * lookup, so values a factory set are kept. GetStatusMessage and GetTranslationOfKeyOrDefault turn
 * a status into translated text, falling back to the framework reason phrase. ErrorAnswerOptions
 * also uses GetOriginalPath to see the path from before a re-execution or exception-handler
 * reroute.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Net;

using Draritix.Basics;
using Draritix.Data;
using Draritix.Web.Core.Models;

using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Diagnostics;
using Microsoft.AspNetCore.WebUtilities;

using Newtonsoft.Json.Linq;

namespace Draritix.Web.Core
{
    public class ErrorAnswer
    {
        /// <summary>
        /// Details has no setter, so callers add entries to this one list rather than replacing it;
        /// factories and ForPage append extra key/value data here.
        /// </summary>
        private readonly List<KeyValuePair<string, string>> details = new List<KeyValuePair<string, string>>();

        public int Status { get; set; }
        public string MessageCode { get; set; }
        public string Message { get; set; }
        public string Hint { get; set; }
        public Guid? Uid { get; set; }
        public string RequestId { get; set; }
        public string TraceParent { get; set; }
        public string SessionId { get; set; }
        public DateTime OccurredUtc { get; set; }
        public string Method { get; set; }
        public string Path { get; set; }
        public string Url { get; set; }
        public string HelpUrl { get; set; }
        public List<OnlineHelpTip> Tips { get; set; }
        public int? RetryAfterSec { get; set; }
        public bool? IsRecoverable { get; set; }
        public string Product { get; set; }
        public string ProductVersion { get; set; }
        public string NaturalKey { get; set; }
        public string IpAddress { get; set; }
        public string InnerMessageCode { get; set; }
        public string InnerMessage { get; set; }
        public List<KeyValuePair<string, string>> Details => details;
        public string JsonBody { get; set; }
        public ODataErrorResponse ODataBody { get; set; }
        public bool? IsApiRequest { get; set; }
        public bool IsQuiet { get; set; }
        /// <summary>
        /// Only FromOData and FromApiErrorResponse set this; the other factories leave it null.
        /// </summary>
        public ErrorAnswerJsonProfile? JsonProfile { get; set; }

        /// <summary>
        /// An aborted request yields 499 whatever the exception is, and this is checked first so a
        /// client cancellation is not reported as a server error. Otherwise the status mapped for
        /// the exception is used, or 500 when there is no mapping.
        /// </summary>
        public static int GetStatus(GlobalState owner, ExecutionOptions executionOptions, HttpContext httpContext, Exception ex)
        {
            if (httpContext.RequestAborted.IsCancellationRequested)
            {
                return 499;
            }

            return (int?)ErrorUtility.GetStatusCodeForException(owner, executionOptions, ex) ?? (int)HttpStatusCode.InternalServerError;
        }

        /// <summary>
        /// A non-null status argument replaces the derived one. Uid, NaturalKey and SessionId are
        /// read from the exception, and NaturalKey is only set for a ValidationException.
        /// </summary>
        public static ErrorAnswer FromException(GlobalState owner, ExecutionOptions executionOptions, HttpContext httpContext, Exception ex, int? status = null)
        {
            ErrorAnswer result = new ErrorAnswer
            {
                Status = status ?? GetStatus(owner, executionOptions, httpContext, ex),
                MessageCode = ex.GetMessageCode(owner, executionOptions, "itgenwea001"),
                Uid = ex.GetUid(),
                NaturalKey = (ex as ValidationException)?.NaturalKey,
                SessionId = TraceActivity.GetSessionId(ex)
            };

            // For 500 and above, Message and Hint are always the translated generic texts and
            // never the exception text. For example, an exception mapped to 500 shows only those
            // two texts.
            if (result.Status >= 500)
            {
                result.Message = Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_internal_error_occurred_dot");
                result.Hint = Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_contact_your_supplier_dot");
            }
            else if (ex is ValidationException validationException)
            {
                result.Message = validationException.ErrorMessage;
                result.Hint = validationException.KindRequest;
            }
            else
            {
                // Any other exception below 500 shows its raw Message with no hint.
                result.Message = ex.Message;
            }

            // FillMissing runs last so the values set above are not overwritten.
            result.FillMissing(owner, executionOptions, httpContext);

            return result;
        }

        /// <summary>
        /// Code, message and hint each fall back first to values stored in HttpContext.Items by
        /// earlier pipeline code, then to defaults. Uid falls back to a new Guid, so every answer
        /// built here has one. For example, status 404 with nothing in Items gives code
        /// itgenwea001, the text from GetStatusMessage(404) and a null hint.
        /// </summary>
        public static ErrorAnswer FromStatus(GlobalState owner, ExecutionOptions executionOptions, HttpContext httpContext, int status, string messageCode, string message, string hint, List<OnlineHelpTip> tips = null)
        {
            ErrorAnswer result = new ErrorAnswer
            {
                Status = status,
                MessageCode = messageCode ?? httpContext.Items["errorMessageCode"] as string ?? "itgenwea001",
                Message = message ?? httpContext.Items["errorMessageText"] as string ?? GetStatusMessage(owner, executionOptions, status),
                Hint = hint ?? httpContext.Items["errorMessageHint"] as string,
                Uid = (httpContext.Items["errorExceptionUid"] as Guid?) ?? Guid.NewGuid(),
                Tips = tips,
            };

            result.FillMissing(owner, executionOptions, httpContext);

            return result;
        }

        /// <summary>
        /// Builds the answer through FromStatus and then replaces Uid and RequestId only when
        /// values are supplied; a null or empty requestId keeps the TraceIdentifier that
        /// FillMissing set. nodeName goes into Details only when it is not empty.
        /// </summary>
        public static ErrorAnswer ForPage(GlobalState owner, ExecutionOptions executionOptions, HttpContext httpContext, int status, string messageCode, string message, string hint, Guid? exceptionUid, string requestId, string nodeName = null, List<OnlineHelpTip> tips = null)
        {
            ErrorAnswer result = FromStatus(owner, executionOptions, httpContext, status, messageCode, message, hint, tips);

            result.Uid = exceptionUid ?? result.Uid;
            result.RequestId = string.IsNullOrEmpty(requestId) ? result.RequestId : requestId;

            if (!string.IsNullOrEmpty(nodeName))
            {
                result.Details.Add(new KeyValuePair<string, string>("NodeName", nodeName));
            }

            return result;
        }

        /// <summary>
        /// Statuses listed here have their own key. Other statuses of 500 and above share the 5xx
        /// key, and other statuses of 400 and above share the 4xx key. Below 400 there is no key,
        /// so only the reason phrase is returned. For example, 507 uses the 5xx key, 418 uses the
        /// 4xx key, and 302 gives its reason phrase directly.
        /// </summary>
        public static string GetStatusMessage(GlobalState owner, ExecutionOptions executionOptions, int status)
        {
            string key = status switch
            {
                400 => "fenladex_web_status_400_msg",
                401 => "fenladex_web_status_401_msg",
                403 => "fenladex_web_status_403_msg",
                404 => "fenladex_web_status_404_msg",
                405 => "fenladex_web_status_405_msg",
                406 => "fenladex_web_status_406_msg",
                408 => "fenladex_web_status_408_msg",
                409 => "fenladex_web_status_409_msg",
                410 => "fenladex_web_status_410_msg",
                411 => "fenladex_web_status_411_msg",
                413 => "fenladex_web_status_413_msg",
                414 => "fenladex_web_status_414_msg",
                415 => "fenladex_web_status_415_msg",
                422 => "fenladex_web_status_422_msg",
                429 => "fenladex_web_status_429_msg",
                431 => "fenladex_web_status_431_msg",
                451 => "fenladex_web_status_451_msg",
                499 => "fenladex_web_status_499_msg",
                500 => "fenladex_internal_error_occurred_dot",
                501 => "fenladex_web_status_501_msg",
                502 => "fenladex_web_status_502_msg",
                503 => "fenladex_web_status_503_msg",
                504 => "fenladex_web_status_504_msg",
                _ when status >= 500 => "fenladex_web_status_5xx_msg",
                _ when status >= 400 => "fenladex_web_status_4xx_msg",
                _ => null,
            };

            if (key != null)
            {
                return GetTranslationOfKeyOrDefault(owner, executionOptions, key, ReasonPhrases.GetReasonPhrase(status));
            }

            return ReasonPhrases.GetReasonPhrase(status);
        }

        /// <summary>
        /// Returns the translation for <paramref name="key"/> or, when the translator is not
        /// initialized or when no translation exists, 
        /// the supplied fallback <paramref name="defaultValue"/>.
        /// </summary>
        internal static string GetTranslationOfKeyOrDefault(GlobalState owner, ExecutionOptions executionOptions, string key, string defaultValue)
        {
            // While translations are not resolved, Helpers.Translations is not touched at all.
            if (!Helpers.TranslationsIsResolved)
            {
                return defaultValue;
            }

            string translated = Helpers.Translations.GetTranslationOfKey(owner, executionOptions, key);

            // A result that is empty or equal to the key itself counts as a missing translation,
            // so the fallback is returned instead.
            if (!string.IsNullOrEmpty(translated) && !string.Equals(translated, key, StringComparison.Ordinal))
            {
                return translated;
            }

            return defaultValue;
        }

        /// <summary>
        /// Builds an answer from an OData error response. The detail codes
        /// <c>ExceptionUid</c> and <c>SessionId</c> are promoted to dedicated properties.
        /// </summary>
        public static ErrorAnswer FromOData(GlobalState owner, ExecutionOptions executionOptions, HttpContext httpContext, int status, ODataErrorResponse response, string message, string hint, string messageCode = null)
        {
            // Message code and message arguments override the values in the OData error; the inner
            // error code and message are copied as they are.
            ErrorAnswer result = new ErrorAnswer
            {
                Status = status,
                MessageCode = messageCode ?? response.Error?.Code,
                Message = message ?? response.Error?.Message,
                Hint = hint,
                InnerMessageCode = response.Error?.InnerError?.Code,
                InnerMessage = response.Error?.InnerError?.Message,
                ODataBody = response,
                JsonProfile = ErrorAnswerJsonProfile.OData,
            };

            // A null Details list means no iteration. An ExceptionUid that does not parse as a
            // Guid falls through to the last branch and ends up in Details. An empty SessionId
            // falls through too, but IsPromotedToRoot then drops it. Entries with an empty code
            // are dropped. When several ExceptionUid entries parse, the last one wins.
            foreach (ODataDetail detail in response.Error?.Details ?? Enumerable.Empty<ODataDetail>())
            {
                if (string.Equals(detail.Code, "ExceptionUid", StringComparison.Ordinal) && Guid.TryParse(detail.Message, out Guid detailUid))
                {
                    result.Uid = detailUid;
                }
                else if (string.Equals(detail.Code, "SessionId", StringComparison.Ordinal) && !string.IsNullOrEmpty(detail.Message))
                {
                    result.SessionId = detail.Message;
                }
                else if (!string.IsNullOrEmpty(detail.Code) && !IsPromotedToRoot(detail.Code))
                {
                    result.Details.Add(new KeyValuePair<string, string>(detail.Code, detail.Message));
                }
            }

            // When the body carried no usable ExceptionUid, a fresh Guid is assigned so the answer
            // always has one.
            result.Uid ??= Guid.NewGuid();

            result.FillMissing(owner, executionOptions, httpContext);

            return result;
        }

        /// <summary>
        /// Builds an answer from an <see cref="ApiErrorResponse"/> body, including
        /// recovery and retry metadata and online help tips.
        /// </summary>
        public static ErrorAnswer FromApiErrorResponse(GlobalState owner, ExecutionOptions executionOptions, HttpContext httpContext, int status, ApiErrorResponse response, string json)
        {
            // Copies the API body field by field, keeping the raw JSON in JsonBody. Recovery flag,
            // retry delay, help URL and tips come from the body, so FillMissing computes them only
            // where the body left them null.
            ErrorAnswer result = new ErrorAnswer
            {
                Status = status,
                MessageCode = response.MessageCode,
                Message = response.Message,
                Hint = response.KindRequest,
                Uid = response.Uid,
                NaturalKey = response.NaturalKey,
                HelpUrl = response.HelpUrl,
                Tips = response.OnlineHelpTips,
                RetryAfterSec = response.RetryAfterSec,
                IsRecoverable = response.IsRecoverable,
                SessionId = response.SessionId,
                JsonBody = json,
                JsonProfile = ErrorAnswerJsonProfile.ApiErrorResponse,
            };

            if (!string.IsNullOrEmpty(response.PoolIdentityId))
            {
                result.Details.Add(new KeyValuePair<string, string>("PoolIdentityId", response.PoolIdentityId));
            }

            result.FillMissing(owner, executionOptions, httpContext);

            return result;
        }

        /// <summary>
        /// Most assignments use ??= and so only fill gaps. SessionId is always passed through
        /// GetSessionIdToQuote, even when it is already set. OccurredUtc is set only while it still
        /// holds its default value.
        /// </summary>
        private void FillMissing(GlobalState owner, ExecutionOptions executionOptions, HttpContext httpContext)
        {
            IStatusCodeReExecuteFeature statusCodeReExecuteFeature = httpContext.Features.Get<IStatusCodeReExecuteFeature>();

            RequestId ??= httpContext.TraceIdentifier;
            TraceParent ??= Activity.Current?.Id;
            SessionId = TraceActivity.GetSessionIdToQuote(owner, SessionId);
            OccurredUtc = OccurredUtc == default ? DateTime.UtcNow : OccurredUtc;
            Method ??= httpContext.Request.Method;
            // The path is chosen in this order: the re-execute feature's original PathBase plus
            // Path; otherwise GetOriginalPath, which has no PathBase; otherwise the current
            // PathBase plus Path.
            Path ??= statusCodeReExecuteFeature == null ? (GetOriginalPath(httpContext) ?? httpContext.Request.PathBase + httpContext.Request.Path) : statusCodeReExecuteFeature.OriginalPathBase + statusCodeReExecuteFeature.OriginalPath;
            Url ??= AspNetCoreHelper.GetOriginalUrlOnError(httpContext);
            Product ??= executionOptions.GuiModuleName;
            ProductVersion ??= Application.GetApplicationVersion(owner, executionOptions, true, null);
            IpAddress ??= executionOptions.GuiExternalIpV6Address?.MapToIPv6().ToString();
            // Defaults to true only for 429, 499, 502, 503 and 504; a value already taken from an
            // API body is kept.
            IsRecoverable ??= Status is 429 or 499 or 502 or 503 or 504;
            // Tips are looked up only when a message code exists and no tips were supplied, using
            // the GUI language of the execution options.
            Tips ??= !string.IsNullOrEmpty(MessageCode)
                ? AspNetCoreHelper.GetTipsWithAutoExtend(
                        owner,
                        executionOptions,
                        null,
                        null,
                        MessageCode,
                        executionOptions.GuiLanguage,
                        null,
                        "en",
                        5,
                        true,
                        false,
                        true,
                        null,
                        null,
                        null,
                        "itgenwea002",
                        executionOptions.UserEmailAddress)
                : null;
            // Uses the first non-empty ReadMoreUrl among the tips, or null when there are no tips
            // or none of them has one.
            HelpUrl ??= Tips?.Select(n => n.ReadMoreUrl).FirstOrDefault(t => !string.IsNullOrEmpty(t));
        }

        /// <summary>
        /// Checks the re-execute feature first, then the exception-handler path, then
        /// Items["originalPath"], and returns null when none is present.
        /// </summary>
        public static string GetOriginalPath(HttpContext httpContext)
        {
            return httpContext.Features.Get<IStatusCodeReExecuteFeature>()?.OriginalPath
                ?? httpContext.Features.Get<IExceptionHandlerPathFeature>()?.Path
                ?? httpContext.Items["originalPath"] as string;
        }

        /// <summary>
        /// Details with these codes are not copied into Details, because the answer carries its own
        /// request id, session id, URL, time, IP address and product fields filled by FillMissing.
        /// </summary>
        private static bool IsPromotedToRoot(string code)
        {
            return code switch
            {
                "RequestId" => true,
                "SessionId" => true,
                "Url" => true,
                "UtcTime" => true,
                "IpV6Address" => true,
                "GuiModuleName" => true,
                "GuiModuleVersion" => true,
                _ => false,
            };
        }
    }
}
