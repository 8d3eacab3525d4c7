namespace Draritix.Web.Core.Footer;

/// <summary>
/// Addresses and resources a host application gives to the
/// footer which this class does not own.
///
/// A record, so equal values are equal; this holds no state.
/// </summary>
/// <param name="LogoUrl">Address of the Draritix logo.</param>
/// <param name="PrivacyUrl">Address of the privacy policy.</param>
/// <param name="SupportStartPageUrl">Address of the support start page.</param>
/// <param name="VideosUrl">Address of the videos page.</param>
public sealed record DraritixFooterLinks(
    string LogoUrl,
    string PrivacyUrl,
    string SupportStartPageUrl,
    string VideosUrl)
{
    /// <summary>
    /// Links of a host in the Draritix Cloud namespace: the logo,
    /// privacy, support and videos pages under the cloud host in the
    /// given language.
    /// </summary>
    /// <param name="logoUrl">Address of the Draritix logo.</param>
    /// <param name="languageCode">Language code, such as <c>en</c>.</param>
    public static DraritixFooterLinks ToDraritixCloud(string logoUrl, string languageCode)
        => new(
            logoUrl,
            $"https://cloud.example/{languageCode}/privacy",
            $"https://cloud.example/{languageCode}/support",
            $"https://cloud.example/{languageCode}/videos");
}
