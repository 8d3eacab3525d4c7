namespace Draritix.Data;

/// <summary>
/// Configuration option for database availability.
/// </summary>
public class DatabaseAvailabilityStatus
{
    /// <summary>
    /// All values come from the constructor unchecked; licensed and valid are independent flags, so
    /// any combination may be reported.
    /// </summary>
    private bool _isLicensed;
    private bool _isValid;
    private string _fullName;
    private string _providerName;
    private string _alias;
    private string _statusCode;
    private string _explanation;

    /// <summary>
    /// Constructor for availability configuration.
    /// </summary>
    public DatabaseAvailabilityStatus(bool isLicensed, bool isValid, string fullName, string providerName, string alias,
        string statusCode, string explanation)
    {
        IsLicensed   = isLicensed;
        IsValid      = isValid;
        FullName     = fullName;
        ProviderName = providerName;
        // Alias is stored as supplied and is not derived from or checked against FullName.
        Alias        = alias;
        // Status code is meant for programmatic checks, while Explanation carries readable detail,
        // which may be language dependent.
        StatusCode   = statusCode;
        Explanation  = explanation;
    }

    /// <summary>
    /// Is the database licensed?
    /// </summary>
    public bool IsLicensed
    {
        get
        {
            return _isLicensed;
        }
        set
        {
            _isLicensed = value;
        }
    }

    /// <summary>
    /// Is the database valid?
    /// </summary>
    public bool IsValid
    {
        get
        {
            return _isValid;
        }
        set
        {
            _isValid = value;
        }
    }

    /// <summary>
    /// Depending on the situation, can be a short name or unique provider name including owner.
    /// </summary>
    public string FullName
    {
        get
        {
            return _fullName;
        }
        set
        {
            _fullName = value;
        }
    }

    /// <summary>
    /// Name of the provider.
    /// </summary>
    public string ProviderName
    {
        get
        {
            return _providerName;
        }
        set
        {
            _providerName = value;
        }
    }

    /// <summary>
    /// Last part of the full name.
    /// </summary>
    public string Alias
    {
        get
        {
            return _alias;
        }
        set
        {
            _alias = value;
        }
    }

    /// <summary>
    /// Explanation language independent.
    /// </summary>
    public string StatusCode
    {
        get
        {
            return _statusCode;
        }
        set
        {
            _statusCode = value;
        }
    }

    /// <summary>
    /// Explanation with details of the situation.
    /// </summary>
    public string Explanation
    {
        get
        {
            return _explanation;
        }
        set
        {
            _explanation = value;
        }
    }
}
