
/*
 * Describes Smartsheet as a set of SQL tables and holds the settings this provider reports about
 * itself. The three Add…Tables methods each create table definitions with AddSheetObject and then
 * attach columns with AddSheetField to the definition that call returned, so a column can only be
 * added after its table exists. GetPredefinedCodeValueTables builds a fixed set of code lists once
 * and hands the same set to every later caller. The Region value is exposed as a connection
 * attribute, checked against REGIONS in CheckUrls and turned into the API base address there,
 * which ResolveUrl later joins with each table path. Most of the remaining members return
 * constants that describe the provider to the Designer and to users.
 */
using System;
using System.Data.Common;
using System.Linq;
using System.Linq.Expressions;
using System.Net.Http;
using System.Text.Json;
using System.Text.Json.Nodes;
using App.Discretion;
using Draritix.Data.Providers;
using Draritix.Data.Providers.OData;
using Draritix.Basics;

namespace Draritix.Data.Providers.Smartsheet
{
    /// <summary>
    /// The Smartsheet REST API, as a database.
    /// </summary>
    public partial class SmartsheetProvider
        : JsonProviderFromHttpBase
    {
        #region Required override methods
        /// <summary>
        /// Registers three tables that share the first string argument Workspaces: workspaces,
        /// folders and folder items. The arguments are positional: that shared string, the table
        /// name, the ObjectKind, the prefixed table name, the path, a single key column, a
        /// composite key array, a parameter list, three flags and the description. The three flags
        /// are true only for Workspaces and Folders, the two tables whose descriptions speak of
        /// insert, update and delete. FolderItems passes false for all three flags, as every table
        /// in the other two methods does.
        /// </summary>
        private void AddWorkspaceTables(
            GlobalState owner,
            ExecutionOptions executionOptions,
            SqlExecutionStep sqlExecutionStep,
            DataContainerMetadata metadata)
        {
            // Every AddSheetObject call here passes either a single key column or a composite key
            // array, never both. SearchResultsByQuery alone passes neither. The table prefix, here
            // fenladex_smk_workspaces, carries the provider abbreviation smk.
            ODataObjectDefinition workspaces = AddSheetObject(owner, executionOptions, sqlExecutionStep, metadata, "Workspaces", "Workspaces",
                ObjectKind.Workspace, "fenladex_smk_workspaces", "/workspaces", "workspace_id", null, null, true, true, true,
                "The workspaces: shared areas which hold folders, sheets, reports and dashboards "
                + "for a team. An insert creates one, an update renames it, a delete removes it "
                + "with everything in it.");

            // The key column named in AddSheetObject is added here as an ordinary field with the
            // same name and type int64. The boolean after the type is false for ids and names. It
            // is true for the other columns, parent_folder_id among them, whose description allows
            // null.
            AddSheetField(owner, executionOptions, sqlExecutionStep, workspaces, "workspace_id", "int64", false, "The id of the workspace.");
            AddSheetField(owner, executionOptions, sqlExecutionStep, workspaces, "name", "string", false, "The name of the workspace.");
            AddSheetField(owner, executionOptions, sqlExecutionStep, workspaces, "access_level", "string", true,
                "What the user may do in the workspace.");
            AddSheetField(owner, executionOptions, sqlExecutionStep, workspaces, "permalink", "string", true,
                "The link that opens the workspace in Smartsheet.");

            // Folders uses the same first string as Workspaces and, like it, passes true for all
            // three flags. Its key is folder_id alone, so a folder is identified without its
            // workspace.
            ODataObjectDefinition folders = AddSheetObject(owner, executionOptions, sqlExecutionStep, metadata, "Workspaces", "Folders",
                ObjectKind.Folder, "fenladex_smk_folders", "/workspaces/folders", "folder_id", null, null, true, true, true,
                "The folders in the workspaces, at every depth. An insert creates one in a "
                + "workspace or a folder, an update renames it, a delete removes it with "
                + "everything in it.");

            AddSheetField(owner, executionOptions, sqlExecutionStep, folders, "folder_id", "int64", false, "The id of the folder.");
            AddSheetField(owner, executionOptions, sqlExecutionStep, folders, "name", "string", false, "The name of the folder.");
            AddSheetField(owner, executionOptions, sqlExecutionStep, folders, "workspace_id", "int64", true,
                "The workspace the folder is in.");
            // parent_folder_id and depth together give the place of a folder. A folder directly in
            // a workspace has depth 0 and a null parent. A folder inside that one has depth 1, and
            // its parent_folder_id is the id of the first folder.
            AddSheetField(owner, executionOptions, sqlExecutionStep, folders, "parent_folder_id", "int64", true,
                "The folder this folder is in; null at the top of the workspace.");
            AddSheetField(owner, executionOptions, sqlExecutionStep, folders, "depth", "int32", true,
                "0 at the top of the workspace.");
            AddSheetField(owner, executionOptions, sqlExecutionStep, folders, "permalink", "string", true,
                "The link that opens the folder in Smartsheet.");

            // The key here is the pair resource_type and id rather than one column. A sheet with
            // id 5 and a folder with id 5 therefore stay two rows, (sheet, 5) and (folder, 5). A
            // folder shows up both in this table, with resource_type folder, and in Folders.
            ODataObjectDefinition folderItems = AddSheetObject(owner, executionOptions, sqlExecutionStep, metadata, "Workspaces", "FolderItems",
                ObjectKind.FolderItem, "fenladex_smk_folder_items", "/workspaces/children", null,
                new string[] { "resource_type", "id" }, null, false, false, false,
                "Everything in the workspaces and their folders, at every depth: sheets, "
                + "reports, dashboards and folders, each with where it is.");

            // The word sight stands for a dashboard. The same word appears in the type column of
            // Favorites and in object_type of SearchResultsByQuery, and the Dashboards table uses
            // the path /sights.
            AddSheetField(owner, executionOptions, sqlExecutionStep, folderItems, "resource_type", "string", false,
                "What it is: sheet, report, sight (a dashboard) or folder.");
            AddSheetField(owner, executionOptions, sqlExecutionStep, folderItems, "id", "int64", false,
                "The id of the sheet, report, dashboard or folder.");
            AddSheetField(owner, executionOptions, sqlExecutionStep, folderItems, "name", "string", true, "The name.");
            // Unlike in Folders, workspace_id passes false here, the same flag the key columns
            // get.
            AddSheetField(owner, executionOptions, sqlExecutionStep, folderItems, "workspace_id", "int64", false,
                "The workspace it is in.");
            AddSheetField(owner, executionOptions, sqlExecutionStep, folderItems, "parent_folder_id", "int64", true,
                "The folder it is in; null at the top of the workspace.");
            AddSheetField(owner, executionOptions, sqlExecutionStep, folderItems, "depth", "int32", true,
                "0 at the top of the workspace.");
            AddSheetField(owner, executionOptions, sqlExecutionStep, folderItems, "access_level", "string", true,
                "What the user may do with it.");
            AddSheetField(owner, executionOptions, sqlExecutionStep, folderItems, "permalink", "string", true,
                "The link that opens it in Smartsheet.");
            // Both time columns are typed datetime, and their descriptions state UTC. The same
            // pair of columns recurs on Reports, Dashboards, Groups and Webhooks.
            AddSheetField(owner, executionOptions, sqlExecutionStep, folderItems, "created_at", "datetime", true, "When it was created, UTC.");
            AddSheetField(owner, executionOptions, sqlExecutionStep, folderItems, "modified_at", "datetime", true, "When it was last changed, UTC.");
        }

        /// <summary>
        /// Registers seven tables in a fixed order: Reports, Dashboards, Users, CurrentUser,
        /// Groups, GroupMembers and Contacts. The first two come from one loop and share the first
        /// string Reports; the other five share Users. The nested braces carry no condition and
        /// only limit the scope of each local definition variable, so every block runs exactly
        /// once, in the order written. All seven tables pass false for the three flags.
        /// </summary>
        private void AddReportAndUserTables(
            GlobalState owner,
            ExecutionOptions executionOptions,
            SqlExecutionStep sqlExecutionStep,
            DataContainerMetadata metadata)
        {
            // Each tuple is deconstructed into the six values that differ between Reports and
            // Dashboards. Both tables then get the same six columns from the loop body. Another
            // table of the same shape only needs another tuple in this array.
            foreach (var (name,
                    kind,
                    prefix,
                    path,
                    idColumn,
                    definition) in
                new
                [] {
                    ("Reports", ObjectKind.Report, "fenladex_smk_reports", "/reports", "report_id",
                        "The reports: views which gather rows of several sheets by criteria."),
                    ("Dashboards", ObjectKind.Dashboard, "fenladex_smk_dashboards", "/sights", "dashboard_id",
                        "The dashboards: pages of widgets which show figures, charts and links "
                        + "from sheets and reports.")
                })
            {
                // badr holds the definition for the current tuple only. The idColumn from the
                // tuple is passed as the single key, with no composite key and no parameters.
                ODataObjectDefinition badr = AddSheetObject(owner, executionOptions, sqlExecutionStep, metadata, "Reports", name,
                    kind, prefix, path, idColumn, null, null, false, false, false, definition);

                // idColumn serves as both the key name and the first field name, so the two cannot
                // drift apart. For Dashboards this key is dashboard_id, even though the path is
                // /sights.
                AddSheetField(owner, executionOptions, sqlExecutionStep, badr, idColumn, "int64", false, "The id.");
                AddSheetField(owner, executionOptions, sqlExecutionStep, badr, "name", "string", false, "The name.");
                AddSheetField(owner, executionOptions, sqlExecutionStep, badr, "access_level", "string", true,
                    "What the user may do with it.");
                AddSheetField(owner, executionOptions, sqlExecutionStep, badr, "permalink", "string", true,
                    "The link that opens it in Smartsheet.");
                AddSheetField(owner, executionOptions, sqlExecutionStep, badr, "created_at", "datetime", true, "When it was created, UTC.");
                AddSheetField(owner, executionOptions, sqlExecutionStep, badr, "modified_at", "datetime", true, "When it was last changed, UTC.");
            }

            {
                // Users is registered with user_id as its key. AddUserColumns supplies that column
                // and nine others before the two columns that only this table has.
                ODataObjectDefinition users = AddSheetObject(owner, executionOptions, sqlExecutionStep, metadata, "Users", "Users",
                    ObjectKind.User, "fenladex_smk_users", "/users", "user_id", null, null, false, false, false,
                    "The users of the organisation of the account.");

                // After this call Users has ten columns. With status and seat_type it ends with
                // twelve.
                AddUserColumns(owner, executionOptions, sqlExecutionStep, users);

                AddSheetField(owner, executionOptions, sqlExecutionStep, users, "status", "string", true,
                    "ACTIVE, PENDING or DECLINED.");
                AddSheetField(owner, executionOptions, sqlExecutionStep, users, "seat_type", "string", true,
                    "The kind of licence seat, such as MEMBER or PROVISIONAL_MEMBER.");

                {
                    // CurrentUser uses the path /users/me and the same key name, user_id, as
                    // Users. Its columns are the ten shared ones plus eight account and profile
                    // columns, eighteen in all.
                    ODataObjectDefinition me = AddSheetObject(owner, executionOptions, sqlExecutionStep, metadata, "Users", "CurrentUser",
                        ObjectKind.CurrentUser, "fenladex_smk_current_user", "/users/me", "user_id", null, null,
                        false, false, false, "The user of the API token, with the account.");

                    // The shared columns give CurrentUser and Users identical names and types for
                    // user_id, email, name and the flag columns. A query can match the two tables
                    // on user_id.
                    AddUserColumns(owner, executionOptions, sqlExecutionStep, me);

                    AddSheetField(owner, executionOptions, sqlExecutionStep, me, "account_id", "int64", true, "The id of the account.");
                    AddSheetField(owner, executionOptions, sqlExecutionStep, me, "account_name", "string", true, "The name of the account.");
                    AddSheetField(owner, executionOptions, sqlExecutionStep, me, "locale", "string", true,
                        "The language and country of the user, such as en_US.");
                    AddSheetField(owner, executionOptions, sqlExecutionStep, me, "time_zone", "string", true,
                        "The time zone of the user, such as US/Pacific.");
                    AddSheetField(owner, executionOptions, sqlExecutionStep, me, "company", "string", true, "The company of the user.");
                    AddSheetField(owner, executionOptions, sqlExecutionStep, me, "department", "string", true, "The department of the user.");
                    AddSheetField(owner, executionOptions, sqlExecutionStep, me, "title", "string", true, "The job title of the user.");
                    AddSheetField(owner, executionOptions, sqlExecutionStep, me, "role", "string", true, "The role of the user.");
                }

                {
                    // Groups has eight columns. Its owner is given twice, as owner_email and as
                    // owner_user_id.
                    ODataObjectDefinition groups = AddSheetObject(owner, executionOptions, sqlExecutionStep, metadata, "Users", "Groups",
                        ObjectKind.Group, "fenladex_smk_groups", "/groups", "group_id", null, null, false, false, false,
                        "The groups of the organisation, to share with several users at once.");

                    AddSheetField(owner, executionOptions, sqlExecutionStep, groups, "group_id", "int64", false, "The id of the group.");
                    AddSheetField(owner, executionOptions, sqlExecutionStep, groups, "name", "string", false, "The name of the group.");
                    AddSheetField(owner, executionOptions, sqlExecutionStep, groups, "description", "string", true,
                        "The description of the group.");
                    AddSheetField(owner, executionOptions, sqlExecutionStep, groups, "owner_email", "string", true,
                        "The e-mail address of the owner.");
                    AddSheetField(owner, executionOptions, sqlExecutionStep, groups, "owner_user_id", "int64", true, "The user who owns the group.");
                    AddSheetField(owner, executionOptions, sqlExecutionStep, groups, "created_at", "datetime", true,
                        "When the group was made, UTC.");
                    AddSheetField(owner, executionOptions, sqlExecutionStep, groups, "modified_at", "datetime", true,
                        "When the group was last changed, UTC.");

                    {
                        // The key is the pair group_id and user_id. One user in two groups
                        // therefore gives two rows, such as (10, 7) and (11, 7), and neither id
                        // alone is unique.
                        ODataObjectDefinition members = AddSheetObject(owner, executionOptions, sqlExecutionStep, metadata, "Users", "GroupMembers",
                            ObjectKind.GroupMember, "fenladex_smk_group_members", "/groups/members", null,
                            new string[] { "group_id", "user_id" }, null, false, false, false,
                            "The members of the groups, one request per group.");

                        // Both key columns pass false, matching the flag every key column gets in
                        // this file.
                        AddSheetField(owner, executionOptions, sqlExecutionStep, members, "group_id", "int64", false, "The group.");
                        AddSheetField(owner, executionOptions, sqlExecutionStep, members, "user_id", "int64", false, "The member.");
                        AddSheetField(owner, executionOptions, sqlExecutionStep, members, "email", "string", true,
                            "The e-mail address of the member.");
                        AddSheetField(owner, executionOptions, sqlExecutionStep, members, "name", "string", true, "The name of the member.");
                        AddSheetField(owner, executionOptions, sqlExecutionStep, members, "first_name", "string", true,
                            "The first name of the member.");
                        AddSheetField(owner, executionOptions, sqlExecutionStep, members, "last_name", "string", true,
                            "The last name of the member.");

                        {
                            // Contacts is the last table of this method and the innermost block.
                            // Its key is contact_id.
                            ODataObjectDefinition contacts = AddSheetObject(owner, executionOptions, sqlExecutionStep, metadata, "Users", "Contacts",
                                ObjectKind.Contact, "fenladex_smk_contacts", "/contacts", "contact_id", null, null,
                                false, false, false, "The personal contacts of the user.");

                            // contact_id is typed string, unlike every other id column in this
                            // file, which are int64.
                            AddSheetField(owner, executionOptions, sqlExecutionStep, contacts, "contact_id", "string", false, "The id of the contact.");
                            AddSheetField(owner, executionOptions, sqlExecutionStep, contacts, "name", "string", true, "The name of the contact.");
                            AddSheetField(owner, executionOptions, sqlExecutionStep, contacts, "email", "string", true,
                                "The e-mail address of the contact.");
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Adds the ten columns that Users and CurrentUser have in common, in the same order for
        /// both. A change here changes both tables. Only user_id passes false; every other column
        /// here passes true.
        /// </summary>
        private void AddUserColumns(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep,
            ODataObjectDefinition objectDefinition)
        {
            // Both callers name user_id as their key in AddSheetObject, so this field must keep
            // that exact name and stay int64 to match.
            AddSheetField(owner, executionOptions, sqlExecutionStep, objectDefinition, "user_id", "int64", false, "The id of the user.");
            AddSheetField(owner, executionOptions, sqlExecutionStep, objectDefinition, "email", "string", true,
                "The e-mail address the user logs on with.");
            AddSheetField(owner, executionOptions, sqlExecutionStep, objectDefinition, "name", "string", true, "The full name.");
            AddSheetField(owner, executionOptions, sqlExecutionStep, objectDefinition, "first_name", "string", true, "The first name.");
            AddSheetField(owner, executionOptions, sqlExecutionStep, objectDefinition, "last_name", "string", true, "The last name.");
            // The four boolean columns that follow describe rights of the user: system admin,
            // group admin, licensed sheet creator and resource viewer. Each passes true like the
            // other non-key columns.
            AddSheetField(owner, executionOptions, sqlExecutionStep, objectDefinition, "admin", "boolean", true,
                "Whether the user is a system administrator.");
            AddSheetField(owner, executionOptions, sqlExecutionStep, objectDefinition, "group_admin", "boolean", true,
                "Whether the user may manage groups.");
            AddSheetField(owner, executionOptions, sqlExecutionStep, objectDefinition, "licensed_sheet_creator", "boolean", true,
                "Whether the user has a licence to create sheets.");
            AddSheetField(owner, executionOptions, sqlExecutionStep, objectDefinition, "resource_viewer", "boolean", true,
                "Whether the user may see resource views.");
            AddSheetField(owner, executionOptions, sqlExecutionStep, objectDefinition, "last_login", "datetime", true, "When the user last logged on, UTC.");
        }

        /// <summary>
        /// Registers five tables under the first string Platform: Webhooks, Favorites, Templates,
        /// ServerInfo and SearchResultsByQuery. Only the last takes an argument. It gets a
        /// parameter list where the other four pass null.
        /// </summary>
        private void AddPlatformTables(
            GlobalState owner,
            ExecutionOptions executionOptions,
            SqlExecutionStep sqlExecutionStep,
            DataContainerMetadata metadata)
        {
            // Webhooks has twelve columns. The watched object is given as the pair scope and
            // scope_object_id.
            ODataObjectDefinition webhooks = AddSheetObject(owner, executionOptions, sqlExecutionStep, metadata, "Platform", "Webhooks",
                ObjectKind.Webhook, "fenladex_smk_webhooks", "/webhooks", "webhook_id", null, null, false, false, false,
                "The webhooks the user owns: addresses Smartsheet calls when a sheet changes.");

            AddSheetField(owner, executionOptions, sqlExecutionStep, webhooks, "webhook_id", "int64", false, "The id of the webhook.");
            AddSheetField(owner, executionOptions, sqlExecutionStep, webhooks, "name", "string", true, "The name of the webhook.");
            AddSheetField(owner, executionOptions, sqlExecutionStep, webhooks, "scope", "string", true,
                "What it watches: sheet or plan.");
            AddSheetField(owner, executionOptions, sqlExecutionStep, webhooks, "scope_object_id", "int64", true,
                "The sheet or plan it watches.");
            AddSheetField(owner, executionOptions, sqlExecutionStep, webhooks, "callback_url", "string", true,
                "The address Smartsheet calls.");
            // All events of a webhook are kept in one string column rather than one row each, so a
            // filter on a single event must match text inside that string.
            AddSheetField(owner, executionOptions, sqlExecutionStep, webhooks, "events", "string", true,
                "The events it is called for, comma-separated, such as *.*.");
            AddSheetField(owner, executionOptions, sqlExecutionStep, webhooks, "enabled", "boolean", true, "Whether it is called.");
            AddSheetField(owner, executionOptions, sqlExecutionStep, webhooks, "status", "string", true,
                "ENABLED, NEW_NOT_VERIFIED or a DISABLE_ reason.");
            AddSheetField(owner, executionOptions, sqlExecutionStep, webhooks, "disabled_details", "string", true,
                "Why it was switched off.");
            // version is the only int32 column that is not a depth. The other columns of this
            // table are strings, int64 ids, booleans and datetimes.
            AddSheetField(owner, executionOptions, sqlExecutionStep, webhooks, "version", "int32", true,
                "The version of the webhook format.");
            AddSheetField(owner, executionOptions, sqlExecutionStep, webhooks, "created_at", "datetime", true, "When it was made, UTC.");
            AddSheetField(owner, executionOptions, sqlExecutionStep, webhooks, "modified_at", "datetime", true, "When it was last changed, UTC.");

            // Favorites has just two columns, and both form its composite key. The variable is
            // spelled favourites, while the table name is Favorites.
            ODataObjectDefinition favourites = AddSheetObject(owner, executionOptions, sqlExecutionStep, metadata, "Platform", "Favorites",
                ObjectKind.Favorite, "fenladex_smk_favorites", "/favorites", null, new string[] { "type", "object_id" },
                null, false, false, false, "The items the user marked as favourite.");

            AddSheetField(owner, executionOptions, sqlExecutionStep, favourites, "type", "string", false,
                "What the favourite is: folder, report, sheet, sight, template or workspace.");
            AddSheetField(owner, executionOptions, sqlExecutionStep, favourites, "object_id", "int64", false, "The id of the item.");

            // Templates uses template_id as its single key. Its type column holds sheet or report,
            // per its description.
            ODataObjectDefinition templates = AddSheetObject(owner, executionOptions, sqlExecutionStep, metadata, "Platform", "Templates",
                ObjectKind.Template, "fenladex_smk_templates", "/templates", "template_id", null, null, false, false, false,
                "The templates the user made, to start a new sheet or report from.");

            AddSheetField(owner, executionOptions, sqlExecutionStep, templates, "template_id", "int64", false, "The id of the template.");
            AddSheetField(owner, executionOptions, sqlExecutionStep, templates, "name", "string", true, "The name of the template.");
            AddSheetField(owner, executionOptions, sqlExecutionStep, templates, "type", "string", true, "sheet or report.");
            AddSheetField(owner, executionOptions, sqlExecutionStep, templates, "description", "string", true, "The description.");
            AddSheetField(owner, executionOptions, sqlExecutionStep, templates, "access_level", "string", true,
                "What the user may do with it.");
            AddSheetField(owner, executionOptions, sqlExecutionStep, templates, "locale", "string", true, "The language of the template.");

            // The variable constants holds the ServerInfo definition. Its key is the pair kind and
            // code, because a code is only unique inside its kind. For example, a locale row might
            // be (locale, en_US), while a colour row has its table position as code.
            ODataObjectDefinition constants = AddSheetObject(owner, executionOptions, sqlExecutionStep, metadata, "Platform", "ServerInfo",
                ObjectKind.ServerInfo, "fenladex_smk_server_info", "/serverinfo", null, new string[] { "kind", "code" },
                null, false, false, false,
                "The constants of the platform: the supported locales, and the fonts, "
                + "colours, currencies and formats a cell format refers to by position.");

            AddSheetField(owner, executionOptions, sqlExecutionStep, constants, "kind", "string", false,
                "What the constant is: locale, or a format table such as color, fontFamily, "
                + "currency, dateFormat.");
            // code is typed string so that it can hold both a locale code such as en_US and a
            // numeric position from a format table.
            AddSheetField(owner, executionOptions, sqlExecutionStep, constants, "code", "string", false,
                "The code or the position in its table.");
            AddSheetField(owner, executionOptions, sqlExecutionStep, constants, "value", "string", true,
                "The name or value.");

            // The list holds one parameter, query, declared with the names string and varchar2 and
            // the flag true. It is passed to AddSheetObject in the slot where every other table in
            // this file passes null.
            TableFunctionParameterList searchParameters = new TableFunctionParameterList() {
                new TableFunctionParameter(owner, executionOptions, "query", "string", "varchar2", true, null,
                    "The text to search for.")
            };

            // The search text reaches this table only through searchParameters. The path /search
            // is set like any other table's path.
            ODataObjectDefinition searchResults = AddSheetObject(owner, executionOptions, sqlExecutionStep, metadata, "Platform", "SearchResultsByQuery",
                ObjectKind.SearchResult, "fenladex_smk_search_results_by_query", "/search", null, null,
                searchParameters, false, false, false,
                "The rows, sheets, reports, dashboards, folders, workspaces, discussions and "
                + "attachments whose text matches a search.");

            // object_type allows more values than resource_type in FolderItems, among them row,
            // discussion, attachment, summaryField and template.
            AddSheetField(owner, executionOptions, sqlExecutionStep, searchResults, "object_type", "string", false,
                "What was found: row, sheet, report, sight, folder, workspace, discussion, "
                + "attachment, summaryField or template.");
            AddSheetField(owner, executionOptions, sqlExecutionStep, searchResults, "object_id", "int64", false, "The id of what was found.");
            AddSheetField(owner, executionOptions, sqlExecutionStep, searchResults, "text", "string", true,
                "The text that matched.");
            AddSheetField(owner, executionOptions, sqlExecutionStep, searchResults, "parent_object_type", "string", true,
                "What it is in, such as the sheet of a row.");
            AddSheetField(owner, executionOptions, sqlExecutionStep, searchResults, "parent_object_id", "int64", true, "The id of what it is in.");
            AddSheetField(owner, executionOptions, sqlExecutionStep, searchResults, "parent_object_name", "string", true, "The name of what it is in.");
            // context_data packs several pieces of text into one string, separated by line breaks,
            // rather than one row per piece.
            AddSheetField(owner, executionOptions, sqlExecutionStep, searchResults, "context_data", "string", true,
                "More text around the match, separated by a line break.");
        }

        /// <summary>
        /// Gets the predefined code/value tables.
        /// </summary>
        public override PredefinedDomains GetPredefinedCodeValueTables(
            GlobalState owner,
            ExecutionOptions executionOptions)
        {
            // The first check lets every call after the first return the cached set without taking
            // the lock.
            if (RegionDomains == null)
            {
                // domainLock is per instance and only guards building this set.
                lock (domainLock)
                {
                    // Checked again under the lock so that two threads that both saw null build
                    // the set only once. The second thread finds it filled and skips the build.
                    if (RegionDomains == null)
                    {
                        // The set is built with the owner and options of the first caller. Later
                        // callers receive that same instance, whatever options they pass. None of
                        // the lists reads Region.
                        var result = new PredefinedDomains(owner, executionOptions, MainCatalog);

                        // Each entry pairs an upper-case code with its display text. AccessLevels
                        // has six entries, from VIEWER to OWNER.
                        result.Add(owner, executionOptions, "AccessLevels",
                            new PredefinedDomainValues() {
                                { "VIEWER", "Viewer" },
                                { "COMMENTER", "Commenter" },
                                { "EDITOR", "Editor" },
                                { "EDITOR_SHARE", "Editor who may share" },
                                { "ADMIN", "Admin" },
                                { "OWNER", "Owner" }
                            }
                        );

                        // ColumnTypes has eleven codes, including DURATION, PREDECESSOR and the
                        // project-sheet type ABSTRACT_DATETIME.
                        result.Add(owner, executionOptions, "ColumnTypes",
                            new PredefinedDomainValues() {
                                { "ABSTRACT_DATETIME", "Date and time of a project sheet" },
                                { "CHECKBOX", "Checkbox" },
                                { "CONTACT_LIST", "Contact" },
                                { "DATE", "Date" },
                                { "DATETIME", "Date and time" },
                                { "DURATION", "Duration" },
                                { "MULTI_CONTACT_LIST", "Several contacts" },
                                { "MULTI_PICKLIST", "Several choices" },
                                { "PICKLIST", "Choice" },
                                { "PREDECESSOR", "Predecessors" },
                                { "TEXT_NUMBER", "Text or number" }
                            }
                        );

                        // SystemColumnTypes has five codes, kept apart from ColumnTypes.
                        result.Add(owner, executionOptions, "SystemColumnTypes",
                            new PredefinedDomainValues() {
                                { "AUTO_NUMBER", "Auto number" },
                                { "CREATED_BY", "Created by" },
                                { "CREATED_DATE", "Created date" },
                                { "MODIFIED_BY", "Modified by" },
                                { "MODIFIED_DATE", "Modified date" }
                            }
                        );

                        // Assigned only after all three lists are added. A thread passing the
                        // outer check never sees a half-filled set.
                        RegionDomains = result;
                    }
                }
            }

            // Returns the shared cached instance, not a copy, so callers that change it change it
            // for everyone.
            return RegionDomains;
        }
        #endregion

        #region Database discovery override methods and properties
        /// <summary>
        /// Gets the group identifier used in the database discovery by the Designer.
        /// </summary>
        public override Guid DiscoveryGroupId
        {
            get
            {
                // The id comes from SerializableDatabaseGroup, not from this class.
                return SerializableDatabaseGroup.GroupBusinessAppsDefaultId;
            }
        }

        /// <summary>
        /// Gets the group name used in the database discovery by the Designer.
        /// </summary>
        public override String DiscoveryGroupName
        {
            get
            {
                // Returns a resource reference in the {res:key} form, like Description and
                // PasswordLabel, rather than literal text.
                return
                    "{res:fenladex_business_apps}";
            }
        }

        /// <summary>
        /// Gets the group display order when displaying the categories by the Designer.
        /// </summary>
        public override Int32 DiscoveryGroupSortingOrder
        {
            get
            {
                // A fixed sort key for the group, compared with the values other providers return.
                return
                    3000;
            }
        }

        /// <summary>
        /// The name of the software resource where the 16x16 group icon can be found.
        /// </summary>
        public override String DiscoveryGroupIconResourceName16
        {
            get
            {
                // The 16 and 32 pixel group icons are named by resource file name, with the size
                // in the name.
                return
                    "business_apps_16.png";
            }
        }

        /// <summary>
        /// The name of the software resource where the 32x32 group icon can be found.
        /// </summary>
        public override String DiscoveryGroupIconResourceName32
        {
            get
            {
                return
                    "business_apps_32.png";
            }
        }

        /// <summary>
        /// Gets the display sorting order between the other connections in the discovery.
        /// </summary>
        public override Int32 DiscoveryDatabaseSortingOrder
        {
            get
            {
                // A fixed sort key for this provider among the other connections, separate from
                // the group key above.
                return
                    2213;
            }
        }
        #endregion

        #region Implementation of IView
        /// <summary>
        /// Gets the provider name; e.g. Microsoft SQL Server
        /// </summary>
        public override String Name
        {
            get
            {
                // Name and DisplayName return the same text. ShortName below is its lower-case
                // form, and Abbreviation is smk.
                return "Smartsheet";
            }
        }

        /// <summary>
        /// Gets provider display name; e.g. Microsoft SQL Server
        /// </summary>
        public override String DisplayName
        {
            get
            {
                return "Smartsheet";
            }
        }

        /// <summary>
        /// Gets provider short name; e.g. mssql. The short name is used by
        /// the cloud discovery service to refer to this provider.
        /// </summary>
        public override String ShortName
        {
            get
            {
                // The lower-case short name differs from the three-letter Abbreviation. The two
                // are not interchangeable.
                return
                    "smartsheet";
            }
        }

        /// <summary>
        /// Gets provider abbreviation; e.g. mssql. The short name is used by
        /// the cloud discovery service to refer to this provider.
        /// </summary>
        public override String Abbreviation
        {
            get
            {
                // smk matches the table prefixes fenladex_smk_, the resource keys fenladex_smk_ and the
                // trace codes itgensmk used throughout this class. Changing this value does not
                // change any of those.
                return
                    "smk";
            }
        }

        /// <summary>
        /// Gets the string with a description
        /// </summary>
        public override String Description
        {
            get
            {
                // A resource key that follows the same fenladex_smk_ pattern as the other keys of
                // this provider.
                return
                    "{res:fenladex_smk_provider_description}";
            }
        }
        #endregion

        /// <summary>
        /// The web address with documentation about the API which is used.
        /// </summary>
        public override String Documentation
        {
            get
            {
                // Documentation and PlatformTechnicalDocumentationURL return two different pages
                // of the same developer site.
                return
                    "https://developers.smartsheet.com/api/smartsheet/introduction";
            }
        }

        /// <summary>
        /// The web address with technical documentation about the platform.
        /// </summary>
        public override String PlatformTechnicalDocumentationURL
        {
            get
            {
                return
                    "https://developers.smartsheet.com/api/smartsheet/openapi";
            }
        }

        /// <summary>
        /// The e-mail address to be used for technical support questions.
        /// </summary>
        public override String PlatformTechnicalSupportEmailAddress
        {
            get
            {
                // Returns null. So do the technical phone, chat-channel, functional e-mail, phone
                // and chat, and marketplace properties below.
                return
                    null;
            }
        }

        /// <summary>
        /// The web address with info about technical support.
        /// </summary>
        public override String PlatformTechnicalSupportUrl
        {
            get
            {
                // The technical and functional support URLs return the same contact page.
                return "https://help.smartsheet.com/contact";
            }
        }

        /// <summary>
        /// The person and telephone number to be used for technical support questions.
        /// </summary>
        public override String PlatformTechnicalSupportPhoneNumber
        {
            get
            {
                return
                    null;
            }
        }

        /// <summary>
        /// Gets the chat channel where technical inquiries can be posted.
        /// </summary>
        public override String PlatformTechnicalSupportDiscordCommunity
        {
            get
            {
                return
                    null;
            }
        }

        /// <summary>
        /// The web address with documentation about the platform to be used for functional support questions.
        /// </summary>
        public override String PlatformFunctionalDocumentationURL
        {
            get
            {
                // Points to the general help site rather than the contact page used by the two
                // support URLs.
                return "https://help.smartsheet.com";
            }
        }

        /// <summary>
        /// The e-mail address to be used for functional support questions.
        /// </summary>
        public override String PlatformFunctionalSupportEmailAddress
        {
            get
            {
                return
                    null;
            }
        }

        /// <summary>
        /// The web address with info about functional support.
        /// </summary>
        public override String PlatformFunctionalSupportUrl
        {
            get
            {
                return "https://help.smartsheet.com/contact";
            }
        }

        /// <summary>
        /// The person and telephone number to be used for functional support questions.
        /// </summary>
        public override String PlatformFunctionalSupportPhoneNumber
        {
            get
            {
                return
                    null;
            }
        }

        /// <summary>
        /// Gets the chat channel where functional inquiries can be posted.
        /// </summary>
        public override String PlatformFunctionalSupportDiscordCommunity
        {
            get
            {
                return
                    null;
            }
        }

        /// <summary>
        /// The web address with the marketplace of the vendor.
        /// </summary>
        public override String PlatformMarketplaceUrl
        {
            get
            {
                return
                    null;
            }
        }

        /// <summary>
        /// If required: the default user logon code.
        /// </summary>
        /// <returns>Null if value private; otherwise a textual representation in exactly the same format as GetUserLogonCode().</returns>
        public override String DefaultUserLogonCode
        {
            get
            {
                // Both default credentials return null, so no logon code or token is filled in
                // ahead of time.
                return
                    null;
            }
        }

        /// <summary>
        /// If required: the default user password.
        /// </summary>
        /// <returns>Null if value private; otherwise a textual representation in exactly the same format as GetPassword().</returns>
        public override String DefaultPassword
        {
            get
            {
                return
                    null;
            }
        }

        /// <summary>
        /// If required: whether the user logon code can be modified.
        /// </summary>
        public override Editability UserLogonCodeMode
        {
            get
            {
                // No logon code is asked for: the mode is Never and both its label and hint are
                // null. The API token is entered as the password, labelled by the resource
                // fenladex_smk_api_token.
                return
                    Editability.Never;
            }
        }

        /// <summary>
        /// If required: whether the user password can be modified.
        /// </summary>
        public override Editability PasswordMode
        {
            get
            {
                // Auto for the password, against Never for the logon code. The API token entered
                // as the password is the only credential the user supplies.
                return
                    Editability.Auto;
            }
        }

        /// <summary>
        /// Gets the system logon identifier of the agent on which
        /// it is opened.
        /// </summary>
        public override Guid DefaultConnectionId
        {
            get
            {
                // A fixed Guid parsed from the same literal on each call. Every call returns an
                // equal value, though not the same object.
                return
                    new Guid("7C1D2E64-5B0A-4F3E-9A71-2D8C6B4E9F10");
            }
        }

        /// <summary>
        /// Gets the logon code label to present to the user; e.g.
        /// User ID.
        /// </summary>
        public override String UserLogOnCodeLabel
        {
            get
            {
                return
                    null;
            }
        }

        /// <summary>
        /// Gets the password label to present to the user; e.g.
        /// Password.
        /// </summary>
        public override String PasswordLabel
        {
            get
            {
                return
                    "{res:fenladex_smk_api_token}";
            }
        }

        /// <summary>
        /// The instructions how to provide the password.
        /// </summary>
        public override String PasswordHint
        {
            get
            {
                // The hint is a resource key, paired with the api_token label above.
                return
                    "{res:fenladex_smk_api_token_hint}";
            }
        }

        /// <summary>
        /// The name of the software resource where the 16x16 platform icon can be found.
        /// </summary>
        public override String IconResourceName16
        {
            get
            {
                // The 16 and 32 pixel platform icons follow the same naming as the group icons,
                // with the platform name in place of business_apps.
                return
                    "smartsheet_16.png";
            }
        }

        /// <summary>
        /// The name of the software resource where the 32x32 platform icon can be found.
        /// </summary>
        public override String IconResourceName32
        {
            get
            {
                return
                    "smartsheet_32.png";
            }
        }

        /// <summary>
        ///  The instruction on using the user logon code.
        /// </summary>
        public override String UserLogonCodeHint
        {
            get
            {
                return
                    null;
            }
        }

        /// <summary>
        /// The address where a description of this provider can be found.
        /// </summary>
        public override String DocumentationURL
        {
            get
            {
                // Both addresses return null: neither a description page nor a download for this
                // provider is given.
                return
                    null;
            }
        }

        /// <summary>
        /// The address where the provider implementation can be downloaded.
        /// </summary>
        public override String DownloadImplementationURL
        {
            get
            {
                return
                    null;
            }
        }

        /// <summary>
        /// Gets whether this provider can be used in a production environment.
        /// </summary>
        public override Boolean IsProductionUseAllowed
        {
            get
            {
                // Production use is allowed, and so is the community edition below.
                return
                    true;
            }
        }

        /// <summary>
        /// Gets whether this provider is a public data source.
        /// </summary>
        public override Boolean IsPublicDataSource
        {
            get
            {
                // false here: the data comes from the user's own account, reached through the API
                // token.
                return
                    false;
            }
        }

        /// <summary>
        /// Gets whether this provider is available for community edition
        /// users.
        /// </summary>
        public override Boolean IsCommunityEdition
        {
            get
            {
                return
                    true;
            }
        }

        /// <summary>
        /// Gets whether this provider is limited on number of joined objects or
        /// is able to process large sets.
        /// </summary>
        public override Boolean IsInfluencerMaximumNumberOfJoins
        {
            get
            {
                // Returns true.
                return
                    true;
            }
        }

        /// <summary>
        /// Gets the supported EDM version or null if not applicable.
        /// </summary>
        public override Int32? SupportedEdmVersion
        {
            get
            {
                // No EDM version is given.
                return
                    null;
            }
        }

        /// <summary>
        /// Guards the first build of the code lists in GetPredefinedCodeValueTables. It is
        /// readonly, so the same object is locked on every call.
        /// </summary>
        private readonly Object domainLock = new object();

        /// <summary>
        /// Starts as REGION_US, so a provider whose region attribute is never set still passes the
        /// REGIONS check in CheckUrls.
        /// </summary>
        private String region = REGION_US;

        /// <summary>
        /// The setter accepts any text, null included. The value is only checked against REGIONS
        /// when CheckUrls runs.
        /// </summary>
        internal String Region {
            get {
                return region;
            } set {
                region = value;
            }
        }

        /// <summary>
        /// SQL or OData constructor.
        /// </summary>
        public SmartsheetProvider(
            GlobalState owner,
            ExecutionOptions executionOptions,
            SqlExecutionStep sqlExecutionStep)
            : base(owner,
                  executionOptions,
                  sqlExecutionStep)
        {
        }

        /// <summary>
        /// Gets provider attributes.
        /// </summary>
        public override ProviderAttributes GetProviderAttributes(
            GlobalState owner,
            ExecutionOptions executionOptions,
            SqlExecutionStep sqlExecutionStep)
        {
            // The base attributes come first, and the region attribute is added after them.
            ProviderAttributes result =
                base.GetProviderAttributes(owner, executionOptions, sqlExecutionStep);

            // The region attribute is wired to this instance: its reader returns Region and its
            // writer assigns Region, so a saved setting lands in the field that CheckUrls and
            // ResolveUrl read. It is sorted ten places into the Connection band and shown as plain
            // text.
            result.Add(owner, executionOptions,
                new ProviderAttribute<string>(owner, executionOptions, sqlExecutionStep, typeof(SmartsheetProvider),
                    "region",
                    "{res:fenladex_smk_attr_region}",
                    "{res:fenladex_smk_attr_region_desc}",
                    null,
                    (_owner, _executionOptions, _sqlExecutionStep) =>
                    {
                        // The default offered for the attribute is REGION_US, the same value the
                        // field starts with.
                        return
                            REGION_US;
                    },
                    (_owner, _executionOptions, _sqlExecutionStep) => { return this.Region; },
                    (_owner, _executionOptions, _sqlExecutionStep, _) => this.Region = _,
                    true, true, true, false, ProviderAttributeValueDisplaySecurityLevel.Show,
                    null,
                    ProviderAttributeCategories.Connection.DisplayOrderBandStart + 10,
                    ProviderAttributeCategories.Connection,
                    true,
                    false,
                    false,
                    false,
                    false, 
                    ProviderAttributeValueKind.Text, null, false
                )
            );

            return result;
        }

        /// <summary>
        /// Gets the default Smartsheet API URL for the given region.
        /// </summary>
        /// 
        /// <param name="region">The name given to a data center of the cloud platform.</param>
        public static string GetApiUrl(string region)
        {
            // The region text is placed between the host prefix and /2.0 without any check, so it
            // must be the exact host suffix. Without a trailing slash, ResolveUrl's TrimEnd leaves
            // this address unchanged.
            return
                "https://api.smartsheet." + region + "/2.0";
        }

        /// <summary>
        /// May be overridden to check the URLs before executing.
        /// </summary>
        public override void CheckUrls(
            GlobalState owner,
            ExecutionOptions executionOptions,
            SqlExecutionStep sqlExecutionStep)
        {
            // Logs at Debug level with trace code itgensmk301 before any check runs.
            DraritixTrace.WriteLine(owner, executionOptions, "Configure URLs of Smartsheet provider.",
                "itgensmk301", LoggingLevel.Debug);

            // The match is ordinal, so it is exact and case-sensitive: a value that differs from
            // an entry of REGIONS only in letter case is rejected. A null Region is rejected as
            // well unless REGIONS holds null.
            if (!REGIONS.Contains(Region, StringComparer.Ordinal))
            {
                // Stops with code itgensmk317 and a translated message that includes the rejected
                // Region. Nothing below runs, so no base address is set from a bad region.
                throw
                    new ValidationException(owner, executionOptions,
                        "itgensmk317",
                        GetTranslation(owner, executionOptions, "fenladex_smk_region_invalid_par1").FormatSafe(Region));
            }

            // Only an empty or null ApiBaseUrl is filled from the region, so an address already
            // set is kept. The region is still checked above in that case.
            if (String.IsNullOrEmpty(ApiBaseUrl))
            {
                SetApiBaseUrl(owner, executionOptions, GetApiUrl(Region));
            }

            // The base check runs last, after ApiBaseUrl has been filled in, so it sees the final
            // address.
            base.CheckUrls(owner, executionOptions, sqlExecutionStep);
        }

        /// <summary>
        /// Returns the full URL used for sending data to the given path of the endpoint.
        /// </summary>
        internal string ResolveUrl(string path)
        {
            // Only a null ApiBaseUrl falls back to the region address; an empty one yields path
            // alone. Trailing slashes are trimmed before path, which starts with a slash, is
            // appended. For example, a base ending in 2.0/ with path /users gives 2.0/users, with
            // no double slash.
            return
                (ApiBaseUrl ?? GetApiUrl(this.Region)).TrimEnd('/') + path;
        }

        internal JsonNode JsonRoot {
            get {
                // Returns cachedRootNode as it stands. The setter is private, so only this class
                // can replace it.
                return cachedRootNode;
            } private set {
                cachedRootNode = value;
            }
        }

        /// <summary>
        /// Returns whether the provider in this object can provide the object in the query.
        /// </summary>
        /// <param name="owner">Active execution status information container.</param>
        /// <param name="executionOptions">The option/settings for execution of queries.</param>
        /// <param name="objectDefinition">The object definition.</param>
        /// <param name="queryObject">The query object.</param>
        public override Boolean IsObjectUseLicensed(
            GlobalState owner,
            ExecutionOptions executionOptions,
            ObjectDefinition objectDefinition,
            QueryObject queryObject)
        {
            // Returns true for every object and query, without looking at either.
            return
                true;
        }

        /// <summary>
        /// The number of rows to process per page.
        /// </summary>
        public override Int32 PageSize
        {
            get
            {
                // Each page holds 100 rows.
                return
                    100;
            }
        }

        /// <summary>
        /// Whether to use System.Text.Json rather than Newtonsoft.Json for JSON arrays.
        /// </summary>
        public override Boolean UseSystemTextJson
        {
            get
            {
                // JSON arrays are read with System.Text.Json, not Newtonsoft.Json.
                return
                    true;
            }
        }

        /// <summary>
        /// Whether to use the new early versions 'preview' syntax for accessing the JSON path (`$.fiels.odata.context` vs. `_odata_context`).
        /// </summary>
        protected override Boolean UseNewJsonPathSyntax
        {
            get
            {
                // true selects the newer JSON path syntax described in the summary above.
                return
                    true;
            }
        }
    }
}
