/*
 * Builds a new version-8 repository from a version-7 one, copying each table in turn: models,
 * blocks, fields, pending changes, changed fields, parameters and hooks. Every v7 row becomes a
 * newly created v8 row that is filled column by column and appended to the matching v8 list, in
 * input order. Identifiers are copied unchanged, so the links between tables through mdl_id,
 * blk_id, fid_id and pce_id still match in the result. Enum columns are translated through
 * switches, because each version has its own enum types. Hook content is the only data whose form
 * changes: it is compressed, and a checksum and its uncompressed size are stored alongside it.
 */
using System.Diagnostics.CodeAnalysis;

using Draritix.Basics;
using Draritix.Producer.Control.RepositoryV8;

namespace Draritix.Producer.Control
{
  /// <summary>
  ///   Allows upgrade of the repository to the latest version.
  /// </summary>
  public static partial class RepositoryMigration
  {
    /// <summary>
    /// Only the hook section uses gs and xo, passing them to the checksum and compression helpers.
    /// The v7 repository and each of its seven lists must be non-null, or the foreach over them
    /// throws. The Add calls also need the lists of a freshly constructed iea_database_v to exist.
    /// </summary>
    private static iea_database_v FromV7ToV8(GlobalState gs, ExecutionOptions xo, RepositoryV7.iea_database_v p_repository_v7)
    {
      // The result starts empty, and the sections below fill it. No section looks up rows from
      // another, so they could run in any order without changing the contents.
      var r_repository_v8 = new iea_database_v();

      ///////////////////////////////////////////////////////////////
      // Models
      ///////////////////////////////////////////////////////////////
      foreach (var v7_iea_model in p_repository_v7.models)
      {
        // One v8 row is made for each v7 row, with no filtering or merging, so rows with duplicate
        // ids are carried over as duplicates.
        var v8_iea_model = new iea_models_v();

        // The model id is kept as it is, because blocks, parameters and hooks refer back to their
        // model by this value.
        v8_iea_model.mdl_id = v7_iea_model.mdl_id;
        v8_iea_model.mdl_code = v7_iea_model.mdl_code;
        v8_iea_model.mdl_name = v7_iea_model.mdl_name;
        v8_iea_model.mdl_version = v7_iea_model.mdl_version;
        v8_iea_model.mdl_description = v7_iea_model.mdl_description;
        v8_iea_model.mdl_copyright = v7_iea_model.mdl_copyright;
        v8_iea_model.mdl_comment = v7_iea_model.mdl_comment;
        v8_iea_model.mdl_company = v7_iea_model.mdl_company;
        v8_iea_model.mdl_author = v7_iea_model.mdl_author;
        // Both password columns are assigned directly from v7 to v8, with no conversion in
        // between.
        v8_iea_model.mdl_password_access = v7_iea_model.mdl_password_access;
        v8_iea_model.mdl_password_edit_model = v7_iea_model.mdl_password_edit_model;
        v8_iea_model.mdl_allow_changes_outside_blocks_flag = v7_iea_model.mdl_allow_changes_outside_blocks_flag;
        v8_iea_model.mdl_date_last_downloaded = v7_iea_model.mdl_date_last_downloaded;
        v8_iea_model.mdl_date_last_uploaded = v7_iea_model.mdl_date_last_uploaded;
        v8_iea_model.mdl_last_opened_by = v7_iea_model.mdl_last_opened_by;
        v8_iea_model.mdl_last_opened_on = v7_iea_model.mdl_last_opened_on;
        v8_iea_model.mdl_date_last_opened = v7_iea_model.mdl_date_last_opened;
        v8_iea_model.mdl_last_updated_by = v7_iea_model.mdl_last_updated_by;
        v8_iea_model.mdl_last_updated_on = v7_iea_model.mdl_last_updated_on;
        v8_iea_model.mdl_date_last_updated = v7_iea_model.mdl_date_last_updated;
        // Flags, dates and the "last opened/updated" audit columns are copied as stored, so the
        // migration itself leaves no trace in them.
        v8_iea_model.mdl_already_asked_for_parameters_flag = v7_iea_model.mdl_already_asked_for_parameters_flag;
        v8_iea_model.mdl_last_connection_name = v7_iea_model.mdl_last_connection_name;

        r_repository_v8.models.Add(v8_iea_model);
      }

      ///////////////////////////////////////////////////////////////
      // Blocks
      ///////////////////////////////////////////////////////////////
      foreach (var v7_iea_model in p_repository_v7.blocks)
      {
        var v8_iea_model = new iea_blocks_v();

        // The block id is kept so that fields, pending changes and blk_id_anchor_to in other
        // blocks still resolve to this block.
        v8_iea_model.blk_id = v7_iea_model.blk_id;
        v8_iea_model.mdl_id = v7_iea_model.mdl_id;
        v8_iea_model.blk_code = v7_iea_model.blk_code;
        v8_iea_model.blk_label_singular = v7_iea_model.blk_label_singular;
        v8_iea_model.blk_label_plural = v7_iea_model.blk_label_plural;
        // The download and upload orders are copied verbatim, so blocks keep their relative
        // sequence in v8.
        v8_iea_model.blk_download_order = v7_iea_model.blk_download_order;
        v8_iea_model.blk_upload_order = v7_iea_model.blk_upload_order;
        v8_iea_model.blk_select_business_object = v7_iea_model.blk_select_business_object;
        v8_iea_model.blk_select_clause = v7_iea_model.blk_select_clause;
        v8_iea_model.blk_select_filter_clause = v7_iea_model.blk_select_filter_clause;
        v8_iea_model.blk_select_ordering_clause = v7_iea_model.blk_select_ordering_clause;
        v8_iea_model.blk_primary_key_expression = v7_iea_model.blk_primary_key_expression;
        v8_iea_model.blk_transaction_expression = v7_iea_model.blk_transaction_expression;
        v8_iea_model.blk_layout_range = v7_iea_model.blk_layout_range;

        // Each v7 member maps to the v8 member with the same name, for example v7 group gives v8
        // group. There is no default branch, so a value outside none, overflow and group leaves
        // the v8 property at the initial value of the new object.
        switch (v7_iea_model.blk_repeat_columns_along)
        {
          case RepositoryV7.iea_blocks_vBlk_repeat_columns_along.none: v8_iea_model.blk_repeat_columns_along = iea_blocks_vBlk_repeat_columns_along.none; break;
          case RepositoryV7.iea_blocks_vBlk_repeat_columns_along.overflow: v8_iea_model.blk_repeat_columns_along = iea_blocks_vBlk_repeat_columns_along.overflow; break;
          case RepositoryV7.iea_blocks_vBlk_repeat_columns_along.group: v8_iea_model.blk_repeat_columns_along = iea_blocks_vBlk_repeat_columns_along.group; break;
        }
        // Only up and down are mapped. Any other value leaves the v8 direction at its initial
        // value.
        switch (v7_iea_model.blk_repeat_columns_direction)
        {
          case RepositoryV7.iea_blocks_vBlk_repeat_columns_direction.up: v8_iea_model.blk_repeat_columns_direction = iea_blocks_vBlk_repeat_columns_direction.up; break;
          case RepositoryV7.iea_blocks_vBlk_repeat_columns_direction.down: v8_iea_model.blk_repeat_columns_direction = iea_blocks_vBlk_repeat_columns_direction.down; break;
        }
        // This matches the column mapping above, with the same three members and the same
        // no-default behaviour.
        switch (v7_iea_model.blk_repeat_rows_along)
        {
          case RepositoryV7.iea_blocks_vBlk_repeat_rows_along.none: v8_iea_model.blk_repeat_rows_along = iea_blocks_vBlk_repeat_rows_along.none; break;
          case RepositoryV7.iea_blocks_vBlk_repeat_rows_along.overflow: v8_iea_model.blk_repeat_rows_along = iea_blocks_vBlk_repeat_rows_along.overflow; break;
          case RepositoryV7.iea_blocks_vBlk_repeat_rows_along.group: v8_iea_model.blk_repeat_rows_along = iea_blocks_vBlk_repeat_rows_along.group; break;
        }
        // Only left and right are mapped for the row direction. Any other value is left
        // unassigned.
        switch (v7_iea_model.blk_repeat_rows_direction)
        {
          case RepositoryV7.iea_blocks_vBlk_repeat_rows_direction.left: v8_iea_model.blk_repeat_rows_direction = iea_blocks_vBlk_repeat_rows_direction.left; break;
          case RepositoryV7.iea_blocks_vBlk_repeat_rows_direction.right: v8_iea_model.blk_repeat_rows_direction = iea_blocks_vBlk_repeat_rows_direction.right; break;
        }

        v8_iea_model.blk_active_flag = v7_iea_model.blk_active_flag;
        v8_iea_model.blk_allow_insert_flag = v7_iea_model.blk_allow_insert_flag;
        v8_iea_model.blk_allow_update_flag = v7_iea_model.blk_allow_update_flag;
        v8_iea_model.blk_allow_delete_flag = v7_iea_model.blk_allow_delete_flag;

        v8_iea_model.blk_fixed_position = v7_iea_model.blk_fixed_position;
        v8_iea_model.blk_start_position_x = v7_iea_model.blk_start_position_x;
        v8_iea_model.blk_start_position_y = v7_iea_model.blk_start_position_y;
        v8_iea_model.blk_start_position_z = v7_iea_model.blk_start_position_z;
        // This holds the id of another block. It stays valid because block ids are copied
        // unchanged above.
        v8_iea_model.blk_id_anchor_to = v7_iea_model.blk_id_anchor_to;

        // All eight corners are mapped by name: four for 2D and four with the "front" suffix. An
        // unlisted value leaves the v8 corner at its initial value.
        switch (v7_iea_model.blk_anchor_to_corner)
        {
          case RepositoryV7.iea_blocks_vBlk_anchor_to_corner.left_top: v8_iea_model.blk_anchor_to_corner = iea_blocks_vBlk_anchor_to_corner.left_top; break;
          case RepositoryV7.iea_blocks_vBlk_anchor_to_corner.right_top: v8_iea_model.blk_anchor_to_corner = iea_blocks_vBlk_anchor_to_corner.right_top; break;
          case RepositoryV7.iea_blocks_vBlk_anchor_to_corner.left_bottom: v8_iea_model.blk_anchor_to_corner = iea_blocks_vBlk_anchor_to_corner.left_bottom; break;
          case RepositoryV7.iea_blocks_vBlk_anchor_to_corner.right_bottom: v8_iea_model.blk_anchor_to_corner = iea_blocks_vBlk_anchor_to_corner.right_bottom; break;
          case RepositoryV7.iea_blocks_vBlk_anchor_to_corner.left_top_front: v8_iea_model.blk_anchor_to_corner = iea_blocks_vBlk_anchor_to_corner.left_top_front; break;
          case RepositoryV7.iea_blocks_vBlk_anchor_to_corner.right_top_front: v8_iea_model.blk_anchor_to_corner = iea_blocks_vBlk_anchor_to_corner.right_top_front; break;
          case RepositoryV7.iea_blocks_vBlk_anchor_to_corner.left_bottom_front: v8_iea_model.blk_anchor_to_corner = iea_blocks_vBlk_anchor_to_corner.left_bottom_front; break;
          case RepositoryV7.iea_blocks_vBlk_anchor_to_corner.right_bottom_front: v8_iea_model.blk_anchor_to_corner = iea_blocks_vBlk_anchor_to_corner.right_bottom_front; break;
        }
        // The anchor offsets, constraints and border widths are copied as three axes (x, y, z), or
        // as six faces for the borders.
        v8_iea_model.blk_anchor_offset_x = v7_iea_model.blk_anchor_offset_x;
        v8_iea_model.blk_anchor_offset_y = v7_iea_model.blk_anchor_offset_y;
        v8_iea_model.blk_anchor_offset_z = v7_iea_model.blk_anchor_offset_z;

        v8_iea_model.blk_constrain_min_x = v7_iea_model.blk_constrain_min_x;
        v8_iea_model.blk_constrain_max_x = v7_iea_model.blk_constrain_max_x;
        v8_iea_model.blk_constrain_min_y = v7_iea_model.blk_constrain_min_y;
        v8_iea_model.blk_constrain_max_y = v7_iea_model.blk_constrain_max_y;
        v8_iea_model.blk_constrain_min_z = v7_iea_model.blk_constrain_min_z;
        v8_iea_model.blk_constrain_max_z = v7_iea_model.blk_constrain_max_z;

        v8_iea_model.blk_border_width_left = v7_iea_model.blk_border_width_left;
        v8_iea_model.blk_border_width_right = v7_iea_model.blk_border_width_right;
        v8_iea_model.blk_border_width_top = v7_iea_model.blk_border_width_top;
        v8_iea_model.blk_border_width_bottom = v7_iea_model.blk_border_width_bottom;
        v8_iea_model.blk_border_width_front = v7_iea_model.blk_border_width_front;
        v8_iea_model.blk_border_width_behind = v7_iea_model.blk_border_width_behind;

        v8_iea_model.blk_comment = v7_iea_model.blk_comment;
        v8_iea_model.blk_named_range_data = v7_iea_model.blk_named_range_data;
        v8_iea_model.blk_named_range_border = v7_iea_model.blk_named_range_border;
        // The last transaction seen is copied as it is, so any comparison against newer
        // transactions continues from the same point after migration.
        v8_iea_model.blk_last_transaction_seen = v7_iea_model.blk_last_transaction_seen;

        // The current extents and blk_has_done_layout are copied rather than cleared, so each v8
        // block carries the v7 layout state unchanged.
        v8_iea_model.blk_current_min_x = v7_iea_model.blk_current_min_x;
        v8_iea_model.blk_current_max_x = v7_iea_model.blk_current_max_x;
        v8_iea_model.blk_current_min_y = v7_iea_model.blk_current_min_y;
        v8_iea_model.blk_current_max_y = v7_iea_model.blk_current_max_y;
        v8_iea_model.blk_current_min_z = v7_iea_model.blk_current_min_z;
        v8_iea_model.blk_current_max_z = v7_iea_model.blk_current_max_z;
        v8_iea_model.blk_has_done_layout = v7_iea_model.blk_has_done_layout;

        r_repository_v8.blocks.Add(v8_iea_model);
      }

      ///////////////////////////////////////////////////////////////
      // Fields
      ///////////////////////////////////////////////////////////////
      foreach (var v7_iea_model in p_repository_v7.fields)
      {
        var v8_iea_model = new iea_fields_v();

        v8_iea_model.fid_id = v7_iea_model.fid_id;
        // blk_id links the field to its block, and fid_id is what changed_fields point to.
        v8_iea_model.blk_id = v7_iea_model.blk_id;
        v8_iea_model.fid_name = v7_iea_model.fid_name;
        v8_iea_model.fid_internal_datatype = v7_iea_model.fid_internal_datatype;
        v8_iea_model.fid_sync_back_flag = v7_iea_model.fid_sync_back_flag;
        v8_iea_model.fid_expression_flag = v7_iea_model.fid_expression_flag;
        v8_iea_model.fid_read_only_flag = v7_iea_model.fid_read_only_flag;
        v8_iea_model.fid_default_value = v7_iea_model.fid_default_value;
        v8_iea_model.fid_sorting_order = v7_iea_model.fid_sorting_order;
        v8_iea_model.fid_list_source = v7_iea_model.fid_list_source;
        v8_iea_model.fid_list_code_field = v7_iea_model.fid_list_code_field;
        v8_iea_model.fid_list_value_field = v7_iea_model.fid_list_value_field;
        // The column-expression and sync-back settings are copied together, so their pairing stays
        // the same in v8.
        v8_iea_model.fid_replace_column_expressions_flag = v7_iea_model.fid_replace_column_expressions_flag;
        v8_iea_model.fid_expression_sync_back_field = v7_iea_model.fid_expression_sync_back_field;
        // Precision, scale and max length are copied unchanged, with no range checks.
        v8_iea_model.fid_precision = v7_iea_model.fid_precision;
        v8_iea_model.fid_scale = v7_iea_model.fid_scale;
        v8_iea_model.fid_max_length = v7_iea_model.fid_max_length;

        r_repository_v8.fields.Add(v8_iea_model);
      }

      ///////////////////////////////////////////////////////////////
      // Pending Changes
      ///////////////////////////////////////////////////////////////
      foreach (var v7_iea_model in p_repository_v7.pending_changes)
      {
        var v8_iea_model = new iea_pending_changes_v();

        // pce_id is kept so that changed_fields rows can still attach to this pending change.
        v8_iea_model.pce_id = v7_iea_model.pce_id;
        v8_iea_model.pce_seq = v7_iea_model.pce_seq;
        v8_iea_model.blk_id = v7_iea_model.blk_id;
        v8_iea_model.pce_pk_value = v7_iea_model.pce_pk_value;
        // The transaction stamp and the primary-key value identify the record that is changed.
        // Both are copied without conversion.
        v8_iea_model.pce_transaction_last_updated = v7_iea_model.pce_transaction_last_updated;

        // update, delete and insert map by name. Without a default branch, any other value leaves
        // the v8 action at the initial value of the new object.
        switch (v7_iea_model.pce_action)
        {
          case RepositoryV7.iea_pending_changes_vPce_action.update: v8_iea_model.pce_action = iea_pending_changes_vPce_action.update; break;
          case RepositoryV7.iea_pending_changes_vPce_action.delete: v8_iea_model.pce_action = iea_pending_changes_vPce_action.delete; break;
          case RepositoryV7.iea_pending_changes_vPce_action.insert: v8_iea_model.pce_action = iea_pending_changes_vPce_action.insert; break;
        }

        // The first and last change timestamps, users and machines are copied as is, so the
        // history of the pending change survives the upgrade.
        v8_iea_model.pce_first_date_of_change = v7_iea_model.pce_first_date_of_change;
        v8_iea_model.pce_first_changed_by = v7_iea_model.pce_first_changed_by;
        v8_iea_model.pce_first_changed_on = v7_iea_model.pce_first_changed_on;
        v8_iea_model.pce_last_date_of_change = v7_iea_model.pce_last_date_of_change;
        v8_iea_model.pce_last_changed_by = v7_iea_model.pce_last_changed_by;
        v8_iea_model.pce_last_changed_on = v7_iea_model.pce_last_changed_on;

        r_repository_v8.pending_changes.Add(v8_iea_model);
      }

      ///////////////////////////////////////////////////////////////
      // Changed Fields
      ///////////////////////////////////////////////////////////////
      foreach (var v7_iea_model in p_repository_v7.changed_fields)
      {
        var v8_iea_model = new iea_changed_fields_v();

        // Each changed field refers to both a field (fid_id) and a pending change (pce_id). Both
        // ids are preserved by the earlier sections.
        v8_iea_model.cfd_id = v7_iea_model.cfd_id;
        v8_iea_model.fid_id = v7_iea_model.fid_id;
        v8_iea_model.pce_id = v7_iea_model.pce_id;
        // The old and new values are copied without conversion.
        v8_iea_model.cfd_old_value = v7_iea_model.cfd_old_value;
        v8_iea_model.cfd_new_value = v7_iea_model.cfd_new_value;

        r_repository_v8.changed_fields.Add(v8_iea_model);
      }

      ///////////////////////////////////////////////////////////////
      // Parameters
      ///////////////////////////////////////////////////////////////
      foreach (var v7_iea_model in p_repository_v7.parameters)
      {
        var v8_iea_model = new iea_parameters_v();

        // Parameters belong to a model through mdl_id. Both the default and the current value are
        // carried over.
        v8_iea_model.prr_id = v7_iea_model.prr_id;
        v8_iea_model.mdl_id = v7_iea_model.mdl_id;
        v8_iea_model.prr_code = v7_iea_model.prr_code;
        v8_iea_model.prr_description = v7_iea_model.prr_description;
        v8_iea_model.prr_default_value = v7_iea_model.prr_default_value;
        v8_iea_model.prr_current_value = v7_iea_model.prr_current_value;

        r_repository_v8.parameters.Add(v8_iea_model);
      }

      ///////////////////////////////////////////////////////////////
      // Hooks
      ///////////////////////////////////////////////////////////////
      foreach (var v7_iea_model in p_repository_v7.hooks)
      {
        var v8_iea_model = new iea_hooks_v();

        // hok_load_order is copied, so hooks keep their relative loading sequence.
        v8_iea_model.hok_id = v7_iea_model.hok_id;
        v8_iea_model.mdl_id = v7_iea_model.mdl_id;
        v8_iea_model.hok_code = v7_iea_model.hok_code;
        v8_iea_model.hok_load_order = v7_iea_model.hok_load_order;
        v8_iea_model.hok_active_flag = v7_iea_model.hok_active_flag;
        v8_iea_model.hok_description = v7_iea_model.hok_description;

        // dotnet, R and plsql map by name. Any other value leaves the v8 language at its initial
        // value.
        switch (v7_iea_model.hok_language)
        {
          case RepositoryV7.iea_hooks_vHok_language.dotnet: v8_iea_model.hok_language = iea_hooks_vHok_language.dotnet; break;
          case RepositoryV7.iea_hooks_vHok_language.R: v8_iea_model.hok_language = iea_hooks_vHok_language.R; break;
          case RepositoryV7.iea_hooks_vHok_language.plsql: v8_iea_model.hok_language = iea_hooks_vHok_language.plsql; break;
        }

        v8_iea_model.hok_definition = v7_iea_model.hok_definition;
        v8_iea_model.hok_location_url = v7_iea_model.hok_location_url;

        // Null content and an empty array are treated the same and take the else branch. For
        // example, a 1,000-byte content produces a checksum of those 1,000 bytes, a compressed
        // array, and hok_filesize 1000.
        if (v7_iea_model.hok_content != null && v7_iea_model.hok_content.Length > 0)
        {
          // The checksum is computed on the uncompressed v7 bytes before compression. Anything
          // that checks it has to decompress hok_content first.
          v8_iea_model.hok_checksum = Encryption.DetermineChecksum(gs, xo, v7_iea_model.hok_content);
          // The raw bytes are replaced by the output of CompressBytes, called with the setting 5.
          v8_iea_model.hok_content = CompressionUtility.CompressBytes(gs, xo, v7_iea_model.hok_content, 5);
          // The size recorded is the length of the v7 bytes, so it is the uncompressed size, not
          // the length of what is stored in hok_content.
          v8_iea_model.hok_filesize = v7_iea_model.hok_content.Length;
        }
        else
        {
          // With no content, the checksum and content are both set explicitly to null and the size
          // to 0.
          v8_iea_model.hok_checksum = null;
          v8_iea_model.hok_content = null;
          v8_iea_model.hok_filesize = 0;
        }

        v8_iea_model.hok_comment = v7_iea_model.hok_comment;

        r_repository_v8.hooks.Add(v8_iea_model);
      }

      // The returned repository holds only new row objects. Byte arrays, strings and other
      // reference values are assigned directly from v7, except hook content, which is replaced by
      // its compressed form.
      return r_repository_v8;
    }
  }
}
