#pragma warning disable 1591

namespace Draritix.Producer.Control.RepositoryV17
{
    using System.Xml.Serialization;
    
    
    [System.SerializableAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("Xsd2Code", "3.4.0.32990")]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlRootAttribute(Namespace="", IsNullable=true)]
    public class iea_blocks_v : System.ComponentModel.INotifyPropertyChanged {
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        private long blk_idField;
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        private long mdl_idField;
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        private string blk_codeField;
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        private string blk_label_singularField;
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        private string blk_label_pluralField;
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        private string blk_download_orderField;
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        private string blk_upload_orderField;
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        private string blk_select_business_objectField;
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        private string blk_select_clauseField;
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        private string blk_select_filter_clauseField;
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        private string blk_select_ordering_clauseField;
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        private string blk_primary_key_expressionField;
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        private string blk_primary_key_expression_real_nameField;
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        private string blk_transaction_expressionField;
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        private string blk_transaction_expression_real_nameField;
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        private string blk_sql_statementField;
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        private iea_blocks_vBlk_sql_mode blk_sql_modeField;
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        private string blk_layout_rangeField;
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        private iea_blocks_vBlk_repeat_columns_along blk_repeat_columns_alongField;
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        private iea_blocks_vBlk_repeat_columns_direction blk_repeat_columns_directionField;
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        private iea_blocks_vBlk_repeat_rows_along blk_repeat_rows_alongField;
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        private iea_blocks_vBlk_repeat_rows_direction blk_repeat_rows_directionField;
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        private bool blk_active_flagField;
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        private bool blk_allow_insert_flagField;
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        private bool blk_allow_update_flagField;
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        private bool blk_allow_delete_flagField;
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        private bool blk_fixed_positionField;
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        private System.Nullable<long> blk_start_position_xField;
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        private bool blk_start_position_xFieldSpecified;
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        private System.Nullable<long> blk_start_position_yField;
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        private bool blk_start_position_yFieldSpecified;
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        private System.Nullable<long> blk_start_position_zField;
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        private bool blk_start_position_zFieldSpecified;
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        private System.Nullable<long> blk_id_anchor_toField;
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        private bool blk_id_anchor_toFieldSpecified;
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        private System.Nullable<iea_blocks_vBlk_anchor_to_corner> blk_anchor_to_cornerField;
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        private bool blk_anchor_to_cornerFieldSpecified;
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        private System.Nullable<long> blk_anchor_offset_xField;
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        private bool blk_anchor_offset_xFieldSpecified;
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        private System.Nullable<long> blk_anchor_offset_yField;
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        private bool blk_anchor_offset_yFieldSpecified;
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        private System.Nullable<long> blk_anchor_offset_zField;
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        private bool blk_anchor_offset_zFieldSpecified;
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        private System.Nullable<long> blk_constrain_min_xField;
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        private bool blk_constrain_min_xFieldSpecified;
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        private System.Nullable<long> blk_constrain_max_xField;
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        private bool blk_constrain_max_xFieldSpecified;
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        private System.Nullable<long> blk_constrain_min_yField;
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        private bool blk_constrain_min_yFieldSpecified;
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        private System.Nullable<long> blk_constrain_max_yField;
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        private bool blk_constrain_max_yFieldSpecified;
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        private System.Nullable<long> blk_constrain_min_zField;
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        private bool blk_constrain_min_zFieldSpecified;
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        private System.Nullable<long> blk_constrain_max_zField;
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        private bool blk_constrain_max_zFieldSpecified;
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        private long blk_border_width_leftField;
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        private long blk_border_width_rightField;
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        private long blk_border_width_topField;
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        private long blk_border_width_bottomField;
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        private long blk_border_width_frontField;
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        private long blk_border_width_behindField;
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        private string blk_commentField;
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        private string blk_named_range_dataField;
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        private string blk_named_range_borderField;
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        private System.Nullable<long> blk_last_transaction_seenField;
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        private bool blk_last_transaction_seenFieldSpecified;
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        private System.Nullable<long> blk_current_min_xField;
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        private bool blk_current_min_xFieldSpecified;
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        private System.Nullable<long> blk_current_max_xField;
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        private bool blk_current_max_xFieldSpecified;
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        private System.Nullable<long> blk_current_min_yField;
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        private bool blk_current_min_yFieldSpecified;
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        private System.Nullable<long> blk_current_max_yField;
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        private bool blk_current_max_yFieldSpecified;
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        private System.Nullable<long> blk_current_min_zField;
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        private bool blk_current_min_zFieldSpecified;
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        private System.Nullable<long> blk_current_max_zField;
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        private bool blk_current_max_zFieldSpecified;
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        private System.Nullable<bool> blk_has_done_layoutField;
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        private bool blk_has_done_layoutFieldSpecified;
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        private long blk_stat_downloads_successField;
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        private long blk_stat_uploads_successField;
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        private long blk_stat_downloads_totalField;
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        private long blk_stat_uploads_totalField;
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        private long blk_stat_rows_downloadedField;
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        private long blk_stat_rows_uploadedField;
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        private long blk_stat_time_ms_downloads_totalField;
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        private long blk_stat_time_ms_downloads_minField;
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        private long blk_stat_time_ms_downloads_maxField;
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        private long blk_stat_time_ms_uploads_totalField;
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        private long blk_stat_time_ms_uploads_minField;
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        private long blk_stat_time_ms_uploads_maxField;
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        private string blk_on_before_downloadField;
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        private string blk_on_after_downloadField;
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        private string blk_on_before_uploadField;
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        private string blk_on_after_uploadField;
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        private string blk_instead_of_insertField;
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        private string blk_instead_of_updateField;
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        private string blk_instead_of_deleteField;
        
        private static System.Xml.Serialization.XmlSerializer serializer;
        
        public iea_blocks_v() {
            this.blk_repeat_columns_alongField = iea_blocks_vBlk_repeat_columns_along.X;
            this.blk_repeat_columns_directionField = iea_blocks_vBlk_repeat_columns_direction.I;
            this.blk_repeat_rows_alongField = iea_blocks_vBlk_repeat_rows_along.Y;
            this.blk_repeat_rows_directionField = iea_blocks_vBlk_repeat_rows_direction.I;
            this.blk_active_flagField = true;
            this.blk_border_width_frontField = ((long)(0));
            this.blk_border_width_behindField = ((long)(0));
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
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
        public string blk_code {
            get {
                return this.blk_codeField;
            }
            set {
                if ((this.blk_codeField != null)) {
                    if ((this.blk_codeField.Equals(value) != true)) {
                        this.blk_codeField = value;
                        this.OnPropertyChanged("blk_code");
                    }
                }
                else {
                    this.blk_codeField = value;
                    this.OnPropertyChanged("blk_code");
                }
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string blk_label_singular {
            get {
                return this.blk_label_singularField;
            }
            set {
                if ((this.blk_label_singularField != null)) {
                    if ((this.blk_label_singularField.Equals(value) != true)) {
                        this.blk_label_singularField = value;
                        this.OnPropertyChanged("blk_label_singular");
                    }
                }
                else {
                    this.blk_label_singularField = value;
                    this.OnPropertyChanged("blk_label_singular");
                }
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string blk_label_plural {
            get {
                return this.blk_label_pluralField;
            }
            set {
                if ((this.blk_label_pluralField != null)) {
                    if ((this.blk_label_pluralField.Equals(value) != true)) {
                        this.blk_label_pluralField = value;
                        this.OnPropertyChanged("blk_label_plural");
                    }
                }
                else {
                    this.blk_label_pluralField = value;
                    this.OnPropertyChanged("blk_label_plural");
                }
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable=true)]
        public string blk_download_order {
            get {
                return this.blk_download_orderField;
            }
            set {
                if ((this.blk_download_orderField != null)) {
                    if ((this.blk_download_orderField.Equals(value) != true)) {
                        this.blk_download_orderField = value;
                        this.OnPropertyChanged("blk_download_order");
                    }
                }
                else {
                    this.blk_download_orderField = value;
                    this.OnPropertyChanged("blk_download_order");
                }
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable=true)]
        public string blk_upload_order {
            get {
                return this.blk_upload_orderField;
            }
            set {
                if ((this.blk_upload_orderField != null)) {
                    if ((this.blk_upload_orderField.Equals(value) != true)) {
                        this.blk_upload_orderField = value;
                        this.OnPropertyChanged("blk_upload_order");
                    }
                }
                else {
                    this.blk_upload_orderField = value;
                    this.OnPropertyChanged("blk_upload_order");
                }
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable=true)]
        public string blk_select_business_object {
            get {
                return this.blk_select_business_objectField;
            }
            set {
                if ((this.blk_select_business_objectField != null)) {
                    if ((this.blk_select_business_objectField.Equals(value) != true)) {
                        this.blk_select_business_objectField = value;
                        this.OnPropertyChanged("blk_select_business_object");
                    }
                }
                else {
                    this.blk_select_business_objectField = value;
                    this.OnPropertyChanged("blk_select_business_object");
                }
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable=true)]
        public string blk_select_clause {
            get {
                return this.blk_select_clauseField;
            }
            set {
                if ((this.blk_select_clauseField != null)) {
                    if ((this.blk_select_clauseField.Equals(value) != true)) {
                        this.blk_select_clauseField = value;
                        this.OnPropertyChanged("blk_select_clause");
                    }
                }
                else {
                    this.blk_select_clauseField = value;
                    this.OnPropertyChanged("blk_select_clause");
                }
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable=true)]
        public string blk_select_filter_clause {
            get {
                return this.blk_select_filter_clauseField;
            }
            set {
                if ((this.blk_select_filter_clauseField != null)) {
                    if ((this.blk_select_filter_clauseField.Equals(value) != true)) {
                        this.blk_select_filter_clauseField = value;
                        this.OnPropertyChanged("blk_select_filter_clause");
                    }
                }
                else {
                    this.blk_select_filter_clauseField = value;
                    this.OnPropertyChanged("blk_select_filter_clause");
                }
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable=true)]
        public string blk_select_ordering_clause {
            get {
                return this.blk_select_ordering_clauseField;
            }
            set {
                if ((this.blk_select_ordering_clauseField != null)) {
                    if ((this.blk_select_ordering_clauseField.Equals(value) != true)) {
                        this.blk_select_ordering_clauseField = value;
                        this.OnPropertyChanged("blk_select_ordering_clause");
                    }
                }
                else {
                    this.blk_select_ordering_clauseField = value;
                    this.OnPropertyChanged("blk_select_ordering_clause");
                }
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable=true)]
        public string blk_primary_key_expression {
            get {
                return this.blk_primary_key_expressionField;
            }
            set {
                if ((this.blk_primary_key_expressionField != null)) {
                    if ((this.blk_primary_key_expressionField.Equals(value) != true)) {
                        this.blk_primary_key_expressionField = value;
                        this.OnPropertyChanged("blk_primary_key_expression");
                    }
                }
                else {
                    this.blk_primary_key_expressionField = value;
                    this.OnPropertyChanged("blk_primary_key_expression");
                }
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable=true)]
        public string blk_primary_key_expression_real_name {
            get {
                return this.blk_primary_key_expression_real_nameField;
            }
            set {
                if ((this.blk_primary_key_expression_real_nameField != null)) {
                    if ((this.blk_primary_key_expression_real_nameField.Equals(value) != true)) {
                        this.blk_primary_key_expression_real_nameField = value;
                        this.OnPropertyChanged("blk_primary_key_expression_real_name");
                    }
                }
                else {
                    this.blk_primary_key_expression_real_nameField = value;
                    this.OnPropertyChanged("blk_primary_key_expression_real_name");
                }
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable=true)]
        public string blk_transaction_expression {
            get {
                return this.blk_transaction_expressionField;
            }
            set {
                if ((this.blk_transaction_expressionField != null)) {
                    if ((this.blk_transaction_expressionField.Equals(value) != true)) {
                        this.blk_transaction_expressionField = value;
                        this.OnPropertyChanged("blk_transaction_expression");
                    }
                }
                else {
                    this.blk_transaction_expressionField = value;
                    this.OnPropertyChanged("blk_transaction_expression");
                }
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable=true)]
        public string blk_transaction_expression_real_name {
            get {
                return this.blk_transaction_expression_real_nameField;
            }
            set {
                if ((this.blk_transaction_expression_real_nameField != null)) {
                    if ((this.blk_transaction_expression_real_nameField.Equals(value) != true)) {
                        this.blk_transaction_expression_real_nameField = value;
                        this.OnPropertyChanged("blk_transaction_expression_real_name");
                    }
                }
                else {
                    this.blk_transaction_expression_real_nameField = value;
                    this.OnPropertyChanged("blk_transaction_expression_real_name");
                }
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable=true)]
        public string blk_sql_statement {
            get {
                return this.blk_sql_statementField;
            }
            set {
                if ((this.blk_sql_statementField != null)) {
                    if ((this.blk_sql_statementField.Equals(value) != true)) {
                        this.blk_sql_statementField = value;
                        this.OnPropertyChanged("blk_sql_statement");
                    }
                }
                else {
                    this.blk_sql_statementField = value;
                    this.OnPropertyChanged("blk_sql_statement");
                }
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public iea_blocks_vBlk_sql_mode blk_sql_mode {
            get {
                return this.blk_sql_modeField;
            }
            set {
                if ((this.blk_sql_modeField.Equals(value) != true)) {
                    this.blk_sql_modeField = value;
                    this.OnPropertyChanged("blk_sql_mode");
                }
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable=true)]
        public string blk_layout_range {
            get {
                return this.blk_layout_rangeField;
            }
            set {
                if ((this.blk_layout_rangeField != null)) {
                    if ((this.blk_layout_rangeField.Equals(value) != true)) {
                        this.blk_layout_rangeField = value;
                        this.OnPropertyChanged("blk_layout_range");
                    }
                }
                else {
                    this.blk_layout_rangeField = value;
                    this.OnPropertyChanged("blk_layout_range");
                }
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public iea_blocks_vBlk_repeat_columns_along blk_repeat_columns_along {
            get {
                return this.blk_repeat_columns_alongField;
            }
            set {
                if ((this.blk_repeat_columns_alongField.Equals(value) != true)) {
                    this.blk_repeat_columns_alongField = value;
                    this.OnPropertyChanged("blk_repeat_columns_along");
                }
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public iea_blocks_vBlk_repeat_columns_direction blk_repeat_columns_direction {
            get {
                return this.blk_repeat_columns_directionField;
            }
            set {
                if ((this.blk_repeat_columns_directionField.Equals(value) != true)) {
                    this.blk_repeat_columns_directionField = value;
                    this.OnPropertyChanged("blk_repeat_columns_direction");
                }
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public iea_blocks_vBlk_repeat_rows_along blk_repeat_rows_along {
            get {
                return this.blk_repeat_rows_alongField;
            }
            set {
                if ((this.blk_repeat_rows_alongField.Equals(value) != true)) {
                    this.blk_repeat_rows_alongField = value;
                    this.OnPropertyChanged("blk_repeat_rows_along");
                }
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public iea_blocks_vBlk_repeat_rows_direction blk_repeat_rows_direction {
            get {
                return this.blk_repeat_rows_directionField;
            }
            set {
                if ((this.blk_repeat_rows_directionField.Equals(value) != true)) {
                    this.blk_repeat_rows_directionField = value;
                    this.OnPropertyChanged("blk_repeat_rows_direction");
                }
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public bool blk_active_flag {
            get {
                return this.blk_active_flagField;
            }
            set {
                if ((this.blk_active_flagField.Equals(value) != true)) {
                    this.blk_active_flagField = value;
                    this.OnPropertyChanged("blk_active_flag");
                }
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public bool blk_allow_insert_flag {
            get {
                return this.blk_allow_insert_flagField;
            }
            set {
                if ((this.blk_allow_insert_flagField.Equals(value) != true)) {
                    this.blk_allow_insert_flagField = value;
                    this.OnPropertyChanged("blk_allow_insert_flag");
                }
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public bool blk_allow_update_flag {
            get {
                return this.blk_allow_update_flagField;
            }
            set {
                if ((this.blk_allow_update_flagField.Equals(value) != true)) {
                    this.blk_allow_update_flagField = value;
                    this.OnPropertyChanged("blk_allow_update_flag");
                }
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public bool blk_allow_delete_flag {
            get {
                return this.blk_allow_delete_flagField;
            }
            set {
                if ((this.blk_allow_delete_flagField.Equals(value) != true)) {
                    this.blk_allow_delete_flagField = value;
                    this.OnPropertyChanged("blk_allow_delete_flag");
                }
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public bool blk_fixed_position {
            get {
                return this.blk_fixed_positionField;
            }
            set {
                if ((this.blk_fixed_positionField.Equals(value) != true)) {
                    this.blk_fixed_positionField = value;
                    this.OnPropertyChanged("blk_fixed_position");
                }
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable=true)]
        public System.Nullable<long> blk_start_position_x {
            get {
                return this.blk_start_position_xField;
            }
            set {
                if ((this.blk_start_position_xField.HasValue != false)) {
                    if ((this.blk_start_position_xField.Equals(value) != true)) {
                        this.blk_start_position_xField = value;
                        this.OnPropertyChanged("blk_start_position_x");
                    }
                }
                else {
                    this.blk_start_position_xField = value;
                    this.OnPropertyChanged("blk_start_position_x");
                }
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool blk_start_position_xSpecified {
            get {
                return this.blk_start_position_xField.HasValue;
            }
            set {
                if ((this.blk_start_position_xFieldSpecified.Equals(value) != true)) {
                    this.blk_start_position_xFieldSpecified = value;
                    this.OnPropertyChanged("blk_start_position_xSpecified");
                }
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable=true)]
        public System.Nullable<long> blk_start_position_y {
            get {
                return this.blk_start_position_yField;
            }
            set {
                if ((this.blk_start_position_yField.HasValue != false)) {
                    if ((this.blk_start_position_yField.Equals(value) != true)) {
                        this.blk_start_position_yField = value;
                        this.OnPropertyChanged("blk_start_position_y");
                    }
                }
                else {
                    this.blk_start_position_yField = value;
                    this.OnPropertyChanged("blk_start_position_y");
                }
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool blk_start_position_ySpecified {
            get {
                return this.blk_start_position_yField.HasValue;
            }
            set {
                if ((this.blk_start_position_yFieldSpecified.Equals(value) != true)) {
                    this.blk_start_position_yFieldSpecified = value;
                    this.OnPropertyChanged("blk_start_position_ySpecified");
                }
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable=true)]
        public System.Nullable<long> blk_start_position_z {
            get {
                return this.blk_start_position_zField;
            }
            set {
                if ((this.blk_start_position_zField.HasValue != false)) {
                    if ((this.blk_start_position_zField.Equals(value) != true)) {
                        this.blk_start_position_zField = value;
                        this.OnPropertyChanged("blk_start_position_z");
                    }
                }
                else {
                    this.blk_start_position_zField = value;
                    this.OnPropertyChanged("blk_start_position_z");
                }
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool blk_start_position_zSpecified {
            get {
                return this.blk_start_position_zField.HasValue;
            }
            set {
                if ((this.blk_start_position_zFieldSpecified.Equals(value) != true)) {
                    this.blk_start_position_zFieldSpecified = value;
                    this.OnPropertyChanged("blk_start_position_zSpecified");
                }
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable=true)]
        public System.Nullable<long> blk_id_anchor_to {
            get {
                return this.blk_id_anchor_toField;
            }
            set {
                if ((this.blk_id_anchor_toField.HasValue != false)) {
                    if ((this.blk_id_anchor_toField.Equals(value) != true)) {
                        this.blk_id_anchor_toField = value;
                        this.OnPropertyChanged("blk_id_anchor_to");
                    }
                }
                else {
                    this.blk_id_anchor_toField = value;
                    this.OnPropertyChanged("blk_id_anchor_to");
                }
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool blk_id_anchor_toSpecified {
            get {
                return this.blk_id_anchor_toField.HasValue;
            }
            set {
                if ((this.blk_id_anchor_toFieldSpecified.Equals(value) != true)) {
                    this.blk_id_anchor_toFieldSpecified = value;
                    this.OnPropertyChanged("blk_id_anchor_toSpecified");
                }
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable=true)]
        public System.Nullable<iea_blocks_vBlk_anchor_to_corner> blk_anchor_to_corner {
            get {
                return this.blk_anchor_to_cornerField;
            }
            set {
                if ((this.blk_anchor_to_cornerField.HasValue != false)) {
                    if ((this.blk_anchor_to_cornerField.Equals(value) != true)) {
                        this.blk_anchor_to_cornerField = value;
                        this.OnPropertyChanged("blk_anchor_to_corner");
                    }
                }
                else {
                    this.blk_anchor_to_cornerField = value;
                    this.OnPropertyChanged("blk_anchor_to_corner");
                }
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool blk_anchor_to_cornerSpecified {
            get {
                return this.blk_anchor_to_cornerField.HasValue;
            }
            set {
                if ((this.blk_anchor_to_cornerFieldSpecified.Equals(value) != true)) {
                    this.blk_anchor_to_cornerFieldSpecified = value;
                    this.OnPropertyChanged("blk_anchor_to_cornerSpecified");
                }
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable=true)]
        public System.Nullable<long> blk_anchor_offset_x {
            get {
                return this.blk_anchor_offset_xField;
            }
            set {
                if ((this.blk_anchor_offset_xField.HasValue != false)) {
                    if ((this.blk_anchor_offset_xField.Equals(value) != true)) {
                        this.blk_anchor_offset_xField = value;
                        this.OnPropertyChanged("blk_anchor_offset_x");
                    }
                }
                else {
                    this.blk_anchor_offset_xField = value;
                    this.OnPropertyChanged("blk_anchor_offset_x");
                }
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool blk_anchor_offset_xSpecified {
            get {
                return this.blk_anchor_offset_xField.HasValue;
            }
            set {
                if ((this.blk_anchor_offset_xFieldSpecified.Equals(value) != true)) {
                    this.blk_anchor_offset_xFieldSpecified = value;
                    this.OnPropertyChanged("blk_anchor_offset_xSpecified");
                }
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable=true)]
        public System.Nullable<long> blk_anchor_offset_y {
            get {
                return this.blk_anchor_offset_yField;
            }
            set {
                if ((this.blk_anchor_offset_yField.HasValue != false)) {
                    if ((this.blk_anchor_offset_yField.Equals(value) != true)) {
                        this.blk_anchor_offset_yField = value;
                        this.OnPropertyChanged("blk_anchor_offset_y");
                    }
                }
                else {
                    this.blk_anchor_offset_yField = value;
                    this.OnPropertyChanged("blk_anchor_offset_y");
                }
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool blk_anchor_offset_ySpecified {
            get {
                return this.blk_anchor_offset_yField.HasValue;
            }
            set {
                if ((this.blk_anchor_offset_yFieldSpecified.Equals(value) != true)) {
                    this.blk_anchor_offset_yFieldSpecified = value;
                    this.OnPropertyChanged("blk_anchor_offset_ySpecified");
                }
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable=true)]
        public System.Nullable<long> blk_anchor_offset_z {
            get {
                return this.blk_anchor_offset_zField;
            }
            set {
                if ((this.blk_anchor_offset_zField.HasValue != false)) {
                    if ((this.blk_anchor_offset_zField.Equals(value) != true)) {
                        this.blk_anchor_offset_zField = value;
                        this.OnPropertyChanged("blk_anchor_offset_z");
                    }
                }
                else {
                    this.blk_anchor_offset_zField = value;
                    this.OnPropertyChanged("blk_anchor_offset_z");
                }
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool blk_anchor_offset_zSpecified {
            get {
                return this.blk_anchor_offset_zField.HasValue;
            }
            set {
                if ((this.blk_anchor_offset_zFieldSpecified.Equals(value) != true)) {
                    this.blk_anchor_offset_zFieldSpecified = value;
                    this.OnPropertyChanged("blk_anchor_offset_zSpecified");
                }
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable=true)]
        public System.Nullable<long> blk_constrain_min_x {
            get {
                return this.blk_constrain_min_xField;
            }
            set {
                if ((this.blk_constrain_min_xField.HasValue != false)) {
                    if ((this.blk_constrain_min_xField.Equals(value) != true)) {
                        this.blk_constrain_min_xField = value;
                        this.OnPropertyChanged("blk_constrain_min_x");
                    }
                }
                else {
                    this.blk_constrain_min_xField = value;
                    this.OnPropertyChanged("blk_constrain_min_x");
                }
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool blk_constrain_min_xSpecified {
            get {
                return this.blk_constrain_min_xField.HasValue;
            }
            set {
                if ((this.blk_constrain_min_xFieldSpecified.Equals(value) != true)) {
                    this.blk_constrain_min_xFieldSpecified = value;
                    this.OnPropertyChanged("blk_constrain_min_xSpecified");
                }
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable=true)]
        public System.Nullable<long> blk_constrain_max_x {
            get {
                return this.blk_constrain_max_xField;
            }
            set {
                if ((this.blk_constrain_max_xField.HasValue != false)) {
                    if ((this.blk_constrain_max_xField.Equals(value) != true)) {
                        this.blk_constrain_max_xField = value;
                        this.OnPropertyChanged("blk_constrain_max_x");
                    }
                }
                else {
                    this.blk_constrain_max_xField = value;
                    this.OnPropertyChanged("blk_constrain_max_x");
                }
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool blk_constrain_max_xSpecified {
            get {
                return this.blk_constrain_max_xField.HasValue;
            }
            set {
                if ((this.blk_constrain_max_xFieldSpecified.Equals(value) != true)) {
                    this.blk_constrain_max_xFieldSpecified = value;
                    this.OnPropertyChanged("blk_constrain_max_xSpecified");
                }
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable=true)]
        public System.Nullable<long> blk_constrain_min_y {
            get {
                return this.blk_constrain_min_yField;
            }
            set {
                if ((this.blk_constrain_min_yField.HasValue != false)) {
                    if ((this.blk_constrain_min_yField.Equals(value) != true)) {
                        this.blk_constrain_min_yField = value;
                        this.OnPropertyChanged("blk_constrain_min_y");
                    }
                }
                else {
                    this.blk_constrain_min_yField = value;
                    this.OnPropertyChanged("blk_constrain_min_y");
                }
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool blk_constrain_min_ySpecified {
            get {
                return this.blk_constrain_min_yField.HasValue;
            }
            set {
                if ((this.blk_constrain_min_yFieldSpecified.Equals(value) != true)) {
                    this.blk_constrain_min_yFieldSpecified = value;
                    this.OnPropertyChanged("blk_constrain_min_ySpecified");
                }
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable=true)]
        public System.Nullable<long> blk_constrain_max_y {
            get {
                return this.blk_constrain_max_yField;
            }
            set {
                if ((this.blk_constrain_max_yField.HasValue != false)) {
                    if ((this.blk_constrain_max_yField.Equals(value) != true)) {
                        this.blk_constrain_max_yField = value;
                        this.OnPropertyChanged("blk_constrain_max_y");
                    }
                }
                else {
                    this.blk_constrain_max_yField = value;
                    this.OnPropertyChanged("blk_constrain_max_y");
                }
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool blk_constrain_max_ySpecified {
            get {
                return this.blk_constrain_max_yField.HasValue;
            }
            set {
                if ((this.blk_constrain_max_yFieldSpecified.Equals(value) != true)) {
                    this.blk_constrain_max_yFieldSpecified = value;
                    this.OnPropertyChanged("blk_constrain_max_ySpecified");
                }
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable=true)]
        public System.Nullable<long> blk_constrain_min_z {
            get {
                return this.blk_constrain_min_zField;
            }
            set {
                if ((this.blk_constrain_min_zField.HasValue != false)) {
                    if ((this.blk_constrain_min_zField.Equals(value) != true)) {
                        this.blk_constrain_min_zField = value;
                        this.OnPropertyChanged("blk_constrain_min_z");
                    }
                }
                else {
                    this.blk_constrain_min_zField = value;
                    this.OnPropertyChanged("blk_constrain_min_z");
                }
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool blk_constrain_min_zSpecified {
            get {
                return this.blk_constrain_min_zField.HasValue;
            }
            set {
                if ((this.blk_constrain_min_zFieldSpecified.Equals(value) != true)) {
                    this.blk_constrain_min_zFieldSpecified = value;
                    this.OnPropertyChanged("blk_constrain_min_zSpecified");
                }
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable=true)]
        public System.Nullable<long> blk_constrain_max_z {
            get {
                return this.blk_constrain_max_zField;
            }
            set {
                if ((this.blk_constrain_max_zField.HasValue != false)) {
                    if ((this.blk_constrain_max_zField.Equals(value) != true)) {
                        this.blk_constrain_max_zField = value;
                        this.OnPropertyChanged("blk_constrain_max_z");
                    }
                }
                else {
                    this.blk_constrain_max_zField = value;
                    this.OnPropertyChanged("blk_constrain_max_z");
                }
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool blk_constrain_max_zSpecified {
            get {
                return this.blk_constrain_max_zField.HasValue;
            }
            set {
                if ((this.blk_constrain_max_zFieldSpecified.Equals(value) != true)) {
                    this.blk_constrain_max_zFieldSpecified = value;
                    this.OnPropertyChanged("blk_constrain_max_zSpecified");
                }
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public long blk_border_width_left {
            get {
                return this.blk_border_width_leftField;
            }
            set {
                if ((this.blk_border_width_leftField.Equals(value) != true)) {
                    this.blk_border_width_leftField = value;
                    this.OnPropertyChanged("blk_border_width_left");
                }
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public long blk_border_width_right {
            get {
                return this.blk_border_width_rightField;
            }
            set {
                if ((this.blk_border_width_rightField.Equals(value) != true)) {
                    this.blk_border_width_rightField = value;
                    this.OnPropertyChanged("blk_border_width_right");
                }
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public long blk_border_width_top {
            get {
                return this.blk_border_width_topField;
            }
            set {
                if ((this.blk_border_width_topField.Equals(value) != true)) {
                    this.blk_border_width_topField = value;
                    this.OnPropertyChanged("blk_border_width_top");
                }
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public long blk_border_width_bottom {
            get {
                return this.blk_border_width_bottomField;
            }
            set {
                if ((this.blk_border_width_bottomField.Equals(value) != true)) {
                    this.blk_border_width_bottomField = value;
                    this.OnPropertyChanged("blk_border_width_bottom");
                }
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public long blk_border_width_front {
            get {
                return this.blk_border_width_frontField;
            }
            set {
                if ((this.blk_border_width_frontField.Equals(value) != true)) {
                    this.blk_border_width_frontField = value;
                    this.OnPropertyChanged("blk_border_width_front");
                }
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public long blk_border_width_behind {
            get {
                return this.blk_border_width_behindField;
            }
            set {
                if ((this.blk_border_width_behindField.Equals(value) != true)) {
                    this.blk_border_width_behindField = value;
                    this.OnPropertyChanged("blk_border_width_behind");
                }
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable=true)]
        public string blk_comment {
            get {
                return this.blk_commentField;
            }
            set {
                if ((this.blk_commentField != null)) {
                    if ((this.blk_commentField.Equals(value) != true)) {
                        this.blk_commentField = value;
                        this.OnPropertyChanged("blk_comment");
                    }
                }
                else {
                    this.blk_commentField = value;
                    this.OnPropertyChanged("blk_comment");
                }
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable=true)]
        public string blk_named_range_data {
            get {
                return this.blk_named_range_dataField;
            }
            set {
                if ((this.blk_named_range_dataField != null)) {
                    if ((this.blk_named_range_dataField.Equals(value) != true)) {
                        this.blk_named_range_dataField = value;
                        this.OnPropertyChanged("blk_named_range_data");
                    }
                }
                else {
                    this.blk_named_range_dataField = value;
                    this.OnPropertyChanged("blk_named_range_data");
                }
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable=true)]
        public string blk_named_range_border {
            get {
                return this.blk_named_range_borderField;
            }
            set {
                if ((this.blk_named_range_borderField != null)) {
                    if ((this.blk_named_range_borderField.Equals(value) != true)) {
                        this.blk_named_range_borderField = value;
                        this.OnPropertyChanged("blk_named_range_border");
                    }
                }
                else {
                    this.blk_named_range_borderField = value;
                    this.OnPropertyChanged("blk_named_range_border");
                }
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable=true)]
        public System.Nullable<long> blk_last_transaction_seen {
            get {
                return this.blk_last_transaction_seenField;
            }
            set {
                if ((this.blk_last_transaction_seenField.HasValue != false)) {
                    if ((this.blk_last_transaction_seenField.Equals(value) != true)) {
                        this.blk_last_transaction_seenField = value;
                        this.OnPropertyChanged("blk_last_transaction_seen");
                    }
                }
                else {
                    this.blk_last_transaction_seenField = value;
                    this.OnPropertyChanged("blk_last_transaction_seen");
                }
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool blk_last_transaction_seenSpecified {
            get {
                return this.blk_last_transaction_seenField.HasValue;
            }
            set {
                if ((this.blk_last_transaction_seenFieldSpecified.Equals(value) != true)) {
                    this.blk_last_transaction_seenFieldSpecified = value;
                    this.OnPropertyChanged("blk_last_transaction_seenSpecified");
                }
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable=true)]
        public System.Nullable<long> blk_current_min_x {
            get {
                return this.blk_current_min_xField;
            }
            set {
                if ((this.blk_current_min_xField.HasValue != false)) {
                    if ((this.blk_current_min_xField.Equals(value) != true)) {
                        this.blk_current_min_xField = value;
                        this.OnPropertyChanged("blk_current_min_x");
                    }
                }
                else {
                    this.blk_current_min_xField = value;
                    this.OnPropertyChanged("blk_current_min_x");
                }
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool blk_current_min_xSpecified {
            get {
                return this.blk_current_min_xField.HasValue;
            }
            set {
                if ((this.blk_current_min_xFieldSpecified.Equals(value) != true)) {
                    this.blk_current_min_xFieldSpecified = value;
                    this.OnPropertyChanged("blk_current_min_xSpecified");
                }
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable=true)]
        public System.Nullable<long> blk_current_max_x {
            get {
                return this.blk_current_max_xField;
            }
            set {
                if ((this.blk_current_max_xField.HasValue != false)) {
                    if ((this.blk_current_max_xField.Equals(value) != true)) {
                        this.blk_current_max_xField = value;
                        this.OnPropertyChanged("blk_current_max_x");
                    }
                }
                else {
                    this.blk_current_max_xField = value;
                    this.OnPropertyChanged("blk_current_max_x");
                }
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool blk_current_max_xSpecified {
            get {
                return this.blk_current_max_xField.HasValue;
            }
            set {
                if ((this.blk_current_max_xFieldSpecified.Equals(value) != true)) {
                    this.blk_current_max_xFieldSpecified = value;
                    this.OnPropertyChanged("blk_current_max_xSpecified");
                }
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable=true)]
        public System.Nullable<long> blk_current_min_y {
            get {
                return this.blk_current_min_yField;
            }
            set {
                if ((this.blk_current_min_yField.HasValue != false)) {
                    if ((this.blk_current_min_yField.Equals(value) != true)) {
                        this.blk_current_min_yField = value;
                        this.OnPropertyChanged("blk_current_min_y");
                    }
                }
                else {
                    this.blk_current_min_yField = value;
                    this.OnPropertyChanged("blk_current_min_y");
                }
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool blk_current_min_ySpecified {
            get {
                return this.blk_current_min_yField.HasValue;
            }
            set {
                if ((this.blk_current_min_yFieldSpecified.Equals(value) != true)) {
                    this.blk_current_min_yFieldSpecified = value;
                    this.OnPropertyChanged("blk_current_min_ySpecified");
                }
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable=true)]
        public System.Nullable<long> blk_current_max_y {
            get {
                return this.blk_current_max_yField;
            }
            set {
                if ((this.blk_current_max_yField.HasValue != false)) {
                    if ((this.blk_current_max_yField.Equals(value) != true)) {
                        this.blk_current_max_yField = value;
                        this.OnPropertyChanged("blk_current_max_y");
                    }
                }
                else {
                    this.blk_current_max_yField = value;
                    this.OnPropertyChanged("blk_current_max_y");
                }
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool blk_current_max_ySpecified {
            get {
                return this.blk_current_max_yField.HasValue;
            }
            set {
                if ((this.blk_current_max_yFieldSpecified.Equals(value) != true)) {
                    this.blk_current_max_yFieldSpecified = value;
                    this.OnPropertyChanged("blk_current_max_ySpecified");
                }
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable=true)]
        public System.Nullable<long> blk_current_min_z {
            get {
                return this.blk_current_min_zField;
            }
            set {
                if ((this.blk_current_min_zField.HasValue != false)) {
                    if ((this.blk_current_min_zField.Equals(value) != true)) {
                        this.blk_current_min_zField = value;
                        this.OnPropertyChanged("blk_current_min_z");
                    }
                }
                else {
                    this.blk_current_min_zField = value;
                    this.OnPropertyChanged("blk_current_min_z");
                }
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool blk_current_min_zSpecified {
            get {
                return this.blk_current_min_zField.HasValue;
            }
            set {
                if ((this.blk_current_min_zFieldSpecified.Equals(value) != true)) {
                    this.blk_current_min_zFieldSpecified = value;
                    this.OnPropertyChanged("blk_current_min_zSpecified");
                }
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable=true)]
        public System.Nullable<long> blk_current_max_z {
            get {
                return this.blk_current_max_zField;
            }
            set {
                if ((this.blk_current_max_zField.HasValue != false)) {
                    if ((this.blk_current_max_zField.Equals(value) != true)) {
                        this.blk_current_max_zField = value;
                        this.OnPropertyChanged("blk_current_max_z");
                    }
                }
                else {
                    this.blk_current_max_zField = value;
                    this.OnPropertyChanged("blk_current_max_z");
                }
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool blk_current_max_zSpecified {
            get {
                return this.blk_current_max_zField.HasValue;
            }
            set {
                if ((this.blk_current_max_zFieldSpecified.Equals(value) != true)) {
                    this.blk_current_max_zFieldSpecified = value;
                    this.OnPropertyChanged("blk_current_max_zSpecified");
                }
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable=true)]
        public System.Nullable<bool> blk_has_done_layout {
            get {
                return this.blk_has_done_layoutField;
            }
            set {
                if ((this.blk_has_done_layoutField.HasValue != false)) {
                    if ((this.blk_has_done_layoutField.Equals(value) != true)) {
                        this.blk_has_done_layoutField = value;
                        this.OnPropertyChanged("blk_has_done_layout");
                    }
                }
                else {
                    this.blk_has_done_layoutField = value;
                    this.OnPropertyChanged("blk_has_done_layout");
                }
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool blk_has_done_layoutSpecified {
            get {
                return this.blk_has_done_layoutField.HasValue;
            }
            set {
                if ((this.blk_has_done_layoutFieldSpecified.Equals(value) != true)) {
                    this.blk_has_done_layoutFieldSpecified = value;
                    this.OnPropertyChanged("blk_has_done_layoutSpecified");
                }
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public long blk_stat_downloads_success {
            get {
                return this.blk_stat_downloads_successField;
            }
            set {
                if ((this.blk_stat_downloads_successField.Equals(value) != true)) {
                    this.blk_stat_downloads_successField = value;
                    this.OnPropertyChanged("blk_stat_downloads_success");
                }
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public long blk_stat_uploads_success {
            get {
                return this.blk_stat_uploads_successField;
            }
            set {
                if ((this.blk_stat_uploads_successField.Equals(value) != true)) {
                    this.blk_stat_uploads_successField = value;
                    this.OnPropertyChanged("blk_stat_uploads_success");
                }
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public long blk_stat_downloads_total {
            get {
                return this.blk_stat_downloads_totalField;
            }
            set {
                if ((this.blk_stat_downloads_totalField.Equals(value) != true)) {
                    this.blk_stat_downloads_totalField = value;
                    this.OnPropertyChanged("blk_stat_downloads_total");
                }
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public long blk_stat_uploads_total {
            get {
                return this.blk_stat_uploads_totalField;
            }
            set {
                if ((this.blk_stat_uploads_totalField.Equals(value) != true)) {
                    this.blk_stat_uploads_totalField = value;
                    this.OnPropertyChanged("blk_stat_uploads_total");
                }
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public long blk_stat_rows_downloaded {
            get {
                return this.blk_stat_rows_downloadedField;
            }
            set {
                if ((this.blk_stat_rows_downloadedField.Equals(value) != true)) {
                    this.blk_stat_rows_downloadedField = value;
                    this.OnPropertyChanged("blk_stat_rows_downloaded");
                }
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public long blk_stat_rows_uploaded {
            get {
                return this.blk_stat_rows_uploadedField;
            }
            set {
                if ((this.blk_stat_rows_uploadedField.Equals(value) != true)) {
                    this.blk_stat_rows_uploadedField = value;
                    this.OnPropertyChanged("blk_stat_rows_uploaded");
                }
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public long blk_stat_time_ms_downloads_total {
            get {
                return this.blk_stat_time_ms_downloads_totalField;
            }
            set {
                if ((this.blk_stat_time_ms_downloads_totalField.Equals(value) != true)) {
                    this.blk_stat_time_ms_downloads_totalField = value;
                    this.OnPropertyChanged("blk_stat_time_ms_downloads_total");
                }
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public long blk_stat_time_ms_downloads_min {
            get {
                return this.blk_stat_time_ms_downloads_minField;
            }
            set {
                if ((this.blk_stat_time_ms_downloads_minField.Equals(value) != true)) {
                    this.blk_stat_time_ms_downloads_minField = value;
                    this.OnPropertyChanged("blk_stat_time_ms_downloads_min");
                }
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public long blk_stat_time_ms_downloads_max {
            get {
                return this.blk_stat_time_ms_downloads_maxField;
            }
            set {
                if ((this.blk_stat_time_ms_downloads_maxField.Equals(value) != true)) {
                    this.blk_stat_time_ms_downloads_maxField = value;
                    this.OnPropertyChanged("blk_stat_time_ms_downloads_max");
                }
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public long blk_stat_time_ms_uploads_total {
            get {
                return this.blk_stat_time_ms_uploads_totalField;
            }
            set {
                if ((this.blk_stat_time_ms_uploads_totalField.Equals(value) != true)) {
                    this.blk_stat_time_ms_uploads_totalField = value;
                    this.OnPropertyChanged("blk_stat_time_ms_uploads_total");
                }
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public long blk_stat_time_ms_uploads_min {
            get {
                return this.blk_stat_time_ms_uploads_minField;
            }
            set {
                if ((this.blk_stat_time_ms_uploads_minField.Equals(value) != true)) {
                    this.blk_stat_time_ms_uploads_minField = value;
                    this.OnPropertyChanged("blk_stat_time_ms_uploads_min");
                }
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public long blk_stat_time_ms_uploads_max {
            get {
                return this.blk_stat_time_ms_uploads_maxField;
            }
            set {
                if ((this.blk_stat_time_ms_uploads_maxField.Equals(value) != true)) {
                    this.blk_stat_time_ms_uploads_maxField = value;
                    this.OnPropertyChanged("blk_stat_time_ms_uploads_max");
                }
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable=true)]
        public string blk_on_before_download {
            get {
                return this.blk_on_before_downloadField;
            }
            set {
                if ((this.blk_on_before_downloadField != null)) {
                    if ((this.blk_on_before_downloadField.Equals(value) != true)) {
                        this.blk_on_before_downloadField = value;
                        this.OnPropertyChanged("blk_on_before_download");
                    }
                }
                else {
                    this.blk_on_before_downloadField = value;
                    this.OnPropertyChanged("blk_on_before_download");
                }
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable=true)]
        public string blk_on_after_download {
            get {
                return this.blk_on_after_downloadField;
            }
            set {
                if ((this.blk_on_after_downloadField != null)) {
                    if ((this.blk_on_after_downloadField.Equals(value) != true)) {
                        this.blk_on_after_downloadField = value;
                        this.OnPropertyChanged("blk_on_after_download");
                    }
                }
                else {
                    this.blk_on_after_downloadField = value;
                    this.OnPropertyChanged("blk_on_after_download");
                }
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable=true)]
        public string blk_on_before_upload {
            get {
                return this.blk_on_before_uploadField;
            }
            set {
                if ((this.blk_on_before_uploadField != null)) {
                    if ((this.blk_on_before_uploadField.Equals(value) != true)) {
                        this.blk_on_before_uploadField = value;
                        this.OnPropertyChanged("blk_on_before_upload");
                    }
                }
                else {
                    this.blk_on_before_uploadField = value;
                    this.OnPropertyChanged("blk_on_before_upload");
                }
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable=true)]
        public string blk_on_after_upload {
            get {
                return this.blk_on_after_uploadField;
            }
            set {
                if ((this.blk_on_after_uploadField != null)) {
                    if ((this.blk_on_after_uploadField.Equals(value) != true)) {
                        this.blk_on_after_uploadField = value;
                        this.OnPropertyChanged("blk_on_after_upload");
                    }
                }
                else {
                    this.blk_on_after_uploadField = value;
                    this.OnPropertyChanged("blk_on_after_upload");
                }
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable=true)]
        public string blk_instead_of_insert {
            get {
                return this.blk_instead_of_insertField;
            }
            set {
                if ((this.blk_instead_of_insertField != null)) {
                    if ((this.blk_instead_of_insertField.Equals(value) != true)) {
                        this.blk_instead_of_insertField = value;
                        this.OnPropertyChanged("blk_instead_of_insert");
                    }
                }
                else {
                    this.blk_instead_of_insertField = value;
                    this.OnPropertyChanged("blk_instead_of_insert");
                }
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable=true)]
        public string blk_instead_of_update {
            get {
                return this.blk_instead_of_updateField;
            }
            set {
                if ((this.blk_instead_of_updateField != null)) {
                    if ((this.blk_instead_of_updateField.Equals(value) != true)) {
                        this.blk_instead_of_updateField = value;
                        this.OnPropertyChanged("blk_instead_of_update");
                    }
                }
                else {
                    this.blk_instead_of_updateField = value;
                    this.OnPropertyChanged("blk_instead_of_update");
                }
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable=true)]
        public string blk_instead_of_delete {
            get {
                return this.blk_instead_of_deleteField;
            }
            set {
                if ((this.blk_instead_of_deleteField != null)) {
                    if ((this.blk_instead_of_deleteField.Equals(value) != true)) {
                        this.blk_instead_of_deleteField = value;
                        this.OnPropertyChanged("blk_instead_of_delete");
                    }
                }
                else {
                    this.blk_instead_of_deleteField = value;
                    this.OnPropertyChanged("blk_instead_of_delete");
                }
            }
        }
        
        private static System.Xml.Serialization.XmlSerializer Serializer
        {
            get
            {
                if ((serializer == null))
                {
                    serializer = new System.Xml.Serialization.XmlSerializer(typeof(iea_blocks_v));
                }
                return serializer;
            }
        }
        
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        
        public virtual void OnPropertyChanged(string propertyName)
        {
            System.ComponentModel.PropertyChangedEventHandler handler = this.PropertyChanged;
            if ((handler != null)) {
                handler(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }

        #region Serialize/Deserialize
        /// <summary>
        /// Serializes current iea_blocks_v object into an XML document
        /// </summary>
        /// <returns>string XML value</returns>
        public virtual string Serialize()
        {
            System.IO.StreamReader streamReader = null;
            System.IO.MemoryStream memoryStream = null;
            try
            {
                memoryStream = new System.IO.MemoryStream();
                Serializer.Serialize(memoryStream, this);
                memoryStream.Seek(0, System.IO.SeekOrigin.Begin);
                streamReader = new System.IO.StreamReader(memoryStream);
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
        /// Deserializes workflow markup into an iea_blocks_v object
        /// </summary>
        /// <param name="xml">string workflow markup to deserialize</param>
        /// <param name="obj">Output iea_blocks_v object</param>
        /// <param name="exception">output Exception value if deserialize failed</param>
        /// <returns>true if this XmlSerializer can deserialize the object; otherwise, false</returns>
        public static bool Deserialize(string xml, out iea_blocks_v obj, out System.Exception exception)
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
        
        public static bool Deserialize(string xml, out iea_blocks_v obj)
        {
            System.Exception exception = null;
            return Deserialize(xml, out obj, out exception);
        }
        
        public static iea_blocks_v Deserialize(string xml)
        {
            System.IO.StringReader stringReader = null;
            try
            {
                stringReader = new System.IO.StringReader(xml);
                return ((iea_blocks_v)(Serializer.Deserialize(System.Xml.XmlReader.Create(stringReader))));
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
        /// Serializes current iea_blocks_v object into file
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
            System.IO.StreamWriter streamWriter = null;
            try
            {
                string xmlString = Serialize();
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
        
        /// <summary>
        /// Deserializes xml markup from file into an iea_blocks_v object
        /// </summary>
        /// <param name="fileName">string xml file to load and deserialize</param>
        /// <param name="obj">Output iea_blocks_v object</param>
        /// <param name="exception">output Exception value if deserialize failed</param>
        /// <returns>true if this XmlSerializer can deserialize the object; otherwise, false</returns>
        public static bool LoadFromFile(string fileName, out iea_blocks_v obj, out System.Exception exception)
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
        
        public static bool LoadFromFile(string fileName, out iea_blocks_v obj)
        {
            System.Exception exception = null;
            return LoadFromFile(fileName, out obj, out exception);
        }
        
        public static iea_blocks_v LoadFromFile(string fileName)
        {
            System.IO.FileStream file = null;
            System.IO.StreamReader sr = null;
            try
            {
                file = new System.IO.FileStream(fileName, System.IO.FileMode.Open, System.IO.FileAccess.Read);
                sr = new System.IO.StreamReader(file);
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
        #endregion
        
        /// <summary>
        /// Clones a iea_blocks_v object
        /// </summary>
        /// <returns>Cloned object</returns>
        public virtual iea_blocks_v Clone()
        {
            return ((iea_blocks_v)(this.MemberwiseClone()));
        }
    }
}
