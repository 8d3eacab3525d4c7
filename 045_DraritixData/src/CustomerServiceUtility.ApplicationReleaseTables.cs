/*
 * Builds the table specifications for five customer service tables: application releases, the
 * modules and requirements frozen with each release, module languages and user messages. Every
 * method follows the same sequence on the object returned by NewTableSpecification. It sets the
 * Documentation text, adds columns with AddColumn, calls AddDefaultCentralLoggingMetrics, appends
 * indexes to Indexes, and returns that object. The release tables refer to each other through uid
 * columns: release modules and release requirements carry the ars_uid of their release, and
 * release modules carry the mle_uid of their module language. User messages stand alone, with a
 * wide set of match patterns that decide who sees each message.
 */
using Draritix.Basics;


namespace Draritix.Data;

/// <summary>
/// Utilities for the customer service tables of Draritix Data Repository V9.
/// </summary>
public static partial class CustomerServiceUtility
{
    /// <summary>
    /// Returns predefined metadata of table CS_APPLICATION_RELEASES of Draritix Data Repository V9 (customer service area).
    /// </summary>
    /// <returns>Table specification of CS_APPLICATION_RELEASES.</returns>
    public static TableSpecification GetCsApplicationReleasesTableSpecificationV9(GlobalState owner, ExecutionOptions? executionOptions, IProviderManager manager)
    {
        // Starts the release table from its name and code constants. Every later step changes this
        // one object, and that object is what the caller receives.
        var tableMetaspecification = NewTableSpecification(owner, executionOptions, CsApplicationReleasesTableName, CsApplicationReleasesTableCode);

        // The Documentation text says a release freezes what installations run, which is why
        // several columns below are copies taken at release time.
        tableMetaspecification.Documentation = "Releases of an application: what installations run, frozen at the moment of release.";

        // The column named by CsUnmappedIuidsTableCode holds the release identifier as a guid, and
        // cs_ars_uk_uid below makes it unique. The boolean after the three size positions is false
        // here. It is true only on columns whose documentation allows them to be empty, such as
        // date_released.
        AddColumn(owner, executionOptions, tableMetaspecification, CsUnmappedIuidsTableCode, "guid", null, null, null, false, null, null, null, null, "Unique identifier of the release.");
        // app_uid links the release to its application in cs_applications. It is also the leading
        // column of the natural key cs_ars_nk.
        AddColumn(owner, executionOptions, tableMetaspecification, "app_uid", "guid", null, null, null, false, null, null, null, null, "Unique identifier of the application in cs_applications.");
        // Codes are limited to 60 characters and are unique only within one application, through
        // cs_ars_nk. Release 1.4 may exist under two applications, but only once under each.
        AddColumn(owner, executionOptions, tableMetaspecification, "release_code", "string", 60, null, null, false, null, null, null, null, "Code of the release, unique within the application, such as 1.4.");
        // The default is passed as the quoted literal 'DRAFT', whereas boolean and numeric
        // defaults elsewhere are unquoted, as with false or 0. A new row therefore starts as a
        // draft. The length of 10 fits the longest documented state, WITHDRAWN, which has nine
        // characters.
        AddColumn(owner, executionOptions, tableMetaspecification, "state", "string", 10, null, null, false, "'DRAFT'", null, null, null, "State of the release: DRAFT, RELEASED or WITHDRAWN.");
        // The boolean is true because this column stays empty while the release is a draft. It is
        // filled with a UTC moment once the release is made.
        AddColumn(owner, executionOptions, tableMetaspecification, "date_released", "datetime", null, null, null, true, null, null, null, null, "Moment in UTC the release was made; empty while it is a draft.");
        // No length is given, unlike the startup copies below, which are capped at 32000.
        AddColumn(owner, executionOptions, tableMetaspecification, "release_notes", "string", null, null, null, true, null, null, null, null, "Notes on the release in Markdown.");
        // This and the next two columns each allow 32000 characters. Because they hold copies
        // taken at release time, later edits to the application's own startup scripts do not
        // change what an existing release runs.
        AddColumn(owner, executionOptions, tableMetaspecification, "startup_sql", "string", 32000, null, null, true, null, null, null, null, "Copy of startup_sql of the application at the moment of release.");
        AddColumn(owner, executionOptions, tableMetaspecification, "managed_startup_sql", "string", 32000, null, null, true, null, null, null, null, "Copy of managed_startup_sql of the application at the moment of release.");
        AddColumn(owner, executionOptions, tableMetaspecification, "staff_startup_sql", "string", 32000, null, null, true, null, null, null, null, "Copy of staff_startup_sql of the application at the moment of release.");

        // Called after all of the table's own columns and before its indexes, with the same false
        // and true arguments in every method here.
        AddDefaultCentralLoggingMetrics(owner, executionOptions, manager, tableMetaspecification, false, true);

        // The table gets four indexes: a primary key on ID_COLUMN, a unique index on the
        // identifier column, a unique index on ORIG_SYSTEM_REFERENCE and the natural key. The
        // boolean after the index name is true on all four.
        tableMetaspecification.Indexes.Add(new IndexSpecification(owner, executionOptions, "cs_ars_pk", true, new string[]{ID_COLUMN}));
        tableMetaspecification.Indexes.Add(new IndexSpecification(owner, executionOptions, "cs_ars_uk_uid", true, new string[]{CsUnmappedIuidsTableCode}));
        tableMetaspecification.Indexes.Add(new IndexSpecification(owner, executionOptions, "cs_ars_uk_ose", true, new string[]{ORIG_SYSTEM_REFERENCE}));
        // Inserting a second release 1.4 with the same app_uid violates this pair. The same
        // release_code under another app_uid does not.
        tableMetaspecification.Indexes.Add(new IndexSpecification(owner, executionOptions, "cs_ars_nk", true, new string[]{"app_uid", "release_code"}));

        return tableMetaspecification;
    }

    /// <summary>
    /// Returns predefined metadata of table CS_APPLICATION_RELEASE_MODULES of Draritix Data Repository V9 (customer service area).
    /// </summary>
    /// <returns>Table specification of CS_APPLICATION_RELEASE_MODULES.</returns>
    public static TableSpecification GetCsApplicationReleaseModulesTableSpecificationV9(GlobalState owner, ExecutionOptions? executionOptions, IProviderManager manager)
    {
        // Same build sequence as the release table. Each row is a copy of one module taken when a
        // release is made.
        var tableMetaspecification = NewTableSpecification(owner, executionOptions, CsApplicationReleaseModulesTableName, CsApplicationReleaseModulesTableCode);

        tableMetaspecification.Documentation = "Frozen copy of each module of an application at the moment of a release.";

        AddColumn(owner, executionOptions, tableMetaspecification, CsUnmappedIuidsTableCode, "guid", null, null, null, false, null, null, null, null, "Unique identifier of the release module.");
        // ars_uid ties the copy to its row in cs_application_releases and leads the natural key
        // cs_arm_nk.
        AddColumn(owner, executionOptions, tableMetaspecification, "ars_uid", "guid", null, null, null, false, null, null, null, null, "Unique identifier of the release in cs_application_releases.");
        // ame_uid keeps the link to the live module. The code, source_code and executable_flag
        // columns hold the values as they stood at release time, so later edits to the module
        // leave this row unchanged.
        AddColumn(owner, executionOptions, tableMetaspecification, "ame_uid", "guid", null, null, null, false, null, null, null, null, "Unique identifier of the module in cs_application_modules that was copied.");
        AddColumn(owner, executionOptions, tableMetaspecification, "code", "string", 60, null, null, false, null, null, null, null, "Code of the module at the moment of release.");
        // No length is given and the column may be empty, unlike code, which is mandatory and
        // limited to 60 characters.
        AddColumn(owner, executionOptions, tableMetaspecification, "source_code", "string", null, null, null, true, null, null, null, null, "Source code of the module at the moment of release.");
        // The default false is passed unquoted, so a copied module counts as not runnable unless
        // the flag is set.
        AddColumn(owner, executionOptions, tableMetaspecification, "executable_flag", "boolean", null, null, null, false, "false", null, null, null, "Whether the module could be run at the moment of release.");
        // A mandatory link to the language of the module in cs_module_languages, the table built
        // by GetCsModuleLanguagesTableSpecificationV9.
        AddColumn(owner, executionOptions, tableMetaspecification, "mle_uid", "guid", null, null, null, false, null, null, null, null, "Unique identifier of the module language in cs_module_languages of the module.");

        AddDefaultCentralLoggingMetrics(owner, executionOptions, manager, tableMetaspecification, false, true);

        tableMetaspecification.Indexes.Add(new IndexSpecification(owner, executionOptions, "cs_arm_pk", true, new string[]{ID_COLUMN}));
        tableMetaspecification.Indexes.Add(new IndexSpecification(owner, executionOptions, "cs_arm_uk_uid", true, new string[]{CsUnmappedIuidsTableCode}));
        tableMetaspecification.Indexes.Add(new IndexSpecification(owner, executionOptions, "cs_arm_uk_ose", true, new string[]{ORIG_SYSTEM_REFERENCE}));
        // Module codes are unique within one release. Two modules coded X in the same release
        // clash, while the same code in two different releases does not.
        tableMetaspecification.Indexes.Add(new IndexSpecification(owner, executionOptions, "cs_arm_nk", true, new string[]{"ars_uid", "code"}));

        return tableMetaspecification;
    }

    /// <summary>
    /// Returns predefined metadata of table CS_APPLICATION_RELEASE_REQUIREMENTS of Draritix Data Repository V9 (customer service area).
    /// </summary>
    /// <returns>Table specification of CS_APPLICATION_RELEASE_REQUIREMENTS.</returns>
    public static TableSpecification GetCsApplicationReleaseRequirementsTableSpecificationV9(GlobalState owner, ExecutionOptions? executionOptions, IProviderManager manager)
    {
        // Builds the release requirement table. Only mandatory_flag is copied into each row. The
        // bindings stay on the row in cs_application_requirements that amr_uid points to.
        var tableMetaspecification = NewTableSpecification(owner, executionOptions, CsApplicationReleaseRequirementsTableName, CsApplicationReleaseRequirementsTableCode);

        tableMetaspecification.Documentation = "Requirements a release of an application needs, frozen at the moment of release.";

        AddColumn(owner, executionOptions, tableMetaspecification, CsUnmappedIuidsTableCode, "guid", null, null, null, false, null, null, null, null, "Unique identifier of the release requirement.");
        AddColumn(owner, executionOptions, tableMetaspecification, "ars_uid", "guid", null, null, null, false, null, null, null, null, "Unique identifier of the release in cs_application_releases.");
        // amr_uid is mandatory and is indexed both in the natural key and on its own below.
        AddColumn(owner, executionOptions, tableMetaspecification, "amr_uid", "guid", null, null, null, false, null, null, null, null, "Unique identifier of the requirement in cs_application_requirements the release needs; bindings stay on the requirement.");
        // The default is true, so a requirement counts as mandatory unless it is stored otherwise.
        // Keeping a copy means a later change to the requirement does not alter what an existing
        // release demanded.
        AddColumn(owner, executionOptions, tableMetaspecification, "mandatory_flag", "boolean", null, null, null, false, "true", null, null, null, "Copy of mandatory_flag of the requirement at the moment of release.");

        AddDefaultCentralLoggingMetrics(owner, executionOptions, manager, tableMetaspecification, false, true);

        tableMetaspecification.Indexes.Add(new IndexSpecification(owner, executionOptions, "cs_arq_pk", true, new string[]{ID_COLUMN}));
        tableMetaspecification.Indexes.Add(new IndexSpecification(owner, executionOptions, "cs_arq_uk_uid", true, new string[]{CsUnmappedIuidsTableCode}));
        tableMetaspecification.Indexes.Add(new IndexSpecification(owner, executionOptions, "cs_arq_uk_ose", true, new string[]{ORIG_SYSTEM_REFERENCE}));
        // Each requirement may appear at most once per release.
        tableMetaspecification.Indexes.Add(new IndexSpecification(owner, executionOptions, "cs_arq_nk", true, new string[]{"ars_uid", "amr_uid"}));
        // This is the only non-unique index on the release tables. cs_arq_nk leads with ars_uid,
        // so it does not serve a search by amr_uid alone, such as finding every release that needs
        // a given requirement.
        tableMetaspecification.Indexes.Add(new IndexSpecification(owner, executionOptions, "cs_arq_amr_fk", false, new string[]{"amr_uid"}));

        return tableMetaspecification;
    }

    /// <summary>
    /// Returns predefined metadata of table CS_MODULE_LANGUAGES of Draritix Data Repository V9 (customer service area).
    /// </summary>
    /// <returns>Table specification of CS_MODULE_LANGUAGES.</returns>
    public static TableSpecification GetCsModuleLanguagesTableSpecificationV9(GlobalState owner, ExecutionOptions? executionOptions, IProviderManager manager)
    {
        // Builds the module language table that release modules point to through mle_uid.
        var tableMetaspecification = NewTableSpecification(owner, executionOptions, CsModuleLanguagesTableName, CsModuleLanguagesTableCode);

        tableMetaspecification.Documentation = "Languages in which the modules of an application are written.";

        AddColumn(owner, executionOptions, tableMetaspecification, CsUnmappedIuidsTableCode, "guid", null, null, null, false, null, null, null, null, "Unique identifier of the module language.");
        // The code is limited to 30 characters and is unique through cs_mle_nk. The name, up to 60
        // characters, is the text shown to users.
        AddColumn(owner, executionOptions, tableMetaspecification, "code", "string", 30, null, null, false, null, null, null, null, "Code of the module language.");
        AddColumn(owner, executionOptions, tableMetaspecification, "name", "string", 60, null, null, false, null, null, null, null, "Name of the module language as shown to users, such as P/SQL.");
        AddColumn(owner, executionOptions, tableMetaspecification, "description", "string", 250, null, null, true, null, null, null, null, "Description of the module language.");
        // This column may be empty, which the documentation uses for a language whose modules
        // produce no typed output.
        AddColumn(owner, executionOptions, tableMetaspecification, "mime_content_type", "string", 250, null, null, true, null, null, null, null, "MIME content type of the output of a module in this language, such as text/html; empty when it has none.");
        // The decimal with 15 and 0 after the empty length position holds whole numbers, and the
        // default is 0. Languages with 10 and 20 list 10 first. Rows left at 0 come before both,
        // but this column does not order them among themselves.
        AddColumn(owner, executionOptions, tableMetaspecification, "sorting_order", "decimal", null, 15, 0, false, "0", null, null, null, "Position of the module language in lists, lowest first.");

        AddDefaultCentralLoggingMetrics(owner, executionOptions, manager, tableMetaspecification, false, true);

        // Here the natural key is added before the primary key. In the other tables the primary
        // key comes first, and the Indexes list keeps the order of these Add calls.
        tableMetaspecification.Indexes.Add(new IndexSpecification(owner, executionOptions, "cs_mle_nk", true, new string[]{"code"}));
        tableMetaspecification.Indexes.Add(new IndexSpecification(owner, executionOptions, "cs_mle_pk", true, new string[]{ID_COLUMN}));
        tableMetaspecification.Indexes.Add(new IndexSpecification(owner, executionOptions, "cs_mle_uk_uid", true, new string[]{CsUnmappedIuidsTableCode}));
        tableMetaspecification.Indexes.Add(new IndexSpecification(owner, executionOptions, "cs_mle_uk_ose", true, new string[]{ORIG_SYSTEM_REFERENCE}));

        return tableMetaspecification;
    }

    /// <summary>
    /// Returns predefined metadata of table CS_USER_MESSAGES of Draritix Data Repository V9 (customer service area).
    /// </summary>
    /// <returns>Table specification of CS_USER_MESSAGES.</returns>
    public static TableSpecification GetCsUserMessagesTableSpecificationV9(GlobalState owner, ExecutionOptions? executionOptions, IProviderManager manager)
    {
        // Builds the user message table. Each row holds its text, display period, show limits and
        // a set of match columns. Per its documentation, a message is shown only when every
        // pattern matches the caller. Because the patterns default to %, a new row matches
        // everyone until they are narrowed.
        var tableMetaspecification = NewTableSpecification(owner, executionOptions, CsUserMessagesTableName, CsUserMessagesTableCode);

        tableMetaspecification.Documentation = "Messages which are shown to users, with their severity, text, actions and period of display.";
        // An optional whole number of up to 15 digits. It is documented as not used and as -1 on
        // current messages.
        AddColumn(owner, executionOptions, tableMetaspecification, "seq", "decimal", null, 15, 0, true, null, null, null, null, "Sequence number of the message, which is not used; -1 on current messages.");
        // A single char with the quoted default 'I', so an unspecified severity is information.
        AddColumn(owner, executionOptions, tableMetaspecification, "lvl", "char", 1, null, null, false, "'I'", null, null, null, "Severity of the message: E for error, W for warning, I for information, D for debug or M for marketing.");
        AddColumn(owner, executionOptions, tableMetaspecification, "message_code", "string", 250, null, null, false, null, null, null, null, "Message code of the message, which identifies its kind.");
        // Limited to 4000 characters. It is translated for the user only when the text holds
        // translation codes.
        AddColumn(owner, executionOptions, tableMetaspecification, "txt", "string", 4000, null, null, false, null, null, null, null, "Text shown to the user, translated into the language of the user when it holds translation codes.");
        AddColumn(owner, executionOptions, tableMetaspecification, "action1_text", "string", 4000, null, null, true, null, null, null, null, "Text on the first action button.");
        AddColumn(owner, executionOptions, tableMetaspecification, "action1_url", "string", 4000, null, null, true, null, null, null, null, "URL on the first action button.");
        // date_start is mandatory and date_end may be empty. A row with a start and no end is
        // shown from its start onwards without limit.
        AddColumn(owner, executionOptions, tableMetaspecification, "date_start", "datetime", null, null, null, false, null, null, null, null, "Moment from which the message is shown.");
        AddColumn(owner, executionOptions, tableMetaspecification, "date_end", "datetime", null, null, null, true, null, null, null, null, "Moment after which the message is no longer shown; empty when it has no end.");
        // The default false means a message informs without stopping the application or logging
        // the user off.
        AddColumn(owner, executionOptions, tableMetaspecification, "close_application_flag", "boolean", null, null, null, false, "false", null, null, null, "Whether the message blocks use, so that the application stops or logs the user off after showing it.");
        // Empty means no limit and 0 means never, so 0 and empty behave oppositely. With 8 and 0
        // in the precision and scale positions, the largest value is 99,999,999.
        AddColumn(owner, executionOptions, tableMetaspecification, "max_number_of_shows", "decimal", null, 8, 0, true, null, null, null, null, "Maximum number of times the message is shown; empty for no limit and 0 for never.");
        // With max_number_of_shows 3 and this column at 86400, the message appears at most three
        // times, at least a day apart. If max_number_of_shows is empty, this value is ignored.
        AddColumn(owner, executionOptions, tableMetaspecification, "time_between_shows_sec", "decimal", null, 8, 0, true, null, null, null, null, "Minimum number of seconds between two shows of the message, used only when max_number_of_shows is filled.");
        // This and the next three columns are one-character Y, N or % flags with the quoted
        // default '%'. For example, pat_is_trial Y with pat_is_free % shows the message on trial
        // licences whether or not they are free.
        AddColumn(owner, executionOptions, tableMetaspecification, "pat_is_trial", "string", 1, null, null, false, "'%'", null, null, null, "Whether the message is for trial licences: Y for trial licences only, N for other licences only or % for all.");
        AddColumn(owner, executionOptions, tableMetaspecification, "pat_is_free", "string", 1, null, null, false, "'%'", null, null, null, "Whether the message is for free licences: Y for free licences only, N for other licences only or % for all.");
        AddColumn(owner, executionOptions, tableMetaspecification, "pat_is_open_data", "string", 1, null, null, false, "'%'", null, null, null, "Whether the message is for Public Data licences: Y for Public Data licences only, N for other licences only or % for all.");
        AddColumn(owner, executionOptions, tableMetaspecification, "pat_is_consultant", "string", 1, null, null, false, "'%'", null, null, null, "Whether the message is for consultant licences: Y for consultant licences only, N for other licences only or % for all.");
        // This is the first of the 250-character text patterns, all of which default to '%'. Left
        // at %, the pattern matches any database user. Setting a specific value limits the message
        // to sessions whose user matches it.
        AddColumn(owner, executionOptions, tableMetaspecification, "pat_caller_user", "string", 250, null, null, false, "'%'", null, null, null, "Pattern that the user of the database session must match to show the message; % matches any text.");
        AddColumn(owner, executionOptions, tableMetaspecification, "pat_caller_appl_user", "string", 250, null, null, false, "'%'", null, null, null, "Pattern that the user logged on to the application must match to show the message; % matches any text.");
        AddColumn(owner, executionOptions, tableMetaspecification, "pat_caller_os_user", "string", 250, null, null, false, "'%'", null, null, null, "Pattern that the operating system user of the database session must match to show the message; % matches any text.");
        AddColumn(owner, executionOptions, tableMetaspecification, "pat_caller_machine", "string", 250, null, null, false, "'%'", null, null, null, "Pattern that the machine of the database session must match to show the message; % matches any text.");
        AddColumn(owner, executionOptions, tableMetaspecification, "pat_caller_module", "string", 250, null, null, false, "'%'", null, null, null, "Pattern that the module reported by the database session must match to show the message; % matches any text.");
        AddColumn(owner, executionOptions, tableMetaspecification, "pat_caller_action", "string", 250, null, null, false, "'%'", null, null, null, "Pattern that the action reported by the database session must match to show the message; % matches any text.");
        AddColumn(owner, executionOptions, tableMetaspecification, "pat_gui_os_user", "string", 250, null, null, false, "'%'", null, null, null, "Pattern that the operating system user running the user interface must match to show the message; % matches any text.");
        AddColumn(owner, executionOptions, tableMetaspecification, "pat_gui_machine", "string", 250, null, null, false, "'%'", null, null, null, "Pattern that the name of the machine running the user interface must match to show the message; % matches any text.");
        // This and the neighbouring gui patterns compare against values describing the user
        // interface side, while the caller patterns above compare against the database session.
        AddColumn(owner, executionOptions, tableMetaspecification, "pat_gui_module", "string", 250, null, null, false, "'%'", null, null, null, "Pattern that the identifier of the active user interface module must match to show the message; % matches any text.");
        AddColumn(owner, executionOptions, tableMetaspecification, "pat_gui_action", "string", 250, null, null, false, "'%'", null, null, null, "Pattern that the user interface action being performed must match to show the message; % matches any text.");
        AddColumn(owner, executionOptions, tableMetaspecification, "pat_pool_identity", "string", 250, null, null, false, "'%'", null, null, null, "Pattern that the pool identity of the user must match to show the message; % matches any text.");
        AddColumn(owner, executionOptions, tableMetaspecification, "pat_site", "string", 250, null, null, false, "'%'", null, null, null, "Pattern that the identifier of the data container must match to show the message; % matches any text.");
        // Both this and the external address pattern expect IPv6 notation, so a pattern must be
        // written in that notation to match.
        AddColumn(owner, executionOptions, tableMetaspecification, "pat_gui_ip_address_int", "string", 250, null, null, false, "'%'", null, null, null, "Pattern that the IP address of the machine of the user on its local network, in IPv6 notation, must match to show the message; % matches any text.");
        AddColumn(owner, executionOptions, tableMetaspecification, "pat_gui_ip_address_ext", "string", 250, null, null, false, "'%'", null, null, null, "Pattern that the IP address of the machine of the user as seen from the internet, in IPv6 notation, must match to show the message; % matches any text.");
        AddColumn(owner, executionOptions, tableMetaspecification, "pat_window_title", "string", 250, null, null, false, "'%'", null, null, null, "Pattern that the title of the active window must match to show the message; % matches any text.");
        AddColumn(owner, executionOptions, tableMetaspecification, "pat_draretro", "string", 250, null, null, false, "'%'", null, null, null, "Pattern that the Draritix installation identifier of the application must match to show the message; % matches any text.");
        AddColumn(owner, executionOptions, tableMetaspecification, "pat_provider_name", "string", 250, null, null, false, "'%'", null, null, null, "Pattern that the name of the active driver must match to show the message; % matches any text.");
        AddColumn(owner, executionOptions, tableMetaspecification, "pat_license_code", "string", 250, null, null, false, "'%'", null, null, null, "Pattern that the code of the licence must match to show the message; % matches any text.");
        AddColumn(owner, executionOptions, tableMetaspecification, "pat_license_key_identifier", "string", 250, null, null, false, "'%'", null, null, null, "Pattern that the identifier of the licence key must match to show the message; % matches any text.");
        // This matches the last network hop that sent the request. It may differ from
        // pat_gui_ip_address_ext, which matches the user's own machine as seen from the internet.
        AddColumn(owner, executionOptions, tableMetaspecification, "pat_ip_address_ext_sender", "string", 250, null, null, false, "'%'", null, null, null, "Pattern that the IP address of the last network hop that sent the request, in IPv6 notation, must match to show the message; % matches any text.");
        AddColumn(owner, executionOptions, tableMetaspecification, "pat_build_tag", "string", 250, null, null, false, "'%'", null, null, null, "Pattern that the build tag of the application must match to show the message; % matches any text.");
        AddColumn(owner, executionOptions, tableMetaspecification, "pat_version_number", "string", 250, null, null, false, "'%'", null, null, null, "Pattern that the version number of the application must match to show the message; % matches any text.");
        AddColumn(owner, executionOptions, tableMetaspecification, "pat_version_label", "string", 250, null, null, false, "'%'", null, null, null, "Pattern that the version label of the application must match to show the message; % matches any text.");
        // Only 'startup', 'afterlogon' and % are documented. % shows the message at both moments.
        AddColumn(owner, executionOptions, tableMetaspecification, "pat_event", "string", 250, null, null, false, "'%'", null, null, null, "Pattern for the moment the message is shown: 'startup' when the application starts, 'afterlogon' after logging on or % for both.");
        // Together with build_date_end, this bounds the application builds that see the message.
        // An empty bound leaves that side open, so two empty bounds admit every build.
        AddColumn(owner, executionOptions, tableMetaspecification, "build_date_start", "datetime", null, null, null, true, null, null, null, null, "Build date of the application from which the message is shown; empty for no lower limit.");
        AddColumn(owner, executionOptions, tableMetaspecification, "build_date_end", "datetime", null, null, null, true, null, null, null, null, "Build date of the application from which the message is no longer shown; empty for no upper limit.");
        // The pattern is documented in lower case, as in 'draritix', so a brand pattern should be
        // stored that way.
        AddColumn(owner, executionOptions, tableMetaspecification, "pat_brand", "string", 250, null, null, false, "'%'", null, null, null, "Pattern in lower case that the brand of the product must match to show the message, such as 'draritix'; % matches any text.");
        // The identifier column is added last here, after all patterns. In the other four tables
        // it is the first AddColumn call.
        AddColumn(owner, executionOptions, tableMetaspecification, CsUnmappedIuidsTableCode, "guid", null, null, null, false, null, null, null, null, "Unique identifier of the user message.");

        AddDefaultCentralLoggingMetrics(owner, executionOptions, manager, tableMetaspecification, false, true);

        // This table has no natural key index. Its ORIG_SYSTEM_REFERENCE index below passes false,
        // so unlike the other four tables it does not enforce distinct values.
        tableMetaspecification.Indexes.Add(new IndexSpecification(owner, executionOptions, "cs_ume_pk", true, new string[]{ID_COLUMN}));
        tableMetaspecification.Indexes.Add(new IndexSpecification(owner, executionOptions, "cs_ume_uk_ose", false, new string[]{ORIG_SYSTEM_REFERENCE}));
        tableMetaspecification.Indexes.Add(new IndexSpecification(owner, executionOptions, "cs_ume_uk_uid", true, new string[]{CsUnmappedIuidsTableCode}));
        // cs_ume_n1 to cs_ume_n10 are non-unique indexes on ten pattern columns covering site,
        // users, machine, installation, licence, addresses and pool identity. The remaining
        // patterns have no index of their own.
        tableMetaspecification.Indexes.Add(new IndexSpecification(owner, executionOptions, "cs_ume_n1", false, new string[]{"pat_site"}));
        tableMetaspecification.Indexes.Add(new IndexSpecification(owner, executionOptions, "cs_ume_n2", false, new string[]{"pat_caller_user"}));
        tableMetaspecification.Indexes.Add(new IndexSpecification(owner, executionOptions, "cs_ume_n3", false, new string[]{"pat_gui_os_user"}));
        tableMetaspecification.Indexes.Add(new IndexSpecification(owner, executionOptions, "cs_ume_n4", false, new string[]{"pat_gui_machine"}));
        tableMetaspecification.Indexes.Add(new IndexSpecification(owner, executionOptions, "cs_ume_n5", false, new string[]{"pat_draretro"}));
        tableMetaspecification.Indexes.Add(new IndexSpecification(owner, executionOptions, "cs_ume_n6", false, new string[]{"pat_license_code"}));
        tableMetaspecification.Indexes.Add(new IndexSpecification(owner, executionOptions, "cs_ume_n7", false, new string[]{"pat_license_key_identifier"}));
        tableMetaspecification.Indexes.Add(new IndexSpecification(owner, executionOptions, "cs_ume_n8", false, new string[]{"pat_ip_address_ext_sender"}));
        tableMetaspecification.Indexes.Add(new IndexSpecification(owner, executionOptions, "cs_ume_n9", false, new string[]{"pat_gui_ip_address_ext"}));
        tableMetaspecification.Indexes.Add(new IndexSpecification(owner, executionOptions, "cs_ume_n10", false, new string[]{"pat_pool_identity"}));
        // A composite index on date_start followed by date_end, matching lookups by display
        // period.
        tableMetaspecification.Indexes.Add(new IndexSpecification(owner, executionOptions, "cs_ume_n11", false, new string[]{"date_start", "date_end"}));

        // The returned specification holds the columns and 14 indexes added in this method, in the
        // order of the calls above.
        return tableMetaspecification;
    }
}
