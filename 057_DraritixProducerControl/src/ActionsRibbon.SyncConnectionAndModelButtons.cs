/*
 * Handles the add-in's ribbon button clicks for the active Excel workbook. These cover syncing
 * with the repository, connecting and disconnecting, opening dialogs, installing, upgrading,
 * validating or removing the workbook's model, and switching design mode. Every handler with a
 * body sends any exception to ApplicationErrorHelper.HandleUnexpectedException, using the shared
 * owner and executionOptions fields. Most handlers first refuse to run while a cell is being
 * edited, by throwing a ValidationException that their own catch reports. Repository work runs
 * inside a disposable SystemWorkingContext. It is followed by LoadWorkbookSettings and often
 * RecalculateAllFormulas, so that the shared modelCache, WorkbookHasModel and the workbook's
 * formulas reflect the change.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Draritix.Basics;
using Draritix.Producer.Control;
using Draritix.Producer.Control.Properties;
using Draritix.Producer.Data;
using Draritix.Producer.Office;
using Draritix.Producer.Windows.Forms;
using Microsoft.Office.Interop.Excel;
using Microsoft.Office.Tools.Ribbon;

namespace Draritix.Producer.Control
{
    /// <summary>
    /// Provides the ribbon actions to be installed.
    /// </summary>
    public partial class ActionsRibbon : IActionRibbon
    {
        /// <summary>
        /// Open the about dialog from Draritix Producer : Control.
        /// </summary>
        /// <param name="sender">Sender.</param>
        /// <param name="e">Event arguments.</param>
        private void aboutButton_Click(object sender,
                RibbonControlEventArgs e)
        {
            // The catch turns any failure in the about dialog into the standard error report, so
            // no exception leaves the ribbon event.
            try
            {
                // The dialog gets the same owner and executionOptions that all the handlers pass
                // down to Utility.Current.
                Utility.Current.ShowAboutDialog(owner, executionOptions);
            }
            catch (Exception ex)
            {
                ApplicationErrorHelper.HandleUnexpectedException(owner, executionOptions, null, ex);
            }
        }

        /// <summary>
        /// Synchronizes the data in the current document with the repository.
        /// </summary>
        /// <param name="sender">Sender.</param>
        /// <param name="e">Event arguments.</param>
        private void syncButton_Click(object sender,
                RibbonControlEventArgs e)
        {
            try
            {
                // The three sync handlers differ only in the SyncDirections value: SyncAll here,
                // Upload and Download below. The active workbook is passed as obtained, without a
                // check here.
                Utility.Current.Synchronize(owner, executionOptions, Globals.ThisAddIn.Application.ActiveWorkbook, SyncDirections.SyncAll);
            }
            catch (Exception ex)
            {
                ApplicationErrorHelper.HandleUnexpectedException(owner, executionOptions, null, ex);
            }
        }

        /// <summary>
        /// Synchronizes the data in the Excel sheets of the workbook.
        /// </summary>
        /// <param name="sender">Sender.</param>
        /// <param name="e">Event arguments.</param>
        private void syncUploadOnlyButton_Click(object sender,
                RibbonControlEventArgs e)
        {
            try
            {
                // Upload is the only direction requested, so nothing is pulled from the repository
                // on this button.
                Utility.Current.Synchronize(owner, executionOptions, Globals.ThisAddIn.Application.ActiveWorkbook, SyncDirections.Upload);
            }
            catch (Exception ex)
            {
                ApplicationErrorHelper.HandleUnexpectedException(owner, executionOptions, null, ex);
            }
        }

        /// <summary>
        /// Synchronizes the data in the Excel sheets of the workbook.
        /// </summary>
        /// <param name="sender">Sender.</param>
        /// <param name="e">Event arguments.</param>
        private void syncDownloadOnlyButton_Click(object sender,
                RibbonControlEventArgs e)
        {
            try
            {
                // Download is the only direction requested, so local data is not pushed by this
                // button.
                Utility.Current.Synchronize(owner, executionOptions, Globals.ThisAddIn.Application.ActiveWorkbook, SyncDirections.Download);
            }
            catch (Exception ex)
            {
                ApplicationErrorHelper.HandleUnexpectedException(owner, executionOptions, null, ex);
            }
        }

        /// <summary>
        /// Shows the pending changes.
        /// </summary>
        /// <param name="sender">Sender.</param>
        /// <param name="e">Event arguments.</param>
        private void pendingChangesButton_Click(object sender,
                RibbonControlEventArgs e)
        {
            try
            {
                Workbook workbook = Globals.ThisAddIn.Application.ActiveWorkbook;

                // Settings come from the shared modelCache through a null-conditional, so no
                // settings are passed when the cache field is not set.
                List<iea_pending_changes_v> pendingChanges = ModelRepository.GetPendingChanges(owner, executionOptions, modelCache?.Settings);

                // The using block disposes the form once the modal dialog returns.
                using (PendingChangeListForm pendingChangesForm = new PendingChangeListForm(owner, executionOptions))
                {
                    // The list fetched above is handed to the form before it is shown, together
                    // with the cached settings.
                    pendingChangesForm.SetDataSource(owner, executionOptions, modelCache.Settings, pendingChanges);
                    // ShowDialog blocks until the user closes the list, so disposal happens only
                    // after that.
                    pendingChangesForm.ShowDialog();
                }
            }
            catch (Exception ex)
            {
                ApplicationErrorHelper.HandleUnexpectedException(owner, executionOptions, null, ex);
            }
        }

        /// <summary>
        /// Log on to a cloud provider.
        /// </summary>
        /// <param name="sender">Sender.</param>
        /// <param name="e">Event arguments.</param>
        private void logOnSplitButton_Click(object sender,
                RibbonControlEventArgs e)
        {
            try
            {
                // A cell being edited blocks the whole log-on flow. The thrown ValidationException
                // is caught below and shown with the "finish your edits" hint.
                if (Utility.Current.IsExcelInCellEditingMode)
                {
                    throw new ValidationException(
                        owner, executionOptions,
                        "itgenarn006",
                        DataContext.Current.Translations.fenladex_control_connect_exit_cell_edit_message,
                        DataContext.Current.Translations.fenladex_finish_your_edits_try_again);
                }

                // Template and model offers are made only after the connection check succeeds.
                // Otherwise only a debug trace is written.
                if (Utility.Current.CheckConnection(owner, executionOptions, true, false))
                {
                    // Each trace call carries its own code, such as itgencrn050 here and
                    // itgencrn051 for the failure branch, so log entries can be told apart.
                    DraritixTrace.WriteLine(owner, executionOptions, "Connection established.", "itgencrn050", null, null, null, null, LoggingLevel.Debug);

                    Workbook workbook      = Globals.ThisAddIn.Application.ActiveWorkbook;
                    // hasModel is decided once, before any question is asked, and drives both
                    // questions below.
                    bool     hasModel      = Utility.Current.IsDraritixControlModel(owner, executionOptions, workbook);
                    // modelAdded starts false, so the template offer below depends only on
                    // hasModel and the privilege check.
                    bool     modelAdded    = false;

                    // The template question appears only for a workbook without a model and a user
                    // holding the "fenladex_control_open_template" privilege.
                    if (!modelAdded
                        && !hasModel
                        && Utility.Current.IsUserPrivileged(owner, executionOptions, "fenladex_control_open_template"))
                    {
                        // OK is the preselected answer, so confirming the dialog with the default
                        // button opens a template.
                        QuestionResult? answerOpenTemplate = GenericUIHelper.AskQuestionYesNo(
                            owner, executionOptions,
                            null,
                            DataContext.Current.Translations.fenladex_control_do_you_want_to_open_a_template,
                            null,
                            null,
                            MessageType.Question,
                            QuestionResult.OK,
                            "itgenarn035");

                        if (answerOpenTemplate == QuestionResult.OK)
                        {
                            // Setting modelAdded after opening a template skips the add-model
                            // question at the next step. Example: a privileged user on an empty
                            // workbook who answers OK gets only the template; any other answer
                            // leads on to the add-model question.
                            OpenTemplateFromDms(executionOptions);
                            modelAdded = true;
                        }
                    }

                    // Reached when no template was opened, either because the question was not
                    // asked or because it was declined.
                    if (!modelAdded)
                    {
                        // With no active workbook there is nothing to install into, so no question
                        // is asked.
                        if (workbook != null)
                        {
                            if (!hasModel)
                            {
                                // This question is identified by code itgenarn025 and also
                                // defaults to OK.
                                QuestionResult? answerAddModelOnLogOn = GenericUIHelper.AskQuestionYesNo(
                                    owner,
                                    executionOptions,
                                    null,
                                    DataContext.Current.Translations.fenladex_control_add_model_on_log_on,
                                    null,
                                    null,
                                    MessageType.Question,
                                    QuestionResult.OK,
                                    "itgenarn025");

                                if (answerAddModelOnLogOn == QuestionResult.OK)
                                {
                                    // The working context lives only for the InstallModel call and
                                    // is disposed before the settings are reloaded.
                                    using (SystemWorkingContext workingContext = Utility.Current.CreateSystemWorkingContext(owner, executionOptions, workbook))
                                    {
                                        // The model is installed into the active workbook in
                                        // place.
                                        Utility.Current.InstallModel(owner, executionOptions, workingContext, workbook, false);
                                        hasModel = true;
                                        modelAdded = true;
                                    }

                                    // Settings are reloaded after the context is closed, so the
                                    // shared state sees the newly installed model.
                                    LoadWorkbookSettings(owner, executionOptions, workbook);
                                }
                                else
                                {
                                    hasModel = false;
                                }
                            }
                            else
                            {
                                hasModel = false;
                            }
                        }
                        else
                        {
                            hasModel = false;
                        }
                    }
                }
                else
                {
                    DraritixTrace.WriteLine(owner, executionOptions, "Connection not established.", "itgencrn051", null, null, null, null, LoggingLevel.Debug);
                }
            }
            catch (Exception ex)
            {
                ApplicationErrorHelper.HandleUnexpectedException(owner, executionOptions, null, ex);
            }
        }

        /// <summary>
        /// Open the log on dialog from Draritix Producer : Control.
        /// </summary>
        /// <param name="sender">Sender.</param>
        /// <param name="e">Event arguments.</param>
        private void logOnButton_Click(object sender,
                RibbonControlEventArgs e)
        {
            try
            {
                // Same cell-edit guard as the split button, but with its own code itgenarn007.
                if (Utility.Current.IsExcelInCellEditingMode)
                {
                    throw new ValidationException(
                        owner, executionOptions,
                        "itgenarn007",
                        Data.DataContext.Current.Translations.fenladex_control_connect_exit_cell_edit_message,
                        Data.DataContext.Current.Translations.fenladex_finish_your_edits_try_again);
                }

                // The callback registration runs before the connection check, and its result is
                // acted on only after the check. A declined registration therefore still lets the
                // connection attempt and its trace happen.
                bool userAccepted = Utility.Current.RegisterCallback(owner, executionOptions, true, true);

                // Both outcomes are only traced at debug level, so a failed check shows nothing
                // extra to the user from this handler.
                if (Utility.Current.CheckConnection(owner, executionOptions, true, false))
                {
                    DraritixTrace.WriteLine(owner, executionOptions, "Connection established.", "itgencrn052", null, null, null, null, LoggingLevel.Debug);
                }
                else
                {
                    DraritixTrace.WriteLine(owner, executionOptions, "Connection not established.", "itgencrn053", null, null, null, null, LoggingLevel.Debug);
                }

                if (!userAccepted)
                {
                    // The ValidationException is built and passed straight to the error handler
                    // instead of being thrown. The user sees the itgenarn050 message and the
                    // method ends normally.
                    ApplicationErrorHelper.HandleUnexpectedException(
                        owner, executionOptions,
                        null,
                        new ValidationException(
                            owner, executionOptions,
                            "itgenarn050",
                            DataContext.Current.Translations.fenladex_arn050_user_message));
                }
            }
            catch (Exception ex)
            {
                ApplicationErrorHelper.HandleUnexpectedException(owner, executionOptions, null, ex);
            }
        }

        /// <summary>
        /// Disconnect from cloud.
        /// </summary>
        /// <param name="sender">Sender.</param>
        /// <param name="e">Event arguments.</param>
        private void disconnectButton_Click(object sender,
                RibbonControlEventArgs e)
        {
            try
            {
                // Disconnecting is refused during cell editing with code itgenarn008 and a
                // disconnect-specific message.
                if (Utility.Current.IsExcelInCellEditingMode)
                {
                    throw new ValidationException(
                        owner, executionOptions,
                        "itgenarn008",
                        Data.DataContext.Current.Translations.fenladex_control_disconnect_exit_cell_edit_message,
                        Data.DataContext.Current.Translations.fenladex_finish_your_edits_try_again);
                }

                // The connection is dropped first. The ribbon is then reset to its disconnected
                // look, and a failure here leaves the ribbon unchanged because the catch skips the
                // updates.
                Utility.Current.DisconnectConnection(owner, executionOptions);

                // Each ribbon control is updated only when its field is non-null.
                if (logOnSplitButton != null)
                {
                    // Image and label switch the split button back to the disconnected icon and
                    // the "connect" caption.
                    OfficeUtility.SetRibbonSplitButtonImage(owner, executionOptions, logOnSplitButton, Windows.Forms.Properties.Resources.connect_disconnected_32);
                    OfficeUtility.SetRibbonSplitButtonLabel(owner, executionOptions, logOnSplitButton, DataContext.Current.Translations.fenladex_control_connect);

                    // The tip pairs the connect supertip with the translation saying access is not
                    // secured.
                    OfficeUtility.SetRibbonSplitButtonTipTextWithFunction(
                        owner, executionOptions,
                        DataContext.Current.Translations.fenladex_control_connect_supertip,
                        DataContext.Current.Translations.fenladex_access_is_not_secured,
                        logOnSplitButton);

                    // Connect stays visible but is enabled only for users holding the
                    // "fenladex_connect" privilege; the plain log-on button is hidden for others.
                    OfficeUtility.SetRibbonSplitButtonButtonEnabled(
                        owner, executionOptions,
                        logOnSplitButton,
                        Utility.Current.IsUserPrivileged(owner, executionOptions, "fenladex_connect"));

                    // The split button is made visible for every user; only its button part
                    // depends on the privilege set above.
                    OfficeUtility.SetRibbonSplitButtonVisibility(owner, executionOptions, logOnSplitButton, true);
                }

                if (disconnectButton != null)
                {
                    // The disconnect button is hidden because there is no longer a connection to
                    // end.
                    OfficeUtility.SetRibbonButtonVisibility(owner, executionOptions, disconnectButton, false);
                }

                if (logOnButton != null)
                {
                    // The same privilege check is repeated here rather than cached, so both
                    // controls query it independently.
                    OfficeUtility.SetRibbonButtonVisibility(
                        owner, executionOptions,
                        logOnButton,
                        Utility.Current.IsUserPrivileged(owner, executionOptions, "fenladex_connect"));
                }

                if (preferencesActionButton != null)
                {
                    // The preferences action button is hidden in the disconnected state.
                    OfficeUtility.SetRibbonButtonVisibility(owner, executionOptions, preferencesActionButton, false);
                }
            }
            catch (Exception ex)
            {
                ApplicationErrorHelper.HandleUnexpectedException(owner, executionOptions, null, ex);
            }
        }

        /// <summary>
        /// Opens the configuration dialog of Draritix Producer.
        /// </summary>
        /// <param name="sender">Sender.</param>
        /// <param name="e">Event arguments.</param>
        private void configurationButton_Click(object sender,
                RibbonControlEventArgs e)
        {
            try
            {
                // Only the dialog is opened. Any outcome handling belongs to
                // OpenConfigurationDialog.
                Utility.Current.OpenConfigurationDialog(owner, executionOptions);
            }
            catch (Exception ex)
            {
                ApplicationErrorHelper.HandleUnexpectedException(owner, executionOptions, null, ex);
            }
        }

        /// <summary>
        /// Opens the preferences dialog of Draritix Producer.
        /// </summary>
        /// <param name="sender">Sender.</param>
        /// <param name="e">Event arguments.</param>
        private void myPreferencesButton_Click(object sender,
                RibbonControlEventArgs e)
        {
            try
            {
                // PreferencePanes.Default selects which pane the preferences dialog opens on.
                Utility.Current.OpenPreferencesDialog(owner, executionOptions, PreferencePanes.Default);
            }
            catch (Exception ex)
            {
                ApplicationErrorHelper.HandleUnexpectedException(owner, executionOptions, null, ex);
            }
        }

        /// <summary>
        /// Edit the Draritix Producer Control repository.
        /// </summary>
        /// <param name="sender">Sender.</param>
        /// <param name="e">Event arguments.</param>
        private void editModelButton_Click(object sender,
                RibbonControlEventArgs e)
        {
            try
            {
                // The repository editor is refused during cell editing with code itgenarn009.
                if (Utility.Current.IsExcelInCellEditingMode)
                {
                    throw new ValidationException(
                        owner, executionOptions,
                        "itgenarn009",
                        Data.DataContext.Current.Translations.fenladex_control_edit_model_exit_cell_edit_message,
                        Data.DataContext.Current.Translations.fenladex_finish_your_edits_try_again);
                }

                Workbook workbook = Globals.ThisAddIn.Application.ActiveWorkbook;

                // The editor runs against the active workbook. Settings are reloaded afterwards so
                // the shared state picks up what was changed.
                Utility.Current.OpenRepositoryEditor(owner, executionOptions, workbook);
                LoadWorkbookSettings(owner, executionOptions, workbook);

                // Recalculation comes last, after the settings reload, so formulas are computed
                // against the updated repository.
                Utility.Current.RecalculateAllFormulas(owner, executionOptions, workbook, false);
            }
            catch (Exception ex)
            {
                ApplicationErrorHelper.HandleUnexpectedException(owner, executionOptions, null, ex);
            }
        }

        /// <summary>
        /// Install the Draritix Producer Control repository.
        /// </summary>
        /// <param name="sender">Sender.</param>
        /// <param name="e">Event arguments.</param>
        private void installDatabaseButton_Click(object sender,
                RibbonControlEventArgs e)
        {
            try
            {
                // Installing or removing the model is refused during cell editing with code
                // itgenarn010.
                if (Utility.Current.IsExcelInCellEditingMode)
                {
                    throw new ValidationException(
                        owner, executionOptions,
                        "itgenarn010",
                        Data.DataContext.Current.Translations.fenladex_control_install_model_exit_cell_edit_message,
                        Data.DataContext.Current.Translations.fenladex_finish_your_edits_try_again);
                }

                // The button works as a toggle: WorkbookHasModel chooses between installing a
                // model and removing it.
                bool sliderMustBeExpanded = WorkbookHasModel;

                DraritixTrace.WriteLine(owner, executionOptions, $"Handle repository slider click. Document has repository: {sliderMustBeExpanded}.", "itgencrn054", null, null, null, null, LoggingLevel.Debug);

                // The button image must agree with the model state. A disable_model_32 image
                // together with an existing model throws itgenaro027, and the user is asked to
                // keep only the needed document open.
                if (Equals(installDatabaseButton.Image, Properties.Resources.disable_model_32) && sliderMustBeExpanded)
                {
                    throw new DraritixSystemException(
                        owner, executionOptions,
                        "itgenaro027",
                        "The repository slider shows that the document has no repository, but there is a repository available.",
                        "Please close all documents and open solely the document needed.");
                }

                // The mirror check: an enable_model_32 image on a workbook without a model throws
                // itgenaro028.
                if (Equals(installDatabaseButton.Image, Properties.Resources.enable_model_32) && !sliderMustBeExpanded)
                {
                    throw new DraritixSystemException(
                        owner, executionOptions,
                        "itgenaro028",
                        "The repository slider shows that the document has a repository, but there is no repository available.",
                        "Please close all documents and open solely the document needed.");
                }

                // No model yet, so this branch installs one.
                if (!sliderMustBeExpanded)
                {
                    Workbook workbook = Globals.ThisAddIn.Application.ActiveWorkbook;

                    // Two string document properties record the application: "Generated by" gets
                    // its name, and "Generated using version" gets the name and version joined by
                    // a space.
                    Utility.Current.SetDocumentProperty(owner, executionOptions, workbook, "Generated by", Microsoft.Office.Core.MsoDocProperties.msoPropertyTypeString, ApplicationHelper.GetApplicationName(owner, executionOptions));
                    Utility.Current.SetDocumentProperty(
                        owner, executionOptions,
                        workbook, "Generated using version", Microsoft.Office.Core.MsoDocProperties.msoPropertyTypeString,
                        $"{ApplicationHelper.GetApplicationName(owner, executionOptions)} {Basics.Application.GetApplicationVersion(owner, executionOptions)}");

                    // The context is shared by the install and the following read, and stays open
                    // until both finish.
                    using (SystemWorkingContext workingContext = Utility.Current.CreateSystemWorkingContext(owner, executionOptions, workbook))
                    {
                        Utility.Current.InstallModel(owner, executionOptions, workingContext, workbook, false);

                        // The later steps run only when reading the repository back succeeds;
                        // otherwise the model is installed but nothing else is refreshed.
                        if (Utility.Current.ReadWorkbookRepository(owner, executionOptions, workingContext, workbook, true))
                        {
                            // The workbook is unprotected so the new model can be edited straight
                            // away.
                            Utility.Current.UnprotectWorkbook(owner, executionOptions, workbook);

                            // The shared modelCache is replaced by a freshly built cache, and its
                            // EditMode is switched on, matching the unprotected workbook.
                            modelCache = Utility.Current.GetModelCache(owner, executionOptions, workbook, null, true, true);
                            modelCache.EditMode = true;

                            // WorkbookHasModel is checked again here, after the install, and
                            // cached settings must exist before the model view is fetched.
                            if (WorkbookHasModel
                                && modelCache.Settings != null)
                            {
                                iea_models_v modelView = ModelRepository.GetModel(owner, executionOptions, modelCache.Settings);

                                if (modelView != null)
                                {
                                    // The fetched model view is stamped with the current user's
                                    // full name as author and allows changes outside blocks.
                                    modelView.mdl_author                               = Utility.Current.UserFullName;
                                    modelView.mdl_allow_changes_outside_blocks_flag    = true;
                                }
                            }

                            // Settings are reloaded and formulas recalculated so the workbook
                            // reflects the installed model.
                            LoadWorkbookSettings(owner, executionOptions, workbook);

                            Utility.Current.RecalculateAllFormulas(owner, executionOptions, workbook, false);
                        }
                    }
                }
                else
                {
                    Workbook workbook = Globals.ThisAddIn.Application.ActiveWorkbook;

                    // Removal is confirmed first. Cancel is the preselected answer here, unlike
                    // the OK defaults elsewhere, so the default button keeps the repository.
                    QuestionResult? answerRemoveDatabase = GenericUIHelper.AskQuestionYesNo(
                        owner, executionOptions,
                        null,
                        DataContext.Current.Translations.fenladex_confirm_delete_model,
                        null,
                        null,
                        MessageType.Question,
                        QuestionResult.Cancel,
                        "itgenarn020");

                    // Only an explicit OK removes the repository worksheet. Settings and formulas
                    // are then refreshed the same way as after an install.
                    if (answerRemoveDatabase == QuestionResult.OK)
                    {
                        Utility.Current.RemoveRepositoryWorksheet(owner, executionOptions, workbook);
                        LoadWorkbookSettings(owner, executionOptions, workbook);

                        Utility.Current.RecalculateAllFormulas(owner, executionOptions, workbook, false);
                    }
                }
            }
            catch (Exception ex)
            {
                ApplicationErrorHelper.HandleUnexpectedException(owner, executionOptions, null, ex);
            }
        }

        /// <summary>
        /// Removes the Draritix Producer Control repository.
        /// </summary>
        /// <param name="sender">Sender.</param>
        /// <param name="e">Event arguments.</param>
        private void removeDatabaseButton_Click(object sender,
                RibbonControlEventArgs e)
        {
            return;
        }

        /// <summary>
        /// Upgrade the Draritix Producer Control repository to the latest version.
        /// </summary>
        /// <param name="sender">Sender.</param>
        /// <param name="e">Event arguments.</param>
        private void upgradeToLatestVersionButton_Click(object sender,
                RibbonControlEventArgs e)
        {
            try
            {
                // Upgrading is refused during cell editing with code itgenarn012.
                if (Utility.Current.IsExcelInCellEditingMode)
                {
                    throw new ValidationException(
                        owner, executionOptions,
                        "itgenarn012",
                        Data.DataContext.Current.Translations.fenladex_control_upgrade_model_exit_cell_edit_message,
                        Data.DataContext.Current.Translations.fenladex_finish_your_edits_try_again);
                }

                Workbook workbook = Globals.ThisAddIn.Application.ActiveWorkbook;

                // The upgrade runs only when a workbook is active and already holds a control
                // model. Otherwise the click does nothing.
                if (workbook != null
                    && Utility.Current.IsDraritixControlModel(owner, executionOptions, workbook))
                {
                    using (SystemWorkingContext workingContext = Utility.Current.CreateSystemWorkingContext(owner, executionOptions, workbook))
                    {
                        // The repository is upgraded, then read back with the same context, so the
                        // shared state is built from the upgraded data.
                        RepositoryMigration.UpgradeWorkbookRepository(owner, executionOptions, workingContext, workbook);

                        Utility.Current.ReadWorkbookRepository(owner, executionOptions, workingContext, workbook, true);
                        LoadWorkbookSettings(owner, executionOptions, workbook);

                        // Recalculation happens inside the using block, while the working context
                        // is still open.
                        Utility.Current.RecalculateAllFormulas(owner, executionOptions, workbook, false);
                    }
                }
            }
            catch (Exception ex)
            {
                ApplicationErrorHelper.HandleUnexpectedException(owner, executionOptions, null, ex);
            }
        }

        /// <summary>
        /// Validates the Draritix Producer Control repository.
        /// </summary>
        /// <param name="sender">Sender.</param>
        /// <param name="e">Event arguments.</param>
        private void validateModelButton_Click(object sender,
                RibbonControlEventArgs e)
        {
            try
            {
                // Validation is refused during cell editing with code itgenarn013.
                if (Utility.Current.IsExcelInCellEditingMode)
                {
                    throw new ValidationException(
                        owner, executionOptions,
                        "itgenarn013",
                        Data.DataContext.Current.Translations.fenladex_control_validate_model_exit_cell_edit_message,
                        Data.DataContext.Current.Translations.fenladex_finish_your_edits_try_again);
                }

                Workbook workbook = Globals.ThisAddIn.Application.ActiveWorkbook;

                // Only a workbook holding a control model is validated. For any other workbook the
                // click has no effect.
                if (Utility.Current.IsDraritixControlModel(owner, executionOptions, workbook))
                {
                    using (SystemWorkingContext workingContext = Utility.Current.CreateSystemWorkingContext(owner, executionOptions, workbook))
                    {
                        // Validation gets its own working context, which is disposed as soon as
                        // the check returns.
                        Utility.Current.ValidateWorkbookRepository(owner, executionOptions, workingContext, workbook);
                    }
                }
            }
            catch (Exception ex)
            {
                ApplicationErrorHelper.HandleUnexpectedException(owner, executionOptions, null, ex);
            }
        }

        /// <summary>
        /// Toggles design mode.
        /// </summary>
        /// <param name="sender">Sender.</param>
        /// <param name="e">Event arguments.</param>
        private void designModeToggleButton_Click(object sender,
                RibbonControlEventArgs e)
        {
            try
            {
                // A click that arrives while the flag is set returns at once without toggling.
                if (isDesignModeChanging)
                {
                    return;
                }

                // The flag is raised before any work starts, and the finally block below lowers it
                // again.
                isDesignModeChanging = true;

                Workbook workbook = Globals.ThisAddIn.Application.ActiveWorkbook;

                // Workbooks without a model are left as they are; only the flag is set and reset.
                if (WorkbookHasModel)
                {
                    // Entering design mode requires the edit password. If the check fails,
                    // EditMode stays false and the workbook stays protected.
                    if (!modelCache.EditMode)
                    {
                        if (Utility.Current.CheckModelEditPassword(owner, executionOptions, workbook))
                        {
                            // EditMode is set before unprotecting, so the cache already reports
                            // design mode while the sheet is opened up.
                            modelCache.EditMode = true;
                            Utility.Current.UnprotectWorkbook(owner, executionOptions, workbook);
                        }
                    }
                    else
                    {
                        // Leaving design mode protects the workbook using the cache and a
                        // short-lived working context.
                        using (SystemWorkingContext workingContext = Utility.Current.CreateSystemWorkingContext(owner, executionOptions, workbook))
                        {
                            Utility.Current.ProtectWorkbook(owner, executionOptions, workbook, modelCache, workingContext);
                        }

                        // EditMode is cleared only after protection completes. If protecting
                        // throws, the cache still reports design mode.
                        modelCache.EditMode = false;
                    }

                    // Settings are reloaded in both directions so the shared state matches the new
                    // mode.
                    LoadWorkbookSettings(owner, executionOptions, workbook);
                }
            }
            catch (Exception ex)
            {
                ApplicationErrorHelper.HandleUnexpectedException(owner, executionOptions, null, ex);
            }
            finally
            {
                // Because this runs in finally, the flag is lowered even when the toggle throws,
                // so later clicks are not blocked.
                isDesignModeChanging = false;
            }
        }
    }
}
