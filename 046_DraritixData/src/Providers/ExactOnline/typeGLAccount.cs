namespace Draritix.Data.Providers.ExactOnline {
    using System.Xml.Serialization;

    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.18020")]
    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.Xml.Serialization.XmlRootAttribute("GLAccount", Namespace="", IsNullable=false)]
    public class typeGLAccount {
        
        private typeDescription descriptionField;
        
        private object searchCodeField;
        
        private object reportingCodeField;
        
        private VAT vATField;
        
        private float vATNonDeductiblePercentageField;
        
        private bool vATNonDeductiblePercentageFieldSpecified;
        
        private bool isVariableVATNonDeductiblePercentageField;
        
        private bool isVariableVATNonDeductiblePercentageFieldSpecified;
        
        private typeGLAccountVATGLAccountType vATGLAccountTypeField;
        
        private bool vATGLAccountTypeFieldSpecified;
        
        private typeGLAccountBelcoTaxType belcoTaxTypeField;
        
        private bool belcoTaxTypeFieldSpecified;
        
        private typeGLAccount vATNonDeductibleGLAccountField;
        
        private float privatePercentageField;
        
        private bool privatePercentageFieldSpecified;
        
        private typeGLAccount privateGLAccountField;
        
        private float expenseNonDeductiblePercentageField;
        
        private bool expenseNonDeductiblePercentageFieldSpecified;
        
        private typeUse useCostcenterField;
        
        private bool useCostcenterFieldSpecified;
        
        private typeUse useCostunitField;
        
        private bool useCostunitFieldSpecified;
        
        private Costcenter costcenterField;
        
        private Costunit costunitField;
        
        private Costcenter[] costcenterLinksField;
        
        private Costunit[] costunitLinksField;
        
        private GLAccountCategory[] gLAccountCategoryField;
        
        private GLClassificationLink[] gLClassificationLinksField;
        
        private typeGLAccountElement[] xBRLField;
        
        private string codeField;
        
        private typeGLAccountType typeField;
        
        private bool typeFieldSpecified;
        
        private bool blockedField;
        
        private bool blockedFieldSpecified;
        
        private bool revalueCurrencyField;
        
        private bool revalueCurrencyFieldSpecified;
        
        private typeGLAccountBalanceSide balanceSideField;
        
        private bool balanceSideFieldSpecified;
        
        private typeGLAccountBalanceType balanceTypeField;
        
        private bool balanceTypeFieldSpecified;
        
        private bool matchingField;
        
        private bool matchingFieldSpecified;
        
        private bool compressField;
        
        private bool compressFieldSpecified;
        
        private typeGLAccountVatSystem vatSystemField;
        
        private bool vatSystemFieldSpecified;
        
        private bool datevAutomaticVatField;
        
        private bool datevAutomaticVatFieldSpecified;
        
        public typeGLAccount() {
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
        public object SearchCode {
            get {
                return this.searchCodeField;
            }
            set {
                this.searchCodeField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public object ReportingCode {
            get {
                return this.reportingCodeField;
            }
            set {
                this.reportingCodeField = value;
            }
        }
        
        public VAT VAT {
            get {
                return this.vATField;
            }
            set {
                this.vATField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public float VATNonDeductiblePercentage {
            get {
                return this.vATNonDeductiblePercentageField;
            }
            set {
                this.vATNonDeductiblePercentageField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool VATNonDeductiblePercentageSpecified {
            get {
                return this.vATNonDeductiblePercentageFieldSpecified;
            }
            set {
                this.vATNonDeductiblePercentageFieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public bool IsVariableVATNonDeductiblePercentage {
            get {
                return this.isVariableVATNonDeductiblePercentageField;
            }
            set {
                this.isVariableVATNonDeductiblePercentageField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool IsVariableVATNonDeductiblePercentageSpecified {
            get {
                return this.isVariableVATNonDeductiblePercentageFieldSpecified;
            }
            set {
                this.isVariableVATNonDeductiblePercentageFieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public typeGLAccountVATGLAccountType VATGLAccountType {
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
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public typeGLAccountBelcoTaxType BelcoTaxType {
            get {
                return this.belcoTaxTypeField;
            }
            set {
                this.belcoTaxTypeField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool BelcoTaxTypeSpecified {
            get {
                return this.belcoTaxTypeFieldSpecified;
            }
            set {
                this.belcoTaxTypeFieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public typeGLAccount VATNonDeductibleGLAccount {
            get {
                return this.vATNonDeductibleGLAccountField;
            }
            set {
                this.vATNonDeductibleGLAccountField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public float PrivatePercentage {
            get {
                return this.privatePercentageField;
            }
            set {
                this.privatePercentageField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool PrivatePercentageSpecified {
            get {
                return this.privatePercentageFieldSpecified;
            }
            set {
                this.privatePercentageFieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public typeGLAccount PrivateGLAccount {
            get {
                return this.privateGLAccountField;
            }
            set {
                this.privateGLAccountField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public float ExpenseNonDeductiblePercentage {
            get {
                return this.expenseNonDeductiblePercentageField;
            }
            set {
                this.expenseNonDeductiblePercentageField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool ExpenseNonDeductiblePercentageSpecified {
            get {
                return this.expenseNonDeductiblePercentageFieldSpecified;
            }
            set {
                this.expenseNonDeductiblePercentageFieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public typeUse UseCostcenter {
            get {
                return this.useCostcenterField;
            }
            set {
                this.useCostcenterField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool UseCostcenterSpecified {
            get {
                return this.useCostcenterFieldSpecified;
            }
            set {
                this.useCostcenterFieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public typeUse UseCostunit {
            get {
                return this.useCostunitField;
            }
            set {
                this.useCostunitField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool UseCostunitSpecified {
            get {
                return this.useCostunitFieldSpecified;
            }
            set {
                this.useCostunitFieldSpecified = value;
            }
        }
        
        public Costcenter Costcenter {
            get {
                return this.costcenterField;
            }
            set {
                this.costcenterField = value;
            }
        }
        
        public Costunit Costunit {
            get {
                return this.costunitField;
            }
            set {
                this.costunitField = value;
            }
        }
        
        [System.Xml.Serialization.XmlArrayItemAttribute("Costcenter", IsNullable=false)]
        [System.Xml.Serialization.XmlArrayAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public Costcenter[] CostcenterLinks {
            get {
                return this.costcenterLinksField;
            }
            set {
                this.costcenterLinksField = value;
            }
        }
        
        [System.Xml.Serialization.XmlArrayItemAttribute("Costunit", IsNullable=false)]
        [System.Xml.Serialization.XmlArrayAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public Costunit[] CostunitLinks {
            get {
                return this.costunitLinksField;
            }
            set {
                this.costunitLinksField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute("GLAccountCategory")]
        public GLAccountCategory[] GLAccountCategory {
            get {
                return this.gLAccountCategoryField;
            }
            set {
                this.gLAccountCategoryField = value;
            }
        }
        
        [System.Xml.Serialization.XmlArrayAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        [System.Xml.Serialization.XmlArrayItemAttribute("GLClassificationLink", IsNullable=false)]
        public GLClassificationLink[] GLClassificationLinks {
            get {
                return this.gLClassificationLinksField;
            }
            set {
                this.gLClassificationLinksField = value;
            }
        }
        
        [System.Xml.Serialization.XmlArrayAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        [System.Xml.Serialization.XmlArrayItemAttribute("Element", IsNullable=false, Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public typeGLAccountElement[] XBRL {
            get {
                return this.xBRLField;
            }
            set {
                this.xBRLField = value;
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
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public typeGLAccountType type {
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
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public bool revalueCurrency {
            get {
                return this.revalueCurrencyField;
            }
            set {
                this.revalueCurrencyField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool revalueCurrencySpecified {
            get {
                return this.revalueCurrencyFieldSpecified;
            }
            set {
                this.revalueCurrencyFieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public typeGLAccountBalanceSide balanceSide {
            get {
                return this.balanceSideField;
            }
            set {
                this.balanceSideField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool balanceSideSpecified {
            get {
                return this.balanceSideFieldSpecified;
            }
            set {
                this.balanceSideFieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public typeGLAccountBalanceType balanceType {
            get {
                return this.balanceTypeField;
            }
            set {
                this.balanceTypeField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool balanceTypeSpecified {
            get {
                return this.balanceTypeFieldSpecified;
            }
            set {
                this.balanceTypeFieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public bool matching {
            get {
                return this.matchingField;
            }
            set {
                this.matchingField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool matchingSpecified {
            get {
                return this.matchingFieldSpecified;
            }
            set {
                this.matchingFieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public bool compress {
            get {
                return this.compressField;
            }
            set {
                this.compressField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool compressSpecified {
            get {
                return this.compressFieldSpecified;
            }
            set {
                this.compressFieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public typeGLAccountVatSystem vatSystem {
            get {
                return this.vatSystemField;
            }
            set {
                this.vatSystemField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool vatSystemSpecified {
            get {
                return this.vatSystemFieldSpecified;
            }
            set {
                this.vatSystemFieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public bool datevAutomaticVat {
            get {
                return this.datevAutomaticVatField;
            }
            set {
                this.datevAutomaticVatField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool datevAutomaticVatSpecified {
            get {
                return this.datevAutomaticVatFieldSpecified;
            }
            set {
                this.datevAutomaticVatFieldSpecified = value;
            }
        }
    }
}
