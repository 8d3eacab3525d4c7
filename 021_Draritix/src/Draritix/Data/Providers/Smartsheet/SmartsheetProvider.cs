using System.Data;
using System.Net.Http.Headers;
using System.Text.Json.Nodes;
using Draritix.Data.Providers.OData;

namespace Draritix.Data.Providers.Smartsheet;

/// <summary>
/// Driver for Smartsheet, a platform to plan, track, automate and report on work, through its REST API.
/// </summary>
public partial class SmartsheetProvider : JsonProviderFromHttpBase
{
    /// <summary>
    /// Abbreviation of this driver: Smartsheet.
    /// </summary>
    private const string ABBREVIATION = "Smartsheet";

    /// <summary>
    /// Name of the schema of the sheets.
    /// </summary>
    private const string SCHEMA_NAME_SHEETS = "Sheets";

    /// <summary>
    /// Name of the schema of the workspaces.
    /// </summary>
    private const string SCHEMA_NAME_WORKSPACES = "Workspaces";

    /// <summary>
    /// Name of the schema of the reports and the dashboards.
    /// </summary>
    private const string SCHEMA_NAME_REPORTS = "Reports";

    /// <summary>
    /// Name of the schema of the users, the groups and the contacts.
    /// </summary>
    private const string SCHEMA_NAME_USERS = "Users";

    /// <summary>
    /// Name of the schema of the generic platform resources: templates and webhooks.
    /// </summary>
    private const string SCHEMA_NAME_PLATFORM = "Platform";

    /// <summary>
    /// Number of requests the driver holds itself to per window.
    /// </summary>
    private const double DRIVER_REQUESTS_PER_WINDOW = 350d;

    /// <summary>
    /// Maximum number of requests per window.
    /// </summary>
    private const double MAX_REQUESTS_PER_WINDOW = 500d;

    /// <summary>
    /// Interval of the request rate, in milliseconds.
    /// </summary>
    private const int REQUEST_RATE_INTERVAL_MS = 17100;

    /// <summary>
    /// Period of the window on which the request rate is enforced, in milliseconds.
    /// </summary>
    private const int REQUEST_RATE_WINDOW_MS = 60000;

    /// <summary>
    /// Period allotted to a single request, in milliseconds.
    /// </summary>
    private const int REQUEST_TIMEOUT_MS = 600000;

    /// <summary>
    /// Interval of long polling, in milliseconds.
    /// </summary>
    private const int TIMEOUT_LONG_POLL_INTERVAL_MIN_MS = 855;

    /// <summary>
    /// Interval of long polling, in milliseconds.
    /// </summary>
    private const int TIMEOUT_LONG_POLL_INTERVAL_MS = 513;

    /// <summary>
    /// Interval of long polling, in milliseconds.
    /// </summary>
    private const int TIMEOUT_LONG_POLL_INTERVAL_MAX_MS = 171;

    /// <summary>
    /// Interval between the keep alive requests of long lived connections.
    /// </summary>
    private const int TIMEOUT_KEEP_ALIVE_INTERVAL = 120;

    /// <summary>
    /// Predefined domains of the driver.
    /// </summary>
    private PredefinedDomains _predefinedDomains;

    /// <summary>
    /// Name of the argument designating the region of the data container.
    /// </summary>
    private const string URL_ARGUMENT_REGION = "region";

    /// <summary>
    /// Latest JSON of the container.
    /// </summary>
    private JsonNode? _lastJsonNode;

    /// <summary>
    /// Rows per page.
    /// </summary>
    private const int MAX_ROWS_PER_PAGE = 500;

    /// <summary>
    /// Rows per fragment fetch.
    /// </summary>
    private const int MAX_ROWS_PER_FRAGMENT_FETCH = 100;

    /// <summary>
    /// Rows per enable.
    /// </summary>
    private const int MAX_ROWS_PER_ENABLE = 500;

    /// <summary>
    /// Relations between the columns and the parent columns of the tables.
    /// </summary>
    private static readonly (string tableName, string columnName, string[] parentColumnNames, string parentTableName, string primaryColumnName, string[] primaryParentColumnNames)[] _dependencyColumns = [
      (SCHEMA_NAME_SHEETS, "SheetColumns", [ "sheet_id" ], SCHEMA_NAME_SHEETS, "Sheets", [ "sheet_id" ]),
      (SCHEMA_NAME_SHEETS, "SheetRows", [ "sheet_id" ], SCHEMA_NAME_SHEETS, "Sheets", [ "sheet_id" ]),
      (SCHEMA_NAME_SHEETS, "SheetRows", [ "sheet_id", "parent_row_id" ], SCHEMA_NAME_SHEETS, "SheetRows", [ "sheet_id", "row_id" ]),
      (SCHEMA_NAME_SHEETS, "SheetRows", [ "sheet_id", "sibling_row_id" ], SCHEMA_NAME_SHEETS, "SheetRows", [ "sheet_id", "row_id" ]),
      (SCHEMA_NAME_SHEETS, "SheetCells", [ "sheet_id", "row_id" ], SCHEMA_NAME_SHEETS, "SheetRows", [ "sheet_id", "row_id" ]),
      (SCHEMA_NAME_SHEETS, "SheetCells", [ "sheet_id", "column_id" ], SCHEMA_NAME_SHEETS, "SheetColumns", [ "sheet_id", "column_id" ]),
      (SCHEMA_NAME_SHEETS, "SheetAttachments", [ "sheet_id" ], SCHEMA_NAME_SHEETS, "Sheets", [ "sheet_id" ]),
      (SCHEMA_NAME_SHEETS, "SheetDiscussions", [ "sheet_id" ], SCHEMA_NAME_SHEETS, "Sheets", [ "sheet_id" ]),
      (SCHEMA_NAME_SHEETS, "SheetComments", [ "discussion_id" ], SCHEMA_NAME_SHEETS, "SheetDiscussions", [ "discussion_id" ]),
      (SCHEMA_NAME_SHEETS, "SheetAutomationRules", [ "sheet_id" ], SCHEMA_NAME_SHEETS, "Sheets", [ "sheet_id" ]),
      (SCHEMA_NAME_SHEETS, "SheetCrossSheetReferences", [ "sheet_id" ], SCHEMA_NAME_SHEETS, "Sheets", [ "sheet_id" ]),
      (SCHEMA_NAME_SHEETS, "SheetSummaryFields", [ "sheet_id" ], SCHEMA_NAME_SHEETS, "Sheets", [ "sheet_id" ]),
      (SCHEMA_NAME_SHEETS, "SheetShares", [ "sheet_id" ], SCHEMA_NAME_SHEETS, "Sheets", [ "sheet_id" ]),
      (SCHEMA_NAME_WORKSPACES, "Folders", [ "workspace_id" ], SCHEMA_NAME_WORKSPACES, "Workspaces", [ "workspace_id" ]),
      (SCHEMA_NAME_WORKSPACES, "Folders", [ "parent_folder_id" ], SCHEMA_NAME_WORKSPACES, "Folders", [ "folder_id" ]),
      (SCHEMA_NAME_WORKSPACES, "FolderItems", [ "workspace_id" ], SCHEMA_NAME_WORKSPACES, "Workspaces", [ "workspace_id" ]),
      (SCHEMA_NAME_WORKSPACES, "FolderItems", [ "parent_folder_id" ], SCHEMA_NAME_WORKSPACES, "Folders", [ "folder_id" ]),
      (SCHEMA_NAME_USERS, "GroupMembers", [ "group_id" ], SCHEMA_NAME_USERS, "Groups", [ "group_id" ])
    ];

    /// <summary>
    /// Relations between the columns of the tables and the related tables, which cannot be reconstructed from the name
    /// of the column.
    /// </summary>
    private static readonly (string tableName, string columnName, string[] parentColumnNames, string parentTableName, string primaryColumnName, string[] primaryParentColumnNames, string documentation)[] _foreignKeyColumns = [
      (SCHEMA_NAME_SHEETS, "SheetCrossSheetReferences", [ "source_sheet_id" ], SCHEMA_NAME_SHEETS, "Sheets", [ "sheet_id" ], "Holds for a source sheet the user can see."),
      (SCHEMA_NAME_SHEETS, "SheetDiscussions", [ "sheet_id", "parent_id" ], SCHEMA_NAME_SHEETS, "SheetRows", [ "sheet_id", "row_id" ], "A row only when parent_type is ROW; otherwise the sheet itself."),
      (SCHEMA_NAME_SHEETS, "SheetAttachments", [ "sheet_id", "parent_id" ], SCHEMA_NAME_SHEETS, "SheetRows", [ "sheet_id", "row_id" ], "A row only when parent_type is ROW; otherwise the sheet or a comment."),
      (SCHEMA_NAME_SHEETS, "SheetShares", [ "user_id" ], SCHEMA_NAME_USERS, "Users", [ "user_id" ], "Holds for a user of the organisation; a sheet may be shared with someone outside it."),
      (SCHEMA_NAME_SHEETS, "SheetShares", [ "group_id" ], SCHEMA_NAME_USERS, "Groups", [ "group_id" ], "Holds for a group of the organisation."),
      (SCHEMA_NAME_USERS, "GroupMembers", [ "user_id" ], SCHEMA_NAME_USERS, "Users", [ "user_id" ], "Holds for a member who is a user of the organisation."),
      (SCHEMA_NAME_USERS, "Groups", [ "owner_user_id" ], SCHEMA_NAME_USERS, "Users", [ "user_id" ], "Holds for an owner who is a user of the organisation."),
      (SCHEMA_NAME_WORKSPACES, "FolderItems", [ "id" ], SCHEMA_NAME_SHEETS, "Sheets", [ "sheet_id" ], "A sheet when resource_type is sheet."),
      (SCHEMA_NAME_WORKSPACES, "FolderItems", [ "id" ], SCHEMA_NAME_REPORTS, "Reports", [ "report_id" ], "A report when resource_type is report."),
      (SCHEMA_NAME_WORKSPACES, "FolderItems", [ "id" ], SCHEMA_NAME_REPORTS, "Dashboards", [ "dashboard_id" ], "A dashboard when resource_type is sight."),
      (SCHEMA_NAME_WORKSPACES, "FolderItems", [ "id" ], SCHEMA_NAME_WORKSPACES, "Folders", [ "folder_id" ], "A folder when resource_type is folder."),
      (SCHEMA_NAME_PLATFORM, "Favorites", [ "object_id" ], SCHEMA_NAME_SHEETS, "Sheets", [ "sheet_id" ], "A sheet when type is sheet."),
      (SCHEMA_NAME_PLATFORM, "Favorites", [ "object_id" ], SCHEMA_NAME_REPORTS, "Reports", [ "report_id" ], "A report when type is report."),
      (SCHEMA_NAME_PLATFORM, "Favorites", [ "object_id" ], SCHEMA_NAME_REPORTS, "Dashboards", [ "dashboard_id" ], "A dashboard when type is sight."),
      (SCHEMA_NAME_PLATFORM, "Favorites", [ "object_id" ], SCHEMA_NAME_WORKSPACES, "Folders", [ "folder_id" ], "A folder when type is folder."),
      (SCHEMA_NAME_PLATFORM, "Favorites", [ "object_id" ], SCHEMA_NAME_WORKSPACES, "Workspaces", [ "workspace_id" ], "A workspace when type is workspace."),
      (SCHEMA_NAME_PLATFORM, "Favorites", [ "object_id" ], SCHEMA_NAME_PLATFORM, "Templates", [ "template_id" ], "A template when type is template."),
      (SCHEMA_NAME_PLATFORM, "Webhooks", [ "scope_object_id" ], SCHEMA_NAME_SHEETS, "Sheets", [ "sheet_id" ], "A sheet when scope is sheet, and the user can see it."),
      (SCHEMA_NAME_SHEETS, "SheetCrossSheetReferences", [ "source_sheet_id", "start_row_id" ], SCHEMA_NAME_SHEETS, "SheetRows", [ "sheet_id", "row_id" ], "The first row of the range in the source sheet; null for whole columns."),
      (SCHEMA_NAME_SHEETS, "SheetCrossSheetReferences", [ "source_sheet_id", "end_row_id" ], SCHEMA_NAME_SHEETS, "SheetRows", [ "sheet_id", "row_id" ], "The last row of the range in the source sheet; null for whole columns."),
      (SCHEMA_NAME_SHEETS, "SheetCrossSheetReferences", [ "source_sheet_id", "start_column_id" ], SCHEMA_NAME_SHEETS, "SheetColumns", [ "sheet_id", "column_id" ], "The first column of the range in the source sheet; null for whole rows."),
      (SCHEMA_NAME_SHEETS, "SheetCrossSheetReferences", [ "source_sheet_id", "end_column_id" ], SCHEMA_NAME_SHEETS, "SheetColumns", [ "sheet_id", "column_id" ], "The last column of the range in the source sheet; null for whole rows.")
    ];

    /// <summary>
    /// Glossary of the driver, explaining the concepts of the Smartsheet platform.
    /// </summary>
    private static readonly ProviderGlossary _providerGlossary = new ProviderGlossary(
      [
        new ProviderGlossaryTerm(
          "Account"
          , "The Smartsheet subscription of an organisation, with its users, groups and licences, hosted in one region."
          , "Everything in Smartsheet lives under an account, which belongs to an organisation and is hosted in one of three regions: the United States, the European Union or Australia. A personal access token, made by a user in the settings, gives the API the rights of that user, and the token works in the region of its account only, so a token used in the wrong region is refused as if it were invalid. The API accepts up to 300 requests per minute per token. The driver connects to one region per data container and shows the user of the token with the name and id of the account (table Users.CurrentUser).")
        , new ProviderGlossaryTerm(
          "Workspace"
          , "A shared area of a team that holds folders, sheets, reports and dashboards, shared as a whole."
          , "Workspaces organise the content of an account. A workspace can be shared with users and groups. Each user sees the workspaces shared with them, with an access level that tells what they may do there. Sheets are created in a workspace or in one of its folders (tables Workspaces.Workspaces and Workspaces.FolderItems).")
        , new ProviderGlossaryTerm(
          "Folder"
          , "A container within a workspace, possibly nested, for grouping sheets, reports, dashboards and further folders."
          , "Folders give a workspace its structure and can be nested. The driver walks the whole tree and returns every sheet, report, dashboard and folder with the workspace it is in, the folder directly above it and its depth, which makes it possible to find where an item is kept without opening each folder (tables Workspaces.Folders and Workspaces.FolderItems).")
        , new ProviderGlossaryTerm(
          "Sheet"
          , "A grid of rows and columns, like a spreadsheet, in which a team keeps a list, a plan or a tracker."
          , "The sheet is the core of Smartsheet. Unlike a spreadsheet, each column has a type that governs what its cells may hold, and rows can be indented below one another. Around its grid a sheet carries attachments, discussions, automation rules, summary fields and shares. Every sheet has an id that is unique across the platform, a name, a permanent link and the access level of the current user. The driver reads the sheets the token may see and can create a sheet in a folder or workspace, starting with a single primary column (table Sheets.Sheets).")
        , new ProviderGlossaryTerm(
          "Column"
          , "A field of a sheet with a title, a type and a position; exactly one column per sheet is the primary column."
          , "Columns define what a sheet records, and differ from sheet to sheet. Each has a title, a type, a position, an optional description and a width, and can be hidden or locked against changes. The primary column, of which every sheet has exactly one, names each row. A column can carry a formula that applies to every row, a list of choices with or without validation, and a symbol set. Because columns belong to the sheet rather than to a fixed model, the driver lists them as rows of their own instead of as columns of a table (table Sheets.SheetColumns).")
        , new ProviderGlossaryTerm(
          "Column Type"
          , "What a column holds: text or number, date, contact, checkbox, single or multiple choice, duration or predecessors."
          , "The column type decides how a cell is entered and shown. Text or number is the general type. Date and date with time hold moments, checkbox a true or false value, contact and multiple contacts the e-mail addresses of people, and choice and multiple choice values from a list. Duration and predecessors are used for planning. Besides the type a column can be a system column that Smartsheet fills itself: an automatic number, the creator or last editor of the row, or the date of creation or last change (tables CodeValues.ColumnTypes and CodeValues.SystemColumnTypes).")
        , new ProviderGlossaryTerm(
          "Row"
          , "A line of a sheet, which can be indented below another row to build a hierarchy of parent and child rows."
          , "A row has an id, a number as shown in the sheet, and the moments it was created and last changed. Indenting a row places it below the row above it, which becomes its parent; a parent can be collapsed to hide its children. A row can be locked against changes, hidden by the active filter, and marked as part of the critical path of a project plan. The driver gives each row its parent and its sibling directly above, so the hierarchy can be rebuilt in SQL, and keeps the values of the row apart as cells (table Sheets.SheetRows).")
        , new ProviderGlossaryTerm(
          "Cell"
          , "The value of one column in one row of a sheet, either typed in or calculated by a formula."
          , "A cell holds a stored value and a display value. The stored value is what the cell contains, such as a number, a date or an e-mail address; the display value is how the sheet shows it, such as the name of a contact or a formatted amount. A cell may hold a formula instead of a typed value, and a hyperlink. Since the columns differ per sheet, the driver returns one row per filled cell, identified by sheet, row and column, with the stored value also as a number, date or true or false where it is one (table Sheets.SheetCells).")
        , new ProviderGlossaryTerm(
          "Formula"
          , "A calculation in a cell, a column or a summary field, which can refer to other cells of the sheet or of other sheets."
          , "Formulas work much as in a spreadsheet, but refer to cells by column name and row number. A formula can be placed in one cell, made into a column formula that applies to every row, or used in a summary field. To use data of another sheet, a formula refers to a named range of that sheet through a cross-sheet reference. Each reference has a status that tells whether it still works, or is broken, blocked, circular, disabled, invalid or not shared with the user (table Sheets.SheetCrossSheetReferences).")
        , new ProviderGlossaryTerm(
          "Dependencies"
          , "A setting of a sheet that links rows as tasks by predecessors, so that dates are recalculated when one task moves."
          , "A sheet used as a project plan can have dependencies switched on. It then has columns for start date, end date, duration and predecessors. A predecessor names the row number of a task that must finish or start first, so changing the dates of one task moves the tasks that depend on it, and parent rows take their dates and duration from their children. The chain of tasks that determines the end date of the project is the critical path, which can be highlighted in the Gantt view (column in_critical_path of Sheets.SheetRows; column types in CodeValues.ColumnTypes).")
        , new ProviderGlossaryTerm(
          "Sheet Summary"
          , "A set of fields about a sheet as a whole, such as an owner, a status or a total, kept beside its grid."
          , "The summary of a sheet holds values that do not belong to any one row. A summary field has a title, a type as for a column, a position and a value, which can be typed in or calculated by a formula over the rows, for instance a total budget or the share of tasks done. Reports and dashboards can show summary fields of several sheets together (table Sheets.SheetSummaryFields).")
        , new ProviderGlossaryTerm(
          "Report"
          , "A view that gathers rows from several sheets by criteria, without copying them."
          , "A report shows rows of one or more sheets that meet its conditions, for instance all open tasks of one person across all projects. Changes made in a report are made in the underlying sheets, as the report holds no data of its own. Its access level, like that of a sheet, tells what the user may do with it (table Reports.Reports).")
        , new ProviderGlossaryTerm(
          "Dashboard"
          , "A page of widgets that shows figures, charts, reports and links from sheets, for an overview at a glance."
          , "Dashboards present the content of sheets and reports visually, for instance the status of a portfolio of projects. The API still calls a dashboard a sight, the name it had earlier, and the folder tree lists it with that resource type. A dashboard has a name, a permanent link and an access level for the current user (table Reports.Dashboards).")
        , new ProviderGlossaryTerm(
          "Access Level"
          , "The rights a user has on a sheet, report, dashboard or workspace, from viewer up to owner."
          , "Smartsheet knows six access levels. A viewer can only look; a commenter can also take part in discussions; an editor can change data, and an editor who may share can also share the item with others. An admin can in addition change the structure of a sheet and manage its sharing, and the owner holds the item and can delete it. Every list the driver reads shows the access level of the current user on each item (table CodeValues.AccessLevels).")
        , new ProviderGlossaryTerm(
          "Share"
          , "The grant of an access level on a sheet or workspace to a user or a group."
          , "Sharing is how access is given in Smartsheet. A share names a user or a group and an access level. It is made directly on the item, or on the workspace that holds it, in which case it applies to everything in that workspace. The driver lists, per sheet, every share with its scope, so it can be seen who has access and how they got it (table Sheets.SheetShares).")
        , new ProviderGlossaryTerm(
          "User"
          , "A person in the account, possibly a system administrator or a licensed user who may create sheets."
          , "The users of an account have a status of active, pending while an invitation is not yet accepted, or declined. The seat type tells which kind of licence seat they hold, and flags tell whether they are a system administrator, may manage groups, may create sheets or may see resource views. People outside the account can still be given access to individual sheets through sharing (tables Users.Users and Users.CurrentUser).")
        , new ProviderGlossaryTerm(
          "Group"
          , "A named set of users of the account, used to share sheets and workspaces with all of them at once."
          , "A group is made and owned by a user who may manage groups. Sharing an item with a group gives every member access, and adding a member later gives that person access to everything the group has been given. This keeps sharing manageable for teams that change over time (tables Users.Groups and Users.GroupMembers).")
        , new ProviderGlossaryTerm(
          "Contact"
          , "A person in the personal contact list of a user, which can be picked in contact columns and when sharing."
          , "Contacts are kept per user and hold a name and an e-mail address. Contact columns store the e-mail address of a person and show the name, so the same person can be selected in many sheets, assigned to rows and notified by automation rules (table Users.Contacts).")
        , new ProviderGlossaryTerm(
          "Automation Rule"
          , "A workflow of a sheet that sends an alert, a request for an update or a request for approval when a condition is met."
          , "Automation rules, shown in the application as workflows, watch a sheet for changes or dates and then act. The action is a notification, a request to update a row, or a request to approve it, sent immediately or bundled hourly, daily or weekly. A rule can be switched off by its owner or by Smartsheet itself, which then records the reason (table Sheets.SheetAutomationRules).")
        , new ProviderGlossaryTerm(
          "Discussion"
          , "A conversation of comments on a sheet or on one of its rows."
          , "Discussions keep the communication about the work beside the work itself. A discussion is attached to the whole sheet or to a single row, takes its title from its first comment, and records how many comments it has and who commented last. Comments have their own text, author and time, and can carry attachments (tables Sheets.SheetDiscussions and Sheets.SheetComments).")
        , new ProviderGlossaryTerm(
          "Attachment"
          , "A file or link attached to a sheet, a row or a comment, uploaded or held in an external storage service."
          , "An attachment is either a file uploaded to Smartsheet, with its type and size, or a reference to a file elsewhere: a plain link, or an item in Box, Dropbox, Egnyte, Evernote, Google Drive or OneDrive. It is attached to the sheet, a row or a comment, and records who added it and when (table Sheets.SheetAttachments).")
        , new ProviderGlossaryTerm(
          "Template"
          , "A sheet or report saved as a starting point, from which new sheets or reports are created."
          , "A template holds the structure and, where useful, sample content of a sheet or report, so that work of the same kind starts the same way each time. Templates have a name, a description, a language and an access level; the driver lists those the user has made (table Platform.Templates).")
        , new ProviderGlossaryTerm(
          "Webhook"
          , "An address that Smartsheet calls when a watched sheet changes, so another system hears of it at once."
          , "A webhook names the sheet it watches, the events it is called for and the address to call. It starts as new and not verified, becomes enabled after Smartsheet has checked that the address answers, and is switched off with a reason, for instance when calls to the address keep failing. Webhooks belong to the user who made them (table Platform.Webhooks).")
      ]
    );

    /// <summary>
    /// Initial creation date of the driver.
    /// </summary>
    private static readonly DateTime DRIVER_CREATED_ON = new DateTime(2026, 11, 10);

    /// <summary>
    /// Date of the last full review of the driver.
    /// </summary>
    private static readonly DateTime DRIVER_LAST_FULL_REVIEW_ON = new DateTime(2026, 11, 10);

    /// <summary>
    /// Regions of the API.
    /// </summary>
    private static readonly string[] REGIONS = [ REGION_US, REGION_EU, REGION_AU ];

    /// <summary>
    /// Routes of the API functions.
    /// </summary>
    private static readonly HashSet<string> _functionRoutesWithoutRegion = new HashSet<string>(StringComparer.Ordinal)
                                                                             {
                                                                               "/sheets", "/workspaces", "/reports", "/sights", "/users", "/groups", "/contacts", "/templates"
                                                                             };
  }
