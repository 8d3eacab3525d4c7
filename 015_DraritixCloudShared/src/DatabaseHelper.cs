using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Net;
using System.Threading.Tasks;

using Draritix.Basics;
using Draritix.Cloud.Shared.Models;
using Draritix.Data;
using Draritix.Web.Core;
using Draritix.Web.Core.CentralizedMonitoring;

using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.DependencyInjection;

namespace Draritix.Cloud.Shared;

/// <summary>
/// Cloud application database helper.
/// </summary>
public static class DatabaseHelper
{
    /// <summary>
    /// The wildcard character for allowing all IP addresses.
    /// </summary>
    public const string IP_ADDRESS_MATCH_ALL = "*";

    /// <summary>
    /// Message codes requiring reauthorisation in OAuth applications, including Cloud application.
    /// </summary>
    public static readonly HashSet<string> MessageCodesRequiringOAuthReauthorisation =
    [
        "itgenscr560",
        "itgenscs343",
        "itgenscr561",
        "itgenscs344",
        "itgenscr571",
        "itgenscs352",
        "itgenscr652",
        "itgenscs397",
        "itgeneor236",
        "itgeneor237",
        "itgeneor238",
        "itgeneor239",
        "itgeneor240",
        "itgeneor241",
        "itgeneor242",
        "itgeneor361",
        "itgeneor362",
        "itgeneor559",
        "itgenoda494",
        "itgenpdr032",
        "itgeneor348",
        "itgennnl023",
        "itgennnl074",
        "itgenoah142",
        "itgenoah025",
        "itgensnr013",
        "itgenoda048",
        "itgenoah182",
    ];

    /// <summary>
    /// Message codes indicating a transient OAuth failure, such as a busy or rate limiting token service.
    /// </summary>
    public static readonly HashSet<string> MessageCodesTransientOAuthFailure = new(OAuthError.TransientMessageCodes)
    {
        "itgenscs678",
        "itgenscs950",
        "itgenscs951",
        "itgenscs954",
    };

    /// <summary>
    /// The value of the Retry-After response header (seconds) used uniformly across Draritix
    /// services so clients can apply a consistent backoff regardless of the failing upstream.
    /// </summary>
    public const int TokenServerRetryAfterSeconds = 45;

    /// <summary>
    /// Runs once before first use: the reauthorisation set is extended from the OAuth error tables
    /// and then has transient codes removed, so the two sets never overlap.
    /// </summary>
    static DatabaseHelper()
    {
        foreach (var messageCode in OAuthError.OauthErrorMessageCodes.Values)
        {
            MessageCodesRequiringOAuthReauthorisation.Add(messageCode.Item1);
        }

        foreach (var messageCode in OAuthError.OauthProviderErrorMessageCodes.Values.SelectMany(v => v.Values))
        {
            MessageCodesRequiringOAuthReauthorisation.Add(messageCode.Item1);
        }

        // Transient failures never require reauthorisation.
        MessageCodesRequiringOAuthReauthorisation.ExceptWith(MessageCodesTransientOAuthFailure);
    }

    /// <summary>
    /// Indicates whether all message codes are transient OAuth failures (and at least one exists).
    /// </summary>
    /// <param name="messageCodes">The message codes.</param>
    public static bool AreAllTransientOAuthFailures(IEnumerable<string> messageCodes)
    {
        // An empty sequence returns false, so a missing error list is never taken as transient.
        var anyFailure = false;

        foreach (var messageCode in messageCodes)
        {
            // A single null, empty or non-transient code makes the whole set non-transient.
            if (string.IsNullOrEmpty(messageCode) || !MessageCodesTransientOAuthFailure.Contains(messageCode))
            {
                return false;
            }

            anyFailure = true;
        }

        return anyFailure;
    }

    /// <summary>
    /// Marks the global state and execution options so that every downstream translation layer
    /// (REST layer of Cloud application, Windows gateway, GUI, Cloud CLI) surfaces the failure as
    /// HTTP 503 "Service Unavailable" along with a Retry-After header.
    /// </summary>
    public static void MarkAsTokenServerUnavailable(GlobalState owner, ExecutionOptions executionOptions, Exception ex)
    {
        // The status code is set before Retry-After so both mark the same exception.
        ex.WithHttpStatusCode(owner, executionOptions, 503);
        RetryAfterUtility.SetRetryAfterSeconds(owner, executionOptions, ex, TokenServerRetryAfterSeconds);
    }

    /// <summary>
    /// Indicates whether a single failed data container can be recovered by the caller.
    /// Recoverable means that the container can be accessed again by a future request, for
    /// example after a transient upstream hiccup.
    /// </summary>
    /// <param name="dataContainer">The info of the container. Is not null.</param>
    public static bool IsRecoverable(DataContainerConnectionInfo dataContainer)
    {
        // An explicit flag wins over the message code, even when the code is transient and the
        // flag says false.
        var flag = dataContainer.UserErrorIsRecoverable;
        if (flag.HasValue)
        {
            return flag.Value;
        }

        // Without the flag, fall back to the message code.
        return !string.IsNullOrEmpty(dataContainer.UserErrorMessageCode)
               && MessageCodesTransientOAuthFailure.Contains(dataContainer.UserErrorMessageCode);
    }

    /// <summary>
    /// Indicates whether all failed data containers are recoverable (and at least one exists).
    /// </summary>
    /// <param name="failedDataContainers">The failed data containers.</param>
    public static bool AreAllRecoverable(IEnumerable<DataContainerConnectionInfo> failedDataContainers)
    {
        // Empty input returns false, matching AreAllTransientOAuthFailures.
        var anyFailure = false;

        foreach (var info in failedDataContainers)
        {
            if (!IsRecoverable(info))
            {
                return false;
            }

            anyFailure = true;
        }

        return anyFailure;
    }

    /// <summary>
    /// Marks the global state and execution options so that the failure is surfaced as a temporary
    /// HTTP 503/429 "please retry" with Retry-After header, instead of a hard 503 "system
    /// unavailable" event.
    /// </summary>
    /// <param name="owner">The global state to update.</param>
    /// <param name="executionOptions">The execution options to update.</param>
    /// <param name="ex">The exception to mark.</param>
    /// <param name="failedDataContainers">
    /// The failed data containers whose recoverable flag causes this retryable treatment. Is not null.
    /// For 429 throttling the upstream's Retry-After value is used when present and >0; otherwise
    /// (and for non-throttling 503 retryable failures) the platform default applies. When multiple
    /// retryable containers fail, the most conservative (max) value is taken.
    /// </param>
    public static void MarkAsRecoverable(
        GlobalState owner,
        ExecutionOptions executionOptions,
        Exception ex,
        IReadOnlyCollection<DataContainerConnectionInfo> failedDataContainers)
    {
        // One rate-limited container is enough to report 429 for the whole request.
        var hasRateLimited = failedDataContainers.Any(a =>
            a.UserErrorUpstreamStatusCode.HasValue
            && FailureClassifier.ClassifyHttpStatus((HttpStatusCode?)a.UserErrorUpstreamStatusCode.Value)
                == FailureKind.Throttled);

        // Max ignores null values; if every container lacks a value the default of 45 seconds is
        // used. Example: values 10, null and 30 give 30.
        var upstreamRetryAfter = failedDataContainers
            .Select(a => a.UserErrorRetryAfterSec)
            .Max() ?? TokenServerRetryAfterSeconds;

        ex.WithHttpStatusCode(
            owner,
            executionOptions,
            hasRateLimited
                ? 429 // Too Many Requests
                : 503); // Service Unavailable

        // At least one second is always sent, so a zero or negative upstream value does not
        // produce Retry-After: 0.
        RetryAfterUtility.SetRetryAfterSeconds(
            owner,
            executionOptions,
            ex,
            Math.Max(1, upstreamRetryAfter));

        // Status codes are joined as text such as "429,503"; containers without a code are
        // skipped, and an existing entry is kept.
        ex.Data.AddOrKeepUntyped(
            owner,
            executionOptions,
            "draritix-upstream-status-codes",
            StringifyFormat.JoinNull(
                ",",
                failedDataContainers
                    .Select(a => a.UserErrorUpstreamStatusCode?.ToString(CultureInfo.InvariantCulture))
                    .Where(a => a != null)));
    }

    /// <summary>
    /// Returns whether the client IP is contained in the white list.
    /// </summary>
    /// <param name="owner">The owner for logging purposes. Is not null.</param>
    /// <param name="executionOptions">The execution options for logging purposes. Is not null.</param>
    /// <param name="manager">The provider manager for status reporting. Is not null.</param>
    /// <param name="httpContext">The HTTP context for software name/version. Is not null.</param>
    /// <param name="ipAddressList">The configuration of the connection containing the IP filtering.</param>
    [Obsolete("Use IPv6-specific versions.")]
    public static (IPAddress?, bool) GetClientIpAddressPresentInList(
        GlobalState owner, ExecutionOptions executionOptions, IProviderManager manager,
        HttpContext httpContext,
        string ipAddressList)
    {
        #pragma warning disable CS0618
        // ReSharper disable once ObsoleteMemberUsage
        return GetClientIpAddressPresentInList(owner, executionOptions, manager, executionOptions.GuiExternalIpV6Address, executionOptions.GuiExternalIpV6Port, ipAddressList);
        #pragma warning restore 0618
    }

    /// <summary>
    /// Returns whether the client IP is contained in the white list.
    /// </summary>
    /// <param name="owner">The owner for logging purposes. Is not null.</param>
    /// <param name="executionOptions">The execution options for logging purposes. Is not null.</param>
    /// <param name="manager">The provider manager for status reporting. Is not null.</param>
    /// <param name="actualClientIpV6Address">The client IP.</param>
    /// <param name="actualClientIpV6Port">The client port.</param>
    /// <param name="ipAddressList">The configuration of the connection containing the IP filtering.</param>
    public static (IPAddress?, bool) GetClientIpAddressPresentInList(
        GlobalState owner, ExecutionOptions executionOptions, IProviderManager manager,
        IPAddress? actualClientIpV6Address, ushort? actualClientIpV6Port,
        string ipAddressList)
    {
        // Both strings stay null for an unknown client, so only the wildcard can then match.
        string? actualClientIpAddressV4;
        string? actualClientIpAddressV6;
        if (actualClientIpV6Address == null)
        {
            actualClientIpAddressV4 = null;
            actualClientIpAddressV6 = null;
        }
        else
        {
            // For an IPv4 address both forms are computed, so a list entry in either notation
            // matches.
            if (actualClientIpV6Address.AddressFamily == System.Net.Sockets.AddressFamily.InterNetwork
                || actualClientIpV6Address.IsIPv4MappedToIPv6)
            {
                actualClientIpAddressV4 = actualClientIpV6Address.MapToIPv4().ToString();
                actualClientIpAddressV6 = actualClientIpV6Address.ToString();
            }
            else
            {
                actualClientIpAddressV4 = null;
                actualClientIpAddressV6 = actualClientIpV6Address.ToString();
            }
        }

        var isPresent = false;

        // An empty or null list denies every client.
        if (!string.IsNullOrEmpty(ipAddressList))
        {
            try
            {
                if (!string.IsNullOrEmpty(ipAddressList))
                {
                    var ipAddressListFiltered =
                        ipAddressList
                            .Split(',')
                            .Select(a => a.Trim())
                            .Where(a => !string.IsNullOrEmpty(a))
                            .ToArray();

                    // The wildcard allows any client, including one with no known address.
                    if (ipAddressListFiltered.Contains(IP_ADDRESS_MATCH_ALL))
                    {
                        isPresent = true;
                    } else if (ipAddressListFiltered.Any(a => a == actualClientIpAddressV4 || a == actualClientIpAddressV6))
                    {
                        isPresent = true;
                    }
                }
                else
                {
                    isPresent = false;
                }
            }
            catch
            {
                isPresent = false;
            }
        }
        else
        {
            isPresent = false;
        }

        // The client address is returned whether or not it matched.
        return(actualClientIpV6Address, isPresent);
    }

    /// <summary>
    /// Write an unhandled exception to logging tables.
    /// </summary>
    /// <param name="owner">The owner of the exception.</param>
    /// <param name="executionOptions">The execution options for logging purposes.</param>
    /// <param name="httpContext">The context, null if not relevant.</param>
    /// <param name="manager">The provider manager.</param>
    /// <param name="ex">The exception to log.</param>
    public static async Task WriteToLogging(GlobalState owner, ExecutionOptions executionOptions, HttpContext? httpContext, IProviderManager manager, Exception ex)
    {
        if (httpContext != null)
        {
            // #19758: TraceId.
            AspNetCoreHelper.AddWebMetricsToException(owner, executionOptions, httpContext, ex);

            // Centralized monitoring is optional; when the service is not registered only the
            // provider manager records the exception.
            var centralizedMonitoring = httpContext.RequestServices.GetService<IDraritixCentralizedMonitoring>();
            if (centralizedMonitoring != null)
            {
                await centralizedMonitoring.SetMonitoredRequestException(
                    owner, executionOptions, httpContext, ex
                );
            }
        }

        // Write to DWH logging and also notify application support.
        manager.HandleUnexpectedException(owner, executionOptions, null, ex, false);
    }
}
