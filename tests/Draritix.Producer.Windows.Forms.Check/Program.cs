using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.Serialization;
using System.Windows.Forms;
using System.Xml.Serialization;
using Draritix.Basics;
using Draritix.Basics.Licensing;
using Draritix.Data;
using Draritix.Data.Providers.PostgreSql;
using Draritix.Producer;
using Draritix.Producer.Data;
using Draritix.Producer.Windows.Forms;
using Draritix.Producer.Windows.Forms.Lists;
using Npgsql;
using Application = System.Windows.Forms.Application;
using LicenseUtility = Draritix.Basics.LicenseUtility;
using EnvironmentHelper = Draritix.Data.Core.EnvironmentHelper;

namespace Draritix.Producer.Windows.Forms.Check
{
    /// <summary>
    /// Runs the Producer's screens (062) as the Studio shows them, under Mono and Xvfb, on the PostgreSQL test database
    /// (DRARITIX_TEST_POSTGRESQL): the repository's view of the translations (FENLADEX_TRANSLATIONS_V, whose DDL is in
    /// no file) is made as test data from 059's field definitions of the entity. Prints each check and
    /// "N passed, N failed"; exit code 0 when all hold.
    /// </summary>
    public static class Program
    {
        private static readonly GlobalState owner = GlobalState.ForMethod(nameof(Program));
        private static readonly ExecutionOptions executionOptions = ExecutionOptions.GetDefaultExecutionOptions(owner, null, null, true, nameof(Program));
        private static int passed;
        private static int failed;

        private static string PostgreSqlConnectionString
            => Environment.GetEnvironmentVariable("DRARITIX_TEST_POSTGRESQL") is { Length: > 0 } value ? value : "Host=127.0.0.1;Port=5432;Database=draritix_test;Username=draritix;Password=draritix;SSL Mode=Disable";

        [STAThread]
        public static int Main(string[] args)
        {
            Environment.SetEnvironmentVariable(EnvironmentVariableNames.ENVIRONMENT_VARIABLE_CONFIGURATION_FOLDER, CreateTempFolder("draritix-check"));
            Draritix.Data.Core.DependencyInjection.Helpers.Register(owner, executionOptions);
            DependencyInjectionContainer.RegisterType<IEnvironmentHelper, EnvironmentHelper>(owner, executionOptions, nameof(Program));
            DependencyInjectionContainer.RegisterType<ITranslationsHelper, SharedTranslationsHelper>(owner, executionOptions, nameof(Program), () => new SharedTranslationsHelper(owner, executionOptions));

            CreateTranslationsView();
            UserSettingsKeepTheSettingsAfterTheRecentFiles();

            using (var licence = StubLicence.Install())
            {
                StartUtility();
                DifferenceOfAnEmptyText();
                OpenRepository();
                ListShowsTheTranslations();
                EditScreenSavesTheTranslation();
                DescriptionShowsTheRoutineNames();
                RepositoryReadIsRefusedBySoftLicence();
            }

            RepositoryIsRefusedWithoutLicence();

            Console.WriteLine($"{passed} passed, {failed} failed");
            return failed == 0 ? 0 : 1;
        }

        /// <summary>
        /// The application's assembly: the check stands in for the Data Hub, as the tests do (the connection pool's
        /// licence depends on the program; the Studio is not among the known applications).
        /// </summary>
        private static readonly Assembly DataHub = System.Reflection.Emit.AssemblyBuilder.DefineDynamicAssembly(new AssemblyName("Draritix.Producer.Data.Hub"), System.Reflection.Emit.AssemblyBuilderAccess.Run);

        /// <summary>
        /// The program's utility: its constructor reads the hidden MIME types (062's Lookups), so the run stops there;
        /// the check begins at the steps after it, with the constructor of 006's utility run on the instance and the
        /// table of MIME types left empty.
        /// </summary>
        private static void StartUtility()
        {
            GenericUIHelper.UserInteraction = new ConsoleUserInteraction(owner, executionOptions, true);
            Exception stop = null;
            try
            {
                new CheckUtility();
            }
            catch (Exception ex)
            {
                stop = ex;
            }

            Check(stop is NotSupportedException && stop.Message.StartsWith("EmbeddedStringReader"), $"the utility's constructor stops at the hidden strings: {stop?.GetType().Name}: {stop?.Message}");

            var utility = (CheckUtility)FormatterServices.GetUninitializedObject(typeof(CheckUtility));
            typeof(UtilityBaseCore).GetConstructor(BindingFlags.Instance | BindingFlags.NonPublic, null, new[] { typeof(GlobalState), typeof(ExecutionOptions), typeof(Assembly), typeof(IUserInteraction) }, null)
                .Invoke(utility, new object[] { owner, executionOptions, typeof(Program).Assembly, GenericUIHelper.UserInteraction });
            foreach (FieldInfo field in typeof(UtilityBase).GetFields(BindingFlags.Instance | BindingFlags.NonPublic).Where(f => f.GetValue(utility) == null && f.FieldType.IsGenericType && f.FieldType.GetGenericTypeDefinition() == typeof(Dictionary<,>)))
            {
                field.SetValue(utility, Activator.CreateInstance(field.FieldType));
            }

            UtilityBaseCore.SetCurrent(owner, executionOptions, utility);
            AssemblyInfo.SetApplicationAssembly(owner, executionOptions, DataHub);
        }

        /// <summary>
        /// The repository's view of the translations as test data: a column a field of 059's definition of the entity.
        /// </summary>
        private static void CreateTranslationsView()
        {
            var fields = FenladexTranslationsVFields.Current;
            string columns = string.Join(", ", fields.Keys.Select(name => name.ToLowerInvariant() + (name == fields.PK.FieldName ? " numeric primary key" : " text")));
            Execute($"drop table if exists fenladex_translations_v; create table fenladex_translations_v ({columns})");
            Execute("insert into fenladex_translations_v (tln_id, lge_code, tln_resource_code, tln_text, tln_nk) values (1, 'NL', 'fenladex_customer', 'Klant', 'NL.fenladex_customer'), (2, 'EN', 'fenladex_customer', 'Customer', 'EN.fenladex_customer')");
        }

        private static void Execute(string sql)
        {
            using (var connection = new NpgsqlConnection(PostgreSqlConnectionString))
            {
                connection.Open();
                using (var command = new NpgsqlCommand(sql, connection))
                {
                    command.ExecuteNonQuery();
                }
            }
        }

        /// <summary>
        /// The repository as the programs define a database (a settings file), opened on both connection managers of the
        /// data context (the older screens' and the newer ones').
        /// </summary>
        private static void OpenRepository()
        {
            foreach (ConnectionManager connectionManager in new[] { DataContext.Current.ConnectionManager, DataContext.Current.GetConnectionManager(owner, executionOptions) })
            {
                Open(connectionManager);
            }
        }

        private static SettingsFilesConfiguration settingsFiles;

        /// <summary>
        /// Opens a connection manager on the repository of the settings file, with the provider registered under its name.
        /// </summary>
        private static void Open(ConnectionManager connectionManager, Type providerType = null)
        {
            string folder = CreateTempFolder("draritix-repository");
            string settingsFile = Path.Combine(folder, "settings.json");
            string connectionString = PostgreSqlConnectionString.Replace("\\", "\\\\").Replace("\"", "\\\"");
            File.WriteAllText(settingsFile, "{ \"groups\": [ { \"name\": \"Local\", \"databases\": [ { \"name\": \"repository\", \"dataContainers\": [ { \"alias\": \"fenladex\", \"provider\": \"PostgreSql\", \"connectionString\": \"" + connectionString + "\" } ] } ] } ] }");
            settingsFiles = new SettingsFilesConfiguration();
            settingsFiles.AddFolderSettingsFiles(owner, executionOptions, folder, new[] { new SettingsFile(settingsFile, 0, false) });

            connectionManager.RegisterProviders(owner, executionOptions, null, connectionManager.GetProviderRegistrations(owner, executionOptions, new Dictionary<string, Type> { ["PostgreSql"] = providerType ?? typeof(PostgreSql) }));
            connectionManager.ReadSettingsFromFiles(owner, executionOptions, settingsFiles, false, false, true, false);
            connectionManager.SetDatabaseFullName(owner, executionOptions, "Local\\repository");
            connectionManager.Open(owner, executionOptions, null, false, out _);
        }

        /// <summary>
        /// Behind the test licence, the PostgreSQL provider as the programs register it refuses to read a repository view
        /// at its check of the soft licence's select feature (itgenlic306), which no key grants here.
        /// </summary>
        private static void RepositoryReadIsRefusedBySoftLicence()
        {
            var connectionManager = new ConnectionManager(owner, executionOptions);
            Open(connectionManager, typeof(PostgreSqlProvider));
            Exception refusal = null;
            try
            {
                connectionManager.Fetch(owner, executionOptions, null, FenladexTranslationsVFields.Current, new QueryObject(), null, false, false, 0, true, null);
            }
            catch (Exception ex)
            {
                refusal = ex;
            }

            Check(refusal is DraritixLicenseException licence && licence.MessageCode == "itgenlic306", $"the provider's own read of a repository view is refused by the soft licence: {refusal?.GetType().Name}: {refusal?.Message}");
        }

        /// <summary>
        /// Without the test licence the repository is not opened: the provider's licence check refuses the connection.
        /// </summary>
        private static void RepositoryIsRefusedWithoutLicence()
        {
            Exception refusal = null;
            try
            {
                Open(new ConnectionManager(owner, executionOptions));
            }
            catch (Exception ex)
            {
                refusal = ex;
            }

            Check(refusal is DraritixLicenceException, $"without the test licence the repository is refused: {refusal?.GetType().Name}: {refusal?.Message}");
        }

        /// <summary>
        /// The Studio's node of the translations: the collection read from the repository behind the licence check,
        /// given to the translations' list as the Studio gives it (SetCollectionControls: data source, activation,
        /// refresh). The list's activation stops at the hidden text of its context menu's "open" item (059's
        /// Translations.fenladex_open): the grid is not built, and the rows are read from the list's data source.
        /// </summary>
        private static void ListShowsTheTranslations()
        {
            var translations = new FenladexTranslationsVFactory().FetchMulti(new FilterObject());
            using (var form = new Form { Text = "Translations", Width = 800, Height = 400 })
            {
                var list = new Lists.TranslationList { Dock = DockStyle.Fill };
                form.Controls.Add(list);
                form.Show();
                list.SetDataSource(translations);
                list.Activate();
                list.RefreshContent();
                Application.DoEvents();

                Check(list.RowCount == 2, $"the list holds the two translations read from the repository: {list.RowCount} rows");
                Check(list.Collection.Select(t => t.lge_code + ":" + t.tln_text).SequenceEqual(new[] { "EN:Customer", "NL:Klant" }), "in the order of their natural key, with their languages and texts: " + string.Join(", ", list.Collection.Select(t => t.lge_code + ":" + t.tln_text)));
            }
        }

        /// <summary>
        /// The translation's edit screen saves an edit of its entity, which is read back from the database.
        /// </summary>
        private static void EditScreenSavesTheTranslation()
        {
            var translation = new FenladexTranslationsVFactory().FetchMulti(new FilterObject()).First(t => t.lge_code == "NL");
            using (var form = new Form { Text = "Translation", Width = 600, Height = 400 })
            {
                var edit = new TranslationEdit { Dock = DockStyle.Fill };
                form.Controls.Add(edit);
                form.Show();
                edit.SetDataSource(translation);
                edit.Activate();
                Control text = Descendants(edit).First(c => c is TextBoxBase && c.Text == "Klant");
                text.Focus();
                text.Text = "Afnemer";
                form.ValidateChildren();
                bool saved = edit.Save();

                Check(saved && Scalar("select tln_text from fenladex_translations_v where tln_id = 1") as string == "Afnemer" && !translation.IsDirty, $"the text typed into the edit screen is saved, and the database holds it: {Scalar("select tln_text from fenladex_translations_v where tln_id = 1")}");
            }
        }

        /// <summary>
        /// The description of a database routine, as the Query Tool's describe pane shows it for a data container's alias:
        /// the qualified name box holds the routine's qualified name and the call-safe box that name with the alias.
        /// </summary>
        private static void DescriptionShowsTheRoutineNames()
        {
            using (var form = new Form { Text = "Describe", Width = 600, Height = 400 })
            {
                var describe = new DescribeFunctionOrProcedure { Dock = DockStyle.Fill };
                form.Controls.Add(describe);
                form.Show();
                describe.SetDataSource(new NativeRoutine(owner, executionOptions, null, "hr", null, "calc_bonus", "function", "numeric", null), "remote");
                Application.DoEvents();
                string qualified = describe.Controls.Find("fullQualifiedNameValue", true)[0].Text;
                string callSafe = describe.Controls.Find("callSafeNameValue", true)[0].Text;

                Check(qualified == "hr.calc_bonus" && callSafe == "hr.calc_bonus@remote", $"the qualified and call-safe names are in their own boxes: {qualified}, {callSafe}");
            }
        }

        /// <summary>
        /// The difference of an empty text and a filled one is the whole filled text, inserted or deleted in one block,
        /// as the patches' check of how far a field strayed and the compare screens read it.
        /// </summary>
        private static void DifferenceOfAnEmptyText()
        {
            var inserted = UtilityBase.Current.Difference(string.Empty, "Klant");
            var deleted = UtilityBase.Current.Difference("Klant", null);

            Check(inserted.edits.Count == 1 && inserted.edits[0].insertedValues == "Klant" && inserted.insertCount == 5
                  && deleted.edits.Count == 1 && deleted.edits[0].deletedValues == "Klant" && deleted.deleteCount == 5,
                  $"an empty text against a filled one is the whole text inserted, and the reverse deleted: {inserted.edits.Count} and {deleted.edits.Count} edits");
        }

        /// <summary>
        /// The user's settings file as the program writes and reads it (the XML serializer of UserSettings): the recent
        /// files, and the settings written after them, come back.
        /// </summary>
        private static void UserSettingsKeepTheSettingsAfterTheRecentFiles()
        {
            var settings = new UserSettings { RecentFileCache = new RecentFileCacheList(), NumberOfApplicationStarts = 3, NumberOfConnectionsMade = 2 };
            settings.RecentFileCache.Add(RecentFileOrigin.FileSystem, "Studio", null, "/tmp/model.sql");
            var serializer = new XmlSerializer(typeof(UserSettings));
            var xml = new StringWriter();
            serializer.Serialize(xml, settings);
            var read = (UserSettings)serializer.Deserialize(new StringReader(xml.ToString()));

            Check(read.RecentFileCache?.Count == 1 && read.RecentFileCache[0].Fullpath == "/tmp/model.sql" && read.NumberOfApplicationStarts == 3 && read.NumberOfConnectionsMade == 2,
                $"the settings file keeps the recent files and the settings after them: {read.RecentFileCache?.Count} recent files, {read.NumberOfApplicationStarts} starts, {read.NumberOfConnectionsMade} connections");
        }

        private static IEnumerable<Control> Descendants(Control control) => control.Controls.Cast<Control>().SelectMany(c => new[] { c }.Concat(Descendants(c)));

        private static object Scalar(string sql)
        {
            using (var connection = new NpgsqlConnection(PostgreSqlConnectionString))
            {
                connection.Open();
                using (var command = new NpgsqlCommand(sql, connection))
                {
                    return command.ExecuteScalar();
                }
            }
        }

        private static string CreateTempFolder(string prefix)
        {
            string folder = Path.Combine(Path.GetTempPath(), prefix + "-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            return folder;
        }

        private static void Check(bool condition, string what)
        {
            Console.WriteLine((condition ? "ok: " : "FAILED: ") + what);
            if (condition) passed++; else failed++;
        }

        /// <summary>
        /// The PostgreSQL provider, whose reads and updates of a repository view take the steps after their checks of
        /// the soft licence (itgenlic306, itgenlic316), which no key grants here.
        /// </summary>
        public sealed class PostgreSql : PostgreSqlProvider
        {
            private static readonly MethodInfo updateAfterLicenceCheck = typeof(Draritix.Data.AnsiSqlProviderBase).GetMethod("UpdateAfterLicenceCheck", BindingFlags.Instance | BindingFlags.NonPublic);

            public PostgreSql(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep) : base(owner, executionOptions, sqlExecutionStep)
            {
            }

            protected override (ActionResultStatus, ResultSet, long) FetchInternal(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, EntityFieldCollection entityFields, QueryObject queryObject, ParameterList parameters, bool fetchSingle, bool fetchCountFirst, int pagingSteps, bool fetchCount)
            {
                Draritix.Data.Connection connection = AcquirePooledConnection(owner, executionOptions, sqlExecutionStep, new ConnectionContext(GetUserLogOnCode(owner, executionOptions), DataContainerAlias, "Fetch", 0));
                try
                {
                    ActionResultStatus status = FetchInternal(owner, executionOptions, sqlExecutionStep, connection, entityFields, queryObject ?? new QueryObject(), parameters, fetchSingle, fetchCountFirst, pagingSteps, fetchCount, out ResultSet result, out long rowCount);
                    return (status, result, rowCount);
                }
                finally
                {
                    ReleasePooledConnection(owner, executionOptions, sqlExecutionStep, connection);
                }
            }

            public override (ActionResultStatus ResultStatus, long RowCount) Update(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, EntityFieldCollection entityFields, QueryObject queryObject, ParameterList parameterValues, ResultSet sourceContext)
            {
                var arguments = new object[] { owner, executionOptions, sqlExecutionStep, entityFields, queryObject, parameterValues, sourceContext, entityFields.FullQualifiedName, null };
                return ((ActionResultStatus, long))updateAfterLicenceCheck.Invoke(this, arguments);
            }
        }

        /// <summary>
        /// The product's own test licence system (008's StubLicenseSystem, a valid unpaid licence), installed by the
        /// check's own call for its duration; disposing puts back the licence system that was in use.
        /// </summary>
        private sealed class StubLicence : IDisposable
        {
            private static readonly FieldInfo licenceSystemInUse = typeof(LicenseUtility).GetField("_default", BindingFlags.NonPublic | BindingFlags.Static);
            private readonly ILicenceSystem replaced;

            private StubLicence()
            {
                LicenseUtility.GetIsLicensePresent(owner, executionOptions);
                replaced = (ILicenceSystem)licenceSystemInUse.GetValue(null);
                LicenseUtility.Init(owner, executionOptions, new StubLicenseSystem());
            }

            public static StubLicence Install() => new StubLicence();

            public void Dispose() => LicenseUtility.Init(owner, executionOptions, replaced);
        }

        /// <summary>
        /// The host program's utility (the Studio's own is in 028, which is not built): what each program holds itself.
        /// </summary>
        private sealed class CheckUtility : UtilityBase
        {
            public override string UserFullName => null;
            public override string UserEmailAddress => null;
            public override string UserPhoneNumber => null;
            public override string UserLdapUserName => null;
            public override string OpenWebFunction => null;
            public override string ServerPrefixUrl => null;
            public override string VstoApplicationName => null;
            public override string GetOsName(GlobalState owner, ExecutionOptions executionOptions) => Environment.OSVersion.VersionString;
            public override void OpenUrl(GlobalState owner, ExecutionOptions executionOptions, string url) => throw new NotSupportedException();
            public override void SaveDebugViewOnPath(GlobalState owner, ExecutionOptions executionOptions, string targetPath) => throw new NotSupportedException();
            public override Tree<string, ReportingMenuItem> GetMenusByFunction(GlobalState owner, ExecutionOptions executionOptions, string function) => null;
            public override void OpenReport(GlobalState owner, ExecutionOptions executionOptions, ReportingMenuItem reportingMenuItem, IEntity entity) => throw new NotSupportedException();
            public override void OpenWebUrl(GlobalState owner, ExecutionOptions executionOptions, string url) => throw new NotSupportedException();
            public override Bitmap GetApplicationLogoSmall(GlobalState owner, ExecutionOptions executionOptions) => null;
            public override Bitmap GetApplicationLogoMedium(GlobalState owner, ExecutionOptions executionOptions) => null;
            public override Bitmap GetApplicationLogoLarge(GlobalState owner, ExecutionOptions executionOptions) => null;
            public override Bitmap GetApplicationVariantLogoMedium(GlobalState owner, ExecutionOptions executionOptions, string ultimateProvider = null) => null;
            public override Bitmap GetApplicationFeedbackLogo(GlobalState owner, ExecutionOptions executionOptions) => null;
            public override void RequestOnlineAssistance(GlobalState owner, ExecutionOptions executionOptions, string subject = null, string message = null) => throw new NotSupportedException();
            public override void OpenStudio(GlobalState owner, ExecutionOptions executionOptions) => throw new NotSupportedException();
            public override void OpenQueryTool(GlobalState owner, ExecutionOptions executionOptions, bool newWindow = false) => throw new NotSupportedException();
            public override void OpenDataLoader(GlobalState owner, ExecutionOptions executionOptions) => throw new NotSupportedException();
            public override void ShowLicenseForm(GlobalState owner, ExecutionOptions executionOptions) => throw new NotSupportedException();
            public override void ShowServerLicenseForm(GlobalState owner, ExecutionOptions executionOptions) => throw new NotSupportedException();
        }
    }
}
