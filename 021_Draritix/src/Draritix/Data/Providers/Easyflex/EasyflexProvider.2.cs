/*
 * Registers a fixed catalogue of entities for the SOAP data service into the supplied metadata,
 * after first checking that the service's XML schema can be obtained. Each entity gets a
 * TableFunctionParameterList of named, typed inputs and then one AddEntity call. That call carries
 * the catalog, the current schema name, an entity name, an operation name, response XPath
 * expressions and, in most cases, a NameSuffixStack. The local sqlSchema is reassigned between
 * groups, so a block's position decides which of five schema names it is filed under. Some
 * entities reuse a parent operation and its outer XPath, adding a second XPath into a nested list.
 */
using System.Collections.Generic;

using Discretion2;
using Draritix.Basics;
using Draritix.Data;
using Draritix.Data.Providers;
using Draritix.Data.Providers.Soap;

namespace Draritix.Data.Providers.Easyflex;

public partial class EasyflexProvider : SoapProvider, IFileManagementProvider, IConnectionDataProvider, IDataProvider, DrabeDexProvider, IBasicProviderInfo, IDmlProvider
{
    /// <summary>
    /// Runs as one straight sequence with no loops or branches after the opening check. data, dto
    /// and sqlExecutionStep are passed unchanged into every Add and AddEntity call, and metadata is
    /// handed to each AddEntity call. Nothing is returned, so whatever AddEntity records in
    /// metadata is the whole effect of the method. If any Add or AddEntity call throws, the
    /// sequence stops part-way. The entities registered before that point have already been passed
    /// to metadata, and nothing here undoes them.
    /// </summary>
    private void AddEasyflex(
        GlobalState         data
        , ExecutionOptions  dto
        , SqlExecutionStep  sqlExecutionStep
        , DataContainerMetadata  metadata
    )
    {
        // This catalog name is assigned once and never changed, unlike sqlSchema below. Every
        // AddEntity call in this method therefore files its entity under the same catalog, and
        // only the schema value separates the groups. Changing this string moves all of the
        // entities at once.
        string catalog = "DataService";

        // The schema is fetched only to test that it exists; the returned value is not kept, and a
        // null result is the only case treated as failure here. Because the test runs before the
        // first AddEntity call, an unavailable schema stops the method before any entity reaches
        // metadata, instead of leaving a partly filled catalogue.
        if (GetDataServiceXmlSchema(data, dto, sqlExecutionStep) == null)
        {
            // The exception carries the same data and dto that every registration uses, plus a
            // fixed error code string and a message. This failure can therefore be told apart, by
            // its code, from exceptions raised later inside the Add or AddEntity calls.
            throw new DraritixSystemException(data, dto, "itgenefx013", "Could not determine XML schema for data service web service.");
        }

        // This is the first of five schema values used in the method, and it stays in force until
        // the reassignment to "Flexwerker" further down. Moving a block above or below that line
        // silently changes the schema it is registered under. That matters because several entity
        // names, such as "Aftrekposten", "Templates", "Verzekeringen", "Middelen" and
        // "Loonschemas", are registered again under later schemas, and only the schema value
        // current at each call keeps them apart.
        string sqlSchema = "Werkmaatschappij";

        // This call passes "table" as the kind, and null where most other calls pass a parameter
        // list, so it declares no inputs. Its record path stops at dws:fields and does not descend
        // to dws:item, so the expression selects the fields element itself rather than item
        // children. The argument order shown here is kept by every call below: catalog, schema,
        // name, a {res:...} key, "dataservice/", the operation name, then null, null, false, null.
        // These are followed by the four GenericProvider static cost figures, the record XPath, an
        // optional nested XPath, parameters, "dws", null, null, and a NameSuffixStack or null.
        AddEntity(
                 data
               , dto
               , sqlExecutionStep
               , metadata
               , catalog
               , sqlSchema
               , TableAdministrations
               , "table"
               , "{res:fenladex_efx_administraties}"
               , "dataservice/"
               , "ds_wm_administratie"
               , null
               , null
               , false
               , null
               , GenericProvider.STATIC_AVG_LATENCY_MS
               , GenericProvider.STATIC_AVG_FULL_SCAN_ROWS_PER_MINUTE
               , GenericProvider.STATIC_AVG_POINT_QUERY_ROWS_PER_MINUTE
               , GenericProvider.STATIC_AVG_POINT_WRITE_ROWS_PER_MINUTE
               , "/soap11:Envelope/soap11:Body/dws:ds_wm_administratie_result/dws:fields"
               , null
               , null
               , "dws"
               , null
               , null
               , new NameSuffixStack("wm_administratie_"));

        // This list holds two inputs for the deductions operation: a flex worker registration
        // number typed with TextDataType, and a year typed as int32. Both pass false in the flag
        // position after the type and null as the following value. That is the combination used by
        // most inputs in this method, so any input that differs from it is worth noticing.
        var deductions = new TableFunctionParameterList(2);

        // The description here is a literal string, not one of the Description* constants. The
        // same literal is repeated wherever "fwregistratienummer" appears, so changing the wording
        // means editing each occurrence.
        deductions.Add(data, dto, "fwregistratienummer", TextDataType, false, null, "Identification number (idnr) of the flex worker.");
        deductions.Add(data, dto, "jaar", "int32", false, null, DescriptionYear);

        // The entity name is the literal "Aftrekposten", not a Table* constant. The same literal
        // is registered again later under the "Flexwerker" schema with operation
        // "ds_fw_aftrekposten", so the sqlSchema value current at each call is what distinguishes
        // the two. The record path ends in dws:item, selecting every item element under
        // dws:fields. The stack string "wm_aftrekpost_" is singular, while the operation name is
        // plural.
        AddEntity(
                 data
               , dto
               , sqlExecutionStep
               , metadata
               , catalog
               , sqlSchema
               , "Aftrekposten"
               , "tablefunction"
               , "{res:fenladex_efx_aftrekposten}"
               , "dataservice/"
               , "ds_wm_aftrekposten"
               , null
               , null
               , false
               , null
               , GenericProvider.STATIC_AVG_LATENCY_MS
               , GenericProvider.STATIC_AVG_FULL_SCAN_ROWS_PER_MINUTE
               , GenericProvider.STATIC_AVG_POINT_QUERY_ROWS_PER_MINUTE
               , GenericProvider.STATIC_AVG_POINT_WRITE_ROWS_PER_MINUTE
               , "/soap11:Envelope/soap11:Body/dws:ds_wm_aftrekposten_result/dws:fields/dws:item"
               , null
               , deductions
               , "dws"
               , null
               , null
               , new NameSuffixStack("wm_aftrekpost_"));

        // This list holds three inputs with three different type strings: the business unit number
        // as TextDataType, a status as int32, and "datumtijdgewijzigd" as datetime with
        // DescriptionDateTimeChanged. That last pair recurs in most lists below with the same type
        // and description. Changing how the change timestamp is typed therefore means editing each
        // list separately; no shared definition is reused.
        var businessUnits = new TableFunctionParameterList(3);

        businessUnits.Add(data, dto, "bunr", TextDataType, false, null, DescriptionBusinessUnitNumber);
        businessUnits.Add(data, dto, "status", "int32", false, null, DescriptionBusinessUnitStatus);
        businessUnits.Add(data, dto, "datumtijdgewijzigd", "datetime", false, null, DescriptionDateTimeChanged);

        // The entity is registered under the constant TableBusinessUnits with operation
        // "ds_wm_businessunits". Its stack string "wm_bu_" is an abbreviation, not the operation
        // name without its leading "ds_" as in the administrations entry. The stack strings in
        // this method follow no single rule, so each one has to be read as written.
        AddEntity(
                 data
               , dto
               , sqlExecutionStep
               , metadata
               , catalog
               , sqlSchema
               , TableBusinessUnits
               , "tablefunction"
               , "{res:fenladex_efx_businessunits}"
               , "dataservice/"
               , "ds_wm_businessunits"
               , null
               , null
               , false
               , null
               , GenericProvider.STATIC_AVG_LATENCY_MS
               , GenericProvider.STATIC_AVG_FULL_SCAN_ROWS_PER_MINUTE
               , GenericProvider.STATIC_AVG_POINT_QUERY_ROWS_PER_MINUTE
               , GenericProvider.STATIC_AVG_POINT_WRITE_ROWS_PER_MINUTE
               , "/soap11:Envelope/soap11:Body/dws:ds_wm_businessunits_result/dws:fields/dws:item"
               , null
               , businessUnits
               , "dws"
               , null
               , null
               , new NameSuffixStack("wm_bu_"));

        // The list holds a single text input, the collective labour agreement number. It passes
        // false in the flag position and null after it, like the inputs above, so nothing in this
        // list is marked differently from the default pattern.
        var availableCaos = new TableFunctionParameterList(1);

        availableCaos.Add(data, dto, "caonummer", TextDataType, false, null, DescriptionCollectiveLaborAgreementNumber);

        // The stack string here is "ds_wm_caolijst_". It keeps the leading "ds_" of the operation
        // name, while the neighbouring Werkmaatschappij entries start theirs at "wm_". Copying a
        // neighbour's stack string when adding a similar entity can therefore give a different
        // prefix from the one this entry uses.
        AddEntity(
                 data
               , dto
               , sqlExecutionStep
               , metadata
               , catalog
               , sqlSchema
               , TableCollectiveLaborAgreements
               , "tablefunction"
               , "{res:fenladex_efx_caolijst}"
               , "dataservice/"
               , "ds_wm_caolijst"
               , null
               , null
               , false
               , null
               , GenericProvider.STATIC_AVG_LATENCY_MS
               , GenericProvider.STATIC_AVG_FULL_SCAN_ROWS_PER_MINUTE
               , GenericProvider.STATIC_AVG_POINT_QUERY_ROWS_PER_MINUTE
               , GenericProvider.STATIC_AVG_POINT_WRITE_ROWS_PER_MINUTE
               , "/soap11:Envelope/soap11:Body/dws:ds_wm_caolijst_result/dws:fields/dws:item"
               , null
               , availableCaos
               , "dws"
               , null
               , null
               , new NameSuffixStack("ds_wm_caolijst_"));

        // This list holds three inputs: location number as text, change timestamp as datetime and
        // status as int32. The order differs from the business unit list, where status comes
        // before the timestamp. Nothing in this method reorders inputs, so each list keeps the
        // order in which its Add calls are written.
        var locationsWK = new TableFunctionParameterList(3);

        locationsWK.Add(data, dto, "locatienummer", TextDataType, false, null, DescriptionLocationNumber);
        locationsWK.Add(data, dto, "datumtijdgewijzigd", "datetime", false, null, DescriptionDateTimeChanged);
        locationsWK.Add(data, dto, "status", "int32", false, null, DescriptionLocationStatus);

        // Registered as TableLocations with operation "ds_wm_locaties" and stack string
        // "wm_locatie_". As in the other Werkmaatschappij entries, the response path is built from
        // the operation name plus "_result", followed by /dws:fields/dws:item. Renaming the
        // operation therefore means editing the path too, because nothing derives one from the
        // other.
        AddEntity(
                 data
               , dto
               , sqlExecutionStep
               , metadata
               , catalog
               , sqlSchema
               , TableLocations
               , "tablefunction"
               , "{res:fenladex_efx_locaties}"
               , "dataservice/"
               , "ds_wm_locaties"
               , null
               , null
               , false
               , null
               , GenericProvider.STATIC_AVG_LATENCY_MS
               , GenericProvider.STATIC_AVG_FULL_SCAN_ROWS_PER_MINUTE
               , GenericProvider.STATIC_AVG_POINT_QUERY_ROWS_PER_MINUTE
               , GenericProvider.STATIC_AVG_POINT_WRITE_ROWS_PER_MINUTE
               , "/soap11:Envelope/soap11:Body/dws:ds_wm_locaties_result/dws:fields/dws:item"
               , null
               , locationsWK
               , "dws"
               , null
               , null
               , new NameSuffixStack("wm_locatie_"));

        // This is the wage component list, with six inputs. It mixes types: "lcnr" is text,
        // "lctype" is int32, "operationeel" is boolean, "datumtijdgewijzigd" is datetime, and
        // "vanaf"/"totenmet" are TextDataType. All six pass false and null in the flag and
        // following positions.
        var salaryComponentsWK = new TableFunctionParameterList(6);

        salaryComponentsWK.Add(data, dto, "lcnr", TextDataType, false, null, DescriptionWageComponentNumber);
        salaryComponentsWK.Add(data, dto, "lctype", "int32", false, null, DescriptionWageComponentType);
        salaryComponentsWK.Add(data, dto, "operationeel", "boolean", false, null, DescriptionOperational);
        salaryComponentsWK.Add(data, dto, "datumtijdgewijzigd", "datetime", false, null, DescriptionDateTimeChanged);
        // The "vanaf" and "totenmet" pair, typed with TextDataType and described by
        // DescriptionFrom and DescriptionTo, appears in many later lists. Here it sits at the end
        // of the list, after the timestamp. Other lists place it elsewhere, so its position is not
        // a shared convention.
        salaryComponentsWK.Add(data, dto, "vanaf", TextDataType, false, null, DescriptionFrom);
        salaryComponentsWK.Add(data, dto, "totenmet", TextDataType, false, null, DescriptionTo);

        // Registered as TableWageComponents with operation "ds_wm_looncomponenten" and the short
        // stack string "wm_lc_", which matches the "lc" abbreviation used in the input names
        // above.
        AddEntity(
                 data
               , dto
               , sqlExecutionStep
               , metadata
               , catalog
               , sqlSchema
               , TableWageComponents
               , "tablefunction"
               , "{res:fenladex_efx_looncomponenten}"
               , "dataservice/"
               , "ds_wm_looncomponenten"
               , null
               , null
               , false
               , null
               , GenericProvider.STATIC_AVG_LATENCY_MS
               , GenericProvider.STATIC_AVG_FULL_SCAN_ROWS_PER_MINUTE
               , GenericProvider.STATIC_AVG_POINT_QUERY_ROWS_PER_MINUTE
               , GenericProvider.STATIC_AVG_POINT_WRITE_ROWS_PER_MINUTE
               , "/soap11:Envelope/soap11:Body/dws:ds_wm_looncomponenten_result/dws:fields/dws:item"
               , null
               , salaryComponentsWK
               , "dws"
               , null
               , null
               , new NameSuffixStack("wm_lc_"));

        // This list holds two inputs for wage years: a status as int32 and the change timestamp.
        // It has no text identifier, unlike most lists in this group, so the operation is
        // addressed only by status and time.
        var yearsInSalaries = new TableFunctionParameterList(2);

        yearsInSalaries.Add(data, dto, "status", "int32", false, null, DescriptionWageYearStatus);
        yearsInSalaries.Add(data, dto, "datumtijdgewijzigd", "datetime", false, null, DescriptionDateTimeChanged);

        // Registered as TableWageYears with operation "ds_wm_loonjaren"; the stack string
        // "wm_loonjaar_" is the singular form of the operation's noun.
        AddEntity(
                 data
               , dto
               , sqlExecutionStep
               , metadata
               , catalog
               , sqlSchema
               , TableWageYears
               , "tablefunction"
               , "{res:fenladex_efx_loonjaren}"
               , "dataservice/"
               , "ds_wm_loonjaren"
               , null
               , null
               , false
               , null
               , GenericProvider.STATIC_AVG_LATENCY_MS
               , GenericProvider.STATIC_AVG_FULL_SCAN_ROWS_PER_MINUTE
               , GenericProvider.STATIC_AVG_POINT_QUERY_ROWS_PER_MINUTE
               , GenericProvider.STATIC_AVG_POINT_WRITE_ROWS_PER_MINUTE
               , "/soap11:Envelope/soap11:Body/dws:ds_wm_loonjaren_result/dws:fields/dws:item"
               , null
               , yearsInSalaries
               , "dws"
               , null
               , null
               , new NameSuffixStack("wm_loonjaar_"));

        // This list holds three inputs: employee number as text, change timestamp, and
        // "geblokkeerd" as boolean. The boolean passes null after the flag, not a value, unlike
        // "inactief" in the schema lists below, which passes true.
        var workersWK = new TableFunctionParameterList(3);

        // The employee description is a literal string, and the same literal recurs with
        // "medewerker" inputs later. The later entries sit under other schemas and operations.
        workersWK.Add(data, dto, "medewerkernummer", TextDataType, false, null, "Identification number (idnr) of the employee.");
        workersWK.Add(data, dto, "datumtijdgewijzigd", "datetime", false, null, DescriptionDateTimeChanged);
        workersWK.Add(data, dto, "geblokkeerd", "boolean", false, null, DescriptionBlocked);

        // Registered as TableEmployees with operation "ds_wm_medewerkers". The stack string
        // "wm_medewerkers_" keeps the plural, where most other stack strings in this group use a
        // singular noun.
        AddEntity(
                 data
               , dto
               , sqlExecutionStep
               , metadata
               , catalog
               , sqlSchema
               , TableEmployees
               , "tablefunction"
               , "{res:fenladex_efx_medewerkers}"
               , "dataservice/"
               , "ds_wm_medewerkers"
               , null
               , null
               , false
               , null
               , GenericProvider.STATIC_AVG_LATENCY_MS
               , GenericProvider.STATIC_AVG_FULL_SCAN_ROWS_PER_MINUTE
               , GenericProvider.STATIC_AVG_POINT_QUERY_ROWS_PER_MINUTE
               , GenericProvider.STATIC_AVG_POINT_WRITE_ROWS_PER_MINUTE
               , "/soap11:Envelope/soap11:Body/dws:ds_wm_medewerkers_result/dws:fields/dws:item"
               , null
               , workersWK
               , "dws"
               , null
               , null
               , new NameSuffixStack("wm_medewerkers_"));

        // This list holds two inputs, region number as text and the change timestamp, following
        // the same number-plus-timestamp shape as the specialisation list further down.
        var regionsWK = new TableFunctionParameterList(2);

        regionsWK.Add(data, dto, "rayonnummer", TextDataType, false, null, DescriptionRegionNumber);
        regionsWK.Add(data, dto, "datumtijdgewijzigd", "datetime", false, null, DescriptionDateTimeChanged);

        // Registered as TableRegions with operation "ds_wm_rayons" and stack string "wm_rayon_";
        // the record path selects every dws:item under dws:fields.
        AddEntity(
                 data
               , dto
               , sqlExecutionStep
               , metadata
               , catalog
               , sqlSchema
               , TableRegions
               , "tablefunction"
               , "{res:fenladex_efx_rayons}"
               , "dataservice/"
               , "ds_wm_rayons"
               , null
               , null
               , false
               , null
               , GenericProvider.STATIC_AVG_LATENCY_MS
               , GenericProvider.STATIC_AVG_FULL_SCAN_ROWS_PER_MINUTE
               , GenericProvider.STATIC_AVG_POINT_QUERY_ROWS_PER_MINUTE
               , GenericProvider.STATIC_AVG_POINT_WRITE_ROWS_PER_MINUTE
               , "/soap11:Envelope/soap11:Body/dws:ds_wm_rayons_result/dws:fields/dws:item"
               , null
               , regionsWK
               , "dws"
               , null
               , null
               , new NameSuffixStack("wm_rayon_"));

        // This list holds two datetime inputs: a reference date ("peildatum") and the change
        // timestamp. It is one of the few lists whose first input is a date rather than an
        // identifier.
        var riskSectorsWK = new TableFunctionParameterList(2);

        riskSectorsWK.Add(data, dto, "peildatum", "datetime", false, null, DescriptionReferenceDate);
        riskSectorsWK.Add(data, dto, "datumtijdgewijzigd", "datetime", false, null, DescriptionDateTimeChanged);

        // Registered as TableSectorRiskGroups with operation "ds_wm_sectorrisicogroepen" and the
        // singular stack string "wm_sectorrisicogroep_".
        AddEntity(
                 data
               , dto
               , sqlExecutionStep
               , metadata
               , catalog
               , sqlSchema
               , TableSectorRiskGroups
               , "tablefunction"
               , "{res:fenladex_efx_sectorrisicogroepen}"
               , "dataservice/"
               , "ds_wm_sectorrisicogroepen"
               , null
               , null
               , false
               , null
               , GenericProvider.STATIC_AVG_LATENCY_MS
               , GenericProvider.STATIC_AVG_FULL_SCAN_ROWS_PER_MINUTE
               , GenericProvider.STATIC_AVG_POINT_QUERY_ROWS_PER_MINUTE
               , GenericProvider.STATIC_AVG_POINT_WRITE_ROWS_PER_MINUTE
               , "/soap11:Envelope/soap11:Body/dws:ds_wm_sectorrisicogroepen_result/dws:fields/dws:item"
               , null
               , riskSectorsWK
               , "dws"
               , null
               , null
               , new NameSuffixStack("wm_sectorrisicogroep_"));

        // This list holds two inputs for selection tables: the change timestamp first, then
        // "broncode" as int32. The timestamp leads here, while the identifier leads in most lists.
        var tableSelections = new TableFunctionParameterList(2);

        tableSelections.Add(data, dto, "datumtijdgewijzigd", "datetime", false, null, DescriptionDateTimeChanged);
        tableSelections.Add(data, dto, "broncode", "int32", false, null, DescriptionSourceCode);

        // Registered as TableSelectionTables with operation "ds_wm_selectietabellen" and stack
        // string "wm_selectietabel_".
        AddEntity(
                 data
               , dto
               , sqlExecutionStep
               , metadata
               , catalog
               , sqlSchema
               , TableSelectionTables
               , "tablefunction"
               , "{res:fenladex_efx_selectietabellen}"
               , "dataservice/"
               , "ds_wm_selectietabellen"
               , null
               , null
               , false
               , null
               , GenericProvider.STATIC_AVG_LATENCY_MS
               , GenericProvider.STATIC_AVG_FULL_SCAN_ROWS_PER_MINUTE
               , GenericProvider.STATIC_AVG_POINT_QUERY_ROWS_PER_MINUTE
               , GenericProvider.STATIC_AVG_POINT_WRITE_ROWS_PER_MINUTE
               , "/soap11:Envelope/soap11:Body/dws:ds_wm_selectietabellen_result/dws:fields/dws:item"
               , null
               , tableSelections
               , "dws"
               , null
               , null
               , new NameSuffixStack("wm_selectietabel_"));

        // This list holds two inputs, the specialisation number as text and the change timestamp.
        var specializations = new TableFunctionParameterList(2);

        specializations.Add(data, dto, "specnummer", TextDataType, false, null, DescriptionSpecializationNumber);
        specializations.Add(data, dto, "datumtijdgewijzigd", "datetime", false, null, DescriptionDateTimeChanged);

        // Registered as TableSpecializations. The stack string "wm_spec_" is shortened, while the
        // operation spells out "ds_wm_specialismen".
        AddEntity(
                 data
               , dto
               , sqlExecutionStep
               , metadata
               , catalog
               , sqlSchema
               , TableSpecializations
               , "tablefunction"
               , "{res:fenladex_efx_specialismen}"
               , "dataservice/"
               , "ds_wm_specialismen"
               , null
               , null
               , false
               , null
               , GenericProvider.STATIC_AVG_LATENCY_MS
               , GenericProvider.STATIC_AVG_FULL_SCAN_ROWS_PER_MINUTE
               , GenericProvider.STATIC_AVG_POINT_QUERY_ROWS_PER_MINUTE
               , GenericProvider.STATIC_AVG_POINT_WRITE_ROWS_PER_MINUTE
               , "/soap11:Envelope/soap11:Body/dws:ds_wm_specialismen_result/dws:fields/dws:item"
               , null
               , specializations
               , "dws"
               , null
               , null
               , new NameSuffixStack("wm_spec_"));

        // This list holds two inputs for insurances: "verzekeringstatus" as int32 and the change
        // timestamp. There is no identifier input, so the operation is narrowed only by status and
        // time.
        var insurances = new TableFunctionParameterList(2);

        insurances.Add(data, dto, "verzekeringstatus", "int32", false, null, DescriptionInsuranceStatus);
        insurances.Add(data, dto, "datumtijdgewijzigd", "datetime", false, null, DescriptionDateTimeChanged);

        // The entity name is the literal "Verzekeringen". The same literal is registered again
        // under "Flexwerker" with operation "ds_fw_verzekering", and only the schema value keeps
        // them apart. The operation name here is singular ("ds_wm_verzekering"), and the record
        // path repeats that singular form.
        AddEntity(
                 data
               , dto
               , sqlExecutionStep
               , metadata
               , catalog
               , sqlSchema
               , "Verzekeringen"
               , "tablefunction"
               , "{res:fenladex_efx_verzekeringen}"
               , "dataservice/"
               , "ds_wm_verzekering"
               , null
               , null
               , false
               , null
               , GenericProvider.STATIC_AVG_LATENCY_MS
               , GenericProvider.STATIC_AVG_FULL_SCAN_ROWS_PER_MINUTE
               , GenericProvider.STATIC_AVG_POINT_QUERY_ROWS_PER_MINUTE
               , GenericProvider.STATIC_AVG_POINT_WRITE_ROWS_PER_MINUTE
               , "/soap11:Envelope/soap11:Body/dws:ds_wm_verzekering_result/dws:fields/dws:item"
               , null
               , insurances
               , "dws"
               , null
               , null
               , new NameSuffixStack("wm_verzekering_"));

        // This list holds four inputs. It is the first in the method where the flag after the type
        // is true, for both "medewerker" and "autorisatie"; "middelnr" and "docmapnr" keep false.
        // "autorisatie" uses the literal type "string" rather than TextDataType, as several later
        // inputs do.
        var authorizationsWK = new TableFunctionParameterList(4);

        // This input and the next pass true in the flag position; the two later inputs in this
        // list pass false.
        authorizationsWK.Add(data, dto, "medewerker", TextDataType, true, null, "Identification number (idnr) of the employee.");
        authorizationsWK.Add(data, dto, "autorisatie", "string", true, null, DescriptionAuthorization);
        authorizationsWK.Add(data, dto, "middelnr", TextDataType, false, null, DescriptionResourceNumber);
        authorizationsWK.Add(data, dto, "docmapnr", TextDataType, false, null, DescriptionDocumentFolderNumber);

        // Registered as TableEmployeeAuthorizations with operation "ds_wm_medewerker_authorized".
        // The stack string repeats the whole operation name without "ds_", and the record path
        // uses the same name plus "_result".
        AddEntity(
                 data
               , dto
               , sqlExecutionStep
               , metadata
               , catalog
               , sqlSchema
               , TableEmployeeAuthorizations
               , "tablefunction"
               , "{res:fenladex_efx_medewerker_autorisaties}"
               , "dataservice/"
               , "ds_wm_medewerker_authorized"
               , null
               , null
               , false
               , null
               , GenericProvider.STATIC_AVG_LATENCY_MS
               , GenericProvider.STATIC_AVG_FULL_SCAN_ROWS_PER_MINUTE
               , GenericProvider.STATIC_AVG_POINT_QUERY_ROWS_PER_MINUTE
               , GenericProvider.STATIC_AVG_POINT_WRITE_ROWS_PER_MINUTE
               , "/soap11:Envelope/soap11:Body/dws:ds_wm_medewerker_authorized_result/dws:fields/dws:item"
               , null
               , authorizationsWK
               , "dws"
               , null
               , null
               , new NameSuffixStack("wm_medewerker_authorized_"));

        // This list holds three inputs for BIC entries: "nummer" as text, "code" as literal
        // "string" and the change timestamp. Both identifiers pass false in the flag position, so
        // neither is marked apart from the other.
        var bicForCompanyGroups = new TableFunctionParameterList(3);

        bicForCompanyGroups.Add(data, dto, "nummer", TextDataType, false, null, DescriptionBicNumber);
        bicForCompanyGroups.Add(data, dto, "code", "string", false, null, DescriptionBicCode);
        bicForCompanyGroups.Add(data, dto, "datumtijdgewijzigd", "datetime", false, null, DescriptionDateTimeChanged);

        // Registered as TableBics with operation "ds_wm_bic" and stack string "wm_bic_".
        AddEntity(
                 data
               , dto
               , sqlExecutionStep
               , metadata
               , catalog
               , sqlSchema
               , TableBics
               , "tablefunction"
               , "{res:fenladex_efx_bic}"
               , "dataservice/"
               , "ds_wm_bic"
               , null
               , null
               , false
               , null
               , GenericProvider.STATIC_AVG_LATENCY_MS
               , GenericProvider.STATIC_AVG_FULL_SCAN_ROWS_PER_MINUTE
               , GenericProvider.STATIC_AVG_POINT_QUERY_ROWS_PER_MINUTE
               , GenericProvider.STATIC_AVG_POINT_WRITE_ROWS_PER_MINUTE
               , "/soap11:Envelope/soap11:Body/dws:ds_wm_bic_result/dws:fields/dws:item"
               , null
               , bicForCompanyGroups
               , "dws"
               , null
               , null
               , new NameSuffixStack("wm_bic_"));

        // This list holds two inputs for document folder categories: "bron" as text, described by
        // DescriptionSource, and the change timestamp.
        var folderCategories = new TableFunctionParameterList(2);

        folderCategories.Add(data, dto, "bron", TextDataType, false, null, DescriptionSource);
        folderCategories.Add(data, dto, "datumtijdgewijzigd", "datetime", false, null, DescriptionDateTimeChanged);

        // Registered as TableDocumentFolders with operation "ds_wm_document_folders" and the
        // singular stack string "wm_document_folder_".
        AddEntity(
                 data
               , dto
               , sqlExecutionStep
               , metadata
               , catalog
               , sqlSchema
               , TableDocumentFolders
               , "tablefunction"
               , "{res:fenladex_efx_document_folders}"
               , "dataservice/"
               , "ds_wm_document_folders"
               , null
               , null
               , false
               , null
               , GenericProvider.STATIC_AVG_LATENCY_MS
               , GenericProvider.STATIC_AVG_FULL_SCAN_ROWS_PER_MINUTE
               , GenericProvider.STATIC_AVG_POINT_QUERY_ROWS_PER_MINUTE
               , GenericProvider.STATIC_AVG_POINT_WRITE_ROWS_PER_MINUTE
               , "/soap11:Envelope/soap11:Body/dws:ds_wm_document_folders_result/dws:fields/dws:item"
               , null
               , folderCategories
               , "dws"
               , null
               , null
               , new NameSuffixStack("wm_document_folder_"));

        // This list holds three inputs: the change timestamp, "actief" as int32 rather than
        // boolean, and "documentnummer" as text. It has the same first two inputs as the list that
        // follows, which is built separately and not through AddRange.
        var documentTypes = new TableFunctionParameterList(2);

        documentTypes.Add(data, dto, "datumtijdgewijzigd", "datetime", false, null, DescriptionDateTimeChanged);
        documentTypes.Add(data, dto, "actief", "int32", false, null, DescriptionActive);
        documentTypes.Add(data, dto, "documentnummer", TextDataType, false, null, DescriptionDocumentNumber);

        // Registered as TableDocumentTypes with operation "ds_wm_document_types" and stack string
        // "wm_document_type_".
        AddEntity(
                 data
               , dto
               , sqlExecutionStep
               , metadata
               , catalog
               , sqlSchema
               , TableDocumentTypes
               , "tablefunction"
               , "{res:fenladex_efx_document_types}"
               , "dataservice/"
               , "ds_wm_document_types"
               , null
               , null
               , false
               , null
               , GenericProvider.STATIC_AVG_LATENCY_MS
               , GenericProvider.STATIC_AVG_FULL_SCAN_ROWS_PER_MINUTE
               , GenericProvider.STATIC_AVG_POINT_QUERY_ROWS_PER_MINUTE
               , GenericProvider.STATIC_AVG_POINT_WRITE_ROWS_PER_MINUTE
               , "/soap11:Envelope/soap11:Body/dws:ds_wm_document_types_result/dws:fields/dws:item"
               , null
               , documentTypes
               , "dws"
               , null
               , null
               , new NameSuffixStack("wm_document_type_"));

        // This list holds two inputs, the same "datumtijdgewijzigd" and "actief" pair that opens
        // the document type list. It is built with its own Add calls, so editing one list does not
        // change the other.
        var ovkPlbTypes = new TableFunctionParameterList(2);

        ovkPlbTypes.Add(data, dto, "datumtijdgewijzigd", "datetime", false, null, DescriptionDateTimeChanged);
        ovkPlbTypes.Add(data, dto, "actief", "int32", false, null, DescriptionActive);

        // Registered as TableDocumentOvkPlb. The stack string "wm_document_ovk_plb_" repeats the
        // operation name "ds_wm_document_ovk_plb" without its "ds_" part.
        AddEntity(
                 data
               , dto
               , sqlExecutionStep
               , metadata
               , catalog
               , sqlSchema
               , TableDocumentOvkPlb
               , "tablefunction"
               , "{res:fenladex_efx_document_ovk_plb}"
               , "dataservice/"
               , "ds_wm_document_ovk_plb"
               , null
               , null
               , false
               , null
               , GenericProvider.STATIC_AVG_LATENCY_MS
               , GenericProvider.STATIC_AVG_FULL_SCAN_ROWS_PER_MINUTE
               , GenericProvider.STATIC_AVG_POINT_QUERY_ROWS_PER_MINUTE
               , GenericProvider.STATIC_AVG_POINT_WRITE_ROWS_PER_MINUTE
               , "/soap11:Envelope/soap11:Body/dws:ds_wm_document_ovk_plb_result/dws:fields/dws:item"
               , null
               , ovkPlbTypes
               , "dws"
               , null
               , null
               , new NameSuffixStack("wm_document_ovk_plb_"));

        // This list holds five inputs for templates. "type" is int32 with true in the flag
        // position; validity date, customer number, contact person number and "briefvorm" (int32)
        // pass false. The fixed-template list below repeats these five Add calls line for line
        // instead of copying this list.
        var templatesWK = new TableFunctionParameterList(5);

        // The only input in this list with true in the flag position. The fixed-template list
        // below sets the same flag on its own "type" input.
        templatesWK.Add(data, dto, "type", "int32", true, null, "Identification number (idnr) of the template type.");
        templatesWK.Add(data, dto, "datumgeldigheid", "datetime", false, null, DescriptionValidityDate);
        templatesWK.Add(data, dto, "rlregistratienummer", TextDataType, false, null, "Identification number (idnr) of the customer.");
        templatesWK.Add(data, dto, "cpregistratienummer", TextDataType, false, null, DescriptionContactPersonNumber);
        templatesWK.Add(data, dto, "briefvorm", "int32", false, null, DescriptionLetterForm);

        // The entity name is the literal "Templates". The same literal is registered again under
        // "Flexwerker" with operation "ds_fw_templates" and a different set of inputs, so the
        // schema value is what separates them.
        AddEntity(
                 data
               , dto
               , sqlExecutionStep
               , metadata
               , catalog
               , sqlSchema
               , "Templates"
               , "tablefunction"
               , "{res:fenladex_efx_templates}"
               , "dataservice/"
               , "ds_wm_templates"
               , null
               , null
               , false
               , null
               , GenericProvider.STATIC_AVG_LATENCY_MS
               , GenericProvider.STATIC_AVG_FULL_SCAN_ROWS_PER_MINUTE
               , GenericProvider.STATIC_AVG_POINT_QUERY_ROWS_PER_MINUTE
               , GenericProvider.STATIC_AVG_POINT_WRITE_ROWS_PER_MINUTE
               , "/soap11:Envelope/soap11:Body/dws:ds_wm_templates_result/dws:fields/dws:item"
               , null
               , templatesWK
               , "dws"
               , null
               , null
               , new NameSuffixStack("wm_templates_"));

        // This call passes "table" and null parameters, like the administrations entry, so it
        // declares no inputs. Unlike that entry, its record path continues to /dws:item, so it
        // selects the item children rather than the fields element. The kind and the depth of the
        // path are chosen independently in each call.
        AddEntity(
                 data
               , dto
               , sqlExecutionStep
               , metadata
               , catalog
               , sqlSchema
               , TableTemplateTypes
               , "table"
               , "{res:fenladex_efx_template_types}"
               , "dataservice/"
               , "ds_wm_template_types"
               , null
               , null
               , false
               , null
               , GenericProvider.STATIC_AVG_LATENCY_MS
               , GenericProvider.STATIC_AVG_FULL_SCAN_ROWS_PER_MINUTE
               , GenericProvider.STATIC_AVG_POINT_QUERY_ROWS_PER_MINUTE
               , GenericProvider.STATIC_AVG_POINT_WRITE_ROWS_PER_MINUTE
               , "/soap11:Envelope/soap11:Body/dws:ds_wm_template_types_result/dws:fields/dws:item"
               , null
               , null
               , "dws"
               , null
               , null
               , new NameSuffixStack("wm_template_types_"));

        // This list holds the same five inputs, with the same types, flags and descriptions, as
        // templatesWK above. It is written out again rather than filled with AddRange, so the two
        // lists can drift apart if only one is edited.
        var fixedTemplatesWK = new TableFunctionParameterList(5);

        fixedTemplatesWK.Add(data, dto, "type", "int32", true, null, "Identification number (idnr) of the template type.");
        fixedTemplatesWK.Add(data, dto, "datumgeldigheid", "datetime", false, null, DescriptionValidityDate);
        fixedTemplatesWK.Add(data, dto, "rlregistratienummer", TextDataType, false, null, "Identification number (idnr) of the customer.");
        fixedTemplatesWK.Add(data, dto, "cpregistratienummer", TextDataType, false, null, DescriptionContactPersonNumber);
        fixedTemplatesWK.Add(data, dto, "briefvorm", "int32", false, null, DescriptionLetterForm);

        // Registered as TableFixedTemplates with operation "ds_wm_templates_vast". The stack
        // string "wm_template_vast_" is singular, while the operation and the record path use
        // "templates".
        AddEntity(
                 data
               , dto
               , sqlExecutionStep
               , metadata
               , catalog
               , sqlSchema
               , TableFixedTemplates
               , "tablefunction"
               , "{res:fenladex_efx_templates_vast}"
               , "dataservice/"
               , "ds_wm_templates_vast"
               , null
               , null
               , false
               , null
               , GenericProvider.STATIC_AVG_LATENCY_MS
               , GenericProvider.STATIC_AVG_FULL_SCAN_ROWS_PER_MINUTE
               , GenericProvider.STATIC_AVG_POINT_QUERY_ROWS_PER_MINUTE
               , GenericProvider.STATIC_AVG_POINT_WRITE_ROWS_PER_MINUTE
               , "/soap11:Envelope/soap11:Body/dws:ds_wm_templates_vast_result/dws:fields/dws:item"
               , null
               , fixedTemplatesWK
               , "dws"
               , null
               , null
               , new NameSuffixStack("wm_template_vast_"));

        // The list is created with no entries and passed to AddEntity as is. This differs from the
        // two "table" registrations, which pass null. An empty list and a missing list are
        // therefore both used in this method, and the shown code does not make one stand in for
        // the other.
        var standardDocuments = new TableFunctionParameterList(0);

        // Registered as TableFixedDocuments with kind "tablefunction", the empty list above and
        // stack string "wm_vast_", which drops the "documenten" part of the operation name
        // "ds_wm_vaste_documenten".
        AddEntity(
                 data
               , dto
               , sqlExecutionStep
               , metadata
               , catalog
               , sqlSchema
               , TableFixedDocuments
               , "tablefunction"
               , "{res:fenladex_efx_vaste_documenten}"
               , "dataservice/"
               , "ds_wm_vaste_documenten"
               , null
               , null
               , false
               , null
               , GenericProvider.STATIC_AVG_LATENCY_MS
               , GenericProvider.STATIC_AVG_FULL_SCAN_ROWS_PER_MINUTE
               , GenericProvider.STATIC_AVG_POINT_QUERY_ROWS_PER_MINUTE
               , GenericProvider.STATIC_AVG_POINT_WRITE_ROWS_PER_MINUTE
               , "/soap11:Envelope/soap11:Body/dws:ds_wm_vaste_documenten_result/dws:fields/dws:item"
               , null
               , standardDocuments
               , "dws"
               , null
               , null
               , new NameSuffixStack("wm_vast_"));

        // This list holds three inputs: the change timestamp, the customer registration number and
        // "inactief" as boolean. "inactief" passes true instead of null after the flag. The
        // rate-schema list below adds the same three inputs in the same order.
        var wageSchemasWK = new TableFunctionParameterList(1);

        wageSchemasWK.Add(data, dto, "datumtijdgewijzigd", "datetime", false, null, DescriptionDateTimeChanged);
        wageSchemasWK.Add(data, dto, "registratienummer", TextDataType, false, null, "Identification number (idnr) of the customer.");
        // true is passed after the false flag, where almost every other input here passes null.
        // Only a few inputs in this method pass a non-null value in that position: "inactief",
        // "mwgewijzigd", "reservering", "memorubrieken", "communicatie", "processen",
        // "toekomstigecontracten", "alle", "alleen_beschikbaar", "typemedewerker", "inactief_wm",
        // "rf_decl_inclusief_vervallen" and three BI flags.
        wageSchemasWK.Add(data, dto, "inactief", "boolean", false, true, DescriptionInactive);

        // The entity name is the literal "Loonschemas", which is registered again under
        // "Flexwerker" and under SchemaRelations with different operations. Here it uses operation
        // "ds_wm_loonschemas" and stack string "wm_loonschemas_".
        AddEntity(
                 data
               , dto
               , sqlExecutionStep
               , metadata
               , catalog
               , sqlSchema
               , "Loonschemas"
               , "tablefunction"
               , "{res:fenladex_efx_loonschemas}"
               , "dataservice/"
               , "ds_wm_loonschemas"
               , null
               , null
               , false
               , null
               , GenericProvider.STATIC_AVG_LATENCY_MS
               , GenericProvider.STATIC_AVG_FULL_SCAN_ROWS_PER_MINUTE
               , GenericProvider.STATIC_AVG_POINT_QUERY_ROWS_PER_MINUTE
               , GenericProvider.STATIC_AVG_POINT_WRITE_ROWS_PER_MINUTE
               , "/soap11:Envelope/soap11:Body/dws:ds_wm_loonschemas_result/dws:fields/dws:item"
               , null
               , wageSchemasWK
               , "dws"
               , null
               , null
               , new NameSuffixStack("wm_loonschemas_"));

        // This list holds the same three inputs as wageSchemasWK, in the same order and with
        // "inactief" defaulting to true. It is built by its own Add calls rather than copied.
        var tarScemasWK = new TableFunctionParameterList(1);

        tarScemasWK.Add(data, dto, "datumtijdgewijzigd", "datetime", false, null, DescriptionDateTimeChanged);
        tarScemasWK.Add(data, dto, "registratienummer", TextDataType, false, null, "Identification number (idnr) of the customer.");
        tarScemasWK.Add(data, dto, "inactief", "boolean", false, true, DescriptionInactive);

        // Unlike the wage schema entry above, this one takes its name from the constant
        // TableRateSchemas, not a literal. Its operation is "ds_wm_tariefschemas" and its stack
        // string is "wm_tariefschemas_".
        AddEntity(
                 data
               , dto
               , sqlExecutionStep
               , metadata
               , catalog
               , sqlSchema
               , TableRateSchemas
               , "tablefunction"
               , "{res:fenladex_efx_tariefschemas}"
               , "dataservice/"
               , "ds_wm_tariefschemas"
               , null
               , null
               , false
               , null
               , GenericProvider.STATIC_AVG_LATENCY_MS
               , GenericProvider.STATIC_AVG_FULL_SCAN_ROWS_PER_MINUTE
               , GenericProvider.STATIC_AVG_POINT_QUERY_ROWS_PER_MINUTE
               , GenericProvider.STATIC_AVG_POINT_WRITE_ROWS_PER_MINUTE
               , "/soap11:Envelope/soap11:Body/dws:ds_wm_tariefschemas_result/dws:fields/dws:item"
               , null
               , tarScemasWK
               , "dws"
               , null
               , null
               , new NameSuffixStack("wm_tariefschemas_"));

        // This list holds four inputs for artist rate schemas. "tariefschemacode" is a literal
        // "string" with true in the flag position; the change timestamp, customer number and
        // "ingangsdatum" (datetime, with a literal description) pass false.
        var artistRateSchemas = new TableFunctionParameterList(2);

        artistRateSchemas.Add(data, dto, "tariefschemacode", "string", true, null, DescriptionRateSchemaCode);
        artistRateSchemas.Add(data, dto, "datumtijdgewijzigd", "datetime", false, null, DescriptionDateTimeChanged);
        artistRateSchemas.Add(data, dto, "registratienummer", TextDataType, false, null, "Identification number (idnr) of the customer.");
        artistRateSchemas.Add(data, dto, "ingangsdatum", "datetime", false, null, "Start date.");

        // Registered as TableArtistRateSchemas with operation "ds_wm_tariefschema_artiest". The
        // stack string "wm_tschemaartiest_" is condensed and does not match the operation name's
        // spelling.
        AddEntity(
                 data
               , dto
               , sqlExecutionStep
               , metadata
               , catalog
               , sqlSchema
               , TableArtistRateSchemas
               , "tablefunction"
               , "{res:fenladex_efx_tariefschemas_artiest}"
               , "dataservice/"
               , "ds_wm_tariefschema_artiest"
               , null
               , null
               , false
               , null
               , GenericProvider.STATIC_AVG_LATENCY_MS
               , GenericProvider.STATIC_AVG_FULL_SCAN_ROWS_PER_MINUTE
               , GenericProvider.STATIC_AVG_POINT_QUERY_ROWS_PER_MINUTE
               , GenericProvider.STATIC_AVG_POINT_WRITE_ROWS_PER_MINUTE
               , "/soap11:Envelope/soap11:Body/dws:ds_wm_tariefschema_artiest_result/dws:fields/dws:item"
               , null
               , artistRateSchemas
               , "dws"
               , null
               , null
               , new NameSuffixStack("wm_tschemaartiest_"));

        // This list holds ten inputs for notifications, the longest list so far. "bronnummer" has
        // true in the flag position, and "mwgewijzigd" passes true after a false flag. The message
        // list below repeats seven of these inputs but leaves out "handmatig", "onderwerp" and
        // "mwgewijzigd".
        var notificationWMs = new TableFunctionParameterList(9);

        // The only input in this list with true in the flag position. The message list below sets
        // the same flag on its "bronnummer" input.
        notificationWMs.Add(data, dto, "bronnummer", TextDataType, true, null, DescriptionSourceNumber);
        notificationWMs.Add(data, dto, "referentienummer", TextDataType, false, null, DescriptionReferenceNumber);
        notificationWMs.Add(data, dto, "notitienummer", TextDataType, false, null, DescriptionNoteNumber);
        notificationWMs.Add(data, dto, "handmatig", "boolean", false, null, DescriptionManual);
        notificationWMs.Add(data, dto, "onderwerp", "string", false, null, DescriptionSubject);
        notificationWMs.Add(data, dto, "datumtijdgewijzigd", "datetime", false, null, DescriptionDateTimeChanged);
        notificationWMs.Add(data, dto, "vanaf", TextDataType, false, null, DescriptionFrom);
        notificationWMs.Add(data, dto, "totenmet", TextDataType, false, null, DescriptionTo);
        // This boolean passes true after the flag, unlike the other inputs in this list, which
        // pass null.
        notificationWMs.Add(data, dto, "mwgewijzigd", "boolean", false, true, DescriptionEmployeeChanged);
        notificationWMs.Add(data, dto, "medewerker", TextDataType, false, null, "Identification number (idnr) of the employee.");

        // Registered as TableNotifications with operation "ds_wm_notificaties" and stack string
        // "wm_notificatie_".
        AddEntity(
                 data
               , dto
               , sqlExecutionStep
               , metadata
               , catalog
               , sqlSchema
               , TableNotifications
               , "tablefunction"
               , "{res:fenladex_efx_notificaties}"
               , "dataservice/"
               , "ds_wm_notificaties"
               , null
               , null
               , false
               , null
               , GenericProvider.STATIC_AVG_LATENCY_MS
               , GenericProvider.STATIC_AVG_FULL_SCAN_ROWS_PER_MINUTE
               , GenericProvider.STATIC_AVG_POINT_QUERY_ROWS_PER_MINUTE
               , GenericProvider.STATIC_AVG_POINT_WRITE_ROWS_PER_MINUTE
               , "/soap11:Envelope/soap11:Body/dws:ds_wm_notificaties_result/dws:fields/dws:item"
               , null
               , notificationWMs
               , "dws"
               , null
               , null
               , new NameSuffixStack("wm_notificatie_"));

        // This list holds seven inputs, a subset of the notification list above: source, reference
        // and note numbers, the change timestamp, the from/to pair and the employee. It is written
        // out separately, so the two lists are independent.
        var msgsWMs = new TableFunctionParameterList(9);

        msgsWMs.Add(data, dto, "bronnummer", TextDataType, true, null, DescriptionSourceNumber);
        msgsWMs.Add(data, dto, "referentienummer", TextDataType, false, null, DescriptionReferenceNumber);
        msgsWMs.Add(data, dto, "notitienummer", TextDataType, false, null, DescriptionNoteNumber);
        msgsWMs.Add(data, dto, "datumtijdgewijzigd", "datetime", false, null, DescriptionDateTimeChanged);
        msgsWMs.Add(data, dto, "vanaf", TextDataType, false, null, DescriptionFrom);
        msgsWMs.Add(data, dto, "totenmet", TextDataType, false, null, DescriptionTo);
        msgsWMs.Add(data, dto, "medewerker", TextDataType, false, null, "Identification number (idnr) of the employee.");

        // Registered as TableNotificationMessages with operation
        // "ds_wm_notificatie_berichtgeving". It passes null instead of a NameSuffixStack even
        // though its record path goes down to dws:item; apart from the couplings entry further
        // down, the other item-level registrations here all pass a stack.
        AddEntity(
                 data
               , dto
               , sqlExecutionStep
               , metadata
               , catalog
               , sqlSchema
               , TableNotificationMessages
               , "tablefunction"
               , "{res:fenladex_efx_notificatie_berichtgeving}"
               , "dataservice/"
               , "ds_wm_notificatie_berichtgeving"
               , null
               , null
               , false
               , null
               , GenericProvider.STATIC_AVG_LATENCY_MS
               , GenericProvider.STATIC_AVG_FULL_SCAN_ROWS_PER_MINUTE
               , GenericProvider.STATIC_AVG_POINT_QUERY_ROWS_PER_MINUTE
               , GenericProvider.STATIC_AVG_POINT_WRITE_ROWS_PER_MINUTE
               , "/soap11:Envelope/soap11:Body/dws:ds_wm_notificatie_berichtgeving_result/dws:fields/dws:item"
               , null
               , msgsWMs
               , "dws"
               , null
               , null
               , null);

        // This list holds five inputs for resources by issue date. "uitgiftedatum" is a datetime
        // with true in the flag position. "alleen_beschikbaar" is the only boolean in the method
        // that passes false, rather than true or null, after its flag. "middelsoort" and
        // "middeltype" are int32.
        var middlesWK = new TableFunctionParameterList(5);

        middlesWK.Add(data, dto, "uitgiftedatum", "datetime", true, null, DescriptionIssueDate);
        middlesWK.Add(data, dto, "innamedatum", "datetime", false, null, DescriptionIntakeDate);
        // false is passed explicitly in the value position, where most inputs pass null.
        middlesWK.Add(data, dto, "alleen_beschikbaar", "boolean", false, false, DescriptionOnlyAvailable);
        middlesWK.Add(data, dto, "middelsoort", "int32", false, null, DescriptionResourceKind);
        middlesWK.Add(data, dto, "middeltype", "int32", false, null, DescriptionResourceType);

        // Registered as TableResourcesByIssueDate with operation "ds_wm_middelen". Its stack
        // string "wm_middel_" is the same as the one used by the "Middelen" entry below, which
        // calls "ds_wm_middelen_all".
        AddEntity(
                 data
               , dto
               , sqlExecutionStep
               , metadata
               , catalog
               , sqlSchema
               , TableResourcesByIssueDate
               , "tablefunction"
               , "{res:fenladex_efx_middelen_by_uitgiftedatum}"
               , "dataservice/"
               , "ds_wm_middelen"
               , null
               , null
               , false
               , null
               , GenericProvider.STATIC_AVG_LATENCY_MS
               , GenericProvider.STATIC_AVG_FULL_SCAN_ROWS_PER_MINUTE
               , GenericProvider.STATIC_AVG_POINT_QUERY_ROWS_PER_MINUTE
               , GenericProvider.STATIC_AVG_POINT_WRITE_ROWS_PER_MINUTE
               , "/soap11:Envelope/soap11:Body/dws:ds_wm_middelen_result/dws:fields/dws:item"
               , null
               , middlesWK
               , "dws"
               , null
               , null
               , new NameSuffixStack("wm_middel_"));

        // This list holds six inputs for all resources: kind, type and status as int32, the change
        // timestamp, and the from/to pair. It shares the "middelsoort" and "middeltype" inputs
        // with the issue-date list above but has no date input flagged true.
        var resourceWK = new TableFunctionParameterList(6);

        resourceWK.Add(data, dto, "middelsoort", "int32", false, null, DescriptionResourceKind);
        resourceWK.Add(data, dto, "middeltype", "int32", false, null, DescriptionResourceType);
        resourceWK.Add(data, dto, "middelstatus", "int32", false, null, DescriptionResourceStatus);
        resourceWK.Add(data, dto, "datumtijdgewijzigd", "datetime", false, null, DescriptionDateTimeChanged);
        resourceWK.Add(data, dto, "vanaf", TextDataType, false, null, DescriptionFrom);
        resourceWK.Add(data, dto, "totenmet", TextDataType, false, null, DescriptionTo);

        // The entity name is the literal "Middelen", also used under "Flexwerker" with operation
        // "ds_fw_middelen". This entry calls "ds_wm_middelen_all" and shares the stack string
        // "wm_middel_" with the previous registration, so two operations here have the same stack
        // string.
        AddEntity(
                 data
               , dto
               , sqlExecutionStep
               , metadata
               , catalog
               , sqlSchema
               , "Middelen"
               , "tablefunction"
               , "{res:fenladex_efx_middelen}"
               , "dataservice/"
               , "ds_wm_middelen_all"
               , null
               , null
               , false
               , null
               , GenericProvider.STATIC_AVG_LATENCY_MS
               , GenericProvider.STATIC_AVG_FULL_SCAN_ROWS_PER_MINUTE
               , GenericProvider.STATIC_AVG_POINT_QUERY_ROWS_PER_MINUTE
               , GenericProvider.STATIC_AVG_POINT_WRITE_ROWS_PER_MINUTE
               , "/soap11:Envelope/soap11:Body/dws:ds_wm_middelen_all_result/dws:fields/dws:item"
               , null
               , resourceWK
               , "dws"
               , null
               , null
               , new NameSuffixStack("wm_middel_"));

        // This list holds six inputs for resource types. "nummer" is text, "type" is int32 with
        // DescriptionResourceKind, and "status" uses DescriptionResourceTypeStatus, with the
        // from/to pair and the change timestamp in between.
        var resourceTypes = new TableFunctionParameterList(6);

        resourceTypes.Add(data, dto, "nummer", TextDataType, false, null, DescriptionResourceNumber);
        resourceTypes.Add(data, dto, "type", "int32", false, null, DescriptionResourceKind);
        resourceTypes.Add(data, dto, "datumtijdgewijzigd", "datetime", false, null, DescriptionDateTimeChanged);
        resourceTypes.Add(data, dto, "vanaf", TextDataType, false, null, DescriptionFrom);
        resourceTypes.Add(data, dto, "totenmet", TextDataType, false, null, DescriptionTo);
        resourceTypes.Add(data, dto, "status", "int32", false, null, DescriptionResourceTypeStatus);

        // Registered as TableResourceTypes. Its stack string "middeltype_" has no "wm_" part,
        // unlike the other Werkmaatschappij registrations, while the operation is
        // "ds_wm_middeltypes".
        AddEntity(
                 data
               , dto
               , sqlExecutionStep
               , metadata
               , catalog
               , sqlSchema
               , TableResourceTypes
               , "tablefunction"
               , "{res:fenladex_efx_middeltypes}"
               , "dataservice/"
               , "ds_wm_middeltypes"
               , null
               , null
               , false
               , null
               , GenericProvider.STATIC_AVG_LATENCY_MS
               , GenericProvider.STATIC_AVG_FULL_SCAN_ROWS_PER_MINUTE
               , GenericProvider.STATIC_AVG_POINT_QUERY_ROWS_PER_MINUTE
               , GenericProvider.STATIC_AVG_POINT_WRITE_ROWS_PER_MINUTE
               , "/soap11:Envelope/soap11:Body/dws:ds_wm_middeltypes_result/dws:fields/dws:item"
               , null
               , resourceTypes
               , "dws"
               , null
               , null
               , new NameSuffixStack("middeltype_"));

        // This list holds seven inputs for the fields of a resource type. The resource type number
        // and field number are text, "rubriektype" is int32, "verplicht" is boolean with null
        // after the flag, and the list ends with the change timestamp and the from/to pair.
        var subjectTypes = new TableFunctionParameterList(7);

        subjectTypes.Add(data, dto, "middeltypenr", TextDataType, false, null, DescriptionResourceType);
        subjectTypes.Add(data, dto, "rubrieknr", TextDataType, false, null, DescriptionFieldNumber);
        subjectTypes.Add(data, dto, "rubriektype", "int32", false, null, DescriptionFieldType);
        subjectTypes.Add(data, dto, "verplicht", "boolean", false, null, DescriptionMandatory);
        subjectTypes.Add(data, dto, "datumtijdgewijzigd", "datetime", false, null, DescriptionDateTimeChanged);
        subjectTypes.Add(data, dto, "vanaf", TextDataType, false, null, DescriptionFrom);
        subjectTypes.Add(data, dto, "totenmet", TextDataType, false, null, DescriptionTo);

        // Registered as TableResourceTypeFields with operation "ds_wm_middeltypes_rubrieken" and
        // the short stack string "rubriek_". This is the last registration under
        // "Werkmaatschappij".
        AddEntity(
                 data
               , dto
               , sqlExecutionStep
               , metadata
               , catalog
               , sqlSchema
               , TableResourceTypeFields
               , "tablefunction"
               , "{res:fenladex_efx_middeltype_rubrieken}"
               , "dataservice/"
               , "ds_wm_middeltypes_rubrieken"
               , null
               , null
               , false
               , null
               , GenericProvider.STATIC_AVG_LATENCY_MS
               , GenericProvider.STATIC_AVG_FULL_SCAN_ROWS_PER_MINUTE
               , GenericProvider.STATIC_AVG_POINT_QUERY_ROWS_PER_MINUTE
               , GenericProvider.STATIC_AVG_POINT_WRITE_ROWS_PER_MINUTE
               , "/soap11:Envelope/soap11:Body/dws:ds_wm_middeltypes_rubrieken_result/dws:fields/dws:item"
               , null
               , subjectTypes
               , "dws"
               , null
               , null
               , new NameSuffixStack("rubriek_"));

        // From here on, every registration is filed under "Flexwerker" until sqlSchema becomes
        // SchemaRelations. The entity names "Aftrekposten", "Templates", "Verzekeringen",
        // "Middelen" and "Loonschemas" registered below would therefore collide with the
        // Werkmaatschappij ones if this line moved.
        sqlSchema = "Flexwerker";

        // This is the base list of nine inputs for the flex worker personal data operation. It is
        // passed directly to two registrations and copied with AddRange into three longer lists.
        // Adding an input here changes all five, but only for lists built after this point, since
        // each copy is taken when its AddRange runs.
        var peopleWK = new TableFunctionParameterList(13);

        peopleWK.Add(data, dto, "registratienummer", TextDataType, false, null, "Identification number (idnr) of the customer.");
        peopleWK.Add(data, dto, "dossiernummer", TextDataType, false, null, DescriptionDossierNumber);
        peopleWK.Add(data, dto, "datumtijdgewijzigd", "datetime", false, null, DescriptionDateTimeChanged);
        peopleWK.Add(data, dto, "memonummer", TextDataType, false, null, DescriptionMemoNumber);
        peopleWK.Add(data, dto, "vanaf", TextDataType, false, null, DescriptionFrom);
        peopleWK.Add(data, dto, "totenmet", TextDataType, false, null, DescriptionTo);
        peopleWK.Add(data, dto, "type", "int32", false, null, DescriptionEmployeeType);
        peopleWK.Add(data, dto, "status", "int32", false, null, DescriptionFlexWorkerStatus);
        peopleWK.Add(data, dto, "inschrijfdatum", "datetime", false, null, DescriptionRegistrationDate);

        // This is the parent registration for "ds_fw_persoonsgegevens_all": it has no nested XPath
        // and a one-argument stack "fw_persoonsgegevens_all_". The four registrations that follow
        // call the same operation with the same outer path. Each adds a second path into a nested
        // list under the item, and the stack string given here is repeated as the first argument
        // of their four-argument stacks.
        AddEntity(
                 data
               , dto
               , sqlExecutionStep
               , metadata
               , catalog
               , sqlSchema
               , TableFlexWorkerPersonalData
               , "tablefunction"
               , "{res:fenladex_efx_fw_persoonsgegevens}"
               , "dataservice/"
               , "ds_fw_persoonsgegevens_all"
               , null
               , null
               , false
               , null
               , GenericProvider.STATIC_AVG_LATENCY_MS
               , GenericProvider.STATIC_AVG_FULL_SCAN_ROWS_PER_MINUTE
               , GenericProvider.STATIC_AVG_POINT_QUERY_ROWS_PER_MINUTE
               , GenericProvider.STATIC_AVG_POINT_WRITE_ROWS_PER_MINUTE
               , "/soap11:Envelope/soap11:Body/dws:ds_fw_persoonsgegevens_all_result/dws:fields/dws:item"
               , null
               , peopleWK
               , "dws"
               , null
               , null
               , new NameSuffixStack("fw_persoonsgegevens_all_"));

        // The sizing argument is worked out from the base list, not written as a number. If each
        // of the nine Add calls above contributed one entry, peopleWK.Count is 9 and this list is
        // sized for 9 + 1 = 10: the copied inputs plus the "reservering" flag added next.
        var peopleReservationsWK = new TableFunctionParameterList(peopleWK.Count + 1);

        // AddRange runs before the extra Add, so the copied inputs keep their order and
        // "reservering" comes last. Reversing the two calls would put the flag first in this list.
        peopleReservationsWK.AddRange(data, dto, peopleWK);
        // "reservering" is a boolean with true after the flag. Only this registration carries it.
        // The other nested registrations each add their own flag ("memorubrieken",
        // "communicatie"), except business units, which uses the base list unchanged.
        peopleReservationsWK.Add(data, dto, "reservering", "boolean", false, true, DescriptionReservations);

        // This is a nested registration. It reuses the operation "ds_fw_persoonsgegevens_all" and
        // the parent's outer path, and adds "/dws:fw_persoonsgegevens_all_reservering/dws:item" as
        // the second XPath. The four-argument stack repeats the parent's stack string, passes
        // null, gives "fw_persoonsgegevens_all_reservering_item" (the nested element name plus
        // "_item") and ends with "persoon".
        AddEntity(
                 data
               , dto
               , sqlExecutionStep
               , metadata
               , catalog
               , sqlSchema
               , TableFlexWorkerPersonalDataReservations
               , "tablefunction"
               , "{res:fenladex_efx_fw_persoonsgegeven_reserveringen}"
               , "dataservice/"
               , "ds_fw_persoonsgegevens_all"
               , null
               , null
               , false
               , null
               , GenericProvider.STATIC_AVG_LATENCY_MS
               , GenericProvider.STATIC_AVG_FULL_SCAN_ROWS_PER_MINUTE
               , GenericProvider.STATIC_AVG_POINT_QUERY_ROWS_PER_MINUTE
               , GenericProvider.STATIC_AVG_POINT_WRITE_ROWS_PER_MINUTE
               , "/soap11:Envelope/soap11:Body/dws:ds_fw_persoonsgegevens_all_result/dws:fields/dws:item"
               , "/dws:fw_persoonsgegevens_all_reservering/dws:item"
               , peopleReservationsWK
               , "dws"
               , null
               , null
               , new NameSuffixStack("fw_persoonsgegevens_all_", null, "fw_persoonsgegevens_all_reservering_item", "persoon"));

        // This nested registration receives peopleWK itself rather than a copy with an extra flag.
        // It reads "/dws:fw_persoonsgegevens_all_businessunits/dws:item" under each outer item and
        // follows the same four-argument stack pattern with "persoon" as the last argument. The
        // same list object is also passed to the parent registration above.
        AddEntity(
                 data
               , dto
               , sqlExecutionStep
               , metadata
               , catalog
               , sqlSchema
               , TableFlexWorkerPersonalDataBusinessUnits
               , "tablefunction"
               , "{res:fenladex_efx_fw_persoonsgegeven_business_units}"
               , "dataservice/"
               , "ds_fw_persoonsgegevens_all"
               , null
               , null
               , false
               , null
               , GenericProvider.STATIC_AVG_LATENCY_MS
               , GenericProvider.STATIC_AVG_FULL_SCAN_ROWS_PER_MINUTE
               , GenericProvider.STATIC_AVG_POINT_QUERY_ROWS_PER_MINUTE
               , GenericProvider.STATIC_AVG_POINT_WRITE_ROWS_PER_MINUTE
               , "/soap11:Envelope/soap11:Body/dws:ds_fw_persoonsgegevens_all_result/dws:fields/dws:item"
               , "/dws:fw_persoonsgegevens_all_businessunits/dws:item"
               , peopleWK
               , "dws"
               , null
               , null
               , new NameSuffixStack("fw_persoonsgegevens_all_", null, "fw_persoonsgegevens_all_businessunits_item", "persoon"));

        // Sized by the same rule as the reservation list: peopleWK.Count + 1, which is 10 if the
        // base list holds nine entries. It is copied here, not shared, so adding "memorubrieken"
        // does not change peopleWK.
        var peopleMemoFieldsWK = new TableFunctionParameterList(peopleWK.Count + 1);

        peopleMemoFieldsWK.AddRange(data, dto, peopleWK);
        // This boolean passes true after the flag. The same input name, with the same default and
        // description, is added to the application, relation, request and placement memo lists
        // further down.
        peopleMemoFieldsWK.Add(data, dto, "memorubrieken", "boolean", false, true, DescriptionMemoFields);

        // This nested registration reads the memo-field list
        // "/dws:fw_persoonsgegevens_all_memorubrieken/dws:item". The third stack argument,
        // "fw_persoonsgegevens_all_memorubrieken_item", again matches that element name with
        // "_item" added.
        AddEntity(
                 data
               , dto
               , sqlExecutionStep
               , metadata
               , catalog
               , sqlSchema
               , TableFlexWorkerPersonalDataMemoFields
               , "tablefunction"
               , "{res:fenladex_efx_fw_persoonsgegeven_memo_rubrieken}"
               , "dataservice/"
               , "ds_fw_persoonsgegevens_all"
               , null
               , null
               , false
               , null
               , GenericProvider.STATIC_AVG_LATENCY_MS
               , GenericProvider.STATIC_AVG_FULL_SCAN_ROWS_PER_MINUTE
               , GenericProvider.STATIC_AVG_POINT_QUERY_ROWS_PER_MINUTE
               , GenericProvider.STATIC_AVG_POINT_WRITE_ROWS_PER_MINUTE
               , "/soap11:Envelope/soap11:Body/dws:ds_fw_persoonsgegevens_all_result/dws:fields/dws:item"
               , "/dws:fw_persoonsgegevens_all_memorubrieken/dws:item"
               , peopleMemoFieldsWK
               , "dws"
               , null
               , null
               , new NameSuffixStack("fw_persoonsgegevens_all_", null, "fw_persoonsgegevens_all_memorubrieken_item", "persoon"));

        // This is the third copy of the base list, again sized peopleWK.Count + 1, this time for
        // the "communicatie" flag.
        var peopleCommunicationsWK = new TableFunctionParameterList(peopleWK.Count + 1);

        peopleCommunicationsWK.AddRange(data, dto, peopleWK);
        // The flag name differs from the nested element "fw_persoonsgegevens_all_communicatie"
        // only by that prefix, as with "reservering" and "memorubrieken" above.
        peopleCommunicationsWK.Add(data, dto, "communicatie", "boolean", false, true, DescriptionCommunication);

        // This nested registration reads "/dws:fw_persoonsgegevens_all_communicatie/dws:item" and
        // ends the group of five registrations built on the "ds_fw_persoonsgegevens_all"
        // operation.
        AddEntity(
                 data
               , dto
               , sqlExecutionStep
               , metadata
               , catalog
               , sqlSchema
               , TableFlexWorkerPersonalDataCommunications
               , "tablefunction"
               , "{res:fenladex_efx_fw_persoonsgegeven_communicaties}"
               , "dataservice/"
               , "ds_fw_persoonsgegevens_all"
               , null
               , null
               , false
               , null
               , GenericProvider.STATIC_AVG_LATENCY_MS
               , GenericProvider.STATIC_AVG_FULL_SCAN_ROWS_PER_MINUTE
               , GenericProvider.STATIC_AVG_POINT_QUERY_ROWS_PER_MINUTE
               , GenericProvider.STATIC_AVG_POINT_WRITE_ROWS_PER_MINUTE
               , "/soap11:Envelope/soap11:Body/dws:ds_fw_persoonsgegevens_all_result/dws:fields/dws:item"
               , "/dws:fw_persoonsgegevens_all_communicatie/dws:item"
               , peopleCommunicationsWK
               , "dws"
               , null
               , null
               , new NameSuffixStack("fw_persoonsgegevens_all_", null, "fw_persoonsgegevens_all_communicatie_item", "persoon"));

        // This list holds three inputs: customer registration number, dossier number and "type" as
        // int32. "type" uses DescriptionPersonType, where the base personal data list uses
        // DescriptionEmployeeType, so the two lists are kept apart on purpose and are not copies.
        var peopleByDossierWK = new TableFunctionParameterList(3);

        peopleByDossierWK.Add(data, dto, "registratienummer", TextDataType, false, null, "Identification number (idnr) of the customer.");
        peopleByDossierWK.Add(data, dto, "dossiernummer", TextDataType, false, null, DescriptionDossierNumber);
        peopleByDossierWK.Add(data, dto, "type", "int32", false, null, DescriptionPersonType);

        // This calls "ds_fw_persoonsgegevens", without "_all". Its record path stops at
        // dws:fields, so the expression selects the fields element rather than item children,
        // unlike the "_all" group above.
        AddEntity(
                 data
               , dto
               , sqlExecutionStep
               , metadata
               , catalog
               , sqlSchema
               , TableFlexWorkerPersonalDataByDossier
               , "tablefunction"
               , "{res:fenladex_efx_fw_persoonsgegevens_by_registratienummer_and_dossiernummer}"
               , "dataservice/"
               , "ds_fw_persoonsgegevens"
               , null
               , null
               , false
               , null
               , GenericProvider.STATIC_AVG_LATENCY_MS
               , GenericProvider.STATIC_AVG_FULL_SCAN_ROWS_PER_MINUTE
               , GenericProvider.STATIC_AVG_POINT_QUERY_ROWS_PER_MINUTE
               , GenericProvider.STATIC_AVG_POINT_WRITE_ROWS_PER_MINUTE
               , "/soap11:Envelope/soap11:Body/dws:ds_fw_persoonsgegevens_result/dws:fields"
               , null
               , peopleByDossierWK
               , "dws"
               , null
               , null
               , new NameSuffixStack("fw_persoonsgegevens_"));

        // This list holds six inputs. "status" is typed boolean here, while the sick report and
        // fixed remuneration lists below type their "status" as int32. "ingangsdatum" is a
        // datetime with a literal description.
        var flexWorkerDeductions = new TableFunctionParameterList(6);

        flexWorkerDeductions.Add(data, dto, "registratienummer", TextDataType, false, null, "Identification number (idnr) of the customer.");
        flexWorkerDeductions.Add(data, dto, "datumtijdgewijzigd", "datetime", false, null, DescriptionDateTimeChanged);
        flexWorkerDeductions.Add(data, dto, "vanaf", TextDataType, false, null, DescriptionFrom);
        flexWorkerDeductions.Add(data, dto, "totenmet", TextDataType, false, null, DescriptionTo);
        flexWorkerDeductions.Add(data, dto, "status", "boolean", false, null, DescriptionStatus);
        flexWorkerDeductions.Add(data, dto, "ingangsdatum", "datetime", false, null, "Start date.");

        // This second "Aftrekposten" registration is told apart from the Werkmaatschappij one only
        // by sqlSchema, now "Flexwerker". It calls "ds_fw_aftrekposten" with stack string
        // "fw_aftrekposten_".
        AddEntity(
                 data
               , dto
               , sqlExecutionStep
               , metadata
               , catalog
               , sqlSchema
               , "Aftrekposten"
               , "tablefunction"
               , "{res:fenladex_efx_fw_aftrekposten}"
               , "dataservice/"
               , "ds_fw_aftrekposten"
               , null
               , null
               , false
               , null
               , GenericProvider.STATIC_AVG_LATENCY_MS
               , GenericProvider.STATIC_AVG_FULL_SCAN_ROWS_PER_MINUTE
               , GenericProvider.STATIC_AVG_POINT_QUERY_ROWS_PER_MINUTE
               , GenericProvider.STATIC_AVG_POINT_WRITE_ROWS_PER_MINUTE
               , "/soap11:Envelope/soap11:Body/dws:ds_fw_aftrekposten_result/dws:fields/dws:item"
               , null
               , flexWorkerDeductions
               , "dws"
               , null
               , null
               , new NameSuffixStack("fw_aftrekposten_"));

        // This list holds three inputs, all with true in the flag position: customer registration
        // number, "contractvorm" as int32 and "datumingang" as datetime. No other list in this
        // group marks all of its inputs this way.
        var flexWorkerTemplates = new TableFunctionParameterList(3);

        flexWorkerTemplates.Add(data, dto, "registratienummer", TextDataType, true, null, "Identification number (idnr) of the customer.");
        flexWorkerTemplates.Add(data, dto, "contractvorm", "int32", true, null, "Identification number (idnr) of the template type.");
        flexWorkerTemplates.Add(data, dto, "datumingang", "datetime", true, null, DescriptionStartDate);

        // The second "Templates" entity, under "Flexwerker", calling "ds_fw_templates". Its inputs
        // differ from the Werkmaatschappij templates list, although both describe an int32 with
        // "Identification number (idnr) of the template type.".
        AddEntity(
                 data
               , dto
               , sqlExecutionStep
               , metadata
               , catalog
               , sqlSchema
               , "Templates"
               , "tablefunction"
               , "{res:fenladex_efx_fw_templates}"
               , "dataservice/"
               , "ds_fw_templates"
               , null
               , null
               , false
               , null
               , GenericProvider.STATIC_AVG_LATENCY_MS
               , GenericProvider.STATIC_AVG_FULL_SCAN_ROWS_PER_MINUTE
               , GenericProvider.STATIC_AVG_POINT_QUERY_ROWS_PER_MINUTE
               , GenericProvider.STATIC_AVG_POINT_WRITE_ROWS_PER_MINUTE
               , "/soap11:Envelope/soap11:Body/dws:ds_fw_templates_result/dws:fields/dws:item"
               , null
               , flexWorkerTemplates
               , "dws"
               , null
               , null
               , new NameSuffixStack("fw_templates_"));

        // This list holds four inputs for phases: customer number, start date as datetime, and the
        // from/to pair. It has no change timestamp, unlike the current-phase list below.
        var phases = new TableFunctionParameterList(4);

        phases.Add(data, dto, "registratienummer", TextDataType, false, null, "Identification number (idnr) of the customer.");
        phases.Add(data, dto, "datumingang", "datetime", false, null, DescriptionStartDate);
        phases.Add(data, dto, "vanaf", TextDataType, false, null, DescriptionFrom);
        phases.Add(data, dto, "totenmet", TextDataType, false, null, DescriptionTo);

        // Registered as TableFlexWorkerPhases with operation "ds_fw_fases" and stack string
        // "fw_fases_".
        AddEntity(
                 data
               , dto
               , sqlExecutionStep
               , metadata
               , catalog
               , sqlSchema
               , TableFlexWorkerPhases
               , "tablefunction"
               , "{res:fenladex_efx_fw_fases}"
               , "dataservice/"
               , "ds_fw_fases"
               , null
               , null
               , false
               , null
               , GenericProvider.STATIC_AVG_LATENCY_MS
               , GenericProvider.STATIC_AVG_FULL_SCAN_ROWS_PER_MINUTE
               , GenericProvider.STATIC_AVG_POINT_QUERY_ROWS_PER_MINUTE
               , GenericProvider.STATIC_AVG_POINT_WRITE_ROWS_PER_MINUTE
               , "/soap11:Envelope/soap11:Body/dws:ds_fw_fases_result/dws:fields/dws:item"
               , null
               , phases
               , "dws"
               , null
               , null
               , new NameSuffixStack("fw_fases_"));

        // This list holds a single customer registration number with true in the flag position. It
        // is the only input passed to the phase details operation.
        var phaseDetails = new TableFunctionParameterList(1);

        phaseDetails.Add(data, dto, "registratienummer", TextDataType, true, null, "Identification number (idnr) of the customer.");

        // The record path stops at dws:fields, as in the administrations and by-dossier entries,
        // yet this call still passes a stack string, "fw_fase_details_". A fields-level path and a
        // null stack are therefore not tied together in this method.
        AddEntity(
                 data
               , dto
               , sqlExecutionStep
               , metadata
               , catalog
               , sqlSchema
               , TableFlexWorkerPhaseDetails
               , "tablefunction"
               , "{res:fenladex_efx_fw_fase_details}"
               , "dataservice/"
               , "ds_fw_fase_details"
               , null
               , null
               , false
               , null
               , GenericProvider.STATIC_AVG_LATENCY_MS
               , GenericProvider.STATIC_AVG_FULL_SCAN_ROWS_PER_MINUTE
               , GenericProvider.STATIC_AVG_POINT_QUERY_ROWS_PER_MINUTE
               , GenericProvider.STATIC_AVG_POINT_WRITE_ROWS_PER_MINUTE
               , "/soap11:Envelope/soap11:Body/dws:ds_fw_fase_details_result/dws:fields"
               , null
               , phaseDetails
               , "dws"
               , null
               , null
               , new NameSuffixStack("fw_fase_details_"));

        // This list holds four inputs: customer number, change timestamp and the from/to pair. It
        // has the same shape as the profile list further down, but the two are filled separately.
        var currentPhase = new TableFunctionParameterList(4);

        currentPhase.Add(data, dto, "registratienummer", TextDataType, false, null, "Identification number (idnr) of the customer.");
        currentPhase.Add(data, dto, "datumtijdgewijzigd", "datetime", false, null, DescriptionDateTimeChanged);
        currentPhase.Add(data, dto, "vanaf", TextDataType, false, null, DescriptionFrom);
        currentPhase.Add(data, dto, "totenmet", TextDataType, false, null, DescriptionTo);

        // Registered as TableFlexWorkerCurrentPhase with operation "ds_fw_huidige_fase" and stack
        // string "fw_huidige_fase_".
        AddEntity(
                 data
               , dto
               , sqlExecutionStep
               , metadata
               , catalog
               , sqlSchema
               , TableFlexWorkerCurrentPhase
               , "tablefunction"
               , "{res:fenladex_efx_fw_huidige_fase}"
               , "dataservice/"
               , "ds_fw_huidige_fase"
               , null
               , null
               , false
               , null
               , GenericProvider.STATIC_AVG_LATENCY_MS
               , GenericProvider.STATIC_AVG_FULL_SCAN_ROWS_PER_MINUTE
               , GenericProvider.STATIC_AVG_POINT_QUERY_ROWS_PER_MINUTE
               , GenericProvider.STATIC_AVG_POINT_WRITE_ROWS_PER_MINUTE
               , "/soap11:Envelope/soap11:Body/dws:ds_fw_huidige_fase_result/dws:fields/dws:item"
               , null
               , currentPhase
               , "dws"
               , null
               , null
               , new NameSuffixStack("fw_huidige_fase_"));

        // This list holds six inputs for sickness reports: flex worker number, report number,
        // change timestamp, the from/to pair and "status" as int32 with the generic
        // DescriptionStatus.
        var sickReports = new TableFunctionParameterList(6);

        sickReports.Add(data, dto, "fwregistratienummer", TextDataType, false, null, "Identification number (idnr) of the flex worker.");
        sickReports.Add(data, dto, "aoregistratienummer", TextDataType, false, null, DescriptionSickReportNumber);
        sickReports.Add(data, dto, "datumtijdgewijzigd", "datetime", false, null, DescriptionDateTimeChanged);
        sickReports.Add(data, dto, "vanaf", TextDataType, false, null, DescriptionFrom);
        sickReports.Add(data, dto, "totenmet", TextDataType, false, null, DescriptionTo);
        sickReports.Add(data, dto, "status", "int32", false, null, DescriptionStatus);

        // Registered as TableFlexWorkerSickReports with operation "ds_fw_ao_meldingen". Its stack
        // string "fw_ao_" stops before the noun.
        AddEntity(
                 data
               , dto
               , sqlExecutionStep
               , metadata
               , catalog
               , sqlSchema
               , TableFlexWorkerSickReports
               , "tablefunction"
               , "{res:fenladex_efx_fw_ao_meldingen}"
               , "dataservice/"
               , "ds_fw_ao_meldingen"
               , null
               , null
               , false
               , null
               , GenericProvider.STATIC_AVG_LATENCY_MS
               , GenericProvider.STATIC_AVG_FULL_SCAN_ROWS_PER_MINUTE
               , GenericProvider.STATIC_AVG_POINT_QUERY_ROWS_PER_MINUTE
               , GenericProvider.STATIC_AVG_POINT_WRITE_ROWS_PER_MINUTE
               , "/soap11:Envelope/soap11:Body/dws:ds_fw_ao_meldingen_result/dws:fields/dws:item"
               , null
               , sickReports
               , "dws"
               , null
               , null
               , new NameSuffixStack("fw_ao_"));

        // This list holds seven inputs for employment contracts. "toekomstigecontracten" is a
        // boolean that passes true after the flag; all other inputs pass null there.
        var contracts = new TableFunctionParameterList(6);

        contracts.Add(data, dto, "registratienummer", TextDataType, false, null, "Identification number (idnr) of the customer.");
        contracts.Add(data, dto, "datumgeldigheid", "datetime", false, null, DescriptionValidityDate);
        contracts.Add(data, dto, "datumtijdgewijzigd", "datetime", false, null, DescriptionDateTimeChanged);
        // A true value follows the false flag here, as for "inactief" and the memo flags.
        contracts.Add(data, dto, "toekomstigecontracten", "boolean", false, true, DescriptionFutureContracts);
        contracts.Add(data, dto, "vanaf", TextDataType, false, null, DescriptionFrom);
        contracts.Add(data, dto, "totenmet", TextDataType, false, null, DescriptionTo);
        contracts.Add(data, dto, "contractnummer", TextDataType, false, null, DescriptionContractNumber);

        // The entity is registered as TableFlexWorkerEmploymentContracts. Its operation is
        // "ds_fw_arbeidscontract", in the singular, while the resource key uses
        // "arbeidscontracten". The record path and the stack string both follow the operation's
        // singular spelling.
        AddEntity(
                 data
               , dto
               , sqlExecutionStep
               , metadata
               , catalog
               , sqlSchema
               , TableFlexWorkerEmploymentContracts
               , "tablefunction"
               , "{res:fenladex_efx_fw_arbeidscontracten}"
               , "dataservice/"
               , "ds_fw_arbeidscontract"
               , null
               , null
               , false
               , null
               , GenericProvider.STATIC_AVG_LATENCY_MS
               , GenericProvider.STATIC_AVG_FULL_SCAN_ROWS_PER_MINUTE
               , GenericProvider.STATIC_AVG_POINT_QUERY_ROWS_PER_MINUTE
               , GenericProvider.STATIC_AVG_POINT_WRITE_ROWS_PER_MINUTE
               , "/soap11:Envelope/soap11:Body/dws:ds_fw_arbeidscontract_result/dws:fields/dws:item"
               , null
               , contracts
               , "dws"
               , null
               , null
               , new NameSuffixStack("fw_arbeidscontract_"));

        // This list holds a single annual statement number with true in the flag position. It is
        // used only by the annual statement registration that follows.
        var yearLetter = new TableFunctionParameterList(1);

        yearLetter.Add(data, dto, "jaaropgavenummer", TextDataType, true, null, DescriptionAnnualStatementNumber);

        // This registration has a fields-level record path and passes null in place of a
        // NameSuffixStack. The paired statement-data registration below uses an item-level path
        // and a stack.
        AddEntity(
                 data
               , dto
               , sqlExecutionStep
               , metadata
               , catalog
               , sqlSchema
               , TableFlexWorkerAnnualStatement
               , "tablefunction"
               , "{res:fenladex_efx_fw_jaaropgave}"
               , "dataservice/"
               , "ds_fw_jaaropgave"
               , null
               , null
               , false
               , null
               , GenericProvider.STATIC_AVG_LATENCY_MS
               , GenericProvider.STATIC_AVG_FULL_SCAN_ROWS_PER_MINUTE
               , GenericProvider.STATIC_AVG_POINT_QUERY_ROWS_PER_MINUTE
               , GenericProvider.STATIC_AVG_POINT_WRITE_ROWS_PER_MINUTE
               , "/soap11:Envelope/soap11:Body/dws:ds_fw_jaaropgave_result/dws:fields"
               , null
               , yearLetter
               , "dws"
               , null
               , null
               , null);

        // This list holds seven inputs for annual statement data, led by the same
        // "jaaropgavenummer" as the list above. Here the flag is false, so the statement number
        // plays a different role in the two lists.
        var yearLetterData = new TableFunctionParameterList(7);

        yearLetterData.Add(data, dto, "jaaropgavenummer", TextDataType, false, null, DescriptionAnnualStatementNumber);
        yearLetterData.Add(data, dto, "registratienummer", TextDataType, false, null, "Identification number (idnr) of the customer.");
        yearLetterData.Add(data, dto, "jaar", "int32", false, null, DescriptionYear);
        yearLetterData.Add(data, dto, "datumtijdgewijzigd", "datetime", false, null, DescriptionDateTimeChanged);
        yearLetterData.Add(data, dto, "vanaf", TextDataType, false, null, DescriptionFrom);
        yearLetterData.Add(data, dto, "totenmet", TextDataType, false, null, DescriptionTo);
        yearLetterData.Add(data, dto, "type_medewerker", "int32", false, null, DescriptionEmployeeType);

        // Registered as TableFlexWorkerAnnualStatementData with operation
        // "ds_fw_jaaropgavegegevens". The stack string "ds_fw_jaaropgavegegevens_" keeps the "ds_"
        // part of the operation name.
        AddEntity(
                 data
               , dto
               , sqlExecutionStep
               , metadata
               , catalog
               , sqlSchema
               , TableFlexWorkerAnnualStatementData
               , "tablefunction"
               , "{res:fenladex_efx_fw_jaaropgave_gegevens}"
               , "dataservice/"
               , "ds_fw_jaaropgavegegevens"
               , null
               , null
               , false
               , null
               , GenericProvider.STATIC_AVG_LATENCY_MS
               , GenericProvider.STATIC_AVG_FULL_SCAN_ROWS_PER_MINUTE
               , GenericProvider.STATIC_AVG_POINT_QUERY_ROWS_PER_MINUTE
               , GenericProvider.STATIC_AVG_POINT_WRITE_ROWS_PER_MINUTE
               , "/soap11:Envelope/soap11:Body/dws:ds_fw_jaaropgavegegevens_result/dws:fields/dws:item"
               , null
               , yearLetterData
               , "dws"
               , null
               , null
               , new NameSuffixStack("ds_fw_jaaropgavegegevens_"));

        // This list holds a single wage specification number with true in the flag position. It
        // mirrors the annual statement list above.
        var wageStatements = new TableFunctionParameterList(1);

        wageStatements.Add(data, dto, "loonspecificatienummer", TextDataType, true, null, DescriptionWageSpecificationNumber);

        // Like the annual statement entry, this registration has a fields-level path and passes
        // null in place of a stack.
        AddEntity(
                 data
               , dto
               , sqlExecutionStep
               , metadata
               , catalog
               , sqlSchema
               , TableFlexWorkerWageSpecification
               , "tablefunction"
               , "{res:fenladex_efx_fw_loonspecificatie}"
               , "dataservice/"
               , "ds_fw_loonspecificatie"
               , null
               , null
               , false
               , null
               , GenericProvider.STATIC_AVG_LATENCY_MS
               , GenericProvider.STATIC_AVG_FULL_SCAN_ROWS_PER_MINUTE
               , GenericProvider.STATIC_AVG_POINT_QUERY_ROWS_PER_MINUTE
               , GenericProvider.STATIC_AVG_POINT_WRITE_ROWS_PER_MINUTE
               , "/soap11:Envelope/soap11:Body/dws:ds_fw_loonspecificatie_result/dws:fields"
               , null
               , wageStatements
               , "dws"
               , null
               , null
               , null);

        // This list holds eight inputs for wage specification data. "jaar" and "periode" are
        // int32, "periode" has a literal description, and "type_medewerker" is int32 with
        // DescriptionEmployeeType. The wage specification number passes false here, unlike in the
        // list above.
        var wageStatementData = new TableFunctionParameterList(8);

        wageStatementData.Add(data, dto, "loonspecificatienummer", TextDataType, false, null, DescriptionWageSpecificationNumber);
        wageStatementData.Add(data, dto, "registratienummer", TextDataType, false, null, "Identification number (idnr) of the customer.");
        wageStatementData.Add(data, dto, "jaar", "int32", false, null, DescriptionYear);
        wageStatementData.Add(data, dto, "periode", "int32", false, null, "Period number.");
        wageStatementData.Add(data, dto, "datumtijdgewijzigd", "datetime", false, null, DescriptionDateTimeChanged);
        wageStatementData.Add(data, dto, "vanaf", TextDataType, false, null, DescriptionFrom);
        wageStatementData.Add(data, dto, "totenmet", TextDataType, false, null, DescriptionTo);
        wageStatementData.Add(data, dto, "type_medewerker", "int32", false, null, DescriptionEmployeeType);

        // The stack string "ds_fw_loonspecificatiegegevens_" keeps "ds_", in the same way as the
        // annual statement data entry.
        AddEntity(
                 data
               , dto
               , sqlExecutionStep
               , metadata
               , catalog
               , sqlSchema
               , TableFlexWorkerWageSpecificationData
               , "tablefunction"
               , "{res:fenladex_efx_fw_loonspecificatie_gegevens}"
               , "dataservice/"
               , "ds_fw_loonspecificatiegegevens"
               , null
               , null
               , false
               , null
               , GenericProvider.STATIC_AVG_LATENCY_MS
               , GenericProvider.STATIC_AVG_FULL_SCAN_ROWS_PER_MINUTE
               , GenericProvider.STATIC_AVG_POINT_QUERY_ROWS_PER_MINUTE
               , GenericProvider.STATIC_AVG_POINT_WRITE_ROWS_PER_MINUTE
               , "/soap11:Envelope/soap11:Body/dws:ds_fw_loonspecificatiegegevens_result/dws:fields/dws:item"
               , null
               , wageStatementData
               , "dws"
               , null
               , null
               , new NameSuffixStack("ds_fw_loonspecificatiegegevens_"));

        // This list holds six inputs for a minimum wage check. The flex worker number,
        // "beloningssysteem" (int32), "loonschaal" and "functiegroep" have true in the flag
        // position. The customer number and "controledatum" do not.
        var minimumWage = new TableFunctionParameterList(6);

        minimumWage.Add(data, dto, "fwregistratienummer", TextDataType, true, null, "Identification number (idnr) of the flex worker.");
        minimumWage.Add(data, dto, "rlregistratienummer", TextDataType, false, null, "Identification number (idnr) of the customer.");
        minimumWage.Add(data, dto, "controledatum", "datetime", false, null, DescriptionCheckDate);
        minimumWage.Add(data, dto, "beloningssysteem", "int32", true, null, DescriptionRemunerationSystem);
        // "loonschaal" is typed TextDataType here, but int32 in the two placement lists further
        // down that also use DescriptionWageScale.
        minimumWage.Add(data, dto, "loonschaal", TextDataType, true, null, DescriptionWageScale);
        minimumWage.Add(data, dto, "functiegroep", TextDataType, true, null, DescriptionFunctionGroup);

        // This registration has a fields-level path and a null stack, the same pattern as the
        // annual statement and wage specification entries.
        AddEntity(
                 data
               , dto
               , sqlExecutionStep
               , metadata
               , catalog
               , sqlSchema
               , TableFlexWorkerMinimumWage
               , "tablefunction"
               , "{res:fenladex_efx_fw_minimumloon}"
               , "dataservice/"
               , "ds_fw_minimumloon"
               , null
               , null
               , false
               , null
               , GenericProvider.STATIC_AVG_LATENCY_MS
               , GenericProvider.STATIC_AVG_FULL_SCAN_ROWS_PER_MINUTE
               , GenericProvider.STATIC_AVG_POINT_QUERY_ROWS_PER_MINUTE
               , GenericProvider.STATIC_AVG_POINT_WRITE_ROWS_PER_MINUTE
               , "/soap11:Envelope/soap11:Body/dws:ds_fw_minimumloon_result/dws:fields"
               , null
               , minimumWage
               , "dws"
               , null
               , null
               , null);

        // This list holds four inputs. It is used by the parent profile registration and is also
        // passed unchanged to the three nested profile registrations below, so all four entities
        // share one list object and take the same inputs.
        var profiles = new TableFunctionParameterList(4);

        profiles.Add(data, dto, "registratienummer", TextDataType, false, null, "Identification number (idnr) of the customer.");
        profiles.Add(data, dto, "datumtijdgewijzigd", "datetime", false, null, DescriptionDateTimeChanged);
        profiles.Add(data, dto, "vanaf", TextDataType, false, null, DescriptionFrom);
        profiles.Add(data, dto, "totenmet", TextDataType, false, null, DescriptionTo);

        // This is the parent registration for "ds_fw_profielschets", with stack string
        // "fw_profiel_". The three nested registrations that follow reuse this operation and outer
        // path, and repeat "fw_profiel_" as the first argument of their stacks.
        AddEntity(
                 data
               , dto
               , sqlExecutionStep
               , metadata
               , catalog
               , sqlSchema
               , TableFlexWorkerProfiles
               , "tablefunction"
               , "{res:fenladex_efx_fw_profielschetsen}"
               , "dataservice/"
               , "ds_fw_profielschets"
               , null
               , null
               , false
               , null
               , GenericProvider.STATIC_AVG_LATENCY_MS
               , GenericProvider.STATIC_AVG_FULL_SCAN_ROWS_PER_MINUTE
               , GenericProvider.STATIC_AVG_POINT_QUERY_ROWS_PER_MINUTE
               , GenericProvider.STATIC_AVG_POINT_WRITE_ROWS_PER_MINUTE
               , "/soap11:Envelope/soap11:Body/dws:ds_fw_profielschets_result/dws:fields/dws:item"
               , null
               , profiles
               , "dws"
               , null
               , null
               , new NameSuffixStack("fw_profiel_"));

        // A nested registration for the functions list "/dws:fw_profiel_functies/dws:item". Its
        // four-argument stack ends with "schets", where the personal data group uses "persoon".
        // The last argument therefore differs from group to group.
        AddEntity(
                 data
               , dto
               , sqlExecutionStep
               , metadata
               , catalog
               , sqlSchema
               , TableFlexWorkerProfileFunctions
               , "tablefunction"
               , "{res:fenladex_efx_fw_profielschets_functies}"
               , "dataservice/"
               , "ds_fw_profielschets"
               , null
               , null
               , false
               , null
               , GenericProvider.STATIC_AVG_LATENCY_MS
               , GenericProvider.STATIC_AVG_FULL_SCAN_ROWS_PER_MINUTE
               , GenericProvider.STATIC_AVG_POINT_QUERY_ROWS_PER_MINUTE
               , GenericProvider.STATIC_AVG_POINT_WRITE_ROWS_PER_MINUTE
               , "/soap11:Envelope/soap11:Body/dws:ds_fw_profielschets_result/dws:fields/dws:item"
               , "/dws:fw_profiel_functies/dws:item"
               , profiles
               , "dws"
               , null
               , null
               , new NameSuffixStack("fw_profiel_", null, "fw_profiel_functies_item", "schets"));

        // A nested registration for "/dws:fw_profiel_vaardigheden/dws:item". It takes the same
        // profiles list and follows the same stack pattern as the functions entry above.
        AddEntity(
                 data
               , dto
               , sqlExecutionStep
               , metadata
               , catalog
               , sqlSchema
               , TableFlexWorkerProfileSkills
               , "tablefunction"
               , "{res:fenladex_efx_fw_profielschets_vaardigheden}"
               , "dataservice/"
               , "ds_fw_profielschets"
               , null
               , null
               , false
               , null
               , GenericProvider.STATIC_AVG_LATENCY_MS
               , GenericProvider.STATIC_AVG_FULL_SCAN_ROWS_PER_MINUTE
               , GenericProvider.STATIC_AVG_POINT_QUERY_ROWS_PER_MINUTE
               , GenericProvider.STATIC_AVG_POINT_WRITE_ROWS_PER_MINUTE
               , "/soap11:Envelope/soap11:Body/dws:ds_fw_profielschets_result/dws:fields/dws:item"
               , "/dws:fw_profiel_vaardigheden/dws:item"
               , profiles
               , "dws"
               , null
               , null
               , new NameSuffixStack("fw_profiel_", null, "fw_profiel_vaardigheden_item", "schets"));

        // This is the third nested profile registration, reading
        // "/dws:fw_profiel_eigenschappen/dws:item". It adds no flag input, unlike the memo and
        // reservation variants elsewhere.
        AddEntity(
                 data
               , dto
               , sqlExecutionStep
               , metadata
               , catalog
               , sqlSchema
               , TableFlexWorkerProfileProperties
               , "tablefunction"
               , "{res:fenladex_efx_fw_profielschets_eigenschappen}"
               , "dataservice/"
               , "ds_fw_profielschets"
               , null
               , null
               , false
               , null
               , GenericProvider.STATIC_AVG_LATENCY_MS
               , GenericProvider.STATIC_AVG_FULL_SCAN_ROWS_PER_MINUTE
               , GenericProvider.STATIC_AVG_POINT_QUERY_ROWS_PER_MINUTE
               , GenericProvider.STATIC_AVG_POINT_WRITE_ROWS_PER_MINUTE
               , "/soap11:Envelope/soap11:Body/dws:ds_fw_profielschets_result/dws:fields/dws:item"
               , "/dws:fw_profiel_eigenschappen/dws:item"
               , profiles
               , "dws"
               , null
               , null
               , new NameSuffixStack("fw_profiel_", null, "fw_profiel_eigenschappen_item", "schets"));

        // This list holds seven inputs for applications. It contains both "datumgewijzigd",
        // described by DescriptionDateChanged, and "datumtijdgewijzigd", described by
        // DescriptionDateTimeChanged. It is copied with AddRange into the two nested application
        // lists below.
        var applications = new TableFunctionParameterList(8);

        applications.Add(data, dto, "fwregistratienummer", TextDataType, false, null, "Identification number (idnr) of the flex worker.");
        applications.Add(data, dto, "rlregistratienummer", TextDataType, false, null, "Identification number (idnr) of the customer.");
        applications.Add(data, dto, "sollicitatienummer", TextDataType, false, null, DescriptionApplicationNumber);
        applications.Add(data, dto, "datumgewijzigd", "datetime", false, null, DescriptionDateChanged);
        applications.Add(data, dto, "vanaf", TextDataType, false, null, DescriptionFrom);
        applications.Add(data, dto, "totenmet", TextDataType, false, null, DescriptionTo);
        applications.Add(data, dto, "datumtijdgewijzigd", "datetime", false, null, DescriptionDateTimeChanged);

        // The operation is "ds_rf_sollicitaties", but sqlSchema is still "Flexwerker" at this
        // point, so the entity is filed under that schema despite the "rf" operation prefix. The
        // stack string "rf_sollicitaties_" follows the operation name, not the schema.
        AddEntity(
                 data
               , dto
               , sqlExecutionStep
               , metadata
               , catalog
               , sqlSchema
               , TableApplications
               , "tablefunction"
               , "{res:fenladex_efx_fw_sollicataties}"
               , "dataservice/"
               , "ds_rf_sollicitaties"
               , null
               , null
               , false
               , null
               , GenericProvider.STATIC_AVG_LATENCY_MS
               , GenericProvider.STATIC_AVG_FULL_SCAN_ROWS_PER_MINUTE
               , GenericProvider.STATIC_AVG_POINT_QUERY_ROWS_PER_MINUTE
               , GenericProvider.STATIC_AVG_POINT_WRITE_ROWS_PER_MINUTE
               , "/soap11:Envelope/soap11:Body/dws:ds_rf_sollicitaties_result/dws:fields/dws:item"
               , null
               , applications
               , "dws"
               , null
               , null
               , new NameSuffixStack("rf_sollicitaties_"));

        // If the seven Add calls in the application list each contributed one entry,
        // applications.Count is 7, so this list is sized for 7 + 1 = 8: the copied inputs plus
        // "memorubrieken".
        var applicationMemoFields = new TableFunctionParameterList(applications.Count + 1);

        applicationMemoFields.AddRange(data, dto, applications);
        // This flag has the same name, type, default and description as the personal data memo
        // flag. It is added again here rather than shared.
        applicationMemoFields.Add(data, dto, "memorubrieken", "boolean", false, true, DescriptionMemoFields);

        // A nested registration over "ds_rf_sollicitaties" reading
        // "/dws:rf_sollicitaties_memorubrieken/dws:item". It uses a four-argument stack ending
        // with "sollicitatie".
        AddEntity(
                 data
               , dto
               , sqlExecutionStep
               , metadata
               , catalog
               , sqlSchema
               , TableApplicationMemoFields
               , "tablefunction"
               , "{res:fenladex_efx_fw_sollicatatie_memos}"
               , "dataservice/"
               , "ds_rf_sollicitaties"
               , null
               , null
               , false
               , null
               , GenericProvider.STATIC_AVG_LATENCY_MS
               , GenericProvider.STATIC_AVG_FULL_SCAN_ROWS_PER_MINUTE
               , GenericProvider.STATIC_AVG_POINT_QUERY_ROWS_PER_MINUTE
               , GenericProvider.STATIC_AVG_POINT_WRITE_ROWS_PER_MINUTE
               , "/soap11:Envelope/soap11:Body/dws:ds_rf_sollicitaties_result/dws:fields/dws:item"
               , "/dws:rf_sollicitaties_memorubrieken/dws:item"
               , applicationMemoFields
               , "dws"
               , null
               , null
               , new NameSuffixStack("rf_sollicitaties_", null, "rf_sollicitaties_memorubrieken_item", "sollicitatie"));

        // The second copy of the application list, sized applications.Count + 1 for the
        // "processen" flag.
        var applicationProcessSteps = new TableFunctionParameterList(applications.Count + 1);

        applicationProcessSteps.AddRange(data, dto, applications);
        applicationProcessSteps.Add(data, dto, "processen", "boolean", false, true, DescriptionProcesses);

        // This nested registration's second XPath uses the element name
        // "rf_sollicitaties_solliciatieproces". The third stack argument,
        // "rf_sollicitaties_solliciatieproces_item", is spelled the same way, so the two strings
        // have to change together.
        AddEntity(
                 data
               , dto
               , sqlExecutionStep
               , metadata
               , catalog
               , sqlSchema
               , TableApplicationProcessSteps
               , "tablefunction"
               , "{res:fenladex_efx_fw_sollicatatie_process_steps}"
               , "dataservice/"
               , "ds_rf_sollicitaties"
               , null
               , null
               , false
               , null
               , GenericProvider.STATIC_AVG_LATENCY_MS
               , GenericProvider.STATIC_AVG_FULL_SCAN_ROWS_PER_MINUTE
               , GenericProvider.STATIC_AVG_POINT_QUERY_ROWS_PER_MINUTE
               , GenericProvider.STATIC_AVG_POINT_WRITE_ROWS_PER_MINUTE
               , "/soap11:Envelope/soap11:Body/dws:ds_rf_sollicitaties_result/dws:fields/dws:item"
               , "/dws:rf_sollicitaties_solliciatieproces/dws:item"
               , applicationProcessSteps
               , "dws"
               , null
               , null
               , new NameSuffixStack("rf_sollicitaties_", null, "rf_sollicitaties_solliciatieproces_item", "sollicitatie"));

        // This list holds four inputs for notes: customer number, the from/to pair and the change
        // timestamp.
        var remarks = new TableFunctionParameterList(4);

        remarks.Add(data, dto, "registratienummer", TextDataType, false, null, "Identification number (idnr) of the customer.");
        remarks.Add(data, dto, "vanaf", TextDataType, false, null, DescriptionFrom);
        remarks.Add(data, dto, "totenmet", TextDataType, false, null, DescriptionTo);
        remarks.Add(data, dto, "datumtijdgewijzigd", "datetime", false, null, DescriptionDateTimeChanged);

        // Registered as TableFlexWorkerNotes with operation "ds_fw_aantekeningen" and stack string
        // "fw_aantekening_".
        AddEntity(
                 data
               , dto
               , sqlExecutionStep
               , metadata
               , catalog
               , sqlSchema
               , TableFlexWorkerNotes
               , "tablefunction"
               , "{res:fenladex_efx_fw_aantekeningen}"
               , "dataservice/"
               , "ds_fw_aantekeningen"
               , null
               , null
               , false
               , null
               , GenericProvider.STATIC_AVG_LATENCY_MS
               , GenericProvider.STATIC_AVG_FULL_SCAN_ROWS_PER_MINUTE
               , GenericProvider.STATIC_AVG_POINT_QUERY_ROWS_PER_MINUTE
               , GenericProvider.STATIC_AVG_POINT_WRITE_ROWS_PER_MINUTE
               , "/soap11:Envelope/soap11:Body/dws:ds_fw_aantekeningen_result/dws:fields/dws:item"
               , null
               , remarks
               , "dws"
               , null
               , null
               , new NameSuffixStack("fw_aantekening_"));

        // This list holds four inputs for invoice data: customer number, the from/to pair and the
        // change timestamp.
        var bill = new TableFunctionParameterList(4);

        bill.Add(data, dto, "registratienummer", TextDataType, false, null, "Identification number (idnr) of the customer.");
        bill.Add(data, dto, "vanaf", TextDataType, false, null, DescriptionFrom);
        bill.Add(data, dto, "totenmet", TextDataType, false, null, DescriptionTo);
        bill.Add(data, dto, "datumtijdgewijzigd", "datetime", false, null, DescriptionDateTimeChanged);

        // The entity name is the literal "Factuurgegevens", also registered under SchemaRelations
        // with operation "ds_rl_factuurgegevens". This entry calls "ds_fw_factuurgegevens", and
        // its stack string keeps the "ds_" part.
        AddEntity(
                 data
               , dto
               , sqlExecutionStep
               , metadata
               , catalog
               , sqlSchema
               , "Factuurgegevens"
               , "tablefunction"
               , "{res:fenladex_efx_fw_factuurgegevens}"
               , "dataservice/"
               , "ds_fw_factuurgegevens"
               , null
               , null
               , false
               , null
               , GenericProvider.STATIC_AVG_LATENCY_MS
               , GenericProvider.STATIC_AVG_FULL_SCAN_ROWS_PER_MINUTE
               , GenericProvider.STATIC_AVG_POINT_QUERY_ROWS_PER_MINUTE
               , GenericProvider.STATIC_AVG_POINT_WRITE_ROWS_PER_MINUTE
               , "/soap11:Envelope/soap11:Body/dws:ds_fw_factuurgegevens_result/dws:fields/dws:item"
               , null
               , bill
               , "dws"
               , null
               , null
               , new NameSuffixStack("ds_fw_factuurgegevens_"));

        // This list holds a single customer registration number with true in the flag position.
        var worksWeek = new TableFunctionParameterList(1);

        worksWeek.Add(data, dto, "registratienummer", TextDataType, true, null, "Identification number (idnr) of the customer.");

        // Registered as TableFlexWorkerWorkedWeeks. The stack string "ds_fw_gewerkte_weken_"
        // repeats the full operation name, "ds_" included.
        AddEntity(
                 data
               , dto
               , sqlExecutionStep
               , metadata
               , catalog
               , sqlSchema
               , TableFlexWorkerWorkedWeeks
               , "tablefunction"
               , "{res:fenladex_efx_fw_gewerkte_weken}"
               , "dataservice/"
               , "ds_fw_gewerkte_weken"
               , null
               , null
               , false
               , null
               , GenericProvider.STATIC_AVG_LATENCY_MS
               , GenericProvider.STATIC_AVG_FULL_SCAN_ROWS_PER_MINUTE
               , GenericProvider.STATIC_AVG_POINT_QUERY_ROWS_PER_MINUTE
               , GenericProvider.STATIC_AVG_POINT_WRITE_ROWS_PER_MINUTE
               , "/soap11:Envelope/soap11:Body/dws:ds_fw_gewerkte_weken_result/dws:fields/dws:item"
               , null
               , worksWeek
               , "dws"
               , null
               , null
               , new NameSuffixStack("ds_fw_gewerkte_weken_"));

        // This list holds two inputs: the flex worker number with true in the flag position, and a
        // follow-up work number without it.
        var followUpWorkWeeks = new TableFunctionParameterList(2);

        followUpWorkWeeks.Add(data, dto, "fwregistratienummer", TextDataType, true, null, "Identification number (idnr) of the flex worker.");
        followUpWorkWeeks.Add(data, dto, "opvolgwerknummer", TextDataType, false, null, DescriptionFollowUpWorkNumber);

        // Registered as TableFlexWorkerFollowUpWorkWeeks. The stack string "ds_fw_oww_" is an
        // abbreviation that keeps "ds_" but not the operation's words.
        AddEntity(
                 data
               , dto
               , sqlExecutionStep
               , metadata
               , catalog
               , sqlSchema
               , TableFlexWorkerFollowUpWorkWeeks
               , "tablefunction"
               , "{res:fenladex_efx_fw_opvolgwerk_weken}"
               , "dataservice/"
               , "ds_fw_opvolgwerk_weken"
               , null
               , null
               , false
               , null
               , GenericProvider.STATIC_AVG_LATENCY_MS
               , GenericProvider.STATIC_AVG_FULL_SCAN_ROWS_PER_MINUTE
               , GenericProvider.STATIC_AVG_POINT_QUERY_ROWS_PER_MINUTE
               , GenericProvider.STATIC_AVG_POINT_WRITE_ROWS_PER_MINUTE
               , "/soap11:Envelope/soap11:Body/dws:ds_fw_opvolgwerk_weken_result/dws:fields/dws:item"
               , null
               , followUpWorkWeeks
               , "dws"
               , null
               , null
               , new NameSuffixStack("ds_fw_oww_"));

        // This list holds five inputs for wage garnishments. "openstaand" is a boolean with null
        // after the flag, so no value is supplied for it in that position, unlike "inactief".
        var wageGarnishments = new TableFunctionParameterList(5);

        wageGarnishments.Add(data, dto, "registratienummer", TextDataType, false, null, "Identification number (idnr) of the customer.");
        wageGarnishments.Add(data, dto, "openstaand", "boolean", false, null, DescriptionOutstanding);
        wageGarnishments.Add(data, dto, "datumtijdgewijzigd", "datetime", false, null, DescriptionDateTimeChanged);
        wageGarnishments.Add(data, dto, "vanaf", TextDataType, false, null, DescriptionFrom);
        wageGarnishments.Add(data, dto, "totenmet", TextDataType, false, null, DescriptionTo);

        // Registered as TableFlexWorkerWageGarnishments with operation "ds_fw_loonbeslagen" and
        // the singular stack string "fw_loonbeslag_".
        AddEntity(
                 data
               , dto
               , sqlExecutionStep
               , metadata
               , catalog
               , sqlSchema
               , TableFlexWorkerWageGarnishments
               , "tablefunction"
               , "{res:fenladex_efx_fw_loonbeslagen}"
               , "dataservice/"
               , "ds_fw_loonbeslagen"
               , null
               , null
               , false
               , null
               , GenericProvider.STATIC_AVG_LATENCY_MS
               , GenericProvider.STATIC_AVG_FULL_SCAN_ROWS_PER_MINUTE
               , GenericProvider.STATIC_AVG_POINT_QUERY_ROWS_PER_MINUTE
               , GenericProvider.STATIC_AVG_POINT_WRITE_ROWS_PER_MINUTE
               , "/soap11:Envelope/soap11:Body/dws:ds_fw_loonbeslagen_result/dws:fields/dws:item"
               , null
               , wageGarnishments
               , "dws"
               , null
               , null
               , new NameSuffixStack("fw_loonbeslag_"));

        // This list holds five inputs: customer number, the from/to pair, the change timestamp and
        // "ingangsdatum" as datetime.
        var wageReturns = new TableFunctionParameterList(4);

        wageReturns.Add(data, dto, "registratienummer", TextDataType, false, null, "Identification number (idnr) of the customer.");
        wageReturns.Add(data, dto, "vanaf", TextDataType, false, null, DescriptionFrom);
        wageReturns.Add(data, dto, "totenmet", TextDataType, false, null, DescriptionTo);
        wageReturns.Add(data, dto, "datumtijdgewijzigd", "datetime", false, null, DescriptionDateTimeChanged);
        wageReturns.Add(data, dto, "ingangsdatum", "datetime", false, null, "Start date.");

        // Registered as TableFlexWorkerWageReturns with the singular operation "ds_fw_loonopgave"
        // and stack string "fw_loonopgave_".
        AddEntity(
                 data
               , dto
               , sqlExecutionStep
               , metadata
               , catalog
               , sqlSchema
               , TableFlexWorkerWageReturns
               , "tablefunction"
               , "{res:fenladex_efx_fw_loonopgaven}"
               , "dataservice/"
               , "ds_fw_loonopgave"
               , null
               , null
               , false
               , null
               , GenericProvider.STATIC_AVG_LATENCY_MS
               , GenericProvider.STATIC_AVG_FULL_SCAN_ROWS_PER_MINUTE
               , GenericProvider.STATIC_AVG_POINT_QUERY_ROWS_PER_MINUTE
               , GenericProvider.STATIC_AVG_POINT_WRITE_ROWS_PER_MINUTE
               , "/soap11:Envelope/soap11:Body/dws:ds_fw_loonopgave_result/dws:fields/dws:item"
               , null
               , wageReturns
               , "dws"
               , null
               , null
               , new NameSuffixStack("fw_loonopgave_"));

        // This list holds four inputs for wage periods, with the same shape as the note list
        // above.
        var wagePeriods = new TableFunctionParameterList(4);

        wagePeriods.Add(data, dto, "registratienummer", TextDataType, false, null, "Identification number (idnr) of the customer.");
        wagePeriods.Add(data, dto, "vanaf", TextDataType, false, null, DescriptionFrom);
        wagePeriods.Add(data, dto, "totenmet", TextDataType, false, null, DescriptionTo);
        wagePeriods.Add(data, dto, "datumtijdgewijzigd", "datetime", false, null, DescriptionDateTimeChanged);

        // Registered as TableFlexWorkerWagePeriods with operation "ds_fw_loontijdvak" and stack
        // string "fw_loontijdvak_".
        AddEntity(
                 data
               , dto
               , sqlExecutionStep
               , metadata
               , catalog
               , sqlSchema
               , TableFlexWorkerWagePeriods
               , "tablefunction"
               , "{res:fenladex_efx_fw_loontijdvakken}"
               , "dataservice/"
               , "ds_fw_loontijdvak"
               , null
               , null
               , false
               , null
               , GenericProvider.STATIC_AVG_LATENCY_MS
               , GenericProvider.STATIC_AVG_FULL_SCAN_ROWS_PER_MINUTE
               , GenericProvider.STATIC_AVG_POINT_QUERY_ROWS_PER_MINUTE
               , GenericProvider.STATIC_AVG_POINT_WRITE_ROWS_PER_MINUTE
               , "/soap11:Envelope/soap11:Body/dws:ds_fw_loontijdvak_result/dws:fields/dws:item"
               , null
               , wagePeriods
               , "dws"
               , null
               , null
               , new NameSuffixStack("fw_loontijdvak_"));

        // This list holds seven inputs for placement sectors. "alle" leads the list as a boolean
        // with true after the flag; request number, start date, function number, customer number
        // and "leveringswijze" (int32) follow it.
        var sectorsAvailable = new TableFunctionParameterList(7);

        // true follows the false flag. The placement list under SchemaRelations adds its "alle"
        // input the same way.
        sectorsAvailable.Add(data, dto, "alle", "boolean", false, true, DescriptionAll);
        sectorsAvailable.Add(data, dto, "fwregistratienummer", TextDataType, false, null, "Identification number (idnr) of the flex worker.");
        sectorsAvailable.Add(data, dto, "aanvraagnummer", TextDataType, false, null, DescriptionRequestNumber);
        sectorsAvailable.Add(data, dto, "aanvangsdatum", "datetime", false, null, DescriptionCommencementDate);
        sectorsAvailable.Add(data, dto, "functienummer", TextDataType, false, null, "Identification number (idnr) of the function.");
        sectorsAvailable.Add(data, dto, "rlregistratienummer", TextDataType, false, null, "Identification number (idnr) of the customer.");
        sectorsAvailable.Add(data, dto, "leveringswijze", "int32", false, null, DescriptionDeliveryMethod);

        // Registered as TableFlexWorkerSectors with operation "ds_fw_plaatsing_sectoren" and stack
        // string "fw_sector_".
        AddEntity(
                 data
               , dto
               , sqlExecutionStep
               , metadata
               , catalog
               , sqlSchema
               , TableFlexWorkerSectors
               , "tablefunction"
               , "{res:fenladex_efx_fw_sectoren}"
               , "dataservice/"
               , "ds_fw_plaatsing_sectoren"
               , null
               , null
               , false
               , null
               , GenericProvider.STATIC_AVG_LATENCY_MS
               , GenericProvider.STATIC_AVG_FULL_SCAN_ROWS_PER_MINUTE
               , GenericProvider.STATIC_AVG_POINT_QUERY_ROWS_PER_MINUTE
               , GenericProvider.STATIC_AVG_POINT_WRITE_ROWS_PER_MINUTE
               , "/soap11:Envelope/soap11:Body/dws:ds_fw_plaatsing_sectoren_result/dws:fields/dws:item"
               , null
               , sectorsAvailable
               , "dws"
               , null
               , null
               , new NameSuffixStack("fw_sector_"));

        // This list holds eight inputs. "sector" (int32) and the flex worker number have true in
        // the flag position. "loonschaal" is int32 here with DescriptionWageScale, and the
        // remaining placement inputs do not have the flag set.
        var salaryScaleFuncGrpSectFW = new TableFunctionParameterList(8);

        salaryScaleFuncGrpSectFW.Add(data, dto, "sector", "int32", true, null, "Identification number (idnr) of the activity sector.");
        salaryScaleFuncGrpSectFW.Add(data, dto, "fwregistratienummer", TextDataType, true, null, "Identification number (idnr) of the flex worker.");
        salaryScaleFuncGrpSectFW.Add(data, dto, "aanvraagnummer", TextDataType, false, null, DescriptionRequestNumber);
        salaryScaleFuncGrpSectFW.Add(data, dto, "rlregistratienummer", TextDataType, false, null, "Identification number (idnr) of the customer.");
        salaryScaleFuncGrpSectFW.Add(data, dto, "functienummer", TextDataType, false, null, "Identification number (idnr) of the function.");
        salaryScaleFuncGrpSectFW.Add(data, dto, "functiegroep", TextDataType, false, null, DescriptionFunctionGroup);
        salaryScaleFuncGrpSectFW.Add(data, dto, "loonschaal", "int32", false, null, DescriptionWageScale);
        salaryScaleFuncGrpSectFW.Add(data, dto, "aanvangsdatum", "datetime", false, null, DescriptionCommencementDate);

        // The literal "Tariefschemas" here is filed under "Flexwerker". The same literal is
        // registered again under SchemaRelations with operation "ds_rl_tariefschemas", so the
        // schema keeps them apart.
        AddEntity(
                 data
               , dto
               , sqlExecutionStep
               , metadata
               , catalog
               , sqlSchema
               , "Tariefschemas"
               , "tablefunction"
               , "{res:fenladex_efx_fw_tariefschemas}"
               , "dataservice/"
               , "ds_fw_plaatsing_tariefschemas"
               , null
               , null
               , false
               , null
               , GenericProvider.STATIC_AVG_LATENCY_MS
               , GenericProvider.STATIC_AVG_FULL_SCAN_ROWS_PER_MINUTE
               , GenericProvider.STATIC_AVG_POINT_QUERY_ROWS_PER_MINUTE
               , GenericProvider.STATIC_AVG_POINT_WRITE_ROWS_PER_MINUTE
               , "/soap11:Envelope/soap11:Body/dws:ds_fw_plaatsing_tariefschemas_result/dws:fields/dws:item"
               , null
               , salaryScaleFuncGrpSectFW
               , "dws"
               , null
               , null
               , new NameSuffixStack("fw_tariefschema_"));

        // This list holds five inputs. "loonschaal" is int32 with true in the flag position,
        // followed by request number, customer number, function number and start date.
        var scypFuncGrpWrk = new TableFunctionParameterList(5);

        scypFuncGrpWrk.Add(data, dto, "loonschaal", "int32", true, null, DescriptionWageScale);
        scypFuncGrpWrk.Add(data, dto, "aanvraagnummer", TextDataType, false, null, DescriptionRequestNumber);
        scypFuncGrpWrk.Add(data, dto, "rlregistratienummer", TextDataType, false, null, "Identification number (idnr) of the customer.");
        scypFuncGrpWrk.Add(data, dto, "functienummer", TextDataType, false, null, "Identification number (idnr) of the function.");
        scypFuncGrpWrk.Add(data, dto, "aanvangsdatum", "datetime", false, null, DescriptionCommencementDate);

        // This is the "Flexwerker" registration of the "Loonschemas" literal, calling
        // "ds_fw_plaatsing_loonschemas" with stack string "fw_loonschema_".
        AddEntity(
                 data
               , dto
               , sqlExecutionStep
               , metadata
               , catalog
               , sqlSchema
               , "Loonschemas"
               , "tablefunction"
               , "{res:fenladex_efx_fw_loonschemas}"
               , "dataservice/"
               , "ds_fw_plaatsing_loonschemas"
               , null
               , null
               , false
               , null
               , GenericProvider.STATIC_AVG_LATENCY_MS
               , GenericProvider.STATIC_AVG_FULL_SCAN_ROWS_PER_MINUTE
               , GenericProvider.STATIC_AVG_POINT_QUERY_ROWS_PER_MINUTE
               , GenericProvider.STATIC_AVG_POINT_WRITE_ROWS_PER_MINUTE
               , "/soap11:Envelope/soap11:Body/dws:ds_fw_plaatsing_loonschemas_result/dws:fields/dws:item"
               , null
               , scypFuncGrpWrk
               , "dws"
               , null
               , null
               , new NameSuffixStack("fw_loonschema_"));

        // This list holds five inputs for courses: flex worker and customer numbers, the from/to
        // pair and the change timestamp.
        var courses = new TableFunctionParameterList(4);

        courses.Add(data, dto, "fwregistratienummer", TextDataType, false, null, "Identification number (idnr) of the flex worker.");
        courses.Add(data, dto, "rlregistratienummer", TextDataType, false, null, "Identification number (idnr) of the customer.");
        courses.Add(data, dto, "vanaf", TextDataType, false, null, DescriptionFrom);
        courses.Add(data, dto, "totenmet", TextDataType, false, null, DescriptionTo);
        courses.Add(data, dto, "datumtijdgewijzigd", "datetime", false, null, DescriptionDateTimeChanged);

        // The entity name is the literal "Opleidingen", with operation "ds_fw_opleidingen" and
        // stack string "fw_opleiding_".
        AddEntity(
                 data
               , dto
               , sqlExecutionStep
               , metadata
               , catalog
               , sqlSchema
               , "Opleidingen"
               , "tablefunction"
               , "{res:fenladex_efx_fw_opleidingen}"
               , "dataservice/"
               , "ds_fw_opleidingen"
               , null
               , null
               , false
               , null
               , GenericProvider.STATIC_AVG_LATENCY_MS
               , GenericProvider.STATIC_AVG_FULL_SCAN_ROWS_PER_MINUTE
               , GenericProvider.STATIC_AVG_POINT_QUERY_ROWS_PER_MINUTE
               , GenericProvider.STATIC_AVG_POINT_WRITE_ROWS_PER_MINUTE
               , "/soap11:Envelope/soap11:Body/dws:ds_fw_opleidingen_result/dws:fields/dws:item"
               , null
               , courses
               , "dws"
               , null
               , null
               , new NameSuffixStack("fw_opleiding_"));

        // This list holds five inputs for work experience. "fnregistratienummer" is described as
        // the function's number, and the rest follow the usual pattern.
        var exepFunctionYears = new TableFunctionParameterList(4);

        exepFunctionYears.Add(data, dto, "fwregistratienummer", TextDataType, false, null, "Identification number (idnr) of the flex worker.");
        exepFunctionYears.Add(data, dto, "fnregistratienummer", TextDataType, false, null, "Identification number (idnr) of the function.");
        exepFunctionYears.Add(data, dto, "vanaf", TextDataType, false, null, DescriptionFrom);
        exepFunctionYears.Add(data, dto, "totenmet", TextDataType, false, null, DescriptionTo);
        exepFunctionYears.Add(data, dto, "datumtijdgewijzigd", "datetime", false, null, DescriptionDateTimeChanged);

        // Registered as TableFlexWorkerWorkExperiences with operation "ds_fw_werkervaringen" and
        // stack string "fw_werkervaring_".
        AddEntity(
                 data
               , dto
               , sqlExecutionStep
               , metadata
               , catalog
               , sqlSchema
               , TableFlexWorkerWorkExperiences
               , "tablefunction"
               , "{res:fenladex_efx_fw_werkervaringen}"
               , "dataservice/"
               , "ds_fw_werkervaringen"
               , null
               , null
               , false
               , null
               , GenericProvider.STATIC_AVG_LATENCY_MS
               , GenericProvider.STATIC_AVG_FULL_SCAN_ROWS_PER_MINUTE
               , GenericProvider.STATIC_AVG_POINT_QUERY_ROWS_PER_MINUTE
               , GenericProvider.STATIC_AVG_POINT_WRITE_ROWS_PER_MINUTE
               , "/soap11:Envelope/soap11:Body/dws:ds_fw_werkervaringen_result/dws:fields/dws:item"
               , null
               , exepFunctionYears
               , "dws"
               , null
               , null
               , new NameSuffixStack("fw_werkervaring_"));

        // This list holds eight inputs for the wage journal. "jaar" and "week" are int32 with true
        // in the flag position. "looncomponent" is TextDataType here, while the hours list under
        // SchemaRelations types its "looncomponent" as int32.
        var wageJournal = new TableFunctionParameterList(10);

        wageJournal.Add(data, dto, "jaar", "int32", true, null, DescriptionYear);
        wageJournal.Add(data, dto, "week", "int32", true, null, DescriptionWeek);
        wageJournal.Add(data, dto, "registratienummer", TextDataType, false, null, "Identification number (idnr) of the customer.");
        wageJournal.Add(data, dto, "loonspecificatienummer", TextDataType, false, null, DescriptionWageSpecificationNumber);
        wageJournal.Add(data, dto, "looncomponent", TextDataType, false, null, DescriptionWageComponent);
        wageJournal.Add(data, dto, "vanaf", TextDataType, false, null, DescriptionFrom);
        wageJournal.Add(data, dto, "totenmet", TextDataType, false, null, DescriptionTo);
        wageJournal.Add(data, dto, "datumtijdgewijzigd", "datetime", false, null, DescriptionDateTimeChanged);

        // Registered as TableFlexWorkerWageJournal. The short stack string "lj_" does not resemble
        // the operation name "ds_fw_loonjournaal".
        AddEntity(
                 data
               , dto
               , sqlExecutionStep
               , metadata
               , catalog
               , sqlSchema
               , TableFlexWorkerWageJournal
               , "tablefunction"
               , "{res:fenladex_efx_fw_loonjournaal}"
               , "dataservice/"
               , "ds_fw_loonjournaal"
               , null
               , null
               , false
               , null
               , GenericProvider.STATIC_AVG_LATENCY_MS
               , GenericProvider.STATIC_AVG_FULL_SCAN_ROWS_PER_MINUTE
               , GenericProvider.STATIC_AVG_POINT_QUERY_ROWS_PER_MINUTE
               , GenericProvider.STATIC_AVG_POINT_WRITE_ROWS_PER_MINUTE
               , "/soap11:Envelope/soap11:Body/dws:ds_fw_loonjournaal_result/dws:fields/dws:item"
               , null
               , wageJournal
               , "dws"
               , null
               , null
               , new NameSuffixStack("lj_"));

        // This list holds five inputs. "jaar" and "week" again have true in the flag position,
        // followed by the from/to pair and the change timestamp.
        var jnlEntries = new TableFunctionParameterList(5);

        jnlEntries.Add(data, dto, "jaar", "int32", true, null, DescriptionYear);
        jnlEntries.Add(data, dto, "week", "int32", true, null, DescriptionWeek);
        jnlEntries.Add(data, dto, "vanaf", TextDataType, false, null, DescriptionFrom);
        jnlEntries.Add(data, dto, "totenmet", TextDataType, false, null, DescriptionTo);
        jnlEntries.Add(data, dto, "datumtijdgewijzigd", "datetime", false, null, DescriptionDateTimeChanged);

        // Registered as TableFlexWorkerJournalEntries. Its stack string "jpg_" is also unrelated
        // in spelling to the operation "ds_fw_journaalposten".
        AddEntity(
                 data
               , dto
               , sqlExecutionStep
               , metadata
               , catalog
               , sqlSchema
               , TableFlexWorkerJournalEntries
               , "tablefunction"
               , "{res:fenladex_efx_fw_journaalposten}"
               , "dataservice/"
               , "ds_fw_journaalposten"
               , null
               , null
               , false
               , null
               , GenericProvider.STATIC_AVG_LATENCY_MS
               , GenericProvider.STATIC_AVG_FULL_SCAN_ROWS_PER_MINUTE
               , GenericProvider.STATIC_AVG_POINT_QUERY_ROWS_PER_MINUTE
               , GenericProvider.STATIC_AVG_POINT_WRITE_ROWS_PER_MINUTE
               , "/soap11:Envelope/soap11:Body/dws:ds_fw_journaalposten_result/dws:fields/dws:item"
               , null
               , jnlEntries
               , "dws"
               , null
               , null
               , new NameSuffixStack("jpg_"));

        // This list holds four inputs for reservations, with the same shape as the note and wage
        // period lists.
        var reservations = new TableFunctionParameterList(4);

        reservations.Add(data, dto, "registratienummer", TextDataType, false, null, "Identification number (idnr) of the customer.");
        reservations.Add(data, dto, "vanaf", TextDataType, false, null, DescriptionFrom);
        reservations.Add(data, dto, "totenmet", TextDataType, false, null, DescriptionTo);
        reservations.Add(data, dto, "datumtijdgewijzigd", "datetime", false, null, DescriptionDateTimeChanged);

        // Registered as TableFlexWorkerReservations with operation "ds_fw_reserveringen" and the
        // short stack string "fw_res_". It is separate from the reservation entity nested under
        // personal data, which uses another operation.
        AddEntity(
                 data
               , dto
               , sqlExecutionStep
               , metadata
               , catalog
               , sqlSchema
               , TableFlexWorkerReservations
               , "tablefunction"
               , "{res:fenladex_efx_fw_reserveringen}"
               , "dataservice/"
               , "ds_fw_reserveringen"
               , null
               , null
               , false
               , null
               , GenericProvider.STATIC_AVG_LATENCY_MS
               , GenericProvider.STATIC_AVG_FULL_SCAN_ROWS_PER_MINUTE
               , GenericProvider.STATIC_AVG_POINT_QUERY_ROWS_PER_MINUTE
               , GenericProvider.STATIC_AVG_POINT_WRITE_ROWS_PER_MINUTE
               , "/soap11:Envelope/soap11:Body/dws:ds_fw_reserveringen_result/dws:fields/dws:item"
               , null
               , reservations
               , "dws"
               , null
               , null
               , new NameSuffixStack("fw_res_"));

        // This list holds five inputs. It includes "datumgeldigheid" as a datetime validity date
        // alongside the change timestamp and the from/to pair.
        var earnDedFW = new TableFunctionParameterList(5);

        earnDedFW.Add(data, dto, "registratienummer", TextDataType, false, null, "Identification number (idnr) of the customer.");
        earnDedFW.Add(data, dto, "datumgeldigheid", "datetime", false, null, DescriptionValidityDate);
        earnDedFW.Add(data, dto, "datumtijdgewijzigd", "datetime", false, null, DescriptionDateTimeChanged);
        earnDedFW.Add(data, dto, "vanaf", TextDataType, false, null, DescriptionFrom);
        earnDedFW.Add(data, dto, "totenmet", TextDataType, false, null, DescriptionTo);

        // Registered as TableFlexWorkerExpenseExchanges with operation "ds_fw_et_uitruil" and
        // stack string "fw_et_uitruil_".
        AddEntity(
                 data
               , dto
               , sqlExecutionStep
               , metadata
               , catalog
               , sqlSchema
               , TableFlexWorkerExpenseExchanges
               , "tablefunction"
               , "{res:fenladex_efx_fw_et_uitruil}"
               , "dataservice/"
               , "ds_fw_et_uitruil"
               , null
               , null
               , false
               , null
               , GenericProvider.STATIC_AVG_LATENCY_MS
               , GenericProvider.STATIC_AVG_FULL_SCAN_ROWS_PER_MINUTE
               , GenericProvider.STATIC_AVG_POINT_QUERY_ROWS_PER_MINUTE
               , GenericProvider.STATIC_AVG_POINT_WRITE_ROWS_PER_MINUTE
               , "/soap11:Envelope/soap11:Body/dws:ds_fw_et_uitruil_result/dws:fields/dws:item"
               , null
               , earnDedFW
               , "dws"
               , null
               , null
               , new NameSuffixStack("fw_et_uitruil_"));

        // This list holds six inputs for fixed remunerations, ending with "status" as int32 and
        // the remuneration number as text.
        var fixBenFW = new TableFunctionParameterList(5);

        fixBenFW.Add(data, dto, "registratienummer", TextDataType, false, null, "Identification number (idnr) of the customer.");
        fixBenFW.Add(data, dto, "vanaf", TextDataType, false, null, DescriptionFrom);
        fixBenFW.Add(data, dto, "totenmet", TextDataType, false, null, DescriptionTo);
        fixBenFW.Add(data, dto, "datumtijdgewijzigd", "datetime", false, null, DescriptionDateTimeChanged);
        fixBenFW.Add(data, dto, "status", "int32", false, null, DescriptionStatus);
        fixBenFW.Add(data, dto, "beloningsnummer", TextDataType, false, null, DescriptionRemunerationNumber);

        // Registered as TableFlexWorkerFixedRemunerations. The stack string "fw_beloning_" drops
        // the "vaste" of the operation name "ds_fw_vaste_beloningen".
        AddEntity(
                 data
               , dto
               , sqlExecutionStep
               , metadata
               , catalog
               , sqlSchema
               , TableFlexWorkerFixedRemunerations
               , "tablefunction"
               , "{res:fenladex_efx_fw_vaste_beloningen}"
               , "dataservice/"
               , "ds_fw_vaste_beloningen"
               , null
               , null
               , false
               , null
               , GenericProvider.STATIC_AVG_LATENCY_MS
               , GenericProvider.STATIC_AVG_FULL_SCAN_ROWS_PER_MINUTE
               , GenericProvider.STATIC_AVG_POINT_QUERY_ROWS_PER_MINUTE
               , GenericProvider.STATIC_AVG_POINT_WRITE_ROWS_PER_MINUTE
               , "/soap11:Envelope/soap11:Body/dws:ds_fw_vaste_beloningen_result/dws:fields/dws:item"
               , null
               , fixBenFW
               , "dws"
               , null
               , null
               , new NameSuffixStack("fw_beloning_"));

        // This list holds six inputs for settlements: customer number, "datum" as datetime, "jaar"
        // and "periode" as int32, and the from/to pair. It has no change timestamp.
        var staffTermiBe = new TableFunctionParameterList(6);

        staffTermiBe.Add(data, dto, "registratienummer", TextDataType, false, null, "Identification number (idnr) of the customer.");
        staffTermiBe.Add(data, dto, "datum", "datetime", false, null, DescriptionDate);
        staffTermiBe.Add(data, dto, "jaar", "int32", false, null, DescriptionYear);
        staffTermiBe.Add(data, dto, "periode", "int32", false, null, "Period number.");
        staffTermiBe.Add(data, dto, "vanaf", TextDataType, false, null, DescriptionFrom);
        staffTermiBe.Add(data, dto, "totenmet", TextDataType, false, null, DescriptionTo);

        // Registered as TableFlexWorkerSettlements with operation "ds_fw_verrekeningen" and stack
        // string "fw_verrekening_".
        AddEntity(
                 data
               , dto
               , sqlExecutionStep
               , metadata
               , catalog
               , sqlSchema
               , TableFlexWorkerSettlements
               , "tablefunction"
               , "{res:fenladex_efx_fw_verrekeningen}"
               , "dataservice/"
               , "ds_fw_verrekeningen"
               , null
               , null
               , false
               , null
               , GenericProvider.STATIC_AVG_LATENCY_MS
               , GenericProvider.STATIC_AVG_FULL_SCAN_ROWS_PER_MINUTE
               , GenericProvider.STATIC_AVG_POINT_QUERY_ROWS_PER_MINUTE
               , GenericProvider.STATIC_AVG_POINT_WRITE_ROWS_PER_MINUTE
               , "/soap11:Envelope/soap11:Body/dws:ds_fw_verrekeningen_result/dws:fields/dws:item"
               , null
               , staffTermiBe
               , "dws"
               , null
               , null
               , new NameSuffixStack("fw_verrekening_"));

        // This list holds three inputs for advances. The customer number has true in the flag
        // position, and the declaration and advance numbers do not.
        var advances = new TableFunctionParameterList(6);

        advances.Add(data, dto, "registratienummer", TextDataType, true, null, "Identification number (idnr) of the customer.");
        advances.Add(data, dto, "declaratie", TextDataType, false, null, "Identification number (idnr) of the declaration.");
        advances.Add(data, dto, "voorschotnummer", TextDataType, false, null, DescriptionAdvanceNumber);

        // Registered as TableFlexWorkerAdvances with operation "ds_fw_voorschot". Its stack string
        // "ds_fw_voorschot_" keeps the "ds_" part.
        AddEntity(
                 data
               , dto
               , sqlExecutionStep
               , metadata
               , catalog
               , sqlSchema
               , TableFlexWorkerAdvances
               , "tablefunction"
               , "{res:fenladex_efx_fw_voorschotten}"
               , "dataservice/"
               , "ds_fw_voorschot"
               , null
               , null
               , false
               , null
               , GenericProvider.STATIC_AVG_LATENCY_MS
               , GenericProvider.STATIC_AVG_FULL_SCAN_ROWS_PER_MINUTE
               , GenericProvider.STATIC_AVG_POINT_QUERY_ROWS_PER_MINUTE
               , GenericProvider.STATIC_AVG_POINT_WRITE_ROWS_PER_MINUTE
               , "/soap11:Envelope/soap11:Body/dws:ds_fw_voorschot_result/dws:fields/dws:item"
               , null
               , advances
               , "dws"
               , null
               , null
               , new NameSuffixStack("ds_fw_voorschot_"));

        // This list holds five inputs: customer number, validity date, change timestamp and the
        // from/to pair.
        var insur = new TableFunctionParameterList(5);

        insur.Add(data, dto, "registratienummer", TextDataType, false, null, "Identification number (idnr) of the customer.");
        insur.Add(data, dto, "datumgeldigheid", "datetime", false, null, DescriptionValidityDate);
        insur.Add(data, dto, "datumtijdgewijzigd", "datetime", false, null, DescriptionDateTimeChanged);
        insur.Add(data, dto, "vanaf", TextDataType, false, null, DescriptionFrom);
        insur.Add(data, dto, "totenmet", TextDataType, false, null, DescriptionTo);

        // The "Flexwerker" registration of the literal "Verzekeringen", calling
        // "ds_fw_verzekering". Its inputs differ from the Werkmaatschappij registration, which
        // takes an insurance status instead of a customer number.
        AddEntity(
                 data
               , dto
               , sqlExecutionStep
               , metadata
               , catalog
               , sqlSchema
               , "Verzekeringen"
               , "tablefunction"
               , "{res:fenladex_efx_fw_verzekeringen}"
               , "dataservice/"
               , "ds_fw_verzekering"
               , null
               , null
               , false
               , null
               , GenericProvider.STATIC_AVG_LATENCY_MS
               , GenericProvider.STATIC_AVG_FULL_SCAN_ROWS_PER_MINUTE
               , GenericProvider.STATIC_AVG_POINT_QUERY_ROWS_PER_MINUTE
               , GenericProvider.STATIC_AVG_POINT_WRITE_ROWS_PER_MINUTE
               , "/soap11:Envelope/soap11:Body/dws:ds_fw_verzekering_result/dws:fields/dws:item"
               , null
               , insur
               , "dws"
               , null
               , null
               , new NameSuffixStack("fw_verzekering_"));

        // This list holds five inputs, with the same names and order as the insurance list just
        // above. It is filled by its own Add calls.
        var wachtdagPremieFW = new TableFunctionParameterList(6);

        wachtdagPremieFW.Add(data, dto, "registratienummer", TextDataType, false, null, "Identification number (idnr) of the customer.");
        wachtdagPremieFW.Add(data, dto, "datumgeldigheid", "datetime", false, null, DescriptionValidityDate);
        wachtdagPremieFW.Add(data, dto, "datumtijdgewijzigd", "datetime", false, null, DescriptionDateTimeChanged);
        wachtdagPremieFW.Add(data, dto, "vanaf", TextDataType, false, null, DescriptionFrom);
        wachtdagPremieFW.Add(data, dto, "totenmet", TextDataType, false, null, DescriptionTo);

        // Registered as TableFlexWorkerUnemploymentPremiums with operation "ds_fw_wwpremie" and
        // stack string "fw_wwpremie_".
        AddEntity(
                 data
               , dto
               , sqlExecutionStep
               , metadata
               , catalog
               , sqlSchema
               , TableFlexWorkerUnemploymentPremiums
               , "tablefunction"
               , "{res:fenladex_efx_fw_wwpremies}"
               , "dataservice/"
               , "ds_fw_wwpremie"
               , null
               , null
               , false
               , null
               , GenericProvider.STATIC_AVG_LATENCY_MS
               , GenericProvider.STATIC_AVG_FULL_SCAN_ROWS_PER_MINUTE
               , GenericProvider.STATIC_AVG_POINT_QUERY_ROWS_PER_MINUTE
               , GenericProvider.STATIC_AVG_POINT_WRITE_ROWS_PER_MINUTE
               , "/soap11:Envelope/soap11:Body/dws:ds_fw_wwpremie_result/dws:fields/dws:item"
               , null
               , wachtdagPremieFW
               , "dws"
               , null
               , null
               , new NameSuffixStack("fw_wwpremie_"));

        // This list holds seven inputs. "middeltype", "soort" and "nummer" are all int32 here,
        // while the resource type list above types its "nummer" as TextDataType.
        var fwMedwerkerMiddelen = new TableFunctionParameterList(7);

        fwMedwerkerMiddelen.Add(data, dto, "registratienummer", TextDataType, false, null, "Identification number (idnr) of the customer.");
        fwMedwerkerMiddelen.Add(data, dto, "datumtijdgewijzigd", "datetime", false, null, DescriptionDateTimeChanged);
        fwMedwerkerMiddelen.Add(data, dto, "vanaf", TextDataType, false, null, DescriptionFrom);
        fwMedwerkerMiddelen.Add(data, dto, "totenmet", TextDataType, false, null, DescriptionTo);
        fwMedwerkerMiddelen.Add(data, dto, "middeltype", "int32", false, null, DescriptionResourceType);
        fwMedwerkerMiddelen.Add(data, dto, "soort", "int32", false, null, DescriptionResourceKind);
        fwMedwerkerMiddelen.Add(data, dto, "nummer", "int32", false, null, DescriptionResourceNumber);

        // The "Flexwerker" registration of the literal "Middelen", calling "ds_fw_middelen" with
        // stack string "fw_middel_". It is the last entity before the schema switch.
        AddEntity(
                 data
               , dto
               , sqlExecutionStep
               , metadata
               , catalog
               , sqlSchema
               , "Middelen"
               , "tablefunction"
               , "{res:fenladex_efx_fw_middelen}"
               , "dataservice/"
               , "ds_fw_middelen"
               , null
               , null
               , false
               , null
               , GenericProvider.STATIC_AVG_LATENCY_MS
               , GenericProvider.STATIC_AVG_FULL_SCAN_ROWS_PER_MINUTE
               , GenericProvider.STATIC_AVG_POINT_QUERY_ROWS_PER_MINUTE
               , GenericProvider.STATIC_AVG_POINT_WRITE_ROWS_PER_MINUTE
               , "/soap11:Envelope/soap11:Body/dws:ds_fw_middelen_result/dws:fields/dws:item"
               , null
               , fwMedwerkerMiddelen
               , "dws"
               , null
               , null
               , new NameSuffixStack("fw_middel_"));

        // From here until "Combinatie", entities are filed under the value of the SchemaRelations
        // constant, which is set elsewhere. The literals "Factuurgegevens", "Loonschemas" and
        // "Tariefschemas" registered below rely on this switch to stay apart from their
        // "Flexwerker" counterparts.
        sqlSchema = SchemaRelations;

        // This is the base list of eight inputs for relation company data. It is passed unchanged
        // to the parent and to six nested registrations, and copied with AddRange into the memo
        // list. Editing it affects all of them.
        var relationsRL = new TableFunctionParameterList(10);

        relationsRL.Add(data, dto, "registratienummer", TextDataType, false, null, "Identification number (idnr) of the customer.");
        relationsRL.Add(data, dto, "datumtijdgewijzigd", "datetime", false, null, DescriptionDateTimeChanged);
        relationsRL.Add(data, dto, "memonummer", TextDataType, false, null, DescriptionMemoNumber);
        relationsRL.Add(data, dto, "vanaf", TextDataType, false, null, DescriptionFrom);
        relationsRL.Add(data, dto, "totenmet", TextDataType, false, null, DescriptionTo);
        relationsRL.Add(data, dto, "debiteurennummer", TextDataType, false, null, DescriptionDebtorNumber);
        relationsRL.Add(data, dto, "status", "int32", false, null, DescriptionRelationStatus);
        relationsRL.Add(data, dto, "inschrijfdatum", "datetime", false, null, DescriptionRegistrationDate);

        // This is the parent registration for "ds_rl_bedrijfsgegevens", with stack string
        // "rl_bedrijfsgegevens_". The nested registrations below repeat that string as the first
        // stack argument and end with "bedrijf".
        AddEntity(
                 data
               , dto
               , sqlExecutionStep
               , metadata
               , catalog
               , sqlSchema
               , TableRelationCompanyData
               , "tablefunction"
               , "{res:fenladex_efx_rl_bedrijfsgegevens}"
               , "dataservice/"
               , "ds_rl_bedrijfsgegevens"
               , null
               , null
               , false
               , null
               , GenericProvider.STATIC_AVG_LATENCY_MS
               , GenericProvider.STATIC_AVG_FULL_SCAN_ROWS_PER_MINUTE
               , GenericProvider.STATIC_AVG_POINT_QUERY_ROWS_PER_MINUTE
               , GenericProvider.STATIC_AVG_POINT_WRITE_ROWS_PER_MINUTE
               , "/soap11:Envelope/soap11:Body/dws:ds_rl_bedrijfsgegevens_result/dws:fields/dws:item"
               , null
               , relationsRL
               , "dws"
               , null
               , null
               , new NameSuffixStack("rl_bedrijfsgegevens_"));

        // A nested registration reading "/dws:rl_bedrijfsgegevens_communicatie/dws:item". It uses
        // relationsRL as is, with no extra flag, unlike the personal data communication entry,
        // which adds "communicatie".
        AddEntity(
                 data
               , dto
               , sqlExecutionStep
               , metadata
               , catalog
               , sqlSchema
               , TableRelationCommunications
               , "tablefunction"
               , "{res:fenladex_efx_rl_bedrijfsgegeven_communicatie}"
               , "dataservice/"
               , "ds_rl_bedrijfsgegevens"
               , null
               , null
               , false
               , null
               , GenericProvider.STATIC_AVG_LATENCY_MS
               , GenericProvider.STATIC_AVG_FULL_SCAN_ROWS_PER_MINUTE
               , GenericProvider.STATIC_AVG_POINT_QUERY_ROWS_PER_MINUTE
               , GenericProvider.STATIC_AVG_POINT_WRITE_ROWS_PER_MINUTE
               , "/soap11:Envelope/soap11:Body/dws:ds_rl_bedrijfsgegevens_result/dws:fields/dws:item"
               , "/dws:rl_bedrijfsgegevens_communicatie/dws:item"
               , relationsRL
               , "dws"
               , null
               , null
               , new NameSuffixStack("rl_bedrijfsgegevens_", null, "rl_bedrijfsgegevens_communicatie_item", "bedrijf"));

        // A nested registration for the business unit list under each relation item. Its third
        // stack argument is "rl_bedrijfsgegevens_businessunits_item".
        AddEntity(
                 data
               , dto
               , sqlExecutionStep
               , metadata
               , catalog
               , sqlSchema
               , TableRelationBusinessUnits
               , "tablefunction"
               , "{res:fenladex_efx_rl_bedrijfsgegeven_business_units}"
               , "dataservice/"
               , "ds_rl_bedrijfsgegevens"
               , null
               , null
               , false
               , null
               , GenericProvider.STATIC_AVG_LATENCY_MS
               , GenericProvider.STATIC_AVG_FULL_SCAN_ROWS_PER_MINUTE
               , GenericProvider.STATIC_AVG_POINT_QUERY_ROWS_PER_MINUTE
               , GenericProvider.STATIC_AVG_POINT_WRITE_ROWS_PER_MINUTE
               , "/soap11:Envelope/soap11:Body/dws:ds_rl_bedrijfsgegevens_result/dws:fields/dws:item"
               , "/dws:rl_bedrijfsgegevens_businessunits/dws:item"
               , relationsRL
               , "dws"
               , null
               , null
               , new NameSuffixStack("rl_bedrijfsgegevens_", null, "rl_bedrijfsgegevens_businessunits_item", "bedrijf"));

        // A nested registration for the specialisation list
        // "/dws:rl_bedrijfsgegevens_specialismen/dws:item". It uses the same shared base list as
        // its siblings.
        AddEntity(
                 data
               , dto
               , sqlExecutionStep
               , metadata
               , catalog
               , sqlSchema
               , TableRelationSpecializations
               , "tablefunction"
               , "{res:fenladex_efx_rl_bedrijfsgegeven_specialismen}"
               , "dataservice/"
               , "ds_rl_bedrijfsgegevens"
               , null
               , null
               , false
               , null
               , GenericProvider.STATIC_AVG_LATENCY_MS
               , GenericProvider.STATIC_AVG_FULL_SCAN_ROWS_PER_MINUTE
               , GenericProvider.STATIC_AVG_POINT_QUERY_ROWS_PER_MINUTE
               , GenericProvider.STATIC_AVG_POINT_WRITE_ROWS_PER_MINUTE
               , "/soap11:Envelope/soap11:Body/dws:ds_rl_bedrijfsgegevens_result/dws:fields/dws:item"
               , "/dws:rl_bedrijfsgegevens_specialismen/dws:item"
               , relationsRL
               , "dws"
               , null
               , null
               , new NameSuffixStack("rl_bedrijfsgegevens_", null, "rl_bedrijfsgegevens_specialismen_item", "bedrijf"));

        // If the eight Add calls in relationsRL each contributed one entry, relationsRL.Count is
        // 8, so this list is sized for 8 + 1 = 9: the copied inputs plus "memorubrieken". It is
        // the only relation child with its own list.
        var relationMemos = new TableFunctionParameterList(relationsRL.Count + 1);

        // Copying first keeps the shared inputs in their base order, so "memorubrieken" is the
        // ninth input.
        relationMemos.AddRange(data, dto, relationsRL);
        relationMemos.Add(data, dto, "memorubrieken", "boolean", false, true, DescriptionMemoFields);

        // A nested registration reading "/dws:rl_bedrijfsgegevens_memorubrieken/dws:item", with
        // the extended list built above.
        AddEntity(
                 data
               , dto
               , sqlExecutionStep
               , metadata
               , catalog
               , sqlSchema
               , TableRelationMemoFields
               , "tablefunction"
               , "{res:fenladex_efx_rl_bedrijfsgegeven_memos}"
               , "dataservice/"
               , "ds_rl_bedrijfsgegevens"
               , null
               , null
               , false
               , null
               , GenericProvider.STATIC_AVG_LATENCY_MS
               , GenericProvider.STATIC_AVG_FULL_SCAN_ROWS_PER_MINUTE
               , GenericProvider.STATIC_AVG_POINT_QUERY_ROWS_PER_MINUTE
               , GenericProvider.STATIC_AVG_POINT_WRITE_ROWS_PER_MINUTE
               , "/soap11:Envelope/soap11:Body/dws:ds_rl_bedrijfsgegevens_result/dws:fields/dws:item"
               , "/dws:rl_bedrijfsgegevens_memorubrieken/dws:item"
               , relationMemos
               , "dws"
               , null
               , null
               , new NameSuffixStack("rl_bedrijfsgegevens_", null, "rl_bedrijfsgegevens_memorubrieken_item", "bedrijf"));

        // A nested registration for "/dws:rl_bedrijfsgegevens_cao/dws:item". The resource key
        // spells the entity "coas", while the element and the stack use "cao".
        AddEntity(
                 data
               , dto
               , sqlExecutionStep
               , metadata
               , catalog
               , sqlSchema
               , TableRelationCollectiveLaborAgreements
               , "tablefunction"
               , "{res:fenladex_efx_rl_bedrijfsgegeven_coas}"
               , "dataservice/"
               , "ds_rl_bedrijfsgegevens"
               , null
               , null
               , false
               , null
               , GenericProvider.STATIC_AVG_LATENCY_MS
               , GenericProvider.STATIC_AVG_FULL_SCAN_ROWS_PER_MINUTE
               , GenericProvider.STATIC_AVG_POINT_QUERY_ROWS_PER_MINUTE
               , GenericProvider.STATIC_AVG_POINT_WRITE_ROWS_PER_MINUTE
               , "/soap11:Envelope/soap11:Body/dws:ds_rl_bedrijfsgegevens_result/dws:fields/dws:item"
               , "/dws:rl_bedrijfsgegevens_cao/dws:item"
               , relationsRL
               , "dws"
               , null
               , null
               , new NameSuffixStack("rl_bedrijfsgegevens_", null, "rl_bedrijfsgegevens_cao_item", "bedrijf"));

        // A nested registration for the approval options list. Its XPath element is
        // "rl_bedrijfsgegevens_accorderen_decl", and the third stack argument adds "_item" to that
        // same name.
        AddEntity(
                 data
               , dto
               , sqlExecutionStep
               , metadata
               , catalog
               , sqlSchema
               , TableRelationApprovalOptions
               , "tablefunction"
               , "{res:fenladex_efx_rl_bedrijfsgegeven_accorderingsopties}"
               , "dataservice/"
               , "ds_rl_bedrijfsgegevens"
               , null
               , null
               , false
               , null
               , GenericProvider.STATIC_AVG_LATENCY_MS
               , GenericProvider.STATIC_AVG_FULL_SCAN_ROWS_PER_MINUTE
               , GenericProvider.STATIC_AVG_POINT_QUERY_ROWS_PER_MINUTE
               , GenericProvider.STATIC_AVG_POINT_WRITE_ROWS_PER_MINUTE
               , "/soap11:Envelope/soap11:Body/dws:ds_rl_bedrijfsgegevens_result/dws:fields/dws:item"
               , "/dws:rl_bedrijfsgegevens_accorderen_decl/dws:item"
               , relationsRL
               , "dws"
               , null
               , null
               , new NameSuffixStack("rl_bedrijfsgegevens_", null, "rl_bedrijfsgegevens_accorderen_decl_item", "bedrijf"));

        // This is the last nested relation registration, reading
        // "/dws:rl_bedrijfsgegevens_samenwerking/dws:item" with the shared relationsRL list.
        AddEntity(
                 data
               , dto
               , sqlExecutionStep
               , metadata
               , catalog
               , sqlSchema
               , TableRelationCooperations
               , "tablefunction"
               , "{res:fenladex_efx_rl_bedrijfsgegeven_samenwerkingen}"
               , "dataservice/"
               , "ds_rl_bedrijfsgegevens"
               , null
               , null
               , false
               , null
               , GenericProvider.STATIC_AVG_LATENCY_MS
               , GenericProvider.STATIC_AVG_FULL_SCAN_ROWS_PER_MINUTE
               , GenericProvider.STATIC_AVG_POINT_QUERY_ROWS_PER_MINUTE
               , GenericProvider.STATIC_AVG_POINT_WRITE_ROWS_PER_MINUTE
               , "/soap11:Envelope/soap11:Body/dws:ds_rl_bedrijfsgegevens_result/dws:fields/dws:item"
               , "/dws:rl_bedrijfsgegevens_samenwerking/dws:item"
               , relationsRL
               , "dws"
               , null
               , null
               , new NameSuffixStack("rl_bedrijfsgegevens_", null, "rl_bedrijfsgegevens_samenwerking_item", "bedrijf"));

        // This list holds five inputs for contact persons. The customer is named
        // "relatieregistratienummer" here rather than "registratienummer", although the
        // description text is the same.
        var contactPersons = new TableFunctionParameterList(5);

        contactPersons.Add(data, dto, "relatieregistratienummer", TextDataType, false, null, "Identification number (idnr) of the customer.");
        contactPersons.Add(data, dto, "contactpersoonsnummer", TextDataType, false, null, DescriptionContactPersonNumber);
        contactPersons.Add(data, dto, "datumtijdgewijzigd", "datetime", false, null, DescriptionDateTimeChanged);
        contactPersons.Add(data, dto, "vanaf", TextDataType, false, null, DescriptionFrom);
        contactPersons.Add(data, dto, "totenmet", TextDataType, false, null, DescriptionTo);

        // Registered as TableContactPersons with operation "ds_rl_contactpersonen" and stack
        // string "rl_contactpersonen_".
        AddEntity(
                 data
               , dto
               , sqlExecutionStep
               , metadata
               , catalog
               , sqlSchema
               , TableContactPersons
               , "tablefunction"
               , "{res:fenladex_efx_rl_contactpersonen}"
               , "dataservice/"
               , "ds_rl_contactpersonen"
               , null
               , null
               , false
               , null
               , GenericProvider.STATIC_AVG_LATENCY_MS
               , GenericProvider.STATIC_AVG_FULL_SCAN_ROWS_PER_MINUTE
               , GenericProvider.STATIC_AVG_POINT_QUERY_ROWS_PER_MINUTE
               , GenericProvider.STATIC_AVG_POINT_WRITE_ROWS_PER_MINUTE
               , "/soap11:Envelope/soap11:Body/dws:ds_rl_contactpersonen_result/dws:fields/dws:item"
               , null
               , contactPersons
               , "dws"
               , null
               , null
               , new NameSuffixStack("rl_contactpersonen_"));

        // This list holds six inputs for invoice data: invoice id number, invoice number, customer
        // number, change timestamp and the from/to pair.
        var invoices = new TableFunctionParameterList(6);

        invoices.Add(data, dto, "factuuridnummer", TextDataType, false, null, DescriptionInvoiceIdNumber);
        invoices.Add(data, dto, "factuurnummer", TextDataType, false, null, DescriptionInvoiceNumber);
        invoices.Add(data, dto, "registratienummer", TextDataType, false, null, "Identification number (idnr) of the customer.");
        invoices.Add(data, dto, "datumtijdgewijzigd", "datetime", false, null, DescriptionDateTimeChanged);
        invoices.Add(data, dto, "vanaf", TextDataType, false, null, DescriptionFrom);
        invoices.Add(data, dto, "totenmet", TextDataType, false, null, DescriptionTo);

        // The SchemaRelations registration of the literal "Factuurgegevens", calling
        // "ds_rl_factuurgegevens". Its stack string keeps the "ds_" part, as the "Flexwerker" one
        // does.
        AddEntity(
                 data
               , dto
               , sqlExecutionStep
               , metadata
               , catalog
               , sqlSchema
               , "Factuurgegevens"
               , "tablefunction"
               , "{res:fenladex_efx_rl_factuurgegevens}"
               , "dataservice/"
               , "ds_rl_factuurgegevens"
               , null
               , null
               , false
               , null
               , GenericProvider.STATIC_AVG_LATENCY_MS
               , GenericProvider.STATIC_AVG_FULL_SCAN_ROWS_PER_MINUTE
               , GenericProvider.STATIC_AVG_POINT_QUERY_ROWS_PER_MINUTE
               , GenericProvider.STATIC_AVG_POINT_WRITE_ROWS_PER_MINUTE
               , "/soap11:Envelope/soap11:Body/dws:ds_rl_factuurgegevens_result/dws:fields/dws:item"
               , null
               , invoices
               , "dws"
               , null
               , null
               , new NameSuffixStack("ds_rl_factuurgegevens_"));

        // This list holds a single invoice id number with true in the flag position. The invoice
        // data list above passes false for the same input.
        var invcePdf = new TableFunctionParameterList(1);

        invcePdf.Add(data, dto, "factuuridnummer", TextDataType, true, null, DescriptionInvoiceIdNumber);

        // Registered as TableInvoicePdf with operation "ds_rl_factuur". It has a fields-level path
        // and a null stack, matching the other single-input statement and document registrations.
        AddEntity(
                 data
               , dto
               , sqlExecutionStep
               , metadata
               , catalog
               , sqlSchema
               , TableInvoicePdf
               , "tablefunction"
               , "{res:fenladex_efx_rl_factuur_pdf}"
               , "dataservice/"
               , "ds_rl_factuur"
               , null
               , null
               , false
               , null
               , GenericProvider.STATIC_AVG_LATENCY_MS
               , GenericProvider.STATIC_AVG_FULL_SCAN_ROWS_PER_MINUTE
               , GenericProvider.STATIC_AVG_POINT_QUERY_ROWS_PER_MINUTE
               , GenericProvider.STATIC_AVG_POINT_WRITE_ROWS_PER_MINUTE
               , "/soap11:Envelope/soap11:Body/dws:ds_rl_factuur_result/dws:fields"
               , null
               , invcePdf
               , "dws"
               , null
               , null
               , null);

        // This list holds five inputs for manual invoice lines. "gefactureerd" is a boolean with
        // null after the flag.
        var infInvce = new TableFunctionParameterList(5);

        infInvce.Add(data, dto, "registratienummer", TextDataType, false, null, "Identification number (idnr) of the customer.");
        infInvce.Add(data, dto, "datumtijdgewijzigd", "datetime", false, null, DescriptionDateTimeChanged);
        infInvce.Add(data, dto, "gefactureerd", "boolean", false, null, DescriptionInvoiced);
        infInvce.Add(data, dto, "vanaf", TextDataType, false, null, DescriptionFrom);
        infInvce.Add(data, dto, "totenmet", TextDataType, false, null, DescriptionTo);

        // Registered as TableManualInvoiceLines. The stack string "handfactuur_regel_" carries no
        // "rl_" or "ds_" part.
        AddEntity(
                 data
               , dto
               , sqlExecutionStep
               , metadata
               , catalog
               , sqlSchema
               , TableManualInvoiceLines
               , "tablefunction"
               , "{res:fenladex_efx_rl_handfactuur_regels}"
               , "dataservice/"
               , "ds_rl_handfactuur_regels"
               , null
               , null
               , false
               , null
               , GenericProvider.STATIC_AVG_LATENCY_MS
               , GenericProvider.STATIC_AVG_FULL_SCAN_ROWS_PER_MINUTE
               , GenericProvider.STATIC_AVG_POINT_QUERY_ROWS_PER_MINUTE
               , GenericProvider.STATIC_AVG_POINT_WRITE_ROWS_PER_MINUTE
               , "/soap11:Envelope/soap11:Body/dws:ds_rl_handfactuur_regels_result/dws:fields/dws:item"
               , null
               , infInvce
               , "dws"
               , null
               , null
               , new NameSuffixStack("handfactuur_regel_"));

        // This list holds four inputs for relation cost centres: customer number, cost centre
        // number, "kostenplaatsstatus" as int32 and the change timestamp.
        var costPlaceRel = new TableFunctionParameterList(4);

        costPlaceRel.Add(data, dto, "registratienummer", TextDataType, false, null, "Identification number (idnr) of the customer.");
        costPlaceRel.Add(data, dto, "kostenplaatsnummer", TextDataType, false, null, "Identification number (idnr) of the cost center.");
        costPlaceRel.Add(data, dto, "kostenplaatsstatus", "int32", false, null, DescriptionCostCenterStatus);
        costPlaceRel.Add(data, dto, "datumtijdgewijzigd", "datetime", false, null, DescriptionDateTimeChanged);

        // Registered as TableRelationCostCenters with operation "ds_rl_kostenplaatsen" and stack
        // string "rl_kostenplaatsen_".
        AddEntity(
                 data
               , dto
               , sqlExecutionStep
               , metadata
               , catalog
               , sqlSchema
               , TableRelationCostCenters
               , "tablefunction"
               , "{res:fenladex_efx_rl_kostenplaatsen}"
               , "dataservice/"
               , "ds_rl_kostenplaatsen"
               , null
               , null
               , false
               , null
               , GenericProvider.STATIC_AVG_LATENCY_MS
               , GenericProvider.STATIC_AVG_FULL_SCAN_ROWS_PER_MINUTE
               , GenericProvider.STATIC_AVG_POINT_QUERY_ROWS_PER_MINUTE
               , GenericProvider.STATIC_AVG_POINT_WRITE_ROWS_PER_MINUTE
               , "/soap11:Envelope/soap11:Body/dws:ds_rl_kostenplaatsen_result/dws:fields/dws:item"
               , null
               , costPlaceRel
               , "dws"
               , null
               , null
               , new NameSuffixStack("rl_kostenplaatsen_"));

        // This list holds five inputs. The customer is "rlregistratienummer", and "nummer" is
        // described as a work address number.
        var placeRel = new TableFunctionParameterList(5);

        placeRel.Add(data, dto, "rlregistratienummer", TextDataType, false, null, "Identification number (idnr) of the customer.");
        placeRel.Add(data, dto, "nummer", TextDataType, false, null, DescriptionWorkAddressNumber);
        placeRel.Add(data, dto, "datumtijdgewijzigd", "datetime", false, null, DescriptionDateTimeChanged);
        placeRel.Add(data, dto, "vanaf", TextDataType, false, null, DescriptionFrom);
        placeRel.Add(data, dto, "totenmet", TextDataType, false, null, DescriptionTo);

        // Registered as TableReportingWorkAddresses with operation "ds_rl_meld_werkadressen". Its
        // stack string "meldadres_" does not follow the operation's spelling.
        AddEntity(
                 data
               , dto
               , sqlExecutionStep
               , metadata
               , catalog
               , sqlSchema
               , TableReportingWorkAddresses
               , "tablefunction"
               , "{res:fenladex_efx_rl_meld_werkadressen}"
               , "dataservice/"
               , "ds_rl_meld_werkadressen"
               , null
               , null
               , false
               , null
               , GenericProvider.STATIC_AVG_LATENCY_MS
               , GenericProvider.STATIC_AVG_FULL_SCAN_ROWS_PER_MINUTE
               , GenericProvider.STATIC_AVG_POINT_QUERY_ROWS_PER_MINUTE
               , GenericProvider.STATIC_AVG_POINT_WRITE_ROWS_PER_MINUTE
               , "/soap11:Envelope/soap11:Body/dws:ds_rl_meld_werkadressen_result/dws:fields/dws:item"
               , null
               , placeRel
               , "dws"
               , null
               , null
               , new NameSuffixStack("meldadres_"));

        // This is the base list of seven inputs for requests. It is shared unchanged by the parent
        // and five nested registrations, and copied once with AddRange for the memo variant.
        var requests = new TableFunctionParameterList(8);

        requests.Add(data, dto, "aanvraagnummer", TextDataType, false, null, DescriptionRequestNumber);
        requests.Add(data, dto, "registratienummer", TextDataType, false, null, "Identification number (idnr) of the customer.");
        requests.Add(data, dto, "datumtijdgewijzigd", "datetime", false, null, DescriptionDateTimeChanged);
        requests.Add(data, dto, "memonummer", TextDataType, false, null, DescriptionMemoNumber);
        requests.Add(data, dto, "vanaf", TextDataType, false, null, DescriptionFrom);
        requests.Add(data, dto, "totenmet", TextDataType, false, null, DescriptionTo);
        requests.Add(data, dto, "type", "int32", false, null, DescriptionRequestType);

        // This is the parent registration for "ds_rl_aanvragen", with stack string
        // "rl_aanvragen_". The six nested request registrations below reuse this operation and
        // outer path, and end their stacks with "aanvraag".
        AddEntity(
                 data
               , dto
               , sqlExecutionStep
               , metadata
               , catalog
               , sqlSchema
               , TableRequests
               , "tablefunction"
               , "{res:fenladex_efx_rl_aanvragen}"
               , "dataservice/"
               , "ds_rl_aanvragen"
               , null
               , null
               , false
               , null
               , GenericProvider.STATIC_AVG_LATENCY_MS
               , GenericProvider.STATIC_AVG_FULL_SCAN_ROWS_PER_MINUTE
               , GenericProvider.STATIC_AVG_POINT_QUERY_ROWS_PER_MINUTE
               , GenericProvider.STATIC_AVG_POINT_WRITE_ROWS_PER_MINUTE
               , "/soap11:Envelope/soap11:Body/dws:ds_rl_aanvragen_result/dws:fields/dws:item"
               , null
               , requests
               , "dws"
               , null
               , null
               , new NameSuffixStack("rl_aanvragen_"));

        // A nested registration for the business unit list
        // "/dws:rl_aanvragen_businessunits/dws:item". It uses the shared requests list.
        AddEntity(
                 data
               , dto
               , sqlExecutionStep
               , metadata
               , catalog
               , sqlSchema
               , TableRequestBusinessUnits
               , "tablefunction"
               , "{res:fenladex_efx_rl_aanvraag_business_units}"
               , "dataservice/"
               , "ds_rl_aanvragen"
               , null
               , null
               , false
               , null
               , GenericProvider.STATIC_AVG_LATENCY_MS
               , GenericProvider.STATIC_AVG_FULL_SCAN_ROWS_PER_MINUTE
               , GenericProvider.STATIC_AVG_POINT_QUERY_ROWS_PER_MINUTE
               , GenericProvider.STATIC_AVG_POINT_WRITE_ROWS_PER_MINUTE
               , "/soap11:Envelope/soap11:Body/dws:ds_rl_aanvragen_result/dws:fields/dws:item"
               , "/dws:rl_aanvragen_businessunits/dws:item"
               , requests
               , "dws"
               , null
               , null
               , new NameSuffixStack("rl_aanvragen_", null, "rl_aanvragen_businessunits_item", "aanvraag"));

        // If the seven Add calls in the request list each contributed one entry, requests.Count is
        // 7, so this list is sized for 7 + 1 = 8 to hold the copied inputs and the memo flag.
        var requtMemos = new TableFunctionParameterList(requests.Count + 1);

        requtMemos.AddRange(data, dto, requests);
        requtMemos.Add(data, dto, "memorubrieken", "boolean", false, true, DescriptionMemoFields);

        // A nested registration reading "/dws:rl_aanvragen_memorubrieken/dws:item" with the
        // extended list.
        AddEntity(
                 data
               , dto
               , sqlExecutionStep
               , metadata
               , catalog
               , sqlSchema
               , TableRequestMemoFields
               , "tablefunction"
               , "{res:fenladex_efx_rl_aanvraag_memo_rubrieken}"
               , "dataservice/"
               , "ds_rl_aanvragen"
               , null
               , null
               , false
               , null
               , GenericProvider.STATIC_AVG_LATENCY_MS
               , GenericProvider.STATIC_AVG_FULL_SCAN_ROWS_PER_MINUTE
               , GenericProvider.STATIC_AVG_POINT_QUERY_ROWS_PER_MINUTE
               , GenericProvider.STATIC_AVG_POINT_WRITE_ROWS_PER_MINUTE
               , "/soap11:Envelope/soap11:Body/dws:ds_rl_aanvragen_result/dws:fields/dws:item"
               , "/dws:rl_aanvragen_memorubrieken/dws:item"
               , requtMemos
               , "dws"
               , null
               , null
               , new NameSuffixStack("rl_aanvragen_", null, "rl_aanvragen_memorubrieken_item", "aanvraag"));

        // A nested registration for education requirements. The XPath element
        // "rl_aanvragen_func_eis_opleiding" and the third stack argument differ only by the
        // "_item" ending.
        AddEntity(
                 data
               , dto
               , sqlExecutionStep
               , metadata
               , catalog
               , sqlSchema
               , TableRequestEducationRequirements
               , "tablefunction"
               , "{res:fenladex_efx_rl_aanvraag_opleiding_eisen}"
               , "dataservice/"
               , "ds_rl_aanvragen"
               , null
               , null
               , false
               , null
               , GenericProvider.STATIC_AVG_LATENCY_MS
               , GenericProvider.STATIC_AVG_FULL_SCAN_ROWS_PER_MINUTE
               , GenericProvider.STATIC_AVG_POINT_QUERY_ROWS_PER_MINUTE
               , GenericProvider.STATIC_AVG_POINT_WRITE_ROWS_PER_MINUTE
               , "/soap11:Envelope/soap11:Body/dws:ds_rl_aanvragen_result/dws:fields/dws:item"
               , "/dws:rl_aanvragen_func_eis_opleiding/dws:item"
               , requests
               , "dws"
               , null
               , null
               , new NameSuffixStack("rl_aanvragen_", null, "rl_aanvragen_func_eis_opleiding_item", "aanvraag"));

        // A nested registration for function requirements, reading
        // "/dws:rl_aanvragen_func_eis_functie/dws:item".
        AddEntity(
                 data
               , dto
               , sqlExecutionStep
               , metadata
               , catalog
               , sqlSchema
               , TableRequestFunctionRequirements
               , "tablefunction"
               , "{res:fenladex_efx_rl_aanvraag_functie_eisen}"
               , "dataservice/"
               , "ds_rl_aanvragen"
               , null
               , null
               , false
               , null
               , GenericProvider.STATIC_AVG_LATENCY_MS
               , GenericProvider.STATIC_AVG_FULL_SCAN_ROWS_PER_MINUTE
               , GenericProvider.STATIC_AVG_POINT_QUERY_ROWS_PER_MINUTE
               , GenericProvider.STATIC_AVG_POINT_WRITE_ROWS_PER_MINUTE
               , "/soap11:Envelope/soap11:Body/dws:ds_rl_aanvragen_result/dws:fields/dws:item"
               , "/dws:rl_aanvragen_func_eis_functie/dws:item"
               , requests
               , "dws"
               , null
               , null
               , new NameSuffixStack("rl_aanvragen_", null, "rl_aanvragen_func_eis_functie_item", "aanvraag"));

        // A nested registration for skill requirements, reading
        // "/dws:rl_aanvragen_func_eis_vaardigheden/dws:item".
        AddEntity(
                 data
               , dto
               , sqlExecutionStep
               , metadata
               , catalog
               , sqlSchema
               , TableRequestSkillRequirements
               , "tablefunction"
               , "{res:fenladex_efx_rl_aanvraag_vaardigheid_functie_eisen}"
               , "dataservice/"
               , "ds_rl_aanvragen"
               , null
               , null
               , false
               , null
               , GenericProvider.STATIC_AVG_LATENCY_MS
               , GenericProvider.STATIC_AVG_FULL_SCAN_ROWS_PER_MINUTE
               , GenericProvider.STATIC_AVG_POINT_QUERY_ROWS_PER_MINUTE
               , GenericProvider.STATIC_AVG_POINT_WRITE_ROWS_PER_MINUTE
               , "/soap11:Envelope/soap11:Body/dws:ds_rl_aanvragen_result/dws:fields/dws:item"
               , "/dws:rl_aanvragen_func_eis_vaardigheden/dws:item"
               , requests
               , "dws"
               , null
               , null
               , new NameSuffixStack("rl_aanvragen_", null, "rl_aanvragen_func_eis_vaardigheden_item", "aanvraag"));

        // This is the last nested request registration, reading the planning list
        // "/dws:rl_aanvragen_planning/dws:item".
        AddEntity(
                 data
               , dto
               , sqlExecutionStep
               , metadata
               , catalog
               , sqlSchema
               , TableRequestPlannings
               , "tablefunction"
               , "{res:fenladex_efx_rl_aanvraag_planningen}"
               , "dataservice/"
               , "ds_rl_aanvragen"
               , null
               , null
               , false
               , null
               , GenericProvider.STATIC_AVG_LATENCY_MS
               , GenericProvider.STATIC_AVG_FULL_SCAN_ROWS_PER_MINUTE
               , GenericProvider.STATIC_AVG_POINT_QUERY_ROWS_PER_MINUTE
               , GenericProvider.STATIC_AVG_POINT_WRITE_ROWS_PER_MINUTE
               , "/soap11:Envelope/soap11:Body/dws:ds_rl_aanvragen_result/dws:fields/dws:item"
               , "/dws:rl_aanvragen_planning/dws:item"
               , requests
               , "dws"
               , null
               , null
               , new NameSuffixStack("rl_aanvragen_", null, "rl_aanvragen_planning_item", "aanvraag"));

        // This is the base list of ten inputs for placements. It contains the only numeric
        // non-null value in the method ("typemedewerker" with 0) and an "alle" boolean defaulting
        // to true. It is shared with the business unit child and copied for the memo child.
        var plans = new TableFunctionParameterList(11);

        plans.Add(data, dto, "registratienummer", TextDataType, false, null, "Identification number (idnr) of the customer.");
        plans.Add(data, dto, "datumtijdgewijzigd", "datetime", false, null, DescriptionDateTimeChanged);
        plans.Add(data, dto, "alle", "boolean", false, true, DescriptionAll);
        // 0 is passed after the false flag: a number in a position where other inputs pass null,
        // true or false.
        plans.Add(data, dto, "typemedewerker", "int32", false, 0, DescriptionPlacementEmployeeType);
        plans.Add(data, dto, "memonummer", TextDataType, false, null, DescriptionMemoNumber);
        plans.Add(data, dto, "plaatsingnummer", TextDataType, false, null, DescriptionPlacementNumber);
        plans.Add(data, dto, "fwregistratienummer", TextDataType, false, null, "Identification number (idnr) of the flex worker.");
        plans.Add(data, dto, "vanaf", TextDataType, false, null, DescriptionFrom);
        plans.Add(data, dto, "totenmet", TextDataType, false, null, DescriptionTo);
        plans.Add(data, dto, "jaar", "int32", false, null, DescriptionYear);

        // This is the parent registration for "ds_rl_plaatsingen", with stack string
        // "rl_plaatsingen_". Its nested registrations end their stacks with "plaatsing".
        AddEntity(
                 data
               , dto
               , sqlExecutionStep
               , metadata
               , catalog
               , sqlSchema
               , TablePlacements
               , "tablefunction"
               , "{res:fenladex_efx_rl_plaatsingen}"
               , "dataservice/"
               , "ds_rl_plaatsingen"
               , null
               , null
               , false
               , null
               , GenericProvider.STATIC_AVG_LATENCY_MS
               , GenericProvider.STATIC_AVG_FULL_SCAN_ROWS_PER_MINUTE
               , GenericProvider.STATIC_AVG_POINT_QUERY_ROWS_PER_MINUTE
               , GenericProvider.STATIC_AVG_POINT_WRITE_ROWS_PER_MINUTE
               , "/soap11:Envelope/soap11:Body/dws:ds_rl_plaatsingen_result/dws:fields/dws:item"
               , null
               , plans
               , "dws"
               , null
               , null
               , new NameSuffixStack("rl_plaatsingen_"));

        // If the ten Add calls in the placement list each contributed one entry, plans.Count is
        // 10, so this list is sized for 10 + 1 = 11: the copied placement inputs plus
        // "memorubrieken".
        var plansWithMemos = new TableFunctionParameterList(plans.Count + 1);

        plansWithMemos.AddRange(data, dto, plans);
        plansWithMemos.Add(data, dto, "memorubrieken", "boolean", false, true, DescriptionMemoFields);

        // A nested registration reading "/dws:rl_plaatsingen_memorubrieken/dws:item" with the
        // extended list.
        AddEntity(
                 data
               , dto
               , sqlExecutionStep
               , metadata
               , catalog
               , sqlSchema
               , TablePlacementMemoFields
               , "tablefunction"
               , "{res:fenladex_efx_rl_plaatsing_memo_rubrieken}"
               , "dataservice/"
               , "ds_rl_plaatsingen"
               , null
               , null
               , false
               , null
               , GenericProvider.STATIC_AVG_LATENCY_MS
               , GenericProvider.STATIC_AVG_FULL_SCAN_ROWS_PER_MINUTE
               , GenericProvider.STATIC_AVG_POINT_QUERY_ROWS_PER_MINUTE
               , GenericProvider.STATIC_AVG_POINT_WRITE_ROWS_PER_MINUTE
               , "/soap11:Envelope/soap11:Body/dws:ds_rl_plaatsingen_result/dws:fields/dws:item"
               , "/dws:rl_plaatsingen_memorubrieken/dws:item"
               , plansWithMemos
               , "dws"
               , null
               , null
               , new NameSuffixStack("rl_plaatsingen_", null, "rl_plaatsingen_memorubrieken_item", "plaatsing"));

        // A nested registration for placement business units. It takes the plans list directly, so
        // it has no memo flag.
        AddEntity(
                 data
               , dto
               , sqlExecutionStep
               , metadata
               , catalog
               , sqlSchema
               , TablePlacementBusinessUnits
               , "tablefunction"
               , "{res:fenladex_efx_rl_plaatsing_business_units}"
               , "dataservice/"
               , "ds_rl_plaatsingen"
               , null
               , null
               , false
               , null
               , GenericProvider.STATIC_AVG_LATENCY_MS
               , GenericProvider.STATIC_AVG_FULL_SCAN_ROWS_PER_MINUTE
               , GenericProvider.STATIC_AVG_POINT_QUERY_ROWS_PER_MINUTE
               , GenericProvider.STATIC_AVG_POINT_WRITE_ROWS_PER_MINUTE
               , "/soap11:Envelope/soap11:Body/dws:ds_rl_plaatsingen_result/dws:fields/dws:item"
               , "/dws:rl_plaatsingen_businessunits/dws:item"
               , plans
               , "dws"
               , null
               , null
               , new NameSuffixStack("rl_plaatsingen_", null, "rl_plaatsingen_businessunits_item", "plaatsing"));

        // This list holds four inputs for placement wage components: placement number, change
        // timestamp and the from/to pair.
        var placeWage = new TableFunctionParameterList(4);

        placeWage.Add(data, dto, "plaatsingnummer", TextDataType, false, null, DescriptionPlacementNumber);
        placeWage.Add(data, dto, "datumtijdgewijzigd", "datetime", false, null, DescriptionDateTimeChanged);
        placeWage.Add(data, dto, "vanaf", TextDataType, false, null, DescriptionFrom);
        placeWage.Add(data, dto, "totenmet", TextDataType, false, null, DescriptionTo);

        // Registered as TablePlacementWageComponents with the singular operation
        // "ds_rl_plaatsing_looncomponent". The stack string repeats that name without "ds_".
        AddEntity(
                 data
               , dto
               , sqlExecutionStep
               , metadata
               , catalog
               , sqlSchema
               , TablePlacementWageComponents
               , "tablefunction"
               , "{res:fenladex_efx_rl_plaatsing_looncomponenten}"
               , "dataservice/"
               , "ds_rl_plaatsing_looncomponent"
               , null
               , null
               , false
               , null
               , GenericProvider.STATIC_AVG_LATENCY_MS
               , GenericProvider.STATIC_AVG_FULL_SCAN_ROWS_PER_MINUTE
               , GenericProvider.STATIC_AVG_POINT_QUERY_ROWS_PER_MINUTE
               , GenericProvider.STATIC_AVG_POINT_WRITE_ROWS_PER_MINUTE
               , "/soap11:Envelope/soap11:Body/dws:ds_rl_plaatsing_looncomponent_result/dws:fields/dws:item"
               , null
               , placeWage
               , "dws"
               , null
               , null
               , new NameSuffixStack("rl_plaatsing_looncomponent_"));

        // This list holds five inputs. "inactief_wm" is the last input and passes true after the
        // flag. The rate-schema list below has the same five inputs, but places "inactief_wm"
        // third.
        var availableWorkersRelation = new TableFunctionParameterList(5);

        availableWorkersRelation.Add(data, dto, "registratienummer", TextDataType, false, null, "Identification number (idnr) of the customer.");
        availableWorkersRelation.Add(data, dto, "datumtijdgewijzigd", "datetime", false, null, DescriptionDateTimeChanged);
        availableWorkersRelation.Add(data, dto, "vanaf", TextDataType, false, null, DescriptionFrom);
        availableWorkersRelation.Add(data, dto, "totenmet", TextDataType, false, null, DescriptionTo);
        availableWorkersRelation.Add(data, dto, "inactief_wm", "boolean", false, true, DescriptionInactiveOperatingCompany);

        // The SchemaRelations registration of "Loonschemas", calling "ds_rl_loonschemas". This is
        // the third entity with that literal name in the method, each under a different schema.
        AddEntity(
                 data
               , dto
               , sqlExecutionStep
               , metadata
               , catalog
               , sqlSchema
               , "Loonschemas"
               , "tablefunction"
               , "{res:fenladex_efx_rl_loonschemas}"
               , "dataservice/"
               , "ds_rl_loonschemas"
               , null
               , null
               , false
               , null
               , GenericProvider.STATIC_AVG_LATENCY_MS
               , GenericProvider.STATIC_AVG_FULL_SCAN_ROWS_PER_MINUTE
               , GenericProvider.STATIC_AVG_POINT_QUERY_ROWS_PER_MINUTE
               , GenericProvider.STATIC_AVG_POINT_WRITE_ROWS_PER_MINUTE
               , "/soap11:Envelope/soap11:Body/dws:ds_rl_loonschemas_result/dws:fields/dws:item"
               , null
               , availableWorkersRelation
               , "dws"
               , null
               , null
               , new NameSuffixStack("rl_loonschemas_"));

        // This list holds the same five inputs as the wage schema list above, in a different
        // order. It is filled separately, so the input order of the two registrations is not tied
        // together.
        var availableWorkersRelationTar = new TableFunctionParameterList(5);

        availableWorkersRelationTar.Add(data, dto, "registratienummer", TextDataType, false, null, "Identification number (idnr) of the customer.");
        availableWorkersRelationTar.Add(data, dto, "datumtijdgewijzigd", "datetime", false, null, DescriptionDateTimeChanged);
        availableWorkersRelationTar.Add(data, dto, "inactief_wm", "boolean", false, true, DescriptionInactiveOperatingCompany);
        availableWorkersRelationTar.Add(data, dto, "vanaf", TextDataType, false, null, DescriptionFrom);
        availableWorkersRelationTar.Add(data, dto, "totenmet", TextDataType, false, null, DescriptionTo);

        // The SchemaRelations registration of "Tariefschemas", calling "ds_rl_tariefschemas" with
        // stack string "rl_tariefschemas_".
        AddEntity(
                 data
               , dto
               , sqlExecutionStep
               , metadata
               , catalog
               , sqlSchema
               , "Tariefschemas"
               , "tablefunction"
               , "{res:fenladex_efx_rl_tariefschemas}"
               , "dataservice/"
               , "ds_rl_tariefschemas"
               , null
               , null
               , false
               , null
               , GenericProvider.STATIC_AVG_LATENCY_MS
               , GenericProvider.STATIC_AVG_FULL_SCAN_ROWS_PER_MINUTE
               , GenericProvider.STATIC_AVG_POINT_QUERY_ROWS_PER_MINUTE
               , GenericProvider.STATIC_AVG_POINT_WRITE_ROWS_PER_MINUTE
               , "/soap11:Envelope/soap11:Body/dws:ds_rl_tariefschemas_result/dws:fields/dws:item"
               , null
               , availableWorkersRelationTar
               , "dws"
               , null
               , null
               , new NameSuffixStack("rl_tariefschemas_"));

        // This list holds eight inputs for flex worker hours. "jaar" is int32 with true in the
        // flag position and is described by DescriptionCalendarYear. "looncomponent" is int32
        // here.
        var loonTimeWorkerRl = new TableFunctionParameterList(8);

        loonTimeWorkerRl.Add(data, dto, "jaar", "int32", true, null, DescriptionCalendarYear);
        loonTimeWorkerRl.Add(data, dto, "week", "int32", false, null, DescriptionWeek);
        loonTimeWorkerRl.Add(data, dto, "rlregistratienummer", TextDataType, false, null, "Identification number (idnr) of the customer.");
        loonTimeWorkerRl.Add(data, dto, "fwregistratienummer", TextDataType, false, null, "Identification number (idnr) of the flex worker.");
        loonTimeWorkerRl.Add(data, dto, "looncomponent", "int32", false, null, DescriptionWageComponent);
        loonTimeWorkerRl.Add(data, dto, "vanaf", TextDataType, false, null, DescriptionFrom);
        loonTimeWorkerRl.Add(data, dto, "totenmet", TextDataType, false, null, DescriptionTo);
        loonTimeWorkerRl.Add(data, dto, "loonslipnummer", TextDataType, false, null, DescriptionWageSlipNumber);

        // Registered as TableFlexWorkerHours with operation "ds_rl_fw_uren" and stack string
        // "rl_fw_uren_". It sits under SchemaRelations although both the operation and the entity
        // mention flex workers.
        AddEntity(
                 data
               , dto
               , sqlExecutionStep
               , metadata
               , catalog
               , sqlSchema
               , TableFlexWorkerHours
               , "tablefunction"
               , "{res:fenladex_efx_rl_fw_uren}"
               , "dataservice/"
               , "ds_rl_fw_uren"
               , null
               , null
               , false
               , null
               , GenericProvider.STATIC_AVG_LATENCY_MS
               , GenericProvider.STATIC_AVG_FULL_SCAN_ROWS_PER_MINUTE
               , GenericProvider.STATIC_AVG_POINT_QUERY_ROWS_PER_MINUTE
               , GenericProvider.STATIC_AVG_POINT_WRITE_ROWS_PER_MINUTE
               , "/soap11:Envelope/soap11:Body/dws:ds_rl_fw_uren_result/dws:fields/dws:item"
               , null
               , loonTimeWorkerRl
               , "dws"
               , null
               , null
               , new NameSuffixStack("rl_fw_uren_"));

        // This list holds five inputs for web service users. The customer input is named "relatie"
        // and there is a "gebruiker" text input.
        var webServiceUsers = new TableFunctionParameterList(5);

        webServiceUsers.Add(data, dto, "relatie", TextDataType, false, null, "Identification number (idnr) of the customer.");
        webServiceUsers.Add(data, dto, "gebruiker", TextDataType, false, null, DescriptionUser);
        webServiceUsers.Add(data, dto, "datumtijdgewijzigd", "datetime", false, null, DescriptionDateTimeChanged);
        webServiceUsers.Add(data, dto, "vanaf", TextDataType, false, null, DescriptionFrom);
        webServiceUsers.Add(data, dto, "totenmet", TextDataType, false, null, DescriptionTo);

        // Registered as TableWebServiceUsers with operation "ds_rl_user_read". Its stack string is
        // simply "user_". This is the last registration under SchemaRelations.
        AddEntity(
                 data
               , dto
               , sqlExecutionStep
               , metadata
               , catalog
               , sqlSchema
               , TableWebServiceUsers
               , "tablefunction"
               , "{res:fenladex_efx_rl_webservice_gebruikers}"
               , "dataservice/"
               , "ds_rl_user_read"
               , null
               , null
               , false
               , null
               , GenericProvider.STATIC_AVG_LATENCY_MS
               , GenericProvider.STATIC_AVG_FULL_SCAN_ROWS_PER_MINUTE
               , GenericProvider.STATIC_AVG_POINT_QUERY_ROWS_PER_MINUTE
               , GenericProvider.STATIC_AVG_POINT_WRITE_ROWS_PER_MINUTE
               , "/soap11:Envelope/soap11:Body/dws:ds_rl_user_read_result/dws:fields/dws:item"
               , null
               , webServiceUsers
               , "dws"
               , null
               , null
               , new NameSuffixStack("user_"));

        // From here until "BITool", entities are filed under "Combinatie". The literal
        // "Declaratieregels" registered below appears again under "BITool", so this reassignment
        // is what separates the two.
        sqlSchema = "Combinatie";

        // This list holds fifteen inputs, all named with the "rf_decl_" prefix. Start and end
        // dates are typed as the literal "string" rather than datetime, and
        // "rf_decl_inclusief_vervallen" passes null after the flag, whereas the later declaration
        // list that reuses the name passes true.
        var decls = new TableFunctionParameterList(16);

        decls.Add(data, dto, "rf_decl_fwregnr", TextDataType, false, null, "Identification number (idnr) of the flex worker.");
        decls.Add(data, dto, "rf_decl_rlregnr", TextDataType, false, null, "Identification number (idnr) of the customer.");
        decls.Add(data, dto, "rf_decl_plaatsingnummer", TextDataType, false, null, DescriptionPlacementNumber);
        decls.Add(data, dto, "rf_decl_status", "int32", false, null, DescriptionStatus);
        decls.Add(data, dto, "rf_decl_kostenplaats", "int32", false, null, DescriptionCostCenter);
        // A start date typed "string", while "ingangsdatum" elsewhere is typed datetime. The type
        // string is chosen input by input and is not derived from the name.
        decls.Add(data, dto, "rf_decl_startdatum", "string", false, null, "Start date.");
        decls.Add(data, dto, "rf_decl_einddatum", "string", false, null, DescriptionEndDate);
        decls.Add(data, dto, "rf_decl_jaar", "int32", false, null, DescriptionCalendarYear);
        decls.Add(data, dto, "rf_decl_periodesoort", "string", false, null, DescriptionPeriodKind);
        decls.Add(data, dto, "rf_decl_periodenr", "int32", false, null, "Period number.");
        decls.Add(data, dto, "rf_decl_datumtijdgewijzigd", "datetime", false, null, DescriptionDateTimeChanged);
        decls.Add(data, dto, "rf_decl_volgorde", "string", false, null, DescriptionOrder);
        decls.Add(data, dto, "rf_decl_vanaf", TextDataType, false, null, DescriptionFrom);
        decls.Add(data, dto, "rf_decl_totenmet", TextDataType, false, null, DescriptionTo);
        decls.Add(data, dto, "rf_decl_inclusief_vervallen", "boolean", false, null, DescriptionIncludingExpired);

        // Registered as TableDeclarations with operation "ds_rf_declaraties". The stack string
        // "rf_decl_" is also the prefix of every input name in the list above.
        AddEntity(
                 data
               , dto
               , sqlExecutionStep
               , metadata
               , catalog
               , sqlSchema
               , TableDeclarations
               , "tablefunction"
               , "{res:fenladex_efx_rf_declaraties}"
               , "dataservice/"
               , "ds_rf_declaraties"
               , null
               , null
               , false
               , null
               , GenericProvider.STATIC_AVG_LATENCY_MS
               , GenericProvider.STATIC_AVG_FULL_SCAN_ROWS_PER_MINUTE
               , GenericProvider.STATIC_AVG_POINT_QUERY_ROWS_PER_MINUTE
               , GenericProvider.STATIC_AVG_POINT_WRITE_ROWS_PER_MINUTE
               , "/soap11:Envelope/soap11:Body/dws:ds_rf_declaraties_result/dws:fields/dws:item"
               , null
               , decls
               , "dws"
               , null
               , null
               , new NameSuffixStack("rf_decl_"));

        // This list holds three inputs. "rf_decl_idnr" has true in the flag position; the flex
        // worker and customer numbers do not.
        var decl = new TableFunctionParameterList(3);

        decl.Add(data, dto, "rf_decl_idnr", TextDataType, true, null, "Identification number (idnr) of the declaration.");
        decl.Add(data, dto, "rf_decl_fwregnr", TextDataType, false, null, "Identification number (idnr) of the flex worker.");
        decl.Add(data, dto, "rf_decl_rlregnr", TextDataType, false, null, "Identification number (idnr) of the customer.");

        // Registered as TableDeclarationWageComponents with operation
        // "ds_rf_declaratie_looncomponent" and stack string "rf_decl_lc_", which extends the
        // "rf_decl_" used by its neighbours.
        AddEntity(
                 data
               , dto
               , sqlExecutionStep
               , metadata
               , catalog
               , sqlSchema
               , TableDeclarationWageComponents
               , "tablefunction"
               , "{res:fenladex_efx_rf_declaratie_looncomponent}"
               , "dataservice/"
               , "ds_rf_declaratie_looncomponent"
               , null
               , null
               , false
               , null
               , GenericProvider.STATIC_AVG_LATENCY_MS
               , GenericProvider.STATIC_AVG_FULL_SCAN_ROWS_PER_MINUTE
               , GenericProvider.STATIC_AVG_POINT_QUERY_ROWS_PER_MINUTE
               , GenericProvider.STATIC_AVG_POINT_WRITE_ROWS_PER_MINUTE
               , "/soap11:Envelope/soap11:Body/dws:ds_rf_declaratie_looncomponent_result/dws:fields/dws:item"
               , null
               , decl
               , "dws"
               , null
               , null
               , new NameSuffixStack("rf_decl_lc_"));

        // This list holds three inputs: flex worker number, customer number and placement number,
        // all with the "rf_decl_" prefix.
        var declLines = new TableFunctionParameterList(4);

        declLines.Add(data, dto, "rf_decl_fwregnr", TextDataType, false, null, "Identification number (idnr) of the flex worker.");
        declLines.Add(data, dto, "rf_decl_rlregnr", TextDataType, false, null, "Identification number (idnr) of the customer.");
        declLines.Add(data, dto, "rf_decl_plaatsingnummer", TextDataType, false, null, DescriptionPlacementNumber);

        // The entity name is the literal "Declaratieregels", also registered under "BITool" with
        // operation "ds_bi_declaratieregels". Here it calls "ds_rf_declaratie_regels" with stack
        // string "rf_decl_".
        AddEntity(
                 data
               , dto
               , sqlExecutionStep
               , metadata
               , catalog
               , sqlSchema
               , "Declaratieregels"
               , "tablefunction"
               , "{res:fenladex_efx_rf_declaratie_regels}"
               , "dataservice/"
               , "ds_rf_declaratie_regels"
               , null
               , null
               , false
               , null
               , GenericProvider.STATIC_AVG_LATENCY_MS
               , GenericProvider.STATIC_AVG_FULL_SCAN_ROWS_PER_MINUTE
               , GenericProvider.STATIC_AVG_POINT_QUERY_ROWS_PER_MINUTE
               , GenericProvider.STATIC_AVG_POINT_WRITE_ROWS_PER_MINUTE
               , "/soap11:Envelope/soap11:Body/dws:ds_rf_declaratie_regels_result/dws:fields/dws:item"
               , null
               , declLines
               , "dws"
               , null
               , null
               , new NameSuffixStack("rf_decl_"));

        // This list holds three inputs: "rf_decl_status" as int32, described by
        // DescriptionDeclarationStatus rather than DescriptionStatus, and the flex worker and
        // customer numbers. The cost centre list below adds the same three inputs.
        var declper = new TableFunctionParameterList(3);

        declper.Add(data, dto, "rf_decl_status", "int32", false, null, DescriptionDeclarationStatus);
        declper.Add(data, dto, "rf_decl_fwregnr", TextDataType, false, null, "Identification number (idnr) of the flex worker.");
        declper.Add(data, dto, "rf_decl_rlregnr", TextDataType, false, null, "Identification number (idnr) of the customer.");

        // Registered as TableDeclarationPeriods with operation "ds_rf_declaraties_perioden". It
        // shares the stack string "rf_decl_" with several declaration registrations.
        AddEntity(
                 data
               , dto
               , sqlExecutionStep
               , metadata
               , catalog
               , sqlSchema
               , TableDeclarationPeriods
               , "tablefunction"
               , "{res:fenladex_efx_rf_declaraties_perioden}"
               , "dataservice/"
               , "ds_rf_declaraties_perioden"
               , null
               , null
               , false
               , null
               , GenericProvider.STATIC_AVG_LATENCY_MS
               , GenericProvider.STATIC_AVG_FULL_SCAN_ROWS_PER_MINUTE
               , GenericProvider.STATIC_AVG_POINT_QUERY_ROWS_PER_MINUTE
               , GenericProvider.STATIC_AVG_POINT_WRITE_ROWS_PER_MINUTE
               , "/soap11:Envelope/soap11:Body/dws:ds_rf_declaraties_perioden_result/dws:fields/dws:item"
               , null
               , declper
               , "dws"
               , null
               , null
               , new NameSuffixStack("rf_decl_"));

        // This list holds the same three inputs as the period list just above, built by separate
        // Add calls.
        var declpCostCenter = new TableFunctionParameterList(3);

        declpCostCenter.Add(data, dto, "rf_decl_status", "int32", false, null, DescriptionDeclarationStatus);
        declpCostCenter.Add(data, dto, "rf_decl_fwregnr", TextDataType, false, null, "Identification number (idnr) of the flex worker.");
        declpCostCenter.Add(data, dto, "rf_decl_rlregnr", TextDataType, false, null, "Identification number (idnr) of the customer.");

        // Registered as TableDeclarationCostCenters. Its stack string "rl_kostenplaats_" begins
        // with "rl_", although the operation is "ds_rf_declaraties_kostenplaatsen".
        AddEntity(
                 data
               , dto
               , sqlExecutionStep
               , metadata
               , catalog
               , sqlSchema
               , TableDeclarationCostCenters
               , "tablefunction"
               , "{res:fenladex_efx_rf_declaraties_kostenplaatsen}"
               , "dataservice/"
               , "ds_rf_declaraties_kostenplaatsen"
               , null
               , null
               , false
               , null
               , GenericProvider.STATIC_AVG_LATENCY_MS
               , GenericProvider.STATIC_AVG_FULL_SCAN_ROWS_PER_MINUTE
               , GenericProvider.STATIC_AVG_POINT_QUERY_ROWS_PER_MINUTE
               , GenericProvider.STATIC_AVG_POINT_WRITE_ROWS_PER_MINUTE
               , "/soap11:Envelope/soap11:Body/dws:ds_rf_declaraties_kostenplaatsen_result/dws:fields/dws:item"
               , null
               , declpCostCenter
               , "dws"
               , null
               , null
               , new NameSuffixStack("rl_kostenplaats_"));

        // This list holds thirteen inputs, much like the fifteen-input declaration list but led by
        // "rf_decl_declnr" and without status, cost centre or order. Here
        // "rf_decl_inclusief_vervallen" passes true after the flag instead of null.
        var decll = new TableFunctionParameterList(14);

        decll.Add(data, dto, "rf_decl_declnr", TextDataType, false, null, "Identification number (idnr) of the declaration.");
        decll.Add(data, dto, "rf_decl_fwregnr", TextDataType, false, null, "Identification number (idnr) of the flex worker.");
        decll.Add(data, dto, "rf_decl_rlregnr", TextDataType, false, null, "Identification number (idnr) of the customer.");
        decll.Add(data, dto, "rf_decl_plaatsingnummer", TextDataType, false, null, DescriptionPlacementNumber);
        decll.Add(data, dto, "rf_decl_startdatum", "string", false, null, "Start date.");
        decll.Add(data, dto, "rf_decl_einddatum", "string", false, null, DescriptionEndDate);
        decll.Add(data, dto, "rf_decl_jaar", "int32", false, null, DescriptionCalendarYear);
        decll.Add(data, dto, "rf_decl_periodesoort", "string", false, null, DescriptionPeriodKind);
        decll.Add(data, dto, "rf_decl_periodenr", "int32", false, null, "Period number.");
        decll.Add(data, dto, "rf_decl_datumtijdgewijzigd", "datetime", false, null, DescriptionDateTimeChanged);
        decll.Add(data, dto, "rf_decl_vanaf", TextDataType, false, null, DescriptionFrom);
        decll.Add(data, dto, "rf_decl_totenmet", TextDataType, false, null, DescriptionTo);
        // true follows the false flag here, while the same input name in the first declaration
        // list passes null.
        decll.Add(data, dto, "rf_decl_inclusief_vervallen", "boolean", false, true, DescriptionIncludingExpired);

        // Registered as TableDeclarationsAll with operation "ds_rf_declaraties_all" and stack
        // string "rf_decl_".
        AddEntity(
                 data
               , dto
               , sqlExecutionStep
               , metadata
               , catalog
               , sqlSchema
               , TableDeclarationsAll
               , "tablefunction"
               , "{res:fenladex_efx_rf_declaraties_all}"
               , "dataservice/"
               , "ds_rf_declaraties_all"
               , null
               , null
               , false
               , null
               , GenericProvider.STATIC_AVG_LATENCY_MS
               , GenericProvider.STATIC_AVG_FULL_SCAN_ROWS_PER_MINUTE
               , GenericProvider.STATIC_AVG_POINT_QUERY_ROWS_PER_MINUTE
               , GenericProvider.STATIC_AVG_POINT_WRITE_ROWS_PER_MINUTE
               , "/soap11:Envelope/soap11:Body/dws:ds_rf_declaraties_all_result/dws:fields/dws:item"
               , null
               , decll
               , "dws"
               , null
               , null
               , new NameSuffixStack("rf_decl_"));

        // This list holds seven inputs. "jaar" is int32 with true in the flag position. The input
        // names have no "rf_decl_" prefix, although the registration's stack string is "rf_decl_".
        var declr = new TableFunctionParameterList(8);

        declr.Add(data, dto, "jaar", "int32", true, null, DescriptionYear);
        declr.Add(data, dto, "fwregistratienummer", TextDataType, false, null, "Identification number (idnr) of the flex worker.");
        declr.Add(data, dto, "rlregistratienummer", TextDataType, false, null, "Identification number (idnr) of the customer.");
        declr.Add(data, dto, "vanaf", TextDataType, false, null, DescriptionFrom);
        declr.Add(data, dto, "totenmet", TextDataType, false, null, DescriptionTo);
        declr.Add(data, dto, "plaatsingnummer", TextDataType, false, null, DescriptionPlacementNumber);
        declr.Add(data, dto, "datumtijdgewijzigd", "datetime", false, null, DescriptionDateTimeChanged);

        // Registered as TableDeclarationLinesAll with operation "ds_rf_declaratie_regels_all".
        AddEntity(
                 data
               , dto
               , sqlExecutionStep
               , metadata
               , catalog
               , sqlSchema
               , TableDeclarationLinesAll
               , "tablefunction"
               , "{res:fenladex_efx_rf_declaratie_regels_all}"
               , "dataservice/"
               , "ds_rf_declaratie_regels_all"
               , null
               , null
               , false
               , null
               , GenericProvider.STATIC_AVG_LATENCY_MS
               , GenericProvider.STATIC_AVG_FULL_SCAN_ROWS_PER_MINUTE
               , GenericProvider.STATIC_AVG_POINT_QUERY_ROWS_PER_MINUTE
               , GenericProvider.STATIC_AVG_POINT_WRITE_ROWS_PER_MINUTE
               , "/soap11:Envelope/soap11:Body/dws:ds_rf_declaratie_regels_all_result/dws:fields/dws:item"
               , null
               , declr
               , "dws"
               , null
               , null
               , new NameSuffixStack("rf_decl_"));

        // This list holds two inputs, the employee number and the declaration number, both with
        // true in the flag position.
        var eadl = new TableFunctionParameterList(2);

        eadl.Add(data, dto, "rf_decl_medewerker", TextDataType, true, null, "Identification number (idnr) of the employee.");
        eadl.Add(data, dto, "rf_decl_declnr", TextDataType, true, null, "Identification number (idnr) of the declaration.");

        // Registered as TableDeclarationLog with a fields-level record path, yet it passes a stack
        // string, "rf_decl_". Among the fields-level entries, some pass a stack and some pass
        // null.
        AddEntity(
                 data
               , dto
               , sqlExecutionStep
               , metadata
               , catalog
               , sqlSchema
               , TableDeclarationLog
               , "tablefunction"
               , "{res:fenladex_efx_rf_declaratie_log}"
               , "dataservice/"
               , "ds_rf_declaratie_log"
               , null
               , null
               , false
               , null
               , GenericProvider.STATIC_AVG_LATENCY_MS
               , GenericProvider.STATIC_AVG_FULL_SCAN_ROWS_PER_MINUTE
               , GenericProvider.STATIC_AVG_POINT_QUERY_ROWS_PER_MINUTE
               , GenericProvider.STATIC_AVG_POINT_WRITE_ROWS_PER_MINUTE
               , "/soap11:Envelope/soap11:Body/dws:ds_rf_declaratie_log_result/dws:fields"
               , null
               , eadl
               , "dws"
               , null
               , null
               , new NameSuffixStack("rf_decl_"));

        // This list holds two inputs. "declnr" has true in the flag position; "filenr" does not.
        var declba = new TableFunctionParameterList(2);

        declba.Add(data, dto, "declnr", TextDataType, true, null, "Identification number (idnr) of the declaration.");
        declba.Add(data, dto, "filenr", TextDataType, false, null, DescriptionFileNumber);

        // Registered as TableDeclarationAttachments with operation "ds_rf_decl_bijlagen" and stack
        // string "rf_decl_bijlage_".
        AddEntity(
                 data
               , dto
               , sqlExecutionStep
               , metadata
               , catalog
               , sqlSchema
               , TableDeclarationAttachments
               , "tablefunction"
               , "{res:fenladex_efx_rf_declaratie_bijlagen}"
               , "dataservice/"
               , "ds_rf_decl_bijlagen"
               , null
               , null
               , false
               , null
               , GenericProvider.STATIC_AVG_LATENCY_MS
               , GenericProvider.STATIC_AVG_FULL_SCAN_ROWS_PER_MINUTE
               , GenericProvider.STATIC_AVG_POINT_QUERY_ROWS_PER_MINUTE
               , GenericProvider.STATIC_AVG_POINT_WRITE_ROWS_PER_MINUTE
               , "/soap11:Envelope/soap11:Body/dws:ds_rf_decl_bijlagen_result/dws:fields/dws:item"
               , null
               , declba
               , "dws"
               , null
               , null
               , new NameSuffixStack("rf_decl_bijlage_"));

        // This list holds seven inputs with short names: "fwnr", "rlnr", "declnr", "projnr"
        // (described as the cost centre's number), "jobnr" and the from/to pair.
        var declm = new TableFunctionParameterList(7);

        declm.Add(data, dto, "fwnr", TextDataType, false, null, "Identification number (idnr) of the flex worker.");
        declm.Add(data, dto, "rlnr", TextDataType, false, null, "Identification number (idnr) of the customer.");
        declm.Add(data, dto, "declnr", TextDataType, false, null, "Identification number (idnr) of the declaration.");
        declm.Add(data, dto, "projnr", TextDataType, false, null, "Identification number (idnr) of the cost center.");
        declm.Add(data, dto, "jobnr", TextDataType, false, null, DescriptionJobNumber);
        declm.Add(data, dto, "vanaf", TextDataType, false, null, DescriptionFrom);
        declm.Add(data, dto, "totenmet", TextDataType, false, null, DescriptionTo);

        // Registered as TableDeclarationAttachmentData with operation
        // "ds_rf_decl_bijlagen_gegevens" and stack string "rf_decl_bijlage_gegevens_".
        AddEntity(
                 data
               , dto
               , sqlExecutionStep
               , metadata
               , catalog
               , sqlSchema
               , TableDeclarationAttachmentData
               , "tablefunction"
               , "{res:fenladex_efx_rf_declaratie_bijlage_gegevens}"
               , "dataservice/"
               , "ds_rf_decl_bijlagen_gegevens"
               , null
               , null
               , false
               , null
               , GenericProvider.STATIC_AVG_LATENCY_MS
               , GenericProvider.STATIC_AVG_FULL_SCAN_ROWS_PER_MINUTE
               , GenericProvider.STATIC_AVG_POINT_QUERY_ROWS_PER_MINUTE
               , GenericProvider.STATIC_AVG_POINT_WRITE_ROWS_PER_MINUTE
               , "/soap11:Envelope/soap11:Body/dws:ds_rf_decl_bijlagen_gegevens_result/dws:fields/dws:item"
               , null
               , declm
               , "dws"
               , null
               , null
               , new NameSuffixStack("rf_decl_bijlage_gegevens_"));

        // This list holds twelve inputs for document data. "herkomst", "type_vast", "type_ovk" and
        // "type_custom" are int32, "hidden" is a boolean with null after the flag, and
        // "medewerker" is the employee number.
        var doc = new TableFunctionParameterList(12);

        doc.Add(data, dto, "documentnummer", TextDataType, false, null, DescriptionDocumentNumber);
        doc.Add(data, dto, "flexwerkernummer", TextDataType, false, null, "Identification number (idnr) of the flex worker.");
        doc.Add(data, dto, "relatienummer", TextDataType, false, null, "Identification number (idnr) of the customer.");
        doc.Add(data, dto, "herkomst", "int32", false, null, DescriptionOrigin);
        doc.Add(data, dto, "type_vast", "int32", false, null, DescriptionFixedType);
        doc.Add(data, dto, "type_ovk", "int32", false, null, DescriptionOvkType);
        doc.Add(data, dto, "type_custom", "int32", false, null, DescriptionCustomType);
        doc.Add(data, dto, "datumtijdgewijzigd", "datetime", false, null, DescriptionDateTimeChanged);
        doc.Add(data, dto, "vanaf", TextDataType, false, null, DescriptionFrom);
        doc.Add(data, dto, "totenmet", TextDataType, false, null, DescriptionTo);
        doc.Add(data, dto, "hidden", "boolean", false, null, DescriptionHidden);
        doc.Add(data, dto, "medewerker", TextDataType, false, null, "Identification number (idnr) of the employee.");

        // Registered as TableDocumentData. The stack string "ds_rf_documentgegevens_" keeps the
        // "ds_" part of the operation name.
        AddEntity(
                 data
               , dto
               , sqlExecutionStep
               , metadata
               , catalog
               , sqlSchema
               , TableDocumentData
               , "tablefunction"
               , "{res:fenladex_efx_rf_documentgegevens}"
               , "dataservice/"
               , "ds_rf_documentgegevens"
               , null
               , null
               , false
               , null
               , GenericProvider.STATIC_AVG_LATENCY_MS
               , GenericProvider.STATIC_AVG_FULL_SCAN_ROWS_PER_MINUTE
               , GenericProvider.STATIC_AVG_POINT_QUERY_ROWS_PER_MINUTE
               , GenericProvider.STATIC_AVG_POINT_WRITE_ROWS_PER_MINUTE
               , "/soap11:Envelope/soap11:Body/dws:ds_rf_documentgegevens_result/dws:fields/dws:item"
               , null
               , doc
               , "dws"
               , null
               , null
               , new NameSuffixStack("ds_rf_documentgegevens_"));

        // This list holds a single document number with true in the flag position.
        var doct = new TableFunctionParameterList(1);

        doct.Add(data, dto, "documentnummer", TextDataType, true, null, DescriptionDocumentNumber);

        // Registered as TableDocumentContent with a fields-level path and a null stack, the same
        // pattern as the invoice PDF entry.
        AddEntity(
                 data
               , dto
               , sqlExecutionStep
               , metadata
               , catalog
               , sqlSchema
               , TableDocumentContent
               , "tablefunction"
               , "{res:fenladex_efx_rf_documentinhoud}"
               , "dataservice/"
               , "ds_rf_documentinhoud"
               , null
               , null
               , false
               , null
               , GenericProvider.STATIC_AVG_LATENCY_MS
               , GenericProvider.STATIC_AVG_FULL_SCAN_ROWS_PER_MINUTE
               , GenericProvider.STATIC_AVG_POINT_QUERY_ROWS_PER_MINUTE
               , GenericProvider.STATIC_AVG_POINT_WRITE_ROWS_PER_MINUTE
               , "/soap11:Envelope/soap11:Body/dws:ds_rf_documentinhoud_result/dws:fields"
               , null
               , doct
               , "dws"
               , null
               , null
               , null);

        // This list holds three inputs. The document number has true in the flag position;
        // "hidden" and "medewerker" do not, and they match the names and types of the last two
        // inputs in the document data list.
        var docu = new TableFunctionParameterList(3);

        docu.Add(data, dto, "documentnummer", TextDataType, true, null, DescriptionDocumentNumber);
        docu.Add(data, dto, "hidden", "boolean", false, null, DescriptionHidden);
        docu.Add(data, dto, "medewerker", TextDataType, false, null, "Identification number (idnr) of the employee.");

        // Registered as TableDocument with operation "ds_rf_document", again with a fields-level
        // path and a null stack.
        AddEntity(
                 data
               , dto
               , sqlExecutionStep
               , metadata
               , catalog
               , sqlSchema
               , TableDocument
               , "tablefunction"
               , "{res:fenladex_efx_rf_document}"
               , "dataservice/"
               , "ds_rf_document"
               , null
               , null
               , false
               , null
               , GenericProvider.STATIC_AVG_LATENCY_MS
               , GenericProvider.STATIC_AVG_FULL_SCAN_ROWS_PER_MINUTE
               , GenericProvider.STATIC_AVG_POINT_QUERY_ROWS_PER_MINUTE
               , GenericProvider.STATIC_AVG_POINT_WRITE_ROWS_PER_MINUTE
               , "/soap11:Envelope/soap11:Body/dws:ds_rf_document_result/dws:fields"
               , null
               , docu
               , "dws"
               , null
               , null
               , null);

        // This list holds six inputs for couplings. "type" and "pakket" are int32, and "waarde" is
        // typed with the literal "string".
        var koppelingenDoc = new TableFunctionParameterList(6);

        koppelingenDoc.Add(data, dto, "type", "int32", false, null, DescriptionCouplingType);
        koppelingenDoc.Add(data, dto, "registratienummer", TextDataType, false, null, "Identification number (idnr) of the customer.");
        koppelingenDoc.Add(data, dto, "pakket", "int32", false, null, DescriptionPackage);
        koppelingenDoc.Add(data, dto, "waarde", "string", false, null, DescriptionValue);
        koppelingenDoc.Add(data, dto, "vanaf", TextDataType, false, null, DescriptionFrom);
        koppelingenDoc.Add(data, dto, "totenmet", TextDataType, false, null, DescriptionTo);

        // Registered as TableCouplings. It passes null in place of a stack while using an
        // item-level path, as the notification message registration does.
        AddEntity(
                 data
               , dto
               , sqlExecutionStep
               , metadata
               , catalog
               , sqlSchema
               , TableCouplings
               , "tablefunction"
               , "{res:fenladex_efx_rf_koppelingen}"
               , "dataservice/"
               , "ds_rf_koppeling"
               , null
               , null
               , false
               , null
               , GenericProvider.STATIC_AVG_LATENCY_MS
               , GenericProvider.STATIC_AVG_FULL_SCAN_ROWS_PER_MINUTE
               , GenericProvider.STATIC_AVG_POINT_QUERY_ROWS_PER_MINUTE
               , GenericProvider.STATIC_AVG_POINT_WRITE_ROWS_PER_MINUTE
               , "/soap11:Envelope/soap11:Body/dws:ds_rf_koppeling_result/dws:fields/dws:item"
               , null
               , koppelingenDoc
               , "dws"
               , null
               , null
               , null);

        // The list holds four inputs. "soort" (int32) and "identificatienummer" (text) have true
        // in the flag position. "controledatum" is a datetime, and "soortwerk" is also typed
        // "datetime".
        var conl = new TableFunctionParameterList(3);

        conl.Add(data, dto, "soort", "int32", true, null, DescriptionControlListKind);
        conl.Add(data, dto, "identificatienummer", TextDataType, true, null, DescriptionIdentificationNumber);
        conl.Add(data, dto, "controledatum", "datetime", false, null, DescriptionCheckDate);
        conl.Add(data, dto, "soortwerk", "datetime", false, null, DescriptionKindOfWork);

        // Registered as TableControlList with operation "ds_rf_controlelijst" and stack string
        // "rf_controlelijst_".
        AddEntity(
                 data
               , dto
               , sqlExecutionStep
               , metadata
               , catalog
               , sqlSchema
               , TableControlList
               , "tablefunction"
               , "{res:fenladex_efx_rf_controlelijst}"
               , "dataservice/"
               , "ds_rf_controlelijst"
               , null
               , null
               , false
               , null
               , GenericProvider.STATIC_AVG_LATENCY_MS
               , GenericProvider.STATIC_AVG_FULL_SCAN_ROWS_PER_MINUTE
               , GenericProvider.STATIC_AVG_POINT_QUERY_ROWS_PER_MINUTE
               , GenericProvider.STATIC_AVG_POINT_WRITE_ROWS_PER_MINUTE
               , "/soap11:Envelope/soap11:Body/dws:ds_rf_controlelijst_result/dws:fields/dws:item"
               , null
               , conl
               , "dws"
               , null
               , null
               , new NameSuffixStack("rf_controlelijst_"));

        // This list holds two inputs. The placement number has true in the flag position, and
        // "lotanr" does not.
        var orders = new TableFunctionParameterList(2);

        orders.Add(data, dto, "plaatsingnummer", TextDataType, true, null, DescriptionPlacementNumber);
        orders.Add(data, dto, "lotanr", TextDataType, false, null, DescriptionLotaNumber);

        // Registered as TablePlacementDocumentHandling. The stack string repeats the operation
        // name "ds_rf_plaatsing_documentafhandeling" without "ds_".
        AddEntity(
                 data
               , dto
               , sqlExecutionStep
               , metadata
               , catalog
               , sqlSchema
               , TablePlacementDocumentHandling
               , "tablefunction"
               , "{res:fenladex_efx_rf_plaatsing_documentafhandeling}"
               , "dataservice/"
               , "ds_rf_plaatsing_documentafhandeling"
               , null
               , null
               , false
               , null
               , GenericProvider.STATIC_AVG_LATENCY_MS
               , GenericProvider.STATIC_AVG_FULL_SCAN_ROWS_PER_MINUTE
               , GenericProvider.STATIC_AVG_POINT_QUERY_ROWS_PER_MINUTE
               , GenericProvider.STATIC_AVG_POINT_WRITE_ROWS_PER_MINUTE
               , "/soap11:Envelope/soap11:Body/dws:ds_rf_plaatsing_documentafhandeling_result/dws:fields/dws:item"
               , null
               , orders
               , "dws"
               , null
               , null
               , new NameSuffixStack("rf_plaatsing_documentafhandeling_"));

        // This list holds five inputs. "totenmet" is described by DescriptionUntil here, while the
        // other lists describe "totenmet" with DescriptionTo.
        var lotant = new TableFunctionParameterList(5);

        lotant.Add(data, dto, "plaatsingnummer", TextDataType, false, null, DescriptionPlacementNumber);
        lotant.Add(data, dto, "lotanr", TextDataType, false, null, DescriptionLotaNumber);
        lotant.Add(data, dto, "vanaf", TextDataType, false, null, DescriptionFrom);
        lotant.Add(data, dto, "totenmet", TextDataType, false, null, DescriptionUntil);
        lotant.Add(data, dto, "datumtijdgewijzigd", "datetime", false, null, DescriptionDateTimeChanged);

        // Registered as TableWageRates with operation "ds_rf_loon_tarieven" and the short stack
        // string "rf_lota_", which echoes the "lotanr" input.
        AddEntity(
                 data
               , dto
               , sqlExecutionStep
               , metadata
               , catalog
               , sqlSchema
               , TableWageRates
               , "tablefunction"
               , "{res:fenladex_efx_rf_loon_tarieven}"
               , "dataservice/"
               , "ds_rf_loon_tarieven"
               , null
               , null
               , false
               , null
               , GenericProvider.STATIC_AVG_LATENCY_MS
               , GenericProvider.STATIC_AVG_FULL_SCAN_ROWS_PER_MINUTE
               , GenericProvider.STATIC_AVG_POINT_QUERY_ROWS_PER_MINUTE
               , GenericProvider.STATIC_AVG_POINT_WRITE_ROWS_PER_MINUTE
               , "/soap11:Envelope/soap11:Body/dws:ds_rf_loon_tarieven_result/dws:fields/dws:item"
               , null
               , lotant
               , "dws"
               , null
               , null
               , new NameSuffixStack("rf_lota_"));

        // This list holds six inputs. "loonschemasoort" and "loonschemacode" are literal "string"
        // types with true in the flag position; the customer number, change timestamp, schema
        // number and start date do not.
        var pu = new TableFunctionParameterList(4);

        pu.Add(data, dto, "loonschemasoort", "string", true, null, DescriptionWageSchemaKind);
        pu.Add(data, dto, "loonschemacode", "string", true, null, DescriptionWageSchemaCode);
        pu.Add(data, dto, "registratienummer", TextDataType, false, null, "Identification number (idnr) of the customer.");
        pu.Add(data, dto, "datumtijdgewijzigd", "datetime", false, null, DescriptionDateTimeChanged);
        pu.Add(data, dto, "loonschemanummer", TextDataType, false, null, DescriptionWageSchemaNumber);
        pu.Add(data, dto, "ingangsdatum", "datetime", false, null, "Start date.");

        // Registered as TableWageSchemaSpecifications with operation "ds_wr_loonschema_spec". Both
        // the operation and the stack string "wr_lschemaspec_" use a "wr" prefix not used
        // elsewhere.
        AddEntity(
                 data
               , dto
               , sqlExecutionStep
               , metadata
               , catalog
               , sqlSchema
               , TableWageSchemaSpecifications
               , "tablefunction"
               , "{res:fenladex_efx_wr_loon_schema_specificaties}"
               , "dataservice/"
               , "ds_wr_loonschema_spec"
               , null
               , null
               , false
               , null
               , GenericProvider.STATIC_AVG_LATENCY_MS
               , GenericProvider.STATIC_AVG_FULL_SCAN_ROWS_PER_MINUTE
               , GenericProvider.STATIC_AVG_POINT_QUERY_ROWS_PER_MINUTE
               , GenericProvider.STATIC_AVG_POINT_WRITE_ROWS_PER_MINUTE
               , "/soap11:Envelope/soap11:Body/dws:ds_wr_loonschema_spec_result/dws:fields/dws:item"
               , null
               , pu
               , "dws"
               , null
               , null
               , new NameSuffixStack("wr_lschemaspec_"));

        // This list holds seven inputs, with the same structure as the wage schema specification
        // list plus "lcnummer". "tariefschemasoort" and "tariefschemacode" have true in the flag
        // position.
        var tariefg = new TableFunctionParameterList(4);

        tariefg.Add(data, dto, "tariefschemasoort", "string", true, null, DescriptionRateSchemaKind);
        tariefg.Add(data, dto, "tariefschemacode", "string", true, null, DescriptionRateSchemaCode);
        tariefg.Add(data, dto, "registratienummer", TextDataType, false, null, "Identification number (idnr) of the customer.");
        tariefg.Add(data, dto, "datumtijdgewijzigd", "datetime", false, null, DescriptionDateTimeChanged);
        tariefg.Add(data, dto, "tariefschemanummer", TextDataType, false, null, DescriptionRateSchemaNumber);
        tariefg.Add(data, dto, "ingangsdatum", "datetime", false, null, "Start date.");
        tariefg.Add(data, dto, "lcnummer", TextDataType, false, null, DescriptionWageComponentNumber);

        // Registered as TableRateSchemaSpecifications with operation "ds_wr_tariefschema_spec" and
        // stack string "wr_tschemaspec_".
        AddEntity(
                 data
               , dto
               , sqlExecutionStep
               , metadata
               , catalog
               , sqlSchema
               , TableRateSchemaSpecifications
               , "tablefunction"
               , "{res:fenladex_efx_wr_tarief_schema_specificaties}"
               , "dataservice/"
               , "ds_wr_tariefschema_spec"
               , null
               , null
               , false
               , null
               , GenericProvider.STATIC_AVG_LATENCY_MS
               , GenericProvider.STATIC_AVG_FULL_SCAN_ROWS_PER_MINUTE
               , GenericProvider.STATIC_AVG_POINT_QUERY_ROWS_PER_MINUTE
               , GenericProvider.STATIC_AVG_POINT_WRITE_ROWS_PER_MINUTE
               , "/soap11:Envelope/soap11:Body/dws:ds_wr_tariefschema_spec_result/dws:fields/dws:item"
               , null
               , tariefg
               , "dws"
               , null
               , null
               , new NameSuffixStack("wr_tschemaspec_"));

        // This list holds five inputs for exclusions: flex worker number, customer number, change
        // timestamp and the from/to pair.
        var ui = new TableFunctionParameterList(5);

        ui.Add(data, dto, "fwregistratienummer", TextDataType, false, null, "Identification number (idnr) of the flex worker.");
        ui.Add(data, dto, "rlregistratienummer", TextDataType, false, null, "Identification number (idnr) of the customer.");
        ui.Add(data, dto, "datumtijdgewijzigd", "datetime", false, null, DescriptionDateTimeChanged);
        ui.Add(data, dto, "vanaf", TextDataType, false, null, DescriptionFrom);
        ui.Add(data, dto, "totenmet", TextDataType, false, null, DescriptionTo);

        // Registered as TableExclusions with operation "ds_rf_uitsluitingen" and stack string
        // "rf_uitsluiting_". This is the last registration under "Combinatie".
        AddEntity(
                 data
               , dto
               , sqlExecutionStep
               , metadata
               , catalog
               , sqlSchema
               , TableExclusions
               , "tablefunction"
               , "{res:fenladex_efx_rf_uitsluitingen}"
               , "dataservice/"
               , "ds_rf_uitsluitingen"
               , null
               , null
               , false
               , null
               , GenericProvider.STATIC_AVG_LATENCY_MS
               , GenericProvider.STATIC_AVG_FULL_SCAN_ROWS_PER_MINUTE
               , GenericProvider.STATIC_AVG_POINT_QUERY_ROWS_PER_MINUTE
               , GenericProvider.STATIC_AVG_POINT_WRITE_ROWS_PER_MINUTE
               , "/soap11:Envelope/soap11:Body/dws:ds_rf_uitsluitingen_result/dws:fields/dws:item"
               , null
               , ui
               , "dws"
               , null
               , null
               , new NameSuffixStack("rf_uitsluiting_"));

        // The final schema value. Only the declaration-line registration below is filed under
        // "BITool", which keeps its "Declaratieregels" name apart from the "Combinatie" one.
        sqlSchema = "BITool";

        // This list holds fourteen inputs. "jaar", "maand" and "week" are typed "int16", the only
        // use of that type string in the method, and "jaar" has true in the flag position. Three
        // booleans pass explicit values after the flag: "vastemedewerkers" false,
        // "allemedewerkers" true and "statuswachten" false.
        var decl1 = new TableFunctionParameterList(14);

        decl1.Add(data, dto, "jaar", "int16", true, null, DescriptionYear);
        decl1.Add(data, dto, "maand", "int16", false, null, DescriptionMonth);
        decl1.Add(data, dto, "week", "int16", false, null, DescriptionWeek);
        decl1.Add(data, dto, "datumtijdgewijzigd", "datetime", false, null, DescriptionDateTimeChanged);
        decl1.Add(data, dto, "vanaf", TextDataType, false, null, DescriptionFrom);
        decl1.Add(data, dto, "totenmet", TextDataType, false, null, DescriptionTo);
        decl1.Add(data, dto, "fwmemonummer", TextDataType, false, null, DescriptionFlexWorkerMemoNumber);
        // This boolean and "statuswachten" pass false after the flag, while "allemedewerkers"
        // between them passes true.
        decl1.Add(data, dto, "vastemedewerkers", "boolean", false, false, DescriptionFixedEmployees);
        decl1.Add(data, dto, "allemedewerkers", "boolean", false, true, DescriptionAllEmployees);
        decl1.Add(data, dto, "statuswachten", "boolean", false, false, DescriptionStatusWaiting);
        decl1.Add(data, dto, "fwregistratienummer", TextDataType, false, null, "Identification number (idnr) of the flex worker.");
        decl1.Add(data, dto, "rlregistratienummer", TextDataType, false, null, "Identification number (idnr) of the customer.");
        decl1.Add(data, dto, "plaatsingnummer", TextDataType, false, null, DescriptionPlacementNumber);
        decl1.Add(data, dto, "loonslipnummer", TextDataType, false, null, DescriptionWageSlipNumber);

        // The "BITool" registration of the literal "Declaratieregels", calling
        // "ds_bi_declaratieregels" with stack string "bi_". Because sqlSchema is not changed after
        // this call, any entity appended below it would also be filed under "BITool".
        AddEntity(
                 data
               , dto
               , sqlExecutionStep
               , metadata
               , catalog
               , sqlSchema
               , "Declaratieregels"
               , "tablefunction"
               , "{res:fenladex_efx_declaratieregels}"
               , "dataservice/"
               , "ds_bi_declaratieregels"
               , null
               , null
               , false
               , null
               , GenericProvider.STATIC_AVG_LATENCY_MS
               , GenericProvider.STATIC_AVG_FULL_SCAN_ROWS_PER_MINUTE
               , GenericProvider.STATIC_AVG_POINT_QUERY_ROWS_PER_MINUTE
               , GenericProvider.STATIC_AVG_POINT_WRITE_ROWS_PER_MINUTE
               , "/soap11:Envelope/soap11:Body/dws:ds_bi_declaratieregels_result/dws:fields/dws:item"
               , null
               , decl1
               , "dws"
               , null
               , null
               , new NameSuffixStack("bi_"));
    }
}
