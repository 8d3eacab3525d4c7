/*
 * Ribbon button handlers for the Excel add-in. They fill the active cell from a list dialog, show
 * or hide repository worksheets, open the debug trace window, and assign the current selection to
 * a block. Each handler wraps its work in try/catch and passes any exception to
 * Utility.Current.HandleUnexpectedException with the debug flag and no extra context. The
 * list-choice path takes its list definition from SelectedField and checks the connection. It then
 * shows a modal form seeded with the cell's current value, writes the chosen value, registers it
 * as a pending change against SelectedBlock, and recolours the cell.
 */
using System;
using Microsoft.Office.Tools.Ribbon;
using Excel = Microsoft.Office.Interop.Excel;

namespace Draritix.Producer.Control
{
    public partial class ActionsRibbon : RibbonBase
    {
        private void OnChooseFieldValueClick(object sender, RibbonControlEventArgs e)
        {
            try
            {
                ShowChooseFieldValueDialog();
            }
            catch (Exception ex)
            {
                Utility.Current.HandleUnexpectedException(ex, Utility.DebugMode, null);
            }
        }

        private void ShowChooseFieldValueDialog()
        {
            try
            {
                // Only a field with a non-empty list source gets the dialog; otherwise the click
                // does nothing and shows no message.
                if(!String.IsNullOrEmpty(SelectedField.fid_list_source)) {
                    // The active cell is captured before the dialog opens, so the write later
                    // targets this cell, and its current Value2 is handed to the form as the last
                    // argument.
                    Excel.Range r = Globals.ThisAddIn.Application.ActiveCell;

                    if(Utility.Current.CheckConnection())
                    {
                        ChooseFieldValueForm csv = new ChooseFieldValueForm();

                        csv.SetValues(
                                SelectedField.fid_name,
                                null,
                                SelectedField.fid_list_code_field,
                                SelectedField.fid_list_value_field,
                                SelectedField.fid_list_source,
                                SelectedField.fid_list_sort_expression,
                                r.Value2
                            );

                        // Any result other than OK leaves the cell, the workbook protection and
                        // the pending changes untouched.
                        if (csv.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                        {
                            Excel.Workbook b = Globals.ThisAddIn.Application.ActiveWorkbook;
                            
                            // The write below happens with the workbook unprotected, and
                            // protection is put back once the change is registered, or when
                            // anything between here and the protect call throws, along with
                            // clearing the working flag.
                            Utility.Current.UnprotectWorkbook(b);

                            try
                            {
                                Utility.Current.SystemCurrentlyWorking = true;

                                // The old value is read again just before the write, so the
                                // pending change records exactly what the cell held when it was
                                // overwritten.
                                object old_value = r.Value2;

                                object new_value = csv.SelectedValue;

                                r.Value2 = new_value;

                                // The registration ties together the workbook, the written range,
                                // both values and the currently selected block.
                                iea_pending_changes_v pending_change = Utility.Current.RegisterPendingChange(b, r, old_value, new_value, SelectedBlock);
                            }
                            finally
                            {
                                Utility.Current.SystemCurrentlyWorking = false;

                                Utility.Current.ProtectWorkbook(b);
                            }

                            // Recolouring runs only after protection has been restored, and only
                            // on the OK path.
                            SetFillColorCell(Globals.ThisAddIn.Application.ActiveSheet, r);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Utility.Current.HandleUnexpectedException(ex, Utility.DebugMode, null);
            }
        }

        private void OnToggleRepositoryClick(object sender, RibbonControlEventArgs e)
        {
            try
            {
                Excel.Workbook wkb = Globals.ThisAddIn.Application.ActiveWorkbook;

                // A workbook without a repository worksheet is left alone, and its settings are
                // not reloaded.
                if (Utility.Current.HasRepositoryWorksheet(wkb))
                {
                    // When modelCache.DebugMode is false the repository sheets are shown, and when
                    // it is true they are hidden; LoadWorkbookSettings then reloads the workbook's
                    // settings either way.
                    if (!modelCache.DebugMode)
                    {
                        Utility.Current.ShowRepositoryWorksheets(wkb);
                    }
                    else
                    {
                        Utility.Current.HideRepositoryWorksheets(wkb);
                    }

                    LoadWorkbookSettings(wkb);
                }
            }
            catch (Exception ex)
            {
                Utility.Current.HandleUnexpectedException(ex, Utility.DebugMode, null);
            }
        }

        private void OnDebugTraceClick(
            object sender
            , RibbonControlEventArgs e)
        {
            try
            {
                // Only one trace window is kept: if one is already open it is brought forward and
                // no second one is created.
                if (Draritix.Producer.Windows.Forms.DebugTraceListenerForm.Current != null)
                {
                    Draritix.Producer.Windows.Forms.DebugTraceListenerForm.Current.Activate();
                    return;
                }

                Draritix.Producer.Windows.Forms.DebugTraceListenerForm f
                    = new Draritix.Producer.Windows.Forms.DebugTraceListenerForm();

                // Show is modeless, so Excel stays usable while the trace window is open.
                f.Show();
            }
            catch (Exception ex)
            {
                Utility.Current.HandleUnexpectedException(ex, Utility.DebugMode, null);
            }
        }

        private void OnSelectBlockClick(object sender, RibbonControlEventArgs e)
        {
            try
            {
                Excel.Workbook wkb = Globals.ThisAddIn.Application.ActiveWorkbook;

                // Without a blockVersion the button does nothing.
                if (blockVersion != null)
                {
                    // The block field is updated from the range that GetSelectionRange derives
                    // from the selection, while the recolouring below is given the raw Selection
                    // object.
                    Utility.Current.UpdateWorkbookBlockField(
                        wkb
                        , blockVersion
                        , Utility.Current.GetSelectionRange(Globals.ThisAddIn.Application.Selection));

                    SetFillColorCell(
                        wkb.ActiveSheet
                        , Globals.ThisAddIn.Application.Selection);
                }
            }
            catch (Exception ex)
            {
                Utility.Current.HandleUnexpectedException(ex, Utility.DebugMode, null);
            }
        }
    }
}
