/*
 * Describes a Smartsheet account to the SQL engine as tables in five schemas, and serves reads and
 * inserts on them over HTTP with JSON bodies. The Define* methods register each table through
 * DefineObject, which returns a handle that DefineColumn then attaches columns to. The static
 * ForeignKeys and SoftForeignKeys arrays name joins between those tables by schema, table and
 * column name, so their strings must match the definitions. ReadRows picks a reader by the object
 * kind carried in its ReadContext and returns its rows as JsonObject values.
 * InsertReturningMessage builds an insert context and hands the call to the base class when there
 * is none; otherwise it sends one POST, or one cell update, per inserted row.
 */
namespace Draritix.Data.Providers.Smartsheet;

using System.Globalization;
using System.Text;
using System.Text.Json;
using System.Text.Json.Nodes;

using Draritix.Basics;
using Draritix.Data.Providers;
using Draritix.Data.Providers.OData;

/// <summary>
/// <para>
/// Driver: <seealso href="https://smartsheet.redoc.ly/"/>.
/// </para>
/// <para>
/// Authentication (bearer token): <seealso href="https://smartsheet.redoc.ly/tag/authentication"/>.
/// </para>
/// <para>
/// Pagination (page, pageSize, page envelope; up to 500 rows per row request):
/// <seealso href="https://developers.smartsheet.com/api/smartsheet/openapi#section/Understanding-Pagination"/>.
/// </para>
/// </summary>
public partial class SmartsheetProvider
: JsonProviderFromHttpBase
{
    private const string ProviderName = "Smartsheet";
    /// <summary>
    /// These schema names are what DefineObject receives. The key arrays below repeat the same
    /// names as literal strings, so changing one of these values also means changing those
    /// literals.
    /// </summary>
    private const string SchemaSheets = "Sheets";
    private const string SchemaWorkspaces = "Workspaces";
    private const string SchemaReports = "Reports";
    private const string SchemaUsers = "Users";
    private const string SchemaPlatform = "Platform";
    private const double RequestRateLimit = 350;
    private const double RequestRateLimitMaximum = 500;
    /// <summary>
    /// The waits build on one step of 171 ms. ShortWaitMs 513 is three steps, MediumWaitMs 855 is
    /// five, and LongWaitMs is 10 × 1710 = 17100, a hundred steps.
    /// </summary>
    private const int LongWaitMs = 10 * 1710;
    /// <summary>
    /// MinuteMs is 60 × 1000 = 60000 and TenMinutesMs is 600000, both in milliseconds.
    /// TwoMinutesSeconds is 120 in seconds, so it must be converted before it is compared with any
    /// *Ms value.
    /// </summary>
    private const int MinuteMs = 60 * 1000;
    private const int TenMinutesMs = 10 * 60 * 1000;
    private const int MediumWaitMs = 855;
    private const int ShortWaitMs = 513;
    private const int RequestIntervalMs = 171;
    private const int TwoMinutesSeconds = 2 * 60;

    /// <summary>
    /// Hard joins. Each tuple says that fromColumns of fromSchema.fromObject equal toColumns of
    /// toSchema.toObject, position by position, so both arrays need the same length and order. Row
    /// and column ids travel with sheet_id because SheetRows and SheetColumns are keyed on those
    /// pairs. parent_row_id and sibling_row_id point back into SheetRows, and parent_folder_id
    /// points Folders at Folders, so these joins form trees.
    /// </summary>
    private static readonly (string fromSchema, string fromObject, string[] fromColumns, string toSchema, string toObject, string[] toColumns)[] ForeignKeys = [
        ("Sheets", "SheetColumns", ["sheet_id"], "Sheets", "Sheets", ["sheet_id"]),
        ("Sheets", "SheetRows", ["sheet_id"], "Sheets", "Sheets", ["sheet_id"]),
        ("Sheets", "SheetRows", ["sheet_id", "parent_row_id"], "Sheets", "SheetRows", ["sheet_id", "row_id"]),
        ("Sheets", "SheetRows", ["sheet_id", "sibling_row_id"], "Sheets", "SheetRows", ["sheet_id", "row_id"]),
        ("Sheets", "SheetCells", ["sheet_id", "row_id"], "Sheets", "SheetRows", ["sheet_id", "row_id"]),
        ("Sheets", "SheetCells", ["sheet_id", "column_id"], "Sheets", "SheetColumns", ["sheet_id", "column_id"]),
        ("Sheets", "SheetAttachments", ["sheet_id"], "Sheets", "Sheets", ["sheet_id"]),
        ("Sheets", "SheetDiscussions", ["sheet_id"], "Sheets", "Sheets", ["sheet_id"]),
        ("Sheets", "SheetComments", ["discussion_id"], "Sheets", "SheetDiscussions", ["discussion_id"]),
        ("Sheets", "SheetAutomationRules", ["sheet_id"], "Sheets", "Sheets", ["sheet_id"]),
        ("Sheets", "SheetCrossSheetReferences", ["sheet_id"], "Sheets", "Sheets", ["sheet_id"]),
        ("Sheets", "SheetSummaryFields", ["sheet_id"], "Sheets", "Sheets", ["sheet_id"]),
        ("Sheets", "SheetShares", ["sheet_id"], "Sheets", "Sheets", ["sheet_id"]),
        ("Workspaces", "Folders", ["workspace_id"], "Workspaces", "Workspaces", ["workspace_id"]),
        // Folders nest: a folder is the parent of folders.
        ("Workspaces", "Folders", ["parent_folder_id"], "Workspaces", "Folders", ["folder_id"]),
        ("Workspaces", "FolderItems", ["workspace_id"], "Workspaces", "Workspaces", ["workspace_id"]),
        ("Workspaces", "FolderItems", ["parent_folder_id"], "Workspaces", "Folders", ["folder_id"]),
        // Group members belong to a group.
        ("Users", "GroupMembers", ["group_id"], "Users", "Groups", ["group_id"])
        ];

    /// <summary>
    /// These joins hold only in some cases, and each description says when. Several entries share
    /// one source column and differ only in their target: FolderItems.id has four targets and
    /// Favorites.object_id has six. For a given row, the type column named in the description picks
    /// the one that is meant. The $ strings contain no holes and are plain text.
    /// </summary>
    private static readonly (string fromSchema, string fromObject, string[] fromColumns, string toSchema, string toObject, string[] toColumns, string description)[] SoftForeignKeys = [
        // References which point at another object of the same account.
        ("Sheets", "SheetCrossSheetReferences", ["source_sheet_id"], "Sheets", "Sheets", ["sheet_id"], $"Holds for a source sheet the user can see."),
        ("Sheets", "SheetDiscussions", ["sheet_id", "parent_id"], "Sheets", "SheetRows", ["sheet_id", "row_id"], $"A row only when parent_type is ROW; otherwise the sheet itself."),
        ("Sheets", "SheetAttachments", ["sheet_id", "parent_id"], "Sheets", "SheetRows", ["sheet_id", "row_id"], $"A row only when parent_type is ROW; otherwise the sheet or a comment."),
        ("Sheets", "SheetShares", ["user_id"], "Users", "Users", ["user_id"], $"Holds for a user of the organisation; a sheet may be shared with someone outside it."),
        ("Sheets", "SheetShares", ["group_id"], "Users", "Groups", ["group_id"], $"Holds for a group of the organisation."),
        ("Users", "GroupMembers", ["user_id"], "Users", "Users", ["user_id"], $"Holds for a member who is a user of the organisation."),
        ("Users", "Groups", ["owner_user_id"], "Users", "Users", ["user_id"], $"Holds for an owner who is a user of the organisation."),
        ("Workspaces", "FolderItems", ["id"], "Sheets", "Sheets", ["sheet_id"], $"A sheet when resource_type is sheet."),
        ("Workspaces", "FolderItems", ["id"], "Reports", "Reports", ["report_id"], $"A report when resource_type is report."),
        ("Workspaces", "FolderItems", ["id"], "Reports", "Dashboards", ["dashboard_id"], $"A dashboard when resource_type is sight."),
        ("Workspaces", "FolderItems", ["id"], "Workspaces", "Folders", ["folder_id"], $"A folder when resource_type is folder."),
        ("Platform", "Favorites", ["object_id"], "Sheets", "Sheets", ["sheet_id"], $"A sheet when type is sheet."),
        ("Platform", "Favorites", ["object_id"], "Reports", "Reports", ["report_id"], $"A report when type is report."),
        ("Platform", "Favorites", ["object_id"], "Reports", "Dashboards", ["dashboard_id"], $"A dashboard when type is sight."),
        ("Platform", "Favorites", ["object_id"], "Workspaces", "Folders", ["folder_id"], $"A folder when type is folder."),
        ("Platform", "Favorites", ["object_id"], "Workspaces", "Workspaces", ["workspace_id"], $"A workspace when type is workspace."),
        ("Platform", "Favorites", ["object_id"], "Platform", "Templates", ["template_id"], $"A template when type is template."),
        ("Platform", "Webhooks", ["scope_object_id"], "Sheets", "Sheets", ["sheet_id"], $"A sheet when scope is sheet, and the user can see it."),
        ("Sheets", "SheetCrossSheetReferences", ["source_sheet_id", "start_row_id"], "Sheets", "SheetRows", ["sheet_id", "row_id"], $"The first row of the range in the source sheet; null for whole columns."),
        ("Sheets", "SheetCrossSheetReferences", ["source_sheet_id", "end_row_id"], "Sheets", "SheetRows", ["sheet_id", "row_id"], $"The last row of the range in the source sheet; null for whole columns."),
        ("Sheets", "SheetCrossSheetReferences", ["source_sheet_id", "start_column_id"], "Sheets", "SheetColumns", ["sheet_id", "column_id"], $"The first column of the range in the source sheet; null for whole rows."),
        ("Sheets", "SheetCrossSheetReferences", ["source_sheet_id", "end_column_id"], "Sheets", "SheetColumns", ["sheet_id", "column_id"], $"The last column of the range in the source sheet; null for whole rows.")
        ];

    /// <summary>
    /// Both values are built without a DateTimeKind, so their Kind is Unspecified.
    /// </summary>
    private static readonly DateTime DRIVER_CREATED_ON = new(2026, 11, 10);
    private static readonly DateTime DRIVER_LAST_FULL_REVIEW_ON = new(2026, 11, 10);

    private PredefinedDomains predefinedDomains;
    /// <summary>
    /// The domain key for the region, and the three region values; Regions keeps them in the order
    /// US, EU, AU. The REGION_* constants are public const, so other assemblies copy their values
    /// at compile time and must be rebuilt if one changes.
    /// </summary>
    private const string DomainRegion = "region";
    public const string REGION_US = "com";
    public const string REGION_EU = "eu";
    public const string REGION_AU = "au";
    private static readonly string[] Regions = [REGION_US, REGION_EU, REGION_AU];

    internal const string driverKey = "DRIVER_KEY_PLACEHOLDER";

    private JsonNode? cachedJson;

    /// <summary>
    /// The set compares with StringComparer.Ordinal, so a lookup matches only the exact,
    /// case-sensitive text, such as /sheets. Neither /Sheets nor /sheets with a query string
    /// appended would be found. /webhooks and /favorites, which ReadRows also lists from, are not
    /// members.
    /// </summary>
    private static readonly HashSet<string> PagedPaths = new(StringComparer.Ordinal) {
        "/sheets", "/workspaces", "/reports", "/sights",
        "/users",
        "/groups", "/contacts",
        "/templates"
        };

    /// <summary>
    /// MaxPageSize and MaxBatchSize both equal MAX_ROWS_PER_REQUEST at 500, and DefaultBatchSize is
    /// a fifth of that, 100.
    /// </summary>
    private const int MaxPageSize = 500;
    private const int DefaultBatchSize = 100;
    private const int MaxBatchSize = 500;

    /// <summary>
    /// Maximum number of rows read in a signle request of a row in a sheet: <c>500</c>.
    /// </summary>
    public const int MAX_ROWS_PER_REQUEST = 500;

    /// <summary>
    /// Registers the four core tables of the Sheets schema: Sheets, SheetColumns, SheetRows and
    /// SheetCells. Each DefineObject call takes the schema, the table name, the kind that ReadRows
    /// and InsertReturningMessage switch on, an internal name and a path. Then comes either one id
    /// column or an array of key columns, a parameter list, three flags and a description. The flag
    /// pattern follows the writes each description names; SheetRows, whose description names only
    /// insert and delete, passes true, false, true. Columns must follow their own table's
    /// DefineObject call, since they attach to the handle it returns.
    /// </summary>
    private void DefineSheetObjects(
        GlobalState i,
        ExecutionOptions j,
        SqlExecutionStep sqlExecutionStep,
        DataContainerMetadata k)
    {
        // A sheet of Smartsheet: a grid of rows and columns, in a folder or a workspace.
        var l = DefineObject(i, j, sqlExecutionStep, k, SchemaSheets, "Sheets", SmartsheetObjectKind.Sheets, "fenladex_smk_sheets", "/sheets", "sheet_id", null, null, true, true, true, "The sheets the user can see: a grid of rows and columns, like a spreadsheet. An insert creates a sheet in a folder or a workspace with one primary column; an update renames it; a delete removes it with all its rows.");

        // In these DefineColumn calls the boolean is false for keys and always-filled columns such
        // as name, and true for the rest, including the write-only columns.
        DefineColumn(i, j, sqlExecutionStep, l, "sheet_id", "int64", false, $"The id of the sheet.");
        DefineColumn(i, j, sqlExecutionStep, l, "name", "string", false, $"The name of the sheet.");
        DefineColumn(i, j, sqlExecutionStep, l, "access_level", "string", true, $"What the user may do with the sheet: VIEWER, COMMENTER, EDITOR, EDITOR_SHARE, ADMIN or OWNER.");
        // The link opens the sheet in Smartsheet.
        DefineColumn(i, j, sqlExecutionStep, l, "permalink", "string", true, $"The link that opens the sheet in Smartsheet.");
        DefineColumn(i, j, sqlExecutionStep, l, "created_at", "datetime", true, $"When the sheet was created, UTC.");
        DefineColumn(i, j, sqlExecutionStep, l, "modified_at", "datetime", true, $"When the sheet was last changed, UTC.");
        // Where an insert puts the new sheet, and the column it starts with.
        DefineColumn(i, j, sqlExecutionStep, l, "folder_id", "int64", true, $"Write only, on insert: the folder to create the sheet in. Give this or workspace_id.");
        // folder_id and workspace_id are alternatives. InsertReturningMessage passes the insert
        // context holding them to BuildLocationUrl to get the POST target for a new sheet.
        DefineColumn(i, j, sqlExecutionStep, l, "workspace_id", "int64", true, $"Write only, on insert: the workspace to create the sheet in, at its top. Give this or folder_id.");
        // InsertReturningMessage applies the "Name" fallback with ??, so it takes effect only when
        // GetString returns null. Either way, the new sheet gets exactly one TEXT_NUMBER primary
        // column.
        DefineColumn(i, j, sqlExecutionStep, l, "primary_column_title", "string", true, $"Write only, on insert: the title of the one column of the new sheet, its primary column. Name when left empty.");

        // The columns of the sheets: their title, type and position.
        var m = DefineObject(i, j, sqlExecutionStep, k, SchemaSheets, "SheetColumns", SmartsheetObjectKind.SheetColumns, "fenladex_smk_sheet_columns", "/sheets/columns", null, ["sheet_id", "column_id"], null, true, true, true, "The columns of the sheets: their title, type and position. A filter on sheet_id reads one sheet only. An insert adds a column, an update renames or moves it, a delete removes it with its values.");

        // SheetColumns is keyed on sheet_id plus column_id, not on column_id alone. This matches
        // the ForeignKeys entries that pass sheet_id together with column_id.
        DefineColumn(i, j, sqlExecutionStep, m, "sheet_id", "int64", false, $"The sheet of the column.");
        DefineColumn(i, j, sqlExecutionStep, m, "column_id", "int64", false, $"The id of the column.");
        // index is zero-based. An insert that leaves it out gets GetNextColumnIndex for the sheet
        // instead.
        DefineColumn(i, j, sqlExecutionStep, m, "index", "int32", false, $"The position of the column, 0 for the first.");
        DefineColumn(i, j, sqlExecutionStep, m, "title", "string", false, $"The title shown above the column.");
        // The type decides which *_value column a cell uses.
        DefineColumn(i, j, sqlExecutionStep, m, "type", "string", false, $"The type: TEXT_NUMBER, DATE, DATETIME, CONTACT_LIST, MULTI_CONTACT_LIST, CHECKBOX, PICKLIST, MULTI_PICKLIST, DURATION, PREDECESSOR or ABSTRACT_DATETIME.");
        DefineColumn(i, j, sqlExecutionStep, m, "primary", "boolean", false, $"Whether this is the primary column, which every sheet has exactly one of.");
        DefineColumn(i, j, sqlExecutionStep, m, "system_column_type", "string", true, $"For a column Smartsheet fills itself: AUTO_NUMBER, CREATED_BY, CREATED_DATE, MODIFIED_BY or MODIFIED_DATE.");
        DefineColumn(i, j, sqlExecutionStep, m, "formula", "string", true, $"The formula of a column formula.");
        // An insert splits options on \n and trims a trailing \r from each part, so "Low\r\nHigh"
        // becomes the two choices Low and High.
        DefineColumn(i, j, sqlExecutionStep, m, "options", "string", true, $"The choices of a picklist, separated by a line break.");
        DefineColumn(i, j, sqlExecutionStep, m, "symbol", "string", true, $"The symbol set of a checkbox or picklist shown as symbols.");
        DefineColumn(i, j, sqlExecutionStep, m, "description", "string", true, $"The description of the column.");
        DefineColumn(i, j, sqlExecutionStep, m, "width", "int32", true, $"The width in pixels.");
        DefineColumn(i, j, sqlExecutionStep, m, "hidden", "boolean", true, $"Whether the column is hidden.");
        DefineColumn(i, j, sqlExecutionStep, m, "locked", "boolean", true, $"Whether the column is locked against changes.");
        DefineColumn(i, j, sqlExecutionStep, m, "validation", "boolean", true, $"Whether values outside the choices are refused.");
        DefineColumn(i, j, sqlExecutionStep, m, "version", "int32", true, $"The version of the column: 0 for a classic column, 1 or 2 for a multi-contact or multi-picklist column.");

        // The rows of the sheets; the values are in their own table, cell by cell.
        var n = DefineObject(i, j, sqlExecutionStep, k, SchemaSheets, "SheetRows", SmartsheetObjectKind.SheetRows, "fenladex_smk_sheet_rows", "/sheets/rows", null, ["sheet_id", "row_id"], null, true, false, true, "The rows of the sheets, without their values; the values are in SheetCells. A filter on sheet_id reads one sheet only. An insert adds an empty row at the bottom, a delete removes a row with its children.");

        // SheetRows is keyed on sheet_id plus row_id, and the pair is what SheetCells,
        // parent_row_id and sibling_row_id join to.
        DefineColumn(i, j, sqlExecutionStep, n, "sheet_id", "int64", false, $"The sheet of the row.");
        DefineColumn(i, j, sqlExecutionStep, n, "row_id", "int64", false, $"The id of the row.");
        // The number is what the sheet shows in its row column: 1, 2, ... without an id.
        DefineColumn(i, j, sqlExecutionStep, n, "row_number", "int32", false, $"The number of the row as the sheet shows it, starting at 1.");
        // Together, parent_row_id and sibling_row_id place a row in the tree: the parent gives its
        // level and the sibling its order within that level.
        DefineColumn(i, j, sqlExecutionStep, n, "parent_row_id", "int64", true, $"The row this row is indented below; null at the top level.");
        DefineColumn(i, j, sqlExecutionStep, n, "sibling_row_id", "int64", true, $"The row directly above on the same level; null for the first child.");
        DefineColumn(i, j, sqlExecutionStep, n, "expanded", "boolean", true, $"Whether the children of the row are shown.");
        DefineColumn(i, j, sqlExecutionStep, n, "locked", "boolean", true, $"Whether the row is locked against changes.");
        DefineColumn(i, j, sqlExecutionStep, n, "filtered_out", "boolean", true, $"Whether the active filter of the sheet hides the row.");
        DefineColumn(i, j, sqlExecutionStep, n, "in_critical_path", "boolean", true, $"Whether the row is on the critical path of a project sheet.");
        DefineColumn(i, j, sqlExecutionStep, n, "permalink", "string", true, $"The link that opens the row in Smartsheet.");
        DefineColumn(i, j, sqlExecutionStep, n, "created_at", "datetime", true, $"When the row was created, UTC.");
        DefineColumn(i, j, sqlExecutionStep, n, "modified_at", "datetime", true, $"When the row was last changed, UTC.");
        // Write only: where an insert puts the new row.
        DefineColumn(i, j, sqlExecutionStep, n, "to_top", "boolean", true, $"Write only, on insert: add the row at the top instead of the bottom.");

        // The contents of the sheets: one row per filled cell, so every cell is read, set or
        // cleared on its own; and so a column void of value is not shown as a column of nulls.
        var o = DefineObject(i, j, sqlExecutionStep, k, SchemaSheets, "SheetCells", SmartsheetObjectKind.SheetCells, "fenladex_smk_sheet_cells", "/sheets/cells", null, ["sheet_id", "row_id", "column_id"], null, true, true, true, "The contents of the sheets, one row per filled cell: the value of one column in one row. A filter on sheet_id reads one sheet only. An insert or update sets the value of a cell, a delete empties it.");

        // SheetCells is keyed on all three ids and holds one row per filled cell. An absent row
        // therefore means an empty cell, and a delete empties the cell rather than removing a row
        // of the sheet.
        DefineColumn(i, j, sqlExecutionStep, o, "sheet_id", "int64", false, $"The sheet of the cell.");
        DefineColumn(i, j, sqlExecutionStep, o, "row_id", "int64", false, $"The row of the cell.");
        DefineColumn(i, j, sqlExecutionStep, o, "column_id", "int64", false, $"The column of the cell.");
        // row_number may be null here, although SheetRows requires it.
        DefineColumn(i, j, sqlExecutionStep, o, "row_number", "int32", true, $"The number of the row as the sheet shows it.");
        // The title of the columns, for reading; the column is set with column_id.
        DefineColumn(i, j, sqlExecutionStep, o, "column_title", "string", true, $"The title of the column, for reading; the column is identified by column_id.");
        DefineColumn(i, j, sqlExecutionStep, o, "column_type", "string", true, $"The type of the column.");
        // value_number, value_date and value_boolean repeat this text value in typed form.
        // value_date is a date only, with no time or zone to shift.
        DefineColumn(i, j, sqlExecutionStep, o, "value", "string", true, $"The stored value as text: a number, a date as yyyy-mm-dd, true or false, or an e-mail address for a contact.");
        DefineColumn(i, j, sqlExecutionStep, o, "display_value", "string", true, $"The value as the sheet shows it, such as the name of a contact or a formatted number.");
        DefineColumn(i, j, sqlExecutionStep, o, "value_number", "decimal", true, $"The value as a number, when it is one.");
        DefineColumn(i, j, sqlExecutionStep, o, "value_date", "datetime", true, $"The value as a date, in a DATE column; a date without time or time zone.");
        DefineColumn(i, j, sqlExecutionStep, o, "value_boolean", "boolean", true, $"The value of a CHECKBOX column.");
        DefineColumn(i, j, sqlExecutionStep, o, "formula", "string", true, $"The formula of the cell, when it has one.");
        DefineColumn(i, j, sqlExecutionStep, o, "hyperlink_url", "string", true, $"The URL of a hyperlink in the cell.");
    }

    /// <summary>
    /// Registers the read-only detail tables of a sheet: attachments, discussions, comments,
    /// automation rules, cross-sheet references, summary fields and shares. Every call passes false
    /// for all three flags. ReadRows reads each of these tables through ReadPerSheet, so a filter
    /// on sheet_id narrows the read to one sheet.
    /// </summary>
    private void DefineSheetDetailObjects(
        GlobalState i,
        ExecutionOptions j,
        SqlExecutionStep sqlExecutionStep,
        DataContainerMetadata k)
    {
        // An attachment may sit on the sheet, a row or a comment, and parent_type says which. Only
        // a ROW parent joins to SheetRows, and then only through SoftForeignKeys.
        var l = DefineObject(i, j, sqlExecutionStep, k, SchemaSheets, "SheetAttachments", SmartsheetObjectKind.SheetAttachments, "fenladex_smk_sheet_attachments", "/sheets/attachments", "attachment_id", null, null, false, false, false, "The files and links attached to the sheets, their rows and their comments. A filter on sheet_id reads one sheet only.");

        DefineColumn(i, j, sqlExecutionStep, l, "sheet_id", "int64", false, $"The sheet of the attachment.");
        DefineColumn(i, j, sqlExecutionStep, l, "attachment_id", "int64", false, $"The id of the attachment.");
        DefineColumn(i, j, sqlExecutionStep, l, "name", "string", true, $"The name of the file or link.");
        DefineColumn(i, j, sqlExecutionStep, l, "attachment_type", "string", true, $"Where the file lives: FILE for an upload, or BOX_COM, DROPBOX, EGNYTE, EVERNOTE, GOOGLE_DRIVE, LINK or ONEDRIVE.");
        DefineColumn(i, j, sqlExecutionStep, l, "attachment_sub_type", "string", true, $"For a Google Drive file: DOCUMENT, SPREADSHEET, PRESENTATION, PDF or DRAWING; for Egnyte: FOLDER.");
        DefineColumn(i, j, sqlExecutionStep, l, "mime_type", "string", true, $"The MIME type of an uploaded file.");
        DefineColumn(i, j, sqlExecutionStep, l, "parent_type", "string", true, $"What the attachment is on: SHEET, ROW or COMMENT.");
        DefineColumn(i, j, sqlExecutionStep, l, "parent_id", "int64", true, $"The sheet, row or comment the attachment is on.");
        DefineColumn(i, j, sqlExecutionStep, l, "size_in_kb", "int64", true, $"The size of an uploaded file in kilobytes.");
        DefineColumn(i, j, sqlExecutionStep, l, "created_at", "datetime", true, $"When the attachment was added, UTC.");
        DefineColumn(i, j, sqlExecutionStep, l, "created_by_email", "string", true, $"The e-mail address of who added the attachment.");

        // Discussions are keyed on discussion_id alone, which is also what SheetComments joins on
        // in ForeignKeys.
        var m = DefineObject(i, j, sqlExecutionStep, k, SchemaSheets, "SheetDiscussions", SmartsheetObjectKind.SheetDiscussions, "fenladex_smk_sheet_discussions", "/sheets/discussions", "discussion_id", null, null, false, false, false, "The conversations on the sheets and on their rows. The comments are in SheetComments. A filter on sheet_id reads one sheet only.");

        DefineColumn(i, j, sqlExecutionStep, m, "sheet_id", "int64", false, $"The sheet of the discussion.");
        DefineColumn(i, j, sqlExecutionStep, m, "discussion_id", "int64", false, $"The id of the discussion.");
        DefineColumn(i, j, sqlExecutionStep, m, "title", "string", true, $"The title: the text of the first comment.");
        DefineColumn(i, j, sqlExecutionStep, m, "parent_type", "string", true, $"What the discussion is on: SHEET or ROW.");
        DefineColumn(i, j, sqlExecutionStep, m, "parent_id", "int64", true, $"The sheet or row the discussion is on.");
        DefineColumn(i, j, sqlExecutionStep, m, "comment_count", "int32", true, $"The number of comments.");
        DefineColumn(i, j, sqlExecutionStep, m, "read_only", "boolean", true, $"Whether the user can no longer reply.");
        DefineColumn(i, j, sqlExecutionStep, m, "last_commented_at", "datetime", true, $"When the latest comment was made, UTC.");
        DefineColumn(i, j, sqlExecutionStep, m, "last_commented_by_email", "string", true, $"The e-mail address of who made the latest comment.");
        DefineColumn(i, j, sqlExecutionStep, m, "created_by_email", "string", true, $"The e-mail address of who started the discussion.");

        // The comments in the discussions.
        var n = DefineObject(i, j, sqlExecutionStep, k, SchemaSheets, "SheetComments", SmartsheetObjectKind.SheetComments, "fenladex_smk_sheet_comments", "/sheets/comments", "comment_id", null, null, false, false, false, "The comments in the discussions of the sheets. A filter on sheet_id reads one sheet only.");

        DefineColumn(i, j, sqlExecutionStep, n, "sheet_id", "int64", false, $"The sheet of the comment.");
        // discussion_id is the comment's only hard link upward; ForeignKeys joins it to
        // SheetDiscussions without sheet_id.
        DefineColumn(i, j, sqlExecutionStep, n, "discussion_id", "int64", false, $"The discussion the comment is in.");
        DefineColumn(i, j, sqlExecutionStep, n, "comment_id", "int64", false, $"The id of the comment.");
        DefineColumn(i, j, sqlExecutionStep, n, "text", "string", true, $"The text of the comment.");
        DefineColumn(i, j, sqlExecutionStep, n, "created_by_name", "string", true, $"The name of who wrote the comment.");
        DefineColumn(i, j, sqlExecutionStep, n, "created_by_email", "string", true, $"The e-mail address of who wrote the comment.");
        DefineColumn(i, j, sqlExecutionStep, n, "created_at", "datetime", true, $"When the comment was written, UTC.");
        DefineColumn(i, j, sqlExecutionStep, n, "modified_at", "datetime", true, $"When the comment was last changed, UTC.");

        // The workflows of the sheets: send an e-mail when something happens.
        var o = DefineObject(i, j, sqlExecutionStep, k, SchemaSheets, "SheetAutomationRules", SmartsheetObjectKind.SheetAutomationRules, "fenladex_smk_sheet_automation_rules", "/sheets/automationrules", "automation_rule_id", null, null, false, false, false, "The workflows of the sheets which send alerts, requests or changes when something happens. A filter on sheet_id reads one sheet only.");

        DefineColumn(i, j, sqlExecutionStep, o, "sheet_id", "int64", false, $"The sheet of the rule.");
        DefineColumn(i, j, sqlExecutionStep, o, "automation_rule_id", "int64", false, $"The id of the rule.");
        DefineColumn(i, j, sqlExecutionStep, o, "name", "string", true, $"The name of the rule.");
        DefineColumn(i, j, sqlExecutionStep, o, "enabled", "boolean", true, $"Whether the rule runs.");
        DefineColumn(i, j, sqlExecutionStep, o, "action_type", "string", true, $"What the rule does: NOTIFICATION_ACTION, UPDATE_REQUEST_ACTION or APPROVAL_REQUEST_ACTION.");
        DefineColumn(i, j, sqlExecutionStep, o, "action_frequency", "string", true, $"How often the rule acts: IMMEDIATELY, HOURLY, DAILY or WEEKLY.");
        DefineColumn(i, j, sqlExecutionStep, o, "disabled_reason", "string", true, $"Why Smartsheet switched the rule off, when it did.");
        DefineColumn(i, j, sqlExecutionStep, o, "user_can_modify", "boolean", true, $"Whether the user may change the rule.");
        DefineColumn(i, j, sqlExecutionStep, o, "created_by_email", "string", true, $"The e-mail address of who made the rule.");
        DefineColumn(i, j, sqlExecutionStep, o, "created_at", "datetime", true, $"When the rule was made, UTC.");
        DefineColumn(i, j, sqlExecutionStep, o, "modified_by_email", "string", true, $"The e-mail address of who last changed the rule.");
        DefineColumn(i, j, sqlExecutionStep, o, "modified_at", "datetime", true, $"When the rule was last changed, UTC.");

        // The named ranges of other sheets which formulas refer to.
        var p = DefineObject(i, j, sqlExecutionStep, k, SchemaSheets, "SheetCrossSheetReferences", SmartsheetObjectKind.SheetCrossSheetReferences, "fenladex_smk_sheet_cross_sheet_references", "/sheets/crosssheetreferences", "cross_sheet_reference_id", null, null, false, false, false, "The named ranges of other sheets which the formulas of a sheet refer to. A filter on sheet_id reads one sheet only.");

        DefineColumn(i, j, sqlExecutionStep, p, "sheet_id", "int64", false, $"The sheet whose formulas use the reference.");
        DefineColumn(i, j, sqlExecutionStep, p, "cross_sheet_reference_id", "int64", false, $"The id of the reference.");
        DefineColumn(i, j, sqlExecutionStep, p, "name", "string", true, $"The name the formulas use.");
        // source_sheet_id, paired with the start and end row and column ids, reaches into another
        // sheet's rows and columns through SoftForeignKeys. Null row ids mean the range spans
        // whole columns, and null column ids mean whole rows.
        DefineColumn(i, j, sqlExecutionStep, p, "source_sheet_id", "int64", true, $"The sheet the range is in.");
        DefineColumn(i, j, sqlExecutionStep, p, "start_row_id", "int64", true, $"The first row of the range; null for whole columns.");
        DefineColumn(i, j, sqlExecutionStep, p, "end_row_id", "int64", true, $"The last row of the range; null for whole columns.");
        DefineColumn(i, j, sqlExecutionStep, p, "start_column_id", "int64", true, $"The first column of the range; null for whole rows.");
        DefineColumn(i, j, sqlExecutionStep, p, "end_column_id", "int64", true, $"The last column of the range; null for whole rows.");
        DefineColumn(i, j, sqlExecutionStep, p, "status", "string", true, $"Whether the reference works: OK, BLOCKED, BROKEN, CIRCULAR, DISABLED, INVALID or NOT_SHARED.");

        // The summary fields: values about a sheet as a whole.
        var q = DefineObject(i, j, sqlExecutionStep, k, SchemaSheets, "SheetSummaryFields", SmartsheetObjectKind.SheetSummaryFields, "fenladex_smk_sheet_summary_fields", "/sheets/summary", "summary_field_id", null, null, false, false, false, "The summary fields of the sheets: values about the sheet as a whole, such as a budget or a status. A filter on sheet_id reads one sheet only.");

        DefineColumn(i, j, sqlExecutionStep, q, "sheet_id", "int64", false, $"The sheet of the field.");
        DefineColumn(i, j, sqlExecutionStep, q, "summary_field_id", "int64", false, $"The id of the field.");
        DefineColumn(i, j, sqlExecutionStep, q, "index", "int32", true, $"The position of the field.");
        DefineColumn(i, j, sqlExecutionStep, q, "title", "string", true, $"The title of the field.");
        DefineColumn(i, j, sqlExecutionStep, q, "type", "string", true, $"The type of the field, as for a column.");
        DefineColumn(i, j, sqlExecutionStep, q, "value", "string", true, $"The stored value as text.");
        DefineColumn(i, j, sqlExecutionStep, q, "display_value", "string", true, $"The value as shown.");
        DefineColumn(i, j, sqlExecutionStep, q, "formula", "string", true, $"The formula of the field.");
        DefineColumn(i, j, sqlExecutionStep, q, "locked", "boolean", true, $"Whether the field is locked.");
        DefineColumn(i, j, sqlExecutionStep, q, "created_at", "datetime", true, $"When the field was made, UTC.");
        DefineColumn(i, j, sqlExecutionStep, q, "modified_at", "datetime", true, $"When the field was last changed, UTC.");

        // The sharing of the sheets with the users and groups.
        var r = DefineObject(i, j, sqlExecutionStep, k, SchemaSheets, "SheetShares", SmartsheetObjectKind.SheetShares, "fenladex_smk_sheet_shares", "/shares", null, ["sheet_id", "share_id"], null, false, false, false, "Who a sheet is shared with, and with which rights. A filter on sheet_id reads one sheet only.");

        // SheetShares is keyed on sheet_id plus share_id, and share_id is a string, unlike the
        // int64 ids elsewhere. Its path is /shares rather than following the /sheets/... pattern
        // of the other tables here.
        DefineColumn(i, j, sqlExecutionStep, r, "sheet_id", "int64", false, $"The sheet shared.");
        DefineColumn(i, j, sqlExecutionStep, r, "share_id", "string", false, $"The id of the share.");
        // type tells which of user_id and group_id is filled. Each joins softly to Users or
        // Groups, since the person or group shared with may be outside the organisation.
        DefineColumn(i, j, sqlExecutionStep, r, "type", "string", true, $"USER or GROUP.");
        DefineColumn(i, j, sqlExecutionStep, r, "user_id", "int64", true, $"The user shared with, for a share with a user.");
        DefineColumn(i, j, sqlExecutionStep, r, "group_id", "int64", true, $"The group shared with, for a share with a group.");
        DefineColumn(i, j, sqlExecutionStep, r, "email", "string", true, $"The e-mail address of the user shared with.");
        DefineColumn(i, j, sqlExecutionStep, r, "name", "string", true, $"The name of the user or group shared with.");
        DefineColumn(i, j, sqlExecutionStep, r, "access_level", "string", true, $"The rights given: VIEWER, COMMENTER, EDITOR, EDITOR_SHARE, ADMIN or OWNER.");
        DefineColumn(i, j, sqlExecutionStep, r, "scope", "string", true, $"ITEM for a share of the sheet itself, WORKSPACE for a share through its workspace.");
    }

    /// <summary>
    /// Registers Reports and Dashboards in the Reports schema, and users, the current user, groups,
    /// group members and contacts in the Users schema. Every call passes false for all three flags,
    /// and InsertReturningMessage has no case for any of these kinds.
    /// </summary>
    private void DefineReportAndUserObjects(
        GlobalState i,
        ExecutionOptions j,
        SqlExecutionStep sqlExecutionStep,
        DataContainerMetadata k)
    {
        // Reports and Dashboards share one column set, so one loop defines both. idColumn serves
        // as both the key given to DefineObject and the first column's name, which keeps the two
        // in step. Dashboards use the path /sights.
        foreach (var (objectName, kind, tableName, path, idColumn, description) in new[] {
            ("Reports", SmartsheetObjectKind.Reports, "fenladex_smk_reports", "/reports", "report_id", "The reports: views which gather rows of several sheets by criteria."),
            ("Dashboards", SmartsheetObjectKind.Dashboards, "fenladex_smk_dashboards", "/sights", "dashboard_id", "The dashboards: pages of widgets which show figures, charts and links from sheets and reports.")
                  }) {
            var l = DefineObject(i, j, sqlExecutionStep, k, SchemaReports, objectName, kind, tableName, path, idColumn, null, null, false, false, false, description);

            DefineColumn(i, j, sqlExecutionStep, l, idColumn, "int64", false, "The id.");
            DefineColumn(i, j, sqlExecutionStep, l, "name", "string", false, "The name.");
            DefineColumn(i, j, sqlExecutionStep, l, "access_level", "string", true, "What the user may do with it.");
            DefineColumn(i, j, sqlExecutionStep, l, "permalink", "string", true, "The link that opens it in Smartsheet.");
            DefineColumn(i, j, sqlExecutionStep, l, "created_at", "datetime", true, "When it was created, UTC.");
            DefineColumn(i, j, sqlExecutionStep, l, "modified_at", "datetime", true, "When it was last changed, UTC.");
        }

        // The users of the organisation.
        var u = DefineObject(i, j, sqlExecutionStep, k, SchemaUsers, "Users", SmartsheetObjectKind.Users, "fenladex_smk_users", "/users", "user_id", null, null, false, false, false, "The users of the organisation of the account.");

        // Users and CurrentUser both start from DefineUserColumns. CurrentUser, read from
        // /users/me, then adds the account and profile fields.
        DefineUserColumns(i, j, sqlExecutionStep, u);
        // status and seat_type exist only on Users, not on CurrentUser.
        DefineColumn(i, j, sqlExecutionStep, u, "status", "string", true, "ACTIVE, PENDING or DECLINED.");
        DefineColumn(i, j, sqlExecutionStep, u, "seat_type", "string", true, "The kind of licence seat, such as MEMBER or PROVISIONAL_MEMBER.");

        // The current user of the token.
        var v = DefineObject(i, j, sqlExecutionStep, k, SchemaUsers, "CurrentUser", SmartsheetObjectKind.CurrentUser, "fenladex_smk_current_user", "/users/me", "user_id", null, null, false, false, false, "The user of the API token, with the account.");

        DefineUserColumns(i, j, sqlExecutionStep, v);
        DefineColumn(i, j, sqlExecutionStep, v, "account_id", "int64", true, "The id of the account.");
        DefineColumn(i, j, sqlExecutionStep, v, "account_name", "string", true, "The name of the account.");
        DefineColumn(i, j, sqlExecutionStep, v, "locale", "string", true, "The language and country of the user, such as en_US.");
        DefineColumn(i, j, sqlExecutionStep, v, "time_zone", "string", true, "The time zone of the user, such as US/Pacific.");
        DefineColumn(i, j, sqlExecutionStep, v, "company", "string", true, "The company of the user.");
        DefineColumn(i, j, sqlExecutionStep, v, "department", "string", true, "The department of the user.");
        DefineColumn(i, j, sqlExecutionStep, v, "title", "string", true, "The job title of the user.");
        DefineColumn(i, j, sqlExecutionStep, v, "role", "string", true, "The role of the user.");

        var w = DefineObject(i, j, sqlExecutionStep, k, SchemaUsers, "Groups", SmartsheetObjectKind.Groups, "fenladex_smk_groups", "/groups", "group_id", null, null, false, false, false, "The groups of the organisation, to share with several users at once.");

        DefineColumn(i, j, sqlExecutionStep, w, "group_id", "int64", false, "The id of the group.");
        DefineColumn(i, j, sqlExecutionStep, w, "name", "string", false, "The name of the group.");
        DefineColumn(i, j, sqlExecutionStep, w, "description", "string", true, "The description of the group.");
        DefineColumn(i, j, sqlExecutionStep, w, "owner_email", "string", true, "The e-mail address of the owner.");
        // owner_user_id joins Users only softly, through SoftForeignKeys, because the owner need
        // not be a user of the organisation.
        DefineColumn(i, j, sqlExecutionStep, w, "owner_user_id", "int64", true, "The user who owns the group.");
        DefineColumn(i, j, sqlExecutionStep, w, "created_at", "datetime", true, "When the group was made, UTC.");
        DefineColumn(i, j, sqlExecutionStep, w, "modified_at", "datetime", true, "When the group was last changed, UTC.");

        // The members of the groups are not under a single table; they are read one group at a time.
        var x = DefineObject(i, j, sqlExecutionStep, k, SchemaUsers, "GroupMembers", SmartsheetObjectKind.GroupMembers, "fenladex_smk_group_members", "/groups/members", null, ["group_id", "user_id"], null, false, false, false, "The members of the groups, one request per group.");

        // GroupMembers has no id of its own; its key is group_id plus user_id. ReadRows fills it
        // through ReadGroupMembers.
        DefineColumn(i, j, sqlExecutionStep, x, "group_id", "int64", false, "The group.");
        DefineColumn(i, j, sqlExecutionStep, x, "user_id", "int64", false, "The member.");
        DefineColumn(i, j, sqlExecutionStep, x, "email", "string", true, "The e-mail address of the member.");
        DefineColumn(i, j, sqlExecutionStep, x, "name", "string", true, "The name of the member.");
        DefineColumn(i, j, sqlExecutionStep, x, "first_name", "string", true, "The first name of the member.");
        DefineColumn(i, j, sqlExecutionStep, x, "last_name", "string", true, "The last name of the member.");

        // The personal contacts of the user.
        var y = DefineObject(i, j, sqlExecutionStep, k, SchemaUsers, "Contacts", SmartsheetObjectKind.Contacts, "fenladex_smk_contacts", "/contacts", "contact_id", null, null, false, false, false, "The personal contacts of the user.");

        // contact_id is a string, unlike the int64 ids of the other tables.
        DefineColumn(i, j, sqlExecutionStep, y, "contact_id", "string", false, "The id of the contact.");
        DefineColumn(i, j, sqlExecutionStep, y, "name", "string", true, "The name of the contact.");
        DefineColumn(i, j, sqlExecutionStep, y, "email", "string", true, "The e-mail address of the contact.");
    }

    /// <summary>
    /// Registers the Platform schema: webhooks, favourites, templates, server constants and the
    /// search function, all with the three flags false.
    /// </summary>
    private void DefinePlatformObjects(
        GlobalState i,
        ExecutionOptions j,
        SqlExecutionStep sqlExecutionStep,
        DataContainerMetadata k)
    {
        // The webhooks: addresses Smartsheet calls when something is in them.
        var l = DefineObject(i, j, sqlExecutionStep, k, SchemaPlatform, "Webhooks", SmartsheetObjectKind.Webhooks, "fenladex_smk_webhooks", "/webhooks", "webhook_id", null, null, false, false, false, "The webhooks the user owns: addresses Smartsheet calls when a sheet changes.");

        DefineColumn(i, j, sqlExecutionStep, l, "webhook_id", "int64", false, "The id of the webhook.");
        DefineColumn(i, j, sqlExecutionStep, l, "name", "string", true, "The name of the webhook.");
        // When scope is sheet, scope_object_id joins to Sheets through SoftForeignKeys.
        DefineColumn(i, j, sqlExecutionStep, l, "scope", "string", true, "What it watches: sheet or plan.");
        DefineColumn(i, j, sqlExecutionStep, l, "scope_object_id", "int64", true, "The sheet or plan it watches.");
        DefineColumn(i, j, sqlExecutionStep, l, "callback_url", "string", true, "The address Smartsheet calls.");
        DefineColumn(i, j, sqlExecutionStep, l, "events", "string", true, "The events it is called for, comma-separated, such as *.*.");
        DefineColumn(i, j, sqlExecutionStep, l, "enabled", "boolean", true, "Whether it is called.");
        DefineColumn(i, j, sqlExecutionStep, l, "status", "string", true, "ENABLED, NEW_NOT_VERIFIED or a DISABLE_ reason.");
        DefineColumn(i, j, sqlExecutionStep, l, "disabled_details", "string", true, "Why it was switched off.");
        DefineColumn(i, j, sqlExecutionStep, l, "version", "int32", true, "The version of the webhook format.");
        DefineColumn(i, j, sqlExecutionStep, l, "created_at", "datetime", true, "When it was made, UTC.");
        DefineColumn(i, j, sqlExecutionStep, l, "modified_at", "datetime", true, "When it was last changed, UTC.");

        // Favorites has no id column; its key is type plus object_id, so the same number under two
        // types stays two distinct rows.
        var m = DefineObject(i, j, sqlExecutionStep, k, SchemaPlatform, "Favorites", SmartsheetObjectKind.Favorites, "fenladex_smk_favorites", "/favorites", null, ["type", "object_id"], null, false, false, false, "The items the user marked as favourite.");

        DefineColumn(i, j, sqlExecutionStep, m, "type", "string", false, "What the favourite is: folder, report, sheet, sight, template or workspace.");
        DefineColumn(i, j, sqlExecutionStep, m, "object_id", "int64", false, "The id of the item.");

        // The templates the user made.
        var n = DefineObject(i, j, sqlExecutionStep, k, SchemaPlatform, "Templates", SmartsheetObjectKind.Templates, "fenladex_smk_templates", "/templates", "template_id", null, null, false, false, false, "The templates the user made, to start a new sheet or report from.");

        DefineColumn(i, j, sqlExecutionStep, n, "template_id", "int64", false, "The id of the template.");
        DefineColumn(i, j, sqlExecutionStep, n, "name", "string", true, "The name of the template.");
        DefineColumn(i, j, sqlExecutionStep, n, "type", "string", true, "sheet or report.");
        DefineColumn(i, j, sqlExecutionStep, n, "description", "string", true, "The description.");
        DefineColumn(i, j, sqlExecutionStep, n, "access_level", "string", true, "What the user may do with it.");
        DefineColumn(i, j, sqlExecutionStep, n, "locale", "string", true, "The language of the template.");

        // The constants of the platform: the locales the account supports, and the
        // tables cell formats refer to by position.
        var o = DefineObject(i, j, sqlExecutionStep, k, SchemaPlatform, "ServerInfo", SmartsheetObjectKind.ServerInfo, "fenladex_smk_server_info", "/serverinfo", null, ["kind", "code"], null, false, false, false, "The constants of the platform: the supported locales, and the fonts, colours, currencies and formats a cell format refers to by position.");

        // ServerInfo flattens several lists into one table. Its key is kind plus code, so a
        // position such as 0 can repeat across kinds without clashing.
        DefineColumn(i, j, sqlExecutionStep, o, "kind", "string", false, "What the constant is: locale, or a format table such as color, fontFamily, currency, dateFormat.");
        DefineColumn(i, j, sqlExecutionStep, o, "code", "string", false, "The code or the position in its table.");
        DefineColumn(i, j, sqlExecutionStep, o, "value", "string", true, "The name or value.");

        // Search: the function returns one row per thing which matched across all sheets.
        var q = DefineObject(i, j, sqlExecutionStep, k, SchemaPlatform, "SearchResultsByQuery", SmartsheetObjectKind.SearchResultsByQuery, "fenladex_smk_search_results_by_query", "/search", null, null, new TableFunctionParameterList(1) { new TableFunctionParameter(i, j, "query", "string", "varchar2", true, null, "The text to search for.") }, false, false, false, "The rows, sheets, reports, dashboards, folders, workspaces, discussions and attachments whose text matches a search.");

        // SearchResultsByQuery is the only definition here with a parameter list: a single query
        // string, in a TableFunctionParameterList sized for one. It has neither an id column nor
        // key columns, and ReadRows hands it to ReadSearchResults.
        DefineColumn(i, j, sqlExecutionStep, q, "object_type", "string", false, "What was found: row, sheet, report, sight, folder, workspace, discussion, attachment, summaryField or template.");
        DefineColumn(i, j, sqlExecutionStep, q, "object_id", "int64", false, "The id of what was found.");
        DefineColumn(i, j, sqlExecutionStep, q, "text", "string", true, "The text that matched.");
        DefineColumn(i, j, sqlExecutionStep, q, "parent_object_type", "string", true, "What it is in, such as the sheet of a row.");
        DefineColumn(i, j, sqlExecutionStep, q, "parent_object_id", "int64", true, "The id of what it is in.");
        DefineColumn(i, j, sqlExecutionStep, q, "parent_object_name", "string", true, "The name of what it is in.");
        DefineColumn(i, j, sqlExecutionStep, q, "context_data", "string", true, "More text around the match, separated by a line break.");
    }

    /// <summary>
    /// Dispatches a read on ReadContext.Kind to the reader for that table. ReadByIdOrList reads one
    /// item by id or else the whole list. ReadList reads one listing path and maps each item.
    /// ReadPerSheet serves the tables that live inside sheets, and dedicated readers cover the
    /// rest.
    /// </summary>
    private IEnumerable<JsonObject> ReadRows(
        ReadContext i)
    {
        switch (i.Kind) {
            case SmartsheetObjectKind.Sheets:
                // With a sheet_id, the per-id URL asks for page 1 with pageSize 1, so the reply
                // carries the sheet's own fields with at most one row. Without one, the list URL
                // gets the modifiedSince filter from GetFilterQueryString, prefixed with ? because
                // /sheets has no query string yet.
                return ReadByIdOrList(
                    i,
                    "sheet_id",
                    e => $"/sheets/{e}?page=1&pageSize=1",
                    $"/sheets{GetFilterQueryString(i, "modifiedSince", "?")}",
                    false,
                    MapSheet);
            case SmartsheetObjectKind.SheetColumns:
                // One request on sheet_id reads the columns of that sheet only; without it
                // every sheet the user can see is read.
                return ReadPerSheet(
                    i,
                    (o, p) => ReadSheetColumns(o, p));
            // SheetRows and SheetCells share ReadSheetRowsOrCells, so that reader has to tell them
            // apart by the kind in its context, and a change to it affects both tables.
            case SmartsheetObjectKind.SheetRows:
                // One request per sheet, for its rows; without a filter every sheet the user
                // can see is read, one after the next.
                return ReadPerSheet(
                    i,
                    (o, p) => ReadSheetRowsOrCells(o, p));
            case SmartsheetObjectKind.SheetCells:
                // The cells live with the rows: one request on sheet_id brings the whole
                // sheet, rows and columns together.
                return ReadPerSheet(
                    i,
                    (o, p) => ReadSheetRowsOrCells(o, p));
            // Each ReadPerSheet call passes a two-argument lambda that forwards to the per-sheet
            // reader; ReadPerSheet decides which sheets to visit.
            case SmartsheetObjectKind.SheetAttachments:
                return ReadPerSheet(
                    i,
                    (o, p) => ReadSheetAttachments(o, p));
            // SheetDiscussions and SheetComments share ReadSheetDiscussionsOrComments in the same
            // way, and it must branch on the kind in its context.
            case SmartsheetObjectKind.SheetDiscussions:
                // The conversations on a sheet, and on its rows.
                return ReadPerSheet(
                    i,
                    (o, p) => ReadSheetDiscussionsOrComments(o, p));
            case SmartsheetObjectKind.SheetComments:
                return ReadPerSheet(
                    i,
                    (o, p) => ReadSheetDiscussionsOrComments(o, p));
            case SmartsheetObjectKind.SheetAutomationRules:
                return ReadPerSheet(
                    i,
                    (o, p) => ReadSheetAutomationRules(o, p));
            case SmartsheetObjectKind.SheetCrossSheetReferences:
                return ReadPerSheet(
                    i,
                    (o, p) => ReadSheetCrossSheetReferences(o, p));
            case SmartsheetObjectKind.SheetSummaryFields:
                return ReadPerSheet(
                    i,
                    (o, p) => ReadSheetSummaryFields(o, p));
            case SmartsheetObjectKind.SheetShares:
                return ReadPerSheet(
                    i,
                    (o, p) => ReadSheetShares(o, p));
            // A workspace id is read through /workspaces/{id}/metadata, and no id reads the full
            // list. The fifth argument is true here but false for Sheets.
            case SmartsheetObjectKind.Workspaces:
                return ReadByIdOrList(
                    i,
                    "workspace_id",
                    e => $"/workspaces/{e}/metadata",
                    "/workspaces",
                    true,
                    MapWorkspace);
            // Folders and FolderItems share ReadFoldersOrItems, which receives only the context
            // and so must branch on its kind itself.
            case SmartsheetObjectKind.Folders:
                return ReadFoldersOrItems(i);
            case SmartsheetObjectKind.FolderItems:
                return ReadFoldersOrItems(i);
            // Reports keep the modifiedSince filter as Sheets do, while Dashboards read /sights
            // with no filter. Both map through MapNamedObject with their own id column name.
            case SmartsheetObjectKind.Reports:
                return ReadList(
                    i,
                    $"/reports{GetFilterQueryString(i, "modifiedSince", "?")}",
                    e => MapNamedObject(e, "report_id"));
            case SmartsheetObjectKind.Dashboards:
                return ReadList(
                    i,
                    "/sights",
                    e => MapNamedObject(e, "dashboard_id"));
            // An email filter becomes /users?email= followed by the value passed through
            // EscapeUrlPart; with no filter, the whole list is read. email is declared without
            // braces, so its scope is the whole switch block, and no other case may declare a
            // local of that name.
            case SmartsheetObjectKind.Users:
                var email = i.GetFilterValue("email");
                return ReadList(
                    i,
                    email != null ? "/users?email=" + EscapeUrlPart(email) : "/users",
                    MapUser);
            case SmartsheetObjectKind.CurrentUser:
                return ReadCurrentUser(i);
            case SmartsheetObjectKind.Groups:
                return ReadList(
                    i,
                    "/groups",
                    MapGroup);
            case SmartsheetObjectKind.GroupMembers:
                // The members of each group, under its id.
                return ReadGroupMembers(i);
            case SmartsheetObjectKind.Contacts:
                return ReadList(
                    i,
                    "/contacts",
                    MapContact);
            // Webhooks, favourites, templates, contacts and groups each read one fixed path with
            // no filter and map every item with their own Map* function.
            case SmartsheetObjectKind.Webhooks:
                return ReadList(
                    i,
                    "/webhooks",
                    MapWebhook);
            case SmartsheetObjectKind.Favorites:
                return ReadList(
                    i,
                    "/favorites",
                    MapFavorite);
            case SmartsheetObjectKind.Templates:
                return ReadList(
                    i,
                    "/templates",
                    MapTemplate);
            // ServerInfo and the search function have dedicated readers; the search reader
            // receives the query parameter through the context.
            case SmartsheetObjectKind.ServerInfo:
                return ReadServerInfo(i);
            case SmartsheetObjectKind.SearchResultsByQuery:
                return ReadSearchResults(i);
            // Any kind without a case lands here. A new SmartsheetObjectKind needs both a case
            // here and a DefineObject call, or every read of it throws itgensmk313.
            default:
                throw new DraritixSystemException(i.Owner, i.ExecutionOptions, "itgensmk313", $"No reader for Smartsheet object '{i.Kind}'.");
        }
    }

    /// <summary>
    /// Handles one inserted row. When CreateInsertContext returns null, the base class handles the
    /// insert with all arguments passed through unchanged. Otherwise each supported kind sends one
    /// request, or for cells a value update. The method reports Success with one affected row, the
    /// new id when the reply yields one, and the reply as JSON text.
    /// </summary>
    protected override (ActionResultStatus, InsertResponse) InsertReturningMessage(
        GlobalState owner,
        ExecutionOptions executionOptions,
        SqlExecutionStep sqlExecutionStep,
        EntityFieldCollection entityFields,
        bool allowRetryOnConnectionLoss,
        ParameterList parameters,
        object identifiedBy,
        object attachTo)
    {
        var l = CreateInsertContext(
            owner,
            executionOptions,
            sqlExecutionStep,
            entityFields,
            null,
            parameters);

        // A null context means this class does not write the row itself; every original argument
        // goes to the base class.
        if (l == null)
            return base.InsertReturningMessage(owner, executionOptions, sqlExecutionStep, entityFields, allowRetryOnConnectionLoss, parameters, identifiedBy, attachTo);

        // Every case that does not throw assigns both of these, which C# definite assignment
        // requires before the return below reads them.
        JsonNode? response;
        object? createdId;

        switch (l.Kind) {
            // A new sheet gets a body with its name and a one-element columns array: TEXT_NUMBER,
            // primary, titled by primary_column_title or by "Name" when that is null. GetCreatedId
            // then takes the new id from the reply.
            case SmartsheetObjectKind.Sheets:
                // Creating a sheet in a folder or a workspace returns the new sheet.
                response = l.Send("POST", BuildLocationUrl(l, "sheets"),
                    new JsonObject { ["name"] = l.GetRequiredString("name"), ["columns"] = new JsonArray(new JsonObject { ["title"] = l.GetString("primary_column_title") ?? "Name", ["type"] = "TEXT_NUMBER", ["primary"] = true }) });
                createdId = GetCreatedId(l, response);
                break;
            // A new column needs sheet_id and title, while type defaults to TEXT_NUMBER.
            // GetNextColumnIndex runs only when index is null, because ?? evaluates its right side
            // only on null.
            case SmartsheetObjectKind.SheetColumns:
                {
                    var sheetId = l.GetRequiredString("sheet_id");
                    // The sheet may not say where its column belongs; it comes last.
                    var column = new JsonObject { ["title"] = l.GetRequiredString("title"), ["type"] = l.GetString("type") ?? "TEXT_NUMBER", ["index"] = l.GetInt64("index") ?? GetNextColumnIndex(l, sheetId) };

                    // options becomes a JSON array of strings: "Low\r\nHigh" splits on \n into
                    // "Low\r" and "High", and TrimEnd leaves Low and High.
                    if (l.GetString("options") is { } options)
                        column["options"] = new JsonArray(options.Split('\n').Select<string, JsonNode?>(e => JsonValue.Create(e.TrimEnd('\r'))).ToArray());

                    if (l.GetString("description") is { } description)
                        column["description"] = description;

                    // The column is sent inside a one-element JsonArray, with the sheet id passed
                    // through EscapeUrlPart before it goes into the path.
                    response = l.Send("POST", "/sheets/" + EscapeUrlPart(sheetId) + "/columns", new JsonArray(column));
                    createdId = GetCreatedId(l, response);
                    break;
                }
            // A new row is empty, and the body sets only toTop or toBottom. The condition parses
            // as (GetBoolean ?? false) ? … : … because ?? binds tighter than ?:, so a null or
            // false to_top puts the row at the bottom.
            case SmartsheetObjectKind.SheetRows:
                {
                    var sheetId = l.GetRequiredString("sheet_id");
                    // An empty row at the top or at the bottom.
                    var row = l.GetBoolean("to_top") ?? false ? new JsonObject { ["toTop"] = true } : new JsonObject { ["toBottom"] = true };

                    // As with columns, the row is sent as a one-element array, and GetCreatedId
                    // reads its id from the reply.
                    response = l.Send("POST", "/sheets/" + EscapeUrlPart(sheetId) + "/rows", new JsonArray(row));
                    createdId = GetCreatedId(l, response);
                    break;
                }
            // Cells are not created as such: an insert writes a value into an existing row and
            // column through SetCellValue. There is therefore no reply text and no created id; the
            // caller already holds the three key values.
            case SmartsheetObjectKind.SheetCells:
                {
                    // The value of a cell, by sheet, row and column.
                    var sheetId = l.GetRequiredString("sheet_id");
                    // row_id and column_id must be given as numbers, and a missing one throws
                    // fenladex_smk_column_required_par1 with that column's name. sheet_id stays a
                    // string, read with GetRequiredString.
                    var rowId = l.GetInt64("row_id") ?? throw l.CreateException("fenladex_smk_column_required_par1", "row_id");
                    var columnId = l.GetInt64("column_id") ?? throw l.CreateException("fenladex_smk_column_required_par1", "column_id");

                    // GetCellValue runs before SetCellValue, since arguments are evaluated before
                    // the call.
                    SetCellValue(l, sheetId, rowId, columnId, GetCellValue(l));
                    response = null;
                    createdId = null;
                    break;
                }
            // The workspace body holds only the name; no parent is sent.
            case SmartsheetObjectKind.Workspaces:
                // A workspace may not be made inside another one.
                response = l.Send("POST", "/workspaces", new JsonObject { ["name"] = l.GetRequiredString("name") });
                createdId = GetCreatedId(l, response);
                break;
            // The parent is chosen in order: parent_folder_id wins when both are set, then
            // workspace_id, and with neither, fenladex_smk_location_required is thrown before
            // anything is sent. Ids are formatted with the invariant culture, so parent_folder_id
            // 123 gives /folders/123/folders.
            case SmartsheetObjectKind.Folders:
                {
                    // A folder is made in another folder, or at the top of a workspace.
                    var url = l.GetInt64("parent_folder_id") is { } parentFolderId
                        ? $"/folders/{parentFolderId.ToString(CultureInfo.InvariantCulture)}/folders"
                        : l.GetInt64("workspace_id") is { } workspaceId
                            ? $"/workspaces/{workspaceId.ToString(CultureInfo.InvariantCulture)}/folders"
                            : throw l.CreateException("fenladex_smk_location_required");

                    response = l.Send("POST", url, new JsonObject { ["name"] = l.GetRequiredString("name") });
                    createdId = GetCreatedId(l, response);
                    break;
                }
            // Every other kind, such as SheetAttachments or Users, is refused with
            // fenladex_smk_insert_not_supported_par1 and the object's CallSafeName.
            default:
                throw l.CreateException("fenladex_smk_insert_not_supported_par1", l.ObjectDefinition.CallSafeName);
        }

        // Each successful insert counts one row. response?.ToJsonString() gives null for cells,
        // where response was set to null.
        return (ActionResultStatus.Success, new InsertResponse(createdId, 1L, response?.ToJsonString()));
    }
}
