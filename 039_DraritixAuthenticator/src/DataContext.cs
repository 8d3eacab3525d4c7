/*
 * Sets up the application's data context and supplies its logging procedure. The context is built
 * with its action procedures, default translations, and rule and module collections that declare
 * no members. GetCurrent hands the base class a factory that creates a DataContext chained to the
 * previous context. ActionProcedures maps a logging level to an action name, packs the message and
 * its context into 42 numbered parameters, and runs that action. It returns whether any row was
 * written. The LOB, profile-option and default-profile-option lookups always throw.
 */
using Draritix.Basics;
using Draritix.Data;
using System;
using System.Collections.Generic;
using System.Net;

namespace Draritix.Authenticator
{
    internal class DataContext : DataContextBase
    {
        internal DataContext(GlobalState owner, ExecutionOptions executionOptions, DataContextBase? previous)
            : base(owner, executionOptions, new ActionProcedures(), new DefaultTranslations(), new Rules(), new Modules(), previous)
        {
        }

        public static DataContext GetCurrent(GlobalState owner, ExecutionOptions executionOptions)
        {
            // The factory receives the previous context c so the new context chains to it;
            // GetDataContext decides whether to call it.
            return GetDataContext(owner, executionOptions, c => new DataContext(owner, executionOptions, c));
        }

        public override string SystemName => "Draritix";
        public override string Version => "$Id: DataContext.cs 15361 2016-06-27 23:24:05Z devuser $";
    }

    public class ActionProcedures : ActionProceduresBase
    {
        /// <summary>
        /// Writes one log message through a database action. The numbered parameter order does not
        /// follow this method's argument order: dataContainerId is 2 and lastNK is 11, so the
        /// sequence of Add calls below is what the action receives.
        /// </summary>
        public override bool InsertInLogging(GlobalState owner, ExecutionOptions executionOptions, LoggingLevel level, string line, string? applUser = null,
            string? messageCode = null, string? guiContext = null, string? guiOsUser = null, string? guiMachine = null, string? guiModule = null,
            string? guiAction = null, string? sqlStatement = null, string? parameters = null, string? refTable = null,
            string? refKey = null,
            DateTime? timeUtc = null, string? stack = null, IPAddress? guiIPAddress = null, IPAddress? guiIPAddressExternal = null,
            string? windowTitle = null, string? partition = null, bool? shownToUser = null, string? lastNK = null,
            string? dataContainerId = null, string? billingId = null, string? billingPoolIdentityId = null, string? billingReference = null, string? poolIdentity = null,
            bool? applicationManaged = null,
            string? userMessage = null, string? providerName = null, string? draretro = null, string? licenseCode = null, string? licenseKeyIdentifier = null,
            IPAddress? ipAddressExternalSender = null, ushort? ipPortExternalSender = null, string? sessionId = null,
            string? iuid = null, Guid messageUid = default, string? guiModuleName = null, string? guiModuleVersion = null, string? clientId = null,
            Guid? partyUid = null, string? requestId = null, int? managedThreadId = null, int? taskId = null)
        {
            // Declared outside the try so the catch can attach the chosen action name to the
            // exception; it is still null if the failure happens before the switch assigns it.
            string? loggingAction = null;
            // Capacity 42 matches the count of parameters added below.
            ParameterList par = new ParameterList(42);

            try
            {
                // Each listed level picks its own action name, and any value not listed falls to
                // LogError.
                switch (level)
                {
                    case LoggingLevel.Debug:
                        loggingAction = "LogDebug";
                        break;

                    case LoggingLevel.Info:
                        loggingAction = "LogInformation";
                        break;

                    case LoggingLevel.Warning:
                        loggingAction = "LogWarning";
                        break;

                    case LoggingLevel.Audit:
                        loggingAction = "LogAudit";
                        break;

                    case LoggingLevel.License:
                        loggingAction = "LogLicense";
                        break;

                    case LoggingLevel.Failure:
                        loggingAction = "LogFailure";
                        break;

                    case LoggingLevel.Unknown:
                        loggingAction = "LogUnknown";
                        break;

                    default:
                        loggingAction = "LogError";
                        break;
                }

                // Each parameter is named by its position as a string, and the second argument
                // names its value type: string, datetime, boolean, guid or int32. Null values are
                // still added, so all 42 positions are always present.
                par.Add(owner, executionOptions, new Parameter(owner, executionOptions, "1", "string", line));
                par.Add(owner, executionOptions, new Parameter(owner, executionOptions, "2", "string", dataContainerId));
                par.Add(owner, executionOptions, new Parameter(owner, executionOptions, "3", "string", applUser));
                par.Add(owner, executionOptions, new Parameter(owner, executionOptions, "4", "string", messageCode));
                par.Add(owner, executionOptions, new Parameter(owner, executionOptions, "5", "string", guiContext));
                par.Add(owner, executionOptions, new Parameter(owner, executionOptions, "6", "string", guiOsUser));
                par.Add(owner, executionOptions, new Parameter(owner, executionOptions, "7", "string", guiMachine));
                par.Add(owner, executionOptions, new Parameter(owner, executionOptions, "8", "string", guiModule));
                par.Add(owner, executionOptions, new Parameter(owner, executionOptions, "9", "string", guiAction));
                par.Add(owner, executionOptions, new Parameter(owner, executionOptions, "10", "string", sqlStatement));
                par.Add(owner, executionOptions, new Parameter(owner, executionOptions, "11", "string", lastNK));
                par.Add(owner, executionOptions, new Parameter(owner, executionOptions, "12", "string", refTable));
                par.Add(owner, executionOptions, new Parameter(owner, executionOptions, "13", "string", refKey));
                par.Add(owner, executionOptions, new Parameter(owner, executionOptions, "14", "datetime", timeUtc));
                par.Add(owner, executionOptions, new Parameter(owner, executionOptions, "15", "string", stack));
                par.Add(owner, executionOptions, new Parameter(owner, executionOptions, "16", "string", parameters));
                // Addresses are converted with GetDatabaseString, and a null address stays null
                // through the null-conditional call.
                par.Add(owner, executionOptions, new Parameter(owner, executionOptions, "17", "string", guiIPAddress?.GetDatabaseString()));
                par.Add(owner, executionOptions, new Parameter(owner, executionOptions, "18", "string", guiIPAddressExternal?.GetDatabaseString()));
                par.Add(owner, executionOptions, new Parameter(owner, executionOptions, "19", "string", windowTitle));
                par.Add(owner, executionOptions, new Parameter(owner, executionOptions, "20", "string", partition));
                par.Add(owner, executionOptions, new Parameter(owner, executionOptions, "21", "boolean", shownToUser));
                par.Add(owner, executionOptions, new Parameter(owner, executionOptions, "22", "boolean", applicationManaged));
                par.Add(owner, executionOptions, new Parameter(owner, executionOptions, "23", "string", userMessage));
                par.Add(owner, executionOptions, new Parameter(owner, executionOptions, "24", "string", providerName));
                par.Add(owner, executionOptions, new Parameter(owner, executionOptions, "25", "string", draretro));
                par.Add(owner, executionOptions, new Parameter(owner, executionOptions, "26", "string", licenseCode));
                par.Add(owner, executionOptions, new Parameter(owner, executionOptions, "27", "string", licenseKeyIdentifier));
                par.Add(owner, executionOptions, new Parameter(owner, executionOptions, "28", "string", ipAddressExternalSender?.GetDatabaseString()));
                par.Add(owner, executionOptions, new Parameter(owner, executionOptions, "29", "string", sessionId));
                par.Add(owner, executionOptions, new Parameter(owner, executionOptions, "30", "string", iuid));
                par.Add(owner, executionOptions, new Parameter(owner, executionOptions, "31", "string", billingId));
                par.Add(owner, executionOptions, new Parameter(owner, executionOptions, "32", "string", billingReference));
                par.Add(owner, executionOptions, new Parameter(owner, executionOptions, "33", "string", poolIdentity));
                // messageUid is not nullable, so unlike partyUid it always carries a Guid value.
                par.Add(owner, executionOptions, new Parameter(owner, executionOptions, "34", "guid", messageUid));
                par.Add(owner, executionOptions, new Parameter(owner, executionOptions, "35", "string", guiModuleName));
                par.Add(owner, executionOptions, new Parameter(owner, executionOptions, "36", "string", guiModuleVersion));
                par.Add(owner, executionOptions, new Parameter(owner, executionOptions, "37", "string", clientId));
                par.Add(owner, executionOptions, new Parameter(owner, executionOptions, "38", "guid", partyUid));
                par.Add(owner, executionOptions, new Parameter(owner, executionOptions, "39", "string", requestId));
                par.Add(owner, executionOptions, new Parameter(owner, executionOptions, "40", "string", billingPoolIdentityId));
                par.Add(owner, executionOptions, new Parameter(owner, executionOptions, "41", "int32", managedThreadId));
                par.Add(owner, executionOptions, new Parameter(owner, executionOptions, "42", "int32", taskId));

                // Runs the level's action against fenladex_logging, and the returned row count
                // decides the result.
                long rows = ExecuteAction(owner, executionOptions, loggingAction, "fenladex_logging", par);

                // Zero or negative rows is not treated as an exception; a warning is traced and
                // the method returns false.
                if (rows <= 0)
                {
                    DraritixTrace.WriteLine(owner, executionOptions, "Message not registered through UnitTest provider.",
                        "itgendct001", null, null, null, null, LoggingLevel.Warning);
                }

                return rows > 0;
            }
            catch (Exception e)
            {
                // On any failure the action name, the log text and the rendered parameter list are
                // attached to the exception's Data. The bare throw then rethrows it with its stack
                // trace intact.
                e.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-producer-log-action", loggingAction);
                e.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-producer-log-text", line);
                e.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-producer-log-parameters", par.ToString());

                throw;
            }
        }

        /// <summary>
        /// Always throws a DraritixSystemException with "Not available."; the catch rethrows it
        /// unchanged, so callers get an exception rather than an empty array.
        /// </summary>
        public override byte[] GetLobFromUrl(GlobalState owner, ExecutionOptions executionOptions, string url)
        {
            try
            {
                throw new DraritixSystemException(owner, executionOptions, "itgendct002", "Not available.");
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// Like GetLobFromUrl, always throws rather than returning null.
        /// </summary>
        public override object? GetProfileOption(GlobalState owner, ExecutionOptions executionOptions, string profileOption)
        {
            try
            {
                throw new DraritixSystemException(owner, executionOptions, "itgendct003", "Not available.");
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// Always throws instead of returning an empty dictionary, so callers cannot treat the
        /// result as "no options".
        /// </summary>
        public override Dictionary<string, object?> GetDefaultProfileOptions(GlobalState owner, ExecutionOptions executionOptions)
        {
            try
            {
                throw new DraritixSystemException(owner, executionOptions, "itgendct009", "Not available.");
            }
            catch (Exception)
            {
                throw;
            }
        }
    }

    /// <summary>
    /// Passed as fresh instances to the base constructor by DataContext.
    /// </summary>
    public class Rules : IRuleCollection
    {
    }

    public class Modules : IModuleCollection
    {
    }
}
