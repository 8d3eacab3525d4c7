/*
 * Lays out the fields of a module view usage record for a property grid: two picklist-backed codes
 * followed by flag, sorting-order and documentation fields. The definitions are built once in a
 * static constructor and shared by every instance, and each instance passes them to the generic
 * base with the key "FenladexModuleViewUsages". The overrides supply the factory from the current
 * data context and a fixed help topic, convert data items with a null check, and query privileges
 * at document initialization, sending any exception to the shared handler.
 */
using System;
using Draritix.Data;
using Draritix.Producer.Data;
namespace Draritix.Producer.Windows.Forms
{
    /// <summary>
    /// Module View Usagesproperties.
    /// </summary>
    public class ModuleViewUsagePropertyGrid: PropertyGridBase<FenladexModuleViewUsagesVCollection,
                                                               FenladexModuleViewUsagesVEntity,
                                                               FenladexModuleViewUsagesVFactory,
                                                               FenladexModuleViewUsagesVFields,
                                                               FenladexModuleViewUsagesVRelations>
    {
        #region Private Fields
        /// <summary>
        /// Built once for the type by the static constructor and reused by every grid instance.
        /// Nothing in this class replaces it afterwards, so all instances see the same definitions.
        /// </summary>
        private static PropertyCategoryDefinitionCollection cellDefinitions;
        #endregion

        #region Public Constructors & Destructors
        /// <summary>
        /// Constructor to ensure correct setup of static references.
        /// </summary>
        static ModuleViewUsagePropertyGrid()
        {
            // A new collection is assigned here before any category is added, so the later Add
            // calls always have a target.
            cellDefinitions = new PropertyCategoryDefinitionCollection();
    
            PropertyCategoryDefinition lCategory;
    
            // Every field below goes into this one general category, keyed "fenladex_general", with
            // its caption taken from the translation keys.
            lCategory = cellDefinitions.Add("fenladex_general", DataContext.Current.TranslationKeys.fenladex_general);
                // mde_code and viw_code are the only fields given a picklist. Their ninth to
                // eleventh arguments carry the picklist factory, its label field and its code
                // field.
                PropertyFieldDefinition lModuleViewUsage_mde_code =
                    lCategory.Add(FenladexModuleViewUsagesVFields.Current.mde_code, null, PropertyFieldOptions.GroupHeader | PropertyFieldOptions.LargerEditor, null, null, null, null, null, DataContext.Current.FenladexMdePicklistRFactory, FenladexMdePicklistRFields.Current.mde_label, FenladexMdePicklistRFields.Current.mde_code, null, null, false, null);
                PropertyFieldDefinition lModuleViewUsage_viw_code =
                    lCategory.Add(FenladexModuleViewUsagesVFields.Current.viw_code, null, PropertyFieldOptions.GroupHeader | PropertyFieldOptions.LargerEditor, null, null, null, null, null, DataContext.Current.FenladexViwPicklistRFactory, FenladexViwPicklistRFields.Current.viw_label, FenladexViwPicklistRFields.Current.viw_code, null, null, false, null);
                // From this field on, the picklist arguments are null, so the remaining fields get
                // only the shared GroupHeader and LargerEditor flags.
                PropertyFieldDefinition lModuleViewUsage_mve_select_flag =
                    lCategory.Add(FenladexModuleViewUsagesVFields.Current.mve_select_flag, null, PropertyFieldOptions.GroupHeader | PropertyFieldOptions.LargerEditor, null, null, null, null, null, null, null, null, null, null, false, null);
                PropertyFieldDefinition lModuleViewUsage_mve_insert_flag =
                    lCategory.Add(FenladexModuleViewUsagesVFields.Current.mve_insert_flag, null, PropertyFieldOptions.GroupHeader | PropertyFieldOptions.LargerEditor, null, null, null, null, null, null, null, null, null, null, false, null);
                PropertyFieldDefinition lModuleViewUsage_mve_update_flag =
                    lCategory.Add(FenladexModuleViewUsagesVFields.Current.mve_update_flag, null, PropertyFieldOptions.GroupHeader | PropertyFieldOptions.LargerEditor, null, null, null, null, null, null, null, null, null, null, false, null);
                PropertyFieldDefinition lModuleViewUsage_mve_delete_flag =
                    lCategory.Add(FenladexModuleViewUsagesVFields.Current.mve_delete_flag, null, PropertyFieldOptions.GroupHeader | PropertyFieldOptions.LargerEditor, null, null, null, null, null, null, null, null, null, null, false, null);
                PropertyFieldDefinition lModuleViewUsage_mve_lookup_flag =
                    lCategory.Add(FenladexModuleViewUsagesVFields.Current.mve_lookup_flag, null, PropertyFieldOptions.GroupHeader | PropertyFieldOptions.LargerEditor, null, null, null, null, null, null, null, null, null, null, false, null);
                // mve_sorting_order is set up exactly like the flag fields around it, with no
                // extra arguments.
                PropertyFieldDefinition lModuleViewUsage_mve_sorting_order =
                    lCategory.Add(FenladexModuleViewUsagesVFields.Current.mve_sorting_order, null, PropertyFieldOptions.GroupHeader | PropertyFieldOptions.LargerEditor, null, null, null, null, null, null, null, null, null, null, false, null);
                PropertyFieldDefinition lModuleViewUsage_mve_create_flag =
                    lCategory.Add(FenladexModuleViewUsagesVFields.Current.mve_create_flag, null, PropertyFieldOptions.GroupHeader | PropertyFieldOptions.LargerEditor, null, null, null, null, null, null, null, null, null, null, false, null);
                PropertyFieldDefinition lModuleViewUsage_mve_documentation =
                    lCategory.Add(FenladexModuleViewUsagesVFields.Current.mve_documentation, null, PropertyFieldOptions.GroupHeader | PropertyFieldOptions.LargerEditor, null, null, null, null, null, null, null, null, null, null, false, null);
                PropertyFieldDefinition lModuleViewUsage_mve_autocompleted_flag =
                    lCategory.Add(FenladexModuleViewUsagesVFields.Current.mve_autocompleted_flag, null, PropertyFieldOptions.GroupHeader | PropertyFieldOptions.LargerEditor, null, null, null, null, null, null, null, null, null, null, false, null);
        }
    
        /// <summary>
        /// Constructor for editing property grids.
        /// </summary>
        public ModuleViewUsagePropertyGrid(): base(cellDefinitions, "FenladexModuleViewUsages")
        {
        }
        #endregion

        #region Public Properties
        /// <summary>
        /// Factory to create new properties.
        /// </summary>
        public override FenladexModuleViewUsagesVFactory Factory
        {
            get
            {
                // Fetched from DataContext.Current on each access, so the factory matches
                // whichever context is current at the call.
                return DataContext.Current.FenladexModuleViewUsagesVFactory;
            }
        }
        #endregion

        #region Protected Properties
        /// <summary>
        /// Topic for help in this screen.
        /// </summary>
        public override string HelpTopic
        {
            get
            {
                // Constant help key for this screen, separate from the key passed to the base
                // constructor.
                return "ModuleViewUsages_properties";
            }
        }
        #endregion

        #region Protected Methods
        /// <summary>
        /// Convert the given data item to a strongly filter formatted object typed the current entity.
        /// </summary>
        protected override FilterObject ConvertDataItemToEntity(object dataItem)
        {
            try
            {
                // A null data item is answered with null and does not reach the base conversion.
                if (dataItem == null)
                {
                    return null;
                }
                return base.ConvertDataItemToEntity(dataItem);
            }
            catch (global::System.Exception lEx)
            {
                // Exceptions from the base conversion are handed to the shared handler, and
                // control then falls through to the final return.
                bool rethrow = UtilityBase.Current.HandleUnexpectedException(lEx, true, null, false);
            }
            // Only reached after a caught exception, so callers receive null both for a null item
            // and for a failed conversion.
            return null;
        }
        protected override void InitializeDocument()
        {
            try
            {
                bool lRetrieve = true;
                // The privilege query uses the same key as the base constructor and assigns
                // lRetrieve through the out parameter.
                bool lGranted = UtilityBase.Current.IsUserPrivileged("FenladexModuleViewUsages", out lRetrieve);
            }
            catch (global::System.Exception lEx)
            {
                // The catch block does not throw, so a failing privilege query stays inside this
                // method unless the handler itself throws.
                bool rethrow = UtilityBase.Current.HandleUnexpectedException(lEx, true);
            }
        }
        #endregion
    }
}
