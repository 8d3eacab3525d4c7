/*
 * Sets up a property grid for the application-language view with one "General" category holding
 * four fields. The field definitions live in a static collection that the static constructor
 * builds once, and every instance shares it. Two of the fields are tied to lookup sources.
 * lge_code also gets a filter callback that narrows its list by the current item's apn_code. The
 * instance constructor passes the shared definitions and the key "apn_languages_v" to
 * PropertyGridBase, and the overrides wrap base behaviour so that exceptions go to
 * HandleUnexpectedException.
 */
using System;
using Draritix.Data;
using Infragistics.Win;
using System.Windows.Forms;

using Draritix.Producer.Data;

namespace Draritix.Producer.Windows.Forms
{
    public class ApplicationLanguagePropertyGrid
        : PropertyGridBase<FenladexApnLanguagesVCollection, FenladexApnLanguagesVEntity, FenladexApnLanguagesVFactory, FenladexApnLanguagesVFields, FenladexApnLanguagesVRelations>
    {
        // Various settings.
        private static PropertyCategoryDefinitionCollection cellDefinitions;

        static ApplicationLanguagePropertyGrid()
        {
            cellDefinitions = new PropertyCategoryDefinitionCollection();

            // All four fields go into this one category, so the grid shows a single group.
            PropertyCategoryDefinition category = cellDefinitions.Add("General", DataContext.Current.TranslationKeys.fenladex_general);

            // Pairs apn_code with the application picklist factory and its apn_label and apn_code
            // fields as the lookup source.
            category.Add(FenladexApnLanguagesVFields.Current.apn_code, null, (PropertyFieldOptions)1, null, null, null, null, null, 
                DataContext.Current.FenladexApnPicklistRFactory, FenladexApnPicklistRFields.Current.apn_label, FenladexApnPicklistRFields.Current.apn_code, 
                null, null, true);
            // Uses the same languages view factory this grid edits, plus lge_code_GetFilterObject,
            // so the lookup can depend on the item being shown.
            category.Add(FenladexApnLanguagesVFields.Current.lge_code, null, (PropertyFieldOptions)1, null, null, null, null, null,
                DataContext.Current.FenladexApnLanguagesVFactory, FenladexApnLanguagesVFields.Current.lge_label, FenladexApnLanguagesVFields.Current.lge_code, 
                lge_code_GetFilterObject, null, true);
            // The flag and documentation fields pass no lookup source, only the shared options
            // value and the trailing true.
            category.Add(FenladexApnLanguagesVFields.Current.ale_usable_in_ui_flag, null, (PropertyFieldOptions)1, 
                null, null, null, null, null, null, null, null, 
                null, null, true);
            category.Add(FenladexApnLanguagesVFields.Current.ale_documentation, null, (PropertyFieldOptions)1, 
                null, null, null, null, null, null, null, null, 
                null, null, true);
        }

        /// <summary>
        /// The static constructor has already run at this point, so cellDefinitions is populated.
        /// </summary>
        public ApplicationLanguagePropertyGrid() : base(cellDefinitions,"apn_languages_v")
        {
        }

        //
        // Factory for this grid.
        //

        public override FenladexApnLanguagesVFactory Factory
        {
            get
            {
                // Read from DataContext.Current on each access rather than cached in the grid.
                return DataContext.Current.FenladexApnLanguagesVFactory;
            }
        }

        //
        // Help topic
        //

        public override string HelpTopic { get { return "topic_application_language"; } }

        //
        // Conversion from the data item to an entity.
        //

        protected override FilterObject ConvertDataItemToEntity(object dataItem)
        {
            try
            {
                // Returns null for a missing item without calling the base conversion.
                if (dataItem == null)
                    return null;

                return base.ConvertDataItemToEntity(dataItem);
            }
            catch (Exception e)
            {
                // The exception is reported and then control falls through to return null, so
                // callers get null both for no item and for a failed conversion.
                UtilityBase.Current.HandleUnexpectedException(e, true, null, false);
            }

            return null;
        }

        //
        // Initialize the document.
        //

        protected override void InitializeDocument()
        {
            // Any exception from the privilege check is reported and swallowed, so initialization
            // carries on.
            try
            {
                bool privileged = false;
                UtilityBase.Current.IsUserPrivileged("apn_languages_v", out privileged);
            }
            catch (Exception e)
            {
                UtilityBase.Current.HandleUnexpectedException(e, true, null, false);
            }
        }

        //
        // Events.
        //
        
        private static FilterObject lge_code_GetFilterObject(object sender, GetPropertyGridFilterObjectEventArgs e)
        {
            // A new filter is built on each call, so conditions from earlier calls never carry
            // over.
            FilterObject filterObject = new FilterObject();

            // For example, if the current item's apn_code is X, the filter becomes apn_code = X
            // sorted by lge_code; with no item loaded, only the sort is applied.
            if(e.PropertyGridBase.Item != null) 
            {
                filterObject.Add(FenladexApnLanguagesVFields.Current.apn_code, CompareOperator.Equals,
                                                       e.PropertyGridBase.Item.GetField(FenladexApnLanguagesVFields.Current.apn_code));
            }

            // The sort is added in both cases, so the lookup list is ordered by code ascending.
            filterObject.AddSort(FenladexApnLanguagesVFields.Current.lge_code, SortDirection.Ascending);

            return filterObject;
        }

    }
}
