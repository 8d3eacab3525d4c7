namespace Draritix.Data.Providers.ExactOnline {
    using System.Xml.Serialization;

    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.18020")]
    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.Xml.Serialization.XmlRootAttribute(Namespace="", IsNullable=false)]
    public class VAT : VATSimple {
        
        private float percentageField;
        
        private bool percentageFieldSpecified;
        
        private VATEUSalesListing eUSalesListingField;
        
        private bool eUSalesListingFieldSpecified;
        
        private bool intrastatField;
        
        private bool intrastatFieldSpecified;
        
        private string vatPartialRatioField;
        
        private VATVatDocType vatDocTypeField;
        
        private bool vatDocTypeFieldSpecified;
        
        private string taxReturnTypeField;
        
        private string calculationBasisField;
        
        private typeGLAccount gLToPayField;
        
        private typeGLAccount gLToClaimField;
        
        private typeGLAccount gLToPayProvisionField;
        
        private typeGLAccount gLToClaimProvisionField;
        
        private typeGLAccount gLDiscountSalesField;
        
        private typeGLAccount gLDiscountPurchaseField;
        
        private typeAccount accountField;
        
        private VATBoxLink[] vATBoxLinkField;
        
        private VATVATPercentage[] vATPercentagesField;
        
        private bool vatmarginField;
        
        private bool vatmarginFieldSpecified;
        
        private VATType typeField;
        
        private bool typeFieldSpecified;
        
        private bool chargedField;
        
        private bool chargedFieldSpecified;
        
        private VATVattransactiontype vattransactiontypeField;
        
        private bool vattransactiontypeFieldSpecified;
        
        private bool blockedField;
        
        private bool blockedFieldSpecified;
        
        public VAT() {
        }
        
        public float Percentage {
            get {
                return this.percentageField;
            }
            set {
                this.percentageField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool PercentageSpecified {
            get {
                return this.percentageFieldSpecified;
            }
            set {
                this.percentageFieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public VATEUSalesListing EUSalesListing {
            get {
                return this.eUSalesListingField;
            }
            set {
                this.eUSalesListingField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool EUSalesListingSpecified {
            get {
                return this.eUSalesListingFieldSpecified;
            }
            set {
                this.eUSalesListingFieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public bool Intrastat {
            get {
                return this.intrastatField;
            }
            set {
                this.intrastatField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool IntrastatSpecified {
            get {
                return this.intrastatFieldSpecified;
            }
            set {
                this.intrastatFieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(DataType="integer", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string VatPartialRatio {
            get {
                return this.vatPartialRatioField;
            }
            set {
                this.vatPartialRatioField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public VATVatDocType VatDocType {
            get {
                return this.vatDocTypeField;
            }
            set {
                this.vatDocTypeField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool VatDocTypeSpecified {
            get {
                return this.vatDocTypeFieldSpecified;
            }
            set {
                this.vatDocTypeFieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(DataType="integer", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string TaxReturnType {
            get {
                return this.taxReturnTypeField;
            }
            set {
                this.taxReturnTypeField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(DataType="integer", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string CalculationBasis {
            get {
                return this.calculationBasisField;
            }
            set {
                this.calculationBasisField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public typeGLAccount GLToPay {
            get {
                return this.gLToPayField;
            }
            set {
                this.gLToPayField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public typeGLAccount GLToClaim {
            get {
                return this.gLToClaimField;
            }
            set {
                this.gLToClaimField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public typeGLAccount GLToPayProvision {
            get {
                return this.gLToPayProvisionField;
            }
            set {
                this.gLToPayProvisionField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public typeGLAccount GLToClaimProvision {
            get {
                return this.gLToClaimProvisionField;
            }
            set {
                this.gLToClaimProvisionField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public typeGLAccount GLDiscountSales {
            get {
                return this.gLDiscountSalesField;
            }
            set {
                this.gLDiscountSalesField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public typeGLAccount GLDiscountPurchase {
            get {
                return this.gLDiscountPurchaseField;
            }
            set {
                this.gLDiscountPurchaseField = value;
            }
        }
        
        public typeAccount Account {
            get {
                return this.accountField;
            }
            set {
                this.accountField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute("VATBoxLink")]
        public VATBoxLink[] VATBoxLink {
            get {
                return this.vATBoxLinkField;
            }
            set {
                this.vATBoxLinkField = value;
            }
        }
        
        [System.Xml.Serialization.XmlArrayAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        [System.Xml.Serialization.XmlArrayItemAttribute("VATPercentage", IsNullable=false, Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public VATVATPercentage[] VATPercentages {
            get {
                return this.vATPercentagesField;
            }
            set {
                this.vATPercentagesField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public bool vatmargin {
            get {
                return this.vatmarginField;
            }
            set {
                this.vatmarginField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool vatmarginSpecified {
            get {
                return this.vatmarginFieldSpecified;
            }
            set {
                this.vatmarginFieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public VATType type {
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
        public bool charged {
            get {
                return this.chargedField;
            }
            set {
                this.chargedField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool chargedSpecified {
            get {
                return this.chargedFieldSpecified;
            }
            set {
                this.chargedFieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public VATVattransactiontype vattransactiontype {
            get {
                return this.vattransactiontypeField;
            }
            set {
                this.vattransactiontypeField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool vattransactiontypeSpecified {
            get {
                return this.vattransactiontypeFieldSpecified;
            }
            set {
                this.vattransactiontypeFieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public bool blocked {
            get {
                return this.blockedField;
            }
            set {
                this.blockedField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool blockedSpecified {
            get {
                return this.blockedFieldSpecified;
            }
            set {
                this.blockedFieldSpecified = value;
            }
        }
    }
}
