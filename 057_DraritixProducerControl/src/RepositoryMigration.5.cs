/*
 * Turns a version 5 repository database into a version 6 one by building an empty target and
 * walking the source table by table: models, blocks, fields, pending changes, changed fields,
 * parameters and hooks. Each source row produces one new target row, appended in source order, so
 * row counts and ordering carry over unchanged. Identifiers and foreign keys are copied as they
 * are, which keeps the links between tables intact without any lookup or remapping. Enumerated
 * values are translated between the separate V5 and V6 enum types through switch statements. The
 * field table's precision, scale and maximum length are set to null rather than read from the
 * source.
 */
using Draritix.Basics;

namespace Draritix.Producer.Control
{
    /// <summary>
    /// Migrates a X.Y repository to X.(Y+1).
    /// </summary>
    public static partial class RepositoryMigration
    {
        /// <summary>
        /// Builds and returns a new V6 database from the V5 one and only reads from the source.
        /// Each table is handled by its own loop that looks at no other table. The order of the
        /// loops therefore changes nothing in the result.
        /// </summary>
        private static RepositoryV6.iea_database_v MigrateV5ToV6(GlobalState globalState, ExecutionOptions executionOptions, RepositoryV5.iea_database_v source)
        {
            // Rows are added straight into the target's collections, so the V6 constructor must
            // already have created them. A null source collection would throw a
            // NullReferenceException when its foreach starts.
            RepositoryV6.iea_database_v target = new RepositoryV6.iea_database_v();
            // Every model column is copied one to one. This includes mdl_id, which blocks,
            // parameters and hooks point to through their own mdl_id columns, so those links still
            // resolve in the target.
            foreach (RepositoryV5.iea_models_v sourceModel in source.models)
            {
                RepositoryV6.iea_models_v targetModel = new RepositoryV6.iea_models_v();
                targetModel.mdl_id = sourceModel.mdl_id;
                targetModel.mdl_code = sourceModel.mdl_code;
                targetModel.mdl_name = sourceModel.mdl_name;
                targetModel.mdl_version = sourceModel.mdl_version;
                targetModel.mdl_description = sourceModel.mdl_description;
                targetModel.mdl_copyright = sourceModel.mdl_copyright;
                targetModel.mdl_comment = sourceModel.mdl_comment;
                targetModel.mdl_company = sourceModel.mdl_company;
                targetModel.mdl_author = sourceModel.mdl_author;
                // Both password columns are carried over exactly as stored, with no conversion of
                // any kind during migration.
                targetModel.mdl_password_access = sourceModel.mdl_password_access;
                targetModel.mdl_password_edit_model = sourceModel.mdl_password_edit_model;
                targetModel.mdl_allow_changes_outside_blocks_flag = sourceModel.mdl_allow_changes_outside_blocks_flag;
                // Download, upload, open and update timestamps, together with the user and
                // location columns beside them, are copied unchanged. The migrated model therefore
                // reports the same history as before.
                targetModel.mdl_date_last_downloaded = sourceModel.mdl_date_last_downloaded;
                targetModel.mdl_date_last_uploaded = sourceModel.mdl_date_last_uploaded;
                targetModel.mdl_last_opened_by = sourceModel.mdl_last_opened_by;
                targetModel.mdl_last_opened_on = sourceModel.mdl_last_opened_on;
                targetModel.mdl_date_last_opened = sourceModel.mdl_date_last_opened;
                targetModel.mdl_last_updated_by = sourceModel.mdl_last_updated_by;
                targetModel.mdl_last_updated_on = sourceModel.mdl_last_updated_on;
                targetModel.mdl_date_last_updated = sourceModel.mdl_date_last_updated;
                targetModel.mdl_already_asked_for_parameters_flag = sourceModel.mdl_already_asked_for_parameters_flag;
                targetModel.mdl_last_connection_name = sourceModel.mdl_last_connection_name;
                target.models.Add(targetModel);
            }

            // Plain block columns are copied directly. The four repeat settings and the anchor
            // corner are translated because they use enum types that differ between the two
            // versions.
            foreach (RepositoryV5.iea_blocks_v sourceBlock in source.blocks)
            {
                RepositoryV6.iea_blocks_v targetBlock = new RepositoryV6.iea_blocks_v();
                targetBlock.blk_id = sourceBlock.blk_id;
                targetBlock.mdl_id = sourceBlock.mdl_id;
                targetBlock.blk_code = sourceBlock.blk_code;
                targetBlock.blk_label_singular = sourceBlock.blk_label_singular;
                targetBlock.blk_label_plural = sourceBlock.blk_label_plural;
                targetBlock.blk_download_order = sourceBlock.blk_download_order;
                targetBlock.blk_upload_order = sourceBlock.blk_upload_order;
                targetBlock.blk_select_business_object = sourceBlock.blk_select_business_object;
                targetBlock.blk_select_clause = sourceBlock.blk_select_clause;
                targetBlock.blk_select_filter_clause = sourceBlock.blk_select_filter_clause;
                targetBlock.blk_select_ordering_clause = sourceBlock.blk_select_ordering_clause;
                targetBlock.blk_primary_key = sourceBlock.blk_primary_key;
                targetBlock.blk_transaction_expression = sourceBlock.blk_transaction_expression;
                targetBlock.blk_layout_range = sourceBlock.blk_layout_range;
                // V5 and V6 declare separate enum types, so the value is mapped by name instead of
                // being assigned. For example, V5 expand_vertically becomes V6 expand_vertically.
                // A value outside the three cases matches nothing and leaves the target property
                // as it was after construction.
                RepositoryV5.iea_blocks_vBlk_repeat_columns_along columnsAlong = sourceBlock.blk_repeat_columns_along;
                switch (columnsAlong)
                {
                    case RepositoryV5.iea_blocks_vBlk_repeat_columns_along.none:
                    {
                        targetBlock.blk_repeat_columns_along = RepositoryV6.iea_blocks_vBlk_repeat_columns_along.none;
                        break;
                    }

                    case RepositoryV5.iea_blocks_vBlk_repeat_columns_along.expand_horizontally:
                    {
                        targetBlock.blk_repeat_columns_along =
                            RepositoryV6.iea_blocks_vBlk_repeat_columns_along.expand_horizontally;
                        break;
                    }

                    case RepositoryV5.iea_blocks_vBlk_repeat_columns_along.expand_vertically:
                    {
                        targetBlock.blk_repeat_columns_along = RepositoryV6.iea_blocks_vBlk_repeat_columns_along.expand_vertically;
                        break;
                    }
                }

                // Only two directions are mapped here: left_to_right and right_to_left. Any other
                // value leaves the target property at its constructed state.
                RepositoryV5.iea_blocks_vBlk_repeat_columns_direction
                    columnsDirection = sourceBlock.blk_repeat_columns_direction;
                switch (columnsDirection)
                {
                    case RepositoryV5.iea_blocks_vBlk_repeat_columns_direction.left_to_right:
                    {
                        targetBlock.blk_repeat_columns_direction =
                            RepositoryV6.iea_blocks_vBlk_repeat_columns_direction.left_to_right;
                        break;
                    }

                    case RepositoryV5.iea_blocks_vBlk_repeat_columns_direction.right_to_left:
                    {
                        targetBlock.blk_repeat_columns_direction =
                            RepositoryV6.iea_blocks_vBlk_repeat_columns_direction.right_to_left;
                        break;
                    }
                }

                // The row settings are mapped independently of the column settings. A block with
                // columns expanding horizontally can still have rows set to none or
                // expand_vertically.
                RepositoryV5.iea_blocks_vBlk_repeat_rows_along rowsAlong = sourceBlock.blk_repeat_rows_along;
                switch (rowsAlong)
                {
                    case RepositoryV5.iea_blocks_vBlk_repeat_rows_along.none:
                    {
                        targetBlock.blk_repeat_rows_along = RepositoryV6.iea_blocks_vBlk_repeat_rows_along.none;
                        break;
                    }

                    case RepositoryV5.iea_blocks_vBlk_repeat_rows_along.expand_horizontally:
                    {
                        targetBlock.blk_repeat_rows_along = RepositoryV6.iea_blocks_vBlk_repeat_rows_along.expand_horizontally;
                        break;
                    }

                    case RepositoryV5.iea_blocks_vBlk_repeat_rows_along.expand_vertically:
                    {
                        targetBlock.blk_repeat_rows_along = RepositoryV6.iea_blocks_vBlk_repeat_rows_along.expand_vertically;
                        break;
                    }
                }

                // This uses the same two-way mapping as the column direction. For example, V5
                // right_to_left becomes V6 right_to_left.
                RepositoryV5.iea_blocks_vBlk_repeat_rows_direction
                    rowsDirection = sourceBlock.blk_repeat_rows_direction;
                switch (rowsDirection)
                {
                    case RepositoryV5.iea_blocks_vBlk_repeat_rows_direction.left_to_right:
                    {
                        targetBlock.blk_repeat_rows_direction = RepositoryV6.iea_blocks_vBlk_repeat_rows_direction.left_to_right;
                        break;
                    }

                    case RepositoryV5.iea_blocks_vBlk_repeat_rows_direction.right_to_left:
                    {
                        targetBlock.blk_repeat_rows_direction = RepositoryV6.iea_blocks_vBlk_repeat_rows_direction.right_to_left;
                        break;
                    }
                }

                targetBlock.blk_active_flag = sourceBlock.blk_active_flag;
                targetBlock.blk_allow_insert_flag = sourceBlock.blk_allow_insert_flag;
                targetBlock.blk_allow_update_flag = sourceBlock.blk_allow_update_flag;
                targetBlock.blk_allow_delete_flag = sourceBlock.blk_allow_delete_flag;
                targetBlock.blk_fixed_position = sourceBlock.blk_fixed_position;
                targetBlock.blk_start_position_x = sourceBlock.blk_start_position_x;
                targetBlock.blk_start_position_y = sourceBlock.blk_start_position_y;
                targetBlock.blk_start_position_z = sourceBlock.blk_start_position_z;
                // The anchor target is copied as a raw id. Because blk_id values are also kept
                // unchanged, it still names the same block in the migrated data.
                targetBlock.blk_id_anchor_to = sourceBlock.blk_id_anchor_to;
                // The corner is nullable in V5. The target is only assigned when a value is
                // present, so a block with no anchor corner leaves the target property untouched.
                RepositoryV5.iea_blocks_vBlk_anchor_to_corner? anchorToCorner = sourceBlock.blk_anchor_to_corner;
                if (anchorToCorner.HasValue)
                {
                    // Inside the HasValue branch, GetValueOrDefault returns the stored corner
                    // itself. The default is never substituted here.
                    switch (anchorToCorner.GetValueOrDefault())
                    {
                        case RepositoryV5.iea_blocks_vBlk_anchor_to_corner.bottom_left_corner:
                        {
                            targetBlock.blk_anchor_to_corner =
                                RepositoryV6.iea_blocks_vBlk_anchor_to_corner.bottom_left_corner;
                            break;
                        }

                        case RepositoryV5.iea_blocks_vBlk_anchor_to_corner.bottom_right_corner:
                        {
                            targetBlock.blk_anchor_to_corner =
                                RepositoryV6.iea_blocks_vBlk_anchor_to_corner.bottom_right_corner;
                            break;
                        }

                        case RepositoryV5.iea_blocks_vBlk_anchor_to_corner.top_left_corner:
                        {
                            targetBlock.blk_anchor_to_corner =
                                RepositoryV6.iea_blocks_vBlk_anchor_to_corner.top_left_corner;
                            break;
                        }

                        case RepositoryV5.iea_blocks_vBlk_anchor_to_corner.top_right_corner:
                        {
                            targetBlock.blk_anchor_to_corner = RepositoryV6.iea_blocks_vBlk_anchor_to_corner.top_right_corner;
                            break;
                        }

                        // Each of the eight corner names maps to the V6 member with the identical
                        // spelling. That includes top_left_back_corner next to the three names
                        // ending in behind_corner.
                        case RepositoryV5.iea_blocks_vBlk_anchor_to_corner.top_left_back_corner:
                        {
                            targetBlock.blk_anchor_to_corner = RepositoryV6.iea_blocks_vBlk_anchor_to_corner.top_left_back_corner;
                            break;
                        }

                        case RepositoryV5.iea_blocks_vBlk_anchor_to_corner.bottom_left_behind_corner:
                        {
                            targetBlock.blk_anchor_to_corner =
                                RepositoryV6.iea_blocks_vBlk_anchor_to_corner.bottom_left_behind_corner;
                            break;
                        }

                        case RepositoryV5.iea_blocks_vBlk_anchor_to_corner.bottom_right_behind_corner:
                        {
                            targetBlock.blk_anchor_to_corner =
                                RepositoryV6.iea_blocks_vBlk_anchor_to_corner.bottom_right_behind_corner;
                            break;
                        }

                        case RepositoryV5.iea_blocks_vBlk_anchor_to_corner.top_right_behind_corner:
                        {
                            targetBlock.blk_anchor_to_corner =
                                RepositoryV6.iea_blocks_vBlk_anchor_to_corner.top_right_behind_corner;
                            break;
                        }
                    }
                }

                // Anchor offsets, min and max constraints per axis, and the six border widths are
                // copied unchanged. The migration does not validate them against each other.
                targetBlock.blk_anchor_offset_x = sourceBlock.blk_anchor_offset_x;
                targetBlock.blk_anchor_offset_y = sourceBlock.blk_anchor_offset_y;
                targetBlock.blk_anchor_offset_z = sourceBlock.blk_anchor_offset_z;
                targetBlock.blk_constrain_min_x = sourceBlock.blk_constrain_min_x;
                targetBlock.blk_constrain_max_x = sourceBlock.blk_constrain_max_x;
                targetBlock.blk_constrain_min_y = sourceBlock.blk_constrain_min_y;
                targetBlock.blk_constrain_max_y = sourceBlock.blk_constrain_max_y;
                targetBlock.blk_constrain_min_z = sourceBlock.blk_constrain_min_z;
                targetBlock.blk_constrain_max_z = sourceBlock.blk_constrain_max_z;
                targetBlock.blk_border_width_left = sourceBlock.blk_border_width_left;
                targetBlock.blk_border_width_right = sourceBlock.blk_border_width_right;
                targetBlock.blk_border_width_top = sourceBlock.blk_border_width_top;
                targetBlock.blk_border_width_bottom = sourceBlock.blk_border_width_bottom;
                targetBlock.blk_border_width_front = sourceBlock.blk_border_width_front;
                targetBlock.blk_border_width_behind = sourceBlock.blk_border_width_behind;
                targetBlock.blk_comment = sourceBlock.blk_comment;
                targetBlock.blk_named_range_data = sourceBlock.blk_named_range_data;
                targetBlock.blk_named_range_border = sourceBlock.blk_named_range_border;
                // Runtime layout state is carried over as well: the last transaction seen, the
                // current min and max extents, and the has-done-layout flag. The migrated block
                // keeps the state it had in V5 instead of starting over.
                targetBlock.blk_last_transaction_seen = sourceBlock.blk_last_transaction_seen;
                targetBlock.blk_current_min_x = sourceBlock.blk_current_min_x;
                targetBlock.blk_current_max_x = sourceBlock.blk_current_max_x;
                targetBlock.blk_current_min_y = sourceBlock.blk_current_min_y;
                targetBlock.blk_current_max_y = sourceBlock.blk_current_max_y;
                targetBlock.blk_current_min_z = sourceBlock.blk_current_min_z;
                targetBlock.blk_current_max_z = sourceBlock.blk_current_max_z;
                targetBlock.blk_has_done_layout = sourceBlock.blk_has_done_layout;
                target.blocks.Add(targetBlock);
            }

            // Each field keeps both fid_id and blk_id. It still belongs to the same block, and
            // changed-field rows that reference fid_id still find it.
            foreach (RepositoryV5.iea_fields_v sourceField in source.fields)
            {
                RepositoryV6.iea_fields_v targetField = new RepositoryV6.iea_fields_v();
                targetField.fid_id = sourceField.fid_id;
                targetField.blk_id = sourceField.blk_id;
                targetField.fid_name = sourceField.fid_name;
                targetField.fid_internal_datatype = sourceField.fid_internal_datatype;
                targetField.fid_sync_back_flag = sourceField.fid_sync_back_flag;
                targetField.fid_expression_flag = sourceField.fid_expression_flag;
                targetField.fid_read_only_flag = sourceField.fid_read_only_flag;
                targetField.fid_default_value = sourceField.fid_default_value;
                targetField.fid_sorting_order = sourceField.fid_sorting_order;
                targetField.fid_list_source = sourceField.fid_list_source;
                targetField.fid_list_code_field = sourceField.fid_list_code_field;
                targetField.fid_list_value_field = sourceField.fid_list_value_field;
                targetField.fid_replace_column_expressions_flag = sourceField.fid_replace_column_expressions_flag;
                targetField.fid_expression_sync_back_field = sourceField.fid_expression_sync_back_field;
                // These three columns are not taken from the source. Every migrated field gets
                // null for precision, scale and maximum length, whatever datatype
                // fid_internal_datatype holds.
                targetField.fid_precision = null;
                targetField.fid_scale = null;
                targetField.fid_max_length = null;
                target.fields.Add(targetField);
            }

            // Pending changes keep their pce_id, sequence, block and primary-key value. Changes
            // not yet applied in V5 stay queued in the same order after migration.
            foreach (RepositoryV5.iea_pending_changes_v sourceChange in source.pending_changes)
            {
                RepositoryV6.iea_pending_changes_v targetChange = new RepositoryV6.iea_pending_changes_v();
                targetChange.pce_id = sourceChange.pce_id;
                targetChange.pce_seq = sourceChange.pce_seq;
                targetChange.blk_id = sourceChange.blk_id;
                targetChange.pce_pk_value = sourceChange.pce_pk_value;
                targetChange.pce_transaction_last_updated = sourceChange.pce_transaction_last_updated;
                // The action is switched on directly, without a local copy. Insert, modify and
                // delete each map to the V6 member of the same name. Any other value leaves the
                // target action as constructed.
                switch (sourceChange.pce_action)
                {
                    case RepositoryV5.iea_pending_changes_vPce_action.insert:
                    {
                        targetChange.pce_action = RepositoryV6.iea_pending_changes_vPce_action.insert;
                        break;
                    }

                    case RepositoryV5.iea_pending_changes_vPce_action.modify:
                    {
                        targetChange.pce_action = RepositoryV6.iea_pending_changes_vPce_action.modify;
                        break;
                    }

                    case RepositoryV5.iea_pending_changes_vPce_action.delete:
                    {
                        targetChange.pce_action = RepositoryV6.iea_pending_changes_vPce_action.delete;
                        break;
                    }
                }

                // The first and last change stamps (date, user and location) are copied as a
                // group. Both ends of the change history survive.
                targetChange.pce_first_date_of_change = sourceChange.pce_first_date_of_change;
                targetChange.pce_first_changed_by = sourceChange.pce_first_changed_by;
                targetChange.pce_first_changed_on = sourceChange.pce_first_changed_on;
                targetChange.pce_last_date_of_change = sourceChange.pce_last_date_of_change;
                targetChange.pce_last_changed_by = sourceChange.pce_last_changed_by;
                targetChange.pce_last_changed_on = sourceChange.pce_last_changed_on;
                target.pending_changes.Add(targetChange);
            }

            // Changed fields tie a field to a pending change. A row with pce_id 7 and fid_id 12
            // keeps both values, so in the target it still points at pending change 7 and field
            // 12.
            foreach (RepositoryV5.iea_changed_fields_v sourceChangedField in source.changed_fields)
            {
                RepositoryV6.iea_changed_fields_v targetChangedField = new RepositoryV6.iea_changed_fields_v();
                targetChangedField.cfd_id = sourceChangedField.cfd_id;
                targetChangedField.fid_id = sourceChangedField.fid_id;
                targetChangedField.pce_id = sourceChangedField.pce_id;
                // Old and new values are copied side by side, so whatever later compares or
                // replays a change sees the same pair as in V5.
                targetChangedField.cfd_old_value = sourceChangedField.cfd_old_value;
                targetChangedField.cfd_new_value = sourceChangedField.cfd_new_value;
                target.changed_fields.Add(targetChangedField);
            }

            // Parameters keep their mdl_id link. They carry both the default and the current
            // value, so a value already chosen for a model is not reset to the default.
            foreach (RepositoryV5.iea_parameters_v sourceParameter in source.parameters)
            {
                RepositoryV6.iea_parameters_v targetParameter = new RepositoryV6.iea_parameters_v();
                targetParameter.prr_id = sourceParameter.prr_id;
                targetParameter.mdl_id = sourceParameter.mdl_id;
                targetParameter.prr_code = sourceParameter.prr_code;
                targetParameter.prr_description = sourceParameter.prr_description;
                targetParameter.prr_default_value = sourceParameter.prr_default_value;
                targetParameter.prr_current_value = sourceParameter.prr_current_value;
                target.parameters.Add(targetParameter);
            }

            // Hooks keep their model link, code, load order and active flag. Their relative
            // loading sequence within a model stays as it was.
            foreach (RepositoryV5.iea_hooks_v sourceHook in source.hooks)
            {
                RepositoryV6.iea_hooks_v targetHook = new RepositoryV6.iea_hooks_v();
                targetHook.hok_id = sourceHook.hok_id;
                targetHook.mdl_id = sourceHook.mdl_id;
                targetHook.hok_code = sourceHook.hok_code;
                targetHook.hok_load_order = sourceHook.hok_load_order;
                targetHook.hok_active_flag = sourceHook.hok_active_flag;
                targetHook.hok_description = sourceHook.hok_description;
                // The language is nullable. A hook without one leaves the target language unset.
                // Otherwise csharp, sql and vbnet map to the V6 members of the same name.
                RepositoryV5.iea_hooks_vHok_language? language = sourceHook.hok_language;
                if (language.HasValue)
                {
                    switch (language.GetValueOrDefault())
                    {
                        case RepositoryV5.iea_hooks_vHok_language.csharp:
                        {
                            targetHook.hok_language = RepositoryV6.iea_hooks_vHok_language.csharp;
                            break;
                        }

                        case RepositoryV5.iea_hooks_vHok_language.sql:
                        {
                            targetHook.hok_language = RepositoryV6.iea_hooks_vHok_language.sql;
                            break;
                        }

                        case RepositoryV5.iea_hooks_vHok_language.vbnet:
                        {
                            targetHook.hok_language = RepositoryV6.iea_hooks_vHok_language.vbnet;
                            break;
                        }
                    }
                }

                // The definition, location, content and comment are copied as they stand. No
                // recompilation or reloading of hook code happens during migration.
                targetHook.hok_definition = sourceHook.hok_definition;
                targetHook.hok_location_url = sourceHook.hok_location_url;
                targetHook.hok_content = sourceHook.hok_content;
                targetHook.hok_comment = sourceHook.hok_comment;
                target.hooks.Add(targetHook);
            }

            // The caller receives a fully populated V6 database. Nothing is written back into the
            // source.
            return target;
        }
    }
}
