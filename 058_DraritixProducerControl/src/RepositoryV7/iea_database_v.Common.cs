namespace Draritix.Producer.Control.RepositoryV7
{
  using System.IO;
  using System.Xml;
  using System.Xml.Serialization;

  using System.ComponentModel;

  [System.CodeDom.Compiler.GeneratedCodeAttribute("Xsd2Code", "3.4.0.38968")]
  [System.SerializableAttribute()]
  [System.ComponentModel.DesignerCategoryAttribute("code")]
  [System.Xml.Serialization.XmlRootAttribute("RepositoryDatabase", Namespace="", IsNullable=false)]
  public class iea_database_v : INotifyPropertyChanged
  {

    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
    private System.Collections.Generic.List<iea_models_v> modelsField;

    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
    private System.Collections.Generic.List<iea_parameters_v> parametersField;

    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
    private System.Collections.Generic.List<iea_blocks_v> blocksField;

    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
    private System.Collections.Generic.List<iea_hooks_v> hooksField;

    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
    private System.Collections.Generic.List<iea_pending_changes_v> pending_changesField;

    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
    private System.Collections.Generic.List<iea_fields_v> fieldsField;

    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
    private System.Collections.Generic.List<iea_changed_fields_v> changed_fieldsField;

    public iea_database_v() {
      this.changed_fieldsField = new System.Collections.Generic.List<iea_changed_fields_v>();
      this.fieldsField = new System.Collections.Generic.List<iea_fields_v>();
      this.pending_changesField = new System.Collections.Generic.List<iea_pending_changes_v>();
      this.hooksField = new System.Collections.Generic.List<iea_hooks_v>();
      this.blocksField = new System.Collections.Generic.List<iea_blocks_v>();
      this.parametersField = new System.Collections.Generic.List<iea_parameters_v>();
      this.modelsField = new System.Collections.Generic.List<iea_models_v>();
    }

    [System.Xml.Serialization.XmlArrayAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=0)]
    [System.Xml.Serialization.XmlArrayItemAttribute("model", Form=System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable=false)]
    public System.Collections.Generic.List<iea_models_v> models {
      get {
        return this.modelsField;
      }
      set {
            if ((this.modelsField != null))
            {
               if ((this.modelsField.Equals(value) != true))
               {
                  this.modelsField = value;
                  this.OnPropertyChanged("models");
               }
            }
            else
            {
               this.modelsField = value;
               this.OnPropertyChanged("models");
            }
      }
    }

    [System.Xml.Serialization.XmlArrayAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=1)]
    [System.Xml.Serialization.XmlArrayItemAttribute("parameter", Form=System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable=false)]
    public System.Collections.Generic.List<iea_parameters_v> parameters {
      get {
        return this.parametersField;
      }
      set {
            if ((this.parametersField != null))
            {
               if ((this.parametersField.Equals(value) != true))
               {
                  this.parametersField = value;
                  this.OnPropertyChanged("parameters");
               }
            }
            else
            {
               this.parametersField = value;
               this.OnPropertyChanged("parameters");
            }
      }
    }

    [System.Xml.Serialization.XmlArrayAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=2)]
    [System.Xml.Serialization.XmlArrayItemAttribute("block", Form=System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable=false)]
    public System.Collections.Generic.List<iea_blocks_v> blocks {
      get {
        return this.blocksField;
      }
      set {
            if ((this.blocksField != null))
            {
               if ((this.blocksField.Equals(value) != true))
               {
                  this.blocksField = value;
                  this.OnPropertyChanged("blocks");
               }
            }
            else
            {
               this.blocksField = value;
               this.OnPropertyChanged("blocks");
            }
      }
    }

    [System.Xml.Serialization.XmlArrayAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=3)]
    [System.Xml.Serialization.XmlArrayItemAttribute("hook", Form=System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable=false)]
    public System.Collections.Generic.List<iea_hooks_v> hooks {
      get {
        return this.hooksField;
      }
      set {
            if ((this.hooksField != null))
            {
               if ((this.hooksField.Equals(value) != true))
               {
                  this.hooksField = value;
                  this.OnPropertyChanged("hooks");
               }
            }
            else
            {
               this.hooksField = value;
               this.OnPropertyChanged("hooks");
            }
      }
    }

    [System.Xml.Serialization.XmlArrayAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=4)]
    [System.Xml.Serialization.XmlArrayItemAttribute("pending_change", Form=System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable=false)]
    public System.Collections.Generic.List<iea_pending_changes_v> pending_changes {
      get {
        return this.pending_changesField;
      }
      set {
            if ((this.pending_changesField != null))
            {
               if ((this.pending_changesField.Equals(value) != true))
               {
                  this.pending_changesField = value;
                  this.OnPropertyChanged("pending_changes");
               }
            }
            else
            {
               this.pending_changesField = value;
               this.OnPropertyChanged("pending_changes");
            }
      }
    }

    [System.Xml.Serialization.XmlArrayAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=5)]
    [System.Xml.Serialization.XmlArrayItemAttribute("field", Form=System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable=false)]
    public System.Collections.Generic.List<iea_fields_v> fields {
      get {
        return this.fieldsField;
      }
      set {
            if ((this.fieldsField != null))
            {
               if ((this.fieldsField.Equals(value) != true))
               {
                  this.fieldsField = value;
                  this.OnPropertyChanged("fields");
               }
            }
            else
            {
               this.fieldsField = value;
               this.OnPropertyChanged("fields");
            }
      }
    }

    [System.Xml.Serialization.XmlArrayAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=6)]
    [System.Xml.Serialization.XmlArrayItemAttribute("changed_fields", Form=System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable=false)]
    public System.Collections.Generic.List<iea_changed_fields_v> changed_fields {
      get {
        return this.changed_fieldsField;
      }
      set {
            if ((this.changed_fieldsField != null))
            {
               if ((this.changed_fieldsField.Equals(value) != true))
               {
                  this.changed_fieldsField = value;
                  this.OnPropertyChanged("changed_fields");
               }
            }
            else
            {
               this.changed_fieldsField = value;
               this.OnPropertyChanged("changed_fields");
            }
      }
    }

    private static System.Xml.Serialization.XmlSerializer serializer;

    private static System.Xml.Serialization.XmlSerializer Serializer {
      get { if ((iea_database_v.serializer == null))
        {
            iea_database_v.serializer = new System.Xml.Serialization.XmlSerializer(typeof(iea_database_v));
        }
        return iea_database_v.serializer; }
    }

    public event PropertyChangedEventHandler PropertyChanged;

    public virtual void OnPropertyChanged(string propertyName)
    {
       PropertyChangedEventHandler handler = this.PropertyChanged;
       if (handler != null) handler(this, new PropertyChangedEventArgs(propertyName));
    }

    /// <summary>
    /// Serializes current iea_database_v object into an XML document
    /// </summary>
    /// <returns>string XML value</returns>
    public virtual string Serialize() {
       using (MemoryStream memoryStream = new MemoryStream())
       {
          iea_database_v.Serializer.Serialize(memoryStream, this);
          memoryStream.Seek(0, SeekOrigin.Begin);
          using (StreamReader reader = new StreamReader(memoryStream))
          {
             return reader.ReadToEnd();
          }
       }
    }

    public static bool Deserialize(string xml, out iea_database_v obj, out System.Exception exception) {
       exception = null;
       obj = null;
       try {
          obj = iea_database_v.Deserialize(xml);
          return true;
       }
       catch (System.Exception ex) {
          exception = ex;
          return false;
       }
    }

    public static bool Deserialize(string xml,out iea_database_v obj) {
       System.Exception exception = null;
       return iea_database_v.Deserialize(xml, out obj, out exception);
    }

    public static iea_database_v Deserialize(string xml) {
       using (StringReader sr = new StringReader(xml))
       {
          return ((iea_database_v)(iea_database_v.Serializer.Deserialize(XmlReader.Create(sr))));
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
      string xmlString = this.Serialize();
      using (StreamWriter sw = new FileInfo(fileName).CreateText())
      {
         sw.WriteLine(xmlString);
         sw.Close();
      }
    }

    public static bool LoadFromFile(string fileName, out iea_database_v obj, out System.Exception exception) {
       exception = null;
       obj = null;
       try {
          obj = iea_database_v.LoadFromFile(fileName);
          return true;
       }
       catch (System.Exception e) {
          exception = e;
          return false;
       }
    }

    public static bool LoadFromFile(string fileName,out iea_database_v obj) {
       System.Exception exception = null;
       return iea_database_v.LoadFromFile(fileName, out obj, out exception);
    }

    public static iea_database_v LoadFromFile(string fileName) {
      using (FileStream file = new FileStream(fileName, FileMode.Open, FileAccess.Read))
      {
        using (StreamReader sr = new StreamReader(file)) {
         string xml = sr.ReadToEnd();
         sr.Close();
         file.Close();
         return iea_database_v.Deserialize(xml);
        }
      }
    }

    public virtual iea_database_v Clone() {
      return ((iea_database_v)(this.MemberwiseClone()));
    }
  }
}
