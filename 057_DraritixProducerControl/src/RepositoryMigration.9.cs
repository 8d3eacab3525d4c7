/*
 * Builds a repository database in the version 10 layout from a version 9 in-memory database. Each
 * V9 table (models, blocks, fields, pending changes, changed fields, parameters and hooks) is
 * walked in turn, and every row is rebuilt as a new V10 row object in the matching V10 collection.
 * Scalar columns are copied one by one. Enum columns are translated member by member through
 * switch statements, because the V9 and V10 enums are separate types. Hooks also get a fixed value
 * for a column the code sets rather than copies, and any stored content is decompressed, which is
 * why the method needs the resource context and execution options. Identifiers and foreign keys
 * are copied unchanged, so links between tables still resolve in the result.
 */
using System;

using Draritix.Basics;
using Draritix.Producer.Control.RepositoryV10;

namespace Draritix.Producer.Control
{
    public static partial class RepositoryMigration
    {
        #region Version 9 to version 10
        /// <summary>
        /// Returns a newly built V10 database and never writes into the V9 argument's collections.
        /// pResourceContext and pExecutionOptions are used only when decompressing hook content.
        /// Any exception from that call leaves this method, so a failed conversion returns no
        /// partial result.
        /// </summary>
        static iea_database_v ConvertToV10(
            GlobalState pResourceContext
        ,   ExecutionOptions pExecutionOptions
        ,   global::Draritix.Producer.Control.RepositoryV9.iea_database_v pInstalledEditionInMemoryDatabaseV9
        )
        {
            // Creeer initial een kopie.
            iea_database_v iea_database  = new iea_database_v();

            // Models carry over as straight property copies. The original mdl_id is kept, so
            // blocks, parameters and hooks that point to a model through mdl_id still find it in
            // the V10 collections.
            foreach (global::Draritix.Producer.Control.RepositoryV9.iea_models_v iea_models_item in pInstalledEditionInMemoryDatabaseV9.models)
            {
                // Rows are appended in the order the V9 collection enumerates them, so row order
                // in the result matches the source.
                iea_database.models.Add(
                    new iea_models_v
                    {
                        mdl_id = iea_models_item.mdl_id,
                        mdl_code = iea_models_item.mdl_code,
                        mdl_name = iea_models_item.mdl_name,
                        mdl_version = iea_models_item.mdl_version,
                        mdl_description = iea_models_item.mdl_description,
                        mdl_copyright = iea_models_item.mdl_copyright,
                        mdl_comment = iea_models_item.mdl_comment,
                        mdl_company = iea_models_item.mdl_company,
                        mdl_author = iea_models_item.mdl_author,
                        mdl_password_access = iea_models_item.mdl_password_access,
                        mdl_password_edit_model = iea_models_item.mdl_password_edit_model,
                        mdl_allow_changes_outside_blocks_flag = iea_models_item.mdl_allow_changes_outside_blocks_flag,
                        mdl_date_last_downloaded = iea_models_item.mdl_date_last_downloaded,
                        mdl_date_last_uploaded = iea_models_item.mdl_date_last_uploaded,
                        mdl_last_opened_by = iea_models_item.mdl_last_opened_by,
                        mdl_last_opened_on = iea_models_item.mdl_last_opened_on,
                        mdl_date_last_opened = iea_models_item.mdl_date_last_opened,
                        mdl_last_updated_by = iea_models_item.mdl_last_updated_by,
                        mdl_last_updated_on = iea_models_item.mdl_last_updated_on,
                        mdl_date_last_updated = iea_models_item.mdl_date_last_updated,
                        mdl_already_asked_for_parameters_flag = iea_models_item.mdl_already_asked_for_parameters_flag,
                        mdl_last_connection_name = iea_models_item.mdl_last_connection_name
                    }
                );
            }

            // Block scalar columns are set in the object initializer. The enum-typed columns are
            // filled afterwards by the switches below, because a V9 enum value cannot be assigned
            // to a V10 enum property directly.
            foreach (global::Draritix.Producer.Control.RepositoryV9.iea_blocks_v iea_blocks_item in pInstalledEditionInMemoryDatabaseV9.blocks)
            {
                // blk_id and blk_id_anchor_to are both copied verbatim. Because every block keeps
                // its id, anchor references between blocks stay valid without any remapping pass.
                iea_blocks_v iea_blocks = new iea_blocks_v
                    {
                        blk_id = iea_blocks_item.blk_id,
                        mdl_id = iea_blocks_item.mdl_id,
                        blk_code = iea_blocks_item.blk_code,
                        blk_label_singular = iea_blocks_item.blk_label_singular,
                        blk_label_plural = iea_blocks_item.blk_label_plural,
                        blk_download_order = iea_blocks_item.blk_download_order,
                        blk_upload_order = iea_blocks_item.blk_upload_order,
                        blk_select_business_object = iea_blocks_item.blk_select_business_object,
                        blk_select_clause = iea_blocks_item.blk_select_clause,
                        blk_select_filter_clause = iea_blocks_item.blk_select_filter_clause,
                        blk_select_ordering_clause = iea_blocks_item.blk_select_ordering_clause,
                        blk_primary_key_expression = iea_blocks_item.blk_primary_key_expression,
                        blk_transaction_expression = iea_blocks_item.blk_transaction_expression,
                        blk_layout_range = iea_blocks_item.blk_layout_range,
                        blk_active_flag = iea_blocks_item.blk_active_flag,
                        blk_allow_insert_flag = iea_blocks_item.blk_allow_insert_flag,
                        blk_allow_update_flag = iea_blocks_item.blk_allow_update_flag,
                        blk_allow_delete_flag = iea_blocks_item.blk_allow_delete_flag,
                        blk_fixed_position = iea_blocks_item.blk_fixed_position,
                        blk_start_position_x = iea_blocks_item.blk_start_position_x,
                        blk_start_position_y = iea_blocks_item.blk_start_position_y,
                        blk_start_position_z = iea_blocks_item.blk_start_position_z,
                        blk_id_anchor_to = iea_blocks_item.blk_id_anchor_to,
                        blk_anchor_offset_x = iea_blocks_item.blk_anchor_offset_x,
                        blk_anchor_offset_y = iea_blocks_item.blk_anchor_offset_y,
                        blk_anchor_offset_z = iea_blocks_item.blk_anchor_offset_z,
                        blk_constrain_min_x = iea_blocks_item.blk_constrain_min_x,
                        blk_constrain_max_x = iea_blocks_item.blk_constrain_max_x,
                        blk_constrain_min_y = iea_blocks_item.blk_constrain_min_y,
                        blk_constrain_max_y = iea_blocks_item.blk_constrain_max_y,
                        blk_constrain_min_z = iea_blocks_item.blk_constrain_min_z,
                        blk_constrain_max_z = iea_blocks_item.blk_constrain_max_z,
                        blk_border_width_left = iea_blocks_item.blk_border_width_left,
                        blk_border_width_right = iea_blocks_item.blk_border_width_right,
                        blk_border_width_top = iea_blocks_item.blk_border_width_top,
                        blk_border_width_bottom = iea_blocks_item.blk_border_width_bottom,
                        blk_border_width_front = iea_blocks_item.blk_border_width_front,
                        blk_border_width_behind = iea_blocks_item.blk_border_width_behind,
                        blk_comment = iea_blocks_item.blk_comment,
                        blk_named_range_data = iea_blocks_item.blk_named_range_data,
                        blk_named_range_border = iea_blocks_item.blk_named_range_border,
                        blk_last_transaction_seen = iea_blocks_item.blk_last_transaction_seen,
                        blk_current_min_x = iea_blocks_item.blk_current_min_x,
                        blk_current_max_x = iea_blocks_item.blk_current_max_x,
                        blk_current_min_y = iea_blocks_item.blk_current_min_y,
                        blk_current_max_y = iea_blocks_item.blk_current_max_y,
                        blk_current_min_z = iea_blocks_item.blk_current_min_z,
                        blk_current_max_z = iea_blocks_item.blk_current_max_z,
                        blk_has_done_layout = iea_blocks_item.blk_has_done_layout
                    };

                // Matching by member name, not by casting the numeric value, means the mapping
                // stays correct even if the two enums number their members differently. A V9 value
                // with no case here leaves blk_repeat_columns_along at whatever the new object
                // already holds, rather than raising an error.
                switch (iea_blocks_item.blk_repeat_columns_along)
                {
                    case global::Draritix.Producer.Control.RepositoryV9.iea_blocks_vBlk_repeat_columns_along.DONOTREPEAT:
                        iea_blocks.blk_repeat_columns_along = iea_blocks_vBlk_repeat_columns_along.DONOTREPEAT;
                        break;
                    case global::Draritix.Producer.Control.RepositoryV9.iea_blocks_vBlk_repeat_columns_along.BLOCKMINX:
                        iea_blocks.blk_repeat_columns_along = iea_blocks_vBlk_repeat_columns_along.BLOCKMINX;
                        break;
                    case global::Draritix.Producer.Control.RepositoryV9.iea_blocks_vBlk_repeat_columns_along.BLOCKMAXX:
                        iea_blocks.blk_repeat_columns_along = iea_blocks_vBlk_repeat_columns_along.BLOCKMAXX;
                        break;
                }


                // Same name-for-name translation for the column repeat direction. For example, a
                // V9 DECREASING becomes V10 DECREASING, and only INCREASING and DECREASING are
                // recognised; anything else leaves the target property untouched.
                switch (iea_blocks_item.blk_repeat_columns_direction)
                {
                    case global::Draritix.Producer.Control.RepositoryV9.iea_blocks_vBlk_repeat_columns_direction.INCREASING:
                        iea_blocks.blk_repeat_columns_direction = iea_blocks_vBlk_repeat_columns_direction.INCREASING;
                        break;
                    case global::Draritix.Producer.Control.RepositoryV9.iea_blocks_vBlk_repeat_columns_direction.DECREASING:
                        iea_blocks.blk_repeat_columns_direction = iea_blocks_vBlk_repeat_columns_direction.DECREASING;
                        break;
                }


                // Row repetition uses its own enum with Y-axis members (BLOCKMINY, BLOCKMAXY),
                // separate from the X-axis enum used for columns. The two must not be swapped when
                // editing these mappings.
                switch (iea_blocks_item.blk_repeat_rows_along)
                {
                    case global::Draritix.Producer.Control.RepositoryV9.iea_blocks_vBlk_repeat_rows_along.DONOTREPEAT:
                        iea_blocks.blk_repeat_rows_along = iea_blocks_vBlk_repeat_rows_along.DONOTREPEAT;
                        break;
                    case global::Draritix.Producer.Control.RepositoryV9.iea_blocks_vBlk_repeat_rows_along.BLOCKMINY:
                        iea_blocks.blk_repeat_rows_along = iea_blocks_vBlk_repeat_rows_along.BLOCKMINY;
                        break;
                    case global::Draritix.Producer.Control.RepositoryV9.iea_blocks_vBlk_repeat_rows_along.BLOCKMAXY:
                        iea_blocks.blk_repeat_rows_along = iea_blocks_vBlk_repeat_rows_along.BLOCKMAXY;
                        break;
                }


                // Row repeat direction is mapped exactly like the column direction above. An
                // unmatched value again leaves the V10 property as initialised.
                switch (iea_blocks_item.blk_repeat_rows_direction)
                {
                    case global::Draritix.Producer.Control.RepositoryV9.iea_blocks_vBlk_repeat_rows_direction.INCREASING:
                        iea_blocks.blk_repeat_rows_direction = iea_blocks_vBlk_repeat_rows_direction.INCREASING;
                        break;
                    case global::Draritix.Producer.Control.RepositoryV9.iea_blocks_vBlk_repeat_rows_direction.DECREASING:
                        iea_blocks.blk_repeat_rows_direction = iea_blocks_vBlk_repeat_rows_direction.DECREASING;
                        break;
                }

                // The anchor corner is mapped across all nine listed members: the centre plus the
                // eight compass points. A value outside these reaches the explicit default branch,
                // which does nothing, so the property keeps the value it already had on the new
                // object.
                switch (iea_blocks_item.blk_anchor_to_corner)
                {
                    case global::Draritix.Producer.Control.RepositoryV9.iea_blocks_vBlk_anchor_to_corner.blk_c_anchor:
                        iea_blocks.blk_anchor_to_corner = iea_blocks_vBlk_anchor_to_corner.blk_c_anchor;
                        break;
                    case global::Draritix.Producer.Control.RepositoryV9.iea_blocks_vBlk_anchor_to_corner.blk_e_anchor:
                        iea_blocks.blk_anchor_to_corner = iea_blocks_vBlk_anchor_to_corner.blk_e_anchor;
                        break;
                    case global::Draritix.Producer.Control.RepositoryV9.iea_blocks_vBlk_anchor_to_corner.blk_ne_anchor:
                        iea_blocks.blk_anchor_to_corner = iea_blocks_vBlk_anchor_to_corner.blk_ne_anchor;
                        break;
                    case global::Draritix.Producer.Control.RepositoryV9.iea_blocks_vBlk_anchor_to_corner.blk_n_anchor:
                        iea_blocks.blk_anchor_to_corner = iea_blocks_vBlk_anchor_to_corner.blk_n_anchor;
                        break;
                    case global::Draritix.Producer.Control.RepositoryV9.iea_blocks_vBlk_anchor_to_corner.blk_nw_anchor:
                        iea_blocks.blk_anchor_to_corner = iea_blocks_vBlk_anchor_to_corner.blk_nw_anchor;
                        break;
                    case global::Draritix.Producer.Control.RepositoryV9.iea_blocks_vBlk_anchor_to_corner.blk_s_anchor:
                        iea_blocks.blk_anchor_to_corner = iea_blocks_vBlk_anchor_to_corner.blk_s_anchor;
                        break;
                    case global::Draritix.Producer.Control.RepositoryV9.iea_blocks_vBlk_anchor_to_corner.blk_se_anchor:
                        iea_blocks.blk_anchor_to_corner = iea_blocks_vBlk_anchor_to_corner.blk_se_anchor;
                        break;
                    case global::Draritix.Producer.Control.RepositoryV9.iea_blocks_vBlk_anchor_to_corner.blk_sw_anchor:
                        iea_blocks.blk_anchor_to_corner = iea_blocks_vBlk_anchor_to_corner.blk_sw_anchor;
                        break;
                    case global::Draritix.Producer.Control.RepositoryV9.iea_blocks_vBlk_anchor_to_corner.blk_w_anchor:
                        iea_blocks.blk_anchor_to_corner = iea_blocks_vBlk_anchor_to_corner.blk_w_anchor;
                        break;
                    default:
                        break;

                }

                // The block is added only after every enum switch has run, so the row is complete
                // by the time it enters the V10 collection.
                iea_database.blocks.Add(
                    iea_blocks
                );
            }

            // Fields have no enum columns in this conversion, so each row is a direct copy. The
            // fid_id and blk_id values are preserved, which keeps each field attached to its block
            // and lets changed-field rows still point to it.
            foreach (global::Draritix.Producer.Control.RepositoryV9.iea_fields_v iea_fields_item in pInstalledEditionInMemoryDatabaseV9.fields)
            {
                iea_database.fields.Add(
                    new iea_fields_v
                    {
                        fid_id = iea_fields_item.fid_id,
                        blk_id = iea_fields_item.blk_id,
                        fid_name = iea_fields_item.fid_name,
                        fid_internal_datatype = iea_fields_item.fid_internal_datatype,
                        fid_sync_back_flag = iea_fields_item.fid_sync_back_flag,
                        fid_expression_flag = iea_fields_item.fid_expression_flag,
                        fid_read_only_flag = iea_fields_item.fid_read_only_flag,
                        fid_default_value = iea_fields_item.fid_default_value,
                        fid_sorting_order = iea_fields_item.fid_sorting_order,
                        fid_list_source = iea_fields_item.fid_list_source,
                        fid_list_code_field = iea_fields_item.fid_list_code_field,
                        fid_list_value_field = iea_fields_item.fid_list_value_field,
                        fid_replace_column_expressions_flag = iea_fields_item.fid_replace_column_expressions_flag,
                        fid_expression_sync_back_field = iea_fields_item.fid_expression_sync_back_field,
                        fid_precision = iea_fields_item.fid_precision,
                        fid_scale = iea_fields_item.fid_scale,
                        fid_max_length = iea_fields_item.fid_max_length,
                        fid_expression = iea_fields_item.fid_expression
                    }
                );
            }

            // Pending changes copy their identifiers, sequence, key value and the first/last
            // change audit columns directly. Only pce_action needs translation, and that happens
            // after construction.
            foreach (global::Draritix.Producer.Control.RepositoryV9.iea_pending_changes_v iea_pending_changes_item in pInstalledEditionInMemoryDatabaseV9.pending_changes)
            {
                // pce_id is kept so that changed-field rows, which reference a pending change
                // through pce_id, still match after migration.
                iea_pending_changes_v iea_pending_changes = new iea_pending_changes_v
                    {
                        pce_id = iea_pending_changes_item.pce_id,
                        pce_seq = iea_pending_changes_item.pce_seq,
                        blk_id = iea_pending_changes_item.blk_id,
                        pce_pk_value = iea_pending_changes_item.pce_pk_value,
                        pce_transaction_last_updated = iea_pending_changes_item.pce_transaction_last_updated,
                        pce_first_date_of_change = iea_pending_changes_item.pce_first_date_of_change,
                        pce_first_changed_by = iea_pending_changes_item.pce_first_changed_by,
                        pce_first_changed_on = iea_pending_changes_item.pce_first_changed_on,
                        pce_last_date_of_change = iea_pending_changes_item.pce_last_date_of_change,
                        pce_last_changed_by = iea_pending_changes_item.pce_last_changed_by,
                        pce_last_changed_on = iea_pending_changes_item.pce_last_changed_on
                    };

                // CHANGED, DELETED and NEW map to the same-named V10 members. Any other V9 value
                // leaves pce_action as the new object holds it, since this switch has no default
                // branch.
                switch (iea_pending_changes_item.pce_action)
                {
                    case global::Draritix.Producer.Control.RepositoryV9.iea_pending_changes_vPce_action.CHANGED:
                        iea_pending_changes.pce_action = iea_pending_changes_vPce_action.CHANGED;
                        break;
                    case global::Draritix.Producer.Control.RepositoryV9.iea_pending_changes_vPce_action.DELETED:
                        iea_pending_changes.pce_action = iea_pending_changes_vPce_action.DELETED;
                        break;
                    case global::Draritix.Producer.Control.RepositoryV9.iea_pending_changes_vPce_action.NEW:
                        iea_pending_changes.pce_action = iea_pending_changes_vPce_action.NEW;
                        break;
                }

                // Pending change rows are added in source order, after their action has been set.
                iea_database.pending_changes.Add(
                    iea_pending_changes
                );
            }

            // Changed-field rows are plain copies of their id, foreign keys and old/new values.
            // Both fid_id and pce_id are copied as they are, and this relies on the field and
            // pending-change tables above having kept their ids.
            foreach (global::Draritix.Producer.Control.RepositoryV9.iea_changed_fields_v iea_changed_fields_item in pInstalledEditionInMemoryDatabaseV9.changed_fields)
            {
                iea_database.changed_fields.Add(
                    new iea_changed_fields_v
                    {
                        cfd_id = iea_changed_fields_item.cfd_id,
                        fid_id = iea_changed_fields_item.fid_id,
                        pce_id = iea_changed_fields_item.pce_id,
                        cfd_old_value = iea_changed_fields_item.cfd_old_value,
                        cfd_new_value = iea_changed_fields_item.cfd_new_value
                    }
                );
            }

            // Parameters copy code, description and both default and current values unchanged. The
            // current value carries over, so any value entered under V9 is still present after
            // migration.
            foreach (global::Draritix.Producer.Control.RepositoryV9.iea_parameters_v iea_parameters_item in pInstalledEditionInMemoryDatabaseV9.parameters)
            {
                iea_database.parameters.Add(
                    new iea_parameters_v
                    {
                        prr_id = iea_parameters_item.prr_id,
                        mdl_id = iea_parameters_item.mdl_id,
                        prr_code = iea_parameters_item.prr_code,
                        prr_description = iea_parameters_item.prr_description,
                        prr_default_value = iea_parameters_item.prr_default_value,
                        prr_current_value = iea_parameters_item.prr_current_value
                    }
                );
            }

            // Each hook is converted in three steps. First its language is mapped into a local,
            // then the V10 row is built, and finally its content is decompressed when there is
            // any.
            foreach (global::Draritix.Producer.Control.RepositoryV9.iea_hooks_v iea_hooks_item in pInstalledEditionInMemoryDatabaseV9.hooks)
            {
                // The local is nullable so the switch can express "no recognised language" as
                // null, and so it can be assigned inline in the initializer below.
                iea_hooks_vHok_language? eLanguage;

                // Only CSHARP, EJS and JAVASCRIPT_ES5 are recognised. For example, V9 EJS becomes
                // V10 EJS. Any other value goes to the default branch, which gives null, and a
                // null V9 language (if the V9 property is nullable) also reaches the default
                // branch and stays null.
                switch (iea_hooks_item.hok_language)
                {
                    case global::Draritix.Producer.Control.RepositoryV9.iea_hooks_vHok_language.CSHARP:
                        eLanguage = iea_hooks_vHok_language.CSHARP;
                        break;
                    case global::Draritix.Producer.Control.RepositoryV9.iea_hooks_vHok_language.EJS:
                        eLanguage = iea_hooks_vHok_language.EJS;
                        break;
                    case global::Draritix.Producer.Control.RepositoryV9.iea_hooks_vHok_language.JAVASCRIPT_ES5:
                        eLanguage = iea_hooks_vHok_language.JAVASCRIPT_ES5;
                        break;
                    // Unlike the block and pending-change switches, this one always assigns the
                    // local, so the V10 hok_language is null rather than left at an initial value
                    // when nothing matches.
                    default:
                        eLanguage = null;
                        break;
                }

                // Every other hook column is copied from the V9 row as is. hok_content at this
                // point still holds the V9 bytes; it is replaced by the decompressed bytes below
                // when it has any.
                iea_hooks_v iea_hooks = new iea_hooks_v
                    {
                        hok_id = iea_hooks_item.hok_id,
                        mdl_id = iea_hooks_item.mdl_id,
                        hok_code = iea_hooks_item.hok_code,
                        hok_load_order = iea_hooks_item.hok_load_order,
                        hok_active_flag = iea_hooks_item.hok_active_flag,
                        hok_description = iea_hooks_item.hok_description,
                        hok_language = eLanguage,
                        hok_definition = iea_hooks_item.hok_definition,
                        hok_location_url = iea_hooks_item.hok_location_url,
                        hok_checksum = iea_hooks_item.hok_checksum,
                        hok_content = iea_hooks_item.hok_content,
                        hok_comment = iea_hooks_item.hok_comment,
                        hok_file_size_bytes = iea_hooks_item.hok_file_size_bytes,
                        hok_load_always_from_remote = false
                    };

                // Both the null check and the length check are needed. A null or zero-length
                // content array skips decompression and passes through unchanged, so hooks without
                // stored content stay that way in V10.
                if (iea_hooks.hok_content != null && iea_hooks.hok_content.Length != 0)
                {

                    // The V9 bytes are passed to CompressionUtility.DecompressBytes and the
                    // returned array replaces hok_content, so the V10 row holds the decompressed
                    // content. If decompression throws, the exception ends the whole conversion,
                    // and no database is returned.
                    iea_hooks.hok_content = CompressionUtility.DecompressBytes(
                        pResourceContext,
                        pExecutionOptions,
                        iea_hooks.hok_content
                    );
                }

                // The hook is added only after its content has been decompressed, so the
                // collection never holds a half-converted hook.
                iea_database.hooks.Add(
                    iea_hooks
                );
            }

            // The result holds one V10 row for each V9 row in every table converted above. Ids are
            // unchanged, and the V9 database can be discarded by the caller once this returns.
            return iea_database;
        }
        #endregion
    }
}
