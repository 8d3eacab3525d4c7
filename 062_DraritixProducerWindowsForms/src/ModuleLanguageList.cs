using System.Collections.Generic;
using Infragistics.Win.UltraWinGrid;
using Draritix.Basics;
using Draritix.Data;
using Draritix.Producer.Data;
using Draritix.Producer.Windows.Forms.Properties;

namespace Draritix.Producer.Windows.Forms
{
    /// <summary>
    /// List screen for FenladexModuleLanguagesV.
    /// </summary>
    public class ModuleLanguageList : ListBase<FenladexModuleLanguagesVCollection, FenladexModuleLanguagesVEntity, FenladexModuleLanguagesVFactory, FenladexModuleLanguagesVFields, FenladexModuleLanguagesVRelations, FenladexModuleLanguagesVEntityInformation>
    {
        /// <summary>
        /// Defines the columns shown in the list.
        /// </summary>
        /// <returns></returns>
        protected override DisplayColumnDefinitionCollection GetColumnDefinitions()
        {
            // The order of the Add calls sets the order of the columns in the grid, so the code
            // comes first and the icon address last.
            var columnDefinitions = new DisplayColumnDefinitionCollection();

            columnDefinitions.Add(ownerClass, executionOptionsClass, FenladexModuleLanguagesVFields.Current.mle_code);
            // The description can span several lines, so its cell is multiline instead of cutting
            // the text off at the first line break.
            columnDefinitions.Add(ownerClass, executionOptionsClass, FenladexModuleLanguagesVFields.Current.mle_description, options: ColumnOptions.CellMultiline);
            columnDefinitions.Add(ownerClass, executionOptionsClass, FenladexModuleLanguagesVFields.Current.mle_icon_url);

            return columnDefinitions;
        }

        /// <summary>
        /// Help topic of this list.
        /// </summary>
        public override string HelpTopic => "fenladex_producer_module_language_list";

        /// <summary>
        /// Create an instance of your summary screen
        /// </summary>
        /// <param name="owner">global state object instance</param>
        /// <param name="executionOptions">execution options</param>
        /// <returns></returns>
        protected override ISummaryBaseForm CreateSummaryForm(GlobalState owner, ExecutionOptions executionOptions)
        {
            // Each call hands back a new summary form built on the same global state and execution
            // options as this list.
            return new ModuleLanguageSummaryForm();
        }

        /// <summary>
        /// Create an instance of your edit screen
        /// </summary>
        /// <param name="owner">global state object instance</param>
        /// <param name="executionOptions">execution options</param>
        /// <returns></returns>
        protected override IDetailsEditBaseForm CreateAddEditForm(GlobalState owner, ExecutionOptions executionOptions)
        {
            // Each call hands back a new edit form built on the same global state and execution
            // options, so adding and editing share the same context.
            return new ModuleLanguageEditForm();
        }
    }
}
