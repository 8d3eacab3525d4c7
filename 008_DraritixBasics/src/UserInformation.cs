/*
 * Holds the personal, contact and company details of one logged-on user, with matching names for
 * Newtonsoft.Json, System.Text.Json and XmlSerializer. The full constructor settles two log on
 * codes: the one the caller passed, and a version that may come from discovered email addresses or
 * the device logon code. Clone and FromOfficeUserInformation both build through that constructor,
 * while the parameterless constructor skips it and leaves every data property null. Most string
 * setters pass values through StringInternOptional, and the Language setter checks each non-null
 * value against the instance's own owner and options. Merge fills gaps in one instance from
 * another in place, and the label getters and AddExceptionProperties turn the stored values into
 * display text and exception data.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Text;
using Newtonsoft.Json;
using System.Text.Json.Serialization;

namespace Draritix.Basics;

/// <summary>
/// Apart from the log on code lookup in the full constructor and the Language check, every member
/// only stores, composes or copies values. The owner and options kept on each instance exist for
/// that check.
/// </summary>
[JsonDocumentation("Information about the currently logged-on user: personal details, contact details, and the company the user is currently working in.", Title = "User Information", AvailableSince = "22.0")]
public class UserInformation
{
    /// <summary>
    /// Owner state passed to KnownLanguages and to the exception thrown by the Language setter. The
    /// parameterless constructor fills it with the shared per-type state instead of a caller's.
    /// </summary>
    readonly GlobalState _owner;
    /// <summary>
    /// Travels with _owner into the language check and the translation lookups. It is set once in
    /// each constructor and never reassigned.
    /// </summary>
    readonly ExecutionOptions _executionOptions;

    /// <summary>
    /// Cache slot shared by all instances made with the parameterless constructor. It is passed by
    /// ref so GetDefaultExecutionOptionsWithoutWaiting can write into it.
    /// </summary>
    static ExecutionOptions? _defaultExecutionOptions;

    /// <summary>
    /// Created once when the type is initialized and reused as the owner of every instance built by
    /// the parameterless constructor.
    /// </summary>
    static readonly GlobalState _globalState = GlobalState.ForAuto("UserInformation", "UserInformation");

    /// <summary>
    /// Runs no log on code discovery and no language check, so every data property starts null.
    /// XmlSerializer needs a public parameterless constructor, and this is the only one the class
    /// has.
    /// </summary>
    public UserInformation()
    {
        _owner    = _globalState;
        _executionOptions = ExecutionOptions.GetDefaultExecutionOptionsWithoutWaiting(_globalState, ref _defaultExecutionOptions, ".ctor");
    }

    /// <summary>
    /// Passing null for name, log on code and language means discovery runs when the license allows
    /// it, and the Language setter receives null, so no validation happens.
    /// </summary>
    public UserInformation(GlobalState owner, ExecutionOptions executionOptions)
    : this(owner, executionOptions,
          null,
          null,
          null)
    {
    }

    /// <summary>
    /// Settles two log on codes. LogOnCode always keeps the caller's value after
    /// TrimAllWhitespaces, while LogOnCodeWithOptionalOs gets either the caller's untouched value
    /// or a discovered one. Example: logonCode is null, OS access is allowed and one address is
    /// discovered. LogOnCode stays null, and LogOnCodeWithOptionalOs receives that address after
    /// CompleteWithOperatingSystemSpecificValue.
    /// </summary>
    public UserInformation(
        GlobalState owner,
        ExecutionOptions executionOptions,
        string? fullName,
        string? logonCode,
        string? language)
    {
        _owner = owner;
        _executionOptions = executionOptions;

        // The trimmed copy is taken before discovery overwrites logonCode, so a discovered value
        // never reaches LogOnCode.
        String? userProvidedLogOnCode = logonCode != null?logonCode.TrimAllWhitespaces():null;

        // Stays null only when the caller gives no code and the license check refuses OS access.
        // Once discovery runs, the device fallback below always assigns it.
        String? osSpecificLogOnCode = null;

        // Null and "" both start discovery. A whitespace-only string such as " " counts as given
        // and takes the else branch unchanged.
        if (String.IsNullOrEmpty(logonCode))
        {
            // When access is refused, LogOnCode keeps the trimmed caller value (null or "") and
            // LogOnCodeWithOptionalOs stays null.
            if (LicenseUtility.AllowAccessToOsProperties(
                owner,
                executionOptions))
            {
                List<DiscoveredEmailAddress> discoveredUserEmailAddresses =
                    BaseSystemHelper.GetUserDiscoveredEmailAddresses(
                        owner,
                        executionOptions);

                // A null list and an empty list are treated alike: both fall through to the device
                // logon code below.
                if (discoveredUserEmailAddresses != null && discoveredUserEmailAddresses.Count > 0)
                {
                    // Only the first discovered address is used; any further ones are ignored.
                    logonCode = discoveredUserEmailAddresses.First().EmailAddress;
                    osSpecificLogOnCode = ErrorConstants.CompleteWithOperatingSystemSpecificValue(
                        owner,
                        executionOptions,
                        logonCode);
                }

                // Covers two cases: no address was found, or the first address had a null or empty
                // EmailAddress.
                if (String.IsNullOrEmpty(logonCode))
                {
                    // Device fallback; its result is completed the same way as a discovered
                    // address.
                    logonCode = DeviceInfoUtility.UserLogonCodeWithDomain;
                    osSpecificLogOnCode = ErrorConstants.CompleteWithOperatingSystemSpecificValue(
                        owner,
                        executionOptions,
                        logonCode);
                }
            }
        }
        else
        {
            // Stored without trimming, so LogOnCode and LogOnCodeWithOptionalOs can differ in
            // whitespace for the same input.
            osSpecificLogOnCode = logonCode;
        }

        // This goes through the FullName setter, so a non-empty name passed here overrides
        // composition from first, middle and last name. Null keeps composition active.
        FullName = fullName != null?fullName.TrimAllWhitespaces():null;
        // Goes through the LogOnCode setter. The field is still null here, so any non-null value
        // gets stored.
        LogOnCode = userProvidedLogOnCode;
        // This constructor is the only place that sets the value, because the setter is private
        // and Clone and Merge never assign it.
        LogOnCodeWithOptionalOs = osSpecificLogOnCode;
        // Runs the validating setter last, so an unknown non-null language makes the constructor
        // throw DraritixSqlException. Null is accepted without a check.
        Language = language;
    }

    /// <summary>
    /// Full name of the .NET type of this object, `Draritix.Basics.UserInformation`, which tells a reader what shape the JSON has.
    /// </summary>
    [JsonDocumentation("Full name of the .NET type of this object, Draritix.Basics.UserInformation, which tells a reader what shape the JSON has.", Example = "Draritix.Basics.UserInformation", AvailableSince = "24.0")]
    [JsonProperty("MetadataType")]
    [JsonPropertyName("MetadataType")]
    public string MetadataType { get { return _metadataType; } }

    /// <summary>
    /// Fixed to typeof(UserInformation), so an instance of a derived class would still report this
    /// class's name. The null-forgiving operator is used because FullName is nullable in general.
    /// </summary>
    readonly string _metadataType = typeof(UserInformation).FullName!;

    string? _emailAddress;

    /// <summary>
    /// Email address of the user.
    /// </summary>
    [JsonDocumentation("Email address of the user.", Example = "user@example.com", AvailableSince = "22.0")]
    [global::System.Xml.Serialization.XmlElement(ElementName = "EmailAddress")]
    [JsonProperty("EmailAddress")]
    [JsonPropertyName("EmailAddress")]
    public string? EmailAddress
    {
        get => _emailAddress;
        // Stored through StringInternOptional with interning required. Most string setters below
        // follow the same pattern; PictureMimeType and LogOnCodeWithOptionalOs store their values
        // raw.
        set => _emailAddress = value.StringInternOptional(
            interningRequired: true);
    }

    /// <summary>
    /// Merge copies sup's Id only when lead's Id is null or empty, so an existing identifier is
    /// never replaced.
    /// </summary>
    string? _id;

    /// <summary>
    /// Identifier of the user.
    /// </summary>
    [JsonDocumentation("Identifier of the user, unique within the data container.", AvailableSince = "22.0")]
    [global::System.Xml.Serialization.XmlElement(ElementName = "Id")]
    [JsonProperty("Id")]
    [JsonPropertyName("Id")]
    public string? Id
    {
        get => _id;
        set => _id = value.StringInternOptional(
            interningRequired: true);
    }


    string? _fullName;

    /// <summary>
    /// Full name of the user.
    /// </summary>
    [JsonDocumentation("Full name of the user, composed from first, middle and last name when not set explicitly.", AvailableSince = "22.0")]
    [global::System.Xml.Serialization.XmlElement(ElementName = "FullName")]
    [JsonProperty("FullName")]
    [JsonPropertyName("FullName")]

    public string? FullName
    {
        get
        {
            // An explicit non-empty name wins. An empty string counts as unset, so the parts are
            // composed instead.
            if (!String.IsNullOrEmpty(_fullName))
                return _fullName;


            // Example: FirstName "Anna", MiddleName null and LastName "Berg" give "Anna Berg".
            // When all three are empty the result is "", not null.
            StringBuilder sb = new StringBuilder(128);

            // Puts one space only between parts that are present, so a missing middle name leaves
            // no double space.
            bool needsSeparator = false;

            if (!String.IsNullOrEmpty(FirstName))
            {
                if (needsSeparator)
                    sb.Append(" ");

                needsSeparator = true;

                sb.Append(FirstName);
            }

            if (!String.IsNullOrEmpty(MiddleName))
            {
                if (needsSeparator)
                    sb.Append(" ");

                needsSeparator = true;

                sb.Append(MiddleName);
            }


            if (!String.IsNullOrEmpty(LastName))
            {
                if (needsSeparator)
                    sb.Append(" ");

                needsSeparator = true;

                sb.Append(LastName);
            }

            // The getter never returns null, even though the property is declared nullable;
            // callers testing for a missing name must test for empty.
            return sb.ToString();
        }

        // Setting null or "" turns composition back on, because the getter only honours a
        // non-empty stored name.
        set => _fullName = value.StringInternOptional(
            interningRequired: true);
    }



    /// <summary>
    /// Full company label for optional inclusion.
    /// </summary>
    [JsonDocumentation("Not part of the JSON contract; kept for the application's own use.", AvailableSince = "22.0")]
    [Newtonsoft.Json.JsonIgnore]
    [System.Text.Json.Serialization.JsonIgnore]
    [global::System.Xml.Serialization.XmlIgnore]
    public string? FullCompanyLabel
    {
        get
        {
            // Example: CompanyName "Acme" and CompanyPhone "555", all else empty, give "Company:
            // Acme, phone: 555". The parts always come in a fixed order: email, phone, website,
            // VAT, wage tax, GLN. City, IBAN and the other company fields never appear.
            StringBuilder companyLabel = new StringBuilder(128);

            if (!String.IsNullOrEmpty(CompanyName))
            {
                companyLabel.Append("Company: ");
                companyLabel.Append(CompanyName);

                if (!String.IsNullOrEmpty(CompanyEmailAddress))
                {
                    companyLabel.Append(", email: ");
                    companyLabel.Append(CompanyEmailAddress);
                }

                if (!String.IsNullOrEmpty(CompanyPhone))
                {
                    companyLabel.Append(", phone: ");
                    companyLabel.Append(CompanyPhone);
                }

                if (!String.IsNullOrEmpty(CompanyWebSite))
                {
                    companyLabel.Append(", website: ");
                    companyLabel.Append(CompanyWebSite);
                }

                if (!String.IsNullOrEmpty(CompanyVatNumber))
                {
                    companyLabel.Append(", VAT number: ");
                    companyLabel.Append(CompanyVatNumber);
                }

                if (!String.IsNullOrEmpty(CompanyWageTaxNumber))
                {
                    companyLabel.Append(", wage tax number: ");
                    companyLabel.Append(CompanyWageTaxNumber);
                }

                if (!String.IsNullOrEmpty(CompanyGlnNumber))
                {
                    companyLabel.Append(", GLN number: ");
                    companyLabel.Append(CompanyGlnNumber);
                }
            }
            else
            {
                companyLabel.Append("Unknown company");

                if (!String.IsNullOrEmpty(CompanyEmailAddress))
                {
                    companyLabel.Append(", email: ");
                    companyLabel.Append(CompanyEmailAddress);
                }
            }

            // Never null and never empty, because one of the two branches always appends a leading
            // text.
            return companyLabel.ToString();
        }
    }

    /// <summary>
    /// Full name of the user and company.
    /// </summary>
    [JsonDocumentation("Not part of the JSON contract; kept for the application's own use.", AvailableSince = "22.0")]
    [Newtonsoft.Json.JsonIgnore]
    [System.Text.Json.Serialization.JsonIgnore]
    [global::System.Xml.Serialization.XmlIgnore]
    public string? FullNameAndCompany
    {
        get
        {
            // Example: no names set, LogOnCode "jdoe" and CompanyName "Acme" give "jdoe, Acme".
            // When all three sources are empty the result is "".
            StringBuilder fullInfo = new StringBuilder(128);

            bool needsSeparator = false;

            // Uses the composing FullName getter, so first and last names count here. LogOnCode is
            // only a fallback when that result is empty.
            if (!String.IsNullOrEmpty(FullName))
            {
                if (needsSeparator)
                    fullInfo.Append(", ");

                needsSeparator = true;

                fullInfo.Append(FullName);
            }
            else if (!String.IsNullOrEmpty(LogOnCode))
            {
                if (needsSeparator)
                    fullInfo.Append(", ");

                needsSeparator = true;

                fullInfo.Append(LogOnCode);
            }

            if (!String.IsNullOrEmpty(CompanyName))
            {
                if (needsSeparator)
                    fullInfo.Append(", ");

                needsSeparator = true;

                fullInfo.Append(CompanyName);
            }

            return fullInfo.ToString();
        }
    }

    string? _firstName;

    /// <summary>
    /// First name of the user.
    /// </summary>
    [JsonDocumentation("First name of the user.", AvailableSince = "22.0")]
    [global::System.Xml.Serialization.XmlElement(ElementName = "FirstName")]
    [JsonProperty("FirstName")]
    [JsonPropertyName("FirstName")]
    public string? FirstName
    {
        get => _firstName;
        set => _firstName = value.StringInternOptional(
            interningRequired: true);
    }

    string? _lastName;

    /// <summary>
    /// Last name of the user.
    /// </summary>
    [JsonDocumentation("Last name of the user.", AvailableSince = "22.0")]
    [global::System.Xml.Serialization.XmlElement(ElementName = "LastName")]
    [JsonProperty("LastName")]
    [JsonPropertyName("LastName")]
    public string? LastName
    {
        get => _lastName;
        set => _lastName = value.StringInternOptional(
            interningRequired: true);
    }

    string? _middleName;

    /// <summary>
    /// Middle name of the user.
    /// </summary>
    [JsonDocumentation("Middle name of the user.", AvailableSince = "22.0")]
    [global::System.Xml.Serialization.XmlElement(ElementName = "MiddleName")]
    [JsonProperty("MiddleName")]
    [JsonPropertyName("MiddleName")]

    public string? MiddleName
    {
        get => _middleName;
        set => _middleName = value.StringInternOptional(
            interningRequired: true);
    }


    /// <summary>
    /// Not serialized, not copied by Clone and not touched by Merge. Each instance gets its own
    /// value from the constructor that built it.
    /// </summary>
    string? _logOnCodeWithOptionalOs;


    /// <summary>
    /// Log on code of the user incl operating system specific information, if any.
    /// </summary>
    [JsonDocumentation("Not part of the JSON contract; kept for the application's own use.", AvailableSince = "22.0")]
    [Newtonsoft.Json.JsonIgnore]
    [System.Text.Json.Serialization.JsonIgnore]
    [global::System.Xml.Serialization.XmlIgnore]

    public string? LogOnCodeWithOptionalOs
    {
        get => _logOnCodeWithOptionalOs;
        // The private setter keeps this value tied to constructor logic; it is assigned without
        // interning.
        private set => _logOnCodeWithOptionalOs = value;
    }


    string? _logOnCode;

    /// <summary>
    /// Log on code of the user. This can possibly vary over time.
    /// </summary>
    [JsonDocumentation("Log on code of the user; a user's log on code can vary over time.", AvailableSince = "22.0")]
    [global::System.Xml.Serialization.XmlElement(ElementName = "LogOnCode")]
    [JsonProperty("LogOnCode")]
    [JsonPropertyName("LogOnCode")]
    public string? LogOnCode
    {
        get => _logOnCode;
        // When the new value equals the stored one, nothing is stored again. Null clears the field
        // directly without StringInternOptional.
        set
        {
            if (value != null)
            {
                if (_logOnCode != value)
                    _logOnCode = value.StringInternOptional(
                        interningRequired: true);
            }
            else
            {
                _logOnCode = value;
            }
        }
    }

    string? _phoneNumber;


    /// <summary>
    /// Phone number of the user.
    /// </summary>
    [JsonDocumentation("Phone number of the user active when the result set was created.", AvailableSince = "22.0")]
    [global::System.Xml.Serialization.XmlElement(ElementName = "PhoneNumber")]
    [JsonProperty("PhoneNumber")]
    [JsonPropertyName("PhoneNumber")]

    public string? PhoneNumber
    {
        get => _phoneNumber;
        set => _phoneNumber = value.StringInternOptional(
            interningRequired: true);
    }

    string? _companyId;

    /// <summary>
    /// Id of the company of the user.
    /// </summary>
    [JsonDocumentation("Identifier of the company of the user active when the result set was created.", AvailableSince = "22.0")]
    [global::System.Xml.Serialization.XmlElement(ElementName = "CompanyId")]
    [JsonProperty("CompanyId")]
    [JsonPropertyName("CompanyId")]
    public string? CompanyId
    {
        get => _companyId;
        set => _companyId = value.StringInternOptional(
            interningRequired: true);
    }

    string? _companyName;

    /// <summary>
    /// Name of the company of the user.
    /// </summary>
    [JsonDocumentation("Name of the company of the user active when the result set was created.", AvailableSince = "22.0")]
    [global::System.Xml.Serialization.XmlElement(ElementName = "CompanyName")]
    [JsonProperty("CompanyName")]
    [JsonPropertyName("CompanyName")]
    public string? CompanyName
    {
        get => _companyName;
        set => _companyName = value.StringInternOptional(
            interningRequired: true);
    }

    /// <summary>
    /// The only company detail that FullCompanyLabel shows both with and without a company name.
    /// </summary>
    string? _companyEmailAddress;

    /// <summary>
    /// Email address of the company of the user.
    /// </summary>
    [JsonDocumentation("Email address of the company of the user active when the result set was created.", Example = "info@example.com", AvailableSince = "22.0")]
    [global::System.Xml.Serialization.XmlElement(ElementName = "CompanyEmailAddress")]
    [JsonProperty("CompanyEmailAddress")]
    [JsonPropertyName("CompanyEmailAddress")]
    public string? CompanyEmailAddress
    {
        get => _companyEmailAddress;
        set => _companyEmailAddress = value.StringInternOptional(
            interningRequired: true);
    }

    string? _companyCoCNumber;

    /// <summary>
    /// CoC number of the company of the user.
    /// </summary>
    [JsonDocumentation("Chamber of Commerce registration number of the company of the user active when the result set was created.", AvailableSince = "22.0")]
    [global::System.Xml.Serialization.XmlElement(ElementName = "CompanyCoCNumber")]
    [JsonProperty("CompanyCoCNumber")]
    [JsonPropertyName("CompanyCoCNumber")]
    public string? CompanyCoCNumber
    {
        get => _companyCoCNumber;
        set => _companyCoCNumber = value.StringInternOptional(
            interningRequired: true);
    }

    string? _companyCity;

    /// <summary>
    /// City of the company of the user.
    /// </summary>
    [JsonDocumentation("City of the company of the user active when the result set was created.", AvailableSince = "22.0")]
    [global::System.Xml.Serialization.XmlElement(ElementName = "CompanyCity")]
    [JsonProperty("CompanyCity")]
    [JsonPropertyName("CompanyCity")]
    public string? CompanyCity
    {
        get => _companyCity;
        set => _companyCity = value.StringInternOptional(
            interningRequired: true);
    }

    string? _companySiretNumber;

    /// <summary>
    /// SIRET number of the company of the user.
    /// </summary>
    [JsonDocumentation("French SIRET establishment number of the company of the user active when the result set was created.", AvailableSince = "22.0")]
    [global::System.Xml.Serialization.XmlElement(ElementName = "CompanySiretNumber")]
    [JsonProperty("CompanySiretNumber")]
    [JsonPropertyName("CompanySiretNumber")]
    public string? CompanySiretNumber
    {
        get => _companySiretNumber;
        set => _companySiretNumber = value.StringInternOptional(
            interningRequired: true);
    }

    string? _companyRsinNumber;

    /// <summary>
    /// RSIN number of the company of the user.
    /// </summary>
    [JsonDocumentation("Dutch RSIN number of the company of the user active when the result set was created.", AvailableSince = "22.0")]
    [global::System.Xml.Serialization.XmlElement(ElementName = "CompanyRsinNumber")]
    [JsonProperty("CompanyRsinNumber")]
    [JsonPropertyName("CompanyRsinNumber")]
    public string? CompanyRsinNumber
    {
        get => _companyRsinNumber;
        set => _companyRsinNumber = value.StringInternOptional(
            interningRequired: true);
    }

    string? _companyIban;

    /// <summary>
    /// IBAN number of the company of the user.
    /// </summary>
    [JsonDocumentation("IBAN of the company of the user active when the result set was created.", AvailableSince = "22.0")]
    [global::System.Xml.Serialization.XmlElement(ElementName = "CompanyIban")]
    [JsonProperty("CompanyIban")]
    [JsonPropertyName("CompanyIban")]
    public string? CompanyIban
    {
        get => _companyIban;
        set => _companyIban = value.StringInternOptional(
            interningRequired: true);
    }

    string? _companyBic;

    /// <summary>
    /// BIC of the company of the user.
    /// </summary>
    [JsonDocumentation("BIC of the company of the user active when the result set was created.", AvailableSince = "22.0")]
    [global::System.Xml.Serialization.XmlElement(ElementName = "CompanyBic")]
    [JsonProperty("CompanyBic")]
    [JsonPropertyName("CompanyBic")]
    public string? CompanyBic
    {
        get => _companyBic;
        set => _companyBic = value.StringInternOptional(
            interningRequired: true);
    }

    /// <summary>
    /// Shown in FullCompanyLabel only when CompanyName is non-empty.
    /// </summary>
    string? _companyVatNumber;

    /// <summary>
    /// VAT number of the company of the user.
    /// </summary>
    [JsonDocumentation("VAT number of the company of the user active when the result set was created.", AvailableSince = "22.0")]
    [global::System.Xml.Serialization.XmlElement(ElementName = "CompanyVatNumber")]
    [JsonProperty("CompanyVatNumber")]
    [JsonPropertyName("CompanyVatNumber")]
    public string? CompanyVatNumber
    {
        get => _companyVatNumber;
        set => _companyVatNumber = value.StringInternOptional(
            interningRequired: true);
    }

    /// <summary>
    /// Also shown in FullCompanyLabel only when CompanyName is non-empty.
    /// </summary>
    string? _companyWageTaxNumber;

    /// <summary>
    /// Wage tax number of the company of the user.
    /// </summary>
    [JsonDocumentation("Wage tax number of the company of the user active when the result set was created.", AvailableSince = "25.0")]
    [global::System.Xml.Serialization.XmlElement(ElementName = "CompanyWageTaxNumber")]
    [JsonProperty("CompanyWageTaxNumber")]
    [JsonPropertyName("CompanyWageTaxNumber")]

    public string? CompanyWageTaxNumber
    {
        get => _companyWageTaxNumber;
        set => _companyWageTaxNumber = value.StringInternOptional(
            interningRequired: true);
    }


    /// <summary>
    /// Last item in FullCompanyLabel, and only when CompanyName is non-empty.
    /// </summary>
    string? _companyGlnNumber;

    /// <summary>
    /// GLN number of the company of the user.
    /// </summary>
    
    [JsonDocumentation("Global Location Number of the company of the user active when the result set was created.", AvailableSince = "25.0")]
    [global::System.Xml.Serialization.XmlElement(ElementName = "CompanyGlnNumber")]
    [JsonProperty("CompanyGlnNumber")]
    [JsonPropertyName("CompanyGlnNumber")]
    public string? CompanyGlnNumber
    {
        get => _companyGlnNumber;
        set => _companyGlnNumber = value.StringInternOptional(
            interningRequired: true);
    }

    string? _companyCurrencyCode;

    /// <summary>
    /// Currency code of the company of the user.
    /// </summary>
    [JsonDocumentation("Currency code of the company of the user active when the result set was created.", Example="EUR", AvailableSince="25.0")]
    [global::System.Xml.Serialization.XmlElement(ElementName = "CompanyCurrencyCode")]
    [JsonProperty("CompanyCurrencyCode")]
    [JsonPropertyName("CompanyCurrencyCode")]
    public string? CompanyCurrencyCode
    {
        get => _companyCurrencyCode;
        set => _companyCurrencyCode = value.StringInternOptional(
            interningRequired: true);
    }

    /// <summary>
    /// Shown in FullCompanyLabel only when CompanyName is non-empty.
    /// </summary>
    string? _companyPhone;

    /// <summary>
    /// Phone of the company of the user.
    /// </summary>
    [JsonDocumentation("Phone number of the company of the user active when the result set was created.", AvailableSince = "22.0")]
    [global::System.Xml.Serialization.XmlElement(ElementName = "CompanyPhone")]
    [JsonProperty("CompanyPhone")]
    [JsonPropertyName("CompanyPhone")]
    public string? CompanyPhone
    {
        get => _companyPhone;
        set => _companyPhone = value.StringInternOptional(
            interningRequired: true);
    }

    /// <summary>
    /// Shown in FullCompanyLabel only when CompanyName is non-empty.
    /// </summary>
    string? _companyWebSite;

    /// <summary>
    /// Web site of the company of the user.
    /// </summary>
    [JsonDocumentation("Website of the company of the user active when the result set was created.", Format = "uri", AvailableSince = "22.0")]
    [global::System.Xml.Serialization.XmlElement(ElementName = "CompanyWebSite")]
    [JsonProperty("CompanyWebSite")]
    [JsonPropertyName("CompanyWebSite")]
    public string? CompanyWebSite
    {
        get => _companyWebSite;
        set => _companyWebSite = value.StringInternOptional(
            interningRequired: true);
    }


    string? _companyCountry;

    /// <summary>
    /// The country of the company of the user.
    /// </summary>
    [JsonDocumentation("Country of the company of the user active when the result set was created.", AvailableSince = "24.0")]
    [global::System.Xml.Serialization.XmlElement(ElementName = "CompanyCountry")]
    [JsonProperty("CompanyCountry")]
    [JsonPropertyName("CompanyCountry")]
    public string? CompanyCountry
    {
        get => _companyCountry;
        set => _companyCountry = value.StringInternOptional(
            interningRequired: true);
    }


    string? _companyState;

    /// <summary>
    /// The State of the company of the user.
    /// </summary>
    [JsonDocumentation("State or province of the company of the user active when the result set was created.", AvailableSince = "24.0")]
    [global::System.Xml.Serialization.XmlElement(ElementName = "CompanyState")]
    [JsonProperty("CompanyState")]
    [JsonPropertyName("CompanyState")]
    public string? CompanyState
    {
        get => _companyState;
        set => _companyState = value.StringInternOptional(
            interningRequired: true);
    }


    /// <summary>
    /// A value type with no interning. Merge fills it with ??=, so zero counts as a value and is
    /// kept.
    /// </summary>
    Int32? _companyFullTimeEmployees;

    /// <summary>
    /// The number of full-time employees of the company of the user.
    /// </summary>
    [JsonDocumentation("Number of full-time employees of the company of the user active when the result set was created.", AvailableSince = "24.0")]
    [global::System.Xml.Serialization.XmlElement(ElementName = "CompanyFullTimeEmployees")]
    [JsonProperty("CompanyFullTimeEmployees")]
    [JsonPropertyName("CompanyFullTimeEmployees")]
    public Int32? CompanyFullTimeEmployees
    {
        get => _companyFullTimeEmployees;
        set => _companyFullTimeEmployees = value;
    }


    /// <summary>
    /// Stored as given with no Kind conversion. Merge also fills it with ??=, so only null is
    /// replaced.
    /// </summary>
    DateTime? _companyDateEstablished;

    /// <summary>
    /// The date the company of the user was established.
    /// </summary>
    [JsonDocumentation("Date the company of the user was established.", Example = "2000-01-01T00:00:00Z", AvailableSince = "24.0")]
    [global::System.Xml.Serialization.XmlElement(ElementName = "CompanyDateEstablished")]
    [JsonProperty("CompanyDateEstablished")]
    [JsonPropertyName("CompanyDateEstablished")]
    public DateTime? CompanyDateEstablished
    {
        get => _companyDateEstablished;
        set => _companyDateEstablished = value;
    }


    /// <summary>
    /// The JSON and XML name is CompanyLegalStructure while the property is CompanyLegalForm.
    /// AddExceptionProperties uses company-legal-form, so each channel needs its own name.
    /// </summary>
    string? _companyLegalForm;

    /// <summary>
    /// The legal structure of the company of the user.
    /// </summary>
    [JsonDocumentation("Legal structure of the company of the user active when the result set was created.", AvailableSince = "25.0")]
    [global::System.Xml.Serialization.XmlElement(ElementName = "CompanyLegalStructure")]
    [JsonProperty("CompanyLegalStructure")]
    [JsonPropertyName("CompanyLegalStructure")]
    public string? CompanyLegalForm
    {
        get => _companyLegalForm;
        set => _companyLegalForm = value.StringInternOptional(
            interningRequired: true);
    }

    string? _companyPaypalIdentifier;

    /// <summary>
    /// The PayPal identifier of the company of the user.
    /// </summary>
    [JsonDocumentation("PayPal identifier of the company of the user active when the result set was created.", AvailableSince = "24.0")]
    [global::System.Xml.Serialization.XmlElement(ElementName = "CompanyPaypalIdentifier")]
    [JsonProperty("CompanyPaypalIdentifier")]
    [JsonPropertyName("CompanyPaypalIdentifier")]
    public string? CompanyPaypalIdentifier
    {
        get => _companyPaypalIdentifier;
        set => _companyPaypalIdentifier = value.StringInternOptional(
            interningRequired: true);
    }


    string? _companyTradenames;

    /// <summary>
    /// The trade names of the company of the user.
    /// </summary>
    [JsonDocumentation("Trade names of the company of the user active when the result set was created.", AvailableSince = "24.0")]
    [global::System.Xml.Serialization.XmlElement(ElementName = "CompanyTradenames")]
    [JsonProperty("CompanyTradenames")]
    [JsonPropertyName("CompanyTradenames")]
    public string? CompanyTradenames
    {
        get => _companyTradenames;
        set => _companyTradenames = value.StringInternOptional(
            interningRequired: true);
    }


    string? _companyAddressLine1;

    /// <summary>
    /// The first address line of the company of the user.
    /// </summary>
    [JsonDocumentation("First address line of the company of the user active when the result set was created.", AvailableSince = "24.0")]
    [global::System.Xml.Serialization.XmlElement(ElementName = "CompanyAddressLine1")]
    [JsonProperty("CompanyAddressLine1")]
    [JsonPropertyName("CompanyAddressLine1")]
    public string? CompanyAddressLine1
    {
        get => _companyAddressLine1;
        set => _companyAddressLine1 = value.StringInternOptional(
            interningRequired: true);
    }


    string? _companyAddressLine2;

    /// <summary>
    /// The second address line of the company of the user.
    /// </summary>
    [JsonDocumentation("Second address line of the company of the user active when the result set was created.", AvailableSince = "24.0")]
    [global::System.Xml.Serialization.XmlElement(ElementName = "CompanyAddressLine2")]
    [JsonProperty("CompanyAddressLine2")]
    [JsonPropertyName("CompanyAddressLine2")]
    public string? CompanyAddressLine2
    {
        get => _companyAddressLine2;
        set => _companyAddressLine2 = value.StringInternOptional(
            interningRequired: true);
    }


    string? _companyAddressLine3;

    /// <summary>
    /// The third address line of the company of the user.
    /// </summary>
    [JsonDocumentation("Third address line of the company of the user active when the result set was created.", AvailableSince = "25.0")]
    [global::System.Xml.Serialization.XmlElement(ElementName = "CompanyAddressLine3")]
    [JsonProperty("CompanyAddressLine3")]
    [JsonPropertyName("CompanyAddressLine3")]
    public string? CompanyAddressLine3
    {
        get => _companyAddressLine3;
        set => _companyAddressLine3 = value.StringInternOptional(
            interningRequired: true);
    }

    string? _companyPostalCode;


    /// <summary>
    /// The postal code of the company of the user.
    /// </summary>
    [JsonDocumentation("Postal code of the company of the user active when the result set was created.", AvailableSince = "24.0")]
    [global::System.Xml.Serialization.XmlElement(ElementName = "CompanyPostalCode")]
    [JsonProperty("CompanyPostalCode")]
    [JsonPropertyName("CompanyPostalCode")]
    public string? CompanyPostalCode
    {
        get => _companyPostalCode;
        set => _companyPostalCode = value.StringInternOptional(
            interningRequired: true);
    }

    /// <summary>
    /// Merged and added to exception data, but used in neither label getter.
    /// </summary>
    string? _cognitoUserId;

    /// <summary>
    /// Identifier of the user in AWS Cognito.
    /// </summary>
    [JsonDocumentation("Identifier of the user in AWS Cognito.", AvailableSince = "22.0")]
    [global::System.Xml.Serialization.XmlElement(ElementName = "CognitoUserId")]
    [JsonProperty("CognitoUserId")]
    [JsonPropertyName("CognitoUserId")]
    public string? CognitoUserId
    {
        get => _cognitoUserId;
        set => _cognitoUserId = value.StringInternOptional(
            interningRequired: true);
    }

    string? _title;

    /// <summary>
    /// Title of the user.
    /// </summary>
    [JsonDocumentation("Title of the user.", AvailableSince = "22.0")]
    [global::System.Xml.Serialization.XmlElement(ElementName = "Title")]
    [JsonProperty("Title")]
    [JsonPropertyName("Title")]
    public string? Title
    {
        get => _title;
        set => _title = value.StringInternOptional(
            interningRequired: true);
    }

    string? _nationality;

    /// <summary>
    /// Nationality of the user.
    /// </summary>
    [JsonDocumentation("Nationality of the user.", AvailableSince = "22.0")]
    [global::System.Xml.Serialization.XmlElement(ElementName = "Nationality")]
    [JsonProperty("Nationality")]
    [JsonPropertyName("Nationality")]
    public string? Nationality
    {
        get => _nationality;
        set => _nationality = value.StringInternOptional(
            interningRequired: true);
    }

    string? _gender;

    /// <summary>
    /// Gender of the user.
    /// </summary>
    [JsonDocumentation("Gender of the user.", AvailableSince = "22.0")]
    [global::System.Xml.Serialization.XmlElement(ElementName = "Gender")]
    [JsonProperty("Gender")]
    [JsonPropertyName("Gender")]
    public string? Gender
    {
        get => _gender;
        set => _gender = value.StringInternOptional(
            interningRequired: true);
    }

    string? _language;

    /// <summary>
    /// Language of the user.
    /// </summary>
    [JsonDocumentation("User interface language of the user, in ISO 639-1 format (two characters, lower case).", Example = "en", AvailableSince = "22.0")]
    [global::System.Xml.Serialization.XmlElement(ElementName = "Language")]
    [JsonProperty("Language")]
    [JsonPropertyName("Language")]
    public string? Language
    {
        get => _language;
        // Null is always accepted and clears the language. Any other value, including an empty
        // string, must pass IsValidDisplayLanguage for this owner, or a DraritixSqlException with
        // code "itgenuio003" is thrown and the old value stays in place. The message and the hint
        // are both looked up through the translations.
        set
        {
            // The check and both translation lookups use this instance's _owner and
            // _executionOptions. Values set by Clone or Merge are therefore judged against the
            // receiving instance's state.
            if (value != null && !KnownLanguages.IsValidDisplayLanguage(this._owner, _executionOptions, value))
                throw new DraritixSqlException(
                    this._owner,
                    _executionOptions,
                    "itgenuio003",
                    StringifyFormat.FormatSafe(TranslationsManual.GetTranslationOfKey(this._owner, _executionOptions, "fenladex_basics_uin003_user_message_par1"), value),
                    TranslationsManual.GetTranslationOfKey(this._owner, _executionOptions, "fenladex_basics_uin003_hint"));

            _language = value.StringInternOptional(
                interningRequired: true);
        }
    }

    string? _mobileNumber;

    /// <summary>
    /// Mobile number of the user.
    /// </summary>
    [JsonDocumentation("Mobile phone number of the user.", AvailableSince = "22.0")]
    [global::System.Xml.Serialization.XmlElement(ElementName = "MobileNumber")]
    [JsonProperty("MobileNumber")]
    [JsonPropertyName("MobileNumber")]
    public string? MobileNumber
    {
        get => _mobileNumber;
        set => _mobileNumber = value.StringInternOptional(
            interningRequired: true);
    }

    string? _skype;

    /// <summary>
    /// Skype account of the user.
    /// </summary>
    [JsonDocumentation("Skype account of the user.", AvailableSince = "22.0")]
    [global::System.Xml.Serialization.XmlElement(ElementName = "Skype")]
    [JsonProperty("Skype")]
    [JsonPropertyName("Skype")]
    public string? Skype
    {
        get => _skype;
        set => _skype = value.StringInternOptional(
            interningRequired: true);
    }

    string? _twitter;

    /// <summary>
    /// Twitter account of the user.
    /// </summary>
    [JsonDocumentation("Twitter account of the user.", AvailableSince = "22.0")]
    [global::System.Xml.Serialization.XmlElement(ElementName = "Twitter")]
    [JsonProperty("Twitter")]
    [JsonPropertyName("Twitter")]
    public string? Twitter
    {
        get => _twitter;
        set => _twitter = value.StringInternOptional(
            interningRequired: true);
    }

    string? _linkedIn;

    /// <summary>
    /// LinkedIn account of the user.
    /// </summary>
    [JsonDocumentation("LinkedIn account of the user.", AvailableSince = "22.0")]
    [global::System.Xml.Serialization.XmlElement(ElementName = "LinkedIn")]
    [JsonProperty("LinkedIn")]
    [JsonPropertyName("LinkedIn")]
    public string? LinkedIn
    {
        get => _linkedIn;
        set => _linkedIn = value.StringInternOptional(
            interningRequired: true);
    }

    string? _webSite;

    /// <summary>
    /// Website of the user.
    /// </summary>
    [JsonDocumentation("Website of the user.", Format = "uri", AvailableSince = "22.0")]
    [global::System.Xml.Serialization.XmlElement(ElementName = "WebSite")]
    [JsonProperty("WebSite")]
    [JsonPropertyName("WebSite")]
    public string? WebSite
    {
        get => _webSite;
        set => _webSite = value.StringInternOptional(
            interningRequired: true);
    }

    /// <summary>
    /// Serialized as LastLogon. The setter does no conversion, so the value is UTC only when the
    /// caller supplies it that way.
    /// </summary>
    DateTime? _lastLogonUtc;

    /// <summary>
    /// The date and UTC time of the last login of the user.
    /// </summary>
    [JsonDocumentation("Date and time (UTC) of the last logon of the user.", Example = "2026-01-01T00:00:00Z", AvailableSince = "24.0")]
    [global::System.Xml.Serialization.XmlElement(ElementName = "LastLogon")]
    [JsonProperty("LastLogon")]
    [JsonPropertyName("LastLogon")]
    public DateTime? LastLogonUtc
    {
        get => _lastLogonUtc;
        set => _lastLogonUtc = value;
    }

    string? _pictureUrl;

    /// <summary>
    /// Address of the users picture.
    /// </summary>
    [JsonDocumentation("Address of the user's picture.", Format = "uri", AvailableSince = "22.0")]
    [global::System.Xml.Serialization.XmlElement(ElementName = "PictureUrl")]
    [JsonProperty("PictureUrl")]
    [JsonPropertyName("PictureUrl")]
    public string? PictureUrl
    {
        get => _pictureUrl;
        set => _pictureUrl = value.StringInternOptional(
            interningRequired: true);
    }

    /// <summary>
    /// The array is held by reference. Clone and Merge hand the same array to another instance, so
    /// changing bytes in place shows up in both.
    /// </summary>
    byte[]? _pictureBlob;

    /// <summary>
    /// Raw bytes of the users picture.
    /// </summary>
    [JsonDocumentation("Raw bytes of the user's picture.", AvailableSince = "22.0")]
    [global::System.Xml.Serialization.XmlElement(ElementName = "PictureBlob")]
    [JsonProperty("PictureBlob")]
    [JsonPropertyName("PictureBlob")]
    public byte[]? PictureBlob
    {
        get => _pictureBlob;
        set => _pictureBlob = value;
    }

    /// <summary>
    /// Stored without interning. Merge copies it only together with PictureBlob.
    /// </summary>
    string? _pictureMimeType;

    /// <summary>
    /// MIME type of the users picture.
    /// </summary>
    [JsonDocumentation("MIME type of the user's picture.", Example = "image/png", AvailableSince = "22.0")]
    [global::System.Xml.Serialization.XmlElement(ElementName = "PictureMimeType")]
    [JsonProperty("PictureMimeType")]
    [JsonPropertyName("PictureMimeType")]
    public string? PictureMimeType
    {
        get => _pictureMimeType;
        set => _pictureMimeType = value;
    }

    /// <summary>
    /// Clones the instance.
    /// </summary>
    /// <param name="owner">Owning information.</param>
    /// <param name="executionOptions">Options for execution.</param>
    /// <returns>Cloned instance.</returns>
    public UserInformation Clone(
        GlobalState owner,
        ExecutionOptions executionOptions)
    {
        // FullName is read through the getter, so a composed name becomes an explicit one in the
        // clone; with FirstName "Anna" and LastName "Berg", the clone keeps "Anna Berg" even after
        // its FirstName changes. A non-empty LogOnCode becomes the clone's
        // LogOnCodeWithOptionalOs; an empty one makes discovery run again. Language is validated
        // against the new owner, and the object initializer runs after the constructor.
        return new UserInformation(owner, executionOptions, FullName, LogOnCode, Language)
        {
            CognitoUserId            = CognitoUserId,
            CompanyAddressLine1      = CompanyAddressLine1,
            CompanyAddressLine2      = CompanyAddressLine2,
            CompanyAddressLine3      = CompanyAddressLine3,
            CompanyBic               = CompanyBic,
            CompanyCity              = CompanyCity,
            CompanyCoCNumber         = CompanyCoCNumber,
            CompanyCountry           = CompanyCountry,
            CompanyCurrencyCode      = CompanyCurrencyCode,
            CompanyDateEstablished   = CompanyDateEstablished,
            CompanyEmailAddress      = CompanyEmailAddress,
            CompanyFullTimeEmployees = CompanyFullTimeEmployees,
            CompanyGlnNumber         = CompanyGlnNumber,
            CompanyIban              = CompanyIban,
            CompanyId                = CompanyId,
            CompanyLegalForm         = CompanyLegalForm,
            CompanyName              = CompanyName,
            CompanyPaypalIdentifier  = CompanyPaypalIdentifier,
            CompanyPhone             = CompanyPhone,
            CompanyPostalCode        = CompanyPostalCode,
            CompanyRsinNumber        = CompanyRsinNumber,
            CompanySiretNumber       = CompanySiretNumber,
            CompanyState             = CompanyState,
            CompanyTradenames        = CompanyTradenames,
            CompanyVatNumber         = CompanyVatNumber,
            CompanyWageTaxNumber     = CompanyWageTaxNumber,
            CompanyWebSite           = CompanyWebSite,
            EmailAddress             = EmailAddress,
            FirstName                = FirstName,
            Gender                   = Gender,
            Id                       = Id,
            LastLogonUtc             = LastLogonUtc,
            LastName                 = LastName,
            LinkedIn                 = LinkedIn,
            MiddleName               = MiddleName,
            MobileNumber             = MobileNumber,
            Nationality              = Nationality,
            PhoneNumber              = PhoneNumber,
            PictureBlob              = PictureBlob,
            PictureMimeType          = PictureMimeType,
            PictureUrl               = PictureUrl,
            Skype                    = Skype,
            Title                    = Title,
            Twitter                  = Twitter,
            WebSite                  = WebSite
        };
    }

    /// <summary>
    /// Converter from .NET type OfficeUserInformation to UserInformation.
    /// </summary>
    /// <param name="owner">Owning information.</param>
    /// <param name="executionOptions">Options for execution.</param>
    /// <param name="officeUserInformation">Office user information.</param>
    /// <returns>(Supplemented) user information.</returns>
    public static UserInformation FromOfficeUserInformation(
        GlobalState owner,
        ExecutionOptions executionOptions,
        OfficeUserInformation? officeUserInformation)
    {
        // A null argument gives null for every constructor input, so discovery runs and no
        // language check happens. The initializer runs after the constructor. When FriendlyName is
        // null, FullName later composes from the FirstName and LastName set here.
        return new UserInformation(
            owner,
            executionOptions,
            officeUserInformation?.FriendlyName,
            officeUserInformation?.PreferredPlatformUserSigninName,
            null)
        {
            FirstName    = officeUserInformation?.FirstName,
            LastName     = officeUserInformation?.LastName,
            EmailAddress = officeUserInformation?.EmailAddress,
            PhoneNumber  = officeUserInformation?.PhoneNumber
        };
    }

    /// <summary>
    /// Merges the lead and supplementing facts into one instance.
    /// </summary>
    [return: NotNullIfNotNull("lead")]
    public static UserInformation Merge(GlobalState owner, ExecutionOptions executionOptions, UserInformation? lead, UserInformation? sup)
    {
        // Returns lead unchanged, even when it is null as well, which makes the result null.
        if (sup == null)
            return lead;

        // Returns the sup instance itself, not a copy, so later changes to the result also change
        // the caller's sup.
        if (lead == null && sup != null)
            return sup;

        // Fills lead in place and returns it; sup is only read. A null or empty value on lead
        // takes sup's value, even when that is null too. Any non-empty lead value wins, except
        // Language.
        if (lead != null && sup != null)
        {
            // Runs before first and last names are merged, and the getter composes. A lead with
            // any name part keeps composing, while a lead with none stores sup's full name,
            // composed or explicit, as an explicit value.
            if (String.IsNullOrEmpty(lead.FullName)) lead.FullName = sup.FullName;
            if (String.IsNullOrEmpty(lead.CompanyId)) lead.CompanyId = sup.CompanyId;
            if (String.IsNullOrEmpty(lead.CompanyName)) lead.CompanyName = sup.CompanyName;
            if (String.IsNullOrEmpty(lead.CompanyIban)) lead.CompanyIban = sup.CompanyIban;
            if (String.IsNullOrEmpty(lead.CompanyBic)) lead.CompanyBic = sup.CompanyBic;
            if (String.IsNullOrEmpty(lead.CompanyPhone)) lead.CompanyPhone = sup.CompanyPhone;
            if (String.IsNullOrEmpty(lead.CompanySiretNumber)) lead.CompanySiretNumber = sup.CompanySiretNumber;
            if (String.IsNullOrEmpty(lead.CompanyRsinNumber)) lead.CompanyRsinNumber = sup.CompanyRsinNumber;
            if (String.IsNullOrEmpty(lead.CompanyCity)) lead.CompanyCity = sup.CompanyCity;
            if (String.IsNullOrEmpty(lead.CompanyCoCNumber)) lead.CompanyCoCNumber = sup.CompanyCoCNumber;
            if (String.IsNullOrEmpty(lead.CompanyEmailAddress)) lead.CompanyEmailAddress = sup.CompanyEmailAddress;
            if (String.IsNullOrEmpty(lead.CompanyVatNumber)) lead.CompanyVatNumber = sup.CompanyVatNumber;
            if (String.IsNullOrEmpty(lead.CompanyWageTaxNumber)) lead.CompanyWageTaxNumber = sup.CompanyWageTaxNumber;
            if (String.IsNullOrEmpty(lead.CompanyGlnNumber)) lead.CompanyGlnNumber = sup.CompanyGlnNumber;
            if (String.IsNullOrEmpty(lead.CompanyCurrencyCode)) lead.CompanyCurrencyCode = sup.CompanyCurrencyCode;
            if (String.IsNullOrEmpty(lead.CompanyWebSite)) lead.CompanyWebSite = sup.CompanyWebSite;
            if (String.IsNullOrEmpty(lead.CompanyCountry)) lead.CompanyCountry = sup.CompanyCountry;
            if (String.IsNullOrEmpty(lead.CompanyState)) lead.CompanyState = sup.CompanyState;
            if (String.IsNullOrEmpty(lead.CompanyPostalCode)) lead.CompanyPostalCode = sup.CompanyPostalCode;
            if (String.IsNullOrEmpty(lead.CompanyAddressLine1)) lead.CompanyAddressLine1 = sup.CompanyAddressLine1;
            if (String.IsNullOrEmpty(lead.CompanyAddressLine2)) lead.CompanyAddressLine2 = sup.CompanyAddressLine2;
            if (String.IsNullOrEmpty(lead.CompanyAddressLine3)) lead.CompanyAddressLine3 = sup.CompanyAddressLine3;
            if (String.IsNullOrEmpty(lead.CompanyLegalForm)) lead.CompanyLegalForm = sup.CompanyLegalForm;
            if (String.IsNullOrEmpty(lead.CompanyPaypalIdentifier)) lead.CompanyPaypalIdentifier = sup.CompanyPaypalIdentifier;
            if (String.IsNullOrEmpty(lead.CompanyTradenames)) lead.CompanyTradenames = sup.CompanyTradenames;

            // For these value types only null counts as missing, so a default DateTime or a zero
            // employee count on lead is kept.
            lead.CompanyDateEstablished ??= sup.CompanyDateEstablished;
            lead.CompanyFullTimeEmployees ??= sup.CompanyFullTimeEmployees;

            if (String.IsNullOrEmpty(lead.EmailAddress)) lead.EmailAddress = sup.EmailAddress;
            if (String.IsNullOrEmpty(lead.FirstName)) lead.FirstName = sup.FirstName;
            if (String.IsNullOrEmpty(lead.Gender)) lead.Gender = sup.Gender;
            if (String.IsNullOrEmpty(lead.Id)) lead.Id = sup.Id;

            // Example: lead "en" and sup "nl" give "nl"; lead "de" and sup "nl" give "de". The
            // validating setter runs against lead's owner, so a value copied from sup can throw
            // DraritixSqlException.
            if (String.IsNullOrEmpty(lead.Language))
            {
                lead.Language = sup.Language;
            }
            else if (lead.Language == "en" && !String.IsNullOrEmpty(sup.Language))
            {
                lead.Language = sup.Language;
            }

            lead.LastLogonUtc ??= sup.LastLogonUtc;

            if (String.IsNullOrEmpty(lead.LastName)) lead.LastName = sup.LastName;
            if (String.IsNullOrEmpty(lead.LinkedIn)) lead.LinkedIn = sup.LinkedIn;

            // The extra check on sup keeps a null lead code from becoming "" and skips the setter
            // when there is nothing to copy.
            if (String.IsNullOrEmpty(lead.LogOnCode) && !String.IsNullOrEmpty(sup.LogOnCode))
                lead.LogOnCode = sup.LogOnCode;
            if (String.IsNullOrEmpty(lead.MiddleName)) lead.MiddleName = sup.MiddleName;
            if (String.IsNullOrEmpty(lead.MobileNumber)) lead.MobileNumber = sup.MobileNumber;
            if (String.IsNullOrEmpty(lead.Nationality)) lead.Nationality = sup.Nationality;
            if (String.IsNullOrEmpty(lead.PhoneNumber)) lead.PhoneNumber = sup.PhoneNumber;

            // Blob and MIME type move as a pair, so lead never pairs sup's bytes with its own MIME
            // type. A lead that has a blob but no MIME type stays that way.
            if (lead.PictureBlob == null)
            {
                lead.PictureBlob = sup.PictureBlob;
                lead.PictureMimeType = sup.PictureMimeType;
            }

            // Filled independently of the blob, so the URL and the bytes may come from different
            // sources.
            if (String.IsNullOrEmpty(lead.PictureUrl)) lead.PictureUrl = sup.PictureUrl;
            if (String.IsNullOrEmpty(lead.Skype)) lead.Skype = sup.Skype;
            if (String.IsNullOrEmpty(lead.Title)) lead.Title = sup.Title;
            if (String.IsNullOrEmpty(lead.CognitoUserId)) lead.CognitoUserId = sup.CognitoUserId;
            if (String.IsNullOrEmpty(lead.Twitter)) lead.Twitter = sup.Twitter;
            if (String.IsNullOrEmpty(lead.WebSite)) lead.WebSite = sup.WebSite;
        }

        if (lead == null)
        {
            throw new DraritixSystemException(
                owner,
                executionOptions,
                "itgenuio002",
                "Leading source still empty after supplementing");
        }

        return lead!;
    }

    public void AddExceptionProperties(
        GlobalState owner,
        ExecutionOptions executionOptions,
        Exception ex,
        String prefix)
    {
        // Each key is prefix plus a fixed name; for example, prefix "user-" gives
        // "user-email-address". Strings are passed as they are, null included, while the nullable
        // date and number use the WhenNotNull variant. PictureBlob, PictureMimeType and
        // LogOnCodeWithOptionalOs are never added.
        ex.Data.AddOrKeepUntyped(owner, executionOptions, prefix + "cognito-user-id", CognitoUserId);
        ex.Data.AddOrKeepUntyped(owner, executionOptions, prefix + "email-address", EmailAddress);
        ex.Data.AddOrKeepUntyped(owner, executionOptions, prefix + "first-name", FirstName);
        // Reads the composing getter, so an empty name is recorded as "" rather than null.
        ex.Data.AddOrKeepUntyped(owner, executionOptions, prefix + "full-name", FullName);
        ex.Data.AddOrKeepUntyped(owner, executionOptions, prefix + "gender", Gender);
        ex.Data.AddOrKeepUntyped(owner, executionOptions, prefix + "id", Id);
        ex.Data.AddOrKeepUntyped(owner, executionOptions, prefix + "language", Language);
        // Formatted as 17 invariant digits running from year to milliseconds, so the text does not
        // depend on the current culture. The DateTime Kind is not recorded.
        ex.Data.AddOrKeepUntypedWhenNotNull(owner, executionOptions, prefix + "last-logon", LastLogonUtc?.ToString("yyyyMMddHHmmssfff", System.Globalization.CultureInfo.InvariantCulture));
        ex.Data.AddOrKeepUntyped(owner, executionOptions, prefix + "last-name", LastName);
        ex.Data.AddOrKeepUntyped(owner, executionOptions, prefix + "linkedin", LinkedIn);
        ex.Data.AddOrKeepUntyped(owner, executionOptions, prefix + "log-on-code", LogOnCode);
        ex.Data.AddOrKeepUntyped(owner, executionOptions, prefix + "middle-name", MiddleName);
        ex.Data.AddOrKeepUntyped(owner, executionOptions, prefix + "mobile-number", MobileNumber);
        ex.Data.AddOrKeepUntyped(owner, executionOptions, prefix + "nationality", Nationality);
        ex.Data.AddOrKeepUntyped(owner, executionOptions, prefix + "phone-number", PhoneNumber);
        ex.Data.AddOrKeepUntyped(owner, executionOptions, prefix + "picture-url", PictureUrl);
        ex.Data.AddOrKeepUntyped(owner, executionOptions, prefix + "skype", Skype);
        ex.Data.AddOrKeepUntyped(owner, executionOptions, prefix + "title", Title);
        ex.Data.AddOrKeepUntyped(owner, executionOptions, prefix + "twitter", Twitter);
        ex.Data.AddOrKeepUntyped(owner, executionOptions, prefix + "web-site", WebSite);
        ex.Data.AddOrKeepUntyped(owner, executionOptions, prefix + "company-address-line-1", CompanyAddressLine1);
        ex.Data.AddOrKeepUntyped(owner, executionOptions, prefix + "company-address-line-2", CompanyAddressLine2);
        ex.Data.AddOrKeepUntyped(owner, executionOptions, prefix + "company-address-line-3", CompanyAddressLine3);
        ex.Data.AddOrKeepUntyped(owner, executionOptions, prefix + "company-bic", CompanyBic);
        ex.Data.AddOrKeepUntyped(owner, executionOptions, prefix + "company-city", CompanyCity);
        ex.Data.AddOrKeepUntyped(owner, executionOptions, prefix + "company-coc-number", CompanyCoCNumber);
        ex.Data.AddOrKeepUntyped(owner, executionOptions, prefix + "company-country", CompanyCountry);
        ex.Data.AddOrKeepUntyped(owner, executionOptions, prefix + "company-currency-code", CompanyCurrencyCode);
        // Same 17-digit invariant pattern as last-logon. When there is no date, ?. yields null and
        // the WhenNotNull call receives it.
        ex.Data.AddOrKeepUntypedWhenNotNull(owner, executionOptions, prefix + "company-date-established", CompanyDateEstablished?.ToString("yyyyMMddHHmmssfff", System.Globalization.CultureInfo.InvariantCulture));
        ex.Data.AddOrKeepUntyped(owner, executionOptions, prefix + "company-email-address", CompanyEmailAddress);
        // Invariant culture keeps the digits free of culture-specific formatting.
        ex.Data.AddOrKeepUntypedWhenNotNull(owner, executionOptions, prefix + "company-full-time-employees", CompanyFullTimeEmployees?.ToString(System.Globalization.CultureInfo.InvariantCulture));
        ex.Data.AddOrKeepUntyped(owner, executionOptions, prefix + "company-gln-number", CompanyGlnNumber);
        // The key says company-iban-number although the property is CompanyIban. Code reading the
        // exception data must use this key.
        ex.Data.AddOrKeepUntyped(owner, executionOptions, prefix + "company-iban-number", CompanyIban);
        ex.Data.AddOrKeepUntyped(owner, executionOptions, prefix + "company-id", CompanyId);
        ex.Data.AddOrKeepUntyped(owner, executionOptions, prefix + "company-legal-form", CompanyLegalForm);
        ex.Data.AddOrKeepUntyped(owner, executionOptions, prefix + "company-name", CompanyName);
        ex.Data.AddOrKeepUntyped(owner, executionOptions, prefix + "company-paypal-id", CompanyPaypalIdentifier);
        ex.Data.AddOrKeepUntyped(owner, executionOptions, prefix + "company-phone", CompanyPhone);
        ex.Data.AddOrKeepUntyped(owner, executionOptions, prefix + "company-postal-code", CompanyPostalCode);
        ex.Data.AddOrKeepUntyped(owner, executionOptions, prefix + "company-rsin-number", CompanyRsinNumber);
        ex.Data.AddOrKeepUntyped(owner, executionOptions, prefix + "company-siret-number", CompanySiretNumber);
        ex.Data.AddOrKeepUntyped(owner, executionOptions, prefix + "company-state", CompanyState);
        ex.Data.AddOrKeepUntyped(owner, executionOptions, prefix + "company-tradenames", CompanyTradenames);
        ex.Data.AddOrKeepUntyped(owner, executionOptions, prefix + "company-vat-number", CompanyVatNumber);
        ex.Data.AddOrKeepUntyped(owner, executionOptions, prefix + "company-wage-tax-number", CompanyWageTaxNumber);
        ex.Data.AddOrKeepUntyped(owner, executionOptions, prefix + "company-web-site", CompanyWebSite);
    }
}
