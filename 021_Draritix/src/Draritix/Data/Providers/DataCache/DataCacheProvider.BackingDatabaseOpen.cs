/*
 * Opens or upgrades the backing database in which the data cache provider keeps its data, and only
 * one thread does this work at a time because the work runs under a lock. The provider named in
 * BackingProvider is instantiated and then initialized with pooling, timeout and identifier
 * attributes. A connection is opened through a one-container database description built in place,
 * and each provider name then gets its own version or tier checks. On a first open the method also
 * builds a session heartbeat, hard-closes session rows it judges ended, refuses to go on while
 * other sessions look active, and inserts its own session row. The three Opened flags record what
 * the latest successful call did, and any failure closes and clears BackingDatabaseProvider before
 * it is rethrown as a ValidationException.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using BusinessData;
using Draritix.Basics;
using Draritix.Data.Providers.SqlServer;
using static Draritix.Basics.Helpers;

namespace Draritix.Data.Providers.DataCache
{
  public partial class DataCacheProvider : GenericServiceDataProvider
  {
    /// <summary>
    /// The method returns without work when an earlier open already covered every step this call
    /// asks for. When this call asks for a step the earlier open skipped, the whole opening path
    /// runs again as an upgrade. includeEnsureDataModel asks for the data model to be ensured, and
    /// loadDefinitionsIntoMemory asks for the definitions to be loaded after the connection is
    /// checked. Any failure surfaces as a ValidationException whose message code is taken from the
    /// underlying cause where one can be found.
    /// </summary>
    public void EnsureBackingDatabaseOpened(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, bool includeEnsureDataModel = true, bool loadDefinitionsIntoMemory = true)
    {
      // Example: an earlier open ran with ensure true and load false. A call with the defaults
      // (true, true) finds the load flag false and takes the open path. A call with (true, false)
      // or (false, false) finds everything it needs and falls to the final else, which only
      // traces. These flags are read here without the lock, so this first test is only a shortcut.
      if (BackingDatabaseProviderOpened == false || ((includeEnsureDataModel && BackingDatabaseProviderOpenedIncludeEnsureDataModel == false) || (loadDefinitionsIntoMemory && BackingDatabaseProviderOpenedLoadDefinitionsIntoMemory == false)))
      {
        DraritixTrace.WriteLine(owner, executionOptions, $"Open backing database unless another session opens: ensure {includeEnsureDataModel}, load {loadDefinitionsIntoMemory}.", "itgendci255");

        // BackingDatabaseProviderLock serialises every open and upgrade on this instance. A thread
        // that waited here tests the same condition again, and if the first thread already did the
        // work it leaves the lock without doing anything.
        lock (BackingDatabaseProviderLock)
        {
          // Double check inside lock for thread-safety.

          if (BackingDatabaseProviderOpened == false || ((includeEnsureDataModel && BackingDatabaseProviderOpenedIncludeEnsureDataModel == false) || (loadDefinitionsIntoMemory && BackingDatabaseProviderOpenedLoadDefinitionsIntoMemory == false)))
          {
            // An already opened provider is what marks this run as an upgrade. An upgrade still
            // clears, re-instantiates and re-checks the provider, but it skips building the
            // heartbeat, checking other sessions and inserting the session row, all of which the
            // first open already did.
            bool bypassInitialChecksToPreventRecursion = BackingDatabaseProviderOpened;

            if (bypassInitialChecksToPreventRecursion)
            {
              DraritixTrace.WriteLine(owner, executionOptions, $"Upgrade previously opened backing database: ensure {includeEnsureDataModel}, load {loadDefinitionsIntoMemory}.", "itgendci260");

            }
            else
            {
              DraritixTrace.WriteLine(owner, executionOptions, $"Open backing database: ensure {includeEnsureDataModel}, load {loadDefinitionsIntoMemory}.", "itgendci256");
            }

            // First ensure the provider is well-registered.

            if (string.IsNullOrEmpty(BackingProvider) == false &&
                string.IsNullOrEmpty(BackingConnectionString) == false)
            {
              if (BackingDatabaseProvider != null)
                // In rare cases, an instantiation of a facade provider may be recycled over multiple databases in the same session.
                // This happened in Visual Studio provider when SQL Server oand PostgreSQL are both used.
              {
                DraritixTrace.WriteLine(owner, executionOptions, $"Upgrading backing database. Ensure data model: {includeEnsureDataModel}, load definitions into memory: {loadDefinitionsIntoMemory}.", "itgendch828");

              }
              // Instance parameters are cleared and the provider reference is dropped before a new
              // provider is created, so an upgrade replaces the provider instead of reusing it.
              // The outer catch makes the same cleanup call after a failure.
              CleanupBackingDatabaseInstanceParametersAfterUnexpectedError(owner, executionOptions, sqlExecutionStep);
              BackingDatabaseProvider = null;  // If we do not set it to null, the Visual Studio provider gets flip-flapped between databases.

              // Every exception raised between here and the flag assignments reaches the catch at
              // the end. That catch cleans up, closes the half-opened provider and rethrows, so
              // the Opened flags are set only when every step succeeded.
              try
              {
                try
                {
                  // The cast expects the manager to return an AnsiSqlProviderBase for the
                  // configured name. Any failure in instantiation or initialization is wrapped by
                  // the catch just below as itgendch046, naming BackingProvider and ProviderName.
                  BackingDatabaseProvider = (AnsiSqlProviderBase)Manager.InstantiateProvider(owner, executionOptions, sqlExecutionStep, BackingProvider);

                  // This set holds the attribute codes the new provider declares. It decides below
                  // whether the optional bulk-insert attributes are added at all, so a provider
                  // that does not list a code never receives that attribute.
                  var providerAttributeNames = new HashSet<string>(BackingDatabaseProvider.ProviderAttributes.Select(x => x.Code));

                  var backingDatabaseConnectionStringAttributes = new ConnectionStringAttributes(owner, executionOptions);
                  var providerName                              = "DataCache";

                  // The pooling, timeout, sleep and identifier attributes are added whatever the
                  // provider declares. Their values come from the data cache's own Backing* and
                  // identifier settings.
                  backingDatabaseConnectionStringAttributes.AddOrReplace(owner, executionOptions,
                                                                         new
                                                                           ConnectionStringAttribute(owner, executionOptions, "maximum-number-of-pooled-connections", BackingMaximumNumberOfPooledConnections, "itgendci348", providerName, null));

                  backingDatabaseConnectionStringAttributes.AddOrReplace(owner, executionOptions,
                                                                         new
                                                                           ConnectionStringAttribute(owner, executionOptions, "preferred-number-of-pooled-connections", BackingPreferredNumberOfPooledConnections, "itgendci347", providerName, null));

                  backingDatabaseConnectionStringAttributes.AddOrReplace(owner, executionOptions,
                                                                         new
                                                                           ConnectionStringAttribute(owner, executionOptions, "command-timeout-sec", BackingCommandTimeoutSec, "itgendci346", providerName, null));

                  backingDatabaseConnectionStringAttributes.AddOrReplace(owner, executionOptions,
                                                                         new
                                                                           ConnectionStringAttribute(owner, executionOptions, "minimum-connection-timeout-sec", BackingMinimumConnectionTimeoutSec, "itgendci345", providerName, null));

                  // The bulk insert timeout is passed only when the provider lists that code.
                  if (providerAttributeNames.Contains("bulk-insert-timeout-sec"))
                  {
                    backingDatabaseConnectionStringAttributes.AddOrReplace(owner, executionOptions,
                                                                           new
                                                                             ConnectionStringAttribute(owner, executionOptions, "bulk-insert-timeout-sec", BackingBulkInsertTimeoutSec, "itgendci344", providerName, null));
                  }

                  // A page size attribute needs both a value and a matching provider code. A null
                  // BackingBulkInsertPageSizeRows or BackingBulkInsertPageSizeBytes means that
                  // attribute is simply not added.
                  if (BackingBulkInsertPageSizeRows.HasValue &&
                      providerAttributeNames.Contains("bulk-insert-page-size-rows"))
                  {
                    backingDatabaseConnectionStringAttributes.AddOrReplace(owner, executionOptions,
                                                                           new
                                                                             ConnectionStringAttribute(owner, executionOptions, "bulk-insert-page-size-rows", BackingBulkInsertPageSizeRows, "itgendci343", providerName, null));
                  }

                  if (BackingBulkInsertPageSizeBytes.HasValue &&
                      providerAttributeNames.Contains("bulk-insert-page-size-bytes"))
                  {
                    backingDatabaseConnectionStringAttributes.AddOrReplace(owner, executionOptions,
                                                                           new
                                                                             ConnectionStringAttribute(owner, executionOptions, "bulk-insert-page-size-bytes", BackingBulkInsertPageSizeBytes, "itgendci342", providerName, null));
                  }

                  backingDatabaseConnectionStringAttributes.AddOrReplace(owner, executionOptions,
                                                                         new
                                                                           ConnectionStringAttribute(owner, executionOptions, "maximum-sleep-acquire-pooled-connection-ms", BackingMaximumSleepRequestPooledConnectionMs, "itgendci341", providerName, null));

                  backingDatabaseConnectionStringAttributes.AddOrReplace(owner, executionOptions,
                                                                         new
                                                                           ConnectionStringAttribute(owner, executionOptions, "maximum-sleep-acquire-unpooled-connection-ms", BackingMaximumSleepRequestUnpooledConnectionMs, "itgendci340", providerName, null));

                  backingDatabaseConnectionStringAttributes.AddOrReplace(owner, executionOptions,
                                                                         new
                                                                           ConnectionStringAttribute(owner, executionOptions, "standardize-identifiers", StandardizeIdentifiers, "itgendci339", providerName, null));

                  backingDatabaseConnectionStringAttributes.AddOrReplace(owner, executionOptions,
                                                                         new
                                                                           ConnectionStringAttribute(owner, executionOptions, "standardize-identifiers-casing", StandardizeIdentifiersCasing, "itgendci338", providerName, null));

                  backingDatabaseConnectionStringAttributes.AddOrReplace(owner, executionOptions,
                                                                         new
                                                                           ConnectionStringAttribute(owner, executionOptions, "maximum-length-identifiers", MaximumLengthIdentifiers, "itgendci337", providerName, null));

                  backingDatabaseConnectionStringAttributes.AddOrReplace(owner, executionOptions,
                                                                         new
                                                                           ConnectionStringAttribute(owner, executionOptions, "force-case-sensitive-identifiers", ForceCaseSensitiveIdentifiers, "itgendci336", providerName, null));

                  backingDatabaseConnectionStringAttributes.AddOrReplace(owner, executionOptions,
                                                                         new
                                                                           ConnectionStringAttribute(owner, executionOptions, "forced-casing-identifiers", ForcedCasingIdentifiers, "itgendci335", providerName, null));

                  // A null bulk insert page size shows as an empty slot in this trace, because an
                  // interpolated null produces an empty string even when it has a format.
                  DraritixTrace.WriteLine(owner, executionOptions, $"Open backing database with {BackingPreferredNumberOfPooledConnections:N0} preferred pooled connections (maximum {BackingMaximumNumberOfPooledConnections:N0}), command timeout {BackingCommandTimeoutSec:N0} sec, minimum connection timeout {BackingMinimumConnectionTimeoutSec:N0} sec, bulk insert timeout {BackingBulkInsertTimeoutSec:N0} sec, bulk insert page size {BackingBulkInsertPageSizeRows:N0} rows, maximum sleep {BackingMaximumSleepRequestPooledConnectionMs:N0} ms acquire pooled connection and {BackingMaximumSleepRequestUnpooledConnectionMs:N0} for unpooled.", "itgendch829");

                  DraritixTrace.WriteLine(owner, executionOptions, $"Backing database standard identifiers: {StandardizeIdentifiers}.", "itgendch830");

                  DraritixTrace.WriteLine(owner, executionOptions, $"Backing database standard identifier casing: {StandardizeIdentifiersCasing}.", "itgendch831");

                  DraritixTrace.WriteLine(owner, executionOptions, $"Backing database standard identifier maximum length: {MaximumLengthIdentifiers}.", "itgendch832");

                  DraritixTrace.WriteLine(owner, executionOptions, $"Backing database force identifiers as case-sensitive: {ForceCaseSensitiveIdentifiers}.", "itgendch833");

                  DraritixTrace.WriteLine(owner, executionOptions, $"Backing database forced identifier casing: {ForcedCasingIdentifiers}.", "itgendch834");

                  // Initialize receives the attributes assembled above. The counter is raised only
                  // after Initialize returns, so count-backing-initialize counts successful
                  // initializations only.
                  BackingDatabaseProvider.Initialize(owner,
                                                     executionOptions,
                                                     sqlExecutionStep,
                                                     Manager,
                                                     backingDatabaseConnectionStringAttributes
                                                    );
                  IncreaseStatistic(owner, executionOptions, sqlExecutionStep, "count-backing-initialize", 1);
                }
                catch (Exception exception)
                {
                  // This itgendch046 exception then reaches the outer catch. Because it is a
                  // ValidationException, its code survives the final rewrap as long as
                  // SimplifyException still returns a ValidationException.
                  throw new ValidationException(owner,
                                                executionOptions,
                                                "itgendch046",
                                                Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_dch046_user_message_par2").FormatSafe(BackingProvider, ProviderName),
                                                null,
                                                null,
                                                null,
                                                exception)
                        .Enrich(exception, owner, executionOptions, "draritix-data-cache-open-provider-name", BackingProvider);
                }

                {

                  // This starts from the configured connection string, and for the SqlServer
                  // provider type the retry settings are merged into it. This string is what the
                  // container below connects with. Only its anonymized form is stored and used in
                  // errors and events.
                  string anonymizedBackingDatabaseConnectionString = BackingConnectionString;

                  // Retry count and retry interval are set only for the SqlServerProvider type.
                  // Every other provider connects with BackingConnectionString exactly as
                  // configured.
                  if (BackingDatabaseProvider is SqlServerProvider)
                  {
                    var setting = new ConnectionStringSetting("ConnectRetryCount", sqlServerConnectRetryCount);

                    anonymizedBackingDatabaseConnectionString = BackingDatabaseProvider.EnsureConnectionStringAttrributeSet(owner, executionOptions, sqlExecutionStep, anonymizedBackingDatabaseConnectionString, setting, false);

                    var setting2 = new ConnectionStringSetting("ConnectRetryInterval", sqlServerConnectRetryIntervalSec);

                    anonymizedBackingDatabaseConnectionString = BackingDatabaseProvider.EnsureConnectionStringAttrributeSet(owner, executionOptions, sqlExecutionStep, anonymizedBackingDatabaseConnectionString, setting2, false);
                  }

                  // The anonymized form is stored before the open so that both catches below can
                  // enrich their errors with it. The DataCacheOpened event also uses it as its
                  // natural key.
                  BackingDatabaseConnectionStringAnonymized = BackingDatabaseProvider.AnonymizeConnectionString(owner, executionOptions, sqlExecutionStep, anonymizedBackingDatabaseConnectionString);

                  // Open an extra connection provider for this provider itself.

                  try
                  {
                    // This single container points at the backing provider and connection string,
                    // and both of its editability arguments are ReadOnly. The open below reaches
                    // the backing database through it.
                    var container = new SerializableDataContainer(owner, executionOptions, 1, BackingProvider, anonymizedBackingDatabaseConnectionString, false, true, null, null, Editability.ReadOnly, Editability.ReadOnly, null, null, null, null);

                    var containers = new List<DataContainer>
                                     {
                                       container
                                     };

                    // A minimal database description is built for this open. It gets a fresh Guid
                    // each time, the fixed name Backing Database and SQL tracing allowed.
                    // GetActiveDatabase is called twice, so the comment label and the source file
                    // path both come from whatever database the manager has active at this moment.
                    var database = new SerializableDatabase(owner, executionOptions,
                                                            Guid.NewGuid(),
                                                            "Backing Database",
                                                            "Backing Database",
                                                            null,
                                                            1,
                                                            AuthenticationMode.Default,
                                                            AuthenticationMode.Default,
                                                            false,
                                                            true,
                                                            containers,
                                                            allowSqlTrace: true,
                                                            comment: $"Backing database for {Manager.GetActiveDatabase(owner, executionOptions).Label} instantiated on {DateTime.UtcNow}.",
                                                            sourceFileNamePath: Manager.GetActiveDatabase(owner, executionOptions).SourceFileNamePath);

                    // Currently needed to correctly release the connection, even in our bootstrapping situation.

                    database.MasterProvider = this;

                    // The active provider is saved before Open so that the finally block can
                    // register it again after Open, whether Open succeeds or throws.
                    IConnectionDataProvider masterProvider = Manager.ActiveConnectionProvider;

                    // Open is called on the provider returned here. The version and tier checks
                    // below read from that same instance.
                    var connectionProvider = LookupBackingDatabaseProvider(owner, executionOptions, sqlExecutionStep);

                    try
                    {
                      // If this throws, the finally block still runs, and only then do the catches
                      // below handle the exception.
                      connectionProvider.Open(owner, executionOptions, sqlExecutionStep, database, container, null, null, false, out var fakeBackingClosed);
                    }
                    finally
                    {
                      // The open counter, the re-registration and the DataCacheOpened event all
                      // sit in finally. They therefore also happen when Open threw.
                      IncreaseStatistic(owner, executionOptions, sqlExecutionStep, "count-backing-open", 1);

                      // The backing connection serves the cache alone: Open registered it beside the
                      // connection's data containers, where a refresh would take it for a source.
                      Manager.UnregisterAsActiveConnectionProvider(owner, executionOptions, connectionProvider);
                      // The provider that was active before Open is restored, so callers see the
                      // same active connection provider afterwards as they did before.
                      Manager.RegisterAsActiveConnectionProvider(owner, executionOptions, masterProvider);

                      // The event carries only the anonymized connection string, as its
                      // NaturalKey.
                      EventContext eventContext = new EventContext {NaturalKey = BackingDatabaseConnectionStringAnonymized};

                      Manager.FireEvent(
                                        owner, executionOptions, sqlExecutionStep, "itgendch438", EventType.DataCacheOpened, eventContext, null);
                    }

                    // versionNumber and the full version text feed only this trace. The checks
                    // below use the two numeric parts and the two tier values.
                    var versionNumber = connectionProvider.GetDatabaseVersionNumber(owner, executionOptions);

                    DraritixTrace.WriteLine(owner, executionOptions, $"Check compliance of version number {versionNumber} of '{BackingProvider}'. Full version specification is '{connectionProvider.GetDatabaseVersion(owner, executionOptions)}'.", "itgendch835");

                    // The checks below use GetDataBaseVersionNumber1 and
                    // GetDataBaseVersionNumber2. The PostgreSql case tests both numbers, while the
                    // other cases use only the first. The service and pricing tiers are used only
                    // for the Azure branch of SqlServer.
                    var databaseVersionNumber1 = connectionProvider.GetDataBaseVersionNumber1(owner, executionOptions);
                    var databaseVersionNumber2 = connectionProvider.GetDataBaseVersionNumber2(owner, executionOptions);
                    var databaseServiceTier    = connectionProvider.DatabaseServiceTier;
                    var databasePricingTier    = connectionProvider.DatabasePricingTier;

                    // The provider name must match one of these cases exactly, including case. Any
                    // other name fails with itgendch263, even though the provider itself has
                    // already opened above.
                    switch (BackingProvider)
                    {
                      case "SqlServer":
                        // This pattern match checks the type and also yields the typed provider
                        // that the Azure and compatibility checks need. A provider under the
                        // SqlServer name that is not a SqlServerProvider is a system error.
                        if (!(connectionProvider is SqlServerProvider sqlServerProvider))
                        {
                          throw
                            new DraritixSystemException(owner, executionOptions, "itgendch515",
                                                         $"SQL Server provider can not be found.");
                        }

                        // Azure or no.

                        if (sqlServerProvider.IsSqlAzure)
                        {
                          // The Azure checks run in a fixed order: missing service tier, Basic
                          // tier, missing pricing tier, Standard with S0, then compatibility
                          // level. The first check that fails throws, so a Basic tier is reported
                          // before a missing pricing tier would be.
                          if (string.IsNullOrEmpty(databaseServiceTier))
                          {
                            throw
                                new DraritixSqlException(owner, executionOptions, "itgendch514",
                                                          Translations.
                                                            GetTranslationOfKey(owner, executionOptions,
                                                                                "fenladex_sql_dch514_user_message"));
                          }

                          if (databaseServiceTier == "Basic")
                          {
                            throw
                                new DraritixSqlException(owner, executionOptions, "itgendch511",
                                                          Translations.
                                                            GetTranslationOfKey(owner, executionOptions,
                                                                                "fenladex_sql_dch511_user_message"),
                                                          Translations.
                                                            GetTranslationOfKey(owner, executionOptions,
                                                                                "fenladex_sql_dch511_hint"));
                          }

                          if (string.IsNullOrEmpty(databasePricingTier))
                          {
                            throw
                                new DraritixSqlException(owner, executionOptions, "itgendch513",
                                                          Translations.
                                                            GetTranslationOfKey(owner, executionOptions,
                                                                                "fenladex_sql_dch513_user_message"));
                          }

                          // Only the S0 pricing tier of Standard is refused. Standard with any
                          // other pricing tier goes on to the compatibility check.
                          if (databaseServiceTier == "Standard" && databasePricingTier == "S0")
                          {
                            throw
                                new DraritixSqlException(owner, executionOptions, "itgendch512",
                                                          Translations.
                                                            GetTranslationOfKey(owner, executionOptions,
                                                                                "fenladex_sql_dch512_user_message"),
                                                          Translations.
                                                            GetTranslationOfKey(owner, executionOptions,
                                                                                "fenladex_sql_dch512_hint"));
                          }

                          // Example: a compatibility level of 120 throws itgendci209 with 120 in
                          // the hint, while 130 or higher is accepted. The first version number is
                          // not consulted on the Azure branch.
                          if (sqlServerProvider.InitialDbCompatibilityLevel >= 130)
                          {
                            // Compliant.
                          }
                          else
                          {
                            throw
                                new DraritixSqlException(owner, executionOptions, "itgendci209",
                                                          Translations.
                                                            GetTranslationOfKey(owner, executionOptions,
                                                                                "fenladex_sql_dci209_user_message"),
                                                          Translations.
                                                            GetTranslationOfKey(owner, executionOptions,
                                                                                "fenladex_sql_dci209_hint_par1").
                                                            FormatSafe(sqlServerProvider.InitialDbCompatibilityLevel));
                          }
                        }
                        else if (databaseVersionNumber1 >= 13)
                        {
                          // Compliant.
                        }
                        else
                        {
                          // This branch handles non-Azure servers. A first version number of 13 or
                          // more passes before this point. A value of 12 passes only until the
                          // year cut-off, and anything lower fails with itgendci219 showing the
                          // number. Example: 11 throws itgendci219 with 11 in the hint.
                          if (databaseVersionNumber1 == 12)
                          {
                            // Accepted until the start of 2021.
                            var now = DateTime.UtcNow;

                            // Whether version 12 opens depends only on the current UTC year at the
                            // time of the call.
                            if (now.Year >= 2021)
                            {
                              throw
                                  new DraritixSqlException(owner, executionOptions, "itgendch264",
                                                            Translations.
                                                              GetTranslationOfKey(owner, executionOptions,
                                                                                  "fenladex_sql_dch264_user_message"),
                                                            Translations.
                                                              GetTranslationOfKey(owner, executionOptions,
                                                                                  "fenladex_sql_dch264_hint"));
                            }
                          }
                          else
                          {
                            throw
                                new DraritixSqlException(owner, executionOptions, "itgendci219",
                                                          Translations.
                                                            GetTranslationOfKey(owner, executionOptions,
                                                                                "fenladex_sql_dci219_user_message"),
                                                          Translations.
                                                            GetTranslationOfKey(owner, executionOptions,
                                                                                "fenladex_sql_dci219_hint_par1").
                                                            FormatSafe(databaseVersionNumber1));
                          }
                        }

                        break;

                      case "PostgreSql":
                        // Example: 9.4 fails because the first number is 9 and the second number 4
                        // is below 5. 9.5 and 10.0 pass, and 8.9 fails on the first test alone.
                        if (databaseVersionNumber1 < 9 || (databaseVersionNumber1 == 9 && databaseVersionNumber2 < 5))
                        {
                          throw
                              new DraritixSqlException(owner, executionOptions, "itgendch266",
                                                        Translations.
                                                          GetTranslationOfKey(owner, executionOptions,
                                                                              "fenladex_sql_dch266_user_message"));
                        }

                        break;

                      case "Oracle":
                      case "OracleManaged":
                        // Oracle and OracleManaged share one rule: the first version number must
                        // be 11 or more.
                        if (databaseVersionNumber1 >= 11)
                        {
                          // Ok.
                        }
                        else
                        {
                          throw
                              new DraritixSqlException(owner, executionOptions, "itgendch325",
                                                        Translations.
                                                          GetTranslationOfKey(owner, executionOptions,
                                                                              "fenladex_sql_dch325_user_message"));
                        }

                        break;

                      // MySql is accepted without any version check.
                      case "MySql":
                        break;

                      default:
                        throw
                            new
                              DraritixSqlException(owner, executionOptions, "itgendch263",
                                                    Translations.
                                                      GetTranslationOfKey(owner, executionOptions,
                                                                          "fenladex_sql_dch263_user_message_par1").
                                                      FormatSafe(BackingProvider));
                    }

                    // The data model is ensured only when this call asked for it. Because it runs
                    // inside this try, its failures are wrapped by the catches below just like
                    // open failures.
                    if (includeEnsureDataModel)
                    {
                      EnsureDataModel(owner, executionOptions, sqlExecutionStep, connectionProvider);
                    }
                  }
                  catch (ValidationException e) when (e.MessageCode == "itgendcr007")
                  {
                    // Specification change needs drop.
                    DropDataModel(owner, executionOptions, sqlExecutionStep, true);

                    // This code is reached only for a ValidationException whose code is
                    // itgendcr007, and DataModelVersionInstalled is read after DropDataModel has
                    // run. The version just below the installed one is removed when it exists.
                    // Example: installed version 3 removes version 2, and installed version 1
                    // removes nothing.
                    if (DataModelVersionInstalled > 1)
                    {
                      RemoveDataModelVersion(owner, executionOptions, sqlExecutionStep, DataModelVersionInstalled - 1, true);
                    }

                    // Whatever the cleanup did, the open still fails here with itgendch134. The
                    // exception is enriched with the provider name and the anonymized connection
                    // string, and the outer catch then rewraps it.
                    throw
                        new ValidationException(owner, executionOptions, "itgendch134",
                                                Translations.
                                                  GetTranslationOfKey(owner, executionOptions,
                                                                      "fenladex_sql_dch134_user_message_par1").FormatSafe(
                                                                                                                       ProviderName),
                                                Translations.GetTranslationOfKey(owner, executionOptions,
                                                                                 "fenladex_sql_dch134_hint"),
                                                null,
                                                null,
                                                e)
                          .Enrich(e, owner, executionOptions, "draritix-data-cache-open-provider-name", BackingProvider)
                          .Enrich(e, owner, executionOptions, "draritix-data-cache-open-connection-string", BackingDatabaseConnectionStringAnonymized);
                  }
                  catch (Exception e)
                  {
                    // Aggregate wrappers are unwrapped first so that the message code can come
                    // from the real cause.
                    var unwrappedException = e.GetUnwrappedAggregateException(owner, executionOptions);

                    // A ValidationException keeps its own code. An AggregateException that is
                    // still left takes the code of its first ValidationException inner exception,
                    // or itgendci349 if it has none. Any other type gets itgendch023. Example: an
                    // aggregate holding an IOException and then a ValidationException reports the
                    // ValidationException's code.
                    var innerMessageCode =
                        unwrappedException switch
                        {
                          ValidationException validationException            => validationException.MessageCode,
                          AggregateException { InnerExceptions: { } tExcs } =>
                            tExcs.Where(x => x is ValidationException).FirstOrDefault() is ValidationException
                              nextValidationException
                              ? nextValidationException.MessageCode
                              : "itgendci349",
                          _ => "itgendch023"
                        };
                    // The new exception keeps the unwrapped exception as its inner exception,
                    // while both enrichments are taken from the original e.
                    throw
                        new ValidationException(owner, executionOptions, innerMessageCode,
                                                Translations.GetTranslationOfKey(owner, executionOptions,
                                                                                 "fenladex_sql_backing_database_could_not_be_opened_par1").FormatSafe(
                                                                                    ProviderName), null, null, null, unwrappedException)
                          .Enrich(e, owner, executionOptions, "draritix-data-cache-open-provider-name", BackingProvider)
                          .Enrich(e, owner, executionOptions, "draritix-data-cache-open-connection-string", BackingDatabaseConnectionStringAnonymized);
                  }
                }

                // User and machine name are read on every run, upgrades included. They fill the
                // heartbeat, and they are compared without regard to case against other sessions'
                // rows below.
                var backingDatabaseUserAtMachine = DeviceInfoUtility.GetUserLogonCodeWithDomainWhenAccessible(owner, executionOptions);
                var backingDatabaseMachineName   = DeviceInfoUtility.GetMachineNameFullWhenAccessible(owner, executionOptions);
                // The manager's session id becomes the code of this session's row. Finding an open
                // row with the same code stops the open with itgendci254.
                var sessionId                    = Manager.SessionId;

                // The heartbeat snapshot is built only on a first open. An upgrade keeps the
                // masterAccessRepository that the earlier open built.
                if (bypassInitialChecksToPreventRecursion == false)
                {
                  DraritixTrace.WriteLine(owner, executionOptions, $"Start Data Cache session '{sessionId}'.", "itgendci253");

                  var now                 = DateTime.UtcNow;
                  var assemblyLocation    = AssemblyInfo.GetTopLevelAssemblyLocation(owner, executionOptions);
                  var applicationArguments= System.Environment.CommandLine;
                  var directory           = Directory.GetCurrentDirectory();
                  var draretro                = DraretroUtility.Draretro;
                  var iuid                = IuidUtility.GetIuid(owner, executionOptions, sqlExecutionStep, Manager, draretro);

                  // This snapshot holds process, machine, licence and address details, and it
                  // later supplies every value of the inserted session row. ProcessLabel holds the
                  // current process id as text, and the session check below reads it back with
                  // int.TryParse.
                  masterAccessRepository = new SessionHeartBeat(owner, executionOptions, sessionId)
                                           {
                                             ProcessOwner                 = backingDatabaseUserAtMachine,
                                             MachineName                  = backingDatabaseMachineName,
                                             ProcessLabel                    = DataUtility.ConvertToString(owner, executionOptions, BaseSystemHelper.GetCurrentProcessId(owner, executionOptions)),
                                             ApplicationName              = Application.GetApplicationNameWithVersion(owner, executionOptions),
                                             StartDate                    = now,
                                             ProcessFileName              = assemblyLocation,
                                             ProcessArguments             = applicationArguments,
                                             WorkingDirectory             = directory,
                                             LicenseContractCode          = DraritixLicenseManager.GetCurrentLicenseContractCode(owner, executionOptions),
                                             LicenseKeyIdentifier         = DraritixLicenseManager.GetCurrentLicenseContractIdText(owner, executionOptions),
                                             InternalIpAddress            = BaseSystemHelper.GetIpV6AddressUserInternal(owner, executionOptions, Manager),
                                             ExternalIpAddress            = BaseSystemHelper.GetIpV6AddressUserExternal(owner, executionOptions, Manager, draretro, iuid),
                                             InstanceId                         = draretro,
                                             InstallationUid                         = iuid,
                                             PoolIdentity                 = Manager.GetPoolIdentity(owner, executionOptions),
                                             ComputerManufacturer         = BaseSystemHelper.GetComputerSystemManufacturer(owner, executionOptions),
                                             ComputerModel                = BaseSystemHelper.GetComputerSystemModel(owner, executionOptions),
                                             PhysicalMemoryBytes        = (long?)BaseSystemHelper.GetPhysicalMemoryInBytes(owner, executionOptions),
                                             PhysicalMemoryLoad           = BaseSystemHelper.PhysicalMemoryLoad,
                                           };

                  var currentProcess = Process.GetCurrentProcess();

                  // CPU time is truncated to whole seconds and then stored as a decimal, and a
                  // null processor time becomes 0. Example: 12.7 seconds is stored as 12.
                  masterAccessRepository.CpuTimeSeconds = (decimal)(int)(BaseSystemHelper.GetProcessTotalProcessorTime(owner, executionOptions, currentProcess)?.TotalSeconds ?? 0);
                }

                // Definitions load after the version checks and before the session check. They
                // also load on upgrades when this call asks for it.
                if (loadDefinitionsIntoMemory)
                {
                  LoadDefinitionsFromDatabaseIntoMemory(owner, executionOptions, sqlExecutionStep);
                }

                if (bypassInitialChecksToPreventRecursion == false)
                {
                  // Inspect registration of other sessions and hard close the ones no longer active.
                  DraritixTrace.WriteLine(owner, executionOptions, $"Check no other sessions active.", "itgendci262");

                  // The filter selects session rows whose date_end is null, which are the rows
                  // never given an end.
                  var whereCriteriaAll = new FilterGroup(owner, executionOptions);
                  whereCriteriaAll.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, "date_end", "datetime"), CompareOperator.IsNull, true);

                  ResultSet measureResultSet;
                  long      affectedCount;
                  // Pluck fills both out values: the rows of RepositoryName that match the filter,
                  // and their count.
                  Pluck(owner, executionOptions, sqlExecutionStep, RepositoryName, null, whereCriteriaAll, out measureResultSet, out affectedCount);

                  if (affectedCount != 0)             // Given it always writes this records on close -  unless unexpected close -, it is safe to skip the checks.
                  {
                    // Rows are mapped to SessionHeartBeat so that StartDate, SessionCode,
                    // MachineName, ProcessOwner and ProcessLabel can be tested one row at a time.
                    var ends = measureResultSet.MapTo<SessionHeartBeat>(owner, executionOptions, sqlExecutionStep).ToList();

                    var endsRemaining = new List<SessionHeartBeat>();

                    // Example: with SessionTerminatedThresholdHours at 24, any open row that
                    // started more than 24 hours before now is hard-closed without further checks.
                    var cutOffAt = DateTime.UtcNow.AddHours(-1 * SessionTerminatedThresholdHours);

                    foreach (var kvp in ends)
                    {
                      // Each row is decided as follows. A start before the cut-off means ended.
                      // The same session code throws. The same machine and owner leads to a local
                      // process test. Any other machine counts as still active. Only rows left
                      // active block the open.
                      var isStillActive = false;

                      if (kvp.StartDate < cutOffAt)
                      {
                        // Too old; hard close.
                      }
                      else
                      {
                        // A matching session code on a row inside the threshold means this session
                        // id is already registered as open. The open stops, and the row's
                        // Description is attached to the exception.
                        if (kvp.SessionCode == sessionId)
                        {
                          throw
                              new DraritixSqlException(owner, executionOptions, "itgendci254",
                                                        Translations.
                                                          GetTranslationOfKey(owner, executionOptions,
                                                                              "fenladex_sql_dci254_msg"),
                                                        null,
                                                        null,
                                                        kvp.Description);
                        }

                        // Both machine name and process owner must match, ignoring case, before
                        // the process id in ProcessLabel is looked up on this machine.
                        if (string.Equals(kvp.MachineName, backingDatabaseMachineName, StringComparison.OrdinalIgnoreCase) && string.Equals(kvp.ProcessOwner, backingDatabaseUserAtMachine, StringComparison.OrdinalIgnoreCase))
                        {
                          var processIdString = kvp.ProcessLabel;

                          // A ProcessLabel that is not an integer counts as still active, because
                          // no local check can be made.
                          if (int.TryParse(processIdString, out var processId))
                          {
                            DraritixTrace.WriteLine(owner, executionOptions, $"Check whether process ID {processId:N0} it is still accessing the repository.", "itgendci263");

                            // A row carrying this process's own id keeps isStillActive false. It
                            // is therefore hard-closed below, just like an exited process.
                            if (processId == BaseSystemHelper.GetCurrentProcessId(owner, executionOptions))
                            {
                              // That's us.
                            }
                            else
                            {
                              Process otherProcess;  // Must define outside the try-catch...

                              try
                              {
                                // GetProcessById throws ArgumentException when no process with
                                // that id is running, and that case is treated as ended.
                                otherProcess = Process.GetProcessById(processId);
                              }
                              catch (ArgumentException)
                              {
                                otherProcess = null;  // Process does not exist.
                              }

                              if (otherProcess == null)
                              {
                                // Process not reflecting a running process.
                              }
                              else
                              {
                                // HasExited has three outcomes here. True means ended, false means
                                // active, and a Win32Exception while reading it leaves null. Null
                                // also counts as active, because only true marks the process as
                                // ended.
                                bool? hasExited;
                                try
                                {
                                  hasExited = otherProcess.HasExited;
                                }
                                catch (Win32Exception)
                                {
                                  hasExited = null;
                                }

                                if (hasExited == true)
                                {
                                  // Process has been removed.
                                }
                                else
                                {
                                  isStillActive = true;

                                }
                              }
                            }
                          }
                          else
                          {
                            DraritixTrace.WriteLine(owner, executionOptions, $"Could not extract process ID from '{processIdString}' to check whether it is still accessing the repository.", "itgendci264");

                            // Assumption
                            isStillActive = true;
                          }
                        }
                        else
                        {
                          // Another machine - can not check validity, there for assuming ok.
                          isStillActive = true;

                        }
                      }

                      if (isStillActive)
                      {
                        endsRemaining.Add(kvp);
                      }
                      else
                      {
                        // The hard close updates only date_end, set to now, on the row whose code
                        // equals the session code. The two EnsureColumnsAnd calls add their own
                        // columns and values to the same update.
                        DraritixTrace.WriteLine(owner, executionOptions, $"Hard close local Data Cache session '{kvp.SessionCode}' already exited as process ID {kvp.ProcessLabel}.", "itgendci258");

                        var selectColumns = CreateEntityFieldCollection(owner, executionOptions, sqlExecutionStep, RepositoryName);

                        var codeColumn    = selectColumns.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, "code", "string"));
                        var dateEndColumn = selectColumns.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, "date_end", "datetime"));

                        var whereCriteria = new QueryObject();
                        whereCriteria.AddFilter(owner, executionOptions, codeColumn, CompareOperator.Equals, kvp.SessionCode);

                        var writeParameters = new ParameterList();
                        writeParameters.Add(owner, executionOptions, dateEndColumn.Name, "datetime", DateTime.UtcNow);

                        EnsureColumnsAndAddStringParameter(owner, executionOptions, sqlExecutionStep, BackingDatabaseProvider, selectColumns, writeParameters, "itgendch788");
                        EnsureColumnsAndAddBoolParameter(owner, executionOptions, sqlExecutionStep, BackingDatabaseProvider, selectColumns, writeParameters, true);

                        // The update must report success and exactly one row. Zero rows or several
                        // rows throw a system error, which the outer catch turns into a failed
                        // open.
                        var (actionResultStatus, affectedRecordsCountUpdated) = BackingDatabaseProvider.Update(owner, executionOptions, sqlExecutionStep, selectColumns,
                                                                                                       whereCriteria, writeParameters, null);

                        if (actionResultStatus.IsSuccessState() == false)
                        {
                          throw new DraritixSystemException(owner, executionOptions, "itgendch789",
                                                             $"Invalid result status '{actionResultStatus}'.");
                        }

                        if (affectedRecordsCountUpdated != 1)
                        {
                          throw
                              new DraritixSystemException(owner, executionOptions, "itgendch790",
                                                           $"Invalid number of {affectedRecordsCountUpdated:N0} rows updated.");
                        }

                        var logMessage = Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_dch794_user_message");

                        // The event log entry records which session was closed, together with its
                        // machine, owner and start date as text.
                        var logEntry = new DcEventLog(owner, executionOptions, "itgendch794",
                                                      logMessage, null, null, null,
                                                      null, null, null,
                                                      kvp.SessionCode,
                                                      kvp.MachineName,
                                                      kvp.ProcessOwner,
                                                      $"{kvp.StartDate}");

                        RegisterEventLog(owner, executionOptions, sqlExecutionStep, logEntry, false);
                      }
                    }

                    // Any session still counted as active blocks the open. One such session gives
                    // itgendch786 naming its id, and more than one gives itgendch787 with the
                    // count. Both hints show the threshold hours, and both exceptions carry the
                    // ids joined with commas.
                    var countRemaining = endsRemaining.Count;

                    if (countRemaining != 0)
                    {
                      var idsLongRunning = StringifyFormat.JoinNull(", ", endsRemaining.Select(x => x.SessionCode));

                      if (countRemaining == 1)
                      {
                        throw
                            new ValidationException(owner, executionOptions, "itgendch786",
                                                    Translations.
                                                      GetTranslationOfKey(owner, executionOptions,
                                                                          "fenladex_sql_dch786_user_message_par1").
                                                      FormatSafe(idsLongRunning),
                                                    Translations.
                                                      GetTranslationOfKey(owner, executionOptions,
                                                                          "fenladex_sql_dch786_hint_par1").
                                                      FormatSafe(SessionTerminatedThresholdHours),
                                                    null,
                                                    idsLongRunning);
                      }

                      throw
                          new ValidationException(owner, executionOptions, "itgendch787",
                                                  Translations.
                                                    GetTranslationOfKey(owner, executionOptions,
                                                                        "fenladex_sql_dch787_user_message_par1").
                                                    FormatSafe(countRemaining),
                                                  Translations.
                                                    GetTranslationOfKey(owner, executionOptions,
                                                                        "fenladex_sql_dch787_hint_par1").
                                                    FormatSafe(SessionTerminatedThresholdHours),
                                                  null,
                                                  idsLongRunning);
                    }
                  }
                }

                if (bypassInitialChecksToPreventRecursion == false)
                {
                  // Register this session/connection for other processes and logging.

                  DraritixTrace.WriteLine(owner, executionOptions, $"Register new Data Cache session '{sessionId}'.", "itgendci259");

                  // PreSave is called before any value is read from masterAccessRepository for the
                  // insert, so the values read below include whatever it prepares.
                  masterAccessRepository.PreSave(owner, executionOptions);

                  // Each column added here gets a parameter below with the same name and type. The
                  // heartbeat date, heartbeat count and end date come from the snapshot as it is
                  // after PreSave.
                  var selectColumns = CreateEntityFieldCollection(owner, executionOptions, sqlExecutionStep, RepositoryName);

                  var codeColumn                  = selectColumns.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, "code", "string"));
                  var dateLastHeartBeatColumn     = selectColumns.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, "date_last_heart_beat", "datetime"));
                  var countHeartBeatColumn        = selectColumns.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, "cnt_heart_beat", "decimal"));
                  var processLabelColumn          = selectColumns.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, "process_label", "string"));
                  var machineNameColumn           = selectColumns.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, "machine_name", "string"));
                  var processOwnerColumn          = selectColumns.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, "process_owner", "string"));
                  var applicationNameColumn       = selectColumns.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, "application_name", "string"));
                  var dateStartColumn             = selectColumns.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, "date_start", "datetime"));
                  var dateEndColumn               = selectColumns.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, "date_end", "datetime"));
                  var processFilenameColumn       = selectColumns.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, "process_filename", "string"));
                  var processArgumentsColumn      = selectColumns.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, "process_arguments", "string"));
                  var workingDirectoryColumn      = selectColumns.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, "working_directory", "string"));
                  var cpuTimeColumn               = selectColumns.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, "cpu_time_sec", "decimal"));
                  var licenseContractCodeColumn   = selectColumns.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, "license_contract_code", "string"));
                  var licenseKeyIdentifierColumn  = selectColumns.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, "license_key_identifier", "string"));
                  var ipAddressInternalColumn     = selectColumns.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, "ip_address_internal", "string"));
                  var ipAddressExternalColumn     = selectColumns.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, "ip_address_external", "string"));
                  var draretroColumn                  = selectColumns.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, "draretro", "string"));
                  var iuidColumn                  = selectColumns.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, "iuid", "string"));
                  var poolIdentityColumn          = selectColumns.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, "pool_identity", "string"));
                  var computerManufacturerColumn  = selectColumns.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, "computer_manufacturer", "string"));
                  var computerModelColumn         = selectColumns.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, "computer_model", "string"));
                  var physicalMemoryBytesColumn   = selectColumns.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, "physical_memory_bytes", "int64"));
                  var physicalMemoryLoadColumn    = selectColumns.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, "physical_memory_load", "int32"));

                  var processFilename        = masterAccessRepository.ProcessFileName;
                  var processArguments       = masterAccessRepository.ProcessArguments;
                  var processWorkingDirectory= masterAccessRepository.WorkingDirectory;

                  // Length caps are applied before the insert. Arguments over 2000 characters, and
                  // a filename or working directory over 240, go through CutOutWithEllipsis with
                  // that limit. The ?. operator lets a null value skip the cut. Example: a
                  // 2500-character command line is passed to the cut with 2000.
                  if (processArguments?.Length > 2000)
                  {
                    processArguments = processArguments.CutOutWithEllipsis(2000);
                  }
                  if (processFilename?.Length > 240)
                  {
                    processFilename = processFilename.CutOutWithEllipsis(240);
                  }
                  if (processWorkingDirectory?.Length > 240)
                  {
                    processWorkingDirectory = processWorkingDirectory.CutOutWithEllipsis(240);
                  }

                  var writeParameters = new ParameterList();
                  writeParameters.Add(owner, executionOptions, codeColumn.Name, "string", sessionId);
                  writeParameters.Add(owner, executionOptions, dateLastHeartBeatColumn.Name, "datetime", masterAccessRepository.LastHeartBeatDate);
                  writeParameters.Add(owner, executionOptions, countHeartBeatColumn.Name, "decimal", masterAccessRepository.HeartBeatCount);
                  writeParameters.Add(owner, executionOptions, processLabelColumn.Name, "string", masterAccessRepository.ProcessLabel);
                  writeParameters.Add(owner, executionOptions, machineNameColumn.Name, "string", masterAccessRepository.MachineName);
                  writeParameters.Add(owner, executionOptions, processOwnerColumn.Name, "string", masterAccessRepository.ProcessOwner);
                  writeParameters.Add(owner, executionOptions, applicationNameColumn.Name, "string", masterAccessRepository.ApplicationName);
                  writeParameters.Add(owner, executionOptions, dateStartColumn.Name, "datetime", masterAccessRepository.StartDate);
                  // This row's date_end comes from EndDate. The other-session check above treats
                  // rows whose date_end is null as still open.
                  writeParameters.Add(owner, executionOptions, dateEndColumn.Name, "datetime", masterAccessRepository.EndDate);
                  writeParameters.Add(owner, executionOptions, processFilenameColumn.Name, "string", processFilename);
                  writeParameters.Add(owner, executionOptions, processArgumentsColumn.Name, "string", processArguments);
                  writeParameters.Add(owner, executionOptions, workingDirectoryColumn.Name, "string", processWorkingDirectory);
                  writeParameters.Add(owner, executionOptions, cpuTimeColumn.Name, "decimal", masterAccessRepository.CpuTimeSeconds);
                  writeParameters.Add(owner, executionOptions, licenseContractCodeColumn.Name, "string", masterAccessRepository.LicenseContractCode);
                  writeParameters.Add(owner, executionOptions, licenseKeyIdentifierColumn.Name, "string", masterAccessRepository.LicenseKeyIdentifier);
                  // IP addresses are stored through GetDatabaseString, and a null address stays
                  // null.
                  writeParameters.Add(owner, executionOptions, ipAddressInternalColumn.Name, "string", masterAccessRepository.InternalIpAddress?.GetDatabaseString());
                  writeParameters.Add(owner, executionOptions, ipAddressExternalColumn.Name, "string", masterAccessRepository.ExternalIpAddress?.GetDatabaseString());
                  writeParameters.Add(owner, executionOptions, draretroColumn.Name, "string", masterAccessRepository.InstanceId);
                  writeParameters.Add(owner, executionOptions, iuidColumn.Name, "string", masterAccessRepository.InstallationUid);
                  writeParameters.Add(owner, executionOptions, poolIdentityColumn.Name, "string", masterAccessRepository.PoolIdentity);
                  writeParameters.Add(owner, executionOptions, computerManufacturerColumn.Name, "string", masterAccessRepository.ComputerManufacturer);
                  writeParameters.Add(owner, executionOptions, computerModelColumn.Name, "string", masterAccessRepository.ComputerModel);
                  writeParameters.Add(owner, executionOptions, physicalMemoryBytesColumn.Name, "int64", masterAccessRepository.PhysicalMemoryBytes);
                  writeParameters.Add(owner, executionOptions, physicalMemoryLoadColumn.Name, "int32", masterAccessRepository.PhysicalMemoryLoad);

                  // This is the same helper pair as in the hard close, here with itgendch781 and
                  // false instead of itgendch788 and true.
                  EnsureColumnsAndAddStringParameter(owner, executionOptions, sqlExecutionStep, BackingDatabaseProvider, selectColumns, writeParameters, "itgendch781");
                  EnsureColumnsAndAddBoolParameter(owner, executionOptions, sqlExecutionStep, BackingDatabaseProvider, selectColumns, writeParameters, false);

                  // Only the status is checked. A failing status throws itgendch782 with the
                  // status in the message.
                  var (actionResultStatus, _) = BackingDatabaseProvider.InsertReturnAffectedCount(owner, executionOptions, sqlExecutionStep, selectColumns,
                                                                                          writeParameters, null, null, null);

                  if (actionResultStatus.IsSuccessState() == false)
                  {
                    throw
                        new DraritixSqlException(owner, executionOptions, "itgendch782",
                                                  Translations.
                                                    GetTranslationOfKey(owner, executionOptions,
                                                                        "fenladex_sql_dch782_user_message_par1").
                                                    FormatSafe(actionResultStatus));
                  }

                  // IsActive is set only after the session row has been stored.
                  masterAccessRepository.IsActive = true;
                }


                // The flags are written only after every step above has succeeded, and they hold
                // this call's arguments. They therefore describe the latest successful open or
                // upgrade.
                BackingDatabaseProviderOpened                    = true;
                BackingDatabaseProviderOpenedIncludeEnsureDataModel = includeEnsureDataModel;
                BackingDatabaseProviderOpenedLoadDefinitionsIntoMemory  = loadDefinitionsIntoMemory;
              }
              catch (Exception exception)
              {
                // Failure path: instance parameters are cleared, and the provider is closed and
                // set to null. An exception from Close is only traced, so it does not replace the
                // original error. The Opened flags keep the values they had before this call.
                CleanupBackingDatabaseInstanceParametersAfterUnexpectedError(owner, executionOptions, sqlExecutionStep);

                if (BackingDatabaseProvider != null)
                {
                  try
                  {
                    BackingDatabaseProvider.Close(owner, executionOptions, sqlExecutionStep);
                  }
                  catch (Exception closeException)
                  {
                    DraritixTrace.WriteLine(owner, executionOptions, $"Exception when closing the backing database after an exception has occurred. Exception on close: {closeException}.", "itgendch836");
                  }

                  BackingDatabaseProvider = null;
                }

                // The message code is kept from a ValidationException, or from a
                // ValidationException wrapped in a TargetInvocationException as reflection calls
                // produce. Anything else gets itgendch534. The message and hint are always the
                // generic texts saying the repository cannot be opened.
                var simplifiedException = ErrorConstants.SimplifyException(owner, executionOptions, exception);

                var messageCode =
                    simplifiedException switch
                    {
                      ValidationException validationException => validationException.MessageCode,
                      TargetInvocationException { InnerException: ValidationException innerValidationException } => innerValidationException.MessageCode,
                      _ => "itgendch534"
                    };

                throw new ValidationException(owner, executionOptions, messageCode,
                                              Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_the_repository_can_not_be_opened"),
                                              Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_the_repository_can_not_be_opened_hint"),
                                              null,
                                              null,
                                              simplifiedException);
              }

              if (bypassInitialChecksToPreventRecursion)
              {
                DraritixTrace.WriteLine(owner, executionOptions, $"Upgraded already opened backing database: ensure {includeEnsureDataModel}, load {loadDefinitionsIntoMemory}.", "itgendci261");
              }
              else
              {
                DraritixTrace.WriteLine(owner, executionOptions, $"Opened backing database: ensure {includeEnsureDataModel}, load {loadDefinitionsIntoMemory}.", "itgendci257");
              }

              // The method returns from inside the lock. The throw below is reached only when
              // BackingProvider or BackingConnectionString is null or empty.
              return;
            }

            // Missing backing configuration fails with itgendch019, which names ProviderName,
            // before any provider is created.
            throw new ValidationException(owner, executionOptions, "itgendch019",
                                          Translations.GetTranslationOfKey(owner, executionOptions,
                                                                           "fenladex_sql_dch019_user_message_par1").FormatSafe(ProviderName),
                                          Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_dch019_hint"));
          }
        }
      }
      else
      {
        // This fast path runs without taking the lock, when an earlier open already did the steps
        // this call asks for.
        DraritixTrace.WriteLine(owner, executionOptions, $"Backing database already open. Skip open.", "itgendch837");

      }
    }
  }
}
