/*
 * Describes one data container as a flat set of properties. Each property carries three names: one
 * for Newtonsoft.Json, one for System.Text.Json, and an ObtaRelbaseColumnName. Either JSON library
 * can read or write the same object, and each value lines up with a column by name. The properties
 * fall into groups: identity and timestamps, the first client and licence that reported the
 * container, the owner and owning company, connector features and database details, the user and
 * the user's company as last reported, and rate limits. MetadataType is a fixed, read-only type
 * tag written into the JSON. Label is the only computed member and is hidden from both
 * serializers.
 */
using System;
using System.Linq;
using System.Text;
using System.Text.Json.Serialization;

using Draritix.Basics;

using Draritix.Data;

using Newtonsoft.Json;

namespace Draritix.Cloud.Shared.Models;

/// <summary>
/// The class has no constructor and no checks, so every property keeps its type's default until a
/// caller or a deserializer sets it. The JsonDocumentation attributes only hold the text that
/// describes the JSON contract; they do not change how values are read or written.
/// </summary>
[JsonDocumentation(Title = "Data Container", AvailableSince = "22.0", Description = "A data container as first seen in Draritix Data Replicator: its identity, the first client and licence that reported it, and its owning company.")]
public class DataContainerModel
{
   /// <summary>
   /// Each property repeats its key in both JsonProperty and JsonPropertyName, and the two must
   /// stay identical. If they differ, Newtonsoft.Json and System.Text.Json write and expect
   /// different keys for the same value. Uid is a non-nullable Guid, so an object that never got
   /// one reports Guid.Empty, and that value also opens the Label text.
   /// </summary>
   [JsonProperty("Uid")]
   [JsonPropertyName("Uid")]
   [ObtaRelbaseColumnName("uid")]
   [JsonDocumentation(AvailableSince = "22.0", Example = "3f2504e0-4f89-11d3-9a0c-0305e82c3301", Description = "Unique identifier of this data container.")]
   public Guid Uid { get; set; }

   /// <summary>
   /// PartyName is appended last in Label. It is null until set, and Label then ends in a bare
   /// space.
   /// </summary>
   [JsonProperty("PartyName")]
   [JsonPropertyName("PartyName")]
   [ObtaRelbaseColumnName("pty_name")]
   [JsonDocumentation(AvailableSince = "22.0", Description = "Name of the party (organisation) that owns this data container.")]
   public string PartyName { get; set; }

   /// <summary>
   /// Int64? rather than Int64 lets a JSON null or a missing key stay null instead of turning into
   /// 0. A party with identifier 0 can then be told apart from one with no identifier at all.
   /// </summary>
   [JsonProperty("PartyId")]
   [JsonPropertyName("PartyId")]
   [ObtaRelbaseColumnName("pty_id")]
   [JsonDocumentation(AvailableSince = "22.0", Description = "Identifier of the party (organisation) that owns this data container.")]
   public Int64? PartyId { get; set; }

   /// <summary>
   /// Code is the middle part of Label: it sits between the ": " after Uid and the single space
   /// before PartyName.
   /// </summary>
   [JsonProperty("Code")]
   [JsonPropertyName("Code")]
   [ObtaRelbaseColumnName("code")]
   [JsonDocumentation(AvailableSince = "22.0", Description = "Code of this data container.")]
   public string Code { get; set; }

   /// <summary>
   /// Free text; no length or format rule is applied here.
   /// </summary>
   [JsonProperty("Description")]
   [JsonPropertyName("Description")]
   [ObtaRelbaseColumnName("description")]
   [JsonDocumentation(AvailableSince = "22.0", Description = "Description of this data container.")]
   public string Description { get; set; }

   /// <summary>
   /// DateCreated, DateLastModified and DateRegistered are non-nullable DateTime values. An unset
   /// one reads as DateTime.MinValue rather than null. No time zone conversion happens in this
   /// class, so each value keeps whatever Kind the caller or deserializer gave it.
   /// </summary>
   [JsonProperty("DateCreated")]
   [JsonPropertyName("DateCreated")]
   [ObtaRelbaseColumnName("date_created")]
   [JsonDocumentation(AvailableSince = "22.0", Description = "Moment this data container was created.")]
   public DateTime DateCreated { get; set; }

   /// <summary>
   /// The C# name DateLastModified differs from the JSON key LastModified and from the column
   /// date_modified. Code that finds this value by name must use the name of the layer it works in;
   /// renaming one does not rename the others.
   /// </summary>
   [JsonProperty("LastModified")]
   [JsonPropertyName("LastModified")]
   [ObtaRelbaseColumnName("date_modified")]
   [JsonDocumentation(AvailableSince = "22.0", Description = "Moment this data container was last modified.")]
   public DateTime DateLastModified { get; set; }

   /// <summary>
   /// A non-nullable Boolean, so a key missing from incoming JSON leaves it false.
   /// </summary>
   [JsonProperty("CloseApplication")]
   [JsonPropertyName("CloseApplication")]
   [ObtaRelbaseColumnName("close_application_flag")]
   [JsonDocumentation(AvailableSince = "22.0", Description = "Whether the application must close because of this data container.")]
   public Boolean CloseApplication { get; set; }

   /// <summary>
   /// The driver name is kept as plain text; nothing here checks it against a list of known
   /// drivers. The Feature1 to Feature5 values are read in the light of this name.
   /// </summary>
   [JsonProperty("ProviderName")]
   [JsonPropertyName("ProviderName")]
   [ObtaRelbaseColumnName("provider_name")]
   [JsonDocumentation(AvailableSince = "22.0", Example = "ExactOnlineRest", Description = "System name of the Draritix driver used to connect to this data container.")]
   public string ProviderName { get; set; }

   /// <summary>
   /// FirstDraretro through FirstGuiIpAddressExternal all describe the first client that reported
   /// this container. Their columns share the first_ prefix, and they are meant to be filled
   /// together from one report.
   /// </summary>
   [JsonProperty("FirstDraretro")]
   [JsonPropertyName("FirstDraretro")]
   [ObtaRelbaseColumnName("first_draretro")]
   [JsonDocumentation(AvailableSince = "22.0", Description = "Draritix installation identifier of the first client that reported this data container.")]
   public String FirstDraretro { get; set; }

   /// <summary>
   /// Held as a String like the other First values, so an identifier of any shape is accepted
   /// without parsing.
   /// </summary>
   [JsonProperty("FirstIuid")]
   [JsonPropertyName("FirstIuid")]
   [ObtaRelbaseColumnName("first_iuid")]
   [JsonDocumentation(AvailableSince = "22.0", Description = "Draritix user identifier of the first client that reported this data container.")]
   public String FirstIuid { get; set; }

   /// <summary>
   /// FirstLicense holds the key itself. The six FirstLicense variants that follow each hold a key
   /// only when the licence was of their kind and are otherwise absent. This class does not check
   /// how they relate to FirstLicense or to each other, so whoever fills them sets the matching
   /// variant.
   /// </summary>
   [JsonProperty("FirstLicense")]
   [JsonPropertyName("FirstLicense")]
   [ObtaRelbaseColumnName("first_license")]
   [JsonDocumentation(AvailableSince = "22.0", Description = "Licence key of the first client that reported this data container.")]
   public String FirstLicense { get; set; }

   /// <summary>
   /// Absent here means null. A consultant licence fills this value alongside FirstLicense.
   /// </summary>
   [JsonProperty("FirstLicenseConsultant")]
   [JsonPropertyName("FirstLicenseConsultant")]
   [ObtaRelbaseColumnName("first_license_consultant")]
   [JsonDocumentation(AvailableSince = "22.0", Description = "Consultant licence key of the first client that reported this data container. Absent when it was not a consultant licence.")]
   public String FirstLicenseConsultant { get; set; }

   /// <summary>
   /// Null unless the first licence was a free one, by the same rule as the other FirstLicense
   /// variants.
   /// </summary>
   [JsonProperty("FirstLicenseFree")]
   [JsonPropertyName("FirstLicenseFree")]
   [ObtaRelbaseColumnName("first_license_free")]
   [JsonDocumentation(AvailableSince = "22.0", Description = "Free licence key of the first client that reported this data container. Absent when it was not a free licence.")]
   public String FirstLicenseFree { get; set; }

   /// <summary>
   /// Null unless the first licence was an open-data one.
   /// </summary>
   [JsonProperty("FirstLicenseOpenData")]
   [JsonPropertyName("FirstLicenseOpenData")]
   [ObtaRelbaseColumnName("first_license_open_data")]
   [JsonDocumentation(AvailableSince = "22.0", Description = "Open-data licence key of the first client that reported this data container. Absent when it was not an open-data licence.")]
   public String FirstLicenseOpenData { get; set; }

   /// <summary>
   /// Null unless the first licence was a trial one.
   /// </summary>
   [JsonProperty("FirstLicenseTrial")]
   [JsonPropertyName("FirstLicenseTrial")]
   [ObtaRelbaseColumnName("first_license_trial")]
   [JsonDocumentation(AvailableSince = "22.0", Description = "Trial licence key of the first client that reported this data container. Absent when it was not a trial licence.")]
   public String FirstLicenseTrial { get; set; }

   /// <summary>
   /// Null unless the first licence was an unpaid one.
   /// </summary>
   [JsonProperty("FirstLicenseUnpaid")]
   [JsonPropertyName("FirstLicenseUnpaid")]
   [ObtaRelbaseColumnName("first_license_unpaid")]
   [JsonDocumentation(AvailableSince = "22.0", Description = "Unpaid licence key of the first client that reported this data container. Absent when it was not an unpaid licence.")]
   public String FirstLicenseUnpaid { get; set; }

   /// <summary>
   /// Null unless the first licence was a paid one. Both FirstLicenseUnpaid and FirstLicensePaid
   /// exist as separate columns, so a reader checks each by itself.
   /// </summary>
   [JsonProperty("FirstLicensePaid")]
   [JsonPropertyName("FirstLicensePaid")]
   [ObtaRelbaseColumnName("first_license_paid")]
   [JsonDocumentation(AvailableSince = "22.0", Description = "Paid licence key of the first client that reported this data container. Absent when it was not a paid licence.")]
   public String FirstLicensePaid { get; set; }

   /// <summary>
   /// Stored as a String, not as an IPAddress, so whatever text the client sent is kept as is. A
   /// reader that needs an address object has to parse it and handle text that is not an address.
   /// </summary>
   [JsonProperty("FirstGuiIpAddressExternal")]
   [JsonPropertyName("FirstGuiIpAddressExternal")]
   [ObtaRelbaseColumnName("first_gui_ip_address_ext")]
   [JsonDocumentation(AvailableSince = "22.0", Example = "2001:db8::1", Description = "External IP address of the first client's user interface that reported this data container, as the client reported it; normally in IPv6 notation.")]
   public String FirstGuiIpAddressExternal { get; set; }

   /// <summary>
   /// Nullable like PartyId: null means no identifier is known, which stays distinct from 0.
   /// </summary>
   [JsonProperty("BubsLvrId")]
   [JsonPropertyName("BubsLvrId")]
   [ObtaRelbaseColumnName("bubs_lvr_id")]
   [JsonDocumentation(AvailableSince = "22.0", Description = "Draritix Estate identifier (LVR ID) of the organisation this data container concerns.")]
   public Int64? BubsLvrId { get; set; }

   /// <summary>
   /// OwnerName through OwnerCocNumber, OwnerEmailAddress and OwnerCountry describe the owner of
   /// the data. The OwnerCompany values further down describe the owning company, and nothing here
   /// keeps the two groups in step.
   /// </summary>
   [JsonProperty("OwnerName")]
   [JsonPropertyName("OwnerName")]
   [ObtaRelbaseColumnName("owner_name")]
   [JsonDocumentation(AvailableSince = "22.0", Description = "Name of the owner of the data behind this data container.")]
   public String OwnerName { get; set; }

   /// <summary>
   /// Free text, with no lookup against a list of cities.
   /// </summary>
   [JsonProperty("OwnerCity")]
   [JsonPropertyName("OwnerCity")]
   [ObtaRelbaseColumnName("owner_city")]
   [JsonDocumentation(AvailableSince = "22.0", Description = "City of the owner of the data behind this data container.")]
   public String OwnerCity { get; set; }

   /// <summary>
   /// Kept as entered; no VAT number format is checked.
   /// </summary>
   [JsonProperty("OwnerVatNumber")]
   [JsonPropertyName("OwnerVatNumber")]
   [ObtaRelbaseColumnName("owner_vat_number")]
   [JsonDocumentation(AvailableSince = "22.0", Description = "VAT number of the owner of the data behind this data container.")]
   public String OwnerVatNumber { get; set; }

   /// <summary>
   /// Format = "uri" only documents the expected shape. The property is a String, so any text is
   /// accepted, including a value without a scheme.
   /// </summary>
   [JsonProperty("OwnerWebSite")]
   [JsonPropertyName("OwnerWebSite")]
   [ObtaRelbaseColumnName("owner_web_site")]
   [JsonDocumentation(AvailableSince = "22.0", Format = "uri", Description = "Website of the owner of the data behind this data container.")]
   public String OwnerWebSite { get; set; }

   /// <summary>
   /// The C# and JSON name says PostalCode while the column is owner_zip_code. A search by one name
   /// will not find the other.
   /// </summary>
   [JsonProperty("OwnerPostalCode")]
   [JsonPropertyName("OwnerPostalCode")]
   [ObtaRelbaseColumnName("owner_zip_code")]
   [JsonDocumentation(AvailableSince = "25.0", Description = "Postal code of the owner of the data behind this data container.")]
   public String OwnerPostalCode { get; set; }

   /// <summary>
   /// The owner's Chamber of Commerce number; OwnerCompanyCocNumber below is a separate value for
   /// the owning company, and the two may differ.
   /// </summary>
   [JsonProperty("OwnerCocNumber")]
   [JsonPropertyName("OwnerCocNumber")]
   [ObtaRelbaseColumnName("owner_coc_number")]
   [JsonDocumentation(AvailableSince = "22.0", Description = "Chamber of Commerce number of the owner of the data behind this data container.")]
   public String OwnerCocNumber { get; set; }

   /// <summary>
   /// Stored as plain text, unlike UserEmailAddress and CompanyEmailAddress, which carry Format =
   /// "email" in their documentation.
   /// </summary>
   [JsonProperty("OwnerEmailAddress")]
   [JsonPropertyName("OwnerEmailAddress")]
   [ObtaRelbaseColumnName("owner_email_address")]
   [JsonDocumentation(AvailableSince = "22.0", Description = "Email address of the owner of the data behind this data container.")]
   public String OwnerEmailAddress { get; set; }

   /// <summary>
   /// Free text; it is not tied to OwnerCompanyCountry or CompanyCountry.
   /// </summary>
   [JsonProperty("OwnerCountry")]
   [JsonPropertyName("OwnerCountry")]
   [ObtaRelbaseColumnName("owner_country")]
   [JsonDocumentation(AvailableSince = "22.0", Description = "Country of the owner of the data behind this data container.")]
   public String OwnerCountry { get; set; }

   /// <summary>
   /// A String, unlike PartyId and BubsLvrId, which are Int64?. An identifier here may hold letters
   /// or leading zeros, and it is compared as text.
   /// </summary>
   [JsonProperty("OwnerCompanyId")]
   [JsonPropertyName("OwnerCompanyId")]
   [ObtaRelbaseColumnName("owner_company_id")]
   [JsonDocumentation(AvailableSince = "25.0", Description = "Identifier of the company that owns the data behind this data container.")]
   public String OwnerCompanyId { get; set; }

   /// <summary>
   /// The three address lines are independent strings. Any of them may be null, and nothing joins
   /// them into one address here.
   /// </summary>
   [JsonProperty("OwnerCompanyAddressLine1")]
   [JsonPropertyName("OwnerCompanyAddressLine1")]
   [ObtaRelbaseColumnName("owner_company_address_line_1")]
   [JsonDocumentation(AvailableSince = "25.0", Description = "First line of the address of the company that owns the data behind this data container.")]
   public String OwnerCompanyAddressLine1 { get; set; }

   [JsonProperty("OwnerCompanyAddressLine2")]
   [JsonPropertyName("OwnerCompanyAddressLine2")]
   [ObtaRelbaseColumnName("owner_company_address_line_2")]
   [JsonDocumentation(AvailableSince = "25.0", Description = "Second line of the address of the company that owns the data behind this data container.")]
   public String OwnerCompanyAddressLine2 { get; set; }

   [JsonProperty("OwnerCompanyAddressLine3")]
   [JsonPropertyName("OwnerCompanyAddressLine3")]
   [ObtaRelbaseColumnName("owner_company_address_line_3")]
   [JsonDocumentation(AvailableSince = "25.0", Description = "Third line of the address of the company that owns the data behind this data container.")]
   public String OwnerCompanyAddressLine3 { get; set; }

   /// <summary>
   /// Legal form is free text, not a fixed set of values.
   /// </summary>
   [JsonProperty("OwnerCompanyLegalStructure")]
   [JsonPropertyName("OwnerCompanyLegalStructure")]
   [ObtaRelbaseColumnName("owner_company_legal_structure")]
   [JsonDocumentation(AvailableSince = "25.0", Description = "Legal form of the company that owns the data behind this data container.")]
   public String OwnerCompanyLegalStructure { get; set; }

   /// <summary>
   /// Kept as text in whatever form it was supplied.
   /// </summary>
   [JsonProperty("OwnerCompanyPaypalIdentifier")]
   [JsonPropertyName("OwnerCompanyPaypalIdentifier")]
   [ObtaRelbaseColumnName("owner_company_paypal_identifier")]
   [JsonDocumentation(AvailableSince = "25.0", Description = "PayPal identifier of the company that owns the data behind this data container.")]
   public String OwnerCompanyPaypalIdentifier { get; set; }

   /// <summary>
   /// Stored apart from OwnerCountry, so the owner and the owning company can report different
   /// countries.
   /// </summary>
   [JsonProperty("OwnerCompanyCountry")]
   [JsonPropertyName("OwnerCompanyCountry")]
   [ObtaRelbaseColumnName("owner_company_country")]
   [JsonDocumentation(AvailableSince = "25.0", Description = "Country of the company that owns the data behind this data container.")]
   public String OwnerCompanyCountry { get; set; }

   [JsonProperty("OwnerCompanyWageTaxNumber")]
   [JsonPropertyName("OwnerCompanyWageTaxNumber")]
   [ObtaRelbaseColumnName("owner_company_wage_tax_number")]
   [JsonDocumentation(AvailableSince = "25.0", Description = "Wage tax number of the company that owns the data behind this data container.")]
   public String OwnerCompanyWageTaxNumber { get; set; }

   /// <summary>
   /// Held as a String, so leading zeros in the number are kept.
   /// </summary>
   [JsonProperty("OwnerCompanyGlnNumber")]
   [JsonPropertyName("OwnerCompanyGlnNumber")]
   [ObtaRelbaseColumnName("owner_company_gln_number")]
   [JsonDocumentation(AvailableSince = "25.0", Description = "Global Location Number of the company that owns the data behind this data container.")]
   public String OwnerCompanyGlnNumber { get; set; }

   /// <summary>
   /// A currency code as free text. The documented example is three letters, but no length or
   /// casing rule is applied here.
   /// </summary>
   [JsonProperty("OwnerCompanyCurrencyCode")]
   [JsonPropertyName("OwnerCompanyCurrencyCode")]
   [ObtaRelbaseColumnName("owner_company_currency_code")]
   [JsonDocumentation(AvailableSince = "25.0", Example = "EUR", Description = "Default currency code of the company that owns the data behind this data container.")]
   public String OwnerCompanyCurrencyCode { get; set; }

   /// <summary>
   /// Phone numbers are kept as entered; spaces, dashes and a leading + all survive.
   /// </summary>
   [JsonProperty("OwnerCompanyPhone")]
   [JsonPropertyName("OwnerCompanyPhone")]
   [ObtaRelbaseColumnName("owner_company_phone")]
   [JsonDocumentation(AvailableSince = "25.0", Description = "Phone number of the company that owns the data behind this data container.")]
   public String OwnerCompanyPhone { get; set; }

   /// <summary>
   /// The IBAN is not validated or normalised here; spaces in it are kept.
   /// </summary>
   [JsonProperty("OwnerCompanyIban")]
   [JsonPropertyName("OwnerCompanyIban")]
   [ObtaRelbaseColumnName("owner_company_iban")]
   [JsonDocumentation(AvailableSince = "25.0", Description = "IBAN of the company that owns the data behind this data container.")]
   public String OwnerCompanyIban { get; set; }

   /// <summary>
   /// BIC is kept as text, with no length check.
   /// </summary>
   [JsonProperty("OwnerCompanyBic")]
   [JsonPropertyName("OwnerCompanyBic")]
   [ObtaRelbaseColumnName("owner_company_bic")]
   [JsonDocumentation(AvailableSince = "25.0", Description = "BIC of the company that owns the data behind this data container.")]
   public String OwnerCompanyBic { get; set; }

   /// <summary>
   /// Stored apart from OwnerCocNumber; a reader wanting one number must pick which source to use.
   /// </summary>
   [JsonProperty("OwnerCompanyCocNumber")]
   [JsonPropertyName("OwnerCompanyCocNumber")]
   [ObtaRelbaseColumnName("owner_company_coc_number")]
   [JsonDocumentation(AvailableSince = "25.0", Description = "Chamber of Commerce number of the company that owns the data behind this data container.")]
   public String OwnerCompanyCocNumber { get; set; }

   /// <summary>
   /// National registration number kept as text, so leading zeros survive.
   /// </summary>
   [JsonProperty("OwnerCompanyRsinNumber")]
   [JsonPropertyName("OwnerCompanyRsinNumber")]
   [ObtaRelbaseColumnName("owner_company_rsin_number")]
   [JsonDocumentation(AvailableSince = "25.0", Description = "Dutch RSIN number of the company that owns the data behind this data container.")]
   public String OwnerCompanyRsinNumber { get; set; }

   /// <summary>
   /// As with the RSIN number, a String keeps the digits exactly as supplied.
   /// </summary>
   [JsonProperty("OwnerCompanySiretNumber")]
   [JsonPropertyName("OwnerCompanySiretNumber")]
   [ObtaRelbaseColumnName("owner_company_siret_number")]
   [JsonDocumentation(AvailableSince = "25.0", Description = "French SIRET number of the company that owns the data behind this data container.")]
   public String OwnerCompanySiretNumber { get; set; }

   /// <summary>
   /// Spelled Website here but WebSite in OwnerWebSite, in the C#, JSON and column names alike;
   /// both spellings are part of the contract.
   /// </summary>
   [JsonProperty("OwnerCompanyWebsite")]
   [JsonPropertyName("OwnerCompanyWebsite")]
   [ObtaRelbaseColumnName("owner_company_website")]
   [JsonDocumentation(AvailableSince = "25.0", Format = "uri", Description = "Website of the company that owns the data behind this data container.")]
   public String OwnerCompanyWebsite { get; set; }

   /// <summary>
   /// Non-nullable DateTime, so an unset value reads as DateTime.MinValue. It sits apart from
   /// DateCreated and may hold a different moment.
   /// </summary>
   [JsonProperty("DateRegistered")]
   [JsonPropertyName("DateRegistered")]
   [ObtaRelbaseColumnName("date_registered")]
   [JsonDocumentation(AvailableSince = "22.0", Description = "Moment this data container was first registered.")]
   public DateTime DateRegistered { get; set; }

   /// <summary>
   /// A count, but typed as a non-nullable decimal. A JSON number with a fraction is accepted as
   /// is, and an unset value reads as 0, so "no partitions" and "never reported" look the same.
   /// </summary>
   [JsonProperty("PartitionCount")]
   [JsonPropertyName("PartitionCount")]
   [ObtaRelbaseColumnName("partition_count")]
   [JsonDocumentation(AvailableSince = "25.0", Description = "Number of partitions in this data container.")]
   public decimal PartitionCount { get; set; }

   /// <summary>
   /// Feature1 to Feature5 are opaque strings whose meaning depends on the connector named in
   /// ProviderName. Code that reads them has to consider the provider, not just the slot number,
   /// since Feature1 from one connector need not match Feature1 from another.
   /// </summary>
   [JsonProperty("Feature1")]
   [JsonPropertyName("Feature1")]
   [ObtaRelbaseColumnName("feature1")]
   [JsonDocumentation(AvailableSince = "27.0", Description = "First extra feature of the data container as reported by the connector; its meaning differs per connector.")]
   public String Feature1 { get; set; }

   /// <summary>
   /// Same rule as Feature1: meaning per connector, stored as text.
   /// </summary>
   [JsonProperty("Feature2")]
   [JsonPropertyName("Feature2")]
   [ObtaRelbaseColumnName("feature2")]
   [JsonDocumentation(AvailableSince = "27.0", Description = "Second extra feature of the data container as reported by the connector; its meaning differs per connector.")]
   public String Feature2 { get; set; }

   /// <summary>
   /// Same rule as Feature1.
   /// </summary>
   [JsonProperty("Feature3")]
   [JsonPropertyName("Feature3")]
   [ObtaRelbaseColumnName("feature3")]
   [JsonDocumentation(AvailableSince = "27.0", Description = "Third extra feature of the data container as reported by the connector; its meaning differs per connector.")]
   public String Feature3 { get; set; }

   /// <summary>
   /// Same rule as Feature1.
   /// </summary>
   [JsonProperty("Feature4")]
   [JsonPropertyName("Feature4")]
   [ObtaRelbaseColumnName("feature4")]
   [JsonDocumentation(AvailableSince = "27.0", Description = "Fourth extra feature of the data container as reported by the connector; its meaning differs per connector.")]
   public String Feature4 { get; set; }

   /// <summary>
   /// Same rule as Feature1; a connector that reports fewer features leaves the later slots null.
   /// </summary>
   [JsonProperty("Feature5")]
   [JsonPropertyName("Feature5")]
   [ObtaRelbaseColumnName("feature5")]
   [JsonDocumentation(AvailableSince = "27.0", Description = "Fifth extra feature of the data container as reported by the connector; its meaning differs per connector.")]
   public String Feature5 { get; set; }

   /// <summary>
   /// The Database values hold the last report, so each new report may overwrite them.
   /// DatabaseVersion and DatabaseVersionNumber are both strings, so comparing them here is
   /// ordinal, not numeric: "12.0" sorts before "9.0".
   /// </summary>
   [JsonProperty("DatabaseVersion")]
   [JsonPropertyName("DatabaseVersion")]
   [ObtaRelbaseColumnName("database_version")]
   [JsonDocumentation(AvailableSince = "27.0", Description = "Version of the database or platform, as last reported for the data container.")]
   public String DatabaseVersion { get; set; }

   /// <summary>
   /// Despite the name this is a String, so any numeric comparison needs parsing first.
   /// </summary>
   [JsonProperty("DatabaseVersionNumber")]
   [JsonPropertyName("DatabaseVersionNumber")]
   [ObtaRelbaseColumnName("database_version_number")]
   [JsonDocumentation(AvailableSince = "27.0", Description = "Version number of the database or platform, as last reported for the data container.")]
   public String DatabaseVersionNumber { get; set; }

   /// <summary>
   /// Free text describing the pool, as the platform sent it.
   /// </summary>
   [JsonProperty("DatabasePoolDescription")]
   [JsonPropertyName("DatabasePoolDescription")]
   [ObtaRelbaseColumnName("database_pool_description")]
   [JsonDocumentation(AvailableSince = "27.0", Description = "Description of the database pool, as last reported for the data container.")]
   public String DatabasePoolDescription { get; set; }

   /// <summary>
   /// Pricing and service tier are separate free-text values with no fixed list of allowed values.
   /// </summary>
   [JsonProperty("DatabasePricingTier")]
   [JsonPropertyName("DatabasePricingTier")]
   [ObtaRelbaseColumnName("database_pricing_tier")]
   [JsonDocumentation(AvailableSince = "27.0", Description = "Pricing tier of the database, as last reported for the data container.")]
   public String DatabasePricingTier { get; set; }

   /// <summary>
   /// Free text like DatabasePricingTier; the two are not linked here.
   /// </summary>
   [JsonProperty("DatabaseServiceTier")]
   [JsonPropertyName("DatabaseServiceTier")]
   [ObtaRelbaseColumnName("database_service_tier")]
   [JsonDocumentation(AvailableSince = "27.0", Description = "Service tier of the database, as last reported for the data container.")]
   public String DatabaseServiceTier { get; set; }

   /// <summary>
   /// The User and Company values with no Owner prefix hold what the platform last reported. They
   /// are a separate set from the Owner and OwnerCompany values, and nothing here copies between
   /// them.
   /// </summary>
   [JsonProperty("UserFirstName")]
   [JsonPropertyName("UserFirstName")]
   [ObtaRelbaseColumnName("user_first_name")]
   [JsonDocumentation(AvailableSince = "27.0", Description = "First name of the user, as last reported by the platform for the data container.")]
   public String UserFirstName { get; set; }

   /// <summary>
   /// Null when the platform reports no middle name.
   /// </summary>
   [JsonProperty("UserMiddleName")]
   [JsonPropertyName("UserMiddleName")]
   [ObtaRelbaseColumnName("user_middle_name")]
   [JsonDocumentation(AvailableSince = "27.0", Description = "Middle name of the user, as last reported by the platform for the data container.")]
   public String UserMiddleName { get; set; }

   /// <summary>
   /// The three name parts are stored apart and never combined in this class.
   /// </summary>
   [JsonProperty("UserLastName")]
   [JsonPropertyName("UserLastName")]
   [ObtaRelbaseColumnName("user_last_name")]
   [JsonDocumentation(AvailableSince = "27.0", Description = "Last name of the user, as last reported by the platform for the data container.")]
   public String UserLastName { get; set; }

   /// <summary>
   /// Format = "email" is documentation only; any text is accepted.
   /// </summary>
   [JsonProperty("UserEmailAddress")]
   [JsonPropertyName("UserEmailAddress")]
   [ObtaRelbaseColumnName("user_email_address")]
   [JsonDocumentation(AvailableSince = "27.0", Format = "email", Description = "Email address of the user, as last reported by the platform for the data container.")]
   public String UserEmailAddress { get; set; }

   /// <summary>
   /// Mobile and phone numbers are separate strings kept as reported.
   /// </summary>
   [JsonProperty("UserMobileNumber")]
   [JsonPropertyName("UserMobileNumber")]
   [ObtaRelbaseColumnName("user_mobile_number")]
   [JsonDocumentation(AvailableSince = "27.0", Description = "Mobile number of the user, as last reported by the platform for the data container.")]
   public String UserMobileNumber { get; set; }

   /// <summary>
   /// Same handling as UserMobileNumber.
   /// </summary>
   [JsonProperty("UserPhoneNumber")]
   [JsonPropertyName("UserPhoneNumber")]
   [ObtaRelbaseColumnName("user_phone_number")]
   [JsonDocumentation(AvailableSince = "27.0", Description = "Phone number of the user, as last reported by the platform for the data container.")]
   public String UserPhoneNumber { get; set; }

   /// <summary>
   /// Kept as reported; no language code format is checked.
   /// </summary>
   [JsonProperty("UserLanguage")]
   [JsonPropertyName("UserLanguage")]
   [ObtaRelbaseColumnName("user_language")]
   [JsonDocumentation(AvailableSince = "27.0", Description = "Language of the user, as last reported by the platform for the data container.")]
   public String UserLanguage { get; set; }

   /// <summary>
   /// Company values in this group come from the platform's view of the user's company and may
   /// differ from OwnerCompany values for the same container.
   /// </summary>
   [JsonProperty("CompanyName")]
   [JsonPropertyName("CompanyName")]
   [ObtaRelbaseColumnName("company_name")]
   [JsonDocumentation(AvailableSince = "27.0", Description = "Name of the company of the user, as last reported by the platform for the data container.")]
   public String CompanyName { get; set; }

   /// <summary>
   /// Stored as reported, with no normalisation.
   /// </summary>
   [JsonProperty("CompanyPhone")]
   [JsonPropertyName("CompanyPhone")]
   [ObtaRelbaseColumnName("company_phone")]
   [JsonDocumentation(AvailableSince = "27.0", Description = "Phone number of the company of the user, as last reported by the platform for the data container.")]
   public String CompanyPhone { get; set; }

   /// <summary>
   /// The three address lines are separate and may each be null.
   /// </summary>
   [JsonProperty("CompanyAddressLine1")]
   [JsonPropertyName("CompanyAddressLine1")]
   [ObtaRelbaseColumnName("company_address_line_1")]
   [JsonDocumentation(AvailableSince = "27.0", Description = "First address line of the company of the user, as last reported by the platform for the data container.")]
   public String CompanyAddressLine1 { get; set; }

   [JsonProperty("CompanyAddressLine2")]
   [JsonPropertyName("CompanyAddressLine2")]
   [ObtaRelbaseColumnName("company_address_line_2")]
   [JsonDocumentation(AvailableSince = "27.0", Description = "Second address line of the company of the user, as last reported by the platform for the data container.")]
   public String CompanyAddressLine2 { get; set; }

   [JsonProperty("CompanyAddressLine3")]
   [JsonPropertyName("CompanyAddressLine3")]
   [ObtaRelbaseColumnName("company_address_line_3")]
   [JsonDocumentation(AvailableSince = "27.0", Description = "Third address line of the company of the user, as last reported by the platform for the data container.")]
   public String CompanyAddressLine3 { get; set; }

   /// <summary>
   /// Free text, like OwnerCompanyBic.
   /// </summary>
   [JsonProperty("CompanyBic")]
   [JsonPropertyName("CompanyBic")]
   [ObtaRelbaseColumnName("company_bic")]
   [JsonDocumentation(AvailableSince = "27.0", Description = "Bank identifier code (BIC) of the company of the user, as last reported by the platform for the data container.")]
   public String CompanyBic { get; set; }

   /// <summary>
   /// Kept as reported, like OwnerCompanyIban.
   /// </summary>
   [JsonProperty("CompanyIban")]
   [JsonPropertyName("CompanyIban")]
   [ObtaRelbaseColumnName("company_iban")]
   [JsonDocumentation(AvailableSince = "27.0", Description = "IBAN of the company of the user, as last reported by the platform for the data container.")]
   public String CompanyIban { get; set; }

   /// <summary>
   /// Free text, like OwnerCompanyLegalStructure.
   /// </summary>
   [JsonProperty("CompanyLegalStructure")]
   [JsonPropertyName("CompanyLegalStructure")]
   [ObtaRelbaseColumnName("company_legal_structure")]
   [JsonDocumentation(AvailableSince = "27.0", Description = "Legal form of the company of the user, as last reported by the platform for the data container.")]
   public String CompanyLegalStructure { get; set; }

   /// <summary>
   /// City, state, country and zip code are separate strings, not a structured address.
   /// </summary>
   [JsonProperty("CompanyCity")]
   [JsonPropertyName("CompanyCity")]
   [ObtaRelbaseColumnName("company_city")]
   [JsonDocumentation(AvailableSince = "27.0", Description = "City of the company of the user, as last reported by the platform for the data container.")]
   public String CompanyCity { get; set; }

   /// <summary>
   /// Null where the platform reports no state or province.
   /// </summary>
   [JsonProperty("CompanyState")]
   [JsonPropertyName("CompanyState")]
   [ObtaRelbaseColumnName("company_state")]
   [JsonDocumentation(AvailableSince = "27.0", Description = "State or province of the company of the user, as last reported by the platform for the data container.")]
   public String CompanyState { get; set; }

   /// <summary>
   /// Free text, with no country code format enforced.
   /// </summary>
   [JsonProperty("CompanyCountry")]
   [JsonPropertyName("CompanyCountry")]
   [ObtaRelbaseColumnName("company_country")]
   [JsonDocumentation(AvailableSince = "27.0", Description = "Country of the company of the user, as last reported by the platform for the data container.")]
   public String CompanyCountry { get; set; }

   /// <summary>
   /// Both CompanyZipCode and OwnerPostalCode map to zip_code columns, but only this one keeps Zip
   /// in its C# and JSON names.
   /// </summary>
   [JsonProperty("CompanyZipCode")]
   [JsonPropertyName("CompanyZipCode")]
   [ObtaRelbaseColumnName("company_zip_code")]
   [JsonDocumentation(AvailableSince = "27.0", Description = "Postcode of the company of the user, as last reported by the platform for the data container.")]
   public String CompanyZipCode { get; set; }

   /// <summary>
   /// Free text, like OwnerCompanyCurrencyCode.
   /// </summary>
   [JsonProperty("CompanyCurrencyCode")]
   [JsonPropertyName("CompanyCurrencyCode")]
   [ObtaRelbaseColumnName("company_currency_code")]
   [JsonDocumentation(AvailableSince = "27.0", Description = "Code of the main currency of the company of the user, as last reported by the platform for the data container.")]
   public String CompanyCurrencyCode { get; set; }

   /// <summary>
   /// Kept as reported, like OwnerVatNumber.
   /// </summary>
   [JsonProperty("CompanyVatNumber")]
   [JsonPropertyName("CompanyVatNumber")]
   [ObtaRelbaseColumnName("company_vat_number")]
   [JsonDocumentation(AvailableSince = "27.0", Description = "VAT number of the company of the user, as last reported by the platform for the data container.")]
   public String CompanyVatNumber { get; set; }

   /// <summary>
   /// Stored apart from OwnerCocNumber and OwnerCompanyCocNumber; three sources can hold a Chamber
   /// of Commerce number.
   /// </summary>
   [JsonProperty("CompanyCocNumber")]
   [JsonPropertyName("CompanyCocNumber")]
   [ObtaRelbaseColumnName("company_coc_number")]
   [JsonDocumentation(AvailableSince = "27.0", Description = "Chamber of Commerce number of the company of the user, as last reported by the platform for the data container.")]
   public String CompanyCocNumber { get; set; }

   /// <summary>
   /// National number kept as text, so leading zeros survive.
   /// </summary>
   [JsonProperty("CompanyRsinNumber")]
   [JsonPropertyName("CompanyRsinNumber")]
   [ObtaRelbaseColumnName("company_rsin_number")]
   [JsonDocumentation(AvailableSince = "27.0", Description = "Dutch RSIN number of the company of the user, as last reported by the platform for the data container.")]
   public String CompanyRsinNumber { get; set; }

   /// <summary>
   /// Kept as text for the same reason.
   /// </summary>
   [JsonProperty("CompanySiretNumber")]
   [JsonPropertyName("CompanySiretNumber")]
   [ObtaRelbaseColumnName("company_siret_number")]
   [JsonDocumentation(AvailableSince = "27.0", Description = "French SIRET number of the company of the user, as last reported by the platform for the data container.")]
   public String CompanySiretNumber { get; set; }

   /// <summary>
   /// Format = "uri" documents the shape only; the value is any String.
   /// </summary>
   [JsonProperty("CompanyWebsite")]
   [JsonPropertyName("CompanyWebsite")]
   [ObtaRelbaseColumnName("company_website")]
   [JsonDocumentation(AvailableSince = "27.0", Format = "uri", Description = "Website of the company of the user, as last reported by the platform for the data container.")]
   public String CompanyWebsite { get; set; }

   /// <summary>
   /// Format = "email" documents the shape only; nothing here validates the address.
   /// </summary>
   [JsonProperty("CompanyEmailAddress")]
   [JsonPropertyName("CompanyEmailAddress")]
   [ObtaRelbaseColumnName("company_email_address")]
   [JsonDocumentation(AvailableSince = "27.0", Format = "email", Description = "Email address of the company of the user, as last reported by the platform for the data container.")]
   public String CompanyEmailAddress { get; set; }

   /// <summary>
   /// The three rate limits are decimal?, so null means not reported and stays distinct from a
   /// reported 0. No relation between the windows is checked: 60 per minute and 3000 per hour can
   /// both be stored even though 60 a minute over an hour is 3600.
   /// </summary>
   [JsonProperty("LastMinutelyRateLimit")]
   [JsonPropertyName("LastMinutelyRateLimit")]
   [ObtaRelbaseColumnName("last_minutely_rate_limit")]
   [JsonDocumentation(AvailableSince = "27.0", Description = "Number of API calls per minute that the platform allows, as last reported for the data container.")]
   public decimal? LastMinutelyRateLimit { get; set; }

   /// <summary>
   /// Same nullable handling as LastMinutelyRateLimit.
   /// </summary>
   [JsonProperty("LastHourlyRateLimit")]
   [JsonPropertyName("LastHourlyRateLimit")]
   [ObtaRelbaseColumnName("last_hourly_rate_limit")]
   [JsonDocumentation(AvailableSince = "27.0", Description = "Number of API calls per hour that the platform allows, as last reported for the data container.")]
   public decimal? LastHourlyRateLimit { get; set; }

   /// <summary>
   /// Same nullable handling; like the other Last values it holds only the latest report.
   /// </summary>
   [JsonProperty("LastDailyRateLimit")]
   [JsonPropertyName("LastDailyRateLimit")]
   [ObtaRelbaseColumnName("last_daily_rate_limit")]
   [JsonDocumentation(AvailableSince = "27.0", Description = "Number of API calls per day that the platform allows, as last reported for the data container.")]
   public decimal? LastDailyRateLimit { get; set; }

   /// <summary>
   /// Getter only, set once per instance from typeof(DataContainerModel).FullName. Because the type
   /// is named statically, a subclass instance still reports this class's name. Both serializers
   /// write it, but with no setter incoming JSON cannot change it. Unlike the other data properties
   /// it has no ObtaRelbaseColumnName attribute.
   /// </summary>
   [JsonProperty("MetadataType")]
   [JsonPropertyName("MetadataType")]
   [JsonDocumentation(AvailableSince = "24.0", Example = "Draritix.Cloud.Shared.Models.DataContainerModel", Description = "Full name of the .NET type of this object, Draritix.Cloud.Shared.Models.DataContainerModel, which tells a reader what shape the JSON has.")]
   public String MetadataType { get; } = typeof(DataContainerModel).FullName;

   /// <summary>
   /// Both JsonIgnore attributes use their full namespace because Newtonsoft.Json and
   /// System.Text.Json.Serialization are both imported and each defines JsonIgnoreAttribute, so the
   /// short name would be ambiguous. Each one hides Label from its own library only; removing
   /// either lets that library write Label into the JSON.
   /// </summary>
   [Newtonsoft.Json.JsonIgnore]
   [System.Text.Json.Serialization.JsonIgnore]
   [JsonDocumentation(AvailableSince = "22.0", Description = "Display label combining the unique identifier, code and party name of this data container. Not part of the JSON contract; kept for the application's own use.")]
   public string Label
   {
      // Computed on each read with nothing cached, so changes to Uid, Code or PartyName show up
      // the next time Label is read.
      get
      {
         // 128 is only a starting capacity, not a limit. The builder grows when a long Code or
         // PartyName pushes the text past it, and a Guid alone takes 36 characters.
         var result = new StringBuilder(128);
         // The Guid is written through its default ToString form: lowercase hexadecimal in five
         // hyphen-separated groups.
         result.Append(Uid);
         result.Append(": ");
         // A null Code appends nothing, so the text then holds ": " right before the next space,
         // which leaves two spaces in a row.
         result.Append(Code);
         result.Append(' ');
         // A null PartyName also appends nothing, leaving the label ending in the single space.
         result.Append(PartyName);

         // Example: Uid 3f2504e0-4f89-11d3-9a0c-0305e82c3301, Code "ADM" and PartyName "Main" give
         // "3f2504e0-4f89-11d3-9a0c-0305e82c3301: ADM Main".
         return result.ToString();
      }
   }
}
