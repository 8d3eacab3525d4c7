using Draritix.Data.Windows.Client;
using Draritix.Producer.Data;
using Infragistics.Win.UltraWinGrid;
using Draritix.Data;


namespace Draritix.Producer.Windows.Forms
{
    /// <summary>
    /// This class represents the Details for the FenladexLggParameterValuesV view.
    /// </summary>
    public class LoggingParameterValuesDetails : DetailsBase<FenladexLggParameterValuesVCollection, FenladexLggParameterValuesVEntity, FenladexLggParameterValuesVFactory, FenladexLggParameterValuesVFields, FenladexLggParameterValuesVRelations, FenladexLggParameterValuesVEntityInformation>
    {
        #region Builders

        /// <summary>
        /// Default constructor.
        /// </summary>
        public LoggingParameterValuesDetails()
            : base()
        {
        }

        #endregion

        #region CellDefinitions

        /// <summary>
        /// Gets the cell definitions.
        /// </summary>
        protected override DetailsCellDefinitionCollection GetCellDefinitions()
        {
            // Cells are built fresh on every call, so each call returns its own collection and the
            // screen can rebuild its layout without sharing state with earlier calls.
            DetailsCellDefinitionCollection cellDefinitions = new DetailsCellDefinitionCollection(this.ownerClass, this.executionOptionsClass);

            {
                // All fields go into one column of the default group, so the order of the Add
                // calls below is the top-to-bottom order shown on screen.
                DetailsColumnDefinition column = cellDefinitions.DefaultGroup.Add(this.ownerClass, this.executionOptionsClass);
                // The log sequence comes first, so the owning log entry is visible above the
                // parameter code and value it belongs to.
                column.Add(this.ownerClass, this.executionOptionsClass, FenladexLggParameterValuesVFields.Current.lgg_seq);
                column.Add(this.ownerClass, this.executionOptionsClass, FenladexLggParameterValuesVFields.Current.lpe_code);
                column.Add(this.ownerClass, this.executionOptionsClass, FenladexLggParameterValuesVFields.Current.lpe_value);
            }

            // Only one column is ever added here; a second column would need another
            // DefaultGroup.Add call.
            return cellDefinitions;
        }

        #endregion

        #region HelpTopic

        /// <summary>
        /// Returns a string identifying the help topic for this form, which can be used to generate
        /// context-sensitive help.
        /// </summary>
        public override string HelpTopic => "fenladex_producer_logging_parameter_values_details";

        #endregion
    }
}
