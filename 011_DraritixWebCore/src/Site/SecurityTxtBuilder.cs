using System.Globalization;
using System.Text;

namespace Draritix.Web.Core.Site;

/// <summary>
/// Instellingen voor security.txt volgens RFC 9116.
/// </summary>
public sealed record SecurityTxtSettings(
    string? PhoneNumber,
    string? EmailAddress,
    string? Languages,
    string? PolicyUrl,
    string? AcknowledgmentsUrl,
    string CanonicalUrl);

/// <summary>
/// Bouwt de inhoud van security.txt.
/// </summary>
public static class SecurityTxtBuilder
{
    /// <summary>
    /// Aantal maanden tot het verlopen van security.txt.
    /// </summary>
    public const int EXPIRES_MONTHS_AHEAD = 6;

    /// <summary>
    /// Bepaalt de vervaldatum: het begin van de huidige maand plus
    /// <see cref="EXPIRES_MONTHS_AHEAD"/> maanden.
    /// </summary>
    public static DateTime ExpiresOf(DateTime nowUtc) =>
        new DateTime(nowUtc.Year, nowUtc.Month, 1, 0, 0, 0, DateTimeKind.Utc)
            .AddMonths(EXPIRES_MONTHS_AHEAD);

    /// <summary>
    /// Bouwt de inhoud van security.txt.
    /// </summary>
    /// <param name="settings">
    /// De instellingen.
    /// </param>
    /// <param name="nowUtc">
    /// Het huidige moment in UTC, waaruit de vervaldatum wordt afgeleid.
    /// </param>
    /// <returns>
    /// De inhoud van security.txt.
    /// </returns>
    public static string Build(SecurityTxtSettings settings, DateTime nowUtc)
    {
        // Order of fields is fixed: contacts, Expires, languages, policy and acknowledgments, then
        // Canonical last.
        var builder = new StringBuilder(1024);

        builder.Append("#\n");
        builder.Append("# Contact information for security incidents.\n");
        builder.Append("#\n");
        builder.Append("# Format specification: https://www.rfc-editor.org/rfc/rfc9116\n");
        builder.Append("#\n");
        builder.Append("# Currently no OpenPGP encryption is available, nor is this file additionally\n");
        builder.Append("# encrypted on top of HTTPS.\n");
        builder.Append("#\n");

        // Each contact is written only when it is set; if both are empty there is no Contact line
        // at all.
        if (!string.IsNullOrEmpty(settings.PhoneNumber))
        {
            builder.Append("Contact: tel:").Append(settings.PhoneNumber).Append('\n');
        }

        if (!string.IsNullOrEmpty(settings.EmailAddress))
        {
            builder.Append("Contact: mailto:").Append(settings.EmailAddress).Append('\n');
        }

        builder.Append('\n');
        // Expires is the first of the current month plus six months, in UTC; for example
        // 2025-03-17 gives "2025-09-01T00:00:00Z".
        builder.Append("Expires: ")
            .Append(ExpiresOf(nowUtc).ToString("yyyy-MM-dd'T'HH:mm:ss'Z'", CultureInfo.InvariantCulture))
            .Append('\n');
        builder.Append('\n');

        if (!string.IsNullOrEmpty(settings.Languages))
        {
            builder.Append("Preferred-Languages: ").Append(settings.Languages).Append('\n');
        }

        builder.Append('\n');

        if (!string.IsNullOrEmpty(settings.PolicyUrl))
        {
            builder.Append("Policy: ").Append(settings.PolicyUrl).Append('\n');
        }

        if (!string.IsNullOrEmpty(settings.AcknowledgmentsUrl))
        {
            builder.Append("Acknowledgments: ").Append(settings.AcknowledgmentsUrl).Append('\n');
        }

        builder.Append('\n');
        // Canonical is always written, even when it is empty, since it is the only field without a
        // check.
        builder.Append("Canonical: ").Append(settings.CanonicalUrl).Append('\n');

        return builder.ToString();
    }
}
