namespace Draritix.Data.Providers.ExactOnline {
    using System;
    using System.CodeDom.Compiler;
    using System.ComponentModel;
    using System.Diagnostics;
    using System.Xml.Serialization;

    [Serializable()]
    [XmlType(AnonymousType = true)]
    [XmlRoot(Namespace = "", IsNullable = false)]
    [GeneratedCodeAttribute("xsd", "4.0.30319.18020")]
    [DesignerCategoryAttribute("code")]
    [DebuggerStepThroughAttribute()]
    public partial class BankLinks {
    
        private BankLink[] bankLinkField;
    
        [XmlElement("BankLink")]
        public BankLink[] BankLink {
            get {
                return this.bankLinkField;
            }
            set {
                this.bankLinkField = value;
            }
        }
    }

    [Serializable()]
    [XmlType(AnonymousType = true)]
    [XmlRoot(Namespace = "", IsNullable = false)]
    [GeneratedCodeAttribute("xsd", "4.0.30319.18020")]
    [DesignerCategoryAttribute("code")]
    [DebuggerStepThroughAttribute()]
    public partial class Items {
        
        private typeItem[] itemField;
        
        [XmlElement("Item")]
        public typeItem[] Item {
            get {
                return this.itemField;
            }
            set {
                this.itemField = value;
            }
        }
    }

    [Serializable()]
    [XmlType(AnonymousType = true)]
    [XmlRoot(Namespace = "", IsNullable = false)]
    [GeneratedCodeAttribute("xsd", "4.0.30319.18020")]
    [DesignerCategoryAttribute("code")]
    [DebuggerStepThroughAttribute()]
    public partial class Documents {
        
        private Document[] documentField;
        
        [XmlElement("Document")]
        public Document[] Document {
            get {
                return this.documentField;
            }
            set {
                this.documentField = value;
            }
        }
    }

    [Serializable()]
    [XmlType(AnonymousType = true)]
    [XmlRoot(Namespace = "", IsNullable = false)]
    [GeneratedCodeAttribute("xsd", "4.0.30319.18020")]
    [DesignerCategoryAttribute("code")]
    [DebuggerStepThroughAttribute()]
    public partial class GLAccounts {
        
        private typeGLAccount[] gLAccountField;
        
        [XmlElement("GLAccount")]
        public typeGLAccount[] GLAccount {
            get {
                return this.gLAccountField;
            }
            set {
                this.gLAccountField = value;
            }
        }
    }

    [Serializable()]
    [XmlType(AnonymousType = true)]
    [XmlRoot(Namespace = "", IsNullable = false)]
    [GeneratedCodeAttribute("xsd", "4.0.30319.18020")]
    [DesignerCategoryAttribute("code")]
    [DebuggerStepThroughAttribute()]
    public partial class GLAccountCategories {
        
        private GLAccountCategory[] gLAccountCategoryField;
        
        [XmlElement("GLAccountCategory")]
        public GLAccountCategory[] GLAccountCategory {
            get {
                return this.gLAccountCategoryField;
            }
            set {
                this.gLAccountCategoryField = value;
            }
        }
    }

    [Serializable()]
    [XmlType(AnonymousType = true)]
    [XmlRoot(Namespace = "", IsNullable = false)]
    [GeneratedCodeAttribute("xsd", "4.0.30319.18020")]
    [DesignerCategoryAttribute("code")]
    [DebuggerStepThroughAttribute()]
    public partial class GLAccountClassifications {
        
        private GLAccountScheme[] gLAccountSchemeField;
        
        [XmlElement("GLAccountScheme")]
        public GLAccountScheme[] GLAccountScheme {
            get {
                return this.gLAccountSchemeField;
            }
            set {
                this.gLAccountSchemeField = value;
            }
        }
    }

    [Serializable()]
    [XmlType(AnonymousType = true)]
    [XmlRoot(Namespace = "", IsNullable = false)]
    [GeneratedCodeAttribute("xsd", "4.0.30319.18020")]
    [DesignerCategoryAttribute("code")]
    [DebuggerStepThroughAttribute()]
    public partial class GLTransactions {
        
        private GLTransaction[] gLTransactionField;
        
        [XmlElement("GLTransaction")]
        public GLTransaction[] GLTransaction {
            get {
                return this.gLTransactionField;
            }
            set {
                this.gLTransactionField = value;
            }
        }
    }

    [Serializable()]
    [XmlType(AnonymousType = true)]
    [XmlRoot(Namespace = "", IsNullable = false)]
    [GeneratedCodeAttribute("xsd", "4.0.30319.18020")]
    [DesignerCategoryAttribute("code")]
    [DebuggerStepThroughAttribute()]
    public partial class Indicators {
        
        private Indicator[] indicatorField;
        
        [XmlElement("Indicator")]
        public Indicator[] Indicator {
            get {
                return this.indicatorField;
            }
            set {
                this.indicatorField = value;
            }
        }
    }

    [Serializable()]
    [XmlType(AnonymousType = true)]
    [XmlRoot(Namespace = "", IsNullable = false)]
    [GeneratedCodeAttribute("xsd", "4.0.30319.18020")]
    [DesignerCategoryAttribute("code")]
    [DebuggerStepThroughAttribute()]
    public partial class IndicatorValidations {
        
        private IndicatorValidation[] indicatorValidationField;
        
        [XmlElement("IndicatorValidation")]
        public IndicatorValidation[] IndicatorValidation {
            get {
                return this.indicatorValidationField;
            }
            set {
                this.indicatorValidationField = value;
            }
        }
    }

    [Serializable()]
    [XmlType(AnonymousType = true)]
    [XmlRoot(Namespace = "", IsNullable = false)]
    [GeneratedCodeAttribute("xsd", "4.0.30319.18020")]
    [DesignerCategoryAttribute("code")]
    [DebuggerStepThroughAttribute()]
    public partial class Invoices {
        
        private Invoice[] invoiceField;
        
        [XmlElement("Invoice")]
        public Invoice[] Invoice {
            get {
                return this.invoiceField;
            }
            set {
                this.invoiceField = value;
            }
        }
    }

    [Serializable()]
    [XmlType(AnonymousType = true)]
    [XmlRoot(Namespace = "", IsNullable = false)]
    [GeneratedCodeAttribute("xsd", "4.0.30319.18020")]
    [DesignerCategoryAttribute("code")]
    [DebuggerStepThroughAttribute()]
    public partial class PurchaseOrders {
        
        private PurchaseOrder[] purchaseOrderField;
        
        [XmlElement("PurchaseOrder")]
        public PurchaseOrder[] PurchaseOrder {
            get {
                return this.purchaseOrderField;
            }
            set {
                this.purchaseOrderField = value;
            }
        }
    }

    [Serializable()]
    [XmlType(AnonymousType = true)]
    [XmlRoot(Namespace = "", IsNullable = false)]
    [GeneratedCodeAttribute("xsd", "4.0.30319.18020")]
    [DesignerCategoryAttribute("code")]
    [DebuggerStepThroughAttribute()]
    public partial class SalesOrders {
        
        private SalesOrder[] salesOrderField;
        
        [XmlElement("SalesOrder")]
        public SalesOrder[] SalesOrder {
            get {
                return this.salesOrderField;
            }
            set {
                this.salesOrderField = value;
            }
        }
    }

    [Serializable()]
    [XmlType(AnonymousType = true)]
    [XmlRoot(Namespace = "", IsNullable = false)]
    [GeneratedCodeAttribute("xsd", "4.0.30319.18020")]
    [DesignerCategoryAttribute("code")]
    [DebuggerStepThroughAttribute()]
    public partial class WebShopSalesOrders {
        
        private WebShopSalesOrder[] webShopSalesOrderField;
        
        [XmlElement("WebShopSalesOrder")]
        public WebShopSalesOrder[] WebShopSalesOrder {
            get {
                return this.webShopSalesOrderField;
            }
            set {
                this.webShopSalesOrderField = value;
            }
        }
    }

    [Serializable()]
    [XmlType(AnonymousType = true)]
    [XmlRoot(Namespace = "", IsNullable = false)]
    [GeneratedCodeAttribute("xsd", "4.0.30319.18020")]
    [DesignerCategoryAttribute("code")]
    [DebuggerStepThroughAttribute()]
    public partial class Students {
        
        private Student[] studentField;
        
        [XmlElement("Student")]
        public Student[] Student {
            get {
                return this.studentField;
            }
            set {
                this.studentField = value;
            }
        }
    }

    [Serializable()]
    [XmlType(AnonymousType = true)]
    [XmlRoot(Namespace = "", IsNullable = false)]
    [GeneratedCodeAttribute("xsd", "4.0.30319.18020")]
    [DesignerCategoryAttribute("code")]
    [DebuggerStepThroughAttribute()]
    public partial class PaymentTerms {
        
        private PaymentTerm[] paymentTermField;
        
        [XmlElement("PaymentTerm")]
        public PaymentTerm[] PaymentTerm {
            get {
                return this.paymentTermField;
            }
            set {
                this.paymentTermField = value;
            }
        }
    }

    [Serializable()]
    [XmlType(AnonymousType = true)]
    [XmlRoot(Namespace = "", IsNullable = false)]
    [GeneratedCodeAttribute("xsd", "4.0.30319.18020")]
    [DesignerCategoryAttribute("code")]
    [DebuggerStepThroughAttribute()]
    public partial class Users {
        
        private typeUser[] userField;
        
        [XmlElement("User")]
        public typeUser[] User {
            get {
                return this.userField;
            }
            set {
                this.userField = value;
            }
        }
    }

    [Serializable()]
    [XmlType(AnonymousType = true)]
    [XmlRoot(Namespace = "", IsNullable = false)]
    [GeneratedCodeAttribute("xsd", "4.0.30319.18020")]
    [DesignerCategoryAttribute("code")]
    [DebuggerStepThroughAttribute()]
    public partial class UserAdministrations {
        
        private UserAdministration[] userAdministrationField;
        
        [XmlElement("UserAdministration")]
        public UserAdministration[] UserAdministration {
            get {
                return this.userAdministrationField;
            }
            set {
                this.userAdministrationField = value;
            }
        }
    }

    [Serializable()]
    [XmlType(AnonymousType = true)]
    [XmlRoot(Namespace = "", IsNullable = false)]
    [GeneratedCodeAttribute("xsd", "4.0.30319.18020")]
    [DesignerCategoryAttribute("code")]
    [DebuggerStepThroughAttribute()]
    public partial class AdministrationTypes {
        
        private AdministrationType[] administrationTypeField;
        
        [XmlElement("AdministrationType")]
        public AdministrationType[] AdministrationType {
            get {
                return this.administrationTypeField;
            }
            set {
                this.administrationTypeField = value;
            }
        }
    }

    [Serializable()]
    [XmlType(AnonymousType = true)]
    [XmlRoot(Namespace = "", IsNullable = false)]
    [GeneratedCodeAttribute("xsd", "4.0.30319.18020")]
    [DesignerCategoryAttribute("code")]
    [DebuggerStepThroughAttribute()]
    public partial class UserTypes {
        
        private UserType[] userTypeField;
        
        [XmlElement("UserType")]
        public UserType[] UserType {
            get {
                return this.userTypeField;
            }
            set {
                this.userTypeField = value;
            }
        }
    }

    [Serializable()]
    [XmlType(AnonymousType = true)]
    [XmlRoot(Namespace = "", IsNullable = false)]
    [GeneratedCodeAttribute("xsd", "4.0.30319.18020")]
    [DesignerCategoryAttribute("code")]
    [DebuggerStepThroughAttribute()]
    public partial class UserProfiles {
        
        private UserProfile[] userProfileField;
        
        [XmlElement("UserProfile")]
        public UserProfile[] UserProfile {
            get {
                return this.userProfileField;
            }
            set {
                this.userProfileField = value;
            }
        }
    }

    [Serializable()]
    [XmlType(AnonymousType = true)]
    [XmlRoot(Namespace = "", IsNullable = false)]
    [GeneratedCodeAttribute("xsd", "4.0.30319.18020")]
    [DesignerCategoryAttribute("code")]
    [DebuggerStepThroughAttribute()]
    public partial class DivisionClasses {
        
        private DivisionClass[] divisionClassField;
        
        [XmlElement("DivisionClass")]
        public DivisionClass[] DivisionClass {
            get {
                return this.divisionClassField;
            }
            set {
                this.divisionClassField = value;
            }
        }
    }

    [Serializable()]
    [XmlType(AnonymousType = true)]
    [XmlRoot(Namespace = "", IsNullable = false)]
    [GeneratedCodeAttribute("xsd", "4.0.30319.18020")]
    [DesignerCategoryAttribute("code")]
    [DebuggerStepThroughAttribute()]
    public partial class DivisionClassNames {
        
        private DivisionClassName[] divisionClassNameField;
        
        [XmlElement("DivisionClassName")]
        public DivisionClassName[] DivisionClassName {
            get {
                return this.divisionClassNameField;
            }
            set {
                this.divisionClassNameField = value;
            }
        }
    }

    [Serializable()]
    [XmlType(AnonymousType = true)]
    [XmlRoot(Namespace = "", IsNullable = false)]
    [GeneratedCodeAttribute("xsd", "4.0.30319.18020")]
    [DesignerCategoryAttribute("code")]
    [DebuggerStepThroughAttribute()]
    public partial class VATs {
        
        private VAT[] vATField;
        
        [XmlElement("VAT")]
        public VAT[] VAT {
            get {
                return this.vATField;
            }
            set {
                this.vATField = value;
            }
        }
    }

    [Serializable()]
    [XmlType(AnonymousType = true)]
    [XmlRoot(Namespace = "", IsNullable = false)]
    [GeneratedCodeAttribute("xsd", "4.0.30319.18020")]
    [DesignerCategoryAttribute("code")]
    [DebuggerStepThroughAttribute()]
    public partial class Discount {
        
        private float itemField;
        
        private ItemChoiceType itemElementNameField;
        
        [XmlElement("Amount", typeof(float), Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        [XmlElement("Percentage", typeof(float))]
        [XmlChoiceIdentifier("ItemElementName")]
        public float Item {
            get {
                return this.itemField;
            }
            set {
                this.itemField = value;
            }
        }
        
        [XmlIgnore()]
        public ItemChoiceType ItemElementName {
            get {
                return this.itemElementNameField;
            }
            set {
                this.itemElementNameField = value;
            }
        }
    }

    [Serializable()]
    [XmlType(AnonymousType = true)]
    [XmlRoot(Namespace = "", IsNullable = false)]
    [GeneratedCodeAttribute("xsd", "4.0.30319.18020")]
    [DesignerCategoryAttribute("code")]
    [DebuggerStepThroughAttribute()]
    public partial class PriceEntry {
        
        private typeCurrency currencyField;
        
        private float valueField;
        
        private bool valueFieldSpecified;
        
        [XmlElement(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public typeCurrency Currency {
            get {
                return this.currencyField;
            }
            set {
                this.currencyField = value;
            }
        }
        
        public float Value {
            get {
                return this.valueField;
            }
            set {
                this.valueField = value;
            }
        }

        [XmlIgnore()]
        public bool ValueSpecified {
            get {
                return this.valueFieldSpecified;
            }
            set {
                this.valueFieldSpecified = value;
            }
        }
    }

    [Serializable()]
    [XmlType(AnonymousType = true)]
    [XmlRoot(Namespace = "", IsNullable = false)]
    [GeneratedCodeAttribute("xsd", "4.0.30319.18020")]
    [DesignerCategoryAttribute("code")]
    [DebuggerStepThroughAttribute()]
    public partial class TrackingNumbers {
        
        private TrackingNumber[] trackingNumberField;
        
        [XmlElement("TrackingNumber")]
        public TrackingNumber[] TrackingNumber {
            get {
                return this.trackingNumberField;
            }
            set {
                this.trackingNumberField = value;
            }
        }
    }

    [Serializable()]
    [XmlType(AnonymousType = true)]
    [XmlRoot(Namespace = "", IsNullable = false)]
    [GeneratedCodeAttribute("xsd", "4.0.30319.18020")]
    [DesignerCategoryAttribute("code")]
    [DebuggerStepThroughAttribute()]
    public partial class CreditManagementScenarios {
        
        private typeCreditManagementScenario[] creditManagementScenarioField;
        
        [XmlElement("CreditManagementScenario", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public typeCreditManagementScenario[] CreditManagementScenario {
            get {
                return this.creditManagementScenarioField;
            }
            set {
                this.creditManagementScenarioField = value;
            }
        }
    }

    [Serializable()]
    [XmlType(AnonymousType = true)]
    [XmlRoot(Namespace = "", IsNullable = false)]
    [GeneratedCodeAttribute("xsd", "4.0.30319.18020")]
    [DesignerCategoryAttribute("code")]
    [DebuggerStepThroughAttribute()]
    public partial class CreditManagementStatuses {
        
        private typeCreditManagementStatus[] creditManagementStatusField;
        
        [XmlElement("CreditManagementStatus", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public typeCreditManagementStatus[] CreditManagementStatus {
            get {
                return this.creditManagementStatusField;
            }
            set {
                this.creditManagementStatusField = value;
            }
        }
    }

    [Serializable()]
    [XmlType(AnonymousType = true)]
    [XmlRoot(Namespace = "", IsNullable = false)]
    [GeneratedCodeAttribute("xsd", "4.0.30319.18020")]
    [DesignerCategoryAttribute("code")]
    [DebuggerStepThroughAttribute()]
    public partial class AllocationRules {
        
        private AllocationRule[] allocationRuleField;
        
        [XmlElement("AllocationRule")]
        public AllocationRule[] AllocationRule {
            get {
                return this.allocationRuleField;
            }
            set {
                this.allocationRuleField = value;
            }
        }
    }

    [Serializable()]
    [XmlType(AnonymousType = true)]
    [XmlRoot(Namespace = "", IsNullable = false)]
    [GeneratedCodeAttribute("xsd", "4.0.30319.18020")]
    [DesignerCategoryAttribute("code")]
    [DebuggerStepThroughAttribute()]
    public partial class Journals {
        
        private Journal[] journalField;
        
        [XmlElement("Journal")]
        public Journal[] Journal {
            get {
                return this.journalField;
            }
            set {
                this.journalField = value;
            }
        }
    }

    [Serializable()]
    [XmlType(AnonymousType = true)]
    [XmlRoot(Namespace = "", IsNullable = false)]
    [GeneratedCodeAttribute("xsd", "4.0.30319.18020")]
    [DesignerCategoryAttribute("code")]
    [DebuggerStepThroughAttribute()]
    public partial class Costunits {
        
        private Costunit[] costunitField;
        
        [XmlElement("Costunit")]
        public Costunit[] Costunit {
            get {
                return this.costunitField;
            }
            set {
                this.costunitField = value;
            }
        }
    }

    [Serializable()]
    [XmlType(AnonymousType = true)]
    [XmlRoot(Namespace = "", IsNullable = false)]
    [GeneratedCodeAttribute("xsd", "4.0.30319.18020")]
    [DesignerCategoryAttribute("code")]
    [DebuggerStepThroughAttribute()]
    public partial class Costcenters {
        
        private Costcenter[] costcenterField;
        
        [XmlElement("Costcenter")]
        public Costcenter[] Costcenter {
            get {
                return this.costcenterField;
            }
            set {
                this.costcenterField = value;
            }
        }
    }

    [Serializable()]
    [XmlType(AnonymousType = true)]
    [XmlRoot(Namespace = "", IsNullable = false)]
    [GeneratedCodeAttribute("xsd", "4.0.30319.18020")]
    [DesignerCategoryAttribute("code")]
    [DebuggerStepThroughAttribute()]
    public partial class ShippingMethods {
        
        private ShippingMethod[] shippingMethodField;
        
        [XmlElement("ShippingMethod")]
        public ShippingMethod[] ShippingMethod {
            get {
                return this.shippingMethodField;
            }
            set {
                this.shippingMethodField = value;
            }
        }
    }

    [Serializable()]
    [XmlType(AnonymousType = true)]
    [XmlRoot(Namespace = "", IsNullable = false)]
    [GeneratedCodeAttribute("xsd", "4.0.30319.18020")]
    [DesignerCategoryAttribute("code")]
    [DebuggerStepThroughAttribute()]
    public partial class JobTitles {
        
        private JobTitle[] jobTitleField;
        
        [XmlElement("JobTitle")]
        public JobTitle[] JobTitle {
            get {
                return this.jobTitleField;
            }
            set {
                this.jobTitleField = value;
            }
        }
    }

    [Serializable()]
    [XmlType(AnonymousType = true)]
    [XmlRoot(Namespace = "", IsNullable = false)]
    [GeneratedCodeAttribute("xsd", "4.0.30319.18020")]
    [DesignerCategoryAttribute("code")]
    [DebuggerStepThroughAttribute()]
    public partial class JobGroups {
        
        private JobGroup[] jobGroupField;
        
        [XmlElement("JobGroup")]
        public JobGroup[] JobGroup {
            get {
                return this.jobGroupField;
            }
            set {
                this.jobGroupField = value;
            }
        }
    }

    [Serializable()]
    [XmlType(AnonymousType = true)]
    [XmlRoot(Namespace = "", IsNullable = false)]
    [GeneratedCodeAttribute("xsd", "4.0.30319.18020")]
    [DesignerCategoryAttribute("code")]
    [DebuggerStepThroughAttribute()]
    public partial class Departments {
        
        private Department[] departmentField;
        
        [XmlElement("Department")]
        public Department[] Department {
            get {
                return this.departmentField;
            }
            set {
                this.departmentField = value;
            }
        }
    }

    [Serializable()]
    [XmlType(AnonymousType = true)]
    [XmlRoot(Namespace = "", IsNullable = false)]
    [GeneratedCodeAttribute("xsd", "4.0.30319.18020")]
    [DesignerCategoryAttribute("code")]
    [DebuggerStepThroughAttribute()]
    public partial class Employees {
        
        private Employee[] employeeField;
        
        [XmlElement("Employee")]
        public Employee[] Employee {
            get {
                return this.employeeField;
            }
            set {
                this.employeeField = value;
            }
        }
    }

    [Serializable()]
    [XmlType(AnonymousType = true)]
    [XmlRoot(Namespace = "", IsNullable = false)]
    [GeneratedCodeAttribute("xsd", "4.0.30319.18020")]
    [DesignerCategoryAttribute("code")]
    [DebuggerStepThroughAttribute()]
    public partial class BankAccounts {
        
        private typeBankAccount[] bankAccountField;
        
        [XmlElement("BankAccount")]
        public typeBankAccount[] BankAccount {
            get {
                return this.bankAccountField;
            }
            set {
                this.bankAccountField = value;
            }
        }
    }

    [Serializable()]
    [XmlType(AnonymousType = true)]
    [XmlRoot(Namespace = "", IsNullable = false)]
    [GeneratedCodeAttribute("xsd", "4.0.30319.18020")]
    [DesignerCategoryAttribute("code")]
    [DebuggerStepThroughAttribute()]
    public partial class PayrollYears {
        
        private PayrollYear[] payrollYearField;
        
        [XmlElement("PayrollYear")]
        public PayrollYear[] PayrollYear {
            get {
                return this.payrollYearField;
            }
            set {
                this.payrollYearField = value;
            }
        }
    }

    [Serializable()]
    [XmlType(AnonymousType = true)]
    [XmlRoot(Namespace = "", IsNullable = false)]
    [GeneratedCodeAttribute("xsd", "4.0.30319.18020")]
    [DesignerCategoryAttribute("code")]
    [DebuggerStepThroughAttribute()]
    public partial class Agencies {
        
        private Agency[] agencyField;
        
        [XmlElement("Agency")]
        public Agency[] Agency {
            get {
                return this.agencyField;
            }
            set {
                this.agencyField = value;
            }
        }
    }

    [Serializable()]
    [XmlType(AnonymousType = true)]
    [XmlRoot(Namespace = "", IsNullable = false)]
    [GeneratedCodeAttribute("xsd", "4.0.30319.18020")]
    [DesignerCategoryAttribute("code")]
    [DebuggerStepThroughAttribute()]
    public partial class PayrollComponentGroups {
        
        private typePayrollComponentGroup[] payrollComponentGroupField;
        
        [XmlElement("PayrollComponentGroup")]
        public typePayrollComponentGroup[] PayrollComponentGroup {
            get {
                return this.payrollComponentGroupField;
            }
            set {
                this.payrollComponentGroupField = value;
            }
        }
    }

    [Serializable()]
    [XmlType(AnonymousType = true)]
    [XmlRoot(Namespace = "", IsNullable = false)]
    [GeneratedCodeAttribute("xsd", "4.0.30319.18020")]
    [DesignerCategoryAttribute("code")]
    [DebuggerStepThroughAttribute()]
    public partial class PayrollComponents {
        
        private typePayrollComponent[] payrollComponentField;
        
        [XmlElement("PayrollComponent")]
        public typePayrollComponent[] PayrollComponent {
            get {
                return this.payrollComponentField;
            }
            set {
                this.payrollComponentField = value;
            }
        }
    }

    [Serializable()]
    [XmlType(AnonymousType = true)]
    [XmlRoot(Namespace = "", IsNullable = false)]
    [GeneratedCodeAttribute("xsd", "4.0.30319.18020")]
    [DesignerCategoryAttribute("code")]
    [DebuggerStepThroughAttribute()]
    public partial class PayrollSubtotalLinks {
        
        private PayrollSubtotalLink[] payrollSubtotalLinkField;
        
        [XmlElement("PayrollSubtotalLink")]
        public PayrollSubtotalLink[] PayrollSubtotalLink {
            get {
                return this.payrollSubtotalLinkField;
            }
            set {
                this.payrollSubtotalLinkField = value;
            }
        }
    }

    [Serializable()]
    [XmlType(AnonymousType = true)]
    [XmlRoot(Namespace = "", IsNullable = false)]
    [GeneratedCodeAttribute("xsd", "4.0.30319.18020")]
    [DesignerCategoryAttribute("code")]
    [DebuggerStepThroughAttribute()]
    public partial class PayrollComponentInputs {
        
        private PayrollComponentInput[] payrollComponentInputField;
        
        [XmlElement("PayrollComponentInput")]
        public PayrollComponentInput[] PayrollComponentInput {
            get {
                return this.payrollComponentInputField;
            }
            set {
                this.payrollComponentInputField = value;
            }
        }
    }
}
