/*
 * Declares a provider for a public genealogy records service, built on the OData provider base.
 * The provider registers a fixed set of JSON-backed tables and table functions, each tied to an
 * endpoint, plus columns that read values by JSON source path. Requests carry no authentication:
 * Login reports success and no credentials are added to requests. When a query runs,
 * GetServerSideFilters builds a single request URL from the selected columns and the
 * table-function arguments, always adding a page size. ReadDataFromJsonToken turns the returned
 * JSON into rows, and GetErrorFromResponseContent maps JSON error bodies to error objects.
 */
using Draritix.Basics;
using Draritix.Data.Providers.OData;
using Draritix.Host;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Text;
using Newtonsoft.Json;
using Draritix.SqlEngine;

namespace Draritix.Data.Providers.OpenArch;

/// <summary>
///  OpenArch provider.
/// </summary>
public class OpenArchProvider : ODataProvider
{
  /// <summary>
  /// Serves as both the catalog name, through MainCatalog, and the schema name of every entity and
  /// field registered below, so changing it renames all of them together.
  /// </summary>
  private const string gbv = "OPENARCH";

  /// <summary>
  /// Catalog name.
  /// </summary>
  protected override string MainCatalog => gbv;

  /// <summary>
  /// Calls the base first, then builds the parameter lists, registers every entity, and finally
  /// attaches columns. Each AddField call names its entity by the same string used in an
  /// AddODataEntity call, so renaming an entity means changing every matching AddField entityName
  /// as well. All entities use "id" as default sorter, the same multiPointMeansAllPoints and
  /// field-selection settings, and base URLs ending in '?', which GetServerSideFilters relies on
  /// when joining the query string.
  /// </summary>
  protected override void RegisterDataContainerMetadata(GlobalState owner, ExecutionOptions executionOptions,
    SqlExecutionStep sqlExecutionStep, IConnection connection, DataContainerMetadata dataContainerMetadata)
  {
    // Runs before the registrations below, so anything the base registers is present first.
    base.RegisterDataContainerMetadata(owner, executionOptions, sqlExecutionStep, connection, dataContainerMetadata);

    // MainCatalog returns gbv, so catalog and schema carry the same value for every entity here.
    string catalog = MainCatalog;

    // Each parameter list is built once and passed by reference to the entities that take those
    // arguments. This list holds a single string parameter for the search function.
    TableFunctionParameterList parametersArchivesByName = new TableFunctionParameterList();
    parametersArchivesByName.Add(owner, executionOptions, "name", "string", true);

    // Shared by openarch_persons and openarch_relations, so both functions take the same two
    // arguments; a change here changes both signatures.
    TableFunctionParameterList parametersPersons = new TableFunctionParameterList();
    parametersPersons.Add(owner, executionOptions, "archive", "string", true);
    parametersPersons.Add(owner, executionOptions, "identifier", "string", true);

    // The only argument of the per-year function, declared as a string rather than a number.
    TableFunctionParameterList parametersPersonsPerYear = new TableFunctionParameterList();
    parametersPersonsPerYear.Add(owner, executionOptions, "years", "string", true);

    // Shared by the comment and links statistics functions. Its final argument is false, while
    // every other parameter here passes true.
    TableFunctionParameterList parametersArchive = new TableFunctionParameterList();
    parametersArchive.Add(owner, executionOptions, "archive", "string", false);

    // A table function on the search endpoint. Rows come from each element of the docs array under
    // response, selected by the "[*]" step.
    AddODataEntity(owner, executionOptions, sqlExecutionStep, dataContainerMetadata,
      catalogName: catalog,
      schemaName: gbv,
      entityName: "openarch_archives_by_name",
      entityType: "tablefunction",
      labelResourceKey: "{res:fenladex_archives_by_name}",
      baseUrl: "https://api.openarch.nl/1.0/records/search.json?",
      defaultSorterColumn: "id",
      multiPointMeansAllPoints: false,
      needsFieldSelection: ODataFieldSelectionMethod.NotRequired,
      entityDataJsonPath: "response.docs.[*]",
      tableFunctionParameters: parametersArchivesByName
      );

    // Reads the record-show endpoint. Each element of the a2a_Person array becomes one row, and
    // the columns registered below read paths relative to that element.
    AddODataEntity(owner, executionOptions, sqlExecutionStep, dataContainerMetadata,
      catalogName: catalog,
      schemaName: gbv,
      entityName: "openarch_persons",
      entityType: "tablefunction",
      labelResourceKey: "{res:fenladex_persons}",
      baseUrl: "https://api.openarch.nl/1.0/records/show.json?",
      defaultSorterColumn: "id",
      multiPointMeansAllPoints: false,
      needsFieldSelection: ODataFieldSelectionMethod.NotRequired,
      entityDataJsonPath: "a2a_Person.[*]",
      tableFunctionParameters: parametersPersons
      );

    // Uses the same endpoint and arguments as openarch_persons but takes its rows from the
    // a2a_RelationEP array, so one response shape yields two entities that differ only in this
    // path.
    AddODataEntity(owner, executionOptions, sqlExecutionStep, dataContainerMetadata,
      catalogName: catalog,
      schemaName: gbv,
      entityName: "openarch_relations",
      entityType: "tablefunction",
      labelResourceKey: "{res:fenladex_relations}",
      baseUrl: "https://api.openarch.nl/1.0/records/show.json?",
      defaultSorterColumn: "id",
      multiPointMeansAllPoints: false,
      needsFieldSelection: ODataFieldSelectionMethod.NotRequired,
      entityDataJsonPath: "a2a_RelationEP.[*]",
      tableFunctionParameters: parametersPersons
      );

    // Passes no entityDataJsonPath, so rows are located by whatever AddODataEntity uses when that
    // argument is omitted.
    AddODataEntity(owner, executionOptions, sqlExecutionStep, dataContainerMetadata,
      catalogName: catalog,
      schemaName: gbv,
      entityName: "openarch_persons_per_year",
      entityType: "tablefunction",
      labelResourceKey: "{res:fenladex_persons_per_year}",
      baseUrl: "https://api.openarch.nl/1.0/records/yearsago.json?",
      defaultSorterColumn: "id",
      multiPointMeansAllPoints: false,
      needsFieldSelection: ODataFieldSelectionMethod.NotRequired,
      tableFunctionParameters: parametersPersonsPerYear
      );

    // Registered as a plain table without parameters, so it is queried without arguments and the
    // URL gets only the page size and any column selection.
    AddODataEntity(owner, executionOptions, sqlExecutionStep, dataContainerMetadata,
      catalogName: catalog,
      schemaName: gbv,
      entityName: "openarch_archive_statistics",
      entityType: "table",
      labelResourceKey: "{res:fenladex_archive_statistics}",
      baseUrl: "https://api.openarch.nl/1.0/stats/archives.json?",
      defaultSorterColumn: "id",
      multiPointMeansAllPoints: false,
      needsFieldSelection: ODataFieldSelectionMethod.NotRequired
      );

    // Named openarch_archives but reads the records statistics endpoint. Its columns (archive,
    // name, homepage, archiefwiki) are attached below.
    AddODataEntity(owner, executionOptions, sqlExecutionStep, dataContainerMetadata,
      catalogName: catalog,
      schemaName: gbv,
      entityName: "openarch_archives",
      entityType: "table",
      labelResourceKey: "{res:fenladex_archives}",
      baseUrl: "https://api.openarch.nl/1.0/stats/records.json?",
      defaultSorterColumn: "id",
      multiPointMeansAllPoints: false,
      needsFieldSelection: ODataFieldSelectionMethod.NotRequired
      );

    // A table function taking the optional-flagged archive parameter; its columns are archive and
    // count.
    AddODataEntity(owner, executionOptions, sqlExecutionStep, dataContainerMetadata,
      catalogName: catalog,
      schemaName: gbv,
      entityName: "openarch_comment_statistics",
      entityType: "tablefunction",
      labelResourceKey: "{res:fenladex_archive_comment_statistics}",
      baseUrl: "https://api.openarch.nl/1.0/stats/comments.json?",
      defaultSorterColumn: "id",
      multiPointMeansAllPoints: false,
      needsFieldSelection: ODataFieldSelectionMethod.NotRequired,
      tableFunctionParameters: parametersArchive
      );

    // A plain table over the source statistics endpoint, with no row path, so rows are located by
    // the default used when entityDataJsonPath is omitted.
    AddODataEntity(owner, executionOptions, sqlExecutionStep, dataContainerMetadata,
      catalogName: catalog,
      schemaName: gbv,
      entityName: "openarch_source_types",
      entityType: "table",
      labelResourceKey: "{res:fenladex_source_types}",
      baseUrl: "https://api.openarch.nl/1.0/stats/sources.json?",
      defaultSorterColumn: "id",
      multiPointMeansAllPoints: false,
      needsFieldSelection: ODataFieldSelectionMethod.NotRequired
      );

    // The same parameter list as the comment statistics function. Its archive and count columns
    // are registered further down, with count typed as int64.
    AddODataEntity(owner, executionOptions, sqlExecutionStep, dataContainerMetadata,
      catalogName: catalog,
      schemaName: gbv,
      entityName: "openarch_links_statistics",
      entityType: "tablefunction",
      labelResourceKey: "{res:fenladex_xxxxxxx}",
      baseUrl: "https://api.openarch.nl/1.0/stats/links.json?",
      defaultSorterColumn: "id",
      multiPointMeansAllPoints: false,
      needsFieldSelection: ODataFieldSelectionMethod.NotRequired,
      tableFunctionParameters: parametersArchive
      );

    // Each row is the "c" value of one element of the rows array. The columns below read "[0].v"
    // and "[1].v" from it, so an element {"c":[{"v":"X"},{"v":12}]} yields family_name "X" and
    // count 12 read as a string.
    AddODataEntity(owner, executionOptions, sqlExecutionStep, dataContainerMetadata,
      catalogName: catalog,
      schemaName: gbv,
      entityName: "openarch_family_names",
      entityType: "table",
      labelResourceKey: "{res:fenladex_family_names}",
      baseUrl: "https://api.openarch.nl/1.0/stats/familynames.json?",
      defaultSorterColumn: "id",
      multiPointMeansAllPoints: false,
      needsFieldSelection: ODataFieldSelectionMethod.NotRequired,
      entityDataJsonPath: "rows.[*].c");

    // Uses the same row shape as the family names table: position 0 supplies the profession and
    // position 1 its count.
    AddODataEntity(owner, executionOptions, sqlExecutionStep, dataContainerMetadata,
      catalogName: catalog,
      schemaName: gbv,
      entityName: "openarch_professions",
      entityType: "table",
      labelResourceKey: "{res:fenladex_professions}",
      baseUrl: "https://api.openarch.nl/1.0/stats/professions.json?",
      defaultSorterColumn: "id",
      multiPointMeansAllPoints: false,
      needsFieldSelection: ODataFieldSelectionMethod.NotRequired,
      entityDataJsonPath: "rows.[*].c");

    // openarch_archives_by_name
    AddField(owner, executionOptions, sqlExecutionStep, dataContainerMetadata,
      catalogName: catalog,
      schemaName: gbv,
      entityName: "openarch_archives_by_name",
      columnName: "sourcetype",
      dataType: "string",
      isNullable: true,
      sourcePath: "sourcetype"
      );

    // Every column of this function is nullable text read from a top-level property of the same
    // name in each docs element, so a missing property gives null rather than an error.
    AddField(owner, executionOptions, sqlExecutionStep, dataContainerMetadata,
      catalogName: catalog,
      schemaName: gbv,
      entityName: "openarch_archives_by_name",
      columnName: "identifier",
      dataType: "string",
      isNullable: true,
      sourcePath: "identifier"
      );

    AddField(owner, executionOptions, sqlExecutionStep, dataContainerMetadata,
      catalogName: catalog,
      schemaName: gbv,
      entityName: "openarch_archives_by_name",
      columnName: "archive_code",
      dataType: "string",
      isNullable: true,
      sourcePath: "archive_code"
      );

    AddField(owner, executionOptions, sqlExecutionStep, dataContainerMetadata,
      catalogName: catalog,
      schemaName: gbv,
      entityName: "openarch_archives_by_name",
      columnName: "archive",
      dataType: "string",
      isNullable: true,
      sourcePath: "archive"
      );

    AddField(owner, executionOptions, sqlExecutionStep, dataContainerMetadata,
      catalogName: catalog,
      schemaName: gbv,
      entityName: "openarch_archives_by_name",
      columnName: "personname",
      dataType: "string",
      isNullable: true,
      sourcePath: "personname"
      );

    AddField(owner, executionOptions, sqlExecutionStep, dataContainerMetadata,
      catalogName: catalog,
      schemaName: gbv,
      entityName: "openarch_archives_by_name",
      columnName: "relationtype",
      dataType: "string",
      isNullable: true,
      sourcePath: "relationtype"
      );

    AddField(owner, executionOptions, sqlExecutionStep, dataContainerMetadata,
      catalogName: catalog,
      schemaName: gbv,
      entityName: "openarch_archives_by_name",
      columnName: "eventtype",
      dataType: "string",
      isNullable: true,
      sourcePath: "eventtype"
      );

    // The dotted path reads the day property of the nested eventdate object. For eventdate
    // {"day":3,"month":5,"year":1850} the three date columns get 3, 5 and 1850 as text.
    AddField(owner, executionOptions, sqlExecutionStep, dataContainerMetadata,
      catalogName: catalog,
      schemaName: gbv,
      entityName: "openarch_archives_by_name",
      columnName: "eventdate_day",
      dataType: "string",
      isNullable: true,
      sourcePath: "eventdate.day"
      );

    AddField(owner, executionOptions, sqlExecutionStep, dataContainerMetadata,
      catalogName: catalog,
      schemaName: gbv,
      entityName: "openarch_archives_by_name",
      columnName: "eventdate_month",
      dataType: "string",
      isNullable: true,
      sourcePath: "eventdate.month");

    // Declared as a string like the day and month parts, so year values sort and compare as text
    // unless the query converts them.
    AddField(owner, executionOptions, sqlExecutionStep, dataContainerMetadata,
      catalogName: catalog,
      schemaName: gbv,
      entityName: "openarch_archives_by_name",
      columnName: "eventdate_year",
      dataType: "string",
      isNullable: true,
      sourcePath: "eventdate.year"
      );

    // The last column of the search function; eventplace is read as a flat property, unlike the
    // nested event date parts above.
    AddField(owner, executionOptions, sqlExecutionStep, dataContainerMetadata,
      catalogName: catalog,
      schemaName: gbv,
      entityName: "openarch_archives_by_name",
      columnName: "eventplace",
      dataType: "string",
      isNullable: true,
      sourcePath: "eventplace"
      );

    // openarch_persons
    AddField(owner, executionOptions, sqlExecutionStep, dataContainerMetadata,
      catalogName: catalog,
      schemaName: gbv,
      entityName: "openarch_persons",
      columnName: "person_id",
      dataType: "string",
      isNullable: true,
      sourcePath: "pid"
      );

    // The property name repeats because the value sits in an inner property named like its parent.
    // {"a2a_PersonName":{"a2a_PersonNameFirstName":{"a2a_PersonNameFirstName":"X"}}} yields "X".
    AddField(owner, executionOptions, sqlExecutionStep, dataContainerMetadata,
      catalogName: catalog,
      schemaName: gbv,
      entityName: "openarch_persons",
      columnName: "Person_first_name",
      dataType: "string",
      isNullable: true,
      sourcePath: "a2a_PersonName.a2a_PersonNameFirstName.a2a_PersonNameFirstName"
      );

    // The last name uses the same doubled-property layout as the first name, one level below
    // a2a_PersonName.
    AddField(owner, executionOptions, sqlExecutionStep, dataContainerMetadata,
      catalogName: catalog,
      schemaName: gbv,
      entityName: "openarch_persons",
      columnName: "Person_last_name",
      dataType: "string",
      isNullable: true,
      sourcePath: "a2a_PersonName.a2a_PersonNameLastName.a2a_PersonNameLastName"
      );

    // Paths starting with ::ancestor are resolved by the base's path syntax, enabled through
    // UseNewJsonPathSyntax. They reach a2a_Event rather than a child of the a2a_Person element, so
    // each person row also carries event columns from the same response.
    AddField(owner, executionOptions, sqlExecutionStep, dataContainerMetadata,
      catalogName: catalog,
      schemaName: gbv,
      entityName: "openarch_persons",
      columnName: "Event_id",
      dataType: "string",
      isNullable: true,
      sourcePath: "::ancestor.a2a_Event.eid"
      );

    AddField(owner, executionOptions, sqlExecutionStep, dataContainerMetadata,
      catalogName: catalog,
      schemaName: gbv,
      entityName: "openarch_persons",
      columnName: "Event_type",
      dataType: "string",
      isNullable: true,
      sourcePath: "::ancestor.a2a_Event.a2a_EventType.a2a_EventType"
      );

    // Each date part repeats its property name once more, the same layout as the person names, and
    // is kept as text.
    AddField(owner, executionOptions, sqlExecutionStep, dataContainerMetadata,
      catalogName: catalog,
      schemaName: gbv,
      entityName: "openarch_persons",
      columnName: "Event_date_year",
      dataType: "string",
      isNullable: true,
      sourcePath: "::ancestor.a2a_Event.a2a_EventDate.a2a_Year.a2a_Year"
      );

    AddField(owner, executionOptions, sqlExecutionStep, dataContainerMetadata,
      catalogName: catalog,
      schemaName: gbv,
      entityName: "openarch_persons",
      columnName: "Event_date_month",
      dataType: "string",
      isNullable: true,
      sourcePath: "::ancestor.a2a_Event.a2a_EventDate.a2a_Month.a2a_Month"
      );

    AddField(owner, executionOptions, sqlExecutionStep, dataContainerMetadata,
      catalogName: catalog,
      schemaName: gbv,
      entityName: "openarch_persons",
      columnName: "Event_date_day",
      dataType: "string",
      isNullable: true,
      sourcePath: "::ancestor.a2a_Event.a2a_EventDate.a2a_Day.a2a_Day"
      );

    // The place value sits four levels down, under a2a_EventPlace and a doubled a2a_Place
    // property.
    AddField(owner, executionOptions, sqlExecutionStep, dataContainerMetadata,
      catalogName: catalog,
      schemaName: gbv,
      entityName: "openarch_persons",
      columnName: "Event_place",
      dataType: "string",
      isNullable: true,
      sourcePath: "::ancestor.a2a_Event.a2a_EventPlace.a2a_Place.a2a_Place"
      );

    // openarch_relations
    AddField(owner, executionOptions, sqlExecutionStep, dataContainerMetadata,
      catalogName: catalog,
      schemaName: gbv,
      entityName: "openarch_relations",
      columnName: "Person_key_reference",
      dataType: "string",
      isNullable: true,
      sourcePath: "a2a_PersonKeyRef.a2a_PersonKeyRef"
      );

    // Holds the event reference of the relation element; its values can be matched against
    // Event_id of openarch_persons for the same archive and identifier.
    AddField(owner, executionOptions, sqlExecutionStep, dataContainerMetadata,
      catalogName: catalog,
      schemaName: gbv,
      entityName: "openarch_relations",
      columnName: "Person_Event_reference",
      dataType: "string",
      isNullable: true,
      sourcePath: "a2a_EventKeyRef.a2a_EventKeyRef"
      );

    // The relation type uses the doubled-property layout like the other a2a values.
    AddField(owner, executionOptions, sqlExecutionStep, dataContainerMetadata,
      catalogName: catalog,
      schemaName: gbv,
      entityName: "openarch_relations",
      columnName: "Person_RelationType",
      dataType: "string",
      isNullable: true,
      sourcePath: "a2a_RelationType.a2a_RelationType"
      );

    // The per-year columns below are plain top-level properties of each row element.
    AddField(owner, executionOptions, sqlExecutionStep, dataContainerMetadata,
      catalogName: catalog,
      schemaName: gbv,
      entityName: "openarch_persons_per_year",
      columnName: "archive",
      dataType: "string",
      isNullable: true,
      sourcePath: "archive"
      );

    AddField(owner, executionOptions, sqlExecutionStep, dataContainerMetadata,
      catalogName: catalog,
      schemaName: gbv,
      entityName: "openarch_persons_per_year",
      columnName: "identifier",
      dataType: "string",
      isNullable: true,
      sourcePath: "identifier"
      );

    AddField(owner, executionOptions, sqlExecutionStep, dataContainerMetadata,
      catalogName: catalog,
      schemaName: gbv,
      entityName: "openarch_persons_per_year",
      columnName: "name",
      dataType: "string",
      isNullable: true,
      sourcePath: "name"
      );

    AddField(owner, executionOptions, sqlExecutionStep, dataContainerMetadata,
      catalogName: catalog,
      schemaName: gbv,
      entityName: "openarch_persons_per_year",
      columnName: "place",
      dataType: "string",
      isNullable: true,
      sourcePath: "place"
      );

    // Kept as text like every other column of this function; no column of
    // openarch_persons_per_year is numeric.
    AddField(owner, executionOptions, sqlExecutionStep, dataContainerMetadata,
      catalogName: catalog,
      schemaName: gbv,
      entityName: "openarch_persons_per_year",
      columnName: "scan",
      dataType: "string",
      isNullable: true,
      sourcePath: "scan"
      );

    // Columns of openarch_archives, each a flat, nullable text property.
    AddField(owner, executionOptions, sqlExecutionStep, dataContainerMetadata,
      catalogName: catalog,
      schemaName: gbv,
      entityName: "openarch_archives",
      columnName: "archive",
      dataType: "string",
      isNullable: true,
      sourcePath: "archive"
      );

    AddField(owner, executionOptions, sqlExecutionStep, dataContainerMetadata,
      catalogName: catalog,
      schemaName: gbv,
      entityName: "openarch_archives",
      columnName: "name",
      dataType: "string",
      isNullable: true,
      sourcePath: "name"
      );

    AddField(owner, executionOptions, sqlExecutionStep, dataContainerMetadata,
      catalogName: catalog,
      schemaName: gbv,
      entityName: "openarch_archives",
      columnName: "homepage",
      dataType: "string",
      isNullable: true,
      sourcePath: "homepage"
      );

    AddField(owner, executionOptions, sqlExecutionStep, dataContainerMetadata,
      catalogName: catalog,
      schemaName: gbv,
      entityName: "openarch_archives",
      columnName: "archiefwiki",
      dataType: "string",
      isNullable: true,
      sourcePath: "archiefwiki"
      );

    // openarch_links_statistics

    AddField(owner, executionOptions, sqlExecutionStep, dataContainerMetadata,
      catalogName: catalog,
      schemaName: gbv,
      entityName: "openarch_links_statistics",
      columnName: "archive",
      dataType: "string",
      isNullable: true,
      sourcePath: "archive"
      );

    // Typed int64, as in the archive and comment statistics. The count columns of source types,
    // family names and professions are declared as strings instead.
    AddField(owner, executionOptions, sqlExecutionStep, dataContainerMetadata,
      catalogName: catalog,
      schemaName: gbv,
      entityName: "openarch_links_statistics",
      columnName: "count",
      dataType: "int64",
      isNullable: true,
      sourcePath: "count"
      );

    // The archive statistics table has just these two columns, archive and count.
    AddField(owner, executionOptions, sqlExecutionStep, dataContainerMetadata,
      catalogName: catalog,
      schemaName: gbv,
      entityName: "openarch_archive_statistics",
      columnName: "archive",
      dataType: "string",
      isNullable: true,
      sourcePath: "archive"
      );

    AddField(owner, executionOptions, sqlExecutionStep, dataContainerMetadata,
      catalogName: catalog,
      schemaName: gbv,
      entityName: "openarch_archive_statistics",
      columnName: "count",
      dataType: "int64",
      isNullable: true,
      sourcePath: "count"
      );

    // The comment statistics columns mirror the links statistics: archive as text, count as int64.
    AddField(owner, executionOptions, sqlExecutionStep, dataContainerMetadata,
      catalogName: catalog,
      schemaName: gbv,
      entityName: "openarch_comment_statistics",
      columnName: "archive",
      dataType: "string",
      isNullable: true,
      sourcePath: "archive");

    AddField(owner, executionOptions, sqlExecutionStep, dataContainerMetadata,
      catalogName: catalog,
      schemaName: gbv,
      entityName: "openarch_comment_statistics",
      columnName: "count",
      dataType: "int64",
      isNullable: true,
      sourcePath: "count");

    // Source types expose the type code with a local and an English label plus a count, all as
    // text.
    AddField(owner, executionOptions, sqlExecutionStep, dataContainerMetadata,
      catalogName: catalog,
      schemaName: gbv,
      entityName: "openarch_source_types",
      columnName: "sourcetype",
      dataType: "string",
      isNullable: true,
      sourcePath: "sourcetype");

    AddField(owner, executionOptions, sqlExecutionStep, dataContainerMetadata,
      catalogName: catalog,
      schemaName: gbv,
      entityName: "openarch_source_types",
      columnName: "sourcetypelocal",
      dataType: "string",
      isNullable: true,
      sourcePath: "sourcetypelocal");

    AddField(owner, executionOptions, sqlExecutionStep, dataContainerMetadata,
      catalogName: catalog,
      schemaName: gbv,
      entityName: "openarch_source_types",
      columnName: "sourcetypeenglish",
      dataType: "string",
      isNullable: true,
      sourcePath: "sourcetypeenglish");

    // Declared as string, unlike the int64 counts of the statistics entities, so numeric
    // comparisons on it work on text.
    AddField(owner, executionOptions, sqlExecutionStep, dataContainerMetadata,
      catalogName: catalog,
      schemaName: gbv,
      entityName: "openarch_source_types",
      columnName: "count",
      dataType: "string",
      isNullable: true,
      sourcePath: "count");

    // Relative to the "c" array selected for each row: "[0].v" is the v property of its first
    // element.
    AddField(owner, executionOptions, sqlExecutionStep, dataContainerMetadata,
      catalogName: catalog,
      schemaName: gbv,
      entityName: "openarch_family_names",
      columnName: "family_name",
      dataType: "string",
      isNullable: true,
      sourcePath: "[0].v");

    // Reads the second element of the same "c" array; the value is returned as text.
    AddField(owner, executionOptions, sqlExecutionStep, dataContainerMetadata,
      catalogName: catalog,
      schemaName: gbv,
      entityName: "openarch_family_names",
      columnName: "count",
      dataType: "string",
      isNullable: true,
      sourcePath: "[1].v");

    // Professions use the same positional layout as family names: position 0 holds the name,
    // position 1 the count.
    AddField(owner, executionOptions, sqlExecutionStep, dataContainerMetadata,
      catalogName: catalog,
      schemaName: gbv,
      entityName: "openarch_professions",
      columnName: "profession",
      dataType: "string",
      isNullable: true,
      sourcePath: "[0].v");

    AddField(owner, executionOptions, sqlExecutionStep, dataContainerMetadata,
      catalogName: catalog,
      schemaName: gbv,
      entityName: "openarch_professions",
      columnName: "count",
      dataType: "string",
      isNullable: true,
      sourcePath: "[1].v");
  }

  /// <summary>
  /// Gets the id for 'public data' discovery groups.
  /// </summary>
  public override Guid DiscoveryGroupId => SerializableDatabaseGroup.GroupPublicDataDefaultId;

  /// <summary>
  /// The name for the provider group.
  /// </summary>
  public override string DiscoveryGroupName => "{res:fenladex_public_data}";

  /// <summary>
  /// The sorting order for the provider's group.
  /// </summary>
  public override int DiscoveryGroupSortingOrder => 8000;

  /// <summary>
  /// Icon embedded resource name for the 16x16 group.
  /// </summary>
  public override string DiscoveryGroupIconResourceName16 => "open_data_16.png";

  /// <summary>
  /// Icon embedded resource name for the 32x32 group.
  /// </summary>
  public override string DiscoveryGroupIconResourceName32 => "open_data_32.png";

  /// <summary>
  /// Gets the sorting order for this provider among other providers within the group.
  /// </summary>
  public override int DiscoveryDatabaseSortingOrder => 2420;

  /// <summary>
  /// Creates a new instance of this provider.
  /// </summary>
  public OpenArchProvider(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep) : base(
    owner, executionOptions, sqlExecutionStep)
  {
  }

  /// <summary>
  /// The entity and field paths registered above use "[*]", positional "[n]" and "::ancestor"
  /// steps, written for the syntax this flag selects.
  /// </summary>
  protected override bool UseNewJsonPathSyntax => true;

  /// <summary>
  /// Value for 'name' in the Provider column of INFORMATION_SCHEMA.DATABASES.
  /// </summary>
  public override string Name => "OpenArch";

  /// <summary>
  /// Value for 'display_name' in the Provider column of INFORMATION_SCHEMA.DATABASES.
  /// </summary>
  public override string DisplayName => "OpenArch";

  /// <summary>
  /// Value for 'short_name' in the Provider column of INFORMATION_SCHEMA.DATABASES.
  /// </summary>
  public override string ShortName => "openarch";

  /// <summary>
  /// Value for 'abbreviation' in the Provider column of INFORMATION_SCHEMA.DATABASES.
  /// </summary>
  public override string Abbreviation => "oah";

  /// <summary>
  /// Gets the descriptions.
  /// </summary>
  public override string Description => "{res:fenladex_openarch_provider_description}";

  /// <summary>
  /// Gets the documentation.
  /// </summary>
  public override string Documentation => null;

  /// <summary>
  /// Gets the online technical documentation URL.
  /// </summary>
  public override string TechnicalDocumentationURL => "https://www.openarch.nl/api/docs/";

  /// <summary>
  /// Gets the default user - there is none.
  /// </summary>
  public override string DefaultUserLogonCode => null;

  /// <summary>
  /// Gets the default password - there is none.
  /// </summary>
  public override string DefaultPassword => null;

  /// <summary>
  /// Editable attribute for the user.
  /// </summary>
  public override Editability UserLogonCodeMode => Editability.Fixed;

  /// <summary>
  /// Editable attribute for the password.
  /// </summary>
  public override Editability PasswordMode => Editability.Fixed;

  /// <summary>
  /// Connection ID for authentication and other sensitive data.
  /// </summary>
  public override Guid DefaultConnectionId => new("08753296-309C-4F9E-881E-CD60EDDE5921");

  /// <summary>
  /// Label for the user on a UI like a dialog.
  /// </summary>
  public override string UserLogOnCodeLabel => null;

  /// <summary>
  /// Label for the password on a UI like a dialog.
  /// </summary>
  public override string PasswordLabel => null;

  /// <summary>
  /// Hint for the password on a UI like a dialog.
  /// </summary>
  public override string PasswordHint => null;

  /// <summary>
  /// Icon embedded resource name for the 16x16 image.
  /// </summary>
  public override string IconResourceName16 => "open_arch_16.png";

  /// <summary>
  /// Icon embedded resource name for the 32x32 image.
  /// </summary>
  public override string IconResourceName32 => "open_arch_32.png";

  /// <summary>
  /// Hint for the user on a UI like a dialog.
  /// </summary>
  public override string UserLogonCodeHint => null;

  /// <summary>
  /// Link to the documentation online.
  /// </summary>
  public override string DocumentationURL => null;

  /// <summary>
  /// Download implementation URL.
  /// </summary>
  public override string DownloadImplementationURL => null;

  /// <summary>
  /// Returns true for any object and query, so no object of this provider is refused for licensing
  /// reasons.
  /// </summary>
  public override bool IsObjectUseLicensed(GlobalState owner, ExecutionOptions executionOptions,
    ObjectDefinition objectDefinition, QueryObject queryObject) =>
    true;

  /// <summary>
  /// Is use allowed in production environments?
  /// </summary>
  public override bool IsProductionUseAllowed => false;

  /// <summary>
  /// Is use as public data source?
  /// </summary>
  public override bool IsPublicDataSource => true;

  /// <summary>
  /// Is this a community edition?
  /// </summary>
  public override bool IsCommunityEdition => false;

  /// <summary>
  /// Returns true regardless of query or object.
  /// </summary>
  public override bool IsInfluencerMaximumNumberOfJoins => true;

  /// <summary>
  /// Check the configured URLs.
  /// </summary>
  protected override void CheckUrls(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep)
  {
    // Traced on every call, so each URL check leaves a log entry tagged itgenoar004.
    DraritixTrace.WriteLine(owner, executionOptions,
      $"Configure URLs of OPENARCH provider.", "itgenoar004");

    // Overwrites any configured value on every call. It is set before base.CheckUrls so that the
    // base checks run against this address.
    ApiBaseUrl = "https://api.openarch.nl/1.0/";

    base.CheckUrls(owner, executionOptions, sqlExecutionStep);
  }

  /// <summary>
  /// Retrieves an Error object from the response content returned by the service.
  /// </summary>
  /// <param name="owner">Optional owner of the session; can be used to reserve quota of execution options.</param>
  /// <param name="executionOptions">Optional overrule of the execution options.</param>
  /// <param name="sqlExecutionStep">SQL Statement currently running.</param>
  /// <param name="responseText">Textual error response content.</param>
  /// <param name="objectDefinition">Definition of the object.</param>
  /// <param name="queryObject">Input by SQL.</param>
  /// <param name="partitionCode">Partition the request was for.</param>
  /// <param name="httpWebResponse">Response returned by the service.</param>
  /// <param name="parameters">Parameters provided by the statement.</param>
  /// <param name="url">URL that evoked the response.</param>
  /// <param name="occurredUtc">Moment of occurrence.</param>
  /// <returns>Mapped error from the content.</returns>
  public override ODataErrorProcessingInstructions GetErrorFromResponseContent(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep,
    string responseText, ObjectDefinition objectDefinition, QueryObject queryObject, string partitionCode,
    HttpWebResponse httpWebResponse, ParameterList parameters, string url, DateTime occurredUtc)
  {
    // Only text that passes this quick JSON check is deserialized. Anything else falls through to
    // the trace below and a null result.
    if (DataUtility.IsTextPossiblyJson(responseText))
    {
      // The null-conditional call leaves fullName null when no object definition is passed, and
      // the error is then built without a qualified name.
      var fullName = objectDefinition?.GetFullQualifiedName(owner, executionOptions, sqlExecutionStep);

      // Newtonsoft returns null for the literal "null" and throws on text that is not valid JSON.
      // Such an exception is not caught in this method.
      var error = JsonConvert.DeserializeObject<Errors.RootObject>(responseText);
      if (error != null)
      {
        // The code is interpolated into text when the error object is built, so any type of
        // error_code ends up as a string.
        var errorCode = error.error_code;
        var errorMessage = error.error_description;

        // The partition code is passed as the error path, and Name ("OpenArch") becomes the error
        // source.
        var error2 = new OData3Error(owner, executionOptions, $"{errorCode}", errorMessage, occurredUtc: occurredUtc, source: Name,
          fullQualifiedName: fullName, path: partitionCode);

        // The response is cut to 512 characters with an ellipsis so that large bodies do not flood
        // the trace.
        DraritixTrace.WriteLine(owner, executionOptions,
          $"Mapped OpenArch error to {error2.Label}, from {responseText?.CutOutWithEllipsis(512)}", "itgenoar010");

        return new ODataErrorProcessingInstructions(error2);
      }
    }
    
    // Reached when the text does not look like JSON or deserializes to null; the method then
    // returns null and builds no error object.
    DraritixTrace.WriteLine(owner, executionOptions,
      $"Could not map text to OpenArch error: {responseText?.CutOutWithEllipsis(512)}", "itgenoar011");
    return null;
  }

  /// <summary>
  /// Always reports success without using the credentials, since the service is queried
  /// anonymously.
  /// </summary>
  protected override bool Login(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, Credentials credentials) =>
    true;

  /// <summary>
  /// Left empty, so requests go out exactly as built, with no headers or tokens added.
  /// </summary>
  protected override void AddAuthenticationToRequest(GlobalState owner, ExecutionOptions executionOptions,
    SqlExecutionStep sqlExecutionStep, HttpWebRequest request)
  {
      
  }

  /// <summary>
  /// Is called after the connection to the provider's data source has been opened successfully.
  /// </summary>
  protected override void OnAfterOpenInternal(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep)
  {
    // The base runs first, then the identity and language values below are set.
    base.OnAfterOpenInternal(owner, executionOptions, sqlExecutionStep);

    DraritixTrace.WriteLine(owner, executionOptions,
      $"Retrieve post login info on OPENARCH provider.");

    // The container ID is a fixed host name supplied through a delegate, so it does not depend on
    // any response from the service.
    SetDataContainerId(owner, executionOptions, () => "openarch.nl");

    // Language is fixed to English; country and currency are left null because nothing from the
    // service supplies them.
    var documentLanguageCode = "en";
    string countryCode = null;
    string currencyCode = null;

    // Set before SetUserInformation, which receives the same language code along with the null
    // country and currency.
    UserLanguageCode = documentLanguageCode;

    SetUserInformation(owner, executionOptions, new UserInformation(owner, executionOptions, currencyCode, countryCode, documentLanguageCode));

    // Logs the ID set above, so the trace shows which container the provider reports after
    // opening.
    DraritixTrace.WriteLine(owner, executionOptions,
      $"Data container ID is '{DataContainerId}'.");
  }

  /// <summary>
  /// Builds the query string filter for the filters, collecting the filters that must be applied on the client-side.
  /// </summary>
  /// <param name="filters">Filters to translate.</param>
  /// <param name="fields">Available fields.</param>
  /// <param name="clientsidefilters">OUTPUT: filters not able to be processed on the server.</param>
  /// <returns>Query string part.</returns>
  protected string GetFilterWithOperator(IEnumerable<SimpleFilter> filters, JsonDatabaseColumnDefinitionCollection fields, out List<SimpleFilter> clientsidefilters)
  {
    // Collects filters whose operator falls into the default branch. Only these are handed back
    // for client-side evaluation.
    var unsupportedFilters = new List<SimpleFilter>();
    // Accumulates one "prefix + SourcePath + operator + '&'" part per matching field, so the
    // returned text ends with '&' whenever anything matched.
    var filterBuilder = new StringBuilder(256);

    // A filter whose field name matches no column adds nothing to the text and is not returned as
    // a client-side filter either.
    foreach (var filter in filters)
    {
      // Sized at 32 characters per available field, as a rough guess at one part's length.
      var filterPartBuilder = new StringBuilder(fields.Fields.Count * 32);
      // Declared per filter, outside the field loop. Once a case sets "$where=", it stays set for
      // later fields with the same name, while Equal on its own leaves it empty.
      var prefix = "";

      foreach (var field in fields.Fields)
      {
        // The names are compared with ==, so the match is ordinal and case-sensitive, unlike the
        // case-insensitive column lookup in GetServerSideFilters.
        if (filter.Field.Name == field.Name)
        {
          // Clearing the builder keeps each matching field's part separate when several fields
          // share a name, because each part is appended to filterBuilder right after it is built.
          filterPartBuilder.Clear();

          var operatorBuilder = new StringBuilder(128);

          // For fields typed "int32" the switch is skipped: the part holds only prefix, SourcePath
          // and '&', with no operator, and the filter is not added to unsupportedFilters.
          if (field.DotnetDataType != "int32")
          {
            switch (filter.CompareOperator)
            {
              case CompareOperator.Between:
                prefix = "$where=";
                // Values are interpolated in single quotes without escaping. Between on archive
                // with 1 and 5 gives " between '1' and '5'", and with the prefix and '&' the part
                // is "$where=archive between '1' and '5'&".
                operatorBuilder.Append($" between '{filter.Value}' and '{filter.Value2}'");
                break;
              case CompareOperator.Equal:
                // The only operator that leaves the prefix alone. Equal on archive with value X
                // becomes "archive='X'&" when no earlier case set the prefix for this filter.
                operatorBuilder.Append($"='{filter.Value}'");
                break;
              case CompareOperator.GreaterThan:
                prefix = "$where=";
                operatorBuilder.Append($">'{filter.Value}'");
                break;
              case CompareOperator.GreaterThanOrEqual:
                prefix = "$where=";
                operatorBuilder.Append($">='{filter.Value}'");
                break;
              case CompareOperator.In:
                prefix = "$where=";
                // The filter value is inserted as one quoted item, so "in('...')" holds whatever
                // single text Value converts to.
                operatorBuilder.Append($" in('{filter.Value}')");
                break;
              case CompareOperator.LessThan:
                prefix = "$where=";
                operatorBuilder.Append($"<'{filter.Value}'");
                break;
              case CompareOperator.LessThanOrEqual:
                prefix = "$where=";
                operatorBuilder.Append($"<='{filter.Value}'");
                break;
              case CompareOperator.Like:
                prefix = "$where=";
                operatorBuilder.Append($" like '{filter.Value}'");
                break;
              case CompareOperator.NotEqual:
                prefix = "$where=";
                operatorBuilder.Append($"!='{filter.Value}'");
                break;
              case CompareOperator.NotIn:
                prefix = "$where=";
                operatorBuilder.Append($" not in ('{filter.Value}')");
                break;
              case CompareOperator.NotLike:
                prefix = "$where=";
                operatorBuilder.Append($" not like '{filter.Value}'");
                break;
              default:
                // The filter is queued for client-side evaluation, yet the code after the switch
                // still appends the prefix, SourcePath and '&' for it.
                unsupportedFilters.Add(filter);
                break;
            }
          }

          // Assembles the part in the fixed order prefix, source path, operator and separator.
          filterPartBuilder.Append(prefix);
          filterPartBuilder.Append(field.SourcePath);
          filterPartBuilder.Append(operatorBuilder.ToString());
          filterPartBuilder.Append('&');

          filterBuilder.Append(filterPartBuilder);
        }
      }
    }

    var filterText = filterBuilder.ToString();

    // Always a non-null list, even when every filter was translated.
    clientsidefilters = new List<SimpleFilter>();

    if (unsupportedFilters.Count > 0)
    {
      // The list of unsupported filters replaces the empty one, so callers receive the same
      // instances that were collected.
      clientsidefilters = unsupportedFilters;
    }

    // For no filters this is an empty string and the output list is empty.
    return filterText;
  }

  /// <summary>
  /// Add any possible constraints on the server-side to improve performance.
  /// Also determine which filters are to be applied on the client-side only.
  /// </summary>
  /// <param name="owner">Space owning the GlobalState.</param>
  /// <param name="executionOptions">Execution options of an owner.</param>
  /// <param name="sqlExecutionStep">SQL Statement currently running.</param>
  /// <param name="dataObject">The object to retrieve the filter for.</param>
  /// <param name="requestedObject">The object as requested.</param>
  /// <param name="objectDefinition">Definition of the object.</param>
  /// <param name="fields">Fields to be returned, can be null.</param>
  /// <param name="queryObject">The query being processed.</param>
  /// <param name="parameters">Parameters for the table function (can be null).</param>
  /// <param name="baseServiceUrl">Base service URL.</param>
  /// <param name="clientSideFilters">OUTPUT: filters not able to be processed on the server.</param>
  /// <param name="serviceUrls">OUTPUT: partition-based service URLs.</param>
  protected override void GetServerSideFilters(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep,
    string dataObject, string requestedObject,
    ODataObjectDefinition objectDefinition, JsonDatabaseColumnDefinitionCollection fields, QueryObject queryObject,
    ParameterList parameters,
    string baseServiceUrl, out Dictionary<string, List<SimpleFilter>> clientSideFilters, out string[] serviceUrls)
  {
    // Created case-insensitive with capacity 1, but nothing in this method adds to it, so callers
    // always receive an empty dictionary.
    clientSideFilters = new Dictionary<string, List<SimpleFilter>>(1, StringComparer.OrdinalIgnoreCase);

    List<DatabaseColumn> allSelectedFields;
    bool hasSelectedAllFields;

    // An explicit SELECT list wins. Without one, the entity's field-selection setting decides
    // between sending no list (NotRequired, the setting every entity registered here uses) and
    // sending "*".
    if (queryObject != null && queryObject.SelectFields != null && queryObject.SelectFields.Count > 0)
    {
      DraritixTrace.WriteLine(owner, executionOptions,
        $"OData filter: add {queryObject.SelectFields.Count:N0} selected fields to URL for table '{requestedObject}'.", "itgenoar007");

      // The query's own list is used as-is; each entry is checked against the known columns
      // further down.
      allSelectedFields = queryObject.SelectFields;
      hasSelectedAllFields = false;
    }
    else if (objectDefinition.FieldSelectionMethod == ODataFieldSelectionMethod.NotRequired)
    {
      DraritixTrace.WriteLine(owner, executionOptions,
        $"OData filter: add no fields to URL since presence is not required when all are selected for table '{requestedObject}'.", "itgenoar008");

      // Both flags stay unset, so selectParameter becomes null and no $select is added to the URL.
      allSelectedFields = null;
      hasSelectedAllFields = false;
    }
    else
    {
      DraritixTrace.WriteLine(owner, executionOptions,
        $"OData filter: add all fields to URL since presence is required for table '{requestedObject}'.", "itgenoar009");

      allSelectedFields = null;
      // This branch is not taken for entities registered in this file, since all of them use
      // NotRequired.
      hasSelectedAllFields = true;
    }

    string selectParameter;

    if (hasSelectedAllFields)
    {
      // The wildcard asks for every field when the entity requires a selection list but the query
      // gave none.
      selectParameter = "*";
    }
    else if (allSelectedFields == null)
    {
      selectParameter = null;
    }
    else
    {
      // Joins the selected column names with commas and no spaces, such as "archive,count".
      var fieldBuilder = new StringBuilder(256);

      foreach (var selectedField in allSelectedFields)
      {
        if (fieldBuilder.Length > 0)
        {
          fieldBuilder.Append(',');
        }

        // The lookup is case-insensitive, and the column's registered Name is appended rather than
        // its SourcePath or the spelling used in the query.
        var jsonField = fields.Fields.FirstOrDefault(item => string.Equals(item.Name, selectedField.Name, StringComparison.OrdinalIgnoreCase));

        if (jsonField != null)
        {
          fieldBuilder.Append(jsonField.Name);
        }
        else
        {
          // An unknown column stops the request before any URL is built; up to 128 characters of
          // hints for similar names are added to the message when available.
          var columnHint = GetHintsForColumn(owner, executionOptions, fields, selectedField.Name, 128);

          // The message gets the column name, the qualified object name and, only when a hint
          // exists, a space followed by the translated tip.
          throw new ValidationException(owner, executionOptions, "itgenoar012",
            Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_unknown_column_with_tip_par3").FormatSafe(selectedField.Name,
              objectDefinition.GetFullQualifiedName(owner, executionOptions, sqlExecutionStep), string.IsNullOrEmpty(columnHint) ? string.Empty : " " + Helpers.Translations.GetTranslationOfKey(owner, executionOptions,
                "fenladex_unknown_column_tip_par1").FormatSafe(columnHint)));
        }
      }

      selectParameter = fieldBuilder.ToString();
    }

    // The table-function arguments are turned into a query-string fragment by the base; it may be
    // null or empty when nothing applies.
    var parameterPart = GetParametersAsQueryString(owner, executionOptions, objectDefinition, parameters);

    if (!string.IsNullOrEmpty(parameterPart))
    {
      // As this could be function parameters without actual values.
      if (parameterPart.Count(item => item == '(' || item == ')') == parameterPart.Length)
      {
        parameterPart = null;
      }
    }

    var serviceUrlBuilder = new StringBuilder(baseServiceUrl.Length + 200);

    serviceUrlBuilder.Append(baseServiceUrl);
    // The page size is appended directly after the base URL. Since every registered base URL ends
    // with '?', this gives "...json?number_show=100&".
    serviceUrlBuilder.Append("number_show=100&");

    // Checks the base URL, not the builder. With a base containing '?', this starts false, so each
    // part below is preceded by '&'.
    var hasStartedParameter = !baseServiceUrl.Contains("?");

    if (!string.IsNullOrEmpty(selectParameter))
    {
      if (hasStartedParameter)
      {
        // Taken only for a base URL without '?'; the flag is then cleared so later parts use '&'.
        serviceUrlBuilder.Append('?');
        hasStartedParameter = false;
      }
      else
      {
        serviceUrlBuilder.Append('&');
      }

      // Contains column names only; any row filtering is left to the table-function arguments.
      serviceUrlBuilder.Append("$select=");
      serviceUrlBuilder.Append(selectParameter);
    }

    // The arguments are appended after any $select part, with the same separator rule.
    if (!string.IsNullOrEmpty(parameterPart))
    {
      if (hasStartedParameter)
      {
        serviceUrlBuilder.Append('?');
        hasStartedParameter = false;
      }
      else
      {
        serviceUrlBuilder.Append('&');
      }

      // Single quotes are removed from the whole fragment, so "name='X'" is sent as "name=X"; an
      // apostrophe inside a value is removed as well.
      parameterPart = parameterPart.Replace("'", "");
      serviceUrlBuilder.Append(parameterPart);
    }

    var serviceUrlStart = serviceUrlBuilder.ToString();
    // Always exactly one URL, consistent with SupportsPartitions being false.
    serviceUrls = new[] { serviceUrlStart };
  }

  /// <summary>
  /// Requires exactly one filter, and it must be on the primary key. SingleOrDefault throws
  /// InvalidOperationException for two or more filters, while zero filters or another field leads
  /// to the DraritixSystemException below.
  /// </summary>
  protected override (string, string) GetUpdateUrlFromFilter(GlobalState owner, ExecutionOptions executionOptions, ObjectDefinition objectDefinition, QueryObject queryObject, string serviceBaseUrl)
  {
    var simpleFilter = queryObject.GetAllFilters().SingleOrDefault();

    // A filter with a null Field also fails this check, because the null-conditional comparison
    // yields null, which differs from the key name.
    if (simpleFilter == null || simpleFilter.Field?.Name != objectDefinition.PrimaryKeyField)
    {
      throw new DraritixSystemException(owner, executionOptions, "itgenoar002", $"Only capable of filtering on a single ID filter.");
    }

    var primaryKeyValue = simpleFilter.Value;
    // The key value is interpolated into text once, so the URL and the returned identifier match
    // exactly.
    var primaryKeyValueText = $"{primaryKeyValue}";

    if (!serviceBaseUrl.EndsWith("/"))
    {
      // A slash is appended only when missing, so "base" and "base/" with key 42 both give
      // "base/42", and the method returns ("base/42", "42").
      serviceBaseUrl += "/";
    }

    return ($"{serviceBaseUrl}{primaryKeyValueText}", primaryKeyValueText);
  }

  /// <summary>
  /// Same single primary-key filter rule as the update URL; a second filter makes SingleOrDefault
  /// throw.
  /// </summary>
  protected override string GetDeleteUrlFromFilter(GlobalState owner, ExecutionOptions executionOptions, ObjectDefinition objectDefinition, QueryObject queryObject, string serviceBaseUrl)
  {
    var simpleFilter = queryObject.GetAllFilters().SingleOrDefault();

    if (simpleFilter == null || simpleFilter.Field?.Name != objectDefinition.PrimaryKeyField)
    {
      // Uses the error code itgenoar003, which tells this failure apart from the update case
      // (itgenoar002).
      throw new DraritixSystemException(owner, executionOptions, "itgenoar003", $"Only capable of filtering on a single ID filter.");
    }

    var primaryKeyValue = simpleFilter.Value;

    if (!serviceBaseUrl.EndsWith("/"))
    {
      serviceBaseUrl += "/";
    }

    // Only the URL is returned here; the update variant also returns the key as text.
    return $"{serviceBaseUrl}{primaryKeyValue}";
  }

  /// <summary>
  /// Adds rows to the caller's list and increases the caller's counter through the ref parameter. A
  /// null token adds nothing, an array is converted in one batch, and any other token may yield
  /// several rows one at a time. It returns (false, null) when it completes.
  /// </summary>
  protected override (bool errorOccurred, string servicePartitionCode) ReadDataFromJsonToken(GlobalState owner, ExecutionOptions executionOptions,
  SqlExecutionStep sqlExecutionStep, JToken token, ExecutionStatistics executionStatistics, string basePath,
    List<JsonWalkInfo> allFieldTypes, List<NamedArray> rows,
    ObjectDefinition objectDefinition, JsonDatabaseColumnDefinitionCollection fields, QueryObject queryObject, ParameterList parameters,
    ref long rowsRetrieved, AdditionalResultInformation additionalResultInformation, string url, string partitionCode,
    HashSet<string> selectFields, string fullQualifiedNameOverrule)
  {
    try
    {
      switch (token)
      {
        case null:
          break;
        case JArray jArray:
          {
            // The batch call returns the number of rows it added to rows, which feeds both the
            // statistics and the running total.
            var newRowsRetrieved =
              ExtractRowsFromJsonData(owner, executionOptions, sqlExecutionStep, objectDefinition, queryObject, parameters, rows, basePath, allFieldTypes, jArray,
                fields, additionalResultInformation, partitionCode, selectFields, url, fullQualifiedNameOverrule);

            // The statistics object is optional, and the null-conditional call skips the
            // accounting when none is given.
            executionStatistics?.IncreaseLogicalSessionIORows(owner, executionOptions, newRowsRetrieved);

            rowsRetrieved += newRowsRetrieved;
            break;
          }
        default:
          // The extractor yields each row together with the token it came from. Pseudo columns are
          // filled from that token before the row is added.
          foreach (var (row, token2) in ExtractRowFromJsonData(owner, executionOptions,
                     sqlExecutionStep, objectDefinition, queryObject, parameters, basePath, allFieldTypes,
                     token, partitionCode, url, fullQualifiedNameOverrule))
          {
            FillInPseudoColumnsDuringProcess(owner, executionOptions, sqlExecutionStep,
              objectDefinition, token2, row, fields, additionalResultInformation, selectFields, fullQualifiedNameOverrule
            );

            // Each row is added and counted at once, so rowsRetrieved already includes the rows
            // read before any failure later in the loop.
            rows.Add(row);

            executionStatistics?.IncreaseLogicalSessionIORows(owner, executionOptions, 1);

            rowsRetrieved += 1;
          }

          break;
      }
    }
    catch (Exception e)
    {
      // Before rethrowing, the row count, URL and partition code are attached to the exception
      // data under fixed keys, so whoever catches it can see how far reading got.
      e.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-oa-read-json-rows-retrieved", rowsRetrieved);
      e.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-oa-read-json-url", url);
      e.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-oa-read-json-partition-code", partitionCode);

      // The bare throw rethrows the same exception with its original stack trace intact.
      throw;
    }

    // No error is signalled and no partition code is given, matching a provider without
    // partitions.
    return (false, null);
  }

  /// <summary>
  /// Gets whether a provider supports partitions.
  /// </summary>
  public override bool SupportsPartitions =>
    false;

  /// <summary>
  /// Gets whether a provider supports the 'no selected partitions' means all.
  /// </summary>
  public override bool SupportsNoSelectedPartitions =>
    false;

  /// <summary>
  /// Gets whether a provider supports the 'multiple selected partitions'.
  /// </summary>
  public override bool SupportsMultipleSelectedPartitions =>
    false;

  /// <summary>
  /// Gets whether a provider has a static data model.
  /// </summary>
  public override bool IsDataModelStatic =>
    true;

  /// <summary>
  /// Gets the partitions without caching; there are none.
  /// </summary>
  protected override (ActionResultStatus actionResultStatus, PartitionInfo partitionInfo) GetPartitionsUncached(GlobalState owner,
    ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, bool failWhenPartitionListNotAvailable) =>
    (ActionResultStatus.Successful, new PartitionInfo(owner, executionOptions, Manager, this));

  /// <summary>
  /// Gets the version of entities in the data container.
  /// </summary>
  /// <returns>The version or <c>null</c> if no version is specified.</returns>
  public override int? SupportedEdmVersion => null;
}
