/*
 * Configures every control on the two ribbon tabs: labels and tooltips from the current
 * translations, visibility from per-key user privileges and module licences, and enabled state
 * from the workbook and the connection. One ConnectionManager is fetched at the start and read
 * three times: for the disconnect button, the data cache label, and the logged-on branch near the
 * end. Order matters because some controls are set twice and the later call wins. The disconnect
 * button, the preferences action button, the log-on split button and the data cache label are all
 * overwritten further down. The whole body sits in one try block, so an exception stops
 * configuration part-way and leaves earlier settings in place.
 */
using Draritix.Basics;
using Draritix.Data;
using Draritix.Data.Providers.DataCache;
using Draritix.Producer.Data;
using Draritix.Producer.Office;
using Draritix.Producer.Windows.Forms;
using Microsoft.Office.Interop.Excel;
using Microsoft.Office.Tools.Ribbon;
using Exception = System.Exception;

namespace Draritix.Producer.Control
{
    public partial class ActionsRibbon : RibbonBase, IActionRibbon
    {
        /// <summary>
        /// Every helper call takes owner and executionOptions unchanged. The workbook may be null:
        /// the null check then skips IsSyncSplitButtonAvailable, so all sync-related controls come
        /// out disabled. The workbook is also passed as-is to ConfigureInstallDatabaseButton.
        /// </summary>
        private void ConfigureRibbon(GlobalState owner, ExecutionOptions executionOptions, Workbook workbook)
        {
            // One try covers all steps, so a throwing helper skips everything after it, including
            // the later overrides and the building block setup. The catch below reports the
            // exception rather than letting it reach the caller.
            try
            {
                // Opening trace marker. The matching completion marker is written only at the very
                // end of the try block, so its absence in a trace means an exception was handled
                // below.
                DraritixTrace.WriteLine(owner, executionOptions, "Configuring ribbon.", "itgencrn029");

                // Fetched once and reused. IsLoggedOn is read both for the disconnect button's
                // enabled state and for the branch that picks the log-on title and icon, so both
                // see the same manager.
                ConnectionManager connectionManager = DataContext.Current.GetConnectionManager(owner, executionOptions);

                // The ?? fallback applies only when the short name is null. An empty string is
                // kept and gives the tab an empty label.
                OfficeUtility.SetRibbonTabLabel(owner, executionOptions, actionsTab, ApplicationHelper.GetApplicationShortName(owner, executionOptions) ?? "Draritix Control");
                // Same null-only fallback as the tab above. A missing translation entry that comes
                // back as null leaves the tab labelled with the fixed English word.
                OfficeUtility.SetRibbonTabLabel(owner, executionOptions, developerTab, DataContext.Current.Translations.fenladex_control_ribbon_modeler ?? "Modeler");

                // The about action button follows the pattern most buttons here use: label,
                // tooltip, visibility, and sometimes an image. The same string key is passed as
                // the tooltip's function argument and to the privilege check, so changing one
                // without the other would split them.
                OfficeUtility.SetRibbonButtonLabel(owner, executionOptions, aboutActionButton, DataContext.Current.Translations.fenladex_about);
                OfficeUtility.SetRibbonButtonTipTextWithFunction(owner, executionOptions, DataContext.Current.Translations.fenladex_control_about_supertip, "fenladex_about", aboutActionButton);
                OfficeUtility.SetRibbonButtonVisibility(owner, executionOptions, aboutActionButton, Utility.Current.IsUserPrivileged(owner, executionOptions, "fenladex_about"));
                // The small application logo is used on this button; the about button further down
                // uses the medium logo.
                OfficeUtility.SetRibbonButtonImage(owner, executionOptions, aboutActionButton, UtilityBase.Current.GetApplicationLogoSmall(owner, executionOptions));

                // Shares its translations and privilege key with configurationButton further down,
                // so the two are shown or hidden together.
                OfficeUtility.SetRibbonButtonLabel(owner, executionOptions, configurationActionButton, DataContext.Current.Translations.fenladex_control_configuration);
                OfficeUtility.SetRibbonButtonTipTextWithFunction(owner, executionOptions, DataContext.Current.Translations.fenladex_control_configuration_supertip, "fenladex_configuration", configurationActionButton);
                OfficeUtility.SetRibbonButtonVisibility(owner, executionOptions, configurationActionButton, Utility.Current.IsUserPrivileged(owner, executionOptions, "fenladex_configuration"));

                // This visibility is provisional. It is set again after the connection check,
                // where the button is also hidden while logged off.
                OfficeUtility.SetRibbonButtonLabel(owner, executionOptions, preferencesActionButton, DataContext.Current.Translations.fenladex_control_preferences);
                OfficeUtility.SetRibbonButtonTipTextWithFunction(owner, executionOptions, DataContext.Current.Translations.fenladex_control_preferences_supertip, "fenladex_preferences", preferencesActionButton);
                OfficeUtility.SetRibbonButtonVisibility(owner, executionOptions, preferencesActionButton, Utility.Current.IsUserPrivileged(owner, executionOptions, "fenladex_preferences"));

                // Groups only receive labels here. No group visibility is set in this method, so a
                // group stays visible even when all its buttons are hidden.
                OfficeUtility.SetRibbonGroupLabel(owner, executionOptions, documentManagementGroup, DataContext.Current.Translations.fenladex_control_document_management);
                OfficeUtility.SetRibbonGroupLabel(owner, executionOptions, synchronizationGroup, DataContext.Current.Translations.fenladex_control_synchronization);
                OfficeUtility.SetRibbonGroupLabel(owner, executionOptions, publishingGroup, DataContext.Current.Translations.fenladex_control_publishing);
                OfficeUtility.SetRibbonGroupLabel(owner, executionOptions, modelInformationGroup, DataContext.Current.Translations.fenladex_control_model_information);
                OfficeUtility.SetRibbonGroupLabel(owner, executionOptions, blockActionsGroup, DataContext.Current.Translations.fenladex_control_block_actions);
                OfficeUtility.SetRibbonGroupLabel(owner, executionOptions, fieldActionsGroup, DataContext.Current.Translations.fenladex_control_field_actions);
                OfficeUtility.SetRibbonGroupLabel(owner, executionOptions, customizationsGroup, DataContext.Current.Translations.fenladex_control_customizations);
                OfficeUtility.SetRibbonGroupLabel(owner, executionOptions, connectionGroup, DataContext.Current.Translations.fenladex_control_connection);
                OfficeUtility.SetRibbonGroupLabel(owner, executionOptions, helpGroup, DataContext.Current.Translations.fenladex_control_help);
                OfficeUtility.SetRibbonGroupLabel(owner, executionOptions, designGroup, DataContext.Current.Translations.fenladex_control_model);
                OfficeUtility.SetRibbonGroupLabel(owner, executionOptions, toolsGroup, DataContext.Current.Translations.fenladex_control_tools);
                OfficeUtility.SetRibbonGroupLabel(owner, executionOptions, blockInformationGroup, DataContext.Current.Translations.fenladex_control_block_information);
                OfficeUtility.SetRibbonGroupLabel(owner, executionOptions, rowInformationGroup, DataContext.Current.Translations.fenladex_control_row_information);
                OfficeUtility.SetRibbonGroupLabel(owner, executionOptions, debuggingAndAnalysisGroup, DataContext.Current.Translations.fenladex_control_debug_and_analysis);

                // The privilege key and the tooltip function key are the same string, as for the
                // other buttons.
                OfficeUtility.SetRibbonButtonLabel(owner, executionOptions, openIPTemplateButton, DataContext.Current.Translations.fenladex_open_template);
                OfficeUtility.SetRibbonButtonTipTextWithFunction(owner, executionOptions, DataContext.Current.Translations.fenladex_open_template_supertip, "fenladex_control_open_template", openIPTemplateButton);
                OfficeUtility.SetRibbonButtonVisibility(owner, executionOptions, openIPTemplateButton, Utility.Current.IsUserPrivileged(owner, executionOptions, "fenladex_control_open_template"));

                // Can only perform an synchronization action if a model can be found.

                var isSyncSplitButtonAvailable = workbook != null && IsSyncSplitButtonAvailable(owner, executionOptions, workbook);
                // The availability flag is computed before this check so that the split button and
                // the five stand-alone buttons below share one evaluation. Each control is
                // null-checked separately, so a missing one skips only its own block.
                if (syncSplitButton != null)
                {
                    // Traces bracket the split-button setup so its start and end can be located in
                    // the trace output.
                    DraritixTrace.WriteLine(owner, executionOptions, "Configure synchronize split button.", "itgencrn030");

                    // The label, tooltip and function key use the synchronize entries.
                    OfficeUtility.SetRibbonSplitButtonLabel(owner, executionOptions, syncSplitButton, DataContext.Current.Translations.fenladex_sync);
                    OfficeUtility.SetRibbonSplitButtonTipTextWithFunction(owner, executionOptions, DataContext.Current.Translations.fenladex_sync_supertip, "fenladex_control_synchronize", syncSplitButton);
                    // Only the button part of the split button follows availability. With a null
                    // workbook or no model found, the main click is disabled.
                    OfficeUtility.SetRibbonSplitButtonButtonEnabled(owner, executionOptions, syncSplitButton, isSyncSplitButtonAvailable);
                    // The split button is always made visible, with no privilege check, unlike the
                    // stand-alone sync buttons below.
                    OfficeUtility.SetRibbonSplitButtonVisibility(owner, executionOptions, syncSplitButton, true);

                    DraritixTrace.WriteLine(owner, executionOptions, "Configured synchronize split button.", "itgencrn031");
                }

                // NOT PART OF THE SPLIT BUTTON.
                if (syncDownloadOnlyButton != null)
                {
                    // Download-only has its own label, tooltip and privilege key, separate from
                    // the split button.
                    OfficeUtility.SetRibbonButtonLabel(owner, executionOptions, syncDownloadOnlyButton, DataContext.Current.Translations.fenladex_download_only);
                    OfficeUtility.SetRibbonButtonTipTextWithFunction(owner, executionOptions, DataContext.Current.Translations.fenladex_download_only_supertip, "fenladex_control_synchronize_download", syncDownloadOnlyButton);
                    // Enabled and visible are independent. A privileged user with no workbook sees
                    // the button greyed out, while an unprivileged user does not see it at all,
                    // whatever the workbook.
                    OfficeUtility.SetRibbonButtonEnabled(owner, executionOptions, syncDownloadOnlyButton, isSyncSplitButtonAvailable);
                    // Visibility depends only on the download privilege key, not on availability.
                    OfficeUtility.SetRibbonButtonVisibility(owner, executionOptions, syncDownloadOnlyButton, Utility.Current.IsUserPrivileged(owner, executionOptions, "fenladex_control_synchronize_download"));
                }

                // NOT PART OF THE SPLIT BUTTON.
                if (syncUploadOnlyButton != null)
                {
                    // Upload-only mirrors download-only with the upload entries and its own
                    // privilege key.
                    OfficeUtility.SetRibbonButtonLabel(owner, executionOptions, syncUploadOnlyButton, DataContext.Current.Translations.fenladex_upload_only);
                    OfficeUtility.SetRibbonButtonTipTextWithFunction(owner, executionOptions, DataContext.Current.Translations.fenladex_upload_only_supertip, "fenladex_control_synchronize_upload", syncUploadOnlyButton);
                    // Enabled from the shared availability flag, as for download-only.
                    OfficeUtility.SetRibbonButtonEnabled(owner, executionOptions, syncUploadOnlyButton, isSyncSplitButtonAvailable);
                    OfficeUtility.SetRibbonButtonVisibility(owner, executionOptions, syncUploadOnlyButton, Utility.Current.IsUserPrivileged(owner, executionOptions, "fenladex_control_synchronize_upload"));
                }

                // NOT PART OF THE SPLIT BUTTON.
                if (publishToNewModelButton != null)
                {
                    // Publishing to a new model is also gated on the shared availability flag, not
                    // on a separate check.
                    OfficeUtility.SetRibbonButtonLabel(owner, executionOptions, publishToNewModelButton, DataContext.Current.Translations.fenladex_publish_to_new_model);
                    OfficeUtility.SetRibbonButtonTipTextWithFunction(owner, executionOptions, DataContext.Current.Translations.fenladex_publish_to_new_model_supertip, "fenladex_control_publish_to_new_model", publishToNewModelButton);
                    // With a null workbook this is false, so the button shows disabled whenever it
                    // is visible.
                    OfficeUtility.SetRibbonButtonEnabled(owner, executionOptions, publishToNewModelButton, isSyncSplitButtonAvailable);
                    OfficeUtility.SetRibbonButtonVisibility(owner, executionOptions, publishToNewModelButton, Utility.Current.IsUserPrivileged(owner, executionOptions, "fenladex_control_publish_to_new_model"));
                }

                // NOT PART OF THE SPLIT BUTTON.
                if (removeDownloadedFactsButton != null)
                {
                    // Removing downloaded facts follows the same pair of rules: enabled from
                    // availability, visible from its own privilege key.
                    OfficeUtility.SetRibbonButtonLabel(owner, executionOptions, removeDownloadedFactsButton, DataContext.Current.Translations.fenladex_remove_downloaded_facts);
                    OfficeUtility.SetRibbonButtonTipTextWithFunction(owner, executionOptions, DataContext.Current.Translations.fenladex_remove_downloaded_facts_supertip, "fenladex_control_remove_downloaded_facts", removeDownloadedFactsButton);
                    OfficeUtility.SetRibbonButtonEnabled(owner, executionOptions, removeDownloadedFactsButton, isSyncSplitButtonAvailable);
                    OfficeUtility.SetRibbonButtonVisibility(owner, executionOptions, removeDownloadedFactsButton, Utility.Current.IsUserPrivileged(owner, executionOptions, "fenladex_control_remove_downloaded_facts"));
                }

                // NOT PART OF THE SPLIT BUTTON.
                if (pendingChangesButton != null)
                {
                    // The pending-changes button is the last control gated on the shared sync
                    // availability flag.
                    OfficeUtility.SetRibbonButtonLabel(owner, executionOptions, pendingChangesButton, DataContext.Current.Translations.fenladex_pending_changes);
                    OfficeUtility.SetRibbonButtonTipTextWithFunction(owner, executionOptions, DataContext.Current.Translations.fenladex_pending_changes_supertip, "fenladex_control_pending_changes", pendingChangesButton);
                    // Same availability flag as the sync buttons, so all six controls are enabled
                    // or disabled together.
                    OfficeUtility.SetRibbonButtonEnabled(owner, executionOptions, pendingChangesButton, isSyncSplitButtonAvailable);
                    OfficeUtility.SetRibbonButtonVisibility(owner, executionOptions, pendingChangesButton, Utility.Current.IsUserPrivileged(owner, executionOptions, "fenladex_control_pending_changes"));
                }

                // The plain publish button gets no enabled call here, unlike
                // publishToNewModelButton, so its enabled state is not tied to the workbook in
                // this method.
                OfficeUtility.SetRibbonButtonLabel(owner, executionOptions, publishButton, DataContext.Current.Translations.fenladex_publish);
                OfficeUtility.SetRibbonButtonTipTextWithFunction(owner, executionOptions, DataContext.Current.Translations.fenladex_publish_supertip, "fenladex_control_publish", publishButton);
                OfficeUtility.SetRibbonButtonVisibility(owner, executionOptions, publishButton, Utility.Current.IsUserPrivileged(owner, executionOptions, "fenladex_control_publish"));

                // The model name label is cleared to an empty string.
                OfficeUtility.SetRibbonLabelLabel(owner, executionOptions, modelNameLabel, string.Empty);
                // Both model labels are hidden here. The author label is given the "none"
                // translation as placeholder text.
                OfficeUtility.SetRibbonLabelVisibility(owner, executionOptions, modelNameLabel, false);
                OfficeUtility.SetRibbonLabelLabel(owner, executionOptions, modelAuthorLabel, DataContext.Current.Translations.fenladex_none);
                OfficeUtility.SetRibbonLabelVisibility(owner, executionOptions, modelAuthorLabel, false);

                // The parameter-values button has label, tooltip and privilege only; it gets no
                // enabled call in this method.
                OfficeUtility.SetRibbonButtonLabel(owner, executionOptions, editParametersButton, DataContext.Current.Translations.fenladex_parameter_values);
                OfficeUtility.SetRibbonButtonTipTextWithFunction(owner, executionOptions, DataContext.Current.Translations.fenladex_parameter_values_supertip, "fenladex_control_edit_parameters", editParametersButton);
                OfficeUtility.SetRibbonButtonVisibility(owner, executionOptions, editParametersButton, Utility.Current.IsUserPrivileged(owner, executionOptions, "fenladex_control_edit_parameters"));

                // Adding and removing rows are separate privilege keys, so a user may see one
                // without the other.
                OfficeUtility.SetRibbonButtonLabel(owner, executionOptions, addRowButton, DataContext.Current.Translations.fenladex_add_row);
                OfficeUtility.SetRibbonButtonTipTextWithFunction(owner, executionOptions, DataContext.Current.Translations.fenladex_add_row_supertip, "fenladex_control_add_row", addRowButton);
                OfficeUtility.SetRibbonButtonVisibility(owner, executionOptions, addRowButton, Utility.Current.IsUserPrivileged(owner, executionOptions, "fenladex_control_add_row"));

                OfficeUtility.SetRibbonButtonLabel(owner, executionOptions, removeRowButton, DataContext.Current.Translations.fenladex_remove_row);
                OfficeUtility.SetRibbonButtonTipTextWithFunction(owner, executionOptions, DataContext.Current.Translations.fenladex_remove_row_supertip, "fenladex_control_remove_row", removeRowButton);
                OfficeUtility.SetRibbonButtonVisibility(owner, executionOptions, removeRowButton, Utility.Current.IsUserPrivileged(owner, executionOptions, "fenladex_control_remove_row"));

                // The choose-a-value button follows the usual label, tooltip and privilege
                // pattern.
                OfficeUtility.SetRibbonButtonLabel(owner, executionOptions, chooseFieldValueButton, DataContext.Current.Translations.fenladex_choose_a_value);
                OfficeUtility.SetRibbonButtonTipTextWithFunction(owner, executionOptions, DataContext.Current.Translations.fenladex_choose_a_value_supertip, "fenladex_control_choose_field_value", chooseFieldValueButton);
                OfficeUtility.SetRibbonButtonVisibility(owner, executionOptions, chooseFieldValueButton, Utility.Current.IsUserPrivileged(owner, executionOptions, "fenladex_control_choose_field_value"));

                // A fixed connect image from the forms resources is used. Unlike the split button,
                // this button's image does not change with the connection state.
                OfficeUtility.SetRibbonButtonImage(owner, executionOptions, logOnButton, Draritix.Producer.Windows.Forms.Properties.Resources.connect_32);
                OfficeUtility.SetRibbonButtonLabel(owner, executionOptions, logOnButton, DataContext.Current.Translations.fenladex_control_connect);
                OfficeUtility.SetRibbonButtonTipTextWithFunction(owner, executionOptions, DataContext.Current.Translations.fenladex_control_connect_supertip, "fenladex_connect", logOnButton);
                OfficeUtility.SetRibbonButtonVisibility(owner, executionOptions, logOnButton, Utility.Current.IsUserPrivileged(owner, executionOptions, "fenladex_connect"));

                // Disconnect is configured twice. Here it gets its label, tooltip and
                // privilege-based visibility; after the connection check its visibility is
                // recomputed.
                OfficeUtility.SetRibbonButtonLabel(owner, executionOptions, disconnectButton, DataContext.Current.Translations.fenladex_control_disconnect);
                OfficeUtility.SetRibbonButtonTipTextWithFunction(owner, executionOptions, DataContext.Current.Translations.fenladex_control_disconnect_supertip, "fenladex_disconnect", disconnectButton);
                OfficeUtility.SetRibbonButtonVisibility(owner, executionOptions, disconnectButton, Utility.Current.IsUserPrivileged(owner, executionOptions, "fenladex_disconnect"));
                // Enabled only while logged on, so a privileged user who is logged off would see
                // it greyed out, if the later override did not hide it.
                OfficeUtility.SetRibbonButtonEnabled(owner, executionOptions, disconnectButton, connectionManager.IsLoggedOn);

                // Initial log-on split button settings. When the control exists, the block after
                // the connection check replaces the label, tooltip, enabled and visible values,
                // and adds the image.
                OfficeUtility.SetRibbonSplitButtonLabel(owner, executionOptions, logOnSplitButton, DataContext.Current.Translations.fenladex_control_connect);
                // For this split button, the partition menu, the tools split button and the
                // repository worksheets toggle, the tooltip function argument is the "access is
                // not secured" translation instead of a privilege key string.
                OfficeUtility.SetRibbonSplitButtonTipTextWithFunction(owner, executionOptions, DataContext.Current.Translations.fenladex_control_connect_supertip, DataContext.Current.Translations.fenladex_access_is_not_secured, logOnSplitButton);
                // The button part is enabled by the connect privilege rather than hidden. The
                // split button itself is made visible on the next line unconditionally.
                OfficeUtility.SetRibbonSplitButtonButtonEnabled(owner, executionOptions, logOnSplitButton, Utility.Current.IsUserPrivileged(owner, executionOptions, "fenladex_connect"));
                OfficeUtility.SetRibbonSplitButtonVisibility(owner, executionOptions, logOnSplitButton, true);

                // The partition menu only gets a tooltip here. No label, visibility or enabled
                // state is set for it in this method.
                OfficeUtility.SetRibbonMenuTipTextWithFunction(owner, executionOptions, DataContext.Current.Translations.fenladex_control_partitions_supertip, DataContext.Current.Translations.fenladex_access_is_not_secured, partitionRibbonMenu);

                // The configuration button on the other tab repeats the configuration action
                // button's entries.
                OfficeUtility.SetRibbonButtonLabel(owner, executionOptions, configurationButton, DataContext.Current.Translations.fenladex_control_configuration);
                OfficeUtility.SetRibbonButtonTipTextWithFunction(owner, executionOptions, DataContext.Current.Translations.fenladex_control_configuration_supertip, "fenladex_configuration", configurationButton);
                OfficeUtility.SetRibbonButtonVisibility(owner, executionOptions, configurationButton, Utility.Current.IsUserPrivileged(owner, executionOptions, "fenladex_configuration"));

                // The preferences button here is not overridden after the connection check, so it
                // stays visible while logged off if privileged, unlike preferencesActionButton.
                OfficeUtility.SetRibbonButtonLabel(owner, executionOptions, preferencesButton, DataContext.Current.Translations.fenladex_control_preferences);
                OfficeUtility.SetRibbonButtonTipTextWithFunction(owner, executionOptions, DataContext.Current.Translations.fenladex_control_preferences_supertip, "fenladex_preferences", preferencesButton);
                OfficeUtility.SetRibbonButtonVisibility(owner, executionOptions, preferencesButton, Utility.Current.IsUserPrivileged(owner, executionOptions, "fenladex_preferences"));

                // The online assistance button gets its label and tooltip from the translations.
                OfficeUtility.SetRibbonButtonLabel(owner, executionOptions, requestSupportActionButton, DataContext.Current.Translations.fenladex_online_assistance);
                OfficeUtility.SetRibbonButtonTipTextWithFunction(owner, executionOptions, DataContext.Current.Translations.fenladex_request_support_tip, "fenladex_online_assistance_teamviewer", requestSupportActionButton);
                // Visibility comes from a dedicated privilege method instead of IsUserPrivileged
                // with a key. The tooltip function string is therefore not the value that decides
                // visibility.
                OfficeUtility.SetRibbonButtonVisibility(owner, executionOptions, requestSupportActionButton, Utility.Current.IsUserPrivilegedOnlineAssistance(owner, executionOptions));

                // The forums button uses its own dedicated privilege method and a fixed forums
                // image.
                OfficeUtility.SetRibbonButtonLabel(owner, executionOptions, visitForumsActionButton, DataContext.Current.Translations.fenladex_product_forums);
                OfficeUtility.SetRibbonButtonTipTextWithFunction(owner, executionOptions, DataContext.Current.Translations.fenladex_forums_tip, "fenladex_online_assistance_forums", visitForumsActionButton);
                OfficeUtility.SetRibbonButtonImage(owner, executionOptions, visitForumsActionButton, Draritix.Producer.Windows.Forms.Properties.Resources.forums_32);
                OfficeUtility.SetRibbonButtonVisibility(owner, executionOptions, visitForumsActionButton, Utility.Current.IsUserPrivilegedVisitForums(owner, executionOptions));

                // Tools split button: label and tooltip are set, and visibility is left untouched.
                OfficeUtility.SetRibbonSplitButtonLabel(owner, executionOptions, toolsSplitButton, DataContext.Current.Translations.fenladex_tools);
                OfficeUtility.SetRibbonSplitButtonTipTextWithFunction(owner, executionOptions, DataContext.Current.Translations.fenladex_tools_tip, DataContext.Current.Translations.fenladex_access_is_not_secured, toolsSplitButton);
                // The button part is always disabled, whatever the user's privileges, so only the
                // items beneath it can be used.
                OfficeUtility.SetRibbonSplitButtonButtonEnabled(owner, executionOptions, toolsSplitButton, false);

                // Each tool below uses the same string for its tooltip function key and its
                // privilege key.
                OfficeUtility.SetRibbonButtonLabel(owner, executionOptions, relocateReferencesButton, DataContext.Current.Translations.fenladex_relocate_references);
                OfficeUtility.SetRibbonButtonTipTextWithFunction(owner, executionOptions, DataContext.Current.Translations.fenladex_relocate_references_supertip, "fenladex_control_tool_relocate_references", relocateReferencesButton);
                OfficeUtility.SetRibbonButtonVisibility(owner, executionOptions, relocateReferencesButton, Utility.Current.IsUserPrivileged(owner, executionOptions, "fenladex_control_tool_relocate_references"));

                // The VBA integration re-registration tool follows the same pattern with its own
                // key.
                OfficeUtility.SetRibbonButtonLabel(owner, executionOptions, reregisterVbaIntegrationButton, DataContext.Current.Translations.fenladex_re_register_vba_integration);
                OfficeUtility.SetRibbonButtonTipTextWithFunction(owner, executionOptions, DataContext.Current.Translations.fenladex_re_register_vba_integration_supertip, "fenladex_control_tool_re_register_vba_integration", reregisterVbaIntegrationButton);
                OfficeUtility.SetRibbonButtonVisibility(owner, executionOptions, reregisterVbaIntegrationButton, Utility.Current.IsUserPrivileged(owner, executionOptions, "fenladex_control_tool_re_register_vba_integration"));

                // The translate tool follows the same pattern with its own key.
                OfficeUtility.SetRibbonButtonLabel(owner, executionOptions, translateToolButton, DataContext.Current.Translations.fenladex_translate);
                OfficeUtility.SetRibbonButtonTipTextWithFunction(owner, executionOptions, DataContext.Current.Translations.fenladex_translate_supertip, "fenladex_control_tool_translate", translateToolButton);
                OfficeUtility.SetRibbonButtonVisibility(owner, executionOptions, translateToolButton, Utility.Current.IsUserPrivileged(owner, executionOptions, "fenladex_control_tool_translate"));

                // The apply-style tool follows the same pattern with its own key.
                OfficeUtility.SetRibbonButtonLabel(owner, executionOptions, applyStyleButton, DataContext.Current.Translations.fenladex_apply_style);
                OfficeUtility.SetRibbonButtonTipTextWithFunction(owner, executionOptions, DataContext.Current.Translations.fenladex_apply_style_supertip, "fenladex_control_tool_apply_style", applyStyleButton);
                OfficeUtility.SetRibbonButtonVisibility(owner, executionOptions, applyStyleButton, Utility.Current.IsUserPrivileged(owner, executionOptions, "fenladex_control_tool_apply_style"));

                // The hide-empty-rows tool follows the same pattern with its own key.
                OfficeUtility.SetRibbonButtonLabel(owner, executionOptions, hideEmptyRowsButton, DataContext.Current.Translations.fenladex_control_hide_empty_rows);
                OfficeUtility.SetRibbonButtonTipTextWithFunction(owner, executionOptions, DataContext.Current.Translations.fenladex_control_hide_empty_rows_supertip, "fenladex_control_tool_hide_empty_rows", hideEmptyRowsButton);
                OfficeUtility.SetRibbonButtonVisibility(owner, executionOptions, hideEmptyRowsButton, Utility.Current.IsUserPrivileged(owner, executionOptions, "fenladex_control_tool_hide_empty_rows"));

                // The structure check is keyed without the "tool" segment used by the tools above.
                OfficeUtility.SetRibbonButtonLabel(owner, executionOptions, checkStructureButton, DataContext.Current.Translations.fenladex_control_check_structure);
                OfficeUtility.SetRibbonButtonTipTextWithFunction(owner, executionOptions, DataContext.Current.Translations.fenladex_control_check_structure_supertip, "fenladex_control_check_structure", checkStructureButton);
                OfficeUtility.SetRibbonButtonVisibility(owner, executionOptions, checkStructureButton, Utility.Current.IsUserPrivileged(owner, executionOptions, "fenladex_control_check_structure"));

                // The help split button's main part is enabled by the help privilege, which also
                // decides openHelpButton's visibility below, so both follow one key.
                OfficeUtility.SetRibbonSplitButtonLabel(owner, executionOptions, helpSplitButton, DataContext.Current.Translations.fenladex_control_help);
                OfficeUtility.SetRibbonSplitButtonTipTextWithFunction(owner, executionOptions, DataContext.Current.Translations.fenladex_control_help_supertip, "fenladex_help", helpSplitButton);
                OfficeUtility.SetRibbonSplitButtonButtonEnabled(owner, executionOptions, helpSplitButton, Utility.Current.IsUserPrivileged(owner, executionOptions, "fenladex_help"));

                // Open help reuses the help label and tooltip entries from the split button.
                OfficeUtility.SetRibbonButtonLabel(owner, executionOptions, openHelpButton, DataContext.Current.Translations.fenladex_control_help);
                OfficeUtility.SetRibbonButtonTipTextWithFunction(owner, executionOptions, DataContext.Current.Translations.fenladex_control_help_supertip, "fenladex_help", openHelpButton);
                OfficeUtility.SetRibbonButtonVisibility(owner, executionOptions, openHelpButton, Utility.Current.IsUserPrivileged(owner, executionOptions, "fenladex_help"));

                // The website button takes its label from a translation entry, not from a fixed
                // string.
                OfficeUtility.SetRibbonButtonLabel(owner, executionOptions, openWebSiteButton, DataContext.Current.Translations.fenladex_www_draritix_com);
                OfficeUtility.SetRibbonButtonTipTextWithFunction(owner, executionOptions, DataContext.Current.Translations.fenladex_control_open_website_supertip, "fenladex_open_web_site", openWebSiteButton);
                OfficeUtility.SetRibbonButtonVisibility(owner, executionOptions, openWebSiteButton, Utility.Current.IsUserPrivileged(owner, executionOptions, "fenladex_open_web_site"));

                // Diagnostics visibility comes from its own privilege method rather than a key.
                OfficeUtility.SetRibbonButtonLabel(owner, executionOptions, diagnosticsButton, DataContext.Current.Translations.fenladex_diagnostics_ellipsis);
                OfficeUtility.SetRibbonButtonTipTextWithFunction(owner, executionOptions, DataContext.Current.Translations.fenladex_diagnostics_supertip, "fenladex_diagnostics", diagnosticsButton);
                OfficeUtility.SetRibbonButtonVisibility(owner, executionOptions, diagnosticsButton, Utility.Current.IsUserPrivilegedDiagnostics(owner, executionOptions));

                // Keychain visibility likewise comes from its own privilege method.
                OfficeUtility.SetRibbonButtonLabel(owner, executionOptions, keychainButton, DataContext.Current.Translations.fenladex_keychain_ellipsis);
                OfficeUtility.SetRibbonButtonTipTextWithFunction(owner, executionOptions, DataContext.Current.Translations.fenladex_keychain_supertip, "fenladex_keychain", keychainButton);
                OfficeUtility.SetRibbonButtonVisibility(owner, executionOptions, keychainButton, Utility.Current.IsUserPrivilegedKeychain(owner, executionOptions));

                // Release notes get a fixed small image from the forms resources.
                OfficeUtility.SetRibbonButtonLabel(owner, executionOptions, releaseNotesButton, DataContext.Current.Translations.fenladex_release_notes_ellipsis);
                OfficeUtility.SetRibbonButtonTipTextWithFunction(owner, executionOptions, DataContext.Current.Translations.fenladex_release_notes_supertip, "fenladex_release_notes", releaseNotesButton);
                OfficeUtility.SetRibbonButtonImage(owner, executionOptions, releaseNotesButton, Draritix.Producer.Windows.Forms.Properties.Resources.release_notes_16);
                OfficeUtility.SetRibbonButtonVisibility(owner, executionOptions, releaseNotesButton, Utility.Current.IsUserPrivileged(owner, executionOptions, "fenladex_release_notes"));

                // The feedback button uses the "send feedback" menu-option translation as its
                // label.
                OfficeUtility.SetRibbonButtonLabel(owner, executionOptions, feedbackButton, DataContext.Current.Translations.fenladex_send_feedback_menu_option);
                OfficeUtility.SetRibbonButtonTipTextWithFunction(owner, executionOptions, DataContext.Current.Translations.fenladex_feedback_supertip, "fenladex_feedback", feedbackButton);
                OfficeUtility.SetRibbonButtonVisibility(owner, executionOptions, feedbackButton, Utility.Current.IsUserPrivileged(owner, executionOptions, "fenladex_feedback"));

                // The licence button's label is the agreement translation, keyed fenladex_license.
                OfficeUtility.SetRibbonButtonLabel(owner, executionOptions, licenseButton, DataContext.Current.Translations.fenladex_agreement);
                OfficeUtility.SetRibbonButtonTipTextWithFunction(owner, executionOptions, DataContext.Current.Translations.fenladex_agreement_supertip, "fenladex_license", licenseButton);
                OfficeUtility.SetRibbonButtonVisibility(owner, executionOptions, licenseButton, Utility.Current.IsUserPrivileged(owner, executionOptions, "fenladex_license"));

                // The server licence button uses the licence-details key for both its tooltip and
                // its privilege check.
                OfficeUtility.SetRibbonButtonLabel(owner, executionOptions, serverLicenseButton, DataContext.Current.Translations.fenladex_server_license);
                OfficeUtility.SetRibbonButtonTipTextWithFunction(owner, executionOptions, DataContext.Current.Translations.fenladex_server_license_supertip, "fenladex_license_details", serverLicenseButton);
                // Both conditions must hold. Because && short-circuits, the privilege check is not
                // made when no server licence exists.
                OfficeUtility.SetRibbonButtonVisibility(owner, executionOptions, serverLicenseButton, 
                    Utility.Current.GetServerLicenseExists(owner, executionOptions)
                    && Utility.Current.IsUserPrivileged(owner, executionOptions, "fenladex_license_details"));

                // The label is built by concatenation. For example, "About" plus " " plus an
                // application name "App" gives "About App". A null translation is treated as
                // empty, giving " App".
                OfficeUtility.SetRibbonButtonLabel(owner, executionOptions, aboutButton, DataContext.Current.Translations.fenladex_about + " " + ApplicationHelper.GetApplicationName(owner, executionOptions));
                OfficeUtility.SetRibbonButtonTipTextWithFunction(owner, executionOptions, DataContext.Current.Translations.fenladex_control_about_supertip, "fenladex_about", aboutButton);

                // The medium logo is used here; the about action button earlier uses the small
                // one.
                OfficeUtility.SetRibbonButtonImage(owner, executionOptions, aboutButton, UtilityBase.Current.GetApplicationLogoMedium(owner, executionOptions));
                OfficeUtility.SetRibbonButtonVisibility(owner, executionOptions, aboutButton, Utility.Current.IsUserPrivileged(owner, executionOptions, "fenladex_about"));

                // Toggle buttons have their own label, tip and visibility helpers, with the same
                // key pattern as plain buttons.
                OfficeUtility.SetRibbonToggleButtonLabel(owner, executionOptions, designModeToggleButton, DataContext.Current.Translations.fenladex_control_design_mode);
                OfficeUtility.SetRibbonToggleButtonTipTextWithFunction(owner, executionOptions, DataContext.Current.Translations.fenladex_control_design_mode_supertip, "fenladex_control_design_mode", designModeToggleButton);
                OfficeUtility.SetRibbonToggleButtonVisibility(owner, executionOptions, designModeToggleButton, Utility.Current.IsUserPrivileged(owner, executionOptions, "fenladex_control_design_mode"));

                // The tooltip function key and privilege key name the database, while the label
                // and tooltip entries name the model.
                OfficeUtility.SetRibbonButtonLabel(owner, executionOptions, upgradeToLatestVersionButton, DataContext.Current.Translations.fenladex_control_upgrade_model);
                OfficeUtility.SetRibbonButtonTipTextWithFunction(owner, executionOptions, DataContext.Current.Translations.fenladex_control_upgrade_model_supertip, "fenladex_control_upgrade_database", upgradeToLatestVersionButton);
                // Visible only when the user holds the privilege and
                // UPGRADE_MODEL_BUTTON_AVAILABLE is true. Either one false hides it.
                OfficeUtility.SetRibbonButtonVisibility(owner, executionOptions, upgradeToLatestVersionButton, Utility.Current.IsUserPrivileged(owner, executionOptions, "fenladex_control_upgrade_database") && UPGRADE_MODEL_BUTTON_AVAILABLE);

                // Receives only the workbook, possibly null, without owner or executionOptions.
                ConfigureInstallDatabaseButton(workbook);

                // The remove-database button is disabled and hidden unconditionally on every run.
                OfficeUtility.SetRibbonButtonEnabled(owner, executionOptions, removeDatabaseButton, false);
                OfficeUtility.SetRibbonButtonVisibility(owner, executionOptions, removeDatabaseButton, false);

                // Building blocks.
                OfficeUtility.SetRibbonMenuLabel(owner, executionOptions, BuildingBlockMenu, DataContext.Current.Translations.fenladex_control_building_blocks);
                // The building block menu gets a label and tooltip, and its visibility comes from
                // its own privilege key.
                OfficeUtility.SetRibbonMenuTipTextWithFunction(owner, executionOptions, DataContext.Current.Translations.fenladex_control_building_blocks_supertip, "fenladex_control_building_blocks", BuildingBlockMenu);
                OfficeUtility.SetRibbonMenuVisibility(owner, executionOptions, BuildingBlockMenu, Utility.Current.IsUserPrivileged(owner, executionOptions, "fenladex_control_building_blocks"));
                // The ?. operator yields null when modelCache is null, so the menu is enabled only
                // when both modelCache and its Settings exist. Its items are supplied further
                // down.
                OfficeUtility.SetRibbonMenuEnabled(owner, executionOptions, BuildingBlockMenu, modelCache?.Settings != null);

                // The edit-model button uses the short edit-model translation as its label.
                OfficeUtility.SetRibbonButtonLabel(owner, executionOptions, editModelButton, DataContext.Current.Translations.fenladex_control_edit_model_short);
                OfficeUtility.SetRibbonButtonTipTextWithFunction(owner, executionOptions, DataContext.Current.Translations.fenladex_control_edit_model_supertip, "fenladex_control_edit_model", editModelButton);
                OfficeUtility.SetRibbonButtonVisibility(owner, executionOptions, editModelButton, Utility.Current.IsUserPrivileged(owner, executionOptions, "fenladex_control_edit_model"));

                // Validate model shares the pattern of the upgrade button.
                OfficeUtility.SetRibbonButtonLabel(owner, executionOptions, validateModelButton, DataContext.Current.Translations.fenladex_control_validate_model);
                OfficeUtility.SetRibbonButtonTipTextWithFunction(owner, executionOptions, DataContext.Current.Translations.fenladex_control_validate_model_supertip, "fenladex_control_validate_model", validateModelButton);
                // Visible only when the privilege holds and VALIDATE_MODEL_BUTTON_AVAILABLE is
                // true.
                OfficeUtility.SetRibbonButtonVisibility(owner, executionOptions, validateModelButton, Utility.Current.IsUserPrivileged(owner, executionOptions, "fenladex_control_validate_model") && VALIDATE_MODEL_BUTTON_AVAILABLE);

                // The image is a variant logo from WindowsUIHelper, not a fixed resource.
                OfficeUtility.SetRibbonButtonImage(owner, executionOptions, queryToolButton, WindowsUIHelper.GetQueryToolVariantLogoMedium(owner, executionOptions));
                OfficeUtility.SetRibbonButtonLabel(owner, executionOptions, queryToolButton, DataContext.Current.Translations.fenladex_query_tool);
                OfficeUtility.SetRibbonButtonTipTextWithFunction(owner, executionOptions, DataContext.Current.Translations.fenladex_query_tool_supertip, "fenladex_querytool", queryToolButton);
                // The query tool needs both the privilege and a licence for its module. The
                // licence check runs only when the privilege holds.
                OfficeUtility.SetRibbonButtonVisibility(owner, executionOptions, queryToolButton, Utility.Current.IsUserPrivileged(owner, executionOptions, "fenladex_querytool")
                                                                                                  && Draritix.Basics.LicenseUtility.IsModuleLicensed(owner, executionOptions, "ProdDraritixQueryTool"));

                // The studio button uses the studio variant logo.
                OfficeUtility.SetRibbonButtonImage(owner, executionOptions, studioButton, WindowsUIHelper.GetStudioVariantLogoMedium(owner, executionOptions));
                OfficeUtility.SetRibbonButtonLabel(owner, executionOptions, studioButton, DataContext.Current.Translations.fenladex_studio);
                OfficeUtility.SetRibbonButtonTipTextWithFunction(owner, executionOptions, DataContext.Current.Translations.fenladex_studio_supertip, "fenladex_studio", studioButton);
                // The studio needs its privilege key and the studio module licence.
                OfficeUtility.SetRibbonButtonVisibility(owner, executionOptions, studioButton, Utility.Current.IsUserPrivileged(owner, executionOptions, "fenladex_studio")
                                                                                              && Draritix.Basics.LicenseUtility.IsModuleLicensed(owner, executionOptions, "ProdDraritixStudio"));

                // The data loader uses its variant logo, its own privilege key, and a licence for
                // a differently named module.
                OfficeUtility.SetRibbonButtonImage(owner, executionOptions, dataLoaderButton, WindowsUIHelper.GetDataLoaderVariantLogoMedium(owner, executionOptions));
                OfficeUtility.SetRibbonButtonLabel(owner, executionOptions, dataLoaderButton, DataContext.Current.Translations.fenladex_draritix_data_loader);
                OfficeUtility.SetRibbonButtonTipTextWithFunction(owner, executionOptions, DataContext.Current.Translations.fenladex_control_data_loader_supertip, "fenladex_control_data_loader", dataLoaderButton);
                // Privilege first, then the module licence; both must hold for the button to show.
                OfficeUtility.SetRibbonButtonVisibility(owner, executionOptions, dataLoaderButton, Utility.Current.IsUserPrivileged(owner, executionOptions, "fenladex_control_data_loader")
                                                                                                   && Draritix.Basics.LicenseUtility.IsModuleLicensed(owner, executionOptions, "ProdObtaRelLoader"));

                // Data cache.
                OfficeUtility.SetRibbonButtonLabel(owner, executionOptions, dataCacheButton, DataContext.Current.Translations.fenladex_data_cache);

                // Looks up the active data cache provider through the shared connection manager.
                var dataCache = connectionManager.GetActiveDataProviderByType<DataCacheProvider>(owner, executionOptions);
                // With no active provider, the translated label set just above stays. Otherwise
                // the provider's own Name replaces it.
                if (dataCache != null)
                {
                    // This overwrites the translated label, so the order of the two label calls
                    // matters.
                    OfficeUtility.SetRibbonButtonLabel(owner, executionOptions, dataCacheButton, dataCache.Name);
                }

                // The tooltip is set after the label, whichever label was chosen.
                OfficeUtility.SetRibbonButtonTipTextWithFunction(owner, executionOptions, DataContext.Current.Translations.fenladex_data_cache_supertip, "fenladex_control_data_cache", dataCacheButton);
                // Visibility reuses the studio privilege key and studio licence rather than a data
                // cache key, so this button appears exactly when studioButton does.
                OfficeUtility.SetRibbonButtonVisibility(owner, executionOptions, dataCacheButton, Utility.Current.IsUserPrivileged(owner, executionOptions, "fenladex_studio")
                                                                                                   && Draritix.Basics.LicenseUtility.IsModuleLicensed(owner, executionOptions, "ProdDraritixStudio"));

                // Resets the block information group before the connection-dependent settings
                // below.
                EmptyBlockInformationGroup();

                // Resets the row information group the same way.
                EmptyRowInformationGroup();

                // Repository worksheets toggle: the tooltip function argument is the "access is
                // not secured" translation.
                OfficeUtility.SetRibbonToggleButtonLabel(owner, executionOptions, ipWorksheetsToggleButton, DataContext.Current.Translations.fenladex_repository_worksheets);
                OfficeUtility.SetRibbonToggleButtonTipTextWithFunction(owner, executionOptions, DataContext.Current.Translations.fenladex_repository_worksheets_supertip, DataContext.Current.Translations.fenladex_access_is_not_secured, ipWorksheetsToggleButton);
                // Visibility uses a privilege key that appears nowhere else in this method.
                OfficeUtility.SetRibbonToggleButtonVisibility(owner, executionOptions, ipWorksheetsToggleButton, Utility.Current.IsUserPrivileged(owner, executionOptions, "fenladex_control_show_repository_worksheets"));

                // The trace button uses the composition trace tooltip entry under the
                // fenladex_trace key.
                OfficeUtility.SetRibbonButtonLabel(owner, executionOptions, showTraceButton, DataContext.Current.Translations.fenladex_show_trace);
                OfficeUtility.SetRibbonButtonTipTextWithFunction(owner, executionOptions, DataContext.Current.Translations.fenladex_composition_show_trace_supertip, "fenladex_trace", showTraceButton);
                OfficeUtility.SetRibbonButtonVisibility(owner, executionOptions, showTraceButton, Utility.Current.IsUserPrivileged(owner, executionOptions, "fenladex_trace"));

                // Marking a row as new and marking it as updated are separate privileges.
                OfficeUtility.SetRibbonButtonLabel(owner, executionOptions, markRowAsNewButton, DataContext.Current.Translations.fenladex_mark_row_as_new);
                OfficeUtility.SetRibbonButtonTipTextWithFunction(owner, executionOptions, DataContext.Current.Translations.fenladex_mark_row_as_new_supertip, "fenladex_control_mark_row_as_new", markRowAsNewButton);
                OfficeUtility.SetRibbonButtonVisibility(owner, executionOptions, markRowAsNewButton, Utility.Current.IsUserPrivileged(owner, executionOptions, "fenladex_control_mark_row_as_new"));

                // The mark-as-updated button follows the same pattern with its own key.
                OfficeUtility.SetRibbonButtonLabel(owner, executionOptions, markRowAsUpdatedButton, DataContext.Current.Translations.fenladex_mark_row_as_updated);
                OfficeUtility.SetRibbonButtonTipTextWithFunction(owner, executionOptions, DataContext.Current.Translations.fenladex_mark_row_as_updated_supertip, "fenladex_control_mark_row_as_updated", markRowAsUpdatedButton);
                OfficeUtility.SetRibbonButtonVisibility(owner, executionOptions, markRowAsUpdatedButton, Utility.Current.IsUserPrivileged(owner, executionOptions, "fenladex_control_mark_row_as_updated"));

                // These four locals are assigned on both branches of the connection check. The
                // compiler's definite-assignment rule guarantees each is set before use.
                string title;
                System.Drawing.Image userIcon;
                bool actionButtonsAreVisible;
                bool applicationsAreVisible;

                // Logged off: the title is the connect translation, the icon is the disconnected
                // image, and both flags are false, so disconnect and preferences actions are
                // hidden below.
                if (!connectionManager.IsLoggedOn)
                {
                    title = DataContext.Current.Translations.fenladex_control_connect;
                    userIcon = Draritix.Producer.Windows.Forms.Properties.Resources.connect_disconnected_32;
                    actionButtonsAreVisible = false;
                    applicationsAreVisible = false;
                }
                else
                {
                    // Logged on: the title is the short connection description.
                    title = ApplicationHelper.GetConnectionDescriptionShort30(owner, executionOptions);

                    string realName;
                    byte[] thumbnail;
                    string imageUrl;

                    // Bytes take priority over the URL. If the call returns false, or both values
                    // are empty, userIcon becomes null and is replaced by the fallback below.
                    if (DataContext.Current.ActionProcedures.GetUserThumbnail(owner, executionOptions, out realName, out thumbnail, out imageUrl))
                    {
                        if (thumbnail != null)
                        {
                            // Used when the call succeeded and returned thumbnail bytes.
                            userIcon = ImageUtility.GetImageFromBytes(owner, executionOptions, DataContext.Current, thumbnail, "user-thumbnail");
                        }
                        else if (!string.IsNullOrEmpty(imageUrl))
                        {
                            // Used only when no bytes came back but a non-empty URL did.
                            userIcon = ImageUtility.GetImageFromUrl(owner, executionOptions, DataContext.Current, imageUrl, false);
                        }
                        else
                        {
                            // Success without bytes or a URL leaves no icon.
                            userIcon = null;
                        }
                    }
                    else
                    {
                        // A failed thumbnail lookup also leaves no icon; the fallback below covers
                        // it.
                        userIcon = null;
                    }

                    // Catches every path that ended with null, including an image helper that
                    // returns null. For example, thumbnail null and imageUrl empty give the
                    // web-service connect image.
                    if (userIcon == null)
                    {
                        userIcon = Draritix.Producer.Windows.Forms.Properties.Resources.connect_webservice_32;
                    }

                    // Both flags are true only on this logged-on path.
                    actionButtonsAreVisible = true;
                    applicationsAreVisible = true;
                }

                // Replaces the visibility set earlier. A privileged user who is logged off now
                // gets false, so the button is hidden instead of shown disabled.
                if (disconnectButton != null)
                {
                    OfficeUtility.SetRibbonButtonVisibility(owner, executionOptions, disconnectButton,
                        actionButtonsAreVisible && Utility.Current.IsUserPrivileged(owner, executionOptions, "fenladex_disconnect"));
                }

                // The same override for preferencesActionButton: it is hidden while logged off
                // even when the user holds the preferences privilege.
                if (preferencesActionButton != null)
                {
                    OfficeUtility.SetRibbonButtonVisibility(owner, executionOptions, preferencesActionButton,
                        applicationsAreVisible && Utility.Current.IsUserPrivileged(owner, executionOptions, "fenladex_preferences"));
                }

                // Recomputes the log-on split button from the connection state, replacing the
                // initial values set earlier.
                if (logOnSplitButton != null)
                {
                    // The title is either the connect translation or the short connection
                    // description, as chosen above.
                    OfficeUtility.SetRibbonSplitButtonLabel(owner, executionOptions, logOnSplitButton, title);

                    // Reads IsLoggedOn again from the same manager, choosing between the connected
                    // and disconnected tooltips.
                    if (connectionManager.IsLoggedOn)
                    {
                        // FormatSafe inserts the long connection description into the connected
                        // tooltip translation.
                        OfficeUtility.SetRibbonSplitButtonTipTextWithFunction(owner, executionOptions,
                            StringifyFormat.FormatSafe(
                                DataContext.Current.Translations.fenladex_control_connect_connected_supertip_par1,
                                ApplicationHelper.GetConnectionDescriptionLong(owner, executionOptions)),
                            DataContext.Current.Translations.fenladex_access_is_not_secured,
                            logOnSplitButton);
                    }
                    else
                    {
                        // The disconnected tooltip has no argument to insert.
                        OfficeUtility.SetRibbonSplitButtonTipTextWithFunction(owner, executionOptions,
                            DataContext.Current.Translations.fenladex_control_connect_disconnected_supertip_par1,
                            DataContext.Current.Translations.fenladex_access_is_not_secured,
                            logOnSplitButton);
                    }

                    // The image is never null here: the logged-off branch sets a resource, and the
                    // logged-on branch falls back to one.
                    OfficeUtility.SetRibbonSplitButtonImage(owner, executionOptions, logOnSplitButton, userIcon);
                    // Enabled and visible follow the same rules as the initial settings, so only
                    // the label, tooltip and image actually change.
                    OfficeUtility.SetRibbonSplitButtonButtonEnabled(owner, executionOptions, logOnSplitButton, Utility.Current.IsUserPrivileged(owner, executionOptions, "fenladex_connect"));
                    OfficeUtility.SetRibbonSplitButtonVisibility(owner, executionOptions, logOnSplitButton, true);
                }

                // The formula menu items are fetched after all controls are set, so building block
                // configuration runs last.
                var formulaMenuItems = GetFormulaMenuItemsOrNoneOnFailure(owner, executionOptions);

                // Passes the building block menu configured above, together with the items just
                // fetched.
                ConfigureAvailableBuildingBlocks(owner, executionOptions, BuildingBlockMenu, formulaMenuItems);

                // Tab visibility is maintained under the fenladex_control key, with only the actions
                // tab given in the list passed alongside all ribbon tabs.
                OfficeUtility.MaintainVisibilityRibbonTabs(owner, executionOptions, "fenladex_control", Tabs, new RibbonTab[] { actionsTab });

                // Reached only when every step above completed without an exception.
                DraritixTrace.WriteLine(owner, executionOptions, "Configuring ribbon completed.", "itgencrn032");
            }
            catch (Exception exception)
            {
                // Every exception type is caught and passed to the handler with a null third
                // argument. It is not rethrown, so ConfigureRibbon returns normally, and controls
                // set before the failure keep their new values.
                ApplicationErrorHelper.HandleUnexpectedException(owner, executionOptions, null, exception);
            }
        }
    }
}
