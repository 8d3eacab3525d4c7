/*
 * Installs an Excel add-in whose bytes are embedded as ButtonImages.DraritixControl_xlam, and
 * converts an in-memory version 2 repository object graph into version 3. AddExcelUdfs first looks
 * the add-in up by file name in Excel's AddIns collection. If it is found, the registered file is
 * overwritten when its bytes differ from the embedded copy, and the add-in is installed. If any
 * step of that path throws, it falls back to writing the bytes under the local application data
 * folder and registering that path with AddIns.Add, and errors that escape are reported through
 * Current.HandleUnexpectedException. ConvertDatabaseToV3 walks the seven V2 collections and copies
 * every row property by property, mapping each enum member to the V3 member of the same name.
 */
using System;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Threading;

using Excel = Microsoft.Office.Interop.Excel;

using Helpers.Conversions;
using Draritix.Producer.Windows.Forms;

namespace Draritix.Producer.Control
{
    /// <summary>
    /// Utility functions for the control library.
    /// </summary>
    public partial class Utility : UtilityBase
    {
        /// <summary>
        /// Add Excel User Defined Functions.
        /// </summary>
        public void AddExcelUdfs()
        {
            // Outer guard: anything that escapes the fallback branch below, including its rethrown
            // IO errors, ends up in the last catch, where it is reported and not propagated.
            try
            {
                // Inner guard: a failed lookup by name, a failed FullName or Installed access, a
                // failed read, or an IO error rethrown from the overwrite all land in the catch
                // below, which writes a fresh copy to the local application data folder.
                try
                {
                    // Avoid 'Old format or invalid type library.' when the file does not exist anymore.

                    Excel.AddIn udf_ddl_045m = ExcelHost
                                               .ThisWorkbook
                                               .Application
                                               .AddIns["DraritixControl.xlam"];

                    // FullName is the path Excel has registered for this add-in, so the comparison
                    // and overwrite below act on the file Excel actually loads.
                    String fileUdf = udf_ddl_045m.FullName;

                    // The add-in is installed before the byte comparison, so it is loaded even
                    // when the method later returns early because the file could not be
                    // overwritten.
                    udf_ddl_045m.Installed =
                        true;

                    // Refresh our version of the UDF.

                    if (!System.IO.File.ReadAllBytes(fileUdf).SequenceEqual(ButtonImages.DraritixControl_xlam))
                    {
                        // This only runs when the bytes differ. ReadAllBytes loads the whole file
                        // and SequenceEqual checks length and each byte, so a truncated or longer
                        // file also counts as different.
                        try
                        {
                            // WriteAllBytes replaces the whole file with the embedded add-in
                            // bytes.
                            System.IO.File.WriteAllBytes(fileUdf, ButtonImages.DraritixControl_xlam);
                        }
                        catch (System.IO.IOException x)
                        {
                            // The mask (1 << 16) - 1 is 65535 and keeps only the low 16 bits of
                            // the HRESULT. For example, 0x80070020 & 0xFFFF gives 0x20, which is
                            // 32, so only the error code part is compared.
                            int errorCode =
                                Marshal.GetHRForException(x) & ((1 << 16) - 1);

                            // Codes 32 and 33 make the method return and keep the existing file.
                            // Any other IO error is rethrown.
                            if (errorCode != 32 && errorCode != 33)
                            {
                                // The rethrow is caught by the inner catch below, not by the outer
                                // one, so the method goes on to the fallback that writes to the
                                // local application data folder.
                                throw;
                            }

                            // Do not update now.

                            return;
                        }
                    }

                    // After an overwrite, Installed is set again. If that throws, it is retried
                    // exactly once.
                    try
                    {
                        udf_ddl_045m.Installed =
                            true;
                    }
                    catch (Exception)
                    {
                        // Waits 100 ms before the single retry.
                        Thread.Sleep(100);

                        try
                        {
                            udf_ddl_045m.Installed =
                                true;
                        }
                        catch (Exception x)
                        {
                            // A failure on the retry is reported here and swallowed, so the
                            // fallback branch does not run for it.
                            Current.HandleUnexpectedException(x, true, null, true);
                        }
                    }
                }
                catch (Exception)
                {
                    // Need to install in user's application directory.
                    // Directory should exist.

                    String path = Path.Combine(
                        Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData),
                        "Draritix\\Control\\XLAM");

                    // The folder is built from LocalApplicationData plus fixed subfolders.
                    // CreateDirectory also creates any missing parent folders, so the nested path
                    // can be made in one call.
                    if (!Directory.Exists(path))
                    {
                        DirectoryInfo di = Directory.CreateDirectory(path);
                    }

                    // The target file name matches the name used for the AddIns lookup above, so a
                    // later run's lookup can find the add-in registered here.
                    String targetPath =
                        Path.Combine(path, "DraritixControl.xlam");
                    
                    {
                        // On this path the file is always written, replacing any copy already
                        // there, without comparing bytes first.
                        try
                        {
                            System.IO.File.WriteAllBytes(targetPath, ButtonImages.DraritixControl_xlam);
                        }
                        catch (System.IO.IOException x)
                        {
                            // Same masking as above: only the low 16 bits of the HRESULT are kept,
                            // so 0x80070021 becomes 33.
                            int errorCode =
                                Marshal.GetHRForException(x) & ((1 << 16) - 1);

                            // For 32 or 33 the method returns without calling AddIns.Add. Any
                            // other IO error is rethrown to the outer catch and reported.
                            if (errorCode != 32 && errorCode != 33)
                            {
                                throw;
                            }

                            // Already present or in use.

                            return;
                        }
                    }


                    // AddIns.Add registers the written file with Excel.
                    // System.Reflection.Missing.Value leaves the optional second argument unset.
                    Excel.AddIn udf_ddl_045m =
                        ExcelHost.ThisWorkbook.Application.AddIns.Add(targetPath, System.Reflection.Missing.Value);

                    // Setting Installed to true loads the newly registered add-in. A failure here
                    // is reported by the outer catch.
                    udf_ddl_045m.Installed =
                        true;
                }
            }
            catch (Exception x)
            {
                // Do not stop; non fatal.

                Current.HandleUnexpectedException(x, true, null, true);
            }
        }
        
        /// <summary>
        /// Maps a version 2 Excel workbook to version 3.
        /// </summary>
        /// <param name="originalv2">Data in version 2 format (in memory only, no longer stored).</param>
        /// <returns>Data formatted in version 3 format.</returns>
        private RepositoryV3.iea_database_v ConvertDatabaseToV3(RepositoryV2.iea_database_v originalv2)
        {
            // The loops below call Add on this object's collections, so the V3 constructor must
            // leave models, blocks, fields, pending_changes, changed_fields, parameters and hooks
            // non-null.
            RepositoryV3.iea_database_v converted =
                new RepositoryV3.iea_database_v();

            // Models.

            foreach (RepositoryV2.iea_models_v mdlOld in originalv2.models)
            {
                // Each model is copied property by property, and mdl_id is kept unchanged. Blocks,
                // parameters and hooks point at models through mdl_id, so keeping it preserves
                // those links in the converted graph.
                RepositoryV3.iea_models_v mdlNew =
                    new RepositoryV3.iea_models_v();

                mdlNew.mdl_id =
                    mdlOld.mdl_id;

                mdlNew.mdl_code =
                    mdlOld.mdl_code;

                mdlNew.mdl_name =
                    mdlOld.mdl_name;

                mdlNew.mdl_version =
                    mdlOld.mdl_version;

                mdlNew.mdl_description =
                    mdlOld.mdl_description;

                mdlNew.mdl_copyright =
                    mdlOld.mdl_copyright;

                mdlNew.mdl_comment =
                    mdlOld.mdl_comment;

                mdlNew.mdl_company =
                    mdlOld.mdl_company;

                mdlNew.mdl_author =
                    mdlOld.mdl_author;

                mdlNew.mdl_password_access =
                    mdlOld.mdl_password_access;

                mdlNew.mdl_password_edit_model =
                    mdlOld.mdl_password_edit_model;

                mdlNew.mdl_allow_changes_outside_blocks_flag =
                    mdlOld.mdl_allow_changes_outside_blocks_flag;

                mdlNew.mdl_date_last_downloaded =
                    mdlOld.mdl_date_last_downloaded;

                mdlNew.mdl_date_last_uploaded =
                    mdlOld.mdl_date_last_uploaded;

                mdlNew.mdl_last_opened_by =
                    mdlOld.mdl_last_opened_by;

                mdlNew.mdl_last_opened_on =
                    mdlOld.mdl_last_opened_on;

                mdlNew.mdl_date_last_opened =
                    mdlOld.mdl_date_last_opened;

                mdlNew.mdl_last_updated_by =
                    mdlOld.mdl_last_updated_by;

                mdlNew.mdl_last_updated_on =
                    mdlOld.mdl_last_updated_on;

                mdlNew.mdl_date_last_updated =
                    mdlOld.mdl_date_last_updated;

                mdlNew.mdl_already_asked_for_parameters_flag =
                    mdlOld.mdl_already_asked_for_parameters_flag;

                // Rows are appended in the same order as the V2 collection, so row order carries
                // over.
                converted
                    .models
                    .Add(mdlNew);
            }

            // Blocks.

            foreach (RepositoryV2.iea_blocks_v blkOld in originalv2.blocks)
            {
                // blk_id and mdl_id are copied as they are. Fields and pending changes point at
                // blocks by blk_id, and blocks point at their model by mdl_id.
                RepositoryV3.iea_blocks_v blkNew =
                    new RepositoryV3.iea_blocks_v();

                blkNew.blk_id =
                    blkOld.blk_id;

                blkNew.mdl_id =
                    blkOld.mdl_id;

                blkNew.blk_code =
                    blkOld.blk_code;

                blkNew.blk_label_singular =
                    blkOld.blk_label_singular;

                blkNew.blk_label_plural =
                    blkOld.blk_label_plural;

                blkNew.blk_download_order =
                    blkOld.blk_download_order;

                blkNew.blk_upload_order =
                    blkOld.blk_upload_order;

                blkNew.blk_select_business_object =
                    blkOld.blk_select_business_object;

                blkNew.blk_select_clause =
                    blkOld.blk_select_clause;

                blkNew.blk_select_filter_clause =
                    blkOld.blk_select_filter_clause;

                blkNew.blk_select_ordering_clause =
                    blkOld.blk_select_ordering_clause;

                blkNew.blk_primary_key =
                    blkOld.blk_primary_key;

                blkNew.blk_transaction_expression =
                    blkOld.blk_transaction_expression;

                blkNew.blk_layout_range =
                    blkOld.blk_layout_range;

                // Enums are mapped by member name and the switch has no default branch. If the V2
                // value matches none of the three cases, blk_repeat_columns_along keeps whatever
                // value the freshly constructed V3 block gave it.
                switch (blkOld.blk_repeat_columns_along)
                {
                    case RepositoryV2.iea_blocks_vBlk_repeat_columns_along.left_to_right:
                        blkNew.blk_repeat_columns_along =
                            RepositoryV3.iea_blocks_vBlk_repeat_columns_along.left_to_right;
                        break;

                    case RepositoryV2.iea_blocks_vBlk_repeat_columns_along.right_to_left:
                        blkNew.blk_repeat_columns_along =
                            RepositoryV3.iea_blocks_vBlk_repeat_columns_along.right_to_left;
                        break;

                    case RepositoryV2.iea_blocks_vBlk_repeat_columns_along.inside_to_outside:
                        blkNew.blk_repeat_columns_along =
                            RepositoryV3.iea_blocks_vBlk_repeat_columns_along.inside_to_outside;
                        break;
                }

                // Two members, to_same and to_opposite, are mapped by name. Any other value leaves
                // the V3 property as the constructor set it.
                switch (blkOld.blk_repeat_columns_direction)
                {
                    case RepositoryV2.iea_blocks_vBlk_repeat_columns_direction.to_same:
                        blkNew.blk_repeat_columns_direction =
                            RepositoryV3.iea_blocks_vBlk_repeat_columns_direction.to_same;
                        break;

                    case RepositoryV2.iea_blocks_vBlk_repeat_columns_direction.to_opposite:
                        blkNew.blk_repeat_columns_direction =
                            RepositoryV3.iea_blocks_vBlk_repeat_columns_direction.to_opposite;
                        break;
                }

                // Same mapping for rows: top_to_bottom, bottom_to_top and inside_to_outside carry
                // over by name. Unmatched values leave the V3 default.
                switch (blkOld.blk_repeat_rows_along)
                {
                    case RepositoryV2.iea_blocks_vBlk_repeat_rows_along.top_to_bottom:
                        blkNew.blk_repeat_rows_along =
                            RepositoryV3.iea_blocks_vBlk_repeat_rows_along.top_to_bottom;
                        break;

                    case RepositoryV2.iea_blocks_vBlk_repeat_rows_along.bottom_to_top:
                        blkNew.blk_repeat_rows_along =
                            RepositoryV3.iea_blocks_vBlk_repeat_rows_along.bottom_to_top;
                        break;

                    case RepositoryV2.iea_blocks_vBlk_repeat_rows_along.inside_to_outside:
                        blkNew.blk_repeat_rows_along =
                            RepositoryV3.iea_blocks_vBlk_repeat_rows_along.inside_to_outside;
                        break;
                }

                // Row direction maps to_same and to_opposite by name. Unmatched values leave the
                // V3 default.
                switch (blkOld.blk_repeat_rows_direction)
                {
                    case RepositoryV2.iea_blocks_vBlk_repeat_rows_direction.to_same:
                        blkNew.blk_repeat_rows_direction =
                            RepositoryV3.iea_blocks_vBlk_repeat_rows_direction.to_same;
                        break;

                    case RepositoryV2.iea_blocks_vBlk_repeat_rows_direction.to_opposite:
                        blkNew.blk_repeat_rows_direction =
                            RepositoryV3.iea_blocks_vBlk_repeat_rows_direction.to_opposite;
                        break;
                }

                blkNew.blk_active_flag =
                    blkOld.blk_active_flag;

                blkNew.blk_allow_insert_flag =
                    blkOld.blk_allow_insert_flag;

                blkNew.blk_allow_update_flag =
                    blkOld.blk_allow_update_flag;

                blkNew.blk_allow_delete_flag =
                    blkOld.blk_allow_delete_flag;

                blkNew.blk_fixed_position =
                    blkOld.blk_fixed_position;

                blkNew.blk_start_position_x =
                    blkOld.blk_start_position_x;

                blkNew.blk_start_position_y =
                    blkOld.blk_start_position_y;

                blkNew.blk_start_position_z =
                    blkOld.blk_start_position_z;

                // blk_id_anchor_to is copied as is. Because blk_id is preserved, an anchor still
                // points at the same block after conversion.
                blkNew.blk_id_anchor_to =
                    blkOld.blk_id_anchor_to;

                // All eight corner combinations of top/bottom, left/right and front/behind are
                // mapped by name. A value outside them leaves the V3 default.
                switch (blkOld.blk_anchor_to_corner)
                {
                    case RepositoryV2.iea_blocks_vBlk_anchor_to_corner.bottom_left_behind:
                        blkNew.blk_anchor_to_corner =
                            RepositoryV3.iea_blocks_vBlk_anchor_to_corner.bottom_left_behind;
                        break;

                    case RepositoryV2.iea_blocks_vBlk_anchor_to_corner.bottom_left_front:
                        blkNew.blk_anchor_to_corner =
                            RepositoryV3.iea_blocks_vBlk_anchor_to_corner.bottom_left_front;
                        break;

                    case RepositoryV2.iea_blocks_vBlk_anchor_to_corner.bottom_right_behind:
                        blkNew.blk_anchor_to_corner =
                            RepositoryV3.iea_blocks_vBlk_anchor_to_corner.bottom_right_behind;
                        break;

                    case RepositoryV2.iea_blocks_vBlk_anchor_to_corner.bottom_right_front:
                        blkNew.blk_anchor_to_corner =
                            RepositoryV3.iea_blocks_vBlk_anchor_to_corner.bottom_right_front;
                        break;

                    case RepositoryV2.iea_blocks_vBlk_anchor_to_corner.top_left_behind:
                        blkNew.blk_anchor_to_corner =
                            RepositoryV3.iea_blocks_vBlk_anchor_to_corner.top_left_behind;
                        break;

                    case RepositoryV2.iea_blocks_vBlk_anchor_to_corner.top_left_front:
                        blkNew.blk_anchor_to_corner =
                            RepositoryV3.iea_blocks_vBlk_anchor_to_corner.top_left_front;
                        break;

                    case RepositoryV2.iea_blocks_vBlk_anchor_to_corner.top_right_behind:
                        blkNew.blk_anchor_to_corner =
                            RepositoryV3.iea_blocks_vBlk_anchor_to_corner.top_right_behind;
                        break;

                    case RepositoryV2.iea_blocks_vBlk_anchor_to_corner.top_right_front:
                        blkNew.blk_anchor_to_corner =
                            RepositoryV3.iea_blocks_vBlk_anchor_to_corner.top_right_front;
                        break;
                }

                // The offsets, constraints, border widths and current extents below are copied one
                // to one, with no conversion of units or axes.
                blkNew.blk_anchor_offset_x =
                    blkOld.blk_anchor_offset_x;

                blkNew.blk_anchor_offset_y =
                    blkOld.blk_anchor_offset_y;

                blkNew.blk_anchor_offset_z =
                    blkOld.blk_anchor_offset_z;

                blkNew.blk_constrain_min_x =
                    blkOld.blk_constrain_min_x;

                blkNew.blk_constrain_max_x =
                    blkOld.blk_constrain_max_x;

                blkNew.blk_constrain_min_y =
                    blkOld.blk_constrain_min_y;

                blkNew.blk_constrain_max_y =
                    blkOld.blk_constrain_max_y;

                blkNew.blk_constrain_min_z =
                    blkOld.blk_constrain_min_z;

                blkNew.blk_constrain_max_z =
                    blkOld.blk_constrain_max_z;

                blkNew.blk_border_width_left =
                    blkOld.blk_border_width_left;

                blkNew.blk_border_width_right =
                    blkOld.blk_border_width_right;

                blkNew.blk_border_width_top =
                    blkOld.blk_border_width_top;

                blkNew.blk_border_width_bottom =
                    blkOld.blk_border_width_bottom;

                blkNew.blk_border_width_front =
                    blkOld.blk_border_width_front;

                blkNew.blk_border_width_behind =
                    blkOld.blk_border_width_behind;

                blkNew.blk_comment =
                    blkOld.blk_comment;

                blkNew.blk_named_range_data =
                    blkOld.blk_named_range_data;

                blkNew.blk_named_range_border =
                    blkOld.blk_named_range_border;

                // blk_last_transaction_seen is copied unchanged, so the converted data keeps the
                // same last-seen transaction marker as the V2 data.
                blkNew.blk_last_transaction_seen =
                    blkOld.blk_last_transaction_seen;

                blkNew.blk_current_min_x =
                    blkOld.blk_current_min_x;

                blkNew.blk_current_max_x =
                    blkOld.blk_current_max_x;

                blkNew.blk_current_min_y =
                    blkOld.blk_current_min_y;

                blkNew.blk_current_max_y =
                    blkOld.blk_current_max_y;

                blkNew.blk_current_min_z =
                    blkOld.blk_current_min_z;

                blkNew.blk_current_max_z =
                    blkOld.blk_current_max_z;

                blkNew.blk_has_done_layout =
                    blkOld.blk_has_done_layout;

                converted
                    .blocks
                    .Add(blkNew);
            }

            // Fields.

            foreach (RepositoryV2.iea_fields_v fidOld in originalv2.fields)
            {
                // Each field keeps fid_id and blk_id. changed_fields rows point at fields through
                // fid_id, so keeping it preserves that link.
                RepositoryV3.iea_fields_v fidNew =
                    new RepositoryV3.iea_fields_v();

                fidNew.fid_id =
                    fidOld.fid_id;

                fidNew.blk_id =
                    fidOld.blk_id;

                fidNew.fid_name =
                    fidOld.fid_name;

                fidNew.fid_internal_datatype =
                    fidOld.fid_internal_datatype;

                // The property names differ here: V2 fid_sync_back feeds V3 fid_sync_back_flag.
                fidNew.fid_sync_back_flag =
                    fidOld.fid_sync_back;

                fidNew.fid_expression_flag =
                    fidOld.fid_expression_flag;

                // Comparing with true gives a plain true or false. If the V2 property is a
                // nullable bool, null becomes false, while true and false carry over as they are.
                fidNew.fid_read_only_flag =
                    true ==
                    fidOld.fid_read_only_flag;

                fidNew.fid_default_value =
                    fidOld.fid_default_value;

                fidNew.fid_sorting_order =
                    fidOld.fid_sorting_order;

                fidNew.fid_list_source =
                    fidOld.fid_list_source;

                fidNew.fid_list_code_field =
                    fidOld.fid_list_code_field;

                fidNew.fid_list_value_field =
                    fidOld.fid_list_value_field;

                converted
                    .fields
                    .Add(fidNew);
            }

            // Pending changes.

            foreach (RepositoryV2.iea_pending_changes_v pceOld in originalv2.pending_changes)
            {
                // Each pending change keeps pce_id, pce_seq and blk_id. Changed fields point at
                // their pending change through pce_id, so keeping it keeps those rows attached.
                RepositoryV3.iea_pending_changes_v pceNew =
                    new RepositoryV3.iea_pending_changes_v();

                pceNew.pce_id =
                    pceOld.pce_id;

                pceNew.pce_seq =
                    pceOld.pce_seq;

                pceNew.blk_id =
                    pceOld.blk_id;

                pceNew.pce_pk_value =
                    pceOld.pce_pk_value;

                pceNew.pce_transaction_last_updated =
                    pceOld.pce_transaction_last_updated;

                // The three actions DELETE, INSERT and UPDATE map by name. With no default branch,
                // any other V2 value leaves pce_action at the V3 constructor's value.
                switch (pceOld.pce_action)
                {
                    case RepositoryV2.iea_pending_changes_vPce_action.DELETE:
                        pceNew.pce_action =
                            RepositoryV3.iea_pending_changes_vPce_action.DELETE;
                        break;

                    case RepositoryV2.iea_pending_changes_vPce_action.INSERT:
                        pceNew.pce_action =
                            RepositoryV3.iea_pending_changes_vPce_action.INSERT;
                        break;

                    case RepositoryV2.iea_pending_changes_vPce_action.UPDATE:
                        pceNew.pce_action =
                            RepositoryV3.iea_pending_changes_vPce_action.UPDATE;
                        break;
                }

                // The first and last change audit values are copied unchanged, so the converted
                // pending changes keep the history of who changed them and when.
                pceNew.pce_first_date_of_change =
                    pceOld.pce_first_date_of_change;

                pceNew.pce_first_changed_by =
                    pceOld.pce_first_changed_by;

                pceNew.pce_first_changed_on =
                    pceOld.pce_first_changed_on;

                pceNew.pce_last_date_of_change =
                    pceOld.pce_last_date_of_change;

                pceNew.pce_last_changed_by =
                    pceOld.pce_last_changed_by;

                pceNew.pce_last_changed_on =
                    pceOld.pce_last_changed_on;

                converted
                    .pending_changes
                    .Add(pceNew);
            }

            // Changed fields.

            foreach (RepositoryV2.iea_changed_fields_v cfdOld in originalv2.changed_fields)
            {
                // Changed fields keep cfd_id and both foreign keys, fid_id and pce_id, along with
                // the old and new values, so each one still ties a field to its pending change.
                RepositoryV3.iea_changed_fields_v cfdNew =
                    new RepositoryV3.iea_changed_fields_v();

                cfdNew.cfd_id =
                    cfdOld.cfd_id;

                cfdNew.fid_id =
                    cfdOld.fid_id;

                cfdNew.pce_id =
                    cfdOld.pce_id;

                cfdNew.cfd_old_value =
                    cfdOld.cfd_old_value;

                cfdNew.cfd_new_value =
                    cfdOld.cfd_new_value;

                converted
                    .changed_fields
                    .Add(cfdNew);
            }

            // Parameters.

            foreach (RepositoryV2.iea_parameters_v prrOld in originalv2.parameters)
            {
                // Parameters keep prr_id and mdl_id. Both the default and the current value are
                // copied, so any value already chosen for a parameter survives the conversion.
                RepositoryV3.iea_parameters_v prrNew =
                    new RepositoryV3.iea_parameters_v();

                prrNew.prr_id =
                    prrOld.prr_id;

                prrNew.mdl_id =
                    prrOld.mdl_id;

                prrNew.prr_code =
                    prrOld.prr_code;

                prrNew.prr_description =
                    prrOld.prr_description;

                prrNew.prr_default_value =
                    prrOld.prr_default_value;

                prrNew.prr_current_value =
                    prrOld.prr_current_value;

                converted
                    .parameters
                    .Add(prrNew);
            }

            // Hooks.

            foreach (RepositoryV2.iea_hooks_v hokOld in originalv2.hooks)
            {
                // Hooks keep hok_id, mdl_id, load order and active flag, so the set of hooks and
                // their load order carry over unchanged.
                RepositoryV3.iea_hooks_v hokNew =
                    new RepositoryV3.iea_hooks_v();

                hokNew.hok_id =
                    hokOld.hok_id;

                hokNew.mdl_id =
                    hokOld.mdl_id;

                hokNew.hok_code =
                    hokOld.hok_code;

                hokNew.hok_load_order =
                    hokOld.hok_load_order;

                hokNew.hok_active_flag =
                    hokOld.hok_active_flag;

                hokNew.hok_description =
                    hokOld.hok_description;

                // The three languages Internal, PCS and VBS map by name. Any other V2 value leaves
                // hok_language at the V3 constructor's value.
                switch (hokOld.hok_language)
                {
                    case RepositoryV2.iea_hooks_vHok_language.Internal:
                        hokNew.hok_language =
                            RepositoryV3.iea_hooks_vHok_language.Internal;
                        break;

                    case RepositoryV2.iea_hooks_vHok_language.PCS:
                        hokNew.hok_language =
                            RepositoryV3.iea_hooks_vHok_language.PCS;
                        break;

                    case RepositoryV2.iea_hooks_vHok_language.VBS:
                        hokNew.hok_language =
                            RepositoryV3.iea_hooks_vHok_language.VBS;
                        break;
                }

                // The definition, location URL, content and comment are copied as they are. The
                // hook content is not parsed or rewritten during conversion.
                hokNew.hok_definition =
                    hokOld.hok_definition;

                hokNew.hok_location_url =
                    hokOld.hok_location_url;

                hokNew.hok_content =
                    hokOld.hok_content;

                hokNew.hok_comment =
                    hokOld.hok_comment;

                converted
                    .hooks
                    .Add(hokNew);
            }

            // The V3 graph holds new row objects, but each scalar value is assigned straight from
            // the V2 row without transformation, except for the enum mappings and the read-only
            // flag comparison.
            return
                converted;
        }
    }
}
