/*
 * Builds a new repository of the RepositoryV5 schema from a RepositoryV4 one by copying it table
 * by table, in the order models, blocks, fields, pending changes, changed fields, parameters and
 * hooks. Each source row becomes a new row object that is added to the matching collection of the
 * result, and plain values are assigned across one property at a time. Enum-typed columns have
 * separate enum types in the two schemas, so each is translated case by case through a switch. Ids
 * and the foreign-key columns that point between tables (mdl_id, blk_id, fid_id, pce_id) are
 * copied unchanged, so links between rows still hold in the result without any remapping. The
 * source repository is only read, and the caller receives a separate object.
 */
using System.Windows.Forms;
using System.Xml.Schema;
using Antlr.Runtime;
using Draritix.Data;
using Draritix.Producer.Control.Extension;
using Draritix.Producer.Control.RepositoryV5;
using Draritix.Producer.Control.Sca;
using Draritix.Producer.Control.Visualizatie;
using Draritix.Producer.Logging;
using Draritix.Producer.Query.Antlr3.gen;
using Draritix.Producer.Query.Semantic.Compiler;
using Draritix.Producer.Query.Semantic.RseFactory;
using Draritix.Producer.Query.Semantic.RseTree;
using Draritix.Producer.Windows.Forms;
using NMatrix.Schematron;
using Button = System.Windows.Forms.Button;
using Label = System.Windows.Forms.Label;
using TextBox = System.Windows.Forms.TextBox;
using Draritix.Producer.ExcelIntegration;
using Draritix.Producer.ProduceSdk.Idom;
using Draritix.Repository;

namespace Draritix.Producer.Control
{
    public partial class Utility: UtilityBase
    {
        /// <summary>
        /// Returns a RepositoryV5 database that holds the same rows as the given RepositoryV4
        /// database. Each loop below depends only on its own source collection and never looks up
        /// rows in another table, so the order of the loops does not matter. Every source
        /// collection must be non-null: a foreach over null throws NullReferenceException. An empty
        /// collection adds no rows to the matching target collection.
        /// </summary>
        private RepositoryV5.iea_database_v ConvertToV5Database(RepositoryV4.iea_database_v oldRepository)
        {
            // The loops call Add directly on newRepository.models, blocks, fields and the other
            // collections. Each of these must therefore already exist once the constructor has
            // run, or the first Add on it throws.
            var newRepository = new RepositoryV5.iea_database_v();

            foreach (var model in oldRepository.models)
            {
                // The type is the RepositoryV5 model row, because the object is added to
                // newRepository.models below.
                var modelNew          = new iea_models_v();

                // mdl_id is copied and not regenerated, because block, parameter and hook rows
                // carry the same mdl_id to refer back to their model.
                modelNew.mdl_id                         = model.mdl_id;
                modelNew.mdl_code                       = model.mdl_code;
                modelNew.mdl_name                       = model.mdl_name;
                modelNew.mdl_version                    = model.mdl_version;
                modelNew.mdl_description                = model.mdl_description;
                modelNew.mdl_copyright                  = model.mdl_copyright;
                modelNew.mdl_comment                    = model.mdl_comment;
                modelNew.mdl_company                    = model.mdl_company;
                modelNew.mdl_author                     = model.mdl_author;
                modelNew.mdl_password_access            = model.mdl_password_access;
                modelNew.mdl_password_edit_model        = model.mdl_password_edit_model;
                modelNew.mdl_allow_changes_outside_blocks_flag =
                    model.mdl_allow_changes_outside_blocks_flag;
                // The download, upload, opened and updated audit values are copied as they are,
                // with no conversion, so the converted model keeps its history.
                modelNew.mdl_date_last_downloaded       = model.mdl_date_last_downloaded;
                modelNew.mdl_date_last_uploaded         = model.mdl_date_last_uploaded;
                modelNew.mdl_last_opened_by             = model.mdl_last_opened_by;
                modelNew.mdl_last_opened_on             = model.mdl_last_opened_on;
                modelNew.mdl_date_last_opened           = model.mdl_date_last_opened;
                modelNew.mdl_last_updated_by            = model.mdl_last_updated_by;
                modelNew.mdl_last_updated_on            = model.mdl_last_updated_on;
                modelNew.mdl_date_last_updated          = model.mdl_date_last_updated;
                modelNew.mdl_already_asked_for_parameters_flag =
                    model.mdl_already_asked_for_parameters_flag;
                // This column has no counterpart in the old model row. Every converted model
                // therefore starts with no last connection name, whatever the old repository held.
                modelNew.mdl_last_connection_name = null;

                newRepository.models.Add(modelNew);
            }

            foreach (var block in oldRepository.blocks)
            {
                var blockNew = new iea_blocks_v();

                // blk_id is kept so that fields and pending changes, which store blk_id, still
                // point to this block. mdl_id is kept so that the block stays attached to its
                // model.
                blockNew.blk_id             = block.blk_id;
                blockNew.mdl_id             = block.mdl_id;
                blockNew.blk_code           = block.blk_code;
                blockNew.blk_label_singular = block.blk_label_singular;
                blockNew.blk_label_plural   = block.blk_label_plural;
                blockNew.blk_download_order = block.blk_download_order;
                blockNew.blk_upload_order = block.blk_upload_order;
                blockNew.blk_select_business_object = block.blk_select_business_object;
                blockNew.blk_select_clause          = block.blk_select_clause;
                blockNew.blk_select_filter_clause   = block.blk_select_filter_clause;
                blockNew.blk_select_ordering_clause = block.blk_select_ordering_clause;

                blockNew.blk_primary_key = block.blk_primary_key;

                blockNew.blk_transaction_expression = block.blk_transaction_expression;

                // Four switches follow for the repeat settings. None of them has a default branch,
                // so a source value that matches no listed case leaves the target property at
                // whatever value the new row starts with.
                blockNew.blk_layout_range = block.blk_layout_range;
                // The V4 and V5 enums are different types, so a direct assignment would not
                // compile. Each of the three cases maps a V4 member to the V5 member of the same
                // name.
                switch (block.blk_repeat_columns_along)
                {
                    case RepositoryV4.iea_blocks_vBlk_repeat_columns_along.Blk_repeat_columns_along_expand:
                        blockNew.blk_repeat_columns_along
                            = RepositoryV5.iea_blocks_vBlk_repeat_columns_along.Blk_repeat_columns_along_expand;
                        break;

                    case RepositoryV4.iea_blocks_vBlk_repeat_columns_along.
                        Blk_repeat_columns_along_contract:
                        blockNew.blk_repeat_columns_along
                            = RepositoryV5.iea_blocks_vBlk_repeat_columns_along.
                            Blk_repeat_columns_along_contract;
                        break;

                    case RepositoryV4.iea_blocks_vBlk_repeat_columns_along.
                        Blk_repeat_columns_along_none:
                        blockNew.blk_repeat_columns_along
                            = RepositoryV5.iea_blocks_vBlk_repeat_columns_along.
                            Blk_repeat_columns_along_none;
                        break;
                }

                // Only repeat_right and repeat_left are mapped here. Any other direction value is
                // skipped and the target keeps its initial value.
                switch (block.blk_repeat_columns_direction)
                {
                    case RepositoryV4.iea_blocks_vBlk_repeat_columns_direction.
                        Blk_repeat_columns_direction_repeat_right:
                        blockNew.blk_repeat_columns_direction
                            = RepositoryV5.iea_blocks_vBlk_repeat_columns_direction.
                            Blk_repeat_columns_direction_repeat_right;
                        break;

                    case RepositoryV4.iea_blocks_vBlk_repeat_columns_direction.
                        Blk_repeat_columns_direction_repeat_left:
                        blockNew.blk_repeat_columns_direction
                            = RepositoryV5.iea_blocks_vBlk_repeat_columns_direction.
                            Blk_repeat_columns_direction_repeat_left;
                        break;
                }

                // The three row-repeat modes map one to one: input, other_block and none.
                switch (block.blk_repeat_rows_along)
                {
                    case RepositoryV4.iea_blocks_vBlk_repeat_rows_along.
                        Blk_repeat_rows_along_input:
                        blockNew.blk_repeat_rows_along
                            = RepositoryV5.iea_blocks_vBlk_repeat_rows_along.
                            Blk_repeat_rows_along_input;
                        break;

                    case RepositoryV4.iea_blocks_vBlk_repeat_rows_along.
                        Blk_repeat_rows_along_other_block:
                        blockNew.blk_repeat_rows_along
                            = RepositoryV5.iea_blocks_vBlk_repeat_rows_along.
                            Blk_repeat_rows_along_other_block;
                        break;

                    case RepositoryV4.iea_blocks_vBlk_repeat_rows_along.Blk_repeat_rows_along_none:
                        blockNew.blk_repeat_rows_along
                            = RepositoryV5.iea_blocks_vBlk_repeat_rows_along.
                            Blk_repeat_rows_along_none;
                        break;
                }

                // This works like the column direction: only repeat_down and repeat_up are mapped,
                // and any other value leaves the target unset.
                switch (block.blk_repeat_rows_direction)
                {
                    case RepositoryV4.iea_blocks_vBlk_repeat_rows_direction.
                        Blk_repeat_rows_direction_repeat_down:
                        blockNew.blk_repeat_rows_direction
                            = RepositoryV5.iea_blocks_vBlk_repeat_rows_direction.
                            Blk_repeat_rows_direction_repeat_down;
                        break;

                    case RepositoryV4.iea_blocks_vBlk_repeat_rows_direction.
                        Blk_repeat_rows_direction_repeat_up:
                        blockNew.blk_repeat_rows_direction
                            = RepositoryV5.iea_blocks_vBlk_repeat_rows_direction.
                            Blk_repeat_rows_direction_repeat_up;
                        break;
                }

                blockNew.blk_active_flag        = block.blk_active_flag;
                blockNew.blk_allow_insert_flag  = block.blk_allow_insert_flag;
                blockNew.blk_allow_update_flag  = block.blk_allow_update_flag;
                blockNew.blk_allow_delete_flag  = block.blk_allow_delete_flag;
                blockNew.blk_fixed_position     = block.blk_fixed_position;
                blockNew.blk_start_position_x   = block.blk_start_position_x;
                blockNew.blk_start_position_y   = block.blk_start_position_y;
                blockNew.blk_start_position_z   = block.blk_start_position_z;
                // The anchor block id is copied as it is. It points to another block's blk_id, and
                // that id is kept too, so the anchor link survives the conversion.
                blockNew.blk_id_anchor_to       = block.blk_id_anchor_to;

                // The corner is nullable. When it is null the whole switch is skipped, and the
                // target is not set to null explicitly but keeps its initial value.
                if (block.blk_anchor_to_corner != null)
                {
                    // This is the only switch in the method with a default branch. A non-null
                    // corner outside the six listed cases becomes Blk_anchor_to_corner_none
                    // instead of staying unset. For example, a source value of none itself is not
                    // listed and so reaches the default branch.
                    switch (block.blk_anchor_to_corner.Value)
                    {
                        case RepositoryV4.iea_blocks_vBlk_anchor_to_corner.
                            Blk_anchor_to_corner_top_left:
                            blockNew.blk_anchor_to_corner = RepositoryV5.iea_blocks_vBlk_anchor_to_corner.Blk_anchor_to_corner_top_left;
                            break;

                        case RepositoryV4.iea_blocks_vBlk_anchor_to_corner.
                            Blk_anchor_to_corner_top_right:
                            blockNew.     blk_anchor_to_corner                             = RepositoryV5.iea_blocks_vBlk_anchor_to_corner.Blk_anchor_to_corner_top_right;
                            break;

                        case RepositoryV4.iea_blocks_vBlk_anchor_to_corner.
                            Blk_anchor_to_corner_bottom_left:
                            blockNew.     blk_anchor_to_corner                             = RepositoryV5.iea_blocks_vBlk_anchor_to_corner.Blk_anchor_to_corner_bottom_left;
                            break;

                        case RepositoryV4.iea_blocks_vBlk_anchor_to_corner.
                            Blk_anchor_to_corner_bottom_right:
                            blockNew.     blk_anchor_to_corner                             = RepositoryV5.iea_blocks_vBlk_anchor_to_corner.Blk_anchor_to_corner_bottom_right;
                            break;

                        case RepositoryV4.iea_blocks_vBlk_anchor_to_corner.
                            Blk_anchor_to_corner_top_left_above:
                            blockNew.     blk_anchor_to_corner                             = RepositoryV5.iea_blocks_vBlk_anchor_to_corner.Blk_anchor_to_corner_top_left_above;
                            break;

                        case RepositoryV4.iea_blocks_vBlk_anchor_to_corner.
                            Blk_anchor_to_corner_top_left_behind:
                            blockNew.     blk_anchor_to_corner                             = RepositoryV5.iea_blocks_vBlk_anchor_to_corner.Blk_anchor_to_corner_top_left_behind;
                            break;

                        // This branch covers every corner value not named above, so each non-null
                        // source corner gives the target an explicit value.
                        default:
                            blockNew.blk_anchor_to_corner = RepositoryV5.iea_blocks_vBlk_anchor_to_corner.Blk_anchor_to_corner_none;
                            break;
                    }
                }

                // The anchor offsets, the min/max constraints on all three axes, the border widths
                // on all six sides, the named ranges and the last transaction seen are all plain
                // copies.
                blockNew.blk_anchor_offset_x = block.blk_anchor_offset_x;
                blockNew.blk_anchor_offset_y = block.blk_anchor_offset_y;
                blockNew.blk_anchor_offset_z = block.blk_anchor_offset_z;
                blockNew.blk_constrain_min_x = block.blk_constrain_min_x;
                blockNew.blk_constrain_max_x = block.blk_constrain_max_x;
                blockNew.blk_constrain_min_y = block.blk_constrain_min_y;
                blockNew.blk_constrain_max_y = block.blk_constrain_max_y;
                blockNew.blk_constrain_min_z = block.blk_constrain_min_z;
                blockNew.blk_constrain_max_z = block.blk_constrain_max_z;
                blockNew.blk_border_width_left = block.blk_border_width_left;
                blockNew.blk_border_width_right = block.blk_border_width_right;
                blockNew.blk_border_width_top = block.blk_border_width_top;
                blockNew.blk_border_width_bottom = block.blk_border_width_bottom;
                blockNew.blk_border_width_front = block.blk_border_width_front;
                blockNew.blk_border_width_behind = block.blk_border_width_behind;
                blockNew.blk_comment = block.blk_comment;
                blockNew.blk_named_range_data = block.blk_named_range_data;
                blockNew.blk_named_range_border = block.blk_named_range_border;
                blockNew.blk_last_transaction_seen = block.blk_last_transaction_seen;

                // The current extents and the has_done_layout flag are copied rather than reset.
                // The converted block therefore keeps the layout state it had in the old
                // repository.
                blockNew.blk_current_min_x = block.blk_current_min_x;
                blockNew.blk_current_max_x = block.blk_current_max_x;
                blockNew.blk_current_min_y = block.blk_current_min_y;
                blockNew.blk_current_max_y = block.blk_current_max_y;
                blockNew.blk_current_min_z = block.blk_current_min_z;
                blockNew.blk_current_max_z = block.blk_current_max_z;
                blockNew.blk_has_done_layout = block.blk_has_done_layout;

                newRepository.blocks.Add(blockNew);
            }

            foreach (var field in oldRepository.fields)
            {
                // Field rows keep fid_id, which changed_fields rows refer to, and blk_id, which
                // ties each field to its block.
                var fieldNew = new iea_fields_v();

                fieldNew.fid_id = field.fid_id;
                fieldNew.blk_id = field.blk_id;
                fieldNew.fid_name = field.fid_name;

                // The internal datatype is assigned directly, with no case mapping. Its type must
                // therefore be assignable between the two schemas, unlike the block enums above.
                fieldNew.fid_internal_datatype = field.fid_internal_datatype;

                fieldNew.fid_sync_back_flag = field.fid_sync_back_flag;

                fieldNew.fid_expression_flag = field.fid_expression_flag;
                fieldNew.fid_read_only_flag = field.fid_read_only_flag;
                fieldNew.fid_default_value = field.fid_default_value;
                fieldNew.fid_sorting_order = field.fid_sorting_order;
                fieldNew.fid_list_source = field.fid_list_source;
                fieldNew.fid_list_code_field = field.fid_list_code_field;
                fieldNew.fid_list_value_field = field.fid_list_value_field;
                fieldNew.fid_replace_column_expressions_flag =
                    field.fid_replace_column_expressions_flag;
                // This column is new and is derived from the old expression flag. An expression
                // field gets its own name as its sync-back field, and any other field gets null.
                // For example, a field named "total" whose fid_expression_flag is true gets
                // "total", and the same field with the flag false gets null.
                fieldNew.fid_expression_sync_back_field =
                    field.fid_expression_flag ? field.fid_name : null;

                newRepository.fields.Add(fieldNew);
            }

            // Pending change rows keep pce_id, which the changed_fields rows copied below use to
            // find their pending change. They also keep blk_id and the primary key value that the
            // change targets.
            foreach (var pending_change in oldRepository.pending_changes)
            {
                var pending_change_new = new iea_pending_changes_v();
                pending_change_new.pce_id = pending_change.pce_id;
                pending_change_new.pce_seq = pending_change.pce_seq;
                pending_change_new.blk_id = pending_change.blk_id;
                pending_change_new.pce_pk_value = pending_change.pce_pk_value;
                pending_change_new.pce_transaction_last_updated = pending_change.pce_transaction_last_updated;

                // Delete, Update and Insert map to the V5 members of the same name. There is no
                // default branch, so any other action value leaves pce_action at the new row's
                // initial value.
                switch (pending_change.pce_action)
                {
                    case RepositoryV4.iea_pending_changes_vPce_action.Delete:
                        pending_change_new.pce_action
                            = RepositoryV5.iea_pending_changes_vPce_action.Delete;
                        break;

                    case RepositoryV4.iea_pending_changes_vPce_action.Update:
                        pending_change_new.pce_action
                            = RepositoryV5.iea_pending_changes_vPce_action.Update;
                        break;

                    case RepositoryV4.iea_pending_changes_vPce_action.Insert:
                        pending_change_new.pce_action
                            = RepositoryV5.iea_pending_changes_vPce_action.Insert;
                        break;
                }

                // The first and last change date, user and location values are copied as they are.
                // This keeps the change history the same in the new repository.
                pending_change_new.pce_first_date_of_change
                    = pending_change.pce_first_date_of_change;
                pending_change_new.pce_first_changed_by = pending_change.pce_first_changed_by;
                pending_change_new.pce_first_changed_on = pending_change.pce_first_changed_on;
                pending_change_new.pce_last_date_of_change = pending_change.pce_last_date_of_change;
                pending_change_new.pce_last_changed_by = pending_change.pce_last_changed_by;
                pending_change_new.pce_last_changed_on = pending_change.pce_last_changed_on;

                newRepository.pending_changes.Add(pending_change_new);
            }

            // Changed field rows are plain copies. Their fid_id and pce_id keep pointing to the
            // field and pending change rows copied above, and the old and new values are carried
            // across untouched.
            foreach (var changed_field in oldRepository.changed_fields)
            {
                var changed_field_new = new iea_changed_fields_v();
                changed_field_new.cfd_id = changed_field.cfd_id;
                changed_field_new.fid_id = changed_field.fid_id;
                changed_field_new.pce_id = changed_field.pce_id;
                changed_field_new.cfd_old_value = changed_field.cfd_old_value;
                changed_field_new.cfd_new_value = changed_field.cfd_new_value;

                newRepository.changed_fields.Add(changed_field_new);
            }

            // Parameter rows carry no enums, so each column, including mdl_id and the default and
            // current values, is a direct copy.
            foreach (var parameter in oldRepository.parameters)
            {
                var parameters_new = new iea_parameters_v();
                parameters_new.prr_id = parameter.prr_id;
                parameters_new.mdl_id = parameter.mdl_id;
                parameters_new.prr_code = parameter.prr_code;
                parameters_new.prr_description = parameter.prr_description;
                parameters_new.prr_default_value = parameter.prr_default_value;
                parameters_new.prr_current_value = parameter.prr_current_value;

                newRepository.parameters.Add(parameters_new);
            }

            // Hook rows copy their plain columns directly. Only the language column needs
            // translating between the two enum types.
            foreach (var hook in oldRepository.hooks)
            {
                var hook_new = new iea_hooks_v();
                hook_new.hok_id = hook.hok_id;
                hook_new.mdl_id = hook.mdl_id;
                hook_new.hok_code = hook.hok_code;
                hook_new.hok_load_order = hook.hok_load_order;
                hook_new.hok_active_flag = hook.hok_active_flag;
                hook_new.hok_description = hook.hok_description;

                // The language is nullable, and a null value is skipped, leaving the target's
                // initial value. There is no default branch, so a non-null value other than
                // VBASCRIPT, JAVASCRIPT or AHEAD also stays unset. The anchor corner above behaves
                // differently here, because it falls back to none.
                if (hook.hok_language != null)
                {
                    switch (hook.hok_language.Value)
                    {
                        case RepositoryV4.iea_hooks_vHok_language.VBASCRIPT:
                            hook_new.hok_language = RepositoryV5.iea_hooks_vHok_language.VBASCRIPT;
                            break;

                        case RepositoryV4.iea_hooks_vHok_language.JAVASCRIPT:
                            hook_new.hok_language = RepositoryV5.iea_hooks_vHok_language.JAVASCRIPT;
                            break;

                        case RepositoryV4.iea_hooks_vHok_language.AHEAD:
                            hook_new.hok_language = RepositoryV5.iea_hooks_vHok_language.AHEAD;
                            break;
                    }
                }

                // The hook definition, location, content and comment are copied as they are, with
                // no parsing or checking.
                hook_new.hok_definition = hook.hok_definition;
                hook_new.hok_location_url = hook.hok_location_url;
                hook_new.hok_content = hook.hok_content;
                hook_new.hok_comment = hook.hok_comment;

                newRepository.hooks.Add(hook_new);
            }

            // The result holds one new row for each source row in every table, in the same order
            // as the source collections. Only the enum values that the switches do not cover, and
            // the new-only columns, differ from the source.
            return newRepository;
        }
    }
}
