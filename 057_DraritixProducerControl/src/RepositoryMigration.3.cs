/*
 * Converts an in-memory repository of the V3 schema into a new V4 repository. It walks each V3
 * table in turn: models, blocks, fields, pending changes, changed fields, parameters and hooks.
 * For every V3 row it creates one V4 row and appends it to the matching V4 collection. Scalar
 * columns are assigned across directly, while each enum column is translated member by member
 * through a switch because the V3 and V4 enums are distinct types. Ids and foreign-key columns
 * carry over unchanged, so links between tables stay intact without remapping and the tables need
 * no particular processing order.
 */
using System.Runtime.Remoting.Contexts;
using System.Security.Cryptography;
using Draritix.Basics;
using Draritix.Data;
using Draritix.Producer.Base;
using iea_blocks_vBlk_repeat_columns_along = Draritix.Producer.Control.RepositoryV4.iea_blocks_vBlk_repeat_columns_along;
using iea_blocks_vBlk_repeat_columns_direction = Draritix.Producer.Control.RepositoryV4.iea_blocks_vBlk_repeat_columns_direction;
using iea_blocks_vBlk_repeat_rows_along = Draritix.Producer.Control.RepositoryV4.iea_blocks_vBlk_repeat_rows_along;
using iea_blocks_vBlk_repeat_rows_direction = Draritix.Producer.Control.RepositoryV4.iea_blocks_vBlk_repeat_rows_direction;
using iea_blocks_vBlk_anchor_to_corner = Draritix.Producer.Control.RepositoryV4.iea_blocks_vBlk_anchor_to_corner;
using Draritix.Producer.Control.RepositoryV4;
// ReSharper disable InconsistentNaming

namespace Draritix.Producer.Control
{
    /// <summary>
    /// Class for migration between repositories.
    /// </summary>
    public static partial class RepositoryMigration
    {
        /// <summary>
        /// Returns a newly built V4 database with one row for each row of oldDatabase, added in the
        /// order the loops enumerate them. If a V3 table is empty, its loop does nothing and the V4
        /// table stays as the new database created it. The method assigns nothing into oldDatabase.
        /// </summary>
        private static iea_database_v MigrateFromRepositoryV3ToV4(GlobalState globalState, ExecutionOptions executionOptions, Draritix.Producer.Control.RepositoryV3.iea_database_v oldDatabase)
        {
            // Target container: each loop below fills one of its collections, and it is returned
            // once every table has been processed.
            var newDatabase = new iea_database_v();

            // Models come first. mdl_id is copied as is because blocks, parameters and hooks refer
            // to it through their own mdl_id columns, so the same value must survive migration.
            foreach (var oldModel in oldDatabase.models)
            {
                var newModel = new Draritix.Producer.Control.RepositoryV4.iea_models_v();

                // Model columns have the same names in both versions, so each is a straight
                // assignment, including the password and audit columns. No value is transformed or
                // validated on the way.
                newModel.mdl_id                                = oldModel.mdl_id;
                newModel.mdl_code                              = oldModel.mdl_code;
                newModel.mdl_name                              = oldModel.mdl_name;
                newModel.mdl_version                           = oldModel.mdl_version;
                newModel.mdl_description                       = oldModel.mdl_description;
                newModel.mdl_copyright                         = oldModel.mdl_copyright;
                newModel.mdl_comment                           = oldModel.mdl_comment;
                newModel.mdl_company                           = oldModel.mdl_company;
                newModel.mdl_author                            = oldModel.mdl_author;
                newModel.mdl_password_access                   = oldModel.mdl_password_access;
                newModel.mdl_password_edit_model               = oldModel.mdl_password_edit_model;
                newModel.mdl_allow_changes_outside_blocks_flag = oldModel.mdl_allow_changes_outside_blocks_flag;
                newModel.mdl_date_last_downloaded              = oldModel.mdl_date_last_downloaded;
                newModel.mdl_date_last_uploaded                = oldModel.mdl_date_last_uploaded;
                newModel.mdl_last_opened_by                    = oldModel.mdl_last_opened_by;
                newModel.mdl_last_opened_on                    = oldModel.mdl_last_opened_on;
                newModel.mdl_date_last_opened                  = oldModel.mdl_date_last_opened;
                newModel.mdl_last_updated_by                   = oldModel.mdl_last_updated_by;
                newModel.mdl_last_updated_on                   = oldModel.mdl_last_updated_on;
                newModel.mdl_date_last_updated                 = oldModel.mdl_date_last_updated;
                newModel.mdl_already_asked_for_parameters_flag = oldModel.mdl_already_asked_for_parameters_flag;

                // The model is appended only after all its columns are set, so no partially filled
                // row is ever added to the collection.
                newDatabase.models.Add(newModel);
            }

            // Blocks keep both blk_id and their owning mdl_id. Fields, pending changes and other
            // blocks (through blk_id_anchor_to) point back at blk_id.
            foreach (var oldBlock in oldDatabase.blocks)
            {
                var newBlock = new Draritix.Producer.Control.RepositoryV4.iea_blocks_v();

                newBlock.blk_id                         = oldBlock.blk_id;
                newBlock.mdl_id                         = oldBlock.mdl_id;
                newBlock.blk_code                       = oldBlock.blk_code;
                newBlock.blk_label_singular             = oldBlock.blk_label_singular;
                newBlock.blk_label_plural               = oldBlock.blk_label_plural;
                newBlock.blk_download_order             = oldBlock.blk_download_order;
                newBlock.blk_upload_order               = oldBlock.blk_upload_order;
                newBlock.blk_select_business_object     = oldBlock.blk_select_business_object;
                newBlock.blk_select_clause              = oldBlock.blk_select_clause;
                newBlock.blk_select_filter_clause       = oldBlock.blk_select_filter_clause;
                newBlock.blk_select_ordering_clause     = oldBlock.blk_select_ordering_clause;
                newBlock.blk_primary_key                = oldBlock.blk_primary_key;
                newBlock.blk_transaction_expression     = oldBlock.blk_transaction_expression;
                newBlock.blk_layout_range               = oldBlock.blk_layout_range;

                // Enum columns cannot be assigned across versions because the V3 and V4 enums are
                // separate types. Each switch maps by member name, so the numeric values behind
                // the names in the two enums do not matter; for example, V3 Labels becomes V4
                // Labels. A V3 value with no matching case leaves the V4 column at whatever the
                // new block started with.
                switch (oldBlock.blk_repeat_columns_along)
                {
                    case Draritix.Producer.Control.RepositoryV3.iea_blocks_vBlk_repeat_columns_along.None:
                        newBlock.blk_repeat_columns_along =
                            iea_blocks_vBlk_repeat_columns_along.None;
                        break;

                    case Draritix.Producer.Control.RepositoryV3.iea_blocks_vBlk_repeat_columns_along.Data:
                        newBlock.blk_repeat_columns_along =
                            iea_blocks_vBlk_repeat_columns_along.Data;
                        break;

                    case Draritix.Producer.Control.RepositoryV3.iea_blocks_vBlk_repeat_columns_along.Labels:
                        newBlock.blk_repeat_columns_along =
                            iea_blocks_vBlk_repeat_columns_along.Labels;
                        break;
                }


                // Column repetition direction has Right and Left here, and each maps to the V4
                // member of the same name.
                switch (oldBlock.blk_repeat_columns_direction)
                {
                    case Draritix.Producer.Control.RepositoryV3.iea_blocks_vBlk_repeat_columns_direction.Right:
                        newBlock.blk_repeat_columns_direction =
                            iea_blocks_vBlk_repeat_columns_direction.Right;
                        break;

                    case Draritix.Producer.Control.RepositoryV3.iea_blocks_vBlk_repeat_columns_direction.Left:
                        newBlock.blk_repeat_columns_direction =
                            iea_blocks_vBlk_repeat_columns_direction.Left;
                        break;
                }

                // Applies the same None/Data/Labels mapping as the column setting above, this time
                // to rows.
                switch (oldBlock.blk_repeat_rows_along)
                {
                    case Draritix.Producer.Control.RepositoryV3.iea_blocks_vBlk_repeat_rows_along.None:
                        newBlock.blk_repeat_rows_along =
                            iea_blocks_vBlk_repeat_rows_along.None;
                        break;

                    case Draritix.Producer.Control.RepositoryV3.iea_blocks_vBlk_repeat_rows_along.Data:
                        newBlock.blk_repeat_rows_along =
                            iea_blocks_vBlk_repeat_rows_along.Data;
                        break;

                    case Draritix.Producer.Control.RepositoryV3.iea_blocks_vBlk_repeat_rows_along.Labels:
                        newBlock.blk_repeat_rows_along =
                            iea_blocks_vBlk_repeat_rows_along.Labels;
                        break;
                }

                // Row repetition direction maps Down to Down and Up to Up; a value outside these
                // two leaves the V4 column untouched.
                switch (oldBlock.blk_repeat_rows_direction)
                {
                    case Draritix.Producer.Control.RepositoryV3.iea_blocks_vBlk_repeat_rows_direction.Down:
                        newBlock.blk_repeat_rows_direction =
                            iea_blocks_vBlk_repeat_rows_direction.Down;
                        break;

                    case Draritix.Producer.Control.RepositoryV3.iea_blocks_vBlk_repeat_rows_direction.Up:
                        newBlock.blk_repeat_rows_direction =
                            iea_blocks_vBlk_repeat_rows_direction.Up;
                        break;
                }

                // Flags, position and anchoring columns are copied directly. blk_id_anchor_to
                // keeps the referenced block's old id, which still resolves because every blk_id
                // is kept too.
                newBlock.blk_active_flag               = oldBlock.blk_active_flag;
                newBlock.blk_allow_insert_flag         = oldBlock.blk_allow_insert_flag;
                newBlock.blk_allow_update_flag         = oldBlock.blk_allow_update_flag;
                newBlock.blk_allow_delete_flag         = oldBlock.blk_allow_delete_flag;
                newBlock.blk_fixed_position            = oldBlock.blk_fixed_position;
                newBlock.blk_start_position_x          = oldBlock.blk_start_position_x;
                newBlock.blk_start_position_y          = oldBlock.blk_start_position_y;
                newBlock.blk_start_position_z          = oldBlock.blk_start_position_z;
                newBlock.blk_id_anchor_to              = oldBlock.blk_id_anchor_to;

                // The anchor corner is nullable. A null V3 value skips the switch, so the V4
                // column is never assigned and keeps the value the new block was constructed with.
                if (oldBlock.blk_anchor_to_corner.HasValue)
                {
                    // All eight compass points (N, NE, E, SE, S, SW, W, NW) are mapped one to one.
                    // The cases are not in compass order, but each is independent, so their order
                    // has no effect.
                    switch (oldBlock.blk_anchor_to_corner.Value)
                    {
                        case Draritix.Producer.Control.RepositoryV3.iea_blocks_vBlk_anchor_to_corner.SW:
                            newBlock.blk_anchor_to_corner =
                                iea_blocks_vBlk_anchor_to_corner.SW;
                            break;
                        case Draritix.Producer.Control.RepositoryV3.iea_blocks_vBlk_anchor_to_corner.E:
                            newBlock.blk_anchor_to_corner =
                                iea_blocks_vBlk_anchor_to_corner.E;
                            break;
                        case Draritix.Producer.Control.RepositoryV3.iea_blocks_vBlk_anchor_to_corner.N:
                            newBlock.blk_anchor_to_corner =
                                iea_blocks_vBlk_anchor_to_corner.N;
                            break;
                        case Draritix.Producer.Control.RepositoryV3.iea_blocks_vBlk_anchor_to_corner.NE:
                            newBlock.blk_anchor_to_corner =
                                iea_blocks_vBlk_anchor_to_corner.NE;
                            break;
                        case Draritix.Producer.Control.RepositoryV3.iea_blocks_vBlk_anchor_to_corner.NW:
                            newBlock.blk_anchor_to_corner =
                                iea_blocks_vBlk_anchor_to_corner.NW;
                            break;
                        case Draritix.Producer.Control.RepositoryV3.iea_blocks_vBlk_anchor_to_corner.S:
                            newBlock.blk_anchor_to_corner =
                                iea_blocks_vBlk_anchor_to_corner.S;
                            break;
                        case Draritix.Producer.Control.RepositoryV3.iea_blocks_vBlk_anchor_to_corner.SE:
                            newBlock.blk_anchor_to_corner =
                                iea_blocks_vBlk_anchor_to_corner.SE;
                            break;
                        case Draritix.Producer.Control.RepositoryV3.iea_blocks_vBlk_anchor_to_corner.W:
                            newBlock.blk_anchor_to_corner =
                                iea_blocks_vBlk_anchor_to_corner.W;
                            break;
                    }
                }

                // Offsets, constraints, borders, named ranges, the current extent and the layout
                // state are copied as they are. A migrated block therefore keeps its last computed
                // extent and layout flag rather than being reset.
                newBlock.blk_anchor_offset_x           = oldBlock.blk_anchor_offset_x;
                newBlock.blk_anchor_offset_y           = oldBlock.blk_anchor_offset_y;
                newBlock.blk_anchor_offset_z           = oldBlock.blk_anchor_offset_z;
                newBlock.blk_constrain_min_x           = oldBlock.blk_constrain_min_x;
                newBlock.blk_constrain_max_x           = oldBlock.blk_constrain_max_x;
                newBlock.blk_constrain_min_y           = oldBlock.blk_constrain_min_y;
                newBlock.blk_constrain_max_y           = oldBlock.blk_constrain_max_y;
                newBlock.blk_constrain_min_z           = oldBlock.blk_constrain_min_z;
                newBlock.blk_constrain_max_z           = oldBlock.blk_constrain_max_z;
                newBlock.blk_border_width_left         = oldBlock.blk_border_width_left;
                newBlock.blk_border_width_right        = oldBlock.blk_border_width_right;
                newBlock.blk_border_width_top          = oldBlock.blk_border_width_top;
                newBlock.blk_border_width_bottom       = oldBlock.blk_border_width_bottom;
                newBlock.blk_border_width_front        = oldBlock.blk_border_width_front;
                newBlock.blk_border_width_behind       = oldBlock.blk_border_width_behind;
                newBlock.blk_comment                   = oldBlock.blk_comment;
                newBlock.blk_named_range_data          = oldBlock.blk_named_range_data;
                newBlock.blk_named_range_border        = oldBlock.blk_named_range_border;
                newBlock.blk_last_transaction_seen     = oldBlock.blk_last_transaction_seen;
                newBlock.blk_current_min_x             = oldBlock.blk_current_min_x;
                newBlock.blk_current_max_x             = oldBlock.blk_current_max_x;
                newBlock.blk_current_min_y             = oldBlock.blk_current_min_y;
                newBlock.blk_current_max_y             = oldBlock.blk_current_max_y;
                newBlock.blk_current_min_z             = oldBlock.blk_current_min_z;
                newBlock.blk_current_max_z             = oldBlock.blk_current_max_z;
                newBlock.blk_has_done_layout           = oldBlock.blk_has_done_layout;

                // The block is added only after every column above, including the enum mappings,
                // has been set.
                newDatabase.blocks.Add(newBlock);
            }

            // Fields keep fid_id, which changed_fields rows reference, and blk_id, which ties each
            // field to its block.
            foreach (var oldField in oldDatabase.fields)
            {
                var newField = new Draritix.Producer.Control.RepositoryV4.iea_fields_v();

                newField.fid_id                              = oldField.fid_id;
                newField.blk_id                              = oldField.blk_id;
                newField.fid_name                            = oldField.fid_name;
                newField.fid_internal_datatype               = oldField.fid_internal_datatype;
                newField.fid_sync_back_flag                  = oldField.fid_sync_back_flag;
                newField.fid_expression_flag                 = oldField.fid_expression_flag;
                newField.fid_read_only_flag                  = oldField.fid_read_only_flag;
                newField.fid_default_value                   = oldField.fid_default_value;
                newField.fid_sorting_order                   = oldField.fid_sorting_order;
                newField.fid_list_source                     = oldField.fid_list_source;
                newField.fid_list_code_field                 = oldField.fid_list_code_field;
                newField.fid_list_value_field                = oldField.fid_list_value_field;
                // V4 adds this column with no V3 source, so every migrated field gets false
                // regardless of its other settings.
                newField.fid_replace_column_expressions_flag = false;

                newDatabase.fields.Add(newField);
            }

            // Pending changes keep pce_id and pce_seq. This means changed_fields rows still find
            // their parent change and the recorded sequence number of each change is unchanged.
            foreach (var oldPendingChange in oldDatabase.pending_changes)
            {
                var newPendingChange = new iea_pending_changes_v();

                newPendingChange.pce_id = oldPendingChange.pce_id;
                newPendingChange.pce_seq = oldPendingChange.pce_seq;
                newPendingChange.blk_id = oldPendingChange.blk_id;
                newPendingChange.pce_pk_value = oldPendingChange.pce_pk_value;
                newPendingChange.pce_transaction_last_updated = oldPendingChange.pce_transaction_last_updated;

                switch (oldPendingChange.pce_action)
                {
                    case Draritix.Producer.Control.RepositoryV3.iea_pending_changes_vPce_action.U:
                        newPendingChange.pce_action = iea_pending_changes_vPce_action.U;
                        break;

                    case Draritix.Producer.Control.RepositoryV3.iea_pending_changes_vPce_action.I:
                        newPendingChange.pce_action = iea_pending_changes_vPce_action.I;
                        break;

                    case Draritix.Producer.Control.RepositoryV3.iea_pending_changes_vPce_action.D:
                        newPendingChange.pce_action = iea_pending_changes_vPce_action.D;
                        break;
                }

                // The first-change and last-change columns (date, by and on) are copied, so the
                // record of when and by whom a row was changed carries over intact.
                newPendingChange.pce_first_date_of_change = oldPendingChange.pce_first_date_of_change;
                newPendingChange.pce_first_changed_by = oldPendingChange.pce_first_changed_by;
                newPendingChange.pce_first_changed_on = oldPendingChange.pce_first_changed_on;
                newPendingChange.pce_last_date_of_change = oldPendingChange.pce_last_date_of_change;
                newPendingChange.pce_last_changed_by = oldPendingChange.pce_last_changed_by;
                newPendingChange.pce_last_changed_on = oldPendingChange.pce_last_changed_on;

                newDatabase.pending_changes.Add(newPendingChange);
            }

            // Each changed-field row holds the old and new value for one field within one pending
            // change. It is linked to both through fid_id and pce_id, which are copied unchanged.
            foreach (var oldChangedField in oldDatabase.changed_fields)
            {
                var newChangedField = new iea_changed_fields_v();

                newChangedField.cfd_id = oldChangedField.cfd_id;
                newChangedField.fid_id = oldChangedField.fid_id;
                newChangedField.pce_id = oldChangedField.pce_id;
                newChangedField.cfd_old_value = oldChangedField.cfd_old_value;
                newChangedField.cfd_new_value = oldChangedField.cfd_new_value;

                newDatabase.changed_fields.Add(newChangedField);
            }

            // Parameters belong to a model via mdl_id. Both the default and current values are
            // carried over, so a parameter that already has a current value keeps it after
            // migration.
            foreach (var oldParameter in oldDatabase.parameters)
            {
                var newParameter = new iea_parameters_v();

                newParameter.prr_id = oldParameter.prr_id;
                newParameter.mdl_id = oldParameter.mdl_id;
                newParameter.prr_code = oldParameter.prr_code;
                newParameter.prr_description = oldParameter.prr_description;
                newParameter.prr_default_value = oldParameter.prr_default_value;
                newParameter.prr_current_value = oldParameter.prr_current_value;

                newDatabase.parameters.Add(newParameter);
            }

            // Hooks keep their id, model link, code, load order, active flag and description; only
            // the script language needs translating.
            foreach (var oldHook in oldDatabase.hooks)
            {
                var newHook = new Draritix.Producer.Control.RepositoryV4.iea_hooks_v();

                newHook.hok_id = oldHook.hok_id;
                newHook.mdl_id = oldHook.mdl_id;
                newHook.hok_code = oldHook.hok_code;
                newHook.hok_load_order = oldHook.hok_load_order;
                newHook.hok_active_flag = oldHook.hok_active_flag;
                newHook.hok_description = oldHook.hok_description;

                // hok_language is nullable, so when it is null the switch is skipped and the V4
                // hook's language keeps its constructed value. Powershell, Sql and Vba are the
                // three values mapped by name.
                if (oldHook.hok_language.HasValue)
                {
                    switch (oldHook.hok_language.Value)
                    {
                        case Draritix.Producer.Control.RepositoryV3.iea_hooks_vHok_language.Powershell:
                            newHook.hok_language = iea_hooks_vHok_language.Powershell;
                            break;
                        case Draritix.Producer.Control.RepositoryV3.iea_hooks_vHok_language.Sql:
                            newHook.hok_language = iea_hooks_vHok_language.Sql;
                            break;
                        case Draritix.Producer.Control.RepositoryV3.iea_hooks_vHok_language.Vba:
                            newHook.hok_language = iea_hooks_vHok_language.Vba;
                            break;
                    }
                }

                // The definition, location, content and comment are assigned as they stand; the
                // hook body itself is not inspected or rewritten.
                newHook.hok_definition = oldHook.hok_definition;
                newHook.hok_location_url = oldHook.hok_location_url;
                newHook.hok_content = oldHook.hok_content;
                newHook.hok_comment = oldHook.hok_comment;

                newDatabase.hooks.Add(newHook);
            }

            // The caller receives the complete V4 database; nothing is persisted or written
            // anywhere within this method.
            return newDatabase;
        }
    }
}
