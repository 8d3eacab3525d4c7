using System;
using System.CodeDom.Compiler;
using System.ComponentModel;
using System.Diagnostics;
using System.Xml.Serialization;

namespace Draritix.Data.Providers.ExactOnline {
    /// <remarks/>
    [GeneratedCodeAttribute("xsd", "4.0.30319.18020")]
    [SerializableAttribute()]
    [DebuggerStepThroughAttribute()]
    [DesignerCategoryAttribute("code")]
    [XmlTypeAttribute(AnonymousType = true)]
    [XmlRootAttribute("ManufacturedBillofMaterialRoutingDetail", Namespace = "", IsNullable = false)]
    public class ManufacturedBillofMaterialRoutingDetail
    {
      private string lineNumberField;
      private OperationReference operationField;
      private string operationDescriptionField;
      private WorkcenterReference workcenterField;
      private SupplierReference supplierField;
      private OperationResourceReference operationResourceField;
      private typeItem itemField;
      private ManufacturedBillofMaterialRoutingDetailRoutingStepType routingStepTypeField;
      private float setupField;
      private bool setupFieldSpecified;
      private ManufacturedBillofMaterialRoutingDetailSetupUnit setupUnitField;
      private bool setupUnitFieldSpecified;
      private float runField;
      private bool runFieldSpecified;
      private ManufacturedBillofMaterialRoutingDetailRunMethod runMethodField;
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
      private int subcontractedLeadDaysField;
      private bool subcontractedLeadDaysFieldSpecified;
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
      private float totalCostDCField;
      private bool totalCostDCFieldSpecified;
      private ManufacturedBillofMaterialRoutingDetailFactorType factorTypeField;
      private bool factorTypeFieldSpecified;
      private string notesField;
      private string idField;

      /// <remarks/>
      [XmlElement(Form = System.Xml.Schema.XmlSchemaForm.Unqualified, DataType="integer")]
      public string LineNumber
      {
        get
        {
          return this.lineNumberField;
        }
        set
        {
          this.lineNumberField = value;
        }
      }

      /// <remarks/>
      [XmlElement(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
      public OperationReference Operation
      {
        get
        {
          return this.operationField;
        }
        set
        {
          this.operationField = value;
        }
      }

      /// <remarks/>
      [XmlElement(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
      public string OperationDescription
      {
        get
        {
          return this.operationDescriptionField;
        }
        set
        {
          this.operationDescriptionField = value;
        }
      }

      /// <remarks/>
      [XmlElement(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
      public WorkcenterReference Workcenter
      {
        get
        {
          return this.workcenterField;
        }
        set
        {
          this.workcenterField = value;
        }
      }

      /// <remarks/>
      [XmlElement(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
      public SupplierReference Supplier
      {
        get
        {
          return this.supplierField;
        }
        set
        {
          this.supplierField = value;
        }
      }

      /// <remarks/>
      [XmlElement(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
      public OperationResourceReference OperationResource
      {
        get
        {
          return this.operationResourceField;
        }
        set
        {
          this.operationResourceField = value;
        }
      }

      /// <remarks/>
      public typeItem Item
      {
        get
        {
          return this.itemField;
        }
        set
        {
          this.itemField = value;
        }
      }

      /// <remarks/>
      [XmlElement(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
      public ManufacturedBillofMaterialRoutingDetailRoutingStepType RoutingStepType
      {
        get
        {
          return this.routingStepTypeField;
        }
        set
        {
          this.routingStepTypeField = value;
        }
      }

      /// <remarks/>
      [XmlElement(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
      public float Setup
      {
        get
        {
          return this.setupField;
        }
        set
        {
          this.setupField = value;
        }
      }

      /// <remarks/>
      [XmlIgnore()]
      public bool SetupSpecified
      {
        get
        {
          return this.setupFieldSpecified;
        }
        set
        {
          this.setupFieldSpecified = value;
        }
      }

      /// <remarks/>
      [XmlElement(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
      public ManufacturedBillofMaterialRoutingDetailSetupUnit SetupUnit
      {
        get
        {
          return this.setupUnitField;
        }
        set
        {
          this.setupUnitField = value;
        }
      }

      /// <remarks/>
      [XmlIgnore()]
      public bool SetupUnitSpecified
      {
        get
        {
          return this.setupUnitFieldSpecified;
        }
        set
        {
          this.setupUnitFieldSpecified = value;
        }
      }

      /// <remarks/>
      [XmlElement(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
      public float Run
      {
        get
        {
          return this.runField;
        }
        set
        {
          this.runField = value;
        }
      }

      /// <remarks/>
      [XmlIgnore()]
      public bool RunSpecified
      {
        get
        {
          return this.runFieldSpecified;
        }
        set
        {
          this.runFieldSpecified = value;
        }
      }

      /// <remarks/>
      [XmlElement(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
      public ManufacturedBillofMaterialRoutingDetailRunMethod RunMethod
      {
        get
        {
          return this.runMethodField;
        }
        set
        {
          this.runMethodField = value;
        }
      }

      /// <remarks/>
      [XmlIgnore()]
      public bool RunMethodSpecified
      {
        get
        {
          return this.runMethodFieldSpecified;
        }
        set
        {
          this.runMethodFieldSpecified = value;
        }
      }

      /// <remarks/>
      [XmlElement(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
      public float EfficiencyPercentage
      {
        get
        {
          return this.efficiencyPercentageField;
        }
        set
        {
          this.efficiencyPercentageField = value;
        }
      }

      /// <remarks/>
      [XmlIgnore()]
      public bool EfficiencyPercentageSpecified
      {
        get
        {
          return this.efficiencyPercentageFieldSpecified;
        }
        set
        {
          this.efficiencyPercentageFieldSpecified = value;
        }
      }

      /// <remarks/>
      [XmlElement(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
      public float AttendedPercentage
      {
        get
        {
          return this.attendedPercentageField;
        }
        set
        {
          this.attendedPercentageField = value;
        }
      }

      /// <remarks/>
      [XmlIgnore()]
      public bool AttendedPercentageSpecified
      {
        get
        {
          return this.attendedPercentageFieldSpecified;
        }
        set
        {
          this.attendedPercentageFieldSpecified = value;
        }
      }

      /// <remarks/>
      [XmlElement(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
      public float SetupLaborBurdenRate
      {
        get
        {
          return this.setupLaborBurdenRateField;
        }
        set
        {
          this.setupLaborBurdenRateField = value;
        }
      }

      /// <remarks/>
      [XmlIgnore()]
      public bool SetupLaborBurdenRateSpecified
      {
        get
        {
          return this.setupLaborBurdenRateFieldSpecified;
        }
        set
        {
          this.setupLaborBurdenRateFieldSpecified = value;
        }
      }

      /// <remarks/>
      [XmlElement(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
      public float SetupLaborRate
      {
        get
        {
          return this.setupLaborRateField;
        }
        set
        {
          this.setupLaborRateField = value;
        }
      }

      /// <remarks/>
      [XmlIgnore()]
      public bool SetupLaborRateSpecified
      {
        get
        {
          return this.setupLaborRateFieldSpecified;
        }
        set
        {
          this.setupLaborRateFieldSpecified = value;
        }
      }

      /// <remarks/>
      [XmlElement(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
      public float PlannedRunHours
      {
        get
        {
          return this.plannedRunHoursField;
        }
        set
        {
          this.plannedRunHoursField = value;
        }
      }

      /// <remarks/>
      [XmlIgnore()]
      public bool PlannedRunHoursSpecified
      {
        get
        {
          return this.plannedRunHoursFieldSpecified;
        }
        set
        {
          this.plannedRunHoursFieldSpecified = value;
        }
      }

      /// <remarks/>
      [XmlElement(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
      public float PlannedSetupHours
      {
        get
        {
          return this.plannedSetupHoursField;
        }
        set
        {
          this.plannedSetupHoursField = value;
        }
      }

      /// <remarks/>
      [XmlIgnore()]
      public bool PlannedSetupHoursSpecified
      {
        get
        {
          return this.plannedSetupHoursFieldSpecified;
        }
        set
        {
          this.plannedSetupHoursFieldSpecified = value;
        }
      }

      /// <remarks/>
      [XmlElement(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
      public float PlannedTotalHours
      {
        get
        {
          return this.plannedTotalHoursField;
        }
        set
        {
          this.plannedTotalHoursField = value;
        }
      }

      /// <remarks/>
      [XmlIgnore()]
      public bool PlannedTotalHoursSpecified
      {
        get
        {
          return this.plannedTotalHoursFieldSpecified;
        }
        set
        {
          this.plannedTotalHoursFieldSpecified = value;
        }
      }

      /// <remarks/>
      [XmlElement(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
      public float RunLaborBurdenRate
      {
        get
        {
          return this.runLaborBurdenRateField;
        }
        set
        {
          this.runLaborBurdenRateField = value;
        }
      }

      /// <remarks/>
      [XmlIgnore()]
      public bool RunLaborBurdenRateSpecified
      {
        get
        {
          return this.runLaborBurdenRateFieldSpecified;
        }
        set
        {
          this.runLaborBurdenRateFieldSpecified = value;
        }
      }

      /// <remarks/>
      [XmlElement(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
      public float RunLaborRate
      {
        get
        {
          return this.runLaborRateField;
        }
        set
        {
          this.runLaborRateField = value;
        }
      }

      /// <remarks/>
      [XmlIgnore()]
      public bool RunLaborRateSpecified
      {
        get
        {
          return this.runLaborRateFieldSpecified;
        }
        set
        {
          this.runLaborRateFieldSpecified = value;
        }
      }

      /// <remarks/>
      [XmlElement(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
      public float MachineBurdenRate
      {
        get
        {
          return this.machineBurdenRateField;
        }
        set
        {
          this.machineBurdenRateField = value;
        }
      }

      /// <remarks/>
      [XmlIgnore()]
      public bool MachineBurdenRateSpecified
      {
        get
        {
          return this.machineBurdenRateFieldSpecified;
        }
        set
        {
          this.machineBurdenRateFieldSpecified = value;
        }
      }

      /// <remarks/>
      [XmlElement(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
      public float GeneralBurdenRate
      {
        get
        {
          return this.generalBurdenRateField;
        }
        set
        {
          this.generalBurdenRateField = value;
        }
      }

      /// <remarks/>
      [XmlIgnore()]
      public bool GeneralBurdenRateSpecified
      {
        get
        {
          return this.generalBurdenRateFieldSpecified;
        }
        set
        {
          this.generalBurdenRateFieldSpecified = value;
        }
      }

      /// <remarks/>
      [XmlElement(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
      public string Currency
      {
        get
        {
          return this.currencyField;
        }
        set
        {
          this.currencyField = value;
        }
      }

      /// <remarks/>
      [XmlElement(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
      public string PurchaseUnit
      {
        get
        {
          return this.purchaseUnitField;
        }
        set
        {
          this.purchaseUnitField = value;
        }
      }

      /// <remarks/>
      [XmlElement(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
      public float PurchaseUnitFactor
      {
        get
        {
          return this.purchaseUnitFactorField;
        }
        set
        {
          this.purchaseUnitFactorField = value;
        }
      }

      /// <remarks/>
      [XmlIgnore()]
      public bool PurchaseUnitFactorSpecified
      {
        get
        {
          return this.purchaseUnitFactorFieldSpecified;
        }
        set
        {
          this.purchaseUnitFactorFieldSpecified = value;
        }
      }

      /// <remarks/>
      [XmlElement(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
      public int SubcontractedLeadDays
      {
        get
        {
          return this.subcontractedLeadDaysField;
        }
        set
        {
          this.subcontractedLeadDaysField = value;
        }
      }

      /// <remarks/>
      [XmlIgnore()]
      public bool SubcontractedLeadDaysSpecified
      {
        get
        {
          return this.subcontractedLeadDaysFieldSpecified;
        }
        set
        {
          this.subcontractedLeadDaysFieldSpecified = value;
        }
      }

      /// <remarks/>
      [XmlElement(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
      public bool IsBackflushStep
      {
        get
        {
          return this.isBackflushStepField;
        }
        set
        {
          this.isBackflushStepField = value;
        }
      }

      /// <remarks/>
      [XmlIgnore()]
      public bool IsBackflushStepSpecified
      {
        get
        {
          return this.isBackflushStepFieldSpecified;
        }
        set
        {
          this.isBackflushStepFieldSpecified = value;
        }
      }

      /// <remarks/>
      [XmlElement(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
      public float SetupLabor
      {
        get
        {
          return this.setupLaborField;
        }
        set
        {
          this.setupLaborField = value;
        }
      }

      /// <remarks/>
      [XmlIgnore()]
      public bool SetupLaborSpecified
      {
        get
        {
          return this.setupLaborFieldSpecified;
        }
        set
        {
          this.setupLaborFieldSpecified = value;
        }
      }

      /// <remarks/>
      [XmlElement(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
      public float SetupLaborBurden
      {
        get
        {
          return this.setupLaborBurdenField;
        }
        set
        {
          this.setupLaborBurdenField = value;
        }
      }

      /// <remarks/>
      [XmlIgnore()]
      public bool SetupLaborBurdenSpecified
      {
        get
        {
          return this.setupLaborBurdenFieldSpecified;
        }
        set
        {
          this.setupLaborBurdenFieldSpecified = value;
        }
      }

      /// <remarks/>
      [XmlElement(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
      public float RunLabor
      {
        get
        {
          return this.runLaborField;
        }
        set
        {
          this.runLaborField = value;
        }
      }

      /// <remarks/>
      [XmlIgnore()]
      public bool RunLaborSpecified
      {
        get
        {
          return this.runLaborFieldSpecified;
        }
        set
        {
          this.runLaborFieldSpecified = value;
        }
      }

      /// <remarks/>
      [XmlElement(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
      public float RunLaborBurden
      {
        get
        {
          return this.runLaborBurdenField;
        }
        set
        {
          this.runLaborBurdenField = value;
        }
      }

      /// <remarks/>
      [XmlIgnore()]
      public bool RunLaborBurdenSpecified
      {
        get
        {
          return this.runLaborBurdenFieldSpecified;
        }
        set
        {
          this.runLaborBurdenFieldSpecified = value;
        }
      }

      /// <remarks/>
      [XmlElement(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
      public float MachineBurden
      {
        get
        {
          return this.machineBurdenField;
        }
        set
        {
          this.machineBurdenField = value;
        }
      }

      /// <remarks/>
      [XmlIgnore()]
      public bool MachineBurdenSpecified
      {
        get
        {
          return this.machineBurdenFieldSpecified;
        }
        set
        {
          this.machineBurdenFieldSpecified = value;
        }
      }

      /// <remarks/>
      [XmlElement(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
      public float GeneralBurden
      {
        get
        {
          return this.generalBurdenField;
        }
        set
        {
          this.generalBurdenField = value;
        }
      }

      /// <remarks/>
      [XmlIgnore()]
      public bool GeneralBurdenSpecified
      {
        get
        {
          return this.generalBurdenFieldSpecified;
        }
        set
        {
          this.generalBurdenFieldSpecified = value;
        }
      }

      /// <remarks/>
      [XmlElement(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
      public float PurchaseUnitQuantity
      {
        get
        {
          return this.purchaseUnitQuantityField;
        }
        set
        {
          this.purchaseUnitQuantityField = value;
        }
      }

      /// <remarks/>
      [XmlIgnore()]
      public bool PurchaseUnitQuantitySpecified
      {
        get
        {
          return this.purchaseUnitQuantityFieldSpecified;
        }
        set
        {
          this.purchaseUnitQuantityFieldSpecified = value;
        }
      }

      /// <remarks/>
      [XmlElement(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
      public float PurchaseUnitPriceFC
      {
        get
        {
          return this.purchaseUnitPriceFCField;
        }
        set
        {
          this.purchaseUnitPriceFCField = value;
        }
      }

      /// <remarks/>
      [XmlIgnore()]
      public bool PurchaseUnitPriceFCSpecified
      {
        get
        {
          return this.purchaseUnitPriceFCFieldSpecified;
        }
        set
        {
          this.purchaseUnitPriceFCFieldSpecified = value;
        }
      }

      /// <remarks/>
      [XmlElement(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
      public float PurchaseUnitPriceDC
      {
        get
        {
          return this.purchaseUnitPriceDCField;
        }
        set
        {
          this.purchaseUnitPriceDCField = value;
        }
      }

      /// <remarks/>
      [XmlIgnore()]
      public bool PurchaseUnitPriceDCSpecified
      {
        get
        {
          return this.purchaseUnitPriceDCFieldSpecified;
        }
        set
        {
          this.purchaseUnitPriceDCFieldSpecified = value;
        }
      }

      /// <remarks/>
      [XmlElement(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
      public float MinimumChargeFC
      {
        get
        {
          return this.minimumChargeFCField;
        }
        set
        {
          this.minimumChargeFCField = value;
        }
      }

      /// <remarks/>
      [XmlIgnore()]
      public bool MinimumChargeFCSpecified
      {
        get
        {
          return this.minimumChargeFCFieldSpecified;
        }
        set
        {
          this.minimumChargeFCFieldSpecified = value;
        }
      }

      /// <remarks/>
      [XmlElement(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
      public float MinimumChargeDC
      {
        get
        {
          return this.minimumChargeDCField;
        }
        set
        {
          this.minimumChargeDCField = value;
        }
      }

      /// <remarks/>
      [XmlIgnore()]
      public bool MinimumChargeDCSpecified
      {
        get
        {
          return this.minimumChargeDCFieldSpecified;
        }
        set
        {
          this.minimumChargeDCFieldSpecified = value;
        }
      }

      /// <remarks/>
      [XmlElement(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
      public float RateFC
      {
        get
        {
          return this.rateFCField;
        }
        set
        {
          this.rateFCField = value;
        }
      }

      /// <remarks/>
      [XmlIgnore()]
      public bool RateFCSpecified
      {
        get
        {
          return this.rateFCFieldSpecified;
        }
        set
        {
          this.rateFCFieldSpecified = value;
        }
      }

      /// <remarks/>
      [XmlElement(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
      public float CostPerItem
      {
        get
        {
          return this.costPerItemField;
        }
        set
        {
          this.costPerItemField = value;
        }
      }

      /// <remarks/>
      [XmlIgnore()]
      public bool CostPerItemSpecified
      {
        get
        {
          return this.costPerItemFieldSpecified;
        }
        set
        {
          this.costPerItemFieldSpecified = value;
        }
      }

      /// <remarks/>
      [XmlElement(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
      public float TotalCostDC
      {
        get
        {
          return this.totalCostDCField;
        }
        set
        {
          this.totalCostDCField = value;
        }
      }

      /// <remarks/>
      [XmlIgnore()]
      public bool TotalCostDCSpecified
      {
        get
        {
          return this.totalCostDCFieldSpecified;
        }
        set
        {
          this.totalCostDCFieldSpecified = value;
        }
      }

      /// <remarks/>
      [XmlElement(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
      public ManufacturedBillofMaterialRoutingDetailFactorType FactorType
      {
        get
        {
          return this.factorTypeField;
        }
        set
        {
          this.factorTypeField = value;
        }
      }

      /// <remarks/>
      [XmlIgnore()]
      public bool FactorTypeSpecified
      {
        get
        {
          return this.factorTypeFieldSpecified;
        }
        set
        {
          this.factorTypeFieldSpecified = value;
        }
      }

      /// <remarks/>
      [XmlElement(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
      public string Notes
      {
        get
        {
          return this.notesField;
        }
        set
        {
          this.notesField = value;
        }
      }

      /// <remarks/>
      [XmlAttribute()]
      public string ID
      {
        get
        {
          return this.idField;
        }
        set
        {
          this.idField = value;
        }
      }
    }

    /// <remarks/>
    [GeneratedCodeAttribute("xsd", "4.0.30319.18020")]
    [SerializableAttribute()]
    [DebuggerStepThroughAttribute()]
    [DesignerCategoryAttribute("code")]
    [XmlTypeAttribute(AnonymousType = true)]
    [XmlRootAttribute("UserProfile", Namespace = "", IsNullable = false)]
    public class UserProfile
    {
      private object descriptionField;
      private string codeField;

      /// <remarks/>
      [XmlElement(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
      public object Description
      {
        get
        {
          return this.descriptionField;
        }
        set
        {
          this.descriptionField = value;
        }
      }

      /// <remarks/>
      [XmlAttribute()]
      public string code
      {
        get
        {
          return this.codeField;
        }
        set
        {
          this.codeField = value;
        }
      }
    }

    /// <remarks/>
    [GeneratedCodeAttribute("xsd", "4.0.30319.18020")]
    [SerializableAttribute()]
    [DebuggerStepThroughAttribute()]
    [DesignerCategoryAttribute("code")]
    [XmlTypeAttribute(AnonymousType = true)]
    [XmlRootAttribute("BillOfMaterial", Namespace = "", IsNullable = false)]
    public class BillOfMaterial
    {
      private typeItem itemField;
      private typeDescription descriptionField;
      private float costPriceField;
      private bool costPriceFieldSpecified;
      private float batchQuantityField;
      private bool assembleAtDeliveryField;
      private bool assembleAtDeliveryFieldSpecified;
      private BillOfMaterialItemDetail[] billOfMaterialItemDetailsField;
      private string idField;

      /// <remarks/>
      public typeItem Item
      {
        get
        {
          return this.itemField;
        }
        set
        {
          this.itemField = value;
        }
      }

      /// <remarks/>
      public typeDescription Description
      {
        get
        {
          return this.descriptionField;
        }
        set
        {
          this.descriptionField = value;
        }
      }

      /// <remarks/>
      [XmlElement(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
      public float CostPrice
      {
        get
        {
          return this.costPriceField;
        }
        set
        {
          this.costPriceField = value;
        }
      }

      /// <remarks/>
      [XmlIgnore()]
      public bool CostPriceSpecified
      {
        get
        {
          return this.costPriceFieldSpecified;
        }
        set
        {
          this.costPriceFieldSpecified = value;
        }
      }

      /// <remarks/>
      [XmlElement(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
      public float BatchQuantity
      {
        get
        {
          return this.batchQuantityField;
        }
        set
        {
          this.batchQuantityField = value;
        }
      }

      /// <remarks/>
      [XmlElement(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
      public bool AssembleAtDelivery
      {
        get
        {
          return this.assembleAtDeliveryField;
        }
        set
        {
          this.assembleAtDeliveryField = value;
        }
      }

      /// <remarks/>
      [XmlIgnore()]
      public bool AssembleAtDeliverySpecified
      {
        get
        {
          return this.assembleAtDeliveryFieldSpecified;
        }
        set
        {
          this.assembleAtDeliveryFieldSpecified = value;
        }
      }

      /// <remarks/>
      [XmlArrayItemAttribute("BillOfMaterialItemDetail", IsNullable = false)]
      public BillOfMaterialItemDetail[] BillOfMaterialItemDetails
      {
        get
        {
          return this.billOfMaterialItemDetailsField;
        }
        set
        {
          this.billOfMaterialItemDetailsField = value;
        }
      }

      /// <remarks/>
      [XmlAttribute()]
      public string ID
      {
        get
        {
          return this.idField;
        }
        set
        {
          this.idField = value;
        }
      }
    }

    /// <remarks/>
    [GeneratedCodeAttribute("xsd", "4.0.30319.18020")]
    [SerializableAttribute()]
    [DebuggerStepThroughAttribute()]
    [DesignerCategoryAttribute("code")]
    [XmlTypeAttribute(AnonymousType = true)]
    [XmlRootAttribute("BillOfMaterialItemDetail", Namespace = "", IsNullable = false)]
    public class BillOfMaterialItemDetail
    {
      private string lineNumberField;
      private typeItem itemField;
      private typeDescription descriptionField;
      private float quantityPerBatchField;
      private string notesField;
      private string idField;

      /// <remarks/>
      [XmlElement(Form = System.Xml.Schema.XmlSchemaForm.Unqualified, DataType="integer")]
      public string LineNumber
      {
        get
        {
          return this.lineNumberField;
        }
        set
        {
          this.lineNumberField = value;
        }
      }

      /// <remarks/>
      public typeItem Item
      {
        get
        {
          return this.itemField;
        }
        set
        {
          this.itemField = value;
        }
      }

      /// <remarks/>
      public typeDescription Description
      {
        get
        {
          return this.descriptionField;
        }
        set
        {
          this.descriptionField = value;
        }
      }

      /// <remarks/>
      [XmlElement(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
      public float QuantityPerBatch
      {
        get
        {
          return this.quantityPerBatchField;
        }
        set
        {
          this.quantityPerBatchField = value;
        }
      }

      /// <remarks/>
      [XmlElement(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
      public string Notes
      {
        get
        {
          return this.notesField;
        }
        set
        {
          this.notesField = value;
        }
      }

      /// <remarks/>
      [XmlAttribute()]
      public string ID
      {
        get
        {
          return this.idField;
        }
        set
        {
          this.idField = value;
        }
      }
    }

    /// <remarks/>
    [GeneratedCodeAttribute("xsd", "4.0.30319.18020")]
    [SerializableAttribute()]
    [DebuggerStepThroughAttribute()]
    [DesignerCategoryAttribute("code")]
    [XmlTypeAttribute(AnonymousType = true)]
    [XmlRootAttribute("AssemblyOrder", Namespace = "", IsNullable = false)]
    public class AssemblyOrder
    {
      private Warehouse warehouseField;
      private typeItem itemField;
      private float plannedQuantityField;
      private string descriptionField;
      private System.DateTime orderDateField;
      private bool orderDateFieldSpecified;
      private System.DateTime assemblyDateField;
      private bool assemblyDateFieldSpecified;
      private StorageLocation storageLocationField;
      private string notesField;
      private string ordernumberField;
      private AssemblyOrderStatus statusField;
      private bool statusFieldSpecified;

      /// <remarks/>
      public Warehouse Warehouse
      {
        get
        {
          return this.warehouseField;
        }
        set
        {
          this.warehouseField = value;
        }
      }

      /// <remarks/>
      public typeItem Item
      {
        get
        {
          return this.itemField;
        }
        set
        {
          this.itemField = value;
        }
      }

      /// <remarks/>
      [XmlElement(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
      public float PlannedQuantity
      {
        get
        {
          return this.plannedQuantityField;
        }
        set
        {
          this.plannedQuantityField = value;
        }
      }

      /// <remarks/>
      [XmlElement(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
      public string Description
      {
        get
        {
          return this.descriptionField;
        }
        set
        {
          this.descriptionField = value;
        }
      }

      /// <remarks/>
      [XmlElement(Form = System.Xml.Schema.XmlSchemaForm.Unqualified, DataType="date")]
      public System.DateTime OrderDate
      {
        get
        {
          return this.orderDateField;
        }
        set
        {
          this.orderDateField = value;
        }
      }

      /// <remarks/>
      [XmlIgnore()]
      public bool OrderDateSpecified
      {
        get
        {
          return this.orderDateFieldSpecified;
        }
        set
        {
          this.orderDateFieldSpecified = value;
        }
      }

      /// <remarks/>
      [XmlElement(Form = System.Xml.Schema.XmlSchemaForm.Unqualified, DataType="date")]
      public System.DateTime AssemblyDate
      {
        get
        {
          return this.assemblyDateField;
        }
        set
        {
          this.assemblyDateField = value;
        }
      }

      /// <remarks/>
      [XmlIgnore()]
      public bool AssemblyDateSpecified
      {
        get
        {
          return this.assemblyDateFieldSpecified;
        }
        set
        {
          this.assemblyDateFieldSpecified = value;
        }
      }

      /// <remarks/>
      public StorageLocation StorageLocation
      {
        get
        {
          return this.storageLocationField;
        }
        set
        {
          this.storageLocationField = value;
        }
      }

      /// <remarks/>
      [XmlElement(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
      public string Notes
      {
        get
        {
          return this.notesField;
        }
        set
        {
          this.notesField = value;
        }
      }

      /// <remarks/>
      [XmlAttribute()]
      public string ordernumber
      {
        get
        {
          return this.ordernumberField;
        }
        set
        {
          this.ordernumberField = value;
        }
      }

      /// <remarks/>
      [XmlAttribute()]
      public AssemblyOrderStatus status
      {
        get
        {
          return this.statusField;
        }
        set
        {
          this.statusField = value;
        }
      }

      /// <remarks/>
      [XmlIgnore()]
      public bool statusSpecified
      {
        get
        {
          return this.statusFieldSpecified;
        }
        set
        {
          this.statusFieldSpecified = value;
        }
      }
    }
}
