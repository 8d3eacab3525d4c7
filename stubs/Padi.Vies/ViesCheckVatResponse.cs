// Stand-in for the unserved Padi.Vies library: the answer of the EU VIES VAT number check.
namespace Padi.Vies;

/// <summary>
/// Answer of a VIES check of one VAT number.
/// </summary>
/// <param name="CountryCode">Two-letter country code, such as "NL".</param>
/// <param name="VatNumber">VAT number without the country code.</param>
/// <param name="RequestDate">Moment of the check.</param>
/// <param name="IsValid">Whether the number is active.</param>
/// <param name="Name">Name registered with the number.</param>
/// <param name="Address">Address registered with the number.</param>
public readonly record struct ViesCheckVatResponse(string CountryCode, string VatNumber, DateTimeOffset RequestDate, bool IsValid, string Name, string Address);
