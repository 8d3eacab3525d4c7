/*
 * Keeps a block's field metadata in step with the columns its query produces, turns transaction
 * identifiers into text, and records workbook cell edits as pending changes with per-field old and
 * new values. RefreshFields has ConstructSql describe the block's columns, then updates or adds
 * fields in column order and deletes leftover fields unless they still carry configuration.
 * RegisterPendingChange reads the edited row's metadata, normalizes date values and ignores edits
 * that change nothing. It then finds or creates a pending change and its changed-field record, and
 * drops both again when an edit restores the original value. GetNumberOfCellsInRange multiplies a
 * range's row and column counts.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Draritix.Basics;
using Draritix.Data;
using Draritix.Producer.Data;
using Draritix.Producer.Windows.Forms;

using Draritix.Producer.Control;

using Microsoft.Office.Interop.Excel;

namespace Draritix.Producer.Control
{
    public partial class Utility : UtilityBase
    {
        public void RefreshFields(GlobalState owner, ExecutionOptions executionOptions, ModelCache modelCache, iea_blocks_v block, bool allowLoadFromCache)
        {
            // Both checks run before the repository is touched, because blk_code, blk_id and
            // modelCache.Settings are read throughout the rest of the method.
            if (block == null)
            {
                throw new DraritixSystemException(owner, executionOptions, "itgenuty489", "The block is missing.");
            }

            if (modelCache == null)
            {
                throw new DraritixSystemException(owner, executionOptions, "itgenuty479", "The model is missing.");
            }

            // No view definition in extended table meta data? Then constructing the Sql returns no fields.
            DraritixTrace.WriteLine(owner, executionOptions, $"Refresh the fields on the block {block.blk_code}.", "itgenuct147");

            // The filter "0=1" matches no row, so the call serves only to describe columns. It
            // fills addedColumns, whose order sets the new sorting order, and allColumns, which is
            // searched when a formula field writes back into another column.
            ConstructSql(owner, executionOptions, modelCache, block, out _, out var addedColumns, out var allColumns, true, false, "0=1", allowLoadFromCache, true);

            var fields = ModelRepository.GetFields(owner, executionOptions, modelCache.Settings);

            // These are only this block's existing fields, in their current sorting order; they
            // are matched by name against the fresh column list below.
            var result = fields.Where(i => i.blk_id == block.blk_id).OrderBy(i => i.fid_sorting_order);

            // The lookup ignores case, so a column returned as "AMOUNT" matches an existing field
            // named "amount" instead of creating a duplicate.
            var resultByName = new Dictionary<string, iea_fields_v>(result.Count(), StringComparer.OrdinalIgnoreCase);

            // Collects the id of every field that is matched or created in the loop, so that the
            // fields absent from it can be identified afterwards as leftovers.
            var resultIds = new List<long>();

            foreach (var item in result)
            {
                resultByName.AddSafe(owner, executionOptions, item.fid_name, item);
            }

            var resultNames = StringifyFormat.JoinNull(", ", result.Select(i => i.fid_name));

            DraritixTrace.WriteLine(owner, executionOptions, $"The block currently has the following fields: {resultNames}.", "itgenuct148");

            // Sorting order restarts at 1 on each refresh and follows addedColumns, so three
            // columns get 1, 2 and 3 even if the old values had gaps.
            var sortingOrder = 1;

            foreach (var column in addedColumns.Values)
            {
                var isNewField = false;

                if (!resultByName.TryGetValue(column.Name, out var field))
                {
                    field = ModelRepository.AddField(owner, executionOptions, modelCache.Settings, block);
                    field.blk_id = block.blk_id;
                    field.fid_name = column.Name;
                    field.fid_sync_back_flag = true; // Sync back to database from this view
                    isNewField = true;
                }

                var syncBackFieldDataType = null as DatabaseColumn;

                // Only a formula field that syncs back into a different, named field takes its
                // data type from that other column; every other field takes it from its own
                // column.
                if (field.fid_expression_flag && field.fid_sync_back_flag && !string.IsNullOrEmpty(field.fid_expression_sync_back_field) && field.fid_expression_sync_back_field != field.fid_name)
                {
                    // Attaching e.g. a sequence check by database trigger from a formula column.
                    // Should be sent back to database, not the expression field.
                    if (allColumns != null && !allColumns.TryGetValue(field.fid_expression_sync_back_field, out syncBackFieldDataType) && !addedColumns.TryGetValue(field.fid_expression_sync_back_field, out syncBackFieldDataType))
                    {
                        // allColumns is searched first and addedColumns second. When allColumns is
                        // null both lookups are skipped, the type stays null and the check below
                        // rejects the field instead.
                        throw new ValidationException(owner, executionOptions, "itgenuty271", DataContext.Current.Translations.fenladex_uty271_msg_par3.FormatSafe(field.fid_expression_sync_back_field, field.fid_name, block.blk_code));
                    }

                    if (syncBackFieldDataType == null)
                    {
                        throw new ValidationException(owner, executionOptions, "itgenuty434", DataContext.Current.Translations.fenladex_uty434_msg_par1.FormatSafe(field.fid_expression_sync_back_field));
                    }

                    // A numeric write-back target needs both precision and scale, so a column with
                    // precision 10 and no scale is rejected.
                    if (syncBackFieldDataType.DatabaseDataType == "number")
                    {
                        if (!syncBackFieldDataType.Precision.HasValue ||
                            !syncBackFieldDataType.Scale.HasValue)
                        {
                            throw
                                new ValidationException(owner, executionOptions, "itgenuty272",
                                                        DataContext.Current.Translations.
                                                            fenladex_need_precision_scale_on_sync_back_field
                                                            .FormatSafe(syncBackFieldDataType.Name,
                                                                        block.blk_code));
                        }
                    }
                }
                else
                {
                    syncBackFieldDataType = column;
                }

                // The internal type is resolved in three steps: the column's database type, then
                // the type already stored on the field, and finally "varchar2".
                var internalDataType = syncBackFieldDataType.DatabaseDataType;

                if (string.IsNullOrEmpty(internalDataType))
                {
                    var exception =
                        new DraritixSystemException(
                            owner, executionOptions, "itgenuty337",
                            $"Warning, no database data type returned for {field.fid_name}.");

                    // The missing type is only reported here. The method then continues with the
                    // fallback, so a block can still be refreshed when a driver returns no type.
                    ApplicationErrorHelper.HandleUnexpectedException(owner, executionOptions, null, exception);

                    // Perhaps there is a default, so we need a resort.

                    internalDataType = field.fid_internal_datatype;
                }

                if (string.IsNullOrEmpty(internalDataType))
                {
                    DraritixTrace.WriteLine(owner, executionOptions,
                                             $"Warning, no database data type returned for {field.fid_name} even after resetting it to the original data type.",
                                             "itgenuct149", null, null, null, null, LoggingLevel.Warning);
                    internalDataType = "varchar2";
                }

                // Type, precision, scale and length are overwritten on every refresh, so hand
                // edits to them in the repository do not survive a refresh.
                field.fid_internal_datatype = internalDataType;

                field.fid_dotnet_datatype = syncBackFieldDataType.DotnetDataType;
                field.fid_precision = DataUtility.ConvertToLong(owner, executionOptions, syncBackFieldDataType.Precision);
                field.fid_scale = DataUtility.ConvertToLong(owner, executionOptions, syncBackFieldDataType.Scale);
                field.fid_max_length = DataUtility.ConvertToLong(owner, executionOptions, syncBackFieldDataType.MaximumLengthCharacters);
                // The label is filled in only for new fields or empty labels, so a label that was
                // set earlier is kept.
                if (isNewField || string.IsNullOrEmpty(field.fid_label_singular))
                {
                    field.fid_label_singular = syncBackFieldDataType.LabelSingularComposed;
                }

                // Read-only and sync-back settings come from the column only when the field is
                // created; existing fields keep their configured values.
                if (isNewField)
                {
                    field.fid_read_only_flag = !syncBackFieldDataType.UserChangeable;
                    field.fid_sync_back_flag = syncBackFieldDataType.InfluencesInsert;
                }

                field.fid_sorting_order = sortingOrder;
                // The id is recorded even for a field created just above, so new fields are not
                // treated as leftovers in the removal pass.
                resultIds.Add(field.fid_id);
                sortingOrder++;
            }

            // Remove fields that have become superfluous (from a renamed pivot column). 
            DraritixTrace.WriteLine(owner, executionOptions, "Remove fields that have become superfluous from the repository.", "itgenuct150");

            // Fields that matched no column, for example after a pivot column was renamed, are
            // deleted only if they have none of the checked settings. The first setting found
            // throws and stops the refresh, so a field with both a default value and an expression
            // reports only the default value.
            foreach (var item in resultByName.Values)
            {
                if (!resultIds.Contains(item.fid_id))
                {
                    // Every rejection shares the same message template and hint; only the detail
                    // naming the blocking setting changes.
                    var idPart1 = DataContext.Current.Translations.fenladex_uty480_msg_par2;
                    var idPart2 = DataContext.Current.Translations.fenladex_uty480_hint;
                    var idDetail = null as string;
                    var columnName = item.fid_name;

                    if (!string.IsNullOrEmpty(item.fid_default_value))
                    {
                        idDetail = DataContext.Current.Translations.fenladex_default_value;
                        throw new ValidationException(owner, executionOptions, "itgenuty480", idPart1.FormatSafe(columnName, idDetail), idPart2);
                    }

                    if (!string.IsNullOrEmpty(item.fid_expression))
                    {
                        idDetail = DataContext.Current.Translations.fenladex_expression;
                        throw new ValidationException(owner, executionOptions, "itgenuty481", idPart1.FormatSafe(columnName, idDetail), idPart2);
                    }

                    if (item.fid_expression_flag)
                    {
                        idDetail = DataContext.Current.Translations.fenladex_formula;
                        throw new ValidationException(owner, executionOptions, "itgenuty482", idPart1.FormatSafe(columnName, idDetail), idPart2);
                    }

                    if (item.fid_matrix_expression_flagSpecified)
                    {
                        idDetail = DataContext.Current.Translations.fenladex_matrix_expression;
                        throw new ValidationException(owner, executionOptions, "itgenuty483", idPart1.FormatSafe(columnName, idDetail), idPart2);
                    }

                    if (!string.IsNullOrEmpty(item.fid_list_code_field))
                    {
                        idDetail = DataContext.Current.Translations.fenladex_list_code_field;
                        throw new ValidationException(owner, executionOptions, "itgenuty484", idPart1.FormatSafe(columnName, idDetail), idPart2);
                    }

                    if (!string.IsNullOrEmpty(item.fid_list_sort_expression))
                    {
                        idDetail = DataContext.Current.Translations.fenladex_list_sort_expression;
                        throw new ValidationException(owner, executionOptions, "itgenuty485", idPart1.FormatSafe(columnName, idDetail), idPart2);
                    }

                    if (!string.IsNullOrEmpty(item.fid_list_source))
                    {
                        idDetail = DataContext.Current.Translations.fenladex_list_source;
                        throw new ValidationException(owner, executionOptions, "itgenuty486", idPart1.FormatSafe(columnName, idDetail), idPart2);
                    }

                    if (item.fid_replace_column_expressions_flag)
                    {
                        idDetail = DataContext.Current.Translations.fenladex_replace_column_expressions;
                        throw new ValidationException(owner, executionOptions, "itgenuty487", idPart1.FormatSafe(columnName, idDetail), idPart2);
                    }

                    if (!string.IsNullOrEmpty(item.fid_list_value_field))
                    {
                        idDetail = DataContext.Current.Translations.fenladex_list_value_field;
                        throw new ValidationException(owner, executionOptions, "itgenuty488", idPart1.FormatSafe(columnName, idDetail), idPart2);
                    }

                    ModelRepository.DeleteField(owner, executionOptions, modelCache.Settings, fields, item);
                }
            }
        }

        /// <summary>
        /// Gives a row's transaction identifier as text: DateTime values become an RFC 3339 date
        /// string and any other value goes through the generic string conversion.
        /// </summary>
        public string TransactionIdToString(GlobalState owner, ExecutionOptions executionOptions, object value)
        {
            if (value is DateTime)
            {
                var valueAsDateTime = (DateTime)value;
                return DataUtility.ToRfc3339DateString(owner, executionOptions, valueAsDateTime);
            }
            else
            {
                return DataBasicUtility.ConvertToString(owner, executionOptions, value);
            }
        }

        /// <summary>
        /// Registers the (new) value of a cell in a block.
        /// </summary>
        /// <param name="owner">The owner of the operation of the current request, for example the current view or application itself.</param>
        /// <param name="executionOptions">The Execution Options of the current request.</param>
        /// <param name="context">The system working context of the current request.</param>
        /// <param name="workbook">The workbook of the range.</param>
        /// <param name="target">The range to register the value change for.</param>
        /// <param name="oldValue">The old value of the cell.</param>
        /// <param name="newValue">The new value of the cell.</param>
        /// <param name="block">The block the cell is a part of.</param>
        /// <returns>The pending change just created or updated.</returns>
        public iea_pending_changes_v RegisterPendingChange(
            GlobalState owner, ExecutionOptions executionOptions,
            SystemWorkingContext context, Workbook workbook, Range target, object oldValue, object newValue,
            iea_blocks_v block)
        {
            // This check sits outside the try, so a missing context reaches the caller as an
            // exception rather than being handled and turned into null.
            if (context == null)
            {
                throw new DraritixSystemException(owner, executionOptions, "itgenuty499", "Context cannot be null.");
            }

            // Any failure from here on is passed to HandleUnexpectedException at failure level,
            // and the method then returns null.
            try
            {
                var modelCache = GetModelCache(owner, executionOptions, workbook, null, true, true);

                var pendingChange = null as iea_pending_changes_v;

                // The row metadata of the target cell supplies the primary key, last-updated
                // stamp, any existing pending change id, the field and the action. If none is
                // found, nothing is registered and null is returned.
                if (TryGetRowMetadata(owner, executionOptions, workbook, modelCache, block, target, out var pk, out var lastUpdated, out var pendingChangeId, out var field, out var pceAction))
                {
                    if (block == null)
                    {
                        throw new DraritixSystemException(owner, executionOptions, "itgenuty184", "Block cannot be null.");
                    }

                    if (field == null)
                    {
                        throw new DraritixSystemException(owner, executionOptions, "itgenuty185", $"Field object in block '{block.blk_code}' cannot be null.");
                    }

                    // Read-only blocks and fields that do not sync back are skipped quietly with a
                    // trace, not an error.
                    if (!block.blk_allow_update_flag)
                    {
                        DraritixTrace.WriteLine(owner, executionOptions, $"Block '{block.blk_code}' does not allow updating, so don't register a pending change.", "itgenuct151", null, block.blk_code);
                        return null;
                    }

                    if (field != null)
                    {
                        if (!field.fid_sync_back_flag)
                        {
                            DraritixTrace.WriteLine(owner, executionOptions, $"Field '{field.fid_name}' is not synced back to the database, so don't register a pending change.", "itgenuct152", null, field.fid_name);
                            return null;
                        }

                        // Get all pending changes for this instance and block. Do an update.
                        var pendingChanges = ModelRepository.GetPendingChanges(owner, executionOptions, modelCache.Settings);

                        // Deal with date pending changes that were already there:
                        if (field.fid_internal_datatype == "datetime" || field.fid_internal_datatype == "datetimeoffset")
                        {
                            // Both values are converted from the Excel date form first, so the
                            // comparison below sees two DateTime values.
                            oldValue = ConvertExcelDateToDateTime(owner, executionOptions, oldValue, true);
                            newValue = ConvertExcelDateToDateTime(owner, executionOptions, newValue, true);
                        }

                        // DetermineValueChanged also returns the normalized values, which replace
                        // oldValue and newValue in everything recorded below.
                        if (!DetermineValueChanged(owner, executionOptions, oldValue, newValue, field, out oldValue, out newValue))
                        {
                            // New value isn't different from old value, so no change to register.
                            return null;
                        }

                        if (pendingChangeId.HasValue)
                        {
                            // Try to find a previous pending change.
                            var variablePendingChanges = pendingChanges.Where(i => i.blk_id == block.blk_id && (decimal)i.pce_id == pendingChangeId.Value);
                            pendingChange = variablePendingChanges.FirstOrDefault();
                        }

                        var changedFields = null as List<iea_changed_fields_v>;
                        var changedField = null as iea_changed_fields_v;

                        if (pendingChange != null)
                        {
                            // Editing an existing pending change stamps it with the current user,
                            // the host name and the UTC time.
                            pendingChange.pce_last_changed_by = ApplicationHelper.UserLogonCodeWithDomain;
                            pendingChange.pce_last_changed_on = ApplicationHelper.FullHostName;
                            pendingChange.pce_last_date_of_change = DateTime.UtcNow;

                            changedFields = ModelRepository.GetChangedFields(owner, executionOptions, modelCache.Settings);
                            // At most one changed-field record per pending change and field is
                            // looked up, so repeated edits of one cell update the same record.
                            changedField = changedFields.Where(i => i.pce_id == pendingChange.pce_id && i.fid_id == field.fid_id).FirstOrDefault();

                            if (changedField == null)
                            {
                                // When another field of the same row was edited first, this field
                                // gets its own record, and the old value comes from this edit.
                                changedField = ModelRepository.AddChangedField(owner, executionOptions, modelCache.Settings, field, pendingChange);
                                changedField.cfd_old_value = oldValue;
                                changedField.cfd_new_value = newValue;
                            }
                            else
                            {
                                // If the new value equals the originally recorded old value, the
                                // edit is undone. For example, 5 changed to 7 and then back to 5
                                // deletes the record. Equals compares exact types, so a boxed 5
                                // and 5.0 do not count as equal.
                                if ((changedField.cfd_old_value == null && newValue == null)
                                    || (changedField.cfd_old_value != null && changedField.cfd_old_value.Equals(newValue)))
                                {
                                    ModelRepository.DeleteChangedField(owner, executionOptions, modelCache.Settings, changedFields, changedField);

                                    // Now also check whether the change registration itself needs to be removed.
                                    changedFields = ModelRepository.GetChangedFields(owner, executionOptions, modelCache.Settings);

                                    // Once the last changed field is gone, the pending change
                                    // itself is deleted, and the row metadata is rewritten with a
                                    // null pending change id so later edits start fresh.
                                    if (changedFields.Where(i => i.pce_id == pendingChange.pce_id).Count() == 0)
                                    {
                                        ModelRepository.DeletePendingChange(owner, executionOptions, modelCache.Settings, pendingChanges, (iea_pending_changes_v)pendingChange);
                                        pendingChange = null;

                                        // A working context is derived from the given one and
                                        // assigned back to the parameter. The using block disposes
                                        // it, and the workbook is unlocked before the metadata
                                        // cells are written.
                                        using (var contextX = context = Current.CreateSystemWorkingContext(owner, executionOptions, workbook, context))
                                        {
                                            context.EnsureWorkbookUnlocked(owner, executionOptions);
                                            SetDatabaseRowMetadata(owner, executionOptions, context, workbook, pk, lastUpdated, null, pceAction);
                                        }
                                    }
                                }
                                else
                                {
                                    // The first recorded old value is kept and only the new value
                                    // moves, so the record always spans from the original value to
                                    // the latest one.
                                    changedField.cfd_new_value = newValue;
                                }
                            }
                        }
                        else
                        {
                            // No pending change found: create pending change.
                            pendingChange = ModelRepository.AddPendingChange(owner, executionOptions, modelCache.Settings, block);

                            if (pk != null)
                            {
                                pendingChange.pce_action = iea_pending_changes_vPce_action.update;
                                pendingChange.pce_pk_value = pk;
                                pendingChange.pce_transaction_last_updated = lastUpdated;
                            }

                            changedField = ModelRepository.AddChangedField(owner, executionOptions, modelCache.Settings, field, pendingChange);
                            changedField.cfd_old_value = oldValue;
                            changedField.cfd_new_value = newValue;

                            var worksheet = target.Worksheet;

                            using (var contextX = context = Current.CreateSystemWorkingContext(owner, executionOptions, workbook, context))
                            {
                                SetDatabaseRowMetadata(owner, executionOptions, context, workbook, pk, lastUpdated, (decimal)pendingChange.pce_id, pceAction);
                            }
                        }
                    }
                }

                // Null is returned here when no row metadata was found, and also when an undo
                // removed the pending change.
                return pendingChange;
            }
            catch (Exception exception)
            {
                ApplicationErrorHelper.HandleUnexpectedException(owner, executionOptions, null, exception, false, null, true, null, LoggingLevel.Failure);
            }

            return null;
        }

        /// <summary>
        /// Gets the number of cells of a range.
        /// </summary>
        public long GetNumberOfCellsInRange(Range range)
        {
            // A null range counts as zero cells.
            if (range == null)
            {
                return 0;
            }

            // Casting to long before multiplying prevents overflow: a whole sheet of 1,048,576
            // rows by 16,384 columns gives 17,179,869,184, far beyond the int range.
            return ((long)range.Rows.Count) * range.Columns.Count;
        }
    }
}
