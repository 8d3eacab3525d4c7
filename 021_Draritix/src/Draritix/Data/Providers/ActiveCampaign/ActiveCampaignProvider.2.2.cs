/*
 * Adapts a generic OData provider to ActiveCampaign by overriding the steps where that service
 * behaves differently. These steps are turning table-function parameters into a query string,
 * wrapping POST bodies under a per-table root tag, addressing updates and deletes by primary key
 * in the URL path, and attaching the account name to errors. Inserts into the table named by z are
 * resolved to exactly one partition and sent through DoInsert, while every other insert falls
 * through to the base provider. Every update also goes to the base provider, after one adjustment
 * for the table named by j. Object metadata is looked up by full qualified name through
 * GetDataContainerMetadata before any table-specific branch is chosen.
 */
using System.Collections;
using System.Reflection;
using System.Text;

using System.Runtime.CompilerServices;
using System.Threading;

using System.Threading.Tasks;
using Draritix.Basics;

using Newtonsoft.Json.Linq;

using Draritix.Data.Providers.OData;
using Newtonsoft.Json;
using Draritix.Data.Query;
using Draritix.Data.Query.Affinity;
using Draritix.Data.Schema.Provider;

using DatabaseColumn = Draritix.Data.Query.Affinity.DatabaseColumn;
using ParameterList = Draritix.Data.ParameterList;

namespace Draritix.Data.Providers.ActiveCampaign
{
    /// <summary>
    /// Provider for Draritix SQL handling ActiveCampaign.
    ///
    /// OData is used to query ActiveCampaign data.
    /// </summary>
    public partial class ActiveCampaignProvider
        : ODataProvider
    {
        /// <summary>
        /// Removes empty parameters.
        /// </summary>
        /// <param name="owner">Group administration holding name and other metadata.</param>
        /// <param name="executionOptions">How to perform the execution.</param>
        /// <param name="objectDefinition">Object for which the query string is executed.</param>
        /// <param name="parameters">Parameters needed to perform query string.</param>
        /// <param name="parametersThatMaybeMissing">Parameters that may be missing like parameters having default values affixing to named-notation in stored procedures.</param>
        /// <returns></returns>
        protected override string GetParametersAsQueryString(
            GlobalState owner,
            ExecutionOptions executionOptions,
            ODataObjectDefinition objectDefinition,
            ParameterList parameters,
            string[] parametersThatMaybeMissing = null)
        {
            // A null parameter list counts as zero supplied values, so the required-parameter
            // check below still runs against it.
            int valueCount = parameters?.Count ?? 0;

            // This is a nullable int that stays null when the object definition has no
            // table-function parameter list at all.
            var requiredParameterCount = objectDefinition.TableFunctionParameters?.Count(p => p.Required);

            // This is a lifted comparison, so a null required count makes it false and no error is
            // raised. Example: 2 required and 1 supplied gives 2 > 1, so the call fails before any
            // URL text is built.
            if (requiredParameterCount > valueCount)
            {
                // The hint lists the declared table-function parameters separated by ', ', so the
                // user can see what must be supplied.
                string hint
                    = requiredParameterCount > 0
                    ? Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_supply_parameters_par1").FormatSafe(
                        objectDefinition.TableFunctionParameters?.ToString(
                            ", ",
                            null,
                            "(no name)",
                            "(no parameters)",
                            false)
                    )
                    : null;

                // The user message gets the table name, the required count and the supplied count,
                // in that order, as its three format arguments.
                throw new ValidationException(
                    owner,
                    executionOptions,
                    "itgenacn006",
                    Helpers.Translations
                        .GetTranslationOfKey(owner, executionOptions, "fenladex_sql_acn006_user_message_par3")
                        .FormatSafe(
                            objectDefinition.TableName,
                            requiredParameterCount,
                            valueCount),
                    hint);
            }

            // Without a parameter list the method returns null. With a list whose entries are all
            // skipped, it returns an empty string.
            if (parameters != null)
            {
                // The initial capacity is a size guess of 32 characters per parameter, and the
                // builder grows beyond it if needed.
                StringBuilder result = new StringBuilder(parameters.Count * 32);

                // This flag tracks whether a pair has been written yet, so '&' goes only between
                // pairs and never leads the string.
                bool first = true;
                // Parameters are processed in list order, and that order is the order of the pairs
                // in the result.
                foreach (Parameter parameter in parameters)
                {
                    // Supplied parameters are matched to declarations by name. A parameter with no
                    // declaration, or one that TableFunctionParameterIsUrlRelevant rejects, adds
                    // nothing.
                    TableFunctionParameter tableFunctionParameter = objectDefinition.TableFunctionParameters?[parameter.Name];
                    if (tableFunctionParameter != null && TableFunctionParameterIsUrlRelevant(tableFunctionParameter))
                    {
                        // The key is the declared source name (SourceDefaulted), not the name the
                        // user wrote. Both the key and the value are URL-encoded with the same
                        // final false argument.
                        string key = HttpHelper.UrlEncode(owner, executionOptions, tableFunctionParameter.SourceDefaulted, false);
                        // A null parameter value reaches UrlEncode as null through the ?.
                        // operator, and the emptiness test below decides whether anything is
                        // written.
                        string value = HttpHelper.UrlEncode(owner, executionOptions, parameter.Value?.ToString(), false);

                        // The placeholder test uses the unencoded source name in braces, e.g.
                        // '{limit}' for the source name limit.
                        string pattern = "{" + tableFunctionParameter.SourceDefaulted + "}";

                        // The parameter is skipped when there is no select URL at all, or when the
                        // select URL already holds it as a placeholder. A parameter named in the
                        // template therefore does not appear again as a query pair.
                        if (string.IsNullOrEmpty(objectDefinition.ServiceUrlForSelect)
                            || objectDefinition.ServiceUrlForSelect.Contains(pattern))
                            continue;

                        // Null or empty values are dropped entirely rather than sent as 'key='.
                        if (!string.IsNullOrEmpty(value))
                        {
                            if (!first)
                            {
                                result.Append("&");
                            }
                            else
                            {
                                first = false;
                            }

                            // Example: declared sources limit and offset with values 20 and 0, and
                            // a select URL without '{limit}' or '{offset}', give
                            // 'limit=20&offset=0'.
                            result.Append(key);
                            result.Append("=");
                            result.Append(value);
                        }
                    }
                }

                return result.ToString();
            }

            return null;
        }

        /// <summary>
        /// Registry for ActiveCampaign specific POST behavior.
        /// </summary>
        protected override Dictionary<string, (string ParentObject, string PrimaryKeyColumn)> PostponedInsertActionLineEntities
            => puz;

        /// <summary>
        /// Insert data in ActiveCampaign.
        /// </summary>
        /// <param name="owner">Group administration holding name and other metadata.</param>
        /// <param name="executionOptions">How to perform the execution.</param>
        /// <param name="sqlExecutionStep">API call being performed.</param>
        /// <param name="entityFields">Object to call for the inserted data; mostly a table name.</param>
        /// <param name="allowRetryOnConnectionLoss">Requests new connection on connection loss (e.g. SQL Server Named Pipes).</param>
        /// <param name="values">Values to 'INSERT'; subset of all fields.</param>
        /// <param name="identifiedBy">User interface provided identifier field to verify that the data has not been changed.</param>
        /// <param name="attachTo">User interface provided field to attach the inserted information to.</param>
        /// <returns>Information on the result.</returns>
        protected override (ActionResultStatus ActionResultStatus, InsertResponse InsertResponse) InsertReturningMessage(
            GlobalState owner,
            ExecutionOptions executionOptions,
            SqlExecutionStep sqlExecutionStep,
            EntityFieldCollection entityFields,
            bool allowRetryOnConnectionLoss,
            ParameterList values,
            object identifiedBy,
            object attachTo)
        {
            // The full qualified name is the lookup key for the metadata, and the metadata's
            // TableName then selects the ActiveCampaign-specific branches.
            string fullQualifiedName = entityFields.FullQualifiedName;

            // This is the metadata for the current step. Its object lookup can yield null for an
            // unknown name, which is handled just below.
            DataContainerMetadata dataContainerMetadata = GetDataContainerMetadata(owner, executionOptions, sqlExecutionStep);

            ObjectDefinition objectDefinition
                = dataContainerMetadata
                    .GetObjectDefinitionByName(
                        owner,
                        executionOptions,
                        sqlExecutionStep,
                        fullQualifiedName);

            // Missing metadata stops the insert with system error itgenacn029 before any partition
            // or HTTP work starts.
            if (objectDefinition == null)
            {
                throw new DraritixSystemException(
                    owner,
                    executionOptions,
                    "itgenacn029",
                    "Can't find object information for '"
                    + fullQualifiedName
                    + "'.");
            }

            string activeCampaignTableName = objectDefinition.TableName;

            // For AccountCustomFieldValues and the table named by j, retry on connection loss is
            // forced on. The flag only reaches the base insert at the end, because the z branch
            // does not read it.
            if (activeCampaignTableName == "AccountCustomFieldValues"
                || activeCampaignTableName == j)
                allowRetryOnConnectionLoss = true;

            // Only the table named by z takes the partition-based insert path, and all other
            // tables go to the base implementation at the end.
            if (objectDefinition.TableName == z)
            {
                ActionResultStatus actionResultStatus;
                // The response is created before the branch so that both insert routes fill the
                // same response object.
                InsertResponse insertResponse = new InsertResponse();

                (int maxThreads, int maxCalls) maximumNumberPartitionWorkers
                    = GetMaximumNumberPartitionWorkers(owner, executionOptions);

                // maxThreads caps the number of parallel partition workers, while maxCalls is only
                // reported in the trace message further down.
                int maxThreads = maximumNumberPartitionWorkers.maxThreads;
                int maxCalls = maximumNumberPartitionWorkers.maxCalls;

                EntityFieldCollection rawFields = GetFieldsForObject(owner, executionOptions, sqlExecutionStep, fullQualifiedName);

                // Partitions are chosen in this order of precedence: first those set in the
                // execution options, then the partition code value in the inserted row, then
                // GetPartitionsToQuery.
                string[] partitionsToQuery;
                if (executionOptions?.Partitions != null && executionOptions.Partitions.Length != 0)
                {
                    partitionsToQuery = executionOptions.Partitions;
                }
                else if (!string.IsNullOrEmpty(PartitionCodeColumnName))
                {
                    // A null result here means the object has no partition code column, so the
                    // row's value is then ignored.
                    DatabaseColumn fieldFound
                        = objectDefinition
                            .GetFields(owner, executionOptions, sqlExecutionStep)
                            .GetDatabaseColumnDefinitionByColumnNameUnsafe(owner, executionOptions, PartitionCodeColumnName, true);

                    string partitionCode = values.GetValueOrDefault<string>(owner, executionOptions, PartitionCodeColumnName);

                    if (fieldFound != null && !string.IsNullOrEmpty(partitionCode))
                    {
                        // The row's own partition code wins over the default list and becomes the
                        // only partition.
                        partitionsToQuery = new[] { partitionCode };

                        // A partition code column the user may not change is removed from the
                        // values, so it is not sent among the inserted fields.
                        if (!fieldFound.UserChangeable)
                        {
                            values.Remove(PartitionCodeColumnName);
                        }
                    }
                    else
                    {
                        // When there is no usable partition code in the row, the code falls back
                        // to the default partition list for this object.
                        partitionsToQuery = GetPartitionsToQuery(
                            owner,
                            executionOptions,
                            sqlExecutionStep,
                            objectDefinition);
                    }
                }
                else
                {
                    partitionsToQuery = GetPartitionsToQuery(
                        owner,
                        executionOptions,
                        sqlExecutionStep,
                        objectDefinition);
                }

                // The next three checks leave exactly one non-null partition. No partitions raises
                // itgenacn030, any null entry raises itgenacn031, and more than one raises
                // itgenacn032, each as a validation error.
                if (partitionsToQuery == null || partitionsToQuery.Length < 1)
                {
                    throw new ValidationException(
                        owner,
                        executionOptions,
                        "itgenacn030",
                        Helpers.Translations
                            .GetTranslationOfKey(owner, executionOptions, "fenladex_sql_acn030_user_message_par1")
                            .FormatSafe(
                                fullQualifiedName
                            ),
                        Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_acn030_hint"));
                }

                if (partitionsToQuery.Where(p => p == null).Any())
                {
                    throw new ValidationException(
                        owner,
                        executionOptions,
                        "itgenacn031",
                        Helpers.Translations
                            .GetTranslationOfKey(owner, executionOptions, "fenladex_sql_acn031_user_message"));
                }

                // Example: execution options listing two partitions fail here, even though both
                // partitions are non-null.
                if (partitionsToQuery.Length > 1)
                {
                    throw new ValidationException(
                        owner,
                        executionOptions,
                        "itgenacn032",
                        Helpers.Translations
                            .GetTranslationOfKey(owner, executionOptions, "fenladex_sql_acn032_user_message"),
                        Helpers.Translations
                            .GetTranslationOfKey(owner, executionOptions, "fenladex_sql_acn032_hint"));
                }

                // The as-cast yields null for a non-OData definition, which then takes the second
                // route.
                ODataObjectDefinition objectDefinitionOdata = objectDefinition as ODataObjectDefinition;

                // An OData definition with an insert URL takes the direct DoInsert route, and
                // every other case goes to the counted route below.
                if (objectDefinitionOdata != null
                    && !string.IsNullOrEmpty(
                        objectDefinitionOdata.ServiceUrlForInsert))
                {
                    try
                    {
                        // With a single partition or a worker cap of one, DoInsert runs inline on
                        // the calling thread. Otherwise partitions run in parallel with at most
                        // maxThreads at once.
                        if (partitionsToQuery.Length == 1
                            || maxThreads == 1)
                        {
                            foreach (string partition in partitionsToQuery)
                            {
                                DoInsert(partition);
                            }
                        }
                        else
                        {
                            // ShufflePartitions is passed through to the parallel helper
                            // unchanged, in the same position on both parallel calls.
                            ParallelUtility
                                .ForEachWithAggregatedExceptions(
                                    owner,
                                    executionOptions,
                                    partitionsToQuery,
                                    new ParallelOptions() { MaxDegreeOfParallelism = maxThreads },
                                    DoInsert,
                                    ShufflePartitions);
                        }
                    }
                    catch (AggregateException ex)
                    {
                        // Parallel failures arrive as an AggregateException and are reduced by
                        // ErrorConstants.SimplifyAggregateException before being rethrown. Other
                        // exception types pass through unchanged.
                        throw ErrorConstants.SimplifyAggregateException(owner, executionOptions, ex);
                    }

                    // On this route the row count is the number of partitions processed, not a
                    // count returned by DoInsert.
                    actionResultStatus = ActionResultStatus.Executed;
                    insertResponse.RowsInserted = partitionsToQuery.Length;
                }
                else
                {
                    // The configured limits are traced under itgenacn055 before the counted insert
                    // starts.
                    DraritixTrace.WriteLine(
                        owner,
                        executionOptions,
                        $"Insert OData data with at most {maxThreads:N0} partition workers and {maxCalls:N0} active native call requests.",
                        "itgenacn055");

                    // This total is shared across workers and updated only through
                    // Interlocked.Add, because several partition lambdas may finish at the same
                    // time.
                    int totalCallsSucceeded = 0;

                    ParallelUtility
                        .ForEachWithAggregatedExceptions(
                            owner,
                            executionOptions,
                            partitionsToQuery,
                            new ParallelOptions() { MaxDegreeOfParallelism = maxThreads },
                            (partition, _, _)
                                =>
                            {
                                ActionResultStatus actionResultStatusQuery;
                                long rowsInsertedQuery = 0;

                                (actionResultStatusQuery, rowsInsertedQuery)
                                    = DoInsert(partition);

                                // Only partitions whose DoInsert reports Executed add their row
                                // count, and the long count is narrowed to int for
                                // Interlocked.Add. Example: a single partition returning
                                // (Executed, 1) gives a total of 1.
                                if (actionResultStatusQuery == ActionResultStatus.Executed)
                                    Interlocked.Add(ref totalCallsSucceeded, (int)rowsInsertedQuery);
                            },
                            ShufflePartitions);

                    // When no rows are counted, the result is NoResultset with zero rows rather
                    // than an error.
                    if (totalCallsSucceeded > 0)
                    {
                        actionResultStatus = ActionResultStatus.Executed;
                        insertResponse.RowsInserted = totalCallsSucceeded;
                    }
                    else
                    {
                        actionResultStatus = ActionResultStatus.NoResultset;
                        insertResponse.RowsInserted = 0;
                    }
                }

                // Both routes return the same tuple shape: a status plus an InsertResponse whose
                // RowsInserted was set above.
                return (actionResultStatus, insertResponse);
            }

            // Other tables use the base OData insert and receive the retry flag that may have been
            // forced on above.
            return base.InsertReturningMessage(
                owner,
                executionOptions,
                sqlExecutionStep,
                entityFields,
                allowRetryOnConnectionLoss,
                values,
                identifiedBy,
                attachTo);
        }

        /// <summary>
        /// Updates information available through the ActiveCampaign RESTful API.
        /// </summary>
        /// <param name="owner">Group administration holding name and other metadata.</param>
        /// <param name="executionOptions">How to perform the execution.</param>
        /// <param name="sqlExecutionStep">API call being performed.</param>
        /// <param name="entityFields">Object to call for the updated data; mostly a table name.</param>
        /// <param name="queryObject">Query meta-data like filters.</param>
        /// <param name="values">Values to 'UPDATE'; subset of all fields.</param>
        /// <param name="sourceContext">Optional reference to previous values, mostly useful with triggers.</param>
        /// <returns>Number of rows updated.</returns>
        public override (ActionResultStatus ActionResultStatus, long RowCount) Update(
            GlobalState owner,
            ExecutionOptions executionOptions,
            SqlExecutionStep sqlExecutionStep,
            EntityFieldCollection entityFields,
            QueryObject queryObject,
            ParameterList values,
            ResultSet sourceContext)
        {
            // The same name-based metadata lookup as in the insert decides whether the special
            // handling for table j applies.
            string fullQualifiedName = entityFields.FullQualifiedName;

            ObjectDefinition objectDefinition
                = GetDataContainerMetadata(owner, executionOptions, sqlExecutionStep)
                    .GetObjectDefinitionByName(
                        owner,
                        executionOptions,
                        sqlExecutionStep,
                        fullQualifiedName);

            // An unknown object stops the update with system error itgenacn034 before the base
            // provider is called.
            if (objectDefinition == null)
            {
                throw new DraritixSystemException(
                    owner,
                    executionOptions,
                    "itgenacn034",
                    "Can't find object information for '"
                    + fullQualifiedName
                    + "'.");
            }

            // Need to retrieve the object identifier from previous values.
            if (objectDefinition.TableName == j
                && string.IsNullOrEmpty(values.GetValueOrDefault<string>(owner, executionOptions, "field")))
            {
                // This looks up the 'field' column in the previous row set. A null sourceContext
                // or Fields collapses to null here and then to -1 below, which raises itgenacn035.
                int? fieldPosition
                    = sourceContext?.Fields?.GetPositionByColumnNameSafe(
                        owner,
                        executionOptions,
                        "field",
                        false);

                // The value -1 marks 'column not found', so a single comparison covers both a null
                // context and a missing column.
                int fieldPositionTrue = fieldPosition ?? -1;

                if (fieldPositionTrue != -1)
                {
                    // Only the first row of the previous values is read. A value that
                    // ConvertToLong turns into null becomes 0 through the ?? fallback.
                    long fieldValue = DataUtility.ConvertToLong(
                        owner,
                        executionOptions,
                        sourceContext?.Data[0][fieldPositionTrue]) ?? 0;

                    // The recovered identifier is added under 'field' with type int64 before the
                    // base update runs. Example: a previous row with field = 17 and no 'field' in
                    // the SET list sends field = 17.
                    values.AddOrKeep(owner, executionOptions, "field", "int64", fieldValue);
                }
                else
                {
                    // Without a 'field' column in the previous values the identifier can't be
                    // recovered, so the update stops with itgenacn035 naming the column and the
                    // table.
                    throw new DraritixSqlException(
                        owner,
                        executionOptions,
                        "itgenacn035",
                        Helpers.Translations
                             .GetTranslationOfKey(owner, executionOptions, "fenladex_sql_acn035_user_message_par2")
                             .FormatSafe("field", objectDefinition.GetFullQualifiedName(owner, executionOptions, sqlExecutionStep)));
                }
            }

            // Every table, including j after the adjustment above, is updated by the base
            // provider.
            return base.Update(
                owner,
                executionOptions,
                sqlExecutionStep,
                entityFields,
                queryObject,
                values,
                sourceContext);
        }

        /// <summary>
        /// Returns an URL built from the given QueryObject:
        /// - '.../'+ID, for filters like 'X.ID = 1' and where ID is the primary key.
        /// </summary>
        /// <param name="owner">Group administration holding name and other metadata.</param>
        /// <param name="executionOptions">How to perform the execution.</param>
        /// <param name="objectDefinition">Meta-data on the object including e.g. its name.</param>
        /// <param name="queryObject">Meta-data on the query e.g. its filters..</param>
        /// <param name="serviceBaseUrl">URL defined as base service point.</param>
        /// <returns></returns>
        protected override (string Url, string PrimaryKey)  GetUpdateUrlFromFilter(
            GlobalState owner,
            ExecutionOptions executionOptions,
            ObjectDefinition objectDefinition,
            QueryObject queryObject,
            string serviceBaseUrl)
        {
            // SingleOrDefault returns null for no filters and throws InvalidOperationException for
            // more than one, so only a lone filter reaches the check below.
            SimpleFilter singleFilter = queryObject.GetAllFilters().SingleOrDefault();

            // The lone filter must be on the primary key field. Any other field, or a filter
            // without a field, throws itgenacn004.
            if (singleFilter == null
                || singleFilter.Field?.Name != objectDefinition.PrimaryKeyField)
            {
                throw new DraritixSystemException(
                    owner,
                    executionOptions,
                    "itgenacn004",
                    "Only capable of filtering on a single ID filter.",
                    null,
                    null,
                    null,
                    null,
                    false);
            }

            // This is the value of the ID filter, used as given with only string formatting
            // applied.
            object filterValue = singleFilter.Value;

            // String interpolation turns the value into text, and a null value gives an empty
            // string.
            string filterValueString = $"{filterValue}";

            // A trailing slash is added when missing so the key becomes a new path segment.
            // Example: base 'contacts' and filter ID = 42 gives ('contacts/42', '42').
            if (!serviceBaseUrl.EndsWith("/"))
                serviceBaseUrl += "/";

            // The primary key text is returned alongside the URL as the second tuple item.
            return (serviceBaseUrl + filterValueString, filterValueString);
        }

        /// <summary>
        /// Returns an URL built from the given QueryObject:
        /// - '.../'+ID, for filters like 'X.ID = 1' and where ID is the primary key.
        /// </summary>
        /// <param name="owner">Group administration holding name and other metadata.</param>
        /// <param name="executionOptions">How to perform the execution.</param>
        /// <param name="objectDefinition">Meta-data on the object including e.g. its name.</param>
        /// <param name="queryObject">Meta-data on the query e.g. its filters..</param>
        /// <param name="serviceBaseUrl">URL defined as base service point.</param>
        /// <returns></returns>
        protected override string GetDeleteUrlFromFilter(
            GlobalState owner,
            ExecutionOptions executionOptions,
            ObjectDefinition objectDefinition,
            QueryObject queryObject,
            string serviceBaseUrl)
        {
            // This applies the same single primary-key filter rule as GetUpdateUrlFromFilter, but
            // with its own error code itgenacn005.
            SimpleFilter singleFilter = queryObject.GetAllFilters().SingleOrDefault();

            if (singleFilter == null
                || singleFilter.Field?.Name != objectDefinition.PrimaryKeyField)
            {
                throw new DraritixSystemException(
                    owner,
                    executionOptions,
                    "itgenacn005",
                    "Only capable of filtering on a single ID filter.",
                    null,
                    null,
                    null,
                    null,
                    false);
            }

            object filterValue = singleFilter.Value;

            if (!serviceBaseUrl.EndsWith("/"))
                serviceBaseUrl += "/";

            // Only the URL is returned here, with the filter value appended as a path segment.
            // Example: base 'deals/' and ID = 7 gives 'deals/7'.
            return $"{serviceBaseUrl}{filterValue}";
        }

        /// <summary>
        /// ActiveCampaign does not explicitly support partitions.
        /// Interface method.
        /// </summary>
        public override bool SupportsPartitions
            => false;

        /// <summary>
        /// Interface method.
        /// </summary>
        public override bool SupportsNoSelectedPartitions
            => false;

        /// <summary>
        /// Interface method.
        /// </summary>
        public override bool SupportsMultipleSelectedPartitions
            => false;

        /// <summary>
        /// Interface method.
        /// </summary>
        public override bool IsDataModelStatic
            => true;

        /// <summary>
        /// Interface method. Supports updates as it can relate a filter to an ID (primary key).
        /// </summary>
        public override bool SupportsSimpleFilterUpdate
            => true;

        /// <summary>
        /// Interface method. Supports deletes as it can relate a filter to an ID (primary key).
        /// </summary>
        public override bool SupportsSimpleFilterDelete
            => true;

        /// <summary>
        /// Interface method.
        /// </summary>
        protected override (ActionResultStatus ActionResultStatus, PartitionInfo)
            GetPartitionsUncached(
            GlobalState owner,
            ExecutionOptions executionOptions,
            SqlExecutionStep sqlExecutionStep,
            bool failWhenPartitionListNotAvailable)
        {
            // This reports success with a partition info that carries null for both trailing
            // arguments, and makes no remote call.
            return
                (ActionResultStatus.Executed,
                 new PartitionInfo(
                    owner,
                    executionOptions,
                    Manager,
                    this,
                    null,
                    null));
        }

        /// <summary>
        /// Returns a list of sample statements that can serve as an example for a user how to work with ActiveCampaign.
        /// Implementation of the interface method is read-only.
        /// </summary>
        /// <returns>Sample SQL statements.</returns>
        public override IEnumerable<string> GetSampleSqlStatements(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, long? productBasedLimit)
        {
            // This is an iterator, so the single comment statement is produced only when the
            // caller enumerates. productBasedLimit and the other arguments are not read.
            yield return "-- press F5 while in the ActiveCampaign demo system.";
            yield break;
        }

        /// <summary>
        /// Converts a collection of name-value pairs to a JSON object.
        /// </summary>
        /// <param name="owner">Group administration holding name and other metadata.</param>
        /// <param name="executionOptions">How to perform the execution.</param>
        /// <param name="sqlExecutionStep">API call being performed.</param>
        /// <param name="objectDefinition">Meta-data on the target table.</param>
        /// <param name="fullQualifiedName">Full qualified name of the target table.</param>
        /// <param name="entityFields">Fields selected.</param>
        /// <param name="parameterList">Values to write.</param>
        /// <param name="allFields">All fields for ..</param>
        /// <returns>Values formatted for a POST.</returns>
        [Obfuscation(Feature = "renaming", Exclude = true)]
        protected override string ParametersToPostJson(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, ObjectDefinition objectDefinition, string fullQualifiedName, EntityFieldCollection entityFields, Data.ParameterList parameterList, Query.OData.JsonDatabaseColumnDefinitionCollection allFields)
        {
            // Every column name is mapped to its .NET type, with names compared through
            // SqlUtility.ColumnNameComparer. The second tuple item is always null in this method.
            var allFieldTypes
                = new Dictionary<string, (Type, string)>(
                    allFields.Count,
                    SqlUtility.ColumnNameComparer);

            // The dictionary was sized to allFields.Count up front, and each column of
            // allFields.Fields adds one entry through AddSafe.
            foreach (JsonDatabaseColumnDefinition field in allFields.Fields)
            {
                allFieldTypes.AddSafe(
                   owner,
                   executionOptions,
                   field.Name,
                   (TypeUtility.GetType(owner, executionOptions, field.DotnetDataTypeChecked, true), null));
            }

            // The values become a Tree keyed by property name, built from the parameter list
            // together with allFields and the type map.
            Tree<string, object> propertyValues
                = ParametersToTree(
                    owner,
                    executionOptions,
                    sqlExecutionStep,
                    fullQualifiedName,
                    parameterList,
                    allFields,
                    allFieldTypes);

            // Add a root element in JSON.
            var propertyValuesWithRoot = new Tree<string, object>();

            // Without an object definition no root tag is added and the wrapper tree stays empty,
            // so the values tree is not part of the serialized output.
            if (objectDefinition != null)
            {
                // An unknown table throws inside the tag lookup, so its body is never serialized.
                string tagNameToUse
                    = DetermineTagNameToUseForCreatingJsonFromObjectDefinition(
                        owner,
                        executionOptions,
                        sqlExecutionStep,
                        objectDefinition);

                // The whole values tree becomes the single child of the root, under the chosen tag
                // name.
                propertyValuesWithRoot.Add(
                    owner,
                    executionOptions,
                    tagNameToUse,
                    propertyValues);
            }

            // TreeToJsonConverter controls how the Tree is written. Example: a row for Accounts is
            // nested under the root property 'account'.
            return
                JsonConvert.SerializeObject(
                    propertyValuesWithRoot,
                    new TreeToJsonConverter());
        }

        /// <summary>
        /// This maps a table name to the singular JSON root property name for that ActiveCampaign
        /// object. Example: 'Addresses' gives 'address' and 'AccountCustomFields' gives
        /// 'accountCustomFieldMetum'.
        /// </summary>
        private string DetermineTagNameToUseForCreatingJsonFromObjectDefinition(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, ObjectDefinition objectDefinition)
        {
            string tagNameToUse;

            // Matching is exact and case-sensitive, because a C# switch on a string uses ordinal
            // equality.
            switch (objectDefinition.TableName)
            {
                case "Accounts":
                    tagNameToUse = "account";
                    break;
                // Case labels written as identifiers compare against string constants, as C#
                // requires for switch case labels.
                case O:
                    tagNameToUse = "deal";
                    break;
                case "Associations":
                    tagNameToUse = "accountContact";
                    break;
                case "AccountCustomFields":
                    tagNameToUse = "accountCustomFieldMetum";
                    break;
                case "AccountCustomFieldValues":
                    tagNameToUse = "accountCustomFieldDatum";
                    break;
                case "Addresses":
                    tagNameToUse = "address";
                    break;
                case "Calendars":
                    tagNameToUse = "calendar";
                    break;
                case t:
                    tagNameToUse = "message";
                    break;
                case J:
                    tagNameToUse = "contact";
                    break;
                case H:
                    tagNameToUse = "contactAutomation";
                    break;
                case K:
                    tagNameToUse = "field";
                    break;
                case j:
                    tagNameToUse = "fieldValue";
                    break;
                case U:
                    tagNameToUse = "dealGroup";
                    break;
                case x:
                    tagNameToUse = "dealStage";
                    break;
                case l:
                    tagNameToUse = "dealCustomFieldMetum";
                    break;
                case L:
                    tagNameToUse = "dealCustomFieldDatum";
                    break;
                case v:
                    tagNameToUse = "contactDeal";
                    break;
                case "Connections":
                    tagNameToUse = "connection";
                    break;
                case o:
                    tagNameToUse = "ecomCustomer";
                    break;
                case p:
                    tagNameToUse = "ecomOrder";
                    break;
                case s:
                    tagNameToUse = "list";
                    break;
                case u:
                    tagNameToUse = "savedResponse";
                    break;
                case q:
                    tagNameToUse = "eventTrackingEvent";
                    break;
                case Y:
                    tagNameToUse = "tag";
                    break;
                case Z:
                    tagNameToUse = "dealTask";
                    break;
                case y:
                    tagNameToUse = "dealTasktype";
                    break;
                case aA:
                    tagNameToUse = "user";
                    break;
                case S:
                    tagNameToUse = "group";
                    break;
                case aB:
                    tagNameToUse = "webhook";
                    break;
                case af:
                    tagNameToUse = "contactTag";
                    break;
                // Any unlisted table stops with validation error itgenacn028, whose message
                // carries the full qualified name of the object.
                default:
                    // Self-written URL's.
                    throw
                        new ValidationException(
                            owner,
                            executionOptions,
                            "itgenacn028",
                            Helpers.Translations
                                .GetTranslationOfKey(owner, executionOptions, "fenladex_sql_acn017_user_message_par1")
                                .FormatSafe(
                                    objectDefinition.GetFullQualifiedName(owner,executionOptions, sqlExecutionStep)
                                ));
            }

            return tagNameToUse;
        }

        /// <summary>
        /// Using the exceptions' status code retrieve the response to provide it to the user.
        /// </summary>
        /// <param name="owner">Group administration holding name and other metadata.</param>
        /// <param name="executionOptions">How to perform the execution.</param>
        /// <param name="sqlExecutionStep">API call being made.</param>
        /// <param name="ex">Exception to add properties from to existing exception.</param>
        protected override void AddProviderPropertiesToException(
            GlobalState owner,
            ExecutionOptions executionOptions,
            SqlExecutionStep sqlExecutionStep,
            Exception ex)
        {
            // The base properties are added first, and the ActiveCampaign entry is added on top of
            // them.
            base.AddProviderPropertiesToException(owner, executionOptions, sqlExecutionStep, ex);

            try
            {
                // AccountName is stored under a fixed key in the exception's Data dictionary.
                ex.Data.AddOrKeepUntyped(
                    owner,
                    executionOptions,
                    "draritix-active-campaign-subscription-number",
                    AccountName,
                    false);
            }
            catch (Exception exceptionOnException)
            {
                // A failure while enriching is caught and does not replace the original exception.
                // It is traced, and then its text is stored under a second key.
                DraritixTrace.WriteLine(
                    owner,
                    executionOptions,
                    $"Silently ignored exception during determination of user-friendly exception: {exceptionOnException}",
                    "itgenacn056");

                // This key records the enrichment failure text so that it travels with the
                // original exception.
                ex.Data.AddOrKeepUntyped(
                    owner,
                    executionOptions,
                    "draritix-active-campaign-add-properties-error",
                    exceptionOnException.ToString(),
                    false);
            }
        }

        /// <summary>
        /// Parse results using given all fields and given associated data types.
        /// </summary>
        /// <remarks>
        /// Can't provide facility per object instance since that would break reading twice in the Trigger creator.
        /// </remarks>
        private IEnumerable<NamedArray> GetRecordsFromResultTree(
            GlobalState owner,
            ExecutionOptions executionOptions,
            SqlExecutionStep sqlExecutionStep,
            string opMapUrl,
            List<JsonWalkInfo> allFieldTypes,
            JToken token,
            ObjectDefinition objectDefinition,
            string objectMapUrl,
            string dataContainerName)
        {
            // Every argument is forwarded unchanged to GetRecordsFromResultTreeStandard, and its
            // sequence is returned as is.
            return
                GetRecordsFromResultTreeStandard(
                    owner,
                    executionOptions,
                    sqlExecutionStep,
                    opMapUrl,
                    allFieldTypes,
                    token,
                    objectDefinition,
                    objectMapUrl,
                    dataContainerName);
        }
    }
}
