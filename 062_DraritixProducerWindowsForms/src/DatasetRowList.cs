/*
 * Configures a listing grid for dataset row records from the FenladexDatasetRowsV view. It
 * supplies the column set, help key, and the row summary and edit forms. When the list is
 * activated inside a DatasetSummary through the dataset-to-rows relation, Activate removes the
 * dst_code column. It then calls the base activation, which runs even if that check fails with an
 * exception.
 */
using System;
using System.Windows.Forms;
using Draritix.Producer.Data;
using Draritix.Producer.Eql;
using Draritix.Producer.Windows.Forms;
using Infragistics.Win.UltraWinGrid;
using Draritix.Basics;
using Draritix.Data.Windows;
using Draritix.Data.Windows.Forms.Style;

namespace Draritix.Producer.Windows.Forms
{
    /// <summary>
    /// Listing of Dataset Rows.
    /// </summary>
    public class DatasetRowList : ListBase<FenladexDatasetRowsVCollection, FenladexDatasetRowsVEntity, FenladexDatasetRowsVFactory, FenladexDatasetRowsVFields, FenladexDatasetRowsVRelations, FenladexDatasetRowsVEntityInformation>
    {
        /// <summary>
        /// dst_code, phase and sequence come first with default options. The documentation column
        /// and all five payload columns are marked CellMultiline.
        /// </summary>
        protected override DisplayColumnDefinitionCollection GetColumnDefinitions()
        {
            var resultInformationSchema = new DisplayColumnDefinitionCollection();

            resultInformationSchema.Add(
                ownerClass, executionOptionsClass,
                FenladexDatasetRowsVFields.Current.dst_code);

            resultInformationSchema.Add(
                ownerClass, executionOptionsClass,
                FenladexDatasetRowsVFields.Current.drw_phase);

            resultInformationSchema.Add(
                ownerClass, executionOptionsClass,
                FenladexDatasetRowsVFields.Current.drw_seq);

            resultInformationSchema.Add(
                ownerClass, executionOptionsClass,
                FenladexDatasetRowsVFields.Current.drw_documentation,
                cellOptions: ColumnOptions.CellMultiline);

            // drw_payload_column1 through drw_payload_column5 are added one by one with identical
            // options. Adding a sixth payload column would need another Add call here.
            resultInformationSchema.Add(
                ownerClass, executionOptionsClass,
                FenladexDatasetRowsVFields.Current.drw_payload_column1,
                cellOptions: ColumnOptions.CellMultiline);

            resultInformationSchema.Add(
                ownerClass, executionOptionsClass,
                FenladexDatasetRowsVFields.Current.drw_payload_column2,
                cellOptions: ColumnOptions.CellMultiline);

            resultInformationSchema.Add(
                ownerClass, executionOptionsClass,
                FenladexDatasetRowsVFields.Current.drw_payload_column3,
                cellOptions: ColumnOptions.CellMultiline);

            resultInformationSchema.Add(
                ownerClass, executionOptionsClass,
                FenladexDatasetRowsVFields.Current.drw_payload_column4,
                cellOptions: ColumnOptions.CellMultiline);

            resultInformationSchema.Add(
                ownerClass, executionOptionsClass,
                FenladexDatasetRowsVFields.Current.drw_payload_column5,
                cellOptions: ColumnOptions.CellMultiline);

            return resultInformationSchema;
        }

        public override string HelpTopic
        {
            get { return "fenladex_producer_dataset_row_list"; }
        }

        protected override ISummaryBaseForm CreateSummaryForm(GlobalState owner, ExecutionOptions executionOptions)
        {
            return new DatasetRowSummaryForm();
        }

        protected override IDetailsEditBaseForm CreateAddEditForm(GlobalState owner, ExecutionOptions executionOptions)
        {
            return new DatasetRowEditForm();
        }

        /// <summary>
        /// Runs the parent check before base.Activate, so the column removal happens before the
        /// base activation.
        /// </summary>
        public override void Activate()
        {
            try
            {
                ISummaryBase parentSummary = WindowsUIHelper.FindParentOrSelf<ISummaryBase>(ownerClass, executionOptionsClass, this);

                // Both conditions must hold: the host found by FindParentOrSelf must be a
                // DatasetSummary, and Relation must be the dataset-to-rows relation.
                if (null != parentSummary
                    && parentSummary is DatasetSummary
                    && Relation == FenladexDatasetsVRelations.Current.DstToFenladexDatasetRowsVUsingDstId)
                {
                    // Removed by the field's Name. Under any other host or relation, dst_code
                    // stays visible.
                    ColumnDefinitions.Remove(FenladexDatasetRowsVFields.Current.dst_code.Name);
                }
            }
            catch (Exception ex)
            {
                // Exceptions from the lookup or removal are passed to HandleUnexpectedException
                // and are not rethrown.
                ApplicationErrorHelper.HandleUnexpectedException(ownerClass, executionOptionsClass, null, ex);
            }

            base.Activate();
        }
    }
}
