/*
 * Rebuilds a version 9 repository data set as a new version 10 data set, one table at a time, by
 * copying each row's columns into a freshly created V10 row. Tables are filled in this order:
 * models, blocks, fields, pending changes, changed fields, parameters and hooks. Enum columns go
 * through switch statements because the V9 and V10 enum types are distinct. Id and foreign key
 * columns are copied as they are, so links between rows stay intact. Hook content longer than 64
 * bytes is passed through Utility.Current.DecompressBytes, and the V10-only remote-loading flag is
 * set to false.
 */
using Draritix.Producer.Windows.Forms;
using System.Collections.Generic;
using RepositoryV9=Draritix.Producer.Control.RepositoryV9;

namespace Draritix.Producer.Control
{
  /// <summary>
  /// Control utility procedures.
  /// </summary>
  public partial class Utility : UtilityBase
  {
    /// <summary>
    /// Converts a repository database in the version 9 layout to the version 10 layout, since the typed data sets of both versions are incompatible.
    /// </summary>
    /// <param name="rows">Repository database in the version 9 layout.</param>
    /// <returns>Repository database in the version 10 layout.</returns>
    private RepositoryV10.iea_database_v ConvertDatabase2(RepositoryV9.iea_database_v rows)
    {
      // The result starts empty, and each loop below appends to one of its tables. If a source
      // table is empty, its V10 table simply stays empty.
      var result = new RepositoryV10.iea_database_v();

      // Model ids are copied unchanged, so the mdl_id values copied later into blocks, parameters
      // and hooks still point at the right model.
      foreach (var model in rows.models)
      {
        // A new V10 row is filled column by column because V9 rows cannot be assigned to the V10
        // typed table directly.
        var model2 = new RepositoryV10.iea_models_v();
        model2.mdl_id = model.mdl_id;
        model2.mdl_code = model.mdl_code;
        model2.mdl_name = model.mdl_name;
        model2.mdl_version = model.mdl_version;
        model2.mdl_description = model.mdl_description;
        model2.mdl_copyright = model.mdl_copyright;
        model2.mdl_comment = model.mdl_comment;
        model2.mdl_company = model.mdl_company;
        model2.mdl_author = model.mdl_author;
        model2.mdl_password_access = model.mdl_password_access;
        model2.mdl_password_edit_model = model.mdl_password_edit_model;
        model2.mdl_allow_changes_outside_blocks_flag = model.mdl_allow_changes_outside_blocks_flag;
        model2.mdl_date_last_downloaded = model.mdl_date_last_downloaded;
        model2.mdl_date_last_uploaded = model.mdl_date_last_uploaded;
        model2.mdl_last_opened_by = model.mdl_last_opened_by;
        model2.mdl_last_opened_on = model.mdl_last_opened_on;
        model2.mdl_date_last_opened = model.mdl_date_last_opened;
        model2.mdl_last_updated_by = model.mdl_last_updated_by;
        model2.mdl_last_updated_on = model.mdl_last_updated_on;
        model2.mdl_date_last_updated = model.mdl_date_last_updated;
        model2.mdl_already_asked_for_parameters_flag = model.mdl_already_asked_for_parameters_flag;
        model2.mdl_last_connection_name = model.mdl_last_connection_name;
        // The row is added only after all its columns are set, so the table never holds a
        // half-filled model.
        result.models.Add(model2);
      }

      // Rows are copied in source order, keeping blk_id and the mdl_id link to the owning model.
      foreach (var block in rows.blocks)
      {
        var block2 = new RepositoryV10.iea_blocks_v();
        block2.blk_id = block.blk_id;
        block2.mdl_id = block.mdl_id;
        block2.blk_code = block.blk_code;
        block2.blk_label_singular = block.blk_label_singular;
        block2.blk_label_plural = block.blk_label_plural;
        block2.blk_download_order = block.blk_download_order;
        block2.blk_upload_order = block.blk_upload_order;
        block2.blk_select_business_object = block.blk_select_business_object;
        block2.blk_select_clause = block.blk_select_clause;
        block2.blk_select_filter_clause = block.blk_select_filter_clause;
        block2.blk_select_ordering_clause = block.blk_select_ordering_clause;
        block2.blk_primary_key_expression = block.blk_primary_key_expression;
        block2.blk_transaction_expression = block.blk_transaction_expression;
        block2.blk_layout_range = block.blk_layout_range;

        // Each enum member is mapped by name to its V10 twin. A V9 value with no case here leaves
        // the V10 property as the new row's constructor left it, since there is no default branch.
        switch (block.blk_repeat_columns_along)
        {
          case RepositoryV9.iea_blocks_vBlk_repeat_columns_along.none:
            block2.blk_repeat_columns_along = RepositoryV10.iea_blocks_vBlk_repeat_columns_along.none;
            break;
          case RepositoryV9.iea_blocks_vBlk_repeat_columns_along.columns:
            block2.blk_repeat_columns_along = RepositoryV10.iea_blocks_vBlk_repeat_columns_along.columns;
            break;
          case RepositoryV9.iea_blocks_vBlk_repeat_columns_along.rows:
            block2.blk_repeat_columns_along = RepositoryV10.iea_blocks_vBlk_repeat_columns_along.rows;
            break;
        }

        // Only the two horizontal directions are mapped. For example, icdd_to_right in V9 becomes
        // icdd_to_right in V10.
        switch (block.blk_repeat_columns_direction)
        {
          case RepositoryV9.iea_blocks_vBlk_repeat_columns_direction.icdd_to_left:
            block2.blk_repeat_columns_direction = RepositoryV10.iea_blocks_vBlk_repeat_columns_direction.icdd_to_left;
            break;
          case RepositoryV9.iea_blocks_vBlk_repeat_columns_direction.icdd_to_right:
            block2.blk_repeat_columns_direction = RepositoryV10.iea_blocks_vBlk_repeat_columns_direction.icdd_to_right;
            break;
        }

        // This uses the same none, columns and rows mapping as the column repeat axis above,
        // applied to the row repeat axis.
        switch (block.blk_repeat_rows_along)
        {
          case RepositoryV9.iea_blocks_vBlk_repeat_rows_along.none:
            block2.blk_repeat_rows_along = RepositoryV10.iea_blocks_vBlk_repeat_rows_along.none;
            break;
          case RepositoryV9.iea_blocks_vBlk_repeat_rows_along.columns:
            block2.blk_repeat_rows_along = RepositoryV10.iea_blocks_vBlk_repeat_rows_along.columns;
            break;
          case RepositoryV9.iea_blocks_vBlk_repeat_rows_along.rows:
            block2.blk_repeat_rows_along = RepositoryV10.iea_blocks_vBlk_repeat_rows_along.rows;
            break;
        }

        // Only the down and up directions are mapped. Any other value leaves the V10 property
        // untouched.
        switch (block.blk_repeat_rows_direction)
        {
          case RepositoryV9.iea_blocks_vBlk_repeat_rows_direction.ird_down:
            block2.blk_repeat_rows_direction = RepositoryV10.iea_blocks_vBlk_repeat_rows_direction.ird_down;
            break;
          case RepositoryV9.iea_blocks_vBlk_repeat_rows_direction.ird_up:
            block2.blk_repeat_rows_direction = RepositoryV10.iea_blocks_vBlk_repeat_rows_direction.ird_up;
            break;
        }

        block2.blk_active_flag = block.blk_active_flag;
        block2.blk_allow_insert_flag = block.blk_allow_insert_flag;
        block2.blk_allow_update_flag = block.blk_allow_update_flag;
        block2.blk_allow_delete_flag = block.blk_allow_delete_flag;
        block2.blk_fixed_position = block.blk_fixed_position;
        block2.blk_start_position_x = block.blk_start_position_x;
        block2.blk_start_position_y = block.blk_start_position_y;
        block2.blk_start_position_z = block.blk_start_position_z;
        // The anchor refers to another block's blk_id. Block ids are copied unchanged, so the
        // reference stays valid without any remapping.
        block2.blk_id_anchor_to = block.blk_id_anchor_to;

        // The anchor corner is nullable. When it has no value, the switch is skipped and the V10
        // property is not assigned.
        var anchorPosition = block.blk_anchor_to_corner;
        if (anchorPosition.HasValue)
        {
          // HasValue has already been checked, so GetValueOrDefault returns the stored corner and
          // not a fallback.
          switch (anchorPosition.GetValueOrDefault())
          {
            case RepositoryV9.iea_blocks_vBlk_anchor_to_corner.bottom_left:
              block2.blk_anchor_to_corner = RepositoryV10.iea_blocks_vBlk_anchor_to_corner.bottom_left;
              break;
            case RepositoryV9.iea_blocks_vBlk_anchor_to_corner.bottom_right:
              block2.blk_anchor_to_corner = RepositoryV10.iea_blocks_vBlk_anchor_to_corner.bottom_right;
              break;
            case RepositoryV9.iea_blocks_vBlk_anchor_to_corner.bottom_top_left:
              block2.blk_anchor_to_corner = RepositoryV10.iea_blocks_vBlk_anchor_to_corner.bottom_top_left;
              break;
            case RepositoryV9.iea_blocks_vBlk_anchor_to_corner.bottom_top_right:
              block2.blk_anchor_to_corner = RepositoryV10.iea_blocks_vBlk_anchor_to_corner.bottom_top_right;
              break;
            case RepositoryV9.iea_blocks_vBlk_anchor_to_corner.center:
              block2.blk_anchor_to_corner = RepositoryV10.iea_blocks_vBlk_anchor_to_corner.center;
              break;
            case RepositoryV9.iea_blocks_vBlk_anchor_to_corner.front:
              block2.blk_anchor_to_corner = RepositoryV10.iea_blocks_vBlk_anchor_to_corner.front;
              break;
            case RepositoryV9.iea_blocks_vBlk_anchor_to_corner.top_left:
              block2.blk_anchor_to_corner = RepositoryV10.iea_blocks_vBlk_anchor_to_corner.top_left;
              break;
            case RepositoryV9.iea_blocks_vBlk_anchor_to_corner.top_right:
              block2.blk_anchor_to_corner = RepositoryV10.iea_blocks_vBlk_anchor_to_corner.top_right;
              break;
          }
        }

        // The anchor offsets, constraint bounds and border widths are copied unchanged, with no
        // unit or range conversion between versions.
        block2.blk_anchor_offset_x = block.blk_anchor_offset_x;
        block2.blk_anchor_offset_y = block.blk_anchor_offset_y;
        block2.blk_anchor_offset_z = block.blk_anchor_offset_z;
        block2.blk_constrain_min_x = block.blk_constrain_min_x;
        block2.blk_constrain_max_x = block.blk_constrain_max_x;
        block2.blk_constrain_min_y = block.blk_constrain_min_y;
        block2.blk_constrain_max_y = block.blk_constrain_max_y;
        block2.blk_constrain_min_z = block.blk_constrain_min_z;
        block2.blk_constrain_max_z = block.blk_constrain_max_z;
        block2.blk_border_width_left = block.blk_border_width_left;
        block2.blk_border_width_right = block.blk_border_width_right;
        block2.blk_border_width_top = block.blk_border_width_top;
        block2.blk_border_width_bottom = block.blk_border_width_bottom;
        block2.blk_border_width_front = block.blk_border_width_front;
        block2.blk_border_width_behind = block.blk_border_width_behind;
        // The named ranges, last transaction, current extents and layout flag are copied as they
        // stand. The converted block therefore keeps its existing layout state.
        block2.blk_comment = block.blk_comment;
        block2.blk_named_range_data = block.blk_named_range_data;
        block2.blk_named_range_border = block.blk_named_range_border;
        block2.blk_last_transaction_seen = block.blk_last_transaction_seen;
        block2.blk_current_min_x = block.blk_current_min_x;
        block2.blk_current_max_x = block.blk_current_max_x;
        block2.blk_current_min_y = block.blk_current_min_y;
        block2.blk_current_max_y = block.blk_current_max_y;
        block2.blk_current_min_z = block.blk_current_min_z;
        block2.blk_current_max_z = block.blk_current_max_z;
        block2.blk_has_done_layout = block.blk_has_done_layout;
        // Each converted block is appended in the same position it held in the V9 table.
        result.blocks.Add(block2);
      }

      // Fields keep both fid_id and blk_id. The changed_fields rows that reference fid_id can then
      // find them after conversion.
      foreach (var field in rows.fields)
      {
        var field2 = new RepositoryV10.iea_fields_v();
        field2.fid_id = field.fid_id;
        field2.blk_id = field.blk_id;
        field2.fid_name = field.fid_name;
        field2.fid_internal_datatype = field.fid_internal_datatype;
        field2.fid_sync_back_flag = field.fid_sync_back_flag;
        field2.fid_expression_flag = field.fid_expression_flag;
        field2.fid_read_only_flag = field.fid_read_only_flag;
        field2.fid_default_value = field.fid_default_value;
        field2.fid_sorting_order = field.fid_sorting_order;
        field2.fid_list_source = field.fid_list_source;
        field2.fid_list_code_field = field.fid_list_code_field;
        field2.fid_list_value_field = field.fid_list_value_field;
        field2.fid_replace_column_expressions_flag = field.fid_replace_column_expressions_flag;
        field2.fid_expression_sync_back_field = field.fid_expression_sync_back_field;
        // Precision, scale and max length are copied directly. A null or zero in V9 remains the
        // same in V10.
        field2.fid_precision = field.fid_precision;
        field2.fid_scale = field.fid_scale;
        field2.fid_max_length = field.fid_max_length;
        field2.fid_expression = field.fid_expression;
        result.fields.Add(field2);
      }

      // Pending changes keep pce_id, pce_seq and blk_id, so their order and owning block survive
      // the conversion.
      foreach (var change in rows.pending_changes)
      {
        var change2 = new RepositoryV10.iea_pending_changes_v();
        change2.pce_id = change.pce_id;
        change2.pce_seq = change.pce_seq;
        change2.blk_id = change.blk_id;
        change2.pce_pk_value = change.pce_pk_value;
        change2.pce_transaction_last_updated = change.pce_transaction_last_updated;

        // The three actions are mapped by name. An action outside Delete, Insert and Update leaves
        // the V10 property unassigned.
        switch (change.pce_action)
        {
          case RepositoryV9.iea_pending_changes_vPce_action.Delete:
            change2.pce_action = RepositoryV10.iea_pending_changes_vPce_action.Delete;
            break;
          case RepositoryV9.iea_pending_changes_vPce_action.Insert:
            change2.pce_action = RepositoryV10.iea_pending_changes_vPce_action.Insert;
            break;
          case RepositoryV9.iea_pending_changes_vPce_action.Update:
            change2.pce_action = RepositoryV10.iea_pending_changes_vPce_action.Update;
            break;
        }

        // The first and last change timestamps and authors are carried over as they are, so the
        // change history is preserved.
        change2.pce_first_date_of_change = change.pce_first_date_of_change;
        change2.pce_first_changed_by = change.pce_first_changed_by;
        change2.pce_first_changed_on = change.pce_first_changed_on;
        change2.pce_last_date_of_change = change.pce_last_date_of_change;
        change2.pce_last_changed_by = change.pce_last_changed_by;
        change2.pce_last_changed_on = change.pce_last_changed_on;
        result.pending_changes.Add(change2);
      }

      // Each changed field links a field (fid_id) to a pending change (pce_id). Both ids were
      // copied unchanged above, so these links still resolve.
      foreach (var changed_field in rows.changed_fields)
      {
        var changed_field2 = new RepositoryV10.iea_changed_fields_v();
        changed_field2.cfd_id = changed_field.cfd_id;
        changed_field2.fid_id = changed_field.fid_id;
        changed_field2.pce_id = changed_field.pce_id;
        changed_field2.cfd_old_value = changed_field.cfd_old_value;
        changed_field2.cfd_new_value = changed_field.cfd_new_value;
        result.changed_fields.Add(changed_field2);
      }

      // Parameters keep mdl_id, and both the default and current values are copied, so a model's
      // current parameter values are not reset.
      foreach (var parameter in rows.parameters)
      {
        var parameter2 = new RepositoryV10.iea_parameters_v();
        parameter2.prr_id = parameter.prr_id;
        parameter2.mdl_id = parameter.mdl_id;
        parameter2.prr_code = parameter.prr_code;
        parameter2.prr_description = parameter.prr_description;
        parameter2.prr_default_value = parameter.prr_default_value;
        parameter2.prr_current_value = parameter.prr_current_value;
        result.parameters.Add(parameter2);
      }

      // Hooks need the most handling of any table: language mapping, content handling and a column
      // that V10 adds.
      foreach (var hook in rows.hooks)
      {
        var hook2 = new RepositoryV10.iea_hooks_v();
        hook2.hok_id = hook.hok_id;
        hook2.mdl_id = hook.mdl_id;
        hook2.hok_code = hook.hok_code;
        hook2.hok_load_order = hook.hok_load_order;
        hook2.hok_active_flag = hook.hok_active_flag;
        hook2.hok_description = hook.hok_description;

        // The language is mapped by name across CSHARP, IEASQL and VBNET. Any other value leaves
        // hok_language unassigned.
        switch (hook.hok_language)
        {
          case RepositoryV9.iea_hooks_vHok_language.CSHARP:
            hook2.hok_language = RepositoryV10.iea_hooks_vHok_language.CSHARP;
            break;
          case RepositoryV9.iea_hooks_vHok_language.IEASQL:
            hook2.hok_language = RepositoryV10.iea_hooks_vHok_language.IEASQL;
            break;
          case RepositoryV9.iea_hooks_vHok_language.VBNET:
            hook2.hok_language = RepositoryV10.iea_hooks_vHok_language.VBNET;
            break;
        }

        hook2.hok_definition = hook.hok_definition;
        hook2.hok_location_url = hook.hok_location_url;
        hook2.hok_checksum = hook.hok_checksum;
        hook2.hok_content = hook.hok_content;
        // The null check keeps Length from being read on missing content. A hook with no content
        // keeps null.
        if (hook2.hok_content != null)
        {
          // Who cares if it was compressed or not; depending on the 'compression' algorithm.
          if (hook2.hok_content.Length > 64)
            hook2.hok_content = Utility.Current.DecompressBytes(hook2.hok_content);
        }
        // The comment and file size come straight from the V9 row and are unaffected by the
        // content step above.
        hook2.hok_comment = hook.hok_comment;
        hook2.hok_file_size_bytes = hook.hok_file_size_bytes;

        // V9 has no counterpart for this column, so every converted hook gets false instead of a
        // value taken from the source row.
        hook2.hok_load_always_from_remote = false;
        result.hooks.Add(hook2);
      }

      // The caller receives a new data set. The V9 rows are only read here and are not modified,
      // apart from hook content arrays, which are shared by reference when left undecompressed.
      return result;
    }
  }
}
