using Draritix.Data.Windows.Client;
using Draritix.Producer.Data;
using Infragistics.Win.UltraWinGrid;
using Draritix.Data;
using System.Windows.Forms;


namespace Draritix.Producer.Windows.Forms
{
    /// <summary>
    /// This class represents the Details for the FenladexModuleParametersV view.
    /// </summary>
    public class ModuleParameterDetails : DetailsBase<FenladexModuleParametersVCollection, FenladexModuleParametersVEntity, FenladexModuleParametersVFactory, FenladexModuleParametersVFields, FenladexModuleParametersVRelations, FenladexModuleParametersVEntityInformation>
    {
        #region Builders

        #endregion

        #region CellDefinitions

        /// <summary>
        /// Gets the cell definitions.
        /// </summary>
        protected override DetailsCellDefinitionCollection GetCellDefinitions()
        {
            // A new collection is built for each call, so repeated layout builds never share
            // cells.
            DetailsCellDefinitionCollection cellDefinitions = new DetailsCellDefinitionCollection(this.ownerClass, this.executionOptionsClass);

            {
                // All parameter fields go into one column of the default group, in the order of
                // the Add calls.
                DetailsColumnDefinition column = cellDefinitions.DefaultGroup.Add(this.ownerClass, this.executionOptionsClass);

                // This field is taken from FenladexModuleViewUsagesVFields rather than
                // FenladexModuleParametersVFields, so the module code cell is bound through that
                // other view's field definition.
                column.Add(this.ownerClass, this.executionOptionsClass, FenladexModuleViewUsagesVFields.Current.mde_code);
                // Parameter fields follow the module code, so the owning module shows above each
                // parameter's name.
                column.Add(this.ownerClass, this.executionOptionsClass, FenladexModuleParametersVFields.Current.mpr_name);
                column.Add(this.ownerClass, this.executionOptionsClass, FenladexModuleParametersVFields.Current.mpr_definition);
                column.Add(this.ownerClass, this.executionOptionsClass, FenladexModuleParametersVFields.Current.mpr_data_type);
                // The sorting order is listed with the type and nullability fields, so the
                // parameter's position and shape read together.
                column.Add(this.ownerClass, this.executionOptionsClass, FenladexModuleParametersVFields.Current.mpr_sorting_order);
                column.Add(this.ownerClass, this.executionOptionsClass, FenladexModuleParametersVFields.Current.mpr_nullable_flag);
                // The default value expression follows the nullable flag it relates to.
                column.Add(this.ownerClass, this.executionOptionsClass, FenladexModuleParametersVFields.Current.mpr_default_value_expression);
                column.Add(this.ownerClass, this.executionOptionsClass, FenladexModuleParametersVFields.Current.mpr_autocompleted_flag);
                column.Add(this.ownerClass, this.executionOptionsClass, FenladexModuleParametersVFields.Current.mpr_documentation);
            }

            // One column holding nine fields is returned.
            return cellDefinitions;
        }

        #endregion

        #region HelpTopic

        /// <summary>
        /// Returns a string identifying the help topic for this form, which can be used to generate
        /// context-sensitive help.
        /// </summary>
        public override string HelpTopic => "fenladex_producer_module_parameter_details";

        #endregion
    }
}
