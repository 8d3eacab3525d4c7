using System;
using System.Collections.Generic;
using Infragistics.Win.UltraWinGrid;
using Draritix.Basics;
using Draritix.Data;
using Draritix.Producer.Data;
using Draritix.Producer.Windows.Forms.Properties;

namespace Draritix.Producer.Windows.Forms
{
    /// <summary>
    /// List screen for FenladexModuleParametersV.
    /// </summary>
    public class ModuleParameterList : ListBase<FenladexModuleParametersVCollection, FenladexModuleParametersVEntity, FenladexModuleParametersVFactory, FenladexModuleParametersVFields, FenladexModuleParametersVRelations, FenladexModuleParametersVEntityInformation>
    {
        /// <summary>
        /// Defines the columns shown in the list.
        /// </summary>
        /// <returns></returns>
        protected override DisplayColumnDefinitionCollection GetColumnDefinitions()
        {
            // The module code comes first so that removing it inside a module summary still leaves
            // the parameter name leading.
            var columnDefinitions = new DisplayColumnDefinitionCollection();

            columnDefinitions.Add(ownerClass, executionOptionsClass, FenladexModuleParametersVFields.Current.mde_code);
            columnDefinitions.Add(ownerClass, executionOptionsClass, FenladexModuleParametersVFields.Current.mpr_name);
            columnDefinitions.Add(ownerClass, executionOptionsClass, FenladexModuleParametersVFields.Current.mpr_definition);
            columnDefinitions.Add(ownerClass, executionOptionsClass, FenladexModuleParametersVFields.Current.mpr_data_type);
            // The sorting order is shown as a plain column here and does not set how the rows are
            // sorted.
            columnDefinitions.Add(ownerClass, executionOptionsClass, FenladexModuleParametersVFields.Current.mpr_sorting_order);
            columnDefinitions.Add(ownerClass, executionOptionsClass, FenladexModuleParametersVFields.Current.mpr_nullable_flag);
            columnDefinitions.Add(ownerClass, executionOptionsClass, FenladexModuleParametersVFields.Current.mpr_default_value_expression);
            columnDefinitions.Add(ownerClass, executionOptionsClass, FenladexModuleParametersVFields.Current.mpr_documentation);
            columnDefinitions.Add(ownerClass, executionOptionsClass, FenladexModuleParametersVFields.Current.mpr_autocompleted_flag);

            return columnDefinitions;
        }

        /// <summary>
        /// Help topic of this list.
        /// </summary>
        public override string HelpTopic => "fenladex_producer_module_parameter_list";

        /// <summary>
        /// Create an instance of your summary screen
        /// </summary>
        /// <param name="owner">global state object instance</param>
        /// <param name="executionOptions">execution options</param>
        /// <returns></returns>
        protected override ISummaryBaseForm CreateSummaryForm(GlobalState owner, ExecutionOptions executionOptions)
        {
            return new ModuleParameterSummaryForm();
        }

        /// <summary>
        /// Create an instance of your edit screen
        /// </summary>
        /// <param name="owner">global state object instance</param>
        /// <param name="executionOptions">execution options</param>
        /// <returns></returns>
        protected override IDetailsEditBaseForm CreateAddEditForm(GlobalState owner, ExecutionOptions executionOptions)
        {
            return new ModuleParameterEditForm();
        }

        /// <summary>
        /// Hides the module column when the list is shown within a module summary,
        /// then runs the base behavior.
        /// </summary>
        public override void Activate()
        {
            try
            {
                // When no containing summary is found, the check below fails and the module column
                // stays.
                var summary = WindowsUIHelper.FindParentOrSelf<ISummaryBase>(ownerClass, executionOptionsClass, this);

                // Both tests are needed, because a module summary that shows parameters through
                // some other relation must still show which module each row belongs to.
                if (summary is ModuleSummary && ReferenceEquals(Relation, FenladexModulesVRelations.Current.MdeToFenladexModuleParametersVUsingMdeId))
                {
                    ColumnDefinitions.Remove(FenladexModuleParametersVFields.Current.mde_code.Name);
                }
            }
            catch (System.Exception ex)
            {
                // The error is reported here rather than thrown, so base.Activate below still runs
                // and the list stays usable.
                ApplicationErrorHelper.HandleUnexpectedException(ownerClass, executionOptionsClass, null, ex);
            }

            // always run the base behavior
            base.Activate();
        }
    }
}
