/*
 * Handles the button clicks on the Actions ribbon tab by passing each request to the shared
 * Utility.Current instance: synchronization, connection handling, repository worksheet
 * maintenance, edit-mode switching, and opening dialogs and tools. Every handler wraps its work in
 * a try block and hands any exception to HandleUnexpectedException with the same argument set. Any
 * return value is stored and not read, so no handler reacts to success or failure beyond that
 * handler call. Handlers that change a workbook's repository or protection then call
 * LoadWorkbookSettings for that workbook, so the ribbon reloads its settings after the change.
 * Preferences, repository browsing and the query window first require CheckConnection to return
 * true.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

using Microsoft.Office.Interop.Excel;
using Microsoft.Office.Tools.Ribbon;

using Helpers.Conversions;

using Draritix.Producer.Data;
using Draritix.Producer.Windows.Forms;

namespace Draritix.Producer.Control
{
    /// <summary>
    /// Ribbon of the actions tab in the main menu of the Producer Control.
    /// </summary>
    public partial class ActionsRibbon
    {
        /// <summary>
        /// Performs a synchronization pass with the ReadOnly direction; the Pull and Push handlers
        /// below differ only in the SyncDirections value passed to the same Synchronize call.
        /// </summary>
        private void buttonActionRefreshAll_Click(object sender, RibbonControlEventArgs e)
        {
            try
            {
                bool result = Utility.Current.Synchronize(SyncDirections.ReadOnly);
            }
            catch (Exception ex)
            {
                // The same handler call and arguments are used in every catch block in this class,
                // so exceptions from any action are reported the same way.
                bool result = Utility.Current.HandleUnexpectedException(ex, aborted: false, name: null, afterShow: false, applicationName: EmptyValues.DefaultFlags);
            }
        }

        private void buttonActionPullChanges_Click(object sender, RibbonControlEventArgs e)
        {
            try
            {
                // Synchronizes with the Download direction, pulling changes rather than only
                // refreshing.
                bool result = Utility.Current.Synchronize(SyncDirections.Download);
            }
            catch (Exception ex)
            {
                bool result = Utility.Current.HandleUnexpectedException(ex, aborted: false, name: null, afterShow: false, applicationName: EmptyValues.DefaultFlags);
            }
        }

        private void buttonActionPushChanges_Click(object sender, RibbonControlEventArgs e)
        {
            try
            {
                // Synchronizes with the Upload direction to push local changes.
                bool result = Utility.Current.Synchronize(SyncDirections.Upload);
            }
            catch (Exception ex)
            {
                bool result = Utility.Current.HandleUnexpectedException(ex, aborted: false, name: null, afterShow: false, applicationName: EmptyValues.DefaultFlags);
            }
        }

        private void buttonActionPendingChanges_Click(object sender, RibbonControlEventArgs e)
        {
            try
            {
                Workbook activeWorkbook = ExcelHost.ThisAddIn.Application.ActiveWorkbook;
                // The pending changes are queried with the settings held in the modelCache field,
                // and the same settings object is handed to the form with the list, so both work
                // from one configuration.
                List<iea_pending_changes_v> pendingChanges = Utility.Current.GetPendingChanges(modelCache.Settings);
                PendingChangeListForm form = new PendingChangeListForm();
                form.SetDataSource(modelCache.Settings, pendingChanges);
                // The list form is shown modally, so the ribbon is blocked until it closes; the
                // dialog result is not used.
                DialogResult result = form.ShowDialog();
            }
            catch (Exception ex)
            {
                bool result = Utility.Current.HandleUnexpectedException(ex, aborted: false, name: null, afterShow: false, applicationName: EmptyValues.DefaultFlags);
            }
        }

        private void buttonActionConnectionOpenClosed_Click(object sender, RibbonControlEventArgs e)
        {
            try
            {
                // The boolean result of the connection check is not used here; the call itself
                // performs the connect or check.
                bool result = Utility.Current.CheckConnection();
            }
            catch (Exception ex)
            {
                bool result = Utility.Current.HandleUnexpectedException(ex, aborted: false, name: null, afterShow: false, applicationName: EmptyValues.DefaultFlags);
            }
        }

        private void buttonActionConnectionCloseOpened_Click(object sender, RibbonControlEventArgs e)
        {
            try
            {
                // After disconnecting, the split button is switched to the disconnected image and
                // the translated connect label and supertip, so it offers connecting again.
                Utility.Current.DisconnectConnection();

                HistorySplitButton.Image = ButtonImages.connect_disconnected_32;
                HistorySplitButton.Label = DataContext.Current.Translations.fenladex_control_connect;
                HistorySplitButton.SuperTip = DataContext.Current.Translations.fenladex_control_connect_supertip;

                // This button stays disabled until other code enables it again.
                ExtrasSecondaryButton.Enabled = false;
            }
            catch (Exception ex)
            {
                bool result = Utility.Current.HandleUnexpectedException(ex, aborted: false, name: null, afterShow: false, applicationName: EmptyValues.DefaultFlags);
            }
        }

        private void buttonActionConnectionConfigure_Click(object sender, RibbonControlEventArgs e)
        {
            try
            {
                // Opens the connection configuration dialog; its boolean result is not acted on.
                bool result = Utility.Current.OpenConfigurationDialog();
            }
            catch (Exception ex)
            {
                bool result = Utility.Current.HandleUnexpectedException(ex, aborted: false, name: null, afterShow: false, applicationName: EmptyValues.DefaultFlags);
            }
        }

        private void buttonActionPreferences_Click(object sender, RibbonControlEventArgs e)
        {
            try
            {
                // The preferences dialog is opened only when the connection check succeeds;
                // otherwise nothing further happens.
                if (Utility.Current.CheckConnection())
                {
                    bool result = Utility.Current.OpenPreferencesDialog();
                }
            }
            catch (Exception ex)
            {
                bool result = Utility.Current.HandleUnexpectedException(ex, aborted: false, name: null, afterShow: false, applicationName: EmptyValues.DefaultFlags);
            }
        }

        private void buttonActionRepositoryEditor_Click(object sender, RibbonControlEventArgs e)
        {
            try
            {
                Workbook activeWorkbook = ExcelHost.ThisAddIn.Application.ActiveWorkbook;
                // Settings are reloaded once the editor call returns, so any changes made in the
                // editor show up in the ribbon.
                Utility.Current.OpenRepositoryEditor(activeWorkbook);
                LoadWorkbookSettings(activeWorkbook);
            }
            catch (Exception ex)
            {
                bool result = Utility.Current.HandleUnexpectedException(ex, aborted: false, name: null, afterShow: false, applicationName: EmptyValues.DefaultFlags);
            }
        }

        private void buttonActionRepositoryCreate_Click(object sender, RibbonControlEventArgs e)
        {
            try
            {
                // The inner try handles failures during creation, while the outer finally
                // re-enables screen updating even if the error handler itself throws.
                try
                {
                    Workbook activeWorkbook = ExcelHost.ThisAddIn.Application.ActiveWorkbook;
                    // Screen updating is switched off so the worksheet creation and reading steps
                    // do not redraw Excel while they run.
                    activeWorkbook.Application.ScreenUpdating = false;
                    Utility.Current.CreateRepositoryWorksheet(activeWorkbook);
                    // The remaining steps run only when the newly created repository can be read
                    // back into the workbook.
                    if (Utility.Current.ReadWorkbookRepository(activeWorkbook))
                    {
                        Utility.Current.UnprotectWorkbook(activeWorkbook);
                        ModelCache cache = Utility.Current.GetModelCache(activeWorkbook);
                        // Each level (cache, settings, model) is checked for null, so the author
                        // is set only when a model record exists for this workbook.
                        if (cache != null && cache.Settings != null)
                        {
                            iea_models_v model = Utility.Current.GetModel(cache.Settings);
                            if (model != null)
                            {
                                // A newly created model is stamped with the current user's full
                                // name as its author.
                                model.mdl_author = Utility.Current.UserFullName;
                            }
                        }
                        LoadWorkbookSettings(activeWorkbook);
                    }
                    activeWorkbook.Application.ScreenUpdating = true;
                }
                catch (Exception ex)
                {
                    bool result = Utility.Current.HandleUnexpectedException(ex, aborted: false, name: null, afterShow: false, applicationName: EmptyValues.DefaultFlags);
                }
            }
            finally
            {
                // The active workbook is read again here, because the variable from the try block
                // is out of scope in the finally block.
                Workbook activeWorkbook2 = ExcelHost.ThisAddIn.Application.ActiveWorkbook;
                activeWorkbook2.Application.ScreenUpdating = true;
            }
        }

        private void buttonActionRepositoryDrop_Click(object sender, RibbonControlEventArgs e)
        {
            try
            {
                Workbook activeWorkbook = ExcelHost.ThisAddIn.Application.ActiveWorkbook;
                // Deletion needs an explicit Yes; the default button is the second one (No), so
                // pressing Enter cancels.
                if (MessageBox.Show(DataContext.Current.Translations.fenladex_confirm_delete_model, Utility.Current.ApplicationName, MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2) == DialogResult.Yes)
                {
                    Utility.Current.RemoveRepositoryWorksheet(activeWorkbook);
                    LoadWorkbookSettings(activeWorkbook);
                }
            }
            catch (Exception ex)
            {
                bool result = Utility.Current.HandleUnexpectedException(ex, aborted: false, name: null, afterShow: false, applicationName: EmptyValues.DefaultFlags);
            }
        }

        private void buttonActionRepositoryUpgrade_Click(object sender, RibbonControlEventArgs e)
        {
            try
            {
                Workbook activeWorkbook = ExcelHost.ThisAddIn.Application.ActiveWorkbook;
                // Upgrade, re-read and settings reload happen only when the workbook already has a
                // repository worksheet; otherwise the click does nothing.
                if (Utility.Current.HasRepositoryWorksheet(activeWorkbook))
                {
                    Utility.Current.UpgradeWorkbookRepository(activeWorkbook);
                    // The repository is read again after the upgrade so the reloaded settings
                    // reflect the upgraded structure.
                    bool result = Utility.Current.ReadWorkbookRepository(activeWorkbook);
                    LoadWorkbookSettings(activeWorkbook);
                }
            }
            catch (Exception ex)
            {
                bool result = Utility.Current.HandleUnexpectedException(ex, aborted: false, name: null, afterShow: false, applicationName: EmptyValues.DefaultFlags);
            }
        }

        private void buttonActionRepositoryValidate_Click(object sender, RibbonControlEventArgs e)
        {
            try
            {
                Workbook activeWorkbook = ExcelHost.ThisAddIn.Application.ActiveWorkbook;
                // Validation runs only for workbooks with a repository worksheet, and it does not
                // reload the settings afterwards.
                if (Utility.Current.HasRepositoryWorksheet(activeWorkbook))
                {
                    Utility.Current.ValidateWorkbookRepository(activeWorkbook);
                }
            }
            catch (Exception ex)
            {
                bool result = Utility.Current.HandleUnexpectedException(ex, aborted: false, name: null, afterShow: false, applicationName: EmptyValues.DefaultFlags);
            }
        }

        private void buttonActionRepositoryToggleEditMode_Click(object sender, RibbonControlEventArgs e)
        {
            try
            {
                // The isRefreshing flag blocks re-entry while a toggle and its settings reload are
                // in progress; the finally block clears it again even after an exception.
                if (isRefreshing)
                {
                    return;
                }
                isRefreshing = true;
                Workbook activeWorkbook = ExcelHost.ThisAddIn.Application.ActiveWorkbook;
                // Without a model cache for the workbook there is no edit mode to toggle, and the
                // settings are not reloaded.
                if (modelCache != null)
                {
                    // Entering edit mode needs the model edit password check to pass before the
                    // workbook is unprotected; leaving edit mode protects the workbook without any
                    // prompt.
                    if (!modelCache.EditMode)
                    {
                        if (Utility.Current.CheckModelEditPassword(activeWorkbook))
                        {
                            Utility.Current.UnprotectWorkbook(activeWorkbook);
                        }
                    }
                    else
                    {
                        Utility.Current.ProtectWorkbook(activeWorkbook);
                    }
                    // Settings are reloaded after either branch, even when the password check
                    // failed, so the ribbon shows the actual protection state.
                    LoadWorkbookSettings(activeWorkbook);
                }
            }
            catch (Exception ex)
            {
                bool result = Utility.Current.HandleUnexpectedException(ex, aborted: false, name: null, afterShow: false, applicationName: EmptyValues.DefaultFlags);
            }
            finally
            {
                isRefreshing = false;
            }
        }

        private void buttonActionRepositoryBrowse_Click(object sender, RibbonControlEventArgs e)
        {
            try
            {
                if (Utility.Current.CheckConnection())
                {
                    // The query tool is opened with admin set to true, and only after a successful
                    // connection check.
                    Utility.Current.OpenQueryTool(admin: true);
                }
            }
            catch (Exception ex)
            {
                bool result = Utility.Current.HandleUnexpectedException(ex, aborted: false, name: null, afterShow: false, applicationName: EmptyValues.DefaultFlags);
            }
        }

        private void buttonActionQueryWindow_Click(object sender, RibbonControlEventArgs e)
        {
            try
            {
                if (Utility.Current.CheckConnection())
                {
                    // The studio window is shown modelessly, so the ribbon and Excel stay usable
                    // while it is open.
                    StudioWindow window = new StudioWindow();
                    window.Show();
                }
            }
            catch (Exception ex)
            {
                bool result = Utility.Current.HandleUnexpectedException(ex, aborted: false, name: null, afterShow: false, applicationName: EmptyValues.DefaultFlags);
            }
        }

        private void buttonHelp_Click(object sender, RibbonControlEventArgs e)
        {
            try
            {
                // Opens help with the same EmptyValues.DefaultFlags value that the error handler
                // calls pass as applicationName.
                Utility.Current.OpenHelp(EmptyValues.DefaultFlags);
            }
            catch (Exception ex)
            {
                bool result = Utility.Current.HandleUnexpectedException(ex, aborted: false, name: null, afterShow: false, applicationName: EmptyValues.DefaultFlags);
            }
        }

        private void buttonWeb_Click(object sender, RibbonControlEventArgs e)
        {
            try
            {
                Utility.Current.OpenDraritixWebsite();
            }
            catch (Exception ex)
            {
                bool result = Utility.Current.HandleUnexpectedException(ex, aborted: false, name: null, afterShow: false, applicationName: EmptyValues.DefaultFlags);
            }
        }

        private void buttonDiagnostics_Click(object sender, RibbonControlEventArgs e)
        {
            try
            {
                // Shows the diagnostics dialog; the returned dialog result is not used.
                DialogResult result = Utility.Current.ShowDiagnosticsDialog();
            }
            catch (Exception ex)
            {
                bool result = Utility.Current.HandleUnexpectedException(ex, aborted: false, name: null, afterShow: false, applicationName: EmptyValues.DefaultFlags);
            }
        }

        private void buttonReportIssue_Click(object sender, RibbonControlEventArgs e)
        {
            try
            {
                // Shows the feedback dialog for reporting an issue; its dialog result is likewise
                // ignored.
                DialogResult result = Utility.Current.ShowFeedBackDialog();
            }
            catch (Exception ex)
            {
                bool result = Utility.Current.HandleUnexpectedException(ex, aborted: false, name: null, afterShow: false, applicationName: EmptyValues.DefaultFlags);
            }
        }
    }
}
