namespace Draritix.Web.Core.Properties;

/// <summary>
/// The built-in fallbacks of the Spamhaus DROP lists, used when a list can neither be downloaded
/// nor read from an earlier download. The snapshots of the lists that the first commit embedded
/// are missing, so each fallback holds no entries: without a download, nothing is dropped on
/// these lists.
/// </summary>
internal static class Resources
{
    /// <summary>
    /// Fallback of the IPv4 DROP list, in the JSON lines format of the download.
    /// </summary>
    internal static string SpamhausDropIpV4 => string.Empty;

    /// <summary>
    /// Fallback of the IPv6 DROP list, in the JSON lines format of the download.
    /// </summary>
    internal static string SpamhausDropIpV6 => string.Empty;

    /// <summary>
    /// Fallback of the ASN-DROP list, in the JSON lines format of the download.
    /// </summary>
    internal static string SpamhausDropAsn => string.Empty;
}
