/*
 * Keeps the Excel add-in's field metadata and pending-change records in step with the workbook.
 * RefreshFields rebuilds a block's field list from the definitions returned by
 * Current.ConstructSql. When the user edits cells, DetermineChange splits the edited range into
 * single cells and follows their direct dependents. It then undoes the edit in Excel, records each
 * cell's old value and writes the new value back. Each cell that belongs to a block goes to
 * RegisterPendingChange, which creates, updates or removes pending-change and changed-field
 * records and writes the pending-change id into the row's comment text.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using Microsoft.Office.Interop.Excel;
using Draritix.Data;
using Draritix.Producer.Data;
using Draritix.Producer.Windows.Forms;
using Draritix.Producer.Windows.Forms.Integration;
using Draritix.Producer.Control.Integration;
using Helpers.Conversions;

namespace Draritix.Producer.Control
{
    /// <summary>
    /// $fenladexApiType = Technische Draritix API$
    /// Utility for the .NET Control for Microsoft Excel.
    /// </summary>
    public partial class Utility : global::Draritix.Producer.Windows.Forms.UtilityBase
    {
        /// <summary>
        /// $fenladexApiType = Technische Draritix API tot stand gebracht in Draritix Producer 6.5$
        /// Refreshes the set of fields for the given block based on the current metadata.
        /// </summary>
        /// <param name="modelCache">Model and settings cache.</param>
        /// <param name="block">Current block for which the fields must be refreshed.</param>
        public void RefreshFields(ModelCache modelCache, iea_blocks_v block)
        {
            ParameterList parameterList;
            Dictionary<string, FieldDefinition> schemaFieldDefinitions;
            Dictionary<string, FieldDefinition> recordFieldDefinitions;

            // Only the out parameters are used here: recordFieldDefinitions drives which fields
            // exist, and schemaFieldDefinitions is the first place to look for the type of a
            // sync-back target column.
            var getRecordSql =
                Current.ConstructSql(
                    modelCache,
                    block,
                    out parameterList,
                    out recordFieldDefinitions,
                    out schemaFieldDefinitions,
                    false,
                    false,
                    null,
                    false);

            var fields = Current.GetFields(modelCache.Settings);

            // Only fields of this block take part, in their current sorting order; a null sorting
            // order counts as zero.
            var sameBlockFields =
                (from q in fields
                 where q.blk_id == block.blk_id
                 orderby q.fid_sorting_order.GetValueOrDefault()
                 select q).ToList();

            var existingFieldsByFieldName = new Dictionary<string, iea_fields_v>();

            var handledFieldIds = new List<long>();


            foreach (var field in sameBlockFields)
            {
                // Dictionary.Add throws if two existing fields of the block share a name, so field
                // names must be unique per block.
                existingFieldsByFieldName.Add(field.fid_name, field);
            }

            // Sorting orders are reassigned in steps of 10 in the order of the record definitions,
            // so three definitions get 10, 20 and 30.
            int sortingOrder = 10;

            foreach (var recordFieldDefinition in recordFieldDefinitions.Values)
            {
                iea_fields_v field;

                // A definition with no matching existing field gets a new field row, with
                // sync-back switched on by default.
                if (!existingFieldsByFieldName.TryGetValue(recordFieldDefinition.Name, out field))
                {
                    field = Current.AddField(modelCache.Settings, block);

                    field.blk_id = block.blk_id;
                    field.fid_name = recordFieldDefinition.Name;

                    field.fid_sync_back_flag = true;
                }

                FieldDefinition schemaFieldDefinition = null;

                // Only an expression field that syncs back can take its type from another column;
                // every other field takes it from its own record definition.
                if (field.fid_expression_flag &&
                    field.fid_sync_back_flag)
                {
                    // A sync-back field that is empty or names the field itself counts as no
                    // redirect, and the field's own record definition is used.
                    if (!String.IsNullOrEmpty(field.fid_expression_sync_back_field) &&
                        field.fid_expression_sync_back_field != field.fid_name)
                    {
                        // The target column is looked up in the schema definitions first and then
                        // in the record definitions; if it is in neither, the refresh stops with a
                        // translated error naming the target, the field and the block code.
                        if (!schemaFieldDefinitions.TryGetValue(field.fid_expression_sync_back_field, out schemaFieldDefinition))
                        {
                            if (!recordFieldDefinitions.TryGetValue(field.fid_expression_sync_back_field, out schemaFieldDefinition))
                            {
                                throw new Exception(
                                    String.Format(
                                        DataContext.Current.Translations.fenladex_uty271_msg_par3,
                                        field.fid_expression_sync_back_field, field.fid_name, block.blk_code));
                            }
                        }

                        // A GEOMETRY sync-back target must carry both precision and scale,
                        // otherwise the refresh fails for the block.
                        if (schemaFieldDefinition.InternalDataType == "GEOMETRY" && (!schemaFieldDefinition.Precision.HasValue || !schemaFieldDefinition.Scale.HasValue))
                        {
                            throw new Exception(
                                String.Format(
                                    DataContext.Current.Translations.fenladex_need_precision_scale_on_sync_back_field,
                                    schemaFieldDefinition.Name, block.blk_code));
                        }
                    }
                    else
                    {
                        schemaFieldDefinition = recordFieldDefinition;
                    }
                }
                else
                {
                    schemaFieldDefinition = recordFieldDefinition;
                }

                // The type, precision, scale and maximum length are copied from the chosen
                // definition, and missing values become null.
                field.fid_internal_datatype = schemaFieldDefinition.InternalDataType;
                field.fid_precision = DataUtility.GetValueOrNull<long>(schemaFieldDefinition.Precision);
                field.fid_scale = DataUtility.GetValueOrNull<long>(schemaFieldDefinition.Scale);
                field.fid_max_length = DataUtility.GetValueOrNull<long>(schemaFieldDefinition.MaxLength);

                field.fid_sorting_order = sortingOrder;

                // New fields are recorded too, so the cleanup loop below only sees fields that
                // were in the block before the refresh.
                handledFieldIds.Add(field.fid_id);

                sortingOrder = sortingOrder + 10;
            }

            // Any field that existed before the refresh but matched no record definition is
            // deleted, so after the refresh the block's field list matches the definitions.
            foreach (var existingFieldPair in existingFieldsByFieldName.Values)
            {
                if (!handledFieldIds.Contains(existingFieldPair.fid_id))
                {
                    Current.DeleteField(modelCache.Settings, fields, existingFieldPair);
                }
            }
        }


        /// <summary>
        /// $fenladexApiType = Draritix specifiek$
        /// Registers a change in the given workbook for the pending changes table.
        /// </summary>
        /// <param name="workbook">Workbook containing the change.</param>
        /// <param name="target">Location of the change.</param>
        /// <param name="oldValue">Old value before the change.</param>
        /// <param name="newValue">New value after the change.</param>
        /// <param name="block">Block a iea_blocks_v.</param>
        /// <returns>Pending Change.</returns>
        public iea_pending_changes_v RegisterPendingChange(Workbook workbook, Range target, object oldValue,
            object newValue, iea_blocks_v block)
        {
            try
            {
                var modelCache = Current.GetModelCache(workbook);

                iea_pending_changes_v pendingChange = null;

                string primaryKeyValue;
                decimal? transactionLastUpdated;
                decimal? pendingChangeIdFromRow;

                iea_fields_v field;

                string commentText;

                // Anything that fails to resolve row metadata or a field for the cell is ignored,
                // and the method returns null.
                if (Current.TryGetRowMetadata(
                    workbook,
                    modelCache,
                    block,
                    target,
                    out primaryKeyValue,
                    out transactionLastUpdated,
                    out pendingChangeIdFromRow,
                    out field,
                    out commentText) &&
                    field != null)
                {
                    // Cells of fields that do not sync back never create pending changes.
                    if (!field.fid_sync_back_flag)
                    {
                        return null;
                    }

                    var pendingChanges = Current.GetPendingChanges(modelCache.Settings);

                    // DATE fields get both values converted from the Excel date form before the
                    // comparison, so old and new are compared as the same kind of value.
                    if (field.fid_internal_datatype == "DATE")
                    {
                        oldValue = Current.ConvertExcelDateToDateTime(oldValue);
                        newValue = Current.ConvertExcelDateToDateTime(newValue);
                    }

                    object oldValueNormalized;
                    object newValueNormalized;

                    // When the normalized values do not differ, no record is touched and null is
                    // returned; the normalized values are what get stored below.
                    if (!Current.DetermineValueChanged(oldValue, newValue, field, out oldValueNormalized,
                        out newValueNormalized))
                    {
                        return null;
                    }

                    // The row carries the id of any pending change already open for it; that id is
                    // resolved against the current pending changes.
                    if (pendingChangeIdFromRow != null)
                    {
                        var changesWithId = from q in pendingChanges where q.pce_id == pendingChangeIdFromRow select q;
                        pendingChange = changesWithId.FirstOrDefault();
                    }

                    // Existing pending change: its audit columns are refreshed with the current
                    // user, host and time, and then the per-field change record is looked up.
                    if (pendingChange != null)
                    {
                        pendingChange.pce_last_changed_by = Current.UserNameWithDomain;
                        pendingChange.pce_last_changed_on = Current.FullHostName;
                        pendingChange.pce_last_date_of_change = DateTime.Now;

                        var changedFields = Current.GetChangedFields(modelCache.Settings);

                        var changedFieldChanges =
                            from q in changedFields
                            where (q.pce_id == pendingChange.pce_id && q.fid_id == field.fid_id)
                            select q;

                        var pendingChangeChanges = changedFieldChanges.FirstOrDefault();
                        // First edit of this field within the pending change: both the original
                        // value and the new value are stored.
                        if (pendingChangeChanges == null)
                        {
                            pendingChangeChanges = Current.AddChangedField(modelCache.Settings, field, pendingChange);

                            // Old value from database.
                            pendingChangeChanges.cfd_old_value = oldValueNormalized;

                            // New value from Excel.
                            pendingChangeChanges.cfd_new_value = newValueNormalized;
                        }
                        else
                        {
                            // The stored old value is kept, and only the new value moves, unless
                            // the new value equals that original. For example, a database value of
                            // 5 edited to 7 stores old 5 and new 7; editing it back to 5 leads to
                            // the else branch.
                            if (!(pendingChangeChanges.cfd_old_value == null && newValueNormalized == null) &&
                                !(pendingChangeChanges.cfd_old_value != null &&
                                  pendingChangeChanges.cfd_old_value.Equals(newValueNormalized)))
                            {
                                // New and different value before save.

                                // New value from Excel.
                                pendingChangeChanges.cfd_new_value = newValueNormalized;
                            }
                            else
                            {
                                // A field edited back to its original value no longer counts as a
                                // change, so its record is removed and the list is fetched again
                                // to count what remains.
                                Current.DeleteChangedField(modelCache.Settings, changedFields, pendingChangeChanges);

                                changedFields = Current.GetChangedFields(modelCache.Settings);

                                var changedFieldsWithPendingChange =
                                    from q in changedFields where (q.pce_id == pendingChange.pce_id) select q;

                                int count = changedFieldsWithPendingChange.Count();

                                // With no changed fields left, the pending change is deleted and
                                // null is returned. If other fields are still changed, the pending
                                // change stays and is returned.
                                if (count == 0)
                                {
                                    Current.DeletePendingChange(modelCache.Settings, pendingChanges, pendingChange);

                                    pendingChange = null;

                                    // The workbook is unprotected and protected again only if
                                    // SystemCurrentlyWorking was not already set. When the flag is
                                    // set, the operation that set it keeps control of protection.
                                    bool protectWhileWaiting = false;

                                    if (!Current.SystemCurrentlyWorking)
                                    {
                                        protectWhileWaiting = true;

                                        Current.SystemCurrentlyWorking = true;

                                        Current.UnprotectWorkbook(workbook);
                                    }

                                    try
                                    {
                                        // The row's comment is rewritten with a null
                                        // pending-change id, so the next edit on this row starts a
                                        // new pending change.
                                        Current.SetCommentText(primaryKeyValue, transactionLastUpdated, (decimal?)null,
                                            commentText);
                                    }
                                    finally
                                    {
                                        if (protectWhileWaiting)
                                        {
                                            Current.SystemCurrentlyWorking = false;

                                            Current.ProtectWorkbook(workbook);
                                        }
                                    }
                                }
                            }
                        }
                    }
                    else
                    {
                        // No open pending change for the row: a new one is created for the block.
                        pendingChange = Current.AddPendingChange(modelCache.Settings, block);

                        // A row with a primary key is marked as an update of that key, together
                        // with its transaction timestamp. A row without a key keeps whatever
                        // action AddPendingChange set.
                        if (primaryKeyValue != null)
                        {
                            pendingChange.pce_action = iea_pending_changes_vPce_action.Update;
                            pendingChange.pce_pk_value = primaryKeyValue;
                            pendingChange.pce_transaction_last_updated = Convert.ToInt64(transactionLastUpdated.Value);
                        }

                        var changedField = Current.AddChangedField(modelCache.Settings, field, pendingChange);

                        // Old value from database.
                        changedField.cfd_old_value = oldValueNormalized;

                        // New value from Excel.
                        changedField.cfd_new_value = newValueNormalized;

                        // Same protection handling as above: the finally block resets the flag and
                        // protects the workbook again even if writing the comment throws.
                        bool protectWhileWaiting = false;

                        if (!Current.SystemCurrentlyWorking)
                        {
                            protectWhileWaiting = true;

                            Current.SystemCurrentlyWorking = true;

                            Current.UnprotectWorkbook(workbook);
                        }

                        try
                        {
                            // The new pending-change id is written into the row's comment, so
                            // later edits on the same row reuse this pending change.
                            Current.SetCommentText(primaryKeyValue, transactionLastUpdated, (decimal?)pendingChange.pce_id,
                                commentText);
                        }
                        finally
                        {
                            if (protectWhileWaiting)
                            {
                                Current.SystemCurrentlyWorking = false;

                                Current.ProtectWorkbook(workbook);
                            }
                        }
                    }
                }

                return pendingChange;
            }
            catch (Exception e)
            {
                // Any failure is passed to HandleUnexpectedException, and the method then returns
                // null instead of throwing.
                bool throwNewException = Current.HandleUnexpectedException(e,
                    true,
                    null,
                    false,
                    null);
            }

            return null;
        }

        /// <summary>
        /// $fenladexApiType = Technische Draritix API tot stand gebracht in Draritix Producer 7.0$
        /// Determines whether the Excel change must be inspected for synchronization.
        /// </summary>
        /// <param name="target">Changed Excel 'Range'</param>
        public void DetermineChange(Range target)
        {
            var worksheet = target.Worksheet;
            Workbook workbook = worksheet.Parent;

            try
            {
                var modelCache = Current.GetModelCache(workbook);

                List<CellSnapshot> targetsToInspect =
                    new List<CellSnapshot>();

                // The workbook stays unprotected while the edit is undone and re-applied; the
                // finally block protects it again in every case.
                Current.UnprotectWorkbook(workbook);

                // Only ranges with fewer than 1000 cells are processed. For example, 10 rows by 50
                // columns (500 cells) are inspected, while 20 by 50 (1000) are rejected.
                if (target.Rows.Count * target.Columns.Count <
                    1000)
                {
                    CollectDependentCells(targetsToInspect, target);
                }
                else
                {
                    // A rejected edit is undone before the error is thrown, so the sheet goes back
                    // to its state before the paste.
                    Globals.ThisAddIn.Application.Undo();

                    Current.ProtectWorkbook(workbook);

                    throw new Exception(Draritix.Producer.Data.DataContext.Current.Translations
                        .fenladex_copy_pasting_multiple_rows_columns_not_supported);
                }

                // Changes are done in the COM component, which does not always return the proper value.
                // Undo and reenter via VSTO.
                Globals.ThisAddIn.Application.Undo();

                for (int i = 0; i < targetsToInspect.Count; i = i + 1)
                {
                    CellSnapshot synchronizationTarget = targetsToInspect[i];

                    // After the undo, each cell holds its value from before the edit, which
                    // becomes the old value to register.
                    synchronizationTarget.OldValue = synchronizationTarget.TargetRange.Value2;
                }

                for (int i = 0; i < targetsToInspect.Count; i = i + 1)
                {
                    CellSnapshot synchronizationTarget = targetsToInspect[i];

                    // The new content is written back as a formula when possible and as a plain
                    // value otherwise, the same way it was read.
                    try
                    {
                        synchronizationTarget.TargetRange.Formula = synchronizationTarget.NewValue;
                    }
                    catch (Exception)
                    {
                        synchronizationTarget.TargetRange.Value2 = synchronizationTarget.NewValue;
                    }

                    // Cells outside any block are re-applied but not registered. For cells in a
                    // block, the new value is read from the cell after it is re-applied.
                    var block = Current.GetBlockFromExcelRange(modelCache, synchronizationTarget.TargetRange);

                    if (block != null)
                    {
                        Current.RegisterPendingChange(workbook, synchronizationTarget.TargetRange,
                            synchronizationTarget.OldValue, synchronizationTarget.TargetRange.Value2, block);
                    }
                }
            }
            catch (Exception)
            {
                throw;
            }
            finally
            {
                Current.ProtectWorkbook(workbook);
            }
        }

        /// <summary>
        /// $fenladexApiType = Draritix interne plomberie$
        /// Flattens an Excel range and its dependent cells into a list of single-cell Excel ranges.
        /// </summary>
        /// <param name="targetsToInspect">Targets.</param>
        /// <param name="excelRange">Excel range.</param>
        private void CollectDependentCells(List<CellSnapshot> targetsToInspect, Range excelRange)
        {
            try
            {
                // Excel range indexers are 1-based and relative to the range, so [1, 1] is its
                // top-left cell.
                for (int row = 1; row <= excelRange.Rows.Count; row++)
                {
                    for (int column = 1; column <= excelRange.Columns.Count; column++)
                    {
                        Range newTarget = excelRange[row, column];

                        CellSnapshot synchronizationTarget = new CellSnapshot();

                        synchronizationTarget.TargetRange = newTarget;

                        // The Formula is captured so formulas survive the undo and re-apply; if
                        // reading it throws, Value2 is used instead.
                        try
                        {
                            synchronizationTarget.NewValue = newTarget.Formula;
                        }
                        catch (Exception)
                        {
                            synchronizationTarget.NewValue = newTarget.Value2;
                        }

                        targetsToInspect.Add(synchronizationTarget);

                        try
                        {
                            // Each direct dependent is added recursively with its own dependents.
                            // A cell reached along several paths is added once per path.
                            foreach (Range dependent in newTarget.DirectDependents.Cells)
                            {
                                Point3d dependentLocation = Current.GetPointFromExcelRange(dependent);
                                Point3d targetLocation = Current.GetPointFromExcelRange(newTarget);

                                // A dependent at the same location as its source is treated as a
                                // circular reference. This exception is not a COMException, so the
                                // catch below does not stop it.
                                if (dependentLocation == targetLocation)
                                {
                                    throw new Exception(String.Format(
                                        Draritix.Producer.Data.DataContext.Current.Translations
                                            .fenladex_circular_ref_in_column_registering_pending_change,
                                        dependent.Address[Missing.Value, Missing.Value,
                                            XlReferenceStyle.xlA1, Missing.Value, Missing.Value]));
                                }

                                CollectDependentCells(targetsToInspect, dependent);
                            }
                        }
                        catch (COMException)
                        {
                        }
                    }
                }
            }
            catch (Exception)
            {
                throw;
            }
        }
    }
}
