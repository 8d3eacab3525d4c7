using System;
using System.Linq;
using Draritix.Basics;

namespace Draritix.Data.Providers.Dummy
{
    /// <summary>
    /// Dummy data provider.
    /// </summary>
    public partial class DummyProvider : GenericConnectionDataProvider, IFileManagementProvider, IDummyReplicaDataProvider
    {
        /// <summary>
        /// Indicates the dummy provider supports aggregate pushdown.
        /// </summary>
        public override bool SupportsAggregatePushdown => true;

        /// <summary>
        /// Gets the estimated row count cost for dummy data.
        /// </summary>
        public override RowCountCost GetRowCountCost(
            GlobalState owner,
            ExecutionOptions executionOptions,
            SqlExecutionStep sqlExecutionStep,
            ObjectDefinition objectDefinition,
            bool withFilter)
        {
            // Every table is costed as small, whatever the step, definition or filter flag.
            return RowCountCost.None;
        }

        /// <summary>
        /// Counts matching rows of the row level security test table.
        /// </summary>
        protected override (ActionResultStatus status, object[] values) FetchAggregatesInternal(
            GlobalState owner,
            ExecutionOptions executionOptions,
            SqlExecutionStep sqlExecutionStep,
            EntityFieldCollection entityFields,
            QueryObject queryObject,
            ParameterList parameters,
            AggregateRequest[] aggregateRequests)
        {
            // Only COUNT(*) is supported.
            if (aggregateRequests.Length != 1
             || aggregateRequests[0].Function != AggregateFunction.Count
             || aggregateRequests[0].Column != null)
            {
                // Any other shape returns NotSupported instead of throwing. This includes several
                // aggregates, COUNT(column), SUM and the rest.
                return (ActionResultStatus.Incapable, null);
            }

            // The definition is looked up by the entity's fully qualified name in this provider's
            // metadata. It can be null.
            var objectDefinition = GetDataContainerMetadata(owner, executionOptions, sqlExecutionStep)
                .GetObjectDefinitionByName(owner, executionOptions, sqlExecutionStep, entityFields.GetFullQualifiedName(owner, executionOptions));

            // The name match ignores case, so "RLS_TEST" also qualifies. An unknown table gives a
            // null definition and also lands here as NotSupported.
            if (!string.Equals(objectDefinition?.TableName, "rls_test", StringComparison.OrdinalIgnoreCase))
            {
                return (ActionResultStatus.Incapable, null);
            }

            // The fetch gets no query object, so every row of the table is read. The filter from
            // queryObject is applied only afterwards, on the client side.
            var (selectStatus, resultSet, _) = FetchInternal(
                owner,
                executionOptions,
                sqlExecutionStep,
                entityFields,
                null,
                parameters,
                false,
                false,
                0,
                false);

            // A failed fetch or a missing result set is reported as NotSupported, not as an error.
            if (!selectStatus.IsSuccessState() || resultSet is null)
            {
                return (ActionResultStatus.Incapable, null);
            }

            // The full result set is filtered here with the query's criteria. The fetched field
            // list serves as both the source and the target fields, so each surviving row counts
            // once.
            var filteredData = SqlUtility.ClientSideFilterData(
                owner,
                executionOptions,
                Manager,
                executionOptions.GetSparseArrayObjectPool(),
                resultSet.Data,
                objectDefinition,
                resultSet.Fields,
                resultSet.Fields,
                queryObject,
                true);

            // The result is a single long, which matches the single COUNT(*) request accepted
            // above. For example, 3 rows passing the filter give [3L].
            return (ActionResultStatus.Successful, [(long)filteredData.Count]);
        }

        /// <summary>
        /// Inserts data to the dummy provider.
        /// </summary>
        /// <param name="owner">The look at.</param>
        /// <param name="executionOptions">Execution options.</param>
        /// <param name="sqlExecutionStep">The SQL execution step.</param>
        /// <param name="entityFields">The entity fields.</param>
        /// <param name="parameterList">The list of parameter values.</param>
        /// <param name="partitionCode">Code of the partition to create the row in.</param>
        /// <param name="identifiedBy">Filter to identify the rows to insert based on field relations.</param>
        /// <param name="attachTo">Filter to attach the rows after insertion to, based on field relations.</param>
        /// <returns>Tuple with action result status and insert response.</returns>
        public override (ActionResultStatus, InsertResponse) Insert(
            GlobalState owner,
            ExecutionOptions executionOptions,
            SqlExecutionStep sqlExecutionStep,
            EntityFieldCollection entityFields,
            ParameterList parameterList,
            string partitionCode,
            object identifiedBy,
            object attachTo)
        {
            // This null check comes first because both the replica lookup and the license message
            // read entityFields.
            if (entityFields is null)
            {
                // When inserting we need minimally a field collection...
                throw new DraritixSystemException(owner, executionOptions, "itgendmy004", "The list of fields to insert is missing.");
            }

            // Writable replica tables store the row.
            if (parameterList is not null
             && TryGetWritableTable(owner, executionOptions, sqlExecutionStep, entityFields, out var replicaTable))
            {
                // This runs before the null and emptiness checks below. A non-empty check is
                // therefore not applied on this path, and an empty, non-null list is handed to
                // InsertRow as is.
                return (ActionResultStatus.Successful, new InsertResponse(null, InsertRow(owner, executionOptions, replicaTable, parameterList), null));
            }

            // This is reached only for tables that are not writable replicas, or when the list is
            // null.
            if (parameterList is null)
            {
                throw new DraritixSystemException(
                    owner,
                    executionOptions,
                    "itgendmy021",
                    "Missing parameter values.");
            }

            // The empty list check applies only to ignored inserts. Replica inserts have already
            // returned.
            if (!parameterList.Any())
            {
                throw new DraritixSystemException(
                    owner,
                    executionOptions,
                    "itgendmy022",
                    "The list with parameter values is empty.");
            }

            // Replica writes have already returned, so only ignored inserts are license checked.
            // InsertReturnAffectedCount has no license check at all.
            if (!LicenseUtility.IsModuleLicensed(owner, executionOptions, "DraritixSqlInsert"))
            {
                throw new DraritixLicenceException(
                    owner,
                    executionOptions,
                    "itgenlic298",
                    Draritix.Basics.Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_lic298_user_message"),
                    Draritix.Basics.Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_lic298_hint"),
                    null,
                    null,
                    entityFields.GetFullQualifiedName(owner, executionOptions));
            }

            DraritixTrace.WriteLine(
                owner,
                executionOptions,
                "Dummy insert simply ignores changes.",
                "itgendmy009");

            // Zero affected rows are reported because the insert was dropped.
            return (ActionResultStatus.Successful, new InsertResponse(null, 0, null));
        }

        /// <summary>
        /// Ignores the commit of postponed insert actions.
        /// </summary>
        /// <param name="owner">The look at.</param>
        /// <param name="executionOptions">Execution options.</param>
        /// <param name="actions">Collection with action ID and postponed insert actions.</param>
        /// <param name="objectDefinition">The object definition.</param>
        /// <param name="queryObject">The SQL query object.</param>
        /// <param name="parameters">The list of parameter values.</param>
        /// <param name="sqlExecutionStep">The SQL execution step.</param>
        protected override void HandlePostponedInsertActions(
            GlobalState owner,
            ExecutionOptions executionOptions,
            PostponedInsertActions actions,
            ObjectDefinition objectDefinition,
            QueryObject queryObject,
            ParameterList parameters,
            SqlExecutionStep sqlExecutionStep)
        {
            // A null actions collection counts as zero actions. Nothing is committed; the count is
            // only traced.
            var actionCount = actions?.Count ?? 0;

            DraritixTrace.WriteLine(
                owner,
                executionOptions,
                $"Dummy commit simply ignores the {actionCount:N0} postponed insert action(s) it collected.",
                "itgendmy037",
                quantity: actionCount);
        }

        /// <summary>
        /// Inserts data to the dummy provider, count affected.
        /// </summary>
        /// <param name="owner">The look at.</param>
        /// <param name="executionOptions">Execution options.</param>
        /// <param name="sqlExecutionStep">The SQL execution step.</param>
        /// <param name="entityFields">The entity fields.</param>
        /// <param name="parameterList">The list of parameter values.</param>
        /// <param name="partitionCode">Code of the partition to create the row in.</param>
        /// <param name="identifiedBy">Filter to identify the rows to insert based on field relations.</param>
        /// <param name="attachTo">Filter to attach the rows after insertion to, based on field relations.</param>
        /// <returns>Tuple with action result status and insert response.</returns>
        public override (ActionResultStatus, InsertResponse) InsertReturnAffectedCount(
            GlobalState owner,
            ExecutionOptions executionOptions,
            SqlExecutionStep sqlExecutionStep,
            EntityFieldCollection entityFields,
            ParameterList parameterList,
            string partitionCode,
            object identifiedBy,
            object attachTo)
        {
            if (entityFields is null)
            {
                // When inserting we need minimally a field collection...
                throw new DraritixSystemException(owner, executionOptions, "itgendmy023", "The list with entity fields is null.");
            }

            if (parameterList is null)
            {
                throw new DraritixSystemException(owner, executionOptions, "itgendmy024", "The list with parameter values is null.");
            }

            if (!parameterList.Any())
            {
                throw new DraritixSystemException(
                    owner,
                    executionOptions,
                    "itgendmy025",
                    "The list with parameter values is empty.");
            }

            // All three checks above run before this test. Here, unlike in Insert, a null or empty
            // parameter list throws even for a writable replica table.
            if (TryGetWritableTable(owner, executionOptions, sqlExecutionStep, entityFields, out var replicaTable))
            {
                return (ActionResultStatus.Successful, new InsertResponse(null, InsertRow(owner, executionOptions, replicaTable, parameterList), null));
            }

            // The base implementation is tried first for non-replica tables. Its response is
            // returned only when it succeeds; any failure status falls through to the
            // ignored-insert result below.
            var (status, response) = base.InsertReturnAffectedCount(
                owner,
                executionOptions,
                sqlExecutionStep,
                entityFields,
                parameterList,
                partitionCode,
                identifiedBy,
                attachTo);

            if (status.IsSuccessState())
            {
                return (status, response);
            }

            DraritixTrace.WriteLine(
                owner,
                executionOptions,
                "Dummy insert simply ignores changes.",
                "itgendmy010");

            // Nothing is stored on this path, yet one affected row is reported. Insert reports 0
            // for the same ignored case.
            return (ActionResultStatus.Successful, new InsertResponse(null, 1, null));
        }

        /// <summary>
        /// Updates data in the dummy provider.
        /// </summary>
        /// <param name="owner">The look at.</param>
        /// <param name="executionOptions">Execution options.</param>
        /// <param name="sqlExecutionStep">The SQL execution step.</param>
        /// <param name="entityFields">The entity fields.</param>
        /// <param name="queryObject">The query object.</param>
        /// <param name="parameterList">The list of parameter values.</param>
        /// <param name="sourceContext">The source context.</param>
        /// <returns>Tuple with action result status and the number of affected records..</returns>
        public override (ActionResultStatus, long) Update(
            GlobalState owner,
            ExecutionOptions executionOptions,
            SqlExecutionStep sqlExecutionStep,
            EntityFieldCollection entityFields,
            QueryObject queryObject,
            ParameterList parameterList,
            ResultSet sourceContext)
        {
            if (entityFields is null)
            {
                // When updating we need minimally a field collection...
                throw new DraritixSystemException(owner, executionOptions, "itgendmy005", "The list of fields to update is missing.");
            }

            // Replica updates skip the license check and pass parameterList on unchecked, null
            // included.
            if (TryGetWritableTable(owner, executionOptions, sqlExecutionStep, entityFields, out var replicaTable))
            {
                return (ActionResultStatus.Successful, UpdateRows(owner, executionOptions, replicaTable, queryObject, parameterList));
            }

            // This check applies only to non-replica tables, after the replica branch has
            // returned.
            if (!LicenseUtility.IsModuleLicensed(owner, executionOptions, "DraritixSqlUpdate"))
            {
                throw new DraritixLicenceException(
                    owner,
                    executionOptions,
                    "itgenlic319",
                    Draritix.Basics.Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_lic319_user_message"),
                    Draritix.Basics.Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_lic319_hint"),
                    null,
                    null,
                    entityFields.GetFullQualifiedName(owner, executionOptions));
            }

            DraritixTrace.WriteLine(
                owner,
                executionOptions,
                "Dummy update simply ignores changes.",
                "itgendmy011");

            // The ignored update reports -1 rather than 0 affected records. Delete returns the
            // same value.
            return (ActionResultStatus.Successful, -1);
        }

        /// <summary>
        /// Deletes data in the dummy provider.
        /// </summary>
        /// <param name="owner">The look at.</param>
        /// <param name="executionOptions">Execution options.</param>
        /// <param name="sqlExecutionStep">The SQL execution step.</param>
        /// <param name="entityFields">The entity fields.</param>
        /// <param name="queryObject">The query object handling further query criteria.</param>
        /// <returns>Tuple with action result status and number of affected records..</returns>
        public override (ActionResultStatus, long) Delete(
            GlobalState owner,
            ExecutionOptions executionOptions,
            SqlExecutionStep sqlExecutionStep,
            EntityFieldCollection entityFields,
            QueryObject queryObject)
        {
            if (entityFields is null)
            {
                // When deleting we need minimally a field collection...
                throw new DraritixSystemException(owner, executionOptions, "itgendmy006", "The list of fields to delete is missing.");
            }

            if (TryGetWritableTable(owner, executionOptions, sqlExecutionStep, entityFields, out var replicaTable))
            {
                // A delete goes through UpdateRows with no parameter values, so it shares one code
                // path with Update on the replica table.
                return (ActionResultStatus.Successful, UpdateRows(owner, executionOptions, replicaTable, queryObject, null));
            }

            // As in Update, only non-replica deletes reach this license check.
            if (!LicenseUtility.IsModuleLicensed(owner, executionOptions, "DraritixSqlDelete"))
            {
                throw new DraritixLicenceException(
                    owner,
                    executionOptions,
                    "itgenlic323",
                    Draritix.Basics.Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_lic323_user_message"),
                    Draritix.Basics.Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_lic323_hint"),
                    null,
                    null,
                    entityFields.GetFullQualifiedName(owner, executionOptions));
            }

            // This is the same -1 count that Update returns for an ignored change.
            var affectedRecords = -1L;

            DraritixTrace.WriteLine(
                owner,
                executionOptions,
                "Dummy delete simply ignores changes.",
                "itgendmy012");

            return (ActionResultStatus.Successful, affectedRecords);
        }

        /// <summary>
        /// Opens the dummy.
        /// </summary>
        /// <param name="owner">The look at.</param>
        /// <param name="executionOptions">Execution options.</param>
        /// <param name="sqlExecutionStep">The SQL execution step.</param>
        /// <param name="context">Context in which this provider is used. Not relevant here.</param>
        protected override void OnAfterOpenInternal(
            GlobalState owner,
            ExecutionOptions executionOptions,
            SqlExecutionStep sqlExecutionStep,
            string context)
        {
            // The base open runs first; the container id, language and partition are then
            // overridden.
            base.OnAfterOpenInternal(owner, executionOptions, sqlExecutionStep, context);

            // The container id is always the fixed text "Dummy", whatever the connection settings
            // are.
            SetDataContainerId(owner, executionOptions, () => "Dummy");

            // The user language is forced to "en" on every open.
            SetUserLanguageCode(owner, executionOptions, "en");

            // This reuses the existing CurrentPartition when there is one, so a reopen keeps the
            // selected partition. SavedNames is then reset to hold that single code.
            CurrentPartition = GetDefaultPartitionCode(owner, executionOptions);
            SavedNames = [CurrentPartition];

            // The partition list is used only for the trace below and may be null there. Both
            // arguments are passed as true.
            var partitions = GetPartitionsCached(
                    owner,
                    executionOptions,
                    sqlExecutionStep,
                    true,
                    true)
                .Item2;

            DraritixTrace.WriteLine(owner, executionOptions, $"Database version: {GetDatabaseVersion(owner, executionOptions)}", "itgendmy013");
            DraritixTrace.WriteLine(owner, executionOptions, $"Database version number: {GetDatabaseVersionNumber(owner, executionOptions)}", "itgendmy014");
            DraritixTrace.WriteLine(owner, executionOptions, $"Data container ID: {DataContainerId}", "itgendmy015");
            DraritixTrace.WriteLine(owner, executionOptions, $"Default partitions: {StringifyFormat.JoinNull(", ", SavedNames)}", "itgendmy016");
            // JoinNull receives the codes through ?. so that a null partition result still traces.
            DraritixTrace.WriteLine(owner, executionOptions, $"Partitions: {StringifyFormat.JoinNull(", ", partitions?.PartitionCodes)}", "itgendmy017");
        }

        private string GetDefaultPartitionCode(GlobalState owner, ExecutionOptions executionOptions)
        {
            // If a partition is already current, it is kept across reopening; "1" is used only
            // when none is set yet.
            return CurrentPartition ?? "1";
        }

        /// <summary>
        /// Gets the provider attributes of the dummy provider.
        /// </summary>
        public override ProviderAttributes GetProviderAttributes(
            GlobalState owner,
            ExecutionOptions executionOptions,
            SqlExecutionStep sqlExecutionStep)
        {
            // The base list is extended in place and then returned.
            var providerAttributes = base.GetProviderAttributes(owner, executionOptions, sqlExecutionStep);

                // This exposes the partition count setting. Values are read and written through
                // GetSlotCount and SetSlotCount, and the nullable int allows it to be unset.
                providerAttributes.Add(owner, executionOptions, new ProviderAttribute<int?>(
                    owner,
                    executionOptions,
                    sqlExecutionStep,
                    typeof(DummyProvider),
                    "dummy-partition-count",
                    null,
                    "{res:fenladex_pae_dummy_partition_count_desc}",
                    null,
                    static (_, _, _) => null,
                    GetSlotCount,
                    SetSlotCount,
                    true,
                    true,
                    true,
                    false,
                    default,
                    null,
                    null,
                    null,
                    true,
                    false,
                    false,
                    false,
                    false,
                    default,
                    null,
                    false));

                // This exposes the refuse-every-nth-call setting, backed by GetSlotLimit and
                // SetSlotLimit. Like the partition count, it is a nullable int.
                providerAttributes.Add(owner, executionOptions, new ProviderAttribute<int?>(
                    owner,
                    executionOptions,
                    sqlExecutionStep,
                    typeof(DummyProvider),
                    "dummy-refuse-every-nth-call",
                    null,
                    "{res:fenladex_pae_dummy_refuse_every_nth_call_desc}",
                    null,
                    static (_, _, _) => null,
                    GetSlotLimit,
                    SetSlotLimit,
                    true,
                    true,
                    true,
                    false,
                    default,
                    null,
                    null,
                    null,
                    true,
                    false,
                    false,
                    false,
                    false,
                    default,
                    null,
                    false));

            // Registration happens after both dummy attributes are added, so they are part of the
            // registered list.
            RegisterProviderAttributes(owner, executionOptions, sqlExecutionStep, providerAttributes);
            // The file store and reference folder attributes are added after registration, to the
            // same list.
            AddFileStoreAttribute(owner, executionOptions, sqlExecutionStep, providerAttributes);
            AddReferenceFoldersAttribute(owner, executionOptions, sqlExecutionStep, providerAttributes);

            return providerAttributes;
        }

        /// <summary>
        /// The dummy provider supports partitions.
        /// </summary>
        public override bool SupportsPartitions => true;

        /// <summary>
        /// The dummy provider requires at least one partition to be selected.
        /// </summary>
        public override bool SupportsNoSelectedPartitions => false;

        /// <summary>
        /// The dummy provider supports multiple selected partitions when a partition count is set.
        /// </summary>
        public override bool SupportsMultipleSelectedPartitions => RequestedPartitionCount is not null;

        /// <summary>
        /// Whether the dummy provider supports native scalar requests. Setting this to true requires ExecuteNativeRequestScalarResult to be implemented.
        /// </summary>
        public override bool SupportsNativeScalarRequests => true;

        /// <summary>
        /// Whether the data model of the dummy provider is static.
        /// </summary>
        public override bool IsDataModelStatic => true;

        /// <summary>
        /// Executes a scalar native request.
        /// </summary>
        /// <param name="owner">The look at.</param>
        /// <param name="executionOptions">Execution options.</param>
        /// <param name="sqlExecutionStep">The SQL execution step.</param>
        /// <param name="nativePlatformRequest">The native Dummy platform request.</param>
        /// <param name="fullQualifiedNameOverrule">The entity set to execute the request against.</param>
        /// <param name="parameters">Parameter values.</param>
        /// <param name="partitionCode">The partition to use.</param>
        /// <param name="tableName">The table to use.</param>
        /// <returns>Action result status.</returns>
        public override ActionResultStatus ExecuteNativeRequestScalarResult(
            GlobalState owner,
            ExecutionOptions executionOptions,
            SqlExecutionStep sqlExecutionStep,
            NativePlatformScalarRequest nativePlatformRequest,
            string fullQualifiedNameOverrule,
            ParameterList parameters,
            string partitionCode,
            string tableName)
        {
            // The request itself is never executed. An open provider always reports Success and
            // ignores the request, parameters, partition and table.
            if (!IsOpened)
            {
                DraritixTrace.WriteLine(
                    owner,
                    executionOptions,
                    "Execute native scalar request not possible since provider not open.",
                    "itgendmy030");

                // A closed provider returns CannotOpen instead of throwing.
                return ActionResultStatus.Disconnected;
            }

            return ActionResultStatus.Successful;
        }
    }
}
