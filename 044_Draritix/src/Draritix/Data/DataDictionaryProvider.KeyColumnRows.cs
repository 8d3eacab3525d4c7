/*
 * Turns key metadata, audit log entries and registered NDJSON/OpenAPI data sources into rows and
 * tuples for the data dictionary provider. The nested key column row builder lays out one pooled
 * SparseArray per key column, taking the sequential row id, the column-set width and the key or
 * foreign-key layout from its own state. The audit row method reads the current logging history
 * and projects each entry, plus fixed keys from its data dictionary, into a pooled array of 86
 * values. Both row producers and the data source method are iterators, so their work runs only
 * while a caller enumerates them.
 */
using System;
using System.Collections.Generic;
using Draritix.Basics;
using Draritix.Sql;

namespace Draritix.Data
{
    /// <summary>
    /// Provides information about the data dictionary.
    /// </summary>
    public partial class DataDictionaryProvider : GenericServiceDataProvider
    {
        private sealed partial class KeyColumnRowBuilder
        {
            /// <summary>
            /// Builds one row for a single key column, with values in a fixed positional order that
            /// the column layout must follow. The builder's foreignKeys flag picks the layout:
            /// without it the row holds 13 leading values, keyType, guarantee, ordinal, position,
            /// column, kind and description, which is 20 values. With it keyType is dropped and the
            /// referenced table, key and column are added, which is 22 values.
            /// </summary>
            internal SparseArray CreateRow(
                string keyName,
                string keyType,
                KeyGuarantee guarantee,
                int ordinal,
                int position,
                string columnName,
                string referencedTableName,
                string referencedKeyName,
                string referencedColumnName,
                string kind,
                string description,
                IBasicProviderInfo provider,
                ObjectDefinition objectDefinition,
                string fullQualifiedName)
            {
                // The builder's columns count is used as the list capacity here and as the row
                // width at the end. The 13 leading values are the row id, six provider properties,
                // the table name, the fully qualified name, the table type, catalog and schema,
                // and the key name.
                List<object> values = new List<object>(columns)
                {
                    id,
                    provider.Name,
                    provider.Description,
                    provider.ShortName,
                    provider.DataContainerAlias,
                    provider.DataContainerId,
                    provider.ObjectId,
                    objectDefinition.TableName,
                    fullQualifiedName,
                    objectDefinition.TableType,
                    objectDefinition.CatalogName,
                    objectDefinition.SchemaName,
                    keyName
                };

                // keyType is only written in the plain key layout, so in the foreign-key layout
                // every later value moves one slot to the left.
                if (!foreignKeys)
                {
                    values.Add(keyType);
                }

                // The guarantee is stored as its enum member name, not as its numeric value.
                values.Add(guarantee.ToString());
                values.Add(ordinal);
                values.Add(position);
                // Stores the column name from the object's field definitions when one matches
                // columnName. If GetFields returns null, or the lookup finds no match, the
                // null-conditional chain falls back to the raw columnName, so the cell is never
                // left null by a missing definition.
                values.Add(objectDefinition.GetFields(owner, executionOptions, sqlExecutionStep)?.GetDatabaseColumnDefinitionByColumnNameUnsafe(owner, executionOptions, columnName, true)?.Name ?? columnName);

                // The referenced table, key and column parameters only reach the row in the
                // foreign-key layout. In the other layout they are ignored.
                if (foreignKeys)
                {
                    values.Add(referencedTableName);
                    values.Add(referencedKeyName);
                    values.Add(referencedColumnName);
                }

                values.Add(kind);
                values.Add(description);

                // The id is increased after it has gone into the list, so each row carries the
                // value the builder held before the call. For example, a builder at 5 writes 5
                // into this row, and the next call writes 6.
                id++;

                // The row is taken from the builder's sparse array pool rather than allocated on
                // its own.
                return SparseArray.CreateWithPooling(owner, executionOptions, columns, sparseArrayPool, values);
            }
        }

        /// <summary>
        /// Returns the columns of this function.
        /// </summary>
        private DatabaseColumnDefinitionCollection GetColumns_WithoutFiltering_WithoutOrdering(GlobalState owner, ExecutionOptions executionOptions,
            SqlExecutionStep _sqlExecutionStep, ObjectDefinition objectDefinition, SqlViewSpec sqlViewSpec)
        {
            // Hands the call straight to GetFieldsAsDatabaseColumnDefinitionCollection with the
            // same arguments and adds no filtering or ordering of its own.
            return GetFieldsAsDatabaseColumnDefinitionCollection(owner, executionOptions, _sqlExecutionStep, objectDefinition,
                sqlViewSpec);
        }

        /// <summary>
        /// Lazily yields one 86-value row for each audit entry of the current logging history.
        /// Nothing is read until the caller starts enumerating.
        /// </summary>
        private IEnumerable<ISparseArray> GetRows_WithoutFiltering_WithoutOrdering(
            GlobalState owner,
            ExecutionOptions executionOptions,
            IProviderManager manager,
            SparseArrayPool sparseArrayPool)
        {
            // The history is looked up once per enumeration, using the owner, the execution
            // options and the provider manager.
            CustomerServiceLoggingMessagesHistory history =
                CustomerServiceLoggingMessagesHistory.GetCurrentHistory(
                    owner,
                    executionOptions,
                    manager);

            // When there is no current history, the iterator ends at once and yields an empty
            // sequence rather than throwing.
            if (history != null)
                foreach (CustomerServiceLoggingMessage entry in history.GetAuditEntries())
                {
                    // A null Data dictionary is replaced by an empty one, so every lookup below
                    // misses and sets its variable to null. A missing key in a non-empty
                    // dictionary gives null in the same way, so absent metrics or dimensions
                    // become null cells.
                    Dictionary<string, object> data = entry.Data ?? new Dictionary<string, object>();

                    // These four keys feed the monitoring columns that follow the 40 entry
                    // properties in the row: the monitoring flag, metric name, metric value and
                    // unit of measure.
                    data.TryGetValue("draritix-is-monitoring", out object isMonitoring);
                    data.TryGetValue("draritix-metric-name", out object metricName);
                    data.TryGetValue("draritix-metric-value", out object metricValue);
                    data.TryGetValue("draritix-unit-of-measure", out object unitOfMeasure);

                    data.TryGetValue("draritix-service-name", out object serviceName);
                    data.TryGetValue("draritix-service-state", out object serviceTaskState);

                    // Twenty numbered name and value pairs are read here and written to the row as
                    // adjacent pairs in the same numeric order, taking up the last 40 cells.
                    data.TryGetValue("draritix-dimension1-name", out object dimension1Name);
                    data.TryGetValue("draritix-dimension1-value", out object dimension1Value);
                    data.TryGetValue("draritix-dimension2-name", out object dimension2Name);
                    data.TryGetValue("draritix-dimension2-value", out object dimension2Value);
                    data.TryGetValue("draritix-dimension3-name", out object dimension3Name);
                    data.TryGetValue("draritix-dimension3-value", out object dimension3Value);
                    data.TryGetValue("draritix-dimension4-name", out object dimension4Name);
                    data.TryGetValue("draritix-dimension4-value", out object dimension4Value);
                    data.TryGetValue("draritix-dimension5-name", out object dimension5Name);
                    data.TryGetValue("draritix-dimension5-value", out object dimension5Value);
                    data.TryGetValue("draritix-dimension6-name", out object dimension6Name);
                    data.TryGetValue("draritix-dimension6-value", out object dimension6Value);
                    data.TryGetValue("draritix-dimension7-name", out object dimension7Name);
                    data.TryGetValue("draritix-dimension7-value", out object dimension7Value);
                    data.TryGetValue("draritix-dimension8-name", out object dimension8Name);
                    data.TryGetValue("draritix-dimension8-value", out object dimension8Value);
                    data.TryGetValue("draritix-dimension9-name", out object dimension9Name);
                    data.TryGetValue("draritix-dimension9-value", out object dimension9Value);
                    data.TryGetValue("draritix-dimension10-name", out object dimension10Name);
                    data.TryGetValue("draritix-dimension10-value", out object dimension10Value);
                    data.TryGetValue("draritix-dimension11-name", out object dimension11Name);
                    data.TryGetValue("draritix-dimension11-value", out object dimension11Value);
                    data.TryGetValue("draritix-dimension12-name", out object dimension12Name);
                    data.TryGetValue("draritix-dimension12-value", out object dimension12Value);
                    data.TryGetValue("draritix-dimension13-name", out object dimension13Name);
                    data.TryGetValue("draritix-dimension13-value", out object dimension13Value);
                    data.TryGetValue("draritix-dimension14-name", out object dimension14Name);
                    data.TryGetValue("draritix-dimension14-value", out object dimension14Value);
                    data.TryGetValue("draritix-dimension15-name", out object dimension15Name);
                    data.TryGetValue("draritix-dimension15-value", out object dimension15Value);
                    data.TryGetValue("draritix-dimension16-name", out object dimension16Name);
                    data.TryGetValue("draritix-dimension16-value", out object dimension16Value);
                    data.TryGetValue("draritix-dimension17-name", out object dimension17Name);
                    data.TryGetValue("draritix-dimension17-value", out object dimension17Value);
                    data.TryGetValue("draritix-dimension18-name", out object dimension18Name);
                    data.TryGetValue("draritix-dimension18-value", out object dimension18Value);
                    data.TryGetValue("draritix-dimension19-name", out object dimension19Name);
                    data.TryGetValue("draritix-dimension19-value", out object dimension19Value);
                    data.TryGetValue("draritix-dimension20-name", out object dimension20Name);
                    data.TryGetValue("draritix-dimension20-value", out object dimension20Value);

                    // The width 86 is 40 entry properties, plus the 4 monitoring values and 2
                    // service values, plus 40 dimension cells. The level goes through
                    // DataBasicUtility.ConvertToString, and both IP addresses are turned into
                    // database strings only when they are not null.
                    yield return SparseArray.CreateWithPooling(owner, executionOptions, 86, sparseArrayPool,
                        entry.TimeOccurredUtc,
                        DataBasicUtility.ConvertToString(owner, executionOptions, entry.Level),
                        entry.MessageCode,
                        entry.DataContainerId,
                        entry.ProviderObjectId,
                        entry.BillingId,
                        entry.BillingPoolIdentityId,
                        entry.BillingReference,
                        entry.PoolIdentity,
                        entry.Partition,
                        entry.SessionId,
                        entry.UserMessageWithoutCode,
                        entry.LastNK,
                        entry.ApplicationNameVersion,
                        entry.ApplicationUser,
                        entry.GuiAction,
                        entry.GuiIpV6AddressExternal?.GetDatabaseString(false),
                        entry.GuiIpV6AddressInternal?.GetDatabaseString(false),
                        entry.GuiMachine,
                        entry.GuiModule,
                        entry.GuiModuleName,
                        entry.GuiModuleVersion,
                        entry.GuiOsUser,
                        entry.RefKey,
                        entry.RefTableCode,
                        entry.IsApplicationManaged,
                        entry.ShownToUser,
                        entry.LicenseCode,
                        entry.LicenseKeyIdentifier,
                        entry.Draretro,
                        entry.Iuid,
                        entry.ProviderName,
                        entry.SqlStatement,
                        entry.Parameters,
                        entry.LogonTimeUtc,
                        entry.MessageUid,
                        entry.ManagedThreadId,
                        entry.TaskId,
                        entry.RequestId,
                        entry.TraceId,
                        isMonitoring,
                        metricName,
                        metricValue,
                        unitOfMeasure,
                        serviceName,
                        serviceTaskState,
                        dimension1Name, dimension1Value,
                        dimension2Name, dimension2Value,
                        dimension3Name, dimension3Value,
                        dimension4Name, dimension4Value,
                        dimension5Name, dimension5Value,
                        dimension6Name, dimension6Value,
                        dimension7Name, dimension7Value,
                        dimension8Name, dimension8Value,
                        dimension9Name, dimension9Value,
                        dimension10Name, dimension10Value,
                        dimension11Name, dimension11Value,
                        dimension12Name, dimension12Value,
                        dimension13Name, dimension13Value,
                        dimension14Name, dimension14Value,
                        dimension15Name, dimension15Value,
                        dimension16Name, dimension16Value,
                        dimension17Name, dimension17Value,
                        dimension18Name, dimension18Value,
                        dimension19Name, dimension19Value,
                        dimension20Name, dimension20Value
                    );
                }
        }

        /// <summary>
        /// Yields each registered data source type with its options and the output of
        /// NdjsonOpenApiGenerator.Generate for that type.
        /// </summary>
        private static IEnumerable<(Type, NdjsonOpenApiOptions, string)> GetDataSources()
        {
            foreach ((Type type, Func<NdjsonOpenApiOptions> createOptions) in NdjsonOpenApiDataSources)
            {
                // The factory runs once per item on each enumeration. Each generated result is
                // therefore paired with the options instance that produced it, and enumerating
                // again creates new options and runs generation again.
                NdjsonOpenApiOptions options = createOptions();

                // The options are passed to the generator and also returned in the tuple, so
                // callers get the same instance the result was built from.
                yield return (type, options, NdjsonOpenApiGenerator.Generate(type, options, null));
            }
        }
    }
}
