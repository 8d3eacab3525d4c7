/*
 * Builds the catalog description that the provider exposes: seven entities in the catalog "Orbit",
 * then the typed columns of each. The override first lets the base class register its own
 * metadata. It then calls AddODataEntity once per entity, and after that calls AddField once per
 * column, grouped by entity. The entity name constants tie the two phases together, so a column
 * lands on the entity whose constant it passes. Every entity is keyed on "id" and has update,
 * delete, post, patch and action support switched off. Pipelines and Stages are both carved out of
 * the same "deals.context" source by different row paths.
 */
using System.Text.Json;
using Draritix.Data;
using Draritix.Data.Providers.OData;
using Draritix.Data.Providers.Rest;
using Microsoft.OData.Edm;
using Newtonsoft.Json.Linq;

namespace Draritix.Data.Providers.TeamleaderOrbitRegular
{
    public partial class TeamleaderOrbitRegularProvider : ODataV4WithOAuthProviderBase
    {
        #region Constants.

        /// <summary>
        /// The catalog name shared by every entity and every field registered below. Each
        /// registration pairs it with a null schema name, so an entity is identified by catalog
        /// plus entity name alone.
        /// </summary>
        private const string CATALOG = "Orbit";
        /// <summary>
        /// The entity name constants are each used twice: once in the AddODataEntity call that
        /// creates the entity, and again as entityName in the region that adds its columns.
        /// Renaming one here renames both sides together, which keeps the two phases matched.
        /// Typing a literal into only one of those calls would break that pairing.
        /// </summary>
        private const string USERS = "Users";
        private const string CONTACTS = "Contacts";
        private const string CONTRACTS = "Contracts";
        private const string COMPANIES = "Companies";
        private const string DEALS = "Deals";
        /// <summary>
        /// Pipelines has no list source of its own in this file. Its rows come from the
        /// "deals.context" source, narrowed by the row path given in its AddODataEntity call.
        /// </summary>
        private const string PIPELINES = "Pipelines";
        /// <summary>
        /// Stages also reads from "deals.context", one level deeper than Pipelines. Its pipelineid
        /// column points at the enclosing pipeline's id rather than at a property of the stage.
        /// </summary>
        private const string STAGES = "Stages";

        #endregion Constants.
        
        /// <summary>
        /// Runs during metadata setup and only adds definitions; the method fetches no data itself.
        /// The same owner, executionOptions, sqlExecutionStep and dataContainerMetadata are
        /// forwarded to every AddODataEntity and AddField call. This keeps all entities and columns
        /// of this provider in the one dataContainerMetadata instance that the base call also
        /// receives.
        /// </summary>
        protected override void RegisterDataContainerMetadata(
            Draritix.Basics.GlobalState                                owner
          , Draritix.Basics.ExecutionOptions                           executionOptions
          , Draritix.Basics.SqlExecutionStep                           sqlExecutionStep
          , IConnection                                                 connection
          , DataContainerMetadata                                       dataContainerMetadata
          )
        {
            // The base registration comes first, so whatever it places in dataContainerMetadata
            // exists before this provider adds entities and fields on top of it.
            base.RegisterDataContainerMetadata(
                owner
              , executionOptions
              , sqlExecutionStep
              , connection
              , dataContainerMetadata
                );

            #region Entities.

            {
                // The braces around this block limit catalogName and schemaName to the entity
                // phase. Each later region can then declare its own variables with the same names
                // without a clash. schemaName stays null for all seven entities, matching the null
                // schema used when their fields are added.
                string     catalogName                      = CATALOG
                         , schemaName                       = null;

                {
                    // Registers Users from the "users.list" source, with "id" as the primary key
                    // column. Every entity call in this block passes the same named settings,
                    // apart from the source name and the row path. Those settings are: NotRequired
                    // field selection, no forced ordering, the shared GenericProvider latency and
                    // throughput estimates, column use rewritten to aliases, no simple name
                    // filter, update and delete off, no post, patch, action or delete method, a
                    // DDL object in the default catalog, and null for isPartOfDefaultSchema.
                    AddODataEntity(
                        owner
                      , executionOptions
                      , sqlExecutionStep
                      , dataContainerMetadata
                      , catalogName
                      , schemaName
                      , USERS
                      , "table"
                      , "{res:fenladex_tot_users}"
                      , "users.list"
                      , primaryKeyColumns:                                "id"
                      , defaultSubstitutionVariables:                     null
                      , orderByForced:                 false
                      , fieldSelectionMethod:          Data.Providers.OData.ODataFieldSelectionMethod.NotRequired
                      , deleteMethod:                  null
                      , avgLatencyMs:                  GenericProvider.STATIC_AVG_LATENCY_MS
                      , avgFullScanRowsPerMinute:      GenericProvider.STATIC_AVG_FULL_SCAN_ROWS_PER_MINUTE
                      , avgPointQueryRowsPerMinute:    GenericProvider.STATIC_AVG_POINT_QUERY_ROWS_PER_MINUTE
                      , avgPointWriteRowsPerMinute:    GenericProvider.STATIC_AVG_POINT_WRITE_ROWS_PER_MINUTE
        , rowsetGetPath                    : null
        , singletonGetPath                 : null
        , getFilterValueString             : null
        
        , rewriteColumnUsageToAliasUsage         : true
        , supportsSimpleNameFilter               : false
        , supportsUpdate                         : false
        , supportsDelete                         : false
        , postMethod           : null
        , patchMethod          : null
        , actionMethod         : null
        , isDdlObject                            : true
        , isPartOfDefaultCatalog                 : true
        , isPartOfDefaultSchema                  : default(bool?)
        , ddlGenerationCallback                  : null
                        );

                    // Registers Contacts from "contacts.list". Its rowsetGetPath is null, as it is
                    // for Users, Contracts, Companies and Deals. Only Pipelines and Stages set a
                    // row path here, so these five entities rely on whatever handling the base
                    // class gives a null path.
                    AddODataEntity(
                        owner
                      , executionOptions
                      , sqlExecutionStep
                      , dataContainerMetadata
                      , catalogName
                      , schemaName
                      , CONTACTS
                      , "table"
                      , "{res:fenladex_tot_contacts}"
                      , "contacts.list"
                      , primaryKeyColumns:                                "id"
                      , defaultSubstitutionVariables:                     null
                      , orderByForced:                 false
                      , fieldSelectionMethod:          Data.Providers.OData.ODataFieldSelectionMethod.NotRequired
                      , deleteMethod:                  null
                      , avgLatencyMs:                  GenericProvider.STATIC_AVG_LATENCY_MS
                      , avgFullScanRowsPerMinute:      GenericProvider.STATIC_AVG_FULL_SCAN_ROWS_PER_MINUTE
                      , avgPointQueryRowsPerMinute:    GenericProvider.STATIC_AVG_POINT_QUERY_ROWS_PER_MINUTE
                      , avgPointWriteRowsPerMinute:    GenericProvider.STATIC_AVG_POINT_WRITE_ROWS_PER_MINUTE
        , rowsetGetPath                    : null
        , singletonGetPath                 : null
        , getFilterValueString             : null
        
        , rewriteColumnUsageToAliasUsage         : true
        , supportsSimpleNameFilter               : false
        , supportsUpdate                         : false
        , supportsDelete                         : false
        , postMethod           : null
        , patchMethod          : null
        , actionMethod         : null
        , isDdlObject                            : true
        , isPartOfDefaultCatalog                 : true
        , isPartOfDefaultSchema                  : default(bool?)
        , ddlGenerationCallback                  : null
                        );

                    // Registers Contracts from "contracts.list", keyed on "id". Apart from the
                    // entity constant, the resource string and the source name, this call is
                    // identical to the Users and Contacts calls. Any change to a shared setting
                    // therefore has to be repeated in each of the seven calls to keep the entities
                    // consistent.
                    AddODataEntity(
                        owner
                      , executionOptions
                      , sqlExecutionStep
                      , dataContainerMetadata
                      , catalogName
                      , schemaName
                      , CONTRACTS
                      , "table"
                      , "{res:fenladex_tot_contracts}"
                      , "contracts.list"
                      , primaryKeyColumns:                                "id"
                      , defaultSubstitutionVariables:                     null
                      , orderByForced:                 false
                      , fieldSelectionMethod:          Data.Providers.OData.ODataFieldSelectionMethod.NotRequired
                      , deleteMethod:                  null
                      , avgLatencyMs:                  GenericProvider.STATIC_AVG_LATENCY_MS
                      , avgFullScanRowsPerMinute:      GenericProvider.STATIC_AVG_FULL_SCAN_ROWS_PER_MINUTE
                      , avgPointQueryRowsPerMinute:    GenericProvider.STATIC_AVG_POINT_QUERY_ROWS_PER_MINUTE
                      , avgPointWriteRowsPerMinute:    GenericProvider.STATIC_AVG_POINT_WRITE_ROWS_PER_MINUTE
        , rowsetGetPath                    : null
        , singletonGetPath                 : null
        , getFilterValueString             : null
        
        , rewriteColumnUsageToAliasUsage         : true
        , supportsSimpleNameFilter               : false
        , supportsUpdate                         : false
        , supportsDelete                         : false
        , postMethod           : null
        , patchMethod          : null
        , actionMethod         : null
        , isDdlObject                            : true
        , isPartOfDefaultCatalog                 : true
        , isPartOfDefaultSchema                  : default(bool?)
        , ddlGenerationCallback                  : null
                        );

                    // Registers Companies from "companies.list". isPartOfDefaultCatalog is true
                    // here as for every entity, while isPartOfDefaultSchema is passed as
                    // default(bool?), which is null. So the schema flag is left unset rather than
                    // set to false.
                    AddODataEntity(
                        owner
                      , executionOptions
                      , sqlExecutionStep
                      , dataContainerMetadata
                      , catalogName
                      , schemaName
                      , COMPANIES
                      , "table"
                      , "{res:fenladex_tot_companies}"
                      , "companies.list"
                      , primaryKeyColumns:                                "id"
                      , defaultSubstitutionVariables:                     null
                      , orderByForced:                 false
                      , fieldSelectionMethod:          Data.Providers.OData.ODataFieldSelectionMethod.NotRequired
                      , deleteMethod:                  null
                      , avgLatencyMs:                  GenericProvider.STATIC_AVG_LATENCY_MS
                      , avgFullScanRowsPerMinute:      GenericProvider.STATIC_AVG_FULL_SCAN_ROWS_PER_MINUTE
                      , avgPointQueryRowsPerMinute:    GenericProvider.STATIC_AVG_POINT_QUERY_ROWS_PER_MINUTE
                      , avgPointWriteRowsPerMinute:    GenericProvider.STATIC_AVG_POINT_WRITE_ROWS_PER_MINUTE
        , rowsetGetPath                    : null
        , singletonGetPath                 : null
        , getFilterValueString             : null
        
        , rewriteColumnUsageToAliasUsage         : true
        , supportsSimpleNameFilter               : false
        , supportsUpdate                         : false
        , supportsDelete                         : false
        , postMethod           : null
        , patchMethod          : null
        , actionMethod         : null
        , isDdlObject                            : true
        , isPartOfDefaultCatalog                 : true
        , isPartOfDefaultSchema                  : default(bool?)
        , ddlGenerationCallback                  : null
                        );

                    // Registers Deals from "deals.list". Deals has its own list source. Pipelines
                    // and Stages instead take their rows from "deals.context", a separate source
                    // name passed to the next two calls.
                    AddODataEntity(
                        owner
                      , executionOptions
                      , sqlExecutionStep
                      , dataContainerMetadata
                      , catalogName
                      , schemaName
                      , DEALS
                      , "table"
                      , "{res:fenladex_tot_deals}"
                      , "deals.list"
                      , primaryKeyColumns:                                "id"
                      , defaultSubstitutionVariables:                     null
                      , orderByForced:                 false
                      , fieldSelectionMethod:          Data.Providers.OData.ODataFieldSelectionMethod.NotRequired
                      , deleteMethod:                  null
                      , avgLatencyMs:                  GenericProvider.STATIC_AVG_LATENCY_MS
                      , avgFullScanRowsPerMinute:      GenericProvider.STATIC_AVG_FULL_SCAN_ROWS_PER_MINUTE
                      , avgPointQueryRowsPerMinute:    GenericProvider.STATIC_AVG_POINT_QUERY_ROWS_PER_MINUTE
                      , avgPointWriteRowsPerMinute:    GenericProvider.STATIC_AVG_POINT_WRITE_ROWS_PER_MINUTE
        , rowsetGetPath                    : null
        , singletonGetPath                 : null
        , getFilterValueString             : null
        
        , rewriteColumnUsageToAliasUsage         : true
        , supportsSimpleNameFilter               : false
        , supportsUpdate                         : false
        , supportsDelete                         : false
        , postMethod           : null
        , patchMethod          : null
        , actionMethod         : null
        , isDdlObject                            : true
        , isPartOfDefaultCatalog                 : true
        , isPartOfDefaultSchema                  : default(bool?)
        , ddlGenerationCallback                  : null
                        );

                    // Registers Pipelines from the "deals.context" source, with rowsetGetPath
                    // "pipelines[*]". That path selects each element of the pipelines array as one
                    // row. For example, a response holding 3 pipelines yields 3 Pipelines rows,
                    // each keyed on its own "id". singletonGetPath stays null here as for every
                    // entity.
                    AddODataEntity(
                        owner
                      , executionOptions
                      , sqlExecutionStep
                      , dataContainerMetadata
                      , catalogName
                      , schemaName
                      , PIPELINES
                      , "table"
                      , "{res:fenladex_tot_pipelines}"
                      , "deals.context"
                      , primaryKeyColumns:                                "id"
                      , defaultSubstitutionVariables:                     null
                      , orderByForced:                 false
                      , fieldSelectionMethod:          Data.Providers.OData.ODataFieldSelectionMethod.NotRequired
                      , deleteMethod:                  null
                      , avgLatencyMs:                  GenericProvider.STATIC_AVG_LATENCY_MS
                      , avgFullScanRowsPerMinute:      GenericProvider.STATIC_AVG_FULL_SCAN_ROWS_PER_MINUTE
                      , avgPointQueryRowsPerMinute:    GenericProvider.STATIC_AVG_POINT_QUERY_ROWS_PER_MINUTE
                      , avgPointWriteRowsPerMinute:    GenericProvider.STATIC_AVG_POINT_WRITE_ROWS_PER_MINUTE
        , rowsetGetPath                    : "pipelines[*]"
        , singletonGetPath                 : null
        , getFilterValueString             : null
        
        , rewriteColumnUsageToAliasUsage         : true
        , supportsSimpleNameFilter               : false
        , supportsUpdate                         : false
        , supportsDelete                         : false
        , postMethod           : null
        , patchMethod          : null
        , actionMethod         : null
        , isDdlObject                            : true
        , isPartOfDefaultCatalog                 : true
        , isPartOfDefaultSchema                  : default(bool?)
        , ddlGenerationCallback                  : null
                        );

                    // Registers Stages from the same "deals.context" source as Pipelines, but with
                    // the nested path "pipelines[*].stages[*]". That path walks every stage of
                    // every pipeline into one flat rowset. For example, 2 pipelines with 4 and 3
                    // stages give 7 Stages rows. The pipeline a stage belongs to is recovered
                    // through the pipelineid column registered further down, not through this
                    // path.
                    AddODataEntity(
                        owner
                      , executionOptions
                      , sqlExecutionStep
                      , dataContainerMetadata
                      , catalogName
                      , schemaName
                      , STAGES
                      , "table"
                      , "{res:fenladex_tot_stages}"
                      , "deals.context"
                      , primaryKeyColumns:                                "id"
                      , defaultSubstitutionVariables:                     null
                      , orderByForced:                 false
                      , fieldSelectionMethod:          Data.Providers.OData.ODataFieldSelectionMethod.NotRequired
                      , deleteMethod:                  null
                      , avgLatencyMs:                  GenericProvider.STATIC_AVG_LATENCY_MS
                      , avgFullScanRowsPerMinute:      GenericProvider.STATIC_AVG_FULL_SCAN_ROWS_PER_MINUTE
                      , avgPointQueryRowsPerMinute:    GenericProvider.STATIC_AVG_POINT_QUERY_ROWS_PER_MINUTE
                      , avgPointWriteRowsPerMinute:    GenericProvider.STATIC_AVG_POINT_WRITE_ROWS_PER_MINUTE
        , rowsetGetPath                    : "pipelines[*].stages[*]"
        , singletonGetPath                 : null
        , getFilterValueString             : null
        
        , rewriteColumnUsageToAliasUsage         : true
        , supportsSimpleNameFilter               : false
        , supportsUpdate                         : false
        , supportsDelete                         : false
        , postMethod           : null
        , patchMethod          : null
        , actionMethod         : null
        , isDdlObject                            : true
        , isPartOfDefaultCatalog                 : true
        , isPartOfDefaultSchema                  : default(bool?)
        , ddlGenerationCallback                  : null
                        );

                }
            }

            #endregion Entities.

            #region Users.

            {
                // The braces give each entity region its own catalogName, schemaName and
                // entityName. Every AddField call inside the region therefore targets the same
                // entity without repeating the constant. The values must match the AddODataEntity
                // call for USERS: same catalog, null schema, same entity name.
                string     catalogName   = CATALOG
                         , schemaName    = null
                         , entityName    = USERS;

                {
                    // The key column named as primaryKeyColumns when Users was registered. Like
                    // every "id" column in this method it is registered with isMutable false,
                    // while most other Users columns are true.
                    string columnName                       = "id";
                    AddField(
                        owner
                      , executionOptions
                      , sqlExecutionStep
                      , dataContainerMetadata
                      , catalogName
                      , schemaName
                      , entityName
                      , columnName
                      , "string"
                      , isMutable:                      false
                        );
                }

                {
                    // Users spells its name parts with an underscore ("first_name", "last_name"),
                    // whereas Contacts uses "firstname" and "lastname". The column names are kept
                    // exactly as each entity defines them, so a block copied between entities
                    // needs its name checked.
                    string columnName                       = "first_name";
                    AddField(
                        owner
                      , executionOptions
                      , sqlExecutionStep
                      , dataContainerMetadata
                      , catalogName
                      , schemaName
                      , entityName
                      , columnName
                      , "string"
                      , isMutable:                      true
                        );
                }

                {
                    string columnName                       = "last_name";
                    AddField(
                        owner
                      , executionOptions
                      , sqlExecutionStep
                      , dataContainerMetadata
                      , catalogName
                      , schemaName
                      , entityName
                      , columnName
                      , "string"
                      , isMutable:                      true
                        );
                }

                {
                    // Users carries "name" as a separate string column next to the first and last
                    // name columns. Each column here gets its own AddField call; nothing in this
                    // method derives one column from another.
                    string columnName                       = "name";
                    AddField(
                        owner
                      , executionOptions
                      , sqlExecutionStep
                      , dataContainerMetadata
                      , catalogName
                      , schemaName
                      , entityName
                      , columnName
                      , "string"
                      , isMutable:                      true
                        );
                }

                {
                    // Each column block is wrapped in its own braces so that columnName can be
                    // declared fresh in every block. Removing the braces would give duplicate
                    // local declarations within one region and the code would not compile.
                    string columnName                       = "email";
                    AddField(
                        owner
                      , executionOptions
                      , sqlExecutionStep
                      , dataContainerMetadata
                      , catalogName
                      , schemaName
                      , entityName
                      , columnName
                      , "string"
                      , isMutable:                      true
                        );
                }
                
                {
                    string columnName                       = "phone";
                    AddField(
                        owner
                      , executionOptions
                      , sqlExecutionStep
                      , dataContainerMetadata
                      , catalogName
                      , schemaName
                      , entityName
                      , columnName
                      , "string"
                      , isMutable:                      true
                        );
                }

                {
                    // Both "phone" and "mobile" are plain string columns here. The same pair is
                    // registered for Contacts, and Companies has "phone" only.
                    string columnName                       = "mobile";
                    AddField(
                        owner
                      , executionOptions
                      , sqlExecutionStep
                      , dataContainerMetadata
                      , catalogName
                      , schemaName
                      , entityName
                      , columnName
                      , "string"
                      , isMutable:                      true
                        );
                }

                {
                    string columnName                       = "language";
                    AddField(
                        owner
                      , executionOptions
                      , sqlExecutionStep
                      , dataContainerMetadata
                      , catalogName
                      , schemaName
                      , entityName
                      , columnName
                      , "string"
                      , isMutable:                      true
                        );
                }

                {
                    // The column literally named "function" is a string like the other Users text
                    // columns. It is passed through unchanged as columnName.
                    string columnName                       = "function";
                    AddField(
                        owner
                      , executionOptions
                      , sqlExecutionStep
                      , dataContainerMetadata
                      , catalogName
                      , schemaName
                      , entityName
                      , columnName
                      , "string"
                      , isMutable:                      true
                        );
                }

                {
                    // "web_url" ends the Users columns and is registered with isMutable true.
                    // Users, Contacts and Companies each define this column under the same name.
                    string columnName                       = "web_url";
                    AddField(
                        owner
                      , executionOptions
                      , sqlExecutionStep
                      , dataContainerMetadata
                      , catalogName
                      , schemaName
                      , entityName
                      , columnName
                      , "string"
                      , isMutable:                      true
                        );
                }
            }

            #endregion Users.

            #region Contacts.

            {
                // Opens the Contacts column region. catalogName, schemaName and entityName are
                // redeclared with CONTACTS, so every AddField call below targets the entity that
                // the second AddODataEntity call created.
                string     catalogName   = CATALOG
                         , schemaName    = null
                         , entityName    = CONTACTS;

                {
                    // The Contacts key column, registered with isMutable false to match the "id"
                    // primary key given when the entity was created.
                    string columnName                       = "id";
                    AddField(
                        owner
                      , executionOptions
                      , sqlExecutionStep
                      , dataContainerMetadata
                      , catalogName
                      , schemaName
                      , entityName
                      , columnName
                      , "string"
                      , isMutable:                      false
                        );
                }

                {
                    // Contacts uses "firstname" and "lastname" without underscores, unlike Users.
                    // Each entity keeps its own column names, so the two entities cannot be joined
                    // on these columns by name alone.
                    string columnName                       = "firstname";
                    AddField(
                        owner
                      , executionOptions
                      , sqlExecutionStep
                      , dataContainerMetadata
                      , catalogName
                      , schemaName
                      , entityName
                      , columnName
                      , "string"
                      , isMutable:                      true
                        );
                }

                {
                    string columnName                       = "lastname";
                    AddField(
                        owner
                      , executionOptions
                      , sqlExecutionStep
                      , dataContainerMetadata
                      , catalogName
                      , schemaName
                      , entityName
                      , columnName
                      , "string"
                      , isMutable:                      true
                        );
                }

                {
                    // A separate "name" column sits alongside the Contacts first and last name
                    // columns, as it does in Users.
                    string columnName                       = "name";
                    AddField(
                        owner
                      , executionOptions
                      , sqlExecutionStep
                      , dataContainerMetadata
                      , catalogName
                      , schemaName
                      , entityName
                      , columnName
                      , "string"
                      , isMutable:                      true
                        );
                }

                {
                    string columnName                       = "email";
                    AddField(
                        owner
                      , executionOptions
                      , sqlExecutionStep
                      , dataContainerMetadata
                      , catalogName
                      , schemaName
                      , entityName
                      , columnName
                      , "string"
                      , isMutable:                      true
                        );
                }
                
                {
                    string columnName                       = "phone";
                    AddField(
                        owner
                      , executionOptions
                      , sqlExecutionStep
                      , dataContainerMetadata
                      , catalogName
                      , schemaName
                      , entityName
                      , columnName
                      , "string"
                      , isMutable:                      true
                        );
                }

                {
                    string columnName                       = "mobile";
                    AddField(
                        owner
                      , executionOptions
                      , sqlExecutionStep
                      , dataContainerMetadata
                      , catalogName
                      , schemaName
                      , entityName
                      , columnName
                      , "string"
                      , isMutable:                      true
                        );
                }

                {
                    // "gender" is registered as a plain string. This method sets no value list or
                    // constraint on any column; only the type name and the mutability flag vary
                    // between columns.
                    string columnName                       = "gender";
                    AddField(
                        owner
                      , executionOptions
                      , sqlExecutionStep
                      , dataContainerMetadata
                      , catalogName
                      , schemaName
                      , entityName
                      , columnName
                      , "string"
                      , isMutable:                      true
                        );
                }

                {
                    // "birthday" is the first Contacts column typed "datetime" rather than
                    // "string". The type name is passed as text to AddField, so it has to be a
                    // name AddField accepts; the spellings used in this file are "string",
                    // "datetime" and "decimal".
                    string columnName                       = "birthday";
                    AddField(
                        owner
                      , executionOptions
                      , sqlExecutionStep
                      , dataContainerMetadata
                      , catalogName
                      , schemaName
                      , entityName
                      , columnName
                      , "datetime"
                      , isMutable:                      true
                        );
                }
                
                {
                    string columnName                       = "language";
                    AddField(
                        owner
                      , executionOptions
                      , sqlExecutionStep
                      , dataContainerMetadata
                      , catalogName
                      , schemaName
                      , entityName
                      , columnName
                      , "string"
                      , isMutable:                      true
                        );
                }

                {
                    // "added_at" and "updated_at" are both typed "datetime" and marked mutable.
                    // Companies registers the same pair with the same types.
                    string columnName                       = "added_at";
                    AddField(
                        owner
                      , executionOptions
                      , sqlExecutionStep
                      , dataContainerMetadata
                      , catalogName
                      , schemaName
                      , entityName
                      , columnName
                      , "datetime"
                      , isMutable:                      true
                        );
                }

                {
                    string columnName                       = "updated_at";
                    AddField(
                        owner
                      , executionOptions
                      , sqlExecutionStep
                      , dataContainerMetadata
                      , catalogName
                      , schemaName
                      , entityName
                      , columnName
                      , "datetime"
                      , isMutable:                      true
                        );
                }

                {
                    // Contacts closes with "web_url", matching the Users and Companies columns of
                    // that name.
                    string columnName                       = "web_url";
                    AddField(
                        owner
                      , executionOptions
                      , sqlExecutionStep
                      , dataContainerMetadata
                      , catalogName
                      , schemaName
                      , entityName
                      , columnName
                      , "string"
                      , isMutable:                      true
                        );
                }
            }

            #endregion Contacts.

            #region Contracts.

            {
                // Opens the Contracts region, which has only three columns. Contracts is the
                // smallest of the five entities that read from their own list source.
                string     catalogName   = CATALOG
                         , schemaName    = null
                         , entityName    = CONTRACTS;

                {
                    // The Contracts key column; isMutable is false, as for every "id" column in
                    // this method.
                    string columnName                       = "id";
                    AddField(
                        owner
                      , executionOptions
                      , sqlExecutionStep
                      , dataContainerMetadata
                      , catalogName
                      , schemaName
                      , entityName
                      , columnName
                      , "string"
                      , isMutable:                      false
                        );
                }

                {
                    string columnName                       = "name";
                    AddField(
                        owner
                      , executionOptions
                      , sqlExecutionStep
                      , dataContainerMetadata
                      , catalogName
                      , schemaName
                      , entityName
                      , columnName
                      , "string"
                      , isMutable:                      true
                        );
                }

                {
                    // "state" is stored as a plain string. No mapping of its values is set up
                    // here.
                    string columnName                       = "state";
                    AddField(
                        owner
                      , executionOptions
                      , sqlExecutionStep
                      , dataContainerMetadata
                      , catalogName
                      , schemaName
                      , entityName
                      , columnName
                      , "string"
                      , isMutable:                      true
                        );
                }
            }

            #endregion Contracts.

            
            #region Companies.

            {
                // Opens the Companies region. At 13 columns it is the largest group in this
                // method, with address parts registered as separate string columns.
                string     catalogName   = CATALOG
                         , schemaName    = null
                         , entityName    = COMPANIES;

                {
                    // The Companies key column, registered with isMutable false to match the "id"
                    // primary key of the entity.
                    string columnName                       = "id";
                    AddField(
                        owner
                      , executionOptions
                      , sqlExecutionStep
                      , dataContainerMetadata
                      , catalogName
                      , schemaName
                      , entityName
                      , columnName
                      , "string"
                      , isMutable:                      false
                        );
                }

                {
                    string columnName                       = "name";
                    AddField(
                        owner
                      , executionOptions
                      , sqlExecutionStep
                      , dataContainerMetadata
                      , catalogName
                      , schemaName
                      , entityName
                      , columnName
                      , "string"
                      , isMutable:                      true
                        );
                }

                {
                    // Companies uses the column name "type". It is passed through as text, like
                    // every other column name.
                    string columnName                       = "type";
                    AddField(
                        owner
                      , executionOptions
                      , sqlExecutionStep
                      , dataContainerMetadata
                      , catalogName
                      , schemaName
                      , entityName
                      , columnName
                      , "string"
                      , isMutable:                      true
                        );
                }

                {
                    string columnName                       = "street";
                    AddField(
                        owner
                      , executionOptions
                      , sqlExecutionStep
                      , dataContainerMetadata
                      , catalogName
                      , schemaName
                      , entityName
                      , columnName
                      , "string"
                      , isMutable:                      true
                        );
                }

                {
                    // "housenumber" is typed "string", not a number. As with "zipcode", the value
                    // is kept as text.
                    string columnName                       = "housenumber";
                    AddField(
                        owner
                      , executionOptions
                      , sqlExecutionStep
                      , dataContainerMetadata
                      , catalogName
                      , schemaName
                      , entityName
                      , columnName
                      , "string"
                      , isMutable:                      true
                        );
                }

                {
                    string columnName                       = "zipcode";
                    AddField(
                        owner
                      , executionOptions
                      , sqlExecutionStep
                      , dataContainerMetadata
                      , catalogName
                      , schemaName
                      , entityName
                      , columnName
                      , "string"
                      , isMutable:                      true
                        );
                }

                {
                    string columnName                       = "city";
                    AddField(
                        owner
                      , executionOptions
                      , sqlExecutionStep
                      , dataContainerMetadata
                      , catalogName
                      , schemaName
                      , entityName
                      , columnName
                      , "string"
                      , isMutable:                      true
                        );
                }

                {
                    // "country" is the last of the address parts (street, housenumber, zipcode,
                    // city, country). Each is a separate string column rather than one combined
                    // address field.
                    string columnName                       = "country";
                    AddField(
                        owner
                      , executionOptions
                      , sqlExecutionStep
                      , dataContainerMetadata
                      , catalogName
                      , schemaName
                      , entityName
                      , columnName
                      , "string"
                      , isMutable:                      true
                        );
                }
                
                {
                    string columnName                       = "phone";
                    AddField(
                        owner
                      , executionOptions
                      , sqlExecutionStep
                      , dataContainerMetadata
                      , catalogName
                      , schemaName
                      , entityName
                      , columnName
                      , "string"
                      , isMutable:                      true
                        );
                }

                {
                    // Companies has both "website" and "web_url" as separate string columns.
                    // Neither is derived from the other here.
                    string columnName                       = "website";
                    AddField(
                        owner
                      , executionOptions
                      , sqlExecutionStep
                      , dataContainerMetadata
                      , catalogName
                      , schemaName
                      , entityName
                      , columnName
                      , "string"
                      , isMutable:                      true
                        );
                }

                {
                    string columnName                       = "web_url";
                    AddField(
                        owner
                      , executionOptions
                      , sqlExecutionStep
                      , dataContainerMetadata
                      , catalogName
                      , schemaName
                      , entityName
                      , columnName
                      , "string"
                      , isMutable:                      true
                        );
                }
                
                {
                    // "added_at" and "updated_at" are the only "datetime" columns of Companies,
                    // with the same names and types as in Contacts.
                    string columnName                       = "added_at";
                    AddField(
                        owner
                      , executionOptions
                      , sqlExecutionStep
                      , dataContainerMetadata
                      , catalogName
                      , schemaName
                      , entityName
                      , columnName
                      , "datetime"
                      , isMutable:                      true
                        );
                }

                {
                    string columnName                       = "updated_at";
                    AddField(
                        owner
                      , executionOptions
                      , sqlExecutionStep
                      , dataContainerMetadata
                      , catalogName
                      , schemaName
                      , entityName
                      , columnName
                      , "datetime"
                      , isMutable:                      true
                        );
                }
            }

            #endregion Companies.

            #region Deals.

            {
                // Opens the Deals region, the entity created from the "deals.list" source. Its
                // columns include ids that share names with the Pipelines and Stages columns
                // declared later.
                string     catalogName   = CATALOG
                         , schemaName    = null
                         , entityName    = DEALS;

                {
                    // The Deals key column; isMutable is false, as for every "id" column in this
                    // method.
                    string columnName                       = "id";
                    AddField(
                        owner
                      , executionOptions
                      , sqlExecutionStep
                      , dataContainerMetadata
                      , catalogName
                      , schemaName
                      , entityName
                      , columnName
                      , "string"
                      , isMutable:                      false
                        );
                }

                {
                    string columnName                       = "name";
                    AddField(
                        owner
                      , executionOptions
                      , sqlExecutionStep
                      , dataContainerMetadata
                      , catalogName
                      , schemaName
                      , entityName
                      , columnName
                      , "string"
                      , isMutable:                      true
                        );
                }
        
                {
                    // "value" is the only column in this method typed "decimal". Every other
                    // numeric-looking column, including the ids, is registered as "string".
                    string columnName                       = "value";
                    AddField(
                        owner
                      , executionOptions
                      , sqlExecutionStep
                      , dataContainerMetadata
                      , catalogName
                      , schemaName
                      , entityName
                      , columnName
                      , "decimal"
                      , isMutable:                      true
                        );
                }

                {
                    // "companyid" is registered as a string, the same type as the "id" column of
                    // Companies.
                    string columnName                       = "companyid";
                    AddField(
                        owner
                      , executionOptions
                      , sqlExecutionStep
                      , dataContainerMetadata
                      , catalogName
                      , schemaName
                      , entityName
                      , columnName
                      , "string"
                      , isMutable:                      true
                        );
                }
        
                {
                    // Deals registers "pipelineid" as a mutable string. Stages has a column with
                    // the same name, but there it is read-only and filled from "::ancestor.id".
                    string columnName                       = "pipelineid";
                    AddField(
                        owner
                      , executionOptions
                      , sqlExecutionStep
                      , dataContainerMetadata
                      , catalogName
                      , schemaName
                      , entityName
                      , columnName
                      , "string"
                      , isMutable:                      true
                        );
                }
        
                {
                    // Deals carries both "pipelineid" and "pipeline" as string columns. Each is
                    // registered independently; the method does not link one to the other.
                    string columnName                       = "pipeline";
                    AddField(
                        owner
                      , executionOptions
                      , sqlExecutionStep
                      , dataContainerMetadata
                      , catalogName
                      , schemaName
                      , entityName
                      , columnName
                      , "string"
                      , isMutable:                      true
                        );
                }
        
                {
                    // "stageid" is a string, the same type as the "id" column registered for
                    // Stages.
                    string columnName                       = "stageid";
                    AddField(
                        owner
                      , executionOptions
                      , sqlExecutionStep
                      , dataContainerMetadata
                      , catalogName
                      , schemaName
                      , entityName
                      , columnName
                      , "string"
                      , isMutable:                      true
                        );
                }
        
                {
                    string columnName                       = "status";
                    AddField(
                        owner
                      , executionOptions
                      , sqlExecutionStep
                      , dataContainerMetadata
                      , catalogName
                      , schemaName
                      , entityName
                      , columnName
                      , "string"
                      , isMutable:                      true
                        );
                }
        
                {
                    // "currency" is a separate string column next to the decimal "value". The
                    // method ties no currency to the value itself.
                    string columnName                       = "currency";
                    AddField(
                        owner
                      , executionOptions
                      , sqlExecutionStep
                      , dataContainerMetadata
                      , catalogName
                      , schemaName
                      , entityName
                      , columnName
                      , "string"
                      , isMutable:                      true
                        );
                }
        
                {
                    // Deals names its timestamps "created_dt", "modified_dt" and "closed_dt",
                    // unlike the "added_at"/"updated_at" names used by Contacts and Companies. All
                    // three are typed "datetime".
                    string columnName                       = "created_dt";
                    AddField(
                        owner
                      , executionOptions
                      , sqlExecutionStep
                      , dataContainerMetadata
                      , catalogName
                      , schemaName
                      , entityName
                      , columnName
                      , "datetime"
                      , isMutable:                      true
                        );
                }
        
                {
                    string columnName                       = "modified_dt";
                    AddField(
                        owner
                      , executionOptions
                      , sqlExecutionStep
                      , dataContainerMetadata
                      , catalogName
                      , schemaName
                      , entityName
                      , columnName
                      , "datetime"
                      , isMutable:                      true
                        );
                }
        
                {
                    // "closed_dt" is the last Deals column and is typed "datetime" like the other
                    // two timestamps.
                    string columnName                       = "closed_dt";
                    AddField(
                        owner
                      , executionOptions
                      , sqlExecutionStep
                      , dataContainerMetadata
                      , catalogName
                      , schemaName
                      , entityName
                      , columnName
                      , "datetime"
                      , isMutable:                      true
                        );
                }
            }

            #endregion Deals.

            #region Pipelines.

            {
                // Opens the Pipelines region. Its rows come from the "pipelines[*]" path of
                // "deals.context", and it has just two columns.
                string     catalogName   = CATALOG
                         , schemaName    = null
                         , entityName    = PIPELINES;

                {
                    // The Pipelines key, read-only as for every "id" column here. Stages fills its
                    // own pipelineid from this value through its "::ancestor.id" source column.
                    string columnName                       = "id";
                    AddField(
                        owner
                      , executionOptions
                      , sqlExecutionStep
                      , dataContainerMetadata
                      , catalogName
                      , schemaName
                      , entityName
                      , columnName
                      , "string"
                      , isMutable:                      false
                        );
                }

                {
                    // Unlike the "name" columns of Users, Contacts, Contracts, Companies and
                    // Deals, Pipelines registers "name" with isMutable false. All columns of
                    // Pipelines and Stages are read-only.
                    string columnName                       = "name";
                    AddField(
                        owner
                      , executionOptions
                      , sqlExecutionStep
                      , dataContainerMetadata
                      , catalogName
                      , schemaName
                      , entityName
                      , columnName
                      , "string"
                      , isMutable:                      false
                        );
                }
            }

            #endregion Pipelines.

            #region Stages.

            {
                // Opens the Stages region. Its rows are the stage elements that the
                // "pipelines[*].stages[*]" path reaches inside "deals.context".
                string     catalogName   = CATALOG
                         , schemaName    = null
                         , entityName    = STAGES;

                {
                    // The Stages key column, read-only like every "id" column in this method.
                    string columnName                       = "id";
                    AddField(
                        owner
                      , executionOptions
                      , sqlExecutionStep
                      , dataContainerMetadata
                      , catalogName
                      , schemaName
                      , entityName
                      , columnName
                      , "string"
                      , isMutable:                      false
                        );
                }

                {
                    // The only AddField call here that passes sourceColumnName. It is set to
                    // "::ancestor.id" instead of a property of the stage itself, pointing at the
                    // enclosing element the nested row path walks through. Under
                    // "pipelines[*].stages[*]", a stage found under the second pipeline gets that
                    // pipeline's "id". If the row path or this source name changes, the other must
                    // be changed to match.
                    string columnName                       = "pipelineid";
                    AddField(
                        owner
                      , executionOptions
                      , sqlExecutionStep
                      , dataContainerMetadata
                      , catalogName
                      , schemaName
                      , entityName
                      , columnName
                      , "string"
                      , isMutable:                      false
        , sourceColumnName                 : "::ancestor.id"
                        );
                }

                {
                    // The stage "name" is read-only, as is every column of Stages and Pipelines.
                    // This is the last column registered by the method.
                    string columnName                       = "name";
                    AddField(
                        owner
                      , executionOptions
                      , sqlExecutionStep
                      , dataContainerMetadata
                      , catalogName
                      , schemaName
                      , entityName
                      , columnName
                      , "string"
                      , isMutable:                      false
                        );
                }
            }

            #endregion Stages.
       }
    }
}
