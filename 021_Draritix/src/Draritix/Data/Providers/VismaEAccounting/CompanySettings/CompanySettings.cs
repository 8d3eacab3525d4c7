/*
 * Holds one company's settings record as a plain data object that System.Text.Json or
 * Newtonsoft.Json can read or write. Each property has the same key under both libraries'
 * attributes, so the JSON shape is the same whichever serializer handles it. The class has no
 * logic or validation: whatever the JSON holds is stored as is.
 */
namespace Draritix.Data.Providers.VismaEAccounting.CompanySettings;

using System.Text.Json.Serialization;

using Newtonsoft.Json;

public class CompanySettings {
    [JsonPropertyName("Name")]
    [JsonProperty("Name")]
    public string Name {
        // None of the string properties has an initial value, so a key missing from the JSON
        // leaves that property null.
        get;
        set;
    }

    [JsonPropertyName("Email")]
    [JsonProperty("Email")]
    public string Email {
        get;
        set;
    }

    [JsonPropertyName("Phone")]
    [JsonProperty("Phone")]
    public string Phone {
        get;
        set;
    }

    [JsonPropertyName("MobilePhone")]
    [JsonProperty("MobilePhone")]
    public string MobilePhone {
        get;
        set;
    }

    [JsonPropertyName("Address1")]
    [JsonProperty("Address1")]
    public string Address1 {
        get;
        set;
    }

    [JsonPropertyName("Address2")]
    [JsonProperty("Address2")]
    public string Address2 {
        get;
        set;
    }

    [JsonPropertyName("CountryCode")]
    [JsonProperty("CountryCode")]
    public string CountryCode {
        get;
        set;
    }

    [JsonPropertyName("PostalCode")]
    [JsonProperty("PostalCode")]
    public string PostalCode {
        get;
        set;
    }

    [JsonPropertyName("City")]
    [JsonProperty("City")]
    public string City {
        get;
        set;
    }

    [JsonPropertyName("Website")]
    [JsonProperty("Website")]
    public string Website {
        get;
        set;
    }

    [JsonPropertyName("CurrencyCode")]
    [JsonProperty("CurrencyCode")]
    public string CurrencyCode {
        get;
        set;
    }

    /// <summary>
    /// The payment-terms identifier is kept as a string, so it passes through as text and is never
    /// parsed.
    /// </summary>
    [JsonPropertyName("TermsOfPaymentId")]
    [JsonProperty("TermsOfPaymentId")]
    public string TermsOfPaymentId {
        get;
        set;
    }

    [JsonPropertyName("CorporateIdentityNumber")]
    [JsonProperty("CorporateIdentityNumber")]
    public string CorporateIdentityNumber {
        get;
        set;
    }

    [JsonPropertyName("VatCode")]
    [JsonProperty("VatCode")]
    public string VatCode {
        get;
        set;
    }

    [JsonPropertyName("BankGiro")]
    [JsonProperty("BankGiro")]
    public string BankGiro {
        get;
        set;
    }

    [JsonPropertyName("PlusGiro")]
    [JsonProperty("PlusGiro")]
    public string PlusGiro {
        get;
        set;
    }

    [JsonPropertyName("BankAccount")]
    [JsonProperty("BankAccount")]
    public string BankAccount {
        get;
        set;
    }

    [JsonPropertyName("Iban")]
    [JsonProperty("Iban")]
    public string Iban {
        get;
        set;
    }

    [JsonPropertyName("Gln")]
    [JsonProperty("Gln")]
    public string Gln {
        get;
        set;
    }

    /// <summary>
    /// This lock value is kept as text rather than parsed into a date, so any format in the JSON is
    /// carried through unchanged.
    /// </summary>
    [JsonPropertyName("AccountingLockedTo")]
    [JsonProperty("AccountingLockedTo")]
    public string AccountingLockedTo {
        get;
        set;
    }

    /// <summary>
    /// The int properties are not nullable, so a missing key leaves 0, which cannot be told apart
    /// from an explicit 0.
    /// </summary>
    [JsonPropertyName("AccountingLockInterval")]
    [JsonProperty("AccountingLockInterval")]
    public int AccountingLockInterval {
        get;
        set;
    }

    [JsonPropertyName("VatPeriod")]
    [JsonProperty("VatPeriod")]
    public int VatPeriod {
        get;
        set;
    }

    [JsonPropertyName("TypeOfBusiness")]
    [JsonProperty("TypeOfBusiness")]
    public int TypeOfBusiness {
        get;
        set;
    }

    [JsonPropertyName("ProductVariant")]
    [JsonProperty("ProductVariant")]
    public int ProductVariant {
        get;
        set;
    }
}
