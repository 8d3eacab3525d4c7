/*
 * Builds one shared set of predefined PSQL packages, and finds the cloud integration provider and
 * the provider manager for remote database work. GetDefaultPsqlPackages creates the package set
 * lazily, once, under double-checked locking. The owner and options of the first caller decide
 * what goes into it, including whether the OS package is registered. Both remote helpers read the
 * same "CloudIntegration" data entry from ExecutionOptions: one throws system exceptions, the
 * other throws translated validation exceptions with extra diagnostics attached. ThrowIfNull
 * checks reflected members and builds its own state for the error it throws.
 */
using System;
using System.Reflection;

using Draritix.Basics;
using Draritix.Data;

using Microsoft.Win32;


namespace Draritix.Sql.V1
  {
  /// <summary>
  /// Default PSQL packages to process SQL.
  /// </summary>
  public static class DefaultPSqlPackages
    {
    /// <summary>
    /// Combined flag sets for reflection lookups; each public or non-public set comes with and
    /// without instance members.
    /// </summary>
    internal const BindingFlags PUBLIC_INSTANCE_STATIC = BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public;
    internal const BindingFlags PUBLIC_STATIC = BindingFlags.Static | BindingFlags.Public;
    internal const BindingFlags NONPUBLIC_INSTANCE_STATIC = BindingFlags.Instance | BindingFlags.Static | BindingFlags.NonPublic;
    internal const BindingFlags NONPUBLIC_STATIC = BindingFlags.Static | BindingFlags.NonPublic;

    private static readonly object _lock = new object();
    /// <summary>
    /// Volatile so that the unlocked null check in GetDefaultPsqlPackages sees a fully built
    /// instance once another thread has published it.
    /// </summary>
    private static volatile PredefinedPackages _predefinePackages;

    public static PredefinedPackages GetDefaultPsqlPackages(GlobalState owner, ExecutionOptions executionOptions)
      {
      // Double-checked locking: only the first call builds the set, and later calls ignore their
      // owner and executionOptions arguments.
      if (_predefinePackages == null)
        lock(_lock)
          if (_predefinePackages == null)
            _predefinePackages = GetDefaultPsqlPackages_Initial(owner, executionOptions);

      return _predefinePackages;
      }

    private static PredefinedPackages GetDefaultPsqlPackages_Initial(GlobalState glblst, ExecutionOptions executionOptions)
      {
      // Each package adds itself to this one shared result, in the order listed.
      PredefinedPackages result = new PredefinedPackages();

      DbmsLock.RegisterPackage(glblst, executionOptions, result);
      DbmsAtomic.RegisterPackage(glblst, executionOptions, result);
      DbmsPreload.RegisterPackage(glblst, executionOptions, result);
      DbmsRelationAnalysis.RegisterPackage(glblst, executionOptions, result);
      DbmsParallel.RegisterPackage(glblst, executionOptions, result);
      DbmsTrace.RegisterPackage(glblst, executionOptions, result);
      DbmsAudit.RegisterPackage(glblst, executionOptions, result);
      DbmsException.RegisterPackage(glblst, executionOptions, result);
      DbmsOutput.RegisterPackage(glblst, executionOptions, result);
      DbmsSync.RegisterPackage(glblst, executionOptions, result);
      DbmsDataModel.RegisterPackage(glblst, executionOptions, result);
      CloudHttp.RegisterPackage(glblst, executionOptions, result);
      CloudMetadata.RegisterPackage(glblst, executionOptions, result);

      CloudAdmin.RegisterPackage(glblst, executionOptions, result);
      CloudAppstore.RegisterPackage(glblst, executionOptions, result);

      Excel.RegisterPackage(glblst, executionOptions, result);

      // The license check runs only once, when the cache is first built, so whether the OS package
      // is present is fixed for the life of the process.
      if (LicenseUtility.AllowAccessToOsCommands(glblst, executionOptions))
        {
        DbmsOs.RegisterPackage(glblst, executionOptions, result);
        }

      return result;
      }

    internal static IProviderManager GetProviderManager_RemoteDb(GlobalState glblst, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, IQueryStatePerExecution queryStatePerExecution)
      {
      // Per-execution state wins; the cloud integration entry is only consulted when no such state
      // is passed.
      if (queryStatePerExecution != null)
        {
        return queryStatePerExecution.Manager;
        }
      else
        {
        // Three separate error codes tell apart a missing key, a stored null and a stored object
        // of the wrong type.
        if (!executionOptions.TryGetData("Draritix.Data.Interfaces.CloudIntegration", out object cloudIntegrationProvider))
          throw new DraritixSystemException(glblst, executionOptions, "itgenpse266", "Missing cloud integration.");

        if (cloudIntegrationProvider == null)
          throw new DraritixSystemException(glblst, executionOptions, "itgenpse268", "No cloud integration.");

        if (!(cloudIntegrationProvider is ICloudIntegrationProvider cloudIntegrationProviderTyped))
          throw new DraritixSystemException(glblst, executionOptions, "itgenpse265", "Incorrect cloud integration.");

        return cloudIntegrationProviderTyped.Manager;
        }
      }

    internal static ICloudIntegrationProvider GetRemoteDbProvider(GlobalState glblst, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, IProviderManager providerManager)
      {
      try
        {
        // Same three checks as GetProviderManager_RemoteDb, but each raises a ValidationException
        // carrying the same translated user message.
        if (!executionOptions.TryGetData("Draritix.Data.Interfaces.CloudIntegration", out object cloudIntegrationProvider))
          throw new ValidationException(glblst, executionOptions, "itgenpse269", Helpers.Translations.GetTranslationOfKey(glblst, executionOptions, "fenladex_sql_pse067_user_message"));

        if (cloudIntegrationProvider == null)
          throw new ValidationException(glblst, executionOptions, "itgenpse264", Helpers.Translations.GetTranslationOfKey(glblst, executionOptions, "fenladex_sql_pse067_user_message"));

        var result = cloudIntegrationProvider as ICloudIntegrationProvider;

        if (result == null)
          {
          ValidationException exception =
            new ValidationException(glblst, executionOptions, "itgenpse067",
                                  Helpers.Translations.GetTranslationOfKey(glblst, executionOptions, "fenladex_sql_pse067_user_message"));

          // Records the short type name of the stored object, so diagnostics show what was there
          // instead of a provider.
          String cloudIntegrationProviderTypeFullName = cloudIntegrationProvider?.GetType().Name;

          exception.Data.AddOrKeepUntyped(glblst, executionOptions, "draritix-psql-get-cloudprov-type", cloudIntegrationProviderTypeFullName);

          throw exception;
          }

        return result;
        }
      catch (Exception e)
        {
        // Any exception from the block above, including the validation exceptions, is enriched
        // with the database name, pool identity and step label before it propagates; each value
        // may be null.
        e.Data.AddOrKeepUntyped(glblst, executionOptions, "draritix-psql-get-cloudprov-database", providerManager?.GetDatabaseFullName(glblst, executionOptions));
        e.Data.AddOrKeepUntyped(glblst, executionOptions, "draritix-psql-get-cloudprov-pool-identity", executionOptions.PoolIdentityId);

        String sqlExecutionStepLabel = sqlExecutionStep?.GetLabelPathToTop(glblst, executionOptions);

        e.Data.AddOrKeepUntyped(glblst, executionOptions, "draritix-psql-get-cloudprov-sql-exec-label", sqlExecutionStepLabel);
        // A bare throw rethrows the same exception and keeps its original stack trace.
        throw;
        }
      }

    /// <summary>
    /// Returns the value as itself, or throws if null.
    ///
    /// This method is required to return a not-null value for assigment to member which is non-null type.
    /// </summary>
    /// <typeparam name="T">Generic type.</typeparam>
    /// <param name="value">Value which is allegedly non-null.</param>
    /// <param name="propertyOrMethodName">Descriptive loggable name of the property or method to differentiate in diagnostics.</param>
    internal static T ThrowIfNull<T>(T value, String propertyOrMethodName)
      {
      // For a non-nullable value type T this comparison is always false, so the method simply
      // returns the value.
      if (value == null)
        {
        // No state is passed in, so a GlobalState and default ExecutionOptions are created here
        // only to build the exception.
        GlobalState glblst = GlobalState.ForMethod(nameof(ThrowIfNull));

        ExecutionOptions executionOptions = ExecutionOptions.GetDefaultExecutionOptions(glblst, null, null, false, nameof(ThrowIfNull));

        throw new DraritixSystemException(glblst, executionOptions, "itgenpse130", $"Missing refected method/property '{propertyOrMethodName}'.");
        }

      return value;
      }
    }
  }
