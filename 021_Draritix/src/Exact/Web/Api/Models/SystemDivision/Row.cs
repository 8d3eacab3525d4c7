/*
 * Maps one division record from JSON, using both Newtonsoft and System.Text.Json attributes, and
 * adds derived values on top of the mapped fields. The Code setter keeps a string copy in step,
 * CustomerCode trims its input, and Label combines HID, Description and Code for display. A group
 * of Customer-prefixed properties is excluded from JSON and stays null unless code assigns it.
 * GetMoveTimestampEnvironment turns the newer of the move date and the HR link or unlink date into
 * a tagged string. ShareableProperties lists Code, the customer id and the non-empty text fields
 * in a fixed order.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Text.Json.Serialization;
using Draritix.Basics;


namespace Exact.Web.Api.Models.SystemDivision
{
    public class Row
    {
        [JsonProperty(PropertyName = "__metadata")]
        [JsonPropertyName("__metadata")]
        public Metadata Metadata { get; set; }
        
        /// <summary>
        /// Backing field for Code; only the Code setter writes it, which keeps CodeAsString in
        /// step.
        /// </summary>
        private int code;
        [JsonProperty(PropertyName = "Code")]
        [JsonPropertyName("Code")]
        public int Code {
            get {
                return this.code;
            }
            // Every assignment, including the one the deserializer makes, refreshes CodeAsString,
            // so Code 7 makes it "7". Before any assignment CodeAsString is null, not "0", because
            // the field's default of 0 never passes through this setter.
            set {
                this.code = value;
                this.CodeAsString = this.code.ToString();
            }
        }

        /// <summary>
        /// The private setter means only the Code setter changes it, and both serializers ignore
        /// it.
        /// </summary>
        [Newtonsoft.Json.JsonIgnore]
        [System.Text.Json.Serialization.JsonIgnore]
        public string CodeAsString { get; private set; }
        
        [JsonProperty(PropertyName = "AddressLine1")]
        [JsonPropertyName("AddressLine1")]
        public string AddressLine1 { get; set; }
        
        [JsonProperty(PropertyName = "AddressLine2")]
        [JsonPropertyName("AddressLine2")]
        public string AddressLine2 { get; set; }
        
        [JsonProperty(PropertyName = "AddressLine3")]
        [JsonPropertyName("AddressLine3")]
        public string AddressLine3 { get; set; }
        
        [JsonProperty(PropertyName = "BusinessTypeCode")]
        [JsonPropertyName("BusinessTypeCode")]
        public string BusinessTypeCode { get; set; }
        
        [JsonProperty(PropertyName = "BusinessTypeDescription")]
        [JsonPropertyName("BusinessTypeDescription")]
        public string BusinessTypeDescription { get; set; }
        
        [JsonProperty(PropertyName = "ChamberOfCommerceNumber")]
        [JsonPropertyName("ChamberOfCommerceNumber")]
        public string ChamberOfCommerceNumber { get; set; }
        
        [JsonProperty(PropertyName = "ChamberOfCommerceEstablishment")]
        [JsonPropertyName("ChamberOfCommerceEstablishment")]
        public string ChamberOfCommerceEstablishment { get; set; }
        
        [JsonProperty(PropertyName = "City")]
        [JsonPropertyName("City")]
        public string City { get; set; }
        
        [JsonProperty(PropertyName = "CompanySizeCode")]
        [JsonPropertyName("CompanySizeCode")]
        public string CompanySizeCode { get; set; }
        
        [JsonProperty(PropertyName = "CompanySizeDescription")]
        [JsonPropertyName("CompanySizeDescription")]
        public string CompanySizeDescription { get; set; }
        
        [JsonProperty(PropertyName = "Country")]
        [JsonPropertyName("Country")]
        public string Country { get; set; }
        
        [JsonProperty(PropertyName = "Created")]
        [JsonPropertyName("Created")]
        public DateTime Created { get; set; }
        
        /// <summary>
        /// The JSON key "Creator" maps to CreatorId. It is nullable, so a missing or null value
        /// gives null rather than Guid.Empty.
        /// </summary>
        [JsonProperty(PropertyName = "Creator")]
        [JsonPropertyName("Creator")]
        public Guid? CreatorId { get; set; }
        
        [JsonProperty(PropertyName = "CreatorFullName")]
        [JsonPropertyName("CreatorFullName")]
        public string CreatorFullName { get; set; }
        
        [JsonProperty(PropertyName = "Currency")]
        [JsonPropertyName("Currency")]
        public string Currency { get; set; }
        
        [JsonProperty(PropertyName = "Current")]
        [JsonPropertyName("Current")]
        public bool Current { get; set; }
        
        /// <summary>
        /// The JSON key "Customer" maps to CustomerId; ShareableProperties yields it only when it
        /// has a value.
        /// </summary>
        [JsonProperty(PropertyName = "Customer")]
        [JsonPropertyName("Customer")]
        public Guid? CustomerId { get; set; }

		/// <summary>
		/// Backing field holding the trimmed form of CustomerCode.
		/// </summary>
		private string customerCode;
        [JsonProperty(PropertyName = "CustomerCode")]
        [JsonPropertyName("CustomerCode")]
        public string CustomerCode
		{
			get
			{
				return customerCode;
			}
			// Trims leading and trailing white space on every assignment, JSON included, so "  C01
			// " is stored as "C01". The ?. operator lets null stay null. An all-space code becomes
			// the empty string, which ShareableProperties then skips.
			set
			{
			   this.customerCode = value?.Trim();
			}
		}
        
        /// <summary>
        /// Computed on each read and not serialized. HID 12, Description "Main" and Code 100 give
        /// "12 - Main (100)". A null Description leaves two spaces between the dash and the opening
        /// parenthesis.
        /// </summary>
        [Newtonsoft.Json.JsonIgnore]
        [System.Text.Json.Serialization.JsonIgnore]
        public string Label {
            get {
                return $"{this.HID} - {this.Description} ({this.Code})";
            }
        }
        
        [JsonProperty(PropertyName = "CustomerName")]
        [JsonPropertyName("CustomerName")]
        public string CustomerName { get; set; }
        
        /// <summary>
        /// This property and the Customer-prefixed ones after it are ignored by both serializers,
        /// so JSON never fills them and they stay null until code assigns them.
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
        
        [JsonProperty(PropertyName = "Description")]
        [JsonPropertyName("Description")]
        public string Description { get; set; }
        
        /// <summary>
        /// Nullable; a null value takes this date out of the choice made in
        /// GetMoveTimestampEnvironment.
        /// </summary>
        [JsonProperty(PropertyName = "DivisionMoveDate")]
        [JsonPropertyName("DivisionMoveDate")]
        public DateTime? DivisionMoveDate { get; set; }

        
        /// <summary>
        /// Nullable; GetMoveTimestampEnvironment uses it over DivisionMoveDate only when it is
        /// strictly later.
        /// </summary>
        [JsonProperty(PropertyName = "DivisionHRLinkUnlinkDate")]
        [JsonPropertyName("DivisionHRLinkUnlinkDate")]
        public DateTime? DivisionHRLinkUnlinkDate { get; set; }
        
        /// <summary>
        /// The suffix used when neither date is set. It is internal rather than private, so it is
        /// visible across the assembly, unlike the other three constants.
        /// </summary>
        internal const string DIVISION_TIMESTAMP_NEVER_MOVED = "never-moved";
        
        /// <summary>
        /// This tag and the next one mark which of the two dates the stamp came from.
        /// </summary>
        private const string DIVISION_TIMESTAMP_MOVE_PREFIX = "move-";
        
        private const string DIVISION_TIMESTAMP_HR_UNLINK_PREFIX = "hr-";
        
        /// <summary>
        /// A four-digit year, then two digits each for month, day, 24-hour hour, minute and second.
        /// That makes 14 digits with no separators, so stamps with the same tag sort in time order
        /// as plain strings.
        /// </summary>
        private const string DIVISION_TIMESTAMP_DT_FORMAT = "yyyyMMddHHmmss";
        
        /// <summary>
        /// Returns moveTimestampEnvironmentPrefix followed by a tag and stamp for the more recent
        /// of the two dates. The result is "hr-" plus the HR link or unlink date, "move-" plus the
        /// move date, or "never-moved" when both are null. String concatenation treats a null
        /// prefix as empty.
        /// </summary>
        public string GetMoveTimestampEnvironment(GlobalState owner, ExecutionOptions executionOptions, string moveTimestampEnvironmentPrefix)
        {
            DateTime? divisionHRLinkUnlinkDate = this.DivisionHRLinkUnlinkDate;
            DateTime? divisionMoveDate = this.DivisionMoveDate;
            
            // The branches below cover all four null combinations of the two dates.
            if (divisionHRLinkUnlinkDate != null)
            {
                DateTime dtHr1 = (DateTime)divisionHRLinkUnlinkDate;
                
                if (divisionMoveDate != null)
                {
                    DateTime dtMove = (DateTime)divisionMoveDate;
                    
                    // The test is strictly greater, so equal dates take the move branch: prefix
                    // "p-" with equal dates gives "p-move-" plus the stamp. DateTime comparison
                    // looks only at ticks and ignores DateTimeKind.
                    if (dtHr1 > dtMove)
                    {
                        return moveTimestampEnvironmentPrefix + DIVISION_TIMESTAMP_HR_UNLINK_PREFIX + dtHr1.ToString(DIVISION_TIMESTAMP_DT_FORMAT);
                    }
                    else
                    {
                        return moveTimestampEnvironmentPrefix + DIVISION_TIMESTAMP_MOVE_PREFIX + dtMove.ToString(DIVISION_TIMESTAMP_DT_FORMAT);
                    }
                }
                else
                {
                    // Only the HR date exists, so it is used whatever its value.
                    return moveTimestampEnvironmentPrefix + DIVISION_TIMESTAMP_HR_UNLINK_PREFIX + dtHr1.ToString(DIVISION_TIMESTAMP_DT_FORMAT);
                }
            }
            else
            {
                if (divisionMoveDate != null)
                {
                    DateTime dtMove = (DateTime)divisionMoveDate;
                    
                    return moveTimestampEnvironmentPrefix + DIVISION_TIMESTAMP_MOVE_PREFIX + dtMove.ToString(DIVISION_TIMESTAMP_DT_FORMAT);
                }
                else
                {
                    // Neither date is set, so no time stamp is appended.
                    return moveTimestampEnvironmentPrefix + DIVISION_TIMESTAMP_NEVER_MOVED;
                }
            }
        }
        
        [JsonProperty(PropertyName = "Email")]
        [JsonPropertyName("Email")]
        public string Email { get; set; }
        
        [JsonProperty(PropertyName = "Fax")]
        [JsonPropertyName("Fax")]
        public string Fax { get; set; }
        
        /// <summary>
        /// The JSON key "Hid" maps to HID, a long that Label prints first.
        /// </summary>
        [JsonProperty(PropertyName = "Hid")]
        [JsonPropertyName("Hid")]
        public long HID { get; set; }
        
        [JsonProperty(PropertyName = "IsDossierDivision")]
        [JsonPropertyName("IsDossierDivision")]
        public bool? IsDossierDivision { get; set; }
        
        [JsonProperty(PropertyName = "IsPracticeDivision")]
        [JsonPropertyName("IsPracticeDivision")]
        public bool? IsPracticeDivision { get; set; }
        
        [JsonProperty(PropertyName = "IsHRDivision")]
        [JsonPropertyName("IsHRDivision")]
        public bool? IsHRDivision { get; set; }
        
        [JsonProperty(PropertyName = "Legislation")]
        [JsonPropertyName("Legislation")]
        public string Legislation { get; set; }
        
        /// <summary>
        /// Non-nullable, unlike the other Is flags, so a missing key reads as false.
        /// </summary>
        [JsonProperty(PropertyName = "IsMainDivision")]
        [JsonPropertyName("IsMainDivision")]
        public bool IsMainDivision { get; set; }
        
        [JsonProperty(PropertyName = "Modified")]
        [JsonPropertyName("Modified")]
        public DateTime Modified { get; set; }
        
        [JsonProperty(PropertyName = "ArchiveDate")]
        [JsonPropertyName("ArchiveDate")]
        public DateTime? ArchiveDate { get; set; }
        
        [JsonProperty(PropertyName = "Modifier")]
        [JsonPropertyName("Modifier")]
        public Guid? Modifier { get; set; }
        
        [JsonProperty(PropertyName = "ModifierFullName")]
        [JsonPropertyName("ModifierFullName")]
        public string ModifierFullName { get; set; }
        
        [JsonProperty(PropertyName = "OBNumber")]
        [JsonPropertyName("OBNumber")]
        public string OBNumber { get; set; }
        
        [JsonProperty(PropertyName = "Phone")]
        [JsonPropertyName("Phone")]
        public string Phone { get; set; }
        
        [JsonProperty(PropertyName = "Postcode")]
        [JsonPropertyName("Postcode")]
        public string Postcode { get; set; }
        
        [JsonProperty(PropertyName = "SbiCode")]
        [JsonPropertyName("SbiCode")]
        public string SbiCode { get; set; }
        
        [JsonProperty(PropertyName = "SbiDescription")]
        [JsonPropertyName("SbiDescription")]
        public string SbiDescription { get; set; }
        
        [JsonProperty(PropertyName = "SectorCode")]
        [JsonPropertyName("SectorCode")]
        public string SectorCode { get; set; }
        
        [JsonProperty(PropertyName = "SectorDescription")]
        [JsonPropertyName("SectorDescription")]
        public string SectorDescription { get; set; }
        
        [JsonProperty(PropertyName = "ShareCapital")]
        [JsonPropertyName("ShareCapital")]
        public double? ShareCapital { get; set; }
        
        [JsonProperty(PropertyName = "SiretNumber")]
        [JsonPropertyName("SiretNumber")]
        public string SiretNumber { get; set; }
        
        [JsonProperty("RsinNumber")]
        [JsonPropertyName("RsinNumber")]
        public string RsinNumber { get; set; }
        
        [JsonProperty(PropertyName = "StartDate")]
        [JsonPropertyName("StartDate")]
        public DateTime StartDate { get; set; }
        
        [JsonProperty(PropertyName = "State")]
        [JsonPropertyName("State")]
        public string State { get; set; }
        
        [JsonProperty(PropertyName = "Status")]
        [JsonPropertyName("Status")]
        public int Status { get; set; }
        
        [JsonProperty(PropertyName = "SubsectorCode")]
        [JsonPropertyName("SubsectorCode")]
        public string SubsectorCode { get; set; }
        
        [JsonProperty(PropertyName = "SubsectorDescription")]
        [JsonPropertyName("SubsectorDescription")]
        public string SubsectorDescription { get; set; }
        
        [JsonProperty(PropertyName = "TaxOfficeNumber")]
        [JsonPropertyName("TaxOfficeNumber")]
        public string TaxOfficeNumber { get; set; }
        
        [JsonProperty(PropertyName = "TaxReferenceNumber")]
        [JsonPropertyName("TaxReferenceNumber")]
        public string TaxReferenceNumber { get; set; }
        
        [JsonProperty(PropertyName = "TemplateCode")]
        [JsonPropertyName("TemplateCode")]
        public string TemplateCode { get; set; }
        
        /// <summary>
        /// The JSON key "VATNumber" maps to the property VatNumber.
        /// </summary>
        [JsonProperty(PropertyName = "VATNumber")]
        [JsonPropertyName("VATNumber")]
        public string VatNumber { get; set; }
        
        [JsonProperty(PropertyName = "BlockingStatus")]
        [JsonPropertyName("BlockingStatus")]
        public int BlockingStatus { get; set; }
        
        [JsonProperty(PropertyName = "Website")]
        [JsonPropertyName("Website")]
        public string Website { get; set; }
        
        /// <summary>
        /// Class_01 to Class_05 share the DivisionClass type and differ only in their JSON keys.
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
        /// An iterator that reads the current values again on each enumeration instead of caching
        /// them; both serializers ignore it.
        /// </summary>
        [Newtonsoft.Json.JsonIgnore]
        [System.Text.Json.Serialization.JsonIgnore]
        public IEnumerable<object> ShareableProperties
        {
            get
            {
                // Code always comes first as a boxed int, even when it is 0.
                yield return Code;
                // A null customer adds nothing here.
                if (CustomerId.HasValue)
                {
                    yield return CustomerId;
                }

                // The strings follow in this fixed order. Null or empty ones are skipped, but
                // strings of white space are kept. Label is never empty, because its format always
                // adds " - ", so it is always the second or third item.
                foreach (string s in new string[]
                {
                    Label,
                    AddressLine1, City, Postcode, Country,
                    ChamberOfCommerceNumber, CustomerCode,
                    CustomerName,  Description,
                    Email, Phone, VatNumber,
                    BusinessTypeCode, BusinessTypeDescription,
                    Legislation,
                    CompanySizeCode, CompanySizeDescription,
                    SbiCode, SbiDescription, OBNumber,
                    SectorCode, SectorDescription,
                    SubsectorCode, SubsectorDescription,
                    TemplateCode
                })
                    if (!string.IsNullOrEmpty(s))
                        yield return s;
            }
        }
    }
}
