/*
 * Clears downloaded data out of an Excel workbook model, publishes a model under a new file name,
 * expands column expressions in field values, and maps a block's cube to the cells where its rows
 * and columns begin and end. RemoveFactsFromModelCore does the clearing. For each active, laid-out
 * block it shrinks a copy of the block's cube along the repeat axis and passes the old and new
 * cube to AdjustBlockDimensions. It then wipes block bounds, changed fields, pending changes,
 * parameter values and model stamps, and saves the repository. RemoveFactsFromModel and
 * PublishToNewModel both call it with the shared isInitializationStarted flag raised, and both
 * lower it in a finally block. The edge helpers choose MinPoint or MaxPoint of a Cube from the
 * turning method and the block's repeat axis and direction.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows.Forms;
using Draritix.Basics;
using Draritix.Producer.Data;
using Draritix.Producer.Windows.Forms;
using Draritix.Data;

namespace Draritix.Producer.Control
{
    /// <summary>Utility functions for Draritix Producer Control.</summary>
    public partial class Utility : UtilityBase
    {
        /// <summary>
        /// Remove the facts (downloaded data) from the workbook.
        /// </summary>
        /// 
        /// <param name="owner">Governing object holding tracing configuration.</param>
        /// <param name="executionOptions">Execution options to apply.</param>
        /// <param name="workbook">The Excel workbook.</param>
        private void RemoveFactsFromModelCore(
          GlobalState owner,
          ExecutionOptions executionOptions,
          Microsoft.Office.Interop.Excel.Workbook workbook)
        {
            // Runs in two phases inside one working context. First it resizes every active block
            // that has been laid out, using the bounds stored on the block. Then it resets the
            // stored state of all blocks and of the model and saves the repository. It has no
            // guard of its own; both public callers set isInitializationStarted around it.
            DraritixTrace.WriteLine(
              owner, executionOptions, $"Remove downloaded facts from workbook.", "itgenuct217");

            // 2022-08-17 112650
            // Workbook was loaded outside the context.

            ModelCache modelCache = GetModelCache(owner, executionOptions, workbook, null, true, true);

            // The context is disposed when the using block ends, so every resize and the final
            // SaveWorkbookRepository happen while it is alive. The workbook is unlocked before any
            // block is touched.
            using (SystemWorkingContext context = Current.CreateSystemWorkingContext(owner, executionOptions, workbook, null))
            {
                context.EnsureWorkbookUnlocked(owner, executionOptions);

                List<iea_blocks_v> blocks = ModelRepository.GetBlocks(owner, executionOptions, modelCache.Settings);

                // Only active blocks are processed, sorted by download order with ties broken by
                // block code. This keeps the sequence of resizes deterministic, which matters
                // because AdjustBlockDimensions receives the full blocks list each time.
                foreach (iea_blocks_v block in blocks
                        .Where(q => q.blk_active_flag)
                        .OrderBy(on => on.blk_download_order)
                        .ThenBy(block => block.blk_code))
                {
                    // A null blk_has_done_layout counts as false, so such blocks are skipped and
                    // keep their cube unchanged.
                    if (!(block.blk_has_done_layout ?? false))
                    {
                        continue;
                    }

                    Cube outerBorder = GetOuterBorderFromBlock(owner, executionOptions, block);

                    // outerBorder keeps the block's current extent, while the clone is cut down
                    // below. Both cubes are handed to AdjustBlockDimensions.
                    Cube startingCube = outerBorder.Clone(owner, executionOptions);

                    // Stays -1 if blk_repeat_rows_along matches none of X, Y or Z, which makes the
                    // check after the second switch throw.
                    long extendOrRemoveAmount             = -1L;

                    switch (block.blk_repeat_rows_along)
                    {
                        // The amount is the number of data cells between the two borders along the
                        // repeat axis. For example, min x 2, max x 9 and borders of 1 and 0 give 9
                        // - 2 - 1 - 0 + 1 = 7. Calling .Value throws InvalidOperationException if
                        // the stored bound is null.
                        case iea_blocks_vBlk_repeat_rows_along.X:
                            // Hardening for multiple changes after revert.
                            extendOrRemoveAmount = block.blk_current_max_x.Value - block.blk_current_min_x.Value
                                                   - block.blk_border_width_left - block.blk_border_width_right + 1;

                            break;

                        // Example: min y 5, max y 14, top border 1 and bottom border 1 give 14 - 5
                        // - 1 - 1 + 1 = 8 rows of data.
                        case iea_blocks_vBlk_repeat_rows_along.Y:
                            // Hardening for multiple changes after revert.
                            extendOrRemoveAmount = block.blk_current_max_y.Value - block.blk_current_min_y.Value
                                                   - block.blk_border_width_top - block.blk_border_width_bottom + 1;

                            break;
                        // Z is the sheet axis, so the behind and front borders play the role of
                        // the edge widths here.
                        case iea_blocks_vBlk_repeat_rows_along.Z:
                            // Hardening for multiple changes after revert.
                            extendOrRemoveAmount = block.blk_current_max_z.Value - block.blk_current_min_z.Value
                                                   - block.blk_border_width_behind - block.blk_border_width_front + 1;

                            break;
                    }

                    // Set when any Excel table (list object) on any worksheet overlaps this block.
                    // It is used below to keep a zero amount from leaving the block untouched.
                    bool blockContainsOtherBlocks = false;

                    foreach (Microsoft.Office.Interop.Excel.Worksheet sheet in workbook.Worksheets)
                    {
                        foreach (dynamic table in sheet.ListObjects)
                        {
                            Microsoft.Office.Interop.Excel.Range tableRange = table.Range;

                            // The table's third coordinate is its sheet position with hidden
                            // sheets left out, so it can be compared with the block's Z bounds.
                            long index = GetZFromExcelWorksheetExcludeHidden(owner, executionOptions, workbook, tableRange.Worksheet.Index);

                            // The cube starts at the table's top-left cell, and its far corner is
                            // that cell plus the column and row counts. For example, a table at
                            // column 2 with 3 columns spans X 2 to 5. Both Z values are the same
                            // sheet index.
                            Cube tableCube = new Cube(
                              Convert.ToInt64(tableRange.Column), 
                              Convert.ToInt64(tableRange.Row),
                              index,
                              Convert.ToInt64(tableRange.Column) + Convert.ToInt64(tableRange.Columns.Count), 
                              Convert.ToInt64(tableRange.Row) + Convert.ToInt64(tableRange.Rows.Count),
                              index);

                            // The test only runs once the block has a current min x. The first
                            // overlap found ends the inner loop, and the check at 108 then ends
                            // the sheet loop.
                            if (block.blk_current_min_x != null && Intersects(owner, executionOptions, block, tableCube))
                            {
                                blockContainsOtherBlocks = true;

                                break;
                            }
                        }

                        if (blockContainsOtherBlocks)
                        {
                            break;
                        }
                    }

                    // A block that holds a table but has zero data cells is still cut by one cell.
                    if (blockContainsOtherBlocks && extendOrRemoveAmount == 0)
                    {
                        extendOrRemoveAmount = 1;
                    }

                    // With LeftToRight, data grows from the minimum edge, so the maximum edge is
                    // pulled in. Otherwise the minimum edge is pushed forward. Example: axis Y,
                    // LeftToRight, outer Y 3 to 20 and an amount of 8 give a starting cube of Y 3
                    // to 12.
                    switch (block.blk_repeat_rows_along)
                    {
                        case iea_blocks_vBlk_repeat_rows_along.X:

                            if (block.blk_repeat_rows_direction == iea_blocks_vBlk_repeat_rows_direction.LeftToRight)
                            {
                                startingCube.MaxPoint.X -= extendOrRemoveAmount;
                            }
                            else
                            {
                                startingCube.MinPoint.X += extendOrRemoveAmount;
                            }

                            break;

                        case iea_blocks_vBlk_repeat_rows_along.Y:

                            if (block.blk_repeat_rows_direction == iea_blocks_vBlk_repeat_rows_direction.LeftToRight)
                            {
                                startingCube.MaxPoint.Y -= extendOrRemoveAmount;
                            }
                            else
                            {
                                startingCube.MinPoint.Y += extendOrRemoveAmount;
                            }

                            break;

                        case iea_blocks_vBlk_repeat_rows_along.Z:

                            if (block.blk_repeat_rows_direction == iea_blocks_vBlk_repeat_rows_direction.LeftToRight)
                            {
                                startingCube.MaxPoint.Z -= extendOrRemoveAmount;
                            }
                            else
                            {
                                startingCube.MinPoint.Z += extendOrRemoveAmount;
                            }

                            break;
                    }

                    // The cube may already have been moved above, but the throw stops it from ever
                    // reaching AdjustBlockDimensions. A negative amount comes from an unmatched
                    // repeat axis (-1) or from stored bounds narrower than the borders.
                    if (extendOrRemoveAmount < 0)
                    {
                        throw new DraritixSystemException(
                          owner, executionOptions, "itgenuty168",
                          "Number of rows cannot be less than 0.");
                    }

                    // Receives both the untouched outer border and the reduced cube, plus the
                    // whole blocks list and the open context.
                    AdjustBlockDimensions(
                      owner, executionOptions, context, modelCache, workbook, blocks, block, outerBorder, startingCube);
                }

                // Reset all settings.
                DraritixTrace.WriteLine(
                  owner, executionOptions, $"Reset settings of all blocks.", "itgenuct218");

                // Every block is reset, including inactive ones and those skipped above. Because
                // blk_has_done_layout becomes false, a second call to this method skips all of
                // them at 48.
                foreach (iea_blocks_v block in blocks)
                {
                    block.blk_current_min_x = null;
                    block.blk_current_min_y = null;
                    block.blk_current_min_z = null;
                    block.blk_current_max_x = null;
                    block.blk_current_max_y = null;
                    block.blk_current_max_z = null;
                    block.blk_last_transaction_seen = null;
                    block.blk_has_done_layout = false;
                }

                /* 2022-11-05 120719
                 *
                 * Most likely the process of deleting all entries of a savepoint isn't entirely clear!!!
                 * */
                List<iea_changed_fields_v> changedFields = ModelRepository.GetChangedFields(owner, executionOptions, modelCache.Settings);

                // The loop runs over an array copy, and the list itself is passed to
                // DeleteChangedField. This keeps enumeration valid if the delete alters that list.
                foreach (iea_changed_fields_v field in changedFields
                        .ToArray())
                {
                    ModelRepository.DeleteChangedField(owner, executionOptions, modelCache.Settings, changedFields, field);
                }

                List<iea_pending_changes_v> pendingChanges = ModelRepository.GetPendingChanges(owner, executionOptions, modelCache.Settings);

                // The same snapshot pattern is used for pending changes, whose list is also passed
                // into each delete.
                foreach (iea_pending_changes_v pendingChange in pendingChanges
                        .ToArray())
                {
                    ModelRepository.DeletePendingChange(owner, executionOptions, modelCache.Settings, pendingChanges, pendingChange);
                }

                // 2025-03-26 091828
                // Also back to defaults for reproducibility and required for some checks. A bad thing?
                foreach (iea_parameters_v parameter in ModelRepository.GetParameters(owner, executionOptions, modelCache.Settings))
                {
                    // Only the current value is cleared. Nothing else on the parameter is changed.
                    parameter.prr_current_value = null;
                }

                // The model's download, upload and update stamps are cleared, and the
                // asked-for-parameters flag is reset to false.
                iea_models_v model = ModelRepository.GetModel(owner, executionOptions, modelCache.Settings);

                model.mdl_date_last_downloaded = null;
                model.mdl_date_last_uploaded = null;
                model.mdl_last_updated_by = null;
                model.mdl_last_updated_on = null;
                model.mdl_date_last_updated = null;
                model.mdl_already_asked_for_parameters_flag = false;

                // Persists all of the resets above. It runs inside the using block so the context
                // is still open.
                SaveWorkbookRepository(owner, executionOptions, context, workbook);
            }
        }

        /// <summary>
        /// Remove the facts (downloaded data) from the workbook.
        /// </summary>
        /// <param name="owner">The owner.</param>
        /// <param name="executionOptions">The execution options.</param>
        /// <param name="workbook">The workbook.</param>
        public void RemoveFactsFromModel(
          GlobalState owner,
          ExecutionOptions executionOptions,
          Microsoft.Office.Interop.Excel.Workbook workbook)
        {
            try
            {
                // The flag stays raised for the whole clearing. The finally block lowers it even
                // when the core method throws.
                isInitializationStarted = true;

                RemoveFactsFromModelCore(owner, executionOptions, workbook);

            }
            finally
            {
                isInitializationStarted = false;
            }
        }

        /// <summary>
        /// Publish this model in a new workbook.
        /// </summary>
        /// <param name="owner">Governing object holding tracing configuration.</param>
        /// <param name="executionOptions">The execution options.</param>
        /// <param name="workbook">The Excel workbook.</param>
        public void PublishToNewModel(
          GlobalState owner,
          ExecutionOptions executionOptions,
          Microsoft.Office.Interop.Excel.Workbook workbook)
        {
            // Acts only when the workbook already has a full name and the user confirms Excel's
            // Save As dialog. Dialog.Show returns false on cancel, and the thirty Type.Missing
            // values fill the dialog's optional arguments. Any exception still lets the finally
            // block lower isInitializationStarted.
            DraritixTrace.WriteLine(
              owner, executionOptions, "Publishing workbook to new model.", "itgenuct219");

            try
            {
                // Captured before the dialog so it can be compared with the name after saving.
                string originalFullName = workbook.FullName;

                if (!string.IsNullOrEmpty(originalFullName)
                    && Globals.ThisAddIn.Application.Dialogs[global::Microsoft.Office.Interop.Excel.XlBuiltInDialog.xlDialogSaveAs].Show(
                      Type.Missing, Type.Missing, Type.Missing, Type.Missing, Type.Missing, Type.Missing,
                      Type.Missing, Type.Missing, Type.Missing, Type.Missing, Type.Missing, Type.Missing,
                      Type.Missing, Type.Missing, Type.Missing, Type.Missing, Type.Missing, Type.Missing,
                      Type.Missing, Type.Missing, Type.Missing, Type.Missing, Type.Missing, Type.Missing,
                      Type.Missing, Type.Missing, Type.Missing, Type.Missing, Type.Missing, Type.Missing))
                {
                    // If the name did not change, letter case aside, the user saved over the same
                    // file. Removing facts would then wipe the source model, so a validation error
                    // is raised instead.
                    if (string.Equals(workbook.FullName, originalFullName, StringComparison.OrdinalIgnoreCase))
                    {
                        throw new ValidationException(
                            owner, 
                            executionOptions, 
                            "itgenuty018",
                            DataContext.Current.Translations.fenladex_cannot_publish_to_same_file_error);
                    }

                    // Workbook object seems dead.
                    workbook = Globals.ThisAddIn.Application.ActiveWorkbook;

                    // The flag is raised only after a new copy exists. The finally block lowers it
                    // on every path, including the validation error above.
                    isInitializationStarted = true;
                    RemoveFactsFromModelCore(owner, executionOptions, workbook);

                    // The freshly published copy is closed after its facts have been removed, with
                    // true passed as the last argument.
                    CloseWorkbook(owner, executionOptions, workbook, true);
                }
            }
            finally
            {
                isInitializationStarted = false;
            }
        }

        /// <summary>
        /// Replace column expressions with their value.
        /// </summary>
        /// <param name="owner">The owner.</param>
        /// <param name="executionOptions">The execution options.</param>
        /// <param name="blocks">The blocks.</param>
        /// <param name="fields">The fields.</param>
        /// <param name="block">The block.</param>
        /// <param name="blockDimensions">The block dimensions.</param>
        /// <param name="resultTable">The table.</param>
        /// <param name="modelCache">The model cache.</param>
        /// <param name="workbook">The workbook.</param>
        /// <param name="fieldValue">The field value.</param>
        /// <param name="field">The field.</param>
        /// <param name="currentColumn">The current column.</param>
        /// <param name="currentRow">The current row.</param>
        /// <param name="currentSheet">The current sheet.</param>
        /// <param name="parameters">The parameters.</param>
        /// <returns>The enriched object.</returns>
        public string ReplaceColumnExpressions(
          GlobalState owner,
          ExecutionOptions executionOptions,
          Dictionary<string, iea_blocks_v> blocks,
          List<iea_fields_v> fields,
          iea_blocks_v block,
          Dictionary<string, Cube> blockDimensions,
          ResultSet resultTable,
          ModelCache modelCache,
          Microsoft.Office.Interop.Excel.Workbook workbook,
          object fieldValue,
          iea_fields_v field,
          long currentColumn,
          long currentRow,
          long currentSheet,
          ColumnExpressionMode mode,
          ParameterList parameters)
        {
            // Each required argument gets its own null check and error code. mode and parameters
            // are not checked. A null fieldValue is not an error and yields null, and a value of
            // any non-string type raises a ValidationException.
            if (blocks == null)
            {
                throw new DraritixSystemException(owner, executionOptions, "itgenuty169", "Blocks cannot be null.");
            }

            if (block == null)
            {
                throw new DraritixSystemException(owner, executionOptions, "itgenuty170", "Block cannot be null.");
            }

            if (fields == null)
            {
                throw new DraritixSystemException(owner, executionOptions, "itgenuty171", "Fields cannot be null.");
            }

            if (blockDimensions == null)
            {
                throw new DraritixSystemException(owner, executionOptions, "itgenuty172", "Block dimensions cannot be null.");
            }

            if (resultTable == null)
            {
                throw new DraritixSystemException(owner, executionOptions, "itgenuty173", "Result cannot be null.");
            }

            if (modelCache == null)
            {
                throw new DraritixSystemException(owner, executionOptions, "itgenuty174", "Model cache cannot be null.");
            }

            if (workbook == null)
            {
                throw new DraritixSystemException(owner, executionOptions, "itgenuty175", "Workbook cannot be null.");
            }

            if (field == null)
            {
                throw new DraritixSystemException(owner, executionOptions, "itgenuty176", "Field cannot be null.");
            }

            if (fieldValue == null)
            {
                return null;
            }

            // Only strings can carry column expressions. Numbers, dates and other types fall
            // through to the ValidationException, which names the field and the block and adds a
            // hint text.
            string fieldValueString = fieldValue as string;

            // The range object bundles the whole lookup context for the replacer. Note that its
            // constructor takes currentRow before currentColumn, which is the reverse of this
            // method's parameter order.
            return fieldValueString != null
                ? ColumnExpressionReplacer.ReplaceColumnExpressions(new CompositionWorkSheetBlockRange(modelCache, workbook, blocks, fields, block, field, blockDimensions, currentRow, currentColumn, currentSheet, mode, parameters), fieldValueString)
                : throw new ValidationException(
                  owner,
                  executionOptions,
                  "itgenuty019",
                  DataContext.Current.Translations.fenladex_cannot_replace_column_expression_field_invalid_dt.FormatSafe(field.fid_name, block.blk_code),
                  DataContext.Current.Translations.fenladex_control_column_expression_hint_text);
        }

        #region Controller Interface

        /// <summary>
        /// Returns the row edge where data starts. For TurningMethod.Database it follows the block's repeat axis
        /// and direction. For A.B.a rows are always Y, counted from the minimum.
        /// </summary>
        internal long GetFirstRowOfBlock(
          GlobalState owner,
          ExecutionOptions executionOptions,
          TurningMethod turningMethod,
          iea_blocks_v block,
          Cube cube)
        {
            // For Database, the start edge follows the repeat axis. Example: axis X, not
            // LeftToRight, cube X 4 to 10 gives 10, because rows then run from the maximum edge
            // back toward the minimum.
            if (turningMethod == TurningMethod.Database)
            {
                switch (block.blk_repeat_rows_along)
                {
                    case iea_blocks_vBlk_repeat_rows_along.X:
                        if (block.blk_repeat_rows_direction == iea_blocks_vBlk_repeat_rows_direction.LeftToRight)
                        {
                            return cube.MinPoint.X;
                        }
                        else
                        {
                            return cube.MaxPoint.X;
                        }
                    case iea_blocks_vBlk_repeat_rows_along.Y:
                        if (block.blk_repeat_rows_direction == iea_blocks_vBlk_repeat_rows_direction.LeftToRight)
                        {
                            return cube.MinPoint.Y;
                        }
                        else
                        {
                            return cube.MaxPoint.Y;
                        }
                    case iea_blocks_vBlk_repeat_rows_along.Z:
                        if (block.blk_repeat_rows_direction == iea_blocks_vBlk_repeat_rows_direction.LeftToRight)
                        {
                            return cube.MinPoint.Z;
                        }
                        else
                        {
                            return cube.MaxPoint.Z;
                        }
                    // Reached for a repeat axis other than X, Y or Z.
                    default:
                        throw new DraritixSystemException(owner, executionOptions, "itgenuty026", "Repeat rows along '{0}' is not a valid value.".FormatSafe(block.blk_repeat_rows_along));
                }
            }
            else if (turningMethod == TurningMethod.Excel)
            {
                // Excel turning ignores the block's axis settings entirely.
                return cube.MinPoint.Y;
            }
            else
            {
                // Any turning method other than Database or Excel is rejected.
                throw new DraritixSystemException(owner, executionOptions, "itgenuty027", "The turning method {0} is invalid.".FormatSafe(turningMethod));
            }
        }

        /// <summary>
        /// Mirror of GetFirstRowOfBlock: for the same inputs it returns the opposite edge on the
        /// same axis. Example: axis Y, LeftToRight, cube Y 3 to 12 gives 3 as the first row and 12
        /// as the last. With Excel turning it always returns MaxPoint.Y.
        /// </summary>
        internal long GetLastRowOfBlock(
          GlobalState owner,
          ExecutionOptions executionOptions,
          TurningMethod turningMethod,
          iea_blocks_v block,
          Cube cube)
        {
            if (turningMethod == TurningMethod.Database)
            {
                switch (block.blk_repeat_rows_along)
                {
                    case iea_blocks_vBlk_repeat_rows_along.X:
                        if (block.blk_repeat_rows_direction == iea_blocks_vBlk_repeat_rows_direction.LeftToRight)
                        {
                            return cube.MaxPoint.X;
                        }
                        else
                        {
                            return cube.MinPoint.X;
                        }
                    case iea_blocks_vBlk_repeat_rows_along.Y:
                        if (block.blk_repeat_rows_direction == iea_blocks_vBlk_repeat_rows_direction.LeftToRight)
                        {
                            return cube.MaxPoint.Y;
                        }
                        else
                        {
                            return cube.MinPoint.Y;
                        }
                    case iea_blocks_vBlk_repeat_rows_along.Z:
                        if (block.blk_repeat_rows_direction == iea_blocks_vBlk_repeat_rows_direction.LeftToRight)
                        {
                            return cube.MaxPoint.Z;
                        }
                        else
                        {
                            return cube.MinPoint.Z;
                        }
                    default:
                        throw new DraritixSystemException(owner, executionOptions, "itgenuty028", "Repeat rows along '{0}' is not a valid value.".FormatSafe(block.blk_repeat_rows_along));
                }
            }
            else if (turningMethod == TurningMethod.Excel)
            {
                return cube.MaxPoint.Y;
            }
            else
            {
                throw new DraritixSystemException(owner, executionOptions, "itgenuty029", "The turning method {0} is invalid.".FormatSafe(turningMethod));
            }
        }

        /// <summary>
        /// Same pattern as GetFirstRowOfBlock, but it reads blk_repeat_columns_along and
        /// blk_repeat_columns_direction. With LeftToRight it takes the minimum edge, otherwise the
        /// maximum. With Excel turning it always returns MinPoint.X.
        /// </summary>
        internal long GetFirstColumnOfBlock(
          GlobalState owner,
          ExecutionOptions executionOptions,
          TurningMethod turningMethod,
          iea_blocks_v block,
          Cube cube)
        {
            if (turningMethod == TurningMethod.Database)
            {
                switch (block.blk_repeat_columns_along)
                {
                    case iea_blocks_vBlk_repeat_columns_along.X:
                        if (block.blk_repeat_columns_direction == iea_blocks_vBlk_repeat_columns_direction.LeftToRight)
                        {
                            return cube.MinPoint.X;
                        }
                        else
                        {
                            return cube.MaxPoint.X;
                        }
                    case iea_blocks_vBlk_repeat_columns_along.Y:
                        if (block.blk_repeat_columns_direction == iea_blocks_vBlk_repeat_columns_direction.LeftToRight)
                        {
                            return cube.MinPoint.Y;
                        }
                        else
                        {
                            return cube.MaxPoint.Y;
                        }
                    case iea_blocks_vBlk_repeat_columns_along.Z:
                        if (block.blk_repeat_columns_direction == iea_blocks_vBlk_repeat_columns_direction.LeftToRight)
                        {
                            return cube.MinPoint.Z;
                        }
                        else
                        {
                            return cube.MaxPoint.Z;
                        }
                    default:
                        throw new DraritixSystemException(owner, executionOptions, "itgenuty030", "Repeat columns along '{0}' is not a valid value.".FormatSafe(block.blk_repeat_columns_along));
                }
            }
            else if (turningMethod == TurningMethod.Excel)
            {
                return cube.MinPoint.X;
            }
            else
            {
                throw new DraritixSystemException(owner, executionOptions, "itgenuty031", "The turning method {0} is invalid.".FormatSafe(turningMethod));
            }
        }

        /// <summary>
        /// Counterpart of GetFirstColumnOfBlock, returning the opposite edge on the column axis.
        /// With Excel turning it always returns MaxPoint.X.
        /// </summary>
        internal long GetLastColumnOfBlock(
          GlobalState owner,
          ExecutionOptions executionOptions,
          TurningMethod turningMethod,
          iea_blocks_v block,
          Cube cube)
        {
            if (turningMethod == TurningMethod.Database)
            {
                switch (block.blk_repeat_columns_along)
                {
                    case iea_blocks_vBlk_repeat_columns_along.X:
                        if (block.blk_repeat_columns_direction == iea_blocks_vBlk_repeat_columns_direction.LeftToRight)
                        {
                            return cube.MaxPoint.X;
                        }
                        else
                        {
                            return cube.MinPoint.X;
                        }
                    case iea_blocks_vBlk_repeat_columns_along.Y:
                        if (block.blk_repeat_columns_direction == iea_blocks_vBlk_repeat_columns_direction.LeftToRight)
                        {
                            return cube.MaxPoint.Y;
                        }
                        else
                        {
                            return cube.MinPoint.Y;
                        }
                    case iea_blocks_vBlk_repeat_columns_along.Z:
                        if (block.blk_repeat_columns_direction == iea_blocks_vBlk_repeat_columns_direction.LeftToRight)
                        {
                            return cube.MaxPoint.Z;
                        }
                        else
                        {
                            return cube.MinPoint.Z;
                        }
                    default:
                        throw new DraritixSystemException(owner, executionOptions, "itgenuty032", "Repeat columns along '{0}' is not a valid value.".FormatSafe(block.blk_repeat_columns_along));
                }
            }
            else if (turningMethod == TurningMethod.Excel)
            {
                return cube.MaxPoint.X;
            }
            else
            {
                throw new DraritixSystemException(owner, executionOptions, "itgenuty033", "The turning method {0} is invalid.".FormatSafe(turningMethod));
            }
        }

        /// <summary>
        /// Returns the cube coordinate of a named field along the block's column axis. Only
        /// Database turning is supported, and the field's 1-based sorting order is the offset from
        /// the start edge.
        /// </summary>
        internal long GetColumnOfBlock(
          GlobalState owner,
          ExecutionOptions executionOptions,
          TurningMethod turningMethod,
          iea_blocks_v block,
          List<iea_fields_v> fields,
          string columnName,
          Cube cube)
        {
            if (block == null)
            {
                throw new DraritixSystemException(owner, executionOptions, "itgenuty035", "Block cannot be null.");
            }

            if (fields == null)
            {
                throw new DraritixSystemException(owner, executionOptions, "itgenuty036", "Fields cannot be null.");
            }

            /* 2022-05-09 120450
             * Input from a clean input sheet is null instead of empty string.
             */
            if (string.IsNullOrEmpty(columnName))
            {
                // Empty names are rejected as well as null ones.
                throw new DraritixSystemException(owner, executionOptions, "itgenuty038", "Column name cannot be null.");
            }

            /* 2022-05-12 105603
             * Turning method dependable.
             * */
            if (turningMethod == TurningMethod.Excel)
            {
                // Excel turning is rejected with its own code, separate from the code for unknown
                // turning methods at 701.
                throw new DraritixSystemException(owner, executionOptions, "itgenuty177", "The turning method {0} is invalid.".FormatSafe(turningMethod));
            }
            else if (turningMethod == TurningMethod.Database)
            {
                // Matches on blk_id and an exact, case-sensitive fid_name. If several fields
                // match, the first in list order wins.
                iea_fields_v field = fields
                        .Where(p => p.blk_id == block.blk_id && p.fid_name == columnName)
                        .FirstOrDefault();

                // A missing field is reported as a ValidationException naming the column and
                // block, not as a system error.
                if (field == null)
                {
                    throw new ValidationException
                      (
                        owner,
                        executionOptions,
                        "itgenuty020",
                        DataContext.Current.Translations.fenladex_cannot_find_field_in_column_expression_for_block.FormatSafe
                          ( columnName
                          , block.blk_code)
                      );
                }

                // Sorting order 1 maps to the start edge itself. Example: LeftToRight on X with
                // MinPoint.X 4 and order 3 gives 4 + 3 - 1 = 6. The other direction with
                // MaxPoint.X 10 and order 3 gives 10 - 3 + 1 = 8.
                switch (block.blk_repeat_columns_along)
                {
                    case iea_blocks_vBlk_repeat_columns_along.X:
                        if (block.blk_repeat_columns_direction == iea_blocks_vBlk_repeat_columns_direction.LeftToRight)
                        {
                            return cube.MinPoint.X + field.fid_sorting_order - 1;
                        }
                        else
                        {
                            return cube.MaxPoint.X - field.fid_sorting_order + 1;
                        }
                    case iea_blocks_vBlk_repeat_columns_along.Y:
                        if (block.blk_repeat_columns_direction == iea_blocks_vBlk_repeat_columns_direction.LeftToRight)
                        {
                            return cube.MinPoint.Y + field.fid_sorting_order - 1;
                        }
                        else
                        {
                            return cube.MaxPoint.Y - field.fid_sorting_order + 1;
                        }
                    case iea_blocks_vBlk_repeat_columns_along.Z:
                        if (block.blk_repeat_columns_direction == iea_blocks_vBlk_repeat_columns_direction.LeftToRight)
                        {
                            return cube.MinPoint.Z + field.fid_sorting_order - 1;
                        }
                        else
                        {
                            return cube.MaxPoint.Z - field.fid_sorting_order + 1;
                        }
                    default:
                        // Reached for a column axis other than X, Y or Z.
                        throw new DraritixSystemException(owner, executionOptions, "itgenuty040", "Repeat columns along '{0}' is not a valid value.".FormatSafe(block.blk_repeat_columns_along));
                }
            }
            else
            {
                throw new DraritixSystemException(owner, executionOptions, "itgenuty041", "The turning method {0} is invalid.".FormatSafe(turningMethod));
            }
        }

        #endregion
    }
}
