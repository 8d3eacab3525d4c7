/*
 * Handles TDS logons in local mode. ValidateUser matches the supplied user name and password
 * against the users in the local configuration and remembers the match, which GetUserName later
 * reads. Database lookups go through ActivePublished, which searches
 * StaticContext.definedDatabases by server name, then by database name, and otherwise falls back
 * to the first published database for clients that name none or master.
 * ResolveDatabaseNameForLogon uses that lookup first; if it fails, it searches the databases the
 * helper lists under a published database before refusing the logon. GetDatabase repeats the
 * lookup to return the published database itself, without credentials or connection info.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

using TdsLogon;

using Draritix.Basics;
using Draritix.Cloud.Shared;
using Draritix.Cloud.Shared.Models;
using Draritix.Data;
using Draritix.UniversalSQL.Server;
using Draritix.UniversalSQL.Server.DataModel;
using Draritix.UniversalSQL.Server.Integration;
using Draritix.UniversalSQL.Server.Models.Configuration;
using Draritix.UniversalSQL.Server.Statistics;
using Draritix.Data.OAuth;
using Draritix.Data.Providers.OAuth;

namespace TdsLogon
{
    /// <summary>
    /// Logon handler that checks credentials against the local configuration's user list and
    /// resolves the target among the published databases in StaticContext.definedDatabases.
    /// </summary>
    internal class LocalTdsServer: TdsServerHelper
    {
        /// <summary>
        /// Holds the result of the latest ValidateUser call on this instance and is overwritten
        /// with null after a failed attempt. GetUserName only sees a user once ValidateUser has
        /// run.
        /// </summary>
        private User? validatedUser;

        /// <summary>
        /// Everything is forwarded to the base helper, with ServerModes.Local as the fixed mode.
        /// </summary>
        public LocalTdsServer(GlobalState owner,
                             ExecutionOptions executionOptions,
                             string serverHostName,
                             string databaseServerName,
                             ServerConnectionStatistics connectionStatistics,
                             IObjectNameMapper objectNameMapper) : base(owner,
                                                                                        executionOptions,
                                                                                        serverHostName,
                                                                                        databaseServerName,
                                                                                        connectionStatistics,
                                                                                        objectNameMapper,
                                                                                        ServerModes.Local)
        {
        }

        protected override Task<bool> ValidateUser(GlobalState owner,
                                                   ExecutionOptions executionOptions,
                                                   SqlExecutionStep sqlExecutionStep,
                                                   string serverHostName,
                                                   string databaseServerName,
                                                   string usernameProvided,
                                                   string passwordProvided,
                                                   string languageCode)
        {
            // A missing local section is a configuration error rather than a rejected logon, so
            // the client gets itgentsr237 instead of a plain refusal.
            LocalConfigModel? localConfiguration = StaticContext.Config.Local;

            if (localConfiguration == null)
            {
                throw new
                    DraritixSystemException(owner, executionOptions, "itgentsr237",
                                             "Demo mode is not configured.");
            }

            // Both fields are compared with ordinal, case-sensitive equality. A missing TdsUsers
            // section or list gives null and therefore a rejection. When entries repeat, the first
            // one matching both log-on code and password wins.
            User? user = localConfiguration.TdsUsers?.List?.Where(c => c.LogOnCode == usernameProvided &&
                                                                            c.Password == passwordProvided)
                                           .FirstOrDefault();
            validatedUser = user;

            bool accepted = user != null;

            // The trace records the user name, server and outcome, but not the password.
            DraritixTrace.WriteLine(owner, executionOptions,
                                     $"Valid non-demo user: {accepted}, when comparing user provided '{usernameProvided}' for database server '{databaseServerName}' on '{serverHostName}'.",
                                     "itgentsr106", LoggingLevel.Debug,
                                     tags: LoggingTags.UniversalSqlServerTags);

            return Task.FromResult(accepted);
        }

        protected override Task SetUserPropertiesOnExecutionOptions(GlobalState owner,
                                                                              ExecutionOptions executionOptions,
                                                                              SqlExecutionStep sqlExecutionStep)
        {
            // Nothing is copied onto the execution options in local mode.
            return Task.CompletedTask;
        }

        public override
            string
            GetUserName(GlobalState owner,
                        ExecutionOptions executionOptions,
                        SqlExecutionStep sqlExecutionStep,
                        bool throwIfNotAuthenticated)
        {
            User? user = this.validatedUser;

            // With throwIfNotAuthenticated set, a missing user raises itgentsr152 and a user with
            // an empty log-on code raises itgentsr153. Without it, a missing user gives null and
            // an empty log-on code is returned as is. The single & evaluates both sides, which
            // changes nothing here because neither side has side effects.
            if (user == null & throwIfNotAuthenticated)
            {
                throw new
                    DraritixSystemException(owner, executionOptions, "itgentsr152",
                                             "User not validated.");
            }

            if (string.IsNullOrEmpty(user?.LogOnCode) & throwIfNotAuthenticated)
            {
                throw new
                    DraritixSystemException(owner, executionOptions, "itgentsr153",
                                             "User not validated.");
            }

            if (user == null)
            {
                return
                    null;
            }

            return
                user.LogOnCode;
        }

        public override
            string?
            GetPoolIdentityId(GlobalState owner,
                              ExecutionOptions executionOptions,
                              SqlExecutionStep sqlExecutionStep,
                              bool throwIfNotAuthenticated)
        {
            // Local mode has no pool identity, so the result is null whatever
            // throwIfNotAuthenticated says.
            return
                null;
        }

        protected override Task<(SerializableDatabase,
                                CredentialsContainer,
                                DatabaseConnectionInfo,
                                (string, string)[])>
            GetDatabase(GlobalState owner,
                        ExecutionOptions executionOptions,
                        IProviderManager manager,
                        string serverHostName,
                        string databaseServerName,
                        string databaseName)
        {
            var published = StaticContext.definedDatabases;

            // These two checks give separate errors for an unset and an empty published list.
            // ActivePublished would return null in both cases.
            if (published == null)
            {
                throw new
                    ValidationException(owner, executionOptions, "itgentsr022",
                                        ((ITranslator)Draritix.Basics.Helpers.Translations).GetTranslation(owner,
                                         executionOptions, "{res:fenladex_uss_tsr022_msg}"));
            }

            if (!published.Any())
            {
                throw new
                    ValidationException(owner, executionOptions, "itgentsr023",
                                        ((ITranslator)Draritix.Basics.Helpers.Translations).GetTranslation(owner,
                                         executionOptions, "{res:fenladex_uss_tsr023_msg}"));
            }

            DraritixTrace.WriteLine(owner, executionOptions,
                                     $"Search for database with name '{databaseServerName}' or '{databaseName}' on server '{serverHostName}'.",
                                     "itgentsr052", LoggingLevel.Debug,
                                     tags: LoggingTags.UniversalSqlServerTags);

            (SerializableDatabase? database, string matched) =
                ActivePublished(databaseServerName, databaseName);

            // The message names only the server when no database name was given, and otherwise
            // names both.
            if (database == null)
            {
                throw
                    new
                        ValidationException(owner, executionOptions, "itgentsr021",
                                            StringifyFormat.FormatSafe(((ITranslator)Draritix.Basics.Helpers.Translations).GetTranslation(owner,
                                             executionOptions, "{res:fenladex_uss_tsr021_msg_par1}"),
                                                          string.IsNullOrEmpty(databaseName)
                                                              ? $"{databaseServerName}"
                                                              : $"{databaseServerName}' nor '{databaseName}"),
                                            null,
                                            null,
                                            databaseServerName);
            }

            DraritixTrace.WriteLine(owner, executionOptions,
                                     $"Found database on '{serverHostName}' by {matched}: full name is {database.Label}, ID {database.Id}.",
                                     "itgentsr053", LoggingLevel.Debug,
                                     tags: LoggingTags.UniversalSqlServerTags);

            // Only the published database is filled in; credentials, connection info and the name
            // pairs stay null in local mode.
            return Task.FromResult((database, (CredentialsContainer?)null, (DatabaseConnectionInfo?)null, (ValueTuple<string, string>[]?)null));
        }

        public override async Task<string> ResolveDatabaseNameForLogon(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, string serverHostName, string databaseServerName, string databaseName)
        {
            (SerializableDatabase? resolved, string matched) = ActivePublished(databaseServerName, databaseName);

            // No published database matched either name and no master fallback applied. The
            // requested name may still be a database listed inside a published database, which
            // ConfigurationDatabaseName searches.
            if (resolved == null)
            {
                string? config = await ConfigurationDatabaseName(owner, executionOptions, sqlExecutionStep, databaseServerName, databaseName)
                                     .ConfigureAwait(false);

                if (config != null)
                {
                    return config;
                }

                DraritixTrace.WriteLine(
                    owner, executionOptions,
                    $"No database is published under the server name '{databaseServerName}' or the database name '{databaseName}' on server '{serverHostName}', so the logon is refused.",
                    "itgentsr227", LoggingLevel.Warning,
                    tags: LoggingTags.UniversalSqlServerTags);

                // A null result means the logon is refused, as the warning states.
                return null;
            }

            DraritixTrace.WriteLine(
                owner, executionOptions,
                $"The logon lands in database '{resolved.Name}', matched on {matched}.",
                "itgentsr234", LoggingLevel.Debug,
                tags: LoggingTags.UniversalSqlServerTags);

            // An empty name is still returned, but it is not recorded as the user's requested
            // database.
            if (!string.IsNullOrEmpty(resolved.Name))
            {
                SetRequestedDatabaseNameOfUser(resolved.Name);
            }

            return resolved.Name;
        }

        private async Task<string?> ConfigurationDatabaseName(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep? sqlExecutionStep,
                                                              string databaseServerName, string? databaseName)
        {
            // The search runs only for a real database name other than master, and only when a
            // user context exists; every other case returns null.
            if (!string.IsNullOrEmpty(databaseName) &&
                !string.Equals(databaseName, "master", StringComparison.OrdinalIgnoreCase) &&
                UserContext != null)
            {
                (SerializableDatabase? resolvedByConfiguration, string _) = ActivePublished(databaseServerName, null);

                // With no database name passed, an unmatched server name falls back to the first
                // published database. So the result is empty only when nothing is published or the
                // match has no name.
                if (string.IsNullOrEmpty(resolvedByConfiguration?.Name))
                {
                    return null;
                }

                // The requested database is recorded before the enumeration below and stays
                // recorded even when no listed database matches.
                SetRequestedDatabaseNameOfUser(resolvedByConfiguration.Name);

                await foreach (TdsServerDatabase tdsServerDatabase in ((ITdsServerHelper)this).GetDatabases(owner, executionOptions, sqlExecutionStep)
                                                   .ConfigureAwait(false))
                {
                    // The match ignores case, but the listed spelling is returned: a request for
                    // 'orders' yields 'Orders' if that is how it is listed.
                    if (string.Equals(tdsServerDatabase.Name, databaseName,
                                      StringComparison.OrdinalIgnoreCase))
                    {
                        DraritixTrace.WriteLine(
                            owner, executionOptions,
                            $"The logon lands in database '{tdsServerDatabase.Name}' of published database '{resolvedByConfiguration.Name}'.",
                            "itgentsr238", LoggingLevel.Debug,
                            tags: LoggingTags.UniversalSqlServerTags);

                        return tdsServerDatabase.Name;
                    }
                }
            }

            return null;
        }

        // The published database matching the logon, and what it was matched on.
        private static (SerializableDatabase? Database, string Matched) ActivePublished(string databaseServerName,
            string? databaseName)
        {
            // Worked cases with published databases Alpha and Beta. Server 'beta' gives Beta by
            // server name. Server 'Gamma' with database 'alpha' gives Alpha by database name.
            // Server 'Gamma' with master or with no database gives Alpha as the first published.
            // Server 'Gamma' with 'Delta' gives null.
            if (StaticContext.definedDatabases == null || !StaticContext.definedDatabases.Any())
            {
                return (null, "nothing published");
            }

            // Several published databases with the same name collapse to the first, since only
            // FirstOrDefault is returned.
            List<SerializableDatabase> matches =
                StaticContext.definedDatabases.Where(e => string.Equals(e.Name, databaseServerName,
                                                         StringComparison.OrdinalIgnoreCase
                                             ))
                             .ToList();

            string matched = "server name";

            // master is never looked up by name, so a master logon with an unmatched server name
            // always goes on to the first-published fallback.
            if (matches.Count == 0 && !string.IsNullOrEmpty(databaseName) &&
                !string.Equals(databaseName, "master", StringComparison.OrdinalIgnoreCase))
            {
                matches =
                    StaticContext.definedDatabases.Where(e => string.Equals(e.Name, databaseName,
                                                             StringComparison.OrdinalIgnoreCase
                                                 ))
                                 .ToList();
                matched = "database name";
            }

            if (matches.Count == 0)
            {
                // A client which names no database (a master logon) lands in the first published database.
                if (string.IsNullOrEmpty(databaseName) ||
                    string.Equals(databaseName, "master", StringComparison.OrdinalIgnoreCase))
                {
                    matches = StaticContext.definedDatabases.Take(1)
                                           .ToList();
                    matched = "first published database, since the client named none";
                }
            }

            // When nothing matched, the label still names the last match tried, such as 'database
            // name'.
            return (matches.FirstOrDefault(), matched);
        }

        protected override Dictionary<string, Type> GetAdditionalProviders(GlobalState owner,
                                                                                     ExecutionOptions executionOptions)
        {
            // A new dictionary is built on each call, mapping two provider names to their types.
            return new Dictionary<string, Type>
                   {
                       { "OAuthHeadless", typeof(OAuthBackgroundProvider) },
                       { "DraritixOAuthCredentialsServer", typeof(DraritixOAuthCredentialsServerProvider) }
                   };
        }
    }
}
