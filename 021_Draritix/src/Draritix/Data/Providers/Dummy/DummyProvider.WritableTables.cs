/*
 * Keeps the Dummy driver's replica tables, read from files in the configured data folders, in step
 * with its metadata, and lets rows in writable ones be inserted, updated and deleted.
 * RefreshTables registers file tables and registry-generated views as views and prunes entries
 * that are gone. It also recomputes the table dependencies that EnsureFileLoaded uses to weaken
 * replica keys once per table. InsertRow and UpdateRows call EnsureFileLoaded, then load and
 * rewrite the cached table under its partition lock, replacing the whole result set through
 * AssignResultSet. ExecuteAction routes the application copy action to CopyApplication, which maps
 * source ids to target ids and copies child tables rule by rule.
 */
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using BusinessData;
using Discretion2;

namespace Draritix.Data.Providers.Dummy;

/// <summary>
/// Dummy data driver.
/// </summary>
public partial class DummyProvider : GenericConnectionDataProvider, IFileManagementProvider, IDummyReplicaDataProvider
{
    /// <summary>
    /// The dummy data folders from the setting.
    /// </summary>
    internal IReadOnlyList<string> DataFolders => DummyReplicaSettings.GetDataFolders(dataFolderSetting);

    /// <summary>
    /// The dummy data folders in use, else those from the setting.
    /// </summary>
    internal IReadOnlyList<string> EffectiveDataFolders => activeDataFolders ?? DataFolders;

    /// <summary>
    /// Whether replica data folders are in use.
    /// </summary>
    public bool IsReplicaEnabled => EffectiveDataFolders.Count > 0;

    /// <summary>
    /// Whether all replica tables allow writing.
    /// </summary>
    internal bool AllTablesWritable => DummyReplicaSettings.GetAllTablesWritable(allTablesWritableSetting);

    /// <summary>
    /// The rebase setting.
    /// </summary>
    internal string Rebase => DummyReplicaSettings.GetRebase(fileStore);


    /// <summary>
    /// Rebuilds the replica part of the metadata. registeredAsDemo holds the names of the built-in
    /// demo tables, and these win over replica files and generated views of the same name.
    /// </summary>
    private void RefreshTables(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, DataContainerMetadata dataContainerResult, ISet<string> registeredAsDemo)
    {
        // The settings are read once, so the whole refresh works on one folder list and one
        // writable flag.
        var dataFolders = DataFolders;
        var allTablesWritable = AllTablesWritable;

        // Recorded before anything else, so EffectiveDataFolders and IsReplicaEnabled reflect this
        // refresh even when the early return below is taken.
        activeDataFolders = dataFolders;

        // Each missing folder is only reported as a warning; the refresh goes on.
        foreach (var dataFolder in DummyReplicaSettings.GetMissingFolders(dataFolderSetting))
        {
            DraritixTrace.WriteLine(owner, executionOptions, "The folder '" + dataFolder + "' of the attribute 'dummy-data-folders' does not exist and is left out.", "itgendmy090", LoggingLevel.Warning, parameter1: dataFolder);
        }

        // Without replica, the original demo data.
        if (dataFolders.Count == 0)
        {
            // ToList snapshots the keys so entries can be removed while iterating; demo table
            // names stay.
            foreach (var replicaTableName in replicaTables.Keys.Where(l => !registeredAsDemo.Contains(l)).ToList())
            {
                replicaTables.TryRemove(replicaTableName, out _);
            }

            // The return below skips the pruning and dependency steps further down, so
            // ReplicaViews and dependentTables are not rebuilt in this branch.
            generatedTables.Clear();

            return;
        }

        // Case-insensitive copy of the demo names that also collects every name registered in this
        // refresh. Of two names that differ only in case, the later one is skipped.
        var registered = new HashSet<string>(registeredAsDemo, StringComparer.OrdinalIgnoreCase);

        // Within the data files.
        foreach (var replicaFile in DummyNdjsonTables.FindFiles(dataFolders))
        {
            // The file key is checked before the header is read, so a file whose key is a demo
            // table name is not loaded at all.
            if (registeredAsDemo.Contains(replicaFile.Key))
            {
                // The original demo table takes the name.
                continue;
            }

            DummyNdjsonTables.ReplicaTable table;

            try
            {
                table = DummyNdjsonTables.LoadHeader(owner, executionOptions, replicaFile.Value, allTablesWritable);
            }
            catch (ValidationException e)
            {
                // A ValidationException skips only this file, with a warning; other exceptions
                // propagate out of the refresh.
                DraritixTrace.WriteLine(
                    owner, executionOptions,
                    "Replica file '" + replicaFile.Value + "' left out, since its header cannot be read: " + e.Message,
                    "itgendmy087", LoggingLevel.Warning, parameter1: replicaFile.Value);

                continue;
            }

            // The name inside the header can differ from the file key, so the demo check is
            // repeated here, this time without a warning.
            if (registeredAsDemo.Contains(table.Name))
            {
                continue;
            }

            // Names taken earlier in this loop, or demo names differing only in case, end up here
            // with a warning; the first file found keeps the name.
            if (registered.Contains(table.Name))
            {
                DraritixTrace.WriteLine(owner, executionOptions, $"Replica table '{table.Name}' in file '{replicaFile.Value}' skipped: the name is taken by another table of the Dummy driver.", "itgendmy043", LoggingLevel.Warning);
                continue;
            }

            // A new CachedPartition replaces any earlier one under this name, so rows held by the
            // previous partition are not carried over.
            replicaTables[table.Name] = new CachedPartition(table);
            registered.Add(table.Name);

            // The header's writable flag is passed three times. The header also supplies the
            // primary key, description and estimated row count.
            var objectDefinition = AddGenericEntity(
                owner,
                executionOptions,
                sqlExecutionStep,
                dataContainerResult,
                MainCatalog,
                table.Schema,
                table.Name,
                "view",
                table.Name,
                null,
                null,
                null,
                false,
                false,
                null,
                GenericProvider.STATIC_AVG_LATENCY_MS,
                GenericProvider.STATIC_AVG_FULL_SCAN_ROWS_PER_MINUTE,
                GenericProvider.STATIC_AVG_POINT_QUERY_ROWS_PER_MINUTE,
                GenericProvider.STATIC_AVG_POINT_WRITE_ROWS_PER_MINUTE,
                table.PrimaryKey,
                null,
                false,
                true,
                table.Writable,
                table.Writable,
                table.Writable,
                table.Description,
                null,
                null,
                null,
                null,
                false,
                table.EstimatedNumberOfRows);

            // The view's columns are taken from the header's result set, so they match the file.
            objectDefinition.SetFields(owner, executionOptions, table.ResultSet.Fields);
            // Only file tables enter ReplicaViews; generated views are tracked in generatedTables
            // instead.
            ReplicaViews[table.Name] = objectDefinition;

            objectDefinition.AppliesRowCapAfterExactFilters = true;
        }

        // The generated views of the registry.
        foreach (var definition in DummyReplicaRegistry.Views.Values)
        {
            // Registry views come after the files, so a file table or demo table with the same
            // name wins and the view is skipped.
            if (registered.Contains(definition.Name))
            {
                continue;
            }

            // The handler runs now; its result set is used here only for its fields.
            var resultSet = definition.Handler(CreateReplicaContext(owner, executionOptions, true));

            generatedTables[definition.Name] = definition;
            registered.Add(definition.Name);

            // Where file tables pass table.Writable, false is passed. Generated views are also
            // never put in replicaTables, so TryGetWritableTable cannot return one.
            var objectDefinition = AddGenericEntity(
                owner,
                executionOptions,
                sqlExecutionStep,
                dataContainerResult,
                MainCatalog,
                definition.Schema,
                definition.Name,
                "view",
                definition.Name,
                null,
                null,
                null,
                false,
                false,
                null,
                GenericProvider.STATIC_AVG_LATENCY_MS,
                GenericProvider.STATIC_AVG_FULL_SCAN_ROWS_PER_MINUTE,
                GenericProvider.STATIC_AVG_POINT_QUERY_ROWS_PER_MINUTE,
                GenericProvider.STATIC_AVG_POINT_WRITE_ROWS_PER_MINUTE,
                definition.PrimaryKey,
                null,
                false,
                true,
                false,
                false,
                false,
                null,
                null,
                null,
                null,
                null,
                false,
                null);

            objectDefinition.SetFields(owner, executionOptions, resultSet.Fields);

            objectDefinition.AppliesRowCapAfterExactFilters = true;
        }

        // The tables that are not of this replica.
        foreach (var removed in replicaTables.Keys.Where(l => !registered.Contains(l)).ToList())
        {
            replicaTables.TryRemove(removed, out _);
        }

        foreach (var removed in generatedTables.Keys.Where(l => !registered.Contains(l)).ToList())
        {
            generatedTables.TryRemove(removed, out _);
        }

        // ReplicaViews is pruned against replicaTables rather than registered, because only file
        // tables are added to it.
        foreach (var removed in ReplicaViews.Keys.Where(l => !replicaTables.ContainsKey(l)).ToList())
        {
            ReplicaViews.TryRemove(removed, out _);
        }

        // Dependencies are rebuilt from the key files in the folders. The inputs are the current
        // views, each table's file path and the names EnsureFileLoaded has already processed.
        dependentTables = ReplicaKeyStore.ComputeTableDependencies(
            owner,
            executionOptions,
            ReplicaKeyStore.ReadKeyFiles(owner, executionOptions, dataFolders),
            ReplicaViews,
            replicaTables.ToDictionary(v => v.Key, v => v.Value.table.FilePath, StringComparer.OrdinalIgnoreCase),
            checkedCache.Keys.ToList());
    }


    /// <summary>
    /// Processes the replica keys of the specified table and its dependent tables once.
    /// </summary>
    private void EnsureFileLoaded(GlobalState owner, ExecutionOptions executionOptions, string tableName)
    {
        // TryAdd succeeds only on the first call for a name, so later inserts and updates on the
        // same table skip the weakening.
        if (!checkedCache.TryAdd(tableName, true))
        {
            return;
        }

        ReplicaKeyStore.WeakenReplicaKeys(owner, executionOptions, tableName, ReplicaViews);

        // Dependent tables come from the map built by RefreshTables. Only the parent name is
        // recorded in checkedCache, so a child is weakened again each time another parent of it is
        // processed.
        if (dependentTables.TryGetValue(tableName, out var childTableNames))
        {
            foreach (var childTableName in childTableNames)
            {
                ReplicaKeyStore.WeakenReplicaKeys(owner, executionOptions, childTableName, ReplicaViews);
            }
        }
    }


    /// <summary>
    /// Resolves an SQL table name to a writable replica table. Returns false when there are no
    /// replica tables, when the name is unknown or when the table is read-only.
    /// </summary>
    private bool TryGetWritableTable(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, EntityFieldCollection tableName, [NotNullWhen(true)] out DummyNdjsonTables.ReplicaTable table)
    {
        table = null;

        // A quick exit before fetching metadata when no replica table is registered.
        if (replicaTables.IsEmpty)
        {
            return false;
        }

        var dataContainerMetadata = GetDataContainerMetadata(owner, executionOptions, sqlExecutionStep);

        // The fully qualified name is resolved through the metadata to the view that RefreshTables
        // registered; a missing definition sends null to FindReplicaTable through ?.
        var objectDefinition = dataContainerMetadata.GetObjectDefinitionByName(owner, executionOptions, sqlExecutionStep, tableName.GetFullQualifiedName(owner, executionOptions));

        table = FindReplicaTable(objectDefinition?.TableName);

        // The property pattern is false both for a null table and for a read-only one.
        return table is { Writable: true };
    }


    /// <summary>
    /// Replaces the contents of the table.
    /// </summary>
    private static void AssignResultSet(GlobalState owner, ExecutionOptions executionOptions, CachedPartition cachedPartition, DummyNdjsonTables.ReplicaTable table, List<ISparseArray> data)
    {
        // Keeps the field layout of the given table and takes the new rows.
        var resultSet = new ResultSet(owner, executionOptions, null, "itgendmy070", null, table.ResultSet.Fields, data, null);

        // The partition's table reference is swapped for one carrying the new result set; both
        // callers hold cachedPartition.syncRoot while doing this.
        cachedPartition.table = table.WithResultSet(resultSet);
    }


    /// <summary>
    /// Case-insensitive linear search that returns the first matching index, or -1. InsertRow and
    /// UpdateRows turn -1 into a ValidationException.
    /// </summary>
    private static int FindColumnIndex(DatabaseColumnDefinitionCollection fields, string name)
    {
        for (var i = 0; i < fields.Count; i++)
        {
            if (string.Equals(fields[i].Name, name, StringComparison.OrdinalIgnoreCase))
            {
                return i;
            }
        }

        return -1;
    }


    /// <summary>
    /// Appends one row to a writable replica table and returns 1. Columns are matched by name
    /// ignoring case, and a numeric primary key left empty gets the next free number.
    /// </summary>
    private long InsertRow(GlobalState owner, ExecutionOptions executionOptions, DummyNdjsonTables.ReplicaTable table, ParameterList values)
    {
        // Runs before the lock, so key weakening for this table and its dependents has been done
        // before any change.
        EnsureFileLoaded(owner, executionOptions, table.Name);

        var cachedPartition = replicaTables[table.Name];

        // Filled by LoadReplicaTable and written in finally, after the lock is released, even when
        // the insert throws.
        var loadMessage = default(LoadMessage);

        try
        {
            lock (cachedPartition.syncRoot)
            {
                // The table is loaded while the lock is held, so the row list read here is the one
                // the new list replaces.
                var replica = LoadReplicaTable(owner, executionOptions, cachedPartition, ref loadMessage);
                var fields = replica.ResultSet.Fields;

                /*
                 * The table columns that are not supplied, are left NULL.
                 */

                ISparseArray newRow = SparseArray.CreateWithPooling(owner, executionOptions, fields.Count, null);

                // An unknown column throws before anything is assigned, so the table stays as it
                // was.
                foreach (var value in values)
                {
                    var columnIndex = FindColumnIndex(fields, value.Name);

                    if (columnIndex < 0)
                    {
                        throw new ValidationException(owner, executionOptions, "itgendmy074", StringifyFormat.FormatSafe(TranslationsUtility.GetTranslationOfKeyWithDefault(owner, executionOptions, "fenladex_dmy074_msg_par2", "The column '{0}' is not a column of the replica table '{1}'."), value.Name, replica.Name));
                    }

                    newRow[columnIndex] = value.GetFieldValue(owner, executionOptions, fields[columnIndex]);
                }

                var primaryKeyColumnIndex = replica.PrimaryKey == null
                    ? -1
                    : FindColumnIndex(fields, replica.PrimaryKey);

                // Only applies when the key column exists, is numeric and was not supplied.
                if (primaryKeyColumnIndex >= 0 && newRow[primaryKeyColumnIndex] == null && DotnetDataType.IsNumericDataType(fields[primaryKeyColumnIndex].DotnetDataTypeChecked))
                {
                    // Without identity columns, the next available number.

                    decimal maximumPrimaryKey = 0;

                    // Example: existing keys 3 and 7 give 8. An empty table, or one with only null
                    // keys, gives 1, because the maximum starts at 0.
                    foreach (var existingRow in replica.ResultSet.Data)
                    {
                        if (existingRow[primaryKeyColumnIndex] != null)
                        {
                            maximumPrimaryKey = Math.Max(maximumPrimaryKey, Convert.ToDecimal(existingRow[primaryKeyColumnIndex], CultureInfo.InvariantCulture));
                        }
                    }

                    // The number goes through its invariant text form, so ConvertTo yields the
                    // column's own numeric type.
                    newRow[primaryKeyColumnIndex] = DataUtility.ConvertTo(owner, executionOptions, fields[primaryKeyColumnIndex].DotnetDataTypeChecked, (maximumPrimaryKey + decimal.One).ToString(CultureInfo.InvariantCulture));
                }

                DummyNdjsonTables.SealSharedRecord(owner, executionOptions, newRow);

                // A new list is built and then assigned as a whole new result set, instead of the
                // existing list being extended.
                var data = new List<ISparseArray>(replica.ResultSet.Data.Count + 1);

                data.AddRange(replica.ResultSet.Data);
                data.Add(newRow);

                AssignResultSet(owner, executionOptions, cachedPartition, replica, data);

                // Always reports exactly one row.
                return 1;
            }
        }
        finally
        {
            loadMessage.Write(owner, executionOptions);
        }
    }


    /// <summary>
    /// Updates the rows selected by equality filters; without values, the selected rows are deleted.
    /// </summary>
    /// <returns>The number of changed rows.</returns>
    private long UpdateRows(GlobalState owner, ExecutionOptions executionOptions, DummyNdjsonTables.ReplicaTable table, QueryObject queryObject, ParameterList values)
    {
        // Every equality filter must hold for a row to change. With no query object or no filters,
        // every row is changed, or deleted when values is null.
        EnsureFileLoaded(owner, executionOptions, table.Name);

        var cachedPartition = replicaTables[table.Name];

        var loadMessage = default(LoadMessage);

        try
        {
            lock (cachedPartition.syncRoot)
            {
                var replica = LoadReplicaTable(owner, executionOptions, cachedPartition, ref loadMessage);
                var fields = replica.ResultSet.Fields;

                var filters = new List<(int columnIndex, object value)>();

                // Only plain column = value filters are accepted; any other operator, or a filter
                // without a field, aborts the whole update before a row is touched.
                foreach (var filter in queryObject?.GetAllFilters() ?? Enumerable.Empty<SimpleFilter>())
                {
                    if (filter.Field is null || filter.CompareOperator != CompareOperator.Equals)
                    {
                        throw new ValidationException(owner, executionOptions, "itgendmy075", StringifyFormat.FormatSafe(TranslationsUtility.GetTranslationOfKeyWithDefault(owner, executionOptions, "fenladex_dmy075_msg_par1", "The replica table '{0}' can only change rows selected by equality on columns."), replica.Name));
                    }

                    var columnIndex = FindColumnIndex(fields, filter.Field.Name);

                    if (columnIndex < 0)
                    {
                        throw new ValidationException(owner, executionOptions, "itgendmy076", StringifyFormat.FormatSafe(TranslationsUtility.GetTranslationOfKeyWithDefault(owner, executionOptions, "fenladex_dmy076_msg_par2", "The column '{0}' is not a column of the replica table '{1}'."), filter.Field.Name, replica.Name));
                    }

                    // Filter values are converted to the column's type once, before the row scan.
                    filters.Add((columnIndex, DataUtility.ConvertTo(owner, executionOptions, fields[columnIndex].DotnetDataTypeChecked, filter.Value)));
                }

                var data = new List<ISparseArray>(replica.ResultSet.Data.Count);
                var rowsChanged = 0L;

                foreach (var row in replica.ResultSet.Data)
                {
                    // A row matches when the stored value equals the filter value, or when both
                    // have the same invariant text. For example, a stored int 5 and a decimal 5
                    // differ by Equals but match as "5".
                    var matches = filters.All(filter =>
                        Equals(row[filter.columnIndex], filter.value) ||
                        string.Equals(Convert.ToString(row[filter.columnIndex], CultureInfo.InvariantCulture), Convert.ToString(filter.value, CultureInfo.InvariantCulture), StringComparison.Ordinal));

                    // Rows that do not match are kept unchanged and in their order.
                    if (!matches)
                    {
                        data.Add(row);
                        continue;
                    }

                    rowsChanged++;

                    // With values, the row is cloned and patched, so the old row object is not
                    // modified. Without values, the row is simply left out of the new list, which
                    // deletes it.
                    if (values != null)
                    {
                        var updatedRow = row.Clone(owner, executionOptions);

                        foreach (var value in values)
                        {
                            var columnIndex = FindColumnIndex(fields, value.Name);

                            // Throwing here leaves the table unchanged, since the new list is
                            // assigned only after the scan.
                            if (columnIndex < 0)
                            {
                                throw new ValidationException(owner, executionOptions, "itgendmy077", StringifyFormat.FormatSafe(TranslationsUtility.GetTranslationOfKeyWithDefault(owner, executionOptions, "fenladex_dmy077_msg_par2", "The column '{0}' is not a column of the replica table '{1}'."), value.Name, replica.Name));
                            }

                            updatedRow[columnIndex] = value.GetFieldValue(owner, executionOptions, fields[columnIndex]);
                        }

                        DummyNdjsonTables.SealSharedRecord(owner, executionOptions, updatedRow);

                        data.Add(updatedRow);
                    }
                }

                // When nothing matched, the cached table is left as it is and 0 is returned.
                if (rowsChanged > 0)
                {
                    AssignResultSet(owner, executionOptions, cachedPartition, replica, data);
                }

                return rowsChanged;
            }
        }
        finally
        {
            loadMessage.Write(owner, executionOptions);
        }
    }


    /// <summary>
    /// Declares the three settings of the Dummy driver: the data folders, the writable switch and
    /// the rebase value, each bound to its own getter and setter.
    /// </summary>
    private void RegisterProviderAttributes(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, ProviderAttributes providerAttributes)
    {
        // The folder setting is a directory list shown with the connection settings; the other two
        // are grouped under behaviour.
        providerAttributes.Add(owner, executionOptions, new ProviderAttribute<string>(owner, executionOptions, sqlExecutionStep, typeof(DummyProvider),
            "dummy-data-folders",
            null,
            "{res:fenladex_pae_dummy_data_folders_desc}",
            null,
            (_, _, _) => null,
            GetReferenceFolder,
            SetReferenceFolder,
            false,
            true,
            true,
            false,
            default(ProviderAttributeValueDisplaySecurityLevel),
            null,
            110,
            ProviderAttributeCategories.Connection,
            true,
            false,
            true,
            false,
            false,
            ProviderAttributeValueKind.DirectoryList,
            null,
            false));

        providerAttributes.Add(owner, executionOptions, new ProviderAttribute<bool?>(owner, executionOptions, sqlExecutionStep, typeof(DummyProvider),
            "dummy-data-writable",
            null,
            "{res:fenladex_pae_dummy_data_writable_desc}",
            null,
            (_, _, _) => null,
            GetWritable,
            SetWritable,
            false,
            true,
            true,
            false,
            default(ProviderAttributeValueDisplaySecurityLevel),
            null,
            310,
            ProviderAttributeCategories.Behaviour,
            true,
            false,
            false,
            false,
            false,
            default(ProviderAttributeValueKind),
            null,
            false));

        // Bound to the file store getter and setter; the Rebase property reads the same value
        // through the fileStore field.
        providerAttributes.Add(owner, executionOptions, new ProviderAttribute<string>(owner, executionOptions, sqlExecutionStep, typeof(DummyProvider),
            "dummy-rebase",
            null,
            "{res:fenladex_pae_dummy_rebase_desc}",
            null,
            (_, _, _) => null,
            GetFileStore,
            SetFileStore,
            true,
            true,
            true,
            false,
            default(ProviderAttributeValueDisplaySecurityLevel),
            null,
            320,
            ProviderAttributeCategories.Behaviour,
            true,
            false,
            false,
            false,
            false,
            default(ProviderAttributeValueKind),
            null,
            false));
    }


    /// <summary>
    /// Handles the application copy action itself only when replica data is in use and an
    /// applications replica table is registered; every other case goes to the base provider.
    /// </summary>
    public override (ActionResultStatus, long) ExecuteAction(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, string action, ParameterList parameters, string fullQualifiedNameOverrule = null)
    {
        if (string.Equals(action, "FenladexCopyApplication", StringComparison.OrdinalIgnoreCase) &&
            IsReplicaEnabled &&
            replicaTables.ContainsKey("fenladex_applications_v"))
        {
            // Ensures the replica tables are registered.
            GetDataContainerMetadata(owner, executionOptions, sqlExecutionStep);

            CopyApplication(owner, executionOptions, parameters);

            // The reported count is 1 however many rows were copied.
            return (ActionResultStatus.Successful, 1);
        }

        return base.ExecuteAction(owner, executionOptions, sqlExecutionStep, action, parameters, fullQualifiedNameOverrule);
    }


    /// <summary>
    /// Accepts various spellings of Y.
    /// </summary>
    private static bool IsFlagSet(GlobalState owner, ExecutionOptions executionOptions, ParameterList parameters, string name)
    {
        // A null name means no flag is required, so rules without a flag always apply.
        if (name == null)
        {
            return true;
        }

        // The name may list several parameter names separated by '|', and any of them set is
        // enough. Example: for "a|b" with b = "y" the result is true; with neither present, the
        // text is empty and the result is false.
        foreach (var candidate in name.Split('|'))
        {
            var value = parameters?.GetValueOrDefault(owner, executionOptions, candidate);
            var text = Convert.ToString(value, CultureInfo.InvariantCulture);

            if ((value is bool flag && flag) ||
                string.Equals(text, "Y", StringComparison.OrdinalIgnoreCase) ||
                string.Equals(text, "true", StringComparison.OrdinalIgnoreCase))
            {
                return true;
            }
        }

        return false;
    }


    /*
     * p_apn_code_source      : the application that supplies the values
     * p_apn_code_target      : the application that reaches the result
     * p_incl_apn             : creates the target application when it is not yet there
     */
    private void CopyApplication(GlobalState owner, ExecutionOptions executionOptions, ParameterList parameters)
    {
        var apnCodeSource = DataBasicUtility.ConvertToString(owner, executionOptions, parameters?.GetValueOrDefault(owner, executionOptions, "p_apn_code_source"));
        var apnCodeTarget = DataBasicUtility.ConvertToString(owner, executionOptions, parameters?.GetValueOrDefault(owner, executionOptions, "p_apn_code_target"));

        // Empty or null codes stop the copy before any table is read.
        if (string.IsNullOrEmpty(apnCodeSource) || string.IsNullOrEmpty(apnCodeTarget))
        {
            throw new ValidationException(owner, executionOptions, "itgendmy078", TranslationsUtility.GetTranslationOfKeyWithDefault(owner, executionOptions, "fenladex_dmy078_msg",
                "A copy of an application needs a source and a target application code."));
        }

        // For each table prefix, the mapping from each source id to the id of its copy; later
        // rules look up their parent's mapping here.
        var idColumns = new Dictionary<string, Dictionary<decimal, decimal>>(StringComparer.OrdinalIgnoreCase);

        var applicationTable = GetReplicaTableByName(owner, executionOptions, "fenladex_applications_v");

        if (applicationTable == null)
        {
            throw new ValidationException(owner, executionOptions, "itgendmy079", TranslationsUtility.GetTranslationOfKeyWithDefault(owner, executionOptions, "fenladex_dmy079_msg",
                "The replica has no applications."));
        }

        // Both columns are found by name ignoring case.
        var codeColumn = FindColumnIndex(applicationTable.ResultSet.Fields, "APN_CODE");
        var idColumn = FindColumnIndex(applicationTable.ResultSet.Fields, "APN_ID");

        decimal? idApnSource = null;
        decimal? idApnExisting = null;

        // A full scan: when several rows carry the same code, the last one wins. When source and
        // target codes are equal, only the source id is set, because the else-if is then not
        // reached.
        foreach (var row in applicationTable.ResultSet.Data)
        {
            var code = Convert.ToString(row[codeColumn], CultureInfo.InvariantCulture);

            if (string.Equals(code, apnCodeSource, StringComparison.OrdinalIgnoreCase))
            {
                idApnSource = Convert.ToDecimal(row[idColumn], CultureInfo.InvariantCulture);
            }
            else if (string.Equals(code, apnCodeTarget, StringComparison.OrdinalIgnoreCase))
            {
                idApnExisting = Convert.ToDecimal(row[idColumn], CultureInfo.InvariantCulture);
            }
        }

        if (idApnSource == null)
        {
            throw new ValidationException(owner, executionOptions, "itgendmy080", StringifyFormat.FormatSafe(TranslationsUtility.GetTranslationOfKeyWithDefault(owner, executionOptions, "fenladex_dmy080_msg_par1",
                "The application '{0}' does not exist."), apnCodeSource));
        }

        decimal idApnTarget;

        // With p_incl_apn, the target application is created as a copy of the source row and must
        // not exist yet; without it, the target must already exist.
        if (IsFlagSet(owner, executionOptions, parameters, "p_incl_apn"))
        {
            if (idApnExisting != null)
            {
                throw new ValidationException(owner, executionOptions, "itgendmy081", StringifyFormat.FormatSafe(TranslationsUtility.GetTranslationOfKeyWithDefault(owner, executionOptions, "fenladex_dmy081_msg_par1",
                    "The application '{0}' already exists."), apnCodeTarget));
            }

            // The copy of the application row, with its new id.
            var applicationIds = new Dictionary<decimal, decimal>();

            // applicationIds is filled by CopyReplicaRows. The indexer on the next line throws
            // KeyNotFoundException if it holds no entry for the source id.
            CopyReplicaRows(owner, executionOptions, "fenladex_applications_v", "APN_ID", "apn", idApnSource.Value, apnCodeSource, apnCodeTarget, idColumns, applicationIds, false, null);

            idApnTarget = applicationIds[idApnSource.Value];
        }
        else
        {
            if (idApnExisting == null)
            {
                throw new ValidationException(owner, executionOptions, "itgendmy082", StringifyFormat.FormatSafe(TranslationsUtility.GetTranslationOfKeyWithDefault(owner, executionOptions, "fenladex_dmy082_msg_par1",
                    "The application '{0}' does not exist."), apnCodeTarget));
            }

            idApnTarget = idApnExisting.Value;
        }

        // Seeds the chain: rules whose ParentPrefix is apn find the single source-to-target
        // application pair here.
        idColumns["apn"] = new Dictionary<decimal, decimal> { [idApnSource.Value] = idApnTarget };

        // Rules run in list order, so a rule can use only a mapping stored by an earlier rule, or
        // the apn seed. A rule whose parent mapping is absent is skipped.
        foreach (var rule in replicaViewRules)
        {
            if (!IsFlagSet(owner, executionOptions, parameters, rule.Flag))
            {
                continue;
            }

            if (!replicaTables.ContainsKey(rule.TableName))
            {
                // Not in the version of the replica; the copy is skipped for these tables.
                continue;
            }

            if (!idColumns.TryGetValue(rule.ParentPrefix, out var sourceKeysToTargetKeys))
            {
                continue;
            }

            var targetKeys = new Dictionary<decimal, decimal>();

            // The parent mapping goes in and targetKeys is filled. It is then stored under the
            // rule's prefix, replacing any earlier mapping with that prefix, for the rules that
            // follow.
            CopyReplicaRows(owner, executionOptions, rule.TableName, rule.ParentColumn, rule.Prefix, idApnSource.Value, apnCodeSource, apnCodeTarget, idColumns, targetKeys, true, sourceKeysToTargetKeys);

            idColumns[rule.Prefix] = targetKeys;
        }
    }
}
