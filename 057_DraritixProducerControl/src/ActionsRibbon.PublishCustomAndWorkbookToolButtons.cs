/*
 * Handles the ribbon's clicks for publishing, model tools, workbook utilities and a pool of custom
 * buttons that other code can claim. Most handlers share one shape: refuse to run while a cell is
 * being edited, take the active workbook, often open a SystemWorkingContext in a using block so it
 * is disposed even on failure, and delegate the work to Utility.Current. Almost every handler ends
 * in a catch that passes the exception to ApplicationErrorHelper.HandleUnexpectedException, so
 * errors are reported instead of reaching the ribbon. ActivateRibbonButton, customButton_Click and
 * DeactivateRibbonButton share customRibbonButtons and each button's Tag to route clicks to
 * handlers registered by key. The selection fields and modelCache are read here but set elsewhere
 * in the class.
 */
using System;
using Draritix.Basics;
using System.Collections.Generic;
using System.Drawing;
using Microsoft.Office.Tools.Ribbon;
using System.Windows.Forms;
using Microsoft.Office.Interop.Excel;
using Application = Microsoft.Office.Interop.Excel.Application;
using Draritix.Producer.Data;
using Draritix.Producer.Moira;
using Draritix.Producer.Windows.Forms;
using Draritix.Producer.Windows.Forms.Properties;

namespace Draritix.Producer.Control
{
    public partial class ActionsRibbon : RibbonBase, Draritix.Producer.Office.IActionRibbon
    {
        /// <summary>
        /// Does nothing until a block has been selected. The `as` cast gives a null range when the
        /// current selection is not a cell range, such as a chart or shape.
        /// </summary>
        private void markRowAsUpdatedButton_Click(object sender, RibbonControlEventArgs e)
        {
            try
            {
                if (selectedBlock is null)
                {
                    return;
                }

                Workbook workbook = Globals.ThisAddIn.Application.ActiveWorkbook;
                Microsoft.Office.Interop.Excel.Range exRange = Globals.ThisAddIn.Application.Selection as Microsoft.Office.Interop.Excel.Range;
                Microsoft.Office.Interop.Excel.Worksheet activeSheet = workbook.ActiveSheet;

                // The cube is read from the selected range and marked inside a working context
                // that is disposed before the sheet's block information is refreshed below.
                using (SystemWorkingContext swc = Utility.Current.CreateSystemWorkingContext(owner, executionOptions, workbook, null))
                {
                    Utility.Current.MarkRowAsUpdated(owner, executionOptions, swc, workbook, selectedBlock, Utility.Current.GetCubeFromExcelRange(owner, executionOptions, exRange));
                }

                // Refreshes the block information for the same sheet and range after the mark, so
                // the ribbon reflects the updated row.
                SetBlockInformation(owner, executionOptions, activeSheet, exRange);
            }
            catch (Exception ex)
            {
                ApplicationErrorHelper.HandleUnexpectedException(owner, executionOptions, null, ex);
            }
        }

        /// <summary>
        /// Opens the parameter editor for the active workbook's model settings as a modal dialog.
        /// </summary>
        private void editParametersButton_Click(object sender, RibbonControlEventArgs e)
        {
            try
            {
                Workbook workbook = Globals.ThisAddIn.Application.ActiveWorkbook;

                // Without a model there are no settings to edit. The exception thrown here is
                // caught by this method's own catch and reported, so the form never opens.
                if (!WorkbookHasModel)
                {
                    throw new DraritixSystemException(owner, executionOptions, "itgenarn004", "Model must be present.");
                }

                using (EditParametersForm epForm = new EditParametersForm(owner, executionOptions))
                {
                    epForm.SetDataSource(owner, executionOptions, modelCache.Settings, workbook);

                    epForm.ShowDialog();
                }
            }
            catch (Exception ex)
            {
                ApplicationErrorHelper.HandleUnexpectedException(owner, executionOptions, null, ex);
                return;
            }
        }

        /// <summary>
        /// Makes sure the workbook exists on disk before opening the publish dialog, saving or
        /// prompting as needed.
        /// </summary>
        private void publishButton_Click(object sender, RibbonControlEventArgs e)
        {
            try
            {
                // Rejects the click while a cell is in edit mode. The ValidationException is
                // caught below, and its message tells the user to finish the edit and try again.
                if (Utility.Current.IsExcelInCellEditingMode)
                {
                    throw new ValidationException(owner, executionOptions, "itgenarn014", DataContext.Current.Translations.fenladex_control_continue_exit_cell_edit_message, DataContext.Current.Translations.fenladex_finish_your_edits_try_again);
                }

                Microsoft.Office.Interop.Excel.Workbook workbook = Globals.ThisAddIn.Application.ActiveWorkbook;

                string targetPath;

                // An empty Path means the workbook has never been saved, so there is no file yet
                // and the user must choose one.
                if (String.IsNullOrEmpty(workbook.Path))
                {
                    string filterString = Utility.Current.GetExcelFileSaveFilter(owner, executionOptions, ',');

                    // GetSaveAsFilename returns a file name string, or the Boolean False when the
                    // dialog is cancelled. The `as string` cast turns a cancel into null.
                    string saveAsResult = Globals.ThisAddIn.Application.GetSaveAsFilename(workbook.Name, filterString, null, DataContext.Current.Translations.fenladex_save_current_workbook_title) as string;

                    if (saveAsResult != null)
                    {
                        // The save format is chosen from the chosen file's extension. For example,
                        // a name ending in ".xlsm" passes ".xlsm" to GetExcelFileFormat.
                        workbook.SaveAs(saveAsResult, Utility.Current.GetExcelFileFormat(owner, executionOptions, System.IO.Path.GetExtension(saveAsResult)));
                        targetPath = saveAsResult;
                    }
                    else
                    {
                        // A cancelled Save As stops publishing, because there would be no file on
                        // disk.
                        throw new ValidationException(owner, executionOptions, "itgenaro015", DataContext.Current.Translations.fenladex_save_the_workbook_first);
                    }
                }
                else
                {
                    // Make sure there is a copy on disk to load on the server.
                    if (!workbook.Saved)
                    {
                        // Saves only when there are unsaved changes, so the file on disk matches
                        // what is open.
                        workbook.Save();
                        targetPath = workbook.Path;
                    }
                    else
                    {
                        targetPath = workbook.Path;
                    }
                }

                // targetPath is only used in this trace message. The publish form is given the
                // workbook object itself.
                DraritixTrace.WriteLine(owner, executionOptions, $"Saved source workbook as '{targetPath}'.", "itgencrn060");

                using (PublishWorkbookForm publishForm = new PublishWorkbookForm(owner, executionOptions))
                {
                    publishForm.SetDataSource(owner, executionOptions, workbook);

                    publishForm.ShowDialog();
                }
            }
            catch (Exception ex)
            {
                ApplicationErrorHelper.HandleUnexpectedException(owner, executionOptions, null, ex);
                return;
            }
        }

        /// <summary>
        /// Hands the whole new-model publish of the active workbook to Utility.Current, with no
        /// edit-mode or null checks of its own.
        /// </summary>
        private void publishToNewModelButton_Click(object sender, RibbonControlEventArgs e)
        {
            try
            {
                Microsoft.Office.Interop.Excel.Workbook workbook = Globals.ThisAddIn.Application.ActiveWorkbook;

                Utility.Current.PublishToNewModel(owner, executionOptions, workbook);
            }
            catch (Exception ex)
            {
                ApplicationErrorHelper.HandleUnexpectedException(owner, executionOptions, null, ex);
                return;
            }
        }

        /// <summary>
        /// Removes facts from the active workbook's model through Utility.Current. Any failure goes
        /// to the error helper.
        /// </summary>
        private void removeDownloadedFactsButton_Click(object sender, RibbonControlEventArgs e)
        {
            try
            {
                Microsoft.Office.Interop.Excel.Workbook workbook = Globals.ThisAddIn.Application.ActiveWorkbook;

                Utility.Current.RemoveFactsFromModel(owner, executionOptions, workbook);
            }
            catch (Exception ex)
            {
                ApplicationErrorHelper.HandleUnexpectedException(owner, executionOptions, null, ex);
                return;
            }
        }

        private void relocateReferencesButton_Click(object sender, RibbonControlEventArgs e)
        {
            try
            {
                // As with publishing, this is refused while a cell is in edit mode.
                if (Utility.Current.IsExcelInCellEditingMode)
                {
                    throw new ValidationException(owner, executionOptions, "itgenarn015", DataContext.Current.Translations.fenladex_control_continue_exit_cell_edit_message, DataContext.Current.Translations.fenladex_finish_your_edits_try_again);
                }

                Microsoft.Office.Interop.Excel.Workbook workbook = Globals.ThisAddIn.Application.ActiveWorkbook;

                // With no workbook open there is nothing to relocate, and the click is ignored.
                if (workbook != null)
                {
                    using (SystemWorkingContext swc = Utility.Current.CreateSystemWorkingContext(owner, executionOptions, workbook, null))
                    {
                        Utility.Current.RelocateOurXlamReferences(owner, executionOptions, swc, workbook);
                    }
                }
            }
            catch (Exception ex)
            {
                ApplicationErrorHelper.HandleUnexpectedException(owner, executionOptions, null, ex);
                return;
            }
        }

        /// <summary>
        /// Returns the active workbook's model cache, passing true for both trailing flags of
        /// GetModelCache. It returns null when no workbook is active.
        /// </summary>
        public ModelCache ModelCache
        {
            get
            {
                return Globals.ThisAddIn.Application.ActiveWorkbook != null ? Utility.Current.GetModelCache(owner, executionOptions, Globals.ThisAddIn.Application.ActiveWorkbook, null, true, true) : null;
            }
        }

        /// <summary>
        /// Same lookup as ModelCache but passes false for both trailing flags. It also returns null
        /// when no workbook is active.
        /// </summary>
        public ModelCache GetModelCacheIfLoaded()
        {
            return Globals.ThisAddIn.Application.ActiveWorkbook != null ? Utility.Current.GetModelCache(owner, executionOptions, Globals.ThisAddIn.Application.ActiveWorkbook, null, false, false) : null;
        }

        /// <summary>
        /// Read-only views of the block, field and row entity id last selected. This file only
        /// reads them.
        /// </summary>
        public iea_blocks_v SelectedBlock
        {
            get
            {
                return this.selectedBlock;
            }
        }

        public iea_fields_v SelectedField 
        { 
            get
            {
                return this.selectedField;
            }
        }

        public string SelectedRowEntityId
        {
            get
            {
                return this.selectedRowEntityId;
            }
        }

        /// <summary>
        /// Claims the first button in allCustomRibbonButtons that is not yet in
        /// customRibbonButtons. The key and handler are stored on it, and the button and the
        /// customizations group are shown. For example, with three pooled buttons and keys "a" and
        /// "b" active, activating "c" uses the third button. If every button is taken, the loop
        /// ends and nothing changes.
        /// </summary>
        public void ActivateRibbonButton(string key, string text, System.Drawing.Image image, CustomButtonClickEventHandler eventHandler)
        {
            try
            {
                foreach (RibbonButton rb in allCustomRibbonButtons)
                {
                    if (!this.customRibbonButtons.ContainsValue(rb))
                    {
                        // A key that is already active is ignored. The loop stops at the first
                        // free button without changing it, so one key never owns two buttons.
                        if (this.customRibbonButtons.ContainsKey(key))
                        {
                            break;
                        }

                        Office.OfficeUtility.SetRibbonButtonLabel(owner, executionOptions, rb, text);
                        // A null image falls back to the default 32-pixel custom button image.
                        Office.OfficeUtility.SetRibbonButtonImage(owner, executionOptions, rb, image != null ? image : Resources.default_custom_button_image_32);
                        // customButton_Click reads this key and handler pair back to find out what
                        // to run.
                        rb.Tag = new KeyValuePair<string, CustomButtonClickEventHandler>(key, eventHandler);

                        Office.OfficeUtility.SetRibbonButtonVisibility(owner, executionOptions, rb, true);
                        // Showing the group is needed because DeactivateRibbonButton hides it once
                        // no button is visible.
                        Office.OfficeUtility.SetRibbonGroupVisibility(owner, executionOptions, this.customizationsGroup, true);

                        customRibbonButtons.AddSafe(owner, executionOptions, key, rb);
                        break;
                    }
                }
            }
            catch (Exception ex)
            {
                ApplicationErrorHelper.HandleUnexpectedException(owner, executionOptions, null, ex);
            }
        }

        /// <summary>
        /// Uses the owner and executionOptions passed in, which hide the class members of the same
        /// names. An unknown key does nothing.
        /// </summary>
        public void DeactivateRibbonButton(GlobalState owner, ExecutionOptions executionOptions, string key)
        {
            try
            {
                RibbonButton rb;

                if (this.customRibbonButtons.TryGetValue(key, out rb))
                {
                    // The key is removed from the map and the button is hidden, which returns the
                    // button to the free pool for a later ActivateRibbonButton.
                    this.customRibbonButtons.Remove(key);
                    Office.OfficeUtility.SetRibbonButtonVisibility(owner, executionOptions, rb, false);
                    
                    // Any remaining visible ones?
                    bool anyVisible = false;

                    // Looks for any visible item left in the group and stops at the first one
                    // found.
                    foreach (RibbonButton ribbonButton in this.customizationsGroup.Items)
                    {
                        if (ribbonButton.Visible)
                        {
                            anyVisible = true;
                            break;
                        }
                    }

                    // Hides the whole customizations group when its last visible button has just
                    // been deactivated.
                    Office.OfficeUtility.SetRibbonGroupVisibility(owner, executionOptions, this.customizationsGroup, anyVisible);
                }
            }
            catch (Exception ex)
            {
                ApplicationErrorHelper.HandleUnexpectedException(owner, executionOptions, null, ex);
            }
        }

        /// <summary>
        /// One click handler serves every pooled custom button. It tells them apart by the key
        /// stored in Tag.
        /// </summary>
        private void customButton_Click(object sender, RibbonControlEventArgs e)
        {
            try
            {
                RibbonButton ribbonButton = sender as RibbonButton;

                // A button that was never activated has no key and handler pair in Tag, so its
                // click is ignored.
                if (ribbonButton != null && ribbonButton.Tag is KeyValuePair<string,CustomButtonClickEventHandler>)
                {
                    KeyValuePair<string, CustomButtonClickEventHandler> tag = (KeyValuePair<string, CustomButtonClickEventHandler>)ribbonButton.Tag;

                    string command = tag.Key;

                    // The stored key is passed to the registered handler as the command, with this
                    // ribbon as the sender.
                    tag.Value(this, new CustomButtonClickEventArgs(command));
                }
            }
            catch (Exception ex)
            {
                ApplicationErrorHelper.HandleUnexpectedException(owner, executionOptions, null, ex);
            }
        }

        private void translateToolButton_Click(object sender, RibbonControlEventArgs e)
        {
            try
            {
                // Translation is refused while a cell is in edit mode.
                if (Utility.Current.IsExcelInCellEditingMode)
                {
                    throw new ValidationException(owner, executionOptions, "itgenarn016", DataContext.Current.Translations.fenladex_control_continue_exit_cell_edit_message, DataContext.Current.Translations.fenladex_finish_your_edits_try_again);
                }

                Microsoft.Office.Interop.Excel.Workbook workbook = Globals.ThisAddIn.Application.ActiveWorkbook;
                Utility.Current.Translate(owner, executionOptions, workbook);

            }
            catch (Exception ex)
            {
                ApplicationErrorHelper.HandleUnexpectedException(owner, executionOptions, null, ex);
            }
        }

        /// <summary>
        /// Lets the user pick a style template in a modal dialog. The dialog is disposed when it
        /// closes.
        /// </summary>
        private void applyStyleButton_Click(object sender, RibbonControlEventArgs e)
        {
            try
            {
                if (Utility.Current.IsExcelInCellEditingMode)
                {
                    throw new ValidationException(owner, executionOptions, "itgenarn017", DataContext.Current.Translations.fenladex_control_continue_exit_cell_edit_message, DataContext.Current.Translations.fenladex_finish_your_edits_try_again);
                }

                DraritixTrace.WriteLine(owner, executionOptions, "Choose style template.", "itgencrn061");

                using (ChooseStyleTemplate chooseStyleTemplate = new ChooseStyleTemplate(owner, executionOptions))
                {
                    chooseStyleTemplate.ShowDialog(); 
                }
            }
            catch (Exception ex)
            {
                ApplicationErrorHelper.HandleUnexpectedException(owner, executionOptions, null, ex);
            }
        }

        /// <summary>
        /// Asks the user for a range through the workbook-side macro, then hides its empty rows
        /// with a second macro.
        /// </summary>
        private void hideEmptyRowsButton_Click(object sender, RibbonControlEventArgs e)
        {
            try
            {
                if (Utility.Current.IsExcelInCellEditingMode)
                {
                    throw new ValidationException(owner, executionOptions, "itgenarn034", DataContext.Current.Translations.fenladex_control_continue_exit_cell_edit_message, DataContext.Current.Translations.fenladex_finish_your_edits_try_again);
                }

                // Calls the macro "I_SelectRange" with a prompt and the application name. The
                // result is treated as a range address string.
                string r1 = (string)Globals.ThisAddIn.Application.Run("I_SelectRange", DataContext.Current.Translations.fenladex_control_enter_excel_range_with_zeroes_and_empty, ApplicationHelper.GetApplicationName(owner, executionOptions));

                // A null or empty answer from the range prompt ends the action without changing
                // anything.
                if (!String.IsNullOrEmpty(r1))
                {
                    Microsoft.Office.Interop.Excel.Range range = Utility.Current.GetExcelRange(owner, executionOptions, r1, null);

                    // The working context makes sure the workbook is unlocked before the hide
                    // macro changes row visibility.
                    using (SystemWorkingContext swc = Utility.Current.CreateSystemWorkingContext(owner, executionOptions, Globals.ThisAddIn.Application.ActiveWorkbook, null))
                    {
                        swc.EnsureWorkbookUnlocked(owner, executionOptions);

                        Globals.ThisAddIn.Application.Run("I_HideEmptyRowsForRange", range);
                    }
                }
            }
            catch (Exception ex)
            {
                ApplicationErrorHelper.HandleUnexpectedException(owner, executionOptions, null, ex);
            }
        }

        /// <summary>
        /// Structure checks run only when a workbook is open. Edit mode is refused first.
        /// </summary>
        private void checkStructureButton_Click(object sender, RibbonControlEventArgs e)
        {
            try
            {
                if (Utility.Current.IsExcelInCellEditingMode)
                {
                    throw new ValidationException(owner, executionOptions, "itgenarn056", DataContext.Current.Translations.fenladex_control_continue_exit_cell_edit_message, DataContext.Current.Translations.fenladex_finish_your_edits_try_again);
                }

                Microsoft.Office.Interop.Excel.Workbook workbook = Globals.ThisAddIn.Application.ActiveWorkbook;

                if (workbook != null)
                {
                    Utility.Current.CheckWorkbookStructure(owner, executionOptions, workbook);
                }
            }
            catch (Exception ex)
            {
                ApplicationErrorHelper.HandleUnexpectedException(owner, executionOptions, null, ex);
                return;
            }
        }

        /// <summary>
        /// Opens the data cache window without blocking, so this handler returns at once. The
        /// window's lifetime is not tied to this method.
        /// </summary>
        private void dataCacheButton_Click(object sender, RibbonControlEventArgs e)
        {
            try
            {
                DataCacheForm dataCacheForm = new DataCacheForm(owner, executionOptions);

                dataCacheForm.Show();
            }
            catch (ValidationException ex)
            {
                // Unlike the other handlers, a ValidationException here is wrapped in a new
                // ValidationException with its own code and thrown out of the handler. The sibling
                // catch below does not see exceptions thrown from this catch.
                throw new ValidationException(owner, executionOptions, "itgendch019", DataContext.Current.Translations.fenladex_dch019_user_message, DataContext.Current.Translations.fenladex_dch019_hint, innerException: ex);
            }
            catch (Exception ex)
            {
                ApplicationErrorHelper.HandleUnexpectedException(owner, executionOptions, null, ex);
            }
        }

        /// <summary>
        /// Registers the VBA callback again while a working context for the active workbook is held
        /// open. The context itself is not passed to RegisterCallback.
        /// </summary>
        private void reregisterVbaIntegrationButton_Click(object sender, RibbonControlEventArgs e)
        {
            try
            {
                if (Utility.Current.IsExcelInCellEditingMode)
                {
                    throw new ValidationException(owner, executionOptions, "itgenarn045", DataContext.Current.Translations.fenladex_control_continue_exit_cell_edit_message, DataContext.Current.Translations.fenladex_finish_your_edits_try_again);
                }

                Microsoft.Office.Interop.Excel.Workbook workbook = Globals.ThisAddIn.Application.ActiveWorkbook;

                if (workbook != null)
                {
                    using (SystemWorkingContext swc = Utility.Current.CreateSystemWorkingContext(owner, executionOptions, workbook, null))
                    {
                        Utility.Current.RegisterCallback(owner, executionOptions, true, true);
                    }
                }
            }
            catch (Exception ex)
            {
                ApplicationErrorHelper.HandleUnexpectedException(owner, executionOptions, null, ex);
                return;
            }
        }

        /// <summary>
        /// Disposes the designer's component container only during an explicit Dispose. The base
        /// class is always given the chance to release its own resources.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }

            base.Dispose(disposing);
        }
    }
}
