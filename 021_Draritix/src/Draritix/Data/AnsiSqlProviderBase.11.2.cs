/*
 * Implements part of an abstract ANSI SQL ADO.NET provider: it turns ADO.NET data columns into
 * DatabaseColumn descriptions, switches the selected partition (database) of an open provider, and
 * builds and caches the data container metadata. The metadata is built lazily, once, under a lock.
 * It uses a caller-supplied connection, a freshly acquired pooled one, or the first entry of anq
 * when not pooling. PrepareMetadataStructure reads the provider's ADO.NET schema collections in a
 * fixed order: MetaDataCollections first, then DataSourceInformation, DataTypes and Restrictions,
 * each only when listed in the first. The DataSourceInformation values it stores feed the
 * separator, comparer and parameter marker properties, which fall back to defaults while those
 * values are null.
 */
namespace Draritix.Data
{
    using System;
    using System.Data;
    using System.Data.Common;
    using System.Linq;
    using System.Reflection;
    using Basics;
    using PerformanceMonitoring;
    using StringComparer = System.StringComparer;

    /// <summary>
    ///   ADO.NET connector base implementation for ANSI.
    /// </summary>
    public abstract partial class AnsiSqlProviderBase : GenericConnectionDataProvider, IDdlProvider, IDmlProvider
    {
        /// <summary>
        ///   Gets the database column for an ADO.NET native column.
        /// </summary>
        /// <param name="owner">                  Owner of the global state.</param>
        /// <param name="executionOptions">       Execution options.</param>
        /// <param name="objectDefinition">       Object (table, view, function) definition of the column.</param>
        /// <param name="dataColumn">             The ADO.NET data column.</param>
        /// <param name="idCounter">              Counter acting as an id for the column being generated.</param>
        /// <returns>Database column instance.</returns>
        protected virtual DatabaseColumn GetDatabaseColumnForAdoNetNativeColumn(
            GlobalState    owner,
            ExecutionOptions executionOptions,
            ObjectDefinition objectDefinition,
            DataColumn     dataColumn,
            // ReSharper disable once SuggestBaseTypeForParameter
            ref int     idCounter)
        {
            // Maps the column's CLR type to the provider's .NET type name; the name is compared
            // below against the literal names "boolean" and "byte[]".
            string dataType     = DotnetDataType.GetDotnetDataTypeFromType(owner, executionOptions, dataColumn.DataType);

            // Where this branch takes the column length, a MaxLength of zero or less (ADO.NET uses
            // -1 for no limit) becomes null, so only positive lengths reach DatabaseColumn; e.g.
            // MaxLength 50 gives 50, MaxLength -1 gives null.
            int? maxLength =
                dataType == "boolean" ||
                dataType != "byte[]" ||
                !DotnetDataType.IsTextDataType(dataType)
                        ? dataColumn.MaxLength > 0
                            ? dataColumn.MaxLength
                            : (int?)null
                        : null;

            // The ADO.NET column name is used unchanged as the database column name, so its casing
            // follows whatever the DataColumn carries.
            string   name          = dataColumn.ColumnName;
            // The database type is derived from the same CLR type as the .NET type name above, so
            // both descriptions stay consistent for one column.
            string databaseDataType = DatabaseDataType.GetDatabaseDataType(owner, executionOptions, dataColumn.DataType);

            // The id is post-incremented through the ref parameter: with idCounter 5 on entry this
            // column gets id 5 and the caller's counter is 6 afterwards, so successive calls hand
            // out consecutive ids. Nullability comes from AllowDBNull, and the two arguments after
            // the following false both receive !ReadOnly, so a read-only column gets false in
            // both.
            return new DatabaseColumn(
                owner,
                executionOptions,
                idCounter++,
                name,
                dataType,
                databaseDataType,
                maxLength,
                false,
                null,
                null,
                null,
                null,
                null,
                dataColumn.Caption,
                null,
                null,
                null,
                null,
                null,
                dataColumn.AllowDBNull,
                false,
                !dataColumn.ReadOnly,
                !dataColumn.ReadOnly,
                null,
                null,
                null,
                null,
                false,
                false,
                false);
        }

        /// <summary>
        ///   Gets the partition information for the connection.
        /// </summary>
        /// <remarks>
        ///   Base implementation reacts with an <see cref="DraritixSystemException"/>
        ///   when no connection is passed and just returns <c>null</c> when a connection is passed.
        /// </remarks>
        /// <param name="owner">                  Owner of the global state.</param>
        /// <param name="executionOptions">       Execution options.</param>
        /// <param name="sqlExecutionStep">       SQL execution step being executed.</param>
        /// <param name="pooledConnection">       Connection <paramref name="pooledConnection"/>.</param>
        /// <returns>Partition information queried the connection.</returns>
        protected virtual PartitionInfo GetPartitionsFromConnection(
            GlobalState    owner,
            ExecutionOptions executionOptions,
            SqlExecutionStep sqlExecutionStep,
            IConnection pooledConnection)
        {
            // A missing connection is treated as a programming error and raised as a system
            // exception rather than returning null.
            if (pooledConnection == null)
            {
                throw new DraritixSystemException(
                    owner, executionOptions,
                    "itgenase133", $"Missing connection.");
            }
            else
            {
                // With a connection present this base version reports no partition information;
                // derived providers override it to query the connection.
                return null;
            }
        }

        /// <summary>
        ///   Combines the current selected partition and <paramref name="partitions" /> to a selection to
        ///   apply for the session.
        /// </summary>
        /// <param name="owner">                  Owner of the global state.</param>
        /// <param name="executionOptions">       Execution options.</param>
        /// <param name="sqlExecutionStep">       SQL execution step being executed.</param>
        /// <param name="setPartitionMode">       Mode of setting the selected partitions and sub partition.</param>
        /// <param name="partitions">             List of partitions to apply.</param>
        /// <returns>Status of the operation.</returns>
        public override ActionResultStatus SetSelectedPartitions(
            GlobalState    owner,
            ExecutionOptions executionOptions,
            SqlExecutionStep sqlExecutionStep,
            SetPartitionMode setPartitionMode, string[] partitions)
        {
            // When the provider is not open, nothing is validated and no exception is thrown; the
            // caller only gets ActionResultStatus.Error plus a trace line.
            if (IsOpened)
            {
                // Partition info is fetched before the support checks below, so it is requested
                // even in cases that end in an exception.
                PartitionInfo
                        partitionInfo = GetPartitionInfo(owner, executionOptions, sqlExecutionStep);

                // Providers without partition support reject any selection with a user-facing SQL
                // exception whose hint names the provider's DisplayName.
                if (!SupportsPartitions)
                {
                    throw new DraritixSqlException(
                        owner, executionOptions,
                        "itgenase305",
                        Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_ase305_user_message"),
                        Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_ase305_hint_par1").FormatSafe(DisplayName),
                        null,
                        DataContainerAlias);
                }

                // A provider that reports support for multiple selected partitions is rejected
                // here, so only the single-partition path below is ever carried out.
                if (SupportsMultipleSelectedPartitions)
                {
                    throw new DraritixSystemException(
                        owner, executionOptions,
                        "itgenase306", $"No ANSI SQL connector supports multiple selected partitions.",
                        null,
                        null,
                        DataContainerAlias);
                }

                // A null list is a system error; a non-null list must hold exactly one entry,
                // otherwise a validation exception reports the actual length, e.g. 0 or 2.
                if (partitions != null)
                {
                    // setPartitionMode is not consulted; only the single requested partition
                    // decides the outcome.
                    if (partitions.Length == 1)
                    {
                        string partition = partitions[0];

                        // Uses ordinary string equality, so "Sales" and "sales" count as different
                        // partitions and trigger a change.
                        if (CurrentPartition != partition)
                        {
                            // The trace is written before the pooling and existence checks, so it
                            // also appears for switches that end up refused.
                            DraritixTrace.WriteLine(owner, executionOptions, $"Change from partition '{CurrentPartition}' to '{partition}'.", "itgenase248");

                            // While connections are pooled, switching partition is refused with an
                            // exception naming the current and requested partition, and
                            // CurrentPartition stays unchanged.
                            if (IsPoolingConnections(owner, executionOptions))
                            {
                                throw new DraritixSqlException(
                                    owner, executionOptions,
                                    "itgenase050",
                                    Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_ase050_user_message_par2").FormatSafe(CurrentPartition, partition),
                                    Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_ase050_hint"),
                                    null,
                                    DataContainerAlias);
                            }
                            else
                            {
                                // The requested code must be among the codes in the partition info
                                // fetched above; otherwise the error hint lists all known codes.
                                if (!partitionInfo.ContainsPartitionCode(owner, executionOptions, partition))
                                {
                                    // Codes are joined with ", ", e.g. codes A and B give "A, B"
                                    // in the hint text.
                                    string           partitionCodes = StringifyFormat.JoinNull(", ", partitionInfo.PartitionCodes);

                                    throw new DraritixSqlException(
                                        owner, executionOptions,
                                        "itgenase307",
                                        Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_ase307_user_message_par2").FormatSafe(partition, DisplayName),
                                        Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_ase307_hint_par1").FormatSafe(partitionCodes),
                                        null,
                                        DataContainerAlias);
                                }

                                // Declared outside the try so the finally block can release the
                                // connection only if the acquisition actually succeeded.
                                Connection pooledConnection = null;

                                try
                                {
                                    // The connection context carries the user log-on code, the
                                    // target partition and the caller name
                                    // "SetSelectedPartitions".
                                    pooledConnection = AcquirePooledConnection(owner, executionOptions, sqlExecutionStep, new ConnectionContext(GetUserLogOnCode(owner, executionOptions), partition, "SetSelectedPartitions"));
                                    DbConnection
                                            dbConnection = GetNativeDatabaseConnection(owner, executionOptions, sqlExecutionStep, pooledConnection);

                                    // Without a native connection the database cannot be changed,
                                    // so this is raised as a system error; the finally block still
                                    // releases the pooled connection.
                                    if (dbConnection == null)
                                    {
                                        throw new DraritixSystemException(
                                            owner,
                                            executionOptions,
                                            "itgenase437",
                                            "Database connection is null.");
                                    }

                                    // Switches the native connection's current database to the
                                    // partition code. CurrentPartition is only updated after this
                                    // succeeds, so a failing ChangeDatabase leaves the previous
                                    // partition recorded.
                                    dbConnection.ChangeDatabase(partition);
                                    CurrentPartition = partition;
                                }
                                finally
                                {
                                    // Releases the connection whether the switch succeeded or
                                    // threw, so an error never leaks it.
                                    if (pooledConnection != null)
                                    {
                                        ReleasePooledConnection(owner, executionOptions, sqlExecutionStep, pooledConnection);
                                    }
                                }

                                // Clears the cached partition info after a successful switch so
                                // the next GetPartitionInfo reflects the new partition; an
                                // exception above skips this reset.
                                ResetPartitionInfo(owner, executionOptions);
                            }
                        }
                        else
                        {
                            // Selecting the already current partition is a no-op that still
                            // returns Successful.
                            DraritixTrace.WriteLine(owner, executionOptions, "No need to change to partition '" + partition + "' since it is already selected.", "itgenase249");
                        }
                    }
                    else
                    {
                        // Reached for any non-null list whose length is not one, including an
                        // empty array.
                        throw new ValidationException(
                            owner, executionOptions,
                            "itgenase016",
                            Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_ase016_user_message_par2").FormatSafe(DisplayName, partitions.Length),
                            Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_ase016_hint"),
                            null,
                            DataContainerAlias);
                    }
                }
                else
                {
                    // A null list is reported as a system error, not a validation error.
                    throw new DraritixSystemException(
                        owner, executionOptions,
                        "itgenase015", $"List of partitions must be provided.");
                }

                // Reached after a completed switch or when the partition was already current;
                // every other path in the open branch throws.
                return ActionResultStatus.Successful;
            }
            else
            {
                // This is the only path that returns Error instead of throwing.
                DraritixTrace.WriteLine(owner, executionOptions, $"Set selected partitions not possible since provider not open.", "itgenase428");
                return ActionResultStatus.Error;
            }
        }

        /// <summary>
        ///   Gets magic dictionary with elements defining the structure for all tables, views and methods in an ANSI SQL database.
        /// </summary>
        /// <param name="owner">                  Owner of the global state.</param>
        /// <param name="executionOptions">       Execution options.</param>
        /// <param name="sqlExecutionStep">       SQL execution step being executed.</param>
        public override DataContainerMetadata GetDataContainerMetadata(
            GlobalState       owner,
            ExecutionOptions  executionOptions,
            SqlExecutionStep  sqlExecutionStep)
        {
            // Passes no connection, so the overload below chooses one itself according to the
            // pooling mode.
            return GetDataContainerMetadata(owner, executionOptions, sqlExecutionStep, null);
        }

        /// <summary>
        /// Derives the separator for composite identifiers from the composite identifier separator
        /// pattern read in PrepareMetadataStructure.
        /// </summary>
        protected string CompositeIdentifierSeparator
        {
            get
            {
                // The stored value is a regular expression, so it is unescaped for the two known
                // forms: the pattern \\ gives \ and \. gives a dot; any other pattern, or null
                // before metadata is read, falls back to a dot.
                return
                    aoz == @"\\"
                            ? @"\"
                            : aoz == @"\."
                                    ? @"."
                                    : ".";
            }
        }

        /// <summary>
        /// Product name as reported by the DataSourceInformation schema collection;
        /// PrepareMetadataStructure clears it and then sets it, and it stays null when the provider
        /// does not list that collection.
        /// </summary>
        public string DataSourceDataSourceProductName
        {
            get => apa;
            private set => apa = value;
        }

        /// <summary>
        ///   Comparer to deal with comparing identifiers in the
        ///   access to the <see cref="DataContainerMetadata"/> data structure.
        /// </summary>
        protected StringComparer DataSourceIdentifierComparer =>
            dataSourceIdentifierCase == 1 || !dataSourceIdentifierCase.HasValue
                    ? StringComparer.OrdinalIgnoreCase
                    : StringComparer.Ordinal;

        /// <summary>
        /// Falls back to "?" when the provider reported no parameter marker format or an empty one;
        /// otherwise the reported format string is returned unchanged.
        /// </summary>
        protected string ParameterMarker => string.IsNullOrEmpty(apf) ? "?" : apf;

        /// <summary>
        ///   Gets magic dictionary with elements defining the structure for all tables, views and methods in an ANSI SQL database.
        /// </summary>
        /// <param name="owner">                  Owner of the global state.</param>
        /// <param name="executionOptions">       Execution options.</param>
        /// <param name="sqlExecutionStep">       SQL execution step being executed.</param>
        /// <param name="pooledConnection">       Connection <paramref name="pooledConnection"/> to use for the call.</param>
        protected DataContainerMetadata GetDataContainerMetadata(
            GlobalState       owner,
            ExecutionOptions  executionOptions,
            SqlExecutionStep  sqlExecutionStep,
            IConnection       pooledConnection)
        {
            // Double-checked locking: the unlocked test avoids taking the lock once metadata is
            // cached, and the second test inside the lock stops two threads from both building it.
            if (aox == null)
            {
                // All builds of the metadata are serialized on aoy, so
                // RegisterDataContainerMetadata runs for at most one thread at a time.
                lock (aoy)
                {
                    if (aox == null)
                    {
                        // The metadata is filled into a local instance and only published
                        // afterwards, so other threads never see a half-filled structure.
                        DataContainerMetadata newDataContainerMetadata =
                                new DataContainerMetadata(this, ContainerCategory.CustomAxis);

                        // This initial value is overwritten in every branch below; only the
                        // pooled-acquisition branch leaves it true.
                        bool endConnection = true;

                        Connection connectionToRelease = null;

                        try
                        {
                            // A caller-supplied connection is used but never released here, since
                            // this method did not acquire it.
                            if (pooledConnection == null)
                            {
                                // In pooling mode a connection is borrowed for the alias of this
                                // data container and released again in the finally block.
                                if (IsPoolingConnections(owner, executionOptions))
                                {
                                    connectionToRelease = AcquirePooledConnection(owner, executionOptions, sqlExecutionStep, new ConnectionContext(GetUserLogOnCode(owner, executionOptions), DataContainerAlias, "GetDataContainerMetadata"));
                                    pooledConnection = connectionToRelease;

                                    endConnection = true;
                                }
                                else
                                {
                                    // Without pooling the first entry of anq is used and not
                                    // released; First throws InvalidOperationException if anq is
                                    // empty.
                                    pooledConnection = anq.First().Value;
                                    connectionToRelease = null;
                                    endConnection = false;
                                }
                            }
                            else
                            {
                                // Same rule as above: the caller keeps ownership of the connection
                                // it passed in.
                                endConnection       = false;
                                connectionToRelease = null;
                            }

                            // Fills the new metadata instance from the chosen connection; if this
                            // throws, the finally block still releases a borrowed connection and
                            // aox stays null, so the next call tries again.
                            RegisterDataContainerMetadata(
                                owner, executionOptions, sqlExecutionStep,
                                pooledConnection,
                                newDataContainerMetadata);
                        }
                        finally
                        {
                            // A connection is released only when this method acquired it from the
                            // pool.
                            if (endConnection)
                            {
                                if (connectionToRelease != null)
                                {
                                    ReleasePooledConnection(owner, executionOptions, sqlExecutionStep, connectionToRelease);
                                }
                            }
                        }

                        // Publishes the metadata for all later calls; from here on the cached
                        // instance is returned without using any connection.
                        aox = newDataContainerMetadata;

                        if (aox == null)
                        {
                            throw new DraritixSystemException(
                                owner, executionOptions,
                                "itgenase051", $"Data container metadata could not be determined.");
                        }
                    }
                }
            }

            // Returns the cached instance, whether built by this call or an earlier one.
            return aox;
        }

        /// <summary>
        ///   Gets the value of a column from a data row, converted to the requested type.
        /// </summary>
        /// <typeparam name="T">Type of data for the column.</typeparam>
        /// <param name="owner">                    Owner of the global state.</param>
        /// <param name="executionOptions">         Execution options.</param>
        /// <param name="columns">                  Columns of the data row.</param>
        /// <param name="row">                      Data row being queried from the catalog.</param>
        /// <param name="columnName">               Name of the column to retrieve.</param>
        /// <returns>The converted value, or the default value of <typeparamref name="T"/> when the column is missing.</returns>
        private T Value<T>(GlobalState owner, ExecutionOptions executionOptions, DataColumnCollection columns, DataRow row, string columnName)
        {
            // A column absent from the schema table yields default(T), e.g. null for int? or
            // string, which lets providers omit optional schema columns; present values, including
            // DBNull, go through DataUtility.ConvertTo.
            return !columns.Contains(columnName) ? default(T) : DataUtility.ConvertTo<T>(owner, executionOptions, row[columnName]);
        }

        /// <summary>
        /// Reads the provider's ADO.NET schema collections into adoNetMetadataCollections, the data
        /// source fields, adoNetDataTypes and adoNetRestrictions. MetaDataCollections must be read
        /// first, because the later sections only query the collections registered there.
        /// </summary>
        [Obfuscation(Feature = "renaming", Exclude = true)]
        private void PrepareMetadataStructure(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, IConnection pooledConnection)
        {
            // MetaDataCollections lists every schema collection the provider supports, together
            // with its restriction and identifier part counts.
            string metaDataCollection =
                DbMetaDataCollectionNames.MetaDataCollections;

            // The native connection is looked up separately for each section below, each with its
            // own null check and exception code.
            DbConnection
                    dbConnection = GetNativeDatabaseConnection(owner, executionOptions, sqlExecutionStep, pooledConnection);

            if (dbConnection == null)
            {
                throw new DraritixSystemException(
                    owner,
                    executionOptions,
                    "itgenase432",
                    "Database connection missing during preparation for metadata structure.");
            }

            // The DataTable is disposed at the end of the block; only the extracted values are
            // kept.
            using (DataTable schemaMetadataCollections = dbConnection.GetSchema(metaDataCollection))
            {
                foreach (DataRow row in schemaMetadataCollections.Rows)
                {
                    // Population columns are read by literal name because they have no constant in
                    // DbMetaDataColumnNames; providers lacking them yield null via Value.
                    string collectionName =
                        Value<string>(owner, executionOptions, schemaMetadataCollections.Columns, row, DbMetaDataColumnNames.CollectionName);
                    int? numberOfRestrictions =
                        Value<int?>(owner, executionOptions, schemaMetadataCollections.Columns, row, DbMetaDataColumnNames.NumberOfRestrictions);
                    int? numberOfIdentifierParts =
                        Value<int?>(owner, executionOptions, schemaMetadataCollections.Columns, row, DbMetaDataColumnNames.NumberOfIdentifierParts);
                    string populationMechanism =
                        Value<string>(owner, executionOptions, schemaMetadataCollections.Columns, row, "PopulationMechanism");
                    string populationString =
                        Value<string>(owner, executionOptions, schemaMetadataCollections.Columns, row, "PopulationString");

                    try
                    {
                        // Collections are keyed by collection name, which the later sections use
                        // to test whether DataSourceInformation, DataTypes or Restrictions may be
                        // queried.
                        adoNetMetadataCollections.AddSafe(
                            owner,
                            executionOptions,
                            collectionName,
                            new AdoNetMetadataCollection(
                                metaDataCollection,
                                collectionName,
                                numberOfRestrictions,
                                numberOfIdentifierParts,
                                populationMechanism,
                                populationString));
                    }
                    catch (Exception ex)
                    {
                        // Attaches the row values to the exception's Data dictionary so the
                        // failing collection can be identified from the log.
                        ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-ansi-prepare-metadata-collection", collectionName);
                        ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-ansi-prepare-metadata-schema", metaDataCollection);
                        ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-ansi-prepare-metadata-restrictions-cnt", numberOfRestrictions);
                        ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-ansi-prepare-metadata-identifiers-cnt", numberOfIdentifierParts);
                        ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-ansi-prepare-metadata-population-mechanism", populationMechanism);
                        ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-ansi-prepare-metadata-population-string", populationString);
                        // A bare throw rethrows the same exception with its original stack trace,
                        // now carrying the added data.
                        throw;
                    }

                    // The :N0 format prints counts with group separators, e.g. 1234 as 1,234 in an
                    // English culture; a null count prints as empty text.
                    DraritixTrace.WriteLine(owner, executionOptions, $"Register metadata schema '{collectionName}' ({numberOfRestrictions:N0} restrictions, {numberOfIdentifierParts:N0} identifier parts).", "itgenase250");
                }
            }

            // All data source fields are cleared first, so values from an earlier read cannot
            // survive when the provider does not list DataSourceInformation; the dependent
            // properties then use their fallbacks.
            aoz                                     = null;
            DataSourceDataSourceProductName         = null;
            apb                                     = null;
            apc                                     = null;
            apd                                     = null;
            dataSourceIdentifierCase                = null;
            ape                                     = null;
            apf                                     = null;
            apg                                     = null;
            aph                                     = null;
            dataSourceQuotedIdentifierPattern       = null;
            api                                     = null;
            apj                                     = null;
            apk                                     = null;
            apl                                     = null;
            apm                                     = null;
            apn                                     = null;

            {
                // This section runs only if DataSourceInformation was registered by the loop
                // above.
                string dataSourceInformation = DbMetaDataCollectionNames.DataSourceInformation;
                if (adoNetMetadataCollections.ContainsKey(dataSourceInformation))
                {
                    DbConnection
                            dbConnectionForDs = GetNativeDatabaseConnection(owner, executionOptions, sqlExecutionStep, pooledConnection);

                    if (dbConnectionForDs == null)
                    {
                        throw new DraritixSystemException(
                            owner,
                            executionOptions,
                            "itgenase438",
                            "Database connection is null.");
                    }

                    // This collection normally has a single row; with several rows each row
                    // overwrites the fields, so the last row wins.
                    using (DataTable metadataDataSourceInformation = dbConnectionForDs.GetSchema(dataSourceInformation))
                    {
                        foreach (DataRow row in metadataDataSourceInformation.Rows)
                        {
                            // Holds the composite identifier separator pattern that
                            // CompositeIdentifierSeparator unescapes.
                            aoz =
                                Value<string>(owner, executionOptions, metadataDataSourceInformation.Columns, row, DbMetaDataColumnNames.CompositeIdentifierSeparatorPattern);
                            DataSourceDataSourceProductName =
                                Value<string>(owner, executionOptions, metadataDataSourceInformation.Columns, row, DbMetaDataColumnNames.DataSourceProductName);
                            apb =
                                Value<string>(owner, executionOptions, metadataDataSourceInformation.Columns, row, DbMetaDataColumnNames.DataSourceProductVersion);
                            apc =
                                Value<string>(owner, executionOptions, metadataDataSourceInformation.Columns, row, DbMetaDataColumnNames.DataSourceProductVersionNormalized);
                            apd =
                                Value<string>(owner, executionOptions, metadataDataSourceInformation.Columns, row, DbMetaDataColumnNames.IdentifierPattern);
                            // Feeds DataSourceIdentifierComparer: 1 (case-insensitive in the
                            // ADO.NET IdentifierCase enumeration) or a missing value selects
                            // OrdinalIgnoreCase, while 0 and 2 select Ordinal.
                            dataSourceIdentifierCase =
                                Value<int?>(owner, executionOptions, metadataDataSourceInformation.Columns, row, DbMetaDataColumnNames.IdentifierCase);
                            ape =
                                Value<int?>(owner, executionOptions, metadataDataSourceInformation.Columns, row, DbMetaDataColumnNames.GroupByBehavior);
                            // Feeds ParameterMarker, which uses "?" when this stays null or empty.
                            apf =
                                Value<string>(owner, executionOptions, metadataDataSourceInformation.Columns, row, DbMetaDataColumnNames.ParameterMarkerFormat);
                            apg =
                                Value<string>(owner, executionOptions, metadataDataSourceInformation.Columns, row, DbMetaDataColumnNames.ParameterMarkerPattern);
                            aph =
                                Value<string>(owner, executionOptions, metadataDataSourceInformation.Columns, row, DbMetaDataColumnNames.ParameterNamePattern);
                            dataSourceQuotedIdentifierPattern =
                                Value<string>(owner, executionOptions, metadataDataSourceInformation.Columns, row, DbMetaDataColumnNames.QuotedIdentifierPattern);
                            api =
                                Value<string>(owner, executionOptions, metadataDataSourceInformation.Columns, row, DbMetaDataColumnNames.QuotedIdentifierCase);
                            apj =
                                Value<string>(owner, executionOptions, metadataDataSourceInformation.Columns, row, DbMetaDataColumnNames.StatementSeparatorPattern);
                            apk =
                                Value<string>(owner, executionOptions, metadataDataSourceInformation.Columns, row, DbMetaDataColumnNames.StringLiteralPattern);
                            apl =
                                Value<int?>(owner, executionOptions, metadataDataSourceInformation.Columns, row, DbMetaDataColumnNames.SupportedJoinOperators);
                            // The remaining values are read with nullable types, so providers that
                            // leave these columns out keep them null.
                            apm =
                                Value<bool?>(owner, executionOptions, metadataDataSourceInformation.Columns, row, DbMetaDataColumnNames.OrderByColumnsInSelect);
                            apn =
                                Value<int?>(owner, executionOptions, metadataDataSourceInformation.Columns, row, DbMetaDataColumnNames.ParameterNameMaxLength);
                        }
                    }
                }
            }

            {
                // The DataTypes section registers one entry per type name reported by the
                // provider.
                string dataTypes = DbMetaDataCollectionNames.DataTypes;
                if (adoNetMetadataCollections.ContainsKey(dataTypes))
                {
                    DbConnection
                            dbConnectionForDs = GetNativeDatabaseConnection(owner, executionOptions, sqlExecutionStep, pooledConnection);

                    if (dbConnectionForDs == null)
                    {
                        throw new DraritixSystemException(
                            owner,
                            executionOptions,
                            "itgenase441",
                            "Database connection is null.");
                    }

                    using (DataTable metadataDataSourceInformation = dbConnectionForDs.GetSchema(dataTypes))
                    {
                        // Each row describes one provider data type; every column is read through
                        // Value, so missing columns become null.
                        foreach (DataRow row in metadataDataSourceInformation.Rows)
                        {
                            // The type name is the key in adoNetDataTypes and decides duplicate
                            // handling below.
                            string typeName =
                                Value<string>(owner, executionOptions, metadataDataSourceInformation.Columns, row, DbMetaDataColumnNames.TypeName);
                            string createFormat =
                                Value<string>(owner, executionOptions, metadataDataSourceInformation.Columns, row, DbMetaDataColumnNames.CreateFormat);
                            int? providerDbType =
                                Value<int?>(owner, executionOptions, metadataDataSourceInformation.Columns, row, DbMetaDataColumnNames.ProviderDbType);
                            long? columnSize =
                                Value<long?>(owner, executionOptions, metadataDataSourceInformation.Columns, row, DbMetaDataColumnNames.ColumnSize);
                            string createParameters =
                                Value<string>(owner, executionOptions, metadataDataSourceInformation.Columns, row, DbMetaDataColumnNames.CreateParameters);
                            string dataType =
                          Value<string>(owner, executionOptions, metadataDataSourceInformation.Columns, row, DbMetaDataColumnNames.DataType);
                            // IsAutoincrementable and NativeDataType are read by literal name
                            // because they have no constant in DbMetaDataColumnNames.
                            bool? isAutoincrementable =
                                Value<bool?>(owner, executionOptions, metadataDataSourceInformation.Columns, row, "IsAutoincrementable");
                            bool? isBestMatch =
                                Value<bool?>(owner, executionOptions, metadataDataSourceInformation.Columns, row, DbMetaDataColumnNames.IsBestMatch);
                            bool? isCaseSensitive =
                                Value<bool?>(owner, executionOptions, metadataDataSourceInformation.Columns, row, DbMetaDataColumnNames.IsCaseSensitive);
                            bool? isFixedLength =
                                Value<bool?>(owner, executionOptions, metadataDataSourceInformation.Columns, row, DbMetaDataColumnNames.IsFixedLength);
                            bool? isFixedPrecisionAndScale =
                                Value<bool?>(owner, executionOptions, metadataDataSourceInformation.Columns, row, DbMetaDataColumnNames.IsFixedPrecisionScale);
                            bool? isLong =
                                Value<bool?>(owner, executionOptions, metadataDataSourceInformation.Columns, row, DbMetaDataColumnNames.IsLong);
                            bool? isNullable =
                                Value<bool?>(owner, executionOptions, metadataDataSourceInformation.Columns, row, DbMetaDataColumnNames.IsNullable);
                            bool? isSearchable =
                                Value<bool?>(owner, executionOptions, metadataDataSourceInformation.Columns, row, DbMetaDataColumnNames.IsSearchable);
                            bool? isSearchableWithLike =
                                Value<bool?>(owner, executionOptions, metadataDataSourceInformation.Columns, row, DbMetaDataColumnNames.IsSearchableWithLike);
                            bool? isUnsigned =
                                Value<bool?>(owner, executionOptions, metadataDataSourceInformation.Columns, row, DbMetaDataColumnNames.IsUnsigned);
                            bool? isConcurrencyType =
                                Value<bool?>(owner, executionOptions, metadataDataSourceInformation.Columns, row, DbMetaDataColumnNames.IsConcurrencyType);
                            bool? isLiteralSupported =
                                Value<bool?>(owner, executionOptions, metadataDataSourceInformation.Columns, row, DbMetaDataColumnNames.IsLiteralSupported);
                            short? maximumScale =
                                Value<short?>(owner, executionOptions, metadataDataSourceInformation.Columns, row, DbMetaDataColumnNames.MaximumScale);
                            short? minimumScale =
                                Value<short?>(owner, executionOptions, metadataDataSourceInformation.Columns, row, DbMetaDataColumnNames.MinimumScale);
                            string literalPrefix =
                                Value<string>(owner, executionOptions, metadataDataSourceInformation.Columns, row, DbMetaDataColumnNames.LiteralPrefix);
                            string literalSuffix =
                                Value<string>(owner, executionOptions, metadataDataSourceInformation.Columns, row, DbMetaDataColumnNames.LiteralSuffix);
                            string nativeDataType =
                                Value<string>(owner, executionOptions, metadataDataSourceInformation.Columns, row, "NativeDataType");

                            try
                            {
                                // A type name reported twice is traced and skipped, so the first
                                // row with that name is kept and later duplicates are dropped
                                // without error.
                                if (adoNetDataTypes.ContainsKey(typeName))
                                {
                                    // Do nothing since error in connector of platform, e.g. MySQL.
                                    DraritixTrace.WriteLine(owner, executionOptions, $"The data type '{typeName}' is already registered. This is a bug in the ADO.NET conector of the chosen platform. Ignore.", "itgenase251");
                                }
                                else
                                {
                                    // Stores all values of the row, including the collection name,
                                    // in the new AdoNetDataType under its type name.
                                    adoNetDataTypes.AddSafe(
                                        owner, executionOptions,
                                        typeName,
                                        new AdoNetDataType(
                                            dataTypes,
                                            typeName,
                                            createFormat,
                                            providerDbType,
                                            columnSize,
                                            createParameters,
                                            dataType,
                                            isAutoincrementable,
                                            isBestMatch,
                                            isCaseSensitive,
                                            isFixedLength,
                                            isFixedPrecisionAndScale,
                                            isLong,
                                            isNullable,
                                            isSearchable,
                                            isSearchableWithLike,
                                            isUnsigned,
                                            isConcurrencyType,
                                            isLiteralSupported,
                                            maximumScale,
                                            minimumScale,
                                            literalPrefix,
                                            literalSuffix,
                                            nativeDataType));
                                }
                            }
                            catch (Exception ex)
                            {
                                // Adds the type name, collection, provider type and native type to
                                // the exception before rethrowing, so a failing row can be traced.
                                ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-ansi-prepare-metadata-type", typeName);
                                ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-ansi-prepare-metadata-schema", dataTypes);
                                ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-ansi-prepare-metadata-provider-db-type", providerDbType);
                                ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-ansi-prepare-metadata-data-type", dataType);
                                ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-ansi-prepare-metadata-native-data-type", nativeDataType);
                                throw;
                            }
                        }
                    }
                }
            }

            {
                // The Restrictions section describes, per collection, the restriction parameters
                // accepted by GetSchema.
                string restrictions = DbMetaDataCollectionNames.Restrictions;
                if (adoNetMetadataCollections.ContainsKey(restrictions))
                {
                    DbConnection
                            dbConnectionForDs = GetNativeDatabaseConnection(owner, executionOptions, sqlExecutionStep, pooledConnection);

                    if (dbConnectionForDs == null)
                    {
                        throw new DraritixSystemException(
                            owner,
                            executionOptions,
                            "itgenase440",
                            "Database connection is null.");
                    }

                    // Column names other than CollectionName are read by literal name; absent
                    // columns become null.
                    using (DataTable metadataDataSourceInformation = dbConnectionForDs.GetSchema(restrictions))
                    {
                        foreach (DataRow row in metadataDataSourceInformation.Rows)
                        {
                            string collectionName =
                                Value<string>(owner, executionOptions, metadataDataSourceInformation.Columns, row, DbMetaDataColumnNames.CollectionName);
                            string restrictionName =
                                Value<string>(owner, executionOptions, metadataDataSourceInformation.Columns, row, "RestrictionName");
                            string parameterName =
                                Value<string>(owner, executionOptions, metadataDataSourceInformation.Columns, row, "ParameterName");
                            string restrictionDefault =
                                Value<string>(owner, executionOptions, metadataDataSourceInformation.Columns, row, "RestrictionDefault");
                            int? restrictionNumber =
                                Value<int?>(owner, executionOptions, metadataDataSourceInformation.Columns, row, "RestrictionNumber");

                            // Restrictions go into a plain list without a duplicate check, so
                            // repeated rows are all kept in the order the provider returned them.
                            adoNetRestrictions.Add(
                                new AdoNetRestriction(
                                    restrictions,
                                    collectionName,
                                    restrictionName,
                                    parameterName,
                                    restrictionDefault,
                                    restrictionNumber));
                        }
                    }
                }
            }
        }
    }
}
