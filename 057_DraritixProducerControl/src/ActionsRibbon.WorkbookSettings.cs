/*
 * Sets the enabled state, visibility, labels and images of the ribbon controls to match the
 * workbook Excel reports, and opens templates picked from a dialog. LoadWorkbookSettings chooses
 * one of three states: no workbook, a workbook that is not a control model, or a control model
 * whose cache it loads into the shared modelCache field. The first two states end in the same full
 * disabling through ConfigureUserInterfaceForNoRepository, ConfigureInstallDatabaseButton and the
 * information-group clearers, and the private helpers read the class's own owner and
 * executionOptions members. When modelCache ends up as a different object, the old cache's hook
 * add-ins are deactivated, the new ones are activated and a SelectedModelChanged event is raised.
 * The template button checks the connection first, then writes the chosen template's bytes to a
 * temp file and opens it in Excel.
 */
using Draritix.Basics;
using Draritix.Data;
using Draritix.Producer;
using Draritix.Producer.Control.Properties;
using Draritix.Producer.Data;
using Draritix.Producer.Office;
using Draritix.Producer.Plugins;
using Microsoft.Office.Tools.Ribbon;
using System;
using System.Data.Common;
using System.IO;
using System.Linq;
using System.Windows.Forms;

using Excel = Microsoft.Office.Interop.Excel;

namespace Draritix.Producer.Control
{
    /// <summary>
    /// Ribbon to manage Draritix Control in Excel.
    /// </summary>
    public partial class ActionsRibbon : RibbonBase, global::Draritix.Producer.Office.IActionRibbon
    {
        /// <summary>
        /// Executed when the workbook has changed regarding an Draritix Data model.
        /// </summary>
        /// <param name="workbook">Excel workbook.</param>
        public void LoadWorkbookSettings(GlobalState   owner,
                                         ExecutionOptions executionOptions,
                                         Excel.Workbook   workbook)
        {
            // Any exception in this method goes to the single catch at the end, so a failure part
            // way through leaves the ribbon half updated and the hook swap not done.
            try
            {
                // Traced at Debug level only, under its own message code, so it appears only when
                // debug logging is on.
                DraritixTrace.WriteLine(owner, executionOptions, "Load workbook settings.", "itgencrn045", loggingLevel: LoggingLevel.Debug);

                // The previous cache is kept so the end of the method can tell whether the
                // selected model changed. The comparison is by reference, so only a different
                // cache object triggers the hook deactivation and activation and the
                // SelectedModelChanged event.
                ModelCache oldModelCache = modelCache;

                // No workbook is open, so the cache is dropped and every control that acts on a
                // workbook or model is disabled, and the model labels are cleared.
                if (workbook == null)
                {
                    modelCache = null;

                    OfficeUtility.SetRibbonSplitButtonEnabled(owner, executionOptions, syncSplitButton,                   enabled: false);

                    if (pendingChangesButton != null)
                    {
                        OfficeUtility.SetRibbonButtonEnabled(owner, executionOptions, pendingChangesButton,               enabled : false);
                        // The pending-changes label is set back to the plain translated caption
                        // each time the button is reset.
                        OfficeUtility.SetRibbonButtonLabel  (owner, executionOptions, pendingChangesButton,                         DataContext.Current.Translations.fenladex_pending_changes);
                    }

                    OfficeUtility.SetRibbonButtonEnabled   (owner, executionOptions, applyStyleButton,                    enabled : false);
                    OfficeUtility.SetRibbonButtonEnabled   (owner, executionOptions, hideEmptyRowsButton,                 enabled : false);
                    OfficeUtility.SetRibbonButtonEnabled   (owner, executionOptions, checkStructureButton,                enabled : false);
                    OfficeUtility.SetRibbonButtonEnabled   (owner, executionOptions, translateToolButton,                 enabled : false);
                    OfficeUtility.SetRibbonButtonEnabled   (owner, executionOptions, relocateReferencesButton,            enabled : false);
                    OfficeUtility.SetRibbonButtonEnabled   (owner, executionOptions, reregisterVbaIntegrationButton,      enabled : false);

                    OfficeUtility.SetRibbonButtonEnabled   (owner, executionOptions, publishButton,                       enabled : false);

                    if (modelNameLabel != null)
                    {
                        // The model name label is emptied and hidden, while the author label below
                        // is set to the translated "none" text before hiding.
                        OfficeUtility.SetRibbonLabelLabel     (owner, executionOptions, modelNameLabel,                                          string.Empty);
                        OfficeUtility.SetRibbonLabelVisibility(owner, executionOptions, modelNameLabel,                                  false);
                    }

                    if (modelAuthorLabel != null)
                    {
                        OfficeUtility.SetRibbonLabelLabel     (owner, executionOptions, modelAuthorLabel,                               DataContext.Current.Translations.fenladex_none);
                        OfficeUtility.SetRibbonLabelVisibility(owner, executionOptions, modelAuthorLabel,                               false);
                    }

                    OfficeUtility.SetRibbonButtonEnabled(owner, executionOptions, editParametersButton,                       enabled : false);
                    OfficeUtility.SetRibbonButtonEnabled(owner, executionOptions, addRowButton,                               enabled : false);
                    OfficeUtility.SetRibbonButtonEnabled(owner, executionOptions, removeRowButton,                            enabled : false);
                    OfficeUtility.SetRibbonButtonEnabled(owner, executionOptions, chooseFieldValueButton,                     enabled : false);

                    OfficeUtility.SetRibbonButtonEnabled(owner, executionOptions, editModelButton,                            enabled : false);
                    OfficeUtility.SetRibbonButtonEnabled(owner, executionOptions, validateModelButton,                        enabled : false);

                    if (designModeToggleButton != null)
                    {
                        OfficeUtility.SetRibbonToggleButtonEnabled(owner, executionOptions, designModeToggleButton,           enabled : false);
                    }

                    // Called with a null workbook here, so ConfigureInstallDatabaseButton disables
                    // the install button but still sets its visibility from the user's privilege.
                    ConfigureInstallDatabaseButton   (workbook);
                    OfficeUtility.SetRibbonButtonEnabled(owner, executionOptions, upgradeToLatestVersionButton,               enabled : false);

                    if (BuildingBlockMenu != null)
                    {
                        // The menu's visibility follows the building-blocks privilege even with no
                        // workbook. modelCache was set to null a few lines above, so the enabled
                        // test is always false here and a privileged user sees the menu greyed
                        // out.
                        OfficeUtility.SetRibbonMenuVisibility(owner, executionOptions, BuildingBlockMenu,                                  Utility.Current.IsUserPrivileged(owner, executionOptions, "fenladex_control_building_blocks"));
                        OfficeUtility.SetRibbonMenuEnabled   (owner, executionOptions, BuildingBlockMenu,                     enabled    : modelCache?.Settings != null);
                    }

                    // Both information groups are emptied because no block or row can be selected
                    // without a workbook.
                    EmptyBlockInformationGroup();
                    EmptyRowInformationGroup  ();

                    if (ipWorksheetsToggleButton != null)
                    {
                        OfficeUtility.SetRibbonToggleButtonEnabled(owner, executionOptions, ipWorksheetsToggleButton,         enabled : false);
                    }

                    // The mark-row buttons are disabled in this branch and in
                    // ConfigureUserInterfaceForNoRepository, and no other code in this method
                    // re-enables them.
                    OfficeUtility.SetRibbonButtonEnabled(owner, executionOptions, markRowAsNewButton,        enabled : false);
                    OfficeUtility.SetRibbonButtonEnabled(owner, executionOptions, markRowAsUpdatedButton,    enabled : false);
                }
                else
                {
                    // These six workbook tools are enabled for any open workbook, model or not.
                    // ConfigureUserInterfaceForNoRepository does not touch them, so they stay
                    // enabled on every non-null path.
                    OfficeUtility.SetRibbonButtonEnabled(owner, executionOptions, applyStyleButton     , enabled : true);
                    OfficeUtility.SetRibbonButtonEnabled(owner, executionOptions, hideEmptyRowsButton  , enabled : true);
                    OfficeUtility.SetRibbonButtonEnabled(owner, executionOptions, checkStructureButton , enabled : true);
                    OfficeUtility.SetRibbonButtonEnabled(owner, executionOptions, translateToolButton  , enabled : true);
                    OfficeUtility.SetRibbonButtonEnabled(owner, executionOptions, relocateReferencesButton, enabled : true);
                    OfficeUtility.SetRibbonButtonEnabled(owner, executionOptions, reregisterVbaIntegrationButton, enabled : true);

                    // Only a workbook recognised as a control model gets a model cache. Every
                    // other workbook falls to the else branch, which clears the cache.
                    if (Utility.Current.IsDraritixControlModel(owner, executionOptions, workbook))
                    {
                        // The new cache is stored in the shared field before any check below, so
                        // the hook swap at the end compares against this object even when the
                        // repository checks fail.
                        modelCache = Utility.Current.GetModelCache(owner, executionOptions, workbook);

                        if (ipWorksheetsToggleButton != null)
                        {
                            // ConfigureUserInterfaceForNoRepository disables this toggle again, so
                            // it stays enabled only on the paths past the check below.
                            OfficeUtility.SetRibbonToggleButtonEnabled(owner, executionOptions, ipWorksheetsToggleButton,         enabled : true);
                        }

                        // Returning here skips the active-sheet refresh, the hook swap and the
                        // SelectedModelChanged event at the end of the method, even when
                        // modelCache was just replaced.
                        if (!WorkbookHasModel)
                        {
                            ConfigureUserInterfaceForNoRepository(workbook);
                            return;
                        }

                        // With no settings in the cache, the model cannot be read. Only the
                        // upgrade button is updated on this path.
                        if (modelCache.Settings == null)
                        {
                            if (upgradeToLatestVersionButton != null)
                            {
                                // Upgrade is offered only when the cache marks the model as
                                // outdated and the user holds the upgrade-database privilege. Both
                                // must be true.
                                OfficeUtility.SetRibbonButtonEnabled(owner, executionOptions, upgradeToLatestVersionButton, modelCache.ModelOutdated && Utility.Current.IsUserPrivileged(owner, executionOptions, "fenladex_control_upgrade_database"));
                            }
                        }
                        else
                        {
                            // The model record supplies the name, version, author and company
                            // shown in the two detail labels further down.
                            var model = ModelRepository.GetModel(owner, executionOptions, modelCache.Settings);

                            ModelRepository.GetPendingChanges(owner, executionOptions, modelCache.Settings);

                            if (syncSplitButton != null)
                            {
                                if (!WorkbookHasModel)
                                {
                                    OfficeUtility.SetRibbonSplitButtonEnabled(owner, executionOptions, syncSplitButton, enabled : false);
                                }
                                else
                                {
                                    // In edit mode the whole split button, including its dropdown,
                                    // is disabled. Synchronising is only offered outside design
                                    // mode.
                                    if (modelCache.EditMode)
                                    {
                                        OfficeUtility.SetRibbonSplitButtonEnabled(owner, executionOptions, syncSplitButton, enabled : false);
                                    }
                                    else
                                    {
                                        // Availability needs both the synchronize privilege and at
                                        // least one block in the workbook (see
                                        // IsSyncSplitButtonAvailable).
                                        var syncSplitButtonAvailable = IsSyncSplitButtonAvailable(owner, executionOptions,workbook);

                                        // Only the main button part of the split button is set
                                        // here. The split button as a whole is enabled further
                                        // down.
                                        OfficeUtility.SetRibbonSplitButtonButtonEnabled(owner, executionOptions, syncSplitButton, enabled : syncSplitButtonAvailable);
                                        // Each dropdown entry is shown or hidden by its own
                                        // privilege, independent of the main synchronize
                                        // privilege.
                                        OfficeUtility.SetRibbonButtonVisibility        (owner, executionOptions, syncDownloadOnlyButton,                 Utility.Current.IsUserPrivileged(owner, executionOptions, "fenladex_control_synchronize_download"));
                                        OfficeUtility.SetRibbonButtonVisibility        (owner, executionOptions, syncUploadOnlyButton,                   Utility.Current.IsUserPrivileged(owner, executionOptions, "fenladex_control_synchronize_upload"));
                                        OfficeUtility.SetRibbonButtonVisibility        (owner, executionOptions, publishToNewModelButton,                Utility.Current.IsUserPrivileged(owner, executionOptions, "fenladex_control_publish_to_new_model"));
                                        OfficeUtility.SetRibbonButtonVisibility        (owner, executionOptions, removeDownloadedFactsButton,             Utility.Current.IsUserPrivileged(owner, executionOptions, "fenladex_control_remove_downloaded_facts"));

                                        // The split button stays enabled when its main part is
                                        // enabled or any dropdown entry is visible. For example, a
                                        // user without the synchronize privilege but with the
                                        // download privilege gets a disabled main part but can
                                        // still open the dropdown to reach download-only.
                                        OfficeUtility.SetRibbonSplitButtonEnabled      (owner, executionOptions, syncSplitButton,
                                                                                        enabled: OfficeUtility.GetRibbonSplitButtonEnabled(owner, executionOptions, syncSplitButton) ||
                                                                                                 syncDownloadOnlyButton.Visible ||
                                                                                                 syncUploadOnlyButton  .Visible ||
                                                                                                 publishToNewModelButton.Visible ||
                                                                                                 removeDownloadedFactsButton.Visible);
                                    }
                                }
                            }

                            if (!WorkbookHasModel)
                            {
                                OfficeUtility.SetRibbonButtonEnabled(owner, executionOptions, pendingChangesButton, enabled : false);
                            }
                            else
                            {
                                // Availability is computed again rather than reused, because the
                                // value from the branch above is scoped inside it and is skipped
                                // when syncSplitButton is null.
                                var syncSplitButtonAvailable = IsSyncSplitButtonAvailable(owner, executionOptions,workbook);

                                // Pending changes needs three things: synchronising is available,
                                // the model is not in edit mode and the user holds the
                                // pending-changes privilege. A workbook with no blocks therefore
                                // always gets a disabled button.
                                OfficeUtility.SetRibbonButtonEnabled(owner, executionOptions, pendingChangesButton, enabled : syncSplitButtonAvailable && !modelCache.EditMode && Utility.Current.IsUserPrivileged(owner, executionOptions, "fenladex_control_pending_changes"));
                            }

                            // Both label texts pass through GetTranslation and then fill
                            // Resources.RibbonDetailsFormat via FormatSafe. The model name is cut
                            // to 35 characters with an ellipsis, and the version is not truncated.
                            OfficeUtility.SetRibbonLabelLabel     (owner, executionOptions, modelNameLabel,                                  StringifyFormat.FormatSafe(Resources.RibbonDetailsFormat, ((ITranslator)Draritix.Basics.Helpers.Translations).GetTranslation(owner, executionOptions, model.mdl_name).TruncateWithEllipsis(35) , ((ITranslator)Draritix.Basics.Helpers.Translations).GetTranslation(owner, executionOptions, model.mdl_version)));
                            OfficeUtility.SetRibbonLabelVisibility(owner, executionOptions, modelNameLabel,                                  true);

                            // Author and company share one label, with limits of 20 and 15
                            // characters so the combined text stays short enough for the ribbon.
                            OfficeUtility.SetRibbonLabelLabel     (owner, executionOptions, modelAuthorLabel,                               StringifyFormat.FormatSafe(Resources.RibbonDetailsFormat, ((ITranslator)Draritix.Basics.Helpers.Translations).GetTranslation(owner, executionOptions, model.mdl_author).TruncateWithEllipsis(20), ((ITranslator)Draritix.Basics.Helpers.Translations).GetTranslation(owner, executionOptions, model.mdl_company).TruncateWithEllipsis(15)));
                            OfficeUtility.SetRibbonLabelVisibility(owner, executionOptions, modelAuthorLabel,                               true);

                            // Editing parameters needs no edit mode, the privilege and at least
                            // one parameter in the settings. A model with zero parameters keeps
                            // the button disabled even for privileged users.
                            OfficeUtility.SetRibbonButtonEnabled  (owner, executionOptions, editParametersButton,               enabled    : !modelCache.EditMode && Utility.Current.IsUserPrivileged(owner, executionOptions, "fenladex_control_edit_parameters") && modelCache.Settings.parameters.Count > 0);
                            // Publishing and editing parameters require edit mode to be off, while
                            // editing and validating the model below require it to be on. This way
                            // the two groups of buttons are never enabled at the same time.
                            OfficeUtility.SetRibbonButtonEnabled  (owner, executionOptions, publishButton,                      enabled    : !modelCache.EditMode && Utility.Current.IsUserPrivileged(owner, executionOptions, "fenladex_control_publish"));

                            if (designModeToggleButton != null)
                            {
                                // The toggle is enabled purely by privilege, and its checked state
                                // mirrors the cache's edit mode so the ribbon reflects a workbook
                                // that was left in design mode.
                                OfficeUtility.SetRibbonToggleButtonEnabled(owner, executionOptions, designModeToggleButton, enabled    : Utility.Current.IsUserPrivileged(owner, executionOptions, "fenladex_control_design_mode"));
                                designModeToggleButton.Checked = modelCache.EditMode;
                            }

                            OfficeUtility.SetRibbonButtonEnabled(owner, executionOptions, editModelButton,                             enabled : modelCache.EditMode && Utility.Current.IsUserPrivileged(owner, executionOptions, "fenladex_control_edit_model"));
                            OfficeUtility.SetRibbonButtonEnabled(owner, executionOptions, validateModelButton,                         enabled : modelCache.EditMode && Utility.Current.IsUserPrivileged(owner, executionOptions, "fenladex_control_validate_model"));

                            // WorkbookHasModel was true at the early-return check above, so on
                            // this path the install button normally shows the "enabled" caption
                            // with the remove-model tip.
                            ConfigureInstallDatabaseButton   (workbook);
                            // Upgrade is disabled once settings are loaded. It can only be enabled
                            // on the settings-null path above.
                            OfficeUtility.SetRibbonButtonEnabled(owner, executionOptions, upgradeToLatestVersionButton, enabled : false);

                            if (BuildingBlockMenu != null)
                            {
                                OfficeUtility.SetRibbonMenuVisibility(owner, executionOptions, BuildingBlockMenu,                            Utility.Current.IsUserPrivileged(owner, executionOptions, "fenladex_control_building_blocks"));
                                // The settings are non-null on this path, so a visible menu is
                                // always enabled here.
                                OfficeUtility.SetRibbonMenuEnabled   (owner, executionOptions, BuildingBlockMenu,               enabled    : modelCache?.Settings != null);
                            }

                            // Both groups are cleared first so no stale block or row details from
                            // the previous workbook remain. SetBlockInformation below is then
                            // called for the active sheet.
                            EmptyBlockInformationGroup();
                            EmptyRowInformationGroup  ();
                        }

                        // ActiveSheet is cast with as, so a chart sheet gives null and the block
                        // information is not refreshed.
                        var activeWorksheet = workbook.ActiveSheet as Excel.Worksheet;

                        if (activeWorksheet != null)
                        {
                            // The selection is also cast with as. When something other than cells
                            // is selected, such as a shape, a null range is passed on to
                            // SetBlockInformation.
                            Excel.Range range = Globals.ThisAddIn.Application.Selection as Excel.Range;

                            SetBlockInformation(owner, executionOptions, activeWorksheet, range);
                        }
                    }
                    else
                    {
                        // A workbook that is not a control model has no cache.
                        // ConfigureUserInterfaceForNoRepository then finds modelCache null and
                        // keeps the building-block menu disabled.
                        modelCache = null;
                        ConfigureUserInterfaceForNoRepository(workbook);
                    }
                }

                // Reference comparison of the saved and current cache. Reloading the same workbook
                // that returns the same cache object skips all hook work and the event.
                if (modelCache != oldModelCache)
                {
                    // The ?.Any() == true test treats a null provider list and an empty one alike,
                    // and both skip deactivation.
                    if (oldModelCache != null && oldModelCache.HookProviders?.Any() == true)
                    {
                        // Deactivate old hook caches.

                        DraritixTrace.WriteLine(owner, executionOptions, "Deactivate old hook caches.", "itgencrn046", loggingLevel: LoggingLevel.Debug);

                        foreach (AddInCache addInCache in oldModelCache.HookProviders)
                        {
                            try
                            {
                                // Old add-ins are deactivated before new ones are activated, so
                                // the two models' hooks are never active together.
                                addInCache.AddIn.Deactivate();
                            }
                            catch (Exception eInvActivate)
                            {
                                // The add-in name is attached to the exception data before
                                // rethrowing. The loop then stops, later add-ins stay active, no
                                // new ones are activated and the outer catch handles the
                                // exception.
                                eInvActivate.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-control-load-hook-cache-remove-name", addInCache.Name);
                                throw;
                            }
                        }
                    }

                    // Activation needs WorkbookHasModel as well as a non-empty provider list on
                    // the new cache.
                    if (WorkbookHasModel && modelCache.HookProviders?.Any() == true)
                    {
                        // Activate new hook caches.

                        DraritixTrace.WriteLine(owner, executionOptions, "Activate new hook caches.", "itgencrn047", loggingLevel: LoggingLevel.Debug);

                        foreach (AddInCache addInCache in modelCache.HookProviders)
                        {
                            try
                            {
                                addInCache.AddIn.Activate();
                            }
                            catch (Exception eInvActivate)
                            {
                                // A different data key than the deactivation path is used, so the
                                // handled exception shows whether adding or removing a hook failed
                                // and for which add-in.
                                eInvActivate.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-control-load-hook-cache-add-name", addInCache.Name);
                                throw;
                            }
                        }
                    }

                    // The event is raised only after the hooks for the new model are active, so
                    // those add-ins receive it. The workbook passed may be null when the last
                    // workbook was closed.
                    HookMediator.Current.RaiseEvent(owner, executionOptions, workbook, "SelectedModelChanged");
                }
            }
            catch (Exception e)
            {
                // Every failure in this method, including the rethrown hook errors, ends here with
                // a null third argument, so none reaches the ribbon's caller.
                ApplicationErrorHelper.HandleUnexpectedException(owner, executionOptions, null, e);
            }
        }

        /// <summary>
        /// Determines the visibility of the synchronize split button.
        /// </summary>
        /// <param name="owner">Owner of the execution.</param>
        /// <param name="executionOptions">Options for the execution.</param>
        /// <param name="workbook">Workbook for which to determine the availability.</param>
        /// <returns><code>True</code> when enabled, <code>false</code> otherwise.</returns>
        private static bool IsSyncSplitButtonAvailable(GlobalState owner, ExecutionOptions executionOptions,Excel.Workbook workbook)
        {
            // Set in both the try and the catch, so it is always assigned before use.
            bool hasBlocksInWorkbook;

            try
            {
                // Only a ValidationException with message code itgenuty530 is caught and treated
                // as "no blocks". Any other exception propagates to the caller, and in
                // LoadWorkbookSettings the outer handler catches it.
                hasBlocksInWorkbook = Utility.Current.HasBlocksInWorkbook(owner, executionOptions, workbook);
            }
            catch (ValidationException e) when (e.MessageCode == "itgenuty530")
            {
                // Within a Microsoft Chart, we cannot determine whether it is in a block.

                DraritixTrace.WriteLine(owner, executionOptions, "Could not determine whether there are blocks. Disable synchronize split button.", "itgencrn048");
                
                // Treating an undeterminable selection as having no blocks disables synchronising
                // rather than failing the whole ribbon refresh.
                hasBlocksInWorkbook = false;
            }

            // Both operands are plain values, so the non-short-circuit & gives the same result as
            // &&. The result is true only when the user holds the synchronize privilege and the
            // workbook has blocks.
            bool isFeatureAvailable = Utility.Current.IsUserPrivileged(owner, executionOptions, "fenladex_control_synchronize") &
                                      hasBlocksInWorkbook;

            return isFeatureAvailable;
        }

        /// <summary>
        /// Clears the row information group.
        /// </summary>
        private void EmptyRowInformationGroup()
        {
            // Each of the three row labels is cleared and hidden only when the control exists, so
            // a ribbon built without one of them is left alone.
            if (rowUniqueIdLabel != null)
            {
                OfficeUtility.SetRibbonLabelLabel     (owner, executionOptions, rowUniqueIdLabel,               string.Empty);
                OfficeUtility.SetRibbonLabelVisibility(owner, executionOptions, rowUniqueIdLabel,               false);
            }

            if (fieldName != null)
            {
                OfficeUtility.SetRibbonLabelLabel     (owner, executionOptions, fieldName,                       string.Empty);
                OfficeUtility.SetRibbonLabelVisibility(owner, executionOptions, fieldName,                       false);
            }

            if (fieldLabel != null)
            {
                OfficeUtility.SetRibbonLabelLabel     (owner, executionOptions, fieldLabel,                       string.Empty);
                OfficeUtility.SetRibbonLabelVisibility(owner, executionOptions, fieldLabel,                       false);
            }

            // Called after all three labels are hidden, so OfficeUtility works from their final
            // visibility when handling the group.
            OfficeUtility.MaintainVisibilityRibbonGroup(owner, executionOptions, rowInformationGroup);
        }

        /// <summary>
        /// Configures the install database button to set the right caption and tooltip texts.
        /// </summary>
        /// <param name="workbook">Workbook for which to configure the button.</param>
        private void ConfigureInstallDatabaseButton(Excel.Workbook workbook)
        {
            // Skipped entirely when the ribbon has no install button.
            if (installDatabaseButton != null)
            {
                // The button is enabled for any open workbook, whether it has a model or not. A
                // null workbook disables it.
                OfficeUtility.SetRibbonButtonEnabled       (owner, executionOptions, installDatabaseButton,               enabled    : workbook != null);
                OfficeUtility.SetRibbonButtonVisibility    (owner, executionOptions, installDatabaseButton,                            Utility.Current.IsUserPrivileged(owner, executionOptions, "fenladex_control_install_database"));

                // Label, image and supertip switch together: a workbook with a model shows the
                // "enabled" caption, enable image and remove-model tip, and one without shows
                // "disabled", the disable image and the install-model tip.
                if (WorkbookHasModel)
                {
                    OfficeUtility.SetRibbonButtonLabel           (owner, executionOptions, installDatabaseButton,                      DataContext.Current.Translations.fenladex_enabled);
                    OfficeUtility.SetRibbonButtonImage           (owner, executionOptions, installDatabaseButton,         image      : Resources.enable_model_32);
                    // The supertip is tied to the install-database function key, the same
                    // privilege name used for visibility above.
                    OfficeUtility.SetRibbonButtonTipTextWithFunction(owner, executionOptions, DataContext.Current.Translations.fenladex_control_remove_model_supertip, "fenladex_control_install_database", installDatabaseButton);
                }
                else
                {
                    OfficeUtility.SetRibbonButtonLabel           (owner, executionOptions, installDatabaseButton,                      DataContext.Current.Translations.fenladex_disabled);
                    OfficeUtility.SetRibbonButtonImage           (owner, executionOptions, installDatabaseButton,         image      : Resources.disable_model_32);
                    OfficeUtility.SetRibbonButtonTipTextWithFunction(owner, executionOptions, DataContext.Current.Translations.fenladex_control_install_model_supertip,   "fenladex_control_install_database", installDatabaseButton);
                }
            }
        }

        /// <summary>
        /// Configures the ribbon on the user interface to show it could not connect to a database.
        /// </summary>
        private void ConfigureUserInterfaceForNoRepository(Excel.Workbook workbook)
        {
            // Mirrors the null-workbook branch of LoadWorkbookSettings, except that publish may
            // stay enabled and the building-block menu's state depends on the current cache.
            OfficeUtility.SetRibbonSplitButtonEnabled(owner, executionOptions, syncSplitButton, enabled: false);

            if (pendingChangesButton != null)
            {
                OfficeUtility.SetRibbonButtonEnabled       (owner, executionOptions, pendingChangesButton, enabled : false);
                OfficeUtility.SetRibbonButtonLabel         (owner, executionOptions, pendingChangesButton,           DataContext.Current.Translations.fenladex_pending_changes);
            }

            if (publishButton != null)
            {
                // Unlike the other model actions, publishing stays available by privilege alone,
                // even without a repository connection.
                OfficeUtility.SetRibbonButtonEnabled       (owner, executionOptions, publishButton, enabled: Utility.Current.IsUserPrivileged(owner, executionOptions, "fenladex_control_publish"));
            }

            if (modelNameLabel != null)
            {
                OfficeUtility.SetRibbonLabelLabel          (owner, executionOptions, modelNameLabel,               string.Empty);
                OfficeUtility.SetRibbonLabelVisibility     (owner, executionOptions, modelNameLabel,               false);
            }

            if (modelAuthorLabel != null)
            {
                OfficeUtility.SetRibbonLabelLabel          (owner, executionOptions, modelAuthorLabel,             DataContext.Current.Translations.fenladex_none);
                OfficeUtility.SetRibbonLabelVisibility     (owner, executionOptions, modelAuthorLabel,             false);
            }

            OfficeUtility.SetRibbonButtonEnabled           (owner, executionOptions, editParametersButton, enabled: false);
            OfficeUtility.SetRibbonButtonEnabled           (owner, executionOptions, addRowButton, enabled: false);
            OfficeUtility.SetRibbonButtonEnabled           (owner, executionOptions, removeRowButton, enabled: false);
            OfficeUtility.SetRibbonButtonEnabled           (owner, executionOptions, chooseFieldValueButton, enabled: false);

            if (designModeToggleButton != null)
            {
                OfficeUtility.SetRibbonToggleButtonEnabled (owner, executionOptions, designModeToggleButton, enabled: false);
            }

            OfficeUtility.SetRibbonButtonEnabled           (owner, executionOptions, editModelButton, enabled: false);
            OfficeUtility.SetRibbonButtonEnabled           (owner, executionOptions, validateModelButton, enabled: false);

            // Uses the live workbook, so the install button stays enabled and its caption follows
            // WorkbookHasModel.
            ConfigureInstallDatabaseButton  (workbook);
            OfficeUtility.SetRibbonButtonEnabled           (owner, executionOptions, upgradeToLatestVersionButton, enabled: false);

            if (BuildingBlockMenu != null)
            {
                OfficeUtility.SetRibbonMenuVisibility      (owner, executionOptions, BuildingBlockMenu,                   Utility.Current.IsUserPrivileged(owner, executionOptions, "fenladex_control_building_blocks"));
                // On the early-return path, modelCache is already loaded, so the menu can be
                // enabled when the cache has settings. On the not-a-model path, modelCache is null
                // and the menu is disabled.
                OfficeUtility.SetRibbonMenuEnabled         (owner, executionOptions, BuildingBlockMenu,       enabled   : modelCache?.Settings != null);
            }

            EmptyBlockInformationGroup();
            EmptyRowInformationGroup  ();

            if (ipWorksheetsToggleButton != null)
            {
                // This undoes the enabling done just before the early return in
                // LoadWorkbookSettings.
                OfficeUtility.SetRibbonToggleButtonEnabled(owner, executionOptions, ipWorksheetsToggleButton, enabled: false);
            }

            OfficeUtility.SetRibbonButtonEnabled           (owner, executionOptions, markRowAsNewButton, enabled: false);
            OfficeUtility.SetRibbonButtonEnabled           (owner, executionOptions, markRowAsUpdatedButton, enabled: false);
        }

        private void openIPTemplateButton_Click(object sender, RibbonControlEventArgs e)
        {
            try
            {
                // The template dialog opens only when the connection check succeeds.
                var connectionSucceeded = Utility.Current.CheckConnection(owner, executionOptions, false, false);

                if (connectionSucceeded)
                {
                    // The form's own executionOptions parameter receives the field value here, and
                    // owner comes from the instance.
                    OpenTemplateFromDms(executionOptions);
                }
                else
                {
                    // A failed connection is only traced at Debug level. This handler shows
                    // nothing to the user.
                    DraritixTrace.WriteLine(owner, executionOptions, "Connection not established.", "itgencrn049", loggingLevel: LoggingLevel.Debug);
                }
            }
            catch (Exception ex)
            {
                // Exceptions from the connection check end here. Those thrown inside
                // OpenTemplateFromDms are handled by its own catch.
                ApplicationErrorHelper.HandleUnexpectedException(owner, executionOptions, null, ex);
            }
        }

        #region DBMENU

        /// <summary>
        /// The event handler executed when the Open DMS button is pressed.
        /// </summary>
        private void OpenTemplateFromDms(ExecutionOptions executionOptions)
        {
            try
            {
                // The action is registered for logging before the dialog opens, so everything the
                // form does is logged under "OPEN DMS".
                DataContext.Current.ActionProcedures.SetActionForLogging(owner, executionOptions, "OPEN DMS");

                // The using block disposes the form after the dialog closes, whether the template
                // was opened or an exception was thrown.
                using (var openTemplateFromDmsForm = new OpenTemplateFromDmsForm(owner, executionOptions))
                {
                    // Cancelling the dialog, or confirming with no template selected, does
                    // nothing.
                    if (openTemplateFromDmsForm.ShowDialog() == DialogResult.OK)
                    {
                        var template = openTemplateFromDmsForm.SelectedTemplate;

                        if (template != null)
                        {
                            // The variable first holds only the extension, then is replaced by the
                            // full path returned on the next line. For "Budget.xlsx" the call
                            // receives extension ".xlsx" and requested name "Budget".
                            string localTemplateFileName = Path.GetExtension(template.dct_file_name.ToString());

                            // The file goes into the application's temp model directory, with the
                            // template's own name requested through forceRequestedFileName, rather
                            // than into the user's documents.
                            localTemplateFileName = FileBasicUtility.GetNonExistingFileName(owner, executionOptions, Utility.Current.GetApplicationTempModelDirectory(owner, executionOptions), localTemplateFileName, Path.GetFileNameWithoutExtension(template.dct_file_name), forceRequestedFileName: true);

                            var fileBytes = template.dct_file_content;

                            // The write passes false and retry settings of 3 attempts, an average
                            // pause of 250 ms and a maximum deviation of 100 ms.
                            FileBasicUtility.WriteAllBytesToFile(owner, executionOptions, localTemplateFileName, fileBytes,
                                false, numberOfRetries: 3,
                                                averageSleepMsBetweenTries: 250, maxDeviationSleepMsBetweenTries: 100);

                            // Excel opens the temp copy, not a file in the document store, so
                            // saving the workbook writes to the temp directory.
                            Globals.ThisAddIn.Application.Workbooks.Open(localTemplateFileName);
                        }
                    }
                }
            }
            catch (Exception e)
            {
                // Dialog, file-write and open failures are all handled here, so the ribbon click
                // handler sees no exception from this method.
                ApplicationErrorHelper.HandleUnexpectedException(owner, executionOptions, null, e);
            }
        }

        #endregion
    }
}
