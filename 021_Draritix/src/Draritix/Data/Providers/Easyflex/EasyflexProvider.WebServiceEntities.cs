/*
 * Registers the provider's SOAP web-service entities with the scope metadata: sixteen table
 * functions across four hierarchies, each with read, parents, children and search forms, plus two
 * plain tables. RegisterEntities first checks that a web-service XML schema can be obtained and
 * throws if it cannot, so a failure registers nothing. Each entity then goes to AddEntity with its
 * operation name, an XPath that picks item rows out of the SOAP response, a column prefix rule and
 * the same latency and throughput figures from GenericProvider. The class-level constants supply
 * the parameter column names, shared descriptions and the string type name that the blocks reuse.
 */
using System;
using System.Net.Http;
using System.Security.Cryptography.X509Certificates;
using System.Xml.Schema;
using Discretion2;
using Draritix.Data.Providers.Soap;
using Draritix.Basics;
using Draritix.Data;

using Newtonsoft.Json;

namespace Draritix.Data.Providers.Easyflex;

/// <summary>
/// Easyflex SOAP provider.
/// </summary>
public partial class EasyflexProvider
    : SoapProvider
    , IFileManagementProvider
    , IConnectionDataProvider
    , IDataProvider
    , DrabeDexProvider
    , Draritix.Basics.IBasicProviderInfo
    , IDmlProvider
{
    // Hard names.
    private const string trainings = "Opleidingen";

    // Hard physical names.
    private const string columnSearchActivitySector = "ef_branche_zoek";
    /// <summary>
    /// The *_zoek columns are the single string parameter of each search entity and are always
    /// added with the flag true, while the *_idnr columns are added with false.
    /// </summary>
    private const string columnSearchFunction = "ef_functie_zoek";
    /// <summary>
    /// The *_idnr columns are the single Int64 parameter of the read, parents and children entities
    /// of each hierarchy; each shares its stem with that hierarchy's ColumnPrefixRule, for example
    /// ef_functie_idnr begins with ef_functie_.
    /// </summary>
    private const string columnIdentificationActivitySector = "ef_branche_idnr";
    private const string columnIdentificationFunction = "ef_functie_idnr";
    /// <summary>
    /// The skill pair is used by the four skill blocks; their descriptions come from
    /// SkillIdnrDescription and SkillSearchDescription rather than from constants here.
    /// </summary>
    private const string columnIdentificationSkill = "ef_vaardigheid_idnr";
    private const string columnSearchSkill = "ef_vaardigheid_zoek";
    /// <summary>
    /// The training pair is used by the four blocks that register the trainings entity and its
    /// parents, children and search forms, all with the prefix ef_opleiding_.
    /// </summary>
    private const string columnIdentificationTraining = "ef_opleiding_idnr";
    private const string columnSearchTraining = "ef_opleiding_zoek";

    // Description to share.
    private const string descriptionIdentificationActivitySector = "Identification number (idnr) of the activity sector.";
    /// <summary>
    /// Each of these descriptions is shared by three blocks (read, parents and children), so
    /// editing one text changes the parameter description of all three entities.
    /// </summary>
    private const string descriptionIdentificationFunction = "Identification number (idnr) of the function.";

    // Types.
    private const string typeString = "string";

    /// <summary>
    /// Registers the entities from Easyflex.
    /// </summary>
    private void RegisterEntities(GlobalState gs, ExecutionOptions options, SqlExecutionStep step, DataContainerMetadata scopeMetadata)
    {
        // This false value is passed to every AddEntity call below, so no entity registered here
        // has auto query mode enabled; changing it affects all eighteen at once.
        const bool autoQueryModeWebServicePossible = false;

        // Passed to every AddEntity call right after scopeMetadata; it is separate from the
        // "webservice/" string that each call also receives further along.
        const string webservice = "WebService";

        // The schema is only tested for null here, not kept. Checking before the first AddEntity
        // means a missing schema stops the whole registration instead of leaving only some
        // entities registered.
        if (GetWebServiceSchema(gs, options, step) is null)
        {
            // Error code itgenefx022 identifies this failure; the remaining arguments are null,
            // false or an empty Nullable<Guid>.
            throw new DraritixSystemException(gs, options, "itgenefx022", "Could not determine XML schema for web service web service.", null, null, null, null, false, new Nullable<Guid>(), false, null, null, null, null, null, null, null, null, null);
        }

        // Schema class for the sixteen table functions and the countries table; only the final
        // block uses a different one.
        const string schemaFullPublicClass = "Algemeen";

        {
            // Each block declares its own parameters inside a separate brace scope, so the name
            // can be reused and every entity gets its own list instead of sharing one. Capacity 1
            // matches the single parameter added.
            TableFunctionParameterList parameters = new TableFunctionParameterList(1);
            // Id-style parameter: Int64TypeName, flag false and the shared function description;
            // the read, parents and children blocks differ only in entity name, resource token,
            // operation and result element.
            parameters.Add(gs, options, columnIdentificationFunction, Int64TypeName, false, null, descriptionIdentificationFunction, null, null, null);

            // The operation is ef_functies_read and the XPath goes down Envelope and Body to
            // ef_functies_read_result, then fields, then each item element, with "wws" as the
            // prefix the path uses. In every block the operation argument, the {res:...} token and
            // the _result element all carry the same operation name, so they must change together.
            AddEntity(gs, options, step, scopeMetadata, webservice, schemaFullPublicClass, FunctionsTable, "tablefunction", "{res:fenladex_efx_functies_read}", "webservice/", "ef_functies_read", null, null, autoQueryModeWebServicePossible, null, GenericProvider.STATIC_AVG_LATENCY_MS, GenericProvider.STATIC_AVG_FULL_SCAN_ROWS_PER_MINUTE, GenericProvider.STATIC_AVG_POINT_QUERY_ROWS_PER_MINUTE, GenericProvider.STATIC_AVG_POINT_WRITE_ROWS_PER_MINUTE, "/soap11:Envelope/soap11:Body/wws:ef_functies_read_result/wws:fields/wws:item", null, parameters, "wws", null, null, new ColumnPrefixRule("ef_functie_", null), null);
        }

        {
            TableFunctionParameterList parameters = new TableFunctionParameterList(1);
            parameters.Add(gs, options, columnIdentificationFunction, Int64TypeName, false, null, descriptionIdentificationFunction, null, null, null);

            // The parents entity takes the same id parameter as the read entity; only the entity
            // name, operation and result element change to ef_functies_parents.
            AddEntity(gs, options, step, scopeMetadata, webservice, schemaFullPublicClass, FunctionParentsTable, "tablefunction", "{res:fenladex_efx_functies_parents}", "webservice/", "ef_functies_parents", null, null, autoQueryModeWebServicePossible, null, GenericProvider.STATIC_AVG_LATENCY_MS, GenericProvider.STATIC_AVG_FULL_SCAN_ROWS_PER_MINUTE, GenericProvider.STATIC_AVG_POINT_QUERY_ROWS_PER_MINUTE, GenericProvider.STATIC_AVG_POINT_WRITE_ROWS_PER_MINUTE, "/soap11:Envelope/soap11:Body/wws:ef_functies_parents_result/wws:fields/wws:item", null, parameters, "wws", null, null, new ColumnPrefixRule("ef_functie_", null), null);
        }

        {
            TableFunctionParameterList parameters = new TableFunctionParameterList(1);
            parameters.Add(gs, options, columnIdentificationFunction, Int64TypeName, false, null, descriptionIdentificationFunction, null, null, null);

            // The children entity follows the same pattern with the operation
            // ef_functies_children.
            AddEntity(gs, options, step, scopeMetadata, webservice, schemaFullPublicClass, FunctionChildrenTable, "tablefunction", "{res:fenladex_efx_functies_children}", "webservice/", "ef_functies_children", null, null, autoQueryModeWebServicePossible, null, GenericProvider.STATIC_AVG_LATENCY_MS, GenericProvider.STATIC_AVG_FULL_SCAN_ROWS_PER_MINUTE, GenericProvider.STATIC_AVG_POINT_QUERY_ROWS_PER_MINUTE, GenericProvider.STATIC_AVG_POINT_WRITE_ROWS_PER_MINUTE, "/soap11:Envelope/soap11:Body/wws:ef_functies_children_result/wws:fields/wws:item", null, parameters, "wws", null, null, new ColumnPrefixRule("ef_functie_", null), null);
        }

        {
            TableFunctionParameterList parameters = new TableFunctionParameterList(1);
            // A search parameter instead of an id: typeString, flag true and
            // FunctionSearchDescription.
            parameters.Add(gs, options, columnSearchFunction, typeString, true, null, FunctionSearchDescription, null, null, null);

            // The search entity keeps the ef_functie_ prefix rule used by the other three function
            // entities, so all four share one column stem.
            AddEntity(gs, options, step, scopeMetadata, webservice, schemaFullPublicClass, FunctionSearchTable, "tablefunction", "{res:fenladex_efx_functies_search}", "webservice/", "ef_functies_search", null, null, autoQueryModeWebServicePossible, null, GenericProvider.STATIC_AVG_LATENCY_MS, GenericProvider.STATIC_AVG_FULL_SCAN_ROWS_PER_MINUTE, GenericProvider.STATIC_AVG_POINT_QUERY_ROWS_PER_MINUTE, GenericProvider.STATIC_AVG_POINT_WRITE_ROWS_PER_MINUTE, "/soap11:Envelope/soap11:Body/wws:ef_functies_search_result/wws:fields/wws:item", null, parameters, "wws", null, null, new ColumnPrefixRule("ef_functie_", null), null);
        }

        {
            // The activity sector blocks repeat the function pattern: the id parameter uses
            // columnIdentificationActivitySector with the shared sector description, and the
            // prefix rule is ef_branche_.
            TableFunctionParameterList parameters = new TableFunctionParameterList(1);
            parameters.Add(gs, options, columnIdentificationActivitySector, Int64TypeName, false, null, descriptionIdentificationActivitySector, null, null, null);

            // Operation ef_branches_read, with the result element ef_branches_read_result in the
            // XPath.
            AddEntity(gs, options, step, scopeMetadata, webservice, schemaFullPublicClass, BranchesTable, "tablefunction", "{res:fenladex_efx_branches_read}", "webservice/", "ef_branches_read", null, null, autoQueryModeWebServicePossible, null, GenericProvider.STATIC_AVG_LATENCY_MS, GenericProvider.STATIC_AVG_FULL_SCAN_ROWS_PER_MINUTE, GenericProvider.STATIC_AVG_POINT_QUERY_ROWS_PER_MINUTE, GenericProvider.STATIC_AVG_POINT_WRITE_ROWS_PER_MINUTE, "/soap11:Envelope/soap11:Body/wws:ef_branches_read_result/wws:fields/wws:item", null, parameters, "wws", null, null, new ColumnPrefixRule("ef_branche_", null), null);
        }

        {
            TableFunctionParameterList parameters = new TableFunctionParameterList(1);
            parameters.Add(gs, options, columnIdentificationActivitySector, Int64TypeName, false, null, descriptionIdentificationActivitySector, null, null, null);

            // Parents form of the sector hierarchy, the same id parameter as the read block.
            AddEntity(gs, options, step, scopeMetadata, webservice, schemaFullPublicClass, BranchParentsTable, "tablefunction", "{res:fenladex_efx_branches_parents}", "webservice/", "ef_branches_parents", null, null, autoQueryModeWebServicePossible, null, GenericProvider.STATIC_AVG_LATENCY_MS, GenericProvider.STATIC_AVG_FULL_SCAN_ROWS_PER_MINUTE, GenericProvider.STATIC_AVG_POINT_QUERY_ROWS_PER_MINUTE, GenericProvider.STATIC_AVG_POINT_WRITE_ROWS_PER_MINUTE, "/soap11:Envelope/soap11:Body/wws:ef_branches_parents_result/wws:fields/wws:item", null, parameters, "wws", null, null, new ColumnPrefixRule("ef_branche_", null), null);
        }

        {
            TableFunctionParameterList parameters = new TableFunctionParameterList(1);
            parameters.Add(gs, options, columnIdentificationActivitySector, Int64TypeName, false, null, descriptionIdentificationActivitySector, null, null, null);

            // Children form of the sector hierarchy, the same id parameter as the read block.
            AddEntity(gs, options, step, scopeMetadata, webservice, schemaFullPublicClass, BranchChildrenTable, "tablefunction", "{res:fenladex_efx_branches_children}", "webservice/", "ef_branches_children", null, null, autoQueryModeWebServicePossible, null, GenericProvider.STATIC_AVG_LATENCY_MS, GenericProvider.STATIC_AVG_FULL_SCAN_ROWS_PER_MINUTE, GenericProvider.STATIC_AVG_POINT_QUERY_ROWS_PER_MINUTE, GenericProvider.STATIC_AVG_POINT_WRITE_ROWS_PER_MINUTE, "/soap11:Envelope/soap11:Body/wws:ef_branches_children_result/wws:fields/wws:item", null, parameters, "wws", null, null, new ColumnPrefixRule("ef_branche_", null), null);
        }

        {
            TableFunctionParameterList parameters = new TableFunctionParameterList(1);
            // The sector search parameter is a string added with the flag true and described by
            // ActivitySectorSearchDescription.
            parameters.Add(gs, options, columnSearchActivitySector, typeString, true, null, ActivitySectorSearchDescription, null, null, null);

            AddEntity(gs, options, step, scopeMetadata, webservice, schemaFullPublicClass, BranchSearchTable, "tablefunction", "{res:fenladex_efx_branches_search}", "webservice/", "ef_branches_search", null, null, autoQueryModeWebServicePossible, null, GenericProvider.STATIC_AVG_LATENCY_MS, GenericProvider.STATIC_AVG_FULL_SCAN_ROWS_PER_MINUTE, GenericProvider.STATIC_AVG_POINT_QUERY_ROWS_PER_MINUTE, GenericProvider.STATIC_AVG_POINT_WRITE_ROWS_PER_MINUTE, "/soap11:Envelope/soap11:Body/wws:ef_branches_search_result/wws:fields/wws:item", null, parameters, "wws", null, null, new ColumnPrefixRule("ef_branche_", null), null);
        }

        {
            // The skill blocks follow the same four-step pattern with columnIdentificationSkill
            // and the prefix ef_vaardigheid_.
            TableFunctionParameterList parameters = new TableFunctionParameterList(1);
            parameters.Add(gs, options, columnIdentificationSkill, Int64TypeName, false, null, SkillIdnrDescription, null, null, null);

            // Operation ef_vaardigheden_read; the XPath's result element matches it.
            AddEntity(gs, options, step, scopeMetadata, webservice, schemaFullPublicClass, SkillsTable, "tablefunction", "{res:fenladex_efx_vaardigheden_read}", "webservice/", "ef_vaardigheden_read", null, null, autoQueryModeWebServicePossible, null, GenericProvider.STATIC_AVG_LATENCY_MS, GenericProvider.STATIC_AVG_FULL_SCAN_ROWS_PER_MINUTE, GenericProvider.STATIC_AVG_POINT_QUERY_ROWS_PER_MINUTE, GenericProvider.STATIC_AVG_POINT_WRITE_ROWS_PER_MINUTE, "/soap11:Envelope/soap11:Body/wws:ef_vaardigheden_read_result/wws:fields/wws:item", null, parameters, "wws", null, null, new ColumnPrefixRule("ef_vaardigheid_", null), null);
        }

        {
            TableFunctionParameterList parameters = new TableFunctionParameterList(1);
            parameters.Add(gs, options, columnIdentificationSkill, Int64TypeName, false, null, SkillIdnrDescription, null, null, null);

            // Parents form of the skill hierarchy.
            AddEntity(gs, options, step, scopeMetadata, webservice, schemaFullPublicClass, SkillParentsTable, "tablefunction", "{res:fenladex_efx_vaardigheden_parents}", "webservice/", "ef_vaardigheden_parents", null, null, autoQueryModeWebServicePossible, null, GenericProvider.STATIC_AVG_LATENCY_MS, GenericProvider.STATIC_AVG_FULL_SCAN_ROWS_PER_MINUTE, GenericProvider.STATIC_AVG_POINT_QUERY_ROWS_PER_MINUTE, GenericProvider.STATIC_AVG_POINT_WRITE_ROWS_PER_MINUTE, "/soap11:Envelope/soap11:Body/wws:ef_vaardigheden_parents_result/wws:fields/wws:item", null, parameters, "wws", null, null, new ColumnPrefixRule("ef_vaardigheid_", null), null);
        }

        {
            TableFunctionParameterList parameters = new TableFunctionParameterList(1);
            parameters.Add(gs, options, columnIdentificationSkill, Int64TypeName, false, null, SkillIdnrDescription, null, null, null);

            // Children form of the skill hierarchy.
            AddEntity(gs, options, step, scopeMetadata, webservice, schemaFullPublicClass, SkillChildrenTable, "tablefunction", "{res:fenladex_efx_vaardigheden_children}", "webservice/", "ef_vaardigheden_children", null, null, autoQueryModeWebServicePossible, null, GenericProvider.STATIC_AVG_LATENCY_MS, GenericProvider.STATIC_AVG_FULL_SCAN_ROWS_PER_MINUTE, GenericProvider.STATIC_AVG_POINT_QUERY_ROWS_PER_MINUTE, GenericProvider.STATIC_AVG_POINT_WRITE_ROWS_PER_MINUTE, "/soap11:Envelope/soap11:Body/wws:ef_vaardigheden_children_result/wws:fields/wws:item", null, parameters, "wws", null, null, new ColumnPrefixRule("ef_vaardigheid_", null), null);
        }

        {
            TableFunctionParameterList parameters = new TableFunctionParameterList(1);
            // The skill search parameter is a string added with the flag true and described by
            // SkillSearchDescription.
            parameters.Add(gs, options, columnSearchSkill, typeString, true, null, SkillSearchDescription, null, null, null);

            AddEntity(gs, options, step, scopeMetadata, webservice, schemaFullPublicClass, SkillSearchTable, "tablefunction", "{res:fenladex_efx_vaardigheden_search}", "webservice/", "ef_vaardigheden_search", null, null, autoQueryModeWebServicePossible, null, GenericProvider.STATIC_AVG_LATENCY_MS, GenericProvider.STATIC_AVG_FULL_SCAN_ROWS_PER_MINUTE, GenericProvider.STATIC_AVG_POINT_QUERY_ROWS_PER_MINUTE, GenericProvider.STATIC_AVG_POINT_WRITE_ROWS_PER_MINUTE, "/soap11:Envelope/soap11:Body/wws:ef_vaardigheden_search_result/wws:fields/wws:item", null, parameters, "wws", null, null, new ColumnPrefixRule("ef_vaardigheid_", null), null);
        }

        {
            // The training blocks use columnIdentificationTraining with EducationIdnrDescription
            // and the prefix ef_opleiding_.
            TableFunctionParameterList parameters = new TableFunctionParameterList(1);
            parameters.Add(gs, options, columnIdentificationTraining, Int64TypeName, false, null, EducationIdnrDescription, null, null, null);

            // The read entity here is named by the class constant trainings, unlike the other read
            // entities.
            AddEntity(gs, options, step, scopeMetadata, webservice, schemaFullPublicClass, trainings, "tablefunction", "{res:fenladex_efx_opleidingen_read}", "webservice/", "ef_opleidingen_read", null, null, autoQueryModeWebServicePossible, null, GenericProvider.STATIC_AVG_LATENCY_MS, GenericProvider.STATIC_AVG_FULL_SCAN_ROWS_PER_MINUTE, GenericProvider.STATIC_AVG_POINT_QUERY_ROWS_PER_MINUTE, GenericProvider.STATIC_AVG_POINT_WRITE_ROWS_PER_MINUTE, "/soap11:Envelope/soap11:Body/wws:ef_opleidingen_read_result/wws:fields/wws:item", null, parameters, "wws", null, null, new ColumnPrefixRule("ef_opleiding_", null), null);
        }

        {
            TableFunctionParameterList parameters = new TableFunctionParameterList(1);
            parameters.Add(gs, options, columnIdentificationTraining, Int64TypeName, false, null, EducationIdnrDescription, null, null, null);

            // Parents form of the training hierarchy.
            AddEntity(gs, options, step, scopeMetadata, webservice, schemaFullPublicClass, EducationParentsTable, "tablefunction", "{res:fenladex_efx_opleidingen_parents}", "webservice/", "ef_opleidingen_parents", null, null, autoQueryModeWebServicePossible, null, GenericProvider.STATIC_AVG_LATENCY_MS, GenericProvider.STATIC_AVG_FULL_SCAN_ROWS_PER_MINUTE, GenericProvider.STATIC_AVG_POINT_QUERY_ROWS_PER_MINUTE, GenericProvider.STATIC_AVG_POINT_WRITE_ROWS_PER_MINUTE, "/soap11:Envelope/soap11:Body/wws:ef_opleidingen_parents_result/wws:fields/wws:item", null, parameters, "wws", null, null, new ColumnPrefixRule("ef_opleiding_", null), null);
        }

        {
            TableFunctionParameterList parameters = new TableFunctionParameterList(1);
            parameters.Add(gs, options, columnIdentificationTraining, Int64TypeName, false, null, EducationIdnrDescription, null, null, null);

            // Children form of the training hierarchy.
            AddEntity(gs, options, step, scopeMetadata, webservice, schemaFullPublicClass, EducationChildrenTable, "tablefunction", "{res:fenladex_efx_opleidingen_children}", "webservice/", "ef_opleidingen_children", null, null, autoQueryModeWebServicePossible, null, GenericProvider.STATIC_AVG_LATENCY_MS, GenericProvider.STATIC_AVG_FULL_SCAN_ROWS_PER_MINUTE, GenericProvider.STATIC_AVG_POINT_QUERY_ROWS_PER_MINUTE, GenericProvider.STATIC_AVG_POINT_WRITE_ROWS_PER_MINUTE, "/soap11:Envelope/soap11:Body/wws:ef_opleidingen_children_result/wws:fields/wws:item", null, parameters, "wws", null, null, new ColumnPrefixRule("ef_opleiding_", null), null);
        }

        {
            TableFunctionParameterList parameters = new TableFunctionParameterList(1);
            // The training search parameter is a string added with the flag true and described by
            // EducationSearchDescription.
            parameters.Add(gs, options, columnSearchTraining, typeString, true, null, EducationSearchDescription, null, null, null);

            AddEntity(gs, options, step, scopeMetadata, webservice, schemaFullPublicClass, EducationSearchTable, "tablefunction", "{res:fenladex_efx_opleidingen_search}", "webservice/", "ef_opleidingen_search", null, null, autoQueryModeWebServicePossible, null, GenericProvider.STATIC_AVG_LATENCY_MS, GenericProvider.STATIC_AVG_FULL_SCAN_ROWS_PER_MINUTE, GenericProvider.STATIC_AVG_POINT_QUERY_ROWS_PER_MINUTE, GenericProvider.STATIC_AVG_POINT_WRITE_ROWS_PER_MINUTE, "/soap11:Envelope/soap11:Body/wws:ef_opleidingen_search_result/wws:fields/wws:item", null, parameters, "wws", null, null, new ColumnPrefixRule("ef_opleiding_", null), null);
        }

        {
            // Countries are registered as kind "table" rather than "tablefunction" and get a null
            // parameter list, so the entity takes no input column; its prefix rule is ef_land_.
            AddEntity(gs, options, step, scopeMetadata, webservice, schemaFullPublicClass, CountriesTable, "table", "{res:fenladex_efx_landen}", "webservice/", "ef_landen", null, null, autoQueryModeWebServicePossible, null, GenericProvider.STATIC_AVG_LATENCY_MS, GenericProvider.STATIC_AVG_FULL_SCAN_ROWS_PER_MINUTE, GenericProvider.STATIC_AVG_POINT_QUERY_ROWS_PER_MINUTE, GenericProvider.STATIC_AVG_POINT_WRITE_ROWS_PER_MINUTE, "/soap11:Envelope/soap11:Body/wws:ef_landen_result/wws:fields/wws:item", null, null, "wws", null, null, new ColumnPrefixRule("ef_land_", null), null);
        }

        {
            // This is the only block that does not use schemaFullPublicClass; its constant is
            // scoped to this block.
            const string schemaFullPublicClassOperatingCompany = "Werkmaatschappij";

            // The wm_link entity is also a parameterless "table", with the prefix rule wm_werkmij_
            // and the result element wm_link_result.
            AddEntity(gs, options, step, scopeMetadata, webservice, schemaFullPublicClassOperatingCompany, OperatingCompanyLinkTable, "table", "{res:fenladex_efx_wm_link}", "webservice/", "wm_link", null, null, autoQueryModeWebServicePossible, null, GenericProvider.STATIC_AVG_LATENCY_MS, GenericProvider.STATIC_AVG_FULL_SCAN_ROWS_PER_MINUTE, GenericProvider.STATIC_AVG_POINT_QUERY_ROWS_PER_MINUTE, GenericProvider.STATIC_AVG_POINT_WRITE_ROWS_PER_MINUTE, "/soap11:Envelope/soap11:Body/wws:wm_link_result/wws:fields/wws:item", null, null, "wws", null, null, new ColumnPrefixRule("wm_werkmij_", null), null);
        }
    }
}
