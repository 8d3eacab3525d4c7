/*
 * Converts a version 11 repository into a new version 12 repository by copying every row of each
 * table, one target row per source row, into a freshly created V12 database. The tables go in a
 * fixed order: models, blocks, fields, pending changes, changed fields, parameters, then hooks.
 * Primary and foreign keys (mdl_id, blk_id, fid_id, pce_id and the rest) are copied unchanged, so
 * links between tables still resolve without any remapping. Enum-typed columns are translated
 * member by member with switch statements. The only derived value is the V12 field label, which is
 * filled from the field name.
 */
using Draritix.Basics;
using Draritix.Data;

namespace Draritix.Producer.Control
{
    public static partial class RepositoryMigration
    {
        /// <summary>
        /// Reads fromDatabase and writes only to the new object it returns. Every table list on
        /// fromDatabase must be non-null, because foreach over a null list throws
        /// NullReferenceException. The same holds for the matching list on the new V12 database,
        /// since Add is called on it directly.
        /// </summary>
        private static RepositoryV12.iea_database_v MigrateRepositoryFrom11To12(
            GlobalState gsv,
            ExecutionOptions run,
            RepositoryV11.iea_database_v fromDatabase)
        {
            // Rows are appended in source order, so each returned list keeps the order of its V11
            // counterpart. For example, three source models become three target models in the same
            // sequence.
            var toDatabase = new RepositoryV12.iea_database_v();

            // Models are copied first. Their mdl_id values stay the same, so the mdl_id held by
            // blocks, parameters and hooks still points at the same model.
            foreach (var fromModel in fromDatabase.models)
            {
                // A new V12 row is built for each source row, so the result shares no row objects
                // with fromDatabase.
                var toModel = new RepositoryV12.iea_models_v();

                {
                    // Each model column is assigned directly from the source column of the same
                    // name, with no conversion or validation.
                    toModel.mdl_id                             = fromModel.mdl_id;
                    toModel.mdl_code                           = fromModel.mdl_code;
                    toModel.mdl_name                           = fromModel.mdl_name;
                    toModel.mdl_version                        = fromModel.mdl_version;
                    toModel.mdl_description                    = fromModel.mdl_description;
                    toModel.mdl_copyright                      = fromModel.mdl_copyright;
                    toModel.mdl_comment                        = fromModel.mdl_comment;
                    toModel.mdl_company                        = fromModel.mdl_company;
                    toModel.mdl_author                         = fromModel.mdl_author;
                    // Both password columns are carried over as stored, with no re-encoding here.
                    toModel.mdl_password_access                = fromModel.mdl_password_access;
                    toModel.mdl_password_edit_model            = fromModel.mdl_password_edit_model;
                    toModel.mdl_allow_changes_outside_blocks_flag = fromModel.mdl_allow_changes_outside_blocks_flag;
                    // The download, upload, opened and updated timestamps keep their source values
                    // rather than being set to the time of migration.
                    toModel.mdl_date_last_downloaded             = fromModel.mdl_date_last_downloaded;
                    toModel.mdl_date_last_uploaded               = fromModel.mdl_date_last_uploaded;
                    toModel.mdl_last_opened_by                   = fromModel.mdl_last_opened_by;
                    toModel.mdl_last_opened_on                   = fromModel.mdl_last_opened_on;
                    toModel.mdl_date_last_opened                 = fromModel.mdl_date_last_opened;
                    toModel.mdl_last_updated_by                  = fromModel.mdl_last_updated_by;
                    toModel.mdl_last_updated_on                  = fromModel.mdl_last_updated_on;
                    toModel.mdl_date_last_updated                = fromModel.mdl_date_last_updated;
                    toModel.mdl_already_asked_for_parameters_flag = fromModel.mdl_already_asked_for_parameters_flag;
                    toModel.mdl_last_connection_name              = fromModel.mdl_last_connection_name;
                }

                // The finished model row joins the target list only after all its columns are set.
                toDatabase.models.Add(toModel);
            }

            // Blocks keep their blk_id and mdl_id, so fields and pending changes that refer to a
            // block by blk_id stay attached to it.
            foreach (var fromBlock in fromDatabase.blocks)
            {
                var toBlock = new RepositoryV12.iea_blocks_v();

                {
                    toBlock.blk_id = fromBlock.blk_id;
                    toBlock.mdl_id = fromBlock.mdl_id;
                    toBlock.blk_code = fromBlock.blk_code;
                    toBlock.blk_label_singular = fromBlock.blk_label_singular;
                    toBlock.blk_label_plural = fromBlock.blk_label_plural;
                    toBlock.blk_download_order = fromBlock.blk_download_order;
                    toBlock.blk_upload_order = fromBlock.blk_upload_order;
                    toBlock.blk_select_business_object = fromBlock.blk_select_business_object;
                    toBlock.blk_select_clause = fromBlock.blk_select_clause;
                    toBlock.blk_select_filter_clause = fromBlock.blk_select_filter_clause;
                    toBlock.blk_select_ordering_clause = fromBlock.blk_select_ordering_clause;
                    toBlock.blk_primary_key_expression = fromBlock.blk_primary_key_expression;
                    toBlock.blk_transaction_expression = fromBlock.blk_transaction_expression;
                    // The layout range is copied as is. Repeat and anchor settings below are enums
                    // and need translating.
                    toBlock.blk_layout_range = fromBlock.blk_layout_range;

                    // The translation goes by member name through a switch instead of a numeric
                    // cast, so it stays correct even if the two enum types number their members
                    // differently. There is no default branch, so a source value not listed leaves
                    // the target property at whatever value it had after construction.
                    switch (fromBlock.blk_repeat_columns_along)
                    {
                        case RepositoryV11.iea_blocks_vBlk_repeat_columns_along.None:
                            toBlock.blk_repeat_columns_along =
                                RepositoryV12.iea_blocks_vBlk_repeat_columns_along.None;
                            break;
                        case RepositoryV11.iea_blocks_vBlk_repeat_columns_along.Block:
                            toBlock.blk_repeat_columns_along =
                                RepositoryV12.iea_blocks_vBlk_repeat_columns_along.Block;
                            break;
                        case RepositoryV11.iea_blocks_vBlk_repeat_columns_along.Cell:
                            toBlock.blk_repeat_columns_along =
                                RepositoryV12.iea_blocks_vBlk_repeat_columns_along.Cell;
                            break;
                    }

                    // Only Right and Left are handled for the column repeat direction. Any other
                    // value leaves the target at its constructed value.
                    switch (fromBlock.blk_repeat_columns_direction)
                    {
                        case RepositoryV11.iea_blocks_vBlk_repeat_columns_direction.Right:
                            toBlock.blk_repeat_columns_direction =
                                RepositoryV12.iea_blocks_vBlk_repeat_columns_direction.Right;
                            break;
                        case RepositoryV11.iea_blocks_vBlk_repeat_columns_direction.Left:
                            toBlock.blk_repeat_columns_direction =
                                RepositoryV12.iea_blocks_vBlk_repeat_columns_direction.Left;
                            break;
                    }

                    // Row repetition uses the same None, Block and Cell members as column
                    // repetition, mapped one to one.
                    switch (fromBlock.blk_repeat_rows_along)
                    {
                        case RepositoryV11.iea_blocks_vBlk_repeat_rows_along.None:
                            toBlock.blk_repeat_rows_along =
                                RepositoryV12.iea_blocks_vBlk_repeat_rows_along.None;
                            break;
                        case RepositoryV11.iea_blocks_vBlk_repeat_rows_along.Block:
                            toBlock.blk_repeat_rows_along =
                                RepositoryV12.iea_blocks_vBlk_repeat_rows_along.Block;
                            break;
                        case RepositoryV11.iea_blocks_vBlk_repeat_rows_along.Cell:
                            toBlock.blk_repeat_rows_along =
                                RepositoryV12.iea_blocks_vBlk_repeat_rows_along.Cell;
                            break;
                    }

                    // The row direction maps Up and Down. As with the other switches, an unmatched
                    // value is skipped silently.
                    switch (fromBlock.blk_repeat_rows_direction)
                    {
                        case RepositoryV11.iea_blocks_vBlk_repeat_rows_direction.Up:
                            toBlock.blk_repeat_rows_direction =
                                RepositoryV12.iea_blocks_vBlk_repeat_rows_direction.Up;
                            break;
                        case RepositoryV11.iea_blocks_vBlk_repeat_rows_direction.Down:
                            toBlock.blk_repeat_rows_direction =
                                RepositoryV12.iea_blocks_vBlk_repeat_rows_direction.Down;
                            break;
                    }

                    // The active and insert, update and delete permission flags are carried over,
                    // so a block keeps the same editing rights after migration.
                    toBlock.blk_active_flag                 = fromBlock.blk_active_flag;
                    toBlock.blk_allow_insert_flag           = fromBlock.blk_allow_insert_flag;
                    toBlock.blk_allow_update_flag           = fromBlock.blk_allow_update_flag;
                    toBlock.blk_allow_delete_flag           = fromBlock.blk_allow_delete_flag;
                    toBlock.blk_fixed_position              = fromBlock.blk_fixed_position;
                    toBlock.blk_start_position_x            = fromBlock.blk_start_position_x;
                    toBlock.blk_start_position_y            = fromBlock.blk_start_position_y;
                    toBlock.blk_start_position_z            = fromBlock.blk_start_position_z;
                    // blk_id_anchor_to holds another block's blk_id. Because block ids are copied
                    // unchanged, the anchor still refers to the same block in the new database.
                    toBlock.blk_id_anchor_to                = fromBlock.blk_id_anchor_to;

                    // All eight anchor members, from the four corners to First, Up, Same and
                    // Previous, map to the V12 member of the same name. For example, a V11 block
                    // anchored at BottomRight comes out with V12 BottomRight.
                    switch (fromBlock.blk_anchor_to_corner)
                    {
                        case RepositoryV11.iea_blocks_vBlk_anchor_to_corner.TopLeft:
                            toBlock.blk_anchor_to_corner =
                                RepositoryV12.iea_blocks_vBlk_anchor_to_corner.TopLeft;
                            break;

                        case RepositoryV11.iea_blocks_vBlk_anchor_to_corner.BottomLeft:
                            toBlock.blk_anchor_to_corner =
                                RepositoryV12.iea_blocks_vBlk_anchor_to_corner.BottomLeft;
                            break;

                        case RepositoryV11.iea_blocks_vBlk_anchor_to_corner.TopRight:
                            toBlock.blk_anchor_to_corner =
                                RepositoryV12.iea_blocks_vBlk_anchor_to_corner.TopRight;
                            break;

                        case RepositoryV11.iea_blocks_vBlk_anchor_to_corner.BottomRight:
                            toBlock.blk_anchor_to_corner =
                                RepositoryV12.iea_blocks_vBlk_anchor_to_corner.BottomRight;
                            break;

                        case RepositoryV11.iea_blocks_vBlk_anchor_to_corner.First:
                            toBlock.blk_anchor_to_corner =
                                RepositoryV12.iea_blocks_vBlk_anchor_to_corner.First;
                            break; 

                        case RepositoryV11.iea_blocks_vBlk_anchor_to_corner.Up:
                            toBlock.blk_anchor_to_corner =
                                RepositoryV12.iea_blocks_vBlk_anchor_to_corner.Up;
                            break;  
                              
                        case RepositoryV11.iea_blocks_vBlk_anchor_to_corner.Same:
                            toBlock.blk_anchor_to_corner =
                                RepositoryV12.iea_blocks_vBlk_anchor_to_corner.Same;
                            break; 

                        case RepositoryV11.iea_blocks_vBlk_anchor_to_corner.Previous:
                            toBlock.blk_anchor_to_corner =
                                RepositoryV12.iea_blocks_vBlk_anchor_to_corner.Previous;
                            break;
                    }

                    // The anchor offsets and the min and max constraints on each of the x, y and z
                    // axes are copied value for value.
                    toBlock.blk_anchor_offset_x             = fromBlock.blk_anchor_offset_x;
                    toBlock.blk_anchor_offset_y             = fromBlock.blk_anchor_offset_y;
                    toBlock.blk_anchor_offset_z             = fromBlock.blk_anchor_offset_z;
                    toBlock.blk_constrain_min_x             = fromBlock.blk_constrain_min_x;
                    toBlock.blk_constrain_max_x             = fromBlock.blk_constrain_max_x;
                    toBlock.blk_constrain_min_y             = fromBlock.blk_constrain_min_y;
                    toBlock.blk_constrain_max_y             = fromBlock.blk_constrain_max_y;
                    toBlock.blk_constrain_min_z             = fromBlock.blk_constrain_min_z;
                    toBlock.blk_constrain_max_z             = fromBlock.blk_constrain_max_z;
                    // The six border widths are copied for every face: left, right, top, bottom,
                    // front and behind.
                    toBlock.blk_border_width_left           = fromBlock.blk_border_width_left;
                    toBlock.blk_border_width_right          = fromBlock.blk_border_width_right;
                    toBlock.blk_border_width_top            = fromBlock.blk_border_width_top;
                    toBlock.blk_border_width_bottom         = fromBlock.blk_border_width_bottom;
                    toBlock.blk_border_width_front          = fromBlock.blk_border_width_front;
                    toBlock.blk_border_width_behind         = fromBlock.blk_border_width_behind;
                    toBlock.blk_comment                     = fromBlock.blk_comment;
                    // The data and border named-range names are carried over unchanged.
                    toBlock.blk_named_range_data            = fromBlock.blk_named_range_data;
                    toBlock.blk_named_range_border          = fromBlock.blk_named_range_border;
                    // The last seen transaction value is copied as is; the migration does not
                    // reset it.
                    toBlock.blk_last_transaction_seen       = fromBlock.blk_last_transaction_seen;
                    // The current extents and blk_has_done_layout are kept, so the stored layout
                    // state passes through unchanged rather than being recomputed here.
                    toBlock.blk_current_min_x               = fromBlock.blk_current_min_x;
                    toBlock.blk_current_max_x               = fromBlock.blk_current_max_x;
                    toBlock.blk_current_min_y               = fromBlock.blk_current_min_y;
                    toBlock.blk_current_max_y               = fromBlock.blk_current_max_y;
                    toBlock.blk_current_min_z               = fromBlock.blk_current_min_z;
                    toBlock.blk_current_max_z               = fromBlock.blk_current_max_z;
                    toBlock.blk_has_done_layout             = fromBlock.blk_has_done_layout;
                }

                toDatabase.blocks.Add(toBlock);
            }

            // Fields keep their fid_id and blk_id. Each field stays under its block, and
            // changed_fields rows that refer to fid_id still match.
            foreach (var fromField in fromDatabase.fields)
            {
                var toField = new RepositoryV12.iea_fields_v();

                {
                    toField.fid_id = fromField.fid_id;
                    toField.blk_id = fromField.blk_id;
                    toField.fid_name = fromField.fid_name;
                    // The datatype is assigned directly, with no switch, unlike the enum columns
                    // of blocks, pending changes and hooks.
                    toField.fid_internal_datatype = fromField.fid_internal_datatype;
                    toField.fid_sync_back_flag = fromField.fid_sync_back_flag;
                    toField.fid_expression_flag = fromField.fid_expression_flag;
                    toField.fid_read_only_flag = fromField.fid_read_only_flag;
                    toField.fid_default_value = fromField.fid_default_value;
                    toField.fid_sorting_order = fromField.fid_sorting_order;
                    toField.fid_list_source = fromField.fid_list_source;
                    toField.fid_list_code_field = fromField.fid_list_code_field;
                    toField.fid_list_value_field = fromField.fid_list_value_field;
                    toField.fid_replace_column_expressions_flag =
                        fromField.fid_replace_column_expressions_flag;
                    toField.fid_expression_sync_back_field = fromField.fid_expression_sync_back_field;
                    // Precision, scale and maximum length are copied unchanged.
                    toField.fid_precision = fromField.fid_precision;
                    toField.fid_scale = fromField.fid_scale;
                    toField.fid_max_length = fromField.fid_max_length;
                    toField.fid_expression = fromField.fid_expression;

                    // The V12 singular label has no source column read here, so it is filled from
                    // the field name. For example, a field named Amount gets the label Amount.
                    toField.fid_label_singular = fromField.fid_name;
                }

                // Each field row is added after its label has been set.
                toDatabase.fields.Add(toField);
            }

            // Pending changes keep pce_id, pce_seq and blk_id, so each one still belongs to the
            // same block and can still be matched by the changed fields that refer to it.
            foreach (var fromPendingChange in fromDatabase.pending_changes)
            {
                var toPendingChange = new RepositoryV12.iea_pending_changes_v();

                {
                    toPendingChange.pce_id = fromPendingChange.pce_id;
                    toPendingChange.pce_seq = fromPendingChange.pce_seq;
                    toPendingChange.blk_id = fromPendingChange.blk_id;
                    toPendingChange.pce_pk_value = fromPendingChange.pce_pk_value;
                    toPendingChange.pce_transaction_last_updated =
                        fromPendingChange.pce_transaction_last_updated;

                    // The action is translated by name for Insert, Delete and Update. A value
                    // outside these three leaves pce_action at the value set when the V12 row was
                    // constructed.
                    switch (fromPendingChange.pce_action)
                    {
                        case RepositoryV11.iea_pending_changes_vPce_action.Insert:
                            toPendingChange.pce_action = RepositoryV12.iea_pending_changes_vPce_action.Insert;
                            break;
                        case RepositoryV11.iea_pending_changes_vPce_action.Delete:
                            toPendingChange.pce_action = RepositoryV12.iea_pending_changes_vPce_action.Delete;
                            break;
                        case RepositoryV11.iea_pending_changes_vPce_action.Update:
                            toPendingChange.pce_action = RepositoryV12.iea_pending_changes_vPce_action.Update;
                            break;
                    }

                    // The first and last change records, each made of a date, a user and a
                    // machine, are copied as they are.
                    toPendingChange.pce_first_date_of_change = fromPendingChange.pce_first_date_of_change;
                    toPendingChange.pce_first_changed_by = fromPendingChange.pce_first_changed_by;
                    toPendingChange.pce_first_changed_on = fromPendingChange.pce_first_changed_on;
                    toPendingChange.pce_last_date_of_change = fromPendingChange.pce_last_date_of_change;
                    toPendingChange.pce_last_changed_by = fromPendingChange.pce_last_changed_by;
                    toPendingChange.pce_last_changed_on = fromPendingChange.pce_last_changed_on;
                }

                toDatabase.pending_changes.Add(toPendingChange);
            }

            // Changed fields refer to both a field (fid_id) and a pending change (pce_id). Both
            // keys are copied verbatim, so each old and new value pair keeps its links.
            foreach (var fromChangedField in fromDatabase.changed_fields)
            {
                var toChangedField = new RepositoryV12.iea_changed_fields_v();

                {
                    toChangedField.cfd_id = fromChangedField.cfd_id;
                    toChangedField.fid_id = fromChangedField.fid_id;
                    toChangedField.pce_id = fromChangedField.pce_id;
                    toChangedField.cfd_old_value = fromChangedField.cfd_old_value;
                    toChangedField.cfd_new_value = fromChangedField.cfd_new_value;
                }

                toDatabase.changed_fields.Add(toChangedField);
            }

            // Parameters keep their prr_id and mdl_id, so each one stays with its model.
            foreach (var fromParameter in fromDatabase.parameters)
            {
                var toParameter = new RepositoryV12.iea_parameters_v();

                {
                    toParameter.prr_id = fromParameter.prr_id;
                    toParameter.mdl_id = fromParameter.mdl_id;
                    toParameter.prr_code = fromParameter.prr_code;
                    toParameter.prr_description = fromParameter.prr_description;
                    toParameter.prr_default_value = fromParameter.prr_default_value;
                    // The current value is carried over along with the default, so a value already
                    // chosen before migration is kept.
                    toParameter.prr_current_value = fromParameter.prr_current_value;
                    toParameter.prr_list_source = fromParameter.prr_list_source;
                    toParameter.prr_list_code_field = fromParameter.prr_list_code_field;
                    toParameter.prr_list_value_field = fromParameter.prr_list_value_field;
                    // The list source, code field, value field and sort expression are copied
                    // unchanged.
                    toParameter.prr_list_sort_expression = fromParameter.prr_list_sort_expression;
                }

                toDatabase.parameters.Add(toParameter);
            }

            // Hooks keep hok_id and mdl_id, along with their load order and active flag, so they
            // load in the same sequence after migration.
            foreach (var fromHook in fromDatabase.hooks)
            {
                var toHook = new RepositoryV12.iea_hooks_v();

                {
                    toHook.hok_id = fromHook.hok_id;
                    toHook.mdl_id = fromHook.mdl_id;
                    toHook.hok_code = fromHook.hok_code;
                    toHook.hok_load_order = fromHook.hok_load_order;
                    toHook.hok_active_flag = fromHook.hok_active_flag;
                    toHook.hok_description = fromHook.hok_description;

                    // The script language maps CSharp, JavaScript and Vbs one to one. Any other
                    // value is not matched and leaves hok_language at its constructed value.
                    switch (fromHook.hok_language)
                    {
                        case RepositoryV11.iea_hooks_vHok_language.CSharp:
                            toHook.hok_language = RepositoryV12.iea_hooks_vHok_language.CSharp;
                            break;
                        case RepositoryV11.iea_hooks_vHok_language.JavaScript:
                            toHook.hok_language = RepositoryV12.iea_hooks_vHok_language.JavaScript;
                            break;
                        case RepositoryV11.iea_hooks_vHok_language.Vbs:
                            toHook.hok_language = RepositoryV12.iea_hooks_vHok_language.Vbs;
                            break;
                    }

                    toHook.hok_definition = fromHook.hok_definition;
                    toHook.hok_location_url = fromHook.hok_location_url;
                    // The checksum, content and file size are copied together and unchanged, so
                    // they describe the same content in the new row as in the old one.
                    toHook.hok_checksum = fromHook.hok_checksum;
                    toHook.hok_content = fromHook.hok_content;
                    toHook.hok_comment = fromHook.hok_comment;
                    toHook.hok_file_size_bytes = fromHook.hok_file_size_bytes;
                    // The remote-loading setting and the document id are carried over unchanged.
                    toHook.hok_load_always_from_remote = fromHook.hok_load_always_from_remote;
                    toHook.hok_document_id = fromHook.hok_document_id;
                }

                toDatabase.hooks.Add(toHook);
            }

            // The returned database is a separate object, and fromDatabase is left unmodified.
            return toDatabase;
        }
    }
}
