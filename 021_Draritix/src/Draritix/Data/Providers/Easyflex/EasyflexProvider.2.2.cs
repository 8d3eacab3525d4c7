/*
 * Registers the web service's operations with the provider's data container metadata, one
 * AddEntity call per table or table function, after first requiring that an XML schema can be
 * read. PopulateDatabase performs the schema check and then declares, in a fixed sequence, four
 * families of table functions (functions, activity sectors, skills and educations), each with
 * read, parents, children and search variants, followed by two parameterless tables. All eighteen
 * calls share the same module name, relative URL and forwarded state objects. Each entity pairs an
 * operation name with an XPath that selects item elements under the fields element of that
 * operation's result inside a SOAP 1.1 body.
 */
using System.Collections.Concurrent;
using System.Data.Common;
using System.Xml.Schema;
using System.Xml.Serialization;
using Microsoft.OData.Edm;
using Microsoft.OData.Edm.Csdl;
using Draritix.Basics;
using Draritix.Data.Engines.Execution.ExecutionEngine;
using Draritix.Data.Engines.Synthesis.Frameworks.Soap;
using Draritix.Data.Engines.Synthesis.TableFunctions;
using Draritix.Data.Interfaces.Providers;
using Draritix.Data.Providers.Soap;
using Draritix.Data.Simplification;
using NJsonSchema;
using NJsonSchema.Generation;
using NSwag;
using Draritix.UserInterface;
using Draritix.Data.Engines.Coordination;
using Draritix.Data.Providers.Soap.Rest;
using Draritix.Data.Engines.QueryParsing;
using Draritix.Data.Engines.Execution.Compilation;
using Draritix.Frameworks;

namespace Draritix.Data.Providers.Easyflex;

public partial class EasyflexProvider : SoapProvider
{
    /// <summary>
    /// Builds a parameter list and calls AddEntity for each entity in turn, and returns nothing, so
    /// all of its effect comes from those calls. The global state, execution options and SQL
    /// execution step are forwarded unchanged to MySchemaRead, to every parameter Add and to every
    /// AddEntity call. The metadata container goes to every AddEntity call. If the schema lookup
    /// returns null, the method throws before the first AddEntity call.
    /// </summary>
    private void PopulateDatabase(
        GlobalState globalState,
        ExecutionOptions executionOptions,
        SqlExecutionStep sqlExecutionStep,
        DataContainerMetadata dataContainerMetadata)
    {
        // Passed as the module name to all eighteen AddEntity calls, so changing it here changes
        // every entity's module at once.
        string moduleName = "WebService";
        // Prefix used by the result elements in every XPath below, for example
        // wws:ef_functies_read_result. It is passed to AddEntity next to each path, so the value
        // here and the prefixes inside the path strings must stay identical.
        string namespaceName = "wws";

        // The schema is fetched with the same state, options and step that the rest of the method
        // forwards.
        XmlSchema mySchema = MySchemaRead(globalState, executionOptions, sqlExecutionStep);
        // A null schema is fatal, and no entity is registered without one.
        if (mySchema == null)
        {
            // The code itgenefx022 identifies this failure, and the global state and execution
            // options are passed to the exception along with it.
            throw new DraritixSystemException(
                globalState,
                executionOptions,
                "itgenefx022",
                "Could not determine XML schema for web service web service.");
        }

        // Relative URL given to every AddEntity call, right after the resource key. No entity in
        // this method uses a different URL.
        string serviceRelativeUrl = "webservice/";

        // Shared dictionary group for seventeen of the eighteen entities. WerkmaatschappijLink
        // passes its own group literal instead.
        string dictionaryGroupName = "Algemeen";

        {
            // Each block has its own braces so that the same local name, such as
            // efFunctieInParameters, can be declared again in the next block. Without the braces,
            // the repeated declarations in one method scope would not compile. The constructor
            // argument 1 matches the single parameter added to each list.
            TableFunctionParameterList efFunctieInParameters = new TableFunctionParameterList(1);

            // The only input parameter is ef_functie_idnr of type int64, with false and null as
            // the third and fourth arguments. Its name shares the ef_functie_ prefix that the
            // column name map at the end of the AddEntity call is built from.
            efFunctieInParameters.Add(
                globalState,
                executionOptions,
                "ef_functie_idnr",
                "int64",
                false,
                null,
                "Identification number (idnr) of the function.");

            // Functies calls operation ef_functies_read. Its XPath names
            // wws:ef_functies_read_result, which is the operation name plus _result, so renaming
            // the operation means editing the path as well. The three typed null delegates, the
            // false flag and the four nulls before the path have the same values in every call of
            // this method, as do the null after the path and the two nulls after the namespace.
            AddEntity(
                globalState,
                executionOptions,
                sqlExecutionStep,
                dataContainerMetadata,
                moduleName,
                dictionaryGroupName,
                "Functies",
                "tablefunction",
                "{res:fenladex_efx_functies_read}",
                serviceRelativeUrl,
                "ef_functies_read",
                (TableFunctionResolveEntireMap)null,
                (TableFunctionResolveEntireList)null,
                false,
                (TableFunctionResolveFromIndividual)null,
                null,
                null,
                null,
                null,
                "/soap11:Envelope/soap11:Body/wws:ef_functies_read_result/wws:fields/wws:item",
                null,
                efFunctieInParameters,
                namespaceName,
                null,
                null,
                new TableFunctionColumnNameMap("ef_functie_"));
        }

        {
            // A new list is built for this block, so each AddEntity call receives its own list
            // object even though the definition matches the read variant's.
            TableFunctionParameterList efFunctieInParameters = new TableFunctionParameterList(1);

            // Same ef_functie_idnr definition as in the read block, so the read, parents and
            // children variants each take one int64 id.
            efFunctieInParameters.Add(
                globalState,
                executionOptions,
                "ef_functie_idnr",
                "int64",
                false,
                null,
                "Identification number (idnr) of the function.");

            // FunctieParents differs from Functies only in table name, resource key, operation
            // ef_functies_parents and the matching ef_functies_parents_result path. Kind, URL,
            // namespace and column prefix are unchanged.
            AddEntity(
                globalState,
                executionOptions,
                sqlExecutionStep,
                dataContainerMetadata,
                moduleName,
                dictionaryGroupName,
                "FunctieParents",
                "tablefunction",
                "{res:fenladex_efx_functies_parents}",
                serviceRelativeUrl,
                "ef_functies_parents",
                (TableFunctionResolveEntireMap)null,
                (TableFunctionResolveEntireList)null,
                false,
                (TableFunctionResolveFromIndividual)null,
                null,
                null,
                null,
                null,
                "/soap11:Envelope/soap11:Body/wws:ef_functies_parents_result/wws:fields/wws:item",
                null,
                efFunctieInParameters,
                namespaceName,
                null,
                null,
                new TableFunctionColumnNameMap("ef_functie_"));
        }

        {
            TableFunctionParameterList efFunctieInParameters = new TableFunctionParameterList(1);

            // This is the third copy of the ef_functie_idnr definition. A change to its type or
            // description has to be repeated in all three id blocks of this family, because each
            // block builds its own.
            efFunctieInParameters.Add(
                globalState,
                executionOptions,
                "ef_functie_idnr",
                "int64",
                false,
                null,
                "Identification number (idnr) of the function.");

            // FunctieChildren applies the naming rule again: operation ef_functies_children pairs
            // with wws:ef_functies_children_result/wws:fields/wws:item.
            AddEntity(
                globalState,
                executionOptions,
                sqlExecutionStep,
                dataContainerMetadata,
                moduleName,
                dictionaryGroupName,
                "FunctieChildren",
                "tablefunction",
                "{res:fenladex_efx_functies_children}",
                serviceRelativeUrl,
                "ef_functies_children",
                (TableFunctionResolveEntireMap)null,
                (TableFunctionResolveEntireList)null,
                false,
                (TableFunctionResolveFromIndividual)null,
                null,
                null,
                null,
                null,
                "/soap11:Envelope/soap11:Body/wws:ef_functies_children_result/wws:fields/wws:item",
                null,
                efFunctieInParameters,
                namespaceName,
                null,
                null,
                new TableFunctionColumnNameMap("ef_functie_"));
        }

        {
            // The search block keeps its table name in a local, while the read, parents and
            // children blocks pass theirs as literals. AddEntity receives the value in the same
            // argument position either way.
            string tableName = "FunctieSearch";

            TableFunctionParameterList efFunctieInParameters = new TableFunctionParameterList(1);

            // Search takes the string parameter ef_functie_zoek instead of the int64 id, and
            // passes true as the third argument where every id parameter passes false. The name
            // still carries the ef_functie_ prefix that the column map below uses.
            efFunctieInParameters.Add(
                globalState,
                executionOptions,
                "ef_functie_zoek",
                "string",
                true,
                null,
                "Search query for functions.");

            // Operation ef_functies_search pairs with path ef_functies_search_result. Like every
            // entity given a parameter list, its kind is tablefunction, while the two entries at
            // the end pass null for the list and use table.
            AddEntity(
                globalState,
                executionOptions,
                sqlExecutionStep,
                dataContainerMetadata,
                moduleName,
                dictionaryGroupName,
                tableName,
                "tablefunction",
                "{res:fenladex_efx_functies_search}",
                serviceRelativeUrl,
                "ef_functies_search",
                (TableFunctionResolveEntireMap)null,
                (TableFunctionResolveEntireList)null,
                false,
                (TableFunctionResolveFromIndividual)null,
                null,
                null,
                null,
                null,
                "/soap11:Envelope/soap11:Body/wws:ef_functies_search_result/wws:fields/wws:item",
                null,
                efFunctieInParameters,
                namespaceName,
                null,
                null,
                new TableFunctionColumnNameMap("ef_functie_"));
        }

        {
            // The activity-sector family mirrors the function family. Parameter names and the
            // column prefix use the singular ef_branche_, while operation names, resource keys and
            // paths use the plural ef_branches_.
            TableFunctionParameterList efBrancheInParameters = new TableFunctionParameterList(1);

            // ef_branche_idnr has the same shape as ef_functie_idnr: int64, false, null and a
            // description.
            efBrancheInParameters.Add(
                globalState,
                executionOptions,
                "ef_branche_idnr",
                "int64",
                false,
                null,
                "Identification number (idnr) of the activity sector.");

            // The naming rule gives, for example, ef_branches_read plus _result, which yields
            // wws:ef_branches_read_result in the path. The column prefix stays singular as
            // ef_branche_.
            AddEntity(
                globalState,
                executionOptions,
                sqlExecutionStep,
                dataContainerMetadata,
                moduleName,
                dictionaryGroupName,
                "Branches",
                "tablefunction",
                "{res:fenladex_efx_branches_read}",
                serviceRelativeUrl,
                "ef_branches_read",
                (TableFunctionResolveEntireMap)null,
                (TableFunctionResolveEntireList)null,
                false,
                (TableFunctionResolveFromIndividual)null,
                null,
                null,
                null,
                null,
                "/soap11:Envelope/soap11:Body/wws:ef_branches_read_result/wws:fields/wws:item",
                null,
                efBrancheInParameters,
                namespaceName,
                null,
                null,
                new TableFunctionColumnNameMap("ef_branche_"));
        }

        {
            TableFunctionParameterList efBrancheInParameters = new TableFunctionParameterList(1);

            // Second copy of the ef_branche_idnr definition, identical to the one in the read
            // block.
            efBrancheInParameters.Add(
                globalState,
                executionOptions,
                "ef_branche_idnr",
                "int64",
                false,
                null,
                "Identification number (idnr) of the activity sector.");

            // BranchParents uses operation ef_branches_parents and the matching parents_result
            // path, with the same ef_branche_ column prefix as Branches.
            AddEntity(
                globalState,
                executionOptions,
                sqlExecutionStep,
                dataContainerMetadata,
                moduleName,
                dictionaryGroupName,
                "BranchParents",
                "tablefunction",
                "{res:fenladex_efx_branches_parents}",
                serviceRelativeUrl,
                "ef_branches_parents",
                (TableFunctionResolveEntireMap)null,
                (TableFunctionResolveEntireList)null,
                false,
                (TableFunctionResolveFromIndividual)null,
                null,
                null,
                null,
                null,
                "/soap11:Envelope/soap11:Body/wws:ef_branches_parents_result/wws:fields/wws:item",
                null,
                efBrancheInParameters,
                namespaceName,
                null,
                null,
                new TableFunctionColumnNameMap("ef_branche_"));
        }

        {
            TableFunctionParameterList efBrancheInParameters = new TableFunctionParameterList(1);

            // Third copy of the id definition for this family. Keep it in step with the read and
            // parents blocks when editing.
            efBrancheInParameters.Add(
                globalState,
                executionOptions,
                "ef_branche_idnr",
                "int64",
                false,
                null,
                "Identification number (idnr) of the activity sector.");

            // BranchChildren follows the read and parents calls, with only table name, resource
            // key, operation and path switched to their children forms.
            AddEntity(
                globalState,
                executionOptions,
                sqlExecutionStep,
                dataContainerMetadata,
                moduleName,
                dictionaryGroupName,
                "BranchChildren",
                "tablefunction",
                "{res:fenladex_efx_branches_children}",
                serviceRelativeUrl,
                "ef_branches_children",
                (TableFunctionResolveEntireMap)null,
                (TableFunctionResolveEntireList)null,
                false,
                (TableFunctionResolveFromIndividual)null,
                null,
                null,
                null,
                null,
                "/soap11:Envelope/soap11:Body/wws:ef_branches_children_result/wws:fields/wws:item",
                null,
                efBrancheInParameters,
                namespaceName,
                null,
                null,
                new TableFunctionColumnNameMap("ef_branche_"));
        }

        {
            // Like the other search blocks, the table name is held in a local before being passed
            // to AddEntity.
            string tableName = "BranchSearch";

            TableFunctionParameterList efBrancheInParameters = new TableFunctionParameterList(1);

            // ef_branche_zoek is a string with true as the third argument, matching the pattern of
            // ef_functie_zoek.
            efBrancheInParameters.Add(
                globalState,
                executionOptions,
                "ef_branche_zoek",
                "string",
                true,
                null,
                "Search query for activity sectors."
            );

            // This is the only call that passes the literal "wws" as the namespace argument
            // instead of namespaceName. The two values are equal now, but a change to
            // namespaceName would not reach this entity.
            AddEntity(
                globalState,
                executionOptions,
                sqlExecutionStep,
                dataContainerMetadata,
                moduleName,
                dictionaryGroupName,
                tableName,
                "tablefunction",
                "{res:fenladex_efx_branches_search}",
                serviceRelativeUrl,
                "ef_branches_search",
                (TableFunctionResolveEntireMap)null,
                (TableFunctionResolveEntireList)null,
                false,
                (TableFunctionResolveFromIndividual)null,
                null,
                null,
                null,
                null,
                "/soap11:Envelope/soap11:Body/wws:ef_branches_search_result/wws:fields/wws:item",
                null,
                efBrancheInParameters,
                "wws",
                null,
                null,
                new TableFunctionColumnNameMap("ef_branche_"));
        }

        {
            // The skill family repeats the pattern with ef_vaardigheid_ for parameter names and
            // column prefix, and ef_vaardigheden_ for operations, resource keys and paths.
            TableFunctionParameterList efVaardigheidInParameters = new TableFunctionParameterList(1);

            // The id parameter for skills is ef_vaardigheid_idnr of type int64, with the same
            // false and null arguments as the other id parameters.
            efVaardigheidInParameters.Add(
                globalState,
                executionOptions,
                "ef_vaardigheid_idnr",
                "int64",
                false,
                null,
                "Identification number (idnr) of the skill.");

            // Vaardigheden reads via ef_vaardigheden_read, and the path selects items under
            // wws:ef_vaardigheden_read_result/wws:fields.
            AddEntity(
                globalState,
                executionOptions,
                sqlExecutionStep,
                dataContainerMetadata,
                moduleName,
                dictionaryGroupName,
                "Vaardigheden",
                "tablefunction",
                "{res:fenladex_efx_vaardigheden_read}",
                serviceRelativeUrl,
                "ef_vaardigheden_read",
                (TableFunctionResolveEntireMap)null,
                (TableFunctionResolveEntireList)null,
                false,
                (TableFunctionResolveFromIndividual)null,
                null,
                null,
                null,
                null,
                "/soap11:Envelope/soap11:Body/wws:ef_vaardigheden_read_result/wws:fields/wws:item",
                null,
                efVaardigheidInParameters,
                namespaceName,
                null,
                null,
                new TableFunctionColumnNameMap("ef_vaardigheid_"));
        }

        {
            TableFunctionParameterList efVaardigheidInParameters = new TableFunctionParameterList(1);

            // Second copy of the skill id definition, with the same arguments as the read block.
            efVaardigheidInParameters.Add(
                globalState,
                executionOptions,
                "ef_vaardigheid_idnr",
                "int64",
                false,
                null,
                "Identification number (idnr) of the skill.");

            // VaardigheidParents keeps everything from the read call except table name, resource
            // key, operation ef_vaardigheden_parents and its matching _result path.
            AddEntity(
                globalState,
                executionOptions,
                sqlExecutionStep,
                dataContainerMetadata,
                moduleName,
                dictionaryGroupName,
                "VaardigheidParents",
                "tablefunction",
                "{res:fenladex_efx_vaardigheden_parents}",
                serviceRelativeUrl,
                "ef_vaardigheden_parents",
                (TableFunctionResolveEntireMap)null,
                (TableFunctionResolveEntireList)null,
                false,
                (TableFunctionResolveFromIndividual)null,
                null,
                null,
                null,
                null,
                "/soap11:Envelope/soap11:Body/wws:ef_vaardigheden_parents_result/wws:fields/wws:item",
                null,
                efVaardigheidInParameters,
                namespaceName,
                null,
                null,
                new TableFunctionColumnNameMap("ef_vaardigheid_"));
        }

        {
            TableFunctionParameterList efVaardigheidInParameters = new TableFunctionParameterList(1);

            // Third copy of ef_vaardigheid_idnr. All three skill id blocks must change together.
            efVaardigheidInParameters.Add(
                globalState,
                executionOptions,
                "ef_vaardigheid_idnr",
                "int64",
                false,
                null,
                "Identification number (idnr) of the skill.");

            // VaardigheidChildren pairs operation ef_vaardigheden_children with
            // wws:ef_vaardigheden_children_result, following the operation-plus-_result rule.
            AddEntity(
                globalState,
                executionOptions,
                sqlExecutionStep,
                dataContainerMetadata,
                moduleName,
                dictionaryGroupName,
                "VaardigheidChildren",
                "tablefunction",
                "{res:fenladex_efx_vaardigheden_children}",
                serviceRelativeUrl,
                "ef_vaardigheden_children",
                (TableFunctionResolveEntireMap)null,
                (TableFunctionResolveEntireList)null,
                false,
                (TableFunctionResolveFromIndividual)null,
                null,
                null,
                null,
                null,
                "/soap11:Envelope/soap11:Body/wws:ef_vaardigheden_children_result/wws:fields/wws:item",
                null,
                efVaardigheidInParameters,
                namespaceName,
                null,
                null,
                new TableFunctionColumnNameMap("ef_vaardigheid_"));
        }

        {
            // The table name is kept in a local, as in the function and activity-sector search
            // blocks.
            string tableName = "VaardigheidSearch";

            TableFunctionParameterList efVaardigheidInParameters = new TableFunctionParameterList(1);

            // ef_vaardigheid_zoek is a string with true as the third argument, unlike the int64 id
            // parameters of the other three skill variants.
            efVaardigheidInParameters.Add(
                globalState,
                executionOptions,
                "ef_vaardigheid_zoek",
                "string",
                true,
                null,
                "Search query for skills.");

            // The search operation ef_vaardigheden_search is passed namespaceName, unlike
            // BranchSearch, and uses the ef_vaardigheid_ column prefix shared by the whole family.
            AddEntity(
                globalState,
                executionOptions,
                sqlExecutionStep,
                dataContainerMetadata,
                moduleName,
                dictionaryGroupName,
                tableName,
                "tablefunction",
                "{res:fenladex_efx_vaardigheden_search}",
                serviceRelativeUrl,
                "ef_vaardigheden_search",
                (TableFunctionResolveEntireMap)null,
                (TableFunctionResolveEntireList)null,
                false,
                (TableFunctionResolveFromIndividual)null,
                null,
                null,
                null,
                null,
                "/soap11:Envelope/soap11:Body/wws:ef_vaardigheden_search_result/wws:fields/wws:item",
                null,
                efVaardigheidInParameters,
                namespaceName,
                null,
                null,
                new TableFunctionColumnNameMap("ef_vaardigheid_"));
        }


        {
            // The education family uses ef_opleiding_ for parameters and column prefix, and
            // ef_opleidingen_ for operations, resource keys and paths.
            TableFunctionParameterList efOpleidingInParameters = new TableFunctionParameterList(1);

            // The education id, ef_opleiding_idnr, has the same int64, false, null shape as the
            // other families' ids.
            efOpleidingInParameters.Add(
                globalState,
                executionOptions,
                "ef_opleiding_idnr",
                "int64",
                false,
                null,
                "Identification number (idnr) of the education.");

            // Opleidingen maps operation ef_opleidingen_read to the path element
            // wws:ef_opleidingen_read_result.
            AddEntity(
                globalState,
                executionOptions,
                sqlExecutionStep,
                dataContainerMetadata,
                moduleName,
                dictionaryGroupName,
                "Opleidingen",
                "tablefunction",
                "{res:fenladex_efx_opleidingen_read}",
                serviceRelativeUrl,
                "ef_opleidingen_read",
                (TableFunctionResolveEntireMap)null,
                (TableFunctionResolveEntireList)null,
                false,
                (TableFunctionResolveFromIndividual)null,
                null,
                null,
                null,
                null,
                "/soap11:Envelope/soap11:Body/wws:ef_opleidingen_read_result/wws:fields/wws:item",
                null,
                efOpleidingInParameters,
                namespaceName,
                null,
                null,
                new TableFunctionColumnNameMap("ef_opleiding_"));
        }

        {
            TableFunctionParameterList efOpleidingInParameters = new TableFunctionParameterList(1);

            // Second copy of the education id definition, built fresh for this block's list.
            efOpleidingInParameters.Add(
                globalState,
                executionOptions,
                "ef_opleiding_idnr",
                "int64",
                false,
                null,
                "Identification number (idnr) of the education.");

            // OpleidingParents changes only table name, resource key, operation
            // ef_opleidingen_parents and the matching path.
            AddEntity(
                globalState,
                executionOptions,
                sqlExecutionStep,
                dataContainerMetadata,
                moduleName,
                dictionaryGroupName,
                "OpleidingParents",
                "tablefunction",
                "{res:fenladex_efx_opleidingen_parents}",
                serviceRelativeUrl,
                "ef_opleidingen_parents",
                (TableFunctionResolveEntireMap)null,
                (TableFunctionResolveEntireList)null,
                false,
                (TableFunctionResolveFromIndividual)null,
                null,
                null,
                null,
                null,
                "/soap11:Envelope/soap11:Body/wws:ef_opleidingen_parents_result/wws:fields/wws:item",
                null,
                efOpleidingInParameters,
                namespaceName,
                null,
                null,
                new TableFunctionColumnNameMap("ef_opleiding_"));
        }

        {
            TableFunctionParameterList efOpleidingInParameters = new TableFunctionParameterList(1);

            // Third copy of ef_opleiding_idnr. Edits to it must be mirrored in the read and
            // parents blocks.
            efOpleidingInParameters.Add(
                globalState,
                executionOptions,
                "ef_opleiding_idnr",
                "int64",
                false,
                null,
                "Identification number (idnr) of the education.");

            // OpleidingChildren uses operation ef_opleidingen_children and path
            // ef_opleidingen_children_result, with all other arguments as in the read call.
            AddEntity(
                globalState,
                executionOptions,
                sqlExecutionStep,
                dataContainerMetadata,
                moduleName,
                dictionaryGroupName,
                "OpleidingChildren",
                "tablefunction",
                "{res:fenladex_efx_opleidingen_children}",
                serviceRelativeUrl,
                "ef_opleidingen_children",
                (TableFunctionResolveEntireMap)null,
                (TableFunctionResolveEntireList)null,
                false,
                (TableFunctionResolveFromIndividual)null,
                null,
                null,
                null,
                null,
                "/soap11:Envelope/soap11:Body/wws:ef_opleidingen_children_result/wws:fields/wws:item",
                null,
                efOpleidingInParameters,
                namespaceName,
                null,
                null,
                new TableFunctionColumnNameMap("ef_opleiding_"));
        }

        {
            // The search table name is held in a local, as in the three earlier search blocks.
            string tableName = "OpleidingSearch";

            TableFunctionParameterList efOpleidingInParameters = new TableFunctionParameterList(1);

            // ef_opleiding_zoek is a string with true as the third argument, the same pattern as
            // every other search parameter in this method.
            efOpleidingInParameters.Add(
                globalState,
                executionOptions,
                "ef_opleiding_zoek",
                "string",
                true,
                null,
                "Search query for educations.");

            // Education search: operation ef_opleidingen_search with path
            // ef_opleidingen_search_result. It is the last table function; the remaining two
            // entities are tables.
            AddEntity(
                globalState,
                executionOptions,
                sqlExecutionStep,
                dataContainerMetadata,
                moduleName,
                dictionaryGroupName,
                tableName,
                "tablefunction",
                "{res:fenladex_efx_opleidingen_search}",
                serviceRelativeUrl,
                "ef_opleidingen_search",
                (TableFunctionResolveEntireMap)null,
                (TableFunctionResolveEntireList)null,
                false,
                (TableFunctionResolveFromIndividual)null,
                null,
                null,
                null,
                null,
                "/soap11:Envelope/soap11:Body/wws:ef_opleidingen_search_result/wws:fields/wws:item",
                null,
                efOpleidingInParameters,
                namespaceName,
                null,
                null,
                new TableFunctionColumnNameMap("ef_opleiding_"));
        }

        {
            // Landen has kind table and a null parameter list, so no input parameter is declared
            // for it. Operation ef_landen pairs with ef_landen_result, while the column prefix
            // ef_land_ is singular, the same split between parameter and operation stems as the
            // families above.
            AddEntity(
                globalState,
                executionOptions,
                sqlExecutionStep,
                dataContainerMetadata,
                moduleName,
                dictionaryGroupName,
                "Landen",
                "table",
                "{res:fenladex_efx_landen}",
                serviceRelativeUrl,
                "ef_landen",
                (TableFunctionResolveEntireMap)null,
                (TableFunctionResolveEntireList)null,
                false,
                (TableFunctionResolveFromIndividual)null,
                null,
                null,
                null,
                null,
                "/soap11:Envelope/soap11:Body/wws:ef_landen_result/wws:fields/wws:item",
                null,
                null,
                namespaceName,
                null,
                null,
                new TableFunctionColumnNameMap("ef_land_"));
        }

        {
            // The last entity leaves the ef_ naming: its operation is wm_link and its path element
            // is wm_link_result.
            string tableName = "WerkmaatschappijLink";

            // This is the only call that passes "Werkmaatschappij" as its dictionary group instead
            // of dictionaryGroupName. Its column prefix wm_werkmij_ also differs from the wm_ stem
            // of the operation, and like Landen it passes null for the parameter list.
            AddEntity(
                globalState,
                executionOptions,
                sqlExecutionStep,
                dataContainerMetadata,
                moduleName,
                "Werkmaatschappij",
                tableName,
                "table",
                "{res:fenladex_efx_wm_link}",
                serviceRelativeUrl,
                "wm_link",
                (TableFunctionResolveEntireMap)null,
                (TableFunctionResolveEntireList)null,
                false,
                (TableFunctionResolveFromIndividual)null,
                null,
                null,
                null,
                null,
                "/soap11:Envelope/soap11:Body/wws:wm_link_result/wws:fields/wws:item",
                null,
                null,
                namespaceName,
                null,
                null,
                new TableFunctionColumnNameMap("wm_werkmij_"));
        }
    }
}
