/*
 * Builds a RepositoryV8.iea_database_v from a RepositoryV7.iea_database_v by walking the seven
 * source collections in turn (models, blocks, fields, pending changes, changed fields, parameters,
 * hooks) and adding one new RepositoryV8 row for each source row. Most columns are assigned
 * straight across, enumeration columns are matched case by case by member name, and hook content
 * is checksummed and compressed on the way. Row ids, and the ids that link rows to each other, are
 * copied unchanged, so the relations between the collections carry over without any lookup. The
 * only state touched outside the new object is Utility.Current, whose checksum and compression
 * helpers are used for hook content.
 */
using Draritix.Producer.Windows.Forms;

namespace Draritix.Producer.Control
{
    public partial class Utility : UtilityBase
    {
        /// <summary>
        /// Nothing in this method assigns to iea_database or its rows; the result is a separate
        /// object. A null iea_database, or a null collection inside it, makes the matching foreach
        /// throw a NullReferenceException before anything is returned. Source rows keep their order
        /// within each target list, since every loop appends with Add in enumeration order.
        /// </summary>
        private RepositoryV8.iea_database_v ConvertToV8Database(Draritix.Producer.Control.RepositoryV7.iea_database_v iea_database)
        {
            // The Add calls below rely on this constructor having already created the models,
            // blocks, fields, pending_changes, changed_fields, parameters and hooks lists, because
            // the method never creates them itself.
            var iea_database_current = new RepositoryV8.iea_database_v();

            // One RepositoryV8.iea_models_v is made per source model; an empty source list gives
            // an empty models list, and the loop body never runs.
            foreach (var iea_models_current_from_old in iea_database.models)
            {
                var iea_models_current = new RepositoryV8.iea_models_v();
                // mdl_id is copied rather than regenerated, because the blocks, parameters and
                // hooks below carry the same mdl_id and would point at nothing if these keys
                // changed.
                iea_models_current.mdl_id = iea_models_current_from_old.mdl_id;
                iea_models_current.mdl_code = iea_models_current_from_old.mdl_code;
                iea_models_current.mdl_name = iea_models_current_from_old.mdl_name;
                iea_models_current.mdl_version = iea_models_current_from_old.mdl_version;
                iea_models_current.mdl_description = iea_models_current_from_old.mdl_description;
                iea_models_current.mdl_copyright = iea_models_current_from_old.mdl_copyright;
                iea_models_current.mdl_comment = iea_models_current_from_old.mdl_comment;
                iea_models_current.mdl_company = iea_models_current_from_old.mdl_company;
                iea_models_current.mdl_author = iea_models_current_from_old.mdl_author;
                // Password columns are carried over exactly as stored, with no transformation, so
                // whatever form they had in the source is the form they keep.
                iea_models_current.mdl_password_access = iea_models_current_from_old.mdl_password_access;
                iea_models_current.mdl_password_edit_model = iea_models_current_from_old.mdl_password_edit_model;
                iea_models_current.mdl_allow_changes_outside_blocks_flag = iea_models_current_from_old.mdl_allow_changes_outside_blocks_flag;
                iea_models_current.mdl_date_last_downloaded = iea_models_current_from_old.mdl_date_last_downloaded;
                iea_models_current.mdl_date_last_uploaded = iea_models_current_from_old.mdl_date_last_uploaded;
                iea_models_current.mdl_last_opened_by = iea_models_current_from_old.mdl_last_opened_by;
                iea_models_current.mdl_last_opened_on = iea_models_current_from_old.mdl_last_opened_on;
                iea_models_current.mdl_date_last_opened = iea_models_current_from_old.mdl_date_last_opened;
                iea_models_current.mdl_last_updated_by = iea_models_current_from_old.mdl_last_updated_by;
                iea_models_current.mdl_last_updated_on = iea_models_current_from_old.mdl_last_updated_on;
                iea_models_current.mdl_date_last_updated = iea_models_current_from_old.mdl_date_last_updated;
                iea_models_current.mdl_already_asked_for_parameters_flag = iea_models_current_from_old.mdl_already_asked_for_parameters_flag;
                // Every model column is assigned by hand, so a column that exists on
                // RepositoryV8.iea_models_v but is not listed here stays at whatever the new
                // object starts with.
                iea_models_current.mdl_last_connection_name = iea_models_current_from_old.mdl_last_connection_name;

                iea_database_current.models.Add(iea_models_current);
            }

            // Blocks copy their scalar columns directly and translate each of their five
            // enumeration columns through a separate switch.
            foreach (var iea_blocks_current_from_old in iea_database.blocks)
            {
                var iea_blocks_current = new RepositoryV8.iea_blocks_v();
                iea_blocks_current.blk_id = iea_blocks_current_from_old.blk_id;
                // mdl_id links the block to a model copied above, and blk_id is kept so that
                // fields, pending changes and other blocks' blk_id_anchor_to values still resolve
                // to this block.
                iea_blocks_current.mdl_id = iea_blocks_current_from_old.mdl_id;
                iea_blocks_current.blk_code = iea_blocks_current_from_old.blk_code;
                iea_blocks_current.blk_label_singular = iea_blocks_current_from_old.blk_label_singular;
                iea_blocks_current.blk_label_plural = iea_blocks_current_from_old.blk_label_plural;
                // Download and upload order are copied as plain numbers, so the relative order
                // among blocks is the same in the result as in the source.
                iea_blocks_current.blk_download_order = iea_blocks_current_from_old.blk_download_order;
                iea_blocks_current.blk_upload_order = iea_blocks_current_from_old.blk_upload_order;
                iea_blocks_current.blk_select_business_object = iea_blocks_current_from_old.blk_select_business_object;
                iea_blocks_current.blk_select_clause = iea_blocks_current_from_old.blk_select_clause;
                iea_blocks_current.blk_select_filter_clause = iea_blocks_current_from_old.blk_select_filter_clause;
                iea_blocks_current.blk_select_ordering_clause = iea_blocks_current_from_old.blk_select_ordering_clause;
                iea_blocks_current.blk_primary_key_expression = iea_blocks_current_from_old.blk_primary_key_expression;
                iea_blocks_current.blk_transaction_expression = iea_blocks_current_from_old.blk_transaction_expression;
                iea_blocks_current.blk_layout_range = iea_blocks_current_from_old.blk_layout_range;

                // Could be done with one Linq statement, but this is easier to read and understand.
                // Each of the enumeration codes could have a different number.
                switch (iea_blocks_current_from_old.blk_repeat_columns_along)
                {
                    // Each of these switches lists its cases by member name only. A source value
                    // that matches none of them leaves the target column at the value the new
                    // RepositoryV8 block already held, and no error is raised. For example, a
                    // blk_repeat_columns_along of Parents becomes the RepositoryV8 Parents member
                    // even if the two members have different numbers.
                    case Draritix.Producer.Control.RepositoryV7.iea_blocks_vBlk_repeat_columns_along.None:
                        iea_blocks_current.blk_repeat_columns_along = RepositoryV8.iea_blocks_vBlk_repeat_columns_along.None;
                        break;
                    case Draritix.Producer.Control.RepositoryV7.iea_blocks_vBlk_repeat_columns_along.Parents:
                        iea_blocks_current.blk_repeat_columns_along = RepositoryV8.iea_blocks_vBlk_repeat_columns_along.Parents;
                        break;
                    case Draritix.Producer.Control.RepositoryV7.iea_blocks_vBlk_repeat_columns_along.Periods:
                        iea_blocks_current.blk_repeat_columns_along = RepositoryV8.iea_blocks_vBlk_repeat_columns_along.Periods;
                        break;
                }

                // Could be done with one Linq statement, but this is easier to read and understand.
                // Each of the enumeration codes could have a different number.
                switch (iea_blocks_current_from_old.blk_repeat_columns_direction)
                {
                    // Only Left and Right are handled for column direction, and any other source
                    // value passes through the switch without an assignment.
                    case Draritix.Producer.Control.RepositoryV7.iea_blocks_vBlk_repeat_columns_direction.Left:
                        iea_blocks_current.blk_repeat_columns_direction = RepositoryV8.iea_blocks_vBlk_repeat_columns_direction.Left;
                        break;
                    case Draritix.Producer.Control.RepositoryV7.iea_blocks_vBlk_repeat_columns_direction.Right:
                        iea_blocks_current.blk_repeat_columns_direction = RepositoryV8.iea_blocks_vBlk_repeat_columns_direction.Right;
                        break;
                }

                // Could be done with one Linq statement, but this is easier to read and understand.
                // Each of the enumeration codes could have a different number.
                switch (iea_blocks_current_from_old.blk_repeat_rows_along)
                {
                    case Draritix.Producer.Control.RepositoryV7.iea_blocks_vBlk_repeat_rows_along.None:
                        iea_blocks_current.blk_repeat_rows_along = RepositoryV8.iea_blocks_vBlk_repeat_rows_along.None;
                        break;
                    case Draritix.Producer.Control.RepositoryV7.iea_blocks_vBlk_repeat_rows_along.Parents:
                        iea_blocks_current.blk_repeat_rows_along = RepositoryV8.iea_blocks_vBlk_repeat_rows_along.Parents;
                        break;
                    case Draritix.Producer.Control.RepositoryV7.iea_blocks_vBlk_repeat_rows_along.Periods:
                        iea_blocks_current.blk_repeat_rows_along = RepositoryV8.iea_blocks_vBlk_repeat_rows_along.Periods;
                        break;
                }

                // Could be done with one Linq statement, but this is easier to read and understand.
                // Each of the enumeration codes could have a different number.
                switch (iea_blocks_current_from_old.blk_repeat_rows_direction)
                {
                    // Row direction handles Down and Up only, and it treats other values in the
                    // same way as the column direction switch above.
                    case Draritix.Producer.Control.RepositoryV7.iea_blocks_vBlk_repeat_rows_direction.Down:
                        iea_blocks_current.blk_repeat_rows_direction = RepositoryV8.iea_blocks_vBlk_repeat_rows_direction.Down;
                        break;
                    case Draritix.Producer.Control.RepositoryV7.iea_blocks_vBlk_repeat_rows_direction.Up:
                        iea_blocks_current.blk_repeat_rows_direction = RepositoryV8.iea_blocks_vBlk_repeat_rows_direction.Up;
                        break;
                }

                // From here the flags and start positions are plain value copies again.
                iea_blocks_current.blk_active_flag = iea_blocks_current_from_old.blk_active_flag;
                iea_blocks_current.blk_allow_insert_flag = iea_blocks_current_from_old.blk_allow_insert_flag;
                iea_blocks_current.blk_allow_update_flag = iea_blocks_current_from_old.blk_allow_update_flag;
                iea_blocks_current.blk_allow_delete_flag = iea_blocks_current_from_old.blk_allow_delete_flag;
                iea_blocks_current.blk_fixed_position = iea_blocks_current_from_old.blk_fixed_position;
                iea_blocks_current.blk_start_position_x = iea_blocks_current_from_old.blk_start_position_x;
                iea_blocks_current.blk_start_position_y = iea_blocks_current_from_old.blk_start_position_y;
                iea_blocks_current.blk_start_position_z = iea_blocks_current_from_old.blk_start_position_z;

                // blk_id_anchor_to holds another block's blk_id. Because blk_id values are copied
                // unchanged, the anchor still names the same block after conversion, whatever
                // order the blocks appear in.
                iea_blocks_current.blk_id_anchor_to = iea_blocks_current_from_old.blk_id_anchor_to;

                // Could be done with one Linq statement, but this is easier to read and understand.
                var old_value = iea_blocks_current_from_old.blk_anchor_to_corner;
                // Unlike the repeat columns above, the source anchor corner is checked for null.
                // When it is null no case runs, and the target keeps what the new block object
                // started with.
                if (old_value != null)
                {
                    switch (old_value)
                    {
                        // Eight corners are matched one to one by name: the four plain corners and
                        // the four Behind corners. A non-null value outside these eight leaves the
                        // target unassigned, as in the switches above.
                        case Draritix.Producer.Control.RepositoryV7.iea_blocks_vBlk_anchor_to_corner.NeCorner:
                            iea_blocks_current.blk_anchor_to_corner = RepositoryV8.iea_blocks_vBlk_anchor_to_corner.NeCorner;
                            break;
                        case Draritix.Producer.Control.RepositoryV7.iea_blocks_vBlk_anchor_to_corner.NwCorner:
                            iea_blocks_current.blk_anchor_to_corner = RepositoryV8.iea_blocks_vBlk_anchor_to_corner.NwCorner;
                            break;
                        case Draritix.Producer.Control.RepositoryV7.iea_blocks_vBlk_anchor_to_corner.SeCorner:
                            iea_blocks_current.blk_anchor_to_corner = RepositoryV8.iea_blocks_vBlk_anchor_to_corner.SeCorner;
                            break;
                        case Draritix.Producer.Control.RepositoryV7.iea_blocks_vBlk_anchor_to_corner.SwCorner:
                            iea_blocks_current.blk_anchor_to_corner = RepositoryV8.iea_blocks_vBlk_anchor_to_corner.SwCorner;
                            break;
                        case Draritix.Producer.Control.RepositoryV7.iea_blocks_vBlk_anchor_to_corner.BehindNeCorner:
                            iea_blocks_current.blk_anchor_to_corner = RepositoryV8.iea_blocks_vBlk_anchor_to_corner.BehindNeCorner;
                            break;
                        case Draritix.Producer.Control.RepositoryV7.iea_blocks_vBlk_anchor_to_corner.BehindNwCorner:
                            iea_blocks_current.blk_anchor_to_corner = RepositoryV8.iea_blocks_vBlk_anchor_to_corner.BehindNwCorner;
                            break;
                        case Draritix.Producer.Control.RepositoryV7.iea_blocks_vBlk_anchor_to_corner.BehindSeCorner:
                            iea_blocks_current.blk_anchor_to_corner = RepositoryV8.iea_blocks_vBlk_anchor_to_corner.BehindSeCorner;
                            break;
                        case Draritix.Producer.Control.RepositoryV7.iea_blocks_vBlk_anchor_to_corner.BehindSwCorner:
                            iea_blocks_current.blk_anchor_to_corner = RepositoryV8.iea_blocks_vBlk_anchor_to_corner.BehindSwCorner;
                            break;
                    }
                }


                // Anchor offsets, constraints and border widths are copied as raw numbers, with no
                // unit conversion or range checks.
                iea_blocks_current.blk_anchor_offset_x = iea_blocks_current_from_old.blk_anchor_offset_x;
                iea_blocks_current.blk_anchor_offset_y = iea_blocks_current_from_old.blk_anchor_offset_y;
                iea_blocks_current.blk_anchor_offset_z = iea_blocks_current_from_old.blk_anchor_offset_z;

                iea_blocks_current.blk_constrain_min_x = iea_blocks_current_from_old.blk_constrain_min_x;
                iea_blocks_current.blk_constrain_max_x = iea_blocks_current_from_old.blk_constrain_max_x;
                iea_blocks_current.blk_constrain_min_y = iea_blocks_current_from_old.blk_constrain_min_y;
                iea_blocks_current.blk_constrain_max_y = iea_blocks_current_from_old.blk_constrain_max_y;
                iea_blocks_current.blk_constrain_min_z = iea_blocks_current_from_old.blk_constrain_min_z;
                iea_blocks_current.blk_constrain_max_z = iea_blocks_current_from_old.blk_constrain_max_z;
                iea_blocks_current.blk_border_width_left = iea_blocks_current_from_old.blk_border_width_left;
                iea_blocks_current.blk_border_width_right = iea_blocks_current_from_old.blk_border_width_right;
                iea_blocks_current.blk_border_width_top = iea_blocks_current_from_old.blk_border_width_top;
                iea_blocks_current.blk_border_width_bottom = iea_blocks_current_from_old.blk_border_width_bottom;
                iea_blocks_current.blk_border_width_front = iea_blocks_current_from_old.blk_border_width_front;
                iea_blocks_current.blk_border_width_behind = iea_blocks_current_from_old.blk_border_width_behind;
                iea_blocks_current.blk_comment = iea_blocks_current_from_old.blk_comment;
                iea_blocks_current.blk_named_range_data = iea_blocks_current_from_old.blk_named_range_data;
                iea_blocks_current.blk_named_range_border = iea_blocks_current_from_old.blk_named_range_border;
                // Layout state is carried over as well, meaning the last transaction seen, the
                // current minimum and maximum extents and blk_has_done_layout. The converted block
                // therefore keeps the layout values the source block held and does not start
                // blank.
                iea_blocks_current.blk_last_transaction_seen = iea_blocks_current_from_old.blk_last_transaction_seen;
                iea_blocks_current.blk_current_min_x = iea_blocks_current_from_old.blk_current_min_x;
                iea_blocks_current.blk_current_max_x = iea_blocks_current_from_old.blk_current_max_x;
                iea_blocks_current.blk_current_min_y = iea_blocks_current_from_old.blk_current_min_y;
                iea_blocks_current.blk_current_max_y = iea_blocks_current_from_old.blk_current_max_y;
                iea_blocks_current.blk_current_min_z = iea_blocks_current_from_old.blk_current_min_z;
                iea_blocks_current.blk_current_max_z = iea_blocks_current_from_old.blk_current_max_z;
                iea_blocks_current.blk_has_done_layout = iea_blocks_current_from_old.blk_has_done_layout;

                // The block is added only after every column has been set, including the mapped
                // enumerations.
                iea_database_current.blocks.Add(iea_blocks_current);

            }

            // Fields have no enumeration columns, so each one is a straight column-by-column copy.
            foreach (var iea_fields_current_from_old in iea_database.fields)
            {
                var iea_fields_current = new RepositoryV8.iea_fields_v();
                iea_fields_current.fid_id = iea_fields_current_from_old.fid_id;
                // blk_id ties the field to a block copied above, and fid_id is kept because
                // changed_fields rows refer to fields by it.
                iea_fields_current.blk_id = iea_fields_current_from_old.blk_id;
                iea_fields_current.fid_name = iea_fields_current_from_old.fid_name;
                // fid_internal_datatype is assigned directly and not through a switch, so its
                // value passes across as it is.
                iea_fields_current.fid_internal_datatype = iea_fields_current_from_old.fid_internal_datatype;
                iea_fields_current.fid_sync_back_flag = iea_fields_current_from_old.fid_sync_back_flag;
                iea_fields_current.fid_expression_flag = iea_fields_current_from_old.fid_expression_flag;
                iea_fields_current.fid_read_only_flag = iea_fields_current_from_old.fid_read_only_flag;
                iea_fields_current.fid_default_value = iea_fields_current_from_old.fid_default_value;
                iea_fields_current.fid_sorting_order = iea_fields_current_from_old.fid_sorting_order;
                iea_fields_current.fid_list_source = iea_fields_current_from_old.fid_list_source;
                iea_fields_current.fid_list_code_field = iea_fields_current_from_old.fid_list_code_field;
                iea_fields_current.fid_list_value_field = iea_fields_current_from_old.fid_list_value_field;
                iea_fields_current.fid_replace_column_expressions_flag = iea_fields_current_from_old.fid_replace_column_expressions_flag;
                iea_fields_current.fid_expression_sync_back_field = iea_fields_current_from_old.fid_expression_sync_back_field;
                // Precision, scale and max length are copied as they are, and nothing here checks
                // them against each other or against the datatype.
                iea_fields_current.fid_precision = iea_fields_current_from_old.fid_precision;
                iea_fields_current.fid_scale = iea_fields_current_from_old.fid_scale;
                iea_fields_current.fid_max_length = iea_fields_current_from_old.fid_max_length;

                iea_database_current.fields.Add(iea_fields_current);

            }

            // Each pending change keeps its pce_id so that the changed_fields rows copied below
            // can still find their change.
            foreach (var iea_pending_changes_current_from_old in iea_database.pending_changes)
            {
                var iea_pending_changes_current = new RepositoryV8.iea_pending_changes_v();
                iea_pending_changes_current.pce_id = iea_pending_changes_current_from_old.pce_id;
                // pce_seq and pce_transaction_last_updated are copied unchanged, so any ordering
                // of pending changes by sequence stays as it was.
                iea_pending_changes_current.pce_seq = iea_pending_changes_current_from_old.pce_seq;
                iea_pending_changes_current.blk_id = iea_pending_changes_current_from_old.blk_id;
                iea_pending_changes_current.pce_pk_value = iea_pending_changes_current_from_old.pce_pk_value;
                iea_pending_changes_current.pce_transaction_last_updated = iea_pending_changes_current_from_old.pce_transaction_last_updated;

                // Could be done with one Linq statement, but this is easier to read and understand.
                // Each of the enumeration codes could have a different number.
                switch (iea_pending_changes_current_from_old.pce_action)
                {
                    // Delete, Insert and Update are matched by name. A source action outside these
                    // three leaves pce_action as the new row had it.
                    case Draritix.Producer.Control.RepositoryV7.iea_pending_changes_vPce_action.Delete:
                        iea_pending_changes_current.pce_action = RepositoryV8.iea_pending_changes_vPce_action.Delete;
                        break;
                    case Draritix.Producer.Control.RepositoryV7.iea_pending_changes_vPce_action.Insert:
                        iea_pending_changes_current.pce_action = RepositoryV8.iea_pending_changes_vPce_action.Insert;
                        break;
                    case Draritix.Producer.Control.RepositoryV7.iea_pending_changes_vPce_action.Update:
                        iea_pending_changes_current.pce_action = RepositoryV8.iea_pending_changes_vPce_action.Update;
                        break;
                }

                // The first and last change columns are copied as a full set, so the recorded span
                // of each change is kept intact.
                iea_pending_changes_current.pce_first_date_of_change = iea_pending_changes_current_from_old.pce_first_date_of_change;
                iea_pending_changes_current.pce_first_changed_by = iea_pending_changes_current_from_old.pce_first_changed_by;
                iea_pending_changes_current.pce_first_changed_on = iea_pending_changes_current_from_old.pce_first_changed_on;
                iea_pending_changes_current.pce_last_date_of_change = iea_pending_changes_current_from_old.pce_last_date_of_change;
                iea_pending_changes_current.pce_last_changed_by = iea_pending_changes_current_from_old.pce_last_changed_by;
                iea_pending_changes_current.pce_last_changed_on = iea_pending_changes_current_from_old.pce_last_changed_on;

                iea_database_current.pending_changes.Add(iea_pending_changes_current);

            }

            // Each changed field row links a field (fid_id) to a pending change (pce_id). Both
            // keys are copied unchanged, and the link stays intact because neither fields nor
            // pending changes were given new ids above.
            foreach (var iea_changed_fields_current_from_old in iea_database.changed_fields)
            {
                var iea_changed_fields_current = new RepositoryV8.iea_changed_fields_v();
                iea_changed_fields_current.cfd_id = iea_changed_fields_current_from_old.cfd_id;
                iea_changed_fields_current.fid_id = iea_changed_fields_current_from_old.fid_id;
                iea_changed_fields_current.pce_id = iea_changed_fields_current_from_old.pce_id;
                // Old and new values are copied as stored, and nothing here parses them against
                // the field's datatype.
                iea_changed_fields_current.cfd_old_value = iea_changed_fields_current_from_old.cfd_old_value;
                iea_changed_fields_current.cfd_new_value = iea_changed_fields_current_from_old.cfd_new_value;

                iea_database_current.changed_fields.Add(iea_changed_fields_current);

            }

            // Parameters belong to a model through mdl_id and are copied column by column, with
            // current values kept alongside their defaults.
            foreach (var parameters_current_from_old in iea_database.parameters)
            {
                var parameters_current = new RepositoryV8.iea_parameters_v();
                parameters_current.prr_id = parameters_current_from_old.prr_id;
                parameters_current.mdl_id = parameters_current_from_old.mdl_id;
                parameters_current.prr_code = parameters_current_from_old.prr_code;
                parameters_current.prr_description = parameters_current_from_old.prr_description;
                parameters_current.prr_default_value = parameters_current_from_old.prr_default_value;
                parameters_current.prr_current_value = parameters_current_from_old.prr_current_value;

                iea_database_current.parameters.Add(parameters_current);

            }

            // Hooks need the most work here, because the language enumeration is remapped and the
            // stored content is checksummed and compressed.
            foreach (var hook_current_from_old in iea_database.hooks)
            {
                var hook_current = new RepositoryV8.iea_hooks_v();
                hook_current.hok_id = hook_current_from_old.hok_id;
                hook_current.mdl_id = hook_current_from_old.mdl_id;
                hook_current.hok_code = hook_current_from_old.hok_code;
                hook_current.hok_load_order = hook_current_from_old.hok_load_order;
                hook_current.hok_active_flag = hook_current_from_old.hok_active_flag;
                hook_current.hok_description = hook_current_from_old.hok_description;

                // hok_language can be null in the source. A null skips the switch, and the target
                // keeps whatever the new hook object started with.
                var old_enum = hook_current_from_old.hok_language;
                if (old_enum != null)
                {
                    switch (old_enum)
                    {
                        // Csharp3 is mapped to Csharp4 and not to a same-named member, so a hook
                        // stored as Csharp3 reads back as Csharp4 after conversion. Csharp4 and
                        // VB2010 map to their own names.
                        case Draritix.Producer.Control.RepositoryV7.iea_hooks_vHok_language.Csharp3:
                            hook_current.hok_language = RepositoryV8.iea_hooks_vHok_language.Csharp4;
                            break;
                        case Draritix.Producer.Control.RepositoryV7.iea_hooks_vHok_language.Csharp4:
                            hook_current.hok_language = RepositoryV8.iea_hooks_vHok_language.Csharp4;
                            break;
                        case Draritix.Producer.Control.RepositoryV7.iea_hooks_vHok_language.VB2010:
                            hook_current.hok_language = RepositoryV8.iea_hooks_vHok_language.VB2010;
                            break;
                    }
                }

                // The definition and location columns are plain copies, and the content handling
                // below does not affect them.
                hook_current.hok_definition = hook_current_from_old.hok_definition;
                hook_current.hok_location_url = hook_current_from_old.hok_location_url;

                // Null content and zero-length content end up the same way: an empty checksum
                // string, an empty array and a size of 0. Later code therefore gets a non-null
                // hok_content in either case.
                if (hook_current_from_old.hok_content != null)
                {
                    if (hook_current_from_old.hok_content.LongLength > 0)
                    {
                        // The checksum is taken over the source bytes before compression, so it
                        // describes the raw content and not the compressed bytes stored in
                        // hok_content.
                        hook_current.hok_checksum = Utility.Current.DetermineChecksum(hook_current_from_old.hok_content);
                        hook_current.hok_content = Utility.Current.CompressBytes(hook_current_from_old.hok_content);
                        // hok_filesize is the length of the source bytes, not of the compressed
                        // result. For example, 10,000 source bytes that compress to 3,000 give a
                        // hok_filesize of 10000 and a 3,000-byte hok_content, with the checksum
                        // computed over the 10,000.
                        hook_current.hok_filesize = hook_current_from_old.hok_content.LongLength;
                    }
                    else
                    {
                        hook_current.hok_checksum = "";
                        hook_current.hok_content = new byte[0];
                        hook_current.hok_filesize = 0;
                    }
                }
                else
                {
                    // These are the same empty values as in the zero-length branch, so a null
                    // source content cannot be told apart from an empty one after conversion.
                    hook_current.hok_checksum = "";
                    hook_current.hok_content = new byte[0];
                    hook_current.hok_filesize = 0;
                }

                // hok_comment is copied last, and the hook is added only once its content columns
                // are settled.
                hook_current.hok_comment = hook_current_from_old.hok_comment;

                iea_database_current.hooks.Add(hook_current);

            }


            // The returned object holds only what was copied above. Any column not assigned in
            // these loops keeps its initial value in the new RepositoryV8 rows.
            return iea_database_current;
        }
    }
}
