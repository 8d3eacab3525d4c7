/*
 * Mirrors the JSON returned for a list of employers, so that one Newtonsoft.Json deserialize call
 * builds the whole object graph. RootObject is the paged envelope, and its _embedded list holds
 * one Embedded record per employer. Each record nests lookup pairs (Sbi, LegalForm, Branch),
 * ProviderSettings, contact data and two address shapes. Binding goes by the JsonProperty keys, so
 * C# names can change freely, but the key strings must match the payload exactly. There is no
 * logic here: the property types alone decide which input values are accepted.
 */
using System;
using System.Collections.Generic;

using Newtonsoft.Json;

namespace Draritix.Data.Providers.LoketNlRest.Employers
{
    [System.Reflection.Obfuscation(Feature = "renaming", Exclude = true, ApplyToMembers = true)]
    public class Version
    {
        [JsonProperty("obsoleteDate")]
        public object ObsoleteDate { get; set; }

        /// <summary>
        /// This is kept as a string, unlike the DateTimeOffset in the business-rule Version, so any
        /// text is accepted and no date parsing happens.
        /// </summary>
        [JsonProperty("resourceVersion")]
        public string ResourceVersion { get; set; }
    }

    [System.Reflection.Obfuscation(Feature = "renaming", Exclude = true, ApplyToMembers = true)]
    public class Sbi
    {
        [JsonProperty("sbiCode")]
        public string SbiCode { get; set; }

        /// <summary>
        /// The lookup pairs here and in LegalForm, Branch, Country and Province use an int key. A
        /// JSON null for that key throws during deserialization, while a missing key leaves 0.
        /// </summary>
        [JsonProperty("key")]
        public int Key { get; set; }

        [JsonProperty("value")]
        public string Value { get; set; }
    }

    [System.Reflection.Obfuscation(Feature = "renaming", Exclude = true, ApplyToMembers = true)]
    public class LegalForm
    {
        [JsonProperty("key")]
        public int Key { get; set; }

        [JsonProperty("value")]
        public string Value { get; set; }
    }

    [System.Reflection.Obfuscation(Feature = "renaming", Exclude = true, ApplyToMembers = true)]
    public class Branch
    {
        [JsonProperty("key")]
        public int Key { get; set; }

        [JsonProperty("value")]
        public string Value { get; set; }
    }

    [System.Reflection.Obfuscation(Feature = "renaming", Exclude = true, ApplyToMembers = true)]
    public class ProviderSettings
    {
        [JsonProperty("administrationNumber")]
        public string AdministrationNumber { get; set; }

        /// <summary>
        /// GroupCode is nullable, so a JSON null deserializes instead of throwing. HasValue tells
        /// an absent or null code apart from a real one.
        /// </summary>
        [JsonProperty("groupCode")]
        public int? GroupCode { get; set; }

        /// <summary>
        /// Because this is typed as object, Newtonsoft.Json stores whatever arrives: null, a
        /// primitive, or a JObject or JArray for nested JSON. Callers must check the runtime type
        /// before using it.
        /// </summary>
        [JsonProperty("parentEmployerForConsolidatedOverviews")]
        public object ParentEmployerForConsolidatedOverviews { get; set; }

        [JsonProperty("sendEmailWhenSalarySlipIsAvailable")]
        public bool SendEmailWhenSalarySlipIsAvailable { get; set; }
    }

    [System.Reflection.Obfuscation(Feature = "renaming", Exclude = true, ApplyToMembers = true)]
    public class Contact
    {
        [JsonProperty("function")]
        public object Function { get; set; }

        [JsonProperty("name")]
        public string Name { get; set; }

        [JsonProperty("phoneNumber")]
        public string PhoneNumber { get; set; }
    }

    [System.Reflection.Obfuscation(Feature = "renaming", Exclude = true, ApplyToMembers = true)]
    public class ContactInformation
    {
        [JsonProperty("emailAddress")]
        public string EmailAddress { get; set; }

        [JsonProperty("faxNumber")]
        public string FaxNumber { get; set; }

        [JsonProperty("phoneNumber")]
        public string PhoneNumber { get; set; }

        [JsonProperty("website")]
        public string Website { get; set; }
    }

    [System.Reflection.Obfuscation(Feature = "renaming", Exclude = true, ApplyToMembers = true)]
    public class Country
    {
        [JsonProperty("isoCode")]
        public string IsoCode { get; set; }

        [JsonProperty("key")]
        public int Key { get; set; }

        [JsonProperty("value")]
        public string Value { get; set; }
    }

    [System.Reflection.Obfuscation(Feature = "renaming", Exclude = true, ApplyToMembers = true)]
    public class Province
    {
        [JsonProperty("key")]
        public int Key { get; set; }

        [JsonProperty("value")]
        public string Value { get; set; }
    }

    [System.Reflection.Obfuscation(Feature = "renaming", Exclude = true, ApplyToMembers = true)]
    public class Address
    {
        /// <summary>
        /// HouseNumber is nullable because the payload may omit it or send null. Any addition to
        /// the number arrives separately as a string.
        /// </summary>
        [JsonProperty("houseNumber")]
        public int? HouseNumber { get; set; }

        [JsonProperty("country")]
        public Country Country { get; set; }

        [JsonProperty("province")]
        public Province Province { get; set; }

        [JsonProperty("furtherIndication")]
        public object FurtherIndication { get; set; }

        [JsonProperty("street")]
        public string Street { get; set; }

        [JsonProperty("city")]
        public string City { get; set; }

        [JsonProperty("houseNumberAddition")]
        public string HouseNumberAddition { get; set; }

        [JsonProperty("postalCode")]
        public string PostalCode { get; set; }

        [JsonProperty("location")]
        public object Location { get; set; }
    }

    /// <summary>
    /// Country2 has the same shape as Country but is a separate type, used only by
    /// DeviatingPostalAddress, so changing one does not change the other.
    /// </summary>
    [System.Reflection.Obfuscation(Feature = "renaming", Exclude = true, ApplyToMembers = true)]
    public class Country2
    {
        [JsonProperty("isoCode")]
        public string IsoCode { get; set; }

        [JsonProperty("key")]
        public int Key { get; set; }

        [JsonProperty("value")]
        public string Value { get; set; }
    }

    [System.Reflection.Obfuscation(Feature = "renaming", Exclude = true, ApplyToMembers = true)]
    public class DeviatingPostalAddress
    {
        [JsonProperty("houseNumber")]
        public int? HouseNumber { get; set; }

        [JsonProperty("poBox")]
        public object PoBox { get; set; }

        [JsonProperty("country")]
        public Country2 Country { get; set; }

        [JsonProperty("furtherIndication")]
        public object FurtherIndication { get; set; }

        [JsonProperty("street")]
        public string Street { get; set; }

        [JsonProperty("city")]
        public string City { get; set; }

        /// <summary>
        /// Unlike Address.HouseNumberAddition, this is typed as object rather than string, so
        /// callers must cast or convert the value themselves.
        /// </summary>
        [JsonProperty("houseNumberAddition")]
        public object HouseNumberAddition { get; set; }

        [JsonProperty("postalCode")]
        public string PostalCode { get; set; }

        [JsonProperty("location")]
        public object Location { get; set; }
    }

    /// <summary>
    /// Embedded is one employer record from the _embedded array. EmployerNumber is a plain int, so
    /// a null or non-integer value makes deserialization fail.
    /// </summary>
    [System.Reflection.Obfuscation(Feature = "renaming", Exclude = true, ApplyToMembers = true)]
    public class Embedded
    {
        [JsonProperty("employerNumber")]
        public int EmployerNumber { get; set; }

        [JsonProperty("companyName")]
        public string CompanyName { get; set; }

        [JsonProperty("chamberOfCommerceNumber")]
        public string ChamberOfCommerceNumber { get; set; }

        [JsonProperty("employerLogo")]
        public string EmployerLogo { get; set; }

        [JsonProperty("providerLogo")]
        public object ProviderLogo { get; set; }

        [JsonProperty("sbi")]
        public Sbi Sbi { get; set; }

        [JsonProperty("legalForm")]
        public LegalForm LegalForm { get; set; }

        [JsonProperty("branch")]
        public Branch Branch { get; set; }

        [JsonProperty("providerSettings")]
        public ProviderSettings ProviderSettings { get; set; }

        [JsonProperty("contact")]
        public Contact Contact { get; set; }

        [JsonProperty("contactInformation")]
        public ContactInformation ContactInformation { get; set; }

        [JsonProperty("address")]
        public Address Address { get; set; }

        [JsonProperty("deviatingPostalAddress")]
        public DeviatingPostalAddress DeviatingPostalAddress { get; set; }

        /// <summary>
        /// Id is parsed as a Guid, so a string that is not a GUID fails the whole deserialization,
        /// and a missing id leaves Guid.Empty.
        /// </summary>
        [JsonProperty("id")]
        public Guid Id { get; set; }
    }

    [System.Reflection.Obfuscation(Feature = "renaming", Exclude = true, ApplyToMembers = true)]
    public class RootObject
    {
        /// <summary>
        /// These paging counters are int, whereas the ones in the business-rule Error are long.
        /// </summary>
        [JsonProperty("totalSize")]
        public int TotalSize { get; set; }

        [JsonProperty("pageSize")]
        public int PageSize { get; set; }

        [JsonProperty("totalPages")]
        public int TotalPages { get; set; }

        [JsonProperty("currentPage")]
        public int CurrentPage { get; set; }

        [JsonProperty("version")]
        public Version Version { get; set; }

        /// <summary>
        /// Messages are untyped here, so each JSON object entry becomes a JObject, whereas the
        /// business-rule Error maps its messages to Message.
        /// </summary>
        [JsonProperty("messages")]
        public List<object> Messages { get; set; }

        /// <summary>
        /// Embedded is null if the key is absent or null, so check it before iterating. An empty
        /// JSON array gives an empty list.
        /// </summary>
        [JsonProperty("_embedded")]
        public List<Embedded> Embedded { get; set; }
    }
}
