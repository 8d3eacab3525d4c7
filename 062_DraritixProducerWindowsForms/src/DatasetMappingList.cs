/*
 * Configures a listing grid for dataset mapping rows from the FenladexDatasetMappingsV view. It
 * supplies the column set, help key, and the mapping summary and edit forms. Activate checks which
 * summary hosts the list and which relation it was opened through. Shown under a ViewSummary
 * through the view relation, it drops viw_code; shown under a DatasetSummary through the dataset
 * relation, it drops dst_code. Then it hands over to the base class.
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
    /// Listing of Dataset Mappings.
    /// </summary>
    public class DatasetMappingList : ListBase<FenladexDatasetMappingsVCollection, FenladexDatasetMappingsVEntity, FenladexDatasetMappingsVFactory, FenladexDatasetMappingsVFields, FenladexDatasetMappingsVRelations, FenladexDatasetMappingsVEntityInformation>
    {
        /// <summary>
        /// Description, documentation and the string-to-datatype SQL are multiline cells. Codes,
        /// column position and column name keep Add's default options.
        /// </summary>
        protected override DisplayColumnDefinitionCollection GetColumnDefinitions()
        {
            var resultInformationSchema = new DisplayColumnDefinitionCollection();

            resultInformationSchema.Add(
                ownerClass, executionOptionsClass,
                FenladexDatasetMappingsVFields.Current.dmg_description,
                cellOptions: ColumnOptions.CellMultiline);

            resultInformationSchema.Add(
                ownerClass, executionOptionsClass,
                FenladexDatasetMappingsVFields.Current.dmg_documentation,
                cellOptions: ColumnOptions.CellMultiline);

            resultInformationSchema.Add(
                ownerClass, executionOptionsClass,
                FenladexDatasetMappingsVFields.Current.dmg_code);

            resultInformationSchema.Add(
                ownerClass, executionOptionsClass,
                FenladexDatasetMappingsVFields.Current.dst_code);

            resultInformationSchema.Add(
                ownerClass, executionOptionsClass,
                FenladexDatasetMappingsVFields.Current.viw_code);

            resultInformationSchema.Add(
                ownerClass, executionOptionsClass,
                FenladexDatasetMappingsVFields.Current.dmg_column_position);

            resultInformationSchema.Add(
                ownerClass, executionOptionsClass,
                FenladexDatasetMappingsVFields.Current.dmg_column_name);

            resultInformationSchema.Add(
                ownerClass, executionOptionsClass,
                FenladexDatasetMappingsVFields.Current.dmg_string2datatype_sql,
                cellOptions: ColumnOptions.CellMultiline);

            return resultInformationSchema;
        }

        public override string HelpTopic
        {
            get { return "fenladex_producer_dataset_mapping_list"; }
        }

        protected override ISummaryBaseForm CreateSummaryForm(GlobalState owner, ExecutionOptions executionOptions)
        {
            return new DatasetMappingSummaryForm();
        }

        protected override IDetailsEditBaseForm CreateAddEditForm(GlobalState owner, ExecutionOptions executionOptions)
        {
            return new DatasetMappingEditForm();
        }

        public override void Activate()
        {
            try
            {
                // The parent is looked up once and reused by both checks below.
                ISummaryBase parentSummary = WindowsUIHelper.FindParentOrSelf<ISummaryBase>(ownerClass, executionOptionsClass, this);

                // The two checks are independent ifs, each pairing one summary type with one
                // specific relation. A list opened under a matching summary type but through a
                // different relation keeps its columns.
                if (null != parentSummary
                    && parentSummary is ViewSummary
                    && Relation == FenladexViewsVRelations.Current.ViwToFenladexDatasetMappingsVUsingViwId)
                {
                    // Removed by field Name from ColumnDefinitions, as in the other list classes.
                    ColumnDefinitions.Remove(FenladexDatasetMappingsVFields.Current.viw_code.Name);
                }

                if (null != parentSummary
                    && parentSummary is DatasetSummary
                    && Relation == FenladexDatasetsVRelations.Current.DstToFenladexDatasetMappingsVUsingDstId)
                {
                    // Drops dst_code only for the DatasetSummary and dataset-to-mappings relation
                    // pairing.
                    ColumnDefinitions.Remove(FenladexDatasetMappingsVFields.Current.dst_code.Name);
                }
            }
            catch (Exception ex)
            {
                // Errors in the lookup or removal are reported here rather than propagated, so
                // activation continues.
                ApplicationErrorHelper.HandleUnexpectedException(ownerClass, executionOptionsClass, null, ex);
            }

            // Called last, after any removals, and reached whether or not the checks threw.
            base.Activate();
        }
    }
}
