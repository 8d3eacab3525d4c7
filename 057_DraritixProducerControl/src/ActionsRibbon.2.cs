/*
 * Relabels the Excel ribbon from the current translation set, and decides which ribbon parts the
 * user sees. RefreshRibbonState first sets every group and control label and SuperTip from
 * DataContext.Current.Translations. It then shows or hides privileged controls through
 * IsUserPrivileged, sets the connection button from the connection type, and finally sets group
 * and tab visibility. That last pass reads the Visible flags set earlier, so the privilege
 * assignments must stay ahead of it. SaveRepositoryIfNeeded writes a workbook's repository back
 * when the system is idle and the workbook has a repository worksheet, and hands any failure to
 * the ribbon's unexpected-exception handler.
 */
using System;
using System.Linq;
using System.Drawing;
using Microsoft.Office.Core;
using Microsoft.Office.Tools.Ribbon;
using Microsoft.Office.Interop.Excel;
using Excel = Microsoft.Office.Interop.Excel;
using System.Windows.Forms;
using Microsoft.Win32;
using Microsoft.WindowsAPICodePack.Dialogs;
using Draritix.Data;
using Draritix.Producer.Data;
using Draritix.Producer.Windows.Forms;
using Draritix.Producer.Windows.Forms.Dialogs;
using Infragistics.Win.UltraWinGrid;
using Draritix.Producer.Windows.Forms.Integration;
using Draritix.Configuration;
using Draritix.Producer.Control.Config;
using Excel_Extensions = Microsoft.Office.Core.CommandBarControls;
using System.Deployment.Application;
using Draritix.Data.Customer.Caching;
using Draritix.Producer.Control.Integration;
using Draritix.Producer.Data.Dialogs;
using Draritix.Producer.Exceptions;
using Helpers.Conversions;
using Configuration = Draritix.Producer.Control.Config.Configuration;

namespace Draritix.Producer.Control
{
    /// <summary>
    /// Actions ribbon in for example Excel.
    /// </summary>
    public partial class ActionsRibbon
    {

        /// <summary>
        /// Localizes the ribbon and updates its state from the current connection.
        /// </summary>
        private void RefreshRibbonState()
        {

            // The translation set is read once and used for every label below. Only the tab label
            // has a fallback; any other translation that is null leaves its control with a null
            // label.
            var translations = DataContext.Current.Translations;

            // If the translated tab name is null, a built-in string constant is used instead.
            SecondaryTab.Label = translations.fenladex_control_ribbon_modeler ?? StringConstants.Get(759);

            ExportCsvButton.Label = translations.fenladex_about;
            ExportCsvButton.SuperTip = translations.fenladex_control_about_supertip;

            ExtrasSecondaryGroup.Label = translations.fenladex_control_document_management;
            ConnectGroup.Label = translations.fenladex_control_synchronization;
            ExportGroup.Label = translations.fenladex_control_publishing;
            SettingsGroup.Label = translations.fenladex_control_model_information;
            HelpGroup.Label = translations.fenladex_control_block_actions;
            ExtrasGroup.Label = translations.fenladex_control_field_actions;
            ActionsGroup.Label = translations.fenladex_control_customizations;
            ObjectsGroup.Label = translations.fenladex_control_connection;
            QueryGroup.Label = translations.fenladex_control_help;
            FilterGroup.Label = translations.fenladex_control_model;
            HistoryGroup.Label = translations.fenladex_control_tools;
            ToolsGroup.Label = translations.fenladex_control_block_information;
            TemplatesGroup.Label = translations.fenladex_control_row_information;
            OptionsGroup.Label = translations.fenladex_control_debug_and_analysis;

            ConnectButton.Label = translations.fenladex_open_template;
            ConnectButton.SuperTip = translations.fenladex_open_template_supertip;
            // Privilege pattern used from here down: each control's Visible flag comes from
            // IsUserPrivileged with its own key. These flags matter again below, where in
            // design-controller mode a group is shown only if at least one of its items is
            // visible.
            ConnectButton.Visible = UtilityBase.Current.IsUserPrivileged(StringConstants.Get(774));

            ExportSplitButton.Label = translations.fenladex_sync;
            ExportSplitButton.SuperTip = translations.fenladex_sync_supertip;
            ExportSplitButton.Visible = UtilityBase.Current.IsUserPrivileged(StringConstants.Get(829));

            HistoryBackButton.Label = translations.fenladex_download_only;
            HistoryBackButton.SuperTip = translations.fenladex_download_only_supertip;
            HistoryBackButton.Visible = UtilityBase.Current.IsUserPrivileged(StringConstants.Get(880));

            HistoryForwardButton.Label = translations.fenladex_upload_only;
            HistoryForwardButton.SuperTip = translations.fenladex_upload_only_supertip;
            HistoryForwardButton.Visible = UtilityBase.Current.IsUserPrivileged(StringConstants.Get(949));

            HistoryClearButton.Label = translations.fenladex_publish_to_new_model;
            HistoryClearButton.SuperTip = translations.fenladex_publish_to_new_model_supertip;
            HistoryClearButton.Visible = UtilityBase.Current.IsUserPrivileged(StringConstants.Get(1014));

            HistoryExportButton.Label = translations.fenladex_remove_downloaded_facts;
            HistoryExportButton.SuperTip = translations.fenladex_remove_downloaded_facts_supertip;
            HistoryExportButton.Visible = UtilityBase.Current.IsUserPrivileged(StringConstants.Get(1083));

            LicenseButton.Label = translations.fenladex_pending_changes;
            LicenseButton.SuperTip = translations.fenladex_pending_changes_supertip;
            LicenseButton.Visible = UtilityBase.Current.IsUserPrivileged(StringConstants.Get(1158));

            ExportExcelButton.Label = translations.fenladex_publish;
            ExportExcelButton.SuperTip = translations.fenladex_publish_supertip;
            ExportExcelButton.Visible = UtilityBase.Current.IsUserPrivileged(StringConstants.Get(1217));

            // Status and version labels are reset on every refresh: the status becomes empty and
            // the version shows the translated "none" text until other code fills them.
            StatusLabel.Label = string.Empty;
            VersionLabel.Label = translations.fenladex_none;

            FeedbackButton.Label = translations.fenladex_parameter_values;
            FeedbackButton.SuperTip = translations.fenladex_parameter_values_supertip;
            // This button is enabled or disabled rather than hidden, and the check goes through
            // Utility.Current instead of UtilityBase.Current. An unprivileged user therefore still
            // sees it, and it still counts as a visible item when group visibility is worked out
            // below.
            FeedbackButton.Enabled = Utility.Current.IsUserPrivileged(StringConstants.Get(1260));

            HelpButton.Label = translations.fenladex_add_row;
            HelpButton.SuperTip = translations.fenladex_add_row_supertip;
            HelpButton.Visible = UtilityBase.Current.IsUserPrivileged(StringConstants.Get(1319));

            AboutButton.Label = translations.fenladex_remove_row;
            AboutButton.SuperTip = translations.fenladex_remove_row_supertip;
            AboutButton.Visible = UtilityBase.Current.IsUserPrivileged(StringConstants.Get(1362));

            ExtrasButton.Label = translations.fenladex_choose_a_value;
            ExtrasButton.Visible = UtilityBase.Current.IsUserPrivileged(StringConstants.Get(1411));

            ExtrasSecondaryButton.Label = translations.fenladex_control_disconnect;
            ExtrasSecondaryButton.SuperTip = translations.fenladex_control_disconnect_supertip;

            HistorySplitButton.Label = translations.fenladex_control_connect;
            HistorySplitButton.SuperTip = translations.fenladex_control_connect_supertip;

            RefreshButton.Label = translations.fenladex_control_configuration;
            RefreshButton.SuperTip = translations.fenladex_control_configuration_supertip;
            RefreshButton.Visible = UtilityBase.Current.IsUserPrivileged(StringConstants.Get(1476));

            SupportButton.Label = translations.fenladex_control_preferences;
            SupportButton.SuperTip = translations.fenladex_control_preferences_supertip;
            SupportButton.Visible = UtilityBase.Current.IsUserPrivileged(StringConstants.Get(1515));

            QuerySplitButton.Label = translations.fenladex_control_help;
            QuerySplitButton.SuperTip = translations.fenladex_control_help_supertip;

            RunQueryButton.Label = translations.fenladex_www_draritix_com;

            StopQueryButton.Label = translations.fenladex_diagnostics_ellipsis;
            StopQueryButton.SuperTip = translations.fenladex_diagnostics_supertip;

            SaveQueryButton.Label = translations.fenladex_send_feedback_menu_option;
            SaveQueryButton.SuperTip = translations.fenladex_control_preferences_supertip;

            // The label is built from a format constant filled with the translated "about" text
            // and the application name.
            LoadQueryButton.Label = string.Format(StringConstants.Get(462), translations.fenladex_about, UtilityBase.Current.ApplicationName);
            LoadQueryButton.SuperTip = translations.fenladex_composition_about_supertip;
            // A fresh bitmap is made from the application icon on each refresh.
            LoadQueryButton.Image = Utility.Current.ApplicationIcon.ToBitmap();

            FilterToggle.Label = translations.fenladex_control_design_mode;
            FilterToggle.SuperTip = translations.fenladex_control_design_mode_supertip;
            FilterToggle.Visible = UtilityBase.Current.IsUserPrivileged(StringConstants.Get(1550));

            FilterApplyButton.Label = translations.fenladex_control_upgrade_model;
            FilterApplyButton.SuperTip = translations.fenladex_control_upgrade_model_supertip;
            FilterApplyButton.Visible = UtilityBase.Current.IsUserPrivileged(StringConstants.Get(1601));

            FilterClearButton.Label = translations.fenladex_control_install_model;
            FilterClearButton.SuperTip = translations.fenladex_control_install_model_supertip;
            FilterClearButton.Visible = UtilityBase.Current.IsUserPrivileged(StringConstants.Get(1662));

            FilterEditButton.Label = translations.fenladex_control_remove_model;
            FilterEditButton.SuperTip = translations.fenladex_control_remove_model_supertip;
            FilterEditButton.Visible = UtilityBase.Current.IsUserPrivileged(StringConstants.Get(1723));

            FilterAddButton.Label = translations.fenladex_control_edit_model;
            FilterAddButton.SuperTip = translations.fenladex_control_edit_model_supertip;
            FilterAddButton.Visible = UtilityBase.Current.IsUserPrivileged(StringConstants.Get(1782));

            FilterRemoveButton.Label = translations.fenladex_control_validate_model;
            FilterRemoveButton.SuperTip = translations.fenladex_control_validate_model_supertip;
            FilterRemoveButton.Visible = UtilityBase.Current.IsUserPrivileged(StringConstants.Get(1831));

            FilterSaveButton.Label = translations.fenladex_query_tool;
            FilterSaveButton.SuperTip = translations.fenladex_query_tool_supertip;

            FilterLoadButton.Label = translations.fenladex_studio;
            FilterLoadButton.SuperTip = translations.fenladex_studio;

            // The tools and templates info labels are cleared, and their hint labels show the
            // translated "none" text.
            ToolsLabel.Label = string.Empty;
            ToolsHintLabel.Label = translations.fenladex_none;
            ToolsNoteLabel.Label = string.Empty;
            TemplatesLabel.Label = string.Empty;
            TemplatesHintLabel.Label = translations.fenladex_none;
            TemplatesNoteLabel.Label = string.Empty;

            AutoRefreshToggle.Label = translations.fenladex_repository_worksheets;
            AutoRefreshToggle.SuperTip = translations.fenladex_repository_worksheets_supertip;

            OptionsButton.Label = translations.fenladex_show_trace;
            OptionsButton.SuperTip = translations.fenladex_show_trace_supertip;
            OptionsButton.Visible = UtilityBase.Current.IsUserPrivileged(StringConstants.Get(1888));

            ResetButton.Label = translations.fenladex_mark_row_as_new;
            ResetButton.SuperTip = translations.fenladex_mark_row_as_new_supertip;
            ResetButton.Visible = UtilityBase.Current.IsUserPrivileged(StringConstants.Get(1911));

            ApplyButton.Label = translations.fenladex_mark_row_as_updated;
            ApplyButton.SuperTip = translations.fenladex_mark_row_as_updated_supertip;
            ApplyButton.Visible = UtilityBase.Current.IsUserPrivileged(StringConstants.Get(1970));

            // The connection type sets the connect split button's label and image, and whether the
            // disconnect button is enabled.
            switch (DataContext.Current.ConnectionManager.ConnectionType)
            {

                // With no connection configured, the button offers to connect, shows the
                // disconnected image, and disconnecting is disabled.
                case ConnectionType.NotYetConfigured:
                    string message = DataContext.Current.Translations.fenladex_control_connect;

                    HistorySplitButton   .Label = message;
                    HistorySplitButton   .Image = ButtonImages.connect_disconnected_32;
                    ExtrasSecondaryButton.Enabled = false;
                    break;

                default:
                    // The label shows the current user's name and the connection name, passed
                    // through TruncateString with a limit of 128. If there is no current user, or
                    // the name is null or empty, the translated unknown-user text is used in place
                    // of the name.
                    HistorySplitButton   .Label = Utility.Current.TruncateString(string.Format(DataContext.Current.Translations.fenladex_control_ribbon_connected_to_user_and_connection, CacheManager.Current.CurrentUser != null && !string.IsNullOrEmpty(CacheManager.Current.CurrentUser.usr_name) ? CacheManager.Current.CurrentUser.usr_name : DataContext.Current.Translations.fenladex_unknown_user, Utility.Current.ConnectionName), 128);
                    System.Drawing.Image image;

                    // Only WebService has an image here. The design controller type keeps the
                    // current image; any other configured type throws NotImplementedException,
                    // and nothing in this method catches it.
                    switch (DataContext.Current.ConnectionManager.ConnectionType)
                    {

                        case ConnectionType.WebService:
                            image = ButtonImages.connect_webservice_32;
                            break;

                        case ConnectionType.DesignController:
                            image = HistorySplitButton.Image;
                            break;

                        default:
                            throw new NotImplementedException(string.Format(DataContext.Current.Translations.fenladex_control_ribbon_connection_type_support_not_declared_here, DataContext.Current.ConnectionManager.ConnectionType.ToString()));
                    }

                    // This is reached only when the inner switch did not throw. After a throw, the
                    // image and the disconnect button keep whatever state they had before.
                    HistorySplitButton   .Image = image;
                    ExtrasSecondaryButton.Enabled = true;
                    break;
            }

            // Design-controller mode decides how every group's visibility is set in the loop
            // below.
            bool someControlIsDesignerControl =
              DataContext.Current.ConnectionManager.ConnectionType == ConnectionType.DesignController;

            // For each tab, visibleControlCount counts the groups this loop treats as shown, and
            // the tab is hidden if the count stays at zero.
            foreach (RibbonTab ribbonTab in Tabs)
            {
                int visibleControlCount = 0;

                foreach (RibbonGroup ribbonGroup in ribbonTab.Groups)
                {
                    // ActionsGroup and QueryGroup are skipped entirely: their visibility is left
                    // as it is and they are not counted. A tab holding only these two groups ends
                    // with a count of zero and is hidden.
                    if (!ReferenceEquals(ribbonGroup, ActionsGroup) &&
                        !ReferenceEquals(ribbonGroup, QueryGroup))
                    {
                        // The connection group is always shown and counted. The configuration
                        // button inside it is hidden in design-controller mode and shown
                        // otherwise, which overrides the privilege result set for it above.
                        if (ReferenceEquals(ribbonGroup, ObjectsGroup))
                        {
                            ribbonGroup.Visible = true;
                            visibleControlCount++;
                            SupportButton
                                           .Visible = !someControlIsDesignerControl;
                        }
                        else if (someControlIsDesignerControl)
                        {
                            // In design-controller mode a group is shown if any of its items is
                            // visible. It is counted even when it ends up hidden. So a tab with
                            // two groups whose items are all hidden still gets a count of 2 and
                            // stays visible.
                            bool groupVisible = false;
                            foreach (RibbonControl ribbonControl in ribbonGroup.Items)
                            {
                                if (ribbonControl.Visible)
                                {
                                    groupVisible = true;
                                    break;
                                }
                            }
                            ribbonGroup.Visible = groupVisible;
                            visibleControlCount++;
                        }
                        else
                        {
                            // Outside design-controller mode, every group other than the
                            // connection group and the two skipped groups is hidden and not
                            // counted.
                            ribbonGroup.Visible = false;
                        }
                    }
                }

                // Outside design-controller mode, only a tab containing the connection group
                // reaches a count above zero, so every other tab is hidden.
                ribbonTab.Visible = visibleControlCount>0;
            }

        }

        /// <summary>
        /// Writes a workbook's repository back into the workbook when that is possible. Cancel is
        /// neither read nor changed here, so the caller's cancel state passes through as it was.
        /// </summary>
        private void SaveRepositoryIfNeeded(Workbook Wb, ref bool Cancel)
        {

            try
            {
                // Nothing is saved while SystemCurrentlyWorking reports true, and that case is
                // skipped silently.
                if (!Utility.Current.SystemCurrentlyWorking)
                {
                    if (Utility.Current.HasRepositoryWorksheet(Wb))
                    {
                        // A save happens only for workbooks where HasRepositoryWorksheet finds a
                        // repository worksheet; any other workbook is left untouched.
                        Utility.Current.SaveWorkbookRepository(Wb);
                    }
                }
            }
            catch (Exception ex)
            {
                // Any exception, including one from the save itself, goes to
                // HandleUnexpectedException and is not rethrown, so the caller continues normally.
                bool result = this.HandleUnexpectedException(ex);
            }
        }
    }
}
