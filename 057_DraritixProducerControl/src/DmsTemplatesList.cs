/*
 * Shows control template records in a grid list by supplying the generic list base with twelve
 * column definitions, an extra default field, a display converter for the file-size column, and a
 * small icon. The file-size column's converter finds the grid's row, then the list control that
 * hosts the grid, then the entity at that row's index in the control's Collection. For display it
 * returns the entity's dct_file_size_c value, which GetDefaultFields adds to the base field list.
 * Activate fixes the file name header after base activation, and both form factories return null.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Draritix.Basics;
using Draritix.Data;
using Draritix.Producer.Windows.Forms;
using Draritix.Producer.Data;
using Infragistics.Win.UltraWinGrid;

namespace Draritix.Producer.Control
{
    public class DmsTemplatesList : ListBase<FenladexControlTemplatesRCollection,
                                              FenladexControlTemplatesREntity,
                                              FenladexControlTemplatesRFactory,
                                              FenladexControlTemplatesRFields,
                                              FenladexControlTemplatesRRelations,
                                              FenladexControlTemplatesREntityInformation>
    {
        protected override DisplayColumnDefinitionCollection GetColumnDefinitions()
        {
           
            // The capacity of 12 matches the twelve columns added below.
            DisplayColumnDefinitionCollection result = new DisplayColumnDefinitionCollection(12);
            
            // Each column passes its field, a resource-keyed header and a width; most of the
            // remaining optional arguments are null.
            result.Add(ownerClass, executionOptionsClass, FenladexControlTemplatesRFields.Current.dct_type, null, "{res:fenladex_type}", null, 150, ColumnOptions.None, null, null, true, true, true, null, null, null, null, null, null, null, null, null, null, null, null, null, null);
            // Unlike the other columns, the file name column also passes the dct_thumbnail field
            // and a 32-pixel template image resource.
            result.Add(ownerClass, executionOptionsClass, FenladexControlTemplatesRFields.Current.dct_file_name, null, "{res:fenladex_file_name}", null, 280, ColumnOptions.None, null, null, true, true, true, null, null, null, null, null, null, null, null, null, null, null, FenladexControlTemplatesRFields.Current.dct_thumbnail, Properties.Resources.draritix_control_template_32, null);
            // This is the only column given a custom data filter, which changes how its values are
            // shown.
            result.Add(ownerClass, executionOptionsClass, FenladexControlTemplatesRFields.Current.dct_file_size, null, "{res:fenladex_size}", null, 80, ColumnOptions.None, null, null, true, true, true, DctFileSizeCustomDataFilter, null, null, null, null, null, null, null, null, null, null, null, null, null);
            result.Add(ownerClass, executionOptionsClass, FenladexControlTemplatesRFields.Current.dct_comment, null, "{res:fenladex_comment}", null, 200, ColumnOptions.None, null, null, true, true, true, null, null, null, null, null, null, null, null, null, null, null, null, null, null);
            result.Add(ownerClass, executionOptionsClass, FenladexControlTemplatesRFields.Current.dct_status, null, "{res:fenladex_status}", null, 130, ColumnOptions.None, null, null, true, true, true, null, null, null, null, null, null, null, null, null, null, null, null, null, null);
            result.Add(ownerClass, executionOptionsClass, FenladexControlTemplatesRFields.Current.dct_version_number, null, "{res:fenladex_version}", null, 70, ColumnOptions.None, null, null, true, true, true, null, null, null, null, null, null, null, null, null, null, null, null, null, null);
            result.Add(ownerClass, executionOptionsClass, FenladexControlTemplatesRFields.Current.dct_author_name, null, "{res:fenladex_author}", null, 150, ColumnOptions.None, null, null, true, true, true, null, null, null, null, null, null, null, null, null, null, null, null, null, null);
            result.Add(ownerClass, executionOptionsClass, FenladexControlTemplatesRFields.Current.dct_date_created, null, "{res:fenladex_created}", null, 120, ColumnOptions.None, null, null, true, true, true, null, null, null, null, null, null, null, null, null, null, null, null, null, null);
            // The language column is the only one that passes a null width.
            result.Add(ownerClass, executionOptionsClass, FenladexControlTemplatesRFields.Current.lge_code, null, "{res:fenladex_language}", null, null, ColumnOptions.None, null, null, true, true, true, null, null, null, null, null, null, null, null, null, null, null, null, null, null);
            result.Add(ownerClass, executionOptionsClass, FenladexControlTemplatesRFields.Current.dct_ref_table_label, null, "{res:fenladex_origin}", null, 100, ColumnOptions.None, null, null, true, true, true, null, null, null, null, null, null, null, null, null, null, null, null, null, null);
            result.Add(ownerClass, executionOptionsClass, FenladexControlTemplatesRFields.Current.dct_ref_nk, null, "{res:fenladex_identifier}", null, 80, ColumnOptions.None, null, null, true, true, true, null, null, null, null, null, null, null, null, null, null, null, null, null, null);
            // The classifications column passes ";" in an argument slot that every other column
            // leaves null.
            result.Add(ownerClass, executionOptionsClass, FenladexControlTemplatesRFields.Current.dct_classifications_c, null, "{res:fenladex_classifications}", null, 250, ColumnOptions.None, null, null, true, true, true, null, ";", null, null, null, null, null, null, null, null, null, null, null, null);
            return result;
        }

        /// <summary>
        /// Converts file-size cell values for the grid. Each step below is a type check; if any
        /// check fails, the method reaches the end and returns null with Handled false.
        /// </summary>
        private static object DctFileSizeCustomDataFilter(object sender, CustomDataFilterEventArgs e)
        {
            // This state and these options are used only to report an exception from the try
            // block.
            GlobalState globalState = GlobalState.ForEvent("dct_file_sizeCustomDataFilter");
            ExecutionOptions executionOptions = ProducerExecutionOptions.GetExecutionOptions(globalState, null, null, false, "dct_file_sizeCustomDataFilter");

            try
            {
                UltraGridCell cell = e.Context as UltraGridCell;
                if (cell != null)
                {
                    // The data row's Index is later used as a position in the control's
                    // Collection, so this relies on grid rows and collection entries being in the
                    // same order.
                    Infragistics.Win.UltraWinDataSource.UltraDataRow rowView = cell.Row.ListObject as Infragistics.Win.UltraWinDataSource.UltraDataRow;
                    if (rowView != null)
                    {
                        UltraGrid grid = sender as UltraGrid;
                        if (grid != null)
                        {
                            // The grid must sit directly inside a DmsTemplatesList; a grid hosted
                            // anywhere else is left unhandled.
                            DmsTemplatesList form = grid.Parent as DmsTemplatesList;
                            if (form != null)
                            {
                                FenladexControlTemplatesREntity o = form.Collection[rowView.Index];
                                switch (e.Direction)
                                {
                                    // When a value goes from the editor to the owner, it passes
                                    // through unchanged.
                                    case Infragistics.Win.ConversionDirection.EditorToOwner:
                                        e.Handled = true;
                                        return e.Value;
                
                                    // For display, the raw dct_file_size value is replaced by the
                                    // entity's dct_file_size_c value.
                                    case Infragistics.Win.ConversionDirection.EditorToDisplay:
                                        e.Handled = true;
                                        return o.dct_file_size_c;
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // After the exception is reported, execution continues below and the event is
                // marked unhandled.
                ApplicationErrorHelper.HandleUnexpectedException(globalState, executionOptions, null, ex);
            }

            // This is reached for any other conversion direction, a failed type check, or a caught
            // exception.
            e.Handled = false;
            return null;
        }

        public override DatabaseColumnList GetDefaultFields()
        {
            // This field is added so that DctFileSizeCustomDataFilter can read it from each entity
            // when a file-size cell is displayed.
            return base.GetDefaultFields().Append(FenladexControlTemplatesRFields.Current.dct_file_size_c);
        }

        protected override ISummaryBaseForm CreateSummaryForm(GlobalState owner, ExecutionOptions executionOptions)
        {
            // No summary form is provided for this list.
            return null;
        }

        protected override IDetailsEditBaseForm CreateAddEditForm(GlobalState owner, ExecutionOptions executionOptions)
        {
            // No add or edit form is provided for this list.
            return null;
        }

        public override void Activate()
        {
            base.Activate();

            // This runs after base.Activate so the grid layout exists; it looks up the column by
            // the key "dct_file_name" and fixes its header so it stays in view while scrolling
            // sideways.
            UltraGrid.DisplayLayout.Bands[0].Columns["dct_file_name"].Header.Fixed = true;
        }

        public override Image GetIconSmall(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
        {
            // Both arguments are ignored; the same 16-pixel resource image is returned every time.
            return Draritix.Producer.Windows.Forms.Properties.Resources.open_from_dms_16;
        }

        public override string BaseTitle
        {
            get
            {
                // The list provides no title of its own.
                return null;
            }
        }
    }
}
