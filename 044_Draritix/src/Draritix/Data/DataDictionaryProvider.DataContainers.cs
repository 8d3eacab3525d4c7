/*
 * Builds pooled sparse-array rows that describe the data containers and the active database
 * driver, handing them out as lazily produced sequences. GetDataContainers walks the manager's
 * active data containers with their aliases, in the order the manager returns them. For each one
 * it gathers partition counts, user details, rate limits and discretion settings, and yields one
 * 92-value row. GetSystemDrivers yields at most one 26-value row, for the active database. Both
 * are iterators, so no provider or database is queried until the caller enumerates, and the OS
 * property permission is read once per enumeration.
 */
using System.Collections.Generic;
using System.Linq;
using Draritix.Basics;

namespace Draritix.Data;

public partial class DataDictionaryProvider
  : GenericServiceDataProvider
{
  /// <summary>
  /// Yields one row per data container the caller may see, with the alias as the first value. Work
  /// for each container happens only as the caller advances the sequence.
  /// </summary>
  public static IEnumerable<ISparseArray> GetDataContainers(
    IProviderManager manager
  , GlobalState owner
  , ExecutionOptions executionOptions
  , SqlExecutionStep sqlExecutionStep
  , SparseArrayPool sparseArrayPool
  )
  {
    IEnumerable<KeyValuePair<string, IDataProvider>> dataContainers =
      manager.GetActiveDataContainersWithAliasSortedByPreference(
        owner
      , executionOptions
      , sqlExecutionStep
      );

    // Read once before the loop, so every container in this enumeration is judged by the same
    // permission.
    bool allowAccessToOsProperties = LicenseUtility.AllowAccessToOsProperties(owner, executionOptions);

    foreach (KeyValuePair<string, IDataProvider> dataContainer in dataContainers)
    {
      IDataProvider dataProvider = dataContainer.Value;

      // The known-provider check runs only when OS property access is denied. A matching container
      // gets no row at all, unlike GetSystemDrivers, which keeps its row and nulls the sensitive
      // values.
      if (!allowAccessToOsProperties &&
          KnownProviders.IsOsLevelProvider(
            owner
          , executionOptions
          , dataProvider.Name
          ))
      {
        // Not accessible.
        continue;
      }

      string alias = dataContainer.Key;

      bool serviceProvider = dataProvider.IsServiceProvider;
      bool defaultProvider = DataDictionaryProvider.IsDefaultProvider(manager, dataProvider);

      (ActionResultStatus partitionInfoStatus, PartitionInfo partitionInfo) = DataDictionaryProvider.TryGetPartitions(
          owner
        , executionOptions
        , sqlExecutionStep
        , dataProvider
        , true
        );

      int? numberOfAvailablePartitions;
      int? selectedPartitions;

      // Both counts stay null unless the partition lookup succeeded and returned info. A failed
      // lookup therefore shows as unknown (null, null) rather than as zero partitions.
      if (ActionResultStatusExtensionMethods.IsSuccessState(partitionInfoStatus) &&
          partitionInfo != null
        )
      {
        // Materialised only to count the selected partitions. For example, a provider with 5
        // partitions of which 2 are selected yields 5 and 2.
        Partition[] selectedPartitionsAsArray = partitionInfo.SelectedPartitions.ToArray();

        numberOfAvailablePartitions = partitionInfo.Partitions.Count;
        selectedPartitions = selectedPartitionsAsArray.Length;
      }
      else
      {
        numberOfAvailablePartitions = null;
        selectedPartitions = null;
      }

      // This and the rate-limit info may be null; the null-conditional accesses below turn them
      // into null values in the row. The discretion settings are dereferenced directly, so they
      // must not be null.
      UserInformation userInformation = dataProvider.GetUserInformation(owner, executionOptions);
      // partitionInfo is passed as it came back, even when the partition lookup failed.
      RateLimitInfo rateLimitInfoOfDataContainer = DataDictionaryProvider.GetRateLimitInfoOfDataContainer(dataProvider, partitionInfo);
      DiscretionSettings discretionSettings = dataProvider.GetDiscretionSettings(executionOptions);

      // The 92 equals the number of values that follow, so it must change whenever a value is
      // added or removed, and the position of each value fixes its column. The daily consumed
      // value is DailyLimit minus DailyLastRemaining using lifted nullable arithmetic. A limit of
      // 1000 with 250 remaining gives 750, and a missing limit, remaining value or info object
      // gives null.
      var sparseArray = SparseArray.CreateWithPooling(owner, executionOptions, 92, sparseArrayPool
      , alias
      , dataProvider.DataContainerId
      , dataProvider.ObjectId
      , defaultProvider
      , serviceProvider
      , dataProvider.Name
      , dataProvider.ShortName
      , dataProvider.Description
      , dataProvider.GetDatabaseVersion(owner, executionOptions)
      , dataProvider.GetDatabaseVersionNumber(owner, executionOptions)
      , dataProvider.DatabaseServiceTier
      , dataProvider.DatabasePricingTier
      , dataProvider.DatabasePoolDescription
      , dataProvider.GetUserLanguageCode(owner, executionOptions)
      , dataProvider.GetSessionTimeUtcOffsetSeconds(owner, executionOptions)
      , numberOfAvailablePartitions
      , selectedPartitions

      // User properties.
      , userInformation?.LogOnCode
      , userInformation?.Language
      , userInformation?.FullName
      , userInformation?.EmailAddress
      , userInformation?.PhoneNumber
      , userInformation?.MobileNumber
      , userInformation?.FirstName
      , userInformation?.MiddleName
      , userInformation?.LastName
      , userInformation?.LinkedIn
      , userInformation?.Skype
      , userInformation?.WebSite
      , userInformation?.Twitter
      , userInformation?.Nationality
      , userInformation?.Title
      , userInformation?.CompanyId
      , userInformation?.CompanyName
      , userInformation?.CompanyPhone
      , userInformation?.CompanyBic
      , userInformation?.CompanyIban
      , userInformation?.CompanyWebSite
      , userInformation?.CompanySiretNumber
      , userInformation?.CompanyRsinNumber
      , userInformation?.CompanyVatNumber
      , userInformation?.CompanyWageTaxNumber
      , userInformation?.CompanyGlnNumber
      , userInformation?.CompanyCurrencyCode
      , userInformation?.CompanyCity
      , userInformation?.CompanyCoCNumber
      , userInformation?.CompanyEmailAddress
      , userInformation?.CompanyFullTimeEmployees
      , userInformation?.CompanyDateEstablished
      , userInformation?.CompanyLegalForm
      , userInformation?.CompanyPaypalIdentifier
      , userInformation?.CompanyTradenames
      , userInformation?.CompanyAddressLine1
      , userInformation?.CompanyAddressLine2
      , userInformation?.CompanyAddressLine3
      , userInformation?.CompanyPostalCode
      , userInformation?.CompanyCountry
      , userInformation?.CompanyState
      , userInformation?.FullNameAndCompany
      , userInformation?.Gender
      , userInformation?.Id
      , userInformation?.Language
      , userInformation?.LastLogonUtc
      , userInformation?.PictureBlob
      , userInformation?.PictureMimeType
      , userInformation?.PictureUrl

      // Rate limits.
      , rateLimitInfoOfDataContainer?.ConsumptionLastCall
      , rateLimitInfoOfDataContainer?.SecondlyLimit
      , rateLimitInfoOfDataContainer?.SecondlyLastRemaining
      , rateLimitInfoOfDataContainer?.SecondlyResetDateUtc
      , rateLimitInfoOfDataContainer?.MinutelyLimit
      , rateLimitInfoOfDataContainer?.MinutelyLastRemaining
      , rateLimitInfoOfDataContainer?.MinutelyResetDateUtc
      , rateLimitInfoOfDataContainer?.HourlyLimit
      , rateLimitInfoOfDataContainer?.HourlyLastRemaining
      , rateLimitInfoOfDataContainer?.HourlyResetDateUtc
      , rateLimitInfoOfDataContainer?.DailyLimit
      , rateLimitInfoOfDataContainer?.DailyLimit - rateLimitInfoOfDataContainer?.DailyLastRemaining
      , rateLimitInfoOfDataContainer?.DailyLastRemaining
      , rateLimitInfoOfDataContainer?.DailyResetDateUtc
      , rateLimitInfoOfDataContainer?.LastEstablishedUtc

      // system.users information.
      , userInformation?.CognitoUserId

      // system.discretion information.
      , dataProvider.DriverLastDiscretionReviewOn
      , DiscretionUtility.GetLevelCode(discretionSettings.Level)
      , discretionSettings.SetBy.ToString()
      , DataDictionaryProvider.GetNameOrNull(discretionSettings.LevelOfDataContainer)
      , discretionSettings.OriginOfDataContainerLevel?.ToString()
      , DataDictionaryProvider.GetNameOrNull(discretionSettings.LevelOfUser)
      , DataDictionaryProvider.GetNameOrNull(discretionSettings.LevelOfAi)
      , DataDictionaryProvider.GetNameOrNull(discretionSettings.LevelOfSession)
      , discretionSettings.IsPublicData
      , discretionSettings.HoldsLegalEntitiesOnly
      );

      // The row is produced only when the caller requests the next item. If enumeration stops
      // early, later providers are never queried.
      yield return sparseArray;
    }
  }

  /// <summary>
  /// Describes the active database as a single row, or as nothing when the manager reports no
  /// active database.
  /// </summary>
  public static IEnumerable<ISparseArray> GetSystemDrivers(
    IProviderManager manager
  , GlobalState owner
  , ExecutionOptions executionOptions
  , SparseArrayPool sparseArrayPool
  )
  {
    SerializableDatabase activeDatabase = manager.GetActiveDatabase(owner, executionOptions);

    // No active database gives an empty sequence rather than a row of nulls.
    if (activeDatabase is null)
    {
      yield break;
    }

    // Contains sensitive information like file paths.
    bool allowAccessToOsProperties = LicenseUtility.AllowAccessToOsProperties(owner, executionOptions);

    // The 26 matches the count of values below. When OS property access is denied, the source file
    // path, its modification time and the creator details become null, but the row itself is still
    // returned. The two connection strings are exposed only as whether they are set, never as
    // their text.
    var sparseArray = SparseArray.CreateWithPooling(owner, executionOptions, 26, sparseArrayPool

    // Driver information.
    , "X" /* Driver type */
    , activeDatabase.Id
    , activeDatabase.Name
    , activeDatabase.Parent?.Name
    , activeDatabase.FullName
    , activeDatabase.Description
    , activeDatabase.Comment
    , activeDatabase.ShortDescription
    , activeDatabase.SortingOrder
    , manager.LastAuthenticatedTimeUtc
    , activeDatabase.RegistrationMomentUtc
    , allowAccessToOsProperties ? activeDatabase.SourceFileNamePath : null
    , allowAccessToOsProperties ? activeDatabase.SourceFileLastModifiedUtc : null
    , manager.GetIsDistributedDatabase(owner, executionOptions)
    , manager.RequireDraritixSqlEngine
    , activeDatabase.AllowSqlTrace
    , activeDatabase.AuthenticationMode.ToString()
    , activeDatabase.RemoteAuthenticationMode.ToString()
    , !string.IsNullOrEmpty(activeDatabase.DataCacheConnectionString)
    , !string.IsNullOrEmpty(activeDatabase.DataDictionaryConnectionString)
    , activeDatabase.ForceNative
    , activeDatabase.Manual
    , activeDatabase.Starred
    , allowAccessToOsProperties ? activeDatabase.CreatedBy : null
    , allowAccessToOsProperties ? activeDatabase.CreatedOn : null
    , allowAccessToOsProperties ? activeDatabase.CreationDateUtc : null
    );

    // This is the only row the sequence produces.
    yield return sparseArray;
  }

}
