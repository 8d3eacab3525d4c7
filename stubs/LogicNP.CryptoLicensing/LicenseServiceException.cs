// Stand-in for the unserved LogicNP.CryptoLicensing library: failure reported by the licence service.
namespace LogicNP.CryptoLicensing;

public class LicenseServiceException : Exception
{
    public LicenseServiceException(string message) : base(message)
    {
    }
}
