/*
 * Provides a property grid for view element entities. A static constructor builds one category of
 * field definitions, and the instance constructor hands that category to the base grid. Factory
 * supplies the data source. The tbe_code field is picked from a lookup into the tables factory,
 * and tbe_code_GetFilterObject narrows its choices to the current item's apn_tbe_code. Data item
 * conversion and document setup pass exceptions to the shared unexpected-exception handler instead
 * of letting them propagate.
 */
using System;

using Draritix.Data;
using Draritix.Producer.Data;

namespace Draritix.Producer.Windows.Forms
{
    public class ViewElementPropertyGrid : PropertyGridBase<FenladexViewElementsVCollection, FenladexViewElementsVEntity, FenladexViewElementsVFactory, FenladexViewElementsVFields, FenladexViewElementsVRelations>
    {
        /// <summary>
        /// Static, so the definitions are built once per type in the static constructor and shared
        /// by every grid instance.
        /// </summary>
        private static PropertyCategoryDefinitionCollection cellDefinitions = new PropertyCategoryDefinitionCollection();

        static ViewElementPropertyGrid()
        {
            PropertyCategoryDefinition st = cellDefinitions.Add(
                Constants.fenladex,
                DataContext.Current.TranslationKeys.fenladex_general
                );
            #region setup

            {
                // The sequence field gets the option that observes changes and makes sequence or
                // primary key fields read-only.
                st.Add(FenladexViewElementsVFields.Current.vet_seq, null, PropertyFieldOptions.ObserveChangeAndReadOnlyForSequenceOrPrimaryKey);

                st.Add(FenladexViewElementsVFields.Current.apn_tbe_code, null);

                // Lookup field: choices come from the tables factory, displayed by tbe_label and
                // stored as tbe_code, and each time they are filtered by tbe_code_GetFilterObject.
                st.Add(FenladexViewElementsVFields.Current.tbe_code, null, PropertyFieldOptions.ObserveChange, DataContext.Current.FenladexTablesVFactory, FenladexTablesVFields.Current.tbe_label, FenladexTablesVFields.Current.tbe_code, tbe_code_GetFilterObject, false, false);

                st.Add(FenladexViewElementsVFields.Current.vet_alias, null);

                st.Add(FenladexViewElementsVFields.Current.vet_column_name, null);

                st.Add(FenladexViewElementsVFields.Current.vet_tbe_joined_code, null);

                st.Add(FenladexViewElementsVFields.Current.vet_joined_column_name, null);

                st.Add(FenladexViewElementsVFields.Current.vet_additional_where_clause, null);

                st.Add(FenladexViewElementsVFields.Current.vet_ref_columns, null);

                st.Add(FenladexViewElementsVFields.Current.vet_left_outer_join_flag, null);

                st.Add(FenladexViewElementsVFields.Current.vet_documentation, null);
            }

            #endregion
        }

        public ViewElementPropertyGrid()
            : base(cellDefinitions, Constants.fenladex_General)
        {
        }

        public override FenladexViewElementsVFactory Factory
        {
            get
            {
                return DataContext.Current.FenladexViewElementsVFactory;
            }
        }

        public override string HelpTopic
        {
            get
            {
                return "index";
            }
        }

        protected override FilterObject ConvertDataItemToEntity(
            object dataItem)
        {
            try
            {
                // A null item yields null without reaching the base conversion.
                if (dataItem == null)
                {
                    return null;
                }

                return base.ConvertDataItemToEntity(
                    dataItem);
            }
            catch (Exception ex)
            {
                UtilityBase.Current.HandleUnexpectedException(
                    ex);
            }

            // Reached only after an exception was handled, so a failed conversion gives the caller
            // null.
            return null;
        }

        protected override void InitializeDocument()
        {
            try
            {
                Boolean hasPermission = false;

                UtilityBase.Current.IsUserPrivileged(
                    Constants.fenladex_General,
                    out hasPermission
                    );
            }
            catch (Exception ex)
            {
                UtilityBase.Current.HandleUnexpectedException(
                    ex);
            }
        }

        /// <summary>
        /// When the grid has an item, only tables whose apn_code equals that item's apn_tbe_code
        /// are offered; with no item, no condition is added and every table is listed.
        /// </summary>
        private static FilterObject tbe_code_GetFilterObject(object sender, GetPropertyGridFilterObjectEventArgs e)
        {
            FilterObject result = new FilterObject();

            if(e.PropertyGridBase.Item != null)
            {
                result.Add(
                    FenladexTablesVFields.Current.apn_code,
                    CompareOperator.Equals,
                    e.PropertyGridBase.Item.GetField(FenladexViewElementsVFields.Current.apn_tbe_code));
            }

            // The sort applies in both cases, so the lookup is ordered by tbe_code ascending.
            result.AddSort(
                FenladexTablesVFields.Current.tbe_code,
                SortDirection.Ascending);

            return result;
        }
    }
}
