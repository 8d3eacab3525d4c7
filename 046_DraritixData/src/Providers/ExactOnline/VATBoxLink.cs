namespace Draritix.Data.Providers.ExactOnline {
    using System.Xml.Serialization;

    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.18020")]
    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    [System.Xml.Serialization.XmlRootAttribute(Namespace="", IsNullable=false)]
    public class VATBoxLink {
        
        private VATBox vATBoxField;
        
        private VATBoxLinkSign signField;
        
        private bool signFieldSpecified;
        
        private VATBoxLinkType typeField;
        
        private bool typeFieldSpecified;
        
        private VATBoxLinkVATGLAccountType vATGLAccountTypeField;
        
        private bool vATGLAccountTypeFieldSpecified;
        
        public VATBoxLink() {
        }
        
        public VATBox VATBox {
            get {
                return this.vATBoxField;
            }
            set {
                this.vATBoxField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public VATBoxLinkSign sign {
            get {
                return this.signField;
            }
            set {
                this.signField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool signSpecified {
            get {
                return this.signFieldSpecified;
            }
            set {
                this.signFieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public VATBoxLinkType type {
            get {
                return this.typeField;
            }
            set {
                this.typeField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool typeSpecified {
            get {
                return this.typeFieldSpecified;
            }
            set {
                this.typeFieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public VATBoxLinkVATGLAccountType VATGLAccountType {
            get {
                return this.vATGLAccountTypeField;
            }
            set {
                this.vATGLAccountTypeField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool VATGLAccountTypeSpecified {
            get {
                return this.vATGLAccountTypeFieldSpecified;
            }
            set {
                this.vATGLAccountTypeFieldSpecified = value;
            }
        }
    }
}
