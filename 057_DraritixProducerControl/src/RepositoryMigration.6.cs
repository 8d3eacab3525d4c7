/*
 * Converts an in-memory version 6 repository database into a freshly built version 7 one, one
 * table at a time, by creating a new V7 record for every V6 row and appending it to the matching
 * V7 list. Seven collections are handled in turn: models, blocks, fields, pending changes, changed
 * fields, parameters and hooks, each kept in its source order. Most columns are assigned directly.
 * Enum columns are translated member by member because the V6 and V7 enums are distinct types, the
 * block primary key moves to a differently named V7 column, and three field columns are set to
 * null. No row is filtered, merged or renumbered, so every identifier and cross-reference between
 * rows survives unchanged.
 */
namespace Draritix.Producer.Control
{
  using Draritix.Basics;

  public static partial class RepositoryMigration
  {
    /// <summary>
    /// Migrate the version 6 of the database repository to version 7.
    /// </summary>
    private static Draritix.Producer.Control.RepositoryV7.iea_database_v MigrateRepository(
        GlobalState globalState,
        ExecutionOptions executionOptions,
        Draritix.Producer.Control.RepositoryV6.iea_database_v iea_database_v6)
    {
      // The new database must come out of its constructor with all seven lists already created,
      // because every loop below only calls Add on them.
      Draritix.Producer.Control.RepositoryV7.iea_database_v result = new Draritix.Producer.Control.RepositoryV7.iea_database_v();

      // Each V6 collection must be non-null, since a foreach over null throws
      // NullReferenceException; an empty collection simply yields an empty V7 list. Model columns
      // match one to one, and mdl_id is kept so that blocks, parameters and hooks referring to it
      // still match.
      foreach (Draritix.Producer.Control.RepositoryV6.iea_models_v iea_models_v in iea_database_v6.models) {
        Draritix.Producer.Control.RepositoryV7.iea_models_v record = new Draritix.Producer.Control.RepositoryV7.iea_models_v();
        record.mdl_id = iea_models_v.mdl_id;
        record.mdl_code = iea_models_v.mdl_code;
        record.mdl_name = iea_models_v.mdl_name;
        record.mdl_version = iea_models_v.mdl_version;
        record.mdl_description = iea_models_v.mdl_description;
        record.mdl_copyright = iea_models_v.mdl_copyright;
        record.mdl_comment = iea_models_v.mdl_comment;
        record.mdl_company = iea_models_v.mdl_company;
        record.mdl_author = iea_models_v.mdl_author;
        record.mdl_password_access = iea_models_v.mdl_password_access;
        record.mdl_password_edit_model = iea_models_v.mdl_password_edit_model;
        record.mdl_allow_changes_outside_blocks_flag = iea_models_v.mdl_allow_changes_outside_blocks_flag;
        record.mdl_date_last_downloaded = iea_models_v.mdl_date_last_downloaded;
        record.mdl_date_last_uploaded = iea_models_v.mdl_date_last_uploaded;
        record.mdl_last_opened_by = iea_models_v.mdl_last_opened_by;
        record.mdl_last_opened_on = iea_models_v.mdl_last_opened_on;
        record.mdl_date_last_opened = iea_models_v.mdl_date_last_opened;
        record.mdl_last_updated_by = iea_models_v.mdl_last_updated_by;
        record.mdl_last_updated_on = iea_models_v.mdl_last_updated_on;
        record.mdl_date_last_updated = iea_models_v.mdl_date_last_updated;
        record.mdl_already_asked_for_parameters_flag = iea_models_v.mdl_already_asked_for_parameters_flag;
        record.mdl_last_connection_name = iea_models_v.mdl_last_connection_name;
        result.models.Add(record);
      }

      // Blocks are copied in source order with blk_id and the owning mdl_id unchanged. No
      // identifier is regenerated anywhere in this method, so the order in which the tables are
      // migrated does not affect the references between them.
      foreach (Draritix.Producer.Control.RepositoryV6.iea_blocks_v iea_blocks_v in iea_database_v6.blocks) {
        Draritix.Producer.Control.RepositoryV7.iea_blocks_v record = new Draritix.Producer.Control.RepositoryV7.iea_blocks_v();
        record.blk_id = iea_blocks_v.blk_id;
        record.mdl_id = iea_blocks_v.mdl_id;
        record.blk_code = iea_blocks_v.blk_code;
        record.blk_label_singular = iea_blocks_v.blk_label_singular;
        record.blk_label_plural = iea_blocks_v.blk_label_plural;
        record.blk_download_order = iea_blocks_v.blk_download_order;
        record.blk_upload_order = iea_blocks_v.blk_upload_order;
        record.blk_select_business_object = iea_blocks_v.blk_select_business_object;
        record.blk_select_clause = iea_blocks_v.blk_select_clause;
        record.blk_select_filter_clause = iea_blocks_v.blk_select_filter_clause;
        record.blk_select_ordering_clause = iea_blocks_v.blk_select_ordering_clause;
        // The V6 column blk_primary_key lands in the V7 column blk_primary_key_expression; the
        // value itself passes through unchanged.
        record.blk_primary_key_expression = iea_blocks_v.blk_primary_key;
        record.blk_transaction_expression = iea_blocks_v.blk_transaction_expression;
        record.blk_layout_range = iea_blocks_v.blk_layout_range;

        // V6 and V7 each define their own enum for this column, so the value is mapped case by
        // case by member name. For example, V6 When_Extending_Vertically becomes V7
        // When_Extending_Vertically. A V6 value matching none of the cases raises no error and
        // leaves the V7 property at whatever the new record was constructed with.
        switch (iea_blocks_v.blk_repeat_columns_along) {
          case Draritix.Producer.Control.RepositoryV6.iea_blocks_vBlk_repeat_columns_along.no:
            record.blk_repeat_columns_along = Draritix.Producer.Control.RepositoryV7.iea_blocks_vBlk_repeat_columns_along.no;
            break;
          case Draritix.Producer.Control.RepositoryV6.iea_blocks_vBlk_repeat_columns_along.When_Extending_Vertically:
            record.blk_repeat_columns_along = Draritix.Producer.Control.RepositoryV7.iea_blocks_vBlk_repeat_columns_along.When_Extending_Vertically;
            break;
          case Draritix.Producer.Control.RepositoryV6.iea_blocks_vBlk_repeat_columns_along.When_Extending_Horizontally:
            record.blk_repeat_columns_along = Draritix.Producer.Control.RepositoryV7.iea_blocks_vBlk_repeat_columns_along.When_Extending_Horizontally;
            break;
        }

        // Only Right and Left are mapped for the column direction; any other value leaves the V7
        // property as constructed.
        switch (iea_blocks_v.blk_repeat_columns_direction) {
          case Draritix.Producer.Control.RepositoryV6.iea_blocks_vBlk_repeat_columns_direction.Right:
            record.blk_repeat_columns_direction = Draritix.Producer.Control.RepositoryV7.iea_blocks_vBlk_repeat_columns_direction.Right;
            break;
          case Draritix.Producer.Control.RepositoryV6.iea_blocks_vBlk_repeat_columns_direction.Left:
            record.blk_repeat_columns_direction = Draritix.Producer.Control.RepositoryV7.iea_blocks_vBlk_repeat_columns_direction.Left;
            break;
        }

        // The rows-along setting maps the same three members as the columns-along setting above:
        // no, When_Extending_Vertically and When_Extending_Horizontally.
        switch (iea_blocks_v.blk_repeat_rows_along) {
          case Draritix.Producer.Control.RepositoryV6.iea_blocks_vBlk_repeat_rows_along.no:
            record.blk_repeat_rows_along = Draritix.Producer.Control.RepositoryV7.iea_blocks_vBlk_repeat_rows_along.no;
            break;
          case Draritix.Producer.Control.RepositoryV6.iea_blocks_vBlk_repeat_rows_along.When_Extending_Vertically:
            record.blk_repeat_rows_along = Draritix.Producer.Control.RepositoryV7.iea_blocks_vBlk_repeat_rows_along.When_Extending_Vertically;
            break;
          case Draritix.Producer.Control.RepositoryV6.iea_blocks_vBlk_repeat_rows_along.When_Extending_Horizontally:
            record.blk_repeat_rows_along = Draritix.Producer.Control.RepositoryV7.iea_blocks_vBlk_repeat_rows_along.When_Extending_Horizontally;
            break;
        }

        // Row direction maps Down and Up; as with the other enums, an unmatched value is not
        // translated.
        switch (iea_blocks_v.blk_repeat_rows_direction) {
          case Draritix.Producer.Control.RepositoryV6.iea_blocks_vBlk_repeat_rows_direction.Down:
            record.blk_repeat_rows_direction = Draritix.Producer.Control.RepositoryV7.iea_blocks_vBlk_repeat_rows_direction.Down;
            break;
          case Draritix.Producer.Control.RepositoryV6.iea_blocks_vBlk_repeat_rows_direction.Up:
            record.blk_repeat_rows_direction = Draritix.Producer.Control.RepositoryV7.iea_blocks_vBlk_repeat_rows_direction.Up;
            break;
        }
        // Activity and insert, update and delete permission flags are carried over as they are, so
        // a block's editing rights do not change through migration.
        record.blk_active_flag = iea_blocks_v.blk_active_flag;
        record.blk_allow_insert_flag = iea_blocks_v.blk_allow_insert_flag;
        record.blk_allow_update_flag = iea_blocks_v.blk_allow_update_flag;
        record.blk_allow_delete_flag = iea_blocks_v.blk_allow_delete_flag;
        record.blk_fixed_position = iea_blocks_v.blk_fixed_position;
        record.blk_start_position_x = iea_blocks_v.blk_start_position_x;
        record.blk_start_position_y = iea_blocks_v.blk_start_position_y;
        record.blk_start_position_z = iea_blocks_v.blk_start_position_z;
        // blk_id_anchor_to holds another block's id and is copied as is. It stays consistent only
        // because every block keeps its own blk_id in this same loop.
        record.blk_id_anchor_to = iea_blocks_v.blk_id_anchor_to;

        // The anchor corner is nullable. When it is null, nothing is assigned and the V7 column
        // keeps its constructed value; otherwise one of the eight positions is mapped by name.
        if (iea_blocks_v.blk_anchor_to_corner != null) {
          switch (iea_blocks_v.blk_anchor_to_corner) {
            case Draritix.Producer.Control.RepositoryV6.iea_blocks_vBlk_anchor_to_corner.Bottom_Left:
              record.blk_anchor_to_corner = Draritix.Producer.Control.RepositoryV7.iea_blocks_vBlk_anchor_to_corner.Bottom_Left;
              break;
            case Draritix.Producer.Control.RepositoryV6.iea_blocks_vBlk_anchor_to_corner.Bottom_Center:
              record.blk_anchor_to_corner = Draritix.Producer.Control.RepositoryV7.iea_blocks_vBlk_anchor_to_corner.Bottom_Center;
              break;
            case Draritix.Producer.Control.RepositoryV6.iea_blocks_vBlk_anchor_to_corner.Bottom_Right:
              record.blk_anchor_to_corner = Draritix.Producer.Control.RepositoryV7.iea_blocks_vBlk_anchor_to_corner.Bottom_Right;
              break;
            case Draritix.Producer.Control.RepositoryV6.iea_blocks_vBlk_anchor_to_corner.Center_Left:
              record.blk_anchor_to_corner = Draritix.Producer.Control.RepositoryV7.iea_blocks_vBlk_anchor_to_corner.Center_Left;
              break;
            case Draritix.Producer.Control.RepositoryV6.iea_blocks_vBlk_anchor_to_corner.Center_Right:
              record.blk_anchor_to_corner = Draritix.Producer.Control.RepositoryV7.iea_blocks_vBlk_anchor_to_corner.Center_Right;
              break;
            case Draritix.Producer.Control.RepositoryV6.iea_blocks_vBlk_anchor_to_corner.Top_Left:
              record.blk_anchor_to_corner = Draritix.Producer.Control.RepositoryV7.iea_blocks_vBlk_anchor_to_corner.Top_Left;
              break;
            case Draritix.Producer.Control.RepositoryV6.iea_blocks_vBlk_anchor_to_corner.Top_Center:
              record.blk_anchor_to_corner = Draritix.Producer.Control.RepositoryV7.iea_blocks_vBlk_anchor_to_corner.Top_Center;
              break;
            case Draritix.Producer.Control.RepositoryV6.iea_blocks_vBlk_anchor_to_corner.Top_Right:
              record.blk_anchor_to_corner = Draritix.Producer.Control.RepositoryV7.iea_blocks_vBlk_anchor_to_corner.Top_Right;
              break;
          }
        }

        // Anchor offsets, per-axis min and max constraints and the six border widths pass through
        // unchanged. No rescaling is done, and no range check such as min not exceeding max is
        // applied.
        record.blk_anchor_offset_x = iea_blocks_v.blk_anchor_offset_x;
        record.blk_anchor_offset_y = iea_blocks_v.blk_anchor_offset_y;
        record.blk_anchor_offset_z = iea_blocks_v.blk_anchor_offset_z;
        record.blk_constrain_min_x = iea_blocks_v.blk_constrain_min_x;
        record.blk_constrain_max_x = iea_blocks_v.blk_constrain_max_x;
        record.blk_constrain_min_y = iea_blocks_v.blk_constrain_min_y;
        record.blk_constrain_max_y = iea_blocks_v.blk_constrain_max_y;
        record.blk_constrain_min_z = iea_blocks_v.blk_constrain_min_z;
        record.blk_constrain_max_z = iea_blocks_v.blk_constrain_max_z;
        record.blk_border_width_left = iea_blocks_v.blk_border_width_left;
        record.blk_border_width_right = iea_blocks_v.blk_border_width_right;
        record.blk_border_width_top = iea_blocks_v.blk_border_width_top;
        record.blk_border_width_bottom = iea_blocks_v.blk_border_width_bottom;
        record.blk_border_width_front = iea_blocks_v.blk_border_width_front;
        record.blk_border_width_behind = iea_blocks_v.blk_border_width_behind;
        record.blk_comment = iea_blocks_v.blk_comment;
        record.blk_named_range_data = iea_blocks_v.blk_named_range_data;
        record.blk_named_range_border = iea_blocks_v.blk_named_range_border;
        // Stored layout state is copied as well: the last transaction seen, the current extents
        // and blk_has_done_layout. The migrated block therefore carries its V6 layout state
        // instead of starting blank.
        record.blk_last_transaction_seen = iea_blocks_v.blk_last_transaction_seen;
        record.blk_current_min_x = iea_blocks_v.blk_current_min_x;
        record.blk_current_max_x = iea_blocks_v.blk_current_max_x;
        record.blk_current_min_y = iea_blocks_v.blk_current_min_y;
        record.blk_current_max_y = iea_blocks_v.blk_current_max_y;
        record.blk_current_min_z = iea_blocks_v.blk_current_min_z;
        record.blk_current_max_z = iea_blocks_v.blk_current_max_z;
        record.blk_has_done_layout = iea_blocks_v.blk_has_done_layout;
        result.blocks.Add(record);
      }

      // Fields keep fid_id and their blk_id link; the changed_fields rows migrated further down
      // refer to fid_id.
      foreach (Draritix.Producer.Control.RepositoryV6.iea_fields_v iea_fields_v in iea_database_v6.fields) {
        Draritix.Producer.Control.RepositoryV7.iea_fields_v record = new Draritix.Producer.Control.RepositoryV7.iea_fields_v();
        record.fid_id = iea_fields_v.fid_id;
        record.blk_id = iea_fields_v.blk_id;
        record.fid_name = iea_fields_v.fid_name;
        record.fid_internal_datatype = iea_fields_v.fid_internal_datatype;
        record.fid_sync_back_flag = iea_fields_v.fid_sync_back_flag;
        record.fid_expression_flag = iea_fields_v.fid_expression_flag;
        record.fid_read_only_flag = iea_fields_v.fid_read_only_flag;
        record.fid_default_value = iea_fields_v.fid_default_value;
        record.fid_sorting_order = iea_fields_v.fid_sorting_order;
        record.fid_list_source = iea_fields_v.fid_list_source;
        record.fid_list_code_field = iea_fields_v.fid_list_code_field;
        record.fid_list_value_field = iea_fields_v.fid_list_value_field;
        record.fid_replace_column_expressions_flag = iea_fields_v.fid_replace_column_expressions_flag;
        record.fid_expression_sync_back_field = iea_fields_v.fid_expression_sync_back_field;
        // Precision, scale and maximum length are not read from the V6 row at all. They are set to
        // null explicitly, which records them as absent rather than as 0, and it requires these V7
        // properties to be of a nullable type.
        record.fid_precision = null;
        record.fid_scale = null;
        record.fid_max_length = null;
        result.fields.Add(record);
      }

      // Pending changes keep pce_id, pce_seq and blk_id unchanged; the changed_fields rows below
      // refer back to pce_id.
      foreach (Draritix.Producer.Control.RepositoryV6.iea_pending_changes_v iea_pending_changes_v in iea_database_v6.pending_changes) {
        Draritix.Producer.Control.RepositoryV7.iea_pending_changes_v record = new Draritix.Producer.Control.RepositoryV7.iea_pending_changes_v();
        record.pce_id = iea_pending_changes_v.pce_id;
        record.pce_seq = iea_pending_changes_v.pce_seq;
        record.blk_id = iea_pending_changes_v.blk_id;
        record.pce_pk_value = iea_pending_changes_v.pce_pk_value;
        record.pce_transaction_last_updated = iea_pending_changes_v.pce_transaction_last_updated;
        // The action is mapped member by member for Update, Insert and Delete. A V6 value outside
        // those three leaves the V7 action as constructed, so that change would not carry its
        // original action.
        switch (iea_pending_changes_v.pce_action) {
          case Draritix.Producer.Control.RepositoryV6.iea_pending_changes_vPce_action.Update:
            record.pce_action = Draritix.Producer.Control.RepositoryV7.iea_pending_changes_vPce_action.Update;
            break;
          case Draritix.Producer.Control.RepositoryV6.iea_pending_changes_vPce_action.Insert:
            record.pce_action = Draritix.Producer.Control.RepositoryV7.iea_pending_changes_vPce_action.Insert;
            break;
          case Draritix.Producer.Control.RepositoryV6.iea_pending_changes_vPce_action.Delete:
            record.pce_action = Draritix.Producer.Control.RepositoryV7.iea_pending_changes_vPce_action.Delete;
            break;
        }
        // First and last change dates, along with who made the changes and where, are copied
        // without any conversion.
        record.pce_first_date_of_change = iea_pending_changes_v.pce_first_date_of_change;
        record.pce_first_changed_by = iea_pending_changes_v.pce_first_changed_by;
        record.pce_first_changed_on = iea_pending_changes_v.pce_first_changed_on;
        record.pce_last_date_of_change = iea_pending_changes_v.pce_last_date_of_change;
        record.pce_last_changed_by = iea_pending_changes_v.pce_last_changed_by;
        record.pce_last_changed_on = iea_pending_changes_v.pce_last_changed_on;
        result.pending_changes.Add(record);
      }

      // Each changed-field row links a field (fid_id) to a pending change (pce_id). Both ids are
      // kept, and the old and new values are copied exactly as stored.
      foreach (Draritix.Producer.Control.RepositoryV6.iea_changed_fields_v iea_changed_fields_v in iea_database_v6.changed_fields) {
        Draritix.Producer.Control.RepositoryV7.iea_changed_fields_v record = new Draritix.Producer.Control.RepositoryV7.iea_changed_fields_v();
        record.cfd_id = iea_changed_fields_v.cfd_id;
        record.fid_id = iea_changed_fields_v.fid_id;
        record.pce_id = iea_changed_fields_v.pce_id;
        record.cfd_old_value = iea_changed_fields_v.cfd_old_value;
        record.cfd_new_value = iea_changed_fields_v.cfd_new_value;
        result.changed_fields.Add(record);
      }

      // Parameters keep their mdl_id and both values, so a parameter's current value is carried
      // over rather than reset to its default.
      foreach (Draritix.Producer.Control.RepositoryV6.iea_parameters_v iea_parameters_v in iea_database_v6.parameters) {
        Draritix.Producer.Control.RepositoryV7.iea_parameters_v record = new Draritix.Producer.Control.RepositoryV7.iea_parameters_v();
        record.prr_id = iea_parameters_v.prr_id;
        record.mdl_id = iea_parameters_v.mdl_id;
        record.prr_code = iea_parameters_v.prr_code;
        record.prr_description = iea_parameters_v.prr_description;
        record.prr_default_value = iea_parameters_v.prr_default_value;
        record.prr_current_value = iea_parameters_v.prr_current_value;
        result.parameters.Add(record);
      }

      // Hooks keep their mdl_id, load order and active flag unchanged, so their relative loading
      // sequence within a model is the same after migration.
      foreach (Draritix.Producer.Control.RepositoryV6.iea_hooks_v iea_hooks_v in iea_database_v6.hooks) {
        Draritix.Producer.Control.RepositoryV7.iea_hooks_v record = new Draritix.Producer.Control.RepositoryV7.iea_hooks_v();
        record.hok_id = iea_hooks_v.hok_id;
        record.mdl_id = iea_hooks_v.mdl_id;
        record.hok_code = iea_hooks_v.hok_code;
        record.hok_load_order = iea_hooks_v.hok_load_order;
        record.hok_active_flag = iea_hooks_v.hok_active_flag;
        record.hok_description = iea_hooks_v.hok_description;

        // The language is nullable like the anchor corner. A null value leaves the V7 property as
        // constructed, while PL_SQL, Groovy and Deprecated are mapped by name.
        if (iea_hooks_v.hok_language != null) {
          switch (iea_hooks_v.hok_language) {
            case Draritix.Producer.Control.RepositoryV6.iea_hooks_vHok_language.PL_SQL:
              record.hok_language = Draritix.Producer.Control.RepositoryV7.iea_hooks_vHok_language.PL_SQL;
              break;
            case Draritix.Producer.Control.RepositoryV6.iea_hooks_vHok_language.Groovy:
              record.hok_language = Draritix.Producer.Control.RepositoryV7.iea_hooks_vHok_language.Groovy;
              break;
            case Draritix.Producer.Control.RepositoryV6.iea_hooks_vHok_language.Deprecated:
              record.hok_language = Draritix.Producer.Control.RepositoryV7.iea_hooks_vHok_language.Deprecated;
              break;
          }
        }
        // Definition, location, content and comment are copied verbatim; no hook text is parsed or
        // rewritten during migration.
        record.hok_definition = iea_hooks_v.hok_definition;
        record.hok_location_url = iea_hooks_v.hok_location_url;
        record.hok_content = iea_hooks_v.hok_content;
        record.hok_comment = iea_hooks_v.hok_comment;
        result.hooks.Add(record);
      }

      // The returned V7 database holds exactly as many rows per table as the V6 input. For
      // example, a V6 database with 3 models and 10 blocks yields 3 models and 10 blocks, in the
      // same order.
      return result;
    }
  }
}
