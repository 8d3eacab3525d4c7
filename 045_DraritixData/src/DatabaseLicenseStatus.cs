/*
 * Holds a license check outcome as five public read-write properties, all filled at once by the
 * constructor and changeable afterward.
 */
namespace Draritix.Data;

public class DatabaseLicenseStatus
{
    /// <summary>
    /// Arguments are stored as given, without validation, so null strings stay null.
    /// </summary>
    public DatabaseLicenseStatus(bool isLicensed, string providerName, string alias, string statusCode, string explanation)
    {
        IsLicensed = isLicensed;
        ProviderName = providerName;
        Alias = alias;
        StatusCode = statusCode;
        Explanation = explanation;
    }

    public bool IsLicensed { get; set; }

    public string ProviderName { get; set; }

    public string Alias { get; set; }

    public string StatusCode { get; set; }

    public string Explanation { get; set; }
}
