/*
 * Builds a data context for a new TDS login, and streams the columns of a table back to a TDS
 * client. GetNewDataContext creates a DataContext and installs the shared ObjectNameMapper on its
 * connection manager. It resolves the database, credentials and startup SQL through GetDatabase,
 * registers providers and opens the connection. It then applies after-login provider settings,
 * runs the startup SQL and logs the logon, and finally wraps the result in a TdsDataContext that
 * receives status and DBMS output events. On failure it adds diagnostics to the exception, records
 * the failed attempt, closes connections and rethrows. GetColumns uses the same mapper in reverse
 * to turn a client's schema and table name into container metadata, and yields one TdsServerColumn
 * per field whose type can be converted.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.Data.Common;
using System.Data.SqlTypes;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Runtime.ExceptionServices;
using System.Runtime.InteropServices;
using System.Text.Json;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using Draritix.Basics;
using Draritix.Cloud.Shared.Models;
using Draritix.Data;
using Draritix.Data.Core;
using Draritix.Data.Providers;
using Draritix.UniversalSQL.Server.DataModel;
using Draritix.UniversalSQL.Server.Models.Configuration;
using Draritix.Web.Core;
using Microsoft.Data.Tools.TdsLib;
using Microsoft.Data.Tools.TdsLib.Messages;
using Microsoft.Data.Tools.TdsLib.Tokens;
using Microsoft.Data.Tools.TdsLib.Tokens.ColMetadata;
using Microsoft.Data.Tools.TdsLib.Tokens.EnvChange;

namespace Draritix.UniversalSQL.Server.Integration
{
    public abstract partial class TdsServerHelper : ITdsServerHelper
    {
        /// <summary>
        /// Gets the <see cref="TdsDataContext">TDS data context</see> for the specified credentials.
        /// </summary>
        /// <param name="databaseName">The database to connect to.</param>
        /// <param name="languageCode">The language to use.</param>
        /// <param name="usernameProvided">The username provided.</param>
        /// <param name="serverHostName">The server host name.</param>
        /// <param name="databaseServerName">The database server name.</param>
        /// <returns>A newly created data context or an exception in case of login problems.</returns>
        public async Task<TdsDataContext> GetNewDataContext(
            GlobalState     owner
        ,   ExecutionOptions executionOptions
        ,   string          databaseServerName
        ,   string          serverHostName
        ,   string          usernameProvided
        ,   string          languageCode
        ,   string          databaseName
        )
        {
            // The configuration is read once here; its node name, shared-environment flag and
            // cloud-mode flag are all used further down.
            ServerConfig serverConfig = StaticContext.Config;

            // Taken before any work so that both the successful and the failed logon registration
            // measure the whole login, including time spent in GetDatabase and Open.
            DateTime start = DateTime.UtcNow;

            // Both variables are declared outside the try block so the catch can test them: they
            // decide whether a failed attempt is registered and whether connections need closing.
            ConnectionManager connectionManager = null;
            DatabaseConnectionInfo databaseConnectionInfo = null;
            try
            {
                DraritixTrace.WriteLine(
                            owner
                         ,  executionOptions
                            , $"Open database connection to '{databaseServerName}' on '{serverHostName}' as '{usernameProvided}' in language '{languageCode}'."
                            , "itgentsr050"
                            , LoggingLevel.Debug
                            , tags: LoggingTags.UniversalSqlServerTags
                            );

                // A fresh DataContext is created per login, so nothing is shared with other
                // sessions until it is wrapped at the end.
                DataContext dataContext = new(owner, executionOptions, null);

                // Error handling is initialized with the RegisterExceptionMessage callback and the
                // node name before the connection manager is used, so errors from the following
                // steps are routed through it.
                dataContext.Error.Initialize(owner, executionOptions, RegisterExceptionMessage, null, null, null, serverConfig.NodeName);

                // Assigned to the outer variable right away so that any later failure still closes
                // this manager in the catch block.
                connectionManager = dataContext.GetConnectionManager(owner, executionOptions);

                // The trace above logged the original value, but if a failure occurs after this
                // point the catch block records the substituted "en" instead.
                if (String.IsNullOrEmpty(languageCode))
                {
                    // No language given then use 'en'.
                    //
                    languageCode = "en";
                }

                // The mapper must be set before metadata is used; GetColumns relies on this same
                // ObjectNameMapper to map client names back to Draritix names.
                connectionManager.SetObjectNameMapper(owner, executionOptions, "Draritix UniversalSQL Server", "itgentsr107", ObjectNameMapper);

                // GetDatabase returns a tuple: the database, its credentials, the connection info
                // (possibly null), and in Item4 the startup SQL per provider.
                var databaseInfo =
                    await GetDatabase(
                                    owner
                                    , executionOptions
                                    , connectionManager
                                      , serverHostName
                                      , databaseServerName
                                      , databaseName
                                      )
                    .ConfigureAwait(false);

                SerializableDatabase       database    = databaseInfo.Item1;
                CredentialsContainer       credentials = databaseInfo.Item2;
                DatabaseConnectionInfo cloudInfo = databaseInfo.Item3;
                
                // If GetDatabase throws, this stays null and the catch block skips registering a
                // failed logon attempt.
                databaseConnectionInfo = cloudInfo;

                // The resolved database is wrapped in a new group with a fresh Guid as its only
                // member, and the optional arguments are left null.
                var databaseGroup = new SerializableDatabaseGroup(
                                                                  owner
                                                      , executionOptions
                                                 , Guid.NewGuid()
                                                 , "Draritix UniversalSQL Server"
                                                                  , 10
                                                  , null
                                                  , null
                                                  , null
                                                  , null
                                                  , null
                                                  , new ObservableCollection<SerializableDatabase>
                                                        {
                                                            database
                                                        }
                                                                 );
                // Clearing before adding leaves the connection manager with exactly this one
                // group, so only the resolved database is reachable from this context.
                connectionManager.DefinedDatabases.DatabaseGroups.Clear();
                connectionManager.DefinedDatabases.DatabaseGroups.Add(databaseGroup);

                // The step scopes provider registration; it is ended in the finally block below
                // even when registration throws, and the exception then reaches the outer catch.
                var sqlExecutionStep = new SqlExecutionStep(owner, executionOptions, "Root", "Providers");

                try
                {
                    // Extra provider instantiations from GetAdditionalProviders are registered
                    // together with the built-in ones, honouring the shared-environment flag.
                    var additionalProviderInstantiatios = GetAdditionalProviders(owner, executionOptions);
                    Draritix.Data.Core.Providers.Providers.Register(owner, executionOptions, sqlExecutionStep, connectionManager, isSharedEnvironment: serverConfig.IsSharedEnvironment, additionalProviderInstantiatios);
                }
                finally
                {
                        sqlExecutionStep.End(owner, executionOptions, null, null, null, null, null, null);
                }

                // The full name is set after providers are registered and before Open.
                connectionManager.
                    SetDatabaseFullName(owner, executionOptions, database.FullName);

                // Configure preemptive data load.
                //
                if (databaseConnectionInfo != null)
                {
                    // Precedence: the connection info's PreemptiveLoading setting wins; without
                    // connection info, cloud mode forces loading off; otherwise the engine's
                    // setting is left unchanged.
                    connectionManager.SqlEngine.PreemptiveLoadSettings.Enabled = databaseConnectionInfo.PreemptiveLoading;
                }
                else if (serverConfig.IsCloudMode)
                {
                    connectionManager.SqlEngine.PreemptiveLoadSettings.Enabled = false;
                }

                // Opens with the credentials from GetDatabase; wasAlreadyConnected is not read
                // afterwards.
                connectionManager.
                    Open
                    (owner
                    , executionOptions
                    , credentials
                      , false
                      , out bool wasAlreadyConnected
                      );

                // Without connection info or a license, the null-conditional chain passes null as
                // the billing id.
                connectionManager.
                    SetBillingId
                    (
                      owner
                    , executionOptions
                     , databaseConnectionInfo?.License?.BillingId
                     );

                connectionManager.
                    SetBillingReference
                    (
                     owner
                    , executionOptions
                     , executionOptions.BillingReference
                     );

                // AfterLogin maps provider names to combined attribute settings; each active
                // provider with an entry has its settings parsed and applied in preference order,
                // marked with the LogOn origin.
                DatabasesConfig config = StaticContext.Config.Databases;
                if (config.AfterLogin != null)
                {
                    foreach (var provider in connectionManager.GetActiveDataProvidersSortedByPreference(owner, executionOptions))
                    {
                        if(config.AfterLogin.TryGetValue(provider.Name, out var attributeSettingsCombined))
                        {
                            var atts = ConnectionString.GetConnectionAttributes(owner, executionOptions,provider.Name, provider.DataContainerId, attributeSettingsCombined, nameof(GetNewDataContext));
                            // A null result from parsing means nothing is applied for that
                            // provider.
                            if (atts != null)
                            {
                                foreach (var attribute in atts)
                                {
                                    provider.ProviderAttributes.SetOneSetting(owner, executionOptions,null,connectionManager,    attribute.Name, attribute.GetValue(), ProviderAttributeNewValueOrigin.LogOn, true);
                                }
                            }
                        }
                    }
                }

                // Item4 is a sequence of (provider name, SQL) pairs; pairs with null or empty SQL
                // are skipped, and the rest run in sequence order.
                var startupSql = databaseInfo.Item4;
                if (startupSql != null)
                {
                    foreach (var startupCombi in startupSql)
                    {
                        var providerName = startupCombi.Item1;
                        var startupSqlOfProvider = startupCombi.Item2;
                        if(!String.IsNullOrEmpty(startupSqlOfProvider))
                        {
                            // Only the first part of the SQL, cut to 256 characters with an
                            // ellipsis, goes into the trace.
                            DraritixTrace.WriteLine(
                                owner
                             ,  executionOptions
                                , $"Execute {providerName} startup SQL."
                                , "itgentsr154"
                                , LoggingLevel.Debug
                                , null
                                , databaseServerName
                                , null
                                , null
                                , null
                                , null
                                , null
                                , null
                                , null
                                , null
                                , startupSqlOfProvider.CutOutWithEllipsis(256)
                                );

                            // The startup SQL runs as passthrough on the opened connection; its
                            // result is used only for the row count logged below.
                            var sqlActionTable =
                                connectionManager.
                                    PassthroughSqlActionTable
                                    (
                                     owner
                                    , executionOptions
                                     , startupSqlOfProvider
                                     , null
                                     , null
                                     , null
                                     );

                            // If the result or its Data is null, the count is null and the
                            // formatted message shows an empty count.
                            DraritixTrace.WriteLine(
                                owner
                             ,  executionOptions
                                , $"Execution of {providerName} startup SQL returned {sqlActionTable?.Data?.Count:N0} rows."
                                , "itgentsr155"
                                , LoggingLevel.Debug
                                , null
                                , databaseServerName
                                , null
                                , sqlActionTable?.Data?.Count
                                );

                            // Partition information is logged after each provider's startup SQL.
                            AspNetCoreHelper.LogPartitionInformation(owner, executionOptions, connectionManager, databaseServerName);
                        }
                    }
                }

                // The successful attempt is registered with a null exception; if this call throws,
                // control goes to the catch block like any earlier failure.
                await RegisterLogOnAttempt(owner, executionOptions, connectionManager, databaseConnectionInfo, null, start).ConfigureAwait(false);

                // The Uid is null when no connection info was returned.
                var dataContext2 = new TdsDataContext(dataContext, databaseConnectionInfo?.Uid);

                // Status changes and DBMS output of the connection manager are forwarded to the
                // TDS context so they can reach the client.
                connectionManager.StatusChange += dataContext2.HandleInformationMessage;
                connectionManager.DbmsOutputWritten += dataContext2.HandleDbmsOutputWritten;

                return dataContext2;
            }
            catch (Exception e)
            {
                // Add context information for diagnostic purposes.
                //
                e.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-tds-getdc-server-host-name", serverHostName, false);
                // The same keys are used for every failure, prefixed so they can be told apart
                // from other entries in the exception's Data.
                e.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-tds-getdc-database-server-name", databaseServerName, false);
                e.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-tds-getdc-username", usernameProvided, false);
                e.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-tds-getdc-language-code", languageCode, false);

                // A failed attempt is registered only when the failure happened after GetDatabase
                // returned connection info, since both the manager and the info are needed.
                if (connectionManager != null && databaseConnectionInfo != null)
                {
                    await RegisterLogOnAttempt(owner, executionOptions, connectionManager, databaseConnectionInfo, e, start).ConfigureAwait(false);
                }

                // Cleanup in case of errors.
                //
                if (connectionManager != null)
                {
                    // Closing is wrapped so that a close failure is only logged as a warning and
                    // does not replace the original exception.
                    try
                    {
                        connectionManager.Close(owner, executionOptions, true, false);
                    }
                    catch (Exception ce)
                    {
                        DraritixTrace.WriteLine(
                                    owner
                                   , executionOptions
                                    , $"Could not close the connections of the data context for '{databaseServerName}' that failed to open: {ce}"
                                 , "itgentsr241"
                                    , LoggingLevel.Warning
                                    );
                    }
                }

                if (e is Exception ex)
                {
                    // Rethrows the caught exception with its original stack trace preserved,
                    // carrying the Data entries added above.
                    ExceptionDispatchInfo.Capture(ex).Throw();
                }

                throw;
            }
        }

        /// <summary>
        /// Maps the Data container data from the server to the object model.
        /// </summary>
        /// <param name="databaseName">The database name.</param>
        /// <param name="owner">The global state.</param>
        /// <param name="executionOptions">The execution options.</param>
        /// <param name="sqlExecutionStep">The SQL execution step to use.</param>
        /// <param name="schemaName">The schema name.</param>
        /// <param name="tableName">The table name.</param>
        /// <returns>Asynchronous stream of columns.</returns>
        public async IAsyncEnumerable<TdsServerColumn> GetColumns(
            string          databaseName
        ,   GlobalState      owner
        ,   ExecutionOptions executionOptions
        ,   SqlExecutionStep sqlExecutionStep
        ,   string           schemaName
        ,   string           tableName
       )
        {
            // Reverses the client-facing schema and table names into Draritix alias, schema and
            // table through the same mapper installed at login.
            var matchesDraritix = ObjectNameMapper.
                GetDraritixObjectNameFromMappedObjectName(owner, executionOptions, sqlExecutionStep, null, schemaName, tableName, null);

            string aliasDraritix    = matchesDraritix.Item1;
            string schemaDraritix   = matchesDraritix.Item2;
            string tableDraritix    = matchesDraritix.Item3;

            // An empty table name means the mapper found no match, so the request fails instead of
            // returning an empty column list.
            if (String.IsNullOrEmpty(tableDraritix))
            {
                // We do not know how to map this Draritix like name back into table and schema name.
                //
                throw new DraritixSystemException(owner, executionOptions, "itgentsr041", "Could not map table name.");
            }

            // The TDS version of this connection is passed to GetColumnDataInfoFromField, which
            // converts each field's type for that version.
            TdsVersion version = ServerConnectionStatistics.GetTdsVersion(owner, executionOptions);

            // Uses the session's existing data context rather than creating a new one.
            DataContext dataContext = (await GetDataContext(owner, executionOptions, sqlExecutionStep).ConfigureAwait(false)).DataContext;
            var connectionManager = dataContext.GetConnectionManager(owner, executionOptions);

            // When databaseName is the alias of an active provider, only that container's metadata
            // is loaded, wrapped in a DatabaseMetadata keyed by databaseName; otherwise the
            // metadata of the whole database is fetched.
            IDataProvider activeDataProviderByDataContainerAlias = connectionManager.GetActiveDataProviderByDataContainerAlias(owner, executionOptions, databaseName);
            // The ordinal runs across all matching containers and counts only yielded columns; for
            // fields A, B, C where B cannot be converted, A gets 0 and C gets 1.
            int ordinal = 0;

            DatabaseMetadata databaseMetadata;
            if (activeDataProviderByDataContainerAlias != null)
            {
                databaseMetadata = new DatabaseMetadata { [databaseName] = activeDataProviderByDataContainerAlias.GetDataContainerMetadata(owner, executionOptions, sqlExecutionStep) };
            }
            else
            {
                databaseMetadata = connectionManager.GetDatabaseMetadata(owner, executionOptions);
            }

            if(databaseMetadata != null)
            {
                // Only containers whose TdsDatabaseName equals the requested name exactly are
                // searched, using ordinal string equality.
                var dataContainerMetadatas = databaseMetadata.Values.Where(v => v.TdsDatabaseName == databaseName);
                foreach (var dataContainerMetadata in dataContainerMetadatas)
                {
                    ObjectDefinition objectDefinition = dataContainerMetadata.GetObjectDefinitionByName
                        (owner, executionOptions, sqlExecutionStep, aliasDraritix, schemaDraritix, tableDraritix);

                    // Containers that do not contain the object are skipped, so a table found in
                    // none of them yields no columns.
                    if(objectDefinition == null)
                    {
                        continue;
                    }

                    // Only the exact lowercase value "view" marks a view; the flag goes into the
                    // column URN.
                    bool isView = objectDefinition.TableType == "view";
                    var databaseColumns = objectDefinition.GetFields(owner, executionOptions, sqlExecutionStep);

                    foreach (DatabaseColumn importedColumn in databaseColumns)
                    {
                        ColumnDataInfo columnInfo = GetColumnDataInfoFromField(owner, executionOptions, version, importedColumn, false);

                        // A null column info means the field's type cannot be represented, and the
                        // column is left out without taking an ordinal.
                        if (columnInfo == null)
                        {
                            continue;
                        }

                        // The URN uses the client's names for schema and table rather than the
                        // Draritix names, plus the server host name; the position is shifted by
                        // one, so a Position of 0 becomes 1.
                        yield return 
                                new TdsServerColumn(
                                                    owner
                                                    , executionOptions
                                                    , TdsServerColumn.GetUrn(
                                                                                            owner
                                                                                            , executionOptions
                                                                                            , ServerHostName
                                                                                            , databaseName
                                                                                            , schemaName
                                                                                            , tableName
                                                                                            , importedColumn.Name
                                                                                            , isView
                                                                            )
                                                    , ordinal++
                                                    , columnInfo
                                                    , importedColumn.Position + 1);
                    }
                }
            }
        }
    }
}
