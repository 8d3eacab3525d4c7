namespace Draritix.Producer.Control
{
    using System.Xml.Serialization;
    using System;
    using System.Diagnostics;
    using System.ComponentModel;
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("Xsd2Code", "3.4.0.38968")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlRootAttribute(Namespace="", IsNullable=true)]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [global::System.Diagnostics.DebuggerStepThroughAttribute()]
    public class iea_parameters_v : INotifyPropertyChanged
    {
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Never)]
        private long prr_idField;

        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Never)]
        private long mdl_idField;

        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Never)]
        private string prr_codeField;

        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Never)]
        private string prr_descriptionField;

        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Never)]
        private string prr_default_valueField;

        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Never)]
        private string prr_current_valueField;

        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Never)]
        private string prr_list_sourceField;

        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Never)]
        private string prr_list_code_fieldField;

        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Never)]
        private string prr_list_value_fieldField;

        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Never)]
        private string prr_list_sort_expressionField;

        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Never)]
        private bool prr_display_flagField;

        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Never)]
        private System.Nullable<long> prr_sorting_orderField;

        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Never)]
        private bool prr_sorting_orderFieldSpecified;

        private static System.Xml.Serialization.XmlSerializer serializer;

        private System.ComponentModel.PropertyChangedEventHandler SystemComponentModelPropertyChangedEventHandlerField;


        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public long prr_id {
            get {
                return this.prr_idField;
            }
            set {
                if ((this.prr_idField.Equals(value) != true)) {
                    this.prr_idField = value;
                    this.OnPropertyChanged("prr_id");
                }
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public long mdl_id {
            get {
                return this.mdl_idField;
            }
            set {
                if ((this.mdl_idField.Equals(value) != true)) {
                    this.mdl_idField = value;
                    this.OnPropertyChanged("mdl_id");
                }
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string prr_code {
            get {
                return this.prr_codeField;
            }
            set {
                if ((this.prr_codeField != null)) {
                    if ((this.prr_codeField.Equals(value) != true)) {
                        this.prr_codeField = value;
                        this.OnPropertyChanged("prr_code");
                    }
                }
                else {
                    this.prr_codeField = value;
                    this.OnPropertyChanged("prr_code");
                }
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable=true)]
        public string prr_description {
            get {
                return this.prr_descriptionField;
            }
            set {
                if ((this.prr_descriptionField != null)) {
                    if ((this.prr_descriptionField.Equals(value) != true)) {
                        this.prr_descriptionField = value;
                        this.OnPropertyChanged("prr_description");
                    }
                }
                else {
                    this.prr_descriptionField = value;
                    this.OnPropertyChanged("prr_description");
                }
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable=true)]
        public string prr_default_value {
            get {
                return this.prr_default_valueField;
            }
            set {
                if ((this.prr_default_valueField != null)) {
                    if ((this.prr_default_valueField.Equals(value) != true)) {
                        this.prr_default_valueField = value;
                        this.OnPropertyChanged("prr_default_value");
                    }
                }
                else {
                    this.prr_default_valueField = value;
                    this.OnPropertyChanged("prr_default_value");
                }
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable=true)]
        public string prr_current_value {
            get {
                return this.prr_current_valueField;
            }
            set {
                if ((this.prr_current_valueField != null)) {
                    if ((this.prr_current_valueField.Equals(value) != true)) {
                        this.prr_current_valueField = value;
                        this.OnPropertyChanged("prr_current_value");
                    }
                }
                else {
                    this.prr_current_valueField = value;
                    this.OnPropertyChanged("prr_current_value");
                }
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable=true)]
        public string prr_list_source {
            get {
                return this.prr_list_sourceField;
            }
            set {
                if ((this.prr_list_sourceField != null)) {
                    if ((this.prr_list_sourceField.Equals(value) != true)) {
                        this.prr_list_sourceField = value;
                        this.OnPropertyChanged("prr_list_source");
                    }
                }
                else {
                    this.prr_list_sourceField = value;
                    this.OnPropertyChanged("prr_list_source");
                }
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable=true)]
        public string prr_list_code_field {
            get {
                return this.prr_list_code_fieldField;
            }
            set {
                if ((this.prr_list_code_fieldField != null)) {
                    if ((this.prr_list_code_fieldField.Equals(value) != true)) {
                        this.prr_list_code_fieldField = value;
                        this.OnPropertyChanged("prr_list_code_field");
                    }
                }
                else {
                    this.prr_list_code_fieldField = value;
                    this.OnPropertyChanged("prr_list_code_field");
                }
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable=true)]
        public string prr_list_value_field {
            get {
                return this.prr_list_value_fieldField;
            }
            set {
                if ((this.prr_list_value_fieldField != null)) {
                    if ((this.prr_list_value_fieldField.Equals(value) != true)) {
                        this.prr_list_value_fieldField = value;
                        this.OnPropertyChanged("prr_list_value_field");
                    }
                }
                else {
                    this.prr_list_value_fieldField = value;
                    this.OnPropertyChanged("prr_list_value_field");
                }
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable=true)]
        public string prr_list_sort_expression {
            get {
                return this.prr_list_sort_expressionField;
            }
            set {
                if ((this.prr_list_sort_expressionField != null)) {
                    if ((this.prr_list_sort_expressionField.Equals(value) != true)) {
                        this.prr_list_sort_expressionField = value;
                        this.OnPropertyChanged("prr_list_sort_expression");
                    }
                }
                else {
                    this.prr_list_sort_expressionField = value;
                    this.OnPropertyChanged("prr_list_sort_expression");
                }
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public bool prr_display_flag {
            get {
                return this.prr_display_flagField;
            }
            set {
                if ((this.prr_display_flagField.Equals(value) != true)) {
                    this.prr_display_flagField = value;
                    this.OnPropertyChanged("prr_display_flag");
                }
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable=true)]
        public System.Nullable<long> prr_sorting_order {
            get {
                return this.prr_sorting_orderField;
            }
            set {
                if ((this.prr_sorting_orderField.HasValue == true)) {
                    if ((this.prr_sorting_orderField.Equals(value) != true)) {
                        this.prr_sorting_orderField = value;
                        this.OnPropertyChanged("prr_sorting_order");
                    }
                }
                else {
                    this.prr_sorting_orderField = value;
                    this.OnPropertyChanged("prr_sorting_order");
                }
            }
        }

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool prr_sorting_orderSpecified {
            get {
                return this.prr_sorting_orderFieldSpecified;
            }
            set {
                if ((this.prr_sorting_orderFieldSpecified.Equals(value) != true)) {
                    this.prr_sorting_orderFieldSpecified = value;
                    this.OnPropertyChanged("prr_sorting_orderSpecified");
                }
            }
        }


        private static System.Xml.Serialization.XmlSerializer Serializer {
            get {
                if ((serializer == null)) {
                    serializer = new System.Xml.Serialization.XmlSerializer(typeof(iea_parameters_v));
                }
                return serializer;
            }
        }


        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged
        {
            add
            {
                System.ComponentModel.PropertyChangedEventHandler handler = SystemComponentModelPropertyChangedEventHandlerField;
                System.ComponentModel.PropertyChangedEventHandler compared;
                do
                {
                    compared = handler;
                    System.ComponentModel.PropertyChangedEventHandler combined =  ((System.ComponentModel.PropertyChangedEventHandler)(System.Delegate.Combine(compared, value)));
                    handler = System.Threading.Interlocked.CompareExchange<System.ComponentModel.PropertyChangedEventHandler>(ref SystemComponentModelPropertyChangedEventHandlerField, combined, compared);
                }
                while ((handler != compared));
            }
            remove
            {
                System.ComponentModel.PropertyChangedEventHandler handler = SystemComponentModelPropertyChangedEventHandlerField;
                System.ComponentModel.PropertyChangedEventHandler compared;
                do
                {
                    compared = handler;
                    System.ComponentModel.PropertyChangedEventHandler removed =  ((System.ComponentModel.PropertyChangedEventHandler)(System.Delegate.Remove(compared, value)));
                    handler = System.Threading.Interlocked.CompareExchange<System.ComponentModel.PropertyChangedEventHandler>(ref SystemComponentModelPropertyChangedEventHandlerField, removed, compared);
                }
                while ((handler != compared));
            }
        }

        /// <remarks>The where clause of the parameter's list of values and whether a value is required, which the add-in's
        /// parameter editor, parameter form and model repository read and write.</remarks>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string prr_list_where_clause { get; set; }

        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public bool prr_mandatory_flag { get; set; }

        public virtual void OnPropertyChanged(string info)
        {
            System.ComponentModel.PropertyChangedEventHandler handler = SystemComponentModelPropertyChangedEventHandlerField;
            if ((handler != null)) {
                handler(this, new PropertyChangedEventArgs(info));
            }
        }

        public virtual string Serialize()
        {
            System.IO.StreamReader reader = null;
            System.IO.MemoryStream memoryStream = null;
            try
            {
                memoryStream = new System.IO.MemoryStream();
                Serializer.Serialize(memoryStream, this);
                long seek = memoryStream.Seek(0, System.IO.SeekOrigin.Begin);
                reader = new System.IO.StreamReader(memoryStream);
                return reader.ReadToEnd();
            }
            finally
            {
                if ((reader != null))
                {
                    reader.Dispose();
                }
                if ((memoryStream != null))
                {
                    memoryStream.Dispose();
                }
            }
        }

        public static bool Deserialize(string xml, out iea_parameters_v obj, out System.Exception exception)
        {
            exception = null;
            obj = null;
            try
            {
                obj = Deserialize(xml);
                return true;
            }
            catch (System.Exception e)
            {
                exception = e;
                return false;
            }
        }

        public static bool Deserialize(string xml, out iea_parameters_v obj)
        {
            System.Exception exception = null;
            return Deserialize(xml, out obj, out exception);
        }

        public static iea_parameters_v Deserialize(string xml)
        {
            System.IO.StringReader stringReader = null;
            try
            {
                stringReader = new System.IO.StringReader(xml);
                return ((iea_parameters_v)(Serializer.Deserialize(System.Xml.XmlReader.Create(stringReader))));
            }
            finally
            {
                if ((stringReader != null))
                {
                    stringReader.Dispose();
                }
            }
        }

        public virtual bool SaveToFile(string fileName, out System.Exception exception)
        {
            exception = null;
            try
            {
                SaveToFile(fileName);
                return true;
            }
            catch (System.Exception e)
            {
                exception = e;
                return false;
            }
        }

        public virtual void SaveToFile(string fileName)
        {
            System.IO.StreamWriter streamWriter = null;
            try
            {
                string xmlString = this.Serialize();
                System.IO.FileInfo xmlFile = new System.IO.FileInfo(fileName);
                streamWriter = xmlFile.CreateText();
                streamWriter.WriteLine(xmlString);
                streamWriter.Close();
            }
            finally
            {
                if ((streamWriter != null))
                {
                    streamWriter.Dispose();
                }
            }
        }

        public static bool LoadFromFile(string fileName, out iea_parameters_v obj, out System.Exception exception)
        {
            exception = null;
            obj = null;
            try
            {
                obj = LoadFromFile(fileName);
                return true;
            }
            catch (System.Exception e)
            {
                exception = e;
                return false;
            }
        }

        public static bool LoadFromFile(string fileName, out iea_parameters_v obj)
        {
            System.Exception exception = null;
            return LoadFromFile(fileName, out obj, out exception);
        }

        public static iea_parameters_v LoadFromFile(string fileName)
        {
            System.IO.FileStream file = null;
            System.IO.StreamReader targetStream = null;
            try
            {
                file = new System.IO.FileStream(fileName, System.IO.FileMode.Open, System.IO.FileAccess.Read);
                targetStream = new System.IO.StreamReader(file);
                string xmlString = targetStream.ReadToEnd();
                targetStream.Close();
                file.Close();
                return Deserialize(xmlString);
            }
            finally
            {
                if ((file != null))
                {
                    file.Dispose();
                }
                if ((targetStream != null))
                {
                    targetStream.Dispose();
                }
            }
        }

        public virtual iea_parameters_v Clone()
        {
            return ((iea_parameters_v)(this.MemberwiseClone()));
        }
    }
}
