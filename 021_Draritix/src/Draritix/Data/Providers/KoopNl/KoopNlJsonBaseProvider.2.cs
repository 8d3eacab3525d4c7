/*
 * Defines an abstract provider that exposes records from an SRU search service, which answers in
 * JSON, and from a per-date events feed, which answers in XML, as SQL table functions.
 * RegisterDataContainerMetadata registers the tables: an entry list, an enrichment table with one
 * row per itemUrl (only when HasEnrichmentData is true), and an events-by-date table. Their
 * columns are mapped to JSON or XML paths through the AddField* helpers, which also set the
 * server-side operators each column accepts. At query time GetServerSideFilters builds one request
 * URL per table, adding a CQL query that GetCqlQuery restricts to SruProductArea.
 * ReadDataFromJsonToken or ReadDataFromXmlDocument then turn each response into rows and, for the
 * SRU tables, return the next page's URL; GetViews adds an Events view on first use, under a lock.
 */
namespace Draritix.Data.Providers.KoopNl
{
    using Draritix.Basics;
    using Draritix.Data.Providers.OData;
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Text;
    using System.Xml;

    /// <summary>
    /// Specializes the OData provider as provider for Koop.nl Search/Retrieve via URL access.
    /// </summary>
    public abstract class KoopNlJsonBaseProvider
       : KoopNlBaseProvider
    {
        private const string SEED_CATALOG = "Seed";
        /// <summary>
        /// Schema under which GetViews registers the Events view. It is kept apart from
        /// DEFAULT_SCHEMA_NAME, where all three table functions are registered, so the view and the
        /// table it reads from do not share a schema.
        /// </summary>
        private const string VIEWS_SCHEMA = "Views";

        /// <summary>
        /// Table name of the events table function. Registration, the branch choice in
        /// GetServerSideFilters and the paging decision in ReadDataFromJsonToken all compare
        /// objectDefinition.TableName against this one constant, so those code paths always agree
        /// on which table is the events table.
        /// </summary>
        private const string KOOP_EVENTS_BY_DATE_TABLE_NAME = "EventsByDate";

        /// <summary>
        /// Separator for cols which are represented in a single cell, like in a Comma Separated Values file.
        /// </summary>
        private const string GROUP_COLS_SEPARATOR = "\r\n";

        /// <summary>
        /// Lock object for the double-checked initialization in GetViews. Only the slow path, taken
        /// while the views field is still null, acquires it; once the list is published, callers
        /// read the field without locking.
        /// </summary>
        private readonly Object viewsDoubleCheckedLocker = new Object();

        /// <summary>
        /// Views handled by this package/provider.
        /// </summary>
        private PredefinedQueryDefinitions views;

        /// <summary>
        /// Endpoint that CheckUrls installs as ApiBaseUrl. Every SRU request built in
        /// GetServerSideFilters, and the explain request in AddSruEntriesFieldsAutomated, starts
        /// from ApiBaseUrl, so this constant sets the host for all JSON traffic of the provider.
        /// </summary>
        private const string SRU_BASE_URL = "https://repository.overheid.nl/sru";

        /// <summary>
        /// Query parameter that requests JSON from the SRU service. GetServerSideFilters and
        /// AddSruEntriesFieldsAutomated both set it to application/json, and the SRU responses are
        /// then read as JSON tokens by ReadDataFromJsonToken and by Newtonsoft deserialization.
        /// </summary>
        private const string SRU_PARAMETER_HTTP_ACCEPT = "httpAccept";
        /// <summary>
        /// Page-size parameter of the first SRU request. Its value comes from
        /// GetCalculatedPageSize; later page URLs are derived from the current URL, so they carry
        /// the same value.
        /// </summary>
        private const string SRU_PARAMETER_MAXIMUM_RECORDS = "maximumRecords";
        private const string SRU_PARAMETER_MAXIMUM_TERMS = "maximumTerms";
        /// <summary>
        /// Carries the CQL expression returned by GetCqlQuery. The parameter is left out of the URL
        /// when that expression is null or empty, so the service then receives no query.
        /// </summary>
        private const string SRU_PARAMETER_QUERY = "query";
        private const string SRU_PARAMETER_RECORD_SCHEMA = "recordSchema";
        private const string SRU_PARAMETER_RESPONSE_POSITION = "responsePosition";
        private const string SRU_PARAMETER_SCAN_CLAUSE = "scanClause";
        /// <summary>
        /// Paging parameter. ReadDataFromJsonToken adds it to the current URL, with the
        /// nextRecordPosition reported by the service as its value, to form the follow-up request.
        /// </summary>
        private const string SRU_PARAMETER_START_RECORD = "startRecord";

        /// <summary>
        /// Passes its arguments unchanged to KoopNlBaseProvider. Table definitions are not created
        /// here; they are added when RegisterDataContainerMetadata runs.
        /// </summary>
        public KoopNlJsonBaseProvider(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep)
            : base(owner, executionOptions, sqlExecutionStep)
        {
        }

        /// <summary>
        /// Value of the c.product-area index that GetCqlQuery puts in front of every SRU query of a
        /// derived provider. A null or empty value leaves the CQL built by the base class
        /// unchanged, so no product-area restriction is applied.
        /// </summary>
        protected abstract string SruProductArea { get; }

        /// <summary>
        /// Registers this provider's tables after the base class has registered its own. Three
        /// blocks follow: the entry list, the enrichment table (only when HasEnrichmentData is
        /// true), and the events-by-date table. The first two share the free-text parameter list
        /// and the whole AddSruEntriesFields column set; they differ in base path and in the
        /// prefixes applied to column names and source paths.
        /// </summary>
        protected override void RegisterDataContainerMetadata(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, IConnection connection, DataContainerMetadata dataContainerMetadata)
        {
            // Runs first, so the base metadata is in dataContainerMetadata before the KOOP tables
            // are added to the same container.
            base.RegisterDataContainerMetadata(owner, executionOptions, sqlExecutionStep, connection, dataContainerMetadata);

            var catalog = MainCatalog;
            // Builds one optional string parameter, textAndIndexes, with no default value. Its
            // source is CQL_OPERATOR_CONTAINS_TEXT rather than a URL placeholder. The same list
            // instance is passed to both SRU table functions, so a change to this parameter
            // affects the entry table and the enrichment table alike.
            var searchTextTableFunctionParameterList =
                new TableFunctionParameterList(capacity: 1)
                {
                    new TableFunctionParameter(
                        owner,
                        executionOptions,
                        "textAndIndexes",
                        "string",
                        null,
                        isPresenceRequired: false,
                        defaultValue: null,
                        "Search across all text fields.",
                        format: null,
                        source: CQL_OPERATOR_CONTAINS_TEXT)
                };

            {
                var schemaName = DEFAULT_SCHEMA_NAME;
                var tableName = KOOP_ENTRIES_TABLE_NAME;

                // Registers the entry table as a table function served from ApiBaseUrl. The base
                // path selects the recordData.gzd object of each SRU record, so one row is
                // produced per record, and every column is read relative to that object. Field
                // selection is not allowed and no primary key is set. The record[*] step in the
                // path is the part that ReadDataFromJsonToken rewrites when no row is found.
                var od =
                  AddODataEntity(
                    owner,
                    executionOptions,
                    sqlExecutionStep,
                    dataContainerMetadata,
                    catalogName: catalog,
                    schemaName: schemaName,
                    tableName: tableName,
                    tableType: "tablefunction",
                    labelPlural: "{res:fenladex_koopnl_entries}",
                    serviceUrl: ApiBaseUrl,
                    metadataUrl: null,
                    serverSideFields: null,
                    isPartitionSpecific: false,
                    primaryKeyField: null,
                    fieldSelectionMethod: ODataFieldSelectionMethod.NotAllowed,
                    defaultFilters: null,
                    staticAverageAccessLatencyMs: null,
                    staticAverageFullScanRowsPerMinute: null,
                    staticAveragePointQueryRowsPerMinute: null,
                    staticAverageWriteRowsPerMinute: null,
                    basePath: "searchRetrieveResponse.records.record[*].recordData.gzd",
                    tableFunctionParameters: searchTextTableFunctionParameterList);

                // Adds the full SRU column set with a null name prefix and a null path prefix. In
                // C#, null + "Type" gives "Type", so the columns are named Type, TypeScheme, Title
                // and so on, and their paths start at originalData or enrichedData directly under
                // the gzd row object.
                AddSruEntriesFields(
                    owner,
                    executionOptions,
                    sqlExecutionStep,
                    od,
                    columnNamePrefix: null,
                    sourcePathPrefix: null);
            }

            // Create based on enrichment data, if available.
            if (HasEnrichmentData)
            {
                // Registers the enrichment table. Its rows are the itemUrl entries under
                // enrichedData, so a record with three itemUrl entries yields three rows, and each
                // row repeats that record's columns, which are added further below. It uses the
                // same free-text parameter and ApiBaseUrl as the entry table, and
                // GetServerSideFilters sends both tables through the same SRU branch.
                var od =
                   AddODataEntity(
                     owner,
                     executionOptions,
                     sqlExecutionStep,
                     dataContainerMetadata,
                     catalogName: MainCatalog,
                     schemaName: DEFAULT_SCHEMA_NAME,
                     tableName: KOOP_ENTRY_ENRICHMENTS_TABLE_NAME,
                     tableType: "tablefunction",
                     labelPlural: "{res:fenladex_koopnl_entry_enrichments}",
                     serviceUrl: ApiBaseUrl,
                     metadataUrl: null,
                     serverSideFields: null,
                     isPartitionSpecific: false,
                     primaryKeyField: null,
                     fieldSelectionMethod: ODataFieldSelectionMethod.NotAllowed,
                     defaultFilters: null,
                     staticAverageAccessLatencyMs: null,
                     staticAverageFullScanRowsPerMinute: null,
                     staticAveragePointQueryRowsPerMinute: null,
                     staticAverageWriteRowsPerMinute: null,
                     basePath: "searchRetrieveResponse.records.record[*].recordData.gzd.enrichedData.itemUrl[*]",
                     tableFunctionParameters: searchTextTableFunctionParameterList);

                // Manifestation is read from the itemUrl entry that forms the row and may be
                // filtered server side. Every operator-specific flag is passed as null, so
                // AddField decides those operators.
                AddField(
                  owner,
                  executionOptions,
                  sqlExecutionStep,
                  od,
                  fieldName: "Manifestation",
                  edmDataType: "string",
                  nullable: false,
                  labelSingular: "{res:fenladex_koopnl_manifestation}",
                  sourcePath: "manifestation",
                  canFilterServerSide: true,
                  sourceAdditionalInfo1: null,
                  canFilterServerSideContains: null,
                  canFilterServerSideEquals: null,
                  canFilterServerSideNotEquals: null,
                  canFilterServerSideLessThan: null,
                  canFilterServerSideGreaterThan: null,
                  canFilterServerSideAnyTerm: null,
                  canFilterServerSideAllTerms: null,
                  canFilterServerSideAdjacentTerms: null);

                // Url reads the '$' member of the current itemUrl entry through the relative path
                // ".$". Like Manifestation, it is non-nullable and may be filtered server side.
                AddField(
                  owner,
                  executionOptions,
                  sqlExecutionStep,
                  od,
                  fieldName: "Url",
                  edmDataType: "string",
                  nullable: false,
                  labelSingular: "{res:fenladex_koopnl_url}",
                  sourcePath: ".$",
                  canFilterServerSide: true,
                  sourceAdditionalInfo1: null,
                  canFilterServerSideContains: null,
                  canFilterServerSideEquals: null,
                  canFilterServerSideNotEquals: null,
                  canFilterServerSideLessThan: null,
                  canFilterServerSideGreaterThan: null,
                  canFilterServerSideAnyTerm: null,
                  canFilterServerSideAllTerms: null,
                  canFilterServerSideAdjacentTerms: null);

                // Registers every entry column a second time, with the name prefix Entry and two
                // ancestor steps in front of each path. This gives, for example, EntryType read
                // from ::ancestor.::ancestor.originalData.meta.owmskern.type. The ancestor steps
                // move each lookup from the itemUrl row node up the tree, so the record's metadata
                // appears on every enrichment row.
                AddSruEntriesFields(
                    owner,
                    executionOptions,
                    sqlExecutionStep,
                    od,
                    columnNamePrefix: "Entry",
                    sourcePathPrefix: "::ancestor.::ancestor.");
            }

            {
                var schemaName = DEFAULT_SCHEMA_NAME;
                var tableName = KOOP_EVENTS_BY_DATE_TABLE_NAME;
                // The date parameter is required and typed datetime. Its source name, "date",
                // matches the {date} placeholder in the service URL, which GetServerSideFilters
                // replaces with the value formatted by ToSruDateString. If the parameter is
                // missing, null or an empty string, GetServerSideFilters throws a
                // ValidationException.
                var tableFunctionParameterList =
                    new TableFunctionParameterList(capacity: 1)
                    {
                        new TableFunctionParameter(
                            owner,
                            executionOptions,
                            "date",
                            "datetime",
                            null,
                            isPresenceRequired: true,
                            defaultValue: null,
                            "Date for which events are requested.",
                            format: null,
                        source: "date")
                };

                // Events come from an XML feed addressed by date, not from the SRU endpoint.
                // serviceReturnsXml is therefore set, and responses are handled by
                // ReadDataFromXmlDocument. The base path /events/event selects one XML node per
                // event, and each column below reads an attribute of that node.
                var od =
                    AddODataEntity(
                        owner,
                        executionOptions,
                        sqlExecutionStep,
                        dataContainerMetadata,
                        catalogName: catalog,
                        schemaName: schemaName,
                        tableName: tableName,
                        tableType: "tablefunction",
                        labelPlural: "{res:fenladex_koopnl_events_by_date}",
                        serviceUrl: "https://repository.officiele-overheidspublicaties.nl/officielepublicaties/_events/{date}.xml",
                        metadataUrl: null,
                        serverSideFields: null,
                        isPartitionSpecific: false,
                        primaryKeyField: null,
                        fieldSelectionMethod: ODataFieldSelectionMethod.NotAllowed,
                        defaultFilters: null,
                        staticAverageAccessLatencyMs: null,
                        staticAverageFullScanRowsPerMinute: null,
                        staticAveragePointQueryRowsPerMinute: null,
                        staticAverageWriteRowsPerMinute: null,
                        basePath: "/events/event",
                        tableFunctionParameters: tableFunctionParameterList,
                        serviceReturnsXml: true);

                // The events columns have no label and no server-side filtering, because the feed
                // URL takes no input other than the date. ItemPath reads the itempath attribute of
                // each event node.
                AddField(
                  owner,
                  executionOptions,
                  sqlExecutionStep,
                  od,
                  fieldName: "ItemPath",
                  edmDataType: "string",
                  nullable: true,
                  labelSingular: null,
                  sourcePath: "@itempath",
                  canFilterServerSide: false,
                  sourceAdditionalInfo1: null,
                  canFilterServerSideContains: null,
                  canFilterServerSideEquals: null,
                  canFilterServerSideNotEquals: null,
                  canFilterServerSideLessThan: null,
                  canFilterServerSideGreaterThan: null,
                  canFilterServerSideAnyTerm: null,
                  canFilterServerSideAllTerms: null,
                  canFilterServerSideAdjacentTerms: null);

                // ItemName is the attribute that the Events view in GetViews appends to a fixed
                // site address to build its Url column.
                AddField(
                  owner,
                  executionOptions,
                  sqlExecutionStep,
                  od,
                  fieldName: "ItemName",
                  edmDataType: "string",
                  nullable: true,
                  labelSingular: null,
                  sourcePath: "@itemname",
                  canFilterServerSide: false,
                  sourceAdditionalInfo1: null,
                  canFilterServerSideContains: null,
                  canFilterServerSideEquals: null,
                  canFilterServerSideNotEquals: null,
                  canFilterServerSideLessThan: null,
                  canFilterServerSideGreaterThan: null,
                  canFilterServerSideAnyTerm: null,
                  canFilterServerSideAllTerms: null,
                  canFilterServerSideAdjacentTerms: null);

                // TimeCreated is typed datetimeoffset. ExtractRowFromXmlData reads the attribute
                // as text and applies the column's converter, when one is present, to produce the
                // stored value.
                AddField(
                  owner,
                  executionOptions,
                  sqlExecutionStep,
                  od,
                  fieldName: "TimeCreated",
                  edmDataType: "datetimeoffset",
                  nullable: true,
                  labelSingular: null,
                  sourcePath: "@time_created",
                  canFilterServerSide: false,
                  sourceAdditionalInfo1: null,
                  canFilterServerSideContains: null,
                  canFilterServerSideEquals: null,
                  canFilterServerSideNotEquals: null,
                  canFilterServerSideLessThan: null,
                  canFilterServerSideGreaterThan: null,
                  canFilterServerSideAnyTerm: null,
                  canFilterServerSideAllTerms: null,
                  canFilterServerSideAdjacentTerms: null);

                // Action is the last attribute column. Another events column needs only another
                // AddField with a single-step attribute or child path, because
                // ExtractRowFromXmlData rejects any column path that contains '/'.
                AddField(
                  owner,
                  executionOptions,
                  sqlExecutionStep,
                  od,
                  fieldName: "Action",
                  edmDataType: "string",
                  nullable: true,
                  labelSingular: null,
                  sourcePath: "@action",
                  canFilterServerSide: false,
                  sourceAdditionalInfo1: null,
                  canFilterServerSideContains: null,
                  canFilterServerSideEquals: null,
                  canFilterServerSideNotEquals: null,
                  canFilterServerSideLessThan: null,
                  canFilterServerSideGreaterThan: null,
                  canFilterServerSideAnyTerm: null,
                  canFilterServerSideAllTerms: null,
                  canFilterServerSideAdjacentTerms: null);
            }
        }

        /// <summary>
        /// Registers the common SRU metadata columns on one object definition. It is called once
        /// for the entry table, with no prefixes, and once for the enrichment table, with the
        /// prefix Entry and two ancestor steps. Each call passes the column name, EDM type, label
        /// resource, nullable true, a JSON path, scan/search/sort flags and a CQL index name, which
        /// becomes sourceAdditionalInfo1. The helper chosen (Regular, Scheme, Resource or
        /// OptionalLang) decides how many columns one metadata element becomes.
        /// </summary>
        private void AddSruEntriesFields(
            GlobalState owner,
            ExecutionOptions executionOptions,
            SqlExecutionStep sqlExecutionStep,
            ObjectDefinition od,
            string columnNamePrefix,
            string sourcePathPrefix)
        {
            // Scheme-typed element. AddFieldScheme creates TypeScheme from ...owmskern.type.scheme
            // and Type from ...owmskern.type.$; only the second column carries the dt.type index
            // name for server-side filtering. With the enrichment prefixes, the columns become
            // EntryTypeScheme and EntryType.
            AddFieldScheme(
                owner,
                executionOptions,
                sqlExecutionStep,
                od,
                columnNamePrefix + "Type",
                "string",
                "{res:fenladex_koopop_type}",
                true,
                sourcePathPrefix + "originalData.meta.owmskern.type",
                canScan: true,
                canSearch: true,
                canSort: true,
                "dt.type");

            // The path uses '*' where Type names owmskern, so the element is looked up under any
            // child of meta. Most of the w. indexes further down follow the same pattern.
            AddFieldScheme(
                owner,
                executionOptions,
                sqlExecutionStep,
                od,
                columnNamePrefix + "Audience",
                "string",
                "{res:fenladex_koopop_audience}",
                true,
                sourcePathPrefix + "originalData.meta.*.audience",
                canScan: true,
                canSearch: true,
                canSort: true,
                "dt.audience");

            // First datetime column. Every operator flag is spelled out: equals, not-equals,
            // contains, less-than and greater-than are on, while all, any, adjacent and within are
            // off. This block repeats unchanged for most datetime columns below, so range
            // predicates on dates can be passed to the server.
            AddFieldRegular(
                owner,
                executionOptions,
                sqlExecutionStep,
                od,
                columnNamePrefix + "Available",
                "datetime",
                "{res:fenladex_koopop_available}",
                true,
                sourcePathPrefix + "originalData.meta.owmsmantel.available",
                canScan: true,
                canSearch: true,
                canSort: true,
                filterName: "dt.available",
                supportsLessThan: true,
                supportsAdjacent: false,
                supportsEquals: true,
                supportsNotEquals: true,
                supportsGreaterThan: true,
                supportsContains: true,
                supportsAll: false,
                supportsAny: false,
                supportsWithin: false);

            // Plain string column that uses only the helper defaults: contains, equals,
            // not-equals, any, all and adjacent are on, and less-than, greater-than and within are
            // off. The value is read at the path as it is, without the scheme/'$' split that
            // AddFieldScheme performs.
            AddFieldRegular(
                owner,
                executionOptions,
                sqlExecutionStep,
                od,
                columnNamePrefix + "Language",
                "string",
                "{res:fenladex_koopop_language}",
                true,
                sourcePathPrefix + "originalData.meta.owmskern.language",
                canScan: true,
                canSearch: true,
                canSort: true,
                "dt.language");

            // Title goes through AddFieldOptionalLang, which adds Title and TitleLanguage over the
            // same path. The text comes from a '$' member or from the plain value, and the
            // language comes from a 'lang' member when the element is an object.
            AddFieldOptionalLang(
                owner,
                executionOptions,
                sqlExecutionStep,
                od,
                columnNamePrefix + "Title",
                "string",
                "{res:fenladex_koopop_title}",
                true,
                sourcePathPrefix + "originalData.meta.owmskern.title",
                canScan: true,
                canSearch: true,
                canSort: true,
                "dt.title");

            // Identifier is a regular string column. It is filterable through dt.identifier with
            // the default operator set and is read unsplit from owmskern.
            AddFieldRegular(
                owner,
                executionOptions,
                sqlExecutionStep,
                od,
                columnNamePrefix + "Identifier",
                "string",
                "{res:fenladex_koopop_identifier}",
                true,
                sourcePathPrefix + "originalData.meta.owmskern.identifier",
                canScan: true,
                canSearch: true,
                canSort: true,
                "dt.identifier");

            // Creator uses the scheme split and produces CreatorScheme and Creator. CreatorAlt,
            // added further down, exposes the same owmskern.creator element again without the
            // split.
            AddFieldScheme(
                owner,
                executionOptions,
                sqlExecutionStep,
                od,
                columnNamePrefix + "Creator",
                "string",
                "{res:fenladex_koopop_creator}",
                true,
                sourcePathPrefix + "originalData.meta.owmskern.creator",
                canScan: true,
                canSearch: true,
                canSort: true,
                "dt.creator");

            // Modified uses the same datetime operator block as Available, against the dt.modified
            // index, and reads its value from owmskern rather than owmsmantel.
            AddFieldRegular(
                owner,
                executionOptions,
                sqlExecutionStep,
                od,
                columnNamePrefix + "Modified",
                "datetime",
                "{res:fenladex_koopop_modified}",
                true,
                sourcePathPrefix + "originalData.meta.owmskern.modified",
                canScan: true,
                canSearch: true,
                canSort: true,
                filterName: "dt.modified",
                supportsLessThan: true,
                supportsAdjacent: false,
                supportsEquals: true,
                supportsNotEquals: true,
                supportsGreaterThan: true,
                supportsContains: true,
                supportsAll: false,
                supportsAny: false,
                supportsWithin: false);

            // Issued uses the datetime block with a '*' meta path, so the element is found under
            // whichever meta group holds it.
            AddFieldRegular(
                owner,
                executionOptions,
                sqlExecutionStep,
                od,
                columnNamePrefix + "Issued",
                "datetime",
                "{res:fenladex_koopop_issued}",
                true,
                sourcePathPrefix + "originalData.meta.*.issued",
                canScan: true,
                canSearch: true,
                canSort: true,
                filterName: "dt.issued",
                supportsLessThan: true,
                supportsAdjacent: false,
                supportsEquals: true,
                supportsNotEquals: true,
                supportsGreaterThan: true,
                supportsContains: true,
                supportsAll: false,
                supportsAny: false,
                supportsWithin: false);

            AddFieldRegular(
                owner,
                executionOptions,
                sqlExecutionStep,
                od,
                columnNamePrefix + "Created",
                "datetime",
                "{res:fenladex_koopop_created}",
                true,
                sourcePathPrefix + "originalData.meta.*.created",
                canScan: true,
                canSearch: true,
                canSort: true,
                filterName: "dt.created",
                supportsLessThan: true,
                supportsAdjacent: false,
                supportsEquals: true,
                supportsNotEquals: true,
                supportsGreaterThan: true,
                supportsContains: true,
                supportsAll: false,
                supportsAny: false,
                supportsWithin: false);

            // Date reads owmsmantel.date and filters through dt.date. The operator set is the same
            // as for the other datetime columns.
            AddFieldRegular(
                owner,
                executionOptions,
                sqlExecutionStep,
                od,
                columnNamePrefix + "Date",
                "datetime",
                "{res:fenladex_koopop_date}",
                true,
                sourcePathPrefix + "originalData.meta.owmsmantel.date",
                canScan: true,
                canSearch: true,
                canSort: true,
                filterName: "dt.date",
                supportsLessThan: true,
                supportsAdjacent: false,
                supportsEquals: true,
                supportsNotEquals: true,
                supportsGreaterThan: true,
                supportsContains: true,
                supportsAll: false,
                supportsAny: false,
                supportsWithin: false);

            // Spatial is split into SpatialScheme and Spatial. SpatialResourceIdentifier, added
            // later, reads the resourceIdentifier member of the same element as a display-only
            // column.
            AddFieldScheme(
                owner,
                executionOptions,
                sqlExecutionStep,
                od,
                columnNamePrefix + "Spatial",
                "string",
                "{res:fenladex_koopop_spatial}",
                true,
                sourcePathPrefix + "originalData.meta.owmskern.spatial",
                canScan: true,
                canSearch: true,
                canSort: true,
                "dt.spatial");

            // Temporal is registered as a string, not a datetime. Only the string defaults apply,
            // so no less-than or greater-than filter is sent to the server for it.
            AddFieldRegular(
                owner,
                executionOptions,
                sqlExecutionStep,
                od,
                columnNamePrefix + "Temporal",
                "string",
                "{res:fenladex_koopop_temporal}",
                true,
                sourcePathPrefix + "originalData.meta.*.temporal",
                canScan: true,
                canSearch: true,
                canSort: true,
                "dt.temporal");

            // Abstract is read from owmsmantel.abstract as a single unsplit string and filters
            // through dt.abstract with the default operators.
            AddFieldRegular(
                owner,
                executionOptions,
                sqlExecutionStep,
                od,
                columnNamePrefix + "Abstract",
                "string",
                "{res:fenladex_koopop_abstract}",
                true,
                sourcePathPrefix + "originalData.meta.owmsmantel.abstract",
                canScan: true,
                canSearch: true,
                canSort: true,
                "dt.abstract");

            AddFieldRegular(
                owner,
                executionOptions,
                sqlExecutionStep,
                od,
                columnNamePrefix + "Alternative",
                "string",
                "{res:fenladex_koopop_alternative}",
                true,
                sourcePathPrefix + "originalData.meta.*.alternative",
                canScan: true,
                canSearch: true,
                canSort: true,
                "dt.alternative");

            // Source is split into 20 slots. AddFieldRegular adds Source as a string that holds
            // every array element joined by CR LF (its label gets " (grouped)" appended), then
            // Source0 to Source19 reading ...source[0] to ...source[19]. For three sources a, b
            // and c, Source becomes "a\r\nb\r\nc", and Source0 to Source2 hold the three values.
            AddFieldRegular(
                owner,
                executionOptions,
                sqlExecutionStep,
                od,
                columnNamePrefix + "Source",
                "string",
                "{res:fenladex_koopop_source}",
                true,
                sourcePathPrefix + "originalData.meta.*.source",
                canScan: true,
                canSearch: true,
                canSort: true,
                "dt.source",
                numberOfColumnsToSplitValue: 20);

            // HasVersion goes through AddFieldResource, which adds HasVersionResourceIdentifier
            // from ...hasVersion.resourceIdentifier and HasVersion, typed int32, from
            // ...hasVersion.$. CoverHasVersion, added later, reads the same element again as a
            // plain string.
            AddFieldResource(
                owner,
                executionOptions,
                sqlExecutionStep,
                od,
                columnNamePrefix + "HasVersion",
                "int32",
                "{res:fenladex_koopop_hasversion}",
                true,
                sourcePathPrefix + "originalData.meta.owmsmantel.hasVersion",
                canScan: true,
                canSearch: true,
                canSort: true,
                "dt.hasVersion");

            // Subject uses the split form of AddFieldScheme with 10 slots. SubjectScheme and
            // Subject hold every element joined by CR LF, built by GetSchemedFieldSchemeGrouped
            // and GetSchemedFieldDollarGrouped. SubjectScheme0..9 and Subject0..9 then read
            // subject[i].scheme and subject[i].$, with labels numbered from #1 to #10.
            AddFieldScheme(
                owner,
                executionOptions,
                sqlExecutionStep,
                od,
                columnNamePrefix + "Subject",
                "string",
                "{res:fenladex_koopop_subject}",
                true,
                sourcePathPrefix + "originalData.meta.owmsmantel.subject",
                canScan: true,
                canSearch: true,
                canSort: true,
                "dt.subject",
                numberOfColumnsToSplitValue: 10);

            // IsFormatOf is typed boolean but keeps the string operator defaults, including
            // contains, any, all and adjacent.
            AddFieldRegular(
                owner,
                executionOptions,
                sqlExecutionStep,
                od,
                columnNamePrefix + "IsFormatOf",
                "boolean",
                "{res:fenladex_koopop_isformatof}",
                true,
                sourcePathPrefix + "originalData.meta.*.isFormatOf",
                canScan: true,
                canSearch: true,
                canSort: true,
                "dt.isFormatOf");

            AddFieldRegular(
                owner,
                executionOptions,
                sqlExecutionStep,
                od,
                columnNamePrefix + "Description",
                "string",
                "{res:fenladex_koopop_description}",
                true,
                sourcePathPrefix + "originalData.meta.*.description",
                canScan: true,
                canSearch: true,
                canSort: true,
                "dt.description");

            AddFieldRegular(
                owner,
                executionOptions,
                sqlExecutionStep,
                od,
                columnNamePrefix + "IsPartOf",
                "string",
                "{res:fenladex_koopop_ispartof}",
                true,
                sourcePathPrefix + "originalData.meta.*.isPartOf",
                canScan: true,
                canSearch: true,
                canSort: true,
                "dt.isPartOf");

            AddFieldRegular(
                owner,
                executionOptions,
                sqlExecutionStep,
                od,
                columnNamePrefix + "IsRequiredBy",
                "string",
                "{res:fenladex_koopop_isrequiredby}",
                true,
                sourcePathPrefix + "originalData.meta.*.isRequiredBy",
                canScan: true,
                canSearch: true,
                canSort: true,
                "dt.isRequiredBy");

            AddFieldRegular(
                owner,
                executionOptions,
                sqlExecutionStep,
                od,
                columnNamePrefix + "IsReplacedBy",
                "string",
                "{res:fenladex_koopop_isreplacedby}",
                true,
                sourcePathPrefix + "originalData.meta.*.isReplacedBy",
                canScan: true,
                canSearch: true,
                canSort: true,
                "dt.isReplacedBy");

            AddFieldRegular(
                owner,
                executionOptions,
                sqlExecutionStep,
                od,
                columnNamePrefix + "HasPart",
                "string",
                "{res:fenladex_koopop_haspart}",
                true,
                sourcePathPrefix + "originalData.meta.*.hasPart",
                canScan: true,
                canSearch: true,
                canSort: true,
                "dt.hasPart");

            AddFieldRegular(
                owner,
                executionOptions,
                sqlExecutionStep,
                od,
                columnNamePrefix + "Relation",
                "string",
                "{res:fenladex_koopop_relation}",
                true,
                sourcePathPrefix + "originalData.meta.*.relation",
                canScan: true,
                canSearch: true,
                canSort: true,
                "dt.relation");

            AddFieldRegular(
                owner,
                executionOptions,
                sqlExecutionStep,
                od,
                columnNamePrefix + "Requires",
                "string",
                "{res:fenladex_koopop_requires}",
                true,
                sourcePathPrefix + "originalData.meta.*.requires",
                canScan: true,
                canSearch: true,
                canSort: true,
                "dt.requires");

            AddFieldRegular(
                owner,
                executionOptions,
                sqlExecutionStep,
                od,
                columnNamePrefix + "Replaces",
                "string",
                "{res:fenladex_koopop_replaces}",
                true,
                sourcePathPrefix + "originalData.meta.*.replaces",
                canScan: true,
                canSearch: true,
                canSort: true,
                "dt.replaces");

            // Format can be searched but not scanned or sorted. With equals, not-equals, any, all
            // and adjacent switched off, contains is the only text operator left on.
            AddFieldRegular(
                owner,
                executionOptions,
                sqlExecutionStep,
                od,
                columnNamePrefix + "Format",
                "string",
                "{res:fenladex_koopop_format}",
                true,
                sourcePathPrefix + "originalData.meta.*.format",
                canScan: false,
                canSearch: true,
                canSort: false,
                "dt.format",
                supportsEquals: false,
                supportsNotEquals: false,
                supportsAny: false,
                supportsAll: false,
                supportsAdjacent: false);

            // Authority filters through the ot. index family rather than dt.
            // AuthorityResourceIdentifier, added later, exposes the resourceIdentifier member of
            // the same element with every filter flag off.
            AddFieldScheme(
                owner,
                executionOptions,
                sqlExecutionStep,
                od,
                columnNamePrefix + "Authority",
                "string",
                "{res:fenladex_koopop_authority}",
                true,
                sourcePathPrefix + "originalData.meta.owmskern.authority",
                canScan: true,
                canSearch: true,
                canSort: true,
                "ot.authority");

            // From here on, most indexes belong to the w. family and their paths use '*' for the
            // meta group. DocumentType is a regular string column with the default operators.
            AddFieldRegular(
                owner,
                executionOptions,
                sqlExecutionStep,
                od,
                columnNamePrefix + "DocumentType",
                "string",
                "{res:fenladex_koopop_documenttype}",
                true,
                sourcePathPrefix + "originalData.meta.*.documenttype",
                canScan: true,
                canSearch: true,
                canSort: true,
                "w.documenttype");

            AddFieldRegular(
                owner,
                executionOptions,
                sqlExecutionStep,
                od,
                columnNamePrefix + "DateNotification",
                "datetime",
                "{res:fenladex_koopop_datumnotificatie}",
                true,
                sourcePathPrefix + "originalData.meta.*.datumNotificatie",
                canScan: true,
                canSearch: true,
                canSort: true,
                filterName: "w.datumNotificatie",
                supportsLessThan: true,
                supportsAdjacent: false,
                supportsEquals: true,
                supportsNotEquals: true,
                supportsGreaterThan: true,
                supportsContains: true,
                supportsAll: false,
                supportsAny: false,
                supportsWithin: false);

            AddFieldRegular(
                owner,
                executionOptions,
                sqlExecutionStep,
                od,
                columnNamePrefix + "TitleNotification",
                "string",
                "{res:fenladex_koopop_titelnotificatie}",
                true,
                sourcePathPrefix + "originalData.meta.*.titelNotificatie",
                canScan: true,
                canSearch: true,
                canSort: true,
                "w.titelNotificatie");

            // OrganisationType reads tpmeta.organisatietype through the scheme split, so it adds
            // OrganisationTypeScheme next to OrganisationType.
            AddFieldScheme(
                owner,
                executionOptions,
                sqlExecutionStep,
                od,
                columnNamePrefix + "OrganisationType",
                "string",
                "{res:fenladex_koopop_organisatietype}",
                true,
                sourcePathPrefix + "originalData.meta.tpmeta.organisatietype",
                canScan: true,
                canSearch: true,
                canSort: true,
                "w.organisatietype");

            // PublicationName reads the named tpmeta group rather than '*', so only that group is
            // looked at for this element.
            AddFieldRegular(
                owner,
                executionOptions,
                sqlExecutionStep,
                od,
                columnNamePrefix + "PublicationName",
                "string",
                "{res:fenladex_koopop_publicatienaam}",
                true,
                sourcePathPrefix + "originalData.meta.tpmeta.publicatienaam",
                canScan: true,
                canSearch: true,
                canSort: true,
                "w.publicatienaam");

            // Annual is typed int32 but registered with the string operator defaults, so less-than
            // and greater-than stay off even though the values are numbers.
            AddFieldRegular(
                owner,
                executionOptions,
                sqlExecutionStep,
                od,
                columnNamePrefix + "Annual",
                "int32",
                "{res:fenladex_koopop_jaargang}",
                true,
                sourcePathPrefix + "originalData.meta.tpmeta.jaargang",
                canScan: true,
                canSearch: true,
                canSort: true,
                "w.jaargang");

            AddFieldRegular(
                owner,
                executionOptions,
                sqlExecutionStep,
                od,
                columnNamePrefix + "PublicationNumber",
                "string",
                "{res:fenladex_koopop_publicatienummer}",
                true,
                sourcePathPrefix + "originalData.meta.tpmeta.publicatienummer",
                canScan: true,
                canSearch: true,
                canSort: true,
                "w.publicatienummer");

            // FileNumber is a regular string column over meta.*.dossiernummer and filters through
            // w.dossiernummer.
            AddFieldRegular(
                owner,
                executionOptions,
                sqlExecutionStep,
                od,
                columnNamePrefix + "FileNumber",
                "string",
                "{res:fenladex_koopop_dossiernummer}",
                true,
                sourcePathPrefix + "originalData.meta.*.dossiernummer",
                canScan: true,
                canSearch: true,
                canSort: true,
                "w.dossiernummer");

            AddFieldRegular(
                owner,
                executionOptions,
                sqlExecutionStep,
                od,
                columnNamePrefix + "ProvisionalApplicationDate",
                "datetime",
                "{res:fenladex_koopop_voorlopigetoepassingsdatum}",
                true,
                sourcePathPrefix + "originalData.meta.*.voorlopigeToepassingsdatum",
                canScan: true,
                canSearch: true,
                canSort: true,
                filterName: "w.voorlopigeToepassingsdatum",
                supportsLessThan: true,
                supportsAdjacent: false,
                supportsEquals: true,
                supportsNotEquals: true,
                supportsGreaterThan: true,
                supportsContains: true,
                supportsAll: false,
                supportsAny: false,
                supportsWithin: false);

            AddFieldRegular(
                owner,
                executionOptions,
                sqlExecutionStep,
                od,
                columnNamePrefix + "EffectiveDate",
                "datetime",
                "{res:fenladex_koopop_inwerkingtredingsdatum}",
                true,
                sourcePathPrefix + "originalData.meta.*.inwerkingtredingsdatum",
                canScan: true,
                canSearch: true,
                canSort: true,
                filterName: "w.inwerkingtredingsdatum",
                supportsLessThan: true,
                supportsAdjacent: false,
                supportsEquals: true,
                supportsNotEquals: true,
                supportsGreaterThan: true,
                supportsContains: true,
                supportsAll: false,
                supportsAny: false,
                supportsWithin: false);

            AddFieldRegular(
                owner,
                executionOptions,
                sqlExecutionStep,
                od,
                columnNamePrefix + "IneffectiveDate",
                "datetime",
                "{res:fenladex_koopop_uitwerkingtredingsdatum}",
                true,
                sourcePathPrefix + "originalData.meta.*.uitwerkingtredingsdatum",
                canScan: true,
                canSearch: true,
                canSort: true,
                filterName: "w.uitwerkingtredingsdatum",
                supportsLessThan: true,
                supportsAdjacent: false,
                supportsEquals: true,
                supportsNotEquals: true,
                supportsGreaterThan: true,
                supportsContains: true,
                supportsAll: false,
                supportsAny: false,
                supportsWithin: false);

            AddFieldRegular(
                owner,
                executionOptions,
                sqlExecutionStep,
                od,
                columnNamePrefix + "RetroactiveDate",
                "datetime",
                "{res:fenladex_koopop_terugwerkendekrachtdatum}",
                true,
                sourcePathPrefix + "originalData.meta.*.terugwerkendekrachtdatum",
                canScan: true,
                canSearch: true,
                canSort: true,
                filterName: "w.terugwerkendekrachtdatum",
                supportsLessThan: true,
                supportsAdjacent: false,
                supportsEquals: true,
                supportsNotEquals: true,
                supportsGreaterThan: true,
                supportsContains: true,
                supportsAll: false,
                supportsAny: false,
                supportsWithin: false);

            AddFieldRegular(
                owner,
                executionOptions,
                sqlExecutionStep,
                od,
                columnNamePrefix + "Announcement",
                "string",
                "{res:fenladex_koopop_bekendmaking}",
                true,
                sourcePathPrefix + "originalData.meta.*.bekendmaking",
                canScan: true,
                canSearch: true,
                canSort: true,
                "w.bekendmaking");

            AddFieldRegular(
                owner,
                executionOptions,
                sqlExecutionStep,
                od,
                columnNamePrefix + "Jurisdiction",
                "string",
                "{res:fenladex_koopop_rechtsgebied}",
                true,
                sourcePathPrefix + "originalData.meta.*.rechtsgebied",
                canScan: true,
                canSearch: true,
                canSort: true,
                "w.rechtsgebied");

            AddFieldRegular(
                owner,
                executionOptions,
                sqlExecutionStep,
                od,
                columnNamePrefix + "LawFamily",
                "string",
                "{res:fenladex_koopop_wetsfamilie}",
                true,
                sourcePathPrefix + "originalData.meta.*.wetsfamilie",
                canScan: true,
                canSearch: true,
                canSort: true,
                "w.wetsfamilie");

            AddFieldRegular(
                owner,
                executionOptions,
                sqlExecutionStep,
                od,
                columnNamePrefix + "LegalDomain",
                "string",
                "{res:fenladex_koopop_rechtsdomein}",
                true,
                sourcePathPrefix + "originalData.meta.*.rechtsdomein",
                canScan: true,
                canSearch: true,
                canSort: true,
                "w.rechtsdomein");

            // Start/end date pairs begin here, each with the datetime operator block. The matching
            // period columns, which carry the within operator, are registered near the end of this
            // method.
            AddFieldRegular(
                owner,
                executionOptions,
                sqlExecutionStep,
                od,
                columnNamePrefix + "ValidPeriodStartDate",
                "datetime",
                "{res:fenladex_koopop_geldigheidsperiode_startdatum}",
                true,
                sourcePathPrefix + "originalData.meta.*.geldigheidsperiode_startdatum",
                canScan: true,
                canSearch: true,
                canSort: true,
                filterName: "w.geldigheidsperiode_startdatum",
                supportsLessThan: true,
                supportsAdjacent: false,
                supportsEquals: true,
                supportsNotEquals: true,
                supportsGreaterThan: true,
                supportsContains: true,
                supportsAll: false,
                supportsAny: false,
                supportsWithin: false);

            AddFieldRegular(
                owner,
                executionOptions,
                sqlExecutionStep,
                od,
                columnNamePrefix + "ValidPeriodEndDate",
                "datetime",
                "{res:fenladex_koopop_geldigheidsperiode_einddatum}",
                true,
                sourcePathPrefix + "originalData.meta.*.geldigheidsperiode_einddatum",
                canScan: true,
                canSearch: true,
                canSort: true,
                filterName: "w.geldigheidsperiode_einddatum",
                supportsLessThan: true,
                supportsAdjacent: false,
                supportsEquals: true,
                supportsNotEquals: true,
                supportsGreaterThan: true,
                supportsContains: true,
                supportsAll: false,
                supportsAny: false,
                supportsWithin: false);

            AddFieldRegular(
                owner,
                executionOptions,
                sqlExecutionStep,
                od,
                columnNamePrefix + "ViewPeriodStartDate",
                "datetime",
                "{res:fenladex_koopop_zichtperiode_startdatum}",
                true,
                sourcePathPrefix + "originalData.meta.*.zichtperiode_startdatum",
                canScan: true,
                canSearch: true,
                canSort: true,
                filterName: "w.zichtperiode_startdatum",
                supportsLessThan: true,
                supportsAdjacent: false,
                supportsEquals: true,
                supportsNotEquals: true,
                supportsGreaterThan: true,
                supportsContains: true,
                supportsAll: false,
                supportsAny: false,
                supportsWithin: false);

            AddFieldRegular(
                owner,
                executionOptions,
                sqlExecutionStep,
                od,
                columnNamePrefix + "ViewPeriodEndDate",
                "datetime",
                "{res:fenladex_koopop_zichtperiode_einddatum}",
                true,
                sourcePathPrefix + "originalData.meta.*.zichtperiode_einddatum",
                canScan: true,
                canSearch: true,
                canSort: true,
                filterName: "w.zichtperiode_einddatum",
                supportsLessThan: true,
                supportsAdjacent: false,
                supportsEquals: true,
                supportsNotEquals: true,
                supportsGreaterThan: true,
                supportsContains: true,
                supportsAll: false,
                supportsAny: false,
                supportsWithin: false);

            AddFieldRegular(
                owner,
                executionOptions,
                sqlExecutionStep,
                od,
                columnNamePrefix + "Concerns",
                "string",
                "{res:fenladex_koopop_betreft}",
                true,
                sourcePathPrefix + "originalData.meta.*.betreft",
                canScan: true,
                canSearch: true,
                canSort: true,
                "w.betreft");

            AddFieldRegular(
                owner,
                executionOptions,
                sqlExecutionStep,
                od,
                columnNamePrefix + "Feature",
                "string",
                "{res:fenladex_koopop_kenmerk}",
                true,
                sourcePathPrefix + "originalData.meta.*.kenmerk",
                canScan: true,
                canSearch: true,
                canSort: true,
                "w.kenmerk");

            AddFieldRegular(
                owner,
                executionOptions,
                sqlExecutionStep,
                od,
                columnNamePrefix + "Attachment",
                "string",
                "{res:fenladex_koopop_aanhangsel}",
                true,
                sourcePathPrefix + "originalData.meta.*.aanhangsel",
                canScan: true,
                canSearch: true,
                canSort: true,
                "w.aanhangsel");

            AddFieldRegular(
                owner,
                executionOptions,
                sqlExecutionStep,
                od,
                columnNamePrefix + "AttachmentNumber",
                "string",
                "{res:fenladex_koopop_aanhangselnummer}",
                true,
                sourcePathPrefix + "originalData.meta.*.aanhangselnummer",
                canScan: true,
                canSearch: true,
                canSort: true,
                "w.aanhangselnummer");

            AddFieldRegular(
                owner,
                executionOptions,
                sqlExecutionStep,
                od,
                columnNamePrefix + "HandledFile",
                "string",
                "{res:fenladex_koopop_behandelddossier}",
                true,
                sourcePathPrefix + "originalData.meta.*.behandeldDossier",
                canScan: true,
                canSearch: true,
                canSort: true,
                "w.behandeldDossier");

            AddFieldRegular(
                owner,
                executionOptions,
                sqlExecutionStep,
                od,
                columnNamePrefix + "SubmissionDate",
                "datetime",
                "{res:fenladex_koopop_datumindiening}",
                true,
                sourcePathPrefix + "originalData.meta.*.datumIndiening",
                canScan: true,
                canSearch: true,
                canSort: true,
                filterName: "w.datumIndiening",
                supportsLessThan: true,
                supportsAdjacent: false,
                supportsEquals: true,
                supportsNotEquals: true,
                supportsGreaterThan: true,
                supportsContains: true,
                supportsAll: false,
                supportsAny: false,
                supportsWithin: false);

            AddFieldRegular(
                owner,
                executionOptions,
                sqlExecutionStep,
                od,
                columnNamePrefix + "ReceiptDate",
                "datetime",
                "{res:fenladex_koopop_datumontvangst}",
                true,
                sourcePathPrefix + "originalData.meta.*.datumOntvangst",
                canScan: true,
                canSearch: true,
                canSort: true,
                filterName: "w.datumOntvangst",
                supportsLessThan: true,
                supportsAdjacent: false,
                supportsEquals: true,
                supportsNotEquals: true,
                supportsGreaterThan: true,
                supportsContains: true,
                supportsAll: false,
                supportsAny: false,
                supportsWithin: false);

            AddFieldRegular(
                owner,
                executionOptions,
                sqlExecutionStep,
                od,
                columnNamePrefix + "MeetingDate",
                "datetime",
                "{res:fenladex_koopop_datumvergadering}",
                true,
                sourcePathPrefix + "originalData.meta.*.datumVergadering",
                canScan: true,
                canSearch: true,
                canSort: true,
                filterName: "w.datumVergadering",
                supportsLessThan: true,
                supportsAdjacent: false,
                supportsEquals: true,
                supportsNotEquals: true,
                supportsGreaterThan: true,
                supportsContains: true,
                supportsAll: false,
                supportsAny: false,
                supportsWithin: false);

            AddFieldRegular(
                owner,
                executionOptions,
                sqlExecutionStep,
                od,
                columnNamePrefix + "EndPage",
                "string",
                "{res:fenladex_koopop_eindpagina}",
                true,
                sourcePathPrefix + "originalData.meta.*.eindpagina",
                canScan: true,
                canSearch: true,
                canSort: true,
                "w.eindpagina");

            AddFieldRegular(
                owner,
                executionOptions,
                sqlExecutionStep,
                od,
                columnNamePrefix + "Submitter",
                "string",
                "{res:fenladex_koopop_indiener}",
                true,
                sourcePathPrefix + "originalData.meta.*.indiener",
                canScan: true,
                canSearch: true,
                canSort: true,
                "w.indiener");

            AddFieldRegular(
                owner,
                executionOptions,
                sqlExecutionStep,
                od,
                columnNamePrefix + "SubNumber",
                "string",
                "{res:fenladex_koopop_ondernummer}",
                true,
                sourcePathPrefix + "originalData.meta.*.ondernummer",
                canScan: true,
                canSearch: true,
                canSort: true,
                "w.ondernummer");

            AddFieldRegular(
                owner,
                executionOptions,
                sqlExecutionStep,
                od,
                columnNamePrefix + "Signature",
                "string",
                "{res:fenladex_koopop_ondertekening}",
                true,
                sourcePathPrefix + "originalData.meta.*.ondertekening",
                canScan: true,
                canSearch: true,
                canSort: true,
                "w.ondertekening");

            AddFieldRegular(
                owner,
                executionOptions,
                sqlExecutionStep,
                od,
                columnNamePrefix + "StateLawNumber",
                "string",
                "{res:fenladex_koopop_rijkswetnummer}",
                true,
                sourcePathPrefix + "originalData.meta.*.rijkswetnummer",
                canScan: true,
                canSearch: true,
                canSort: true,
                "w.rijkswetnummer");

            AddFieldRegular(
                owner,
                executionOptions,
                sqlExecutionStep,
                od,
                columnNamePrefix + "Recipient",
                "string",
                "{res:fenladex_koopop_ontvanger}",
                true,
                sourcePathPrefix + "originalData.meta.*.ontvanger",
                canScan: true,
                canSearch: true,
                canSort: true,
                "w.ontvanger");

            AddFieldRegular(
                owner,
                executionOptions,
                sqlExecutionStep,
                od,
                columnNamePrefix + "StartPage",
                "string",
                "{res:fenladex_koopop_startpagina}",
                true,
                sourcePathPrefix + "originalData.meta.*.startpagina",
                canScan: true,
                canSearch: true,
                canSort: true,
                "w.startpagina");

            AddFieldRegular(
                owner,
                executionOptions,
                sqlExecutionStep,
                od,
                columnNamePrefix + "Keyword",
                "string",
                "{res:fenladex_koopop_trefwoord}",
                true,
                sourcePathPrefix + "originalData.meta.*.trefwoord",
                canScan: true,
                canSearch: true,
                canSort: true,
                "w.trefwoord");

            AddFieldRegular(
                owner,
                executionOptions,
                sqlExecutionStep,
                od,
                columnNamePrefix + "MeetingYear",
                "string",
                "{res:fenladex_koopop_vergaderjaar}",
                true,
                sourcePathPrefix + "originalData.meta.*.vergaderjaar",
                canScan: true,
                canSearch: true,
                canSort: true,
                "w.vergaderjaar");

            AddFieldRegular(
                owner,
                executionOptions,
                sqlExecutionStep,
                od,
                columnNamePrefix + "Speaker",
                "string",
                "{res:fenladex_koopop_spreker}",
                true,
                sourcePathPrefix + "originalData.meta.*.spreker",
                canScan: true,
                canSearch: true,
                canSort: true,
                "w.spreker");

            AddFieldRegular(
                owner,
                executionOptions,
                sqlExecutionStep,
                od,
                columnNamePrefix + "SourceIdentifier",
                "string",
                "{res:fenladex_koopop_bronidentifier}",
                true,
                sourcePathPrefix + "originalData.meta.*.bronIdentifier",
                canScan: true,
                canSearch: true,
                canSort: true,
                "w.bronIdentifier");

            AddFieldRegular(
                owner,
                executionOptions,
                sqlExecutionStep,
                od,
                columnNamePrefix + "AgreementType",
                "string",
                "{res:fenladex_koopop_typeverdrag}",
                true,
                sourcePathPrefix + "originalData.meta.*.typeVerdrag",
                canScan: true,
                canSearch: true,
                canSort: true,
                "w.typeVerdrag");

            AddFieldRegular(
                owner,
                executionOptions,
                sqlExecutionStep,
                od,
                columnNamePrefix + "AgreementStatus",
                "string",
                "{res:fenladex_koopop_statusverdrag}",
                true,
                sourcePathPrefix + "originalData.meta.*.statusVerdrag",
                canScan: true,
                canSearch: true,
                canSort: true,
                "w.statusVerdrag");

            AddFieldRegular(
                owner,
                executionOptions,
                sqlExecutionStep,
                od,
                columnNamePrefix + "PublishedAmendmentDate",
                "datetime",
                "{res:fenladex_koopop_gepubliceerdewijzigingdatum}",
                true,
                sourcePathPrefix + "originalData.meta.*.gepubliceerdeWijzigingdatum",
                canScan: true,
                canSearch: true,
                canSort: true,
                filterName: "w.gepubliceerdeWijzigingdatum",
                supportsLessThan: true,
                supportsAdjacent: false,
                supportsEquals: true,
                supportsNotEquals: true,
                supportsGreaterThan: true,
                supportsContains: true,
                supportsAll: false,
                supportsAny: false,
                supportsWithin: false);

            AddFieldRegular(
                owner,
                executionOptions,
                sqlExecutionStep,
                od,
                columnNamePrefix + "Abbreviation",
                "string",
                "{res:fenladex_koopop_afkorting}",
                true,
                sourcePathPrefix + "originalData.meta.*.afkorting",
                canScan: true,
                canSearch: true,
                canSort: true,
                "w.afkorting");

            AddFieldRegular(
                owner,
                executionOptions,
                sqlExecutionStep,
                od,
                columnNamePrefix + "Party",
                "string",
                "{res:fenladex_koopop_partij}",
                true,
                sourcePathPrefix + "originalData.meta.*.partij",
                canScan: true,
                canSearch: true,
                canSort: true,
                "w.partij");

            AddFieldRegular(
                owner,
                executionOptions,
                sqlExecutionStep,
                od,
                columnNamePrefix + "IsNLDepositair",
                "boolean",
                "{res:fenladex_koopop_isnldepositair}",
                true,
                sourcePathPrefix + "originalData.meta.*.isNLDepositair",
                canScan: true,
                canSearch: true,
                canSort: true,
                "w.isNLDepositair");

            AddFieldRegular(
                owner,
                executionOptions,
                sqlExecutionStep,
                od,
                columnNamePrefix + "IsHagueConferenceOnPrivateLaw",
                "boolean",
                "{res:fenladex_koopop_ishaagseconferentieprivaatrecht}",
                true,
                sourcePathPrefix + "originalData.meta.*.isHaagseConferentiePrivaatrecht",
                canScan: true,
                canSearch: true,
                canSort: true,
                "w.isHaagseConferentiePrivaatrecht");

            // The same start/end pattern repeats per territory (Netherlands, Bonaire, Sint
            // Eustatius, Saba, Aruba, Curacao, Sint Maarten). Each pair has its own w. index name
            // that matches its path.
            AddFieldRegular(
                owner,
                executionOptions,
                sqlExecutionStep,
                od,
                columnNamePrefix + "ValidPeriodNetherlandsStartDate",
                "datetime",
                "{res:fenladex_koopop_geldigheidsperiodenederland_startdatum}",
                true,
                sourcePathPrefix + "originalData.meta.*.geldigheidsperiodeNederland_startdatum",
                canScan: true,
                canSearch: true,
                canSort: true,
                filterName: "w.geldigheidsperiodeNederland_startdatum",
                supportsLessThan: true,
                supportsAdjacent: false,
                supportsEquals: true,
                supportsNotEquals: true,
                supportsGreaterThan: true,
                supportsContains: true,
                supportsAll: false,
                supportsAny: false,
                supportsWithin: false);

            AddFieldRegular(
                owner,
                executionOptions,
                sqlExecutionStep,
                od,
                columnNamePrefix + "ValidPeriodNetherlandsEndDate",
                "datetime",
                "{res:fenladex_koopop_geldigheidsperiodenederland_einddatum}",
                true,
                sourcePathPrefix + "originalData.meta.*.geldigheidsperiodeNederland_einddatum",
                canScan: true,
                canSearch: true,
                canSort: true,
                filterName: "w.geldigheidsperiodeNederland_einddatum",
                supportsLessThan: true,
                supportsAdjacent: false,
                supportsEquals: true,
                supportsNotEquals: true,
                supportsGreaterThan: true,
                supportsContains: true,
                supportsAll: false,
                supportsAny: false,
                supportsWithin: false);

            AddFieldRegular(
                owner,
                executionOptions,
                sqlExecutionStep,
                od,
                columnNamePrefix + "ValidPeriodBonaireStartDate",
                "datetime",
                "{res:fenladex_koopop_geldigheidsperiodebonaire_startdatum}",
                true,
                sourcePathPrefix + "originalData.meta.*.geldigheidsperiodeBonaire_startdatum",
                canScan: true,
                canSearch: true,
                canSort: true,
                filterName: "w.geldigheidsperiodeBonaire_startdatum",
                supportsLessThan: true,
                supportsAdjacent: false,
                supportsEquals: true,
                supportsNotEquals: true,
                supportsGreaterThan: true,
                supportsContains: true,
                supportsAll: false,
                supportsAny: false,
                supportsWithin: false);

            AddFieldRegular(
                owner,
                executionOptions,
                sqlExecutionStep,
                od,
                columnNamePrefix + "ValidPeriodBonaireEndDate",
                "datetime",
                "{res:fenladex_koopop_geldigheidsperiodebonaire_einddatum}",
                true,
                sourcePathPrefix + "originalData.meta.*.geldigheidsperiodeBonaire_einddatum",
                canScan: true,
                canSearch: true,
                canSort: true,
                filterName: "w.geldigheidsperiodeBonaire_einddatum",
                supportsLessThan: true,
                supportsAdjacent: false,
                supportsEquals: true,
                supportsNotEquals: true,
                supportsGreaterThan: true,
                supportsContains: true,
                supportsAll: false,
                supportsAny: false,
                supportsWithin: false);

            AddFieldRegular(
                owner,
                executionOptions,
                sqlExecutionStep,
                od,
                columnNamePrefix + "ValidPeriodSintEustatiusStartDate",
                "datetime",
                "{res:fenladex_koopop_geldigheidsperiodesinteustatius_startdatum}",
                true,
                sourcePathPrefix + "originalData.meta.*.geldigheidsperiodeSintEustatius_startdatum",
                canScan: true,
                canSearch: true,
                canSort: true,
                filterName: "w.geldigheidsperiodeSintEustatius_startdatum",
                supportsLessThan: true,
                supportsAdjacent: false,
                supportsEquals: true,
                supportsNotEquals: true,
                supportsGreaterThan: true,
                supportsContains: true,
                supportsAll: false,
                supportsAny: false,
                supportsWithin: false);

            AddFieldRegular(
                owner,
                executionOptions,
                sqlExecutionStep,
                od,
                columnNamePrefix + "ValidPeriodSintEustatiusEndDate",
                "datetime",
                "{res:fenladex_koopop_geldigheidsperiodesinteustatius_einddatum}",
                true,
                sourcePathPrefix + "originalData.meta.*.geldigheidsperiodeSintEustatius_einddatum",
                canScan: true,
                canSearch: true,
                canSort: true,
                filterName: "w.geldigheidsperiodeSintEustatius_einddatum",
                supportsLessThan: true,
                supportsAdjacent: false,
                supportsEquals: true,
                supportsNotEquals: true,
                supportsGreaterThan: true,
                supportsContains: true,
                supportsAll: false,
                supportsAny: false,
                supportsWithin: false);

            AddFieldRegular(
                owner,
                executionOptions,
                sqlExecutionStep,
                od,
                columnNamePrefix + "ValidPeriodSabaStartDate",
                "datetime",
                "{res:fenladex_koopop_geldigheidsperiodesaba_startdatum}",
                true,
                sourcePathPrefix + "originalData.meta.*.geldigheidsperiodeSaba_startdatum",
                canScan: true,
                canSearch: true,
                canSort: true,
                filterName: "w.geldigheidsperiodeSaba_startdatum",
                supportsLessThan: true,
                supportsAdjacent: false,
                supportsEquals: true,
                supportsNotEquals: true,
                supportsGreaterThan: true,
                supportsContains: true,
                supportsAll: false,
                supportsAny: false,
                supportsWithin: false);

            AddFieldRegular(
                owner,
                executionOptions,
                sqlExecutionStep,
                od,
                columnNamePrefix + "ValidPeriodSabaEndDate",
                "datetime",
                "{res:fenladex_koopop_geldigheidsperiodesaba_einddatum}",
                true,
                sourcePathPrefix + "originalData.meta.*.geldigheidsperiodeSaba_einddatum",
                canScan: true,
                canSearch: true,
                canSort: true,
                filterName: "w.geldigheidsperiodeSaba_einddatum",
                supportsLessThan: true,
                supportsAdjacent: false,
                supportsEquals: true,
                supportsNotEquals: true,
                supportsGreaterThan: true,
                supportsContains: true,
                supportsAll: false,
                supportsAny: false,
                supportsWithin: false);

            AddFieldRegular(
                owner,
                executionOptions,
                sqlExecutionStep,
                od,
                columnNamePrefix + "ValidPeriodArubaStartDate",
                "datetime",
                "{res:fenladex_koopop_geldigheidsperiodearuba_startdatum}",
                true,
                sourcePathPrefix + "originalData.meta.*.geldigheidsperiodeAruba_startdatum",
                canScan: true,
                canSearch: true,
                canSort: true,
                filterName: "w.geldigheidsperiodeAruba_startdatum",
                supportsLessThan: true,
                supportsAdjacent: false,
                supportsEquals: true,
                supportsNotEquals: true,
                supportsGreaterThan: true,
                supportsContains: true,
                supportsAll: false,
                supportsAny: false,
                supportsWithin: false);

            AddFieldRegular(
                owner,
                executionOptions,
                sqlExecutionStep,
                od,
                columnNamePrefix + "ValidPeriodArubaEndDate",
                "datetime",
                "{res:fenladex_koopop_geldigheidsperiodearuba_einddatum}",
                true,
                sourcePathPrefix + "originalData.meta.*.geldigheidsperiodeAruba_einddatum",
                canScan: true,
                canSearch: true,
                canSort: true,
                filterName: "w.geldigheidsperiodeAruba_einddatum",
                supportsLessThan: true,
                supportsAdjacent: false,
                supportsEquals: true,
                supportsNotEquals: true,
                supportsGreaterThan: true,
                supportsContains: true,
                supportsAll: false,
                supportsAny: false,
                supportsWithin: false);

            AddFieldRegular(
                owner,
                executionOptions,
                sqlExecutionStep,
                od,
                columnNamePrefix + "ValidPeriodCuracaoStartDate",
                "datetime",
                "{res:fenladex_koopop_geldigheidsperiodecuracao_startdatum}",
                true,
                sourcePathPrefix + "originalData.meta.*.geldigheidsperiodeCuracao_startdatum",
                canScan: true,
                canSearch: true,
                canSort: true,
                filterName: "w.geldigheidsperiodeCuracao_startdatum",
                supportsLessThan: true,
                supportsAdjacent: false,
                supportsEquals: true,
                supportsNotEquals: true,
                supportsGreaterThan: true,
                supportsContains: true,
                supportsAll: false,
                supportsAny: false,
                supportsWithin: false);

            AddFieldRegular(
                owner,
                executionOptions,
                sqlExecutionStep,
                od,
                columnNamePrefix + "ValidPeriodCuracaoEndDate",
                "datetime",
                "{res:fenladex_koopop_geldigheidsperiodecuracao_einddatum}",
                true,
                sourcePathPrefix + "originalData.meta.*.geldigheidsperiodeCuracao_einddatum",
                canScan: true,
                canSearch: true,
                canSort: true,
                filterName: "w.geldigheidsperiodeCuracao_einddatum",
                supportsLessThan: true,
                supportsAdjacent: false,
                supportsEquals: true,
                supportsNotEquals: true,
                supportsGreaterThan: true,
                supportsContains: true,
                supportsAll: false,
                supportsAny: false,
                supportsWithin: false);

            AddFieldRegular(
                owner,
                executionOptions,
                sqlExecutionStep,
                od,
                columnNamePrefix + "ValidPeriodSintMaartenStartDate",
                "datetime",
                "{res:fenladex_koopop_geldigheidsperiodesintmaarten_startdatum}",
                true,
                sourcePathPrefix + "originalData.meta.*.geldigheidsperiodeSintMaarten_startdatum",
                canScan: true,
                canSearch: true,
                canSort: true,
                filterName: "w.geldigheidsperiodeSintMaarten_startdatum",
                supportsLessThan: true,
                supportsAdjacent: false,
                supportsEquals: true,
                supportsNotEquals: true,
                supportsGreaterThan: true,
                supportsContains: true,
                supportsAll: false,
                supportsAny: false,
                supportsWithin: false);

            AddFieldRegular(
                owner,
                executionOptions,
                sqlExecutionStep,
                od,
                columnNamePrefix + "ValidPeriodSintMaartenEndDate",
                "datetime",
                "{res:fenladex_koopop_geldigheidsperiodesintmaarten_einddatum}",
                true,
                sourcePathPrefix + "originalData.meta.*.geldigheidsperiodeSintMaarten_einddatum",
                canScan: true,
                canSearch: true,
                canSort: true,
                filterName: "w.geldigheidsperiodeSintMaarten_einddatum",
                supportsLessThan: true,
                supportsAdjacent: false,
                supportsEquals: true,
                supportsNotEquals: true,
                supportsGreaterThan: true,
                supportsContains: true,
                supportsAll: false,
                supportsAny: false,
                supportsWithin: false);

            // OpinionStateCouncil is a plain string column; it is searchable, scannable and
            // sortable with the default operators.
            AddFieldRegular(
                owner,
                executionOptions,
                sqlExecutionStep,
                od,
                columnNamePrefix + "OpinionStateCouncil",
                "string",
                "{res:fenladex_koopop_adviesrvs}",
                true,
                sourcePathPrefix + "originalData.meta.*.adviesRvs",
                canScan: true,
                canSearch: true,
                canSort: true,
                "w.adviesRvs");

            AddFieldRegular(
                owner,
                executionOptions,
                sqlExecutionStep,
                od,
                columnNamePrefix + "CompanyName",
                "string",
                "{res:fenladex_koopop_bedrijfsnaam}",
                true,
                sourcePathPrefix + "originalData.meta.*.bedrijfsnaam",
                canScan: true,
                canSearch: true,
                canSort: true,
                "w.bedrijfsnaam");

            AddFieldRegular(
                owner,
                executionOptions,
                sqlExecutionStep,
                od,
                columnNamePrefix + "ConcernsCaption",
                "string",
                "{res:fenladex_koopop_betreftopschrift}",
                true,
                sourcePathPrefix + "originalData.meta.*.betreftOpschrift",
                canScan: true,
                canSearch: true,
                canSort: true,
                "w.betreftOpschrift");

            AddFieldRegular(
                owner,
                executionOptions,
                sqlExecutionStep,
                od,
                columnNamePrefix + "ConcernsScheme",
                "string",
                "{res:fenladex_koopop_betreftregeling}",
                true,
                sourcePathPrefix + "originalData.meta.*.betreftRegeling",
                canScan: true,
                canSearch: true,
                canSort: true,
                "w.betreftRegeling");

            AddFieldRegular(
                owner,
                executionOptions,
                sqlExecutionStep,
                od,
                columnNamePrefix + "Appendix",
                "string",
                "{res:fenladex_koopop_bijlage}",
                true,
                sourcePathPrefix + "originalData.meta.*.bijlage",
                canScan: true,
                canSearch: true,
                canSort: true,
                "w.bijlage");

            AddFieldRegular(
                owner,
                executionOptions,
                sqlExecutionStep,
                od,
                columnNamePrefix + "LetterDate",
                "datetime",
                "{res:fenladex_koopop_datumbrief}",
                true,
                sourcePathPrefix + "originalData.meta.*.datumBrief",
                canScan: true,
                canSearch: true,
                canSort: true,
                filterName: "w.datumBrief",
                supportsLessThan: true,
                supportsAdjacent: false,
                supportsEquals: true,
                supportsNotEquals: true,
                supportsGreaterThan: true,
                supportsContains: true,
                supportsAll: false,
                supportsAny: false,
                supportsWithin: false);

            AddFieldRegular(
                owner,
                executionOptions,
                sqlExecutionStep,
                od,
                columnNamePrefix + "EndResponsePeriodDate",
                "datetime",
                "{res:fenladex_koopop_datumeindereactietermijn}",
                true,
                sourcePathPrefix + "originalData.meta.*.datumEindeReactietermijn",
                canScan: true,
                canSearch: true,
                canSort: true,
                filterName: "w.datumEindeReactietermijn",
                supportsLessThan: true,
                supportsAdjacent: false,
                supportsEquals: true,
                supportsNotEquals: true,
                supportsGreaterThan: true,
                supportsContains: true,
                supportsAll: false,
                supportsAny: false,
                supportsWithin: false);

            AddFieldRegular(
                owner,
                executionOptions,
                sqlExecutionStep,
                od,
                columnNamePrefix + "SignatureDate",
                "datetime",
                "{res:fenladex_koopop_datumondertekening}",
                true,
                sourcePathPrefix + "originalData.meta.*.datumOndertekening",
                canScan: true,
                canSearch: true,
                canSort: true,
                filterName: "w.datumOndertekening",
                supportsLessThan: true,
                supportsAdjacent: false,
                supportsEquals: true,
                supportsNotEquals: true,
                supportsGreaterThan: true,
                supportsContains: true,
                supportsAll: false,
                supportsAny: false,
                supportsWithin: false);

            // AchievementDate combines the datetime operator block with a split into 5 slots.
            // AddFieldRegular forces the grouped AchievementDate column to string, since it holds
            // values joined by CR LF, while AchievementDate0 to AchievementDate4 keep the datetime
            // type. DateEstablished, added later, reads a tpmeta element with the same name as a
            // string.
            AddFieldRegular(
                owner,
                executionOptions,
                sqlExecutionStep,
                od,
                columnNamePrefix + "AchievementDate",
                "datetime",
                "{res:fenladex_koopop_datumtotstandkoming}",
                true,
                sourcePathPrefix + "originalData.meta.*.datumTotstandkoming",
                canScan: true,
                canSearch: true,
                canSort: true,
                filterName: "w.datumTotstandkoming",
                supportsLessThan: true,
                supportsAdjacent: false,
                supportsEquals: true,
                supportsNotEquals: true,
                supportsGreaterThan: true,
                supportsContains: true,
                supportsAll: false,
                supportsAny: false,
                supportsWithin: false,
                numberOfColumnsToSplitValue: 5);

            AddFieldRegular(
                owner,
                executionOptions,
                sqlExecutionStep,
                od,
                columnNamePrefix + "BailiffFile",
                "string",
                "{res:fenladex_koopop_deurwaardersdossier}",
                true,
                sourcePathPrefix + "originalData.meta.*.deurwaardersdossier",
                canScan: true,
                canSearch: true,
                canSort: true,
                "w.deurwaardersdossier");

            AddFieldRegular(
                owner,
                executionOptions,
                sqlExecutionStep,
                od,
                columnNamePrefix + "DocumentStatus",
                "string",
                "{res:fenladex_koopop_documentstatus}",
                true,
                sourcePathPrefix + "originalData.meta.*.documentstatus",
                canScan: true,
                canSearch: true,
                canSort: true,
                "w.documentstatus");

            AddFieldRegular(
                owner,
                executionOptions,
                sqlExecutionStep,
                od,
                columnNamePrefix + "DocumentTitle",
                "string",
                "{res:fenladex_koopop_documenttitel}",
                true,
                sourcePathPrefix + "originalData.meta.*.documenttitel",
                canScan: true,
                canSearch: true,
                canSort: true,
                "w.documenttitel");

            AddFieldRegular(
                owner,
                executionOptions,
                sqlExecutionStep,
                od,
                columnNamePrefix + "FileTitle",
                "string",
                "{res:fenladex_koopop_dossiertitel}",
                true,
                sourcePathPrefix + "originalData.meta.*.dossiertitel",
                canScan: true,
                canSearch: true,
                canSort: true,
                "w.dossiertitel");

            AddFieldRegular(
                owner,
                executionOptions,
                sqlExecutionStep,
                od,
                columnNamePrefix + "ExternalAttachment",
                "string",
                "{res:fenladex_koopop_externebijlage}",
                true,
                sourcePathPrefix + "originalData.meta.*.externeBijlage",
                canScan: true,
                canSearch: true,
                canSort: true,
                "w.externeBijlage");

            AddFieldRegular(
                owner,
                executionOptions,
                sqlExecutionStep,
                od,
                columnNamePrefix + "MainDocument",
                "string",
                "{res:fenladex_koopop_hoofddocument}",
                true,
                sourcePathPrefix + "originalData.meta.*.hoofddocument",
                canScan: true,
                canSearch: true,
                canSort: true,
                "w.hoofddocument");

            AddFieldRegular(
                owner,
                executionOptions,
                sqlExecutionStep,
                od,
                columnNamePrefix + "ActItemNumber",
                "string",
                "{res:fenladex_koopop_handelingenitemnummer}",
                true,
                sourcePathPrefix + "originalData.meta.*.handelingenitemnummer",
                canScan: true,
                canSearch: true,
                canSort: true,
                "w.handelingenitemnummer");

            AddFieldRegular(
                owner,
                executionOptions,
                sqlExecutionStep,
                od,
                columnNamePrefix + "HasNotice",
                "string",
                "{res:fenladex_koopop_heeftmededeling}",
                true,
                sourcePathPrefix + "originalData.meta.*.heeftMededeling",
                canScan: true,
                canSearch: true,
                canSort: true,
                "w.heeftMededeling");

            AddFieldRegular(
                owner,
                executionOptions,
                sqlExecutionStep,
                od,
                columnNamePrefix + "ChainID",
                "string",
                "{res:fenladex_koopop_ketenid}",
                true,
                sourcePathPrefix + "originalData.meta.*.ketenid",
                canScan: true,
                canSearch: true,
                canSort: true,
                "w.ketenid");

            AddFieldRegular(
                owner,
                executionOptions,
                sqlExecutionStep,
                od,
                columnNamePrefix + "SignificantlyElaborated",
                "string",
                "{res:fenladex_koopop_materieeluitgewerkt}",
                true,
                sourcePathPrefix + "originalData.meta.*.materieelUitgewerkt",
                canScan: true,
                canSearch: true,
                canSort: true,
                "w.materieelUitgewerkt");

            AddFieldRegular(
                owner,
                executionOptions,
                sqlExecutionStep,
                od,
                columnNamePrefix + "NoticeAbout",
                "string",
                "{res:fenladex_koopop_mededelingover}",
                true,
                sourcePathPrefix + "originalData.meta.*.mededelingOver",
                canScan: true,
                canSearch: true,
                canSort: true,
                "w.mededelingOver");

            AddFieldRegular(
                owner,
                executionOptions,
                sqlExecutionStep,
                od,
                columnNamePrefix + "PersonalData",
                "string",
                "{res:fenladex_koopop_persoonsgegevens}",
                true,
                sourcePathPrefix + "originalData.meta.*.persoonsgegevens",
                canScan: true,
                canSearch: true,
                canSort: true,
                "w.persoonsgegevens");

            AddFieldRegular(
                owner,
                executionOptions,
                sqlExecutionStep,
                od,
                columnNamePrefix + "LocationAchievement",
                "string",
                "{res:fenladex_koopop_plaatstotstandkoming}",
                true,
                sourcePathPrefix + "originalData.meta.*.plaatsTotstandkoming",
                canScan: true,
                canSearch: true,
                canSort: true,
                "w.plaatsTotstandkoming");

            AddFieldRegular(
                owner,
                executionOptions,
                sqlExecutionStep,
                od,
                columnNamePrefix + "PostcodeHouseNumber",
                "string",
                "{res:fenladex_koopop_postcodehuisnummer}",
                true,
                sourcePathPrefix + "originalData.meta.*.postcodeHuisnummer",
                canScan: true,
                canSearch: true,
                canSort: true,
                "w.postcodeHuisnummer");

            AddFieldRegular(
                owner,
                executionOptions,
                sqlExecutionStep,
                od,
                columnNamePrefix + "Province",
                "string",
                "{res:fenladex_koopop_provincie}",
                true,
                sourcePathPrefix + "originalData.meta.*.provincie",
                canScan: true,
                canSearch: true,
                canSort: true,
                "w.provincie");

            AddFieldRegular(
                owner,
                executionOptions,
                sqlExecutionStep,
                od,
                columnNamePrefix + "WaterAuthority",
                "string",
                "{res:fenladex_koopop_waterschap}",
                true,
                sourcePathPrefix + "originalData.meta.*.waterschap",
                canScan: true,
                canSearch: true,
                canSort: true,
                "w.waterschap");

            AddFieldRegular(
                owner,
                executionOptions,
                sqlExecutionStep,
                od,
                columnNamePrefix + "ReferendabilityDecision",
                "string",
                "{res:fenladex_koopop_besluitreferendabiliteit}",
                true,
                sourcePathPrefix + "originalData.meta.*.besluitReferendabiliteit",
                canScan: true,
                canSearch: true,
                canSort: true,
                "w.besluitReferendabiliteit");

            AddFieldRegular(
                owner,
                executionOptions,
                sqlExecutionStep,
                od,
                columnNamePrefix + "ReferenceNumber",
                "string",
                "{res:fenladex_koopop_referentienummer}",
                true,
                sourcePathPrefix + "originalData.meta.*.referentienummer",
                canScan: true,
                canSearch: true,
                canSort: true,
                "w.referentienummer");

            AddFieldRegular(
                owner,
                executionOptions,
                sqlExecutionStep,
                od,
                columnNamePrefix + "NoticeConcerningPlan",
                "string",
                "{res:fenladex_koopop_bekendmakingbetreffendeplan}",
                true,
                sourcePathPrefix + "originalData.meta.*.bekendmakingBetreffendePlan",
                canScan: true,
                canSearch: true,
                canSort: true,
                "w.bekendmakingBetreffendePlan");

            AddFieldRegular(
                owner,
                executionOptions,
                sqlExecutionStep,
                od,
                columnNamePrefix + "Startdate",
                "datetime",
                "{res:fenladex_koopop_startdatum}",
                true,
                sourcePathPrefix + "originalData.meta.*.startdatum",
                canScan: true,
                canSearch: true,
                canSort: true,
                filterName: "w.startdatum",
                supportsLessThan: true,
                supportsAdjacent: false,
                supportsEquals: true,
                supportsNotEquals: true,
                supportsGreaterThan: true,
                supportsContains: true,
                supportsAll: false,
                supportsAny: false,
                supportsWithin: false);

            AddFieldRegular(
                owner,
                executionOptions,
                sqlExecutionStep,
                od,
                columnNamePrefix + "EndDate",
                "datetime",
                "{res:fenladex_koopop_einddatum}",
                true,
                sourcePathPrefix + "originalData.meta.*.einddatum",
                canScan: true,
                canSearch: true,
                canSort: true,
                filterName: "w.einddatum",
                supportsLessThan: true,
                supportsAdjacent: false,
                supportsEquals: true,
                supportsNotEquals: true,
                supportsGreaterThan: true,
                supportsContains: true,
                supportsAll: false,
                supportsAny: false,
                supportsWithin: false);

            // SubSection is the first scheme-split column under the '*' meta path, producing
            // SubSectionScheme and SubSection.
            AddFieldScheme(
                owner,
                executionOptions,
                sqlExecutionStep,
                od,
                columnNamePrefix + "SubSection",
                "string",
                "{res:fenladex_koopop_subrubriek}",
                true,
                sourcePathPrefix + "originalData.meta.*.subrubriek",
                canScan: true,
                canSearch: true,
                canSort: true,
                "w.subrubriek");

            AddFieldRegular(
                owner,
                executionOptions,
                sqlExecutionStep,
                od,
                columnNamePrefix + "SysYear",
                "string",
                "{res:fenladex_koopop_sysyear}",
                true,
                sourcePathPrefix + "originalData.meta.*.sysyear",
                canScan: true,
                canSearch: true,
                canSort: true,
                "w.sysyear");

            AddFieldRegular(
                owner,
                executionOptions,
                sqlExecutionStep,
                od,
                columnNamePrefix + "SysNumber",
                "string",
                "{res:fenladex_koopop_sysnumber}",
                true,
                sourcePathPrefix + "originalData.meta.*.sysnumber",
                canScan: true,
                canSearch: true,
                canSort: true,
                "w.sysnumber");

            AddFieldRegular(
                owner,
                executionOptions,
                sqlExecutionStep,
                od,
                columnNamePrefix + "SysSeqNumber",
                "string",
                "{res:fenladex_koopop_sysseqnumber}",
                true,
                sourcePathPrefix + "originalData.meta.*.sysseqnumber",
                canScan: true,
                canSearch: true,
                canSort: true,
                "w.sysseqnumber");

            AddFieldRegular(
                owner,
                executionOptions,
                sqlExecutionStep,
                od,
                columnNamePrefix + "AvailableForInspectionBG",
                "string",
                "{res:fenladex_koopop_terinzageleggingbg}",
                true,
                sourcePathPrefix + "originalData.meta.*.terinzageleggingBG",
                canScan: true,
                canSearch: true,
                canSort: true,
                "w.terinzageleggingBG");

            AddFieldRegular(
                owner,
                executionOptions,
                sqlExecutionStep,
                od,
                columnNamePrefix + "AvailableForInspectionOP",
                "string",
                "{res:fenladex_koopop_terinzageleggingop}",
                true,
                sourcePathPrefix + "originalData.meta.*.terinzageleggingOP",
                canScan: true,
                canSearch: true,
                canSort: true,
                "w.terinzageleggingOP");

            // TrafficDecisionType uses the scheme split, as RoadCategory and RoadUser do further
            // down, so each of these adds a Scheme companion column.
            AddFieldScheme(
                owner,
                executionOptions,
                sqlExecutionStep,
                od,
                columnNamePrefix + "TrafficDecisionType",
                "string",
                "{res:fenladex_koopop_typeverkeersbesluit}",
                true,
                sourcePathPrefix + "originalData.meta.*.typeVerkeersbesluit",
                canScan: true,
                canSearch: true,
                canSort: true,
                "w.typeVerkeersbesluit");

            AddFieldRegular(
                owner,
                executionOptions,
                sqlExecutionStep,
                od,
                columnNamePrefix + "TreatyNumber",
                "string",
                "{res:fenladex_koopop_verdragnummer}",
                true,
                sourcePathPrefix + "originalData.meta.*.verdragnummer",
                canScan: true,
                canSearch: true,
                canSort: true,
                "w.verdragnummer");

            AddFieldRegular(
                owner,
                executionOptions,
                sqlExecutionStep,
                od,
                columnNamePrefix + "DecisionRequirement",
                "string",
                "{res:fenladex_koopop_vereistevanbesluit}",
                true,
                sourcePathPrefix + "originalData.meta.*.vereisteVanBesluit",
                canScan: true,
                canSearch: true,
                canSort: true,
                "w.vereisteVanBesluit");

            AddFieldRegular(
                owner,
                executionOptions,
                sqlExecutionStep,
                od,
                columnNamePrefix + "TrafficSignCode",
                "string",
                "{res:fenladex_koopop_verkeersbordcode}",
                true,
                sourcePathPrefix + "originalData.meta.*.verkeersbordcode",
                canScan: true,
                canSearch: true,
                canSort: true,
                "w.verkeersbordcode");

            AddFieldRegular(
                owner,
                executionOptions,
                sqlExecutionStep,
                od,
                columnNamePrefix + "VersionInformation",
                "string",
                "{res:fenladex_koopop_versieinformatie}",
                true,
                sourcePathPrefix + "originalData.meta.*.versieinformatie",
                canScan: true,
                canSearch: true,
                canSort: true,
                "w.versieinformatie");

            AddFieldRegular(
                owner,
                executionOptions,
                sqlExecutionStep,
                od,
                columnNamePrefix + "VersionNumber",
                "string",
                "{res:fenladex_koopop_versienummer}",
                true,
                sourcePathPrefix + "originalData.meta.*.versienummer",
                canScan: true,
                canSearch: true,
                canSort: true,
                "w.versienummer");

            AddFieldRegular(
                owner,
                executionOptions,
                sqlExecutionStep,
                od,
                columnNamePrefix + "QuestionNumber",
                "string",
                "{res:fenladex_koopop_vraagnummer}",
                true,
                sourcePathPrefix + "originalData.meta.*.vraagnummer",
                canScan: true,
                canSearch: true,
                canSort: true,
                "w.vraagnummer");

            AddFieldScheme(
                owner,
                executionOptions,
                sqlExecutionStep,
                od,
                columnNamePrefix + "RoadCategory",
                "string",
                "{res:fenladex_koopop_wegcategorie}",
                true,
                sourcePathPrefix + "originalData.meta.*.wegcategorie",
                canScan: true,
                canSearch: true,
                canSort: true,
                "w.wegcategorie");

            AddFieldScheme(
                owner,
                executionOptions,
                sqlExecutionStep,
                od,
                columnNamePrefix + "RoadUser",
                "string",
                "{res:fenladex_koopop_weggebruiker}",
                true,
                sourcePathPrefix + "originalData.meta.*.weggebruiker",
                canScan: true,
                canSearch: true,
                canSort: true,
                "w.weggebruiker");

            AddFieldRegular(
                owner,
                executionOptions,
                sqlExecutionStep,
                od,
                columnNamePrefix + "SessionDate",
                "datetime",
                "{res:fenladex_koopop_zittingsdatum}",
                true,
                sourcePathPrefix + "originalData.meta.*.zittingsdatum",
                canScan: true,
                canSearch: true,
                canSort: true,
                filterName: "w.zittingsdatum",
                supportsLessThan: true,
                supportsAdjacent: false,
                supportsEquals: true,
                supportsNotEquals: true,
                supportsGreaterThan: true,
                supportsContains: true,
                supportsAll: false,
                supportsAny: false,
                supportsWithin: false);

            AddFieldRegular(
                owner,
                executionOptions,
                sqlExecutionStep,
                od,
                columnNamePrefix + "Municipality",
                "string",
                "{res:fenladex_koopop_gemeente}",
                true,
                sourcePathPrefix + "originalData.meta.*.gemeente",
                canScan: true,
                canSearch: true,
                canSort: true,
                "w.gemeente");

            AddFieldRegular(
                owner,
                executionOptions,
                sqlExecutionStep,
                od,
                columnNamePrefix + "InstanceDomain",
                "string",
                "{res:fenladex_koopop_instantiedomein}",
                true,
                sourcePathPrefix + "originalData.meta.*.instantieDomein",
                canScan: true,
                canSearch: true,
                canSort: true,
                "w.instantieDomein");

            AddFieldRegular(
                owner,
                executionOptions,
                sqlExecutionStep,
                od,
                columnNamePrefix + "RulingDate",
                "datetime",
                "{res:fenladex_koopop_uitspraakdatum}",
                true,
                sourcePathPrefix + "originalData.meta.*.uitspraakdatum",
                canScan: true,
                canSearch: true,
                canSort: true,
                filterName: "w.uitspraakdatum",
                supportsLessThan: true,
                supportsAdjacent: false,
                supportsEquals: true,
                supportsNotEquals: true,
                supportsGreaterThan: true,
                supportsContains: true,
                supportsAll: false,
                supportsAny: false,
                supportsWithin: false);

            AddFieldRegular(
                owner,
                executionOptions,
                sqlExecutionStep,
                od,
                columnNamePrefix + "CaseNumber",
                "string",
                "{res:fenladex_koopop_zaaknummer}",
                true,
                sourcePathPrefix + "originalData.meta.*.zaaknummer",
                canScan: true,
                canSearch: true,
                canSort: true,
                "w.zaaknummer");

            AddFieldRegular(
                owner,
                executionOptions,
                sqlExecutionStep,
                od,
                columnNamePrefix + "SubSubject",
                "string",
                "{res:fenladex_koopop_subonderwerp}",
                true,
                sourcePathPrefix + "originalData.meta.*.subonderwerp",
                canScan: true,
                canSearch: true,
                canSort: true,
                "w.subonderwerp");

            AddFieldRegular(
                owner,
                executionOptions,
                sqlExecutionStep,
                od,
                columnNamePrefix + "ProfessionalGroup",
                "string",
                "{res:fenladex_koopop_beroepsgroep}",
                true,
                sourcePathPrefix + "originalData.meta.*.beroepsgroep",
                canScan: true,
                canSearch: true,
                canSort: true,
                "w.beroepsgroep");

            AddFieldRegular(
                owner,
                executionOptions,
                sqlExecutionStep,
                od,
                columnNamePrefix + "Decision",
                "string",
                "{res:fenladex_koopop_beslissing}",
                true,
                sourcePathPrefix + "originalData.meta.*.beslissing",
                canScan: true,
                canSearch: true,
                canSort: true,
                "w.beslissing");

            AddFieldRegular(
                owner,
                executionOptions,
                sqlExecutionStep,
                od,
                columnNamePrefix + "ProductId",
                "string",
                "{res:fenladex_koopop_productid}",
                true,
                sourcePathPrefix + "originalData.meta.*.productID",
                canScan: true,
                canSearch: true,
                canSort: true,
                "w.productID");

            AddFieldRegular(
                owner,
                executionOptions,
                sqlExecutionStep,
                od,
                columnNamePrefix + "OnlineRequests",
                "string",
                "{res:fenladex_koopop_onlineaanvragen}",
                true,
                sourcePathPrefix + "originalData.meta.*.onlineAanvragen",
                canScan: true,
                canSearch: true,
                canSort: true,
                "w.onlineAanvragen");

            // RequestUrl switches off any, all and adjacent but keeps contains, equals and
            // not-equals from the defaults. ContactPoint, further down, uses the same combination.
            AddFieldRegular(
                owner,
                executionOptions,
                sqlExecutionStep,
                od,
                columnNamePrefix + "RequestUrl",
                "string",
                "{res:fenladex_koopop_aanvraagurl}",
                true,
                sourcePathPrefix + "originalData.meta.*.aanvraagURL",
                canScan: true,
                canSearch: true,
                canSort: true,
                "w.aanvraagURL",
                supportsAny: false,
                supportsAll: false,
                supportsAdjacent: false);

            AddFieldRegular(
                owner,
                executionOptions,
                sqlExecutionStep,
                od,
                columnNamePrefix + "OneOffSubscription",
                "string",
                "{res:fenladex_koopop_eenmaligaanmelden}",
                true,
                sourcePathPrefix + "originalData.meta.*.eenmaligAanmelden",
                canScan: true,
                canSearch: true,
                canSort: true,
                "w.eenmaligAanmelden");

            // UniformProductName is split into a Scheme column and a value column.
            // ProductNameResourceIdentifier, added later, reads the resourceIdentifier member of
            // tpmeta.uniformeProductnaam for display only.
            AddFieldScheme(
                owner,
                executionOptions,
                sqlExecutionStep,
                od,
                columnNamePrefix + "UniformProductName",
                "string",
                "{res:fenladex_koopop_uniformeproductnaam}",
                true,
                sourcePathPrefix + "originalData.meta.*.uniformeProductnaam",
                canScan: true,
                canSearch: true,
                canSort: true,
                "w.uniformeProductnaam");

            AddFieldRegular(
                owner,
                executionOptions,
                sqlExecutionStep,
                od,
                columnNamePrefix + "RelatedProduct",
                "string",
                "{res:fenladex_koopop_gerelateerdproduct}",
                true,
                sourcePathPrefix + "originalData.meta.*.gerelateerdProduct",
                canScan: true,
                canSearch: true,
                canSort: true,
                "w.gerelateerdProduct");

            AddFieldRegular(
                owner,
                executionOptions,
                sqlExecutionStep,
                od,
                columnNamePrefix + "ContactPoint",
                "string",
                "{res:fenladex_koopop_contactpunt}",
                true,
                sourcePathPrefix + "originalData.meta.*.contactpunt",
                canScan: true,
                canSearch: true,
                canSort: true,
                "w.contactpunt",
                supportsAny: false,
                supportsAll: false,
                supportsAdjacent: false);

            AddFieldRegular(
                owner,
                executionOptions,
                sqlExecutionStep,
                od,
                columnNamePrefix + "SpatialType",
                "string",
                "{res:fenladex_koopop_spatialtype}",
                true,
                sourcePathPrefix + "originalData.meta.*.spatialtype",
                canScan: true,
                canSearch: true,
                canSort: true,
                "w.spatialtype");

            AddFieldRegular(
                owner,
                executionOptions,
                sqlExecutionStep,
                od,
                columnNamePrefix + "MunicipalityName",
                "string",
                "{res:fenladex_koopop_gemeentenaam}",
                true,
                sourcePathPrefix + "originalData.meta.*.gemeentenaam",
                canScan: true,
                canSearch: true,
                canSort: true,
                "w.gemeentenaam");

            AddFieldRegular(
                owner,
                executionOptions,
                sqlExecutionStep,
                od,
                columnNamePrefix + "GeometryLabel",
                "string",
                "{res:fenladex_koopop_geometrielabel}",
                true,
                sourcePathPrefix + "originalData.meta.*.geometrielabel",
                canScan: true,
                canSearch: true,
                canSort: true,
                "w.geometrielabel");

            AddFieldRegular(
                owner,
                executionOptions,
                sqlExecutionStep,
                od,
                columnNamePrefix + "HectometerNumber",
                "string",
                "{res:fenladex_koopop_hectometernummer}",
                true,
                sourcePathPrefix + "originalData.meta.*.hectometernummer",
                canScan: true,
                canSearch: true,
                canSort: true,
                "w.hectometernummer");

            AddFieldRegular(
                owner,
                executionOptions,
                sqlExecutionStep,
                od,
                columnNamePrefix + "HouseLetter",
                "string",
                "{res:fenladex_koopop_huisletter}",
                true,
                sourcePathPrefix + "originalData.meta.*.huisletter",
                canScan: true,
                canSearch: true,
                canSort: true,
                "w.huisletter");

            AddFieldRegular(
                owner,
                executionOptions,
                sqlExecutionStep,
                od,
                columnNamePrefix + "HouseNumber",
                "string",
                "{res:fenladex_koopop_huisnummer}",
                true,
                sourcePathPrefix + "originalData.meta.*.huisnummer",
                canScan: true,
                canSearch: true,
                canSort: true,
                "w.huisnummer");

            AddFieldRegular(
                owner,
                executionOptions,
                sqlExecutionStep,
                od,
                columnNamePrefix + "HouseNumberAddition",
                "string",
                "{res:fenladex_koopop_huisnummertoevoeging}",
                true,
                sourcePathPrefix + "originalData.meta.*.huisnummertoevoeging",
                canScan: true,
                canSearch: true,
                canSort: true,
                "w.huisnummertoevoeging");

            AddFieldRegular(
                owner,
                executionOptions,
                sqlExecutionStep,
                od,
                columnNamePrefix + "CadastralSection",
                "string",
                "{res:fenladex_koopop_kadastralesectie}",
                true,
                sourcePathPrefix + "originalData.meta.*.kadastraleSectie",
                canScan: true,
                canSearch: true,
                canSort: true,
                "w.kadastraleSectie");

            AddFieldRegular(
                owner,
                executionOptions,
                sqlExecutionStep,
                od,
                columnNamePrefix + "LocatedInMunicipality",
                "string",
                "{res:fenladex_koopop_ligtingemeente}",
                true,
                sourcePathPrefix + "originalData.meta.*.ligtInGemeente",
                canScan: true,
                canSearch: true,
                canSort: true,
                "w.ligtInGemeente");

            AddFieldRegular(
                owner,
                executionOptions,
                sqlExecutionStep,
                od,
                columnNamePrefix + "LocatedInProvince",
                "string",
                "{res:fenladex_koopop_ligtinprovincie}",
                true,
                sourcePathPrefix + "originalData.meta.*.ligtInProvincie",
                canScan: true,
                canSearch: true,
                canSort: true,
                "w.ligtInProvincie");

            AddFieldRegular(
                owner,
                executionOptions,
                sqlExecutionStep,
                od,
                columnNamePrefix + "LotNumber",
                "string",
                "{res:fenladex_koopop_perceelnummer}",
                true,
                sourcePathPrefix + "originalData.meta.*.perceelnummer",
                canScan: true,
                canSearch: true,
                canSort: true,
                "w.perceelnummer");

            AddFieldRegular(
                owner,
                executionOptions,
                sqlExecutionStep,
                od,
                columnNamePrefix + "Postcode",
                "string",
                "{res:fenladex_koopop_postcode}",
                true,
                sourcePathPrefix + "originalData.meta.*.postcode",
                canScan: true,
                canSearch: true,
                canSort: true,
                "w.postcode");

            AddFieldRegular(
                owner,
                executionOptions,
                sqlExecutionStep,
                od,
                columnNamePrefix + "ProvinceName",
                "string",
                "{res:fenladex_koopop_provincienaam}",
                true,
                sourcePathPrefix + "originalData.meta.*.provincienaam",
                canScan: true,
                canSearch: true,
                canSort: true,
                "w.provincienaam");

            AddFieldRegular(
                owner,
                executionOptions,
                sqlExecutionStep,
                od,
                columnNamePrefix + "WaterAuthorityName",
                "string",
                "{res:fenladex_koopop_waterschapsnaam}",
                true,
                sourcePathPrefix + "originalData.meta.*.waterschapsnaam",
                canScan: true,
                canSearch: true,
                canSort: true,
                "w.waterschapsnaam");

            AddFieldRegular(
                owner,
                executionOptions,
                sqlExecutionStep,
                od,
                columnNamePrefix + "RoadNumber",
                "string",
                "{res:fenladex_koopop_wegnummer}",
                true,
                sourcePathPrefix + "originalData.meta.*.wegnummer",
                canScan: true,
                canSearch: true,
                canSort: true,
                "w.wegnummer");

            AddFieldScheme(
                owner,
                executionOptions,
                sqlExecutionStep,
                od,
                columnNamePrefix + "Plansoort",
                "string",
                "{res:fenladex_koopop_plansoort}",
                true,
                sourcePathPrefix + "originalData.meta.*.plansoort",
                canScan: true,
                canSearch: true,
                canSort: true,
                "w.plansoort");

            // Activity reads the named tpmeta group through the scheme split, while its filter
            // name stays in the w. family.
            AddFieldScheme(
                owner,
                executionOptions,
                sqlExecutionStep,
                od,
                columnNamePrefix + "Activity",
                "string",
                "{res:fenladex_koopop_activiteit}",
                true,
                sourcePathPrefix + "originalData.meta.tpmeta.activiteit",
                canScan: true,
                canSearch: true,
                canSort: true,
                "w.activiteit");

            AddFieldRegular(
                owner,
                executionOptions,
                sqlExecutionStep,
                od,
                columnNamePrefix + "IsConsolidatonOf",
                "string",
                "{res:fenladex_koopop_isconsolidatievan}",
                true,
                sourcePathPrefix + "originalData.meta.*.isConsolidatieVan",
                canScan: true,
                canSearch: true,
                canSort: true,
                "w.isConsolidatieVan");

            // Period columns can be searched but not scanned or sorted. Within is the only
            // operator on: the named flags are false, and less-than and greater-than keep their
            // default of false. The following seven columns repeat this shape for each territory.
            AddFieldRegular(
                owner,
                executionOptions,
                sqlExecutionStep,
                od,
                columnNamePrefix + "ValidPeriod",
                "string",
                "{res:fenladex_koopop_geldigheidsperiode}",
                true,
                sourcePathPrefix + "originalData.meta.*.geldigheidsperiode",
                canScan: false,
                canSearch: true,
                canSort: false,
                "w.geldigheidsperiode",
                supportsContains: false,
                supportsEquals: false,
                supportsNotEquals: false,
                supportsAny: false,
                supportsAll: false,
                supportsAdjacent: false,
                supportsWithin: true);

            AddFieldRegular(
                owner,
                executionOptions,
                sqlExecutionStep,
                od,
                columnNamePrefix + "ViewPeriod",
                "string",
                "{res:fenladex_koopop_zichtperiode}",
                true,
                sourcePathPrefix + "originalData.meta.*.zichtperiode",
                canScan: false,
                canSearch: true,
                canSort: false,
                "w.zichtperiode",
                supportsContains: false,
                supportsEquals: false,
                supportsNotEquals: false,
                supportsAny: false,
                supportsAll: false,
                supportsAdjacent: false,
                supportsWithin: true);

            AddFieldRegular(
                owner,
                executionOptions,
                sqlExecutionStep,
                od,
                columnNamePrefix + "ValidPeriodNetherlands",
                "string",
                "{res:fenladex_koopop_geldigheidsperiodenederland}",
                true,
                sourcePathPrefix + "originalData.meta.*.geldigheidsperiodeNederland",
                canScan: false,
                canSearch: true,
                canSort: false,
                "w.geldigheidsperiodeNederland",
                supportsContains: false,
                supportsEquals: false,
                supportsNotEquals: false,
                supportsAny: false,
                supportsAll: false,
                supportsAdjacent: false,
                supportsWithin: true);

            AddFieldRegular(
                owner,
                executionOptions,
                sqlExecutionStep,
                od,
                columnNamePrefix + "ValidPeriodBonaire",
                "string",
                "{res:fenladex_koopop_geldigheidsperiodebonaire}",
                true,
                sourcePathPrefix + "originalData.meta.*.geldigheidsperiodeBonaire",
                canScan: false,
                canSearch: true,
                canSort: false,
                "w.geldigheidsperiodeBonaire",
                supportsContains: false,
                supportsEquals: false,
                supportsNotEquals: false,
                supportsAny: false,
                supportsAll: false,
                supportsAdjacent: false,
                supportsWithin: true);

            AddFieldRegular(
                owner,
                executionOptions,
                sqlExecutionStep,
                od,
                columnNamePrefix + "ValidPeriodSintEustatius",
                "string",
                "{res:fenladex_koopop_geldigheidsperiodesinteustatius}",
                true,
                sourcePathPrefix + "originalData.meta.*.geldigheidsperiodeSintEustatius",
                canScan: false,
                canSearch: true,
                canSort: false,
                "w.geldigheidsperiodeSintEustatius",
                supportsContains: false,
                supportsEquals: false,
                supportsNotEquals: false,
                supportsAny: false,
                supportsAll: false,
                supportsAdjacent: false,
                supportsWithin: true);

            AddFieldRegular(
                owner,
                executionOptions,
                sqlExecutionStep,
                od,
                columnNamePrefix + "ValidPeriodSaba",
                "string",
                "{res:fenladex_koopop_geldigheidsperiodesaba}",
                true,
                sourcePathPrefix + "originalData.meta.*.geldigheidsperiodeSaba",
                canScan: false,
                canSearch: true,
                canSort: false,
                "w.geldigheidsperiodeSaba",
                supportsContains: false,
                supportsEquals: false,
                supportsNotEquals: false,
                supportsAny: false,
                supportsAll: false,
                supportsAdjacent: false,
                supportsWithin: true);

            AddFieldRegular(
                owner,
                executionOptions,
                sqlExecutionStep,
                od,
                columnNamePrefix + "ValidPeriodAruba",
                "string",
                "{res:fenladex_koopop_geldigheidsperiodearuba}",
                true,
                sourcePathPrefix + "originalData.meta.*.geldigheidsperiodeAruba",
                canScan: false,
                canSearch: true,
                canSort: false,
                "w.geldigheidsperiodeAruba",
                supportsContains: false,
                supportsEquals: false,
                supportsNotEquals: false,
                supportsAny: false,
                supportsAll: false,
                supportsAdjacent: false,
                supportsWithin: true);

            AddFieldRegular(
                owner,
                executionOptions,
                sqlExecutionStep,
                od,
                columnNamePrefix + "ValidPeriodCuracao",
                "string",
                "{res:fenladex_koopop_geldigheidsperiodecuracao}",
                true,
                sourcePathPrefix + "originalData.meta.*.geldigheidsperiodeCuracao",
                canScan: false,
                canSearch: true,
                canSort: false,
                "w.geldigheidsperiodeCuracao",
                supportsContains: false,
                supportsEquals: false,
                supportsNotEquals: false,
                supportsAny: false,
                supportsAll: false,
                supportsAdjacent: false,
                supportsWithin: true);

            AddFieldRegular(
                owner,
                executionOptions,
                sqlExecutionStep,
                od,
                columnNamePrefix + "ValidPeriodSintMaarten",
                "string",
                "{res:fenladex_koopop_geldigheidsperiodesintmaarten}",
                true,
                sourcePathPrefix + "originalData.meta.*.geldigheidsperiodeSintMaarten",
                canScan: false,
                canSearch: true,
                canSort: false,
                "w.geldigheidsperiodeSintMaarten",
                supportsContains: false,
                supportsEquals: false,
                supportsNotEquals: false,
                supportsAny: false,
                supportsAll: false,
                supportsAdjacent: false,
                supportsWithin: true);

            // VerdictText can be searched but not scanned or sorted. Of equals, not-equals,
            // contains, any, all and adjacent, only contains remains on.
            AddFieldRegular(
                owner,
                executionOptions,
                sqlExecutionStep,
                od,
                columnNamePrefix + "VerdictText",
                "string",
                "{res:fenladex_koopop_uitspraaktekst}",
                true,
                sourcePathPrefix + "originalData.meta.*.uitspraaktekst",
                canScan: false,
                canSearch: true,
                canSort: false,
                filterName: "w.uitspraaktekst",
                supportsEquals: false,
                supportsNotEquals: false,
                supportsAny: false,
                supportsAll: false,
                supportsAdjacent: false);

            AddFieldRegular(
                owner,
                executionOptions,
                sqlExecutionStep,
                od,
                columnNamePrefix + "ProductHtml",
                "string",
                "{res:fenladex_koopop_producthtml}",
                true,
                sourcePathPrefix + "originalData.meta.*.productHTML",
                canScan: false,
                canSearch: true,
                canSort: false,
                "w.productHTML",
                supportsEquals: false,
                supportsNotEquals: false,
                supportsAny: false,
                supportsAll: false,
                supportsAdjacent: false);

            // LocationPoint has the same shape as the period columns: it is search-only and within
            // is its sole operator.
            AddFieldRegular(
                owner,
                executionOptions,
                sqlExecutionStep,
                od,
                columnNamePrefix + "LocationPoint",
                "string",
                "{res:fenladex_koopop_locatiepunt}",
                true,
                sourcePathPrefix + "originalData.meta.*.locatiepunt",
                canScan: false,
                canSearch: true,
                canSort: false,
                "w.locatiepunt",
                supportsContains: false,
                supportsEquals: false,
                supportsNotEquals: false,
                supportsAny: false,
                supportsAll: false,
                supportsAdjacent: false,
                supportsWithin: true);

            // ProductArea filters through c.product-area, the same index that GetCqlQuery fixes to
            // SruProductArea. A filter on this column therefore ends up inside the parenthesised
            // base CQL, joined by AND to that fixed clause.
            AddFieldRegular(
                owner,
                executionOptions,
                sqlExecutionStep,
                od,
                columnNamePrefix + "ProductArea",
                "string",
                "{res:fenladex_koopop_product_area}",
                true,
                sourcePathPrefix + "originalData.meta.tpmeta.product-area",
                canScan: true,
                canSearch: true,
                canSort: true,
                "c.product-area");

            AddFieldRegular(
                owner,
                executionOptions,
                sqlExecutionStep,
                od,
                columnNamePrefix + "ContentArea",
                "string",
                "{res:fenladex_koopop_content_area}",
                true,
                sourcePathPrefix + "originalData.meta.tpmeta.content-area",
                canScan: true,
                canSearch: true,
                canSort: true,
                "c.content-area");

            // The cd. index family starts here. DerivedMunicipality is a plain string column with
            // the default operators.
            AddFieldRegular(
                owner,
                executionOptions,
                sqlExecutionStep,
                od,
                columnNamePrefix + "DerivedMunicipality",
                "string",
                "{res:fenladex_koopop_afgeleidegemeente}",
                true,
                sourcePathPrefix + "originalData.meta.*.afgeleideGemeente",
                canScan: true,
                canSearch: true,
                canSort: true,
                "cd.afgeleideGemeente");

            // WorkChangeDate and ExpressionChangeDate read named tpmeta elements and use the
            // datetime operator block against cd. indexes.
            AddFieldRegular(
                owner,
                executionOptions,
                sqlExecutionStep,
                od,
                columnNamePrefix + "WorkChangeDate",
                "datetime",
                "{res:fenladex_koopop_datumtijdstipwijzigingwork}",
                true,
                sourcePathPrefix + "originalData.meta.tpmeta.datumTijdstipWijzigingWork",
                canScan: true,
                canSearch: true,
                canSort: true,
                filterName: "cd.datumTijdstipWijzigingWork",
                supportsLessThan: true,
                supportsAdjacent: false,
                supportsEquals: true,
                supportsNotEquals: true,
                supportsGreaterThan: true,
                supportsContains: true,
                supportsAll: false,
                supportsAny: false,
                supportsWithin: false);

            AddFieldRegular(
                owner,
                executionOptions,
                sqlExecutionStep,
                od,
                columnNamePrefix + "ExpressionChangeDate",
                "datetime",
                "{res:fenladex_koopop_datumtijdstipwijzigingexpression}",
                true,
                sourcePathPrefix + "originalData.meta.tpmeta.datumTijdstipWijzigingExpression",
                canScan: true,
                canSearch: true,
                canSort: true,
                filterName: "cd.datumTijdstipWijzigingExpression",
                supportsLessThan: true,
                supportsAdjacent: false,
                supportsEquals: true,
                supportsNotEquals: true,
                supportsGreaterThan: true,
                supportsContains: true,
                supportsAll: false,
                supportsAny: false,
                supportsWithin: false);

            // DerivedLocationArea is search-only, with within as its only operator, like the
            // period columns.
            AddFieldRegular(
                owner,
                executionOptions,
                sqlExecutionStep,
                od,
                columnNamePrefix + "DerivedLocationArea",
                "string",
                "{res:fenladex_koopop_afgeleidelocatiegebied}",
                true,
                sourcePathPrefix + "originalData.meta.*.afgeleideLocatieGebied",
                canScan: false,
                canSearch: true,
                canSort: false,
                "cd.afgeleideLocatieGebied",
                supportsContains: false,
                supportsEquals: false,
                supportsNotEquals: false,
                supportsAny: false,
                supportsAll: false,
                supportsAdjacent: false,
                supportsWithin: true);

            // The v. indexes (ecli, instantieType, inhoudsindicatie) are marked searchable, but
            // every listed operator is false. Less-than, greater-than and within keep their
            // default of false.
            AddFieldRegular(
                owner,
                executionOptions,
                sqlExecutionStep,
                od,
                columnNamePrefix + "Ecli",
                "string",
                "{res:fenladex_koopop_ecli}",
                true,
                sourcePathPrefix + "originalData.meta.*.ecli",
                canScan: false,
                canSearch: true,
                canSort: false,
                "v.ecli",
                supportsContains: false,
                supportsEquals: false,
                supportsNotEquals: false,
                supportsAny: false,
                supportsAll: false,
                supportsAdjacent: false);

            AddFieldRegular(
                owner,
                executionOptions,
                sqlExecutionStep,
                od,
                columnNamePrefix + "InstanceType",
                "string",
                "{res:fenladex_koopop_instantietyp}",
                true,
                sourcePathPrefix + "originalData.meta.*.instantieTyp",
                canScan: false,
                canSearch: true,
                canSort: false,
                "v.instantieType",
                supportsContains: false,
                supportsEquals: false,
                supportsNotEquals: false,
                supportsAny: false,
                supportsAll: false,
                supportsAdjacent: false);

            AddFieldRegular(
                owner,
                executionOptions,
                sqlExecutionStep,
                od,
                columnNamePrefix + "ContentIndication",
                "string",
                "{res:fenladex_koopop_inhoudsindicatie}",
                true,
                sourcePathPrefix + "originalData.meta.*.inhoudsindicatie",
                canScan: false,
                canSearch: true,
                canSort: false,
                "v.inhoudsindicatie",
                supportsContains: false,
                supportsEquals: false,
                supportsNotEquals: false,
                supportsAny: false,
                supportsAll: false,
                supportsAdjacent: false);

            // Area-marking columns pass null as filterName, so no CQL index name is attached to
            // them. They are searchable with only within on, and each path walks
            // tpmeta.gebiedsmarkering.* to a named member.
            AddFieldRegular(
                owner,
                executionOptions,
                sqlExecutionStep,
                od,
                columnNamePrefix + "AreaMarkingCadastralSection",
                "string",
                "{res:fenladex_koopnl_gebiedsmarkering_kadastrale_sectie}",
                true,
                sourcePathPrefix + "originalData.meta.tpmeta.gebiedsmarkering.*.kadastraleSectie",
                canScan: false,
                canSearch: true,
                canSort: false,
                null,
                supportsContains: false,
                supportsEquals: false,
                supportsNotEquals: false,
                supportsAny: false,
                supportsAll: false,
                supportsAdjacent: false,
                supportsWithin: true);

            AddFieldRegular(
                owner,
                executionOptions,
                sqlExecutionStep,
                od,
                columnNamePrefix + "AreaMarkingGeometry",
                "string",
                "{res:fenladex_koopnl_gebiedsmarkering_geometrie}",
                true,
                sourcePathPrefix + "originalData.meta.tpmeta.gebiedsmarkering.*.geometrie",
                canScan: false,
                canSearch: true,
                canSort: false,
                null,
                supportsContains: false,
                supportsEquals: false,
                supportsNotEquals: false,
                supportsAny: false,
                supportsAll: false,
                supportsAdjacent: false,
                supportsWithin: true);

            AddFieldRegular(
                owner,
                executionOptions,
                sqlExecutionStep,
                od,
                columnNamePrefix + "AreaMarkingGeometryLabel",
                "string",
                "{res:fenladex_koopnl_gebiedsmarkering_geometrie_label}",
                true,
                sourcePathPrefix + "originalData.meta.tpmeta.gebiedsmarkering.*.geometrieLabel",
                canScan: false,
                canSearch: true,
                canSort: false,
                null,
                supportsContains: false,
                supportsEquals: false,
                supportsNotEquals: false,
                supportsAny: false,
                supportsAll: false,
                supportsAdjacent: false,
                supportsWithin: true);

            AddFieldRegular(
                owner,
                executionOptions,
                sqlExecutionStep,
                od,
                columnNamePrefix + "AreaMarkingHectometreNumber",
                "string",
                "{res:fenladex_koopnl_gebiedsmarkering_hectometernummer}",
                true,
                sourcePathPrefix + "originalData.meta.tpmeta.gebiedsmarkering.*.hectometernummer",
                canScan: false,
                canSearch: true,
                canSort: false,
                null,
                supportsContains: false,
                supportsEquals: false,
                supportsNotEquals: false,
                supportsAny: false,
                supportsAll: false,
                supportsAdjacent: false,
                supportsWithin: true);

            AddFieldRegular(
                owner,
                executionOptions,
                sqlExecutionStep,
                od,
                columnNamePrefix + "AreaMarkingHouseCharacter",
                "string",
                "{res:fenladex_koopnl_gebiedsmarkering_huisletter}",
                true,
                sourcePathPrefix + "originalData.meta.tpmeta.gebiedsmarkering.*.huisletter",
                canScan: false,
                canSearch: true,
                canSort: false,
                null,
                supportsContains: false,
                supportsEquals: false,
                supportsNotEquals: false,
                supportsAny: false,
                supportsAll: false,
                supportsAdjacent: false,
                supportsWithin: true);

            AddFieldRegular(
                owner,
                executionOptions,
                sqlExecutionStep,
                od,
                columnNamePrefix + "AreaMarkingHouseNumber",
                "string",
                "{res:fenladex_koopnl_gebiedsmarkering_huisnummer}",
                true,
                sourcePathPrefix + "originalData.meta.tpmeta.gebiedsmarkering.*.huisnummer",
                canScan: false,
                canSearch: true,
                canSort: false,
                null,
                supportsContains: false,
                supportsEquals: false,
                supportsNotEquals: false,
                supportsAny: false,
                supportsAll: false,
                supportsAdjacent: false,
                supportsWithin: true);

            AddFieldRegular(
                owner,
                executionOptions,
                sqlExecutionStep,
                od,
                columnNamePrefix + "AreaMarkingHouseNumberAddition",
                "string",
                "{res:fenladex_koopnl_gebiedsmarkering_huisnummer_toevoeging}",
                true,
                sourcePathPrefix + "originalData.meta.tpmeta.gebiedsmarkering.*.huisnummerToevoeging",
                canScan: false,
                canSearch: true,
                canSort: false,
                null,
                supportsContains: false,
                supportsEquals: false,
                supportsNotEquals: false,
                supportsAny: false,
                supportsAll: false,
                supportsAdjacent: false,
                supportsWithin: true);

            AddFieldRegular(
                owner,
                executionOptions,
                sqlExecutionStep,
                od,
                columnNamePrefix + "AreaMarkingLocatedInMunicipality",
                "string",
                "{res:fenladex_koopnl_gebiedsmarkering_ligt_in_gemeente}",
                true,
                sourcePathPrefix + "originalData.meta.tpmeta.gebiedsmarkering.*.ligtInGemeente",
                canScan: false,
                canSearch: true,
                canSort: false,
                null,
                supportsContains: false,
                supportsEquals: false,
                supportsNotEquals: false,
                supportsAny: false,
                supportsAll: false,
                supportsAdjacent: false,
                supportsWithin: true);

            AddFieldRegular(
                owner,
                executionOptions,
                sqlExecutionStep,
                od,
                columnNamePrefix + "AreaMarkingLocationArea",
                "string",
                "{res:fenladex_koopnl_gebiedsmarkering_locatiegebied}",
                true,
                sourcePathPrefix + "originalData.meta.tpmeta.gebiedsmarkering.*.locatiegebied",
                canScan: false,
                canSearch: true,
                canSort: false,
                null,
                supportsContains: false,
                supportsEquals: false,
                supportsNotEquals: false,
                supportsAny: false,
                supportsAll: false,
                supportsAdjacent: false,
                supportsWithin: true);

            AddFieldRegular(
                owner,
                executionOptions,
                sqlExecutionStep,
                od,
                columnNamePrefix + "AreaMarkingLocationPoint",
                "string",
                "{res:fenladex_koopnl_gebiedsmarkering_locatiepunt}",
                true,
                sourcePathPrefix + "originalData.meta.tpmeta.gebiedsmarkering.*.locatiepunt",
                canScan: false,
                canSearch: true,
                canSort: false,
                null,
                supportsContains: false,
                supportsEquals: false,
                supportsNotEquals: false,
                supportsAny: false,
                supportsAll: false,
                supportsAdjacent: false,
                supportsWithin: true);

            AddFieldRegular(
                owner,
                executionOptions,
                sqlExecutionStep,
                od,
                columnNamePrefix + "AreaMarkingLotNumber",
                "string",
                "{res:fenladex_koopnl_gebiedsmarkering_perceelnummer}",
                true,
                sourcePathPrefix + "originalData.meta.tpmeta.gebiedsmarkering.*.perceelnummer",
                canScan: false,
                canSearch: true,
                canSort: false,
                null,
                supportsContains: false,
                supportsEquals: false,
                supportsNotEquals: false,
                supportsAny: false,
                supportsAll: false,
                supportsAdjacent: false,
                supportsWithin: true);

            AddFieldRegular(
                owner,
                executionOptions,
                sqlExecutionStep,
                od,
                columnNamePrefix + "AreaMarkingPostcode",
                "string",
                "{res:fenladex_koopnl_gebiedsmarkering_postcode}",
                true,
                sourcePathPrefix + "originalData.meta.tpmeta.gebiedsmarkering.*.postcode",
                canScan: false,
                canSearch: true,
                canSort: false,
                null,
                supportsContains: false,
                supportsEquals: false,
                supportsNotEquals: false,
                supportsAny: false,
                supportsAll: false,
                supportsAdjacent: false,
                supportsWithin: true);

            AddFieldRegular(
                owner,
                executionOptions,
                sqlExecutionStep,
                od,
                columnNamePrefix + "AreaMarkingProvinceName",
                "string",
                "{res:fenladex_koopnl_gebiedsmarkering_provincienaam}",
                true,
                sourcePathPrefix + "originalData.meta.tpmeta.gebiedsmarkering.*.provincienaam",
                canScan: false,
                canSearch: true,
                canSort: false,
                null,
                supportsContains: false,
                supportsEquals: false,
                supportsNotEquals: false,
                supportsAny: false,
                supportsAll: false,
                supportsAdjacent: false,
                supportsWithin: true);

            AddFieldRegular(
                owner,
                executionOptions,
                sqlExecutionStep,
                od,
                columnNamePrefix + "AreaMarkingResidence",
                "string",
                "{res:fenladex_koopnl_gebiedsmarkering_woonplaats}",
                true,
                sourcePathPrefix + "originalData.meta.tpmeta.gebiedsmarkering.*.woonplaats",
                canScan: false,
                canSearch: true,
                canSort: false,
                null,
                supportsContains: false,
                supportsEquals: false,
                supportsNotEquals: false,
                supportsAny: false,
                supportsAll: false,
                supportsAdjacent: false,
                supportsWithin: true);

            AddFieldRegular(
                owner,
                executionOptions,
                sqlExecutionStep,
                od,
                columnNamePrefix + "AreaMarkingRoadNumber",
                "string",
                "{res:fenladex_koopnl_gebiedsmarkering_wegnummer}",
                true,
                sourcePathPrefix + "originalData.meta.tpmeta.gebiedsmarkering.*.wegnummer",
                canScan: false,
                canSearch: true,
                canSort: false,
                null,
                supportsContains: false,
                supportsEquals: false,
                supportsNotEquals: false,
                supportsAny: false,
                supportsAll: false,
                supportsAdjacent: false,
                supportsWithin: true);

            // AreaMarkingScheme and AreaMarkingType read scheme and type directly under
            // gebiedsmarkering, without the '*' step that the other area-marking paths use.
            AddFieldRegular(
                owner,
                executionOptions,
                sqlExecutionStep,
                od,
                columnNamePrefix + "AreaMarkingScheme",
                "string",
                "{res:fenladex_koopnl_gebiedsmarkering_scheme}",
                true,
                sourcePathPrefix + "originalData.meta.tpmeta.gebiedsmarkering.scheme",
                canScan: false,
                canSearch: true,
                canSort: false,
                null,
                supportsContains: false,
                supportsEquals: false,
                supportsNotEquals: false,
                supportsAny: false,
                supportsAll: false,
                supportsAdjacent: false,
                supportsWithin: true);

            AddFieldRegular(
                owner,
                executionOptions,
                sqlExecutionStep,
                od,
                columnNamePrefix + "AreaMarkingStreetName",
                "string",
                "{res:fenladex_koopnl_gebiedsmarkering_straatnaam}",
                true,
                sourcePathPrefix + "originalData.meta.tpmeta.gebiedsmarkering.*.straatnaam",
                canScan: false,
                canSearch: true,
                canSort: false,
                null,
                supportsContains: false,
                supportsEquals: false,
                supportsNotEquals: false,
                supportsAny: false,
                supportsAll: false,
                supportsAdjacent: false,
                supportsWithin: true);

            AddFieldRegular(
                owner,
                executionOptions,
                sqlExecutionStep,
                od,
                columnNamePrefix + "AreaMarkingType",
                "string",
                "{res:fenladex_koopnl_gebiedsmarkering_type}",
                true,
                sourcePathPrefix + "originalData.meta.tpmeta.gebiedsmarkering.type",
                canScan: false,
                canSearch: true,
                canSort: false,
                null,
                supportsContains: false,
                supportsEquals: false,
                supportsNotEquals: false,
                supportsAny: false,
                supportsAll: false,
                supportsAdjacent: false,
                supportsWithin: true);

            AddFieldRegular(
                owner,
                executionOptions,
                sqlExecutionStep,
                od,
                columnNamePrefix + "AreaMarkingWaterAuthorityName",
                "string",
                "{res:fenladex_koopnl_gebiedsmarkering_waterschapsnaam}",
                true,
                sourcePathPrefix + "originalData.meta.tpmeta.gebiedsmarkering.*.waterschapsnaam",
                canScan: false,
                canSearch: true,
                canSort: false,
                null,
                supportsContains: false,
                supportsEquals: false,
                supportsNotEquals: false,
                supportsAny: false,
                supportsAll: false,
                supportsAdjacent: false,
                supportsWithin: true);

            // Display-only columns: scan, search and sort are off and every operator flag is
            // false, so these columns only carry values read from the response.
            // AuthorityResourceIdentifier reads the resourceIdentifier member of
            // owmskern.authority.
            AddFieldRegular(
                owner,
                executionOptions,
                sqlExecutionStep,
                od,
                columnNamePrefix + "AuthorityResourceIdentifier",
                "string",
                "{res:fenladex_koopnl_authority_resource_identifier}",
                true,
                sourcePathPrefix + "originalData.meta.owmskern.authority.resourceIdentifier",
                canScan: false,
                canSearch: false,
                canSort: false,
                null,
                supportsContains: false,
                supportsEquals: false,
                supportsNotEquals: false,
                supportsAny: false,
                supportsAll: false,
                supportsAdjacent: false);

            // CoverHasVersion reads the same hasVersion element as HasVersion, but unsplit and as
            // a string. The element's raw value is thus available next to the
            // '$'/resourceIdentifier pair.
            AddFieldRegular(
                owner,
                executionOptions,
                sqlExecutionStep,
                od,
                columnNamePrefix + "CoverHasVersion",
                "string",
                "{res:fenladex_koopnl_has_version}",
                true,
                sourcePathPrefix + "originalData.meta.owmsmantel.hasVersion",
                canScan: false,
                canSearch: false,
                canSort: false,
                null,
                supportsContains: false,
                supportsEquals: false,
                supportsNotEquals: false,
                supportsAny: false,
                supportsAll: false,
                supportsAdjacent: false);

            // CreatorAlt exposes owmskern.creator directly, without the '$'/scheme split done for
            // Creator. Its null filterName attaches no CQL index, while scan, search and sort stay
            // on.
            AddFieldRegular(
                owner,
                executionOptions,
                sqlExecutionStep,
                od,
                columnNamePrefix + "CreatorAlt",
                "string",
                "{res:fenladex_koopop_creator}",
                true,
                sourcePathPrefix + "originalData.meta.owmskern.creator",
                canScan: true,
                canSearch: true,
                canSort: true,
                null);

            // The enrichedData paths (DataUrl, PreferredEnUrl, ItemUrlManifestation,
            // PreferredPublicationUrl, Timestamp) read members that sit beside originalData in the
            // gzd object. All of them are display-only.
            AddFieldRegular(
                owner,
                executionOptions,
                sqlExecutionStep,
                od,
                columnNamePrefix + "DataUrl",
                "string",
                "{res:fenladex_koopnl_data_url}",
                true,
                sourcePathPrefix + "enrichedData.url",
                canScan: false,
                canSearch: false,
                canSort: false,
                null,
                supportsContains: false,
                supportsEquals: false,
                supportsNotEquals: false,
                supportsAny: false,
                supportsAll: false,
                supportsAdjacent: false);

            AddFieldRegular(
                owner,
                executionOptions,
                sqlExecutionStep,
                od,
                columnNamePrefix + "PreferredEnUrl",
                "string",
                "{res:fenladex_koopnl_preferred_en_url}",
                true,
                sourcePathPrefix + "enrichedData.preferred-enUrl",
                canScan: false,
                canSearch: false,
                canSort: false,
                null,
                supportsContains: false,
                supportsEquals: false,
                supportsNotEquals: false,
                supportsAny: false,
                supportsAll: false,
                supportsAdjacent: false);

            // EffectArea columns walk tpmeta.effectgebied.* in the same way the area-marking
            // columns walk gebiedsmarkering.*. They are searchable with within as their only
            // operator.
            AddFieldRegular(
                owner,
                executionOptions,
                sqlExecutionStep,
                od,
                columnNamePrefix + "EffectAreaGeometry",
                "string",
                "{res:fenladex_koopnl_effectgebied_geometrie}",
                true,
                sourcePathPrefix + "originalData.meta.tpmeta.effectgebied.*.geometrie",
                canScan: false,
                canSearch: true,
                canSort: false,
                null,
                supportsContains: false,
                supportsEquals: false,
                supportsNotEquals: false,
                supportsAny: false,
                supportsAll: false,
                supportsAdjacent: false,
                supportsWithin: true);

            AddFieldRegular(
                owner,
                executionOptions,
                sqlExecutionStep,
                od,
                columnNamePrefix + "EffectAreaGeometryLabel",
                "string",
                "{res:fenladex_koopnl_effectgebied_geometrielabel}",
                true,
                sourcePathPrefix + "originalData.meta.tpmeta.effectgebied.*.geometrielabel",
                canScan: false,
                canSearch: true,
                canSort: false,
                null,
                supportsContains: false,
                supportsEquals: false,
                supportsNotEquals: false,
                supportsAny: false,
                supportsAll: false,
                supportsAdjacent: false,
                supportsWithin: true);

            AddFieldRegular(
                owner,
                executionOptions,
                sqlExecutionStep,
                od,
                columnNamePrefix + "EffectAreaLocationArea",
                "string",
                "{res:fenladex_koopnl_effectgebied_locatie_gebied}",
                true,
                sourcePathPrefix + "originalData.meta.tpmeta.effectgebied.*.effectlocatiegebied",
                canScan: false,
                canSearch: true,
                canSort: false,
                null,
                supportsContains: false,
                supportsEquals: false,
                supportsNotEquals: false,
                supportsAny: false,
                supportsAll: false,
                supportsAdjacent: false,
                supportsWithin: true);

            // InstancePlace reads a single tpmeta element. It is search-only with within on and
            // has no CQL index name.
            AddFieldRegular(
                owner,
                executionOptions,
                sqlExecutionStep,
                od,
                columnNamePrefix + "InstancePlace",
                "string",
                "{res:fenladex_koopnl_instantieplaats}",
                true,
                sourcePathPrefix + "originalData.meta.tpmeta.instantiePlaats",
                canScan: false,
                canSearch: true,
                canSort: false,
                null,
                supportsContains: false,
                supportsEquals: false,
                supportsNotEquals: false,
                supportsAny: false,
                supportsAll: false,
                supportsAdjacent: false,
                supportsWithin: true);

            AddFieldRegular(
                owner,
                executionOptions,
                sqlExecutionStep,
                od,
                columnNamePrefix + "ItemUrlManifestation",
                "string",
                "{res:fenladex_koopnl_item_url_manifestation}",
                true,
                sourcePathPrefix + "enrichedData.itemUrl.manifestation",
                canScan: false,
                canSearch: false,
                canSort: false,
                null,
                supportsContains: false,
                supportsEquals: false,
                supportsNotEquals: false,
                supportsAny: false,
                supportsAll: false,
                supportsAdjacent: false);

            // Ljn follows the search-only, within-only shape with a null filter name.
            AddFieldRegular(
                owner,
                executionOptions,
                sqlExecutionStep,
                od,
                columnNamePrefix + "Ljn",
                "string",
                "{res:fenladex_koopnl_ljn}",
                true,
                sourcePathPrefix + "originalData.meta.tpmeta.ljn",
                canScan: false,
                canSearch: true,
                canSort: false,
                null,
                supportsContains: false,
                supportsEquals: false,
                supportsNotEquals: false,
                supportsAny: false,
                supportsAll: false,
                supportsAdjacent: false,
                supportsWithin: true);

            // NumberOfPages is typed int32 and display-only, so values are converted to a number
            // but never filtered on the server.
            AddFieldRegular(
                owner,
                executionOptions,
                sqlExecutionStep,
                od,
                columnNamePrefix + "NumberOfPages",
                "int32",
                "{res:fenladex_koopnl_number_of_pages}",
                true,
                sourcePathPrefix + "originalData.meta.tpmeta.aantalpaginas",
                canScan: false,
                canSearch: false,
                canSort: false,
                null,
                supportsContains: false,
                supportsEquals: false,
                supportsNotEquals: false,
                supportsAny: false,
                supportsAll: false,
                supportsAdjacent: false);

            AddFieldRegular(
                owner,
                executionOptions,
                sqlExecutionStep,
                od,
                columnNamePrefix + "PreferredPublicationUrl",
                "string",
                "{res:fenladex_koopnl_preferred_publication_url}",
                true,
                sourcePathPrefix + "enrichedData.preferredUrl",
                canScan: false,
                canSearch: false,
                canSort: false,
                null,
                supportsContains: false,
                supportsEquals: false,
                supportsNotEquals: false,
                supportsAny: false,
                supportsAll: false,
                supportsAdjacent: false);

            AddFieldRegular(
                owner,
                executionOptions,
                sqlExecutionStep,
                od,
                columnNamePrefix + "ProductNameResourceIdentifier",
                "string",
                "{res:fenladex_koopnl_product_resource_identifier}",
                true,
                sourcePathPrefix + "originalData.meta.tpmeta.uniformeProductnaam.resourceIdentifier",
                canScan: false,
                canSearch: false,
                canSort: false,
                null,
                supportsContains: false,
                supportsEquals: false,
                supportsNotEquals: false,
                supportsAny: false,
                supportsAll: false,
                supportsAdjacent: false);

            // RecordPosition puts two more ancestor steps after sourcePathPrefix. On the entry
            // table the path is ::ancestor.::ancestor.recordPosition; on the enrichment table,
            // where the prefix already holds two steps, it has four, which accounts for that
            // table's deeper base path.
            AddFieldRegular(
                owner,
                executionOptions,
                sqlExecutionStep,
                od,
                columnNamePrefix + "RecordPosition",
                "int32",
                "{res:fenladex_koopnl_record_position}",
                true,
                sourcePathPrefix + "::ancestor.::ancestor.recordPosition",
                canScan: false,
                canSearch: false,
                canSort: false,
                null,
                supportsContains: false,
                supportsEquals: false,
                supportsNotEquals: false,
                supportsAny: false,
                supportsAll: false,
                supportsAdjacent: false);

            AddFieldRegular(
                owner,
                executionOptions,
                sqlExecutionStep,
                od,
                columnNamePrefix + "ResidenceCity",
                "string",
                "{res:fenladex_koopnl_woonplaats}",
                true,
                sourcePathPrefix + "originalData.meta.tpmeta.woonplaats",
                canScan: false,
                canSearch: true,
                canSort: false,
                null,
                supportsContains: false,
                supportsEquals: false,
                supportsNotEquals: false,
                supportsAny: false,
                supportsAll: false,
                supportsAdjacent: false,
                supportsWithin: true);

            // SpatialResourceIdentifier reads the resourceIdentifier member of owmskern.spatial,
            // which the Spatial scheme split does not expose.
            AddFieldRegular(
                owner,
                executionOptions,
                sqlExecutionStep,
                od,
                columnNamePrefix + "SpatialResourceIdentifier",
                "string",
                "{res:fenladex_koopnl_spatial_resource_identifier}",
                true,
                sourcePathPrefix + "originalData.meta.owmskern.spatial.resourceIdentifier",
                canScan: false,
                canSearch: false,
                canSort: false,
                null,
                supportsContains: false,
                supportsEquals: false,
                supportsNotEquals: false,
                supportsAny: false,
                supportsAll: false,
                supportsAdjacent: false);

            AddFieldRegular(
                owner,
                executionOptions,
                sqlExecutionStep,
                od,
                columnNamePrefix + "StreetName",
                "string",
                "{res:fenladex_koopnl_straatnaam}",
                true,
                sourcePathPrefix + "originalData.meta.tpmeta.straatnaam",
                canScan: false,
                canSearch: true,
                canSort: false,
                null,
                supportsContains: false,
                supportsEquals: false,
                supportsNotEquals: false,
                supportsAny: false,
                supportsAll: false,
                supportsAdjacent: false,
                supportsWithin: true);

            // SubjectAlt is the unsplit counterpart of Subject over owmsmantel.subject, with scan,
            // search and sort on and no CQL index name.
            AddFieldRegular(
                owner,
                executionOptions,
                sqlExecutionStep,
                od,
                columnNamePrefix + "SubjectAlt",
                "string",
                "{res:fenladex_koopop_subject}",
                true,
                sourcePathPrefix + "originalData.meta.owmsmantel.subject",
                canScan: true,
                canSearch: true,
                canSort: true,
                null);

            // TitleAlt goes through AddFieldScheme rather than AddFieldOptionalLang. It gives
            // TitleAltScheme and TitleAlt from ...title.scheme and ...title.$, next to Title and
            // TitleLanguage over the same element.
            AddFieldScheme(
                owner,
                executionOptions,
                sqlExecutionStep,
                od,
                columnNamePrefix + "TitleAlt",
                "string",
                "{res:fenladex_koopop_title}",
                true,
                sourcePathPrefix + "originalData.meta.owmskern.title",
                canScan: true,
                canSearch: true,
                canSort: true,
                null);

            // Timestamp is read from enrichedData as datetimeoffset and is display-only.
            AddFieldRegular(
                owner,
                executionOptions,
                sqlExecutionStep,
                od,
                columnNamePrefix + "Timestamp",
                "datetimeoffset",
                "{res:fenladex_koopnl_timestamp}",
                true,
                sourcePathPrefix + "enrichedData.timestamp",
                canScan: false,
                canSearch: false,
                canSort: false,
                null,
                supportsContains: false,
                supportsEquals: false,
                supportsNotEquals: false,
                supportsAny: false,
                supportsAll: false,
                supportsAdjacent: false);

            // These AddFieldScheme calls take the unsplit branch, so each also creates a Scheme
            // companion column, for example AreaMarkingLocatedInProvinceScheme next to
            // AreaMarkingLocatedInProvince.
            AddFieldScheme(
                owner,
                executionOptions,
                sqlExecutionStep,
                od,
                columnNamePrefix + "AreaMarkingLocatedInProvince",
                "string",
                "{res:fenladex_koopnl_gebiedsmarkering_ligt_in_provincie}",
                true,
                sourcePathPrefix + "originalData.meta.tpmeta.gebiedsmarkering.*.ligtInProvincie",
                canScan: false,
                canSearch: true,
                canSort: false,
                null,
                supportsContains: false,
                supportsEquals: false,
                supportsNotEquals: false,
                supportsAny: false,
                supportsAll: false,
                supportsAdjacent: false,
                supportsWithin: true);

            AddFieldScheme(
                owner,
                executionOptions,
                sqlExecutionStep,
                od,
                columnNamePrefix + "AreaMarkingMunicipalityName",
                "string",
                "{res:fenladex_koopnl_gebiedsmarkering_gemeentenaam}",
                true,
                sourcePathPrefix + "originalData.meta.tpmeta.gebiedsmarkering.*.gemeentenaam",
                canScan: false,
                canSearch: true,
                canSort: false,
                null,
                supportsContains: false,
                supportsEquals: false,
                supportsNotEquals: false,
                supportsAny: false,
                supportsAll: false,
                supportsAdjacent: false,
                supportsWithin: true);

            // ProvinceAlt and PartyAlt read named tpmeta elements through the scheme split.
            // Province and Party, registered earlier, read '*' meta paths unsplit.
            AddFieldScheme(
                owner,
                executionOptions,
                sqlExecutionStep,
                od,
                columnNamePrefix + "ProvinceAlt",
                "string",
                "{res:fenladex_koopnl_provincie}",
                true,
                sourcePathPrefix + "originalData.meta.tpmeta.provincie",
                canScan: false,
                canSearch: true,
                canSort: false,
                null,
                supportsContains: false,
                supportsEquals: false,
                supportsNotEquals: false,
                supportsAny: false,
                supportsAll: false,
                supportsAdjacent: false,
                supportsWithin: true);

            AddFieldScheme(
                owner,
                executionOptions,
                sqlExecutionStep,
                od,
                columnNamePrefix + "PartyAlt",
                "string",
                "{res:fenladex_koopnl_party}",
                true,
                sourcePathPrefix + "originalData.meta.tpmeta.partij",
                canScan: false,
                canSearch: true,
                canSort: false,
                null,
                supportsContains: false,
                supportsEquals: false,
                supportsNotEquals: false,
                supportsAny: false,
                supportsAll: false,
                supportsAdjacent: false,
                supportsWithin: true);

            // DateEstablished is a string column over tpmeta.datumTotstandkoming. It is separate
            // from the datetime AchievementDate columns over the '*' path.
            AddFieldRegular(
                owner,
                executionOptions,
                sqlExecutionStep,
                od,
                columnNamePrefix + "DateEstablished",
                "string",
                "{res:fenladex_koopnl_datum_totstandkoming}",
                true,
                sourcePathPrefix + "originalData.meta.tpmeta.datumTotstandkoming",
                canScan: false,
                canSearch: true,
                canSort: false,
                null,
                supportsContains: false,
                supportsEquals: false,
                supportsNotEquals: false,
                supportsAny: false,
                supportsAll: false,
                supportsAdjacent: false,
                supportsWithin: true);

            // Publisher uses the scheme split but is display-only: every scan, search, sort and
            // operator flag is false.
            AddFieldScheme(
                owner,
                executionOptions,
                sqlExecutionStep,
                od,
                columnNamePrefix + "Publisher",
                "string",
                "{res:fenladex_koopop_publisher}",
                true,
                sourcePathPrefix + "originalData.meta.owmsmantel.publisher",
                canScan: false,
                canSearch: false,
                canSort: false,
                null,
                supportsContains: false,
                supportsEquals: false,
                supportsNotEquals: false,
                supportsAny: false,
                supportsAll: false,
                supportsAdjacent: false);

            // RequirementOfDecision reads tpmeta.vereisteVanBesluit through the scheme split. It
            // sits next to DecisionRequirement, which reads the '*' path as a regular column.
            AddFieldScheme(
                owner,
                executionOptions,
                sqlExecutionStep,
                od,
                columnNamePrefix + "RequirementOfDecision",
                "string",
                "{res:fenladex_koopnl_vereistevanbesluit}",
                true,
                sourcePathPrefix + "originalData.meta.tpmeta.vereisteVanBesluit",
                canScan: false,
                canSearch: true,
                canSort: false,
                null,
                supportsContains: false,
                supportsEquals: false,
                supportsNotEquals: false,
                supportsAny: false,
                supportsAll: false,
                supportsAdjacent: false,
                supportsWithin: true);
        }

        /// <summary>
        /// Builds the view list once per provider instance using double-checked locking. The
        /// unlocked test skips the lock once views is set. The test inside the lock stops a thread
        /// that waited for the lock from adding the Events view a second time after another thread
        /// has already published the list.
        /// </summary>
        public override PredefinedQueryDefinitions GetViews(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep)
        {
            if (views is null)
            {
                lock (viewsDoubleCheckedLocker)
                {
                    if (views is null)
                    {
                        // Starts from the base class's views. The local list is completed before
                        // it is assigned to the field at the end, so a thread that passes the
                        // outer check never sees a list without Events.
                        var views
                            = base.GetViews(owner, executionOptions, sqlExecutionStep);

                        // Events joins every calendar day, from 120 months before today's UTC date
                        // up to today, to EventsByDate for that day. Each day thus supplies the
                        // required date parameter. Url is built by appending ItemName to a fixed
                        // site address, and the calendar date is exposed as the Date column.
                        views
                            .Add(
                                owner,
                                executionOptions,
                                sqlExecutionStep,
                                catalogName: MainCatalog,
                                schemaName: VIEWS_SCHEMA,
                                name: "Events",
                                isPartitionSpecific: false,
                                query:
                                @"
select clr.day_date
       Date
,      ets.*
,      'https://zoek.officielebekendmakingen.nl/' || ets.ItemName Url
from   Calendar@DataDictionary clr
join   EventsByDate(clr.day_date) ets
where  clr.day_date >= add_months(trunc(sysdateutc), -120)
and    clr.day_date <= trunc(sysdateutc)
",
                                labelPlural: "{res:fenladex_koopnl_events}");

                        // Publication point: only after this assignment do later callers skip the
                        // lock and return the shared list.
                        this.views = views;
                    }
                }
            }

            return views;
        }

        /// <summary>
        /// Derives columns from the SRU explain response instead of the fixed list. It requests
        /// ApiBaseUrl with httpAccept=application/json and throws itgenkor001 on an empty body,
        /// itgenkor002 when deserialization yields null, and itgenkor006 when no index list is
        /// present. Nothing happens when ApiBaseUrl is empty.
        /// </summary>
        private void AddSruEntriesFieldsAutomated(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, ObjectDefinition od)
        {
            if (!String.IsNullOrEmpty(ApiBaseUrl))
            {
                var urlUsed = $"{ApiBaseUrl}?{SRU_PARAMETER_HTTP_ACCEPT}=application/json";

                // The explain document is fetched with AllUserEnabledMax30DaysSettings merged with
                // a temporary cache type and IsPublicDataSource, and retries are allowed.
                // callSafeNameOverrule names the call SruMetadata.
                var indexesJsonString
                    = Get(
                        owner,
                        executionOptions,
                        sqlExecutionStep,
                        relativeUrl: urlUsed,
                        mimeType: "application/json;charset=utf-8",
                        objectDefinition: null,
                        queryObject: null,
                        partitionCode: null,
                        cacheSettings:
                        PredefinedCacheSettings.AllUserEnabledMax30DaysSettings
                        .ClonePredefinedAndMerge(
                            owner,
                            executionOptions,
                            CacheType.Temporary,
                            IsPublicDataSource),
                        allowRetry: true,
                        preventRetryOnAuthenticationFailure: false,
                        parameters: null,
                        out ExecutionStatistics _,
                        callSafeNameOverrule: "SruMetadata");

                // An empty body is treated as an error rather than as a response with no indexes.
                if (String.IsNullOrEmpty(indexesJsonString))
                {
                    throw new DraritixSqlException(
                        owner,
                        executionOptions,
                        "itgenkor001",
                        ((ITranslator)Helpers.Translations)
                            .GetTranslationOfKey(
                                owner,
                                executionOptions,
                                "fenladex_kor001_msg"),
                        parameter1: urlUsed);
                }

                // Deserialized with the shared default settings into Json.Sru2.Root. A parse
                // exception propagates unchanged; only a null result is turned into itgenkor002.
                var indexesJsonRoot
                    = Newtonsoft.Json.JsonConvert.DeserializeObject<Json.Sru2.Root>(
                        indexesJsonString,
                        settings: Basics.BasicJsonUtility.DefaultJsonSerializerSettings);

                if (indexesJsonRoot is null)
                {
                    throw new DraritixSqlException(
                        owner,
                        executionOptions,
                        "itgenkor002",
                        ((ITranslator)Helpers.Translations)
                            .GetTranslationOfKey(
                                owner,
                                executionOptions,
                                "fenladex_kor002_msg"),
                        parameter1: urlUsed);
                }

                // Null-conditional chain: a missing level anywhere between ExplainResponse and
                // Indexes leaves indexes null. That case ends in itgenkor006 below instead of a
                // NullReferenceException.
                var indexes = indexesJsonRoot?.ExplainResponse?.Record?.RecordData?.Explain?.IndexInfo?.Indexes;

                if (indexes is not null)
                {
                    // The initial capacity allows 64 characters per index for the tab-separated
                    // summary, which limits how often the builder has to grow.
                    var result = new StringBuilder(64 * indexes.Count);

                    foreach (var index in indexes)
                    {
                        try
                        {
                            // Indexes without both a set and a value in their map are skipped,
                            // because the column name and the source path are built from those two
                            // strings.
                            if (index.Map?.Name != null &&
                                !String.IsNullOrEmpty(index.Map.Name.Set) &&
                                !String.IsNullOrEmpty(index.Map.Name.Value))
                            {
                                // Each flag is true only when ConfigInfo.Supports lists the
                                // matching operator value. A missing ConfigInfo or Supports makes
                                // the chain null, and "is true" then yields false.
                                var supportsEquals
                                    = index
                                        .ConfigInfo?
                                        .Supports?
                                        .Any(
                                            s => s.Value == "=") is true;

                                var supportsContains
                                    = index
                                        .ConfigInfo?
                                        .Supports?
                                        .Any(
                                            s => s.Value == CQL_OPERATOR_EQUALS) is true;

                                var supportsNotEquals
                                    = index
                                        .ConfigInfo?
                                        .Supports?
                                        .Any(
                                            s => s.Value == "<>") is true;

                                var supportsLessThan
                                    = index
                                        .ConfigInfo?
                                        .Supports?
                                        .Any(
                                            s => s.Value == "<") is true;

                                var supportsGreaterThan
                                    = index
                                        .ConfigInfo?
                                        .Supports?
                                        .Any(
                                            s => s.Value == ">") is true;

                                var supportsAny
                                    = index
                                        .ConfigInfo?
                                        .Supports?
                                        .Any(
                                            s => s.Value == CQL_OPERATOR_ANY_TERM) is true;

                                var supportsAll
                                    = index
                                        .ConfigInfo?
                                        .Supports?
                                        .Any(
                                            s => s.Value == CQL_OPERATOR_ALL_TERMS) is true;

                                var supportsAdjacent
                                    = index
                                        .ConfigInfo?
                                        .Supports?
                                        .Any(
                                            s => s.Value == CQL_OPERATOR_ADJACENT_TERM) is true;

                                var supportsWithin
                                    = index
                                        .ConfigInfo?
                                        .Supports?
                                        .Any(
                                            s => s.Value == "within") is true;

                                // Example: set dt and value title give the column dt_title. It is
                                // typed string, nullable and filterable, and is read from
                                // originalData.meta.*.title.
                                var fieldName = index.Map.Name.Set + "_" + index.Map.Name.Value;
                                var edmDataType = "string";

                                AddField(
                                    owner,
                                    executionOptions,
                                    sqlExecutionStep,
                                    od,
                                    fieldName: fieldName,
                                    edmDataType: edmDataType,
                                    nullable: true,
                                    labelSingular: null,
                                    sourcePath: "originalData.meta.*." + index.Map.Name.Value,
                                    canFilterServerSide: true);

                                // Appends one tab-separated line per index: id, scan, search and
                                // sort, title, set, value, then the nine operator flags in order,
                                // ending with within and a newline.
                                result.Append(index.Id);
                                result.Append('\t');
                                result.Append(index.Scan);
                                result.Append('\t');
                                result.Append(index.Search);
                                result.Append('\t');
                                result.Append(index.Sort);
                                result.Append('\t');

                                result.Append(index.Title);
                                result.Append('\t');

                                result.Append(index.Map.Name.Set);
                                result.Append('\t');
                                result.Append(index.Map.Name.Value);
                                result.Append('\t');

                                result.Append(supportsEquals);
                                result.Append('\t');
                                result.Append(supportsContains);
                                result.Append('\t');
                                result.Append(supportsNotEquals);
                                result.Append('\t');
                                result.Append(supportsLessThan);
                                result.Append('\t');
                                result.Append(supportsGreaterThan);
                                result.Append('\t');
                                result.Append(supportsAny);
                                result.Append('\t');
                                result.Append(supportsAll);
                                result.Append('\t');
                                result.Append(supportsAdjacent);
                                result.Append('\t');
                                result.Append(supportsWithin);
                                result.Append(Environment.NewLine);
                            }
                        }
                        catch (Exception ex)
                        {
                            // Adds the table name to the exception data before rethrowing, so a
                            // failure on one index can be traced to the object definition being
                            // built. "throw;" keeps the original stack trace.
                            ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-koopnl-add-srua-table-name", od.TableName);

                            throw;
                        }
                    }

                    result.ToString();
                }
                else
                {
                    throw new DraritixSqlException(
                        owner,
                        executionOptions,
                        "itgenkor006",
                        ((ITranslator)Helpers.Translations)
                            .GetTranslationOfKey(
                                owner,
                                executionOptions,
                                "fenladex_kor006_msg"),
                        tableName: od.TableName);
                }
            }
        }

        /// <summary>
        /// Maps an element that carries a '$' value and a scheme. Without a split count it adds two
        /// columns, name+Scheme and name. With a count n it adds grouped versions of both, then n
        /// indexed pairs. The operator flags apply to the value columns only; scheme columns just
        /// get canFilterServerSide true. Exceptions get the table and field name added to their
        /// Data before being rethrown.
        /// </summary>
        protected void AddFieldScheme(
            GlobalState owner,
            ExecutionOptions executionOptions,
            SqlExecutionStep sqlExecutionStep,
            ObjectDefinition objectDefinition,
            String fieldName,
            String edmDataType,
            String labelSingular,
            Boolean nullable,
            String sourcePath,
            Boolean canScan,
            Boolean canSearch,
            Boolean canSort,
            String filterName,
            Boolean supportsContains = true,
            Boolean supportsEquals = true,
            Boolean supportsNotEquals = true,
            Boolean supportsLessThan = false,
            Boolean supportsGreaterThan = false,
            Boolean supportsAny = true,
            Boolean supportsAll = true,
            Boolean supportsAdjacent = true,
            Boolean supportsWithin = false,
            Int32? numberOfColumnsToSplitValue = null)
        {
            try
            {
                // "is null or 1" treats a split of one the same as no split. A count of 0 or less
                // takes the split branch, but the loop below then runs zero times, so only the
                // grouped pair is added.
                if (numberOfColumnsToSplitValue is null or 1)
                {
                    // The scheme column is always a string with no label, whatever edmDataType
                    // says, and it reads the scheme member of the element.
                    AddField(
                        owner,
                        executionOptions,
                        sqlExecutionStep,
                        objectDefinition,
                        fieldName: fieldName + "Scheme",
                        edmDataType: "string",
                        nullable: nullable,
                        labelSingular: null,
                        sourcePath: sourcePath + ".scheme",
                        canFilterServerSide: true,
                        sourceAdditionalInfo1: null);

                    AddField(
                        owner,
                        executionOptions,
                        sqlExecutionStep,
                        objectDefinition,
                        fieldName: fieldName,
                        edmDataType: edmDataType,
                        nullable: nullable,
                        labelSingular: labelSingular,
                        sourcePath: sourcePath + ".$",
                        canScanServerSide: canScan,
                        canFilterServerSide: canSearch,
                        canSortServerSide: canSort,
                        sourceAdditionalInfo1: filterName,
                        canFilterServerSideLessThan: supportsLessThan,
                        canFilterServerSideAdjacentTerms: supportsAdjacent,
                        canFilterServerSideEquals: supportsEquals,
                        canFilterServerSideNotEquals: supportsNotEquals,
                        canFilterServerSideGreaterThan: supportsGreaterThan,
                        canFilterServerSideContains: supportsContains,
                        canFilterServerSideAllTerms: supportsAll,
                        canFilterServerSideAnyTerm: supportsAny);
                }
                else
                {
                    // Grouped columns read the whole element rather than '.scheme' or '.$'. The
                    // getValue delegates do the extraction and handle an array, a single object or
                    // a scalar.
                    AddField(
                       owner,
                       executionOptions,
                       sqlExecutionStep,
                       objectDefinition,
                       fieldName: fieldName + "Scheme",
                       edmDataType: "string",
                       nullable: nullable,
                       labelSingular: null,
                       sourcePath: sourcePath,
                       canFilterServerSide: true,
                       sourceAdditionalInfo1: null,
                       getValue: GetSchemedFieldSchemeGrouped);

                    // The grouped value column is forced to string because it holds values joined
                    // by CR LF; its label gets " (grouped)" appended.
                    AddField(
                        owner,
                        executionOptions,
                        sqlExecutionStep,
                        objectDefinition,
                        fieldName: fieldName,
                        edmDataType: "string",
                        nullable: nullable,
                        labelSingular: labelSingular + " (grouped)",
                        sourcePath: sourcePath,
                        canScanServerSide: canScan,
                        canFilterServerSide: canSearch,
                        canSortServerSide: canSort,
                        sourceAdditionalInfo1: filterName,
                        getValue: GetSchemedFieldDollarGrouped,
                        canFilterServerSideLessThan: supportsLessThan,
                        canFilterServerSideAdjacentTerms: supportsAdjacent,
                        canFilterServerSideEquals: supportsEquals,
                        canFilterServerSideNotEquals: supportsNotEquals,
                        canFilterServerSideGreaterThan: supportsGreaterThan,
                        canFilterServerSideContains: supportsContains,
                        canFilterServerSideAllTerms: supportsAll,
                        canFilterServerSideAnyTerm: supportsAny);

                    // Example with Subject and 10: pass 0 adds SubjectScheme0 from
                    // subject[0].scheme and Subject0 from subject[0].$, labelled "#1"; the last
                    // pass adds SubjectScheme9 and Subject9, labelled "#10". The indexed value
                    // columns keep edmDataType.
                    for (var colToAdd = 0; colToAdd < numberOfColumnsToSplitValue; colToAdd++)
                    {
                        var fieldNameSelected = fieldName + "Scheme" + colToAdd;
                        var fieldNameValueSelected = fieldName + colToAdd;

                        AddField(
                            owner,
                            executionOptions,
                            sqlExecutionStep,
                            objectDefinition,
                            fieldName: fieldNameSelected,
                            edmDataType: "string",
                            nullable: nullable,
                            labelSingular: null,
                            sourcePath: sourcePath + $"[{colToAdd}].scheme",
                            canFilterServerSide: true,
                            sourceAdditionalInfo1: null);

                        AddField(
                            owner,
                            executionOptions,
                            sqlExecutionStep,
                            objectDefinition,
                            fieldName: fieldNameValueSelected,
                            edmDataType: edmDataType,
                            nullable: nullable,
                            labelSingular: labelSingular + " #" + (colToAdd + 1),
                            sourcePath: sourcePath + $"[{colToAdd}].$",
                            canScanServerSide: canScan,
                            canFilterServerSide: canSearch,
                            canSortServerSide: canSort,
                            sourceAdditionalInfo1: filterName,
                            canFilterServerSideLessThan: supportsLessThan,
                            canFilterServerSideAdjacentTerms: supportsAdjacent,
                            canFilterServerSideEquals: supportsEquals,
                            canFilterServerSideNotEquals: supportsNotEquals,
                            canFilterServerSideGreaterThan: supportsGreaterThan,
                            canFilterServerSideContains: supportsContains,
                            canFilterServerSideAllTerms: supportsAll,
                            canFilterServerSideAnyTerm: supportsAny);
                    }
                }
            }
            catch (Exception ex)
            {
                // Attaches the table and field name so that a failing registration among the many
                // AddSruEntriesFields calls can be identified; the exception is then rethrown
                // unchanged.
                ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-koopnl-add-field-table-name", objectDefinition.TableName);
                ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-koopnl-add-field-field-name", fieldName);

                throw;
            }
        }

        /// <summary>
        /// Works like the unsplit form of AddFieldScheme, but the companion column is named
        /// name+ResourceIdentifier and reads .resourceIdentifier, and the value column reads .$.
        /// The value column gets edmDataType and the operator flags; the companion column is a
        /// string that is only marked filterable. Exceptions get the table and field name added to
        /// their Data before being rethrown.
        /// </summary>
        protected void AddFieldResource(
            GlobalState owner,
            ExecutionOptions executionOptions,
            SqlExecutionStep sqlExecutionStep,
            ObjectDefinition objectDefinition,
            String fieldName,
            String edmDataType,
            String labelSingular,
            Boolean nullable,
            String sourcePath,
            Boolean canScan,
            Boolean canSearch,
            Boolean canSort,
            String filterName,
            Boolean supportsContains = true,
            Boolean supportsEquals = true,
            Boolean supportsNotEquals = true,
            Boolean supportsLessThan = false,
            Boolean supportsGreaterThan = false,
            Boolean supportsAny = true,
            Boolean supportsAll = true,
            Boolean supportsAdjacent = true,
            Boolean supportsWithin = false,
            Int32? numberOfColumnsToSplitValue = null)
        {
            try
            {
                AddField(
                   owner,
                   executionOptions,
                   sqlExecutionStep,
                   objectDefinition,
                   fieldName: fieldName + "ResourceIdentifier",
                   edmDataType: "string",
                   nullable: nullable,
                   labelSingular: null,
                   sourcePath: sourcePath + ".resourceIdentifier",
                   canFilterServerSide: true,
                   sourceAdditionalInfo1: null);

                AddField(
                    owner,
                    executionOptions,
                    sqlExecutionStep,
                    objectDefinition,
                    fieldName: fieldName,
                    edmDataType: edmDataType,
                    nullable: nullable,
                    labelSingular: labelSingular,
                    sourcePath: sourcePath + ".$",
                    canScanServerSide: canScan,
                    canFilterServerSide: canSearch,
                    canSortServerSide: canSort,
                    sourceAdditionalInfo1: filterName,
                    canFilterServerSideLessThan: supportsLessThan,
                    canFilterServerSideAdjacentTerms: supportsAdjacent,
                    canFilterServerSideEquals: supportsEquals,
                    canFilterServerSideNotEquals: supportsNotEquals,
                    canFilterServerSideGreaterThan: supportsGreaterThan,
                    canFilterServerSideContains: supportsContains,
                    canFilterServerSideAllTerms: supportsAll,
                    canFilterServerSideAnyTerm: supportsAny);
            }
            catch (Exception ex)
            {
                // Same exception annotation as in AddFieldScheme, so errors from both helpers
                // carry the same data keys.
                ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-koopnl-add-field-table-name", objectDefinition.TableName);
                ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-koopnl-add-field-field-name", fieldName);

                throw;
            }
        }

        /// <summary>
        /// Maps an element that is read as it is from sourcePath. With no split (null or 1) it adds
        /// one column with edmDataType and the given flags. With a count n it adds a string column
        /// named fieldName that holds every array value joined by CR LF through
        /// GetRegularFieldGrouped, then fieldName0 to fieldName(n-1), reading sourcePath[0] to
        /// sourcePath[n-1] with the original type.
        /// </summary>
        protected void AddFieldRegular(
            GlobalState owner,
            ExecutionOptions executionOptions,
            SqlExecutionStep sqlExecutionStep,
            ObjectDefinition objectDefinition,
            String fieldName,
            String edmDataType,
            String labelSingular,
            Boolean nullable,
            String sourcePath,
            Boolean canScan,
            Boolean canSearch,
            Boolean canSort,
            String filterName,
            Boolean supportsContains = true,
            Boolean supportsEquals = true,
            Boolean supportsNotEquals = true,
            Boolean supportsLessThan = false,
            Boolean supportsGreaterThan = false,
            Boolean supportsAny = true,
            Boolean supportsAll = true,
            Boolean supportsAdjacent = true,
            Boolean supportsWithin = false,
            Int32? numberOfColumnsToSplitValue = null)
        {
            try
            {
                if (numberOfColumnsToSplitValue is null or 1)
                {
                    AddField(
                        owner,
                        executionOptions,
                        sqlExecutionStep,
                        objectDefinition,
                        fieldName: fieldName,
                        edmDataType: edmDataType,
                        nullable: nullable,
                        labelSingular: labelSingular,
                        sourcePath: sourcePath,
                        canScanServerSide: canScan,
                        canFilterServerSide: canSearch,
                        canSortServerSide: canSort,
                        sourceAdditionalInfo1: filterName,
                        canFilterServerSideLessThan: supportsLessThan,
                        canFilterServerSideAdjacentTerms: supportsAdjacent,
                        canFilterServerSideEquals: supportsEquals,
                        canFilterServerSideNotEquals: supportsNotEquals,
                        canFilterServerSideGreaterThan: supportsGreaterThan,
                        canFilterServerSideContains: supportsContains,
                        canFilterServerSideAllTerms: supportsAll,
                        canFilterServerSideAnyTerm: supportsAny);
                }
                else
                {
                    // Unlike the indexed columns below, the grouped column always gets string as
                    // its type, since it may hold several values joined into one text.
                    AddField(
                        owner,
                        executionOptions,
                        sqlExecutionStep,
                        objectDefinition,
                        fieldName: fieldName,
                        edmDataType: "string",
                        nullable: nullable,
                        labelSingular: labelSingular + " (grouped)",
                        sourcePath: sourcePath,
                        canScanServerSide: canScan,
                        canFilterServerSide: canSearch,
                        canSortServerSide: canSort,
                        sourceAdditionalInfo1: filterName,
                        getValue: GetRegularFieldGrouped,
                        canFilterServerSideLessThan: supportsLessThan,
                        canFilterServerSideAdjacentTerms: supportsAdjacent,
                        canFilterServerSideEquals: supportsEquals,
                        canFilterServerSideNotEquals: supportsNotEquals,
                        canFilterServerSideGreaterThan: supportsGreaterThan,
                        canFilterServerSideContains: supportsContains,
                        canFilterServerSideAllTerms: supportsAll,
                        canFilterServerSideAnyTerm: supportsAny);

                    // Example with Source and 20: Source0 reads ...source[0], labelled "#1", up to
                    // Source19, which reads ...source[19], labelled "#20". The index is appended
                    // directly to the path, with no separator, and the column name gets the bare
                    // number.
                    for (var colToAdd = 0; colToAdd < numberOfColumnsToSplitValue; colToAdd++)
                    {
                        var fieldNameValueSelected = fieldName + colToAdd;

                        AddField(
                            owner,
                            executionOptions,
                            sqlExecutionStep,
                            objectDefinition,
                            fieldName: fieldNameValueSelected,
                            edmDataType: edmDataType,
                            nullable: nullable,
                            labelSingular: labelSingular + " #" + (colToAdd + 1),
                            sourcePath: sourcePath + $"[{colToAdd}]",
                            canScanServerSide: canScan,
                            canFilterServerSide: canSearch,
                            canSortServerSide: canSort,
                            sourceAdditionalInfo1: filterName,
                            canFilterServerSideLessThan: supportsLessThan,
                            canFilterServerSideAdjacentTerms: supportsAdjacent,
                            canFilterServerSideEquals: supportsEquals,
                            canFilterServerSideNotEquals: supportsNotEquals,
                            canFilterServerSideGreaterThan: supportsGreaterThan,
                            canFilterServerSideContains: supportsContains,
                            canFilterServerSideAllTerms: supportsAll,
                            canFilterServerSideAnyTerm: supportsAny);
                    }
                }
            }
            catch (Exception ex)
            {
                // Attaches the table and field name to the exception before rethrowing, matching
                // the other field helpers.
                ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-koopnl-add-field-table-name", objectDefinition.TableName);
                ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-koopnl-add-field-field-name", fieldName);

                throw;
            }
        }

        /// <summary>
        /// Registers two columns over the same path: fieldName, which holds the text via
        /// GetTextWithOptionalLangText, and fieldName+Language, which holds the language via
        /// GetTextWithOptionalLangLanguage. The language column reuses edmDataType and is
        /// filterable, but it has no label and no operator flags of its own.
        /// </summary>
        protected void AddFieldOptionalLang(
            GlobalState owner,
            ExecutionOptions executionOptions,
            SqlExecutionStep sqlExecutionStep,
            ObjectDefinition objectDefinition,
            String fieldName,
            String edmDataType,
            String labelSingular,
            Boolean nullable,
            String sourcePath,
            Boolean canScan,
            Boolean canSearch,
            Boolean canSort,
            String filterName,
            Boolean supportsContains = true,
            Boolean supportsEquals = true,
            Boolean supportsNotEquals = true,
            Boolean supportsLessThan = false,
            Boolean supportsGreaterThan = false,
            Boolean supportsAny = true,
            Boolean supportsAll = true,
            Boolean supportsAdjacent = true,
            Boolean supportsWithin = false,
            Int32? numberOfColumnsToSplitValue = null)
        {
            try
            {
                AddField(
                    owner,
                    executionOptions,
                    sqlExecutionStep,
                    objectDefinition,
                    fieldName: fieldName,
                    edmDataType: edmDataType,
                    nullable: nullable,
                    labelSingular: labelSingular,
                    sourcePath: sourcePath,
                    canScanServerSide: canScan,
                    canFilterServerSide: canSearch,
                    canSortServerSide: canSort,
                    sourceAdditionalInfo1: filterName,
                    getValue: GetTextWithOptionalLangText,
                    canFilterServerSideLessThan: supportsLessThan,
                    canFilterServerSideAdjacentTerms: supportsAdjacent,
                    canFilterServerSideEquals: supportsEquals,
                    canFilterServerSideNotEquals: supportsNotEquals,
                    canFilterServerSideGreaterThan: supportsGreaterThan,
                    canFilterServerSideContains: supportsContains,
                    canFilterServerSideAllTerms: supportsAll,
                    canFilterServerSideAnyTerm: supportsAny);

                AddField(
                    owner,
                    executionOptions,
                    sqlExecutionStep,
                    objectDefinition,
                    fieldName: fieldName + "Language",
                    edmDataType: edmDataType,
                    nullable: nullable,
                    labelSingular: null,
                    sourcePath: sourcePath,
                    canFilterServerSide: true,
                    getValue: GetTextWithOptionalLangLanguage);
            }
            catch (Exception ex)
            {
                ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-koopnl-add-field-table-name", objectDefinition.TableName);
                ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-koopnl-add-field-field-name", fieldName);

                throw;
            }
        }

        /// <summary>
        /// Reads element number index of the array at field.SourcePath and converts it to the
        /// column's .NET type. An index past the end returns null, and a value that is not an array
        /// is converted whole, whatever the index. DateTime results pass through
        /// ConvertDateTimeKindToUtc. It returns null when there is no token, no source path or
        /// nothing at the path.
        /// </summary>
        private Object? GetRegularFieldWithIndex(
            GlobalState owner,
            ExecutionOptions executionOptions,
            SqlExecutionStep sqlExecutionStep,
            ObjectDefinition objectDefinition,
            JsonValueRef token,
            String fieldName,
            AdditionalResultInformation additionInformation,
            NamedArray row,
            JsonDatabaseColumnDefinitionCollection fields,
            JsonDatabaseColumnDefinition field,
            Int32 index)
        {
            if (token is not null && !String.IsNullOrEmpty(field.SourcePath))
            {
                var jsonValueRef = token.Select(field.SourcePath);

                if (jsonValueRef is not null)
                {
                    if (jsonValueRef.IsArray)
                    {
                        // Example: with three children, index 2 reads the third child and index 3
                        // gives null.
                        var subValueRef
                            = (index < jsonValueRef.Children.Count) ?
                                jsonValueRef.Children[index] :
                                null;

                        if (subValueRef is not null)
                        {
                            // The type is resolved from field.DotnetDataTypeChecked; it drives
                            // both the JSON conversion and the DateTime check that follows.
                            var dotNetDataType
                                = DotnetDataType
                                    .GetType(
                                        owner,
                                        executionOptions,
                                        field.DotnetDataTypeChecked,
                                        true);

                            var readValue = subValueRef.ToObject(dotNetDataType);

                            // Both DateTime and DateTime? trigger the UTC conversion; "readValue
                            // as DateTime?" passes null when the converted value is not a
                            // DateTime.
                            if (dotNetDataType == typeof(DateTime) ||
                                dotNetDataType == typeof(DateTime?))
                            {
                                readValue
                                    = DataUtility
                                        .ConvertDateTimeKindToUtc(
                                            owner,
                                            executionOptions,
                                            value: readValue as DateTime?);
                            }

                            return readValue;
                        }

                        return null;
                    }

                    {
                        // Non-array branch: the element is converted whole to the column type and,
                        // for DateTime columns, normalised to UTC in the same way as an array
                        // element.
                        var dotNetDataType
                            = DotnetDataType
                                .GetType(
                                    owner,
                                    executionOptions,
                                    field.DotnetDataTypeChecked,
                                    true);

                        var readValue = jsonValueRef.ToObject(dotNetDataType);

                        if (dotNetDataType == typeof(DateTime) ||
                            dotNetDataType == typeof(DateTime?))
                        {
                            readValue
                                = DataUtility
                                    .ConvertDateTimeKindToUtc(
                                        owner,
                                        executionOptions,
                                        value: readValue as DateTime?);
                        }

                        return readValue;
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// getValue delegate for the grouped column of a split regular field. An array becomes one
        /// string: each element is converted to the field's .NET type, DateTimes are normalised by
        /// ConvertDateTimeKindToUtc, and the results are joined by GROUP_COLS_SEPARATOR. A value
        /// that is not an array is converted and returned alone, keeping its type.
        /// </summary>
        private Object? GetRegularFieldGrouped(
            GlobalState owner,
            ExecutionOptions executionOptions,
            SqlExecutionStep sqlExecutionStep,
            ObjectDefinition objectDefinition,
            JsonValueRef token,
            String fieldName,
            AdditionalResultInformation additionInformation,
            NamedArray row,
            JsonDatabaseColumnDefinitionCollection fields,
            JsonDatabaseColumnDefinition field)
        {
            if (token is not null && !String.IsNullOrEmpty(field.SourcePath))
            {
                var jsonValueRef = token.Select(field.SourcePath);

                if (jsonValueRef is not null)
                {
                    if (jsonValueRef.IsArray)
                    {
                        // Capacity is estimated at 64 characters per child.
                        var result = new StringBuilder(64 * jsonValueRef.Children.Count);

                        foreach (var child in jsonValueRef.Children)
                        {
                            var dotNetDataType
                                = DotnetDataType
                                    .GetType(
                                        owner,
                                        executionOptions,
                                        field.DotnetDataTypeChecked,
                                        true);

                            var readValue = child.ToObject(dotNetDataType);

                            // The pattern match catches boxed DateTime values only, so the UTC
                            // conversion is skipped for null or non-date elements.
                            if (readValue is DateTime readDateTime)
                            {
                                readValue
                                    = DataUtility
                                        .ConvertDateTimeKindToUtc(
                                            owner,
                                            executionOptions,
                                            value: readDateTime);
                            }

                            // The separator goes before each value once some text has been
                            // written. For ['a', 'b'] the result is "a\r\nb". Because the check
                            // uses the builder's length, a leading null or empty element adds
                            // nothing, so [null, 'b'] gives "b".
                            if (result.Length > 0)
                            {
                                result.Append(GROUP_COLS_SEPARATOR);
                            }

                            result.Append(readValue);
                        }

                        // An empty array, or one whose elements add no text, yields null rather
                        // than an empty string.
                        return result.Length > 0 ? result.ToString() : null;
                    }

                    {
                        var dotNetDataType
                            = DotnetDataType
                                .GetType(
                                    owner,
                                    executionOptions,
                                    field.DotnetDataTypeChecked,
                                    true);

                        var readValue = jsonValueRef.ToObject(dotNetDataType);

                        // For a single value, any DateTime is normalised to UTC and returned as a
                        // DateTime, not as text, unlike the array branch.
                        if (readValue is DateTime readDateTime)
                        {
                            readValue
                                = DataUtility
                                    .ConvertDateTimeKindToUtc(
                                        owner,
                                        executionOptions,
                                        value: readDateTime);
                        }

                        return readValue;
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// getValue for the text column of AddFieldOptionalLang; the path is resolved with
        /// SelectIncludingAncestors. An object returns its '$' member as a string, or the object
        /// itself converted to string when '$' is absent. An array returns its children's strings
        /// joined by a space through StringifyFormat.JoinNull. Any other value is returned as a
        /// string. Example: {"lang":"nl","$":"Wet"} gives "Wet".
        /// </summary>
        private Object? GetTextWithOptionalLangText(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, ObjectDefinition objectDefinition, JsonValueRef token, String fieldName, AdditionalResultInformation additionInformation, NamedArray row, JsonDatabaseColumnDefinitionCollection fields, JsonDatabaseColumnDefinition field)
        {
            if (token is not null && !String.IsNullOrEmpty(field.SourcePath))
            {
                var jsonValueRef = token.SelectIncludingAncestors(field.SourcePath);

                if (jsonValueRef is not null)
                {
                    if (jsonValueRef.IsObject)
                    {
                        var langToken = jsonValueRef["$"];

                        if (langToken is not null)
                        {
                            return langToken.ToObject<String>();
                        }

                        return jsonValueRef.ToObject<String>();
                    }

                    if (jsonValueRef.IsArray)
                    {
                        return
                            StringifyFormat
                                .JoinNull(
                                    " ",
                                    jsonValueRef
                                        .Children
                                        .Select(
                                            t => t.ToObject<String>()));
                    }

                    return jsonValueRef.ToObject<String>();
                }
            }

            return null;
        }

        /// <summary>
        /// Returns the 'lang' member only when the value at the path is an object; arrays and
        /// scalars give null. Example: {"lang":"nl","$":"Wet"} gives "nl", while a plain "Wet"
        /// gives null. Unlike the text accessor, an array of titles produces no language.
        /// </summary>
        private Object? GetTextWithOptionalLangLanguage(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, ObjectDefinition objectDefinition, JsonValueRef token, String fieldName, AdditionalResultInformation additionInformation, NamedArray row, JsonDatabaseColumnDefinitionCollection fields, JsonDatabaseColumnDefinition field)
        {
            if (token is not null && !String.IsNullOrEmpty(field.SourcePath))
            {
                var jsonValueRef = token.SelectIncludingAncestors(field.SourcePath);

                if (jsonValueRef is not null)
                {
                    if (jsonValueRef.IsObject)
                    {
                        var langToken = jsonValueRef["lang"];

                        if (langToken is not null)
                        {
                            return langToken.ToObject<String>();
                        }

                        return null;
                    }
                    else
                    {
                        return null;
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// getValue for the grouped scheme column of a split scheme field. Inside an array, object
        /// children contribute their 'scheme' member, scalar children contribute null, and any
        /// other kind throws itgenkor013. At the top level, an object gives its scheme, a scalar
        /// gives null, and other kinds raise itgenkor014.
        /// </summary>
        private Object? GetSchemedFieldSchemeGrouped(
            GlobalState owner,
            ExecutionOptions executionOptions,
            SqlExecutionStep sqlExecutionStep,
            ObjectDefinition objectDefinition,
            JsonValueRef token,
            String fieldName,
            AdditionalResultInformation additionInformation,
            NamedArray row,
            JsonDatabaseColumnDefinitionCollection fields,
            JsonDatabaseColumnDefinition field)
        {
            if (token is not null && !String.IsNullOrEmpty(field.SourcePath))
            {
                var jsonValueRef = token.Select(field.SourcePath);

                if (jsonValueRef is not null)
                {
                    if (jsonValueRef.IsArray)
                    {
                        var result = new StringBuilder(64 * jsonValueRef.Children.Count);

                        foreach (var child in jsonValueRef.Children)
                        {
                            String resultChild;

                            if (child.IsObject)
                            {
                                // Example: [{"scheme":"A","$":"x"}, "y"] gives "A". The scalar
                                // contributes null, StringBuilder.Append(null) adds nothing, and a
                                // separator is written only before later entries, so nothing is
                                // added for it.
                                resultChild = child["scheme"]?.ToObject<String>();
                            }
                            else
                            if (child.IsScalar)
                            {
                                resultChild = null;
                            }
                            else
                            {
                                // Children that are neither objects nor scalars, such as nested
                                // arrays, are rejected with a system exception rather than
                                // flattened.
                                throw new DraritixSystemException(
                                    owner,
                                    executionOptions,
                                    "itgenkor013",
                                    "Approach not available.");
                            }

                            if (result.Length > 0)
                            {
                                result.Append(GROUP_COLS_SEPARATOR);
                            }

                            result.Append(resultChild);
                        }

                        return result.Length > 0 ? result.ToString() : null;
                    }
                    else
                    if (jsonValueRef.IsObject)
                    {
                        return jsonValueRef["scheme"]?.ToObject<String>();
                    }
                    else
                    if (jsonValueRef.IsScalar)
                    {
                        return null;
                    }
                    else
                    {
                        throw new DraritixSystemException(
                            owner,
                            executionOptions,
                            "itgenkor014",
                            "Approach not available.");
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// Counterpart for the grouped value column. Objects contribute their '$' member and
        /// scalars their own text, so [{"scheme":"A","$":"x"}, "y"] gives "x\r\ny". Nested arrays
        /// or other kinds throw itgenkor015 inside an array and itgenkor016 at the top level.
        /// </summary>
        private Object? GetSchemedFieldDollarGrouped(
            GlobalState owner,
            ExecutionOptions executionOptions,
            SqlExecutionStep sqlExecutionStep,
            ObjectDefinition objectDefinition,
            JsonValueRef token,
            String fieldName,
            AdditionalResultInformation additionInformation,
            NamedArray row,
            JsonDatabaseColumnDefinitionCollection fields,
            JsonDatabaseColumnDefinition field)
        {
            if (token is not null && !String.IsNullOrEmpty(field.SourcePath))
            {
                var jsonValueRef = token.Select(field.SourcePath);

                if (jsonValueRef is not null)
                {
                    if (jsonValueRef.IsArray)
                    {
                        var result = new StringBuilder(64 * jsonValueRef.Children.Count);

                        foreach (var child in jsonValueRef.Children)
                        {
                            String resultChild;

                            if (child.IsObject)
                            {
                                resultChild = child["$"]?.ToObject<String>();
                            }
                            else
                            if (child.IsScalar)
                            {
                                resultChild = child.ToObject<String>();
                            }
                            else
                            {
                                throw new DraritixSystemException(
                                    owner,
                                    executionOptions,
                                    "itgenkor015",
                                    "Approach not available.");
                            }

                            if (result.Length > 0)
                            {
                                result.Append(GROUP_COLS_SEPARATOR);
                            }

                            result.Append(resultChild);
                        }

                        return result.Length > 0 ? result.ToString() : null;
                    }
                    else
                    if (jsonValueRef.IsObject)
                    {
                        // For a single object the '$' member is returned as it is; a missing '$'
                        // gives null through the null-conditional call.
                        return jsonValueRef["$"]?.ToObject<String>();
                    }
                    else
                    if (jsonValueRef.IsScalar)
                    {
                        return jsonValueRef.ToObject<String>();
                    }
                    else
                    {
                        throw new DraritixSystemException(
                            owner,
                            executionOptions,
                            "itgenkor016",
                            "Approach not available.");
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// Fixes ApiBaseUrl to SRU_BASE_URL. Because the override is sealed, derived providers
        /// cannot swap the endpoint through CheckUrls.
        /// </summary>
        public sealed override void CheckUrls(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep)
        {
            SetApiBaseUrl(owner, executionOptions, SRU_BASE_URL);
        }

        /// <summary>
        /// Produces the single request URL for a query. The two SRU tables get ApiBaseUrl with
        /// httpAccept, maximumRecords and, when it is non-empty, the CQL query. The events table
        /// gets its service URL with the table-function parameters filled in. Any other table falls
        /// back to the base class. In the first two branches clientSideFilters is set to null.
        /// </summary>
        protected override void GetServerSideFilters(
            GlobalState owner,
            ExecutionOptions executionOptions,
            SqlExecutionStep sqlExecutionStep,
            String dataObject,
            String requestedObject,
            ODataObjectDefinition objectDefinition,
            JsonDatabaseColumnDefinitionCollection fields,
            QueryObject queryObject,
            ParameterList parameters,
            String baseServiceUrl,
            out Dictionary<String, List<SimpleFilter>> clientSideFilters,
            out String[] serviceUrls)
        {
            // Check physical implementation.
            if (objectDefinition.TableName == KOOP_ENTRIES_TABLE_NAME ||
                objectDefinition.TableName == KOOP_ENTRY_ENRICHMENTS_TABLE_NAME)
            {
                // At most three keys are set below, which is where the capacity of 3 comes from.
                var queryString = new Dictionary<String, Object>(capacity: 3);

                queryString[SRU_PARAMETER_HTTP_ACCEPT] = "application/json";
                // The page size is set on the first URL only; ReadDataFromJsonToken derives later
                // pages from the current URL, adding startRecord.
                var pageSize = GetCalculatedPageSize(owner, executionOptions);
                queryString[SRU_PARAMETER_MAXIMUM_RECORDS] = pageSize;

                // GetCqlQuery here is this class's override, so the product-area clause is already
                // included whenever SruProductArea is set.
                var cql = GetCqlQuery(owner, executionOptions, sqlExecutionStep, objectDefinition, fields, queryObject, parameters);

                if (!String.IsNullOrEmpty(cql))
                {
                    queryString[SRU_PARAMETER_QUERY] = cql;
                }

                var urlBase = ApiBaseUrl;

                // ApiBaseUrl is normally set by CheckUrls. If it is still empty, the query fails
                // with itgenkor007, naming the provider, instead of building a URL with no base.
                if (String.IsNullOrEmpty(urlBase))
                {
                    throw new DraritixSqlException(
                        owner,
                        executionOptions,
                        "itgenkor007",
                        StringifyFormat
                            .FormatSafe(
                                ((ITranslator)Helpers.Translations)
                                    .GetTranslationOfKey(
                                        owner,
                                        executionOptions,
                                        "fenladex_kor007_msg_par1"),
                                Name),
                        tableName: objectDefinition.TableName);
                }

                // Setting UriBuilder.Query replaces any query string already on urlBase with the
                // dictionary encoded by HttpHelper. Example: page size 50 and CQL dt.type==x give
                // httpAccept=application/json, maximumRecords=50 and a query parameter carrying
                // that CQL, encoded by DictionaryToStringAsUrlQueryString.
                var uriBuilder
                    = new UriBuilder(urlBase)
                    {
                        Query =
                        HttpHelper
                            .DictionaryToStringAsUrlQueryString(
                                owner,
                                executionOptions,
                                queryString)
                    };

                clientSideFilters = null;
                serviceUrls = new String[] { uriBuilder.ToString() };
            }
            else
            if (objectDefinition.TableName == KOOP_EVENTS_BY_DATE_TABLE_NAME)
            {
                // Events start from ServiceUrlForSelect, the registered service URL with its
                // {date} placeholder; an empty value raises itgenkop024.
                var url = objectDefinition.ServiceUrlForSelect;

                if (String.IsNullOrEmpty(url))
                {
                    throw new ValidationException(
                        owner,
                        executionOptions,
                        "itgenkop024",
                        ((ITranslator)Helpers.Translations)
                            .GetTranslationOfKey(
                                owner,
                                executionOptions,
                                "fenladex_kop024_msg"));
                }

                if (objectDefinition.TableFunctionParameters is not null)
                {
                    foreach (var tableFunctionParameter in objectDefinition.TableFunctionParameters)
                    {
                        var parameter = parameters?.GetParameterOrDefault(owner, executionOptions, tableFunctionParameter.Name);

                        // A required parameter counts as missing when it was not supplied, is
                        // null, or is an empty string. The date parameter of EventsByDate is
                        // required, so each of these cases raises itgenkop023, naming the table
                        // and the parameter.
                        if (tableFunctionParameter.IsPresenceRequired && (parameter is null || parameter.Value is null || (parameter.Value is String stringValue && String.IsNullOrEmpty(stringValue))))
                        {
                            throw new ValidationException(
                                owner,
                                executionOptions,
                                "itgenkop023",
                                StringifyFormat
                                    .FormatSafe(
                                        ((ITranslator)Helpers.Translations)
                                            .GetTranslationOfKey(
                                                owner,
                                                executionOptions,
                                                "fenladex_sql_oda223_user_message_par2"),
                                        objectDefinition.TableName,
                                        tableFunctionParameter.Name));
                        }

                        // Only parameters accepted by TableFunctionParameterIsUrlRelevant are
                        // substituted. A supplied parameter whose value is null leaves its
                        // placeholder in the URL.
                        if (parameter is not null && TableFunctionParameterIsUrlRelevant(tableFunctionParameter))
                        {
                            if (parameter.Value is not null)
                            {
                                String urlToInsert;

                                // datetime parameters are converted with ConvertToDateTime and
                                // formatted by ToSruDateString; every other type is turned into
                                // text with ConvertToString.
                                if (tableFunctionParameter.DotnetDataType == "datetime")
                                {
                                    var dateTimeValue = DataUtility.ConvertToDateTime(owner, executionOptions, parameter.Value);
                                    urlToInsert = ToSruDateString(owner, executionOptions, dateTimeValue.Value);
                                }
                                else
                                {
                                    urlToInsert = DataBasicUtility.ConvertToString(owner, executionOptions, parameter.Value);
                                }

                                // The placeholder is the parameter's SourceDefaulted wrapped in
                                // braces, so the date parameter, whose source is "date", fills
                                // {date}. string.Replace substitutes every occurrence.
                                url = url.Replace("{" + tableFunctionParameter.SourceDefaulted + "}", urlToInsert);
                            }
                        }
                    }
                }

                clientSideFilters = null;
                serviceUrls = new String[] { url };
            }
            else
            {
                // Tables other than the three registered here go through the base class's filter
                // and URL logic unchanged.
                base.GetServerSideFilters(owner, executionOptions, sqlExecutionStep, dataObject, requestedObject, objectDefinition, fields, queryObject, parameters, baseServiceUrl, out clientSideFilters, out serviceUrls);
            }
        }

        /// <summary>
        /// Wraps the CQL built by the base class in the product-area restriction. An empty
        /// SruProductArea returns the base CQL unchanged; an empty base CQL returns just
        /// c.product-area==area. Otherwise, area X and base dt.type==Y give (c.product-area==X,
        /// then CQL_OPERATOR_AND, then (dt.type==Y)).
        /// </summary>
        protected override string GetCqlQuery(
            GlobalState owner,
            ExecutionOptions executionOptions,
            SqlExecutionStep sqlExecutionStep,
            ODataObjectDefinition objectDefinition,
            JsonDatabaseColumnDefinitionCollection fields,
            QueryObject queryObject,
            ParameterList parameters)
        {
            var cqlFieldApplicationSpecific = base.GetCqlQuery(owner, executionOptions, sqlExecutionStep, objectDefinition, fields, queryObject, parameters);
            var productArea = SruProductArea;

            if (String.IsNullOrEmpty(productArea))
            {
                return cqlFieldApplicationSpecific;
            }

            var cqlProductArea = "c.product-area==" + productArea;

            if (String.IsNullOrEmpty(cqlFieldApplicationSpecific))
            {
                return cqlProductArea;
            }

            // The inner parentheses stop an OR inside the base expression from binding outside the
            // AND with the product-area clause.
            return $"({cqlProductArea} {CQL_OPERATOR_AND} ({cqlFieldApplicationSpecific}))";
        }

        /// <summary>
        /// Returns true, so the base JSON reader evaluates this provider's paths, including the [*]
        /// and ::ancestor. steps, with the syntax that this flag selects.
        /// </summary>
        protected override bool UseNewJsonPathSyntax
             => true;

        /// <summary>
        /// Turns one SRU JSON page into rows and decides whether to fetch another. A diagnostics
        /// element makes it throw the mapped error. Otherwise rows come from ExtractRowFromJsonData
        /// with basePath, retried with a single-record path when none match. Each row gets its
        /// pseudo columns, is counted and is added. Entry and enrichment pages return a next URL
        /// carrying startRecord; events and a missing position stop paging. A null token reads
        /// nothing.
        /// </summary>
        protected override (Boolean, String?) ReadDataFromJsonToken(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, JsonValueRef token, ExecutionStatistics executionStatistics, String? basePath, List<JsonWalkInfo> allFieldTypes, List<NamedArray> rows, ObjectDefinition objectDefinition, JsonDatabaseColumnDefinitionCollection fields, QueryObject queryObject, ParameterList parameters, ref Int64 rowsRetrieved, AdditionalResultInformation additionalResultInformation, String url, String partitionCode, HashSet<String>? selectFields, String? fullQualifiedNameOverrule, NamedArrayPool namedArrayPool)
        {
            try
            {
                if (token is not null)
                {
                    // Diagnostics are checked before extraction, so an error response never
                    // produces rows. GetErrorFromResponseContent maps the diagnostic; when it
                    // returns no exception, a ValidationException itgenkop022 carries the whole
                    // token text.
                    if (token.Select("searchRetrieveResponse.diagnostics.diagnostic") is not null)
                    {
                        var tokenText = token.ToString();

                        var error = GetErrorFromResponseContent(owner, executionOptions, sqlExecutionStep, tokenText, objectDefinition, queryObject, partitionCode, httpWebResponse: null, parameters: parameters, url: url, occurredUtc: DateTime.UtcNow);
                        var ex = error?.GetException(owner, executionOptions, url);

                        if (ex is null)
                        {
                            throw new ValidationException(
                                         owner,
                                         executionOptions,
                                         "itgenkop022",
                                         tokenText,
                                         url: url);
                        }

                        throw ex;
                    }

                    // Search if there are any records.
                    var anyRows = false;

                    foreach (var row in ExtractRowFromJsonData(owner, executionOptions, sqlExecutionStep, objectDefinition, queryObject, parameters, basePath, allFieldTypes, token, partitionCode, url, fullQualifiedNameOverrule, namedArrayPool))
                    {
                        FillInPseudoColumnsDuringProcess(owner, executionOptions, sqlExecutionStep, objectDefinition, row.Item2, row.Item1, fields, additionalResultInformation, selectFields, fullQualifiedNameOverrule);

                        rows.Add(row.Item1);
                        IncreaseLogicalSessionIORows(owner, executionOptions, sqlExecutionStep, executionStatistics, 1L);

                        rowsRetrieved++;
                        anyRows = true;
                    }

                    // The retry swaps record[*] for record. The enrichment base path contains the
                    // same prefix, so it is rewritten too and keeps its itemUrl[*] suffix. If both
                    // passes find nothing, no rows are added and paging is still decided below.
                    if (!anyRows)
                    {
                        // Last page contains single entry which does not match the expected individual start record.
                        var basePathAdapted = basePath?.Replace(
                            "searchRetrieveResponse.records.record[*].recordData.gzd",
                            "searchRetrieveResponse.records.record.recordData.gzd");
                        foreach (var row in ExtractRowFromJsonData(owner, executionOptions, sqlExecutionStep, objectDefinition, queryObject, parameters, basePathAdapted, allFieldTypes, token, partitionCode, url, fullQualifiedNameOverrule, namedArrayPool))
                        {
                            FillInPseudoColumnsDuringProcess(owner, executionOptions, sqlExecutionStep, objectDefinition, row.Item2, row.Item1, fields, additionalResultInformation, selectFields, fullQualifiedNameOverrule);

                            rows.Add(row.Item1);
                            IncreaseLogicalSessionIORows(owner, executionOptions, sqlExecutionStep, executionStatistics, 1L);

                            rowsRetrieved++;
                            anyRows = true;
                        }
                    }

                    Int32? nextRecordPosition;

                    if (objectDefinition?.TableName == KOOP_ENTRIES_TABLE_NAME)
                    {
                        // nextRecordPosition is read as an Int32 when present; when it is absent
                        // the value stays null, which ends paging. Example: a page that reports
                        // nextRecordPosition 51 returns the current URL with startRecord=51 added
                        // through AddQueryParameterToUrl.
                        nextRecordPosition = token["searchRetrieveResponse"]?["nextRecordPosition"]?.ToObject<Int32>();
                    }
                    else
                    if (objectDefinition?.TableName == KOOP_ENTRY_ENRICHMENTS_TABLE_NAME)
                    {
                        nextRecordPosition = token["searchRetrieveResponse"]?["nextRecordPosition"]?.ToObject<Int32>();
                    }
                    else
                    if (objectDefinition?.TableName == KOOP_EVENTS_BY_DATE_TABLE_NAME)
                    {
                        // The events feed is one document per date, so there is never a next page.
                        nextRecordPosition = null;
                    }
                    else
                    {
                        // Any other table name that reaches the JSON reader raises itgenkop016
                        // instead of falling back to some paging rule.
                        throw new DraritixSystemException(
                            owner,
                            executionOptions,
                            "itgenkop016",
                            "No next page handler for '" + objectDefinition?.TableName + "'.");
                    }

                    if (nextRecordPosition.HasValue)
                    {
                        // InvariantCulture makes the number's text independent of the current
                        // thread culture.
                        var nextUrl
                             = HttpHelper
                                .AddQueryParameterToUrl(
                                    url,
                                    SRU_PARAMETER_START_RECORD,
                                    nextRecordPosition.Value.ToString(System.Globalization.CultureInfo.InvariantCulture));

                        return (followNext: true, nextUrl);
                    }

                    return (followNext: false, nextUrl: null);
                }

                return (followNext: false, nextUrl: null);
            }
            catch (Exception ex)
            {
                // Adds the rows read so far, the URL and the partition code to the exception data,
                // so a failure on a later page shows where it happened.
                ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-koopnl-read-json-rows-retrieved", rowsRetrieved);
                ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-koopnl-read-json-url", url);
                ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-koopnl-read-json-partition-code", partitionCode);
                throw;
            }
        }

        /// <summary>
        /// Reads the events feed. It selects nodes with the definition's BasePath (/events/event
        /// for EventsByDate), or falls back to the document's child nodes; ExtractRowsFromXmlData
        /// then builds the rows, and their count is added to the statistics and to rowsRetrieved.
        /// It always returns no next URL.
        /// </summary>
        protected override (Boolean, String?) ReadDataFromXmlDocument(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, XmlDocument xmlDocument, ExecutionStatistics executionStatistics, String? basePath, List<JsonWalkInfo> allFieldTypes, List<NamedArray> rows, ObjectDefinition objectDefinition, JsonDatabaseColumnDefinitionCollection fields, QueryObject queryObject, ParameterList parameters, ref Int64 rowsRetrieved, AdditionalResultInformation additionalResultInformation, String url, String partitionCode, HashSet<String>? selectFields, NamedArrayPool namedArrayPool)
        {
            try
            {
                if (xmlDocument is not null)
                {
                    // Namespace manager over the document's own name table. No prefixes are
                    // registered, and the paths used here (/events/event and @attribute) need
                    // none.
                    var nsmgr = new XmlNamespaceManager(xmlDocument.NameTable);

                    XmlNodeList? selectTokens;

                    if (objectDefinition is ODataObjectDefinition odo &&
                        !String.IsNullOrEmpty(odo.BasePath))
                    {
                        selectTokens = xmlDocument.SelectNodes(odo.BasePath, nsmgr);
                    }
                    else
                    {
                        // There is no common path expression in the data. Select any root token.
                        selectTokens = xmlDocument.ChildNodes;
                    }

                    if (selectTokens is not null)
                    {
                        // The base path argument is null because the nodes were already selected
                        // above; ExtractRowFromXmlData throws itgenkop025 on a non-empty base
                        // path.
                        var rowsRead
                            = ExtractRowsFromXmlData(
                                owner,
                                executionOptions,
                                sqlExecutionStep,
                                objectDefinition,
                                queryObject,
                                parameters,
                                rows,
                                null,
                                allFieldTypes,
                                selectTokens,
                                nsmgr,
                                fields,
                                additionalResultInformation,
                                partitionCode,
                                selectFields,
                                url,
                                namedArrayPool);

                        // Rows are counted in one step after the batch, unlike the JSON reader,
                        // which counts each row as it is added.
                        IncreaseLogicalSessionIORows(owner, executionOptions, sqlExecutionStep, executionStatistics, rowsRead);
                        rowsRetrieved += rowsRead;
                    }

                    return (followNext: false, nextUrl: null);
                }

                return (followNext: false, nextUrl: null);
            }
            catch (Exception ex)
            {
                // Adds the base path, row count, URL and partition code to the exception, then
                // rethrows it unchanged.
                ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-koopnl-read-xml-base-path", basePath);
                ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-koopnl-read-xml-rows-retrieved", rowsRetrieved);
                ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-koopnl-read-xml-url", url);
                ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-koopnl-read-xml-partition-code", partitionCode);
                throw;
            }
        }

        protected override IEnumerable<(NamedArray, XmlNode)> ExtractRowFromXmlData(GlobalState owner, ExecutionOptions executionOptions, ObjectDefinition objectDefinition, QueryObject queryObject, ParameterList parameters, String? basePath, List<JsonWalkInfo> allFieldTypes, XmlNode? xmlNode, XmlNamespaceManager nsmgr, String partitionCode, String url, NamedArrayPool namedArrayPool)
        {
            if (!String.IsNullOrEmpty(basePath))
            {
                throw new DraritixSystemException(
                    owner,
                    executionOptions,
                    "itgenkop025",
                    "Non-empty base path '" + basePath + "' not supported.");
            }

            var currentNode = xmlNode;

            // The row is taken from namedArrayPool and sized to the number of column descriptions
            // in allFieldTypes.
            var row = NamedArray.CreateWithPooling(owner, executionOptions, namedArrayPool, allFieldTypes.Count);

            foreach (var pathToCheck in allFieldTypes)
            {
                XmlNode? parsedResult;

                if (!String.IsNullOrEmpty(pathToCheck.Path))
                {
                    // Paths containing '/' are refused with itgenkop026, so every column must be a
                    // direct child or an attribute of the event node.
                    if (pathToCheck.Path.Contains('/'))
                    {
                        throw new DraritixSystemException(
                            owner,
                            executionOptions,
                            "itgenkop026",
                            "The column path '" + pathToCheck.Path + "' is not supported.");
                    }

                    parsedResult = currentNode.SelectSingleNode(pathToCheck.Path, nsmgr);
                }
                else
                {
                    parsedResult = currentNode.SelectSingleNode(pathToCheck.Name, nsmgr);
                }

                if (parsedResult is not null)
                {
                    // XmlNode.Value is the text for attribute and text nodes and null for element
                    // nodes. Elements therefore fall back to InnerText, which concatenates all
                    // descendant text.
                    Object? result = parsedResult.Value;

                    if (result is null && parsedResult.InnerText is not null)
                    {
                        result = parsedResult.InnerText;
                    }

                    if (result is not null)
                    {
                        // The optional converter runs on the raw text before it is stored. Columns
                        // whose node is not found are skipped, so nothing is assigned to them.
                        if (pathToCheck.Converter is not null)
                        {
                            result = pathToCheck.Converter(result);
                        }

                        row[pathToCheck.Name] = result;
                    }
                }
            }

            yield return (row, currentNode);
        }

        /// <summary>
        /// The default of true makes RegisterDataContainerMetadata add the enrichment table. An
        /// override that returns false leaves that table and its Entry-prefixed columns out.
        /// </summary>
        protected virtual bool HasEnrichmentData => true;

        /// <summary>
        /// Yields the base class's sample statements unchanged, one at a time.
        /// </summary>
        public override IEnumerable<string> GetSampleSqlStatements(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, long? productBasedLimit)
        {
            foreach (var stmt in base.GetSampleSqlStatements(owner, executionOptions, sqlExecutionStep, productBasedLimit))
            {
                yield return stmt;
            }
        }

        /// <summary>
        /// Maps a KOOP SRU error body to ODataErrorProcessingInstructions. Only text that looks
        /// like JSON is parsed, into Json.Errors.Root. A diagnostic message becomes an OData3Error
        /// with code itgenkop004, carrying the provider name, table name and partition code.
        /// Non-JSON text, or JSON without a message, returns null after a trace line;
        /// ReadDataFromJsonToken then throws itgenkop022 with the raw text.
        /// </summary>
        public override ODataErrorProcessingInstructions GetErrorFromResponseContent(
            GlobalState owner,
            ExecutionOptions executionOptions,
            SqlExecutionStep sqlExecutionStep,
            String? responseText,
            ObjectDefinition objectDefinition,
            QueryObject queryObject,
            String partitionCode,
            HttpWebResponsePayload? httpWebResponse,
            ParameterList parameters,
            String url,
            DateTime occurredUtc)
        {
            if (DataUtility.IsTextPossiblyJson(responseText))
            {
                // The table name is resolved up front for the error object; a null
                // objectDefinition leaves it null.
                var fullQualifiedTableName = objectDefinition?.GetFullQualifiedName(owner, executionOptions, sqlExecutionStep);

                // Trace lines cut the body to 512 characters with an ellipsis, so large responses
                // stay readable in the log.
                DraritixTrace
                    .WriteLine(
                        owner,
                        executionOptions,
                        "Map KOOP (NL) error: " + responseText.CutOutWithEllipsis(512),
                        "itgenkop003");

                Json.Errors.Root root;

                try
                {
                    root
                        = Newtonsoft.Json.JsonConvert
                            .DeserializeObject<Json.Errors.Root>(
                                responseText,
                                settings: Basics.BasicJsonUtility.DefaultJsonSerializerSettings);
                }
                catch (Exception ex)
                {
                    // A body that looks like JSON but fails to deserialize is rethrown, with up to
                    // 4096 characters of it attached to the exception data.
                    ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-koopnl-json", responseText?.CutOutWithEllipsis(4096));

                    throw;
                }

                // A missing level anywhere in SearchRetrieveResponse.Diagnostics.Diagnostic leaves
                // resultText null, which leads to the unmapped path below.
                var resultText
                    = root?.SearchRetrieveResponse?.Diagnostics?.Diagnostic?.Message;

                if (!String.IsNullOrEmpty(resultText))
                {
                    var code = "itgenkop004";

                    if (String.IsNullOrEmpty(resultText))
                    {
                        resultText = "Unknown error.";
                    }

                    // The mapped error keeps the message text and the time of occurrence, and has
                    // no inner code, description or documentation.
                    var error
                        = new OData3Error(
                            owner,
                            executionOptions,
                            code: code,
                            message: resultText,
                            innerErrorCode: null,
                            description: null,
                            documentation: null,
                            occurredUtc: occurredUtc,
                            providerName: Name,
                            objectName: fullQualifiedTableName,
                            partitionCode: partitionCode);

                    var result
                        = new ODataErrorProcessingInstructions(error);

                    DraritixTrace
                        .WriteLine(
                            owner,
                            executionOptions,
                            "Mapped KOOP (NL) error to " + error.Label + ", from " + responseText.CutOutWithEllipsis(512),
                            "itgenkop005");

                    return result;
                }
            }

            // Reached for non-JSON text and for JSON that carries no diagnostic message; the body
            // is again cut to 512 characters for the trace.
            DraritixTrace
                .WriteLine(
                    owner,
                    executionOptions,
                    "Could not map text to KOOP (NL) error: " + responseText?.CutOutWithEllipsis(512),
                    "itgenkop006");

            return null;
        }

        /// <summary>
        /// Seeded according to https://repository.overheid.nl/sru/search?httpAccept=application/json&startRecord=1&maximumRecords=1&query=S=scheme1=%220602%22&x-resultSetTTL=86400&x-info-4-2-url&x-info-2-7-seqnumber&x-info-1-3-text&x-info-1-4-intro&x-info-1-8-registerinfo&x-info-1-22-delete&x-info-1-23-type&x-info-1-24-gezagtitle&x-info-5-1-accept=application/enrichedData&x-info-5-1-fieldset=minimal%20decorate%20url
        /// </summary>
        private static readonly String[] IndexesWithSeededData
            = new String[]
            {
                "c.content-area",
                "c.product-area",
                "dt.creator",
                "dt.language",
                "dt.publisher",
                "dt.type",
                "ot.authority",
                "w.besluitReferendabiliteit",
                "w.documentstatus",
                "w.effectgebied",
                "w.gemeentenaam",
                "w.heeftMededeling",
                "w.jaargang",
                "w.ligtInGemeente",
                "w.ligtInProvincie",
                "w.locatiegebied",
                "w.organisatietype",
                "w.plaatsTotstandkoming",
                "w.provincie",
                "w.provincienaam",
                "w.publicatienaam",
                "w.typeVerkeersbesluit",
                "w.vergaderjaar",
                "w.verkeersbordcode",
                "w.versieinformatie",
                "w.waterschapsnaam",
                "w.wegcategorie",
                "w.weggebruiker",
                "w.wegnummer",
                "w.woonplaats",
            };
    }
}
