using System;
using System.Collections.Generic;
using System.Linq;

namespace Draritix.Data;

/// <summary>
/// Immutable metadata about a single discretion data type.
/// </summary>
public sealed class DiscretionTypeInfo
{
    /// <summary>
    /// The catalog rows.
    /// </summary>
    private static readonly DiscretionTypeInfo[] rows =
    {
        new(DiscretionType.Public, "Public", DiscretionLevel.Public),
        new(DiscretionType.Unclassified, "Unclassified", DiscretionLevel.Unclassified),
        new(DiscretionType.Business, "Business Data", DiscretionLevel.Internal),
        new(DiscretionType.BusinessWebAddress, "Web Address", DiscretionLevel.Internal, DiscretionType.Business, displayControl: "url", minimumTextLength: 5),
        new(DiscretionType.CompanyName, "Company Name", DiscretionLevel.Internal, minimumTextLength: 1),
        new(DiscretionType.CompanyContact, "Contact Details of a Company", DiscretionLevel.Internal),
        new(DiscretionType.CompanyAddress, "Company Address", DiscretionLevel.Internal),
        new(DiscretionType.CompanyNumber, "Company Registration Number", DiscretionLevel.Internal),
        new(DiscretionType.BusinessSecret, "Business Secret", DiscretionLevel.Confidential),
        new(DiscretionType.CompanyFinancial, "Financial Data of a Company", DiscretionLevel.Confidential),
        new(DiscretionType.CompanyIban, "IBAN of a Company", DiscretionLevel.Confidential, DiscretionType.CompanyFinancial, minimumTextLength: 15),
        new(DiscretionType.PartyName, "Name of a Legal Party", DiscretionLevel.Personal, company: DiscretionType.CompanyName, minimumTextLength: 1),
        new(DiscretionType.PartyAddress, "Address of a Legal Party", DiscretionLevel.Personal, company: DiscretionType.CompanyAddress, minimumTextLength: 0),
        new(DiscretionType.PartyStreet, "Street of a Legal Party", DiscretionLevel.Personal, DiscretionType.PartyAddress, DiscretionType.CompanyAddress, minimumTextLength: 2),
        new(DiscretionType.PartyHouseNumber, "House Number of a Legal Party", DiscretionLevel.Personal, DiscretionType.PartyAddress, DiscretionType.CompanyAddress),
        new(DiscretionType.PartyPostalCode, "Postal Code of a Legal Party", DiscretionLevel.Personal, DiscretionType.PartyAddress, DiscretionType.CompanyAddress),
        new(DiscretionType.PartyCity, "City of a Legal Party", DiscretionLevel.Personal, DiscretionType.PartyAddress, DiscretionType.CompanyAddress, minimumTextLength: 2),
        new(DiscretionType.PartyCountry, "Country of a Legal Party", DiscretionLevel.Unclassified, DiscretionType.PartyAddress, DiscretionType.CompanyAddress, minimumTextLength: 2),
        new(DiscretionType.PartyBankAccount, "Bank Account of a Legal Party", DiscretionLevel.Sensitive, company: DiscretionType.CompanyFinancial),
        new(DiscretionType.PartyIban, "IBAN of a Legal Party", DiscretionLevel.Confidential, DiscretionType.PartyBankAccount, DiscretionType.CompanyIban, minimumTextLength: 15),
        new(DiscretionType.PartyTaxNumber, "Tax Number of a Legal Party", DiscretionLevel.Special, company: DiscretionType.CompanyNumber),
        new(DiscretionType.PartyVatNumber, "VAT Number of a Legal Party", DiscretionLevel.Special, DiscretionType.PartyTaxNumber, DiscretionType.CompanyNumber),
        new(DiscretionType.PersonName, "Name of a Person", DiscretionLevel.Personal, minimumTextLength: 1),
        new(DiscretionType.PersonOrCompanyName, "Name of a Person or Company", DiscretionLevel.Personal, minimumTextLength: 1),
        new(DiscretionType.PersonContact, "Contact Details of a Person", DiscretionLevel.Personal, minimumTextLength: 0),
        new(DiscretionType.PersonEmailAddress, "Email Address of a Person", DiscretionLevel.Personal, DiscretionType.PersonContact, displayControl: "emailaddress", minimumTextLength: 6),
        new(DiscretionType.PersonTelephoneNumber, "Telephone Number of a Person", DiscretionLevel.Personal, DiscretionType.PersonContact, displayControl: "telephone"),
        new(DiscretionType.PersonAddress, "Address of a Person", DiscretionLevel.Personal, minimumTextLength: 0),
        new(DiscretionType.PersonStreet, "Street of a Person", DiscretionLevel.Personal, DiscretionType.PersonAddress, minimumTextLength: 2),
        new(DiscretionType.PersonHouseNumber, "House Number of a Person", DiscretionLevel.Personal, DiscretionType.PersonAddress),
        new(DiscretionType.PersonPostalCode, "Postal Code of a Person", DiscretionLevel.Personal, DiscretionType.PersonAddress),
        new(DiscretionType.PersonCity, "City of a Person", DiscretionLevel.Personal, DiscretionType.PersonAddress, minimumTextLength: 2),
        new(DiscretionType.PersonCountry, "Country of a Person", DiscretionLevel.Personal, DiscretionType.PersonAddress, minimumTextLength: 2),
        new(DiscretionType.PersonAttribute, "Personal Characteristic", DiscretionLevel.Personal),
        new(DiscretionType.PersonBirthDate, "Date of Birth", DiscretionLevel.Personal, DiscretionType.PersonAttribute),
        new(DiscretionType.PersonNumber, "Number of a Person", DiscretionLevel.Personal),
        new(DiscretionType.PersonOnlineIdentifier, "Online Identifier", DiscretionLevel.Personal),
        new(DiscretionType.PersonSocialProfile, "Social Media Profile", DiscretionLevel.Personal, DiscretionType.PersonOnlineIdentifier, minimumTextLength: 2),
        new(DiscretionType.PersonIpAddress, "IP Address", DiscretionLevel.Personal, DiscretionType.PersonOnlineIdentifier),
        new(DiscretionType.PersonImage, "Image of a Person", DiscretionLevel.Personal),
        new(DiscretionType.PersonFinancial, "Financial Data of a Person", DiscretionLevel.Sensitive),
        new(DiscretionType.PersonBankAccount, "Bank Account of a Person", DiscretionLevel.Sensitive, DiscretionType.PersonFinancial),
        new(DiscretionType.PersonIban, "IBAN of a Person", DiscretionLevel.Sensitive, DiscretionType.PersonFinancial, minimumTextLength: 15),
        new(DiscretionType.Employment, "Employment Data", DiscretionLevel.Sensitive),
        new(DiscretionType.FreeText, "Free Text", DiscretionLevel.Sensitive, displayControl: "textarea"),
        new(DiscretionType.NationalNumber, "National Identification Number", DiscretionLevel.Special),
        new(DiscretionType.CitizenServiceNumber, "Citizen Service Number", DiscretionLevel.Special, DiscretionType.NationalNumber),
        new(DiscretionType.Health, "Health Data", DiscretionLevel.Special),
        new(DiscretionType.SpecialCategory, "Special Category of Personal Data", DiscretionLevel.Special),
        new(DiscretionType.CriminalRecord, "Criminal Record", DiscretionLevel.Special),
        new(DiscretionType.PaymentCard, "Payment Card", DiscretionLevel.Special),
        new(DiscretionType.Secret, "Secret", DiscretionLevel.Secret),
    };

    /// <summary>
    /// Rows are sorted by numeric type so that Get can index directly. The order written in rows
    /// therefore does not matter, but the set of types it contains does.
    /// </summary>
    private static readonly DiscretionTypeInfo[] ordered =
        rows.OrderBy(i => (int)i.Type).ToArray();

    /// <summary>
    /// Private so that the catalog rows are the only instances; callers reach them through All and
    /// Get.
    /// </summary>
    private DiscretionTypeInfo(
        DiscretionType type,
        string label,
        DiscretionLevel level,
        DiscretionType? general = null,
        DiscretionType? company = null,
        string? displayControl = null,
        int? minimumTextLength = null)
    {
        Type = type;
        Label = label;
        Level = level;
        // A row without a parent refers to itself. Because of this, General is never null and
        // walking the parents stops at a type whose General equals its Type.
        General = general ?? type;
        // Company stays null when no Legal Party facet is given; unlike General, it has no
        // fallback to the type itself.
        Company = company;
        DisplayControl = displayControl;
        // Null means no length rule and is treated differently from 0. Fits accepts any column for
        // null, but for 0 it still rejects guid and boolean columns.
        MinimumTextLength = minimumTextLength;
    }

    /// <summary>
    /// The full discretion catalog, ordered by the numeric discretion type.
    /// </summary>
    public static IReadOnlyList<DiscretionTypeInfo> All => ordered;

    /// <summary>The discretion type.</summary>
    public DiscretionType Type { get; }

    /// <summary>The display name from the catalog.</summary>
    public string Label { get; }

    /// <summary>
    /// The discretion level.
    /// </summary>
    public DiscretionLevel Level { get; }

    /// <summary>
    /// The general contact reference. Equal to the type itself when no parent
    /// path exists in the catalog.
    /// </summary>
    public DiscretionType General { get; }

    /// <summary>
    /// The contact reference in the Legal Party facet, or null when absent.
    /// For example the name of a person has no Company facet.
    /// </summary>
    public DiscretionType? Company { get; }

    /// <summary>
    /// The form control used to display the value, or null for the
    /// regular control.
    /// </summary>
    public string? DisplayControl { get; }

    /// <summary>
    /// The minimum textual length, or null when no dependency exists.
    /// </summary>
    public int? MinimumTextLength { get; }

    /// <summary>
    /// Returns the catalog metadata for a discretion type.
    /// </summary>
    /// <param name="type">The discretion type.</param>
    /// <returns>
    /// The metadata, or <c>null</c> when the type is outside the catalog range.
    /// </returns>
    public static DiscretionTypeInfo? Get(DiscretionType type)
    {
        // Negative values and values past the end of the catalog return null instead of throwing.
        // A value inside the range but absent from the enum still indexes a row.
        if ((int)type < 0 || (int)type >= ordered.Length)
        {
            return null;
        }

        // The array index is used as the enum value, so this returns the right row only when the
        // catalog holds each DiscretionType exactly once and the numeric values run from 0 without
        // gaps. A duplicate, a missing row or a skipped value shifts every later lookup onto a
        // neighbouring row.
        return ordered[(int)type];
    }

    /// <summary>
    /// Tells whether a column fits a discretion type: the maximum textual
    /// length has to be equal or larger than the minimum length of the type.
    /// </summary>
    /// <param name="dotnetDataType">
    /// The .NET data type of the column, for example String.
    /// </param>
    /// <param name="maximumLength">The Maximum Length, or null when unknown.</param>
    /// <returns>
    /// True when the column is a textual column large enough for the type, or
    /// when no length dependency exists.
    /// </returns>
    public bool Fits(string? dotnetDataType, int? maximumLength)
    {
        // These cases accept any column. No length rule applies, the column type is unknown, or
        // the type is object or byte[]. A minimum of 0 also accepts every column type except guid
        // and boolean. The type names are compared exactly and case-sensitively, so "String" does
        // not match "string".
        if (MinimumTextLength == null ||
            string.IsNullOrEmpty(dotnetDataType) ||
            dotnetDataType == "object" ||
            dotnetDataType == "byte[]" ||
            (MinimumTextLength == 0 &&
             dotnetDataType != "guid" &&
             dotnetDataType != "boolean"))
        {
            return true;
        }

        // A positive minimum length can only be met by a text column. Every other named type,
        // including guid and boolean, is rejected here.
        if (dotnetDataType != "string")
        {
            return false;
        }

        // A null, zero or negative maximum length is treated as unbounded and always fits.
        // Otherwise the column must be at least as long as the type requires. For example, an IBAN
        // type with minimum 15 fits a string column of length 34 but not one of length 10.
        return maximumLength is null or <= 0 ||
               maximumLength >= MinimumTextLength;
    }
}
