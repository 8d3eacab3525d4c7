/*
 * Converts an in-memory repository dataset forward one schema version at a time: 13 to 14, 14 to
 * 15, and 15 to 16. Each method creates an empty destination dataset and walks the seven source
 * collections in a fixed order: models, blocks, fields, pending changes, changed fields,
 * parameters and hooks. For each source row it builds one new target row and appends it, so
 * counts, order and id values carry over unchanged. The 13-to-14 step assigns every member by
 * hand, maps enums by name and fills new members with fixed values. The later steps delegate to
 * ShallowCopyProperties and patch only what that copy cannot supply. Each method returns the exact
 * type the next one accepts.
 */
using System.Collections.Generic;
using System.Linq;

using Draritix.Control;
using Draritix.Data;
using Draritix.Producer.Data;
using Draritix.Producer.Load;
using Draritix.Producer.Wizard.ExcelDataWriter;
using Draritix.Producer.Wizard.Model;
using HlpMsg = Draritix.Producer.Control.MessagesHelp;
using SysApp = Draritix.Producer.Sys.Application;
using SysFrmWrk = Draritix.Producer.Sys.Framework;
using SysLog = Draritix.Producer.Sys.Logging;
using SysMsg = Draritix.Producer.Sys.Messages;
using SysSec = Draritix.Producer.Sys.Security;
using SysWb = Draritix.Producer.Sys.WorkBook;
using SysWs = Draritix.Producer.Sys.WorkSheet;

using Draritix.Basics;
using Draritix.Producer.ExcelProvider;
using Draritix.Producer.Control.RepositoryV13;
using Draritix.Producer.Control.RepositoryV14;
using Draritix.Producer.Control.RepositoryV15;
using Draritix.Producer.Control.Tokens;
using Draritix.Producer.Control.Repository;
using Draritix.Producer.Messages;
using Draritix.Producer.Security;

namespace Draritix.Producer.Control
{
  /// <summary>
  /// Functions to migrate between versions of the repository.
  /// </summary>
  public static partial class RepositoryMigration
  {
    /// <summary>
    /// Converts dataset for repository version 13 to version 14.
    /// </summary>
    /// <param name="globalState">Global state.</param>
    /// <param name="executionOptions">Execution options.</param>
    /// <param name="databaseDataSet">Source dataset from repository version 13.</param>
    /// <returns>Converted dataset with repository version 14.</returns>
    private static Producer.Control.RepositoryV14.iea_database_v Upgrade14From13(GlobalState globalState, ExecutionOptions executionOptions, Producer.Control.RepositoryV13.iea_database_v databaseDataSet)
    {
      // The input dataset is only read here; every row in the result is a newly constructed V14
      // object appended to this destination, and this object is the return value.
      var destinationDataSet = new Producer.Control.RepositoryV14.iea_database_v();

      // Rows are appended in source order and keep their original ids, so mdl_id references from
      // blocks, parameters and hooks still point at the right model in the V14 dataset.
      foreach (var iea_models_v in databaseDataSet.models)
      {
        // Each model row is rebuilt member by member rather than cloned, because the V13 and V14
        // row classes are distinct types.
        var targetModels = new Producer.Control.RepositoryV14.iea_models_v();

        // Primary keys are copied verbatim with no renumbering; a model with mdl_id 5 in V13 is
        // still 5 in V14, which keeps every foreign key below valid.
        targetModels.mdl_id = iea_models_v.mdl_id;
        targetModels.mdl_code = iea_models_v.mdl_code;
        targetModels.mdl_name = iea_models_v.mdl_name;
        targetModels.mdl_version = iea_models_v.mdl_version;
        targetModels.mdl_description = iea_models_v.mdl_description;
        targetModels.mdl_copyright = iea_models_v.mdl_copyright;
        targetModels.mdl_comment = iea_models_v.mdl_comment;
        targetModels.mdl_company = iea_models_v.mdl_company;
        targetModels.mdl_author = iea_models_v.mdl_author;
        targetModels.mdl_password_access = iea_models_v.mdl_password_access;
        // No source value is read for mdl_instructions, so every model migrated from V13 starts
        // with null instructions regardless of its other content.
        targetModels.mdl_instructions = null;
        targetModels.mdl_password_edit_model = iea_models_v.mdl_password_edit_model;
        targetModels.mdl_allow_changes_outside_blocks_flag = iea_models_v.mdl_allow_changes_outside_blocks_flag;
        targetModels.mdl_date_last_downloaded = iea_models_v.mdl_date_last_downloaded;
        targetModels.mdl_date_last_uploaded = iea_models_v.mdl_date_last_uploaded;
        targetModels.mdl_last_opened_by = iea_models_v.mdl_last_opened_by;
        targetModels.mdl_last_opened_on = iea_models_v.mdl_last_opened_on;
        targetModels.mdl_date_last_opened = iea_models_v.mdl_date_last_opened;
        targetModels.mdl_last_updated_by = iea_models_v.mdl_last_updated_by;
        targetModels.mdl_last_updated_on = iea_models_v.mdl_last_updated_on;
        targetModels.mdl_date_last_updated = iea_models_v.mdl_date_last_updated;
        targetModels.mdl_already_asked_for_parameters_flag = iea_models_v.mdl_already_asked_for_parameters_flag;
        targetModels.mdl_last_connection_name = iea_models_v.mdl_last_connection_name;

        // A model is only added after all its members are set, so a partially filled row never
        // reaches the destination collection.
        destinationDataSet.models.Add(targetModels);
      }

      // Blocks keep blk_id and mdl_id, so fields and pending changes that reference a block by
      // blk_id resolve to the same block after migration.
      foreach (var iea_blocks_v in databaseDataSet.blocks)
      {
        var targetBlocks = new Producer.Control.RepositoryV14.iea_blocks_v();

        targetBlocks.blk_id = iea_blocks_v.blk_id;
        targetBlocks.mdl_id = iea_blocks_v.mdl_id;
        targetBlocks.blk_code = iea_blocks_v.blk_code;
        targetBlocks.blk_label_singular = iea_blocks_v.blk_label_singular;
        targetBlocks.blk_label_plural = iea_blocks_v.blk_label_plural;
        targetBlocks.blk_download_order = iea_blocks_v.blk_download_order;
        targetBlocks.blk_upload_order = iea_blocks_v.blk_upload_order;
        targetBlocks.blk_select_business_object = iea_blocks_v.blk_select_business_object;
        targetBlocks.blk_select_clause = iea_blocks_v.blk_select_clause;
        targetBlocks.blk_select_filter_clause = iea_blocks_v.blk_select_filter_clause;
        targetBlocks.blk_select_ordering_clause = iea_blocks_v.blk_select_ordering_clause;
        targetBlocks.blk_sql_statement = iea_blocks_v.blk_sql_statement;
        targetBlocks.blk_primary_key_expression = iea_blocks_v.blk_primary_key_expression;
        targetBlocks.blk_transaction_expression = iea_blocks_v.blk_transaction_expression;
        targetBlocks.blk_layout_range = iea_blocks_v.blk_layout_range;
        // Enums from the two versions are separate types, so each is mapped by matching member
        // names: Right becomes Right, None becomes None. A source value outside the listed cases
        // matches nothing, and the target keeps whatever value a newly constructed V14 row holds.
        switch (iea_blocks_v.blk_repeat_columns_along)
        {
          case RepositoryV13.iea_blocks_vBlk_repeat_columns_along.All:
            targetBlocks.blk_repeat_columns_along = RepositoryV14.iea_blocks_vBlk_repeat_columns_along.All;
          break;
          case RepositoryV13.iea_blocks_vBlk_repeat_columns_along.Right:
            targetBlocks.blk_repeat_columns_along = RepositoryV14.iea_blocks_vBlk_repeat_columns_along.Right;
          break;
          case RepositoryV13.iea_blocks_vBlk_repeat_columns_along.None:
            targetBlocks.blk_repeat_columns_along = RepositoryV14.iea_blocks_vBlk_repeat_columns_along.None;
          break;
        }
        // Only Rows and Columns are mapped for the column repeat direction; any other value leaves
        // the target at its constructed value.
        switch (iea_blocks_v.blk_repeat_columns_direction)
        {
          case RepositoryV13.iea_blocks_vBlk_repeat_columns_direction.Rows:
            targetBlocks.blk_repeat_columns_direction = RepositoryV14.iea_blocks_vBlk_repeat_columns_direction.Rows;
          break;
          case RepositoryV13.iea_blocks_vBlk_repeat_columns_direction.Columns:
            targetBlocks.blk_repeat_columns_direction = RepositoryV14.iea_blocks_vBlk_repeat_columns_direction.Columns;
          break;
        }
        // Same name-for-name mapping as the column settings, with Down taking the place of Right
        // among the three accepted values.
        switch (iea_blocks_v.blk_repeat_rows_along)
        {
          case RepositoryV13.iea_blocks_vBlk_repeat_rows_along.All:
            targetBlocks.blk_repeat_rows_along = RepositoryV14.iea_blocks_vBlk_repeat_rows_along.All;
          break;
          case RepositoryV13.iea_blocks_vBlk_repeat_rows_along.Down:
            targetBlocks.blk_repeat_rows_along = RepositoryV14.iea_blocks_vBlk_repeat_rows_along.Down;
          break;
          case RepositoryV13.iea_blocks_vBlk_repeat_rows_along.None:
            targetBlocks.blk_repeat_rows_along = RepositoryV14.iea_blocks_vBlk_repeat_rows_along.None;
          break;
        }
        // Row repeat direction has the same two cases as the column direction, and the same rule
        // applies to unmatched values.
        switch (iea_blocks_v.blk_repeat_rows_direction)
        {
          case RepositoryV13.iea_blocks_vBlk_repeat_rows_direction.Rows:
            targetBlocks.blk_repeat_rows_direction = RepositoryV14.iea_blocks_vBlk_repeat_rows_direction.Rows;
          break;
          case RepositoryV13.iea_blocks_vBlk_repeat_rows_direction.Columns:
            targetBlocks.blk_repeat_rows_direction = RepositoryV14.iea_blocks_vBlk_repeat_rows_direction.Columns;
          break;
        }
        targetBlocks.blk_active_flag = iea_blocks_v.blk_active_flag;
        targetBlocks.blk_allow_insert_flag = iea_blocks_v.blk_allow_insert_flag;
        targetBlocks.blk_allow_update_flag = iea_blocks_v.blk_allow_update_flag;
        targetBlocks.blk_allow_delete_flag = iea_blocks_v.blk_allow_delete_flag;
        targetBlocks.blk_fixed_position = iea_blocks_v.blk_fixed_position;
        targetBlocks.blk_start_position_x = iea_blocks_v.blk_start_position_x;
        targetBlocks.blk_start_position_y = iea_blocks_v.blk_start_position_y;
        targetBlocks.blk_start_position_z = iea_blocks_v.blk_start_position_z;
        // The anchor reference is another block's blk_id; it stays valid because every block keeps
        // its id in this pass.
        targetBlocks.blk_id_anchor_to = iea_blocks_v.blk_id_anchor_to;
        // The anchor corner is optional: when the source has null the switch is skipped and the
        // target property is never assigned, so a block without a corner stays without one.
        if (iea_blocks_v.blk_anchor_to_corner != null)
        {
          // All eight corners, four front and four behind, are mapped by name; a value that
          // matches no case leaves the target unassigned.
          switch (iea_blocks_v.blk_anchor_to_corner)
          {
            case RepositoryV13.iea_blocks_vBlk_anchor_to_corner.RightTop:
              targetBlocks.blk_anchor_to_corner = RepositoryV14.iea_blocks_vBlk_anchor_to_corner.RightTop;
            break;
            case RepositoryV13.iea_blocks_vBlk_anchor_to_corner.RightBottom:
              targetBlocks.blk_anchor_to_corner = RepositoryV14.iea_blocks_vBlk_anchor_to_corner.RightBottom;
            break;
            case RepositoryV13.iea_blocks_vBlk_anchor_to_corner.LeftBottom:
              targetBlocks.blk_anchor_to_corner = RepositoryV14.iea_blocks_vBlk_anchor_to_corner.LeftBottom;
            break;
            case RepositoryV13.iea_blocks_vBlk_anchor_to_corner.LeftTop:
              targetBlocks.blk_anchor_to_corner = RepositoryV14.iea_blocks_vBlk_anchor_to_corner.LeftTop;
            break;
            case RepositoryV13.iea_blocks_vBlk_anchor_to_corner.BehindRightTop:
              targetBlocks.blk_anchor_to_corner = RepositoryV14.iea_blocks_vBlk_anchor_to_corner.BehindRightTop;
            break;
            case RepositoryV13.iea_blocks_vBlk_anchor_to_corner.BehindRightBottom:
              targetBlocks.blk_anchor_to_corner = RepositoryV14.iea_blocks_vBlk_anchor_to_corner.BehindRightBottom;
            break;
            case RepositoryV13.iea_blocks_vBlk_anchor_to_corner.BehindLeftBottom:
              targetBlocks.blk_anchor_to_corner = RepositoryV14.iea_blocks_vBlk_anchor_to_corner.BehindLeftBottom;
            break;
            case RepositoryV13.iea_blocks_vBlk_anchor_to_corner.BehindLeftTop:
              targetBlocks.blk_anchor_to_corner = RepositoryV14.iea_blocks_vBlk_anchor_to_corner.BehindLeftTop;
            break;
          }
        }
        // Offsets, constraints, borders, named ranges and current extents are copied unchanged, so
        // layout positions computed under V13 remain in effect.
        targetBlocks.blk_anchor_offset_x = iea_blocks_v.blk_anchor_offset_x;
        targetBlocks.blk_anchor_offset_y = iea_blocks_v.blk_anchor_offset_y;
        targetBlocks.blk_anchor_offset_z = iea_blocks_v.blk_anchor_offset_z;
        targetBlocks.blk_constrain_min_x = iea_blocks_v.blk_constrain_min_x;
        targetBlocks.blk_constrain_max_x = iea_blocks_v.blk_constrain_max_x;
        targetBlocks.blk_constrain_min_y = iea_blocks_v.blk_constrain_min_y;
        targetBlocks.blk_constrain_max_y = iea_blocks_v.blk_constrain_max_y;
        targetBlocks.blk_constrain_min_z = iea_blocks_v.blk_constrain_min_z;
        targetBlocks.blk_constrain_max_z = iea_blocks_v.blk_constrain_max_z;
        targetBlocks.blk_border_width_left = iea_blocks_v.blk_border_width_left;
        targetBlocks.blk_border_width_right = iea_blocks_v.blk_border_width_right;
        targetBlocks.blk_border_width_top = iea_blocks_v.blk_border_width_top;
        targetBlocks.blk_border_width_bottom = iea_blocks_v.blk_border_width_bottom;
        targetBlocks.blk_border_width_front = iea_blocks_v.blk_border_width_front;
        targetBlocks.blk_border_width_behind = iea_blocks_v.blk_border_width_behind;
        targetBlocks.blk_comment = iea_blocks_v.blk_comment;
        targetBlocks.blk_named_range_data = iea_blocks_v.blk_named_range_data;
        targetBlocks.blk_named_range_border = iea_blocks_v.blk_named_range_border;
        targetBlocks.blk_last_transaction_seen = iea_blocks_v.blk_last_transaction_seen;
        targetBlocks.blk_current_min_x = iea_blocks_v.blk_current_min_x;
        targetBlocks.blk_current_max_x = iea_blocks_v.blk_current_max_x;
        targetBlocks.blk_current_min_y = iea_blocks_v.blk_current_min_y;
        targetBlocks.blk_current_max_y = iea_blocks_v.blk_current_max_y;
        targetBlocks.blk_current_min_z = iea_blocks_v.blk_current_min_z;
        targetBlocks.blk_current_max_z = iea_blocks_v.blk_current_max_z;
        targetBlocks.blk_has_done_layout = iea_blocks_v.blk_has_done_layout;
        // V13 blocks carry no statistics, so every counter and timing total, minimum and maximum
        // starts at 0 for each migrated block, whatever its past downloads and uploads.
        targetBlocks.blk_stat_downloads_success = 0L;
        targetBlocks.blk_stat_uploads_success = 0L;
        targetBlocks.blk_stat_downloads_total = 0L;
        targetBlocks.blk_stat_uploads_total = 0L;
        targetBlocks.blk_stat_rows_downloaded = 0L;
        targetBlocks.blk_stat_rows_uploaded = 0L;
        targetBlocks.blk_stat_time_ms_downloads_total = 0L;
        targetBlocks.blk_stat_time_ms_downloads_min = 0L;
        targetBlocks.blk_stat_time_ms_downloads_max = 0L;
        targetBlocks.blk_stat_time_ms_uploads_total = 0L;
        targetBlocks.blk_stat_time_ms_uploads_min = 0L;
        targetBlocks.blk_stat_time_ms_uploads_max = 0L;

        // Each block is appended only after its statistics are zeroed, so no V14 block from this
        // pass carries a missing counter.
        destinationDataSet.blocks.Add(targetBlocks);
      }

      // Fields keep fid_id and blk_id, so changed_fields rows that reference a field by fid_id
      // still resolve after the migration.
      foreach (var iea_fields_v in databaseDataSet.fields)
      {
        var targetFields = new Producer.Control.RepositoryV14.iea_fields_v();

        targetFields.fid_id = iea_fields_v.fid_id;
        targetFields.blk_id = iea_fields_v.blk_id;
        targetFields.fid_name = iea_fields_v.fid_name;
        targetFields.fid_internal_datatype = iea_fields_v.fid_internal_datatype;
        targetFields.fid_sync_back_flag = iea_fields_v.fid_sync_back_flag;
        targetFields.fid_expression_flag = iea_fields_v.fid_expression_flag;
        targetFields.fid_read_only_flag = iea_fields_v.fid_read_only_flag;
        targetFields.fid_default_value = iea_fields_v.fid_default_value;
        targetFields.fid_sorting_order = iea_fields_v.fid_sorting_order;
        targetFields.fid_list_source = iea_fields_v.fid_list_source;
        targetFields.fid_list_code_field = iea_fields_v.fid_list_code_field;
        targetFields.fid_list_value_field = iea_fields_v.fid_list_value_field;
        targetFields.fid_matrix_expression_flag = iea_fields_v.fid_matrix_expression_flag;
        targetFields.fid_replace_column_expressions_flag = iea_fields_v.fid_replace_column_expressions_flag;
        targetFields.fid_expression_sync_back_field = iea_fields_v.fid_expression_sync_back_field;
        targetFields.fid_precision = iea_fields_v.fid_precision;
        targetFields.fid_scale = iea_fields_v.fid_scale;
        targetFields.fid_max_length = iea_fields_v.fid_max_length;
        targetFields.fid_expression = iea_fields_v.fid_expression;
        // The singular label is seeded from the field's name, since nothing else in the source row
        // supplies it; a field named amount gets the label amount.
        targetFields.fid_label_singular = iea_fields_v.fid_name;

        destinationDataSet.fields.Add(targetFields);
      }

      // Pending changes keep pce_id, pce_seq and blk_id, so each change stays attached to its
      // block and its changed_fields rows still find it by pce_id.
      foreach (var iea_pending_changes_v in databaseDataSet.pending_changes)
      {
        var targetPendingChanges = new Producer.Control.RepositoryV14.iea_pending_changes_v();

        targetPendingChanges.pce_id = iea_pending_changes_v.pce_id;
        targetPendingChanges.pce_seq = iea_pending_changes_v.pce_seq;
        targetPendingChanges.blk_id = iea_pending_changes_v.blk_id;
        targetPendingChanges.pce_pk_value = iea_pending_changes_v.pce_pk_value;
        targetPendingChanges.pce_transaction_last_updated = iea_pending_changes_v.pce_transaction_last_updated;
        // The action is mapped by name among Update, Insert and Delete; a value outside these
        // three leaves the target at its constructed value.
        switch (iea_pending_changes_v.pce_action)
        {
          case RepositoryV13.iea_pending_changes_vPce_action.Update:
            targetPendingChanges.pce_action = RepositoryV14.iea_pending_changes_vPce_action.Update;
          break;
          case RepositoryV13.iea_pending_changes_vPce_action.Insert:
            targetPendingChanges.pce_action = RepositoryV14.iea_pending_changes_vPce_action.Insert;
          break;
          case RepositoryV13.iea_pending_changes_vPce_action.Delete:
            targetPendingChanges.pce_action = RepositoryV14.iea_pending_changes_vPce_action.Delete;
          break;
        }
        // The first and last change timestamps and authors are copied unchanged, so the change
        // history of a pending row survives the migration.
        targetPendingChanges.pce_first_date_of_change = iea_pending_changes_v.pce_first_date_of_change;
        targetPendingChanges.pce_first_changed_by = iea_pending_changes_v.pce_first_changed_by;
        targetPendingChanges.pce_first_changed_on = iea_pending_changes_v.pce_first_changed_on;
        targetPendingChanges.pce_last_date_of_change = iea_pending_changes_v.pce_last_date_of_change;
        targetPendingChanges.pce_last_changed_by = iea_pending_changes_v.pce_last_changed_by;
        targetPendingChanges.pce_last_changed_on = iea_pending_changes_v.pce_last_changed_on;

        destinationDataSet.pending_changes.Add(targetPendingChanges);
      }

      // Changed fields tie a field (fid_id) to a pending change (pce_id); both ids are preserved
      // above, so old and new values remain linked to the right change and field.
      foreach (var iea_changed_fields_v in databaseDataSet.changed_fields)
      {
        var targetChangedFields = new Producer.Control.RepositoryV14.iea_changed_fields_v();

        targetChangedFields.cfd_id = iea_changed_fields_v.cfd_id;
        targetChangedFields.fid_id = iea_changed_fields_v.fid_id;
        targetChangedFields.pce_id = iea_changed_fields_v.pce_id;
        targetChangedFields.cfd_old_value = iea_changed_fields_v.cfd_old_value;
        targetChangedFields.cfd_new_value = iea_changed_fields_v.cfd_new_value;

        destinationDataSet.changed_fields.Add(targetChangedFields);
      }

      // Parameters keep prr_id and mdl_id, so each stays attached to its model in the V14 dataset.
      foreach (var iea_parameters_v in databaseDataSet.parameters)
      {
        var targetParameters = new Producer.Control.RepositoryV14.iea_parameters_v();

        targetParameters.prr_id = iea_parameters_v.prr_id;
        targetParameters.mdl_id = iea_parameters_v.mdl_id;
        targetParameters.prr_code = iea_parameters_v.prr_code;
        targetParameters.prr_description = iea_parameters_v.prr_description;
        targetParameters.prr_default_value = iea_parameters_v.prr_default_value;
        targetParameters.prr_display_flag = iea_parameters_v.prr_display_flag;
        targetParameters.prr_sorting_order = iea_parameters_v.prr_sorting_order;
        targetParameters.prr_current_value = iea_parameters_v.prr_current_value;
        targetParameters.prr_list_source = iea_parameters_v.prr_list_source;
        targetParameters.prr_list_code_field = iea_parameters_v.prr_list_code_field;
        targetParameters.prr_list_value_field = iea_parameters_v.prr_list_value_field;
        // No where clause is read from the source, so every migrated parameter list starts
        // unfiltered by one.
        targetParameters.prr_list_where_clause = null;
        targetParameters.prr_list_sort_expression = iea_parameters_v.prr_list_sort_expression;
        targetParameters.prr_display_flag = iea_parameters_v.prr_display_flag;
        targetParameters.prr_sorting_order = iea_parameters_v.prr_sorting_order;
        // Every parameter migrated from V13 is marked not mandatory, whatever it held before.
        targetParameters.prr_mandatory_flag = false;

        destinationDataSet.parameters.Add(targetParameters);
      }

      // Hooks keep hok_id and mdl_id, so each stays attached to the same model.
      foreach (var iea_hooks_v in databaseDataSet.hooks)
      {
        var targetHooks = new Producer.Control.RepositoryV14.iea_hooks_v();

        targetHooks.hok_id = iea_hooks_v.hok_id;
        targetHooks.mdl_id = iea_hooks_v.mdl_id;
        targetHooks.hok_code = iea_hooks_v.hok_code;
        targetHooks.hok_load_order = iea_hooks_v.hok_load_order;
        targetHooks.hok_active_flag = iea_hooks_v.hok_active_flag;
        targetHooks.hok_description = iea_hooks_v.hok_description;
        // The hook language is optional: a null source skips the mapping, and the target language
        // is never assigned.
        if (iea_hooks_v.hok_language != null)
        {
          // Only CS and VB are mapped; any other value leaves the target language at its
          // constructed value.
          switch (iea_hooks_v.hok_language)
          {
            case RepositoryV13.iea_hooks_vHok_language.CS:
              targetHooks.hok_language = RepositoryV14.iea_hooks_vHok_language.CS;
            break;
            case RepositoryV13.iea_hooks_vHok_language.VB:
              targetHooks.hok_language = RepositoryV14.iea_hooks_vHok_language.VB;
            break;
          }
        }
        // Definition, location, checksum, content and size are copied together, so a hook's
        // content and its checksum stay matched after migration.
        targetHooks.hok_definition = iea_hooks_v.hok_definition;
        targetHooks.hok_location_url = iea_hooks_v.hok_location_url;
        targetHooks.hok_checksum = iea_hooks_v.hok_checksum;
        targetHooks.hok_content = iea_hooks_v.hok_content;
        targetHooks.hok_comment = iea_hooks_v.hok_comment;
        targetHooks.hok_file_size_bytes = iea_hooks_v.hok_file_size_bytes;
        targetHooks.hok_load_always_from_remote = iea_hooks_v.hok_load_always_from_remote;
        targetHooks.hok_document_id = iea_hooks_v.hok_document_id;

        destinationDataSet.hooks.Add(targetHooks);
      }

      // The returned V14 dataset is exactly the input type of Upgrade15From14, so the two steps
      // can be applied one after the other.
      return destinationDataSet;
    }

    /// <summary>
    /// Converts dataset for repository version 14 to version 15.
    /// </summary>
    /// <param name="globalState">Global state.</param>
    /// <param name="executionOptions">Execution options.</param>
    /// <param name="databaseDataSet">Source dataset from repository version 14.</param>
    /// <returns>Converted dataset with repository version 15.</returns>
    private static Producer.Control.RepositoryV15.iea_database_v Upgrade15From14(GlobalState globalState, ExecutionOptions executionOptions, Producer.Control.RepositoryV14.iea_database_v databaseDataSet)
    {
      // From this step on rows are built by the generic ShallowCopyProperties helper, and only
      // members that need converting are set by hand afterwards.
      var destinationDataSet = new Producer.Control.RepositoryV15.iea_database_v();

      foreach (var iea_models_v in databaseDataSet.models)
      {
        // The helper creates the V15 row from the V14 row; globalState and executionOptions are
        // passed straight through to it, and this is the only place these parameters are used in
        // this method.
        var targetModels = Draritix.Data.ExtensionMethods.ShallowCopyProperties<Producer.Control.RepositoryV14.iea_models_v, Producer.Control.RepositoryV15.iea_models_v>(iea_models_v, globalState, executionOptions);

        destinationDataSet.models.Add(targetModels);
      }

      foreach (var iea_blocks_v in databaseDataSet.blocks)
      {
        // Any value the helper sets on a block can be overwritten below, because the assignments
        // that follow run after the copy and take precedence.
        var targetBlocks = Draritix.Data.ExtensionMethods.ShallowCopyProperties<Producer.Control.RepositoryV14.iea_blocks_v, Producer.Control.RepositoryV15.iea_blocks_v>(iea_blocks_v, globalState, executionOptions);
        // The SQL mode is derived from the statement the copy just placed on the target, so this
        // line must stay after the copy. An empty or null statement gives Expression; any text,
        // such as a select query, gives Native.
        targetBlocks.blk_sql_mode = (string.IsNullOrEmpty(targetBlocks.blk_sql_statement))
          ? RepositoryV15.iea_blocks_vBlk_sql_mode.Expression
          : RepositoryV15.iea_blocks_vBlk_sql_mode.Native;
        // In V14 the statistics are nullable, as GetValueOrDefault shows; a null counter becomes 0
        // and a stored value such as 7 stays 7, so no V15 block ends up with a missing counter.
        targetBlocks.blk_stat_downloads_success = iea_blocks_v.blk_stat_downloads_success.GetValueOrDefault(0);
        targetBlocks.blk_stat_uploads_success = iea_blocks_v.blk_stat_uploads_success.GetValueOrDefault(0);
        targetBlocks.blk_stat_downloads_total = iea_blocks_v.blk_stat_downloads_total.GetValueOrDefault(0);
        targetBlocks.blk_stat_uploads_total = iea_blocks_v.blk_stat_uploads_total.GetValueOrDefault(0);
        targetBlocks.blk_stat_rows_downloaded = iea_blocks_v.blk_stat_rows_downloaded.GetValueOrDefault(0);
        targetBlocks.blk_stat_rows_uploaded = iea_blocks_v.blk_stat_rows_uploaded.GetValueOrDefault(0);
        // The timing totals, minimums and maximums follow the same rule: a null becomes 0 and any
        // stored millisecond value is kept as it is.
        targetBlocks.blk_stat_time_ms_downloads_total = iea_blocks_v.blk_stat_time_ms_downloads_total.GetValueOrDefault(0);
        targetBlocks.blk_stat_time_ms_downloads_min = iea_blocks_v.blk_stat_time_ms_downloads_min.GetValueOrDefault(0);
        targetBlocks.blk_stat_time_ms_downloads_max = iea_blocks_v.blk_stat_time_ms_downloads_max.GetValueOrDefault(0);
        targetBlocks.blk_stat_time_ms_uploads_total = iea_blocks_v.blk_stat_time_ms_uploads_total.GetValueOrDefault(0);
        targetBlocks.blk_stat_time_ms_uploads_min = iea_blocks_v.blk_stat_time_ms_uploads_min.GetValueOrDefault(0);
        targetBlocks.blk_stat_time_ms_uploads_max = iea_blocks_v.blk_stat_time_ms_uploads_max.GetValueOrDefault(0);

        // Blocks are appended only after the mode and statistics are set, so every block in the
        // V15 result carries a derived SQL mode.
        destinationDataSet.blocks.Add(targetBlocks);
      }

      // Fields need no conversion between V14 and V15, so the helper's copy is added as is.
      foreach (var iea_fields_v in databaseDataSet.fields)
      {
        var targetFields = Draritix.Data.ExtensionMethods.ShallowCopyProperties<Producer.Control.RepositoryV14.iea_fields_v, Producer.Control.RepositoryV15.iea_fields_v>(iea_fields_v, globalState, executionOptions);

        destinationDataSet.fields.Add(targetFields);
      }

      // Pending changes are copied by the helper alone; their ids and block references are carried
      // over by that copy, with no adjustment here.
      foreach (var iea_pending_changes_v in databaseDataSet.pending_changes)
      {
        var targetPendingChanges = Draritix.Data.ExtensionMethods.ShallowCopyProperties<Producer.Control.RepositoryV14.iea_pending_changes_v, Producer.Control.RepositoryV15.iea_pending_changes_v>(iea_pending_changes_v, globalState, executionOptions);

        destinationDataSet.pending_changes.Add(targetPendingChanges);
      }

      // Changed fields are copied by the helper alone, with no member set afterwards.
      foreach (var iea_changed_fields_v in databaseDataSet.changed_fields)
      {
        var targetChangedFields = Draritix.Data.ExtensionMethods.ShallowCopyProperties<Producer.Control.RepositoryV14.iea_changed_fields_v, Producer.Control.RepositoryV15.iea_changed_fields_v>(iea_changed_fields_v, globalState, executionOptions);

        destinationDataSet.changed_fields.Add(targetChangedFields);
      }

      // Parameters are copied by the helper alone, with no member set afterwards.
      foreach (var iea_parameters_v in databaseDataSet.parameters)
      {
        var targetParameters = Draritix.Data.ExtensionMethods.ShallowCopyProperties<Producer.Control.RepositoryV14.iea_parameters_v, Producer.Control.RepositoryV15.iea_parameters_v>(iea_parameters_v, globalState, executionOptions);

        destinationDataSet.parameters.Add(targetParameters);
      }

      // Hooks are copied by the helper alone, including whatever language value the helper
      // produces.
      foreach (var iea_hooks_v in databaseDataSet.hooks)
      {
        var targetHooks = Draritix.Data.ExtensionMethods.ShallowCopyProperties<Producer.Control.RepositoryV14.iea_hooks_v, Producer.Control.RepositoryV15.iea_hooks_v>(iea_hooks_v, globalState, executionOptions);

        destinationDataSet.hooks.Add(targetHooks);
      }

      // The returned V15 dataset is the input type of Upgrade16From15.
      return destinationDataSet;
    }

    /// <summary>
    /// Converts dataset for repository version 15 to version 16.
    /// </summary>
    /// <param name="globalState">Global state.</param>
    /// <param name="executionOptions">Execution options.</param>
    /// <param name="databaseDataSet">Source dataset from repository version 15.</param>
    /// <returns>Converted dataset with repository version 16.</returns>
    private static Producer.Control.RepositoryV16.iea_database_v Upgrade16From15(GlobalState globalState, ExecutionOptions executionOptions, Producer.Control.RepositoryV15.iea_database_v databaseDataSet)
    {
      // Every collection in this step is copied only by the helper, and no member is set
      // afterwards, so any V16 member the helper does not fill keeps the value it has after
      // construction.
      var destinationDataSet = new Producer.Control.RepositoryV16.iea_database_v();

      // Collections are walked in the same order as in the earlier steps, and each target row is
      // appended in source order.
      foreach (var iea_models_v in databaseDataSet.models)
      {
        var targetModels = Draritix.Data.ExtensionMethods.ShallowCopyProperties<Producer.Control.RepositoryV15.iea_models_v, Producer.Control.RepositoryV16.iea_models_v>(iea_models_v, globalState, executionOptions);

        destinationDataSet.models.Add(targetModels);
      }

      // Unlike the 14-to-15 step, blocks get no post-copy adjustment here; the SQL mode and
      // statistics come across only through the helper.
      foreach (var iea_blocks_v in databaseDataSet.blocks)
      {
        var targetBlocks = Draritix.Data.ExtensionMethods.ShallowCopyProperties<Producer.Control.RepositoryV15.iea_blocks_v, Producer.Control.RepositoryV16.iea_blocks_v>(iea_blocks_v, globalState, executionOptions);

        destinationDataSet.blocks.Add(targetBlocks);
      }

      foreach (var iea_fields_v in databaseDataSet.fields)
      {
        var targetFields = Draritix.Data.ExtensionMethods.ShallowCopyProperties<Producer.Control.RepositoryV15.iea_fields_v, Producer.Control.RepositoryV16.iea_fields_v>(iea_fields_v, globalState, executionOptions);

        destinationDataSet.fields.Add(targetFields);
      }

      foreach (var iea_pending_changes_v in databaseDataSet.pending_changes)
      {
        var targetPendingChanges = Draritix.Data.ExtensionMethods.ShallowCopyProperties<Producer.Control.RepositoryV15.iea_pending_changes_v, Producer.Control.RepositoryV16.iea_pending_changes_v>(iea_pending_changes_v, globalState, executionOptions);

        destinationDataSet.pending_changes.Add(targetPendingChanges);
      }

      foreach (var iea_changed_fields_v in databaseDataSet.changed_fields)
      {
        var targetChangedFields = Draritix.Data.ExtensionMethods.ShallowCopyProperties<Producer.Control.RepositoryV15.iea_changed_fields_v, Producer.Control.RepositoryV16.iea_changed_fields_v>(iea_changed_fields_v, globalState, executionOptions);

        destinationDataSet.changed_fields.Add(targetChangedFields);
      }

      foreach (var iea_parameters_v in databaseDataSet.parameters)
      {
        var targetParameters = Draritix.Data.ExtensionMethods.ShallowCopyProperties<Producer.Control.RepositoryV15.iea_parameters_v, Producer.Control.RepositoryV16.iea_parameters_v>(iea_parameters_v, globalState, executionOptions);

        destinationDataSet.parameters.Add(targetParameters);
      }

      // Hooks are the last collection copied, the same as in the other two steps.
      foreach (var iea_hooks_v in databaseDataSet.hooks)
      {
        var targetHooks = Draritix.Data.ExtensionMethods.ShallowCopyProperties<Producer.Control.RepositoryV15.iea_hooks_v, Producer.Control.RepositoryV16.iea_hooks_v>(iea_hooks_v, globalState, executionOptions);

        destinationDataSet.hooks.Add(targetHooks);
      }

      // The result is the V16 dataset; this file contains no later upgrade step.
      return destinationDataSet;
    }
  }
}
