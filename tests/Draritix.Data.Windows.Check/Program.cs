using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Draritix.Basics;
using Draritix.Data;
using Draritix.Data.Core;
using Draritix.Data.Windows.Providers.Ldap;
using Draritix.Data.Windows.Providers.Office;
using Draritix.Data.Windows.Providers.Office.Outlook;
using Draritix.Data.Windows.Providers.OracleManaged;
using Draritix.Data.Windows.Providers.Os;
using LastResortOnWindowsProvider = Draritix.Data.Windows.LastResortOnWindowsProvider;
using Outlook = Microsoft.Office.Interop.Outlook;

namespace Draritix.Data.Windows.Check
{
    /// <summary>
    /// Runs 030's Windows-side providers as a Windows program holds them: registered by 030's registration (which the
    /// Windows programs' utility calls) with a connection manager, then found by name through it. The Windows OS provider
    /// lists the files of a folder made here; the last-resort provider answers its scalar actions and gives the operating
    /// system's user; the Outlook provider lists the stores of the Outlook session made here in the Office stand-in, as
    /// the Outlook add-in hands it the host's application; the WMI provider's fetch reaches System.Management, which Mono
    /// does not serve; the LDAP provider's fetch stops at the licence check of a SELECT, and its log-on reaches
    /// System.DirectoryServices, which Mono does not serve; a display control types its field. Prints each check and "N passed, N failed".
    /// </summary>
    public static class Program
    {
        private static readonly GlobalState owner = GlobalState.ForMethod(nameof(Program));
        private static ExecutionOptions executionOptions;
        private static int passed;
        private static int failed;

        public static int Main()
        {
            string configurationFolder = Path.Combine(Path.GetTempPath(), "draritix-data-windows-check-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(configurationFolder);
            Environment.SetEnvironmentVariable(EnvironmentVariableNames.ENVIRONMENT_VARIABLE_CONFIGURATION_FOLDER, configurationFolder);

            try
            {
                executionOptions = ExecutionOptions.GetDefaultExecutionOptions(owner, null, null, true, nameof(Program));
                Draritix.Data.Core.DependencyInjection.Helpers.Register(owner, executionOptions);
                DependencyInjectionContainer.RegisterType<IEnvironmentHelper, EnvironmentHelper>(owner, executionOptions, nameof(Program));
                DependencyInjectionContainer.RegisterType<ITranslationsHelper, SharedTranslationsHelper>(owner, executionOptions, nameof(Program), () => new SharedTranslationsHelper(owner, executionOptions));
                Draritix.Data.Windows.DependencyInjection.Helpers.Register(owner, executionOptions);

                // The Outlook host's application, as the Outlook add-in hands it to 030 when it starts: a session with two
                // stores, made here in the Office stand-in.
                var application = new Outlook.Application("16.0.0.0");
                application.Session.ExchangeMailboxServerName = "mailbox@example.org";
                Outlook.Store personal = application.Session.AddStore("Personal", Path.Combine(configurationFolder, "personal.pst"));
                personal.GetRootFolder().AddFolder("Inbox", Outlook.OlDefaultFolders.olFolderInbox).Add(new Outlook.MailItem { Subject = "Welcome" });
                application.Session.AddStore("Archive", Path.Combine(configurationFolder, "archive.pst"));
                OfficeGlobals.Outlook.SetApplication(owner, executionOptions, application);

                // 030's registration, as the Windows programs' utility (006) calls it; LDAP, which it does not name, by name.
                var connectionManager = new ConnectionManager(owner, executionOptions);
                Draritix.Data.Windows.Providers.Providers.Register(owner, executionOptions, null, connectionManager, false, null);
                connectionManager.RegisterProviders(owner, executionOptions, null, connectionManager.GetProviderRegistrations(owner, executionOptions, new Dictionary<string, Type> { ["Ldap"] = typeof(LdapProvider) }));

                OsProviderListsFiles(connectionManager);
                LastResortAnswers(connectionManager);
                OutlookListsTheStores(connectionManager);
                RegistrationNamesTheProviders(connectionManager);
                WmiReachesSystemManagement(connectionManager);
                LdapStopsAtTheLicenceAndTheDirectory(connectionManager);
                DisplayControlTypesTheField();
            }
            catch (Exception exception)
            {
                Check(false, "unexpected: " + exception);
            }
            finally
            {
                Directory.Delete(configurationFolder, true);
            }

            Console.WriteLine($"{passed} passed, {failed} failed");
            return failed == 0 ? 0 : 1;
        }

        /// <summary>
        /// The files table function lists the files of the folder that match the pattern, not those of a sub folder; an
        /// empty path is refused.
        /// </summary>
        private static void OsProviderListsFiles(ConnectionManager connectionManager)
        {
            string folder = Path.Combine(Path.GetTempPath(), "draritix-os-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(Path.Combine(folder, "sub"));
            File.WriteAllText(Path.Combine(folder, "a.txt"), "a");
            File.WriteAllText(Path.Combine(folder, "b.txt"), "b");
            File.WriteAllText(Path.Combine(folder, "c.csv"), "c");
            File.WriteAllText(Path.Combine(folder, "sub", "d.txt"), "d");

            try
            {
                string[] files = Fetch(connectionManager, "Os", "files", Parameters(("path", folder), ("search_pattern", "*.txt"))).Data.Select(row => (string)row[0]).OrderBy(file => file).ToArray();
                Check(files.SequenceEqual(new[] { Path.Combine(folder, "a.txt"), Path.Combine(folder, "b.txt") }), "the OS provider lists the folder's .txt files: " + string.Join(", ", files.Select(Path.GetFileName)));

                Exception refusal = Catch(() => Fetch(connectionManager, "Os", "files", Parameters(("path", ""))));
                Check(refusal is ValidationException validation && validation.MessageCode == "itgenrest007", "an empty path is refused: " + refusal?.GetType().Name);

                // A pattern without the row's text (a null text) gives one row without a match.
                ResultSet split = null;
                Exception splitError = Catch(() => split = Fetch(connectionManager, "Os", "regexp_split_row", Parameters(("regex", "[0-9]+"))));
                Check(splitError == null && split.Data.Count == 1 && (bool)split.Data[0][0] == false, "a pattern without the row's text gives one row without a match: " + splitError?.GetType().Name);
            }
            finally
            {
                Directory.Delete(folder, true);
            }
        }

        /// <summary>
        /// The last-resort provider gives the OS version as the database version, reports an unknown action and the user's
        /// name without an active local connection as incapable, and gives the operating system's user.
        /// </summary>
        private static void LastResortAnswers(ConnectionManager connectionManager)
        {
            var provider = (LastResortOnWindowsProvider)connectionManager.GetActiveProviderByConnectionAlias(owner, executionOptions, null, "LastResortOnWindows", true);

            (ActionResultStatus status, object version) = provider.ExecuteScalar(owner, executionOptions, null, "GetDatabaseVersion", null);
            Check(status == ActionResultStatus.Successful && (string)version == BaseSystemHelper.GetOSVersion(owner, executionOptions).ToString(), "the last-resort provider's database version is the OS version: " + version);

            Check(provider.ExecuteScalar(owner, executionOptions, null, "GetCurrentUserFullName", null).Item1 == ActionResultStatus.Incapable
                  && provider.ExecuteScalar(owner, executionOptions, null, "NoSuchAction", null).Item1 == ActionResultStatus.Incapable,
                  "the user's name without an active local connection, and an unknown action, are incapable");

            UserInformation user = provider.GetUserInformation(owner, executionOptions);
            Check(user.LogOnCode == provider.GetUserLogOnCode(owner, executionOptions) && !string.IsNullOrEmpty(user.LogOnCode) && !string.IsNullOrEmpty(user.Language),
                  $"the user is the operating system's, with a language: {user.LogOnCode}, {user.Language}");
        }

        /// <summary>
        /// The Outlook provider lists the session's stores as its partitions: a code from each store's identity, its name,
        /// its file as description, and the company from the Exchange server's domain.
        /// </summary>
        private static void OutlookListsTheStores(ConnectionManager connectionManager)
        {
            var provider = (OutlookProvider)connectionManager.GetActiveProviderByConnectionAlias(owner, executionOptions, null, "Outlook", true);
            (ActionResultStatus status, PartitionInfo partitions) = provider.GetPartitionsUncached(owner, executionOptions, null, true);

            Check(status == ActionResultStatus.Successful && partitions.PartitionNames.SequenceEqual(new[] { "Personal", "Archive" })
                  && partitions.PartitionDescriptions.All(description => description.EndsWith(".pst")) && partitions.PartitionCodes.Distinct().Count() == 2,
                  "the Outlook provider lists the stores as partitions: " + string.Join(", ", partitions?.Partitions.Select(partition => partition.Code + " " + partition.Name) ?? new string[0]));
            Check(provider.DefaultExchangeCompanyName == "example.org", "the partitions' company is the Exchange server's domain: " + provider.DefaultExchangeCompanyName);
        }

        /// <summary>
        /// 030's registration names its Windows providers: the Oracle managed provider (no Oracle server is here to open it),
        /// WMI, and the OS provider in its Windows form.
        /// </summary>
        private static void RegistrationNamesTheProviders(ConnectionManager connectionManager)
        {
            Check(connectionManager.InstantiateProvider(owner, executionOptions, "OracleManaged") is OracleManagedProvider oracle && oracle.Name == "OracleManaged"
                  && connectionManager.InstantiateProvider(owner, executionOptions, "Wmi") is WmiProvider
                  && connectionManager.GetActiveProviderByConnectionAlias(owner, executionOptions, null, "Os", true) is OsProvider,
                  "030's registration names the Oracle managed, WMI and Windows OS providers");
        }

        /// <summary>
        /// The WMI provider's fetch of a class builds its WQL and asks System.Management, which Mono does not serve.
        /// </summary>
        private static void WmiReachesSystemManagement(ConnectionManager connectionManager)
        {
            var provider = (WmiProvider)connectionManager.InstantiateProvider(owner, executionOptions, "Wmi");
            ObjectDefinition desktop = provider.GetDataContainerMetadata(owner, executionOptions, null).GetObjectDefinitionByName(owner, executionOptions, null, "Win32_Desktop");
            Exception stop = Catch(() => Console.WriteLine("WMI fetch: " + provider.Fetch(owner, executionOptions, null, new DynamicEntityFieldCollection(owner, executionOptions, null, desktop), null, null, false, false, 0, false).Item1));
            Console.WriteLine("WMI stops at: " + Innermost(stop)?.GetType().Name + ": " + Innermost(stop)?.Message);
            Check(stop != null && (stop.ToString().Contains("System.Management") || Innermost(stop) is NotImplementedException || Innermost(stop) is PlatformNotSupportedException), "the WMI provider reaches System.Management, which Mono does not serve");
        }

        /// <summary>
        /// The LDAP provider's fetch of a directory table stops at the licence check of a SELECT; its log-on binds to the
        /// directory (set to a closed port on this machine) through System.DirectoryServices, which Mono does not serve.
        /// </summary>
        private static void LdapStopsAtTheLicenceAndTheDirectory(ConnectionManager connectionManager)
        {
            var provider = (LdapProvider)connectionManager.GetActiveProviderByConnectionAlias(owner, executionOptions, null, "Ldap", true);
            Exception licence = Catch(() => Fetch(provider, "users"));
            Console.WriteLine("LDAP's select stops at: " + licence?.GetType().Name + ": " + licence?.Message);
            Check(licence is DraritixLicenceException, "the LDAP provider's select stops at the licence check");

            typeof(LdapProvider).GetProperty(nameof(LdapProvider.LdapServer)).SetValue(provider, "LDAP://localhost:1/DC=check");
            ParameterList logOn = Parameters(("A", "1"), ("B", "2"), ("C", "3"), ("USERLOGONCODE", "check"), ("E", "5"), ("F", "6"), ("G", "7"), ("H", "8"), ("I", "9"), ("PASSWORD", "secret"));
            Exception bind = Catch(() => provider.ExecuteAction(owner, executionOptions, null, "RestrictedAccessLogOn", logOn));
            Console.WriteLine("LDAP's log-on stops at: " + Innermost(bind)?.GetType().Name + ": " + Innermost(bind)?.Message);
            Check(bind != null && bind.ToString().Contains("System.DirectoryServices.DirectoryEntry"), "the LDAP provider's log-on reaches the directory entry (System.DirectoryServices), which Mono does not serve");
        }

        /// <summary>
        /// The type of a field shown by the image URL or the unknown display control is the attribute's, then string.
        /// </summary>
        private static void DisplayControlTypesTheField()
        {
            Type image = DisplayControlUtility.DetermineFieldType(owner, executionOptions, null, "Microsoft.Crm.Client.Controls.ImageWebResourceUrl");
            Type unknown = DisplayControlUtility.DetermineFieldType(owner, executionOptions, null, "Microsoft.Crm.Client.Controls.UnknownControl");
            Check(image == typeof(string) && unknown == typeof(string), $"the image URL and unknown display controls type a field without a type as string: {image}, {unknown}");
        }

        private static ResultSet Fetch(ConnectionManager connectionManager, string alias, string tableName, ParameterList parameters)
        {
            IDataProvider provider = connectionManager.GetActiveProviderByConnectionAlias(owner, executionOptions, null, alias, true);
            ObjectDefinition objectDefinition = provider.GetDataContainerMetadata(owner, executionOptions, null).GetObjectDefinitionByName(owner, executionOptions, null, tableName);

            return connectionManager.Fetch(owner, executionOptions, null, new DynamicEntityFieldCollection(owner, executionOptions, null, objectDefinition), null, parameters, false, false, 0, false, alias);
        }

        private static ResultSet Fetch(IDataProvider provider, string tableName)
        {
            var fields = new DynamicEntityFieldCollection(owner, executionOptions, null,
                new ObjectDefinition(owner, executionOptions, null, null, tableName, "table", null, tableName, null, null, null, null, null));

            return provider.Fetch(owner, executionOptions, null, fields, null, null, false, false, 0, false).Item2;
        }

        private static ParameterList Parameters(params (string Name, string Value)[] values)
        {
            var parameters = new ParameterList();

            foreach ((string name, string value) in values)
            {
                parameters.Add(owner, executionOptions, name, "string", value);
            }

            return parameters;
        }

        private static Exception Catch(Action action)
        {
            try
            {
                action();
                return null;
            }
            catch (Exception exception)
            {
                return exception;
            }
        }

        private static Exception Innermost(Exception exception)
        {
            while (exception?.InnerException != null)
            {
                exception = exception.InnerException;
            }

            return exception;
        }

        private static void Check(bool condition, string description)
        {
            Console.WriteLine((condition ? "passed: " : "FAILED: ") + description);

            if (condition)
            {
                passed++;
            }
            else
            {
                failed++;
            }
        }
    }
}
