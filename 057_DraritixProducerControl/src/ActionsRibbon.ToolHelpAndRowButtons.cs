/*
 * Handles the Excel ribbon buttons for opening tools, showing help, support and licence dialogs,
 * and editing rows inside the selected block. Each handler runs its work inside a try/catch that
 * passes any exception to ApplicationErrorHelper.HandleUnexpectedException, so no error propagates
 * out of a click. Tools that need the server call CheckConnection first and write a trace line
 * instead of opening when it returns false. Row handlers read the shared selectedBlock and
 * SelectedField state together with the active workbook and selection, make the change, then call
 * SetBlockInformation to refresh the ribbon's block details. ChooseFieldValue opens a chooser
 * whose query is rewritten through ReplaceParametersInQuery, which snapshots the block's cells so
 * column expressions can be resolved for the active cell.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Draritix.Basics;
using Draritix.Data;
using Draritix.Producer;
using Draritix.Producer.Office;
using Draritix.Producer.Windows.Forms;
using Microsoft.Office.Interop.Excel;
using Microsoft.Office.Tools.Ribbon;

namespace Draritix.Producer.Control
{
    public partial class ActionsRibbon : RibbonBase, IActionRibbon
    {
        /// <summary>
        /// Opens the query tool only after three gates pass: a live connection, the user's
        /// privilege on fenladex_querytool, and the module licence.
        /// </summary>
        private void queryToolButton_Click(object sender, RibbonControlEventArgs e)
        {
            try
            {
                if (Utility.Current.CheckConnection(owner, executionOptions))
                {
                    // Because && short-circuits, the licence check is not made when the privilege
                    // check already fails; either failure leads to the same trace message.
                    if (
                        Utility.Current.IsUserPrivileged(owner, executionOptions,
                                                         "fenladex_querytool") &&
                        Draritix.Basics.LicenseUtility.IsModuleLicensed(owner, executionOptions, "ProdDraritixQueryTool")
                    )
                    {
                        Utility.Current.OpenQueryTool(owner, executionOptions, false);
                    }
                    else
                    {
                        // A missing licence or privilege is logged at Info level, while a missing
                        // connection below is logged at Warning.
                        DraritixTrace.WriteLine(
                            owner, executionOptions, "Query Tool not licensed or no privileges on fenladex_querytool.", "itgencrn055",
                            null, null, null, null, LoggingLevel.Info);
                    }
                }
                else
                {
                    DraritixTrace.WriteLine(
                        owner, executionOptions, "Connection not established. Query Tool not started.", "itgencrn056",
                        null, null, null, null, LoggingLevel.Warning);
                }
            }
            catch (Exception exception)
            {
                ApplicationErrorHelper.HandleUnexpectedException(owner, executionOptions, null, exception);
            }
        }

        /// <summary>
        /// The data loader only needs a connection; unlike the query tool, no privilege or licence
        /// check is made here.
        /// </summary>
        private void dataLoaderButton_Click(object sender, RibbonControlEventArgs e)
        {
            try
            {
                if (Utility.Current.CheckConnection(owner, executionOptions))
                {
                    Utility.Current.OpenDataLoader(owner, executionOptions);
                }
                else
                {
                    DraritixTrace.WriteLine(
                        owner, executionOptions, "Connection not established. Data Loader not opened.", "itgencrn057",
                        null, null, null, null, LoggingLevel.Warning);
                }
            }
            catch (Exception exception)
            {
                ApplicationErrorHelper.HandleUnexpectedException(owner, executionOptions, null, exception);
            }
        }

        /// <summary>
        /// Only a connection is required; the handler keeps no reference to the window once Show
        /// has been called.
        /// </summary>
        private void studioButton_Click(object sender, RibbonControlEventArgs e)
        {
            try
            {
                if (Utility.Current.CheckConnection(owner, executionOptions))
                {
                    StudioWindow studioForm = new StudioWindow(owner, executionOptions);
                    studioForm.Show();
                }
                else
                {
                    DraritixTrace.WriteLine(
                        owner, executionOptions, "Connection not established. Studio not started.", "itgencrn058",
                        null, null, null, null, LoggingLevel.Warning);
                }
            }
            catch (Exception exception)
            {
                ApplicationErrorHelper.HandleUnexpectedException(owner, executionOptions, null, exception);
            }
        }

        /// <summary>
        /// Has the same body as openHelpButton_Click, so both ribbon buttons open help the same
        /// way.
        /// </summary>
        private void helpButton_Click(object sender, RibbonControlEventArgs e)
        {
            try
            {
                Utility.Current.OpenHelp(owner, executionOptions);
            }
            catch (Exception exception)
            {
                ApplicationErrorHelper.HandleUnexpectedException(owner, executionOptions, null, exception);
            }
        }

        private void openHelpButton_Click(object sender, RibbonControlEventArgs e)
        {
            try
            {
                Utility.Current.OpenHelp(owner, executionOptions);
            }
            catch (Exception exception)
            {
                ApplicationErrorHelper.HandleUnexpectedException(owner, executionOptions, null, exception);
            }
        }

        /// <summary>
        /// Needs no connection check; the request goes straight to the utility.
        /// </summary>
        private void requestSupportActionButton_Click(object sender, RibbonControlEventArgs e)
        {
            try
            {
                Utility.Current.RequestOnlineAssistance(owner, executionOptions);
            }
            catch (Exception exception)
            {
                ApplicationErrorHelper.HandleUnexpectedException(owner, executionOptions, null, exception);
            }
        }

        private void visitForumsActionButton_Click(object sender, RibbonControlEventArgs e)
        {
            try
            {
                // The forums address is looked up by the product label passed here and then opened
                // through the base utility.
                string url = Product.GetCommunityForumsUrl(owner, executionOptions, "Draritix Control for Excel");

                UtilityBase.Current.OpenUrl(owner, executionOptions, url);
            }
            catch (Exception exception)
            {
                ApplicationErrorHelper.HandleUnexpectedException(owner, executionOptions, null, exception);
            }
        }

        private void openWebSiteButton_Click(object sender, RibbonControlEventArgs e)
        {
            try
            {
                Utility.Current.OpenDraritixWebsite(owner, executionOptions);
            }
            catch (Exception exception)
            {
                ApplicationErrorHelper.HandleUnexpectedException(owner, executionOptions, null, exception);
            }
        }

        /// <summary>
        /// This handler and the keychain, feedback and licence dialog handlers below call
        /// GenericUIHelper.UserInteraction with no connection check.
        /// </summary>
        private void diagnosticsButton_Click(object sender, RibbonControlEventArgs e)
        {
            try
            {
                GenericUIHelper.UserInteraction.ShowDiagnosticsDialog(owner, executionOptions);
            }
            catch (Exception exception)
            {
                ApplicationErrorHelper.HandleUnexpectedException(owner, executionOptions, null, exception);
            }
        }

        private void keychainButton_Click(object sender, RibbonControlEventArgs e)
        {
            try
            {
                GenericUIHelper.UserInteraction.ShowKeychainDialog(owner, executionOptions);
            }
            catch (Exception exception)
            {
                ApplicationErrorHelper.HandleUnexpectedException(owner, executionOptions, null, exception);
            }
        }

        private void releaseNotesButton_Click(object sender, RibbonControlEventArgs e)
        {
            try
            {
                // The release notes are selected by the product key string passed here.
                UtilityBase.Current.OpenReleaseNotes(owner, executionOptions, "draritix-control-for-excel");
            }
            catch (Exception exception)
            {
                ApplicationErrorHelper.HandleUnexpectedException(owner, executionOptions, null, exception);
            }
        }

        private void feedbackButton_Click(object sender, RibbonControlEventArgs e)
        {
            try
            {
                GenericUIHelper.UserInteraction.ShowFeedbackDialog(owner, executionOptions);
            }
            catch (Exception exception)
            {
                ApplicationErrorHelper.HandleUnexpectedException(owner, executionOptions, null, exception);
            }
        }

        /// <summary>
        /// After the licence dialog closes, the ribbon is configured again for the active workbook,
        /// so controls reflect the licence state as it is once the dialog ends.
        /// </summary>
        private void licenseButton_Click(object sender, RibbonControlEventArgs e)
        {
            try
            {
                GenericUIHelper.UserInteraction.ShowLicenseDialog(owner, executionOptions, null, null);

                // ActiveWorkbook is null when no workbook is open, and that value is passed to
                // ConfigureRibbon unchanged.
                Workbook workbook = Globals.ThisAddIn.Application.ActiveWorkbook;
                ConfigureRibbon(owner, executionOptions, workbook);
            }
            catch (Exception exception)
            {
                ApplicationErrorHelper.HandleUnexpectedException(owner, executionOptions, null, exception);
            }
        }

        private void serverLicenseButton_Click(object sender, RibbonControlEventArgs e)
        {
            try
            {
                Utility.Current.ShowServerLicenseForm(owner, executionOptions);
            }
            catch (Exception exception)
            {
                ApplicationErrorHelper.HandleUnexpectedException(owner, executionOptions, null, exception);
            }
        }

        /// <summary>
        /// Does nothing unless a block is selected and a workbook is active. The "as Range" cast
        /// yields null when the selection is not a cell range.
        /// </summary>
        private void addRowButton_Click(object sender, RibbonControlEventArgs e)
        {
            try
            {
                if (selectedBlock != null)
                {
                    Workbook workbook = Globals.ThisAddIn.Application.ActiveWorkbook;

                    if (workbook != null)
                    {
                        Worksheet worksheet = workbook.ActiveSheet;
                        Range     cell      = Globals.ThisAddIn.Application.Selection as Range;

                        // The working context is created for this workbook and disposed before
                        // SetBlockInformation runs, so the ribbon refresh happens after the
                        // context is closed.
                        using (SystemWorkingContext systemWorkingContext = Utility.Current.CreateSystemWorkingContext(
                                   owner, executionOptions, workbook))
                        {
                            // Only the MinPoint of the selected cube locates the row. For a
                            // selection of C5:E7, for example, the position of C5 is passed.
                            Utility.Current.AddRowToBlock(
                                owner, executionOptions, systemWorkingContext, workbook, selectedBlock,
                                Utility.Current.GetCubeFromExcelRange(owner, executionOptions, cell).MinPoint);
                        }

                        // The ribbon's block details are refreshed from the range captured before
                        // the row was added.
                        SetBlockInformation(owner, executionOptions, worksheet, cell);
                    }
                }
            }
            catch (Exception exception)
            {
                ApplicationErrorHelper.HandleUnexpectedException(owner, executionOptions, null, exception);
            }
        }

        /// <summary>
        /// Removes the block row at the selection's minimum corner; unlike adding a row, this path
        /// opens no SystemWorkingContext.
        /// </summary>
        private void removeRowButton_Click(object sender, RibbonControlEventArgs e)
        {
            try
            {
                Workbook workbook = Globals.ThisAddIn.Application.ActiveWorkbook;

                if (selectedBlock != null)
                {
                    Range     cell      = Globals.ThisAddIn.Application.Selection as Range;
                    Worksheet worksheet = workbook.ActiveSheet;

                    Utility.Current.RemoveRowFromBlock(
                        owner, executionOptions, workbook, selectedBlock,
                        Utility.Current.GetCubeFromExcelRange(owner, executionOptions, cell).MinPoint);

                    // The selection is read again after the removal, so SetBlockInformation
                    // describes the range selected once the row is gone, not the range captured
                    // before.
                    cell = Globals.ThisAddIn.Application.Selection as Range;
                    SetBlockInformation(owner, executionOptions, worksheet, cell);
                }
            }
            catch (Exception exception)
            {
                ApplicationErrorHelper.HandleUnexpectedException(owner, executionOptions, null, exception);
            }
        }

        /// <summary>
        /// Delegates to ChooseFieldValue, which has its own try/catch; this outer handler catches
        /// anything thrown outside it.
        /// </summary>
        private void chooseFieldValueButton_Click(object sender, RibbonControlEventArgs e)
        {
            try
            {
                ChooseFieldValue(owner, executionOptions);
            }
            catch (Exception exception)
            {
                ApplicationErrorHelper.HandleUnexpectedException(owner, executionOptions, null, exception);
            }
        }

        /// <summary>
        /// Change the SQL query for the row of Excel Range by replacing the parameters.
        ///
        /// Only works with the currently selected block and field.
        /// </summary>
        ///
        /// <param name="owner">Draritix Producer state.</param>
        /// <param name="executionOptions">Producer options to be used for execution.</param>
        /// <param name="parameters">Already handled parameters being bound.</param>
        /// <param name="sqlQuery">SQL query to manipulate.</param>
        /// <param name="activeCell">Cell for which to replace the parameters.</param>
        private string ReplaceParametersInQuery(
            GlobalState       owner          ,
            ExecutionOptions  executionOptions,
            ParameterList     parameters     ,
            string            sqlQuery       ,
            Range             activeCell)
        {
            // The query is rewritten in two passes: plain parameter replacement first, then column
            // expressions, which need the model settings, a selected block and a selected field.
            ModelCache          modelCache    = ModelCache;
            // The null-conditional makes a missing model cache yield a null database, which skips
            // the second pass and sends null model parameters to the first.
            iea_database_v      database      = modelCache?.Settings;
            iea_blocks_v        block         = SelectedBlock;
            iea_fields_v        activeField   = SelectedField;

            // The first pass always runs, using the selected block, the parameters already bound
            // and the model-level parameters.
            sqlQuery = Utility.Current.ReplaceParametersInQuery(owner, executionOptions, block, parameters, database?.parameters, sqlQuery);

            if (database != null && block != null && activeField != null)
            {
                Workbook workbook = Globals.ThisAddIn.Application.ActiveWorkbook;

                // Maps each model block's code to its inner border cube, so expressions in the
                // query can address any block, not only the selected one.
                Dictionary<string, Cube> blocks = new Dictionary<string, Cube>();

                foreach (iea_blocks_v cblock in database.blocks)
                {
                    Cube innerBorderFromBlock = Utility.Current.GetInnerBorderFromBlock(owner, executionOptions, cblock);
                    blocks.AddSafe(owner, executionOptions, cblock.blk_code, innerBorderFromBlock);
                }

                ResultSet resultSet = new ResultSet();

                // The selected block's fields, ordered by fid_sorting_order, define the column
                // order of the ResultSet built below.
                iea_fields_v[] fieldss =
                    database.fields.Where(
                        f => f.blk_id == block.blk_id).OrderBy(f => f.fid_sorting_order).ToArray();

                // The selected block's inner border is turned into a range label and read from the
                // sheet as a single range.
                Cube blockCube = Utility.Current.GetInnerBorderFromBlock(owner, executionOptions, block);

                string excelRangeLabel = Utility.Current.ConvertCubeToExcelRangeLabel(
                    owner, executionOptions, modelCache, workbook, blockCube, false);

                // For a multi-cell range, Excel returns Value as a one-based two-dimensional
                // array. A single cell returns a scalar, which the cast turns into null.
                object?[,] values =
                    Utility.Current.GetExcelRange(owner, executionOptions, excelRangeLabel, null).Value as object?[,];

                if (values == null)
                {
                    // When no array was read, only the first-pass replacement is returned and
                    // column expressions stay unresolved.
                    return sqlQuery;
                }

                foreach (iea_fields_v field in fieldss)
                {
                    // Each column is described by its sorting order, name, .NET type and internal
                    // type.
                    resultSet.Fields.Add(
                        new DatabaseColumn(
                            owner, executionOptions, (int)field.fid_sorting_order, field.fid_name, field.fid_dotnet_datatype,
                            field.fid_internal_datatype));
                }

                // The row arrays below come from the pool supplied by the execution options.
                SparseArrayPool sparseArrayPool = executionOptions.GetSparseArrayObjectPool();

                // Copies the block's cells row by row into the ResultSet. For a block 3 rows high
                // and 4 columns wide, three pooled SparseArrays of width 4 are added. Cell [0,0]
                // is read from values[1,1], because the +1 offsets map the zero-based loop indexes
                // onto Excel's one-based array.
                for (int rowIndex = 0; rowIndex < blockCube.Height; rowIndex++)
                {
                    SparseArray sparseArray = SparseArray.CreateWithPooling(
                        owner, executionOptions, 0, (int)blockCube.Width, sparseArrayPool);

                    for (int columnIndex = 0; columnIndex < blockCube.Width; columnIndex++)
                    {
                        sparseArray[columnIndex] = values[rowIndex + 1, columnIndex + 1];
                    }

                    resultSet.Data.Add(sparseArray);
                }

                // The active cell's X, Y and Z coordinates locate the row and column against which
                // the column expressions are evaluated.
                Point3d point = Utility.Current.GetPointFromExcelRange(owner, executionOptions, activeCell);

                // The second pass receives the blocks by code, all model fields, the border map,
                // the cell snapshot and the active field, and it runs in SQL mode.
                sqlQuery = Utility.Current.ReplaceColumnExpressions(
                    owner                                ,
                    executionOptions                     ,
                    database.blocks.ToDictionarySafe(
                        owner, executionOptions, b => b.blk_code,
                        b => b), database.fields, block,
                    blocks, resultSet, modelCache, workbook,
                    sqlQuery, activeField, point.X, point.Y, point.Z,
                    ColumnExpressionMode.SQL, parameters);
            }

            return sqlQuery;
        }

        /// <summary>
        /// Lets the user choose a value for the currently selected field and current selected cell.
        /// </summary>
        ///
        /// <param name="owner">Draritix Producer state.</param>
        /// <param name="executionOptions">Producer options to be used for execution.</param>
        private void ChooseFieldValue(GlobalState owner, ExecutionOptions executionOptions)
        {
            // Only fields with a list source get a chooser; for other fields the method returns
            // without doing anything.
            try
            {
                if (!string.IsNullOrEmpty(SelectedField.fid_list_source))
                {
                    // The active cell is captured once. The query callback closure, the old value
                    // and the write-back all refer to this same cell.
                    Range activeCell = Globals.ThisAddIn.Application.ActiveCell;

                    if (Utility.Current.CheckConnection(owner, executionOptions))
                    {
                        using (ChooseFieldValueForm chooser =
                               new ChooseFieldValueForm(owner, executionOptions))
                        {
                            // The lambda lets the chooser rewrite each of its queries through
                            // ReplaceParametersInQuery for the captured cell. The field's list
                            // settings describe the lookup source, and the cell's current value is
                            // passed along after conversion to a string.
                            chooser.SetDataSource(
                                owner, executionOptions, (p, q) => ReplaceParametersInQuery(owner, executionOptions, p, q, activeCell), SelectedField.fid_name,
                                null, SelectedField.fid_list_code_field, SelectedField.fid_list_value_field,
                                SelectedField.fid_list_source, SelectedField.fid_list_where_clause,
                                SelectedField.fid_list_sort_expression, 0, DataBasicUtility.ConvertToString(owner, executionOptions, (object)activeCell.Value2)
                            );

                            // The cell is changed only when the dialog closes with OK; any other
                            // result leaves it as it was.
                            if (chooser.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                            {
                                Workbook workbook = Globals.ThisAddIn.Application.ActiveWorkbook;

                                // The old value must be read before the assignment below; once the
                                // assignment runs, Value2 already holds the new value, and the
                                // pending change would record the wrong original.
                                object oldValue = activeCell.Value2;
                                object newValue = chooser.SelectedValue;

                                activeCell.Value2 = newValue;

                                using (SystemWorkingContext systemWorkingContext = Utility.Current.CreateSystemWorkingContext(
                                           owner, executionOptions, workbook))
                                {
                                    // Records the edit as a pending change for the selected block,
                                    // with the old and new values and the cell address.
                                    Utility.Current.RegisterPendingChange(
                                        owner, executionOptions, systemWorkingContext, workbook, activeCell, oldValue, newValue,
                                        SelectedBlock);
                                }

                                Worksheet worksheet = workbook.ActiveSheet;

                                // The block details are then refreshed for the edited cell on the
                                // active sheet.
                                SetBlockInformation(owner, executionOptions, worksheet, activeCell);
                            }
                        }
                    }
                    else
                    {
                        DraritixTrace.WriteLine(
                            owner, executionOptions, "Connection not established. Chooser not displayed.", "itgencrn059",
                            null, null, null, null, LoggingLevel.Warning);
                    }
                }
            }
            catch (Exception exception)
            {
                ApplicationErrorHelper.HandleUnexpectedException(owner, executionOptions, null, exception);
            }
        }

        /// <summary>
        /// Acts only on workbooks recognised as models. Repository worksheets are shown when the
        /// model cache is not in debug mode and hidden when it is.
        /// </summary>
        private void ipWorksheetsToggleButton_Click(object sender, RibbonControlEventArgs e)
        {
            try
            {
                Workbook workbook = Globals.ThisAddIn.Application.ActiveWorkbook;

                if (Utility.Current.IsDraritixControlModel(owner, executionOptions, workbook))
                {
                    if (!WorkbookHasModel)
                    {
                        // A workbook recognised as a model but without a loaded model is reported
                        // as an error; the exception is caught by this handler's own catch.
                        throw new DraritixSystemException(
                            owner, executionOptions, "itgenarn003", "Model cache cannot be null.");
                    }

                    using (SystemWorkingContext systemWorkingContext = Utility.Current.CreateSystemWorkingContext(
                               owner, executionOptions, workbook))
                    {
                        if (!modelCache.DebugMode)
                        {
                            Utility.Current.ShowRepositoryWorksheets(owner, executionOptions, workbook);
                        }
                        else
                        {
                            // Unlike the show call, hiding takes the working context.
                            Utility.Current.HideRepositoryWorksheets(owner, executionOptions, systemWorkingContext, workbook);
                        }

                        // Settings are reloaded after the worksheets change, and the recalculation
                        // follows it, so formulas are recalculated against the reloaded settings.
                        LoadWorkbookSettings(owner, executionOptions, workbook);

                        Utility.Current.RecalculateAllFormulas(owner, executionOptions, workbook, false);
                    }
                }
            }
            catch (Exception exception)
            {
                ApplicationErrorHelper.HandleUnexpectedException(owner, executionOptions, null, exception);
            }
        }

        /// <summary>
        /// Keeps one trace window: an existing instance found through Current is brought forward,
        /// and otherwise a new window is created and shown.
        /// </summary>
        private void showTraceButton_Click(object sender, RibbonControlEventArgs e)
        {
            try
            {
                if (DebugTraceListenerForm.Current != null)
                {
                    DebugTraceListenerForm.Current.Activate();
                }
                else
                {
                    DebugTraceListenerForm dialog = new DebugTraceListenerForm();
                    dialog.Show();
                }
            }
            catch (Exception exception)
            {
                ApplicationErrorHelper.HandleUnexpectedException(owner, executionOptions, null, exception);
            }
        }

        /// <summary>
        /// Works like addRowButton_Click, except that the whole selected cube is passed rather than
        /// its MinPoint, so a multi-row selection is handed over in full.
        /// </summary>
        private void markRowAsNewButton_Click(object sender, RibbonControlEventArgs e)
        {
            try
            {
                if (selectedBlock != null)
                {
                    Workbook workbook = Globals.ThisAddIn.Application.ActiveWorkbook;

                    if (workbook != null)
                    {
                        Range     cell  = Globals.ThisAddIn.Application.Selection as Range;
                        Worksheet sheet = workbook.ActiveSheet;

                        using (SystemWorkingContext systemWorkingContext = Utility.Current.CreateSystemWorkingContext(
                                   owner, executionOptions, workbook))
                        {
                            Utility.Current.MarkRowAsNew(
                                owner, executionOptions, systemWorkingContext, workbook, selectedBlock,
                                Utility.Current.GetCubeFromExcelRange(owner, executionOptions, cell));
                        }

                        // The refresh uses the selection captured before the row was marked.
                        SetBlockInformation(owner, executionOptions, sheet, cell);
                    }
                }
            }
            catch (Exception exception)
            {
                ApplicationErrorHelper.HandleUnexpectedException(owner, executionOptions, null, exception);
            }
        }
    }
}
