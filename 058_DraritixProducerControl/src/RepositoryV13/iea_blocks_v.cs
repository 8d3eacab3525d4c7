using System;
using System.CodeDom.Compiler;
using System.ComponentModel;
using System.IO;
using System.Xml;
using System.Xml.Serialization;
namespace Draritix.Producer.Control.RepositoryV13 {
    [XmlRoot(Namespace="", IsNullable=true)]
    [GeneratedCode("Xsd2Code", "3.4.0.32990")]
    [DesignerCategory("code")]
    [Serializable()]
    public class iea_blocks_v : INotifyPropertyChanged {
        [EditorBrowsable(EditorBrowsableState.Never)]
        private long blk_idField;
        
        [EditorBrowsable(EditorBrowsableState.Never)]
        private long mdl_idField;
        
        [EditorBrowsable(EditorBrowsableState.Never)]
        private string blk_codeField;
        
        [EditorBrowsable(EditorBrowsableState.Never)]
        private string blk_label_singularField;
        
        [EditorBrowsable(EditorBrowsableState.Never)]
        private string blk_label_pluralField;
        
        [EditorBrowsable(EditorBrowsableState.Never)]
        private string blk_download_orderField;
        
        [EditorBrowsable(EditorBrowsableState.Never)]
        private string blk_upload_orderField;
        
        [EditorBrowsable(EditorBrowsableState.Never)]
        private string blk_select_business_objectField;
        
        [EditorBrowsable(EditorBrowsableState.Never)]
        private string blk_select_clauseField;
        
        [EditorBrowsable(EditorBrowsableState.Never)]
        private string blk_select_filter_clauseField;
        
        [EditorBrowsable(EditorBrowsableState.Never)]
        private string blk_select_ordering_clauseField;
        
        [EditorBrowsable(EditorBrowsableState.Never)]
        private string blk_primary_key_expressionField;
        
        [EditorBrowsable(EditorBrowsableState.Never)]
        private string blk_primary_key_expression_real_nameField;
        
        [EditorBrowsable(EditorBrowsableState.Never)]
        private string blk_transaction_expressionField;
        
        [EditorBrowsable(EditorBrowsableState.Never)]
        private string blk_transaction_expression_real_nameField;
        
        [EditorBrowsable(EditorBrowsableState.Never)]
        private string blk_sql_statementField;
        
        [EditorBrowsable(EditorBrowsableState.Never)]
        private string blk_layout_rangeField;
        
        [EditorBrowsable(EditorBrowsableState.Never)]
        private iea_blocks_vBlk_repeat_columns_along blk_repeat_columns_alongField;
        
        [EditorBrowsable(EditorBrowsableState.Never)]
        private iea_blocks_vBlk_repeat_columns_direction blk_repeat_columns_directionField;
        
        [EditorBrowsable(EditorBrowsableState.Never)]
        private iea_blocks_vBlk_repeat_rows_along blk_repeat_rows_alongField;
        
        [EditorBrowsable(EditorBrowsableState.Never)]
        private iea_blocks_vBlk_repeat_rows_direction blk_repeat_rows_directionField;
        
        [EditorBrowsable(EditorBrowsableState.Never)]
        private bool blk_active_flagField;
        
        [EditorBrowsable(EditorBrowsableState.Never)]
        private bool blk_allow_insert_flagField;
        
        [EditorBrowsable(EditorBrowsableState.Never)]
        private bool blk_allow_update_flagField;
        
        [EditorBrowsable(EditorBrowsableState.Never)]
        private bool blk_allow_delete_flagField;
        
        [EditorBrowsable(EditorBrowsableState.Never)]
        private bool blk_fixed_positionField;
        
        [EditorBrowsable(EditorBrowsableState.Never)]
        private long? blk_start_position_xField;
        
        [EditorBrowsable(EditorBrowsableState.Never)]
        private bool blk_start_position_xFieldSpecified;
        
        [EditorBrowsable(EditorBrowsableState.Never)]
        private long? blk_start_position_yField;
        
        [EditorBrowsable(EditorBrowsableState.Never)]
        private bool blk_start_position_yFieldSpecified;
        
        [EditorBrowsable(EditorBrowsableState.Never)]
        private long? blk_start_position_zField;
        
        [EditorBrowsable(EditorBrowsableState.Never)]
        private bool blk_start_position_zFieldSpecified;
        
        [EditorBrowsable(EditorBrowsableState.Never)]
        private long? blk_id_anchor_toField;
        
        [EditorBrowsable(EditorBrowsableState.Never)]
        private bool blk_id_anchor_toFieldSpecified;
        
        [EditorBrowsable(EditorBrowsableState.Never)]
        private iea_blocks_vBlk_anchor_to_corner? blk_anchor_to_cornerField;
        
        [EditorBrowsable(EditorBrowsableState.Never)]
        private bool blk_anchor_to_cornerFieldSpecified;
        
        [EditorBrowsable(EditorBrowsableState.Never)]
        private long? blk_anchor_offset_xField;
        
        [EditorBrowsable(EditorBrowsableState.Never)]
        private bool blk_anchor_offset_xFieldSpecified;
        
        [EditorBrowsable(EditorBrowsableState.Never)]
        private long? blk_anchor_offset_yField;
        
        [EditorBrowsable(EditorBrowsableState.Never)]
        private bool blk_anchor_offset_yFieldSpecified;
        
        [EditorBrowsable(EditorBrowsableState.Never)]
        private long? blk_anchor_offset_zField;
        
        [EditorBrowsable(EditorBrowsableState.Never)]
        private bool blk_anchor_offset_zFieldSpecified;
        
        [EditorBrowsable(EditorBrowsableState.Never)]
        private long? blk_constrain_min_xField;
        
        [EditorBrowsable(EditorBrowsableState.Never)]
        private bool blk_constrain_min_xFieldSpecified;
        
        [EditorBrowsable(EditorBrowsableState.Never)]
        private long? blk_constrain_max_xField;
        
        [EditorBrowsable(EditorBrowsableState.Never)]
        private bool blk_constrain_max_xFieldSpecified;
        
        [EditorBrowsable(EditorBrowsableState.Never)]
        private long? blk_constrain_min_yField;
        
        [EditorBrowsable(EditorBrowsableState.Never)]
        private bool blk_constrain_min_yFieldSpecified;
        
        [EditorBrowsable(EditorBrowsableState.Never)]
        private long? blk_constrain_max_yField;
        
        [EditorBrowsable(EditorBrowsableState.Never)]
        private bool blk_constrain_max_yFieldSpecified;
        
        [EditorBrowsable(EditorBrowsableState.Never)]
        private long? blk_constrain_min_zField;
        
        [EditorBrowsable(EditorBrowsableState.Never)]
        private bool blk_constrain_min_zFieldSpecified;
        
        [EditorBrowsable(EditorBrowsableState.Never)]
        private long? blk_constrain_max_zField;
        
        [EditorBrowsable(EditorBrowsableState.Never)]
        private bool blk_constrain_max_zFieldSpecified;
        
        [EditorBrowsable(EditorBrowsableState.Never)]
        private long blk_border_width_leftField;
        
        [EditorBrowsable(EditorBrowsableState.Never)]
        private long blk_border_width_rightField;
        
        [EditorBrowsable(EditorBrowsableState.Never)]
        private long blk_border_width_topField;
        
        [EditorBrowsable(EditorBrowsableState.Never)]
        private long blk_border_width_bottomField;
        
        [EditorBrowsable(EditorBrowsableState.Never)]
        private long blk_border_width_frontField;
        
        [EditorBrowsable(EditorBrowsableState.Never)]
        private long blk_border_width_behindField;
        
        [EditorBrowsable(EditorBrowsableState.Never)]
        private string blk_commentField;
        
        [EditorBrowsable(EditorBrowsableState.Never)]
        private string blk_named_range_dataField;
        
        [EditorBrowsable(EditorBrowsableState.Never)]
        private string blk_named_range_borderField;
        
        [EditorBrowsable(EditorBrowsableState.Never)]
        private long? blk_last_transaction_seenField;
        
        [EditorBrowsable(EditorBrowsableState.Never)]
        private bool blk_last_transaction_seenFieldSpecified;
        
        [EditorBrowsable(EditorBrowsableState.Never)]
        private long? blk_current_min_xField;
        
        [EditorBrowsable(EditorBrowsableState.Never)]
        private bool blk_current_min_xFieldSpecified;
        
        [EditorBrowsable(EditorBrowsableState.Never)]
        private long? blk_current_max_xField;
        
        [EditorBrowsable(EditorBrowsableState.Never)]
        private bool blk_current_max_xFieldSpecified;
        
        [EditorBrowsable(EditorBrowsableState.Never)]
        private long? blk_current_min_yField;
        
        [EditorBrowsable(EditorBrowsableState.Never)]
        private bool blk_current_min_yFieldSpecified;
        
        [EditorBrowsable(EditorBrowsableState.Never)]
        private long? blk_current_max_yField;
        
        [EditorBrowsable(EditorBrowsableState.Never)]
        private bool blk_current_max_yFieldSpecified;
        
        [EditorBrowsable(EditorBrowsableState.Never)]
        private long? blk_current_min_zField;
        
        [EditorBrowsable(EditorBrowsableState.Never)]
        private bool blk_current_min_zFieldSpecified;
        
        [EditorBrowsable(EditorBrowsableState.Never)]
        private long? blk_current_max_zField;
        
        [EditorBrowsable(EditorBrowsableState.Never)]
        private bool blk_current_max_zFieldSpecified;
        
        [EditorBrowsable(EditorBrowsableState.Never)]
        private bool? blk_has_done_layoutField;
        
        [EditorBrowsable(EditorBrowsableState.Never)]
        private bool blk_has_done_layoutFieldSpecified;
        
        private static System.Xml.Serialization.XmlSerializer serializer;

        public iea_blocks_v() {
            this.blk_repeat_columns_along = iea_blocks_vBlk_repeat_columns_along.X;
            this.blk_repeat_columns_direction = iea_blocks_vBlk_repeat_columns_direction.I;
            this.blk_repeat_rows_along = iea_blocks_vBlk_repeat_rows_along.Y;
            this.blk_repeat_rows_direction = iea_blocks_vBlk_repeat_rows_direction.I;
            this.blk_active_flag = true;
            this.blk_border_width_front = ((long)(0));
            this.blk_border_width_behind = ((long)(0));
        }
        
        [XmlElement(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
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
        
        [XmlElement(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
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
        
        [XmlElement(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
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
        
        [XmlElement(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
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
        
        [XmlElement(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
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
        
        [XmlElement(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable=true)]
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
        
        [XmlElement(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable=true)]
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
        
        [XmlElement(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable=true)]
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
        
        [XmlElement(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable=true)]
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
        
        [XmlElement(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable=true)]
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
        
        [XmlElement(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable=true)]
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
        
        [XmlElement(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable=true)]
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
        
        [XmlElement(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable=true)]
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
        
        [XmlElement(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable=true)]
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
        
        [XmlElement(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable=true)]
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
        
        [XmlElement(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable=true)]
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
        
        [XmlElement(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable=true)]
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
        
        [XmlElement(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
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
        
        [XmlElement(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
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
        
        [XmlElement(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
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
        
        [XmlElement(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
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
        
        [XmlElement(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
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
        
        [XmlElement(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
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
        
        [XmlElement(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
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
        
        [XmlElement(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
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
        
        [XmlElement(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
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
        
        [XmlElement(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable=true)]
        public long? blk_start_position_x {
            get {
                return this.blk_start_position_xField;
            }
            set {
                if ((this.blk_start_position_xField.HasValue == true)) {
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
        
        [XmlIgnore()]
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
        
        [XmlElement(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable=true)]
        public long? blk_start_position_y {
            get {
                return this.blk_start_position_yField;
            }
            set {
                if ((this.blk_start_position_yField.HasValue == true)) {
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
        
        [XmlIgnore()]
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
        
        [XmlElement(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable=true)]
        public long? blk_start_position_z {
            get {
                return this.blk_start_position_zField;
            }
            set {
                if ((this.blk_start_position_zField.HasValue == true)) {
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
        
        [XmlIgnore()]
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
        
        [XmlElement(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable=true)]
        public long? blk_id_anchor_to {
            get {
                return this.blk_id_anchor_toField;
            }
            set {
                if ((this.blk_id_anchor_toField.HasValue == true)) {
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
        
        [XmlIgnore()]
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
        
        [XmlElement(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable=true)]
        public iea_blocks_vBlk_anchor_to_corner? blk_anchor_to_corner {
            get {
                return this.blk_anchor_to_cornerField;
            }
            set {
                if ((this.blk_anchor_to_cornerField.HasValue == true)) {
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
        
        [XmlIgnore()]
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
        
        [XmlElement(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable=true)]
        public long? blk_anchor_offset_x {
            get {
                return this.blk_anchor_offset_xField;
            }
            set {
                if ((this.blk_anchor_offset_xField.HasValue == true)) {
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
        
        [XmlIgnore()]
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
        
        [XmlElement(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable=true)]
        public long? blk_anchor_offset_y {
            get {
                return this.blk_anchor_offset_yField;
            }
            set {
                if ((this.blk_anchor_offset_yField.HasValue == true)) {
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
        
        [XmlIgnore()]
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
        
        [XmlElement(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable=true)]
        public long? blk_anchor_offset_z {
            get {
                return this.blk_anchor_offset_zField;
            }
            set {
                if ((this.blk_anchor_offset_zField.HasValue == true)) {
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
        
        [XmlIgnore()]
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
        
        [XmlElement(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable=true)]
        public long? blk_constrain_min_x {
            get {
                return this.blk_constrain_min_xField;
            }
            set {
                if ((this.blk_constrain_min_xField.HasValue == true)) {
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
        
        [XmlIgnore()]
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
        
        [XmlElement(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable=true)]
        public long? blk_constrain_max_x {
            get {
                return this.blk_constrain_max_xField;
            }
            set {
                if ((this.blk_constrain_max_xField.HasValue == true)) {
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
        
        [XmlIgnore()]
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
        
        [XmlElement(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable=true)]
        public long? blk_constrain_min_y {
            get {
                return this.blk_constrain_min_yField;
            }
            set {
                if ((this.blk_constrain_min_yField.HasValue == true)) {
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
        
        [XmlIgnore()]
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
        
        [XmlElement(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable=true)]
        public long? blk_constrain_max_y {
            get {
                return this.blk_constrain_max_yField;
            }
            set {
                if ((this.blk_constrain_max_yField.HasValue == true)) {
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
        
        [XmlIgnore()]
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
        
        [XmlElement(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable=true)]
        public long? blk_constrain_min_z {
            get {
                return this.blk_constrain_min_zField;
            }
            set {
                if ((this.blk_constrain_min_zField.HasValue == true)) {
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
        
        [XmlIgnore()]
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
        
        [XmlElement(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable=true)]
        public long? blk_constrain_max_z {
            get {
                return this.blk_constrain_max_zField;
            }
            set {
                if ((this.blk_constrain_max_zField.HasValue == true)) {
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
        
        [XmlIgnore()]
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
        
        [XmlElement(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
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
        
        [XmlElement(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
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
        
        [XmlElement(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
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
        
        [XmlElement(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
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
        
        [XmlElement(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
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
        
        [XmlElement(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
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
        
        [XmlElement(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable=true)]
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
        
        [XmlElement(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable=true)]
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
        
        [XmlElement(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable=true)]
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
        
        [XmlElement(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable=true)]
        public long? blk_last_transaction_seen {
            get {
                return this.blk_last_transaction_seenField;
            }
            set {
                if ((this.blk_last_transaction_seenField.HasValue == true)) {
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
        
        [XmlIgnore()]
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
        
        [XmlElement(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable=true)]
        public long? blk_current_min_x {
            get {
                return this.blk_current_min_xField;
            }
            set {
                if ((this.blk_current_min_xField.HasValue == true)) {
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
        
        [XmlIgnore()]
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
        
        [XmlElement(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable=true)]
        public long? blk_current_max_x {
            get {
                return this.blk_current_max_xField;
            }
            set {
                if ((this.blk_current_max_xField.HasValue == true)) {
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
        
        [XmlIgnore()]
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
        
        [XmlElement(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable=true)]
        public long? blk_current_min_y {
            get {
                return this.blk_current_min_yField;
            }
            set {
                if ((this.blk_current_min_yField.HasValue == true)) {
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
        
        [XmlIgnore()]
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
        
        [XmlElement(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable=true)]
        public long? blk_current_max_y {
            get {
                return this.blk_current_max_yField;
            }
            set {
                if ((this.blk_current_max_yField.HasValue == true)) {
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
        
        [XmlIgnore()]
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
        
        [XmlElement(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable=true)]
        public long? blk_current_min_z {
            get {
                return this.blk_current_min_zField;
            }
            set {
                if ((this.blk_current_min_zField.HasValue == true)) {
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
        
        [XmlIgnore()]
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
        
        [XmlElement(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable=true)]
        public long? blk_current_max_z {
            get {
                return this.blk_current_max_zField;
            }
            set {
                if ((this.blk_current_max_zField.HasValue == true)) {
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
        
        [XmlIgnore()]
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
        
        [XmlElement(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable=true)]
        public bool? blk_has_done_layout {
            get {
                return this.blk_has_done_layoutField;
            }
            set {
                if ((this.blk_has_done_layoutField.HasValue == true)) {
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
        
        [XmlIgnore()]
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
        
        private static System.Xml.Serialization.XmlSerializer Serializer {
            get {
                if ((serializer == null)) {
                    serializer = new System.Xml.Serialization.XmlSerializer(typeof(iea_blocks_v));
                }
                return serializer;
            }
        }
        
        public event PropertyChangedEventHandler PropertyChanged;
    
        public virtual void OnPropertyChanged(string propertyName) {
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null) {
                handler(this, new PropertyChangedEventArgs(propertyName));
            }
        }
        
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
        
        public static bool Deserialize(string xml, out iea_blocks_v obj, out System.Exception exception) {
            exception = null;
            obj = null;
            try {
                obj = Deserialize(xml);
                return true;
            }
            catch (System.Exception ex) {
                exception = ex;
                return false;
            }
        }
        
        public static bool Deserialize(string xml, out iea_blocks_v obj) {
            System.Exception exception = null;
            return Deserialize(xml, out obj, out exception);
        }
        
        public static iea_blocks_v Deserialize(string xml) {
            System.IO.StringReader stringReader = null;
            try {
                stringReader = new System.IO.StringReader(xml);
                return ((iea_blocks_v)(Serializer.Deserialize(XmlReader.Create(stringReader))));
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
                return false;
            }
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
        
        public static bool LoadFromFile(string fileName, out iea_blocks_v obj, out System.Exception exception) {
            exception = null;
            obj = null;
            try {
                obj = LoadFromFile(fileName);
                return true;
            }
            catch (System.Exception ex) {
                exception = ex;
                return false;
            }
        }
        
        public static bool LoadFromFile(string fileName, out iea_blocks_v obj) {
            System.Exception exception = null;
            return LoadFromFile(fileName, out obj, out exception);
        }
        
        public static iea_blocks_v LoadFromFile(string fileName) {
            System.IO.FileStream file = null;
            System.IO.StreamReader sr = null;
            try {
                file = new System.IO.FileStream(fileName, FileMode.Open, FileAccess.Read);
                sr = new System.IO.StreamReader(file);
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
        
        public virtual iea_blocks_v Clone() {
            return ((iea_blocks_v)(this.MemberwiseClone()));
        }
    }
}
