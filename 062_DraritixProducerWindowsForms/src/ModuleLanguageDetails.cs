using Draritix.Data.Windows.Client;
using Draritix.Producer.Data;
using Infragistics.Win.UltraWinGrid;
using Draritix.Data;


namespace Draritix.Producer.Windows.Forms
{
    /// <summary>
    /// This class represents the Details for the FenladexModuleLanguagesV view.
    /// </summary>
    public class ModuleLanguageDetails : DetailsBase<FenladexModuleLanguagesVCollection, FenladexModuleLanguagesVEntity, FenladexModuleLanguagesVFactory, FenladexModuleLanguagesVFields, FenladexModuleLanguagesVRelations, FenladexModuleLanguagesVEntityInformation>
    {
        #region Builders

        #endregion

        #region CellDefinitions

        /// <summary>
        /// Gets the cell definitions.
        /// </summary>
        protected override DetailsCellDefinitionCollection GetCellDefinitions()
        {
            // A new collection is built for each call, so the language screen layout is
            // independent of any earlier call.
            DetailsCellDefinitionCollection cellDefinitions = new DetailsCellDefinitionCollection(this.ownerClass, this.executionOptionsClass);

            {
                // All language fields go into one column of the default group, and their on-screen
                // order follows the Add calls.
                DetailsColumnDefinition column = cellDefinitions.DefaultGroup.Add(this.ownerClass, this.executionOptionsClass);

                // The language code leads, so the key of the record is the first row shown.
                column.Add(this.ownerClass, this.executionOptionsClass, FenladexModuleLanguagesVFields.Current.mle_code);
                column.Add(this.ownerClass, this.executionOptionsClass, FenladexModuleLanguagesVFields.Current.mle_description);
                // The icon URL is shown as a plain field of the record in the last row.
                column.Add(this.ownerClass, this.executionOptionsClass, FenladexModuleLanguagesVFields.Current.mle_icon_url);
            }

            // One column holding three fields is returned.
            return cellDefinitions;
        }

        #endregion

        #region HelpTopic

        /// <summary>
        /// Returns a string identifying the help topic for this form, which can be used to generate
        /// context-sensitive help.
        /// </summary>
        public override string HelpTopic => "fenladex_producer_module_language_details";

        #endregion
    }
}
