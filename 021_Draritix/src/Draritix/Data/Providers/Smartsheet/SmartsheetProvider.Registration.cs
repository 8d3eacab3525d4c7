/*
 * Registers the Smartsheet tables, their columns, keys and throttling values in a data container's
 * metadata, then attaches foreign keys to them. RegisterDataContainerMetadata drives the work.
 * After the base registration it runs the table groups in a fixed order and ends with
 * BuildForeignKeys, which finds tables by name and so needs them all present. Each table goes
 * through AddSheetObject, which takes its throttling tuple from GetSheetRateLimits by object kind
 * and sets a composite key when one is given. Each column goes through AddSheetField with fixed
 * options. The field names of SheetAttachments and SheetAutomationRules match, key for key, the
 * JSON objects that GetSheetAttachments and GetAutomationRules build, so those rows line up with
 * the declared columns.
 */
namespace Draritix.Data.Providers.Smartsheet;

using System.Linq;
using System.Text.Json.Nodes;

using App.Discretion;
using Draritix.Data.Providers.OData;
using Draritix.Basics;

public partial class SmartsheetProvider
    : JsonProviderFromHttpBase
{
    /// <summary>
    /// AddSheetObject passes this as the catalog of every table, MainCatalog returns it, and
    /// BuildForeignKeys searches this catalog by name. Because all three read the one constant, a
    /// table is always looked up under the catalog it was registered in.
    /// </summary>
    private const string ProviderName = "Smartsheet";

    /// <summary>
    /// Holds the same text as the alias literal "Sheets" that every table in this document is
    /// registered with. The calls pass the literal, not this constant.
    /// </summary>
    private const string SheetsSchema = "Sheets";

    private const string WorkspacesSchema = "Workspaces";

    private const string ReportsSchema = "Reports";

    private const string UsersSchema = "Users";

    private const string PlatformSchema = "Platform";

    /// <summary>
    /// Request limit for every kind except Row2 and Cell.
    /// </summary>
    private const double SoftRequestLimit = 350d;

    /// <summary>
    /// Request limit for the Row2 and Cell kinds.
    /// </summary>
    private const double HardRequestLimit = 500d;

    /// <summary>
    /// Second value of the default tuple, used for any kind without its own case, Sheet among them.
    /// </summary>
    private const int ThrottleBackoffMilliseconds = 17100;

    /// <summary>
    /// Window used for the Row2 kind.
    /// </summary>
    private const int OneMinuteMilliseconds = 60000;

    /// <summary>
    /// Window used for the Cell kind, ten times the Row2 window.
    /// </summary>
    private const int TenMinutesMilliseconds = 600000;

    /// <summary>
    /// Second value for columns, attachments, discussions, comments, rules, references, summary
    /// fields, shares and reports.
    /// </summary>
    private const int HeavyRequestCost = 855;

    /// <summary>
    /// Second value for folders and workspaces.
    /// </summary>
    private const int MediumRequestCost = 513;

    /// <summary>
    /// Passed as the third value for every kind.
    /// </summary>
    private const int LightRequestCost = 171;

    /// <summary>
    /// Passed as the fourth value for every kind.
    /// </summary>
    private const int MinimalRequestCost = 120;

    private PredefinedDomains RegionDomains;

    private const string RegionKey = "region";

    /// <summary>
    /// The three region constants are public, unlike the private fields around them, so they can be
    /// named from outside the class. The United States value is "com", while the other two are
    /// two-letter codes.
    /// </summary>
    public const string REGION_US = "com";

    public const string REGION_EU = "eu";

    public const string REGION_AU = "au";

    internal const string ProviderChecksum = "b4268c5426d11c2bed27f20aa4c1c9e05d884672d98a4f1da3a977dfa12006d5";

    /// <summary>
    /// Has no initializer, so it is null until some code assigns it, whatever its declared type.
    /// Code that reads it has to allow for that.
    /// </summary>
    private System.Text.Json.Nodes.JsonNode cachedRootNode;

    /// <summary>
    /// Equal to sheetRowsMaxPageSize and MAX_ROWS_PER_REQUEST. They are three separate constants,
    /// so changing one leaves the other two at 500.
    /// </summary>
    private const int sheetRowsPageSize = 500;

    /// <summary>
    /// Has the same value as the default pageSize of GetPagedData and the maxItems=100 that
    /// GetCursorItems sends. Both of those write 100 directly, so changing this constant changes
    /// neither request.
    /// </summary>
    private const int smallPageSize = 100;

    private const int sheetRowsMaxPageSize = 500;

    /// <summary>
    /// Public, so the 500-row figure can be read outside the class. It has the same value as the
    /// two private row page sizes above.
    /// </summary>
    public const int MAX_ROWS_PER_REQUEST = 500;

    /// <summary>
    /// Turns both relation lists into foreign key definitions and puts each on the object named by
    /// its Item1 and Item2. It looks objects up by name, so it has to run after every table is
    /// registered.
    /// </summary>
    private void BuildForeignKeys(
            Draritix.Basics.GlobalState parentOwner, 
            Draritix.Basics.ExecutionOptions executionOptions, 
            Draritix.Basics.SqlExecutionStep sqlExecutionStep, 
            DataContainerMetadata dataContainerMetadata)    
    {
        // Each relation becomes one ForeignKeyDefinition whose name is built from the relation
        // itself. For Item2 "SheetCells" and Item3 { "sheet_id", "row_id" }, a key relation is
        // named "SheetCells_sheet_id_row_id_fk". A documented relation with Item5 "X" is named
        // "SheetCells_sheet_id_row_id_X_txt". The endings differ, so a real key and a pseudo key
        // never share a name, even on the same columns.
        foreach (
            System.Linq.IGrouping<(string, string), (string, string, ForeignKeyDefinition)> igFk
                in
                 _dependencyColumns
                    .Select(
                        relation =>
                        (
                            relation.Item1,
                            relation.Item2,
                            new ForeignKeyDefinition(
                                relation.Item2 + "_" + String.Join("_", relation.Item3) + "_fk"
                                , relation.Item3
                                , relation.Item4
                                , relation.Item5
                                , relation.Item6
                                , KeyGuarantee.Declared
                            )
                        )
                    )
                    .Concat(
                        _foreignKeyColumns
                            .Select(
                pseudoRelation =>
                    (
                        pseudoRelation.Item1,
                        pseudoRelation.Item2,
                        new ForeignKeyDefinition(
                            pseudoRelation.Item2 + "_" + String.Join("_", pseudoRelation.Item3) + "_" + pseudoRelation.Item5 + "_txt"
                            , pseudoRelation.Item3
                            , pseudoRelation.Item4
                            , pseudoRelation.Item5
                            , pseudoRelation.Item6
                            , KeyGuarantee.Declared
                            , ForeignKeyKind.Textual
                            , pseudoRelation.Item7
                        )
                    ))).GroupBy(fk => (fk.Item1, fk.Item2))
        )
        {
            // The lookup is scoped to this provider's catalog, and Item1 and Item2 of the group
            // key are passed as they stand.
            ObjectDefinition objectDefinition =
                dataContainerMetadata
                .GetObjectDefinitionByName(parentOwner, executionOptions, sqlExecutionStep, ProviderName, igFk.Key.Item1, igFk.Key.Item2);

            // A relation that names a table which is not registered is skipped without an error,
            // so its key is simply left out.
            if (objectDefinition != null)
            {
                // This assignment replaces every foreign key already on the definition, which is
                // why all keys of one table are grouped first. Assigning one key at a time would
                // leave only the last. Within a group, key relations come before documented ones,
                // because Concat and GroupBy both keep source order.
                objectDefinition.ForeignKeys =
                    igFk
                    .Select(fk => fk.Item3)
                    .ToArray();
            }
        }        
    }

    /// <summary>
    /// See the parent.
    /// </summary>
    public override ProviderGlossary GetGlossary(GlobalState owner, ExecutionOptions executionOptions)
    {
        // Both arguments are ignored. The result is whatever the glossary field holds at the
        // moment of the call.
        return _providerGlossary;
    }

    /// <summary>
    /// The name of the catalog/vendor for this container.
    /// </summary>
    protected override string MainCatalog => ProviderName;

    /// <summary>
    /// Whether OAuth authentication - 1.x, 2.0 or on-behalf-of - is supported.
    /// </summary>
    public override bool SupportsOAuthAuthentication => false;

    /// <summary>
    /// Maps an object kind to the four throttling values AddSheetObject passes on, read by the
    /// names of the tuple elements. The method is pure, so calling it once per element gives a
    /// consistent tuple.
    /// </summary>
    private static (double NQueriesPerTokenGivenPerWindow, int WindowDurationInMillisecondsOfQueryThrottling,
            int WindowDurationInMillisecondsOfResultRequestThrottling, int WindowDurationInMillisecondsOfBatchThrottling)
        GetSheetRateLimits(ObjectKind predefinedDomain)
    {
        // ObjectKind.Sheet has no case here, so the Sheets table falls through to the default
        // tuple (350, 17100, 171, 120).
        switch (predefinedDomain)
        {
            // Row2 and Cell are the only kinds given the hard limit of 500. They differ only in
            // their window: 60000 ms for rows, 600000 ms for cells.
            case ObjectKind.Row2:
                // Row2 is the kind of SheetRows and Cell is the kind of SheetCells, so those two
                // tables are the only ones registered in this document with the 500 limit.
                // SheetColumns, although a core table too, takes the Column kind and the soft
                // limit of 350.
                return (HardRequestLimit, OneMinuteMilliseconds, LightRequestCost, MinimalRequestCost);

            // The Cell window of 600000 ms is ten times the Row2 window and about 35 times the
            // default 17100. It is the longest second value any branch returns.
            case ObjectKind.Cell:
                return (HardRequestLimit, TenMinutesMilliseconds, LightRequestCost, MinimalRequestCost);

            // SheetColumns uses Column. The seven read-only tables in RegisterSheetRelatedObjects
            // use Attachment, Discussion, Comment, AutomationRule, CrossSheetReference,
            // SummaryField and Share, so each of them gets the 855 tuple.
            case ObjectKind.Column:
            case ObjectKind.Attachment:
            case ObjectKind.Discussion:
            case ObjectKind.Comment:
            case ObjectKind.AutomationRule:
            case ObjectKind.CrossSheetReference:
            case ObjectKind.SummaryField:
            case ObjectKind.Share:
            case ObjectKind.Report:
                // All nine of these kinds share one tuple, (350, 855, 171, 120). A kind added to
                // this list takes the same values, whatever table it registers.
                return (SoftRequestLimit, HeavyRequestCost, LightRequestCost, MinimalRequestCost);

            // The second values are related by simple factors: 855 is five times 171, 513 is three
            // times 171, and the default 17100 is one hundred times 171. Here 513 is three fifths
            // of 855.
            case ObjectKind.Folder:
            case ObjectKind.Workspace:
                // Folders and workspaces differ from the group above only in the second value: 513
                // instead of 855.
                return (SoftRequestLimit, MediumRequestCost, LightRequestCost, MinimalRequestCost);
        }

        // The third and fourth values are 171 and 120 in every branch, so only the first two
        // values distinguish one kind from another.
        return (SoftRequestLimit, ThrottleBackoffMilliseconds, LightRequestCost, MinimalRequestCost);
    }

    /// <summary>
    /// Register entity of the Smartsheet data provider.
    /// </summary>
    /// <param name="parentOwner">Execution control.</param>
    /// <param name="executionOptions">Execution options.</param>
    /// <param name="sqlExecutionStep">SQL execution step data.</param>
    /// <param name="dataContainerMetadata">The data container metadata to register with.</param>
    private ODataObjectDefinition AddSheetObject(
            Draritix.Basics.GlobalState parentOwner,
            Draritix.Basics.ExecutionOptions executionOptions,
            Draritix.Basics.SqlExecutionStep sqlExecutionStep,
            DataContainerMetadata dataContainerMetadata,
            string alias,
            string name,
            ObjectKind predefinedDomain,
            string internalTableName,
            string externalTableName,
            string primaryKeyField,
            string[] compositePrimaryKeyFields,
            TableFunctionParameterList tableFunctionParameters,
            bool allowedInsert,
            bool allowedUpdate,
            bool allowedDelete,
            string tableDescription)
    {
        // The registration is "table" when no parameters are given, otherwise "tablefunction". The
        // internal name is wrapped as "{res:name}", so "fenladex_smk_sheets" becomes
        // "{res:fenladex_smk_sheets}". The insert, update and delete targets are the external path
        // only where the matching flag is set, and null otherwise. For ObjectKind.Cell the
        // throttling values passed are 500, 600000, 171 and 120.
        var odataObjectDefinition = 
            AddODataEntity(
                          parentOwner,
                          executionOptions,
                          sqlExecutionStep, 
                          dataContainerMetadata,
                          ProviderName,
                          alias,
                          name,
                          tableFunctionParameters == null ? "table" : "tablefunction",
                          "{res:" + internalTableName + "}",
                          externalTableName,
                          null,
                          null,
                          false,
                          primaryKeyField,
                          ODataFieldSelectionMethod.NotRequired,
                          null,
                          GetSheetRateLimits(predefinedDomain).NQueriesPerTokenGivenPerWindow,
                          GetSheetRateLimits(predefinedDomain).WindowDurationInMillisecondsOfQueryThrottling,
                          GetSheetRateLimits(predefinedDomain).WindowDurationInMillisecondsOfResultRequestThrottling,
                          GetSheetRateLimits(predefinedDomain).WindowDurationInMillisecondsOfBatchThrottling,
                          null,
                          tableFunctionParameters,
                          allowedInsert ? externalTableName : null,
                          allowedUpdate ? externalTableName : null,
                          allowedDelete ? externalTableName : null,
                          true,
                          allowedInsert,
                          allowedUpdate,
                          allowedDelete,
                          tableDescription,
                          null,
                          null,
                          null,
                          null,
                          false,
                          false,
                          false,
                          null,
                          predefinedDomain);

        // A null array leaves the composite key as AddODataEntity set it. Every caller passes
        // either a primary key field or a composite array, never both.
        if (compositePrimaryKeyFields != null)
        {
            // For SheetCells this sets (sheet_id, row_id, column_id), and for SheetShares
            // (sheet_id, share_id). In both cases primaryKeyField was passed as null to
            // AddODataEntity just above.
            odataObjectDefinition.CompositePrimaryKeyFields = compositePrimaryKeyFields;
        }

        // Callers keep this definition and pass it to each AddSheetField call that follows, so the
        // fields attach to the table just registered and not to any other.
        return odataObjectDefinition;
    }
    

    /// <summary>
    /// Registers a field with only its name, type, nullability and description. Every other option
    /// is fixed, so all fields added through here carry the same flags.
    /// </summary>
    private void AddSheetField(
            Draritix.Basics.GlobalState parentOwner, 
            Draritix.Basics.ExecutionOptions executionOptions, 
            Draritix.Basics.SqlExecutionStep sqlExecutionStep, 
            ODataObjectDefinition odataObjectDefinition, 
            string name, 
            string dataType, 
            bool nullable,
            string fieldDescription)
    {
        // The arguments are passed by position. After name, dataType and nullable come eight
        // nulls, then the fixed true, a null, and the description. The only other non-null
        // argument is the single false further down. Changing one option means counting positions
        // with care, because a shift silently moves every later value.
        AddField(
            parentOwner,
            executionOptions,
            sqlExecutionStep,
            odataObjectDefinition,
            name,
            dataType,
            nullable,
            null,
            null,
            null,
            null,
            null,
            null,
            null,
            null,
            true,
            null,
            fieldDescription,
            null,
            null,
            null,
            null, null, null, null, null,
            null, null, null,
            null, null, null, null,
            false,
            null, null, null, null, null, null, null, null, null, null, null, null,
            null);
    }

    /// <summary>
    /// See the parent.
    /// </summary>
    protected override void RegisterDataContainerMetadata(
            Draritix.Basics.GlobalState owner, 
            Draritix.Basics.ExecutionOptions executionOptions, 
            Draritix.Basics.SqlExecutionStep sqlExecutionStep, 
            IConnection connection,
            DataContainerMetadata dataContainerMetadata)
    {
        // The base registration runs first, so the tables added below are registered on top of
        // whatever the base provides.
        base.RegisterDataContainerMetadata(
            owner,
            executionOptions,
            sqlExecutionStep,
            connection,
            dataContainerMetadata);

        // Registers Sheets, SheetColumns, SheetRows and SheetCells in that order. Each later group
        // writes into the same dataContainerMetadata, so by the time BuildForeignKeys runs, all of
        // them sit in one catalog.
        RegisterCoreSheetObjects(owner, executionOptions, sqlExecutionStep, dataContainerMetadata);
        // Adds seven read-only tables: attachments, discussions, comments, automation rules,
        // cross-sheet references, summary fields and shares. All are registered under the alias
        // "Sheets", like the core tables.
        RegisterSheetRelatedObjects(owner, executionOptions, sqlExecutionStep, dataContainerMetadata);
        AddWorkspaceTables(owner, executionOptions, sqlExecutionStep, dataContainerMetadata);
        AddReportAndUserTables(owner, executionOptions, sqlExecutionStep, dataContainerMetadata);
        AddPlatformTables(owner, executionOptions, sqlExecutionStep, dataContainerMetadata);
        // Foreign keys come last, because BuildForeignKeys silently skips any table it cannot find
        // yet. Moving this call earlier would drop the keys of every table registered after it.
        BuildForeignKeys(owner, executionOptions, sqlExecutionStep, dataContainerMetadata);
    }

    /// <summary>
    /// Registers the four writable core tables. Columns, rows and cells use a composite key that
    /// starts with sheet_id, while Sheets has the single key sheet_id.
    /// </summary>
    private void RegisterCoreSheetObjects(
            Draritix.Basics.GlobalState parentOwner, 
            Draritix.Basics.ExecutionOptions executionOptions, 
            Draritix.Basics.SqlExecutionStep sqlExecutionStep, 
            DataContainerMetadata dataContainerMetadata)
    {
        // The only table here with a single primary key. It is fully writable, and its kind gets
        // the default throttling tuple.
        var odataObjectDefinition =
            AddSheetObject(
                parentOwner,
                executionOptions,
                sqlExecutionStep,
                dataContainerMetadata,
                alias: "Sheets",
                name: "Sheets",
                predefinedDomain: ObjectKind.Sheet,
                internalTableName: "fenladex_smk_sheets",
                externalTableName: "/sheets",
                primaryKeyField: "sheet_id",
                compositePrimaryKeyFields: null,
                tableFunctionParameters: null,
                allowedInsert: true,
                allowedUpdate: true,
                allowedDelete: true,
                tableDescription:
                    "The sheets the user can see: a grid of rows and columns, like a spreadsheet. An insert creates a sheet in a folder or a workspace with one primary column; an update renames it; a delete removes it with all its rows.");

        // The single primary key of Sheets, declared int64 and not nullable. Every other table in
        // this document repeats a sheet_id column of the same name and type, which ties its rows
        // back to this table.
        AddSheetField(
            parentOwner,
            executionOptions,
            sqlExecutionStep,
            odataObjectDefinition,
            name: "sheet_id",
            dataType: "int64",
            nullable: false,
            fieldDescription: "The id of the sheet.");
        // One of only two non-nullable columns of Sheets, together with sheet_id. An update
        // renames the sheet through this column, as the table description says.
        AddSheetField(
            parentOwner,
            executionOptions,
            sqlExecutionStep,
            odataObjectDefinition,
            name: "name",
            dataType: "string",
            nullable: false,
            fieldDescription: "The name of the sheet.");
        // The six access values appear only in the description text. The column itself is declared
        // as a plain nullable string, so nothing in this declaration limits it to those values.
        AddSheetField(
            parentOwner,
            executionOptions,
            sqlExecutionStep,
            odataObjectDefinition,
            name: "access_level",
            dataType: "string",
            nullable: true,
            fieldDescription:
                "What the user may do with the sheet: VIEWER, COMMENTER, EDITOR, EDITOR_SHARE, ADMIN or OWNER.");
        AddSheetField(
            parentOwner,
            executionOptions,
            sqlExecutionStep,
            odataObjectDefinition,
            name: "permalink",
            dataType: "string",
            nullable: true,
            fieldDescription: "The link that opens the sheet in Smartsheet.");
        // The description says UTC, while the declared type is plain datetime. The time zone is
        // carried only in the text, and the same holds for every created_at and modified_at column
        // below.
        AddSheetField(
            parentOwner,
            executionOptions,
            sqlExecutionStep,
            odataObjectDefinition,
            name: "created_at",
            dataType: "datetime",
            nullable: true,
            fieldDescription: "When the sheet was created, UTC.");
        // Nullable like created_at. A row read back without these timestamps still fits the
        // schema.
        AddSheetField(
            parentOwner,
            executionOptions,
            sqlExecutionStep,
            odataObjectDefinition,
            name: "modified_at",
            dataType: "datetime",
            nullable: true,
            fieldDescription: "When the sheet was last changed, UTC.");
        // Nullable, like workspace_id below, so the schema requires neither. Choosing between them
        // is left to the insert.
        AddSheetField(
            parentOwner,
            executionOptions,
            sqlExecutionStep,
            odataObjectDefinition,
            name: "folder_id",
            dataType: "int64",
            nullable: true,
            fieldDescription:
                "Write only, on insert: the folder to create the sheet in. Give this or workspace_id.");
        AddSheetField(
            parentOwner,
            executionOptions,
            sqlExecutionStep,
            odataObjectDefinition,
            name: "workspace_id",
            dataType: "int64",
            nullable: true,
            fieldDescription:
                "Write only, on insert: the workspace to create the sheet in, at its top. Give this or folder_id.");
        // The last of three insert-only columns on Sheets, after folder_id and workspace_id. All
        // three are nullable, so they put no requirement on rows that are read.
        AddSheetField(
            parentOwner,
            executionOptions,
            sqlExecutionStep,
            odataObjectDefinition,
            name: "primary_column_title",
            dataType: "string",
            nullable: true,
            fieldDescription:
                "Write only, on insert: the title of the one column of the new sheet, its primary column. Name when left empty.");

        // The composite key (sheet_id, column_id) makes sheet_id part of every column's identity.
        // The Column kind gives this table the 855 second value.
        var odataObjectDefinitionSheetColumns =
            AddSheetObject(
                parentOwner,
                executionOptions,
                sqlExecutionStep,
                dataContainerMetadata,
                alias: "Sheets",
                name: "SheetColumns",
                predefinedDomain: ObjectKind.Column,
                internalTableName: "fenladex_smk_sheet_columns",
                externalTableName: "/sheets/columns",
                primaryKeyField: null,
                compositePrimaryKeyFields: new[]
                    {
                        "sheet_id",
                        "column_id"
                    },
                tableFunctionParameters: null,
                allowedInsert: true,
                allowedUpdate: true,
                allowedDelete: true,
                tableDescription:
                    "The columns of the sheets: their title, type and position. A filter on sheet_id reads one sheet only. An insert adds a column, an update renames or moves it, a delete removes it with its values.");

        // First column of the composite key (sheet_id, column_id). It is declared before
        // column_id, in the same order as the key array passed to AddSheetObject.
        AddSheetField(
            parentOwner,
            executionOptions,
            sqlExecutionStep,
            odataObjectDefinitionSheetColumns,
            name: "sheet_id",
            dataType: "int64",
            nullable: false,
            fieldDescription: "The sheet of the column.");
        // Second key column. SheetCells declares a column_id of the same name and type, so a cell
        // can be matched to its column on (sheet_id, column_id).
        AddSheetField(
            parentOwner,
            executionOptions,
            sqlExecutionStep,
            odataObjectDefinitionSheetColumns,
            name: "column_id",
            dataType: "int64",
            nullable: false,
            fieldDescription: "The id of the column.");
        // Zero-based and not nullable here, while the index of SheetSummaryFields is nullable.
        // Both are int32.
        AddSheetField(
            parentOwner,
            executionOptions,
            sqlExecutionStep,
            odataObjectDefinitionSheetColumns,
            name: "index",
            dataType: "int32",
            nullable: false,
            fieldDescription: "The position of the column, 0 for the first.");
        AddSheetField(
            parentOwner,
            executionOptions,
            sqlExecutionStep,
            odataObjectDefinitionSheetColumns,
            name: "title",
            dataType: "string",
            nullable: false,
            fieldDescription: "The title shown above the column.");
        // Not nullable, and it lists eleven type names. The column_type column of SheetCells is
        // nullable, and SheetSummaryFields describes its own type as taking the same values as a
        // column.
        AddSheetField(
            parentOwner,
            executionOptions,
            sqlExecutionStep,
            odataObjectDefinitionSheetColumns,
            name: "type",
            dataType: "string",
            nullable: false,
            fieldDescription:
                "The type: TEXT_NUMBER, DATE, DATETIME, CONTACT_LIST, MULTI_CONTACT_LIST, CHECKBOX, PICKLIST, MULTI_PICKLIST, DURATION, PREDECESSOR or ABSTRACT_DATETIME.");
        // Not nullable. By its description each sheet has exactly one column where this is true,
        // but the declaration does not enforce that.
        AddSheetField(
            parentOwner,
            executionOptions,
            sqlExecutionStep,
            odataObjectDefinitionSheetColumns,
            name: "primary",
            dataType: "boolean",
            nullable: false,
            fieldDescription:
                "Whether this is the primary column, which every sheet has exactly one of.");
        // Nullable because ordinary columns have no system type. Only columns Smartsheet fills
        // itself carry one of the five listed values.
        AddSheetField(
            parentOwner,
            executionOptions,
            sqlExecutionStep,
            odataObjectDefinitionSheetColumns,
            name: "system_column_type",
            dataType: "string",
            nullable: true,
            fieldDescription:
                "For a column Smartsheet fills itself: AUTO_NUMBER, CREATED_BY, CREATED_DATE, MODIFIED_BY or MODIFIED_DATE.");
        AddSheetField(
            parentOwner,
            executionOptions,
            sqlExecutionStep,
            odataObjectDefinitionSheetColumns,
            name: "formula",
            dataType: "string",
            nullable: true,
            fieldDescription: "The formula of a column formula.");
        // Several choices are packed into one string, separated by line breaks. A reader has to
        // split on that break to get the list back.
        AddSheetField(
            parentOwner,
            executionOptions,
            sqlExecutionStep,
            odataObjectDefinitionSheetColumns,
            name: "options",
            dataType: "string",
            nullable: true,
            fieldDescription: "The choices of a picklist, separated by a line break.");
        AddSheetField(
            parentOwner,
            executionOptions,
            sqlExecutionStep,
            odataObjectDefinitionSheetColumns,
            name: "symbol",
            dataType: "string",
            nullable: true,
            fieldDescription: "The symbol set of a checkbox or picklist shown as symbols.");
        AddSheetField(
            parentOwner,
            executionOptions,
            sqlExecutionStep,
            odataObjectDefinitionSheetColumns,
            name: "description",
            dataType: "string",
            nullable: true,
            fieldDescription: "The description of the column.");
        // Declared int32 and nullable. The width is stated in pixels.
        AddSheetField(
            parentOwner,
            executionOptions,
            sqlExecutionStep,
            odataObjectDefinitionSheetColumns,
            name: "width",
            dataType: "int32",
            nullable: true,
            fieldDescription: "The width in pixels.");
        AddSheetField(
            parentOwner,
            executionOptions,
            sqlExecutionStep,
            odataObjectDefinitionSheetColumns,
            name: "hidden",
            dataType: "boolean",
            nullable: true,
            fieldDescription: "Whether the column is hidden.");
        AddSheetField(
            parentOwner,
            executionOptions,
            sqlExecutionStep,
            odataObjectDefinitionSheetColumns,
            name: "locked",
            dataType: "boolean",
            nullable: true,
            fieldDescription: "Whether the column is locked against changes.");
        AddSheetField(
            parentOwner,
            executionOptions,
            sqlExecutionStep,
            odataObjectDefinitionSheetColumns,
            name: "validation",
            dataType: "boolean",
            nullable: true,
            fieldDescription: "Whether values outside the choices are refused.");
        // Nullable int32 with three possible values by its description. The value 0 marks a
        // classic column, and 1 or 2 mark the multi-value kinds.
        AddSheetField(
            parentOwner,
            executionOptions,
            sqlExecutionStep,
            odataObjectDefinitionSheetColumns,
            name: "version",
            dataType: "int32",
            nullable: true,
            fieldDescription:
                "The version of the column: 0 for a classic column, 1 or 2 for a multi-contact or multi-picklist column.");

        // Update is off, so AddSheetObject passes null as the update target. Rows can only be
        // added or removed here.
        var odataObjectDefinitionSheetRows =
            AddSheetObject(
                parentOwner,
                executionOptions,
                sqlExecutionStep,
                dataContainerMetadata,
                alias: "Sheets",
                name: "SheetRows",
                predefinedDomain: ObjectKind.Row2,
                internalTableName: "fenladex_smk_sheet_rows",
                externalTableName: "/sheets/rows",
                primaryKeyField: null,
                compositePrimaryKeyFields: new[]
                    {
                        "sheet_id",
                        "row_id"
                    },
                tableFunctionParameters: null,
                allowedInsert: true,
                allowedUpdate: false,
                allowedDelete: true,
                tableDescription:
                    "The rows of the sheets, without their values; the values are in SheetCells. A filter on sheet_id reads one sheet only. An insert adds an empty row at the bottom, a delete removes a row with its children.");

        // First column of the key (sheet_id, row_id). It ties each row to a sheet in the same way
        // as SheetColumns does for columns.
        AddSheetField(
            parentOwner,
            executionOptions,
            sqlExecutionStep,
            odataObjectDefinitionSheetRows,
            name: "sheet_id",
            dataType: "int64",
            nullable: false,
            fieldDescription: "The sheet of the row.");
        // Part of the composite key with sheet_id, so it is declared not nullable.
        AddSheetField(
            parentOwner,
            executionOptions,
            sqlExecutionStep,
            odataObjectDefinitionSheetRows,
            name: "row_id",
            dataType: "int64",
            nullable: false,
            fieldDescription: "The id of the row.");
        // Not nullable here, while the row_number column on SheetCells is nullable.
        AddSheetField(
            parentOwner,
            executionOptions,
            sqlExecutionStep,
            odataObjectDefinitionSheetRows,
            name: "row_number",
            dataType: "int32",
            nullable: false,
            fieldDescription: "The number of the row as the sheet shows it, starting at 1.");
        // The row hierarchy is held as ids. parent_row_id and sibling_row_id both point at row_id
        // values of this same table, and null marks the top level or the first child.
        AddSheetField(
            parentOwner,
            executionOptions,
            sqlExecutionStep,
            odataObjectDefinitionSheetRows,
            name: "parent_row_id",
            dataType: "int64",
            nullable: true,
            fieldDescription: "The row this row is indented below; null at the top level.");
        // Together with parent_row_id this fixes a row's place. The parent gives the level, and
        // the sibling gives the position among rows at that level.
        AddSheetField(
            parentOwner,
            executionOptions,
            sqlExecutionStep,
            odataObjectDefinitionSheetRows,
            name: "sibling_row_id",
            dataType: "int64",
            nullable: true,
            fieldDescription: "The row directly above on the same level; null for the first child.");
        AddSheetField(
            parentOwner,
            executionOptions,
            sqlExecutionStep,
            odataObjectDefinitionSheetRows,
            name: "expanded",
            dataType: "boolean",
            nullable: true,
            fieldDescription: "Whether the children of the row are shown.");
        AddSheetField(
            parentOwner,
            executionOptions,
            sqlExecutionStep,
            odataObjectDefinitionSheetRows,
            name: "locked",
            dataType: "boolean",
            nullable: true,
            fieldDescription: "Whether the row is locked against changes.");
        AddSheetField(
            parentOwner,
            executionOptions,
            sqlExecutionStep,
            odataObjectDefinitionSheetRows,
            name: "filtered_out",
            dataType: "boolean",
            nullable: true,
            fieldDescription: "Whether the active filter of the sheet hides the row.");
        // Nullable, since the flag applies only to project sheets. Other sheets can leave it
        // empty.
        AddSheetField(
            parentOwner,
            executionOptions,
            sqlExecutionStep,
            odataObjectDefinitionSheetRows,
            name: "in_critical_path",
            dataType: "boolean",
            nullable: true,
            fieldDescription: "Whether the row is on the critical path of a project sheet.");
        AddSheetField(
            parentOwner,
            executionOptions,
            sqlExecutionStep,
            odataObjectDefinitionSheetRows,
            name: "permalink",
            dataType: "string",
            nullable: true,
            fieldDescription: "The link that opens the row in Smartsheet.");
        AddSheetField(
            parentOwner,
            executionOptions,
            sqlExecutionStep,
            odataObjectDefinitionSheetRows,
            name: "created_at",
            dataType: "datetime",
            nullable: true,
            fieldDescription: "When the row was created, UTC.");
        AddSheetField(
            parentOwner,
            executionOptions,
            sqlExecutionStep,
            odataObjectDefinitionSheetRows,
            name: "modified_at",
            dataType: "datetime",
            nullable: true,
            fieldDescription: "When the row was last changed, UTC.");
        // Write only, like the insert-only columns of Sheets, and nullable. It matters only
        // together with the insert flag that AddSheetObject was given for this table.
        AddSheetField(
            parentOwner,
            executionOptions,
            sqlExecutionStep,
            odataObjectDefinitionSheetRows,
            name: "to_top",
            dataType: "boolean",
            nullable: true,
            fieldDescription:
                "Write only, on insert: add the row at the top instead of the bottom.");

        // A cell is identified by all three of sheet_id, row_id and column_id. Dropping any one of
        // them from the key would make cells of one row or one column collide.
        var odataObjectDefinitionSheetCells =
            AddSheetObject(
                parentOwner,
                executionOptions,
                sqlExecutionStep,
                dataContainerMetadata,
                alias: "Sheets",
                name: "SheetCells",
                predefinedDomain: ObjectKind.Cell,
                internalTableName: "fenladex_smk_sheet_cells",
                externalTableName: "/sheets/cells",
                primaryKeyField: null,
                compositePrimaryKeyFields: new[]
                    {
                        "sheet_id",
                        "row_id",
                        "column_id"
                    },
                tableFunctionParameters: null,
                allowedInsert: true,
                allowedUpdate: true,
                allowedDelete: true,
                tableDescription:
                    "The contents of the sheets, one row per filled cell: the value of one column in one row. A filter on sheet_id reads one sheet only. An insert or update sets the value of a cell, a delete empties it.");

        // The three key columns below are the only non-nullable fields of this table. Every value
        // column may be null.
        AddSheetField(
            parentOwner,
            executionOptions,
            sqlExecutionStep,
            odataObjectDefinitionSheetCells,
            name: "sheet_id",
            dataType: "int64",
            nullable: false,
            fieldDescription: "The sheet of the cell.");
        // Second of the three key columns of SheetCells. Its name matches row_id in SheetRows, so
        // cells can be matched to their row on (sheet_id, row_id).
        AddSheetField(
            parentOwner,
            executionOptions,
            sqlExecutionStep,
            odataObjectDefinitionSheetCells,
            name: "row_id",
            dataType: "int64",
            nullable: false,
            fieldDescription: "The row of the cell.");
        AddSheetField(
            parentOwner,
            executionOptions,
            sqlExecutionStep,
            odataObjectDefinitionSheetCells,
            name: "column_id",
            dataType: "int64",
            nullable: false,
            fieldDescription: "The column of the cell.");
        // Nullable here, as the row_id above identifies the row. This copy is for display only.
        AddSheetField(
            parentOwner,
            executionOptions,
            sqlExecutionStep,
            odataObjectDefinitionSheetCells,
            name: "row_number",
            dataType: "int32",
            nullable: true,
            fieldDescription: "The number of the row as the sheet shows it.");
        // Carried for reading alongside column_id. A cell keeps its identity through column_id
        // even if the title changes.
        AddSheetField(
            parentOwner,
            executionOptions,
            sqlExecutionStep,
            odataObjectDefinitionSheetCells,
            name: "column_title",
            dataType: "string",
            nullable: true,
            fieldDescription: "The title of the column, for reading; the column is identified by column_id.");
        // Nullable, while the type column of SheetColumns that holds the same kind of value is
        // not.
        AddSheetField(
            parentOwner,
            executionOptions,
            sqlExecutionStep,
            odataObjectDefinitionSheetCells,
            name: "column_type",
            dataType: "string",
            nullable: true,
            fieldDescription: "The type of the column.");
        // A single text column that holds values of every column type. The typed columns below
        // repeat the same value where it fits a number, a date or a boolean, so a reader can
        // choose either form.
        AddSheetField(
            parentOwner,
            executionOptions,
            sqlExecutionStep,
            odataObjectDefinitionSheetCells,
            name: "value",
            dataType: "string",
            nullable: true,
            fieldDescription:
                "The stored value as text: a number, a date as yyyy-mm-dd, true or false, or an e-mail address for a contact.");
        // Differs from value for contacts and formatted numbers. A contact is stored as an e-mail
        // address but shown as a name.
        AddSheetField(
            parentOwner,
            executionOptions,
            sqlExecutionStep,
            odataObjectDefinitionSheetCells,
            name: "display_value",
            dataType: "string",
            nullable: true,
            fieldDescription: "The value as the sheet shows it, such as the name of a contact or a formatted number.");
        // Declared decimal, not a floating type, so a number read from the text value keeps its
        // decimal digits. Null when the value is not a number.
        AddSheetField(
            parentOwner,
            executionOptions,
            sqlExecutionStep,
            odataObjectDefinitionSheetCells,
            name: "value_number",
            dataType: "decimal",
            nullable: true,
            fieldDescription: "The value as a number, when it is one.");
        // Declared datetime like the UTC timestamps, but its description says it has no time and
        // no time zone. It must not be read as a UTC instant.
        AddSheetField(
            parentOwner,
            executionOptions,
            sqlExecutionStep,
            odataObjectDefinitionSheetCells,
            name: "value_date",
            dataType: "datetime",
            nullable: true,
            fieldDescription:
                "The value as a date, in a DATE column; a date without time or time zone.");
        // Filled for CHECKBOX columns. Its nullable type lets other column types leave it empty.
        AddSheetField(
            parentOwner,
            executionOptions,
            sqlExecutionStep,
            odataObjectDefinitionSheetCells,
            name: "value_boolean",
            dataType: "boolean",
            nullable: true,
            fieldDescription: "The value of a CHECKBOX column.");
        AddSheetField(
            parentOwner,
            executionOptions,
            sqlExecutionStep,
            odataObjectDefinitionSheetCells,
            name: "formula",
            dataType: "string",
            nullable: true,
            fieldDescription: "The formula of the cell, when it has one.");
        // Nullable, since most cells carry no hyperlink. It is the last column registered for
        // SheetCells.
        AddSheetField(
            parentOwner,
            executionOptions,
            sqlExecutionStep,
            odataObjectDefinitionSheetCells,
            name: "hyperlink_url",
            dataType: "string",
            nullable: true,
            fieldDescription: "The URL of a hyperlink in the cell.");
    }

    /// <summary>
    /// Registers the tables that hang off a sheet. All write flags are false for every one of them,
    /// so each gets null insert, update and delete targets and can only be read.
    /// </summary>
    private void RegisterSheetRelatedObjects(
            Draritix.Basics.GlobalState parentOwner, 
            Draritix.Basics.ExecutionOptions executionOptions, 
            Draritix.Basics.SqlExecutionStep sqlExecutionStep, 
            DataContainerMetadata dataContainerMetadata)
    {
        // Keyed by attachment_id alone. sheet_id is still declared not nullable, so every row
        // carries its sheet.
        var odataObjectDefinitionSheetAttachments =
            AddSheetObject(
                parentOwner,
                executionOptions,
                sqlExecutionStep,
                dataContainerMetadata,
                alias: "Sheets",
                name: "SheetAttachments",
                predefinedDomain: ObjectKind.Attachment,
                internalTableName: "fenladex_smk_sheet_attachments",
                externalTableName: "/sheets/attachments",
                primaryKeyField: "attachment_id",
                compositePrimaryKeyFields: null,
                tableFunctionParameters: null,
                allowedInsert: false,
                allowedUpdate: false,
                allowedDelete: false,
                tableDescription:
                    "The files and links attached to the sheets, their rows and their comments. A filter on sheet_id reads one sheet only.");

        // GetSheetAttachments fills this from the sheet id it was given, parsed as a long, and not
        // from the attachment item. Every row of one call therefore carries the same sheet_id.
        AddSheetField(
            parentOwner,
            executionOptions,
            sqlExecutionStep,
            odataObjectDefinitionSheetAttachments,
            name: "sheet_id",
            dataType: "int64",
            nullable: false,
            fieldDescription: "The sheet of the attachment.");
        // GetSheetAttachments reads this from the item's "id" property through GetPropertyLong.
        // The column is renamed on the way out.
        AddSheetField(
            parentOwner,
            executionOptions,
            sqlExecutionStep,
            odataObjectDefinitionSheetAttachments,
            name: "attachment_id",
            dataType: "int64",
            nullable: false,
            fieldDescription: "The id of the attachment.");
        // Copied from the item's "name" property as a string.
        AddSheetField(
            parentOwner,
            executionOptions,
            sqlExecutionStep,
            odataObjectDefinitionSheetAttachments,
            name: "name",
            dataType: "string",
            nullable: true,
            fieldDescription: "The name of the file or link.");
        // Copied from "attachmentType". The provider values listed in the description pass through
        // unchanged as text.
        AddSheetField(
            parentOwner,
            executionOptions,
            sqlExecutionStep,
            odataObjectDefinitionSheetAttachments,
            name: "attachment_type",
            dataType: "string",
            nullable: true,
            fieldDescription:
                "Where the file lives: FILE for an upload, or BOX_COM, DROPBOX, EGNYTE, EVERNOTE, GOOGLE_DRIVE, LINK or ONEDRIVE.");
        // Copied from "attachmentSubType". Only some attachment types carry a subtype, so the
        // column is nullable.
        AddSheetField(
            parentOwner,
            executionOptions,
            sqlExecutionStep,
            odataObjectDefinitionSheetAttachments,
            name: "attachment_sub_type",
            dataType: "string",
            nullable: true,
            fieldDescription:
                "For a Google Drive file: DOCUMENT, SPREADSHEET, PRESENTATION, PDF or DRAWING; for Egnyte: FOLDER.");
        // Copied from "mimeType". It applies to uploaded files, so a link can leave it empty.
        AddSheetField(
            parentOwner,
            executionOptions,
            sqlExecutionStep,
            odataObjectDefinitionSheetAttachments,
            name: "mime_type",
            dataType: "string",
            nullable: true,
            fieldDescription: "The MIME type of an uploaded file.");
        // Copied from "parentType". It is the value that tells how to read parent_id.
        AddSheetField(
            parentOwner,
            executionOptions,
            sqlExecutionStep,
            odataObjectDefinitionSheetAttachments,
            name: "parent_type",
            dataType: "string",
            nullable: true,
            fieldDescription: "What the attachment is on: SHEET, ROW or COMMENT.");
        // Read together with parent_type, since the same column holds a sheet, row or comment id.
        AddSheetField(
            parentOwner,
            executionOptions,
            sqlExecutionStep,
            odataObjectDefinitionSheetAttachments,
            name: "parent_id",
            dataType: "int64",
            nullable: true,
            fieldDescription: "The sheet, row or comment the attachment is on.");
        // Copied from "sizeInKb" through GetPropertyLong, so it is an int64 count of kilobytes and
        // not bytes.
        AddSheetField(
            parentOwner,
            executionOptions,
            sqlExecutionStep,
            odataObjectDefinitionSheetAttachments,
            name: "size_in_kb",
            dataType: "int64",
            nullable: true,
            fieldDescription: "The size of an uploaded file in kilobytes.");
        // Filled by GetPropertyUtcDate from "createdAt", which is where the UTC in the description
        // comes from.
        AddSheetField(
            parentOwner,
            executionOptions,
            sqlExecutionStep,
            odataObjectDefinitionSheetAttachments,
            name: "created_at",
            dataType: "datetime",
            nullable: true,
            fieldDescription: "When the attachment was added, UTC.");
        // Taken from the email property nested in the item's createdBy object, through
        // GetNestedPropertyString. Only the address is kept, not the rest of that object.
        AddSheetField(
            parentOwner,
            executionOptions,
            sqlExecutionStep,
            odataObjectDefinitionSheetAttachments,
            name: "created_by_email",
            dataType: "string",
            nullable: true,
            fieldDescription: "The e-mail address of who added the attachment.");

        // Keyed by discussion_id alone. The comments of a discussion live in SheetComments and are
        // tied back through discussion_id there.
        var odataObjectDefinitionSheetDiscussions =
            AddSheetObject(
                parentOwner,
                executionOptions,
                sqlExecutionStep,
                dataContainerMetadata,
                alias: "Sheets",
                name: "SheetDiscussions",
                predefinedDomain: ObjectKind.Discussion,
                internalTableName: "fenladex_smk_sheet_discussions",
                externalTableName: "/sheets/discussions",
                primaryKeyField: "discussion_id",
                compositePrimaryKeyFields: null,
                tableFunctionParameters: null,
                allowedInsert: false,
                allowedUpdate: false,
                allowedDelete: false,
                tableDescription:
                    "The conversations on the sheets and on their rows. The comments are in SheetComments. A filter on sheet_id reads one sheet only.");

        // Not nullable like sheet_id in every other table. A discussion on a row still carries the
        // sheet here, while its row appears in parent_id.
        AddSheetField(
            parentOwner,
            executionOptions,
            sqlExecutionStep,
            odataObjectDefinitionSheetDiscussions,
            name: "sheet_id",
            dataType: "int64",
            nullable: false,
            fieldDescription: "The sheet of the discussion.");
        AddSheetField(
            parentOwner,
            executionOptions,
            sqlExecutionStep,
            odataObjectDefinitionSheetDiscussions,
            name: "discussion_id",
            dataType: "int64",
            nullable: false,
            fieldDescription: "The id of the discussion.");
        // Holds the text of the first comment, not a separate title.
        AddSheetField(
            parentOwner,
            executionOptions,
            sqlExecutionStep,
            odataObjectDefinitionSheetDiscussions,
            name: "title",
            dataType: "string",
            nullable: true,
            fieldDescription: "The title: the text of the first comment.");
        AddSheetField(
            parentOwner,
            executionOptions,
            sqlExecutionStep,
            odataObjectDefinitionSheetDiscussions,
            name: "parent_type",
            dataType: "string",
            nullable: true,
            fieldDescription: "What the discussion is on: SHEET or ROW.");
        // Read together with parent_type, like parent_id of SheetAttachments. Here it holds either
        // a sheet id or a row id.
        AddSheetField(
            parentOwner,
            executionOptions,
            sqlExecutionStep,
            odataObjectDefinitionSheetDiscussions,
            name: "parent_id",
            dataType: "int64",
            nullable: true,
            fieldDescription: "The sheet or row the discussion is on.");
        // Declared int32 and nullable. It is a count held by the discussion, separate from the
        // rows of SheetComments.
        AddSheetField(
            parentOwner,
            executionOptions,
            sqlExecutionStep,
            odataObjectDefinitionSheetDiscussions,
            name: "comment_count",
            dataType: "int32",
            nullable: true,
            fieldDescription: "The number of comments.");
        AddSheetField(
            parentOwner,
            executionOptions,
            sqlExecutionStep,
            odataObjectDefinitionSheetDiscussions,
            name: "read_only",
            dataType: "boolean",
            nullable: true,
            fieldDescription: "Whether the user can no longer reply.");
        AddSheetField(
            parentOwner,
            executionOptions,
            sqlExecutionStep,
            odataObjectDefinitionSheetDiscussions,
            name: "last_commented_at",
            dataType: "datetime",
            nullable: true,
            fieldDescription: "When the latest comment was made, UTC.");
        // Nullable, like the other author columns in this method. Only the e-mail address of the
        // latest commenter is kept.
        AddSheetField(
            parentOwner,
            executionOptions,
            sqlExecutionStep,
            odataObjectDefinitionSheetDiscussions,
            name: "last_commented_by_email",
            dataType: "string",
            nullable: true,
            fieldDescription: "The e-mail address of who made the latest comment.");
        AddSheetField(
            parentOwner,
            executionOptions,
            sqlExecutionStep,
            odataObjectDefinitionSheetDiscussions,
            name: "created_by_email",
            dataType: "string",
            nullable: true,
            fieldDescription: "The e-mail address of who started the discussion.");

        // Keyed by comment_id alone, with sheet_id and discussion_id both not nullable. Every
        // comment row names its sheet and its discussion.
        var odataObjectDefinitionSheetComments =
            AddSheetObject(
                parentOwner,
                executionOptions,
                sqlExecutionStep,
                dataContainerMetadata,
                alias: "Sheets",
                name: "SheetComments",
                predefinedDomain: ObjectKind.Comment,
                internalTableName: "fenladex_smk_sheet_comments",
                externalTableName: "/sheets/comments",
                primaryKeyField: "comment_id",
                compositePrimaryKeyFields: null,
                tableFunctionParameters: null,
                allowedInsert: false,
                allowedUpdate: false,
                allowedDelete: false,
                tableDescription:
                    "The comments in the discussions of the sheets. A filter on sheet_id reads one sheet only.");

        // Declared before discussion_id and comment_id. Like every table here, the sheet comes
        // first.
        AddSheetField(
            parentOwner,
            executionOptions,
            sqlExecutionStep,
            odataObjectDefinitionSheetComments,
            name: "sheet_id",
            dataType: "int64",
            nullable: false,
            fieldDescription: "The sheet of the comment.");
        // Not nullable, so each comment row names the discussion it belongs to by the same id as
        // discussion_id in SheetDiscussions.
        AddSheetField(
            parentOwner,
            executionOptions,
            sqlExecutionStep,
            odataObjectDefinitionSheetComments,
            name: "discussion_id",
            dataType: "int64",
            nullable: false,
            fieldDescription: "The discussion the comment is in.");
        // The single primary key of SheetComments, as passed to AddSheetObject.
        AddSheetField(
            parentOwner,
            executionOptions,
            sqlExecutionStep,
            odataObjectDefinitionSheetComments,
            name: "comment_id",
            dataType: "int64",
            nullable: false,
            fieldDescription: "The id of the comment.");
        AddSheetField(
            parentOwner,
            executionOptions,
            sqlExecutionStep,
            odataObjectDefinitionSheetComments,
            name: "text",
            dataType: "string",
            nullable: true,
            fieldDescription: "The text of the comment.");
        // Comments keep the author's name as well as the address. Attachments and automation rules
        // keep only the address.
        AddSheetField(
            parentOwner,
            executionOptions,
            sqlExecutionStep,
            odataObjectDefinitionSheetComments,
            name: "created_by_name",
            dataType: "string",
            nullable: true,
            fieldDescription: "The name of who wrote the comment.");
        AddSheetField(
            parentOwner,
            executionOptions,
            sqlExecutionStep,
            odataObjectDefinitionSheetComments,
            name: "created_by_email",
            dataType: "string",
            nullable: true,
            fieldDescription: "The e-mail address of who wrote the comment.");
        AddSheetField(
            parentOwner,
            executionOptions,
            sqlExecutionStep,
            odataObjectDefinitionSheetComments,
            name: "created_at",
            dataType: "datetime",
            nullable: true,
            fieldDescription: "When the comment was written, UTC.");
        // Nullable, so a comment that was never edited can leave it empty.
        AddSheetField(
            parentOwner,
            executionOptions,
            sqlExecutionStep,
            odataObjectDefinitionSheetComments,
            name: "modified_at",
            dataType: "datetime",
            nullable: true,
            fieldDescription: "When the comment was last changed, UTC.");

        // Keyed by automation_rule_id alone. It is read-only like the other tables in this method.
        var odataObjectDefinitionSheetAutomationRules =
            AddSheetObject(
                parentOwner,
                executionOptions,
                sqlExecutionStep,
                dataContainerMetadata,
                alias: "Sheets",
                name: "SheetAutomationRules",
                predefinedDomain: ObjectKind.AutomationRule,
                internalTableName: "fenladex_smk_sheet_automation_rules",
                externalTableName: "/sheets/automationrules",
                primaryKeyField: "automation_rule_id",
                compositePrimaryKeyFields: null,
                tableFunctionParameters: null,
                allowedInsert: false,
                allowedUpdate: false,
                allowedDelete: false,
                tableDescription:
                    "The workflows of the sheets which send alerts, requests or changes when something happens. A filter on sheet_id reads one sheet only.");

        // GetAutomationRules fills this from its sheetId argument, parsed with the invariant
        // culture. A sheet id that does not parse as a long throws there before any request is
        // sent.
        AddSheetField(
            parentOwner,
            executionOptions,
            sqlExecutionStep,
            odataObjectDefinitionSheetAutomationRules,
            name: "sheet_id",
            dataType: "int64",
            nullable: false,
            fieldDescription: "The sheet of the rule.");
        // Filled by GetAutomationRules from the item's "id" property through GetPropertyLong.
        AddSheetField(
            parentOwner,
            executionOptions,
            sqlExecutionStep,
            odataObjectDefinitionSheetAutomationRules,
            name: "automation_rule_id",
            dataType: "int64",
            nullable: false,
            fieldDescription: "The id of the rule.");
        // Copied from the item's "name" property as a string.
        AddSheetField(
            parentOwner,
            executionOptions,
            sqlExecutionStep,
            odataObjectDefinitionSheetAutomationRules,
            name: "name",
            dataType: "string",
            nullable: true,
            fieldDescription: "The name of the rule.");
        // Read with GetPropertyBool from "enabled". Nullable, so a missing property can stay
        // empty.
        AddSheetField(
            parentOwner,
            executionOptions,
            sqlExecutionStep,
            odataObjectDefinitionSheetAutomationRules,
            name: "enabled",
            dataType: "boolean",
            nullable: true,
            fieldDescription: "Whether the rule runs.");
        // Taken from the type property of the item's nested action object. action_frequency below
        // reads a second property of that same object.
        AddSheetField(
            parentOwner,
            executionOptions,
            sqlExecutionStep,
            odataObjectDefinitionSheetAutomationRules,
            name: "action_type",
            dataType: "string",
            nullable: true,
            fieldDescription:
                "What the rule does: NOTIFICATION_ACTION, UPDATE_REQUEST_ACTION or APPROVAL_REQUEST_ACTION.");
        // Read from action.frequency by GetNestedPropertyString. Both this column and action_type
        // come from one nested object.
        AddSheetField(
            parentOwner,
            executionOptions,
            sqlExecutionStep,
            odataObjectDefinitionSheetAutomationRules,
            name: "action_frequency",
            dataType: "string",
            nullable: true,
            fieldDescription: "How often the rule acts: IMMEDIATELY, HOURLY, DAILY or WEEKLY.");
        // Copied from "disabledReason". It is filled only for a rule that was switched off.
        AddSheetField(
            parentOwner,
            executionOptions,
            sqlExecutionStep,
            odataObjectDefinitionSheetAutomationRules,
            name: "disabled_reason",
            dataType: "string",
            nullable: true,
            fieldDescription: "Why Smartsheet switched the rule off, when it did.");
        // Read with GetPropertyBool from "userCanModify".
        AddSheetField(
            parentOwner,
            executionOptions,
            sqlExecutionStep,
            odataObjectDefinitionSheetAutomationRules,
            name: "user_can_modify",
            dataType: "boolean",
            nullable: true,
            fieldDescription: "Whether the user may change the rule.");
        // Taken from createdBy.email. The next two columns repeat the pattern for the last change,
        // with modifiedBy.email and modifiedAt.
        AddSheetField(
            parentOwner,
            executionOptions,
            sqlExecutionStep,
            odataObjectDefinitionSheetAutomationRules,
            name: "created_by_email",
            dataType: "string",
            nullable: true,
            fieldDescription: "The e-mail address of who made the rule.");
        // Filled by GetPropertyUtcDate from "createdAt", the same helper and property name as for
        // attachments.
        AddSheetField(
            parentOwner,
            executionOptions,
            sqlExecutionStep,
            odataObjectDefinitionSheetAutomationRules,
            name: "created_at",
            dataType: "datetime",
            nullable: true,
            fieldDescription: "When the rule was made, UTC.");
        // Taken from the email property of the nested modifiedBy object.
        AddSheetField(
            parentOwner,
            executionOptions,
            sqlExecutionStep,
            odataObjectDefinitionSheetAutomationRules,
            name: "modified_by_email",
            dataType: "string",
            nullable: true,
            fieldDescription: "The e-mail address of who last changed the rule.");
        // Filled by GetPropertyUtcDate from "modifiedAt". It is the last of the twelve keys
        // GetAutomationRules builds, and every one of them is registered in this method.
        AddSheetField(
            parentOwner,
            executionOptions,
            sqlExecutionStep,
            odataObjectDefinitionSheetAutomationRules,
            name: "modified_at",
            dataType: "datetime",
            nullable: true,
            fieldDescription: "When the rule was last changed, UTC.");

        // sheet_id is the sheet whose formulas use the reference, and source_sheet_id is the sheet
        // the range lives in. The two can differ.
        var odataObjectDefinitionSheetCrossSheetReferences =
            AddSheetObject(
                parentOwner,
                executionOptions,
                sqlExecutionStep,
                dataContainerMetadata,
                alias: "Sheets",
                name: "SheetCrossSheetReferences",
                predefinedDomain: ObjectKind.CrossSheetReference,
                internalTableName: "fenladex_smk_sheet_cross_sheet_references",
                externalTableName: "/sheets/crosssheetreferences",
                primaryKeyField: "cross_sheet_reference_id",
                compositePrimaryKeyFields: null,
                tableFunctionParameters: null,
                allowedInsert: false,
                allowedUpdate: false,
                allowedDelete: false,
                tableDescription:
                    "The named ranges of other sheets which the formulas of a sheet refer to. A filter on sheet_id reads one sheet only.");

        // Names the sheet whose formulas use the reference. source_sheet_id below names the sheet
        // the range lives in.
        AddSheetField(
            parentOwner,
            executionOptions,
            sqlExecutionStep,
            odataObjectDefinitionSheetCrossSheetReferences,
            name: "sheet_id",
            dataType: "int64",
            nullable: false,
            fieldDescription: "The sheet whose formulas use the reference.");
        // The single primary key of this table, so it is the reference id alone and not its
        // pairing with sheet_id.
        AddSheetField(
            parentOwner,
            executionOptions,
            sqlExecutionStep,
            odataObjectDefinitionSheetCrossSheetReferences,
            name: "cross_sheet_reference_id",
            dataType: "int64",
            nullable: false,
            fieldDescription: "The id of the reference.");
        // Nullable string. It is the name the formulas use to refer to the range.
        AddSheetField(
            parentOwner,
            executionOptions,
            sqlExecutionStep,
            odataObjectDefinitionSheetCrossSheetReferences,
            name: "name",
            dataType: "string",
            nullable: true,
            fieldDescription: "The name the formulas use.");
        // Nullable, while sheet_id is not. A reference can be listed even when its source sheet is
        // not given.
        AddSheetField(
            parentOwner,
            executionOptions,
            sqlExecutionStep,
            odataObjectDefinitionSheetCrossSheetReferences,
            name: "source_sheet_id",
            dataType: "int64",
            nullable: true,
            fieldDescription: "The sheet the range is in.");
        // The four range bounds are all nullable. A null pair of row bounds or column bounds
        // widens the range to whole columns or whole rows.
        AddSheetField(
            parentOwner,
            executionOptions,
            sqlExecutionStep,
            odataObjectDefinitionSheetCrossSheetReferences,
            name: "start_row_id",
            dataType: "int64",
            nullable: true,
            fieldDescription: "The first row of the range; null for whole columns.");
        // Closes the row span that start_row_id opens. The pair is either both set or both null.
        AddSheetField(
            parentOwner,
            executionOptions,
            sqlExecutionStep,
            odataObjectDefinitionSheetCrossSheetReferences,
            name: "end_row_id",
            dataType: "int64",
            nullable: true,
            fieldDescription: "The last row of the range; null for whole columns.");
        AddSheetField(
            parentOwner,
            executionOptions,
            sqlExecutionStep,
            odataObjectDefinitionSheetCrossSheetReferences,
            name: "start_column_id",
            dataType: "int64",
            nullable: true,
            fieldDescription: "The first column of the range; null for whole rows.");
        // Closes the column span that start_column_id opens, matching the row pair above.
        AddSheetField(
            parentOwner,
            executionOptions,
            sqlExecutionStep,
            odataObjectDefinitionSheetCrossSheetReferences,
            name: "end_column_id",
            dataType: "int64",
            nullable: true,
            fieldDescription: "The last column of the range; null for whole rows.");
        // The seven status values appear only in the description. The column is a plain nullable
        // string.
        AddSheetField(
            parentOwner,
            executionOptions,
            sqlExecutionStep,
            odataObjectDefinitionSheetCrossSheetReferences,
            name: "status",
            dataType: "string",
            nullable: true,
            fieldDescription:
                "Whether the reference works: OK, BLOCKED, BROKEN, CIRCULAR, DISABLED, INVALID or NOT_SHARED.");

        // Keyed by summary_field_id alone. It is read-only like the other tables in this method.
        var odataObjectDefinitionSheetSummaryFields =
            AddSheetObject(
                parentOwner,
                executionOptions,
                sqlExecutionStep,
                dataContainerMetadata,
                alias: "Sheets",
                name: "SheetSummaryFields",
                predefinedDomain: ObjectKind.SummaryField,
                internalTableName: "fenladex_smk_sheet_summary_fields",
                externalTableName: "/sheets/summary",
                primaryKeyField: "summary_field_id",
                compositePrimaryKeyFields: null,
                tableFunctionParameters: null,
                allowedInsert: false,
                allowedUpdate: false,
                allowedDelete: false,
                tableDescription:
                    "The summary fields of the sheets: values about the sheet as a whole, such as a budget or a status. A filter on sheet_id reads one sheet only.");

        // Not nullable, like sheet_id in the other read-only tables. A summary field always
        // belongs to one sheet.
        AddSheetField(
            parentOwner,
            executionOptions,
            sqlExecutionStep,
            odataObjectDefinitionSheetSummaryFields,
            name: "sheet_id",
            dataType: "int64",
            nullable: false,
            fieldDescription: "The sheet of the field.");
        AddSheetField(
            parentOwner,
            executionOptions,
            sqlExecutionStep,
            odataObjectDefinitionSheetSummaryFields,
            name: "summary_field_id",
            dataType: "int64",
            nullable: false,
            fieldDescription: "The id of the field.");
        // Nullable here, while the index of SheetColumns is not, although both are int32
        // positions.
        AddSheetField(
            parentOwner,
            executionOptions,
            sqlExecutionStep,
            odataObjectDefinitionSheetSummaryFields,
            name: "index",
            dataType: "int32",
            nullable: true,
            fieldDescription: "The position of the field.");
        AddSheetField(
            parentOwner,
            executionOptions,
            sqlExecutionStep,
            odataObjectDefinitionSheetSummaryFields,
            name: "title",
            dataType: "string",
            nullable: true,
            fieldDescription: "The title of the field.");
        // By its description it takes the same values as the type column of SheetColumns. It is
        // nullable here.
        AddSheetField(
            parentOwner,
            executionOptions,
            sqlExecutionStep,
            odataObjectDefinitionSheetSummaryFields,
            name: "type",
            dataType: "string",
            nullable: true,
            fieldDescription: "The type of the field, as for a column.");
        // Unlike SheetCells, summary fields have no typed value columns. The value is offered only
        // as text and as the displayed form below.
        AddSheetField(
            parentOwner,
            executionOptions,
            sqlExecutionStep,
            odataObjectDefinitionSheetSummaryFields,
            name: "value",
            dataType: "string",
            nullable: true,
            fieldDescription: "The stored value as text.");
        AddSheetField(
            parentOwner,
            executionOptions,
            sqlExecutionStep,
            odataObjectDefinitionSheetSummaryFields,
            name: "display_value",
            dataType: "string",
            nullable: true,
            fieldDescription: "The value as shown.");
        // Nullable, so a field without a formula leaves it empty. It is the field's own formula,
        // not a column formula.
        AddSheetField(
            parentOwner,
            executionOptions,
            sqlExecutionStep,
            odataObjectDefinitionSheetSummaryFields,
            name: "formula",
            dataType: "string",
            nullable: true,
            fieldDescription: "The formula of the field.");
        AddSheetField(
            parentOwner,
            executionOptions,
            sqlExecutionStep,
            odataObjectDefinitionSheetSummaryFields,
            name: "locked",
            dataType: "boolean",
            nullable: true,
            fieldDescription: "Whether the field is locked.");
        AddSheetField(
            parentOwner,
            executionOptions,
            sqlExecutionStep,
            odataObjectDefinitionSheetSummaryFields,
            name: "created_at",
            dataType: "datetime",
            nullable: true,
            fieldDescription: "When the field was made, UTC.");
        // Closes the summary field table. Like every datetime column here, it carries UTC only by
        // description.
        AddSheetField(
            parentOwner,
            executionOptions,
            sqlExecutionStep,
            odataObjectDefinitionSheetSummaryFields,
            name: "modified_at",
            dataType: "datetime",
            nullable: true,
            fieldDescription: "When the field was last changed, UTC.");

        // The only table in this method with a composite key, (sheet_id, share_id). The external
        // path is "/shares" rather than a path under "/sheets".
        var odataObjectDefinitionSheetShares =
            AddSheetObject(
                parentOwner,
                executionOptions,
                sqlExecutionStep,
                dataContainerMetadata,
                alias: "Sheets",
                name: "SheetShares",
                predefinedDomain: ObjectKind.Share,
                internalTableName: "fenladex_smk_sheet_shares",
                externalTableName: "/shares",
                primaryKeyField: null,
                compositePrimaryKeyFields: new[]
                    {
                        "sheet_id",
                        "share_id"
                    },
                tableFunctionParameters: null,
                allowedInsert: false,
                allowedUpdate: false,
                allowedDelete: false,
                tableDescription:
                    "Who a sheet is shared with, and with which rights. A filter on sheet_id reads one sheet only.");

        // First part of the composite key (sheet_id, share_id). A share is identified only within
        // its sheet.
        AddSheetField(
            parentOwner,
            executionOptions,
            sqlExecutionStep,
            odataObjectDefinitionSheetShares,
            name: "sheet_id",
            dataType: "int64",
            nullable: false,
            fieldDescription: "The sheet shared.");
        // Declared as a string, unlike the int64 ids of every other table here. Comparisons on it
        // are on text.
        AddSheetField(
            parentOwner,
            executionOptions,
            sqlExecutionStep,
            odataObjectDefinitionSheetShares,
            name: "share_id",
            dataType: "string",
            nullable: false,
            fieldDescription: "The id of the share.");
        // Selects which of user_id and group_id holds a value. A reader should branch on it before
        // reading either.
        AddSheetField(
            parentOwner,
            executionOptions,
            sqlExecutionStep,
            odataObjectDefinitionSheetShares,
            name: "type",
            dataType: "string",
            nullable: true,
            fieldDescription: "USER or GROUP.");
        // At most one of user_id and group_id is meaningful per row, depending on type. Both are
        // nullable for that reason.
        AddSheetField(
            parentOwner,
            executionOptions,
            sqlExecutionStep,
            odataObjectDefinitionSheetShares,
            name: "user_id",
            dataType: "int64",
            nullable: true,
            fieldDescription: "The user shared with, for a share with a user.");
        AddSheetField(
            parentOwner,
            executionOptions,
            sqlExecutionStep,
            odataObjectDefinitionSheetShares,
            name: "group_id",
            dataType: "int64",
            nullable: true,
            fieldDescription: "The group shared with, for a share with a group.");
        // The address of the user shared with. A share with a group has no user and so can leave
        // it empty.
        AddSheetField(
            parentOwner,
            executionOptions,
            sqlExecutionStep,
            odataObjectDefinitionSheetShares,
            name: "email",
            dataType: "string",
            nullable: true,
            fieldDescription: "The e-mail address of the user shared with.");
        AddSheetField(
            parentOwner,
            executionOptions,
            sqlExecutionStep,
            odataObjectDefinitionSheetShares,
            name: "name",
            dataType: "string",
            nullable: true,
            fieldDescription: "The name of the user or group shared with.");
        // Lists the same six access values as access_level on Sheets. Here it is the right given
        // to the user or group, not the right of the current user.
        AddSheetField(
            parentOwner,
            executionOptions,
            sqlExecutionStep,
            odataObjectDefinitionSheetShares,
            name: "access_level",
            dataType: "string",
            nullable: true,
            fieldDescription:
                "The rights given: VIEWER, COMMENTER, EDITOR, EDITOR_SHARE, ADMIN or OWNER.");
        // Tells whether the share is on the sheet itself or comes through its workspace. It is the
        // last column that RegisterSheetRelatedObjects registers.
        AddSheetField(
            parentOwner,
            executionOptions,
            sqlExecutionStep,
            odataObjectDefinitionSheetShares,
            name: "scope",
            dataType: "string",
            nullable: true,
            fieldDescription: "ITEM for a share of the sheet itself, WORKSPACE for a share through its workspace.");
    }
}
