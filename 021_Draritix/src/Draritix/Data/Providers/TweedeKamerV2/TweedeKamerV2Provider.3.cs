/*
 * Builds the catalog that the provider exposes over the Tweede Kamer OData v4 service, and shows
 * the service's documents as a browsable file tree. GetMetadataForDataSet reads the service's
 * $metadata once and turns each readable entity set into a table in the Data schema. It then hands
 * the same entity list to RegisterJunctionTables, which adds tables for relationships that have no
 * key column on either side. RegisterResourceTableFunctions adds per-entity resource functions in
 * the Resources schema. The nested TweedeKamerV2FileTreeSource lists folders and documents by
 * querying those tables by their qualified names, and it reports which folders a later change
 * affects.
 */
using Draritix.Basics;
using Draritix.Basics.Expressions;
using Draritix.Data.Providers.FileManagement;
using Draritix.Data.Providers.OData;

using Microsoft.OData.Edm;

using Newtonsoft.Json;

using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;

#pragma warning disable 618 // The suppression with the numbers that do not work needs compiler directives. Compilor directives are not scoped to the compiled source. Hence they need to be excluded globally too. Argh.
#pragma warning disable 162
#pragma warning disable 612

namespace Draritix.Data.Providers.TweedeKamerV2
{
    /// <summary>
    /// Data Provider implementation for Tweede Kamer v2.
    /// </summary>
    [System.Reflection.Obfuscation(Feature = "renaming", ApplyToMembers = true, Exclude = true)]
    public partial class TweedeKamerV2Provider
        : ODataV4ProviderBase, IFileManagementProvider
    {
        /// <summary>
        /// Catalog name. The file tree hard-codes its table names as
        /// "TweedeKamer.&lt;schema&gt;.&lt;table&gt;", so renaming this constant or either schema
        /// below also means updating those qualified names.
        /// </summary>
        private const string CATALOG = "TweedeKamer";
        /// <summary>
        /// Schema that holds the table functions returning an entity's resource, filled by
        /// RegisterResourceTableFunctions.
        /// </summary>
        private const string RESOURCES_SCHEMA_NAME = "Resources";
        /// <summary>
        /// Schema that holds one table per readable entity set plus the derived junction tables. It
        /// is also part of the metadata cache key built in GetMetadataForDataSet.
        /// </summary>
        private const string DATA_SCHEMA_NAME = "Data";

        private PredefinedDomains predefinedDomains;

        private const string COLUMN_DELETED = "Verwijderd";

        private FileManagementTree fileManagementTree;

        /// <summary>
        /// Base address of the service's sync feed.
        /// </summary>
        private const string SYNC_FEED_BASE_URL = "https://gegevensmagazijn.tweedekamer.nl/SyncFeed/2.0/";

        /// <summary>
        /// Foreign keys: the child table, the name of its foreign key column and the parent table.
        /// </summary>
        private static readonly (string ChildTableName, string ColumnName, string ParentTableName)[] FOREIGN_KEYS
            = new (string ChildTableName, string ColumnName, string ParentTableName)[]
            {
                ("Persooncontactinformatie", "Persoon_Id", "Personen")
                , ("PersoonGeschenken", "Persoon_Id", "Personen")
                , ("PersoonLoopbanen", "Persoon_Id", "Personen")
                , ("PersoonNevenfuncties", "Persoon_Id", "Personen")
                , ("Persoonnevenfunctieinkomsten", "Nevenfunctie_Id", "PersoonNevenfuncties")
                , ("Persoononderwijs", "Persoon_Id", "Personen")
                , ("PersoonReizen", "Persoon_Id", "Personen")
                , ("CommissieZetels", "Commissie_Id", "Commissies")
                , ("CommissieZetelVastePersonen", "CommissieZetel_Id", "CommissieZetels")
                , ("CommissieZetelVastePersonen", "Persoon_Id", "Personen")
                , ("CommissieZetelVasteVacatures", "CommissieZetel_Id", "CommissieZetels")
                , ("CommissieZetelVasteVacatures", "Fractie_Id", "Fracties")
                , ("CommissieZetelVervangerPersonen", "CommissieZetel_Id", "CommissieZetels")
                , ("CommissieZetelVervangerPersonen", "Persoon_Id", "Personen")
                , ("CommissieZetelVervangerVacatures", "CommissieZetel_Id", "CommissieZetels")
                , ("CommissieZetelVervangerVacatures", "Fractie_Id", "Fracties")
                , ("FractieZetels", "Fractie_Id", "Fracties")
                , ("FractieZetelPersonen", "FractieZetel_Id", "FractieZetels")
                , ("FractieZetelPersonen", "Persoon_Id", "Personen")
                , ("FractieZetelVacatures", "FractieZetel_Id", "FractieZetels")
                , ("ActiviteitActoren", "Activiteit_Id", "Activiteiten")
                , ("ActiviteitActoren", "Commissie_Id", "Commissies")
                , ("ActiviteitActoren", "Fractie_Id", "Fracties")
                , ("Agendapunten", "Activiteit_Id", "Activiteiten")
                , ("Besluiten", "Agendapunt_Id", "Agendapunten")
                , ("Stemmingen", "Besluit_Id", "Besluiten")
                , ("Stemmingen", "Fractie_Id", "Fracties")
                , ("ZaakActoren", "Fractie_Id", "Fracties")
                , ("ZaakActoren", "Zaak_Id", "Zaken")
                , ("DocumentActoren", "Commissie_Id", "Commissies")
                , ("DocumentActoren", "Document_Id", "Documenten")
                , ("DocumentActoren", "Fractie_Id", "Fracties")
                , ("Documenten", "HuidigeDocumentVersie_Id", "DocumentVersies")
                , ("DocumentVersies", "Document_Id", "Documenten")
                , ("Documentpublicatiemetadata", "DocumentVersie_Id", "DocumentVersies")
                , ("Verslagen", "Vergadering_Id", "Vergaderingen")
                , ("ActiviteitDocumenten", "Activiteit_Id", "Activiteiten")
                , ("ActiviteitDocumenten", "Document_Id", "Documenten")
                , ("ActiviteitReserveringen", "Activiteit_Id", "Activiteiten")
                , ("ActiviteitReserveringen", "Reservering_Id", "Reserveringen")
                , ("ActiviteitVervangenDoor", "Activiteit_Id", "Activiteiten")
                , ("ActiviteitVervangenDoor", "VervangenDoor_Id", "Activiteiten")
                , ("ActiviteitVervangenVanuit", "Activiteit_Id", "Activiteiten")
                , ("ActiviteitVervangenVanuit", "VervangenVanuit_Id", "Activiteiten")
                , ("ActiviteitVoortgezetIn", "Activiteit_Id", "Activiteiten")
                , ("ActiviteitVoortgezetIn", "VoortgezetIn_Id", "Activiteiten")
                , ("ActiviteitVoortgezetVanuit", "Activiteit_Id", "Activiteiten")
                , ("ActiviteitVoortgezetVanuit", "VoortgezetVanuit_Id", "Activiteiten")
                , ("ActiviteitZaken", "Activiteit_Id", "Activiteiten")
                , ("ActiviteitZaken", "Zaak_Id", "Zaken")
                , ("AgendapuntDocumenten", "Agendapunt_Id", "Agendapunten")
                , ("AgendapuntDocumenten", "Document_Id", "Documenten")
                , ("DocumentBijlageDocumenten", "Document_Id", "Documenten")
                , ("DocumentBijlageDocumenten", "BijlageDocument_Id", "Documenten")
                , ("DocumentBronDocument", "Document_Id", "Documenten")
                , ("DocumentBronDocument", "BronDocument_Id", "Documenten")
                , ("KamerstukdossierDocumenten", "Kamerstukdossier_Id", "Kamerstukdossiers")
                , ("KamerstukdossierDocumenten", "Document_Id", "Documenten")
                , ("KamerstukdossierZaken", "Kamerstukdossier_Id", "Kamerstukdossiers")
                , ("KamerstukdossierZaken", "Zaak_Id", "Zaken")
                , ("ToezeggingActiviteiten", "Toezegging_Id", "Toezeggingen")
                , ("ToezeggingActiviteiten", "Activiteit_Id", "Activiteiten")
                , ("ToezeggingIsAangevuldVanuit", "Toezegging_Id", "Toezeggingen")
                , ("ToezeggingIsAangevuldVanuit", "IsAangevuldVanuit_Id", "Toezeggingen")
                , ("ToezeggingIsAanvullingOp", "Toezegging_Id", "Toezeggingen")
                , ("ToezeggingIsAanvullingOp", "IsAanvullingOp_Id", "Toezeggingen")
                , ("ToezeggingIsGewijzigdDoor", "Toezegging_Id", "Toezeggingen")
                , ("ToezeggingIsGewijzigdDoor", "IsGewijzigdDoor_Id", "Toezeggingen")
                , ("ToezeggingIsHerhaaldDoor", "Toezegging_Id", "Toezeggingen")
                , ("ToezeggingIsHerhaaldDoor", "IsHerhaaldDoor_Id", "Toezeggingen")
                , ("ToezeggingIsHerhalingVan", "Toezegging_Id", "Toezeggingen")
                , ("ToezeggingIsHerhalingVan", "IsHerhalingVan_Id", "Toezeggingen")
                , ("ToezeggingIsWijzigingVan", "Toezegging_Id", "Toezeggingen")
                , ("ToezeggingIsWijzigingVan", "IsWijzigingVan_Id", "Toezeggingen")
                , ("ToezeggingKamerbriefNakomingen", "KamerbriefNakoming_Id", "Documenten")
                , ("ZaakAgendapunten", "Zaak_Id", "Zaken")
                , ("ZaakAgendapunten", "Agendapunt_Id", "Agendapunten")
                , ("ZaakBesluiten", "Zaak_Id", "Zaken")
                , ("ZaakBesluiten", "Besluit_Id", "Besluiten")
                , ("ZaakDocumenten", "Zaak_Id", "Zaken")
                , ("ZaakDocumenten", "Document_Id", "Documenten")
                , ("ZaakGerelateerdNaar", "Zaak_Id", "Zaken")
                , ("ZaakGerelateerdNaar", "GerelateerdNaar_Id", "Zaken")
                , ("ZaakGerelateerdVanuit", "Zaak_Id", "Zaken")
                , ("ZaakGerelateerdVanuit", "GerelateerdVanuit_Id", "Zaken")
                , ("ZaakVervangenDoor", "Zaak_Id", "Zaken")
                , ("ZaakVervangenDoor", "VervangenDoor_Id", "Zaken")
                , ("ZaakVervangenVanuit", "Zaak_Id", "Zaken")
                , ("ZaakVervangenVanuit", "VervangenVanuit_Id", "Zaken")
                , ("ZaalReserveringen", "Zaal_Id", "Zalen")
                , ("ZaalReserveringen", "Reservering_Id", "Reserveringen")
            };

        /// <summary>
        /// Foreign keys on textual columns, with a description of what the parent is.
        /// </summary>
        private static readonly (string ChildTableName, string ColumnName, string ParentTableName, string ParentDescription)[] TEXTUAL_FOREIGN_KEYS
            = new (string ChildTableName, string ColumnName, string ParentTableName, string ParentDescription)[]
            {
                ("Commissiecontactinformatie", "Commissie_Id", "Commissies", "committee")
                , ("Activiteiten", "VoortouwCommissie_Id", "Commissies", "committee")
                , ("ActiviteitActoren", "Persoon_Id", "Personen", "person")
                , ("Stemmingen", "Persoon_Id", "Personen", "person")
                , ("ZaakActoren", "Commissie_Id", "Commissies", "committee")
                , ("ZaakActoren", "Persoon_Id", "Personen", "person")
                , ("DocumentActoren", "Persoon_Id", "Personen", "person")
                , ("DocumentPublicaties", "DocumentVersie_Id", "DocumentVersies", "document version")
                , ("ToezeggingKamerbriefNakomingen", "Toezegging_Id", "Toezeggingen", "undertaking")
            };

        /// <summary>
        /// Candidate foreign keys that refer to a column of the parent other than its key.
        /// </summary>
        private static readonly (string ChildTableName, string ColumnName, string ParentTableName, string ParentColumnName)[] CANDIDATE_FOREIGN_KEYS
            = new (string ChildTableName, string ColumnName, string ParentTableName, string ParentColumnName)[]
            {
                ("Toezeggingen", "ActiviteitNummer", "Activiteiten", "Nummer")
            };

        /// <summary>
        /// Declared but reading the entity set answers HTTP 404.
        /// </summary>
        private static readonly HashSet<string> entitySetsNotReadableDirectly
            = new HashSet<string>(StringComparer.OrdinalIgnoreCase)
            {
                "ToegezegdAan"
            };

        /// <summary>
        /// Plural form of the singular names of this service.
        /// </summary>
        [Localizable(false)]
        private static readonly Dictionary<string, string> pluralNames
            = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase)
            {
                { "Activiteit", "Activiteiten" }
                , { "ActiviteitActor", "ActiviteitActoren" }
                , { "Agendapunt", "Agendapunten" }
                , { "Besluit", "Besluiten" }
                , { "BijlageDocument", "BijlageDocumenten" }
                , { "Commissie", "Commissies" }
                , { "CommissieContactinformatie", null }
                , { "CommissieZetel", "CommissieZetels" }
                , { "CommissieZetelVastPersoon", "CommissieZetelVastePersonen" }
                , { "CommissieZetelVastVacature", "CommissieZetelVasteVacatures" }
                , { "CommissieZetelVervangerPersoon", "CommissieZetelVervangerPersonen" }
                , { "CommissieZetelVervangerVacature", "CommissieZetelVervangerVacatures" }
                , { "Document", "Documenten" }
                , { "DocumentActor", "DocumentActoren" }
                , { "DocumentPublicatie", "DocumentPublicaties" }
                , { "DocumentPublicatieMetadata", null }
                , { "DocumentVersie", "DocumentVersies" }
                , { "Fractie", "Fracties" }
                , { "FractieZetel", "FractieZetels" }
                , { "FractieZetelPersoon", "FractieZetelPersonen" }
                , { "FractieZetelVacature", "FractieZetelVacatures" }
                , { "KamerbriefNakoming", "KamerbriefNakomingen" }
                , { "Kamerstukdossier", "Kamerstukdossiers" }
                , { "Persoon", "Personen" }
                , { "PersoonContactInformatie", null }
                , { "PersoonGeschenk", "PersoonGeschenken" }
                , { "PersoonLoopbaan", "PersoonLoopbanen" }
                , { "PersoonNevenfunctie", "PersoonNevenfuncties" }
                , { "PersoonNevenfunctieInkomsten", null }
                , { "PersoonOnderwijs", null }
                , { "PersoonReis", "PersoonReizen" }
                , { "Reservering", "Reserveringen" }
                , { "Stemming", "Stemmingen" }
                , { "ToegezegdAan", null }
                , { "Toezegging", "Toezeggingen" }
                , { "Vergadering", "Vergaderingen" }
                , { "Verslag", "Verslagen" }
                , { "Zaak", "Zaken" }
                , { "ZaakActor", "ZaakActoren" }
                , { "Zaal", "Zalen" }
            };

        /// <summary>
        /// Table functions returning the resource of an entity by its id, with their endpoint.
        /// </summary>
        private static readonly Dictionary<string, string> resourceTablesWithEndpoints
            = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase)
            {
                { "PersoonResourcesById", "Persoon({id})/resource" }
                , { "FractieResourcesById", "Fractie({id})/resource" }
                , { "DocumentResourcesById", "Document({id})/resource" }
                , { "DocumentPublicatieResourcesById", "DocumentPublicatie({id})/resource" }
                , { "DocumentPublicatieMetadataResourcesById", "DocumentPublicatieMetadata({id})/resource" }
                , { "VerslagResourcesById", "Verslag({id})/resource" }
            };

        /// <summary>
        /// Foreign key column names to use instead of the name derived from the referenced entity set.
        /// </summary>
        private static readonly Dictionary<(string ChildEntitySetName, string ParentEntitySetName), string>
            foreignKeyColumnNameOverrides
            = new Dictionary<(string ChildEntitySetName, string ParentEntitySetName), string>
            {
                { ("PersoonNevenfunctieInkomsten", "PersoonNevenfunctie"), "Nevenfunctie_Id" }
                , { ("PersoonNevenfunctie", "PersoonNevenfunctieInkomsten"), "Nevenfunctie_Id" }
                , { ("Commissie", "Activiteit"), "VoortouwCommissie_Id" }
            };

        /// <summary>
        /// The end from which a relationship without a key on either side is harvested.
        /// </summary>
        private static readonly Dictionary<(string HarvestedFrom, string HarvestedTo), string> junctionHarvestEnds
            = new Dictionary<(string HarvestedFrom, string HarvestedTo), string>
            {
                { ("Activiteit", "Document"), "Activiteit" }
                , { ("Activiteit", "Reservering"), "Activiteit" }
                , { ("Activiteit", "Toezegging"), "Toezegging" }
                , { ("Activiteit", "Zaak"), "Activiteit" }
                , { ("Agendapunt", "Document"), "Agendapunt" }
                , { ("Agendapunt", "Zaak"), "Zaak" }
                , { ("Besluit", "Zaak"), "Zaak" }
                , { ("Document", "Kamerstukdossier"), "Kamerstukdossier" }
                , { ("Document", "Zaak"), "Zaak" }
                , { ("Kamerstukdossier", "Zaak"), "Kamerstukdossier" }
                , { ("Reservering", "Zaal"), "Zaal" }
            };

        /// <summary>
        /// Creation stamp of this driver, kept next to the review stamp below.
        /// </summary>
        private static readonly DateTime DRIVER_CREATED_ON = new DateTime(2026, 8, 27);
        private static readonly DateTime DRIVER_LAST_FULL_REVIEW_ON = new DateTime(2026, 8, 27);

        #region Metadata

        /// <summary>
        /// Registers the table functions that return the resource of an entity.
        /// </summary>
        private void RegisterResourceTableFunctions(
            GlobalState owner
            , ExecutionOptions executionOptions
            , SqlExecutionStep sqlExecutionStep
            , DataContainerMetadata dataContainerMetadata
        )
        {
            // One parameter list is built once and shared by every resource function registered in
            // the loop. Each function therefore takes exactly one parameter, named id and typed as
            // a guid, which matches the {id} placeholder in every endpoint of
            // resourceTablesWithEndpoints.
            var parameterList = new TableFunctionParameterList(
                1
            )
            {
                new TableFunctionParameter(
                    owner
                    , executionOptions
                    , "id"
                    , "guid"
                    , "uniqueidentifier"
                    , true
                    , null
                    , null
                    , null
                    , null
                    , null
                    , false
                )
            };

            // Each entry becomes one table function. The key is the function name and the value is
            // the endpoint path, relative to the service, with {id} standing for the parameter.
            foreach (var tableWithEndpoint in resourceTablesWithEndpoints)
            {
                // Registers the function under MainCatalog and the Resources schema, with Id as
                // the key column. It uses the same static latency and throughput estimates as the
                // data tables.
                var objectDefinition = AddGenericEntity(
                    owner
                    , executionOptions
                    , sqlExecutionStep
                    , dataContainerMetadata
                    , MainCatalog
                    , RESOURCES_SCHEMA_NAME
                    , tableWithEndpoint.Key
                    , "tablefunction"
                    , null
                    , tableWithEndpoint.Value
                    , null
                    , null
                    , false
                    , false
                    , null
                    , STATIC_AVG_LATENCY_MS
                    , STATIC_AVG_FULL_SCAN_ROWS_PER_MINUTE
                    , STATIC_AVG_POINT_QUERY_ROWS_PER_MINUTE
                    , STATIC_AVG_POINT_WRITE_ROWS_PER_MINUTE
                    , "Id"
                    , parameterList
                    , true
                );

                // Field numbers restart at 0 for every function, so each one gets the columns Id,
                // ContentsBlob and ContentsChar as 0, 1 and 2 in that order.
                var fieldNumber = 0;

                // Id is not marked mandatory, unlike the two contents columns below.
                objectDefinition.AddField(
                    owner
                    , executionOptions
                    , new DatabaseColumn(
                        owner
                        , executionOptions
                        , fieldNumber++
                        , "Id"
                        , "guid"
                        , "uniqueidentifier"
                        , isMandatory: false
                    )
                );

                // The resource contents as raw bytes.
                objectDefinition.AddField(
                    owner
                    , executionOptions
                    , new DatabaseColumn(
                        owner
                        , executionOptions
                        , fieldNumber++
                        , "ContentsBlob"
                        , "byte[]"
                        , "varbinary"
                        , isMandatory: true
                    )
                );

                // The same contents as text, offered beside the bytes so callers can pick
                // whichever form they need.
                objectDefinition.AddField(
                    owner
                    , executionOptions
                    , new DatabaseColumn(
                        owner
                        , executionOptions
                        , fieldNumber++
                        , "ContentsChar"
                        , "string"
                        , "varchar2"
                        , isMandatory: true
                    )
                );
            }

            // The count logged is the size of resourceTablesWithEndpoints. That equals the number
            // registered because any failing registration would have thrown before this line.
            DraritixTrace.WriteLine(
                owner
                , executionOptions
                , $"Registered {resourceTablesWithEndpoints.Count:N0} resource table functions in schema '{RESOURCES_SCHEMA_NAME}'."
                , "itgentkv020"
                , LoggingLevel.Debug
                , rowsRetrieved: resourceTablesWithEndpoints.Count);
        }

        /// <param name="owner">Owning state.</param>
        /// <param name="executionOptions">Options for execution.</param>
        /// <param name="sqlExecutionStep">Specific execution.</param>
        /// <param name="defaultCatalog">Default catalog to use.</param>
        /// <param name="dataSetUrl">URL to the Tweede Kamer data set.</param>
        /// <param name="dataContainerMetadata">Container to restock.</param>
        private void GetMetadataForDataSet(
            GlobalState owner
            , ExecutionOptions executionOptions
            , SqlExecutionStep sqlExecutionStep
            , string defaultCatalog
            , string dataSetUrl
            , DataContainerMetadata dataContainerMetadata
        )
        {
            // The metadata address is formed by appending "$metadata" directly to this URL, and
            // each table URL by appending the entity set's relative URL. A null or empty value is
            // therefore refused up front rather than producing relative addresses.
            if (string.IsNullOrEmpty(dataSetUrl))
            {
                throw
                    new DraritixSystemException(
                        owner,
                        executionOptions,
                        "itgentkv002",
                        "Missing data set URL."
                    );
            }

            // Every table and junction table is added to this container, so without it there is
            // nowhere to put the result.
            if (dataContainerMetadata == null)
            {
                throw
                    new DraritixSystemException(
                        owner,
                        executionOptions,
                        "itgentkv003",
                        "Missing data container metadata."
                    );
            }

            DraritixTrace.WriteLine(
                owner,
                executionOptions,
                $"Retrieve metadata for '{defaultCatalog}' on URL '{dataSetUrl}'.",
                "itgentkv004",
                LoggingLevel.Debug
            );

            // Counters and the last failure feed the summary traces and, when nothing could be
            // built, the exception thrown after the loop.
            var tablesRetrieved = 0;
            // Counts entity sets listed in entitySetsNotReadableDirectly. These are kept apart
            // from failures, so the warning about failed sets does not include them.
            var tablesSkippedNotReadableDirectly = 0;

            var tablesNotRetrieved = 0;
            // Only the last failing table and its exception are kept. Earlier failures are visible
            // only through the per-table warning traces.
            string lastTableNotRetrieved = null;
            Exception lastRetrievalException = null;

            // Filled inside the try block so that any metadata failure is wrapped in a single
            // exception that carries the URL and catalog.
            IEnumerable<EdmEntityInformation> edmEntityInformancols;

            try
            {
                // Calls ToArray so the metadata is fetched and parsed once. The main loop and both
                // passes of RegisterJunctionTables then enumerate the same materialised array. The
                // cache settings are the provider's metadata settings merged into an in-memory
                // cache whose public flag follows IsPublicDataSource.
                edmEntityInformancols
                    = RetrieveMetadataFromUrl(
                            owner
                            , executionOptions
                            , sqlExecutionStep
                            , dataSetUrl + "$metadata"
                            , "Metadata" + MainCatalog + DATA_SCHEMA_NAME
                            , GetMetadataCacheSettings(owner, executionOptions).CloneAndMerge(owner, executionOptions, retentionMethod: CacheType.MEMORY, isPublic: IsPublicDataSource),
                            GetTableNameFuncs(owner, executionOptions),
                            5                                /* guessTableAfterIterations */
                        )
                        .ToArray();

                // Date filter formats are applied to the entity information before any table is
                // built from it, so every table created below sees the adjusted fields.
                ApplyDateFilterFormats(owner, executionOptions, edmEntityInformancols);
            }
            catch (Exception e)
            {
                // A failure to read or prepare the metadata is fatal for the whole data set. The
                // original exception is kept as the inner exception.
                var we =
                    new DraritixSystemException(
                        owner,
                        executionOptions,
                        "itgentkv005",
                        "Could not retrieve the metadata for the tables of the Tweede Kamer data set.",
                        null,
                        null,
                        null,
                        e
                    );

                // The data set URL and default catalog are attached to the exception's Data under
                // fixed keys, so they travel with the exception to whoever logs it.
                we.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-tkv2-get-metadata-data-set-url", dataSetUrl);
                we.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-tkv2-get-metadata-default-catalog", defaultCatalog);

                throw
                    we;
            }

            // Statistics only. They are reported in the trace after the loop and do not influence
            // which tables are built.
            var collectionNavigationsFollowedFromChild = 0;
            var collectionNavigationsFollowedFromParentOnly = 0;
            var collectionNavigationsFollowedFromParentPointingToOwnType = 0;

            // Shared between the entity sets and the junction tables derived from them.
            var pluralNamesConsulted = new HashSet<string>(StringComparer.OrdinalIgnoreCase);

            // Builds one table per entity set. A failure on one set is logged and counted, and the
            // loop goes on with the next set.
            foreach (var edmEntityInformation in edmEntityInformancols)
            {
                var tableNameSingular = edmEntityInformation.Name;

                // The table is named after the plural returned by GetPluralName; the singular from
                // the metadata stays in tableNameSingular for the lookups below.
                var tableName = GetPluralName(tableNameSingular, pluralNamesConsulted);

                // A set missing from pluralNames only triggers a warning. The table is still
                // built, under whatever name GetPluralName returned.
                if (!pluralNames.ContainsKey(tableNameSingular))
                {
                    DraritixTrace.WriteLine(
                        owner,
                        executionOptions,
                        $"Entity set '{tableNameSingular}' is absent from the manually maintained plural-name list and is therefore offered under the singular name the platform declares.",
                        "itgentkv015",
                        LoggingLevel.Warning
                    );
                }

                // Runs before the skip check below, so sets that are skipped as unreadable still
                // add their navigations to collectionNavigations and to the counters.
                foreach (var edmEntityCollectionNavigation in edmEntityInformation.CollectionNavigations)
                {
                    // Recorded as "<singular set name>.<navigation name>", for example
                    // "Activiteit.Zaak".
                    collectionNavigations.Add($"{tableNameSingular}.{edmEntityCollectionNavigation.Name}");

                    // A navigation joinable from the child can be reached by a key on the child.
                    // The others can only be read by expanding them from the parent, and
                    // RegisterJunctionTables turns some of those into tables.
                    if (edmEntityCollectionNavigation.IsJoinableFromChild)
                    {
                        collectionNavigationsFollowedFromChild++;
                    }
                    else
                    {
                        collectionNavigationsFollowedFromParentOnly++;

                        // Among the parent-only navigations, this counts those whose target type
                        // is the owning type itself.
                        if (edmEntityCollectionNavigation.IsSelfReferencing)
                        {
                            collectionNavigationsFollowedFromParentPointingToOwnType++;
                        }
                    }
                }

                // The lookup is case-insensitive because entitySetsNotReadableDirectly uses
                // OrdinalIgnoreCase. Such sets get no table, but they are still passed on to
                // RegisterJunctionTables with the rest.
                if (entitySetsNotReadableDirectly.Contains(tableNameSingular))
                {
                    DraritixTrace.WriteLine(
                        owner,
                        executionOptions,
                        $"Entity set '{tableNameSingular}' is skipped: it is declared by the service but answers HTTP 404 on every direct access.",
                        "itgentkv006",
                        LoggingLevel.Debug
                    );

                    tablesSkippedNotReadableDirectly++;

                    // Skipping here also leaves tablesRetrieved unchanged. A service whose
                    // readable sets all fail therefore still reaches the zero-tables exception.
                    continue;
                }

                // Errors while building or registering one table are contained to that table.
                try
                {
                    // The table URL is the data set URL followed by the entity set's relative URL.
                    // The table is read-only: insert, update and delete are all false. It selects
                    // all fields and takes its primary key from the metadata. Body filtering
                    // follows the entity's CanFilter flag. The column label resource key is
                    // ColumnLabelPrefix plus the lower-cased plural table name.
                    var odataObjectDefinition
                        = new ODataObjectDefinition(
                            owner
                            , executionOptions
                            , $"{dataSetUrl}{edmEntityInformation.Url}",  // table/functionUrl
                            null,                           // baseUrl
                            null,                           // getTokenUrl
                            null,                           // customHttpHeaders
                            null,                           // postData
                            null,                           // fullLoadStoragePath
                            null,                           // restSettings
                            ODataFieldSelectionMethod.SELECT_ALL // fieldSelectionMethod
                            , null                          // converter
                            , MainCatalog                   // catalogName
                            , DATA_SCHEMA_NAME              // schemaName
                            , tableName                     // tableName
                            , "table"                       // tableOrFunction
                            , null                          // selectFromFunctionUrlComponent
                            , tableName                     // singularName
                            , edmEntityInformation.PrimaryKey // primaryKey
                            , null                          // description
                            , null                          // context
                            , $"{{res:{ColumnLabelPrefix}{tableName.ToLowerInvariant()}}}"
                            , null                          // createdOn
                            , null                          // lastFullyReviewedOn
                            , null                          // lastReviewer
                            , null                          // lastFullRows
                            , hideable: true                // hideable
                            , false                         // supportsInsert
                            , false                         // supportsUpdate
                            , false                         // supportsDelete
                            , null                          // deleteKeyUrlComponent
                            , null                          // enumerator
                            , true
                            , false                         // supportsIsPublic
                            , null                          // isPublic
                            , atomAverageLatencyMs: STATIC_AVG_LATENCY_MS
                            , atomAverageFullScanRowsPerMinute: STATIC_AVG_FULL_SCAN_ROWS_PER_MINUTE
                            , atomAveragePointQueryRowsPerMinute: STATIC_AVG_POINT_QUERY_ROWS_PER_MINUTE
                            , atomAveragePointWriteRowsPerMinute: STATIC_AVG_POINT_WRITE_ROWS_PER_MINUTE
                            , null                          // ownerAppAgentAccessControlEntries
                            , null                          // throttlingLimits
                            , null                          // csrfTokenOptions
                            , isInformativeForFunctionality: true //isInformativeForFunctionality
                            , isQuiteIndependent: false //isQuiteIndependent
                            , supportsBodyFilter: edmEntityInformation.CanFilter //supportsBodyFilter
                            , supportsFilterOnLocalFieldName: null       // supportsFilterOnLocalFieldName
                            , referenceObject: null                 // referenceOutObject
                        );

                    // Columns come straight from the field collection parsed from the metadata.
                    odataObjectDefinition.SetFields(
                        owner
                        , executionOptions
                        , edmEntityInformation.Fields
                    );

                    // Qualifies the name so that the container key has the same form as the one
                    // the file tree and junction-table lookups use, such as
                    // "TweedeKamer.Data.Documenten".
                    var resolveFullName
                        = ObjectDefinition.Qualify(
                            owner
                            , executionOptions
                            , sqlExecutionStep
                            , MainCatalog
                            , DATA_SCHEMA_NAME
                            , tableName
                            , this
                            , true
                        );

                    dataContainerMetadata.Add(
                        owner
                        , executionOptions
                        , sqlExecutionStep
                        , resolveFullName
                        , odataObjectDefinition
                    );

                    // Counted only after the table is in the container, so a set that fails at any
                    // earlier step counts as not retrieved.
                    tablesRetrieved++;
                }
                catch (Exception e)
                {
                    // Only the message is traced. The exception object itself is kept in
                    // lastRetrievalException and surfaces only if no table at all succeeds.
                    DraritixTrace.WriteLine(
                        owner,
                        executionOptions,
                        $"Retrieval of table '{tableName}' failed: ignoring exception: {e.Message}",
                        "itgentkv007",
                        LoggingLevel.Warning
                    );

                    tablesNotRetrieved++;

                    lastTableNotRetrieved = tableName;
                    lastRetrievalException = e;
                }
            }

            // Partial success is accepted. The method throws only when not a single entity set
            // produced a table, attaching the last failure and the name of the last failing table.
            if (tablesRetrieved == 0)
            {
                var we =
                    new DraritixSystemException(
                        owner,
                        executionOptions,
                        "itgentkv008",
                        "Could not retrieve the metadata for any table of the Tweede Kamer data set.",
                        null,
                        null,
                        null,
                        lastRetrievalException,
                        false,
                        null,
                        false,
                        null,
                        null,
                        lastTableNotRetrieved
                    );

                // Same diagnostic keys as the metadata failure above, so both errors can be traced
                // to the same data set.
                we.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-tkv2-get-metadata-data-set-url", dataSetUrl);
                we.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-tkv2-get-metadata-default-catalog", defaultCatalog);

                throw
                    we;
            }

            // Reports built, failed and skipped sets separately. For example, 40 built, 1 failed
            // and 1 skipped would read as 40, 1 and 1.
            DraritixTrace.WriteLine(
                owner,
                executionOptions,
                $"Retrieved {tablesRetrieved:N0} tables for '{defaultCatalog}' on URL '{dataSetUrl}'. {tablesNotRetrieved:N0} tables failed retrieval and {tablesSkippedNotReadableDirectly:N0} were skipped as not readable directly.",
                "itgentkv009",
                LoggingLevel.Debug
                , rowsRetrieved: tablesRetrieved
            );

            // The total in this warning is built plus failed. Sets skipped as unreadable are not
            // part of it.
            if (tablesNotRetrieved > 0)
            {
                DraritixTrace.WriteLine(
                    owner,
                    executionOptions,
                    $"{tablesNotRetrieved:N0} of the {tablesRetrieved + tablesNotRetrieved:N0} entity sets of '{defaultCatalog}' could not be built into a table and are absent from the model; the last was '{lastTableNotRetrieved}'.",
                    "itgentkv038",
                    LoggingLevel.Warning
                    , rowsRetrieved: tablesNotRetrieved
                    , tag: lastTableNotRetrieved
                );
            }

            // Reports the navigation counters gathered in the main loop. The row count carries the
            // parent-only number, since those are the candidates for junction tables.
            DraritixTrace.WriteLine(
                owner,
                executionOptions,
                $"Collection-valued navigation properties: {collectionNavigationsFollowedFromChild:N0} joinable from the child, {collectionNavigationsFollowedFromParentOnly:N0} readable only by expanding from the parent, of which {collectionNavigationsFollowedFromParentPointingToOwnType:N0} point back at their own entity type.",
                "itgentkv010",
                LoggingLevel.Debug
                , rowsRetrieved: collectionNavigationsFollowedFromParentOnly
            );

            // Must run after the main loop so the junction tables sit in the same container as the
            // entity tables. It shares pluralNamesConsulted, so plural lookups made for navigation
            // names also count as used.
            RegisterJunctionTables(
                owner
                , executionOptions
                , sqlExecutionStep
                , dataSetUrl
                , MainCatalog
                , DATA_SCHEMA_NAME
                , edmEntityInformancols
                , dataContainerMetadata
                , pluralNamesConsulted
            );

            // Keys of pluralNames that neither the entity sets nor the junction tables looked up,
            // sorted case-insensitively so the warning lists them in a stable order.
            var pluralNamesUnconsulted
                = pluralNames.Keys
                             .Where(name => !pluralNamesConsulted.Contains(name))
                             .OrderBy(name => name, StringComparer.OrdinalIgnoreCase)
                             .ToArray();

            // A warning only; the unmatched entries have no effect on the model.
            if (pluralNamesUnconsulted.Length > 0)
            {
                DraritixTrace.WriteLine(
                    owner,
                    executionOptions,
                    $"The manually maintained plural-name list holds {pluralNamesUnconsulted.Length:N0} entries that no name of this service matches, so they are dead and can be removed: {string.Join(", ", pluralNamesUnconsulted)}.",
                    "itgentkv016",
                    LoggingLevel.Warning
                    , rowsRetrieved: pluralNamesUnconsulted.Length
                );
            }
        }

        /// <summary>
        /// Adds a table for each collection navigation that has no key on the child, reading it by
        /// expanding the navigation from the entity that owns it. The first pass collects every
        /// such (entity, target type) direction. The second pass builds a table only at the end
        /// chosen by IsHarvestEnd, which receives whether the opposite direction also exists. Each
        /// table is recorded in junctionTables. Finally, every direction for which neither end
        /// produced a table is reported, unless it points at its own type.
        /// </summary>
        private void RegisterJunctionTables(
            GlobalState owner
            , ExecutionOptions executionOptions
            , SqlExecutionStep sqlExecutionStep
            , string dataSetUrl
            , string catalogName
            , string schemaName
            , IEnumerable<EdmEntityInformation> tables
            , DataContainerMetadata dataContainerMetadata
            , HashSet<string> pluralNamesConsulted
        )
        {
            var junctionTablesRegistered = 0;
            // Uses the tuple's default comparer, so matching between entity names and target type
            // names here is case-sensitive.
            var collectionNavigationsPointingBack = new HashSet<(string Child, string ChildType)>();

            // First pass: records every navigation that cannot be joined from the child. The
            // second pass needs the complete set before it can tell whether a relationship is
            // declared from both ends.
            foreach (var edmEntityInformation in tables)
            {
                foreach (var edmEntityCollectionNavigation in edmEntityInformation.CollectionNavigations)
                {
                    if (!edmEntityCollectionNavigation.IsJoinableFromChild)
                    {
                        collectionNavigationsPointingBack.Add(
                            (edmEntityInformation.Name, edmEntityCollectionNavigation.TargetEntityTypeName)
                        );
                    }
                }
            }

            // Second pass: decides per navigation whether this entity is the end a junction table
            // is built from.
            foreach (var edmEntityInformation in tables)
            {
                // The junction table's key columns take their types from this "Id" field, which is
                // matched case-insensitively. An entity without such a field cannot start a
                // junction table and is passed over.
                var primaryKeyField
                    = edmEntityInformation.Fields.Fields.FirstOrDefault(
                        f => string.Equals(f.Name, "Id", StringComparison.OrdinalIgnoreCase)
                    );

                if (primaryKeyField == null)
                {
                    continue;
                }

                foreach (var edmEntityCollectionNavigation in edmEntityInformation.CollectionNavigations)
                {
                    // True when the target type declares a parent-only navigation back at this
                    // entity, meaning the relationship is visible from both ends. IsHarvestEnd
                    // then picks one of them.
                    var pointsBackAtThisEntity
                        = collectionNavigationsPointingBack.Contains(
                            (edmEntityCollectionNavigation.TargetEntityTypeName, edmEntityInformation.Name)
                        );

                    // Navigations joinable from the child need no junction table, because the
                    // child's key already links them. All others are built only at the end
                    // IsHarvestEnd accepts, so that a relationship seen from both ends is not
                    // registered twice.
                    if (edmEntityCollectionNavigation.IsJoinableFromChild
                        || !IsHarvestEnd(
                            edmEntityInformation.Name,
                            edmEntityCollectionNavigation,
                            pointsBackAtThisEntity))
                    {
                        continue;
                    }

                    // The table name is the entity name followed by the plural of the navigation
                    // name. For example, Activiteit with a navigation named Zaak gives
                    // ActiviteitZaken when GetPluralName returns Zaken, as pluralNames maps it.
                    var tableName = $"{edmEntityInformation.Name}{GetPluralName(edmEntityCollectionNavigation.Name, pluralNamesConsulted)}";
                    // The key column names are "<entity>_Id" and "<navigation>_Id", for example
                    // Activiteit_Id and Zaak_Id.
                    var parentKeyColumn = $"{edmEntityInformation.Name}_Id";
                    var targetKeyColumn = $"{edmEntityCollectionNavigation.Name}_Id";

                    // Asks only for the owner's Id and the Id of each expanded target. For
                    // example, an Activiteit entity set URL gets
                    // "?$select=Id&$expand=Zaak($select=Id)". Each row is one owner paired with
                    // one target.
                    var url
                        = $"{dataSetUrl}{edmEntityInformation.Url}?$select=Id&$expand={edmEntityCollectionNavigation.Name}($select=Id)";

                    // Exactly two columns: the owner key at position 0 and the target key at
                    // position 1.
                    var fields = new DatabaseColumnDefinitionCollection(
                        2
                    );

                    // Owner key column. Its actual name is the owner's Id field, it is marked as
                    // the independent primary key, and it has the same .NET and database types as
                    // that field.
                    fields.Add(
                        owner,
                        executionOptions,
                        new JsonDatabaseColumnDefinition(
                            owner
                            , executionOptions
                            , 0
                            , parentKeyColumn
                            , primaryKeyField.DotnetDataType
                            , primaryKeyField.DatabaseDataType
                            , parentKeyColumn
                            , null
                            , null
                            , null
                            , null
                            , $"Key of the {edmEntityInformation.Name} the relationship starts from." // description
                            , null
                            , null
                            , null
                            , null
                            , null
                            , null
                            , null
                            , null
                            , null
                            , null
                            , false                           // isMandatory
                            , null
                            , true                            // isIndependentPrimaryKey
                            , null
                            , null
                            , null
                            , primaryKeyField.Name            // actualName
                            , false
                            , false
                            , null
                            , null
                            , null
                            , null
                            , null
                            , null
                            , null
                            , false
                            , false
                            , false
                            , false
                            , null
                            , null
                            , null
                        )
                    );

                    // Target key column. It reuses the owner's key types rather than reading the
                    // target's own key field.
                    fields.Add(
                        owner,
                        executionOptions,
                        new JsonDatabaseColumnDefinition(
                            owner
                            , executionOptions
                            , 1
                            , targetKeyColumn
                            , primaryKeyField.DotnetDataType
                            , primaryKeyField.DatabaseDataType
                            , targetKeyColumn
                            , dataFormat: null
                            , jsonGetValueFunc: null
                            , maximumTextLength: null
                            , description: $"Key of the {edmEntityCollectionNavigation.TargetEntityTypeName} the relationship points at."
                            , defaultValueOnInsert: null
                            , nullValueOnInsert: null
                            , numericPrecision: null
                            , numericScale: null
                            , dotnetReturnDataType: null
                            , databaseReturnDataType: null
                            , columnNameForSecondPage: null
                            , mandatoryMessage: null
                            , distinctMessage: null
                            , referenceColumn: null
                            , isMandatory: false
                            , isMandatoryWhenSelect: false
                            , foreignKeyMessage: null
                            , isIndependentPrimaryKey: false
                            , foreignKeyTable: null
                            , foreignKeyColumn: null
                            , foreignKeyTableColumn: null
                        )
                    );

                    // The URL already carries $select and $expand, so field selection is NONE to
                    // avoid adding a second selection. No primary key is declared, and the table
                    // is read-only. Body filtering is on regardless of the entity's CanFilter
                    // flag.
                    var odataObjectDefinition = new ODataObjectDefinition(
                        owner
                        , executionOptions
                        , url
                        , null                                // baseUrl
                        , null                                // getTokenUrl
                        , null                                // customHttpHeaders
                        , null                                // postData
                        , null                                // fullLoadStoragePath
                        , null                                // restSettings
                        , ODataFieldSelectionMethod.NONE      // fieldSelectionMethod
                        , null                                // converter
                        , catalogName                         // catalogName
                        , schemaName                          // schemaName
                        , tableName                           // tableName
                        , "table"                             // tableOrFunction
                        , null                                // selectFromFunctionUrlComponent
                        , tableName                           // singularName
                        , null                                // primaryKey
                        , $"The {edmEntityInformation.Name} to {edmEntityCollectionNavigation.TargetEntityTypeName} relationship, which the service declares but carries no key for on either side, so it can only be read by expanding it from {edmEntityInformation.Name}."
                        , null                                // context
                        , $"{{res:{ColumnLabelPrefix}{tableName.ToLowerInvariant()}}}"
                        , null                                // createdOn
                        , null                                // lastFullyReviewedOn
                        , null                                // lastReviewer
                        , null                                // lastFullRows
                        , hideable: true                      // hideable
                        , false                               // supportsInsert
                        , false                               // supportsUpdate
                        , false                               // supportsDelete
                        , null                                // deleteKeyUrlComponent
                        , null                                // enumerator
                        , true
                        , false                               // supportsIsPublic
                        , null                                // isPublic
                        , atomAverageLatencyMs: STATIC_AVG_LATENCY_MS
                        , atomAverageFullScanRowsPerMinute: STATIC_AVG_FULL_SCAN_ROWS_PER_MINUTE
                        , atomAveragePointQueryRowsPerMinute: STATIC_AVG_POINT_QUERY_ROWS_PER_MINUTE
                        , atomAveragePointWriteRowsPerMinute: STATIC_AVG_POINT_WRITE_ROWS_PER_MINUTE
                        , null                                // ownerAppAgentAccessControlEntries
                        , null                                // throttlingLimits
                        , null                                // csrfTokenOptions
                        , isInformativeForFunctionality: true
                        , isQuiteIndependent: false
                        , supportsBodyFilter: true
                        , supportsFilterOnLocalFieldName: null
                        , referenceObject: null
                    );

                    // Only the two key columns built above.
                    odataObjectDefinition.SetFields(
                        owner
                        , executionOptions
                        , fields
                    );

                    // Qualified the same way as the entity tables. The resulting name is both the
                    // container key and the junctionTables key.
                    var resolveFullName
                        = ObjectDefinition.Qualify(
                            owner
                            , executionOptions
                            , sqlExecutionStep
                            , catalogName
                            , schemaName
                            , tableName
                            , this
                            , true
                        );

                    dataContainerMetadata.Add(
                        owner
                        , executionOptions
                        , sqlExecutionStep
                        , resolveFullName
                        , odataObjectDefinition
                    );

                    // Stores how the table was harvested: the entity URL, the navigation, both key
                    // columns, and the from and to names. The final check below and other code
                    // that reads this table depend on that information.
                    junctionTables[resolveFullName] = new JunctionTableInfo(
                        edmEntityInformation.Url
                        , edmEntityCollectionNavigation.Name
                        , parentKeyColumn
                        , targetKeyColumn
                        , edmEntityInformation.Name
                        , edmEntityCollectionNavigation.TargetEntityTypeName
                    );

                    // Counts only tables added in this call. The trace below lists every key
                    // currently in junctionTables.
                    junctionTablesRegistered++;
                }
            }

            // The table names in the trace are the part after the last dot of each qualified name,
            // sorted case-insensitively.
            DraritixTrace.WriteLine(
                owner
                , executionOptions
                , $"Registered {junctionTablesRegistered:N0} junction tables for relationships that carry no key on either side: {string.Join(", ", junctionTables.Keys.Select(k => k.Substring(k.LastIndexOf('.') + 1)).OrderBy(k => k, StringComparer.OrdinalIgnoreCase))}."
                , "itgentkv011"
                , LoggingLevel.Debug
                , rowsRetrieved: junctionTablesRegistered
            );

            // Checks every direction that cannot be joined from the child against the junction
            // tables, in either orientation. A relationship counts as covered when its pair was
            // harvested from either end.
            foreach (var direction in collectionNavigationsPointingBack)
            {
                var isHarvested = junctionTables.Values.Any(
                    j => (string.Equals(j.HarvestedFrom, direction.Child, StringComparison.OrdinalIgnoreCase)
                          && string.Equals(j.HarvestedTo, direction.ChildType, StringComparison.OrdinalIgnoreCase))
                         || (string.Equals(j.HarvestedFrom, direction.ChildType, StringComparison.OrdinalIgnoreCase)
                             && string.Equals(j.HarvestedTo, direction.Child, StringComparison.OrdinalIgnoreCase))
                );

                // Self-referencing directions are left out of this warning.
                if (!isHarvested && !string.Equals(direction.Child, direction.ChildType, StringComparison.OrdinalIgnoreCase))
                {
                    DraritixTrace.WriteLine(
                        owner
                        , executionOptions
                        , $"The relationship between '{direction.Child}' and '{direction.ChildType}' carries no key on either side and no end of it was harvested, so it is absent from the model."
                        , "itgentkv014"
                        , LoggingLevel.Warning
                    );
                }
            }
        }

        #endregion

        #region File management

        /// <summary>
        /// Files of the service: the documents, grouped by dossier number and by the year, month and
        /// kind of the document.
        /// </summary>
        private sealed partial class TweedeKamerV2FileTreeSource
            : FileTreeSource
        {
            /// <summary>
            /// Folder and item kinds. Each value equals its own name, so a node's Kind string names
            /// the level it stands for.
            /// </summary>
            private const string Dossiers = nameof(Dossiers);
            private const string DossierThousand = nameof(DossierThousand);
            private const string DossierHundred = nameof(DossierHundred);
            private const string Dossier = nameof(Dossier);
            private const string Years = nameof(Years);
            private const string Year = nameof(Year);
            private const string Month = nameof(Month);
            private const string DocumentKind = nameof(DocumentKind);
            private const string Document = nameof(Document);

            /// <summary>
            /// Qualified names as registered by GetMetadataForDataSet and RegisterJunctionTables.
            /// They only resolve while the catalog and schema constants keep their current values
            /// and the plural names stay the same.
            /// </summary>
            private const string DocumentsTable = "TweedeKamer.Data.Documenten";
            private const string DossiersTable = "TweedeKamer.Data.Kamerstukdossiers";
            private const string DossierDocumentsTable = "TweedeKamer.Data.KamerstukdossierDocumenten";
            /// <summary>
            /// The resource function for documents registered in the Resources schema.
            /// </summary>
            private const string DocumentResourceTable = "TweedeKamer.Resources.DocumentResourcesById";

            /// <summary>
            /// Documents dated before this year mark the top-level per-year folder as changed in
            /// GetChangedFolders.
            /// </summary>
            private const int FirstFullYear = 2008;
            /// <summary>
            /// Also used as the width of a dossier number range folder: numbers are bucketed by
            /// integer division by this value.
            /// </summary>
            private const int KeysPerRequest = 100;
            private const int MaximumNameLength = 120;

            /// <summary>
            /// Returns the children of a folder, chosen by the folder's Kind. A null folder stands
            /// for the root, and any unknown kind gives an empty list.
            /// </summary>
            public override IEnumerable<FileTreeItem> ListChildren(
                GlobalState owner
                , ExecutionOptions executionOptions
                , FileTreeNode folder
            )
            {
                switch (folder?.Kind)
                {
                    // Root: two fixed folders, one by dossier number and one by date.
                    case null:
                        return new[]
                        {
                            new FileTreeItem("Kamerstukdossiers", true, Dossiers)
                            , new FileTreeItem("Per jaar", true, Years)
                        };

                    // Integer division buckets dossier numbers by thousands. For example, 36412
                    // becomes 36000. Buckets are listed newest first.
                    case Dossiers:
                        var dossierThousands
                            = FetchDossierNumbers(owner, executionOptions, null)
                                .Select(n => n / 1000 * 1000)
                                .Distinct()
                                .OrderByDescending(n => n)
                                .ToList();

                        // Remembers which thousand ranges were shown. GetChangedFolders uses this
                        // to spot a changed dossier whose range folder does not exist yet.
                        listedThousands = new HashSet<int>(dossierThousands);

                        // The folder Id is the range start as text. ToNumber reads it back when
                        // the folder is opened.
                        return dossierThousands
                                .Select(t => new FileTreeItem(RangeName(t, 1000), true, DossierThousand)
                                             {
                                                 Id = ToText(t)
                                             });

                    // Passes the thousand folder's number instead of null, then buckets by
                    // KeysPerRequest. For example, 36412 becomes 36400.
                    case DossierThousand:
                        return FetchDossierNumbers(owner, executionOptions, ToNumber(owner, executionOptions, folder))
                                .Select(n => n / KeysPerRequest * KeysPerRequest)
                                .Distinct()
                                .OrderByDescending(n => n)
                                .Select(h => new FileTreeItem(RangeName(h, KeysPerRequest), true, DossierHundred)
                                             {
                                                 Id = ToText(h)
                                             });

                    // Dossiers within one range of KeysPerRequest numbers, starting at the
                    // folder's number.
                    case DossierHundred:
                        return ListDossiers(owner, executionOptions, ToNumber(owner, executionOptions, folder));

                    case Dossier:
                        return ListDossierDocuments(owner, executionOptions, folder);

                    // The date side: first the years, then the months of a year, then the document
                    // kinds of a month, then the documents.
                    case Years:
                        return ListYears(owner, executionOptions);

                    case Year:
                        return ListMonths(ToNumber(owner, executionOptions, folder));

                    case Month:
                        return ListDocumentKinds(owner, executionOptions, folder);

                    // A kind folder's Id is the value of the Soort column. Its month comes from
                    // the parent folder, or from the folder itself when there is no parent.
                    case DocumentKind:
                        var (firstDay, firstDayOfTheFollowingMonth)
                            = MonthBoundaries(ToNumber(owner, executionOptions, folder.Parent ?? folder));

                        // Filters on a half-open date range, from the first day inclusive to the
                        // first day of the next month exclusive, so a document on a month boundary
                        // appears in only one month. Results are ordered by the time at position 6
                        // and then ordinally by the text at position 1, which keeps the order
                        // stable when two documents share a time.
                        return FetchDocuments(
                                owner, executionOptions,
                                new (string ColumnName, CompareOperator CompareOperator, object ValueToCompareTo)[]
                                {
                                    ("Datum", CompareOperator.GreaterThanOrEqual, firstDay)
                                    , ("Datum", CompareOperator.LessThan, firstDayOfTheFollowingMonth)
                                    , ("Soort", CompareOperator.Equal, folder.Id)
                                })
                            .OrderBy(v => ToUtc(v[6]))
                            .ThenBy(v => ToText(v[1]), StringComparer.Ordinal)
                            .Select(ToDocument);

                    // Kinds not handled above, including plain document items, have no children.
                    default:
                        return Array.Empty<FileTreeItem>();
                }
            }

            /// <summary>
            /// Works out which of the listed folders may have new content since sinceUtc. The
            /// returned watermark is the latest change time seen, and it stays at sinceUtc when
            /// nothing newer is found. Documents are always checked. Dossiers are queried only when
            /// a dossier folder is listed. Dossier folders are then matched against the dossiers
            /// collected from both queries.
            /// </summary>
            public override (IReadOnlyCollection<string> FoldersToRefresh, DateTime Watermark)? GetChangedFolders(
                GlobalState owner
                , ExecutionOptions executionOptions
                , DateTime sinceUtc
                , IReadOnlyList<FileTreeNode> listedFolders
            )
            {
                // A set of folder paths, so a folder hit by several changes is reported once.
                var affected = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
                var watermark = sinceUtc;

                var changedDossiers = new HashSet<string>(StringComparer.OrdinalIgnoreCase);

                // The service filter is given a local time. Each returned row is still compared
                // with sinceUtc after ToUtc, so rows the conversion lets through at the boundary
                // are dropped.
                var sinceLocal = DateTime.SpecifyKind(sinceUtc, DateTimeKind.Utc).ToLocalTime();

                // Shared by the document and dossier queries, both of which filter on
                // ApiGewijzigdOp.
                var changedFilter = new (string ColumnName, CompareOperator CompareOperator, object ValueToCompareTo)[]
                {
                    ("ApiGewijzigdOp", CompareOperator.GreaterThan, sinceLocal)
                };

                // Columns come back in the order asked for: 0 is Id, 1 is Datum, 2 is Soort and 3
                // is ApiGewijzigdOp.
                foreach (var values in Fetch(
                                              owner, executionOptions, DocumentsTable,
                                              new[] { "Id", "Datum", "Soort", "ApiGewijzigdOp" },
                                              filters: changedFilter))
                {
                    var modified = ToUtc(values[3]);

                    // Rows changed at exactly sinceUtc were handled in the previous round, so only
                    // strictly newer changes count.
                    if (modified <= sinceUtc)
                    {
                        continue;
                    }

                    watermark = modified > watermark ? modified : watermark;

                    var documentDay = DocumentDay(values[1]);
                    // Empty instead of null, so the ordinal comparisons below never compare
                    // against null.
                    var changedMonth = ToText(MonthNumber(documentDay)) ?? string.Empty;
                    var changedKind = ToText(values[2]);

                    foreach (var listedFolder in listedFolders)
                    {
                        // A month folder is affected when its Id equals the document's month. A
                        // kind folder is affected when its parent's Id equals that month and its
                        // own Id equals the document's kind. The per-year folder is affected only
                        // for documents dated before FirstFullYear. Every other kind is passed
                        // over here.
                        if (listedFolder.Kind == Month
                            ? !string.Equals(listedFolder.Id, changedMonth, StringComparison.Ordinal)
                            : listedFolder.Kind == DocumentKind
                              ? !(string.Equals(listedFolder.Parent?.Id, changedMonth, StringComparison.Ordinal)
                                  && string.Equals(listedFolder.Id, changedKind, StringComparison.Ordinal))
                              : !(listedFolder.Kind == Years
                                    ? documentDay.Year < FirstFullYear
                                    : false))
                        {
                            continue;
                        }

                        affected.Add(listedFolder.Path);
                    }

                    // Every dossier the document is attached to may nest it.
                    if (ToText(values[0]) is { } documentId
                        && dossiersByDocument.TryGetValue(documentId, out var dossiers))
                    {
                        // Collects the dossiers so the dossier folders that may list this document
                        // are refreshed in the final loop.
                        changedDossiers.UnionWith(dossiers);
                    }
                }

                // The dossier query is made only when at least one folder of the dossier branch is
                // listed.
                if (listedFolders.Any(f => f.Kind == Dossiers || f.Kind == DossierThousand
                                                              || f.Kind == DossierHundred || f.Kind == Dossier))
                {
                    // Columns: 0 is Id, 1 is Nummer and 2 is ApiGewijzigdOp.
                    foreach (var values in Fetch(
                                                  owner, executionOptions, DossiersTable,
                                                  new[] { "Id", "Nummer", "ApiGewijzigdOp" },
                                                  filters: changedFilter))
                    {
                        var dossierChanged = ToUtc(values[2]);

                        if (dossierChanged <= sinceUtc)
                        {
                            continue;
                        }

                        watermark = dossierChanged > watermark ? dossierChanged : watermark;

                        // Bucketed the same way as ListChildren. For example, number 36412 gives
                        // thousand 36000 and hundred 36400.
                        var dossierNumber = (int)ToSize(values[1]);
                        var thousand = ToText(dossierNumber / 1000 * 1000) ?? string.Empty;
                        var hundred = ToText(dossierNumber / KeysPerRequest * KeysPerRequest) ?? string.Empty;

                        // The dossier's own Id joins the changed set, so its folder is refreshed
                        // in the final loop.
                        changedDossiers.Add(ToText(values[0]) ?? string.Empty);

                        foreach (var listedFolder in listedFolders)
                        {
                            // The top dossier folder is affected only when the dossier's thousand
                            // is not among the listed ranges, meaning a new range folder appears.
                            // A thousand folder or hundred folder is affected when its Id equals
                            // the matching bucket.
                            if (listedFolder.Kind == Dossiers
                                ? !listedThousands.Contains(dossierNumber / 1000 * 1000)
                                : listedFolder.Kind == DossierThousand
                                    ? string.Equals(listedFolder.Id, thousand, StringComparison.Ordinal)
                                    : listedFolder.Kind == DossierHundred
                                        ? string.Equals(listedFolder.Id, hundred, StringComparison.Ordinal)
                                        : false)
                            {
                                affected.Add(listedFolder.Path);
                            }
                        }
                    }
                }

                // Runs last, so it sees dossiers found through changed documents as well as
                // changed dossiers themselves. A dossier folder's Id is compared with the dossier
                // Id values collected above.
                foreach (var listedFolder in listedFolders)
                {
                    if (listedFolder.Kind == Dossier && listedFolder.Id is { } changedDossierId
                                                     && changedDossiers.Contains(changedDossierId))
                    {
                        affected.Add(listedFolder.Path);
                    }
                }

                // Always returns a value in the code shown, with an empty folder set when nothing
                // changed.
                return (affected, watermark);
            }
        }

        #endregion
    }
}
