// Stand-in for the unserved Padi.Vies library: the answer of the check of the form of a VAT number.
namespace Padi.Vies;

/// <summary>
/// Answer of <see cref="ViesManager.IsValid(string)"/>.
/// </summary>
/// <param name="IsValid">Whether the number passed the check.</param>
/// <param name="Error">Why it did not; null when it did.</param>
public sealed record VatValidationResult(bool IsValid, string Error);
