/*
 * Holds the properties a driver reports for an opened data container and builds them in one pass
 * from an IDataProvider. FromProvider first asks the provider for its cached partitions and turns
 * any failure there into a missing partition list. It then derives the partition count, maps the
 * slot-based rate limiters onto per-second, per-minute, per-hour and per-day limits by their
 * period length, and copies the feature and database values. Next it fetches the user information
 * once and uses it both for the reported partitions and for every user and company field, cleaning
 * the two email addresses on the way. MetadataType is fixed at construction and is not touched by
 * FromProvider.
 */
using System.Collections.Generic;
using System.Text.Json.Serialization;
using Draritix.Basics;
using Draritix.Data;
using Microsoft.AspNetCore.Mvc.ModelBinding;
using Newtonsoft.Json;

namespace Draritix.Cloud.Shared.Models;

/// <summary>
/// Properties of an open Party database data container.
/// </summary>
[JsonDocumentation(
    "Properties a driver reports when a data container is opened: its partition count, rate limits and a snapshot of the user and company information it holds."
    , Title        = "Party Database Data Container Provider Properties"
    , AvailableSince = "27.0")]
public class PartyDatabaseDataContainerProviderPropertiesModel
{
    /// <summary>
    /// Number of partitions the driver reports for the data container.
    /// </summary>
    [JsonDocumentation(
        "Number of partitions the driver reports for the data container, or 1 when it reports none or cannot list them."
        , AvailableSince = "27.0")]
    [JsonProperty("PartitionCount")]
    [JsonPropertyName("PartitionCount")]
    public int PartitionCount { get; set;}

    /// <summary>
    /// Partitions the driver reports.
    /// </summary>
    [JsonDocumentation(
        "Partitions the driver reported on opening the data container, limited to the fields Draritix Cloud keeps a copy of; the single partition DEFAULT with the company of the user when the driver has no partitions; null when the driver could not list them."
        , AvailableSince = "27.1")]
    [JsonProperty("Partitions")]
    [JsonPropertyName("Partitions")]
    public List<PartyDatabaseDataContainerPartitionPropertiesModel> Partitions { get; set;}

    /// <summary>
    /// Number of API calls per second as rate limit.
    /// </summary>
    [JsonDocumentation(
        "Number of API calls per second the driver reports as its rate limit. Absent when the driver reports none."
        , AvailableSince = "27.0")]
    [JsonProperty("SecondlyRateLimit")]
    [JsonPropertyName("SecondlyRateLimit")]
    public long? SecondlyRateLimit { get; set;}

    /// <summary>
    /// Number of API calls per minute as rate limit.
    /// </summary>
    [JsonDocumentation(
        "Number of API calls per minute the driver reports as its rate limit. Absent when the driver reports none."
        , AvailableSince = "27.0")]
    [JsonProperty("MinutelyRateLimit")]
    [JsonPropertyName("MinutelyRateLimit")]
    public long? MinutelyRateLimit { get; set;}

    /// <summary>
    /// Number of API calls per hour as rate limit.
    /// </summary>
    [JsonDocumentation(
        "Number of API calls per hour the driver reports as its rate limit. Absent when the driver reports none."
        , AvailableSince = "27.0")]
    [JsonProperty("HourlyRateLimit")]
    [JsonPropertyName("HourlyRateLimit")]
    public long? HourlyRateLimit { get; set;}

    /// <summary>
    /// Number of API calls per day as rate limit.
    /// </summary>
    [JsonDocumentation(
        "Number of API calls per day the driver reports as its rate limit. Absent when the driver reports none."
        , AvailableSince = "27.0")]
    [JsonProperty("DailyRateLimit")]
    [JsonPropertyName("DailyRateLimit")]
    public long? DailyRateLimit { get; set;}

    /// <summary>
    /// Value for the first feature.
    /// </summary>
    [JsonDocumentation(
        "First free-form feature flag value reported by the driver; meaning depends on the driver."
        , AvailableSince = "27.0")]
    [JsonProperty("Feature1")]
    [JsonPropertyName("Feature1")]
    public string Feature1 { get; set;}

    /// <summary>
    /// Value for the second feature.
    /// </summary>
    [JsonDocumentation(
        "Second free-form feature flag value reported by the driver; meaning depends on the driver."
        , AvailableSince = "27.0")]
    [JsonProperty("Feature2")]
    [JsonPropertyName("Feature2")]
    public string Feature2 { get; set;}

    /// <summary>
    /// Value for the third feature.
    /// </summary>
    [JsonDocumentation(
        "Third free-form feature flag value reported by the driver; meaning depends on the driver."
        , AvailableSince = "27.0")]
    [JsonProperty("Feature3")]
    [JsonPropertyName("Feature3")]
    public string Feature3 { get; set;}

    /// <summary>
    /// Value for the fourth feature.
    /// </summary>
    [JsonDocumentation(
        "Fourth free-form feature flag value reported by the driver; meaning depends on the driver."
        , AvailableSince = "27.0")]
    [JsonProperty("Feature4")]
    [JsonPropertyName("Feature4")]
    public string Feature4 { get; set;}

    /// <summary>
    /// Value for the fifth feature.
    /// </summary>
    [JsonDocumentation(
        "Fifth free-form feature flag value reported by the driver; meaning depends on the driver."
        , AvailableSince = "27.0")]
    [JsonProperty("Feature5")]
    [JsonPropertyName("Feature5")]
    public string Feature5 { get; set;}

    /// <summary>
    /// Identifier of the Party database data container.
    /// </summary>
    [JsonDocumentation(
        "Identifier of the data container as reported by the driver."
        , AvailableSince = "27.0")]
    [JsonProperty("DataContainerId")]
    [JsonPropertyName("DataContainerId")]
    public string DataContainerId { get; set;}

    /// <summary>
    /// Language code the user has chosen in Party. Auto-populated if available.
    /// </summary>
    [JsonDocumentation(
        "Language code of the user as reported by the driver."
        , Example = "nl-NL"
        , AvailableSince = "27.0")]
    [JsonProperty("UserLanguageCode")]
    [JsonPropertyName("UserLanguageCode")]
    public string UserLanguageCode { get; set;}

    /// <summary>
    /// Description of the database pool.
    /// </summary>
    [JsonDocumentation(
        "Description of the connection pool as reported by the driver."
        , AvailableSince = "27.0")]
    [JsonProperty("DatabasePoolDescription")]
    [JsonPropertyName("DatabasePoolDescription")]
    public string DatabasePoolDescription { get; set;}

    /// <summary>
    /// Pricing tier of the underlying database.
    /// </summary>
    [JsonDocumentation(
        "Pricing tier of the underlying database as reported by the driver."
        , AvailableSince = "27.0")]
    [JsonProperty("DatabasePricingTier")]
    [JsonPropertyName("DatabasePricingTier")]
    public string DatabasePricingTier { get; set;}

    /// <summary>
    /// Service tier of the underlying database tier.
    /// </summary>
    [JsonDocumentation(
        "Service tier of the underlying database as reported by the driver."
        , AvailableSince = "27.0")]
    [JsonProperty("DatabaseServiceTier")]
    [JsonPropertyName("DatabaseServiceTier")]
    public string DatabaseServiceTier { get; set;}

    /// <summary>
    /// Version of the underlying database.
    /// </summary>
    [JsonDocumentation(
        "Version of the underlying database as reported by the driver."
        , AvailableSince = "27.0")]
    [JsonProperty("DatabaseVersion")]
    [JsonPropertyName("DatabaseVersion")]
    public string DatabaseVersion { get; set;}

    /// <summary>
    /// Version number of the underlying database.
    /// </summary>
    [JsonDocumentation(
        "Version number of the underlying database as reported by the driver."
        , AvailableSince = "27.0")]
    [JsonProperty("DatabaseVersionNumber")]
    [JsonPropertyName("DatabaseVersionNumber")]
    public string DatabaseVersionNumber { get; set;}

    /// <summary>
    /// Identifier of the owner of the subscription.
    /// </summary>
    [JsonDocumentation(
        "Subscription owner identifier as reported by the driver."
        , AvailableSince = "27.0")]
    [JsonProperty("SubscriptionOwnerId")]
    [JsonPropertyName("SubscriptionOwnerId")]
    public string SubscriptionOwnerId { get; set;}

    /// <summary>
    /// AWS Cognito user identifier.
    /// </summary>
    [JsonDocumentation(
        "AWS Cognito identifier of the user as reported by the driver, or the pool identity when the driver reports none."
        , AvailableSince = "27.0")]
    [JsonProperty("UserCognitoId")]
    [JsonPropertyName("UserCognitoId")]
    public string UserCognitoId { get; set;}

    /// <summary>
    /// CompanyId.
    /// </summary>
    [JsonDocumentation(
        "Identifier of the company as reported by the driver."
        , AvailableSince = "27.0")]
    [JsonProperty("CompanyId")]
    [JsonPropertyName("CompanyId")]
    public string CompanyId { get; set;}

    /// <summary>
    /// CompanyName.
    /// </summary>
    [JsonDocumentation(
        "Name of the company as reported by the driver."
        , AvailableSince = "27.0")]
    [JsonProperty("CompanyName")]
    [JsonPropertyName("CompanyName")]
    public string CompanyName { get; set;}

    /// <summary>
    /// CompanyIban.
    /// </summary>
    [JsonDocumentation(
        "IBAN of the company as reported by the driver."
        , AvailableSince = "27.0")]
    [JsonProperty("CompanyIban")]
    [JsonPropertyName("CompanyIban")]
    public string CompanyIban { get; set;}

    /// <summary>
    /// CompanyBic.
    /// </summary>
    [JsonDocumentation(
        "BIC of the company as reported by the driver."
        , AvailableSince = "27.0")]
    [JsonProperty("CompanyBic")]
    [JsonPropertyName("CompanyBic")]
    public string CompanyBic { get; set;}

    /// <summary>
    /// CompanyPhone.
    /// </summary>
    [JsonDocumentation(
        "Phone number of the company as reported by the driver."
        , AvailableSince = "27.0")]
    [JsonProperty("CompanyPhone")]
    [JsonPropertyName("CompanyPhone")]
    public string CompanyPhone { get; set;}

    /// <summary>
    /// CompanyCity.
    /// </summary>
    [JsonDocumentation(
        "City of the company as reported by the driver."
        , AvailableSince = "27.0")]
    [JsonProperty("CompanyCity")]
    [JsonPropertyName("CompanyCity")]
    public string CompanyCity { get; set;}

    /// <summary>
    /// CompanyCoCNumber.
    /// </summary>
    [JsonDocumentation(
        "Chamber of Commerce number of the company as reported by the driver."
        , AvailableSince = "27.0")]
    [JsonProperty("CompanyCoCNumber")]
    [JsonPropertyName("CompanyCoCNumber")]
    public string CompanyCoCNumber { get; set;}

    /// <summary>
    /// CompanyEmailAddress.
    /// </summary>
    [JsonDocumentation(
        "Email address of the company as reported by the driver."
        , AvailableSince = "27.0")]
    [JsonProperty("CompanyEmailAddress")]
    [JsonPropertyName("CompanyEmailAddress")]
    public string CompanyEmailAddress { get; set;}

    /// <summary>
    /// CompanyRsinNumber.
    /// </summary>
    [JsonDocumentation(
        "Dutch RSIN number of the company as reported by the driver."
        , AvailableSince = "27.0")]
    [JsonProperty("CompanyRsinNumber")]
    [JsonPropertyName("CompanyRsinNumber")]
    public string CompanyRsinNumber { get; set;}

    /// <summary>
    /// CompanySiretNumber.
    /// </summary>
    [JsonDocumentation(
        "French SIRET number of the company as reported by the driver."
        , AvailableSince = "27.0")]
    [JsonProperty("CompanySiretNumber")]
    [JsonPropertyName("CompanySiretNumber")]
    public string CompanySiretNumber { get; set;}

    /// <summary>
    /// CompanyVatNumber.
    /// </summary>
    [JsonDocumentation(
        "VAT number of the company as reported by the driver."
        , AvailableSince = "27.0")]
    [JsonProperty("CompanyVatNumber")]
    [JsonPropertyName("CompanyVatNumber")]
    public string CompanyVatNumber { get; set;}

    /// <summary>
    /// CompanyWebsite.
    /// </summary>
    [JsonDocumentation(
        "Website of the company as reported by the driver."
        , Format       = "uri"
        , AvailableSince = "27.0")]
    [JsonProperty("CompanyWebsite")]
    [JsonPropertyName("CompanyWebsite")]
    public string CompanyWebsite { get; set;}

    /// <summary>
    /// CompanyAddressLine1.
    /// </summary>
    [JsonDocumentation(
        "First line of the address of the company as reported by the driver."
        , AvailableSince = "27.0")]
    [JsonProperty("CompanyAddressLine1")]
    [JsonPropertyName("CompanyAddressLine1")]
    public string CompanyAddressLine1 { get; set;}

    /// <summary>
    /// CompanyAddressLine2.
    /// </summary>
    [JsonDocumentation(
        "Second line of the address of the company as reported by the driver."
        , AvailableSince = "27.0")]
    [JsonProperty("CompanyAddressLine2")]
    [JsonPropertyName("CompanyAddressLine2")]
    public string CompanyAddressLine2 { get; set;}

    /// <summary>
    /// CompanyAddressLine3.
    /// </summary>
    [JsonDocumentation(
        "Third line of the address of the company as reported by the driver."
        , AvailableSince = "27.0")]
    [JsonProperty("CompanyAddressLine3")]
    [JsonPropertyName("CompanyAddressLine3")]
    public string CompanyAddressLine3 { get; set;}

    /// <summary>
    /// CompanyLegalForm.
    /// </summary>
    [JsonDocumentation(
        "Legal form of the company as reported by the driver."
        , AvailableSince = "27.0")]
    [JsonProperty("CompanyLegalForm")]
    [JsonPropertyName("CompanyLegalForm")]
    public string CompanyLegalForm { get; set;}

    /// <summary>
    /// CompanyPaypalIdentifier.
    /// </summary>
    [JsonDocumentation(
        "PayPal identifier of the company as reported by the driver."
        , AvailableSince = "27.0")]
    [JsonProperty("CompanyPaypalIdentifier")]
    [JsonPropertyName("CompanyPaypalIdentifier")]
    public string CompanyPaypalIdentifier { get; set;}

    /// <summary>
    /// UserSkype.
    /// </summary>
    [JsonDocumentation(
        "Skype address of the user as reported by the driver."
        , AvailableSince = "27.0")]
    [JsonProperty("UserSkype")]
    [JsonPropertyName("UserSkype")]
    public string UserSkype { get; set;}

    /// <summary>
    /// CompanyCountry.
    /// </summary>
    [JsonDocumentation(
        "Country of the company as reported by the driver."
        , AvailableSince = "27.0")]
    [JsonProperty("CompanyCountry")]
    [JsonPropertyName("CompanyCountry")]
    public string CompanyCountry { get; set;}

    /// <summary>
    /// CompanyPostalCode.
    /// </summary>
    [JsonDocumentation(
        "Postal code of the company as reported by the driver."
        , AvailableSince = "27.0")]
    [JsonProperty("CompanyPostalCode")]
    [JsonPropertyName("CompanyPostalCode")]
    public string CompanyPostalCode { get; set;}

    /// <summary>
    /// CompanyState.
    /// </summary>
    [JsonDocumentation(
        "State or province of the company as reported by the driver."
        , AvailableSince = "27.1")]
    [JsonPropertyName("CompanyState")]
    public string CompanyState { get; set;}

    /// <summary>
    /// CompanyWageTaxNumber.
    /// </summary>
    [JsonDocumentation(
        "Wage tax number of the company as reported by the driver."
        , AvailableSince = "27.0")]
    [JsonProperty("CompanyWageTaxNumber")]
    [JsonPropertyName("CompanyWageTaxNumber")]
    public string CompanyWageTaxNumber { get; set;}
    /// <summary>
    /// CompanyCurrencyCode.
    /// </summary>
    [JsonDocumentation(
        "Default currency code of the company as reported by the driver."
        , Example      = "EUR"
        , AvailableSince = "27.0")]
    [JsonProperty("CompanyCurrencyCode")]
    [JsonPropertyName("CompanyCurrencyCode")]
    public string CompanyCurrencyCode { get; set;}

    /// <summary>
    /// CompanyGlnNumber.
    /// </summary>
    [JsonDocumentation(
        "Global Location Number of the company as reported by the driver."
        , AvailableSince = "27.0")]
    [JsonProperty("CompanyGlnNumber")]
    [JsonPropertyName("CompanyGlnNumber")]
    public string CompanyGlnNumber { get; set;}

    /// <summary>
    /// UserLanguage.
    /// </summary>
    [JsonDocumentation(
        "Language of the user as reported by the driver."
        , AvailableSince = "27.0")]
    [JsonProperty("UserLanguage")]
    [JsonPropertyName("UserLanguage")]
    public string UserLanguage { get; set;}

    /// <summary>
    /// UserId.
    /// </summary>
    [JsonDocumentation(
        "Identifier of the user as reported by the driver."
        , AvailableSince = "27.0")]
    [JsonProperty("UserId")]
    [JsonPropertyName("UserId")]
    public string UserId { get; set;}

    /// <summary>
    /// UserLogOnCode.
    /// </summary>
    [JsonDocumentation(
        "Log-on code of the user as reported by the driver."
        , AvailableSince = "27.0")]
    [JsonProperty("UserLogOnCode")]
    [JsonPropertyName("UserLogOnCode")]
    public string UserLogOnCode { get; set;}

    /// <summary>
    /// UserEmailAddress.
    /// </summary>
    [JsonDocumentation(
        "Email address of the user as reported by the driver."
        , AvailableSince = "27.0")]
    [JsonProperty("UserEmailAddress")]
    [JsonPropertyName("UserEmailAddress")]
    public string UserEmailAddress { get; set;}

    /// <summary>
    /// UserFirstName.
    /// </summary>
    [JsonDocumentation(
        "First name of the user as reported by the driver."
        , AvailableSince = "27.0")]
    [JsonProperty("UserFirstName")]
    [JsonPropertyName("UserFirstName")]
    public string UserFirstName { get; set;}

    /// <summary>
    /// UserFullName.
    /// </summary>
    [JsonDocumentation(
        "Full name of the user as reported by the driver."
        , AvailableSince = "27.0")]
    [JsonProperty("UserFullName")]
    [JsonPropertyName("UserFullName")]
    public string UserFullName { get; set;}

    /// <summary>
    /// UserLastName.
    /// </summary>
    [JsonDocumentation(
        "Last name of the user as reported by the driver."
        , AvailableSince = "27.0")]
    [JsonProperty("UserLastName")]
    [JsonPropertyName("UserLastName")]
    public string UserLastName { get; set;}

    /// <summary>
    /// UserGender.
    /// </summary>
    [JsonDocumentation(
        "Gender of the user as reported by the driver."
        , AvailableSince = "27.0")]
    [JsonProperty("UserGender")]
    [JsonPropertyName("UserGender")]
    public string UserGender { get; set;}

    /// <summary>
    /// UserLinkedIn.
    /// </summary>
    [JsonDocumentation(
        "LinkedIn profile of the user as reported by the driver."
        , AvailableSince = "27.0")]
    [JsonProperty("UserLinkedIn")]
    [JsonPropertyName("UserLinkedIn")]
    public string UserLinkedIn { get; set;}

    /// <summary>
    /// UserMiddleName.
    /// </summary>
    [JsonDocumentation(
        "Middle name of the user as reported by the driver."
        , AvailableSince = "27.0")]
    [JsonProperty("UserMiddleName")]
    [JsonPropertyName("UserMiddleName")]
    public string UserMiddleName { get; set;}

    /// <summary>
    /// UserMobileNumber.
    /// </summary>
    [JsonDocumentation(
        "Mobile number of the user as reported by the driver."
        , AvailableSince = "27.0")]
    [JsonProperty("UserMobileNumber")]
    [JsonPropertyName("UserMobileNumber")]
    public string UserMobileNumber { get; set;}

    /// <summary>
    /// UserNationality.
    /// </summary>
    [JsonDocumentation(
        "Nationality of the user as reported by the driver."
        , AvailableSince = "27.0")]
    [JsonProperty("UserNationality")]
    [JsonPropertyName("UserNationality")]
    public string UserNationality { get; set;}

    /// <summary>
    /// UserPhoneNumber.
    /// </summary>
    [JsonDocumentation(
        "Phone number of the user as reported by the driver."
        , AvailableSince = "27.0")]
    [JsonProperty("UserPhoneNumber")]
    [JsonPropertyName("UserPhoneNumber")]
    public string UserPhoneNumber { get; set;}

    /// <summary>
    /// UserTitle.
    /// </summary>
    [JsonDocumentation(
        "Title of the user as reported by the driver."
        , AvailableSince = "27.0")]
    [JsonProperty("UserTitle")]
    [JsonPropertyName("UserTitle")]
    public string UserTitle { get; set;}

    /// <summary>
    /// UserTwitter.
    /// </summary>
    [JsonDocumentation(
        "Twitter/X handle of the user as reported by the driver."
        , AvailableSince = "27.0")]
    [JsonProperty("UserTwitter")]
    [JsonPropertyName("UserTwitter")]
    public string UserTwitter { get; set;}

    /// <summary>
    /// UserWebsite.
    /// </summary>
    [JsonDocumentation(
        "Website of the user as reported by the driver."
        , Format = "uri"
        , AvailableSince = "27.0")]
    [JsonProperty("UserWebsite")]
    [JsonPropertyName("UserWebsite")]
    public string UserWebsite { get; set;}

    /// <summary>
    /// Creates a model of the properties of the provider by querying it.
    /// </summary>
    /// <param name="owner">      Global state with authentication etc.</param>
    /// <param name="executionOptions">Execution options with Pool identifier, etc.</param>
    /// <param name="provider">   Data provider.</param>
    public static PartyDatabaseDataContainerProviderPropertiesModel FromProvider(GlobalState owner, ExecutionOptions executionOptions, IDataProvider provider)
    {
        // Declared before the try so that both the successful call and the catch branch assign it,
        // and the code after the block can read it either way.
        PartitionInfo partitionInfo;

        // Only the partition query is guarded, so a driver that cannot list partitions does not
        // stop the rest of the properties from being built. Exceptions from the rate limiter,
        // feature, version and user information calls further down are not caught here and reach
        // the caller.
        try
        {
            // The cached partition call yields a pair whose second item is the PartitionInfo; the
            // first item is not used. The three trailing arguments are the same fixed values on
            // every call from this method.
            partitionInfo = provider.GetPartitionsCached(owner, executionOptions, null, false, true).Item2;
        }
        catch
        {
            // Any exception, of whatever type, is swallowed and recorded as a null partitionInfo.
            // The count below turns that into 1, and GetReportedPartitions further down then
            // receives a null partition list.
            partitionInfo = null;
        }
        
        // The count falls back to 1 in three cases: no partition info, info with a null list, or
        // an empty list. For example, a failed query and a driver with zero partitions both give
        // 1, while a list of 4 partitions gives 4. The result is created here so that the rate
        // limit loop can fill its nullable fields.
        var result = new PartyDatabaseDataContainerProviderPropertiesModel
                     {
                         PartitionCount = partitionInfo == null || partitionInfo.Partitions == null || partitionInfo.Partitions.Count == 0 ? 1 : partitionInfo.Partitions.Count
                     };

        // Each limiter is classified only by the length of its period, and its slot count becomes
        // the limit for that period. Periods for which no limiter is seen keep their limit null,
        // which the model documents as no limit reported.
        foreach (SlotbasedRateLimit ratelimit in provider.GetSlotBasedRateLimiters(owner, executionOptions))
        {
            // The slot count is nullable; a null means the limiter states no number for its
            // period.
            var numberOfcalls = ratelimit.NumberOfSlotsInPeriodSpecification;

            // The null check applies to the slot count, not the period. A limiter with a
            // recognised period but no count therefore sets nothing, and the matching field stays
            // null unless another limiter fills it.
            if (numberOfcalls != null)
            {
                // Periods are matched exactly in milliseconds. A limiter whose period is none of
                // the four below, such as 30000 or 7200000, is ignored without error.
                var durationMs = ratelimit.DurationPeriodSpecificationMs;

                // 1000 ms is one second. When two limiters share the same period, the one
                // enumerated last wins, because each match simply overwrites the field.
                if (durationMs == 1000)
                {
                    // The slot count was checked for null above, so a real number is stored in the
                    // nullable field.
                    result.SecondlyRateLimit = numberOfcalls;
                }
                else if (durationMs == 60000)
                {
                    // 60000 ms is one minute.
                    result.MinutelyRateLimit = numberOfcalls;
                }
                else if (durationMs == 60000 * 60)
                {
                    // 60000 * 60 = 3,600,000 ms, one hour; the product fits easily in a 32-bit
                    // int.
                    result.HourlyRateLimit = numberOfcalls;
                }
                else if (durationMs == 60000 * 60 * 24)
                {
                    // 60000 * 60 * 24 = 86,400,000 ms, one day. This is still well within the int
                    // range, so the constant expression does not overflow.
                    result.DailyRateLimit = numberOfcalls;
                }
            }
        }

        // The five feature values are copied as opaque strings; this model gives them no meaning
        // and does no conversion.
        result.Feature1 = provider.Feature1;
        result.Feature2 = provider.Feature2;
        result.Feature3 = provider.Feature3;
        result.Feature4 = provider.Feature4;
        result.Feature5 = provider.Feature5;
        // Plain provider properties such as this one are read directly. The language code and both
        // database version values come instead from methods that also receive owner and
        // executionOptions.
        result.DataContainerId = provider.DataContainerId;
        result.UserLanguageCode = provider.GetUserLanguageCode(owner, executionOptions);
        // The pool description, pricing tier and service tier are plain properties read without
        // owner or executionOptions.
        result.DatabasePoolDescription = provider.DatabasePoolDescription;
        result.DatabasePricingTier = provider.DatabasePricingTier;
        result.DatabaseServiceTier = provider.DatabaseServiceTier;
        // The version text and the version number come from two separate calls and are stored
        // independently, so one can be set while the other is null.
        result.DatabaseVersion = provider.GetDatabaseVersion(owner, executionOptions);
        result.DatabaseVersionNumber = provider.GetDatabaseVersionNumber(owner, executionOptions);
        // This is the last value taken straight from the provider; everything after it depends on
        // the user information fetched next.
        result.SubscriptionOwnerId = provider.SubscriptionOwnerId;

        // Fetched once and reused for the partitions and for all user and company fields below, so
        // the provider is asked for it only a single time in this method. It may be null: every
        // read below goes through ?., so a null leaves those fields null instead of throwing.
        var userInformation = provider.GetUserInformation(owner, executionOptions);

        // Must run after the user information is fetched, because GetReportedPartitions takes it
        // alongside the partition list. partitionInfo?.Partitions is null both when the query
        // threw and when the info carried no list, so that method sees the same input in both
        // cases.
        result.Partitions = PartyDatabaseDataContainerPartitionPropertiesModel.GetReportedPartitions(owner, executionOptions, partitionInfo?.Partitions, userInformation);

        // This is the only field with a fallback. When the user information is null or has no
        // Cognito id, the pool identity from executionOptions is used instead, so executionOptions
        // must be non-null whenever that fallback is reached.
        result.UserCognitoId = userInformation?.CognitoUserId ?? executionOptions.PoolIdentityId;
        // From here the company fields are copied one to one from the user information, and each
        // is null when that object is null.
        result.CompanyId = userInformation?.CompanyId;
        // Like the id above, the name is taken as-is, with no trimming or validation in this
        // method.
        result.CompanyName = userInformation?.CompanyName;
        result.CompanyIban = userInformation?.CompanyIban;
        result.CompanyBic = userInformation?.CompanyBic;
        result.CompanyPhone = userInformation?.CompanyPhone;
        result.CompanyCity = userInformation?.CompanyCity;
        result.CompanyCoCNumber = userInformation?.CompanyCoCNumber;
        // Unlike its neighbours, the company email goes through
        // EmailUtility.GetCleanedEmailAddress, using the same two flag values as the user email
        // below. The raw value passed in is null when there is no user information.
        result.CompanyEmailAddress = EmailUtility.GetCleanedEmailAddress(owner, executionOptions, userInformation?.CompanyEmailAddress, false, true);
        result.CompanyRsinNumber = userInformation?.CompanyRsinNumber;
        result.CompanySiretNumber = userInformation?.CompanySiretNumber;
        result.CompanyVatNumber = userInformation?.CompanyVatNumber;
        // The source property is spelled CompanyWebSite, while the model property and its JSON
        // name use CompanyWebsite.
        result.CompanyWebsite = userInformation?.CompanyWebSite;
        result.CompanyAddressLine1 = userInformation?.CompanyAddressLine1;
        result.CompanyAddressLine2 = userInformation?.CompanyAddressLine2;
        result.CompanyAddressLine3 = userInformation?.CompanyAddressLine3;
        result.CompanyLegalForm = userInformation?.CompanyLegalForm;
        result.CompanyPaypalIdentifier = userInformation?.CompanyPaypalIdentifier;
        // The source property is Skype without a prefix. Although it sits among the company
        // assignments, it is stored as a user field.
        result.UserSkype = userInformation?.Skype;
        result.CompanyCountry = userInformation?.CompanyCountry;
        result.CompanyPostalCode = userInformation?.CompanyPostalCode;
        result.CompanyState = userInformation?.CompanyState;
        result.CompanyWageTaxNumber = userInformation?.CompanyWageTaxNumber;
        result.CompanyCurrencyCode = userInformation?.CompanyCurrencyCode;
        result.CompanyGlnNumber = userInformation?.CompanyGlnNumber;
        // User fields start here. The source names drop the User prefix, so Language, Id and
        // LogOnCode map to UserLanguage, UserId and UserLogOnCode.
        result.UserLanguage = userInformation?.Language;
        result.UserId = userInformation?.Id;
        result.UserLogOnCode = userInformation?.LogOnCode;
        // The user email is cleaned with the same call and flag values as the company email, so
        // both addresses in the model follow one rule.
        result.UserEmailAddress = EmailUtility.GetCleanedEmailAddress(owner, executionOptions, userInformation?.EmailAddress, false, true);
        // The remaining user fields are direct copies. The name parts are kept separately, and
        // FullName is taken as reported rather than built here from the first, middle and last
        // names.
        result.UserFirstName = userInformation?.FirstName;
        result.UserFullName = userInformation?.FullName;
        result.UserLastName = userInformation?.LastName;
        result.UserGender = userInformation?.Gender;
        result.UserLinkedIn = userInformation?.LinkedIn;
        result.UserMiddleName = userInformation?.MiddleName;
        result.UserMobileNumber = userInformation?.MobileNumber;
        result.UserNationality = userInformation?.Nationality;
        result.UserPhoneNumber = userInformation?.PhoneNumber;
        result.UserTitle = userInformation?.Title;
        result.UserTwitter = userInformation?.Twitter;
        // The source WebSite maps to UserWebsite. The JSON documentation marks it with uri format,
        // but the copy makes no check of that format.
        result.UserWebsite = userInformation?.WebSite;

        // Fields whose source was null stay null in the returned model, the rate limits are null
        // unless a matching limiter was found, and PartitionCount is always at least 1.
        return result;
    }

    /// <summary>
    /// Full name of the .NET type of this object, which tells a reader what shape the JSON has.
    /// </summary>
    [JsonDocumentation(
        "Full name of the .NET type of this object, Draritix.Cloud.Shared.Models.PartyDatabaseDataContainerProviderPropertiesModel, which tells a reader what shape the JSON has."
        , Example = "Draritix.Cloud.Shared.Models.PartyDatabaseDataContainerProviderPropertiesModel"
    , AvailableSince = "27.0")]
    [JsonPropertyName("MetadataType")]
    [JsonProperty("MetadataType")]
    public string MetadataType
    {
        // The property is get-only with an initializer, so every instance carries the full type
        // name Draritix.Cloud.Shared.Models.PartyDatabaseDataContainerProviderPropertiesModel and
        // FromProvider never needs to set it.
        get;
    } = typeof(PartyDatabaseDataContainerProviderPropertiesModel).FullName;
}
