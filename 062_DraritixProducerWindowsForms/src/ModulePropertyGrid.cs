/*
 * Lays out the editable fields of a module record for a property grid and links that grid to the
 * module data factory, a help topic and a privilege check. A static constructor builds one
 * category-and-field definition set that every instance shares, and the instance constructor hands
 * it to the generic base together with the key "FenladexModules". The overrides here supply the
 * factory and the help topic, return null for null data items, and query privileges when the
 * document is initialized.
 */
using System;
using Draritix.Data;
using Draritix.Producer.Data;
namespace Draritix.Producer.Windows.Forms
{
    /// <summary>
    /// Modulesproperties.
    /// </summary>
    public class ModulePropertyGrid: PropertyGridBase<FenladexModulesVCollection,
                                                      FenladexModulesVEntity,
                                                      FenladexModulesVFactory,
                                                      FenladexModulesVFields,
                                                      FenladexModulesVRelations>
    {
        #region Private Fields
        /// <summary>
        /// Shared by all instances and filled only by the static constructor. The runtime runs that
        /// constructor before the first instance constructor, so the field is never null when it is
        /// handed to the base constructor.
        /// </summary>
        private static PropertyCategoryDefinitionCollection cellDefinitions;
        #endregion

        #region Public Constructors & Destructors
        /// <summary>
        /// Constructor to ensure correct setup of static references.
        /// </summary>
        static ModulePropertyGrid()
        {
            // The collection is created and assigned only here, so the definitions are built once
            // for the type and then reused by every grid instance.
            cellDefinitions = new PropertyCategoryDefinitionCollection();
    
            PropertyCategoryDefinition lCategory;
    
            // Every field of the module grid goes into this single category, whose caption comes
            // from the translation keys rather than a literal.
            lCategory = cellDefinitions.Add("fenladex_general", DataContext.Current.TranslationKeys.fenladex_general);
                // apn_code and mle_code are the two fields with a picklist. Their ninth to
                // eleventh arguments carry the picklist factory, its label field and its code
                // field, and the fields from mde_code onward pass null in those positions.
                PropertyFieldDefinition lModule_apn_code =
                    lCategory.Add(FenladexModulesVFields.Current.apn_code, null, PropertyFieldOptions.GroupHeader | PropertyFieldOptions.LargerEditor, null, null, null, null, null, DataContext.Current.FenladexApnPicklistRFactory, FenladexApnPicklistRFields.Current.apn_label, FenladexApnPicklistRFields.Current.apn_code, null, null, false, null);
                PropertyFieldDefinition lModule_mle_code =
                    lCategory.Add(FenladexModulesVFields.Current.mle_code, null, PropertyFieldOptions.GroupHeader | PropertyFieldOptions.LargerEditor, null, null, null, null, null, DataContext.Current.FenladexMlePicklistRFactory, FenladexMlePicklistRFields.Current.mle_label, FenladexMlePicklistRFields.Current.mle_code, null, null, false, null);
                // The remaining fields use the same GroupHeader and LargerEditor flags as the
                // picklist fields and differ only in which module field is bound.
                PropertyFieldDefinition lModule_mde_code =
                    lCategory.Add(FenladexModulesVFields.Current.mde_code, null, PropertyFieldOptions.GroupHeader | PropertyFieldOptions.LargerEditor, null, null, null, null, null, null, null, null, null, null, false, null);
                PropertyFieldDefinition lModule_mde_description =
                    lCategory.Add(FenladexModulesVFields.Current.mde_description, null, PropertyFieldOptions.GroupHeader | PropertyFieldOptions.LargerEditor, null, null, null, null, null, null, null, null, null, null, false, null);
                PropertyFieldDefinition lModule_mde_implementation_name =
                    lCategory.Add(FenladexModulesVFields.Current.mde_implementation_name, null, PropertyFieldOptions.GroupHeader | PropertyFieldOptions.LargerEditor, null, null, null, null, null, null, null, null, null, null, false, null);
                PropertyFieldDefinition lModule_mde_legacy_name =
                    lCategory.Add(FenladexModulesVFields.Current.mde_legacy_name, null, PropertyFieldOptions.GroupHeader | PropertyFieldOptions.LargerEditor, null, null, null, null, null, null, null, null, null, null, false, null);
                PropertyFieldDefinition lModule_mde_autocompleted_flag =
                    lCategory.Add(FenladexModulesVFields.Current.mde_autocompleted_flag, null, PropertyFieldOptions.GroupHeader | PropertyFieldOptions.LargerEditor, null, null, null, null, null, null, null, null, null, null, false, null);
                PropertyFieldDefinition lModule_mde_create_flag =
                    lCategory.Add(FenladexModulesVFields.Current.mde_create_flag, null, PropertyFieldOptions.GroupHeader | PropertyFieldOptions.LargerEditor, null, null, null, null, null, null, null, null, null, null, false, null);
                PropertyFieldDefinition lModule_mde_definition =
                    lCategory.Add(FenladexModulesVFields.Current.mde_definition, null, PropertyFieldOptions.GroupHeader | PropertyFieldOptions.LargerEditor, null, null, null, null, null, null, null, null, null, null, false, null);
                PropertyFieldDefinition lModule_mde_documentation =
                    lCategory.Add(FenladexModulesVFields.Current.mde_documentation, null, PropertyFieldOptions.GroupHeader | PropertyFieldOptions.LargerEditor, null, null, null, null, null, null, null, null, null, null, false, null);
                PropertyFieldDefinition lModule_mde_source_code =
                    lCategory.Add(FenladexModulesVFields.Current.mde_source_code, null, PropertyFieldOptions.GroupHeader | PropertyFieldOptions.LargerEditor, null, null, null, null, null, null, null, null, null, null, false, null);
                PropertyFieldDefinition lModule_mde_binary_code =
                    lCategory.Add(FenladexModulesVFields.Current.mde_binary_code, null, PropertyFieldOptions.GroupHeader | PropertyFieldOptions.LargerEditor, null, null, null, null, null, null, null, null, null, null, false, null);
                PropertyFieldDefinition lModule_mde_icon_url =
                    lCategory.Add(FenladexModulesVFields.Current.mde_icon_url, null, PropertyFieldOptions.GroupHeader | PropertyFieldOptions.LargerEditor, null, null, null, null, null, null, null, null, null, null, false, null);
        }
    
        /// <summary>
        /// Constructor for editing property grids.
        /// </summary>
        public ModulePropertyGrid(): base(cellDefinitions, "FenladexModules")
        {
        }
        #endregion

        #region Public Properties
        /// <summary>
        /// Factory to create new properties.
        /// </summary>
        public override FenladexModulesVFactory Factory
        {
            // Read from the current data context on every access rather than cached, so it follows
            // whatever DataContext.Current is when it is called.
            get
            {
                return DataContext.Current.FenladexModulesVFactory;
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
                // Fixed help key for this screen, distinct from the key passed to the base
                // constructor.
                return "Modules_properties";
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
                // A null item returns null at once and never reaches the base conversion.
                if (dataItem == null)
                {
                    return null;
                }
                return base.ConvertDataItemToEntity(dataItem);
            }
            catch (global::System.Exception lEx)
            {
                // Any exception from the base conversion goes to the shared handler, and control
                // then falls through to the final return.
                bool rethrow = UtilityBase.Current.HandleUnexpectedException(lEx, true, null, false);
            }
            // Reached only after a caught exception, so a caller gets null both for a null item
            // and for a failed conversion.
            return null;
        }
        protected override void InitializeDocument()
        {
            try
            {
                bool lRetrieve = true;
                // Privileges are queried with the same key that was given to the base constructor,
                // and the call assigns lRetrieve through its out parameter.
                bool lGranted = UtilityBase.Current.IsUserPrivileged("FenladexModules", out lRetrieve);
            }
            catch (global::System.Exception lEx)
            {
                // The catch block itself does not throw, so a failure in the privilege check does
                // not leave this method unless the handler throws.
                bool rethrow = UtilityBase.Current.HandleUnexpectedException(lEx, true);
            }
        }
        #endregion
    }
}
