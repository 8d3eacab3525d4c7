using System;
using System.Text.Encodings.Web;
using System.Text.Json;
using System.Text.Json.Serialization;

using Draritix.Web.Core.Site;

namespace Draritix.Web.Core.Monitoring;

/// <summary>
/// What the caller supplies to the defences page.
/// </summary>
public sealed class AdminDefencesOptions
{
    /// <summary>
    /// The options file's setting for the known IPv6 addresses.
    /// </summary>
    public string KnownAddressesSetting { get; init; } =
        "IpValidation:AllowedIpV6Addresses";

    /// <summary>
    /// The product's own figures.
    /// </summary>
    public AdminDefencesFigures? ProductFigures { get; init; }

    /// <summary>
    /// The in-memory monitoring store of this product.
    /// </summary>
    public MemoryMonitoringStore? Memory { get; init; }

    /// <summary>
    /// Whether the product is behind a firewall.
    /// </summary>
    public bool BehindFirewall { get; init; }
}
