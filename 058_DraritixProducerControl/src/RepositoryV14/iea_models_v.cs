#pragma warning disable 1591

namespace Draritix.Producer.Control.RepositoryV14 {
    using System.Xml.Serialization;

    [System.SerializableAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("Xsd2Code", "3.4.0.32990")]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlRootAttribute(Namespace="", IsNullable=true)]
    public class iea_models_v : object, System.ComponentModel.INotifyPropertyChanged {
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public long mdl_id {
            get {
                return this.mdlIdField;
            }
            set {
                if ((this.mdlIdField.Equals(value) != true)) {
                    this.mdlIdField = value;
                    this.OnPropertyChanged("mdl_id");
                }
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string mdl_code {
            get {
                return this.mdlCodeField;
            }
            set {
                if ((this.mdlCodeField != null)) {
                    if ((this.mdlCodeField.Equals(value) != true)) {
                        this.mdlCodeField = value;
                        this.OnPropertyChanged("mdl_code");
                    }
                }
                else {
                    this.mdlCodeField = value;
                    this.OnPropertyChanged("mdl_code");
                }
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string mdl_name {
            get {
                return this.mdlNameField;
            }
            set {
                if ((this.mdlNameField != null)) {
                    if ((this.mdlNameField.Equals(value) != true)) {
                        this.mdlNameField = value;
                        this.OnPropertyChanged("mdl_name");
                    }
                }
                else {
                    this.mdlNameField = value;
                    this.OnPropertyChanged("mdl_name");
                }
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable=true)]
        public string mdl_version {
            get {
                return this.mdlVersionField;
            }
            set {
                if ((this.mdlVersionField != null)) {
                    if ((this.mdlVersionField.Equals(value) != true)) {
                        this.mdlVersionField = value;
                        this.OnPropertyChanged("mdl_version");
                    }
                }
                else {
                    this.mdlVersionField = value;
                    this.OnPropertyChanged("mdl_version");
                }
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable=true)]
        public string mdl_description {
            get {
                return this.mdlDescriptionField;
            }
            set {
                if ((this.mdlDescriptionField != null)) {
                    if ((this.mdlDescriptionField.Equals(value) != true)) {
                        this.mdlDescriptionField = value;
                        this.OnPropertyChanged("mdl_description");
                    }
                }
                else {
                    this.mdlDescriptionField = value;
                    this.OnPropertyChanged("mdl_description");
                }
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable=true)]
        public string mdl_copyright {
            get {
                return this.mdlCopyrightField;
            }
            set {
                if ((this.mdlCopyrightField != null)) {
                    if ((this.mdlCopyrightField.Equals(value) != true)) {
                        this.mdlCopyrightField = value;
                        this.OnPropertyChanged("mdl_copyright");
                    }
                }
                else {
                    this.mdlCopyrightField = value;
                    this.OnPropertyChanged("mdl_copyright");
                }
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable=true)]
        public string mdl_comment {
            get {
                return this.mdlCommentField;
            }
            set {
                if ((this.mdlCommentField != null)) {
                    if ((this.mdlCommentField.Equals(value) != true)) {
                        this.mdlCommentField = value;
                        this.OnPropertyChanged("mdl_comment");
                    }
                }
                else {
                    this.mdlCommentField = value;
                    this.OnPropertyChanged("mdl_comment");
                }
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable=true)]
        public string mdl_company {
            get {
                return this.mdlCompanyField;
            }
            set {
                if ((this.mdlCompanyField != null)) {
                    if ((this.mdlCompanyField.Equals(value) != true)) {
                        this.mdlCompanyField = value;
                        this.OnPropertyChanged("mdl_company");
                    }
                }
                else {
                    this.mdlCompanyField = value;
                    this.OnPropertyChanged("mdl_company");
                }
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable=true)]
        public string mdl_author {
            get {
                return this.mdlAuthorField;
            }
            set {
                if ((this.mdlAuthorField != null)) {
                    if ((this.mdlAuthorField.Equals(value) != true)) {
                        this.mdlAuthorField = value;
                        this.OnPropertyChanged("mdl_author");
                    }
                }
                else {
                    this.mdlAuthorField = value;
                    this.OnPropertyChanged("mdl_author");
                }
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string mdl_password_access {
            get {
                return this.mdlPasswordAccessField;
            }
            set {
                if ((this.mdlPasswordAccessField != null)) {
                    if ((this.mdlPasswordAccessField.Equals(value) != true)) {
                        this.mdlPasswordAccessField = value;
                        this.OnPropertyChanged("mdl_password_access");
                    }
                }
                else {
                    this.mdlPasswordAccessField = value;
                    this.OnPropertyChanged("mdl_password_access");
                }
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable=true)]
        public string mdl_instructions {
            get {
                return this.mdlInstructionsField;
            }
            set {
                if ((this.mdlInstructionsField != null)) {
                    if ((this.mdlInstructionsField.Equals(value) != true)) {
                        this.mdlInstructionsField = value;
                        this.OnPropertyChanged("mdl_instructions");
                    }
                }
                else {
                    this.mdlInstructionsField = value;
                    this.OnPropertyChanged("mdl_instructions");
                }
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable=true)]
        public string mdl_password_edit_model {
            get {
                return this.mdlPasswordEditModelField;
            }
            set {
                if ((this.mdlPasswordEditModelField != null)) {
                    if ((this.mdlPasswordEditModelField.Equals(value) != true)) {
                        this.mdlPasswordEditModelField = value;
                        this.OnPropertyChanged("mdl_password_edit_model");
                    }
                }
                else {
                    this.mdlPasswordEditModelField = value;
                    this.OnPropertyChanged("mdl_password_edit_model");
                }
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public bool mdl_allow_changes_outside_blocks_flag {
            get {
                return this.mdlAllowChangesOutsideBlocksFlagField;
            }
            set {
                if ((this.mdlAllowChangesOutsideBlocksFlagField.Equals(value) != true)) {
                    this.mdlAllowChangesOutsideBlocksFlagField = value;
                    this.OnPropertyChanged("mdl_allow_changes_outside_blocks_flag");
                }
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable=true)]
        public System.Nullable<System.DateTime> mdl_date_last_downloaded {
            get {
                return this.mdlDateLastDownloadedField;
            }
            set {
                if ((this.mdlDateLastDownloadedField.HasValue == true)) {
                    if ((this.mdlDateLastDownloadedField.Equals(value) != true)) {
                        this.mdlDateLastDownloadedField = value;
                        this.OnPropertyChanged("mdl_date_last_downloaded");
                    }
                }
                else {
                    this.mdlDateLastDownloadedField = value;
                    this.OnPropertyChanged("mdl_date_last_downloaded");
                }
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool mdl_date_last_downloadedSpecified {
            get {
                return this.mdlDateLastDownloadedField.HasValue;
            }
            set {
                if ((this.mdlDateLastDownloadedSpecifiedField.Equals(value) != true)) {
                    this.mdlDateLastDownloadedSpecifiedField = value;
                    this.OnPropertyChanged("mdl_date_last_downloadedSpecified");
                }
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable=true)]
        public System.Nullable<System.DateTime> mdl_date_last_uploaded {
            get {
                return this.mdlDateLastUploadedField;
            }
            set {
                if ((this.mdlDateLastUploadedField.HasValue == true)) {
                    if ((this.mdlDateLastUploadedField.Equals(value) != true)) {
                        this.mdlDateLastUploadedField = value;
                        this.OnPropertyChanged("mdl_date_last_uploaded");
                    }
                }
                else {
                    this.mdlDateLastUploadedField = value;
                    this.OnPropertyChanged("mdl_date_last_uploaded");
                }
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool mdl_date_last_uploadedSpecified {
            get {
                return this.mdlDateLastUploadedField.HasValue;
            }
            set {
                if ((this.mdlDateLastUploadedSpecifiedField.Equals(value) != true)) {
                    this.mdlDateLastUploadedSpecifiedField = value;
                    this.OnPropertyChanged("mdl_date_last_uploadedSpecified");
                }
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable=true)]
        public string mdl_last_opened_by {
            get {
                return this.mdlLastOpenedByField;
            }
            set {
                if ((this.mdlLastOpenedByField != null)) {
                    if ((this.mdlLastOpenedByField.Equals(value) != true)) {
                        this.mdlLastOpenedByField = value;
                        this.OnPropertyChanged("mdl_last_opened_by");
                    }
                }
                else {
                    this.mdlLastOpenedByField = value;
                    this.OnPropertyChanged("mdl_last_opened_by");
                }
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable=true)]
        public string mdl_last_opened_on {
            get {
                return this.mdlLastOpenedOnField;
            }
            set {
                if ((this.mdlLastOpenedOnField != null)) {
                    if ((this.mdlLastOpenedOnField.Equals(value) != true)) {
                        this.mdlLastOpenedOnField = value;
                        this.OnPropertyChanged("mdl_last_opened_on");
                    }
                }
                else {
                    this.mdlLastOpenedOnField = value;
                    this.OnPropertyChanged("mdl_last_opened_on");
                }
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable=true)]
        public System.Nullable<System.DateTime> mdl_date_last_opened {
            get {
                return this.mdlDateLastOpenedField;
            }
            set {
                if ((this.mdlDateLastOpenedField.HasValue == true)) {
                    if ((this.mdlDateLastOpenedField.Equals(value) != true)) {
                        this.mdlDateLastOpenedField = value;
                        this.OnPropertyChanged("mdl_date_last_opened");
                    }
                }
                else {
                    this.mdlDateLastOpenedField = value;
                    this.OnPropertyChanged("mdl_date_last_opened");
                }
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool mdl_date_last_openedSpecified {
            get {
                return this.mdlDateLastOpenedField.HasValue;
            }
            set {
                if ((this.mdlDateLastOpenedSpecifiedField.Equals(value) != true)) {
                    this.mdlDateLastOpenedSpecifiedField = value;
                    this.OnPropertyChanged("mdl_date_last_openedSpecified");
                }
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable=true)]
        public string mdl_last_updated_by {
            get {
                return this.mdlLastUpdatedByField;
            }
            set {
                if ((this.mdlLastUpdatedByField != null)) {
                    if ((this.mdlLastUpdatedByField.Equals(value) != true)) {
                        this.mdlLastUpdatedByField = value;
                        this.OnPropertyChanged("mdl_last_updated_by");
                    }
                }
                else {
                    this.mdlLastUpdatedByField = value;
                    this.OnPropertyChanged("mdl_last_updated_by");
                }
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable=true)]
        public string mdl_last_updated_on {
            get {
                return this.mdlLastUpdatedOnField;
            }
            set {
                if ((this.mdlLastUpdatedOnField != null)) {
                    if ((this.mdlLastUpdatedOnField.Equals(value) != true)) {
                        this.mdlLastUpdatedOnField = value;
                        this.OnPropertyChanged("mdl_last_updated_on");
                    }
                }
                else {
                    this.mdlLastUpdatedOnField = value;
                    this.OnPropertyChanged("mdl_last_updated_on");
                }
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable=true)]
        public System.Nullable<System.DateTime> mdl_date_last_updated {
            get {
                return this.mdlDateLastUpdatedField;
            }
            set {
                if ((this.mdlDateLastUpdatedField.HasValue == true)) {
                    if ((this.mdlDateLastUpdatedField.Equals(value) != true)) {
                        this.mdlDateLastUpdatedField = value;
                        this.OnPropertyChanged("mdl_date_last_updated");
                    }
                }
                else {
                    this.mdlDateLastUpdatedField = value;
                    this.OnPropertyChanged("mdl_date_last_updated");
                }
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool mdl_date_last_updatedSpecified {
            get {
                return this.mdlDateLastUpdatedField.HasValue;
            }
            set {
                if ((this.mdlDateLastUpdatedSpecifiedField.Equals(value) != true)) {
                    this.mdlDateLastUpdatedSpecifiedField = value;
                    this.OnPropertyChanged("mdl_date_last_updatedSpecified");
                }
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public bool mdl_already_asked_for_parameters_flag {
            get {
                return this.mdlAlreadyAskedForParametersFlagField;
            }
            set {
                if ((this.mdlAlreadyAskedForParametersFlagField.Equals(value) != true)) {
                    this.mdlAlreadyAskedForParametersFlagField = value;
                    this.OnPropertyChanged("mdl_already_asked_for_parameters_flag");
                }
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable=true)]
        public string mdl_last_connection_name {
            get {
                return this.mdlLastConnectionNameField;
            }
            set {
                if ((this.mdlLastConnectionNameField != null)) {
                    if ((this.mdlLastConnectionNameField.Equals(value) != true)) {
                        this.mdlLastConnectionNameField = value;
                        this.OnPropertyChanged("mdl_last_connection_name");
                    }
                }
                else {
                    this.mdlLastConnectionNameField = value;
                    this.OnPropertyChanged("mdl_last_connection_name");
                }
            }
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        private long mdlIdField;
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        private string mdlCodeField;
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        private string mdlNameField;
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        private string mdlVersionField;
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        private string mdlDescriptionField;
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        private string mdlCopyrightField;
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        private string mdlCommentField;
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        private string mdlCompanyField;
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        private string mdlAuthorField;
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        private string mdlPasswordAccessField;
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        private string mdlInstructionsField;
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        private string mdlPasswordEditModelField;
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        private bool mdlAllowChangesOutsideBlocksFlagField;
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        private System.Nullable<System.DateTime> mdlDateLastDownloadedField;
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        private bool mdlDateLastDownloadedSpecifiedField;
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        private System.Nullable<System.DateTime> mdlDateLastUploadedField;
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        private bool mdlDateLastUploadedSpecifiedField;
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        private string mdlLastOpenedByField;
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        private string mdlLastOpenedOnField;
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        private System.Nullable<System.DateTime> mdlDateLastOpenedField;
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        private bool mdlDateLastOpenedSpecifiedField;
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        private string mdlLastUpdatedByField;
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        private string mdlLastUpdatedOnField;
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        private System.Nullable<System.DateTime> mdlDateLastUpdatedField;
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        private bool mdlDateLastUpdatedSpecifiedField;
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        private bool mdlAlreadyAskedForParametersFlagField;
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        private string mdlLastConnectionNameField;

        private static System.Xml.Serialization.XmlSerializer serializer;
        
        private System.ComponentModel.PropertyChangedEventHandler propertyChangedHandler;

        private static System.Xml.Serialization.XmlSerializer Serializer {
            get {
                if ((serializer == null)) {
                    serializer = new System.Xml.Serialization.XmlSerializer(typeof(iea_models_v));
                }
                return serializer;
            }
        }
        
        #region INotifyPropertyChanged event members
        
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged
        {
            add
            {
                System.ComponentModel.PropertyChangedEventHandler current = this.propertyChangedHandler;
                System.ComponentModel.PropertyChangedEventHandler previous;
                do
                {
                    previous = current;
                    System.ComponentModel.PropertyChangedEventHandler combined = (System.ComponentModel.PropertyChangedEventHandler) System.Delegate.Combine(previous, value);
                    current = System.Threading.Interlocked.CompareExchange(ref this.propertyChangedHandler, combined, previous);
                }
                while ((current != previous));
            }
            remove
            {
                System.ComponentModel.PropertyChangedEventHandler current = this.propertyChangedHandler;
                System.ComponentModel.PropertyChangedEventHandler previous;
                do
                {
                    previous = current;
                    System.ComponentModel.PropertyChangedEventHandler combined = (System.ComponentModel.PropertyChangedEventHandler) System.Delegate.Remove(previous, value);
                    current = System.Threading.Interlocked.CompareExchange(ref this.propertyChangedHandler, combined, previous);
                }
                while ((current != previous));
            }
        }
        
        public virtual void OnPropertyChanged(string propertyName)
        {
            System.ComponentModel.PropertyChangedEventHandler handler = this.propertyChangedHandler;
            if ((handler != null))
            {
                handler(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
        
        #endregion
        
        public virtual string Serialize() {
            System.IO.StreamReader streamReader = null;
            System.IO.MemoryStream memoryStream = null;
            try {
                memoryStream = new System.IO.MemoryStream();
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
        
        public static bool Deserialize(string xml, out iea_models_v obj, out System.Exception exception) {
            exception = null;
            obj = null;
            try {
                obj = Deserialize(xml);
                return true;
            }
            catch (System.Exception e) {
                exception = e;
            }
            return false;
        }
        
        public static bool Deserialize(string xml, out iea_models_v obj) {
            System.Exception exception = null;
            return Deserialize(xml, out obj, out exception);
        }
        
        public static iea_models_v Deserialize(string xml) {
            System.IO.StringReader stringReader = null;
            try {
                stringReader = new System.IO.StringReader(xml);
                return ((iea_models_v) (Serializer.Deserialize(System.Xml.XmlReader.Create(stringReader))));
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
                SaveToFile(fileName);
                return true;
            }
            catch (System.Exception e) {
                exception = e;
            }
            return false;
        }
        
        public virtual void SaveToFile(string fileName) {
            System.IO.StreamWriter streamWriter = null;
            try {
                string xmlString = Serialize();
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
        
        public static bool LoadFromFile(string fileName, out iea_models_v obj, out System.Exception exception) {
            exception = null;
            obj = null;
            try {
                obj = LoadFromFile(fileName);
                return true;
            }
            catch (System.Exception e) {
                exception = e;
            }
            return false;
        }
        
        public static bool LoadFromFile(string fileName, out iea_models_v obj) {
            System.Exception exception = null;
            return LoadFromFile(fileName, out obj, out exception);
        }

        public static iea_models_v LoadFromFile(string fileName) {
            System.IO.FileStream file = null;
            System.IO.StreamReader streamReader = null;
            try {
                file = new System.IO.FileStream(fileName, System.IO.FileMode.Open, System.IO.FileAccess.Read);
                streamReader = new System.IO.StreamReader(file);
                string xmlString = streamReader.ReadToEnd();
                streamReader.Close();
                file.Close();
                return Deserialize(xmlString);
            }
            finally {
                if ((file != null)) {
                    file.Dispose();
                }
                if ((streamReader != null)) {
                    streamReader.Dispose();
                }
            }
        }
        
        public virtual iea_models_v Clone() {
            return ((iea_models_v) (this.MemberwiseClone()));
        }
    }
}

#pragma warning restore 1591
