/*
 * Converts a version 8 repository database into a new version 9 object by copying each table row
 * by row: models, blocks, fields, pending changes, changed fields, parameters and hooks. Scalar
 * columns are assigned directly, and every enum column is translated case by case between the
 * separate V8 and V9 enum types. Row ids and the foreign keys that join the tables are carried
 * over unchanged, so references between rows still match in the result. Hook rows also get a file
 * size, which is computed by decompressing their stored content through the shared utility
 * instance.
 */
using System.IO.Compression;
using Helpers.Conversions;
using Draritix.Producer.Windows.Forms;

namespace Draritix.Producer.Control
{
    /// <summary>
    /// Tooling around the control and interfaces.
    /// </summary>
    public partial class Utility
        : UtilityBase
    {
        /// <summary>
        /// Gets the current utility object.
        /// </summary>
        public static Utility Current
        {
            // Casts the shared base instance to this type. A null base instance gives null, and an
            // instance of another UtilityBase subclass throws InvalidCastException here.
            get { return (Utility)UtilityBase.Current; }
        }
        
        /// <summary>
        /// Migrates a database from version 8 to version 9.
        /// </summary>
        /// <param name="database">Database to migrate.</param>
        /// <returns>Database v9.</returns>
        private RepositoryV9.iea_database_v ConvertDatabase(
            RepositoryV8.iea_database_v database
            )
        {
            // Built fresh for each call and filled only by the loops below, so each result row has
            // a source row. Each table is appended in the source's enumeration order.
            RepositoryV9.iea_database_v result = new RepositoryV9.iea_database_v();

            // Models are copied column for column. mdl_id is kept, so the mdl_id values copied
            // into blocks, parameters and hooks still point at these rows.
            foreach (RepositoryV8.iea_models_v model in database.models)
            {
                RepositoryV9.iea_models_v model_v9 = new RepositoryV9.iea_models_v();

                model_v9.mdl_id = model.mdl_id;
                model_v9.mdl_code = model.mdl_code;
                model_v9.mdl_name = model.mdl_name;
                model_v9.mdl_version = model.mdl_version;
                model_v9.mdl_description = model.mdl_description;
                model_v9.mdl_copyright = model.mdl_copyright;
                model_v9.mdl_comment = model.mdl_comment;
                model_v9.mdl_company = model.mdl_company;
                model_v9.mdl_author = model.mdl_author;
                model_v9.mdl_password_access = model.mdl_password_access;
                model_v9.mdl_password_edit_model = model.mdl_password_edit_model;
                model_v9.mdl_allow_changes_outside_blocks_flag = model.mdl_allow_changes_outside_blocks_flag;
                model_v9.mdl_date_last_downloaded = model.mdl_date_last_downloaded;
                model_v9.mdl_date_last_uploaded = model.mdl_date_last_uploaded;
                model_v9.mdl_last_opened_by = model.mdl_last_opened_by;
                model_v9.mdl_last_opened_on = model.mdl_last_opened_on;
                model_v9.mdl_date_last_opened = model.mdl_date_last_opened;
                model_v9.mdl_last_updated_by = model.mdl_last_updated_by;
                model_v9.mdl_last_updated_on = model.mdl_last_updated_on;
                model_v9.mdl_date_last_updated = model.mdl_date_last_updated;
                model_v9.mdl_already_asked_for_parameters_flag = model.mdl_already_asked_for_parameters_flag;
                model_v9.mdl_last_connection_name = model.mdl_last_connection_name;

                result.models.Add(model_v9);
            }

            // Blocks keep blk_id and mdl_id, and blk_id_anchor_to is copied as is further down.
            // Blocks that anchor to another block therefore still name that block's id in the
            // result.
            foreach (RepositoryV8.iea_blocks_v block in database.blocks)
            {
                RepositoryV9.iea_blocks_v block_v9 = new RepositoryV9.iea_blocks_v();

                block_v9.blk_id = block.blk_id;
                block_v9.mdl_id = block.mdl_id;
                block_v9.blk_code = block.blk_code;
                block_v9.blk_label_singular = block.blk_label_singular;
                block_v9.blk_label_plural = block.blk_label_plural;
                block_v9.blk_download_order = block.blk_download_order;
                block_v9.blk_upload_order = block.blk_upload_order;
                block_v9.blk_select_business_object = block.blk_select_business_object;
                block_v9.blk_select_clause = block.blk_select_clause;
                block_v9.blk_select_filter_clause = block.blk_select_filter_clause;
                block_v9.blk_select_ordering_clause = block.blk_select_ordering_clause;
                block_v9.blk_primary_key_expression = block.blk_primary_key_expression;
                block_v9.blk_transaction_expression = block.blk_transaction_expression;
                block_v9.blk_layout_range = block.blk_layout_range;

                // The V8 and V9 enums are distinct types, so each value is mapped by name instead
                // of cast. A cast would only be right if both enums had the same underlying
                // numbers. A source value with no case here leaves the property at whatever the
                // new V9 object was constructed with.
                switch (block.blk_repeat_columns_along)
                {

                    case RepositoryV8.iea_blocks_vBlk_repeat_columns_along.UP:
                        
                        block_v9.blk_repeat_columns_along = RepositoryV9.iea_blocks_vBlk_repeat_columns_along.UP;
                        break;

                    case RepositoryV8.iea_blocks_vBlk_repeat_columns_along.DOWN:

                        block_v9.blk_repeat_columns_along = RepositoryV9.iea_blocks_vBlk_repeat_columns_along.DOWN;
                        break;

                    case RepositoryV8.iea_blocks_vBlk_repeat_columns_along.NONE:

                        block_v9.blk_repeat_columns_along = RepositoryV9.iea_blocks_vBlk_repeat_columns_along.NONE;
                        break;
                }

                // Only LEFT and RIGHT are mapped for this column. Any other source value skips
                // both cases and leaves the V9 default in place.
                switch (block.blk_repeat_columns_direction)
                {

                case RepositoryV8.iea_blocks_vBlk_repeat_columns_direction.LEFT:

                    block_v9.blk_repeat_columns_direction = RepositoryV9.iea_blocks_vBlk_repeat_columns_direction.LEFT;
                    break;

                case RepositoryV8.iea_blocks_vBlk_repeat_columns_direction.RIGHT:

                    block_v9.blk_repeat_columns_direction = RepositoryV9.iea_blocks_vBlk_repeat_columns_direction.RIGHT;
                    break;

                }

                // UP and DOWN belong to the columns switches above. The rows-along column uses
                // LEFT, RIGHT and NONE instead, each mapped to the V9 value of the same name.
                switch (block.blk_repeat_rows_along)
                {

                case RepositoryV8.iea_blocks_vBlk_repeat_rows_along.LEFT:
                        
                    block_v9.blk_repeat_rows_along = RepositoryV9.iea_blocks_vBlk_repeat_rows_along.LEFT;
                    break;

                case RepositoryV8.iea_blocks_vBlk_repeat_rows_along.RIGHT:

                    block_v9.blk_repeat_rows_along = RepositoryV9.iea_blocks_vBlk_repeat_rows_along.RIGHT;
                    break;

                case RepositoryV8.iea_blocks_vBlk_repeat_rows_along.NONE:

                    block_v9.blk_repeat_rows_along = RepositoryV9.iea_blocks_vBlk_repeat_rows_along.NONE;
                    break;

                }

                // Only UP and DOWN are handled here. As with the other switches, an unmatched
                // value assigns nothing.
                switch (block.blk_repeat_rows_direction)
                {

                case RepositoryV8.iea_blocks_vBlk_repeat_rows_direction.UP:

                    block_v9.blk_repeat_rows_direction = RepositoryV9.iea_blocks_vBlk_repeat_rows_direction.UP;
                    break;

                case RepositoryV8.iea_blocks_vBlk_repeat_rows_direction.DOWN:

                    block_v9.blk_repeat_rows_direction = RepositoryV9.iea_blocks_vBlk_repeat_rows_direction.DOWN;
                    break;
                }

                // The flags and the start position are plain copies, so their types must stay
                // assignment-compatible between the two schema versions.
                block_v9.blk_active_flag = block.blk_active_flag;
                block_v9.blk_allow_insert_flag = block.blk_allow_insert_flag;
                block_v9.blk_allow_update_flag = block.blk_allow_update_flag;
                block_v9.blk_allow_delete_flag = block.blk_allow_delete_flag;
                block_v9.blk_fixed_position = block.blk_fixed_position; 
                block_v9.blk_start_position_x = block.blk_start_position_x; 
                block_v9.blk_start_position_y = block.blk_start_position_y;
                block_v9.blk_start_position_z = block.blk_start_position_z; 
                block_v9.blk_id_anchor_to = block.blk_id_anchor_to; 

                // Eight anchor values are mapped one to one: the four corners, ANCHOR_TO_BLOCK,
                // NO_ANCHOR, HORIZONTAL_ONLY and VERTICAL_ONLY. ANCHOR_TO_BLOCK keeps its meaning
                // only together with the blk_id_anchor_to copied above.
                switch (block.blk_anchor_to_corner)
                {

                    case RepositoryV8.iea_blocks_vBlk_anchor_to_corner.BOTTOM_LEFT:

                        block_v9.blk_anchor_to_corner = RepositoryV9.iea_blocks_vBlk_anchor_to_corner.BOTTOM_LEFT;
                        break;

                    case RepositoryV8.iea_blocks_vBlk_anchor_to_corner.BOTTOM_RIGHT:

                        block_v9.blk_anchor_to_corner = RepositoryV9.iea_blocks_vBlk_anchor_to_corner.BOTTOM_RIGHT;
                        break;

                    case RepositoryV8.iea_blocks_vBlk_anchor_to_corner.TOP_LEFT:

                        block_v9.blk_anchor_to_corner = RepositoryV9.iea_blocks_vBlk_anchor_to_corner.TOP_LEFT;
                        break;

                    case RepositoryV8.iea_blocks_vBlk_anchor_to_corner.TOP_RIGHT:

                        block_v9.blk_anchor_to_corner = RepositoryV9.iea_blocks_vBlk_anchor_to_corner.TOP_RIGHT;
                        break;

                    case RepositoryV8.iea_blocks_vBlk_anchor_to_corner.ANCHOR_TO_BLOCK:

                        block_v9.blk_anchor_to_corner = RepositoryV9.iea_blocks_vBlk_anchor_to_corner.ANCHOR_TO_BLOCK;
                        break;

                    case RepositoryV8.iea_blocks_vBlk_anchor_to_corner.NO_ANCHOR:
                        block_v9.blk_anchor_to_corner = RepositoryV9.iea_blocks_vBlk_anchor_to_corner.NO_ANCHOR;
                        break;

                    case RepositoryV8.iea_blocks_vBlk_anchor_to_corner.HORIZONTAL_ONLY:
                        block_v9.blk_anchor_to_corner = RepositoryV9.iea_blocks_vBlk_anchor_to_corner.HORIZONTAL_ONLY;
                        break;
                    case RepositoryV8.iea_blocks_vBlk_anchor_to_corner.VERTICAL_ONLY:
                        block_v9.blk_anchor_to_corner = RepositoryV9.iea_blocks_vBlk_anchor_to_corner.VERTICAL_ONLY;
                        break;

                }

                // Offsets, constraints, border widths and the current extents are copied verbatim
                // on all three axes. No layout is recalculated during migration, and
                // blk_has_done_layout keeps its V8 state.
                block_v9.blk_anchor_offset_x= block.blk_anchor_offset_x;
                block_v9.blk_anchor_offset_y = block.blk_anchor_offset_y;
                block_v9.blk_anchor_offset_z = block.blk_anchor_offset_z;
                block_v9.blk_constrain_min_x = block.blk_constrain_min_x; 
                block_v9.blk_constrain_max_x = block.blk_constrain_max_x;
                block_v9.blk_constrain_min_y = block.blk_constrain_min_y; 
                block_v9.blk_constrain_max_y = block.blk_constrain_max_y;
                block_v9.blk_constrain_min_z = block.blk_constrain_min_z; 
                block_v9.blk_constrain_max_z = block.blk_constrain_max_z;
                block_v9.blk_border_width_left = block.blk_border_width_left; 
                block_v9.blk_border_width_right = block.blk_border_width_right;
                block_v9.blk_border_width_top = block.blk_border_width_top; 
                block_v9.blk_border_width_bottom = block.blk_border_width_bottom;
                block_v9.blk_border_width_front = block.blk_border_width_front; 
                block_v9.blk_border_width_behind = block.blk_border_width_behind;
                block_v9.blk_comment = block.blk_comment; 
                block_v9.blk_named_range_data = block.blk_named_range_data;
                block_v9.blk_named_range_border = block.blk_named_range_border;
                block_v9.blk_last_transaction_seen = block.blk_last_transaction_seen;
                block_v9.blk_current_min_x = block.blk_current_min_x;
                block_v9.blk_current_max_x = block.blk_current_max_x;
                block_v9.blk_current_min_y= block.blk_current_min_y;
                block_v9.blk_current_max_y= block.blk_current_max_y;
                block_v9.blk_current_min_z= block.blk_current_min_z;
                block_v9.blk_current_max_z= block.blk_current_max_z;
                block_v9.blk_has_done_layout = block.blk_has_done_layout;

                result.blocks.Add(block_v9);
            }

            // Fields keep fid_id and blk_id, so the changed_fields rows copied later still join to
            // them and to their blocks.
            foreach (RepositoryV8.iea_fields_v field in database.fields)
            {
                RepositoryV9.iea_fields_v field_v9 = new RepositoryV9.iea_fields_v();

                field_v9.fid_id = field.fid_id;
                field_v9.blk_id = field.blk_id;
                field_v9.fid_name = field.fid_name;
                field_v9.fid_internal_datatype = field.fid_internal_datatype;
                field_v9.fid_sync_back_flag = field.fid_sync_back_flag;
                field_v9.fid_expression_flag = field.fid_expression_flag;
                field_v9.fid_read_only_flag = field.fid_read_only_flag;
                field_v9.fid_default_value = field.fid_default_value;
                field_v9.fid_sorting_order = field.fid_sorting_order;
                field_v9.fid_list_source = field.fid_list_source;
                field_v9.fid_list_code_field = field.fid_list_code_field;
                field_v9.fid_list_value_field = field.fid_list_value_field;
                field_v9.fid_replace_column_expressions_flag = field.fid_replace_column_expressions_flag;
                field_v9.fid_expression_sync_back_field = field.fid_expression_sync_back_field;
                field_v9.fid_precision = field.fid_precision;
                field_v9.fid_scale = field.fid_scale;
                field_v9.fid_max_length = field.fid_max_length;
                // fid_expression is not read from the V8 row. It is set from
                // EmptyValues.DefaultFlags for every migrated field.
                field_v9.fid_expression = EmptyValues.DefaultFlags;
                
                result.fields.Add(field_v9);
            }

            // Pending changes keep pce_id and blk_id, so the changed_fields rows that carry a
            // pce_id stay attached to their change after migration.
            foreach (RepositoryV8.iea_pending_changes_v change in database.pending_changes)
            {
                RepositoryV9.iea_pending_changes_v change_v9 = new RepositoryV9.iea_pending_changes_v();

                change_v9.pce_id = change.pce_id;
                change_v9.pce_seq = change.pce_seq;
                change_v9.blk_id = change.blk_id;
                change_v9.pce_pk_value = change.pce_pk_value;
                change_v9.pce_transaction_last_updated = change.pce_transaction_last_updated;

                // Only INSERT, NONE and UPDATE are translated. Any other action value leaves
                // pce_action as the new V9 object set it.
                switch (change.pce_action)
                {

                case RepositoryV8.iea_pending_changes_vPce_action.INSERT:
                    change_v9.pce_action = RepositoryV9.iea_pending_changes_vPce_action.INSERT;
                    break;

                case RepositoryV8.iea_pending_changes_vPce_action.NONE:
                    change_v9.pce_action = RepositoryV9.iea_pending_changes_vPce_action.NONE;
                    break;

                case RepositoryV8.iea_pending_changes_vPce_action.UPDATE:
                    change_v9.pce_action = RepositoryV9.iea_pending_changes_vPce_action.UPDATE;
                    break;

                }

                // The first and last change stamps (date, by, on) are copied separately, so the
                // span of a pending change survives the migration.
                change_v9.pce_first_date_of_change = change.pce_first_date_of_change;
                change_v9.pce_first_changed_by = change.pce_first_changed_by;
                change_v9.pce_first_changed_on = change.pce_first_changed_on;
                change_v9.pce_last_date_of_change = change.pce_last_date_of_change;
                change_v9.pce_last_changed_by = change.pce_last_changed_by;
                change_v9.pce_last_changed_on = change.pce_last_changed_on;

                result.pending_changes.Add(change_v9);
            }

            // Changed-field rows only link fid_id and pce_id and hold the old and new values. They
            // are copied without any check that the linked field or change exists.
            foreach (RepositoryV8.iea_changed_fields_v field in database.changed_fields)
            {
                RepositoryV9.iea_changed_fields_v field_v9 = new RepositoryV9.iea_changed_fields_v();

                field_v9.cfd_id = field.cfd_id;
                field_v9.fid_id = field.fid_id;
                field_v9.pce_id = field.pce_id;
                field_v9.cfd_old_value = field.cfd_old_value;
                field_v9.cfd_new_value = field.cfd_new_value;

                result.changed_fields.Add(field_v9);
	 		}

            // Parameters keep both their default and current values, so values already entered
            // under V8 stay in effect after conversion.
            foreach (RepositoryV8.iea_parameters_v parameter in database.parameters)
            {
                RepositoryV9.iea_parameters_v parameter_v9 = new RepositoryV9.iea_parameters_v();

                parameter_v9.prr_id = parameter.prr_id;
                parameter_v9.mdl_id = parameter.mdl_id;
                parameter_v9.prr_code = parameter.prr_code;
                parameter_v9.prr_description = parameter.prr_description;
                parameter_v9.prr_default_value = parameter.prr_default_value;
                parameter_v9.prr_current_value = parameter.prr_current_value;

                result.parameters.Add(parameter_v9);
            }

            // Hooks keep mdl_id and hok_load_order, so each hook stays with its model and keeps
            // its relative load position.
            foreach (RepositoryV8.iea_hooks_v hook in database.hooks)
            {
                RepositoryV9.iea_hooks_v hook_v9 = new RepositoryV9.iea_hooks_v();

                hook_v9.hok_id = hook.hok_id;
                hook_v9.mdl_id = hook.mdl_id;
                hook_v9.hok_code = hook.hok_code;
                hook_v9.hok_load_order = hook.hok_load_order;
                hook_v9.hok_active_flag = hook.hok_active_flag;
                hook_v9.hok_description = hook.hok_description;

                // JAVASCRIPT, PERL and VBSCRIPT are mapped by name. Any other language value
                // leaves hok_language at the V9 default.
                switch (hook.hok_language)
                {
                    case RepositoryV8.iea_hooks_vHok_language.JAVASCRIPT:

                        hook_v9.hok_language = RepositoryV9.iea_hooks_vHok_language.JAVASCRIPT;
                        break;
                    case RepositoryV8.iea_hooks_vHok_language.PERL:

                        hook_v9.hok_language = RepositoryV9.iea_hooks_vHok_language.PERL;
                        break;
                    case RepositoryV8.iea_hooks_vHok_language.VBSCRIPT:

                        hook_v9.hok_language = RepositoryV9.iea_hooks_vHok_language.VBSCRIPT;
                        break;
                }

                // The content, checksum and location are copied unchanged. The stored checksum
                // therefore still describes the same content bytes.
                hook_v9.hok_definition = hook.hok_definition;
                hook_v9.hok_location_url = hook.hok_location_url;
                hook_v9.hok_checksum = hook.hok_checksum;
                hook_v9.hok_content = hook.hok_content;
                hook_v9.hok_comment = hook.hok_comment;

                // gooi de size er nog achter.

                if (hook.hok_content != null
                    && hook.hok_content.Length > 1000
                    )
                {
                    // The size is the length of the array returned by Current.DecompressBytes, not
                    // the length of the stored content, and it is only computed when the content
                    // is longer than 1000. For example, content of length 1001 is decompressed and
                    // its expanded length is stored, while content of length exactly 1000 takes
                    // the else branch. Because this goes through the static Current instance, that
                    // instance must already be set and be a Utility, or the cast in Current fails.
                    hook_v9.hok_file_size_bytes = Current.DecompressBytes(hook.hok_content).Length;
                }
                else
                {
                    // Null content and content of length 1000 or less both end up with no recorded
                    // size, so hok_file_size_bytes must be a nullable type.
                    hook_v9.hok_file_size_bytes = null;
                }

                result.hooks.Add(hook_v9);
	 		}

            // The returned object holds only V9 rows built above. None of the V8 row objects are
            // reused in it.
            return result;
        }        
	}
}
