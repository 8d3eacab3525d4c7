namespace Draritix.Data.Providers.ExactOnline {
    using System.Xml.Serialization;

    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.18020")]
    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    [System.Xml.Serialization.XmlRootAttribute(Namespace="", IsNullable=false)]
    public class Assortment {
        
        private typeDescription descriptionField;
        
        private bool isDefaultField;
        
        private bool isDefaultFieldSpecified;
        
        private string statNumberField;
        
        private typeGLAccount gLRevenueField;
        
        private typeGLAccount gLCostsField;
        
        private typeGLAccount gLPurchaseField;
        
        private typeGLAccount gLPurchasePriceDifferenceField;
        
        private typeGLAccount gLStockVarianceField;
        
        private typeGLAccount gLPurchaseAccountField;
        
        private string numberField;
        
        private string codeField;
        
        public Assortment() {
        }
        
        public typeDescription Description {
            get {
                return this.descriptionField;
            }
            set {
                this.descriptionField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public bool IsDefault {
            get {
                return this.isDefaultField;
            }
            set {
                this.isDefaultField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool IsDefaultSpecified {
            get {
                return this.isDefaultFieldSpecified;
            }
            set {
                this.isDefaultFieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string StatNumber {
            get {
                return this.statNumberField;
            }
            set {
                this.statNumberField = value;
            }
        }
        
        public typeGLAccount GLRevenue {
            get {
                return this.gLRevenueField;
            }
            set {
                this.gLRevenueField = value;
            }
        }
        
        public typeGLAccount GLCosts {
            get {
                return this.gLCostsField;
            }
            set {
                this.gLCostsField = value;
            }
        }
        
        public typeGLAccount GLPurchase {
            get {
                return this.gLPurchaseField;
            }
            set {
                this.gLPurchaseField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public typeGLAccount GLPurchasePriceDifference {
            get {
                return this.gLPurchasePriceDifferenceField;
            }
            set {
                this.gLPurchasePriceDifferenceField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public typeGLAccount GLStockVariance {
            get {
                return this.gLStockVarianceField;
            }
            set {
                this.gLStockVarianceField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public typeGLAccount GLPurchaseAccount {
            get {
                return this.gLPurchaseAccountField;
            }
            set {
                this.gLPurchaseAccountField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute(DataType="integer")]
        public string number {
            get {
                return this.numberField;
            }
            set {
                this.numberField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string code {
            get {
                return this.codeField;
            }
            set {
                this.codeField = value;
            }
        }
    }
}
