using System.Collections.Generic;
using Infragistics.Win.UltraWinGrid;
using Draritix.Basics;
using Draritix.Data;
using Draritix.Producer.Data;
using Draritix.Producer.Windows.Forms.Properties;

namespace Draritix.Producer.Windows.Forms
{
    /// <summary>
    /// List screen for FenladexPartitionsV.
    /// </summary>
    public class PartitionList : ListBase<FenladexPartitionsVCollection, FenladexPartitionsVEntity, FenladexPartitionsVFactory, FenladexPartitionsVFields, FenladexPartitionsVRelations, FenladexPartitionsVEntityInformation>
    {
        /// <summary>
        /// Defines the columns shown in the list.
        /// </summary>
        /// <returns></returns>
        protected override DisplayColumnDefinitionCollection GetColumnDefinitions()
        {
            // Partitions are listed by number first, followed by their free-text description and
            // documentation.
            var columnDefinitions = new DisplayColumnDefinitionCollection();

            // A partition number is never entered as negative in this grid, because the column
            // disallows values below zero.
            columnDefinitions.Add(ownerClass, executionOptionsClass, FenladexPartitionsVFields.Current.ptn_partition_number, options: ColumnOptions.NumberDisallowNegative);
            columnDefinitions.Add(ownerClass, executionOptionsClass, FenladexPartitionsVFields.Current.ptn_description, options: ColumnOptions.CellMultiline);
            // The documentation column is multiline, so long text keeps its line breaks in the
            // cell.
            columnDefinitions.Add(ownerClass, executionOptionsClass, FenladexPartitionsVFields.Current.ptn_documentation, options: ColumnOptions.CellMultiline);

            return columnDefinitions;
        }

        /// <summary>
        /// Help topic of this list.
        /// </summary>
        public override string HelpTopic => "fenladex_producer_partition_list";

        /// <summary>
        /// Create an instance of your summary screen
        /// </summary>
        /// <param name="owner">global state object instance</param>
        /// <param name="executionOptions">execution options</param>
        /// <returns></returns>
        protected override ISummaryBaseForm CreateSummaryForm(GlobalState owner, ExecutionOptions executionOptions)
        {
            // Each call creates a new summary form that shares this list's global state.
            return new PartitionSummaryForm();
        }

        /// <summary>
        /// Create an instance of your edit screen
        /// </summary>
        /// <param name="owner">global state object instance</param>
        /// <param name="executionOptions">execution options</param>
        /// <returns></returns>
        protected override IDetailsEditBaseForm CreateAddEditForm(GlobalState owner, ExecutionOptions executionOptions)
        {
            return new PartitionEditForm();
        }
    }
}
