/*
 * Holds the provider's constants and per-instance state, and GetSystemDivisionsUnlocked, which
 * returns the divisions with Status 1 that are reachable through a preferred division. The method
 * first asks for an inline count of divisions. It refetches that count with a 5-minute cache when
 * a cached count is at most 200, and asks again when the count is zero. It then loads the division
 * rows through GetSystemDivisions and reloads them with 0-minute cache settings when their number
 * differs from the count. After logging the active, archived and inactive numbers, it throws when
 * no division is active. It also replaces Authenticator.UserInitialPartitions with the lowest
 * active code when an initial partition is not active.
 */
using System.Diagnostics.CodeAnalysis;
using System.Diagnostics.Contracts;

using Draritix.Basics;
using Draritix.Data.Providers.OData;

using Discretion2;

using Exact.Web.Api.Models.FinancialPeriod;
using Exact.Web.Api.Models.ReportingBalance;
using Exact.Web.Api.Models.SystemDivision;

namespace Draritix.Data.Providers.ExactOnline;

public partial class ExactOnlineProvider : IConnectionDataProvider, IDataProvider, DrabeDexProvider, Draritix.Basics.IBasicProviderInfo, IDmlProvider, ISupportsOAuth, IDocumentManagement, IPreemptiveLoadSource, IFileManagementProvider, IFileManagementWebAddressProvider
{
  #region Fields and constants

  private const int LastLoginIntervalDaysDefault       = 69;
  private const int LastLoginIntervalDaysMaximum       = 366;
  /// <summary>
  /// The seconds constants equal the day constants times 86400: 69 × 86400 = 5961600 and 366 ×
  /// 86400 = 31622400.
  /// </summary>
  private const int LastLoginIntervalSecondsDefault    = 5961600;
  private const int LastLoginIntervalSecondsAlternative = 5961600;
  private const int LastLoginIntervalSecondsMaximum    = 31622400;

  private string?        settingValue1;
  private bool?          optionalFlag;
  private ParameterList? connectionParameters;
  private string?        settingValue2;
  private List<Exact.Web.Api.Models.SystemDivision.Row>?              systemDivisions;
  private List<Exact.Web.Api.Models.CustomerCooperation.Row>?         customerCooperations;
  private List<string>?                                               divisionCodes;
  private List<string>?                                               divisionLabels;
  private Dictionary<Guid, CustomerAdministration>?                   customerAdministrations;
  private string?                                                     settingValue3;
  private Guid?                                                       identifierValue;
  private string?                                                     settingValue4;
  private string?                                                     settingValue5;
  private string?                                                     settingValue6;
  private string?                                                     settingValue7;
  private string?                                                     settingValue8;
  private string?                                                     settingValue9;
  private string?                                                     settingValue10;
  private string?                                                     settingValue11;
  private string?                                                     settingValue12;
  private string?                                                     settingValue13;
  private string?                                                     settingValue14;
  private string?                                                     settingValue15;
  private string?                                                     settingValue16;
  private string?                                                     settingValue17;
  private string?                                                     settingValue18;
  private string?                                                     settingValue19;
  private bool                                                        stateFlag1;
  private string?                                                     settingValue20;
  private bool                                           stateFlag2;
  private bool                                           stateFlag3;
  private bool                                           stateFlag4;
  private bool                                           stateFlag5;
  private Lazy<CombinedDataContainerMetadata>?           combinedMetadataLazy;
  private bool                                           stateFlag6;
  private bool                                           stateFlag7;
  private bool                                           stateFlag8;
  private bool                                           stateFlag9;
  private bool                                           stateFlag10;
  private bool                                           stateFlag11;
  private const string BankStatementUploadsTableName     = "ExactOnlineREST.Cashflow.BankStatementUploads";

  /// <summary>
  /// These sizes are 256 × 1024 × 1024 and 100 × 1024 × 1024 bytes.
  /// </summary>
  private const long MaximumLargeFileSizeBytes = 268435456L;
  private const long MaximumFileSizeBytes      = 104857600L;

  private long counterValue;
  #endregion Fields and constants

  #region Function - GetSystemDivisionsUnlocked
  /// <summary>
  /// The preferred division code goes into every URL path. A non-null metadataCacheSettingsForced
  /// replaces each cache choice except the 0-minute reload of the full list.
  /// </summary>
  private List<Exact.Web.Api.Models.SystemDivision.Row> GetSystemDivisionsUnlocked(
    GlobalState                 owner
  , ExecutionOptions            executionOptions
  , SqlExecutionStep?           sqlExecutionStep
  , string                      preferredDivisionCode
  , CacheSettings?              metadataCacheSettingsForced
  )
  {
    // qo and itemContext stay null for every request in this method.
    QueryObject? qo           = null;
    string?      itemContext  = null;
    string       dataContainerId = DataContainerId;

    #region Expected count

    // With $top=0 and $inlinecount=allpages the response carries no rows, only the total number of
    // divisions.
    string url =
      $"/api/v1/{preferredDivisionCode}/system/Divisions?$top=0&$inlinecount=allpages";

    // Unless forced, the count may be served from a permanent cache up to one hour old.
    CacheSettings countCacheSettings =
      metadataCacheSettingsForced
      ??
      PredefinedCacheSettings.AllUserEnabledMax1HourSettings
        .ClonePredefinedAndMerge(
          owner
        , executionOptions
        , CacheType.Permanent
        , IsPublicDataSource
        );

    Exact.Web.Api.Models.SystemDivisionCountOnly.RootObject? expectedCount =
      RestProvider.GetAndDeserializeJson<Exact.Web.Api.Models.SystemDivisionCountOnly.RootObject>(
        owner
      , executionOptions
      , sqlExecutionStep
      , url
      , null
      , out var retrievalsStatistics
      , out var responseErrorProcessingInstructions
      , null
      , qo
      , preferredDivisionCode
      , countCacheSettings
      , true
      , false
      , "application/json"
      , "ExactOnlineREST.System.SystemDivisions.Count"
      , itemContext
      , null
      , null
      , true
      , null
      );
      
    // A failed count request is reported with a translated message and hint, and any exception
    // from the error instructions is kept as the inner exception.
    if (expectedCount == null || expectedCount.Data == null)
    {
      Exception? e = responseErrorProcessingInstructions?.GetException(owner, executionOptions, null);

      throw new ValidationException(
        owner
      , executionOptions
      , "itgeneor544"
      , ((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_sql_eor544_msg")
      , ((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_sql_eor544_hint")
      , null
      , null
      , e
      );
    }
    
    int expectedCountRetrieved =
      expectedCount.Data.Count;

    // A fresh count is only looked for when the first one came from a cache. Counts of at most 200
    // are fetched again with 5-minute settings, while larger cached counts are accepted as they
    // are.
    if (retrievalsStatistics != null && retrievalsStatistics.FromCache)
    {
      if (expectedCountRetrieved <= 200)
      {
        CacheSettings useSettings                          =
          metadataCacheSettingsForced
          ??
          PredefinedCacheSettings.AllUserEnabledMax5MinuteSettings
            .ClonePredefinedAndMerge(
              owner
            , executionOptions
            , CacheType.Permanent
            , IsPublicDataSource
            );
        
        // Even this refetch can be answered from a cache up to 5 minutes old. The trace below is
        // written only when it actually went to the service.
        expectedCount =
          RestProvider.GetAndDeserializeJson<Exact.Web.Api.Models.SystemDivisionCountOnly.RootObject>(
            owner
          , executionOptions
          , sqlExecutionStep
          , url
          , null
          , out var retrievalStatistics
          , out var refreshErrorProcessingInstructions
          , null
          , qo
          , preferredDivisionCode
          , useSettings
          , true
          , false
          , "application/json"
          , "ExactOnlineREST.System.SystemDivisions.Count"
          , itemContext
          , null
          , null
          , true
          , null
          );

        // Unlike the first count, a failure of this refetch is raised as a
        // DraritixSystemException.
        if (expectedCount == null || expectedCount.Data == null)
        { 
          Exception? e = refreshErrorProcessingInstructions?.GetException(owner, executionOptions, null);

          throw new DraritixSystemException(
            owner
          , executionOptions
          , "itgeneor632"
          , "Could not retrieve list of system divisions."
          , null
          , null
          , null
          , e
          );
        }
        
        expectedCountRetrieved = expectedCount.Data.Count;

        if (retrievalStatistics != null && !retrievalStatistics.FromCache)
        {
          DraritixTrace.WriteLine(
            owner
          , executionOptions
          , $"Retrieved count {expectedCountRetrieved:N0} of system divisions directly from Exact Online without using caches."
          , "itgeneor633"
          , LoggingLevel.Debug
          , null
          , dataContainerId
          , null
          , expectedCountRetrieved
          , null
          , null
          , null
          , preferredDivisionCode
          , null
          , null
          , retrievalStatistics.FromDiskCache
          , retrievalStatistics.FromMemoryCache
          , null, null, null, null, null, null, null, null
          , null, null, null
          , null
          , null
          , false
          , null
          , null
          );
        }
      }
      else
      {
        // No double check.
        
        if (!retrievalsStatistics.FromCache)
        {
          DraritixTrace.WriteLine(
            owner
          , executionOptions
          , $"Retrieved count {expectedCountRetrieved:N0} of system divisions directly from Exact Online without using caches."
          , "itgeneor540"
          , LoggingLevel.Debug
          , null
          , dataContainerId
          , null
          , expectedCountRetrieved
          , null
          , null
          , null
          , preferredDivisionCode
          , null
          , null
          , retrievalsStatistics.FromDiskCache
          , retrievalsStatistics.FromMemoryCache
          , null, null, null, null, null, null, null, null
          , null, null, null
          , null
          , null
          , false
          , null
          , null
          );
        }
      }
    }

    // Now: in case of error or bug: try with a full retrieval.

    if (expectedCountRetrieved == 0)
    {
      // Where does the issue come from: retrieving the count of system divisions; or from the bug in
      // "Inline count = 0 for system divisions over Exact Online API; and full retrieval fails as well.".

      expectedCount =
        RestProvider.GetAndDeserializeJson<Exact.Web.Api.Models.SystemDivisionCountOnly.RootObject>(
          owner
        , executionOptions
        , sqlExecutionStep
        , url
        , null
        , out _
        , out var doubleCheckResponseErrorProcessingInstructions
        , null
        , qo
        , preferredDivisionCode
        , countCacheSettings
        , true
        , false
        , "application/json"
        , "ExactOnlineREST.System.SystemDivisions.Count.OnError"
        , itemContext
        , null
        , null
        , true
        , null
        );

      // A count of zero is asked once more under a separate settings name, and an exception in the
      // error instructions is thrown even though the call itself returned.
      if (doubleCheckResponseErrorProcessingInstructions != null)
      {
        // Trigger error if it exists despite being not thrown yet.

        var e = doubleCheckResponseErrorProcessingInstructions.GetException(owner, executionOptions, null);

        if (e != null)
        {
          throw e;
        }
      }

      // A missing result here counts as zero instead of raising.
      expectedCountRetrieved =  expectedCount?.Data?.Count ?? 0;
    }

    #endregion Expected count
    
    #region Main loop
    
    // The full list uses the forced settings, or otherwise the provider's metadata cache settings
    // made permanent.
    var cacheSettings = 
      metadataCacheSettingsForced
      ??
      RestProvider.GetMetadataCacheSettings(owner, executionOptions)
        .CloneAndMerge(
          owner
        , executionOptions
        , CacheType.Permanent
        , IsPublicDataSource
        );
    
    // The rows are keyed by an int, so the dictionary's Count is compared directly with the
    // expected count.
    Dictionary<int, Exact.Web.Api.Models.SystemDivision.Row>
      systemDivisionsRaw =
      GetSystemDivisions(
        owner
      , executionOptions
      , sqlExecutionStep
      , preferredDivisionCode
      , cacheSettings
      , itemContext
      );

    // Any exception from here on gets the labels of all loaded divisions attached before it is
    // rethrown.
    try
    {
      // Also trigger expected count to retrieve all divisions again.

      if (systemDivisionsRaw.Count != expectedCountRetrieved)
      {
        CacheSettings tmpCacheSettings =
          PredefinedCacheSettings.AllUserEnabledMax0MinuteSettings
            .ClonePredefinedAndMerge(
              owner
            , executionOptions
            , CacheType.Permanent
            , IsPublicDataSource
            );

        systemDivisionsRaw =
          GetSystemDivisions(
            owner
          , executionOptions
          , sqlExecutionStep
          , preferredDivisionCode
          , tmpCacheSettings
          , itemContext
          );
        
        DraritixTrace.WriteLine(
          owner
        , executionOptions
        , $"Retrieved complete list of {systemDivisionsRaw.Count:N0} system divisions directly from Exact Online APIs."
        , "itgeneor541"
        , LoggingLevel.Debug
        , null
        , dataContainerId
        , null
        , systemDivisionsRaw.Count
        , null
        , null
        , null
        , preferredDivisionCode
        , null
        , null
        , null
        , null
        , null, null, null, null, null, null, null, null
        , null, null, null
        , null
        , null
        , false
        , null
        , null
        );
      }
      
      int systemDivisionTotalCount =
        systemDivisionsRaw.Values.Count;

      // Only Status 1 counts as active. Status 2 and 0 are logged below as archived and inactive,
      // and any other status only adds to the total.
      List<Exact.Web.Api.Models.SystemDivision.Row> systemDivisionsList =
        systemDivisionsRaw
          .Values
          .Where(u => u.Status == 1)
          .ToList();

      int systemDivisionActiveCount =
        systemDivisionsList.Count;

      if (systemDivisionActiveCount > 0)
      {
        DraritixTrace.WriteLine(
          owner
        , executionOptions
        , $"Extracted {systemDivisionActiveCount:N0} active divisions from a total of {systemDivisionTotalCount:N0}."
        , "itgeneor605"
        , LoggingLevel.Debug
        , null
        , dataContainerId
        , null
        , systemDivisionActiveCount
        , null
        , null
        , null
        , null
        , null
        , null
        , null
        , null
        , null, null, null, null, null, null, null, null
        , null, null, null
        , null
        , null
        , false
        , null
        , null
        );
      }
      else
      {
        DraritixTrace.WriteLine(
          owner
        , executionOptions
        , $"There are no active divisions from a total of {systemDivisionTotalCount:N0}."
        , "itgeneor631"
        , LoggingLevel.Info
        , null
        , dataContainerId
        , null
        , systemDivisionActiveCount
        , null
        , null
        , null
        , null
        , null
        , null
        , null
        , null
        , null, null, null, null, null, null, null, null
        , null, null, null
        , null
        , null
        , false
        , null
        , null
        );
      }

      var systemDivisionsArchived = systemDivisionsRaw.Values.Where(u => u.Status == 2)
        .ToList();

      var systemDivisionArchivedCount = systemDivisionsArchived.Count;

      if (systemDivisionArchivedCount > 0)
      {
        // At most the first five labels, in dictionary order, are put into the trace.
        var archivedList   =
          Draritix.Basics.StringifyFormat.JoinNull(", "
            , systemDivisionsArchived.Take(5).Select(u => u.Label));

        DraritixTrace.WriteLine(
          owner
        , executionOptions
        , $"There are {systemDivisionArchivedCount:N0} archived divisions from a total of {systemDivisionTotalCount:N0}."
        , "itgeneor606"
        , LoggingLevel.Debug
        , null
        , dataContainerId
        , null
        , systemDivisionArchivedCount
        , null
        , null
        , null
        , null
        , null
        , null
        , archivedList
        , null
        , null, null, null, null, null, null, null, null
        , null, null, null
        , null
        , null
        , false
        , null
        , null
        );
      }

      var systemDivisionsInactive = systemDivisionsRaw.Values.Where(u => u.Status == 0)
        .ToList();

      var systemDivisionInactiveCount = systemDivisionsInactive.Count;

      if (systemDivisionInactiveCount > 0)
      {
        var inactiveList = Draritix.Basics.StringifyFormat.JoinNull(", "
          , systemDivisionsInactive.Take(5).Select(u => u.Label));

        DraritixTrace.WriteLine(
          owner
        , executionOptions
        , $"There are {systemDivisionInactiveCount:N0} inactive divisions from a total of {systemDivisionTotalCount:N0}."
        , "itgeneor607"
        , LoggingLevel.Debug
        , null
        , dataContainerId
        , null
        , systemDivisionInactiveCount
        , null
        , null
        , null
        , null
        , null
        , null
        , inactiveList
        , null
        , null, null, null, null, null, null, null, null
        , null, null, null
        , null
        , null
        , false
        , null
        , null
        );
      }

      // With no active division the method fails. An empty dictionary gives one error, while
      // otherwise the sorted labels of every non-active division are put into the hint and into
      // the exception's Data.
      if (systemDivisionsList.Count == 0)
      {
        Exception exception;

        if (!systemDivisionsRaw.Any())
        {
          exception =
            new DraritixSqlException(owner                                         , executionOptions
              , "itgeneor858"
              , ((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_sql_eor858_user_message")
              , ((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_sql_eor858_hint")
              , null, null, null, false                              , null, false, null
              , null, null, null, null, null, null, null            , null
            );
        }
        else
        {
          List<string?> excludedLabels =
            systemDivisionsRaw.Values.Where(u => !systemDivisionsList.Contains(u))
              .Select(u => u.Label)
              .ToList();

          excludedLabels.Sort();

          var excludedList =
            Draritix.Basics.StringifyFormat.JoinNull(", ", excludedLabels);

          exception =
            new DraritixSqlException(owner                                                       , executionOptions
              , "itgeneor012"
              , ((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_sql_eor012_user_message")
              , Draritix.Basics.StringifyFormat.FormatSafe(
                  ((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_sql_eor012_hint_par1")
                , excludedList
                )
              , null, null, null, false, null, false, null
              , null, null, null, null, null, null, null, null
            );

          exception.Data.AddOrKeepUntyped(
            owner
          , executionOptions
          , "draritix-get-divisions-excluded"
          , excludedList
          , false
          );
        }

        throw exception;
      }

      // The set holds the non-empty codes of active divisions and is used to check each initial
      // partition.
      var systemDivisionsAsSet =
        systemDivisionsList.Select(u => u.CodeAsString)
          .WhereNotNullOrEmpty()
          .ToHashSet();
      
      // When any initial partition is missing from the set, UserInitialPartitions becomes a
      // single-element array with the lowest code. The codes are ordered as strings, so "12" sorts
      // before "3".
      foreach (var division in Authenticator.UserInitialPartitions)
      {
        if (!systemDivisionsAsSet.Contains(division))
        {
          var defaultDivisionCode =
            systemDivisionsAsSet
              .OrderBy(u => u)
              .FirstOrDefault();

          // This is reached only when every active division lacks a code, because the list itself
          // is known to be non-empty here.
          if (string.IsNullOrEmpty(defaultDivisionCode))
          {
            throw new DraritixSqlException(owner                                         , executionOptions
              , "itgeneor323"
              , ((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_sql_eor323_user_message")
              , ((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_sql_eor323_hint")
              , null, null, null, false                              , null, false, null
              , null, null, null, null, null, null, null            , null
            );
          }

          DraritixTrace.WriteLine(
            owner
          , executionOptions
          , $"The division '{division}' is not accessible. Replace it by the division '{defaultDivisionCode}' accessible to the app."
          , "itgeneor322"
          , LoggingLevel.Warning
          , null
          , dataContainerId
          , null
          , null
          , null
          , null
          , null
          , division
          , null
          , null
          , null
          , null
          , null, null, null, null, null, null, null, null
          , null, null, null
          , null
          , null
          , false
          , null
          , null
          );

          Authenticator.UserInitialPartitions = new[] { defaultDivisionCode };
        }
      }

      return systemDivisionsList;
    }
    catch (Exception dumpException)
    {
      // The labels of all divisions are attached before the bare throw, which keeps the original
      // stack trace.
      dumpException.Data.AddOrKeepUntyped(
        owner
      , executionOptions
      , "draritix-get-divisions-all"
      , Draritix.Basics.StringifyFormat.JoinNull(", ", systemDivisionsRaw.Values.Select(u => u.Label))
      , false
      );
      
      throw;
    }
    
    #endregion Main loop
  }
  #endregion Function - GetSystemDivisionsUnlocked
}
