namespace Draritix.Basics;

/// <summary>
/// License dealer information.
/// </summary>
public class DealerInfo
{
    /// <summary>
    /// Initialization.
    /// </summary>
    public DealerInfo(string name, string address, string postalCode, string city, string country, string emailAddress,
        string phoneNumber, string cocNumber, string website, string contactPersonName,
        string contactPersonEmailAddress)
    {
        // Values are stored as given; no value is checked, so any of them may be null or empty.
        Name = name;
        Address = address;
        PostalCode = postalCode;
        City = city;
        Country = country;
        EmailAddress = emailAddress;
        PhoneNumber = phoneNumber;
        CocNumber = cocNumber;
        Website = website;
        ContactPersonName = contactPersonName;
        ContactPersonEmailAddress = contactPersonEmailAddress;
    }

    /// <summary>
    /// Name of the company.
    /// </summary>
    public string Name { get; }

    /// <summary>
    /// Company address.
    /// </summary>
    public string Address { get; }

    /// <summary>
    /// Company postal code.
    /// </summary>
    public string PostalCode { get; }

    /// <summary>
    /// Company city.
    /// </summary>
    public string City { get; }

    /// <summary>
    /// Company country.
    /// </summary>
    public string Country { get; }

    /// <summary>
    /// Company email address.
    /// </summary>
    public string EmailAddress { get; }

    /// <summary>
    /// Company phone number.
    /// </summary>
    public string PhoneNumber { get; }

    /// <summary>
    /// Company CoC number.
    /// </summary>
    public string CocNumber { get; }

    /// <summary>
    /// Name of the contact person.
    /// </summary>
    public string ContactPersonName { get; }

    /// <summary>
    /// Email address of the contact person.
    /// </summary>
    public string ContactPersonEmailAddress { get; }

    /// <summary>
    /// Company website.
    /// </summary>
    public string Website { get; }
}
