/*
 * Builds the rows of a data dictionary made of system properties, runtime settings and
 * measurements, and returns each row as a pooled sparse array holding a name, a string value, a
 * description and a class name. Engine counters, application, session and user details are first
 * gathered into one dictionary. OS, license and folder details are merged into it when the license
 * allows OS access. The rows are then streamed out in three stages: properties, settings and
 * measurements. Properties and settings are emitted only with OS access, while the measurements
 * stage runs in every case.
 */
namespace Draritix.Data;

using System;
using System.Collections.Generic;
using System.Linq;
using Basics;
using static Basics.Helpers;
using Providers;
using Draritix.Sql.V1;
using System.Runtime.Versioning;

/// <summary>
/// Should not be concurrency safe.
/// 
/// Holds the data dictionary of this provider.
/// </summary>
public partial class DataDictionaryProvider
  : GenericServiceDataProvider
{
  /// <inheritdoc/>
  public override IEnumerable<ISparseArray> FetchDataContainerData(
    GlobalState owner,
    ExecutionOptions? executionOptions,
    ProviderManager? manager,
    IReadOnlyList<IReadOnlyCollection<FilterWithOptionalArguments>>? filters,
    int? pageNumber,
    int? pageSize,
    SortWithOptionalArguments sort,
    SelectWithOptionalArguments columns,
    int? commandTimeout,
    object[]? parameters
  )
  {
    // This method is an iterator, so none of its body runs until the caller starts enumerating.
    // The times, counters and settings reported reflect that moment, not the moment of the call.
    // The draretro is resolved once and reused for the iuid, the "draretro-value" row and the system
    // property lookup, so they all agree.
    string? draretro = DraretroUtility.GetDraretro(owner, executionOptions);
    // The iuid depends on the draretro resolved just above. When SqlExecutionStep is null it falls
    // back to SqlExecutionStep.None. The value is passed on to GetSystemProperties further down.
    string? iuid = IuidUtility.GetIuid(owner, executionOptions, SqlExecutionStep ?? SqlExecutionStep.None, Manager, draretro);

    // This uses the provider's own Manager property, cast explicitly to ProviderManager, so a
    // Manager of another type throws InvalidCastException here. A null userInfo is allowed: every
    // user-* entry below reads it through ?. and is stored as null in that case.
    UserInformation? userInfo = ((ProviderManager)Manager).GetApplicationUserInfo(owner, executionOptions);

    // This single flag gates three later blocks: merging the OS and license entries, emitting the
    // properties, and emitting the runtime settings. Without it, only the measurements are
    // produced.
    bool accessToOsProperties = LicenseUtility.AllowAccessToOsProperties(owner, executionOptions);

    // The collection initializer calls Dictionary.Add for each entry, so a key repeated in this
    // literal throws ArgumentException once enumeration starts. Entries read through SqlEngine?.
    // or userInfo?. are null when those objects are null. The date strings quote the '-', 'T', ':'
    // and 'Z' characters, so culture settings cannot replace those separators. For example, an
    // EngineStartUtc at 14:05:09 gives a value ending in "T14:05:09Z". The company establishment
    // date uses dd-MM-yyyy instead.
    Dictionary<string, object?> sysProperties = new()
    {
        { "build-number", AssemblyInfo.GetTopLevelBuildNumber(owner, executionOptions) },
        { "system-time-utc", DateTime.UtcNow },
        { "system-time-local", DateTime.Now },
        { "system-access", accessToOsProperties },

        { "sql-engine-compare-is-case-sensitive", SqlEngine?.IsIdentifierComparedCaseSensitive },
        { "sql-engine-forward-filters", SqlEngine?.ForwardFiltersToDataContainers },
        { "sql-engine-full-name", SqlEngine?.GetFullName(owner, executionOptions) },
        { "sql-engine-start-utc", SqlEngine?.EngineStartUtc.ToString("yyyy'-'MM'-'dd'T'HH':'mm':'ss'Z'") },
        { "sql-engine-last-sql-statement-ddl", SqlEngine?.LastSqlDdlStatement },
        { "sql-engine-last-sql-statement-delete", SqlEngine?.LastSqlDeleteStatement },
        { "sql-engine-last-sql-statement-insert", SqlEngine?.LastSqlInsertStatement },
        { "sql-engine-last-sql-statement-set", SqlEngine?.LastSqlSetStatement },
        { "sql-engine-last-sql-statement", SqlEngine?.LastSqlStatement },
        { "sql-engine-last-sql-statement-start-utc", SqlEngine?.LastSqlStatementStartUtc.ToString("yyyy'-'MM'-'dd'T'HH':'mm':'ss'Z'") },
        { "sql-engine-last-sql-statement-update", SqlEngine?.LastSqlUpdateStatement },
        { "sql-engine-last-sql-statement-use", SqlEngine?.LastSqlUseStatement },
        { "sql-engine-last-sql-statement-begin-transaction", SqlEngine?.LastSqlBeginTransactionStatement },
        { "sql-engine-last-sql-statement-commit-transaction", SqlEngine?.LastSqlCommitTransactionStatement },
        { "sql-engine-last-sql-statement-rollback-transaction", SqlEngine?.LastSqlRollbackTransactionStatement },

        { "sql-engine-licensed-maximum-number-joins", SqlEngine?.LicenseMaximumNumberOfJoins },
        { "sql-engine-statements-parsed", SqlEngine?.NumberOfStatementsParsed },
        { "sql-engine-statements-executed", SqlEngine?.NumberOfAllStatementsExecuted },
        { "sql-engine-statements-executed-ddl", SqlEngine?.NumberOfDdlStatementsExecuted },
        { "sql-engine-statements-executed-delete", SqlEngine?.NumberOfDeleteStatementsExecuted },
        { "sql-engine-statements-executed-insert", SqlEngine?.NumberOfInsertStatementsExecuted },
        { "sql-engine-statements-executed-set", SqlEngine?.NumberOfSetStatementsExecuted },
        { "sql-engine-statements-executed-update", SqlEngine?.NumberOfUpdateStatementsExecuted },
        { "sql-engine-statements-executed-use", SqlEngine?.NumberOfUseStatementsExecuted },
        { "sql-engine-statements-executed-commit-transaction", SqlEngine?.NumberOfCommitTransactionStatementsExecuted },
        { "sql-engine-statements-executed-begin-transaction", SqlEngine?.NumberOfBeginTransactionStatementsExecuted },
        { "sql-engine-statements-executed-rollback-transaction", SqlEngine?.NumberOfRollbackTransactionStatementsExecuted },

        { "sql-engine-ticks-parse", SqlEngine?.TicksOfStatementsParsed },

        { "sql-engine-ticks-execution", SqlEngine?.TicksOfAllStatementsExecuted },
        { "sql-engine-ticks-execution-ddl", SqlEngine?.TicksOfDdlStatementsExecuted },
        { "sql-engine-ticks-execution-delete", SqlEngine?.TicksOfDeleteStatementsExecuted },
        { "sql-engine-ticks-execution-insert", SqlEngine?.TicksOfInsertStatementsExecuted },
        { "sql-engine-ticks-execution-set", SqlEngine?.TicksOfSetStatementsExecuted },
        { "sql-engine-ticks-execution-update", SqlEngine?.TicksOfUpdateStatementsExecuted },
        { "sql-engine-ticks-execution-use", SqlEngine?.TicksOfUseStatementsExecuted },
        { "sql-engine-ticks-execution-commit-transaction", SqlEngine?.TicksOfCommitTransactionStatementsExecuted },
        { "sql-engine-ticks-execution-begin-transaction", SqlEngine?.TicksOfBeginTransactionStatementsExecuted },
        { "sql-engine-ticks-execution-rollback-transaction", SqlEngine?.TicksOfRollbackTransactionStatementsExecuted },

        { "sql-engine-shuffle-results", SqlEngine?.ShuffleDataContainerFetchResults },
        { "sql-engine-correct-invalid-date", SqlEngine?.CorrectInvalidDates },
        { "sql-engine-share-strings", SqlEngine?.ShareStrings },
        { "sql-engine-share-byte-arrays", SqlEngine?.ShareByteArrays },
        { "sql-engine-compress-sparse-arrays", SqlEngine?.CompressSparseArrays },

        { "sql-engine-release", SqlEngine.GetRelease(owner, executionOptions) },
        { "sql-engine-version", SqlEngine.GetVersion(owner, executionOptions) },

        { "license-application-name", Application.GetApplicationName(owner, executionOptions) },
        { "license-application-full-name", Application.GetApplicationNameWithVersion(owner, executionOptions) },
        { "license-application-version", Application.GetApplicationVersion(owner, executionOptions) },
        { "license-application-fixed-name", Application.GetMyApp(owner, executionOptions) },
        { "license-application-version-short", Application.GetApplicationVersionShort(owner, executionOptions) },

        { "state-frontend-user-name", State.GetFrontendUserName(owner, executionOptions) },

        { "session-id", Manager.SessionId },
        { "session-iuid", IuidUtility.GetIuid(owner, executionOptions, SqlExecutionStep ?? SqlExecutionStep.None, Manager, draretro) },

        { "user-logon-code", userInfo?.LogOnCode },
        { "user-company-id", userInfo?.CompanyId },
        { "user-company-name", userInfo?.CompanyName },
        { "user-company-phone", userInfo?.CompanyPhone },
        { "user-company-bic", userInfo?.CompanyBic },
        { "user-company-iban", userInfo?.CompanyIban },
        { "user-company-web-site", userInfo?.CompanyWebSite },
        { "user-company-employees", userInfo?.CompanyFullTimeEmployees },
        { "user-company-established", userInfo?.CompanyDateEstablished?.ToString("dd'-'MM'-'yyyy") },
        { "user-company-legal-structure", userInfo?.CompanyLegalForm },
        { "user-company-paypal-identifier", userInfo?.CompanyPaypalIdentifier },
        { "user-company-tradenames", userInfo?.CompanyTradenames },
        { "user-company-address-line-1", userInfo?.CompanyAddressLine1 },
        { "user-company-address-line-2", userInfo?.CompanyAddressLine2 },
        { "user-company-address-line-3", userInfo?.CompanyAddressLine3 },
        { "user-company-country", userInfo?.CompanyCountry },
        { "user-company-state", userInfo?.CompanyState },
        { "user-company-postal-code", userInfo?.CompanyPostalCode },
        { "user-email-address", userInfo?.EmailAddress },
        { "user-first-name", userInfo?.FirstName },
        { "user-full-name", userInfo?.FullName },
        { "user-gender", userInfo?.Gender },
        { "user-language", userInfo?.Language },
        { "user-last-logon", userInfo?.LastLogonUtc },
        { "user-last-name", userInfo?.LastName },
        { "user-linked-in", userInfo?.LinkedIn },
        { "user-middle-name", userInfo?.MiddleName },
        { "user-mobile-number", userInfo?.MobileNumber },
        { "user-nationality", userInfo?.Nationality },
        { "user-phone-number", userInfo?.PhoneNumber },
        { "user-picture-url", userInfo?.PictureUrl },
        { "user-skype", userInfo?.Skype },
        { "user-title", userInfo?.Title },
        { "user-twitter", userInfo?.Twitter },
        { "user-web-site", userInfo?.WebSite },

        { "sparse-array-compressions-executed", SparseArray.CompressionExecuted },
        { "sparse-array-compressions-skipped", SparseArray.CompressionsSkipped },
        { "sparse-array-strings-interned-class-0", SparseArray.StringsInternedClass0 },
        { "sparse-array-strings-interned-class-1", SparseArray.StringsInternedClass1 },
        { "sparse-array-strings-interned-class-2", SparseArray.StringsInternedClass2 },
    };

    // The OS-related entries are built in a second dictionary and merged below. As a result,
    // process, memory, license and folder details never appear without OS access.
    if (accessToOsProperties)
    {
      // One validation result is fetched and reused. The Exception entry and every license?. entry
      // below therefore describe the same validation. With no result or no license, the boolean
      // flags fall back to false through ?? false, and the other license fields are null.
      LicenseValidationResult? lastValidationResult = LicenseUtility.GetLastValidationResult(owner, executionOptions);
      var license = lastValidationResult?.License;

      Dictionary<string, object?> sysPropertiesOsRelated = new()
      {
          { "environment-execution-log-file-name-path", Draritix.Basics.Helpers.Environment.GetExecutionLogFileNamePath(owner, executionOptions) },

          { "system-user-logon-code-with-domain", DeviceInfoUtility.UserLogonCodeWithDomain },
          { "system-current-process-has-window-handle", BaseSystemHelper.GetCurrentProcessHasWindowHandle(owner, executionOptions) },
          { "system-current-process-id", BaseSystemHelper.GetCurrentProcessId(owner, executionOptions) },
          { "system-current-process-name", BaseSystemHelper.GetCurrentProcessName(owner, executionOptions) },
          { "system-maximum-file-name-path-length", BaseSystemHelper.GetMaximumFileNamePathLength(owner, executionOptions) },
          { "system-os-version", BaseSystemHelper.GetOSVersion(owner, executionOptions) },
          { "system-parent-executable-file-name", BaseSystemHelper.GetParentExecutableFileName(owner, executionOptions) },
          { "system-parent-process-id", BaseSystemHelper.GetParentProcessId(owner, executionOptions) },
          { "system-physical-memory-in-bytes", BaseSystemHelper.GetPhysicalMemoryInBytes(owner, executionOptions) },
          { "system-physical-memory-load", BaseSystemHelper.GetPhysicalMemoryLoad(owner, executionOptions) },
          { "system-process-startup-time-local", BaseSystemHelper.ProcessStartupTimeLocal.ToString("yyyy'-'MM'-'dd'T'HH':'mm':'ss'Z'") },
          { "system-stack-size-in-bytes", BaseSystemHelper.GetStackSizeInBytes(owner, executionOptions) },

          { "file-version", AssemblyInfo.GetTopLevelFileVersion(owner, executionOptions) },

          { "license-first-validation-start-utc", LicenseUtility.FirstLicenseValidationStartUtc },
          { "license-expiring-soon", LicenseUtility.GetIsCurrentLicenseExpiringSoon(owner, executionOptions) },
          { "license-freemium", license?.IsFreemiumLicense ?? false },
          { "license-present", LicenseUtility.GetIsLicensePresent(owner, executionOptions) },
          { "license-valid", LicenseUtility.GetIsLicenseValid(owner, executionOptions) },
          { "license-public-data", license?.IsOpenDataLicense ?? false },
          { "license-trial", license?.IsTrialLicense ?? false },
          { "license-unpaid", license?.IsTrialLicense ?? false },
          { "license-license-key-file-origin-last", license?.KeyFileOrigin },
          { "license-validation-start-utc-last", LicenseUtility.LastLicenseValidationStartUtc },
          { "license-validation-exception-last", lastValidationResult?.Exception },
          { "license-no-license-available-language", LicenseUtility.NoLicenseAvailableLanguage },
          { "license-number-validations", LicenseUtility.NumberOfLicenseValidations },
          { "license-one-line-description", license?.OneLineDescription },
          { "license-user-interface-language-code-preferred", LicenseUtility.GetPreferredUserInterfaceLanguage(owner, executionOptions) },
          { "license-requires-free-diskspace-system-folder-check", LicenseUtility.RequiresFreeDiskspaceSystemFolderCheck },
          { "license-requires-draritix-cloud-available-check", LicenseUtility.RequiresDraritixCloudAvailableCheck },
          { "license-requires-machine-name-check", LicenseUtility.RequiresMachineNameCheck },
          { "license-requires-office-comptability-check", LicenseUtility.RequiresOfficeCompatibilityCheck },
          { "license-requires-system-comptability-check", LicenseUtility.GetRequiresSystemCompatibilityCheck(owner, executionOptions) },
          { "license-requires-user-information", LicenseUtility.RequiresUserInformation },
          { "license-requires-user-name-check", LicenseUtility.RequiresUserNameCheck },
          { "license-requires-vsto-maintenance", LicenseUtility.GetRequiresVstoMaintenance(owner, executionOptions) },
          { "license-user-interface-language-codes-supported", ", ".JoinNull(license?.UsageConstraints.UserInterfaceLanguageCodesSupported) },

          { "draretro-value", draretro },
          { "draretro-source", DraretroUtility.GetDraretroSource(owner, executionOptions) },
          { "environment-backup-folder", Draritix.Basics.Helpers.Environment.GetBackupFolder(owner, executionOptions) },
          { "environment-public-cache-folder", Draritix.Basics.Helpers.Environment.GetPublicCacheFolder(owner, executionOptions) },
          { "environment-configuration-folder", Draritix.Basics.Helpers.Environment.GetConfigurationFolder(owner, executionOptions) },
          { "environment-databases-folder", Draritix.Basics.Helpers.Environment.GetDatabasesFolder(owner, executionOptions) },
          { "environment-data-cache-cache-folder", Draritix.Basics.Helpers.Environment.GetDataCacheCacheFolder(owner, executionOptions) },
          { "environment-http-cache-folder", Draritix.Basics.Helpers.Environment.GetHttpCacheFolder(owner, executionOptions) },
          { "environment-public-http-cache-folder", Draritix.Basics.Helpers.Environment.GetPublicCacheFolder(owner, executionOptions) },
          { "environment-incremental-data-folder", Draritix.Basics.Helpers.Environment.GetIncrementalDataFolder(owner, executionOptions) },
          { "environment-log-folder", Draritix.Basics.Helpers.Environment.GetLogFolder(owner, executionOptions) },
          { "environment-native-call-log-folder", Draritix.Basics.Helpers.Environment.GetNativeCallLogFolder(owner, executionOptions) },
          { "environment-permanent-cache-folder", Draritix.Basics.Helpers.Environment.GetPermanentCacheFolder(owner, executionOptions) },
          { "environment-plugins-folder", Draritix.Basics.Helpers.Environment.GetPluginsFolder(owner, executionOptions) },
          { "environment-providers-folder", Draritix.Basics.Helpers.Environment.GetProvidersFolder(owner, executionOptions) },
          { "environment-root-cache-folder", Draritix.Basics.Helpers.Environment.GetRootCacheFolder(owner, executionOptions) },
          { "environment-rsa-container-folder", Draritix.Basics.Helpers.Environment.GetRsaContainerFolder(owner, executionOptions) },
          { "environment-sid", Draritix.Basics.Helpers.Environment.GetSID(owner, executionOptions) },
          { "environment-templates-folder", Draritix.Basics.Helpers.Environment.GetTemplatesFolder(owner, executionOptions) },
          { "environment-trace-log-folder", Draritix.Basics.Helpers.Environment.GetTraceLogFolder(owner, executionOptions) },
          { "environment-path-separator", System.IO.Path.PathSeparator },
          { "environment-directory-separator", System.IO.Path.DirectorySeparatorChar },
          { "environment-directory-separator-alt", System.IO.Path.AltDirectorySeparatorChar },
          { "environment-volume-separator", System.IO.Path.VolumeSeparatorChar },

          { "scripting-current-working-directory", Scripting.CurrentWorkingDirectory(owner, executionOptions) },
          { "scripting-directories-pushed", Scripting.DirectoriesPushed },
          { "scripting-top-level-directory", Scripting.TopLevelDirectory },
      };

      // The merge happens entry by entry, so the first dictionary is already complete before any
      // OS entry is added.
      foreach (KeyValuePair<string, object?> kvp in sysPropertiesOsRelated)
      {
        // AddOrKeep is used here in place of Add, the call that throws on an existing key. Owner
        // and execution options are passed along with each key and value.
        sysProperties.AddOrKeep(owner, executionOptions, kvp.Key, kvp.Value);
      }
    }

    // The general entries of sysProperties only reach the output inside this block. They are
    // emitted only when OS access is allowed and GetSystemProperties returns a non-null
    // collection. Otherwise the first rows the caller sees are the settings or the measurements.
    if (accessToOsProperties)
    {
      // The same draretro and iuid resolved at the start are passed in. This keeps the system
      // property objects consistent with the "draretro-value" and "session-iuid" entries.
      var systemPropertyObjects = BaseSystemHelper.GetSystemProperties(owner, executionOptions, (ProviderManager)Manager, draretro, iuid);

      // A null collection skips the whole property stage, including the entries built above,
      // rather than emitting only the dictionary.
      if (systemPropertyObjects is not null)
      {
        // Concat puts every dictionary entry before every system property object and does not
        // merge names. A name present in both sources therefore produces two rows.
        foreach (KeyValuePair<string, object> kvp in sysProperties.Concat(systemPropertyObjects))
        {
          // Each property row uses the fixed description "System property" and a null class name.
          // The value is converted to a string only now, as the caller pulls this row.
          yield return
            SparseArray
              .CreateWithPooling(
                owner,
                executionOptions,
                4,
                sparseArrayPool,
                kvp.Key,
                DataBasicUtility.ConvertToString(owner, executionOptions, kvp.Value),
                "System property",
                null);
        }
      }
    }

    // Runtime settings are listed only with OS access, after every property row.
    if (accessToOsProperties)
    {
      // Three sources are combined: the global runtime settings, the engine's custom settings (an
      // empty sequence when SqlEngine is null) and the current values. Sorting is ordinal and
      // case-sensitive, so "Zeta" comes before "alpha" because 'Z' (0x5A) sorts below 'a' (0x61).
      // OrderBy is stable, so settings with equal names keep their concatenation order, and
      // duplicates are not removed.
      var allSettings =
        RuntimeSettings.Current.GetSettings()
          .Concat(SqlEngine?.GetCustomSettings() ?? Enumerable.Empty<RuntimeSettingValue>())
          .Concat(RuntimeSettingValues.GetCurrentValues(owner, executionOptions))
          .OrderBy(s => s.Name, StringComparer.Ordinal);

      // The sort is deferred and runs in full the first time this loop asks for an item. Every
      // setting from all three sources is read at that point.
      foreach (var setting in allSettings)
      {
        // Settings rows carry each setting's own description and class name, unlike the property
        // rows above, which use a fixed description and no class name.
        yield return
          SparseArray
            .CreateWithPooling(
              owner,
              executionOptions,
              4,
              sparseArrayPool,
              setting.Name,
              DataBasicUtility.ConvertToString(owner, executionOptions, setting.Value),
              setting.Description,
              setting.ClassName);
      }
    }

    List<Draritix.Basics.IDraritixMeasurement> allMeasurements = [];

    IEnumerable<ClassMeasurement> measurements = [];

    foreach (var measurement in allMeasurements)
    {
      measurements =
        measurements
          .Concat(measurement.GetMeasurements());
    }

    // Shared-object and build-validator measurements are appended last. They are the one part of
    // the output that does not depend on OS access, so a caller without that access still receives
    // these rows.
    measurements =
        measurements
            .Concat(SparseArraySharedObjects.GetMeasurements(owner, executionOptions))
            .Concat(BuildValidator.GetMeasurements(owner, executionOptions));

    // Measurements come out in the order their sources were chained, with no sorting or
    // de-duplication.
    foreach (var measurement in measurements)
    {
      // Each measurement formats its own value through GetValueAsString and supplies its own code,
      // description and class name for the row.
      yield return
        SparseArray
          .CreateWithPooling(
            owner,
            executionOptions,
            4,
            sparseArrayPool,
            measurement.Code,
            measurement.GetValueAsString(owner, executionOptions),
            measurement.Description,
            measurement.ClassName);
    }
  }
}
