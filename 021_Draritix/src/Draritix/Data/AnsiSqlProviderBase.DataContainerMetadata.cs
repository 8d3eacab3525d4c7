/*
 * Translates ADO.NET schema information into provider metadata, switches the selected partition of
 * an open provider, and keeps a lazily built, lock-guarded cache of the data container metadata. A
 * column from a DataColumn becomes a DatabaseColumn with an id taken from a caller-held counter.
 * Partition selection checks support, pooling and the requested code, then changes the database on
 * a pooled connection and records the new CurrentPartition. Metadata is built once into
 * containerMetadata under metadataLock. ForgetDataContainerMetadata clears it so the next read
 * rebuilds it. Several small properties turn stored data-source fields into a separator, a string
 * comparer and a parameter marker, each with a fallback.
 */
using System;
using System.Data;
using Draritix.Basics;

namespace Draritix.Data
{
    public abstract partial class AnsiSqlProviderBase
    {
        #region General

        /// <summary>
        /// Builds one DatabaseColumn from an ADO.NET DataColumn: the .NET type name and database
        /// type come from the column's CLR DataType, the caption becomes the singular label,
        /// AllowDBNull becomes nullable, and a read-only column is marked not user-changeable.
        /// </summary>
        protected virtual DatabaseColumn GetDatabaseColumnForAdoNetNativeColumn(
            GlobalState owner,
            ExecutionOptions executionOptions,
            ObjectDefinition objectDefinition,
            DataColumn dataColumn,
            ref int idCounter)
        {
            var dotnetDataType = DotnetDataType.GetDotnetDataTypeFromType(owner, executionOptions, dataColumn.DataType);

            // The length is the column's MaxLength only when it is above zero, so MaxLength 50
            // gives 50 while DataColumn's unlimited value of -1, or 0, gives null. The condition
            // only gives null outright when the type name is "byte[]" and IsTextDataType reports
            // it as text.
            var length = dotnetDataType == "boolean" || dotnetDataType != "byte[]" || !DotnetDataType.IsTextDataType(dotnetDataType)
                ? dataColumn.MaxLength > 0
                    ? dataColumn.MaxLength
                    : (int?)null
                : (int?)null;

            var name = dataColumn.ColumnName;
            var dbDataType = DatabaseDataType.GetDatabaseDataType(owner, executionOptions, dataColumn.DataType);

            // idCounter is post-incremented through the ref parameter, so the column gets the
            // current value and the caller's counter moves on. Starting at 5, this column gets id
            // 5 and the next call sees 6.
            return new DatabaseColumn(
                owner,
                executionOptions,
                idCounter++,
                name,
                dotnetDataType: dotnetDataType,
                databaseDataType: dbDataType,
                maximumLengthCharacters: length,
                labelSingular: dataColumn.Caption,
                nullable: dataColumn.AllowDBNull,
                userChangeable: !dataColumn.ReadOnly);
        }

        /// <summary>
        /// The base implementation only checks that a connection was passed and then reports no
        /// partitions with null. Providers that support partitions override this to read them from
        /// the connection.
        /// </summary>
        protected virtual PartitionInfo GetPartitionsFromConnection(GlobalState owner,
            ExecutionOptions executionOptions,
            SqlExecutionStep sqlExecutionStep,
            IConnection? pooledConnection)
        {
            if (pooledConnection == null)
            {
                throw new DraritixSystemException(owner, executionOptions, "itgenase133",
                    "Missing connection.");
            }

            // by default, partitions are not supported.
            return null;
        }

        #endregion

        #region Partitions 

        /// <summary>
        /// Selects exactly one partition (database) for the open provider. When the provider is not
        /// open it only writes a trace and returns Error. Every rejected request while open raises
        /// an exception instead of returning a status.
        /// </summary>
        public override ActionResultStatus SetSelectedPartitions(
            GlobalState owner,
            ExecutionOptions executionOptions,
            SqlExecutionStep sqlExecutionStep,
            SetPartitionMode setPartitionMode,
            string[] partitions)
        {
            if (IsOpened)
            {
                // Partition information is fetched before the support checks. It can be null when
                // partition data is not collected, which later skips the membership check.
                var partitionInfo = GetPartitionInfo(owner, executionOptions, sqlExecutionStep, true);

                if (!SupportsPartitions)
                {
                    throw new DraritixSqlException(owner, executionOptions, "itgenase305",
                        Helpers.Translations.GetTranslationOfKey(
                            owner,
                            executionOptions,
                            "fenladex_sql_ase305_user_message"),
                        StringifyFormat.FormatSafe(
                            Helpers.Translations.GetTranslationOfKey(
                                owner,
                                executionOptions,
                                "fenladex_sql_ase305_hint_par1"),
                            Helpers.Translations.GetTranslation(
                                owner,
                                executionOptions,
                                DisplayName)),
                        parameter3: DataContainerAlias
                        );
                }

                // Any provider reporting support for several selected partitions is refused here,
                // so only the single-partition path below is reachable.
                if (SupportsMultipleSelectedPartitions)
                {
                    throw new DraritixSystemException(owner, executionOptions, "itgenase306",
                        "No ANSI SQL connector supports multiple selected partitions.",
                        parameter3: DataContainerAlias);
                }

                if (partitions != null)
                {
                    // Only a one-element array is handled. An empty array or two or more codes
                    // fall to the default branch and raise a validation error that includes the
                    // count.
                    switch (partitions.Length)
                    {
                        case 1:
                        {
                            var partitionCode = partitions[0];
                            // Selecting the partition that is already current does nothing but
                            // trace. This avoids acquiring a connection and resetting partition
                            // information.
                            if (CurrentPartition != partitionCode)
                            {
                                DraritixTrace.WriteLine(owner, executionOptions,
                                    $"Change from partition '{CurrentPartition}' to '{partitionCode}'.",
                                    code: "itgenase248");

                                // A change is refused while connections are pooled. The message
                                // carries both the old and the new partition code.
                                if (IsPoolingConnections(owner, executionOptions))
                                {
                                    throw new DraritixSqlException(owner, executionOptions, "itgenase050",
                                        StringifyFormat.FormatSafe(
                                            Helpers.Translations.GetTranslationOfKey(
                                                owner,
                                                executionOptions,
                                                "fenladex_sql_ase050_user_message_par2"),
                                            CurrentPartition,
                                            partitionCode),
                                        Helpers.Translations.GetTranslationOfKey(
                                            owner,
                                            executionOptions,
                                            "fenladex_sql_ase050_hint"),
                                        parameter3: DataContainerAlias);
                                }

                                // PartitionInfo is null (that is: do not collect info about partitions): check dynamically.
                                if (partitionInfo != null && !partitionInfo.ContainsPartitionCode(owner, executionOptions, partitionCode))
                                {
                                    // All known codes are joined with ", " so the hint lists the
                                    // valid choices next to the rejected code.
                                    var partitionCodes = StringifyFormat.JoinNull(", ", partitionInfo.PartitionCodes);

                                    throw new DraritixSqlException(owner, executionOptions, "itgenase307",
                                        StringifyFormat.FormatSafe(
                                            Helpers.Translations.GetTranslationOfKey(
                                                owner,
                                                executionOptions,
                                                "fenladex_sql_ase307_user_message_par2"),
                                            partitionCode,
                                            Helpers.Translations.GetTranslation(
                                                owner,
                                                executionOptions,
                                                DisplayName)),
                                        StringifyFormat.FormatSafe(
                                            Helpers.Translations.GetTranslationOfKey(
                                                owner,
                                                executionOptions,
                                                "fenladex_sql_ase307_hint_par1"),
                                            partitionCodes),
                                        parameter3: DataContainerAlias
                                    );
                                }

                                Connection? pooledConnection = null;

                                try
                                {
                                    // The connection is requested under the target partition code
                                    // rather than the container alias. The ChangeDatabase below
                                    // then moves it to that database.
                                    pooledConnection = AcquirePooledConnection(owner, executionOptions, sqlExecutionStep,
                                        new(GetUserLogOnCode(owner, executionOptions), partitionCode,
                                            nameof(SetSelectedPartitions),
                                            15644));

                                    var connection =
                                        GetNativeDatabaseConnection(owner, executionOptions, sqlExecutionStep,
                                            pooledConnection);
                                    if (connection == null)
                                    {
                                        throw new DraritixSystemException(owner, executionOptions, "itgenase437",
                                            "Database connection is null.");
                                    }

                                    // ChangeDatabase is called on the native connection. If it
                                    // throws, CurrentPartition stays unchanged, the connection is
                                    // still released, and the partition information is not reset.
                                    connection.ChangeDatabase(partitionCode);

                                    // CurrentPartition is updated only after the database change
                                    // succeeded. The reset of partition information after the
                                    // finally block also runs only on this successful path.
                                    CurrentPartition = partitionCode;
                                }
                                finally
                                {
                                    // Releasing in finally returns the pooled connection even when
                                    // the null check or ChangeDatabase throws. The null check
                                    // covers a failed acquisition.
                                    if (pooledConnection != null)
                                    {
                                        ReleasePooledConnection(owner, executionOptions, sqlExecutionStep,
                                            pooledConnection);
                                    }
                                }

                                // New connection means new partition means partition information must be reset.
                                ResetPartitionInfo(owner, executionOptions);
                            }
                            else
                            {
                                DraritixTrace.WriteLine(owner, executionOptions,
                                    $"No need to change to partition '{partitionCode}' since it is already selected.",
                                    code: "itgenase249");
                            }

                            break;
                        }

                        default:
                            throw new ValidationException(owner, executionOptions, "itgenase016",
                                StringifyFormat.FormatSafe(
                                    Helpers.Translations.GetTranslationOfKey(
                                        owner,
                                        executionOptions,
                                        "fenladex_sql_ase016_user_message_par2"),
                                    Helpers.Translations.GetTranslation(
                                        owner,
                                        executionOptions,
                                        DisplayName),
                                    partitions.Length),
                                Helpers.Translations.GetTranslationOfKey(
                                    owner,
                                    executionOptions,
                                    "fenladex_sql_ase016_hint"),
                                parameter3: DataContainerAlias
                            );
                    }
                }
                else
                {
                    // A null array is treated as a programming error, not a user validation
                    // failure like a wrong count.
                    throw new DraritixSystemException(owner, executionOptions, "itgenase015",
                        "List of partitions must be provided.");
                }

                return ActionResultStatus.Successful;
            }

            DraritixTrace.WriteLine(owner, executionOptions,
                "Set selected partitions not possible since provider not open.",
                code: "itgenase428");
            return ActionResultStatus.Error;
        }

        #endregion

        #region Meta data

        /// <summary>
        /// Passing null makes the overload below acquire and release its own connection if the
        /// metadata is not cached yet.
        /// </summary>
        public override DataContainerMetadata GetDataContainerMetadata(GlobalState owner,
            ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep)
        {
            return GetDataContainerMetadata(owner, executionOptions, sqlExecutionStep, null);
        }

        /// <summary>
        /// The stored pattern is a backslash-escaped form of the separator. Escaped backslash maps
        /// to "\", escaped dot maps to ".", and any other or missing pattern falls back to ".".
        /// </summary>
        protected string CompositeIdentifierSeparator
        {
            get
            {
                switch (compositeIdentifierSeparatorPattern)
                {
                    case "\\\\":
                        return "\\";
                    case "\\.":
                        return ".";
                    default:
                        return ".";
                }
            }
        }

        public string DataSourceDataSourceProductName
        {
            get
            {
                return dataSourceDataSourceProductName;
            }
            private set
            {
                dataSourceDataSourceProductName = value;
            }
        }

        /// <summary>
        /// Identifier comparisons ignore case when the stored identifier-case value is 1 or absent.
        /// Every other value compares ordinally, so "Name" and "NAME" differ.
        /// </summary>
        protected StringComparer DataSourceIdentifierComparer
        {
            get
            {
                if (dataSourceIdentifierCase == 1 || dataSourceIdentifierCase == null)
                {
                    return StringComparer.OrdinalIgnoreCase;
                }

                return StringComparer.Ordinal;
            }
        }

        /// <summary>
        /// A null or empty stored format both fall back to "?" as the parameter marker.
        /// </summary>
        protected string ParameterMarker
        {
            get
            {
                if (!string.IsNullOrEmpty(parameterMarkerFormat))
                {
                    return parameterMarkerFormat;
                }

                return "?";
            }
        }

        /// <summary>
        /// The cache is cleared under the same lock the builder uses, so a clear cannot interleave
        /// with a build in progress. The base class's own forgetting runs afterwards.
        /// </summary>
        public override void ForgetDataContainerMetadata(GlobalState owner,
            ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep)
        {
            lock (metadataLock)
            {
                containerMetadata = null;
            }

            base.ForgetDataContainerMetadata(owner, executionOptions, sqlExecutionStep);
        }

        /// <summary>
        /// Returns the cached metadata, building it on first use with double-checked locking.
        /// Callers may pass their own connection, which is then used but never released here.
        /// </summary>
        protected DataContainerMetadata GetDataContainerMetadata(GlobalState owner,
            ExecutionOptions executionOptions,
            SqlExecutionStep sqlExecutionStep,
            IConnection pooledConnection)
        {
            // The unlocked check lets every call after the first return without taking the lock.
            if (containerMetadata == null)
            {
                lock (metadataLock)
                {
                    // The second check under the lock stops a thread that waited on the lock from
                    // rebuilding what another thread just built.
                    if (containerMetadata == null)
                    {
                        // Metadata is filled into a local object and published to the field only
                        // after registration completes. Other threads reading without the lock
                        // therefore see either null or a fully registered object.
                        var temporaryDataContainerMetadata =
                            new DataContainerMetadata(owner, executionOptions, this, 250);

                        var ownConnection = true;
                        Connection? temporaryConnection = null;

                        try
                        {
                            // Without a caller connection, one is acquired under the container
                            // alias and marked as owned so the finally block releases it.
                            if (pooledConnection == null)
                            {
                                temporaryConnection =
                                    AcquirePooledConnection(owner, executionOptions, sqlExecutionStep,
                                        new(GetUserLogOnCode(owner, executionOptions), DataContainerAlias,
                                            nameof(GetDataContainerMetadata), 15883));

                                pooledConnection = temporaryConnection;
                                ownConnection = true;
                            }
                            else
                            {
                                ownConnection = false;
                                temporaryConnection = null;
                            }

                            // If registration throws, the field stays null and the exception
                            // propagates, so a later call tries the build again.
                            RegisterDataContainerMetadata(owner, executionOptions, sqlExecutionStep,
                                pooledConnection,
                                temporaryDataContainerMetadata);
                        }
                        finally
                        {
                            // Only a connection acquired in this method is released. A connection
                            // supplied by the caller is left to the caller.
                            if (ownConnection && temporaryConnection != null)
                            {
                                ReleasePooledConnection(owner, executionOptions, sqlExecutionStep,
                                    temporaryConnection);
                            }
                        }

                        containerMetadata = temporaryDataContainerMetadata;

                        if (containerMetadata == null)
                        {
                            throw new DraritixSystemException(owner, executionOptions, "itgenase051",
                                "Data container metadata could not be determined.");
                        }
                    }
                }
            }

            return containerMetadata;
        }

        #endregion

        #region Values

        /// <summary>
        /// Returns the value of the first listed column that exists in the row's table, converted
        /// to TK. With names ("A", "B") and only "B" present, B's value is returned. With no match
        /// or no names, default(TK) is returned.
        /// </summary>
        private TK GetFirstAvailableColumnValue<TK>(
            GlobalState owner,
            ExecutionOptions executionOptions,
            DataColumnCollection columnCollection,
            DataRow dataRow,
            params string[] columnNames)
        {
            // Order matters: earlier names win even when later columns also exist.
            foreach (var candidate in columnNames)
            {
                if (columnCollection.Contains(candidate))
                {
                    return DataUtility.ConvertTo<TK>(owner, executionOptions, dataRow[candidate], null, false);
                }
            }

            return default;
        }

        #endregion

        #region Project extensions

        /// <summary>
        /// The base implementation ignores the collection name and only checks whether the
        /// restriction name is in probeRestrictionNames. Overrides can take the collection into
        /// account.
        /// </summary>
        protected virtual bool IsRestrictionFilledForColumnProbe(string collectionName,
            string restrictionName)
        {
            return probeRestrictionNames.Contains(restrictionName);
        }

        #endregion
    }
}
