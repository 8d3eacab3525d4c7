/*
 * Describes the details layout for the modules view. GetCellDefinitions builds a new cell
 * definition collection with one column in its default group and adds module fields to it in a
 * fixed sequence. HelpTopic returns a fixed key for context-sensitive help.
 */
using Draritix.Data.Windows.Client;
using Draritix.Producer.Data;
using System.Windows.Forms;
using Infragistics.Win.UltraWinGrid;
using Draritix.Data;


namespace Draritix.Producer.Windows.Forms
{
    /// <summary>
    /// This class represents the Details for the FenladexModulesV view.
    /// </summary>
    public class ModuleDetails : DetailsBase<FenladexModulesVCollection, FenladexModulesVEntity, FenladexModulesVFactory, FenladexModulesVFields, FenladexModulesVRelations, FenladexModulesVEntityInformation>
    {
        #region Builders

        #endregion

        #region CellDefinitions

        /// <summary>
        /// Gets the cell definitions.
        /// </summary>
        protected override DetailsCellDefinitionCollection GetCellDefinitions()
        {
            // The collection is built on the inherited owner and execution-options fields, which
            // every column and cell in this method also receives.
            DetailsCellDefinitionCollection cellDefinitions = new DetailsCellDefinitionCollection(this.ownerClass, this.executionOptionsClass);

            {
                // All thirteen fields go into this one column of the default group. Unlike the
                // logging details, no entry here passes null in place of a field.
                DetailsColumnDefinition column = cellDefinitions.DefaultGroup.Add(this.ownerClass, this.executionOptionsClass);

                // The apn_code and mle_code fields are added before the module's own mde_ fields.
                // Moving these calls changes their order of registration in the column.
                column.Add(this.ownerClass, this.executionOptionsClass, FenladexModulesVFields.Current.apn_code);
                column.Add(this.ownerClass, this.executionOptionsClass, FenladexModulesVFields.Current.mle_code);
                column.Add(this.ownerClass, this.executionOptionsClass, FenladexModulesVFields.Current.mde_code);
                column.Add(this.ownerClass, this.executionOptionsClass, FenladexModulesVFields.Current.mde_description);
                column.Add(this.ownerClass, this.executionOptionsClass, FenladexModulesVFields.Current.mde_implementation_name);
                column.Add(this.ownerClass, this.executionOptionsClass, FenladexModulesVFields.Current.mde_legacy_name);
                column.Add(this.ownerClass, this.executionOptionsClass, FenladexModulesVFields.Current.mde_autocompleted_flag);
                column.Add(this.ownerClass, this.executionOptionsClass, FenladexModulesVFields.Current.mde_create_flag);
                column.Add(this.ownerClass, this.executionOptionsClass, FenladexModulesVFields.Current.mde_definition);
                column.Add(this.ownerClass, this.executionOptionsClass, FenladexModulesVFields.Current.mde_documentation);
                column.Add(this.ownerClass, this.executionOptionsClass, FenladexModulesVFields.Current.mde_source_code);
                column.Add(this.ownerClass, this.executionOptionsClass, FenladexModulesVFields.Current.mde_binary_code);
                column.Add(this.ownerClass, this.executionOptionsClass, FenladexModulesVFields.Current.mde_icon_url);
            }

            // Each call returns a newly built collection, and nothing here stores it between
            // calls.
            return cellDefinitions;
        }




        #endregion

        #region HelpTopic

        /// <summary>
        /// Returns a string identifying the help topic for this form, which can be used to generate
        /// context-sensitive help.
        /// </summary>
        public override string HelpTopic => "fenladex_producer_module_details";

        #endregion
    }
}
