/*
 * Holds the current-user record from the web API, with JSON names mapped through both
 * System.Text.Json and Newtonsoft.Json attributes so either serializer fills the same properties.
 * Some setters normalise incoming values: customer codes lose leading whitespace, the division
 * customer name is trimmed at both ends, empty strings become null, and an empty employee Guid
 * becomes null. CustomerName, CustomerVatNumber and CustomerSiretNumber are computed rather than
 * serialized, and return the division customer's details only when CustomerCode equals
 * DivisionCustomerCode. DecorateException copies a fixed set of these values into an exception's
 * Data under "draritix-eol-user-" keys.
 */
using System;
using Draritix.Basics;

namespace Exact.Web.Api.Models.CurrentMe;

/// <summary>
///     Information on the current user.
/// </summary>
public class Result
{
    #region Fields

    /// <summary>
    /// Backing field for DivisionCustomerCode: either null or a non-empty input with its leading
    /// whitespace removed.
    /// </summary>
    private string divisionCustomerCode;
    /// <summary>
    /// Backing field for CustomerCode, normalised the same way as divisionCustomerCode so the two
    /// compare reliably in the derived Customer* properties.
    /// </summary>
    private string customerCode;
    /// <summary>
    /// Backing field for DivisionCustomerName: null or the input trimmed at both ends; CustomerName
    /// returns it only when the two customer codes match.
    /// </summary>
    private string divisionCustomerName;
    /// <summary>
    /// Backing field for EmployeeID; the setter keeps Guid.Empty out, so it holds either null or a
    /// non-empty Guid.
    /// </summary>
    private Guid? employeeID;

    #endregion

    #region Instance Properties

    /// <summary>
    ///     Metadata
    /// </summary>
    [System.Text.Json.Serialization.JsonPropertyName("__metadata")]
    [Newtonsoft.Json.JsonProperty(PropertyName = "__metadata")]
    public Metadata __metadata { get; set; }

    /// <summary>
    ///     AccountingDivision
    /// </summary>
    [System.Text.Json.Serialization.JsonPropertyName("AccountingDivision")]
    [Newtonsoft.Json.JsonProperty(PropertyName = "AccountingDivision")]
    public int? AccountingDivision { get; set; }

    /// <summary>
    ///     DossierDivision
    /// </summary>
    [System.Text.Json.Serialization.JsonPropertyName("DossierDivision")]
    [Newtonsoft.Json.JsonProperty(PropertyName = "DossierDivision")]
    public int? DossierDivision { get; set; }

    /// <summary>
    ///     CurrentDivision
    /// </summary>
    [System.Text.Json.Serialization.JsonPropertyName("CurrentDivision")]
    [Newtonsoft.Json.JsonProperty(PropertyName = "CurrentDivision")]
    public int CurrentDivision { get; set; }

    /// <summary>
    ///     DivisionCustomer
    /// </summary>
    [System.Text.Json.Serialization.JsonPropertyName("DivisionCustomer")]
    [Newtonsoft.Json.JsonProperty(PropertyName = "DivisionCustomer")]
    public Guid? DivisionCustomerId { get; set; }

    /// <summary>
    ///     DivisionCustomerCode
    /// </summary>
    [System.Text.Json.Serialization.JsonPropertyName("DivisionCustomerCode")]
    [Newtonsoft.Json.JsonProperty(PropertyName = "DivisionCustomerCode")]
    public string DivisionCustomerCode
    {
        // Returns the normalised value, not the raw input.
        get => divisionCustomerCode;
        // Runs for every assignment, including values the JSON serializers write, so stored codes
        // are always in normalised form.
        set
        {
            // Both null and "" take the else branch and are stored as null.
            if (!string.IsNullOrEmpty(value))
            {
                // TrimStart with a null character array removes leading whitespace only, so "
                // 1001 " is stored as "1001 ". A whitespace-only input passes the check above and
                // ends up as "" rather than null.
                divisionCustomerCode = value.TrimStart(null);
            }
            else
            {
                // Turning "" into null means an empty code and a missing code compare as equal
                // when the derived Customer* properties match the two codes.
                divisionCustomerCode = null;
            }
        }
    }

    /// <summary>
    ///     CustomerCode
    /// </summary>
    [System.Text.Json.Serialization.JsonPropertyName("CustomerCode")]
    [Newtonsoft.Json.JsonProperty(PropertyName = "CustomerCode")]
    public string CustomerCode
    {
        // Returns the value after the setter's leading-whitespace trim.
        get => customerCode;
        // Uses the same rules as DivisionCustomerCode. Because both codes are normalised alike, "
        // 42" and "42" count as the same customer in CustomerName and its siblings.
        set
        {
            // Null and "" are stored as null.
            if (!string.IsNullOrEmpty(value))
            {
                // Only leading whitespace is removed; trailing whitespace stays, so "42" and "42 "
                // still differ when the codes are compared.
                customerCode = value.TrimStart(null);
            }
            else
            {
                // If both this and DivisionCustomerCode end up null, the codes compare equal and
                // the derived Customer* properties return the division values.
                customerCode = null;
            }
        }
    }

    /// <summary>
    ///     DivisionCustomerName
    /// </summary>
    [System.Text.Json.Serialization.JsonPropertyName("DivisionCustomerName")]
    [Newtonsoft.Json.JsonProperty(PropertyName = "DivisionCustomerName")]
    public string DivisionCustomerName
    {
        // Returns the trimmed name, or null.
        get => divisionCustomerName;
        // Unlike the two code setters, this one trims both ends, because the name is only
        // displayed and never compared.
        set
        {
            // Null and "" are stored as null.
            if (!string.IsNullOrEmpty(value))
            {
                // Trim() removes whitespace on both sides, so "  Acme  " is stored as "Acme"; a
                // whitespace-only name becomes "".
                divisionCustomerName = value.Trim();
            }
            else
            {
                // An empty name is stored as null, so CustomerName gives null either way.
                divisionCustomerName = null;
            }
        }
    }

    /// <summary>
    ///     IsEmployeeSelfServiceUser
    /// </summary>
    [System.Text.Json.Serialization.JsonPropertyName("IsEmployeeSelfServiceUser")]
    [Newtonsoft.Json.JsonProperty(PropertyName = "IsEmployeeSelfServiceUser")]
    public bool IsEmployeeSelfServiceUser { get; set; }

    /// <summary>
    ///     IsStarterUser
    /// </summary>
    [System.Text.Json.Serialization.JsonPropertyName("IsStarterUser")]
    [Newtonsoft.Json.JsonProperty(PropertyName = "IsStarterUser")]
    public bool IsStarterUser { get; set; }

    /// <summary>
    ///     IsMyFirmLiteUser
    /// </summary>
    [System.Text.Json.Serialization.JsonPropertyName("IsMyFirmLiteUser")]
    [Newtonsoft.Json.JsonProperty(PropertyName = "IsMyFirmLiteUser")]
    public bool IsMyFirmLiteUser { get; set; }

    /// <summary>
    ///     IsClientUser
    /// </summary>
    [System.Text.Json.Serialization.JsonPropertyName("IsClientUser")]
    [Newtonsoft.Json.JsonProperty(PropertyName = "IsClientUser")]
    public bool IsClientUser { get; set; }

    /// <summary>
    ///     IsMyFirmPortalUser
    /// </summary>
    [System.Text.Json.Serialization.JsonPropertyName("IsMyFirmPortalUser")]
    [Newtonsoft.Json.JsonProperty(PropertyName = "IsMyFirmPortalUser")]
    public bool IsMyFirmPortalUser { get; set; }

    /// <summary>
    ///     IsOEIMigrationMandatory
    /// </summary>
    [System.Text.Json.Serialization.JsonPropertyName("IsOEIMigrationMandatory")]
    [Newtonsoft.Json.JsonProperty(PropertyName = "IsOEIMigrationMandatory")]
    public bool IsOEIMigrationMandatory { get; set; }

    /// <summary>
    ///     PackageCode
    /// </summary>
    [System.Text.Json.Serialization.JsonPropertyName("PackageCode")]
    [Newtonsoft.Json.JsonProperty(PropertyName = "PackageCode")]
    public string PackageCode { get; set; }

    /// <summary>
    ///     DivisionCustomerSiretNumber
    /// </summary>
    [System.Text.Json.Serialization.JsonPropertyName("DivisionCustomerSiretNumber")]
    [Newtonsoft.Json.JsonProperty(PropertyName = "DivisionCustomerSiretNumber")]
    public string DivisionCustomerSiretNumber { get; set; }

    /// <summary>
    ///     DivisionCustomerVatNumber
    /// </summary>
    [System.Text.Json.Serialization.JsonPropertyName("DivisionCustomerVatNumber")]
    [Newtonsoft.Json.JsonProperty(PropertyName = "DivisionCustomerVatNumber")]
    public string DivisionCustomerVatNumber { get; set; }

    /// <summary>
    ///     Email
    /// </summary>
    [System.Text.Json.Serialization.JsonPropertyName("Email")]
    [Newtonsoft.Json.JsonProperty(PropertyName = "Email")]
    public string Email { get; set; }

    /// <summary>
    ///     EmployeeID
    /// </summary>
    [System.Text.Json.Serialization.JsonPropertyName("EmployeeID")]
    [Newtonsoft.Json.JsonProperty(PropertyName = "EmployeeID")]
    public Guid? EmployeeID
    {
        // Returns null when no employee is linked or when Guid.Empty was supplied.
        get => employeeID;
        // The lifted comparison is false for null, so null stays null; Guid.Empty is mapped to
        // null, and any other Guid is stored unchanged.
        set => employeeID = Guid.Empty == value ? null : value;
    }

    /// <summary>
    ///     FirstName
    /// </summary>
    [System.Text.Json.Serialization.JsonPropertyName("FirstName")]
    [Newtonsoft.Json.JsonProperty(PropertyName = "FirstName")]
    public string FirstName { get; set; }

    /// <summary>
    ///     FullName
    /// </summary>
    [System.Text.Json.Serialization.JsonPropertyName("FullName")]
    [Newtonsoft.Json.JsonProperty(PropertyName = "FullName")]
    public string FullName { get; set; }

    /// <summary>
    ///     Gender
    /// </summary>
    [System.Text.Json.Serialization.JsonPropertyName("Gender")]
    [Newtonsoft.Json.JsonProperty(PropertyName = "Gender")]
    public string Gender { get; set; }

    /// <summary>
    ///     Initials
    /// </summary>
    [System.Text.Json.Serialization.JsonPropertyName("Initials")]
    [Newtonsoft.Json.JsonProperty(PropertyName = "Initials")]
    public string Initials { get; set; }

    /// <summary>
    ///     Language
    /// </summary>
    [System.Text.Json.Serialization.JsonPropertyName("Language")]
    [Newtonsoft.Json.JsonProperty(PropertyName = "Language")]
    public string Language { get; set; }

    /// <summary>
    ///     LanguageCode
    /// </summary>
    [System.Text.Json.Serialization.JsonPropertyName("LanguageCode")]
    [Newtonsoft.Json.JsonProperty(PropertyName = "LanguageCode")]
    public string LanguageCode { get; set; }

    /// <summary>
    ///     LastName
    /// </summary>
    [System.Text.Json.Serialization.JsonPropertyName("LastName")]
    [Newtonsoft.Json.JsonProperty(PropertyName = "LastName")]
    public string LastName { get; set; }

    /// <summary>
    ///     Legislation
    /// </summary>
    [System.Text.Json.Serialization.JsonPropertyName("Legislation")]
    [Newtonsoft.Json.JsonProperty(PropertyName = "Legislation")]
    public long Legislation { get; set; }

    /// <summary>
    ///     MiddleName
    /// </summary>
    [System.Text.Json.Serialization.JsonPropertyName("MiddleName")]
    [Newtonsoft.Json.JsonProperty(PropertyName = "MiddleName")]
    public string MiddleName { get; set; }

    /// <summary>
    ///     Mobile
    /// </summary>
    [System.Text.Json.Serialization.JsonPropertyName("Mobile")]
    [Newtonsoft.Json.JsonProperty(PropertyName = "Mobile")]
    public string Mobile { get; set; }

    /// <summary>
    ///     Nationality
    /// </summary>
    [System.Text.Json.Serialization.JsonPropertyName("Nationality")]
    [Newtonsoft.Json.JsonProperty(PropertyName = "Nationality")]
    public string Nationality { get; set; }

    /// <summary>
    ///     Phone
    /// </summary>
    [System.Text.Json.Serialization.JsonPropertyName("Phone")]
    [Newtonsoft.Json.JsonProperty(PropertyName = "Phone")]
    public string Phone { get; set; }

    /// <summary>
    ///     PhoneExtension
    /// </summary>
    [System.Text.Json.Serialization.JsonPropertyName("PhoneExtension")]
    [Newtonsoft.Json.JsonProperty(PropertyName = "PhoneExtension")]
    public string PhoneExtension { get; set; }

    /// <summary>
    ///     PictureUrl
    /// </summary>
    [System.Text.Json.Serialization.JsonPropertyName("PictureUrl")]
    [Newtonsoft.Json.JsonProperty(PropertyName = "PictureUrl")]
    public string PictureUrl { get; set; }

    /// <summary>
    ///     ServerTime
    /// </summary>
    [System.Text.Json.Serialization.JsonPropertyName("ServerTime")]
    [Newtonsoft.Json.JsonProperty(PropertyName = "ServerTime")]
    public DateTime ServerTime { get; set; }

    /// <summary>
    ///     ServerUtcOffset
    /// </summary>
    [System.Text.Json.Serialization.JsonPropertyName("ServerUtcOffset")]
    [Newtonsoft.Json.JsonProperty(PropertyName = "ServerUtcOffset")]
    public int ServerUtcOffset { get; set; }

    /// <summary>
    ///     ThumbnailPicture
    /// </summary>
    [System.Text.Json.Serialization.JsonPropertyName("ThumbnailPicture")]
    [Newtonsoft.Json.JsonProperty(PropertyName = "ThumbnailPicture")]
    public string ThumbnailPicture { get; set; }

    /// <summary>
    ///     ThumbnailPictureFormat
    /// </summary>
    [System.Text.Json.Serialization.JsonPropertyName("ThumbnailPictureFormat")]
    [Newtonsoft.Json.JsonProperty(PropertyName = "ThumbnailPictureFormat")]
    public string ThumbnailPictureFormat { get; set; }

    /// <summary>
    ///     UserID
    /// </summary>
    [System.Text.Json.Serialization.JsonPropertyName("UserID")]
    [Newtonsoft.Json.JsonProperty(PropertyName = "UserID")]
    public Guid UserID { get; set; }

    /// <summary>
    ///     Title
    /// </summary>
    [System.Text.Json.Serialization.JsonPropertyName("Title")]
    [Newtonsoft.Json.JsonProperty(PropertyName = "Title")]
    public string Title { get; set; }

    /// <summary>
    ///     UserName
    /// </summary>
    [System.Text.Json.Serialization.JsonPropertyName("UserName")]
    [Newtonsoft.Json.JsonProperty(PropertyName = "UserName")]
    public string UserName { get; set; }

    /// <summary>
    ///     CustomerName
    /// </summary>
    [System.Text.Json.Serialization.JsonIgnore]
    [Newtonsoft.Json.JsonIgnore]
    public string CustomerName =>
        CustomerCode != DivisionCustomerCode
            ? null
            : DivisionCustomerName;

    /// <summary>
    ///     CustomerVatNumber
    /// </summary>
    [System.Text.Json.Serialization.JsonIgnore]
    [Newtonsoft.Json.JsonIgnore]
    public string CustomerVatNumber =>
        CustomerCode != DivisionCustomerCode
            ? null
            : DivisionCustomerVatNumber;

    /// <summary>
    ///     CustomerSiretNumber
    /// </summary>
    [System.Text.Json.Serialization.JsonIgnore]
    [Newtonsoft.Json.JsonIgnore]
    public string CustomerSiretNumber =>
        CustomerCode != DivisionCustomerCode
            ? null
            : DivisionCustomerSiretNumber;

    /// <summary>
    ///     CustomerRsinNumber
    /// </summary>
    [System.Text.Json.Serialization.JsonIgnore]
    [Newtonsoft.Json.JsonIgnore]
    public string CustomerRsinNumber => null;

    #endregion

    /// <summary>
    ///     Add context to the exception data.
    /// </summary>
    /// <param name="ex">The exception to add the context to.</param>
    /// <param name="owner">The instance owning this DML block.</param>
    /// <param name="executionOptions">The execution options.</param>
    public void DecorateException(GlobalState owner, ExecutionOptions executionOptions, Exception ex)
    {
        // Each call passes owner and executionOptions through with one key and value; the calls
        // below follow the same pattern, one key per user attribute.
        ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-eol-user-customer-code", CustomerCode);
        // CustomerName is computed at this point, so it is null whenever CustomerCode and
        // DivisionCustomerCode differ after normalisation.
        ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-eol-user-customer-name", CustomerName);
        // Records the normalised division code, with leading whitespace already removed by its
        // setter.
        ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-eol-user-div-customer-code",
            DivisionCustomerCode);
        // Records the name trimmed at both ends, or null.
        ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-eol-user-div-customer-name",
            DivisionCustomerName);
        // Records the division VAT number as received. CustomerVatNumber, the code-matched
        // variant, is not recorded.
        ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-eol-user-div-customer-vat-number",
            DivisionCustomerVatNumber);
        ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-eol-user-email", Email);
        ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-eol-user-first-name", FirstName);
        // UserID is a non-nullable Guid, so a value is always passed here, even when it is
        // Guid.Empty.
        ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-eol-user-id", UserID);
        // The key names the division customer but the value is DivisionCustomerId, the Guid read
        // from the "DivisionCustomer" JSON field.
        ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-eol-user-div-customer", DivisionCustomerId);
        // Passes null rather than Guid.Empty when no employee is linked, because of the EmployeeID
        // setter.
        ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-eol-user-employee-id", EmployeeID);
        ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-eol-user-language-code", LanguageCode);
        ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-eol-user-last-name", LastName);
        ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-eol-user-middle-name", MiddleName);
        ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-eol-user-mobile", Mobile);
        ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-eol-user-phone", Phone);
        ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-eol-user-user-name", UserName);
        // Boolean and int values are passed as boxed objects, so they are always present, false or
        // 0 included.
        ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-eol-user-client-user", IsClientUser);
        ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-eol-user-my-firm", IsMyFirmPortalUser);
        // Records the raw ServerUtcOffset integer; ServerTime itself is not included.
        ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-eol-user-server-offset", ServerUtcOffset);
        ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-eol-user-div-current", CurrentDivision);
        // AccountingDivision and DossierDivision are nullable and pass null when the response
        // omitted them.
        ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-eol-user-div-accounting", AccountingDivision);
        ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-eol-user-div-dossier", DossierDivision);
    }
}
