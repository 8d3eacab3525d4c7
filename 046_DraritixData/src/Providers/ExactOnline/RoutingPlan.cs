namespace Draritix.Data.Providers.ExactOnline {
    using System.Xml.Serialization;

    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.18020")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    [System.Xml.Serialization.XmlRootAttribute(Namespace="", IsNullable=false)]
    public class RoutingPlan {
        
        private string lineNumberField;
        
        private OperationReference operationField;
        
        private string operationDescriptionField;
        
        private typeDescription descriptionField;
        
        private WorkcenterReference workcenterField;
        
        private OperationResourceReference operationResourceField;
        
        private ItemReference itemField;
        
        private RoutingPlanStatus statusField;
        
        private bool statusFieldSpecified;
        
        private RoutingPlanRoutingStepType routingStepTypeField;
        
        private SupplierReference supplierField;
        
        private float setupField;
        
        private bool setupFieldSpecified;
        
        private RoutingPlanSetupUnit setupUnitField;
        
        private bool setupUnitFieldSpecified;
        
        private float runField;
        
        private bool runFieldSpecified;
        
        private RoutingPlanRunMethod runMethodField;
        
        private bool runMethodFieldSpecified;
        
        private float efficiencyPercentageField;
        
        private bool efficiencyPercentageFieldSpecified;
        
        private float attendedPercentageField;
        
        private bool attendedPercentageFieldSpecified;
        
        private float setupLaborBurdenRateField;
        
        private bool setupLaborBurdenRateFieldSpecified;
        
        private float setupLaborRateField;
        
        private bool setupLaborRateFieldSpecified;
        
        private float plannedRunHoursField;
        
        private bool plannedRunHoursFieldSpecified;
        
        private float plannedSetupHoursField;
        
        private bool plannedSetupHoursFieldSpecified;
        
        private float plannedTotalHoursField;
        
        private bool plannedTotalHoursFieldSpecified;
        
        private float runLaborBurdenRateField;
        
        private bool runLaborBurdenRateFieldSpecified;
        
        private float runLaborRateField;
        
        private bool runLaborRateFieldSpecified;
        
        private float machineBurdenRateField;
        
        private bool machineBurdenRateFieldSpecified;
        
        private float generalBurdenRateField;
        
        private bool generalBurdenRateFieldSpecified;
        
        private string currencyField;
        
        private string purchaseUnitField;
        
        private float purchaseUnitFactorField;
        
        private bool purchaseUnitFactorFieldSpecified;
        
        private bool isPlannedMinimumChargeAppliedField;
        
        private bool isPlannedMinimumChargeAppliedFieldSpecified;
        
        private int subcontractedLeadDaysField;
        
        private bool subcontractedLeadDaysFieldSpecified;
        
        private bool isReworkStepField;
        
        private bool isReworkStepFieldSpecified;
        
        private bool isCommunicationStepField;
        
        private bool isCommunicationStepFieldSpecified;
        
        private bool isBackflushStepField;
        
        private bool isBackflushStepFieldSpecified;
        
        private float setupLaborField;
        
        private bool setupLaborFieldSpecified;
        
        private float setupLaborBurdenField;
        
        private bool setupLaborBurdenFieldSpecified;
        
        private float runLaborField;
        
        private bool runLaborFieldSpecified;
        
        private float runLaborBurdenField;
        
        private bool runLaborBurdenFieldSpecified;
        
        private float machineBurdenField;
        
        private bool machineBurdenFieldSpecified;
        
        private float generalBurdenField;
        
        private bool generalBurdenFieldSpecified;
        
        private float purchaseUnitQuantityField;
        
        private bool purchaseUnitQuantityFieldSpecified;
        
        private float purchaseUnitPriceFCField;
        
        private bool purchaseUnitPriceFCFieldSpecified;
        
        private float purchaseUnitPriceDCField;
        
        private bool purchaseUnitPriceDCFieldSpecified;
        
        private float minimumChargeFCField;
        
        private bool minimumChargeFCFieldSpecified;
        
        private float minimumChargeDCField;
        
        private bool minimumChargeDCFieldSpecified;
        
        private float rateFCField;
        
        private bool rateFCFieldSpecified;
        
        private float costPerItemField;
        
        private bool costPerItemFieldSpecified;
        
        private RoutingPlanFactorType factorTypeField;
        
        private bool factorTypeFieldSpecified;
        
        private float remainingEstimatedSetupHoursField;
        
        private bool remainingEstimatedSetupHoursFieldSpecified;
        
        private float remainingEstimatedRunHoursField;
        
        private bool remainingEstimatedRunHoursFieldSpecified;
        
        private float remainingCalculatedRunHoursField;
        
        private bool remainingCalculatedRunHoursFieldSpecified;
        
        private float remainingActualSetupHoursField;
        
        private bool remainingActualSetupHoursFieldSpecified;
        
        private float remainingActualRunHoursField;
        
        private bool remainingActualRunHoursFieldSpecified;
        
        private System.DateTime plannedStartDateField;
        
        private bool plannedStartDateFieldSpecified;
        
        private System.DateTime plannedEndDateField;
        
        private bool plannedEndDateFieldSpecified;
        
        private System.DateTime dueDateField;
        
        private bool dueDateFieldSpecified;
        
        private string idField;
        
        [System.Xml.Serialization.XmlElementAttribute(DataType="integer", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string LineNumber {
            get {
                return this.lineNumberField;
            }
            set {
                this.lineNumberField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public OperationReference Operation {
            get {
                return this.operationField;
            }
            set {
                this.operationField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string OperationDescription {
            get {
                return this.operationDescriptionField;
            }
            set {
                this.operationDescriptionField = value;
            }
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
        public WorkcenterReference Workcenter {
            get {
                return this.workcenterField;
            }
            set {
                this.workcenterField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public OperationResourceReference OperationResource {
            get {
                return this.operationResourceField;
            }
            set {
                this.operationResourceField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public ItemReference Item {
            get {
                return this.itemField;
            }
            set {
                this.itemField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public RoutingPlanStatus Status {
            get {
                return this.statusField;
            }
            set {
                this.statusField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool StatusSpecified {
            get {
                return this.statusFieldSpecified;
            }
            set {
                this.statusFieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public RoutingPlanRoutingStepType RoutingStepType {
            get {
                return this.routingStepTypeField;
            }
            set {
                this.routingStepTypeField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public SupplierReference Supplier {
            get {
                return this.supplierField;
            }
            set {
                this.supplierField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public float Setup {
            get {
                return this.setupField;
            }
            set {
                this.setupField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool SetupSpecified {
            get {
                return this.setupFieldSpecified;
            }
            set {
                this.setupFieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public RoutingPlanSetupUnit SetupUnit {
            get {
                return this.setupUnitField;
            }
            set {
                this.setupUnitField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool SetupUnitSpecified {
            get {
                return this.setupUnitFieldSpecified;
            }
            set {
                this.setupUnitFieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public float Run {
            get {
                return this.runField;
            }
            set {
                this.runField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool RunSpecified {
            get {
                return this.runFieldSpecified;
            }
            set {
                this.runFieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public RoutingPlanRunMethod RunMethod {
            get {
                return this.runMethodField;
            }
            set {
                this.runMethodField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool RunMethodSpecified {
            get {
                return this.runMethodFieldSpecified;
            }
            set {
                this.runMethodFieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public float EfficiencyPercentage {
            get {
                return this.efficiencyPercentageField;
            }
            set {
                this.efficiencyPercentageField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool EfficiencyPercentageSpecified {
            get {
                return this.efficiencyPercentageFieldSpecified;
            }
            set {
                this.efficiencyPercentageFieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public float AttendedPercentage {
            get {
                return this.attendedPercentageField;
            }
            set {
                this.attendedPercentageField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool AttendedPercentageSpecified {
            get {
                return this.attendedPercentageFieldSpecified;
            }
            set {
                this.attendedPercentageFieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public float SetupLaborBurdenRate {
            get {
                return this.setupLaborBurdenRateField;
            }
            set {
                this.setupLaborBurdenRateField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool SetupLaborBurdenRateSpecified {
            get {
                return this.setupLaborBurdenRateFieldSpecified;
            }
            set {
                this.setupLaborBurdenRateFieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public float SetupLaborRate {
            get {
                return this.setupLaborRateField;
            }
            set {
                this.setupLaborRateField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool SetupLaborRateSpecified {
            get {
                return this.setupLaborRateFieldSpecified;
            }
            set {
                this.setupLaborRateFieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public float PlannedRunHours {
            get {
                return this.plannedRunHoursField;
            }
            set {
                this.plannedRunHoursField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool PlannedRunHoursSpecified {
            get {
                return this.plannedRunHoursFieldSpecified;
            }
            set {
                this.plannedRunHoursFieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public float PlannedSetupHours {
            get {
                return this.plannedSetupHoursField;
            }
            set {
                this.plannedSetupHoursField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool PlannedSetupHoursSpecified {
            get {
                return this.plannedSetupHoursFieldSpecified;
            }
            set {
                this.plannedSetupHoursFieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public float PlannedTotalHours {
            get {
                return this.plannedTotalHoursField;
            }
            set {
                this.plannedTotalHoursField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool PlannedTotalHoursSpecified {
            get {
                return this.plannedTotalHoursFieldSpecified;
            }
            set {
                this.plannedTotalHoursFieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public float RunLaborBurdenRate {
            get {
                return this.runLaborBurdenRateField;
            }
            set {
                this.runLaborBurdenRateField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool RunLaborBurdenRateSpecified {
            get {
                return this.runLaborBurdenRateFieldSpecified;
            }
            set {
                this.runLaborBurdenRateFieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public float RunLaborRate {
            get {
                return this.runLaborRateField;
            }
            set {
                this.runLaborRateField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool RunLaborRateSpecified {
            get {
                return this.runLaborRateFieldSpecified;
            }
            set {
                this.runLaborRateFieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public float MachineBurdenRate {
            get {
                return this.machineBurdenRateField;
            }
            set {
                this.machineBurdenRateField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool MachineBurdenRateSpecified {
            get {
                return this.machineBurdenRateFieldSpecified;
            }
            set {
                this.machineBurdenRateFieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public float GeneralBurdenRate {
            get {
                return this.generalBurdenRateField;
            }
            set {
                this.generalBurdenRateField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool GeneralBurdenRateSpecified {
            get {
                return this.generalBurdenRateFieldSpecified;
            }
            set {
                this.generalBurdenRateFieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Currency {
            get {
                return this.currencyField;
            }
            set {
                this.currencyField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string PurchaseUnit {
            get {
                return this.purchaseUnitField;
            }
            set {
                this.purchaseUnitField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public float PurchaseUnitFactor {
            get {
                return this.purchaseUnitFactorField;
            }
            set {
                this.purchaseUnitFactorField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool PurchaseUnitFactorSpecified {
            get {
                return this.purchaseUnitFactorFieldSpecified;
            }
            set {
                this.purchaseUnitFactorFieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public bool IsPlannedMinimumChargeApplied {
            get {
                return this.isPlannedMinimumChargeAppliedField;
            }
            set {
                this.isPlannedMinimumChargeAppliedField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool IsPlannedMinimumChargeAppliedSpecified {
            get {
                return this.isPlannedMinimumChargeAppliedFieldSpecified;
            }
            set {
                this.isPlannedMinimumChargeAppliedFieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public int SubcontractedLeadDays {
            get {
                return this.subcontractedLeadDaysField;
            }
            set {
                this.subcontractedLeadDaysField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool SubcontractedLeadDaysSpecified {
            get {
                return this.subcontractedLeadDaysFieldSpecified;
            }
            set {
                this.subcontractedLeadDaysFieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public bool IsReworkStep {
            get {
                return this.isReworkStepField;
            }
            set {
                this.isReworkStepField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool IsReworkStepSpecified {
            get {
                return this.isReworkStepFieldSpecified;
            }
            set {
                this.isReworkStepFieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public bool IsCommunicationStep {
            get {
                return this.isCommunicationStepField;
            }
            set {
                this.isCommunicationStepField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool IsCommunicationStepSpecified {
            get {
                return this.isCommunicationStepFieldSpecified;
            }
            set {
                this.isCommunicationStepFieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public bool IsBackflushStep {
            get {
                return this.isBackflushStepField;
            }
            set {
                this.isBackflushStepField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool IsBackflushStepSpecified {
            get {
                return this.isBackflushStepFieldSpecified;
            }
            set {
                this.isBackflushStepFieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public float SetupLabor {
            get {
                return this.setupLaborField;
            }
            set {
                this.setupLaborField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool SetupLaborSpecified {
            get {
                return this.setupLaborFieldSpecified;
            }
            set {
                this.setupLaborFieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public float SetupLaborBurden {
            get {
                return this.setupLaborBurdenField;
            }
            set {
                this.setupLaborBurdenField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool SetupLaborBurdenSpecified {
            get {
                return this.setupLaborBurdenFieldSpecified;
            }
            set {
                this.setupLaborBurdenFieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public float RunLabor {
            get {
                return this.runLaborField;
            }
            set {
                this.runLaborField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool RunLaborSpecified {
            get {
                return this.runLaborFieldSpecified;
            }
            set {
                this.runLaborFieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public float RunLaborBurden {
            get {
                return this.runLaborBurdenField;
            }
            set {
                this.runLaborBurdenField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool RunLaborBurdenSpecified {
            get {
                return this.runLaborBurdenFieldSpecified;
            }
            set {
                this.runLaborBurdenFieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public float MachineBurden {
            get {
                return this.machineBurdenField;
            }
            set {
                this.machineBurdenField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool MachineBurdenSpecified {
            get {
                return this.machineBurdenFieldSpecified;
            }
            set {
                this.machineBurdenFieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public float GeneralBurden {
            get {
                return this.generalBurdenField;
            }
            set {
                this.generalBurdenField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool GeneralBurdenSpecified {
            get {
                return this.generalBurdenFieldSpecified;
            }
            set {
                this.generalBurdenFieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public float PurchaseUnitQuantity {
            get {
                return this.purchaseUnitQuantityField;
            }
            set {
                this.purchaseUnitQuantityField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool PurchaseUnitQuantitySpecified {
            get {
                return this.purchaseUnitQuantityFieldSpecified;
            }
            set {
                this.purchaseUnitQuantityFieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public float PurchaseUnitPriceFC {
            get {
                return this.purchaseUnitPriceFCField;
            }
            set {
                this.purchaseUnitPriceFCField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool PurchaseUnitPriceFCSpecified {
            get {
                return this.purchaseUnitPriceFCFieldSpecified;
            }
            set {
                this.purchaseUnitPriceFCFieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public float PurchaseUnitPriceDC {
            get {
                return this.purchaseUnitPriceDCField;
            }
            set {
                this.purchaseUnitPriceDCField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool PurchaseUnitPriceDCSpecified {
            get {
                return this.purchaseUnitPriceDCFieldSpecified;
            }
            set {
                this.purchaseUnitPriceDCFieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public float MinimumChargeFC {
            get {
                return this.minimumChargeFCField;
            }
            set {
                this.minimumChargeFCField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool MinimumChargeFCSpecified {
            get {
                return this.minimumChargeFCFieldSpecified;
            }
            set {
                this.minimumChargeFCFieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public float MinimumChargeDC {
            get {
                return this.minimumChargeDCField;
            }
            set {
                this.minimumChargeDCField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool MinimumChargeDCSpecified {
            get {
                return this.minimumChargeDCFieldSpecified;
            }
            set {
                this.minimumChargeDCFieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public float RateFC {
            get {
                return this.rateFCField;
            }
            set {
                this.rateFCField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool RateFCSpecified {
            get {
                return this.rateFCFieldSpecified;
            }
            set {
                this.rateFCFieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public float CostPerItem {
            get {
                return this.costPerItemField;
            }
            set {
                this.costPerItemField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool CostPerItemSpecified {
            get {
                return this.costPerItemFieldSpecified;
            }
            set {
                this.costPerItemFieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public RoutingPlanFactorType FactorType {
            get {
                return this.factorTypeField;
            }
            set {
                this.factorTypeField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool FactorTypeSpecified {
            get {
                return this.factorTypeFieldSpecified;
            }
            set {
                this.factorTypeFieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public float RemainingEstimatedSetupHours {
            get {
                return this.remainingEstimatedSetupHoursField;
            }
            set {
                this.remainingEstimatedSetupHoursField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool RemainingEstimatedSetupHoursSpecified {
            get {
                return this.remainingEstimatedSetupHoursFieldSpecified;
            }
            set {
                this.remainingEstimatedSetupHoursFieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public float RemainingEstimatedRunHours {
            get {
                return this.remainingEstimatedRunHoursField;
            }
            set {
                this.remainingEstimatedRunHoursField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool RemainingEstimatedRunHoursSpecified {
            get {
                return this.remainingEstimatedRunHoursFieldSpecified;
            }
            set {
                this.remainingEstimatedRunHoursFieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public float RemainingCalculatedRunHours {
            get {
                return this.remainingCalculatedRunHoursField;
            }
            set {
                this.remainingCalculatedRunHoursField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool RemainingCalculatedRunHoursSpecified {
            get {
                return this.remainingCalculatedRunHoursFieldSpecified;
            }
            set {
                this.remainingCalculatedRunHoursFieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public float RemainingActualSetupHours {
            get {
                return this.remainingActualSetupHoursField;
            }
            set {
                this.remainingActualSetupHoursField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool RemainingActualSetupHoursSpecified {
            get {
                return this.remainingActualSetupHoursFieldSpecified;
            }
            set {
                this.remainingActualSetupHoursFieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public float RemainingActualRunHours {
            get {
                return this.remainingActualRunHoursField;
            }
            set {
                this.remainingActualRunHoursField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool RemainingActualRunHoursSpecified {
            get {
                return this.remainingActualRunHoursFieldSpecified;
            }
            set {
                this.remainingActualRunHoursFieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(DataType="date", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public System.DateTime PlannedStartDate {
            get {
                return this.plannedStartDateField;
            }
            set {
                this.plannedStartDateField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool PlannedStartDateSpecified {
            get {
                return this.plannedStartDateFieldSpecified;
            }
            set {
                this.plannedStartDateFieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(DataType="date", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public System.DateTime PlannedEndDate {
            get {
                return this.plannedEndDateField;
            }
            set {
                this.plannedEndDateField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool PlannedEndDateSpecified {
            get {
                return this.plannedEndDateFieldSpecified;
            }
            set {
                this.plannedEndDateFieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(DataType="date", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public System.DateTime DueDate {
            get {
                return this.dueDateField;
            }
            set {
                this.dueDateField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool DueDateSpecified {
            get {
                return this.dueDateFieldSpecified;
            }
            set {
                this.dueDateFieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string ID {
            get {
                return this.idField;
            }
            set {
                this.idField = value;
            }
        }
    }
}
