/*
 * Clears downloaded facts from a model workbook and produces archived or published copies of it,
 * and supports column expressions and block row bounds. RebuildModelFromWorkbook does the
 * clearing: it shrinks each active block that holds facts back towards its border, nulls the
 * stored extents of every block, deletes changed fields and pending changes, blanks parameter
 * values and model update info, then saves the repository. The public entry points set
 * hookEventRaised around that call and clear it in their finally blocks. ArchiveModel and
 * PublishToNewModel first save the workbook under a new name, clear that copy, close it with
 * changes saved and reopen the original file.
 */
using Microsoft.Office.Interop.Excel;
using Draritix.Data;
using Draritix.Producer.Data;
using Draritix.Producer.Windows.Forms;
using Helpers.Conversions;

using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;

namespace Draritix.Producer.Control
{
    #region Public Class: Utility

    /// <summary>
    /// Represents a utility class with common helper methods.
    /// </summary>
    public partial class Utility : Draritix.Producer.Windows.Forms.UtilityBase
    {
        #region Private Methods

        /// <summary>
        /// Removes the facts from model.
        /// </summary>
        private void RebuildModelFromWorkbook (Microsoft.Office.Interop.Excel.Workbook workbook)
        {
            // True between unprotecting the workbook and the normal end of the work; the finally
            // block uses it to reprotect the workbook and clear the working flag when an exception
            // interrupts the steps in between.
            Boolean reProtect = false;

            try
            {
                reProtect = false;

                // The cache's Settings object is passed to every Get and Delete call below, so all
                // reads and deletions act on this workbook's model.
                ModelCache modelCache = Current.GetModelCache(workbook);

                // Optimize ...
                workbook.Application.DisplayAlerts   = false;
                workbook.Application.ScreenUpdating = false;
                Current.SystemCurrentlyWorking      = true;
                // Set before UnprotectWorkbook is called, so the workbook is reprotected even if
                // unprotecting itself throws.
                reProtect = true;

                // ... and unprotected.
                Current.UnprotectWorkbook(workbook);

                // First, calculate the extreme points of each block.

                List<iea_blocks_v> blocks = Current.GetBlocks(modelCache.Settings);

                // Only active blocks are shrunk, in download order and then by block code, so
                // blocks are adjusted in a fixed order.
                foreach (iea_blocks_v block in blocks.Where(IsBlockActive).OrderBy(GetBlockDownloadOrderText).ThenBy(GetBlockCode))
                {
                    // A null minimum X means the block holds no facts, so there is nothing to
                    // remove and its size stays as it is.
                    if (block.blk_current_min_x == null)
                    {
                        continue;
                    }

                    // The border cube keeps the current outline and the clone is shrunk, so
                    // AdjustBlockDimensions gets both the old and the new size.
                    Cube borderCube = Current.GetOuterBorderFromBlock(block);
                    Cube newBlockCube = borderCube.Clone();

                    // Stays 1 when the repeat axis matches none of the cases below.
                    Int64 removeLength = 1;

                    switch (block.blk_repeat_rows_along)
                    {
                        case iea_blocks_vBlk_repeat_rows_along.RowsXAxis:
                            // Fact rows lie between the borders, so this is the current extent
                            // minus both border widths plus 2. Example: min X 3, max X 12, borders
                            // of 1 and 1 give 12 - 3 - 1 - 1 + 2 = 9.
                            removeLength = (Int64)block.blk_current_max_x - (Int64)block.blk_current_min_x - block.blk_border_width_left - block.blk_border_width_right + 2;
                            break;
                        case iea_blocks_vBlk_repeat_rows_along.RowsYAxis:
                            removeLength = (Int64)block.blk_current_max_y - (Int64)block.blk_current_min_y - block.blk_border_width_top - block.blk_border_width_bottom + 2;
                            break;
                        case iea_blocks_vBlk_repeat_rows_along.RowsZAxis:
                            removeLength = (Int64)block.blk_current_max_z - (Int64)block.blk_current_min_z - block.blk_border_width_behind - block.blk_border_width_front + 2;
                            break;
                    }

                    // Check for occuripation of table below to know whether the block needs to grow.
                    Boolean isOccupied = false;
                    // Looks at every table on every worksheet and stops at the first one that
                    // intersects the block.
                    foreach (Microsoft.Office.Interop.Excel.Worksheet worksheet in workbook.Worksheets)
                    {
                        foreach (ListObject databaseTable in worksheet.ListObjects)
                        {
                            Microsoft.Office.Interop.Excel.Range databaseRange = databaseTable.Range;

                            // The sheet's position, counting only visible sheets, is the table's Z
                            // coordinate, so the table cube is flat with equal minimum and maximum
                            // Z.
                            Int64 zIndex = Current.GetZFromExcelWorksheetExcludeHidden(workbook, databaseRange.Worksheet.Index);

                            // The maximum corner is start plus count, one past the last cell.
                            // Example: a table at column 2 that is 3 columns wide gives X from 2
                            // to 5.
                            Cube tableCube = new Cube(
                                Convert.ToInt64(databaseRange.Column),
                                Convert.ToInt64(databaseRange.Row),
                                zIndex,
                                Convert.ToInt64(databaseRange.Column) + Convert.ToInt64(databaseRange.Columns.Count),
                                Convert.ToInt64(databaseRange.Row) + Convert.ToInt64(databaseRange.Rows.Count),
                                zIndex
                                );

                            if (block.blk_current_min_x != null)
                            {
                                if (Current.Intersects(block, tableCube))
                                {
                                    isOccupied = true;
                                    break;
                                }
                            }
                        }
                        if (isOccupied)
                        {
                            break;
                        }
                    }

                    // A block that overlaps a table and would lose only one line loses two
                    // instead.
                    if (isOccupied && removeLength == 1)
                    {
                        removeLength = 2;
                    }

                    // Ascending blocks grow towards higher coordinates, so their maximum side is
                    // pulled in; descending blocks have their minimum side pushed out instead.
                    // Example: ascending along Y from 5 to 20 with removeLength 9 gives Y from 5
                    // to 11.
                    switch (block.blk_repeat_rows_along)
                    {
                        case iea_blocks_vBlk_repeat_rows_along.RowsXAxis:
                            if (block.blk_repeat_rows_direction == iea_blocks_vBlk_repeat_rows_direction.RowsAscendingCoordinates)
                            {
                                newBlockCube.MaxPoint.X -= removeLength;
                            }
                            else
                            {
                                newBlockCube.MinPoint.X += removeLength;
                            }
                            break;
                        case iea_blocks_vBlk_repeat_rows_along.RowsYAxis:
                            if (block.blk_repeat_rows_direction == iea_blocks_vBlk_repeat_rows_direction.RowsAscendingCoordinates)
                            {
                                newBlockCube.MaxPoint.Y -= removeLength;
                            }
                            else
                            {
                                newBlockCube.MinPoint.Y += removeLength;
                            }
                            break;
                        case iea_blocks_vBlk_repeat_rows_along.RowsZAxis:
                            if (block.blk_repeat_rows_direction == iea_blocks_vBlk_repeat_rows_direction.RowsAscendingCoordinates)
                            {
                                newBlockCube.MaxPoint.Z -= removeLength;
                            }
                            else
                            {
                                newBlockCube.MinPoint.Z += removeLength;
                            }
                            break;
                    }

                    // Resizes the block on the sheet from borderCube to newBlockCube; every block
                    // in the list is passed, not only this one.
                    Current.AdjustBlockDimensions(modelCache, workbook, blocks, block, borderCube, newBlockCube, "");
                }

                // Then set every min point to null to indicate there are no facts anymore.
                foreach (iea_blocks_v block in blocks)
                {
                    // All blocks are reset, including inactive ones that the shrinking loop
                    // skipped, so every block is marked as having no facts.
                    block.blk_current_min_x            = null;
                    block.blk_current_min_y            = null;
                    block.blk_current_min_z            = null;
                    block.blk_current_max_x            = null;
                    block.blk_current_max_y            = null;
                    block.blk_current_max_z            = null;
                    block.blk_last_transaction_seen = null;
                }

                // At last, remove all changed fields and pending changes.
                List<iea_changed_fields_v> changedFields = Current.GetChangedFields(modelCache.Settings);
                // Loops over an array copy, so the loop stays stable even if the delete call
                // changes the list it is given.
                iea_changed_fields_v[]  changedFieldsArray = changedFields.ToArray();
                for (int i = 0; i < changedFieldsArray.Length; i += 1)
                {
                    iea_changed_fields_v changedField = changedFieldsArray[i];

                    Current.DeleteChangedField(modelCache.Settings, changedFields, changedField);
                }

                List<iea_pending_changes_v> pendingChanges = Current.GetPendingChanges(modelCache.Settings);
                // Takes a snapshot for the same reason as the changed fields above.
                iea_pending_changes_v[] pendingChangesArray = pendingChanges.ToArray();
                for (int i = 0; i < pendingChangesArray.Length; i += 1)
                {
                    iea_pending_changes_v pendingChange = pendingChangesArray[i];

                    Current.DeletePendingChange(modelCache.Settings, pendingChanges, pendingChange);
                }

                // Reset parameters as well.
                List<iea_parameters_v> parameters = Current.GetParameters(modelCache.Settings);
                foreach (iea_parameters_v parameter in parameters)
                {
                    // Parameter values become empty strings, not null.
                    parameter.prr_current_value = "";
                }

                // ... and last master info.
                iea_models_v model = Current.GetModel(modelCache.Settings);
                // Download, upload and update stamps are cleared, and the flag is reset so a later
                // download can ask for parameters again.
                model.mdl_date_last_downloaded = null;
                model.mdl_date_last_uploaded = null;
                model.mdl_last_updated_by           = "";
                model.mdl_last_updated_on           = "";
                model.mdl_date_last_updated         = null;
                model.mdl_already_asked_for_parameters_flag = false;

                // The repository is saved while the workbook is still unprotected, before it is
                // protected again.
                Current.SaveWorkbookRepository(workbook);

                // Reprotect
                Current.ProtectWorkbook(workbook);
                Current.SystemCurrentlyWorking = false;
                // The normal path has already reprotected the workbook, so the finally block must
                // not do it again.
                reProtect  = false;
            }
            catch (Exception x)
            {
                throw;
            }
            finally
            {
                // Reached with reProtect true only when an exception interrupted the work after
                // unprotecting.
                if (reProtect)
                {
                    Current.ProtectWorkbook(workbook);
                    Current.SystemCurrentlyWorking = false;
                }
                // Alerts and screen updating are turned back on whether the work succeeded or
                // failed.
                Globals.ThisAddIn.Application.DisplayAlerts = true;
                Globals.ThisAddIn.Application.ScreenUpdating = true;
            }
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Removes the facts from model.
        /// This method will throw exceptions, so the calling method
        /// needs to handle it.
        /// </summary>
        /// <param name="workbook"></param>
        public void RemoveFactsFromModel(Microsoft.Office.Interop.Excel.Workbook workbook)
        {
            try
            {
                // Holds the flag for the whole clearing call; the finally block resets it even
                // when an exception is rethrown.
                hookEventRaised = true;
                RebuildModelFromWorkbook(workbook);
            }
            catch (Exception)
            {
                throw;
            }
            finally
            {
                hookEventRaised = false;
            }
        }

        /// <summary>
        /// Archives a model.
        /// 
        /// Archives a model into the workbook with the MDL file extension.
        /// The user can choose to save this as a file into another directory
        /// with a different filename. He gets prompted with a SaveAs window
        /// for this. When the user cancels this window, the action is cancelled as well.
        /// 
        /// This method will throw exceptions, so the calling method
        /// needs to handle it.
        /// </summary>
        /// <param name="workbook"></param>
        public void ArchiveModel(Microsoft.Office.Interop.Excel.Workbook workbook)
        {
            try
            {
                // Assumption: workbook is already under repository and in repository directory.

                String orgFileName = workbook.FullName;

                // The helper supplies the model name and version used in the suggested file name.
                ExcelUDF udf = new ExcelUDF();

                String currentMdlVersion = udf.GetDraritixControlMdlVersion();

                if (!String.IsNullOrEmpty(orgFileName))
                {
                    // Suggests a name made of the workbook's directory, the model name, the
                    // version and today's date, each joined with a space, plus the model file
                    // extension, which also serves as the dialog's file filter.
                    Object filenameObject = Globals.ThisAddIn.Application.GetSaveAsFilename(
                            String.Concat(
                                System.IO.Path.GetDirectoryName(workbook.FullName)
                                , " "
                                , udf.GetDraritixControlMdlName()
                                , " "
                                , udf.GetDraritixControlMdlVersion()
                                , " "
                                , DateTime.Now.ToString("yyyy-MM-dd")
                                , "." + DataContext.Current.Translations.fenladex_control_excel_workbook_extensions
                            )
                        , Draritix.Producer.Data.DataContext.Current.Translations.fenladex_control_excel_workbook_extensions
                    );

                    // GetSaveAsFilename returns the Boolean False when the user cancels, which
                    // prints as "False"; nothing is saved or cleared in that case.
                    if (filenameObject.ToString() == "False")
                    {
                        // User pressed cancel - don't do anything special.
                        return;
                    }

                    // A case-insensitive match with the current path would make the copy and the
                    // original the same file, which the later clearing would then affect, so it is
                    // refused with an error.
                    if (String.Equals(filenameObject.ToString(), orgFileName, StringComparison.OrdinalIgnoreCase))
                    {
                        throw new Exception(Draritix.Producer.Data.DataContext.Current.Translations.fenladex_cannot_publish_to_same_file_error);
                    }

                    // After SaveAs the open workbook carries the new name, and the original file
                    // on disk stays as it was last saved.
                    workbook.SaveAs(filenameObject, Missing.Value, Missing.Value, Missing.Value, Missing.Value, Missing.Value, XlSaveAsAccessMode.xlExclusive, Missing.Value, Missing.Value, Missing.Value, Missing.Value, Missing.Value);
                }

                // This one has changed.
                workbook = Globals.ThisAddIn.Application.ActiveWorkbook;

                // The copy saved under the new name is now the active workbook, so that copy, and
                // not the original, has its facts cleared. When the workbook had no full name, the
                // dialog is skipped and the active workbook is used directly.
                hookEventRaised = true;
                RebuildModelFromWorkbook(workbook);

                // Closing with true saves the cleared copy.
                workbook.Close(true, Missing.Value, Missing.Value);

                // Reopens the original file under its old path.
                workbook = Globals.ThisAddIn.Application.Workbooks.Open(orgFileName
                    , Missing.Value, Missing.Value, Missing.Value, Missing.Value, Missing.Value, Missing.Value, Missing.Value, Missing.Value
                    , Missing.Value, Missing.Value, Missing.Value, Missing.Value, Missing.Value, Missing.Value
                );
            }
            catch (Exception)
            {
                throw;
            }
            finally
            {
                hookEventRaised = false;
            }
        }

        /// <summary>
        /// Publishes a model.
        /// 
        /// Publishes a model into the workbook with the MDL file extension.
        /// The user can choose to save this as a file into another directory
        /// with a different filename. He gets prompted with a SaveAs window
        /// for this. When the user cancels this window, the action is cancelled as well.
        /// 
        /// This method will throw exceptions, so the calling method
        /// needs to handle it.
        /// </summary>
        /// <param name="workbook"></param>
        public void PublishToNewModel(Microsoft.Office.Interop.Excel.Workbook workbook)
        {
            try
            {
                // Assumption: workbook is already under repository and in repository directory.

                String orgFileName = workbook.FullName;

                if (!String.IsNullOrEmpty(orgFileName))
                {
                    // Show returns true when the user confirms the Save As dialog, so the branch
                    // below runs only after a save was made.
                    bool isDialogCancelled = Globals.ThisAddIn.Application.Dialogs[XlBuiltInDialog.xlDialogSaveAs].Show();

                    if (isDialogCancelled)
                    {
                        // An ordinal match means the workbook was saved under its old name, so
                        // clearing it would clear the original, and an error is thrown instead.
                        if (String.Equals(workbook.FullName, orgFileName))
                        {
                            throw new Exception(Draritix.Producer.Data.DataContext.Current.Translations.fenladex_cannot_publish_to_same_file_error);
                        }

                        // Clears the copy that is now active under the new name.
                        workbook = Globals.ThisAddIn.Application.ActiveWorkbook;

                        hookEventRaised = true;
                        RebuildModelFromWorkbook(workbook);

                        // Saves the cleared copy and closes it.
                        workbook.Close(true, Missing.Value, Missing.Value);

                        // Reopens the original file so the user keeps working in it.
                        Microsoft.Office.Interop.Excel.Workbook newWorkbook = Globals.ThisAddIn.Application.Workbooks.Open(orgFileName
                            , Missing.Value, Missing.Value, Missing.Value, Missing.Value, Missing.Value, Missing.Value, Missing.Value, Missing.Value
                            , Missing.Value, Missing.Value, Missing.Value, Missing.Value, Missing.Value, Missing.Value
                        );
                    }
                }
            }
            catch (Exception)
            {
                throw;
            }
            finally
            {
                hookEventRaised = false;
            }
        }

        /// <summary>
        /// Replaces all known special identifiers and runs functions on columns.
        /// </summary>
        public String ReplaceColumnExpressions(Dictionary<String, iea_blocks_v> blocks, List<iea_fields_v> fields, iea_blocks_v block, Dictionary<String, Cube> blockDimensions, ResultSet resultTable, ModelCache modelCache, Microsoft.Office.Interop.Excel.Workbook workbook, Object o, iea_fields_v field, Int32 currentColumn, Int32 currentRow )
        {
            // A null cell value gives a null result with no error.
            if (o == null)
            {
                return null;
            }

            // Only string values can hold an expression; any other type raises an error that names
            // the field and the block code.
            if ((o as String) == null)
            {
                throw new Exception(
                    String.Format(DataContext.Current.Translations.fenladex_cannot_replace_column_expression_field_invalid_dt, field.fid_name, block.blk_code)
                    );
            }

            String expression = o.ToString();

            // Empty Result
            String replaceString = "";

            try
            {
                // Tokenize...
                Antlr.Runtime.ANTLRStringStream          input               = new Antlr.Runtime.ANTLRStringStream(expression);
                eca_column_expressionsLexer                 lexer             = new eca_column_expressionsLexer(input);
                Antlr.Runtime.CommonTokenStream          tokens              = new Antlr.Runtime.CommonTokenStream(lexer);

                // ... and parse.
                eca_column_expressionsParser parser  = new eca_column_expressionsParser(tokens);
                // A tree adaptor is set before parsing so the parser can build its tree.
                parser.TreeAdaptor = new Antlr.Runtime.Tree.CommonTreeAdaptor();

                // The parser evaluates the expression with the blocks, fields, result set,
                // workbook and current cell as context, and its result is what this method
                // returns.
                replaceString = parser.GetColumnExpression(blocks, fields, block, blockDimensions, resultTable, modelCache, workbook, field, currentColumn, currentRow );
            }
            catch (Exception x)
            {
                throw;
            }

            return replaceString;
        }

        /// <summary>
        /// Determines the first row of a block, taking the ordering into account.
        /// </summary>
        /// <param name="block"></param>
        public Int64 GetFirstRowOfBlock(iea_blocks_v block, eca_column_expressionCache expressionCache, Cube cube)
        {
            // With no turn the rows run along Y and the direction is ignored; after a clockwise
            // turn the repeat axis and direction decide which edge comes first.
            switch (expressionCache.DraaiMethode)
            {
                case TurningMethod.NoTurn:
                    // Example: a cube with Y from 4 to 10 starts at row 4.
                    return cube.MinPoint.Y;
                case TurningMethod.Turn90DegreesClockwise:
                    switch (block.blk_repeat_rows_along)
                    {
                        case iea_blocks_vBlk_repeat_rows_along.RowsXAxis:
                            if (block.blk_repeat_rows_direction == iea_blocks_vBlk_repeat_rows_direction.RowsAscendingCoordinates)
                            {
                                // Ascending blocks start at their lowest coordinate, descending
                                // ones at their highest. Example: rows along X, descending, X from
                                // 4 to 10 gives 10.
                                return cube.MinPoint.X;
                            }
                            else
                            {
                                return cube.MaxPoint.X;
                            }
                        case iea_blocks_vBlk_repeat_rows_along.RowsYAxis:
                            if (block.blk_repeat_rows_direction == iea_blocks_vBlk_repeat_rows_direction.RowsAscendingCoordinates)
                            {
                                return cube.MinPoint.Y;
                            }
                            else
                            {
                                return cube.MaxPoint.Y;
                            }
                        case iea_blocks_vBlk_repeat_rows_along.RowsZAxis:
                            if (block.blk_repeat_rows_direction == iea_blocks_vBlk_repeat_rows_direction.RowsAscendingCoordinates)
                            {
                                return cube.MinPoint.Z;
                            }
                            else
                            {
                                return cube.MaxPoint.Z;
                            }
                    }
                    break;
            }
            // Any other turning method or repeat axis falls back to 1.
            return 1;
        }

        /// <summary>
        /// Determines the last row of a block, taking the ordering into account.
        /// </summary>
        /// <param name="block"></param>
        public Int64 GetLastRowOfBlock(iea_blocks_v block, eca_column_expressionCache expressionCache, Cube cube)
        {
            // Mirrors GetFirstRowOfBlock and returns the opposite edge for each case.
            switch (expressionCache.DraaiMethode)
            {
                case TurningMethod.NoTurn:
                    // Example: a cube with Y from 4 to 10 ends at row 10.
                    return cube.MaxPoint.Y;
                case TurningMethod.Turn90DegreesClockwise:
                    switch (block.blk_repeat_rows_along)
                    {
                        case iea_blocks_vBlk_repeat_rows_along.RowsXAxis:
                            if (block.blk_repeat_rows_direction == iea_blocks_vBlk_repeat_rows_direction.RowsAscendingCoordinates)
                            {
                                // Ascending blocks end at their highest coordinate, descending
                                // ones at their lowest. Example: rows along X, ascending, X from 4
                                // to 10 gives 10.
                                return cube.MaxPoint.X;
                            }
                            else
                            {
                                return cube.MinPoint.X;
                            }
                        case iea_blocks_vBlk_repeat_rows_along.RowsYAxis:
                            if (block.blk_repeat_rows_direction == iea_blocks_vBlk_repeat_rows_direction.RowsAscendingCoordinates)
                            {
                                return cube.MaxPoint.Y;
                            }
                            else
                            {
                                return cube.MinPoint.Y;
                            }
                        case iea_blocks_vBlk_repeat_rows_along.RowsZAxis:
                            if (block.blk_repeat_rows_direction == iea_blocks_vBlk_repeat_rows_direction.RowsAscendingCoordinates)
                            {
                                return cube.MaxPoint.Z;
                            }
                            else
                            {
                                return cube.MinPoint.Z;
                            }
                    }
                    break;
            }
            // As with the first row, any unmatched turning method or axis gives 1.
            return 1;
        }

        #endregion
    }

    #endregion
}
