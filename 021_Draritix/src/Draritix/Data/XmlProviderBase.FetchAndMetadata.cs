/*
 * Serves data and schema metadata for XML-backed objects of a connection data provider.
 * FetchYieldUnfilteredInternal checks that a field list is present and that licensing permits the
 * select. It then answers one table name from in-memory user details, otherwise asks GetData, and
 * falls back to the base provider when GetData declines. GetData resolves the object definition,
 * loads its schema and available fields, narrows them to the selected names through
 * GetRequestedFieldsForTable, fetches partitions and can wrap each one in a client-side filter.
 * Both GetObjectMetadata overloads fill an object's empty field collection from its XML schema
 * once, under a lock keyed by the object's interned name, so later calls reuse the stored fields.
 */
using System;
using System.Buffers;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Xml.Schema;
using Draritix.Basics;

namespace Draritix.Data;

public abstract partial class XmlProviderBase : GenericConnectionDataProvider
{
    /// <summary>
    /// Returns status and result set for a select. GetData is called here with needsFilter false,
    /// so this path does not run the client-side filter. The base implementation supplies the
    /// result when the provider is closed or when GetData returns false. fetchSingle,
    /// fetchCountFirst, pagingSteps and fetchCount are passed only to that base call.
    /// </summary>
    protected override (ActionResultStatus, YieldedResultSet) FetchYieldUnfilteredInternal(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, EntityFieldCollection entityFields, QueryObject queryObject, ParameterList parameters, bool fetchSingle, bool fetchCountFirst, int pagingSteps, bool fetchCount)
    {
        // A missing field list is rejected before licensing or metadata are consulted, since both
        // read entityFields.FullQualifiedName.
        if (entityFields == null)
        {
            throw new DraritixSystemException(owner, executionOptions, "itgenxml087", "The list of fields to retrieve is missing.");
        }

        // The license check is skipped entirely when the soft license allows selects. Otherwise
        // only objects that LicenseUtility marks as needing a license raise the error, which
        // carries the translated message, the hint and the object name.
        if (!SoftLicenseValidation.AllowDraritixSqlSelect &&
            LicenseUtility.DoesSelectRequireLicense(owner, executionOptions, entityFields.FullQualifiedName))
        {
            throw new DraritixLicenseException(owner, executionOptions, "itgenlic309",
                                      Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_lic309_user_message"),
                                      Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_lic309_hint"),
                                      null, null,
                                      entityFields.FullQualifiedName);
        }

        ActionResultStatus retStatus;
        YieldedResultSet resultSet;
        // Start of a timing that covers all three branches below, including the base fallback.
        var totalFetchDataStart = DateTime.UtcNow;

        if (IsOpened)
        {
            // The name lookup may return null, and the null-conditional sends that case on to
            // GetData instead of throwing. Only a definition whose TableName equals
            // "fenladex_users_v" takes the in-memory branch.
            if ((GetDataContainerMetadata(owner, executionOptions, sqlExecutionStep).GetObjectDefinitionByName(owner, executionOptions, sqlExecutionStep, entityFields.FullQualifiedName))?.TableName == "fenladex_users_v")
            {
                // Only the degree of parallelism is used here; the minimum records per worker is
                // discarded.
                var (degreeOfParallelism, minimumRecordsPerWorker) = GetMaximumNumberPartitionWorkers(owner, executionOptions);

                resultSet = new YieldedResultSet(owner, executionOptions, Manager,
                                                 PageSize,
                                                 degreeOfParallelism);

                // The three columns get positions 0, 1 and 2, which must match the indexes written
                // into userRow below.
                resultSet.Fields.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, 0, "usr_code", "string", "varchar2"));
                resultSet.Fields.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, 1, "usr_name", "string", "varchar2"));
                resultSet.Fields.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, 2, "usr_id", "int32", "number"));

                // A pooled sparse array holds the single record, and its values are written by
                // index to match the column positions above.
                ISparseArray userRow = SparseArray.CreateWithPooling(owner, executionOptions, 3, 3, null);
                userRow[0] = this.GetUserLogOnCode(owner, executionOptions);
                // FullName is null when UserInformation is null, so usr_name can be null while
                // usr_code still comes from GetUserLogOnCode.
                userRow[1] = UserInformation?.FullName;
                // usr_id is always 1 in this branch, whichever user is logged on.
                userRow[2] = 1;

                // The result has exactly one partition, coded "DEFAULT", whose asynchronous
                // sequence yields that one row.
                resultSet.Data = new[]
                                 {
                                     new PartitionData(owner, executionOptions,
                                                       DataContainerId,
                                                       Abbreviation,
                                                       "DEFAULT",
                                                       this,
                                                       new[]
                                                       {
                                                           userRow
                                                       }.ToAsyncEnumerable()
                                                       )
                                 };

                retStatus = ActionResultStatus.Successful;
            }
            else if (GetData(owner,
                             executionOptions,
                             sqlExecutionStep,
                             entityFields.FullQualifiedName,
                             queryObject,
                             parameters,
                             false,
                             out resultSet))
            {
                // GetData returned true, so an XmlObjectDefinition was found and resultSet is
                // already populated.
                retStatus = ActionResultStatus.Successful;
            }
            else
            {
                (retStatus, resultSet) =
                    base.FetchYieldUnfilteredInternal(owner, executionOptions, sqlExecutionStep,
                                                      entityFields,
                                                      queryObject,
                                                      parameters, fetchSingle, fetchCountFirst, pagingSteps, fetchCount);
            }
        }
        else
        {
            (retStatus, resultSet) =
                base.FetchYieldUnfilteredInternal(owner, executionOptions,
                                                  sqlExecutionStep,
                                                  entityFields, queryObject, parameters, fetchSingle,
                                                  fetchCountFirst, pagingSteps, fetchCount);
        }

        var totalFetchDataStop  = DateTime.UtcNow;
        var totalFetchDataTime  = totalFetchDataStop - totalFetchDataStart;
        // The cast drops fractional milliseconds; for example, 1234.9 ms is traced as 1234.
        long totalFetchDataTimeMs = (long) totalFetchDataTime.TotalMilliseconds;
        
        // The trace records the elapsed time of the whole call, whichever branch produced the
        // result, tagged with the container name and alias.
        DraritixTrace.WriteLine(owner, executionOptions, $"Yielded XML fetch took {totalFetchDataTimeMs:N0} ms.", "itgenxml107", dataContainerName: Name, dataContainerAlias: DataContainerAlias, timingInMs: totalFetchDataTimeMs);

        return (retStatus, resultSet);
    }
    
    /// <summary>
    /// Retrieve the metadata about an object.
    /// </summary>
    /// <param name="owner">Owning process.</param>
    /// <param name="executionOptions">Execution options to use.</param>
    /// <param name="sqlExecutionStep">SQL execution step to apply as situational context for the retrieved information.</param>
    /// <param name="fullyQualifiedName">Name of the source to retrieve the metadata for. If the name is empty, all metadata for the data container are returned.</param>
    /// <param name="raiseErrorIfNotFound"><c>True</c> when an exception must be raised when the object cannot be found.</param>
    /// <returns>Status, metadata and an error ex.Message.</returns>
    public override (ActionResultStatus, DataContainerColumnMetadata, string, string, string) GetObjectMetadata(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, string fullyQualifiedName, bool raiseErrorIfNotFound)
    {
        // Returns a five-element tuple of status, metadata and three strings. In the paths shown,
        // only the first string is ever set, and it holds the unknown-table message in the
        // Incapable case. An unopened provider yields Error with null metadata instead of
        // throwing. Any exception leaving this method has the requested name attached to its Data
        // before it is rethrown.
        try
        {
            if (IsOpened)
            {
                if (string.IsNullOrEmpty(fullyQualifiedName))
                {
                    // With no name, every object definition of the container is added to the
                    // metadata, keyed by its fully qualified name. The capacity is sized from the
                    // definition count.
                    DataContainerMetadata       objectDefinitions = GetDataContainerMetadata(owner, executionOptions, sqlExecutionStep);
                    DataContainerColumnMetadata metadata          = new DataContainerColumnMetadata(objectDefinitions.Count);

                    foreach (var keyValue in objectDefinitions.Values)
                    {
                        metadata.AddSafe(owner, executionOptions, keyValue.GetFullQualifiedName(owner, executionOptions, sqlExecutionStep), keyValue);

                        DatabaseColumnDefinitionCollection fields = keyValue.GetFields(owner, executionOptions, sqlExecutionStep);

                        // Fields are loaded lazily: an empty collection means the schema has not
                        // yet been turned into columns for this object.
                        if (fields.Count == 0)
                        {
                           
                            // string.Intern returns the same instance for equal strings, so all
                            // threads asking for the same object lock on one object, while
                            // different objects use different locks.
                            string key = string.Intern("xml-get-object-metadata-" + keyValue.GetFullQualifiedName(owner, executionOptions, sqlExecutionStep));

                            lock (key)
                            {
                                // The count is checked again inside the lock because another
                                // thread may have filled the collection while this one waited;
                                // without this check the columns would be added twice.
                                if (fields.Count == 0)
                                {
                                    // The cast requires every definition that reaches this point
                                    // to be an XmlObjectDefinition. Any other type throws
                                    // InvalidCastException, which the outer catch annotates and
                                    // rethrows.
                                    XmlObjectDefinition xmlObjectDefinition = (XmlObjectDefinition) keyValue;

                                    XmlSchema xmlSchema = GetXmlSchema(owner, executionOptions,
                                                                       sqlExecutionStep, xmlObjectDefinition);

                                    ObservableCollection<XmlDatabaseColumnDefinition> dbColumnsForSchema =
                                        GetFieldsForCollectionType(owner, executionOptions, 
                                                                   sqlExecutionStep, xmlSchema, xmlObjectDefinition)?
                                            .Fields;

                                    // When the schema yields no column set, the collection stays
                                    // empty and the next call tries the load again.
                                    if (dbColumnsForSchema != null)
                                    {
                                        fields.AddRange(owner, executionOptions, dbColumnsForSchema);
                                    }
                                }
                            }
                            
                        }
                        
                    }

                    // Success returns metadata for every definition, even when some schemas
                    // produced no columns.
                    return (ActionResultStatus.Successful, metadata, null, null, null);
                }
                else
                {
                    ObjectDefinition obj = GetDataContainerMetadata(owner, executionOptions, sqlExecutionStep).GetObjectDefinitionByName(owner, executionOptions, sqlExecutionStep, fullyQualifiedName);

                    // An unknown name either throws through ThrowErrorForUnknownTable or, when
                    // raiseErrorIfNotFound is false, returns Incapable with the unknown-table
                    // message in the third tuple slot and no metadata.
                    if (obj == null)
                    {
                        if (raiseErrorIfNotFound)
                        {
                            ThrowErrorForUnknownTable(owner, executionOptions, sqlExecutionStep, fullyQualifiedName);
                            throw new NotSupportedException();
                        }
                        else
                        {
                            return (ActionResultStatus.Incapable,
                                    null,
                                    GetErrorForUnknownTable(owner, executionOptions, sqlExecutionStep, fullyQualifiedName), null, null);
                        }
                    }

                    // Definitions that are not XML objects go to the base implementation, which
                    // receives the original name and flag.
                    if (!(obj is XmlObjectDefinition objXml))
                    {
                        return base.GetObjectMetadata(owner, executionOptions, sqlExecutionStep, fullyQualifiedName,
                                                      raiseErrorIfNotFound);
                    }
                    else
                    {
                        // The returned metadata holds only this object, keyed by the name as the
                        // caller wrote it rather than by its resolved full name.
                        DataContainerColumnMetadata metadata = new DataContainerColumnMetadata(1);
                        metadata.AddSafe(owner, executionOptions, fullyQualifiedName, objXml);

                        DatabaseColumnDefinitionCollection fields = obj.GetFields(owner, executionOptions, sqlExecutionStep);

                        // Same lazy, double-checked schema load as the all-objects branch. It is
                        // keyed by the object's resolved full name, so both branches share one
                        // lock for the same object.
                        if (fields.Count == 0)
                        {
                            string key = string.Intern("xml-get-object-metadata-" + obj.GetFullQualifiedName(owner, executionOptions, sqlExecutionStep));

                            lock (key)
                            {
                                if (fields.Count == 0)
                                {
                                    XmlSchema xmlSchema = GetXmlSchema(owner, executionOptions,
                                            sqlExecutionStep, objXml);

                                    ObservableCollection<XmlDatabaseColumnDefinition> fieldsForCollectionType =
                                        GetFieldsForCollectionType(owner, executionOptions, 
                                                                   sqlExecutionStep, xmlSchema, objXml)?.Fields;

                                    if (fieldsForCollectionType != null)
                                    {
                                        fields.AddRange(owner, executionOptions, fieldsForCollectionType);
                                    }
                                }
                            }
                        }

                        return (ActionResultStatus.Successful, metadata, null, null, null);
                    }
                }
            }
            else
            {
                // A closed provider is reported through the trace and an Error status, with no
                // exception and no metadata.
                DraritixTrace.WriteLine(owner, executionOptions, $"Get object metadata not possible since provider not open." , "itgenxml186");

                return (ActionResultStatus.Error, null, null, null, null);
            }
        }
        catch (Exception exception)
        {
            // Attaches the requested name to the exception's Data under a fixed key, then rethrows
            // with throw so the original stack trace is kept.
            exception
                .Data
                .AddOrKeepUntyped(owner, executionOptions, "draritix-xml-get-object-metadata-full-qualified-name", fullyQualifiedName, false);

            throw;
        }
    }
    
    /// <summary>
    /// Retrieve the metadata about an object.
    /// </summary>
    /// <param name="owner">Owning process.</param>
    /// <param name="executionOptions">Execution options to use.</param>
    /// <param name="sqlExecutionStep">SQL execution step to apply as situational context for the retrieved information.</param>
    /// <param name="objectSpecification">Specification of the sources to retrieve the metadata for. If the name is empty, all metadata for the data container are returned.</param>
    /// <param name="raiseErrorIfNotFound"><c>True</c> when an exception must be raised when the object cannot be found.</param>
    /// <returns>Status, metadata and an error ex.Message.</returns>
    public override (ActionResultStatus, DataContainerColumnMetadata, string, string, string) GetObjectMetadata(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, ObjectSpecification objectSpecification, bool raiseErrorIfNotFound)
    {
        // Unlike the name-based overload, the whole body runs only when the provider is open. A
        // specification that matches nothing still returns Successful with empty metadata,
        // whatever raiseErrorIfNotFound says.
        if (IsOpened)
        {
            // Declared outside the try so the catch can attach the resolved name; it stays null
            // when the failure happens before or during the lookup.
            ObjectDefinition obj = null;
            
            try
            {
                // The capacity is the size of the whole container's metadata, although at most one
                // entry is added.
                DataContainerColumnMetadata metadata = new DataContainerColumnMetadata(GetDataContainerMetadata(owner, executionOptions, sqlExecutionStep).Count);

                obj = GetDataContainerMetadata(owner, executionOptions, sqlExecutionStep)
                                      .GetObjectDefinitionByObjectSpecification(owner, executionOptions, sqlExecutionStep, objectSpecification);

                if (obj != null)
                {
                    metadata.AddSafe(owner, executionOptions, obj.GetFullQualifiedName(owner, executionOptions, sqlExecutionStep), obj);
                   

                    // Only XML definitions get their fields loaded here; other definitions are
                    // returned with whatever fields they already hold.
                    if (obj is XmlObjectDefinition objXml)
                    {
                         DatabaseColumnDefinitionCollection fields = obj.GetFields(owner, executionOptions, sqlExecutionStep);

                        // Both overloads skip loading once the collection is non-empty, so
                        // whichever overload loads an object first decides the stored columns and
                        // their lengths.
                        if (fields.Count == 0)
                        {
                            // The lock key matches the one used by the name-based overload, so
                            // both overloads serialize the schema load for the same object.
                            string key = string.Intern("xml-get-object-metadata-" + obj.GetFullQualifiedName(owner, executionOptions, sqlExecutionStep));

                            lock (key)
                            {
                                if (fields.Count == 0)
                                {

                                    XmlSchema xmlSchema = GetXmlSchema(owner, executionOptions,
                                                                       sqlExecutionStep, objXml);

                                    // The columns are handled as DatabaseColumn here so their
                                    // lengths can be changed before they are stored.
                                    IEnumerable<DatabaseColumn> fieldsForCollectionType =
                                        GetFieldsForCollectionType(owner, executionOptions, 
                                                                   sqlExecutionStep, xmlSchema, objXml)?.Fields;

                                    if (fieldsForCollectionType != null)
                                    {
                                        // When ExtendedStringMaximumLength is set, string columns
                                        // are widened to it. A declared maximum of 100 with an
                                        // extended maximum of 4000 becomes 4000, a maximum already
                                        // at or above it stays, and a string column with no
                                        // maximum keeps none. Columns of other types are
                                        // untouched.
                                        if (ExtendedStringMaximumLength.HasValue)
                                        {
                                            foreach (var dbc in fieldsForCollectionType)
                                            {
                                                if (dbc.DotnetDataType == "string")
                                                {
                                                    if (dbc.MaximumLengthCharacters.HasValue)
                                                    {
                                                        if (dbc.MaximumLengthCharacters.Value <
                                                            ExtendedStringMaximumLength.Value)
                                                        {
                                                            dbc.MaximumLengthCharacters =
                                                                ExtendedStringMaximumLength.Value;
                                                        }
                                                    }
                                                }
                                            }
                                        }
                                        
                                        // The widening happens before AddRange, so the stored
                                        // field collection, and every later call that finds it
                                        // non-empty, sees the widened lengths.
                                        fields.AddRange(owner, executionOptions, fieldsForCollectionType);
                                    }
                                }
                            }
                        }
                    }
                }
                
                // Success is returned whether or not a definition matched the specification.
                return (ActionResultStatus.Successful, metadata, null, null, null);
            }
            catch (Exception exception)
            {
                // Attaches the resolved full name, or null when no definition had been found yet,
                // before rethrowing.
                exception
                    .Data
                    .AddOrKeepUntyped(owner, executionOptions, "draritix-xml-get-object-metadata-full-qualified-name", obj?.GetFullQualifiedName(owner, executionOptions, sqlExecutionStep), false);

                throw;
            }
        }
        else
        {
            // A closed provider is reported through the trace and an Error status, with null
            // metadata.
            DraritixTrace.WriteLine(owner, executionOptions, $"Get object metadata not possible since provider not open." , "itgenxml187");

            return (ActionResultStatus.Error, null, null, null, null);
        }
    }

    /// <summary>
    /// Hook for adding rows for application tables. This default adds nothing to dataList and
    /// returns false; an override receives the partition code, all available fields, the query and
    /// the result information to build rows itself.
    /// </summary>
    protected virtual bool GetDataForAddedApplicationTables(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, string requestedTableName, string partitionCode, XmlObjectDefinition xmlObjectDefinition, XmlDatabaseColumnDefinitionCollection allAvailableFields, QueryObject queryObject, AdditionalResultInformation additionalResultInformation, List<ISparseArray> dataList)
    {
        // Nothing for the default implementation.
        return false;
    }
    
    /// <summary>
    /// Builds a yielded result set for one XML object and returns true. It returns false with a
    /// null resultSet when the name does not resolve to an XmlObjectDefinition, which lets
    /// FetchYieldUnfilteredInternal fall back to the base provider. A null or empty name throws
    /// instead. With needsFilter, rows pass through ClientSideFilterData partition by partition;
    /// otherwise partitions are returned as FetchData produced them.
    /// </summary>
    protected virtual bool GetData(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, string requestedFullyQualifiedName, QueryObject queryObject, ParameterList parameters, bool needsFilter, out YieldedResultSet resultSet)
    {
        try
        {
            if (string.IsNullOrEmpty(requestedFullyQualifiedName))
            {
                throw new DraritixSystemException(owner, executionOptions, "itgenxml061", "Requested table cannot be null.");
            }

            // A missing query is replaced by an empty one, so later member accesses and
            // ValidateObjectUse get an instance.
            queryObject ??= new();

            if (!string.IsNullOrEmpty(requestedFullyQualifiedName))
            {
                if (!(GetDataContainerMetadata(owner, executionOptions, sqlExecutionStep).GetObjectDefinitionByName(owner, executionOptions, sqlExecutionStep, requestedFullyQualifiedName) is XmlObjectDefinition xmlObjectDefinition))
                {
                    string hints = GetDataContainerMetadata(owner, executionOptions, sqlExecutionStep).GetHintsForTable(owner, executionOptions, sqlExecutionStep, requestedFullyQualifiedName, 128);

                    resultSet = null;
                    return false;
                }
                else
                {
                    // Validate named parameters

                    try
                    {
                        // Validation runs first, so a query the object does not accept fails
                        // before any schema is loaded or data fetched.
                        ValidateObjectUse(owner, executionOptions, sqlExecutionStep, xmlObjectDefinition, queryObject);

                        var relatedInfoStart = DateTime.UtcNow;

                        string topic = xmlObjectDefinition.Topic;
                        // Selected names are de-duplicated, so a column selected twice yields one
                        // result column. No selection at all gives null, which stands for every
                        // available field.
                        string[] requestedFields = queryObject?.SelectFields != null && queryObject.SelectFields.Count != 0 ? queryObject.SelectFields.Select(s => s.Name).Distinct().ToArray() : null;

                        XmlSchema schemaSet = GetXmlSchema(owner, executionOptions, sqlExecutionStep, xmlObjectDefinition);

                        // The complete field set for the schema is kept alongside the requested
                        // subset, because FetchData and the client-side filter both receive all
                        // available fields.
                        var allAvailableFields = GetFieldsForCollectionType(owner, executionOptions, sqlExecutionStep, schemaSet, xmlObjectDefinition);

                        bool allFields;
                        // allFields is true exactly when no select list was given, and in that
                        // case requestedFields2 is the same collection as allAvailableFields.
                        XmlDatabaseColumnDefinitionCollection requestedFields2 = GetRequestedFieldsForTable(owner, executionOptions, sqlExecutionStep, xmlObjectDefinition, allAvailableFields, requestedFields, out allFields);
                        
                        var dataFetchStart = DateTime.UtcNow;

                        // FetchData is passed every available field; only the client-side filter
                        // below also receives the requested subset.
                        var partitionData = FetchData(owner, executionOptions, sqlExecutionStep, topic, requestedFullyQualifiedName, xmlObjectDefinition, queryObject, allAvailableFields, parameters);

                        var dataFetchDone = DateTime.UtcNow;
                        // The trace wording differs only when a single field is requested: that
                        // field is named, while otherwise just the count is reported.
                        if (requestedFields2.Fields.Count == 1)
                        {
                            DraritixTrace.WriteLine(owner, executionOptions, $"Query '{requestedFullyQualifiedName}' with {allAvailableFields.Fields.Count:N0} available fields retrieving the field '{requestedFields2.Fields[0]}'.", "itgenxml125", dataContainerName: Name,
                                         dataContainerAlias: DataContainerAlias, objectName: xmlObjectDefinition?.GetFullQualifiedName(owner, executionOptions, sqlExecutionStep));
                        }
                        else
                        {
                            DraritixTrace.WriteLine(owner, executionOptions, $"Query '{requestedFullyQualifiedName}' with {allAvailableFields.Fields.Count:N0} available fields retrieving {requestedFields2.Fields.Count:N0} fields.", "itgenxml126", dataContainerName: Name,
                                         dataContainerAlias: DataContainerAlias, objectName: xmlObjectDefinition?.GetFullQualifiedName(owner, executionOptions, sqlExecutionStep));
                        }

                        var pageSize = PageSize;
                        var (degreeOfParallelism, minimumRecordsPerWorker) = GetMaximumNumberPartitionWorkers(owner, executionOptions);

                        resultSet = new YieldedResultSet(owner, executionOptions, Manager,
                                                         pageSize,
                                                         degreeOfParallelism);

                        resultSet.Data = partitionData;

                        // The result columns come from GetRequestedFieldsForDataSet, numbered from
                        // 0 in the requested order.
                        resultSet.Fields = GetRequestedFieldsForDataSet(owner, executionOptions, requestedFields2);

                        // Each partition is read through the client-side filter of the query.
                        PartitionData Filter(PartitionData partition) =>
                            new PartitionData(owner, executionOptions, DataContainerId, Abbreviation, partition.PartitionCode, this,
                                ClientSideFilterData(owner, executionOptions, sqlExecutionStep, executionOptions.GetSparseArrayObjectPool(), partition.Data.ToEnumerable(), xmlObjectDefinition,
                                    allAvailableFields, requestedFields2, queryObject, allFields).ToAsyncEnumerable());

                        // With needsFilter, each partition is replaced by a new one with the same
                        // partition code. Its rows come from ClientSideFilterData, which is given
                        // the pooled sparse arrays, all available and requested fields, the query
                        // and allFields. The unfiltered partitions assigned above are then
                        // discarded.
                        if (needsFilter)
                        {
                            resultSet.Data = partitionData
                                    .Select(Filter)
                                    .ToArray();
                        }

                        var relatedInfoDone = DateTime.UtcNow;

                        // Three timings are traced: related information covers validation and
                        // schema and field resolution, get data covers FetchData, and build
                        // results covers the remaining setup up to here.
                        DraritixTrace.WriteLine(owner, executionOptions, $"Get related information took {(dataFetchStart - relatedInfoStart).TotalMilliseconds:N0} ms. Get data took {(dataFetchDone - dataFetchStart).TotalMilliseconds:N0} ms. Build results took {(relatedInfoDone - dataFetchDone).TotalMilliseconds:N0} ms." , "itgenxml122", dataContainerName: Name,
                                     dataContainerAlias: DataContainerAlias, objectName: xmlObjectDefinition?.GetFullQualifiedName(owner, executionOptions, sqlExecutionStep));

                        return true;
                    }
                    catch (Exception exception)
                    {
                        // Adds whether the object is partition specific, and its full name, to the
                        // exception Data. The outer catch then adds the requested name and
                        // needsFilter before the exception leaves the method.
                        exception
                            .Data
                            .AddOrKeepUntyped(owner, executionOptions, "draritix-xml-base-get-data-object-partition-specific", xmlObjectDefinition.IsPartitionSpecific, false);
                        exception
                            .Data
                            .AddOrKeepUntyped(owner, executionOptions, "draritix-xml-base-get-data-object-full-name", xmlObjectDefinition.GetFullQualifiedName(owner, executionOptions, sqlExecutionStep), false);

                        throw;
                    }
                }
            }
            else
            {
                resultSet = null;
                return false;
            }
        }
        catch (Exception exception)
        {
            // The requested name and the filter flag are attached to every failure, including the
            // one raised for an empty name.
            exception
                .Data
                .AddOrKeepUntyped(owner, executionOptions, "draritix-xml-base-get-data-requested-name", requestedFullyQualifiedName, false);
            exception
                .Data
                .AddOrKeepUntyped(owner, executionOptions, "draritix-xml-base-get-data-needs-filter", needsFilter, false);

            throw;
        }
    }
    
    /// <summary>
    /// Sets pseudo columns during processing, e.g. the columns using other columns to be computed.
    /// </summary>
    /// <param name="owner">Owning process.</param>
    /// <param name="executionOptions">Execution options to be used.</param>
    /// <param name="sqlExecutionStep">SQL execution step for situational awareness.</param>
    /// <param name="newRow">New row value.</param>
    /// <param name="xmlObjectDefinition">Target object</param>
    /// <param name="fields">List of fields.</param>
    /// <param name="additionalResultInformation">Additional results information for this row, including its position in the source.</param>
    protected void FillInPseudoColumnsDuringProcess(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, ISparseArray newRow, XmlObjectDefinition xmlObjectDefinition, XmlDatabaseColumnDefinitionCollection fields, AdditionalResultInformation additionalResultInformation)
    {
        // Only fields computed before post-processing are filled here: those with
        // PostProcessGetValue false and a GetValue delegate. Each result is written at the field's
        // Position in newRow, and a failing delegate is rethrown with the field name in its Data.
        foreach (var pseudoField in fields.PostProcessFields)
        {
            if (!pseudoField.PostProcessGetValue && pseudoField.GetValue != null)
            {
                try
                {
                    // The delegate receives null for several arguments, so the object definition,
                    // the field name, the row information and the field itself are all it has to
                    // work with.
                    newRow[pseudoField.Position] = pseudoField.GetValue(owner, executionOptions, sqlExecutionStep, null, xmlObjectDefinition, pseudoField.Name, additionalResultInformation, null, null, pseudoField);
                }
                catch (Exception exception)
                {
                    exception
                        .Data
                        .AddOrKeepUntyped(owner, executionOptions, "draritix-xml-fill-in-pseudo-columns-getvalue-name", pseudoField.Name, false);

                    throw;
                }
            }
        }
    }

    /// <summary>
    /// Returns the required fields for retrieval from the source.
    /// </summary>
    /// <param name="owner">Owning helper process.</param>
    /// <param name="executionOptions">Execution optiopns to be used.</param>
    /// <param name="sqlExecutionStep">SQL execution step for situational awareness.</param>
    /// <param name="xmlObjectDefinition">Object definition for use by the provider in filtering the data.</param>
    /// <param name="allAvailableFields">Pre-retrieved list of fields (belonging to <paramref name="xmlObjectDefinition"/>.</param>
    /// <param name="requestedFields">Array of requested field names.</param>
    /// <param name="requestAllFields">Cannot be used for caching.</param>
    /// <returns>List of fields to retrieve from XML.</returns>
    private XmlDatabaseColumnDefinitionCollection GetRequestedFieldsForTable(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, XmlObjectDefinition xmlObjectDefinition, XmlDatabaseColumnDefinitionCollection allAvailableFields, string[] requestedFields, out bool requestAllFields)
    {
        // Resolves each requested name against allAvailableFields.FieldsByName, in order. The out
        // flag is true only when requestedFields is null; an empty array yields an empty
        // collection with the flag false.
        try
        {
            var startTick = DateTime.UtcNow;

            XmlDatabaseColumnDefinitionCollection returnFields;

            int count = 0;

            if (requestedFields == null)
            {
                requestAllFields = true;
                // The available collection itself is returned, not a new one, so changes made to
                // the result also change the available fields.
                returnFields = allAvailableFields;
            }
            else
            {
                returnFields = new XmlDatabaseColumnDefinitionCollection(owner, executionOptions);

                requestAllFields = false;

                foreach (string requestedField in requestedFields)
                {
                    // count is the number of names looked up before success or failure; for three
                    // names it ends at 3, and it is used only in the trace.
                    count++;

                    if (!allAvailableFields.FieldsByName.TryGetValue(requestedField, out var field))
                    {
                        // "*" is not among the available field names, so it gets its own
                        // translated message instead of the generic unknown-column error.
                        if (requestedField == "*")
                        {
                            throw new ValidationException(owner, executionOptions, "itgenxml065",
                                                          Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_xml065_user_message"));
                        }

                        // The hint for the unknown name is appended to the message, after a
                        // translated prefix, only when it is non-empty.
                        string hint = GetHintsForColumn(owner, executionOptions, allAvailableFields.Fields, requestedField, 128);

                        throw new ValidationException(owner, executionOptions, "itgenxml028",
                                                      StringifyFormat.FormatSafe(Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_unknown_column_with_tip_par3"),
                                                          requestedField, xmlObjectDefinition.GetFullQualifiedName(owner, executionOptions, sqlExecutionStep),
                                                          string.IsNullOrEmpty(hint) ? string.Empty : StringifyFormat.FormatSafe(" " + Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_unknown_column_tip_par1"), hint)));
                    }

                    // A name listed twice would be added twice here; GetData removes duplicates
                    // before it calls this method.
                    returnFields.Fields.Add(field);
                }
            }

            var stopTick = DateTime.UtcNow;

            // The elapsed milliseconds are traced together with the count and the object name.
            double ticks = (stopTick - startTick).TotalMilliseconds;
            
            DraritixTrace.WriteLine(owner, executionOptions, $"Retrieval of {count:N0} requested fields in task for XML took {ticks:N0} ms.", "itgenxml127", dataContainerName: Name,
                                     dataContainerAlias: DataContainerAlias, objectName: xmlObjectDefinition?.GetFullQualifiedName(owner, executionOptions, sqlExecutionStep));
            
            return returnFields;
        }
        catch (Exception exception)
        {
            // Adds the table name, or null when there is no definition, before rethrowing.
            exception
                .Data
                .AddOrKeepUntyped(owner, executionOptions, "draritix-xml-get-requested-fields-table", xmlObjectDefinition?.TableName, false);

            throw;
        }
    }    


    /// <summary>
    /// Scores how far a column's SourcePath departs from the object's XPath, with a lower score
    /// being cheaper. With both paths empty the cost is 0. With only the object path set, each '/'
    /// costs 2, so "/a/b" gives 4; with only the column path set, each '/' costs 1.
    /// </summary>
    private int GetRequestedColumnCost(GlobalState owner, ExecutionOptions executionOptions, XmlObjectDefinition xmlObjectDefinition, XmlDatabaseColumnDefinition databaseColumnDefinition)
    {
        // Higher cost when there is no additional XPath indication requiring matches.

        string xPath1 = databaseColumnDefinition.SourcePath;
        string xPath2 = xmlObjectDefinition.XPath;

        if (string.IsNullOrEmpty(xPath1) && string.IsNullOrEmpty(xPath2))
        {
            return 0;
        }
        else if (string.IsNullOrEmpty(xPath1) && !string.IsNullOrEmpty(xPath2))
        {
            return 2 * xPath2.Count(c => c == '/');
        }
        else if (string.IsNullOrEmpty(xPath2) && !string.IsNullOrEmpty(xPath1))
        {
            return  xPath1.Count(c => c == '/');
        }

        // Elements are compared by index. Once a pair differs, every later index present in both
        // paths adds 2, even if it matches again. Indexes beyond the column path add 2 and indexes
        // beyond the object path add 1. For example, column elements [a, b, x, y] against object
        // elements [a, c] give 0 for a, 2 for b against c, then 1 each for x and y, for a total of
        // 4.
        string[] xPathParts1 = XmlUtility.GetXPathElements(owner, executionOptions, xPath1, true, false);
        string[] xPathParts2 = XmlUtility.GetXPathElements(owner, executionOptions, xPath2, true, false);

        int maxLength = Math.Max(xPathParts1.Length, xPathParts2.Length);

        int ret = 0;
        bool match = true;

        for (int i = 0; i < maxLength; i++)
        {
            if (i >= xPathParts1.Length)
            {
                // But more levels.

                ret += 2;

                continue;
            }

            if (i >= xPathParts2.Length)
            {
                // But more levels.

                ret += 1;

                continue;
            }

            if (!match || xPathParts1[i] != xPathParts2[i])
            {
                if (match)
                {
                    match = false;
                }

                ret += 2;
            }
        }

        return ret;
    }

    /// <summary>
    /// Converts <see cref="XmlDatabaseColumnDefinitionCollection"/> to <see cref="DatabaseColumnDefinitionCollection"/>.
    /// </summary>
    /// <param name="owner">Owning process.</param>
    /// <param name="executionOptions">Execution options to be used.</param>
    /// <param name="fields">Input list.</param>
    /// <returns>Clone of <see cref="DatabaseColumnDefinition"/> list.</returns>
    internal DatabaseColumnDefinitionCollection GetRequestedFieldsForDataSet(GlobalState owner, ExecutionOptions executionOptions, XmlDatabaseColumnDefinitionCollection fields)
    {
        // Null input gives null. Each field is cloned with pos passed as its position, so the
        // clones count 0, 1, 2 and so on in list order.
        if (fields == null)
        {
            return null;
        }
        else
        {
            List<DatabaseColumn> clones = new List<DatabaseColumn>(fields.Fields.Count);

            int pos = 0;

            foreach (var item in fields.Fields)
            {
                clones.Add((DatabaseColumn) item.Clone(owner, executionOptions, pos++));
            }

            return new DatabaseColumnDefinitionCollection(owner, executionOptions, clones);
        }
    }
}
