/*
 * Holds the connection, licence and profile record for one cloud data container, read and written
 * as JSON through both Newtonsoft.Json and System.Text.Json, so each property carries a matching
 * name attribute for each library and a JsonDocumentation attribute that describes it. Besides
 * holding data, the class uses its own fields in two ways. AddExceptionProperties copies a chosen
 * subset of them into an exception's Data under keys that start with a prefix the caller chooses.
 * CheckAllowed throws when the database record or its license is missing, or when ProviderLicensed
 * is false. No method here changes a property, so every method works only on what a caller or a
 * deserializer has set beforehand.
 */
using System;
using System.Text.Json.Serialization;

using Draritix.Basics;

namespace Draritix.Data.Cloud;

/// <summary>
/// Connection and licensing information of one data container of Draritix Cloud, as shared
/// between the client and Draritix Data Guard: the driver and its credentials, license
/// status and rate limits, and a copy of company and user profile fields kept for
/// diagnostics.
/// </summary>
[JsonDocumentation(
    "Connection and licensing information of one data container of Draritix Cloud, as shared between the client and Draritix Data Guard: the driver and its credentials, license status and rate limits, and a copy of company and user profile fields kept for diagnostics.",
    Title = "Cloud Data Container Connection Info",
    AvailableSince = "26.0"
    
    // SampleJson not here for simplicity.
)]
public class  CloudDataContainerConnectionInfo 
{
    /// <summary>
    /// AddExceptionProperties writes this value under the key suffix "alias". The Newtonsoft and
    /// System.Text.Json attributes on each property must carry the same name, or JSON written by
    /// one library will not fill that property when read by the other. The same holds for every
    /// property that follows.
    /// </summary>
    [JsonDocumentation(
        "Alias of the data container within the database, as defined in Draritix Cloud.",
        AvailableSince = "26.0",
        
        Example = "EOL1")]
    [Newtonsoft.Json.JsonProperty("Alias")]
    [JsonPropertyName("Alias")]
    public string                                        Alias               { get; set; }

    /// <summary>
    /// Nullable, so a document without "Uid" leaves it null, and a reader can tell a missing
    /// identifier apart from a real one. AddExceptionProperties does not write it. The catch in
    /// CheckAllowed reports the database's Uid, not this one.
    /// </summary>
    [JsonDocumentation(
        "Unique identifier of the data container.",
        AvailableSince = "26.0",
        
        Example = "3f2504e0-4f89-11d3-9a0c-0305e82c3301")]
    [Newtonsoft.Json.JsonProperty("Uid")]
    [JsonPropertyName("Uid")]
    public Guid?                                         Uid                 { get; set; }

    /// <summary>
    /// A plain long, so a document that omits "Id" deserializes to 0. The exception data key "id"
    /// in AddExceptionProperties takes the text DataContainerId, not this number.
    /// </summary>
    [JsonDocumentation(
        "Identifier of the data container in Draritix Cloud.",
        AvailableSince = "26.0",
        
        Example = "1")]
    [Newtonsoft.Json.JsonProperty("Id")]
    [JsonPropertyName("Id")]
    public long                                          Id                  { get; set; }
    
    /// <summary>
    /// Not nullable, so a missing value reads as 0 and ties with any container given 0. This class
    /// does not sort by it. It only reports it under the "order" key in AddExceptionProperties.
    /// </summary>
    [JsonDocumentation(
        "Order in which this data container is opened relative to the other data containers of the database.",
        AvailableSince = "26.0",
        
        Example = "1")]
    [Newtonsoft.Json.JsonProperty("ExecutionOrder")]
    [JsonPropertyName("ExecutionOrder")]
    public int                                           ExecutionOrder      { get; set; }
    
    /// <summary>
    /// First part of Label. When Name is null, StringBuilder.Append adds nothing, so Label becomes
    /// ": " plus Description, or an empty string when Description is empty too.
    /// </summary>
    [JsonDocumentation(
        "Name of the data container.",
        AvailableSince = "26.0",
        
        Example = "Exact Online")]
    [Newtonsoft.Json.JsonProperty("Name")]
    [JsonPropertyName("Name")]
    public string                                        Name                { get; set; }
    
    /// <summary>
    /// AddExceptionProperties files this text, not the numeric Id, under the "id" key, so changing
    /// what it holds changes what diagnostics show as the container id.
    /// </summary>
    [JsonDocumentation(
        "Identifier of the data container, as text, used in diagnostics and error messages.",
        AvailableSince = "26.0"
        
        // No example here.
    )]
    [Newtonsoft.Json.JsonProperty("DataContainerId")]
    [JsonPropertyName("DataContainerId")]
    public string                                        DataContainerId     { get; set; }
    
    /// <summary>
    /// The "uri" format is set only on the documentation attribute. The property itself is a plain
    /// string, and nothing in this class parses it or checks that it is a valid address.
    /// </summary>
    [JsonDocumentation(
        "Redirect address used the last time an OAuth authorisation flow was completed for this data container.",
        AvailableSince = "26.0",
        
        Format = "uri"
        // No example here.
    )]
    [Newtonsoft.Json.JsonProperty("CopyRedirectUrl")]
    [JsonPropertyName("CopyRedirectUrl")]
    public string                                        CopyRedirectUrl     { get; set; }
    
    /// <summary>
    /// Not among the fields AddExceptionProperties writes to exception data, and not read anywhere
    /// else in this class.
    /// </summary>
    [JsonDocumentation(
        "OAuth client identifier used the last time this data container was authorised.",
        AvailableSince = "26.0"
        
        // No example here.
    )]
    [Newtonsoft.Json.JsonProperty("CopyClientId")]
    [JsonPropertyName("CopyClientId")]
    public string                                        CopyClientId       { get; set; }
    
    /// <summary>
    /// Kept apart from CopyUserLanguage further down. Neither value is written to exception data,
    /// and this class never compares the two.
    /// </summary>
    [JsonDocumentation(
        "Copy of the language code of the user of this data container, as known to Draritix Cloud at the last update.",
        AvailableSince = "26.0",
        
        Example = "en-GB")]
    [Newtonsoft.Json.JsonProperty("CopyUserLanguageCode")]
    [JsonPropertyName("CopyUserLanguageCode")]
    public string                                        CopyUserLanguageCode       { get; set; }
    
    /// <summary>
    /// The five CopyDatabase strings and CopySubscriptionOwnerId are kept here only as text. None
    /// of them reaches exception data, and CheckAllowed takes its database details from its
    /// CloudDatabaseConnectionInfo argument, not from these copies.
    /// </summary>
    [JsonDocumentation(
        "Copy of the description of the database pool this data container's database belongs to, as known to Draritix Cloud at the last update.",
        AvailableSince = "26.0"
        
        // No example here.
    )]
    [Newtonsoft.Json.JsonProperty("CopyDatabasePoolDescription")]
    [JsonPropertyName("CopyDatabasePoolDescription")]
    public string                                        CopyDatabasePoolDescription       { get; set; }
    
    [JsonDocumentation(
        "Copy of the pricing tier of the database, as known to Draritix Cloud at the last update.",
        AvailableSince = "26.0"
        
        // No example here.
    )]
    [Newtonsoft.Json.JsonProperty("CopyDatabasePricingTier")]
    [JsonPropertyName("CopyDatabasePricingTier")]
    public string                                        CopyDatabasePricingTier       { get; set; }
    
    [JsonDocumentation(
        "Copy of the service tier of the database, as known to Draritix Cloud at the last update.",
        AvailableSince = "26.0"
        
        // No example here.
    )]
    [Newtonsoft.Json.JsonProperty("CopyDatabaseServiceTier")]
    [JsonPropertyName("CopyDatabaseServiceTier")]
    public string                                        CopyDatabaseServiceTier       { get; set; }
    
    [JsonDocumentation(
        "Copy of the version of the database, as text, as known to Draritix Cloud at the last update.",
        AvailableSince = "26.0"
        
        // No example here.
    )]
    [Newtonsoft.Json.JsonProperty("CopyDatabaseVersion")]
    [JsonPropertyName("CopyDatabaseVersion")]
    public string                                        CopyDatabaseVersion       { get; set; }
    
    /// <summary>
    /// Stored as a string despite the word Number. Ordering versions therefore needs parsing first:
    /// compared as plain strings, "10" sorts before "9".
    /// </summary>
    [JsonDocumentation(
        "Copy of the version number of the database, as known to Draritix Cloud at the last update.",
        AvailableSince = "26.0"
        
        // No example here.
    )]
    [Newtonsoft.Json.JsonProperty("CopyDatabaseVersionNumber")]
    [JsonPropertyName("CopyDatabaseVersionNumber")]
    public string                                        CopyDatabaseVersionNumber       { get; set; }
    
    [JsonDocumentation(
        "Copy of the identifier of the subscription owner of the database, as known to Draritix Cloud at the last update.",
        AvailableSince = "26.0"
        
        // No example here.
    )]
    [Newtonsoft.Json.JsonProperty("CopySubscriptionOwnerId")]
    [JsonPropertyName("CopySubscriptionOwnerId")]
    public string                                        CopySubscriptionOwnerId       { get; set; }    
    
    /// <summary>
    /// Non-nullable, unlike the Min, Max and Known counts that follow, so a missing value reads as
    /// 0 rather than null. AddExceptionProperties writes it under "partition-count".
    /// </summary>
    [JsonDocumentation(
        "Copy of the number of partitions of the data container, as known to Draritix Cloud at the last update.",
        AvailableSince = "26.0",
        
        Example = "1")]
    [Newtonsoft.Json.JsonProperty("CopyPartitionCount")]
    [JsonPropertyName("CopyPartitionCount")]
    public int                                           CopyPartitionCount   { get; set; }
    
    /// <summary>
    /// Null means no minimum has been stored. AddExceptionProperties passes the value, null
    /// included, under "partition-count-min".
    /// </summary>
    [JsonDocumentation(
        "Copy of the minimum number of partitions of the data container seen so far.",
        AvailableSince = "26.0",
        
        Example = "1")]
    [Newtonsoft.Json.JsonProperty("CopyPartitionCountMin")]
    [JsonPropertyName("CopyPartitionCountMin")]
    public int?                                          CopyPartitionCountMin   { get; set; }
    
    /// <summary>
    /// Nothing in this class checks Min against Max or against the plain count. Any ordering
    /// between them is up to whoever sets them. AddExceptionProperties writes this one under
    /// "partition-count-max".
    /// </summary>
    [JsonDocumentation(
        "Copy of the maximum number of partitions of the data container seen so far.",
        AvailableSince = "26.0",
        
        Example = "1")]
    [Newtonsoft.Json.JsonProperty("CopyPartitionCountMax")]
    [JsonPropertyName("CopyPartitionCountMax")]
    public int?                                          CopyPartitionCountMax   { get; set; }
    
    /// <summary>
    /// AddExceptionProperties writes this value under the key suffix "partition-count-known-max".
    /// Search exception data by that key, not by the property name.
    /// </summary>
    [JsonDocumentation(
        "Copy of the number of partitions of the data container known so far.",
        AvailableSince = "26.0",
        
        Example = "1")]
    [Newtonsoft.Json.JsonProperty("CopyPartitionCountKnown")]
    [JsonPropertyName("CopyPartitionCountKnown")]
    public int?                                          CopyPartitionCountKnown { get; set; }
    
    /// <summary>
    /// Plain string. It is not written to exception data and is not read anywhere in this class.
    /// </summary>
    [JsonDocumentation(
        "Copy of the AWS Cognito identifier of the user of this data container, as known to Draritix Cloud at the last update.",
        AvailableSince = "26.0"
        
        // No example here.
    )]
    [Newtonsoft.Json.JsonProperty("CopyUserCognitoId")]
    [JsonPropertyName("CopyUserCognitoId")]
    public string                                        CopyUserCognitoId    { get; set; }
    
    /// <summary>
    /// AddExceptionProperties writes every company copy except CopyCompanyCoCNumber to exception
    /// data, using shortened kebab-case keys. This one goes under "company-phone".
    /// </summary>
    [JsonDocumentation(
        "Copy of the phone number of the company, as known to Draritix Cloud at the last update.",
        AvailableSince = "26.0"
        
        // No example here.
    )]
    [Newtonsoft.Json.JsonProperty("CopyCompanyPhone")]
    [JsonPropertyName("CopyCompanyPhone")]
    public string                                        CopyCompanyPhone    { get; set; }
    
    [JsonDocumentation(
        "Copy of the city of the company, as known to Draritix Cloud at the last update.",
        AvailableSince = "26.0"
        
        // No example here.
    )]
    [Newtonsoft.Json.JsonProperty("CopyCompanyCity")]
    [JsonPropertyName("CopyCompanyCity")]
    public string                                        CopyCompanyCity      { get; set; }
    
    /// <summary>
    /// The only company copy that AddExceptionProperties leaves out of exception data.
    /// </summary>
    [JsonDocumentation(
        "Copy of the Chamber of Commerce number of the company, as known to Draritix Cloud at the last update.",
        AvailableSince = "26.0"
        
        // No example here.
    )]
    [Newtonsoft.Json.JsonProperty("CopyCompanyCoCNumber")]
    [JsonPropertyName("CopyCompanyCoCNumber")]
    public string                                        CopyCompanyCoCNumber { get; set; }
    
    /// <summary>
    /// Written to exception data under "company-email-address". It is separate from
    /// CopyUserEmailAddress, which is filed under "user-email".
    /// </summary>
    [JsonDocumentation(
        "Copy of the email address of the company, as known to Draritix Cloud at the last update.",
        AvailableSince = "26.0"
        
        // No example here.
    )]
    [Newtonsoft.Json.JsonProperty("CopyCompanyEmailAddress")]
    [JsonPropertyName("CopyCompanyEmailAddress")]
    public string                                        CopyCompanyEmailAddress { get; set; }
        
    [JsonDocumentation(
        "Copy of the name of the company, as known to Draritix Cloud at the last update.",
        AvailableSince = "26.0"
        
        // No example here.
    )]
    [Newtonsoft.Json.JsonProperty("CopyCompanyName")]
    [JsonPropertyName("CopyCompanyName")]
    public string                                        CopyCompanyName     { get; set; }
    
    /// <summary>
    /// Text rather than a number or Guid, so any identifier format fits. Written under
    /// "company-id", and not to be confused with CopyUserId or CopyDataOwnerBubsLvrId.
    /// </summary>
    [JsonDocumentation(
        "Copy of the identifier of the company, as known to Draritix Cloud at the last update.",
        AvailableSince = "26.0"
        
        // No example here.
    )]
    [Newtonsoft.Json.JsonProperty("CopyCompanyID")]
    [JsonPropertyName("CopyCompanyID")]
    public string                                        CopyCompanyID       { get; set; }
    
    /// <summary>
    /// Written to exception data under "company-web-site", which puts a hyphen between web and site
    /// although the property name does not.
    /// </summary>
    [JsonDocumentation(
        "Copy of the website of the company, as known to Draritix Cloud at the last update.",
        AvailableSince = "26.0",
        
        Format = "uri"
        // No example here.
    )]
    [Newtonsoft.Json.JsonProperty("CopyCompanyWebsite")]
    [JsonPropertyName("CopyCompanyWebsite")]
    public string                                        CopyCompanyWebsite  { get; set; }
    
    [JsonDocumentation(
        "Copy of the VAT number of the company, as known to Draritix Cloud at the last update.",
        AvailableSince = "26.0"
        
        // No example here.
    )]
    [Newtonsoft.Json.JsonProperty("CopyCompanyVatNumber")]
    [JsonPropertyName("CopyCompanyVatNumber")]
    public string                                        CopyCompanyVatNumber { get; set; }
    
    [JsonDocumentation(
        "Copy of the first address line of the company, as known to Draritix Cloud at the last update.",
        AvailableSince = "26.0"
        
        // No example here.
    )]
    [Newtonsoft.Json.JsonProperty("CopyCompanyAddressLine1")]
    [JsonPropertyName("CopyCompanyAddressLine1")]
    public string                                        CopyCompanyAddressLine1 { get; set; }
    
    [JsonDocumentation(
        "Copy of the second address line of the company, as known to Draritix Cloud at the last update.",
        AvailableSince = "26.0"
        
        // No example here.
    )]
    [Newtonsoft.Json.JsonProperty("CopyCompanyAddressLine2")]
    [JsonPropertyName("CopyCompanyAddressLine2")]
    public string                                        CopyCompanyAddressLine2 { get; set; }
    
    /// <summary>
    /// The C# name says LegalForm, but both serializers use the JSON name
    /// "CopyCompanyLegalStructure", and exception data uses "company-legal-form". Renaming the
    /// property leaves the JSON unchanged. Changing the attribute strings would stop documents that
    /// use the old name from filling this property.
    /// </summary>
    [JsonDocumentation(
        "Copy of the legal form of the company, as known to Draritix Cloud at the last update.",
        AvailableSince = "26.0"
        
        // No example here.
    )]
    [Newtonsoft.Json.JsonProperty("CopyCompanyLegalStructure")]
    [JsonPropertyName("CopyCompanyLegalStructure")]
    public string                                        CopyCompanyLegalForm { get; set; }
    
    /// <summary>
    /// Written to exception data under the shorter key "company-paypal-id".
    /// </summary>
    [JsonDocumentation(
        "Copy of the PayPal identifier of the company, as known to Draritix Cloud at the last update.",
        AvailableSince = "26.0"
        
        // No example here.
    )]
    [Newtonsoft.Json.JsonProperty("CopyCompanyPaypalIdentifier")]
    [JsonPropertyName("CopyCompanyPaypalIdentifier")]
    public string                                        CopyCompanyPaypalIdentifier { get; set; }
    
    /// <summary>
    /// Like most user copies, this is not written to exception data.
    /// </summary>
    [JsonDocumentation(
        "Copy of the Skype account of the user of this data container, as known to Draritix Cloud at the last update.",
        AvailableSince = "26.0"
        
        // No example here.
    )]
    [Newtonsoft.Json.JsonProperty("CopyUserSkype")]
    [JsonPropertyName("CopyUserSkype")]
    public string                                        CopyUserSkype { get; set; }
    
    [JsonDocumentation(
        "Copy of the country of the company, as known to Draritix Cloud at the last update.",
        AvailableSince = "26.0"
        
        // No example here.
    )]
    [Newtonsoft.Json.JsonProperty("CopyCompanyCountry")]
    [JsonPropertyName("CopyCompanyCountry")]
    public string                                        CopyCompanyCountry { get; set; }
    
    /// <summary>
    /// Written under "company-currency-code". The value is passed through unchecked, so any text is
    /// accepted, not only three-letter codes.
    /// </summary>
    [JsonDocumentation(
        "Copy of the currency code of the company, as known to Draritix Cloud at the last update.",
        AvailableSince = "26.0",
        
        Example = "EUR")]
    [Newtonsoft.Json.JsonProperty("CopyCompanyCurrencyCode")]
    [JsonPropertyName("CopyCompanyCurrencyCode")]
    public string                                        CopyCompanyCurrencyCode { get; set; }
    
    [JsonDocumentation(
        "Copy of the Global Location Number of the company, as known to Draritix Cloud at the last update.",
        AvailableSince = "26.0"
        
        // No example here.
    )]
    [Newtonsoft.Json.JsonProperty("CopyCompanyGlnNumber")]
    [JsonPropertyName("CopyCompanyGlnNumber")]
    public string                                        CopyCompanyGlnNumber { get; set; }
    
    [JsonDocumentation(
        "Copy of the postal code of the company, as known to Draritix Cloud at the last update.",
        AvailableSince = "26.0"
        
        // No example here.
    )]
    [Newtonsoft.Json.JsonProperty("CopyCompanyPostalCode")]
    [JsonPropertyName("CopyCompanyPostalCode")]
    public string                                        CopyCompanyPostalCode { get; set; }
    
    [JsonDocumentation(
        "Copy of the wage tax number of the company, as known to Draritix Cloud at the last update.",
        AvailableSince = "26.0"
        
        // No example here.
    )]
    [Newtonsoft.Json.JsonProperty("CopyCompanyWageTaxNumber")]
    [JsonPropertyName("CopyCompanyWageTaxNumber")]
    public string                                        CopyCompanyWageTaxNumber { get; set; }
    
    [JsonDocumentation(
        "Copy of the SIRET number of the company, as known to Draritix Cloud at the last update.",
        AvailableSince = "26.0"
        
        // No example here.
    )]
    [Newtonsoft.Json.JsonProperty("CopyCompanySiretNumber")]
    [JsonPropertyName("CopyCompanySiretNumber")]
    public string                                        CopyCompanySiretNumber { get; set; }
    
    /// <summary>
    /// Of the user copies, AddExceptionProperties writes only the email address, full name, mobile
    /// number and phone number. The "user-logon" key takes UserLogOnCode, not this copy.
    /// </summary>
    [JsonDocumentation(
        "Copy of the log-on code of the user of this data container, as known to Draritix Cloud at the last update.",
        AvailableSince = "26.0"
        
        // No example here.
    )]
    [Newtonsoft.Json.JsonProperty("CopyUserLogOnCode")]
    [JsonPropertyName("CopyUserLogOnCode")]
    public string                                        CopyUserLogOnCode { get; set; }
    
    /// <summary>
    /// Stored as text and not written to exception data, unlike CopyCompanyID.
    /// </summary>
    [JsonDocumentation(
        "Copy of the identifier of the user of this data container, as known to Draritix Cloud at the last update.",
        AvailableSince = "26.0"
        
        // No example here.
    )]
    [Newtonsoft.Json.JsonProperty("CopyUserId")]
    [JsonPropertyName("CopyUserId")]
    public string                                        CopyUserId { get; set; }
    
    [JsonDocumentation(
        "Copy of the language of the user of this data container, as known to Draritix Cloud at the last update.",
        AvailableSince = "26.0"
        
        // No example here.
    )]
    [Newtonsoft.Json.JsonProperty("CopyUserLanguage")]
    [JsonPropertyName("CopyUserLanguage")]
    public string                                        CopyUserLanguage { get; set; }
    
    /// <summary>
    /// Kept apart from the first, middle and last name copies. Nothing here builds it from them,
    /// and only this one reaches exception data, under "user-full-name".
    /// </summary>
    [JsonDocumentation(
        "Copy of the full name of the user of this data container, as known to Draritix Cloud at the last update.",
        AvailableSince = "26.0"
        
        // No example here.
    )]
    [Newtonsoft.Json.JsonProperty("CopyUserFullName")]
    [JsonPropertyName("CopyUserFullName")]
    public string                                        CopyUserFullName { get; set; }
    
    [JsonDocumentation(
        "Copy of the first name of the user of this data container, as known to Draritix Cloud at the last update.",
        AvailableSince = "26.0"
        
        // No example here.
    )]
    [Newtonsoft.Json.JsonProperty("CopyUserFirstName")]
    [JsonPropertyName("CopyUserFirstName")]
    public string                                        CopyUserFirstName { get; set; }
    
    /// <summary>
    /// Written to exception data under the key "user-email".
    /// </summary>
    [JsonDocumentation(
        "Copy of the email address of the user of this data container, as known to Draritix Cloud at the last update.",
        AvailableSince = "26.0"
        
        // No example here.
    )]
    [Newtonsoft.Json.JsonProperty("CopyUserEmailAddress")]
    [JsonPropertyName("CopyUserEmailAddress")]
    public string                                        CopyUserEmailAddress { get; set; }
    
    [JsonDocumentation(
        "Copy of the LinkedIn profile of the user of this data container, as known to Draritix Cloud at the last update.",
        AvailableSince = "26.0"
        
        // No example here.
    )]
    [Newtonsoft.Json.JsonProperty("CopyUserLinkedIn")]
    [JsonPropertyName("CopyUserLinkedIn")]
    public string                                        CopyUserLinkedIn { get; set; }
    
    [JsonDocumentation(
        "Copy of the gender of the user of this data container, as known to Draritix Cloud at the last update.",
        AvailableSince = "26.0"
        
        // No example here.
    )]
    [Newtonsoft.Json.JsonProperty("CopyUserGender")]
    [JsonPropertyName("CopyUserGender")]
    public string                                        CopyUserGender { get; set; }
    
    [JsonDocumentation(
        "Copy of the last name of the user of this data container, as known to Draritix Cloud at the last update.",
        AvailableSince = "26.0"
        
        // No example here.
    )]
    [Newtonsoft.Json.JsonProperty("CopyUserLastName")]
    [JsonPropertyName("CopyUserLastName")]
    public string                                        CopyUserLastName { get; set; }
    
    [JsonDocumentation(
        "Copy of the nationality of the user of this data container, as known to Draritix Cloud at the last update.",
        AvailableSince = "26.0"
        
        // No example here.
    )]
    [Newtonsoft.Json.JsonProperty("CopyUserNationality")]
    [JsonPropertyName("CopyUserNationality")]
    public string                                        CopyUserNationality { get; set; }
    
    /// <summary>
    /// Written to exception data under "user-mobile", next to CopyUserPhoneNumber under
    /// "user-phone".
    /// </summary>
    [JsonDocumentation(
        "Copy of the mobile phone number of the user of this data container, as known to Draritix Cloud at the last update.",
        AvailableSince = "26.0"
        
        // No example here.
    )]
    [Newtonsoft.Json.JsonProperty("CopyUserMobileNumber")]
    [JsonPropertyName("CopyUserMobileNumber")]
    public string                                        CopyUserMobileNumber { get; set; }
    
    [JsonDocumentation(
        "Copy of the middle name of the user of this data container, as known to Draritix Cloud at the last update.",
        AvailableSince = "26.0"
        
        // No example here.
    )]
    [Newtonsoft.Json.JsonProperty("CopyUserMiddleName")]
    [JsonPropertyName("CopyUserMiddleName")]
    public string                                        CopyUserMiddleName { get; set; }
    
    [JsonDocumentation(
        "Copy of the Twitter (X) account of the user of this data container, as known to Draritix Cloud at the last update.",
        AvailableSince = "26.0"
        
        // No example here.
    )]
    [Newtonsoft.Json.JsonProperty("CopyUserTwitter")]
    [JsonPropertyName("CopyUserTwitter")]
    public string                                        CopyUserTwitter { get; set; }
    
    [JsonDocumentation(
        "Copy of the title of the user of this data container, as known to Draritix Cloud at the last update.",
        AvailableSince = "26.0"
        
        // No example here.
    )]
    [Newtonsoft.Json.JsonProperty("CopyUserTitle")]
    [JsonPropertyName("CopyUserTitle")]
    public string                                        CopyUserTitle { get; set; }
    
    /// <summary>
    /// Written to exception data under "user-phone".
    /// </summary>
    [JsonDocumentation(
        "Copy of the phone number of the user of this data container, as known to Draritix Cloud at the last update.",
        AvailableSince = "26.0"
        
        // No example here.
    )]
    [Newtonsoft.Json.JsonProperty("CopyUserPhoneNumber")]
    [JsonPropertyName("CopyUserPhoneNumber")]
    public string                                        CopyUserPhoneNumber { get; set; }
    
    /// <summary>
    /// Like the company website, typed as a plain string with a "uri" documentation format. This
    /// one is not written to exception data.
    /// </summary>
    [JsonDocumentation(
        "Copy of the website of the user of this data container, as known to Draritix Cloud at the last update.",
        AvailableSince = "26.0",
        
        Format = "uri"
        // No example here.
    )]
    [Newtonsoft.Json.JsonProperty("CopyUserWebsite")]
    [JsonPropertyName("CopyUserWebsite")]
    public string                                        CopyUserWebsite { get; set; }
    
    /// <summary>
    /// Nullable, so null means no count was ever set, which differs from a count of 0.
    /// AddExceptionProperties writes it under "update-count".
    /// </summary>
    [JsonDocumentation(
        "Number of times the 'Copy...' values of this object were last updated from Draritix Cloud.",
        AvailableSince = "26.0",
        
        Example = "1")]
    [Newtonsoft.Json.JsonProperty("CopyUpdateCount")]
    [JsonPropertyName("CopyUpdateCount")]
    public int?                                          CopyUpdateCount { get; set; }
    
    /// <summary>
    /// The DateTime type does not enforce UTC; only the name and documentation say so. In exception
    /// data it appears under "update-last" as the 17-digit text described in
    /// AddExceptionProperties.
    /// </summary>
    [JsonDocumentation("Moment the 'Copy...' values of this object were last updated from Draritix Cloud, in UTC.", AvailableSince = "26.0")]
    [Newtonsoft.Json.JsonProperty("DateCopyLastUpdatedUtc")]
    [JsonPropertyName("DateCopyLastUpdatedUtc")]
    public DateTime?                                     DateCopyLastUpdatedUtc                { get; set; }
    
    /// <summary>
    /// Second part of Label. Only a Description that is neither null nor empty adds ": " and its
    /// text. A description made only of spaces still counts, because the test is IsNullOrEmpty
    /// rather than IsNullOrWhiteSpace.
    /// </summary>
    [JsonDocumentation(
        "Description of the data container.",
        AvailableSince = "26.0"
        
        // No example here.
    )]
    [Newtonsoft.Json.JsonProperty("Description")]
    [JsonPropertyName("Description")]
    public string                                        Description         { get; set; }
    
    /// <summary>
    /// Free text, written to exception data under "origin". Nothing else in this class reads it.
    /// </summary>
    [JsonDocumentation(
        "Origin of the data container.",
        AvailableSince = "26.0"
        
        // No example here.
    )]
    [Newtonsoft.Json.JsonProperty("Origin")]
    [JsonPropertyName("Origin")]
    public string                                        Origin              { get; set; }

    /// <summary>
    /// The JSON name is "Provider", not "ProviderName". CheckAllowed passes it as the first value
    /// for the licence message, and both AddExceptionProperties and the catch in CheckAllowed
    /// record it.
    /// </summary>
    [JsonDocumentation(
        "Name of the provider (driver) of this data container, exactly as it registers itself in 'KnownProviders'.",
        AvailableSince = "26.0",
        
        Example = "ExactOnlineXml")]
    [Newtonsoft.Json.JsonProperty("Provider")]
    [JsonPropertyName("Provider")]
    public string                                        ProviderName        { get; set; }
    
    /// <summary>
    /// A single string, not a list. CheckAllowed passes it as the only value for the hint, and it
    /// is recorded as "provider-alternatives" by AddExceptionProperties and as
    /// "draritix-container-info-alternatives" by CheckAllowed.
    /// </summary>
    [JsonDocumentation(
        "Names of alternative providers offered to the user when 'Provider' is not licensed. Absent when there is no alternative.",
        AvailableSince = "26.0"
        
        // No example here.
    )]
    [Newtonsoft.Json.JsonProperty("UnlicensedProviderAlternatives")]
    [JsonPropertyName("UnlicensedProviderAlternatives")]
    public string                                        UnlicensedProviderAlternatives{ get; set; }
    
    /// <summary>
    /// A non-nullable bool, so JSON that omits it deserializes to false. CheckAllowed then throws
    /// the licence exception even when the database license itself is present.
    /// </summary>
    [JsonDocumentation(
        "Whether the provider named by 'Provider' is licensed. Opening the data container fails when false.",
        AvailableSince = "26.0",
        
        Example = "true")]
    [Newtonsoft.Json.JsonProperty("ProviderLicensed")]
    [JsonPropertyName("ProviderLicensed")]
    public bool                                          ProviderLicensed    { get; set; }
    
    /// <summary>
    /// Like Password and AccessToken, this is not among the values AddExceptionProperties copies
    /// into exception data.
    /// </summary>
    [JsonDocumentation(
        "Connection string of the data container, in the notation of its provider.",
        AvailableSince = "26.0"
        
        // No example here.
    )]
    [Newtonsoft.Json.JsonProperty("ConnectionString")]
    [JsonPropertyName("ConnectionString")]
    public string                                        ConnectionString    { get; set; }
    
    [JsonDocumentation(
        "Log-on code of the user of the data container.",
        AvailableSince = "26.0"
        
        // No example here.
    )]
    [Newtonsoft.Json.JsonProperty("UserLogOnCode")]
    [JsonPropertyName("UserLogOnCode")]
    public string                                        UserLogOnCode       { get; set; }
    
    /// <summary>
    /// The "password" format is set only on the documentation attribute. No ignore attribute is
    /// present, so both libraries serialize this string like any other property.
    /// </summary>
    [JsonDocumentation(
        "Password of the user of the data container.",
        AvailableSince = "26.0",
        
        Format = "password"
        // No example here.
    )]
    [Newtonsoft.Json.JsonProperty("Password")]
    [JsonPropertyName("Password")]
    public string                                        Password            { get; set; }

    /// <summary>
    /// Paired with TokenExpiresUtc. Nothing in this class compares that expiry with the current
    /// time or refreshes the token.
    /// </summary>
    [JsonDocumentation(
        "OAuth access token of the data container.",
        AvailableSince = "26.0"
        
        // No example here.
    )]
    [Newtonsoft.Json.JsonProperty("AccessToken")]
    [JsonPropertyName("AccessToken")]
    public string                                        AccessToken         { get; set; }

    /// <summary>
    /// The JSON name is "ExpiresUtc" while the C# name is TokenExpiresUtc. AddExceptionProperties
    /// writes it as "token-expiry" in the compact 17-digit form, and null stays null through the ?.
    /// operator.
    /// </summary>
    [JsonDocumentation(
        "Moment the access token named by 'AccessToken' expires, in UTC.",
        AvailableSince = "26.0"
        
        // No example here.
    )]
    [Newtonsoft.Json.JsonProperty("ExpiresUtc")]
    [JsonPropertyName("ExpiresUtc")]
    public DateTime?                                     TokenExpiresUtc     { get; set; }
    
    /// <summary>
    /// Defaults to false when missing from JSON. This class only stores the flag and never acts on
    /// it.
    /// </summary>
    [JsonDocumentation(
        "Whether connection pooling is allowed for this data container.",
        AvailableSince = "26.0",
        
        Example = "true")]
    [Newtonsoft.Json.JsonProperty("AllowConnectionPooling")]
    [JsonPropertyName("AllowConnectionPooling")]
    public bool                                          AllowConnectionPooling{ get; set; }
    
    /// <summary>
    /// The C# name has a User prefix that the JSON name "ErrorMessageText" lacks. The same holds
    /// for the hint, natural key and code that follow. None of the four is written to exception
    /// data here.
    /// </summary>
    [JsonDocumentation(
        "User-readable error message text last encountered connecting to this data container. Absent when the last connection succeeded.",
        AvailableSince = "26.0"
        
        // No example here.
    )]
    [Newtonsoft.Json.JsonProperty("ErrorMessageText")]
    [JsonPropertyName("ErrorMessageText")]
    public string?                                       UserErrorMessageText{ get; set; }

    [JsonDocumentation(
        "User-readable hint accompanying 'ErrorMessageText'. Absent when the last connection succeeded or the error carries no hint.",
        AvailableSince = "26.0"
        
        // No example here.
    )]
    [Newtonsoft.Json.JsonProperty("ErrorMessageHint")]
    [JsonPropertyName("ErrorMessageHint")]
    public string?                                       UserErrorMessageHint{ get; set; }

    [JsonDocumentation(
        "Natural key of the error named by 'ErrorMessageText', identifying what it concerned. Absent when the last connection succeeded.",
        AvailableSince = "26.0"
        
        // No example here.
    )]
    [Newtonsoft.Json.JsonProperty("ErrorMessageNaturalKey")]
    [JsonPropertyName("ErrorMessageNaturalKey")]
    public string?                                       UserErrorMessageNaturalKey{ get; set; }

    /// <summary>
    /// Its example, itgencdi004, is the same message code CheckAllowed raises when the database
    /// connection information is null.
    /// </summary>
    [JsonDocumentation(
        "Message code of the error named by 'ErrorMessageText'. Absent when the last connection succeeded.",
        AvailableSince = "26.0",
        
        Example = "itgencdi004")]
    [Newtonsoft.Json.JsonProperty("ErrorMessageCode")]
    [JsonPropertyName("ErrorMessageCode")]
    public string?                                       UserErrorMessageCode{ get; set; }

    /// <summary>
    /// Defaults to false when missing, as does IncludeNonPartitionedTables below. Neither flag is
    /// read or reported anywhere in this class.
    /// </summary>
    [JsonDocumentation(
        "Whether partitioned tables of this data container are included.",
        AvailableSince = "26.0",
        
        Example = "true")]
    [Newtonsoft.Json.JsonProperty("IncludePartitionedTables")]
    [JsonPropertyName("IncludePartitionedTables")]
    public bool                                          IncludePartitionedTables{ get; set; }
    
    [JsonDocumentation(
        "Whether non-partitioned tables of this data container are included.",
        AvailableSince = "26.0",
        
        Example = "true")]
    [Newtonsoft.Json.JsonProperty("IncludeNonPartitionedTables")]
    [JsonPropertyName("IncludeNonPartitionedTables")]
    public bool                                          IncludeNonPartitionedTables{ get; set; }
    
    /// <summary>
    /// Only stored. Nothing here compares it with the clock or with LastDailyRateLimit.
    /// </summary>
    [JsonDocumentation(
        "Moment the daily rate limit of the provider will next reset, in UTC.",
        AvailableSince = "26.0"
        
        // No example here.
    )]
    [Newtonsoft.Json.JsonProperty("DateLastNextDailyRateLimitReset")]
    [JsonPropertyName("DateLastNextDailyRateLimitReset")]
    public DateTime?                                     DateLastNextDailyRateLimitReset{ get; set; }
    
    /// <summary>
    /// Feature1 to Feature5 are opaque strings to this class. It neither reads nor reports any of
    /// them, so their meaning lives entirely in the providers.
    /// </summary>
    [JsonDocumentation(
        "Free-form feature flag of the provider, meaning defined per provider.",
        AvailableSince = "26.0"
        
        // No example here.
    )]
    [Newtonsoft.Json.JsonProperty("Feature1")]
    [JsonPropertyName("Feature1")]
    public string                                        Feature1            { get; set; }
    
    [JsonDocumentation(
        "Free-form feature flag of the provider, meaning defined per provider.",
        AvailableSince = "26.0"
        
        // No example here.
    )]
    [Newtonsoft.Json.JsonProperty("Feature2")]
    [JsonPropertyName("Feature2")]
    public string                                        Feature2            { get; set; }
    
    [JsonDocumentation(
        "Free-form feature flag of the provider, meaning defined per provider.",
        AvailableSince = "26.0"
        
        // No example here.
    )]
    [Newtonsoft.Json.JsonProperty("Feature3")]
    [JsonPropertyName("Feature3")]
    public string                                        Feature3            { get; set; }
    
    [JsonDocumentation(
        "Free-form feature flag of the provider, meaning defined per provider.",
        AvailableSince = "26.0"
        
        // No example here.
    )]
    [Newtonsoft.Json.JsonProperty("Feature4")]
    [JsonPropertyName("Feature4")]
    public string                                        Feature4            { get; set; }
    
    [JsonDocumentation(
        "Free-form feature flag of the provider, meaning defined per provider.",
        AvailableSince = "26.0"
        
        // No example here.
    )]
    [Newtonsoft.Json.JsonProperty("Feature5")]
    [JsonPropertyName("Feature5")]
    public string                                        Feature5            { get; set; }
    
    /// <summary>
    /// The four rate limits are nullable longs, so null can mean no reported limit, apart from a
    /// reported limit of 0. CheckAllowed does not check any of them, and none is written to
    /// exception data.
    /// </summary>
    [JsonDocumentation(
        "Number of API calls allowed per second, as last reported by the provider. Absent when the provider reports no such limit.",
        AvailableSince = "26.0",
        
        Example = "10")]
    [Newtonsoft.Json.JsonProperty("LastSecondlyRateLimit")]
    [JsonPropertyName("LastSecondlyRateLimit")]
    public long?                                         LastSecondlyRateLimit{ get; set; }
    
    [JsonDocumentation(
        "Number of API calls allowed per minute, as last reported by the provider. Absent when the provider reports no such limit.",
        AvailableSince = "26.0",
        
        Example = "60")]
    [Newtonsoft.Json.JsonProperty("LastMinutelyRateLimit")]
    [JsonPropertyName("LastMinutelyRateLimit")]
    public long?                                         LastMinutelyRateLimit{ get; set; }
    
    [JsonDocumentation(
        "Number of API calls allowed per hour, as last reported by the provider. Absent when the provider reports no such limit.",
        AvailableSince = "26.0",
        
        Example = "3600")]
    [Newtonsoft.Json.JsonProperty("LastHourlyRateLimit")]
    [JsonPropertyName("LastHourlyRateLimit")]
    public long?                                         LastHourlyRateLimit  { get; set; }
    
    [JsonDocumentation(
        "Number of API calls allowed per day, as last reported by the provider. Absent when the provider reports no such limit.",
        AvailableSince = "26.0",
        
        Example = "50000")]
    [Newtonsoft.Json.JsonProperty("LastDailyRateLimit")]
    [JsonPropertyName("LastDailyRateLimit")]
    public long?                                         LastDailyRateLimit  { get; set; }
    
    /// <summary>
    /// Typed as decimal rather than an integer type. Null when unset. None of the data-owner copies
    /// here is written to exception data.
    /// </summary>
    [JsonDocumentation(
        "Draritix Estate party identifier of the owner of the data in this data container.",
        AvailableSince = "26.0"
        
        // No example here.
    )]
    [Newtonsoft.Json.JsonProperty("CopyDataOwnerBubsLvrId")]
    [JsonPropertyName("CopyDataOwnerBubsLvrId")]
    public decimal?                                      CopyDataOwnerBubsLvrId    { get; set; }
    
    [JsonDocumentation(
        "Name of the owner of the data in this data container.",
        AvailableSince = "26.0"
        
        // No example here.
    )]
    [Newtonsoft.Json.JsonProperty("CopyDataOwnerName")]
    [JsonPropertyName("CopyDataOwnerName")]
    public string                                        CopyDataOwnerName    { get; set; }
    
    [JsonDocumentation(
        "City of the owner of the data in this data container.",
        AvailableSince = "26.0"
        
        // No example here.
    )]
    [Newtonsoft.Json.JsonProperty("CopyDataOwnerCity")]
    [JsonPropertyName("CopyDataOwnerCity")]
    public string                                        CopyDataOwnerCity    { get; set; }
    
    [JsonDocumentation(
        "Country of the owner of the data in this data container.",
        AvailableSince = "26.0"
        
        // No example here.
    )]
    [Newtonsoft.Json.JsonProperty("CopyDataOwnerCountry")]
    [JsonPropertyName("CopyDataOwnerCountry")]
    public string                                        CopyDataOwnerCountry { get; set; }
    
    [JsonDocumentation(
        "Email address of the owner of the data in this data container.",
        AvailableSince = "27.0"
        
        // No example here.
    )]
    [Newtonsoft.Json.JsonProperty("CopyDataOwnerEmailAddress")]
    [JsonPropertyName("CopyDataOwnerEmailAddress")]
    public string                                        CopyDataOwnerEmailAddress { get; set; }
    
    /// <summary>
    /// This class stores the value for serialization only. It does not read it or report it in
    /// exception data.
    /// </summary>
    [JsonDocumentation(
        "OAuth authorisation flow events recorded while establishing this data container's access.",
        AvailableSince = "26.0"
    )]
    [Newtonsoft.Json.JsonProperty("OAuthFlowEvents")]
    [JsonPropertyName("OAuthFlowEvents")]
    public OAuthFlowEvents                               OAuthFlowEvents { get; set; }

    /// <summary>
    /// Computed on every read, so it always matches the current Name and Description. Both ignore
    /// attributes keep it out of JSON. AddExceptionProperties reads it under the "label" key.
    /// </summary>
    [JsonDocumentation(
        "Display label combining 'Name' and, when present, 'Description'. Excluded from JSON: derived from those properties.",
        AvailableSince = "26.0"
        
        // No example here.
    )]
    [Newtonsoft.Json.JsonIgnore]
    [JsonIgnore]
    public string                                        Label => _FormatLabel();

    /// <summary>
    /// Writes Name, then ": " and Description when Description is not empty. Example: Name "Sales"
    /// with Description "Main ledger" gives "Sales: Main ledger", while Name "Sales" with a null or
    /// empty Description gives just "Sales".
    /// </summary>
    private string _FormatLabel()
    {
        // 240 is only the starting buffer size; StringBuilder grows, so longer names and
        // descriptions still fit whole.
        var result = new System.Text.StringBuilder(240);

        result.Append(Name);

        if (!string.IsNullOrEmpty(Description))
        {
            result.Append(": ");
            result.Append(Description);
        }

        return result.ToString();
    }

    /// <summary>
    /// Getter-only with an initializer, so code cannot assign it after construction, and
    /// serializers write it out with the rest. It uses typeof rather than GetType(), so an instance
    /// of a derived class still reports this class's full name.
    /// </summary>
    [JsonDocumentation(
        "Full name of the .NET type of this object, Draritix.Data.Cloud.CloudDataContainerConnectionInfo, which tells a reader what shape the JSON has.",
        AvailableSince = "26.0",
        
        Example = "Draritix.Data.Cloud.CloudDataContainerConnectionInfo")]
    [Newtonsoft.Json.JsonProperty("MetadataType")]
    [JsonPropertyName("MetadataType")]
    public string MetadataType { get; } = typeof(CloudDataContainerConnectionInfo).FullName;


    /// <summary>
    /// Adds one ex.Data entry per listed field. Each key is the prefix followed by a fixed
    /// kebab-case suffix: with prefix "container-" the first key is "container-alias", and a null
    /// or empty prefix leaves the bare suffix. owner and executionOptions are only passed through.
    /// A null ex fails at the first call with a NullReferenceException. ConnectionString, Password,
    /// AccessToken, Id, Uid and the Feature fields are not on the list.
    /// </summary>
    public void AddExceptionProperties(GlobalState owner, ExecutionOptions executionOptions, Exception ex, string prefix)
    {
        ex.Data.AddOrKeepUntyped(owner, executionOptions, $"{prefix}alias",                          Alias,                              false);
        ex.Data.AddOrKeepUntyped(owner, executionOptions, $"{prefix}id",                             DataContainerId,                    false);
        // Label is computed at this point from Name and Description, so it is a string even when
        // both are null, and then it is empty.
        ex.Data.AddOrKeepUntyped(owner, executionOptions, $"{prefix}label",                          Label,                              false);
        ex.Data.AddOrKeepUntyped(owner, executionOptions, $"{prefix}order",                          ExecutionOrder,                     false);
        ex.Data.AddOrKeepUntyped(owner, executionOptions, $"{prefix}origin",                         Origin,                             false);
        // The partition counts go in the order count, max, known, min, not the order of the
        // properties, and the known count is filed under the "known-max" key.
        ex.Data.AddOrKeepUntyped(owner, executionOptions, $"{prefix}partition-count",                CopyPartitionCount,                 false);
        ex.Data.AddOrKeepUntyped(owner, executionOptions, $"{prefix}partition-count-max",            CopyPartitionCountMax,              false);
        ex.Data.AddOrKeepUntyped(owner, executionOptions, $"{prefix}partition-count-known-max",      CopyPartitionCountKnown,            false);
        ex.Data.AddOrKeepUntyped(owner, executionOptions, $"{prefix}partition-count-min",            CopyPartitionCountMin,              false);
        ex.Data.AddOrKeepUntyped(owner, executionOptions, $"{prefix}provider",                       ProviderName,                       false);
        ex.Data.AddOrKeepUntyped(owner, executionOptions, $"{prefix}provider-alternatives",          UnlicensedProviderAlternatives,     false);
        ex.Data.AddOrKeepUntyped(owner, executionOptions, $"{prefix}provider-licensed",              ProviderLicensed,                   false);
        // The format yyyyMMddHHmmssfff writes year, month, day, hour on the 24-hour clock,
        // minutes, seconds and milliseconds as 17 digits with no separators. A time of
        // 14:03:05.007 therefore ends in "140305007". A null expiry gives null.
        ex.Data.AddOrKeepUntyped(owner, executionOptions, $"{prefix}token-expiry",                   TokenExpiresUtc?.ToString("yyyyMMddHHmmssfff"),       false);
        ex.Data.AddOrKeepUntyped(owner, executionOptions, $"{prefix}update-count",                   CopyUpdateCount,                    false);
        // Same 17-digit form, for the moment the copies were last updated. Null when never set.
        ex.Data.AddOrKeepUntyped(owner, executionOptions, $"{prefix}update-last",                    DateCopyLastUpdatedUtc?.ToString("yyyyMMddHHmmssfff"),false);
        ex.Data.AddOrKeepUntyped(owner, executionOptions, $"{prefix}user-email",                     CopyUserEmailAddress ,              false);
        ex.Data.AddOrKeepUntyped(owner, executionOptions, $"{prefix}user-full-name",                 CopyUserFullName,                   false);
        // Uses UserLogOnCode, the code used to connect, not the profile copy CopyUserLogOnCode.
        ex.Data.AddOrKeepUntyped(owner, executionOptions, $"{prefix}user-logon",                     UserLogOnCode,                      false);
        ex.Data.AddOrKeepUntyped(owner, executionOptions, $"{prefix}user-mobile",                    CopyUserMobileNumber,               false);
        ex.Data.AddOrKeepUntyped(owner, executionOptions, $"{prefix}user-phone",                     CopyUserPhoneNumber,                false);
        // The company entries start here. Every company copy appears below except
        // CopyCompanyCoCNumber.
        ex.Data.AddOrKeepUntyped(owner, executionOptions, $"{prefix}company-id",                     CopyCompanyID,                      false);
        ex.Data.AddOrKeepUntyped(owner, executionOptions, $"{prefix}company-name",                   CopyCompanyName,                    false);
        ex.Data.AddOrKeepUntyped(owner, executionOptions, $"{prefix}company-phone",                  CopyCompanyPhone,                   false);
        ex.Data.AddOrKeepUntyped(owner, executionOptions, $"{prefix}company-address-line-1",         CopyCompanyAddressLine1,            false);
        ex.Data.AddOrKeepUntyped(owner, executionOptions, $"{prefix}company-address-line-2",         CopyCompanyAddressLine2,            false);
        ex.Data.AddOrKeepUntyped(owner, executionOptions, $"{prefix}company-city",                   CopyCompanyCity,                    false);
        ex.Data.AddOrKeepUntyped(owner, executionOptions, $"{prefix}company-country",                CopyCompanyCountry,                 false);
        ex.Data.AddOrKeepUntyped(owner, executionOptions, $"{prefix}company-currency-code",          CopyCompanyCurrencyCode,            false);
        ex.Data.AddOrKeepUntyped(owner, executionOptions, $"{prefix}company-email-address",          CopyCompanyEmailAddress,            false);
        ex.Data.AddOrKeepUntyped(owner, executionOptions, $"{prefix}company-gln-number",             CopyCompanyGlnNumber,               false);
        ex.Data.AddOrKeepUntyped(owner, executionOptions, $"{prefix}company-legal-form",             CopyCompanyLegalForm,               false);
        ex.Data.AddOrKeepUntyped(owner, executionOptions, $"{prefix}company-paypal-id",              CopyCompanyPaypalIdentifier,        false);
        ex.Data.AddOrKeepUntyped(owner, executionOptions, $"{prefix}company-postal-code",            CopyCompanyPostalCode,              false);
        ex.Data.AddOrKeepUntyped(owner, executionOptions, $"{prefix}company-siret-number",           CopyCompanySiretNumber,             false);
        ex.Data.AddOrKeepUntyped(owner, executionOptions, $"{prefix}company-vat-number",             CopyCompanyVatNumber,               false);
        ex.Data.AddOrKeepUntyped(owner, executionOptions, $"{prefix}company-wage-tax-number",        CopyCompanyWageTaxNumber,           false);
        ex.Data.AddOrKeepUntyped(owner, executionOptions, $"{prefix}company-web-site",               CopyCompanyWebsite,                 false);
    }

    /// <summary>
    /// Verify whether the data container is allowed to continue, based on the license it describes.
    /// </summary>
    public void CheckAllowed(
        GlobalState              owner,
        ExecutionOptions         executionOptions,
        CloudDatabaseConnectionInfo databaseConnectionInfo)
    {
        // The checks run in a fixed order: missing database information, then missing license,
        // then the provider flag. The first failing check throws, and the method returns normally
        // only when all three pass. Example: a container with ProviderLicensed true on a database
        // whose License is null still fails, with itgencdi005.
        if (databaseConnectionInfo == null)
        {
            // This exception and the next are thrown outside the try below, so they leave without
            // the draritix-container-info data entries that the licence failure gets.
            throw new DraritixSystemException(
                owner,
                executionOptions,
                "itgencdi004",
                "Draritix Cloud data container has no connection information.");
        }

        // From the license, only BillingId and AgreementProductCode are read below, and only to
        // fill the user message.
        var license = databaseConnectionInfo.License;

        if (license == null)
        {
            throw new DraritixSystemException(
                owner,
                executionOptions,
                "itgencdi005",
                $"No license specified for database {databaseConnectionInfo.DatabaseId}");
        }
        
        // The decision rests on this container's own ProviderLicensed flag. The license object
        // above is only checked for presence, not consulted for this decision.
        if (!ProviderLicensed)
        {
            // The throw sits inside the try so the catch can add context before rethrowing. An
            // exception raised while building the message, for example by the translation lookup
            // or FormatSafe, is caught and enriched the same way. In that case the caller receives
            // that exception instead of the licence one.
            try
            {
                // The message values are passed in this order: provider name, billing id,
                // agreement product code, party name. The hint gets only
                // UnlicensedProviderAlternatives. Each set must line up with the placeholders in
                // its translated text, so reordering the arguments changes what users read.
                var licenceException = new DraritixLicenceException(
                    owner,
                    executionOptions,
                    "itgencdi006",
                    StringifyFormat.FormatSafe(
                        ((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_lic729_user_message_par4"),
                        ProviderName,
                        license.BillingId,
                        license.AgreementProductCode,
                        databaseConnectionInfo.PartyName),
                    StringifyFormat.FormatSafe(
                        ((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_lic729_hint_par1"),
                        UnlicensedProviderAlternatives)
                );

                Uuid7Utility.CreateNew();

                throw licenceException;
            }
            catch (Exception ex)
            {
                // Adding some boiler-plate information.
                ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-container-info-label",          databaseConnectionInfo.Label);
                // Keys here have a fixed "draritix-container-info-" prefix, unlike
                // AddExceptionProperties, which uses the caller's prefix. The database-level
                // label, uid and party name sit next to this container's provider fields.
                ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-container-info-uid",            databaseConnectionInfo.Uid);
                ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-container-info-party-name",     databaseConnectionInfo.PartyName);
                // These keys have a fixed prefix, so if a caller also ran AddExceptionProperties
                // with its own prefix, the alternatives and provider name appear twice in ex.Data
                // under different keys.
                ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-container-info-alternatives",   UnlicensedProviderAlternatives);
                ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-container-info-provider-name",      ProviderName);
                ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-container-info-provider-licensed",  ProviderLicensed);
                // A bare throw rethrows the caught object and keeps its original stack trace, so
                // the caller receives the same exception, now with the extra Data entries.
                throw;
            }
        }
    }
}
