/*
 * Copies an in-memory repository database from the V11 schema classes into a new object of the V12
 * schema classes, one table at a time. The single private method builds an empty V12 database and
 * walks the V11 collections in a fixed sequence: models, blocks, fields, pending changes, changed
 * fields, parameters and hooks. For each V11 row it creates one V12 row, fills it and appends it
 * to the matching V12 collection. Most columns are assigned directly. Enum columns go through
 * explicit switches because each version has its own enum types. Ids and foreign keys are copied
 * unchanged, so the links between tables stay the same in the result.
 */
using System.Windows.Forms;
using Microsoft.Win32;


using Draritix.Producer.Windows.Forms;

namespace Draritix.Producer.Control
   {
   public partial class Utility    : UtilityBase
      {
      /// <summary>
      /// Returns a new V12 database and leaves the V11 argument untouched. The argument and each of
      /// its collections must be non-null, because a foreach over a null collection throws
      /// NullReferenceException. Row counts and row order are kept: a V11 database with 2 models
      /// and 5 blocks yields 2 models and 5 blocks, in the same sequence.
      /// </summary>
      private RepositoryV12.iea_database_v ConvertToV12Database(RepositoryV11.iea_database_v a)
         {
         // Every converted row is added to this object's collections, so they must already be
         // usable when it is constructed; nothing here creates them.
         RepositoryV12.iea_database_v b=new RepositoryV12.iea_database_v();

         // Models are copied column by column. The V12 model receives every V11 column listed
         // below and nothing derived.
         foreach(RepositoryV11.iea_models_v c in a.models)
            {
            RepositoryV12.iea_models_v d=new RepositoryV12.iea_models_v();
            // Keeping mdl_id unchanged matters because blocks, parameters and hooks refer to their
            // model through this id, and those references are copied verbatim further down.
            d.mdl_id=c.mdl_id;
            d.mdl_code=c.mdl_code;
            d.mdl_name=c.mdl_name;
            d.mdl_version=c.mdl_version;
            d.mdl_description=c.mdl_description;
            d.mdl_copyright=c.mdl_copyright;
            d.mdl_comment=c.mdl_comment;
            d.mdl_company=c.mdl_company;
            d.mdl_author=c.mdl_author;
            // The password columns are moved across as stored, with no re-encoding, so whatever
            // form they have in V11 carries into V12.
            d.mdl_password_access=c.mdl_password_access;
            d.mdl_password_edit_model=c.mdl_password_edit_model;
            d.mdl_allow_changes_outside_blocks_flag=c.mdl_allow_changes_outside_blocks_flag;
            d.mdl_date_last_downloaded=c.mdl_date_last_downloaded;
            d.mdl_date_last_uploaded=c.mdl_date_last_uploaded;
            d.mdl_last_opened_by=c.mdl_last_opened_by;
            d.mdl_last_opened_on=c.mdl_last_opened_on;
            d.mdl_date_last_opened=c.mdl_date_last_opened;
            d.mdl_last_updated_by=c.mdl_last_updated_by;
            d.mdl_last_updated_on=c.mdl_last_updated_on;
            d.mdl_date_last_updated=c.mdl_date_last_updated;
            d.mdl_already_asked_for_parameters_flag=c.mdl_already_asked_for_parameters_flag;
            d.mdl_last_connection_name=c.mdl_last_connection_name;

            b.models.Add(d);
            }

         // Blocks are converted next. Their scalar columns are assigned directly, and their
         // enum-typed layout columns are translated member by member.
         foreach(RepositoryV11.iea_blocks_v e in a.blocks)
            {
            RepositoryV12.iea_blocks_v f=new RepositoryV12.iea_blocks_v();
            f.blk_id=e.blk_id;
            // mdl_id links the block to a model converted in the previous loop. blk_id is likewise
            // kept so that fields, pending changes and blk_id_anchor_to still resolve.
            f.mdl_id=e.mdl_id;
            f.blk_code=e.blk_code;
            f.blk_label_singular=e.blk_label_singular;
            f.blk_label_plural=e.blk_label_plural;
            f.blk_download_order=e.blk_download_order;
            f.blk_upload_order=e.blk_upload_order;
            f.blk_select_business_object=e.blk_select_business_object;
            f.blk_select_clause=e.blk_select_clause;
            f.blk_select_filter_clause=e.blk_select_filter_clause;
            f.blk_select_ordering_clause=e.blk_select_ordering_clause;
            f.blk_primary_key_expression=e.blk_primary_key_expression;
            f.blk_transaction_expression=e.blk_transaction_expression;
            f.blk_layout_range=e.blk_layout_range;
            // The two versions use distinct enum types, so they cannot be assigned to each other
            // directly and each member is matched by name. A V11 value outside the listed cases,
            // such as cols, rows or pages here, sets nothing, and the V12 column keeps the value
            // the new object was constructed with.
            switch(e.blk_repeat_columns_along)
               {
               case RepositoryV11.iea_blocks_vBlk_repeat_columns_along.cols:
                  f.blk_repeat_columns_along=RepositoryV12.iea_blocks_vBlk_repeat_columns_along.cols;
                  break;
               case RepositoryV11.iea_blocks_vBlk_repeat_columns_along.rows:
                  f.blk_repeat_columns_along=RepositoryV12.iea_blocks_vBlk_repeat_columns_along.rows;
                  break;
               case RepositoryV11.iea_blocks_vBlk_repeat_columns_along.pages:
                  f.blk_repeat_columns_along=RepositoryV12.iea_blocks_vBlk_repeat_columns_along.pages;
                  break;
               }
            // Only down and up are mapped. Any other V11 value leaves the V12 direction at its
            // constructed value, the same as the other switches without a default.
            switch(e.blk_repeat_columns_direction)
               {
               case RepositoryV11.iea_blocks_vBlk_repeat_columns_direction.down:
                  f.blk_repeat_columns_direction=RepositoryV12.iea_blocks_vBlk_repeat_columns_direction.down;
                  break;
               case RepositoryV11.iea_blocks_vBlk_repeat_columns_direction.up:
                  f.blk_repeat_columns_direction=RepositoryV12.iea_blocks_vBlk_repeat_columns_direction.up;
                  break;
               }
            // Rows-along uses the same three members as columns-along but a separate enum type on
            // each side, so it needs its own switch.
            switch(e.blk_repeat_rows_along)
               {
               case RepositoryV11.iea_blocks_vBlk_repeat_rows_along.cols: f.blk_repeat_rows_along=RepositoryV12.iea_blocks_vBlk_repeat_rows_along.cols;
                  break;
               case RepositoryV11.iea_blocks_vBlk_repeat_rows_along.rows:
                  f.blk_repeat_rows_along=RepositoryV12.iea_blocks_vBlk_repeat_rows_along.rows;
                  break;
               case RepositoryV11.iea_blocks_vBlk_repeat_rows_along.pages:
                  f.blk_repeat_rows_along=RepositoryV12.iea_blocks_vBlk_repeat_rows_along.pages;
                  break;
               }
            // Mirrors the columns-direction mapping for rows.
            switch(e.blk_repeat_rows_direction)
               {
               case RepositoryV11.iea_blocks_vBlk_repeat_rows_direction.down:
                  f.blk_repeat_rows_direction=RepositoryV12.iea_blocks_vBlk_repeat_rows_direction.down;
                  break;
               case RepositoryV11.iea_blocks_vBlk_repeat_rows_direction.up:
                  f.blk_repeat_rows_direction=RepositoryV12.iea_blocks_vBlk_repeat_rows_direction.up;
                  break;
               }
            f.blk_active_flag=e.blk_active_flag;
            f.blk_allow_insert_flag=e.blk_allow_insert_flag;
            f.blk_allow_update_flag=e.blk_allow_update_flag;
            f.blk_allow_delete_flag=e.blk_allow_delete_flag;
            f.blk_fixed_position=e.blk_fixed_position;
            f.blk_start_position_x=e.blk_start_position_x;
            f.blk_start_position_y=e.blk_start_position_y;
            f.blk_start_position_z=e.blk_start_position_z;
            // The anchor target is another block's id and is copied as is. It stays valid because
            // every block keeps its original blk_id.
            f.blk_id_anchor_to=e.blk_id_anchor_to;

            // All eight corner members are mapped. The explicit default does nothing, so an
            // unmatched value behaves exactly like the switches that have no default.
            switch(e.blk_anchor_to_corner)
               {
               case RepositoryV11.iea_blocks_vBlk_anchor_to_corner.above_left:
                  f.blk_anchor_to_corner=RepositoryV12.iea_blocks_vBlk_anchor_to_corner.above_left;
                  break;
               case RepositoryV11.iea_blocks_vBlk_anchor_to_corner.above_right:
                  f.blk_anchor_to_corner=RepositoryV12.iea_blocks_vBlk_anchor_to_corner.above_right;
                  break;
               case RepositoryV11.iea_blocks_vBlk_anchor_to_corner.behind_left:
                  f.blk_anchor_to_corner=RepositoryV12.iea_blocks_vBlk_anchor_to_corner.behind_left;
                  break;
               case RepositoryV11.iea_blocks_vBlk_anchor_to_corner.behind_right:
                  f.blk_anchor_to_corner=RepositoryV12.iea_blocks_vBlk_anchor_to_corner.behind_right;
                  break;
               case RepositoryV11.iea_blocks_vBlk_anchor_to_corner.bottom_left:
                  f.blk_anchor_to_corner=RepositoryV12.iea_blocks_vBlk_anchor_to_corner.bottom_left;
                  break;
               case RepositoryV11.iea_blocks_vBlk_anchor_to_corner.bottom_right:
                  f.blk_anchor_to_corner=RepositoryV12.iea_blocks_vBlk_anchor_to_corner.bottom_right;
                  break;
               case RepositoryV11.iea_blocks_vBlk_anchor_to_corner.top_left:
                  f.blk_anchor_to_corner=RepositoryV12.iea_blocks_vBlk_anchor_to_corner.top_left;
                  break;
               case RepositoryV11.iea_blocks_vBlk_anchor_to_corner.top_right:
                  f.blk_anchor_to_corner=RepositoryV12.iea_blocks_vBlk_anchor_to_corner.top_right;
                  break;
               default:
                  break;
               }
            // Offsets, constraints and border widths are plain per-axis values and are copied one
            // to one for x, y and z.
            f.blk_anchor_offset_x=e.blk_anchor_offset_x;
            f.blk_anchor_offset_y=e.blk_anchor_offset_y;
            f.blk_anchor_offset_z=e.blk_anchor_offset_z;
            f.blk_constrain_min_x=e.blk_constrain_min_x;
            f.blk_constrain_max_x=e.blk_constrain_max_x;
            f.blk_constrain_min_y=e.blk_constrain_min_y;
            f.blk_constrain_max_y=e.blk_constrain_max_y;
            f.blk_constrain_min_z=e.blk_constrain_min_z;
            f.blk_constrain_max_z=e.blk_constrain_max_z;
            f.blk_border_width_left=e.blk_border_width_left;
            f.blk_border_width_right=e.blk_border_width_right;
            f.blk_border_width_top=e.blk_border_width_top;
            f.blk_border_width_bottom=e.blk_border_width_bottom;
            f.blk_border_width_front=e.blk_border_width_front;
            f.blk_border_width_behind=e.blk_border_width_behind;

            f.blk_comment=e.blk_comment;

            f.blk_named_range_data=e.blk_named_range_data;
            f.blk_named_range_border=e.blk_named_range_border;
            
            // The last seen transaction is carried over unchanged, so the V12 block starts from
            // the same point the V11 block had reached.
            f.blk_last_transaction_seen=e.blk_last_transaction_seen;

            // The current extents and blk_has_done_layout keep the stored layout state. A
            // converted block therefore keeps the layout it already had instead of being marked as
            // not laid out.
            f.blk_current_min_x=e.blk_current_min_x;
            f.blk_current_max_x=e.blk_current_max_x;
            f.blk_current_min_y=e.blk_current_min_y;
            f.blk_current_max_y=e.blk_current_max_y;
            f.blk_current_min_z=e.blk_current_min_z;
            f.blk_current_max_z=e.blk_current_max_z;

            f.blk_has_done_layout=e.blk_has_done_layout;

            b.blocks.Add(f);
            }

         // Fields keep their blk_id, so each one stays attached to the same converted block.
         foreach(RepositoryV11.iea_fields_v g in a.fields)
            {
            RepositoryV12.iea_fields_v h=new RepositoryV12.iea_fields_v();
            h.fid_id=g.fid_id;
            h.blk_id=g.blk_id;
            h.fid_name=g.fid_name;

            h.fid_internal_datatype=g.fid_internal_datatype;
            h.fid_sync_back_flag=g.fid_sync_back_flag;
            h.fid_expression_flag=g.fid_expression_flag;
            h.fid_read_only_flag=g.fid_read_only_flag;
            h.fid_default_value=g.fid_default_value;
            h.fid_sorting_order=g.fid_sorting_order;

            h.fid_list_source=g.fid_list_source;
            h.fid_list_code_field=g.fid_list_code_field;
            h.fid_list_value_field=g.fid_list_value_field;
            h.fid_replace_column_expressions_flag=g.fid_replace_column_expressions_flag;
            h.fid_expression_sync_back_field=g.fid_expression_sync_back_field;
            h.fid_precision=g.fid_precision;

            h.fid_scale=g.fid_scale;
            h.fid_max_length=g.fid_max_length;
            h.fid_expression=g.fid_expression;

            // fid_label_singular is not copied from any V11 column. It is filled from fid_name, so
            // a V11 field named "amount" gets the label "amount" in V12.
            h.fid_label_singular=g.fid_name;

            b.fields.Add(h);
            }

         // Pending changes are copied with their pce_id and blk_id, so the changed-fields rows
         // converted afterward still point to them.
         foreach(RepositoryV11.iea_pending_changes_v i in a.pending_changes)
            {
            RepositoryV12.iea_pending_changes_v j=new RepositoryV12.iea_pending_changes_v();

            j.pce_id=i.pce_id;
            j.pce_seq=i.pce_seq;
            j.blk_id=i.blk_id;
            j.pce_pk_value=i.pce_pk_value;
            j.pce_transaction_last_updated=i.pce_transaction_last_updated;
            // The insert, update and delete actions are mapped one to one. A value outside these
            // three leaves pce_action at its constructed value.
            switch(i.pce_action)
               {
               case RepositoryV11.iea_pending_changes_vPce_action.del:
                  j.pce_action=RepositoryV12.iea_pending_changes_vPce_action.del;
                  break;
               case RepositoryV11.iea_pending_changes_vPce_action.ins:
                  j.pce_action=RepositoryV12.iea_pending_changes_vPce_action.ins;
                  break;
               case RepositoryV11.iea_pending_changes_vPce_action.upd:
                  j.pce_action=RepositoryV12.iea_pending_changes_vPce_action.upd;
                  break;
               }
            // The first-change and last-change columns are copied separately, so the full span of
            // a pending change is kept.
            j.pce_first_date_of_change=i.pce_first_date_of_change;
            j.pce_first_changed_by=i.pce_first_changed_by;
            j.pce_first_changed_on=i.pce_first_changed_on;
            j.pce_last_date_of_change=i.pce_last_date_of_change;
            j.pce_last_changed_by=i.pce_last_changed_by;
            j.pce_last_changed_on=i.pce_last_changed_on;

            b.pending_changes.Add(j);
            }

         // Changed fields only carry ids and old and new values. fid_id and pce_id are preserved,
         // which keeps them tied to the converted field and pending-change rows.
         foreach(RepositoryV11.iea_changed_fields_v k in a.changed_fields)
            {
            RepositoryV12.iea_changed_fields_v l=new RepositoryV12.iea_changed_fields_v();

            l.cfd_id=k.cfd_id;
            l.fid_id=k.fid_id;
            l.pce_id=k.pce_id;
            l.cfd_old_value=k.cfd_old_value;
            l.cfd_new_value=k.cfd_new_value;

            b.changed_fields.Add(l);
            }

         // Parameters belong to a model through mdl_id. Both default_value and current_value are
         // copied, so values a user has already entered survive the conversion.
         foreach(RepositoryV11.iea_parameters_v m in a.parameters)
            {
            RepositoryV12.iea_parameters_v n=new RepositoryV12.iea_parameters_v();
            n.prr_id=m.prr_id;
            n.mdl_id=m.mdl_id;

            n.prr_code=m.prr_code;
            n.prr_description=m.prr_description;
            n.prr_default_value=m.prr_default_value;
            n.prr_current_value=m.prr_current_value;

            b.parameters.Add(n);
            }

         // Hooks are converted last. Each hook's scalar columns are copied and its language enum
         // is mapped.
         foreach(RepositoryV11.iea_hooks_v o in a.hooks)
            {
            RepositoryV12.iea_hooks_v p=new RepositoryV12.iea_hooks_v();
            p.hok_id=o.hok_id;
            p.mdl_id=o.mdl_id;
            p.hok_code=o.hok_code;
            p.hok_load_order=o.hok_load_order;
            p.hok_active_flag=o.hok_active_flag;

            p.hok_description=o.hok_description;
            // EcmaScript, VisualBasic and _null are mapped by name, and _null is carried over as
            // its own V12 member. Any other value leaves hok_language at its constructed value.
            switch(o.hok_language)
               {
               case RepositoryV11.iea_hooks_vHok_language.EcmaScript:
                  p.hok_language=RepositoryV12.iea_hooks_vHok_language.EcmaScript;
                  break;
               case RepositoryV11.iea_hooks_vHok_language.VisualBasic:
                  p.hok_language=RepositoryV12.iea_hooks_vHok_language.VisualBasic;
                  break;
               case RepositoryV11.iea_hooks_vHok_language._null:
                  p.hok_language=RepositoryV12.iea_hooks_vHok_language._null;
                  break;
               }
            // The definition, the location URL, the checksum and the stored content are copied
            // together, so the checksum still belongs to the same content in V12.
            p.hok_definition=o.hok_definition;
            p.hok_location_url=o.hok_location_url;
            p.hok_checksum=o.hok_checksum;
            p.hok_content=o.hok_content;
            p.hok_comment=o.hok_comment;
            p.hok_file_size_bytes=o.hok_file_size_bytes;

            p.hok_load_always_from_remote=o.hok_load_always_from_remote;
            p.hok_document_id=o.hok_document_id;

            b.hooks.Add(p);
            }

         // The caller receives a fully separate V12 object, and nothing in the method keeps a
         // reference to it.
         return b;
         }
      }
   }
