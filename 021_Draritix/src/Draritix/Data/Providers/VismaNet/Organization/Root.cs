/*
 * Gives the top-level shape of an organization object: scalar settings plus nested address,
 * contact, country, currency, VAT zone, ledger and bank objects, all mapped by camelCase names for
 * both Newtonsoft.Json and System.Text.Json. Deserializing a response into this type fills the
 * whole graph in one pass. Nested Address, Contact, Currency, VatZone and Ledger members absent
 * from the JSON stay null.
 */
using System;
using System.Text.Json.Serialization;

using Newtonsoft.Json;

namespace Draritix.Data.Providers.VismaNet.Organization;

public class Root
{
    /// <summary>
    /// The JSON name is organizationCd while the property name is spelled out, so match payloads by
    /// the attribute value rather than the C# name.
    /// </summary>
    [JsonProperty("organizationCd")]
    [JsonPropertyName("organizationCd")]
    public string OrganizationCode
    {
        get; set;
    }

    [JsonProperty("name")]
    [JsonPropertyName("name")]
    public string Name
    {
        get; set;
    }

    [JsonProperty("organizationType")]
    [JsonPropertyName("organizationType")]
    public string OrganizationType
    {
        get; set;
    }

    /// <summary>
    /// A missing fileTaxByBranches reads as false, the same as an explicit false.
    /// </summary>
    [JsonProperty("fileTaxByBranches")]
    [JsonPropertyName("fileTaxByBranches")]
    public bool FileTaxByBranches
    {
        get; set;
    }

    /// <summary>
    /// Only a code string is held here, separate from the Currency object below, and nothing in
    /// this type checks that the two agree.
    /// </summary>
    [JsonProperty("baseCurrency")]
    [JsonPropertyName("baseCurrency")]
    public string BaseCurrencyCode
    {
        get; set;
    }

    [JsonProperty("mainAddress")]
    [JsonPropertyName("mainAddress")]
    public Address MainAddress
    {
        get; set;
    }

    [JsonProperty("mainContact")]
    [JsonPropertyName("mainContact")]
    public Contact MainContact
    {
        get; set;
    }

    /// <summary>
    /// The delivery address and contact reuse the same Address and Contact types as the main pair,
    /// so a change to those types affects both.
    /// </summary>
    [JsonProperty("deliveryAddress")]
    [JsonPropertyName("deliveryAddress")]
    public Address DeliveryAddress
    {
        get; set;
    }

    [JsonProperty("deliveryContact")]
    [JsonPropertyName("deliveryContact")]
    public Contact DeliveryContact
    {
        get; set;
    }

    [JsonProperty("corporateId")]
    [JsonPropertyName("corporateId")]
    public string CorporateId
    {
        get; set;
    }

    [JsonProperty("vatRegistrationId")]
    [JsonPropertyName("vatRegistrationId")]
    public string VatRegistrationId
    {
        get; set;
    }

    [JsonProperty("defaultCountry")]
    [JsonPropertyName("defaultCountry")]
    public Country DefaultCountry
    {
        get; set;
    }

    [JsonProperty("industryCode")]
    [JsonPropertyName("industryCode")]
    public IndustryCode IndustryCode
    {
        get; set;
    }

    [JsonProperty("currency")]
    [JsonPropertyName("currency")]
    public Currency Currency
    {
        get; set;
    }

    [JsonProperty("vatZone")]
    [JsonPropertyName("vatZone")]
    public VatZone VatZone
    {
        get; set;
    }

    /// <summary>
    /// Because this is a non-nullable DateTime, an absent lastModifiedDateTime leaves
    /// DateTime.MinValue and an explicit null fails deserialization.
    /// </summary>
    [JsonProperty("lastModifiedDateTime")]
    [JsonPropertyName("lastModifiedDateTime")]
    public DateTime LastModifiedDateTime
    {
        get; set;
    }

    [JsonProperty("ledger")]
    [JsonPropertyName("ledger")]
    public Ledger Ledger
    {
        get; set;
    }

    [JsonProperty("bankSettings")]
    [JsonPropertyName("bankSettings")]
    public BankSettings BankSettings
    {
        get; set;
    }
}
