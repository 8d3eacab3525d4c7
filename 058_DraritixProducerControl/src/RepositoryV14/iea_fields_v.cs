using System;
using System.ComponentModel;
using System.IO;
using System.Xml;
using System.Xml.Serialization;

namespace Draritix.Producer.Control.RepositoryV14
{
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("Xsd2Code", "3.4.0.32990")]
    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlRootAttribute(Namespace="", IsNullable=true)]
    public class iea_fields_v : System.ComponentModel.INotifyPropertyChanged
    {
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        private long _fid_id;
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        private long _blk_id;
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        private string _fid_name;
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        private string _fid_expression;
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        private string _fid_internal_datatype;
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        private bool _fid_sync_back_flag;
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        private bool _fid_expression_flag;
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        private System.Nullable<bool> _fid_matrix_expression_flag;
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        private bool _fid_matrix_expression_flagSpecified;

        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        private bool _fid_read_only_flag;
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        private bool _fid_replace_column_expressions_flag;
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        private string _fid_default_value;
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        private long _fid_sorting_order;
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        private string _fid_list_source;
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        private string _fid_list_code_field;
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        private string _fid_list_value_field;
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        private string _fid_list_sort_expression;
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        private string _fid_expression_sync_back_field;
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        private System.Nullable<long> _fid_precision;
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        private bool _fid_precisionSpecified;
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        private System.Nullable<long> _fid_scale;
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        private bool _fid_scaleSpecified;
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        private System.Nullable<long> _fid_max_length;
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        private bool _fid_max_lengthSpecified;
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        private System.Nullable<iea_fields_vFid_description_origin> _fid_description_origin;
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        private bool _fid_description_originSpecified;
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        private System.Nullable<iea_fields_vFid_description_channel> _fid_description_channel;
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        private bool _fid_description_channelSpecified;
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        private string _fid_description_value;
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        private string _fid_description_display_type;
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        private string _fid_label_singular;
        
        private static System.Xml.Serialization.XmlSerializer _serializer;

        private System.ComponentModel.PropertyChangedEventHandler _propertyChanged;

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public long fid_id
        {
            get
            {
                return this._fid_id;
            }
            set
            {
                if ((_fid_id.Equals(value) != true))
                {
                    this._fid_id = value;
                    this.OnPropertyChanged("fid_id");
                }
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public long blk_id
        {
            get
            {
                return this._blk_id;
            }
            set
            {
                if ((_blk_id.Equals(value) != true))
                {
                    this._blk_id = value;
                    this.OnPropertyChanged("blk_id");
                }
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string fid_name
        {
            get
            {
                return this._fid_name;
            }
            set
            {
                if ((this._fid_name != null))
                {
                    if ((this._fid_name.Equals(value) != true))
                    {
                        this._fid_name = value;
                        this.OnPropertyChanged("fid_name");
                    }
                }
                else
                {
                    this._fid_name = value;
                    this.OnPropertyChanged("fid_name");
                }
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable=true)]
        public string fid_expression
        {
            get
            {
                return this._fid_expression;
            }
            set
            {
                if ((this._fid_expression != null))
                {
                    if ((this._fid_expression.Equals(value) != true))
                    {
                        this._fid_expression = value;
                        this.OnPropertyChanged("fid_expression");
                    }
                }
                else
                {
                    this._fid_expression = value;
                    this.OnPropertyChanged("fid_expression");
                }
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string fid_internal_datatype
        {
            get
            {
                return this._fid_internal_datatype;
            }
            set
            {
                if ((this._fid_internal_datatype != null))
                {
                    if ((this._fid_internal_datatype.Equals(value) != true))
                    {
                        this._fid_internal_datatype = value;
                        this.OnPropertyChanged("fid_internal_datatype");
                    }
                }
                else
                {
                    this._fid_internal_datatype = value;
                    this.OnPropertyChanged("fid_internal_datatype");
                }
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public bool fid_sync_back_flag
        {
            get
            {
                return this._fid_sync_back_flag;
            }
            set
            {
                if ((_fid_sync_back_flag.Equals(value) != true))
                {
                    this._fid_sync_back_flag = value;
                    this.OnPropertyChanged("fid_sync_back_flag");
                }
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public bool fid_expression_flag
        {
            get
            {
                return this._fid_expression_flag;
            }
            set
            {
                if ((_fid_expression_flag.Equals(value) != true))
                {
                    this._fid_expression_flag = value;
                    this.OnPropertyChanged("fid_expression_flag");
                }
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable=true)]
        public System.Nullable<bool> fid_matrix_expression_flag
        {
            get
            {
                return this._fid_matrix_expression_flag;
            }
            set
            {
                if ((_fid_matrix_expression_flag.HasValue == true))
                {
                    if ((_fid_matrix_expression_flag.Equals(value) != true))
                    {
                        this._fid_matrix_expression_flag = value;
                        this.OnPropertyChanged("fid_matrix_expression_flag");
                    }
                }
                else
                {
                    this._fid_matrix_expression_flag = value;
                    this.OnPropertyChanged("fid_matrix_expression_flag");
                }
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool fid_matrix_expression_flagSpecified
        {
            get
            {
                return ((_fid_matrix_expression_flag.HasValue) 
                            == true);
            }
            set
            {
                if ((_fid_matrix_expression_flagSpecified.Equals(value) != true))
                {
                    this._fid_matrix_expression_flagSpecified = value;
                    this.OnPropertyChanged("fid_matrix_expression_flagSpecified");
                }
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public bool fid_read_only_flag
        {
            get
            {
                return this._fid_read_only_flag;
            }
            set
            {
                if ((_fid_read_only_flag.Equals(value) != true))
                {
                    this._fid_read_only_flag = value;
                    this.OnPropertyChanged("fid_read_only_flag");
                }
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public bool fid_replace_column_expressions_flag
        {
            get
            {
                return this._fid_replace_column_expressions_flag;
            }
            set
            {
                if ((_fid_replace_column_expressions_flag.Equals(value) != true))
                {
                    this._fid_replace_column_expressions_flag = value;
                    this.OnPropertyChanged("fid_replace_column_expressions_flag");
                }
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable=true)]
        public string fid_default_value
        {
            get
            {
                return this._fid_default_value;
            }
            set
            {
                if ((this._fid_default_value != null))
                {
                    if ((this._fid_default_value.Equals(value) != true))
                    {
                        this._fid_default_value = value;
                        this.OnPropertyChanged("fid_default_value");
                    }
                }
                else
                {
                    this._fid_default_value = value;
                    this.OnPropertyChanged("fid_default_value");
                }
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public long fid_sorting_order
        {
            get
            {
                return this._fid_sorting_order;
            }
            set
            {
                if ((_fid_sorting_order.Equals(value) != true))
                {
                    this._fid_sorting_order = value;
                    this.OnPropertyChanged("fid_sorting_order");
                }
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable=true)]
        public string fid_list_source
        {
            get
            {
                return this._fid_list_source;
            }
            set
            {
                if ((this._fid_list_source != null))
                {
                    if ((this._fid_list_source.Equals(value) != true))
                    {
                        this._fid_list_source = value;
                        this.OnPropertyChanged("fid_list_source");
                    }
                }
                else
                {
                    this._fid_list_source = value;
                    this.OnPropertyChanged("fid_list_source");
                }
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable=true)]
        public string fid_list_code_field
        {
            get
            {
                return this._fid_list_code_field;
            }
            set
            {
                if ((this._fid_list_code_field != null))
                {
                    if ((this._fid_list_code_field.Equals(value) != true))
                    {
                        this._fid_list_code_field = value;
                        this.OnPropertyChanged("fid_list_code_field");
                    }
                }
                else
                {
                    this._fid_list_code_field = value;
                    this.OnPropertyChanged("fid_list_code_field");
                }
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable=true)]
        public string fid_list_value_field
        {
            get
            {
                return this._fid_list_value_field;
            }
            set
            {
                if ((this._fid_list_value_field != null))
                {
                    if ((this._fid_list_value_field.Equals(value) != true))
                    {
                        this._fid_list_value_field = value;
                        this.OnPropertyChanged("fid_list_value_field");
                    }
                }
                else
                {
                    this._fid_list_value_field = value;
                    this.OnPropertyChanged("fid_list_value_field");
                }
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable=true)]
        public string fid_list_sort_expression
        {
            get
            {
                return this._fid_list_sort_expression;
            }
            set
            {
                if ((this._fid_list_sort_expression != null))
                {
                    if ((this._fid_list_sort_expression.Equals(value) != true))
                    {
                        this._fid_list_sort_expression = value;
                        this.OnPropertyChanged("fid_list_sort_expression");
                    }
                }
                else
                {
                    this._fid_list_sort_expression = value;
                    this.OnPropertyChanged("fid_list_sort_expression");
                }
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable=true)]
        public string fid_expression_sync_back_field
        {
            get
            {
                return this._fid_expression_sync_back_field;
            }
            set
            {
                if ((this._fid_expression_sync_back_field != null))
                {
                    if ((this._fid_expression_sync_back_field.Equals(value) != true))
                    {
                        this._fid_expression_sync_back_field = value;
                        this.OnPropertyChanged("fid_expression_sync_back_field");
                    }
                }
                else
                {
                    this._fid_expression_sync_back_field = value;
                    this.OnPropertyChanged("fid_expression_sync_back_field");
                }
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable=true)]
        public System.Nullable<long> fid_precision
        {
            get
            {
                return this._fid_precision;
            }
            set
            {
                if ((_fid_precision.HasValue == true))
                {
                    if ((_fid_precision.Equals(value) != true))
                    {
                        this._fid_precision = value;
                        this.OnPropertyChanged("fid_precision");
                    }
                }
                else
                {
                    this._fid_precision = value;
                    this.OnPropertyChanged("fid_precision");
                }
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool fid_precisionSpecified
        {
            get
            {
                return ((_fid_precision.HasValue) 
                            == true);
            }
            set
            {
                if ((_fid_precisionSpecified.Equals(value) != true))
                {
                    this._fid_precisionSpecified = value;
                    this.OnPropertyChanged("fid_precisionSpecified");
                }
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable=true)]
        public System.Nullable<long> fid_scale
        {
            get
            {
                return this._fid_scale;
            }
            set
            {
                if ((_fid_scale.HasValue == true))
                {
                    if ((_fid_scale.Equals(value) != true))
                    {
                        this._fid_scale = value;
                        this.OnPropertyChanged("fid_scale");
                    }
                }
                else
                {
                    this._fid_scale = value;
                    this.OnPropertyChanged("fid_scale");
                }
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool fid_scaleSpecified
        {
            get
            {
                return ((_fid_scale.HasValue) 
                            == true);
            }
            set
            {
                if ((_fid_scaleSpecified.Equals(value) != true))
                {
                    this._fid_scaleSpecified = value;
                    this.OnPropertyChanged("fid_scaleSpecified");
                }
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable=true)]
        public System.Nullable<long> fid_max_length
        {
            get
            {
                return this._fid_max_length;
            }
            set
            {
                if ((_fid_max_length.HasValue == true))
                {
                    if ((_fid_max_length.Equals(value) != true))
                    {
                        this._fid_max_length = value;
                        this.OnPropertyChanged("fid_max_length");
                    }
                }
                else
                {
                    this._fid_max_length = value;
                    this.OnPropertyChanged("fid_max_length");
                }
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool fid_max_lengthSpecified
        {
            get
            {
                return ((_fid_max_length.HasValue) 
                            == true);
            }
            set
            {
                if ((_fid_max_lengthSpecified.Equals(value) != true))
                {
                    this._fid_max_lengthSpecified = value;
                    this.OnPropertyChanged("fid_max_lengthSpecified");
                }
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable=true)]
        public System.Nullable<iea_fields_vFid_description_origin> fid_description_origin
        {
            get
            {
                return this._fid_description_origin;
            }
            set
            {
                if ((_fid_description_origin.HasValue == true))
                {
                    if ((_fid_description_origin.Equals(value) != true))
                    {
                        this._fid_description_origin = value;
                        this.OnPropertyChanged("fid_description_origin");
                    }
                }
                else
                {
                    this._fid_description_origin = value;
                    this.OnPropertyChanged("fid_description_origin");
                }
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool fid_description_originSpecified
        {
            get
            {
                return ((_fid_description_origin.HasValue) 
                            == true);
            }
            set
            {
                if ((_fid_description_originSpecified.Equals(value) != true))
                {
                    this._fid_description_originSpecified = value;
                    this.OnPropertyChanged("fid_description_originSpecified");
                }
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable=true)]
        public System.Nullable<iea_fields_vFid_description_channel> fid_description_channel
        {
            get
            {
                return this._fid_description_channel;
            }
            set
            {
                if ((_fid_description_channel.HasValue == true))
                {
                    if ((_fid_description_channel.Equals(value) != true))
                    {
                        this._fid_description_channel = value;
                        this.OnPropertyChanged("fid_description_channel");
                    }
                }
                else
                {
                    this._fid_description_channel = value;
                    this.OnPropertyChanged("fid_description_channel");
                }
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool fid_description_channelSpecified
        {
            get
            {
                return ((_fid_description_channel.HasValue) 
                            == true);
            }
            set
            {
                if ((_fid_description_channelSpecified.Equals(value) != true))
                {
                    this._fid_description_channelSpecified = value;
                    this.OnPropertyChanged("fid_description_channelSpecified");
                }
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable=true)]
        public string fid_description_value
        {
            get
            {
                return this._fid_description_value;
            }
            set
            {
                if ((this._fid_description_value != null))
                {
                    if ((this._fid_description_value.Equals(value) != true))
                    {
                        this._fid_description_value = value;
                        this.OnPropertyChanged("fid_description_value");
                    }
                }
                else
                {
                    this._fid_description_value = value;
                    this.OnPropertyChanged("fid_description_value");
                }
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable=true)]
        public string fid_description_display_type
        {
            get
            {
                return this._fid_description_display_type;
            }
            set
            {
                if ((this._fid_description_display_type != null))
                {
                    if ((this._fid_description_display_type.Equals(value) != true))
                    {
                        this._fid_description_display_type = value;
                        this.OnPropertyChanged("fid_description_display_type");
                    }
                }
                else
                {
                    this._fid_description_display_type = value;
                    this.OnPropertyChanged("fid_description_display_type");
                }
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable=true)]
        public string fid_label_singular
        {
            get
            {
                return this._fid_label_singular;
            }
            set
            {
                if ((this._fid_label_singular != null))
                {
                    if ((this._fid_label_singular.Equals(value) != true))
                    {
                        this._fid_label_singular = value;
                        this.OnPropertyChanged("fid_label_singular");
                    }
                }
                else
                {
                    this._fid_label_singular = value;
                    this.OnPropertyChanged("fid_label_singular");
                }
            }
        }

        /// <remarks/>
        private static System.Xml.Serialization.XmlSerializer serializer
        {
            get
            {
                if ((_serializer == null))
                {
                    _serializer = new System.Xml.Serialization.XmlSerializer(typeof(iea_fields_v));
                }
                return _serializer;
            }
        }

        /// <remarks/>
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged
        {
            add
            {
                System.ComponentModel.PropertyChangedEventHandler propertyChanged;
                System.ComponentModel.PropertyChangedEventHandler propertyChanged2 = this._propertyChanged;
                do
                {
                    propertyChanged = propertyChanged2;
                    var propertyChanged3 = (System.ComponentModel.PropertyChangedEventHandler)System.Delegate.Combine(propertyChanged, value);
                    propertyChanged2 = System.Threading.Interlocked.CompareExchange(ref this._propertyChanged, propertyChanged3, propertyChanged);
                } while ((propertyChanged2 != propertyChanged));
            }
            remove
            {
                System.ComponentModel.PropertyChangedEventHandler propertyChanged;
                System.ComponentModel.PropertyChangedEventHandler propertyChanged2 = this._propertyChanged;
                do
                {
                    propertyChanged = propertyChanged2;
                    var propertyChanged3 = (System.ComponentModel.PropertyChangedEventHandler)System.Delegate.Remove(propertyChanged, value);
                    propertyChanged2 = System.Threading.Interlocked.CompareExchange(ref this._propertyChanged, propertyChanged3, propertyChanged);
                } while ((propertyChanged2 != propertyChanged));
            }
        }

        /// <remarks/>
        public virtual void OnPropertyChanged(string propertyName)
        {
            System.ComponentModel.PropertyChangedEventHandler propertyChanged = this._propertyChanged;
            if ((propertyChanged != null))
            {
                propertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }

        /// <remarks/>
        public virtual string Serialize()
        {
            StreamReader reader = null;
            MemoryStream memoryStream = null;
            try
            {
                memoryStream = new MemoryStream();
                serializer.Serialize(memoryStream, this);
                memoryStream.Seek(0, SeekOrigin.Begin);
                reader = new StreamReader(memoryStream);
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

        /// <remarks/>
        public static bool Deserialize(string xml, out iea_fields_v obj, out System.Exception exception)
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

        /// <remarks/>
        public static bool Deserialize(string xml, out iea_fields_v obj)
        {
            System.Exception exception = null;
            return Deserialize(xml, out obj, out exception);
        }

        /// <remarks/>
        public static iea_fields_v Deserialize(string xml)
        {
            StringReader stringReader = null;
            try
            {
                stringReader = new StringReader(xml);
                return ((iea_fields_v)(serializer.Deserialize(XmlReader.Create(stringReader))));
            }
            finally
            {
                if ((stringReader != null))
                {
                    stringReader.Dispose();
                }
            }
        }

        /// <remarks/>
        public virtual bool SaveToFile(string fileName, out System.Exception exception)
        {
            exception = null;
            try
            {
                SaveToFile(fileName);
                return true;
            }
            catch (System.Exception ex)
            {
                exception = ex;
                return false;
            }
        }

        /// <remarks/>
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

        /// <remarks/>
        public static bool LoadFromFile(string fileName, out iea_fields_v obj, out System.Exception exception)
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

        /// <remarks/>
        public static bool LoadFromFile(string fileName, out iea_fields_v obj)
        {
            System.Exception exception = null;
            return LoadFromFile(fileName, out obj, out exception);
        }

        /// <remarks/>
        public static iea_fields_v LoadFromFile(string fileName)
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

        /// <remarks/>
        public virtual iea_fields_v Clone()
        {
            return ((iea_fields_v)(this.MemberwiseClone()));
        }
    }
}
