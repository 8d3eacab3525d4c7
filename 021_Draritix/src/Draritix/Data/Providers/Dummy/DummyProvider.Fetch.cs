/*
 * Answers fetch requests with in-memory data. It first checks the field list and the licence,
 * raises BeginFetch and resolves the entity's table name. It then builds fixed rows for a known
 * table, copies rows from a registered override, or hands the request to the base provider. Every
 * branch that breaks out of the switch goes through one shared tail. The tail picks column
 * definitions, narrows them to the query's selected fields, wraps the rows in a new ResultSet,
 * counts them and writes an audit entry. resultSet, fetchCountInt, exceptionMessage and
 * exceptionCode are declared before the try, so the finally can time the call and register a READ
 * I/O record from whatever state the method reached.
 */
using System;
using System.Collections.Concurrent;
using System.Linq;
using Draritix.Basics;

namespace Draritix.Data.Providers.Dummy;

public partial class DummyProvider : GenericConnectionDataProvider
{
    /// <summary>
    /// Serves fixed in-memory rows for a set of known test tables, chosen by lower-cased table
    /// name. Any other table comes from a registered override or from the base provider. Returns
    /// the status, the result set, and the number of rows returned. Columns come from the table
    /// definition unless an override or the base call supplies them, and they are then narrowed to
    /// the query's selected fields. Fetches that get past the field and licence checks are measured
    /// in the finally.
    /// </summary>
    protected override (ActionResultStatus, ResultSet, long) FetchInternal(
        GlobalState owner,
        ExecutionOptions executionOptions,
        SqlExecutionStep sqlExecutionStep,
        EntityFieldCollection entityFields,
        QueryObject queryObject,
        ParameterList parameters,
        bool fetchSingle,
        bool fetchCountFirst,
        int pagingSteps,
        bool fetchCount
    )
    {
        // This check comes first because the licence check and the metadata lookup both read
        // FullQualifiedName.
        if (entityFields == null)
        {
            // This is thrown before BeginFetch is raised and before fetchStart is taken. A call
            // without a field list therefore fires no event, measures no duration and writes no
            // session I/O record.
            throw new DraritixSystemException(
                owner,
                executionOptions,
                "itgendmy003",
                "The list of fields to retrieve is missing."
            );
        }

        // Thanks to short-circuiting, DoesSelectRequireLicense is only consulted when the global
        // allow flag is off.
        if (!SoftLicenseValidation.AllowDraritixSqlSelect
            &&
            LicenseUtility.DoesSelectRequireLicense(
                owner,
                executionOptions,
                entityFields.FullQualifiedName
            )
           )
        {
            // The exception carries code itgenlic314, a translated user message and hint, and the
            // entity name, so callers can tell which entity was refused.
            throw new DraritixLicenseException(
                owner,
                executionOptions,
                "itgenlic314",
                Helpers.Translations.GetTranslationOfKey(
                    owner,
                    executionOptions,
                    "fenladex_sql_lic314_user_message"
                ),
                Helpers.Translations.GetTranslationOfKey(
                    owner,
                    executionOptions,
                    "fenladex_sql_lic314_hint"
                ),
                naturalKey: entityFields.FullQualifiedName
            );
        }

        // The event is raised before the table is resolved and outside the try. Subscribers see
        // every fetch that passed the licence check, including ones that later return NotFound or
        // throw. An exception from a handler skips the catch and the finally.
        BeginFetch?.Invoke(
            this,
            new FetchEventArgs(owner, executionOptions, queryObject)
        );

        // The container metadata is taken for the given execution step. It is used only to resolve
        // the entity's object definition on the next statement.
        var dataContainerMetadata = GetDataContainerMetadata(owner, executionOptions, sqlExecutionStep);

        // The lookup uses the entity's full qualified name, not a table name. The definition found
        // here is also passed to RegisterSessionIO in the finally, where it is null for an entity
        // the metadata does not know.
        ObjectDefinition? fetchObjectDefinition
            = dataContainerMetadata.GetObjectDefinitionByName(owner,
                executionOptions,
                sqlExecutionStep,
                entityFields.FullQualifiedName
            );

        // The object definition may be null for an unknown entity. The table name is then null and
        // the switch falls to default.
        var tableName = fetchObjectDefinition?.TableName;

        // The case labels are lower-case literals, so lowercasing makes table-name matching
        // case-insensitive. The constants DeleteFilesBase, TestAccount, TestTable and
        // TestTablePivotArrayFilter only match if their text is lower case too. This is null when
        // there is no object definition or it has no table name, and then the switch falls to
        // default.
        var tableNameLower = tableName?.ToLower();

        // The fixed-table branches leave this null until the tail builds the result set, so an
        // exception inside them records 0 bytes read. The override and base branches assign it
        // earlier. The tail's own assignment then replaces that value with the newly built set.
        ResultSet? resultSet = null;
        // -1 means no count yet. It reaches the I/O record unchanged on the NotFound return and on
        // any exception before the row count is taken.
        var fetchCountInt = -1L;

        // This is taken just before the try. The elapsed time recorded in the finally covers the
        // switch, the column lookup, result building and the audit, but not the checks, the event
        // or the metadata lookup above. The same value is passed as the start time of the I/O
        // record.
        var fetchStart = DateTime.UtcNow;
        // Both stay null unless the catch runs. The finally derives the success flag from the
        // message.
        string? exceptionMessage  = null;
        // This is passed to RegisterSessionIO next to the message. On a normal return the record
        // therefore carries null in both error fields.
        string? exceptionCode     = null;

        // Null here means the column definitions are taken from the table definition after the
        // switch.
        DatabaseColumnDefinitionCollection? columns = null;
        // This starts as an empty bag rather than null, so a branch that leaves it untouched
        // yields zero rows instead of failing at ToList.
        ConcurrentBag<ISparseArray>?        data    = new();

        // Every switch branch must assign this, because it is returned after the switch.
        ActionResultStatus actionResultStatus;

        // Everything above this try runs outside it. A missing field list, a licence refusal, a
        // FetchEvent handler that throws, or a failing metadata lookup leaves the method without
        // the table-name tag added in the catch and without the session I/O record written in the
        // finally. Only failures from the switch onward are tagged and recorded.
        try
        {
            // A null table name matches no case label and goes to default.
            switch (tableNameLower)
            {
                // Every call to this branch rebuilds all 109 rows and reads the icon resource
                // again. Nothing from this branch is kept across calls.
                case "activitysectors":
                {
                    // The icon bytes are read once per call, and that value is placed in every row
                    // of this table.
                    var activitySector1IconBase64 = TestResourceHelper.GetResourceBytes("activitysector-icon.png");

                    // A fixed UTC value gives every row and every call the same timestamp, so
                    // tests can compare it exactly. Kind Utc avoids any local-time conversion.
                    var activitySectorBulkLoadDate =
                        new DateTime(2015,
                            03,
                            04,
                            16,
                            48,
                            02,
                            DateTimeKind.Utc
                        );

                    // Post-increment gives the rows identifiers 1 to 109 in written order. The
                    // sixth value in each row repeats the same 1 to 109, written out by hand.
                    // Inserting or removing a row means renumbering both to keep them equal.
                    long activitySectorIdentifier = 1;
                    // ConcurrentBag promises no enumeration order, so the order written here
                    // (sections A to U, then numbered divisions) is not guaranteed in the result.
                    // Each row holds, in order: code, description, parent code, parent
                    // description, load timestamp, a running number, a decimal, icon bytes and
                    // identifier. Section rows have null parents. Division rows repeat the letter
                    // and the exact description of their section, so a section text edited here
                    // must also be edited in every child row. Only section D has a decimal value,
                    // 1.5; every other row has null there. The 9 matches the nine values in each
                    // initializer, and there are 109 rows.
                    data = new ConcurrentBag<ISparseArray>
                           {
                               SparseArray.CreateWithPooling(owner, executionOptions, null,
                                   "A",
                                   "Landbouw, bosbouw en visserij",
                                   null,
                                   null,
                                   activitySectorBulkLoadDate,
                                   1,
                                   null,
                                   activitySector1IconBase64,
                                   activitySectorIdentifier++
                               ),
                               SparseArray.CreateWithPooling(owner, executionOptions, null,
                                   "B",
                                   "Winning van delfstoffen",
                                   null,
                                   null,
                                   activitySectorBulkLoadDate,
                                   2,
                                   null,
                                   activitySector1IconBase64,
                                   activitySectorIdentifier++
                               ),
                               SparseArray.CreateWithPooling(owner, executionOptions, null,
                                   "C",
                                   "Industrie",
                                   null,
                                   null,
                                   activitySectorBulkLoadDate,
                                   3,
                                   null,
                                   activitySector1IconBase64,
                                   activitySectorIdentifier++
                               ),
                               SparseArray.CreateWithPooling(owner, executionOptions, null,
                                   "D",
                                   "Productie en distributie van elektriciteit, gas, stoom en gekoelde lucht",
                                   null,
                                   null,
                                   activitySectorBulkLoadDate,
                                   4,
                                   1.5M,
                                   activitySector1IconBase64,
                                   activitySectorIdentifier++
                               ),
                               SparseArray.CreateWithPooling(owner, executionOptions, null,
                                   "E",
                                   "Distributie van water; afval- en afval-waterbeheer en sanering",
                                   null,
                                   null,
                                   activitySectorBulkLoadDate,
                                   5,
                                   null,
                                   activitySector1IconBase64,
                                   activitySectorIdentifier++
                               ),
                               SparseArray.CreateWithPooling(owner, executionOptions, null,
                                   "F",
                                   "Bouwnijverheid",
                                   null,
                                   null,
                                   activitySectorBulkLoadDate,
                                   6,
                                   null,
                                   activitySector1IconBase64,
                                   activitySectorIdentifier++
                               ),
                               SparseArray.CreateWithPooling(owner, executionOptions, null,
                                   "G",
                                   "Groot- en detailhandel; reparatie van auto's en motorfietsen",
                                   null,
                                   null,
                                   activitySectorBulkLoadDate,
                                   7,
                                   null,
                                   activitySector1IconBase64,
                                   activitySectorIdentifier++
                               ),
                               SparseArray.CreateWithPooling(owner, executionOptions, null,
                                   "H",
                                   "Vervoer en opslag",
                                   null,
                                   null,
                                   activitySectorBulkLoadDate,
                                   8,
                                   null,
                                   activitySector1IconBase64,
                                   activitySectorIdentifier++
                               ),
                               SparseArray.CreateWithPooling(owner, executionOptions, null,
                                   "I",
                                   "Verschaffen van accommodatie en maaltijden",
                                   null,
                                   null,
                                   activitySectorBulkLoadDate,
                                   9,
                                   null,
                                   activitySector1IconBase64,
                                   activitySectorIdentifier++
                               ),
                               SparseArray.CreateWithPooling(owner, executionOptions, null,
                                   "J",
                                   "Informatie en communicatie",
                                   null,
                                   null,
                                   activitySectorBulkLoadDate,
                                   10,
                                   null,
                                   activitySector1IconBase64,
                                   activitySectorIdentifier++
                               ),
                               SparseArray.CreateWithPooling(owner, executionOptions, null,
                                   "K",
                                   "Financiële activiteiten en verzekeringen",
                                   null,
                                   null,
                                   activitySectorBulkLoadDate,
                                   11,
                                   null,
                                   activitySector1IconBase64,
                                   activitySectorIdentifier++
                               ),
                               SparseArray.CreateWithPooling(owner, executionOptions, null,
                                   "L",
                                   "Exploitatie van en handel in onroerend goed",
                                   null,
                                   null,
                                   activitySectorBulkLoadDate,
                                   12,
                                   null,
                                   activitySector1IconBase64,
                                   activitySectorIdentifier++
                               ),
                               SparseArray.CreateWithPooling(owner, executionOptions, null,
                                   "M",
                                   "Vrije beroepen en wetenschappelijke en technische activiteiten",
                                   null,
                                   null,
                                   activitySectorBulkLoadDate,
                                   13,
                                   null,
                                   activitySector1IconBase64,
                                   activitySectorIdentifier++
                               ),
                               SparseArray.CreateWithPooling(owner, executionOptions, null,
                                   "N",
                                   "Administratieve en ondersteunende diensten",
                                   null,
                                   null,
                                   activitySectorBulkLoadDate,
                                   14,
                                   null,
                                   activitySector1IconBase64,
                                   activitySectorIdentifier++
                               ),
                               SparseArray.CreateWithPooling(owner, executionOptions, null,
                                   "O",
                                   "Openbaar bestuur en defensie; verplichte sociale verzekeringen",
                                   null,
                                   null,
                                   activitySectorBulkLoadDate,
                                   15,
                                   null,
                                   activitySector1IconBase64,
                                   activitySectorIdentifier++
                               ),
                               SparseArray.CreateWithPooling(owner, executionOptions, null,
                                   "P",
                                   "Onderwijs",
                                   null,
                                   null,
                                   activitySectorBulkLoadDate,
                                   16,
                                   null,
                                   activitySector1IconBase64,
                                   activitySectorIdentifier++
                               ),
                               SparseArray.CreateWithPooling(owner, executionOptions, null,
                                   "Q",
                                   "Menselijke gezondheidszorg en maatschap-pelijke dienstverlening",
                                   null,
                                   null,
                                   activitySectorBulkLoadDate,
                                   17,
                                   null,
                                   activitySector1IconBase64,
                                   activitySectorIdentifier++
                               ),
                               SparseArray.CreateWithPooling(owner, executionOptions, null,
                                   "R",
                                   "Kunst, amusement en recreatie",
                                   null,
                                   null,
                                   activitySectorBulkLoadDate,
                                   18,
                                   null,
                                   activitySector1IconBase64,
                                   activitySectorIdentifier++
                               ),
                               SparseArray.CreateWithPooling(owner, executionOptions, null,
                                   "S",
                                   "Overige diensten",
                                   null,
                                   null,
                                   activitySectorBulkLoadDate,
                                   19,
                                   null,
                                   activitySector1IconBase64,
                                   activitySectorIdentifier++
                               ),
                               SparseArray.CreateWithPooling(owner, executionOptions, null,
                                   "T",
                                   "Huishoudens als werkgever; niet-gediffe-rentieerde productie van goederen en diensten door  huishou",
                                   null,
                                   null,
                                   activitySectorBulkLoadDate,
                                   20,
                                   null,
                                   activitySector1IconBase64,
                                   activitySectorIdentifier++
                               ),
                               SparseArray.CreateWithPooling(owner, executionOptions, null,
                                   "U",
                                   "Extraterritoriale organisaties en lichamen",
                                   null,
                                   null,
                                   activitySectorBulkLoadDate,
                                   21,
                                   null,
                                   activitySector1IconBase64,
                                   activitySectorIdentifier++
                               ),
                               SparseArray.CreateWithPooling(owner, executionOptions, null,
                                   "1",
                                   "Landbouw, jacht en dienstverlening voor de landbouw en jacht",
                                   "A",
                                   "Landbouw, bosbouw en visserij",
                                   activitySectorBulkLoadDate,
                                   22,
                                   null,
                                   activitySector1IconBase64,
                                   activitySectorIdentifier++
                               ),
                               SparseArray.CreateWithPooling(owner, executionOptions, null,
                                   "2",
                                   "Bosbouw, exploitatie van bossen en dienstverlening voor de bosbouw",
                                   "A",
                                   "Landbouw, bosbouw en visserij",
                                   activitySectorBulkLoadDate,
                                   23,
                                   null,
                                   activitySector1IconBase64,
                                   activitySectorIdentifier++
                               ),
                               SparseArray.CreateWithPooling(owner, executionOptions, null,
                                   "3",
                                   "Visserij en kweken van vis en schaaldieren",
                                   "A",
                                   "Landbouw, bosbouw en visserij",
                                   activitySectorBulkLoadDate,
                                   24,
                                   null,
                                   activitySector1IconBase64,
                                   activitySectorIdentifier++
                               ),
                               SparseArray.CreateWithPooling(owner, executionOptions, null,
                                   "5",
                                   "Winning van steenkool en bruinkool",
                                   "B",
                                   "Winning van delfstoffen",
                                   activitySectorBulkLoadDate,
                                   25,
                                   null,
                                   activitySector1IconBase64,
                                   activitySectorIdentifier++
                               ),
                               SparseArray.CreateWithPooling(owner, executionOptions, null,
                                   "6",
                                   "Winning van aardolie en aardgas",
                                   "B",
                                   "Winning van delfstoffen",
                                   activitySectorBulkLoadDate,
                                   26,
                                   null,
                                   activitySector1IconBase64,
                                   activitySectorIdentifier++
                               ),
                               SparseArray.CreateWithPooling(owner, executionOptions, null,
                                   "7",
                                   "Winning van metaalertsen",
                                   "B",
                                   "Winning van delfstoffen",
                                   activitySectorBulkLoadDate,
                                   27,
                                   null,
                                   activitySector1IconBase64,
                                   activitySectorIdentifier++
                               ),
                               SparseArray.CreateWithPooling(owner, executionOptions, null,
                                   "8",
                                   "Winning van delfstoffen (geen olie en gas)",
                                   "B",
                                   "Winning van delfstoffen",
                                   activitySectorBulkLoadDate,
                                   28,
                                   null,
                                   activitySector1IconBase64,
                                   activitySectorIdentifier++
                               ),
                               SparseArray.CreateWithPooling(owner, executionOptions, null,
                                   "9",
                                   "Dienstverlening voor de winning van delfstoffen",
                                   "B",
                                   "Winning van delfstoffen",
                                   activitySectorBulkLoadDate,
                                   29,
                                   null,
                                   activitySector1IconBase64,
                                   activitySectorIdentifier++
                               ),
                               SparseArray.CreateWithPooling(owner, executionOptions, null,
                                   "10",
                                   "Vervaardiging van voedingsmiddelen",
                                   "C",
                                   "Industrie",
                                   activitySectorBulkLoadDate,
                                   30,
                                   null,
                                   activitySector1IconBase64,
                                   activitySectorIdentifier++
                               ),
                               SparseArray.CreateWithPooling(owner, executionOptions, null,
                                   "11",
                                   "Vervaardiging van dranken",
                                   "C",
                                   "Industrie",
                                   activitySectorBulkLoadDate,
                                   31,
                                   null,
                                   activitySector1IconBase64,
                                   activitySectorIdentifier++
                               ),
                               SparseArray.CreateWithPooling(owner, executionOptions, null,
                                   "12",
                                   "Vervaardiging van tabaksproducten",
                                   "C",
                                   "Industrie",
                                   activitySectorBulkLoadDate,
                                   32,
                                   null,
                                   activitySector1IconBase64,
                                   activitySectorIdentifier++
                               ),
                               SparseArray.CreateWithPooling(owner, executionOptions, null,
                                   "13",
                                   "Vervaardiging van textiel",
                                   "C",
                                   "Industrie",
                                   activitySectorBulkLoadDate,
                                   33,
                                   null,
                                   activitySector1IconBase64,
                                   activitySectorIdentifier++
                               ),
                               SparseArray.CreateWithPooling(owner, executionOptions, null,
                                   "14",
                                   "Vervaardiging van kleding",
                                   "C",
                                   "Industrie",
                                   activitySectorBulkLoadDate,
                                   34,
                                   null,
                                   activitySector1IconBase64,
                                   activitySectorIdentifier++
                               ),
                               SparseArray.CreateWithPooling(owner, executionOptions, null,
                                   "15",
                                   "Vervaardiging van leer, lederwaren en schoenen",
                                   "C",
                                   "Industrie",
                                   activitySectorBulkLoadDate,
                                   35,
                                   null,
                                   activitySector1IconBase64,
                                   activitySectorIdentifier++
                               ),
                               SparseArray.CreateWithPooling(owner, executionOptions, null,
                                   "16",
                                   "Primaire houtbewerking en vervaardiging van artikelen van hout, kurk, riet en vlechtwerk ( geen meubels)",
                                   "C",
                                   "Industrie",
                                   activitySectorBulkLoadDate,
                                   36,
                                   null,
                                   activitySector1IconBase64,
                                   activitySectorIdentifier++
                               ),
                               SparseArray.CreateWithPooling(owner, executionOptions, null,
                                   "17",
                                   "Vervaardiging van papier, karton en papier- en kartonwaren",
                                   "C",
                                   "Industrie",
                                   activitySectorBulkLoadDate,
                                   37,
                                   null,
                                   activitySector1IconBase64,
                                   activitySectorIdentifier++
                               ),
                               SparseArray.CreateWithPooling(owner, executionOptions, null,
                                   "18",
                                   "Drukkerijen, reproductie van opgenomen media",
                                   "C",
                                   "Industrie",
                                   activitySectorBulkLoadDate,
                                   38,
                                   null,
                                   activitySector1IconBase64,
                                   activitySectorIdentifier++
                               ),
                               SparseArray.CreateWithPooling(owner, executionOptions, null,
                                   "19",
                                   "Vervaardiging van cokesovenproducten en aardolieverwerking",
                                   "C",
                                   "Industrie",
                                   activitySectorBulkLoadDate,
                                   39,
                                   null,
                                   activitySector1IconBase64,
                                   activitySectorIdentifier++
                               ),
                               SparseArray.CreateWithPooling(owner, executionOptions, null,
                                   "20",
                                   "Vervaardiging van chemische producten",
                                   "C",
                                   "Industrie",
                                   activitySectorBulkLoadDate,
                                   40,
                                   null,
                                   activitySector1IconBase64,
                                   activitySectorIdentifier++
                               ),
                               SparseArray.CreateWithPooling(owner, executionOptions, null,
                                   "21",
                                   "Vervaardiging van farmaceutische grondstoffen en producten",
                                   "C",
                                   "Industrie",
                                   activitySectorBulkLoadDate,
                                   41,
                                   null,
                                   activitySector1IconBase64,
                                   activitySectorIdentifier++
                               ),
                               SparseArray.CreateWithPooling(owner, executionOptions, null,
                                   "22",
                                   "Vervaardiging van producten van rubber en kunststof",
                                   "C",
                                   "Industrie",
                                   activitySectorBulkLoadDate,
                                   42,
                                   null,
                                   activitySector1IconBase64,
                                   activitySectorIdentifier++
                               ),
                               SparseArray.CreateWithPooling(owner, executionOptions, null,
                                   "23",
                                   "Vervaardiging van overige niet-metaalhoudende minerale producten",
                                   "C",
                                   "Industrie",
                                   activitySectorBulkLoadDate,
                                   43,
                                   null,
                                   activitySector1IconBase64,
                                   activitySectorIdentifier++
                               ),
                               SparseArray.CreateWithPooling(owner, executionOptions, null,
                                   "24",
                                   "Vervaardiging van metalen in primaire vorm",
                                   "C",
                                   "Industrie",
                                   activitySectorBulkLoadDate,
                                   44,
                                   null,
                                   activitySector1IconBase64,
                                   activitySectorIdentifier++
                               ),
                               SparseArray.CreateWithPooling(owner, executionOptions, null,
                                   "25",
                                   "Vervaardiging van producten van metaal (geen machines en apparaten)",
                                   "C",
                                   "Industrie",
                                   activitySectorBulkLoadDate,
                                   45,
                                   null,
                                   activitySector1IconBase64,
                                   activitySectorIdentifier++
                               ),
                               SparseArray.CreateWithPooling(owner, executionOptions, null,
                                   "26",
                                   "Vervaardiging van computers en van elektronische en optische apparatuur",
                                   "C",
                                   "Industrie",
                                   activitySectorBulkLoadDate,
                                   46,
                                   null,
                                   activitySector1IconBase64,
                                   activitySectorIdentifier++
                               ),
                               SparseArray.CreateWithPooling(owner, executionOptions, null,
                                   "27",
                                   "Vervaardiging van elektrische apparatuur",
                                   "C",
                                   "Industrie",
                                   activitySectorBulkLoadDate,
                                   47,
                                   null,
                                   activitySector1IconBase64,
                                   activitySectorIdentifier++
                               ),
                               SparseArray.CreateWithPooling(owner, executionOptions, null,
                                   "28",
                                   "Vervaardiging van overige machines en apparaten",
                                   "C",
                                   "Industrie",
                                   activitySectorBulkLoadDate,
                                   48,
                                   null,
                                   activitySector1IconBase64,
                                   activitySectorIdentifier++
                               ),
                               SparseArray.CreateWithPooling(owner, executionOptions, null,
                                   "29",
                                   "Vervaardiging van auto's, aanhangwagens en opleggers",
                                   "C",
                                   "Industrie",
                                   activitySectorBulkLoadDate,
                                   49,
                                   null,
                                   activitySector1IconBase64,
                                   activitySectorIdentifier++
                               ),
                               SparseArray.CreateWithPooling(owner, executionOptions, null,
                                   "30",
                                   "Vervaardiging van overige transportmiddelen",
                                   "C",
                                   "Industrie",
                                   activitySectorBulkLoadDate,
                                   50,
                                   null,
                                   activitySector1IconBase64,
                                   activitySectorIdentifier++
                               ),
                               SparseArray.CreateWithPooling(owner, executionOptions, null,
                                   "31",
                                   "Vervaardiging van meubels",
                                   "C",
                                   "Industrie",
                                   activitySectorBulkLoadDate,
                                   51,
                                   null,
                                   activitySector1IconBase64,
                                   activitySectorIdentifier++
                               ),
                               SparseArray.CreateWithPooling(owner, executionOptions, null,
                                   "32",
                                   "Vervaardiging van overige goederen",
                                   "C",
                                   "Industrie",
                                   activitySectorBulkLoadDate,
                                   52,
                                   null,
                                   activitySector1IconBase64,
                                   activitySectorIdentifier++
                               ),
                               SparseArray.CreateWithPooling(owner, executionOptions, null,
                                   "33",
                                   "Reparatie en installatie van machines en apparaten",
                                   "C",
                                   "Industrie",
                                   activitySectorBulkLoadDate,
                                   53,
                                   null,
                                   activitySector1IconBase64,
                                   activitySectorIdentifier++
                               ),
                               SparseArray.CreateWithPooling(owner, executionOptions, null,
                                   "35",
                                   "Productie en distributie van en handel in elektriciteit, aardgas, stoom en gekoelde lucht",
                                   "D",
                                   "Productie en distributie van elektriciteit, gas, stoom en gekoelde lucht",
                                   activitySectorBulkLoadDate,
                                   54,
                                   null,
                                   activitySector1IconBase64,
                                   activitySectorIdentifier++
                               ),
                               SparseArray.CreateWithPooling(owner, executionOptions, null,
                                   "36",
                                   "Winning en distributie van water",
                                   "E",
                                   "Distributie van water; afval- en afval-waterbeheer en sanering",
                                   activitySectorBulkLoadDate,
                                   55,
                                   null,
                                   activitySector1IconBase64,
                                   activitySectorIdentifier++
                               ),
                               SparseArray.CreateWithPooling(owner, executionOptions, null,
                                   "37",
                                   "Afvalwaterinzameling en -behandeling",
                                   "E",
                                   "Distributie van water; afval- en afval-waterbeheer en sanering",
                                   activitySectorBulkLoadDate,
                                   56,
                                   null,
                                   activitySector1IconBase64,
                                   activitySectorIdentifier++
                               ),
                               SparseArray.CreateWithPooling(owner, executionOptions, null,
                                   "38",
                                   "Afvalinzameling en -behandeling; voorbereiding tot recycling",
                                   "E",
                                   "Distributie van water; afval- en afval-waterbeheer en sanering",
                                   activitySectorBulkLoadDate,
                                   57,
                                   null,
                                   activitySector1IconBase64,
                                   activitySectorIdentifier++
                               ),
                               SparseArray.CreateWithPooling(owner, executionOptions, null,
                                   "39",
                                   "Sanering en overig afvalbeheer",
                                   "E",
                                   "Distributie van water; afval- en afval-waterbeheer en sanering",
                                   activitySectorBulkLoadDate,
                                   58,
                                   null,
                                   activitySector1IconBase64,
                                   activitySectorIdentifier++
                               ),
                               SparseArray.CreateWithPooling(owner, executionOptions, null,
                                   "41",
                                   "Algemene burgerlijke en utiliteitsbouw en projectontwikkeling",
                                   "F",
                                   "Bouwnijverheid",
                                   activitySectorBulkLoadDate,
                                   59,
                                   null,
                                   activitySector1IconBase64,
                                   activitySectorIdentifier++
                               ),
                               SparseArray.CreateWithPooling(owner, executionOptions, null,
                                   "42",
                                   "Grond-, water- en wegenbouw (geen grondverzet)",
                                   "F",
                                   "Bouwnijverheid",
                                   activitySectorBulkLoadDate,
                                   60,
                                   null,
                                   activitySector1IconBase64,
                                   activitySectorIdentifier++
                               ),
                               SparseArray.CreateWithPooling(owner, executionOptions, null,
                                   "43",
                                   "Gespecialiseerde werkzaamheden in de bouw",
                                   "F",
                                   "Bouwnijverheid",
                                   activitySectorBulkLoadDate,
                                   61,
                                   null,
                                   activitySector1IconBase64,
                                   activitySectorIdentifier++
                               ),
                               SparseArray.CreateWithPooling(owner, executionOptions, null,
                                   "45",
                                   "Handel in en reparatie van auto's, motorfietsen en aanhangers",
                                   "G",
                                   "Groot- en detailhandel; reparatie van auto's en motorfietsen",
                                   activitySectorBulkLoadDate,
                                   62,
                                   null,
                                   activitySector1IconBase64,
                                   activitySectorIdentifier++
                               ),
                               SparseArray.CreateWithPooling(owner, executionOptions, null,
                                   "46",
                                   "Groothandel en handelsbemiddeling (niet in auto's en motorfietsen)",
                                   "G",
                                   "Groot- en detailhandel; reparatie van auto's en motorfietsen",
                                   activitySectorBulkLoadDate,
                                   63,
                                   null,
                                   activitySector1IconBase64,
                                   activitySectorIdentifier++
                               ),
                               SparseArray.CreateWithPooling(owner, executionOptions, null,
                                   "47",
                                   "Detailhandel (niet in auto's)",
                                   "G",
                                   "Groot- en detailhandel; reparatie van auto's en motorfietsen",
                                   activitySectorBulkLoadDate,
                                   64,
                                   null,
                                   activitySector1IconBase64,
                                   activitySectorIdentifier++
                               ),
                               SparseArray.CreateWithPooling(owner, executionOptions, null,
                                   "49",
                                   "Vervoer over land",
                                   "H",
                                   "Vervoer en opslag",
                                   activitySectorBulkLoadDate,
                                   65,
                                   null,
                                   activitySector1IconBase64,
                                   activitySectorIdentifier++
                               ),
                               SparseArray.CreateWithPooling(owner, executionOptions, null,
                                   "50",
                                   "Vervoer over water",
                                   "H",
                                   "Vervoer en opslag",
                                   activitySectorBulkLoadDate,
                                   66,
                                   null,
                                   activitySector1IconBase64,
                                   activitySectorIdentifier++
                               ),
                               SparseArray.CreateWithPooling(owner, executionOptions, null,
                                   "51",
                                   "Luchtvaart",
                                   "H",
                                   "Vervoer en opslag",
                                   activitySectorBulkLoadDate,
                                   67,
                                   null,
                                   activitySector1IconBase64,
                                   activitySectorIdentifier++
                               ),
                               SparseArray.CreateWithPooling(owner, executionOptions, null,
                                   "52",
                                   "Opslag en dienstverlening voor vervoer",
                                   "H",
                                   "Vervoer en opslag",
                                   activitySectorBulkLoadDate,
                                   68,
                                   null,
                                   activitySector1IconBase64,
                                   activitySectorIdentifier++
                               ),
                               SparseArray.CreateWithPooling(owner, executionOptions, null,
                                   "53",
                                   "Post en koeriers",
                                   "H",
                                   "Vervoer en opslag",
                                   activitySectorBulkLoadDate,
                                   69,
                                   null,
                                   activitySector1IconBase64,
                                   activitySectorIdentifier++
                               ),
                               SparseArray.CreateWithPooling(owner, executionOptions, null,
                                   "55",
                                   "Logiesverstrekking",
                                   "I",
                                   "Verschaffen van accommodatie en maaltijden",
                                   activitySectorBulkLoadDate,
                                   70,
                                   null,
                                   activitySector1IconBase64,
                                   activitySectorIdentifier++
                               ),
                               SparseArray.CreateWithPooling(owner, executionOptions, null,
                                   "56",
                                   "Eet- en drinkgelegenheden",
                                   "I",
                                   "Verschaffen van accommodatie en maaltijden",
                                   activitySectorBulkLoadDate,
                                   71,
                                   null,
                                   activitySector1IconBase64,
                                   activitySectorIdentifier++
                               ),
                               SparseArray.CreateWithPooling(owner, executionOptions, null,
                                   "58",
                                   "Uitgeverijen",
                                   "J",
                                   "Informatie en communicatie",
                                   activitySectorBulkLoadDate,
                                   72,
                                   null,
                                   activitySector1IconBase64,
                                   activitySectorIdentifier++
                               ),
                               SparseArray.CreateWithPooling(owner, executionOptions, null,
                                   "59",
                                   "Productie en distributie van films en televisieprogrammas; maken en uitgeven van geluidsopnamen",
                                   "J",
                                   "Informatie en communicatie",
                                   activitySectorBulkLoadDate,
                                   73,
                                   null,
                                   activitySector1IconBase64,
                                   activitySectorIdentifier++
                               ),
                               SparseArray.CreateWithPooling(owner, executionOptions, null,
                                   "60",
                                   "Verzorgen en uitzenden van radio- en televisieprogramma's",
                                   "J",
                                   "Informatie en communicatie",
                                   activitySectorBulkLoadDate,
                                   74,
                                   null,
                                   activitySector1IconBase64,
                                   activitySectorIdentifier++
                               ),
                               SparseArray.CreateWithPooling(owner, executionOptions, null,
                                   "61",
                                   "Telecommunicatie",
                                   "J",
                                   "Informatie en communicatie",
                                   activitySectorBulkLoadDate,
                                   75,
                                   null,
                                   activitySector1IconBase64,
                                   activitySectorIdentifier++
                               ),
                               SparseArray.CreateWithPooling(owner, executionOptions, null,
                                   "62",
                                   "Dienstverlenende activiteiten op het gebied van informatietechnologie",
                                   "J",
                                   "Informatie en communicatie",
                                   activitySectorBulkLoadDate,
                                   76,
                                   null,
                                   activitySector1IconBase64,
                                   activitySectorIdentifier++
                               ),
                               SparseArray.CreateWithPooling(owner, executionOptions, null,
                                   "63",
                                   "Dienstverlenende activiteiten op het gebied van informatie",
                                   "J",
                                   "Informatie en communicatie",
                                   activitySectorBulkLoadDate,
                                   77,
                                   null,
                                   activitySector1IconBase64,
                                   activitySectorIdentifier++
                               ),
                               SparseArray.CreateWithPooling(owner, executionOptions, null,
                                   "64",
                                   "Financiële instellingen (geen verzekeringen en pensioenfondsen)",
                                   "K",
                                   "Financiële activiteiten en verzekeringen",
                                   activitySectorBulkLoadDate,
                                   78,
                                   null,
                                   activitySector1IconBase64,
                                   activitySectorIdentifier++
                               ),
                               SparseArray.CreateWithPooling(owner, executionOptions, null,
                                   "65",
                                   "Verzekeringen en pensioenfondsen (geen verplichte sociale verzekeringen)",
                                   "K",
                                   "Financiële activiteiten en verzekeringen",
                                   activitySectorBulkLoadDate,
                                   79,
                                   null,
                                   activitySector1IconBase64,
                                   activitySectorIdentifier++
                               ),
                               SparseArray.CreateWithPooling(owner, executionOptions, null,
                                   "66",
                                   "Overige financiële dienstverlening",
                                   "K",
                                   "Financiële activiteiten en verzekeringen",
                                   activitySectorBulkLoadDate,
                                   80,
                                   null,
                                   activitySector1IconBase64,
                                   activitySectorIdentifier++
                               ),
                               SparseArray.CreateWithPooling(owner, executionOptions, null,
                                   "68",
                                   "Verhuur van en handel in onroerend goed",
                                   "L",
                                   "Exploitatie van en handel in onroerend goed",
                                   activitySectorBulkLoadDate,
                                   81,
                                   null,
                                   activitySector1IconBase64,
                                   activitySectorIdentifier++
                               ),
                               SparseArray.CreateWithPooling(owner, executionOptions, null,
                                   "69",
                                   "Rechtskundige dienstverlening, accountancy, belastingadvisering en administratie",
                                   "M",
                                   "Vrije beroepen en wetenschappelijke en technische activiteiten",
                                   activitySectorBulkLoadDate,
                                   82,
                                   null,
                                   activitySector1IconBase64,
                                   activitySectorIdentifier++
                               ),
                               SparseArray.CreateWithPooling(owner, executionOptions, null,
                                   "70",
                                   "Holdings (geen financiële), concerndiensten binnen eigen concern en managementadvisering",
                                   "M",
                                   "Vrije beroepen en wetenschappelijke en technische activiteiten",
                                   activitySectorBulkLoadDate,
                                   83,
                                   null,
                                   activitySector1IconBase64,
                                   activitySectorIdentifier++
                               ),
                               SparseArray.CreateWithPooling(owner, executionOptions, null,
                                   "71",
                                   "Architecten, ingenieurs en technisch ontwerp en advies; keuring en controle",
                                   "M",
                                   "Vrije beroepen en wetenschappelijke en technische activiteiten",
                                   activitySectorBulkLoadDate,
                                   84,
                                   null,
                                   activitySector1IconBase64,
                                   activitySectorIdentifier++
                               ),
                               SparseArray.CreateWithPooling(owner, executionOptions, null,
                                   "72",
                                   "Speur- en ontwikkelingswerk",
                                   "M",
                                   "Vrije beroepen en wetenschappelijke en technische activiteiten",
                                   activitySectorBulkLoadDate,
                                   85,
                                   null,
                                   activitySector1IconBase64,
                                   activitySectorIdentifier++
                               ),
                               SparseArray.CreateWithPooling(owner, executionOptions, null,
                                   "73",
                                   "Reclame en marktonderzoek",
                                   "M",
                                   "Vrije beroepen en wetenschappelijke en technische activiteiten",
                                   activitySectorBulkLoadDate,
                                   86,
                                   null,
                                   activitySector1IconBase64,
                                   activitySectorIdentifier++
                               ),
                               SparseArray.CreateWithPooling(owner, executionOptions, null,
                                   "74",
                                   "Industrieel ontwerp en vormgeving, fotografie, vertaling en overige consultancy",
                                   "M",
                                   "Vrije beroepen en wetenschappelijke en technische activiteiten",
                                   activitySectorBulkLoadDate,
                                   87,
                                   null,
                                   activitySector1IconBase64,
                                   activitySectorIdentifier++
                               ),
                               SparseArray.CreateWithPooling(owner, executionOptions, null,
                                   "75",
                                   "Veterinaire dienstverlening",
                                   "M",
                                   "Vrije beroepen en wetenschappelijke en technische activiteiten",
                                   activitySectorBulkLoadDate,
                                   88,
                                   null,
                                   activitySector1IconBase64,
                                   activitySectorIdentifier++
                               ),
                               SparseArray.CreateWithPooling(owner, executionOptions, null,
                                   "77",
                                   "Verhuur en lease van auto's, consumentenartikelen, machines en overige roerende goederen",
                                   "N",
                                   "Administratieve en ondersteunende diensten",
                                   activitySectorBulkLoadDate,
                                   89,
                                   null,
                                   activitySector1IconBase64,
                                   activitySectorIdentifier++
                               ),
                               SparseArray.CreateWithPooling(owner, executionOptions, null,
                                   "78",
                                   "Arbeidsbemiddeling, uitzendbureaus en personeelsbeheer",
                                   "N",
                                   "Administratieve en ondersteunende diensten",
                                   activitySectorBulkLoadDate,
                                   90,
                                   null,
                                   activitySector1IconBase64,
                                   activitySectorIdentifier++
                               ),
                               SparseArray.CreateWithPooling(owner, executionOptions, null,
                                   "79",
                                   "Reisbemiddeling, reisorganisatie, toeristische informatie en reserveringsbureaus",
                                   "N",
                                   "Administratieve en ondersteunende diensten",
                                   activitySectorBulkLoadDate,
                                   91,
                                   null,
                                   activitySector1IconBase64,
                                   activitySectorIdentifier++
                               ),
                               SparseArray.CreateWithPooling(owner, executionOptions, null,
                                   "80",
                                   "Beveiliging en opsporing",
                                   "N",
                                   "Administratieve en ondersteunende diensten",
                                   activitySectorBulkLoadDate,
                                   92,
                                   null,
                                   activitySector1IconBase64,
                                   activitySectorIdentifier++
                               ),
                               SparseArray.CreateWithPooling(owner, executionOptions, null,
                                   "81",
                                   "Facility management, reiniging en landschapsverzorging",
                                   "N",
                                   "Administratieve en ondersteunende diensten",
                                   activitySectorBulkLoadDate,
                                   93,
                                   null,
                                   activitySector1IconBase64,
                                   activitySectorIdentifier++
                               ),
                               SparseArray.CreateWithPooling(owner, executionOptions, null,
                                   "82",
                                   "Overige zakelijke dienstverlening",
                                   "N",
                                   "Administratieve en ondersteunende diensten",
                                   activitySectorBulkLoadDate,
                                   94,
                                   null,
                                   activitySector1IconBase64,
                                   activitySectorIdentifier++
                               ),
                               SparseArray.CreateWithPooling(owner, executionOptions, null,
                                   "84",
                                   "Openbaar bestuur, overheidsdiensten en verplichte sociale verzekeringen",
                                   "O",
                                   "Openbaar bestuur en defensie; verplichte sociale verzekeringen",
                                   activitySectorBulkLoadDate,
                                   95,
                                   null,
                                   activitySector1IconBase64,
                                   activitySectorIdentifier++
                               ),
                               SparseArray.CreateWithPooling(owner, executionOptions, null,
                                   "85",
                                   "Onderwijs",
                                   "P",
                                   "Onderwijs",
                                   activitySectorBulkLoadDate,
                                   96,
                                   null,
                                   activitySector1IconBase64,
                                   activitySectorIdentifier++
                               ),
                               SparseArray.CreateWithPooling(owner, executionOptions, null,
                                   "86",
                                   "Gezondheidszorg",
                                   "Q",
                                   "Menselijke gezondheidszorg en maatschap-pelijke dienstverlening",
                                   activitySectorBulkLoadDate,
                                   97,
                                   null,
                                   activitySector1IconBase64,
                                   activitySectorIdentifier++
                               ),
                               SparseArray.CreateWithPooling(owner, executionOptions, null,
                                   "87",
                                   "Verpleging, verzorging en begeleiding met overnachting",
                                   "Q",
                                   "Menselijke gezondheidszorg en maatschap-pelijke dienstverlening",
                                   activitySectorBulkLoadDate,
                                   98,
                                   null,
                                   activitySector1IconBase64,
                                   activitySectorIdentifier++
                               ),
                               SparseArray.CreateWithPooling(owner, executionOptions, null,
                                   "88",
                                   "Maatschappelijke dienstverlening zonder overnachting",
                                   "Q",
                                   "Menselijke gezondheidszorg en maatschap-pelijke dienstverlening",
                                   activitySectorBulkLoadDate,
                                   99,
                                   null,
                                   activitySector1IconBase64,
                                   activitySectorIdentifier++
                               ),
                               SparseArray.CreateWithPooling(owner, executionOptions, null,
                                   "90",
                                   "Kunst",
                                   "R",
                                   "Kunst, amusement en recreatie",
                                   activitySectorBulkLoadDate,
                                   100,
                                   null,
                                   activitySector1IconBase64,
                                   activitySectorIdentifier++
                               ),
                               SparseArray.CreateWithPooling(owner, executionOptions, null,
                                   "91",
                                   "Culturele uitleencentra, openbare archieven, musea, dieren- en plantentuinen, natuurbehoud",
                                   "R",
                                   "Kunst, amusement en recreatie",
                                   activitySectorBulkLoadDate,
                                   101,
                                   null,
                                   activitySector1IconBase64,
                                   activitySectorIdentifier++
                               ),
                               SparseArray.CreateWithPooling(owner, executionOptions, null,
                                   "92",
                                   "Loterijen en kansspelen",
                                   "R",
                                   "Kunst, amusement en recreatie",
                                   activitySectorBulkLoadDate,
                                   102,
                                   null,
                                   activitySector1IconBase64,
                                   activitySectorIdentifier++
                               ),
                               SparseArray.CreateWithPooling(owner, executionOptions, null,
                                   "93",
                                   "Sport en recreatie",
                                   "R",
                                   "Kunst, amusement en recreatie",
                                   activitySectorBulkLoadDate,
                                   103,
                                   null,
                                   activitySector1IconBase64,
                                   activitySectorIdentifier++
                               ),
                               SparseArray.CreateWithPooling(owner, executionOptions, null,
                                   "94",
                                   "Levensbeschouwelijke en politieke organisaties, belangen- en ideële organisaties, hobbyclubs",
                                   "S",
                                   "Overige diensten",
                                   activitySectorBulkLoadDate,
                                   104,
                                   null,
                                   activitySector1IconBase64,
                                   activitySectorIdentifier++
                               ),
                               SparseArray.CreateWithPooling(owner, executionOptions, null,
                                   "95",
                                   "Reparatie van computers en consumentenartikelen",
                                   "S",
                                   "Overige diensten",
                                   activitySectorBulkLoadDate,
                                   105,
                                   null,
                                   activitySector1IconBase64,
                                   activitySectorIdentifier++
                               ),
                               SparseArray.CreateWithPooling(owner, executionOptions, null,
                                   "96",
                                   "Wellness en overige dienstverlening; uitvaartbranche",
                                   "S",
                                   "Overige diensten",
                                   activitySectorBulkLoadDate,
                                   106,
                                   null,
                                   activitySector1IconBase64,
                                   activitySectorIdentifier++
                               ),
                               SparseArray.CreateWithPooling(owner, executionOptions, null,
                                   "97",
                                   "Huishoudens als werkgever van huishoudelijk personeel",
                                   "T",
                                   "Huishoudens als werkgever; niet-gediffe-rentieerde productie van goederen en diensten door  huishou",
                                   activitySectorBulkLoadDate,
                                   107,
                                   null,
                                   activitySector1IconBase64,
                                   activitySectorIdentifier++
                               ),
                               SparseArray.CreateWithPooling(owner, executionOptions, null,
                                   "98",
                                   "Niet-gespecificeerde productie van goederen en diensten door particuliere huishoudens voor eigen gebruik",
                                   "T",
                                   "Huishoudens als werkgever; niet-gediffe-rentieerde productie van goederen en diensten door  huishou",
                                   activitySectorBulkLoadDate,
                                   108,
                                   null,
                                   activitySector1IconBase64,
                                   activitySectorIdentifier++
                               ),
                               SparseArray.CreateWithPooling(owner, executionOptions, null,
                                   "99",
                                   "Extraterritoriale organisaties en lichamen",
                                   "U",
                                   "Extraterritoriale organisaties en lichamen",
                                   activitySectorBulkLoadDate,
                                   109,
                                   null,
                                   activitySector1IconBase64,
                                   activitySectorIdentifier++
                               )
                           };

                    // Success is set even though this branch chooses no columns. If the table has
                    // no column definitions, the tail returns Incapable and this status is
                    // discarded.
                    actionResultStatus = ActionResultStatus.Successful;

                    break;
                }
                // This is a separate one-row table with code D, running number 1 and identifier 1,
                // a null decimal and null icon, and its own fixed UTC timestamp. Its counter
                // restarts at 1, so its identifier is independent of the identifiers in
                // activitysectors.
                case "activitysectors_dml":
                {
                    // This is a local counter, so every fetch starts again at identifier 1. The
                    // value left after the single post-increment is not used.
                    long identifier = 1;
                    // This replaces the empty bag created at the declaration. The target-typed
                    // new() builds a ConcurrentBag holding the single initializer element.
                    data =
                    new()
                    {
                        SparseArray.CreateWithPooling(owner, executionOptions, null,
                            "D",
                            "Dummy",
                            null,
                            null,
                            new DateTime(2010, 6, 8, 14, 57, 19, DateTimeKind.Utc),
                            1,
                            null,
                            null,
                            identifier++
                        )
                    };

                    // As with activitysectors, the tail matches this row's nine values by position
                    // against this table's own column definitions.
                    actionResultStatus = ActionResultStatus.Successful;

                    break;
                }

                // This is a single row of two values: an integer key and a one-letter text.
                case "identifiertest":
                {
                    // The integer 1 and the text A fill the first two columns in order. This
                    // branch supplies no columns, so their names and types come from the table
                    // definition.
                    data =
                    new()
                    {
                        SparseArray.CreateWithPooling(owner, executionOptions, null,
                            1, "A"
                        ),
                    };

                    actionResultStatus = ActionResultStatus.Successful;

                    break;
                }

                // The name contains a double quote, a space, a dollar sign and a hash, and it is
                // matched after lowercasing. It returns zero rows with Success. Its columns come
                // from the table definition, and the result is NotFound if there is none.
                case "empty with\"space$#":
                {
                    // The empty collection expression creates a new empty ConcurrentBag. A result
                    // set is still built in the tail, so fetchCountInt becomes 0 rather than -1
                    // and the audit still runs.
                    data = [];

                    actionResultStatus = ActionResultStatus.Successful;

                    break;
                }

                // Each row's checksum and byte columns come from the same named resource, so a
                // test can recompute the hash from the returned bytes and compare it.
                case "documents":
                {
                    var pdf01 = TestResourceHelper.GetResourceBytes("mypdf-01.pdf");
                    var pdf02 = TestResourceHelper.GetResourceBytes("mypdf-02.pdf");
                    var pdf03 = TestResourceHelper.GetResourceBytes("mypdf-03.pdf");

                    // These are declared without values and assigned inside the lock. Each is
                    // assigned on the only path through the lock, so the compiler's
                    // definite-assignment check allows their use in the rows below.
                    string md5SumPdf01, md5SumPdf02, md5SumPdf03;

                    // _md5Crypto is one field instance shared by every call on this provider, and
                    // a hash algorithm instance holds state while ComputeHash runs, so concurrent
                    // fetches must not use it at the same time. Each resource is read again inside
                    // the lock, so each hash comes from a second read of the same resource rather
                    // than from the pdf01 to pdf03 arrays above.
                    lock (_md5Crypto)
                    {
                        // BitConverter.ToString writes upper-case hex pairs joined by dashes, and
                        // removing the dashes leaves 32 upper-case characters for the 16-byte MD5.
                        // For example, bytes 0x0A, 0xFF become "0A-FF" and then "0AFF". A
                        // comparison against lower-case hex must ignore case.
                        md5SumPdf01 =
                            BitConverter
                               .ToString(_md5Crypto.ComputeHash(TestResourceHelper.GetResourceBytes("mypdf-01.pdf")))
                               .Replace("-", string.Empty);

                        md5SumPdf02 =
                            BitConverter
                               .ToString(_md5Crypto.ComputeHash(TestResourceHelper.GetResourceBytes("mypdf-02.pdf")))
                               .Replace("-", string.Empty);

                        md5SumPdf03 =
                            BitConverter
                               .ToString(_md5Crypto.ComputeHash(TestResourceHelper.GetResourceBytes("mypdf-03.pdf")))
                               .Replace("-", string.Empty);
                    }

                    // Each row holds key, PDF bytes, upper-case MD5 of those bytes, and a file
                    // name. The file names differ from the resource names they were read from. The
                    // keys are the same ones used by the DeleteFilesBase rows, so both tables
                    // describe the same three documents.
                    data =
                    [
                        SparseArray.CreateWithPooling(owner, executionOptions, null,
                            "nl-12-34",
                            pdf01,
                            md5SumPdf01,
                            "mypdf1.pdf"
                        ),
                        SparseArray.CreateWithPooling(owner, executionOptions, null,
                            "be-12-35",
                            pdf02,
                            md5SumPdf02,
                            "mypdf2.pdf"
                        ),
                        SparseArray.CreateWithPooling(owner, executionOptions, null,
                            "fr-12-35",
                            pdf03,
                            md5SumPdf03,
                            "mypdf3.pdf"
                        ),
                    ];

                    actionResultStatus = ActionResultStatus.Successful;

                    break;
                }
                // This is a constant case label. C# rejects duplicate case labels at compile time,
                // so its value must differ from every literal label and every other constant label
                // in this switch.
                case DeleteFilesBase:
                {
                    // Each doubled backslash in these regular string literals is one backslash
                    // character. A sequence such as relatie\\nl therefore stays a backslash
                    // followed by n and does not become a newline escape.
                    var path1 = "relatie\\nl\\123\\offertenummer\\mypdf1.pdf";
                    var path2 = "relatie\\nl\\123\\offertenummer\\mypdf2.pdf";
                    var path3 = "relatie\\mypdf2.pdf";
                    var path4 = "relatie\\nl\\123\\offertenummer\\mypdf3.pdf";
                    // path5 has the same file name as path4 but sits two folders deeper, so the
                    // two fr-12-35 rows differ only in their directory.
                    var path5 = "relatie\\backup\\2016\\nl\\123\\offertenummer\\mypdf3.pdf";

                    // Backslashes are literal separators and ROOT is plain text, not a looked-up
                    // directory. For example, fileName1 is
                    // ROOT\relatie\nl\123\offertenummer\mypdf1.pdf.
                    var fileName1 = $"ROOT\\{path1}";
                    var fileName2 = $"ROOT\\{path2}";
                    var fileName3 = $"ROOT\\{path3}";
                    var fileName4 = $"ROOT\\{path4}";
                    var fileName5 = $"ROOT\\{path5}";

                    // Keys repeat here: nl-12-34 has one path, while be-12-35 and fr-12-35 have
                    // two each. Anything acting per key therefore reaches two files for the last
                    // two keys. The paths sit at different depths: the third directly under
                    // relatie, the fifth under a backup folder.
                    data =
                    [
                        SparseArray.CreateWithPooling(owner, executionOptions, null,
                            "nl-12-34",
                            fileName1
                        ),

                        SparseArray.CreateWithPooling(owner, executionOptions, null,
                            "be-12-35",
                            fileName2
                        ),

                        SparseArray.CreateWithPooling(owner, executionOptions, null,
                            "be-12-35",
                            fileName3
                        ),

                        SparseArray.CreateWithPooling(owner, executionOptions, null,
                            "fr-12-35",
                            fileName4
                        ),

                        SparseArray.CreateWithPooling(owner, executionOptions, null,
                            "fr-12-35",
                            fileName5
                        )
                    ];

                    actionResultStatus = ActionResultStatus.Successful;

                    break;
                }
                // Like the other constant labels, this only matches when the lower-cased table
                // name equals the constant's text exactly.
                case TestAccount:
                {
                    // Echoes the "in" parameter back as the only value. A null parameter list
                    // skips the lookup and passes null to ConvertToString.
                    var login = DataUtility.ConvertToString(
                        owner,
                        executionOptions,
                        parameters?.GetValueOrDefault(owner, executionOptions, "in")
                    );

                    // No filter from queryObject is applied to rows in this method. Every query on
                    // this table therefore gets back this one row carrying the value it passed as
                    // "in".
                    data =
                    [
                        SparseArray.CreateWithPooling(owner, executionOptions, null,
                            login
                        )
                    ];

                    actionResultStatus = ActionResultStatus.Successful;

                    break;
                }

                case TestTable:
                {
                    data =
                    [
                        SparseArray.CreateWithPooling(owner, executionOptions, null,
                            // An integer and a five-byte array holding 0 to 4, created fresh on
                            // each call.
                            1, new byte[] { 0, 1, 2, 3, 4 }
                        )
                    ];

                    actionResultStatus = ActionResultStatus.Successful;

                    break;
                }

                case TestTablePivotArrayFilter:
                {
                    // The ids 1 to 5 and the texts a to e are unique per row, so a filtered result
                    // can be traced back to its source row by either value.
                    data =
                    [
                        SparseArray.CreateWithPooling(owner, executionOptions, null,
                            // The middle values are semicolon-separated group lists covering two
                            // groups, a trailing semicolon that leaves an empty last segment, a
                            // single group, null, and a group that occurs once. Split on ';',
                            // group1 appears in rows 1 and 2, group2 in rows 1 and 3, and group3
                            // only in row 5. Row 4 belongs to no group.
                            1, "group1;group2", "a"
                        ),

                        SparseArray.CreateWithPooling(owner, executionOptions, null,
                            2, "group1;", "b"
                        ),

                        SparseArray.CreateWithPooling(owner, executionOptions, null,
                            3, "group2", "c"
                        ),

                        SparseArray.CreateWithPooling(owner, executionOptions, null,
                            4, null, "d"
                        ),

                        SparseArray.CreateWithPooling(owner, executionOptions, null,
                            5, "group3", "e"
                        )
                    ];

                    actionResultStatus = ActionResultStatus.Successful;

                    break;
                }

                // Any name that matches no label lands here, including a null name. The override
                // lookup below uses the original-case tableName, not tableNameLower, so whether
                // case matters there depends on how the override dictionary compares its keys.
                default:
                {
                    // An override registered for the table wins over the base provider. A null or
                    // empty table name skips the lookup and goes straight to the base call.
                    // Comparing with true treats a missing override dictionary the same as a miss.
                    // A hit leaves fetchCountInt at -1, which the row count below overwrites.
                    if (!string.IsNullOrEmpty(tableName)
                        && FetchTableOverride?.TryGetValue(tableName, out resultSet) == true
                       )
                    {
                        // Do not use base call.

                        columns = resultSet.Fields;
                        // The rows are copied into a new bag, so the collection handed on is not
                        // the stored override's own list. The row objects themselves are shared
                        // with the override.
                        data    = new(resultSet.Data);

                        // An override is reported as Successful without any check of its contents.
                        // Its Fields become the column source that the tail narrows.
                        actionResultStatus = ActionResultStatus.Successful;

                        // This break leaves the switch before base.FetchInternal is called, so a
                        // table with an override never reaches the base provider.
                        break;
                    }

                    (actionResultStatus, var resultSet1, fetchCountInt) =
                        base.FetchInternal(
                            owner,
                            executionOptions,
                            sqlExecutionStep,
                            entityFields,
                            queryObject,
                            parameters,
                            fetchSingle,
                            fetchCountFirst,
                            pagingSteps,
                            fetchCount
                        );

                    // This is kept so that, if a later step throws, the finally can still measure
                    // the bytes of what the base call returned.
                    resultSet = resultSet1;

                    // On a failing status or a null result set, columns stays null and data stays
                    // the empty bag from its declaration. The code below then builds an empty
                    // result from the table's column definitions and returns it with the base
                    // call's failing status. If those definitions are missing as well, the result
                    // becomes NotFound.
                    if (actionResultStatus.IsSuccessState() && resultSet != null)
                    {
                        // On success, the base provider's own field list becomes the column
                        // source, so GetObjectColumns is not consulted for this table.
                        columns = resultSet.Fields;
                        // Copying the rows into a bag lets the tail's single ToList handle fixed,
                        // override and base rows in the same way.
                        data    = new ConcurrentBag<ISparseArray>(resultSet.Data);
                    }

                    // Whether the base call succeeded or failed, fetchCountInt now holds the count
                    // it reported. That value stays there until the tail replaces it with the
                    // number of rows actually returned.
                    break;
                }
            }

            // Only the field definitions are narrowed to the selected columns. Row values built
            // above, or copied from an override or the base call, pass through unchanged with
            // every value they hold. The pattern is true for a null query object, a null
            // SelectFields or an empty list, and in all three cases null is passed on instead of
            // names.
            var columnNames = queryObject?.SelectFields is not { Count: not 0 }
                ? null
                : queryObject.SelectFields.Select(x => x.Name).ToArray();

            // The fixed tables never set columns, so their shape always comes from the table
            // definitions. Their row values must match those definitions in number and order.
            if (columns == null && !string.IsNullOrEmpty(tableName))
            {
                // The definitions are looked up by the original-case table name, while the switch
                // matched the lower-cased one.
                columns = GetObjectColumns(
                    owner,
                    executionOptions,
                    sqlExecutionStep,
                    tableName
                );
            }

            // This is reached when no branch supplied columns and the table name is null, empty or
            // has no column definitions. It returns NotFound with count -1 and no result set, and
            // it skips the audit below. The finally still runs and registers the read as
            // successful, because no exception message was set, with -1 as the row count. When the
            // base call failed and no definitions are found, this NotFound replaces the base
            // call's own failing status.
            if (columns == null)
            {
                // The status is Incapable whatever the switch set. The finally still reads the
                // local state. After a base call that failed with a non-null set, resultSet holds
                // that set, so its bytes are counted, and fetchCountInt holds the base call's
                // count, even though the caller receives -1 and no result set.
                return (
                    ActionResultStatus.Incapable,
                    null,
                    -1
                );
            }

            // When the query selected nothing, the call receives a null name list. For example, a
            // query selecting code and description passes a two-element array holding those two
            // names.
            var columnDefinitions = columns.GetDatabaseColumnDefinitionByColumnNames(
                owner,
                executionOptions,
                columnNames,
                false
            );

            // This new set replaces any override or base result set. That set's field list was
            // only used as the source for columns.
            resultSet = new ResultSet(owner, executionOptions, Manager);

            // The narrowed definitions are wrapped in a new collection, so the returned Fields
            // object is not the collection the definitions came from.
            resultSet.Fields = new DatabaseColumnDefinitionCollection(
                owner,
                executionOptions,
                columnDefinitions
            );

            // ToList takes a snapshot in whatever order the bag enumerates.
            resultSet.Data = data.ToList();

            // The count is the number of rows actually returned. It replaces whatever count the
            // base call reported, so the base count is never passed back. pagingSteps, fetchCount
            // and the other fetch flags only reach the base call and have no effect on the fixed
            // tables.
            fetchCountInt = resultSet.Data.Count;

            // The audit runs only after a result set has been built. The NotFound return and any
            // exception skip it. It is recorded under the entity's full name with the action
            // "fetch", not under the table name.
            Manager.CompleteAudit(
                owner,
                executionOptions,
                resultSet,
                this,
                null,
                entityFields.FullQualifiedName,
                "fetch"
            );

            // The status is whatever the switch branch set. A failing base status therefore comes
            // back together with a built, possibly empty, result set and its real row count.
            return (
                actionResultStatus,
                resultSet,
                fetchCountInt
            );
        }
        catch (Exception ex)
        {
            // The lower-cased table name, which may be null, is attached to the exception so a
            // failure can be traced to the fixed table that raised it. The bare throw below keeps
            // the original stack trace.
            ex.Data.AddOrKeepUntyped(
                owner,
                executionOptions,
                "draritix-dummy-fetch-table-name",
                tableNameLower
            );

            // These are captured before rethrowing so the finally can record them. On every normal
            // path they stay null.
            exceptionMessage = ex.GetAllMessages(owner, executionOptions);
            // itgendmy026 is passed along when the code is read from the exception.
            exceptionCode    = ex.GetMessageCode(owner, executionOptions, "itgendmy026");

            // The finally runs after this rethrow and before the exception reaches the caller, so
            // the I/O record is written with the captured message and code.
            throw;
        }
        finally
        {
            // The cast truncates fractional milliseconds. The compute part is the elapsed time
            // times the multiplier, also truncated, and wait is the remainder, so the two always
            // add up to the elapsed value. For example, 250 ms with a multiplier of 0.4 gives 100
            // compute and 150 wait.
            var executionDurationElapsed =
                (long) (DateTime.UtcNow - fetchStart).TotalMilliseconds;

            long executionDurationCompute =
                (long)
                (executionDurationElapsed * BaseSystemHelper.DurationCpuMultiplierCpu);

            long executionDurationWait =
                executionDurationElapsed - executionDurationCompute;

            // This counts whatever resultSet holds when the method leaves. That is the newly built
            // set on a normal return, and the override or base set if an exception came after it
            // was assigned. It is 0 when resultSet is still null, for example on an exception
            // before any branch set it.
            long bytesRead =
                resultSet?.Data?.GetEstimateSizeBytesUncompressed(owner, executionOptions) ?? 0;

            // A fetch writes nothing, so written bytes are always 0.
            long bytesWritten = 0;

            // This is estimated from the table name string alone, not from the rows that were
            // read.
            long outBytes = SizeUtility.GetEstimateSizeBytes(owner, executionOptions, tableName);

            // The resource label is "memory-" plus the table name, which is just "memory-" when
            // the name is null. The success flag depends only on whether an exception message was
            // captured, so NotFound and failing base statuses are recorded as successful reads.
            // The row count is -1 whenever no result set was built.
            RegisterSessionIO(
                owner,
                executionOptions,
                sqlExecutionStep,
                "READ",
                fetchStart,
                executionDurationElapsed,
                executionDurationCompute,
                executionDurationWait,
                bytesWritten,
                string.IsNullOrEmpty(exceptionMessage),
                $"memory-{tableName}",
                exceptionMessage,
                exceptionCode,
                CurrentPartition,
                bytesRead,
                outBytes,
                1,
                fetchCountInt,
                fetchObjectDefinition,
                Manager.ConcurrentActions,
                null,
                parameters);
        }
    }
}
