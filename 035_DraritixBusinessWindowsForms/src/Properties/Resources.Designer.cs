namespace Draritix.Business.Windows.Forms.Properties
{
    /// <summary>
    ///   Een sterk getypte resourceklasse waarmee gelokaliseerde tekenreeksen enzovoort worden opgezocht.
    /// </summary>
    // Deze klasse is met behulp van de klasse StronglyTypedResourceBuilder
    // automatisch door Visual Studio gegenereerd via een tool zoals ResGen of Visual Studio.
    // Als u lid(leden) wilt toevoegen of verwijderen, bewerkt u het .ResX-bestand en voert u ResGen
    // opnieuw uit met de /str optie, of u kunt het VS-project opnieuw bouwen.
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "15.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public class Resources
    {
        /// <summary>
        ///   De geretourneerde ResourceManager-instantie in cache.
        /// </summary>
        private static global::System.Resources.ResourceManager resourceMan;

        /// <summary>
        ///   Ontbindt cultuurinformatie voor het zoeken van resources met deze sterk getypte resourceklasse.
        /// </summary>
        private static global::System.Globalization.CultureInfo resourceCulture;

        /// <summary>
        ///   Initialiseert een nieuwe instantie van de klasse Resources.
        /// </summary>
        internal Resources() {
        }

        /// <summary>
        ///   Retourneert de in de cache opgeslagen ResourceManager voor deze klasse.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("Draritix.Business.Windows.Forms.Properties.Resources", typeof(Resources).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }

        /// <summary>
        ///   Overschrijft de CurrentUICulture-eigenschap van de huidige thread voor alle
        ///   zoekopdrachten naar resources met behulp van deze sterk getypte resourceklasse.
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

        public static System.Drawing.Bitmap agreement_16 {
            get {
                object obj;
                obj = ResourceManager.GetObject("agreement_16", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        public static System.Drawing.Bitmap bus_ate_16 {
            get {
                object obj;
                obj = ResourceManager.GetObject("bus_ate_16", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        public static System.Drawing.Bitmap bus_ate_32 {
            get {
                object obj;
                obj = ResourceManager.GetObject("bus_ate_32", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        public static System.Drawing.Bitmap bus_ate_64 {
            get {
                object obj;
                obj = ResourceManager.GetObject("bus_ate_64", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        public static System.Drawing.Bitmap bus_cce_16 {
            get {
                object obj;
                obj = ResourceManager.GetObject("bus_cce_16", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        public static System.Drawing.Bitmap bus_cce_32 {
            get {
                object obj;
                obj = ResourceManager.GetObject("bus_cce_32", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        public static System.Drawing.Bitmap bus_cce_64 {
            get {
                object obj;
                obj = ResourceManager.GetObject("bus_cce_64", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        public static System.Drawing.Bitmap bus_cut_16 {
            get {
                object obj;
                obj = ResourceManager.GetObject("bus_cut_16", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        public static System.Drawing.Bitmap bus_cut_32 {
            get {
                object obj;
                obj = ResourceManager.GetObject("bus_cut_32", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        public static System.Drawing.Bitmap bus_cut_64 {
            get {
                object obj;
                obj = ResourceManager.GetObject("bus_cut_64", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        public static System.Drawing.Bitmap bus_dct_16 {
            get {
                object obj;
                obj = ResourceManager.GetObject("bus_dct_16", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        public static System.Drawing.Bitmap bus_dct_32 {
            get {
                object obj;
                obj = ResourceManager.GetObject("bus_dct_32", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        public static System.Drawing.Bitmap bus_dct_64 {
            get {
                object obj;
                obj = ResourceManager.GetObject("bus_dct_64", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        public static System.Drawing.Bitmap bus_gat_16 {
            get {
                object obj;
                obj = ResourceManager.GetObject("bus_gat_16", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        public static System.Drawing.Bitmap bus_gat_32 {
            get {
                object obj;
                obj = ResourceManager.GetObject("bus_gat_32", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        public static System.Drawing.Bitmap bus_gat_64 {
            get {
                object obj;
                obj = ResourceManager.GetObject("bus_gat_64", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        public static System.Drawing.Bitmap bus_general_ledger_16 {
            get {
                object obj;
                obj = ResourceManager.GetObject("bus_general_ledger_16", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        public static System.Drawing.Bitmap bus_general_ledger_32 {
            get {
                object obj;
                obj = ResourceManager.GetObject("bus_general_ledger_32", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        public static System.Drawing.Bitmap bus_general_ledger_64 {
            get {
                object obj;
                obj = ResourceManager.GetObject("bus_general_ledger_64", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        public static System.Drawing.Bitmap bus_gjl_16 {
            get {
                object obj;
                obj = ResourceManager.GetObject("bus_gjl_16", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        public static System.Drawing.Bitmap bus_gjl_32 {
            get {
                object obj;
                obj = ResourceManager.GetObject("bus_gjl_32", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        public static System.Drawing.Bitmap bus_gjl_64 {
            get {
                object obj;
                obj = ResourceManager.GetObject("bus_gjl_64", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        public static System.Drawing.Bitmap bus_gpd_16 {
            get {
                object obj;
                obj = ResourceManager.GetObject("bus_gpd_16", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        public static System.Drawing.Bitmap bus_gpd_32 {
            get {
                object obj;
                obj = ResourceManager.GetObject("bus_gpd_32", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        public static System.Drawing.Bitmap bus_gpd_64 {
            get {
                object obj;
                obj = ResourceManager.GetObject("bus_gpd_64", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        public static System.Drawing.Bitmap bus_gte_16 {
            get {
                object obj;
                obj = ResourceManager.GetObject("bus_gte_16", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        public static System.Drawing.Bitmap bus_gte_32 {
            get {
                object obj;
                obj = ResourceManager.GetObject("bus_gte_32", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        public static System.Drawing.Bitmap bus_gte_64 {
            get {
                object obj;
                obj = ResourceManager.GetObject("bus_gte_64", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        public static System.Drawing.Bitmap bus_gtn_16 {
            get {
                object obj;
                obj = ResourceManager.GetObject("bus_gtn_16", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        public static System.Drawing.Bitmap bus_gtn_32 {
            get {
                object obj;
                obj = ResourceManager.GetObject("bus_gtn_32", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        public static System.Drawing.Bitmap bus_gtn_64 {
            get {
                object obj;
                obj = ResourceManager.GetObject("bus_gtn_64", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        public static System.Drawing.Bitmap bus_gyr_16 {
            get {
                object obj;
                obj = ResourceManager.GetObject("bus_gyr_16", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        public static System.Drawing.Bitmap bus_gyr_32 {
            get {
                object obj;
                obj = ResourceManager.GetObject("bus_gyr_32", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        public static System.Drawing.Bitmap bus_gyr_64 {
            get {
                object obj;
                obj = ResourceManager.GetObject("bus_gyr_64", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        public static System.Drawing.Bitmap bus_human_resource_management_16 {
            get {
                object obj;
                obj = ResourceManager.GetObject("bus_human_resource_management_16", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        public static System.Drawing.Bitmap bus_human_resource_management_32 {
            get {
                object obj;
                obj = ResourceManager.GetObject("bus_human_resource_management_32", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        public static System.Drawing.Bitmap bus_human_resource_management_64 {
            get {
                object obj;
                obj = ResourceManager.GetObject("bus_human_resource_management_64", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        public static System.Drawing.Bitmap bus_inventory_16 {
            get {
                object obj;
                obj = ResourceManager.GetObject("bus_inventory_16", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        public static System.Drawing.Bitmap bus_inventory_32 {
            get {
                object obj;
                obj = ResourceManager.GetObject("bus_inventory_32", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        public static System.Drawing.Bitmap bus_inventory_64 {
            get {
                object obj;
                obj = ResourceManager.GetObject("bus_inventory_64", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        public static System.Drawing.Bitmap bus_manufacturing_16 {
            get {
                object obj;
                obj = ResourceManager.GetObject("bus_manufacturing_16", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        public static System.Drawing.Bitmap bus_manufacturing_32 {
            get {
                object obj;
                obj = ResourceManager.GetObject("bus_manufacturing_32", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        public static System.Drawing.Bitmap bus_manufacturing_64 {
            get {
                object obj;
                obj = ResourceManager.GetObject("bus_manufacturing_64", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        public static System.Drawing.Bitmap bus_marketing_16 {
            get {
                object obj;
                obj = ResourceManager.GetObject("bus_marketing_16", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        public static System.Drawing.Bitmap bus_marketing_32 {
            get {
                object obj;
                obj = ResourceManager.GetObject("bus_marketing_32", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        public static System.Drawing.Bitmap bus_marketing_64 {
            get {
                object obj;
                obj = ResourceManager.GetObject("bus_marketing_64", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        public static System.Drawing.Bitmap bus_ogn_16 {
            get {
                object obj;
                obj = ResourceManager.GetObject("bus_ogn_16", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        public static System.Drawing.Bitmap bus_ogn_32 {
            get {
                object obj;
                obj = ResourceManager.GetObject("bus_ogn_32", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        public static System.Drawing.Bitmap bus_ogn_64 {
            get {
                object obj;
                obj = ResourceManager.GetObject("bus_ogn_64", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        public static System.Drawing.Bitmap bus_pjt_16 {
            get {
                object obj;
                obj = ResourceManager.GetObject("bus_pjt_16", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        public static System.Drawing.Bitmap bus_pjt_32 {
            get {
                object obj;
                obj = ResourceManager.GetObject("bus_pjt_32", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        public static System.Drawing.Bitmap bus_pjt_64 {
            get {
                object obj;
                obj = ResourceManager.GetObject("bus_pjt_64", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        public static System.Drawing.Bitmap bus_project_16 {
            get {
                object obj;
                obj = ResourceManager.GetObject("bus_project_16", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        public static System.Drawing.Bitmap bus_project_32 {
            get {
                object obj;
                obj = ResourceManager.GetObject("bus_project_32", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        public static System.Drawing.Bitmap bus_project_64 {
            get {
                object obj;
                obj = ResourceManager.GetObject("bus_project_64", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        public static System.Drawing.Bitmap bus_psn_16 {
            get {
                object obj;
                obj = ResourceManager.GetObject("bus_psn_16", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        public static System.Drawing.Bitmap bus_psn_32 {
            get {
                object obj;
                obj = ResourceManager.GetObject("bus_psn_32", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        public static System.Drawing.Bitmap bus_psn_64 {
            get {
                object obj;
                obj = ResourceManager.GetObject("bus_psn_64", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        public static System.Drawing.Bitmap bus_ptn_16 {
            get {
                object obj;
                obj = ResourceManager.GetObject("bus_ptn_16", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        public static System.Drawing.Bitmap bus_ptn_32 {
            get {
                object obj;
                obj = ResourceManager.GetObject("bus_ptn_32", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        public static System.Drawing.Bitmap bus_ptn_64 {
            get {
                object obj;
                obj = ResourceManager.GetObject("bus_ptn_64", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        public static System.Drawing.Bitmap bus_sales_16 {
            get {
                object obj;
                obj = ResourceManager.GetObject("bus_sales_16", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        public static System.Drawing.Bitmap bus_sales_32 {
            get {
                object obj;
                obj = ResourceManager.GetObject("bus_sales_32", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        public static System.Drawing.Bitmap bus_sales_64 {
            get {
                object obj;
                obj = ResourceManager.GetObject("bus_sales_64", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        public static System.Drawing.Bitmap bus_vce_16 {
            get {
                object obj;
                obj = ResourceManager.GetObject("bus_vce_16", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        public static System.Drawing.Bitmap bus_vce_32 {
            get {
                object obj;
                obj = ResourceManager.GetObject("bus_vce_32", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        public static System.Drawing.Bitmap bus_vce_64 {
            get {
                object obj;
                obj = ResourceManager.GetObject("bus_vce_64", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        public static System.Drawing.Bitmap bus_whe_16 {
            get {
                object obj;
                obj = ResourceManager.GetObject("bus_whe_16", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        public static System.Drawing.Bitmap bus_whe_32 {
            get {
                object obj;
                obj = ResourceManager.GetObject("bus_whe_32", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        public static System.Drawing.Bitmap bus_whe_64 {
            get {
                object obj;
                obj = ResourceManager.GetObject("bus_whe_64", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        public static System.Drawing.Bitmap business_16 {
            get {
                object obj;
                obj = ResourceManager.GetObject("business_16", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        public static System.Drawing.Bitmap business_16_christmas {
            get {
                object obj;
                obj = ResourceManager.GetObject("business_16_christmas", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        public static System.Drawing.Bitmap business_16_newyear {
            get {
                object obj;
                obj = ResourceManager.GetObject("business_16_newyear", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        public static System.Drawing.Bitmap business_32 {
            get {
                object obj;
                obj = ResourceManager.GetObject("business_32", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        public static System.Drawing.Bitmap business_32_christmas {
            get {
                object obj;
                obj = ResourceManager.GetObject("business_32_christmas", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        public static System.Drawing.Bitmap business_32_newyear {
            get {
                object obj;
                obj = ResourceManager.GetObject("business_32_newyear", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        public static System.Drawing.Bitmap business_48 {
            get {
                object obj;
                obj = ResourceManager.GetObject("business_48", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        public static System.Drawing.Bitmap business_48_christmas {
            get {
                object obj;
                obj = ResourceManager.GetObject("business_48_christmas", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        public static System.Drawing.Bitmap business_48_newyear {
            get {
                object obj;
                obj = ResourceManager.GetObject("business_48_newyear", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        public static System.Drawing.Bitmap business_64 {
            get {
                object obj;
                obj = ResourceManager.GetObject("business_64", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        public static System.Drawing.Bitmap business_64_christmas {
            get {
                object obj;
                obj = ResourceManager.GetObject("business_64_christmas", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        public static System.Drawing.Bitmap business_64_newyear {
            get {
                object obj;
                obj = ResourceManager.GetObject("business_64_newyear", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        public static System.Drawing.Bitmap connect_16 {
            get {
                object obj;
                obj = ResourceManager.GetObject("connect_16", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        public static System.Drawing.Bitmap diagnostics_16 {
            get {
                object obj;
                obj = ResourceManager.GetObject("diagnostics_16", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        public static System.Drawing.Bitmap edit_16 {
            get {
                object obj;
                obj = ResourceManager.GetObject("edit_16", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        public static System.Drawing.Bitmap exit_16 {
            get {
                object obj;
                obj = ResourceManager.GetObject("exit_16", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        public static System.Drawing.Bitmap feedback_16 {
            get {
                object obj;
                obj = ResourceManager.GetObject("feedback_16", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        public static System.Drawing.Bitmap file_16 {
            get {
                object obj;
                obj = ResourceManager.GetObject("file_16", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        public static System.Drawing.Bitmap help_16 {
            get {
                object obj;
                obj = ResourceManager.GetObject("help_16", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        public static System.Drawing.Bitmap mime_xaf_auditfile_16 {
            get {
                object obj;
                obj = ResourceManager.GetObject("mime_xaf_auditfile_16", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        public static System.Drawing.Bitmap mime_xaf_auditfile_32 {
            get {
                object obj;
                obj = ResourceManager.GetObject("mime_xaf_auditfile_32", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        public static System.Drawing.Bitmap mime_xaf_auditfile_64 {
            get {
                object obj;
                obj = ResourceManager.GetObject("mime_xaf_auditfile_64", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static System.Drawing.Bitmap preferences_16 {
            get {
                object obj;
                obj = ResourceManager.GetObject("preferences_16", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        public static System.Drawing.Bitmap release_notes_16 {
            get {
                object obj;
                obj = ResourceManager.GetObject("release_notes_16", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        public static System.Drawing.Bitmap settings_16 {
            get {
                object obj;
                obj = ResourceManager.GetObject("settings_16", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        public static System.Drawing.Bitmap support_16 {
            get {
                object obj;
                obj = ResourceManager.GetObject("support_16", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        public static System.Drawing.Bitmap url_16 {
            get {
                object obj;
                obj = ResourceManager.GetObject("url_16", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
    }
}
