/*
 * Adapts a generic HTTP JSON provider to ActiveCampaign's write API: inserts, updates, deletes,
 * request-body building and a bulk contact import exposed as a PL/SQL package function. Inserts
 * into the track-events table resolve exactly one partition id, then either post through the
 * shared insert context or insert through a parallel state object; every other table falls through
 * to the base insert. Updates of custom field values first fill a missing "field" value from the
 * first source row, and update and delete URLs are built by appending the single primary-key
 * filter value to the service base URL. Post bodies are either a record/fields/relationships
 * document for tables in CustomObjectMaps or the parameter tree wrapped under an entity type name
 * from GetEntityTypeName. The package list is built once under a lock and cached; its
 * start_bulk_import function posts the contacts to the import endpoint and returns the batch
 * identifier.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Net.Sockets;
using System.Runtime;
using System.Runtime.ExceptionServices;
using System.Text;
using System.Threading.Tasks;
using System.Xml.Linq;
using System.Xml.XPath;

using Discretion;

using Draritix.Basics;
using Draritix.Data.Providers.Http;
using Draritix.Data.Providers.OData;

using Newtonsoft.Json.Linq;

namespace Draritix.Data.Providers.ActiveCampaign
{
    /// <summary>
    /// ActiveCampaign provider.
    /// </summary>
    public partial class ActiveCampaignProvider
        : JsonProviderFromHttpBase
    {
        /// <summary>
        /// ActiveCampaign doesn't define 201 in the Swagger WADL.
        /// </summary>
        /// <param name="owner"></param>
        /// <param name="executionOptions"></param>
        /// <param name="sqlExecutionStep"></param>
        /// <param name="entityFields"></param>
        /// <param name="allowRetryOnConnectionLoss"></param>
        /// <param name="values"></param>
        /// <param name="identifiedBy"></param>
        /// <param name="attachTo"></param>
        protected override (ActionResultStatus, InsertResponse) InsertReturningMessage(
            GlobalState               owner
          , ExecutionOptions          executionOptions
          , SqlExecutionStep          sqlExecutionStep
          , EntityFieldCollection     entityFields
          , bool                      allowRetryOnConnectionLoss
          , ParameterList             values
          , object                    identifiedBy
          , object                    attachTo
        )
        {
            // The context bundles the inputs that the track-event posting methods and the parallel
            // insert state read later; the object definition, the field list and the OData
            // definition are added to it further down, once they have been resolved.
            var context = new InsertContext();
            context.provider         = this;
            context.owner            = owner;
            context.executionOptions = executionOptions;
            context.sqlExecutionStep = sqlExecutionStep;
            context.values           = values;
            context.queryObject      = null;

            // The full qualified name serves both as the metadata lookup key and as the name shown
            // in the error messages below.
            string strFullQualifiedName = entityFields.GetFullQualifiedName(owner, executionOptions);

            var dco = GetDataContainerMetadata(owner, executionOptions, sqlExecutionStep);

            // A null answer means the name is not known in this container's metadata; the check
            // below turns that into a system error before any table name is read.
            var od = dco.GetObjectDefinitionByName(owner, executionOptions, sqlExecutionStep, strFullQualifiedName);

            context.objectDefinition = od;

            if (od == null)
            {
                throw new DraritixSystemException(
                    owner
                  , executionOptions
                  , "itgenacn029"
                  , "Can't find object information for '" + strFullQualifiedName + "'."
                );
            }

            // The table name picks the path: the two custom field value tables get connection-loss
            // retry, the track-events table is handled entirely in this method, and every other
            // table goes to the base insert at the end.
            string strObject = od.TableName;

            if (strObject == "AccountCustomFieldValues"
                || strObject == CustomFieldValuesTable
               )
            {
                // Only the base insert at the end receives this flag; the track-events branch
                // below never reads it.
                allowRetryOnConnectionLoss = true;
            }

            // Track events are inserted per partition, and the number of rows reported is derived
            // from the partitions or rows handled here instead of from the base method's answer.
            if (od.TableName == TrackEventsTable)
            {
                ActionResultStatus par;

                // Can't use the return value of the base method, as the reporting of the number of rows inserted must be fixed for the = 1 assumption
                // in the presentation logic:
                InsertResponse
                    insertResponse = new InsertResponse(null, 0, null);

                // maximumParallelism caps the number of partition workers in the parallel loops;
                // activeSettings only appears in the debug trace.
                var (maximumParallelism, activeSettings) = GetMaximumNumberPartitionWorkers(owner, executionOptions);

                // The field list is stored on the context so that the posting steps can look up
                // field definitions for this object.
                context.allFields = GetFieldsForObject(owner, executionOptions, sqlExecutionStep, strFullQualifiedName);

                string[] astrPartitionIdsToQuery;

                // Partitions are chosen in this order: explicit partitions in the execution
                // options; otherwise the partition-code value carried in the inserted values, if
                // that column exists on the object; otherwise the provider's GetPartitionsToQuery.
                // For example, with no execution-option partitions and values holding "p7" in the
                // partition column, the list is ["p7"].
                if (executionOptions.Partitions != null && executionOptions.Partitions.Length > 0)
                {
                    astrPartitionIdsToQuery = executionOptions.Partitions;
                }
                else if (!string.IsNullOrEmpty(PartitionCodeColumnName))
                {
                    // Resolves the partition column's definition on this object. Both it and a
                    // non-empty value must be present before the inserted value can be used as the
                    // partition.
                    var partitionDatabaseColumn =
                        od
                            .GetFields(owner, executionOptions, sqlExecutionStep)
                            .GetDatabaseColumnDefinitionByColumnNameUnsafe(owner, executionOptions, PartitionCodeColumnName, true);

                    var partitionValue =
                        values.GetValueOrDefault<string>(owner, executionOptions, PartitionCodeColumnName);

                    // If either the column definition or its value is missing, resolution falls
                    // back to the provider's default partition list instead of raising an error
                    // here.
                    if (partitionDatabaseColumn != null
                        &&
                        !string.IsNullOrEmpty(partitionValue)
                       )
                    {
                        astrPartitionIdsToQuery =
                            [partitionValue];

                        // A column the user cannot change is dropped from the value list once its
                        // value has picked the partition. A user-changeable column stays among the
                        // values.
                        if (!partitionDatabaseColumn.UserChangeable)
                        {
                            // System column, so remove; no assertion.
                            values.Remove(PartitionCodeColumnName);
                        }
                    }
                    else
                    {
                        astrPartitionIdsToQuery =
                            GetPartitionsToQuery(owner, executionOptions, sqlExecutionStep, od).ToArray();
                    }
                }
                else
                {
                    astrPartitionIdsToQuery =
                        GetPartitionsToQuery(owner, executionOptions, sqlExecutionStep, od).ToArray();
                }

                // A null or empty partition list is rejected with itgenacn030, and the message
                // names the object that was being inserted.
                if (astrPartitionIdsToQuery == null || astrPartitionIdsToQuery.Length < 1)
                {
                    throw new ValidationException(
                        owner
                      , executionOptions
                      , "itgenacn030"
                      , StringifyFormat.FormatSafe(
                            Helpers.Translations.GetTranslationOfKey(
                                owner
                              , executionOptions
                              , "fenladex_sql_acn030_user_message_par1"
                            )
                            // No partition or invalid value specified: data model error or wrong partition id.
                          , strFullQualifiedName
                        )
                      , Helpers.Translations.GetTranslationOfKey(
                            owner
                          , executionOptions
                          , "fenladex_sql_acn030_hint"
                        )
                    );
                }

                // Each partition id must be non-empty. One blank entry, for example ["p1", ""],
                // fails the whole insert before anything is posted.
                if (astrPartitionIdsToQuery.Any(
                        parSingleQueryPartition =>
                            string.IsNullOrEmpty(parSingleQueryPartition)
                    )
                   )
                {
                    throw new ValidationException(
                        owner
                      , executionOptions
                      , "itgenacn031"
                      , Helpers.Translations.GetTranslationOfKey(
                            owner
                          , executionOptions
                          , "fenladex_sql_acn031_user_message"
                        )
                        // No partition or invalid value specified: data model error or wrong partition id.
                    );
                }

                // Together with the two checks above, this leaves exactly one non-empty partition
                // id for the rest of the branch.
                if (astrPartitionIdsToQuery.Length > 1)
                {
                    throw new ValidationException(
                        owner
                      , executionOptions
                      , "itgenacn032"
                      , Helpers.Translations.GetTranslationOfKey(
                            owner
                          , executionOptions
                          , "fenladex_sql_acn032_user_message"
                        )
                      , Helpers.Translations.GetTranslationOfKey(
                            owner
                          , executionOptions
                          , "fenladex_sql_acn032_hint"
                        )
                    );
                }

                // The cast yields null when the definition is not an OData one. That also sends
                // control to the row-based insert in the else branch below.
                var oDataObjectDefinition = od as ODataObjectDefinition;

                context.oDataObjectDefinition = oDataObjectDefinition;

                // A non-empty insert service URL means the event is posted directly through the
                // context. Without one, the insert goes through ParallelInsertState.InsertRow
                // instead.
                if (oDataObjectDefinition != null
                    &&
                    !string.IsNullOrEmpty(oDataObjectDefinition.ServiceUrlForInsert)
                   )
                {
                    try
                    {
                        if (astrPartitionIdsToQuery.Length == 1
                            ||
                            maximumParallelism == 1
                           )
                        {
                            // Just one (or disabled parallelism), so no Parallel.ForEach.
                            foreach (string strCurrentPartition in astrPartitionIdsToQuery)
                            {
                                // Posts the event for this partition on the calling thread, so an
                                // exception from the post surfaces as it is and is not wrapped in
                                // an AggregateException.
                                context.PostTrackEvent(strCurrentPartition);
                            }
                        }
                        else
                        {
                            ParallelUtility.ForEachWithAggregatedExceptions(
                                owner
                              , executionOptions
                              , astrPartitionIdsToQuery
                              , new ParallelOptions
                                {
                                    MaxDegreeOfParallelism = maximumParallelism
                                }
                              , context.ProcessTrackEvent
                              , ShufflePartitions
                              , useFullUpdateCapacity: true
                              , impersonate: true
                            );
                        }
                    }
                    catch (AggregateException ex)
                    {
                        // Advanced error handling: the AggregateException isn't that informative.

                        ExceptionDispatchInfo.Capture(ErrorConstants.SimplifyAggregateException(owner, executionOptions, ex)).Throw();
                    }

                    // One event is posted per partition, so the reported row count equals the
                    // number of partition ids, which is 1 after the checks above.
                    par = ActionResultStatus.Successful;
                    insertResponse.RowsInserted = astrPartitionIdsToQuery.Length;
                }
                else
                {
                    // The state object shares the context with the workers and carries the success
                    // counter that decides the result status after the loop.
                    var state = new ParallelInsertState();
                    state.context = context;

                    DraritixTrace.WriteLine(
                        owner
                      , executionOptions
                      , $"Insert OData data with at most {maximumParallelism:N0} partition workers and {activeSettings:N0} active native call requests."
                      , "itgenacn055"
                      , loggingLevel: LoggingLevel.Debug
                    );

                    // The counter is reset before the loop because only its value after all
                    // partitions have run is judged below.
                    state.successfulCount = 0;

                    ParallelUtility.ForEachWithAggregatedExceptions(
                        owner
                      , executionOptions
                      , astrPartitionIdsToQuery
                      , new ParallelOptions
                        {
                            MaxDegreeOfParallelism = maximumParallelism
                        }
                      , state.InsertRow
                      , ShufflePartitions
                      , useFullUpdateCapacity: true
                      , impersonate: true
                    );

                    // A positive count is reported as both the status and the row count, so 1
                    // gives Successful with 1 row. A count of 0 gives Error with 0 rows and raises
                    // no exception.
                    if (state.successfulCount > 0)
                    {
                        par = ActionResultStatus.Successful;
                        insertResponse.RowsInserted = state.successfulCount;
                    }
                    else
                    {
                        par = ActionResultStatus.Error;
                        insertResponse.RowsInserted = 0;
                    }
                }

                return (par, insertResponse);
            }

            // All non-track-event tables reach the base insert, carrying the retry flag that may
            // have been raised for the custom field value tables.
            return
                base.InsertReturningMessage(
                    owner
                  , executionOptions
                  , sqlExecutionStep
                  , entityFields
                  , allowRetryOnConnectionLoss
                  , values
                  , identifiedBy
                  , attachTo
                );
        }

        /// <inheritdoc/>
        public override (ActionResultStatus, long) Update(
            GlobalState           owner
            , ExecutionOptions    executionOptions
            , SqlExecutionStep    sqlExecutionStep
            , EntityFieldCollection entityFields
            , QueryObject         queryObject
            , ParameterList       values
            , ResultSet           sourceContext
        )
        {
            // The object lookup repeats the insert's lookup; an unknown name fails with
            // itgenacn034 before any value is changed.
            string strFullQualifiedName = entityFields.GetFullQualifiedName(owner, executionOptions);

            var dco = GetDataContainerMetadata(owner, executionOptions, sqlExecutionStep);

            ObjectDefinition od = dco.GetObjectDefinitionByName(owner, executionOptions, sqlExecutionStep, strFullQualifiedName);

            if (od == null)
            {
                throw new DraritixSystemException(
                    owner
                    , executionOptions
                    , "itgenacn034"
                    , "Can't find object information for '" + strFullQualifiedName + "'."
                );
            }

            // An update of custom field values needs the "field" value. When the assignments do
            // not supply one, it is taken from the source result set the update was derived from.
            if (od.TableName == CustomFieldValuesTable
                &&
                string.IsNullOrEmpty(values.GetValueOrDefault<string>(owner, executionOptions, "field"))
               )
            {
                // The position comes out null when there is no source context or no field list,
                // and negative when the result set has no "field" column.
                int? iPos = sourceContext?.Fields?.GetPositionByColumnNameUnchecked(owner, executionOptions, "field");

                // The pattern is false for null as well as for negative positions, so both cases
                // end in the SQL exception below.
                if (iPos is >= 0)
                {
                    // Only the first source row is read. A value that converts to null becomes 0,
                    // so a source value of 17 yields 17 and an empty cell yields 0.
                    long lVal =
                        DataUtility.ConvertToLong(owner, executionOptions, sourceContext.Data[0][iPos.Value]) ?? 0;

                    // The value is added as an int64 parameter named "field" before the base
                    // update builds its request.
                    values.AddOrKeep(owner, executionOptions, "field", "int64", lVal);
                }
                else
                {
                    // Without a "field" column in the source, the update cannot name the field
                    // value, so it is refused with itgenacn035.
                    throw new DraritixSqlException(
                        owner
                      , executionOptions
                      , "itgenacn035"
                      , StringifyFormat.FormatSafe(
                            Helpers.Translations.GetTranslationOfKey(
                                owner
                              , executionOptions
                              , "fenladex_sql_acn035_user_message_par2"
                            )
                            // Update is not supported using SQL, as source field '{0}' is required to update '{1}'. You can patch a streaming query to update the object.
                          , "field"
                          , od.GetFullQualifiedName(owner, executionOptions, sqlExecutionStep)
                        )
                    );
                }
            }

            // The base update receives the possibly extended value list.
            return base.Update(owner, executionOptions, sqlExecutionStep, entityFields, queryObject, values, sourceContext);
        }

        /// <inheritdoc/>
        protected override (string serviceUrl, string primaryKeyValue) GetUpdateUrlFromFilter(
            GlobalState      owner
            , ExecutionOptions executionOptions
            , ObjectDefinition objectDefinition
            , QueryObject    queryObject
            , string         serviceBaseUrl
        )
        {
            // SingleOrDefault returns null when there are no filters and throws
            // InvalidOperationException when there is more than one, so only a single filter
            // reaches the check below.
            var oSf = queryObject.GetAllFilters().SingleOrDefault();

            // That one filter must be on the object's primary key field. A filter with no field,
            // or on any other field, is refused with itgenacn004.
            if (oSf == null
                ||
                oSf.Field?.Name != objectDefinition.PrimaryKeyField
               )
            {
                throw new DraritixSystemException(
                    owner
                    , executionOptions
                    , "itgenacn004"
                    , "Only capable of filtering on a single ID filter."
                );
            }

            object valObject = oSf.Value;

            // The filter value is formatted by interpolation, so a null value becomes an empty
            // resource segment.
            string astrResource = $"{valObject}";

            // A trailing slash is added only when it is missing. For example, the base "contacts"
            // and the value 42 give "contacts/42", and "contacts/" gives the same result.
            if (!serviceBaseUrl.EndsWith("/"))
            {
                serviceBaseUrl += "/";
            }

            string serviceUrl = $"{serviceBaseUrl}{astrResource}";

            // The formatted value is returned as the primary key value next to the full URL.
            return (serviceUrl, astrResource);
        }

        /// <inheritdoc/>
        protected override string GetDeleteUrlFromFilter(
                GlobalState owner
              , ExecutionOptions executionOptions
              , ObjectDefinition objectDefinition
              , QueryObject queryObject
              , string     serviceBaseUrl
          )
        {
            // Delete applies the same single-primary-key rule as update, but fails with its own
            // code, itgenacn005.
            var oSf = queryObject.GetAllFilters().SingleOrDefault();

            if (oSf == null
                 ||
                 oSf.Field?.Name != objectDefinition.PrimaryKeyField
                )
            {
                throw new DraritixSystemException(
                     owner
                   , executionOptions
                   , "itgenacn005"
                   , "Only capable of filtering on a single ID filter."
                 );
            }

            object valObject = oSf.Value;

            // The URL is joined the same way as for update. A key value of 9 on the base "deals"
            // gives "deals/9".
            if (!serviceBaseUrl.EndsWith("/"))
            {
                serviceBaseUrl += "/";
            }

            return $"{serviceBaseUrl}{valObject}";
        }

        /// <summary>
        /// When <c>true</c>, the data container (table) can be split into pieces.
        /// </summary>
        public override bool SupportsPartitions => false;

        /// <summary>
        /// When <c>true</c>, the data container (table) can be queried without selected partitions.
        /// </summary>
        public override bool SupportsNoSelectedPartitions => false;

        /// <summary>
        /// When <c>true</c>, the data container (table) can be queried than one selected partition at a time.
        /// </summary>
        public override bool SupportsMultipleSelectedPartitions => false;

        /// <summary>
        /// When <c>true</c>, the data container (table) and returned data does not depend on the environment; e.g. existence of (temporary) tables.
        /// </summary>
        public override bool IsDataModelStatic => false;

        /// <summary>
        /// Indication supports updating like a simple filter like "id = :value".
        /// </summary>
        public override bool SupportsSimpleFilterUpdate => true;

        /// <summary>
        /// Indication supports deleting like a simple filter like "id = :value".
        /// </summary>
        public override bool SupportsSimpleFilterDelete => true;

        /// <summary>
        /// Get the provider specific partitions.
        /// </summary>
        /// <returns>The partitions or null.</returns>
        public override(ActionResultStatus, PartitionInfo) GetPartitionsUncached(
            GlobalState               owner
            , ExecutionOptions          executionOptions
            , SqlExecutionStep          sqlExecutionStep
            , bool                      failWhenPartitionListNotAvailable
        )
        {
            // Answers a successful PartitionInfo built with null as its last two arguments,
            // without calling the service.
            return (
                ActionResultStatus.Successful
              , new PartitionInfo(
                    owner
                  , executionOptions
                  , Manager
                  , this
                  , null
                  , null
                )
            );
        }

        /// <summary>
        /// List of sample SQL statements.
        /// </summary>
        /// <returns>A list of sample SQL statements.</returns>
        public override IEnumerable<string> GetSampleSqlStatements(
            GlobalState      owner
            , ExecutionOptions executionOptions
            , SqlExecutionStep sqlExecutionStep
            , long? productBasedLimit
        )
        {
            // The method is an iterator, so nothing runs until it is enumerated. The contacts
            // sample in MainCatalog schema "V3", limited by productBasedLimit, is always yielded
            // first.
            yield return base.ConstructSampleSqlStatement(
                              owner
                            , executionOptions
                            , sqlExecutionStep
                            , MainCatalog
                            , "V3"
                            , ContactsTable
                            , null
                            , productBasedLimit
                            , "{res:fenladex_active_campaign_sample_query_contacts}"
                            , "https://documentation.example/en/datamodels/activecampaign/ActiveCampaign.V3.Contacts"
                      );

            // Output additional SQL statements:
            foreach (var strSampleQuery in GetSampleStatements(
                                               owner
                                             , executionOptions
                                             , sqlExecutionStep
                                             , productBasedLimit
                                           )
                    )
            {
                // The provider's further sample statements follow the contacts sample in the order
                // GetSampleStatements yields them.
                yield return strSampleQuery;
            }
        }

        /// <inheritdoc/>
        protected override string ParametersToPostJson(
                    GlobalState      owner
                  , ExecutionOptions executionOptions
                  , SqlExecutionStep sqlExecutionStep
                  , ObjectDefinition objectDefinition
                  , string          fullQualifiedName
                  , EntityFieldCollection entityFields
                  , ParameterList   parameterList
                  , JsonDatabaseColumnDefinitionCollection allFields
              )
        {
            // Tables listed in CustomObjectMaps skip the parameter tree entirely and get the
            // record document built by BuildRecordJson.
            if (objectDefinition != null
                && CustomObjectMaps.TryGetValue(objectDefinition.TableName, out var columnDefinitionSet))
            {
                return BuildRecordJson(owner, executionOptions, columnDefinitionSet, parameterList);
            }

            // The map from column name to .NET type is keyed with the SQL column name comparer,
            // and the second tuple element is left null for every field.
            Dictionary<string, (Type, string)>
                ntDictionary
                    = new Dictionary<string, (Type, string)>(
                          allFields.Count
                         ,SqlUtility.ColumnNameComparer
                      );

            foreach (JsonDatabaseColumnDefinition jcd in allFields.Fields)
            {
                ntDictionary.AddSafe(
                    owner
                  , executionOptions
                  , jcd.Name
                  , (TypeUtility.GetType(owner, executionOptions, jcd.DotnetDataTypeChecked, true), null)
                );
            }

            // The flat parameter list is turned into a nested tree, using the field definitions
            // and the type map just built.
            var jcdParameters =
                ParameterTreeBuilder.ParametersToTree(owner, executionOptions, sqlExecutionStep, this, fullQualifiedName, parameterList, allFields, ntDictionary);

            // Custom field options are sent as an array under "fieldOptions". A tree serialised as
            // {"label":"Red"} becomes {"fieldOptions":[{"label":"Red"}]}.
            if (objectDefinition?.TableName == CustomFieldOptionsTable)
            {
                string res =
                    Newtonsoft.Json.JsonConvert.SerializeObject(
                        jcdParameters
                      , new TreeToJsonConverter(owner, executionOptions)
                    );

                return
                    "{"
                    + @"""fieldOptions"":"
                    + "["
                    + res
                    + "]"
                    + "}";
            }

            // For all other tables, the tree is wrapped under the entity's root name. For the
            // contacts table, {"email":"x"} becomes {"contact":{"email":"x"}}.
            Tree<string, object> jcdData = new Tree<string, object>();

            // Without an object definition no root name is added. With one, GetEntityTypeName
            // throws for any table it does not map.
            if (objectDefinition != null)
            {
                string strRootObjectName =
                    GetEntityTypeName(owner, executionOptions, sqlExecutionStep, objectDefinition);

                jcdData.Add(strRootObjectName, jcdParameters);
            }

            return Newtonsoft.Json.JsonConvert.SerializeObject(
                       jcdData
                     , new TreeToJsonConverter(owner, executionOptions)
                   );
        }

        /// <summary>
        /// Builds the JSON of a record with its fields and relationships.
        /// </summary>
        private static string BuildRecordJson(
            GlobalState         owner
          , ExecutionOptions    executionOptions
          , ColumnDefinitionSet columnDefinitionSet
          , ParameterList       parameterList
        )
        {
            // The result has the shape {"record":{"fields":[...],"relationships":{...}}}. Each
            // parameter is placed by looking up its name in the column definition set's maps.
            JObject jsonRecord        = new JObject();
            JArray  jsonFields        = new JArray();
            JObject jsonRelationships = new JObject();

            foreach (Parameter parameter in parameterList)
            {
                string strName = parameter.Name;

                // A parameter found in ColumnMappings becomes a relationship under the mapped
                // name, with its value split on commas. For example, "12, 15" gives ["12","15"].
                if (columnDefinitionSet.ColumnMappings.TryGetValue(strName, out string strRelationshipName))
                {
                    jsonRelationships[strRelationshipName] = SplitToJsonArray(parameter.Value);
                }
                else if (columnDefinitionSet.TableMappings.TryGetValue(strName, out string strFieldId))
                {
                    JObject jsonField = new JObject
                    {
                        ["id"] = strFieldId
                    };

                    // Names in ExcludedKeys get their value split into an array. Any other value
                    // is written as a JSON null or converted with JToken.FromObject.
                    if (columnDefinitionSet.ExcludedKeys.Contains(strName))
                    {
                        jsonField["value"] = SplitToJsonArray(parameter.Value);
                    }
                    else
                    {
                        jsonField["value"] =
                            parameter.Value == null
                                ? JValue.CreateNull()
                                : JToken.FromObject(parameter.Value);
                    }

                    // A ValueMappings entry names another parameter whose non-null value is added
                    // to the field entry as "currency", converted to a string.
                    if (columnDefinitionSet.ValueMappings.TryGetValue(strName, out string strCurrencyColumnName))
                    {
                        Parameter currencyParameter = parameterList.GetParameterOrDefault(owner, executionOptions, strCurrencyColumnName);

                        if (currencyParameter?.Value != null)
                        {
                            jsonField["currency"] = currencyParameter.Value.ToString();
                        }
                    }

                    jsonFields.Add(jsonField);
                }
            }

            jsonRecord["fields"] = jsonFields;

            // "fields" is always written, even as an empty array, while "relationships" appears
            // only when at least one relationship was found.
            if (jsonRelationships.Count > 0)
            {
                jsonRecord["relationships"] = jsonRelationships;
            }

            // The document is serialised without indentation, as a single line.
            return new JObject
                   {
                       ["record"] = jsonRecord
                   }.ToString(Newtonsoft.Json.Formatting.None);
        }

        /// <summary>
        /// Splits a comma separated value into a JSON array of trimmed, non-empty items.
        /// </summary>
        private static JArray SplitToJsonArray(object value)
        {
            // A null or empty value gives an empty array. The value " a, ,b " gives ["a","b"]
            // because blank pieces are dropped after trimming.
            JArray jsonArray = new JArray();

            string strValue = value?.ToString();

            if (!string.IsNullOrEmpty(strValue))
            {
                foreach (string strPart in strValue.Split(','))
                {
                    string strTrimmed = strPart.Trim();

                    if (strTrimmed.Length > 0)
                    {
                        jsonArray.Add(strTrimmed);
                    }
                }
            }

            return jsonArray;
        }

        /// <summary>
        /// Returns the PL/SQL packages supported on top of the connector.
        /// </summary>
        public override PredefinedPackages GetPsqlPackages(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep)
        {
            // Double-checked locking: the package list is built once and every later call returns
            // the cached instance.
            if (PredefinedPackagesCache == null)
            {
                lock (lockObject)
                {
                    if (PredefinedPackagesCache == null)
                    {
                        // The base packages are extended in place, because the variable "packages"
                        // refers to the same object that is cached below.
                        var os = base.GetPsqlPackages(owner, executionOptions, sqlExecutionStep);

                        PredefinedPackages packages = os;

                        var functions = new PredefinedPackageFunctions();

                        // The single parameter is named by ContactsKey and carries the contacts as
                        // a JSON array string.
                        var parameters = new TableFunctionParameterList(1);

                        parameters.Add(
                            new TableFunctionParameter(
                                  owner
                                , executionOptions
                                , ContactsKey
                                , "string"
                                , "varchar2"
                                , true
                                , null
                                , "The contacts to import, as a JSON array."
                            )
                        );

                        // Binds start_bulk_import to BulkImportContacts with the one parameter
                        // above and a varchar2 result, which is the batch identifier.
                        functions.AddFunction(
                            owner
                          , executionOptions
                          , "start_bulk_import"
                          , "Hands a batch of contacts to ActiveCampaign to be imported and answers the identifier of the batch."
                          , "The contacts are given as a JSON array, in the shape ActiveCampaign documents for a bulk import: an object per contact carrying among others `email`, `first_name`, `last_name`, `tags`, `fields` and `subscribe`. ActiveCampaign takes at most 250 contacts in one call and refuses a call of 400.000 bytes or more. The import runs afterwards, so the identifier answered here is what tells `ImportsByBatchId` which batch to report on."
                          , BulkImportContacts
                          , parameters
                          , "varchar2"
                          , null
                        );

                        // Bulk import of contacts:
                        packages.AddSafe(
                                     owner
                                   , executionOptions
                                   , "acn_import"
                                   , new PredefinedPackage(
                                         owner
                                       , executionOptions
                                       , "acn_import"
                                       , "Importing contacts into ActiveCampaign in bulk."
                                       ,null
                                       , functions
                                   )
                           );

                        // The cache is assigned last, so the unlocked null check only sees a value
                        // once the acn_import package has been added.
                        PredefinedPackagesCache = os;
                    }
                }
            }

            return PredefinedPackagesCache;
        }

        private static object BulkImportContacts(
            GlobalState          owner
          , ExecutionOptions     executionOptions
          , SqlExecutionStep     sqlExecutionStep
          , SparseArrayPool      sparseArrayPool
          , IQueryStatePerExecution queryStatePerExecution
          , Dictionary<string, object> arguments
          , IDataProvider        dataProvider
          , object               tag
        )
        {
            // The function works only on an ActiveCampaign connection, because it needs that
            // connection's base URL and public-data flag.
            if (dataProvider is not ActiveCampaignProvider
                 connection)
            {
                throw new DraritixSystemException(
                          owner
                        , executionOptions
                        , "itgenacn079"
                        , "The bulk import was called on something other than an ActiveCampaign connection."
                      );
            }

            // Null arguments, a missing key and a null value all leave contacts null. Any other
            // value is turned into a string with ToString.
            string contacts
                = arguments != null
                     && arguments.TryGetValue(ContactsKey, out var strJson)
                       ? strJson?.ToString()
                       : null;

            // Blank or whitespace-only input counts as no contacts and is refused before any
            // parsing.
            if (string.IsNullOrWhiteSpace(contacts))
            {
                throw new ValidationException(
                          owner
                        , executionOptions
                        , "itgenacn080"
                        , TranslationsUtility.GetTranslationOfKeyWithDefault(
                              owner
                            , executionOptions
                            , "fenladex_acn080_msg"
                            , "No contacts were given to import."
                          )
                        , TranslationsUtility.GetTranslationOfKeyWithDefault(
                              owner
                            , executionOptions
                            , "fenladex_acn080_hint"
                            , "Give the contacts as a JSON array, one object per contact."
                          )
                      );
            }

            JArray jcReceivedContacts;

            try
            {
                // The input must parse as a JSON array. A single object such as {"email":"x"}
                // fails here with itgenacn081, keeping the parser's exception as the inner
                // exception.
                jcReceivedContacts
                    = JArray.Parse(contacts);
            }
            catch (Exception ex)
            {
                throw new ValidationException(
                          owner
                        , executionOptions
                        , "itgenacn081"
                        , TranslationsUtility.GetTranslationOfKeyWithDefault(
                              owner
                            , executionOptions
                            , "fenladex_acn081_msg"
                            , "The contacts to import are not a JSON array."
                          )
                        , TranslationsUtility.GetTranslationOfKeyWithDefault(
                              owner
                            , executionOptions
                            , "fenladex_acn081_hint"
                            , "Give the contacts as a JSON array, one object per contact."
                          )
                        , innerException: ex
                      );
            }

            // The parsed array is placed under the ContactsKey property of a new root object and
            // encoded as compact UTF-8 without a byte-order mark.
            var jdaToPost
                = EncodingUtility.Utf8NoBom.GetBytes(
                      new JObject
                      {
                          // ActiveCampaign reads the contacts out of this root object.
                          [ContactsKey] = jcReceivedContacts
                      }.ToString(Newtonsoft.Json.Formatting.None)
                  );

            // Cache settings are cloned from the all-user-disabled preset as the permanent cache
            // type, merged with the connection's public-data flag.
            CacheSettings opties =
                PredefinedCacheSettings.AllUserDisabledSettings.ClonePredefinedAndMerge(owner, executionOptions, CacheType.Permanent, connection.IsPublicDataSource);

            // The body is posted as application/json to the API base URL with
            // "/import/bulk_import" appended, with retry on connection loss enabled.
            string strResult =
                HttpWorker.Post(
                    owner
                  , executionOptions
                  , sqlExecutionStep
                  , connection
                  , "WRITE"
                  , connection.GetApiBaseUrlTrimSlash(owner, executionOptions, null)
                    + "/import/bulk_import"
                  , null
                  , jdaToPost
                  , null
                  , opties
                  , null
                  , null
                  , true // allowRetryOnConnectionLoss
                  , null
                  , out _
                  , out _
                  , "application/json"
                  , null
                  , true
                  , false
                  , null
                  , null
                  , "import/bulk_import"
                  , true
                  , null
                  , null
                );

            // An empty answer returns null. Otherwise the answer is parsed and its batchId is
            // returned as a string, or null when that property is missing.
            if (!string.IsNullOrEmpty(strResult))
            {
                return JToken.Parse(strResult)["batchId"]?.ToString();
            }

            return null;
        }

        private string GetEntityTypeName(
                 GlobalState owner
               , ExecutionOptions executionOptions
               , SqlExecutionStep sqlExecutionStep
               , ObjectDefinition objectDefinition
            )
        {
            // Maps the table name to the root property name under which ParametersToPostJson wraps
            // the post body. For example, DealsTable gives "deal".
            string strRootObjectName;

            switch (objectDefinition.TableName)
            {
                case AccountsTable:
                    strRootObjectName = "account";
                    break;
                case DealsTable:
                    strRootObjectName = "deal";
                    break;
                case AssociationsTable:
                    strRootObjectName = "accountContact";
                    break;
                case "AccountCustomFields":
                    strRootObjectName = "accountCustomFieldMetum";
                    break;
                case "AccountCustomFieldValues":
                    strRootObjectName = "accountCustomFieldDatum";
                    break;
                case AddressesTable:
                    strRootObjectName = "address";
                    break;
                case CalendarsTable:
                    strRootObjectName = "calendar";
                    break;
                case NotesTable:
                    strRootObjectName = "note";
                    break;
                case CustomFieldRelationsTable:
                    strRootObjectName = "fieldRel";
                    break;
                case DealRolesTable:
                    strRootObjectName = "dealRole";
                    break;
                case MessagesTable:
                    strRootObjectName = "message";
                    break;
                case ContactsTable:
                    strRootObjectName = "contact";
                    break;
                case ContactAutomationsTable:
                    strRootObjectName = "contactAutomation";
                    break;
                case CustomFieldsPath:
                    strRootObjectName = "field";
                    break;
                case CustomFieldValuesTable:
                    strRootObjectName = "fieldValue";
                    break;
                case PipelinesTable:
                    strRootObjectName = "dealGroup";
                    break;
                case StagesTable:
                    strRootObjectName = "dealStage";
                    break;
                case DealCustomFieldsTable:
                    strRootObjectName = "dealCustomFieldMetum";
                    break;
                case DealCustomFieldValuesTable:
                    strRootObjectName = "dealCustomFieldDatum";
                    break;
                case SecondaryContactsTable:
                    strRootObjectName = "contactDeal";
                    break;
                case ConnectionsTable:
                    strRootObjectName = "connection";
                    break;
                case EcomCustomersTable:
                    strRootObjectName = "ecomCustomer";
                    break;
                case EcomOrdersTable:
                    strRootObjectName = "ecomOrder";
                    break;
                case ListsTable:
                    strRootObjectName = "list";
                    break;
                case SavedResponsesTable:
                    strRootObjectName = "savedResponse";
                    break;
                case EventsTable:
                    strRootObjectName = "eventTrackingEvent";
                    break;
                case TagsTable:
                    strRootObjectName = "tag";
                    break;
                case TasksTable:
                    strRootObjectName = "dealTask";
                    break;
                case TaskTypesTable:
                    strRootObjectName = "dealTasktype";
                    break;
                case UsersTable:
                    strRootObjectName = "user";
                    break;
                case GroupsTable:
                    strRootObjectName = "group";
                    break;
                case WebhooksTable:
                    strRootObjectName = "webhook";
                    break;
                case ContactTagsByContactIdTable:
                    strRootObjectName = "contactTag";
                    break;
                case ContactListsByContactIdName:
                    strRootObjectName = "contactList";
                    break;
                case SegmentsTable:
                    strRootObjectName = "segment";
                    break;
                default:
                    // Tables not listed are refused with itgenacn028, so a post to an unmapped
                    // table never reaches the service.
                    throw new ValidationException(
                        owner
                        , executionOptions
                        , "itgenacn028"
                        , StringifyFormat.FormatSafe(
                            Helpers.Translations.GetTranslationOfKey(
                                owner
                                , executionOptions
                                , "fenladex_sql_acn017_user_message_par1"
                            )
                            // The table '{0}' is unknown for the ActiveCampaign connector. Check the list provided in the Data Catalog Object Browser.
                          , objectDefinition.GetFullQualifiedName(owner, executionOptions, sqlExecutionStep)
                        )
                    );
            }

            return strRootObjectName;
        }

        /// <inheritdoc/>
        protected override void AddProviderPropertiesToException(
            GlobalState         owner
          , ExecutionOptions    executionOptions
          , SqlExecutionStep    sqlExecutionStep
          , ExecutionStatistics executionStatistics
          , Exception           ex
        )
        {
            // The base properties are added first, and then the subscription number is added under
            // its own key.
            base.AddProviderPropertiesToException(owner, executionOptions, sqlExecutionStep, executionStatistics, ex);

            try
            {
                // Adds AccountName to the exception data under the subscription-number key.
                ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-active-campaign-subscription-number", AccountName, false);
            }
            catch (Exception exAddProperties)
            {
                // A failure while adding the property is traced as a warning, so the original
                // exception is still the one that propagates.
                DraritixTrace.WriteLine(
                    owner
                  , executionOptions
                  , $"Silently ignored exception during determination of user-friendly exception: {exAddProperties}"
                  , "itgenacn056"
                  , loggingLevel: LoggingLevel.Warning
                );

                // The failure text is stored on the original exception instead, so the reason the
                // subscription number is absent can be seen there.
                ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-active-campaign-add-properties-error", exAddProperties.ToString(), false);
            }
        }
    }
}
