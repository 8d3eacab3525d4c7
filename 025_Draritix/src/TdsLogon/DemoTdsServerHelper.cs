/*
 * Specializes the TDS server helper for demo mode (passing ServerModes.Demo to the base) so that
 * logons and database lookups need no real backing store. Logon is checked against one user name
 * and password pair read from StaticContext.Config.Demo, and every session then reports that
 * configured user name. Database lookup returns a freshly built dummy database with one read-only
 * container and no credentials or connection info. Pooling is switched off, and two OAuth provider
 * types are registered under fixed keys. Each method that reads the demo settings first rejects a
 * missing configuration and then runs its PreflightCheck before reading any values.
 */
using Draritix.Basics;
using Draritix.Cloud.Shared.Models;
using Draritix.Data;
using Draritix.UniversalSQL.Server;
using Draritix.UniversalSQL.Server.Integration;
using Draritix.UniversalSQL.Server.Statistics;
using IObjectNameMapper = Draritix.Data.IObjectNameMapper;

namespace TdsLogon
{
    /// <summary>
    /// Helper class for TDS server.
    /// </summary>
    internal class DemoTdsServerHelper : TdsServerHelper
    {
        /// <summary>
        /// Creates a new instance.
        /// </summary>
        public DemoTdsServerHelper(GlobalState         owner, 
                                   ExecutionOptions    executionOptions, 
                                   string              computerName,
                                   string              databaseServerName,
                                   ServerConnectionStatistics serverConnectionStatistics,
                                   IObjectNameMapper   objectNameMapper) 
        : base(owner, executionOptions, computerName, databaseServerName, serverConnectionStatistics, objectNameMapper, ServerModes.Demo)
        {
        }

        /// <summary>
        /// Validates the user.
        /// </summary>
        protected override Task<bool> ValidateUser(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, string serverHostName, string databaseServerName, string usernameProvided, string passwordProvided, string languageCode)
        {
            // The demo settings are read from the static configuration on each call rather than
            // held in a field of this helper.
            var demoConfigModel = StaticContext.Config.Demo;

            if (demoConfigModel == null)
            {
                throw new DraritixSystemException(owner, executionOptions, "itgentsr098", "Demo mode is not configured.");
            }

            // Runs before the credentials are read, so a failing preflight check stops validation
            // before any comparison is made.
            demoConfigModel.PreflightCheck(owner, executionOptions);
            
            // String equality is ordinal and case-sensitive, so "Demo" against a configured "demo"
            // gives false; both the name and the password must match for the logon to be valid.
            var valid = usernameProvided == demoConfigModel.DemoUserName
                     && passwordProvided == demoConfigModel.DemoUserPassword;
            
            // Traces the overall result and each match separately at Debug level, so a failed
            // logon shows whether the name or the password was rejected.
            DraritixTrace.WriteLine(owner, executionOptions,
                                     $"Valid demo user: {valid}, user name provided '{usernameProvided}' matches: {usernameProvided == demoConfigModel.DemoUserName}, password matches: {passwordProvided == demoConfigModel.DemoUserPassword}.", 
                                     "itgentsr105",
                                     loggingLevel: LoggingLevel.Debug, 
                                     tags: LoggingTags.UniversalSqlServerTags);
            
            // No asynchronous work happens here, so the result is returned as an already completed
            // task.
            return Task.FromResult(valid);
        }
        
        /// <inheritdoc />
        protected override Task SetUserPropertiesOnExecutionOptions(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep)
        {
            // Demo mode adds no per-user properties to the execution options.
            return Task.CompletedTask;
        }
        
        /// <summary>
        /// Returns the actual user name to use.
        /// </summary>
        public override string GetUserName(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, bool throwIfNotAuthenticated)
        {
            var demoConfigModel = StaticContext.Config.Demo;

            if (demoConfigModel == null)
            {
                throw new DraritixSystemException(owner, executionOptions, "itgentsr151", "Demo mode is not configured.");
            }
            
            demoConfigModel.PreflightCheck(owner, executionOptions);
            
            // Every caller gets the configured demo name whatever was typed at logon;
            // throwIfNotAuthenticated is not consulted.
            return demoConfigModel.DemoUserName;
        }

        /// <summary>
        /// Returns the pool's identity, <c>null</c> to disable pooling.
        /// </summary>
        public override string? GetPoolIdentityId(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, bool throwIfNotAuthenticated)
        {
            // Returning null disables connection pooling for demo sessions, as the summary above
            // states.
            return null;
        }

        /// <summary>
        /// Returns the selected database.
        /// </summary>
        protected override Task<(SerializableDatabase, CredentialsContainer, DatabaseConnectionInfo, (string, string)[])> GetDatabase(GlobalState owner, ExecutionOptions executionOptions, IProviderManager manager, string serverHostName, string databaseServerName, string databaseName)
        {
            DraritixTrace.WriteLine(owner, executionOptions,
                                     $"Use dummy database since configured in demo mode.", 
                                     "itgentsr051",
                                     loggingLevel: LoggingLevel.Debug, 
                                     tags: LoggingTags.UniversalSqlServerTags);

            // A new Guid is created on every call, so two lookups never share an identifier; the
            // name is built from the arguments, for example "db1" on "hostA" gives "Demo dummy
            // database db1 on hostA", and databaseName is not used. The credentials, connection
            // info and name/value array are null, and the casts fix the tuple's element types.
            return Task.FromResult(
                (
                    new SerializableDatabase(owner, executionOptions, Guid.NewGuid(), "Demo dummy database " + databaseServerName + " on " + serverHostName, null, null, 1,
                                             AuthenticationMode.Default, 
                                             AuthenticationMode.Default,
                                             null,
                                             false,
                                             new List<DataContainer>
                                             {
                                                 new SerializableDataContainer(owner, executionOptions, 1, "Dummy", null, true, true, "dmy", null, Editability.ReadOnly, Editability.ReadOnly, null, null, null, null)
                                             },
                                             null,
                                             null,
                                             null,
                                             null,
                                             null, false, null, null, null), (CredentialsContainer)null, (DatabaseConnectionInfo)null, ((string name, string value)[])null)
                );
        }

        /// <inheritdoc />
        protected override Dictionary<string, Type> GetAdditionalProviders(GlobalState owner, ExecutionOptions executionOptions)
        {
            // A new dictionary is built on every call, mapping each provider key to the provider
            // type it names.
            return new Dictionary<string, Type>
            {
                { "OAuthHeadless", typeof(Draritix.Data.OAuth.OAuthBackgroundProvider) },
                { "DraritixOAuthCredentialsServer", typeof(Draritix.Data.Providers.OAuth.DraritixOAuthCredentialsServerProvider) }
            };
        }
    }
}
