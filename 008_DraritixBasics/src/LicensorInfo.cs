namespace Draritix.Basics;

/// <summary>
/// Contains information about the licensor (product owner).
/// </summary>
public class LicensorInfo
{
    /// <summary>
    /// All fields are readonly and set once in the constructor, so an instance never changes after
    /// creation.
    /// </summary>
    private readonly string _name;
    private readonly string _address;
    private readonly string _postalCode;
    private readonly string _city;
    private readonly string _country;
    private readonly string _emailAddress;
    private readonly string _phoneNumber;
    private readonly string _cocNumber;
    private readonly string _contactPersonName;
    private readonly string _contactPersonEmailAddress;
    private readonly string _website;
    private readonly string _signatoryName;
    private readonly string _signatoryTitle;
    private readonly string _salesEmailAddress;

    /// <summary>
    /// Get the name of the licensor.
    /// </summary>
    public string Name => _name;
    /// <summary>
    /// Get the address of the licensor.
    /// </summary>
    public string Address => _address;
    /// <summary>
    /// Get the postal code of the licensor.
    /// </summary>
    public string PostalCode => _postalCode;
    /// <summary>
    /// Get the city of the licensor.
    /// </summary>
    public string City => _city;
    /// <summary>
    /// Get the country of the licensor.
    /// </summary>
    public string Country => _country;
    /// <summary>
    /// Get the email address of the licensor.
    /// </summary>
    public string EmailAddress => _emailAddress;
    /// <summary>
    /// Get the phone number of the licensor.
    /// </summary>
    public string PhoneNumber => _phoneNumber;
    /// <summary>
    /// Get the chamber of commerce number of the licensor.
    /// </summary>
    public string CocNumber => _cocNumber;
    /// <summary>
    /// Get the contact person name of the licensor.
    /// </summary>
    public string ContactPersonName => _contactPersonName;
    /// <summary>
    /// Get the email address of the contact person of the licensor.
    /// </summary>
    public string ContactPersonEmailAddress => _contactPersonEmailAddress;
    /// <summary>
    /// Get the website of the licensor.
    /// </summary>
    public string Website => _website;
    /// <summary>
    /// Get the name of the signatory.
    /// </summary>
    public string SignatoryName => _signatoryName;
    /// <summary>
    /// Get the title of the signatory.
    /// </summary>
    public string SignatoryTitle => _signatoryTitle;
    /// <summary>
    /// Get the sales email address of the licensor.
    /// </summary>
    public string SalesEmailAddress => _salesEmailAddress;

    /// <summary>
    /// Creates a new instance of <see cref="LicensorInfo"/>.
    /// </summary>
    /// <param name="name">Name of the licensor.</param>
    /// <param name="address">Address of the licensor.</param>
    /// <param name="postalCode">Postal code of the licensor.</param>
    /// <param name="city">City of the licensor.</param>
    /// <param name="country">Country of the licensor.</param>
    /// <param name="emailAddress">Email address of the licensor.</param>
    /// <param name="phoneNumber">Phone number of the licensor.</param>
    /// <param name="cocNumber">Chamber of commerce number of the licensor.</param>
    /// <param name="website">Website of the licensor.</param>
    /// <param name="contactPersonName">Contact person name of the licensor.</param>
    /// <param name="contactPersonEmailAddress">Email address of the contact person of the licensor.</param>
    /// <param name="signatoryName">Name of the signatory.</param>
    /// <param name="signatoryTitle">Title of the signatory.</param>
    /// <param name="salesEmailAddress">Sales email address of the licensor.</param>
    public LicensorInfo(
        string name,
        string address,
        string postalCode,
        string city,
        string country,
        string emailAddress,
        string phoneNumber,
        string cocNumber,
        string website,
        string contactPersonName,
        string contactPersonEmailAddress,
        string signatoryName,
        string signatoryTitle,
        string salesEmailAddress)
    {
        // Values are stored without validation; null or empty strings pass straight through to the
        // properties.
        _name = name;
        _address = address;
        _postalCode = postalCode;
        _city = city;
        _country = country;
        _emailAddress = emailAddress;
        _phoneNumber = phoneNumber;
        _cocNumber = cocNumber;
        _contactPersonName = contactPersonName;
        _contactPersonEmailAddress = contactPersonEmailAddress;
        // The constructor takes website before the contact person arguments, unlike the field
        // order; named arguments avoid swapping same-typed strings.
        _website = website;
        _signatoryName = signatoryName;
        _signatoryTitle = signatoryTitle;
        _salesEmailAddress = salesEmailAddress;
    }
}
