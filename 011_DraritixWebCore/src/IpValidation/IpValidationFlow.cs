/*
 * Decides whether a client IP address is admitted by running fixed checks in order: disallowed
 * addresses, the status monitor on a heartbeat or test path, an earlier answer, allowed addresses,
 * SpamHaus, disallowed then allowed ranges, break-glass operators and customers. Decide returns an
 * IpValidationDecision that accepts or refuses with a code and text, tells the caller to reuse the
 * earlier answer, or returns Continue so later checks decide. IsRefusedWithoutSource repeats only
 * the accepting checks, to tell whether a configuration with no other source of acceptance would
 * refuse. Process-wide counters, changed through Interlocked, count outcomes and appear in trace
 * lines.
 */
using System;
using System.Collections.Concurrent;
using System.Net;
using System.Net.Sockets;
using System.Threading;

using Draritix.Basics;
using Draritix.Web.Core.Refusals;
using Draritix.Web.Core.SpamHaus;

using Microsoft.AspNetCore.Http;

using ValidateResponse = Draritix.Basics.ValidateResponse;

namespace Draritix.Web.Core.IpValidation;

/// <summary>
/// The admission ordering for IP addresses: black list, status monitor,
/// white list, SpamHaus, IP address ranges, break-glass operators and customers.
/// </summary>
/// <remarks>
/// The Crisp status monitor is accepted only on a path carrying the per-path
/// monitor proof, and that acceptance is bound to the path.
/// </remarks>
public static class IpValidationFlow
{
    /// <summary>
    /// Process-wide outcome counters. They are incremented with Interlocked so that increments from
    /// concurrent calls are not lost, and the running value is written into the matching trace
    /// line.
    /// </summary>
    private static long _rejectedByBlacklist;

    private static long _acceptedByWhitelist;

    private static long _rejectedBySpamHaus;

    private static long _rejectedByIpRange;

    private static long _acceptedByIpRange;

    /// <summary>
    /// Number of SpamHaus allow traces written so far. Together with SpamHausAllowTraceLimit, it
    /// bounds how many such debug lines the process ever writes.
    /// </summary>
    private static int _spamHausAllowTraces;

    private const int SpamHausAllowTraceLimit = 10000;

    /// <summary>
    /// Addresses that already got a SpamHaus allow trace, so each address is traced once. Entries
    /// are added only while the trace count is below the limit, so the dictionary stops growing
    /// there.
    /// </summary>
    private static readonly ConcurrentDictionary<string, byte> _spamHausAllowTracedAddresses = new ConcurrentDictionary<string, byte>();

    /// <summary>
    /// Message emitted when neither validation nor the service loads set a
    /// refusal.
    /// </summary>
    public const string DefaultRefusalText = "The IP address is not accepted by default.";

    /// <summary>
    /// Refusal of a black listed IP address as a validation response.
    /// </summary>
    internal static ValidateResponse Refuse(string nonEncryptedIpAddress, string ipV6AddressTxt)
    {
        // Builds the same refusal as Decide's blacklist step, so it also counts in
        // _rejectedByBlacklist. The first argument becomes the response's RequestId.
        return Refuse(ipV6AddressTxt)
            .ToValidateResponse(ipV6AddressTxt, nonEncryptedIpAddress);
    }

    private static IpValidationDecision Refuse(string ipV6AddressTxt)
    {
        // Counted once per blacklist refusal, whether it comes through Decide or through the
        // internal Refuse wrapper.
        Interlocked.Increment(ref _rejectedByBlacklist);

        // Marked final, so nothing after the disallowed list can turn this refusal into an
        // acceptance.
        return new IpValidationDecision
        {
            Outcome = IpValidationStepOutcome.Refuse,
            Code = "itgenivn204",
            Text = $"Black listed IP address '{ipV6AddressTxt}'",
            IsFinal = true
        };
    }

    /// <summary>
    /// Whether the configuration would refuse this address, judged on the
    /// static lists alone: the white list, the allowed IP address ranges,
    /// break-glass operators and customers, plus the status monitor on a path
    /// with the per-path monitor proof. False when there is no configuration,
    /// when addresses are accepted by default or when the customer service
    /// decides.
    /// </summary>
    public static bool IsRefusedWithoutSource(
        GlobalState owner, ExecutionOptions executionOptions, IpValidationConfig? ipValidationConfig, IPAddress ipAddress, PathString path)
    {
        // Any of these leaves room for an acceptance from elsewhere, either the default answer or
        // Customer Service, so no refusal can be predicted.
        if (ipValidationConfig == null || ipValidationConfig.DefaultIsAccepted || ipValidationConfig.UseCustomerService)
        {
            return false;
        }

        // The normalized form is what every later comparison in this method receives.
        var ipV6Address = IpAddressLists.Normalize(ipAddress);

        var isCrispStatusMonitor = NetworkDevice.CrispStatusMonitor.IpAddress.Equals(ipV6Address);

        // The status monitor escapes refusal only on a heartbeat or test path. On other paths it
        // is also kept out of the allowed-list check below, so only a range, break-glass or
        // customer match can still spare it.
        if (isCrispStatusMonitor && WebExtensionMethods.IsHeartbeatOrTestRequest(path))
        {
            return false;
        }

        if (!isCrispStatusMonitor &&
            IpValidationUtility.IsAllowedIpAddress(owner, executionOptions, ipValidationConfig, ipV6Address))
        {
            return false;
        }

        if (ipValidationConfig.AllowedIpV6Ranges != null && ipValidationConfig.AllowedIpV6Ranges.Count > 0)
        {
            var prefix = NetworkUtility.IpAddressToBinaryPrefix(owner, executionOptions, ipV6Address, 32);

            if (IpValidationUtility.GetMatchingIpV6Range(prefix, ipValidationConfig.AllowedIpV6Ranges) != null)
            {
                return false;
            }
        }

        // With no lanes configured, both the break-glass and the customer checks are skipped.
        var lanes = AdmissionLanes.Current;

        if (lanes != null && AdmissionLanes.IsBreakGlass(owner, executionOptions, lanes.BreakGlass, ipV6Address))
        {
            return false;
        }

        // Customers count only when that lane is configured. The lookup is made at the current UTC
        // time.
        if (lanes?.Customers != null && IpAddressLists.IsCustomer(ipV6Address, DateTime.UtcNow))
        {
            return false;
        }

        // No static list accepts the address and nothing else may, so it would be refused.
        return true;
    }

    /// <summary>
    /// The static decision, returning the reasoned step result: an accept or
    /// refuse with its code and text, or a result that leaves the outcome as it
    /// was. Score or trust are not an input here.
    /// </summary>
    public static IpValidationDecision Decide(
        GlobalState owner, ExecutionOptions executionOptions, IpValidationFlowInput input)
    {
        var ipV6Address = input.IpV6Address;

        var ipV6AddressTxt = ipV6Address.GetDatabaseString(false);

        var ipValidationConfig = input.Config;

        // Disallowed addresses are checked before anything else, so an address on both the allowed
        // and disallowed lists is refused.
        if (IpValidationUtility.IsDisallowedIpAddress(owner, executionOptions, ipValidationConfig, ipV6Address))
        {
            return Refuse(ipV6AddressTxt);
        }

        var isCrispStatusMonitor = NetworkDevice.CrispStatusMonitor.IpAddress.Equals(ipV6Address);

        // A null Path never gets this shortcut. IsPathBound tells callers this acceptance must not
        // be reused for another path.
        if (isCrispStatusMonitor && input.Path != null && WebExtensionMethods.IsHeartbeatOrTestRequest(new PathString(input.Path)))
        {
            return new IpValidationDecision
            {
                Outcome = IpValidationStepOutcome.Accept,
                Code = "itgenwed082",
                Text = $"Crisp status monitor '{ipV6AddressTxt}' on '{input.Path}'.",
                IsFinal = true,
                IsPathBound = true
            };
        }

        var lanes = AdmissionLanes.Current;

        // These matches are worked out before the earlier-answer check, because that check needs
        // them to decide whether an earlier refusal still holds.
        var isBreakGlass = lanes != null && AdmissionLanes.IsBreakGlass(owner, executionOptions, lanes.BreakGlass, ipV6Address);

        var isIpWhitelisted = !isCrispStatusMonitor &&
                              IpValidationUtility.IsAllowedIpAddress(owner, executionOptions, ipValidationConfig, ipV6Address);

        // The prefix is computed once and serves both the allowed and the disallowed range
        // lookups.
        var ipAddressPrefix = NetworkUtility.IpAddressToBinaryPrefix(owner, executionOptions, ipV6Address, 32);

        var whitelistedRange = IpValidationUtility.GetMatchingIpV6Range(ipAddressPrefix, ipValidationConfig?.AllowedIpV6Ranges);

        // An earlier acceptance is always reused, skipping SpamHaus and ranges. An earlier refusal
        // is reused only if no static source would now accept. For example, if the address was
        // refused earlier but is now on the allowed list, the flow goes on and accepts it at the
        // next step.
        if (input.EarlierIsAccepted == true ||
            (input.EarlierIsAccepted == false && !isBreakGlass && !isIpWhitelisted && whitelistedRange == null))
        {
            return IpValidationDecision.UseEarlier;
        }

        if (isIpWhitelisted)
        {
            // The allowed list wins over SpamHaus and ranges, and the result is final.
            Interlocked.Increment(ref _acceptedByWhitelist);

            return new IpValidationDecision
            {
                Outcome = IpValidationStepOutcome.Accept,
                Code = "itgenivn203",
                Text = "White listed IP address '" + ipV6AddressTxt + "'",
                IsFinal = true
            };
        }

        var spamHaus = input.SpamHaus;

        // Missing SpamHaus settings count as enabled.
        var spamHausEnabled = spamHaus?.Enable ?? true;

        if (!spamHausEnabled)
        {
            // Switching SpamHaus off only writes a debug trace; the range checks still run.
            DraritixTrace.WriteLine(
                owner, executionOptions,
                "SpamHaus DROP traffic on IP address checks disabled for '" + input.DisplayContext + "'.",
                "itgenwed099", LoggingLevel.Debug,
                null, ipV6AddressTxt, null, null,
                null, null, null, null, null, null,
                input.ConcernsPublicContent, input.FailOnError, input.CallContextCode);
        }
        else if (SpamHausUtility.IsDroppedIpAddress(owner, executionOptions, input.Manager, ipV6Address, input.CallContextCode))
        {
            Interlocked.Increment(ref _rejectedBySpamHaus);

            DraritixTrace.WriteLine(
                owner,
                executionOptions,
                $"DROP traffic on IP address '{ipV6AddressTxt}' since included on SpamHause drop list for '{input.DisplayContext}'.",
                "itgenwed096",
                LoggingLevel.Warning,
                null,
                ipV6AddressTxt,
                null,
                _rejectedBySpamHaus,
                null, null, null, null, null, null,
                input.ConcernsPublicContent,
                input.FailOnError,
                input.CallContextCode);

            // The refusal text comes from the caller's Translate function, with the address placed
            // into the translated pattern.
            return new IpValidationDecision
            {
                Outcome = IpValidationStepOutcome.Refuse,
                Code = "itgenivn206",
                Text = StringifyFormat.FormatSafe(
                    input.Translate("fenladex_webcore_wed046_msg_par1"),
                    ipV6Address.GetDatabaseString(false))
            };
        }
        else
        {
            // The counter read comes first, so TryAdd is skipped once the limit is reached. A
            // repeat address fails TryAdd and writes no trace.
            var isFirstAllowTrace = Volatile.Read(ref _spamHausAllowTraces) < SpamHausAllowTraceLimit
                                    && _spamHausAllowTracedAddresses.TryAdd(ipV6AddressTxt, 0);

            if (isFirstAllowTrace)
            {
                // The counter grows only for a newly added address, and its new value is written
                // as the trace count.
                var traces = Interlocked.Increment(ref _spamHausAllowTraces);

                DraritixTrace.WriteLine(
                    owner,
                    executionOptions,
                    $"SpamHaus allows traffic on IP address {ipV6Address.GetDatabaseString(false)} for '{input.DisplayContext}'.",
                    "itgenwed097",
                    LoggingLevel.Debug,
                    null,
                    ipV6AddressTxt,
                    null,
                    traces,
                    null, null, null, null, null, null,
                    input.ConcernsPublicContent,
                    input.FailOnError,
                    input.CallContextCode);
            }
        }

        // Disallowed ranges are checked before allowed ranges, so an address matching both is
        // refused here.
        var rejectedIpRange = IpValidationUtility.GetMatchingIpV6Range(
            ipAddressPrefix,
            ipValidationConfig?.DisallowedIpV6Ranges);
        if (rejectedIpRange != null)
        {
            Interlocked.Increment(ref _rejectedByIpRange);

            DraritixTrace.WriteLine(
                owner,
                executionOptions,
                $"DROP traffic on IP address '{ipV6AddressTxt}' since included on IP address range drop list for '{input.DisplayContext}'.",
                "itgenwed106",
                LoggingLevel.Warning,
                null,
                ipV6AddressTxt,
                null,
                _rejectedByIpRange,
                null, null, null, null, null, null,
                input.ConcernsPublicContent,
                input.FailOnError,
                input.CallContextCode,
                rejectedIpRange);

            return new IpValidationDecision
            {
                Outcome = IpValidationStepOutcome.Refuse,
                Code = "itgenivn211",
                Text = StringifyFormat.FormatSafe(
                    input.Translate("fenladex_webcore_wed070_msg_par1"),
                    ipV6Address.GetDatabaseString(false))
            };
        }

        // Acceptance by range is not marked final, unlike acceptance by the allowed list.
        if (whitelistedRange != null)
        {
            Interlocked.Increment(ref _acceptedByIpRange);

            DraritixTrace.WriteLine(
                owner,
                executionOptions,
                $"ALLOW traffic on IP address '{ipV6AddressTxt}' since included on IP address range accept list for '{input.DisplayContext}'.",
                "itgenwed107",
                LoggingLevel.Debug,
                null,
                ipV6AddressTxt,
                null,
                _acceptedByIpRange,
                null, null, null, null, null, null,
                input.ConcernsPublicContent,
                input.FailOnError,
                input.CallContextCode,
                whitelistedRange);

            return new IpValidationDecision
            {
                Outcome = IpValidationStepOutcome.Accept,
                Code = "itgenivn212",
                Text = "Whitelisted IP address range for '" + ipV6AddressTxt + "'"
            };
        }

        // Break-glass comes after the ranges, so a break-glass operator inside a disallowed range
        // is still refused.
        if (isBreakGlass)
        {
            return new IpValidationDecision
            {
                Outcome = IpValidationStepOutcome.Accept,
                Code = "itgenivn234",
                Text = "Break-glass operator on '" + ipV6AddressTxt + "'."
            };
        }

        if (lanes?.Customers != null &&
            IpAddressLists.IsCustomer(ipV6Address, DateTime.UtcNow))
        {
            return new IpValidationDecision
            {
                Outcome = IpValidationStepOutcome.Accept,
                Code = "itgenivn235",
                Text = "Customer address '" + ipV6AddressTxt + "'."
            };
        }

        // No step decided, so later checks such as Customer Service or the configured default give
        // the answer.
        return IpValidationDecision.Continue;
    }
}
