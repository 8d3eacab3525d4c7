namespace Draritix.Data.Providers.ExactOnline
{

    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.18020")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    [System.Xml.Serialization.XmlRootAttribute(Namespace="", IsNullable=false)]
    public class EmploymentAgencyTax {
        
        private string payrollYearField;
        
        private Agency agencyField;
        
        private System.DateTime startDateField;
        
        private System.DateTime endDateField;
        
        private bool endDateFieldSpecified;
        
        private string notesField;
        
        private float freeAmountField01Field;
        
        private bool freeAmountField01FieldSpecified;
        
        private float freeAmountField02Field;
        
        private bool freeAmountField02FieldSpecified;
        
        private float freeAmountField03Field;
        
        private bool freeAmountField03FieldSpecified;
        
        private float freeAmountField04Field;
        
        private bool freeAmountField04FieldSpecified;
        
        private float freeAmountField05Field;
        
        private bool freeAmountField05FieldSpecified;
        
        private float freeAmountField06Field;
        
        private bool freeAmountField06FieldSpecified;
        
        private float freeAmountField07Field;
        
        private bool freeAmountField07FieldSpecified;
        
        private float freeAmountField08Field;
        
        private bool freeAmountField08FieldSpecified;
        
        private float freeAmountField09Field;
        
        private bool freeAmountField09FieldSpecified;
        
        private float freeAmountField10Field;
        
        private bool freeAmountField10FieldSpecified;
        
        private float freeAmountField11Field;
        
        private bool freeAmountField11FieldSpecified;
        
        private float freeAmountField12Field;
        
        private bool freeAmountField12FieldSpecified;
        
        private float freeAmountField13Field;
        
        private bool freeAmountField13FieldSpecified;
        
        private float freeAmountField14Field;
        
        private bool freeAmountField14FieldSpecified;
        
        private float freeAmountField15Field;
        
        private bool freeAmountField15FieldSpecified;
        
        private float freeAmountField16Field;
        
        private bool freeAmountField16FieldSpecified;
        
        private float freeAmountField17Field;
        
        private bool freeAmountField17FieldSpecified;
        
        private float freeAmountField18Field;
        
        private bool freeAmountField18FieldSpecified;
        
        private float freeAmountField19Field;
        
        private bool freeAmountField19FieldSpecified;
        
        private float freeAmountField20Field;
        
        private bool freeAmountField20FieldSpecified;
        
        private float freeAmountField21Field;
        
        private bool freeAmountField21FieldSpecified;
        
        private float freeAmountField22Field;
        
        private bool freeAmountField22FieldSpecified;
        
        private float freeAmountField23Field;
        
        private bool freeAmountField23FieldSpecified;
        
        private float freeAmountField24Field;
        
        private bool freeAmountField24FieldSpecified;
        
        private float freeAmountField25Field;
        
        private bool freeAmountField25FieldSpecified;
        
        private float freeAmountField26Field;
        
        private bool freeAmountField26FieldSpecified;
        
        private float freeAmountField27Field;
        
        private bool freeAmountField27FieldSpecified;
        
        private float freeAmountField28Field;
        
        private bool freeAmountField28FieldSpecified;
        
        private float freeAmountField29Field;
        
        private bool freeAmountField29FieldSpecified;
        
        private float freeAmountField30Field;
        
        private bool freeAmountField30FieldSpecified;
        
        private System.DateTime freeDateField01Field;
        
        private bool freeDateField01FieldSpecified;
        
        private System.DateTime freeDateField02Field;
        
        private bool freeDateField02FieldSpecified;
        
        private System.DateTime freeDateField03Field;
        
        private bool freeDateField03FieldSpecified;
        
        private System.DateTime freeDateField04Field;
        
        private bool freeDateField04FieldSpecified;
        
        private System.DateTime freeDateField05Field;
        
        private bool freeDateField05FieldSpecified;
        
        private System.DateTime freeDateField06Field;
        
        private bool freeDateField06FieldSpecified;
        
        private System.DateTime freeDateField07Field;
        
        private bool freeDateField07FieldSpecified;
        
        private System.DateTime freeDateField08Field;
        
        private bool freeDateField08FieldSpecified;
        
        private System.DateTime freeDateField09Field;
        
        private bool freeDateField09FieldSpecified;
        
        private System.DateTime freeDateField10Field;
        
        private bool freeDateField10FieldSpecified;
        
        private bool freeNoYesField01Field;
        
        private bool freeNoYesField01FieldSpecified;
        
        private bool freeNoYesField02Field;
        
        private bool freeNoYesField02FieldSpecified;
        
        private bool freeNoYesField03Field;
        
        private bool freeNoYesField03FieldSpecified;
        
        private bool freeNoYesField04Field;
        
        private bool freeNoYesField04FieldSpecified;
        
        private bool freeNoYesField05Field;
        
        private bool freeNoYesField05FieldSpecified;
        
        private bool freeNoYesField06Field;
        
        private bool freeNoYesField06FieldSpecified;
        
        private bool freeNoYesField07Field;
        
        private bool freeNoYesField07FieldSpecified;
        
        private bool freeNoYesField08Field;
        
        private bool freeNoYesField08FieldSpecified;
        
        private bool freeNoYesField09Field;
        
        private bool freeNoYesField09FieldSpecified;
        
        private bool freeNoYesField10Field;
        
        private bool freeNoYesField10FieldSpecified;
        
        private bool freeNoYesField11Field;
        
        private bool freeNoYesField11FieldSpecified;
        
        private bool freeNoYesField12Field;
        
        private bool freeNoYesField12FieldSpecified;
        
        private bool freeNoYesField13Field;
        
        private bool freeNoYesField13FieldSpecified;
        
        private bool freeNoYesField14Field;
        
        private bool freeNoYesField14FieldSpecified;
        
        private bool freeNoYesField15Field;
        
        private bool freeNoYesField15FieldSpecified;
        
        private bool freeNoYesField16Field;
        
        private bool freeNoYesField16FieldSpecified;
        
        private bool freeNoYesField17Field;
        
        private bool freeNoYesField17FieldSpecified;
        
        private bool freeNoYesField18Field;
        
        private bool freeNoYesField18FieldSpecified;
        
        private bool freeNoYesField19Field;
        
        private bool freeNoYesField19FieldSpecified;
        
        private bool freeNoYesField20Field;
        
        private bool freeNoYesField20FieldSpecified;
        
        private string freeTextField01Field;
        
        private string freeTextField02Field;
        
        private string freeTextField03Field;
        
        private string freeTextField04Field;
        
        private string freeTextField05Field;
        
        private string freeTextField06Field;
        
        private string freeTextField07Field;
        
        private string freeTextField08Field;
        
        private string freeTextField09Field;
        
        private string freeTextField10Field;
        
        private string freeTextField11Field;
        
        private string freeTextField12Field;
        
        private string freeTextField13Field;
        
        private string freeTextField14Field;
        
        private string freeTextField15Field;
        
        private string freeTextField16Field;
        
        private string freeTextField17Field;
        
        private string freeTextField18Field;
        
        private string freeTextField19Field;
        
        private string freeTextField20Field;
        
        private string freeTextField21Field;
        
        private string freeTextField22Field;
        
        private string freeTextField23Field;
        
        private string freeTextField24Field;
        
        private string freeTextField25Field;
        
        private string freeTextField26Field;
        
        private string freeTextField27Field;
        
        private string freeTextField28Field;
        
        private string freeTextField29Field;
        
        private string freeTextField30Field;
        
        private string freeTextField31Field;
        
        private string freeTextField32Field;
        
        private string freeTextField33Field;
        
        private string freeTextField34Field;
        
        private string freeTextField35Field;
        
        private string freeTextField36Field;
        
        private string freeTextField37Field;
        
        private string freeTextField38Field;
        
        private string freeTextField39Field;
        
        private string freeTextField40Field;
        
        private string freeIntField01Field;
        
        private string freeIntField02Field;
        
        private string freeIntField03Field;
        
        private string freeIntField04Field;
        
        private string freeIntField05Field;
        
        private string freeIntField06Field;
        
        private string freeIntField07Field;
        
        private string freeIntField08Field;
        
        private string freeIntField09Field;
        
        private string freeIntField10Field;

        public EmploymentAgencyTax()
        {
        }

        [System.Xml.Serialization.XmlElementAttribute(DataType="integer", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string PayrollYear {
            get {
                return this.payrollYearField;
            }
            set {
                this.payrollYearField = value;
            }
        }

        public Agency Agency {
            get {
                return this.agencyField;
            }
            set {
                this.agencyField = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(DataType="date")]
        public System.DateTime StartDate {
            get {
                return this.startDateField;
            }
            set {
                this.startDateField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(DataType="date")]
        public System.DateTime EndDate {
            get {
                return this.endDateField;
            }
            set {
                this.endDateField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool EndDateSpecified {
            get {
                return this.endDateFieldSpecified;
            }
            set {
                this.endDateFieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Notes {
            get {
                return this.notesField;
            }
            set {
                this.notesField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public float FreeAmountField01 {
            get {
                return this.freeAmountField01Field;
            }
            set {
                this.freeAmountField01Field = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool FreeAmountField01Specified {
            get {
                return this.freeAmountField01FieldSpecified;
            }
            set {
                this.freeAmountField01FieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public float FreeAmountField02 {
            get {
                return this.freeAmountField02Field;
            }
            set {
                this.freeAmountField02Field = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool FreeAmountField02Specified {
            get {
                return this.freeAmountField02FieldSpecified;
            }
            set {
                this.freeAmountField02FieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public float FreeAmountField03 {
            get {
                return this.freeAmountField03Field;
            }
            set {
                this.freeAmountField03Field = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool FreeAmountField03Specified {
            get {
                return this.freeAmountField03FieldSpecified;
            }
            set {
                this.freeAmountField03FieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public float FreeAmountField04 {
            get {
                return this.freeAmountField04Field;
            }
            set {
                this.freeAmountField04Field = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool FreeAmountField04Specified {
            get {
                return this.freeAmountField04FieldSpecified;
            }
            set {
                this.freeAmountField04FieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public float FreeAmountField05 {
            get {
                return this.freeAmountField05Field;
            }
            set {
                this.freeAmountField05Field = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool FreeAmountField05Specified {
            get {
                return this.freeAmountField05FieldSpecified;
            }
            set {
                this.freeAmountField05FieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public float FreeAmountField06 {
            get {
                return this.freeAmountField06Field;
            }
            set {
                this.freeAmountField06Field = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool FreeAmountField06Specified {
            get {
                return this.freeAmountField06FieldSpecified;
            }
            set {
                this.freeAmountField06FieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public float FreeAmountField07 {
            get {
                return this.freeAmountField07Field;
            }
            set {
                this.freeAmountField07Field = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool FreeAmountField07Specified {
            get {
                return this.freeAmountField07FieldSpecified;
            }
            set {
                this.freeAmountField07FieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public float FreeAmountField08 {
            get {
                return this.freeAmountField08Field;
            }
            set {
                this.freeAmountField08Field = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool FreeAmountField08Specified {
            get {
                return this.freeAmountField08FieldSpecified;
            }
            set {
                this.freeAmountField08FieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public float FreeAmountField09 {
            get {
                return this.freeAmountField09Field;
            }
            set {
                this.freeAmountField09Field = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool FreeAmountField09Specified {
            get {
                return this.freeAmountField09FieldSpecified;
            }
            set {
                this.freeAmountField09FieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public float FreeAmountField10 {
            get {
                return this.freeAmountField10Field;
            }
            set {
                this.freeAmountField10Field = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool FreeAmountField10Specified {
            get {
                return this.freeAmountField10FieldSpecified;
            }
            set {
                this.freeAmountField10FieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public float FreeAmountField11 {
            get {
                return this.freeAmountField11Field;
            }
            set {
                this.freeAmountField11Field = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool FreeAmountField11Specified {
            get {
                return this.freeAmountField11FieldSpecified;
            }
            set {
                this.freeAmountField11FieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public float FreeAmountField12 {
            get {
                return this.freeAmountField12Field;
            }
            set {
                this.freeAmountField12Field = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool FreeAmountField12Specified {
            get {
                return this.freeAmountField12FieldSpecified;
            }
            set {
                this.freeAmountField12FieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public float FreeAmountField13 {
            get {
                return this.freeAmountField13Field;
            }
            set {
                this.freeAmountField13Field = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool FreeAmountField13Specified {
            get {
                return this.freeAmountField13FieldSpecified;
            }
            set {
                this.freeAmountField13FieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public float FreeAmountField14 {
            get {
                return this.freeAmountField14Field;
            }
            set {
                this.freeAmountField14Field = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool FreeAmountField14Specified {
            get {
                return this.freeAmountField14FieldSpecified;
            }
            set {
                this.freeAmountField14FieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public float FreeAmountField15 {
            get {
                return this.freeAmountField15Field;
            }
            set {
                this.freeAmountField15Field = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool FreeAmountField15Specified {
            get {
                return this.freeAmountField15FieldSpecified;
            }
            set {
                this.freeAmountField15FieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public float FreeAmountField16 {
            get {
                return this.freeAmountField16Field;
            }
            set {
                this.freeAmountField16Field = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool FreeAmountField16Specified {
            get {
                return this.freeAmountField16FieldSpecified;
            }
            set {
                this.freeAmountField16FieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public float FreeAmountField17 {
            get {
                return this.freeAmountField17Field;
            }
            set {
                this.freeAmountField17Field = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool FreeAmountField17Specified {
            get {
                return this.freeAmountField17FieldSpecified;
            }
            set {
                this.freeAmountField17FieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public float FreeAmountField18 {
            get {
                return this.freeAmountField18Field;
            }
            set {
                this.freeAmountField18Field = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool FreeAmountField18Specified {
            get {
                return this.freeAmountField18FieldSpecified;
            }
            set {
                this.freeAmountField18FieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public float FreeAmountField19 {
            get {
                return this.freeAmountField19Field;
            }
            set {
                this.freeAmountField19Field = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool FreeAmountField19Specified {
            get {
                return this.freeAmountField19FieldSpecified;
            }
            set {
                this.freeAmountField19FieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public float FreeAmountField20 {
            get {
                return this.freeAmountField20Field;
            }
            set {
                this.freeAmountField20Field = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool FreeAmountField20Specified {
            get {
                return this.freeAmountField20FieldSpecified;
            }
            set {
                this.freeAmountField20FieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public float FreeAmountField21 {
            get {
                return this.freeAmountField21Field;
            }
            set {
                this.freeAmountField21Field = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool FreeAmountField21Specified {
            get {
                return this.freeAmountField21FieldSpecified;
            }
            set {
                this.freeAmountField21FieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public float FreeAmountField22 {
            get {
                return this.freeAmountField22Field;
            }
            set {
                this.freeAmountField22Field = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool FreeAmountField22Specified {
            get {
                return this.freeAmountField22FieldSpecified;
            }
            set {
                this.freeAmountField22FieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public float FreeAmountField23 {
            get {
                return this.freeAmountField23Field;
            }
            set {
                this.freeAmountField23Field = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool FreeAmountField23Specified {
            get {
                return this.freeAmountField23FieldSpecified;
            }
            set {
                this.freeAmountField23FieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public float FreeAmountField24 {
            get {
                return this.freeAmountField24Field;
            }
            set {
                this.freeAmountField24Field = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool FreeAmountField24Specified {
            get {
                return this.freeAmountField24FieldSpecified;
            }
            set {
                this.freeAmountField24FieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public float FreeAmountField25 {
            get {
                return this.freeAmountField25Field;
            }
            set {
                this.freeAmountField25Field = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool FreeAmountField25Specified {
            get {
                return this.freeAmountField25FieldSpecified;
            }
            set {
                this.freeAmountField25FieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public float FreeAmountField26 {
            get {
                return this.freeAmountField26Field;
            }
            set {
                this.freeAmountField26Field = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool FreeAmountField26Specified {
            get {
                return this.freeAmountField26FieldSpecified;
            }
            set {
                this.freeAmountField26FieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public float FreeAmountField27 {
            get {
                return this.freeAmountField27Field;
            }
            set {
                this.freeAmountField27Field = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool FreeAmountField27Specified {
            get {
                return this.freeAmountField27FieldSpecified;
            }
            set {
                this.freeAmountField27FieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public float FreeAmountField28 {
            get {
                return this.freeAmountField28Field;
            }
            set {
                this.freeAmountField28Field = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool FreeAmountField28Specified {
            get {
                return this.freeAmountField28FieldSpecified;
            }
            set {
                this.freeAmountField28FieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public float FreeAmountField29 {
            get {
                return this.freeAmountField29Field;
            }
            set {
                this.freeAmountField29Field = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool FreeAmountField29Specified {
            get {
                return this.freeAmountField29FieldSpecified;
            }
            set {
                this.freeAmountField29FieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public float FreeAmountField30 {
            get {
                return this.freeAmountField30Field;
            }
            set {
                this.freeAmountField30Field = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool FreeAmountField30Specified {
            get {
                return this.freeAmountField30FieldSpecified;
            }
            set {
                this.freeAmountField30FieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(DataType="date", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public System.DateTime FreeDateField01 {
            get {
                return this.freeDateField01Field;
            }
            set {
                this.freeDateField01Field = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool FreeDateField01Specified {
            get {
                return this.freeDateField01FieldSpecified;
            }
            set {
                this.freeDateField01FieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(DataType="date", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public System.DateTime FreeDateField02 {
            get {
                return this.freeDateField02Field;
            }
            set {
                this.freeDateField02Field = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool FreeDateField02Specified {
            get {
                return this.freeDateField02FieldSpecified;
            }
            set {
                this.freeDateField02FieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(DataType="date", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public System.DateTime FreeDateField03 {
            get {
                return this.freeDateField03Field;
            }
            set {
                this.freeDateField03Field = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool FreeDateField03Specified {
            get {
                return this.freeDateField03FieldSpecified;
            }
            set {
                this.freeDateField03FieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(DataType="date", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public System.DateTime FreeDateField04 {
            get {
                return this.freeDateField04Field;
            }
            set {
                this.freeDateField04Field = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool FreeDateField04Specified {
            get {
                return this.freeDateField04FieldSpecified;
            }
            set {
                this.freeDateField04FieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(DataType="date", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public System.DateTime FreeDateField05 {
            get {
                return this.freeDateField05Field;
            }
            set {
                this.freeDateField05Field = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool FreeDateField05Specified {
            get {
                return this.freeDateField05FieldSpecified;
            }
            set {
                this.freeDateField05FieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(DataType="date", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public System.DateTime FreeDateField06 {
            get {
                return this.freeDateField06Field;
            }
            set {
                this.freeDateField06Field = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool FreeDateField06Specified {
            get {
                return this.freeDateField06FieldSpecified;
            }
            set {
                this.freeDateField06FieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(DataType="date", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public System.DateTime FreeDateField07 {
            get {
                return this.freeDateField07Field;
            }
            set {
                this.freeDateField07Field = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool FreeDateField07Specified {
            get {
                return this.freeDateField07FieldSpecified;
            }
            set {
                this.freeDateField07FieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(DataType="date", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public System.DateTime FreeDateField08 {
            get {
                return this.freeDateField08Field;
            }
            set {
                this.freeDateField08Field = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool FreeDateField08Specified {
            get {
                return this.freeDateField08FieldSpecified;
            }
            set {
                this.freeDateField08FieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(DataType="date", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public System.DateTime FreeDateField09 {
            get {
                return this.freeDateField09Field;
            }
            set {
                this.freeDateField09Field = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool FreeDateField09Specified {
            get {
                return this.freeDateField09FieldSpecified;
            }
            set {
                this.freeDateField09FieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(DataType="date", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public System.DateTime FreeDateField10 {
            get {
                return this.freeDateField10Field;
            }
            set {
                this.freeDateField10Field = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool FreeDateField10Specified {
            get {
                return this.freeDateField10FieldSpecified;
            }
            set {
                this.freeDateField10FieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public bool FreeNoYesField01 {
            get {
                return this.freeNoYesField01Field;
            }
            set {
                this.freeNoYesField01Field = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool FreeNoYesField01Specified {
            get {
                return this.freeNoYesField01FieldSpecified;
            }
            set {
                this.freeNoYesField01FieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public bool FreeNoYesField02 {
            get {
                return this.freeNoYesField02Field;
            }
            set {
                this.freeNoYesField02Field = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool FreeNoYesField02Specified {
            get {
                return this.freeNoYesField02FieldSpecified;
            }
            set {
                this.freeNoYesField02FieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public bool FreeNoYesField03 {
            get {
                return this.freeNoYesField03Field;
            }
            set {
                this.freeNoYesField03Field = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool FreeNoYesField03Specified {
            get {
                return this.freeNoYesField03FieldSpecified;
            }
            set {
                this.freeNoYesField03FieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public bool FreeNoYesField04 {
            get {
                return this.freeNoYesField04Field;
            }
            set {
                this.freeNoYesField04Field = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool FreeNoYesField04Specified {
            get {
                return this.freeNoYesField04FieldSpecified;
            }
            set {
                this.freeNoYesField04FieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public bool FreeNoYesField05 {
            get {
                return this.freeNoYesField05Field;
            }
            set {
                this.freeNoYesField05Field = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool FreeNoYesField05Specified {
            get {
                return this.freeNoYesField05FieldSpecified;
            }
            set {
                this.freeNoYesField05FieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public bool FreeNoYesField06 {
            get {
                return this.freeNoYesField06Field;
            }
            set {
                this.freeNoYesField06Field = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool FreeNoYesField06Specified {
            get {
                return this.freeNoYesField06FieldSpecified;
            }
            set {
                this.freeNoYesField06FieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public bool FreeNoYesField07 {
            get {
                return this.freeNoYesField07Field;
            }
            set {
                this.freeNoYesField07Field = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool FreeNoYesField07Specified {
            get {
                return this.freeNoYesField07FieldSpecified;
            }
            set {
                this.freeNoYesField07FieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public bool FreeNoYesField08 {
            get {
                return this.freeNoYesField08Field;
            }
            set {
                this.freeNoYesField08Field = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool FreeNoYesField08Specified {
            get {
                return this.freeNoYesField08FieldSpecified;
            }
            set {
                this.freeNoYesField08FieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public bool FreeNoYesField09 {
            get {
                return this.freeNoYesField09Field;
            }
            set {
                this.freeNoYesField09Field = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool FreeNoYesField09Specified {
            get {
                return this.freeNoYesField09FieldSpecified;
            }
            set {
                this.freeNoYesField09FieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public bool FreeNoYesField10 {
            get {
                return this.freeNoYesField10Field;
            }
            set {
                this.freeNoYesField10Field = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool FreeNoYesField10Specified {
            get {
                return this.freeNoYesField10FieldSpecified;
            }
            set {
                this.freeNoYesField10FieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public bool FreeNoYesField11 {
            get {
                return this.freeNoYesField11Field;
            }
            set {
                this.freeNoYesField11Field = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool FreeNoYesField11Specified {
            get {
                return this.freeNoYesField11FieldSpecified;
            }
            set {
                this.freeNoYesField11FieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public bool FreeNoYesField12 {
            get {
                return this.freeNoYesField12Field;
            }
            set {
                this.freeNoYesField12Field = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool FreeNoYesField12Specified {
            get {
                return this.freeNoYesField12FieldSpecified;
            }
            set {
                this.freeNoYesField12FieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public bool FreeNoYesField13 {
            get {
                return this.freeNoYesField13Field;
            }
            set {
                this.freeNoYesField13Field = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool FreeNoYesField13Specified {
            get {
                return this.freeNoYesField13FieldSpecified;
            }
            set {
                this.freeNoYesField13FieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public bool FreeNoYesField14 {
            get {
                return this.freeNoYesField14Field;
            }
            set {
                this.freeNoYesField14Field = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool FreeNoYesField14Specified {
            get {
                return this.freeNoYesField14FieldSpecified;
            }
            set {
                this.freeNoYesField14FieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public bool FreeNoYesField15 {
            get {
                return this.freeNoYesField15Field;
            }
            set {
                this.freeNoYesField15Field = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool FreeNoYesField15Specified {
            get {
                return this.freeNoYesField15FieldSpecified;
            }
            set {
                this.freeNoYesField15FieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public bool FreeNoYesField16 {
            get {
                return this.freeNoYesField16Field;
            }
            set {
                this.freeNoYesField16Field = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool FreeNoYesField16Specified {
            get {
                return this.freeNoYesField16FieldSpecified;
            }
            set {
                this.freeNoYesField16FieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public bool FreeNoYesField17 {
            get {
                return this.freeNoYesField17Field;
            }
            set {
                this.freeNoYesField17Field = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool FreeNoYesField17Specified {
            get {
                return this.freeNoYesField17FieldSpecified;
            }
            set {
                this.freeNoYesField17FieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public bool FreeNoYesField18 {
            get {
                return this.freeNoYesField18Field;
            }
            set {
                this.freeNoYesField18Field = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool FreeNoYesField18Specified {
            get {
                return this.freeNoYesField18FieldSpecified;
            }
            set {
                this.freeNoYesField18FieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public bool FreeNoYesField19 {
            get {
                return this.freeNoYesField19Field;
            }
            set {
                this.freeNoYesField19Field = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool FreeNoYesField19Specified {
            get {
                return this.freeNoYesField19FieldSpecified;
            }
            set {
                this.freeNoYesField19FieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public bool FreeNoYesField20 {
            get {
                return this.freeNoYesField20Field;
            }
            set {
                this.freeNoYesField20Field = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool FreeNoYesField20Specified {
            get {
                return this.freeNoYesField20FieldSpecified;
            }
            set {
                this.freeNoYesField20FieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string FreeTextField01 {
            get {
                return this.freeTextField01Field;
            }
            set {
                this.freeTextField01Field = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string FreeTextField02 {
            get {
                return this.freeTextField02Field;
            }
            set {
                this.freeTextField02Field = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string FreeTextField03 {
            get {
                return this.freeTextField03Field;
            }
            set {
                this.freeTextField03Field = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string FreeTextField04 {
            get {
                return this.freeTextField04Field;
            }
            set {
                this.freeTextField04Field = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string FreeTextField05 {
            get {
                return this.freeTextField05Field;
            }
            set {
                this.freeTextField05Field = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string FreeTextField06 {
            get {
                return this.freeTextField06Field;
            }
            set {
                this.freeTextField06Field = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string FreeTextField07 {
            get {
                return this.freeTextField07Field;
            }
            set {
                this.freeTextField07Field = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string FreeTextField08 {
            get {
                return this.freeTextField08Field;
            }
            set {
                this.freeTextField08Field = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string FreeTextField09 {
            get {
                return this.freeTextField09Field;
            }
            set {
                this.freeTextField09Field = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string FreeTextField10 {
            get {
                return this.freeTextField10Field;
            }
            set {
                this.freeTextField10Field = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string FreeTextField11 {
            get {
                return this.freeTextField11Field;
            }
            set {
                this.freeTextField11Field = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string FreeTextField12 {
            get {
                return this.freeTextField12Field;
            }
            set {
                this.freeTextField12Field = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string FreeTextField13 {
            get {
                return this.freeTextField13Field;
            }
            set {
                this.freeTextField13Field = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string FreeTextField14 {
            get {
                return this.freeTextField14Field;
            }
            set {
                this.freeTextField14Field = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string FreeTextField15 {
            get {
                return this.freeTextField15Field;
            }
            set {
                this.freeTextField15Field = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string FreeTextField16 {
            get {
                return this.freeTextField16Field;
            }
            set {
                this.freeTextField16Field = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string FreeTextField17 {
            get {
                return this.freeTextField17Field;
            }
            set {
                this.freeTextField17Field = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string FreeTextField18 {
            get {
                return this.freeTextField18Field;
            }
            set {
                this.freeTextField18Field = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string FreeTextField19 {
            get {
                return this.freeTextField19Field;
            }
            set {
                this.freeTextField19Field = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string FreeTextField20 {
            get {
                return this.freeTextField20Field;
            }
            set {
                this.freeTextField20Field = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string FreeTextField21 {
            get {
                return this.freeTextField21Field;
            }
            set {
                this.freeTextField21Field = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string FreeTextField22 {
            get {
                return this.freeTextField22Field;
            }
            set {
                this.freeTextField22Field = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string FreeTextField23 {
            get {
                return this.freeTextField23Field;
            }
            set {
                this.freeTextField23Field = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string FreeTextField24 {
            get {
                return this.freeTextField24Field;
            }
            set {
                this.freeTextField24Field = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string FreeTextField25 {
            get {
                return this.freeTextField25Field;
            }
            set {
                this.freeTextField25Field = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string FreeTextField26 {
            get {
                return this.freeTextField26Field;
            }
            set {
                this.freeTextField26Field = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string FreeTextField27 {
            get {
                return this.freeTextField27Field;
            }
            set {
                this.freeTextField27Field = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string FreeTextField28 {
            get {
                return this.freeTextField28Field;
            }
            set {
                this.freeTextField28Field = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string FreeTextField29 {
            get {
                return this.freeTextField29Field;
            }
            set {
                this.freeTextField29Field = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string FreeTextField30 {
            get {
                return this.freeTextField30Field;
            }
            set {
                this.freeTextField30Field = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string FreeTextField31 {
            get {
                return this.freeTextField31Field;
            }
            set {
                this.freeTextField31Field = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string FreeTextField32 {
            get {
                return this.freeTextField32Field;
            }
            set {
                this.freeTextField32Field = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string FreeTextField33 {
            get {
                return this.freeTextField33Field;
            }
            set {
                this.freeTextField33Field = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string FreeTextField34 {
            get {
                return this.freeTextField34Field;
            }
            set {
                this.freeTextField34Field = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string FreeTextField35 {
            get {
                return this.freeTextField35Field;
            }
            set {
                this.freeTextField35Field = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string FreeTextField36 {
            get {
                return this.freeTextField36Field;
            }
            set {
                this.freeTextField36Field = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string FreeTextField37 {
            get {
                return this.freeTextField37Field;
            }
            set {
                this.freeTextField37Field = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string FreeTextField38 {
            get {
                return this.freeTextField38Field;
            }
            set {
                this.freeTextField38Field = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string FreeTextField39 {
            get {
                return this.freeTextField39Field;
            }
            set {
                this.freeTextField39Field = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string FreeTextField40 {
            get {
                return this.freeTextField40Field;
            }
            set {
                this.freeTextField40Field = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(DataType="integer", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string FreeIntField01 {
            get {
                return this.freeIntField01Field;
            }
            set {
                this.freeIntField01Field = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(DataType="integer", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string FreeIntField02 {
            get {
                return this.freeIntField02Field;
            }
            set {
                this.freeIntField02Field = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(DataType="integer", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string FreeIntField03 {
            get {
                return this.freeIntField03Field;
            }
            set {
                this.freeIntField03Field = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(DataType="integer", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string FreeIntField04 {
            get {
                return this.freeIntField04Field;
            }
            set {
                this.freeIntField04Field = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(DataType="integer", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string FreeIntField05 {
            get {
                return this.freeIntField05Field;
            }
            set {
                this.freeIntField05Field = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(DataType="integer", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string FreeIntField06 {
            get {
                return this.freeIntField06Field;
            }
            set {
                this.freeIntField06Field = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(DataType="integer", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string FreeIntField07 {
            get {
                return this.freeIntField07Field;
            }
            set {
                this.freeIntField07Field = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(DataType="integer", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string FreeIntField08 {
            get {
                return this.freeIntField08Field;
            }
            set {
                this.freeIntField08Field = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(DataType="integer", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string FreeIntField09 {
            get {
                return this.freeIntField09Field;
            }
            set {
                this.freeIntField09Field = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(DataType="integer", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string FreeIntField10 {
            get {
                return this.freeIntField10Field;
            }
            set {
                this.freeIntField10Field = value;
            }
        }
    }
}
