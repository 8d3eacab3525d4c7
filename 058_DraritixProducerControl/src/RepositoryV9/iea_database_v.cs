using System;
using System.CodeDom.Compiler;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Threading;
using System.Xml;
using System.Xml.Serialization;

namespace Draritix.Producer.Control.RepositoryV9 {

[GeneratedCode("Xsd2Code", "3.4.0.38968")]
[Serializable]
[XmlRoot("RepositoryDatabase", Namespace="", IsNullable=false)]
[DesignerCategory("code")]
public class iea_database_v : INotifyPropertyChanged {
    
    [EditorBrowsable(EditorBrowsableState.Never)]
    private List<iea_models_v> modelsField;
    
    [EditorBrowsable(EditorBrowsableState.Never)]
    private List<iea_parameters_v> parametersField;
    
    [EditorBrowsable(EditorBrowsableState.Never)]
    private List<iea_blocks_v> blocksField;
    
    [EditorBrowsable(EditorBrowsableState.Never)]
    private List<iea_hooks_v> hooksField;
    
    [EditorBrowsable(EditorBrowsableState.Never)]
    private List<iea_pending_changes_v> pending_changesField;
    
    [EditorBrowsable(EditorBrowsableState.Never)]
    private List<iea_fields_v> fieldsField;
    
    [EditorBrowsable(EditorBrowsableState.Never)]
    private List<iea_changed_fields_v> changed_fieldsField;
    
    private static XmlSerializer serializer;

    private PropertyChangedEventHandler propertyChanged;

    public iea_database_v() {
        this.changed_fieldsField = new List<iea_changed_fields_v>();
        this.fieldsField = new List<iea_fields_v>();
        this.pending_changesField = new List<iea_pending_changes_v>();
        this.hooksField = new List<iea_hooks_v>();
        this.blocksField = new List<iea_blocks_v>();
        this.parametersField = new List<iea_parameters_v>();
        this.modelsField = new List<iea_models_v>();
    }
    
    [XmlArray(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=0)]
    [XmlArrayItem("model", Form=System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable=false)]
    public List<iea_models_v> models {
        get {
            return this.modelsField;
        }
        set {
            if ((this.modelsField != null)) {
                if ((this.modelsField.Equals(value) != true)) {
                    this.modelsField = value;
                    this.OnPropertyChanged("models");
                }
            }
            else {
                this.modelsField = value;
                this.OnPropertyChanged("models");
            }
        }
    }
    
    [XmlArray(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=1)]
    [XmlArrayItem("parameter", Form=System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable=false)]
    public List<iea_parameters_v> parameters {
        get {
            return this.parametersField;
        }
        set {
            if ((this.parametersField != null)) {
                if ((this.parametersField.Equals(value) != true)) {
                    this.parametersField = value;
                    this.OnPropertyChanged("parameters");
                }
            }
            else {
                this.parametersField = value;
                this.OnPropertyChanged("parameters");
            }
        }
    }
    
    [XmlArray(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=2)]
    [XmlArrayItem("block", Form=System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable=false)]
    public List<iea_blocks_v> blocks {
        get {
            return this.blocksField;
        }
        set {
            if ((this.blocksField != null)) {
                if ((this.blocksField.Equals(value) != true)) {
                    this.blocksField = value;
                    this.OnPropertyChanged("blocks");
                }
            }
            else {
                this.blocksField = value;
                this.OnPropertyChanged("blocks");
            }
        }
    }
    
    [XmlArray(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=3)]
    [XmlArrayItem("hook", Form=System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable=false)]
    public List<iea_hooks_v> hooks {
        get {
            return this.hooksField;
        }
        set {
            if ((this.hooksField != null)) {
                if ((this.hooksField.Equals(value) != true)) {
                    this.hooksField = value;
                    this.OnPropertyChanged("hooks");
                }
            }
            else {
                this.hooksField = value;
                this.OnPropertyChanged("hooks");
            }
        }
    }
    
    [XmlArray(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=4)]
    [XmlArrayItem("pending_change", Form=System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable=false)]
    public List<iea_pending_changes_v> pending_changes {
        get {
            return this.pending_changesField;
        }
        set {
            if ((this.pending_changesField != null)) {
                if ((this.pending_changesField.Equals(value) != true)) {
                    this.pending_changesField = value;
                    this.OnPropertyChanged("pending_changes");
                }
            }
            else {
                this.pending_changesField = value;
                this.OnPropertyChanged("pending_changes");
            }
        }
    }
    
    [XmlArray(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=5)]
    [XmlArrayItem("field", Form=System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable=false)]
    public List<iea_fields_v> fields {
        get {
            return this.fieldsField;
        }
        set {
            if ((this.fieldsField != null)) {
                if ((this.fieldsField.Equals(value) != true)) {
                    this.fieldsField = value;
                    this.OnPropertyChanged("fields");
                }
            }
            else {
                this.fieldsField = value;
                this.OnPropertyChanged("fields");
            }
        }
    }
    
    [XmlArray(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=6)]
    [XmlArrayItem("changed_fields", Form=System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable=false)]
    public List<iea_changed_fields_v> changed_fields {
        get {
            return this.changed_fieldsField;
        }
        set {
            if ((this.changed_fieldsField != null)) {
                if ((this.changed_fieldsField.Equals(value) != true)) {
                    this.changed_fieldsField = value;
                    this.OnPropertyChanged("changed_fields");
                }
            }
            else {
                this.changed_fieldsField = value;
                this.OnPropertyChanged("changed_fields");
            }
        }
    }
    
    private static XmlSerializer Serializer {
        get {
            if ((serializer == null)) {
                serializer = new XmlSerializer(typeof(iea_database_v));
            }
            return serializer;
        }
    }
    
    public event PropertyChangedEventHandler PropertyChanged {
        add {
            PropertyChangedEventHandler handler2;
	        PropertyChangedEventHandler propertyChanged = this.propertyChanged;
	        do {
	            handler2 = propertyChanged;
		        PropertyChangedEventHandler handler3 = (PropertyChangedEventHandler)Delegate.Combine(handler2, value);
		        propertyChanged = Interlocked.CompareExchange(ref this.propertyChanged, handler3, handler2);
	        } while (propertyChanged != handler2);
        }

        remove {
            PropertyChangedEventHandler handler2;
	        PropertyChangedEventHandler propertyChanged = this.propertyChanged;
	        do {
	            handler2 = propertyChanged;
	            PropertyChangedEventHandler handler3 = (PropertyChangedEventHandler)Delegate.Remove(handler2, value);
		        propertyChanged = Interlocked.CompareExchange(ref this.propertyChanged, handler3, handler2);
	        } while (propertyChanged != handler2);
        }
    }
    
    public virtual void OnPropertyChanged(string propertyName) {
        PropertyChangedEventHandler handler = this.propertyChanged;
	    if ((handler != null)) {
		    handler(this, (new PropertyChangedEventArgs(propertyName)));
	    }
    }
    
    public virtual string Serialize() {
        StreamReader streamReader = null;
        MemoryStream memoryStream = null;
        try {
            memoryStream = new MemoryStream();
            Serializer.Serialize(memoryStream, this);
            memoryStream.Seek(0, System.IO.SeekOrigin.Begin);
            streamReader = new System.IO.StreamReader(memoryStream);
            return streamReader.ReadToEnd();
        }
        finally {
            if ((streamReader != null)) {
                streamReader.Dispose();
            }
            if ((memoryStream != null)) {
                memoryStream.Dispose();
            }
        }
    }
    
    public static bool Deserialize(string xml, out iea_database_v obj, out System.Exception exception) {
        exception = null;
        obj = null;
        try {
            obj = Deserialize(xml);
            return true;
        }
        catch (System.Exception e) {
            exception = e;
            return false;
        }
    }
    
    public static bool Deserialize(string xml, out iea_database_v obj) {
        System.Exception exception = null;
        return Deserialize(xml, out obj, out exception);
    }
    
    public static iea_database_v Deserialize(string xml) {
        StringReader stringReader = null;
        try {
            stringReader = new StringReader(xml);
            return ((iea_database_v)(Serializer.Deserialize(XmlReader.Create(stringReader))));
        }
        finally {
            if ((stringReader != null)) {
                stringReader.Dispose();
            }
        }
    }
    
    public virtual bool SaveToFile(string fileName, out System.Exception exception) {
        exception = null;
        try {
            this.SaveToFile(fileName);
            return true;
        }
        catch (System.Exception e) {
            exception = e;
            return false;
        }
    }
    
    public virtual void SaveToFile(string fileName) {
        StreamWriter streamWriter = null;
        try {
            string xmlString = this.Serialize();
            System.IO.FileInfo xmlFile = new System.IO.FileInfo(fileName);
            streamWriter = xmlFile.CreateText();
            streamWriter.WriteLine(xmlString);
            streamWriter.Close();
        }
        finally {
            if ((streamWriter != null)) {
                streamWriter.Dispose();
            }
        }
    }
    
    public static bool LoadFromFile(string fileName, out iea_database_v obj, out System.Exception exception) {
        exception = null;
        obj = null;
        try {
            obj = LoadFromFile(fileName);
            return true;
        }
        catch (System.Exception e) {
            exception = e;
            return false;
        }
    }
    
    public static bool LoadFromFile(string fileName, out iea_database_v obj) {
        System.Exception exception = null;
        return LoadFromFile(fileName, out obj, out exception);
    }
    
    public static iea_database_v LoadFromFile(string fileName) {
        FileStream file = null;
        StreamReader sr = null;
        try {
            file = new FileStream(fileName, FileMode.Open, FileAccess.Read);
            sr = new StreamReader(file);
            string xmlString = sr.ReadToEnd();
            sr.Close();
            file.Close();
            return Deserialize(xmlString);
        }
        finally {
            if ((file != null)) {
                file.Dispose();
            }
            if ((sr != null)) {
                sr.Dispose();
            }
        }
    }
    
    public virtual iea_database_v Clone() {
        return ((iea_database_v)(this.MemberwiseClone()));
    }
}
}
