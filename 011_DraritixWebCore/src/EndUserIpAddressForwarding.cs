using System.Net;
using Draritix.Basics;
using Microsoft.AspNetCore.Http;

namespace Draritix.Web.Core;

/// <summary>
/// Provides the shared constants and low level helpers used to forward the end user's
/// public IP address across the Draritix HTTP boundary, preserving firewall and rate
/// limiting rules when the request originates from an Draritix Server on behalf of
/// another Draritix Server.
/// </summary>
public static class EndUserIpAddressForwarding
{
    /// <summary>
    /// Header carrying the remote end user's IP address when issuing requests to another Draritix Server.
    /// </summary>
    public const string HeaderName = "X-Draritix-End-User-Ip-Address";

    /// <summary>
    /// This key is used during executions to maintain the IP address of an end user, for example linked to a cloud request.
    /// </summary>
    public const string  DataKey = "draritix-end-user-ipv6-address";

    /// <summary>
    /// Adds the forwarded end user's IP address, when one is known, to an outgoing HTTP request.
    /// </summary>
    /// <param name="owner">Governing object.</param>
    /// <param name="executionOptions">Used execution options.</param>
    /// <param name="httpRequest">Outgoing HTTP request which is about to be sent.</param>
    public static void AddHeader(GlobalState owner, ExecutionOptions executionOptions, HttpRequestMessage httpRequest)
    {
        // Never null in practice: without a forwarded address it falls back to this server's own
        // address, so the header is always written.
        var forwardedAddress = GetEndUserIpV6Address(executionOptions);

        if (forwardedAddress != null)
        {
            // Removed first, since TryAddWithoutValidation would otherwise add a second value to
            // an existing header.
            httpRequest.Headers.Remove(HeaderName);
            httpRequest.Headers.TryAddWithoutValidation(HeaderName, forwardedAddress.ToString());

            return;
        }
    }

    /// <summary>
    /// Applies the forwarded from the Draritix Server when the request was sent by
    /// one of the Draritix Servers, which is the only case in which the header is trusted.
    /// </summary>
    /// <param name="owner">Governing object.</param>
    /// <param name="executionOptions">Used execution options.</param>
    /// <param name="request">Incoming HTTP request.</param>
    public static void AcceptFromOwnServer(GlobalState owner, ExecutionOptions executionOptions, HttpRequest request)
    {
        // Our own header wins over X-Forwarded-For; a mismatch is warned about only when our
        // header was actually sent.
        var forwardingHeaderIpAddress = (string?)request.Headers[HeaderName];

        var hasNoForwardingHeader = string.IsNullOrWhiteSpace(forwardingHeaderIpAddress);

        //// Try to use X-Forwarded-For to determine the client IP address.

        if (hasNoForwardingHeader)
        {
            forwardingHeaderIpAddress = GetForwardedForEndUserIpAddress(request);
        }

        if (string.IsNullOrWhiteSpace(forwardingHeaderIpAddress))
        {
            return;
        }

        // The header is honoured only when the direct sender is one of our own servers; otherwise
        // any client could choose the address that firewall and rate-limit rules see.
        var senderIpAddress = executionOptions.GuiExternalIpV6Address;

        if (!NetworkUtility.IsDraritixServerIpAddress(owner, executionOptions, senderIpAddress))
        {
            // A missing own header with only X-Forwarded-For is the normal case for outside
            // clients, so it is dropped silently.
            if (!hasNoForwardingHeader)
            {
                DraritixTrace.TraceWarning(
                    owner,
                    executionOptions,
                    $"Ignored the end-user address '{forwardingHeaderIpAddress}' sent by '{senderIpAddress}', which is no own server.",
                    "itgenach095",
                    naturalKey: senderIpAddress?.ToString()
                );
            }

            return;
        }

        // Trimmed because the X-Forwarded-For fragment keeps the space after the comma.
        if (!IPAddress.TryParse(forwardingHeaderIpAddress.Trim(), out var endUserIpAddress))
        {
            DraritixTrace.TraceWarning(
                owner,
                executionOptions,
                    $"Ignored the end-user address '{forwardingHeaderIpAddress}' sent by '{senderIpAddress}', which is no IP address.",
                    "itgenach096",
                naturalKey: senderIpAddress?.ToString()
            );

            return;
        }

        var forwardedIpV6Address = endUserIpAddress.MapToIPv6();

        executionOptions.Data[DataKey] = forwardedIpV6Address.ToString();

        DraritixTrace.WriteLine(
            owner,
            executionOptions,
            $"Request of own server '{senderIpAddress}' on behalf of end user '{forwardedIpV6Address}'.",
            "itgenach094",
            LoggingLevel.Debug,
            naturalKey: senderIpAddress,
            value: forwardedIpV6Address
        );
    }

    /// <summary>
    /// Extracts the originating end user address from the Azure "X-Forwarded-For" header,
    /// which is a comma separated list where the right most entry is the one appended by
    /// the next hop, for example the accepting Draritix Compute proxy VM.
    /// </summary>
    /// <param name="request">Incoming HTTP request.</param>
    /// <returns>Client IP address as text fragment, or <c>null</c> if no header is available.</returns>
    private static string? GetForwardedForEndUserIpAddress(HttpRequest request)
    {
        var forwardedFor = (string?)request.Headers["X-Forwarded-For"];

        if (string.IsNullOrWhiteSpace(forwardedFor))
        {
            return null;
        }

        var commaIndex = forwardedFor.LastIndexOf(',');

        if (commaIndex >= 0)
        {
            return forwardedFor.Substring(commaIndex + 1);
        }

        return forwardedFor;
    }

    /// <summary>
    /// Retrieves the original end user IPv6 address optionally supplied on outgoing requests
    /// using the forwarding header, falling back to actual IPv6 address of this server.
    /// </summary>
    /// <param name="executionOptions">Used execution options.</param>
    /// <returns>Original end user IPv6 address, or the execution options actual IPv6 address.</returns>
    public static IPAddress GetEndUserIpV6Address(ExecutionOptions executionOptions)
    {
        // Only text that parses is used; any other stored value falls back to this server's own
        // address.
        if (executionOptions.Data.TryGetValue(DataKey, out var value)
            && value is string text
            && IPAddress.TryParse(text, out var forwardedAddress))
        {
            return forwardedAddress;
        }

        return executionOptions.GuiExternalIpV6Address;
    }
}
