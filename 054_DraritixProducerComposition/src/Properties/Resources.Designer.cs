namespace Draritix.Producer.Composition.Properties {
    /// <summary>
    ///   Strongly-typed and parameterized string resources.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public partial class Resources {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        internal Resources() {
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("Draritix.Producer.Composition.Properties.Resources", typeof(Resources).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        /// <summary>
        ///   Overrides the current thread's CurrentUICulture property for all
        ///   resource lookups using this strongly typed resource class.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }
        public static System.Drawing.Bitmap _new {
            get {
                object obj = ResourceManager.GetObject("_new", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static System.Drawing.Bitmap about_32 {
            get {
                object obj = ResourceManager.GetObject("about-32", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static System.Drawing.Bitmap about_48 {
            get {
                object obj = ResourceManager.GetObject("about-48", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static System.Drawing.Bitmap block_128 {
            get {
                object obj = ResourceManager.GetObject("block-128", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static System.Drawing.Bitmap block_16 {
            get {
                object obj = ResourceManager.GetObject("block-16", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static System.Drawing.Bitmap block_24 {
            get {
                object obj = ResourceManager.GetObject("block-24", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static System.Drawing.Bitmap block_32 {
            get {
                object obj = ResourceManager.GetObject("block-32", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static System.Drawing.Bitmap block_48 {
            get {
                object obj = ResourceManager.GetObject("block-48", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static System.Drawing.Bitmap block_64 {
            get {
                object obj = ResourceManager.GetObject("block-64", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static System.Drawing.Bitmap building_block_128 {
            get {
                object obj = ResourceManager.GetObject("building-block-128", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static System.Drawing.Bitmap building_block_16 {
            get {
                object obj = ResourceManager.GetObject("building-block-16", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static System.Drawing.Bitmap building_block_24 {
            get {
                object obj = ResourceManager.GetObject("building-block-24", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static System.Drawing.Bitmap building_block_32 {
            get {
                object obj = ResourceManager.GetObject("building-block-32", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static System.Drawing.Bitmap building_block_48 {
            get {
                object obj = ResourceManager.GetObject("building-block-48", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static System.Drawing.Bitmap building_block_64 {
            get {
                object obj = ResourceManager.GetObject("building-block-64", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static System.Drawing.Bitmap building_block_72 {
            get {
                object obj = ResourceManager.GetObject("building-block-72", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static System.Drawing.Bitmap check_database_128 {
            get {
                object obj = ResourceManager.GetObject("check-database-128", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static System.Drawing.Bitmap check_database_16 {
            get {
                object obj = ResourceManager.GetObject("check-database-16", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static System.Drawing.Bitmap check_database_32 {
            get {
                object obj = ResourceManager.GetObject("check-database-32", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static System.Drawing.Bitmap check_database_48 {
            get {
                object obj = ResourceManager.GetObject("check-database-48", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static System.Drawing.Bitmap choose_value_128 {
            get {
                object obj = ResourceManager.GetObject("choose-value-128", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static System.Drawing.Bitmap choose_value_16 {
            get {
                object obj = ResourceManager.GetObject("choose-value-16", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static System.Drawing.Bitmap choose_value_32 {
            get {
                object obj = ResourceManager.GetObject("choose-value-32", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static System.Drawing.Bitmap choose_value_64 {
            get {
                object obj = ResourceManager.GetObject("choose-value-64", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static System.Drawing.Bitmap composition_addin_128 {
            get {
                object obj = ResourceManager.GetObject("composition-addin-128", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static System.Drawing.Bitmap composition_addin_16 {
            get {
                object obj = ResourceManager.GetObject("composition-addin-16", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static System.Drawing.Bitmap composition_addin_32 {
            get {
                object obj = ResourceManager.GetObject("composition-addin-32", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static System.Drawing.Bitmap composition_addin_48 {
            get {
                object obj = ResourceManager.GetObject("composition-addin-48", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static System.Drawing.Bitmap connect_32 {
            get {
                object obj = ResourceManager.GetObject("connect-32", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static System.Drawing.Bitmap connect_direct_32 {
            get {
                object obj = ResourceManager.GetObject("connect-direct-32", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static System.Drawing.Bitmap connect_disconnected_32 {
            get {
                object obj = ResourceManager.GetObject("connect-disconnected-32", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static System.Drawing.Bitmap connect_webservice_32 {
            get {
                object obj = ResourceManager.GetObject("connect-webservice-32", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static System.Drawing.Bitmap convert_to_composition_model_32 {
            get {
                object obj = ResourceManager.GetObject("convert_to_composition_model_32", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static System.Drawing.Bitmap data_management_16 {
            get {
                object obj = ResourceManager.GetObject("data_management_16", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static System.Drawing.Bitmap data_management_32 {
            get {
                object obj = ResourceManager.GetObject("data_management_32", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static System.Drawing.Bitmap data_management_64 {
            get {
                object obj = ResourceManager.GetObject("data_management_64", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static System.Drawing.Bitmap database_16 {
            get {
                object obj = ResourceManager.GetObject("database-16", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static System.Drawing.Bitmap database_24 {
            get {
                object obj = ResourceManager.GetObject("database-24", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static System.Drawing.Bitmap database_32 {
            get {
                object obj = ResourceManager.GetObject("database-32", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static System.Drawing.Bitmap database_48 {
            get {
                object obj = ResourceManager.GetObject("database-48", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static string DataLayer_Error_Format {
            get {
                return ResourceManager.GetString("DataLayer_Error_Format", resourceCulture);
            }
        }
        
        public static System.Drawing.Bitmap debug {
            get {
                object obj = ResourceManager.GetObject("debug", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static System.Drawing.Bitmap default_custom_button_image_32 {
            get {
                object obj = ResourceManager.GetObject("default_custom_button_image_32", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static System.Drawing.Bitmap delete {
            get {
                object obj = ResourceManager.GetObject("delete", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static System.Drawing.Bitmap disconnect_32 {
            get {
                object obj = ResourceManager.GetObject("disconnect-32", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static System.Drawing.Bitmap edit_model_32 {
            get {
                object obj = ResourceManager.GetObject("edit-model-32", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static System.Drawing.Bitmap edit_model_48 {
            get {
                object obj = ResourceManager.GetObject("edit-model-48", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static System.Drawing.Bitmap export_model_16 {
            get {
                object obj = ResourceManager.GetObject("export-model-16", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static System.Drawing.Bitmap export_model_32 {
            get {
                object obj = ResourceManager.GetObject("export-model-32", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static System.Drawing.Bitmap export_model_48 {
            get {
                object obj = ResourceManager.GetObject("export-model-48", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static System.Drawing.Bitmap expression_128 {
            get {
                object obj = ResourceManager.GetObject("expression-128", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static System.Drawing.Bitmap expression_16 {
            get {
                object obj = ResourceManager.GetObject("expression-16", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static System.Drawing.Bitmap expression_24 {
            get {
                object obj = ResourceManager.GetObject("expression-24", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static System.Drawing.Bitmap expression_256 {
            get {
                object obj = ResourceManager.GetObject("expression-256", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static System.Drawing.Bitmap expression_32 {
            get {
                object obj = ResourceManager.GetObject("expression-32", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static System.Drawing.Bitmap expression_48 {
            get {
                object obj = ResourceManager.GetObject("expression-48", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static System.Drawing.Bitmap expression_512 {
            get {
                object obj = ResourceManager.GetObject("expression-512", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static System.Drawing.Bitmap expression_64 {
            get {
                object obj = ResourceManager.GetObject("expression-64", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static System.Drawing.Bitmap expression_72 {
            get {
                object obj = ResourceManager.GetObject("expression-72", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static System.Drawing.Bitmap field_128 {
            get {
                object obj = ResourceManager.GetObject("field-128", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static System.Drawing.Bitmap field_16 {
            get {
                object obj = ResourceManager.GetObject("field-16", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static System.Drawing.Bitmap field_24 {
            get {
                object obj = ResourceManager.GetObject("field-24", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static System.Drawing.Bitmap field_32 {
            get {
                object obj = ResourceManager.GetObject("field-32", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static System.Drawing.Bitmap field_48 {
            get {
                object obj = ResourceManager.GetObject("field-48", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static System.Drawing.Bitmap field_64 {
            get {
                object obj = ResourceManager.GetObject("field-64", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static System.Drawing.Bitmap field_72 {
            get {
                object obj = ResourceManager.GetObject("field-72", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static string FileDialogFilter {
            get {
                return ResourceManager.GetString("FileDialogFilter", resourceCulture);
            }
        }
        
        public static System.Drawing.Bitmap folder_block_16 {
            get {
                object obj = ResourceManager.GetObject("folder_block_16", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static System.Drawing.Bitmap folder_hook_16 {
            get {
                object obj = ResourceManager.GetObject("folder_hook_16", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static System.Drawing.Bitmap folder_parameter_16 {
            get {
                object obj = ResourceManager.GetObject("folder_parameter_16", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static System.Drawing.Bitmap folder_property_16 {
            get {
                object obj = ResourceManager.GetObject("folder_property_16", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static System.Drawing.Bitmap folder_resource_16 {
            get {
                object obj = ResourceManager.GetObject("folder_resource_16", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static System.Drawing.Bitmap folder_synchronize_16 {
            get {
                object obj = ResourceManager.GetObject("folder_synchronize_16", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static System.Drawing.Bitmap foreach_128 {
            get {
                object obj = ResourceManager.GetObject("foreach-128", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static System.Drawing.Bitmap foreach_16 {
            get {
                object obj = ResourceManager.GetObject("foreach-16", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static System.Drawing.Bitmap foreach_24 {
            get {
                object obj = ResourceManager.GetObject("foreach-24", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static System.Drawing.Bitmap foreach_32 {
            get {
                object obj = ResourceManager.GetObject("foreach-32", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static System.Drawing.Bitmap foreach_48 {
            get {
                object obj = ResourceManager.GetObject("foreach-48", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static System.Drawing.Bitmap foreach_64 {
            get {
                object obj = ResourceManager.GetObject("foreach-64", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static System.Drawing.Bitmap foreach_72 {
            get {
                object obj = ResourceManager.GetObject("foreach-72", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static System.Drawing.Bitmap help_32 {
            get {
                object obj = ResourceManager.GetObject("help_32", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static System.Drawing.Bitmap help_48 {
            get {
                object obj = ResourceManager.GetObject("help_48", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static System.Drawing.Bitmap hook_128 {
            get {
                object obj = ResourceManager.GetObject("hook-128", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static System.Drawing.Bitmap hook_16 {
            get {
                object obj = ResourceManager.GetObject("hook-16", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static System.Drawing.Bitmap hook_24 {
            get {
                object obj = ResourceManager.GetObject("hook-24", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static System.Drawing.Bitmap hook_32 {
            get {
                object obj = ResourceManager.GetObject("hook-32", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static System.Drawing.Bitmap hook_48 {
            get {
                object obj = ResourceManager.GetObject("hook-48", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static System.Drawing.Bitmap hook_64 {
            get {
                object obj = ResourceManager.GetObject("hook-64", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static System.Drawing.Bitmap import_model_16 {
            get {
                object obj = ResourceManager.GetObject("import-model-16", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static System.Drawing.Bitmap import_model_32 {
            get {
                object obj = ResourceManager.GetObject("import-model-32", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static System.Drawing.Bitmap import_model_48 {
            get {
                object obj = ResourceManager.GetObject("import-model-48", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static System.Drawing.Bitmap instructions_32 {
            get {
                object obj = ResourceManager.GetObject("instructions-32", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static System.Drawing.Bitmap draritix_composition {
            get {
                object obj = ResourceManager.GetObject("draritix_composition", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static System.Drawing.Bitmap lock_16 {
            get {
                object obj = ResourceManager.GetObject("lock_16", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static string MenuFormatWithDialog {
            get {
                return ResourceManager.GetString("MenuFormatWithDialog", resourceCulture);
            }
        }
        
        public static System.Drawing.Bitmap parameter_16 {
            get {
                object obj = ResourceManager.GetObject("parameter_16", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static System.Drawing.Bitmap parameter_32 {
            get {
                object obj = ResourceManager.GetObject("parameter_32", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static string PhoneNumberFormat {
            get {
                return ResourceManager.GetString("PhoneNumberFormat", resourceCulture);
            }
        }
        
        public static System.Drawing.Bitmap preferences_16 {
            get {
                object obj = ResourceManager.GetObject("preferences_16", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static System.Drawing.Bitmap preferences_32 {
            get {
                object obj = ResourceManager.GetObject("preferences_32", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static System.Drawing.Bitmap property_16 {
            get {
                object obj = ResourceManager.GetObject("property_16", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static System.Drawing.Bitmap publish_128 {
            get {
                object obj = ResourceManager.GetObject("publish-128", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static System.Drawing.Bitmap publish_16 {
            get {
                object obj = ResourceManager.GetObject("publish-16", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static System.Drawing.Bitmap publish_24 {
            get {
                object obj = ResourceManager.GetObject("publish-24", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static System.Drawing.Bitmap publish_32 {
            get {
                object obj = ResourceManager.GetObject("publish-32", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static System.Drawing.Bitmap publish_48 {
            get {
                object obj = ResourceManager.GetObject("publish-48", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static System.Drawing.Bitmap publish_64 {
            get {
                object obj = ResourceManager.GetObject("publish-64", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static System.Drawing.Bitmap publish_to_new_model_16 {
            get {
                object obj = ResourceManager.GetObject("publish_to_new_model_16", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static System.Drawing.Bitmap publish_to_new_model_32 {
            get {
                object obj = ResourceManager.GetObject("publish_to_new_model_32", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static string RecordCountText {
            get {
                return ResourceManager.GetString("RecordCountText", resourceCulture);
            }
        }
        
        public static System.Drawing.Bitmap remove_composition_model_32 {
            get {
                object obj = ResourceManager.GetObject("remove_composition_model_32", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static System.Drawing.Bitmap remove_model_16 {
            get {
                object obj = ResourceManager.GetObject("remove_model_16", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static string repository_v1_xsd {
            get {
                return ResourceManager.GetString("repository-v1.xsd", resourceCulture);
            }
        }
        
        public static string repository_v2_xsd {
            get {
                return ResourceManager.GetString("repository-v2.xsd", resourceCulture);
            }
        }
        
        public static string repository_v3_xsd {
            get {
                return ResourceManager.GetString("repository-v3.xsd", resourceCulture);
            }
        }
        
        public static string repository_v4_xsd {
            get {
                return ResourceManager.GetString("repository-v4.xsd", resourceCulture);
            }
        }
        
        public static string repository_v5_xsd {
            get {
                return ResourceManager.GetString("repository-v5.xsd", resourceCulture);
            }
        }
        
        public static string repository_v6_xsd {
            get {
                return ResourceManager.GetString("repository-v6.xsd", resourceCulture);
            }
        }
        
        public static string repository_v7_xsd {
            get {
                return ResourceManager.GetString("repository-v7.xsd", resourceCulture);
            }
        }
        
        public static string repository_xml {
            get {
                return ResourceManager.GetString("repository.xml", resourceCulture);
            }
        }
        
        public static string repository_xsd {
            get {
                return ResourceManager.GetString("repository.xsd", resourceCulture);
            }
        }
        
        public static System.Drawing.Bitmap resource_16 {
            get {
                object obj = ResourceManager.GetObject("resource_16", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static string RibbonDetailsFormat {
            get {
                return ResourceManager.GetString("RibbonDetailsFormat", resourceCulture);
            }
        }
        
        public static string RibbonInformationFormat {
            get {
                return ResourceManager.GetString("RibbonInformationFormat", resourceCulture);
            }
        }
        
        public static System.Drawing.Bitmap saveHS {
            get {
                object obj = ResourceManager.GetObject("saveHS", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static System.Drawing.Bitmap search_magnifier_18 {
            get {
                object obj = ResourceManager.GetObject("search-magnifier-18", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static System.Drawing.Bitmap settings_16 {
            get {
                object obj = ResourceManager.GetObject("settings-16", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static System.Drawing.Bitmap settings_32 {
            get {
                object obj = ResourceManager.GetObject("settings-32", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static System.Drawing.Bitmap splashscreen {
            get {
                object obj = ResourceManager.GetObject("splashscreen", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static System.Drawing.Bitmap sql_query_32 {
            get {
                object obj = ResourceManager.GetObject("sql-query-32", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static System.Drawing.Bitmap sql_query_48 {
            get {
                object obj = ResourceManager.GetObject("sql-query-48", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static System.Drawing.Bitmap studio_32 {
            get {
                object obj = ResourceManager.GetObject("studio-32", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static System.Drawing.Bitmap unlock_16 {
            get {
                object obj = ResourceManager.GetObject("unlock_16", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static System.Drawing.Bitmap upgrade_database_32 {
            get {
                object obj = ResourceManager.GetObject("upgrade-database-32", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static System.Drawing.Bitmap upgrade_database_48 {
            get {
                object obj = ResourceManager.GetObject("upgrade-database-48", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static string WindowNameFormat {
            get {
                return ResourceManager.GetString("WindowNameFormat", resourceCulture);
            }
        }
        
        public static string WindowNameFormatWithName {
            get {
                return ResourceManager.GetString("WindowNameFormatWithName", resourceCulture);
            }
        }
        
        public static System.Drawing.Bitmap x_18 {
            get {
                object obj = ResourceManager.GetObject("x_18", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static System.Drawing.Bitmap x_hover_18 {
            get {
                object obj = ResourceManager.GetObject("x_hover_18", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
    }
}
