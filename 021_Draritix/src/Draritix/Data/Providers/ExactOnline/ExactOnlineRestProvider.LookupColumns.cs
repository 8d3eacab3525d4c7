/*
 * Builds the derived lookup columns of the ExactOnline Sync and Incremental tables and turns the
 * pending partition rows into a result set. ApplyLookupColumns and AddMissingIncrementalColumns
 * read the static LookupColumns registry and pass each match to MarkAsLookupColumn.
 * MarkAsLookupColumn installs the shared ReferenceGetValue delegate, turns off server side
 * filtering and appends an explanation to the column documentation. GetNullColumnNames later
 * recognises these columns only by that exact delegate instance, and GetFingerPrintWithNulls folds
 * their names into the table fingerprint. BuildResultSet reads pendingPartitionRows under a lock,
 * converts each value to its column type, fills pseudo columns per partition and wraps the pooled
 * records in a YieldedResultSet.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http.Headers;
using System.Reflection;

using Discretion;
using Draritix.Basics;
using Draritix.Data.Providers.OData;

namespace Draritix.Data.Providers.ExactOnline
{
    /// <summary>
    /// Provider for 'ExactOnline REST'.
    /// </summary>
    public partial class ExactOnlineRestProvider : ODataV2WithOAuthProviderBase
    {
        #region Creation of derived columns

        /// <summary>
        /// The registered lookup columns of the Incremental and Sync tables.
        /// </summary>
        private static readonly (String Category, String TableName, String ColumnName, String ForeignKeyColumn, String ReferencedTable, String? ReferencedColumn, String? DataTypeName, Boolean? Mandatory, String? Documentation)[] LookupColumns;

        /// <summary>
        /// The value retrieval of columns whose value belongs to another entity.
        /// </summary>
        private static readonly JsonGetValueDelegate ReferenceGetValue;

        /// <summary>
        /// Builds the result set from the pending partition rows.
        /// </summary>
        private (ActionResultStatus, YieldedResultSet) BuildResultSet(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, String dataTypeName)
        {
            // Throws instead of returning null when no definition exists for the data type name,
            // so the rest of the method can assume one.
            ObjectDefinition objectDefinition = GetObjectDefinitionOrThrow(owner, executionOptions, sqlExecutionStep, dataTypeName);

            // The order of these field definitions fixes the slot order of every record built
            // below and of the returned result set.
            DatabaseColumnDefinitionCollection fieldDefinitions = objectDefinition.GetFields(owner, executionOptions, sqlExecutionStep);

            SparseArrayPool sparseArrayPool = executionOptions.GetSparseArrayObjectPool();
            // Filled inside the lock but read after it is released; the arrays themselves do not
            // refer back to pendingPartitionRows.
            List<ISparseArray> sparseArrays = [];

            // The lock is held for the whole loop, so code that takes the same lock cannot change
            // the pending rows while they are being read.
            lock (pendingPartitionRows)
            {
                // Each pending row pairs the name of the synchronized table it came from with its
                // raw values keyed by column name.
                foreach ((String Table, Dictionary<String, Object?> Values) row in pendingPartitionRows)
                {
                    String synchronizedTable = row.Table;
                    Dictionary<String, Object?> values = row.Values;

                    NamedArray namedRecord = NamedArray.CreateWithPooling(owner,
                                                                     executionOptions,
                                                                     null,
                                                                     fieldDefinitions.Count);

                    foreach (DatabaseColumn column in fieldDefinitions)
                    {
                        // A column with no value in the row yields null here and is handled by the
                        // check below.
                        Object? value = GetRowValue(values, column.Name);

                        // Null values are not written, so the name stays unset and the copy loop
                        // below still produces null for it through TryGetValue.
                        if (value != null)
                        {
                            // The raw value is converted to the .NET type given by the column's
                            // checked data type, so the record holds typed values and not raw
                            // values.
                            namedRecord[column.Name] = DataUtility.ConvertTo(owner,
                                                                             executionOptions,
                                                                             TypeUtility.GetType(owner, executionOptions, column.DotnetDataTypeChecked),
                                                                             value);
                        }
                    }

                    // The partition is resolved per row from its own synchronized table, so rows
                    // from different tables in one batch each get their own partition.
                    Partition partition = ValidatePartitionUse(owner,
                                                               executionOptions,
                                                               sqlExecutionStep,
                                                               synchronizedTable,
                                                               objectDefinition,
                                                               null,
                                                               null);

                    // The division information derived from the partition is what the pseudo
                    // column step below receives as its additional result information.
                    AdditionalResultInformation additionalResultInformation = CreateDivisionInfo(owner,
                                                                                           executionOptions,
                                                                                           null,
                                                                                           partition);
                    // Runs after the real values are set, so the pseudo columns are filled on a
                    // record that already carries this row's data.
                    ParameterTreeBuilder.FillInPseudoColumnsDuringProcess(owner,
                                                                executionOptions,
                                                                sqlExecutionStep,
                                                                objectDefinition,
                                                                null,
                                                                namedRecord,
                                                                new JsonDatabaseColumnDefinitionCollection(owner, executionOptions, fieldDefinitions),
                                                                additionalResultInformation,
                                                                null,
                                                                null);

                    // A plain positional array in field definition order; names that the named
                    // record lacks become null.
                    Object?[] record = new Object[fieldDefinitions.Count];

                    for (Int32 i = 0; i < fieldDefinitions.Count; i++)
                    {
                        record[i] = namedRecord.TryGetValue(fieldDefinitions[i].Name, out Object? value)
                                        ? value
                                        : null;
                    }

                    // The sparse array comes from the execution's pool and has one slot per field
                    // definition.
                    sparseArrays.Add(SparseArray.CreateWithPooling(owner, executionOptions, fieldDefinitions.Count, sparseArrayPool, record));
                }
            }

            // Rows are only read here; nothing in this method removes them from
            // pendingPartitionRows.
            YieldedResultSet dataReader
                = new YieldedResultSet(owner,
                                       executionOptions,
                                       this,
                                       fieldDefinitions,
                                       sparseArrays);

            // Every path that does not throw reports Successful.
            return (ActionResultStatus.Successful, dataReader);
        }

        /// <summary>
        /// Marks the lookup columns of the Sync tables that are registered in ExactOnlineLookupColumns.cs.
        /// </summary>
        private void ApplyLookupColumns(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, DataContainerMetadata dataContainer, String catalogName)
        {
            // Only Sync category entries are handled here; Incremental entries are added by
            // AddMissingIncrementalColumns.
            foreach ((String Category, String TableName, String ColumnName, String ForeignKeyColumn, String ReferencedTable, String? ReferencedColumn, String? DataTypeName, Boolean? Mandatory, String? Documentation) lookupColumn
                     in LookupColumns.Where(l => l.Category == SyncCategory))
            {
                // Throws itgeneor930 when the registry names a Sync table that the container does
                // not know.
                ObjectDefinition syncTable = GetSyncTableDefinition(owner, executionOptions, sqlExecutionStep, dataContainer, catalogName, lookupColumn.TableName);

                // The "as" cast yields null both when the column is absent and when it exists but
                // is not a JSON column definition.
                JsonDatabaseColumnDefinition? syncColumn
                    = syncTable.GetFields(owner, executionOptions, sqlExecutionStep)
                                 .GetDatabaseColumnDefinitionByColumnNameUnsafe(owner, executionOptions, lookupColumn.ColumnName)
                      as JsonDatabaseColumnDefinition;

                // Either case is treated as a registry error, since MarkAsLookupColumn needs a
                // JSON column definition.
                if (syncColumn is null)
                {
                    throw new DraritixSystemException(owner, executionOptions, "itgeneor931",
                                                       $"The lookup column '{lookupColumn.ColumnName}' of ExactOnlineLookupColumns.cs is missing on the Sync table '{lookupColumn.TableName}'.");
                }

                MarkAsLookupColumn(syncColumn, lookupColumn.ForeignKeyColumn, lookupColumn.ReferencedTable, lookupColumn.ReferencedColumn);
            }
        }

        /// <summary>
        /// Adds the columns of the Sync table that the incremental table lacks as read-only columns filtered client side,
        /// and adds the registered lookup columns of the incremental table.
        /// </summary>
        private void AddMissingIncrementalColumns(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, DataContainerMetadata dataContainer,
                                    String catalogName, ObjectDefinition objectDefinition, String tableName)
        {
            // The Sync table is looked up under the same name as the incremental table.
            String syncTableName = tableName;
            ObjectDefinition sync = GetSyncTableDefinition(owner, executionOptions, sqlExecutionStep, dataContainer, catalogName, syncTableName);

            // Registered lookup columns of the Sync table are not copied.
            HashSet<String> existingFields
                = new(LookupColumns.Where(l => l.Category == SyncCategory && l.TableName == syncTableName)
                                       .Select(l => l.ColumnName),
                         StringComparer.OrdinalIgnoreCase);

            // The incremental table's own fields, used below to skip Sync columns it already has.
            DatabaseColumnDefinitionCollection fieldDefinitions = objectDefinition.GetFields(owner, executionOptions, sqlExecutionStep);

            // Each Sync column is a candidate for a read-only copy on the incremental table.
            foreach (DatabaseColumn syncColumn in sync.GetFields(owner, executionOptions, sqlExecutionStep))
            {
                // Skipped are derived and virtual columns, registered Sync lookup columns, the
                // division column and names the incremental table already has; for example, a Sync
                // column named like an existing incremental column is never copied a second time.
                if (syncColumn.DerivedValue
                    || syncColumn.IsVirtualField
                    || existingFields.Contains(syncColumn.Name)
                    || String.Equals(syncColumn.Name, DivisionColumnName, StringComparison.OrdinalIgnoreCase)
                    || fieldDefinitions.GetDatabaseColumnDefinitionByColumnNameUnsafe(owner, executionOptions, syncColumn.Name) is not null)
                {
                    continue;
                }

                // The copy keeps the Sync column's name and is given the current field count of
                // the incremental table.
                DatabaseColumn spareColumn = syncColumn.Clone(owner,
                                                              executionOptions,
                                                              fieldDefinitions.Count,
                                                              null,
                                                              syncColumn.Name);

                // Filtering happens client side.
                spareColumn.CanFilterServerSide = false;
                // Each operator flag is cleared next to the general one, so none of them reports
                // server side support for the copy.
                spareColumn.CanFilterServerSideLessThan = false;
                spareColumn.CanFilterServerSideLessThanOrEqual = false;
                spareColumn.CanFilterServerSideEquals = false;
                spareColumn.CanFilterServerSideNotEquals = false;
                spareColumn.CanFilterServerSideGreaterThan = false;
                spareColumn.CanFilterServerSideGreaterThanOrEqual = false;
                spareColumn.CanFilterServerSideContains = false;
                spareColumn.CanFilterServerSideAdjacentTerms = false;
                spareColumn.CanFilterServerSideAllTerms = false;
                spareColumn.CanFilterServerSideAnyTerm = false;

                // The read-only pointers must not be part of insert or update data sets.
                spareColumn.UserChangeable = false;

                // Adds the copy to the incremental table definition itself.
                objectDefinition.AddField(owner, executionOptions, spareColumn);
            }

            // Now the registered lookup columns of the Incremental table.
            String incrementalTableName = objectDefinition.TableName;

            // Incremental entries are matched on the category constant IncrementalSchemaName and
            // on the table's own name.
            foreach ((String Category, String TableName, String ColumnName, String ForeignKeyColumn, String ReferencedTable, String? ReferencedColumn, String? DataTypeName, Boolean? Mandatory, String? Documentation) lookupColumn
                     in LookupColumns.Where(l => l.Category == IncrementalSchemaName && l.TableName == incrementalTableName))
            {
                // For Incremental entries the data type is required, because the column is created
                // from scratch and not copied.
                if (lookupColumn.DataTypeName is null)
                {
                    throw new DraritixSystemException(owner, executionOptions, "itgeneor932",
                                                       $"Missing data type of the lookup column '{lookupColumn.ColumnName}' of the Incremental table '{incrementalTableName}' in ExactOnlineLookupColumns.cs.");
                }

                // A missing Mandatory value defaults to true; ReferenceGetValue is handed over as
                // the value retrieval of the new column.
                JsonDatabaseColumnDefinition? incrementalColumn
                    = AddField(owner,
                               executionOptions,
                               sqlExecutionStep,
                               objectDefinition,
                               lookupColumn.ColumnName,
                               lookupColumn.DataTypeName,
                               lookupColumn.Mandatory ?? true,
                               null,
                               null,
                               null,
                               null,
                               null,
                               null,
                               null,
                               ReferenceGetValue,
                               false,
                               null,
                               null,
                               null,
                               null,
                               null,
                               null,
                               null,
                               null,
                               null,
                               null,
                               false);

                // AddField can return null; such a column is neither marked nor documented.
                if (incrementalColumn is not null)
                {
                    MarkAsLookupColumn(incrementalColumn,
                                              lookupColumn.ForeignKeyColumn,
                                              lookupColumn.ReferencedTable,
                                              lookupColumn.ReferencedColumn);
                }
            }
        }

        /// <summary>
        /// The names of the columns whose value belongs to another entity and is always null.
        /// </summary>
        private static ISet<String> GetNullColumnNames(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, ObjectDefinition objectDefinition)
        {
            // Columns are matched by reference identity with the single static delegate, so a
            // column whose GetValue was set to any other delegate is not counted.
            return new HashSet<String>(objectDefinition.GetFields(owner, executionOptions, sqlExecutionStep)
                                                       .OfType<JsonDatabaseColumnDefinition>()
                                                       .Where(d => ReferenceEquals(d.GetValue, ReferenceGetValue))
                                                       .Select(c => c.Name),
                                       StringComparer.Ordinal);
        }

        /// <summary>
        /// The fingerprint of a table: the original fingerprint, extended with the names of its always null columns when it has any.
        /// </summary>
        private static String GetFingerPrintWithNulls(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep,
                                                ObjectDefinition objectDefinition,
                                                TableSpecification tableSpecification)
        {
            ISet<String> nullColumns
                = GetNullColumnNames(owner, executionOptions, sqlExecutionStep, objectDefinition);

            // A table without such columns keeps its plain column fingerprint, so its checksum is
            // the same as without this extension.
            if (nullColumns.Count == 0)
            {
                return tableSpecification.GetFingerPrintWithColumnsMd5(owner, executionOptions);
            }

            // Names are sorted ordinally so the checksum does not depend on set order; a set {"B",
            // "A"} always produces "<nullcolumns>A,B</nullcolumns>" after the column fingerprint.
            String input
                = tableSpecification.FingerPrintWithColumns + "<nullcolumns>"
                                                    + String.Join(",", nullColumns.OrderBy(c => c, StringComparer.Ordinal))
                                                    + "</nullcolumns>";

            // The checksum is lowercased.
            return Encryption.DetermineChecksum(owner, executionOptions, input).ToLower();
        }

        /// <summary>
        /// The registered Sync table with the given name.
        /// </summary>
        private ObjectDefinition GetSyncTableDefinition(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, DataContainerMetadata dataContainer,
                                   String catalogName, String tableName)
        {
            // The lookup is restricted to the Sync category under the given catalog.
            ObjectDefinition? sync
                = dataContainer.GetObjectDefinitionByName(owner, executionOptions, sqlExecutionStep, catalogName, SyncCategory, tableName);

            if (sync is null)
            {
                // Failing fast here means callers never see a null Sync table definition.
                throw new DraritixSystemException(owner, executionOptions, "itgeneor930", "The Sync table '" + tableName + "' is not registered.");
            }

            return sync;
        }

        /// <summary>
        /// Makes a column an always null lookup column that cannot be filtered server side, and explains where its value came from.
        /// </summary>
        private static void MarkAsLookupColumn(JsonDatabaseColumnDefinition readOnlyPointer, String foreignKeyColumn, String referencedTable, String? referencedColumn)
        {
            // This assignment is what GetNullColumnNames later checks for by reference.
            readOnlyPointer.GetValue = ReferenceGetValue;
            // Only the general flag is cleared here, unlike the copies in
            // AddMissingIncrementalColumns, which clear every operator flag too.
            readOnlyPointer.CanFilterServerSide = false;

            // For example, referencedColumn "Code", referencedTable "Item" and foreignKeyColumn
            // "ItemId" give " It came from Code of the Item referred to by ItemId; join that table
            // to read it."
            String lookup = referencedColumn is null
                ? $" It came from the {referencedTable} referred to by {foreignKeyColumn}."
                : $" It came from {referencedColumn} of the {referencedTable} referred to by {foreignKeyColumn}; join that table to read it.";

            // Null documentation counts as empty and trailing white space is trimmed before the
            // notice and the lookup text are appended; marking the same column twice would append
            // both a second time.
            readOnlyPointer.SetDocumentation(null, null,
                  (readOnlyPointer
                   .Documentation ?? String.Empty).TrimEnd()
                 + NullValueNotice + lookup);
        }

        // Columns of which a filter against null is not sent to the server.
        private static readonly HashSet<String> blockedNullFilterColumns = new(
        [
            "CoBalanceSheetMember.ExternalCode"
        ]);

        /// <summary>
        /// Whether a filter against null on the column can be sent to the server.
        /// </summary>
        protected override Boolean CanFilterAgainstNullServerSide(
            GlobalState owner,
            ExecutionOptions executionOptions,
            JsonDatabaseColumnDefinition fieldDefinition,
            String dataObject)
        {
            // The key is built as dataObject plus "." plus the field name, so
            // "CoBalanceSheetMember" with field "ExternalCode" matches and returns false, while
            // any other pair returns true.
            return !blockedNullFilterColumns.Contains(dataObject + "." + fieldDefinition.Name);
        }
        
        #endregion
#region StaticThroughput

        /// <summary>
        /// The static throughput associated to this provider.
        /// </summary>
        public static StaticThroughputTable StaticThroughputOfExactOnlineRestProvider { get { return ThroughputCatalog.EndpointThroughput; } }

        /// <summary>
        /// The static throughput of this instance.
        /// </summary>
        public override StaticThroughputTable StaticThroughput => StaticThroughputOfExactOnlineRestProvider;

        #endregion
    }
}
