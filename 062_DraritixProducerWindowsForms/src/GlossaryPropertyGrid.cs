/*
 * Defines the property grid for a glossary record by filling one shared category of field
 * definitions and handing it, with the key "itg_gsy_p", to PropertyGridBase, which receives its
 * display and editing setup through the constructor and the overrides. A static constructor builds
 * the definitions once, before any instance exists, so every grid shares the same collection. The
 * lge_code field carries a filter callback that reads the current item's apn_code, which ties the
 * lge_code choices to the apn_code already set on the record. The conversion and initialization
 * overrides pass exceptions to UtilityBase.Current.HandleUnexpectedException instead of letting
 * them propagate.
 */
using System;

using Draritix.Data;
using Draritix.Producer.Windows.Forms;
using Draritix.Producer.Data;

namespace Draritix.Producer.Windows.Forms
{
    /// <summary>
    /// UserControl with a PropertyGrid with all settings for the Glossary item.
    /// </summary>
    public class GlossaryPropertyGrid : PropertyGridBase<FenladexGlossariesVCollection, FenladexGlossariesVEntity, FenladexGlossariesVFactory, FenladexGlossariesVFields, FenladexGlossariesVRelations>
    {
        /// <summary>
        /// Shared by every instance and filled only in the static constructor; each instance
        /// constructor passes this same object to the base class, so any change to it affects all
        /// glossary grids.
        /// </summary>
        private static PropertyCategoryDefinitionCollection cellDefinitions;

        /// <summary>
        /// Runs once, before the first instance is created, which guarantees cellDefinitions is
        /// populated by the time the base constructor receives it.
        /// </summary>
        static GlossaryPropertyGrid()
        {
            cellDefinitions = new PropertyCategoryDefinitionCollection();

            // All six fields go into this single category, in the order of the Add calls below.
            var propertyCategoryDefinition0 =
                cellDefinitions.Add(
                    "itg_generic",
                    DataContext.Current.TranslationKeys.fenladex_general);

            // The long overload marks apn_code required and also supplies
            // FenladexApnPicklistRFactory together with its apn_label and apn_code fields; the
            // null in the callback position means no filter is built for this field.
            propertyCategoryDefinition0.Add(
                FenladexGlossariesVFields.Current.apn_code,
                null,
                PropertyFieldOptions.Required,
                null,
                null,
                null,
                null,
                null,
                DataContext.Current.FenladexApnPicklistRFactory,
                FenladexApnPicklistRFields.Current.apn_label,
                FenladexApnPicklistRFields.Current.apn_code,
                null,
                null,
                true,
                null);

            propertyCategoryDefinition0.Add(
                FenladexGlossariesVFields.Current.gsy_code,
                null,
                PropertyFieldOptions.Required);

            propertyCategoryDefinition0.Add(
                FenladexGlossariesVFields.Current.gsy_description,
                null,
                PropertyFieldOptions.Optional);

            // Uses the same long overload as apn_code, but passes lge_code_GetFilterObject, whose
            // filter narrows the FenladexApnLanguagesV rows to the record's apn_code.
            propertyCategoryDefinition0.Add(
                FenladexGlossariesVFields.Current.lge_code,
                null,
                PropertyFieldOptions.Required,
                null,
                null,
                null,
                null,
                null,
                DataContext.Current.FenladexApnLanguagesVFactory,
                FenladexApnLanguagesVFields.Current.lge_label,
                FenladexApnLanguagesVFields.Current.lge_code,
                lge_code_GetFilterObject,
                null,
                true,
                null);

            propertyCategoryDefinition0.Add(
                FenladexGlossariesVFields.Current.gsy_copyright,
                null,
                PropertyFieldOptions.Optional);

            propertyCategoryDefinition0.Add(
                FenladexGlossariesVFields.Current.gsy_documentation,
                null,
                PropertyFieldOptions.Required);
        } // static GlossaryPropertyGrid()

        /// <summary>
        /// The key "itg_gsy_p" passed here is the same one checked in InitializeDocument.
        /// </summary>
        public GlossaryPropertyGrid()
            : base(cellDefinitions, "itg_gsy_p")
        {
        } // public GlossaryPropertyGrid()

        public override FenladexGlossariesVFactory Factory
        {
            get { return DataContext.Current.FenladexGlossariesVFactory; }
        } // public override Factory Factory

        
public override string HelpTopic
{
            get { return
"draritix_producer_fenladex_glossaries";
} // get
} // public override string HelpTopic

        /// <summary>
        /// Builds the filter for the lge_code field: when the grid has an item it adds an Equals
        /// condition on apn_code, and in every case it adds an ascending sort on lge_code. For
        /// example, an item with apn_code "A" yields apn_code = "A" sorted by lge_code, while no
        /// item yields only the sort.
        /// </summary>
        private static FilterObject lge_code_GetFilterObject(object sender, GetPropertyGridFilterObjectEventArgs e)
        {
            FilterObject filterObject = new FilterObject();

            // Without an item there is no apn_code to match, so no condition is added and only the
            // sort applies.
            if (e.PropertyGridBase.Item != null)
            {
                string apn_code = e.PropertyGridBase.Item.GetField<string>(FenladexGlossariesVFields.Current.apn_code);

                Filter filter = filterObject.Add(
                    FenladexApnLanguagesVFields.Current.apn_code,
                    CompareOperator.Equals,
                    apn_code,
                    null,
                    LogicalOperator.And,
                    EquationOperation.None);
            } // if (e.PropertyGridBase.Item != null)

            filterObject.AddSort(
                FenladexApnLanguagesVFields.Current.lge_code,
                SortDirection.Ascending);

            return filterObject;
        } // private static FilterObject lge_code_GetFilterObject(object sender, GetPropertyGridFilterObjectEventArgs e)

        /// <summary>
        /// A null dataItem returns null at once without calling the base method; if the base
        /// conversion throws, the exception is reported with false as the second argument and null
        /// is returned as well, so callers must handle a null result.
        /// </summary>
        protected override FilterObject ConvertDataItemToEntity(object dataItem)
        {
            try
            {
                return
                    dataItem == null
                        ? null
                        : base.ConvertDataItemToEntity(dataItem);
            } // try
            catch (Exception exception)
            {
                bool handled = UtilityBase.Current.HandleUnexpectedException(exception, false);
            } // catch

            return null;
        } // protected override FilterObject ConvertDataItemToEntity(object dataItem)

        protected override void InitializeDocument()
        {
            try
            {
                bool granted = false;
                // Checks the "itg_gsy_p" privilege, the same key that was given to the base
                // constructor; any exception is passed to HandleUnexpectedException and is not
                // rethrown.
                bool privileged = UtilityBase.Current.IsUserPrivileged("itg_gsy_p", out granted);
            } // try

            catch (Exception exception)
            {
                bool handled = UtilityBase.Current.HandleUnexpectedException(exception, false);

            } // catch
        } // protected override void InitializeDocument()

    } // public class GlossaryPropertyGrid :
} // namespace Draritix.Producer.Windows.Forms
