/*
 * Converts an in-memory repository graph built from the RepositoryV3 types into a new graph built
 * from the RepositoryV4 types, as a private helper on the partial Utility class. One method walks
 * the source's seven lists in turn: models, blocks, fields, pending changes, changed fields,
 * parameters, then hooks. For each source row it builds a new V4 row, copies the columns across
 * and appends the row to the matching V4 list. Identifier and foreign-key columns are copied
 * unchanged, so links between rows survive. Enum columns are translated member by member through
 * switch statements, and one V4 field column gets a constant instead of a copied value.
 */
using System.Collections.Generic;
using System.Windows.Forms;
using Draritix.Producer.Windows.Forms;

namespace Draritix.Producer.Control
{
    public partial class Utility : UtilityBase
    {
        /// <summary>
        /// Only reads the V3 graph and never writes to it; the caller gets a separate V4 object
        /// back. A null argument throws NullReferenceException at the first loop, when models is
        /// read. An empty source list makes its loop body run zero times, so the matching V4 list
        /// gets no rows added.
        /// </summary>
        private Draritix.Producer.Control.RepositoryV4.iea_database_v MapDatabaseV3ToV4(Draritix.Producer.Control.RepositoryV3.iea_database_v iea_database_v)
        {
            // This is the target graph. Each of its lists must already exist once it is
            // constructed, because the loops below call Add on them without creating them first.
            var iea_database_v40 = new Draritix.Producer.Control.RepositoryV4.iea_database_v();

            // Models are copied first, but no later loop looks up rows from an earlier one, so the
            // order of the seven loops does not change the result. Within each list, V4 rows come
            // out in the source's enumeration order.
            foreach (var iea_models_vV31 in
                iea_database_v.models)
            {
                var iea_models_vV40 = new Draritix.Producer.Control.RepositoryV4.iea_models_v();
                // The primary key is copied as-is, not regenerated. This keeps the mdl_id
                // references on blocks, parameters and hooks pointing at the right model after
                // conversion.
                iea_models_vV40.mdl_id = iea_models_vV31.mdl_id;
                iea_models_vV40.mdl_code = iea_models_vV31.mdl_code;
                iea_models_vV40.mdl_name = iea_models_vV31.mdl_name;
                iea_models_vV40.mdl_version = iea_models_vV31.mdl_version;
                iea_models_vV40.mdl_description = iea_models_vV31.mdl_description;
                iea_models_vV40.mdl_copyright = iea_models_vV31.mdl_copyright;
                iea_models_vV40.mdl_comment = iea_models_vV31.mdl_comment;
                iea_models_vV40.mdl_company = iea_models_vV31.mdl_company;
                iea_models_vV40.mdl_author = iea_models_vV31.mdl_author;
                iea_models_vV40.mdl_password_access = iea_models_vV31.mdl_password_access;
                iea_models_vV40.mdl_password_edit_model = iea_models_vV31.mdl_password_edit_model;
                iea_models_vV40.mdl_allow_changes_outside_blocks_flag = iea_models_vV31.mdl_allow_changes_outside_blocks_flag;
                iea_models_vV40.mdl_date_last_downloaded = iea_models_vV31.mdl_date_last_downloaded;
                iea_models_vV40.mdl_date_last_uploaded = iea_models_vV31.mdl_date_last_uploaded;
                iea_models_vV40.mdl_last_opened_by = iea_models_vV31.mdl_last_opened_by;
                iea_models_vV40.mdl_last_opened_on = iea_models_vV31.mdl_last_opened_on;
                iea_models_vV40.mdl_date_last_opened = iea_models_vV31.mdl_date_last_opened;
                iea_models_vV40.mdl_last_updated_by = iea_models_vV31.mdl_last_updated_by;
                iea_models_vV40.mdl_last_updated_on = iea_models_vV31.mdl_last_updated_on;
                iea_models_vV40.mdl_date_last_updated = iea_models_vV31.mdl_date_last_updated;
                iea_models_vV40.mdl_already_asked_for_parameters_flag = iea_models_vV31.mdl_already_asked_for_parameters_flag;

                // Exactly one V4 row is appended per source row, with no filtering or
                // de-duplication. If the source holds two models with the same mdl_id, the V4 list
                // holds both.
                iea_database_v40.models.Add(iea_models_vV40);
            }

            foreach (var iea_blocks_vV31 in
                iea_database_v.blocks)
            {
                var iea_blocks_vV40 = new Draritix.Producer.Control.RepositoryV4.iea_blocks_v();
                // blk_id is kept unchanged, so fields and pending changes that carry this blk_id
                // still match it. The mdl_id on the next line keeps the block attached to its
                // model.
                iea_blocks_vV40.blk_id = iea_blocks_vV31.blk_id;
                iea_blocks_vV40.mdl_id = iea_blocks_vV31.mdl_id;
                iea_blocks_vV40.blk_code = iea_blocks_vV31.blk_code;
                iea_blocks_vV40.blk_label_singular = iea_blocks_vV31.blk_label_singular;
                iea_blocks_vV40.blk_label_plural = iea_blocks_vV31.blk_label_plural;
                iea_blocks_vV40.blk_download_order = iea_blocks_vV31.blk_download_order;
                iea_blocks_vV40.blk_upload_order = iea_blocks_vV31.blk_upload_order;
                iea_blocks_vV40.blk_select_business_object = iea_blocks_vV31.blk_select_business_object;
                iea_blocks_vV40.blk_select_clause = iea_blocks_vV31.blk_select_clause;
                iea_blocks_vV40.blk_select_filter_clause = iea_blocks_vV31.blk_select_filter_clause;
                iea_blocks_vV40.blk_select_ordering_clause = iea_blocks_vV31.blk_select_ordering_clause;
                iea_blocks_vV40.blk_primary_key = iea_blocks_vV31.blk_primary_key;
                iea_blocks_vV40.blk_transaction_expression = iea_blocks_vV31.blk_transaction_expression;
                iea_blocks_vV40.blk_layout_range = iea_blocks_vV31.blk_layout_range;
                // Enum columns are translated by member name, not by numeric cast, so the V3 and
                // V4 enum types need not share underlying values. With no default branch, a V3
                // value that matches no case falls through and leaves the V4 column at whatever
                // the new object started with. For example, V3 total becomes V4 total, but an
                // undefined numeric value assigns nothing.
                switch (iea_blocks_vV31.blk_repeat_columns_along)
                {
                    case RepositoryV3.iea_blocks_vBlk_repeat_columns_along.blanks:
                        iea_blocks_vV40.blk_repeat_columns_along = RepositoryV4.iea_blocks_vBlk_repeat_columns_along.blanks;
                        break;
                    case RepositoryV3.iea_blocks_vBlk_repeat_columns_along.same_for_each_row:
                        iea_blocks_vV40.blk_repeat_columns_along = RepositoryV4.iea_blocks_vBlk_repeat_columns_along.same_for_each_row;
                        break;
                    case RepositoryV3.iea_blocks_vBlk_repeat_columns_along.total:
                        iea_blocks_vV40.blk_repeat_columns_along = RepositoryV4.iea_blocks_vBlk_repeat_columns_along.total;
                        break;
                }


                // Column direction uses the same name-by-name translation: down maps to down and
                // right to right. Any other value leaves the V4 column unassigned.
                switch (iea_blocks_vV31.blk_repeat_columns_direction)
                {
                    case RepositoryV3.iea_blocks_vBlk_repeat_columns_direction.down:
                        iea_blocks_vV40.blk_repeat_columns_direction = RepositoryV4.iea_blocks_vBlk_repeat_columns_direction.down;
                        break;
                    case RepositoryV3.iea_blocks_vBlk_repeat_columns_direction.right:
                        iea_blocks_vV40.blk_repeat_columns_direction = RepositoryV4.iea_blocks_vBlk_repeat_columns_direction.right;
                        break;
                }

                // Row repeat mode mirrors the column version above, except that its middle member
                // is same_for_each_column instead of same_for_each_row.
                switch (iea_blocks_vV31.blk_repeat_rows_along)
                {
                    case RepositoryV3.iea_blocks_vBlk_repeat_rows_along.blanks:
                        iea_blocks_vV40.blk_repeat_rows_along = RepositoryV4.iea_blocks_vBlk_repeat_rows_along.blanks;
                        break;
                    case RepositoryV3.iea_blocks_vBlk_repeat_rows_along.same_for_each_column:
                        iea_blocks_vV40.blk_repeat_rows_along = RepositoryV4.iea_blocks_vBlk_repeat_rows_along.same_for_each_column;
                        break;
                    case RepositoryV3.iea_blocks_vBlk_repeat_rows_along.total:
                        iea_blocks_vV40.blk_repeat_rows_along = RepositoryV4.iea_blocks_vBlk_repeat_rows_along.total;
                        break;
                }
                // Row direction translation; like every switch in this method, it has no default
                // branch.
                switch (iea_blocks_vV31.blk_repeat_rows_direction)
                {
                    case RepositoryV3.iea_blocks_vBlk_repeat_rows_direction.down:
                        iea_blocks_vV40.blk_repeat_rows_direction = RepositoryV4.iea_blocks_vBlk_repeat_rows_direction.down;
                        break;
                    case RepositoryV3.iea_blocks_vBlk_repeat_rows_direction.right:
                        iea_blocks_vV40.blk_repeat_rows_direction = RepositoryV4.iea_blocks_vBlk_repeat_rows_direction.right;
                        break;
                }
                iea_blocks_vV40.blk_active_flag = iea_blocks_vV31.blk_active_flag;
                iea_blocks_vV40.blk_allow_insert_flag = iea_blocks_vV31.blk_allow_insert_flag;
                iea_blocks_vV40.blk_allow_update_flag = iea_blocks_vV31.blk_allow_update_flag;
                iea_blocks_vV40.blk_allow_delete_flag = iea_blocks_vV31.blk_allow_delete_flag;
                iea_blocks_vV40.blk_fixed_position = iea_blocks_vV31.blk_fixed_position;
                iea_blocks_vV40.blk_start_position_x = iea_blocks_vV31.blk_start_position_x;
                iea_blocks_vV40.blk_start_position_y = iea_blocks_vV31.blk_start_position_y;
                iea_blocks_vV40.blk_start_position_z = iea_blocks_vV31.blk_start_position_z;
                // The anchor block id is copied as a plain value. An anchor reference to another
                // block stays valid because every blk_id is preserved as well.
                iea_blocks_vV40.blk_id_anchor_to = iea_blocks_vV31.blk_id_anchor_to;
                // The corner is nullable in V3. When it is null, the switch is skipped and the V4
                // corner is never assigned, so it keeps its initial value. A V3 corner of NE
                // instead reaches the NE case and sets the V4 corner to NE.
                if (iea_blocks_vV31.blk_anchor_to_corner.HasValue)
                {
                    // GetValueOrDefault is reached only after HasValue was true, so here it always
                    // returns the stored corner, never the default. The eight members E, N, NE,
                    // NW, S, SE, SW and W are mapped; any other value leaves the V4 corner
                    // unassigned.
                    switch (iea_blocks_vV31.blk_anchor_to_corner.GetValueOrDefault())
                    {
                        case RepositoryV3.iea_blocks_vBlk_anchor_to_corner.E:
                            iea_blocks_vV40.blk_anchor_to_corner = RepositoryV4.iea_blocks_vBlk_anchor_to_corner.E;
                            break;
                        case RepositoryV3.iea_blocks_vBlk_anchor_to_corner.N:
                            iea_blocks_vV40.blk_anchor_to_corner = RepositoryV4.iea_blocks_vBlk_anchor_to_corner.N;
                            break;
                        case RepositoryV3.iea_blocks_vBlk_anchor_to_corner.NE:
                            iea_blocks_vV40.blk_anchor_to_corner = RepositoryV4.iea_blocks_vBlk_anchor_to_corner.NE;
                            break;
                        case RepositoryV3.iea_blocks_vBlk_anchor_to_corner.NW:
                            iea_blocks_vV40.blk_anchor_to_corner = RepositoryV4.iea_blocks_vBlk_anchor_to_corner.NW;
                            break;
                        case RepositoryV3.iea_blocks_vBlk_anchor_to_corner.S:
                            iea_blocks_vV40.blk_anchor_to_corner = RepositoryV4.iea_blocks_vBlk_anchor_to_corner.S;
                            break;
                        case RepositoryV3.iea_blocks_vBlk_anchor_to_corner.SE:
                            iea_blocks_vV40.blk_anchor_to_corner = RepositoryV4.iea_blocks_vBlk_anchor_to_corner.SE;
                            break;
                        case RepositoryV3.iea_blocks_vBlk_anchor_to_corner.SW:
                            iea_blocks_vV40.blk_anchor_to_corner = RepositoryV4.iea_blocks_vBlk_anchor_to_corner.SW;
                            break;
                        case RepositoryV3.iea_blocks_vBlk_anchor_to_corner.W:
                            iea_blocks_vV40.blk_anchor_to_corner = RepositoryV4.iea_blocks_vBlk_anchor_to_corner.W;
                            break;
                    }
                }

                // From here to the end of the block, offsets, constraint limits, border widths,
                // comment and named ranges are copied straight across with no conversion.
                iea_blocks_vV40.blk_anchor_offset_x = iea_blocks_vV31.blk_anchor_offset_x;
                iea_blocks_vV40.blk_anchor_offset_y = iea_blocks_vV31.blk_anchor_offset_y;
                iea_blocks_vV40.blk_anchor_offset_z = iea_blocks_vV31.blk_anchor_offset_z;
                iea_blocks_vV40.blk_constrain_min_x = iea_blocks_vV31.blk_constrain_min_x;
                iea_blocks_vV40.blk_constrain_max_x = iea_blocks_vV31.blk_constrain_max_x;
                iea_blocks_vV40.blk_constrain_min_y = iea_blocks_vV31.blk_constrain_min_y;
                iea_blocks_vV40.blk_constrain_max_y = iea_blocks_vV31.blk_constrain_max_y;
                iea_blocks_vV40.blk_constrain_min_z = iea_blocks_vV31.blk_constrain_min_z;
                iea_blocks_vV40.blk_constrain_max_z = iea_blocks_vV31.blk_constrain_max_z;
                iea_blocks_vV40.blk_border_width_left = iea_blocks_vV31.blk_border_width_left;
                iea_blocks_vV40.blk_border_width_right = iea_blocks_vV31.blk_border_width_right;
                iea_blocks_vV40.blk_border_width_top = iea_blocks_vV31.blk_border_width_top;
                iea_blocks_vV40.blk_border_width_bottom = iea_blocks_vV31.blk_border_width_bottom;
                iea_blocks_vV40.blk_border_width_front = iea_blocks_vV31.blk_border_width_front;
                iea_blocks_vV40.blk_border_width_behind = iea_blocks_vV31.blk_border_width_behind;
                iea_blocks_vV40.blk_comment = iea_blocks_vV31.blk_comment;
                iea_blocks_vV40.blk_named_range_data = iea_blocks_vV31.blk_named_range_data;
                iea_blocks_vV40.blk_named_range_border = iea_blocks_vV31.blk_named_range_border;
                // State values such as blk_last_transaction_seen, the current min/max extents and
                // blk_has_done_layout carry over unchanged. The converted block therefore reports
                // the same values it held under V3.
                iea_blocks_vV40.blk_last_transaction_seen = iea_blocks_vV31.blk_last_transaction_seen;
                iea_blocks_vV40.blk_current_min_x = iea_blocks_vV31.blk_current_min_x;
                iea_blocks_vV40.blk_current_max_x = iea_blocks_vV31.blk_current_max_x;
                iea_blocks_vV40.blk_current_min_y = iea_blocks_vV31.blk_current_min_y;
                iea_blocks_vV40.blk_current_max_y = iea_blocks_vV31.blk_current_max_y;
                iea_blocks_vV40.blk_current_min_z = iea_blocks_vV31.blk_current_min_z;
                iea_blocks_vV40.blk_current_max_z = iea_blocks_vV31.blk_current_max_z;
                iea_blocks_vV40.blk_has_done_layout = iea_blocks_vV31.blk_has_done_layout;

                iea_database_v40.blocks.Add(iea_blocks_vV40);
            }

            // Field rows copy every column read from V3, plus one column set to a constant below.
            foreach (var iea_fields_vV31 in
                iea_database_v.fields)
            {
                var iea_fields_vV40 = new Draritix.Producer.Control.RepositoryV4.iea_fields_v();
                iea_fields_vV40.fid_id = iea_fields_vV31.fid_id;
                // blk_id ties the field to its block. fid_id, copied just above, is preserved so
                // that changed_fields rows naming it still resolve.
                iea_fields_vV40.blk_id = iea_fields_vV31.blk_id;
                iea_fields_vV40.fid_name = iea_fields_vV31.fid_name;
                iea_fields_vV40.fid_internal_datatype = iea_fields_vV31.fid_internal_datatype;
                iea_fields_vV40.fid_sync_back_flag = iea_fields_vV31.fid_sync_back_flag;
                iea_fields_vV40.fid_expression_flag = iea_fields_vV31.fid_expression_flag;
                iea_fields_vV40.fid_read_only_flag = iea_fields_vV31.fid_read_only_flag;
                iea_fields_vV40.fid_default_value = iea_fields_vV31.fid_default_value;
                iea_fields_vV40.fid_sorting_order = iea_fields_vV31.fid_sorting_order;
                iea_fields_vV40.fid_list_source = iea_fields_vV31.fid_list_source;
                iea_fields_vV40.fid_list_code_field = iea_fields_vV31.fid_list_code_field;
                iea_fields_vV40.fid_list_value_field = iea_fields_vV31.fid_list_value_field;
                // Not read from the V3 row: every converted field gets true. For example, a V3
                // field with fid_id 7 and blk_id 3 becomes a V4 field with fid_id 7, blk_id 3 and
                // this flag set to true, whatever its other columns hold.
                iea_fields_vV40.fid_replace_column_expressions_flag = true;

                iea_database_v40.fields.Add(iea_fields_vV40);
            }

            // Pending changes keep their pce_id, pce_seq and blk_id. The changed_fields rows
            // migrated afterwards therefore still point at the right change and block.
            foreach (var iea_pending_changes_vV31 in
                iea_database_v.pending_changes)
            {
                var iea_pending_changes_vV40 = new Draritix.Producer.Control.RepositoryV4.iea_pending_changes_v();
                iea_pending_changes_vV40.pce_id = iea_pending_changes_vV31.pce_id;
                iea_pending_changes_vV40.pce_seq = iea_pending_changes_vV31.pce_seq;
                iea_pending_changes_vV40.blk_id = iea_pending_changes_vV31.blk_id;
                iea_pending_changes_vV40.pce_pk_value = iea_pending_changes_vV31.pce_pk_value;
                iea_pending_changes_vV40.pce_transaction_last_updated = iea_pending_changes_vV31.pce_transaction_last_updated;
                switch (iea_pending_changes_vV31.pce_action)
                {
                    case RepositoryV3.iea_pending_changes_vPce_action.D:
                        iea_pending_changes_vV40.pce_action = RepositoryV4.iea_pending_changes_vPce_action.D;
                        break;
                    case RepositoryV3.iea_pending_changes_vPce_action.I:
                        iea_pending_changes_vV40.pce_action = RepositoryV4.iea_pending_changes_vPce_action.I;
                        break;
                    case RepositoryV3.iea_pending_changes_vPce_action.U:
                        iea_pending_changes_vV40.pce_action = RepositoryV4.iea_pending_changes_vPce_action.U;
                        break;
                }
                // The first- and last-change columns are copied unchanged, so the conversion does
                // not reset the change history recorded on a pending change.
                iea_pending_changes_vV40.pce_first_date_of_change = iea_pending_changes_vV31.pce_first_date_of_change;
                iea_pending_changes_vV40.pce_first_changed_by = iea_pending_changes_vV31.pce_first_changed_by;
                iea_pending_changes_vV40.pce_first_changed_on = iea_pending_changes_vV31.pce_first_changed_on;
                iea_pending_changes_vV40.pce_last_date_of_change = iea_pending_changes_vV31.pce_last_date_of_change;
                iea_pending_changes_vV40.pce_last_changed_by = iea_pending_changes_vV31.pce_last_changed_by;
                iea_pending_changes_vV40.pce_last_changed_on = iea_pending_changes_vV31.pce_last_changed_on;

                iea_database_v40.pending_changes.Add(iea_pending_changes_vV40);
            }

            // Changed-field rows are plain copies. Their fid_id and pce_id link each one to a
            // field and a pending change whose ids were preserved above.
            foreach (var iea_changed_fields_vV31 in
                iea_database_v.changed_fields)
            {
                var iea_changed_fields_vV40 = new Draritix.Producer.Control.RepositoryV4.iea_changed_fields_v();
                iea_changed_fields_vV40.cfd_id = iea_changed_fields_vV31.cfd_id;
                iea_changed_fields_vV40.fid_id = iea_changed_fields_vV31.fid_id;
                iea_changed_fields_vV40.pce_id = iea_changed_fields_vV31.pce_id;
                iea_changed_fields_vV40.cfd_old_value = iea_changed_fields_vV31.cfd_old_value;
                iea_changed_fields_vV40.cfd_new_value = iea_changed_fields_vV31.cfd_new_value;

                iea_database_v40.changed_fields.Add(iea_changed_fields_vV40);
            }

            foreach (var iea_parametersV31 in
                iea_database_v.parameters)
            {
                var iea_parametersV40 = new Draritix.Producer.Control.RepositoryV4.iea_parameters_v();
                // prr_current_value is carried over together with prr_default_value, so a
                // parameter's current setting is not reset to its default by the conversion.
                iea_parametersV40.prr_id = iea_parametersV31.prr_id;
                iea_parametersV40.mdl_id = iea_parametersV31.mdl_id;
                iea_parametersV40.prr_code = iea_parametersV31.prr_code;
                iea_parametersV40.prr_description = iea_parametersV31.prr_description;
                iea_parametersV40.prr_default_value = iea_parametersV31.prr_default_value;
                iea_parametersV40.prr_current_value = iea_parametersV31.prr_current_value;

                iea_database_v40.parameters.Add(iea_parametersV40);
            }

            // Hook rows copy their plain columns directly and translate the language only when one
            // is present.
            foreach (var iea_hooks_vV31 in
                iea_database_v.hooks)
            {
                var iea_hooks_vV40 = new Draritix.Producer.Control.RepositoryV4.iea_hooks_v();
                iea_hooks_vV40.hok_id = iea_hooks_vV31.hok_id;
                iea_hooks_vV40.mdl_id = iea_hooks_vV31.mdl_id;
                iea_hooks_vV40.hok_code = iea_hooks_vV31.hok_code;
                iea_hooks_vV40.hok_load_order = iea_hooks_vV31.hok_load_order;
                iea_hooks_vV40.hok_active_flag = iea_hooks_vV31.hok_active_flag;
                iea_hooks_vV40.hok_description = iea_hooks_vV31.hok_description;
                // hok_language is nullable in V3. A null language skips the switch and leaves the
                // V4 language unassigned, while C, CS and VB map to the same-named V4 members.
                if (iea_hooks_vV31.hok_language.HasValue)
                {
                    switch (iea_hooks_vV31.hok_language.GetValueOrDefault())
                    {
                        case RepositoryV3.iea_hooks_vHok_language.C:
                            iea_hooks_vV40.hok_language = RepositoryV4.iea_hooks_vHok_language.C;
                            break;
                        case RepositoryV3.iea_hooks_vHok_language.CS:
                            iea_hooks_vV40.hok_language = RepositoryV4.iea_hooks_vHok_language.CS;
                            break;
                        case RepositoryV3.iea_hooks_vHok_language.VB:
                            iea_hooks_vV40.hok_language = RepositoryV4.iea_hooks_vHok_language.VB;
                            break;
                    }
                }
                // Definition, location, content and comment are copied whether or not a language
                // was set above.
                iea_hooks_vV40.hok_definition = iea_hooks_vV31.hok_definition;
                iea_hooks_vV40.hok_location_url = iea_hooks_vV31.hok_location_url;
                iea_hooks_vV40.hok_content = iea_hooks_vV31.hok_content;
                iea_hooks_vV40.hok_comment = iea_hooks_vV31.hok_comment;

                iea_database_v40.hooks.Add(iea_hooks_vV40);
            }

            // Every row in the returned graph was created with new inside this method, so no row
            // object is shared with the input graph.
            return iea_database_v40;
        }
    }
}
