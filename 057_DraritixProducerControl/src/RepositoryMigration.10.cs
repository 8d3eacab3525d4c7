/*
 * Converts a V10 repository database into a new V11 database by copying it table by table.
 * PerformMigration creates an empty V11 database. It then walks the V10 lists of models, blocks,
 * fields, pending changes, changed fields, parameters and hooks in that order, building one V11
 * record per V10 record and appending it to the matching V11 list. Ids and foreign-key columns are
 * copied unchanged, so the links between rows still resolve after migration. Enum columns are
 * translated member by member through switches, and a few V11 columns that are not read from V10
 * are set to null.
 */
using Draritix.Basics;
using Draritix.Producer.Control.RepositoryV10;
using Draritix.Producer.Control.RepositoryV11;

namespace Draritix.Producer.Control
{
    public static partial class RepositoryMigration
    {
        /// <summary>
        /// Returns the V11 database it builds. Each V11 list holds the same number of records as
        /// its V10 source, in the same order, because every loop appends in enumeration order with
        /// no filtering. Duplicate ids in V10 therefore stay duplicated in V11. A null V10 list
        /// makes its foreach throw a NullReferenceException, and the migration stops there. Every
        /// Add call relies on the freshly constructed V11 database already holding its lists.
        /// </summary>
        private static RepositoryV11.iea_database_v PerformMigration(GlobalState gs, ExecutionOptions eo, Draritix.Producer.Control.RepositoryV10.iea_database_v v10)
        {
            Draritix.Producer.Control.RepositoryV11.iea_database_v v11 = new Draritix.Producer.Control.RepositoryV11.iea_database_v();

            // Models are copied first. Keeping mdl_id unchanged is what lets the blocks,
            // parameters and hooks copied below, which refer to a model through mdl_id, keep
            // pointing at the same model.
            foreach (Draritix.Producer.Control.RepositoryV10.iea_models_v v10model in v10.models)
            {
                Draritix.Producer.Control.RepositoryV11.iea_models_v v11model = new Draritix.Producer.Control.RepositoryV11.iea_models_v();
                v11model.mdl_id = v10model.mdl_id;
                v11model.mdl_code = v10model.mdl_code;
                v11model.mdl_name = v10model.mdl_name;
                v11model.mdl_version = v10model.mdl_version;
                v11model.mdl_description = v10model.mdl_description;
                v11model.mdl_copyright = v10model.mdl_copyright;
                v11model.mdl_comment = v10model.mdl_comment;
                v11model.mdl_company = v10model.mdl_company;
                v11model.mdl_author = v10model.mdl_author;
                // Both password columns are carried over exactly as stored, with no re-encoding,
                // so whatever form V10 held them in is the form V11 receives.
                v11model.mdl_password_access = v10model.mdl_password_access;
                v11model.mdl_password_edit_model = v10model.mdl_password_edit_model;
                v11model.mdl_allow_changes_outside_blocks_flag = v10model.mdl_allow_changes_outside_blocks_flag;
                // The download, upload, open and update timestamps and user columns are copied one
                // to one, so the migrated model keeps its whole access and sync history.
                v11model.mdl_date_last_downloaded = v10model.mdl_date_last_downloaded;
                v11model.mdl_date_last_uploaded = v10model.mdl_date_last_uploaded;
                v11model.mdl_last_opened_by = v10model.mdl_last_opened_by;
                v11model.mdl_last_opened_on = v10model.mdl_last_opened_on;
                v11model.mdl_date_last_opened = v10model.mdl_date_last_opened;
                v11model.mdl_last_updated_by = v10model.mdl_last_updated_by;
                v11model.mdl_last_updated_on = v10model.mdl_last_updated_on;
                v11model.mdl_date_last_updated = v10model.mdl_date_last_updated;
                v11model.mdl_already_asked_for_parameters_flag = v10model.mdl_already_asked_for_parameters_flag;
                v11model.mdl_last_connection_name = v10model.mdl_last_connection_name;
                v11.models.Add(v11model);
            }

            // Each block keeps both blk_id and mdl_id. Fields, pending changes and other blocks
            // refer to a block by blk_id, and the block's owning model is found through mdl_id, so
            // both must survive unchanged.
            foreach (Draritix.Producer.Control.RepositoryV10.iea_blocks_v v10block in v10.blocks)
            {
                Draritix.Producer.Control.RepositoryV11.iea_blocks_v v11block = new Draritix.Producer.Control.RepositoryV11.iea_blocks_v();
                v11block.blk_id = v10block.blk_id;
                v11block.mdl_id = v10block.mdl_id;
                v11block.blk_code = v10block.blk_code;
                v11block.blk_label_singular = v10block.blk_label_singular;
                v11block.blk_label_plural = v10block.blk_label_plural;
                // The download and upload order numbers are copied as is, so blocks are processed
                // in the same sequence after migration as before.
                v11block.blk_download_order = v10block.blk_download_order;
                v11block.blk_upload_order = v10block.blk_upload_order;
                v11block.blk_select_business_object = v10block.blk_select_business_object;
                v11block.blk_select_clause = v10block.blk_select_clause;
                v11block.blk_select_filter_clause = v10block.blk_select_filter_clause;
                v11block.blk_select_ordering_clause = v10block.blk_select_ordering_clause;
                v11block.blk_primary_key_expression = v10block.blk_primary_key_expression;
                v11block.blk_transaction_expression = v10block.blk_transaction_expression;
                v11block.blk_layout_range = v10block.blk_layout_range;
                // Enum values are translated by matching member names instead of casting, so the
                // result does not depend on the two enum types sharing numeric values. For
                // example, V10 divider becomes V11 divider. If a V10 value matches none of the
                // three cases, nothing is assigned and the V11 field keeps whatever value the new
                // block was constructed with.
                switch (v10block.blk_repeat_columns_along)
                {
                    case RepositoryV10.iea_blocks_vBlk_repeat_columns_along.rows:
                        v11block.blk_repeat_columns_along = RepositoryV11.iea_blocks_vBlk_repeat_columns_along.rows;
                        break;
                    case RepositoryV10.iea_blocks_vBlk_repeat_columns_along.divider:
                        v11block.blk_repeat_columns_along = RepositoryV11.iea_blocks_vBlk_repeat_columns_along.divider;
                        break;
                    case RepositoryV10.iea_blocks_vBlk_repeat_columns_along.block:
                        v11block.blk_repeat_columns_along = RepositoryV11.iea_blocks_vBlk_repeat_columns_along.block;
                        break;
                }
                // The same name-by-name mapping applies here, with two members, right and left.
                // Any other value leaves the V11 direction at its constructed value.
                switch (v10block.blk_repeat_columns_direction)
                {
                    case RepositoryV10.iea_blocks_vBlk_repeat_columns_direction.right:
                        v11block.blk_repeat_columns_direction = RepositoryV11.iea_blocks_vBlk_repeat_columns_direction.right;
                        break;
                    case RepositoryV10.iea_blocks_vBlk_repeat_columns_direction.left:
                        v11block.blk_repeat_columns_direction = RepositoryV11.iea_blocks_vBlk_repeat_columns_direction.left;
                        break;
                }
                // Rows can repeat along columns, a divider or a block. Each is mapped to the
                // member of the same name, and an unmatched value leaves the V11 field untouched.
                switch (v10block.blk_repeat_rows_along)
                {
                    case RepositoryV10.iea_blocks_vBlk_repeat_rows_along.columns:
                        v11block.blk_repeat_rows_along = RepositoryV11.iea_blocks_vBlk_repeat_rows_along.columns;
                        break;
                    case RepositoryV10.iea_blocks_vBlk_repeat_rows_along.divider:
                        v11block.blk_repeat_rows_along = RepositoryV11.iea_blocks_vBlk_repeat_rows_along.divider;
                        break;
                    case RepositoryV10.iea_blocks_vBlk_repeat_rows_along.block:
                        v11block.blk_repeat_rows_along = RepositoryV11.iea_blocks_vBlk_repeat_rows_along.block;
                        break;
                }
                // Up and down map to themselves. As with the other switches, an unmatched value
                // leaves the V11 field untouched.
                switch (v10block.blk_repeat_rows_direction)
                {
                    case RepositoryV10.iea_blocks_vBlk_repeat_rows_direction.down:
                        v11block.blk_repeat_rows_direction = RepositoryV11.iea_blocks_vBlk_repeat_rows_direction.down;
                        break;
                    case RepositoryV10.iea_blocks_vBlk_repeat_rows_direction.up:
                        v11block.blk_repeat_rows_direction = RepositoryV11.iea_blocks_vBlk_repeat_rows_direction.up;
                        break;
                }
                v11block.blk_active_flag = v10block.blk_active_flag;
                v11block.blk_allow_insert_flag = v10block.blk_allow_insert_flag;
                v11block.blk_allow_update_flag = v10block.blk_allow_update_flag;
                v11block.blk_allow_delete_flag = v10block.blk_allow_delete_flag;
                v11block.blk_fixed_position = v10block.blk_fixed_position;
                v11block.blk_start_position_x = v10block.blk_start_position_x;
                v11block.blk_start_position_y = v10block.blk_start_position_y;
                v11block.blk_start_position_z = v10block.blk_start_position_z;
                // blk_id_anchor_to holds another block's blk_id. It stays valid only because every
                // block's blk_id is copied unchanged in this same loop.
                v11block.blk_id_anchor_to = v10block.blk_id_anchor_to;
                // The anchor corner is nullable. Reading .Value on a null Nullable would throw an
                // InvalidOperationException, so the switch runs only when a value is present. When
                // V10 holds null, the V11 field is never assigned and keeps its constructed value.
                if (v10block.blk_anchor_to_corner != null)
                {
                    // All eight corner and depth positions are mapped by name. For example, V10
                    // behind becomes V11 behind and V10 none becomes V11 none, which is distinct
                    // from the null case handled above.
                    switch (v10block.blk_anchor_to_corner.Value)
                    {
                        case RepositoryV10.iea_blocks_vBlk_anchor_to_corner.topright:
                            v11block.blk_anchor_to_corner = RepositoryV11.iea_blocks_vBlk_anchor_to_corner.topright;
                            break;
                        case RepositoryV10.iea_blocks_vBlk_anchor_to_corner.topleft:
                            v11block.blk_anchor_to_corner = RepositoryV11.iea_blocks_vBlk_anchor_to_corner.topleft;
                            break;
                        case RepositoryV10.iea_blocks_vBlk_anchor_to_corner.none:
                            v11block.blk_anchor_to_corner = RepositoryV11.iea_blocks_vBlk_anchor_to_corner.none;
                            break;
                        case RepositoryV10.iea_blocks_vBlk_anchor_to_corner.bottomright:
                            v11block.blk_anchor_to_corner = RepositoryV11.iea_blocks_vBlk_anchor_to_corner.bottomright;
                            break;
                        case RepositoryV10.iea_blocks_vBlk_anchor_to_corner.bottomleft:
                            v11block.blk_anchor_to_corner = RepositoryV11.iea_blocks_vBlk_anchor_to_corner.bottomleft;
                            break;
                        case RepositoryV10.iea_blocks_vBlk_anchor_to_corner.behind:
                            v11block.blk_anchor_to_corner = RepositoryV11.iea_blocks_vBlk_anchor_to_corner.behind;
                            break;
                        case RepositoryV10.iea_blocks_vBlk_anchor_to_corner.front:
                            v11block.blk_anchor_to_corner = RepositoryV11.iea_blocks_vBlk_anchor_to_corner.front;
                            break;
                        case RepositoryV10.iea_blocks_vBlk_anchor_to_corner.center:
                            v11block.blk_anchor_to_corner = RepositoryV11.iea_blocks_vBlk_anchor_to_corner.center;
                            break;
                    }
                }
                // Anchor offsets, min and max constraints and border widths on all three axes are
                // copied verbatim, so a migrated block keeps its layout geometry.
                v11block.blk_anchor_offset_x = v10block.blk_anchor_offset_x;
                v11block.blk_anchor_offset_y = v10block.blk_anchor_offset_y;
                v11block.blk_anchor_offset_z = v10block.blk_anchor_offset_z;
                v11block.blk_constrain_min_x = v10block.blk_constrain_min_x;
                v11block.blk_constrain_max_x = v10block.blk_constrain_max_x;
                v11block.blk_constrain_min_y = v10block.blk_constrain_min_y;
                v11block.blk_constrain_max_y = v10block.blk_constrain_max_y;
                v11block.blk_constrain_min_z = v10block.blk_constrain_min_z;
                v11block.blk_constrain_max_z = v10block.blk_constrain_max_z;
                v11block.blk_border_width_left = v10block.blk_border_width_left;
                v11block.blk_border_width_right = v10block.blk_border_width_right;
                v11block.blk_border_width_top = v10block.blk_border_width_top;
                v11block.blk_border_width_bottom = v10block.blk_border_width_bottom;
                v11block.blk_border_width_front = v10block.blk_border_width_front;
                v11block.blk_border_width_behind = v10block.blk_border_width_behind;
                v11block.blk_comment = v10block.blk_comment;
                v11block.blk_named_range_data = v10block.blk_named_range_data;
                v11block.blk_named_range_border = v10block.blk_named_range_border;
                // The last transaction seen is carried over so that change tracking for the block
                // continues from the same point after migration.
                v11block.blk_last_transaction_seen = v10block.blk_last_transaction_seen;
                // The current extents and the has-done-layout flag are copied together, so a block
                // that was already laid out in V10 is still marked as laid out, with the same
                // bounds, in V11.
                v11block.blk_current_min_x = v10block.blk_current_min_x;
                v11block.blk_current_max_x = v10block.blk_current_max_x;
                v11block.blk_current_min_y = v10block.blk_current_min_y;
                v11block.blk_current_max_y = v10block.blk_current_max_y;
                v11block.blk_current_min_z = v10block.blk_current_min_z;
                v11block.blk_current_max_z = v10block.blk_current_max_z;
                v11block.blk_has_done_layout = v10block.blk_has_done_layout;
                v11.blocks.Add(v11block);
            }

            // Fields keep fid_id and blk_id. The first is referenced by changed-field rows, and
            // the second ties each field to its block.
            foreach (Draritix.Producer.Control.RepositoryV10.iea_fields_v v10field in v10.fields)
            {
                Draritix.Producer.Control.RepositoryV11.iea_fields_v v11field = new Draritix.Producer.Control.RepositoryV11.iea_fields_v();
                v11field.fid_id = v10field.fid_id;
                v11field.blk_id = v10field.blk_id;
                v11field.fid_name = v10field.fid_name;
                // Datatype, precision, scale and max length are copied as a group, so any value
                // limits derived from them stay the same in V11.
                v11field.fid_internal_datatype = v10field.fid_internal_datatype;
                v11field.fid_sync_back_flag = v10field.fid_sync_back_flag;
                v11field.fid_expression_flag = v10field.fid_expression_flag;
                v11field.fid_read_only_flag = v10field.fid_read_only_flag;
                v11field.fid_default_value = v10field.fid_default_value;
                v11field.fid_sorting_order = v10field.fid_sorting_order;
                v11field.fid_list_source = v10field.fid_list_source;
                v11field.fid_list_code_field = v10field.fid_list_code_field;
                v11field.fid_list_value_field = v10field.fid_list_value_field;
                v11field.fid_replace_column_expressions_flag = v10field.fid_replace_column_expressions_flag;
                v11field.fid_expression_sync_back_field = v10field.fid_expression_sync_back_field;
                v11field.fid_precision = v10field.fid_precision;
                v11field.fid_scale = v10field.fid_scale;
                v11field.fid_max_length = v10field.fid_max_length;
                v11field.fid_expression = v10field.fid_expression;
                v11.fields.Add(v11field);
            }

            // Pending changes keep pce_id, because changed-field rows point at their pending
            // change through it. pce_seq and the primary-key value are copied so the queued
            // changes keep their order and their target row.
            foreach (Draritix.Producer.Control.RepositoryV10.iea_pending_changes_v v10change in v10.pending_changes)
            {
                Draritix.Producer.Control.RepositoryV11.iea_pending_changes_v v11change = new Draritix.Producer.Control.RepositoryV11.iea_pending_changes_v();
                v11change.pce_id = v10change.pce_id;
                v11change.pce_seq = v10change.pce_seq;
                v11change.blk_id = v10change.blk_id;
                v11change.pce_pk_value = v10change.pce_pk_value;
                v11change.pce_transaction_last_updated = v10change.pce_transaction_last_updated;
                switch (v10change.pce_action)
                {
                    case RepositoryV10.iea_pending_changes_vPce_action.U:
                        v11change.pce_action = RepositoryV11.iea_pending_changes_vPce_action.U;
                        break;
                    case RepositoryV10.iea_pending_changes_vPce_action.I:
                        v11change.pce_action = RepositoryV11.iea_pending_changes_vPce_action.I;
                        break;
                    case RepositoryV10.iea_pending_changes_vPce_action.D:
                        v11change.pce_action = RepositoryV11.iea_pending_changes_vPce_action.D;
                        break;
                }
                // Both the first and the last change stamps, each with date, user and location,
                // are copied so the pending change keeps its full history.
                v11change.pce_first_date_of_change = v10change.pce_first_date_of_change;
                v11change.pce_first_changed_by = v10change.pce_first_changed_by;
                v11change.pce_first_changed_on = v10change.pce_first_changed_on;
                v11change.pce_last_date_of_change = v10change.pce_last_date_of_change;
                v11change.pce_last_changed_by = v10change.pce_last_changed_by;
                v11change.pce_last_changed_on = v10change.pce_last_changed_on;
                v11.pending_changes.Add(v11change);
            }

            // Each changed-field row links a field, through fid_id, to a pending change, through
            // pce_id. Both targets were copied with their ids intact earlier in this method, so
            // the links still resolve. The old and new values are copied verbatim.
            foreach (RepositoryV10.iea_changed_fields_v v10fchange in v10.changed_fields)
            {
                RepositoryV11.iea_changed_fields_v v11fchange = new RepositoryV11.iea_changed_fields_v();
                v11fchange.cfd_id = v10fchange.cfd_id;
                v11fchange.fid_id = v10fchange.fid_id;
                v11fchange.pce_id = v10fchange.pce_id;
                v11fchange.cfd_old_value = v10fchange.cfd_old_value;
                v11fchange.cfd_new_value = v10fchange.cfd_new_value;
                v11.changed_fields.Add(v11fchange);
            }

            // Parameters keep prr_id and mdl_id, and they keep both their default and current
            // values, so a model's parameter settings carry over unchanged.
            foreach (Draritix.Producer.Control.RepositoryV10.iea_parameters_v v10par in v10.parameters)
            {
                Draritix.Producer.Control.RepositoryV11.iea_parameters_v v11par = new Draritix.Producer.Control.RepositoryV11.iea_parameters_v();
                v11par.prr_id = v10par.prr_id;
                v11par.mdl_id = v10par.mdl_id;
                v11par.prr_code = v10par.prr_code;
                v11par.prr_description = v10par.prr_description;
                v11par.prr_default_value = v10par.prr_default_value;
                v11par.prr_current_value = v10par.prr_current_value;

                // None of these four list columns are read from the V10 record. Every migrated
                // parameter gets null for its list source, code field, value field and sort
                // expression, so no parameter has a value list immediately after migration.
                v11par.prr_list_source = null;
                v11par.prr_list_code_field = null;
                v11par.prr_list_value_field = null;
                v11par.prr_list_sort_expression = null;

                v11.parameters.Add(v11par);
            }

            // Hooks keep their id, model link, load order and active flag, so the same hooks run
            // in the same order for each model after migration.
            foreach (RepositoryV10.iea_hooks_v v10hook in v10.hooks)
            {
                RepositoryV11.iea_hooks_v v11hook = new RepositoryV11.iea_hooks_v();
                v11hook.hok_id = v10hook.hok_id;
                v11hook.mdl_id = v10hook.mdl_id;
                v11hook.hok_code = v10hook.hok_code;
                v11hook.hok_load_order = v10hook.hok_load_order;
                v11hook.hok_active_flag = v10hook.hok_active_flag;
                v11hook.hok_description = v10hook.hok_description;

                // The hook language is nullable and is handled like the anchor corner: it is
                // mapped only when present. The vbscript, dotnet and c_ members each map to the
                // member of the same name, and a null or unmatched value leaves the V11 language
                // at its constructed value.
                if (v10hook.hok_language != null)
                {
                    switch (v10hook.hok_language.Value)
                    {
                        case RepositoryV10.iea_hooks_vHok_language.vbscript:
                            v11hook.hok_language = RepositoryV11.iea_hooks_vHok_language.vbscript;
                            break;
                        case RepositoryV10.iea_hooks_vHok_language.dotnet:
                            v11hook.hok_language = RepositoryV11.iea_hooks_vHok_language.dotnet;
                            break;
                        case RepositoryV10.iea_hooks_vHok_language.c_:
                            v11hook.hok_language = RepositoryV11.iea_hooks_vHok_language.c_;
                            break;
                    }
                }
                // Definition, location, checksum, content and file size are copied together, so a
                // stored checksum still matches the content it was computed for.
                v11hook.hok_definition = v10hook.hok_definition;
                v11hook.hok_location_url = v10hook.hok_location_url;
                v11hook.hok_checksum = v10hook.hok_checksum;
                v11hook.hok_content = v10hook.hok_content;
                v11hook.hok_comment = v10hook.hok_comment;
                v11hook.hok_file_size_bytes = v10hook.hok_file_size_bytes;
                v11hook.hok_load_always_from_remote = v10hook.hok_load_always_from_remote;
                // hok_document_id is not taken from V10 and is set to null explicitly for every
                // migrated hook.
                v11hook.hok_document_id = null;
                v11.hooks.Add(v11hook);
            }

            // The caller receives the new V11 instance, and the V10 database passed in is only
            // read by this method.
            return v11;
        }
    }
}
