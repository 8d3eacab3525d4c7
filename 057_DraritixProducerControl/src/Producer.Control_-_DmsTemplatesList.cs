/*
 * Shows template records in a read-only grid built on the generic ListBase. The static constructor
 * builds one column definition set per type, and each instance passes it to the base constructor
 * along with its list name. The file size column has a custom filter handler: when the grid asks
 * for display text, it finds the owning list through the grid's parent, looks up the entity for
 * the row and shows its dct_file_size_c value. GetDefaultFields adds that field to the default
 * list. The summary form, edit form, icon and title overrides return null, and document setup does
 * nothing.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

using Draritix.Data;

using Draritix.Producer.Control;
using Draritix.Producer.Data;
using Draritix.Producer.Windows.Forms;

using Infragistics.Win;
using Infragistics.Win.UltraWinDataSource;
using Infragistics.Win.UltraWinGrid;

namespace Draritix.Producer.Control
{
    public class DmsTemplatesList : ListBase<FenladexControlTemplatesRCollection, FenladexControlTemplatesREntity, FenladexControlTemplatesRFactory, FenladexControlTemplatesRFields, FenladexControlTemplatesRRelations>
    {
        /// <summary>
        /// Shared by every instance. The static constructor assigns it before any instance
        /// constructor runs, so the base constructor never receives null.
        /// </summary>
        private static ColumnDefinitionCollection colDefs;

        static DmsTemplatesList()
        {
            ColumnDefinitionCollection cpmf_c = new ColumnDefinitionCollection();

            cpmf_c.Add(FenladexControlTemplatesRFields.Current.dct_type, null, "dct_type", null, 180, ColumnOptions.ShowReadOnly, null, null, false, false, false, null, null, null, null, null, null, null, null, null, null, null, null, null);
            // This is the only column given CustomDataFilterHandler. As a result, its displayed
            // text comes from dct_file_size_c rather than the raw dct_file_size value.
            cpmf_c.Add(FenladexControlTemplatesRFields.Current.dct_file_size, null, "dct_file_size", null, 150, ColumnOptions.ShowReadOnly, null, null, true, true, true, new CustomDataFilterEventHandler(CustomDataFilterHandler), null, null, null, null, null, null, null, null, null, null, null, null);
            cpmf_c.Add(FenladexControlTemplatesRFields.Current.dct_file_name, null, "dct_file_name", null, 157, ColumnOptions.ShowReadOnly, null, null, true, true, true, null, null, null, null, null, null, null, null, null, null, null, null, null);
            cpmf_c.Add(FenladexControlTemplatesRFields.Current.dct_comment, null, "dct_comment", null, 80, ColumnOptions.ShowReadOnly, null, null, true, true, true, null, null, null, null, null, null, null, null, null, null, null, null, null);
            cpmf_c.Add(FenladexControlTemplatesRFields.Current.dct_status, null, "dct_status", null, 200, ColumnOptions.ShowReadOnly, null, null, true, true, true, null, null, null, null, null, null, null, null, null, null, null, null, null);
            cpmf_c.Add(FenladexControlTemplatesRFields.Current.dct_version_number, null, "dct_version_number", null, 80, ColumnOptions.ShowReadOnly, null, null, true, true, true, null, null, null, null, null, null, null, null, null, null, null, null, null);
            cpmf_c.Add(FenladexControlTemplatesRFields.Current.dct_author_name, null, "dct_author_name", null, 120, ColumnOptions.ShowReadOnly, null, null, true, true, true, null, null, null, null, null, null, null, null, null, null, null, null, null);
            cpmf_c.Add(FenladexControlTemplatesRFields.Current.dct_date_created, null, "dct_date_created", null, 120, ColumnOptions.ShowReadOnly, null, null, true, true, true, null, null, null, null, null, null, null, null, null, null, null, null, null);
            // This is the only column passed a null width; every other column gets an explicit
            // number.
            cpmf_c.Add(FenladexControlTemplatesRFields.Current.lge_code, null, "lge_code", null, null, ColumnOptions.ShowReadOnly, null, null, true, true, true, null, null, null, null, null, null, null, null, null, null, null, null, null);
            cpmf_c.Add(FenladexControlTemplatesRFields.Current.dct_ref_table_label, null, "dct_ref_table_label", null, 200, ColumnOptions.ShowReadOnly, null, null, true, true, true, null, null, null, null, null, null, null, null, null, null, null, null, null);
            cpmf_c.Add(FenladexControlTemplatesRFields.Current.dct_ref_nk, null, "dct_ref_nk", null, 200, ColumnOptions.ShowReadOnly, null, null, true, true, true, null, null, null, null, null, null, null, null, null, null, null, null, null);
            // This is the only column that passes "Template_Type" in its argument list.
            cpmf_c.Add(FenladexControlTemplatesRFields.Current.dct_classifications_c, null, "dct_classifications_c", null, 120, ColumnOptions.ShowReadOnly, null, null, true, true, true, null, "Template_Type", null, null, null, null, null, null, null, null, null, null, null);

            colDefs = cpmf_c;
        }

        public DmsTemplatesList()
            : base(colDefs, "DmsTemplatesList")
        {
        }

        /// <summary>
        /// Because the handler is static, it recovers its instance from the sender. The grid must
        /// be a direct child of a DmsTemplatesList, or the cast throws. The data row's Index must
        /// also match the same position in Collection, or the wrong entity's size is shown.
        /// </summary>
        private static object CustomDataFilterHandler(object sender,
            CustomDataFilterEventArgs e)
        {
            // Get the cell.
            UltraGridCell cell = (UltraGridCell)e.Context;

            // Get the row.
            UltraDataRow row = (UltraDataRow)cell.Row.ListObject;

            // Get the list object.
            DmsTemplatesList parentControl = (DmsTemplatesList)((System.Windows.Forms.Control)(UltraGrid)sender).Parent;

            // Get the entity.
            FenladexControlTemplatesREntity entity = parentControl.Collection[row.Index]; 

            // Every branch sets Handled, so the grid's own conversion is never used for this
            // column.
            switch (e.Direction)
            {
                // Values going back to the owner pass through unchanged.
                case ConversionDirection.EditorToOwner:
                    e.Handled = true;
                    return e.Value;

                // For display, the value the grid supplies is ignored and replaced by the entity's
                // field.
                case ConversionDirection.EditorToDisplay:
                    e.Handled = true;
                    return entity.dct_file_size_c;
                   
                // Any other conversion direction yields null.
                default:
                    e.Handled = true;              
                    return null;
            }
        }

        /// <summary>
        /// Takes the base list's default fields and appends dct_file_size_c. This makes the field
        /// the size display reads part of the defaults alongside the shown columns.
        /// </summary>
        public override List<EntityField> GetDefaultFields()
        {
            List<EntityField> basicFields = base.GetDefaultFields();

            EntityField[] extFields = new EntityField[]
                                          {
                                          FenladexControlTemplatesRFields.Current.dct_file_size_c
                                          };
            return DataUtility.Append(basicFields, extFields);

        }       

        /// <summary>
        /// Returning null supplies no summary form for this list.
        /// </summary>
        protected override ISummaryBaseForm CreateSummaryForm()
        {
            return null;
        }

        /// <summary>
        /// Returning null supplies no add or edit form for this list.
        /// </summary>
        protected override IDetailsEditBaseForm CreateAddEditForm()
        {
            return null;
        }

        /// <summary>
        /// Empty override, so no document setup is done for this list.
        /// </summary>
        protected override void InitializeDocument()
        {
        }

        /// <summary>
        /// This list has no small icon.
        /// </summary>
        public override System.Drawing.Image IconSmall
        {
            get
            {
                return (null);
            }
        }

        /// <summary>
        /// This list has no base title.
        /// </summary>
        public override string BaseTitle
        {
            get
            {
                return null;
            }
        }
    }
}
