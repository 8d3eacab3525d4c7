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
    /// List screen for FenladexModuleViewUsagesV.
    /// </summary>
    public class ModuleViewUsageList : ListBase<FenladexModuleViewUsagesVCollection, FenladexModuleViewUsagesVEntity, FenladexModuleViewUsagesVFactory, FenladexModuleViewUsagesVFields, FenladexModuleViewUsagesVRelations, FenladexModuleViewUsagesVEntityInformation>
    {
        /// <summary>
        /// Defines the columns shown in the list.
        /// </summary>
        /// <returns></returns>
        protected override DisplayColumnDefinitionCollection GetColumnDefinitions()
        {
            // The module columns come first, then the view columns, then the flags for what each
            // usage allows; two parent lookups rely on the mde_code and viw_code columns being
            // present.
            var columnDefinitions = new DisplayColumnDefinitionCollection();

            columnDefinitions.Add(ownerClass, executionOptionsClass, FenladexModuleViewUsagesVFields.Current.mde_code);
            columnDefinitions.Add(ownerClass, executionOptionsClass, FenladexModuleViewUsagesVFields.Current.mde_description_i18n);
            columnDefinitions.Add(ownerClass, executionOptionsClass, FenladexModuleViewUsagesVFields.Current.apn_viw_code);
            columnDefinitions.Add(ownerClass, executionOptionsClass, FenladexModuleViewUsagesVFields.Current.viw_code);
            columnDefinitions.Add(ownerClass, executionOptionsClass, FenladexModuleViewUsagesVFields.Current.viw_name);
            columnDefinitions.Add(ownerClass, executionOptionsClass, FenladexModuleViewUsagesVFields.Current.mve_sorting_order);
            columnDefinitions.Add(ownerClass, executionOptionsClass, FenladexModuleViewUsagesVFields.Current.mve_select_flag);
            columnDefinitions.Add(ownerClass, executionOptionsClass, FenladexModuleViewUsagesVFields.Current.mve_insert_flag);
            columnDefinitions.Add(ownerClass, executionOptionsClass, FenladexModuleViewUsagesVFields.Current.mve_update_flag);
            columnDefinitions.Add(ownerClass, executionOptionsClass, FenladexModuleViewUsagesVFields.Current.mve_delete_flag);
            columnDefinitions.Add(ownerClass, executionOptionsClass, FenladexModuleViewUsagesVFields.Current.mve_lookup_flag);
            columnDefinitions.Add(ownerClass, executionOptionsClass, FenladexModuleViewUsagesVFields.Current.mve_create_flag);
            columnDefinitions.Add(ownerClass, executionOptionsClass, FenladexModuleViewUsagesVFields.Current.mve_autocompleted_flag);

            return columnDefinitions;
        }
        
        /// <summary>
        /// Returns the default query object, sorted on the application module code, module code,
        /// application view code and view code.
        /// </summary>
        public override QueryObject DefaultQueryObject
        {
            get
            {
                // When the base has no query object, a new one is made so the sorts below always
                // apply; each call to this getter adds the four sorts again.
                var qo = base.DefaultQueryObject ?? new QueryObject();

                // The sort keys are added in priority order, so application module code is the
                // main key and view code breaks the last ties; apn_mde_code is sorted on but has
                // no column in the list.
                qo.AddSort(ownerClass, executionOptionsClass, FenladexModuleViewUsagesVFields.Current.apn_mde_code);
                qo.AddSort(ownerClass, executionOptionsClass, FenladexModuleViewUsagesVFields.Current.mde_code);
                qo.AddSort(ownerClass, executionOptionsClass, FenladexModuleViewUsagesVFields.Current.apn_viw_code);
                qo.AddSort(ownerClass, executionOptionsClass, FenladexModuleViewUsagesVFields.Current.viw_code);

                return qo;
            }
        }

        /// <summary>
        /// Help topic of this list.
        /// </summary>
        public override string HelpTopic => "fenladex_producer_module_view_usage_list";

        /// <summary>
        /// Create an instance of your summary screen
        /// </summary>
        /// <param name="owner">global state object instance</param>
        /// <param name="executionOptions">execution options</param>
        /// <returns></returns>
        protected override ISummaryBaseForm CreateSummaryForm(GlobalState owner, ExecutionOptions executionOptions)
        {
            return new ModuleViewUsageSummaryForm();
        }

        /// <summary>
        /// Create an instance of your edit screen
        /// </summary>
        /// <param name="owner">global state object instance</param>
        /// <param name="executionOptions">execution options</param>
        /// <returns></returns>
        protected override IDetailsEditBaseForm CreateAddEditForm(GlobalState owner, ExecutionOptions executionOptions)
        {
            return new ModuleViewUsageEditForm();
        }

        /// <summary>
        /// Shows the view usages of the supplied module.
        /// </summary>
        /// <param name="module">the module whose view usages are shown</param>
        /// <param name="relation">the optional entity relation object supplied in code</param>
        /// <param name="dataItem">the current data item handed over by a parent grid</param>
        public void SetDataSource(FenladexModulesVEntity module, EntityRelation relation = null, object dataItem = null)
        {
            try
            {
                // Both overloads pass the parent to the same base call, so only the parent type
                // differs and the relation can be left null.
                SetDataSourceObject(module, relation, dataItem);
            }
            catch (System.Exception ex)
            {
                // Errors are reported, not thrown, so a bad parent leaves the list showing
                // whatever data it had before.
                ApplicationErrorHelper.HandleUnexpectedException(ownerClass, executionOptionsClass, null, ex);
            }
        }

        /// <summary>
        /// Shows the module usages of the supplied view.
        /// </summary>
        /// <param name="view">the view whose module usages are shown</param>
        /// <param name="relation">the optional entity relation object supplied in code</param>
        /// <param name="dataItem">the current data item handed over by a parent grid</param>
        public void SetDataSource(FenladexViewsVEntity view, EntityRelation relation = null, object dataItem = null)
        {
            try
            {
                // Same path as the module overload, with a view as the parent.
                SetDataSourceObject(view, relation, dataItem);
            }
            catch (System.Exception ex)
            {
                ApplicationErrorHelper.HandleUnexpectedException(ownerClass, executionOptionsClass, null, ex);
            }
        }

        /// <summary>
        /// Hides the column of the parent when the list is shown within the summary of that parent,
        /// then runs the base behavior.
        /// </summary>
        public override void Activate()
        {
            try
            {
                var summary = WindowsUIHelper.FindParentOrSelf<ISummaryBase>(ownerClass, executionOptionsClass, this);

                // A list can be placed inside a module summary or a view summary, and only the
                // column of the matching parent is hidden.
                switch (summary)
                {
                case ModuleSummary _ when ReferenceEquals(Relation, FenladexModulesVRelations.Current.MdeToFenladexModuleViewUsagesVUsingMdeId):
                    // All rows share one module here, so the module code column is removed; the
                    // view columns stay.
                    ColumnDefinitions.Remove(FenladexModuleViewUsagesVFields.Current.mde_code.Name);
                    break;
                case ViewSummary _ when ReferenceEquals(Relation, FenladexViewsVRelations.Current.ViwToFenladexModuleViewUsagesVUsingViwId):
                    // All rows share one view here, so the view code column is removed;
                    // apn_viw_code and viw_name stay visible.
                    ColumnDefinitions.Remove(FenladexModuleViewUsagesVFields.Current.viw_code.Name);
                    break;
                }
            }
            catch (System.Exception ex)
            {
                // This is reported without rethrowing, so that base.Activate still runs.
                ApplicationErrorHelper.HandleUnexpectedException(ownerClass, executionOptionsClass, null, ex);
            }

            // always run the base behavior
            base.Activate();
        }
    }
}
