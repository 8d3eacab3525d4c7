using System;
using System.Diagnostics;
using System.Xml.Serialization;
using System.Xml.Schema;

namespace Draritix.Data.Providers.ExactOnline
{
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.18020")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    [System.Xml.Serialization.XmlRootAttribute("eExact", Namespace="", IsNullable=false)]
    public class eExact {
        
        private typeAccount[] accountsField;
        
        private Administration[] administrationsField;
        
        private AR[] aRsField;
        
        private AP[] aPsField;
        
        private Balances balancesField;
        
        private BankLink[] bankLinksField;
        
        private typeItem[] itemsField;
        
        private Student[] studentsField;
        
        private Document[] documentsField;
        
        private GLTransaction[] gLTransactionsField;
        
        private Indicator[] indicatorsField;
        
        private Invoice[] invoicesField;
        
        private PurchaseOrder[] purchaseOrdersField;
        
        private SalesOrder[] salesOrdersField;
        
        private typeGLAccount[] gLAccountsField;
        
        private GLAccountCategory[] gLAccountCategoriesField;
        
        private GLAccountScheme[] gLAccountClassificationsField;
        
        private VAT[] vATsField;
        
        private Journal[] journalsField;
        
        private Costcenter[] costcentersField;
        
        private Costunit[] costunitsField;
        
        private JobTitle[] jobTitlesField;
        
        private JobGroup[] jobGroupsField;
        
        private Department[] departmentsField;
        
        private Employee[] employeesField;
        
        private Employment[] employmentsField;
        
        private Agency[] agenciesField;
        
        private PayrollYear[] payrollYearsField;
        
        private PayrollGLLink[] payrollGLLinksField;
        
        private typePayrollComponent[] payrollComponentsField;
        
        private typePayrollComponentGroup[] payrollComponentGroupsField;
        
        private PayrollEntry[] payrollEntriesField;
        
        private PaymentCondition[] paymentConditionsField;
        
        private FinYear[] finYearsField;
        
        private typeSetting[] settingsField;
        
        private Title[] titlesField;
        
        private typeAsset[] assetsField;
        
        private typeAssetGroup[] assetGroupsField;
        
        private typeDepreciationMethod[] depreciationMethodsField;
        
        private MatchSet[] matchSetsField;
        
        private ActivitySector[] activitySectorsField;
        
        private CompanySize[] companySizesField;
        
        private BusinessType[] businessTypesField;
        
        private LeadSource[] leadSourcesField;
        
        private SalesType[] salesTypesField;
        
        private ReasonCode[] reasonCodesField;
        
        private OpportunityStage[] opportunityStagesField;
        
        private Opportunity[] opportunitiesField;
        
        private Quotation[] quotationsField;
        
        private LeadStage[] leadStagesField;
        
        private LeadRating[] leadRatingsField;
        
        private Lead[] leadsField;
        
        private typeUser[] usersField;
        
        private UserAdministration[] userAdministrationsField;
        
        private ExchangeRate[] exchangeRatesField;
        
        private TimeTransaction[] timeTransactionsField;
        
        private CostTransaction[] costTransactionsField;
        
        private SubscriptionType[] subscriptionTypesField;
        
        private Subscription[] subscriptionsField;
        
        private HRMSubscription[] hRMSubscriptionsField;
        
        private Project[] projectsField;
        
        private WorkBreakdownStructure[] workBreakdownStructuresField;
        
        private ProjectPlanningLine[] projectPlanningField;
        
        private WBSTemplate[] wBSTemplatesField;
        
        private StockPosition[] stockPositionsField;
        
        private StockCount[] stockCountsField;
        
        private Delivery[] deliveriesField;
        
        private Receipt[] receiptsField;
        
        private AllocationRule[] allocationRulesField;
        
        private typeCreditManagementScenario[] creditManagementScenariosField;
        
        private typeCreditManagementStatus[] creditManagementStatusesField;
        
        private TrackingNumber[] trackingNumbersField;
        
        private AdministrationType[] administrationTypesField;
        
        private UserType[] userTypesField;
        
        private ShippingMethod[] shippingMethodsField;
        
        private EntryTemplate[] entryTemplatesField;
        
        private EntryTemplateLink[] entryTemplateLinksField;
        
        private EntryTemplateTransaction[] entryTemplateTransactionsField;
        
        private Operation[] operationsField;
        
        private WorkCenter[] workCentersField;
        
        private ProductionArea[] productionAreasField;
        
        private OperationResource[] operationResourcesField;
        
        private ShopOrder[] shopOrdersField;
        
        private ManufacturingTimeTransaction[] manufacturingTimeTransactionsField;
        
        private MaterialIssue[] materialIssuesField;
        
        private ShopOrderStockReceipt[] shopOrderStockReceiptsField;
        
        private MaterialPurchaseOrder[] materialPurchaseOrdersField;
        
        private SubcontractPurchaseOrder[] subcontractPurchaseOrdersField;
        
        private ManufacturedBillofMaterial[] manufacturedBillofMaterialsField;
        
        private UserProfile[] userProfilesField;
        
        private typeDDMandate[] dDMandatesField;
        
        private Warehouse[] warehousesField;
        
        private BillOfMaterial[] billOfMaterialsField;
        
        private AssemblyOrder[] assemblyOrdersField;
        
        private WarehouseTransfer[] warehouseTransfersField;
        
        private BudgetsBudget[] budgetsField;
        
        private BudgetScenario[] budgetScenariosField;
        
        private FinishedAssembly[] finishedAssembliesField;
        
        private WebShopSalesOrder[] webShopSalesOrdersField;
        
        private Topic[] topicsField;
        
        private Message[] messagesField;
        
        private string schemaVersionField;

        /// <remarks/>
        [System.Xml.Serialization.XmlArrayItemAttribute("Account", IsNullable=false)]
        public typeAccount[] Accounts {
            get {
                return this.accountsField;
            }
            set {
                this.accountsField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlArrayItemAttribute("Administration", IsNullable=false)]
        public Administration[] Administrations {
            get {
                return this.administrationsField;
            }
            set {
                this.administrationsField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlArrayItemAttribute("AR", IsNullable=false)]
        public AR[] ARs {
            get {
                return this.aRsField;
            }
            set {
                this.aRsField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlArrayItemAttribute("AP", IsNullable=false)]
        public AP[] APs {
            get {
                return this.aPsField;
            }
            set {
                this.aPsField = value;
            }
        }
        
        /// <remarks/>
        public Balances Balances {
            get {
                return this.balancesField;
            }
            set {
                this.balancesField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlArrayItemAttribute("BankLink", IsNullable=false)]
        public BankLink[] BankLinks {
            get {
                return this.bankLinksField;
            }
            set {
                this.bankLinksField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlArrayItemAttribute("Item", IsNullable=false)]
        public typeItem[] Items {
            get {
                return this.itemsField;
            }
            set {
                this.itemsField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlArrayItemAttribute("Student", IsNullable=false)]
        public Student[] Students {
            get {
                return this.studentsField;
            }
            set {
                this.studentsField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlArrayItemAttribute("Document", IsNullable=false)]
        public Document[] Documents {
            get {
                return this.documentsField;
            }
            set {
                this.documentsField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlArrayItemAttribute("GLTransaction", IsNullable=false)]
        public GLTransaction[] GLTransactions {
            get {
                return this.gLTransactionsField;
            }
            set {
                this.gLTransactionsField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlArrayItemAttribute("Indicator", IsNullable=false)]
        public Indicator[] Indicators {
            get {
                return this.indicatorsField;
            }
            set {
                this.indicatorsField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlArrayItemAttribute("Invoice", IsNullable=false)]
        public Invoice[] Invoices {
            get {
                return this.invoicesField;
            }
            set {
                this.invoicesField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlArrayItemAttribute("PurchaseOrder", IsNullable=false)]
        public PurchaseOrder[] PurchaseOrders {
            get {
                return this.purchaseOrdersField;
            }
            set {
                this.purchaseOrdersField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlArrayItemAttribute("SalesOrder", IsNullable=false)]
        public SalesOrder[] SalesOrders {
            get {
                return this.salesOrdersField;
            }
            set {
                this.salesOrdersField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlArrayItemAttribute("GLAccount", IsNullable=false)]
        public typeGLAccount[] GLAccounts {
            get {
                return this.gLAccountsField;
            }
            set {
                this.gLAccountsField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlArrayItemAttribute("GLAccountCategory", IsNullable=false)]
        public GLAccountCategory[] GLAccountCategories {
            get {
                return this.gLAccountCategoriesField;
            }
            set {
                this.gLAccountCategoriesField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlArrayItemAttribute("GLAccountScheme", IsNullable=false)]
        public GLAccountScheme[] GLAccountClassifications {
            get {
                return this.gLAccountClassificationsField;
            }
            set {
                this.gLAccountClassificationsField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlArrayItemAttribute(IsNullable=false)]
        public VAT[] VATs {
            get {
                return this.vATsField;
            }
            set {
                this.vATsField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlArrayItemAttribute("Journal", IsNullable=false)]
        public Journal[] Journals {
            get {
                return this.journalsField;
            }
            set {
                this.journalsField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlArrayItemAttribute("Costcenter", IsNullable=false)]
        public Costcenter[] Costcenters {
            get {
                return this.costcentersField;
            }
            set {
                this.costcentersField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlArrayItemAttribute("Costunit", IsNullable=false)]
        public Costunit[] Costunits {
            get {
                return this.costunitsField;
            }
            set {
                this.costunitsField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlArrayItemAttribute("JobTitle", IsNullable=false)]
        public JobTitle[] JobTitles {
            get {
                return this.jobTitlesField;
            }
            set {
                this.jobTitlesField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlArrayItemAttribute("JobGroup", IsNullable=false)]
        public JobGroup[] JobGroups {
            get {
                return this.jobGroupsField;
            }
            set {
                this.jobGroupsField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlArrayItemAttribute("Department", IsNullable=false)]
        public Department[] Departments {
            get {
                return this.departmentsField;
            }
            set {
                this.departmentsField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlArrayItemAttribute("Employee", IsNullable=false)]
        public Employee[] Employees {
            get {
                return this.employeesField;
            }
            set {
                this.employeesField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlArrayItemAttribute("Employment", IsNullable=false)]
        public Employment[] Employments {
            get {
                return this.employmentsField;
            }
            set {
                this.employmentsField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlArrayItemAttribute("Agency", IsNullable=false)]
        public Agency[] Agencies {
            get {
                return this.agenciesField;
            }
            set {
                this.agenciesField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlArrayItemAttribute("PayrollYear", IsNullable=false)]
        public PayrollYear[] PayrollYears {
            get {
                return this.payrollYearsField;
            }
            set {
                this.payrollYearsField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlArrayItemAttribute("PayrollGLLink", IsNullable=false)]
        public PayrollGLLink[] PayrollGLLinks {
            get {
                return this.payrollGLLinksField;
            }
            set {
                this.payrollGLLinksField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlArrayItemAttribute("PayrollComponent", IsNullable=false)]
        public typePayrollComponent[] PayrollComponents {
            get {
                return this.payrollComponentsField;
            }
            set {
                this.payrollComponentsField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlArrayItemAttribute("PayrollComponentGroup", IsNullable=false)]
        public typePayrollComponentGroup[] PayrollComponentGroups {
            get {
                return this.payrollComponentGroupsField;
            }
            set {
                this.payrollComponentGroupsField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlArrayItemAttribute("PayrollEntry", IsNullable=false)]
        public PayrollEntry[] PayrollEntries {
            get {
                return this.payrollEntriesField;
            }
            set {
                this.payrollEntriesField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlArrayItemAttribute(IsNullable=false)]
        public PaymentCondition[] PaymentConditions {
            get {
                return this.paymentConditionsField;
            }
            set {
                this.paymentConditionsField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlArrayItemAttribute("FinYear", IsNullable=false)]
        public FinYear[] FinYears {
            get {
                return this.finYearsField;
            }
            set {
                this.finYearsField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlArrayAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        [System.Xml.Serialization.XmlArrayItemAttribute("Setting", IsNullable=false, Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public typeSetting[] Settings {
            get {
                return this.settingsField;
            }
            set {
                this.settingsField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlArrayItemAttribute("Title", IsNullable=false)]
        public Title[] Titles {
            get {
                return this.titlesField;
            }
            set {
                this.titlesField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlArrayItemAttribute("Asset", IsNullable=false)]
        public typeAsset[] Assets {
            get {
                return this.assetsField;
            }
            set {
                this.assetsField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlArrayItemAttribute("AssetGroup", IsNullable=false)]
        public typeAssetGroup[] AssetGroups {
            get {
                return this.assetGroupsField;
            }
            set {
                this.assetGroupsField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlArrayItemAttribute("DepreciationMethod", IsNullable=false)]
        public typeDepreciationMethod[] DepreciationMethods {
            get {
                return this.depreciationMethodsField;
            }
            set {
                this.depreciationMethodsField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlArrayItemAttribute("MatchSet", IsNullable=false)]
        public MatchSet[] MatchSets {
            get {
                return this.matchSetsField;
            }
            set {
                this.matchSetsField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlArrayItemAttribute("ActivitySector", IsNullable=false)]
        public ActivitySector[] ActivitySectors {
            get {
                return this.activitySectorsField;
            }
            set {
                this.activitySectorsField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlArrayItemAttribute("CompanySize", IsNullable=false)]
        public CompanySize[] CompanySizes {
            get {
                return this.companySizesField;
            }
            set {
                this.companySizesField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlArrayItemAttribute("BusinessType", IsNullable=false)]
        public BusinessType[] BusinessTypes {
            get {
                return this.businessTypesField;
            }
            set {
                this.businessTypesField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlArrayItemAttribute("LeadSource", IsNullable=false)]
        public LeadSource[] LeadSources {
            get {
                return this.leadSourcesField;
            }
            set {
                this.leadSourcesField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlArrayItemAttribute("SalesType", IsNullable=false)]
        public SalesType[] SalesTypes {
            get {
                return this.salesTypesField;
            }
            set {
                this.salesTypesField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlArrayItemAttribute("ReasonCode", IsNullable=false)]
        public ReasonCode[] ReasonCodes {
            get {
                return this.reasonCodesField;
            }
            set {
                this.reasonCodesField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlArrayItemAttribute("OpportunityStage", IsNullable=false)]
        public OpportunityStage[] OpportunityStages {
            get {
                return this.opportunityStagesField;
            }
            set {
                this.opportunityStagesField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlArrayItemAttribute("Opportunity", IsNullable=false)]
        public Opportunity[] Opportunities {
            get {
                return this.opportunitiesField;
            }
            set {
                this.opportunitiesField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlArrayItemAttribute("Quotation", IsNullable=false)]
        public Quotation[] Quotations {
            get {
                return this.quotationsField;
            }
            set {
                this.quotationsField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlArrayItemAttribute("LeadStage", IsNullable=false)]
        public LeadStage[] LeadStages {
            get {
                return this.leadStagesField;
            }
            set {
                this.leadStagesField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlArrayItemAttribute("LeadRating", IsNullable=false)]
        public LeadRating[] LeadRatings {
            get {
                return this.leadRatingsField;
            }
            set {
                this.leadRatingsField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlArrayItemAttribute("Lead", IsNullable=false)]
        public Lead[] Leads {
            get {
                return this.leadsField;
            }
            set {
                this.leadsField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlArrayItemAttribute("User", IsNullable=false)]
        public typeUser[] Users {
            get {
                return this.usersField;
            }
            set {
                this.usersField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlArrayItemAttribute("UserAdministration", IsNullable=false)]
        public UserAdministration[] UserAdministrations {
            get {
                return this.userAdministrationsField;
            }
            set {
                this.userAdministrationsField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlArrayItemAttribute("ExchangeRate", IsNullable=false)]
        public ExchangeRate[] ExchangeRates {
            get {
                return this.exchangeRatesField;
            }
            set {
                this.exchangeRatesField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlArrayItemAttribute("TimeTransaction", IsNullable=false)]
        public TimeTransaction[] TimeTransactions {
            get {
                return this.timeTransactionsField;
            }
            set {
                this.timeTransactionsField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlArrayItemAttribute("CostTransaction", IsNullable=false)]
        public CostTransaction[] CostTransactions {
            get {
                return this.costTransactionsField;
            }
            set {
                this.costTransactionsField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlArrayItemAttribute("SubscriptionType", IsNullable=false)]
        public SubscriptionType[] SubscriptionTypes {
            get {
                return this.subscriptionTypesField;
            }
            set {
                this.subscriptionTypesField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlArrayItemAttribute("Subscription", IsNullable=false)]
        public Subscription[] Subscriptions {
            get {
                return this.subscriptionsField;
            }
            set {
                this.subscriptionsField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlArrayItemAttribute("HRMSubscription", IsNullable=false)]
        public HRMSubscription[] HRMSubscriptions {
            get {
                return this.hRMSubscriptionsField;
            }
            set {
                this.hRMSubscriptionsField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlArrayItemAttribute("Project", IsNullable=false)]
        public Project[] Projects {
            get {
                return this.projectsField;
            }
            set {
                this.projectsField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlArrayItemAttribute("WorkBreakdownStructure", IsNullable=false)]
        public WorkBreakdownStructure[] WorkBreakdownStructures {
            get {
                return this.workBreakdownStructuresField;
            }
            set {
                this.workBreakdownStructuresField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlArrayItemAttribute("ProjectPlanningLine", IsNullable=false)]
        public ProjectPlanningLine[] ProjectPlanning {
            get {
                return this.projectPlanningField;
            }
            set {
                this.projectPlanningField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlArrayItemAttribute("WBSTemplate", IsNullable=false)]
        public WBSTemplate[] WBSTemplates {
            get {
                return this.wBSTemplatesField;
            }
            set {
                this.wBSTemplatesField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlArrayItemAttribute("StockPosition", IsNullable=false)]
        public StockPosition[] StockPositions {
            get {
                return this.stockPositionsField;
            }
            set {
                this.stockPositionsField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlArrayItemAttribute("StockCount", IsNullable=false)]
        public StockCount[] StockCounts {
            get {
                return this.stockCountsField;
            }
            set {
                this.stockCountsField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlArrayItemAttribute("Delivery", IsNullable=false)]
        public Delivery[] Deliveries {
            get {
                return this.deliveriesField;
            }
            set {
                this.deliveriesField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlArrayItemAttribute("Receipt", IsNullable=false)]
        public Receipt[] Receipts {
            get {
                return this.receiptsField;
            }
            set {
                this.receiptsField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlArrayItemAttribute("AllocationRule", IsNullable=false)]
        public AllocationRule[] AllocationRules {
            get {
                return this.allocationRulesField;
            }
            set {
                this.allocationRulesField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlArrayItemAttribute("CreditManagementScenario", IsNullable=false, Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public typeCreditManagementScenario[] CreditManagementScenarios {
            get {
                return this.creditManagementScenariosField;
            }
            set {
                this.creditManagementScenariosField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlArrayItemAttribute("CreditManagementStatus", IsNullable=false, Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public typeCreditManagementStatus[] CreditManagementStatuses {
            get {
                return this.creditManagementStatusesField;
            }
            set {
                this.creditManagementStatusesField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlArrayItemAttribute("TrackingNumber", IsNullable=false)]
        public TrackingNumber[] TrackingNumbers {
            get {
                return this.trackingNumbersField;
            }
            set {
                this.trackingNumbersField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlArrayItemAttribute("AdministrationType", IsNullable=false)]
        public AdministrationType[] AdministrationTypes {
            get {
                return this.administrationTypesField;
            }
            set {
                this.administrationTypesField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlArrayItemAttribute("UserType", IsNullable=false)]
        public UserType[] UserTypes {
            get {
                return this.userTypesField;
            }
            set {
                this.userTypesField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlArrayItemAttribute("ShippingMethod", IsNullable=false)]
        public ShippingMethod[] ShippingMethods {
            get {
                return this.shippingMethodsField;
            }
            set {
                this.shippingMethodsField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlArrayItemAttribute("EntryTemplate", IsNullable=false)]
        public EntryTemplate[] EntryTemplates {
            get {
                return this.entryTemplatesField;
            }
            set {
                this.entryTemplatesField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlArrayItemAttribute("EntryTemplateLink", IsNullable=false)]
        public EntryTemplateLink[] EntryTemplateLinks {
            get {
                return this.entryTemplateLinksField;
            }
            set {
                this.entryTemplateLinksField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlArrayItemAttribute("EntryTemplateTransaction", IsNullable=false)]
        public EntryTemplateTransaction[] EntryTemplateTransactions {
            get {
                return this.entryTemplateTransactionsField;
            }
            set {
                this.entryTemplateTransactionsField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlArrayItemAttribute("Operation", IsNullable=false)]
        public Operation[] Operations {
            get {
                return this.operationsField;
            }
            set {
                this.operationsField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlArrayItemAttribute("WorkCenter", IsNullable=false)]
        public WorkCenter[] WorkCenters {
            get {
                return this.workCentersField;
            }
            set {
                this.workCentersField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlArrayItemAttribute("ProductionArea", IsNullable=false)]
        public ProductionArea[] ProductionAreas {
            get {
                return this.productionAreasField;
            }
            set {
                this.productionAreasField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlArrayItemAttribute("OperationResource", IsNullable=false)]
        public OperationResource[] OperationResources {
            get {
                return this.operationResourcesField;
            }
            set {
                this.operationResourcesField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlArrayItemAttribute("ShopOrder", IsNullable=false)]
        public ShopOrder[] ShopOrders {
            get {
                return this.shopOrdersField;
            }
            set {
                this.shopOrdersField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlArrayItemAttribute("ManufacturingTimeTransaction", IsNullable=false)]
        public ManufacturingTimeTransaction[] ManufacturingTimeTransactions {
            get {
                return this.manufacturingTimeTransactionsField;
            }
            set {
                this.manufacturingTimeTransactionsField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlArrayItemAttribute("MaterialIssue", IsNullable=false)]
        public MaterialIssue[] MaterialIssues {
            get {
                return this.materialIssuesField;
            }
            set {
                this.materialIssuesField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlArrayItemAttribute("ShopOrderStockReceipt", IsNullable=false)]
        public ShopOrderStockReceipt[] ShopOrderStockReceipts {
            get {
                return this.shopOrderStockReceiptsField;
            }
            set {
                this.shopOrderStockReceiptsField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlArrayItemAttribute("MaterialPurchaseOrder", IsNullable=false)]
        public MaterialPurchaseOrder[] MaterialPurchaseOrders {
            get {
                return this.materialPurchaseOrdersField;
            }
            set {
                this.materialPurchaseOrdersField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlArrayItemAttribute("SubcontractPurchaseOrder", IsNullable=false)]
        public SubcontractPurchaseOrder[] SubcontractPurchaseOrders {
            get {
                return this.subcontractPurchaseOrdersField;
            }
            set {
                this.subcontractPurchaseOrdersField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlArrayItemAttribute("ManufacturedBillofMaterial", IsNullable=false)]
        public ManufacturedBillofMaterial[] ManufacturedBillofMaterials {
            get {
                return this.manufacturedBillofMaterialsField;
            }
            set {
                this.manufacturedBillofMaterialsField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlArrayItemAttribute("UserProfile", IsNullable=false)]
        public UserProfile[] UserProfiles {
            get {
                return this.userProfilesField;
            }
            set {
                this.userProfilesField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlArrayAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        [System.Xml.Serialization.XmlArrayItemAttribute("DDMandate", IsNullable=false, Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public typeDDMandate[] DDMandates {
            get {
                return this.dDMandatesField;
            }
            set {
                this.dDMandatesField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlArrayItemAttribute("Warehouse", IsNullable=false)]
        public Warehouse[] Warehouses {
            get {
                return this.warehousesField;
            }
            set {
                this.warehousesField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlArrayItemAttribute("BillOfMaterial", IsNullable=false)]
        public BillOfMaterial[] BillOfMaterials {
            get {
                return this.billOfMaterialsField;
            }
            set {
                this.billOfMaterialsField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlArrayItemAttribute("AssemblyOrder", IsNullable=false)]
        public AssemblyOrder[] AssemblyOrders {
            get {
                return this.assemblyOrdersField;
            }
            set {
                this.assemblyOrdersField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlArrayItemAttribute("WarehouseTransfer", IsNullable=false)]
        public WarehouseTransfer[] WarehouseTransfers {
            get {
                return this.warehouseTransfersField;
            }
            set {
                this.warehouseTransfersField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlArrayItemAttribute("Budget", IsNullable=false, Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public BudgetsBudget[] Budgets {
            get {
                return this.budgetsField;
            }
            set {
                this.budgetsField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlArrayItemAttribute("BudgetScenario", IsNullable=false)]
        public BudgetScenario[] BudgetScenarios {
            get {
                return this.budgetScenariosField;
            }
            set {
                this.budgetScenariosField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlArrayItemAttribute("FinishedAssembly", IsNullable=false)]
        public FinishedAssembly[] FinishedAssemblies {
            get {
                return this.finishedAssembliesField;
            }
            set {
                this.finishedAssembliesField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlArrayItemAttribute("WebShopSalesOrder", IsNullable=false)]
        public WebShopSalesOrder[] WebShopSalesOrders {
            get {
                return this.webShopSalesOrdersField;
            }
            set {
                this.webShopSalesOrdersField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlArrayItemAttribute("Topic", IsNullable=false)]
        public Topic[] Topics {
            get {
                return this.topicsField;
            }
            set {
                this.topicsField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlArrayItemAttribute("Message", IsNullable=false)]
        public Message[] Messages {
            get {
                return this.messagesField;
            }
            set {
                this.messagesField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string schemaVersion {
            get {
                return this.schemaVersionField;
            }
            set {
                this.schemaVersionField = value;
            }
        }
    }
}
