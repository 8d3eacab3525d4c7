/*
 * Describes the signed-in user and their customer as returned by the service, readable through
 * either Newtonsoft.Json or System.Text.Json because every mapped property carries both attributes
 * with the same wire name. Setters normalize text while it is deserialized: the two customer codes
 * lose leading whitespace, the division customer name is trimmed at both ends, empty strings
 * become null, and an EmployeeID of Guid.Empty becomes null. The read-only Customer* properties
 * are skipped by both serializers and expose the division customer's details only when the user's
 * own customer code matches the division's code. DecorateException copies these values into an
 * exception's Data dictionary, and Data wraps the list of results.
 */
using System;
using System.Collections.Generic;
using Exact.Web.Api.Json;
using Draritix.Basics;
using Draritix.Data.Providers.Exact;
using Newtonsoft.Json;
#nullable enable
namespace Exact.Web.Api.Models.CurrentMe {

    public class Result
    {
        [JsonProperty(PropertyName = "__metadata")]
        [System.Text.Json.Serialization.JsonPropertyName("__metadata")]
        public Metadata __metadata { get; set; }

        /// <summary>
        /// Nullable, so an absent or null JSON value stays null rather than 0. CurrentDivision
        /// below is a plain int and reads 0 when the field is missing.
        /// </summary>
        [JsonProperty(PropertyName = "AccountingDivision")]
        [System.Text.Json.Serialization.JsonPropertyName("AccountingDivision")]
        public int? AccountingDivision { get; set; }

        [JsonProperty(PropertyName = "DossierDivision")]
        [System.Text.Json.Serialization.JsonPropertyName("DossierDivision")]
        public int? DossierDivision { get; set; }

        [JsonProperty(PropertyName = "CurrentDivision")]
        [System.Text.Json.Serialization.JsonPropertyName("CurrentDivision")]
        public int CurrentDivision { get; set; }

        /// <summary>
        /// Bound to the JSON field DivisionCustomer rather than the property name, so a rename of
        /// the property must keep both attributes.
        /// </summary>
        [JsonProperty(PropertyName = "DivisionCustomer")]
        [System.Text.Json.Serialization.JsonPropertyName("DivisionCustomer")]
        public Guid? DivisionCustomerId { get; set; }

        /// <summary>
        /// Backing field for the normalized code, where null stands for both absent and empty
        /// input.
        /// </summary>
        private string? divisionCustomerCode;

        [JsonProperty(PropertyName = "DivisionCustomerCode")]
        [System.Text.Json.Serialization.JsonPropertyName("DivisionCustomerCode")]
        public string? DivisionCustomerCode
        {
            get
            {
                return divisionCustomerCode;
            }

            set
            {
                // Null and "" both store null. Anything else loses only its leading whitespace, so
                // " 1234 " is kept as "1234 " and "   " becomes "" rather than null.
                if (!string.IsNullOrEmpty(value))
                {
                    divisionCustomerCode = value.TrimStart();
                }
                else
                {
                    divisionCustomerCode = null;
                }
            }
        }

        /// <summary>
        /// Backing field for CustomerCode, normalized by the same rule as DivisionCustomerCode so
        /// the two compare on equal terms in the Customer* getters.
        /// </summary>
        private string? customerCode;
        
        [JsonProperty(PropertyName = "CustomerCode")]
        [System.Text.Json.Serialization.JsonPropertyName("CustomerCode")]
        public string? CustomerCode
        {
            get
            {
                return customerCode;
            }

            set
            {
                // The rule matches DivisionCustomerCode's setter (TrimStart only). The setters
                // must stay alike because CustomerName and its siblings compare the two codes with
                // ordinal string equality, so " 1234" and "1234" match but "1234 " and "1234" do
                // not.
                if (!string.IsNullOrEmpty(value))
                {
                    customerCode = value.TrimStart();
                }
                else
                {
                    customerCode = null;
                }
            }
        }

        private string? divisionCustomerName;

        [JsonProperty(PropertyName = "DivisionCustomerName")]
        [System.Text.Json.Serialization.JsonPropertyName("DivisionCustomerName")]
        public string? DivisionCustomerName
        {
            get
            {
                return divisionCustomerName;
            }

            set
            {
                // Unlike the codes, the name is trimmed at both ends, so "  Foo  " becomes "Foo".
                // Whitespace-only input is stored as "", not null.
                if (!string.IsNullOrEmpty(value))
                {
                    divisionCustomerName = value.Trim();
                }
                else
                {
                    divisionCustomerName = null;
                }
            }
        }

        /// <summary>
        /// These flags and the ones below read false when the response omits them.
        /// </summary>
        [JsonProperty(PropertyName = "IsEmployeeSelfServiceUser")]
        [System.Text.Json.Serialization.JsonPropertyName("IsEmployeeSelfServiceUser")]
        public bool IsEmployeeSelfServiceUser { get; set; }

        [JsonProperty(PropertyName = "IsStarterUser")]
        [System.Text.Json.Serialization.JsonPropertyName("IsStarterUser")]
        public bool IsStarterUser { get; set; }

        [JsonProperty(PropertyName = "IsMyFirmLiteUser")]
        [System.Text.Json.Serialization.JsonPropertyName("IsMyFirmLiteUser")]
        public bool IsMyFirmLiteUser { get; set; }

        [JsonProperty(PropertyName = "IsClientUser")]
        [System.Text.Json.Serialization.JsonPropertyName("IsClientUser")]
        public bool IsClientUser { get; set; }

        [JsonProperty(PropertyName = "IsMyFirmPortalUser")]
        [System.Text.Json.Serialization.JsonPropertyName("IsMyFirmPortalUser")]
        public bool IsMyFirmPortalUser { get; set; }

        [JsonProperty(PropertyName = "IsOEIMigrationMandatory")]
        [System.Text.Json.Serialization.JsonPropertyName("IsOEIMigrationMandatory")]
        public bool IsOEIMigrationMandatory { get; set; }

        [JsonProperty(PropertyName = "PackageCode")]
        [System.Text.Json.Serialization.JsonPropertyName("PackageCode")]
        public string? PackageCode { get; set; }

        #region Customer details

        [JsonProperty(PropertyName = "DivisionCustomerSiretNumber")]
        [System.Text.Json.Serialization.JsonPropertyName("DivisionCustomerSiretNumber")]
        public string? DivisionCustomerSiretNumber { get; set; }

        [JsonProperty(PropertyName = "DivisionCustomerVatNumber")]
        [System.Text.Json.Serialization.JsonPropertyName("DivisionCustomerVatNumber")]
        public string? DivisionCustomerVatNumber { get; set; }

        /// <summary>
        /// Returns DivisionCustomerName only when CustomerCode equals DivisionCustomerCode under
        /// case-sensitive ==. For example, "1234" and "1234" yield the name, while "1234" and
        /// "5678" yield null. When both codes are null they count as equal, so the division name is
        /// returned.
        /// </summary>
        [JsonIgnore]
        [System.Text.Json.Serialization.JsonIgnore]
        public string? CustomerName
        {
            get
            {
                return CustomerCode == DivisionCustomerCode ? DivisionCustomerName : null;
            }
        }

        /// <summary>
        /// Uses the same gate as CustomerName and yields DivisionCustomerVatNumber only when the
        /// two codes match.
        /// </summary>
        [JsonIgnore]
        [System.Text.Json.Serialization.JsonIgnore]
        public string? CustomerVatNumber
        {
            get
            {
                return CustomerCode == DivisionCustomerCode ? DivisionCustomerVatNumber : null;
            }
        }

        /// <summary>
        /// Uses the same gate again, here for DivisionCustomerSiretNumber.
        /// </summary>
        [JsonIgnore]
        [System.Text.Json.Serialization.JsonIgnore]
        public string? CustomerSiretNumber
        {
            get
            {
                return CustomerCode == DivisionCustomerCode ? DivisionCustomerSiretNumber : null;
            }
        }

        [JsonIgnore]
        [System.Text.Json.Serialization.JsonIgnore]
        public string? CustomerRsinNumber
        {
            get
            {
                return null;
            }
        }

        /// <summary>
        /// Copies the user and customer identity into ex.Data under keys prefixed
        /// "draritix-eol-user-", so a failure can be traced to the session that raised it. Values
        /// go in as they are, including nulls and the derived CustomerName. Renaming a key changes
        /// what diagnostics find.
        /// </summary>
        public void DecorateException(GlobalState owner, ExecutionOptions executionOptions, Exception ex)
        {
            // CustomerName is the gated value, so it is null here whenever the two codes differ,
            // even if DivisionCustomerName has a value.
            ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-eol-user-customer-code", CustomerCode);
            ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-eol-user-customer-name", CustomerName);
            ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-eol-user-div-customer-code", DivisionCustomerCode);
            ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-eol-user-div-customer-name", DivisionCustomerName);
            ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-eol-user-div-customer-vat-number", DivisionCustomerVatNumber);

            ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-eol-user-email", Email);
            ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-eol-user-first-name", FirstName);
            ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-eol-user-id", UserID);
            ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-eol-user-div-customer", DivisionCustomerId);
            ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-eol-user-employee-id", EmployeeID);
            ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-eol-user-language-code", LanguageCode);
            ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-eol-user-last-name", LastName);
            ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-eol-user-middle-name", MiddleName);
            ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-eol-user-mobile", Mobile);
            ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-eol-user-phone", Phone);
            ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-eol-user-user-name", UserName);
            ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-eol-user-client-user", IsClientUser);
            ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-eol-user-my-firm", IsMyFirmPortalUser);
            ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-eol-user-server-offset", ServerUtcOffset);
            // CurrentDivision is a plain int and contributes 0 when the response lacked it,
            // whereas the accounting and dossier divisions may contribute null.
            ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-eol-user-div-current", CurrentDivision);
            ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-eol-user-div-accounting", AccountingDivision);
            ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-eol-user-div-dossier", DossierDivision);
        }

        #endregion Customer details

        #region Employee details

        /// <summary>
        /// Backing field for EmployeeID. It never holds Guid.Empty, because the setter is its only
        /// writer and maps that value to null.
        /// </summary>
        private Guid? employeeID;

        [JsonProperty(PropertyName = "Email")]
        [System.Text.Json.Serialization.JsonPropertyName("Email")]
        public string? Email { get; set; }

        [JsonProperty(PropertyName = "EmployeeID")]
        [System.Text.Json.Serialization.JsonPropertyName("EmployeeID")]
        public Guid? EmployeeID
        {
            get
            {
                return this.employeeID;
            }

            set
            {
                // A Guid.Empty from the service is stored as null, so callers need only check
                // HasValue. Null input fails the comparison and passes through the else branch
                // unchanged.
                if (value == Guid.Empty)
                {
                    this.employeeID = null;
                }
                else
                {
                    this.employeeID = value;
                }
            }
        }

        [JsonProperty(PropertyName = "FirstName")]
        [System.Text.Json.Serialization.JsonPropertyName("FirstName")]
        public string? FirstName { get; set; }

        [JsonProperty(PropertyName = "FullName")]
        [System.Text.Json.Serialization.JsonPropertyName("FullName")]
        public string? FullName { get; set; }

        [JsonProperty(PropertyName = "Gender")]
        [System.Text.Json.Serialization.JsonPropertyName("Gender")]
        public string? Gender { get; set; }

        [JsonProperty(PropertyName = "Initials")]
        [System.Text.Json.Serialization.JsonPropertyName("Initials")]
        public string? Initials { get; set; }

        [JsonProperty(PropertyName = "Language")]
        [System.Text.Json.Serialization.JsonPropertyName("Language")]
        public string? Language { get; set; }

        [JsonProperty(PropertyName = "LanguageCode")]
        [System.Text.Json.Serialization.JsonPropertyName("LanguageCode")]
        public string? LanguageCode { get; set; }

        [JsonProperty(PropertyName = "LastName")]
        [System.Text.Json.Serialization.JsonPropertyName("LastName")]
        public string? LastName { get; set; }

        /// <summary>
        /// Non-nullable, so it reads 0 when the field is absent.
        /// </summary>
        [JsonProperty(PropertyName = "Legislation")]
        [System.Text.Json.Serialization.JsonPropertyName("Legislation")]
        public long Legislation { get; set; }

        [JsonProperty(PropertyName = "MiddleName")]
        [System.Text.Json.Serialization.JsonPropertyName("MiddleName")]
        public string? MiddleName { get; set; }

        [JsonProperty(PropertyName = "Mobile")]
        [System.Text.Json.Serialization.JsonPropertyName("Mobile")]
        public string? Mobile { get; set; }

        [JsonProperty(PropertyName = "Nationality")]
        [System.Text.Json.Serialization.JsonPropertyName("Nationality")]
        public string? Nationality { get; set; }

        [JsonProperty(PropertyName = "Phone")]
        [System.Text.Json.Serialization.JsonPropertyName("Phone")]
        public string? Phone { get; set; }

        [JsonProperty(PropertyName = "PhoneExtension")]
        [System.Text.Json.Serialization.JsonPropertyName("PhoneExtension")]
        public string? PhoneExtension { get; set; }

        [JsonProperty(PropertyName = "PictureUrl")]
        [System.Text.Json.Serialization.JsonPropertyName("PictureUrl")]
        public string? PictureUrl { get; set; }

        /// <summary>
        /// Non-nullable, so it stays DateTime.MinValue if the response omits it.
        /// </summary>
        [JsonProperty(PropertyName = "ServerTime")]
        [System.Text.Json.Serialization.JsonPropertyName("ServerTime")]
        public DateTime ServerTime { get; set; }

        [JsonProperty(PropertyName = "ServerUtcOffset")]
        [System.Text.Json.Serialization.JsonPropertyName("ServerUtcOffset")]
        public int ServerUtcOffset { get; set; }

        [JsonProperty(PropertyName = "ThumbnailPicture")]
        [System.Text.Json.Serialization.JsonPropertyName("ThumbnailPicture")]
        public string? ThumbnailPicture { get; set; }

        [JsonProperty(PropertyName = "ThumbnailPictureFormat")]
        [System.Text.Json.Serialization.JsonPropertyName("ThumbnailPictureFormat")]
        public string? ThumbnailPictureFormat { get; set; }

        /// <summary>
        /// Non-nullable, so a missing UserID reads as Guid.Empty. EmployeeID, by contrast, turns
        /// that value into null.
        /// </summary>
        [JsonProperty(PropertyName = "UserID")]
        [System.Text.Json.Serialization.JsonPropertyName("UserID")]
        public Guid UserID { get; set; }

        [JsonProperty(PropertyName = "Title")]
        [System.Text.Json.Serialization.JsonPropertyName("Title")]
        public string Title { get; set; }

        [JsonProperty(PropertyName = "UserName")]
        [System.Text.Json.Serialization.JsonPropertyName("UserName")]
        public string? UserName { get; set; }

        #endregion Employee details
    }

    /// <summary>
    /// Holds the array found under "results". Each entry is deserialized into a Result and passes
    /// through the normalizing setters above.
    /// </summary>
    public class Data
    {
        [JsonProperty(PropertyName = "results")]
        [System.Text.Json.Serialization.JsonPropertyName("results")]
        public List<Result> Results { get; set; }
    }
}
