using Draritix.Basics;
using Draritix.Data;

using Draritix.Producer.Data;

namespace Draritix.Producer.Windows.Forms
{
    /// <summary>
    /// Form htu_logging / Tab SQL Parameters.
    /// List of Uslg_Logging
    /// </summary>
    public class LoggingParameterValuesList : ListBase<FenladexLggParameterValuesVCollection,
                                                       FenladexLggParameterValuesVEntity,
                                                       FenladexLggParameterValuesVFactory,
                                                       FenladexLggParameterValuesVFields,
                                                       FenladexLggParameterValuesVRelations,
                                                       FenladexLggParameterValuesVEntityInformation>
    {
        /// <summary>
        /// Gets the columns to display in the list.
        /// </summary>
        /// <returns>Definition of the displayed columns.</returns>
        protected override DisplayColumnDefinitionCollection GetColumnDefinitions()
        {
            // Get
            var rto = new DisplayColumnDefinitionCollection();

            // lgg_seq comes first so each parameter can be tied to the logged step it belongs to.
            rto.Add(ownerClass, executionOptionsClass, FenladexLggParameterValuesVFields.Current.lgg_seq, options: ColumnOptions.None);
            rto.Add(ownerClass, executionOptionsClass, FenladexLggParameterValuesVFields.Current.lpe_code, options: ColumnOptions.None);
            // Parameter values may be long or hold line breaks, so they wrap inside the cell.
            rto.Add(ownerClass, executionOptionsClass, FenladexLggParameterValuesVFields.Current.lpe_value, options: ColumnOptions.CellMultiline);

            return rto;
        }

        /// <summary>
        /// Gets the default sort order.
        /// </summary>
        /// <returns>May be null for using sorting in the listview.</returns>
        public override QueryObject DefaultQueryObject
        {
            get
            {
                // Any query from the base is kept, and the sorts are added to it; without a base
                // query a new one is created so the sorts still apply.
                var q = base.DefaultQueryObject ?? new QueryObject();

                // The rows are sorted by lgg_id first, which keeps the parameters of one log entry
                // together.
                q.AddSort(
                    ownerClass,
                    executionOptionsClass,
                    FenladexLggParameterValuesVFields.Current.lgg_id);

                // Within one log entry the rows are then ordered by lpe_code, so the order is the
                // same each time the list loads.
                q.AddSort(
                    ownerClass,
                    executionOptionsClass,
                    FenladexLggParameterValuesVFields.Current.lpe_code);

                return q;
            }
        }

        /// <summary>
        /// Helptopic name.
        /// </summary>
        public override string HelpTopic
        {
            // This topic name is the key used to find the help page, so it has to match the help
            // content exactly.
            get { return "fenladex_producer_logging_parameter_values_list"; }
        }

        /// <summary>
        /// Creates a suitable summary form for this list.
        /// </summary>
        /// <param name="owner">Owner of the summary form.</param>
        /// <param name="executionOptions">User and configuration settings.</param>
        protected override ISummaryBaseForm CreateSummaryForm(GlobalState owner, ExecutionOptions executionOptions)
        {
            // The summary form opened from this list is always a
            // LoggingParameterValuesSummaryForm.
            return new LoggingParameterValuesSummaryForm(owner, executionOptions);
        }

        /// <summary>
        /// Creates a suitable details/edit form for this list.
        /// </summary>
        /// <param name="owner">Owner of the summary form.</param>
        /// <param name="executionOptions">User and configuration settings.</param>
        protected override IDetailsEditBaseForm CreateAddEditForm(GlobalState owner, ExecutionOptions executionOptions)
        {
            // Adding or editing a parameter value from this list always opens a
            // LoggingParameterValuesEditForm.
            return new LoggingParameterValuesEditForm (owner, executionOptions);
        }
    }
}
