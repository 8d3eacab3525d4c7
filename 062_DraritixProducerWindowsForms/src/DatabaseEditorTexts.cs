using Draritix.Basics;
using Draritix.Data;

namespace Draritix.Producer.Windows.Forms
{
    /// <summary>
    /// The words the database editor and the data container chooser display.
    /// </summary>
    /// <remarks>
    /// Platforms, tools, drivers and status words keep their names; the words that
    /// are questions, headings and labels of this product are spelled here once,
    /// looked up through the translation the rest of the product uses and taken in
    /// English until a translation says otherwise.
    /// </remarks>
    public static class DatabaseEditorTexts
    {
        /// <summary>
        /// Every text in this class is looked up under this single owner. Static fields initialise
        /// in the order they are written, so this line must stay above TextExecutionOptions, which
        /// reads it; moved below, that field would be built from a null owner.
        /// </summary>
        private static readonly GlobalState TextOwner = GlobalState.ForAuto("c:\\smoke\\ws-27.0\\Draritix.Producer\\src\\Draritix.Producer.Windows.Forms\\Databases\\Editor\\DatabaseEditorTexts.cs", "owner");

        /// <summary>
        /// The execution options are created once, when the class is first used, and every
        /// Translated call shares them. The nulls and false are passed exactly as the
        /// GetExecutionOptions signature takes them.
        /// </summary>
        private static readonly ExecutionOptions TextExecutionOptions = ProducerExecutionOptions.GetExecutionOptions(TextOwner, (ExecutionOptions)null, (System.Reflection.Assembly)null, false, "executionOptions");

        /// <summary>
        /// Each text property calls this on every read rather than caching the result. A screen
        /// therefore gets whatever the translation returns at the moment it asks. The English text
        /// is the value handed over for the case where no translation exists; the code is the key
        /// looked up.
        /// </summary>
        private static string Translated(string code, string english) => TranslationsManual.Untranslated(TextOwner, TextExecutionOptions, code, english);

        /// <summary>
        /// Turns the label into the words the screen shows for it.
        /// </summary>
        public static string Readable(GlobalState owner, ExecutionOptions executionOptions, string label, string code)
        {
            // An empty or null label is never looked up; t stays null, and the result falls
            // through to the code. A lookup that returns an empty string is treated the same as
            // one that returns nothing.
            var t = string.IsNullOrEmpty(label) ? null : Helpers.Translations.GetTranslation(owner, executionOptions, label);

            // The prefix test ignores letter case, so "{RES:" counts as a marker just as "{res:"
            // does. Only text that does not start with the marker is passed through as it is.
            if (!string.IsNullOrEmpty(t) && !t.StartsWith("{res:", System.StringComparison.OrdinalIgnoreCase))
            {
                // Returned exactly as the translation gave it, untrimmed. Only marker text is
                // trimmed.
                return t;
            }
            // Reaching this point with non-empty text means the text starts with the marker.
            if (!string.IsNullOrEmpty(t))
            {
                // The result may be an empty string, for example from "{res:}". It is still
                // returned and does not fall back to the code.
                return StripResourceMarker(t);
            }

            // Readable never returns null. Without a usable translation the code is shown, and if
            // the code is also null or empty the result is an empty string.
            return string.IsNullOrEmpty(code) ? string.Empty : code;
        }

        /// <summary>
        /// Only called from Readable, and only with text that is not empty and begins with the
        /// marker.
        /// </summary>
        private static string StripResourceMarker(string t)
        {
            // Trimming first lets trailing spaces after the closing brace still count as the end
            // of the marker. The start needs no trimming, because the caller only sends text that
            // already begins with "{res:".
            var u = t.Trim();

            // The marker is only removed when the trimmed text both starts with "{res:" in any
            // letter case and ends with "}". The 5 is the length of "{res:" and the 6 adds the
            // closing brace. For example, "{res:Save} " trims to "{res:Save}", which is 10
            // characters, and Substring(5, 4) gives "Save". "{res:}" gives Substring(5, 0), an
            // empty string. Text without the closing brace, such as "{res:Save", is returned
            // trimmed but with the marker still on it.
            return u.StartsWith("{res:", System.StringComparison.OrdinalIgnoreCase) && u.EndsWith("}", System.StringComparison.Ordinal)
                ? u.Substring(5, u.Length - 6).Trim()
                : u;
        }

        /// <summary>Section of the first page.</summary>
        public static string General => Translated("fenladex_dde_database_tab", "Database");

        /// <summary>Title of the advanced page.</summary>
        public static string Advanced => Translated("fenladex_dde_advanced", "Advanced");

        /// <summary>Title of the audit page.</summary>
        public static string Audit => Translated("fenladex_dde_audit", "Audit");

        /// <summary>Title of the connection attributes page.</summary>
        public static string Connection => Translated("fenladex_dde_attributes", "Attributes");

        /// <summary>Title of the log-on fields page.</summary>
        public static string LogOnFields => Translated("fenladex_dde_container_tab", "Data Container");

        /// <summary>Mode of a log-on field: asked.</summary>
        public static string ModeAuto => Translated("fenladex_dde_mode_auto", "Asked");

        /// <summary>Mode of a log-on field: shown but not changeable.</summary>
        public static string ModeReadOnly => Translated("fenladex_dde_mode_read_only", "Shown");

        /// <summary>Mode of a log-on field: left out.</summary>
        public static string ModeHidden => Translated("fenladex_dde_mode_hidden", "Left out");

        /// <summary>What asking for the user name means.</summary>
        public static string ModeUserAuto => Translated("fenladex_dde_mode_user_auto", "The user name is asked at log-on");

        /// <summary>What showing the user name read-only means.</summary>
        public static string ModeUserReadOnly => Translated("fenladex_dde_mode_user_ro", "The user name is shown and cannot be changed");

        /// <summary>What leaving the user name out means.</summary>
        public static string ModeUserHidden => Translated("fenladex_dde_mode_user_hidden", "The user name is left out of the log-on window");

        /// <summary>What asking for the password means.</summary>
        public static string ModePasswordAuto => Translated("fenladex_dde_mode_pw_auto", "The password is asked at log-on");

        /// <summary>What showing the password read-only means.</summary>
        public static string ModePasswordReadOnly => Translated("fenladex_dde_mode_pw_ro", "The password is shown and cannot be changed");

        /// <summary>What leaving the password out means.</summary>
        public static string ModePasswordHidden => Translated("fenladex_dde_mode_pw_hidden", "The password is left out of the log-on window");

        /// <summary>Label and hint of the log-on window.</summary>
        public static string LabelsAndHints => Translated("fenladex_dde_labels_and_hints", "Labels and Hints");

        /// <summary>Label of the label of the user name.</summary>
        public static string UserLabel => Translated("fenladex_dde_user_label", "Label of the User Name");

        /// <summary>Label of the user name hint.</summary>
        public static string UserHint => Translated("fenladex_dde_user_hint", "Hint under the User Name");

        /// <summary>Label of the label of the password.</summary>
        public static string PasswordLabel => Translated("fenladex_dde_password_label", "Label of the Password");

        /// <summary>Label of the password hint.</summary>
        public static string PasswordHint => Translated("fenladex_dde_password_hint", "Hint under the Password");

        /// <summary>Heading of the tree of databases and containers.</summary>
        public static string Tree => Translated("fenladex_dde_tree", "The database and its data containers");

        /// <summary>Add a data container button.</summary>
        public static string TreeAdd => Translated("fenladex_dde_tree_add", "Add");

        /// <summary>Group label for the data container up and down buttons.</summary>
        public static string TreeActions => Translated("fenladex_dde_tree_actions", "Data containers");

        /// <summary>Tip of the add button: adds a container.</summary>
        public static string TreeAddName => Translated("fenladex_dde_tree_add_name", "Add a data container to this database");

        /// <summary>Tip of the delete button: removes a container.</summary>
        public static string TreeRemoveName => Translated("fenladex_dde_tree_del_name", "Delete this data container from this database");

        /// <summary>Delete a data container button.</summary>
        public static string TreeRemove => Translated("fenladex_dde_tree_delete", "Delete");

        /// <summary>Why the last data container of a database cannot be deleted.</summary>
        public static string TreeRemoveWhy => Translated("fenladex_dde_tree_remove_why", "Select a data container; the last one of a database stays.");

        /// <summary>Up button.</summary>
        public static string TreeUp => Translated("fenladex_dde_tree_up", "↑");

        /// <summary>Tip of the up button.</summary>
        public static string TreeUpName => Translated("fenladex_dde_tree_up_name", "Open this data container earlier");

        /// <summary>Down button.</summary>
        public static string TreeDown => Translated("fenladex_dde_tree_down", "↓");

        /// <summary>Tip of the down button.</summary>
        public static string TreeDownName => Translated("fenladex_dde_tree_down_name", "Open this data container later");

        /// <summary>Name of a database or data container.</summary>
        public static string Name => Translated("fenladex_dde_name", "Name");

        /// <summary>Short description of a database or data container.</summary>
        public static string ShortDescription => Translated("fenladex_dde_short_description", "Short Description");

        /// <summary>Description of a database or data container.</summary>
        public static string Description => Translated("fenladex_dde_description", "Description");

        /// <summary>Sort order of a database or data container.</summary>
        public static string SortOrder => Translated("fenladex_dde_sort_order", "Sort Order");

        /// <summary>Is this database starred by the user.</summary>
        public static string Starred => Translated("fenladex_dde_starred", "Starred");

        /// <summary>Check box: use a native connection.</summary>
        public static string ForceNative => Translated("fenladex_dde_native_connection", "Native Connection");

        /// <summary>Explanation of the connection string builder.</summary>
        public static string BuilderExplanation => Translated("fenladex_dde_builder_expl", "A connection string to a SQL platform holds the keywords of that platform inside the string of the product. Pick the platform, fill in what it asks for, and the text under them is what is stored.");

        /// <summary>Platform chooser label.</summary>
        public static string BuilderPlatform => Translated("fenladex_dde_builder_platform", "Platform");

        /// <summary>Group label of the platform fields.</summary>
        public static string BuilderFields => Translated("fenladex_dde_builder_fields", "What this platform asks for");

        /// <summary>Group label of the built connection string.</summary>
        public static string BuilderResult => Translated("fenladex_dde_builder_result", "The connection string as it will be stored");

        /// <summary>Button beside a connection string box that opens the builder.</summary>
        public static string BuildConnection => Translated("fenladex_dde_build_connection", "Build...");

        /// <summary>Tip of the Build button beside the data cache connection string box.</summary>
        public static string BuildCacheConnection => Translated("fenladex_dde_build_cache_conn", "Build the connection string of the data cache");

        /// <summary>Tip of the Build button beside the data dictionary connection string box.</summary>
        public static string BuildDictionaryConnection => Translated("fenladex_dde_build_dict_conn", "Build the connection string of the data dictionary");

        /// <summary>Example of a data cache connection string, for the prompt when the box is empty.</summary>
        public static string CacheStringHint => Translated("fenladex_dde_cache_string_hint", "provider=SqlServer;connectionString={Server=...;Database=...;User Id=...;Password=...}");

        /// <summary>Example of a data dictionary connection string.</summary>
        public static string DictionaryStringHint => Translated("fenladex_dde_dict_string_hint", "provider=SqlServer;connectionString={Server=...;Database=...;User Id=...;Password=...}");

        /// <summary>Why native transfer is a choice.</summary>
        public static string ForceNativeWhy => Translated("fenladex_dde_native_conn_why", "The statements are exchanged without handling by Draritix UniversalSQL.");

        /// <summary>Connection string of the data cache.</summary>
        public static string DataCacheConnectionString => Translated("fenladex_dde_data_cache_cs", "Data Cache Connection String");

        /// <summary>Connection string of the data dictionary.</summary>
        public static string DataDictionaryConnectionString => Translated("fenladex_dde_data_dict_cs", "Data Dictionary Connection String");

        /// <summary>Button beside the data cache connection string.</summary>
        public static string TestDataCache => Translated("fenladex_dde_test_data_cache", "Test Data Cache…");

        /// <summary>Button beside the data dictionary connection string.</summary>
        public static string TestDataDictionary => Translated("fenladex_dde_test_data_dict", "Test Data Dictionary…");

        /// <summary>Why there is nothing to test.</summary>
        public static string TestSideWhy => Translated("fenladex_dde_test_side_why", "State a connection string first.");

        /// <summary>Label of the data container whose user identity is reported.</summary>
        public static string IuidSource => Translated("fenladex_dde_iuid_source", "Data Container Whose User Identity Is Reported");

        /// <summary>Identifier of a database or data container.</summary>
        public static string Identifier => Translated("fenladex_dde_identifier", "Identifier");

        /// <summary>Created by audit field.</summary>
        public static string CreatedBy => Translated("fenladex_dde_created_by", "Created By");

        /// <summary>Created on audit field.</summary>
        public static string CreatedOn => Translated("fenladex_dde_created_on", "Created On");

        /// <summary>User-defined.</summary>
        public static string MadeOnScreen => Translated("fenladex_dde_user_defined", "User-defined");

        /// <summary>Alias with the alias.</summary>
        public static string AliasPar1 => Translated("fenladex_dde_alias_par1", "Alias: {0}");

        /// <summary>Order with the order.</summary>
        public static string OrderPar1 => Translated("fenladex_dde_order_par1", "Order: {0}");

        /// <summary>Group of login fields: the user name, the password, the database and such.</summary>
        public static string ConnectionFields => Translated("fenladex_dde_connection_fields", "Connection fields");

        /// <summary>Connection string.</summary>
        public static string ConnectionString => Translated("fenladex_dde_connection_string", "Connection string");

        /// <summary>Label of the default user name in the log-on window.</summary>
        public static string DefaultUserName => Translated("fenladex_dde_default_user_name", "Default User Name");

        /// <summary>Label of the default password in the log-on window.</summary>
        public static string DefaultPassword => Translated("fenladex_dde_default_password", "Default Password");

        /// <summary>Why the password field is readable.</summary>
        public static string PasswordReadable => Translated("fenladex_dde_password_readable", "A default password is stored readable in the settings file. Leaving it empty means the product asks for it at log-on.");

        /// <summary>Why the alias cannot be changed here.</summary>
        public static string CredentialsAliasFromCloud => Translated("fenladex_dde_cred_alias_why", "The alias of this data container is the one the Draritix Cloud database states for it and cannot be set here.");

        /// <summary>How a data container is signed in to.</summary>
        public static string CredentialsKind => Translated("fenladex_dde_credentials_kind", "This data container takes its definitions from an Draritix Cloud database through the Draritix Credentials Server.");

        /// <summary>Leftover members page explanation.</summary>
        public static string ObsoleteExplanation => Translated("fenladex_dde_obsolete_expl", "The settings file still holds members this product no longer uses. They are shown so that they can be recognised and removed; nothing new is written with them.");

        /// <summary>Leftovers from a previous release: fail-over clusters.</summary>
        public static string FailOverCountPar1 => Translated("fenladex_dde_failover_count_par1", "Fail-over clusters: {0}");

        /// <summary>Leftovers from a previous release: driver records that are no longer read.</summary>
        public static string ProviderCountPar1 => Translated("fenladex_dde_provider_count_par1", "Obsolete providers: {0}");

        /// <summary>Test button.</summary>
        public static string Test => Translated("fenladex_dde_test", "Test…");

        /// <summary>Delete.</summary>
        public static string Delete => Translated("fenladex_dde_delete", "Delete…");

        /// <summary>Cancel.</summary>
        public static string Cancel => Translated("fenladex_dde_cancel", "Cancel");

        /// <summary>Save.</summary>
        public static string Save => Translated("fenladex_dde_save", "Save");

        /// <summary>Why the Delete button is disabled.</summary>
        public static string DeleteDisabledDiscovery => Translated("fenladex_dde_del_disabled_disc", "A database in the settings file discovery maintains is not deleted here; untick it on the Discover Databases window to leave it out.");

        /// <summary>Edit as text.</summary>
        public static string EditAsText => Translated("fenladex_dde_edit_as_text", "Edit as text");

        /// <summary>A link under the question fields to the attributes that are not among them.</summary>
        public static string MoreAttributesPar1 => Translated("fenladex_dde_more_attrs_par1", "{0} more attributes of this driver…");

        /// <summary>OK.</summary>
        public static string Ok => Translated("fenladex_dde_ok", "OK");

        /// <summary>Title of the window which adds a database.</summary>
        public static string AddDatabase => Translated("fenladex_dde_add_database", "Add Database");

        /// <summary>Title of the data container chooser.</summary>
        public static string ChooserTitle => Translated("fenladex_dde_chooser_title", "Attributes of the Driver");

        /// <summary>Heading of the data container chooser.</summary>
        public static string ChooserHeaderPar1 => Translated("fenladex_dde_chooser_head_par2", "{0} Attributes");

        /// <summary>Search field of the data container chooser.</summary>
        public static string ChooserSearch => Translated("fenladex_dde_chooser_search", "Search the label, the code and the description");

        /// <summary>Check box of the data container chooser.</summary>
        public static string ChooserOnlySet => Translated("fenladex_dde_chooser_only_set3", "Hide Unset");

        /// <summary>Category list of the data container chooser.</summary>
        public static string ChooserCategories => Translated("fenladex_dde_chooser_cats", "Categories");

        /// <summary>Grid of the data container chooser.</summary>
        public static string ChooserGrid => Translated("fenladex_dde_chooser_grid", "Attributes of this driver");

        /// <summary>Column of the data container chooser.</summary>
        public static string ChooserAttribute => Translated("fenladex_dde_chooser_attribute", "Attribute");

        /// <summary>Column title of the value column of the data container chooser.</summary>
        public static string ChooserValue => Translated("fenladex_dde_chooser_value", "Value");

        /// <summary>Why a value that is no fraction is turned back.</summary>
        public static string FractionNotANumber => Translated("fenladex_dde_fraction_not_a_number", "Not a number. A fraction such as 0.1 is expected.");

        /// <summary>Column of the data container chooser.</summary>
        public static string ChooserDefault => Translated("fenladex_dde_chooser_default2", "Default");

        /// <summary>Column of the data container chooser.</summary>
        public static string ChooserCategory => Translated("fenladex_dde_chooser_category", "Category");

        /// <summary>Column of the data container chooser.</summary>
        public static string ChooserCode => Translated("fenladex_dde_chooser_code", "Code");

        /// <summary>Tip of the clear button of the data container chooser.</summary>
        public static string ChooserClearPar1 => Translated("fenladex_dde_chooser_clear_par1", "Take {0} back to whatever the driver uses");

        /// <summary>Tip of the data container chooser.</summary>
        public static string ChooserOnlySetWhy => Translated("fenladex_dde_chooser_only_why", "Ticked, the list holds only the attributes which have a value in this connection string. The others are not gone and come back when the tick comes off.");

        /// <summary>Column of the data container chooser.</summary>
        public static string ChooserClearColumn => Translated("fenladex_dde_chooser_clear_col", "Clear");

        /// <summary>Group of the database editor and of the driver chooser.</summary>
        public static string Group => Translated("fenladex_dde_group", "Group");

        /// <summary>Driver of a data container.</summary>
        public static string Driver => Translated("fenladex_dde_driver", "Driver");

        /// <summary>Alias of the data container editor and of the groups window.</summary>
        public static string Alias => Translated("fenladex_dde_alias", "Alias");

        /// <summary>Sort order.</summary>
        public static string Order => Translated("fenladex_dde_order", "Order");

        /// <summary>Duplicate.</summary>
        public static string Duplicate => Translated("fenladex_dde_duplicate", "Duplicate");

        /// <summary>Columns heading on the database editor.</summary>
        public static string DataContainers => Translated("fenladex_dde_data_containers", "Data containers of this database");

        /// <summary>How the attributes of the data container chooser are ordered.</summary>
        public static string ChooserOrderExplanation => Translated("fenladex_dde_chooser_order_ex2", "What you set stands first, then the categories from where is it to what support needs, and within a category the order the driver gives. Searching does not change the order, so an attribute you find here is where you will look for it next time. Only a value you set is written into the connection string; Clear is the way back out.");

        /// <summary>New database.</summary>
        public static string WizardTitle => Translated("fenladex_dde_wizard_title", "New Database");

        /// <summary>First step of the wizard.</summary>
        public static string WizardStep1 => Translated("fenladex_dde_wizard_step1", "A database is what you log on to. Give it a name you will recognise and choose the group it belongs under.");

        /// <summary>Step of the wizard: the type of data container.</summary>
        public static string WizardStepKind => Translated("fenladex_dde_wizard_kind2", "A database has one or more data containers to exchange data with. Choose the type of data container:");

        /// <summary>Step of the wizard.</summary>
        public static string WizardStepDriver => Translated("fenladex_dde_wizard_driver", "Which driver reaches the platform?");

        /// <summary>Step of the wizard.</summary>
        public static string WizardStepConnection => Translated("fenladex_dde_wizard_conn", "Where is the platform, and who are you on it?");

        /// <summary>Step of the wizard.</summary>
        public static string WizardStepLogOn => Translated("fenladex_dde_wizard_logon", "What does the log-on window ask for, and what does it offer?");

        /// <summary>Title of the driver chooser.</summary>
        public static string DriverChooserTitle => Translated("fenladex_dde_driver_select", "Select Driver");

        /// <summary>Explanation on the driver chooser.</summary>
        public static string DriverChooserExplanation => Translated("fenladex_dde_driver_chooser_par", "A data container reaches one platform, and the driver is what reaches it. The connection itself is asked for on the page behind this window.");

        /// <summary>Choose the driver.</summary>
        public static string DriverChoose => Translated("fenladex_dde_driver_take", "Select");

        /// <summary>Checking the driver choice: none, or one not covered.</summary>
        public static string DriverChooseWhy => Translated("fenladex_dde_driver_choose_why", "Select a driver your licence covers.");

        /// <summary>Tip: hold and drag a group to another position or another parent.</summary>
        public static string DragGroup => Translated("fenladex_dde_drag_group2", "Hold and drag to put this group in another place");

        /// <summary>Tip: hold and drag a database to another position or another group.</summary>
        public static string DragDatabase => Translated("fenladex_dde_drag_database2", "Hold and drag to put this database in another place or in another group");

        /// <summary>Accessibility name of the group tree.</summary>
        public static string GroupList => Translated("fenladex_dde_group_list", "The database groups");

        /// <summary>Box around the driver on the page of the connection.</summary>
        public static string DriverCard => Translated("fenladex_dde_driver_card", "Chosen Driver");

        /// <summary>Label of the driver's name in the settings file, on the driver card.</summary>
        public static string DriverTechnicalName => Translated("fenladex_dde_driver_tech_name", "Name in the settings file");

        /// <summary>Node of the Draritix Cloud Credentials Server.</summary>
        public static string CredentialsNode => Translated("fenladex_dde_cred_node", "Draritix Credentials Server");

        /// <summary>Label of the database on the Draritix Cloud Credentials Server.</summary>
        public static string CredentialsDatabase => Translated("fenladex_dde_cred_database", "Database");

        /// <summary>Hint of the database box.</summary>
        public static string CredentialsDatabaseHint => Translated("fenladex_dde_cred_db_hint", "The URL segment the cloud knows the database by, such as 'my-company-exact'.");

        /// <summary>Label.</summary>
        public static string CredentialsServer => Translated("fenladex_dde_cred_server", "Credentials Server");

        /// <summary>Hint.</summary>
        public static string CredentialsServerHint => Translated("fenladex_dde_cred_server_hint", "Leave empty for the standard server at auth.service.example.");

        /// <summary>Label of the alias list of the cloud shortcut.</summary>
        public static string CredentialsContainers => Translated("fenladex_dde_cred_containers", "Data Containers");

        /// <summary>Hint of the alias list.</summary>
        public static string CredentialsContainersHint => Translated("fenladex_dde_cred_cont_hint", "A comma-separated list of aliases; an asterisk is all of them.");

        /// <summary>Pages of the database.</summary>
        public static string PagesOfDatabase => Translated("fenladex_dde_pages_database", "Pages of the database");

        /// <summary>Pages of the data container.</summary>
        public static string PagesOfDataContainer => Translated("fenladex_dde_pages_data_cont", "Pages of the data container");

        /// <summary>Why a step cannot be left yet.</summary>
        public static string NextWhy => Translated("fenladex_dde_next_why", "Answer what this step asks first.");

        /// <summary>Why a database cannot be saved yet.</summary>
        public static string FinishWhy => Translated("fenladex_dde_finish_why", "A database is saved once it reads from at least one platform.");

        /// <summary>Last step of the wizard.</summary>
        public static string WizardStepSave => Translated("fenladex_dde_wizard_save", "This is what the database will hold. Add another data container if it reads from more than one platform.");

        /// <summary>One way a database reads from a platform.</summary>
        public static string KindDirect => Translated("fenladex_dde_kind_direct", "A platform reached directly with a driver");

        /// <summary>What the platform direct way is.</summary>
        public static string KindDirectExplanation => Translated("fenladex_dde_kind_direct_expl", "You name the platform and the driver, and this product connects to it. This is what a database on a server of your own is.");

        /// <summary>The other way.</summary>
        public static string KindCredentials => Translated("fenladex_dde_kind_creds", "The data containers of an Draritix Cloud database");

        /// <summary>What the cloud way is.</summary>
        public static string KindCredentialsExplanation => Translated("fenladex_dde_kind_creds_expl", "You name a database on Draritix Cloud and a service account, and the Draritix Credentials Server hands over the platforms behind it.");

        /// <summary>No way has been chosen yet.</summary>
        public static string KindUndecided => Translated("fenladex_dde_kind_undecided", "Choose the first unless your organisation manages its databases on Draritix Cloud.");

        /// <summary>Search field of the driver chooser.</summary>
        public static string DriverSearch => Translated("fenladex_dde_driver_search", "Search the drivers");

        /// <summary>The list of drivers.</summary>
        public static string DriverList => Translated("fenladex_dde_driver_list", "The drivers this product ships");

        /// <summary>Why an unlicensed driver is shown but cannot be taken.</summary>
        public static string DriverUnlicensedExplanation => Translated("fenladex_dde_driver_unlic_expl", "A driver your licence does not cover is listed and greyed, so that you can see the platform is reachable and what it takes.");

        /// <summary>Adds another data container.</summary>
        public static string AddDataContainer => Translated("fenladex_dde_add_data_cont", "Add another data container");

        /// <summary>Where a database from the wizard is stored, and that its file is kept first.</summary>
        public static string WizardTargetFilePar1 => Translated("fenladex_dde_wizard_file_par1", "The database is stored in your own settings file, {0}. A copy of that file is written to the backup folder first.");

        /// <summary>Back through the wizard.</summary>
        public static string Back => Translated("fenladex_dde_back", "Back");

        /// <summary>Next page of the wizard.</summary>
        public static string Next => Translated("fenladex_dde_next", "Next");

        /// <summary>Writes the database and leaves the wizard.</summary>
        public static string Finish => Translated("fenladex_dde_finish", "Finish");

        /// <summary>Heading of the list in the test window.</summary>
        public static string TestRows => Translated("fenladex_dde_test_rows", "The data containers of this database and how far each got");

        /// <summary>Duration of a data container's test, in milliseconds.</summary>
        public static string TestDurationPar1 => Translated("fenladex_dde_test_dur_par1", "{0:N0} ms");

        /// <summary>Runs every data container at once.</summary>
        public static string TestAll => Translated("fenladex_dde_test_all", "Test");

        /// <summary>Stops the test.</summary>
        public static string TestCancel => Translated("fenladex_dde_test_cancel", "Cancel Test");

        /// <summary>Puts the details of one row on the clipboard.</summary>
        public static string TestCopyDetails => Translated("fenladex_dde_test_copy", "Copy Details");

        /// <summary>Title of the details panel.</summary>
        public static string TestDetails => Translated("fenladex_dde_test_details", "Details of the Selected Data Container");

        /// <summary>Nothing selected: the panel says so instead of showing empty boxes.</summary>
        public static string TestDetailsNoSelection => Translated("fenladex_dde_test_det_none", "Select a data container to see what it reported.");

        /// <summary>Label of the row title field.</summary>
        public static string TestDetailsRow => Translated("fenladex_dde_test_det_row", "Data Container");

        /// <summary>State of the selected row.</summary>
        public static string TestDetailsState => Translated("fenladex_dde_test_det_state", "State");

        /// <summary>Duration of the selected row.</summary>
        public static string TestDetailsDuration => Translated("fenladex_dde_test_det_dur", "Duration");

        /// <summary>Message code of the selected row.</summary>
        public static string TestDetailsMessageCode => Translated("fenladex_dde_test_det_code", "Message Code");

        /// <summary>Platform version reported.</summary>
        public static string TestDetailsVersion => Translated("fenladex_dde_test_det_version", "Version");

        /// <summary>Error of the selected row.</summary>
        public static string TestDetailsError => Translated("fenladex_dde_test_det_error", "Error");

        /// <summary>Kind of request of the selected row.</summary>
        public static string TestDetailsKindRequest => Translated("fenladex_dde_test_det_kind", "Kind of Request");

        /// <summary>Natural key of the selected row.</summary>
        public static string TestDetailsNaturalKey => Translated("fenladex_dde_test_det_nat_key", "Natural Key");

        /// <summary>Shuts the window.</summary>
        public static string Close => Translated("fenladex_dde_close", "Close");

        /// <summary>Confirms a delete.</summary>
        public static string DeleteConfirm => Translated("fenladex_dde_delete_confirm", "Delete");

        /// <summary>Title of the settings files window.</summary>
        public static string FilesTitle => Translated("fenladex_dde_files_title", "Settings Files");

        /// <summary>Where the settings files live.</summary>
        public static string FilesFolderPar1 => Translated("fenladex_dde_files_folder_par1", "Location: {0}");

        /// <summary>How a database is moved to another file.</summary>
        public static string FilesDragHint => Translated("fenladex_dde_files_drag_hint", "A database is moved to another file by dragging it onto that file above, which only takes it when it can be written.");

        /// <summary>Accessible name of the files grid.</summary>
        public static string FilesGrid => Translated("fenladex_dde_files_grid", "The settings files this product reads");

        /// <summary>Column of the files grid.</summary>
        public static string FilesFile => Translated("fenladex_dde_files_file", "File");

        /// <summary>Column of the files grid.</summary>
        public static string FilesDatabases => Translated("fenladex_dde_files_databases", "Databases");

        /// <summary>Column of the files grid.</summary>
        public static string FilesGroups => Translated("fenladex_dde_files_groups", "Groups");

        /// <summary>Column of the files grid.</summary>
        public static string FilesState => Translated("fenladex_dde_files_state", "State");

        /// <summary>Column of the files grid.</summary>
        public static string FilesWritable => Translated("fenladex_dde_files_writable", "Writable");

        /// <summary>Column of the files grid.</summary>
        public static string FilesLastWrite => Translated("fenladex_dde_files_last_write", "Last Written");

        /// <summary>Why one file wins over another, and how a database is left out.</summary>
        public static string FilesPrecedence => Translated("fenladex_dde_files_precedence", "Yours is the file this product writes the databases you make into; every other file is from elsewhere - deployed, downloaded, imported or written by an earlier release. When two files define the same database, the one later in file name order wins, and the file maintained by discovery loses to every other.");

        /// <summary>Heading of the detail pane.</summary>
        public static string FilesDetail => Translated("fenladex_dde_files_detail", "The databases of the selected file");

        /// <summary>Column of the files detail grid.</summary>
        public static string FilesDatabase => Translated("fenladex_dde_files_database", "Database");

        /// <summary>Column of the files detail grid.</summary>
        public static string FilesDataContainers => Translated("fenladex_dde_files_dcs", "Data Containers");

        /// <summary>Column of the files detail grid.</summary>
        public static string FilesWins => Translated("fenladex_dde_files_wins", "Available");

        /// <summary>Value of the Available column.</summary>
        public static string FilesWinsYes => Translated("fenladex_dde_files_wins_yes", "Yes");

        /// <summary>Value of the Available column, with the file whose definition wins instead.</summary>
        public static string FilesWinsNoPar1 => Translated("fenladex_dde_files_wins_no_par1", "No, definition in {0} is used.");

        /// <summary>Column of the files detail grid.</summary>
        public static string FilesIdentifier => Translated("fenladex_dde_files_identifier", "Identifier");

        /// <summary>Toolbar button of the files window.</summary>
        public static string FilesOpenFolder => Translated("fenladex_dde_files_open_folder", "Open Folder");

        /// <summary>Toolbar button.</summary>
        public static string FilesRefresh => Translated("fenladex_dde_files_refresh", "Refresh");

        /// <summary>Toolbar button.</summary>
        public static string FilesTidyIdentifiers => Translated("fenladex_dde_files_tidy_ids", "Repair Identifications");

        /// <summary>Why a duplicated identification matters.</summary>
        public static string FilesTidyIdentifiersWhy => Translated("fenladex_dde_files_tidy_ids_why", "A settings file put together by copying a definition leaves two databases with one identification. That identification is what a favourite and the database last opened fall back on when a name changes, so one of the two then opens instead of the other, or the favourite disappears. This gives every database an identification of its own, leaving the one a favourite names as it is.");

        /// <summary>Toolbar button.</summary>
        public static string FilesNewFile => Translated("fenladex_dde_files_new_file", "New File…");

        /// <summary>Toolbar button.</summary>
        public static string FilesImportFile => Translated("fenladex_dde_files_import", "Import File…");

        /// <summary>Toolbar button.</summary>
        public static string FilesRenameFile => Translated("fenladex_dde_files_rename", "Rename…");

        /// <summary>Toolbar button.</summary>
        public static string FilesMoveDatabase => Translated("fenladex_dde_files_move_db", "Move Database…");

        /// <summary>Why a file operation was not possible.</summary>
        public static string FilesSelectionWhy => Translated("fenladex_dde_files_selection_why", "Select a file which can be written, and a database in it.");

        /// <summary>File choices of the import dialog.</summary>
        public static string FilesFilter => Translated("fenladex_dde_files_filter", "Settings files (settings*.json)|settings*.json|All files (*.*)|*.*");

    }
}
