namespace Draritix.Data;

/// <summary>
/// Type of data, determining the discretion with which it must be handled.
/// </summary>
public enum DiscretionType
{
    /// <summary>
    /// Public data.
    /// </summary>
    Public,

    /// <summary>
    /// Data not classified.
    /// </summary>
    Unclassified,

    /// <summary>
    /// Business data.
    /// </summary>
    Business,

    /// <summary>
    /// Web address of a business.
    /// </summary>
    BusinessWebAddress,

    /// <summary>
    /// Name of a company.
    /// </summary>
    CompanyName,

    /// <summary>
    /// Contact details of a company.
    /// </summary>
    CompanyContact,

    /// <summary>
    /// Address of a company.
    /// </summary>
    CompanyAddress,

    /// <summary>
    /// Number of a company.
    /// </summary>
    CompanyNumber,

    /// <summary>
    /// Business secret.
    /// </summary>
    BusinessSecret,

    /// <summary>
    /// Financial data of a company.
    /// </summary>
    CompanyFinancial,

    /// <summary>
    /// IBAN of a company.
    /// </summary>
    CompanyIban,

    /// <summary>
    /// Name of a party.
    /// </summary>
    PartyName,

    /// <summary>
    /// Address of a party.
    /// </summary>
    PartyAddress,

    /// <summary>
    /// Street of a party.
    /// </summary>
    PartyStreet,

    /// <summary>
    /// House number of a party.
    /// </summary>
    PartyHouseNumber,

    /// <summary>
    /// Postal code of a party.
    /// </summary>
    PartyPostalCode,

    /// <summary>
    /// City of a party.
    /// </summary>
    PartyCity,

    /// <summary>
    /// Country of a party.
    /// </summary>
    PartyCountry,

    /// <summary>
    /// Bank account of a party.
    /// </summary>
    PartyBankAccount,

    /// <summary>
    /// IBAN of a party.
    /// </summary>
    PartyIban,

    /// <summary>
    /// Tax number of a party.
    /// </summary>
    PartyTaxNumber,

    /// <summary>
    /// VAT number of a party.
    /// </summary>
    PartyVatNumber,

    /// <summary>
    /// Name of a person.
    /// </summary>
    PersonName,

    /// <summary>
    /// Name of a person or a company.
    /// </summary>
    PersonOrCompanyName,

    /// <summary>
    /// Contact details of a person.
    /// </summary>
    PersonContact,

    /// <summary>
    /// Email address of a person.
    /// </summary>
    PersonEmailAddress,

    /// <summary>
    /// Telephone number of a person.
    /// </summary>
    PersonTelephoneNumber,

    /// <summary>
    /// Address of a person.
    /// </summary>
    PersonAddress,

    /// <summary>
    /// Street of a person.
    /// </summary>
    PersonStreet,

    /// <summary>
    /// House number of a person.
    /// </summary>
    PersonHouseNumber,

    /// <summary>
    /// Postal code of a person.
    /// </summary>
    PersonPostalCode,

    /// <summary>
    /// City of a person.
    /// </summary>
    PersonCity,

    /// <summary>
    /// Country of a person.
    /// </summary>
    PersonCountry,

    /// <summary>
    /// Attribute of a person.
    /// </summary>
    PersonAttribute,

    /// <summary>
    /// Birth date of a person.
    /// </summary>
    PersonBirthDate,

    /// <summary>
    /// Number of a person.
    /// </summary>
    PersonNumber,

    /// <summary>
    /// Online identifier of a person.
    /// </summary>
    PersonOnlineIdentifier,

    /// <summary>
    /// Social profile of a person.
    /// </summary>
    PersonSocialProfile,

    /// <summary>
    /// IP address of a person.
    /// </summary>
    PersonIpAddress,

    /// <summary>
    /// Image of a person.
    /// </summary>
    PersonImage,

    /// <summary>
    /// Financial data of a person.
    /// </summary>
    PersonFinancial,

    /// <summary>
    /// Bank account of a person.
    /// </summary>
    PersonBankAccount,

    /// <summary>
    /// IBAN of a person.
    /// </summary>
    PersonIban,

    /// <summary>
    /// Employment data.
    /// </summary>
    Employment,

    /// <summary>
    /// Free text.
    /// </summary>
    FreeText,

    /// <summary>
    /// National number.
    /// </summary>
    NationalNumber,

    /// <summary>
    /// Citizen service number.
    /// </summary>
    CitizenServiceNumber,

    /// <summary>
    /// Health data.
    /// </summary>
    Health,

    /// <summary>
    /// Special category of personal data.
    /// </summary>
    SpecialCategory,

    /// <summary>
    /// Criminal record.
    /// </summary>
    CriminalRecord,

    /// <summary>
    /// Payment card data.
    /// </summary>
    PaymentCard,

    /// <summary>
    /// Secret.
    /// </summary>
    Secret,
}
