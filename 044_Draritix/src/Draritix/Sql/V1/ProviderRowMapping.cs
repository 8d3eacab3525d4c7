using Draritix.Basics;

using System;
using System.Collections.Generic;
using System.Linq;
using System.Collections.Concurrent;

using Draritix.Data;


namespace Draritix.Sql.V1
{
    /// <summary>
    /// Maps provider-returned row position IDs (IDs of the SELECT output fields in the generated query, e.g.
    /// a subset or reordering of the ObjectDefinition columns) onto the ObjectDefinition layout (provider
    /// column ID = ObjectDefinition position) and pads rows to the full ObjectDefinition width when the
    /// provider sent fewer fields.
    ///
    /// Created once per data source fetch.
    /// </summary>
    internal sealed class ProviderRowMapping
    {
        /// <summary>
        /// Maps provider result position to ObjectDefinition position. Only matched fields are
        /// present.
        /// </summary>
        private readonly Dictionary<int, int> mappingFieldIds;

        private readonly int declaredFieldCount;

        /// <summary>
        /// True when every result field maps onto its own ObjectDefinition position and the provider
        /// returns as many fields as the ObjectDefinition declares.
        /// </summary>
        internal bool RowsPassThroughUnchanged
        {
            get;
        }

        /// <summary>
        /// Discretion mask belonging to the current fetch. Positions controlled by the mask are not copied
        /// from the provider row; their non-null mask values are written instead.
        /// </summary>
        internal DiscretionMask Mask
        {
            get;set;
        }


        /// <summary>
        /// Instances come only from Create, which validates the mapping before construction.
        /// </summary>
        private ProviderRowMapping(
            Dictionary<int, int> mappingFieldIds,
            int declaredFieldCount,
            bool rowsPassThroughUnchanged)
        {
            this.mappingFieldIds = mappingFieldIds;
            this.declaredFieldCount = declaredFieldCount;
            RowsPassThroughUnchanged = rowsPassThroughUnchanged;
        }

        /// <summary>
        /// Creates the mapping for one ObjectDefinition fetch. Every provider result field is located by name
        /// in the ObjectDefinition; a target position claimed by two result fields raises an error.
        /// </summary>
        internal static ProviderRowMapping Create(
            GlobalState               owner,
            ExecutionOptions          executionOptions,
            SqlExecutionStep          sqlExecutionStep,
            YieldedResultSet          fetchResult,
            DatabaseColumnDefinitionCollection resultFields,
            EntityFieldCollection     entityFields,
            DatabaseColumnDefinitionCollection objectDefinitionFields,
            ObjectDefinition          objectDefinition,
            string                    fullTableName,
            QueryObject               queryObject,
            ParameterList             parameters,
            string                    fieldNotInOutputMessageCode,
            string                    duplicateFieldMessageCode,
            string                    defaultParallelReadersMessageCode,
            string                    parallelReadersMessageCode)
        {
            // Names are matched with the SQL column comparer, so a result field differing only in
            // the way that comparer ignores still finds its position. Two entity fields with equal
            // names under that comparer make ToDictionary throw.
            var objectDefinitionFieldPositionsByName =
                entityFields
                .ToDictionary(
                    k => k.Value.FieldName,
                    v => v.Value.FieldId,
                    SqlUtility.ColumnNameComparer);

            var assignedTargetPositions = new Dictionary<int, string>(entityFields.Count);
            var mappingFieldIds = new Dictionary<int, int>(objectDefinitionFieldPositionsByName.Count);

            var rowsPassThroughUnchanged = true;

            foreach(var resultField in resultFields)
            {
                try
                {
                    // An unmatched field is logged and dropped. Its values are never copied into
                    // the widened row.
                    if (!objectDefinitionFieldPositionsByName.TryGetValue(resultField.Name, out var resultPosition))
                    {
                        DraritixTrace.WriteLine(
                            owner,
                            executionOptions,
                            $"Field '{resultField.Name}' not found in output.",
                            fieldNotInOutputMessageCode,
                            loggingLevel: LoggingLevel.Debug);

                        continue;
                    }

                    // This is keyed by the provider position, so each result field may appear only
                    // once. The value is the ObjectDefinition position the widening step writes
                    // to.
                    mappingFieldIds.AddSafe(
                        owner,
                        executionOptions,
                        resultField.Position,
                        resultPosition,
                        null,
                        "Map field IDs");

                    // Two result fields that resolve to the same ObjectDefinition position are
                    // rejected here, before the second name is recorded. The message names the
                    // position, both field names and the table.
                    if (assignedTargetPositions.TryGetValue(resultPosition, out var earlierFieldName))
                        throw new DraritixSqlException(
                            owner,
                            executionOptions,
                            duplicateFieldMessageCode,
                            StringifyFormat.FormatSafe(
                                ((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_sql_dse001_user_message_par4"),
                                new object[] { resultPosition, resultField.Name, earlierFieldName, fullTableName }));

                    try
                    {
                        assignedTargetPositions.AddSafe(
                            owner,
                            executionOptions,
                            resultPosition,
                            resultField.Name,
                            null,
                            "Seen defined entity field names");

                        // The row can only pass through when every matched field already sits at
                        // its own ObjectDefinition position. One moved field turns the flag off
                        // for the whole fetch.
                        rowsPassThroughUnchanged &= resultField.Position == resultPosition;
                    }
                    catch(Exception e)
                    {
                        // This adds context for a failure while recording the name, then rethrows.
                        // The outer catch adds further keys to the same exception.
                        e.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-sql-get-data-field-name-earlier", earlierFieldName);
                        throw;
                    }
                }
                catch(Exception e)
                {
                    // AddOrKeep leaves keys that are already present unchanged. Context attached
                    // by an inner handler therefore survives this second pass.
                    e.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-sql-get-data-query-object", queryObject?.ToString());
                    e.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-sql-get-data-parameters", parameters?.ToString());
                    e.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-sql-get-data-table-name", objectDefinition?.GetFullQualifiedName(owner, executionOptions, sqlExecutionStep));
                    e.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-sql-get-data-field-name", resultField.Name);
                    e.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-sql-get-data-field-name-origin", resultField.NameWithOrigin);

                    throw;
                }
            }

            // A page size of zero or less falls back to 100 rows.
            var pageSize =
                fetchResult.PageSize > 0
                    ? fetchResult.PageSize
                    : 100;

            // A missing partition count is treated as 0, which selects the default-readers
            // message.
            var maximumParallelThreads = fetchResult.MaximumNumberOfParallelPartitions ?? 0;

            if (maximumParallelThreads == 0)
            {
                DraritixTrace.WriteLine(
                    owner,
                    executionOptions,
                    $"Fetch data in 256 parallel threads with each a look ahead of {pageSize:N0} rows.",
                    defaultParallelReadersMessageCode,
                    LoggingLevel.Debug,
                    null,
                    null,
                    null,
                    pageSize);
            }
            else
            {
                DraritixTrace.WriteLine(
                    owner,
                    executionOptions,
                    $"Fetch data in {maximumParallelThreads:N0} parallel threads with each a look ahead of {pageSize:N0} rows.",
                    parallelReadersMessageCode,
                    LoggingLevel.Debug,
                    null,
                    null,
                    null,
                    maximumParallelThreads);
            }

            // The target width is the ObjectDefinition column count, not the number of result
            // fields. Rows from a provider that returns fewer fields get padded to this width.
            var declaredFieldCount = objectDefinitionFields.Count;

            // Fields skipped as not found do not clear the flag by themselves. They still count
            // toward resultFields.Count, so a count mismatch clears it here.
            rowsPassThroughUnchanged &=
                resultFields.Count == declaredFieldCount;

            return new ProviderRowMapping(
                mappingFieldIds,
                declaredFieldCount,
                rowsPassThroughUnchanged);
        }

        /// <summary>
        /// Returns the row as-is when it already has the declared ObjectDefinition width and no mask is set;
        /// otherwise widens it.
        /// </summary>
        internal ISparseArray EnsureDeclaredWidth(
            GlobalState owner,
            ExecutionOptions executionOptions,
            ISparseArray row,
            SparseArrayPool sparseArrayPool)
        {
            // A mask forces widening even at the declared width, because mask values must be
            // written into a fresh row.
            if (row.Length == declaredFieldCount
                && Mask is null)
            {
                return row;
            }

            return WidenToDeclaredWidth(owner, executionOptions, row, sparseArrayPool);
        }

        /// <summary>
        /// Copies the mapped values of the row into a new pooled row of the declared ObjectDefinition width
        /// and writes the non-null mask values onto the positions the mask controls.
        /// </summary>
        internal ISparseArray WidenToDeclaredWidth(
            GlobalState owner,
            ExecutionOptions executionOptions,
            ISparseArray row,
            SparseArrayPool sparseArrayPool)
        {
            // The pooled row capacity is the used count plus the mask entry count. For example, a
            // row with 5 used positions and a mask with 2 entries reserves 7 slots within a width
            // of declaredFieldCount.
            var maskControlValuesByPosition = Mask?.ValuesByPosition;

            // Reserve room for the used positions of the row plus the positions controlled by the mask.
            ISparseArray destination = SparseArray.CreateWithPooling(
                owner,
                executionOptions,
                row.UsedIndexesCount + (maskControlValuesByPosition?.Count ?? 0),
                declaredFieldCount,
                sparseArrayPool);

            // Only used positions are visited, so unset provider positions stay unset in the
            // destination.
            foreach(var position in row.GetUsedPositions())
                if (mappingFieldIds.TryGetValue(position, out var entityPosition))
                {
                    // A position the mask controls is never copied from the provider row, even
                    // when its mask value is null. A null mask value therefore leaves that
                    // position empty rather than keeping the provider value.
                    if (maskControlValuesByPosition?.ContainsKey(entityPosition) != true)
                        destination[entityPosition] = row[position];
                }

            if (maskControlValuesByPosition is not null)
            {
                // Mask values are written last, so they win over anything copied above for the
                // same position.
                foreach (var maskControlEntry in maskControlValuesByPosition)
                {
                    if (maskControlEntry.Value is not null)
                        destination[maskControlEntry.Key] = maskControlEntry.Value;
                }
            }

            return destination;
        }
    }
}
