/*
 * Holds the connection settings, credentials and many Copy-prefixed descriptive values for one
 * data container, and serializes them through both Newtonsoft.Json and System.Text.Json under the
 * same property names. Label joins Name and Description into a display string.
 * AddExceptionProperties copies a chosen set of these values, including Label, into an exception's
 * Data under keys built from a caller's prefix. CheckAllowed takes the separate
 * DatabaseConnectionInfo of the database, fails if it or its licence is missing, and throws a
 * licence exception only when ProviderLicensed is false, attaching context under fixed keys before
 * rethrowing. No method here changes any property of the object.
 */
using System;
using System.Text;
using System.Text.Json;
using System.Text.Json.Serialization;
using Draritix.Basics;
using Draritix.Data;
using Newtonsoft.Json;

namespace Draritix.Cloud.Shared.Models;

/// <summary>
/// Each serialized property carries a JsonProperty and a JsonPropertyName attribute with the same
/// string, so Newtonsoft.Json and System.Text.Json read and write identical names. When adding or
/// renaming a property, change both attributes together, or the two serializers will disagree on
/// the JSON contract. Several JSON names deliberately differ from the C# names, such as Provider
/// for ProviderName and ExpiresUtc for TokenExpiresUtc, so search by the attribute string, not the
/// property name.
/// </summary>
[JsonDocumentation(
    "Everything needed to open a connection to a data container: the driver, its credentials and connection string, and a cached copy of provider and Draritix Estate values for display and error reporting.",
    Title = "Data Container Connection Info",
    AvailableSince = "22.0")]
public class DataContainerConnectionInfo
{
  /// <summary>
  /// AddExceptionProperties writes this value under the key prefix + "alias".
  /// </summary>
  [JsonDocumentation("Alias by which this data container is addressed in a query, unique within the party database.", AvailableSince = "22.0")]
  [JsonProperty("Alias")]
  [JsonPropertyName("Alias")]
  public string Alias { get; set; }
  
  /// <summary>
  /// This is one of three identifiers on the object: Uid is a nullable Guid, Id a long and
  /// DataContainerId a string. AddExceptionProperties reports only DataContainerId, under prefix +
  /// "id"; the uid key in CheckAllowed comes from the DatabaseConnectionInfo, not from this
  /// property.
  /// </summary>
  [JsonDocumentation("Unique identifier of this data container.", Example = "3f2504e0-4f89-11d3-9a0c-0305e82c3301", AvailableSince = "22.0")]
  [JsonProperty("Uid")]
  [JsonPropertyName("Uid")]
  public Guid? Uid { get; set; }

  /// <summary>
  /// A non-nullable long, so it reads 0 when the JSON omits it rather than null.
  /// </summary>
  [JsonDocumentation("Identifier of this data container.", AvailableSince = "22.0")]
  [JsonProperty("Id")]
  [JsonPropertyName("Id")]
  public long Id { get; set; }

  /// <summary>
  /// A non-nullable int that defaults to 0 when absent. AddExceptionProperties reports it under
  /// prefix + "order".
  /// </summary>
  [JsonDocumentation("Position of this data container among the other data containers of the same party database; a lower value opens first.", AvailableSince = "22.0")]
  [JsonProperty("ExecutionOrder")]
  [JsonPropertyName("ExecutionOrder")]
  public int ExecutionOrder { get; set; }

  /// <summary>
  /// Label always starts with this value. A null Name adds nothing there, because
  /// StringBuilder.Append ignores a null string.
  /// </summary>
  [JsonDocumentation("Name of this data container as shown to the user.", AvailableSince = "22.0")]
  [JsonProperty("Name")]
  [JsonPropertyName("Name")]
  public string Name { get; set; }

  /// <summary>
  /// This is the value AddExceptionProperties writes under prefix + "id", not Id or Uid.
  /// </summary>
  [JsonDocumentation("Identifier of this data container as reported by its driver, last time it was opened.", AvailableSince = "22.0")]
  [JsonProperty("DataContainerId")]
  [JsonPropertyName("DataContainerId")]
  public string DataContainerId { get; set; }

  /// <summary>
  /// The database column name differs from the JSON name. ObtaRelbaseColumnName maps it for
  /// storage independently of serialization.
  /// </summary>
  [JsonDocumentation("OAuth redirect URL used the last time this data container obtained an access token.", Format="uri", AvailableSince = "22.0")]
  [ObtaRelbaseColumnName("copy_redirect_url")]
  [JsonProperty("CopyRedirectUrl")]
  [JsonPropertyName("CopyRedirectUrl")]
  public string CopyRedirectUrl { get; set; }

  /// <summary>
  /// Like CopyRedirectUrl, this property carries an ObtaRelbaseColumnName attribute, so its storage
  /// column keeps that name even if the property or the JSON name changes. Among the properties
  /// here, only these two and the CopyDataOwner group carry that attribute.
  /// </summary>
  [JsonDocumentation("OAuth client identifier used the last time this data container obtained an access token.", AvailableSince = "22.0")]
  [ObtaRelbaseColumnName("copy_client_id")]
  [JsonProperty("CopyClientId")]
  [JsonPropertyName("CopyClientId")]
  public string CopyClientId { get; set; }

  /// <summary>
  /// The Copy-prefixed string properties from here on are plain auto-properties with no checks.
  /// Nothing in this class fills or refreshes them, and a missing JSON field leaves them null.
  /// </summary>
  [JsonDocumentation("Cached copy of the user's language code as last reported by the driver, for display without opening the data container.", Example = "nl-NL", AvailableSince = "22.0")]
  [JsonProperty("CopyUserLanguageCode")]
  [JsonPropertyName("CopyUserLanguageCode")]
  public string CopyUserLanguageCode { get; set; }

  [JsonDocumentation("Cached copy of the description of the connection pool as last reported by the driver, for display without opening the data container.", AvailableSince = "22.0")]
  [JsonProperty("CopyDatabasePoolDescription")]
  [JsonPropertyName("CopyDatabasePoolDescription")]
  public string CopyDatabasePoolDescription { get; set; }

  [JsonDocumentation("Cached copy of the pricing tier of the underlying database as last reported by the driver, for display without opening the data container.", AvailableSince = "22.0")]
  [JsonProperty("CopyDatabasePricingTier")]
  [JsonPropertyName("CopyDatabasePricingTier")]
  public string CopyDatabasePricingTier { get; set; }

  [JsonDocumentation("Cached copy of the service tier of the underlying database as last reported by the driver, for display without opening the data container.", AvailableSince = "22.0")]
  [JsonProperty("CopyDatabaseServiceTier")]
  [JsonPropertyName("CopyDatabaseServiceTier")]
  public string CopyDatabaseServiceTier { get; set; }

  [JsonDocumentation("Cached copy of the version of the underlying database as last reported by the driver, for display without opening the data container.", AvailableSince = "22.0")]
  [JsonProperty("CopyDatabaseVersion")]
  [JsonPropertyName("CopyDatabaseVersion")]
  public string CopyDatabaseVersion { get; set; }

  [JsonDocumentation("Cached copy of the version number of the underlying database as last reported by the driver, for display without opening the data container.", AvailableSince = "22.0")]
  [JsonProperty("CopyDatabaseVersionNumber")]
  [JsonPropertyName("CopyDatabaseVersionNumber")]
  public string CopyDatabaseVersionNumber { get; set; }

  [JsonDocumentation("Cached copy of the subscription owner identifier as last reported by the driver, for display without opening the data container.", AvailableSince = "22.0")]
  [JsonProperty("CopySubscriptionOwnerId")]
  [JsonPropertyName("CopySubscriptionOwnerId")]
  public string CopySubscriptionOwnerId { get; set; }  

  /// <summary>
  /// Unlike the Min, Max and Known counts that follow, this is a non-nullable int, so "never
  /// reported" reads as 0 here but as null there. AddExceptionProperties reports it under prefix +
  /// "partition-count".
  /// </summary>
  [JsonDocumentation("Cached copy of the current number of partitions as last reported by the driver, for display without opening the data container.", AvailableSince = "22.0")]
  [JsonProperty("CopyPartitionCount")]
  [JsonPropertyName("CopyPartitionCount")]
  public int CopyPartitionCount { get; set; }

  /// <summary>
  /// A nullable int, reported under prefix + "partition-count-min".
  /// </summary>
  [JsonDocumentation("Lowest number of partitions ever reported by the driver for this data container.", AvailableSince = "22.0")]
  [JsonProperty("CopyPartitionCountMin")]
  [JsonPropertyName("CopyPartitionCountMin")]
  public int? CopyPartitionCountMin { get; set; }

  /// <summary>
  /// The setter is a plain auto-property with no guard, so the rule that this value never falls
  /// must be kept by any code that assigns it, for example by assigning only when the new count is
  /// higher. It is reported under prefix + "partition-count-max".
  /// </summary>
  [JsonDocumentation("Highest number of partitions ever reported by the driver for this data container; used by Bridge Online to bill for partitions and never allowed to fall when partitions are removed.", AvailableSince = "22.0")]
  [JsonProperty("CopyPartitionCountMax")]
  [JsonPropertyName("CopyPartitionCountMax")]
  public int? CopyPartitionCountMax { get; set; }

  /// <summary>
  /// In exception data this value appears under prefix + "partition-count-known-max", a key that
  /// does not match the property name. Look for that key, not "partition-count-known", when reading
  /// a failure.
  /// </summary>
  [JsonDocumentation("Number of partitions of this data container that are known, as opposed to still being discovered, as last reported by the driver.", AvailableSince = "25.0")]
  [JsonProperty("CopyPartitionCountKnown")]
  [JsonPropertyName("CopyPartitionCountKnown")]
  public int? CopyPartitionCountKnown { get; set; }

  /// <summary>
  /// None of the user or company Copy values below are checked or normalized here. Only some of
  /// them reach exception data: user email, full name, mobile and phone, and most company fields.
  /// </summary>
  [JsonDocumentation("Cached copy of the AWS Cognito identifier of the user as last reported by the driver, for display without opening the data container.", AvailableSince = "22.0")]
  [JsonProperty("CopyUserCognitoId")]
  [JsonPropertyName("CopyUserCognitoId")]
  public string CopyUserCognitoId { get; set; }

  [JsonDocumentation("Cached copy of the company phone number as last reported by the driver, for display without opening the data container.", AvailableSince = "22.0")]
  [JsonProperty("CopyCompanyPhone")]
  [JsonPropertyName("CopyCompanyPhone")]
  public string CopyCompanyPhone { get; set; }

  [JsonDocumentation("Cached copy of the company city as last reported by the driver, for display without opening the data container.", AvailableSince = "22.0")]
  [JsonProperty("CopyCompanyCity")]
  [JsonPropertyName("CopyCompanyCity")]
  public string CopyCompanyCity { get; set; }

  [JsonDocumentation("Cached copy of the company Chamber of Commerce number as last reported by the driver, for display without opening the data container.", AvailableSince = "22.0")]
  [JsonProperty("CopyCompanyCoCNumber")]
  [JsonPropertyName("CopyCompanyCoCNumber")]
  public string CopyCompanyCoCNumber { get; set; }

  [JsonDocumentation("Cached copy of the company email address as last reported by the driver, for display without opening the data container.", AvailableSince = "22.0")]
  [JsonProperty("CopyCompanyEmailAddress")]
  [JsonPropertyName("CopyCompanyEmailAddress")]
  public string CopyCompanyEmailAddress { get; set; }

  [JsonDocumentation("Cached copy of the company name as last reported by the driver, for display without opening the data container.", AvailableSince = "22.0")]
  [JsonProperty("CopyCompanyName")]
  [JsonPropertyName("CopyCompanyName")]
  public string CopyCompanyName { get; set; }

  /// <summary>
  /// The property name uses the upper-case "ID", and the JSON name matches it exactly.
  /// AddExceptionProperties reports it as prefix + "company-id".
  /// </summary>
  [JsonDocumentation("Cached copy of the company identifier as last reported by the driver, for display without opening the data container.", AvailableSince = "22.0")]
  [JsonProperty("CopyCompanyID")]
  [JsonPropertyName("CopyCompanyID")]
  public string CopyCompanyID { get; set; }

  [JsonDocumentation("Cached copy of the company website as last reported by the driver, for display without opening the data container.", Format="uri", AvailableSince = "22.0")]
  [JsonProperty("CopyCompanyWebsite")]
  [JsonPropertyName("CopyCompanyWebsite")]
  public string CopyCompanyWebsite { get; set; }
  
  [JsonDocumentation("Cached copy of the company VAT number as last reported by the driver, for display without opening the data container.", AvailableSince = "22.0")]
  [JsonProperty("CopyCompanyVatNumber")]
  [JsonPropertyName("CopyCompanyVatNumber")]
  public string CopyCompanyVatNumber { get; set; }

  [JsonDocumentation("Cached copy of the first line of the company address as last reported by the driver, for display without opening the data container.", AvailableSince = "25.0")]
  [JsonProperty("CopyCompanyAddressLine1")]
  [JsonPropertyName("CopyCompanyAddressLine1")]
  public string CopyCompanyAddressLine1 { get; set; }

  [JsonDocumentation("Cached copy of the second line of the company address as last reported by the driver, for display without opening the data container.", AvailableSince = "25.0")]
  [JsonProperty("CopyCompanyAddressLine2")]
  [JsonPropertyName("CopyCompanyAddressLine2")]
  public string CopyCompanyAddressLine2 { get; set; }

  /// <summary>
  /// The JSON name is CopyCompanyLegalStructure while the C# property is CopyCompanyLegalForm, and
  /// the exception key is prefix + "company-legal-form". Renaming the property alone leaves the
  /// JSON contract unchanged.
  /// </summary>
  [JsonDocumentation("Cached copy of the company's legal form as last reported by the driver, for display without opening the data container.", AvailableSince = "25.0")]
  [JsonProperty("CopyCompanyLegalStructure")]
  [JsonPropertyName("CopyCompanyLegalStructure")]
  public string CopyCompanyLegalForm { get; set; }

  [JsonDocumentation("Cached copy of the company's PayPal identifier as last reported by the driver, for display without opening the data container.", AvailableSince = "25.0")]
  [JsonProperty("CopyCompanyPaypalIdentifier")]
  [JsonPropertyName("CopyCompanyPaypalIdentifier")]
  public string CopyCompanyPaypalIdentifier { get; set; }
  
  [JsonDocumentation("Cached copy of the user's Skype address as last reported by the driver, for display without opening the data container.", AvailableSince = "25.0")]
  [JsonProperty("CopyUserSkype")]
  [JsonPropertyName("CopyUserSkype")]
  public string CopyUserSkype { get; set; }

  [JsonDocumentation("Cached copy of the company country as last reported by the driver, for display without opening the data container.", AvailableSince = "25.0")]
  [JsonProperty("CopyCompanyCountry")]
  [JsonPropertyName("CopyCompanyCountry")]
  public string CopyCompanyCountry { get; set; }

  [JsonDocumentation("Cached copy of the company's default currency code as last reported by the driver, for display without opening the data container.", Example = "EUR", AvailableSince = "25.0")]
  [JsonProperty("CopyCompanyCurrencyCode")]
  [JsonPropertyName("CopyCompanyCurrencyCode")]
  public string CopyCompanyCurrencyCode { get; set; }

  [JsonDocumentation("Cached copy of the company Global Location Number as last reported by the driver, for display without opening the data container.", AvailableSince = "25.0")]
  [JsonProperty("CopyCompanyGlnNumber")]
  [JsonPropertyName("CopyCompanyGlnNumber")]
  public string CopyCompanyGlnNumber { get; set; }

  [JsonDocumentation("Cached copy of the company postal code as last reported by the driver, for display without opening the data container.", AvailableSince = "25.0")]
  [JsonProperty("CopyCompanyPostalCode")]
  [JsonPropertyName("CopyCompanyPostalCode")]
  public string CopyCompanyPostalCode { get; set; }

  [JsonDocumentation("Cached copy of the company wage tax number as last reported by the driver, for display without opening the data container.", AvailableSince = "25.0")]
  [JsonProperty("CopyCompanyWageTaxNumber")]
  [JsonPropertyName("CopyCompanyWageTaxNumber")]
  public string CopyCompanyWageTaxNumber { get; set; }  
  
  [JsonDocumentation("Cached copy of the French company SIRET number as last reported by the driver, for display without opening the data container.", AvailableSince = "22.0")]
  [JsonProperty("CopyCompanySiretNumber")]
  [JsonPropertyName("CopyCompanySiretNumber")]
  public string CopyCompanySiretNumber { get; set; }

  /// <summary>
  /// This cached copy is distinct from UserLogOnCode further down. AddExceptionProperties reports
  /// UserLogOnCode, the value passed to the driver, under prefix + "user-logon", not this one.
  /// </summary>
  [JsonDocumentation("Cached copy of the user log-on code as last reported by the driver, for display without opening the data container.", AvailableSince = "22.0")]
  [JsonProperty("CopyUserLogOnCode")]
  [JsonPropertyName("CopyUserLogOnCode")]
  public string CopyUserLogOnCode { get; set; }

  [JsonDocumentation("Cached copy of the user identifier as last reported by the driver, for display without opening the data container.", AvailableSince = "22.0")]
  [JsonProperty("CopyUserId")]
  [JsonPropertyName("CopyUserId")]
  public string CopyUserId { get; set; }

  [JsonDocumentation("Cached copy of the user's language as last reported by the driver, for display without opening the data container.", AvailableSince = "22.0")]
  [JsonProperty("CopyUserLanguage")]
  [JsonPropertyName("CopyUserLanguage")]
  public string CopyUserLanguage { get; set; }

  [JsonDocumentation("Cached copy of the user's full name as last reported by the driver, for display without opening the data container.", AvailableSince = "22.0")]
  [JsonProperty("CopyUserFullName")]
  [JsonPropertyName("CopyUserFullName")]
  public string CopyUserFullName { get; set; }

  [JsonDocumentation("Cached copy of the user's first name as last reported by the driver, for display without opening the data container.", AvailableSince = "22.0")]
  [JsonProperty("CopyUserFirstName")]
  [JsonPropertyName("CopyUserFirstName")]
  public string CopyUserFirstName { get; set; }

  /// <summary>
  /// Reported under prefix + "user-email". The sibling user values reported the same way are full
  /// name, mobile number and phone number.
  /// </summary>
  [JsonDocumentation("Cached copy of the user's email address as last reported by the driver, for display without opening the data container.", AvailableSince = "22.0")]
  [JsonProperty("CopyUserEmailAddress")]
  [JsonPropertyName("CopyUserEmailAddress")]
  public string CopyUserEmailAddress { get; set; }

  [JsonDocumentation("Cached copy of the user's LinkedIn profile as last reported by the driver, for display without opening the data container.", AvailableSince = "22.0")]
  [JsonProperty("CopyUserLinkedIn")]
  [JsonPropertyName("CopyUserLinkedIn")]
  public string CopyUserLinkedIn { get; set; }

  [JsonDocumentation("Cached copy of the user's gender as last reported by the driver, for display without opening the data container.", AvailableSince = "22.0")]
  [JsonProperty("CopyUserGender")]
  [JsonPropertyName("CopyUserGender")]
  public string CopyUserGender { get; set; }

  [JsonDocumentation("Cached copy of the user's last name as last reported by the driver, for display without opening the data container.", AvailableSince = "22.0")]
  [JsonProperty("CopyUserLastName")]
  [JsonPropertyName("CopyUserLastName")]
  public string CopyUserLastName { get; set; }

  [JsonDocumentation("Cached copy of the user's nationality as last reported by the driver, for display without opening the data container.", AvailableSince = "22.0")]
  [JsonProperty("CopyUserNationality")]
  [JsonPropertyName("CopyUserNationality")]
  public string CopyUserNationality { get; set; }
  
  [JsonDocumentation("Cached copy of the user's mobile number as last reported by the driver, for display without opening the data container.", AvailableSince = "22.0")]
  [JsonProperty("CopyUserMobileNumber")]
  [JsonPropertyName("CopyUserMobileNumber")]
  public string CopyUserMobileNumber { get; set; }
  
  [JsonDocumentation("Cached copy of the user's middle name as last reported by the driver, for display without opening the data container.", AvailableSince = "22.0")]
  [JsonProperty("CopyUserMiddleName")]
  [JsonPropertyName("CopyUserMiddleName")]
  public string CopyUserMiddleName { get; set; }
 
  [JsonDocumentation("Cached copy of the user's Twitter/X handle as last reported by the driver, for display without opening the data container.", AvailableSince = "22.0")]
  [JsonProperty("CopyUserTwitter")]
  [JsonPropertyName("CopyUserTwitter")]
  public string CopyUserTwitter { get; set; }

  [JsonDocumentation("Cached copy of the user's title as last reported by the driver, for display without opening the data container.", AvailableSince = "22.0")]
  [JsonProperty("CopyUserTitle")]
  [JsonPropertyName("CopyUserTitle")]
  public string CopyUserTitle { get; set; }

  [JsonDocumentation("Cached copy of the user's phone number as last reported by the driver, for display without opening the data container.", AvailableSince = "22.0")]
  [JsonProperty("CopyUserPhoneNumber")]
  [JsonPropertyName("CopyUserPhoneNumber")]
  public string CopyUserPhoneNumber { get; set; }

  [JsonDocumentation("Cached copy of the user's website as last reported by the driver, for display without opening the data container.", Format="uri", AvailableSince = "22.0")]
  [JsonProperty("CopyUserWebsite")]
  [JsonPropertyName("CopyUserWebsite")]
  public string CopyUserWebsite { get; set; }

  /// <summary>
  /// Nullable, so null means no count was ever recorded, as opposed to 0. Reported under prefix +
  /// "update-count".
  /// </summary>
  [JsonDocumentation("Number of times the cached copy fields of this data container have been refreshed from the driver.", AvailableSince = "22.0")]
  [JsonProperty("CopyUpdateCount")]
  [JsonPropertyName("CopyUpdateCount")]
  public int? CopyUpdateCount { get; set; }

  /// <summary>
  /// AddExceptionProperties writes this as a 17-digit string in the pattern yyyyMMddHHmmssfff: four
  /// digits for the year, then two each for month, day, 24-hour hour, minute and second, then three
  /// for milliseconds. It writes null when the value is null, because of the ?. operator.
  /// </summary>
  [JsonDocumentation("Moment (UTC) the cached copy fields of this data container were last refreshed from the driver.", AvailableSince = "22.0")]
  [JsonProperty("DateCopyLastUpdatedUtc")]
  [JsonPropertyName("DateCopyLastUpdatedUtc")]
  public DateTime? DateCopyLastUpdatedUtc { get; set; }

  /// <summary>
  /// Label appends this after ": " only when it is neither null nor empty.
  /// </summary>
  [JsonDocumentation("Free-text description of this data container.", AvailableSince = "22.0")]
  [JsonProperty("Description")]
  [JsonPropertyName("Description")]
  public string Description { get; set; }

  /// <summary>
  /// Reported under prefix + "origin". Nothing here sets or checks it.
  /// </summary>
  [JsonDocumentation("Where this connection info was constructed from, such as a stored data container or a one-off connection request.", AvailableSince = "22.0")]
  [JsonProperty("Origin")]
  [JsonPropertyName("Origin")]
  public string Origin { get; set; }

  /// <summary>
  /// The JSON name is Provider, not ProviderName. CheckAllowed passes this as the first value of
  /// the licence message and records it under draritix-container-info-provider-name.
  /// </summary>
  [JsonDocumentation("System name of the Draritix driver used to connect to this data container.", Example = "ExactOnlineRest", AvailableSince = "22.0")]
  [JsonProperty("Provider")]
  [JsonPropertyName("Provider")]
  public string ProviderName { get; set; }

  /// <summary>
  /// Kept as one string. CheckAllowed passes it whole as the single value of the licence hint and
  /// records it under both prefix + "provider-alternatives" and
  /// draritix-container-info-alternatives, without splitting it.
  /// </summary>
  [JsonDocumentation("Comma-separated system names of drivers offered as an alternative when the requested provider is not licensed.", AvailableSince = "22.0")]
  [JsonProperty("UnlicensedProviderAlternatives")]
  [JsonPropertyName("UnlicensedProviderAlternatives")]
  public string UnlicensedProviderAlternatives { get; set; }

  /// <summary>
  /// A non-nullable bool, so it is false when the JSON omits it. In that case, given non-null
  /// connection and licence information, CheckAllowed throws the licence exception. This flag alone
  /// decides that outcome; the licence model is never compared with ProviderName.
  /// </summary>
  [JsonDocumentation("Whether the driver used by this data container is covered by the party's licence.", AvailableSince = "22.0")]
  [JsonProperty("ProviderLicensed")]
  [JsonPropertyName("ProviderLicensed")]
  public bool ProviderLicensed { get; set; }

  /// <summary>
  /// Like Password and AccessToken, this value is not among those AddExceptionProperties writes
  /// into exception data. UserLogOnCode is the only credential-style value it includes.
  /// </summary>
  [JsonDocumentation("Connection string passed to the driver, excluding the credentials which are stored separately.", Format="password", AvailableSince = "22.0")]
  [JsonProperty("ConnectionString")]
  [JsonPropertyName("ConnectionString")]
  public string ConnectionString { get; set; }

  /// <summary>
  /// Unlike Password, AccessToken and ConnectionString, this value is written into exception data,
  /// under prefix + "user-logon".
  /// </summary>
  [JsonDocumentation("User log-on code passed to the driver to open this data container.", Format="password", AvailableSince = "22.0")]
  [JsonProperty("UserLogOnCode")]
  [JsonPropertyName("UserLogOnCode")]
  public string UserLogOnCode { get; set; }

  [JsonDocumentation("Password passed to the driver to open this data container.", Format="password", AvailableSince = "22.0")]
  [JsonProperty("Password")]
  [JsonPropertyName("Password")]
  public string Password { get; set; }

  [JsonDocumentation("OAuth access token passed to the driver to open this data container.", Format="password", AvailableSince = "22.0")]
  [JsonProperty("AccessToken")]
  [JsonPropertyName("AccessToken")]
  public string AccessToken { get; set; }

  /// <summary>
  /// The JSON name is ExpiresUtc. AddExceptionProperties writes it under prefix + "token-expiry" in
  /// the same 17-digit yyyyMMddHHmmssfff form as DateCopyLastUpdatedUtc, or null when unset.
  /// </summary>
  [JsonDocumentation("Moment (UTC) the OAuth access token passed in `AccessToken` expires.", AvailableSince = "22.0")]
  [JsonProperty("ExpiresUtc")]
  [JsonPropertyName("ExpiresUtc")]
  public DateTime? TokenExpiresUtc { get; set; }

  /// <summary>
  /// A non-nullable bool that is false when the JSON omits it.
  /// </summary>
  [JsonDocumentation("Whether connections to this data container may be pooled and reused across sessions.", AvailableSince = "22.0")]
  [JsonProperty("AllowConnectionPooling")]
  [JsonPropertyName("AllowConnectionPooling")]
  public bool AllowConnectionPooling { get; set; }

  /// <summary>
  /// The four error properties starting here drop the "User" prefix in their JSON names, for
  /// example ErrorMessageText. None of them is written by the methods of this class.
  /// </summary>
  [JsonDocumentation("User-readable error message text from the last attempt to connect to this data container. Absent when the last attempt succeeded.", AvailableSince = "22.0")]
  [JsonProperty("ErrorMessageText")]
  [JsonPropertyName("ErrorMessageText")]
  public string UserErrorMessageText { get; set; }

  [JsonDocumentation("User-readable hint accompanying the error from the last attempt to connect to this data container. Absent when the last attempt succeeded.", AvailableSince = "22.0")]
  [JsonProperty("ErrorMessageHint")]
  [JsonPropertyName("ErrorMessageHint")]
  public string UserErrorMessageHint { get; set; }

  [JsonDocumentation("Natural key of the error message from the last attempt to connect to this data container, stable across releases. Absent when the last attempt succeeded.", AvailableSince = "22.0")]
  [JsonProperty("ErrorMessageNaturalKey")]
  [JsonPropertyName("ErrorMessageNaturalKey")]
  public string UserErrorMessageNaturalKey { get; set; }

  [JsonDocumentation("Message code of the error from the last attempt to connect to this data container. Absent when the last attempt succeeded.", AvailableSince = "22.0")]
  [JsonProperty("ErrorMessageCode")]
  [JsonPropertyName("ErrorMessageCode")]
  public string UserErrorMessageCode { get; set; }

  /// <summary>
  /// A nullable bool: null, true and false are three distinct states. Callers must not treat null
  /// as false.
  /// </summary>
  [JsonDocumentation("Whether the error from the last attempt to connect to this data container is temporary, so that the same request can succeed later without a change by the user. Absent when unknown or when the last attempt succeeded.", AvailableSince = "27.0")]
  [JsonProperty("ErrorIsRecoverable")]
  [JsonPropertyName("ErrorIsRecoverable")]
  public bool? UserErrorIsRecoverable { get; set; }

  /// <summary>
  /// Nullable, so null (no advice) is different from 0 seconds.
  /// </summary>
  [JsonDocumentation("Number of seconds after which the platform advised to try again, for a temporary error. Absent when the platform gave no advice.", AvailableSince = "27.0")]
  [JsonProperty("ErrorRetryAfterSec")]
  [JsonPropertyName("ErrorRetryAfterSec")]
  public int? UserErrorRetryAfterSec { get; set; }

  /// <summary>
  /// Nullable int: null when no answer arrived, otherwise the status number as received.
  /// </summary>
  [JsonDocumentation("HTTP status with which the platform, such as its token server, answered the last attempt to connect to this data container. Absent when no answer arrived or the last attempt succeeded.", AvailableSince = "27.0")]
  [JsonProperty("ErrorUpstreamStatusCode")]
  [JsonPropertyName("ErrorUpstreamStatusCode")]
  public int? UserErrorUpstreamStatusCode { get; set; }

  /// <summary>
  /// Both this flag and IncludeNonPartitionedTables are independent non-nullable bools, and each
  /// reads false when the JSON omits it.
  /// </summary>
  [JsonDocumentation("Whether the tables of this data container that are split into multiple partitions are queried.", AvailableSince = "22.0")]
  [JsonProperty("IncludePartitionedTables")]
  [JsonPropertyName("IncludePartitionedTables")]
  public bool IncludePartitionedTables { get; set; }

  [JsonDocumentation("Whether the tables of this data container that are not split into partitions are queried.", AvailableSince = "22.0")]
  [JsonProperty("IncludeNonPartitionedTables")]
  [JsonPropertyName("IncludeNonPartitionedTables")]
  public bool IncludeNonPartitionedTables { get; set; }

  [JsonDocumentation("Moment (UTC) at which the driver's daily rate limit for this data container resets again.", AvailableSince = "24.0")]
  [JsonProperty("DateLastNextDailyRateLimitReset")]
  [JsonPropertyName("DateLastNextDailyRateLimitReset")]
  public DateTime? DateLastNextDailyRateLimitReset { get; set; }

  /// <summary>
  /// Feature1 to Feature5 are opaque strings to this class; nothing here reads, parses or validates
  /// them.
  /// </summary>
  [JsonDocumentation("First free-form feature flag value reported by the driver for this data container; meaning depends on the driver.", AvailableSince = "24.0")]
  [JsonProperty("Feature1")]
  [JsonPropertyName("Feature1")]
  public string Feature1 { get; set; }

  [JsonDocumentation("Second free-form feature flag value reported by the driver for this data container; meaning depends on the driver.", AvailableSince = "24.0")]
  [JsonProperty("Feature2")]
  [JsonPropertyName("Feature2")]
  public string Feature2 { get; set; }

  [JsonDocumentation("Third free-form feature flag value reported by the driver for this data container; meaning depends on the driver.", AvailableSince = "24.0")]
  [JsonProperty("Feature3")]
  [JsonPropertyName("Feature3")]
  public string Feature3 { get; set; }

  [JsonDocumentation("Fourth free-form feature flag value reported by the driver for this data container; meaning depends on the driver.", AvailableSince = "24.0")]
  [JsonProperty("Feature4")]
  [JsonPropertyName("Feature4")]
  public string Feature4 { get; set; }

  [JsonDocumentation("Fifth free-form feature flag value reported by the driver for this data container; meaning depends on the driver.", AvailableSince = "24.0")]
  [JsonProperty("Feature5")]
  [JsonPropertyName("Feature5")]
  public string Feature5 { get; set; }

  /// <summary>
  /// The four rate-limit values are nullable longs, so null (never reported) is different from 0.
  /// </summary>
  [JsonDocumentation("Number of API calls per second the driver last reported as its rate limit for this data container.", AvailableSince = "24.0")]
  [JsonProperty("LastSecondlyRateLimit")]
  [JsonPropertyName("LastSecondlyRateLimit")]
  public long? LastSecondlyRateLimit { get; set; }

  [JsonDocumentation("Number of API calls per minute the driver last reported as its rate limit for this data container.", AvailableSince = "24.0")]
  [JsonProperty("LastMinutelyRateLimit")]
  [JsonPropertyName("LastMinutelyRateLimit")]
  public long? LastMinutelyRateLimit { get; set; }

  [JsonDocumentation("Number of API calls per hour the driver last reported as its rate limit for this data container.", AvailableSince = "24.0")]
  [JsonProperty("LastHourlyRateLimit")]
  [JsonPropertyName("LastHourlyRateLimit")]
  public long? LastHourlyRateLimit { get; set; }

  [JsonDocumentation("Number of API calls per day the driver last reported as its rate limit for this data container.", AvailableSince = "24.0")]
  [JsonProperty("LastDailyRateLimit")]
  [JsonPropertyName("LastDailyRateLimit")]
  public long? LastDailyRateLimit { get; set; }

  /// <summary>
  /// A nullable decimal rather than a string or integer. Its storage column is set by
  /// ObtaRelbaseColumnName, separately from the JSON name.
  /// </summary>
  [JsonDocumentation("Draritix Estate party identifier (LVR ID) of the owner of the data behind this data container. Copied from Draritix Estate.", AvailableSince = "25.0")]
  [ObtaRelbaseColumnName("copy_data_owner_bubs_lvr_id")]
  [JsonProperty("CopyDataOwnerBubsLvrId")]
  [JsonPropertyName("CopyDataOwnerBubsLvrId")]
  public decimal? CopyDataOwnerBubsLvrId { get; set; }

  [JsonDocumentation("Name of the owner of the data behind this data container. Copied from Draritix Estate.", AvailableSince = "25.0")]
  [ObtaRelbaseColumnName("copy_data_owner_name")]
  [JsonProperty("CopyDataOwnerName")]
  [JsonPropertyName("CopyDataOwnerName")]
  public string CopyDataOwnerName { get; set; }

  [JsonDocumentation("City of the owner of the data behind this data container. Copied from Draritix Estate.", AvailableSince = "25.0")]
  [ObtaRelbaseColumnName("copy_data_owner_city")]
  [JsonProperty("CopyDataOwnerCity")]
  [JsonPropertyName("CopyDataOwnerCity")]
  public string CopyDataOwnerCity { get; set; }

  [JsonDocumentation("Country of the owner of the data behind this data container. Copied from Draritix Estate.", AvailableSince = "25.0")]
  [ObtaRelbaseColumnName("copy_data_owner_country")]
  [JsonProperty("CopyDataOwnerCountry")]
  [JsonPropertyName("CopyDataOwnerCountry")]
  public string CopyDataOwnerCountry { get; set; }

  [JsonDocumentation("Email address of the owner of the data behind this data container. Copied from Draritix Estate.", AvailableSince = "27.0")]
  [ObtaRelbaseColumnName("copy_data_owner_email_address")]
  [JsonProperty("CopyDataOwnerEmailAddress")]
  [JsonPropertyName("CopyDataOwnerEmailAddress")]
  public string CopyDataOwnerEmailAddress { get; set; }

  /// <summary>
  /// Serialized under the same name as its type. This class only stores the reference and never
  /// reads it.
  /// </summary>
  [JsonDocumentation("OAuth flow events recorded while establishing this connection, for diagnosing an authentication failure.", AvailableSince = "25.0")]
  [JsonProperty("OAuthFlowEvents")]
  [JsonPropertyName("OAuthFlowEvents")]
  public OAuthFlowEvents OAuthFlowEvents { get; set; }

  /// <summary>
  /// Both JsonIgnore attributes are needed, one per serializer. Without either one, that serializer
  /// would write Label into the JSON and change the contract.
  /// </summary>
  [JsonDocumentation("Display label combining the name and description of this data container. Not part of the JSON contract; kept for the application's own use.", AvailableSince = "22.0")]
  [Newtonsoft.Json.JsonIgnore]
  [System.Text.Json.Serialization.JsonIgnore]
  public string Label
  {
    // Built again on each read from Name and Description, never cached. For example, Name "Sales"
    // with Description "EU ledger" gives "Sales: EU ledger". With an empty or null Description it
    // gives "Sales". With a null Name and Description "EU ledger" it gives ": EU ledger".
    get
    {
      // 240 is only the starting capacity; longer names and descriptions simply grow the builder,
      // so the label is not truncated.
      var result = new StringBuilder(240);

      result.Append(Name);

      if (!string.IsNullOrEmpty(Description))
      {
        result.Append(": ");
        result.Append(Description);
      }

      return result.ToString();
    }
  }
  
  /// <summary>
  /// Writes one entry per listed value into ex.Data, each under prefix followed directly by a fixed
  /// suffix. No separator is added, so the caller supplies one: prefix "source-" gives
  /// "source-alias". A null prefix concatenates as empty, giving "alias". Null values are passed
  /// through as null, and the two dates are turned into 17-digit strings first. Password,
  /// AccessToken and ConnectionString are not written. The key names here are a contract for
  /// whoever reads the exception, so rename them with care.
  /// </summary>
  public void AddExceptionProperties(GlobalState owner, ExecutionOptions executionOptions, Exception ex, string prefix)
  {
    // The first group covers identity, licensing and partition counts, the middle group user
    // values, and the last group company values. The order has no effect on the keys produced.
    ex.Data.AddOrKeepUntyped(owner, executionOptions, prefix + "alias", Alias);    
    ex.Data.AddOrKeepUntyped(owner, executionOptions, prefix + "id", DataContainerId);
    ex.Data.AddOrKeepUntyped(owner, executionOptions, prefix + "label", Label);
    // ExecutionOrder and ProviderLicensed go in as their numeric and bool values, not as strings.
    ex.Data.AddOrKeepUntyped(owner, executionOptions, prefix + "order", ExecutionOrder);
    ex.Data.AddOrKeepUntyped(owner, executionOptions, prefix + "origin", Origin);
    ex.Data.AddOrKeepUntyped(owner, executionOptions, prefix + "partition-count", CopyPartitionCount);
    ex.Data.AddOrKeepUntyped(owner, executionOptions, prefix + "partition-count-max", CopyPartitionCountMax);
    ex.Data.AddOrKeepUntyped(owner, executionOptions, prefix + "partition-count-known-max", CopyPartitionCountKnown);
    ex.Data.AddOrKeepUntyped(owner, executionOptions, prefix + "partition-count-min", CopyPartitionCountMin);
    ex.Data.AddOrKeepUntyped(owner, executionOptions, prefix + "provider", ProviderName);
    ex.Data.AddOrKeepUntyped(owner, executionOptions, prefix + "provider-alternatives", UnlicensedProviderAlternatives);
    ex.Data.AddOrKeepUntyped(owner, executionOptions, prefix + "provider-licensed", ProviderLicensed);
    // TokenExpiresUtc?.ToString yields null when the value is null, so the call receives null
    // rather than an empty string.
    ex.Data.AddOrKeepUntyped(owner, executionOptions, prefix + "token-expiry", TokenExpiresUtc?.ToString("yyyyMMddHHmmssfff"));
    ex.Data.AddOrKeepUntyped(owner, executionOptions, prefix + "update-count", CopyUpdateCount);
    ex.Data.AddOrKeepUntyped(owner, executionOptions, prefix + "update-last", DateCopyLastUpdatedUtc?.ToString("yyyyMMddHHmmssfff"));
    ex.Data.AddOrKeepUntyped(owner, executionOptions, prefix + "user-email", CopyUserEmailAddress);
    ex.Data.AddOrKeepUntyped(owner, executionOptions, prefix + "user-full-name", CopyUserFullName);
    // This writes the driver log-on code UserLogOnCode, not CopyUserLogOnCode, even though the
    // keys around it come from Copy properties.
    ex.Data.AddOrKeepUntyped(owner, executionOptions, prefix + "user-logon", UserLogOnCode);
    ex.Data.AddOrKeepUntyped(owner, executionOptions, prefix + "user-mobile", CopyUserMobileNumber);
    ex.Data.AddOrKeepUntyped(owner, executionOptions, prefix + "user-phone", CopyUserPhoneNumber);
    ex.Data.AddOrKeepUntyped(owner, executionOptions, prefix + "company-id", CopyCompanyID);
    ex.Data.AddOrKeepUntyped(owner, executionOptions, prefix + "company-name", CopyCompanyName);
    ex.Data.AddOrKeepUntyped(owner, executionOptions, prefix + "company-phone", CopyCompanyPhone);
    ex.Data.AddOrKeepUntyped(owner, executionOptions, prefix + "company-address-line-1", CopyCompanyAddressLine1);
    ex.Data.AddOrKeepUntyped(owner, executionOptions, prefix + "company-address-line-2", CopyCompanyAddressLine2);
    ex.Data.AddOrKeepUntyped(owner, executionOptions, prefix + "company-city", CopyCompanyCity);
    ex.Data.AddOrKeepUntyped(owner, executionOptions, prefix + "company-country", CopyCompanyCountry);
    ex.Data.AddOrKeepUntyped(owner, executionOptions, prefix + "company-currency-code", CopyCompanyCurrencyCode);
    ex.Data.AddOrKeepUntyped(owner, executionOptions, prefix + "company-email-address", CopyCompanyEmailAddress);
    ex.Data.AddOrKeepUntyped(owner, executionOptions, prefix + "company-gln-number", CopyCompanyGlnNumber);
    ex.Data.AddOrKeepUntyped(owner, executionOptions, prefix + "company-legal-form", CopyCompanyLegalForm);
    ex.Data.AddOrKeepUntyped(owner, executionOptions, prefix + "company-paypal-id", CopyCompanyPaypalIdentifier);
    ex.Data.AddOrKeepUntyped(owner, executionOptions, prefix + "company-postal-code", CopyCompanyPostalCode);
    ex.Data.AddOrKeepUntyped(owner, executionOptions, prefix + "company-siret-number", CopyCompanySiretNumber);
    ex.Data.AddOrKeepUntyped(owner, executionOptions, prefix + "company-vat-number", CopyCompanyVatNumber);
    ex.Data.AddOrKeepUntyped(owner, executionOptions, prefix + "company-wage-tax-number", CopyCompanyWageTaxNumber);
    ex.Data.AddOrKeepUntyped(owner, executionOptions, prefix + "company-web-site", CopyCompanyWebsite);
  }

  /// <summary>
  /// Runs three checks in order: missing connection info throws code itgendco003, missing licence
  /// throws itgendco004, and ProviderLicensed false throws a licence exception. When
  /// ProviderLicensed is true it returns without using the licence model any further. It reads but
  /// never changes this object or databaseConnectionInfo.
  /// </summary>
  public void CheckAllowed(GlobalState owner, ExecutionOptions executionOptions, DatabaseConnectionInfo databaseConnectionInfo)
  {
    if (databaseConnectionInfo == null)
    {
      throw new DraritixSystemException(owner, executionOptions, "itgendco003", "Data container has no connection information.");
    }

    // Read once into a local so the null check and the later message formatting use the same
    // licence object.
    var licenseModel = databaseConnectionInfo.License;

    if (licenseModel == null)
    {
      // The message includes databaseConnectionInfo.DatabaseId to identify which database lacks a
      // licence. The first two failures do not pass through the catch below, so they carry no
      // container-info keys.
      throw new DraritixSystemException(owner, executionOptions, "itgendco004",
        $"No license specified for database {databaseConnectionInfo.DatabaseId}");
    }
    else
    {
      // This branch is reached only with non-null connection info and a non-null licence; only
      // then is the licence flag consulted.
      if (!ProviderLicensed)
      {
        // The throw sits inside the try so that the catch can attach context to the licence
        // exception. The catch takes any exception, so a failure while fetching translations or
        // formatting the text is also tagged and then rethrown.
        try
        {
          // The message text receives four values in this order: provider name, licence billing
          // id, agreement product code and party name. The hint receives the alternatives string.
          // Changing the order would shift values in the translated text.
          var licenceException = new DraritixLicenceException(owner, executionOptions, "itgenlic729",
            ((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_lic729_user_message_par4").FormatSafe(ProviderName, licenseModel.BillingId, licenseModel.AgreementProductCode, databaseConnectionInfo.PartyName),
            ((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_lic729_hint_par1").FormatSafe(UnlicensedProviderAlternatives));

          Uuid7Utility.CreateNew();

          // Thrown here only to be caught immediately below, so that the context keys are added in
          // one place before it leaves the method.
          throw licenceException;
        }
        catch (Exception ex)
        {
          // These keys are fixed and take no prefix, unlike those in AddExceptionProperties. Code
          // that reads a licence failure must look for the "draritix-container-info-" names.
          ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-container-info-label", databaseConnectionInfo.Label);
          // Label, uid and party name here come from databaseConnectionInfo, while the
          // alternatives, provider name and licensed flag below come from this object. Mixing up
          // the two sources would report the wrong container.
          ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-container-info-uid", databaseConnectionInfo.Uid);
          ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-container-info-party-name", databaseConnectionInfo.PartyName);
          ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-container-info-alternatives", UnlicensedProviderAlternatives);
          ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-container-info-provider-name", ProviderName);
          // This code runs only in the ProviderLicensed-false branch, so the value recorded here
          // is false.
          ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-container-info-provider-licensed", ProviderLicensed);

          // A bare throw rethrows the same exception object with its original stack trace, now
          // carrying the added Data entries.
          throw;
        }
      }
    }
  }

  /// <summary>
  /// A get-only property with an initializer, so it is always written on serialization, but an
  /// incoming MetadataType value cannot set it; each instance reports its own type name. Moving or
  /// renaming the class changes the emitted string, so readers that match on it would need
  /// updating.
  /// </summary>
  [JsonDocumentation(
    "Full name of the .NET type of this object, Draritix.Cloud.Shared.Models.DataContainerConnectionInfo, which tells a reader what shape the JSON has.",
    Example="Draritix.Cloud.Shared.Models.DataContainerConnectionInfo", AvailableSince = "24.0")]
  [JsonProperty("MetadataType")]
  [JsonPropertyName("MetadataType")]
  public string MetadataType { get; } = typeof(DataContainerConnectionInfo).FullName;
}
