/*
 * Builds a version-13 repository database from a version-12 one. It runs one loop per table, in
 * this order: models, blocks, fields, pending changes, changed fields, parameters and hooks. Each
 * loop creates a fresh V13 record for every V12 record and appends it to the matching list of the
 * result. Most columns are copied unchanged, and enum columns are translated member by member
 * through switch statements. A few V13 columns get fixed values instead, and blocks that claim a
 * finished layout without a current minimum X have that flag reset, with a warning traced. Every
 * loop reads only its own V12 table, and all ids are carried over as they are, so references
 * between tables (mdl_id, blk_id, fid_id, pce_id) still point at the migrated rows.
 */
using Draritix.Producer.Control.RepositoryV13;

using Draritix.Basics;

namespace Draritix.Producer.Control
{
  public static partial class RepositoryMigration
  {
    /// <summary>
    /// Reads the V12 database passed in as current and writes only to the new result object.
    /// globalState and executionOptions are used only to emit the layout warning during the block
    /// loop. Records keep the order of their V12 source lists, because each loop appends in the
    /// order it iterates.
    /// </summary>
    private static RepositoryV13.iea_database_v MigrateFrom12To13(
      GlobalState globalState,
      ExecutionOptions executionOptions,
      RepositoryV12.iea_database_v current)
    {
      var result = new RepositoryV13.iea_database_v();

      foreach (RepositoryV12.iea_models_v rec in current.models)
      {
        // The unqualified type name resolves to the V13 class through the using directive at the
        // top of the file. That is why the new record can take V13 enum values and V13-only
        // columns while rec stays typed as V12.
        var nueone = new iea_models_v();

        nueone.mdl_id                          = rec.mdl_id                         ;
        nueone.mdl_code                        = rec.mdl_code                       ;
        nueone.mdl_name                        = rec.mdl_name                       ;
        nueone.mdl_version                     = rec.mdl_version                    ;
        nueone.mdl_description                 = rec.mdl_description                ;
        nueone.mdl_copyright                   = rec.mdl_copyright                  ;
        nueone.mdl_comment                     = rec.mdl_comment                    ;
        nueone.mdl_company                     = rec.mdl_company                    ;
        nueone.mdl_author                      = rec.mdl_author                     ;
        nueone.mdl_password_access             = rec.mdl_password_access            ;
        nueone.mdl_password_edit_model         = rec.mdl_password_edit_model        ;
        nueone.mdl_allow_changes_outside_blocks_flag = rec.mdl_allow_changes_outside_blocks_flag;
        nueone.mdl_date_last_downloaded        = rec.mdl_date_last_downloaded       ;
        nueone.mdl_date_last_uploaded          = rec.mdl_date_last_uploaded         ;
        nueone.mdl_last_opened_by              = rec.mdl_last_opened_by             ;
        nueone.mdl_last_opened_on              = rec.mdl_last_opened_on             ;
        nueone.mdl_date_last_opened            = rec.mdl_date_last_opened           ;
        nueone.mdl_last_updated_by             = rec.mdl_last_updated_by            ;
        nueone.mdl_last_updated_on             = rec.mdl_last_updated_on            ;
        nueone.mdl_date_last_updated           = rec.mdl_date_last_updated          ;
        nueone.mdl_already_asked_for_parameters_flag = rec.mdl_already_asked_for_parameters_flag;
        nueone.mdl_last_connection_name        = rec.mdl_last_connection_name       ;

        // The model is appended only after all its columns are set. The id copied above is what
        // blocks, parameters and hooks refer to through their own mdl_id.
        result.models.Add(nueone);
      }

      foreach (RepositoryV12.iea_blocks_v rec in current.blocks)
      {
        var nueone = new iea_blocks_v();

        nueone.blk_id = rec.blk_id ;
        nueone.mdl_id = rec.mdl_id ;
        nueone.blk_code = rec.blk_code ;
        nueone.blk_label_singular = rec.blk_label_singular ;
        nueone.blk_label_plural = rec.blk_label_plural ;
        nueone.blk_download_order = rec.blk_download_order ;
        nueone.blk_upload_order = rec.blk_upload_order ;
        nueone.blk_select_business_object = rec.blk_select_business_object ;
        nueone.blk_select_clause = rec.blk_select_clause ;
        nueone.blk_select_filter_clause = rec.blk_select_filter_clause ;
        nueone.blk_select_ordering_clause = rec.blk_select_ordering_clause ;
        nueone.blk_primary_key_expression = rec.blk_primary_key_expression ;
        nueone.blk_transaction_expression = rec.blk_transaction_expression ;
        nueone.blk_layout_range = rec.blk_layout_range ;
        // The SQL statement column is always cleared here rather than taken from the V12 record.
        // Every migrated block therefore starts with no stored statement.
        nueone.blk_sql_statement = null;

        // The V12 and V13 enums are distinct types, so each value is mapped by name instead of
        // assigned. None of these switches has a default branch. A V12 value that matches no
        // listed case leaves the V13 field at whatever the newly constructed record already holds.
        switch (rec.blk_repeat_columns_along)
        {
          case RepositoryV12.iea_blocks_vBlk_repeat_columns_along.True:
            nueone.blk_repeat_columns_along = RepositoryV13.iea_blocks_vBlk_repeat_columns_along.True;
            break;

          case RepositoryV12.iea_blocks_vBlk_repeat_columns_along.False:
            nueone.blk_repeat_columns_along = RepositoryV13.iea_blocks_vBlk_repeat_columns_along.False;
            break;

          case RepositoryV12.iea_blocks_vBlk_repeat_columns_along.BlkByX:
            nueone.blk_repeat_columns_along = RepositoryV13.iea_blocks_vBlk_repeat_columns_along.BlkByX;
            break;
        }

        // Only Descending and Ascending are mapped. Any other value of the V12 direction leaves
        // the target field untouched, as with the other switches.
        switch (rec.blk_repeat_columns_direction)
        {
          case RepositoryV12.iea_blocks_vBlk_repeat_columns_direction.Descending:
            nueone.blk_repeat_columns_direction = RepositoryV13.iea_blocks_vBlk_repeat_columns_direction.Descending;
            break;

          case RepositoryV12.iea_blocks_vBlk_repeat_columns_direction.Ascending:
            nueone.blk_repeat_columns_direction = RepositoryV13.iea_blocks_vBlk_repeat_columns_direction.Ascending;
            break;
        }

        switch (rec.blk_repeat_rows_along)
        {
          case RepositoryV12.iea_blocks_vBlk_repeat_rows_along.True:
            nueone.blk_repeat_rows_along = RepositoryV13.iea_blocks_vBlk_repeat_rows_along.True;
            break;

          case RepositoryV12.iea_blocks_vBlk_repeat_rows_along.False:
            nueone.blk_repeat_rows_along = RepositoryV13.iea_blocks_vBlk_repeat_rows_along.False;
            break;

          case RepositoryV12.iea_blocks_vBlk_repeat_rows_along.BlkByY:
            nueone.blk_repeat_rows_along = RepositoryV13.iea_blocks_vBlk_repeat_rows_along.BlkByY;
            break;
        }

        // Horizontal and Vertical map one to one. The same no-default behaviour as above applies.
        switch (rec.blk_repeat_rows_direction)
        {
          case RepositoryV12.iea_blocks_vBlk_repeat_rows_direction.Horizontal:
            nueone.blk_repeat_rows_direction = RepositoryV13.iea_blocks_vBlk_repeat_rows_direction.Horizontal;
            break;

          case RepositoryV12.iea_blocks_vBlk_repeat_rows_direction.Vertical:
            nueone.blk_repeat_rows_direction = RepositoryV13.iea_blocks_vBlk_repeat_rows_direction.Vertical;
            break;
        }

        nueone.blk_active_flag = rec.blk_active_flag ;
        nueone.blk_allow_insert_flag = rec.blk_allow_insert_flag ;
        nueone.blk_allow_update_flag = rec.blk_allow_update_flag ;
        nueone.blk_allow_delete_flag = rec.blk_allow_delete_flag ;
        nueone.blk_fixed_position = rec.blk_fixed_position ;
        nueone.blk_start_position_x = rec.blk_start_position_x ;
        nueone.blk_start_position_y = rec.blk_start_position_y ;
        nueone.blk_start_position_z = rec.blk_start_position_z ;
        nueone.blk_id_anchor_to = rec.blk_id_anchor_to ;

        // All eight corners, front and behind, map to the V13 member of the same name. The target
        // enum is named without a prefix and resolves to V13 through the using directive.
        switch (rec.blk_anchor_to_corner)
        {
          case RepositoryV12.iea_blocks_vBlk_anchor_to_corner.BlkTopLeft:
            nueone.blk_anchor_to_corner =  iea_blocks_vBlk_anchor_to_corner.BlkTopLeft;
            break;

          case RepositoryV12.iea_blocks_vBlk_anchor_to_corner.BlkBottomLeft:
            nueone.blk_anchor_to_corner = iea_blocks_vBlk_anchor_to_corner.BlkBottomLeft;
            break;

          case RepositoryV12.iea_blocks_vBlk_anchor_to_corner.BlkTopRight:
            nueone.blk_anchor_to_corner = iea_blocks_vBlk_anchor_to_corner.BlkTopRight;
            break;

          case RepositoryV12.iea_blocks_vBlk_anchor_to_corner.BlkBottomRight:
            nueone.blk_anchor_to_corner = iea_blocks_vBlk_anchor_to_corner.BlkBottomRight;
            break;

          case RepositoryV12.iea_blocks_vBlk_anchor_to_corner.BlkBehindTopLeft:
            nueone.blk_anchor_to_corner = iea_blocks_vBlk_anchor_to_corner.BlkBehindTopLeft;
            break;

          case RepositoryV12.iea_blocks_vBlk_anchor_to_corner.BlkBehindBottomLeft:
            nueone.blk_anchor_to_corner = iea_blocks_vBlk_anchor_to_corner.BlkBehindBottomLeft;
            break;

          case RepositoryV12.iea_blocks_vBlk_anchor_to_corner.BlkBehindTopRight:
            nueone.blk_anchor_to_corner = iea_blocks_vBlk_anchor_to_corner.BlkBehindTopRight;
            break;

          case RepositoryV12.iea_blocks_vBlk_anchor_to_corner.BlkBehindBottomRight:
            nueone.blk_anchor_to_corner = iea_blocks_vBlk_anchor_to_corner.BlkBehindBottomRight;
            break;
        }
        nueone.blk_anchor_offset_x = rec.blk_anchor_offset_x ;
        nueone.blk_anchor_offset_y = rec.blk_anchor_offset_y ;
        nueone.blk_anchor_offset_z = rec.blk_anchor_offset_z ;
        nueone.blk_constrain_min_x = rec.blk_constrain_min_x ;
        nueone.blk_constrain_max_x = rec.blk_constrain_max_x ;
        nueone.blk_constrain_min_y = rec.blk_constrain_min_y ;
        nueone.blk_constrain_max_y = rec.blk_constrain_max_y ;
        nueone.blk_constrain_min_z = rec.blk_constrain_min_z ;
        nueone.blk_constrain_max_z = rec.blk_constrain_max_z ;
        nueone.blk_border_width_left = rec.blk_border_width_left ;
        nueone.blk_border_width_right = rec.blk_border_width_right ;
        nueone.blk_border_width_top = rec.blk_border_width_top ;
        nueone.blk_border_width_bottom = rec.blk_border_width_bottom ;
        nueone.blk_border_width_front = rec.blk_border_width_front ;
        nueone.blk_border_width_behind = rec.blk_border_width_behind ;
        nueone.blk_comment = rec.blk_comment ;
        nueone.blk_named_range_data = rec.blk_named_range_data ;
        nueone.blk_named_range_border = rec.blk_named_range_border ;
        nueone.blk_last_transaction_seen = rec.blk_last_transaction_seen ;
        nueone.blk_current_min_x = rec.blk_current_min_x ;
        nueone.blk_current_max_x = rec.blk_current_max_x ;
        nueone.blk_current_min_y = rec.blk_current_min_y ;
        nueone.blk_current_max_y = rec.blk_current_max_y ;
        nueone.blk_current_min_z = rec.blk_current_min_z ;
        nueone.blk_current_max_z = rec.blk_current_max_z ;

        // A null layout flag counts as false here. For example, min X null with the flag true
        // leads to a warning, and the flag becomes false. Min X null with the flag null takes the
        // else branch and copies null. Min X 3 with the flag true copies true. Only min X is
        // tested, so a block with min X set but other current bounds null keeps its flag.
        if (rec.blk_current_min_x == null && ((rec.blk_has_done_layout ?? false)))
        {
          // Logs at Warning level under the code itgenrym017 and names the block by blk_code.
          // Migration does not stop: the block is still added, only with its flag reset.
          DraritixTrace.WriteLine(
            globalState,
            executionOptions,
            $@"The block '{rec.blk_code}' says it has done layout, but there is no current min. X. Reset the 'blk_has_done_layout' property.",
            "itgenrym017",
            null,
            null,
            null,
            null,
            LoggingLevel.Warning);

          // Setting false instead of copying the source value makes the migrated block look as if
          // it has not been laid out yet.
          nueone.blk_has_done_layout = false;
        }
        else
        {
          nueone.blk_has_done_layout = rec.blk_has_done_layout ;
        }

        // Added after the layout check, so the stored flag always reflects the reset decision
        // above.
        result.blocks.Add(nueone);
      }
      
      foreach (RepositoryV12.iea_fields_v rec in current.fields)
      {
        var nueone = new iea_fields_v();

        nueone.fid_id = rec.fid_id;
        nueone.blk_id = rec.blk_id;
        nueone.fid_name = rec.fid_name;
        nueone.fid_internal_datatype = rec.fid_internal_datatype;
        nueone.fid_sync_back_flag = rec.fid_sync_back_flag;
        nueone.fid_expression_flag = rec.fid_expression_flag;
        nueone.fid_read_only_flag = rec.fid_read_only_flag;
        nueone.fid_default_value = rec.fid_default_value;
        // This column is set to null for every field rather than copied.
        nueone.fid_matrix_expression_flag = null;
        nueone.fid_sorting_order = rec.fid_sorting_order;
        nueone.fid_list_source = rec.fid_list_source;
        nueone.fid_list_code_field = rec.fid_list_code_field;
        nueone.fid_list_value_field = rec.fid_list_value_field;
        nueone.fid_replace_column_expressions_flag = rec.fid_replace_column_expressions_flag;
        nueone.fid_expression_sync_back_field = rec.fid_expression_sync_back_field;
        nueone.fid_precision = rec.fid_precision;
        nueone.fid_scale = rec.fid_scale;
        nueone.fid_max_length = rec.fid_max_length;
        nueone.fid_expression = rec.fid_expression;
        // The singular label is filled from the field name, not from a label column. A field named
        // Amount therefore gets the label Amount.
        nueone.fid_label_singular = rec.fid_name;

        // Fields keep their blk_id unchanged, so each still belongs to the block with that id in
        // the result.
        result.fields.Add(nueone);
      }

      foreach (RepositoryV12.iea_pending_changes_v rec in current.pending_changes)
      {
        var nueone = new iea_pending_changes_v();

        nueone.pce_id = rec.pce_id;
        nueone.pce_seq = rec.pce_seq;
        nueone.blk_id = rec.blk_id;
        nueone.pce_pk_value = rec.pce_pk_value;
        nueone.pce_transaction_last_updated = rec.pce_transaction_last_updated;

        // UPD, INS and DEL each map to the V13 member of the same name. With no default branch,
        // any other value leaves the action at the new record's initial value.
        switch (rec.pce_action)
        {
          case RepositoryV12.iea_pending_changes_vPce_action.UPD:
            nueone.pce_action = RepositoryV13.iea_pending_changes_vPce_action.UPD;
            break;

          case RepositoryV12.iea_pending_changes_vPce_action.INS:
            nueone.pce_action = RepositoryV13.iea_pending_changes_vPce_action.INS;
            break;

          case RepositoryV12.iea_pending_changes_vPce_action.DEL:
            nueone.pce_action = RepositoryV13.iea_pending_changes_vPce_action.DEL;
            break;
        }

        // The first-change and last-change audit columns are copied as they are, so the history of
        // a pending change survives the migration.
        nueone.pce_first_date_of_change = rec.pce_first_date_of_change;
        nueone.pce_first_changed_by = rec.pce_first_changed_by;
        nueone.pce_first_changed_on = rec.pce_first_changed_on;
        nueone.pce_last_date_of_change = rec.pce_last_date_of_change;
        nueone.pce_last_changed_by = rec.pce_last_changed_by;
        nueone.pce_last_changed_on = rec.pce_last_changed_on;

        result.pending_changes.Add(nueone);
      }

      // Changed fields are copied column for column. Their pce_id and fid_id still match because
      // pending changes and fields kept their ids above.
      foreach (RepositoryV12.iea_changed_fields_v rec in current.changed_fields)
      {
        var nueone = new iea_changed_fields_v();

        nueone.cfd_id = rec.cfd_id;
        nueone.fid_id = rec.fid_id;
        nueone.pce_id = rec.pce_id;
        nueone.cfd_old_value = rec.cfd_old_value;
        nueone.cfd_new_value = rec.cfd_new_value;

        result.changed_fields.Add(nueone);
      }

      foreach (RepositoryV12.iea_parameters_v rec in current.parameters)
      {
        var nueone = new iea_parameters_v();

        // Only the listed columns are copied. The display flag and sorting order below are set to
        // constants instead of being taken from rec.
        nueone.prr_id = rec.prr_id;
        nueone.mdl_id = rec.mdl_id;
        nueone.prr_code = rec.prr_code;

        nueone.prr_description = rec.prr_description;
        nueone.prr_default_value = rec.prr_default_value;
        nueone.prr_current_value = rec.prr_current_value;
        nueone.prr_list_source = rec.prr_list_source;
        nueone.prr_list_code_field = rec.prr_list_code_field;
        nueone.prr_list_value_field = rec.prr_list_value_field;
        nueone.prr_list_sort_expression = rec.prr_list_sort_expression;

        // Every migrated parameter is displayed and gets sorting order 1, so all parameters of a
        // model share the same order value after migration.
        nueone.prr_display_flag = true;
        nueone.prr_sorting_order = 1;
        
        result.parameters.Add(nueone);
      }

      foreach (RepositoryV12.iea_hooks_v rec in current.hooks)
      {
        var nueone = new iea_hooks_v();

        nueone.hok_id = rec.hok_id;
        nueone.mdl_id = rec.mdl_id;
        nueone.hok_code = rec.hok_code;
        nueone.hok_load_order = rec.hok_load_order;
        nueone.hok_active_flag = rec.hok_active_flag;
        nueone.hok_description = rec.hok_description;

        // Both js and js_document become V13 js, while cs stays cs. Two hooks that differed only
        // in those two languages can no longer be told apart by hok_language after migration.
        switch (rec.hok_language)
        {
          case RepositoryV12.iea_hooks_vHok_language.js:
            nueone.hok_language = RepositoryV13.iea_hooks_vHok_language.js;
            break;

          case RepositoryV12.iea_hooks_vHok_language.cs:
            nueone.hok_language = RepositoryV13.iea_hooks_vHok_language.cs;
            break;

          case RepositoryV12.iea_hooks_vHok_language.js_document:
            nueone.hok_language = RepositoryV13.iea_hooks_vHok_language.js;
            break;
        }

        nueone.hok_definition = rec.hok_definition;
        nueone.hok_location_url = rec.hok_location_url;
        nueone.hok_checksum = rec.hok_checksum;
        nueone.hok_content = rec.hok_content;
        nueone.hok_comment = rec.hok_comment;
        nueone.hok_file_size_bytes = rec.hok_file_size_bytes;
        nueone.hok_load_always_from_remote = rec.hok_load_always_from_remote;
        // The document id is copied whatever the source language was, so former js_document hooks
        // keep it even though their language is now plain js.
        nueone.hok_document_id = rec.hok_document_id;

        result.hooks.Add(nueone);
      }

      // Returns a database that holds only what the loops above added. current is left as it was.
      return result;
    }
  }
}
