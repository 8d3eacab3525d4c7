/*
 * Converts an in-memory repository database from the RepositoryV10 schema to the RepositoryV11
 * schema by building a fresh V11 object and copying the rows of seven tables into it: models,
 * blocks, fields, pending changes, changed fields, parameters and hooks. Each table has its own
 * loop, which creates a new V11 row, copies properties one by one, translates enum-typed
 * properties through switch statements that match by member name, and appends the row to the
 * matching collection. Row identifiers and the foreign keys between tables are copied unchanged,
 * so the links between tables survive the conversion without any lookup. The method only reads
 * from the source object.
 */
using System;
using Draritix.Producer.Windows.Forms;

namespace Draritix.Producer.Control
{
    /// <summary>
    /// Utility routines.
    /// </summary>
    public partial class Utility : UtilityBase
    {
        /// <summary>
        /// Returns a new V11 database and leaves databaseFrom unchanged. A null databaseFrom, or a
        /// null collection on it, makes the matching foreach throw a NullReferenceException, and
        /// the exception reaches the caller instead of a partly filled result. Within each table,
        /// output rows keep the order in which the source collection enumerates them.
        /// </summary>
        private RepositoryV11.iea_database_v ConvertRepository(RepositoryV10.iea_database_v databaseFrom)
        {
            // Add is called on result.models, result.blocks and the other collections straight
            // after construction, so this conversion depends on the V11 constructor creating those
            // collections.
            RepositoryV11.iea_database_v result = new RepositoryV11.iea_database_v();

            // Convert from V10-V11.
            foreach (RepositoryV10.iea_models_v model in databaseFrom.models)
            {
                // One new V11 model row is made for each source model, and every property is
                // copied directly because the model table needs no value translation.
                RepositoryV11.iea_models_v newRow = new RepositoryV11.iea_models_v();
                // mdl_id is kept as is because blocks, parameters and hooks refer to their model
                // through this same identifier, and none of those references is rewritten later.
                newRow.mdl_id=model.mdl_id;
                newRow.mdl_code=model.mdl_code;
                newRow.mdl_name=model.mdl_name;
                newRow.mdl_version=model.mdl_version;
                newRow.mdl_description=model.mdl_description;
                newRow.mdl_copyright=model.mdl_copyright;
                newRow.mdl_comment=model.mdl_comment;
                newRow.mdl_company=model.mdl_company;
                newRow.mdl_author=model.mdl_author;
                newRow.mdl_password_access=model.mdl_password_access;
                newRow.mdl_password_edit_model=model.mdl_password_edit_model;
                newRow.mdl_allow_changes_outside_blocks_flag=model.mdl_allow_changes_outside_blocks_flag;
                newRow.mdl_date_last_downloaded=model.mdl_date_last_downloaded;
                newRow.mdl_date_last_uploaded=model.mdl_date_last_uploaded;
                newRow.mdl_last_opened_by=model.mdl_last_opened_by;
                newRow.mdl_last_opened_on=model.mdl_last_opened_on;
                newRow.mdl_date_last_opened=model.mdl_date_last_opened;
                newRow.mdl_last_updated_by=model.mdl_last_updated_by;
                newRow.mdl_last_updated_on=model.mdl_last_updated_on;
                newRow.mdl_date_last_updated=model.mdl_date_last_updated;
                newRow.mdl_already_asked_for_parameters_flag=model.mdl_already_asked_for_parameters_flag;
                newRow.mdl_last_connection_name=model.mdl_last_connection_name;
                               
                result.models.Add(newRow);                
            }

            // Blocks mix plain copies with four layout enums and one anchor enum, and each of
            // those enums is translated below.
            foreach (RepositoryV10.iea_blocks_v block in databaseFrom.blocks)
            {
                RepositoryV11.iea_blocks_v newRow = new RepositoryV11.iea_blocks_v();
                // blk_id is kept so that fields, pending changes and other blocks, through
                // blk_id_anchor_to, still point at the right block after conversion.
                newRow.blk_id = block.blk_id;
                newRow.mdl_id=block.mdl_id;
                newRow.blk_code=block.blk_code;
                newRow.blk_label_singular=block.blk_label_singular;
                newRow.blk_label_plural=block.blk_label_plural;
                newRow.blk_download_order=block.blk_download_order;
                newRow.blk_upload_order=block.blk_upload_order;
                newRow.blk_select_business_object=block.blk_select_business_object;
                newRow.blk_select_clause=block.blk_select_clause;
                newRow.blk_select_filter_clause=block.blk_select_filter_clause;
                newRow.blk_select_ordering_clause=block.blk_select_ordering_clause;
                newRow.blk_primary_key_expression=block.blk_primary_key_expression;
                newRow.blk_transaction_expression=block.blk_transaction_expression;
                newRow.blk_layout_range=block.blk_layout_range;

                // The V10 and V11 enums are separate types, so each value is mapped by matching
                // member names rather than assigned directly. A source value that matches no case
                // falls through the switch and leaves the new row's property as the V11
                // constructor set it. For example, a V10 specification becomes V11 specification,
                // while an unlisted value is not carried over.
                switch(block.blk_repeat_columns_along)
                {
                    case RepositoryV10.iea_blocks_vBlk_repeat_columns_along.maximum_length:

                        newRow.blk_repeat_columns_along = RepositoryV11.iea_blocks_vBlk_repeat_columns_along.maximum_length;

                        break;
                    case RepositoryV10.iea_blocks_vBlk_repeat_columns_along.minimum_length:

                        newRow.blk_repeat_columns_along = RepositoryV11.iea_blocks_vBlk_repeat_columns_along.minimum_length;

                        break;
                    case RepositoryV10.iea_blocks_vBlk_repeat_columns_along.specification:

                        newRow.blk_repeat_columns_along = RepositoryV11.iea_blocks_vBlk_repeat_columns_along.specification;

                        break;
                }

                // The direction has two cases, left_to_right and right_to_left; a block laid out
                // right_to_left in V10 gets right_to_left in V11.
                switch(block.blk_repeat_columns_direction)
                {
                    case RepositoryV10.iea_blocks_vBlk_repeat_columns_direction.left_to_right:

                        newRow.blk_repeat_columns_direction = RepositoryV11.iea_blocks_vBlk_repeat_columns_direction.left_to_right;

                        break;
                    case RepositoryV10.iea_blocks_vBlk_repeat_columns_direction.right_to_left:

                        newRow.blk_repeat_columns_direction = RepositoryV11.iea_blocks_vBlk_repeat_columns_direction.right_to_left;

                        break;
                }

                // The same three-way name mapping used for columns is applied here to the row
                // axis.
                switch(block.blk_repeat_rows_along)
                {
                    case RepositoryV10.iea_blocks_vBlk_repeat_rows_along.maximum_length:

                        newRow.blk_repeat_rows_along = RepositoryV11.iea_blocks_vBlk_repeat_rows_along.maximum_length;

                        break;
                    case RepositoryV10.iea_blocks_vBlk_repeat_rows_along.minimum_length:

                        newRow.blk_repeat_rows_along = RepositoryV11.iea_blocks_vBlk_repeat_rows_along.minimum_length;

                        break;
                    case RepositoryV10.iea_blocks_vBlk_repeat_rows_along.specification:

                        newRow.blk_repeat_rows_along = RepositoryV11.iea_blocks_vBlk_repeat_rows_along.specification;

                        break;
                }

                // Two-way mapping for the row direction, either top_to_bottom or bottom_to_top.
                switch(block.blk_repeat_rows_direction)
                {
                    case RepositoryV10.iea_blocks_vBlk_repeat_rows_direction.top_to_bottom:

                        newRow.blk_repeat_rows_direction = RepositoryV11.iea_blocks_vBlk_repeat_rows_direction.top_to_bottom;

                        break;
                    case RepositoryV10.iea_blocks_vBlk_repeat_rows_direction.bottom_to_top:

                        newRow.blk_repeat_rows_direction = RepositoryV11.iea_blocks_vBlk_repeat_rows_direction.bottom_to_top;

                        break;
                }
                
                // Flags, the fixed position and the start coordinates need no translation and are
                // copied directly.
                newRow.blk_active_flag=block.blk_active_flag;
                newRow.blk_allow_insert_flag=block.blk_allow_insert_flag;
                newRow.blk_allow_update_flag=block.blk_allow_update_flag;
                newRow.blk_allow_delete_flag=block.blk_allow_delete_flag;
                newRow.blk_fixed_position=block.blk_fixed_position;
                newRow.blk_start_position_x=block.blk_start_position_x;
                newRow.blk_start_position_y=block.blk_start_position_y;
                newRow.blk_start_position_z=block.blk_start_position_z;
                // The anchor target is the identifier of another block and is copied unchanged; it
                // stays valid because every block keeps its original blk_id above.
                newRow.blk_id_anchor_to = block.blk_id_anchor_to;

                // Eight corner values are mapped by name: bottom_left, bottom_right, top_left and
                // top_right, plus the four front_ corners. As with the other enums, an unlisted
                // source value leaves the property as the V11 constructor set it.
                switch (block.blk_anchor_to_corner)
                {
                    case RepositoryV10.iea_blocks_vBlk_anchor_to_corner.bottom_left_corner:
                        newRow.blk_anchor_to_corner = RepositoryV11.iea_blocks_vBlk_anchor_to_corner.bottom_left_corner;
                        break;
                    case RepositoryV10.iea_blocks_vBlk_anchor_to_corner.bottom_right_corner:
                        newRow.blk_anchor_to_corner = RepositoryV11.iea_blocks_vBlk_anchor_to_corner.bottom_right_corner;
                        break;
                    case RepositoryV10.iea_blocks_vBlk_anchor_to_corner.front_lower_left_corner:
                        newRow.blk_anchor_to_corner = RepositoryV11.iea_blocks_vBlk_anchor_to_corner.front_lower_left_corner;
                        break;
                    case RepositoryV10.iea_blocks_vBlk_anchor_to_corner.front_lower_right_corner:
                        newRow.blk_anchor_to_corner = RepositoryV11.iea_blocks_vBlk_anchor_to_corner.front_lower_right_corner;
                        break;
                    case RepositoryV10.iea_blocks_vBlk_anchor_to_corner.front_upper_left_corner:
                        newRow.blk_anchor_to_corner = RepositoryV11.iea_blocks_vBlk_anchor_to_corner.front_upper_left_corner;
                        break;
                    case RepositoryV10.iea_blocks_vBlk_anchor_to_corner.front_upper_right_corner:
                        newRow.blk_anchor_to_corner = RepositoryV11.iea_blocks_vBlk_anchor_to_corner.front_upper_right_corner;
                        break;
                    case RepositoryV10.iea_blocks_vBlk_anchor_to_corner.top_left_corner:
                        newRow.blk_anchor_to_corner = RepositoryV11.iea_blocks_vBlk_anchor_to_corner.top_left_corner;
                        break;
                    case RepositoryV10.iea_blocks_vBlk_anchor_to_corner.top_right_corner:
                        newRow.blk_anchor_to_corner = RepositoryV11.iea_blocks_vBlk_anchor_to_corner.top_right_corner;
                        break;
                }                                                                             
                                                                       
                // Offsets, constraints, border widths, the comment and the named range names are
                // copied one to one.
                newRow.blk_anchor_offset_x=block.blk_anchor_offset_x;
                newRow.blk_anchor_offset_y=block.blk_anchor_offset_y;
                newRow.blk_anchor_offset_z=block.blk_anchor_offset_z;
                newRow.blk_constrain_min_x=block.blk_constrain_min_x;
                newRow.blk_constrain_max_x=block.blk_constrain_max_x;
                newRow.blk_constrain_min_y=block.blk_constrain_min_y;
                newRow.blk_constrain_max_y=block.blk_constrain_max_y;
                newRow.blk_constrain_min_z=block.blk_constrain_min_z;
                newRow.blk_constrain_max_z=block.blk_constrain_max_z;
                newRow.blk_border_width_left=block.blk_border_width_left;
                newRow.blk_border_width_right=block.blk_border_width_right;
                newRow.blk_border_width_top=block.blk_border_width_top;
                newRow.blk_border_width_bottom=block.blk_border_width_bottom;
                newRow.blk_border_width_front=block.blk_border_width_front;
                newRow.blk_border_width_behind=block.blk_border_width_behind;
                newRow.blk_comment=block.blk_comment;
                newRow.blk_named_range_data=block.blk_named_range_data;
                newRow.blk_named_range_border=block.blk_named_range_border;
                // Runtime state is carried over as well: the last transaction seen, the current
                // extent on each axis and the layout-done flag. A converted block therefore keeps
                // the state it had in V10 rather than starting fresh.
                newRow.blk_last_transaction_seen=block.blk_last_transaction_seen;
                newRow.blk_current_min_x=block.blk_current_min_x;
                newRow.blk_current_max_x=block.blk_current_max_x;
                newRow.blk_current_min_y=block.blk_current_min_y;
                newRow.blk_current_max_y=block.blk_current_max_y;
                newRow.blk_current_min_z=block.blk_current_min_z;
                newRow.blk_current_max_z=block.blk_current_max_z;
                newRow.blk_has_done_layout=block.blk_has_done_layout;

                result.blocks.Add(newRow);                
            }

            // Fields are a straight copy with no enum translation.
            foreach (RepositoryV10.iea_fields_v field in databaseFrom.fields)
            {
                RepositoryV11.iea_fields_v newRow = new RepositoryV11.iea_fields_v();
                // fid_id is kept because changed field rows refer to fields through it, and blk_id
                // ties each field to its converted block.
                newRow.fid_id = field.fid_id;
                newRow.blk_id = field.blk_id;
                newRow.fid_name = field.fid_name;
                newRow.fid_internal_datatype = field.fid_internal_datatype;
                newRow.fid_sync_back_flag = field.fid_sync_back_flag;
                newRow.fid_expression_flag = field.fid_expression_flag;
                newRow.fid_read_only_flag = field.fid_read_only_flag;
                newRow.fid_default_value = field.fid_default_value;
                newRow.fid_sorting_order = field.fid_sorting_order;
                newRow.fid_list_source = field.fid_list_source;
                newRow.fid_list_code_field = field.fid_list_code_field;
                newRow.fid_list_value_field = field.fid_list_value_field;
                newRow.fid_replace_column_expressions_flag = field.fid_replace_column_expressions_flag;
                newRow.fid_expression_sync_back_field = field.fid_expression_sync_back_field;
                newRow.fid_precision = field.fid_precision;
                newRow.fid_scale = field.fid_scale;
                newRow.fid_max_length = field.fid_max_length;
                newRow.fid_expression = field.fid_expression;

                result.fields.Add(newRow);
            }

            // Pending change rows keep their pce_id, so changed field rows that point at them
            // through pce_id stay linked.
            foreach (RepositoryV10.iea_pending_changes_v pendingChange in databaseFrom.pending_changes)
            {
                RepositoryV11.iea_pending_changes_v newRow = new RepositoryV11.iea_pending_changes_v();

                newRow.pce_id = pendingChange.pce_id;
                newRow.pce_seq = pendingChange.pce_seq;
                newRow.blk_id = pendingChange.blk_id;
                newRow.pce_pk_value = pendingChange.pce_pk_value;
                newRow.pce_transaction_last_updated = pendingChange.pce_transaction_last_updated;

                // The action is mapped by name across deletion, insertion and update; an unlisted
                // value leaves the property as the V11 constructor set it.
                switch (pendingChange.pce_action)
                {
                    case RepositoryV10.iea_pending_changes_vPce_action.deletion:
                        newRow.pce_action = RepositoryV11.iea_pending_changes_vPce_action.deletion;
                        break;
                    case RepositoryV10.iea_pending_changes_vPce_action.insertion:
                        newRow.pce_action = RepositoryV11.iea_pending_changes_vPce_action.insertion;
                        break;
                    case RepositoryV10.iea_pending_changes_vPce_action.update:
                        newRow.pce_action = RepositoryV11.iea_pending_changes_vPce_action.update;
                        break;
                }                

                // The first and last change details (date, who and where) are copied unchanged.
                newRow.pce_first_date_of_change = pendingChange.pce_first_date_of_change;
                newRow.pce_first_changed_by = pendingChange.pce_first_changed_by;
                newRow.pce_first_changed_on = pendingChange.pce_first_changed_on;
                newRow.pce_last_date_of_change = pendingChange.pce_last_date_of_change;
                newRow.pce_last_changed_by = pendingChange.pce_last_changed_by;
                newRow.pce_last_changed_on = pendingChange.pce_last_changed_on;

                result.pending_changes.Add(newRow);                
            }

            // Changed field rows are the leaves of the key chain. Each one points at a field
            // through fid_id and at a pending change through pce_id, and both were kept unchanged
            // above, so this copy needs no lookup.
            foreach (RepositoryV10.iea_changed_fields_v changedField in databaseFrom.changed_fields)
            {
                RepositoryV11.iea_changed_fields_v newRow = new RepositoryV11.iea_changed_fields_v();

                newRow.cfd_id = changedField.cfd_id;
                newRow.fid_id = changedField.fid_id;
                newRow.pce_id  = changedField.pce_id;
                newRow.cfd_old_value = changedField.cfd_old_value;
                newRow.cfd_new_value = changedField.cfd_new_value;

                result.changed_fields.Add(newRow);
            }

            // Parameters carry both a default value and a current value, and both are copied, so
            // the current value a model held in V10 is kept.
            foreach (RepositoryV10.iea_parameters_v parameter in databaseFrom.parameters)
            {
                RepositoryV11.iea_parameters_v newRow = new RepositoryV11.iea_parameters_v();

                newRow.prr_id = parameter.prr_id;
                newRow.mdl_id = parameter.mdl_id;
                newRow.prr_code = parameter.prr_code;
                newRow.prr_description = parameter.prr_description;
                newRow.prr_default_value = parameter.prr_default_value;
                newRow.prr_current_value = parameter.prr_current_value;

                result.parameters.Add(newRow);
            }

            // Hooks are copied field by field, with one translated enum and one property that does
            // not come from the source.
            foreach (RepositoryV10.iea_hooks_v hook in databaseFrom.hooks)
            {
                RepositoryV11.iea_hooks_v newRow = new RepositoryV11.iea_hooks_v();

                newRow.hok_id = hook.hok_id;
                newRow.mdl_id = hook.mdl_id;
                newRow.hok_code = hook.hok_code;
                newRow.hok_load_order = hook.hok_load_order;
                newRow.hok_active_flag = hook.hok_active_flag;
                newRow.hok_description = hook.hok_description;
                
                // Three languages are mapped by name: csharp, python and vbdotnet; an unlisted
                // source language leaves hok_language as the new row's constructor set it.
                switch (hook.hok_language)
                {
                    case RepositoryV10.iea_hooks_vHok_language.csharp:

                        newRow.hok_language = RepositoryV11.iea_hooks_vHok_language.csharp;

                        break;
                    case RepositoryV10.iea_hooks_vHok_language.python:

                        newRow.hok_language = RepositoryV11.iea_hooks_vHok_language.python;

                        break;
                    case RepositoryV10.iea_hooks_vHok_language.vbdotnet:

                        newRow.hok_language = RepositoryV11.iea_hooks_vHok_language.vbdotnet;

                        break;
                }                

                // The definition, location, checksum, content, comment, size and remote-loading
                // flag are copied unchanged.
                newRow.hok_definition = hook.hok_definition;
                newRow.hok_location_url = hook.hok_location_url;
                newRow.hok_checksum = hook.hok_checksum;
                newRow.hok_content = hook.hok_content;
                newRow.hok_comment = hook.hok_comment;
                newRow.hok_file_size_bytes = hook.hok_file_size_bytes;
                newRow.hok_load_always_from_remote = hook.hok_load_always_from_remote;
                // hok_document_id is the one property in this method not taken from the source
                // row: every converted hook gets null here.
                newRow.hok_document_id = null;

                result.hooks.Add(newRow);                
            }

            // This line is reached only when all seven loops finish, and each table in the
            // returned object then holds as many rows as the source enumerated.
            return result;
        }
    }
}
