namespace DRABEDEX {
    
    
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "16.0.0.0")]
    internal class Resources {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal Resources() {
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if ((object.ReferenceEquals(resourceMan, null))) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager(MON.J(911039), typeof(Resources).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }
        
        internal static string atom10 {
            get {
                return ResourceManager.GetString(MON.J(911056), resourceCulture);
            }
        }
        
        internal static string autotask15_wsdl {
            get {
                return ResourceManager.GetString(MON.J(911069), resourceCulture);
            }
        }
        
        internal static byte[] bnk_xml {
            get {
                object obj = ResourceManager.GetObject(MON.J(911100), resourceCulture);
                return ((byte[])(obj));
            }
        }
        
        internal static byte[] bvg_xml {
            get {
                object obj = ResourceManager.GetObject(MON.J(911115), resourceCulture);
                return ((byte[])(obj));
            }
        }
        
        internal static byte[] cfl_xml {
            get {
                object obj = ResourceManager.GetObject(MON.J(911130), resourceCulture);
                return ((byte[])(obj));
            }
        }
        
        internal static string data_cache_views {
            get {
                return ResourceManager.GetString(MON.J(911145), resourceCulture);
            }
        }
        
        internal static byte[] dct_xml {
            get {
                object obj = ResourceManager.GetObject(MON.J(911178), resourceCulture);
                return ((byte[])(obj));
            }
        }
        
        internal static string discourse_swagger {
            get {
                return ResourceManager.GetString(MON.J(911193), resourceCulture);
            }
        }

        internal static byte[] dummy_provider_32 {
            get {
                object obj = ResourceManager.GetObject(MON.J(911228), resourceCulture);
                return ((byte[])(obj));
            }
        }
        
        internal static byte[] dummy_user_thumbnail_64x64 {
            get {
                object obj = ResourceManager.GetObject(MON.J(911263), resourceCulture);
                return ((byte[])(obj));
            }
        }
        
        internal static string eexact_xsd {
            get {
                return ResourceManager.GetString(MON.J(911316), resourceCulture);
            }
        }
        
        internal static string eol_domain_values {
            get {
                return ResourceManager.GetString(MON.J(911337), resourceCulture);
            }
        }
        
        internal static string exactonlineuserroleproperties_xml {
            get {
                return ResourceManager.GetString(MON.J(911372), resourceCulture);
            }
        }

        internal static string ezbasewebshop31_xsd {
            get {
                return ResourceManager.GetString(MON.J(911439), resourceCulture);
            }
        }
        
        internal static byte[] frl_xml {
            get {
                object obj = ResourceManager.GetObject(MON.J(911478), resourceCulture);
                return ((byte[])(obj));
            }
        }
        
        internal static byte[] ftr_xml {
            get {
                object obj = ResourceManager.GetObject(MON.J(911493), resourceCulture);
                return ((byte[])(obj));
            }
        }
        
        internal static byte[] gbr_xml {
            get {
                object obj = ResourceManager.GetObject(MON.J(911508), resourceCulture);
                return ((byte[])(obj));
            }
        }
        
        internal static byte[] gsk_xml {
            get {
                object obj = ResourceManager.GetObject(MON.J(911523), resourceCulture);
                return ((byte[])(obj));
            }
        }
        
        internal static byte[] kdl_xml {
            get {
                object obj = ResourceManager.GetObject(MON.J(911538), resourceCulture);
                return ((byte[])(obj));
            }
        }
        
        internal static byte[] kps_xml {
            get {
                object obj = ResourceManager.GetObject(MON.J(911553), resourceCulture);
                return ((byte[])(obj));
            }
        }
        
        internal static byte[] kse_xml {
            get {
                object obj = ResourceManager.GetObject(MON.J(911568), resourceCulture);
                return ((byte[])(obj));
            }
        }
        
        internal static byte[] ksl_xml {
            get {
                object obj = ResourceManager.GetObject(MON.J(911583), resourceCulture);
                return ((byte[])(obj));
            }
        }
        
        internal static string logius_cor_swagger {
            get {
                return ResourceManager.GetString(MON.J(911598), resourceCulture);
            }
        }
        
        internal static byte[] lvr_xml {
            get {
                object obj = ResourceManager.GetObject(MON.J(911635), resourceCulture);
                return ((byte[])(obj));
            }
        }
        
        internal static byte[] mypdf1 {
            get {
                object obj = ResourceManager.GetObject(MON.J(911650), resourceCulture);
                return ((byte[])(obj));
            }
        }
        
        internal static byte[] mypdf2 {
            get {
                object obj = ResourceManager.GetObject(MON.J(911663), resourceCulture);
                return ((byte[])(obj));
            }
        }
        
        internal static byte[] mypdf3 {
            get {
                object obj = ResourceManager.GetObject(MON.J(911676), resourceCulture);
                return ((byte[])(obj));
            }
        }
        
        internal static byte[] no_image_teamleader {
            get {
                object obj = ResourceManager.GetObject(MON.J(911689), resourceCulture);
                return ((byte[])(obj));
            }
        }
        
        internal static byte[] obt_xml {
            get {
                object obj = ResourceManager.GetObject(MON.J(911728), resourceCulture);
                return ((byte[])(obj));
            }
        }
        
        internal static byte[] odt_xml {
            get {
                object obj = ResourceManager.GetObject(MON.J(911743), resourceCulture);
                return ((byte[])(obj));
            }
        }
        
        internal static byte[] pae_xml {
            get {
                object obj = ResourceManager.GetObject(MON.J(911758), resourceCulture);
                return ((byte[])(obj));
            }
        }
        
        internal static byte[] pal_xml {
            get {
                object obj = ResourceManager.GetObject(MON.J(911773), resourceCulture);
                return ((byte[])(obj));
            }
        }
        
        internal static byte[] pgr_xml {
            get {
                object obj = ResourceManager.GetObject(MON.J(911788), resourceCulture);
                return ((byte[])(obj));
            }
        }
        
        internal static byte[] pjt_xml {
            get {
                object obj = ResourceManager.GetObject(MON.J(911803), resourceCulture);
                return ((byte[])(obj));
            }
        }
        
        internal static byte[] plt_xml {
            get {
                object obj = ResourceManager.GetObject(MON.J(911818), resourceCulture);
                return ((byte[])(obj));
            }
        }
        
        internal static byte[] prl_xml {
            get {
                object obj = ResourceManager.GetObject(MON.J(911833), resourceCulture);
                return ((byte[])(obj));
            }
        }
        
        internal static byte[] pss_xml {
            get {
                object obj = ResourceManager.GetObject(MON.J(911848), resourceCulture);
                return ((byte[])(obj));
            }
        }
        
        internal static string rss20 {
            get {
                return ResourceManager.GetString(MON.J(911863), resourceCulture);
            }
        }

        internal static string simplicate_swagger {
            get {
                return ResourceManager.GetString(MON.J(911874), resourceCulture);
            }
        }
        
        internal static byte[] tak_xml {
            get {
                object obj = ResourceManager.GetObject(MON.J(911911), resourceCulture);
                return ((byte[])(obj));
            }
        }
        
        internal static string UBL_Invoice_2_0 {
            get {
                return ResourceManager.GetString(MON.J(911926), resourceCulture);
            }
        }
        
        internal static string UBL_Invoice_2_1 {
            get {
                return ResourceManager.GetString(MON.J(911957), resourceCulture);
            }
        }
        
        internal static byte[] unt_xml {
            get {
                object obj = ResourceManager.GetObject(MON.J(911988), resourceCulture);
                return ((byte[])(obj));
            }
        }
        
        internal static byte[] uur_xml {
            get {
                object obj = ResourceManager.GetObject(MON.J(912003), resourceCulture);
                return ((byte[])(obj));
            }
        }
        
        internal static byte[] vbt_xml {
            get {
                object obj = ResourceManager.GetObject(MON.J(912018), resourceCulture);
                return ((byte[])(obj));
            }
        }
        
        internal static string xaa30 {
            get {
                return ResourceManager.GetString(MON.J(912033), resourceCulture);
            }
        }
        
        internal static string xaa31 {
            get {
                return ResourceManager.GetString(MON.J(912044), resourceCulture);
            }
        }
        
        internal static string xaf10 {
            get {
                return ResourceManager.GetString(MON.J(912055), resourceCulture);
            }
        }
        
        internal static string xaf30 {
            get {
                return ResourceManager.GetString(MON.J(912066), resourceCulture);
            }
        }
        
        internal static string xaf31 {
            get {
                return ResourceManager.GetString(MON.J(912077), resourceCulture);
            }
        }
        
        internal static string xaf32 {
            get {
                return ResourceManager.GetString(MON.J(912088), resourceCulture);
            }
        }
        
        internal static string xas50 {
            get {
                return ResourceManager.GetString(MON.J(912099), resourceCulture);
            }
        }
        
        internal static string xas60 {
            get {
                return ResourceManager.GetString(MON.J(912110), resourceCulture);
            }
        }
        
        internal static string xas61 {
            get {
                return ResourceManager.GetString(MON.J(912121), resourceCulture);
            }
        }
        
        internal static string xas70 {
            get {
                return ResourceManager.GetString(MON.J(912132), resourceCulture);
            }
        }
        
        internal static string xas71 {
            get {
                return ResourceManager.GetString(MON.J(912143), resourceCulture);
            }
        }
        
        internal static string xas80 {
            get {
                return ResourceManager.GetString(MON.J(912154), resourceCulture);
            }
        }

        internal static string zoom_swagger {
            get {
                return ResourceManager.GetString(MON.J(912165), resourceCulture);
            }
        }
    }
}
