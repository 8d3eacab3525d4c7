/*
 * Builds a version-6 repository database from a version-5 one by copying it table by table:
 * models, blocks, fields, pending changes, changed fields, parameters and hooks. Each source row
 * becomes a new V6 row. Its plain columns are assigned one by one, and its enum columns are
 * translated case by case through switch statements, because the V5 and V6 enum types are separate
 * types. Every id and foreign-key column is copied unchanged, so references between the tables
 * still line up in the result. Fields also get precision, scale and max length from three locals
 * that are passed through NullableLongReset before each use.
 */
using Helpers.Conversions;

namespace Draritix.Producer.Control
{
	public partial class Utility : Draritix.Producer.Windows.Forms.UtilityBase
	{
		/// <summary>
		/// Reads the V5 database and returns a newly built V6 object whose row objects are all new.
		/// A null database fails at the first loop when database.models is read. Within each table,
		/// rows are added to the result in the order the source collection enumerates them.
		/// </summary>
		private Draritix.Producer.Control.RepositoryV6.iea_database_v ConvertDatabaseToV6(Draritix.Producer.Control.RepositoryV5.iea_database_v database)
		{
			// These locals are shared by every iteration of the fields loop and feed the V6
			// fid_precision, fid_scale and fid_max_length columns. They start as null. Each one is
			// passed by ref to NullableLongReset.ResetToNull before it is read, so a field
			// receives whatever value that call leaves in the local.
			long? precision = null;
			long? scale = null;
			long? maxLength = null;

			Draritix.Producer.Control.RepositoryV6.iea_database_v result = new Draritix.Producer.Control.RepositoryV6.iea_database_v();

			// Models are copied column for column with no transformation, so a V6 model holds
			// exactly the V5 values.
			foreach (Draritix.Producer.Control.RepositoryV5.iea_models_v oldModel in database.models)
			{
				Draritix.Producer.Control.RepositoryV6.iea_models_v newModel = new Draritix.Producer.Control.RepositoryV6.iea_models_v();

				// The id is kept verbatim because blocks, parameters and hooks point back to their
				// model through mdl_id.
				newModel.mdl_id = oldModel.mdl_id;
				newModel.mdl_code = oldModel.mdl_code;
				newModel.mdl_name = oldModel.mdl_name;
				newModel.mdl_version = oldModel.mdl_version;
				newModel.mdl_description = oldModel.mdl_description;
				newModel.mdl_copyright = oldModel.mdl_copyright;
				newModel.mdl_comment = oldModel.mdl_comment;
				newModel.mdl_company = oldModel.mdl_company;
				newModel.mdl_author = oldModel.mdl_author;
				newModel.mdl_password_access = oldModel.mdl_password_access;
				newModel.mdl_password_edit_model = oldModel.mdl_password_edit_model;
				newModel.mdl_allow_changes_outside_blocks_flag = oldModel.mdl_allow_changes_outside_blocks_flag;
				newModel.mdl_date_last_downloaded = oldModel.mdl_date_last_downloaded;
				newModel.mdl_date_last_uploaded = oldModel.mdl_date_last_uploaded;
				newModel.mdl_last_opened_by = oldModel.mdl_last_opened_by;
				newModel.mdl_last_opened_on = oldModel.mdl_last_opened_on;
				newModel.mdl_date_last_opened = oldModel.mdl_date_last_opened;
				newModel.mdl_last_updated_by = oldModel.mdl_last_updated_by;
				newModel.mdl_last_updated_on = oldModel.mdl_last_updated_on;
				newModel.mdl_date_last_updated = oldModel.mdl_date_last_updated;
				newModel.mdl_already_asked_for_parameters_flag = oldModel.mdl_already_asked_for_parameters_flag;
				newModel.mdl_last_connection_name = oldModel.mdl_last_connection_name;

				// Each model's properties are assigned before the model is added to the result
				// collection.
				result.models.Add(newModel);
			}

			// Blocks are copied the same way, except that their six enum-typed layout columns go
			// through the switches below.
			foreach (Draritix.Producer.Control.RepositoryV5.iea_blocks_v oldBlock in database.blocks)
			{
				Draritix.Producer.Control.RepositoryV6.iea_blocks_v newBlock = new Draritix.Producer.Control.RepositoryV6.iea_blocks_v();

				newBlock.blk_id = oldBlock.blk_id;
				// This carries the owning model's id, which stays valid because model ids are
				// preserved above.
				newBlock.mdl_id = oldBlock.mdl_id;
				newBlock.blk_code = oldBlock.blk_code;
				newBlock.blk_label_singular = oldBlock.blk_label_singular;
				newBlock.blk_label_plural = oldBlock.blk_label_plural;
				newBlock.blk_download_order = oldBlock.blk_download_order;
				newBlock.blk_upload_order = oldBlock.blk_upload_order;
				newBlock.blk_select_business_object = oldBlock.blk_select_business_object;
				newBlock.blk_select_clause = oldBlock.blk_select_clause;
				newBlock.blk_select_filter_clause = oldBlock.blk_select_filter_clause;
				newBlock.blk_select_ordering_clause = oldBlock.blk_select_ordering_clause;
				newBlock.blk_primary_key = oldBlock.blk_primary_key;
				newBlock.blk_transaction_expression = oldBlock.blk_transaction_expression;
				newBlock.blk_layout_range = oldBlock.blk_layout_range;

				// The V5 and V6 enums cannot be assigned directly, so each name is mapped to the
				// same-named V6 member. For example, V5 ONCE becomes V6 ONCE. A V5 value that
				// matches no case leaves the column at whatever the new V6 block holds after
				// construction.
				switch (oldBlock.blk_repeat_columns_along)
				{
					case Draritix.Producer.Control.RepositoryV5.iea_blocks_vBlk_repeat_columns_along.NEVER:
						
						newBlock.blk_repeat_columns_along = Draritix.Producer.Control.RepositoryV6.iea_blocks_vBlk_repeat_columns_along.NEVER;
						
					break;
					case Draritix.Producer.Control.RepositoryV5.iea_blocks_vBlk_repeat_columns_along.ONCE:
						
						newBlock.blk_repeat_columns_along = Draritix.Producer.Control.RepositoryV6.iea_blocks_vBlk_repeat_columns_along.ONCE;
						
					break;
					case Draritix.Producer.Control.RepositoryV5.iea_blocks_vBlk_repeat_columns_along.ALWAYS:
						
						newBlock.blk_repeat_columns_along = Draritix.Producer.Control.RepositoryV6.iea_blocks_vBlk_repeat_columns_along.ALWAYS;
						
					break;
				}

				// Only LEFT and RIGHT are mapped. Any other value leaves the V6 direction at its
				// value after construction.
				switch (oldBlock.blk_repeat_columns_direction)
				{
					case Draritix.Producer.Control.RepositoryV5.iea_blocks_vBlk_repeat_columns_direction.LEFT:
						
						newBlock.blk_repeat_columns_direction = Draritix.Producer.Control.RepositoryV6.iea_blocks_vBlk_repeat_columns_direction.LEFT;
						
					break;
					case Draritix.Producer.Control.RepositoryV5.iea_blocks_vBlk_repeat_columns_direction.RIGHT:
						
						newBlock.blk_repeat_columns_direction = Draritix.Producer.Control.RepositoryV6.iea_blocks_vBlk_repeat_columns_direction.RIGHT;
						
					break;
				}

				// Row repetition uses the same NEVER, ONCE and ALWAYS mapping as column
				// repetition.
				switch (oldBlock.blk_repeat_rows_along)
				{
					case Draritix.Producer.Control.RepositoryV5.iea_blocks_vBlk_repeat_rows_along.NEVER:
						
						newBlock.blk_repeat_rows_along = Draritix.Producer.Control.RepositoryV6.iea_blocks_vBlk_repeat_rows_along.NEVER;
						
					break;
					case Draritix.Producer.Control.RepositoryV5.iea_blocks_vBlk_repeat_rows_along.ONCE:
						
						newBlock.blk_repeat_rows_along = Draritix.Producer.Control.RepositoryV6.iea_blocks_vBlk_repeat_rows_along.ONCE;
						
					break;
					case Draritix.Producer.Control.RepositoryV5.iea_blocks_vBlk_repeat_rows_along.ALWAYS:
						
						newBlock.blk_repeat_rows_along = Draritix.Producer.Control.RepositoryV6.iea_blocks_vBlk_repeat_rows_along.ALWAYS;
						
					break;
				}

				// Only UP and DOWN are mapped, so the same fallthrough rule as for column
				// direction applies.
				switch (oldBlock.blk_repeat_rows_direction)
				{
					case Draritix.Producer.Control.RepositoryV5.iea_blocks_vBlk_repeat_rows_direction.UP:
						
						newBlock.blk_repeat_rows_direction = Draritix.Producer.Control.RepositoryV6.iea_blocks_vBlk_repeat_rows_direction.UP;
						
					break;
					case Draritix.Producer.Control.RepositoryV5.iea_blocks_vBlk_repeat_rows_direction.DOWN:
						
						newBlock.blk_repeat_rows_direction = Draritix.Producer.Control.RepositoryV6.iea_blocks_vBlk_repeat_rows_direction.DOWN;
						
					break;
				}

				newBlock.blk_active_flag = oldBlock.blk_active_flag;
				newBlock.blk_allow_insert_flag = oldBlock.blk_allow_insert_flag;
				newBlock.blk_allow_update_flag = oldBlock.blk_allow_update_flag;
				newBlock.blk_allow_delete_flag = oldBlock.blk_allow_delete_flag;
				newBlock.blk_fixed_position = oldBlock.blk_fixed_position;
				newBlock.blk_start_position_x = oldBlock.blk_start_position_x;
				newBlock.blk_start_position_y = oldBlock.blk_start_position_y;
				newBlock.blk_start_position_z = oldBlock.blk_start_position_z;
				// This holds the blk_id of another block. The reference still resolves in the
				// result because every block id is copied unchanged.
				newBlock.blk_id_anchor_to = oldBlock.blk_id_anchor_to;

				// Each of the eight V5 anchor positions maps to the V6 position with the same
				// name. An unmatched value leaves the V6 column at its value after construction.
				switch (oldBlock.blk_anchor_to_corner)
				{
					case Draritix.Producer.Control.RepositoryV5.iea_blocks_vBlk_anchor_to_corner.TOPLEFT:
						
						newBlock.blk_anchor_to_corner = Draritix.Producer.Control.RepositoryV6.iea_blocks_vBlk_anchor_to_corner.TOPLEFT;
						
					break;
					case Draritix.Producer.Control.RepositoryV5.iea_blocks_vBlk_anchor_to_corner.TOPMIDDLE:
						
						newBlock.blk_anchor_to_corner = Draritix.Producer.Control.RepositoryV6.iea_blocks_vBlk_anchor_to_corner.TOPMIDDLE;
						
					break;
					case Draritix.Producer.Control.RepositoryV5.iea_blocks_vBlk_anchor_to_corner.TOPRIGHT:
						
						newBlock.blk_anchor_to_corner = Draritix.Producer.Control.RepositoryV6.iea_blocks_vBlk_anchor_to_corner.TOPRIGHT;
						
					break;
					case Draritix.Producer.Control.RepositoryV5.iea_blocks_vBlk_anchor_to_corner.MIDDLELEFT:
						
						newBlock.blk_anchor_to_corner = Draritix.Producer.Control.RepositoryV6.iea_blocks_vBlk_anchor_to_corner.MIDDLELEFT;
						
					break;
					case Draritix.Producer.Control.RepositoryV5.iea_blocks_vBlk_anchor_to_corner.MIDDLERIGHT:
						
						newBlock.blk_anchor_to_corner = Draritix.Producer.Control.RepositoryV6.iea_blocks_vBlk_anchor_to_corner.MIDDLERIGHT;
						
					break;
					case Draritix.Producer.Control.RepositoryV5.iea_blocks_vBlk_anchor_to_corner.BOTTOMLEFT:
						
						newBlock.blk_anchor_to_corner = Draritix.Producer.Control.RepositoryV6.iea_blocks_vBlk_anchor_to_corner.BOTTOMLEFT;
						
					break;
					case Draritix.Producer.Control.RepositoryV5.iea_blocks_vBlk_anchor_to_corner.BOTTOMMIDDLE:
						
						newBlock.blk_anchor_to_corner = Draritix.Producer.Control.RepositoryV6.iea_blocks_vBlk_anchor_to_corner.BOTTOMMIDDLE;
						
					break;
					case Draritix.Producer.Control.RepositoryV5.iea_blocks_vBlk_anchor_to_corner.BOTTOMRIGHT:
						
						newBlock.blk_anchor_to_corner = Draritix.Producer.Control.RepositoryV6.iea_blocks_vBlk_anchor_to_corner.BOTTOMRIGHT;
						
					break;
				}

				// The anchor offsets, constraints and border widths are copied as stored, with no
				// unit or range conversion.
				newBlock.blk_anchor_offset_x = oldBlock.blk_anchor_offset_x;
				newBlock.blk_anchor_offset_y = oldBlock.blk_anchor_offset_y;
				newBlock.blk_anchor_offset_z = oldBlock.blk_anchor_offset_z;
				newBlock.blk_constrain_min_x = oldBlock.blk_constrain_min_x;
				newBlock.blk_constrain_max_x = oldBlock.blk_constrain_max_x;
				newBlock.blk_constrain_min_y = oldBlock.blk_constrain_min_y;
				newBlock.blk_constrain_max_y = oldBlock.blk_constrain_max_y;
				newBlock.blk_constrain_min_z = oldBlock.blk_constrain_min_z;
				newBlock.blk_constrain_max_z = oldBlock.blk_constrain_max_z;
				newBlock.blk_border_width_left = oldBlock.blk_border_width_left;
				newBlock.blk_border_width_right = oldBlock.blk_border_width_right;
				newBlock.blk_border_width_top = oldBlock.blk_border_width_top;
				newBlock.blk_border_width_bottom = oldBlock.blk_border_width_bottom;
				newBlock.blk_border_width_front = oldBlock.blk_border_width_front;
				newBlock.blk_border_width_behind = oldBlock.blk_border_width_behind;
				newBlock.blk_comment = oldBlock.blk_comment;
				newBlock.blk_named_range_data = oldBlock.blk_named_range_data;
				newBlock.blk_named_range_border = oldBlock.blk_named_range_border;
				newBlock.blk_last_transaction_seen = oldBlock.blk_last_transaction_seen;
				// The current extents are copied together with the blk_has_done_layout flag, so
				// the V6 block keeps the same recorded layout state.
				newBlock.blk_current_min_x = oldBlock.blk_current_min_x;
				newBlock.blk_current_max_x = oldBlock.blk_current_max_x;
				newBlock.blk_current_min_y = oldBlock.blk_current_min_y;
				newBlock.blk_current_max_y = oldBlock.blk_current_max_y;
				newBlock.blk_current_min_z = oldBlock.blk_current_min_z;
				newBlock.blk_current_max_z = oldBlock.blk_current_max_z;
				newBlock.blk_has_done_layout = oldBlock.blk_has_done_layout;

				result.blocks.Add(newBlock);
			}

			// The columns of fields are copied one to one. The three columns that follow the
			// copies take their values from the shared locals instead of from the V5 field.
			foreach (Draritix.Producer.Control.RepositoryV5.iea_fields_v oldField in database.fields)
			{
				Draritix.Producer.Control.RepositoryV6.iea_fields_v newField = new Draritix.Producer.Control.RepositoryV6.iea_fields_v();

				newField.fid_id = oldField.fid_id;
				// This links the field to its block through the preserved blk_id.
				newField.blk_id = oldField.blk_id;
				newField.fid_name = oldField.fid_name;
				newField.fid_internal_datatype = oldField.fid_internal_datatype;
				newField.fid_sync_back_flag = oldField.fid_sync_back_flag;
				newField.fid_expression_flag = oldField.fid_expression_flag;
				newField.fid_read_only_flag = oldField.fid_read_only_flag;
				newField.fid_default_value = oldField.fid_default_value;
				newField.fid_sorting_order = oldField.fid_sorting_order;
				newField.fid_list_source = oldField.fid_list_source;
				newField.fid_list_code_field = oldField.fid_list_code_field;
				newField.fid_list_value_field = oldField.fid_list_value_field;
				newField.fid_replace_column_expressions_flag = oldField.fid_replace_column_expressions_flag;
				newField.fid_expression_sync_back_field = oldField.fid_expression_sync_back_field;
				// The reset runs before each assignment on every iteration, so no value lingers
				// from the previous field. The nullable long is a value type, so the assignment
				// copies the current value and later changes to the local do not touch an
				// already-added field.
				NullableLongReset.ResetToNull(ref precision);
				newField.fid_precision = precision;
				NullableLongReset.ResetToNull(ref scale);
				newField.fid_scale = scale;
				NullableLongReset.ResetToNull(ref maxLength);
				newField.fid_max_length = maxLength;

				result.fields.Add(newField);
			}

			// Pending changes keep their id, sequence and block link. Changed fields refer back to
			// them through pce_id.
			foreach (Draritix.Producer.Control.RepositoryV5.iea_pending_changes_v oldChange in database.pending_changes)
			{
				Draritix.Producer.Control.RepositoryV6.iea_pending_changes_v newChange = new Draritix.Producer.Control.RepositoryV6.iea_pending_changes_v();

				newChange.pce_id = oldChange.pce_id;
				newChange.pce_seq = oldChange.pce_seq;
				newChange.blk_id = oldChange.blk_id;
				// The primary key value is copied as stored and is not re-resolved against the
				// block's current data.
				newChange.pce_pk_value = oldChange.pce_pk_value;
				newChange.pce_transaction_last_updated = oldChange.pce_transaction_last_updated;

				// The action is mapped by name. CHANGE, INSERT and DELETE each become the matching
				// V6 member, and any other value leaves the V6 action at its value after
				// construction.
				switch (oldChange.pce_action)
				{
					case Draritix.Producer.Control.RepositoryV5.iea_pending_changes_vPce_action.CHANGE:
						
						newChange.pce_action = Draritix.Producer.Control.RepositoryV6.iea_pending_changes_vPce_action.CHANGE;
						
					break;
					case Draritix.Producer.Control.RepositoryV5.iea_pending_changes_vPce_action.INSERT:
						
						newChange.pce_action = Draritix.Producer.Control.RepositoryV6.iea_pending_changes_vPce_action.INSERT;
						
					break;
					case Draritix.Producer.Control.RepositoryV5.iea_pending_changes_vPce_action.DELETE:
						
						newChange.pce_action = Draritix.Producer.Control.RepositoryV6.iea_pending_changes_vPce_action.DELETE;
						
					break;
				}

				// The first-change and last-change audit columns are copied unchanged, so the
				// history of each pending change survives the conversion.
				newChange.pce_first_date_of_change = oldChange.pce_first_date_of_change;
				newChange.pce_first_changed_by = oldChange.pce_first_changed_by;
				newChange.pce_first_changed_on = oldChange.pce_first_changed_on;
				newChange.pce_last_date_of_change = oldChange.pce_last_date_of_change;
				newChange.pce_last_changed_by = oldChange.pce_last_changed_by;
				newChange.pce_last_changed_on = oldChange.pce_last_changed_on;

				result.pending_changes.Add(newChange);
			}

			// Changed fields link a field to a pending change. Both fid_id and pce_id are kept, so
			// both links still resolve in the result.
			foreach (Draritix.Producer.Control.RepositoryV5.iea_changed_fields_v oldChangedField in database.changed_fields)
			{
				Draritix.Producer.Control.RepositoryV6.iea_changed_fields_v newChangedField = new Draritix.Producer.Control.RepositoryV6.iea_changed_fields_v();

				newChangedField.cfd_id = oldChangedField.cfd_id;
				newChangedField.fid_id = oldChangedField.fid_id;
				newChangedField.pce_id = oldChangedField.pce_id;
				// The old and new values are copied as stored, with no reinterpretation by the
				// field's datatype.
				newChangedField.cfd_old_value = oldChangedField.cfd_old_value;
				newChangedField.cfd_new_value = oldChangedField.cfd_new_value;

				result.changed_fields.Add(newChangedField);
			}

			// Parameters are attached to a model through mdl_id, and both their default and
			// current values are carried across.
			foreach (Draritix.Producer.Control.RepositoryV5.iea_parameters_v oldParameter in database.parameters)
			{
				Draritix.Producer.Control.RepositoryV6.iea_parameters_v newParameter = new Draritix.Producer.Control.RepositoryV6.iea_parameters_v();

				newParameter.prr_id = oldParameter.prr_id;
				newParameter.mdl_id = oldParameter.mdl_id;
				newParameter.prr_code = oldParameter.prr_code;
				newParameter.prr_description = oldParameter.prr_description;
				newParameter.prr_default_value = oldParameter.prr_default_value;
				newParameter.prr_current_value = oldParameter.prr_current_value;

				result.parameters.Add(newParameter);
			}

			// Hooks are copied with their model link and load order. The only translated column is
			// the language enum.
			foreach (Draritix.Producer.Control.RepositoryV5.iea_hooks_v oldHook in database.hooks)
			{
				Draritix.Producer.Control.RepositoryV6.iea_hooks_v newHook = new Draritix.Producer.Control.RepositoryV6.iea_hooks_v();

				newHook.hok_id = oldHook.hok_id;
				newHook.mdl_id = oldHook.mdl_id;
				newHook.hok_code = oldHook.hok_code;
				newHook.hok_load_order = oldHook.hok_load_order;
				newHook.hok_active_flag = oldHook.hok_active_flag;
				newHook.hok_description = oldHook.hok_description;

				// CSHARP, CPLUSPLUS and VBNET each map to the same-named V6 member. An unmatched
				// value leaves the V6 language at its value after construction.
				switch (oldHook.hok_language)
				{
					case Draritix.Producer.Control.RepositoryV5.iea_hooks_vHok_language.CSHARP:
						
						newHook.hok_language = Draritix.Producer.Control.RepositoryV6.iea_hooks_vHok_language.CSHARP;
						
					break;
					case Draritix.Producer.Control.RepositoryV5.iea_hooks_vHok_language.CPLUSPLUS:
						
						newHook.hok_language = Draritix.Producer.Control.RepositoryV6.iea_hooks_vHok_language.CPLUSPLUS;
						
					break;
					case Draritix.Producer.Control.RepositoryV5.iea_hooks_vHok_language.VBNET:
						
						newHook.hok_language = Draritix.Producer.Control.RepositoryV6.iea_hooks_vHok_language.VBNET;
						
					break;
				}

				// The definition, location, content and comment are copied unchanged, with no
				// check on whether the hook body matches its language.
				newHook.hok_definition = oldHook.hok_definition;
				newHook.hok_location_url = oldHook.hok_location_url;
				newHook.hok_content = oldHook.hok_content;
				newHook.hok_comment = oldHook.hok_comment;

				result.hooks.Add(newHook);
			}

			// The caller receives a separate V6 object built only from the values read above. The
			// V5 database is only read by this method.
			return result;
		}
	}
}
