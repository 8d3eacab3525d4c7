/*
 * Registers the OpenArch tables and table functions in the data container metadata, after the base
 * class has registered its own objects. Each object follows the same steps. It declares its names,
 * builds a TableFunctionParameterList of query arguments when it has any, and calls AddODataEntity
 * with the endpoint URL and the path to the record array. It then calls AddField once per column,
 * mapping a SQL column to a JSON path inside one record. Births, deaths and marriages share one
 * loop for their columns, which runs after all three entities exist. Every object is declared
 * read-only, and AfterRegisterDataContainerMetadata is called once, as the last step.
 */
using Draritix.Basics;
using Draritix.Data.Providers.OData;

namespace Draritix.Data.Providers.OpenArch;

/// <summary>
/// Provider for OpenArch.
/// </summary>
public partial class OpenArchProvider: JsonProviderFromHttpBase
{
    /// <inheritdoc/>
    protected override void RegisterDataContainerMetadata(
        GlobalState           owner,
        ExecutionOptions      executionOptions,
        SqlExecutionStep?     sqlExecutionStep,
        IConnection?          connection,
        DataContainerMetadata dataContainerMetadata)
    {
        // The base registration runs first, so everything the base class declares exists before
        // the OpenArch objects are added to the same metadata. Moving this call lower would change
        // the order in which objects appear in the metadata.
        base.RegisterDataContainerMetadata(
            owner,
            executionOptions,
            sqlExecutionStep,
            connection,
            dataContainerMetadata);
        
        // Every object in this provider goes into the one main catalog and the schema "OPENARCH".
        // Only the object names differ, so each object name must be unique across the whole
        // method.
        string catalogName = MainCatalog;
        
        #region Function openarch_archives_by_name
        
        {
            // The braces around this block give schemaName, objectName and parameterList their own
            // scope. That is why every later block can declare the same three names again. Without
            // the braces, the names would clash at compile time.
            const string
                schemaName = "OPENARCH",
                objectName = "openarch_archives_by_name";
        
            // Every parameter is added to this list before the list goes to AddODataEntity below.
            // Each block in the method keeps that order.
            var parameterList =
                new TableFunctionParameterList();
            
            // "name" is the only required argument. Calls without it cannot be made, while every
            // other filter below is optional.
            parameterList.Add(owner, executionOptions, "name", "string", isRequired: true);
            // This filter has the same name as the archive_code column this function returns.
            parameterList.Add(owner, executionOptions, "archive_code", "string", isRequired: false);
            // This flag is declared as an integer although most filters here are strings. Values
            // are passed as given.
            parameterList.Add(owner, executionOptions, "not_archive", "int32", isRequired: false);
            // sourcetype, eventplace and relationtype are both optional filters and returned
            // columns, so a filter value and the returned value share a name. birthplace and
            // country_code are filters only; no column below carries them.
            parameterList.Add(owner, executionOptions, "sourcetype", "string", isRequired: false); 
            parameterList.Add(owner, executionOptions, "eventplace", "string", isRequired: false);
            // The birthplace filter has no matching output column. The record shape read here
            // exposes only eventplace as a place.
            parameterList.Add(owner, executionOptions, "birthplace", "string", isRequired: false);
            parameterList.Add(owner, executionOptions, "relationtype", "string", isRequired: false);
            // country_code is a free string filter, passed as given; nothing in this block
            // restricts its values.
            parameterList.Add(owner, executionOptions, "country_code", "string", isRequired: false);
            // "sort", "number_show" and "start" are integers that control ordering and paging of
            // the search result. "start" is the offset of the first row and "number_show" is the
            // page size.
            parameterList.Add(owner, executionOptions, "sort", "int32", isRequired: false);
            // number_show and start together page through a long result. For example, number_show
            // 100 with start 200 asks for the third page of 100 rows.
            parameterList.Add(owner, executionOptions, "number_show", "int32", isRequired: false);
            parameterList.Add(owner, executionOptions, "start", "int32", isRequired: false);
            // lang is an optional string on many of the table functions here. No column returns
            // it, so it only shapes the request.
            parameterList.Add(owner, executionOptions, "lang", "string", isRequired: false);
            
            // This registers the object as a tablefunction over the 1.1 search endpoint. The URL
            // is written in full, with the same host and version as ApiBaseUrl, so changing that
            // constant does not move this URL. Each element of response.docs becomes one row, and
            // every apiName below is read inside that element.
            AddODataEntity(owner, executionOptions, sqlExecutionStep, dataContainerMetadata,
                catalogName, schemaName, objectName,
                "tablefunction",
                "{res:fenladex_archives_by_name}",
                entitySet: "https://api.openarchieven.nl/1.1/records/search.json?",
                identifierPropertyName: "id",
                dataRecordArrayPathInResult: "response.docs.[*]",
                parameters: parameterList,
                columnAuthorizable: true,
                columnInsertable: false,
                columnUpdatable: false,
                columnDeletable: false);

            // These fourteen columns are the same set that the births, deaths and marriages loop
            // declares, in a different order. Adding a column to one list does not add it to the
            // other.
            AddField(owner, executionOptions, sqlExecutionStep, dataContainerMetadata,
                     catalogName, schemaName, objectName,
                     "sourcetype", "string", isRequired: true,
                     apiName: "sourcetype",
                     columnReadable: true);

            // identifier has the same name as a required parameter of openarch_persons and
            // openarch_relations.
            AddField(owner, executionOptions, sqlExecutionStep, dataContainerMetadata,
                     catalogName, schemaName, objectName,
                     "identifier", "string", isRequired: true,
                     apiName: "identifier",
                     columnReadable: true);

            // archive_code and archive are two separate JSON properties of each record, and each
            // is kept under its own name.
            AddField(owner, executionOptions, sqlExecutionStep, dataContainerMetadata,
                     catalogName, schemaName, objectName,
                     "archive_code", "string", isRequired: true,
                     apiName: "archive_code",
                     columnReadable: true);

            // Here the SQL column archive holds JSON archive. openarch_archives and both
            // record-statistics objects fill their archive column from JSON archive_code instead,
            // so a join on archive across those objects compares different JSON values.
            AddField(owner, executionOptions, sqlExecutionStep, dataContainerMetadata,
                     catalogName, schemaName, objectName,
                     "archive", "string", isRequired: true,
                     apiName: "archive",
                     columnReadable: true);

            // personname is one string column. Unlike openarch_persons, this record shape offers
            // no separate first-name and last-name paths.
            AddField(owner, executionOptions, sqlExecutionStep, dataContainerMetadata,
                     catalogName, schemaName, objectName,
                     "personname", "string", isRequired: true,
                     apiName: "personname",
                     columnReadable: true);

            // relationtype comes straight from the top level of each search document, with no
            // nesting.
            AddField(owner, executionOptions, sqlExecutionStep, dataContainerMetadata,
                     catalogName, schemaName, objectName,
                     "relationtype", "string", isRequired: true,
                     apiName: "relationtype",
                     columnReadable: true);

            // eventtype is the event type as the record gives it. openarch_event_types lists the
            // event types with local and English labels.
            AddField(owner, executionOptions, sqlExecutionStep, dataContainerMetadata,
                     catalogName, schemaName, objectName,
                     "eventtype", "string", isRequired: true,
                     apiName: "eventtype",
                     columnReadable: true);

            // The event date is split into three string columns taken from the nested "eventdate"
            // object. Partial dates leave the missing parts empty.
            AddField(owner, executionOptions, sqlExecutionStep, dataContainerMetadata,
                     catalogName, schemaName, objectName,
                     "eventdate_day", "string", isRequired: true,
                     apiName: "eventdate.day",
                     columnReadable: true);

            // The order here is day, month, year, while openarch_persons declares year, month,
            // day. Columns are matched by name, not by position.
            AddField(owner, executionOptions, sqlExecutionStep, dataContainerMetadata,
                     catalogName, schemaName, objectName,
                     "eventdate_month", "string", isRequired: true,
                     apiName: "eventdate.month",
                     columnReadable: true);

            // The year is a string as well. A year filter on this function would have to be
            // compared as text unless the query converts it.
            AddField(owner, executionOptions, sqlExecutionStep, dataContainerMetadata,
                     catalogName, schemaName, objectName,
                     "eventdate_year", "string", isRequired: true,
                     apiName: "eventdate.year",
                     columnReadable: true);

            // This column and the optional eventplace filter share one name, so a filtered call
            // returns rows whose column can be read against the value passed.
            AddField(owner, executionOptions, sqlExecutionStep, dataContainerMetadata,
                     catalogName, schemaName, objectName,
                     "eventplace", "string", isRequired: true,
                     apiName: "eventplace",
                     columnReadable: true);

            // The SQL column "person_id" is read from the JSON property "pid". The column name and
            // the API name differ, so renaming either side breaks the mapping.
            AddField(owner, executionOptions, sqlExecutionStep, dataContainerMetadata,
                     catalogName, schemaName, objectName,
                     "person_id", "string", isRequired: true,
                     apiName: "pid",
                     columnReadable: true);

           // archive_org is copied from the record under the same name. Births, deaths, marriages
           // and matches also declare it.
           AddField(owner, executionOptions, sqlExecutionStep, dataContainerMetadata,
                     catalogName, schemaName, objectName,
                     "archive_org", "string", isRequired: true,
                     apiName: "archive_org",
                     columnReadable: true);

           // The record link is named url here and in the births, deaths and marriages loop.
           // openarch_matches and the transcription objects expose uri instead.
           AddField(owner, executionOptions, sqlExecutionStep, dataContainerMetadata,
                     catalogName, schemaName, objectName,
                     "url", "string", isRequired: true,
                     apiName: "url",
                     columnReadable: true);
        }
        
        #endregion Function openarch_archives_by_name
        
        #region Function openarch_persons
        
        {
            // This object name has the same text as PersonsTableName. AddForeignKeys finds tables
            // by catalog OPENARCH, schema OPENARCH and this name, and skips a name it cannot find
            // without an error. Renaming this object would therefore drop any keys declared for it
            // there.
            const string
                schemaName = "OPENARCH",
                objectName = "openarch_persons";
            
            // This is a new list for this block only; the search parameters above do not carry
            // over.
            var parameterList =
                new TableFunctionParameterList();

            // Both parameters are required, so one call addresses one record by the archive and
            // identifier pair. openarch_relations takes the same pair.
            parameterList.Add(owner, executionOptions, "archive", "string", isRequired: true);
            // identifier has the same name as a column of the record search and of
            // openarch_persons_per_year.
            parameterList.Add(owner, executionOptions, "identifier", "string", isRequired: true);
           
            // This object and openarch_relations both read records/show.json on the host and
            // version held by LegacyApiBaseUrl. Most other objects here use the 1.1 host. Rows are
            // the elements of a2a_Person, so one call yields one row for each person in the
            // record.
            AddODataEntity(owner, executionOptions,
                sqlExecutionStep, dataContainerMetadata,
                catalogName, schemaName, objectName,
                "tablefunction",
                "{res:fenladex_persons}",
                entitySet: "https://api.openarch.nl/1.0/records/show.json?",
                identifierPropertyName: "id",
                dataRecordArrayPathInResult: "a2a_Person.[*]",
                parameters: parameterList,
                columnAuthorizable: true,
                columnInsertable: false,
                columnUpdatable: false,
                columnDeletable: false);

            // As in the search results, person_id is read from pid, here taken from each
            // a2a_Person element.
            AddField(owner, executionOptions, sqlExecutionStep, dataContainerMetadata,
                     catalogName, schemaName, objectName,
                     "person_id", "string", isRequired: true,
                     apiName: "pid",
                     columnReadable: true);

            // The nested property has the same name as its parent, so the name appears twice in
            // the path. Dropping the repeated segment would read the parent object instead of the
            // value.
            AddField(owner, executionOptions, sqlExecutionStep, dataContainerMetadata,
                     catalogName, schemaName, objectName,
                     "Person_first_name", "string", isRequired: true,
                     apiName: "a2a_PersonName.a2a_PersonNameFirstName.a2a_PersonNameFirstName",
                     columnReadable: true);

            // The last name has the same doubled segment as the first name. Each name part sits in
            // a property named like its container.
            AddField(owner, executionOptions, sqlExecutionStep, dataContainerMetadata,
                     catalogName, schemaName, objectName,
                     "Person_last_name", "string", isRequired: true,
                     apiName: "a2a_PersonName.a2a_PersonNameLastName.a2a_PersonNameLastName",
                     columnReadable: true);

            // Event values are reached through "::ancestor." because the event sits outside the
            // person element selected as the row. Every person of one record therefore repeats the
            // same event identifier, type, date and place.
            AddField(owner, executionOptions, sqlExecutionStep, dataContainerMetadata,
                     catalogName, schemaName, objectName,
                     "Event_id", "string", isRequired: true,
                     apiName: "::ancestor.a2a_Event.eid",
                     columnReadable: true);

            // The event type path also ends in a repeated segment, a2a_EventType twice, below the
            // ancestor event.
            AddField(owner, executionOptions, sqlExecutionStep, dataContainerMetadata,
                     catalogName, schemaName, objectName,
                     "Event_type", "string", isRequired: true,
                     apiName: "::ancestor.a2a_Event.a2a_EventType.a2a_EventType",
                     columnReadable: true);

            // The date is split into year, month and day columns, each typed as string. A missing
            // part stays empty rather than failing a numeric conversion.
            AddField(owner, executionOptions, sqlExecutionStep, dataContainerMetadata,
                     catalogName, schemaName, objectName,
                     "Event_date_year", "string", isRequired: true,
                     apiName: "::ancestor.a2a_Event.a2a_EventDate.a2a_Year.a2a_Year",
                     columnReadable: true);

            // The month comes from the same ancestor event as the year, so all persons of a record
            // share one month.
            AddField(owner, executionOptions, sqlExecutionStep, dataContainerMetadata,
                     catalogName, schemaName, objectName,
                     "Event_date_month", "string", isRequired: true,
                     apiName: "::ancestor.a2a_Event.a2a_EventDate.a2a_Month.a2a_Month",
                     columnReadable: true);

            // The day completes the date. A record without a day leaves this column empty for
            // every person in it.
            AddField(owner, executionOptions, sqlExecutionStep, dataContainerMetadata,
                     catalogName, schemaName, objectName,
                     "Event_date_day", "string", isRequired: true,
                     apiName: "::ancestor.a2a_Event.a2a_EventDate.a2a_Day.a2a_Day",
                     columnReadable: true);

            // The place value is nested one level deeper than the other event values: place, then
            // place again. The path must keep both segments.
            AddField(owner, executionOptions, sqlExecutionStep, dataContainerMetadata,
                     catalogName, schemaName, objectName,
                     "Event_place", "string", isRequired: true,
                     apiName: "::ancestor.a2a_Event.a2a_EventPlace.a2a_Place.a2a_Place",
                     columnReadable: true);
        }
        
        #endregion Function openarch_persons

        #region Function openarch_relations
        
        {
            // The block scope lets the same local names be redeclared for this object.
            const string
                schemaName = "OPENARCH",
                objectName = "openarch_relations";
            
            // The parameters below repeat those of openarch_persons. Both functions take their
            // parameters in the same order.
            var parameterList =
                new TableFunctionParameterList();

            // This required argument has the same name as the persons parameter, and has to be
            // given again for this call.
            parameterList.Add(owner, executionOptions, "archive", "string", isRequired: true);
            // identifier and archive are both required, matching openarch_persons, so a relation
            // row cannot be fetched without a record address.
            parameterList.Add(owner, executionOptions, "identifier", "string", isRequired: true);
           
            // This uses the same endpoint and parameters as openarch_persons, but its rows are the
            // elements of a2a_RelationEP. The two functions therefore give two row sets from one
            // record response.
            AddODataEntity(owner, executionOptions,
                sqlExecutionStep, dataContainerMetadata,
                catalogName, schemaName, objectName,
                "tablefunction",
                "{res:fenladex_relations}",
                entitySet: "https://api.openarch.nl/1.0/records/show.json?",
                identifierPropertyName: "id",
                dataRecordArrayPathInResult: "a2a_RelationEP.[*]",
                parameters: parameterList,
                columnAuthorizable: true,
                columnInsertable: false,
                columnUpdatable: false,
                columnDeletable: false);

            // Like the person paths, each value sits in a property named the same as its parent,
            // hence the doubled segment.
            AddField(owner, executionOptions, sqlExecutionStep, dataContainerMetadata,
                     catalogName, schemaName, objectName,
                     "Person_key_reference", "string", isRequired: true,
                     apiName: "a2a_PersonKeyRef.a2a_PersonKeyRef",
                     columnReadable: true);

            // The event reference is read from the relation element itself, not through an
            // ancestor path as in openarch_persons.
            AddField(owner, executionOptions, sqlExecutionStep, dataContainerMetadata,
                     catalogName, schemaName, objectName,
                     "Person_Event_reference", "string", isRequired: true,
                     apiName: "a2a_EventKeyRef.a2a_EventKeyRef",
                     columnReadable: true);

            // The relation type is a doubled segment as well. Its values are returned as plain
            // strings.
            AddField(owner, executionOptions, sqlExecutionStep, dataContainerMetadata,
                     catalogName, schemaName, objectName,
                     "Person_RelationType", "string", isRequired: true,
                     apiName: "a2a_RelationType.a2a_RelationType",
                     columnReadable: true);
        }
        
        #endregion Function openarch_relations
        
        #region Function openarch_persons_per_year
        
        {
            // The block scope lets this block reuse the local names of the blocks above.
            const string
                schemaName = "OPENARCH",
                objectName = "openarch_persons_per_year";
          
            // This list holds one required parameter and one optional parameter.
            var parameterList =
                new TableFunctionParameterList();

            // "years" is declared as a string, so it reaches the service as text. "number_show"
            // limits how many rows come back.
            parameterList.Add(owner, executionOptions, "years", "string", isRequired: true);
            // number_show is an integer here, while years is text.
            parameterList.Add(owner, executionOptions, "number_show", "int32", isRequired: false);
            
            // This reads the 1.1 yearsago endpoint and passes dataRecordArrayPathInResult as null
            // explicitly. The record searches name response.docs.[*] instead.
            AddODataEntity(owner, executionOptions,
                sqlExecutionStep, dataContainerMetadata,
                catalogName, schemaName, objectName,
                "tablefunction",
                "{res:fenladex_persons_per_year}",
                entitySet: "https://api.openarchieven.nl/1.1/records/yearsago.json?",
                identifierPropertyName: "id",
                dataRecordArrayPathInResult: null,
                parameters: parameterList,
                columnAuthorizable: true,
                columnInsertable: false,
                columnUpdatable: false,
                columnDeletable: false);

            // archive and identifier carry the names of the two required parameters of
            // openarch_persons and openarch_relations.
            AddField(owner, executionOptions, sqlExecutionStep, dataContainerMetadata,
                     catalogName, schemaName, objectName,
                     "archive", "string", isRequired: true,
                     apiName: "archive",
                     columnReadable: true);

            // identifier is read under the same JSON name as in the search results.
            AddField(owner, executionOptions, sqlExecutionStep, dataContainerMetadata,
                     catalogName, schemaName, objectName,
                     "identifier", "string", isRequired: true,
                     apiName: "identifier",
                     columnReadable: true);

            // name is a single string column, as in the search results; no name parts are split
            // out.
            AddField(owner, executionOptions, sqlExecutionStep, dataContainerMetadata,
                     catalogName, schemaName, objectName,
                     "name", "string", isRequired: true,
                     apiName: "name",
                     columnReadable: true);

            // place is read under its own JSON name, not as eventplace as in the search results.
            AddField(owner, executionOptions, sqlExecutionStep, dataContainerMetadata,
                     catalogName, schemaName, objectName,
                     "place", "string", isRequired: true,
                     apiName: "place",
                     columnReadable: true);

            // scan is kept as a string, whatever form the service gives it.
            AddField(owner, executionOptions, sqlExecutionStep, dataContainerMetadata,
                     catalogName, schemaName, objectName,
                     "scan", "string", isRequired: true,
                     apiName: "scan",
                     columnReadable: true);

            // archive_code sits next to archive in this object too, and each is kept under its own
            // JSON name.
            AddField(owner, executionOptions, sqlExecutionStep, dataContainerMetadata,
                     catalogName, schemaName, objectName,
                     "archive_code", "string", isRequired: true,
                     apiName: "archive_code",
                     columnReadable: true);

            // The row link is url, as in the search results.
            AddField(owner, executionOptions, sqlExecutionStep, dataContainerMetadata,
                     catalogName, schemaName, objectName,
                     "url", "string", isRequired: true,
                     apiName: "url",
                     columnReadable: true);
        }        
        #endregion Function openarch_persons_per_year

        #region Archive Statistics

        {
            // This name has the same text as ArchivesTableName, which AddForeignKeys uses to look
            // the table up. Renaming the object here would drop any keys declared for it there.
            const string
                schemaName     = "OPENARCH",
                objectName     = "openarch_archives";
      
            // A plain table rather than a table function: it takes no parameters, so every query
            // gets the full list from the statistics endpoint.
            AddODataEntity(owner, executionOptions,
                           sqlExecutionStep, dataContainerMetadata,
                           catalogName, schemaName, objectName,
                           "table",
                           "{res:fenladex_archives}",
                           entitySet: "https://api.openarchieven.nl/1.1/stats/archives.json?",
                           identifierPropertyName: "id",
                           columnAuthorizable: true,
                           columnInsertable: false,
                           columnUpdatable: false,
                           columnDeletable: false);

            // The SQL column "archive" holds the JSON "archive_code". The archive's full name is
            // under "name" in this table.
            AddField(owner, executionOptions, sqlExecutionStep, dataContainerMetadata,
                     catalogName, schemaName, objectName,
                     "archive", "string", isRequired: true,
                     apiName: "archive_code",
                     columnReadable: true);

            // name holds the full archive name, since this table uses its archive column for the
            // code.
            AddField(owner, executionOptions, sqlExecutionStep, dataContainerMetadata,
                     catalogName, schemaName, objectName,
                     "name", "string", isRequired: true,
                     apiName: "name",
                     columnReadable: true);

            // homepage is one of four descriptive string columns that come after name.
            AddField(owner, executionOptions, sqlExecutionStep, dataContainerMetadata,
                     catalogName, schemaName, objectName,
                     "homepage", "string", isRequired: true,
                     apiName: "homepage",
                     columnReadable: true);

            // archiefwiki is used as it stands, both as column name and as JSON name.
            AddField(owner, executionOptions, sqlExecutionStep, dataContainerMetadata,
                     catalogName, schemaName, objectName,
                     "archiefwiki", "string", isRequired: true,
                     apiName: "archiefwiki",
                     columnReadable: true);

            // isilcode is copied as a string under its JSON name.
            AddField(owner, executionOptions, sqlExecutionStep, dataContainerMetadata,
                     catalogName, schemaName, objectName,
                     "isilcode", "string", isRequired: true,
                     apiName: "isilcode",
                     columnReadable: true);

            // search is also a plain string column, named the same as its JSON property.
            AddField(owner, executionOptions, sqlExecutionStep, dataContainerMetadata,
                     catalogName, schemaName, objectName,
                     "search", "string", isRequired: true,
                     apiName: "search",
                     columnReadable: true);
        }        
        #endregion Archive Statistics

        #region Archive Links Statistics

        {
            // This is a table function, unlike openarch_archives, because it accepts one optional
            // archive argument.
            const string
                schemaName     = "OPENARCH",
                objectName     = "openarch_links_statistics";
      
            // The list holds a single optional entry.
            var parameterList =
                new TableFunctionParameterList();

            // The single parameter is optional. Leaving it out requests statistics for all
            // archives rather than one.
            parameterList.Add(owner, executionOptions, "archive", "string", isRequired: false);

            // dataRecordArrayPathInResult is not given here, while the record searches set it to
            // response.docs.[*] and the yearsago function sets it to null.
            AddODataEntity(owner, executionOptions,
                           sqlExecutionStep, dataContainerMetadata,
                           catalogName, schemaName, objectName,
                           "tablefunction",
                           "{res:fenladex_archive_links_statistics}",
                           entitySet: "https://api.openarchieven.nl/1.1/stats/links.json?",
                           identifierPropertyName: "id",
                           parameters: parameterList,
                           columnAuthorizable: true,
                           columnInsertable: false,
                           columnUpdatable: false,
                           columnDeletable: false);

            // In this object, archive comes from JSON archive, not from archive_code as in
            // openarch_archives.
            AddField(owner, executionOptions, sqlExecutionStep, dataContainerMetadata,
                     catalogName, schemaName, objectName,
                     "archive", "string", isRequired: true,
                     apiName: "archive",
                     columnReadable: true);

            // Link counts are declared as int64, so they are returned as numbers, unlike the
            // string counts of the source-type table.
            AddField(owner, executionOptions, sqlExecutionStep, dataContainerMetadata,
                     catalogName, schemaName, objectName,
                     "count", "int64", isRequired: true,
                     apiName: "count",
                     columnReadable: true);
        }        
        #endregion Archive Links Statistics

        #region Total Archive Records Statistics

        {
            // The block scope lets this block reuse the local names again.
            const string
                schemaName     = "OPENARCH",
                objectName     = "openarch_archive_statistics";
      
            // This table and openarch_archive_record_statistics read the same records endpoint.
            // This one takes no parameters, while the other accepts an archive code filter.
            AddODataEntity(owner, executionOptions,
                           sqlExecutionStep, dataContainerMetadata,
                           catalogName, schemaName, objectName,
                           "table",
                           "{res:fenladex_archive_statistics}",
                           entitySet: "https://api.openarchieven.nl/1.1/stats/records.json?",
                           identifierPropertyName: "id",
                           columnAuthorizable: true,
                           columnInsertable: false,
                           columnUpdatable: false,
                           columnDeletable: false);

            // The code goes to "archive" and the JSON "archive" goes to "archive_name". The SQL
            // column "archive" therefore does not hold the JSON value of the same name.
            AddField(owner, executionOptions, sqlExecutionStep, dataContainerMetadata,
                     catalogName, schemaName, objectName,
                     "archive", "string", isRequired: true,
                     apiName: "archive_code",
                     columnReadable: true);

            // count is declared int64, matching the count of the filtered twin
            // openarch_archive_record_statistics.
            AddField(owner, executionOptions, sqlExecutionStep, dataContainerMetadata,
                     catalogName, schemaName, objectName,
                     "count", "int64", isRequired: true,
                     apiName: "count",
                     columnReadable: true);

            // Carries the JSON "archive" value, which the other column name was taken from. See
            // the mapping above.
            AddField(owner, executionOptions, sqlExecutionStep, dataContainerMetadata,
                     catalogName, schemaName, objectName,
                     "archive_name", "string", isRequired: true,
                     apiName: "archive",
                     columnReadable: true);
        }        
        #endregion Total Archive Records Statistics

        #region Comments Statistics

        {
            // This object reads the comments endpoint with one optional filter.
            const string
                schemaName     = "OPENARCH",
                objectName     = "openarch_comment_statistics";
      
            // The list holds one entry, which has an explicit field mapping.
            var parameterList =
                new TableFunctionParameterList();

            // The parameter is exposed under the SQL name "archive" but is tied to the field
            // "archive_code". This differs from the other statistics functions, where the
            // parameter carries the field name directly. The SQL name and the field are kept apart
            // on purpose, so renaming one does not rename the other.
            parameterList.Add(owner, executionOptions, "archive", "string", isRequired: false, field: "archive_code");
           
            // This is the 1.1 comments statistics endpoint. Like the links statistics, it leaves
            // the record array path unset.
            AddODataEntity(owner, executionOptions,
                           sqlExecutionStep, dataContainerMetadata,
                           catalogName, schemaName, objectName,
                           "tablefunction",
                           "{res:fenladex_archive_comment_statistics}",
                           entitySet: "https://api.openarchieven.nl/1.1/stats/comments.json?",
                           identifierPropertyName: "id",
                           parameters: parameterList,
                           columnAuthorizable: true,
                           columnInsertable: false,
                           columnUpdatable: false,
                           columnDeletable: false);

            // The output archive comes from JSON archive, while the parameter named archive is
            // tied to field archive_code. The input and output with one SQL name therefore refer
            // to different JSON properties.
            AddField(owner, executionOptions, sqlExecutionStep, dataContainerMetadata,
                     catalogName, schemaName, objectName,
                     "archive", "string", isRequired: true,
                     apiName: "archive",
                     columnReadable: true);

            // Comment counts are int64, like the link counts.
            AddField(owner, executionOptions, sqlExecutionStep, dataContainerMetadata,
                     catalogName, schemaName, objectName,
                     "count", "int64", isRequired: true,
                     apiName: "count",
                     columnReadable: true);
        }        
        #endregion Comments Statistics

        #region Source Statistics

        {
            // openarch_source_types is a table, so it has no parameter list.
            const string
                schemaName     = "OPENARCH",
                objectName     = "openarch_source_types";
      
            // A parameterless table over the sources endpoint. openarch_source_types_by_archive
            // reads the same endpoint with an optional archive filter.
            AddODataEntity(owner, executionOptions,
                           sqlExecutionStep, dataContainerMetadata,
                           catalogName, schemaName, objectName,
                           "table",
                           "{res:fenladex_source_types}",
                           entitySet: "https://api.openarchieven.nl/1.1/stats/sources.json?",
                           identifierPropertyName: "id",
                           columnAuthorizable: true,
                           columnInsertable: false,
                           columnUpdatable: false,
                           columnDeletable: false);

            // sourcetype is the key value. The local and English labels that follow describe it.
            AddField(owner, executionOptions, sqlExecutionStep, dataContainerMetadata,
                     catalogName, schemaName, objectName,
                     "sourcetype", "string", isRequired: true,
                     apiName: "sourcetype",
                     columnReadable: true);

            // sourcetypelocal is the label in the local language, per its name and the pattern of
            // the English column.
            AddField(owner, executionOptions, sqlExecutionStep, dataContainerMetadata,
                     catalogName, schemaName, objectName,
                     "sourcetypelocal", "string", isRequired: true,
                     apiName: "sourcetypelocal",
                     columnReadable: true);

            // sourcetypeenglish sits next to the local label, under the same naming as the
            // event-type columns.
            AddField(owner, executionOptions, sqlExecutionStep, dataContainerMetadata,
                     catalogName, schemaName, objectName,
                     "sourcetypeenglish", "string", isRequired: true,
                     apiName: "sourcetypeenglish",
                     columnReadable: true);

            // The count here is a string, while the filtered variant declares the same JSON value
            // as int64. Queries combining the two objects need to convert one side.
            AddField(owner, executionOptions, sqlExecutionStep, dataContainerMetadata,
                     catalogName, schemaName, objectName,
                     "count", "string", isRequired: true,
                     apiName: "count",
                     columnReadable: true);
        }        
        #endregion Source Statistics

        #region Family Name Statistics

        {
            // This is a table, so it has no parameters and every query reads the unfiltered
            // statistics.
            const string
                schemaName     = "OPENARCH",
                objectName     = "openarch_family_names";
      
            // A parameterless view of family-name statistics. openarch_family_names_by_place reads
            // the same endpoint with filters.
            AddODataEntity(owner, executionOptions,
                           sqlExecutionStep, dataContainerMetadata,
                           catalogName, schemaName, objectName,
                           "table",
                           "{res:fenladex_family_names}",
                           entitySet: "https://api.openarchieven.nl/1.1/stats/familynames.json?",
                           identifierPropertyName: "id",
                           dataRecordArrayPathInResult: "rows.[*].c",
                           columnAuthorizable: true,
                           columnInsertable: false,
                           columnUpdatable: false,
                           columnDeletable: false);

            // Each row of this response is an array of cells, and a column is picked by position.
            // Cell 0 holds the family name and cell 1 holds the count. Swapping the indexes swaps
            // the columns.
            AddField(owner, executionOptions, sqlExecutionStep, dataContainerMetadata,
                     catalogName, schemaName, objectName,
                     "family_name", "string", isRequired: true,
                     apiName: "[0].v",
                     columnReadable: true);

            // The count is read from the "v" value of the second cell and declared as a string, so
            // it keeps whatever text form the cell has. A value such as "1234" stays text until
            // the query converts it.
            AddField(owner, executionOptions, sqlExecutionStep, dataContainerMetadata,
                     catalogName, schemaName, objectName,
                     "count", "string", isRequired: true,
                     apiName: "[1].v",
                     columnReadable: true);
        }        
        #endregion Family Name Statistics

        #region Professions Statistics

        { 
            // A parameterless table over the professions endpoint. openarch_professions_by_place
            // reads the same endpoint with optional filters.
            const string
                schemaName     = "OPENARCH",
                objectName     = "openarch_professions";
   
            // As in the family-name table, rows are the c arrays under rows.[*], so the fields
            // below pick cells by index, not by name.
            AddODataEntity(owner, executionOptions,
                           sqlExecutionStep, dataContainerMetadata,
                           catalogName, schemaName, objectName,
                           "table",
                           "{res:fenladex_professions}",
                           entitySet: "https://api.openarchieven.nl/1.1/stats/professions.json?",
                           identifierPropertyName: "id",
                           dataRecordArrayPathInResult: "rows.[*].c",
                           columnAuthorizable: true,
                           columnInsertable: false,
                           columnUpdatable: false,
                           columnDeletable: false);

            // Cell 0 is the profession and cell 1 is its count. The positions must match the
            // service's cell order.
            AddField(owner, executionOptions, sqlExecutionStep, dataContainerMetadata,
                     catalogName, schemaName, objectName,
                     "profession", "string", isRequired: true,
                     apiName: "[0].v",
                     columnReadable: true);

            // The count is cell 1, kept as a string like the family-name count. openarch_breakdown
            // declares its count as int64.
            AddField(owner, executionOptions, sqlExecutionStep, dataContainerMetadata,
                     catalogName, schemaName, objectName,
                     "count", "string", isRequired: true,
                     apiName: "[1].v",
                     columnReadable: true);
        }
        #endregion Professions Statistics

        #region Birth Metadata

        {
            // The block scope lets this block reuse the local names. Only the parameters and the
            // entity are set here.
            const string
                schemaName     = "OPENARCH",
                objectName     = "openarch_births";
     
            // This list is used only for births. Deaths and marriages build their own.
            var parameterList =
                new TableFunctionParameterList();

            // "name" is required. Year, place and province narrow the search, and "number_show"
            // with "start" page through the results.
            parameterList.Add(owner, executionOptions, "name", "string", isRequired: true);
            // eventyear is an integer here, while openarch_persons_per_year takes its years as a
            // string.
            parameterList.Add(owner, executionOptions, "eventyear", "int32", isRequired: false);
            // The optional place filter has the same name as the eventplace column that the loop
            // below adds.
            parameterList.Add(owner, executionOptions, "eventplace", "string", isRequired: false);
            // births are the only one of the three record functions that declare eventprovince.
            parameterList.Add(owner, executionOptions, "eventprovince", "string", isRequired: false);
            // number_show sets the page size, as in the record search.
            parameterList.Add(owner, executionOptions, "number_show", "int32", isRequired: false);
            // start gives the offset of the first row. With number_show 50, start 50 returns the
            // second page.
            parameterList.Add(owner, executionOptions, "start", "int32", isRequired: false);
            
            // Only the entity is registered here. Its columns come from the loop after the
            // marriages block, so until then this object has no fields.
            AddODataEntity(owner, executionOptions,
                           sqlExecutionStep, dataContainerMetadata,
                           catalogName, schemaName, objectName,
                           "tablefunction",
                           "{res:fenladex_openarch_births}",
                           entitySet: "https://api.openarchieven.nl/1.1/records/getBirths.json?",
                           identifierPropertyName: "id",
                           dataRecordArrayPathInResult: "response.docs.[*]",
                           parameters: parameterList,
                           columnAuthorizable: true,
                           columnInsertable: false,
                           columnUpdatable: false,
                           columnDeletable: false);
        }        
        #endregion Birth Metadata

        #region Deaths Metadata

        {
            // The same layout as births, with a new scope and the object name openarch_deaths.
            const string
                schemaName     = "OPENARCH",
                objectName     = "openarch_deaths";
     
            // This is a separate list, so removing a parameter from births does not touch deaths.
            var parameterList =
                new TableFunctionParameterList();

            // Deaths accept the same filters as births except "eventprovince", which is not
            // declared here.
            parameterList.Add(owner, executionOptions, "name", "string", isRequired: true);
            // eventyear is an integer filter, as for births and marriages.
            parameterList.Add(owner, executionOptions, "eventyear", "int32", isRequired: false);
            // eventplace is optional, as for births.
            parameterList.Add(owner, executionOptions, "eventplace", "string", isRequired: false);
            // The paging pair number_show and start follows, as in the other record searches.
            parameterList.Add(owner, executionOptions, "number_show", "int32", isRequired: false);
            // start is the offset of the first row, used with number_show.
            parameterList.Add(owner, executionOptions, "start", "int32", isRequired: false);
            
            // The deaths entity gets its columns from the shared loop below, not in this block.
            AddODataEntity(owner, executionOptions,
                           sqlExecutionStep, dataContainerMetadata,
                           catalogName, schemaName, objectName,
                           "tablefunction",
                           "{res:fenladex_openarch_deaths}",
                           entitySet: "https://api.openarchieven.nl/1.1/records/getDeaths.json?",
                           identifierPropertyName: "id",
                           dataRecordArrayPathInResult: "response.docs.[*]",
                           parameters: parameterList,
                           columnAuthorizable: true,
                           columnInsertable: false,
                           columnUpdatable: false,
                           columnDeletable: false);
        }        
        #endregion Deaths Metadata
        
        #region Marriages Metadata

        {
            // The marriages block is the last of the three registrations that the shared loop
            // depends on.
            const string
                schemaName     = "OPENARCH",
                objectName     = "openarch_marriages";
     
            // This list differs from births and deaths by taking two names instead of one.
            var parameterList =
                new TableFunctionParameterList();

            // A marriage search needs both partner names. Both are required, so a call with one
            // name is rejected.
            parameterList.Add(owner, executionOptions, "name1", "string", isRequired: true);
            // name2 is the second required partner name.
            parameterList.Add(owner, executionOptions, "name2", "string", isRequired: true);
            // The remaining filters match the deaths list: eventyear, eventplace and the paging
            // pair.
            parameterList.Add(owner, executionOptions, "eventyear", "int32", isRequired: false);
            // eventplace is an optional string filter, as in births and deaths.
            parameterList.Add(owner, executionOptions, "eventplace", "string", isRequired: false);
            // number_show is the page size of the marriage search.
            parameterList.Add(owner, executionOptions, "number_show", "int32", isRequired: false);
            // start is the row offset used with number_show.
            parameterList.Add(owner, executionOptions, "start", "int32", isRequired: false);
            
            // This is the last of the three entities whose columns the loop below fills in.
            AddODataEntity(owner, executionOptions,
                           sqlExecutionStep, dataContainerMetadata,
                           catalogName, schemaName, objectName,
                           "tablefunction",
                           "{res:fenladex_openarch_marriages}",
                           entitySet: "https://api.openarchieven.nl/1.1/records/getMarriages.json?",
                           identifierPropertyName: "id",
                           dataRecordArrayPathInResult: "response.docs.[*]",
                           parameters: parameterList,
                           columnAuthorizable: true,
                           columnInsertable: false,
                           columnUpdatable: false,
                           columnDeletable: false);
        }        
        #endregion Marriages Metadata

        #region Birth, Death and Marriage Fields

        // Births, deaths and marriages return the same document shape, so their columns are
        // declared once in this loop rather than in each block. The loop comes after all three
        // entities are registered above. This keeps the rule every other block follows: register
        // the entity first, then add its fields.
        foreach (string objectName in new string[] { "openarch_births", "openarch_deaths", "openarch_marriages" })
        {
            // The schema constant is declared inside the loop body because the object name varies
            // per pass while the schema stays the same. It must match the schema used when the
            // three entities were registered above, or the fields attach to a different object.
            const string
                schemaName     = "OPENARCH";

            // Each field added here goes to all three objects. A column that belongs to only one
            // of them must be added in that object's own block, not in this loop.
            AddField(owner, executionOptions, sqlExecutionStep, dataContainerMetadata,
                     catalogName, schemaName, objectName,
                     "person_id", "string", isRequired: true,
                     apiName: "pid",
                     columnReadable: true);

            // identifier is added to all three objects under the same JSON name as in the record
            // search.
            AddField(owner, executionOptions, sqlExecutionStep, dataContainerMetadata,
                     catalogName, schemaName, objectName,
                     "identifier", "string", isRequired: true,
                     apiName: "identifier",
                     columnReadable: true);

            // archive_code is read at the top level of each document, not nested as in the
            // transcription objects.
            AddField(owner, executionOptions, sqlExecutionStep, dataContainerMetadata,
                     catalogName, schemaName, objectName,
                     "archive_code", "string", isRequired: true,
                     apiName: "archive_code",
                     columnReadable: true);

            // archive_org is copied unchanged for births, deaths and marriages alike.
            AddField(owner, executionOptions, sqlExecutionStep, dataContainerMetadata,
                     catalogName, schemaName, objectName,
                     "archive_org", "string", isRequired: true,
                     apiName: "archive_org",
                     columnReadable: true);

            // In these three objects, archive maps to JSON archive, as in the record search.
            AddField(owner, executionOptions, sqlExecutionStep, dataContainerMetadata,
                     catalogName, schemaName, objectName,
                     "archive", "string", isRequired: true,
                     apiName: "archive",
                     columnReadable: true);

            // personname is one string column for all three objects. A marriage row still carries
            // a single person name per row.
            AddField(owner, executionOptions, sqlExecutionStep, dataContainerMetadata,
                     catalogName, schemaName, objectName,
                     "personname", "string", isRequired: true,
                     apiName: "personname",
                     columnReadable: true);

            // relationtype is a column of all three objects, though none of them declares it as a
            // filter.
            AddField(owner, executionOptions, sqlExecutionStep, dataContainerMetadata,
                     catalogName, schemaName, objectName,
                     "relationtype", "string", isRequired: true,
                     apiName: "relationtype",
                     columnReadable: true);

            // eventtype tells the three kinds apart, since all three share this column set.
            AddField(owner, executionOptions, sqlExecutionStep, dataContainerMetadata,
                     catalogName, schemaName, objectName,
                     "eventtype", "string", isRequired: true,
                     apiName: "eventtype",
                     columnReadable: true);

            // The date parts are strings. A missing day leaves the column empty rather than
            // failing a conversion.
            AddField(owner, executionOptions, sqlExecutionStep, dataContainerMetadata,
                     catalogName, schemaName, objectName,
                     "eventdate_day", "string", isRequired: true,
                     apiName: "eventdate.day",
                     columnReadable: true);

            // The month is read from the nested eventdate object, like the day.
            AddField(owner, executionOptions, sqlExecutionStep, dataContainerMetadata,
                     catalogName, schemaName, objectName,
                     "eventdate_month", "string", isRequired: true,
                     apiName: "eventdate.month",
                     columnReadable: true);

            // The year is a string column, while the eventyear filter on these functions is an
            // integer.
            AddField(owner, executionOptions, sqlExecutionStep, dataContainerMetadata,
                     catalogName, schemaName, objectName,
                     "eventdate_year", "string", isRequired: true,
                     apiName: "eventdate.year",
                     columnReadable: true);

            // This column shares its name with the optional eventplace filter of all three
            // functions.
            AddField(owner, executionOptions, sqlExecutionStep, dataContainerMetadata,
                     catalogName, schemaName, objectName,
                     "eventplace", "string", isRequired: true,
                     apiName: "eventplace",
                     columnReadable: true);

            // sourcetype is the last but one column here and the first in
            // openarch_archives_by_name. Columns are matched by name, so the order has no effect.
            AddField(owner, executionOptions, sqlExecutionStep, dataContainerMetadata,
                     catalogName, schemaName, objectName,
                     "sourcetype", "string", isRequired: true,
                     apiName: "sourcetype",
                     columnReadable: true);

            // url is the final column added to each object on every pass of the loop.
            AddField(owner, executionOptions, sqlExecutionStep, dataContainerMetadata,
                     catalogName, schemaName, objectName,
                     "url", "string", isRequired: true,
                     apiName: "url",
                     columnReadable: true);
        }
        #endregion Birth, Death and Marriage Fields
        
        #region Matches Metadata

        {
            // A new scope for the match function, the last record-based function before the
            // statistics blocks.
            const string
                schemaName     = "OPENARCH",
                objectName     = "openarch_matches";
     
            // The match list mixes a string name, an integer year and an optional lang.
            var parameterList =
                new TableFunctionParameterList();

            // Both a name and a birth year are required for a match lookup. The birth year is an
            // integer.
            parameterList.Add(owner, executionOptions, "name", "string", isRequired: true);
            // birthyear is required, so a match lookup without a year cannot be made.
            parameterList.Add(owner, executionOptions, "birthyear", "int32", isRequired: true);
            // lang is optional and returned by no column, as in the other functions that take it.
            parameterList.Add(owner, executionOptions, "lang", "string", isRequired: false);
            
            // Records come from response.docs, as in the search functions, but the column set
            // below is smaller.
            AddODataEntity(owner, executionOptions,
                           sqlExecutionStep, dataContainerMetadata,
                           catalogName, schemaName, objectName,
                           "tablefunction",
                           "{res:fenladex_openarch_matches}",
                           entitySet: "https://api.openarchieven.nl/1.1/records/match.json?",
                           identifierPropertyName: "id",
                           dataRecordArrayPathInResult: "response.docs.[*]",
                           parameters: parameterList,
                           columnAuthorizable: true,
                           columnInsertable: false,
                           columnUpdatable: false,
                           columnDeletable: false);
            
            // Match rows expose "uri" rather than the "url" column used by the search results.
            // Queries joining the two use different column names.
            AddField(owner, executionOptions, sqlExecutionStep, dataContainerMetadata,
                     catalogName, schemaName, objectName,
                     "uri", "string", isRequired: true,
                     apiName: "uri",
                     columnReadable: true);

            // eventtype is one of seven match columns. Matches declare no person_id and no event
            // date columns.
            AddField(owner, executionOptions, sqlExecutionStep, dataContainerMetadata,
                     catalogName, schemaName, objectName,
                     "eventtype", "string", isRequired: true,
                     apiName: "eventtype",
                     columnReadable: true);

            // eventplace is returned, but unlike the search functions it is not a filter here.
            AddField(owner, executionOptions, sqlExecutionStep, dataContainerMetadata,
                     catalogName, schemaName, objectName,
                     "eventplace", "string", isRequired: true,
                     apiName: "eventplace",
                     columnReadable: true);

            // sourcetype is read under the same JSON name as in the search results.
            AddField(owner, executionOptions, sqlExecutionStep, dataContainerMetadata,
                     catalogName, schemaName, objectName,
                     "sourcetype", "string", isRequired: true,
                     apiName: "sourcetype",
                     columnReadable: true);

            // Here archive maps to JSON archive, as in the search results.
            AddField(owner, executionOptions, sqlExecutionStep, dataContainerMetadata,
                     catalogName, schemaName, objectName,
                     "archive", "string", isRequired: true,
                     apiName: "archive",
                     columnReadable: true);

            // archive_code is read at top level, next to archive.
            AddField(owner, executionOptions, sqlExecutionStep, dataContainerMetadata,
                     catalogName, schemaName, objectName,
                     "archive_code", "string", isRequired: true,
                     apiName: "archive_code",
                     columnReadable: true);

            // archive_org closes the match column list. It is read under the same JSON name as in
            // the search results.
            AddField(owner, executionOptions, sqlExecutionStep, dataContainerMetadata,
                     catalogName, schemaName, objectName,
                     "archive_org", "string", isRequired: true,
                     apiName: "archive_org",
                     columnReadable: true);
        }        
        #endregion Matches Metadata
        
        #region Archive Record Metadata

        {
            // This name differs from openarch_archive_statistics, which reads the same endpoint as
            // a parameterless table.
            const string
                schemaName     = "OPENARCH",
                objectName     = "openarch_archive_record_statistics";
       
            // The list holds one optional entry, named archive_code, not archive as in the links
            // and comments statistics.
            var parameterList =
                new TableFunctionParameterList();

            // The archive code filter is optional. Without it the endpoint returns records for
            // every archive.
            parameterList.Add(owner, executionOptions, "archive_code", "string", isRequired: false);
           
            // dataRecordArrayPathInResult is passed as null here, while
            // openarch_archive_statistics leaves it out for the same endpoint.
            AddODataEntity(owner, executionOptions,
                           sqlExecutionStep, dataContainerMetadata,
                           catalogName, schemaName, objectName,
                           "tablefunction",
                           "{res:fenladex_openarch_archive_record_statistics}",
                           entitySet: "https://api.openarchieven.nl/1.1/stats/records.json?",
                           identifierPropertyName: "id",
                           dataRecordArrayPathInResult: null,
                           parameters: parameterList,
                           columnAuthorizable: true,
                           columnInsertable: false,
                           columnUpdatable: false,
                           columnDeletable: false);
            
            // Same renaming as the records statistics table: the SQL "archive" holds the code and
            // "archive_name" holds the JSON "archive".
            AddField(owner, executionOptions, sqlExecutionStep, dataContainerMetadata,
                     catalogName, schemaName, objectName,
                     "archive", "string", isRequired: true,
                     apiName: "archive_code",
                     columnReadable: true);

            // archive_name holds JSON archive, completing the swap described above.
            AddField(owner, executionOptions, sqlExecutionStep, dataContainerMetadata,
                     catalogName, schemaName, objectName,
                     "archive_name", "string", isRequired: true,
                     apiName: "archive",
                     columnReadable: true);

            // count is int64 here too, so this function and the parameterless table agree on the
            // count type.
            AddField(owner, executionOptions, sqlExecutionStep, dataContainerMetadata,
                     catalogName, schemaName, objectName,
                     "count", "int64", isRequired: true,
                     apiName: "count",
                     columnReadable: true);
        }        
        #endregion Archive Record Metadata

        #region Source Types per Record Metadata

        {
            // The filtered counterpart of openarch_source_types over the same sources endpoint.
            const string
                schemaName     = "OPENARCH",
                objectName     = "openarch_source_types_by_archive";
     
            // The list holds one optional entry.
            var parameterList =
                new TableFunctionParameterList();

            // This is the same optional archive_code filter as in
            // openarch_archive_record_statistics and openarch_event_types.
            parameterList.Add(owner, executionOptions, "archive_code", "string", isRequired: false);
           
            // dataRecordArrayPathInResult is passed as null explicitly, while
            // openarch_source_types leaves the argument out.
            AddODataEntity(owner, executionOptions,
                           sqlExecutionStep, dataContainerMetadata,
                           catalogName, schemaName, objectName,
                           "tablefunction",
                           "{res:fenladex_openarch_source_types_by_archive}",
                           entitySet: "https://api.openarchieven.nl/1.1/stats/sources.json?",
                           identifierPropertyName: "id",
                           dataRecordArrayPathInResult: null,
                           parameters: parameterList,
                           columnAuthorizable: true,
                           columnInsertable: false,
                           columnUpdatable: false,
                           columnDeletable: false);
            
            // sourcetype matches the key column of openarch_source_types by name and type.
            AddField(owner, executionOptions, sqlExecutionStep, dataContainerMetadata,
                     catalogName, schemaName, objectName,
                     "sourcetype", "string", isRequired: true,
                     apiName: "sourcetype",
                     columnReadable: true);

            // The local label is read under the same name as in the parameterless table.
            AddField(owner, executionOptions, sqlExecutionStep, dataContainerMetadata,
                     catalogName, schemaName, objectName,
                     "sourcetypelocal", "string", isRequired: true,
                     apiName: "sourcetypelocal",
                     columnReadable: true);

            // The English label is also the same as in the parameterless table.
            AddField(owner, executionOptions, sqlExecutionStep, dataContainerMetadata,
                     catalogName, schemaName, objectName,
                     "sourcetypeenglish", "string", isRequired: true,
                     apiName: "sourcetypeenglish",
                     columnReadable: true);

            // count is int64 here, while the parameterless table declares it as a string.
            AddField(owner, executionOptions, sqlExecutionStep, dataContainerMetadata,
                     catalogName, schemaName, objectName,
                     "count", "int64", isRequired: true,
                     apiName: "count",
                     columnReadable: true);
        }
        #endregion Source Types per Record Metadata

        #region Event Types Metadata

        {
            // The event-type counterpart of openarch_source_types_by_archive, over the events
            // endpoint.
            const string
                schemaName     = "OPENARCH",
                objectName     = "openarch_event_types";
     
            // The list holds one optional entry.
            var parameterList =
                new TableFunctionParameterList();

            // Optional archive filter. The three event-type columns carry the code, the local
            // label and the English label of each type.
            parameterList.Add(owner, executionOptions, "archive_code", "string", isRequired: false);
           
            // dataRecordArrayPathInResult is passed as null, as in the other two filtered
            // statistics functions.
            AddODataEntity(owner, executionOptions,
                           sqlExecutionStep, dataContainerMetadata,
                           catalogName, schemaName, objectName,
                           "tablefunction",
                           "{res:fenladex_openarch_event_types}",
                           entitySet: "https://api.openarchieven.nl/1.1/stats/events.json?",
                           identifierPropertyName: "id",
                           dataRecordArrayPathInResult: null,
                           parameters: parameterList,
                           columnAuthorizable: true,
                           columnInsertable: false,
                           columnUpdatable: false,
                           columnDeletable: false);
            
            // eventtype is the key column. The search and match functions return values of this
            // column under the same name.
            AddField(owner, executionOptions, sqlExecutionStep, dataContainerMetadata,
                     catalogName, schemaName, objectName,
                     "eventtype", "string", isRequired: true,
                     apiName: "eventtype",
                     columnReadable: true);

            // eventtypelocal is the local label of each type.
            AddField(owner, executionOptions, sqlExecutionStep, dataContainerMetadata,
                     catalogName, schemaName, objectName,
                     "eventtypelocal", "string", isRequired: true,
                     apiName: "eventtypelocal",
                     columnReadable: true);

            // eventtypeenglish is the English label of each type.
            AddField(owner, executionOptions, sqlExecutionStep, dataContainerMetadata,
                     catalogName, schemaName, objectName,
                     "eventtypeenglish", "string", isRequired: true,
                     apiName: "eventtypeenglish",
                     columnReadable: true);

            // The count is int64, like the other filtered statistics counts.
            AddField(owner, executionOptions, sqlExecutionStep, dataContainerMetadata,
                     catalogName, schemaName, objectName,
                     "count", "int64", isRequired: true,
                     apiName: "count",
                     columnReadable: true);
        }
        #endregion Event Types Metadata

        #region Family Name Statistics

        {
            // The filtered counterpart of openarch_family_names, over the same familynames
            // endpoint.
            const string
                schemaName     = "OPENARCH",
                objectName     = "openarch_family_names_by_place";
       
            // Every entry in this list is optional, so the function can be called with no
            // arguments.
            var parameterList =
                new TableFunctionParameterList();

            // All filters are optional. "eventyearstart" and "eventyearend" bound the years
            // counted.
            parameterList.Add(owner, executionOptions, "eventplace", "string", isRequired: false);
            // The year bounds are named eventyearstart and eventyearend here, while
            // openarch_breakdown and openarch_transcriptions use year_start and year_end.
            parameterList.Add(owner, executionOptions, "eventyearstart", "int32", isRequired: false);
            // eventyearend is an integer, like eventyearstart.
            parameterList.Add(owner, executionOptions, "eventyearend", "int32", isRequired: false);
            // This filter is declared as a string, like the parameter of the same name in the
            // breakdown function. Values are passed with the declared type of each
            // function.
            parameterList.Add(owner, executionOptions, "eventtype", "string", isRequired: false);
            // number_show limits the number of family-name rows returned.
            parameterList.Add(owner, executionOptions, "number_show", "int32", isRequired: false);
            // lang is optional, as in the other statistics functions that take it.
            parameterList.Add(owner, executionOptions, "lang", "string", isRequired: false);

            // Rows are the c arrays under rows.[*], as in the parameterless table, so the cell
            // indexes below must stay the same as there.
            AddODataEntity(owner, executionOptions,
                           sqlExecutionStep, dataContainerMetadata,
                           catalogName, schemaName, objectName,
                           "tablefunction",
                           "{res:fenladex_openarch_family_names_by_place}",
                           entitySet: "https://api.openarchieven.nl/1.1/stats/familynames.json?",
                           identifierPropertyName: "id",
                           dataRecordArrayPathInResult: "rows.[*].c",
                           parameters: parameterList,
                           columnAuthorizable: true,
                           columnInsertable: false,
                           columnUpdatable: false,
                           columnDeletable: false);

            // Cell 0 holds the family name, as in openarch_family_names.
            AddField(owner, executionOptions, sqlExecutionStep, dataContainerMetadata,
                     catalogName, schemaName, objectName,
                     "family_name", "string", isRequired: true,
                     apiName: "[0].v",
                     columnReadable: true);

            // Cell 1 holds the count, as a string, as in the parameterless table.
            AddField(owner, executionOptions, sqlExecutionStep, dataContainerMetadata,
                     catalogName, schemaName, objectName,
                     "count", "string", isRequired: true,
                     apiName: "[1].v",
                     columnReadable: true);
        }        
        #endregion Family Name Statistics

        #region Professions Statistics

        { 
            // The filtered counterpart of openarch_professions.
            const string
                schemaName     = "OPENARCH",
                objectName     = "openarch_professions_by_place";
  
            // The list holds five optional parameters and no eventtype filter, unlike
            // openarch_family_names_by_place.
            var parameterList =
                new TableFunctionParameterList();

            // eventplace is optional, as in the family-name variant.
            parameterList.Add(owner, executionOptions, "eventplace", "string", isRequired: false); 
            // The start year uses the same name as in openarch_family_names_by_place.
            parameterList.Add(owner, executionOptions, "eventyearstart", "int32", isRequired: false); 
            // The end year is an integer, like the start year.
            parameterList.Add(owner, executionOptions, "eventyearend", "int32", isRequired: false); 
            // number_show limits the number of profession rows.
            parameterList.Add(owner, executionOptions, "number_show", "int32", isRequired: false); 
            // lang is optional and not returned by any column.
            parameterList.Add(owner, executionOptions, "lang", "string", isRequired: false);
            
            // The same cell layout as openarch_professions, with rows taken from rows.[*].c.
            AddODataEntity(owner, executionOptions,
                           sqlExecutionStep, dataContainerMetadata,
                           catalogName, schemaName, objectName,
                           "tablefunction",
                           "{res:fenladex_openarch_professions_by_place}",
                           entitySet: "https://api.openarchieven.nl/1.1/stats/professions.json?",
                           identifierPropertyName: "id",
                           dataRecordArrayPathInResult: "rows.[*].c",
                           parameters: parameterList,
                           columnAuthorizable: true,
                           columnInsertable: false,
                           columnUpdatable: false,
                           columnDeletable: false);

            // Cell 0 holds the profession.
            AddField(owner, executionOptions, sqlExecutionStep, dataContainerMetadata,
                     catalogName, schemaName, objectName,
                     "profession", "string", isRequired: true,
                     apiName: "[0].v",
                     columnReadable: true);

            // Cell 1 holds the count, kept as a string.
            AddField(owner, executionOptions, sqlExecutionStep, dataContainerMetadata,
                     catalogName, schemaName, objectName,
                     "count", "string", isRequired: true,
                     apiName: "[1].v",
                     columnReadable: true);
        }
        #endregion Professions Statistics

        #region Breakdown Statistics

        { 
            // This block registers the grouped statistics function over the breakdown endpoint.
            const string
                schemaName     = "OPENARCH",
                objectName     = "openarch_breakdown";
  
            // The list holds one required group_by and many optional filters.
            var parameterList =
                new TableFunctionParameterList();

            // "group_by" is required and decides what each result row counts. "key" holds the
            // group value and "label" its display text.
            parameterList.Add(owner, executionOptions, "group_by", "string", isRequired: true); 
            // archive_code narrows the grouping to one archive.
            parameterList.Add(owner, executionOptions, "archive_code", "string", isRequired: false); 
            // sourcetype is a string filter, like the sourcetype column of the search results.
            parameterList.Add(owner, executionOptions, "sourcetype", "string", isRequired: false); 
            // eventtype is a string filter, as in openarch_family_names_by_place.
            parameterList.Add(owner, executionOptions, "eventtype", "string", isRequired: false); 
            // eventplace is an optional place filter.
            parameterList.Add(owner, executionOptions, "eventplace", "string", isRequired: false); 
            // year_start is an integer lower bound, named differently from eventyearstart in the
            // family-name and profession functions.
            parameterList.Add(owner, executionOptions, "year_start", "int32", isRequired: false); 
            // year_end is the matching upper bound, also an integer.
            parameterList.Add(owner, executionOptions, "year_end", "int32", isRequired: false); 
            // "min_count" and "number_show" are integers. "sort" is a string here, unlike the
            // integer "sort" of the record search.
            parameterList.Add(owner, executionOptions, "min_count", "int32", isRequired: false); 
            // number_show limits the number of groups returned.
            parameterList.Add(owner, executionOptions, "number_show", "int32", isRequired: false); 
            // sort is a string here, while the record search declares its sort as an integer.
            parameterList.Add(owner, executionOptions, "sort", "string", isRequired: false); 
            // lang is the last optional parameter.
            parameterList.Add(owner, executionOptions, "lang", "string", isRequired: false);
            
            // Rows are the elements of results, a different array path from response.docs in the
            // record searches.
            AddODataEntity(owner, executionOptions,
                           sqlExecutionStep, dataContainerMetadata,
                           catalogName, schemaName, objectName,
                           "tablefunction",
                           "{res:fenladex_openarch_breakdown}",
                           entitySet: "https://api.openarchieven.nl/1.1/stats/breakdown.json?",
                           identifierPropertyName: "id",
                           dataRecordArrayPathInResult: "results.[*]",
                           parameters: parameterList, 
                           columnAuthorizable: true,
                           columnInsertable: false,
                           columnUpdatable: false,
                           columnDeletable: false);

            // key is a string even when the grouping is by a number such as a year.
            AddField(owner, executionOptions, sqlExecutionStep, dataContainerMetadata,
                     catalogName, schemaName, objectName,
                     "key", "string", isRequired: true,
                     apiName: "key",
                     columnReadable: true);

            // label is the display text that goes with key.
            AddField(owner, executionOptions, sqlExecutionStep, dataContainerMetadata,
                     catalogName, schemaName, objectName,
                     "label", "string", isRequired: true,
                     apiName: "label",
                     columnReadable: true);
           
            // Group counts are int64.
            AddField(owner, executionOptions, sqlExecutionStep, dataContainerMetadata,
                     catalogName, schemaName, objectName,
                     "count", "int64", isRequired: true,
                     apiName: "count",
                     columnReadable: true);
        }
        #endregion Breakdown Statistics

        #region Weather
        
        {
            // This block registers the weather lookup. It takes required date and coordinates.
            const string
                schemaName     = "OPENARCH",
                objectName     = "openarch_weather";
      
            // The list holds three required strings and an optional lang.
            var parameterList =
                new TableFunctionParameterList();

            // Date, longitude and latitude are all required and declared as strings, so
            // coordinates reach the service as text as given.
            parameterList.Add(owner, executionOptions, "date", "string", isRequired: true);
            // longitude comes before latitude in this list, the reverse of the common
            // latitude-longitude order, so check which is which when supplying values.
            parameterList.Add(owner, executionOptions, "longitude", "string", isRequired: true);
            // latitude is a string as well, passed as given.
            parameterList.Add(owner, executionOptions, "latitude", "string", isRequired: true);
            // lang is optional.
            parameterList.Add(owner, executionOptions, "lang", "string", isRequired: false);
            
            // Like the links statistics, this call leaves out dataRecordArrayPathInResult. The
            // fields below read named measurement objects directly.
            AddODataEntity(owner, executionOptions,
                           sqlExecutionStep, dataContainerMetadata,
                           catalogName, schemaName, objectName,
                           "tablefunction",
                           "{res:fenladex_openarch_weather}",
                           entitySet: "https://api.openarchieven.nl/1.1/related/weather.json?",
                           identifierPropertyName: "id",
                           parameters: parameterList,
                           columnAuthorizable: true,
                           columnInsertable: false,
                           columnUpdatable: false,
                           columnDeletable: false);

            // Each measurement is an object holding a "value" property. The columns read "X.value"
            // rather than the object itself.
            AddField(owner, executionOptions, sqlExecutionStep, dataContainerMetadata,
                     catalogName, schemaName, objectName,
                     "measurement_date", "string", isRequired: true,
                     apiName: "YYYYMMDD.value",
                     columnReadable: true);

            // The time is read from the value of its own measurement object.
            AddField(owner, executionOptions, sqlExecutionStep, dataContainerMetadata,
                     catalogName, schemaName, objectName,
                     "measurement_time", "string", isRequired: true,
                     apiName: "HHMM.value",
                     columnReadable: true);

            // station_number and the columns after it describe the station that gave the reading.
            AddField(owner, executionOptions, sqlExecutionStep, dataContainerMetadata,
                     catalogName, schemaName, objectName,
                     "station_number", "string", isRequired: true,
                     apiName: "STN.value",
                     columnReadable: true);

            // The station place is read from the value of its object.
            AddField(owner, executionOptions, sqlExecutionStep, dataContainerMetadata,
                     catalogName, schemaName, objectName,
                     "station_place", "string", isRequired: true,
                     apiName: "STN_PLACE.value",
                     columnReadable: true);

            // The station link is also read from the value of its object.
            AddField(owner, executionOptions, sqlExecutionStep, dataContainerMetadata,
                     catalogName, schemaName, objectName,
                     "station_url", "string", isRequired: true,
                     apiName: "STN_URL.value",
                     columnReadable: true);

            // Wind direction is exposed twice: the raw "value" and the "decoded" text of the same
            // measurement.
            AddField(owner, executionOptions, sqlExecutionStep, dataContainerMetadata,
                     catalogName, schemaName, objectName,
                     "wind_direction", "string", isRequired: true,
                     apiName: "DD.value",
                     columnReadable: true);

           // The decoded text reads the decoded property of the same wind-direction object that
           // the raw value comes from.
           AddField(owner, executionOptions, sqlExecutionStep, dataContainerMetadata,
                     catalogName, schemaName, objectName,
                     "wind_direction_decoded", "string", isRequired: true,
                     apiName: "DD.decoded",
                     columnReadable: true);

           // Wind speed is a string read from the value of its object.
           AddField(owner, executionOptions, sqlExecutionStep, dataContainerMetadata,
                     catalogName, schemaName, objectName,
                     "wind_speed", "string", isRequired: true,
                     apiName: "FH.value",
                     columnReadable: true);

           // Temperature and pressure are kept as strings, so their numeric form is left as the
           // service sends it.
           AddField(owner, executionOptions, sqlExecutionStep, dataContainerMetadata,
                     catalogName, schemaName, objectName,
                     "temperature", "string", isRequired: true,
                     apiName: "T.value",
                     columnReadable: true);

           // Pressure is the last weather column and also stays a string.
           AddField(owner, executionOptions, sqlExecutionStep, dataContainerMetadata,
                     catalogName, schemaName, objectName,
                     "pressure", "string", isRequired: true,
                     apiName: "P.value",
                     columnReadable: true);
        }
        #endregion Weather

        #region Census
        
        {
            // This block registers the census lookup by year, with optional place filters.
            const string
                schemaName     = "OPENARCH",
                objectName     = "openarch_census";
    
            // The list holds one required integer and three optional strings.
            var parameterList =
                new TableFunctionParameterList();

            // "year" is the only required census argument. Place, "gg_uri" and province are
            // optional filters.
            parameterList.Add(owner, executionOptions, "year", "int32", isRequired: true);
            // place is an optional filter. The column named name below holds the returned place.
            parameterList.Add(owner, executionOptions, "place", "string", isRequired: false);
            // gg_uri is both an optional filter and a returned column with the same name.
            parameterList.Add(owner, executionOptions, "gg_uri", "string", isRequired: false);
            // province is both an optional filter and a returned column.
            parameterList.Add(owner, executionOptions, "province", "string", isRequired: false);

            // Rows are the elements of the census array.
            AddODataEntity(owner, executionOptions,
                           sqlExecutionStep, dataContainerMetadata,
                           catalogName, schemaName, objectName,
                           "tablefunction",
                           "{res:fenladex_openarch_census}",
                           entitySet: "https://api.openarchieven.nl/1.1/related/census.json?",
                           identifierPropertyName: "id",
                           dataRecordArrayPathInResult: "census.[*]",
                           parameters: parameterList,
                           columnAuthorizable: true,
                           columnInsertable: false,
                           columnUpdatable: false,
                           columnDeletable: false);
            
            // name is the first census column, read as a string.
            AddField(owner, executionOptions, sqlExecutionStep, dataContainerMetadata,
                     catalogName, schemaName, objectName,
                     "name", "string", isRequired: true,
                     apiName: "name",
                     columnReadable: true);

            // province is returned as a string, matching the filter type.
            AddField(owner, executionOptions, sqlExecutionStep, dataContainerMetadata,
                     catalogName, schemaName, objectName,
                     "province", "string", isRequired: true,
                     apiName: "province",
                     columnReadable: true);

           
           // "year" is int32 and "population" is int64. Both are returned as numbers rather than
           // text.
           AddField(owner, executionOptions, sqlExecutionStep, dataContainerMetadata,
                     catalogName, schemaName, objectName,
                     "year", "int32", isRequired: true,
                     apiName: "year",
                     columnReadable: true);
           
           // population is int64, unlike the string counts of several statistics tables.
           AddField(owner, executionOptions, sqlExecutionStep, dataContainerMetadata,
                     catalogName, schemaName, objectName,
                     "population", "int64", isRequired: true,
                     apiName: "population",
                     columnReadable: true);

           // gg_uri is returned under the same name it has as a filter.
           AddField(owner, executionOptions, sqlExecutionStep, dataContainerMetadata,
                     catalogName, schemaName, objectName,
                     "gg_uri", "string", isRequired: true,
                     apiName: "gg_uri",
                     columnReadable: true);
        }        
        #endregion Census

        #region Transcriptions

        {
            // This block registers the full-text transcription search. It is paired with
            // openarch_transcription for detail.
            const string
                schemaName     = "OPENARCH",
                objectName     = "openarch_transcriptions";

            // The list holds one required query and eight optional filters and paging parameters.
            var parameterList =
                new TableFunctionParameterList();

            // "q" is the required full-text query. The archive, inventory and year filters and the
            // paging parameters are optional.
            parameterList.Add(owner, executionOptions, "q", "string", isRequired: true);
            // archive_code is a string filter. The returned archive_code comes from the nested
            // source_archive object.
            parameterList.Add(owner, executionOptions, "archive_code", "string", isRequired: false);
            // archive_number is passed as a string. The returned column reads archive_number.nr.
            parameterList.Add(owner, executionOptions, "archive_number", "string", isRequired: false);
            // inventory_number is passed as a string. The returned column reads
            // inventory_number.nr.
            parameterList.Add(owner, executionOptions, "inventory_number", "string", isRequired: false);
            // year_start and year_end use the same names as in openarch_breakdown.
            parameterList.Add(owner, executionOptions, "year_start", "int32", isRequired: false);
            // year_end is an integer upper bound.
            parameterList.Add(owner, executionOptions, "year_end", "int32", isRequired: false);
            // number_show is the page size.
            parameterList.Add(owner, executionOptions, "number_show", "int32", isRequired: false);
            // start is the row offset. With number_show 25, start 25 gives the second page.
            parameterList.Add(owner, executionOptions, "start", "int32", isRequired: false);
            // lang is optional.
            parameterList.Add(owner, executionOptions, "lang", "string", isRequired: false);
            
            // Results come from response.docs, as in the record searches.
            AddODataEntity(owner, executionOptions,
                           sqlExecutionStep, dataContainerMetadata,
                           catalogName, schemaName, objectName,
                           "tablefunction",
                           "{res:fenladex_openarch_transcriptions}",
                           entitySet: "https://api.openarchieven.nl/1.1/transcriptions/search.json?",
                           identifierPropertyName: "id",
                           dataRecordArrayPathInResult: "response.docs.[*]",
                           parameters: parameterList,
                           columnAuthorizable: true,
                           columnInsertable: false,
                           columnUpdatable: false,
                           columnDeletable: false);

            // Returns the transcription "id" that openarch_transcription accepts as its required
            // parameter.
            AddField(owner, executionOptions, sqlExecutionStep, dataContainerMetadata,
                     catalogName, schemaName, objectName,
                     "id", "string", isRequired: true,
                     apiName: "id",
                     columnReadable: true);

            // uri, not url, is the link column here, as in openarch_matches.
            AddField(owner, executionOptions, sqlExecutionStep, dataContainerMetadata,
                     catalogName, schemaName, objectName,
                     "uri", "string", isRequired: true,
                     apiName: "uri",
                     columnReadable: true);

          // Archive fields come from the nested "source_archive" object. Archive and inventory
          // numbers come from their own nested objects, each split into "nr" and "title".
          AddField(owner, executionOptions, sqlExecutionStep, dataContainerMetadata,
                     catalogName, schemaName, objectName,
                     "archive_code", "string", isRequired: true,
                     apiName: "source_archive.archive_code",
                     columnReadable: true);

          // archive_name comes from source_archive.name, not from a top-level archive property.
          AddField(owner, executionOptions, sqlExecutionStep, dataContainerMetadata,
                     catalogName, schemaName, objectName,
                     "archive_name", "string", isRequired: true,
                     apiName: "source_archive.name",
                     columnReadable: true);

          // The number is the nr of the archive_number object.
          AddField(owner, executionOptions, sqlExecutionStep, dataContainerMetadata,
                     catalogName, schemaName, objectName,
                     "archive_number", "string", isRequired: true,
                     apiName: "archive_number.nr",
                     columnReadable: true);

          // The title comes from the same archive_number object as the number.
          AddField(owner, executionOptions, sqlExecutionStep, dataContainerMetadata,
                     catalogName, schemaName, objectName,
                     "archive_number_title", "string", isRequired: true,
                     apiName: "archive_number.title",
                     columnReadable: true);

          // The inventory number is the nr of inventory_number.
          AddField(owner, executionOptions, sqlExecutionStep, dataContainerMetadata,
                     catalogName, schemaName, objectName,
                     "inventory_number", "string", isRequired: true,
                     apiName: "inventory_number.nr",
                     columnReadable: true);

          // The inventory title comes from the same object as the inventory number.
          AddField(owner, executionOptions, sqlExecutionStep, dataContainerMetadata,
                     catalogName, schemaName, objectName,
                     "inventory_number_title", "string", isRequired: true,
                     apiName: "inventory_number.title",
                     columnReadable: true);

          // page is a string column read at the top level of each document.
          AddField(owner, executionOptions, sqlExecutionStep, dataContainerMetadata,
                     catalogName, schemaName, objectName,
                     "page", "string", isRequired: true,
                     apiName: "page",
                     columnReadable: true);
        }        
        #endregion Transcriptions

        #region Transcription Inventory

        {
            // Only the schema is a constant here. The object name is an ordinary local assigned
            // below.
            const string
                schemaName     = "OPENARCH";
            // Unlike the other blocks, the object name here comes from a class member rather than
            // a local literal. Other code in this partial class can therefore refer to the same
            // name. Changing the member renames this table function.
            string
                objectName     = tableTranscriptionInv;
     
            // All entries in this list are optional.
            var parameterList =
                new TableFunctionParameterList();

            // All parameters are optional. Without an archive number the browse endpoint lists at
            // a higher level.
            parameterList.Add(owner, executionOptions, "archive_code", "string", isRequired: false);
            // archive_number is a string filter.
            parameterList.Add(owner, executionOptions, "archive_number", "string", isRequired: false);
            // lang is optional.
            parameterList.Add(owner, executionOptions, "lang", "string", isRequired: false);
            
            // This uses the transcription browse endpoint, with rows taken from response.docs.
            // AddForeignKeys looks tables up by name, and TranscriptionInventoriesTableName holds
            // a literal. A key declared under that constant reaches this object only if
            // tableTranscriptionInv holds the same text.
            AddODataEntity(owner, executionOptions,
                           sqlExecutionStep, dataContainerMetadata,
                           catalogName, schemaName, objectName,
                           "tablefunction",
                           "{res:fenladex_openarch_transcription_inventories}",
                           entitySet: "https://api.openarchieven.nl/1.1/transcriptions/browse.json?",
                           identifierPropertyName: "id",
                           dataRecordArrayPathInResult: "response.docs.[*]",
                           parameters: parameterList,
                           columnAuthorizable: true,
                           columnInsertable: false,
                           columnUpdatable: false,
                           columnDeletable: false);

            // "nr" and "title" name each inventory entry, and "count" is the number of items under
            // it, as int64.
            AddField(owner, executionOptions, sqlExecutionStep, dataContainerMetadata,
                     catalogName, schemaName, objectName,
                     "nr", "string", isRequired: true,
                     apiName: "nr",
                     columnReadable: true);

            // title goes with nr and names each inventory entry.
            AddField(owner, executionOptions, sqlExecutionStep, dataContainerMetadata,
                     catalogName, schemaName, objectName,
                     "title", "string", isRequired: true,
                     apiName: "title",
                     columnReadable: true);

           // count is int64.
           AddField(owner, executionOptions, sqlExecutionStep, dataContainerMetadata,
                     catalogName, schemaName, objectName,
                     "count", "int64", isRequired: true,
                     apiName: "count",
                     columnReadable: true);

           // url is the link of each inventory entry.
           AddField(owner, executionOptions, sqlExecutionStep, dataContainerMetadata,
                     catalogName, schemaName, objectName,
                     "url", "string", isRequired: true,
                     apiName: "url",
                     columnReadable: true);
         }        
        #endregion Transcription Inventory

        #region Transcription Detail

        {
            // This block registers the detail function that takes the id returned by
            // openarch_transcriptions.
            const string
                schemaName     = "OPENARCH",
                objectName     = "openarch_transcription";

            // The list holds one required id and an optional lang.
            var parameterList =
                new TableFunctionParameterList();

            // "id" is required and takes the identifier returned by the transcription search. One
            // call returns one transcription.
            parameterList.Add(owner, executionOptions, "id", "string", isRequired: true);
            // lang is optional, as in the search function.
            parameterList.Add(owner, executionOptions, "lang", "string", isRequired: false);

            // This call leaves out dataRecordArrayPathInResult, like the weather lookup.
            AddODataEntity(owner, executionOptions,
                           sqlExecutionStep, dataContainerMetadata,
                           catalogName, schemaName, objectName,
                           "tablefunction",
                           "{res:fenladex_openarch_transcription}",
                           entitySet: "https://api.openarchieven.nl/1.1/transcriptions/show.json?",
                           identifierPropertyName: "id",
                           parameters: parameterList,
                           columnAuthorizable: true,
                           columnInsertable: false,
                           columnUpdatable: false,
                           columnDeletable: false);
    

            // The returned id has the name of the required parameter, so the row can be matched to
            // the call.
            AddField(owner, executionOptions, sqlExecutionStep, dataContainerMetadata,
                     catalogName, schemaName, objectName,
                     "id", "string", isRequired: true,
                     apiName: "id",
                     columnReadable: true);

            // uri is the link column, as in the search function.
            AddField(owner, executionOptions, sqlExecutionStep, dataContainerMetadata,
                     catalogName, schemaName, objectName,
                     "uri", "string", isRequired: true,
                     apiName: "uri",
                     columnReadable: true);

          // archive_code comes from source_archive, as in the search function.
          AddField(owner, executionOptions, sqlExecutionStep, dataContainerMetadata,
                     catalogName, schemaName, objectName,
                     "archive_code", "string", isRequired: true,
                     apiName: "source_archive.archive_code",
                     columnReadable: true);

          // archive_name also comes from source_archive.
          AddField(owner, executionOptions, sqlExecutionStep, dataContainerMetadata,
                     catalogName, schemaName, objectName,
                     "archive_name", "string", isRequired: true,
                     apiName: "source_archive.name",
                     columnReadable: true);

          // Only nr is taken from archive_number here.
          AddField(owner, executionOptions, sqlExecutionStep, dataContainerMetadata,
                     catalogName, schemaName, objectName,
                     "archive_number", "string", isRequired: true,
                     apiName: "archive_number.nr",
                     columnReadable: true);

          // Unlike the search function, the detail view takes only "nr" from the archive and
          // inventory objects and declares no title columns.
          AddField(owner, executionOptions, sqlExecutionStep, dataContainerMetadata,
                     catalogName, schemaName, objectName,
                     "inventory_number", "string", isRequired: true,
                     apiName: "inventory_number.nr",
                     columnReadable: true);

          // page is read at top level, as in the search function.
          AddField(owner, executionOptions, sqlExecutionStep, dataContainerMetadata,
                     catalogName, schemaName, objectName,
                     "page", "string", isRequired: true,
                     apiName: "page",
                     columnReadable: true);

           // source_url and the columns after it are declared only in this detail view, not in the
           // search function.
           AddField(owner, executionOptions, sqlExecutionStep, dataContainerMetadata,
                     catalogName, schemaName, objectName,
                     "source_url", "string", isRequired: true,
                     apiName: "source_url",
                     columnReadable: true);

           // thumb_url is a string column of the detail view.
           AddField(owner, executionOptions, sqlExecutionStep, dataContainerMetadata,
                     catalogName, schemaName, objectName,
                     "thumb_url", "string", isRequired: true,
                     apiName: "thumb_url",
                     columnReadable: true);

           // project is a string column declared only in the detail view.
           AddField(owner, executionOptions, sqlExecutionStep, dataContainerMetadata,
                     catalogName, schemaName, objectName,
                     "project", "string", isRequired: true,
                     apiName: "project",
                     columnReadable: true);

           // The full transcript text is a single string column. Long texts arrive in one value.
           AddField(owner, executionOptions, sqlExecutionStep, dataContainerMetadata,
                     catalogName, schemaName, objectName,
                     "transcript", "string", isRequired: true,
                     apiName: "transcript",
                     columnReadable: true);
           
           // This call sits inside the last block, so it runs only after every object and field in
           // this method has been registered. It must stay the final step. Anything added below it
           // would be registered after the after-registration hook has already run.
           AfterRegisterDataContainerMetadata(
               owner, executionOptions,
               sqlExecutionStep, dataContainerMetadata);
        }        
        #endregion Transcription Detail
    }
}
