/*
 * Registers the read-only tables and table functions of the Easyflex data service in the metadata
 * container, with one AddEntity call per entity. The data-service schema lookup has to succeed
 * before the first entity is added. Each entity pairs an operation name with a row XPath under the
 * dws prefix, an optional filter list and a SoapRowMapping that MapXmlColumnName later applies to
 * its column names. GetRowsDataFromWebService posts the operation name as the SOAP action, and it
 * posts the filter values in list order. Every entity shares the catalog "DataService" and the
 * service path "dataservice/". The groups go in the order Wm, Fw, Rl, Rf and BITool, each under
 * its own schema name.
 */
using Draritix.Basics;
using Draritix.Data.Providers.Soap;
using System.Collections.Concurrent;
using System.Collections.Generic;

namespace Draritix.Data.Providers.Easyflex
{
    public partial class EasyflexProvider : SoapProvider
    {
        /// <summary>
        /// Registers every data-service table and table function under WmPrefix, FwPrefix,
        /// RlPrefix, RfPrefix and the literal "BITool" prefix. Each entity is defined by a SOAP
        /// operation name, an XPath that selects its result rows and, for table functions, an
        /// ordered list of filter parameters. Each parameter is given as name, data type, a flag, a
        /// default value and a description. The schema check runs before anything else, so if it
        /// fails the method stops before adding any entity.
        /// </summary>
        private void RegisterDataServiceEntities(GlobalState globalState, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, DataContainerMetadata encapsulation)
        {
            // Passed as the path to every AddEntity call in this method, so all entities here
            // share it.
            string path = "DataService";
            // Must stay equal to the dws prefix that every row XPath below uses to address
            // elements. Changing one without the other leaves the XPaths pointing at a prefix the
            // entity was not registered with.
            string spacePrefix = "dws";

            // Discover XML structure of the web service.
            if (this.GetDataServiceXmlSchema(globalState, executionOptions, sqlExecutionStep) == null)
            {
                // Thrown before the first AddEntity call, so a failed schema lookup leaves none of
                // this method's entities registered. The code itgenefx013 identifies this case.
                throw new DraritixSystemException(globalState, executionOptions, "itgenefx013", "Could not determine XML schema for data service web service.");
            }

            // Register tables / table functions without any structures.

            string tableSuffix = "dataservice/";
            // Read once and reused by every employer-level entity up to the flex worker group. The
            // later groups switch to their own prefixes.
            string wmPrefix = WmPrefix;

            // A plain table rather than a table function, so it gets no parameter list. Its row
            // XPath stops at dws:fields instead of going down to dws:item, so the fields element
            // itself is the row source. In every call in this method, the result element is the
            // operation name plus _result: ds_wm_administratie gives
            // dws:ds_wm_administratie_result. If an operation name changes, its XPath has to
            // change with it.
            AddEntity(
              globalState, executionOptions, sqlExecutionStep, encapsulation,
              path, wmPrefix, TableNameWmAdministratie, "table", "{res:fenladex_efx_administraties}", tableSuffix, "ds_wm_administratie",
              null, null,
              false, null, null, null, null, null, // Reading
              "/soap11:Envelope/soap11:Body/dws:ds_wm_administratie_result/dws:fields",
              null,
              null,
              spacePrefix,
              null,
              null, new SoapRowMapping("wm_administratie_", null));

            // Two filters, flex worker number (string) and year (int32). Neither has a default.
            TableFunctionParameterList wrcaoprijzenParameters = new TableFunctionParameterList(2);

            // This entry heads the list. GetRowsDataFromWebService walks the table's parameters in
            // list order and copies each one whose value in the call is non-null, so a given flex
            // worker number is the first value it posts.
            wrcaoprijzenParameters.Add(globalState, executionOptions, "fwregistratienummer", StringParameterDataType, false, null, "Identification number (idnr) of the flex worker.");
            // The year is declared int32. When posted, the value goes out with the DotnetDataType
            // of the parameter that GetRowsDataFromWebService finds in the call under the name
            // "jaar", not with this declared text.
            wrcaoprijzenParameters.Add(globalState, executionOptions, "jaar", "int32", false, null, DescriptionWmJaar);

            // "Aftrekposten" is also registered under fwPrefix further down, and only the prefix
            // keeps the two apart. The same holds for Templates, Loonschemas, Verzekeringen,
            // Middelen, Factuurgegevens, Tariefschemas and Declaratieregels, which each appear
            // under more than one prefix.
            AddEntity(
              globalState, executionOptions, sqlExecutionStep, encapsulation,
              path, wmPrefix, "Aftrekposten", "tablefunction", "{res:fenladex_efx_aftrekposten}", tableSuffix, "ds_wm_aftrekposten",
              null, null,
              false, null, null, null, null, null, // Reading
              "/soap11:Envelope/soap11:Body/dws:ds_wm_aftrekposten_result/dws:fields/dws:item",
              null,
              wrcaoprijzenParameters,
              spacePrefix,
              null,
              null, new SoapRowMapping("wm_aftrekpost_", null));

            // status is int32 and datumtijdgewijzigd is datetime. Neither has a default.
            TableFunctionParameterList wmbusinessunitsParameters = new TableFunctionParameterList(3);

            // StringParameterDataType holds "string", the same text some filters below pass as a
            // literal, so both spellings declare the same type.
            wmbusinessunitsParameters.Add(globalState, executionOptions, "bunr", StringParameterDataType, false, null, DescriptionWmBunr);
            // In this list status comes before datumtijdgewijzigd. Posting follows list order, so
            // when both are given the operation receives status first.
            wmbusinessunitsParameters.Add(globalState, executionOptions, "status", "int32", false, null, DescriptionWmStatus);
            // DescriptionWmDatumtijdgewijzigd describes the change-timestamp filter in many lists
            // of this method, so rewording that member changes all of them at once.
            wmbusinessunitsParameters.Add(globalState, executionOptions, "datumtijdgewijzigd", "datetime", false, null, DescriptionWmDatumtijdgewijzigd);

            // Rows are the dws:item elements below dws:fields. MapXmlColumnName removes a leading
            // wm_bu_ with an ordinal, case-sensitive match. The replacement prefix is null and a
            // null string concatenates as empty, so a column such as wm_bu_naam becomes naam,
            // while WM_BU_NAAM keeps its name.
            AddEntity(
              globalState, executionOptions, sqlExecutionStep, encapsulation,
              path, wmPrefix, TableNameWmBusinessunits, "tablefunction", "{res:fenladex_efx_businessunits}", tableSuffix, "ds_wm_businessunits",
              null, null,
              false, null, null, null, null, null, // Reading
              "/soap11:Envelope/soap11:Body/dws:ds_wm_businessunits_result/dws:fields/dws:item",
              null,
              wmbusinessunitsParameters,
              spacePrefix,
              null,
              null, new SoapRowMapping("wm_bu_", null));

            // Sized for the single caonummer filter added next.
            TableFunctionParameterList caonrParameters = new TableFunctionParameterList(1);

            // This is the only filter. When the call gives no value for it,
            // GetRowsDataFromWebService copies nothing and posts ds_wm_caolijst with an empty
            // parameter list.
            caonrParameters.Add(globalState, executionOptions, "caonummer", StringParameterDataType, false, null, DescriptionWmCaonummer);

            // This rule strips ds_wm_caolijst_, which is the operation name plus an underscore,
            // not a wm_ prefix like its neighbours use. A column that does not begin with exactly
            // that text keeps its full name, because MapXmlColumnName only replaces a prefix that
            // is present.
            AddEntity(
              globalState, executionOptions, sqlExecutionStep, encapsulation,
              path, wmPrefix, TableNameWmCaolijst, "tablefunction", "{res:fenladex_efx_caolijst}", tableSuffix, "ds_wm_caolijst",
              null, null,
              false, null, null, null, null, null, // Reading
              "/soap11:Envelope/soap11:Body/dws:ds_wm_caolijst_result/dws:fields/dws:item",
              null,
              caonrParameters,
              spacePrefix,
              null,
              null, new SoapRowMapping("ds_wm_caolijst_", null));

            // The same three filter kinds as the business units list, but in a different order,
            // with datumtijdgewijzigd second and status last.
            TableFunctionParameterList wmlocatiesParameters = new TableFunctionParameterList(3);

            // The location number is a string filter at the head of the list, so when given it is
            // the first value posted.
            wmlocatiesParameters.Add(globalState, executionOptions, "locatienummer", StringParameterDataType, false, null, DescriptionWmLocationNumber);
            // Here the timestamp comes second. In the business units list it comes after status,
            // so the two operations receive the same kinds of filter in a different order.
            wmlocatiesParameters.Add(globalState, executionOptions, "datumtijdgewijzigd", "datetime", false, null, DescriptionWmDatumtijdgewijzigd);
            // status is described by DescriptionWmLocationStatus, not by the DescriptionWmStatus
            // of the business units list, so the two int32 status filters can be described apart.
            wmlocatiesParameters.Add(globalState, executionOptions, "status", "int32", false, null, DescriptionWmLocationStatus);

            // Columns lose wm_locatie_, so a column wm_locatie_code would map to code. The result
            // element must match the answer exactly. The namespace manager that
            // GetRowsDataFromWebService builds binds dws to urn:EfDataService, and this XPath is
            // resolved against that binding.
            AddEntity(
              globalState, executionOptions, sqlExecutionStep, encapsulation,
              path, wmPrefix, TableNameWmLocaties, "tablefunction", "{res:fenladex_efx_locaties}", tableSuffix, "ds_wm_locaties",
              null, null,
              false, null, null, null, null, null, // Reading
              "/soap11:Envelope/soap11:Body/dws:ds_wm_locaties_result/dws:fields/dws:item",
              null,
              wmlocatiesParameters,
              spacePrefix,
              null,
              null, new SoapRowMapping("wm_locatie_", null));

            // vanaf and totenmet are declared with StringParameterDataType, not datetime, while
            // datumtijdgewijzigd is datetime. Most lists below repeat this split.
            TableFunctionParameterList wmlooncomponentenParameters = new TableFunctionParameterList(6);

            // lcnr is a string filter described by DescriptionWmLooncomponentnummer. It leads the
            // six entries of this list.
            wmlooncomponentenParameters.Add(globalState, executionOptions, "lcnr", StringParameterDataType, false, null, DescriptionWmLooncomponentnummer);
            // lctype and operationeel sit between the identifier and the date filters, and posting
            // keeps that sequence.
            wmlooncomponentenParameters.Add(globalState, executionOptions, "lctype", "int32", false, null, DescriptionWmLctype);
            // operationeel is a boolean with no default value. A call that leaves it null does not
            // post it at all, because only non-null values are copied into the request.
            wmlooncomponentenParameters.Add(globalState, executionOptions, "operationeel", "boolean", false, null, DescriptionWmOperationeel);
            wmlooncomponentenParameters.Add(globalState, executionOptions, "datumtijdgewijzigd", "datetime", false, null, DescriptionWmDatumtijdgewijzigd);
            // vanaf and totenmet form a pair at the end of the list. Both are declared through
            // StringParameterDataType, so the declared type of a range bound is "string".
            wmlooncomponentenParameters.Add(globalState, executionOptions, "vanaf", StringParameterDataType, false, null, DescriptionWmVanaf);
            wmlooncomponentenParameters.Add(globalState, executionOptions, "totenmet", StringParameterDataType, false, null, DescriptionWmTotenmet);

            // This list has six filters, the most of the lists registered so far. The row rule
            // strips wm_lc_, an abbreviation rather than the operation name, so a column
            // wm_lc_omschrijving would become omschrijving.
            AddEntity(
              globalState, executionOptions, sqlExecutionStep, encapsulation,
              path, wmPrefix, TableNameWmLooncomponenten, "tablefunction", "{res:fenladex_efx_looncomponenten}", tableSuffix, "ds_wm_looncomponenten",
              null, null,
              false, null, null, null, null, null, // Reading
              "/soap11:Envelope/soap11:Body/dws:ds_wm_looncomponenten_result/dws:fields/dws:item",
              null,
              wmlooncomponentenParameters,
              spacePrefix,
              null,
              null, new SoapRowMapping("wm_lc_", null));

            // Two entries, the status and the timestamp. This list has no identifier filter.
            TableFunctionParameterList loonjarenParameters = new TableFunctionParameterList(2);

            // status takes DescriptionWmLoonjaarStatus, a description member of its own.
            loonjarenParameters.Add(globalState, executionOptions, "status", "int32", false, null, DescriptionWmLoonjaarStatus);
            // When both filters are given, the timestamp is posted after status.
            loonjarenParameters.Add(globalState, executionOptions, "datumtijdgewijzigd", "datetime", false, null, DescriptionWmDatumtijdgewijzigd);

            // Registers the pay-year operation under the Wm schema, with the catalog
            // "DataService". Columns lose wm_loonjaar_, and the result element is
            // dws:ds_wm_loonjaren_result.
            AddEntity(
              globalState, executionOptions, sqlExecutionStep, encapsulation,
              path, wmPrefix, TableNameWmLoonjaren, "tablefunction", "{res:fenladex_efx_loonjaren}", tableSuffix, "ds_wm_loonjaren",
              null, null,
              false, null, null, null, null, null, // Reading
              "/soap11:Envelope/soap11:Body/dws:ds_wm_loonjaren_result/dws:fields/dws:item",
              null,
              loonjarenParameters,
              spacePrefix,
              null,
              null, new SoapRowMapping("wm_loonjaar_", null));

            // geblokkeerd is a boolean with no default, so it has no preset value.
            TableFunctionParameterList wmmedewerkersParameters = new TableFunctionParameterList(3);

            // The inline description here is also the text of the employee filters in the
            // autorisaties, document data and single-document lists.
            wmmedewerkersParameters.Add(globalState, executionOptions, "medewerkernummer", StringParameterDataType, false, null, "Identification number (idnr) of the employee.");
            wmmedewerkersParameters.Add(globalState, executionOptions, "datumtijdgewijzigd", "datetime", false, null, DescriptionWmDatumtijdgewijzigd);
            wmmedewerkersParameters.Add(globalState, executionOptions, "geblokkeerd", "boolean", false, null, DescriptionWmGeblokkeerd);

            // The rule strips wm_medewerkers_, with the plural s. An element named wm_medewerker_x
            // would keep its full name, because MapXmlColumnName requires the whole prefix to
            // match from the first character.
            AddEntity(
              globalState, executionOptions, sqlExecutionStep, encapsulation,
              path, wmPrefix, TableNameWmMedewerkers, "tablefunction", "{res:fenladex_efx_medewerkers}", tableSuffix, "ds_wm_medewerkers",
              null, null,
              false, null, null, null, null, null, // Reading
              "/soap11:Envelope/soap11:Body/dws:ds_wm_medewerkers_result/dws:fields/dws:item",
              null,
              wmmedewerkersParameters,
              spacePrefix,
              null,
              null, new SoapRowMapping("wm_medewerkers_", null));

            // Two entries, the rayon number and the change timestamp.
            TableFunctionParameterList wmrayonsParameters = new TableFunctionParameterList(2);

            wmrayonsParameters.Add(globalState, executionOptions, "rayonnummer", StringParameterDataType, false, null, DescriptionWmRayonNummer);
            wmrayonsParameters.Add(globalState, executionOptions, "datumtijdgewijzigd", "datetime", false, null, DescriptionWmDatumtijdgewijzigd);

            // Columns lose wm_rayon_. A column without that exact leading text keeps its name, and
            // an empty column name is returned as it is before any rule is tried.
            AddEntity(
              globalState, executionOptions, sqlExecutionStep, encapsulation,
              path, wmPrefix, TableNameWmRayons, "tablefunction", "{res:fenladex_efx_rayons}", tableSuffix, "ds_wm_rayons",
              null, null,
              false, null, null, null, null, null, // Reading
              "/soap11:Envelope/soap11:Body/dws:ds_wm_rayons_result/dws:fields/dws:item",
              null,
              wmrayonsParameters,
              spacePrefix,
              null,
              null, new SoapRowMapping("wm_rayon_", null));

            // peildatum and datumtijdgewijzigd are both datetime, and this list has no identifier
            // filter.
            TableFunctionParameterList wmsectorrisicogroepenParameters = new TableFunctionParameterList(2);

            // peildatum is datetime. Like every filter in this list it has no default value, and
            // it is left out of the request when its value is null.
            wmsectorrisicogroepenParameters.Add(globalState, executionOptions, "peildatum", "datetime", false, null, DescriptionWmPeildatum);
            wmsectorrisicogroepenParameters.Add(globalState, executionOptions, "datumtijdgewijzigd", "datetime", false, null, DescriptionWmDatumtijdgewijzigd);

            // The rule strips wm_sectorrisicogroep_ in the singular, while the operation and its
            // result element use the plural sectorrisicogroepen.
            AddEntity(
              globalState, executionOptions, sqlExecutionStep, encapsulation,
              path, wmPrefix, TableNameWmSectorrisicogroepen, "tablefunction", "{res:fenladex_efx_sectorrisicogroepen}", tableSuffix, "ds_wm_sectorrisicogroepen",
              null, null,
              false, null, null, null, null, null, // Reading
              "/soap11:Envelope/soap11:Body/dws:ds_wm_sectorrisicogroepen_result/dws:fields/dws:item",
              null,
              wmsectorrisicogroepenParameters,
              spacePrefix,
              null,
              null, new SoapRowMapping("wm_sectorrisicogroep_", null));
            
            // Unlike the lists above, datumtijdgewijzigd comes first here, followed by broncode as
            // int32.
            TableFunctionParameterList wmselectietabellenParameters = new TableFunctionParameterList(2);

            wmselectietabellenParameters.Add(globalState, executionOptions, "datumtijdgewijzigd", "datetime", false, null, DescriptionWmDatumtijdgewijzigd);
            // broncode is int32 and closes the list, so when given it is the last value posted.
            wmselectietabellenParameters.Add(globalState, executionOptions, "broncode", "int32", false, null, DescriptionWmBroncode);

            // The operation ds_wm_selectietabellen also names the result element
            // dws:ds_wm_selectietabellen_result. Columns lose wm_selectietabel_.
            AddEntity(
              globalState, executionOptions, sqlExecutionStep, encapsulation,
              path, wmPrefix, TableNameWmSelectietabellen, "tablefunction", "{res:fenladex_efx_selectietabellen}", tableSuffix, "ds_wm_selectietabellen",
              null, null,
              false, null, null, null, null, null, // Reading
              "/soap11:Envelope/soap11:Body/dws:ds_wm_selectietabellen_result/dws:fields/dws:item",
              null,
              wmselectietabellenParameters,
              spacePrefix,
              null,
              null, new SoapRowMapping("wm_selectietabel_", null));

            // Two entries, specnummer and the change timestamp.
            TableFunctionParameterList wmspecialismenParameters = new TableFunctionParameterList(2);

            wmspecialismenParameters.Add(globalState, executionOptions, "specnummer", StringParameterDataType, false, null, DescriptionWmSpecnummer);
            wmspecialismenParameters.Add(globalState, executionOptions, "datumtijdgewijzigd", "datetime", false, null, DescriptionWmDatumtijdgewijzigd);

            // The rule removes only wm_spec_, which is eight characters and shorter than the table
            // name, so every column that begins with those eight characters is shortened.
            AddEntity(
              globalState, executionOptions, sqlExecutionStep, encapsulation,
              path, wmPrefix, TableNameWmSpecialismen, "tablefunction", "{res:fenladex_efx_specialismen}", tableSuffix, "ds_wm_specialismen",
              null, null,
              false, null, null, null, null, null, // Reading
              "/soap11:Envelope/soap11:Body/dws:ds_wm_specialismen_result/dws:fields/dws:item",
              null,
              wmspecialismenParameters,
              spacePrefix,
              null,
              null, new SoapRowMapping("wm_spec_", null));

            // verzekeringstatus is int32 and has no default.
            TableFunctionParameterList wmverzekeringenParameters = new TableFunctionParameterList(2);

            // verzekeringstatus leads the list. There is no insurance-number filter.
            wmverzekeringenParameters.Add(globalState, executionOptions, "verzekeringstatus", "int32", false, null, DescriptionWmVerzekeringstatus);
            wmverzekeringenParameters.Add(globalState, executionOptions, "datumtijdgewijzigd", "datetime", false, null, DescriptionWmDatumtijdgewijzigd);

            // The table name is the literal "Verzekeringen" rather than a TableName member, and
            // the operation is ds_wm_verzekering in the singular. The result element and the rule
            // follow the operation name.
            AddEntity(
              globalState, executionOptions, sqlExecutionStep, encapsulation,
              path, wmPrefix, "Verzekeringen", "tablefunction", "{res:fenladex_efx_verzekeringen}", tableSuffix, "ds_wm_verzekering",
              null, null,
              false, null, null, null, null, null, // Reading
              "/soap11:Envelope/soap11:Body/dws:ds_wm_verzekering_result/dws:fields/dws:item",
              null,
              wmverzekeringenParameters,
              spacePrefix,
              null,
              null, new SoapRowMapping("wm_verzekering_", null));

            // medewerker and autorisatie are flagged true. middelnr and docmapnr after them are
            // not.
            TableFunctionParameterList wmmedewerkerautorisatiesParameters = new TableFunctionParameterList(4);

            // medewerker is typed through StringParameterDataType and autorisatie through the
            // literal "string". Both hold the same text, so the two filters are declared alike.
            wmmedewerkerautorisatiesParameters.Add(globalState, executionOptions, "medewerker", StringParameterDataType, true, null, "Identification number (idnr) of the employee.");
            wmmedewerkerautorisatiesParameters.Add(globalState, executionOptions, "autorisatie", "string", true, null, DescriptionWmAutorisatie);
            // middelnr and docmapnr are optional strings and are posted only when the call gives
            // them a non-null value.
            wmmedewerkerautorisatiesParameters.Add(globalState, executionOptions, "middelnr", StringParameterDataType, false, null, DescriptionWmMiddelnr);
            wmmedewerkerautorisatiesParameters.Add(globalState, executionOptions, "docmapnr", StringParameterDataType, false, null, DescriptionWmDocmapnr);

            // The result element and the rule prefix wm_medewerker_authorized_ follow the
            // operation name ds_wm_medewerker_authorized, not the table name.
            AddEntity(
              globalState, executionOptions, sqlExecutionStep, encapsulation,
              path, wmPrefix, TableNameWmMedewerkerAutorisaties, "tablefunction", "{res:fenladex_efx_medewerker_autorisaties}", tableSuffix, "ds_wm_medewerker_authorized",
              null, null,
              false, null, null, null, null, null, // Reading
              "/soap11:Envelope/soap11:Body/dws:ds_wm_medewerker_authorized_result/dws:fields/dws:item",
              null,
              wmmedewerkerautorisatiesParameters,
              spacePrefix,
              null,
              null, new SoapRowMapping("wm_medewerker_authorized_", null));
            
            // nummer uses StringParameterDataType and code uses the literal "string" type. Both
            // appear throughout the method.
            TableFunctionParameterList wmbicParameters = new TableFunctionParameterList(3);

            wmbicParameters.Add(globalState, executionOptions, "nummer", StringParameterDataType, false, null, DescriptionWmBic);
            wmbicParameters.Add(globalState, executionOptions, "code", "string", false, null, DescriptionWmBicCode);
            // The timestamp is the last of three, so it is posted after nummer and code when all
            // three are given.
            wmbicParameters.Add(globalState, executionOptions, "datumtijdgewijzigd", "datetime", false, null, DescriptionWmDatumtijdgewijzigd);

            // Columns lose wm_bic_, so a column wm_bic_code would become code.
            AddEntity(
              globalState, executionOptions, sqlExecutionStep, encapsulation,
              path, wmPrefix, TableNameWmBic, "tablefunction", "{res:fenladex_efx_bic}", tableSuffix, "ds_wm_bic",
              null, null,
              false, null, null, null, null, null, // Reading
              "/soap11:Envelope/soap11:Body/dws:ds_wm_bic_result/dws:fields/dws:item",
              null,
              wmbicParameters,
              spacePrefix,
              null,
              null, new SoapRowMapping("wm_bic_", null));

            // bron is a string filter and has no default.
            TableFunctionParameterList wmdocumentfoldersParameters = new TableFunctionParameterList(2);

            wmdocumentfoldersParameters.Add(globalState, executionOptions, "bron", StringParameterDataType, false, null, DescriptionWmBron);
            wmdocumentfoldersParameters.Add(globalState, executionOptions, "datumtijdgewijzigd", "datetime", false, null, DescriptionWmDatumtijdgewijzigd);

            // The rule strips wm_document_folder_ in the singular, while the operation is
            // ds_wm_document_folders.
            AddEntity(
              globalState, executionOptions, sqlExecutionStep, encapsulation,
              path, wmPrefix, TableNameWmDocumentFolders, "tablefunction", "{res:fenladex_efx_document_folders}", tableSuffix, "ds_wm_document_folders",
              null, null,
              false, null, null, null, null, null, // Reading
              "/soap11:Envelope/soap11:Body/dws:ds_wm_document_folders_result/dws:fields/dws:item",
              null,
              wmdocumentfoldersParameters,
              spacePrefix,
              null,
              null, new SoapRowMapping("wm_document_folder_", null));

            // The document types and document ovk plb lists are built separately with identical
            // entries, datumtijdgewijzigd and actief as int32.
            TableFunctionParameterList wmdocumenttypesParameters = new TableFunctionParameterList(2);

            // In this list the timestamp comes first, before actief.
            wmdocumenttypesParameters.Add(globalState, executionOptions, "datumtijdgewijzigd", "datetime", false, null, DescriptionWmDatumtijdgewijzigd);
            // actief is int32, not boolean, and has no default value.
            wmdocumenttypesParameters.Add(globalState, executionOptions, "actief", "int32", false, null, DescriptionWmActief);

            // Columns lose wm_document_type_, and rows come from the items of
            // dws:ds_wm_document_types_result.
            AddEntity(
              globalState, executionOptions, sqlExecutionStep, encapsulation,
              path, wmPrefix, TableNameWmDocumentTypes, "tablefunction", "{res:fenladex_efx_document_types}", tableSuffix, "ds_wm_document_types",
              null, null,
              false, null, null, null, null, null, // Reading
              "/soap11:Envelope/soap11:Body/dws:ds_wm_document_types_result/dws:fields/dws:item",
              null,
              wmdocumenttypesParameters,
              spacePrefix,
              null,
              null, new SoapRowMapping("wm_document_type_", null));

            // Built anew rather than shared with the document types list, so a filter added to one
            // of the two reaches only that entity.
            TableFunctionParameterList wmdocumentovkplbParameters = new TableFunctionParameterList(2);

            wmdocumentovkplbParameters.Add(globalState, executionOptions, "datumtijdgewijzigd", "datetime", false, null, DescriptionWmDatumtijdgewijzigd);
            wmdocumentovkplbParameters.Add(globalState, executionOptions, "actief", "int32", false, null, DescriptionWmActief);

            // Reads ds_wm_document_ovk_plb and strips wm_document_ovk_plb_ from its columns.
            AddEntity(
              globalState, executionOptions, sqlExecutionStep, encapsulation,
              path, wmPrefix, TableNameWmDocumentOvkPlb, "tablefunction", "{res:fenladex_efx_document_ovk_plb}", tableSuffix, "ds_wm_document_ovk_plb",
              null, null,
              false, null, null, null, null, null, // Reading
              "/soap11:Envelope/soap11:Body/dws:ds_wm_document_ovk_plb_result/dws:fields/dws:item",
              null,
              wmdocumentovkplbParameters,
              spacePrefix,
              null,
              null, new SoapRowMapping("wm_document_ovk_plb_", null));

            // Templates and TemplatesVast (372) take the same five parameters, in the same order,
            // but from separately built lists. A change to one list does not reach the other.
            TableFunctionParameterList wmtemplatesParameters = new TableFunctionParameterList(5);

            // type is int32 and flagged true. The other four template filters are not flagged.
            wmtemplatesParameters.Add(globalState, executionOptions, "type", "int32", true, null, "Identification number (idnr) of the template type.");
            // datumgeldigheid is datetime, optional and second of the five template filters.
            wmtemplatesParameters.Add(globalState, executionOptions, "datumgeldigheid", "datetime", false, null, DescriptionWmDatumgeldigheid);
            // rlregistratienummer is a string with the inline customer description.
            wmtemplatesParameters.Add(globalState, executionOptions, "rlregistratienummer", StringParameterDataType, false, null, "Identification number (idnr) of the customer.");
            // cpregistratienummer uses DescriptionWmContactpersoonBijRelatie, the same description
            // that contactpersoonsnummer has in the contact persons list.
            wmtemplatesParameters.Add(globalState, executionOptions, "cpregistratienummer", StringParameterDataType, false, null, DescriptionWmContactpersoonBijRelatie);
            // briefvorm is int32 and closes the list.
            wmtemplatesParameters.Add(globalState, executionOptions, "briefvorm", "int32", false, null, DescriptionWmBriefvorm);

            // The table name is the literal "Templates". Columns lose wm_templates_. The name is
            // told apart from the fw "Templates" entity by the schema alone, because both use the
            // catalog "DataService".
            AddEntity(
              globalState, executionOptions, sqlExecutionStep, encapsulation,
              path, wmPrefix, "Templates", "tablefunction", "{res:fenladex_efx_templates}", tableSuffix, "ds_wm_templates",
              null, null,
              false, null, null, null, null, null, // Reading
              "/soap11:Envelope/soap11:Body/dws:ds_wm_templates_result/dws:fields/dws:item",
              null,
              wmtemplatesParameters,
              spacePrefix,
              null,
              null, new SoapRowMapping("wm_templates_", null));

            // The second plain table. Like Administratie it takes no parameter list, but its rows
            // are the item elements below dws:fields.
            AddEntity(
              globalState, executionOptions, sqlExecutionStep, encapsulation,
              path, wmPrefix, TableNameWmTemplateTypes, "table", "{res:fenladex_efx_template_types}", tableSuffix, "ds_wm_template_types",
              null, null,
              false, null, null, null, null, null, // Reading
              "/soap11:Envelope/soap11:Body/dws:ds_wm_template_types_result/dws:fields/dws:item",
              null,
              null,
              spacePrefix,
              null,
              null, new SoapRowMapping("wm_template_types_", null));

            // Capacity five, one slot per filter below, mirroring the Templates list entry for
            // entry.
            TableFunctionParameterList wmtemplatesvastParameters = new TableFunctionParameterList(5);

            // type is flagged true here, as it is in the Templates list.
            wmtemplatesvastParameters.Add(globalState, executionOptions, "type", "int32", true, null, "Identification number (idnr) of the template type.");
            wmtemplatesvastParameters.Add(globalState, executionOptions, "datumgeldigheid", "datetime", false, null, DescriptionWmDatumgeldigheid);
            wmtemplatesvastParameters.Add(globalState, executionOptions, "rlregistratienummer", StringParameterDataType, false, null, "Identification number (idnr) of the customer.");
            wmtemplatesvastParameters.Add(globalState, executionOptions, "cpregistratienummer", StringParameterDataType, false, null, DescriptionWmContactpersoonBijRelatie);
            // briefvorm again closes the list as int32.
            wmtemplatesvastParameters.Add(globalState, executionOptions, "briefvorm", "int32", false, null, DescriptionWmBriefvorm);

            // The rule prefix is wm_template_vast_ and is not taken from the operation
            // ds_wm_templates_vast. Only columns that begin with that exact text are shortened.
            AddEntity(
              globalState, executionOptions, sqlExecutionStep, encapsulation,
              path, wmPrefix, TableNameWmTemplatesVast, "tablefunction", "{res:fenladex_efx_templates_vast}", tableSuffix, "ds_wm_templates_vast",
              null, null,
              false, null, null, null, null, null, // Reading
              "/soap11:Envelope/soap11:Body/dws:ds_wm_templates_vast_result/dws:fields/dws:item",
              null,
              wmtemplatesvastParameters,
              spacePrefix,
              null,
              null, new SoapRowMapping("wm_template_vast_", null));

            // An empty list, not null. Unlike the two "table" entries, this entity stays a table
            // function, one with no filters.
            TableFunctionParameterList wmvastedocumentenParameters = new TableFunctionParameterList(0);

            // The list is empty, so GetRowsDataFromWebService finds no parameter to copy and posts
            // ds_wm_vaste_documenten with no filter values. A plain table's null list has the same
            // effect through its empty-sequence fallback. Columns lose wm_vast_.
            AddEntity(
              globalState, executionOptions, sqlExecutionStep, encapsulation,
              path, wmPrefix, TableNameWmVasteDocumenten, "tablefunction", "{res:fenladex_efx_vaste_documenten}", tableSuffix, "ds_wm_vaste_documenten",
              null, null,
              false, null, null, null, null, null, // Reading
              "/soap11:Envelope/soap11:Body/dws:ds_wm_vaste_documenten_result/dws:fields/dws:item",
              null,
              wmvastedocumentenParameters,
              spacePrefix,
              null,
              null, new SoapRowMapping("wm_vast_", null));

            // Loonschemas and Tariefschemas (422) each take datumtijdgewijzigd as their only
            // filter.
            TableFunctionParameterList wmloonschemasParameters = new TableFunctionParameterList(1);

            // The only entry, so capacity one fits.
            wmloonschemasParameters.Add(globalState, executionOptions, "datumtijdgewijzigd", "datetime", false, null, DescriptionWmDatumtijdgewijzigd);

            // The table name is the literal "Loonschemas". The fw and rl groups each register
            // another "Loonschemas" with their own operations, three in all, told apart by schema.
            AddEntity(
              globalState, executionOptions, sqlExecutionStep, encapsulation,
              path, wmPrefix, "Loonschemas", "tablefunction", "{res:fenladex_efx_loonschemas}", tableSuffix, "ds_wm_loonschemas",
              null, null,
              false, null, null, null, null, null, // Reading
              "/soap11:Envelope/soap11:Body/dws:ds_wm_loonschemas_result/dws:fields/dws:item",
              null,
              wmloonschemasParameters,
              spacePrefix,
              null,
              null, new SoapRowMapping("wm_loonschemas_", null));

            // A separate one-entry list, built like the Loonschemas one, so the two can change
            // independently.
            TableFunctionParameterList wmtariefschemasParameters = new TableFunctionParameterList(1);

            wmtariefschemasParameters.Add(globalState, executionOptions, "datumtijdgewijzigd", "datetime", false, null, DescriptionWmDatumtijdgewijzigd);

            // Columns lose wm_tariefschemas_ in the plural, which matches the operation name.
            AddEntity(
              globalState, executionOptions, sqlExecutionStep, encapsulation,
              path, wmPrefix, TableNameWmTariefschemas, "tablefunction", "{res:fenladex_efx_tariefschemas}", tableSuffix, "ds_wm_tariefschemas",
              null, null,
              false, null, null, null, null, null, // Reading
              "/soap11:Envelope/soap11:Body/dws:ds_wm_tariefschemas_result/dws:fields/dws:item",
              null,
              wmtariefschemasParameters,
              spacePrefix,
              null,
              null, new SoapRowMapping("wm_tariefschemas_", null));

            // tariefschemacode is flagged true. datumtijdgewijzigd is optional with no default.
            TableFunctionParameterList wmtariefschemaartiestParameters = new TableFunctionParameterList(2);

            // tariefschemacode is declared with the literal "string", the same text as
            // StringParameterDataType.
            wmtariefschemaartiestParameters.Add(globalState, executionOptions, "tariefschemacode", "string", true, null, DescriptionWmTariefschemacode);
            wmtariefschemaartiestParameters.Add(globalState, executionOptions, "datumtijdgewijzigd", "datetime", false, null, DescriptionWmDatumtijdgewijzigd);

            // The operation is ds_wm_tariefschema_artiest, while the rule strips the abbreviated
            // wm_tschemaartiest_, so the rule does not follow the operation name.
            AddEntity(
              globalState, executionOptions, sqlExecutionStep, encapsulation,
              path, wmPrefix, TableNameWmTariefschemasArtiest, "tablefunction", "{res:fenladex_efx_tariefschemas_artiest}", tableSuffix, "ds_wm_tariefschema_artiest",
              null, null,
              false, null, null, null, null, null, // Reading
              "/soap11:Envelope/soap11:Body/dws:ds_wm_tariefschema_artiest_result/dws:fields/dws:item",
              null,
              wmtariefschemaartiestParameters,
              spacePrefix,
              null,
              null, new SoapRowMapping("wm_tschemaartiest_", null));

            // bronnummer is flagged true. mwgewijzigd is the only filter in this list with a
            // default value, true.
            TableFunctionParameterList wmnotificatiesParameters = new TableFunctionParameterList(9);

            // bronnummer heads the list and is its only flagged entry.
            wmnotificatiesParameters.Add(globalState, executionOptions, "bronnummer", StringParameterDataType, true, null, DescriptionWmBronnummer);
            // referentienummer and notitienummer are optional string filters after the source
            // number.
            wmnotificatiesParameters.Add(globalState, executionOptions, "referentienummer", StringParameterDataType, false, null, DescriptionWmReferentienummer);
            wmnotificatiesParameters.Add(globalState, executionOptions, "notitienummer", StringParameterDataType, false, null, DescriptionWmNotitienummer);
            // handmatig is a boolean with no default, unlike mwgewijzigd at the end of the list.
            wmnotificatiesParameters.Add(globalState, executionOptions, "handmatig", "boolean", false, null, DescriptionWmHandmatig);
            // onderwerp is declared with the literal "string".
            wmnotificatiesParameters.Add(globalState, executionOptions, "onderwerp", "string", false, null, DescriptionWmOnderwerp);
            wmnotificatiesParameters.Add(globalState, executionOptions, "datumtijdgewijzigd", "datetime", false, null, DescriptionWmDatumtijdgewijzigd);
            wmnotificatiesParameters.Add(globalState, executionOptions, "vanaf", StringParameterDataType, false, null, DescriptionWmVanaf);
            wmnotificatiesParameters.Add(globalState, executionOptions, "totenmet", StringParameterDataType, false, null, DescriptionWmTotenmet);
            // Defaults to true, so a call that leaves it out still sends a value for it.
            wmnotificatiesParameters.Add(globalState, executionOptions, "mwgewijzigd", "boolean", false, true, DescriptionWmMwgewijzigd);

            // Columns lose wm_notificatie_ in the singular, while the operation is
            // ds_wm_notificaties.
            AddEntity(
              globalState, executionOptions, sqlExecutionStep, encapsulation,
              path, wmPrefix, TableNameWmNotificaties, "tablefunction", "{res:fenladex_efx_notificaties}", tableSuffix, "ds_wm_notificaties",
              null, null,
              false, null, null, null, null, null, // Reading
              "/soap11:Envelope/soap11:Body/dws:ds_wm_notificaties_result/dws:fields/dws:item",
              null,
              wmnotificatiesParameters,
              spacePrefix,
              null,
              null, new SoapRowMapping("wm_notificatie_", null));

            // Takes the notification filters without handmatig, onderwerp and mwgewijzigd.
            TableFunctionParameterList wmnotificatieberichtgevingParameters = new TableFunctionParameterList(9);

            // The same first entry as the notifications list, flagged true and described by
            // DescriptionWmBronnummer.
            wmnotificatieberichtgevingParameters.Add(globalState, executionOptions, "bronnummer", StringParameterDataType, true, null, DescriptionWmBronnummer);
            wmnotificatieberichtgevingParameters.Add(globalState, executionOptions, "referentienummer", StringParameterDataType, false, null, DescriptionWmReferentienummer);
            wmnotificatieberichtgevingParameters.Add(globalState, executionOptions, "notitienummer", StringParameterDataType, false, null, DescriptionWmNotitienummer);
            // The timestamp follows notitienummer directly here, because handmatig and onderwerp
            // are absent.
            wmnotificatieberichtgevingParameters.Add(globalState, executionOptions, "datumtijdgewijzigd", "datetime", false, null, DescriptionWmDatumtijdgewijzigd);
            wmnotificatieberichtgevingParameters.Add(globalState, executionOptions, "vanaf", StringParameterDataType, false, null, DescriptionWmVanaf);
            // This is the last of the six entries. The entity passes no row mapping, so
            // MapXmlColumnName returns each column name unchanged and the columns keep whatever
            // prefix the answer gives them.
            wmnotificatieberichtgevingParameters.Add(globalState, executionOptions, "totenmet", StringParameterDataType, false, null, DescriptionWmTotenmet);

            // The last argument is null, so no SoapRowMapping is supplied here. The notifications
            // entity above supplies one.
            AddEntity(
              globalState, executionOptions, sqlExecutionStep, encapsulation,
              path, wmPrefix, TableNameWmNotificatieBerichtgeving, "tablefunction", "{res:fenladex_efx_notificatie_berichtgeving}", tableSuffix, "ds_wm_notificatie_berichtgeving",
              null, null,
              false, null, null, null, null, null, // Reading
              "/soap11:Envelope/soap11:Body/dws:ds_wm_notificatie_berichtgeving_result/dws:fields/dws:item",
              null,
              wmnotificatieberichtgevingParameters,
              spacePrefix,
              null,
              null,
              null);

            // uitgiftedatum is flagged true. alleen_beschikbaar defaults to false and the other
            // three filters have no default.
            TableFunctionParameterList uitgiftedatumParameters = new TableFunctionParameterList(5);

            uitgiftedatumParameters.Add(globalState, executionOptions, "uitgiftedatum", "datetime", true, null, DescriptionWmUitgiftedatum);
            // innamedatum is the second datetime filter, after the flagged uitgiftedatum, and it
            // has no default.
            uitgiftedatumParameters.Add(globalState, executionOptions, "innamedatum", "datetime", false, null, DescriptionWmInnamedatum);
            // The default value is false. It is one of only three false defaults in this method;
            // vastemedewerkers and statuswachten in the BITool list are the others.
            uitgiftedatumParameters.Add(globalState, executionOptions, "alleen_beschikbaar", "boolean", false, false, DescriptionWmAlleenBeschikbaar);
            // middelsoort and middeltype are int32, and they also head the Middelen list in the
            // same order with the same descriptions.
            uitgiftedatumParameters.Add(globalState, executionOptions, "middelsoort", "int32", false, null, DescriptionWmMiddelsoort);
            uitgiftedatumParameters.Add(globalState, executionOptions, "middeltype", "int32", false, null, DescriptionWmMiddeltype);

            // This entity and Middelen (530) both map rows with the wm_middel_ prefix. They call
            // different operations: ds_wm_middelen here and ds_wm_middelen_all there.
            AddEntity(
              globalState, executionOptions, sqlExecutionStep, encapsulation,
              path, wmPrefix, TableNameWmMiddelenByUitgiftedatum, "tablefunction", "{res:fenladex_efx_middelen_by_uitgiftedatum}", tableSuffix, "ds_wm_middelen",
              null, null,
              false, null, null, null, null, null, // Reading
              "/soap11:Envelope/soap11:Body/dws:ds_wm_middelen_result/dws:fields/dws:item",
              null,
              uitgiftedatumParameters,
              spacePrefix,
              null,
              null, new SoapRowMapping("wm_middel_", null));

            // Has no uitgiftedatum filter, which sets it apart from the list above. middelstatus
            // is added as int32.
            TableFunctionParameterList wmmiddelenParameters = new TableFunctionParameterList(6);

            // The same middelsoort entry as in the uitgiftedatum list, with the same type and
            // description, now in first place.
            wmmiddelenParameters.Add(globalState, executionOptions, "middelsoort", "int32", false, null, DescriptionWmMiddelsoort);
            wmmiddelenParameters.Add(globalState, executionOptions, "middeltype", "int32", false, null, DescriptionWmMiddeltype);
            wmmiddelenParameters.Add(globalState, executionOptions, "middelstatus", "int32", false, null, DescriptionWmMiddelstatus);
            wmmiddelenParameters.Add(globalState, executionOptions, "datumtijdgewijzigd", "datetime", false, null, DescriptionWmDatumtijdgewijzigd);
            wmmiddelenParameters.Add(globalState, executionOptions, "vanaf", StringParameterDataType, false, null, DescriptionWmVanaf);
            wmmiddelenParameters.Add(globalState, executionOptions, "totenmet", StringParameterDataType, false, null, DescriptionWmTotenmet);

            // The table name is the literal "Middelen". The fw group registers another "Middelen"
            // against ds_fw_middelen, and only the schema keeps the two apart.
            AddEntity(
              globalState, executionOptions, sqlExecutionStep, encapsulation,
              path, wmPrefix, "Middelen", "tablefunction", "{res:fenladex_efx_middelen}", tableSuffix, "ds_wm_middelen_all",
              null, null,
              false, null, null, null, null, null, // Reading
              "/soap11:Envelope/soap11:Body/dws:ds_wm_middelen_all_result/dws:fields/dws:item",
              null,
              wmmiddelenParameters,
              spacePrefix,
              null,
              null, new SoapRowMapping("wm_middel_", null));

            // nummer is a string here, while the flex worker middelen list declares nummer as
            // int32 with the same description.
            TableFunctionParameterList wmmiddeltypesParameters = new TableFunctionParameterList(6);

            // nummer uses DescriptionWmMiddelnr, the description of middelnr in the autorisaties
            // list.
            wmmiddeltypesParameters.Add(globalState, executionOptions, "nummer", StringParameterDataType, false, null, DescriptionWmMiddelnr);
            // type uses DescriptionWmMiddelsoort, so it is described like the middelsoort filters
            // above.
            wmmiddeltypesParameters.Add(globalState, executionOptions, "type", "int32", false, null, DescriptionWmMiddelsoort);
            wmmiddeltypesParameters.Add(globalState, executionOptions, "datumtijdgewijzigd", "datetime", false, null, DescriptionWmDatumtijdgewijzigd);
            wmmiddeltypesParameters.Add(globalState, executionOptions, "vanaf", StringParameterDataType, false, null, DescriptionWmVanaf);
            wmmiddeltypesParameters.Add(globalState, executionOptions, "totenmet", StringParameterDataType, false, null, DescriptionWmTotenmet);
            // status comes last here, after the date range, and uses
            // DescriptionWmMiddeltypeStatus.
            wmmiddeltypesParameters.Add(globalState, executionOptions, "status", "int32", false, null, DescriptionWmMiddeltypeStatus);

            // The rule strips middeltype_ with no wm_ in front, so only columns that begin with
            // middeltype_ are shortened.
            AddEntity(
              globalState, executionOptions, sqlExecutionStep, encapsulation,
              path, wmPrefix, TableNameWmMiddeltypes, "tablefunction", "{res:fenladex_efx_middeltypes}", tableSuffix, "ds_wm_middeltypes",
              null, null,
              false, null, null, null, null, null, // Reading
              "/soap11:Envelope/soap11:Body/dws:ds_wm_middeltypes_result/dws:fields/dws:item",
              null,
              wmmiddeltypesParameters,
              spacePrefix,
              null,
              null, new SoapRowMapping("middeltype_", null));

            // middeltypenr and rubrieknr are strings. rubriektype is int32 and verplicht is
            // boolean.
            TableFunctionParameterList wmmiddeltyeprubriekenParameters = new TableFunctionParameterList(7);

            // middeltypenr is a string, although it shares DescriptionWmMiddeltype with the int32
            // middeltype filters above.
            wmmiddeltyeprubriekenParameters.Add(globalState, executionOptions, "middeltypenr", StringParameterDataType, false, null, DescriptionWmMiddeltype);
            wmmiddeltyeprubriekenParameters.Add(globalState, executionOptions, "rubrieknr", StringParameterDataType, false, null, DescriptionWmRubrieknummer);
            wmmiddeltyeprubriekenParameters.Add(globalState, executionOptions, "rubriektype", "int32", false, null, DescriptionWmRubriektype);
            // verplicht is a boolean with no default value.
            wmmiddeltyeprubriekenParameters.Add(globalState, executionOptions, "verplicht", "boolean", false, null, DescriptionWmVerplicht);
            wmmiddeltyeprubriekenParameters.Add(globalState, executionOptions, "datumtijdgewijzigd", "datetime", false, null, DescriptionWmDatumtijdgewijzigd);
            wmmiddeltyeprubriekenParameters.Add(globalState, executionOptions, "vanaf", StringParameterDataType, false, null, DescriptionWmVanaf);
            // This is the seventh entry, which fills the list's capacity of seven.
            wmmiddeltyeprubriekenParameters.Add(globalState, executionOptions, "totenmet", StringParameterDataType, false, null, DescriptionWmTotenmet);

            // The row mapping prefix is rubriek_, not the operation name.
            AddEntity(
              globalState, executionOptions, sqlExecutionStep, encapsulation,
              path, wmPrefix, TableNameWmMiddeltypeRubrieken, "tablefunction", "{res:fenladex_efx_middeltype_rubrieken}", tableSuffix, "ds_wm_middeltypes_rubrieken",
              null, null,
              false, null, null, null, null, null, // Reading
              "/soap11:Envelope/soap11:Body/dws:ds_wm_middeltypes_rubrieken_result/dws:fields/dws:item",
              null,
              wmmiddeltyeprubriekenParameters,
              spacePrefix,
              null,
              null, new SoapRowMapping("rubriek_", null));

            // From here on, entities are registered under FwPrefix. The row XPaths keep the same
            // dws prefix and result-element naming.
            string fwPrefix = FwPrefix;

            // Base filter list for the persoonsgegevens entities. It receives nine entries. The
            // BusinessUnits entity (631) uses it as is, and the Reserveringen, MemoRubrieken and
            // Communicatie lists are copied from it. A filter added here reaches all five entities
            // only if it is added before those copies are made.
            TableFunctionParameterList fw_persoonsgegevens_alleParameters = new TableFunctionParameterList(13);

            // registratienummer leads the base list, so it is also the first entry of every copy
            // made from it by AddRange.
            fw_persoonsgegevens_alleParameters.Add(globalState, executionOptions, "registratienummer", StringParameterDataType, false, null, "Identification number (idnr) of the customer.");
            // dossiernummer uses DescriptionFwDossiernummer, as in the ds_fw_persoonsgegevens
            // list.
            fw_persoonsgegevens_alleParameters.Add(globalState, executionOptions, "dossiernummer", StringParameterDataType, false, null, DescriptionFwDossiernummer);
            fw_persoonsgegevens_alleParameters.Add(globalState, executionOptions, "datumtijdgewijzigd", "datetime", false, null, DescriptionWmDatumtijdgewijzigd);

            // memonummer uses DescriptionWmMemoNummerForMemoInzage, as do the rl bedrijfsgegevens,
            // aanvragen and plaatsingen base lists.
            fw_persoonsgegevens_alleParameters.Add(globalState, executionOptions, "memonummer", StringParameterDataType, false, null, DescriptionWmMemoNummerForMemoInzage);
            fw_persoonsgegevens_alleParameters.Add(globalState, executionOptions, "vanaf", StringParameterDataType, false, null, DescriptionWmVanaf);
            fw_persoonsgegevens_alleParameters.Add(globalState, executionOptions, "totenmet", StringParameterDataType, false, null, DescriptionWmTotenmet);
            // type and status after it are both int32 with no default.
            fw_persoonsgegevens_alleParameters.Add(globalState, executionOptions, "type", "int32", false, null, DescriptionFwType);
            fw_persoonsgegevens_alleParameters.Add(globalState, executionOptions, "status", "int32", false, null, DescriptionFwStatus);
            // inschrijfdatum is the ninth and last base entry, so each copy starts with exactly
            // these nine before it adds its own flag.
            fw_persoonsgegevens_alleParameters.Add(globalState, executionOptions, "inschrijfdatum", "datetime", false, null, DescriptionFwInschrijfdatum);

            // The parent row source for the four persoonsgegevens child tables below, all of which
            // call ds_fw_persoonsgegevens_all with the same row XPath.
            AddEntity(
              globalState, executionOptions, sqlExecutionStep, encapsulation,
              path, fwPrefix, TableNameFwPersoonsgegevensAll, "tablefunction", "{res:fenladex_efx_fw_persoonsgegevens}", tableSuffix, "ds_fw_persoonsgegevens_all",
              null, null,
              false, null, null, null, null, null, // Reading
              "/soap11:Envelope/soap11:Body/dws:ds_fw_persoonsgegevens_all_result/dws:fields/dws:item",
              null,
              fw_persoonsgegevens_alleParameters,
              spacePrefix,
              null,
              null, new SoapRowMapping("fw_persoonsgegevens_all_", null));

            // Sized from the base count plus the one flag added below: 9 base entries + 1 = 10.
            TableFunctionParameterList fw_persoonsgegevens_reserveringenParameters = new TableFunctionParameterList(fw_persoonsgegevens_alleParameters.Count + 1);

            // Must come after the last Add on the base list. Entries added to the base list after
            // this call are not part of this list.
            fw_persoonsgegevens_reserveringenParameters.AddRange(globalState, executionOptions, fw_persoonsgegevens_alleParameters);

            // The only filter that belongs to the reservations table alone. It defaults to true.
            fw_persoonsgegevens_reserveringenParameters.Add(globalState, executionOptions, "reservering", "boolean", false, true, DescriptionFwReserveringen);

            // Same operation and row XPath as the base entity. The extra XPath has a leading slash
            // so it can follow the row path and reach the nested reservering items. The mapping
            // keeps the base prefix and names the nested item element
            // fw_persoonsgegevens_all_reservering_item. All persoonsgegevens child tables share
            // the last argument "persoon".
            AddEntity(
              globalState, executionOptions, sqlExecutionStep, encapsulation,
              path, fwPrefix, TableNameFwPersoonsgegevensReserveringen, "tablefunction", "{res:fenladex_efx_fw_persoonsgegeven_reserveringen}", tableSuffix, "ds_fw_persoonsgegevens_all",
              null, null,
              false, null, null, null, null, null, // Reading
              "/soap11:Envelope/soap11:Body/dws:ds_fw_persoonsgegevens_all_result/dws:fields/dws:item",
              "/dws:fw_persoonsgegevens_all_reservering/dws:item",
              fw_persoonsgegevens_reserveringenParameters,
              spacePrefix,
              null,
              null,
              new SoapRowMapping("fw_persoonsgegevens_all_", null, "fw_persoonsgegevens_all_reservering_item", "persoon"));

            // Passes the base list itself, not an extended copy, so this child table adds no flag
            // of its own.
            AddEntity(
              globalState, executionOptions, sqlExecutionStep, encapsulation,
              path, fwPrefix, TableNameFwPersoonsgegevensBusinessUnits, "tablefunction", "{res:fenladex_efx_fw_persoonsgegeven_business_units}", tableSuffix, "ds_fw_persoonsgegevens_all",
              null, null,
              false, null, null, null, null, null, // Reading
              "/soap11:Envelope/soap11:Body/dws:ds_fw_persoonsgegevens_all_result/dws:fields/dws:item",
              "/dws:fw_persoonsgegevens_all_businessunits/dws:item",
              fw_persoonsgegevens_alleParameters,
              spacePrefix,
              null,
              null,
              new SoapRowMapping("fw_persoonsgegevens_all_", null, "fw_persoonsgegevens_all_businessunits_item", "persoon"));

            // Built like the reservations list: 9 base entries + 1 = 10.
            TableFunctionParameterList fw_persoonsgegevens_memo_rubrieken_Parameters = new TableFunctionParameterList(fw_persoonsgegevens_alleParameters.Count + 1);

            // Copies the nine base entries in their order. The memorubrieken flag added next
            // becomes the tenth.
            fw_persoonsgegevens_memo_rubrieken_Parameters.AddRange(globalState, executionOptions, fw_persoonsgegevens_alleParameters);

            // Defaults to true, like the other single flags that extend a base list in this
            // method.
            fw_persoonsgegevens_memo_rubrieken_Parameters.Add(globalState, executionOptions, "memorubrieken", "boolean", false, true, DescriptionWmMemoRubrieken);

            // Reads the nested memorubrieken items below each persoonsgegevens row, with the same
            // "persoon" label as its siblings.
            AddEntity(
              globalState, executionOptions, sqlExecutionStep, encapsulation,
              path, fwPrefix, TableNameFwPersoonsgegevensMemoRubrieken, "tablefunction", "{res:fenladex_efx_fw_persoonsgegeven_memo_rubrieken}", tableSuffix, "ds_fw_persoonsgegevens_all",
              null, null,
              false, null, null, null, null, null, // Reading
              "/soap11:Envelope/soap11:Body/dws:ds_fw_persoonsgegevens_all_result/dws:fields/dws:item",
              "/dws:fw_persoonsgegevens_all_memorubrieken/dws:item",
              fw_persoonsgegevens_memo_rubrieken_Parameters,
              spacePrefix,
              null,
              null,
              new SoapRowMapping("fw_persoonsgegevens_all_", null, "fw_persoonsgegevens_all_memorubrieken_item", "persoon"));

            // Another 9 + 1 = 10 copy of the base list, this one for the communicatie items.
            TableFunctionParameterList fw_persoonsgegevens_communicatieParameters = new TableFunctionParameterList(fw_persoonsgegevens_alleParameters.Count + 1);

            // Copies the same nine base entries. The copy is made after the base list is complete,
            // so inschrijfdatum is included.
            fw_persoonsgegevens_communicatieParameters.AddRange(globalState, executionOptions, fw_persoonsgegevens_alleParameters);

            // Defaults to true.
            fw_persoonsgegevens_communicatieParameters.Add(globalState, executionOptions, "communicatie", "boolean", false, true, DescriptionWmCommunicatie);

            // Reads the nested communicatie items of each persoonsgegevens row, under the same
            // operation and row path as its siblings and with the "persoon" replacement.
            AddEntity(
              globalState, executionOptions, sqlExecutionStep, encapsulation,
              path, fwPrefix, TableNameFwPersoonsgegevensCommunicatie, "tablefunction", "{res:fenladex_efx_fw_persoonsgegeven_communicaties}", tableSuffix, "ds_fw_persoonsgegevens_all",
              null, null,
              false, null, null, null, null, null, // Reading
              "/soap11:Envelope/soap11:Body/dws:ds_fw_persoonsgegevens_all_result/dws:fields/dws:item",
              "/dws:fw_persoonsgegevens_all_communicatie/dws:item",
              fw_persoonsgegevens_communicatieParameters,
              spacePrefix,
              null,
              null,
              new SoapRowMapping("fw_persoonsgegevens_all_", null, "fw_persoonsgegevens_all_communicatie_item", "persoon"));

            // A separate three-filter list for the ds_fw_persoonsgegevens operation. Its type
            // filter uses DescriptionFwPersoonType, while the list above uses DescriptionFwType.
            TableFunctionParameterList fw_persoonsgegevensParameters = new TableFunctionParameterList(3);

            // The same registratienummer and dossiernummer entries as the base list, but in a list
            // of its own, so a change to one list does not reach the other.
            fw_persoonsgegevensParameters.Add(globalState, executionOptions, "registratienummer", StringParameterDataType, false, null, "Identification number (idnr) of the customer.");
            fw_persoonsgegevensParameters.Add(globalState, executionOptions, "dossiernummer", StringParameterDataType, false, null, DescriptionFwDossiernummer);
            fw_persoonsgegevensParameters.Add(globalState, executionOptions, "type", "int32", false, null, DescriptionFwPersoonType);

            // The row XPath ends at dws:fields, so this entity reads the fields element of
            // ds_fw_persoonsgegevens rather than a list of items.
            AddEntity(
              globalState, executionOptions, sqlExecutionStep, encapsulation,
              path, fwPrefix, TableNameFwPersoonsgegevensByRegistratienummerAndDossiernummer, "tablefunction", "{res:fenladex_efx_fw_persoonsgegevens_by_registratienummer_and_dossiernummer}", tableSuffix, "ds_fw_persoonsgegevens",
              null, null,
              false, null, null, null, null, null, // Reading
              "/soap11:Envelope/soap11:Body/dws:ds_fw_persoonsgegevens_result/dws:fields",
              null,
              fw_persoonsgegevensParameters,
              spacePrefix,
              null,
              null,
              new SoapRowMapping("fw_persoonsgegevens_", null));

            // status is declared boolean here. The ao meldingen (803) and vaste beloningen (1351)
            // lists declare status as int32 with the same description.
            TableFunctionParameterList fw_aftrekposten_Parameters = new TableFunctionParameterList(6);

            // registratienummer carries the inline customer text, as in most fw lists.
            fw_aftrekposten_Parameters.Add(globalState, executionOptions, "registratienummer", StringParameterDataType, false, null, "Identification number (idnr) of the customer.");
            fw_aftrekposten_Parameters.Add(globalState, executionOptions, "datumtijdgewijzigd", "datetime", false, null, DescriptionWmDatumtijdgewijzigd);

            // vanaf and totenmet sit between the timestamp and status in this list.
            fw_aftrekposten_Parameters.Add(globalState, executionOptions, "vanaf", StringParameterDataType, false, null, DescriptionWmVanaf);
            fw_aftrekposten_Parameters.Add(globalState, executionOptions, "totenmet", StringParameterDataType, false, null, DescriptionWmTotenmet);

            fw_aftrekposten_Parameters.Add(globalState, executionOptions, "status", "boolean", false, null, DescriptionRecordStatus);
            // ingangsdatum has the inline "Start date." text, which the declaration lists also
            // give rf_decl_startdatum.
            fw_aftrekposten_Parameters.Add(globalState, executionOptions, "ingangsdatum", "datetime", false, null, "Start date.");

            // The table name is the literal "Aftrekposten", also registered under wmPrefix.
            // Columns lose fw_aftrekposten_.
            AddEntity(
              globalState, executionOptions, sqlExecutionStep, encapsulation,
              path, fwPrefix, "Aftrekposten", "tablefunction", "{res:fenladex_efx_fw_aftrekposten}", tableSuffix, "ds_fw_aftrekposten",
              null, null,
              false, null, null, null, null, null, // Reading
              "/soap11:Envelope/soap11:Body/dws:ds_fw_aftrekposten_result/dws:fields/dws:item",
              null,
              fw_aftrekposten_Parameters,
              spacePrefix,
              null,
              null, new SoapRowMapping("fw_aftrekposten_", null));

            // All three template filters are flagged true and none has a default.
            TableFunctionParameterList fw_templates_Parameters = new TableFunctionParameterList(3);

            fw_templates_Parameters.Add(globalState, executionOptions, "registratienummer", StringParameterDataType, true, null, "Identification number (idnr) of the customer.");
            // contractvorm is int32 and reuses the inline template-type text of the Wm template
            // lists.
            fw_templates_Parameters.Add(globalState, executionOptions, "contractvorm", "int32", true, null, "Identification number (idnr) of the template type.");
            // datumingang uses DescriptionDatumingang and closes the three flagged entries.
            fw_templates_Parameters.Add(globalState, executionOptions, "datumingang", "datetime", true, null, DescriptionDatumingang);

            // The literal "Templates", shared with the Wm templates table. This one calls
            // ds_fw_templates and strips fw_templates_.
            AddEntity(
              globalState, executionOptions, sqlExecutionStep, encapsulation,
              path, fwPrefix, "Templates", "tablefunction", "{res:fenladex_efx_fw_templates}", tableSuffix, "ds_fw_templates",
              null, null,
              false, null, null, null, null, null, // Reading
              "/soap11:Envelope/soap11:Body/dws:ds_fw_templates_result/dws:fields/dws:item",
              null,
              fw_templates_Parameters,
              spacePrefix,
              null,
              null, new SoapRowMapping("fw_templates_", null));

            // datumingang is optional here, while the templates list above flags it true.
            TableFunctionParameterList fw_fasesParameters = new TableFunctionParameterList(4);

            fw_fasesParameters.Add(globalState, executionOptions, "registratienummer", StringParameterDataType, false, null, "Identification number (idnr) of the customer.");
            fw_fasesParameters.Add(globalState, executionOptions, "datumingang", "datetime", false, null, DescriptionDatumingang);
            fw_fasesParameters.Add(globalState, executionOptions, "vanaf", StringParameterDataType, false, null, DescriptionWmVanaf);
            fw_fasesParameters.Add(globalState, executionOptions, "totenmet", StringParameterDataType, false, null, DescriptionWmTotenmet);

            // Columns lose fw_fases_. Rows are the items of dws:ds_fw_fases_result.
            AddEntity(
              globalState, executionOptions, sqlExecutionStep, encapsulation,
              path, fwPrefix, TableNameFwFases, "tablefunction", "{res:fenladex_efx_fw_fases}", tableSuffix, "ds_fw_fases",
              null, null,
              false, null, null, null, null, null, // Reading
              "/soap11:Envelope/soap11:Body/dws:ds_fw_fases_result/dws:fields/dws:item",
              null,
              fw_fasesParameters,
              spacePrefix,
              null,
              null, new SoapRowMapping("fw_fases_", null));

            // One filter, flagged true.
            TableFunctionParameterList fw_fase_detailsParameters = new TableFunctionParameterList(1);

            // The only filter. GetRowsDataFromWebService drops a null value, so if the call gives
            // none, what it posts carries no parameter.
            fw_fase_detailsParameters.Add(globalState, executionOptions, "registratienummer", StringParameterDataType, true, null, "Identification number (idnr) of the customer.");

            // The row XPath ends at dws:fields, so the details are read from the fields element,
            // not from items.
            AddEntity(
              globalState, executionOptions, sqlExecutionStep, encapsulation,
              path, fwPrefix, TableNameFwFaseDetails, "tablefunction", "{res:fenladex_efx_fw_fase_details}", tableSuffix, "ds_fw_fase_details",
              null, null,
              false, null, null, null, null, null, // Reading
              "/soap11:Envelope/soap11:Body/dws:ds_fw_fase_details_result/dws:fields",
              null,
              fw_fase_detailsParameters,
              spacePrefix,
              null,
              null, new SoapRowMapping("fw_fase_details_", null));

            // Current-phase filters: registration number, change timestamp and the vanaf/totenmet
            // pair, none with a default.
            TableFunctionParameterList fw_huidige_faseParameters = new TableFunctionParameterList(4);

            fw_huidige_faseParameters.Add(globalState, executionOptions, "registratienummer", StringParameterDataType, false, null, "Identification number (idnr) of the customer.");
            fw_huidige_faseParameters.Add(globalState, executionOptions, "datumtijdgewijzigd", "datetime", false, null, DescriptionWmDatumtijdgewijzigd);
            fw_huidige_faseParameters.Add(globalState, executionOptions, "vanaf", StringParameterDataType, false, null, DescriptionWmVanaf);
            fw_huidige_faseParameters.Add(globalState, executionOptions, "totenmet", StringParameterDataType, false, null, DescriptionWmTotenmet);

            // Columns lose fw_huidige_fase_, which matches the operation name.
            AddEntity(
              globalState, executionOptions, sqlExecutionStep, encapsulation,
              path, fwPrefix, TableNameFwHuidigeFase, "tablefunction", "{res:fenladex_efx_fw_huidige_fase}", tableSuffix, "ds_fw_huidige_fase",
              null, null,
              false, null, null, null, null, null, // Reading
              "/soap11:Envelope/soap11:Body/dws:ds_fw_huidige_fase_result/dws:fields/dws:item",
              null,
              fw_huidige_faseParameters,
              spacePrefix,
              null,
              null, new SoapRowMapping("fw_huidige_fase_", null));

            // Two registration numbers: the flex worker and aoregistratienummer. status is int32.
            TableFunctionParameterList fw_ao_meldingenParameters = new TableFunctionParameterList(6);

            // The flex worker number comes first. aoregistratienummer after it is described by
            // DescriptionWmRegnummerAoAfdeling.
            fw_ao_meldingenParameters.Add(globalState, executionOptions, "fwregistratienummer", StringParameterDataType, false, null, "Identification number (idnr) of the flex worker.");
            fw_ao_meldingenParameters.Add(globalState, executionOptions, "aoregistratienummer", StringParameterDataType, false, null, DescriptionWmRegnummerAoAfdeling);
            fw_ao_meldingenParameters.Add(globalState, executionOptions, "datumtijdgewijzigd", "datetime", false, null, DescriptionWmDatumtijdgewijzigd);
            fw_ao_meldingenParameters.Add(globalState, executionOptions, "vanaf", StringParameterDataType, false, null, DescriptionWmVanaf);
            fw_ao_meldingenParameters.Add(globalState, executionOptions, "totenmet", StringParameterDataType, false, null, DescriptionWmTotenmet);
            // status closes the list and is int32 here.
            fw_ao_meldingenParameters.Add(globalState, executionOptions, "status", "int32", false, null, DescriptionRecordStatus);

            // The rule strips the short fw_ao_, not the full operation name ds_fw_ao_meldingen, so
            // any column that starts with fw_ao_ is shortened.
            AddEntity(
              globalState, executionOptions, sqlExecutionStep, encapsulation,
              path, fwPrefix, TableNameFwAoMeldingen, "tablefunction", "{res:fenladex_efx_fw_ao_meldingen}", tableSuffix, "ds_fw_ao_meldingen",
              null, null,
              false, null, null, null, null, null, // Reading
              "/soap11:Envelope/soap11:Body/dws:ds_fw_ao_meldingen_result/dws:fields/dws:item",
              null,
              fw_ao_meldingenParameters,
              spacePrefix,
              null,
              null, new SoapRowMapping("fw_ao_", null));

            // toekomstigecontracten is the only filter here with a default, true.
            TableFunctionParameterList fw_arbeidscontractenParameters = new TableFunctionParameterList(6);

            fw_arbeidscontractenParameters.Add(globalState, executionOptions, "registratienummer", StringParameterDataType, false, null, "Identification number (idnr) of the customer.");
            // datumgeldigheid and the datumtijdgewijzigd after it are separate datetime filters.
            fw_arbeidscontractenParameters.Add(globalState, executionOptions, "datumgeldigheid", "datetime", false, null, DescriptionWmDatumgeldigheid);
            fw_arbeidscontractenParameters.Add(globalState, executionOptions, "datumtijdgewijzigd", "datetime", false, null, DescriptionWmDatumtijdgewijzigd);
            fw_arbeidscontractenParameters.Add(globalState, executionOptions, "toekomstigecontracten", "boolean", false, true, DescriptionFwToekomstigecontracten);
            fw_arbeidscontractenParameters.Add(globalState, executionOptions, "vanaf", StringParameterDataType, false, null, DescriptionWmVanaf);
            fw_arbeidscontractenParameters.Add(globalState, executionOptions, "totenmet", StringParameterDataType, false, null, DescriptionWmTotenmet);

            // The operation is ds_fw_arbeidscontract in the singular, and the rule strips
            // fw_arbeidscontract_.
            AddEntity(
              globalState, executionOptions, sqlExecutionStep, encapsulation,
              path, fwPrefix, TableNameFwArbeidscontracten, "tablefunction", "{res:fenladex_efx_fw_arbeidscontracten}", tableSuffix, "ds_fw_arbeidscontract",
              null, null,
              false, null, null, null, null, null, // Reading
              "/soap11:Envelope/soap11:Body/dws:ds_fw_arbeidscontract_result/dws:fields/dws:item",
              null,
              fw_arbeidscontractenParameters,
              spacePrefix,
              null,
              null, new SoapRowMapping("fw_arbeidscontract_", null));

            // One filter, flagged true. It selects one annual statement by its number.
            TableFunctionParameterList fw_jaaropgaveParameters = new TableFunctionParameterList(1);

            // Flagged true, with no default value.
            fw_jaaropgaveParameters.Add(globalState, executionOptions, "jaaropgavenummer", StringParameterDataType, true, null, DescriptionWmJaaropgavenummer);

            // The row XPath ends at dws:fields and no row mapping is passed. The list-based
            // jaaropgave gegevens entity (865) passes one.
            AddEntity(
              globalState, executionOptions, sqlExecutionStep, encapsulation,
              path, fwPrefix, TableNameFwJaaropgave, "tablefunction", "{res:fenladex_efx_fw_jaaropgave}", tableSuffix, "ds_fw_jaaropgave",
              null, null,
              false, null, null, null, null, null, // Reading
              "/soap11:Envelope/soap11:Body/dws:ds_fw_jaaropgave_result/dws:fields",
              null,
              fw_jaaropgaveParameters,
              spacePrefix,
              null,
              null,
              null);

            // The list form of the annual statement data. jaaropgavenummer is optional here,
            // unlike the single-statement list above.
            TableFunctionParameterList fw_jaaropgavegegevensParameters = new TableFunctionParameterList(7);

            fw_jaaropgavegegevensParameters.Add(globalState, executionOptions, "jaaropgavenummer", StringParameterDataType, false, null, DescriptionWmJaaropgavenummer);
            fw_jaaropgavegegevensParameters.Add(globalState, executionOptions, "registratienummer", StringParameterDataType, false, null, "Identification number (idnr) of the customer.");
            // jaar is int32, as in the Wm lists.
            fw_jaaropgavegegevensParameters.Add(globalState, executionOptions, "jaar", "int32", false, null, DescriptionWmJaar);
            fw_jaaropgavegegevensParameters.Add(globalState, executionOptions, "datumtijdgewijzigd", "datetime", false, null, DescriptionWmDatumtijdgewijzigd);
            fw_jaaropgavegegevensParameters.Add(globalState, executionOptions, "vanaf", StringParameterDataType, false, null, DescriptionWmVanaf);
            fw_jaaropgavegegevensParameters.Add(globalState, executionOptions, "totenmet", StringParameterDataType, false, null, DescriptionWmTotenmet);
            // type_medewerker reuses DescriptionFwType and is int32.
            fw_jaaropgavegegevensParameters.Add(globalState, executionOptions, "type_medewerker", "int32", false, null, DescriptionFwType);

            // The rule strips ds_fw_jaaropgavegegevens_, which includes the ds_ of the operation
            // name.
            AddEntity(
              globalState, executionOptions, sqlExecutionStep, encapsulation,
              path, fwPrefix, TableNameFwJaaropgaveGegevens, "tablefunction", "{res:fenladex_efx_fw_jaaropgave_gegevens}", tableSuffix, "ds_fw_jaaropgavegegevens",
              null, null,
              false, null, null, null, null, null, // Reading
              "/soap11:Envelope/soap11:Body/dws:ds_fw_jaaropgavegegevens_result/dws:fields/dws:item",
              null,
              fw_jaaropgavegegevensParameters,
              spacePrefix,
              null,
              null, new SoapRowMapping("ds_fw_jaaropgavegegevens_", null));

            // One filter, flagged true, as for the single annual statement.
            TableFunctionParameterList fw_loonspecificatieParameters = new TableFunctionParameterList(1);

            // DescriptionWmLoonspecificatienummer also describes loonspecificatienummer in the
            // list-based form and in the pay journal.
            fw_loonspecificatieParameters.Add(globalState, executionOptions, "loonspecificatienummer", StringParameterDataType, true, null, DescriptionWmLoonspecificatienummer);

            // The row XPath ends at dws:fields and no row mapping is passed.
            AddEntity(
              globalState, executionOptions, sqlExecutionStep, encapsulation,
              path, fwPrefix, TableNameFwLoonspecificatie, "tablefunction", "{res:fenladex_efx_fw_loonspecificatie}", tableSuffix, "ds_fw_loonspecificatie",
              null, null,
              false, null, null, null, null, null, // Reading
              "/soap11:Envelope/soap11:Body/dws:ds_fw_loonspecificatie_result/dws:fields",
              null,
              fw_loonspecificatieParameters,
              spacePrefix,
              null,
              null,
              null);

            // The list form of the pay slip data, with periode added next to jaar. Both are int32.
            TableFunctionParameterList fw_loonspecificatiegegevensParameters = new TableFunctionParameterList(8);

            // Optional here, while the single pay slip list flags this filter true.
            fw_loonspecificatiegegevensParameters.Add(globalState, executionOptions, "loonspecificatienummer", StringParameterDataType, false, null, DescriptionWmLoonspecificatienummer);
            fw_loonspecificatiegegevensParameters.Add(globalState, executionOptions, "registratienummer", StringParameterDataType, false, null, "Identification number (idnr) of the customer.");
            fw_loonspecificatiegegevensParameters.Add(globalState, executionOptions, "jaar", "int32", false, null, DescriptionWmJaar);
            // periode has the inline "Period number." text, which rf_decl_periodenr also has in
            // the declaration lists.
            fw_loonspecificatiegegevensParameters.Add(globalState, executionOptions, "periode", "int32", false, null, "Period number.");
            fw_loonspecificatiegegevensParameters.Add(globalState, executionOptions, "datumtijdgewijzigd", "datetime", false, null, DescriptionWmDatumtijdgewijzigd);
            fw_loonspecificatiegegevensParameters.Add(globalState, executionOptions, "vanaf", StringParameterDataType, false, null, DescriptionWmVanaf);
            fw_loonspecificatiegegevensParameters.Add(globalState, executionOptions, "totenmet", StringParameterDataType, false, null, DescriptionWmTotenmet);
            // type_medewerker closes the list with DescriptionFwType, as in the jaaropgave
            // gegevens list.
            fw_loonspecificatiegegevensParameters.Add(globalState, executionOptions, "type_medewerker", "int32", false, null, DescriptionFwType);

            // The rule strips ds_fw_loonspecificatiegegevens_, the operation name plus an
            // underscore.
            AddEntity(
              globalState, executionOptions, sqlExecutionStep, encapsulation,
              path, fwPrefix, TableNameFwLoonspecificatieGegevens, "tablefunction", "{res:fenladex_efx_fw_loonspecificatie_gegevens}", tableSuffix, "ds_fw_loonspecificatiegegevens",
              null, null,
              false, null, null, null, null, null, // Reading
              "/soap11:Envelope/soap11:Body/dws:ds_fw_loonspecificatiegegevens_result/dws:fields/dws:item",
              null,
              fw_loonspecificatiegegevensParameters,
              spacePrefix,
              null,
              null, new SoapRowMapping("ds_fw_loonspecificatiegegevens_", null));

            // fwregistratienummer, beloningssysteem, loonschaal and functiegroep are flagged true.
            // rlregistratienummer and controledatum are not.
            TableFunctionParameterList fw_minimumloonParameters = new TableFunctionParameterList(6);

            // fwregistratienummer is the first of four flagged filters in this list.
            fw_minimumloonParameters.Add(globalState, executionOptions, "fwregistratienummer", StringParameterDataType, true, null, "Identification number (idnr) of the flex worker.");
            // rlregistratienummer and controledatum sit between the flagged filters and are not
            // flagged.
            fw_minimumloonParameters.Add(globalState, executionOptions, "rlregistratienummer", StringParameterDataType, false, null, "Identification number (idnr) of the customer.");
            // controledatum uses DescriptionWmControledatum, which the control list also uses for
            // its controledatum.
            fw_minimumloonParameters.Add(globalState, executionOptions, "controledatum", "datetime", false, null, DescriptionWmControledatum);
            // beloningssysteem is int32 and flagged true.
            fw_minimumloonParameters.Add(globalState, executionOptions, "beloningssysteem", "int32", true, null, DescriptionFwBeloningssysteem);
            // loonschaal is a string here. The placement tariff and pay schedule lists (1190,
            // 1207) declare loonschaal as int32.
            fw_minimumloonParameters.Add(globalState, executionOptions, "loonschaal", StringParameterDataType, true, null, DescriptionWmLoonschaal);
            // functiegroep is a string, as in the placement tariff list, where it is not flagged.
            fw_minimumloonParameters.Add(globalState, executionOptions, "functiegroep", StringParameterDataType, true, null, DescriptionWmFunctiegroep);

            // The row XPath ends at dws:fields and no row mapping is passed.
            AddEntity(
              globalState, executionOptions, sqlExecutionStep, encapsulation,
              path, fwPrefix, TableNameFwMinimumloon, "tablefunction", "{res:fenladex_efx_fw_minimumloon}", tableSuffix, "ds_fw_minimumloon",
              null, null,
              false, null, null, null, null, null, // Reading
              "/soap11:Envelope/soap11:Body/dws:ds_fw_minimumloon_result/dws:fields",
              null,
              fw_minimumloonParameters,
              spacePrefix,
              null,
              null,
              null);

            // Shared, unchanged, by Profielschetsen and its three child tables for functies,
            // vaardigheden and eigenschappen. A change here applies to all four.
            TableFunctionParameterList fw_profielschetsen_Parameters = new TableFunctionParameterList(4);

            // registratienummer heads a list that four entities share, so for each of them it is
            // the first value posted.
            fw_profielschetsen_Parameters.Add(globalState, executionOptions, "registratienummer", StringParameterDataType, false, null, "Identification number (idnr) of the customer.");
            fw_profielschetsen_Parameters.Add(globalState, executionOptions, "datumtijdgewijzigd", "datetime", false, null, DescriptionWmDatumtijdgewijzigd);
            fw_profielschetsen_Parameters.Add(globalState, executionOptions, "vanaf", StringParameterDataType, false, null, DescriptionWmVanaf);
            // This is the fourth entry. Each profielschets child table gets exactly these filters
            // and none of its own.
            fw_profielschetsen_Parameters.Add(globalState, executionOptions, "totenmet", StringParameterDataType, false, null, DescriptionWmTotenmet);

            // The parent profile sketch table. Its columns lose fw_profiel_, the same prefix its
            // three child tables strip.
            AddEntity(
              globalState, executionOptions, sqlExecutionStep, encapsulation,
              path, fwPrefix, TableNameFwProfielschetsen, "tablefunction", "{res:fenladex_efx_fw_profielschetsen}", tableSuffix, "ds_fw_profielschets",
              null, null,
              false, null, null, null, null, null, // Reading
              "/soap11:Envelope/soap11:Body/dws:ds_fw_profielschets_result/dws:fields/dws:item",
              null,
              fw_profielschetsen_Parameters,
              spacePrefix,
              null,
              null, new SoapRowMapping("fw_profiel_", null));

            // Child rows come from the nested fw_profiel_functies items. The three profielschets
            // child tables share the label "schets".
            AddEntity(
              globalState, executionOptions, sqlExecutionStep, encapsulation,
              path, fwPrefix, TableNameFwProfielschetsFuncties, "tablefunction", "{res:fenladex_efx_fw_profielschets_functies}", tableSuffix, "ds_fw_profielschets",
              null, null,
              false, null, null, null, null, null, // Reading
              "/soap11:Envelope/soap11:Body/dws:ds_fw_profielschets_result/dws:fields/dws:item",
              "/dws:fw_profiel_functies/dws:item",
              fw_profielschetsen_Parameters,
              spacePrefix,
              null,
              null,
              new SoapRowMapping("fw_profiel_", null, "fw_profiel_functies_item", "schets"));

            // Nested vaardigheden items below the same ds_fw_profielschets rows.
            AddEntity(
              globalState, executionOptions, sqlExecutionStep, encapsulation,
              path, fwPrefix, TableNameFwProfielschetsVaardigheden, "tablefunction", "{res:fenladex_efx_fw_profielschets_vaardigheden}", tableSuffix, "ds_fw_profielschets",
              null, null,
              false, null, null, null, null, null, // Reading
              "/soap11:Envelope/soap11:Body/dws:ds_fw_profielschets_result/dws:fields/dws:item",
              "/dws:fw_profiel_vaardigheden/dws:item",
              fw_profielschetsen_Parameters,
              spacePrefix,
              null,
              null,
              new SoapRowMapping("fw_profiel_", null, "fw_profiel_vaardigheden_item", "schets"));

            // Nested eigenschappen items below the same rows.
            AddEntity(
              globalState, executionOptions, sqlExecutionStep, encapsulation,
              path, fwPrefix, TableNameFwProfielschetsEigenschappen, "tablefunction", "{res:fenladex_efx_fw_profielschets_eigenschappen}", tableSuffix, "ds_fw_profielschets",
              null, null,
              false, null, null, null, null, null, // Reading
              "/soap11:Envelope/soap11:Body/dws:ds_fw_profielschets_result/dws:fields/dws:item",
              "/dws:fw_profiel_eigenschappen/dws:item",
              fw_profielschetsen_Parameters,
              spacePrefix,
              null,
              null,
              new SoapRowMapping("fw_profiel_", null, "fw_profiel_eigenschappen_item", "schets"));

            // Shared by Sollicitaties and SollicitatieMemos. Both datumgewijzigd and
            // datumtijdgewijzigd are present, with different descriptions.
            TableFunctionParameterList fw_sollicitatiesParameters = new TableFunctionParameterList(8);

            // Both registration numbers appear, and the flex worker one comes first.
            fw_sollicitatiesParameters.Add(globalState, executionOptions, "fwregistratienummer", StringParameterDataType, false, null, "Identification number (idnr) of the flex worker.");
            fw_sollicitatiesParameters.Add(globalState, executionOptions, "rlregistratienummer", StringParameterDataType, false, null, "Identification number (idnr) of the customer.");
            // datumgewijzigd is a datetime filter described by DescriptionRfDatumgewijzigd,
            // separate from the datumtijdgewijzigd at the end.
            fw_sollicitatiesParameters.Add(globalState, executionOptions, "datumgewijzigd", "datetime", false, null, DescriptionRfDatumgewijzigd);
            fw_sollicitatiesParameters.Add(globalState, executionOptions, "vanaf", StringParameterDataType, false, null, DescriptionWmVanaf);
            fw_sollicitatiesParameters.Add(globalState, executionOptions, "totenmet", StringParameterDataType, false, null, DescriptionWmTotenmet);
            // This is the last of six entries. Posting follows list order, so the change timestamp
            // is the last value sent.
            fw_sollicitatiesParameters.Add(globalState, executionOptions, "datumtijdgewijzigd", "datetime", false, null, DescriptionWmDatumtijdgewijzigd);

            // Registered under fwPrefix but calls the ds_rf_sollicitaties operation and maps rows
            // with rf_sollicitaties_.
            AddEntity(
              globalState, executionOptions, sqlExecutionStep, encapsulation,
              path, fwPrefix, TableNameFwSollicitaties, "tablefunction", "{res:fenladex_efx_fw_sollicataties}", tableSuffix, "ds_rf_sollicitaties",
              null, null,
              false, null, null, null, null, null, // Reading
              "/soap11:Envelope/soap11:Body/dws:ds_rf_sollicitaties_result/dws:fields/dws:item",
              null,
              fw_sollicitatiesParameters,
              spacePrefix,
              null,
              null, new SoapRowMapping("rf_sollicitaties_", null));

            // Uses the list shared with Sollicitaties as is, so unlike the customer-side memo
            // tables it adds no memorubrieken flag. Its child rows carry the label "sollicitatie".
            AddEntity(
              globalState, executionOptions, sqlExecutionStep, encapsulation,
              path, fwPrefix, TableNameFwSollicitatieMemos, "tablefunction", "{res:fenladex_efx_fw_sollicatatie_memos}", tableSuffix, "ds_rf_sollicitaties",
              null, null,
              false, null, null, null, null, null, // Reading
              "/soap11:Envelope/soap11:Body/dws:ds_rf_sollicitaties_result/dws:fields/dws:item",
              "/dws:rf_sollicitaties_memorubrieken/dws:item",
              fw_sollicitatiesParameters,
              spacePrefix,
              null,
              null,
              new SoapRowMapping("rf_sollicitaties_", null, "rf_sollicitaties_memorubrieken_item", "sollicitatie"));

            // Four filters: the customer number, the date range and the change timestamp.
            TableFunctionParameterList fw_aantekeningenParameters = new TableFunctionParameterList(4);

            fw_aantekeningenParameters.Add(globalState, executionOptions, "registratienummer", StringParameterDataType, false, null, "Identification number (idnr) of the customer.");
            fw_aantekeningenParameters.Add(globalState, executionOptions, "vanaf", StringParameterDataType, false, null, DescriptionWmVanaf);
            fw_aantekeningenParameters.Add(globalState, executionOptions, "totenmet", StringParameterDataType, false, null, DescriptionWmTotenmet);
            // The timestamp closes this list, after vanaf and totenmet.
            fw_aantekeningenParameters.Add(globalState, executionOptions, "datumtijdgewijzigd", "datetime", false, null, DescriptionWmDatumtijdgewijzigd);

            // Columns lose fw_aantekening_ in the singular, while the operation is
            // ds_fw_aantekeningen.
            AddEntity(
              globalState, executionOptions, sqlExecutionStep, encapsulation,
              path, fwPrefix, TableNameFwAantekeningen, "tablefunction", "{res:fenladex_efx_fw_aantekeningen}", tableSuffix, "ds_fw_aantekeningen",
              null, null,
              false, null, null, null, null, null, // Reading
              "/soap11:Envelope/soap11:Body/dws:ds_fw_aantekeningen_result/dws:fields/dws:item",
              null,
              fw_aantekeningenParameters,
              spacePrefix,
              null,
              null, new SoapRowMapping("fw_aantekening_", null));

            // The same four filters in the same order as the aantekeningen list, but a separate
            // object.
            TableFunctionParameterList fw_factuurgegevensParameters = new TableFunctionParameterList(4);

            fw_factuurgegevensParameters.Add(globalState, executionOptions, "registratienummer", StringParameterDataType, false, null, "Identification number (idnr) of the customer.");
            fw_factuurgegevensParameters.Add(globalState, executionOptions, "vanaf", StringParameterDataType, false, null, DescriptionWmVanaf);
            fw_factuurgegevensParameters.Add(globalState, executionOptions, "totenmet", StringParameterDataType, false, null, DescriptionWmTotenmet);
            fw_factuurgegevensParameters.Add(globalState, executionOptions, "datumtijdgewijzigd", "datetime", false, null, DescriptionWmDatumtijdgewijzigd);

            // The literal "Factuurgegevens", also used under rlPrefix. The rule strips
            // ds_fw_factuurgegevens_.
            AddEntity(
              globalState, executionOptions, sqlExecutionStep, encapsulation,
              path, fwPrefix, "Factuurgegevens", "tablefunction", "{res:fenladex_efx_fw_factuurgegevens}", tableSuffix, "ds_fw_factuurgegevens",
              null, null,
              false, null, null, null, null, null, // Reading
              "/soap11:Envelope/soap11:Body/dws:ds_fw_factuurgegevens_result/dws:fields/dws:item",
              null,
              fw_factuurgegevensParameters,
              spacePrefix,
              null,
              null, new SoapRowMapping("ds_fw_factuurgegevens_", null));

            // One filter, flagged true.
            TableFunctionParameterList fw_gewerkte_wekenParameters = new TableFunctionParameterList(1);

            fw_gewerkte_wekenParameters.Add(globalState, executionOptions, "registratienummer", StringParameterDataType, true, null, "Identification number (idnr) of the customer.");

            // The rule strips ds_fw_gewerkte_weken_, the operation name plus an underscore.
            AddEntity(
              globalState, executionOptions, sqlExecutionStep, encapsulation,
              path, fwPrefix, TableNameFwGewerkteWeken, "tablefunction", "{res:fenladex_efx_fw_gewerkte_weken}", tableSuffix, "ds_fw_gewerkte_weken",
              null, null,
              false, null, null, null, null, null, // Reading
              "/soap11:Envelope/soap11:Body/dws:ds_fw_gewerkte_weken_result/dws:fields/dws:item",
              null,
              fw_gewerkte_wekenParameters,
              spacePrefix,
              null,
              null, new SoapRowMapping("ds_fw_gewerkte_weken_", null));

            // fwregistratienummer is flagged true. opvolgwerknummer is optional.
            TableFunctionParameterList fw_opvolgwerk_wekenParameters = new TableFunctionParameterList(2);

            fw_opvolgwerk_wekenParameters.Add(globalState, executionOptions, "fwregistratienummer", StringParameterDataType, true, null, "Identification number (idnr) of the flex worker.");
            // opvolgwerknummer uses DescriptionWmOpvolgwerknummer and is not flagged.
            fw_opvolgwerk_wekenParameters.Add(globalState, executionOptions, "opvolgwerknummer", StringParameterDataType, false, null, DescriptionWmOpvolgwerknummer);

            // The rule strips the abbreviated ds_fw_oww_, so only columns that begin with that
            // text lose a prefix.
            AddEntity(
              globalState, executionOptions, sqlExecutionStep, encapsulation,
              path, fwPrefix, TableNameFwOpvolgwerkWeken, "tablefunction", "{res:fenladex_efx_fw_opvolgwerk_weken}", tableSuffix, "ds_fw_opvolgwerk_weken",
              null, null,
              false, null, null, null, null, null, // Reading
              "/soap11:Envelope/soap11:Body/dws:ds_fw_opvolgwerk_weken_result/dws:fields/dws:item",
              null,
              fw_opvolgwerk_wekenParameters,
              spacePrefix,
              null,
              null, new SoapRowMapping("ds_fw_oww_", null));

            // openstaand is a boolean with no default.
            TableFunctionParameterList fw_loonbeslagenParameters = new TableFunctionParameterList(5);

            fw_loonbeslagenParameters.Add(globalState, executionOptions, "registratienummer", StringParameterDataType, false, null, "Identification number (idnr) of the customer.");
            // openstaand comes second, between the customer number and the timestamp.
            fw_loonbeslagenParameters.Add(globalState, executionOptions, "openstaand", "boolean", false, null, DescriptionWmOpenstaand);
            fw_loonbeslagenParameters.Add(globalState, executionOptions, "datumtijdgewijzigd", "datetime", false, null, DescriptionWmDatumtijdgewijzigd);
            fw_loonbeslagenParameters.Add(globalState, executionOptions, "vanaf", StringParameterDataType, false, null, DescriptionWmVanaf);
            fw_loonbeslagenParameters.Add(globalState, executionOptions, "totenmet", StringParameterDataType, false, null, DescriptionWmTotenmet);

            // Columns lose fw_loonbeslag_ in the singular, while the operation is
            // ds_fw_loonbeslagen.
            AddEntity(
              globalState, executionOptions, sqlExecutionStep, encapsulation,
              path, fwPrefix, TableNameFwLoonbeslagen, "tablefunction", "{res:fenladex_efx_fw_loonbeslagen}", tableSuffix, "ds_fw_loonbeslagen",
              null, null,
              false, null, null, null, null, null, // Reading
              "/soap11:Envelope/soap11:Body/dws:ds_fw_loonbeslagen_result/dws:fields/dws:item",
              null,
              fw_loonbeslagenParameters,
              spacePrefix,
              null,
              null, new SoapRowMapping("fw_loonbeslag_", null));

            // The same four-filter shape as the aantekeningen and factuurgegevens lists, built
            // separately.
            TableFunctionParameterList fw_loonopgavenParameters = new TableFunctionParameterList(4);

            fw_loonopgavenParameters.Add(globalState, executionOptions, "registratienummer", StringParameterDataType, false, null, "Identification number (idnr) of the customer.");
            fw_loonopgavenParameters.Add(globalState, executionOptions, "vanaf", StringParameterDataType, false, null, DescriptionWmVanaf);
            fw_loonopgavenParameters.Add(globalState, executionOptions, "totenmet", StringParameterDataType, false, null, DescriptionWmTotenmet);
            fw_loonopgavenParameters.Add(globalState, executionOptions, "datumtijdgewijzigd", "datetime", false, null, DescriptionWmDatumtijdgewijzigd);

            // The operation is ds_fw_loonopgave in the singular, and the rule strips
            // fw_loonopgave_.
            AddEntity(
              globalState, executionOptions, sqlExecutionStep, encapsulation,
              path, fwPrefix, TableNameFwLoonopgaven, "tablefunction", "{res:fenladex_efx_fw_loonopgaven}", tableSuffix, "ds_fw_loonopgave",
              null, null,
              false, null, null, null, null, null, // Reading
              "/soap11:Envelope/soap11:Body/dws:ds_fw_loonopgave_result/dws:fields/dws:item",
              null,
              fw_loonopgavenParameters,
              spacePrefix,
              null,
              null, new SoapRowMapping("fw_loonopgave_", null));

            // Again the four-filter shape: registratienummer, the date range and the change
            // timestamp.
            TableFunctionParameterList fw_loontijdvakkenParameters = new TableFunctionParameterList(4);

            fw_loontijdvakkenParameters.Add(globalState, executionOptions, "registratienummer", StringParameterDataType, false, null, "Identification number (idnr) of the customer.");
            fw_loontijdvakkenParameters.Add(globalState, executionOptions, "vanaf", StringParameterDataType, false, null, DescriptionWmVanaf);
            fw_loontijdvakkenParameters.Add(globalState, executionOptions, "totenmet", StringParameterDataType, false, null, DescriptionWmTotenmet);
            fw_loontijdvakkenParameters.Add(globalState, executionOptions, "datumtijdgewijzigd", "datetime", false, null, DescriptionWmDatumtijdgewijzigd);

            // The operation is ds_fw_loontijdvak, and the rule strips fw_loontijdvak_.
            AddEntity(
              globalState, executionOptions, sqlExecutionStep, encapsulation,
              path, fwPrefix, TableNameFwLoontijdvakken, "tablefunction", "{res:fenladex_efx_fw_loontijdvakken}", tableSuffix, "ds_fw_loontijdvak",
              null, null,
              false, null, null, null, null, null, // Reading
              "/soap11:Envelope/soap11:Body/dws:ds_fw_loontijdvak_result/dws:fields/dws:item",
              null,
              fw_loontijdvakkenParameters,
              spacePrefix,
              null,
              null, new SoapRowMapping("fw_loontijdvak_", null));

            // alle defaults to true. The other six filters have no default.
            TableFunctionParameterList fw_plaatsing_sectorenParameters = new TableFunctionParameterList(7);

            // alle heads the list, so when it is posted it comes before the flex worker number.
            fw_plaatsing_sectorenParameters.Add(globalState, executionOptions, "alle", "boolean", false, true, DescriptionWmAlle);
            fw_plaatsing_sectorenParameters.Add(globalState, executionOptions, "fwregistratienummer", StringParameterDataType, false, null, "Identification number (idnr) of the flex worker.");
            // aanvraagnummer uses DescriptionFwAanvraagnummer, as do the placement tariff and pay
            // schedule lists and the rl aanvragen base list.
            fw_plaatsing_sectorenParameters.Add(globalState, executionOptions, "aanvraagnummer", StringParameterDataType, false, null, DescriptionFwAanvraagnummer);
            // aanvangsdatum is datetime and uses DescriptionWmAanvangsdatum.
            fw_plaatsing_sectorenParameters.Add(globalState, executionOptions, "aanvangsdatum", "datetime", false, null, DescriptionWmAanvangsdatum);
            fw_plaatsing_sectorenParameters.Add(globalState, executionOptions, "functienummer", StringParameterDataType, false, null, "Identification number (idnr) of the function.");
            fw_plaatsing_sectorenParameters.Add(globalState, executionOptions, "rlregistratienummer", StringParameterDataType, false, null, "Identification number (idnr) of the customer.");
            // leveringswijze is int32 and closes the list.
            fw_plaatsing_sectorenParameters.Add(globalState, executionOptions, "leveringswijze", "int32", false, null, DescriptionWmLeveringswijze);

            // The operation is ds_fw_plaatsing_sectoren, while the rule strips the shorter
            // fw_sector_.
            AddEntity(
              globalState, executionOptions, sqlExecutionStep, encapsulation,
              path, fwPrefix, TableNameFwSectoren, "tablefunction", "{res:fenladex_efx_fw_sectoren}", tableSuffix, "ds_fw_plaatsing_sectoren",
              null, null,
              false, null, null, null, null, null, // Reading
              "/soap11:Envelope/soap11:Body/dws:ds_fw_plaatsing_sectoren_result/dws:fields/dws:item",
              null,
              fw_plaatsing_sectorenParameters,
              spacePrefix,
              null,
              null, new SoapRowMapping("fw_sector_", null));

            // Capacity eight, one slot per filter below.
            TableFunctionParameterList fw_plaatsing_tariefschemasParameters = new TableFunctionParameterList(8);

            // sector and fwregistratienummer are flagged true.
            fw_plaatsing_tariefschemasParameters.Add(globalState, executionOptions, "sector", "int32", true, null, "Identification number (idnr) of the activity sector.");
            fw_plaatsing_tariefschemasParameters.Add(globalState, executionOptions, "fwregistratienummer", StringParameterDataType, true, null, "Identification number (idnr) of the flex worker.");
            fw_plaatsing_tariefschemasParameters.Add(globalState, executionOptions, "aanvraagnummer", StringParameterDataType, false, null, DescriptionFwAanvraagnummer);
            fw_plaatsing_tariefschemasParameters.Add(globalState, executionOptions, "rlregistratienummer", StringParameterDataType, false, null, "Identification number (idnr) of the customer.");
            fw_plaatsing_tariefschemasParameters.Add(globalState, executionOptions, "functienummer", StringParameterDataType, false, null, "Identification number (idnr) of the function.");
            // functiegroep uses DescriptionWmFunctiegroep, which the minimum wage list also uses.
            fw_plaatsing_tariefschemasParameters.Add(globalState, executionOptions, "functiegroep", StringParameterDataType, false, null, DescriptionWmFunctiegroep);
            // loonschaal is int32 here, unlike the minimum wage list.
            fw_plaatsing_tariefschemasParameters.Add(globalState, executionOptions, "loonschaal", "int32", false, null, DescriptionWmLoonschaal);
            // aanvangsdatum closes the list, after loonschaal.
            fw_plaatsing_tariefschemasParameters.Add(globalState, executionOptions, "aanvangsdatum", "datetime", false, null, DescriptionWmAanvangsdatum);

            // The literal "Tariefschemas", also used under rlPrefix. Columns lose
            // fw_tariefschema_.
            AddEntity(
              globalState, executionOptions, sqlExecutionStep, encapsulation,
              path, fwPrefix, "Tariefschemas", "tablefunction", "{res:fenladex_efx_fw_tariefschemas}", tableSuffix, "ds_fw_plaatsing_tariefschemas",
              null, null,
              false, null, null, null, null, null, // Reading
              "/soap11:Envelope/soap11:Body/dws:ds_fw_plaatsing_tariefschemas_result/dws:fields/dws:item",
              null,
              fw_plaatsing_tariefschemasParameters,
              spacePrefix,
              null,
              null, new SoapRowMapping("fw_tariefschema_", null));

            // loonschaal is flagged true and int32.
            TableFunctionParameterList fw_plaatsing_loonschemasParameters = new TableFunctionParameterList(5);

            fw_plaatsing_loonschemasParameters.Add(globalState, executionOptions, "loonschaal", "int32", true, null, DescriptionWmLoonschaal);
            // aanvraagnummer follows the flagged loonschaal.
            fw_plaatsing_loonschemasParameters.Add(globalState, executionOptions, "aanvraagnummer", StringParameterDataType, false, null, DescriptionFwAanvraagnummer);
            fw_plaatsing_loonschemasParameters.Add(globalState, executionOptions, "rlregistratienummer", StringParameterDataType, false, null, "Identification number (idnr) of the customer.");
            fw_plaatsing_loonschemasParameters.Add(globalState, executionOptions, "functienummer", StringParameterDataType, false, null, "Identification number (idnr) of the function.");
            // aanvangsdatum closes the list, as in the tariff list.
            fw_plaatsing_loonschemasParameters.Add(globalState, executionOptions, "aanvangsdatum", "datetime", false, null, DescriptionWmAanvangsdatum);

            // The literal "Loonschemas", also registered under wmPrefix and rlPrefix. Columns lose
            // fw_loonschema_.
            AddEntity(
              globalState, executionOptions, sqlExecutionStep, encapsulation,
              path, fwPrefix, "Loonschemas", "tablefunction", "{res:fenladex_efx_fw_loonschemas}", tableSuffix, "ds_fw_plaatsing_loonschemas",
              null, null,
              false, null, null, null, null, null, // Reading
              "/soap11:Envelope/soap11:Body/dws:ds_fw_plaatsing_loonschemas_result/dws:fields/dws:item",
              null,
              fw_plaatsing_loonschemasParameters,
              spacePrefix,
              null,
              null, new SoapRowMapping("fw_loonschema_", null));

            // Four optional filters: two registration numbers and the date range.
            TableFunctionParameterList fw_opleidingenParameters = new TableFunctionParameterList(4);

            fw_opleidingenParameters.Add(globalState, executionOptions, "fwregistratienummer", StringParameterDataType, false, null, "Identification number (idnr) of the flex worker.");
            fw_opleidingenParameters.Add(globalState, executionOptions, "rlregistratienummer", StringParameterDataType, false, null, "Identification number (idnr) of the customer.");
            fw_opleidingenParameters.Add(globalState, executionOptions, "vanaf", StringParameterDataType, false, null, DescriptionWmVanaf);
            // totenmet closes the list. This list has no change-timestamp filter.
            fw_opleidingenParameters.Add(globalState, executionOptions, "totenmet", StringParameterDataType, false, null, DescriptionWmTotenmet);

            // The literal "Opleidingen". Columns lose fw_opleiding_.
            AddEntity(
              globalState, executionOptions, sqlExecutionStep, encapsulation,
              path, fwPrefix, "Opleidingen", "tablefunction", "{res:fenladex_efx_fw_opleidingen}", tableSuffix, "ds_fw_opleidingen",
              null, null,
              false, null, null, null, null, null, // Reading
              "/soap11:Envelope/soap11:Body/dws:ds_fw_opleidingen_result/dws:fields/dws:item",
              null,
              fw_opleidingenParameters,
              spacePrefix,
              null,
              null, new SoapRowMapping("fw_opleiding_", null));

            // fnregistratienummer carries the function description, not the customer description.
            TableFunctionParameterList fw_werkervaringenParameters = new TableFunctionParameterList(4);

            fw_werkervaringenParameters.Add(globalState, executionOptions, "fwregistratienummer", StringParameterDataType, false, null, "Identification number (idnr) of the flex worker.");
            fw_werkervaringenParameters.Add(globalState, executionOptions, "fnregistratienummer", StringParameterDataType, false, null, "Identification number (idnr) of the function.");
            fw_werkervaringenParameters.Add(globalState, executionOptions, "vanaf", StringParameterDataType, false, null, DescriptionWmVanaf);
            fw_werkervaringenParameters.Add(globalState, executionOptions, "totenmet", StringParameterDataType, false, null, DescriptionWmTotenmet);

            // Columns lose fw_werkervaring_ in the singular.
            AddEntity(
              globalState, executionOptions, sqlExecutionStep, encapsulation,
              path, fwPrefix, TableNameFwWerkervaringen, "tablefunction", "{res:fenladex_efx_fw_werkervaringen}", tableSuffix, "ds_fw_werkervaringen",
              null, null,
              false, null, null, null, null, null, // Reading
              "/soap11:Envelope/soap11:Body/dws:ds_fw_werkervaringen_result/dws:fields/dws:item",
              null,
              fw_werkervaringenParameters,
              spacePrefix,
              null,
              null, new SoapRowMapping("fw_werkervaring_", null));

            // jaar and week are both flagged true. looncomponent is a string here.
            TableFunctionParameterList fw_loonjournaalParameters = new TableFunctionParameterList(10);

            fw_loonjournaalParameters.Add(globalState, executionOptions, "jaar", "int32", true, null, DescriptionWmJaar);
            fw_loonjournaalParameters.Add(globalState, executionOptions, "week", "int32", true, null, DescriptionWmWeek);
            // registratienummer follows the two flagged period filters and is optional.
            fw_loonjournaalParameters.Add(globalState, executionOptions, "registratienummer", StringParameterDataType, false, null, "Identification number (idnr) of the customer.");
            fw_loonjournaalParameters.Add(globalState, executionOptions, "loonspecificatienummer", StringParameterDataType, false, null, DescriptionWmLoonspecificatienummer);
            fw_loonjournaalParameters.Add(globalState, executionOptions, "looncomponent", StringParameterDataType, false, null, DescriptionWmLooncomponent);
            fw_loonjournaalParameters.Add(globalState, executionOptions, "vanaf", StringParameterDataType, false, null, DescriptionWmVanaf);
            fw_loonjournaalParameters.Add(globalState, executionOptions, "totenmet", StringParameterDataType, false, null, DescriptionWmTotenmet);
            // The change timestamp is the last value posted when it is given.
            fw_loonjournaalParameters.Add(globalState, executionOptions, "datumtijdgewijzigd", "datetime", false, null, DescriptionWmDatumtijdgewijzigd);

            // The rule strips the short lj_, so every column that begins with those three
            // characters is shortened.
            AddEntity(
              globalState, executionOptions, sqlExecutionStep, encapsulation,
              path, fwPrefix, TableNameFwLoonjournaal, "tablefunction", "{res:fenladex_efx_fw_loonjournaal}", tableSuffix, "ds_fw_loonjournaal",
              null, null,
              false, null, null, null, null, null, // Reading
              "/soap11:Envelope/soap11:Body/dws:ds_fw_loonjournaal_result/dws:fields/dws:item",
              null,
              fw_loonjournaalParameters,
              spacePrefix,
              null,
              null, new SoapRowMapping("lj_", null));

            // jaar and week are flagged true, as for the pay journal.
            TableFunctionParameterList fw_journaalpostenParameters = new TableFunctionParameterList(5);

            fw_journaalpostenParameters.Add(globalState, executionOptions, "jaar", "int32", true, null, DescriptionWmJaar);
            fw_journaalpostenParameters.Add(globalState, executionOptions, "week", "int32", true, null, DescriptionWmWeek);
            fw_journaalpostenParameters.Add(globalState, executionOptions, "vanaf", StringParameterDataType, false, null, DescriptionWmVanaf);
            fw_journaalpostenParameters.Add(globalState, executionOptions, "totenmet", StringParameterDataType, false, null, DescriptionWmTotenmet);
            fw_journaalpostenParameters.Add(globalState, executionOptions, "datumtijdgewijzigd", "datetime", false, null, DescriptionWmDatumtijdgewijzigd);

            // The rule strips jpg_, a four-character prefix, from each column that begins with it.
            AddEntity(
              globalState, executionOptions, sqlExecutionStep, encapsulation,
              path, fwPrefix, TableNameFwJournaalposten, "tablefunction", "{res:fenladex_efx_fw_journaalposten}", tableSuffix, "ds_fw_journaalposten",
              null, null,
              false, null, null, null, null, null, // Reading
              "/soap11:Envelope/soap11:Body/dws:ds_fw_journaalposten_result/dws:fields/dws:item",
              null,
              fw_journaalpostenParameters,
              spacePrefix,
              null,
              null, new SoapRowMapping("jpg_", null));

            // Reservations filters: registration number, the vanaf/totenmet pair and the change
            // timestamp.
            TableFunctionParameterList fw_reserveringenParameters = new TableFunctionParameterList(4);

            fw_reserveringenParameters.Add(globalState, executionOptions, "registratienummer", StringParameterDataType, false, null, "Identification number (idnr) of the customer.");
            fw_reserveringenParameters.Add(globalState, executionOptions, "vanaf", StringParameterDataType, false, null, DescriptionWmVanaf);
            fw_reserveringenParameters.Add(globalState, executionOptions, "totenmet", StringParameterDataType, false, null, DescriptionWmTotenmet);
            fw_reserveringenParameters.Add(globalState, executionOptions, "datumtijdgewijzigd", "datetime", false, null, DescriptionWmDatumtijdgewijzigd);

            // The rule strips fw_res_, a shortened form of the operation name ds_fw_reserveringen.
            AddEntity(
              globalState, executionOptions, sqlExecutionStep, encapsulation,
              path, fwPrefix, TableNameFwReserveringen, "tablefunction", "{res:fenladex_efx_fw_reserveringen}", tableSuffix, "ds_fw_reserveringen",
              null, null,
              false, null, null, null, null, null, // Reading
              "/soap11:Envelope/soap11:Body/dws:ds_fw_reserveringen_result/dws:fields/dws:item",
              null,
              fw_reserveringenParameters,
              spacePrefix,
              null,
              null, new SoapRowMapping("fw_res_", null));

            // datumgeldigheid and datumtijdgewijzigd are both datetime.
            TableFunctionParameterList fw_uitruilParameters = new TableFunctionParameterList(5);

            fw_uitruilParameters.Add(globalState, executionOptions, "registratienummer", StringParameterDataType, false, null, "Identification number (idnr) of the customer.");
            fw_uitruilParameters.Add(globalState, executionOptions, "datumgeldigheid", "datetime", false, null, DescriptionWmDatumgeldigheid);
            fw_uitruilParameters.Add(globalState, executionOptions, "datumtijdgewijzigd", "datetime", false, null, DescriptionWmDatumtijdgewijzigd);
            fw_uitruilParameters.Add(globalState, executionOptions, "vanaf", StringParameterDataType, false, null, DescriptionWmVanaf);
            fw_uitruilParameters.Add(globalState, executionOptions, "totenmet", StringParameterDataType, false, null, DescriptionWmTotenmet);

            // The operation is ds_fw_et_uitruil, and the rule strips fw_et_uitruil_.
            AddEntity(
              globalState, executionOptions, sqlExecutionStep, encapsulation,
              path, fwPrefix, TableNameFwEtUitruil, "tablefunction", "{res:fenladex_efx_fw_et_uitruil}", tableSuffix, "ds_fw_et_uitruil",
              null, null,
              false, null, null, null, null, null, // Reading
              "/soap11:Envelope/soap11:Body/dws:ds_fw_et_uitruil_result/dws:fields/dws:item",
              null,
              fw_uitruilParameters,
              spacePrefix,
              null,
              null, new SoapRowMapping("fw_et_uitruil_", null));

            // Five filters, with status last.
            TableFunctionParameterList fw_beloningenParameters = new TableFunctionParameterList(5);

            fw_beloningenParameters.Add(globalState, executionOptions, "registratienummer", StringParameterDataType, false, null, "Identification number (idnr) of the customer.");
            fw_beloningenParameters.Add(globalState, executionOptions, "vanaf", StringParameterDataType, false, null, DescriptionWmVanaf);
            fw_beloningenParameters.Add(globalState, executionOptions, "totenmet", StringParameterDataType, false, null, DescriptionWmTotenmet);
            fw_beloningenParameters.Add(globalState, executionOptions, "datumtijdgewijzigd", "datetime", false, null, DescriptionWmDatumtijdgewijzigd);
            // status is int32 and described by DescriptionRecordStatus.
            fw_beloningenParameters.Add(globalState, executionOptions, "status", "int32", false, null, DescriptionRecordStatus);

            // The operation is ds_fw_vaste_beloningen, while the rule strips the shorter
            // fw_beloning_.
            AddEntity(
              globalState, executionOptions, sqlExecutionStep, encapsulation,
              path, fwPrefix, TableNameFwVasteBeloningen, "tablefunction", "{res:fenladex_efx_fw_vaste_beloningen}", tableSuffix, "ds_fw_vaste_beloningen",
              null, null,
              false, null, null, null, null, null, // Reading
              "/soap11:Envelope/soap11:Body/dws:ds_fw_vaste_beloningen_result/dws:fields/dws:item",
              null,
              fw_beloningenParameters,
              spacePrefix,
              null,
              null, new SoapRowMapping("fw_beloning_", null));

            // datum is datetime, while jaar and periode are int32.
            TableFunctionParameterList fw_verrekeningenParameters = new TableFunctionParameterList(6);

            fw_verrekeningenParameters.Add(globalState, executionOptions, "registratienummer", StringParameterDataType, false, null, "Identification number (idnr) of the customer.");
            // datum is datetime and uses DescriptionWmDatum.
            fw_verrekeningenParameters.Add(globalState, executionOptions, "datum", "datetime", false, null, DescriptionWmDatum);
            fw_verrekeningenParameters.Add(globalState, executionOptions, "jaar", "int32", false, null, DescriptionWmJaar);
            // periode reuses the inline "Period number." text.
            fw_verrekeningenParameters.Add(globalState, executionOptions, "periode", "int32", false, null, "Period number.");
            fw_verrekeningenParameters.Add(globalState, executionOptions, "vanaf", StringParameterDataType, false, null, DescriptionWmVanaf);
            fw_verrekeningenParameters.Add(globalState, executionOptions, "totenmet", StringParameterDataType, false, null, DescriptionWmTotenmet);

            // Columns lose fw_verrekening_ in the singular.
            AddEntity(
              globalState, executionOptions, sqlExecutionStep, encapsulation,
              path, fwPrefix, TableNameFwVerrekeningen, "tablefunction", "{res:fenladex_efx_fw_verrekeningen}", tableSuffix, "ds_fw_verrekeningen",
              null, null,
              false, null, null, null, null, null, // Reading
              "/soap11:Envelope/soap11:Body/dws:ds_fw_verrekeningen_result/dws:fields/dws:item",
              null,
              fw_verrekeningenParameters,
              spacePrefix,
              null,
              null, new SoapRowMapping("fw_verrekening_", null));

            // registratienummer is flagged true here, which sets this list apart from the other
            // flex worker lists.
            TableFunctionParameterList fw_voorschottenParameters = new TableFunctionParameterList(6);

            fw_voorschottenParameters.Add(globalState, executionOptions, "registratienummer", StringParameterDataType, true, null, "Identification number (idnr) of the customer.");
            // declaratie is a string identifier with the inline declaration text.
            fw_voorschottenParameters.Add(globalState, executionOptions, "declaratie", StringParameterDataType, false, null, "Identification number (idnr) of the declaration.");
            // voorschotnummer uses DescriptionFwVoorschotnummer and is the last of the three
            // entries.
            fw_voorschottenParameters.Add(globalState, executionOptions, "voorschotnummer", StringParameterDataType, false, null, DescriptionFwVoorschotnummer);

            // The operation is ds_fw_voorschot, and the rule strips ds_fw_voorschot_, the
            // operation name plus an underscore.
            AddEntity(
              globalState, executionOptions, sqlExecutionStep, encapsulation,
              path, fwPrefix, TableNameFwVoorschotten, "tablefunction", "{res:fenladex_efx_fw_voorschotten}", tableSuffix, "ds_fw_voorschot",
              null, null,
              false, null, null, null, null, null, // Reading
              "/soap11:Envelope/soap11:Body/dws:ds_fw_voorschot_result/dws:fields/dws:item",
              null,
              fw_voorschottenParameters,
              spacePrefix,
              null,
              null, new SoapRowMapping("ds_fw_voorschot_", null));

            // Five filters. datumgeldigheid and datumtijdgewijzigd are both datetime.
            TableFunctionParameterList fw_verzekeringenParameters = new TableFunctionParameterList(5);

            fw_verzekeringenParameters.Add(globalState, executionOptions, "registratienummer", StringParameterDataType, false, null, "Identification number (idnr) of the customer.");
            fw_verzekeringenParameters.Add(globalState, executionOptions, "datumgeldigheid", "datetime", false, null, DescriptionWmDatumgeldigheid);
            fw_verzekeringenParameters.Add(globalState, executionOptions, "datumtijdgewijzigd", "datetime", false, null, DescriptionWmDatumtijdgewijzigd);
            fw_verzekeringenParameters.Add(globalState, executionOptions, "vanaf", StringParameterDataType, false, null, DescriptionWmVanaf);
            fw_verzekeringenParameters.Add(globalState, executionOptions, "totenmet", StringParameterDataType, false, null, DescriptionWmTotenmet);

            // The literal "Verzekeringen", also registered under wmPrefix. The operation is
            // ds_fw_verzekering, and the rule strips fw_verzekering_.
            AddEntity(
              globalState, executionOptions, sqlExecutionStep, encapsulation,
              path, fwPrefix, "Verzekeringen", "tablefunction", "{res:fenladex_efx_fw_verzekeringen}", tableSuffix, "ds_fw_verzekering",
              null, null,
              false, null, null, null, null, null, // Reading
              "/soap11:Envelope/soap11:Body/dws:ds_fw_verzekering_result/dws:fields/dws:item",
              null,
              fw_verzekeringenParameters,
              spacePrefix,
              null,
              null, new SoapRowMapping("fw_verzekering_", null));

            // The same five filters in the same order as the insurance list just above, built as a
            // separate object.
            TableFunctionParameterList fw_wwpremiesParameters = new TableFunctionParameterList(6);

            fw_wwpremiesParameters.Add(globalState, executionOptions, "registratienummer", StringParameterDataType, false, null, "Identification number (idnr) of the customer.");
            fw_wwpremiesParameters.Add(globalState, executionOptions, "datumgeldigheid", "datetime", false, null, DescriptionWmDatumgeldigheid);
            fw_wwpremiesParameters.Add(globalState, executionOptions, "datumtijdgewijzigd", "datetime", false, null, DescriptionWmDatumtijdgewijzigd);
            fw_wwpremiesParameters.Add(globalState, executionOptions, "vanaf", StringParameterDataType, false, null, DescriptionWmVanaf);
            fw_wwpremiesParameters.Add(globalState, executionOptions, "totenmet", StringParameterDataType, false, null, DescriptionWmTotenmet);

            // The operation is ds_fw_wwpremie, and columns lose fw_wwpremie_.
            AddEntity(
              globalState, executionOptions, sqlExecutionStep, encapsulation,
              path, fwPrefix, TableNameFwWwpremies, "tablefunction", "{res:fenladex_efx_fw_wwpremies}", tableSuffix, "ds_fw_wwpremie",
              null, null,
              false, null, null, null, null, null, // Reading
              "/soap11:Envelope/soap11:Body/dws:ds_fw_wwpremie_result/dws:fields/dws:item",
              null,
              fw_wwpremiesParameters,
              spacePrefix,
              null,
              null, new SoapRowMapping("fw_wwpremie_", null));

            // nummer, middeltype and soort are all int32 here.
            TableFunctionParameterList fw_middelenParameters = new TableFunctionParameterList(7);

            fw_middelenParameters.Add(globalState, executionOptions, "registratienummer", StringParameterDataType, false, null, "Identification number (idnr) of the customer.");
            fw_middelenParameters.Add(globalState, executionOptions, "datumtijdgewijzigd", "datetime", false, null, DescriptionWmDatumtijdgewijzigd);
            fw_middelenParameters.Add(globalState, executionOptions, "vanaf", StringParameterDataType, false, null, DescriptionWmVanaf);
            fw_middelenParameters.Add(globalState, executionOptions, "totenmet", StringParameterDataType, false, null, DescriptionWmTotenmet);
            fw_middelenParameters.Add(globalState, executionOptions, "middeltype", "int32", false, null, DescriptionWmMiddeltype);
            fw_middelenParameters.Add(globalState, executionOptions, "soort", "int32", false, null, DescriptionWmMiddelsoort);
            fw_middelenParameters.Add(globalState, executionOptions, "nummer", "int32", false, null, DescriptionWmMiddelnr);

            // The literal "Middelen", also registered under wmPrefix. Columns lose fw_middel_.
            AddEntity(
              globalState, executionOptions, sqlExecutionStep, encapsulation,
              path, fwPrefix, "Middelen", "tablefunction", "{res:fenladex_efx_fw_middelen}", tableSuffix, "ds_fw_middelen",
              null, null,
              false, null, null, null, null, null, // Reading
              "/soap11:Envelope/soap11:Body/dws:ds_fw_middelen_result/dws:fields/dws:item",
              null,
              fw_middelenParameters,
              spacePrefix,
              null,
              null, new SoapRowMapping("fw_middel_", null));


            // From here on, entities are registered under RlPrefix.
            string rlPrefix = RlPrefix;

            // Base filter list for the bedrijfsgegevens entities, with eight entries. Six child
            // tables reuse it as is and the memo list is copied from it, so a change here reaches
            // all eight entities.
            TableFunctionParameterList rl_bedrijfsgegevensParameters = new TableFunctionParameterList(10);

            // registratienummer leads the base list, so it is also the first filter of every
            // bedrijfsgegevens child table.
            rl_bedrijfsgegevensParameters.Add(globalState, executionOptions, "registratienummer", StringParameterDataType, false, null, "Identification number (idnr) of the customer.");
            rl_bedrijfsgegevensParameters.Add(globalState, executionOptions, "datumtijdgewijzigd", "datetime", false, null, DescriptionWmDatumtijdgewijzigd);

            // memonummer, vanaf and totenmet follow, as in the flex worker base list.
            rl_bedrijfsgegevensParameters.Add(globalState, executionOptions, "memonummer", StringParameterDataType, false, null, DescriptionWmMemoNummerForMemoInzage);
            rl_bedrijfsgegevensParameters.Add(globalState, executionOptions, "vanaf", StringParameterDataType, false, null, DescriptionWmVanaf);
            rl_bedrijfsgegevensParameters.Add(globalState, executionOptions, "totenmet", StringParameterDataType, false, null, DescriptionWmTotenmet);
            // debiteurennummer uses DescriptionRlDebiteurennummer.
            rl_bedrijfsgegevensParameters.Add(globalState, executionOptions, "debiteurennummer", StringParameterDataType, false, null, DescriptionRlDebiteurennummer);
            // status is int32 and described by DescriptionRlStatus.
            rl_bedrijfsgegevensParameters.Add(globalState, executionOptions, "status", "int32", false, null, DescriptionRlStatus);
            // inschrijfdatum is the eighth and last base entry and reuses
            // DescriptionFwInschrijfdatum.
            rl_bedrijfsgegevensParameters.Add(globalState, executionOptions, "inschrijfdatum", "datetime", false, null, DescriptionFwInschrijfdatum);

            // The parent row source for the bedrijfsgegevens child tables, all of which call
            // ds_rl_bedrijfsgegevens with the same row XPath.
            AddEntity(
              globalState, executionOptions, sqlExecutionStep, encapsulation,
              path, rlPrefix, TableNameRlBedrijfsgegevens, "tablefunction", "{res:fenladex_efx_rl_bedrijfsgegevens}", tableSuffix, "ds_rl_bedrijfsgegevens",
              null, null,
              false, null, null, null, null, null, // Reading
              "/soap11:Envelope/soap11:Body/dws:ds_rl_bedrijfsgegevens_result/dws:fields/dws:item",
              null,
              rl_bedrijfsgegevensParameters,
              spacePrefix,
              null,
              null, new SoapRowMapping("rl_bedrijfsgegevens_", null));

            // Nested communicatie items. All bedrijfsgegevens child tables share the label
            // "bedrijf".
            AddEntity(
              globalState, executionOptions, sqlExecutionStep, encapsulation,
              path, rlPrefix, TableNameRlBedrijfsgegevensCommunicatie, "tablefunction", "{res:fenladex_efx_rl_bedrijfsgegeven_communicatie}", tableSuffix, "ds_rl_bedrijfsgegevens",
              null, null,
              false, null, null, null, null, null, // Reading
              "/soap11:Envelope/soap11:Body/dws:ds_rl_bedrijfsgegevens_result/dws:fields/dws:item",
              "/dws:rl_bedrijfsgegevens_communicatie/dws:item",
              rl_bedrijfsgegevensParameters,
              spacePrefix,
              null,
              null,
              new SoapRowMapping("rl_bedrijfsgegevens_", null, "rl_bedrijfsgegevens_communicatie_item", "bedrijf"));

            // Nested businessunits items below each company row.
            AddEntity(
              globalState, executionOptions, sqlExecutionStep, encapsulation,
              path, rlPrefix, TableNameRlBedrijfsgegevensBusinessUnits, "tablefunction", "{res:fenladex_efx_rl_bedrijfsgegeven_business_units}", tableSuffix, "ds_rl_bedrijfsgegevens",
              null, null,
              false, null, null, null, null, null, // Reading
              "/soap11:Envelope/soap11:Body/dws:ds_rl_bedrijfsgegevens_result/dws:fields/dws:item",
              "/dws:rl_bedrijfsgegevens_businessunits/dws:item",
              rl_bedrijfsgegevensParameters,
              spacePrefix,
              null,
              null,
              new SoapRowMapping("rl_bedrijfsgegevens_", null, "rl_bedrijfsgegevens_businessunits_item", "bedrijf"));

            // Nested specialismen items below each company row.
            AddEntity(
              globalState, executionOptions, sqlExecutionStep, encapsulation,
              path, rlPrefix, TableNameRlBedrijfsgegevensSpecialismen, "tablefunction", "{res:fenladex_efx_rl_bedrijfsgegeven_specialismen}", tableSuffix, "ds_rl_bedrijfsgegevens",
              null, null,
              false, null, null, null, null, null, // Reading
              "/soap11:Envelope/soap11:Body/dws:ds_rl_bedrijfsgegevens_result/dws:fields/dws:item",
              "/dws:rl_bedrijfsgegevens_specialismen/dws:item",
              rl_bedrijfsgegevensParameters,
              spacePrefix,
              null,
              null,
              new SoapRowMapping("rl_bedrijfsgegevens_", null, "rl_bedrijfsgegevens_specialismen_item", "bedrijf"));

            // Sized from the base count plus one flag: 8 + 1 = 9.
            TableFunctionParameterList rl_bedrijfsgegevens_memos_Parameters = new TableFunctionParameterList(rl_bedrijfsgegevensParameters.Count + 1);

            // Must come after the last Add on the base list.
            rl_bedrijfsgegevens_memos_Parameters.AddRange(globalState, executionOptions, rl_bedrijfsgegevensParameters);

            // Defaults to true.
            rl_bedrijfsgegevens_memos_Parameters.Add(globalState, executionOptions, "memorubrieken", "boolean", false, true, DescriptionWmMemoRubrieken);

            // The only bedrijfsgegevens child table with its own extended list.
            AddEntity(
              globalState, executionOptions, sqlExecutionStep, encapsulation,
              path, rlPrefix, TableNameRlBedrijfsgegevensMemos, "tablefunction", "{res:fenladex_efx_rl_bedrijfsgegeven_memos}", tableSuffix, "ds_rl_bedrijfsgegevens",
              null, null,
              false, null, null, null, null, null, // Reading
              "/soap11:Envelope/soap11:Body/dws:ds_rl_bedrijfsgegevens_result/dws:fields/dws:item",
              "/dws:rl_bedrijfsgegevens_memorubrieken/dws:item",
              rl_bedrijfsgegevens_memos_Parameters,
              spacePrefix,
              null,
              null,
              new SoapRowMapping("rl_bedrijfsgegevens_", null, "rl_bedrijfsgegevens_memorubrieken_item", "bedrijf"));

            // Nested cao items below each company row.
            AddEntity(
              globalState, executionOptions, sqlExecutionStep, encapsulation,
              path, rlPrefix, TableNameRlBedrijfsgegevensCaos, "tablefunction", "{res:fenladex_efx_rl_bedrijfsgegeven_coas}", tableSuffix, "ds_rl_bedrijfsgegevens",
              null, null,
              false, null, null, null, null, null, // Reading
              "/soap11:Envelope/soap11:Body/dws:ds_rl_bedrijfsgegevens_result/dws:fields/dws:item",
              "/dws:rl_bedrijfsgegevens_cao/dws:item",
              rl_bedrijfsgegevensParameters,
              spacePrefix,
              null,
              null,
              new SoapRowMapping("rl_bedrijfsgegevens_", null, "rl_bedrijfsgegevens_cao_item", "bedrijf"));


            // Reads the accorderen_decl items, so the element name differs from the entity name.
            AddEntity(
              globalState, executionOptions, sqlExecutionStep, encapsulation,
              path, rlPrefix, TableNameRlBedrijfsgegevensAccorderingsopties, "tablefunction", "{res:fenladex_efx_rl_bedrijfsgegeven_accorderingsopties}", tableSuffix, "ds_rl_bedrijfsgegevens",
              null, null,
              false, null, null, null, null, null, // Reading
              "/soap11:Envelope/soap11:Body/dws:ds_rl_bedrijfsgegevens_result/dws:fields/dws:item",
              "/dws:rl_bedrijfsgegevens_accorderen_decl/dws:item",
              rl_bedrijfsgegevensParameters,
              spacePrefix,
              null,
              null,
              new SoapRowMapping("rl_bedrijfsgegevens_", null, "rl_bedrijfsgegevens_accorderen_decl_item", "bedrijf"));

            // Reads the samenwerking items below each company row.
            AddEntity(
              globalState, executionOptions, sqlExecutionStep, encapsulation,
              path, rlPrefix, TableNameRlBedrijfsgegevensSamenwerkingen, "tablefunction", "{res:fenladex_efx_rl_bedrijfsgegeven_samenwerkingen}", tableSuffix, "ds_rl_bedrijfsgegevens",
              null, null,
              false, null, null, null, null, null, // Reading
              "/soap11:Envelope/soap11:Body/dws:ds_rl_bedrijfsgegevens_result/dws:fields/dws:item",
              "/dws:rl_bedrijfsgegevens_samenwerking/dws:item",
              rl_bedrijfsgegevensParameters,
              spacePrefix,
              null,
              null,
              new SoapRowMapping("rl_bedrijfsgegevens_", null, "rl_bedrijfsgegevens_samenwerking_item", "bedrijf"));

            // The customer number is named relatieregistratienummer here, not registratienummer.
            TableFunctionParameterList rl_contactpersonenParameters = new TableFunctionParameterList(5);

            rl_contactpersonenParameters.Add(globalState, executionOptions, "relatieregistratienummer", StringParameterDataType, false, null, "Identification number (idnr) of the customer.");
            // contactpersoonsnummer uses DescriptionWmContactpersoonBijRelatie, the description of
            // cpregistratienummer in the template lists.
            rl_contactpersonenParameters.Add(globalState, executionOptions, "contactpersoonsnummer", StringParameterDataType, false, null, DescriptionWmContactpersoonBijRelatie);
            rl_contactpersonenParameters.Add(globalState, executionOptions, "datumtijdgewijzigd", "datetime", false, null, DescriptionWmDatumtijdgewijzigd);
            rl_contactpersonenParameters.Add(globalState, executionOptions, "vanaf", StringParameterDataType, false, null, DescriptionWmVanaf);
            rl_contactpersonenParameters.Add(globalState, executionOptions, "totenmet", StringParameterDataType, false, null, DescriptionWmTotenmet);

            // Columns lose rl_contactpersonen_, which matches the operation name
            // ds_rl_contactpersonen.
            AddEntity(
              globalState, executionOptions, sqlExecutionStep, encapsulation,
              path, rlPrefix, TableNameRlContactpersonen, "tablefunction", "{res:fenladex_efx_rl_contactpersonen}", tableSuffix, "ds_rl_contactpersonen",
              null, null,
              false, null, null, null, null, null, // Reading
              "/soap11:Envelope/soap11:Body/dws:ds_rl_contactpersonen_result/dws:fields/dws:item",
              null,
              rl_contactpersonenParameters,
              spacePrefix,
              null,
              null, new SoapRowMapping("rl_contactpersonen_", null));

            // Two invoice identifiers, factuuridnummer and factuurnummer, each with its own
            // description.
            TableFunctionParameterList rl_factuurgegevensParameters = new TableFunctionParameterList(6);

            rl_factuurgegevensParameters.Add(globalState, executionOptions, "factuuridnummer", StringParameterDataType, false, null, DescriptionWmFactuuridnummer);
            rl_factuurgegevensParameters.Add(globalState, executionOptions, "factuurnummer", StringParameterDataType, false, null, DescriptionWmFactuurnummer);
            // registratienummer comes after the two invoice identifiers.
            rl_factuurgegevensParameters.Add(globalState, executionOptions, "registratienummer", StringParameterDataType, false, null, "Identification number (idnr) of the customer.");
            rl_factuurgegevensParameters.Add(globalState, executionOptions, "datumtijdgewijzigd", "datetime", false, null, DescriptionWmDatumtijdgewijzigd);
            rl_factuurgegevensParameters.Add(globalState, executionOptions, "vanaf", StringParameterDataType, false, null, DescriptionWmVanaf);
            rl_factuurgegevensParameters.Add(globalState, executionOptions, "totenmet", StringParameterDataType, false, null, DescriptionWmTotenmet);

            // The literal "Factuurgegevens", also used under fwPrefix. The rule strips
            // ds_rl_factuurgegevens_.
            AddEntity(
              globalState, executionOptions, sqlExecutionStep, encapsulation,
              path, rlPrefix, "Factuurgegevens", "tablefunction", "{res:fenladex_efx_rl_factuurgegevens}", tableSuffix, "ds_rl_factuurgegevens",
              null, null,
              false, null, null, null, null, null, // Reading
              "/soap11:Envelope/soap11:Body/dws:ds_rl_factuurgegevens_result/dws:fields/dws:item",
              null,
              rl_factuurgegevensParameters,
              spacePrefix,
              null,
              null, new SoapRowMapping("ds_rl_factuurgegevens_", null));

            // One filter, flagged true.
            TableFunctionParameterList rl_factuur_pdfParameters = new TableFunctionParameterList(1);

            // factuuridnummer uses the same description as in the invoice data list, where it is
            // optional.
            rl_factuur_pdfParameters.Add(globalState, executionOptions, "factuuridnummer", StringParameterDataType, true, null, DescriptionWmFactuuridnummer);

            // Calls ds_rl_factuur. The row XPath ends at dws:fields and no row mapping is passed.
            AddEntity(
              globalState, executionOptions, sqlExecutionStep, encapsulation,
              path, rlPrefix, TableNameRlFactuurPdf, "tablefunction", "{res:fenladex_efx_rl_factuur_pdf}", tableSuffix, "ds_rl_factuur",
              null, null,
              false, null, null, null, null, null, // Reading
              "/soap11:Envelope/soap11:Body/dws:ds_rl_factuur_result/dws:fields",
              null,
              rl_factuur_pdfParameters,
              spacePrefix,
              null,
              null,
              null);

            // gefactureerd is a boolean with no default.
            TableFunctionParameterList rl_handfactuur_regelsParameters = new TableFunctionParameterList(5);

            rl_handfactuur_regelsParameters.Add(globalState, executionOptions, "registratienummer", StringParameterDataType, false, null, "Identification number (idnr) of the customer.");
            rl_handfactuur_regelsParameters.Add(globalState, executionOptions, "datumtijdgewijzigd", "datetime", false, null, DescriptionWmDatumtijdgewijzigd);
            rl_handfactuur_regelsParameters.Add(globalState, executionOptions, "gefactureerd", "boolean", false, null, DescriptionRlGefactureerd);
            rl_handfactuur_regelsParameters.Add(globalState, executionOptions, "vanaf", StringParameterDataType, false, null, DescriptionWmVanaf);
            rl_handfactuur_regelsParameters.Add(globalState, executionOptions, "totenmet", StringParameterDataType, false, null, DescriptionWmTotenmet);

            // The rule strips handfactuur_regel_, without the rl_ or ds_ part of the operation
            // name.
            AddEntity(
              globalState, executionOptions, sqlExecutionStep, encapsulation,
              path, rlPrefix, TableNameRlHandfactuurRegels, "tablefunction", "{res:fenladex_efx_rl_handfactuur_regels}", tableSuffix, "ds_rl_handfactuur_regels",
              null, null,
              false, null, null, null, null, null, // Reading
              "/soap11:Envelope/soap11:Body/dws:ds_rl_handfactuur_regels_result/dws:fields/dws:item",
              null,
              rl_handfactuur_regelsParameters,
              spacePrefix,
              null,
              null, new SoapRowMapping("handfactuur_regel_", null));

            // kostenplaatsstatus is int32.
            TableFunctionParameterList rl_kostenplaatsenParameters = new TableFunctionParameterList(4);

            rl_kostenplaatsenParameters.Add(globalState, executionOptions, "registratienummer", StringParameterDataType, false, null, "Identification number (idnr) of the customer.");
            // kostenplaatsnummer has the inline cost-center text, which projnr also has in the
            // declaration attachment list.
            rl_kostenplaatsenParameters.Add(globalState, executionOptions, "kostenplaatsnummer", StringParameterDataType, false, null, "Identification number (idnr) of the cost center.");
            rl_kostenplaatsenParameters.Add(globalState, executionOptions, "kostenplaatsstatus", "int32", false, null, DescriptionRlKostenplaatsStatus);
            // The timestamp is the last of the four entries.
            rl_kostenplaatsenParameters.Add(globalState, executionOptions, "datumtijdgewijzigd", "datetime", false, null, DescriptionWmDatumtijdgewijzigd);

            // Columns lose rl_kostenplaatsen_, which matches the operation name.
            AddEntity(
              globalState, executionOptions, sqlExecutionStep, encapsulation,
              path, rlPrefix, TableNameRlKostenplaatsen, "tablefunction", "{res:fenladex_efx_rl_kostenplaatsen}", tableSuffix, "ds_rl_kostenplaatsen",
              null, null,
              false, null, null, null, null, null, // Reading
              "/soap11:Envelope/soap11:Body/dws:ds_rl_kostenplaatsen_result/dws:fields/dws:item",
              null,
              rl_kostenplaatsenParameters,
              spacePrefix,
              null,
              null, new SoapRowMapping("rl_kostenplaatsen_", null));

            // nummer uses DescriptionWmMeldadres.
            TableFunctionParameterList rl_meld_werkadressenParameters = new TableFunctionParameterList(5);

            // rlregistratienummer leads. This list has no plain registratienummer filter.
            rl_meld_werkadressenParameters.Add(globalState, executionOptions, "rlregistratienummer", StringParameterDataType, false, null, "Identification number (idnr) of the customer.");
            rl_meld_werkadressenParameters.Add(globalState, executionOptions, "nummer", StringParameterDataType, false, null, DescriptionWmMeldadres);
            rl_meld_werkadressenParameters.Add(globalState, executionOptions, "datumtijdgewijzigd", "datetime", false, null, DescriptionWmDatumtijdgewijzigd);
            rl_meld_werkadressenParameters.Add(globalState, executionOptions, "vanaf", StringParameterDataType, false, null, DescriptionWmVanaf);
            rl_meld_werkadressenParameters.Add(globalState, executionOptions, "totenmet", StringParameterDataType, false, null, DescriptionWmTotenmet);

            // The rule strips meldadres_, which is not taken from the operation name
            // ds_rl_meld_werkadressen.
            AddEntity(
              globalState, executionOptions, sqlExecutionStep, encapsulation,
              path, rlPrefix, TableNameRlMeldWerkadressen, "tablefunction", "{res:fenladex_efx_rl_meld_werkadressen}", tableSuffix, "ds_rl_meld_werkadressen",
              null, null,
              false, null, null, null, null, null, // Reading
              "/soap11:Envelope/soap11:Body/dws:ds_rl_meld_werkadressen_result/dws:fields/dws:item",
              null,
              rl_meld_werkadressenParameters,
              spacePrefix,
              null,
              null, new SoapRowMapping("meldadres_", null));

            // Base filter list for the aanvragen entities, with seven entries. It is shared as is
            // by the BusinessUnits, OpleidingEisen, FunctieEisen, VaardigheidFunctieEisen and
            // Planningen child tables.
            TableFunctionParameterList rl_aanvragenParameters = new TableFunctionParameterList(8);

            // aanvraagnummer leads the base list and uses DescriptionFwAanvraagnummer.
            rl_aanvragenParameters.Add(globalState, executionOptions, "aanvraagnummer", StringParameterDataType, false, null, DescriptionFwAanvraagnummer);
            rl_aanvragenParameters.Add(globalState, executionOptions, "registratienummer", StringParameterDataType, false, null, "Identification number (idnr) of the customer.");
            rl_aanvragenParameters.Add(globalState, executionOptions, "datumtijdgewijzigd", "datetime", false, null, DescriptionWmDatumtijdgewijzigd);

            // memonummer uses the memo description that the other base lists share.
            rl_aanvragenParameters.Add(globalState, executionOptions, "memonummer", StringParameterDataType, false, null, DescriptionWmMemoNummerForMemoInzage);
            rl_aanvragenParameters.Add(globalState, executionOptions, "vanaf", StringParameterDataType, false, null, DescriptionWmVanaf);
            rl_aanvragenParameters.Add(globalState, executionOptions, "totenmet", StringParameterDataType, false, null, DescriptionWmTotenmet);
            // type is int32, described by DescriptionWmType, and is the seventh and last base
            // entry.
            rl_aanvragenParameters.Add(globalState, executionOptions, "type", "int32", false, null, DescriptionWmType);

            // The parent request table. Its columns lose rl_aanvragen_, the prefix every aanvraag
            // child table also strips.
            AddEntity(
              globalState, executionOptions, sqlExecutionStep, encapsulation,
              path, rlPrefix, TableNameRlAanvragen, "tablefunction", "{res:fenladex_efx_rl_aanvragen}", tableSuffix, "ds_rl_aanvragen",
              null, null,
              false, null, null, null, null, null, // Reading
              "/soap11:Envelope/soap11:Body/dws:ds_rl_aanvragen_result/dws:fields/dws:item",
              null,
              rl_aanvragenParameters,
              spacePrefix,
              null,
              null, new SoapRowMapping("rl_aanvragen_", null));

            // Nested businessunits items. All aanvraag child tables share the label "aanvraag".
            AddEntity(
              globalState, executionOptions, sqlExecutionStep, encapsulation,
              path, rlPrefix, TableNameRlAanvraagBusinessUnits, "tablefunction", "{res:fenladex_efx_rl_aanvraag_business_units}", tableSuffix, "ds_rl_aanvragen",
              null, null,
              false, null, null, null, null, null, // Reading
              "/soap11:Envelope/soap11:Body/dws:ds_rl_aanvragen_result/dws:fields/dws:item",
              "/dws:rl_aanvragen_businessunits/dws:item",
              rl_aanvragenParameters,
              spacePrefix,
              null,
              null,
              new SoapRowMapping("rl_aanvragen_", null, "rl_aanvragen_businessunits_item", "aanvraag"));

            // Sized from the base count plus one flag: 7 + 1 = 8.
            TableFunctionParameterList rl_aanvraag_memosParameters = new TableFunctionParameterList(rl_aanvragenParameters.Count + 1);

            // Must come after the last Add on the base list.
            rl_aanvraag_memosParameters.AddRange(globalState, executionOptions, rl_aanvragenParameters);

            // Defaults to true.
            rl_aanvraag_memosParameters.Add(globalState, executionOptions, "memorubrieken", "boolean", false, true, DescriptionWmMemoRubrieken);

            // Reads the nested memorubrieken items with the extended list. The other aanvraag
            // child tables pass the base list and have no memorubrieken filter.
            AddEntity(
              globalState, executionOptions, sqlExecutionStep, encapsulation,
              path, rlPrefix, TableNameRlAanvraagMemoRubrieken, "tablefunction", "{res:fenladex_efx_rl_aanvraag_memo_rubrieken}", tableSuffix, "ds_rl_aanvragen",
              null, null,
              false, null, null, null, null, null, // Reading
              "/soap11:Envelope/soap11:Body/dws:ds_rl_aanvragen_result/dws:fields/dws:item",
              "/dws:rl_aanvragen_memorubrieken/dws:item",
              rl_aanvraag_memosParameters,
              spacePrefix,
              null,
              null,
              new SoapRowMapping("rl_aanvragen_", null, "rl_aanvragen_memorubrieken_item", "aanvraag"));

            // Reads the func_eis_opleiding items.
            AddEntity(
              globalState, executionOptions, sqlExecutionStep, encapsulation,
              path, rlPrefix, TableNameRlAanvraagOpleidingEisen, "tablefunction", "{res:fenladex_efx_rl_aanvraag_opleiding_eisen}", tableSuffix, "ds_rl_aanvragen",
              null, null,
              false, null, null, null, null, null, // Reading
              "/soap11:Envelope/soap11:Body/dws:ds_rl_aanvragen_result/dws:fields/dws:item",
              "/dws:rl_aanvragen_func_eis_opleiding/dws:item",
              rl_aanvragenParameters,
              spacePrefix,
              null,
              null,
              new SoapRowMapping("rl_aanvragen_", null, "rl_aanvragen_func_eis_opleiding_item", "aanvraag"));

            // Reads the func_eis_functie items.
            AddEntity(
              globalState, executionOptions, sqlExecutionStep, encapsulation,
              path, rlPrefix, TableNameRlAanvraagFunctieEisen, "tablefunction", "{res:fenladex_efx_rl_aanvraag_functie_eisen}", tableSuffix, "ds_rl_aanvragen",
              null, null,
              false, null, null, null, null, null, // Reading
              "/soap11:Envelope/soap11:Body/dws:ds_rl_aanvragen_result/dws:fields/dws:item",
              "/dws:rl_aanvragen_func_eis_functie/dws:item",
              rl_aanvragenParameters,
              spacePrefix,
              null,
              null,
              new SoapRowMapping("rl_aanvragen_", null, "rl_aanvragen_func_eis_functie_item", "aanvraag"));

            // Reads the func_eis_vaardigheden items.
            AddEntity(
              globalState, executionOptions, sqlExecutionStep, encapsulation,
              path, rlPrefix, TableNameRlAanvraagVaardigheidFunctieEisen, "tablefunction", "{res:fenladex_efx_rl_aanvraag_vaardigheid_functie_eisen}", tableSuffix, "ds_rl_aanvragen",
              null, null,
              false, null, null, null, null, null, // Reading
              "/soap11:Envelope/soap11:Body/dws:ds_rl_aanvragen_result/dws:fields/dws:item",
              "/dws:rl_aanvragen_func_eis_vaardigheden/dws:item",
              rl_aanvragenParameters,
              spacePrefix,
              null,
              null,
              new SoapRowMapping("rl_aanvragen_", null, "rl_aanvragen_func_eis_vaardigheden_item", "aanvraag"));

            // Reads the planning items below each request row.
            AddEntity(
              globalState, executionOptions, sqlExecutionStep, encapsulation,
              path, rlPrefix, TableNameRlAanvraagPlanningen, "tablefunction", "{res:fenladex_efx_rl_aanvraag_planningen}", tableSuffix, "ds_rl_aanvragen",
              null, null,
              false, null, null, null, null, null, // Reading
              "/soap11:Envelope/soap11:Body/dws:ds_rl_aanvragen_result/dws:fields/dws:item",
              "/dws:rl_aanvragen_planning/dws:item",
              rl_aanvragenParameters,
              spacePrefix,
              null,
              null,
              new SoapRowMapping("rl_aanvragen_", null, "rl_aanvragen_planning_item", "aanvraag"));

            // Base filter list for the plaatsingen entities, with ten entries. It is shared as is
            // by the BusinessUnits table and copied into the memo list.
            TableFunctionParameterList rl_plaatsingenParameters = new TableFunctionParameterList(11);

            // registratienummer heads the base list.
            rl_plaatsingenParameters.Add(globalState, executionOptions, "registratienummer", StringParameterDataType, false, null, "Identification number (idnr) of the customer.");
            rl_plaatsingenParameters.Add(globalState, executionOptions, "datumtijdgewijzigd", "datetime", false, null, DescriptionWmDatumtijdgewijzigd);
            // alle defaults to true.
            rl_plaatsingenParameters.Add(globalState, executionOptions, "alle", "boolean", false, true, DescriptionWmAlle);
            // The only numeric default in this method, 0.
            rl_plaatsingenParameters.Add(globalState, executionOptions, "typemedewerker", "int32", false, 0, DescriptionWmTypemedewerker);
            // memonummer follows the two defaulted filters.
            rl_plaatsingenParameters.Add(globalState, executionOptions, "memonummer", StringParameterDataType, false, null, DescriptionWmMemoNummerForMemoInzage);
            // plaatsingnummer uses DescriptionRlPlaatsingnummer, the description of the placement
            // filters in the declaration lists.
            rl_plaatsingenParameters.Add(globalState, executionOptions, "plaatsingnummer", StringParameterDataType, false, null, DescriptionRlPlaatsingnummer);
            rl_plaatsingenParameters.Add(globalState, executionOptions, "fwregistratienummer", StringParameterDataType, false, null, "Identification number (idnr) of the flex worker.");
            rl_plaatsingenParameters.Add(globalState, executionOptions, "vanaf", StringParameterDataType, false, null, DescriptionWmVanaf);
            rl_plaatsingenParameters.Add(globalState, executionOptions, "totenmet", StringParameterDataType, false, null, DescriptionWmTotenmet);
            // jaar is int32 and is the tenth and last base entry.
            rl_plaatsingenParameters.Add(globalState, executionOptions, "jaar", "int32", false, null, DescriptionWmJaar);

            // The parent placement table. Its columns lose rl_plaatsingen_, which its two child
            // tables also strip.
            AddEntity(
              globalState, executionOptions, sqlExecutionStep, encapsulation,
              path, rlPrefix, TableNameRlPlaatsingen, "tablefunction", "{res:fenladex_efx_rl_plaatsingen}", tableSuffix, "ds_rl_plaatsingen",
              null, null,
              false, null, null, null, null, null, // Reading
              "/soap11:Envelope/soap11:Body/dws:ds_rl_plaatsingen_result/dws:fields/dws:item",
              null,
              rl_plaatsingenParameters,
              spacePrefix,
              null,
              null, new SoapRowMapping("rl_plaatsingen_", null));

            // Sized from the base count plus one flag: 10 + 1 = 11.
            TableFunctionParameterList rl_plaatsing_memosParameters = new TableFunctionParameterList(rl_plaatsingenParameters.Count + 1);

            // Must come after the last Add on the base list.
            rl_plaatsing_memosParameters.AddRange(globalState, executionOptions, rl_plaatsingenParameters);

            // Defaults to true.
            rl_plaatsing_memosParameters.Add(globalState, executionOptions, "memorubrieken", "boolean", false, true, DescriptionWmMemoRubrieken);

            // The placement child tables share the label "plaatsing".
            AddEntity(
              globalState, executionOptions, sqlExecutionStep, encapsulation,
              path, rlPrefix, TableNameRlPlaatsingMemoRubrieken, "tablefunction", "{res:fenladex_efx_rl_plaatsing_memo_rubrieken}", tableSuffix, "ds_rl_plaatsingen",
              null, null,
              false, null, null, null, null, null, // Reading
              "/soap11:Envelope/soap11:Body/dws:ds_rl_plaatsingen_result/dws:fields/dws:item",
              "/dws:rl_plaatsingen_memorubrieken/dws:item",
              rl_plaatsing_memosParameters,
              spacePrefix,
              null,
              null,
              new SoapRowMapping("rl_plaatsingen_", null, "rl_plaatsingen_memorubrieken_item", "plaatsing"));

            // Reads the nested businessunits items with the base list as it stands, so this child
            // table has no memorubrieken filter.
            AddEntity(
              globalState, executionOptions, sqlExecutionStep, encapsulation,
              path, rlPrefix, TableNameRlPlaatsingBusinessUnits, "tablefunction", "{res:fenladex_efx_rl_plaatsing_business_units}", tableSuffix, "ds_rl_plaatsingen",
              null, null,
              false, null, null, null, null, null, // Reading
              "/soap11:Envelope/soap11:Body/dws:ds_rl_plaatsingen_result/dws:fields/dws:item",
              "/dws:rl_plaatsingen_businessunits/dws:item",
              rl_plaatsingenParameters,
              spacePrefix,
              null,
              null,
              new SoapRowMapping("rl_plaatsingen_", null, "rl_plaatsingen_businessunits_item", "plaatsing"));

            // A separate list for the placement pay components, filtered by placement number
            // rather than customer.
            TableFunctionParameterList rl_plaatsing_looncomponenten_parameters = new TableFunctionParameterList(4);

            rl_plaatsing_looncomponenten_parameters.Add(globalState, executionOptions, "plaatsingnummer", StringParameterDataType, false, null, DescriptionRlPlaatsingnummer);
            rl_plaatsing_looncomponenten_parameters.Add(globalState, executionOptions, "datumtijdgewijzigd", "datetime", false, null, DescriptionWmDatumtijdgewijzigd);
            rl_plaatsing_looncomponenten_parameters.Add(globalState, executionOptions, "vanaf", StringParameterDataType, false, null, DescriptionWmVanaf);
            // Four entries, with neither the jaar filter nor the defaulted filters of the
            // placement base list.
            rl_plaatsing_looncomponenten_parameters.Add(globalState, executionOptions, "totenmet", StringParameterDataType, false, null, DescriptionWmTotenmet);

            // The operation is ds_rl_plaatsing_looncomponent in the singular, and the rule strips
            // rl_plaatsing_looncomponent_.
            AddEntity(
              globalState, executionOptions, sqlExecutionStep, encapsulation,
              path, rlPrefix, TableNameRlPlaatsingLooncomponenten, "tablefunction", "{res:fenladex_efx_rl_plaatsing_looncomponenten}", tableSuffix, "ds_rl_plaatsing_looncomponent",
              null, null,
              false, null, null, null, null, null, // Reading
              "/soap11:Envelope/soap11:Body/dws:ds_rl_plaatsing_looncomponent_result/dws:fields/dws:item",
              null,
              rl_plaatsing_looncomponenten_parameters,
              spacePrefix,
              null,
              null, new SoapRowMapping("rl_plaatsing_looncomponent_", null));

            // inactief_wm defaults to true and comes last in this list.
            TableFunctionParameterList rl_loonschemasParameters = new TableFunctionParameterList(5);

            rl_loonschemasParameters.Add(globalState, executionOptions, "registratienummer", StringParameterDataType, false, null, "Identification number (idnr) of the customer.");
            rl_loonschemasParameters.Add(globalState, executionOptions, "datumtijdgewijzigd", "datetime", false, null, DescriptionWmDatumtijdgewijzigd);
            rl_loonschemasParameters.Add(globalState, executionOptions, "vanaf", StringParameterDataType, false, null, DescriptionWmVanaf);
            rl_loonschemasParameters.Add(globalState, executionOptions, "totenmet", StringParameterDataType, false, null, DescriptionWmTotenmet);
            rl_loonschemasParameters.Add(globalState, executionOptions, "inactief_wm", "boolean", false, true, DescriptionWmInactiefWm);

            // The literal "Loonschemas", the third entity of that name in this method. Columns
            // lose rl_loonschemas_.
            AddEntity(
              globalState, executionOptions, sqlExecutionStep, encapsulation,
              path, rlPrefix, "Loonschemas", "tablefunction", "{res:fenladex_efx_rl_loonschemas}", tableSuffix, "ds_rl_loonschemas",
              null, null,
              false, null, null, null, null, null, // Reading
              "/soap11:Envelope/soap11:Body/dws:ds_rl_loonschemas_result/dws:fields/dws:item",
              null,
              rl_loonschemasParameters,
              spacePrefix,
              null,
              null, new SoapRowMapping("rl_loonschemas_", null));

            // inactief_wm defaults to true here too, but sits before vanaf and totenmet.
            TableFunctionParameterList rl_tariefschemasParameters = new TableFunctionParameterList(5);

            rl_tariefschemasParameters.Add(globalState, executionOptions, "registratienummer", StringParameterDataType, false, null, "Identification number (idnr) of the customer.");
            rl_tariefschemasParameters.Add(globalState, executionOptions, "datumtijdgewijzigd", "datetime", false, null, DescriptionWmDatumtijdgewijzigd);
            rl_tariefschemasParameters.Add(globalState, executionOptions, "inactief_wm", "boolean", false, true, DescriptionWmInactiefWm);
            rl_tariefschemasParameters.Add(globalState, executionOptions, "vanaf", StringParameterDataType, false, null, DescriptionWmVanaf);
            rl_tariefschemasParameters.Add(globalState, executionOptions, "totenmet", StringParameterDataType, false, null, DescriptionWmTotenmet);

            // The literal "Tariefschemas", also registered under fwPrefix. Columns lose
            // rl_tariefschemas_.
            AddEntity(
              globalState, executionOptions, sqlExecutionStep, encapsulation,
              path, rlPrefix, "Tariefschemas", "tablefunction", "{res:fenladex_efx_rl_tariefschemas}", tableSuffix, "ds_rl_tariefschemas",
              null, null,
              false, null, null, null, null, null, // Reading
              "/soap11:Envelope/soap11:Body/dws:ds_rl_tariefschemas_result/dws:fields/dws:item",
              null,
              rl_tariefschemasParameters,
              spacePrefix,
              null,
              null, new SoapRowMapping("rl_tariefschemas_", null));

            // jaar is flagged true and uses DescriptionRfJaar. looncomponent is int32 here and a
            // string in the pay journal list.
            TableFunctionParameterList rl_fw_urenParameters = new TableFunctionParameterList(8);

            rl_fw_urenParameters.Add(globalState, executionOptions, "jaar", "int32", true, null, DescriptionRfJaar);
            // week is int32 and not flagged here, while the pay journal flags it true.
            rl_fw_urenParameters.Add(globalState, executionOptions, "week", "int32", false, null, DescriptionWmWeek);
            // Both registration numbers are optional strings.
            rl_fw_urenParameters.Add(globalState, executionOptions, "rlregistratienummer", StringParameterDataType, false, null, "Identification number (idnr) of the customer.");
            rl_fw_urenParameters.Add(globalState, executionOptions, "fwregistratienummer", StringParameterDataType, false, null, "Identification number (idnr) of the flex worker.");
            rl_fw_urenParameters.Add(globalState, executionOptions, "looncomponent", "int32", false, null, DescriptionWmLooncomponent);
            rl_fw_urenParameters.Add(globalState, executionOptions, "vanaf", StringParameterDataType, false, null, DescriptionWmVanaf);
            rl_fw_urenParameters.Add(globalState, executionOptions, "totenmet", StringParameterDataType, false, null, DescriptionWmTotenmet);
            // loonslipnummer uses DescriptionWmLoonslipnummer, as in the BITool list.
            rl_fw_urenParameters.Add(globalState, executionOptions, "loonslipnummer", StringParameterDataType, false, null, DescriptionWmLoonslipnummer);

            // Columns lose rl_fw_uren_, which matches the operation name.
            AddEntity(
              globalState, executionOptions, sqlExecutionStep, encapsulation,
              path, rlPrefix, TableNameRlFwUren, "tablefunction", "{res:fenladex_efx_rl_fw_uren}", tableSuffix, "ds_rl_fw_uren",
              null, null,
              false, null, null, null, null, null, // Reading
              "/soap11:Envelope/soap11:Body/dws:ds_rl_fw_uren_result/dws:fields/dws:item",
              null,
              rl_fw_urenParameters,
              spacePrefix,
              null,
              null, new SoapRowMapping("rl_fw_uren_", null));

            // The customer number is named relatie here.
            TableFunctionParameterList rl_webservice_gebruikersParameters = new TableFunctionParameterList(5);

            rl_webservice_gebruikersParameters.Add(globalState, executionOptions, "relatie", StringParameterDataType, false, null, "Identification number (idnr) of the customer.");
            // gebruiker uses DescriptionWmWebservicegebruiker.
            rl_webservice_gebruikersParameters.Add(globalState, executionOptions, "gebruiker", StringParameterDataType, false, null, DescriptionWmWebservicegebruiker);
            rl_webservice_gebruikersParameters.Add(globalState, executionOptions, "datumtijdgewijzigd", "datetime", false, null, DescriptionWmDatumtijdgewijzigd);
            rl_webservice_gebruikersParameters.Add(globalState, executionOptions, "vanaf", StringParameterDataType, false, null, DescriptionWmVanaf);
            rl_webservice_gebruikersParameters.Add(globalState, executionOptions, "totenmet", StringParameterDataType, false, null, DescriptionWmTotenmet);

            // Calls ds_rl_user_read and maps rows with the prefix user_.
            AddEntity(
              globalState, executionOptions, sqlExecutionStep, encapsulation,
              path, rlPrefix, TableNameRlWebserviceGebruikers, "tablefunction", "{res:fenladex_efx_rl_webservice_gebruikers}", tableSuffix, "ds_rl_user_read",
              null, null,
              false, null, null, null, null, null, // Reading
              "/soap11:Envelope/soap11:Body/dws:ds_rl_user_read_result/dws:fields/dws:item",
              null,
              rl_webservice_gebruikersParameters,
              spacePrefix,
              null,
              null, new SoapRowMapping("user_", null));

            // From here on, entities are registered under RfPrefix. Most declaration filters carry
            // an rf_decl_ name prefix.
            string rfPrefix = RfPrefix;

            // Fifteen entries. rf_decl_startdatum and rf_decl_einddatum are typed "string", not
            // datetime. rf_decl_inclusief_vervallen has no default here.
            TableFunctionParameterList rf_declaratiesParameters = new TableFunctionParameterList(16);

            // Every name in this list carries rf_decl_. GetRowsDataFromWebService looks each
            // parameter up by its exact name in the call's parameter list, so a call must use
            // these names.
            rf_declaratiesParameters.Add(globalState, executionOptions, "rf_decl_fwregnr", StringParameterDataType, false, null, "Identification number (idnr) of the flex worker.");
            rf_declaratiesParameters.Add(globalState, executionOptions, "rf_decl_rlregnr", StringParameterDataType, false, null, "Identification number (idnr) of the customer.");
            // rf_decl_plaatsingnummer uses DescriptionRlPlaatsingnummer.
            rf_declaratiesParameters.Add(globalState, executionOptions, "rf_decl_plaatsingnummer", StringParameterDataType, false, null, DescriptionRlPlaatsingnummer);
            // rf_decl_status is int32 and described by DescriptionRecordStatus.
            rf_declaratiesParameters.Add(globalState, executionOptions, "rf_decl_status", "int32", false, null, DescriptionRecordStatus);
            // rf_decl_kostenplaats is int32 and uses DescriptionRfKostenplaatsnummer.
            rf_declaratiesParameters.Add(globalState, executionOptions, "rf_decl_kostenplaats", "int32", false, null, DescriptionRfKostenplaatsnummer);
            rf_declaratiesParameters.Add(globalState, executionOptions, "rf_decl_startdatum", "string", false, null, "Start date.");
            rf_declaratiesParameters.Add(globalState, executionOptions, "rf_decl_einddatum", "string", false, null, DescriptionEndDate);
            // rf_decl_jaar is int32 and described by DescriptionRfJaar.
            rf_declaratiesParameters.Add(globalState, executionOptions, "rf_decl_jaar", "int32", false, null, DescriptionRfJaar);
            // rf_decl_periodesoort is declared with the literal "string".
            rf_declaratiesParameters.Add(globalState, executionOptions, "rf_decl_periodesoort", "string", false, null, DescriptionRfPeriodesoort);
            rf_declaratiesParameters.Add(globalState, executionOptions, "rf_decl_periodenr", "int32", false, null, "Period number.");
            rf_declaratiesParameters.Add(globalState, executionOptions, "rf_decl_datumtijdgewijzigd", "datetime", false, null, DescriptionWmDatumtijdgewijzigd);
            // rf_decl_volgorde is a string described by DescriptionWmVolgorde.
            rf_declaratiesParameters.Add(globalState, executionOptions, "rf_decl_volgorde", "string", false, null, DescriptionWmVolgorde);
            rf_declaratiesParameters.Add(globalState, executionOptions, "rf_decl_vanaf", StringParameterDataType, false, null, DescriptionWmVanaf);
            rf_declaratiesParameters.Add(globalState, executionOptions, "rf_decl_totenmet", StringParameterDataType, false, null, DescriptionWmTotenmet);
            rf_declaratiesParameters.Add(globalState, executionOptions, "rf_decl_inclusief_vervallen", "boolean", false, null, DescriptionRfInclusiefVervallen);

            // Columns lose rf_decl_, the same prefix that several declaration entities below
            // strip.
            AddEntity(
              globalState, executionOptions, sqlExecutionStep, encapsulation,
              path, rfPrefix, TableNameRfDeclaraties, "tablefunction", "{res:fenladex_efx_rf_declaraties}", tableSuffix, "ds_rf_declaraties",
              null, null,
              false, null, null, null, null, null, // Reading
              "/soap11:Envelope/soap11:Body/dws:ds_rf_declaraties_result/dws:fields/dws:item",
              null,
              rf_declaratiesParameters,
              spacePrefix,
              null,
              null, new SoapRowMapping("rf_decl_", null));

            // rf_decl_idnr is flagged true. The two registration numbers are optional.
            TableFunctionParameterList rf_declaratielooncomponentenParameters = new TableFunctionParameterList(3);

            rf_declaratielooncomponentenParameters.Add(globalState, executionOptions, "rf_decl_idnr", StringParameterDataType, true, null, "Identification number (idnr) of the declaration.");
            rf_declaratielooncomponentenParameters.Add(globalState, executionOptions, "rf_decl_fwregnr", StringParameterDataType, false, null, "Identification number (idnr) of the flex worker.");
            // Three entries. The two registration numbers use the rf_decl_ names of the
            // declaraties list.
            rf_declaratielooncomponentenParameters.Add(globalState, executionOptions, "rf_decl_rlregnr", StringParameterDataType, false, null, "Identification number (idnr) of the customer.");

            // The rule strips rf_decl_lc_. A column rf_decl_lc_bedrag would map to bedrag, while
            // rf_decl_bedrag would keep its name, because it does not start with the full prefix.
            AddEntity(
              globalState, executionOptions, sqlExecutionStep, encapsulation,
              path, rfPrefix, TableNameRfDeclaratieLooncomponent, "tablefunction", "{res:fenladex_efx_rf_declaratie_looncomponent}", tableSuffix, "ds_rf_declaratie_looncomponent",
              null, null,
              false, null, null, null, null, null, // Reading
              "/soap11:Envelope/soap11:Body/dws:ds_rf_declaratie_looncomponent_result/dws:fields/dws:item",
              null,
              rf_declaratielooncomponentenParameters,
              spacePrefix,
              null,
              null,
              new SoapRowMapping("rf_decl_lc_", null));

            // Three placement filters, all optional strings.
            TableFunctionParameterList rf_declaratieregelsParameters = new TableFunctionParameterList(4);

            rf_declaratieregelsParameters.Add(globalState, executionOptions, "rf_decl_fwregnr", StringParameterDataType, false, null, "Identification number (idnr) of the flex worker.");
            rf_declaratieregelsParameters.Add(globalState, executionOptions, "rf_decl_rlregnr", StringParameterDataType, false, null, "Identification number (idnr) of the customer.");
            rf_declaratieregelsParameters.Add(globalState, executionOptions, "rf_decl_plaatsingnummer", StringParameterDataType, false, null, DescriptionRlPlaatsingnummer);

            // The literal "Declaratieregels", also used under the BITool prefix. Columns lose
            // rf_decl_.
            AddEntity(
              globalState, executionOptions, sqlExecutionStep, encapsulation,
              path, rfPrefix, "Declaratieregels", "tablefunction", "{res:fenladex_efx_rf_declaratie_regels}", tableSuffix, "ds_rf_declaratie_regels",
              null, null,
              false, null, null, null, null, null, // Reading
              "/soap11:Envelope/soap11:Body/dws:ds_rf_declaratie_regels_result/dws:fields/dws:item",
              null,
              rf_declaratieregelsParameters,
              spacePrefix,
              null,
              null,
              new SoapRowMapping("rf_decl_", null));

            // Filters by declaration status and the two registration numbers. The status
            // description is DescriptionRfDeclaratieStatus, not DescriptionRecordStatus.
            TableFunctionParameterList rf_declaraties_perioden_Parameters = new TableFunctionParameterList(3);

            rf_declaraties_perioden_Parameters.Add(globalState, executionOptions, "rf_decl_status", "int32", false, null, DescriptionRfDeclaratieStatus);
            rf_declaraties_perioden_Parameters.Add(globalState, executionOptions, "rf_decl_fwregnr", StringParameterDataType, false, null, "Identification number (idnr) of the flex worker.");
            // Three entries, the same shape as the kostenplaatsen list that follows.
            rf_declaraties_perioden_Parameters.Add(globalState, executionOptions, "rf_decl_rlregnr", StringParameterDataType, false, null, "Identification number (idnr) of the customer.");

            // The operation is ds_rf_declaraties_perioden, and columns lose rf_decl_.
            AddEntity(
              globalState, executionOptions, sqlExecutionStep, encapsulation,
              path, rfPrefix, TableNameRfDeclaratiesPerioden, "tablefunction", "{res:fenladex_efx_rf_declaraties_perioden}", tableSuffix, "ds_rf_declaraties_perioden",
              null, null,
              false, null, null, null, null, null, // Reading
              "/soap11:Envelope/soap11:Body/dws:ds_rf_declaraties_perioden_result/dws:fields/dws:item",
              null,
              rf_declaraties_perioden_Parameters,
              spacePrefix,
              null,
              null,
              new SoapRowMapping("rf_decl_", null));

            // Built with the same three entries as the perioden list, as a separate object.
            TableFunctionParameterList rf_declaraties_kostenplaatsen_Parameters = new TableFunctionParameterList(3);

            rf_declaraties_kostenplaatsen_Parameters.Add(globalState, executionOptions, "rf_decl_status", "int32", false, null, DescriptionRfDeclaratieStatus);
            rf_declaraties_kostenplaatsen_Parameters.Add(globalState, executionOptions, "rf_decl_fwregnr", StringParameterDataType, false, null, "Identification number (idnr) of the flex worker.");
            rf_declaraties_kostenplaatsen_Parameters.Add(globalState, executionOptions, "rf_decl_rlregnr", StringParameterDataType, false, null, "Identification number (idnr) of the customer.");

            // The rule strips rl_kostenplaats_, which is an rl prefix, although the operation is
            // ds_rf_declaraties_kostenplaatsen.
            AddEntity(
              globalState, executionOptions, sqlExecutionStep, encapsulation,
              path, rfPrefix, TableNameRfDeclaratiesKostenplaatsen, "tablefunction", "{res:fenladex_efx_rf_declaraties_kostenplaatsen}", tableSuffix, "ds_rf_declaraties_kostenplaatsen",
              null, null,
              false, null, null, null, null, null, // Reading
              "/soap11:Envelope/soap11:Body/dws:ds_rf_declaraties_kostenplaatsen_result/dws:fields/dws:item",
              null,
              rf_declaraties_kostenplaatsen_Parameters,
              spacePrefix,
              null,
              null,
              new SoapRowMapping("rl_kostenplaats_", null));

            // Like the declaraties list but starts with rf_decl_declnr and has no kostenplaats or
            // volgorde filter.
            TableFunctionParameterList rf_declaraties_allParameters = new TableFunctionParameterList(14);

            rf_declaraties_allParameters.Add(globalState, executionOptions, "rf_decl_declnr", StringParameterDataType, false, null, "Identification number (idnr) of the declaration.");
            rf_declaraties_allParameters.Add(globalState, executionOptions, "rf_decl_fwregnr", StringParameterDataType, false, null, "Identification number (idnr) of the flex worker.");
            rf_declaraties_allParameters.Add(globalState, executionOptions, "rf_decl_rlregnr", StringParameterDataType, false, null, "Identification number (idnr) of the customer.");
            rf_declaraties_allParameters.Add(globalState, executionOptions, "rf_decl_plaatsingnummer", StringParameterDataType, false, null, DescriptionRlPlaatsingnummer);
            // rf_decl_startdatum, and rf_decl_einddatum after it, are declared with the literal
            // "string", as in the declaraties list.
            rf_declaraties_allParameters.Add(globalState, executionOptions, "rf_decl_startdatum", "string", false, null, "Start date.");
            rf_declaraties_allParameters.Add(globalState, executionOptions, "rf_decl_einddatum", "string", false, null, DescriptionEndDate);
            rf_declaraties_allParameters.Add(globalState, executionOptions, "rf_decl_jaar", "int32", false, null, DescriptionRfJaar);
            rf_declaraties_allParameters.Add(globalState, executionOptions, "rf_decl_periodesoort", "string", false, null, DescriptionRfPeriodesoort);
            rf_declaraties_allParameters.Add(globalState, executionOptions, "rf_decl_periodenr", "int32", false, null, "Period number.");
            rf_declaraties_allParameters.Add(globalState, executionOptions, "rf_decl_datumtijdgewijzigd", "datetime", false, null, DescriptionWmDatumtijdgewijzigd);
            rf_declaraties_allParameters.Add(globalState, executionOptions, "rf_decl_vanaf", StringParameterDataType, false, null, DescriptionWmVanaf);
            rf_declaraties_allParameters.Add(globalState, executionOptions, "rf_decl_totenmet", StringParameterDataType, false, null, DescriptionWmTotenmet);
            // Defaults to true here, while the same filter in the declaraties list has no default.
            rf_declaraties_allParameters.Add(globalState, executionOptions, "rf_decl_inclusief_vervallen", "boolean", false, true, DescriptionRfInclusiefVervallen);

            // Columns lose rf_decl_. Rows are the items of dws:ds_rf_declaraties_all_result.
            AddEntity(
              globalState, executionOptions, sqlExecutionStep, encapsulation,
              path, rfPrefix, TableNameRfDeclaratiesAll, "tablefunction", "{res:fenladex_efx_rf_declaraties_all}", tableSuffix, "ds_rf_declaraties_all",
              null, null,
              false, null, null, null, null, null, // Reading
              "/soap11:Envelope/soap11:Body/dws:ds_rf_declaraties_all_result/dws:fields/dws:item",
              null,
              rf_declaraties_allParameters,
              spacePrefix,
              null,
              null, new SoapRowMapping("rf_decl_", null));

            // Names without the rf_decl_ prefix. jaar is flagged true.
            TableFunctionParameterList rf_declaratie_regels_allParameters = new TableFunctionParameterList(8);

            rf_declaratie_regels_allParameters.Add(globalState, executionOptions, "jaar", "int32", true, null, DescriptionWmJaar);
            rf_declaratie_regels_allParameters.Add(globalState, executionOptions, "fwregistratienummer", StringParameterDataType, false, null, "Identification number (idnr) of the flex worker.");
            rf_declaratie_regels_allParameters.Add(globalState, executionOptions, "rlregistratienummer", StringParameterDataType, false, null, "Identification number (idnr) of the customer.");
            rf_declaratie_regels_allParameters.Add(globalState, executionOptions, "vanaf", StringParameterDataType, false, null, DescriptionWmVanaf);
            rf_declaratie_regels_allParameters.Add(globalState, executionOptions, "totenmet", StringParameterDataType, false, null, DescriptionWmTotenmet);
            // plaatsingnummer sits between the date range and the timestamp.
            rf_declaratie_regels_allParameters.Add(globalState, executionOptions, "plaatsingnummer", StringParameterDataType, false, null, DescriptionRlPlaatsingnummer);
            rf_declaratie_regels_allParameters.Add(globalState, executionOptions, "datumtijdgewijzigd", "datetime", false, null, DescriptionWmDatumtijdgewijzigd);

            // The filter names lack rf_decl_, but the row rule still strips rf_decl_ from the
            // columns.
            AddEntity(
              globalState, executionOptions, sqlExecutionStep, encapsulation,
              path, rfPrefix, TableNameRfDeclaratieRegelsAll, "tablefunction", "{res:fenladex_efx_rf_declaratie_regels_all}", tableSuffix, "ds_rf_declaratie_regels_all",
              null, null,
              false, null, null, null, null, null, // Reading
              "/soap11:Envelope/soap11:Body/dws:ds_rf_declaratie_regels_all_result/dws:fields/dws:item",
              null,
              rf_declaratie_regels_allParameters,
              spacePrefix,
              null,
              null,
              new SoapRowMapping("rf_decl_", null));

            // Both filters are flagged true.
            TableFunctionParameterList rfdeclaratielogParameters = new TableFunctionParameterList(2);

            rfdeclaratielogParameters.Add(globalState, executionOptions, "rf_decl_medewerker", StringParameterDataType, true, null, "Identification number (idnr) of the employee.");
            // rf_decl_declnr is the second flagged entry.
            rfdeclaratielogParameters.Add(globalState, executionOptions, "rf_decl_declnr", StringParameterDataType, true, null, "Identification number (idnr) of the declaration.");

            // The row XPath ends at dws:fields, but unlike the other single-element entities it
            // still passes a row mapping.
            AddEntity(
              globalState, executionOptions, sqlExecutionStep, encapsulation,
              path, rfPrefix, TableNameRfDeclaratieLog, "tablefunction", "{res:fenladex_efx_rf_declaratie_log}", tableSuffix, "ds_rf_declaratie_log",
              null, null,
              false, null, null, null, null, null, // Reading
              "/soap11:Envelope/soap11:Body/dws:ds_rf_declaratie_log_result/dws:fields",
              null,
              rfdeclaratielogParameters,
              spacePrefix,
              null,
              null, new SoapRowMapping("rf_decl_", null));

            // declnr is flagged true. filenr is optional.
            TableFunctionParameterList rfdeclaratiebijlagenParameters = new TableFunctionParameterList(2);

            rfdeclaratiebijlagenParameters.Add(globalState, executionOptions, "declnr", StringParameterDataType, true, null, "Identification number (idnr) of the declaration.");
            // filenr uses DescriptionWmBestandsnummer.
            rfdeclaratiebijlagenParameters.Add(globalState, executionOptions, "filenr", StringParameterDataType, false, null, DescriptionWmBestandsnummer);

            // The operation is ds_rf_decl_bijlagen, and columns lose rf_decl_bijlage_.
            AddEntity(
              globalState, executionOptions, sqlExecutionStep, encapsulation,
              path, rfPrefix, TableNameRfDeclaratieBijlagen, "tablefunction", "{res:fenladex_efx_rf_declaratie_bijlagen}", tableSuffix, "ds_rf_decl_bijlagen",
              null, null,
              false, null, null, null, null, null, // Reading
              "/soap11:Envelope/soap11:Body/dws:ds_rf_decl_bijlagen_result/dws:fields/dws:item",
              null,
              rfdeclaratiebijlagenParameters,
              spacePrefix,
              null,
              null, new SoapRowMapping("rf_decl_bijlage_", null));

            // Uses short names fwnr, rlnr, declnr, projnr and jobnr. jobnr carries
            // DescriptionMwPlaatsingnummer.
            TableFunctionParameterList rfdeclaratiebijlagegegevensParameters = new TableFunctionParameterList(7);

            rfdeclaratiebijlagegegevensParameters.Add(globalState, executionOptions, "fwnr", StringParameterDataType, false, null, "Identification number (idnr) of the flex worker.");
            rfdeclaratiebijlagegegevensParameters.Add(globalState, executionOptions, "rlnr", StringParameterDataType, false, null, "Identification number (idnr) of the customer.");
            rfdeclaratiebijlagegegevensParameters.Add(globalState, executionOptions, "declnr", StringParameterDataType, false, null, "Identification number (idnr) of the declaration.");
            // projnr carries the inline cost-center text.
            rfdeclaratiebijlagegegevensParameters.Add(globalState, executionOptions, "projnr", StringParameterDataType, false, null, "Identification number (idnr) of the cost center.");
            rfdeclaratiebijlagegegevensParameters.Add(globalState, executionOptions, "jobnr", StringParameterDataType, false, null, DescriptionMwPlaatsingnummer);
            rfdeclaratiebijlagegegevensParameters.Add(globalState, executionOptions, "vanaf", StringParameterDataType, false, null, DescriptionWmVanaf);
            rfdeclaratiebijlagegegevensParameters.Add(globalState, executionOptions, "totenmet", StringParameterDataType, false, null, DescriptionWmTotenmet);

            // Columns lose rf_decl_bijlage_gegevens_.
            AddEntity(
              globalState, executionOptions, sqlExecutionStep, encapsulation,
              path, rfPrefix, TableNameRfDeclaratieBijlageGegevens, "tablefunction", "{res:fenladex_efx_rf_declaratie_bijlage_gegevens}", tableSuffix, "ds_rf_decl_bijlagen_gegevens",
              null, null,
              false, null, null, null, null, null, // Reading
              "/soap11:Envelope/soap11:Body/dws:ds_rf_decl_bijlagen_gegevens_result/dws:fields/dws:item",
              null,
              rfdeclaratiebijlagegegevensParameters,
              spacePrefix,
              null,
              null, new SoapRowMapping("rf_decl_bijlage_gegevens_", null));

            // Twelve filters, including three document type filters (type_vast, type_ovk,
            // type_custom) and a hidden flag with no default.
            TableFunctionParameterList rf_documentgegevensParameters = new TableFunctionParameterList(12);

            // documentnummer uses DescriptionWmDocumentnummer, which the two single-document lists
            // below also use.
            rf_documentgegevensParameters.Add(globalState, executionOptions, "documentnummer", StringParameterDataType, false, null, DescriptionWmDocumentnummer);
            rf_documentgegevensParameters.Add(globalState, executionOptions, "flexwerkernummer", StringParameterDataType, false, null, "Identification number (idnr) of the flex worker.");
            rf_documentgegevensParameters.Add(globalState, executionOptions, "relatienummer", StringParameterDataType, false, null, "Identification number (idnr) of the customer.");
            // herkomst is int32 and described by DescriptionRfHerkomst.
            rf_documentgegevensParameters.Add(globalState, executionOptions, "herkomst", "int32", false, null, DescriptionRfHerkomst);
            rf_documentgegevensParameters.Add(globalState, executionOptions, "type_vast", "int32", false, null, DescriptionRfTypeVast);
            rf_documentgegevensParameters.Add(globalState, executionOptions, "type_ovk", "int32", false, null, DescriptionRfTypeOvk);
            rf_documentgegevensParameters.Add(globalState, executionOptions, "type_custom", "int32", false, null, DescriptionRfTypeCustom);
            rf_documentgegevensParameters.Add(globalState, executionOptions, "datumtijdgewijzigd", "datetime", false, null, DescriptionWmDatumtijdgewijzigd);
            rf_documentgegevensParameters.Add(globalState, executionOptions, "vanaf", StringParameterDataType, false, null, DescriptionWmVanaf);
            rf_documentgegevensParameters.Add(globalState, executionOptions, "totenmet", StringParameterDataType, false, null, DescriptionWmTotenmet);
            rf_documentgegevensParameters.Add(globalState, executionOptions, "hidden", "boolean", false, null, DescriptionRfHidden);
            // medewerker closes the list after hidden, in the same order as the single-document
            // list.
            rf_documentgegevensParameters.Add(globalState, executionOptions, "medewerker", StringParameterDataType, false, null, "Identification number (idnr) of the employee.");

            // The rule strips ds_rf_documentgegevens_, the operation name plus an underscore.
            AddEntity(
              globalState, executionOptions, sqlExecutionStep, encapsulation,
              path, rfPrefix, TableNameRfDocumentgegevens, "tablefunction", "{res:fenladex_efx_rf_documentgegevens}", tableSuffix, "ds_rf_documentgegevens",
              null, null,
              false, null, null, null, null, null, // Reading
              "/soap11:Envelope/soap11:Body/dws:ds_rf_documentgegevens_result/dws:fields/dws:item",
              null,
              rf_documentgegevensParameters,
              spacePrefix,
              null,
              null, new SoapRowMapping("ds_rf_documentgegevens_", null));

            // One filter, flagged true.
            TableFunctionParameterList rf_documentinhoudParameters = new TableFunctionParameterList(1);

            // The only filter, flagged true.
            rf_documentinhoudParameters.Add(globalState, executionOptions, "documentnummer", StringParameterDataType, true, null, DescriptionWmDocumentnummer);

            // The row XPath ends at dws:fields and no row mapping is passed.
            AddEntity(
              globalState, executionOptions, sqlExecutionStep, encapsulation,
              path, rfPrefix, TableNameRfDocumentinhoud, "tablefunction", "{res:fenladex_efx_rf_documentinhoud}", tableSuffix, "ds_rf_documentinhoud",
              null, null,
              false, null, null, null, null, null, // Reading
              "/soap11:Envelope/soap11:Body/dws:ds_rf_documentinhoud_result/dws:fields",
              null,
              rf_documentinhoudParameters,
              spacePrefix,
              null,
              null,
              null);

            // documentnummer is flagged true. hidden and medewerker are optional.
            TableFunctionParameterList rf_documentParameters = new TableFunctionParameterList(3);

            rf_documentParameters.Add(globalState, executionOptions, "documentnummer", StringParameterDataType, true, null, DescriptionWmDocumentnummer);
            // hidden is a boolean with no default value.
            rf_documentParameters.Add(globalState, executionOptions, "hidden", "boolean", false, null, DescriptionRfHidden);
            rf_documentParameters.Add(globalState, executionOptions, "medewerker", StringParameterDataType, false, null, "Identification number (idnr) of the employee.");

            // The row XPath ends at dws:fields and no row mapping is passed.
            AddEntity(
              globalState, executionOptions, sqlExecutionStep, encapsulation,
              path, rfPrefix, TableNameRfDocument, "tablefunction", "{res:fenladex_efx_rf_document}", tableSuffix, "ds_rf_document",
              null, null,
              false, null, null, null, null, null, // Reading
              "/soap11:Envelope/soap11:Body/dws:ds_rf_document_result/dws:fields",
              null,
              rf_documentParameters,
              spacePrefix,
              null,
              null,
              null);

            // Six filters, the first of them type.
            TableFunctionParameterList rf_koppelingenParameters = new TableFunctionParameterList(6);

            // type is int32 and described by DescriptionRfType.
            rf_koppelingenParameters.Add(globalState, executionOptions, "type", "int32", false, null, DescriptionRfType);
            rf_koppelingenParameters.Add(globalState, executionOptions, "registratienummer", StringParameterDataType, false, null, "Identification number (idnr) of the customer.");
            // pakket is int32 and described by DescriptionRfPakket.
            rf_koppelingenParameters.Add(globalState, executionOptions, "pakket", "int32", false, null, DescriptionRfPakket);
            // waarde is declared with the literal "string".
            rf_koppelingenParameters.Add(globalState, executionOptions, "waarde", "string", false, null, DescriptionWmWaarde);
            rf_koppelingenParameters.Add(globalState, executionOptions, "vanaf", StringParameterDataType, false, null, DescriptionWmVanaf);
            rf_koppelingenParameters.Add(globalState, executionOptions, "totenmet", StringParameterDataType, false, null, DescriptionWmTotenmet);

            // Reads item rows but passes no row mapping.
            AddEntity(
              globalState, executionOptions, sqlExecutionStep, encapsulation,
              path, rfPrefix, TableNameRfKoppelingen, "tablefunction", "{res:fenladex_efx_rf_koppelingen}", tableSuffix, "ds_rf_koppeling",
              null, null,
              false, null, null, null, null, null, // Reading
              "/soap11:Envelope/soap11:Body/dws:ds_rf_koppeling_result/dws:fields/dws:item",
              null,
              rf_koppelingenParameters,
              spacePrefix,
              null,
              null,
              null);

            // The control list's filters.
            TableFunctionParameterList rf_controlelijstParameters = new TableFunctionParameterList(3);

            // soort and identificatienummer are flagged true.
            rf_controlelijstParameters.Add(globalState, executionOptions, "soort", "int32", true, null, DescriptionWmSoort);
            rf_controlelijstParameters.Add(globalState, executionOptions, "identificatienummer", StringParameterDataType, true, null, DescriptionRfIdentificatienummer);
            // controledatum is datetime and not flagged.
            rf_controlelijstParameters.Add(globalState, executionOptions, "controledatum", "datetime", false, null, DescriptionWmControledatum);
            rf_controlelijstParameters.Add(globalState, executionOptions, "soortwerk", "datetime", false, null, DescriptionRfSoortwerk);

            // Columns lose rf_controlelijst_.
            AddEntity(
              globalState, executionOptions, sqlExecutionStep, encapsulation,
              path, rfPrefix, TableNameRfControlelijst, "tablefunction", "{res:fenladex_efx_rf_controlelijst}", tableSuffix, "ds_rf_controlelijst",
              null, null,
              false, null, null, null, null, null, // Reading
              "/soap11:Envelope/soap11:Body/dws:ds_rf_controlelijst_result/dws:fields/dws:item",
              null,
              rf_controlelijstParameters,
              spacePrefix,
              null,
              null, new SoapRowMapping("rf_controlelijst_", null));

            // plaatsingnummer is flagged true.
            TableFunctionParameterList rfplaatsingDocumentafhandelingParameters = new TableFunctionParameterList(2);

            rfplaatsingDocumentafhandelingParameters.Add(globalState, executionOptions, "plaatsingnummer", StringParameterDataType, true, null, DescriptionRlPlaatsingnummer);
            // lotanr uses DescriptionWmLotanummer, as in the pay tariffs list.
            rfplaatsingDocumentafhandelingParameters.Add(globalState, executionOptions, "lotanr", StringParameterDataType, false, null, DescriptionWmLotanummer);

            // Columns lose rf_plaatsing_documentafhandeling_.
            AddEntity(
              globalState, executionOptions, sqlExecutionStep, encapsulation,
              path, rfPrefix, TableNameRfPlaatsingDocumentafhandeling, "tablefunction", "{res:fenladex_efx_rf_plaatsing_documentafhandeling}", tableSuffix, "ds_rf_plaatsing_documentafhandeling",
              null, null,
              false, null, null, null, null, null, // Reading
              "/soap11:Envelope/soap11:Body/dws:ds_rf_plaatsing_documentafhandeling_result/dws:fields/dws:item",
              null,
              rfplaatsingDocumentafhandelingParameters,
              spacePrefix,
              null,
              null, new SoapRowMapping("rf_plaatsing_documentafhandeling_", null));

            // totenmet uses DescriptionRfTotenmet here instead of DescriptionWmTotenmet.
            TableFunctionParameterList rfloontarievenreferentienrParameters = new TableFunctionParameterList(5);

            rfloontarievenreferentienrParameters.Add(globalState, executionOptions, "plaatsingnummer", StringParameterDataType, false, null, DescriptionRlPlaatsingnummer);
            rfloontarievenreferentienrParameters.Add(globalState, executionOptions, "lotanr", StringParameterDataType, false, null, DescriptionWmLotanummer);
            rfloontarievenreferentienrParameters.Add(globalState, executionOptions, "vanaf", StringParameterDataType, false, null, DescriptionWmVanaf);
            rfloontarievenreferentienrParameters.Add(globalState, executionOptions, "totenmet", StringParameterDataType, false, null, DescriptionRfTotenmet);
            rfloontarievenreferentienrParameters.Add(globalState, executionOptions, "datumtijdgewijzigd", "datetime", false, null, DescriptionWmDatumtijdgewijzigd);

            // The operation is ds_rf_loon_tarieven, while the rule strips the shorter rf_lota_.
            AddEntity(
              globalState, executionOptions, sqlExecutionStep, encapsulation,
              path, rfPrefix, TableNameRfLoonTarieven, "tablefunction", "{res:fenladex_efx_rf_loon_tarieven}", tableSuffix, "ds_rf_loon_tarieven",
              null, null,
              false, null, null, null, null, null, // Reading
              "/soap11:Envelope/soap11:Body/dws:ds_rf_loon_tarieven_result/dws:fields/dws:item",
              null,
              rfloontarievenreferentienrParameters,
              spacePrefix,
              null,
              null, new SoapRowMapping("rf_lota_", null));

            // loonschemasoort and loonschemacode are both flagged true.
            TableFunctionParameterList wrloonschemaspecsParameters = new TableFunctionParameterList(4);

            wrloonschemaspecsParameters.Add(globalState, executionOptions, "loonschemasoort", "string", true, null, DescriptionWmLoonschemasoort);
            wrloonschemaspecsParameters.Add(globalState, executionOptions, "loonschemacode", "string", true, null, DescriptionWmLoonschemacode);
            // registratienummer follows the two flagged filters.
            wrloonschemaspecsParameters.Add(globalState, executionOptions, "registratienummer", StringParameterDataType, false, null, "Identification number (idnr) of the customer.");
            wrloonschemaspecsParameters.Add(globalState, executionOptions, "datumtijdgewijzigd", "datetime", false, null, DescriptionWmDatumtijdgewijzigd);

            // Registered under rfPrefix although the operation is ds_wr_loonschema_spec.
            AddEntity(
              globalState, executionOptions, sqlExecutionStep, encapsulation,
              path, rfPrefix, TableNameWrLoonSchemaSpecificaties, "tablefunction", "{res:fenladex_efx_wr_loon_schema_specificaties}", tableSuffix, "ds_wr_loonschema_spec",
              null, null,
              false, null, null, null, null, null, // Reading
              "/soap11:Envelope/soap11:Body/dws:ds_wr_loonschema_spec_result/dws:fields/dws:item",
              null,
              wrloonschemaspecsParameters,
              spacePrefix,
              null,
              null, new SoapRowMapping("wr_lschemaspec_", null));

            // tariefschemasoort and tariefschemacode are both flagged true.
            TableFunctionParameterList wrtariefschemaspecParameters = new TableFunctionParameterList(4);

            wrtariefschemaspecParameters.Add(globalState, executionOptions, "tariefschemasoort", "string", true, null, DescriptionWmTariefschemasoort);
            wrtariefschemaspecParameters.Add(globalState, executionOptions, "tariefschemacode", "string", true, null, DescriptionWmTariefschemacode);
            wrtariefschemaspecParameters.Add(globalState, executionOptions, "registratienummer", StringParameterDataType, false, null, "Identification number (idnr) of the customer.");
            wrtariefschemaspecParameters.Add(globalState, executionOptions, "datumtijdgewijzigd", "datetime", false, null, DescriptionWmDatumtijdgewijzigd);

            // Registered under rfPrefix although the operation is ds_wr_tariefschema_spec.
            AddEntity(
              globalState, executionOptions, sqlExecutionStep, encapsulation,
              path, rfPrefix, TableNameWrTariefSchemaSpecificaties, "tablefunction", "{res:fenladex_efx_wr_tarief_schema_specificaties}", tableSuffix, "ds_wr_tariefschema_spec",
              null, null,
              false, null, null, null, null, null, // Reading
              "/soap11:Envelope/soap11:Body/dws:ds_wr_tariefschema_spec_result/dws:fields/dws:item",
              null,
              wrtariefschemaspecParameters,
              spacePrefix,
              null,
              null, new SoapRowMapping("wr_tschemaspec_", null));

            // Five optional filters: two registration numbers, the timestamp and the date range.
            TableFunctionParameterList rfUitsluitingen_Parameters = new TableFunctionParameterList(5);

            rfUitsluitingen_Parameters.Add(globalState, executionOptions, "fwregistratienummer", StringParameterDataType, false, null, "Identification number (idnr) of the flex worker.");
            rfUitsluitingen_Parameters.Add(globalState, executionOptions, "rlregistratienummer", StringParameterDataType, false, null, "Identification number (idnr) of the customer.");
            rfUitsluitingen_Parameters.Add(globalState, executionOptions, "datumtijdgewijzigd", "datetime", false, null, DescriptionWmDatumtijdgewijzigd);
            rfUitsluitingen_Parameters.Add(globalState, executionOptions, "vanaf", StringParameterDataType, false, null, DescriptionWmVanaf);
            rfUitsluitingen_Parameters.Add(globalState, executionOptions, "totenmet", StringParameterDataType, false, null, DescriptionWmTotenmet);

            // Columns lose rf_uitsluiting_ in the singular.
            AddEntity(
              globalState, executionOptions, sqlExecutionStep, encapsulation,
              path, rfPrefix, TableNameRfUitsluitingen, "tablefunction", "{res:fenladex_efx_rf_uitsluitingen}", tableSuffix, "ds_rf_uitsluitingen",
              null, null,
              false, null, null, null, null, null, // Reading
              "/soap11:Envelope/soap11:Body/dws:ds_rf_uitsluitingen_result/dws:fields/dws:item",
              null,
              rfUitsluitingen_Parameters,
              spacePrefix,
              null,
              null, new SoapRowMapping("rf_uitsluiting_", null));

            // A literal prefix, unlike the four groups above, which read theirs from members.
            string biTablePrefix = "BITool";
            // Fourteen entries follow.
            TableFunctionParameterList bideclaratieregelsParameters = new TableFunctionParameterList(14);

            // jaar, maand and week are int16 here, while everywhere else in this method jaar and
            // week are int32. jaar is flagged true.
            bideclaratieregelsParameters.Add(globalState, executionOptions, "jaar", "int16", true, null, DescriptionWmJaar);
            // maand is int16 and described by DescriptionRlMaand.
            bideclaratieregelsParameters.Add(globalState, executionOptions, "maand", "int16", false, null, DescriptionRlMaand);
            bideclaratieregelsParameters.Add(globalState, executionOptions, "week", "int16", false, null, DescriptionWmWeek);
            bideclaratieregelsParameters.Add(globalState, executionOptions, "datumtijdgewijzigd", "datetime", false, null, DescriptionWmDatumtijdgewijzigd);
            bideclaratieregelsParameters.Add(globalState, executionOptions, "vanaf", StringParameterDataType, false, null, DescriptionWmVanaf);
            bideclaratieregelsParameters.Add(globalState, executionOptions, "totenmet", StringParameterDataType, false, null, DescriptionWmTotenmet);
            // fwmemonummer uses DescriptionWmFwMemoNummer.
            bideclaratieregelsParameters.Add(globalState, executionOptions, "fwmemonummer", StringParameterDataType, false, null, DescriptionWmFwMemoNummer);
            // Three boolean filters with defaults: vastemedewerkers false, allemedewerkers true,
            // statuswachten false.
            bideclaratieregelsParameters.Add(globalState, executionOptions, "vastemedewerkers", "boolean", false, false, DescriptionWmVastemedewerkers);
            bideclaratieregelsParameters.Add(globalState, executionOptions, "allemedewerkers", "boolean", false, true, DescriptionWmAllemedewerkers);
            bideclaratieregelsParameters.Add(globalState, executionOptions, "statuswachten", "boolean", false, false, DescriptionWmStatuswachten);
            bideclaratieregelsParameters.Add(globalState, executionOptions, "fwregistratienummer", StringParameterDataType, false, null, "Identification number (idnr) of the flex worker.");
            bideclaratieregelsParameters.Add(globalState, executionOptions, "rlregistratienummer", StringParameterDataType, false, null, "Identification number (idnr) of the customer.");
            bideclaratieregelsParameters.Add(globalState, executionOptions, "plaatsingnummer", StringParameterDataType, false, null, DescriptionRlPlaatsingnummer);
            // loonslipnummer closes the fourteen entries.
            bideclaratieregelsParameters.Add(globalState, executionOptions, "loonslipnummer", StringParameterDataType, false, null, DescriptionWmLoonslipnummer);

            // Shares the name Declaratieregels with the rfPrefix entity, and only the "BITool"
            // prefix keeps them apart.
            AddEntity(
              globalState, executionOptions, sqlExecutionStep, encapsulation,
              path, biTablePrefix, "Declaratieregels", "tablefunction", "{res:fenladex_efx_declaratieregels}", tableSuffix, "ds_bi_declaratieregels",
              null, null,
              false, null, null, null, null, null, // Reading
              "/soap11:Envelope/soap11:Body/dws:ds_bi_declaratieregels_result/dws:fields/dws:item",
              null,
              bideclaratieregelsParameters,
              spacePrefix,
              null,
              null, new SoapRowMapping("bi_", null));
        }
    }
}
