using System;
using System.Linq;
using System.IO;
using System.ComponentModel;
using System.Xml;
using System.Xml.Serialization;
using System.CodeDom.Compiler;
using System.Xml.Schema;

namespace Draritix.Producer.Control.RepositoryV11
{
    /// <summary>
    ///    iea_pending_changes_v
    /// </summary>
    [GeneratedCodeAttribute("Xsd2Code", "3.4.0.38968")]
    [SerializableAttribute()]
    [DesignerCategoryAttribute("code")]
    [XmlRootAttribute(Namespace="", IsNullable=true)]
    public class iea_pending_changes_v : System.ComponentModel.INotifyPropertyChanged
    {

        [EditorBrowsable(EditorBrowsableState.Never)]
        private long pce_idField;

        [EditorBrowsable(EditorBrowsableState.Never)]
        private long pce_seqField;

        [EditorBrowsable(EditorBrowsableState.Never)]
        private long blk_idField;

        [EditorBrowsable(EditorBrowsableState.Never)]
        private string pce_pk_valueField;

        [EditorBrowsable(EditorBrowsableState.Never)]
        private System.Nullable<long> pce_transaction_last_updatedField;

        [EditorBrowsable(EditorBrowsableState.Never)]
        private bool pce_transaction_last_updatedFieldSpecified;

        [EditorBrowsable(EditorBrowsableState.Never)]
        private iea_pending_changes_vPce_action pce_actionField;

        [EditorBrowsable(EditorBrowsableState.Never)]
        private System.DateTime pce_first_date_of_changeField;

        [EditorBrowsable(EditorBrowsableState.Never)]
        private string pce_first_changed_byField;

        [EditorBrowsable(EditorBrowsableState.Never)]
        private string pce_first_changed_onField;

        [EditorBrowsable(EditorBrowsableState.Never)]
        private System.DateTime pce_last_date_of_changeField;

        [EditorBrowsable(EditorBrowsableState.Never)]
        private string pce_last_changed_byField;

        [EditorBrowsable(EditorBrowsableState.Never)]
        private string pce_last_changed_onField;

        private static System.Xml.Serialization.XmlSerializer serializer;

        /// <summary>
        /// Initializes a new instance of the iea_pending_changes_v class.
        /// </summary>
        public iea_pending_changes_v()
        {
        }

        [XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=0)]
        public long pce_id {
            get {
                return this.pce_idField;
            }
            set {
                if ((this.pce_idField.Equals(value) != true)) {
                    this.pce_idField = value;
                    this.OnPropertyChanged("pce_id");
                }
            }
        }

        [XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=1)]
        public long pce_seq {
            get {
                return this.pce_seqField;
            }
            set {
                if ((this.pce_seqField.Equals(value) != true)) {
                    this.pce_seqField = value;
                    this.OnPropertyChanged("pce_seq");
                }
            }
        }

        [XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=2)]
        public long blk_id {
            get {
                return this.blk_idField;
            }
            set {
                if ((this.blk_idField.Equals(value) != true)) {
                    this.blk_idField = value;
                    this.OnPropertyChanged("blk_id");
                }
            }
        }

        [XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable=true, Order=3)]
        public string pce_pk_value {
            get {
                return this.pce_pk_valueField;
            }
            set {
                if ((this.pce_pk_valueField != null)) {
                    if ((this.pce_pk_valueField.Equals(value) != true)) {
                        this.pce_pk_valueField = value;
                        this.OnPropertyChanged("pce_pk_value");
                    }
                }
                else {
                    this.pce_pk_valueField = value;
                    this.OnPropertyChanged("pce_pk_value");
                }
            }
        }

        [XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable=true, Order=4)]
        public System.Nullable<long> pce_transaction_last_updated {
            get {
                return this.pce_transaction_last_updatedField;
            }
            set {
                if ((this.pce_transaction_last_updatedField.HasValue == true)) {
                    if ((this.pce_transaction_last_updatedField.Equals(value) != true)) {
                        this.pce_transaction_last_updatedField = value;
                        this.OnPropertyChanged("pce_transaction_last_updated");
                    }
                }
                else {
                    this.pce_transaction_last_updatedField = value;
                    this.OnPropertyChanged("pce_transaction_last_updated");
                }
            }
        }

        [XmlIgnoreAttribute()]
        public bool pce_transaction_last_updatedSpecified {
            get {
                return this.pce_transaction_last_updatedField.HasValue;
            }
            set {
                if ((this.pce_transaction_last_updatedFieldSpecified.Equals(value) != true)) {
                    this.pce_transaction_last_updatedFieldSpecified = value;
                    this.OnPropertyChanged("pce_transaction_last_updatedSpecified");
                }
            }
        }

        [XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=5)]
        public iea_pending_changes_vPce_action pce_action {
            get {
                return this.pce_actionField;
            }
            set {
                if ((this.pce_actionField.Equals(value) != true)) {
                    this.pce_actionField = value;
                    this.OnPropertyChanged("pce_action");
                }
            }
        }

        [XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=6)]
        public System.DateTime pce_first_date_of_change {
            get {
                return this.pce_first_date_of_changeField;
            }
            set {
                if ((this.pce_first_date_of_changeField.Equals(value) != true)) {
                    this.pce_first_date_of_changeField = value;
                    this.OnPropertyChanged("pce_first_date_of_change");
                }
            }
        }

        [XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable=true, Order=7)]
        public string pce_first_changed_by {
            get {
                return this.pce_first_changed_byField;
            }
            set {
                if ((this.pce_first_changed_byField != null)) {
                    if ((this.pce_first_changed_byField.Equals(value) != true)) {
                        this.pce_first_changed_byField = value;
                        this.OnPropertyChanged("pce_first_changed_by");
                    }
                }
                else {
                    this.pce_first_changed_byField = value;
                    this.OnPropertyChanged("pce_first_changed_by");
                }
            }
        }

        [XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable=true, Order=8)]
        public string pce_first_changed_on {
            get {
                return this.pce_first_changed_onField;
            }
            set {
                if ((this.pce_first_changed_onField != null)) {
                    if ((this.pce_first_changed_onField.Equals(value) != true)) {
                        this.pce_first_changed_onField = value;
                        this.OnPropertyChanged("pce_first_changed_on");
                    }
                }
                else {
                    this.pce_first_changed_onField = value;
                    this.OnPropertyChanged("pce_first_changed_on");
                }
            }
        }

        [XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=9)]
        public System.DateTime pce_last_date_of_change {
            get {
                return this.pce_last_date_of_changeField;
            }
            set {
                if ((this.pce_last_date_of_changeField.Equals(value) != true)) {
                    this.pce_last_date_of_changeField = value;
                    this.OnPropertyChanged("pce_last_date_of_change");
                }
            }
        }

        [XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable=true, Order=10)]
        public string pce_last_changed_by {
            get {
                return this.pce_last_changed_byField;
            }
            set {
                if ((this.pce_last_changed_byField != null)) {
                    if ((this.pce_last_changed_byField.Equals(value) != true)) {
                        this.pce_last_changed_byField = value;
                        this.OnPropertyChanged("pce_last_changed_by");
                    }
                }
                else {
                    this.pce_last_changed_byField = value;
                    this.OnPropertyChanged("pce_last_changed_by");
                }
            }
        }

        [XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable=true, Order=11)]
        public string pce_last_changed_on {
            get {
                return this.pce_last_changed_onField;
            }
            set {
                if ((this.pce_last_changed_onField != null)) {
                    if ((this.pce_last_changed_onField.Equals(value) != true)) {
                        this.pce_last_changed_onField = value;
                        this.OnPropertyChanged("pce_last_changed_on");
                    }
                }
                else {
                    this.pce_last_changed_onField = value;
                    this.OnPropertyChanged("pce_last_changed_on");
                }
            }
        }

        private static System.Xml.Serialization.XmlSerializer Serializer {
            get {
                if ((serializer == null)) {
                    serializer = new System.Xml.Serialization.XmlSerializer(typeof(iea_pending_changes_v));
                }
                return serializer;
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Raises the PropertyChanged event.
        /// </summary>
        /// <param name="propertyName">A System.String that contains the name of the property that changed.</param>
        public virtual void OnPropertyChanged(String propertyName)
        {
            PropertyChangedEventHandler handler = PropertyChanged;

            if (handler != null)
            { handler(this, new PropertyChangedEventArgs(propertyName)); }
        }

        /// <summary>
        /// Serializes current iea_pending_changes_v object into an XML string
        /// </summary>
        /// <returns>string XML value</returns>
        public virtual string Serialize()
        {
            StreamReader streamReader = null;
            MemoryStream memoryStream = null;
            try
            {
                memoryStream = new MemoryStream();
                Serializer.Serialize(memoryStream, this);
                memoryStream.Seek(0, SeekOrigin.Begin);
                streamReader = new StreamReader(memoryStream);
                return streamReader.ReadToEnd();
            }
            finally
            {
                if ((streamReader != null))
                {
                    streamReader.Dispose();
                }
                if ((memoryStream != null))
                {
                    memoryStream.Dispose();
                }
            }
        }

        /// <summary>
        /// Deserializes workflow markup into an iea_pending_changes_v object
        /// </summary>
        /// <param name="xml">string workflow markup to deserialize</param>
        /// <param name="obj">Output iea_pending_changes_v object</param>
        /// <param name="exception">output Exception value if deserialize failed</param>
        /// <returns>true if this XmlSerializer can deserialize the object; otherwise, false</returns>
        public static bool Deserialize(string xml, out iea_pending_changes_v obj, out System.Exception exception)
        {
            exception = null;
            obj = null;
            try
            {
                obj = Deserialize(xml);
                return true;
            }
            catch (System.Exception ex)
            {
                exception = ex;
                return false;
            }
        }

        public static bool Deserialize(string xml, out iea_pending_changes_v obj)
        {
            System.Exception exception = null;
            return Deserialize(xml, out obj, out exception);
        }

        public static iea_pending_changes_v Deserialize(string xml)
        {
            StringReader stringReader = null;
            try
            {
                stringReader = new StringReader(xml);
                return ((iea_pending_changes_v)(Serializer.Deserialize(XmlReader.Create(stringReader))));
            }
            finally
            {
                if ((stringReader != null))
                {
                    stringReader.Dispose();
                }
            }
        }

        /// <summary>
        /// Serializes current iea_pending_changes_v object into file
        /// </summary>
        /// <param name="fileName">full path of outupt xml file</param>
        /// <param name="exception">output Exception value if failed</param>
        /// <returns>true if can serialize and save into file; otherwise, false</returns>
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
            StreamWriter streamWriter = null;
            try
            {
                string xmlString = Serialize();
                FileInfo xmlFile = new FileInfo(fileName);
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

        /// <summary>
        /// Deserializes xml markup from file into an iea_pending_changes_v object
        /// </summary>
        /// <param name="fileName">string xml file to load and deserialize</param>
        /// <param name="obj">Output iea_pending_changes_v object</param>
        /// <param name="exception">output Exception value if deserialize failed</param>
        /// <returns>true if this XmlSerializer can deserialize the object; otherwise, false</returns>
        public static bool LoadFromFile(string fileName, out iea_pending_changes_v obj, out System.Exception exception)
        {
            exception = null;
            obj = null;
            try
            {
                obj = LoadFromFile(fileName);
                return true;
            }
            catch (System.Exception ex)
            {
                exception = ex;
                return false;
            }
        }

        public static bool LoadFromFile(string fileName, out iea_pending_changes_v obj)
        {
            System.Exception exception = null;
            return LoadFromFile(fileName, out obj, out exception);
        }

        public static iea_pending_changes_v LoadFromFile(string fileName)
        {
            FileStream file = null;
            StreamReader sr = null;
            try
            {
                file = new FileStream(fileName, FileMode.Open, FileAccess.Read);
                sr = new StreamReader(file);
                string xmlString = sr.ReadToEnd();
                sr.Close();
                file.Close();
                return Deserialize(xmlString);
            }
            finally
            {
                if ((file != null))
                {
                    file.Dispose();
                }
                if ((sr != null))
                {
                    sr.Dispose();
                }
            }
        }

        /// <summary>
        /// create a copy of this iea_pending_changes_v object
        /// </summary>
        /// <returns>return a copy of current iea_pending_changes_v object</returns>
        public virtual iea_pending_changes_v Clone()
        {
            return ((iea_pending_changes_v)(this.MemberwiseClone()));
        }
    }
}
