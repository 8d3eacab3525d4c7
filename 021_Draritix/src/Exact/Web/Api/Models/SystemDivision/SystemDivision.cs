using Draritix.Basics;

using Newtonsoft.Json;

using System;
using System.Collections.Generic;
using System.Text.Json.Serialization;

namespace Exact.Web.Api.Models.SystemDivision
{
    /// <summary>
    /// One division as returned by the service. Every mapped property carries a Newtonsoft
    /// attribute and a System.Text.Json attribute with the same key, so both serializers read the
    /// same JSON. Changing one name without the other makes the two disagree.
    /// </summary>
    public class Row
    {
        [JsonProperty(PropertyName = "__metadata")]
        [JsonPropertyName("__metadata")]
        public Metadata Metadata { get; set; }

        /// <summary>
        /// Backing field for Code. Assign it only through the Code setter so that CodeAsString
        /// stays in step.
        /// </summary>
        int code;
        /// <summary>
        /// Is the unique identifier of the division. It is a relational pointer with the property Code.
        /// </summary>
        [JsonProperty(PropertyName = "Code")]
        [JsonPropertyName("Code")]
        public int Code
        {
            get { return code; }
            set
            {
                code = value;
                // The text form is refreshed on every set. If the JSON has no Code key the setter
                // never runs, so Code stays 0 and CodeAsString stays null rather than "0".
                CodeAsString = code.ToString();
            }
        }

        /// <summary>
        /// Is the division code as text.
        /// </summary>
        [Newtonsoft.Json.JsonIgnore]
        [System.Text.Json.Serialization.JsonIgnore]
        public string CodeAsString { get; private set; }

        /// <summary>
        /// Is the address line 1 of the division.
        /// </summary>
        [JsonProperty(PropertyName = "AddressLine1")]
        [JsonPropertyName("AddressLine1")]
        public string AddressLine1 { get; set; }

        /// <summary>
        /// Is the address line 2 of the division.
        /// </summary>
        [JsonProperty(PropertyName = "AddressLine2")]
        [JsonPropertyName("AddressLine2")]
        public string AddressLine2 { get; set; }

        /// <summary>
        /// Is the address line 3 of the division.
        /// </summary>
        [JsonProperty(PropertyName = "AddressLine3")]
        [JsonPropertyName("AddressLine3")]
        public string AddressLine3 { get; set; }

        /// <summary>
        /// Defines the business code of the division.
        /// </summary>
        [JsonProperty(PropertyName = "BusinessTypeCode")]
        [JsonPropertyName("BusinessTypeCode")]
        public string BusinessTypeCode { get; set; }

        /// <summary>
        /// Defines the business description of the division.
        /// </summary>
        [JsonProperty(PropertyName = "BusinessTypeDescription")]
        [JsonPropertyName("BusinessTypeDescription")]
        public string BusinessTypeDescription { get; set; }

        /// <summary>
        /// Is the chamber of commerce number of the division.
        /// </summary>
        [JsonProperty(PropertyName = "ChamberOfCommerceNumber")]
        [JsonPropertyName("ChamberOfCommerceNumber")]
        public string ChamberOfCommerceNumber { get; set; }

        /// <summary>
        /// Is the port of registration of the division (also called the chamberofcommerceestablishment).
        /// </summary>
        [JsonProperty(PropertyName = "ChamberOfCommerceEstablishment")]
        [JsonPropertyName("ChamberOfCommerceEstablishment")]
        public string ChamberOfCommerceEstablishment { get; set; }

        [JsonProperty(PropertyName = "City")]
        [JsonPropertyName("City")]
        public string City { get; set; }

        /// <summary>
        /// Is the company size code of the division.
        /// </summary>
        [JsonProperty(PropertyName = "CompanySizeCode")]
        [JsonPropertyName("CompanySizeCode")]
        public string CompanySizeCode { get; set; }

        /// <summary>
        /// Is the company size of the division.
        /// </summary>
        [JsonProperty(PropertyName = "CompanySizeDescription")]
        [JsonPropertyName("CompanySizeDescription")]
        public string CompanySizeDescription { get; set; }

        [JsonProperty(PropertyName = "Country")]
        [JsonPropertyName("Country")]
        public string Country { get; set; }

        /// <summary>
        /// Is the date on which the administration is created.
        /// </summary>
        [JsonProperty(PropertyName = "Created")]
        [JsonPropertyName("Created")]
        public DateTime Created { get; set; }

        /// <summary>
        /// The JSON key "Creator" maps to CreatorId. It is null when the key is absent or null.
        /// </summary>
        [JsonProperty(PropertyName = "Creator")]
        [JsonPropertyName("Creator")]
        public Guid? CreatorId { get; set; }

        [JsonProperty(PropertyName = "CreatorFullName")]
        [JsonPropertyName("CreatorFullName")]
        public string CreatorFullName { get; set; }

        /// <summary>
        /// Is the default currency of the division.
        /// </summary>
        [JsonProperty(PropertyName = "Currency")]
        [JsonPropertyName("Currency")]
        public string Currency { get; set; }

        /// <summary>
        /// Defines whether the division is the current working environment of the API user.
        /// </summary>
        [JsonProperty(PropertyName = "Current")]
        [JsonPropertyName("Current")]
        public bool Current { get; set; }

        /// <summary>
        /// Is the customer of the master company.
        /// </summary>
        [JsonProperty(PropertyName = "Customer")]
        [JsonPropertyName("Customer")]
        public Guid? CustomerId { get; set; }

        string customerCode;
        /// <summary>
        /// Is the customer code of the master company.
        /// </summary>
        [JsonProperty(PropertyName = "CustomerCode")]
        [JsonPropertyName("CustomerCode")]
        public string CustomerCode
        {
            get { return customerCode; }
            // Trimmed on every assignment, so a padded code from the service is stored without its
            // spaces. Null stays null.
            set { customerCode = value?.Trim(); }

        }

        /// <summary>
        /// Combines HID, Description and Code.
        /// </summary>
        [Newtonsoft.Json.JsonIgnore]
        [System.Text.Json.Serialization.JsonIgnore]
        public string Label
        {
            // Built on each read. For example, HID 12, Description "Shop" and Code 3 give "12 -
            // Shop (3)". A null Description gives "12 -  (3)".
            get { return $"{HID} - {Description} ({Code})"; }
        }

        /// <summary>
        /// Are the customer name of the master company.
        /// </summary>
        [JsonProperty(PropertyName = "CustomerName")]
        [JsonPropertyName("CustomerName")]
        public string CustomerName { get; set; }

        /// <summary>
        /// The Customer* fields below are ignored by both serializers. They are never filled from
        /// the API JSON and never written out, so they stay null until code sets them.
        /// </summary>
        [Newtonsoft.Json.JsonIgnore]
        [System.Text.Json.Serialization.JsonIgnore]
        public string CustomerBusinessTypeCode { get; set; }
        [Newtonsoft.Json.JsonIgnore]
        [System.Text.Json.Serialization.JsonIgnore]
        public string CustomerBusinessTypeDescription { get; set; }
        [Newtonsoft.Json.JsonIgnore]
        [System.Text.Json.Serialization.JsonIgnore]
        public string CustomerChamberOfCommerceNumber { get; set; }
        [Newtonsoft.Json.JsonIgnore]
        [System.Text.Json.Serialization.JsonIgnore]
        public string CustomerCity { get; set; }
        [Newtonsoft.Json.JsonIgnore]
        [System.Text.Json.Serialization.JsonIgnore]
        public string CustomerSbiCode { get; set; }
        [Newtonsoft.Json.JsonIgnore]
        [System.Text.Json.Serialization.JsonIgnore]
        public string CustomerSbiDescription { get; set; }
        [Newtonsoft.Json.JsonIgnore]
        [System.Text.Json.Serialization.JsonIgnore]
        public string CustomerPostcode { get; set; }
        [Newtonsoft.Json.JsonIgnore]
        [System.Text.Json.Serialization.JsonIgnore]
        public string CustomerRsinNumber { get; set; }
        [Newtonsoft.Json.JsonIgnore]
        [System.Text.Json.Serialization.JsonIgnore]
        public string CustomerSiretNumber { get; set; }
        [Newtonsoft.Json.JsonIgnore]
        [System.Text.Json.Serialization.JsonIgnore]
        public string CustomerState { get; set; }
        [Newtonsoft.Json.JsonIgnore]
        [System.Text.Json.Serialization.JsonIgnore]
        public string CustomerVatNumber { get; set; }
        [Newtonsoft.Json.JsonIgnore]
        [System.Text.Json.Serialization.JsonIgnore]
        public string CustomerPhone { get; set; }
        [Newtonsoft.Json.JsonIgnore]
        [System.Text.Json.Serialization.JsonIgnore]
        public string CustomerEmail { get; set; }
        [Newtonsoft.Json.JsonIgnore]
        [System.Text.Json.Serialization.JsonIgnore]
        public string CustomerCountry { get; set; }
        [Newtonsoft.Json.JsonIgnore]
        [System.Text.Json.Serialization.JsonIgnore]
        public string CustomerCurrency { get; set; }
        [Newtonsoft.Json.JsonIgnore]
        [System.Text.Json.Serialization.JsonIgnore]
        public string CustomerWebsite { get; set; }
        [Newtonsoft.Json.JsonIgnore]
        [System.Text.Json.Serialization.JsonIgnore]
        public string CustomerAddressLine1 { get; set; }
        [Newtonsoft.Json.JsonIgnore]
        [System.Text.Json.Serialization.JsonIgnore]
        public string CustomerAddressLine2 { get; set; }
        [Newtonsoft.Json.JsonIgnore]
        [System.Text.Json.Serialization.JsonIgnore]
        public string CustomerAddressLine3 { get; set; }

        [JsonProperty(PropertyName = "DatevAccountantNumber")]
        [JsonPropertyName("DatevAccountantNumber")]
        public string DatevAccountantNumber { get; set; }

        [JsonProperty(PropertyName = "DatevClientNumber")]
        [JsonPropertyName("DatevClientNumber")]
        public string DatevClientNumber { get; set; }

        /// <summary>
        /// Is the description of the division.
        /// Corresponds to "Company name" in the user interface.
        /// </summary>
        [JsonProperty(PropertyName = "Description")]
        [JsonPropertyName("Description")]
        public string Description { get; set; }

        /// <summary>
        /// Internal, so other code in this assembly can compare against the tag of a division that
        /// has neither date.
        /// </summary>
        internal const string DIVISION_TIMESTAMP_NEVER_MOVED = "never-moved";
        const string DIVISION_TIMESTAMP_MOVE_PREFIX          = "move-";
        const string DIVISION_TIMESTAMP_HR_UNLINK_PREFIX     = "hr-";
        /// <summary>
        /// Fourteen digits, from year down to second. Two events in the same second give the same
        /// tag.
        /// </summary>
        const string DIVISION_TIMESTAMP_DT_FORMAT            = "yyyyMMddHHmmss";

        /// <summary>
        /// Move date.
        /// </summary>
        [JsonProperty(PropertyName = "DivisionMoveDate")]
        [JsonPropertyName("DivisionMoveDate")]
        public DateTime? DivisionMoveDate { get; set; }

        /// <summary>
        /// Link/unlink to HR move date.
        /// </summary>
        [JsonProperty(PropertyName = "DivisionHRLinkUnlinkDate")]
        [JsonPropertyName("DivisionHRLinkUnlinkDate")]
        public DateTime? DivisionHRLinkUnlinkDate { get; set; }

        /// <summary>
        /// Builds a tag that changes whenever the division is moved or linked or unlinked to HR.
        /// The tag is the prefix, then the most recent event as "move-" or "hr-" with its date
        /// formatted as yyyyMMddHHmmss, or "never-moved" when neither date is set. For example,
        /// prefix "p-" with only a move date gives "p-move-" followed by 14 digits.
        /// </summary>
        public string GetMoveTimestampEnvironment
        (
            GlobalState         owner,
            ExecutionOptions    executionOptions,
            string              moveTimestampEnvironmentPrefix
        )
        {
            DateTime? hrDateDt   = DivisionHRLinkUnlinkDate;
            DateTime? moveDateDt = DivisionMoveDate;

            // Without an HR date, the tag depends on the move date alone.
            if (!hrDateDt.HasValue)
            {
                return moveDateDt.HasValue ? moveTimestampEnvironmentPrefix + DIVISION_TIMESTAMP_MOVE_PREFIX      + moveDateDt  .Value.ToString(DIVISION_TIMESTAMP_DT_FORMAT) : moveTimestampEnvironmentPrefix + DIVISION_TIMESTAMP_NEVER_MOVED;
            }

            // Only the HR date is set here, so the tag is always "hr-" with that date.
            if (!moveDateDt.HasValue)
            {
                return moveTimestampEnvironmentPrefix + DIVISION_TIMESTAMP_HR_UNLINK_PREFIX + hrDateDt  .Value.ToString(DIVISION_TIMESTAMP_DT_FORMAT) ;
            }

            // When both dates are set, the later one wins. Because the comparison is strict, a tie
            // goes to the move date.
            if (hrDateDt.Value > moveDateDt.Value)
            {
                return moveTimestampEnvironmentPrefix + DIVISION_TIMESTAMP_HR_UNLINK_PREFIX + hrDateDt  .Value.ToString(DIVISION_TIMESTAMP_DT_FORMAT) ;
            }

            return moveTimestampEnvironmentPrefix + DIVISION_TIMESTAMP_MOVE_PREFIX      + moveDateDt  .Value.ToString(DIVISION_TIMESTAMP_DT_FORMAT) ;
        }

        /// <summary>
        /// Is the primary email address of the administration.
        /// </summary>
        [JsonProperty(PropertyName = "Email")]
        [JsonPropertyName("Email")]
        public string Email { get; set; }

        /// <summary>
        /// Is the fax of the division.
        /// </summary>
        [JsonProperty(PropertyName = "Fax")]
        [JsonPropertyName("Fax")]
        public string Fax { get; set; }

        /// <summary>
        /// Is the human readable identifier. It is a relational pointer with the table divisions.
        /// </summary>
        [JsonProperty(PropertyName = "Hid")]
        [JsonPropertyName("Hid")]
        public long HID { get; set; }

        /// <summary>
        /// Defines whether the division is in use in the dossier.
        /// </summary>
        [JsonProperty(PropertyName = "IsDossierDivision")]
        [JsonPropertyName("IsDossierDivision")]
        public bool? IsDossierDivision { get; set; }
        
        /// <summary>
        /// Defines whether the division is an accountant division.
        /// </summary>
        [JsonProperty(PropertyName = "IsPracticeDivision")]
        [JsonPropertyName("IsPracticeDivision")]
        public bool? IsPracticeDivision { get; set; }
        
        /// <summary>
        /// Defines whether the companies is defined as a 'HR-Link' or not.
        /// </summary>
        [JsonProperty(PropertyName = "IsHRDivision")]
        [JsonPropertyName("IsHRDivision")]
        public bool? IsHRDivision { get; set; }

        /// <summary>
        /// Is the legislation of the division.
        /// </summary>
        [JsonProperty(PropertyName = "Legislation")]
        [JsonPropertyName("Legislation")]
        public string Legislation { get; set; }

        /// <summary>
        /// Is true when this is the primary division.
        /// </summary>
        [JsonProperty(PropertyName = "IsMainDivision")]
        [JsonPropertyName("IsMainDivision")]
        public bool IsMainDivision { get; set; }

        /// <summary>
        /// Defines the date on which the division is changed for the last time. GUID business key. This parameter corresponds to the property Modified in the table Divisions and is inherited.
        /// </summary>
        [JsonProperty(PropertyName = "Modified")]
        [JsonPropertyName("Modified")]
        public DateTime Modified { get; set; }

        /// <summary>
        /// Archive Date.
        /// </summary>
        [JsonProperty(PropertyName = "ArchiveDate")]
        [JsonPropertyName("ArchiveDate")]
        public DateTime? ArchiveDate { get; set; }
        
        [JsonProperty(PropertyName = "Modifier")]
        [JsonPropertyName("Modifier")]
        public Guid? Modifier { get; set; }

        [JsonProperty(PropertyName = "ModifierFullName")]
        [JsonPropertyName("ModifierFullName")]
        public string ModifierFullName { get; set; }

        /// <summary>
        /// Defines the O.B. number of the division.
        /// </summary>
        [JsonProperty(PropertyName = "OBNumber")]
        [JsonPropertyName("OBNumber")]
        public string OBNumber { get; set; }

        /// <summary>
        /// Is the phone number of the division.
        /// </summary>
        [JsonProperty(PropertyName = "Phone")]
        [JsonPropertyName("Phone")]
        public string Phone { get; set; }

        /// <summary>
        /// Is the postcode/zipcode of the division.
        /// </summary>
        [JsonProperty(PropertyName = "Postcode")]
        [JsonPropertyName("Postcode")]
        public string Postcode { get; set; }

        /// <summary>
        /// Is the sector code of the division.
        /// </summary>
        [JsonProperty(PropertyName = "SbiCode")]
        [JsonPropertyName("SbiCode")]
        public string SbiCode { get; set; }

        /// <summary>
        /// Is the industry sector of the division.
        /// </summary>
        [JsonProperty(PropertyName = "SbiDescription")]
        [JsonPropertyName("SbiDescription")]
        public string SbiDescription { get; set; }

        /// <summary>
        /// Is the sector code of the master company.
        /// </summary>
        [JsonProperty(PropertyName = "SectorCode")]
        [JsonPropertyName("SectorCode")]
        public string SectorCode { get; set; }

        /// <summary>
        /// Is the sector description of the master company.
        /// </summary>
        [JsonProperty(PropertyName = "SectorDescription")]
        [JsonPropertyName("SectorDescription")]
        public string SectorDescription { get; set; }

        /// <summary>
        /// Defines the share capital of the division.
        /// </summary>
        [JsonProperty(PropertyName = "ShareCapital")]
        [JsonPropertyName("ShareCapital")]
        public double? ShareCapital { get; set; }

        /// <summary>
        /// Is the Siret number of the division (France).
        /// </summary>
        [JsonProperty(PropertyName = "SiretNumber")]
        [JsonPropertyName("SiretNumber")]
        public string SiretNumber { get; set; }

        [JsonProperty(PropertyName = "RsinNumber")]
        [JsonPropertyName("RsinNumber")]
        public string RsinNumber { get; set; }
        
        /// <summary>
        /// Is the start date of the division.
        /// </summary>
        [JsonProperty(PropertyName = "StartDate")]
        [JsonPropertyName("StartDate")]
        public DateTime StartDate { get; set; }

        /// <summary>
        /// Is the state of the division.
        /// </summary>
        [JsonProperty(PropertyName = "State")]
        [JsonPropertyName("State")]
        public string State { get; set; }
        
        /// <summary>
        /// Defines the status of the division.
        /// </summary>
        [JsonProperty(PropertyName = "Status")]
        [JsonPropertyName("Status")]
        public int Status { get; set; }

        /// <summary>
        /// Is the subsector code of the master company.
        /// </summary>
        [JsonProperty(PropertyName = "SubsectorCode")]
        [JsonPropertyName("SubsectorCode")]
        public string SubsectorCode { get; set; }

        /// <summary>
        /// Is the subsector description of the master company.
        /// </summary>
        [JsonProperty(PropertyName = "SubsectorDescription")]
        [JsonPropertyName("SubsectorDescription")]
        public string SubsectorDescription { get; set; }

        /// <summary>
        /// Is the tax office number of the division.
        /// </summary>
        [JsonProperty(PropertyName = "TaxOfficeNumber")]
        [JsonPropertyName("TaxOfficeNumber")]
        public string TaxOfficeNumber { get; set; }

        /// <summary>
        /// Is the foreign tax reference number of a non-Dutch company. If the legislation is Dutch (254), this parameter should not be specified.
        /// </summary>
        [JsonProperty(PropertyName = "TaxReferenceNumber")]
        [JsonPropertyName("TaxReferenceNumber")]
        public string TaxReferenceNumber { get; set; }

        /// <summary>
        /// "Defines the country specific template code. This codes will defines which demo reports, accounts need to be copies. Company templates can be found on URL for example https://start.exactonline.nl in a explorer. System/Company_templates/Dutch_company_SMB_NL.zip". 
        /// "NL Dutch_company_SMB"
        /// "US US_company"
        /// "FR France_company_template"
        /// "ES Spanish_company"
        /// "BE Belgian_company_template"
        /// "GB UK_company_Template"
        /// "SE Swedish_company_SMB_NER="
        /// "DE Germany_company_SMB"
        /// 
        /// "CH Swiss_company_SMB"
        /// "CL Chile_company_SMB"
        /// "MX Mexico_company_SMB"
        /// "CO Colombia_company_SMB"
        /// "IT Italy_company_SMB".
        /// </summary>
        [JsonProperty(PropertyName = "TemplateCode")]
        [JsonPropertyName("TemplateCode")]
        public string TemplateCode { get; set; }

        /// <summary>
        /// Is the VAT number of the division.
        /// </summary>
        [JsonProperty(PropertyName = "VATNumber")]
        [JsonPropertyName("VATNumber")]
        public string VatNumber { get; set; }

        [JsonProperty(PropertyName = "BlockingStatus")]
        [JsonPropertyName("BlockingStatus")]
        public int BlockingStatus { get; set; }

        /// <summary>
        /// Is the website of the division.
        /// </summary>
        [JsonProperty(PropertyName = "Website")]
        [JsonPropertyName("Website")]
        public string Website { get; set; }

        /// <summary>
        /// Each of the five classification slots is a separate object. A slot is null when the
        /// service omits it or sends null.
        /// </summary>
        [JsonProperty(PropertyName = "Class_01")]
        [JsonPropertyName("Class_01")]
        public DivisionClass Class_01 { get; set; }

        [JsonProperty(PropertyName = "Class_02")]
        [JsonPropertyName("Class_02")]
        public DivisionClass Class_02 { get; set; }

        [JsonProperty(PropertyName = "Class_03")]
        [JsonPropertyName("Class_03")]
        public DivisionClass Class_03 { get; set; }

        [JsonProperty(PropertyName = "Class_04")]
        [JsonPropertyName("Class_04")]
        public DivisionClass Class_04 { get; set; }

        [JsonProperty(PropertyName = "Class_05")]
        [JsonPropertyName("Class_05")]
        public DivisionClass Class_05 { get; set; }

        /// <summary>
        /// Values of this division that may be shared, read afresh on each enumeration. Code always
        /// comes first, even when it is 0. CustomerId follows only when it has a value, then the
        /// strings below in this fixed order.
        /// </summary>
        [Newtonsoft.Json.JsonIgnore]
        [System.Text.Json.Serialization.JsonIgnore]
        public IEnumerable<object> ShareableProperties
        {
            get
            {
                yield return Code;
                if (CustomerId.HasValue)
                {
                    yield return CustomerId.Value;
                }

                // Label is never empty, because it always holds " - " and the parentheses, so it
                // is always yielded.
                List<string> strings =
                    [
                        Label
                        ,AddressLine1
                        ,City
                        ,Postcode
                        ,Country
                        ,ChamberOfCommerceNumber
                        ,CustomerCode
                        ,CustomerName
                        ,Description
                        ,Email
                        ,Phone
                        ,VatNumber
                        ,BusinessTypeCode
                        ,BusinessTypeDescription
                        ,Legislation
                        ,CompanySizeCode
                        ,CompanySizeDescription
                        ,SbiCode
                        ,SbiDescription
                        ,OBNumber
                        ,SectorCode
                        ,SectorDescription
                        ,SubsectorCode
                        ,SubsectorDescription
                        ,TemplateCode
                    ];
                foreach(string s in strings)
                {
                    // Null and empty strings are skipped. Whitespace-only strings are still
                    // yielded.
                    if (!string.IsNullOrEmpty(s))
                    {
                        yield return s;
                    }
                }
            }
        }
    }

    /// <summary>
    /// One response page. NextUrl holds the service's __next value and is null when the response
    /// has none. Rows holds only the rows of this response.
    /// </summary>
    public class Data
    {
        [JsonProperty(PropertyName = "__next")]
        [JsonPropertyName("__next")]
        public string NextUrl { get; set; }

        [JsonProperty(PropertyName = "results")]
        [JsonPropertyName("results")]
        public List<Row> Rows { get; set; }
    }

    /// <summary>
    /// Top-level wrapper: the service nests the payload under "d" and the rows under "results".
    /// </summary>
    public class RootObject
    {
        [JsonProperty(PropertyName = "d")]
        [JsonPropertyName("d")]
        public Data Data { get; set; }
}

    /// <summary>
    /// One classification attached to a division through Class_01 to Class_05.
    /// </summary>
    public class DivisionClass
    {
        [JsonProperty(PropertyName = "__metadata")]
        [JsonPropertyName("__metadata")]
        public Metadata Metadata { get; set; }

        [JsonProperty(PropertyName = "ClassNameCustomer")]
        [JsonPropertyName("ClassNameCustomer")]
        public string ClassNameCustomer { get; set; }

        [JsonProperty(PropertyName = "ClassNameID")]
        [JsonPropertyName("ClassNameID")]
        public Guid? ClassNameID { get; set; }

        [JsonProperty(PropertyName = "ClassNameDescription")]
        [JsonPropertyName("ClassNameDescription")]
        public string ClassNameDescription { get; set; }

        [JsonProperty(PropertyName = "SequenceNr")]
        [JsonPropertyName("SequenceNr")]
        public int? SequenceNr { get; set; }

        [JsonProperty(PropertyName = "Code")]
        [JsonPropertyName("Code")]
        public string Code { get; set; }

        [JsonProperty(PropertyName = "Created")]
        [JsonPropertyName("Created")]
        public DateTime? Created { get; set; }

        [JsonProperty(PropertyName = "Creator")]
        [JsonPropertyName("Creator")]
        public Guid? Creator { get; set; }

        [JsonProperty(PropertyName = "CreatorFullName")]
        [JsonPropertyName("CreatorFullName")]
        public string CreatorFullName { get; set; }

        [JsonProperty(PropertyName = "Description")]
        [JsonPropertyName("Description")]
        public string Description { get; set; }

        [JsonProperty(PropertyName = "DescriptionTermID")]
        [JsonPropertyName("DescriptionTermID")]
        public int? DescriptionTermID { get; set; }

        [JsonProperty(PropertyName = "ID")]
        [JsonPropertyName("ID")]
        public Guid? ID { get; set; }

        DateTime? modified;
        [JsonProperty(PropertyName = "Modified")]
        [JsonPropertyName("Modified")]
        public DateTime? Modified
        {
            get { return modified; }
            // DateTime.MinValue is stored as null, so a default date in the payload reads the same
            // as a missing one.
            set { modified = value == DateTime.MinValue ? null : value; }
        }

        [JsonProperty(PropertyName = "Modifier")]
        [JsonPropertyName("Modifier")]
        public Guid? Modifier { get; set; }

        [JsonProperty(PropertyName = "ModifierFullName")]
        [JsonPropertyName("ModifierFullName")]
        public string ModifierFullName { get; set; }
    }
}
