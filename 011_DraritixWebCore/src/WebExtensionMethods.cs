using Draritix.Basics;
using Draritix.Data;
using Draritix.Web.Core.IpValidation;
using Draritix.Web.Core.Translations;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Http.Extensions;
using Microsoft.AspNetCore.Mvc;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Hosting;
using Newtonsoft.Json;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Draritix.Web.Core.GeoIp;


/// <summary>
///     Additional extension methods to the ASP.NET Core framework.
/// </summary>
// ReSharper disable CheckNamespace
namespace Draritix.Web.Core
{
    // ReSharper restore CheckNamespace
    public static class WebExtensionMethods
    {
        private const int DegradedUnknownLogFirstCount = 1000;
        private static int s_autoAllowedDenyLogCount;
        private static long s_degradedUnknownLogCount;

        public const int RequestPathValidateMaxTries = 2;
        public const int RequestPathValidateTryIntervalSec = 1;

        private static ConcurrentDictionary<string, byte> s_autoAllowedDenyCountLogged = new ConcurrentDictionary<string, byte>();

        private static long s_autoAllowedDenyCountGlobal = 0;
        private static long s_autoAllowedDenyCountIgnored = 0;
        private static long s_autoAllowedDenyCountNone = 0;

        /// <summary>
        ///     Gets the application base URL from the request.
        /// </summary>
        /// <param name="request">The HTTP request.</param>
        /// <returns>The application base URL including the path base.</returns>
        public static string GetApplicationBaseUrl(this HttpRequest request, GlobalState owner, ExecutionOptions executionOptions)
        {

            if (request == null)
            {

                throw new DraritixSystemException(
                    owner,
                    executionOptions,
                    "itgenwed001", $"Missing request."
                );

            }

            return $"{request.Scheme}://{request.Host}{request.PathBase}";

        }

        /// <summary>
        ///     Gets the displayed URL from the request, but then without host.
        /// </summary>
        /// <param name="request">The HTTP request.</param>
        /// <returns>The display URL from the root.</returns>
        public static string GetDisplayUrlFromRoot(this HttpRequest request, GlobalState owner, ExecutionOptions executionOptions, bool includeQueryString = true)
        {

            var pathBase = request.PathBase.Value ?? string.Empty;
            var path = request.Path.Value ?? string.Empty;
            var queryString = includeQueryString ? (request.QueryString.Value ?? string.Empty) : string.Empty;

            return new StringBuilder(pathBase.Length + path.Length + queryString.Length)
                .Append(pathBase)
                .Append(path)
                .Append(queryString)
                .ToString();

        }

        /// <summary>
        ///     Generates a fully qualified URL to an action method.
        /// </summary>
        /// <param name="url">The URL helper.</param>
        /// <param name="owner"></param>
        /// <param name="executionOptions"></param>
        /// <param name="actionName">
        ///     The name of the action method.
        /// </param>
        /// <param name="controllerName">
        ///     The name of the controller.
        /// </param>
        /// <param name="routeValues">
        ///     An object that contains route values.
        /// </param>
        /// <returns>
        ///     The absolute URL.
        /// </returns>
        public static string AbsoluteAction(this IUrlHelper url, GlobalState owner, ExecutionOptions executionOptions, string actionName, string controllerName, object routeValues = null)
        {

            return url.Action(actionName, controllerName, routeValues, url.ActionContext.HttpContext.Request.Scheme);
        }

        /// <summary>
        ///     Generates a fully qualified URL to an action method but with HTTPS scheme.
        /// </summary>
        /// <param name="url">The URL helper.</param>
        /// <param name="owner"></param>
        /// <param name="executionOptions"></param>
        /// <param name="actionName">
        ///     The name of the action method.
        /// </param>
        /// <param name="controllerName">
        ///     The name of the controller.
        /// </param>
        /// <param name="routeValues">
        ///     An object that contains route values.
        /// </param>
        /// <returns>
        ///     The absolute URL.
        /// </returns>
        public static string AbsoluteActionHttps(this IUrlHelper url, GlobalState owner, ExecutionOptions executionOptions, string actionName, string controllerName, object routeValues = null)
        {

            return url.ActionChecked(owner, executionOptions, actionName, controllerName, routeValues, "https");

        }

        /// <summary>
        ///     Generates a fully qualified URL to the specified content by using the specified content path through an
        ///     absolute ("content://hostname/content.png") reference incorporating "http" or "https" depending on
        ///     the current request.
        /// </summary>
        /// <param name="url">The URL helper.</param>
        /// <param name="owner"></param>
        /// <param name="executionOptions"></param>
        /// <param name="contentPath">The content path.</param>
        public static string AbsoluteContent(this IUrlHelper url, GlobalState owner, ExecutionOptions executionOptions, string contentPath)
        {

            var request = url.ActionContext.HttpContext.Request;
            return new Uri(new Uri(request.Scheme + "://" + request.Host.Value), url.Content(contentPath)).ToString();

        }

        /// <summary>
        ///     Generates a fully qualified URL to the specified content by using the specified content path through an
        ///     absolute ("content://hostname/content.png") reference incorporating "https".
        /// </summary>
        /// <param name="url">The URL helper.</param>
        /// <param name="owner"></param>
        /// <param name="executionOptions"></param>
        /// <param name="contentPath">The content path.</param>
        public static string AbsoluteContentHttps(this IUrlHelper url, GlobalState owner, ExecutionOptions executionOptions, string contentPath)
        {

            var request = url.ActionContext.HttpContext.Request;
            return new Uri(new Uri("https://" + request.Host.Value), url.Content(contentPath)).ToString();

        }

        /// <summary>
        ///     Generates a fully qualified URL to the specified route by using the route name and route values and the protocol for the current request.
        /// </summary>
        /// <param name="url">The URL helper.</param>
        /// <param name="owner"></param>
        /// <param name="executionOptions"></param>
        /// <param name="routeName">The name of the route that is used to generate the URL.</param>
        /// <param name="routeValues">
        ///     An object that contains route values. The route engine distinguishes the route values that
        ///     are defined by the parameters and tokens in the route from route values that are supplied by
        ///     custom route constraints.
        /// </param>
        public static string AbsoluteRouteUrl(this IUrlHelper url, GlobalState owner, ExecutionOptions executionOptions, string routeName, object routeValues = null)
        {

            return url.RouteUrl(routeName, routeValues, url.ActionContext.HttpContext.Request.Scheme);

        }

        internal static bool IsHeartbeatRequest(
            PathString path)
        {
            return string.Equals(path.Value?.TrimEnd('/'), "/heartbeat", StringComparison.OrdinalIgnoreCase);
        }
        
        internal static bool IsTestRequest(
            PathString path)
        {
            return string.Equals(path.Value?.TrimEnd('/'), "/test", StringComparison.OrdinalIgnoreCase);
        }
        
        internal static bool IsHeartbeatOrTestRequest(
            PathString path)
        {
            return IsHeartbeatRequest(path) || IsTestRequest(path);
        }
        
        internal static ValidateResponse BuildDegradedUnknownLaneResponse(
            GlobalState owner,
            ExecutionOptions executionOptions,
            string requestId,
            UnknownLaneLimits unknownSettings,
            IpValidationConfig ipValidationConfig,
            IPAddress ipV6Address,
            string ipV6AddressTxt,
            bool concernsPublicContent
        )
        {

            var localSeq = Interlocked.Increment(ref s_degradedUnknownLogCount);
            if (localSeq == 1 || localSeq % DegradedUnknownLogFirstCount == 0)
            {

                DraritixTrace.WriteLine(
                    owner,
                    executionOptions,
                    $"No validation by Draritix Customer Service available within the bounds of the lane for '{ipV6AddressTxt}' ({localSeq:N0} since start); answered in degraded mode.",
                    "itgenivn236",
                    LoggingLevel.Warning,
                    null,
                    ipV6AddressTxt,
                    null,
                    localSeq,
                    null,
                    null
                );

            }

            var admittedOnCountry = false;

            if (concernsPublicContent &&
                unknownSettings.DegradedPublicContentOnCountry)
            {

                // Do we have a valid country in the ISO code?
                var geoCountry = GeoIpCountryDatabase.Lookup(owner, executionOptions, ipValidationConfig?.GeoIpDatabase, ipV6Address);

                if (geoCountry?.IsoCode != null &&
                    AdmissionLanes.GetCountryBlockCode(
                        owner,
                        executionOptions,
                        new CountryBlockSettings
                        {

                            Mode = "OutsideServiceArea"

                        },
                        ipValidationConfig,
                        ipV6Address,
                        null
                    ) ==
                    null)
                {

                    admittedOnCountry = true;

                }

            }

            var validateResponse = new ValidateResponse
            {
                IpV6Address = ipV6AddressTxt,
                IsIpAddressAccepted = admittedOnCountry,
                RejectionReasonCode = admittedOnCountry
                    ? "itgenivn237"
                    : "itgenwea006",
                RejectionReasonText = admittedOnCountry
                    ? $"Public content admitted on the country of '{ipV6AddressTxt}' while validation is busy."
                    : "The service receives more requests at this moment than it can validate."
            };

            validateResponse.RequestId = requestId;

            return validateResponse;

        }

        /// <summary>
        ///     Converts a response from Customer Service to a refusal, implementing <see cref="IpRefusal" />.
        /// </summary>
        /// <param name="validateResponse"></param>
        /// <param name="owner"></param>
        /// <param name="executionOptions"></param>
        /// <param name="httpContext"></param>
        /// <returns></returns>
        public static Task<IpRefusal> GetIpRefusalAsync(this ValidateResponse validateResponse, GlobalState owner, ExecutionOptions executionOptions, HttpContext httpContext)
        {

            return Task.FromResult
            (
                validateResponse.GetIpRefusal
                (
                    owner,
                    executionOptions,
                    key => TranslationsHelper.GetTranslationUsingTranslatorService(owner, executionOptions, httpContext, key).GetAwaiter().GetResult()
                )
            );

        }

        /// <summary>
        ///     Converts a response from Customer Service to a refusal, implementing <see cref="IpRefusal" />.
        /// </summary>
        /// <param name="validateResponse">The response from Draritix Customer Service.</param>
        /// <param name="owner"></param>
        /// <param name="executionOptions"></param>
        /// <param name="translate">Translation function for message keys.</param>
        /// <returns></returns>
        public static IpRefusal GetIpRefusal(this ValidateResponse validateResponse, GlobalState owner, ExecutionOptions executionOptions, Func<string, string> translate)
        {

            // Does and should run synchronously whereas GetTranslationFromTranslatorService is async.

            string messageCode;
            string message;
            HttpStatusCode? httpStatusCode;
            string hint;
            int? retryAfterSec = null;

            var ipV6AddressTxt = executionOptions.GuiExternalIpV6Address?.GetDatabaseString() ?? validateResponse?.IpV6Address;
            var ipV6Address = executionOptions.GuiExternalIpV6Address?.GetDatabaseString() ?? validateResponse?.IpV6Address;

            if (validateResponse?.RejectionReasonCode == "itgenwea006")
            {

                messageCode = "itgenwea006";
                message = ServiceLoadLimiter.PreloadedBusyMessage(owner, executionOptions);
                hint = ServiceLoadLimiter.PreloadedRetryHint(owner, executionOptions);
                httpStatusCode = HttpStatusCode.TooManyRequests;
                retryAfterSec = ServiceLoadLimiter.NextRetryAfterSec();

            }
            else if (validateResponse?.RejectionReasonCode == "itgenscr245")
            {

                messageCode = "itgenwed085";

                DraritixTrace.WriteLine(
                    owner,
                    executionOptions,
                    $"Customer Service is down, return 502 Bad Gateway with code {messageCode}.",
                    "itgenwed100",
                    LoggingLevel.Warning
                );

                message = StringifyFormat.FormatSafe(translate("fenladex_webcore_at_this_time_it_is_not_possible_ip_par1"), ipV6Address);

                hint = translate("fenladex_webcore_please_try_again_in_five_minutes");
                httpStatusCode = HttpStatusCode.BadGateway;

            }
            else
            {

                if (validateResponse is not null)
                {

                    (
                        messageCode,
                        httpStatusCode,
                        message,
                        hint
                    )
                    =
                        validateResponse.GetMessageCodes(owner, executionOptions);

                }
                else
                {

                    messageCode = "itgenwed103";
                    httpStatusCode = default;
                    message = $"Status of {ipV6AddressTxt} could not be determined.";
                    hint = null;

                }

                var sbMessage = new StringBuilder(128);

                sbMessage.Append(message);

                if (!string.IsNullOrEmpty(validateResponse?.CountryName))
                {

                    var inTheCountry = translate("fenladex_webcore_in_the_country");
                    sbMessage.Append($" {inTheCountry} '");
                    sbMessage.Append(validateResponse.CountryName);
                    sbMessage.Append("'");

                    if (!string.IsNullOrEmpty(validateResponse.TimeZone))
                    {

                        sbMessage.Append(" (");
                        sbMessage.Append(validateResponse.TimeZone);
                        sbMessage.Append(")");

                    }

                }

                sbMessage.Append(".");

                message = sbMessage.ToString();

                switch (messageCode)
                {

                    case "itgenwed007": hint = translate("fenladex_webcore_web007_no_tor_exit_node"); break;
                    case "itgenwed059": hint = translate("fenladex_webcore_web059_spam_haus_drop"); break;
                    case "itgenwed071": hint = translate("fenladex_webcore_web071_ip_range_drop"); break;
                    case "itgenwed008": hint = translate("fenladex_webcore_web008_no_anonymous_vpn"); break;
                    case "itgenwed010": hint = translate("fenladex_webcore_web010_outside_service_area"); break;
                    case "itgenwed014": hint = translate("fenladex_webcore_web014_blacklisted_ip"); break;
                    case "itgenwed039": hint = translate("fenladex_webcore_web039_blacklisted_ip"); break;
                    case "itgenwed040": hint = translate("fenladex_webcore_web040_blacklisted_ip"); break;
                    case "itgenwed041": hint = translate("fenladex_webcore_web041_blacklisted_ip"); break;

                    case "itgenwed067":
                    case "itgenwed103":
                        hint = translate("fenladex_webcore_web067_unknown"); break;

                    case "itgenwed002": hint = Basics.Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_webcore_web002_custom_rejection"); break;
                    case "itgenwed006": hint = Basics.Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_webcore_web006_outdated_software"); break;
                    case "itgenwed009": hint = Basics.Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_webcore_web009_user_type"); break;
                    case "itgenwed011": hint = Basics.Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_webcore_web011_unknown_country"); break;
                    case "itgenwed012": hint = Basics.Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_webcore_web012_lookup_failed"); break;

                    case "itgenwed016":
                        message = StringifyFormat.FormatSafe(translate("fenladex_webcore_at_this_time_it_is_not_possible_ip_par1"), ipV6Address);
                        hint = Basics.Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_webcore_web016_customer_service_unavailable");
                        break;

                    case "itgenwed022": hint = Basics.Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_webcore_web022_copyright_priority_watch_list"); break;
                    case "itgenwed023": hint = Basics.Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_webcore_web023_copyright_watch_list"); break;
                    case "itgenwed033": hint = Basics.Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_webcore_web033_lookup_failed"); break;
                    case "itgenwed034": hint = Basics.Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_webcore_web034_reserved_ip"); break;
                    case "itgenwed050": hint = Basics.Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_webcore_web050_spam_haus_drop"); break;
                    case "itgenwed056": hint = Basics.Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_webcore_web056_spam_haus_asn_drop"); break;

                    case "itgenwed075":
                        message = StringifyFormat.FormatSafe(Basics.Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_webcore_web075_msg_par1"), ipV6Address);
                        hint = Basics.Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_webcore_web075_no_verdict");
                        break;

                    case "itgenwed114":
                    case "itgenwed115":
                    case "itgenwed117":
                    case "itgenwed119":
                    case "itgenwed120":

                        message = StringifyFormat.FormatSafe(translate("fenladex_webcore_at_this_time_it_is_not_possible_ip_par1"), ipV6Address);
                        hint = translate("fenladex_webcore_please_try_again_in_five_minutes");
                        break;

                    case "itgenwed116":

                        message = StringifyFormat.FormatSafe(Basics.Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_webcore_web075_msg_par1"), ipV6Address);
                        hint = Basics.Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_webcore_web075_no_verdict");
                        break;

                    case "itgenwed118":
                        hint = translate("fenladex_webcore_web008_no_anonymous_vpn");
                        break;

                    default:
                        hint = translate("fenladex_webcore_please_access_from_a_supported_country");
                        break;

                }

            }

            return
                new IpRefusal
                (
                    messageCode,
                    httpStatusCode.HasValue
                        ? (int)httpStatusCode
                        : null,
                    message,
                    hint,
                    retryAfterSec
                );

        }

        /// <summary>
        ///     Gets validation of the IP address for a request.
        /// </summary>
        /// <param name="httpContext">The Http context.</param>
        /// <param name="owner"></param>
        /// <param name="executionOptions"></param>
        /// <param name="env">The hosting environment.</param>
        /// <param name="failOnError">
        ///     When true the response may not be null and Failing is thrown on errors. When false failing is
        ///     absorbed but validation may be empty.
        /// </param>
        /// <param name="concernsPublicContent"></param>
        /// <param name="callContextCode">Use low alphanumeric with underscores only, max 128 characters.</param>
        /// <param name="getExemption">
        ///     Optional hook evaluated after the ValidateResponse has been obtained. When it returns a
        ///     non-null reason the ValidateResponse is returned as accepted even though the initial verdict
        ///     was a refusal.
        ///     May be null when no per-request exemption consideration is desired.
        /// </param>
        /// <returns>A task containing a ValidateResponse (never null when failOnError is true).</returns>
        public static Task<ValidateResponse> ValidateIpAddress(
            this HttpContext httpContext,
            GlobalState owner,
            ExecutionOptions executionOptions,
            IHostEnvironment env,
            bool failOnError,
            bool concernsPublicContent,
            string callContextCode,
            Func<ValidateResponse, string> getExemption = null
        )
        {

            try
            {

                if (httpContext == null)
                {

                    throw new DraritixSystemException(
                        owner,
                        executionOptions,
                        "itgenwed004", $"Missing HTTP context.",
                        parameter1: callContextCode
                    );

                }

                var ewsvi = httpContext.RequestServices.GetService<IpValidationOptions>();

                var request = new IpValidationRequest
                {
                    Options = ewsvi,
                    RequestId = httpContext.TraceIdentifier,
                    Path = httpContext.Request.Path.Value,
                    DisplayContext = httpContext.Request.GetDisplayUrl(),
                    FailOnError = failOnError,
                    ConcernsPublicContent = concernsPublicContent,
                    CallContextCode = callContextCode,
                    GetExemption = getExemption,
                    Translate = key => TranslationsHelper.GetTranslationUsingTranslatorService(owner, executionOptions, httpContext, key).GetAwaiter().GetResult()
                };

                return Task.FromResult
                (
                    ValidateIpAddressOfRequest
                    (
                        owner,
                        executionOptions,
                        request
                    )
                );

            }
            catch (Exception ex)
            {

                return Task.FromException<ValidateResponse>(ex);

            }

        }

        /// <summary>
        ///     Determines whether an ip address is acceptable. Performs all quick local validation.
        /// </summary>
        /// <param name="owner"></param>
        /// <param name="executionOptions"></param>
        /// <param name="request"></param>
        /// <returns>ValidateResponse</returns>
        public static ValidateResponse ValidateIpAddressOfRequest(GlobalState owner, ExecutionOptions executionOptions, IpValidationRequest request)
        {

            var failOnError = request.FailOnError;
            var concernsPublicContent = request.ConcernsPublicContent;
            var callContextCode = request.CallContextCode;
            var getExemption = request.GetExemption;

            IPAddress ipV6Address = null;
            string ipV6AddressTxt = null;
            ValidateResponse validateResponse = null;

            var ipDisplayContext = request.DisplayContext;

            try
            {

                ipV6Address = executionOptions.GuiExternalIpV6Address;
                var ipV6Port = executionOptions.GuiExternalIpV6Port;

                if (ipV6Address == null)
                {

                    throw new DraritixSystemException(
                        owner,
                        executionOptions,
                        "itgenwed086", $"Missing IP address.",
                        parameter1: callContextCode
                    );

                }

                ipV6AddressTxt = ipV6Address.GetDatabaseString();
                ipV6Address.GetDatabaseString();

                var wvi = request.Options;
                var ipValidationConfig = wvi?.IpValidation;

                if (ipValidationConfig is not null)
                {

                    IpValidationUtility.ApplyCacheLifetimes(ipValidationConfig);

                }

                ValidateResponse earlierValidateResponse = null;

                if (ipValidationConfig?.UseCustomerService ?? true)
                {
                    
                    CustomerServiceClientUtility.TryGetCachedValidateResponse(ipV6Address, concernsPublicContent, out earlierValidateResponse);

                }

                var decision = IpValidationFlow.Decide(
                    owner,
                    executionOptions,
                    new IpValidationFlowInput
                    {
                        IpV6Address = ipV6Address,
                        Config = ipValidationConfig,
                        SpamHaus = wvi?.SpamHaus,
                        EarlierIsAccepted = earlierValidateResponse?.IsIpAddressAccepted,
                        Path = request.Path,
                        DisplayContext = ipDisplayContext,
                        ConcernsPublicContent = concernsPublicContent,
                        FailOnError = failOnError,
                        CallContextCode = callContextCode,
                        Translate = request.Translate
                    });

                switch (decision.Outcome)
                {

                    case IpValidationStepOutcome.UseEarlier:
                        validateResponse = earlierValidateResponse;
                        break;

                    case IpValidationStepOutcome.Accept:
                    case IpValidationStepOutcome.Refuse:
                        validateResponse = decision.ToValidateResponse(ipV6AddressTxt, request.RequestId);
                        if (decision.IsFinal)
                        {

                            return validateResponse;

                        }
                        break;

                }

                // Online Customer Service, bounded by an unknown admission lane when configured.

                var lanes = AdmissionLanes.Current;

                var enteredRemote = false;

                if (validateResponse is null &&
                    lanes?.Unknown is not null &&
                    (ipValidationConfig?.UseCustomerService ?? true))
                {

                    enteredRemote = AdmissionLanes.TryEnterRemoteValidation();

                    if (!enteredRemote)
                    {

                        validateResponse = BuildDegradedUnknownLaneResponse(
                            owner,
                            executionOptions,
                            request.RequestId,
                            lanes.Unknown,
                            ipValidationConfig,
                            ipV6Address,
                            ipV6AddressTxt,
                            concernsPublicContent
                        );

                    }

                }

                if (validateResponse is null &&
                    (ipValidationConfig?.UseCustomerService ?? true))
                {

                    var draretro = Basics.DraretroUtility.GetDraretro(owner, executionOptions);
                    var iuid = IuidUtility.GetIuid(owner, executionOptions, null, null, draretro);
                    var defaultDataContainerId = DraretroBasicUtility.GetDefaultDataContainerId(owner, executionOptions);
                    var language = executionOptions.GuiLanguage;

                    try
                    {

                        validateResponse = CustomerServiceClientUtility.Validate(
                            owner,
                            executionOptions,
                            null,
                            Basics.DraretroUtility.GetDraretro(owner, executionOptions),
                            iuid,
                            defaultDataContainerId,
                            concernsPublicContent,
                            ipV6Address,
                            ipV6Port,
                            true,
                            2,
                            RequestPathValidateTryIntervalSec,
                            language,
                            callContextCode
                        );

                    }
                    finally
                    {
                        if (enteredRemote)
                        {
                            AdmissionLanes.ExitRemoteValidation();
                        }

                    }

                    if (validateResponse is null)
                    {

                        throw new DraritixSystemException(
                            owner,
                            executionOptions,
                            "itgenwed083", $"Can not determine whether services are available.",
                            null,
                            null,
                            ipV6AddressTxt,
                            null,
                            false,
                            null,
                            false,
                            null,
                            null,
                            null,
                            $"{concernsPublicContent}",
                            $"{failOnError}",
                            callContextCode
                        );

                    }

                }

                if (validateResponse is null ||
                    validateResponse.OriginCode == "itgenivn168")
                {

                    DraritixTrace.WriteLine(owner, executionOptions,
                        $"Validation response origin: {validateResponse?.OriginCode} for {ipV6Address}: {validateResponse?.RejectionReasonCode} - {validateResponse?.RejectionReasonText}",
                        "itgenivn213",
                        LoggingLevel.Debug
                    );

                    validateResponse = new ValidateResponse();

                    if (ipV6Address != null &&
                        ipV6AddressTxt != null &&
                        Volatile.Read(ref s_autoAllowedDenyLogCount) < DegradedUnknownLogFirstCount &&
                        s_autoAllowedDenyCountLogged.TryAdd(ipV6AddressTxt, 0)
                    )
                    {


                        Interlocked.Increment(ref s_autoAllowedDenyLogCount);

                        // Only log the denied address the first time it is denied for to avoid denial of services log-flooding.

                        DraritixTrace.WriteLine(owner, executionOptions,
                            IpValidationUtility.DescribeAllowedIpAddressMatch(owner, executionOptions, ipValidationConfig, ipV6Address),
                            "itgenivn227",
                            LoggingLevel.Debug,
                            null,
                            ipV6AddressTxt
                        );

                    }

                    var defaultIsAccepted = ipValidationConfig?.DefaultIsAccepted ?? false;

                    validateResponse.IpV6Address = ipV6AddressTxt;

                    validateResponse.IsIpAddressAccepted = defaultIsAccepted;
                    validateResponse.RejectionReasonCode = defaultIsAccepted ? "itgenivn208" : "itgenivn210";
                    validateResponse.RejectionReasonText = defaultIsAccepted ? null : "The IP address is not accepted by default.";
                    validateResponse.RequestId = request.RequestId;

                    if (validateResponse.IsIpAddressAccepted)
                    {

                        Interlocked.Increment(ref s_autoAllowedDenyCountNone);

                        if (concernsPublicContent)
                        {
                            DraritixTrace.WriteLine(owner, executionOptions,
                                $"Accept traffic for public content from IP address '{ipV6AddressTxt}' as default operation.",
                                "itgenwed105",
                                LoggingLevel.Debug,
                                null,
                                ipV6AddressTxt,
                                null,
                                s_autoAllowedDenyCountNone,
                                null,
                                null,
                                null,
                                null,
                                null,
                                null,
                                failOnError,
                                callContextCode
                            );

                        }
                        else
                        {

                            DraritixTrace.WriteLine(owner, executionOptions,
                                $"Accept traffic for private content from IP address '{ipV6AddressTxt}' as default operation.",
                                "itgenwed110",
                                LoggingLevel.Debug,
                                null,
                                ipV6AddressTxt,
                                null,
                                s_autoAllowedDenyCountNone,
                                null,
                                null,
                                null,
                                null,
                                null,
                                null,
                                failOnError,
                                callContextCode
                            );

                        }

                    }
                    else
                    {

                        Interlocked.Increment(ref s_autoAllowedDenyCountIgnored);

                        if (concernsPublicContent)
                        {
                            DraritixTrace.WriteLine(owner, executionOptions,
                                $"Drop traffic for public data from IP address '{ipV6AddressTxt}' as default operation.",
                                "itgenwed104",
                                LoggingLevel.Warning,
                                null,
                                ipV6AddressTxt,
                                null,
                                s_autoAllowedDenyCountIgnored,
                                null,
                                null,
                                null,
                                null,
                                null,
                                null,
                                failOnError,
                                callContextCode
                            );

                        }
                        else
                        {
                            DraritixTrace.WriteLine(owner, executionOptions,
                                $"Drop traffic for private data from IP address '{ipV6AddressTxt}' as default operation.",
                                "itgenwed111",
                                LoggingLevel.Warning,
                                null,
                                ipV6AddressTxt,
                                null,
                                s_autoAllowedDenyCountIgnored,
                                null,
                                null,
                                null,
                                null,
                                null,
                                null,
                                failOnError,
                                callContextCode
                            );

                        }
                    }

                }

                if (validateResponse is not null && !validateResponse.IsIpAddressAccepted && getExemption is not null)
                {

                    // The caller may register an ad-hoc exemption based on the cached or fresh validateResponse.
                    // When the callback returns a reason, the IP is admitted and the final ValidateResponse
                    // overwritten accordingly.

                    var exemptionReason = getExemption(validateResponse);

                    if (exemptionReason is not null)
                    {

                        DraritixTrace.WriteLine(
                            owner,
                            executionOptions,
                            $"Accepting IP address '{ipV6AddressTxt}' despite refusal '{validateResponse.RejectionReasonCode}' for '{ipDisplayContext}': {exemptionReason}",
                            "itgenwed113",
                            LoggingLevel.Warning,
                            null,
                            ipV6AddressTxt,
                            null,
                            null,
                            null,
                            null,
                            null,
                            null,
                            null,
                            null,
                            concernsPublicContent,
                            failOnError,
                            callContextCode,
                            validateResponse.RejectionReasonCode
                        );

                        validateResponse.IsIpAddressAccepted = true;
                        validateResponse.RejectionReasonCode = "itgenwed113";
                        validateResponse.RejectionReasonText = exemptionReason;

                    }

                }

                if (!(validateResponse?.IsIpAddressAccepted ?? false))
                {

                    Interlocked.Increment(ref s_autoAllowedDenyCountGlobal);

                    if (failOnError)
                    {

                        if (validateResponse?.Domain == "cloudfront.net" &&
                            (ipDisplayContext.StartsWith(NetworkHost.DraritixCloudHost.HostName) ||
                             ipDisplayContext.StartsWith(NetworkHost.TdraritixCloudHost.HostName)))
                        {

                            DraritixTrace.WriteLine(owner, executionOptions,
                                $"Ignoring block on IP address '{ipV6AddressTxt}' despite geo-block since coming {ipDisplayContext} through CloudFront, {validateResponse.CountryIsoCode} ({validateResponse?.CountryConfidence:N0}%).",
                                "itgenwed088",
                                LoggingLevel.Warning,
                                null,
                                ipV6AddressTxt,
                                null,
                                null,
                                null,
                                null,
                                null,
                                null,
                                null,
                                null,
                                concernsPublicContent,
                                failOnError,
                                callContextCode
                            );

                        }
                        else
                        {

                            var ipRefusal = GetIpRefusal(validateResponse, owner, executionOptions, request.Translate);
                            var reasonCode = ipRefusal.MessageCode;
                            var reasonText = ipRefusal.Message;
                            var reasonHint = ipRefusal.Hint;

                            DraritixTrace.WriteLine(owner, executionOptions,
                                $"Rewrite Customer Service block on IP address '{ipV6AddressTxt}' for country {validateResponse?.CountryIsoCode} from {validateResponse?.RejectionReasonCode} to {reasonCode}.",
                                "itgenwed095",
                                LoggingLevel.Warning,
                                null,
                                ipV6AddressTxt,
                                null,
                                s_autoAllowedDenyCountGlobal,
                                null,
                                null,
                                null,
                                null,
                                null,
                                null,
                                concernsPublicContent,
                                failOnError,
                                callContextCode
                            );

                            var exception = new ValidationException(
                                owner,
                                executionOptions,
                                reasonCode,
                                reasonText,
                                kindRequest: reasonHint,
                                parameter1: ipDisplayContext
                            );

                            exception.Data.AddOrKeepUntyped(
                                owner,
                                executionOptions,
                                "draritix-validate-ip-rejection-reason-code",
                                validateResponse?.RejectionReasonCode);

                            exception.Data.AddOrKeepUntyped(
                                owner,
                                executionOptions,
                                "draritix-validate-ip-rejection-reason-text",
                                validateResponse?.RejectionReasonText);

                            exception.Data.AddOrKeepUntyped(
                                owner,
                                executionOptions,
                                "draritix-validate-ip-rejection-ip-address",
                                validateResponse?.IpV6Address);

                            exception.Data.AddOrKeepUntyped(
                                owner,
                                executionOptions,
                                "draritix-validate-ip-rejection-city-name",
                                validateResponse?.CityName);

                            exception.Data.AddOrKeepUntyped(
                                owner,
                                executionOptions,
                                "draritix-validate-ip-rejection-country-name",
                                validateResponse?.CountryName);

                            exception.Data.AddOrKeepUntyped(
                                owner,
                                executionOptions,
                                "draritix-validate-ip-rejection-user-type",
                                validateResponse?.UserType);

                            exception.WithHttpStatusCode(owner, executionOptions, ipRefusal.StatusCode);

                            throw exception;

                        }

                    }
                    else
                    {

                        switch (validateResponse?.RejectionReasonCode)
                        {

                            case "itgenivn062":
                            case "itgenivn205":

                                if (concernsPublicContent)
                                {
                                    DraritixTrace.WriteLine(owner, executionOptions,
                                    $"IP address '{ipV6AddressTxt}' is not deemed acceptable, but the request for public data does not have to fail since it is caused by running out of credits on IP address validation. Fail on error: {failOnError}.",
                                    "itgenwed102",
                                    LoggingLevel.Warning,
                                    null,
                                    ipDisplayContext,
                                    null,
                                    s_autoAllowedDenyCountGlobal,
                                    null,
                                    null,
                                    null,
                                    null,
                                    null,
                                    null,
                                    failOnError,
                                    callContextCode);
                                }
                                else
                                {
                                    DraritixTrace.WriteLine(owner, executionOptions,
                                    $"IP address '{ipV6AddressTxt}' is not deemed acceptable, but the request for private data does not have to fail since it is caused by running out of credits on IP address validation. Fail on error: {failOnError}.",
                                    "itgenwed108",
                                    LoggingLevel.Warning,
                                    null,
                                    ipDisplayContext,
                                    null,
                                    s_autoAllowedDenyCountGlobal,
                                    null,
                                    null,
                                    null,
                                    null,
                                    null,
                                    null,
                                    failOnError,
                                    callContextCode);
                                }

                                break;

                            default:

                                if (concernsPublicContent)
                                {
                                    DraritixTrace.WriteLine(owner, executionOptions,
                                    $"IP address '{ipV6AddressTxt}' is not deemed acceptable, but the request for public data does not have to fail on reason code '{validateResponse?.RejectionReasonCode}': {validateResponse?.RejectionReasonText}, {validateResponse?.CountryIsoCode} ({validateResponse?.CountryConfidence:N0}%), URL '{ipDisplayContext}'. Fail on error: {failOnError}.",
                                    "itgenwed089",
                                    LoggingLevel.Warning,
                                    null,
                                    ipDisplayContext,
                                    null,
                                    s_autoAllowedDenyCountGlobal,
                                    null,
                                    null,
                                    null,
                                    null,
                                    null,
                                    null,
                                    failOnError,
                                    callContextCode);
                                }
                                else
                                {
                                    DraritixTrace.WriteLine(owner, executionOptions,
                                    $"IP address '{ipV6AddressTxt}' is not deemed acceptable, but the request for private data does not have to fail on reason code '{validateResponse?.RejectionReasonCode}': {validateResponse?.RejectionReasonText}, {validateResponse?.CountryIsoCode} ({validateResponse?.CountryConfidence:N0}%), URL '{ipDisplayContext}'. Fail on error: {failOnError}.",
                                    "itgenwed109",
                                    LoggingLevel.Warning,
                                    null,
                                    ipDisplayContext,
                                    null,
                                    s_autoAllowedDenyCountGlobal,
                                    null,
                                    null,
                                    null,
                                    null,
                                    null,
                                    null,
                                    failOnError,
                                    callContextCode);
                                }
                                break;
                        }

                    }

                }

            }
            catch (Exception ctx)
            {

                if (failOnError)
                {

                    ctx.Data.AddOrKeepUntyped(
                        owner,
                        executionOptions,
                        "draritix-validate-call-context-code",
                        callContextCode);

                    ctx.Data.AddOrKeepUntyped(
                        owner,
                        executionOptions,
                        "draritix-validate-ip-address",
                        ipV6AddressTxt);

                    ctx.Data.AddOrKeepUntyped(
                        owner,
                        executionOptions,
                        "draritix-validate-ip-public",
                        concernsPublicContent);

                    ctx.Data.AddOrKeepUntyped(
                        owner,
                        executionOptions,
                        "draritix-validate-ip-fail",
                        failOnError);

                    ctx.Data.AddOrKeepUntyped(
                        owner,
                        executionOptions,
                        "draritix-validate-ip-url",
                        ipDisplayContext);

                    throw;

                }

                var messageCode = ctx.GetMessageCode(owner, executionOptions, "itgenwed098");

                validateResponse = new ValidateResponse();
                validateResponse.IpV6Address = ipV6AddressTxt;
                validateResponse.IsIpAddressAccepted = false;
                validateResponse.RejectionReasonCode = "itgenivn207";
                // Sanitize to not show the exception itself.
                validateResponse.RejectionReasonText = $"An exception occurred with code '{messageCode}'.";
                validateResponse.RequestId = request.RequestId;

                DraritixTrace.WriteLine(owner, executionOptions,
                    $"Validate IP address failed with {validateResponse.RejectionReasonText}: {ctx.ToStringWithData(owner, executionOptions)}",
                    "itgenwed101",
                    LoggingLevel.Warning,
                    null,
                    null,
                    null,
                    null,
                    null,
                    null,
                    null,
                    null,
                    null,
                    null,
                    null,
                    null,
                    callContextCode
                );

            }

            if (validateResponse is null)
            {

                validateResponse = new ValidateResponse();
                validateResponse.IpV6Address = ipV6AddressTxt;
                validateResponse.IsIpAddressAccepted = false;
                validateResponse.RejectionReasonCode = "itgenivn209";
                validateResponse.RejectionReasonText = "The IP address could not be validated.";
                validateResponse.RequestId = request.RequestId;

            }

            return validateResponse;

        }

        /// <summary>
        ///     Reads the content as JSON.
        /// </summary>
        /// <typeparam name="T">
        ///     The Type.
        /// </typeparam>
        /// <param name="content">The content.</param>
        /// <param name="owner"></param>
        /// <param name="executionOptions"></param>
        /// <returns>
        ///     The Object.
        /// </returns>
        public static async Task<T> ReadAsAsync<T>(this HttpContent content, GlobalState owner, ExecutionOptions executionOptions)
        {

            var stringContent = await content.ReadAsStringAsync();

            T result;

            try
            {

                result = JsonConvert.DeserializeObject<T>(stringContent, BasicJsonUtility.DefaultJsonSerializerSettings);

            }
            catch (Exception ex)
            {

                ex.Data.AddOrKeepUntyped(
                    owner,
                    executionOptions,
                    "draritix-read-async-json",
                    stringContent?.CutOutWithEllipsis(4096));

                throw;

            }

            return result;
        }

        /// <summary>
        ///     Posts as JSON async.
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="httpClient">The Http client.</param>
        /// <param name="requestUri">The request URI.</param>
        /// <param name="content">The content.</param>
        /// <returns>
        ///     The response message.
        /// </returns>
        public static async Task<HttpResponseMessage> PostAsJsonAsync<T>(this HttpClient httpClient, string requestUri, T content)
        {

            var apacheLogHelper = content is not null
                ? new StringContent(JsonConvert.SerializeObject(content, BasicJsonUtility.DefaultJsonSerializerSettings))
                : null;

            apacheLogHelper?.Headers.ContentType = new MediaTypeHeaderValue("application/json");

            var httpResponseMessage = await httpClient.PostAsync(requestUri, apacheLogHelper);

            return httpResponseMessage;
        }

        /// <summary>
        ///     Puts as JSON async.
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="httpClient">The Http client.</param>
        /// <param name="requestUri">The request URI.</param>
        /// <param name="content">The content.</param>
        /// <returns>
        ///     The response message.
        /// </returns>
        public static async Task<HttpResponseMessage> PutAsJsonAsync<T>(this HttpClient httpClient, string requestUri, T content)
        {

            var apacheLogHelper = content is not null
                ? new StringContent(JsonConvert.SerializeObject(content, BasicJsonUtility.DefaultJsonSerializerSettings))
                : null;

            apacheLogHelper?.Headers.ContentType = new MediaTypeHeaderValue("application/json");

            var httpResponseMessage = await httpClient.PutAsync(requestUri, apacheLogHelper);

            return httpResponseMessage;
        }

        /// <summary>
        ///     Gets the external request ID from the execution options.
        /// </summary>
        /// <param name="executionOptions"></param>
        /// <param name="owner"></param>
        public static string GetExternalRequestId(this ExecutionOptions executionOptions, GlobalState owner)
        {

            const string propertyName = "Draritix.Web.Core.AspNetCoreExternalRequestId";

            if
            (
                executionOptions.Data.TryGetValue(propertyName, out var requestId)
            )
            {

                return DataBasicUtility.ConvertToString(owner, executionOptions, requestId);
            }

            return null;
        }

        /// <summary>
        ///     Parses the prefer headers to identify "omit-values=nulls"
        ///     meaning the results do not have to return columns with null values.
        /// </summary>
        /// <param name="headers"></param>
        /// <param name="owner"></param>
        /// <param name="executionOptions"></param>
        public static bool? GetOmitNullValues(this IHeaderDictionary headers, GlobalState owner, ExecutionOptions executionOptions)
        {

            if (!string.IsNullOrEmpty(headers["Prefer"]))
            {

                var keyValueList = ((string)headers["Prefer"])?.Split('=', StringSplitOptions.TrimEntries);

                if (keyValueList is { Length: 2 } &&
                    String.Equals(keyValueList[0], "omit-values", StringComparison.OrdinalIgnoreCase) &&
                    String.Equals(keyValueList[1], "nulls", StringComparison.OrdinalIgnoreCase))
                {

                    return true;

                }

                return false;

            }

            return null;

        }

        /// <summary>
        ///     Actively starts a span.
        ///     Span attributes should not be localized.
        /// </summary>
        /// <param name="executionOptions"></param>
        /// <param name="owner"></param>
        /// <param name="httpContext"></param>
        /// <param name="name">Friendly name of the span to start.</param>
        /// <param name="type">Type of the span to start.</param>
        /// <param name="subType">Subtype of the span to start.</param>
        /// <param name="action">Action of the span to start.</param>
        /// <param name="originCode">
        ///     This must identify native FENLADEX product code or its vendor. Use format 'fenladexXXXnnn' for Draritix:
        ///     'fenladex' in lower case letters.
        ///     '_' is used currently in some log codes.
        /// </param>
        public static SpanInformation StartActivitySpanLocked(this ExecutionOptions executionOptions, GlobalState owner, HttpContext httpContext, string name, string type, string subType, string action, string originCode)
        {

            return
                executionOptions.StartActivityLocked(owner, name, type, subType, action, originCode);

        }

        /// <summary>
        ///     Actively starts a transaction.
        ///     Transaction attributes should not be localized.
        /// </summary>
        /// <param name="executionOptions"></param>
        /// <param name="owner"></param>
        /// <param name="name">Friendly name of the transaction to start.</param>
        /// <param name="naturalKey">
        ///     For authentication the natural key is the user or alias name. Security is persisted per natural
        ///     key.
        /// </param>
        /// <param name="type">Type of the transaction to start.</param>
        /// <param name="subType">Subtype of the transaction to start.</param>
        /// <param name="httpContext">Optional HTTP transaction context.</param>
        public static TraceActivityScope StartActivityTransactionLocked(this ExecutionOptions executionOptions, GlobalState owner, string name, string naturalKey, string type, string subType, HttpContext httpContext = null)
        {

            var result =
            Basics.ExtensionMethods.StartActivityTransactionLocked(
                executionOptions,
                owner,
                name,
                naturalKey,
                type,
                subType
                 );

            executionOptions.DecorateTransactionLocked(owner, httpContext, result);

            return result;

        }

        /// <summary>
        ///     Ends a span and performs batch notification of listeners.
        ///     Span attributes should not be localized.
        /// </summary>
        /// <param name="executionOptions"></param>
        /// <param name="owner"></param>
        /// <param name="spanStartInformation">Contains all information about the timings of a span.</param>
        /// <param name="httpContext"></param>
        public static void EndActivitySpanLocked(this ExecutionOptions executionOptions, GlobalState owner, SpanInformation spanStartInformation, HttpContext httpContext)
        {

            executionOptions.EndActivitySpanLocked(owner, spanStartInformation);

        }

        /// <summary>
        ///     Ends a transaction and performs batch notification of listeners.
        ///     Transaction attributes should not be localized.
        /// </summary>
        /// <param name="executionOptions"></param>
        /// <param name="owner"></param>
        /// <param name="transaction">Contains all information about a transaction.</param>
        /// <param name="transactionException">Optional exception occurred during the processing of the transaction.</param>
        /// <param name="transactionExceptionHandled">Whether the exception was caught by the code initiating the transaction.</param>
        /// <param name="httpContext"></param>
        public static void EndActivityTransactionLocked(this ExecutionOptions executionOptions, GlobalState owner, TraceActivityScope transaction, HttpContext httpContext, Exception transactionException, bool? transactionExceptionHandled)
        {

            executionOptions.EndActivityTransactionLocked(
                owner,
                transaction,
                transactionException,
                transactionExceptionHandled);

        }

        /// <summary>
        ///     Ends a transaction and performs batch notification of listeners.
        ///     Transaction attributes should not be localized.
        /// </summary>
        /// <param name="executionOptions"></param>
        /// <param name="owner"></param>
        /// <param name="externalTransaction">Contains all information about a transaction.</param>
        /// <param name="transactionException">Optional exception occurred during the processing of the transaction.</param>
        /// <param name="transactionExceptionHandled">Whether the exception was caught by the code initiating the transaction.</param>
        /// <param name="httpContext"></param>
        public static void EndActivityExternalTransactionLocked(this ExecutionOptions executionOptions, GlobalState owner, TraceActivityScope externalTransaction, HttpContext httpContext, Exception transactionException, bool? transactionExceptionHandled)
        {

            executionOptions.EndActivityExternalTransactionLocked(
                owner,
                externalTransaction,
                transactionException,
                transactionExceptionHandled);

        }

        /// <summary>
        ///     Registers an exception on the activity of the execution segment or else the current activity.
        /// </summary>
        /// <param name="executionOptions"></param>
        /// <param name="owner"></param>
        /// <param name="executionSegment">Scope of a distributable span or timing.</param>
        /// <param name="transactionException">Optional exception occurred during the processing.</param>
        /// <param name="transactionExceptionHandled">Whether the exception was caught by the code initiating the transaction.</param>
        /// <param name="httpContext"></param>
        public static void RegisterElasticApmExceptionUnlocked(this ExecutionOptions executionOptions, GlobalState owner, TraceActivityScope executionSegment, HttpContext httpContext, Exception transactionException, bool? transactionExceptionHandled)
        {

            if (transactionException is null)
            {

                return;
            }

            var activity = executionSegment?.Activity ?? System.Diagnostics.Activity.Current;

            if (activity is not null)
            {

                var poolIdentityId = httpContext is null ? null : AspNetCoreHelper.GetPoolIdentityId(owner, executionOptions, httpContext.User);

                if (string.IsNullOrEmpty(poolIdentityId))
                {

                    poolIdentityId = executionOptions.PoolIdentityId;

                }

                if (!string.IsNullOrEmpty(poolIdentityId))
                {

                    activity.SetTag("poolidentityid", poolIdentityId);

                }

                var messageCode = transactionException.GetMessageCode(owner, executionOptions, "itgenwed038");

                if (messageCode != "itgenwed038")
                {

                    activity.SetTag("draritix.message.code", messageCode);

                }

            }

            TraceActivity.RecordException(
                activity,
                transactionException,
                transactionExceptionHandled ?? false);

        }

        /// <summary>
        ///     Adds attributes on a scope.
        ///     Properties contain names, strings or numbers matching the request.
        /// </summary>
        /// <param name="executionOptions"></param>
        /// <param name="owner"></param>
        /// <param name="httpContext"></param>
        /// <param name="transaction"></param>
        public static void DecorateTransactionLocked(this ExecutionOptions executionOptions, GlobalState owner, HttpContext httpContext, TraceActivityScope transaction)
        {

            if (transaction is null || httpContext is null)
            {

                return;

            }

            transaction.SetLabel("poolidentityid", AspNetCoreHelper.GetPoolIdentityId(owner, executionOptions, httpContext.User));
            transaction.SetLabel("requestid", httpContext.TraceIdentifier);

            if (httpContext.Request is { } httpContextRequest)
            {

                transaction.SetLabel("http.request.method", httpContextRequest.Method);
                transaction.SetLabel("network.protocol.name", httpContextRequest.Protocol);

            }

        }

        /// <summary>
        ///     Actively starts an external transaction.
        ///     External transaction attributes should not be localized.
        /// </summary>
        /// <param name="executionOptions"></param>
        /// <param name="owner"></param>
        /// <param name="httpContext"></param>
        /// <param name="serviceName">Product code, name or vendor of the service.</param>
        /// <param name="name">Friendly name of the transaction to start.</param>
        /// <param name="naturalKey">
        ///     For authentication the natural key is the user or alias name. Security is persisted per natural
        ///     key.
        /// </param>
        /// <param name="type">Type of the transaction to start.</param>
        /// <param name="subType">Subtype of the transaction to start.</param>
        public static TraceActivityScope StartActivityExternalTransactionLocked(this ExecutionOptions executionOptions, GlobalState owner, HttpContext httpContext, string serviceName, string name, string naturalKey, string type, string subType)
        {

            var result =
                executionOptions.StartActivityExternalTransactionLocked(
                    owner,
                    serviceName,
                    name,
                    naturalKey,
                    type,
                    subType
                );

            executionOptions.DecorateTransactionLocked(owner, httpContext, result);

            return result;

        }
    }
}
