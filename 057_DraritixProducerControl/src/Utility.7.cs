/*
 * Converts a repository database object from the RepositoryV6 shape into the RepositoryV7 shape,
 * so data saved under the older schema can be used with the newer types. One private method builds
 * an empty V7 database and walks the V6 collections in a fixed order: models, blocks, fields,
 * pending changes, changed fields, parameters and hooks. For each source row it creates a new V7
 * row, copies members one by one, and adds it to the matching V7 collection. Enum members are
 * translated case by case by name, because the V6 and V7 enum types are distinct. The new object
 * is built and returned without assigning anything back into the V6 input.
 */
using System.Windows.Forms;

using Draritix.Producer.Control.RepositoryV7;
using Draritix.Producer.Windows.Forms;

using iea_changed_fields_v=Draritix.Producer.Control.RepositoryV7.iea_changed_fields_v;
using iea_pending_changes_v=Draritix.Producer.Control.RepositoryV7.iea_pending_changes_v;
using Application=System.Windows.Forms.Application;
using iea_blocks_v=Draritix.Producer.Control.RepositoryV7.iea_blocks_v;

namespace Draritix.Producer.Control
{
  public partial class Utility : UtilityBase
  {
    /// <summary>
    /// Builds the V7 database by copying each V6 row into a new V7 row, keeping every id value
    /// unchanged. Because ids are kept, cross-references between tables still line up after
    /// conversion. For example, a block with mdl_id 3 still points at the converted model whose
    /// mdl_id is 3. No keys are renumbered and no rows are filtered out, so duplicate or dangling
    /// ids in the input reach the output as they are. Enumerating a null collection on x throws
    /// NullReferenceException, and the partly built result is then lost.
    /// </summary>
    private iea_database_v ConvertDatabase3(RepositoryV6.iea_database_v x)
    {
      // The target collections are filled only through Add, so the order of rows in each V7 list
      // matches the order of the V6 list.
      iea_database_v y = new iea_database_v();

      // Model rows carry access and edit passwords and last-opened and last-updated metadata; all
      // of them are copied as they are, with no change of format.
      foreach (RepositoryV6.iea_models_v i_mdl in x.models)
      {
        iea_models_v c_mdl = new iea_models_v();
        c_mdl.mdl_id = i_mdl.mdl_id;
        c_mdl.mdl_code = i_mdl.mdl_code;
        c_mdl.mdl_name = i_mdl.mdl_name;
        c_mdl.mdl_version = i_mdl.mdl_version;
        c_mdl.mdl_description = i_mdl.mdl_description;
        c_mdl.mdl_copyright = i_mdl.mdl_copyright;
        c_mdl.mdl_comment = i_mdl.mdl_comment;
        c_mdl.mdl_company = i_mdl.mdl_company;
        c_mdl.mdl_author = i_mdl.mdl_author;
        c_mdl.mdl_password_access = i_mdl.mdl_password_access;
        c_mdl.mdl_password_edit_model = i_mdl.mdl_password_edit_model;
        c_mdl.mdl_allow_changes_outside_blocks_flag = i_mdl.mdl_allow_changes_outside_blocks_flag;
        c_mdl.mdl_date_last_downloaded = i_mdl.mdl_date_last_downloaded;
        c_mdl.mdl_date_last_uploaded = i_mdl.mdl_date_last_uploaded;
        c_mdl.mdl_last_opened_by = i_mdl.mdl_last_opened_by;
        c_mdl.mdl_last_opened_on = i_mdl.mdl_last_opened_on;
        c_mdl.mdl_date_last_opened = i_mdl.mdl_date_last_opened;
        c_mdl.mdl_last_updated_by = i_mdl.mdl_last_updated_by;
        c_mdl.mdl_last_updated_on = i_mdl.mdl_last_updated_on;
        c_mdl.mdl_date_last_updated = i_mdl.mdl_date_last_updated;
        c_mdl.mdl_already_asked_for_parameters_flag = i_mdl.mdl_already_asked_for_parameters_flag;
        c_mdl.mdl_last_connection_name = i_mdl.mdl_last_connection_name;
        y.models.Add(c_mdl);
      }

      // Block rows refer to their model through mdl_id and may refer to another block through
      // blk_id_anchor_to; both are plain id copies.
      foreach (RepositoryV6.iea_blocks_v i_blk in x.blocks)
      {
        iea_blocks_v c_blk = new iea_blocks_v();
        c_blk.blk_id = i_blk.blk_id;
        c_blk.mdl_id = i_blk.mdl_id;
        c_blk.blk_code = i_blk.blk_code;
        c_blk.blk_label_singular = i_blk.blk_label_singular;
        c_blk.blk_label_plural = i_blk.blk_label_plural;
        c_blk.blk_download_order = i_blk.blk_download_order;
        c_blk.blk_upload_order = i_blk.blk_upload_order;
        c_blk.blk_select_business_object = i_blk.blk_select_business_object;
        c_blk.blk_select_clause = i_blk.blk_select_clause;
        c_blk.blk_select_filter_clause = i_blk.blk_select_filter_clause;
        c_blk.blk_select_ordering_clause = i_blk.blk_select_ordering_clause;
        // The source member blk_primary_key feeds the target member blk_primary_key_expression, so
        // the two schemas use different names for this value.
        c_blk.blk_primary_key_expression = i_blk.blk_primary_key;
        c_blk.blk_transaction_expression = i_blk.blk_transaction_expression;
        c_blk.blk_layout_range = i_blk.blk_layout_range;

        // Only Bottom, Left and Right are mapped. Any other source value leaves
        // blk_repeat_columns_along at whatever a new V7 block starts with, and no error is raised.
        switch (i_blk.blk_repeat_columns_along)
        {
          case RepositoryV6.iea_blocks_vBlk_repeat_columns_along.Bottom:
            c_blk.blk_repeat_columns_along = iea_blocks_vBlk_repeat_columns_along.Bottom;
            break;
          case RepositoryV6.iea_blocks_vBlk_repeat_columns_along.Left:
            c_blk.blk_repeat_columns_along = iea_blocks_vBlk_repeat_columns_along.Left;
            break;
          case RepositoryV6.iea_blocks_vBlk_repeat_columns_along.Right:
            c_blk.blk_repeat_columns_along = iea_blocks_vBlk_repeat_columns_along.Right;
            break;
        }

        // Only Down and Up are mapped for the column direction; an unmatched source value leaves
        // the target member at its starting value.
        switch (i_blk.blk_repeat_columns_direction)
        {
          case RepositoryV6.iea_blocks_vBlk_repeat_columns_direction.Down:
            c_blk.blk_repeat_columns_direction = iea_blocks_vBlk_repeat_columns_direction.Down;
            break;
          case RepositoryV6.iea_blocks_vBlk_repeat_columns_direction.Up:
            c_blk.blk_repeat_columns_direction = iea_blocks_vBlk_repeat_columns_direction.Up;
            break;
        }

        // Row repetition uses the same three-way mapping as columns: Bottom, Left and Right.
        switch (i_blk.blk_repeat_rows_along)
        {
          case RepositoryV6.iea_blocks_vBlk_repeat_rows_along.Bottom:
            c_blk.blk_repeat_rows_along = iea_blocks_vBlk_repeat_rows_along.Bottom;
            break;
          case RepositoryV6.iea_blocks_vBlk_repeat_rows_along.Left:
            c_blk.blk_repeat_rows_along = iea_blocks_vBlk_repeat_rows_along.Left;
            break;
          case RepositoryV6.iea_blocks_vBlk_repeat_rows_along.Right:
            c_blk.blk_repeat_rows_along = iea_blocks_vBlk_repeat_rows_along.Right;
            break;
        }

        // As with columns, only Down and Up are translated for the row direction.
        switch (i_blk.blk_repeat_rows_direction)
        {
          case RepositoryV6.iea_blocks_vBlk_repeat_rows_direction.Down:
            c_blk.blk_repeat_rows_direction = iea_blocks_vBlk_repeat_rows_direction.Down;
            break;
          case RepositoryV6.iea_blocks_vBlk_repeat_rows_direction.Up:
            c_blk.blk_repeat_rows_direction = iea_blocks_vBlk_repeat_rows_direction.Up;
            break;
        }

        // These flags control whether a block is active and whether it allows insert, update and
        // delete; they are copied unchanged.
        c_blk.blk_active_flag = i_blk.blk_active_flag;
        c_blk.blk_allow_insert_flag = i_blk.blk_allow_insert_flag;
        c_blk.blk_allow_update_flag = i_blk.blk_allow_update_flag;
        c_blk.blk_allow_delete_flag = i_blk.blk_allow_delete_flag;
        c_blk.blk_fixed_position = i_blk.blk_fixed_position;
        c_blk.blk_start_position_x = i_blk.blk_start_position_x;
        c_blk.blk_start_position_y = i_blk.blk_start_position_y;
        c_blk.blk_start_position_z = i_blk.blk_start_position_z;
        // This is an id of another block, not an object reference, so the link only resolves if
        // that block is also among the converted blocks.
        c_blk.blk_id_anchor_to = i_blk.blk_id_anchor_to;
        // Nine corner values are mapped by name; any other source value leaves the target at its
        // starting value.
        switch (i_blk.blk_anchor_to_corner)
        {
          case RepositoryV6.iea_blocks_vBlk_anchor_to_corner.BottomLeft:
            c_blk.blk_anchor_to_corner = iea_blocks_vBlk_anchor_to_corner.BottomLeft;
            break;
          case RepositoryV6.iea_blocks_vBlk_anchor_to_corner.BottomRight:
            c_blk.blk_anchor_to_corner = iea_blocks_vBlk_anchor_to_corner.BottomRight;
            break;
          case RepositoryV6.iea_blocks_vBlk_anchor_to_corner.Center:
            c_blk.blk_anchor_to_corner = iea_blocks_vBlk_anchor_to_corner.Center;
            break;
          case RepositoryV6.iea_blocks_vBlk_anchor_to_corner.Left:
            c_blk.blk_anchor_to_corner = iea_blocks_vBlk_anchor_to_corner.Left;
            break;
          case RepositoryV6.iea_blocks_vBlk_anchor_to_corner.Right:
            c_blk.blk_anchor_to_corner = iea_blocks_vBlk_anchor_to_corner.Right;
            break;
          case RepositoryV6.iea_blocks_vBlk_anchor_to_corner.TopLeft:
            c_blk.blk_anchor_to_corner = iea_blocks_vBlk_anchor_to_corner.TopLeft;
            break;
          case RepositoryV6.iea_blocks_vBlk_anchor_to_corner.TopRight:
            c_blk.blk_anchor_to_corner = iea_blocks_vBlk_anchor_to_corner.TopRight;
            break;
          case RepositoryV6.iea_blocks_vBlk_anchor_to_corner.Top:
            c_blk.blk_anchor_to_corner = iea_blocks_vBlk_anchor_to_corner.Top;
            break;
          case RepositoryV6.iea_blocks_vBlk_anchor_to_corner.Bottom:
            c_blk.blk_anchor_to_corner = iea_blocks_vBlk_anchor_to_corner.Bottom;
            break;
        }
        // Anchor offsets and the min/max constraints on each axis are copied as raw values, so any
        // min greater than max in the source stays that way.
        c_blk.blk_anchor_offset_x = i_blk.blk_anchor_offset_x;
        c_blk.blk_anchor_offset_y = i_blk.blk_anchor_offset_y;
        c_blk.blk_anchor_offset_z = i_blk.blk_anchor_offset_z;
        c_blk.blk_constrain_min_x = i_blk.blk_constrain_min_x;
        c_blk.blk_constrain_max_x = i_blk.blk_constrain_max_x;
        c_blk.blk_constrain_min_y = i_blk.blk_constrain_min_y;
        c_blk.blk_constrain_max_y = i_blk.blk_constrain_max_y;
        c_blk.blk_constrain_min_z = i_blk.blk_constrain_min_z;
        c_blk.blk_constrain_max_z = i_blk.blk_constrain_max_z;
        c_blk.blk_border_width_left = i_blk.blk_border_width_left;
        c_blk.blk_border_width_right = i_blk.blk_border_width_right;
        c_blk.blk_border_width_top = i_blk.blk_border_width_top;
        c_blk.blk_border_width_bottom = i_blk.blk_border_width_bottom;
        c_blk.blk_border_width_front = i_blk.blk_border_width_front;
        c_blk.blk_border_width_behind = i_blk.blk_border_width_behind;
        c_blk.blk_comment = i_blk.blk_comment;
        c_blk.blk_named_range_data = i_blk.blk_named_range_data;
        c_blk.blk_named_range_border = i_blk.blk_named_range_border;
        // The last transaction seen, the current extents and blk_has_done_layout are copied
        // together. As a result, the converted block keeps the same recorded layout state that it
        // had before conversion.
        c_blk.blk_last_transaction_seen = i_blk.blk_last_transaction_seen;
        c_blk.blk_current_min_x = i_blk.blk_current_min_x;
        c_blk.blk_current_max_x = i_blk.blk_current_max_x;
        c_blk.blk_current_min_y = i_blk.blk_current_min_y;
        c_blk.blk_current_max_y = i_blk.blk_current_max_y;
        c_blk.blk_current_min_z = i_blk.blk_current_min_z;
        c_blk.blk_current_max_z = i_blk.blk_current_max_z;
        c_blk.blk_has_done_layout = i_blk.blk_has_done_layout;
        y.blocks.Add(c_blk);
      }

      // Each field is tied to its block through blk_id, and fid_id is preserved because
      // changed_fields rows refer to fields by this id.
      foreach (RepositoryV6.iea_fields_v i_fld in x.fields)
      {
        iea_fields_v c_fld = new iea_fields_v();
        c_fld.fid_id = i_fld.fid_id;
        c_fld.blk_id = i_fld.blk_id;
        c_fld.fid_name = i_fld.fid_name;
        c_fld.fid_internal_datatype = i_fld.fid_internal_datatype;
        c_fld.fid_sync_back_flag = i_fld.fid_sync_back_flag;
        c_fld.fid_expression_flag = i_fld.fid_expression_flag;
        c_fld.fid_read_only_flag = i_fld.fid_read_only_flag;
        c_fld.fid_default_value = i_fld.fid_default_value;
        c_fld.fid_sorting_order = i_fld.fid_sorting_order;
        c_fld.fid_list_source = i_fld.fid_list_source;
        c_fld.fid_list_code_field = i_fld.fid_list_code_field;
        c_fld.fid_list_value_field = i_fld.fid_list_value_field;
        c_fld.fid_replace_column_expressions_flag = i_fld.fid_replace_column_expressions_flag;
        c_fld.fid_expression_sync_back_field = i_fld.fid_expression_sync_back_field;
        // Precision, scale and max length are not read from the source; every converted field gets
        // null for all three.
        c_fld.fid_precision = null;
        c_fld.fid_scale = null;
        c_fld.fid_max_length = null;
        y.fields.Add(c_fld);
      }

      // Pending changes link to a block through blk_id and hold the primary-key value of the
      // affected record, so they stay meaningful only while both ids are kept.
      foreach (RepositoryV6.iea_pending_changes_v i_pce in x.pending_changes)
      {
        iea_pending_changes_v c_pce = new iea_pending_changes_v();
        c_pce.pce_id = i_pce.pce_id;
        c_pce.pce_seq = i_pce.pce_seq;
        c_pce.blk_id = i_pce.blk_id;
        c_pce.pce_pk_value = i_pce.pce_pk_value;
        c_pce.pce_transaction_last_updated = i_pce.pce_transaction_last_updated;
        // Delete, Insert and Update are translated by name. Any other source value leaves
        // pce_action at the starting value of a new V7 row.
        switch (i_pce.pce_action)
        {
          case RepositoryV6.iea_pending_changes_vPce_action.Delete:
            c_pce.pce_action = iea_pending_changes_vPce_action.Delete;
            break;
          case RepositoryV6.iea_pending_changes_vPce_action.Insert:
            c_pce.pce_action = iea_pending_changes_vPce_action.Insert;
            break;
          case RepositoryV6.iea_pending_changes_vPce_action.Update:
            c_pce.pce_action = iea_pending_changes_vPce_action.Update;
            break;
        }
        // Both the first and the last change stamp (date, by, on) are copied, so the span of edits
        // on a pending change is kept.
        c_pce.pce_first_date_of_change = i_pce.pce_first_date_of_change;
        c_pce.pce_first_changed_by = i_pce.pce_first_changed_by;
        c_pce.pce_first_changed_on = i_pce.pce_first_changed_on;
        c_pce.pce_last_date_of_change = i_pce.pce_last_date_of_change;
        c_pce.pce_last_changed_by = i_pce.pce_last_changed_by;
        c_pce.pce_last_changed_on = i_pce.pce_last_changed_on;

        y.pending_changes.Add(c_pce);
      }

      // Each changed-field row points at both a field (fid_id) and a pending change (pce_id). Old
      // and new values are copied without conversion.
      foreach (RepositoryV6.iea_changed_fields_v i_cfd in x.changed_fields)
      {
        iea_changed_fields_v c_cfd = new iea_changed_fields_v();
        c_cfd.cfd_id = i_cfd.cfd_id;
        c_cfd.fid_id = i_cfd.fid_id;
        c_cfd.pce_id = i_cfd.pce_id;
        c_cfd.cfd_old_value = i_cfd.cfd_old_value;
        c_cfd.cfd_new_value = i_cfd.cfd_new_value;
        y.changed_fields.Add(c_cfd);
      }

      // Parameters belong to a model through mdl_id; both the default and the current value are
      // copied, so values entered earlier are kept.
      foreach (RepositoryV6.iea_parameters_v i_prr in x.parameters)
      {
        iea_parameters_v c_prr = new iea_parameters_v();
        c_prr.prr_id = i_prr.prr_id;
        c_prr.mdl_id = i_prr.mdl_id;
        c_prr.prr_code = i_prr.prr_code;
        c_prr.prr_description = i_prr.prr_description;
        c_prr.prr_default_value = i_prr.prr_default_value;
        c_prr.prr_current_value = i_prr.prr_current_value;
        y.parameters.Add(c_prr);
      }

      // Hooks belong to a model, and hok_load_order and hok_active_flag are copied, so the order
      // and set of active hooks stay the same.
      foreach (RepositoryV6.iea_hooks_v i_hok in x.hooks)
      {
        iea_hooks_v c_hok = new iea_hooks_v();
        c_hok.hok_id = i_hok.hok_id;
        c_hok.mdl_id = i_hok.mdl_id;
        c_hok.hok_code = i_hok.hok_code;
        c_hok.hok_load_order = i_hok.hok_load_order;
        c_hok.hok_active_flag = i_hok.hok_active_flag;
        c_hok.hok_description = i_hok.hok_description;
        // CS, EXE and BAT are the language values that are mapped; any other source value leaves
        // hok_language at its starting value.
        switch (i_hok.hok_language)
        {
          case RepositoryV6.iea_hooks_vHok_language.CS:
            c_hok.hok_language = iea_hooks_vHok_language.CS;
            break;
          case RepositoryV6.iea_hooks_vHok_language.EXE:
            c_hok.hok_language = iea_hooks_vHok_language.EXE;
            break;
          case RepositoryV6.iea_hooks_vHok_language.BAT:
            c_hok.hok_language = iea_hooks_vHok_language.BAT;
            break;
        }
        // The definition, location URL and content of a hook are copied as they are, with no check
        // that the URL can be reached or that the content is valid.
        c_hok.hok_definition = i_hok.hok_definition;
        c_hok.hok_location_url = i_hok.hok_location_url;
        c_hok.hok_content = i_hok.hok_content;
        c_hok.hok_comment = i_hok.hok_comment;

        y.hooks.Add(c_hok);
      }

      // The caller receives a separate V7 object; the V6 database x is only read here.
      return y;
    }
  };
}
