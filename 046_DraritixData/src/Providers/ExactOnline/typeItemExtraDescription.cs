namespace Draritix.Data.Providers.ExactOnline {
    using System.Xml.Serialization;

    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.18020")]
    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    public class typeItemExtraDescription {
        
        private string termidField;
        
        private string valueField;
        
        public typeItemExtraDescription() {
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string termid {
            get {
                return this.termidField;
            }
            set {
                this.termidField = value;
            }
        }
        
        [System.Xml.Serialization.XmlTextAttribute()]
        public string Value {
            get {
                return this.valueField;
            }
            set {
                this.valueField = value;
            }
        }
    }
}
