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
    /// List screen for FenladexModulesV.
    /// </summary>
    public class ModuleList : ListBase<FenladexModulesVCollection, FenladexModulesVEntity, FenladexModulesVFactory, FenladexModulesVFields, FenladexModulesVRelations, FenladexModulesVEntityInformation>
    {
        /// <summary>
        /// Defines the columns shown in the list.
        /// </summary>
        /// <returns></returns>
        protected override DisplayColumnDefinitionCollection GetColumnDefinitions()
        {
            // The order of the Add calls sets the order of the columns; the application and
            // language codes come first, so the parent columns lead.
            var columnDefinitions = new DisplayColumnDefinitionCollection();

            columnDefinitions.Add(ownerClass, executionOptionsClass, FenladexModulesVFields.Current.apn_code);
            columnDefinitions.Add(ownerClass, executionOptionsClass, FenladexModulesVFields.Current.mle_code);
            // The module code column is created with the "url" argument and the icon address
            // field, with the no_image resource as the fallback image; the long run of nulls only
            // fills the positional arguments before those last two.
            columnDefinitions.Add(ownerClass, executionOptionsClass, FenladexModulesVFields.Current.mde_code, null, null, "url", null, ColumnOptions.None, null, null, true, true, true, null, null, null, null, null, null, null, null, null, null, null, FenladexModulesVFields.Current.mde_icon_url, Resources.no_image);
            columnDefinitions.Add(ownerClass, executionOptionsClass, FenladexModulesVFields.Current.mde_description, options: ColumnOptions.CellMultiline);
            columnDefinitions.Add(ownerClass, executionOptionsClass, FenladexModulesVFields.Current.mde_description_i18n, options: ColumnOptions.CellMultiline);
            columnDefinitions.Add(ownerClass, executionOptionsClass, FenladexModulesVFields.Current.mde_implementation_name, options: ColumnOptions.CellMultiline);
            columnDefinitions.Add(ownerClass, executionOptionsClass, FenladexModulesVFields.Current.mde_legacy_name, options: ColumnOptions.CellMultiline);
            // The flag columns come last so the text columns stay next to each other.
            columnDefinitions.Add(ownerClass, executionOptionsClass, FenladexModulesVFields.Current.mde_autocompleted_flag);
            columnDefinitions.Add(ownerClass, executionOptionsClass, FenladexModulesVFields.Current.mde_create_flag);

            return columnDefinitions;
        }

        /// <summary>
        /// Help topic of this list.
        /// </summary>
        public override string HelpTopic => "fenladex_producer_module_list";

        /// <summary>
        /// Create an instance of your summary screen
        /// </summary>
        /// <param name="owner">global state object instance</param>
        /// <param name="executionOptions">execution options</param>
        /// <returns></returns>
        protected override ISummaryBaseForm CreateSummaryForm(GlobalState owner, ExecutionOptions executionOptions)
        {
            return new ModuleSummaryForm();
        }

        /// <summary>
        /// Create an instance of your edit screen
        /// </summary>
        /// <param name="owner">global state object instance</param>
        /// <param name="executionOptions">execution options</param>
        /// <returns></returns>
        protected override IDetailsEditBaseForm CreateAddEditForm(GlobalState owner, ExecutionOptions executionOptions)
        {
            return new ModuleEditForm();
        }

        /// <summary>
        /// Hides the column of the parent when the list is shown within the summary of that parent,
        /// then runs the base behavior.
        /// </summary>
        public override void Activate()
        {
            try
            {
                // This looks for the nearest summary containing this list, or the list itself;
                // when none is found, no case below matches and every column stays visible.
                var summary = WindowsUIHelper.FindParentOrSelf<ISummaryBase>(ownerClass, executionOptionsClass, this);

                // A column is hidden only when the summary type and the relation both match, since
                // the same summary could host this list through another relation.
                switch (summary)
                {
                case ApplicationSummary _ when ReferenceEquals(Relation, FenladexApplicationsVRelations.Current.ApnToFenladexModulesVUsingApnId):
                    // Inside an application summary every row belongs to that application, so
                    // repeating its code would add nothing.
                    ColumnDefinitions.Remove(FenladexModulesVFields.Current.apn_code.Name);
                    break;
                case ModuleLanguageSummary _ when ReferenceEquals(Relation, FenladexModuleLanguagesVRelations.Current.MleToFenladexModulesVUsingMleId):
                    // Inside a module language summary every row has the same language, so its
                    // code column is removed.
                    ColumnDefinitions.Remove(FenladexModulesVFields.Current.mle_code.Name);
                    break;
                }
            }
            catch (System.Exception ex)
            {
                // A failure while finding the summary is reported but still lets the list activate
                // with all of its columns.
                ApplicationErrorHelper.HandleUnexpectedException(ownerClass, executionOptionsClass, null, ex);
            }

            // always run the base behavior
            base.Activate();
        }
    }
}
