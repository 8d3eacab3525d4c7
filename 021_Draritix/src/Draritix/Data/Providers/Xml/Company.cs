namespace Draritix.Data.Providers.Xml;

/// <summary>
/// The company that an XML audit file describes, as XafProvider builds it from the file's company and header.
/// </summary>
public class Company
{
    public Company(string id, string name, string streetName, string city, string postalCode, string taxRegistrationIdentifier, string country)
    {
        Id = id;
        Name = name;
        StreetName = streetName;
        City = city;
        PostalCode = postalCode;
        TaxRegistrationIdentifier = taxRegistrationIdentifier;
        Country = country;
    }

    public string Id { get; }

    public string Name { get; }

    public string StreetName { get; }

    public string City { get; }

    public string PostalCode { get; }

    public string TaxRegistrationIdentifier { get; }

    public string Country { get; }
}
