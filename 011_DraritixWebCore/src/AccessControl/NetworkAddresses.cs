using System;
using System.Collections.Generic;
using System.Globalization;
using System.Net;
using System.Net.Sockets;

namespace Draritix.Web.Core.AccessControl;

public static class NetworkAddresses
{
    /// <summary>
    /// Splits an IPv4 or IPv6 address (optionally suffixed with '/prefix') into address and prefix length,
    /// which defaults to the full width of the address family.
    /// </summary>
    /// <remarks>Throws when the address is not valid, which <see cref="IsValid" /> avoids.</remarks>
    public static (IPAddress Address, int Prefix) Parse(string cidr)
    {
        var parts = cidr.Trim().Split('/');
        var address = IPAddress.Parse(parts[0]);
        var prefix = parts.Length > 1
            ? int.Parse(parts[1], CultureInfo.InvariantCulture)
            : address.AddressFamily == AddressFamily.InterNetworkV6 ? 128 : 32;
        return (address, prefix);
    }

    /// <summary>Verifies whether an address is within the network given its prefix length.</summary>
    public static bool InNetwork(IPAddress address, IPAddress network, int prefix)
    {
        // Byte lengths differ per family (4 versus 16), so an IPv4 address never matches an IPv6
        // network, nor the reverse.
        var addressBytes = address.GetAddressBytes();
        var networkBytes = network.GetAddressBytes();
        if (addressBytes.Length != networkBytes.Length || prefix < 0 || prefix > addressBytes.Length * 8)
            return false;

        for (var bit = 0; bit < prefix; bit++)
        {
            // Bits are compared most significant first; bit 9 tests mask 0x40 in byte 1. Prefix 0
            // skips the loop and matches everything.
            var mask = 0x80 >> (bit % 8);
            if ((addressBytes[bit / 8] & mask) != (networkBytes[bit / 8] & mask))
                return false;
        }

        return true;
    }

    /// <summary>Verifies whether an address is within any network in the list of IPv4 or IPv6 CIDR ranges.</summary>
    public static bool Allowed(IReadOnlyList<string> allowed, IPAddress address)
    {
        if (address == null || allowed == null || allowed.Count == 0)
            return false;

        if (address.IsIPv4MappedToIPv6)
            address = address.MapToIPv4();

        foreach (var entry in allowed)
        {
            if (string.IsNullOrWhiteSpace(entry))
                continue;

            // Entries are parsed without IsValid, so a malformed entry throws here instead of
            // being skipped.
            var (network, prefix) = Parse(entry);

            if (network.IsIPv4MappedToIPv6)
            {
                network = network.MapToIPv4();
                prefix = Math.Max(0, prefix - 96);
            }

            if (InNetwork(address, network, prefix))
                return true;
        }

        return false;
    }

    /// <summary>Verifies whether an entry is a valid IPv4 or IPv6 address optionally suffixed with '/prefix'.</summary>
    public static bool IsValid(string entry)
    {
        if (string.IsNullOrWhiteSpace(entry))
            return false;

        var parts = entry.Trim().Split('/');
        if (parts.Length > 2 || !IPAddress.TryParse(parts[0], out var address))
            return false;

        var maxPrefix = address.AddressFamily == AddressFamily.InterNetworkV6 ? 128 : 32;
        // NumberStyles.None refuses signs and spaces, so "-1" and " 8" are invalid; an empty
        // prefix after the slash is invalid too.
        return parts.Length == 1
            || (int.TryParse(parts[1], NumberStyles.None, CultureInfo.InvariantCulture, out var prefix) && prefix <= maxPrefix);
    }
}
