/*
 * Converts an in-memory repository database from schema version 8 to version 9 by building a new
 * version 9 database and copying the rows of its seven tables into it: models, blocks, fields,
 * pending changes, changed fields, parameters and hooks. Each table is walked in source order, and
 * each row becomes a new target row whose members are copied one at a time. Identifiers and the
 * foreign keys that refer to them keep their values, so the links between rows carry over as they
 * were. Enumerated members are translated case by case between the two versions' own enum types,
 * and two nullable ones are translated only when set. The content changes in two places: field
 * expressions are set to null, and hooks gain a size computed by decompressing their stored
 * content.
 */
using Draritix.Basics;
using Draritix.Producer.Control;

#pragma warning disable 1591

namespace Draritix.Producer.Control
{
    public static partial class RepositoryMigration
    {
        /// <summary>
        /// Returns a freshly built v9 database and does not assign anything into v8. The
        /// globalState and options arguments are used only to decompress hook content. v8 and each
        /// of its seven collections are enumerated directly, so all of them must be non-null.
        /// </summary>
        private static RepositoryV9.iea_database_v MigrateVersion8To9(
            GlobalState        globalState,
            ExecutionOptions   options,
            RepositoryV8.iea_database_v   v8
        )
        {
            // Rows are appended table by table below, and each table keeps the order of its source
            // collection.
            RepositoryV9.iea_database_v v9 = new RepositoryV9.iea_database_v();

            // Each model is copied member for member, with nothing renamed or recomputed, so a v9
            // model differs from its v8 row only in its type.
            foreach (RepositoryV8.iea_models_v v8Model in v8.models)
            {
                RepositoryV9.iea_models_v v9Model = new RepositoryV9.iea_models_v();

                // The id is copied rather than regenerated, so blocks, parameters and hooks that
                // refer to this model through mdl_id still point at it after migration.
                v9Model.mdl_id = v8Model.mdl_id;
                v9Model.mdl_code = v8Model.mdl_code;
                v9Model.mdl_name = v8Model.mdl_name;
                v9Model.mdl_version = v8Model.mdl_version;
                v9Model.mdl_description = v8Model.mdl_description;
                v9Model.mdl_copyright = v8Model.mdl_copyright;
                v9Model.mdl_comment = v8Model.mdl_comment;
                v9Model.mdl_company = v8Model.mdl_company;
                v9Model.mdl_author = v8Model.mdl_author;
                // Both password members are carried over exactly as stored, with no transformation
                // applied.
                v9Model.mdl_password_access = v8Model.mdl_password_access;
                v9Model.mdl_password_edit_model = v8Model.mdl_password_edit_model;
                v9Model.mdl_allow_changes_outside_blocks_flag = v8Model.mdl_allow_changes_outside_blocks_flag;
                v9Model.mdl_date_last_downloaded = v8Model.mdl_date_last_downloaded;
                v9Model.mdl_date_last_uploaded = v8Model.mdl_date_last_uploaded;
                v9Model.mdl_last_opened_by = v8Model.mdl_last_opened_by;
                v9Model.mdl_last_opened_on = v8Model.mdl_last_opened_on;
                v9Model.mdl_date_last_opened = v8Model.mdl_date_last_opened;
                v9Model.mdl_last_updated_by = v8Model.mdl_last_updated_by;
                v9Model.mdl_last_updated_on = v8Model.mdl_last_updated_on;
                v9Model.mdl_date_last_updated = v8Model.mdl_date_last_updated;
               v9Model.mdl_already_asked_for_parameters_flag = v8Model.mdl_already_asked_for_parameters_flag;
                v9Model.mdl_last_connection_name = v8Model.mdl_last_connection_name;

                // Each model is added as soon as it is filled, so v9.models ends up with one entry
                // per v8 model, in the same order.
                v9.models.Add(v9Model);
            }

            // Plain block members are assigned directly. The four repeat settings and the anchor
            // corner go through switches because v8 and v9 each declare their own enum types for
            // them.
            foreach (RepositoryV8.iea_blocks_v v8Block in v8.blocks)
            {
                RepositoryV9.iea_blocks_v v9Block = new RepositoryV9.iea_blocks_v();

                // Keeping blk_id unchanged lets fields, pending changes and any block that names
                // this one through blk_id_anchor_to still resolve to it.
                v9Block.blk_id = v8Block.blk_id;
                v9Block.mdl_id = v8Block.mdl_id;
                v9Block.blk_code = v8Block.blk_code;
                v9Block.blk_label_singular = v8Block.blk_label_singular;
                v9Block.blk_label_plural = v8Block.blk_label_plural;
                v9Block.blk_download_order = v8Block.blk_download_order;
                v9Block.blk_upload_order = v8Block.blk_upload_order;
                v9Block.blk_select_business_object = v8Block.blk_select_business_object;
                v9Block.blk_select_clause = v8Block.blk_select_clause;
                v9Block.blk_select_filter_clause = v8Block.blk_select_filter_clause;
                v9Block.blk_select_ordering_clause = v8Block.blk_select_ordering_clause;
                v9Block.blk_primary_key_expression = v8Block.blk_primary_key_expression;
                v9Block.blk_transaction_expression = v8Block.blk_transaction_expression;
                v9Block.blk_layout_range = v8Block.blk_layout_range;

                // Each case maps a v8 member to the v9 member of the same name; for example, v8
                // columns becomes v9 columns. A value outside the listed cases matches nothing and
                // leaves the v9 member as the new block object holds it.
                switch (v8Block.blk_repeat_columns_along)
                {
                    case RepositoryV8.iea_blocks_vBlk_repeat_columns_along.none:
                        v9Block.blk_repeat_columns_along = RepositoryV9.iea_blocks_vBlk_repeat_columns_along.none;
                        break;

                    case RepositoryV8.iea_blocks_vBlk_repeat_columns_along.rows:
                        v9Block.blk_repeat_columns_along = RepositoryV9.iea_blocks_vBlk_repeat_columns_along.rows;
                        break;

                    case RepositoryV8.iea_blocks_vBlk_repeat_columns_along.columns:
                        v9Block.blk_repeat_columns_along = RepositoryV9.iea_blocks_vBlk_repeat_columns_along.columns;
                        break;
                }

                // Only right and left are listed, and any other value falls through the same way,
                // leaving the target untouched.
                switch (v8Block.blk_repeat_columns_direction)
                {
                    case RepositoryV8.iea_blocks_vBlk_repeat_columns_direction.right:
                        v9Block.blk_repeat_columns_direction = RepositoryV9.iea_blocks_vBlk_repeat_columns_direction.right;
                        break;

                    case RepositoryV8.iea_blocks_vBlk_repeat_columns_direction.left:
                        v9Block.blk_repeat_columns_direction = RepositoryV9.iea_blocks_vBlk_repeat_columns_direction.left;
                        break;
                }

                // Rows-along uses the same three-way mapping as columns-along: none, rows and
                // columns, each matched by name.
                switch (v8Block.blk_repeat_rows_along)
                {
                    case RepositoryV8.iea_blocks_vBlk_repeat_rows_along.none:
                        v9Block.blk_repeat_rows_along = RepositoryV9.iea_blocks_vBlk_repeat_rows_along.none;
                        break;

                    case RepositoryV8.iea_blocks_vBlk_repeat_rows_along.rows:
                        v9Block.blk_repeat_rows_along = RepositoryV9.iea_blocks_vBlk_repeat_rows_along.rows;
                        break;

                    case RepositoryV8.iea_blocks_vBlk_repeat_rows_along.columns:
                        v9Block.blk_repeat_rows_along = RepositoryV9.iea_blocks_vBlk_repeat_rows_along.columns;
                        break;
                }

                // Rows run down or up. Each is mapped by name, and any other value leaves the
                // target member as constructed.
                switch (v8Block.blk_repeat_rows_direction)
                {
                    case RepositoryV8.iea_blocks_vBlk_repeat_rows_direction.down:
                        v9Block.blk_repeat_rows_direction = RepositoryV9.iea_blocks_vBlk_repeat_rows_direction.down;
                        break;

                    case RepositoryV8.iea_blocks_vBlk_repeat_rows_direction.up:
                        v9Block.blk_repeat_rows_direction = RepositoryV9.iea_blocks_vBlk_repeat_rows_direction.up;
                        break;
                }

                // The active flag and the insert, update and delete permission flags are copied
                // unchanged.
                v9Block.blk_active_flag = v8Block.blk_active_flag;
                v9Block.blk_allow_insert_flag = v8Block.blk_allow_insert_flag;
                v9Block.blk_allow_update_flag = v8Block.blk_allow_update_flag;
                v9Block.blk_allow_delete_flag = v8Block.blk_allow_delete_flag;

                v9Block.blk_fixed_position = v8Block.blk_fixed_position;
                v9Block.blk_start_position_x = v8Block.blk_start_position_x;
                v9Block.blk_start_position_y = v8Block.blk_start_position_y;
                v9Block.blk_start_position_z = v8Block.blk_start_position_z;
                // The anchor target is copied as an id. Because block ids are preserved above, it
                // still names the same block in v9.
                v9Block.blk_id_anchor_to = v8Block.blk_id_anchor_to;

                // The anchor corner is nullable. When it is unset, the switch is skipped and the
                // v9 corner stays at whatever the new block object holds.
                if (v8Block.blk_anchor_to_corner != null)
                {
                    // All nine corner positions are mapped by name; for example, v8 bottomCenter
                    // becomes v9 bottomCenter.
                    switch (v8Block.blk_anchor_to_corner)
                    {
                        case RepositoryV8.iea_blocks_vBlk_anchor_to_corner.topLeft:
                            v9Block.blk_anchor_to_corner = RepositoryV9.iea_blocks_vBlk_anchor_to_corner.topLeft;
                            break;
                        case RepositoryV8.iea_blocks_vBlk_anchor_to_corner.topCenter:
                            v9Block.blk_anchor_to_corner = RepositoryV9.iea_blocks_vBlk_anchor_to_corner.topCenter;
                            break;
                        case RepositoryV8.iea_blocks_vBlk_anchor_to_corner.topRight:
                            v9Block.blk_anchor_to_corner = RepositoryV9.iea_blocks_vBlk_anchor_to_corner.topRight;
                            break;
                        case RepositoryV8.iea_blocks_vBlk_anchor_to_corner.middleLeft:
                            v9Block.blk_anchor_to_corner = RepositoryV9.iea_blocks_vBlk_anchor_to_corner.middleLeft;
                            break;
                        case RepositoryV8.iea_blocks_vBlk_anchor_to_corner.middleCenter:
                            v9Block.blk_anchor_to_corner = RepositoryV9.iea_blocks_vBlk_anchor_to_corner.middleCenter;
                            break;
                        case RepositoryV8.iea_blocks_vBlk_anchor_to_corner.middleRight:
                            v9Block.blk_anchor_to_corner = RepositoryV9.iea_blocks_vBlk_anchor_to_corner.middleRight;
                            break;
                        case RepositoryV8.iea_blocks_vBlk_anchor_to_corner.bottomLeft:
                            v9Block.blk_anchor_to_corner = RepositoryV9.iea_blocks_vBlk_anchor_to_corner.bottomLeft;
                            break;
                        case RepositoryV8.iea_blocks_vBlk_anchor_to_corner.bottomCenter:
                            v9Block.blk_anchor_to_corner = RepositoryV9.iea_blocks_vBlk_anchor_to_corner.bottomCenter;
                            break;
                        case RepositoryV8.iea_blocks_vBlk_anchor_to_corner.bottomRight:
                            v9Block.blk_anchor_to_corner = RepositoryV9.iea_blocks_vBlk_anchor_to_corner.bottomRight;
                            break;
                    }
                }

                // Anchor offsets are copied per axis next to the anchor id and corner they
                // qualify.
                v9Block.blk_anchor_offset_x = v8Block.blk_anchor_offset_x;
                v9Block.blk_anchor_offset_y = v8Block.blk_anchor_offset_y;
                v9Block.blk_anchor_offset_z = v8Block.blk_anchor_offset_z;

                // Minimum and maximum constraints are copied as three independent pairs, one pair
                // per axis.
                v9Block.blk_constrain_min_x = v8Block.blk_constrain_min_x;
                v9Block.blk_constrain_max_x = v8Block.blk_constrain_max_x;
                v9Block.blk_constrain_min_y = v8Block.blk_constrain_min_y;
                v9Block.blk_constrain_max_y = v8Block.blk_constrain_max_y;
                v9Block.blk_constrain_min_z = v8Block.blk_constrain_min_z;
                v9Block.blk_constrain_max_z = v8Block.blk_constrain_max_z;

                // Border widths for all six faces are copied unchanged.
                v9Block.blk_border_width_left = v8Block.blk_border_width_left;
                v9Block.blk_border_width_right = v8Block.blk_border_width_right;
                v9Block.blk_border_width_top = v8Block.blk_border_width_top;
                v9Block.blk_border_width_bottom = v8Block.blk_border_width_bottom;
                v9Block.blk_border_width_front = v8Block.blk_border_width_front;
                v9Block.blk_border_width_behind = v8Block.blk_border_width_behind;
                v9Block.blk_comment = v8Block.blk_comment;

                v9Block.blk_named_range_data = v8Block.blk_named_range_data;
                v9Block.blk_named_range_border = v8Block.blk_named_range_border;

                v9Block.blk_last_transaction_seen = v8Block.blk_last_transaction_seen;

                // The current extents are copied along with blk_has_done_layout. A block that had
                // already been laid out therefore keeps its recorded extents and its layout flag
                // together.
                v9Block.blk_current_min_x = v8Block.blk_current_min_x;
                v9Block.blk_current_max_x = v8Block.blk_current_max_x;
                v9Block.blk_current_min_y = v8Block.blk_current_min_y;
                v9Block.blk_current_max_y = v8Block.blk_current_max_y;
                v9Block.blk_current_min_z = v8Block.blk_current_min_z;
                v9Block.blk_current_max_z = v8Block.blk_current_max_z;

                v9Block.blk_has_done_layout = v8Block.blk_has_done_layout;

                // Blocks are added after all models, in v8 order.
                v9.blocks.Add(v9Block);
            }

            // Every field member is copied except the expression, which is assigned separately
            // below.
            foreach (RepositoryV8.iea_fields_v v8Field in v8.fields)
            {
                RepositoryV9.iea_fields_v v9Field = new RepositoryV9.iea_fields_v();

                // fid_id and blk_id are preserved, so changed-field rows that reference this
                // field, and the block that owns it, still match after migration.
                v9Field.fid_id = v8Field.fid_id;
                v9Field.blk_id = v8Field.blk_id;
                v9Field.fid_name = v8Field.fid_name;
                v9Field.fid_internal_datatype = v8Field.fid_internal_datatype;
                v9Field.fid_sync_back_flag = v8Field.fid_sync_back_flag;
                v9Field.fid_expression_flag = v8Field.fid_expression_flag;
                v9Field.fid_read_only_flag = v8Field.fid_read_only_flag;
                v9Field.fid_default_value = v8Field.fid_default_value;
                v9Field.fid_sorting_order = v8Field.fid_sorting_order;
                v9Field.fid_list_source = v8Field.fid_list_source;
                v9Field.fid_list_code_field = v8Field.fid_list_code_field;
                v9Field.fid_list_value_field = v8Field.fid_list_value_field;
                v9Field.fid_replace_column_expressions_flag = v8Field.fid_replace_column_expressions_flag;
                v9Field.fid_expression_sync_back_field = v8Field.fid_expression_sync_back_field;
                v9Field.fid_precision = v8Field.fid_precision;
                v9Field.fid_scale = v8Field.fid_scale;
                v9Field.fid_max_length = v8Field.fid_max_length;

                // Every migrated field gets a null expression, and no v8 value is read for it. As
                // a result, fields with fid_expression_flag set arrive in v9 with that flag but no
                // expression text.
                v9Field.fid_expression = null;

                v9.fields.Add(v9Field);
            }

            // Pending changes keep both pce_id and pce_seq, so changed-field rows stay linked to
            // them and their sequence numbers are not renumbered.
            foreach (RepositoryV8.iea_pending_changes_v v8PendingChange in v8.pending_changes)
            {
                RepositoryV9.iea_pending_changes_v v9PendingChange = new RepositoryV9.iea_pending_changes_v();

                v9PendingChange.pce_id = v8PendingChange.pce_id;
                v9PendingChange.pce_seq = v8PendingChange.pce_seq;
                v9PendingChange.blk_id = v8PendingChange.blk_id;
                v9PendingChange.pce_pk_value = v8PendingChange.pce_pk_value;
                v9PendingChange.pce_transaction_last_updated = v8PendingChange.pce_transaction_last_updated;

                // The action is mapped by name among delete, insert and update. An unmatched value
                // leaves the v9 action as the new object holds it.
                switch (v8PendingChange.pce_action)
                {
                    case RepositoryV8.iea_pending_changes_vPce_action.delete:
                        v9PendingChange.pce_action = RepositoryV9.iea_pending_changes_vPce_action.delete;
                        break;

                    case RepositoryV8.iea_pending_changes_vPce_action.insert:
                        v9PendingChange.pce_action = RepositoryV9.iea_pending_changes_vPce_action.insert;
                        break;

                    case RepositoryV8.iea_pending_changes_vPce_action.update:
                        v9PendingChange.pce_action = RepositoryV9.iea_pending_changes_vPce_action.update;
                        break;
                }

                // The first-change and last-change details, namely date, user and location, are
                // copied as separate triples.
                v9PendingChange.pce_first_date_of_change = v8PendingChange.pce_first_date_of_change;
                v9PendingChange.pce_first_changed_by = v8PendingChange.pce_first_changed_by;
                v9PendingChange.pce_first_changed_on = v8PendingChange.pce_first_changed_on;
                v9PendingChange.pce_last_date_of_change = v8PendingChange.pce_last_date_of_change;
                v9PendingChange.pce_last_changed_by = v8PendingChange.pce_last_changed_by;
                v9PendingChange.pce_last_changed_on = v8PendingChange.pce_last_changed_on;

                v9.pending_changes.Add(v9PendingChange);
            }

            // Changed-field rows keep their fid_id and pce_id links, along with the old and new
            // values as stored.
            foreach (RepositoryV8.iea_changed_fields_v v8ChangedField in v8.changed_fields)
            {
                RepositoryV9.iea_changed_fields_v v9ChangedField = new RepositoryV9.iea_changed_fields_v();

                v9ChangedField.cfd_id = v8ChangedField.cfd_id;
                v9ChangedField.fid_id = v8ChangedField.fid_id;
                v9ChangedField.pce_id = v8ChangedField.pce_id;
                v9ChangedField.cfd_old_value = v8ChangedField.cfd_old_value;
                v9ChangedField.cfd_new_value = v8ChangedField.cfd_new_value;

                v9.changed_fields.Add(v9ChangedField);
            }

            // Parameters keep both their default value and their current value, so a parameter
            // value set before migration remains in effect afterwards.
            foreach (RepositoryV8.iea_parameters_v v8Parameter in v8.parameters)
            {
                RepositoryV9.iea_parameters_v v9Parameter = new RepositoryV9.iea_parameters_v();

                v9Parameter.prr_id = v8Parameter.prr_id;
                v9Parameter.mdl_id = v8Parameter.mdl_id;
                v9Parameter.prr_code = v8Parameter.prr_code;
                v9Parameter.prr_description = v8Parameter.prr_description;
                v9Parameter.prr_default_value = v8Parameter.prr_default_value;
                v9Parameter.prr_current_value = v8Parameter.prr_current_value;

                v9.parameters.Add(v9Parameter);
            }

            // Hooks are copied member by member. The language is mapped through a switch, and a
            // file size that exists only in v9 is derived from the content.
            foreach (RepositoryV8.iea_hooks_v v8Hook in v8.hooks)
            {
                RepositoryV9.iea_hooks_v v9Hook = new RepositoryV9.iea_hooks_v();

                v9Hook.hok_id = v8Hook.hok_id;
                v9Hook.mdl_id = v8Hook.mdl_id;
                v9Hook.hok_code = v8Hook.hok_code;
                v9Hook.hok_load_order = v8Hook.hok_load_order;
                v9Hook.hok_active_flag = v8Hook.hok_active_flag;
                v9Hook.hok_description = v8Hook.hok_description;

                // The language is nullable and is mapped only when set, among CSharp,
                // VisualBasicDotNet and Vbs. A null value leaves the v9 language as constructed.
                if (v8Hook.hok_language != null)
                {
                    switch (v8Hook.hok_language)
                    {
                        case RepositoryV8.iea_hooks_vHok_language.CSharp:
                            v9Hook.hok_language = RepositoryV9.iea_hooks_vHok_language.CSharp;
                            break;
                        case RepositoryV8.iea_hooks_vHok_language.VisualBasicDotNet:
                            v9Hook.hok_language = RepositoryV9.iea_hooks_vHok_language.VisualBasicDotNet;
                            break;
                        case RepositoryV8.iea_hooks_vHok_language.Vbs:
                            v9Hook.hok_language = RepositoryV9.iea_hooks_vHok_language.Vbs;
                            break;
                    }
                }

                // The content is copied in its stored form, which is the same byte array that is
                // handed to DecompressBytes below. The checksum is carried across without being
                // recomputed.
                v9Hook.hok_definition = v8Hook.hok_definition;
                v9Hook.hok_location_url = v8Hook.hok_location_url;
                v9Hook.hok_checksum = v8Hook.hok_checksum;
                v9Hook.hok_content = v8Hook.hok_content;
                v9Hook.hok_comment = v8Hook.hok_comment;

                // The size is derived only when there are content bytes. Both null and zero-length
                // content skip decompression and produce a null size.
                if (v8Hook.hok_content != null && v8Hook.hok_content.Length > 0)
                {
                    // The size is the LongLength of the decompressed bytes, not the length of the
                    // stored content. For example, 400 stored bytes that decompress to 2,048 bytes
                    // give 2048. This call runs once for each hook that has content.
                    v9Hook.hok_file_size_bytes = CompressionUtility.DecompressBytes(globalState, options, v8Hook.hok_content).LongLength;
                }
                else
                {
                    // A hook with no content gets a null size rather than 0, which keeps "no
                    // content" distinct from content that decompresses to nothing.
                    v9Hook.hok_file_size_bytes = null;
                }

                // Hooks are added last, in v8 order.
                v9.hooks.Add(v9Hook);
            }

            // The returned database holds the same number of rows as v8 in each of the seven
            // tables.
            return v9;
        }
    }
}
