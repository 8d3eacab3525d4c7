/*
 * Converts a version 12 repository object graph into the current repository classes, and provides
 * workbook-level helpers built on the shared Current instance. CopyRepositoryData walks seven
 * tables in turn, copying rows field by field and translating each enum through an explicit
 * switch. The workbook helpers share one pattern: fetch the model cache for the workbook, act only
 * when the cache and its Settings exist, and pass any exception to
 * Current.HandleUnexpectedException instead of rethrowing. GetWorkbookRepositoryVersion instead
 * swallows failures and reports -1. GetModel and GetParameters read straight from a settings
 * object and return null when it is null.
 */
using Draritix.Producer.Control.RepositoryV12;
using Draritix.Producer.Windows.Forms;
using Microsoft.Office.Interop.Excel;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Excel = Microsoft.Office.Interop.Excel;
using Draritix.Producer.Control;
using System.Xml.Linq;
using Draritix;
using Draritix.Import.Processing;
using Draritix.Import;
using Draritix.Exchange;
using Draritix.Producer.ImportQueries;
using Draritix.Producer.ImportQueriesUX;
using Draritix.Producer.OfflineManagement;
namespace Draritix.Producer.Control
{
    /// <summary>
    /// The Utility core class, exposing functionality to any program.
    /// </summary>
    public partial class Utility : UtilityBase
    {
        /// <summary>
        /// Copies the contents of a version 12 <paramref name="repository"/> into a new repository in the current format.
        /// </summary>
        private iea_database_v CopyRepositoryData( RepositoryV12.iea_database_v repository )
        {
            // The result is built from scratch, and each source row produces exactly one new row
            // appended in source order. The source must not be null, since the first loop reads
            // repository.models.
            var repository_safe = new iea_database_v();

            // Model rows keep their mdl_id, so the blocks, parameters and hooks copied below still
            // point at the right model through their own mdl_id values without any remapping.
            foreach ( var repo_models in repository.models )
            {
                var model_new = new iea_models_v();

                model_new.mdl_id = repo_models.mdl_id;
                model_new.mdl_code = repo_models.mdl_code;
                model_new.mdl_name = repo_models.mdl_name;
                model_new.mdl_version = repo_models.mdl_version;
                model_new.mdl_description = repo_models.mdl_description;
                model_new.mdl_copyright = repo_models.mdl_copyright;
                model_new.mdl_comment = repo_models.mdl_comment;
                model_new.mdl_company = repo_models.mdl_company;
                model_new.mdl_author = repo_models.mdl_author;
                model_new.mdl_password_access = repo_models.mdl_password_access;
                model_new.mdl_password_edit_model = repo_models.mdl_password_edit_model;
                model_new.mdl_allow_changes_outside_blocks_flag = repo_models.mdl_allow_changes_outside_blocks_flag;

                // Download, upload, open and update audit fields are carried over unchanged, so
                // the converted model reports the same last-activity details as the source.
                model_new.mdl_date_last_downloaded = repo_models.mdl_date_last_downloaded;
                model_new.mdl_date_last_uploaded = repo_models.mdl_date_last_uploaded;
                model_new.mdl_last_opened_by = repo_models.mdl_last_opened_by;
                model_new.mdl_last_opened_on = repo_models.mdl_last_opened_on;
                model_new.mdl_date_last_opened = repo_models.mdl_date_last_opened;
                model_new.mdl_last_updated_by = repo_models.mdl_last_updated_by;
                model_new.mdl_last_updated_on = repo_models.mdl_last_updated_on;
                model_new.mdl_date_last_updated = repo_models.mdl_date_last_updated;
                model_new.mdl_already_asked_for_parameters_flag = repo_models.mdl_already_asked_for_parameters_flag;
                model_new.mdl_last_connection_name = repo_models.mdl_last_connection_name;

                repository_safe.models.Add( model_new );
            }
            
            // Blocks are copied after models but refer to them only by id, so it is the copied
            // ids, not the order of the loops, that keep the links intact.
            foreach (var repo_blocks in repository.blocks)
            {
                var blk_new = new iea_blocks_v();

                blk_new.blk_id = repo_blocks.blk_id;
                blk_new.mdl_id = repo_blocks.mdl_id;
                blk_new.blk_code = repo_blocks.blk_code;
                blk_new.blk_label_singular = repo_blocks.blk_label_singular;
                blk_new.blk_label_plural = repo_blocks.blk_label_plural;
                blk_new.blk_download_order = repo_blocks.blk_download_order;
                blk_new.blk_upload_order = repo_blocks.blk_upload_order;
                blk_new.blk_select_business_object = repo_blocks.blk_select_business_object;
                blk_new.blk_select_clause = repo_blocks.blk_select_clause;
                blk_new.blk_select_filter_clause = repo_blocks.blk_select_filter_clause;
                blk_new.blk_select_ordering_clause = repo_blocks.blk_select_ordering_clause;
                blk_new.blk_primary_key_expression = repo_blocks.blk_primary_key_expression;
                blk_new.blk_transaction_expression = repo_blocks.blk_transaction_expression;
                blk_new.blk_layout_range = repo_blocks.blk_layout_range;
                // The two enum families are distinct types, so each value is mapped case by case.
                // A source value that matches no case leaves the new property at whatever the
                // freshly constructed block holds, with no error raised. The same holds for every
                // switch in this method.
                switch ( repo_blocks.blk_repeat_columns_along )
                {
                    case RepositoryV12.iea_blocks_vBlk_repeat_columns_along.X: blk_new.blk_repeat_columns_along = iea_blocks_vBlk_repeat_columns_along.X; break;
                    case RepositoryV12.iea_blocks_vBlk_repeat_columns_along.Y: blk_new.blk_repeat_columns_along = iea_blocks_vBlk_repeat_columns_along.Y; break;
                    case RepositoryV12.iea_blocks_vBlk_repeat_columns_along.Z: blk_new.blk_repeat_columns_along = iea_blocks_vBlk_repeat_columns_along.Z; break;
                }
                switch ( repo_blocks.blk_repeat_columns_direction )
                {
                    case RepositoryV12.iea_blocks_vBlk_repeat_columns_direction.Increasing: blk_new.blk_repeat_columns_direction = iea_blocks_vBlk_repeat_columns_direction.Increasing; break;
                    case RepositoryV12.iea_blocks_vBlk_repeat_columns_direction.Decreasing: blk_new.blk_repeat_columns_direction = iea_blocks_vBlk_repeat_columns_direction.Decreasing; break;
                }
                switch ( repo_blocks.blk_repeat_rows_along )
                {
                    case RepositoryV12.iea_blocks_vBlk_repeat_rows_along.X: blk_new.blk_repeat_rows_along = iea_blocks_vBlk_repeat_rows_along.X; break;
                    case RepositoryV12.iea_blocks_vBlk_repeat_rows_along.Y: blk_new.blk_repeat_rows_along = iea_blocks_vBlk_repeat_rows_along.Y; break;
                    case RepositoryV12.iea_blocks_vBlk_repeat_rows_along.Z: blk_new.blk_repeat_rows_along = iea_blocks_vBlk_repeat_rows_along.Z; break;
                }
                switch ( repo_blocks.blk_repeat_rows_direction )
                {
                    case RepositoryV12.iea_blocks_vBlk_repeat_rows_direction.Increasing: blk_new.blk_repeat_rows_direction = iea_blocks_vBlk_repeat_rows_direction.Increasing; break;
                    case RepositoryV12.iea_blocks_vBlk_repeat_rows_direction.Decreasing: blk_new.blk_repeat_rows_direction = iea_blocks_vBlk_repeat_rows_direction.Decreasing; break;
                }
                // Permission flags and the position, anchor, constraint and border settings are
                // copied one for one on all three axes.
                blk_new.blk_active_flag = repo_blocks.blk_active_flag;
                blk_new.blk_allow_insert_flag = repo_blocks.blk_allow_insert_flag;
                blk_new.blk_allow_update_flag = repo_blocks.blk_allow_update_flag;
                blk_new.blk_allow_delete_flag = repo_blocks.blk_allow_delete_flag;
                blk_new.blk_fixed_position = repo_blocks.blk_fixed_position;
                blk_new.blk_start_position_x = repo_blocks.blk_start_position_x;
                blk_new.blk_start_position_y = repo_blocks.blk_start_position_y;
                blk_new.blk_start_position_z = repo_blocks.blk_start_position_z;
                blk_new.blk_id_anchor_to = repo_blocks.blk_id_anchor_to;
                // Eight anchor corners are mapped one to one. If either enum gains a member, a
                // matching case has to be added here, or that corner silently stays at the new
                // block's default.
                switch ( repo_blocks.blk_anchor_to_corner )
                {
                    case RepositoryV12.iea_blocks_vBlk_anchor_to_corner.BottomLeft: blk_new.blk_anchor_to_corner = iea_blocks_vBlk_anchor_to_corner.BottomLeft; break;
                    case RepositoryV12.iea_blocks_vBlk_anchor_to_corner.BottomRight: blk_new.blk_anchor_to_corner = iea_blocks_vBlk_anchor_to_corner.BottomRight; break;
                    case RepositoryV12.iea_blocks_vBlk_anchor_to_corner.FrontBottomLeft: blk_new.blk_anchor_to_corner = iea_blocks_vBlk_anchor_to_corner.FrontBottomLeft; break;
                    case RepositoryV12.iea_blocks_vBlk_anchor_to_corner.FrontBottomRight: blk_new.blk_anchor_to_corner = iea_blocks_vBlk_anchor_to_corner.FrontBottomRight; break;
                    case RepositoryV12.iea_blocks_vBlk_anchor_to_corner.FrontTopLeft: blk_new.blk_anchor_to_corner = iea_blocks_vBlk_anchor_to_corner.FrontTopLeft; break;
                    case RepositoryV12.iea_blocks_vBlk_anchor_to_corner.FrontTopRight: blk_new.blk_anchor_to_corner = iea_blocks_vBlk_anchor_to_corner.FrontTopRight; break;
                    case RepositoryV12.iea_blocks_vBlk_anchor_to_corner.TopLeft: blk_new.blk_anchor_to_corner = iea_blocks_vBlk_anchor_to_corner.TopLeft; break;
                    case RepositoryV12.iea_blocks_vBlk_anchor_to_corner.TopRight: blk_new.blk_anchor_to_corner = iea_blocks_vBlk_anchor_to_corner.TopRight; break;
                }
                blk_new.blk_anchor_offset_x = repo_blocks.blk_anchor_offset_x;
                blk_new.blk_anchor_offset_y = repo_blocks.blk_anchor_offset_y;
                blk_new.blk_anchor_offset_z = repo_blocks.blk_anchor_offset_z;
                blk_new.blk_constrain_min_x = repo_blocks.blk_constrain_min_x;
                blk_new.blk_constrain_max_x = repo_blocks.blk_constrain_max_x;
                blk_new.blk_constrain_min_y = repo_blocks.blk_constrain_min_y;
                blk_new.blk_constrain_max_y = repo_blocks.blk_constrain_max_y;
                blk_new.blk_constrain_min_z = repo_blocks.blk_constrain_min_z;
                blk_new.blk_constrain_max_z = repo_blocks.blk_constrain_max_z;
                blk_new.blk_border_width_left = repo_blocks.blk_border_width_left;
                blk_new.blk_border_width_right = repo_blocks.blk_border_width_right;
                blk_new.blk_border_width_top = repo_blocks.blk_border_width_top;
                blk_new.blk_border_width_bottom = repo_blocks.blk_border_width_bottom;
                blk_new.blk_border_width_front = repo_blocks.blk_border_width_front;
                blk_new.blk_border_width_behind = repo_blocks.blk_border_width_behind;
                blk_new.blk_comment = repo_blocks.blk_comment;
                blk_new.blk_named_range_data = repo_blocks.blk_named_range_data;
                blk_new.blk_named_range_border = repo_blocks.blk_named_range_border;
                // Runtime state is copied as well, so the conversion resets none of the block's
                // last known extent. This covers the last transaction seen, the current min and
                // max on each axis, and the layout-done flag.
                blk_new.blk_last_transaction_seen = repo_blocks.blk_last_transaction_seen;
                blk_new.blk_current_min_x = repo_blocks.blk_current_min_x;
                blk_new.blk_current_max_x = repo_blocks.blk_current_max_x;
                blk_new.blk_current_min_y = repo_blocks.blk_current_min_y;
                blk_new.blk_current_max_y = repo_blocks.blk_current_max_y;
                blk_new.blk_current_min_z = repo_blocks.blk_current_min_z;
                blk_new.blk_current_max_z = repo_blocks.blk_current_max_z;
                blk_new.blk_has_done_layout = repo_blocks.blk_has_done_layout;

                repository_safe.blocks.Add( blk_new );
            }
            
            // Field rows keep fid_id and blk_id, which the changed field rows copied later refer
            // to.
            foreach (var repo_fields in repository.fields)
            {
                var fid_new = new iea_fields_v();

                fid_new.fid_id = repo_fields.fid_id;
                fid_new.blk_id = repo_fields.blk_id;
                fid_new.fid_name = repo_fields.fid_name;
                fid_new.fid_internal_datatype = repo_fields.fid_internal_datatype;
                fid_new.fid_sync_back_flag = repo_fields.fid_sync_back_flag;
                fid_new.fid_expression_flag = repo_fields.fid_expression_flag;
                fid_new.fid_read_only_flag = repo_fields.fid_read_only_flag;
                fid_new.fid_default_value = repo_fields.fid_default_value;
                fid_new.fid_sorting_order = repo_fields.fid_sorting_order;
                fid_new.fid_list_source = repo_fields.fid_list_source;
                fid_new.fid_list_code_field = repo_fields.fid_list_code_field;
                fid_new.fid_list_value_field = repo_fields.fid_list_value_field;
                fid_new.fid_replace_column_expressions_flag = repo_fields.fid_replace_column_expressions_flag;
                fid_new.fid_expression_sync_back_field = repo_fields.fid_expression_sync_back_field;
                fid_new.fid_precision = repo_fields.fid_precision;
                fid_new.fid_scale = repo_fields.fid_scale;
                fid_new.fid_max_length = repo_fields.fid_max_length;
                fid_new.fid_expression = repo_fields.fid_expression;
                // The singular label is filled from fid_name rather than copied, so every
                // converted field starts with a label equal to its name. For example, a field
                // named amount gets the label amount.
                fid_new.fid_label_singular = repo_fields.fid_name;

                repository_safe.fields.Add( fid_new );
            }
            
            // Pending change rows keep pce_id and pce_seq, so the changed field rows below stay
            // attached to the same change through pce_id.
            foreach (var repo_pending_changes in repository.pending_changes)
            {
                var pce_new = new iea_pending_changes_v();

                pce_new.pce_id = repo_pending_changes.pce_id;
                pce_new.pce_seq = repo_pending_changes.pce_seq;
                pce_new.blk_id = repo_pending_changes.blk_id;
                pce_new.pce_pk_value = repo_pending_changes.pce_pk_value;
                pce_new.pce_transaction_last_updated = repo_pending_changes.pce_transaction_last_updated;
                // Delete, Insert and Update are mapped one to one. Any other action value leaves
                // pce_action as the new row was constructed.
                switch ( repo_pending_changes.pce_action )
                {
                    case RepositoryV12.iea_pending_changes_vPce_action.Delete: pce_new.pce_action = iea_pending_changes_vPce_action.Delete; break;
                    case RepositoryV12.iea_pending_changes_vPce_action.Insert: pce_new.pce_action = iea_pending_changes_vPce_action.Insert; break;
                    case RepositoryV12.iea_pending_changes_vPce_action.Update: pce_new.pce_action = iea_pending_changes_vPce_action.Update; break;
                }
                pce_new.pce_first_date_of_change = repo_pending_changes.pce_first_date_of_change;
                pce_new.pce_first_changed_by = repo_pending_changes.pce_first_changed_by;
                pce_new.pce_first_changed_on = repo_pending_changes.pce_first_changed_on;
                pce_new.pce_last_date_of_change = repo_pending_changes.pce_last_date_of_change;
                pce_new.pce_last_changed_by = repo_pending_changes.pce_last_changed_by;
                pce_new.pce_last_changed_on = repo_pending_changes.pce_last_changed_on;

                repository_safe.pending_changes.Add( pce_new );
            }
            
            // Changed fields are copied verbatim with their old and new values, linking a field
            // through fid_id to a pending change through pce_id.
            foreach (var repo_changed_fields in repository.changed_fields)
            {
                var cfd_new = new iea_changed_fields_v();

                cfd_new.cfd_id = repo_changed_fields.cfd_id;
                cfd_new.fid_id = repo_changed_fields.fid_id;
                cfd_new.pce_id = repo_changed_fields.pce_id;
                cfd_new.cfd_old_value = repo_changed_fields.cfd_old_value;
                cfd_new.cfd_new_value = repo_changed_fields.cfd_new_value;

                repository_safe.changed_fields.Add( cfd_new );
            }
            
            foreach (var repo_parameters in repository.parameters)
            {
                var prr_new = new iea_parameters_v();

                prr_new.prr_id = repo_parameters.prr_id;
                prr_new.mdl_id = repo_parameters.mdl_id;
                prr_new.prr_code = repo_parameters.prr_code;
                prr_new.prr_description = repo_parameters.prr_description;
                prr_new.prr_default_value = repo_parameters.prr_default_value;
                prr_new.prr_current_value = repo_parameters.prr_current_value;
                // Display flag and sorting order are not read from the source. Every converted
                // parameter is set visible with sorting order 0, so parameters tie on order after
                // conversion: three parameters all get 0.
                prr_new.prr_display_flag = true;
                prr_new.prr_sorting_order = (long?)0;

                repository_safe.parameters.Add( prr_new );
            }
            
            foreach (var repo_hooks in repository.hooks)
            {
                var hok_new = new iea_hooks_v();

                hok_new.hok_id = repo_hooks.hok_id;
                hok_new.mdl_id = repo_hooks.mdl_id;
                hok_new.hok_code = repo_hooks.hok_code;
                hok_new.hok_load_order = repo_hooks.hok_load_order;
                hok_new.hok_active_flag = repo_hooks.hok_active_flag;
                hok_new.hok_description = repo_hooks.hok_description;
                // All three hook languages are mapped by name, including the one marked to be
                // deprecated, so existing hooks keep their language.
                switch ( repo_hooks.hok_language )
                {
                    case RepositoryV12.iea_hooks_vHok_language.C_SHARP: hok_new.hok_language = iea_hooks_vHok_language.C_SHARP; break;
                    case RepositoryV12.iea_hooks_vHok_language.JAVA_SCRIPT: hok_new.hok_language = iea_hooks_vHok_language.JAVA_SCRIPT; break;
                    case RepositoryV12.iea_hooks_vHok_language.VISUAL_BASIC_TO_BE_DEPRACATED: hok_new.hok_language = iea_hooks_vHok_language.VISUAL_BASIC_TO_BE_DEPRACATED; break;
                }
                // Definition, location, checksum, content and size are copied as a set, leaving
                // the hook's stored content, checksum and size exactly as in the source.
                hok_new.hok_definition = repo_hooks.hok_definition;
                hok_new.hok_location_url = repo_hooks.hok_location_url;
                hok_new.hok_checksum = repo_hooks.hok_checksum;
                hok_new.hok_content = repo_hooks.hok_content;
                hok_new.hok_comment = repo_hooks.hok_comment;
                hok_new.hok_file_size_bytes = repo_hooks.hok_file_size_bytes;
                hok_new.hok_load_always_from_remote = repo_hooks.hok_load_always_from_remote;
                hok_new.hok_document_id = repo_hooks.hok_document_id;

                repository_safe.hooks.Add( hok_new );
            }

            // Every row in the returned repository is a new instance created above; none of the
            // source row objects are added to it.
            return repository_safe;
        }

        /// <summary>
        /// Returns the current repository version of <paramref name="workbook"/> or -1 in case of an unexpected exception.
        /// </summary>
        public int GetWorkbookRepositoryVersion(Workbook workbook)
        {
            try
            {
                // The version sits in a single cell of the repository settings sheet. The cell
                // code is built by FormatColumnAndRowCode from RepositoryVersionColumn and
                // RepositorySettingsFirstRow.
                Worksheet worksheetSettings = GetRepositoryWorksheet(workbook);
                dynamic range = Current.GetExcelRangeWithinWorksheet(worksheetSettings, Current.FormatColumnAndRowCode(Current.RepositoryVersionColumn,
                    Current.RepositorySettingsFirstRow), false);

                // The range is dynamic, so Value is resolved at run time. Excel hands numbers back
                // as double and Convert.ToInt32 rounds them, so a stored 13 arrives as 13.0 and
                // returns 13. Text that does not parse throws and ends in -1.
                return Convert.ToInt32(range.Value);
            }
            catch ( Exception )
            {
            }

            // Execution reaches -1 only when something in the try block threw, such as an
            // unconvertible cell or a failure in the lookup helpers. Callers must therefore treat
            // it as unknown rather than as a version number.
            return -1;
        }

        /// <summary>
        /// Verifies whether the entered password is correct for the model edit password of the Excel <paramref name="workbook"/>.
        /// </summary>
        /// <returns>Whether the entered password is correct.</returns>
        public bool CheckModelEditPassword(Workbook workbook)
        {
            try
            {
                // Without a cache, or without its Settings, the method falls through to false, so
                // a workbook without cached settings is never allowed into edit mode.
                ModelCache cache = Current.GetModelCache(workbook);

                if (cache != null
                    && cache.Settings != null)
                {
                    // Only the first model of the settings is checked, since GetModel returns
                    // models[0].
                    iea_models_v model = Current.GetModel(cache.Settings);

                    // No password (null or empty), or a password already validated for this cache,
                    // lets the caller in without a prompt. Only an explicit true in
                    // ValidatedEditModePassword counts as validated.
                    if (model.mdl_password_edit_model == null
                        || model.mdl_password_edit_model.Length == 0
                        || cache.ValidatedEditModePassword == true)
                        return true;

                    // Otherwise a modal password dialog is shown for this cache and model. Only a
                    // DialogResult of OK counts as a correct password; Cancel or closing the
                    // dialog ends in false.
                    ModelEditPasswordForm form = new ModelEditPasswordForm();
                    form.SetDataSource(cache, model);

                    if (form.ShowDialog() == DialogResult.OK)
                        return true;
                }
            }
            catch (Exception _ex)
            {
                // Exceptions are reported rather than rethrown and the method then answers false,
                // so an error never grants edit access. The fourth argument here is false, unlike
                // the true passed by the other workbook helpers.
                Current.HandleUnexpectedException(_ex, false, null, false, !Draritix.Data.BuildConfig.CanDebug);
            }

            return false;
        }


        /// <summary>
        /// Opens the repository editor for <paramref name="workbook"/>.
        /// </summary>
        public void OpenRepositoryEditor(Workbook workbook)
        {
            try
            {
                // The editor is only opened for a workbook whose cache has Settings; otherwise the
                // method returns without any message.
                ModelCache cache = Current.GetModelCache(workbook);

                if ( cache != null
                    && cache.Settings != null)
                {
                    // ShowDialog blocks until the editor closes. The method returns the same way
                    // whatever button closed the dialog.
                    ModelEditorForm editorForm = new ModelEditorForm();
                    editorForm.SetDataSource(cache, workbook);
                    DialogResult dialogResult = editorForm.ShowDialog();

                    return;
                }
            }
            catch (Exception _ex)
            {
                // Any failure while building or showing the editor goes to the shared handler and
                // is not rethrown to the caller.
                Current.HandleUnexpectedException(_ex, false, null, true, !Draritix.Data.BuildConfig.CanDebug);
            }
        }

        /// <summary>
        /// Validates whether the <paramref name="workbook"/> matches its repository.
        /// </summary>
        public void ValidateWorkbookRepository(Workbook workbook)
        {
            try
            {
                // Only workbooks with a cached model and Settings reach the connection check. The
                // method itself returns nothing, whatever CheckConnection reports.
                ModelCache cache = Current.GetModelCache(workbook);

                if ( cache != null
                    && cache.Settings != null )
                {
                    bool result = Current.CheckConnection(true, true);

                    return;
                }
            }
            catch (Exception _ex)
            {
                Current.HandleUnexpectedException(_ex, false, null, true, !Draritix.Data.BuildConfig.CanDebug);
            }
        }

        /// <summary>
        /// Returns the current model from the workbook cache or <c>null</c> when this does not exist.
        /// </summary>
        public iea_models_v GetModel(iea_database_v settings)
        {
            // A null settings object and an empty model list both yield null, so callers must
            // null-check before reading model fields.
            if (settings == null)
                return null;

            if (settings.models.Count == 0)
                return null;

            // Only the first model is returned; with two models in settings.models, the second is
            // ignored.
            return settings.models[0];
        }

        /// <summary>
        /// Returns the parameters in the repository.
        /// </summary>
        public List<iea_parameters_v> GetParameters(iea_database_v settings)
        {
            // Null settings gives null rather than an empty list. Otherwise the parameters
            // collection of the settings is returned without filtering on prr_display_flag or
            // sorting by prr_sorting_order.
            if (settings == null)
                return null;

            return settings.parameters;
        }

    }
}
