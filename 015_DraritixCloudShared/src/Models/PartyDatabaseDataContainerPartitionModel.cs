/*
 * Holds one stored partition row of a database data container, ready to be sent as JSON. Its
 * fields fall into four groups: identity keys, the names of the owning data container, database
 * and party carried on the same row, company details prefixed Copy, and compliance-check counters
 * and timestamps with created and modified dates. Attributes on each property bind it to a column
 * and to a JSON name for System.Text.Json. The class holds no logic and checks no values, so any
 * mix of nulls is allowed. MetadataType is the only computed member.
 */
using System;

using Draritix.Basics;
using Draritix.Data;

namespace Draritix.Cloud.Shared.Models;

/// <summary>
/// The model object for a partition of a database data container.
/// </summary>
[JsonDocumentation("Partition of a database data container, with the data replicated from the platform of the data container.", Title = "Party Database Data Container Partition", AvailableSince = "27.0")]
public class PartyDatabaseDataContainerPartitionModel
{
  /// <summary>
  /// Every member pins its JSON name with JsonPropertyName and its column with
  /// ObtaRelbaseColumnName. A C# rename therefore changes neither the JSON contract nor the
  /// column mapping; change both attributes on purpose or not at all.
  /// </summary>
  [JsonDocumentation("ID.", AvailableSince = "27.0")]
  [ObtaRelbaseColumnName("id")]
  [System.Text.Json.Serialization.JsonPropertyName("Id")]
  public long? Id { get; set; }

  /// <summary>
  /// Id and Uid are both nullable, so an instance built in memory before it is stored can have
  /// neither set. Code that looks a partition up must not assume either key is present.
  /// </summary>
  [JsonDocumentation("Unique ID.", AvailableSince = "27.0")]
  [ObtaRelbaseColumnName("uid")]
  [System.Text.Json.Serialization.JsonPropertyName("Uid")]
  public Guid? Uid { get; set; }

  /// <summary>
  /// Seq is a plain nullable long. Nothing in the class keeps it unique or gapless within a data
  /// container, so any ordering by it depends on the values that were stored.
  /// </summary>
  [JsonDocumentation("Sequence number within the data container.", AvailableSince = "27.0")]
  [ObtaRelbaseColumnName("seq")]
  [System.Text.Json.Serialization.JsonPropertyName("Seq")]
  public long? Seq { get; set; }

  /// <summary>
  /// The pcr_, pde_ and pty_ properties repeat the keys and names of the related data container,
  /// database and party on this row. The class does not keep an ID, its UID and its alias or name
  /// in step, so setting one of them leaves the others unchanged.
  /// </summary>
  [JsonDocumentation("ID of the database data container.", AvailableSince = "27.0")]
  [ObtaRelbaseColumnName("pcr_id")]
  [System.Text.Json.Serialization.JsonPropertyName("DataContainerId")]
  public long? DataContainerId { get; set; }

  [JsonDocumentation("Unique ID of the database data container.", AvailableSince = "27.0")]
  [ObtaRelbaseColumnName("pcr_uid")]
  [System.Text.Json.Serialization.JsonPropertyName("DataContainerUid")]
  public Guid? DataContainerUid { get; set; }

  [JsonDocumentation("Alias of the database data container.", AvailableSince = "27.0")]
  [ObtaRelbaseColumnName("pcr_alias")]
  [System.Text.Json.Serialization.JsonPropertyName("DataContainerAlias")]
  public string? DataContainerAlias { get; set; }

  /// <summary>
  /// DatabaseId and DatabaseName come from pde_ columns, a different prefix from the pcr_ data
  /// container fields. Keep that difference when adding columns for either entity.
  /// </summary>
  [JsonDocumentation("Database ID.", AvailableSince = "27.0")]
  [ObtaRelbaseColumnName("pde_id")]
  [System.Text.Json.Serialization.JsonPropertyName("DatabaseId")]
  public long? DatabaseId { get; set; }

  [JsonDocumentation("Database name.", AvailableSince = "27.0")]
  [ObtaRelbaseColumnName("pde_name")]
  [System.Text.Json.Serialization.JsonPropertyName("DatabaseName")]
  public string? DatabaseName { get; set; }

  /// <summary>
  /// PartyId and PartyName follow the same pattern with the pty_ prefix. They are independent
  /// nullable values with no link checked against DataContainerId.
  /// </summary>
  [JsonDocumentation("Party ID.", AvailableSince = "27.0")]
  [ObtaRelbaseColumnName("pty_id")]
  [System.Text.Json.Serialization.JsonPropertyName("PartyId")]
  public long? PartyId { get; set; }

  [JsonDocumentation("Party name.", AvailableSince = "27.0")]
  [ObtaRelbaseColumnName("pty_name")]
  [System.Text.Json.Serialization.JsonPropertyName("PartyName")]
  public string? PartyName { get; set; }

  /// <summary>
  /// Code matches the Code of PartyDatabaseDataContainerPartitionPropertiesModel, which holds the
  /// same platform partition code or the literal "DEFAULT" for its fallback entry.
  /// </summary>
  [JsonDocumentation("Code of the partition on the platform.", AvailableSince = "27.0")]
  [ObtaRelbaseColumnName("code")]
  [System.Text.Json.Serialization.JsonPropertyName("Code")]
  public string? Code { get; set; }

  /// <summary>
  /// Several Copy fields correspond to Company fields of
  /// PartyDatabaseDataContainerPartitionPropertiesModel under different names. CopyDescription
  /// matches Description, CopyPostcode matches CompanyPostalCode, CopyEmail matches
  /// CompanyEmailAddress and CopyWebsite matches CompanyWebSite. Keep these pairs in mind when
  /// mapping between the two.
  /// </summary>
  [JsonDocumentation("Description.", AvailableSince = "27.0")]
  [ObtaRelbaseColumnName("copy_description")]
  [System.Text.Json.Serialization.JsonPropertyName("CopyDescription")]
  public string? CopyDescription { get; set; }

  /// <summary>
  /// The business type, SBI, legislation, tax office, tax reference, template, fax and CoC
  /// establishment fields have no counterpart in the properties model. They cannot be filled from
  /// it.
  /// </summary>
  [JsonDocumentation("Business type code.", AvailableSince = "27.0")]
  [ObtaRelbaseColumnName("copy_business_type_code")]
  [System.Text.Json.Serialization.JsonPropertyName("CopyBusinessTypeCode")]
  public string? CopyBusinessTypeCode { get; set; }

  [JsonDocumentation("Business type description.", AvailableSince = "27.0")]
  [ObtaRelbaseColumnName("copy_business_type_description")]
  [System.Text.Json.Serialization.JsonPropertyName("CopyBusinessTypeDescription")]
  public string? CopyBusinessTypeDescription { get; set; }

  [JsonDocumentation("Chamber of Commerce establishment.", AvailableSince = "27.0")]
  [ObtaRelbaseColumnName("copy_coc_establishment")]
  [System.Text.Json.Serialization.JsonPropertyName("CopyCocEstablishment")]
  public string? CopyCocEstablishment { get; set; }

  [JsonDocumentation("Chamber of Commerce number.", AvailableSince = "27.0")]
  [ObtaRelbaseColumnName("copy_coc_number")]
  [System.Text.Json.Serialization.JsonPropertyName("CopyCocNumber")]
  public string? CopyCocNumber { get; set; }

  /// <summary>
  /// Like every Copy field, CopyCity is a free string with no format or length check here. Any
  /// validation must happen before the value reaches this object.
  /// </summary>
  [JsonDocumentation("City.", AvailableSince = "27.0")]
  [ObtaRelbaseColumnName("copy_city")]
  [System.Text.Json.Serialization.JsonPropertyName("CopyCity")]
  public string? CopyCity { get; set; }

  [JsonDocumentation("Country.", AvailableSince = "27.0")]
  [ObtaRelbaseColumnName("copy_country")]
  [System.Text.Json.Serialization.JsonPropertyName("CopyCountry")]
  public string? CopyCountry { get; set; }

  [JsonDocumentation("Email address.", AvailableSince = "27.0")]
  [ObtaRelbaseColumnName("copy_email")]
  [System.Text.Json.Serialization.JsonPropertyName("CopyEmail")]
  public string? CopyEmail { get; set; }

  [JsonDocumentation("Fax number.", AvailableSince = "27.0")]
  [ObtaRelbaseColumnName("copy_fax")]
  [System.Text.Json.Serialization.JsonPropertyName("CopyFax")]
  public string? CopyFax { get; set; }

  [JsonDocumentation("Legislation.", AvailableSince = "27.0")]
  [ObtaRelbaseColumnName("copy_legislation")]
  [System.Text.Json.Serialization.JsonPropertyName("CopyLegislation")]
  public string? CopyLegislation { get; set; }

  [JsonDocumentation("Phone number.", AvailableSince = "27.0")]
  [ObtaRelbaseColumnName("copy_phone")]
  [System.Text.Json.Serialization.JsonPropertyName("CopyPhone")]
  public string? CopyPhone { get; set; }

  /// <summary>
  /// This property is named Postcode here but PostalCode in the properties model, and the column is
  /// copy_postcode. Search for both spellings when renaming.
  /// </summary>
  [JsonDocumentation("Postcode.", AvailableSince = "27.0")]
  [ObtaRelbaseColumnName("copy_postcode")]
  [System.Text.Json.Serialization.JsonPropertyName("CopyPostcode")]
  public string? CopyPostcode { get; set; }

  [JsonDocumentation("SBI code.", AvailableSince = "27.0")]
  [ObtaRelbaseColumnName("copy_sbi_code")]
  [System.Text.Json.Serialization.JsonPropertyName("CopySbiCode")]
  public string? CopySbiCode { get; set; }

  [JsonDocumentation("SBI description.", AvailableSince = "27.0")]
  [ObtaRelbaseColumnName("copy_sbi_description")]
  [System.Text.Json.Serialization.JsonPropertyName("CopySbiDescription")]
  public string? CopySbiDescription { get; set; }

  [JsonDocumentation("State.", AvailableSince = "27.0")]
  [ObtaRelbaseColumnName("copy_state")]
  [System.Text.Json.Serialization.JsonPropertyName("CopyState")]
  public string? CopyState { get; set; }

  [JsonDocumentation("Tax office number.", AvailableSince = "27.0")]
  [ObtaRelbaseColumnName("copy_tax_office_number")]
  [System.Text.Json.Serialization.JsonPropertyName("CopyTaxOfficeNumber")]
  public string? CopyTaxOfficeNumber { get; set; }

  [JsonDocumentation("Tax reference number.", AvailableSince = "27.0")]
  [ObtaRelbaseColumnName("copy_tax_reference_number")]
  [System.Text.Json.Serialization.JsonPropertyName("CopyTaxReferenceNumber")]
  public string? CopyTaxReferenceNumber { get; set; }

  [JsonDocumentation("Template code.", AvailableSince = "27.0")]
  [ObtaRelbaseColumnName("copy_template_code")]
  [System.Text.Json.Serialization.JsonPropertyName("CopyTemplateCode")]
  public string? CopyTemplateCode { get; set; }

  /// <summary>
  /// CopyVatNumber is stored as given. The class does no normalisation of country prefix or
  /// spacing.
  /// </summary>
  [JsonDocumentation("VAT number.", AvailableSince = "27.0")]
  [ObtaRelbaseColumnName("copy_vat_number")]
  [System.Text.Json.Serialization.JsonPropertyName("CopyVatNumber")]
  public string? CopyVatNumber { get; set; }

  [JsonDocumentation("Website.", AvailableSince = "27.0")]
  [ObtaRelbaseColumnName("copy_website")]
  [System.Text.Json.Serialization.JsonPropertyName("CopyWebsite")]
  public string? CopyWebsite { get; set; }

  [JsonDocumentation("Address line 1.", AvailableSince = "27.0")]
  [ObtaRelbaseColumnName("copy_address_line_1")]
  [System.Text.Json.Serialization.JsonPropertyName("CopyAddressLine1")]
  public string? CopyAddressLine1 { get; set; }

  [JsonDocumentation("Address line 2.", AvailableSince = "27.0")]
  [ObtaRelbaseColumnName("copy_address_line_2")]
  [System.Text.Json.Serialization.JsonPropertyName("CopyAddressLine2")]
  public string? CopyAddressLine2 { get; set; }

  [JsonDocumentation("Address line 3.", AvailableSince = "27.0")]
  [ObtaRelbaseColumnName("copy_address_line_3")]
  [System.Text.Json.Serialization.JsonPropertyName("CopyAddressLine3")]
  public string? CopyAddressLine3 { get; set; }

  /// <summary>
  /// The Utc suffix appears only in the C# and JSON names. The column name is
  /// date_last_compliance_check, and the class does not check DateTime.Kind, so values are UTC only
  /// if whoever sets them makes them so.
  /// </summary>
  [JsonDocumentation("Date of the last compliance check (UTC).", Example = "2022-11-21T15:32:47Z", AvailableSince = "27.0")]
  [ObtaRelbaseColumnName("date_last_compliance_check")]
  [System.Text.Json.Serialization.JsonPropertyName("DateLastComplianceCheckUtc")]
  public DateTime? DateLastComplianceCheckUtc { get; set; }

  /// <summary>
  /// ComplianceCheckOutcome is the only value-type property that is not nullable. A new instance
  /// starts at false, and JSON that omits it also leaves it false. An unchecked partition therefore
  /// reads the same as a failed one unless ComplianceCheckCount or DateLastComplianceCheckUtc is
  /// consulted.
  /// </summary>
  [JsonDocumentation("Outcome of the last compliance check.", AvailableSince = "27.0")]
  [ObtaRelbaseColumnName("compliance_check_outcome")]
  [System.Text.Json.Serialization.JsonPropertyName("ComplianceCheckOutcome")]
  public bool ComplianceCheckOutcome { get; set; }

  /// <summary>
  /// The total, fail and success counts are separate nullable longs. The class does not enforce
  /// that ComplianceCheckCount equals ComplianceFailCount plus ComplianceSuccessCount; for example,
  /// 3, 1 and 1 are accepted together.
  /// </summary>
  [JsonDocumentation("Number of compliance checks.", AvailableSince = "27.0")]
  [ObtaRelbaseColumnName("compliance_check_cnt")]
  [System.Text.Json.Serialization.JsonPropertyName("ComplianceCheckCount")]
  public long? ComplianceCheckCount { get; set; }

  /// <summary>
  /// The first and last fail and success dates are set independently. Nothing here checks that a
  /// first date is not later than the matching last date.
  /// </summary>
  [JsonDocumentation("First time a compliance check failed (UTC).", Example = "2022-11-21T15:32:47Z", AvailableSince = "27.0")]
  [ObtaRelbaseColumnName("date_compliance_first_fail")]
  [System.Text.Json.Serialization.JsonPropertyName("DateComplianceFirstFailUtc")]
  public DateTime? DateComplianceFirstFailUtc { get; set; }

  [JsonDocumentation("First time a compliance check passed (UTC).", Example = "2022-11-21T15:32:47Z", AvailableSince = "27.0")]
  [ObtaRelbaseColumnName("date_compliance_first_success")]
  [System.Text.Json.Serialization.JsonPropertyName("DateComplianceFirstSuccessUtc")]
  public DateTime? DateComplianceFirstSuccessUtc { get; set; }

  [JsonDocumentation("Last time a compliance check failed (UTC).", Example = "2022-11-21T15:32:47Z", AvailableSince = "27.0")]
  [ObtaRelbaseColumnName("date_compliance_last_fail")]
  [System.Text.Json.Serialization.JsonPropertyName("DateComplianceLastFailUtc")]
  public DateTime? DateComplianceLastFailUtc { get; set; }

  [JsonDocumentation("Last time a compliance check passed (UTC).", Example = "2022-11-21T15:32:47Z", AvailableSince = "27.0")]
  [ObtaRelbaseColumnName("date_compliance_last_success")]
  [System.Text.Json.Serialization.JsonPropertyName("DateComplianceLastSuccessUtc")]
  public DateTime? DateComplianceLastSuccessUtc { get; set; }

  [JsonDocumentation("Number of failed compliance checks.", AvailableSince = "27.0")]
  [ObtaRelbaseColumnName("compliance_fail_cnt")]
  [System.Text.Json.Serialization.JsonPropertyName("ComplianceFailCount")]
  public long? ComplianceFailCount { get; set; }

  [JsonDocumentation("Number of successful compliance checks.", AvailableSince = "27.0")]
  [ObtaRelbaseColumnName("compliance_success_cnt")]
  [System.Text.Json.Serialization.JsonPropertyName("ComplianceSuccessCount")]
  public long? ComplianceSuccessCount { get; set; }

  /// <summary>
  /// The message is a free string. Its column name uses the msg abbreviation while the JSON name
  /// spells out Message.
  /// </summary>
  [JsonDocumentation("Message of the last compliance check.", AvailableSince = "27.0")]
  [ObtaRelbaseColumnName("compliance_check_msg")]
  [System.Text.Json.Serialization.JsonPropertyName("ComplianceCheckMessage")]
  public string? ComplianceCheckMessage { get; set; }

  /// <summary>
  /// DateCreatedUtc and DateModifiedUtc map to date_created and date_modified. As with the
  /// compliance dates, the UTC meaning exists only in the property names.
  /// </summary>
  [JsonDocumentation("Date the partition was created (UTC).", Example = "2022-11-21T15:32:47Z", AvailableSince = "27.0")]
  [ObtaRelbaseColumnName("date_created")]
  [System.Text.Json.Serialization.JsonPropertyName("DateCreatedUtc")]
  public DateTime? DateCreatedUtc { get; set; }

  [JsonDocumentation("Date the partition was last modified (UTC).", Example = "2022-11-21T15:32:47Z", AvailableSince = "27.0")]
  [ObtaRelbaseColumnName("date_modified")]
  [System.Text.Json.Serialization.JsonPropertyName("DateModifiedUtc")]
  public DateTime? DateModifiedUtc { get; set; }

  /// <summary>
  /// MetadataType has a getter only and no column attribute, so it is written to JSON but ignored
  /// when JSON is read back. Its value comes from typeof(...).FullName, so renaming the class or
  /// its namespace changes the serialized text even though the JSON property name is pinned.
  /// </summary>
  [JsonDocumentation($"Full name of the .NET type of this object, Draritix.Cloud.Shared.Models.{nameof(PartyDatabaseDataContainerPartitionModel)}, which tells a reader what shape the JSON has.", Example = $"Draritix.Cloud.Shared.Models.{nameof(PartyDatabaseDataContainerPartitionModel)}", AvailableSince = "27.0")]
  [System.Text.Json.Serialization.JsonPropertyName("MetadataType")]
  public string? MetadataType => typeof(PartyDatabaseDataContainerPartitionModel).FullName;
}
