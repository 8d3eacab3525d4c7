using System;
using System.CodeDom.Compiler;
using System.ComponentModel;
using System.IO;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;

namespace Draritix.Producer.Control.RepositoryV16
{
    [GeneratedCode("Xsd2Code", "3.4.0.32990"), Serializable, DesignerCategory("code"), XmlRoot(Namespace = "", IsNullable = true)]
    public class iea_fields_v : INotifyPropertyChanged
    {
        [EditorBrowsable(EditorBrowsableState.Never)]
        private long fid_idField;

        [EditorBrowsable(EditorBrowsableState.Never)]
        private long blk_idField;

        [EditorBrowsable(EditorBrowsableState.Never)]
        private string fid_nameField;

        [EditorBrowsable(EditorBrowsableState.Never)]
        private string fid_expressionField;

        [EditorBrowsable(EditorBrowsableState.Never)]
        private string fid_internal_datatypeField;

        [EditorBrowsable(EditorBrowsableState.Never)]
        private bool fid_sync_back_flagField;

        [EditorBrowsable(EditorBrowsableState.Never)]
        private bool fid_expression_flagField;

        [EditorBrowsable(EditorBrowsableState.Never)]
        private bool? fid_matrix_expression_flagField;

        [EditorBrowsable(EditorBrowsableState.Never)]
        private bool fid_matrix_expression_flagFieldSpecified;

        [EditorBrowsable(EditorBrowsableState.Never)]
        private bool fid_read_only_flagField;

        [EditorBrowsable(EditorBrowsableState.Never)]
        private bool fid_replace_column_expressions_flagField;

        [EditorBrowsable(EditorBrowsableState.Never)]
        private string fid_default_valueField;

        [EditorBrowsable(EditorBrowsableState.Never)]
        private long fid_sorting_orderField;

        [EditorBrowsable(EditorBrowsableState.Never)]
        private string fid_list_sourceField;

        [EditorBrowsable(EditorBrowsableState.Never)]
        private string fid_list_code_fieldField;

        [EditorBrowsable(EditorBrowsableState.Never)]
        private string fid_list_value_fieldField;

        [EditorBrowsable(EditorBrowsableState.Never)]
        private string fid_list_sort_expressionField;

        [EditorBrowsable(EditorBrowsableState.Never)]
        private string fid_expression_sync_back_fieldField;

        [EditorBrowsable(EditorBrowsableState.Never)]
        private long? fid_precisionField;

        [EditorBrowsable(EditorBrowsableState.Never)]
        private bool fid_precisionFieldSpecified;

        [EditorBrowsable(EditorBrowsableState.Never)]
        private long? fid_scaleField;

        [EditorBrowsable(EditorBrowsableState.Never)]
        private bool fid_scaleFieldSpecified;

        [EditorBrowsable(EditorBrowsableState.Never)]
        private long? fid_max_lengthField;

        [EditorBrowsable(EditorBrowsableState.Never)]
        private bool fid_max_lengthFieldSpecified;

        [EditorBrowsable(EditorBrowsableState.Never)]
        private iea_fields_vFid_description_origin? fid_description_originField;

        [EditorBrowsable(EditorBrowsableState.Never)]
        private bool fid_description_originFieldSpecified;

        [EditorBrowsable(EditorBrowsableState.Never)]
        private iea_fields_vFid_description_channel? fid_description_channelField;

        [EditorBrowsable(EditorBrowsableState.Never)]
        private bool fid_description_channelFieldSpecified;

        [EditorBrowsable(EditorBrowsableState.Never)]
        private string fid_description_valueField;

        [EditorBrowsable(EditorBrowsableState.Never)]
        private string fid_description_display_typeField;

        [EditorBrowsable(EditorBrowsableState.Never)]
        private string fid_label_singularField;

        private static XmlSerializer serializer;

        public event PropertyChangedEventHandler PropertyChanged;

        [XmlElement(Form = XmlSchemaForm.Unqualified)]
        public long fid_id
        {
            get
            {
                return this.fid_idField;
            }
            set
            {
                if (!this.fid_idField.Equals(value))
                {
                    this.fid_idField = value;
                    this.OnPropertyChanged("fid_id");
                }
            }
        }

        [XmlElement(Form = XmlSchemaForm.Unqualified)]
        public long blk_id
        {
            get
            {
                return this.blk_idField;
            }
            set
            {
                if (!this.blk_idField.Equals(value))
                {
                    this.blk_idField = value;
                    this.OnPropertyChanged("blk_id");
                }
            }
        }

        [XmlElement(Form = XmlSchemaForm.Unqualified)]
        public string fid_name
        {
            get
            {
                return this.fid_nameField;
            }
            set
            {
                if (this.fid_nameField != null)
                {
                    if (!this.fid_nameField.Equals(value))
                    {
                        this.fid_nameField = value;
                        this.OnPropertyChanged("fid_name");
                    }
                }
                else
                {
                    this.fid_nameField = value;
                    this.OnPropertyChanged("fid_name");
                }
            }
        }

        [XmlElement(Form = XmlSchemaForm.Unqualified, IsNullable = true)]
        public string fid_expression
        {
            get
            {
                return this.fid_expressionField;
            }
            set
            {
                if (this.fid_expressionField != null)
                {
                    if (!this.fid_expressionField.Equals(value))
                    {
                        this.fid_expressionField = value;
                        this.OnPropertyChanged("fid_expression");
                    }
                }
                else
                {
                    this.fid_expressionField = value;
                    this.OnPropertyChanged("fid_expression");
                }
            }
        }

        [XmlElement(Form = XmlSchemaForm.Unqualified)]
        public string fid_internal_datatype
        {
            get
            {
                return this.fid_internal_datatypeField;
            }
            set
            {
                if (this.fid_internal_datatypeField != null)
                {
                    if (!this.fid_internal_datatypeField.Equals(value))
                    {
                        this.fid_internal_datatypeField = value;
                        this.OnPropertyChanged("fid_internal_datatype");
                    }
                }
                else
                {
                    this.fid_internal_datatypeField = value;
                    this.OnPropertyChanged("fid_internal_datatype");
                }
            }
        }

        [XmlElement(Form = XmlSchemaForm.Unqualified)]
        public bool fid_sync_back_flag
        {
            get
            {
                return this.fid_sync_back_flagField;
            }
            set
            {
                if (!this.fid_sync_back_flagField.Equals(value))
                {
                    this.fid_sync_back_flagField = value;
                    this.OnPropertyChanged("fid_sync_back_flag");
                }
            }
        }

        [XmlElement(Form = XmlSchemaForm.Unqualified)]
        public bool fid_expression_flag
        {
            get
            {
                return this.fid_expression_flagField;
            }
            set
            {
                if (!this.fid_expression_flagField.Equals(value))
                {
                    this.fid_expression_flagField = value;
                    this.OnPropertyChanged("fid_expression_flag");
                }
            }
        }

        [XmlElement(Form = XmlSchemaForm.Unqualified, IsNullable = true)]
        public bool? fid_matrix_expression_flag
        {
            get
            {
                return this.fid_matrix_expression_flagField;
            }
            set
            {
                if (this.fid_matrix_expression_flagField.HasValue)
                {
                    if (!this.fid_matrix_expression_flagField.Equals(value))
                    {
                        this.fid_matrix_expression_flagField = value;
                        this.OnPropertyChanged("fid_matrix_expression_flag");
                    }
                }
                else
                {
                    this.fid_matrix_expression_flagField = value;
                    this.OnPropertyChanged("fid_matrix_expression_flag");
                }
            }
        }

        [XmlIgnore]
        public bool fid_matrix_expression_flagSpecified
        {
            get
            {
                return this.fid_matrix_expression_flagField.HasValue;
            }
            set
            {
                if (!this.fid_matrix_expression_flagFieldSpecified.Equals(value))
                {
                    this.fid_matrix_expression_flagFieldSpecified = value;
                    this.OnPropertyChanged("fid_matrix_expression_flagSpecified");
                }
            }
        }

        [XmlElement(Form = XmlSchemaForm.Unqualified)]
        public bool fid_read_only_flag
        {
            get
            {
                return this.fid_read_only_flagField;
            }
            set
            {
                if (!this.fid_read_only_flagField.Equals(value))
                {
                    this.fid_read_only_flagField = value;
                    this.OnPropertyChanged("fid_read_only_flag");
                }
            }
        }

        [XmlElement(Form = XmlSchemaForm.Unqualified)]
        public bool fid_replace_column_expressions_flag
        {
            get
            {
                return this.fid_replace_column_expressions_flagField;
            }
            set
            {
                if (!this.fid_replace_column_expressions_flagField.Equals(value))
                {
                    this.fid_replace_column_expressions_flagField = value;
                    this.OnPropertyChanged("fid_replace_column_expressions_flag");
                }
            }
        }

        [XmlElement(Form = XmlSchemaForm.Unqualified, IsNullable = true)]
        public string fid_default_value
        {
            get
            {
                return this.fid_default_valueField;
            }
            set
            {
                if (this.fid_default_valueField != null)
                {
                    if (!this.fid_default_valueField.Equals(value))
                    {
                        this.fid_default_valueField = value;
                        this.OnPropertyChanged("fid_default_value");
                    }
                }
                else
                {
                    this.fid_default_valueField = value;
                    this.OnPropertyChanged("fid_default_value");
                }
            }
        }

        [XmlElement(Form = XmlSchemaForm.Unqualified)]
        public long fid_sorting_order
        {
            get
            {
                return this.fid_sorting_orderField;
            }
            set
            {
                if (!this.fid_sorting_orderField.Equals(value))
                {
                    this.fid_sorting_orderField = value;
                    this.OnPropertyChanged("fid_sorting_order");
                }
            }
        }

        [XmlElement(Form = XmlSchemaForm.Unqualified, IsNullable = true)]
        public string fid_list_source
        {
            get
            {
                return this.fid_list_sourceField;
            }
            set
            {
                if (this.fid_list_sourceField != null)
                {
                    if (!this.fid_list_sourceField.Equals(value))
                    {
                        this.fid_list_sourceField = value;
                        this.OnPropertyChanged("fid_list_source");
                    }
                }
                else
                {
                    this.fid_list_sourceField = value;
                    this.OnPropertyChanged("fid_list_source");
                }
            }
        }

        [XmlElement(Form = XmlSchemaForm.Unqualified, IsNullable = true)]
        public string fid_list_code_field
        {
            get
            {
                return this.fid_list_code_fieldField;
            }
            set
            {
                if (this.fid_list_code_fieldField != null)
                {
                    if (!this.fid_list_code_fieldField.Equals(value))
                    {
                        this.fid_list_code_fieldField = value;
                        this.OnPropertyChanged("fid_list_code_field");
                    }
                }
                else
                {
                    this.fid_list_code_fieldField = value;
                    this.OnPropertyChanged("fid_list_code_field");
                }
            }
        }

        [XmlElement(Form = XmlSchemaForm.Unqualified, IsNullable = true)]
        public string fid_list_value_field
        {
            get
            {
                return this.fid_list_value_fieldField;
            }
            set
            {
                if (this.fid_list_value_fieldField != null)
                {
                    if (!this.fid_list_value_fieldField.Equals(value))
                    {
                        this.fid_list_value_fieldField = value;
                        this.OnPropertyChanged("fid_list_value_field");
                    }
                }
                else
                {
                    this.fid_list_value_fieldField = value;
                    this.OnPropertyChanged("fid_list_value_field");
                }
            }
        }

        [XmlElement(Form = XmlSchemaForm.Unqualified, IsNullable = true)]
        public string fid_list_sort_expression
        {
            get
            {
                return this.fid_list_sort_expressionField;
            }
            set
            {
                if (this.fid_list_sort_expressionField != null)
                {
                    if (!this.fid_list_sort_expressionField.Equals(value))
                    {
                        this.fid_list_sort_expressionField = value;
                        this.OnPropertyChanged("fid_list_sort_expression");
                    }
                }
                else
                {
                    this.fid_list_sort_expressionField = value;
                    this.OnPropertyChanged("fid_list_sort_expression");
                }
            }
        }

        [XmlElement(Form = XmlSchemaForm.Unqualified, IsNullable = true)]
        public string fid_expression_sync_back_field
        {
            get
            {
                return this.fid_expression_sync_back_fieldField;
            }
            set
            {
                if (this.fid_expression_sync_back_fieldField != null)
                {
                    if (!this.fid_expression_sync_back_fieldField.Equals(value))
                    {
                        this.fid_expression_sync_back_fieldField = value;
                        this.OnPropertyChanged("fid_expression_sync_back_field");
                    }
                }
                else
                {
                    this.fid_expression_sync_back_fieldField = value;
                    this.OnPropertyChanged("fid_expression_sync_back_field");
                }
            }
        }

        [XmlElement(Form = XmlSchemaForm.Unqualified, IsNullable = true)]
        public long? fid_precision
        {
            get
            {
                return this.fid_precisionField;
            }
            set
            {
                if (this.fid_precisionField.HasValue)
                {
                    if (!this.fid_precisionField.Equals(value))
                    {
                        this.fid_precisionField = value;
                        this.OnPropertyChanged("fid_precision");
                    }
                }
                else
                {
                    this.fid_precisionField = value;
                    this.OnPropertyChanged("fid_precision");
                }
            }
        }

        [XmlIgnore]
        public bool fid_precisionSpecified
        {
            get
            {
                return this.fid_precisionField.HasValue;
            }
            set
            {
                if (!this.fid_precisionFieldSpecified.Equals(value))
                {
                    this.fid_precisionFieldSpecified = value;
                    this.OnPropertyChanged("fid_precisionSpecified");
                }
            }
        }

        [XmlElement(Form = XmlSchemaForm.Unqualified, IsNullable = true)]
        public long? fid_scale
        {
            get
            {
                return this.fid_scaleField;
            }
            set
            {
                if (this.fid_scaleField.HasValue)
                {
                    if (!this.fid_scaleField.Equals(value))
                    {
                        this.fid_scaleField = value;
                        this.OnPropertyChanged("fid_scale");
                    }
                }
                else
                {
                    this.fid_scaleField = value;
                    this.OnPropertyChanged("fid_scale");
                }
            }
        }

        [XmlIgnore]
        public bool fid_scaleSpecified
        {
            get
            {
                return this.fid_scaleField.HasValue;
            }
            set
            {
                if (!this.fid_scaleFieldSpecified.Equals(value))
                {
                    this.fid_scaleFieldSpecified = value;
                    this.OnPropertyChanged("fid_scaleSpecified");
                }
            }
        }

        [XmlElement(Form = XmlSchemaForm.Unqualified, IsNullable = true)]
        public long? fid_max_length
        {
            get
            {
                return this.fid_max_lengthField;
            }
            set
            {
                if (this.fid_max_lengthField.HasValue)
                {
                    if (!this.fid_max_lengthField.Equals(value))
                    {
                        this.fid_max_lengthField = value;
                        this.OnPropertyChanged("fid_max_length");
                    }
                }
                else
                {
                    this.fid_max_lengthField = value;
                    this.OnPropertyChanged("fid_max_length");
                }
            }
        }

        [XmlIgnore]
        public bool fid_max_lengthSpecified
        {
            get
            {
                return this.fid_max_lengthField.HasValue;
            }
            set
            {
                if (!this.fid_max_lengthFieldSpecified.Equals(value))
                {
                    this.fid_max_lengthFieldSpecified = value;
                    this.OnPropertyChanged("fid_max_lengthSpecified");
                }
            }
        }

        [XmlElement(Form = XmlSchemaForm.Unqualified, IsNullable = true)]
        public iea_fields_vFid_description_origin? fid_description_origin
        {
            get
            {
                return this.fid_description_originField;
            }
            set
            {
                if (this.fid_description_originField.HasValue)
                {
                    if (!this.fid_description_originField.Equals(value))
                    {
                        this.fid_description_originField = value;
                        this.OnPropertyChanged("fid_description_origin");
                    }
                }
                else
                {
                    this.fid_description_originField = value;
                    this.OnPropertyChanged("fid_description_origin");
                }
            }
        }

        [XmlIgnore]
        public bool fid_description_originSpecified
        {
            get
            {
                return this.fid_description_originField.HasValue;
            }
            set
            {
                if (!this.fid_description_originFieldSpecified.Equals(value))
                {
                    this.fid_description_originFieldSpecified = value;
                    this.OnPropertyChanged("fid_description_originSpecified");
                }
            }
        }

        [XmlElement(Form = XmlSchemaForm.Unqualified, IsNullable = true)]
        public iea_fields_vFid_description_channel? fid_description_channel
        {
            get
            {
                return this.fid_description_channelField;
            }
            set
            {
                if (this.fid_description_channelField.HasValue)
                {
                    if (!this.fid_description_channelField.Equals(value))
                    {
                        this.fid_description_channelField = value;
                        this.OnPropertyChanged("fid_description_channel");
                    }
                }
                else
                {
                    this.fid_description_channelField = value;
                    this.OnPropertyChanged("fid_description_channel");
                }
            }
        }

        [XmlIgnore]
        public bool fid_description_channelSpecified
        {
            get
            {
                return this.fid_description_channelField.HasValue;
            }
            set
            {
                if (!this.fid_description_channelFieldSpecified.Equals(value))
                {
                    this.fid_description_channelFieldSpecified = value;
                    this.OnPropertyChanged("fid_description_channelSpecified");
                }
            }
        }

        [XmlElement(Form = XmlSchemaForm.Unqualified, IsNullable = true)]
        public string fid_description_value
        {
            get
            {
                return this.fid_description_valueField;
            }
            set
            {
                if (this.fid_description_valueField != null)
                {
                    if (!this.fid_description_valueField.Equals(value))
                    {
                        this.fid_description_valueField = value;
                        this.OnPropertyChanged("fid_description_value");
                    }
                }
                else
                {
                    this.fid_description_valueField = value;
                    this.OnPropertyChanged("fid_description_value");
                }
            }
        }

        [XmlElement(Form = XmlSchemaForm.Unqualified, IsNullable = true)]
        public string fid_description_display_type
        {
            get
            {
                return this.fid_description_display_typeField;
            }
            set
            {
                if (this.fid_description_display_typeField != null)
                {
                    if (!this.fid_description_display_typeField.Equals(value))
                    {
                        this.fid_description_display_typeField = value;
                        this.OnPropertyChanged("fid_description_display_type");
                    }
                }
                else
                {
                    this.fid_description_display_typeField = value;
                    this.OnPropertyChanged("fid_description_display_type");
                }
            }
        }

        [XmlElement(Form = XmlSchemaForm.Unqualified, IsNullable = true)]
        public string fid_label_singular
        {
            get
            {
                return this.fid_label_singularField;
            }
            set
            {
                if (this.fid_label_singularField != null)
                {
                    if (!this.fid_label_singularField.Equals(value))
                    {
                        this.fid_label_singularField = value;
                        this.OnPropertyChanged("fid_label_singular");
                    }
                }
                else
                {
                    this.fid_label_singularField = value;
                    this.OnPropertyChanged("fid_label_singular");
                }
            }
        }

        private static XmlSerializer Serializer
        {
            get
            {
                if (iea_fields_v.serializer == null)
                {
                    iea_fields_v.serializer = new XmlSerializer(typeof(iea_fields_v));
                }
                return iea_fields_v.serializer;
            }
        }

        public virtual void OnPropertyChanged(string propertyName)
        {
            PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
            if (propertyChanged != null)
            {
                propertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        public virtual string Serialize()
        {
            StreamReader streamReader = null;
            MemoryStream memoryStream = null;
            string result;
            try
            {
                memoryStream = new MemoryStream();
                iea_fields_v.Serializer.Serialize(memoryStream, this);
                memoryStream.Seek(0L, SeekOrigin.Begin);
                streamReader = new StreamReader(memoryStream);
                result = streamReader.ReadToEnd();
            }
            finally
            {
                if (streamReader != null)
                {
                    streamReader.Dispose();
                }
                if (memoryStream != null)
                {
                    memoryStream.Dispose();
                }
            }
            return result;
        }

        public static bool Deserialize(string xml, out iea_fields_v obj, out Exception exception)
        {
            exception = null;
            obj = null;
            bool result;
            try
            {
                obj = iea_fields_v.Deserialize(xml);
                result = true;
            }
            catch (Exception ex)
            {
                exception = ex;
                result = false;
            }
            return result;
        }

        public static bool Deserialize(string xml, out iea_fields_v obj)
        {
            Exception ex = null;
            return iea_fields_v.Deserialize(xml, out obj, out ex);
        }

        public static iea_fields_v Deserialize(string xml)
        {
            StringReader stringReader = null;
            iea_fields_v result;
            try
            {
                stringReader = new StringReader(xml);
                result = (iea_fields_v)iea_fields_v.Serializer.Deserialize(XmlReader.Create(stringReader));
            }
            finally
            {
                if (stringReader != null)
                {
                    stringReader.Dispose();
                }
            }
            return result;
        }

        public virtual bool SaveToFile(string fileName, out Exception exception)
        {
            exception = null;
            bool result;
            try
            {
                this.SaveToFile(fileName);
                result = true;
            }
            catch (Exception ex)
            {
                exception = ex;
                result = false;
            }
            return result;
        }

        public virtual void SaveToFile(string fileName)
        {
            StreamWriter streamWriter = null;
            try
            {
                string value = this.Serialize();
                FileInfo fileInfo = new FileInfo(fileName);
                streamWriter = fileInfo.CreateText();
                streamWriter.WriteLine(value);
                streamWriter.Close();
            }
            finally
            {
                if (streamWriter != null)
                {
                    streamWriter.Dispose();
                }
            }
        }

        public static bool LoadFromFile(string fileName, out iea_fields_v obj, out Exception exception)
        {
            exception = null;
            obj = null;
            bool result;
            try
            {
                obj = iea_fields_v.LoadFromFile(fileName);
                result = true;
            }
            catch (Exception ex)
            {
                exception = ex;
                result = false;
            }
            return result;
        }

        public static bool LoadFromFile(string fileName, out iea_fields_v obj)
        {
            Exception ex = null;
            return iea_fields_v.LoadFromFile(fileName, out obj, out ex);
        }

        public static iea_fields_v LoadFromFile(string fileName)
        {
            FileStream fileStream = null;
            StreamReader streamReader = null;
            iea_fields_v result;
            try
            {
                fileStream = new FileStream(fileName, FileMode.Open, FileAccess.Read);
                streamReader = new StreamReader(fileStream);
                string xml = streamReader.ReadToEnd();
                streamReader.Close();
                fileStream.Close();
                result = iea_fields_v.Deserialize(xml);
            }
            finally
            {
                if (fileStream != null)
                {
                    fileStream.Dispose();
                }
                if (streamReader != null)
                {
                    streamReader.Dispose();
                }
            }
            return result;
        }

        public virtual iea_fields_v Clone()
        {
            return (iea_fields_v)base.MemberwiseClone();
        }
    }
}
