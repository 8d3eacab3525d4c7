/*
 * Maps one user record from the results array of the d envelope into typed properties, and
 * normalizes some values as Newtonsoft.Json assigns them. The two customer code setters strip
 * leading whitespace and turn null or empty input into null. The division customer name is trimmed
 * on both ends, and an empty Guid employee id becomes null. Read-only properties expose the
 * division customer's name, VAT number and SIRET number only when the division customer code
 * equals the customer code. DecorateException copies these values into an exception's Data
 * dictionary under fixed keys, so they travel with the error.
 */
namespace Exact.Web.Api.Models.CurrentMe
{
    using System;
    using System.Reflection;

    using Newtonsoft.Json;

    using Draritix.Data.Providers.Exact.Models;
    using Draritix.Basics;

    [Obfuscation(Feature = "renaming", Exclude = true, ApplyToMembers = true)]
    public class Result
    {
        #region Public Properties

        /// <summary>
        /// Receives the per-record __metadata object, and the property keeps the JSON key's leading
        /// underscores as its name.
        /// </summary>
        [JsonProperty(PropertyName = "__metadata")]
        public Metadata __metadata { get; set; }

        /// <summary>
        /// Nullable, so a JSON null is accepted here; CurrentDivision below is a plain int, so a
        /// missing key leaves 0 and a JSON null makes Newtonsoft.Json throw.
        /// </summary>
        [JsonProperty(PropertyName = "AccountingDivision")]
        public int? AccountingDivision { get; set; }

        [JsonProperty(PropertyName = "DossierDivision")]
        public int? DossierDivision { get; set; }

        [JsonProperty(PropertyName = "CurrentDivision")]
        public int CurrentDivision { get; set; }

        /// <summary>
        /// Read from the DivisionCustomer key, although the property name adds an Id suffix;
        /// DecorateException records it under the div-customer key.
        /// </summary>
        [JsonProperty(PropertyName = "DivisionCustomer")]
        public Guid? DivisionCustomerId { get; set; }

        /// <summary>
        /// Backing value for DivisionCustomerCode; after the setter runs it holds null or a string
        /// with no leading whitespace.
        /// </summary>
        string divisionCustomerCode;

        [JsonProperty(PropertyName = "DivisionCustomerCode")]
        public string DivisionCustomerCode
        {
            get
            {
                return divisionCustomerCode;
            }
            set
            {
                // Null and empty input both store null, so a missing code and an empty code
                // compare the same way in CustomerName and its siblings. Input made only of
                // whitespace passes this check and is stored as an empty string.
                if (!string.IsNullOrEmpty(value))
                {
                    // TrimStart removes only leading whitespace: "   42" is stored as "42", but a
                    // trailing space would stay and would affect equality with CustomerCode.
                    divisionCustomerCode = value.TrimStart();
                }
                else
                {
                    divisionCustomerCode = null;
                }
            }
        }

        /// <summary>
        /// Backing value for CustomerCode, normalized exactly like divisionCustomerCode so that the
        /// two values compare on equal terms.
        /// </summary>
        string customerCode;

        [JsonProperty(PropertyName = "CustomerCode")]
        public string CustomerCode
        {
            get
            {
                return customerCode;
            }
            set
            {
                if (!string.IsNullOrEmpty(value))
                {
                    // Must stay in step with the DivisionCustomerCode setter, because if only one
                    // side trimmed, codes such as "  42" and "42" would stop matching.
                    customerCode = value.TrimStart();
                }
                else
                {
                    customerCode = null;
                }
            }
        }

        string divisionCustomerName;

        [JsonProperty(PropertyName = "DivisionCustomerName")]
        public string DivisionCustomerName {
            
            get 
            {
                return divisionCustomerName;
            }
            set
            {
                // Unlike the code setters, this trims both ends, so " Name " is stored as "Name",
                // and input made only of whitespace becomes "" rather than null.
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

        [JsonProperty(PropertyName = "IsEmployeeSelfServiceUser")]
        public bool IsEmployeeSelfServiceUser { get; set; }

        [JsonProperty(PropertyName = "IsStarterUser")]
        public bool IsStarterUser { get; set; }

        [JsonProperty(PropertyName = "IsMyFirmLiteUser")]
        public bool IsMyFirmLiteUser { get; set; }

        [JsonProperty(PropertyName = "IsClientUser")]
        public bool IsClientUser { get; set; }

        [JsonProperty(PropertyName = "IsMyFirmPortalUser")]
        public bool IsMyFirmPortalUser { get; set; }

        [JsonProperty(PropertyName = "IsOEIMigrationMandatory")]
        public bool IsOEIMigrationMandatory { get; set; }

        [JsonProperty(PropertyName = "PackageCode")]
        public string PackageCode { get; set; }

        [JsonProperty(PropertyName = "DivisionCustomerSiretNumber")]
        public string DivisionCustomerSiretNumber { get; set; }


        [JsonProperty(PropertyName = "DivisionCustomerVatNumber")]
        public string DivisionCustomerVatNumber { get; set; }

        [JsonProperty(PropertyName = "Email")]
        public string Email { get; set; }

        /// <summary>
        /// Backing value for EmployeeID; the setter keeps Guid.Empty out of it.
        /// </summary>
        Guid? employeeID;

        [JsonProperty(PropertyName = "EmployeeID")]
        public Guid? EmployeeID {
            get {
                return employeeID;
            }
            
            set {
                // Guid.Empty is stored as null, so readers and DecorateException see either null
                // or a non-empty id.
                if (value == System.Guid.Empty)
                {
                    employeeID = null;
                }
                else
                {
                    employeeID = value;
                }
            } 
        }

        [JsonProperty(PropertyName = "FirstName")]
        public string FirstName { get; set; }

        [JsonProperty(PropertyName = "FullName")]
        public string FullName { get; set; }

        [JsonProperty(PropertyName = "Gender")]
        public string Gender { get; set; }

        [JsonProperty(PropertyName = "Initials")]
        public string Initials { get; set; }

        [JsonProperty(PropertyName = "Language")]
        public string Language { get; set; }

        [JsonProperty(PropertyName = "LanguageCode")]
        public string LanguageCode { get; set; }

        [JsonProperty(PropertyName = "LastName")]
        public string LastName { get; set; }

        [JsonProperty(PropertyName = "Legislation")]
        public long Legislation { get; set; }

        [JsonProperty(PropertyName = "MiddleName")]
        public string MiddleName { get; set; }

        [JsonProperty(PropertyName = "Mobile")]
        public string Mobile { get; set; }

        [JsonProperty(PropertyName = "Nationality")]
        public string Nationality { get; set; }

        [JsonProperty(PropertyName = "Phone")]
        public string Phone { get; set; }

        [JsonProperty(PropertyName = "PhoneExtension")]
        public string PhoneExtension { get; set; }

        [JsonProperty(PropertyName = "PictureUrl")]
        public string PictureUrl { get; set; }

        [JsonProperty(PropertyName = "ServerTime")]
        public DateTime ServerTime { get; set; }

        [JsonProperty(PropertyName = "ServerUtcOffset")]
        public double ServerUtcOffset { get; set; }

        [JsonProperty(PropertyName = "ThumbnailPicture")]
        public string ThumbnailPicture { get; set; }

        [JsonProperty(PropertyName = "ThumbnailPictureFormat")]
        public string ThumbnailPictureFormat { get; set; }

        /// <summary>
        /// Unlike EmployeeID, this has no empty-to-null mapping, and a missing key leaves
        /// Guid.Empty.
        /// </summary>
        [JsonProperty(PropertyName = "UserID")]
        public Guid UserID { get; set; }

        [JsonProperty(PropertyName = "Title")]
        public string Title { get; set; }

        [JsonProperty(PropertyName = "UserName")]
        public string UserName { get; set; }
        #endregion Public Properties

        /// <summary>
        /// Not serialized. Returns DivisionCustomerName only when the two normalized codes are
        /// equal, and null otherwise. For example, " 42" and "42" both store "42", so the name is
        /// returned, while "42" and "43" give null. Two null codes also compare equal, so the name
        /// is returned in that case too.
        /// </summary>
        [JsonIgnore]
        public string CustomerName
        {
            get
            {
                return DivisionCustomerCode == CustomerCode
                    ? DivisionCustomerName
                    : null;
            }
        }
        /// <summary>
        /// Applies the same code-equality rule as CustomerName to DivisionCustomerVatNumber, which
        /// has no trimming of its own.
        /// </summary>
        [JsonIgnore]
        public string CustomerVatNumber
        {
            get
            {
                return DivisionCustomerCode == CustomerCode
                    ? DivisionCustomerVatNumber
                    : null;
            }
        }
        /// <summary>
        /// Applies the same code-equality rule to DivisionCustomerSiretNumber, so it returns null
        /// whenever the customer codes differ.
        /// </summary>
        [JsonIgnore]
        public string CustomerSiretNumber
        {
            get
            {
                return DivisionCustomerCode == CustomerCode
                    ? DivisionCustomerSiretNumber
                    : null;
            }
        }
        /// <summary>
        /// Always returns null; [JsonIgnore] keeps it out of serialization, and no JSON key feeds
        /// it.
        /// </summary>
        [JsonIgnore]
        public string CustomerRsinNumber
        {
            get
            {
                return null;
            }
        }

        /// <summary>
        /// Writes the user's identity, customer and division values into ex.Data, one key each,
        /// through AddOrKeepUntyped, and passes owner and executionOptions along unchanged. ex must
        /// be non-null because its Data dictionary is read on the first call. Values such as UserID
        /// and the flags are boxed into the untyped dictionary, and nullable ones reach the helper
        /// as they are.
        /// </summary>
        public void DecorateException(GlobalState owner, ExecutionOptions executionOptions, Exception ex)
        {
            ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-eol-user-customer-code", CustomerCode);
            // Records the derived value, which is null whenever the two codes differ; the division
            // customer name is recorded separately two lines below.
            ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-eol-user-customer-name", CustomerName);
            ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-eol-user-div-customer-code", DivisionCustomerCode);
            ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-eol-user-div-customer-name", DivisionCustomerName);
            ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-eol-user-div-customer-vat-number", DivisionCustomerVatNumber);

            ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-eol-user-email", Email);
            ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-eol-user-first-name", FirstName);

            ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-eol-user-id", UserID);

            ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-eol-user-div-customer", DivisionCustomerId);
            // Reaches the helper as null rather than Guid.Empty, because of the EmployeeID setter.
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
            // CurrentDivision always carries a number, while the accounting and dossier divisions
            // that follow may be null.
            ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-eol-user-div-current", CurrentDivision);
            ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-eol-user-div-accounting", AccountingDivision);
            ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-eol-user-div-dossier", DossierDivision);
        }
    }
}
