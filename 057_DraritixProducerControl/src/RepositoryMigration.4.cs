/*
 * Converts an in-memory repository from the V4 schema to the V5 schema by building a fresh V5
 * database object and filling it table by table from the V4 one. Models, blocks, fields, pending
 * changes, changed fields, parameters and hooks are walked in that order, and each V4 row yields
 * exactly one new V5 row appended to the matching V5 list. Plain columns are assigned straight
 * across. Enum columns are translated member by member through switch statements, because each
 * schema declares its own enum types. Two V5 columns are not copied from a same-named V4 column:
 * one is set to null and one is derived from the field's expression flag. Identifiers are copied
 * unchanged, so keys such as mdl_id, blk_id, fid_id and pce_id still match between tables in the
 * result.
 */
using Draritix.Basics;
using Draritix.Data;

using Draritix.Producer.Control.RepositoryV5;

namespace Draritix.Producer.Control
{
    /// <summary>
    /// Groups the schema conversion steps; the step below is private, so only code inside this
    /// class can call it.
    /// </summary>
    public static class RepositoryMigration
    {
        /// <summary>
        /// Returns a new V5 database and only reads the V4 instance it is given, whose rows are
        /// left as they were. Each V4 table must be non-null, because iterating a null collection
        /// with foreach throws NullReferenceException. Rows are neither filtered nor deduplicated,
        /// so duplicate ids in V4 stay duplicated in V5.
        /// </summary>
        private static RepositoryV5.iea_database_v FromV4toV5(GlobalState globalState, ExecutionOptions executionOptions, RepositoryV4.iea_database_v instanceV4)
        {
            // Every table below is filled with Add and no null check, so this relies on the V5
            // constructor creating its table lists; a V4 table with no rows leaves the matching V5
            // list as constructed.
            var result = new RepositoryV5.iea_database_v();

            // Models are copied first, and the result keeps the V4 row order within each table.
            foreach (RepositoryV4.iea_models_v modelV4 in instanceV4.models)
            {
                // The bare type name resolves to RepositoryV5 through the using directive, which
                // is why every V4 type in this method is written with its full RepositoryV4
                // prefix.
                var modelV5 = new iea_models_v();
                modelV5.mdl_id = modelV4.mdl_id;
                modelV5.mdl_code = modelV4.mdl_code;
                modelV5.mdl_name = modelV4.mdl_name;
                modelV5.mdl_version = modelV4.mdl_version;
                modelV5.mdl_description = modelV4.mdl_description;
                modelV5.mdl_copyright = modelV4.mdl_copyright;
                modelV5.mdl_comment = modelV4.mdl_comment;
                modelV5.mdl_company = modelV4.mdl_company;
                modelV5.mdl_author = modelV4.mdl_author;
                modelV5.mdl_password_access = modelV4.mdl_password_access;
                modelV5.mdl_password_edit_model = modelV4.mdl_password_edit_model;
                modelV5.mdl_allow_changes_outside_blocks_flag = modelV4.mdl_allow_changes_outside_blocks_flag;
                modelV5.mdl_date_last_downloaded = modelV4.mdl_date_last_downloaded;
                modelV5.mdl_date_last_uploaded = modelV4.mdl_date_last_uploaded;
                modelV5.mdl_last_opened_by = modelV4.mdl_last_opened_by;
                modelV5.mdl_last_opened_on = modelV4.mdl_last_opened_on;
                modelV5.mdl_date_last_opened = modelV4.mdl_date_last_opened;
                modelV5.mdl_last_updated_by = modelV4.mdl_last_updated_by;
                modelV5.mdl_last_updated_on = modelV4.mdl_last_updated_on;
                modelV5.mdl_date_last_updated = modelV4.mdl_date_last_updated;
                modelV5.mdl_already_asked_for_parameters_flag = modelV4.mdl_already_asked_for_parameters_flag;
                // This column has no V4 source, so every converted model starts with no recorded
                // connection name.
                modelV5.mdl_last_connection_name = null;

                result.models.Add(modelV5);
            }

            // Each block keeps its own blk_id and its owning mdl_id, so it stays attached to the
            // same model row copied above.
            foreach (RepositoryV4.iea_blocks_v blockV4 in instanceV4.blocks)
            {
                var blockV5 = new iea_blocks_v();
                blockV5.blk_id = blockV4.blk_id;
                blockV5.mdl_id = blockV4.mdl_id;
                blockV5.blk_code = blockV4.blk_code;
                blockV5.blk_label_singular = blockV4.blk_label_singular;
                blockV5.blk_label_plural = blockV4.blk_label_plural;
                blockV5.blk_download_order = blockV4.blk_download_order;
                blockV5.blk_upload_order = blockV4.blk_upload_order;
                blockV5.blk_select_business_object = blockV4.blk_select_business_object;
                blockV5.blk_select_clause = blockV4.blk_select_clause;
                blockV5.blk_select_filter_clause = blockV4.blk_select_filter_clause;
                blockV5.blk_select_ordering_clause = blockV4.blk_select_ordering_clause;
                blockV5.blk_primary_key = blockV4.blk_primary_key;
                blockV5.blk_transaction_expression = blockV4.blk_transaction_expression;
                blockV5.blk_layout_range = blockV4.blk_layout_range;
                // The V4 and V5 enums are separate types, so values are matched by member name
                // rather than assigned. For example, V4 y becomes V5 y. A V4 value with no case
                // here leaves the V5 property at whatever value it held after construction, and
                // the same holds for every switch below.
                switch (blockV4.blk_repeat_columns_along)
                {
                    case RepositoryV4.iea_blocks_vBlk_repeat_columns_along.x:
                        blockV5.blk_repeat_columns_along = RepositoryV5.iea_blocks_vBlk_repeat_columns_along.x;
                        break;
                    case RepositoryV4.iea_blocks_vBlk_repeat_columns_along.y:
                        blockV5.blk_repeat_columns_along = RepositoryV5.iea_blocks_vBlk_repeat_columns_along.y;
                        break;
                    case RepositoryV4.iea_blocks_vBlk_repeat_columns_along.z:
                        blockV5.blk_repeat_columns_along = RepositoryV5.iea_blocks_vBlk_repeat_columns_along.z;
                        break;
                }
                // Direction is mapped the same way, covering only negative and positive.
                switch (blockV4.blk_repeat_columns_direction)
                {
                    case RepositoryV4.iea_blocks_vBlk_repeat_columns_direction.negative:
                        blockV5.blk_repeat_columns_direction = RepositoryV5.iea_blocks_vBlk_repeat_columns_direction.negative;
                        break;
                    case RepositoryV4.iea_blocks_vBlk_repeat_columns_direction.positive:
                        blockV5.blk_repeat_columns_direction = RepositoryV5.iea_blocks_vBlk_repeat_columns_direction.positive;
                        break;
                }
                // Row repetition uses its own pair of enum types, separate from the column ones,
                // and is mapped axis by axis in the same way.
                switch (blockV4.blk_repeat_rows_along)
                {
                    case RepositoryV4.iea_blocks_vBlk_repeat_rows_along.x:
                        blockV5.blk_repeat_rows_along = RepositoryV5.iea_blocks_vBlk_repeat_rows_along.x;
                        break;
                    case RepositoryV4.iea_blocks_vBlk_repeat_rows_along.y:
                        blockV5.blk_repeat_rows_along = RepositoryV5.iea_blocks_vBlk_repeat_rows_along.y;
                        break;
                    case RepositoryV4.iea_blocks_vBlk_repeat_rows_along.z:
                        blockV5.blk_repeat_rows_along = RepositoryV5.iea_blocks_vBlk_repeat_rows_along.z;
                        break;
                }
                // Row direction likewise maps only negative and positive.
                switch (blockV4.blk_repeat_rows_direction)
                {
                    case RepositoryV4.iea_blocks_vBlk_repeat_rows_direction.negative:
                        blockV5.blk_repeat_rows_direction = RepositoryV5.iea_blocks_vBlk_repeat_rows_direction.negative;
                        break;
                    case RepositoryV4.iea_blocks_vBlk_repeat_rows_direction.positive:
                        blockV5.blk_repeat_rows_direction = RepositoryV5.iea_blocks_vBlk_repeat_rows_direction.positive;
                        break;
                }
                // The permission flags, fixed position and start coordinates are copied as they
                // are.
                blockV5.blk_active_flag = blockV4.blk_active_flag;
                blockV5.blk_allow_insert_flag = blockV4.blk_allow_insert_flag;
                blockV5.blk_allow_update_flag = blockV4.blk_allow_update_flag;
                blockV5.blk_allow_delete_flag = blockV4.blk_allow_delete_flag;
                blockV5.blk_fixed_position = blockV4.blk_fixed_position;
                blockV5.blk_start_position_x = blockV4.blk_start_position_x;
                blockV5.blk_start_position_y = blockV4.blk_start_position_y;
                blockV5.blk_start_position_z = blockV4.blk_start_position_z;
                blockV5.blk_id_anchor_to = blockV4.blk_id_anchor_to;
                switch (blockV4.blk_anchor_to_corner)
                {
                    case RepositoryV4.iea_blocks_vBlk_anchor_to_corner.se:
                        blockV5.blk_anchor_to_corner = RepositoryV5.iea_blocks_vBlk_anchor_to_corner.se;
                        break;
                    case RepositoryV4.iea_blocks_vBlk_anchor_to_corner.sw:
                        blockV5.blk_anchor_to_corner = RepositoryV5.iea_blocks_vBlk_anchor_to_corner.sw;
                        break;
                    case RepositoryV4.iea_blocks_vBlk_anchor_to_corner.ne:
                        blockV5.blk_anchor_to_corner = RepositoryV5.iea_blocks_vBlk_anchor_to_corner.ne;
                        break;
                    case RepositoryV4.iea_blocks_vBlk_anchor_to_corner.nw:
                        blockV5.blk_anchor_to_corner = RepositoryV5.iea_blocks_vBlk_anchor_to_corner.nw;
                        break;
                    case RepositoryV4.iea_blocks_vBlk_anchor_to_corner.ISE:
                        blockV5.blk_anchor_to_corner = RepositoryV5.iea_blocks_vBlk_anchor_to_corner.ISE;
                        break;
                    case RepositoryV4.iea_blocks_vBlk_anchor_to_corner.ISW:
                        blockV5.blk_anchor_to_corner = RepositoryV5.iea_blocks_vBlk_anchor_to_corner.ISW;
                        break;
                    case RepositoryV4.iea_blocks_vBlk_anchor_to_corner.INE:
                        blockV5.blk_anchor_to_corner = RepositoryV5.iea_blocks_vBlk_anchor_to_corner.INE;
                        break;
                    case RepositoryV4.iea_blocks_vBlk_anchor_to_corner.INW:
                        blockV5.blk_anchor_to_corner = RepositoryV5.iea_blocks_vBlk_anchor_to_corner.INW;
                        break;
                }
                // The offsets, constraints and border widths are copied axis by axis and side by
                // side, with no conversion of their values.
                blockV5.blk_anchor_offset_x = blockV4.blk_anchor_offset_x;
                blockV5.blk_anchor_offset_y = blockV4.blk_anchor_offset_y;
                blockV5.blk_anchor_offset_z = blockV4.blk_anchor_offset_z;
                blockV5.blk_constrain_min_x = blockV4.blk_constrain_min_x;
                blockV5.blk_constrain_max_x = blockV4.blk_constrain_max_x;
                blockV5.blk_constrain_min_y = blockV4.blk_constrain_min_y;
                blockV5.blk_constrain_max_y = blockV4.blk_constrain_max_y;
                blockV5.blk_constrain_min_z = blockV4.blk_constrain_min_z;
                blockV5.blk_constrain_max_z = blockV4.blk_constrain_max_z;
                blockV5.blk_border_width_left = blockV4.blk_border_width_left;
                blockV5.blk_border_width_right = blockV4.blk_border_width_right;
                blockV5.blk_border_width_top = blockV4.blk_border_width_top;
                blockV5.blk_border_width_bottom = blockV4.blk_border_width_bottom;
                blockV5.blk_border_width_front = blockV4.blk_border_width_front;
                blockV5.blk_border_width_behind = blockV4.blk_border_width_behind;
                blockV5.blk_comment = blockV4.blk_comment;
                // Named range references are copied as their stored values. Nothing here checks
                // that they still resolve.
                blockV5.blk_named_range_data = blockV4.blk_named_range_data;
                blockV5.blk_named_range_border = blockV4.blk_named_range_border;
                // The last transaction seen, the current extent and the layout flag are copied
                // along with the configuration, so a converted block keeps the same recorded
                // extent and layout state it had in V4.
                blockV5.blk_last_transaction_seen = blockV4.blk_last_transaction_seen;
                blockV5.blk_current_min_x = blockV4.blk_current_min_x;
                blockV5.blk_current_max_x = blockV4.blk_current_max_x;
                blockV5.blk_current_min_y = blockV4.blk_current_min_y;
                blockV5.blk_current_max_y = blockV4.blk_current_max_y;
                blockV5.blk_current_min_z = blockV4.blk_current_min_z;
                blockV5.blk_current_max_z = blockV4.blk_current_max_z;
                blockV5.blk_has_done_layout = blockV4.blk_has_done_layout;

                result.blocks.Add(blockV5);
            }

            // Fields keep both fid_id and blk_id, so the changed_fields rows copied later still
            // reference valid fields in valid blocks.
            foreach (RepositoryV4.iea_fields_v fieldV4 in instanceV4.fields)
            {
                var fieldV5 = new iea_fields_v();
                fieldV5.fid_id = fieldV4.fid_id;
                fieldV5.blk_id = fieldV4.blk_id;
                fieldV5.fid_name = fieldV4.fid_name;
                fieldV5.fid_internal_datatype = fieldV4.fid_internal_datatype;
                fieldV5.fid_sync_back_flag = fieldV4.fid_sync_back_flag;
                fieldV5.fid_expression_flag = fieldV4.fid_expression_flag;
                fieldV5.fid_read_only_flag = fieldV4.fid_read_only_flag;
                fieldV5.fid_default_value = fieldV4.fid_default_value;
                fieldV5.fid_sorting_order = fieldV4.fid_sorting_order;
                fieldV5.fid_list_source = fieldV4.fid_list_source;
                fieldV5.fid_list_code_field = fieldV4.fid_list_code_field;
                fieldV5.fid_list_value_field = fieldV4.fid_list_value_field;
                fieldV5.fid_replace_column_expressions_flag = fieldV4.fid_replace_column_expressions_flag;
                // Derived column: for a field named Total whose expression flag is true, the value
                // becomes Total. When the flag is false, it becomes null. The value is read from
                // the V4 row, not from fieldV5, although both hold the same flag and name at this
                // point.
                fieldV5.fid_expression_sync_back_field = fieldV4.fid_expression_flag ? fieldV4.fid_name : null;
                
                result.fields.Add(fieldV5);
            }

            // Pending changes keep pce_id and pce_seq, so their identity and their recorded
            // sequence numbers come through unchanged, along with the key of the affected row.
            foreach (RepositoryV4.iea_pending_changes_v changeV4 in instanceV4.pending_changes)
            {
                var changeV5 = new iea_pending_changes_v();
                changeV5.pce_id = changeV4.pce_id;
                changeV5.pce_seq = changeV4.pce_seq;
                changeV5.blk_id = changeV4.blk_id;
                changeV5.pce_pk_value = changeV4.pce_pk_value;
                changeV5.pce_transaction_last_updated = changeV4.pce_transaction_last_updated;
                switch (changeV4.pce_action)
                {
                    case RepositoryV4.iea_pending_changes_vPce_action.U:
                        changeV5.pce_action = RepositoryV5.iea_pending_changes_vPce_action.U;
                        break;
                    case RepositoryV4.iea_pending_changes_vPce_action.D:
                        changeV5.pce_action = RepositoryV5.iea_pending_changes_vPce_action.D;
                        break;
                    case RepositoryV4.iea_pending_changes_vPce_action.I:
                        changeV5.pce_action = RepositoryV5.iea_pending_changes_vPce_action.I;
                        break;
                  }
                // The first and last change stamps are copied pairwise, so the span between the
                // first and latest edit of each pending row is kept.
                changeV5.pce_first_date_of_change = changeV4.pce_first_date_of_change;
                changeV5.pce_first_changed_by = changeV4.pce_first_changed_by;
                changeV5.pce_first_changed_on = changeV4.pce_first_changed_on;
                changeV5.pce_last_date_of_change = changeV4.pce_last_date_of_change;
                changeV5.pce_last_changed_by = changeV4.pce_last_changed_by;
                changeV5.pce_last_changed_on = changeV4.pce_last_changed_on;

                result.pending_changes.Add(changeV5);
            }

            // Changed fields are tied to a field through fid_id and to a pending change through
            // pce_id. Both ids were preserved above, so these links stay intact. The loop variable
            // reuses the name changeV5 but holds a changed-field row.
            foreach (RepositoryV4.iea_changed_fields_v changedV4 in instanceV4.changed_fields)
            {
                var changeV5 = new iea_changed_fields_v();
                changeV5.cfd_id = changedV4.cfd_id;
                changeV5.fid_id = changedV4.fid_id;
                changeV5.pce_id = changedV4.pce_id;
                // Old and new values are copied as stored, with no conversion between types.
                changeV5.cfd_old_value = changedV4.cfd_old_value;
                changeV5.cfd_new_value = changedV4.cfd_new_value;

                result.changed_fields.Add(changeV5);
            }

            // Parameters keep both their default and current values, so a model's parameter
            // settings carry over as they were.
            foreach (RepositoryV4.iea_parameters_v parameterV4 in instanceV4.parameters)
            {
                var parameterV5 = new iea_parameters_v();
                parameterV5.prr_id = parameterV4.prr_id;
                parameterV5.mdl_id = parameterV4.mdl_id;
                parameterV5.prr_code = parameterV4.prr_code;
                parameterV5.prr_description = parameterV4.prr_description;
                parameterV5.prr_default_value = parameterV4.prr_default_value;
                parameterV5.prr_current_value = parameterV4.prr_current_value;

                result.parameters.Add(parameterV5);
            }

            // Hooks are copied last. They stay attached to their model through mdl_id, and their
            // load order and active flag are kept.
            foreach ( RepositoryV4.iea_hooks_v hookV4 in instanceV4.hooks)
            {
                var hookV5 = new iea_hooks_v();
                hookV5.hok_id = hookV4.hok_id;
                hookV5.mdl_id = hookV4.mdl_id;
                hookV5.hok_code = hookV4.hok_code;
                hookV5.hok_load_order = hookV4.hok_load_order;
                hookV5.hok_active_flag = hookV4.hok_active_flag;
                hookV5.hok_description = hookV4.hok_description;
                // Only the CS, Emm and VB languages listed here are mapped by name; any other V4
                // value leaves the V5 language as constructed.
                switch (hookV4.hok_language)
                {
                    case RepositoryV4.iea_hooks_vHok_language.CS:
                        hookV5.hok_language = RepositoryV5.iea_hooks_vHok_language.CS;
                        break;
                    case RepositoryV4.iea_hooks_vHok_language.Emm:
                        hookV5.hok_language = RepositoryV5.iea_hooks_vHok_language.Emm;
                        break;
                    case RepositoryV4.iea_hooks_vHok_language.VB:
                        hookV5.hok_language = RepositoryV5.iea_hooks_vHok_language.VB;
                        break;
                }
                // The definition, location, content and comment are copied as they are, so a
                // hook's body is not parsed or checked during conversion.
                hookV5.hok_definition = hookV4.hok_definition;
                hookV5.hok_location_url = hookV4.hok_location_url;
                hookV5.hok_content = hookV4.hok_content;
                hookV5.hok_comment = hookV4.hok_comment;

                result.hooks.Add(hookV5);
            }

            // The caller receives a fully populated V5 instance built from new row objects, and
            // the V4 instance is not modified.
            return result;
        }
    }
}
