/*
 * Builds a version 3 repository database from a version 2 one by walking each V2 table in turn
 * (models, blocks, fields, pending changes, changed fields, parameters, hooks), creating a fresh
 * V3 record for every source row and copying its columns across. Key columns such as mdl_id,
 * blk_id, fid_id and pce_id are carried over unchanged, so the links between rows of different
 * tables hold in the result without remapping. Enum-typed columns cannot be assigned directly
 * because the V2 and V3 enums are distinct types, so each is translated member by member through a
 * switch. The source database is only read, and the newly built V3 database is handed back to the
 * caller.
 */
using Draritix.Basics;
using Draritix.Data;
using Draritix.Producer.Control.RepositoryV2;


namespace Draritix.Producer.Control
{
    public static partial class RepositoryMigration
    {


        /// <summary>
        /// Takes a fully loaded V2 database and returns a new V3 database holding the same rows in
        /// the same order. No table reads another here, and no id is generated, so the regions
        /// below can be reordered without changing the outcome. The only value that does not come
        /// straight from the source is the new fid_read_only_flag in the fields table. Every
        /// collection on par_from is enumerated, so each must be non-null. An empty collection just
        /// yields an empty V3 table.
        /// </summary>
        private static RepositoryV3.iea_database_v MigrateV2ToV3(GlobalState par_Lpb, ExecutionOptions par_Ceo, iea_database_v par_from)
        {

            // All rows are appended straight onto this object's collections with Add, so a freshly
            // constructed V3 database must already hold non-null, empty lists for every table.
            var vlo_to = new RepositoryV3.iea_database_v();

            #region iea_models_v

            // Model rows are copied one for one. The passwords, last-opened, last-updated and
            // download/upload audit values keep their V2 values, so a migrated model looks
            // unchanged to its users.
            foreach (var vlo_record in par_from.models)
            {

                var vlo_new_record = new RepositoryV3.iea_models_v();

                // The model id keeps its V2 value because blocks, parameters and hooks point at it
                // through their own mdl_id columns.
                vlo_new_record.mdl_id = vlo_record.mdl_id;
                vlo_new_record.mdl_code = vlo_record.mdl_code;
                vlo_new_record.mdl_name = vlo_record.mdl_name;
                vlo_new_record.mdl_version = vlo_record.mdl_version;
                vlo_new_record.mdl_description = vlo_record.mdl_description;
                vlo_new_record.mdl_copyright = vlo_record.mdl_copyright;
                vlo_new_record.mdl_comment = vlo_record.mdl_comment;
                vlo_new_record.mdl_company = vlo_record.mdl_company;
                vlo_new_record.mdl_author = vlo_record.mdl_author;
                vlo_new_record.mdl_password_access = vlo_record.mdl_password_access;
                vlo_new_record.mdl_password_edit_model = vlo_record.mdl_password_edit_model;
                vlo_new_record.mdl_allow_changes_outside_blocks_flag = vlo_record.mdl_allow_changes_outside_blocks_flag;
                vlo_new_record.mdl_date_last_downloaded = vlo_record.mdl_date_last_downloaded;
                vlo_new_record.mdl_date_last_uploaded = vlo_record.mdl_date_last_uploaded;
                vlo_new_record.mdl_last_opened_by = vlo_record.mdl_last_opened_by;
                vlo_new_record.mdl_last_opened_on = vlo_record.mdl_last_opened_on;
                vlo_new_record.mdl_date_last_opened = vlo_record.mdl_date_last_opened;
                vlo_new_record.mdl_last_updated_by = vlo_record.mdl_last_updated_by;
                vlo_new_record.mdl_last_updated_on = vlo_record.mdl_last_updated_on;
                vlo_new_record.mdl_date_last_updated = vlo_record.mdl_date_last_updated;
                vlo_new_record.mdl_already_asked_for_parameters_flag = vlo_record.mdl_already_asked_for_parameters_flag;

                // Appending inside the loop keeps the V3 list in the same order as the V2 list.
                // For example, a second V2 model ends up as the second V3 model.
                vlo_to.models.Add(vlo_new_record);

            }

            #endregion iea_models_v

            #region iea_blocks_v

            // Block rows carry layout, anchoring, constraint and border settings. Plain values are
            // assigned as they are, and the four repeat settings and the anchor corner go through
            // enum switches.
            foreach (var vlo_record in par_from.blocks)
            {

                var vlo_new_record = new RepositoryV3.iea_blocks_v();

                // The block id is kept because fields and pending changes refer to blocks by
                // blk_id.
                vlo_new_record.blk_id = vlo_record.blk_id;
                vlo_new_record.mdl_id = vlo_record.mdl_id;
                vlo_new_record.blk_code = vlo_record.blk_code;
                vlo_new_record.blk_label_singular = vlo_record.blk_label_singular;
                vlo_new_record.blk_label_plural = vlo_record.blk_label_plural;
                vlo_new_record.blk_download_order = vlo_record.blk_download_order;
                vlo_new_record.blk_upload_order = vlo_record.blk_upload_order;
                vlo_new_record.blk_select_business_object = vlo_record.blk_select_business_object;
                vlo_new_record.blk_select_clause = vlo_record.blk_select_clause;
                vlo_new_record.blk_select_filter_clause = vlo_record.blk_select_filter_clause;
                vlo_new_record.blk_select_ordering_clause = vlo_record.blk_select_ordering_clause;
                vlo_new_record.blk_primary_key = vlo_record.blk_primary_key;
                vlo_new_record.blk_transaction_expression = vlo_record.blk_transaction_expression;
                vlo_new_record.blk_layout_range = vlo_record.blk_layout_range;

                // Each case maps a V2 member to the V3 member of the same name. For example, a V2
                // block with repeat columns along "number" becomes a V3 block with "number". The
                // switch has no default, so any value outside the three listed members leaves the
                // V3 property at whatever the new record was constructed with.
                switch (vlo_record.blk_repeat_columns_along)
                {
                    case iea_blocks_vBlk_repeat_columns_along.none:
                        vlo_new_record.blk_repeat_columns_along = RepositoryV3.iea_blocks_vBlk_repeat_columns_along.none;
                        break;
                    case iea_blocks_vBlk_repeat_columns_along.number:
                        vlo_new_record.blk_repeat_columns_along = RepositoryV3.iea_blocks_vBlk_repeat_columns_along.number;
                        break;
                    case iea_blocks_vBlk_repeat_columns_along.name:
                        vlo_new_record.blk_repeat_columns_along = RepositoryV3.iea_blocks_vBlk_repeat_columns_along.name;
                        break;
                }

                // Only positive and negative are translated. Any other value leaves the V3
                // direction at its constructed value, as with the other enum switches.
                switch (vlo_record.blk_repeat_columns_direction)
                {
                    case iea_blocks_vBlk_repeat_columns_direction.positive:
                        vlo_new_record.blk_repeat_columns_direction = RepositoryV3.iea_blocks_vBlk_repeat_columns_direction.positive;
                        break;
                    case iea_blocks_vBlk_repeat_columns_direction.negative:
                        vlo_new_record.blk_repeat_columns_direction = RepositoryV3.iea_blocks_vBlk_repeat_columns_direction.negative;
                        break;
                }

                // The rows settings mirror the columns settings above, using the same
                // name-for-name mapping and the same fall-through when no case matches.
                switch (vlo_record.blk_repeat_rows_along)
                {
                    case iea_blocks_vBlk_repeat_rows_along.none:
                        vlo_new_record.blk_repeat_rows_along = RepositoryV3.iea_blocks_vBlk_repeat_rows_along.none;
                        break;
                    case iea_blocks_vBlk_repeat_rows_along.number:
                        vlo_new_record.blk_repeat_rows_along = RepositoryV3.iea_blocks_vBlk_repeat_rows_along.number;
                        break;
                    case iea_blocks_vBlk_repeat_rows_along.name:
                        vlo_new_record.blk_repeat_rows_along = RepositoryV3.iea_blocks_vBlk_repeat_rows_along.name;
                        break;
                }

                // A V2 block with negative row direction becomes a V3 block with negative. Without
                // a matching case, the V3 property is simply not assigned.
                switch (vlo_record.blk_repeat_rows_direction)
                {
                    case iea_blocks_vBlk_repeat_rows_direction.positive:
                        vlo_new_record.blk_repeat_rows_direction = RepositoryV3.iea_blocks_vBlk_repeat_rows_direction.positive;
                        break;
                    case iea_blocks_vBlk_repeat_rows_direction.negative:
                        vlo_new_record.blk_repeat_rows_direction = RepositoryV3.iea_blocks_vBlk_repeat_rows_direction.negative;
                        break;
                }

                vlo_new_record.blk_active_flag = vlo_record.blk_active_flag;
                vlo_new_record.blk_allow_insert_flag = vlo_record.blk_allow_insert_flag;
                vlo_new_record.blk_allow_update_flag = vlo_record.blk_allow_update_flag;
                vlo_new_record.blk_allow_delete_flag = vlo_record.blk_allow_delete_flag;
                vlo_new_record.blk_fixed_position = vlo_record.blk_fixed_position;
                vlo_new_record.blk_start_position_x = vlo_record.blk_start_position_x;
                vlo_new_record.blk_start_position_y = vlo_record.blk_start_position_y;
                vlo_new_record.blk_start_position_z = vlo_record.blk_start_position_z;
                // The anchor target is another block's id, copied as is. Since block ids are never
                // changed during migration, it still points at the same block in the V3 table.
                vlo_new_record.blk_id_anchor_to = vlo_record.blk_id_anchor_to;

                // The eight compass points are mapped one to one. For example, a block anchored to
                // "se" in V2 is anchored to "se" in V3. A corner value not listed here leaves the
                // V3 property unset.
                switch (vlo_record.blk_anchor_to_corner)
                {
                    case iea_blocks_vBlk_anchor_to_corner.nw:
                        vlo_new_record.blk_anchor_to_corner = RepositoryV3.iea_blocks_vBlk_anchor_to_corner.nw;
                        break;
                    case iea_blocks_vBlk_anchor_to_corner.n:
                        vlo_new_record.blk_anchor_to_corner = RepositoryV3.iea_blocks_vBlk_anchor_to_corner.n;
                        break;
                    case iea_blocks_vBlk_anchor_to_corner.ne:
                        vlo_new_record.blk_anchor_to_corner = RepositoryV3.iea_blocks_vBlk_anchor_to_corner.ne;
                        break;
                    case iea_blocks_vBlk_anchor_to_corner.e:
                        vlo_new_record.blk_anchor_to_corner = RepositoryV3.iea_blocks_vBlk_anchor_to_corner.e;
                        break;
                    case iea_blocks_vBlk_anchor_to_corner.se:
                        vlo_new_record.blk_anchor_to_corner = RepositoryV3.iea_blocks_vBlk_anchor_to_corner.se;
                        break;
                    case iea_blocks_vBlk_anchor_to_corner.s:
                        vlo_new_record.blk_anchor_to_corner = RepositoryV3.iea_blocks_vBlk_anchor_to_corner.s;
                        break;
                    case iea_blocks_vBlk_anchor_to_corner.sw:
                        vlo_new_record.blk_anchor_to_corner = RepositoryV3.iea_blocks_vBlk_anchor_to_corner.sw;
                        break;
                    case iea_blocks_vBlk_anchor_to_corner.w:
                        vlo_new_record.blk_anchor_to_corner = RepositoryV3.iea_blocks_vBlk_anchor_to_corner.w;
                        break;
                }

                vlo_new_record.blk_anchor_offset_x = vlo_record.blk_anchor_offset_x;
                vlo_new_record.blk_anchor_offset_y = vlo_record.blk_anchor_offset_y;
                vlo_new_record.blk_anchor_offset_z = vlo_record.blk_anchor_offset_z;
                vlo_new_record.blk_constrain_min_x = vlo_record.blk_constrain_min_x;
                vlo_new_record.blk_constrain_max_x = vlo_record.blk_constrain_max_x;
                vlo_new_record.blk_constrain_min_y = vlo_record.blk_constrain_min_y;
                vlo_new_record.blk_constrain_max_y = vlo_record.blk_constrain_max_y;
                vlo_new_record.blk_constrain_min_z = vlo_record.blk_constrain_min_z;
                vlo_new_record.blk_constrain_max_z = vlo_record.blk_constrain_max_z;
                vlo_new_record.blk_border_width_left = vlo_record.blk_border_width_left;
                vlo_new_record.blk_border_width_right = vlo_record.blk_border_width_right;
                vlo_new_record.blk_border_width_top = vlo_record.blk_border_width_top;
                vlo_new_record.blk_border_width_bottom = vlo_record.blk_border_width_bottom;
                vlo_new_record.blk_border_width_front = vlo_record.blk_border_width_front;
                vlo_new_record.blk_border_width_behind = vlo_record.blk_border_width_behind;
                vlo_new_record.blk_comment = vlo_record.blk_comment;
                vlo_new_record.blk_named_range_data = vlo_record.blk_named_range_data;
                vlo_new_record.blk_named_range_border = vlo_record.blk_named_range_border;
                // The last transaction seen and the current extent values hold the block's runtime
                // state. Copying them lets a migrated block keep its existing layout position
                // instead of starting from nothing.
                vlo_new_record.blk_last_transaction_seen = vlo_record.blk_last_transaction_seen;
                vlo_new_record.blk_current_min_x = vlo_record.blk_current_min_x;
                vlo_new_record.blk_current_max_x = vlo_record.blk_current_max_x;
                vlo_new_record.blk_current_min_y = vlo_record.blk_current_min_y;
                vlo_new_record.blk_current_max_y = vlo_record.blk_current_max_y;
                vlo_new_record.blk_current_min_z = vlo_record.blk_current_min_z;
                vlo_new_record.blk_current_max_z = vlo_record.blk_current_max_z;
                // The has-done-layout value is copied along with the extents above, so the V3
                // block reports the same layout state as the V2 block did.
                vlo_new_record.blk_has_done_layout = vlo_record.blk_has_done_layout;

                vlo_to.blocks.Add(vlo_new_record);

            }

            #endregion iea_blocks_v

            #region iea_fields_v

            // Field rows are copied mostly as they are, but two columns differ between the
            // versions, as the next comments explain.
            foreach (var vlo_record in par_from.fields)
            {

                var vlo_new_record = new RepositoryV3.iea_fields_v();

                vlo_new_record.fid_id = vlo_record.fid_id;
                vlo_new_record.blk_id = vlo_record.blk_id;
                vlo_new_record.fid_name = vlo_record.fid_name;
                vlo_new_record.fid_internal_datatype = vlo_record.fid_internal_datatype;
                // The V2 column fid_sync_back is carried into the V3 column fid_sync_back_flag.
                // For example, a field with fid_sync_back true migrates with fid_sync_back_flag
                // true.
                vlo_new_record.fid_sync_back_flag = vlo_record.fid_sync_back;
                vlo_new_record.fid_expression_flag = vlo_record.fid_expression_flag;
                // V2 has no read-only column to copy from, so every migrated field starts as not
                // read-only. Any field that should be read-only must be set after migration.
                vlo_new_record.fid_read_only_flag = false;
                vlo_new_record.fid_default_value = vlo_record.fid_default_value;
                vlo_new_record.fid_sorting_order = vlo_record.fid_sorting_order;
                vlo_new_record.fid_list_source = vlo_record.fid_list_source;
                vlo_new_record.fid_list_code_field = vlo_record.fid_list_code_field;
                vlo_new_record.fid_list_value_field = vlo_record.fid_list_value_field;

                vlo_to.fields.Add(vlo_new_record);

            }

            #endregion iea_fields_v

            #region iea_pending_changes_v

            // Pending change rows keep their id and sequence. The changed_fields table below
            // refers to them by pce_id, and the block they belong to is kept through blk_id.
            foreach (var vlo_record in par_from.pending_changes)
            {

                var vlo_new_record = new RepositoryV3.iea_pending_changes_v();

                vlo_new_record.pce_id = vlo_record.pce_id;
                vlo_new_record.pce_seq = vlo_record.pce_seq;
                vlo_new_record.blk_id = vlo_record.blk_id;
                vlo_new_record.pce_pk_value = vlo_record.pce_pk_value;
                vlo_new_record.pce_transaction_last_updated = vlo_record.pce_transaction_last_updated;

                // The three change actions are mapped by name: N to N, UPDATED to UPDATED, and D
                // to D. Any other action value leaves the V3 action at the value the new record
                // was constructed with.
                switch (vlo_record.pce_action)
                {
                    case iea_pending_changes_vPce_action.N:
                        vlo_new_record.pce_action = RepositoryV3.iea_pending_changes_vPce_action.N;
                        break;
                    case iea_pending_changes_vPce_action.UPDATED:
                        vlo_new_record.pce_action = RepositoryV3.iea_pending_changes_vPce_action.UPDATED;
                        break;
                    case iea_pending_changes_vPce_action.D:
                        vlo_new_record.pce_action = RepositoryV3.iea_pending_changes_vPce_action.D;
                        break;
                }

                // The first and last change dates, users and locations are copied unchanged, so
                // the history of each pending change survives the migration.
                vlo_new_record.pce_first_date_of_change = vlo_record.pce_first_date_of_change;
                vlo_new_record.pce_first_changed_by = vlo_record.pce_first_changed_by;
                vlo_new_record.pce_first_changed_on = vlo_record.pce_first_changed_on;
                vlo_new_record.pce_last_date_of_change = vlo_record.pce_last_date_of_change;
                vlo_new_record.pce_last_changed_by = vlo_record.pce_last_changed_by;
                vlo_new_record.pce_last_changed_on = vlo_record.pce_last_changed_on;

                vlo_to.pending_changes.Add(vlo_new_record);

            }

            #endregion iea_pending_changes_v

            #region iea_changed_fields_v

            // Each changed-field row links a pending change (pce_id) to a field (fid_id). Both ids
            // are copied unchanged and match the rows migrated above, and the old and new values
            // are kept as they are.
            foreach (var vlo_record in par_from.changed_fields)
            {

                var vlo_new_record = new RepositoryV3.iea_changed_fields_v();

                vlo_new_record.cfd_id = vlo_record.cfd_id;
                vlo_new_record.fid_id = vlo_record.fid_id;
                vlo_new_record.pce_id = vlo_record.pce_id;
                vlo_new_record.cfd_old_value = vlo_record.cfd_old_value;
                vlo_new_record.cfd_new_value = vlo_record.cfd_new_value;

                vlo_to.changed_fields.Add(vlo_new_record);

            }

            #endregion iea_changed_fields_v

            #region iea_parameters_v

            // Parameter rows are copied in full, including the current value, so a model's
            // parameter settings survive the migration.
            foreach (var vlo_record in par_from.parameters)
            {

                var vlo_new_record = new RepositoryV3.iea_parameters_v();

                vlo_new_record.prr_id = vlo_record.prr_id;
                vlo_new_record.mdl_id = vlo_record.mdl_id;
                vlo_new_record.prr_code = vlo_record.prr_code;
                vlo_new_record.prr_description = vlo_record.prr_description;
                vlo_new_record.prr_default_value = vlo_record.prr_default_value;
                vlo_new_record.prr_current_value = vlo_record.prr_current_value;

                vlo_to.parameters.Add(vlo_new_record);

            }

            #endregion iea_parameters_v

            #region iea_hooks_v

            // Hook rows are copied as they are, except for the language column, which is
            // translated between the two enum types.
            foreach (var vlo_record in par_from.hooks)
            {

                var vlo_new_record = new RepositoryV3.iea_hooks_v();

                vlo_new_record.hok_id = vlo_record.hok_id;
                vlo_new_record.mdl_id = vlo_record.mdl_id;
                vlo_new_record.hok_code = vlo_record.hok_code;
                vlo_new_record.hok_load_order = vlo_record.hok_load_order;
                vlo_new_record.hok_active_flag = vlo_record.hok_active_flag;
                vlo_new_record.hok_description = vlo_record.hok_description;
                // The language is checked for null before the switch. When it is null, nothing is
                // assigned and the V3 hook keeps its constructed language value.
                if (vlo_record.hok_language != null)
                {
                    switch (vlo_record.hok_language)
                    {
                        // Csharp, SQL and text each map to the V3 member of the same name. A
                        // non-null value outside these three also leaves the V3 language
                        // unassigned.
                        case iea_hooks_vHok_language.Csharp:
                            vlo_new_record.hok_language = RepositoryV3.iea_hooks_vHok_language.Csharp;
                            break;
                        case iea_hooks_vHok_language.SQL:
                            vlo_new_record.hok_language = RepositoryV3.iea_hooks_vHok_language.SQL;
                            break;
                        case iea_hooks_vHok_language.text:
                            vlo_new_record.hok_language = RepositoryV3.iea_hooks_vHok_language.text;
                            break;
                    }
                }

                // The definition, location URL, content and comment are copied unchanged, whatever
                // the language mapping above produced.
                vlo_new_record.hok_definition = vlo_record.hok_definition;
                vlo_new_record.hok_location_url = vlo_record.hok_location_url;
                vlo_new_record.hok_content = vlo_record.hok_content;
                vlo_new_record.hok_comment = vlo_record.hok_comment;

                vlo_to.hooks.Add(vlo_new_record);

            }

            #endregion iea_hooks_v

            // The caller receives a separate V3 object. par_from is not changed by anything in
            // this method.
            return vlo_to;

        }


    }

}
