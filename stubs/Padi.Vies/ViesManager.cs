// Stand-in for the unserved Padi.Vies library. The EU VIES service is a remote service that is not reachable
// from here, so this stand-in checks only the form of the number and then reports the service as unavailable.
// It never answers that a number is valid.
using System.Text.RegularExpressions;

using Padi.Vies.Errors;

namespace Padi.Vies;

/// <summary>
/// Checks VAT numbers against the EU VIES service.
/// </summary>
public class ViesManager
{
    /// <summary>
    /// Error code of the VIES service when it cannot be reached.
    /// </summary>
    public const string ServiceUnavailable = "SERVICE_UNAVAILABLE";

    private static readonly Regex VatNumberForm = new Regex("^[A-Z]{2}[0-9A-Z+*]{2,12}$", RegexOptions.CultureInvariant);

    /// <summary>
    /// Checks a VAT number, starting with its country code, with the VIES service. A number that
    /// is not of the form of a VAT number is refused at once; any other needs the service.
    /// </summary>
    /// <exception cref="ViesServiceException">The service could not answer; here always <see cref="ServiceUnavailable"/>.</exception>
    public static VatValidationResult IsValid(string vat)
    {
        string normalized = Regex.Replace(vat ?? string.Empty, "[\\s.\\-]", string.Empty).ToUpperInvariant();

        if (!VatNumberForm.IsMatch(normalized))
        {
            return new VatValidationResult(false, $"'{vat}' is not a VAT number starting with a country code.");
        }

        throw new ViesServiceException(ServiceUnavailable);
    }

    /// <summary>
    /// Checks whether a VAT number, starting with its country code, is active.
    /// </summary>
    /// <param name="vat">VAT number such as "NL123456789B01"; spaces, dots and dashes are ignored.</param>
    /// <param name="cancellationToken">Cancels the check.</param>
    /// <exception cref="ViesValidationException">The number is not of the form of a VAT number.</exception>
    /// <exception cref="ViesServiceException">The service could not answer; here always <see cref="ServiceUnavailable"/>.</exception>
    public Task<ViesCheckVatResponse?> IsActiveAsync(string vat, CancellationToken cancellationToken = default)
    {
        cancellationToken.ThrowIfCancellationRequested();

        string normalized = Regex.Replace(vat ?? string.Empty, "[\\s.\\-]", string.Empty).ToUpperInvariant();

        if (!VatNumberForm.IsMatch(normalized))
        {
            throw new ViesValidationException($"'{vat}' is not a VAT number starting with a country code.");
        }

        throw new ViesServiceException(ServiceUnavailable);
    }
}
