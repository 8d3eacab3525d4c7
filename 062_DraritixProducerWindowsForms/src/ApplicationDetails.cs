/*
 * Shows and acts on one application record, available as Item: it declares which fields appear as
 * descriptive cells, split into two groups, and adds toolbar buttons, each only when the user's
 * privileges or an availability check allow it. InitializeDocument builds the buttons, and each
 * button's click handler opens a related form or runs an export for the current record. The
 * SQL*Loader drop-down gets its four menu items on its first opening, and each item carries an
 * export type in its Tag. Every handler catches its own exceptions and passes them to
 * ApplicationErrorHelper, so a failure never leaves the handler.
 */
using Draritix.Basics;
using Infragistics.Win.UltraWinGrid;
using Draritix.Data.Windows;
using Draritix.Producer.Data;
using System;
using System.Collections.Generic;
using Infragistics.Documents.Excel;
using System.Drawing;
using System.Windows.Forms;

namespace Draritix.Producer.Windows.Forms
{
    /// <summary>
    /// Manages details for fenladex repositories.
    /// </summary>

    public class ApplicationDetails : DetailsBase<FenladexApplicationsVCollection, FenladexApplicationsVEntity, FenladexApplicationsVFactory, FenladexApplicationsVFields, FenladexApplicationsVRelations, FenladexApplicationsVEntityInformation>
    {
        #region Descriptive Cell Configuration

        /// <summary>
        /// Builds the cell definitions from scratch on each call: one collection, with two groups
        /// added to its DefaultGroup, and every Add call below appends one field to the group it is
        /// called on.
        /// </summary>
        protected override DetailsCellDefinitionCollection GetCellDefinitions()
        {
            var columnDefinitions = new DetailsCellDefinitionCollection(ownerClass, executionOptionsClass);
            // The first group takes the code, name, flags, audit, history, session and
            // presentation fields. Any field not added to either group is not part of the returned
            // definitions.
            var columnGroup = columnDefinitions.DefaultGroup.Add(ownerClass, executionOptionsClass);
            
            columnGroup.Add(ownerClass, executionOptionsClass, FenladexApplicationsVFields.Current.apn_code);
            columnGroup.Add(ownerClass, executionOptionsClass, FenladexApplicationsVFields.Current.apn_prefix);
            columnGroup.Add(ownerClass, executionOptionsClass, FenladexApplicationsVFields.Current.apn_name);
            columnGroup.Add(ownerClass, executionOptionsClass, FenladexApplicationsVFields.Current.lge_code);
            columnGroup.Add(ownerClass, executionOptionsClass, FenladexApplicationsVFields.Current.apn_deployed_flag);
            columnGroup.Add(ownerClass, executionOptionsClass, FenladexApplicationsVFields.Current.apn_include_calc_value_flag);
            columnGroup.Add(ownerClass, executionOptionsClass, FenladexApplicationsVFields.Current.apn_include_calc_value_prefix);
            columnGroup.Add(ownerClass, executionOptionsClass, FenladexApplicationsVFields.Current.apn_include_nk_column_flag);
            columnGroup.Add(ownerClass, executionOptionsClass, FenladexApplicationsVFields.Current.apn_c_identity);
            columnGroup.Add(ownerClass, executionOptionsClass, FenladexApplicationsVFields.Current.apn_c_date_created);
            columnGroup.Add(ownerClass, executionOptionsClass, FenladexApplicationsVFields.Current.apn_c_created_by);
            columnGroup.Add(ownerClass, executionOptionsClass, FenladexApplicationsVFields.Current.apn_c_created_in);
            columnGroup.Add(ownerClass, executionOptionsClass, FenladexApplicationsVFields.Current.apn_c_date_last_updated);
            columnGroup.Add(ownerClass, executionOptionsClass, FenladexApplicationsVFields.Current.apn_c_updated_by);
            columnGroup.Add(ownerClass, executionOptionsClass, FenladexApplicationsVFields.Current.apn_c_updated_in);
            columnGroup.Add(ownerClass, executionOptionsClass, FenladexApplicationsVFields.Current.apn_c_transaction_created);
            columnGroup.Add(ownerClass, executionOptionsClass, FenladexApplicationsVFields.Current.apn_c_transaction_updated);
            columnGroup.Add(ownerClass, executionOptionsClass, FenladexApplicationsVFields.Current.apn_c_orig_system_reference);
            columnGroup.Add(ownerClass, executionOptionsClass, FenladexApplicationsVFields.Current.apn_c_orig_system_group);
            columnGroup.Add(ownerClass, executionOptionsClass, FenladexApplicationsVFields.Current.apn_c_date_intrf_created);
            columnGroup.Add(ownerClass, executionOptionsClass, FenladexApplicationsVFields.Current.apn_c_date_intrf_last_updated);
            columnGroup.Add(ownerClass, executionOptionsClass, FenladexApplicationsVFields.Current.apn_c_column_type);
            columnGroup.Add(ownerClass, executionOptionsClass, FenladexApplicationsVFields.Current.apn_c_column_prefix);
            columnGroup.Add(ownerClass, executionOptionsClass, FenladexApplicationsVFields.Current.apn_number_free_columns);
            columnGroup.Add(ownerClass, executionOptionsClass, FenladexApplicationsVFields.Current.apn_c_h_event);
            columnGroup.Add(ownerClass, executionOptionsClass, FenladexApplicationsVFields.Current.apn_c_h_date_starts);
            columnGroup.Add(ownerClass, executionOptionsClass, FenladexApplicationsVFields.Current.apn_c_h_date_ends);
            columnGroup.Add(ownerClass, executionOptionsClass, FenladexApplicationsVFields.Current.apn_c_h_active_when_filled);
            columnGroup.Add(ownerClass, executionOptionsClass, FenladexApplicationsVFields.Current.apn_c_session_created);
            columnGroup.Add(ownerClass, executionOptionsClass, FenladexApplicationsVFields.Current.apn_c_session_updated);
            columnGroup.Add(ownerClass, executionOptionsClass, FenladexApplicationsVFields.Current.apn_c_label);
            columnGroup.Add(ownerClass, executionOptionsClass, FenladexApplicationsVFields.Current.apn_c_icon);
            columnGroup.Add(ownerClass, executionOptionsClass, FenladexApplicationsVFields.Current.apn_c_partition);
            columnGroup.Add(ownerClass, executionOptionsClass, FenladexApplicationsVFields.Current.apn_icon_url);
            columnGroup.Add(ownerClass, executionOptionsClass, FenladexApplicationsVFields.Current.apn_documentation);

            // The second group takes the naming templates, the table names and the expression
            // fields. Moving a line between the groups changes which group holds that field.
            var columnGroup1 = columnDefinitions.DefaultGroup.Add(ownerClass, executionOptionsClass);
            columnGroup1.Add(ownerClass, executionOptionsClass, FenladexApplicationsVFields.Current.apn_code_column_postfix);
            columnGroup1.Add(ownerClass, executionOptionsClass, FenladexApplicationsVFields.Current.apn_autocompleted_flag);
            columnGroup1.Add(ownerClass, executionOptionsClass, FenladexApplicationsVFields.Current.apn_code_view_name_template);
            columnGroup1.Add(ownerClass, executionOptionsClass, FenladexApplicationsVFields.Current.apn_code_view_template);
            columnGroup1.Add(ownerClass, executionOptionsClass, FenladexApplicationsVFields.Current.apn_flag_column_postfix);
            columnGroup1.Add(ownerClass, executionOptionsClass, FenladexApplicationsVFields.Current.apn_flag_value_no);
            columnGroup1.Add(ownerClass, executionOptionsClass, FenladexApplicationsVFields.Current.apn_flag_value_yes);
            columnGroup1.Add(ownerClass, executionOptionsClass, FenladexApplicationsVFields.Current.apn_table_name_code_cache);
            columnGroup1.Add(ownerClass, executionOptionsClass, FenladexApplicationsVFields.Current.apn_table_name_codes);
            columnGroup1.Add(ownerClass, executionOptionsClass, FenladexApplicationsVFields.Current.apn_table_name_code_values);
            columnGroup1.Add(ownerClass, executionOptionsClass, FenladexApplicationsVFields.Current.apn_table_name_interactions);
            columnGroup1.Add(ownerClass, executionOptionsClass, FenladexApplicationsVFields.Current.apn_table_name_transactions);
            columnGroup1.Add(ownerClass, executionOptionsClass, FenladexApplicationsVFields.Current.apn_proc_log_are);
            columnGroup1.Add(ownerClass, executionOptionsClass, FenladexApplicationsVFields.Current.apn_copyright);
            columnGroup1.Add(ownerClass, executionOptionsClass, FenladexApplicationsVFields.Current.apn_expression_point_in_time);
            columnGroup1.Add(ownerClass, executionOptionsClass, FenladexApplicationsVFields.Current.apn_expr_set_point_in_time);
            columnGroup1.Add(ownerClass, executionOptionsClass, FenladexApplicationsVFields.Current.apn_expr_set_session_info);
            columnGroup1.Add(ownerClass, executionOptionsClass, FenladexApplicationsVFields.Current.apn_expr_unset_session_info);
            columnGroup1.Add(ownerClass, executionOptionsClass, FenladexApplicationsVFields.Current.apn_expr_restricted_logon);
            columnGroup1.Add(ownerClass, executionOptionsClass, FenladexApplicationsVFields.Current.apn_expr_effective_date);
            columnGroup1.Add(ownerClass, executionOptionsClass, FenladexApplicationsVFields.Current.apn_expr_translate_keys);
            columnGroup1.Add(ownerClass, executionOptionsClass, FenladexApplicationsVFields.Current.apn_expr_get_all_translations);
            columnGroup1.Add(ownerClass, executionOptionsClass, FenladexApplicationsVFields.Current.apn_std_where_clause_view);
            columnGroup1.Add(ownerClass, executionOptionsClass, FenladexApplicationsVFields.Current.apn_std_select_clause_view);
            columnGroup1.Add(ownerClass, executionOptionsClass, FenladexApplicationsVFields.Current.apn_c_nk);
            columnGroup1.Add(ownerClass, executionOptionsClass, FenladexApplicationsVFields.Current.apn_expr_get_last_identity);
            columnGroup1.Add(ownerClass, executionOptionsClass, FenladexApplicationsVFields.Current.apn_expr_session_user_identity);
            columnGroup1.Add(ownerClass, executionOptionsClass, FenladexApplicationsVFields.Current.apn_dotnet_namespace);

            return columnDefinitions;
        }

        #endregion Descriptive Cell Configuration

        /// <summary>
        /// A fixed help key is returned, whichever record is shown.
        /// </summary>
        public override string HelpTopic
        {
            get { return "fenladex_producer_application_details"; }
        }

        /// <summary>
        /// Each of the four button blocks runs independently, and a block adds its button only when
        /// its check passes. Because all four share one try, an exception in an earlier check skips
        /// every later button, and the exception goes to the error helper.
        /// </summary>
        protected override void InitializeDocument()
        {
            try
            {
                // The SQL*Loader drop-down is added only for users holding this named privilege.
                if (UtilityBase.Current.IsUserPrivileged(ownerClass, executionOptionsClass, "fenladex_studio_distribute_sqlloader"))
                {
                    // The drop-down is created empty. Its items are added in
                    // sqlLoaderButton_DropDownOpening, on the first opening.
                    var sqlLoaderButton =
                        new ToolStripDropDownButton();
                    sqlLoaderButton.Text = DataContext.Current.Translations.fenladex_sqlloader;
                    sqlLoaderButton.Image = Properties.Resources.sql_loader_16;
                    sqlLoaderButton.DropDownDirection = ToolStripDropDownDirection.Right;
                    // The tooltip is built from the translated supertip text together with a
                    // function code, by the WindowsUIHelper helper.
                    sqlLoaderButton.ToolTipText = WindowsUIHelper.AddTipTextWithFunction(ownerClass, executionOptionsClass, DataContext.Current.Translations.fenladex_applications_supertip, "fenladex_application_details", sqlLoaderButton);
                    // The attach and detach actions are registered as a pair, so the handler's
                    // subscription is recorded together with the way to remove it.
                    RegisterEventHandler(() => sqlLoaderButton.DropDownOpening += sqlLoaderButton_DropDownOpening,
                        () => sqlLoaderButton.DropDownOpening -= sqlLoaderButton_DropDownOpening);

                    // This button is built in full here and then added, while the Add calls below
                    // build their buttons from a caption, an image and a click handler.
                    CustomToolStripButtons.AddUnchecked(sqlLoaderButton);
                }

                // The translation workbench button depends on its own named privilege, separate
                // from the SQL*Loader one.
                if (UtilityBase.Current.IsUserPrivileged(ownerClass, executionOptionsClass, "fenladex_translation_workbench"))
                {
                    CustomToolStripButtons.Add(TranslationWorkbenchForm.MenuCaption(ownerClass, executionOptionsClass), Properties.Resources.application_language_16, this.CustomToolStripButton_Clicked);
                }

                // This button depends on AddResourcesForm.IsAvailable instead of a privilege
                // string.
                if (AddResourcesForm.IsAvailable(ownerClass, executionOptionsClass))
                {
                    // Add returns the created button, which lets the tooltip be set on it
                    // afterwards.
                    var midButton = CustomToolStripButtons.Add(AddResourcesForm.MenuCaption(ownerClass, executionOptionsClass), Properties.Resources.translation_16, this.MidButton_Clicked);
                    midButton.ToolTipText = DataContext.Current.Translations.fenladex_add_resources_supertip;
                }

                // The selective copy button needs change rights on this view's FunctionCode, not
                // just view rights.
                if (UtilityBase.Current.IsUserPrivilegedForChanges(ownerClass, executionOptionsClass, FunctionCode))
                {
                    // The icon is composed by WindowsUIHelper from the application icon and a
                    // named key.
                    CustomToolStripButtons.Add(DataContext.Current.Translations.fenladex_selective_copy_ellipsis, WindowsUIHelper.CreateDuplicateIconSmall(ownerClass, executionOptionsClass, Properties.Resources.application_16, "fenladex_apn_all_16"), this.CopyButton_Clicked);
                }
            }
            catch (Exception e)
            {
                // Null is passed as the third argument, as in every handler here.
                ApplicationErrorHelper.HandleUnexpectedException(ownerClass, executionOptionsClass, null, e);
            }
        }

        /// <summary>
        /// Opens the translation workbench for the code of the shown record.
        /// </summary>
        void CustomToolStripButton_Clicked(object sender, EventArgs e)
        {
            try
            {
                // When no record is shown, Item?.apn_code yields null, and that null is what
                // OpenFor receives.
                TranslationWorkbenchForm.OpenFor(this, ownerClass, executionOptionsClass, Item?.apn_code);
            }
            catch (Exception ex)
            {
                ApplicationErrorHelper.HandleUnexpectedException(ownerClass, executionOptionsClass, null, ex);
            }
        }

        /// <summary>
        /// Opens the add-resources form and passes the whole current entity, which may be null when
        /// nothing is shown.
        /// </summary>
        void MidButton_Clicked(object sender, EventArgs e)
        {
            try
            {
                AddResourcesForm.OpenFor(this, ownerClass, executionOptionsClass, Item);
            }
            catch (Exception ex)
            {
                ApplicationErrorHelper.HandleUnexpectedException(ownerClass, executionOptionsClass, null, ex);
            }
        }

        /// <summary>
        /// Hands the shown record to CopyData, which runs the copy dialog.
        /// </summary>
        void CopyButton_Clicked(object sender, EventArgs e)
        {
            try
            {
                CopyData(ownerClass, executionOptionsClass, Item);
            }
            catch (Exception ex)
            {
                ApplicationErrorHelper.HandleUnexpectedException(ownerClass, executionOptionsClass, null, ex);
            }
        }

        /// <summary>
        /// The parameters have the same names as the members used by the other handlers, so within
        /// this method the passed-in values are the ones used.
        /// </summary>
        void CopyData(GlobalState ownerClass, ExecutionOptions executionOptionsClass, FenladexApplicationsVEntity currentDossier)
        {
            try
            {
                // The using block disposes the form once the dialog closes, whatever result it
                // returns.
                using (var form = new ApplicationCopyForm(ownerClass, executionOptionsClass))
                {
                    // The record is given to the form before it is shown, so the dialog opens with
                    // that record's data.
                    form.SetDataSource(currentDossier);

                    // Only an OK result reloads the view. Cancelling or closing the dialog leaves
                    // the displayed content as it was.
                    if (form.ShowDialog(this) == DialogResult.OK)
                    {
                        RefreshContent(ownerClass, executionOptionsClass);
                    }
                }
            }
            catch (Exception e)
            {
                ApplicationErrorHelper.HandleUnexpectedException(ownerClass, executionOptionsClass, null, e);
            }
        }

        /// <summary>
        /// Runs each time the SQL*Loader drop-down is about to open. It fills the menu on the first
        /// opening and changes nothing on later ones.
        /// </summary>
        void sqlLoaderButton_DropDownOpening(object sender, EventArgs e)
        {
            try
            {
                // The pattern match limits the work to a ToolStripDropDownButton sender, and any
                // other sender is ignored.
                if (sender is ToolStripDropDownButton button)
                {
                    // Item is read here and stored in every menu item's Tag; a click exports the
                    // entity that is shown at click time.
                    var repository = Item;

                    // The menu items are built only on the first opening; later openings reuse
                    // those items and their Tags.
                    if (!button.HasDropDownItems)
                    {
                        // The one variable ts is reused for all four menu items, which are created
                        // in turn.
                        ToolStripMenuItem ts;

                        // Each item's Tag is a KeyValuePair that pairs an export type with the
                        // entity read above. SQLLoaderButton_Click relies on exactly this Tag
                        // type.
                        ts = new ToolStripMenuItem(DataContext.Current.Translations.fenladex_metadata, Properties.Resources.sql_loader_16);
                        ts.Tag = new KeyValuePair<RepositoryExportType, FenladexApplicationsVEntity>(RepositoryExportType.Metadata, repository);

                        // Each item is registered with the same click handler, and the Tag alone
                        // tells the items apart.
                        RegisterEventHandler(() => ts.Click += SQLLoaderButton_Click,
                            () => ts.Click -= SQLLoaderButton_Click);

                        // DropDownItems.Add appends the item, so the menu order follows this code:
                        // Metadata, Seed, Translations, All.
                        button.DropDownItems.Add(ts);

                        // This is the Seed item. Here the handler is registered before the Tag is
                        // set, and that order has no effect because neither step reads the other.
                        ts = new ToolStripMenuItem(DataContext.Current.Translations.fenladex_seed, Properties.Resources.sql_loader_16);

                        RegisterEventHandler(() => ts.Click += SQLLoaderButton_Click,
                            () => ts.Click -= SQLLoaderButton_Click);

                        ts.Tag = new KeyValuePair<RepositoryExportType, FenladexApplicationsVEntity>(RepositoryExportType.Seed, repository);
                        button.DropDownItems.Add(ts);

                        // This is the Translations export item.
                        ts = new ToolStripMenuItem(DataContext.Current.Translations.fenladex_translations, Properties.Resources.sql_loader_16);
                        ts.Tag = new KeyValuePair<RepositoryExportType, FenladexApplicationsVEntity>(RepositoryExportType.Translations, repository);
                        RegisterEventHandler(() => ts.Click += SQLLoaderButton_Click,
                            () => ts.Click -= SQLLoaderButton_Click);

                        button.DropDownItems.Add(ts);

                        // This is the All item, whose export type is RepositoryExportType.All.
                        ts = new ToolStripMenuItem(DataContext.Current.Translations.fenladex_all, Properties.Resources.sql_loader_16);
                        ts.Tag = new KeyValuePair<RepositoryExportType, FenladexApplicationsVEntity>(RepositoryExportType.All, repository);
                        RegisterEventHandler(() => ts.Click += SQLLoaderButton_Click,
                            () => ts.Click -= SQLLoaderButton_Click);

                        button.DropDownItems.Add(ts);
                    }
                }
            }
            catch (Exception ex)
            {
                // An exception raised while building the menu stops the items that follow, so the
                // menu may hold fewer than four items.
                ApplicationErrorHelper.HandleUnexpectedException(ownerClass, executionOptionsClass, null, ex);
            }
        }

        /// <summary>
        /// Runs one SQL*Loader export for the menu item that was clicked.
        /// </summary>
        void SQLLoaderButton_Click(object sender, EventArgs e)
        {
            try
            {
                // Only ToolStripMenuItem senders are handled.
                if (sender is ToolStripMenuItem menuItem)
                {
                    var tag = menuItem.Tag;

                    // A Tag of any other type, or a null Tag, makes the click do nothing.
                    if (tag is KeyValuePair<RepositoryExportType, FenladexApplicationsVEntity>)
                    {
                        // The Tag is unboxed to the KeyValuePair, which is a value type, so the
                        // type check above is what keeps this cast from throwing.
                        var parameters = (KeyValuePair<RepositoryExportType, FenladexApplicationsVEntity>)tag;

                        // The entity to export is read from Item at the time of the click. Of the
                        // Tag, only its Key, the export type, is used.
                        var currentDossier = Item;
                        var exportType = parameters.Key;

                        // SqlLoaderExecute is called as a static method on the entity-information
                        // type, with the current record and the chosen export type. For example,
                        // clicking the Seed item passes RepositoryExportType.Seed.
                        FenladexApplicationsVEntityInformation.SqlLoaderExecute(ownerClass, executionOptionsClass, currentDossier, exportType);
                    }
                }
            }
            catch (Exception ex)
            {
                // Failures in the export reach the error helper here instead of escaping the
                // menu's event.
                ApplicationErrorHelper.HandleUnexpectedException(ownerClass, executionOptionsClass, null, ex);
            }
        }
    }
}
