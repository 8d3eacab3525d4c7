using System;
using System.Text.Json.Serialization;

using Draritix.Basics;
using Draritix.Data;

using Newtonsoft.Json;

namespace Draritix.Cloud.Shared.Models
{
  /// <summary>
  /// A single partition of a data container:
  /// its identity, its owning company and the company data it holds,
  /// as replicated for Draritix Data Replicator.
  /// </summary>
  [JsonDocumentation(
    "A single partition of a data container: " +
      "its identity, its owning company and the company data it holds, " +
      "as replicated for Draritix Data Replicator.",
    Title = "Data Container Partition",
    AvailableSince = "22.0")]
  public class DataContainerPartitionModel
  {
    /// <docs>
    /// Unique identifier of this data container partition.
    /// </docs>
    [JsonDocumentation(
      "Unique identifier of this data container partition.",
      Example = "3f2504e0-4f89-11d3-9a0c-0305e82c3301",
      AvailableSince = "22.0")]
    [ObtaRelbaseColumnName("uid")]
    [JsonProperty("Uid")]
    [JsonPropertyName("Uid")]
    public Guid Uid { get; set; }

    /// <docs>
    /// Name of the party (organisation) that owns the data container this partition belongs to.
    /// </docs>
    [JsonDocumentation(
      "Name of the party (organisation) that owns the data container this partition belongs to.",
      AvailableSince = "22.0")]
    [ObtaRelbaseColumnName("pty_name")]
    [JsonProperty("PartyName")]
    [JsonPropertyName("PartyName")]
    public string? PartyName { get; set; }

    /// <docs>
    /// Identifier of the party (organisation) that owns the data container this partition belongs to.
    /// </docs>
    [JsonDocumentation(
      "Identifier of the party (organisation) that owns the data container this partition belongs to.",
      AvailableSince = "22.0")]
    [ObtaRelbaseColumnName("pty_id")]
    [JsonProperty("PartyId")]
    [JsonPropertyName("PartyId")]
    public long? PartyId { get; set; }

    /// <docs>
    /// Unique identifier of the data container this partition belongs to.
    /// </docs>
    [JsonDocumentation(
      "Unique identifier of the data container this partition belongs to.",
      Example = "3f2504e0-4f89-11d3-9a0c-0305e82c3301",
      AvailableSince = "22.0")]
    [ObtaRelbaseColumnName("dcr_uid")]
    [JsonProperty("DataContainerUid")]
    [JsonPropertyName("DataContainerUid")]
    public Guid DataContainerUid { get; set; }

    /// <docs>
    /// Description of the data container this partition belongs to.
    /// </docs>
    [JsonDocumentation(
      "Description of the data container this partition belongs to.",
      AvailableSince = "22.0")]
    [ObtaRelbaseColumnName("dcr_description")]
    [JsonProperty("DataContainerDescription")]
    [JsonPropertyName("DataContainerDescription")]
    public string? DataContainerDescription { get; set; }

    /// <docs>
    /// Draritix Estate party identifier (LVR ID) of the organisation this partition concerns.
    /// </docs>
    [JsonDocumentation(
      "Draritix Estate party identifier (LVR ID) of the organisation " +
        "this partition concerns.",
      AvailableSince = "25.0")]
    [ObtaRelbaseColumnName("bubs_lvr_id")]
    [JsonProperty("BubsLvrId")]
    [JsonPropertyName("BubsLvrId")]
    public long? BubsLvrId { get; set; }

    /// <docs>
    /// Code of the data container this partition belongs to.
    /// </docs>
    [JsonDocumentation(
      "Code of the data container this partition belongs to.",
      AvailableSince = "22.0")]
    [ObtaRelbaseColumnName("dcr_code")]
    [JsonProperty("DataContainerCode")]
    [JsonPropertyName("DataContainerCode")]
    public string? DataContainerCode { get; set; }

    /// <docs>
    /// Display label for the data container this partition belongs to,
    /// combining its description and code.
    /// </docs>
    [JsonDocumentation(
      "Display label for the data container this partition belongs to, " +
        "combining its description and code.",
      AvailableSince = "22.0")]
    [JsonProperty("DataContainerLabel")]
    [JsonPropertyName("DataContainerLabel")]
    public string? DataContainerLabel
    {
      // Read-only and computed on every read, with no database column. Both serializers write it,
      // but on input it is skipped because there is no setter. Empty strings are treated like null
      // at every step. The result is never null, even though the type allows it. For example,
      // description "Sales" with code "S01" gives "Sales (S01)". Only code "S01" gives "S01", and
      // only description "Sales" gives "Sales". With neither, the 36-character Guid text of
      // DataContainerUid is returned, and an unset Guid gives the all-zero form.
      get => !string.IsNullOrEmpty(DataContainerCode) && !string.IsNullOrEmpty(DataContainerDescription)
        ? $"{DataContainerDescription} ({DataContainerCode})"
        : !string.IsNullOrEmpty(DataContainerCode)
          ? DataContainerCode
          : !string.IsNullOrEmpty(DataContainerDescription)
            ? DataContainerDescription
            : DataContainerUid.ToString();
    }

    /// <docs>
    /// Identifier of the data container this partition belongs to.
    /// </docs>
    [JsonDocumentation(
      "Identifier of the data container this partition belongs to.",
      AvailableSince = "22.0")]
    [ObtaRelbaseColumnName("dcr_id")]
    [JsonProperty("DataContainerId")]
    [JsonPropertyName("DataContainerId")]
    public long DataContainerId { get; set; }

    /// <docs>
    /// Code of this partition, unique within its data container.
    /// </docs>
    [JsonDocumentation(
      "Code of this partition, unique within its data container.",
      AvailableSince = "22.0")]
    [ObtaRelbaseColumnName("code")]
    [JsonProperty("Code")]
    [JsonPropertyName("Code")]
    public string? Code { get; set; }

    /// <docs>
    /// Description of this partition.
    /// </docs>
    [JsonDocumentation(
      "Description of this partition.",
      AvailableSince = "22.0")]
    [ObtaRelbaseColumnName("description")]
    [JsonProperty("Description")]
    [JsonPropertyName("Description")]
    public string? Description { get; set; }

    /// <docs>
    /// Name of the owner of the data behind this partition.
    /// </docs>
    [JsonDocumentation(
      "Name of the owner of the data behind this partition.",
      AvailableSince = "22.0")]
    [ObtaRelbaseColumnName("owner_name")]
    [JsonProperty("OwnerName")]
    [JsonPropertyName("OwnerName")]
    public string? OwnerName { get; set; }

    /// <docs>
    /// Name of the company that owns the data behind this partition.
    /// </docs>
    [JsonDocumentation(
      "Name of the company that owns the data behind this partition.",
      AvailableSince = "22.0")]
    [ObtaRelbaseColumnName("owner_company_name")]
    [JsonProperty("OwnerCompanyName")]
    [JsonPropertyName("OwnerCompanyName")]
    public string? OwnerCompanyName { get; set; }

    /// <docs>
    /// Identifier of the company that owns the data behind this partition.
    /// </docs>
    [JsonDocumentation(
      "Identifier of the company that owns the data behind this partition.",
      AvailableSince = "25.0")]
    [ObtaRelbaseColumnName("owner_company_id")]
    [JsonProperty("OwnerCompanyId")]
    [JsonPropertyName("OwnerCompanyId")]
    public string? OwnerCompanyId { get; set; }

    /// <docs>
    /// First line of the address of the company that owns the data behind this partition.
    /// </docs>
    [JsonDocumentation(
      "First line of the address of the company that owns the data behind this partition.",
      AvailableSince = "25.0")]
    [ObtaRelbaseColumnName("owner_company_address_line_1")]
    [JsonProperty("OwnerCompanyAddressLine1")]
    [JsonPropertyName("OwnerCompanyAddressLine1")]
    public string? OwnerCompanyAddressLine1 { get; set; }

    /// <docs>
    /// Second line of the address of the company that owns the data behind this partition.
    /// </docs>
    [JsonDocumentation(
      "Second line of the address of the company that owns the data behind this partition.",
      AvailableSince = "25.0")]
    [ObtaRelbaseColumnName("owner_company_address_line_2")]
    [JsonProperty("OwnerCompanyAddressLine2")]
    [JsonPropertyName("OwnerCompanyAddressLine2")]
    public string? OwnerCompanyAddressLine2 { get; set; }

    /// <docs>
    /// Third line of the address of the company that owns the data behind this partition.
    /// </docs>
    [JsonDocumentation(
      "Third line of the address of the company that owns the data behind this partition.",
      AvailableSince = "25.0")]
    [ObtaRelbaseColumnName("owner_company_address_line_3")]
    [JsonProperty("OwnerCompanyAddressLine3")]
    [JsonPropertyName("OwnerCompanyAddressLine3")]
    public string? OwnerCompanyAddressLine3 { get; set; }

    /// <docs>
    /// Legal form of the company that owns the data behind this partition.
    /// </docs>
    [JsonDocumentation(
      "Legal form of the company that owns the data behind this partition.",
      AvailableSince = "25.0")]
    [ObtaRelbaseColumnName("owner_company_legal_structure")]
    [JsonProperty("OwnerCompanyLegalStructure")]
    [JsonPropertyName("OwnerCompanyLegalStructure")]
    public string? OwnerCompanyLegalStructure { get; set; }

    /// <docs>
    /// PayPal identifier of the company that owns the data behind this partition.
    /// </docs>
    [JsonDocumentation(
      "PayPal identifier of the company that owns the data behind this partition.",
      AvailableSince = "25.0")]
    [ObtaRelbaseColumnName("owner_company_paypal_identifier")]
    [JsonProperty("OwnerCompanyPaypalIdentifier")]
    [JsonPropertyName("OwnerCompanyPaypalIdentifier")]
    public string? OwnerCompanyPaypalIdentifier { get; set; }

    /// <docs>
    /// Wage tax number of the company that owns the data behind this partition.
    /// </docs>
    [JsonDocumentation(
      "Wage tax number of the company that owns the data behind this partition.",
      AvailableSince = "25.0")]
    [ObtaRelbaseColumnName("owner_company_wage_tax_number")]
    [JsonProperty("OwnerCompanyWageTaxNumber")]
    [JsonPropertyName("OwnerCompanyWageTaxNumber")]
    public string? OwnerCompanyWageTaxNumber { get; set; }

    /// <docs>
    /// Global Location Number of the company that owns the data behind this partition.
    /// </docs>
    [JsonDocumentation(
      "Global Location Number of the company that owns the data behind this partition.",
      AvailableSince = "25.0")]
    [ObtaRelbaseColumnName("owner_company_gln_number")]
    [JsonProperty("OwnerCompanyGlnNumber")]
    [JsonPropertyName("OwnerCompanyGlnNumber")]
    public string? OwnerCompanyGlnNumber { get; set; }

    /// <docs>
    /// Default currency code of the company that owns the data behind this partition.
    /// </docs>
    [JsonDocumentation(
      "Default currency code of the company that owns the data behind this partition.",
      Example = "EUR",
      AvailableSince = "25.0")]
    [ObtaRelbaseColumnName("owner_company_currency_code")]
    [JsonProperty("OwnerCompanyCurrencyCode")]
    [JsonPropertyName("OwnerCompanyCurrencyCode")]
    public string? OwnerCompanyCurrencyCode { get; set; }

    /// <docs>
    /// Phone number of the company that owns the data behind this partition.
    /// </docs>
    [JsonDocumentation(
      "Phone number of the company that owns the data behind this partition.",
      AvailableSince = "25.0")]
    [ObtaRelbaseColumnName("owner_company_phone")]
    [JsonProperty("OwnerCompanyPhone")]
    [JsonPropertyName("OwnerCompanyPhone")]
    public string? OwnerCompanyPhone { get; set; }

    /// <docs>
    /// Dutch RSIN number of the company that owns the data behind this partition.
    /// </docs>
    [JsonDocumentation(
      "Dutch RSIN number of the company that owns the data behind this partition.",
      AvailableSince = "25.0")]
    [ObtaRelbaseColumnName("owner_company_rsin_number")]
    [JsonProperty("OwnerCompanyRsinNumber")]
    [JsonPropertyName("OwnerCompanyRsinNumber")]
    public string? OwnerCompanyRsinNumber { get; set; }

    /// <docs>
    /// French SIRET number of the company that owns the data behind this partition.
    /// </docs>
    [JsonDocumentation(
      "French SIRET number of the company that owns the data behind this partition.",
      AvailableSince = "25.0")]
    [ObtaRelbaseColumnName("owner_company_siret_number")]
    [JsonProperty("OwnerCompanySiretNumber")]
    [JsonPropertyName("OwnerCompanySiretNumber")]
    public string? OwnerCompanySiretNumber { get; set; }

    /// <docs>
    /// IBAN of the company that owns the data behind this partition.
    /// </docs>
    [JsonDocumentation(
      "IBAN of the company that owns the data behind this partition.",
      AvailableSince = "25.0")]
    [ObtaRelbaseColumnName("owner_company_iban")]
    [JsonProperty("OwnerCompanyIbanNumber")]
    [JsonPropertyName("OwnerCompanyIbanNumber")]
    public string? OwnerCompanyIbanNumber { get; set; }

    /// <docs>
    /// BIC of the company that owns the data behind this partition.
    /// </docs>
    [JsonDocumentation(
      "BIC of the company that owns the data behind this partition.",
      AvailableSince = "25.0")]
    [ObtaRelbaseColumnName("owner_company_bic")]
    [JsonProperty("OwnerCompanyBicCode")]
    [JsonPropertyName("OwnerCompanyBicCode")]
    public string? OwnerCompanyBicCode { get; set; }

    /// <docs>
    /// City of the company that owns the data behind this partition.
    /// </docs>
    [JsonDocumentation(
      "City of the company that owns the data behind this partition.",
      AvailableSince = "22.0")]
    [ObtaRelbaseColumnName("owner_company_city")]
    [JsonProperty("OwnerCompanyCity")]
    [JsonPropertyName("OwnerCompanyCity")]
    public string? OwnerCompanyCity { get; set; }

    /// <docs>
    /// Country of the company that owns the data behind this partition.
    /// </docs>
    [JsonDocumentation(
      "Country of the company that owns the data behind this partition.",
      AvailableSince = "22.0")]
    [ObtaRelbaseColumnName("owner_company_country")]
    [JsonProperty("OwnerCompanyCountry")]
    [JsonPropertyName("OwnerCompanyCountry")]
    public string? OwnerCompanyCountry { get; set; }

    /// <docs>
    /// VAT number of the company that owns the data behind this partition.
    /// </docs>
    [JsonDocumentation(
      "VAT number of the company that owns the data behind this partition.",
      AvailableSince = "22.0")]
    [ObtaRelbaseColumnName("owner_company_vat_number")]
    [JsonProperty("OwnerCompanyVatNumber")]
    [JsonPropertyName("OwnerCompanyVatNumber")]
    public string? OwnerCompanyVatNumber { get; set; }

    /// <docs>
    /// Website of the company that owns the data behind this partition.
    /// </docs>
    [JsonDocumentation(
      "Website of the company that owns the data behind this partition.",
      Format = "uri",
      AvailableSince = "22.0")]
    [ObtaRelbaseColumnName("owner_company_web_site")]
    [JsonProperty("OwnerCompanyWebSite")]
    [JsonPropertyName("OwnerCompanyWebSite")]
    public string? OwnerCompanyWebSite { get; set; }

    /// <docs>
    /// Postal code of the company that owns the data behind this partition.
    /// </docs>
    [JsonDocumentation(
      "Postal code of the company that owns the data behind this partition.",
      AvailableSince = "25.0")]
    [ObtaRelbaseColumnName("owner_company_zip_code")]
    [JsonProperty("OwnerCompanyPostalCode")]
    [JsonPropertyName("OwnerCompanyPostaCode")] // Not an error.
    public string? OwnerCompanyPostalCode { get; set; }

    /// <docs>
    /// Chamber of Commerce number of the company that owns the data behind this partition.
    /// </docs>
    [JsonDocumentation(
      "Chamber of Commerce number of the company that owns the data behind this partition.",
      AvailableSince = "22.0")]
    [ObtaRelbaseColumnName("owner_company_coc_number")]
    [JsonProperty("OwnerCompanyCocNumber")]
    [JsonPropertyName("OwnerCompanyCocNumber")]
    public string? OwnerCompanyCocNumber { get; set; }

    /// <docs>
    /// Email address of the company that owns the data behind this partition.
    /// </docs>
    [JsonDocumentation(
      "Email address of the company that owns the data behind this partition.",
      AvailableSince = "22.0")]
    [ObtaRelbaseColumnName("owner_company_email_address")]
    [JsonProperty("OwnerCompanyEmailAddress")]
    [JsonPropertyName("OwnerCompanyEmailAddress")]
    public string? OwnerCompanyEmailAddress { get; set; }

    /// <docs>
    /// City of the company this partition's data concerns.
    /// </docs>
    [JsonDocumentation(
      "City of the company this partition's data concerns.",
      AvailableSince = "22.0")]
    [ObtaRelbaseColumnName("company_city")]
    [JsonProperty("CompanyCity")]
    [JsonPropertyName("CompanyCity")]
    public string? CompanyCity { get; set; }

    /// <docs>
    /// State or province of the company this partition's data concerns.
    /// </docs>
    [JsonDocumentation(
      "State or province of the company this partition's data concerns.",
      AvailableSince = "22.0")]
    [ObtaRelbaseColumnName("company_state")]
    [JsonProperty("CompanyState")]
    [JsonPropertyName("CompanyState")]
    public string? CompanyState { get; set; }

    /// <docs>
    /// Postal code of the company this partition's data concerns.
    /// </docs>
    [JsonDocumentation(
      "Postal code of the company this partition's data concerns.",
      AvailableSince = "25.0")]
    [ObtaRelbaseColumnName("company_zip_code")]
    [JsonProperty("CompanyPostalCode")]
    [JsonPropertyName("CompanyPostalCode")]
    public string? CompanyPostalCode { get; set; }

    /// <docs>
    /// Identifier of the company this partition's data concerns.
    /// </docs>
    [JsonDocumentation(
      "Identifier of the company this partition's data concerns.",
      AvailableSince = "25.0")]
    [ObtaRelbaseColumnName("company_id")]
    [JsonProperty("CompanyId")]
    [JsonPropertyName("CompanyId")]
    public string? CompanyId { get; set; }

    /// <docs>
    /// Legal form of the company this partition's data concerns.
    /// </docs>
    [JsonDocumentation(
      "Legal form of the company this partition's data concerns.",
      AvailableSince = "25.0")]
    [ObtaRelbaseColumnName("company_legal_structure")]
    [JsonProperty("CompanyLegalStructure")]
    [JsonPropertyName("CompanyLegalStructure")]
    public string? CompanyLegalStructure { get; set; }

    /// <docs>
    /// Name of the company this partition's data concerns.
    /// </docs>
    [JsonDocumentation(
      "Name of the company this partition's data concerns.",
      AvailableSince = "25.0")]
    [ObtaRelbaseColumnName("company_name")]
    [JsonProperty("CompanyName")]
    [JsonPropertyName("CompanyName")]
    public string? CompanyName { get; set; }

    /// <docs>
    /// PayPal identifier of the company this partition's data concerns.
    /// </docs>
    [JsonDocumentation(
      "PayPal identifier of the company this partition's data concerns.",
      AvailableSince = "25.0")]
    [ObtaRelbaseColumnName("company_paypal_identifier")]
    [JsonProperty("CompanyPaypalIdentifier")]
    [JsonPropertyName("CompanyPaypalIdentifier")]
    public string? CompanyPaypalIdentifier { get; set; }

    /// <docs>
    /// Global Location Number of the company this partition's data concerns.
    /// </docs>
    [JsonDocumentation(
      "Global Location Number of the company this partition's data concerns.",
      AvailableSince = "25.0")]
    [ObtaRelbaseColumnName("company_gln_number")]
    [JsonProperty("CompanyGlnNumber")]
    [JsonPropertyName("CompanyGlnNumber")]
    public string? CompanyGlnNumber { get; set; }

    /// <docs>
    /// French SIRET number of the company this partition's data concerns.
    /// </docs>
    [JsonDocumentation(
      "French SIRET number of the company this partition's data concerns.",
      AvailableSince = "25.0")]
    [ObtaRelbaseColumnName("company_siret_number")]
    [JsonProperty("CompanySiretNumber")]
    [JsonPropertyName("CompanySiretNumber")]
    public string? CompanySiretNumber { get; set; }

    /// <docs>
    /// Default currency code of the company this partition's data concerns.
    /// </docs>
    [JsonDocumentation(
      "Default currency code of the company this partition's data concerns.",
      Example = "EUR",
      AvailableSince = "25.0")]
    [ObtaRelbaseColumnName("company_currency_code")]
    [JsonProperty("CompanyCurrencyCode")]
    [JsonPropertyName("CompanyCurrencyCode")]
    public string? CompanyCurrencyCode { get; set; }

    /// <docs>
    /// BIC of the company this partition's data concerns.
    /// </docs>
    [JsonDocumentation(
      "BIC of the company this partition's data concerns.",
      AvailableSince = "25.0")]
    [ObtaRelbaseColumnName("company_bic")]
    [JsonProperty("CompanyBicCode")]
    [JsonPropertyName("CompanyBicCode")]
    public string? CompanyBicCode { get; set; }

    /// <docs>
    /// First line of the address of the company this partition's data concerns.
    /// </docs>
    [JsonDocumentation(
      "First line of the address of the company this partition's data concerns.",
      AvailableSince = "25.0")]
    [ObtaRelbaseColumnName("company_address_line_1")]
    [JsonProperty("CompanyAddressLine1")]
    [JsonPropertyName("CompanyAddressLine1")]
    public string? CompanyAddressLine1 { get; set; }

    /// <docs>
    /// Second line of the address of the company this partition's data concerns.
    /// </docs>
    [JsonDocumentation(
      "Second line of the address of the company this partition's data concerns.",
      AvailableSince = "25.0")]
    [ObtaRelbaseColumnName("company_address_line_2")]
    [JsonProperty("CompanyAddressLine2")]
    [JsonPropertyName("CompanyAddressLine2")]
    public string? CompanyAddressLine2 { get; set; }

    /// <docs>
    /// Third line of the address of the company this partition's data concerns.
    /// </docs>
    [JsonDocumentation(
      "Third line of the address of the company this partition's data concerns.",
      AvailableSince = "25.0")]
    [ObtaRelbaseColumnName("company_address_line_3")]
    [JsonProperty("CompanyAddressLine3")]
    [JsonPropertyName("CompanyAddressLine3")]
    public string? CompanyAddressLine3 { get; set; }

    /// <docs>
    /// Country of the company this partition's data concerns.
    /// </docs>
    [JsonDocumentation(
      "Country of the company this partition's data concerns.",
      AvailableSince = "22.0")]
    [ObtaRelbaseColumnName("company_country")]
    [JsonProperty("CompanyCountry")]
    [JsonPropertyName("CompanyCountry")]
    public string? CompanyCountry { get; set; }

    /// <docs>
    /// Phone number of the company this partition's data concerns.
    /// </docs>
    [JsonDocumentation(
      "Phone number of the company this partition's data concerns.",
      AvailableSince = "22.0")]
    [ObtaRelbaseColumnName("company_phone")]
    [JsonProperty("CompanyPhone")]
    [JsonPropertyName("CompanyPhone")]
    public string? CompanyPhone { get; set; }

    /// <docs>
    /// Email address of the company this partition's data concerns.
    /// </docs>
    [JsonDocumentation(
      "Email address of the company this partition's data concerns.",
      AvailableSince = "22.0")]
    [ObtaRelbaseColumnName("company_email_address")]
    [JsonProperty("CompanyEmailAddress")]
    [JsonPropertyName("CompanyEmailAddress")]
    public string? CompanyEmailAddress { get; set; }

    /// <docs>
    /// Website of the company this partition's data concerns.
    /// </docs>
    [JsonDocumentation(
      "Website of the company this partition's data concerns.",
      Format = "uri",
      AvailableSince = "22.0")]
    [ObtaRelbaseColumnName("company_web_site")]
    [JsonProperty("CompanyWebSite")]
    [JsonPropertyName("CompanyWebSite")]
    public string? CompanyWebSite { get; set; }

    /// <docs>
    /// Twitter/X account of the company this partition's data concerns.
    /// </docs>
    [JsonDocumentation(
      "Twitter/X account of the company this partition's data concerns.",
      AvailableSince = "22.0")]
    [ObtaRelbaseColumnName("company_twitter_account")]
    [JsonProperty("CompanyTwitterAccount")]
    [JsonPropertyName("CompanyTwitterAccount")]
    public string? CompanyTwitterAccount { get; set; }

    /// <docs>
    /// Chamber of Commerce number of the company this partition's data concerns.
    /// </docs>
    [JsonDocumentation(
      "Chamber of Commerce number of the company this partition's data concerns.",
      AvailableSince = "22.0")]
    [ObtaRelbaseColumnName("company_coc_number")]
    [JsonProperty("CompanyCocNumber")]
    [JsonPropertyName("CompanyCocNumber")]
    public string? CompanyCocNumber { get; set; }

    /// <docs>
    /// IBAN of the company this partition's data concerns.
    /// </docs>
    [JsonDocumentation(
      "IBAN of the company this partition's data concerns.",
      AvailableSince = "22.0")]
    [ObtaRelbaseColumnName("company_iban_number")]
    [JsonProperty("CompanyIbanNumber")]
    [JsonPropertyName("CompanyIbanNumber")]
    public string? CompanyIbanNumber { get; set; }

    /// <docs>
    /// Dutch RSIN number of the company this partition's data concerns.
    /// </docs>
    [JsonDocumentation(
      "Dutch RSIN number of the company this partition's data concerns.",
      AvailableSince = "22.0")]
    [ObtaRelbaseColumnName("company_rsin_number")]
    [JsonProperty("CompanyRsinNumber")]
    [JsonPropertyName("CompanyRsinNumber")]
    public string? CompanyRsinNumber { get; set; }

    /// <docs>
    /// VAT number of the company this partition's data concerns.
    /// </docs>
    [JsonDocumentation(
      "VAT number of the company this partition's data concerns.",
      AvailableSince = "22.0")]
    [ObtaRelbaseColumnName("company_vat_number")]
    [JsonProperty("CompanyVatNumber")]
    [JsonPropertyName("CompanyVatNumber")]
    public string? CompanyVatNumber { get; set; }

    /// <docs>
    /// Wage tax number of the company this partition's data concerns.
    /// </docs>
    [JsonDocumentation(
      "Wage tax number of the company this partition's data concerns.",
      AvailableSince = "22.0")]
    [ObtaRelbaseColumnName("company_wage_tax_number")]
    [JsonProperty("CompanyWageTaxNumber")]
    [JsonPropertyName("CompanyWageTaxNumber")]
    public string? CompanyWageTaxNumber { get; set; }

    /// <docs>
    /// Moment this partition was registered.
    /// </docs>
    [JsonDocumentation(
      "Moment this partition was registered.",
      AvailableSince = "22.0")]
    [ObtaRelbaseColumnName("registered")]
    [JsonProperty("DateRegistered")]
    [JsonPropertyName("DateRegistered")]
    public DateTime DateRegistered { get; set; }

    /// <docs>
    /// Moment this partition was last modified.
    /// </docs>
    [JsonDocumentation(
      "Moment this partition was last modified.",
      AvailableSince = "22.0")]
    [ObtaRelbaseColumnName("date_modified")]
    [JsonProperty("LastModified")]
    [JsonPropertyName("LastModified")]
    public DateTime DateLastModified { get; set; }

    /// <docs>
    /// Moment this partition was created.
    /// </docs>
    [JsonDocumentation(
      "Moment this partition was created.",
      AvailableSince = "22.0")]
    [ObtaRelbaseColumnName("date_created")]
    [JsonProperty("DateCreated")]
    [JsonPropertyName("DateCreated")]
    public DateTime DateCreated { get; set; }

    /// <docs>
    /// Display label combining the unique identifier, code
    /// and data container label of this partition.
    /// Not part of the JSON contract; kept for the application's own use.
    /// </docs>
    [JsonDocumentation(
      "Display label combining the unique identifier, code " +
        "and data container label of this partition. " +
        "Not part of the JSON contract; kept for the application's own use.",
      AvailableSince = "22.0")]
    [Newtonsoft.Json.JsonIgnore]
    [System.Text.Json.Serialization.JsonIgnore]
    public string Label
    {
      // Rebuilt on every read and never cached, so it always reflects the current Uid, Code and
      // container fields. Both ignore attributes keep it out of JSON for both serializers. It has
      // no database column attribute either.
      get
      {
        // 128 is only the starting capacity. The builder grows if the parts are longer, so this
        // number caps nothing.
        var localBuilder = new System.Text.StringBuilder(128);
        // Appending a Guid uses its default text form, 36 characters with hyphens. An unset Uid
        // still prints as the all-zero Guid, not as an empty string.
        localBuilder.Append(Uid);
        localBuilder.Append(": ");
        // A null Code appends nothing, so the result then holds two spaces between the colon and
        // the container label. For example, "…3301:  Sales (S01)".
        localBuilder.Append(Code);
        localBuilder.Append(' ');
        // DataContainerLabel never returns null or empty, because it falls back to the container
        // Guid. The label therefore always ends with text. For example, Code "P1" in container
        // "Sales (S01)" gives "<Uid>: P1 Sales (S01)".
        localBuilder.Append(DataContainerLabel);
        return localBuilder.ToString();
      }
    }

    /// <docs>
    /// Full name of the .NET type of this object,
    /// Draritix.Cloud.Shared.Models.DataContainerPartitionModel,
    /// which tells a reader what shape the JSON has.
    /// </docs>
    [JsonDocumentation(
      "Full name of the .NET type of this object, " +
        "Draritix.Cloud.Shared.Models.DataContainerPartitionModel, " +
        "which tells a reader what shape the JSON has.",
      Example = "Draritix.Cloud.Shared.Models.DataContainerPartitionModel",
      AvailableSince = "24.0")]
    [JsonProperty("MetadataType")]
    [JsonPropertyName("MetadataType")]
    public string MetadataType { get; } = typeof(DataContainerPartitionModel).FullName;
  }
}
