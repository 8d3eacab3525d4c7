/*
 * Shows module-view usage rows in a Windows Forms list, configured once with a shared set of ten
 * columns and the key column "mve_id". The list can be loaded from either a module or a view: each
 * SetDataSource overload passes its entity, with an optional relation and data item, to the base
 * class's SetDataSourceObject. The matching Convert overloads turn a module or view into a filter
 * on its id, sorted on four code fields, or into null when there is no id. Overrides supply the
 * summary and edit forms, the help topic, the icon and the title.
 */
namespace Draritix.Producer.Windows.Forms.Lists
{
    using System;

    using Draritix.Data;
    using Draritix.Producer.Data;
    using Draritix.Producer.Windows.Forms.Exceptions;

    public class ModuleViewUsageList : ListBase<FenladexModuleViewUsagesVCollection, FenladexModuleViewUsagesVEntity, FenladexModuleViewUsagesVFactory, FenladexModuleViewUsagesVFields, FenladexModuleViewUsagesVRelations>
    {
        /// <summary> Collection of columns. </summary>
        #region private static ColumnDefinitionCollection columnDefinitions
        // Column definitions

        private static ColumnDefinitionCollection columnDefinitions;

        /// <summary>
        /// Static constructor: initialize columns to display
        /// </summary>
        static ModuleViewUsageList()
        {
            // The static constructor runs once for the type, so every instance shares this one
            // collection. All ten columns are added with MultiSelect and the same null and true
            // arguments; only the field differs, so a new column should follow the same pattern.
            columnDefinitions = new ColumnDefinitionCollection();
            columnDefinitions.Add(FenladexModuleViewUsagesVFields.Current.mde_code, null, null, null, null, ColumnOptions.MultiSelect, null, true, true, true, true);
            columnDefinitions.Add(FenladexModuleViewUsagesVFields.Current.viw_code, null, null, null, null, ColumnOptions.MultiSelect, null, true, true, true, true);
            columnDefinitions.Add(FenladexModuleViewUsagesVFields.Current.mve_sorting_order, null, null, null, null, ColumnOptions.MultiSelect, null, true, true, true, true);
            columnDefinitions.Add(FenladexModuleViewUsagesVFields.Current.mve_select_flag, null, null, null, null, ColumnOptions.MultiSelect, null, true, true, true, true);
            columnDefinitions.Add(FenladexModuleViewUsagesVFields.Current.mve_insert_flag, null, null, null, null, ColumnOptions.MultiSelect, null, true, true, true, true);
            columnDefinitions.Add(FenladexModuleViewUsagesVFields.Current.mve_update_flag, null, null, null, null, ColumnOptions.MultiSelect, null, true, true, true, true);
            columnDefinitions.Add(FenladexModuleViewUsagesVFields.Current.mve_delete_flag, null, null, null, null, ColumnOptions.MultiSelect, null, true, true, true, true);
            columnDefinitions.Add(FenladexModuleViewUsagesVFields.Current.mve_lookup_flag, null, null, null, null, ColumnOptions.MultiSelect, null, true, true, true, true);
            columnDefinitions.Add(FenladexModuleViewUsagesVFields.Current.mve_create_flag, null, null, null, null, ColumnOptions.MultiSelect, null, true, true, true, true);
            columnDefinitions.Add(FenladexModuleViewUsagesVFields.Current.mve_autocompleted_flag, null, null, null, null, ColumnOptions.MultiSelect, null, true, true, true, true);
        }

        #endregion private static ColumnDefinitionCollection columnDefinitions

        /// <summary>
        /// The shared column definitions and "mve_id" as the key column name are passed to the base
        /// constructor.
        /// </summary>
        public ModuleViewUsageList()
            : base(ModuleViewUsageList.columnDefinitions, "mve_id")
        {
        }

        public override string HelpTopic
        {
            get
            {
                // A fixed key, the same for every instance, regardless of which module or view is
                // loaded.
                return "module.view.usages";
            }
        }

        protected override ISummaryBaseForm CreateSummaryForm()
        {
            return new ModuleViewUsageSummaryForm();
        }

        protected override IDetailsEditBaseForm CreateAddEditForm()
        {
            return new ModuleViewUsageEditForm();
        }

        /// <summary>
        /// Executes the search.
        /// </summary>
        /// <param name="module">Module</param>
        /// <param name="relation">Relation if available</param>
        /// <param name="dataItem">Data item about relation if available</param>
        public void SetDataSource(
            FenladexModulesVEntity module,
            EntityRelation relation = null,
            object dataItem = null)
        {
            // The catch does not rethrow, so a failure in SetDataSourceObject stays inside this
            // method. It is reported only through the shared handler, which gets the app code, and
            // callers get no exception to react to.
            try
            {
                SetDataSourceObject(module, relation, dataItem);
            }
            catch (System.Exception ex)
            {
                bool rethrow = UtilityBase.Current.HandleUnexpectedException(ex, false, null, true, Current.AppCode);
            }
        }

        /// <summary>
        /// Executes the search.
        /// </summary>
        /// <param name="view">View</param>
        /// <param name="relation">Relation if available</param>
        /// <param name="dataItem">Data item about relation if available</param>
        public void SetDataSource(
            FenladexViewsVEntity view,
            EntityRelation relation = null,
            object dataItem = null)
        {
            // Same shape as the module overload, but with a view as the source; relation and
            // dataItem again default to null when omitted.
            try
            {
                SetDataSourceObject(view, relation, dataItem);
            }
            catch (System.Exception ex)
            {
                bool rethrow = UtilityBase.Current.HandleUnexpectedException(ex, false, null, true, Current.AppCode);
            }
        }

        /// <summary>
        /// Convert module to FilterObject.
        /// </summary>
        /// <param name="source">Module</param>
        /// <returns>FilterObject</returns>
        public FilterObject Convert(FenladexModulesVEntity source)
        {
            FilterObject result;

            // A null module and a module whose mde_id is null both give a null result rather than
            // an empty filter, so callers must check for null before using the filter.
            if (source == null)
            {
                result = null;
            }
            else if (source.mde_id == null)
            {
                result = null;
            }
            else
            {
                // The filter is a single Equals test on mde_id. For example, a module with mde_id
                // 7 matches only usage rows whose mde_id is 7.
                result = new FilterObject();

                // Add filter on key
                Filter filter = result.Add(FenladexModuleViewUsagesVFields.Current.mde_id, CompareOperator.Equals, source.mde_id);

                // Add Sorts
                result.AddSort(FenladexModuleViewUsagesVFields.Current.apn_mde_code);
                // Together with the apn_mde_code sort above, rows are sorted by module and then by
                // view, on four code fields in this order.
                result.AddSort(FenladexModuleViewUsagesVFields.Current.mde_code);
                result.AddSort(FenladexModuleViewUsagesVFields.Current.apn_viw_code);
                result.AddSort(FenladexModuleViewUsagesVFields.Current.viw_code);
            }

            return result;
        }

        /// <summary>
        /// Convert view to FilterObject.
        /// </summary>
        /// <param name="source">View</param>
        /// <returns>FilterObject</returns>
        public FilterObject Convert(FenladexViewsVEntity source)
        {
            FilterObject result;

            // Mirrors the module conversion but keys on viw_id. The sort list is identical, so
            // both sources give the same row ordering.
            if (source == null)
            {
                result = null;
            }
            else if (source.viw_id == null)
            {
                result = null;
            }
            else
            {
                // For example, a view with viw_id 12 gives one Equals test on viw_id = 12,
                // followed by the four sorts.
                result = new FilterObject();

                // Add filter on key
                Filter filter = result.Add(FenladexModuleViewUsagesVFields.Current.viw_id, CompareOperator.Equals, source.viw_id);

                // Add Sorts
                result.AddSort(FenladexModuleViewUsagesVFields.Current.apn_mde_code);
                result.AddSort(FenladexModuleViewUsagesVFields.Current.mde_code);
                result.AddSort(FenladexModuleViewUsagesVFields.Current.apn_viw_code);
                result.AddSort(FenladexModuleViewUsagesVFields.Current.viw_code);
            }

            return result;
        }

        protected override void InitializeDocument()
        {
            try
            {
                bool exitWithoutDocument = false;
                // Checks the app-administration privilege for the current user. Any exception from
                // the check goes to the handler's short overload, not the five-argument form that
                // SetDataSource uses.
                bool isPrivileged        = UtilityBase.Current.IsUserPrivileged(PrivilegeAdministration.APP_PRIVILEGE_APP_ADMINISTRATION, out exitWithoutDocument);
            }
            catch (System.Exception ex)
            {
                bool rethrow = UtilityBase.Current.HandleUnexpectedException(ex);
            }
        }

        public override System.Drawing.Image IconSmall
        {
            get
            {
                // The icon comes from the project's compiled resources and is the same for every
                // instance.
                return Producer.Windows.Forms.Properties.Resources.folder_frm_mve_all;
            }
        }

        public override string BaseTitle
        {
            get
            {
                // The title is read from the current data context's translations each time it is
                // accessed, so it follows whichever translation set is active.
                return DataContext.Current.Translations.fenladex_module_view_usages;
            }
        }
    }
}
