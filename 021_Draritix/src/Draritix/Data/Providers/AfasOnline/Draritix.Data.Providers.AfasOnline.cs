/*
 * Reads table and column metadata from a remote service's JSON metainfo endpoints over HTTP. Both
 * GetObjectMetadata overloads pick object definitions from the container metadata, then fill any
 * definition that has no fields yet through GetObjectDefinitionFields. A per-name KeyedLock with a
 * second check inside it means one caller at a time fetches a table's columns, and later callers
 * see the filled list. GetObjectDefinitionFields routes by schema name: UpdateConnector objects go
 * through GetUpdateConnectorFields and GetUpdateMetainfo, five other connector schemas fetch a
 * get-metainfo document with retries, and all others fall back to the base class. Failures are
 * rethrown after the relevant name or path is added to Exception.Data.
 */
using Draritix.Basics;
using Draritix.Data.Providers.OData;
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;

namespace Draritix.Data.Providers.AfasOnline {

    public partial class AfasOnlineProvider :
        JsonProviderFromHttpBase
        , IFileManagementProvider {
        #region Public and Private Methods

        /// <summary>
        /// Registers one entity in the container metadata and then its fixed list of (id, data
        /// type) columns, so a table can be declared without a metainfo call. The data type strings
        /// go to AddField unchanged, so each one must already be a type name AddField accepts.
        /// </summary>
        private void AddEntityWithFields(
            GlobalState
                owner,
            ExecutionOptions
                executionOptions,
            SqlExecutionStep
                sqlExecutionStep,
            DataContainerMetadata
                dataContainerMetadata,
            string
                catalogName,
            string
                schemaName,
            string
                tableName,
            string
                path,
            params
                (string, string)[]
                fields) {
            // The description is a resource-style key built from the table name: for table "X" it
            // is "{res:fenladex_aoe_X}". Latency and throughput estimates use GenericProvider's
            // static averages rather than measured values.
            AddODataEntity(owner, executionOptions, sqlExecutionStep, dataContainerMetadata, catalogName, schemaName, tableName, "table", "{res:fenladex_aoe_" + tableName + "}",
                path, null, null, false, null, ODataFieldSelectionMethod.NotRequired, null,
                GenericProvider.STATIC_AVG_LATENCY_MS, GenericProvider.STATIC_AVG_FULL_SCAN_ROWS_PER_MINUTE, GenericProvider.STATIC_AVG_POINT_QUERY_ROWS_PER_MINUTE, GenericProvider.STATIC_AVG_POINT_WRITE_ROWS_PER_MINUTE);
            // Columns are added in the order given, so the params order becomes the column order
            // of the entity.
            foreach ((string Id, string DataType) field in fields) {
                string fieldName = field.Id;
                string dataType = field.DataType;
                AddField(owner, executionOptions, sqlExecutionStep, dataContainerMetadata, catalogName, schemaName, tableName, fieldName, dataType, true);
            }
        }

        /// <inheritdoc />
        public override (
            ActionResultStatus,
            DataContainerColumnMetadata,
            string,
            string,
            string) GetObjectMetadata(
            GlobalState
                owner,
            ExecutionOptions
                executionOptions,
            SqlExecutionStep
                sqlExecutionStep,
            string
                fullyQualifiedName,
            bool
                raiseErrorIfNotFound) {
            // The outer catch adds the requested name to any exception from either branch before
            // rethrowing it, so the failing table can be found in logs.
            try {
                ActionResultStatus status;
                string productName;
                string productVersion;
                string minimumRequiredDriverVersion;
                DataContainerColumnMetadata dataContainerColumnMetadata;

                // When the provider is closed, nothing is fetched: the method logs an error and
                // returns Disconnected with null metadata instead of throwing.
                if (IsOpened) {
                    DataContainerMetadata dataContainerMetadata = GetDataContainerMetadata(owner, executionOptions,
                        sqlExecutionStep);
                    DataContainerColumnMetadata columnMetadata;
                    // A null or empty name means "all objects": every definition in the container
                    // is returned, and each one without fields gets them filled in parallel.
                    if (string.IsNullOrEmpty(fullyQualifiedName)) {
                        columnMetadata = new DataContainerColumnMetadata(dataContainerMetadata.Count);
                        // The degree of parallelism is MetadataRetrievalParallelMax when it is at
                        // least 1, otherwise 8; for example, 0 or -1 both give 8 workers.
                        ParallelUtility.ForEachBlocking<ObjectDefinition>(owner, executionOptions,
                            dataContainerMetadata.Values,
                            MetadataRetrievalParallelMax >= 1 ? MetadataRetrievalParallelMax : 8,
                            delegate(ObjectDefinition definition, long index) {
                                string fullQualifiedName =
                                    definition.GetFullQualifiedName(owner, executionOptions, sqlExecutionStep);
                                // Several workers add to the same collection at once, so each
                                // AddSafe call is serialized on that collection.
                                lock(columnMetadata) {
                                    columnMetadata.AddSafe(owner, executionOptions,
                                        fullQualifiedName, definition);
                                }
                                // Only definitions whose field list is still empty are fetched;
                                // the unlocked check skips the lock entirely for tables already
                                // filled.
                                if (definition.GetFields(owner, executionOptions, sqlExecutionStep).Count != 0) { }
                                else {
                                    try {
                                        // The lock key holds the table's full name, so different
                                        // tables fetch in parallel while two workers on the same
                                        // table wait for each other; the count is checked again
                                        // inside because the other worker may have filled it
                                        // meanwhile.
                                        using(KeyedLock.Enter("afas-get-object-metadata-" + fullQualifiedName)) {
                                            if (definition.GetFields(owner, executionOptions, sqlExecutionStep).Count != 0) { }
                                            else {
                                                int idCounter2 = 0;
                                                // A fresh counter starting at 0 is passed for each
                                                // table. Fields are appended only when the fetch
                                                // reports success; a false result leaves the list
                                                // empty, so a later call tries again.
                                                if (GetObjectDefinitionFields(owner, executionOptions,
                                                        sqlExecutionStep, definition, ref idCounter2,
                                                        out DatabaseColumnDefinitionCollection
                                                            databaseColumnDefinitionCollection2)) {
                                                    definition.GetFields(owner, executionOptions, sqlExecutionStep)
                                                        .AddRange(owner, executionOptions,
                                                            databaseColumnDefinitionCollection2);
                                                }
                                            }
                                        }
                                    } catch(Exception exception) {
                                        // The table name is attached before rethrowing so that a
                                        // failure inside a parallel worker still names the table
                                        // that caused it.
                                        exception.Data.AddOrKeepUntyped(owner, executionOptions,
                                            "draritix-afas-get-object-metadata-full-qualified-name",
                                            fullQualifiedName);
                                        throw;
                                    }
                                } }, null, true, true, true);
                        dataContainerColumnMetadata = columnMetadata;
                        productName = null;
                        productVersion = null;
                        minimumRequiredDriverVersion = null;
                    } else {
                        // A single named object: the lookup goes by the full name as given, and
                        // the result holds just that one entry.
                        ObjectDefinition objectDefinition = dataContainerMetadata.GetObjectDefinitionByName(owner, executionOptions,
                            sqlExecutionStep, fullyQualifiedName);
                        // An unknown name is reported through ThrowErrorForUnknownTable before
                        // anything is added to the result.
                        if (objectDefinition == null) {
                            ThrowErrorForUnknownTable(owner, executionOptions, sqlExecutionStep,
                                fullyQualifiedName);
                        }
                        columnMetadata = new DataContainerColumnMetadata(1);
                        columnMetadata.AddSafe(owner, executionOptions,
                            fullyQualifiedName, objectDefinition);
                        // Same double-checked fill as in the parallel branch, keyed on the
                        // definition's own full name rather than on the name the caller passed.
                        if (objectDefinition.GetFields(owner, executionOptions, sqlExecutionStep).Count != 0) { }
                        else {
                            string fullQualifiedName2 =
                                objectDefinition.GetFullQualifiedName(owner, executionOptions, sqlExecutionStep);
                            try {
                                using(KeyedLock.Enter("afas-get-object-metadata-" + fullQualifiedName2)) {
                                    if (objectDefinition.GetFields(owner, executionOptions, sqlExecutionStep)
                                            .Count !=
                                        0) { }
                                    else {
                                        int idCounter3 = 0;
                                        if (GetObjectDefinitionFields(owner, executionOptions, sqlExecutionStep,
                                                objectDefinition, ref idCounter3,
                                                out DatabaseColumnDefinitionCollection
                                                    databaseColumnDefinitionCollection3)) {
                                            objectDefinition.GetFields(owner, executionOptions, sqlExecutionStep)
                                                .AddRange(owner, executionOptions,
                                                    databaseColumnDefinitionCollection3);
                                        }
                                    }
                                }
                            } catch(Exception exception) {
                                exception.Data.AddOrKeepUntyped(owner, executionOptions,
                                    "draritix-afas-get-object-metadata-full-qualified-name",
                                    fullQualifiedName2);
                                throw;
                            }
                        }
                        dataContainerColumnMetadata = columnMetadata;
                        productName = null;
                        productVersion = null;
                        minimumRequiredDriverVersion = null;
                    }
                    // An empty result is an error only when the caller asked for that; otherwise
                    // an empty collection is returned with Successful.
                    if(!dataContainerColumnMetadata.Any() && raiseErrorIfNotFound) {
                        throw new DraritixSystemException(owner, executionOptions,
                            "itgenaoe021", "The columns of the table '" + fullyQualifiedName +
                                           "' could not be determined.",
                            null, null, fullyQualifiedName);
                    }
                    status = ActionResultStatus.Successful;
                } else {
                    DraritixTrace.WriteLine(owner, executionOptions, "Get object metadata not possible since provider not open.",
                        "itgenaoe035", LoggingLevel.Error,
                        null, null, null, null, null, null, fullyQualifiedName);
                    dataContainerColumnMetadata = null;
                    productName = null;
                    productVersion = null;
                    minimumRequiredDriverVersion = null;
                    status = ActionResultStatus.Disconnected;
                }
                // Product name, product version and minimum driver version are null on every path
                // of this method; only the status and the column metadata carry data.
                return (status, dataContainerColumnMetadata, productName, productVersion, minimumRequiredDriverVersion);
            } catch (Exception exception) {
                // Attaches the name as the caller passed it, which may differ in form from the
                // full name that the inner handlers attach.
                exception.Data.AddOrKeepUntyped(owner, executionOptions,
                    "draritix-afas-get-object-metadata-full-qualified-name",
                    fullyQualifiedName);
                throw;
            }
        }

        /// <inheritdoc />
        public override (
            ActionResultStatus,
            DataContainerColumnMetadata,
            string,
            string,
            string) GetObjectMetadata(
            GlobalState
                owner,
            ExecutionOptions
                executionOptions,
            SqlExecutionStep
                sqlExecutionStep,
            ObjectSpecification
                objectSpecification,
            bool
                raiseErrorIfNotFound) {
            try {
                ActionResultStatus actionResultStatus;
                string productName;
                string productVersion;
                string minimumRequiredDriverVersion;
                DataContainerColumnMetadata dataContainerColumnMetadata;

                // Like the name-based overload, a closed provider yields Disconnected with null
                // metadata and a logged error rather than an exception.
                if (IsOpened) {
                    DataContainerMetadata dataContainerMetadata = GetDataContainerMetadata(owner, executionOptions,
                        sqlExecutionStep);
                    // Capacity is sized for the whole container even when the filter matches only
                    // a few objects.
                    dataContainerColumnMetadata = new DataContainerColumnMetadata(dataContainerMetadata.Count);
                    // Each null part of the specification matches anything, and non-null parts
                    // compare case-insensitively. For example, catalog null, schema "getconnector"
                    // and object null selects every object in schema "GetConnector".
                    foreach (ObjectDefinition objectDefinition in dataContainerMetadata.Values.Where(delegate(ObjectDefinition definition) {
                                 if (objectSpecification.CatalogName != null &&
                                     !string.Equals(definition.CatalogName, objectSpecification.CatalogName,
                                         StringComparison.OrdinalIgnoreCase)) { }
                                 else {
                                     if (objectSpecification.SchemaName != null &&
                                         !string.Equals(definition.SchemaName, objectSpecification.SchemaName,
                                             StringComparison.OrdinalIgnoreCase)) { }
                                     else {
                                         return objectSpecification.ObjectName == null ||
                                                string.Equals(definition.TableName, objectSpecification.ObjectName,
                                                    StringComparison.OrdinalIgnoreCase);
                                     }
                                 }

                                 return false;
                             })) {
                        string fullQualifiedName =
                            objectDefinition.GetFullQualifiedName(owner, executionOptions, sqlExecutionStep);
                        dataContainerColumnMetadata.AddSafe(owner, executionOptions, fullQualifiedName, objectDefinition);
                        // Fields are fetched one object after another on this path, not in
                        // parallel; objects that already have fields are skipped before any lock
                        // is taken.
                        if (objectDefinition.GetFields(owner, executionOptions, sqlExecutionStep).Count != 0) {
                            continue;
                        }
                        // The same per-name lock key as the other overload, so both overloads
                        // serialize on a table against each other.
                        using(KeyedLock.Enter("afas-get-object-metadata-" + fullQualifiedName)) {
                            if (objectDefinition.GetFields(owner, executionOptions, sqlExecutionStep).Count != 0) {
                                continue;
                            }
                            int idCounter = 0;
                            // Here fields are appended only when the call succeeds and also
                            // returns a non-null collection.
                            if (GetObjectDefinitionFields(owner, executionOptions, sqlExecutionStep, objectDefinition,
                                    ref idCounter,
                                    out DatabaseColumnDefinitionCollection
                                        databaseColumnDefinitionCollection) &&
                                databaseColumnDefinitionCollection != null) {
                                objectDefinition.GetFields(owner, executionOptions, sqlExecutionStep).AddRange(owner,
                                    executionOptions, databaseColumnDefinitionCollection);
                            }
                        }
                    }
                    productName = null;
                    productVersion = null;
                    minimumRequiredDriverVersion = null;
                    actionResultStatus = ActionResultStatus.Successful;
                } else {
                    DraritixTrace.WriteLine(owner, executionOptions, "Get object metadata not possible since provider not open.",
                        "itgenaoe036", LoggingLevel.Error);
                    dataContainerColumnMetadata = null;
                    productName = null;
                    productVersion = null;
                    minimumRequiredDriverVersion = null;
                    actionResultStatus = ActionResultStatus.Disconnected;
                }
                return (actionResultStatus, dataContainerColumnMetadata, productName, productVersion, minimumRequiredDriverVersion);
            } catch (Exception exception) {
                // The specification's full name is attached only when a specification was passed;
                // with a null specification the value is null.
                exception.Data.AddOrKeepUntyped(owner, executionOptions,
                    "draritix-afas-get-object-metadata-full-qualified-name",
                    objectSpecification?.GetFullQualifiedName(owner, executionOptions, sqlExecutionStep));
                throw;
            }
        }

        /// <summary>
        /// Gets the fields of the object.
        /// </summary>
        /// <param name="owner">The owner.</param>
        /// <param name="executionOptions">The execution options.</param>
        /// <param name="sqlExecutionStep">The SQL execution step.</param>
        /// <param name="objectDefinition">The object definition.</param>
        /// <param name="idCounter">The identifier counter.</param>
        /// <param name="result">The result.</param>
        /// <returns>True when fields were defined, else false.</returns>
        protected override bool GetObjectDefinitionFields(
            GlobalState
                owner,
            ExecutionOptions
                executionOptions,
            SqlExecutionStep
                sqlExecutionStep,
            ObjectDefinition
                objectDefinition,
            ref int
                idCounter,
            [NotNullWhen(true)]
            out
                DatabaseColumnDefinitionCollection
                result) {
            // Once delayed fields have been fetched, the existing field list is returned as a
            // success without any HTTP call.
            if (objectDefinition.HasFetchedDelayedFields) {
                result = objectDefinition.GetFields(owner, executionOptions, sqlExecutionStep);
                return true;
            }

            string tableName = objectDefinition.TableName;

            // Update connectors describe their fields in a different metainfo document, built by
            // GetUpdateConnectorFields, which may also set primary key fields on the definition.
            if (objectDefinition.SchemaName == "UpdateConnector") {
                result = GetUpdateConnectorFields(owner, executionOptions, sqlExecutionStep, objectDefinition);
                return true;
            }
            // These five schemas share the get-metainfo format; any other schema name is handled
            // by the base class at the end of the method.
            if (objectDefinition.SchemaName == "FileConnector"
                || objectDefinition.SchemaName == "GetConnector"
                || objectDefinition.SchemaName == "ImageConnector"
                || objectDefinition.SchemaName == "ReportConnector"
                || objectDefinition.SchemaName == "SubjectConnector") {
                ParameterList? parameterList = null;
                QueryObject queryObject = null;
                bool succeeded;
                try {
                    string metadataUrl;

                    // An OData definition with its own metadata URL uses it; otherwise the path is
                    // "metainfo/get/" plus the table name, for example "metainfo/get/Items".
                    if (objectDefinition is ODataObjectDefinition odataObjectDefinition
                        && !string.IsNullOrEmpty(odataObjectDefinition.MetadataUrl)) {
                        metadataUrl = odataObjectDefinition.MetadataUrl;
                    } else {
                        metadataUrl = "metainfo/get/" + tableName;
                    }

                    // The metadata cache settings are merged with a permanent cache type, so a
                    // fetched metainfo document can be served from cache on later calls.
                    CacheSettings
                        metadataCacheSettings = GetMetadataCacheSettings(owner, executionOptions)
                            .CloneAndMerge(owner, executionOptions, CacheType.Permanent, IsPublicDataSource);

                    int tryCount = 0;
                    // At least one attempt is always made: with MetadataRetrievalMaxTries 3, tries
                    // 1 and 2 log a warning and loop, and a failure on try 3 is rethrown with the
                    // URL attached; a setting of 0 or less allows a single try.
                    int maxTries = Math.Max(1, MetadataRetrievalMaxTries);
                    bool retrieved;
                    GetMetainfo.RootObject rootObject;
                    // Any exception from fetching or deserializing triggers a retry, not just HTTP
                    // errors; after the last try the exception leaves the loop and may then reach
                    // the HTTP-specific handler below.
                    do {
                        try {
                            tryCount++;
                            rootObject = GetAndDeserializeJson<GetMetainfo.RootObject>(owner, executionOptions,
                                sqlExecutionStep, metadataUrl,
                                null, queryObject, null, metadataCacheSettings, true, false, parameterList,
                                out ExecutionStatistics executionStatistics,
                                "Metainfo/" + tableName, null, null);
                            retrieved = true;
                        } catch (Exception exception) {
                            retrieved = false;
                            if (tryCount >= maxTries) {
                                exception.Data.AddOrKeepUntyped(owner, executionOptions,
                                    "draritix-afas-get-object-definition-fields-path",
                                    metadataUrl);
                                throw;
                            }
                            // The root is cleared after a failed try so a partial value from that
                            // try is never used.
                            rootObject = null;
                            string messageCode = exception.GetMessageCode(owner, executionOptions, "itgenaoe047");
                            DraritixTrace.WriteLine(owner, executionOptions,
                                $"Handling {exception.Message} on try #{tryCount:N0}.",
                                "itgenaoe028", LoggingLevel.Warning,
                                null, messageCode, null, tryCount, null, null, tableName);
                        }
                    } while (!retrieved);

                    // A missing document, a missing Fields list and an empty one all give a count
                    // of 0.
                    int? fieldCount = rootObject?.Fields?.Count;
                    int count = fieldCount.GetValueOrDefault();
                    // A table with no columns is reported as a validation error with a translated,
                    // user-facing message naming the table.
                    if (count == 0) {
                        throw new ValidationException(owner, executionOptions,
                            "itgenaoe013",
                            StringifyFormat.FormatSafe(((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions,
                                "fenladex_sql_aoe013_user_message_par1"), tableName));
                    }

                    // Ordinals start at 0 and follow the order of the fields in the document.
                    result = new DatabaseColumnDefinitionCollection(count);
                    int ordinalPosition = 0;
                    if (rootObject != null && rootObject.Fields != null) {
                        foreach (GetMetainfo.Field field in rootObject.Fields) {
                            // Each field needs both an ID and a data type; one missing value stops
                            // the whole table with a system exception instead of skipping that
                            // field.
                            if (string.IsNullOrEmpty(field.Id)) {
                                throw new DraritixSystemException(owner, executionOptions,
                                    "itgenaoe049",
                                    "Field ID missing.");
                            }

                            if (string.IsNullOrEmpty(field.DataType)) {
                                throw new DraritixSystemException(owner, executionOptions,
                                    "itgenaoe050",
                                    "Field data type missing.");
                            }

                            // MapAfasDataType throws on a data type it doesn't know, so one
                            // unknown field type fails the whole table.
                            string dotnetDataType = MapAfasDataType(owner, executionOptions, field.DataType, field.controlType);
                            string databaseDataType = DotnetDataType.DotnetDataTypeToDatabaseDataType(dotnetDataType);
                            short? scale;
                            short? precision;
                            // Scale and precision apply only to numeric types: a decimal field
                            // with Length 12 and Decimals 2 gets precision 12 and scale 2, while a
                            // Length of 0 leaves precision null.
                            if (DotnetDataType.IsNumericDataType(dotnetDataType)) {
                                scale = ((field.Decimals >= 0) ? new short?((short)field.Decimals) : null);
                                precision = ((field.Length > 0) ? new short?((short)field.Length) : null);
                            } else {
                                scale = null;
                                precision = null;
                            }

                            // Maximum length applies only to text types with a positive Length; a
                            // string field with Length 50 gets 50 and no precision or scale.
                            int? maximumLength = ((DotnetDataType.IsTextDataType(dotnetDataType) && field.Length > 0)
                                ? new int?(field.Length)
                                : null);
                            int ordinal = ordinalPosition;
                            ordinalPosition = ordinal + 1;
                            // The column name is the field ID normalized as an identifier, while
                            // the raw ID is kept alongside it, and its bracket-quoted form is used
                            // when the ID contains a dot.
                            result.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions,
                                ordinal, SqlUtility.NormalizeNameAsIdentifier(owner,
                                    executionOptions, field.Id, "c"), dotnetDataType,
                                databaseDataType, maximumLength, false,
                                null, null, null, precision,
                                scale,
                                field.Label,
                                null, null, null, null, null, null,
                                false, false, false,
                                null, null, null, null,
                                false, false, false, false, false, false, 0, TextPadding.None,
                                QuoteDottedFieldName(field.Id),
                                field.Id,
                                null, null,
                                null, null, null, null, null, null,
                                null, null, null, null, null, null,
                                null));
                        }
                    }
                    succeeded = true;
                } catch (Exception exception) when (exception is DraritixHttpException
                                                    || exception.InnerException is DraritixHttpException) {
                    // Only HTTP failures, direct or wrapped once as the inner exception, are
                    // logged here as a warning and tagged with the table name and message code;
                    // they are still rethrown.
                    string fullQualifiedName = objectDefinition.GetFullQualifiedName(owner, executionOptions,
                        sqlExecutionStep);
                    string messageCode2 = exception.GetMessageCode(owner, executionOptions, "itgenaoe062");
                    DraritixTrace.WriteLine(owner, executionOptions,
                        "Handling " + exception.Message, "itgenaoe061",
                        LoggingLevel.Warning, null, messageCode2, null, null, null, null, fullQualifiedName);
                    exception.Data.AddOrKeepUntyped(owner, executionOptions,
                        "draritix-afas-get-object-definition-fields-full-qualified-name",
                        fullQualifiedName);
                    exception.Data.AddOrKeepUntyped(owner, executionOptions,
                        "draritix-afas-get-object-definition-fields-message-code",
                        messageCode2);
                    throw;
                }

                // Reaching this line means the fields were built, so the result is true whenever
                // no exception has left the block.
                return succeeded;
            }

            return base.GetObjectDefinitionFields(owner, executionOptions, sqlExecutionStep, objectDefinition,
                ref idCounter, out result);
        }

        /// <summary>
        /// Wraps an ID containing a dot in brackets and single quotes, for example "Order.Date"
        /// becomes "['Order.Date']"; IDs without a dot, null and empty strings are returned
        /// unchanged.
        /// </summary>
        private string QuoteDottedFieldName(string fieldName) {
            if (string.IsNullOrEmpty(fieldName)) {
                return fieldName;
            }

            string quoted;
            if (fieldName.Contains(".")) {
                quoted = "['" + fieldName + "']";
            } else {
                quoted = fieldName;
            }

            return quoted;
        }

        /// <summary>
        /// Builds columns from the update metainfo document of the definition's connector and, as a
        /// side effect, records primary key columns on the definition.
        /// </summary>
        private DatabaseColumnDefinitionCollection GetUpdateConnectorFields(GlobalState owner, ExecutionOptions executionOptions,
            SqlExecutionStep sqlExecutionStep, ObjectDefinition objectDefinition) {
            // A definition whose Tag isn't an UpdateTarget gets a target built from its table
            // name.
            UpdateTarget target = GetUpdateTarget(objectDefinition);
            string path = "metainfo/update/" + target.ConnectorName;
            UpdateMetainfo.RootObject rootObject = GetUpdateMetainfo(owner, executionOptions, sqlExecutionStep, target.ConnectorName);

            List<UpdateMetainfo.Field> list;
            // When the target names an object, its fields come from the first object whose name
            // matches exactly (case-sensitive); otherwise the document's top-level fields are
            // used.
            if (target.ObjectName != null) {
                if (rootObject == null) {
                    list = null;
                } else {
                    List<UpdateMetainfo.UpdateObject> objects = rootObject.Objects;
                    if (objects == null) {
                        list = null;
                    } else {
                        // A missing document, a missing object list and no matching object all end
                        // up as a null list, which is then reported as no columns.
                        list = objects.FirstOrDefault((UpdateMetainfo.UpdateObject updateObject) => updateObject.Name == target.ObjectName)?.Fields;
                    }
                }
            } else {
                list = rootObject?.Fields;
            }

            List<UpdateMetainfo.Field> fields = list;
            // Both a null and an empty field list raise the same translated validation error as
            // the get-metainfo path, naming the table.
            if (fields == null || fields.Count == 0) {
                throw new ValidationException(owner, executionOptions, "itgenaoe013",
                    StringifyFormat.FormatSafe(((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions,
                        "fenladex_sql_aoe013_user_message_par1"), objectDefinition.TableName));
            }

            DatabaseColumnDefinitionCollection databaseColumnDefinitionCollection =
                new DatabaseColumnDefinitionCollection(fields.Count);
            List<string> primaryKeyColumns = new List<string>(2);
            int ordinalPosition = 0;
            foreach (UpdateMetainfo.Field field in fields) {
                // Here a missing ID and a missing data type share one error, whose message
                // includes the metainfo path for context.
                if (string.IsNullOrEmpty(field.FieldId) || string.IsNullOrEmpty(field.DataType)) {
                    throw new DraritixSystemException(owner, executionOptions, "itgenaoe049",
                        "Field ID or data type missing in '" + path + "'.");
                }

                // Type, length, precision and scale follow the same rules as for get-metainfo
                // fields; unlike that path, the field ID itself is used without dot quoting.
                string dotnetDataType = MapAfasDataType(owner, executionOptions, field.DataType, field.ControlType);
                string databaseDataType = DotnetDataType.DotnetDataTypeToDatabaseDataType(dotnetDataType);
                bool isNumeric = DotnetDataType.IsNumericDataType(dotnetDataType);
                bool isText = DotnetDataType.IsTextDataType(dotnetDataType);
                string columnName = SqlUtility.NormalizeNameAsIdentifier(owner, executionOptions, field.FieldId, "c");
                int ordinal = ordinalPosition;
                ordinalPosition = ordinal + 1;
                databaseColumnDefinitionCollection.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions,
                    ordinal, columnName, dotnetDataType,
                    databaseDataType,
                    ((isText && field.Length > 0) ? new int?(field.Length) : null),
                    false, null, null, null,
                    ((!isNumeric || field.Length <= 0) ? null : new short?((short)field.Length)),
                    ((!isNumeric || field.Decimals < 0) ? null : new short?((short)field.Decimals)),
                    field.Label, null, null, null, null, null, null,
                    false,
                    false, false, null, null,
                    null, null,
                    false, false, false, false, false, false, 0, TextPadding.None,
                    field.FieldId, field.FieldId,
                    null, null,
                    null, null, null, null, null, null,
                    null, null, null, null, null, null,
                    null));
                // Primary key columns are collected by their normalized column names, in field
                // order.
                if (field.PrimaryKey) {
                    primaryKeyColumns.Add(columnName);
                }
            }

            // One key column sets PrimaryKeyField and two or more set CompositePrimaryKeyFields,
            // for example fields "DbId" and "SeqNo" give a two-element array; with none, neither
            // property is changed.
            if (primaryKeyColumns.Count == 1) {
                objectDefinition.PrimaryKeyField = primaryKeyColumns[0];
            } else if (primaryKeyColumns.Count > 1) {
                objectDefinition.CompositePrimaryKeyFields = primaryKeyColumns.ToArray();
            }

            return databaseColumnDefinitionCollection;
        }

        /// <summary>
        /// Fetches and deserializes "metainfo/update/" plus the connector name with permanent-type
        /// cache settings; any failure is rethrown with that path attached.
        /// </summary>
        private UpdateMetainfo.RootObject GetUpdateMetainfo(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, string connectorName) {
            string path = "metainfo/update/" + connectorName;
            CacheSettings cacheSettings = GetMetadataCacheSettings(owner, executionOptions)
                .CloneAndMerge(owner, executionOptions, CacheType.Permanent, IsPublicDataSource);
            try {
                return GetAndDeserializeJson<UpdateMetainfo.RootObject>(owner, executionOptions, sqlExecutionStep, path,
                    null, null, null, cacheSettings, true, false, null,
                    out ExecutionStatistics executionStatistics, "Metainfo/update/" + connectorName, null, null);
            } catch (Exception exception) {
                exception.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-afas-update-connector-fields-path",
                    path);
                throw;
            }
        }

        /// <summary>
        /// Falls back to a target built from the table name, so definitions without a Tag still
        /// resolve to a connector.
        /// </summary>
        private static UpdateTarget GetUpdateTarget(ObjectDefinition objectDefinition) {
            return objectDefinition.Tag as UpdateTarget ?? new UpdateTarget(objectDefinition.TableName, objectDefinition.TableName, null);
        }

        /// <summary>
        /// Maps the service's data type names to .NET type names, case-sensitively, so "String"
        /// would be rejected.
        /// </summary>
        private string MapAfasDataType(GlobalState owner, ExecutionOptions executionOptions, string afasDataType, int controlType) {
            try {
                string result;
                switch (afasDataType) {
                    case "string":
                        result = "string";
                        break;
                    case "int":
                        result = "int32";
                        break;
                    case "date":
                        result = "datetime";
                        break;
                    case "boolean":
                        result = "boolean";
                        break;
                    case "decimal":
                        result = "decimal";
                        break;
                    case "blob":
                        // A blob maps to string when the control type is 6 or 23, and to byte[]
                        // for any other control type.
                        result = ((controlType == 6 || controlType == 23) ? "string" : "byte[]");
                        break;
                    // An unknown type name fails with a system exception; the catch below attaches
                    // the source type name to it before rethrowing.
                    default:
                        throw new DraritixSystemException(owner, executionOptions, "itgenaoe014",
                            "Unsupported AFAS Online data type '" + afasDataType + "'.");
                }

                return result;
            } catch (Exception exception) {
                // Attaches the source type name to any exception raised in the mapping, including
                // the one thrown for an unknown type.
                exception.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-afas-get-dotnet-data-type-source", afasDataType);
                throw;
            }
        }

        /// <summary>
        /// Gets a value indicating what DateTimeKind to use when the platform specifies 'none'.
        /// </summary>
        public override DateTimeKind DateTimeKindWhenPlatformStatesNone => DateTimeKind.Local;

        #endregion

    }
}
