/*
 * Maps an organization record from JSON into Root, which holds scalar fields and nested objects.
 * Address is used for both the main and delivery addresses, and Contact for both the main and
 * delivery contacts. Ledger, country, currency, VAT zone, industry code and bank settings are
 * further nested objects. Each property has a Newtonsoft.Json attribute and a System.Text.Json
 * attribute that name the same camel-case key, so the model maps identically under either
 * serializer. Any key change must be made in both attributes.
 */
using Newtonsoft.Json;
using System;
using System.Text.Json.Serialization;

namespace Draritix.Data.Providers.VismaNet.Organization
{
    public class Ledger
    {
        [JsonProperty("id")]
        [JsonPropertyName("id")]
        public string Id { get; set; }

        [JsonProperty("description")]
        [JsonPropertyName("description")]
        public string Description { get; set; }

    }

    public class Address
    {
        /// <summary>
        /// AddressId is an int, so an address without this key deserializes with 0, and a JSON null
        /// here makes deserialization fail in both libraries.
        /// </summary>
        [JsonProperty("addressId")]
        [JsonPropertyName("addressId")]
        public int AddressId { get; set; }
        
        [JsonProperty("addressLine1")]
        [JsonPropertyName("addressLine1")]
        public string AddressLine1 { get; set; }
        
        [JsonProperty("addressLine2")]
        [JsonPropertyName("addressLine2")]
        public string AddressLine2 { get; set; }
        
        [JsonProperty("postalCode")]
        [JsonPropertyName("postalCode")]
        public string PostalCode { get; set; }
        
        [JsonProperty("city")]
        [JsonPropertyName("city")]
        public string City { get; set; }
        
        [JsonProperty("country")]
        [JsonPropertyName("country")]
        public Country Country { get; set; }
    }

    public class Contact
    {
        /// <summary>
        /// As with AddressId, a missing key gives 0 and a JSON null fails, because the property is
        /// a non-nullable int.
        /// </summary>
        [JsonProperty("contactId")]
        [JsonPropertyName("contactId")]
        public int ContactId { get; set; }

        [JsonProperty("name")]
        [JsonPropertyName("name")]
        public string Name { get; set; }

        [JsonProperty("attention")]
        [JsonPropertyName("attention")]
        public string Attention { get; set; }

    }

    public class Root
    {
        /// <summary>
        /// The C# name spells out Code while the JSON key is the shortened "organizationCd", and
        /// only the attributes tie the two together.
        /// </summary>
        [JsonProperty("organizationCd")]
        [JsonPropertyName("organizationCd")]
        public string OrganizationCode { get; set; }

        [JsonProperty("name")]
        [JsonPropertyName("name")]
        public string Name { get; set; }

        [JsonProperty("organizationType")]
        [JsonPropertyName("organizationType")]
        public string OrganizationType { get; set; }

        /// <summary>
        /// When the key is missing this stays false, which cannot be told apart from an explicit
        /// false in the payload.
        /// </summary>
        [JsonProperty("fileTaxByBranches")]
        [JsonPropertyName("fileTaxByBranches")]
        public bool FileTaxByBranches { get; set; }

        /// <summary>
        /// BaseCurrencyCode is a plain string read from "baseCurrency", separate from the
        /// object-valued Currency below, and nothing here checks that the two agree.
        /// </summary>
        [JsonProperty("baseCurrency")]
        [JsonPropertyName("baseCurrency")]
        public string BaseCurrencyCode { get; set; }

        [JsonProperty("mainAddress")]
        [JsonPropertyName("mainAddress")]
        public Address MainAddress { get; set; }

        [JsonProperty("mainContact")]
        [JsonPropertyName("mainContact")]
        public Contact MainContact { get; set; }

        [JsonProperty("deliveryAddress")]
        [JsonPropertyName("deliveryAddress")]
        public Address DeliveryAddress { get; set; }

        [JsonProperty("deliveryContact")]
        [JsonPropertyName("deliveryContact")]
        public Contact DeliveryContact { get; set; }

        [JsonProperty("corporateId")]
        [JsonPropertyName("corporateId")]
        public string CorporateId { get; set; }

        [JsonProperty("vatRegistrationId")]
        [JsonPropertyName("vatRegistrationId")]
        public string VatRegistrationId { get; set; }

        [JsonProperty("defaultCountry")]
        [JsonPropertyName("defaultCountry")]
        public Country DefaultCountry { get; set; }

        [JsonProperty("industryCode")]
        [JsonPropertyName("industryCode")]
        public IndustryCode IndustryCode { get; set; }

        [JsonProperty("currency")]
        [JsonPropertyName("currency")]
        public Currency Currency { get; set; }

        [JsonProperty("vatZone")]
        [JsonPropertyName("vatZone")]
        public VatZone VatZone { get; set; }

        /// <summary>
        /// This is a non-nullable DateTime, so a record without this key gets DateTime.MinValue
        /// rather than null.
        /// </summary>
        [JsonProperty("lastModifiedDateTime")]
        [JsonPropertyName("lastModifiedDateTime")]
        public DateTime LastModifiedDateTime { get; set; }

        [JsonProperty("ledger")]
        [JsonPropertyName("ledger")]
        public Ledger Ledger { get; set; }

        [JsonProperty("bankSettings")]
        [JsonPropertyName("bankSettings")]
        public BankSettings BankSettings { get; set; }
    }
}
