// Stand-in for the unserved Padi.Vies library: the number given was not of the form of a VAT number.
namespace Padi.Vies.Errors;

/// <summary>
/// The number given is not of the form of a VAT number.
/// </summary>
public class ViesValidationException : Exception
{
    public ViesValidationException(string message)
        : base(message)
    {
    }
}
