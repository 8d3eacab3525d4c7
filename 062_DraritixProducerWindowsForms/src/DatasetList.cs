/*
 * Configures a listing grid for dataset rows from the FenladexDatasetsV view. It supplies the
 * column set, help key, and the summary and edit forms used for a dataset. When the list is
 * activated inside an ApplicationSummary through the application-to-datasets relation, Activate
 * drops the apn_code column before handing over to the base class.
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
    /// Listing of Datasets.
    /// </summary>
    public class DatasetList : ListBase<FenladexDatasetsVCollection, FenladexDatasetsVEntity, FenladexDatasetsVFactory, FenladexDatasetsVFields, FenladexDatasetsVRelations, FenladexDatasetsVEntityInformation>
    {
        /// <summary>
        /// Description, documentation and both SQL default columns are marked CellMultiline. Code,
        /// apn_code and the autocompleted flag use Add's default cell options.
        /// </summary>
        protected override DisplayColumnDefinitionCollection GetColumnDefinitions()
        {
            var resultInformationSchema = new DisplayColumnDefinitionCollection();

            resultInformationSchema.Add(
                ownerClass, executionOptionsClass,
                FenladexDatasetsVFields.Current.dst_description,
                cellOptions: ColumnOptions.CellMultiline);

            resultInformationSchema.Add(
                ownerClass, executionOptionsClass,
                FenladexDatasetsVFields.Current.dst_documentation,
                cellOptions: ColumnOptions.CellMultiline);

            resultInformationSchema.Add(
                ownerClass, executionOptionsClass,
                FenladexDatasetsVFields.Current.dst_code);

            resultInformationSchema.Add(
                ownerClass, executionOptionsClass,
                FenladexDatasetsVFields.Current.apn_code);

            resultInformationSchema.Add(
                ownerClass, executionOptionsClass,
                FenladexDatasetsVFields.Current.dst_autocompleted_flag);

            resultInformationSchema.Add(
                ownerClass, executionOptionsClass,
                FenladexDatasetsVFields.Current.dst_default_string2date_sql,
                cellOptions: ColumnOptions.CellMultiline);

            resultInformationSchema.Add(
                ownerClass, executionOptionsClass,
                FenladexDatasetsVFields.Current.dst_default_string2number_sql,
                cellOptions: ColumnOptions.CellMultiline);

            return resultInformationSchema;
        }

        public override string HelpTopic
        {
            get { return "fenladex_producer_dataset_list"; }
        }

        protected override ISummaryBaseForm CreateSummaryForm(GlobalState owner, ExecutionOptions executionOptions)
        {
            return new DatasetSummaryForm();
        }

        protected override IDetailsEditBaseForm CreateAddEditForm(GlobalState owner, ExecutionOptions executionOptions)
        {
            return new DatasetEditForm();
        }

        /// <summary>
        /// Inspects the hosting summary before the base activation runs. Any exception from the
        /// lookup or the column removal goes to HandleUnexpectedException, so base.Activate is
        /// still reached.
        /// </summary>
        public override void Activate()
        {
            try
            {
                ISummaryBase parentSummary = WindowsUIHelper.FindParentOrSelf<ISummaryBase>(ownerClass, executionOptionsClass, this);

                if (null != parentSummary
                    && parentSummary is ApplicationSummary
                    && Relation == FenladexApplicationsVRelations.Current.ApnToFenladexDatasetsVUsingApnId)
                {
                    // Removes the column only when both the parent type and Relation match. Under
                    // any other parent or relation, apn_code stays in the grid. Removal is by the
                    // field's Name, which is the key ColumnDefinitions is addressed by here.
                    ColumnDefinitions.Remove(FenladexDatasetsVFields.Current.apn_code.Name);
                }
            }
            catch (Exception ex)
            {
                ApplicationErrorHelper.HandleUnexpectedException(ownerClass, executionOptionsClass, null, ex);
            }

            // Runs after any column removal, so the base activation sees the reduced
            // ColumnDefinitions.
            base.Activate();
        }
    }
}
