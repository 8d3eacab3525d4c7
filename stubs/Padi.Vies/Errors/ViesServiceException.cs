// Stand-in for the unserved Padi.Vies library: the VIES service answered with an error code.
namespace Padi.Vies.Errors;

/// <summary>
/// The VIES service could not check the number; the message is the service's error code, such as
/// "SERVICE_UNAVAILABLE".
/// </summary>
public class ViesServiceException : Exception
{
    public ViesServiceException(string message)
        : base(message)
    {
    }
}
