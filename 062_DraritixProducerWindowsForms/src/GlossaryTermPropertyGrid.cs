/*
 * Defines the property grid for a glossary term record: a static constructor fills one shared
 * category with six field definitions, and the instance constructor passes that category with the
 * key "itg_gtm_p" to PropertyGridBase. gsy_code and apn_code use the long Add overload, which
 * supplies a separate factory with label and code fields, while the other fields only set Required
 * or Optional. Unlike the glossary grid, neither of these lookups receives a filter callback.
 * Entity conversion and document initialization catch exceptions and hand them to
 * UtilityBase.Current.HandleUnexpectedException.
 */
using System;

using Draritix.Data;
using Draritix.Producer.Windows.Forms;
using Draritix.Producer.Data;

namespace Draritix.Producer.Windows.Forms
{
    /// <summary>
    /// UserControl with a PropertyGrid with all settings for the Glossary Term item.
    /// </summary>
    public class GlossaryTermPropertyGrid : PropertyGridBase<FenladexGlossaryTermsVCollection, FenladexGlossaryTermsVEntity, FenladexGlossaryTermsVFactory, FenladexGlossaryTermsVFields, FenladexGlossaryTermsVRelations>
    {
        /// <summary>
        /// Created once in the static constructor and shared by all instances through the base
        /// constructor.
        /// </summary>
        private static PropertyCategoryDefinitionCollection cellDefinitions;

        static GlossaryTermPropertyGrid()
        {
            cellDefinitions = new PropertyCategoryDefinitionCollection();

            var propertyCategoryDefinition0 =
                cellDefinitions.Add(
                    "itg_generic",
                    DataContext.Current.TranslationKeys.fenladex_general);

            // gsy_code draws on FenladexGsyPicklistRFactory, using its gsy_label and gsy_code
            // fields; the null in the callback position means no filter is built for this field.
            propertyCategoryDefinition0.Add(
                FenladexGlossaryTermsVFields.Current.gsy_code,
                null,
                PropertyFieldOptions.Required,
                null,
                null,
                null,
                null,
                null,
                DataContext.Current.FenladexGsyPicklistRFactory,
                FenladexGsyPicklistRFields.Current.gsy_label,
                FenladexGsyPicklistRFields.Current.gsy_code,
                null,
                null,
                true,
                null);

            propertyCategoryDefinition0.Add(
                FenladexGlossaryTermsVFields.Current.apn_code,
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
                FenladexGlossaryTermsVFields.Current.gtm_term,
                null,
                PropertyFieldOptions.Required);

            // Only this flag is Optional; the other five fields in the category are marked
            // Required.
            propertyCategoryDefinition0.Add(
                FenladexGlossaryTermsVFields.Current.gtm_language_independent_flag,
                null,
                PropertyFieldOptions.Optional);

            propertyCategoryDefinition0.Add(
                FenladexGlossaryTermsVFields.Current.gtm_definition,
                null,
                PropertyFieldOptions.Required);

            propertyCategoryDefinition0.Add(
                FenladexGlossaryTermsVFields.Current.gtm_documentation,
                null,
                PropertyFieldOptions.Required);
        } // static GlossaryTermPropertyGrid()

        public GlossaryTermPropertyGrid()
            : base(cellDefinitions, "itg_gtm_p")
        {
        } // public GlossaryTermPropertyGrid()

        public override FenladexGlossaryTermsVFactory Factory
        {
            get { return DataContext.Current.FenladexGlossaryTermsVFactory; }
        } // public override Factory Factory

        
public override string HelpTopic
{
            get { return
"draritix_producer_fenladex_glossary_terms";
} // get
} // public override string HelpTopic

        /// <summary>
        /// Returns null when dataItem is null or when the base conversion throws, in which case the
        /// exception is first reported with false as its second argument.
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
                // Checks the "itg_gtm_p" privilege, matching the key passed to the base
                // constructor; any exception is reported and not rethrown.
                bool privileged = UtilityBase.Current.IsUserPrivileged("itg_gtm_p", out granted);
            } // try

            catch (Exception exception)
            {
                bool handled = UtilityBase.Current.HandleUnexpectedException(exception, false);

            } // catch
        } // protected override void InitializeDocument()

    } // public class GlossaryTermPropertyGrid :
} // namespace Draritix.Producer.Windows.Forms
