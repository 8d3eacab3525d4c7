using System.Xml.Serialization;
using Draritix.Basics;

namespace Draritix.Data.Kdbx;

[System.CodeDom.Compiler.GeneratedCodeAttribute("Xsd2Code", "3.4.0.32990")]
[System.SerializableAttribute()]
[System.ComponentModel.DesignerCategoryAttribute("code")]
[System.Xml.Serialization.XmlRootAttribute(Namespace="", IsNullable=true)]
public class EntryHistory {
    
    private System.Collections.Generic.List<EntryHistItem> itemsField;

    private static System.Xml.Serialization.XmlSerializer serializerField;
    
    public EntryHistory() {
        this.itemsField = new System.Collections.Generic.List<EntryHistItem>();
    }
    
    [System.Xml.Serialization.XmlElementAttribute("Entry")]
    public System.Collections.Generic.List<EntryHistItem> Entries
    {
        get {
            return this.itemsField;
        }
        set {
            this.itemsField = value;
        }
    }

    private static System.Xml.Serialization.XmlSerializer serializer {
        get {
            if ((Draritix.Data.Kdbx.EntryHistory.serializerField == null)) {
                Draritix.Data.Kdbx.EntryHistory.serializerField = Draritix.Basics.XmlSerializerUtility.GetSerializer(typeof(Draritix.Data.Kdbx.EntryHistory));
            }
            return Draritix.Data.Kdbx.EntryHistory.serializerField;
        }
    }

    public virtual string Serialize() {
        System.IO.StreamReader reader = null;
        System.IO.MemoryStream memoryStream = null;
        try {
            memoryStream = new System.IO.MemoryStream();
            serializer.Serialize(memoryStream, this);
            memoryStream.Seek(0, System.IO.SeekOrigin.Begin);
            reader = new System.IO.StreamReader(memoryStream);
            return reader.ReadToEnd();
        }
        finally {
            if ((reader != null)) {
                reader.Dispose();
            }
            if ((memoryStream != null)) {
                memoryStream.Dispose();
            }
        }
    }
    
    public static bool Deserialize(string xml, out Draritix.Data.Kdbx.EntryHistory obj, out System.Exception exception) {
        exception = null;
        obj = default(Draritix.Data.Kdbx.EntryHistory);
        try {
            obj = Draritix.Data.Kdbx.EntryHistory.Deserialize(xml);
            return true;
        }
        catch (System.Exception ex) {
            exception = ex;
            return false;
        }
    }
    
    public static bool Deserialize(string xml, out Draritix.Data.Kdbx.EntryHistory obj) {
        System.Exception exception = null;
        return Draritix.Data.Kdbx.EntryHistory.Deserialize(xml, out obj, out exception);
    }
    
    public static Draritix.Data.Kdbx.EntryHistory Deserialize(string xml) {
        System.IO.StringReader stringReader = null;
        try {
            stringReader = new System.IO.StringReader(xml);
            return ((Draritix.Data.Kdbx.EntryHistory)(serializer.Deserialize(System.Xml.XmlReader.Create(stringReader))));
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
        catch (System.Exception ex) {
            exception = ex;
            return false;
        }
    }
    
    public virtual void SaveToFile(string fileName) {
        System.IO.StreamWriter streamWriter = null;
        try {
            string xmlString = this.Serialize();
            System.IO.FileInfo file = new System.IO.FileInfo(fileName);
            streamWriter = file.CreateText();
            streamWriter.WriteLine(xmlString);
            streamWriter.Close();
        }
        finally {
            if ((streamWriter != null)) {
                streamWriter.Dispose();
            }
        }
    }
    
    public static bool LoadFromFile(string fileName, out Draritix.Data.Kdbx.EntryHistory obj, out System.Exception exception) {
        exception = null;
        obj = default(Draritix.Data.Kdbx.EntryHistory);
        try {
            obj = Draritix.Data.Kdbx.EntryHistory.LoadFromFile(fileName);
            return true;
        }
        catch (System.Exception ex) {
            exception = ex;
            return false;
        }
    }
    
    public static bool LoadFromFile(string fileName, out Draritix.Data.Kdbx.EntryHistory obj) {
        System.Exception exception = null;
        return Draritix.Data.Kdbx.EntryHistory.LoadFromFile(fileName, out obj, out exception);
    }
    
    public static Draritix.Data.Kdbx.EntryHistory LoadFromFile(string fileName) {
        System.IO.FileStream file = null;
        System.IO.StreamReader sr = null;
        try {
            file = new System.IO.FileStream(fileName, System.IO.FileMode.Open, System.IO.FileAccess.Read);
            sr = new System.IO.StreamReader(file);
            string xmlString = sr.ReadToEnd();
            sr.Close();
            file.Close();
            return Draritix.Data.Kdbx.EntryHistory.Deserialize(xmlString);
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
    
    public virtual EntryHistory Clone() {
        return ((EntryHistory)(this.MemberwiseClone()));
    }
}
