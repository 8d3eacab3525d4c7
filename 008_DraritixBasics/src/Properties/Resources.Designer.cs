namespace Draritix.Basics.Properties {
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "18.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class Resources {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal Resources() {
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("Draritix.Basics.Properties.Resources", typeof(Resources).Assembly);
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

        internal static string ZenlalixSubscription10DutchTemplate {
            get {
                return ResourceManager.GetString("ZenlalixSubscription10DutchTemplate", resourceCulture);
            }
        }

        internal static string ZenlalixSubscription10DutchTitle {
            get {
                return ResourceManager.GetString("ZenlalixSubscription10DutchTitle", resourceCulture);
            }
        }

        internal static string ZenlalixSubscription10EnglishTemplate {
            get {
                return ResourceManager.GetString("ZenlalixSubscription10EnglishTemplate", resourceCulture);
            }
        }

        internal static string ZenlalixSubscription10EnglishTitle {
            get {
                return ResourceManager.GetString("ZenlalixSubscription10EnglishTitle", resourceCulture);
            }
        }

        internal static string CyteMexSubscription10DutchTemplate {
            get {
                return ResourceManager.GetString("CyteMexSubscription10DutchTemplate", resourceCulture);
            }
        }

        internal static string CyteMexSubscription10DutchTitle {
            get {
                return ResourceManager.GetString("CyteMexSubscription10DutchTitle", resourceCulture);
            }
        }

        internal static string CyteMexSubscription10EnglishTemplate {
            get {
                return ResourceManager.GetString("CyteMexSubscription10EnglishTemplate", resourceCulture);
            }
        }

        internal static string CyteMexSubscription10EnglishTitle {
            get {
                return ResourceManager.GetString("CyteMexSubscription10EnglishTitle", resourceCulture);
            }
        }
        
        internal static string google_hsts_transport_security_state_static_txt {
            get {
                return ResourceManager.GetString("google_hsts_transport_security_state_static.txt", resourceCulture);
            }
        }

        internal static string DraritixHosting10DutchTemplate {
            get {
                return ResourceManager.GetString("DraritixHosting10DutchTemplate", resourceCulture);
            }
        }

        internal static string DraritixHosting10DutchTitle {
            get {
                return ResourceManager.GetString("DraritixHosting10DutchTitle", resourceCulture);
            }
        }

        internal static string DraritixHosting10EnglishTemplate {
            get {
                return ResourceManager.GetString("DraritixHosting10EnglishTemplate", resourceCulture);
            }
        }

        internal static string DraritixHosting10EnglishTitle {
            get {
                return ResourceManager.GetString("DraritixHosting10EnglishTitle", resourceCulture);
            }
        }

        internal static string DraritixLicenseFree10DutchTemplate {
            get {
                return ResourceManager.GetString("DraritixLicenseFree10DutchTemplate", resourceCulture);
            }
        }

        internal static string DraritixLicenseFree10DutchTitle {
            get {
                return ResourceManager.GetString("DraritixLicenseFree10DutchTitle", resourceCulture);
            }
        }

        internal static string DraritixLicenseFree10EnglishTemplate {
            get {
                return ResourceManager.GetString("DraritixLicenseFree10EnglishTemplate", resourceCulture);
            }
        }

        internal static string DraritixLicenseFree10EnglishTitle {
            get {
                return ResourceManager.GetString("DraritixLicenseFree10EnglishTitle", resourceCulture);
            }
        }

        internal static string DraritixLicenseFull10DutchTemplate {
            get {
                return ResourceManager.GetString("DraritixLicenseFull10DutchTemplate", resourceCulture);
            }
        }

        internal static string DraritixLicenseFull10DutchTitle {
            get {
                return ResourceManager.GetString("DraritixLicenseFull10DutchTitle", resourceCulture);
            }
        }

        internal static string DraritixLicenseFull10EnglishTemplate {
            get {
                return ResourceManager.GetString("DraritixLicenseFull10EnglishTemplate", resourceCulture);
            }
        }

        internal static string DraritixLicenseFull10EnglishTitle {
            get {
                return ResourceManager.GetString("DraritixLicenseFull10EnglishTitle", resourceCulture);
            }
        }

        internal static string DraritixLicensePublicData10DutchTemplate {
            get {
                return ResourceManager.GetString("DraritixLicensePublicData10DutchTemplate", resourceCulture);
            }
        }

        internal static string DraritixLicensePublicData10DutchTitle {
            get {
                return ResourceManager.GetString("DraritixLicensePublicData10DutchTitle", resourceCulture);
            }
        }

        internal static string DraritixLicensePublicData10EnglishTemplate {
            get {
                return ResourceManager.GetString("DraritixLicensePublicData10EnglishTemplate", resourceCulture);
            }
        }

        internal static string DraritixLicensePublicData10EnglishTitle {
            get {
                return ResourceManager.GetString("DraritixLicensePublicData10EnglishTitle", resourceCulture);
            }
        }

        internal static string DraritixLicenseTrial10DutchTemplate {
            get {
                return ResourceManager.GetString("DraritixLicenseTrial10DutchTemplate", resourceCulture);
            }
        }

        internal static string DraritixLicenseTrial10DutchTitle {
            get {
                return ResourceManager.GetString("DraritixLicenseTrial10DutchTitle", resourceCulture);
            }
        }

        internal static string DraritixLicenseTrial10EnglishTemplate {
            get {
                return ResourceManager.GetString("DraritixLicenseTrial10EnglishTemplate", resourceCulture);
            }
        }

        internal static string DraritixLicenseTrial10EnglishTitle {
            get {
                return ResourceManager.GetString("DraritixLicenseTrial10EnglishTitle", resourceCulture);
            }
        }

        internal static string DraritixMaintenance10DutchTemplate {
            get {
                return ResourceManager.GetString("DraritixMaintenance10DutchTemplate", resourceCulture);
            }
        }

        internal static string DraritixMaintenance10DutchTitle {
            get {
                return ResourceManager.GetString("DraritixMaintenance10DutchTitle", resourceCulture);
            }
        }

        internal static string DraritixMaintenance10EnglishTemplate {
            get {
                return ResourceManager.GetString("DraritixMaintenance10EnglishTemplate", resourceCulture);
            }
        }

        internal static string DraritixMaintenance10EnglishTitle {
            get {
                return ResourceManager.GetString("DraritixMaintenance10EnglishTitle", resourceCulture);
            }
        }

        internal static string DraritixPrivacyPolicy10Dutch {
            get {
                return ResourceManager.GetString("DraritixPrivacyPolicy10Dutch", resourceCulture);
            }
        }

        internal static string DraritixPrivacyPolicy10English {
            get {
                return ResourceManager.GetString("DraritixPrivacyPolicy10English", resourceCulture);
            }
        }

        internal static string DraritixSubscription10DutchTemplate {
            get {
                return ResourceManager.GetString("DraritixSubscription10DutchTemplate", resourceCulture);
            }
        }

        internal static string DraritixSubscription10DutchTitle {
            get {
                return ResourceManager.GetString("DraritixSubscription10DutchTitle", resourceCulture);
            }
        }

        internal static string DraritixSubscription10EnglishTemplate {
            get {
                return ResourceManager.GetString("DraritixSubscription10EnglishTemplate", resourceCulture);
            }
        }

        internal static string DraritixSubscription10EnglishTitle {
            get {
                return ResourceManager.GetString("DraritixSubscription10EnglishTitle", resourceCulture);
            }
        }

        internal static string DraritixSubscription11DutchTemplate {
            get {
                return ResourceManager.GetString("DraritixSubscription11DutchTemplate", resourceCulture);
            }
        }

        internal static string DraritixSubscription11DutchTitle {
            get {
                return ResourceManager.GetString("DraritixSubscription11DutchTitle", resourceCulture);
            }
        }

        internal static string DraritixSubscription11EnglishTemplate {
            get {
                return ResourceManager.GetString("DraritixSubscription11EnglishTemplate", resourceCulture);
            }
        }

        internal static string DraritixSubscription11EnglishTitle {
            get {
                return ResourceManager.GetString("DraritixSubscription11EnglishTitle", resourceCulture);
            }
        }

        internal static string KnownApplicationAgreementKeys {
            get {
                return ResourceManager.GetString("KnownApplicationAgreementKeys", resourceCulture);
            }
        }

        internal static string tld_static_txt {
            get {
                return ResourceManager.GetString("tld_static.txt", resourceCulture);
            }
        }
    }
}
