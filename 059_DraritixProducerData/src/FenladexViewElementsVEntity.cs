namespace Draritix.Producer.Data
{
    using Draritix.Data;
    using System;
    using System.Collections.Generic;
    
    /// <summary>
    /// One row of the view-elements metadata view. Every property reads and writes through the base
    /// record by field definition, so this class keeps no state of its own.
    /// </summary>
    public class FenladexViewElementsVEntity : EntityBase
    {
        /// <summary>
        /// The fields of the entity, with its table's name and keys.
        /// </summary>
        public static FenladexViewElementsVFields Metadata { get { return FenladexViewElementsVFields.Current; } }

        /// <summary>
        /// The factory always comes from the ambient DataContext.Current, so that context must be
        /// set before any row is built. The fields and values lists are passed to the base as given
        /// and are paired by position.
        /// </summary>
        public FenladexViewElementsVEntity(Nullable<DateTime> pointInTime = null, List<FieldDefinition> fields = null, List<Object> values = null) : 
                base(DataContext.Current.FenladexViewElementsVFactory, pointInTime, fields, values)
        {
        }
        
        /// <summary>
        /// This hides the base Clone with 'new' rather than overriding it. A caller holding the row
        /// as EntityBase gets the base result, not this typed copy.
        /// </summary>
        public new FenladexViewElementsVEntity Clone()
        {
            // The base copy is turned back into this type by the caster. Whatever holds for the
            // copy's values comes from base.Clone, not from this method.
            return (FenladexViewElementsVEntity)base.Clone();
        }
        
        /// <summary>
        /// Returns the value of the property 'apn_tbe_code'.&#xD;&#xA;
        /// Diplayname: Library Pages Tec Code.
        /// Description: The human readable name of the generation. Appears to the user.
        /// Format should be VARCHAR2 DEFAULT NULL.
        /// Data source tableview column: APN_TBE_CODE.
        /// </summary>
        public System.String apn_tbe_code
        {
            get
            {
                // Null here means the code value is absent, which the column's DEFAULT NULL
                // allows.
                return this.GetField<System.String>(FenladexViewElementsVFields.Current.apn_tbe_code);
            }
            set
            {
                this.SetField(FenladexViewElementsVFields.Current.apn_tbe_code, value);
            }
        }
        
        /// <summary>
        /// Returns the value of the property 'apn_tbe_deployed_flag'.&#xD;&#xA;
        /// Diplayname: Library Pages Tec Deployed.
        /// Description: Is this generation deployed? When deployed, the generation has been generated
        /// as a database object and can be accessed like all other standard repository objects from
        /// user interfaces like SQL Developer.
        /// Format should be CHAR(1) DEFAULT '0' NOT NULL CHECK APN_TBE_DEPLOYED_FLAG IN('1','0').
        /// Data source tableview column: APN_TBE_DEPLOYED_FLAG.
        /// </summary>
        public System.Nullable<bool> apn_tbe_deployed_flag
        {
            // The column holds '1' or '0', but the property is bool?. Callers must still handle
            // null even though the column is NOT NULL.
            get
            {
                // Read as bool? so that a missing value stays null instead of turning into false.
                return this.GetField<System.Nullable<bool>>(FenladexViewElementsVFields.Current.apn_tbe_deployed_flag);
            }
            set
            {
                this.SetField(FenladexViewElementsVFields.Current.apn_tbe_deployed_flag, value);
            }
        }
        
        /// <summary>
        /// Returns the value of the property 'apn_tbe_id'.&#xD;&#xA;
        /// Diplayname: Library Pages Tec.
        /// Description: Surrogate primary key for technical generation object.
        /// Format should be NUMBER NOT NULL.
        /// Data source tableview column: APN_TBE_ID.
        /// </summary>
        public System.Nullable<decimal> apn_tbe_id
        {
            get
            {
                // The key is exposed as decimal? because a NUMBER column is not bounded to an
                // integer range. Do not narrow it to int or long without checking the values held.
                return this.GetField<System.Nullable<decimal>>(FenladexViewElementsVFields.Current.apn_tbe_id);
            }
            set
            {
                this.SetField(FenladexViewElementsVFields.Current.apn_tbe_id, value);
            }
        }
        
        /// <summary>
        /// Returns the value of the property 'apn_tbe_name'.&#xD;&#xA;
        /// Diplayname: Library Pages Tec Name.
        /// Description: Internal name for generation. First character must be a letter or underscore,
        /// do not use reserved words without quotation. Names with quotation are case sensitive. Use
        /// unquoted names. Maximal length is 30 characters. This column determines the uniqueness of this entity.
        /// Format should be VARCHAR2 NOT NULL.
        /// Data source tableview column: APN_TBE_NAME.
        /// </summary>
        public System.String apn_tbe_name
        {
            get
            {
                // This name determines uniqueness. Changing it on a loaded row changes which
                // entity the row stands for.
                return this.GetField<System.String>(FenladexViewElementsVFields.Current.apn_tbe_name);
            }
            set
            {
                this.SetField(FenladexViewElementsVFields.Current.apn_tbe_name, value);
            }
        }
        
        /// <summary>
        /// Returns the value of the property 'apn_tbe_prefix'.&#xD;&#xA;
        /// Diplayname: Library Pages Tec Prefix.
        /// Description: Prefix of the resulting generated object.
        /// Format should be VARCHAR2 NOT NULL.
        /// Data source tableview column: APN_TBE_PREFIX.
        /// </summary>
        public System.String apn_tbe_prefix
        {
            get
            {
                // The prefix is used on the generated object, so it is NOT NULL in the column.
                // Null is only possible on the client side.
                return this.GetField<System.String>(FenladexViewElementsVFields.Current.apn_tbe_prefix);
            }
            set
            {
                this.SetField(FenladexViewElementsVFields.Current.apn_tbe_prefix, value);
            }
        }
        
        /// <summary>
        /// Returns the value of the property 'apn_viw_code'.&#xD;&#xA;
        /// Diplayname: Library Pages View Code.
        /// Description: The human readable name of the generation. Appears to the user.
        /// Format should be VARCHAR2 DEFAULT NULL.
        /// Data source tableview column: APN_VIW_CODE.
        /// </summary>
        public System.String apn_viw_code
        {
            get
            {
                return this.GetField<System.String>(FenladexViewElementsVFields.Current.apn_viw_code);
            }
            set
            {
                this.SetField(FenladexViewElementsVFields.Current.apn_viw_code, value);
            }
        }
        
        /// <summary>
        /// Returns the value of the property 'apn_viw_deployed_flag'.&#xD;&#xA;
        /// Diplayname: Library Pages View Deployed.
        /// Description: Is this generation deployed? When deployed, the generation has been generated
        /// as a database object and can be accessed like all other standard repository objects from
        /// user interfaces like SQL Developer.
        /// Format should be CHAR(1) DEFAULT '0' NOT NULL CHECK APN_VIW_DEPLOYED_FLAG IN('1','0').
        /// Data source tableview column: APN_VIW_DEPLOYED_FLAG.
        /// </summary>
        public System.Nullable<bool> apn_viw_deployed_flag
        {
            get
            {
                // Same '1'/'0' mapping as the other deployed flag. It concerns the view, not the
                // technical generation.
                return this.GetField<System.Nullable<bool>>(FenladexViewElementsVFields.Current.apn_viw_deployed_flag);
            }
            set
            {
                this.SetField(FenladexViewElementsVFields.Current.apn_viw_deployed_flag, value);
            }
        }
        
        /// <summary>
        /// Returns the value of the property 'apn_viw_id'.&#xD;&#xA;
        /// Diplayname: Library Pages View.
        /// Description: Surrogate primary key for view generate object.
        /// Format should be NUMBER NOT NULL.
        /// Data source tableview column: APN_VIW_ID.
        /// </summary>
        public System.Nullable<decimal> apn_viw_id
        {
            get
            {
                // The view key is decimal? like the other surrogate keys. Keep the type aligned
                // with apn_tbe_id.
                return this.GetField<System.Nullable<decimal>>(FenladexViewElementsVFields.Current.apn_viw_id);
            }
            set
            {
                this.SetField(FenladexViewElementsVFields.Current.apn_viw_id, value);
            }
        }
        
        /// <summary>
        /// Returns the value of the property 'apn_viw_name'.&#xD;&#xA;
        /// Diplayname: Library Pages View Name.
        /// Description: Internal name for generation. First character must be a letter or underscore,
        /// do not use reserved words without quotation. Names with quotation are case sensitive. Use
        /// unquoted names. Maximal length is 30 characters. This column determines the uniqueness of this entity.
        /// Format should be VARCHAR2 NOT NULL.
        /// Data source tableview column: APN_VIW_NAME.
        /// </summary>
        public System.String apn_viw_name
        {
            get
            {
                // This name determines the uniqueness of the view generation.
                return this.GetField<System.String>(FenladexViewElementsVFields.Current.apn_viw_name);
            }
            set
            {
                this.SetField(FenladexViewElementsVFields.Current.apn_viw_name, value);
            }
        }
        
        /// <summary>
        /// Returns the value of the property 'apn_viw_prefix'.&#xD;&#xA;
        /// Diplayname: Library Pages View Prefix.
        /// Description: Prefix of the resulting generated object.
        /// Format should be VARCHAR2 NOT NULL.
        /// Data source tableview column: APN_VIW_PREFIX.
        /// </summary>
        public System.String apn_viw_prefix
        {
            get
            {
                return this.GetField<System.String>(FenladexViewElementsVFields.Current.apn_viw_prefix);
            }
            set
            {
                this.SetField(FenladexViewElementsVFields.Current.apn_viw_prefix, value);
            }
        }
        
        /// <summary>
        /// Returns the value of the property 'man_apn_changes_allowed_flag'.&#xD;&#xA;
        /// Diplayname: Library Pages Tec And View Maintenance Changes Allowed.
        /// Description: Can the changes on the generation be directly submitted? If this flag is not
        /// set and the CRUD instruction for the tableview is INSERT, UPDATE or DELETE, a runtime error
        /// occurs.
        /// Format should be CHAR(1) DEFAULT '1' NOT NULL CHECK MAN_APN_CHANGES_ALLOWED_FLAG
        /// IN('1','0').
        /// Data source tableview column: MAN_APN_CHANGES_ALLOWED_FLAG.
        /// </summary>
        public System.Nullable<bool> man_apn_changes_allowed_flag
        {
            get
            {
                // When this flag is false, the shown description says an INSERT, UPDATE or DELETE
                // on the tableview raises a runtime error. Check it before writing.
                return this.GetField<System.Nullable<bool>>(FenladexViewElementsVFields.Current.man_apn_changes_allowed_flag);
            }
            set
            {
                this.SetField(FenladexViewElementsVFields.Current.man_apn_changes_allowed_flag, value);
            }
        }
        
        /// <summary>
        /// Returns the value of the property 'tbe_attach_documents_flag'.&#xD;&#xA;
        /// Diplayname: Technical Generation Can Attach Documents.
        /// Description: For solutions where additional documents can be stored, does this table provides
        /// access to it? When this flag is set, the table provides columns to upload, retrieve and delete
        /// documents on row and chunk level. The implementation is dependent on the Technical Data Form
        /// Solution.
        /// Format should be CHAR(1) DEFAULT '0' CHECK TBE_ATTACH_DOCUMENTS_FLAG IN('1','0').
        /// Data source tableview column: TBE_ATTACH_DOCUMENTS_FLAG.
        /// </summary>
        public System.Nullable<bool> tbe_attach_documents_flag
        {
            get
            {
                // Unlike most flags, this column has no NOT NULL, so null is a legitimate stored
                // value and not just an unloaded one.
                return this.GetField<System.Nullable<bool>>(FenladexViewElementsVFields.Current.tbe_attach_documents_flag);
            }
            set
            {
                this.SetField(FenladexViewElementsVFields.Current.tbe_attach_documents_flag, value);
            }
        }
        
        /// <summary>
        /// Returns the value of the property 'tbe_code'.&#xD;&#xA;
        /// Diplayname: Technical Generation.
        /// Description: The human readable name of the generation. Appears to the user.
        /// Format should be VARCHAR2 DEFAULT NULL.
        /// Data source tableview column: TBE_CODE.
        /// </summary>
        public System.String tbe_code
        {
            get
            {
                // This is the human-readable code, not the key. Joins and lookups should use
                // tbe_id.
                return this.GetField<System.String>(FenladexViewElementsVFields.Current.tbe_code);
            }
            set
            {
                this.SetField(FenladexViewElementsVFields.Current.tbe_code, value);
            }
        }
        
        /// <summary>
        /// Returns the value of the property 'tbe_create_flag'.&#xD;&#xA;
        /// Diplayname: Technical Generation Can Create.
        /// Description: Does the table have a technical create instruction that will create records
        /// in the creation order?.
        /// Format should be CHAR(1) DEFAULT '0' NOT NULL CHECK TBE_CREATE_FLAG IN('1','0').
        /// Data source tableview column: TBE_CREATE_FLAG.
        /// </summary>
        public System.Nullable<bool> tbe_create_flag
        {
            get
            {
                // Null must be treated apart from false, because the getter does not apply the
                // column default of '0'.
                return this.GetField<System.Nullable<bool>>(FenladexViewElementsVFields.Current.tbe_create_flag);
            }
            set
            {
                this.SetField(FenladexViewElementsVFields.Current.tbe_create_flag, value);
            }
        }
        
        /// <summary>
        /// Returns the value of the property 'tbe_data_ind'.&#xD;&#xA;
        /// Diplayname: Technical Generation Data Indicator.
        /// Description: Does the view provide access to reference data (code), master data (object),
        /// transactional data or is it classified as 'other'. This classification usually is used in
        /// data copy operations and the data management documentation.
        /// Format should be CHAR(1) DEFAULT 'D' NOT NULL CHECK TBE_DATA_IND IN('R','M','T','D').
        /// Data source tableview column: TBE_DATA_IND.
        /// </summary>
        public System.String tbe_data_ind
        {
            get
            {
                // This is a single-character string limited by the column check to 'R', 'M', 'T'
                // or 'D'. The setter does not enforce that set.
                return this.GetField<System.String>(FenladexViewElementsVFields.Current.tbe_data_ind);
            }
            set
            {
                this.SetField(FenladexViewElementsVFields.Current.tbe_data_ind, value);
            }
        }
        
        /// <summary>
        /// Returns the value of the property 'tbe_default_ref_columns'.&#xD;&#xA;
        /// Diplayname: Technical Generation Default Joined Columns By Name.
        /// Description: In sub tableviews it is useful to specify one or more reference tableview columns
        /// for a 'get by id' operation. Specify a comma separated list of reference columns. These columns
        /// must be present on the main tableview as well. The generator will use the columns from the
        /// master tableview to get the reference record. Do not choose too much fields, especially in
        /// complex joins like all or long comment fields because execution performance could be harmed.
        /// Format should be VARCHAR2 NULL.
        /// Data source tableview column: TBE_DEFAULT_REF_COLUMNS.
        /// </summary>
        public System.String tbe_default_ref_columns
        {
            get
            {
                // This is a comma-separated list of column names. Each one must also exist on the
                // main tableview, or the 'get by id' lookup has nothing to match.
                return this.GetField<System.String>(FenladexViewElementsVFields.Current.tbe_default_ref_columns);
            }
            set
            {
                this.SetField(FenladexViewElementsVFields.Current.tbe_default_ref_columns, value);
            }
        }
        
        /// <summary>
        /// Returns the value of the property 'tbe_definition'.&#xD;&#xA;
        /// Diplayname: Technical Generation Definition.
        /// Description: Comments how the generation works, for example the history processing of some
        /// operation.
        /// Format should be VARCHAR2 NOT NULL.
        /// Data source tableview column: TBE_DEFINITION.
        /// </summary>
        public System.String tbe_definition
        {
            get
            {
                // The column is NOT NULL, so an empty definition must still be stored as some
                // text.
                return this.GetField<System.String>(FenladexViewElementsVFields.Current.tbe_definition);
            }
            set
            {
                this.SetField(FenladexViewElementsVFields.Current.tbe_definition, value);
            }
        }
        
        /// <summary>
        /// Returns the value of the property 'tbe_derived_flag'.&#xD;&#xA;
        /// Diplayname: Technical Generation Derived.
        /// Description: Is this table derived from another tableview at the physical level (for instance
        /// a snapshot on a point in time or a table on a generation base)?.
        /// Format should be CHAR(1) DEFAULT '0' NOT NULL CHECK TBE_DERIVED_FLAG IN('1','0').
        /// Data source tableview column: TBE_DERIVED_FLAG.
        /// </summary>
        public System.Nullable<bool> tbe_derived_flag
        {
            get
            {
                // This flag marks physical derivation, such as a snapshot. It is separate from the
                // interface and partition flags.
                return this.GetField<System.Nullable<bool>>(FenladexViewElementsVFields.Current.tbe_derived_flag);
            }
            set
            {
                this.SetField(FenladexViewElementsVFields.Current.tbe_derived_flag, value);
            }
        }
        
        /// <summary>
        /// Returns the value of the property 'tbe_example'.&#xD;&#xA;
        /// Diplayname: Technical Generation Example.
        /// Description: In case of ordered tableviews in table executable programs, this can be used
        /// to quickly see some expected results. Usually it is a small comma separated list of columns.
        /// Specify the header and subsequent detail values to get an impression how the result should
        /// look like.
        /// </summary>
        public System.String tbe_example
        {
            get
            {
                // This is free text with no column format stated. It is used for display and is
                // not parsed here.
                return this.GetField<System.String>(FenladexViewElementsVFields.Current.tbe_example);
            }
            set
            {
                this.SetField(FenladexViewElementsVFields.Current.tbe_example, value);
            }
        }
        
        /// <summary>
        /// Returns the value of the property 'tbe_grant_delete_flag'.&#xD;&#xA;
        /// Diplayname: Technical Generation X Grantee Delete.
        /// Description: If this table has grantees, should those grantees be granted delete rights.
        /// Format should be CHAR(1) DEFAULT '0' NOT NULL CHECK TBE_GRANT_DELETE_FLAG IN('1','0').
        /// Data source tableview column: TBE_GRANT_DELETE_FLAG.
        /// </summary>
        public System.Nullable<bool> tbe_grant_delete_flag
        {
            get
            {
                // The four grant flags are independent of each other. A grantee may get delete
                // without select unless other code links them.
                return this.GetField<System.Nullable<bool>>(FenladexViewElementsVFields.Current.tbe_grant_delete_flag);
            }
            set
            {
                this.SetField(FenladexViewElementsVFields.Current.tbe_grant_delete_flag, value);
            }
        }
        
        /// <summary>
        /// Returns the value of the property 'tbe_grant_insert_flag'.&#xD;&#xA;
        /// Diplayname: Technical Generation X Grantee Insert.
        /// Description: If this table has grantees, should those grantees be granted insert rights.
        /// Format should be CHAR(1) DEFAULT '0' NOT NULL CHECK TBE_GRANT_INSERT_FLAG IN('1','0').
        /// Data source tableview column: TBE_GRANT_INSERT_FLAG.
        /// </summary>
        public System.Nullable<bool> tbe_grant_insert_flag
        {
            get
            {
                // Insert grant for table grantees. It has the same null-versus-false concern as
                // the other flags.
                return this.GetField<System.Nullable<bool>>(FenladexViewElementsVFields.Current.tbe_grant_insert_flag);
            }
            set
            {
                this.SetField(FenladexViewElementsVFields.Current.tbe_grant_insert_flag, value);
            }
        }
        
        /// <summary>
        /// Returns the value of the property 'tbe_grant_select_flag'.&#xD;&#xA;
        /// Diplayname: Technical Generation X Grantee Select.
        /// Description: If this table has grantees, should those grantees be granted select rights.
        /// Format should be CHAR(1) DEFAULT '0' NOT NULL CHECK TBE_GRANT_SELECT_FLAG IN('1','0').
        /// Data source tableview column: TBE_GRANT_SELECT_FLAG.
        /// </summary>
        public System.Nullable<bool> tbe_grant_select_flag
        {
            get
            {
                // Select grant for table grantees.
                return this.GetField<System.Nullable<bool>>(FenladexViewElementsVFields.Current.tbe_grant_select_flag);
            }
            set
            {
                this.SetField(FenladexViewElementsVFields.Current.tbe_grant_select_flag, value);
            }
        }
        
        /// <summary>
        /// Returns the value of the property 'tbe_grant_update_flag'.&#xD;&#xA;
        /// Diplayname: Technical Generation X Grantee Update.
        /// Description: If this table has grantees, should those grantees be granted update rights.
        /// Format should be CHAR(1) DEFAULT '0' NOT NULL CHECK TBE_GRANT_UPDATE_FLAG IN('1','0').
        /// Data source tableview column: TBE_GRANT_UPDATE_FLAG.
        /// </summary>
        public System.Nullable<bool> tbe_grant_update_flag
        {
            get
            {
                // Update grant for table grantees.
                return this.GetField<System.Nullable<bool>>(FenladexViewElementsVFields.Current.tbe_grant_update_flag);
            }
            set
            {
                this.SetField(FenladexViewElementsVFields.Current.tbe_grant_update_flag, value);
            }
        }
        
        /// <summary>
        /// Returns the value of the property 'tbe_id'.&#xD;&#xA;
        /// Diplayname: Technical Generation.
        /// Description: Generation Table Primary Key. Also known as surrogate system generated singular
        /// branch key tableview column.
        /// Data source tableview column: TBE_ID.
        /// </summary>
        public System.Nullable<decimal> tbe_id
        {
            get
            {
                // This is the key of the technical generation. Unlike apn_tbe_id, its column
                // format is not stated.
                return this.GetField<System.Nullable<decimal>>(FenladexViewElementsVFields.Current.tbe_id);
            }
            set
            {
                this.SetField(FenladexViewElementsVFields.Current.tbe_id, value);
            }
        }
        
        /// <summary>
        /// Returns the value of the property 'tbe_is_interface_flag'.&#xD;&#xA;
        /// Diplayname: Technical Generation Is Integration Interface.
        /// Description: Is this generation used to transfer materially changed data between database
        /// with minimal locking issues? Materially changed refers to creation, inactivation and changes
        /// in non-excluded columns.
        /// Format should be CHAR(1) DEFAULT '0' NOT NULL CHECK TBE_IS_INTERFACE_FLAG IN('1','0').
        /// Data source tableview column: TBE_IS_INTERFACE_FLAG.
        /// </summary>
        public System.Nullable<bool> tbe_is_interface_flag
        {
            get
            {
                // When this flag is set, the generation is used to transfer changed data between
                // databases.
                return this.GetField<System.Nullable<bool>>(FenladexViewElementsVFields.Current.tbe_is_interface_flag);
            }
            set
            {
                this.SetField(FenladexViewElementsVFields.Current.tbe_is_interface_flag, value);
            }
        }
        
        /// <summary>
        /// Returns the value of the property 'tbe_label_plural'.&#xD;&#xA;
        /// Diplayname: Technical Generation Name Plural.
        /// Description: Plural in a humanly readable form. Use standard capitalization with first character
        /// uppercase. Used in the user interface.
        /// Format should be VARCHAR2 NOT NULL.
        /// Data source tableview column: TBE_LABEL_PLURAL.
        /// </summary>
        public System.String tbe_label_plural
        {
            get
            {
                // Plural label shown in the user interface. Keep it paired with
                // tbe_label_singular.
                return this.GetField<System.String>(FenladexViewElementsVFields.Current.tbe_label_plural);
            }
            set
            {
                this.SetField(FenladexViewElementsVFields.Current.tbe_label_plural, value);
            }
        }
        
        /// <summary>
        /// Returns the value of the property 'tbe_label_plural_ref'.&#xD;&#xA;
        /// Diplayname: Technical Generation Name Plural Reference.
        /// Description: Reference form of the plural in a humanly readable form. Use standard capitalization
        /// with first character uppercase. Used in the user interface. Reference tableview usually have
        /// another label in case of for example branching or history management.
        /// Format should be VARCHAR2 NOT NULL.
        /// Data source tableview column: TBE_LABEL_PLURAL_REF.
        /// </summary>
        public System.String tbe_label_plural_ref
        {
            get
            {
                // This reference form may differ from tbe_label_plural, for example under
                // branching or history management.
                return this.GetField<System.String>(FenladexViewElementsVFields.Current.tbe_label_plural_ref);
            }
            set
            {
                this.SetField(FenladexViewElementsVFields.Current.tbe_label_plural_ref, value);
            }
        }
        
        /// <summary>
        /// Returns the value of the property 'tbe_label_singular'.&#xD;&#xA;
        /// Diplayname: Technical Generation Name Singular.
        /// Description: Singular in a humanly readable form. Use standard capitalization with first character
        /// uppercase. Used in the user interface.
        /// Format should be VARCHAR2 NOT NULL.
        /// Data source tableview column: TBE_LABEL_SINGULAR.
        /// </summary>
        public System.String tbe_label_singular
        {
            get
            {
                // Singular label shown in the user interface.
                return this.GetField<System.String>(FenladexViewElementsVFields.Current.tbe_label_singular);
            }
            set
            {
                this.SetField(FenladexViewElementsVFields.Current.tbe_label_singular, value);
            }
        }
        
        /// <summary>
        /// Returns the value of the property 'tbe_label_singular_ref'.&#xD;&#xA;
        /// Diplayname: Technical Generation Name Singular Reference.
        /// Description: Reference form of the singular in a humanly readable form. Use standard capitalization
        /// with first character uppercase. Used in the user interface. Reference tableview usually have
        /// another label in case of for example branching or history management.
        /// Format should be VARCHAR2 NOT NULL.
        /// Data source tableview column: TBE_LABEL_SINGULAR_REF.
        /// </summary>
        public System.String tbe_label_singular_ref
        {
            get
            {
                // Reference form of the singular label. It may differ from tbe_label_singular.
                return this.GetField<System.String>(FenladexViewElementsVFields.Current.tbe_label_singular_ref);
            }
            set
            {
                this.SetField(FenladexViewElementsVFields.Current.tbe_label_singular_ref, value);
            }
        }
        
        /// <summary>
        /// Returns the value of the property 'tbe_name'.&#xD;&#xA;
        /// Diplayname: Technical Generation Name.
        /// Description: Internal name for generation. First character must be a letter or underscore,
        /// do not use reserved words without quotation. Names with quotation are case sensitive. Use
        /// unquoted names. Maximal length is 30 characters. This column determines the uniqueness of this entity.
        /// Format should be VARCHAR2 NOT NULL.
        /// Data source tableview column: TBE_NAME.
        /// </summary>
        public System.String tbe_name
        {
            get
            {
                // This name determines uniqueness and has a maximum length of 30. The setter does
                // not check either rule.
                return this.GetField<System.String>(FenladexViewElementsVFields.Current.tbe_name);
            }
            set
            {
                this.SetField(FenladexViewElementsVFields.Current.tbe_name, value);
            }
        }
        
        /// <summary>
        /// Returns the value of the property 'tbe_partition_flag'.&#xD;&#xA;
        /// Diplayname: Technical Generation Is Partitioned.
        /// Description: Is the table physically partitioned when the table has been created?.
        /// Format should be CHAR(1) DEFAULT '0' NOT NULL CHECK TBE_PARTITION_FLAG IN('1','0').
        /// Data source tableview column: TBE_PARTITION_FLAG.
        /// </summary>
        public System.Nullable<bool> tbe_partition_flag
        {
            get
            {
                // This records whether the table was partitioned when it was created. Changing the
                // value does not repartition anything by itself.
                return this.GetField<System.Nullable<bool>>(FenladexViewElementsVFields.Current.tbe_partition_flag);
            }
            set
            {
                this.SetField(FenladexViewElementsVFields.Current.tbe_partition_flag, value);
            }
        }
        
        /// <summary>
        /// Returns the value of the property 'vet_additional_where_clause'.&#xD;&#xA;
        /// Diplayname: To Join Technical Generation View Element Additional Where Clause.
        /// Description: Additional 'WHERE' clause. For example: 'ID = &apos;123&apos;'. Only applicable
        /// for 'joined' Structure.
        /// Format should be VARCHAR2 NULL.
        /// Data source tableview column: VET_ADDITIONAL_WHERE_CLAUSE.
        /// </summary>
        public System.String vet_additional_where_clause
        {
            get
            {
                // This is raw SQL text placed in a WHERE clause. It applies only to the 'joined'
                // structure and is ignored elsewhere by the stated rule.
                return this.GetField<System.String>(FenladexViewElementsVFields.Current.vet_additional_where_clause);
            }
            set
            {
                this.SetField(FenladexViewElementsVFields.Current.vet_additional_where_clause, value);
            }
        }
        
        /// <summary>
        /// Returns the value of the property 'vet_additional_where_clause_l'.&#xD;&#xA;
        /// Diplayname: To Join Technical Generation View Element Additional Where Clause Language Dependent.
        /// Description: Additional 'WHERE' clause. For example: 'ID = &apos;123&apos;'. Only applicable
        /// for 'joined' Structure and when the iNTERText out-of-the-box structure is used..
        /// Format should be VARCHAR2 NULL.
        /// Data source tableview column: VET_ADDITIONAL_WHERE_CLAUSE_L.
        /// </summary>
        public System.String vet_additional_where_clause_l
        {
            get
            {
                // Language-dependent counterpart of vet_additional_where_clause. Both may be set
                // on one row.
                return this.GetField<System.String>(FenladexViewElementsVFields.Current.vet_additional_where_clause_l);
            }
            set
            {
                this.SetField(FenladexViewElementsVFields.Current.vet_additional_where_clause_l, value);
            }
        }
        
        /// <summary>
        /// Returns the value of the property 'vet_alias'.&#xD;&#xA;
        /// Diplayname: To Join Technical Generation View Element Alias.
        /// Description: Alias in the FROM-clause (with 'joined' only) and how the column is accessed
        /// in a WHERE-clause of the view.
        /// Format should be VARCHAR2 NULL.
        /// Data source tableview column: VET_ALIAS.
        /// </summary>
        public System.String vet_alias
        {
            get
            {
                // This alias is how the element is reached in the view's WHERE clause. Renaming it
                // affects any clause text that refers to it.
                return this.GetField<System.String>(FenladexViewElementsVFields.Current.vet_alias);
            }
            set
            {
                this.SetField(FenladexViewElementsVFields.Current.vet_alias, value);
            }
        }
        
        /// <summary>
        /// Returns the value of the property 'vet_autocompleted_flag'.&#xD;&#xA;
        /// Diplayname: Technical Generation View Element Autocompleted.
        /// Description: Automatically created row when the DDL is rebuilt based on the observed columns
        /// in the data dictionary.
        /// Format should be VARCHAR2 NULL.
        /// Data source tableview column: VET_AUTOCOMPLETED_FLAG.
        /// </summary>
        public System.Nullable<bool> vet_autocompleted_flag
        {
            get
            {
                // Read as bool? even though the stated format is VARCHAR2 NULL, so null is a
                // normal stored value.
                return this.GetField<System.Nullable<bool>>(FenladexViewElementsVFields.Current.vet_autocompleted_flag);
            }
            set
            {
                this.SetField(FenladexViewElementsVFields.Current.vet_autocompleted_flag, value);
            }
        }
        
        /// <summary>
        /// Returns the value of the property 'vet_column1'.&#xD;&#xA;
        /// Diplayname: To Join Technical Generation View Element Sequence 1.
        /// Description: First part of sequence generator for primary key columns. For composite primary
        /// keys, all parts must be filled. See documentation for sequnce generator handling.
        /// Format should be VARCHAR2 NULL.
        /// Data source tableview column: VET_COLUMN1.
        /// </summary>
        public System.String vet_column1
        {
            get
            {
                // This is part 1 of up to ten sequence parts. For a composite key, every used part
                // must be filled.
                return this.GetField<System.String>(FenladexViewElementsVFields.Current.vet_column1);
            }
            set
            {
                this.SetField(FenladexViewElementsVFields.Current.vet_column1, value);
            }
        }
        
        /// <summary>
        /// Returns the value of the property 'vet_column10'.&#xD;&#xA;
        /// Diplayname: To Join Technical Generation View Element Sequence 10.
        /// Description: Tenth part of sequence generator for primary key columns. For composite primary
        /// keys, all parts must be filled. See documentation for sequnce generator handling.
        /// Format should be VARCHAR2 NULL.
        /// Data source tableview column: VET_COLUMN10.
        /// </summary>
        public System.String vet_column10
        {
            get
            {
                // Part 10. The properties are ordered as strings, 1, 10, 2 and so on, so do not
                // rely on declaration order for the part number.
                return this.GetField<System.String>(FenladexViewElementsVFields.Current.vet_column10);
            }
            set
            {
                this.SetField(FenladexViewElementsVFields.Current.vet_column10, value);
            }
        }
        
        /// <summary>
        /// Returns the value of the property 'vet_column2'.&#xD;&#xA;
        /// Diplayname: To Join Technical Generation View Element Sequence 2.
        /// Description: Second part of sequence generator for primary key columns. For composite primary
        /// keys, all parts must be filled. See documentation for sequnce generator handling.
        /// Format should be VARCHAR2 NULL.
        /// Data source tableview column: VET_COLUMN2.
        /// </summary>
        public System.String vet_column2
        {
            get
            {
                // Part 2 of the sequence generator.
                return this.GetField<System.String>(FenladexViewElementsVFields.Current.vet_column2);
            }
            set
            {
                this.SetField(FenladexViewElementsVFields.Current.vet_column2, value);
            }
        }
        
        /// <summary>
        /// Returns the value of the property 'vet_column3'.&#xD;&#xA;
        /// Diplayname: To Join Technical Generation View Element Sequence 3.
        /// Description: Third part of sequence generator for primary key columns. For composite primary
        /// keys, all parts must be filled. See documentation for sequnce generator handling.
        /// Format should be VARCHAR2 NULL.
        /// Data source tableview column: VET_COLUMN3.
        /// </summary>
        public System.String vet_column3
        {
            get
            {
                // Part 3 of the sequence generator.
                return this.GetField<System.String>(FenladexViewElementsVFields.Current.vet_column3);
            }
            set
            {
                this.SetField(FenladexViewElementsVFields.Current.vet_column3, value);
            }
        }
        
        /// <summary>
        /// Returns the value of the property 'vet_column4'.&#xD;&#xA;
        /// Diplayname: To Join Technical Generation View Element Sequence 4.
        /// Description: Fourth part of sequence generator for primary key columns. For composite primary
        /// keys, all parts must be filled. See documentation for sequnce generator handling.
        /// Format should be VARCHAR2 NULL.
        /// Data source tableview column: VET_COLUMN4.
        /// </summary>
        public System.String vet_column4
        {
            get
            {
                // Part 4 of the sequence generator.
                return this.GetField<System.String>(FenladexViewElementsVFields.Current.vet_column4);
            }
            set
            {
                this.SetField(FenladexViewElementsVFields.Current.vet_column4, value);
            }
        }
        
        /// <summary>
        /// Returns the value of the property 'vet_column5'.&#xD;&#xA;
        /// Diplayname: To Join Technical Generation View Element Sequence 5.
        /// Description: Fifth part of sequence generator for primary key columns. For composite primary
        /// keys, all parts must be filled. See documentation for sequnce generator handling.
        /// Format should be VARCHAR2 NULL.
        /// Data source tableview column: VET_COLUMN5.
        /// </summary>
        public System.String vet_column5
        {
            get
            {
                // Part 5 of the sequence generator.
                return this.GetField<System.String>(FenladexViewElementsVFields.Current.vet_column5);
            }
            set
            {
                this.SetField(FenladexViewElementsVFields.Current.vet_column5, value);
            }
        }
        
        /// <summary>
        /// Returns the value of the property 'vet_column6'.&#xD;&#xA;
        /// Diplayname: To Join Technical Generation View Element Sequence 6.
        /// Description: Sixth part of sequence generator for primary key columns. For composite primary
        /// keys, all parts must be filled. See documentation for sequnce generator handling.
        /// Format should be VARCHAR2 NULL.
        /// Data source tableview column: VET_COLUMN6.
        /// </summary>
        public System.String vet_column6
        {
            get
            {
                // Part 6 of the sequence generator.
                return this.GetField<System.String>(FenladexViewElementsVFields.Current.vet_column6);
            }
            set
            {
                this.SetField(FenladexViewElementsVFields.Current.vet_column6, value);
            }
        }
        
        /// <summary>
        /// Returns the value of the property 'vet_column7'.&#xD;&#xA;
        /// Diplayname: To Join Technical Generation View Element Sequence 7.
        /// Description: Seventh part of sequence generator for primary key columns. For composite primary
        /// keys, all parts must be filled. See documentation for sequnce generator handling.
        /// Format should be VARCHAR2 NULL.
        /// Data source tableview column: VET_COLUMN7.
        /// </summary>
        public System.String vet_column7
        {
            get
            {
                // Part 7 of the sequence generator.
                return this.GetField<System.String>(FenladexViewElementsVFields.Current.vet_column7);
            }
            set
            {
                this.SetField(FenladexViewElementsVFields.Current.vet_column7, value);
            }
        }
        
        /// <summary>
        /// Returns the value of the property 'vet_column8'.&#xD;&#xA;
        /// Diplayname: To Join Technical Generation View Element Sequence 8.
        /// Description: Eighth part of sequence generator for primary key columns. For composite primary
        /// keys, all parts must be filled. See documentation for sequnce generator handling.
        /// Format should be VARCHAR2 NULL.
        /// Data source tableview column: VET_COLUMN8.
        /// </summary>
        public System.String vet_column8
        {
            get
            {
                // Part 8 of the sequence generator.
                return this.GetField<System.String>(FenladexViewElementsVFields.Current.vet_column8);
            }
            set
            {
                this.SetField(FenladexViewElementsVFields.Current.vet_column8, value);
            }
        }
        
        /// <summary>
        /// Returns the value of the property 'vet_column9'.&#xD;&#xA;
        /// Diplayname: To Join Technical Generation View Element Sequence 9.
        /// Description: Ninth part of sequence generator for primary key columns. For composite primary
        /// keys, all parts must be filled. See documentation for sequnce generator handling.
        /// Format should be VARCHAR2 NULL.
        /// Data source tableview column: VET_COLUMN9.
        /// </summary>
        public System.String vet_column9
        {
            get
            {
                // Part 9 of the sequence generator.
                return this.GetField<System.String>(FenladexViewElementsVFields.Current.vet_column9);
            }
            set
            {
                this.SetField(FenladexViewElementsVFields.Current.vet_column9, value);
            }
        }
        
        /// <summary>
        /// Returns the value of the property 'vet_column_name'.&#xD;&#xA;
        /// Diplayname: To Join Technical Generation View Element Column Name.
        /// Description: View column name for the generated view. First character must be a letter or
        /// underscore, do not use reserved words without quotation. Names with quotation are case sensitive.
        /// Use unquoted names. Maximal length is 30 characters. In case of a point-in-time view (aliased like
        /// xyz_SN.abc), the column names should not be unique in the database. This column determines
        /// the uniqueness of this entity.
        /// Format should be VARCHAR2 NOT NULL.
        /// Data source tableview column: VET_COLUMN_NAME.
        /// </summary>
        public System.String vet_column_name
        {
            get
            {
                // This column name determines uniqueness. For point-in-time views it need not be
                // unique across the database.
                return this.GetField<System.String>(FenladexViewElementsVFields.Current.vet_column_name);
            }
            set
            {
                this.SetField(FenladexViewElementsVFields.Current.vet_column_name, value);
            }
        }
        
        /// <summary>
        /// Returns the value of the property 'vet_column_type'.&#xD;&#xA;
        /// Diplayname: To Join Technical Generation View Element Column Type.
        /// Description: Sequence generated on creation formula for artifical primary keys. Wildcard
        /// ##DEFAULT_SEQUENCE## can be used which is mapped to database column BRIBETRA_TBE.TBE_DEFAULT_SEQUENCE.
        /// </summary>
        public System.String vet_column_type
        {
            get
            {
                // May hold the ##DEFAULT_SEQUENCE## wildcard. This property passes it through
                // unexpanded.
                return this.GetField<System.String>(FenladexViewElementsVFields.Current.vet_column_type);
            }
            set
            {
                this.SetField(FenladexViewElementsVFields.Current.vet_column_type, value);
            }
        }
        
        /// <summary>
        /// Returns the value of the property 'vet_created_by'.&#xD;&#xA;
        /// Diplayname: To Join Technical Generation View Element Created By User.
        /// Description: The Oracle user account who was active when this record was created.
        /// </summary>
        public System.String vet_created_by
        {
            get
            {
                // Audit field. It is normally filled by the database side, and setting it here
                // only changes the in-memory row.
                return this.GetField<System.String>(FenladexViewElementsVFields.Current.vet_created_by);
            }
            set
            {
                this.SetField(FenladexViewElementsVFields.Current.vet_created_by, value);
            }
        }
        
        /// <summary>
        /// Returns the value of the property 'vet_created_in'.&#xD;&#xA;
        /// Diplayname: To Join Technical Generation View Element Created In Program.
        /// Description: The program that was active when this record was created.
        /// </summary>
        public System.String vet_created_in
        {
            get
            {
                // Audit field: the program active when the record was created.
                return this.GetField<System.String>(FenladexViewElementsVFields.Current.vet_created_in);
            }
            set
            {
                this.SetField(FenladexViewElementsVFields.Current.vet_created_in, value);
            }
        }
        
        /// <summary>
        /// Returns the value of the property 'vet_date_created'.&#xD;&#xA;
        /// Diplayname: To Join Technical Generation View Element Created On.
        /// Description: The date and time this record was created.
        /// Format should be TIMESTAMP NOT NULL.
        /// Data source tableview column: VET_DATE_CREATED.
        /// </summary>
        public System.Nullable<System.DateTime> vet_date_created
        {
            get
            {
                // This is a NOT NULL timestamp, but it is exposed as DateTime? and may be null
                // before the row is stored.
                return this.GetField<System.Nullable<System.DateTime>>(FenladexViewElementsVFields.Current.vet_date_created);
            }
            set
            {
                this.SetField(FenladexViewElementsVFields.Current.vet_date_created, value);
            }
        }
        
        /// <summary>
        /// Returns the value of the property 'vet_date_intrf_created'.&#xD;&#xA;
        /// Diplayname: To Join Technical Generation View Element Integration Created On.
        /// Description: The date and time this record was created by the integration process.
        /// </summary>
        public System.Nullable<System.DateTime> vet_date_intrf_created
        {
            get
            {
                // This stays null when the record was not created by the integration process.
                return this.GetField<System.Nullable<System.DateTime>>(FenladexViewElementsVFields.Current.vet_date_intrf_created);
            }
            set
            {
                this.SetField(FenladexViewElementsVFields.Current.vet_date_intrf_created, value);
            }
        }
        
        /// <summary>
        /// Returns the value of the property 'vet_date_intrf_last_updated'.&#xD;&#xA;
        /// Diplayname: To Join Technical Generation View Element Integration Last Updated On.
        /// Description: The date and time this record was last updated by the integration process.
        /// </summary>
        public System.Nullable<System.DateTime> vet_date_intrf_last_updated
        {
            get
            {
                // This stays null when the integration process has never updated the record.
                return this.GetField<System.Nullable<System.DateTime>>(FenladexViewElementsVFields.Current.vet_date_intrf_last_updated);
            }
            set
            {
                this.SetField(FenladexViewElementsVFields.Current.vet_date_intrf_last_updated, value);
            }
        }
        
        /// <summary>
        /// Returns the value of the property 'vet_date_last_updated'.&#xD;&#xA;
        /// Diplayname: To Join Technical Generation View Element Last Updated On.
        /// Description: The date and time this record was last updated.
        /// Format should be TIMESTAMP NOT NULL.
        /// Data source tableview column: VET_DATE_LAST_UPDATED.
        /// </summary>
        public System.Nullable<System.DateTime> vet_date_last_updated
        {
            get
            {
                // This is a NOT NULL timestamp exposed as DateTime?, like vet_date_created.
                return this.GetField<System.Nullable<System.DateTime>>(FenladexViewElementsVFields.Current.vet_date_last_updated);
            }
            set
            {
                this.SetField(FenladexViewElementsVFields.Current.vet_date_last_updated, value);
            }
        }
        
        /// <summary>
        /// Returns the value of the property 'vet_documentation'.&#xD;&#xA;
        /// Diplayname: To Join Technical Generation View Element Documentation.
        /// Description: Technical view element documentation. Used in the creation script for the table
        /// which is visible in for example SQL Developer.
        /// Format should be VARCHAR2 NULL.
        /// Data source tableview column: VET_DOCUMENTATION.
        /// </summary>
        public System.String vet_documentation
        {
            get
            {
                // This text ends up in the creation script, so it is visible outside this program.
                return this.GetField<System.String>(FenladexViewElementsVFields.Current.vet_documentation);
            }
            set
            {
                this.SetField(FenladexViewElementsVFields.Current.vet_documentation, value);
            }
        }
        
        /// <summary>
        /// Returns the value of the property 'vet_id'.&#xD;&#xA;
        /// Diplayname: To Join Technical Generation View Element.
        /// Description: Generation View Element Primary Key. Also known as surrogate system generated
        /// singular view generation element key column.
        /// Format should be NUMBER NOT NULL.
        /// Data source tableview column: VET_ID.
        /// </summary>
        public System.Nullable<decimal> vet_id
        {
            get
            {
                // This is the element's own key. Together with tbe_id and viw_id it places the
                // row.
                return this.GetField<System.Nullable<decimal>>(FenladexViewElementsVFields.Current.vet_id);
            }
            set
            {
                this.SetField(FenladexViewElementsVFields.Current.vet_id, value);
            }
        }
        
        /// <summary>
        /// Returns the value of the property 'vet_joined_column_name'.&#xD;&#xA;
        /// Diplayname: To Join Technical Generation View Element Joined Column Name.
        /// Description: For 'joined' Structure general virtual view only: 'real' database column name
        /// in joined tableview. Wildcard ##DOLLAR## can be used for a per-symbol dollar sign when needed,
        /// for example for joined Oracle data dictionary view column names containing a dollar sign.
        /// Format should be VARCHAR2 NULL.
        /// Data source tableview column: VET_JOINED_COLUMN_NAME.
        /// </summary>
        public System.String vet_joined_column_name
        {
            get
            {
                // The ##DOLLAR## wildcard stands in for a dollar sign and is kept unexpanded here.
                return this.GetField<System.String>(FenladexViewElementsVFields.Current.vet_joined_column_name);
            }
            set
            {
                this.SetField(FenladexViewElementsVFields.Current.vet_joined_column_name, value);
            }
        }
        
        /// <summary>
        /// Returns the value of the property 'vet_label'.&#xD;&#xA;
        /// Diplayname: To Join Technical Generation View Element Label.
        /// Description: An alternative label for the column. Initial character should be a capital and
        /// other characters in lowercase, unless naming convensions dictate differently. Used in for example
        /// validation error messages.
        /// Format should be VARCHAR2 NOT NULL.
        /// Data source tableview column: VET_LABEL.
        /// </summary>
        public System.String vet_label
        {
            get
            {
                // This label is used in validation messages, so it should be non-empty even though
                // only the column enforces NOT NULL.
                return this.GetField<System.String>(FenladexViewElementsVFields.Current.vet_label);
            }
            set
            {
                this.SetField(FenladexViewElementsVFields.Current.vet_label, value);
            }
        }
        
        /// <summary>
        /// Returns the value of the property 'vet_left_outer_join_flag'.&#xD;&#xA;
        /// Diplayname: To Join Technical Generation View Element Left Outer Join.
        /// Description: Use a left outer join for this joined table instead of an (inner) join. If all
        /// of the joined columns in a record are null, no join will be used, even with this flag set.
        /// Format should be VARCHAR2 NULL.
        /// Data source tableview column: VET_LEFT_OUTER_JOIN_FLAG.
        /// </summary>
        public System.Nullable<bool> vet_left_outer_join_flag
        {
            get
            {
                // Even when this flag is true, no join is used if all joined columns in a record
                // are null.
                return this.GetField<System.Nullable<bool>>(FenladexViewElementsVFields.Current.vet_left_outer_join_flag);
            }
            set
            {
                this.SetField(FenladexViewElementsVFields.Current.vet_left_outer_join_flag, value);
            }
        }
        
        /// <summary>
        /// Returns the value of the property 'vet_nk'.&#xD;&#xA;
        /// Diplayname: To Join Technical Generation View Element NK.
        /// Description: Include when STRING_AGG'ed for NK_VALUE.
        /// Format should be CHAR(1) NULL.
        /// Data source tableview column: VET_NK.
        /// </summary>
        public System.String vet_nk
        {
            get
            {
                // This is a single-character string, not a bool, unlike the other flag-like
                // columns. Compare it as text.
                return this.GetField<System.String>(FenladexViewElementsVFields.Current.vet_nk);
            }
            set
            {
                this.SetField(FenladexViewElementsVFields.Current.vet_nk, value);
            }
        }
        
        /// <summary>
        /// Returns the value of the property 'vet_orig_system_group'.&#xD;&#xA;
        /// Diplayname: To Join Technical Generation View Element Original System Group.
        /// Description: The original system partition identification of the row. Used to distinct the
        /// source of the data and is not populated in case of internal data entry. When the integration
        /// row identification XVR_ORIG_SYSTEM_GROUP is populated, the data is for internal use only and
        /// will be transfered on to external systems. When the integration row identification XVR_ORIG_SYSTEM_GROUP
        /// is not populated, the data was created in the external system. When the data has been populated
        /// and imported into the external system, it will get the value you configured within the parameter
        /// 'XVE_ORIG_SYSTEM_GROUP'.
        /// Format should be VARCHAR2 NULL.
        /// Data source tableview column: VET_ORIG_SYSTEM_GROUP.
        /// </summary>
        public System.String vet_orig_system_group
        {
            get
            {
                // Null here means internal data entry. A value means the row came from, or is
                // destined for, another system.
                return this.GetField<System.String>(FenladexViewElementsVFields.Current.vet_orig_system_group);
            }
            set
            {
                this.SetField(FenladexViewElementsVFields.Current.vet_orig_system_group, value);
            }
        }
        
        /// <summary>
        /// Returns the value of the property 'vet_orig_system_reference'.&#xD;&#xA;
        /// Diplayname: To Join Technical Generation View Element Original System Reference.
        /// Description: The original system local reference identification of the row. Used to distinct
        /// the source of the data and is not populated in case of internal data entry. When the user
        /// sets the row identification XVR_ORIG_SYSTEM_REFERENCE, the data is for internal use only and
        /// will be transfered on to external systems. When the integration row identification XVR_ORIG_SYSTEM_REFERENCE
        /// remained empty, the data was created in the external system. When the data has been populated
        /// and imported into the external system, it will get the value you configured within the parameter
        /// 'XVE_ORIG_SYSTEM_REFERENCE'.
        /// Format should be VARCHAR2 NULL.
        /// Data source tableview column: VET_ORIG_SYSTEM_REFERENCE.
        /// </summary>
        public System.String vet_orig_system_reference
        {
            get
            {
                // This pairs with vet_orig_system_group to identify the source row. Null means
                // internal entry.
                return this.GetField<System.String>(FenladexViewElementsVFields.Current.vet_orig_system_reference);
            }
            set
            {
                this.SetField(FenladexViewElementsVFields.Current.vet_orig_system_reference, value);
            }
        }
        
        /// <summary>
        /// Returns the value of the property 'vet_ref_columns'.&#xD;&#xA;
        /// Diplayname: To Join Technical Generation View Element Reference Columns.
        /// Description: For referencing joins only and if this master object is not a snapshot: fill
        /// with a comma separated list of alias columns of tableviews which should be the join point
        /// if this tableview is referenced at a point-in-time.
        /// Format should be VARCHAR2 NULL.
        /// Data source tableview column: VET_REF_COLUMNS.
        /// </summary>
        public System.String vet_ref_columns
        {
            get
            {
                // This is a comma-separated list of alias columns. It applies only to referencing
                // joins on non-snapshot masters.
                return this.GetField<System.String>(FenladexViewElementsVFields.Current.vet_ref_columns);
            }
            set
            {
                this.SetField(FenladexViewElementsVFields.Current.vet_ref_columns, value);
            }
        }
        
        /// <summary>
        /// Returns the value of the property 'vet_ref_columns_l'.&#xD;&#xA;
        /// Diplayname: To Join Technical Generation View Element Reference Columns Language Dependent.
        /// Description: For getter switching, a point-in-time getter should accept exactly the referencing
        /// columns as parameter and filters only for this. You can specify one or more columns in a comma
        /// separated list. Only applicable when the iNTERText out-of-the-box structure is used..
        /// Format should be VARCHAR2 NULL.
        /// Data source tableview column: VET_REF_COLUMNS_L.
        /// </summary>
        public System.String vet_ref_columns_l
        {
            get
            {
                // Language-dependent counterpart of vet_ref_columns. It is also a comma-separated
                // list.
                return this.GetField<System.String>(FenladexViewElementsVFields.Current.vet_ref_columns_l);
            }
            set
            {
                this.SetField(FenladexViewElementsVFields.Current.vet_ref_columns_l, value);
            }
        }
        
        /// <summary>
        /// Returns the value of the property 'vet_seq'.&#xD;&#xA;
        /// Diplayname: To Join Technical Generation View Element Sequence.
        /// Description: Display sequence of the column.
        /// Format should be NUMBER NOT NULL.
        /// Data source tableview column: VET_SEQ.
        /// </summary>
        public System.Nullable<decimal> vet_seq
        {
            get
            {
                // This is the display order, stored as decimal?. Sort with null handled, since the
                // type allows it.
                return this.GetField<System.Nullable<decimal>>(FenladexViewElementsVFields.Current.vet_seq);
            }
            set
            {
                this.SetField(FenladexViewElementsVFields.Current.vet_seq, value);
            }
        }
        
        /// <summary>
        /// Returns the value of the property 'vet_session_created'.&#xD;&#xA;
        /// Diplayname: To Join Technical Generation View Element Created For Session.
        /// Description: The Oracle session which was active when this record was created.
        /// </summary>
        public System.String vet_session_created
        {
            get
            {
                // Audit field: the session that created the record.
                return this.GetField<System.String>(FenladexViewElementsVFields.Current.vet_session_created);
            }
            set
            {
                this.SetField(FenladexViewElementsVFields.Current.vet_session_created, value);
            }
        }
        
        /// <summary>
        /// Returns the value of the property 'vet_session_updated'.&#xD;&#xA;
        /// Diplayname: To Join Technical Generation View Element Last Updated For Session.
        /// Description: The Oracle session which was active when this record was last updated.
        /// </summary>
        public System.String vet_session_updated
        {
            get
            {
                // Audit field: the session that last updated the record.
                return this.GetField<System.String>(FenladexViewElementsVFields.Current.vet_session_updated);
            }
            set
            {
                this.SetField(FenladexViewElementsVFields.Current.vet_session_updated, value);
            }
        }
        
        /// <summary>
        /// Returns the value of the property 'vet_tbe_joined_alias'.&#xD;&#xA;
        /// Diplayname: To Join Technical Generation View Element Joined Alias.
        /// Description: For 'joined' Structures only: the alias of the join in the FROM clause. In case
        /// of joins to virtual columns of another virtual column or SNAPSHOT_xxx columns, this is the
        /// same as VET_TBE_JOINED_CODE prefixed with 'fva_'. Otherwise either XVE_TBE_CODE or XVR_TBE_CODE.
        /// Format should be VARCHAR2 NULL.
        /// Data source tableview column: VET_TBE_JOINED_ALIAS.
        /// </summary>
        public System.String vet_tbe_joined_alias
        {
            get
            {
                // For joins to virtual or SNAPSHOT_ columns, this is vet_tbe_joined_code with an
                // 'fva_' prefix. Keep the two consistent when editing.
                return this.GetField<System.String>(FenladexViewElementsVFields.Current.vet_tbe_joined_alias);
            }
            set
            {
                this.SetField(FenladexViewElementsVFields.Current.vet_tbe_joined_alias, value);
            }
        }
        
        /// <summary>
        /// Returns the value of the property 'vet_tbe_joined_code'.&#xD;&#xA;
        /// Diplayname: To Join Technical Generation View Element Joined Generation Code.
        /// Description: To join: Technical generation this view element value gets the joined value from.
        /// Format should be VARCHAR2 NULL.
        /// Data source tableview column: VET_TBE_JOINED_CODE.
        /// </summary>
        public System.String vet_tbe_joined_code
        {
            get
            {
                // This names the generation the joined value comes from. It should match the basis
                // of vet_tbe_joined_alias.
                return this.GetField<System.String>(FenladexViewElementsVFields.Current.vet_tbe_joined_code);
            }
            set
            {
                this.SetField(FenladexViewElementsVFields.Current.vet_tbe_joined_code, value);
            }
        }
        
        /// <summary>
        /// Returns the value of the property 'vet_transaction_created'.&#xD;&#xA;
        /// Diplayname: To Join Technical Generation View Element Created In Audit Transaction.
        /// Description: Reference to the audit transaction about this record has been created.
        /// </summary>
        public System.Nullable<decimal> vet_transaction_created
        {
            get
            {
                // This refers to an audit transaction and is null when none is recorded.
                return this.GetField<System.Nullable<decimal>>(FenladexViewElementsVFields.Current.vet_transaction_created);
            }
            set
            {
                this.SetField(FenladexViewElementsVFields.Current.vet_transaction_created, value);
            }
        }
        
        /// <summary>
        /// Returns the value of the property 'vet_transaction_updated'.&#xD;&#xA;
        /// Diplayname: To Join Technical Generation View Element Last Updated In Audit Transaction.
        /// Description: Reference to the audit transaction about this record has been last updated.
        /// </summary>
        public System.Nullable<decimal> vet_transaction_updated
        {
            get
            {
                // This refers to the last-update audit transaction.
                return this.GetField<System.Nullable<decimal>>(FenladexViewElementsVFields.Current.vet_transaction_updated);
            }
            set
            {
                this.SetField(FenladexViewElementsVFields.Current.vet_transaction_updated, value);
            }
        }
        
        /// <summary>
        /// Returns the value of the property 'vet_updated_by'.&#xD;&#xA;
        /// Diplayname: To Join Technical Generation View Element Last Updated By User.
        /// Description: The Oracle user account who was active when this record was last updated.
        /// </summary>
        public System.String vet_updated_by
        {
            get
            {
                // Audit field: the user who last updated the record.
                return this.GetField<System.String>(FenladexViewElementsVFields.Current.vet_updated_by);
            }
            set
            {
                this.SetField(FenladexViewElementsVFields.Current.vet_updated_by, value);
            }
        }
        
        /// <summary>
        /// Returns the value of the property 'vet_updated_in'.&#xD;&#xA;
        /// Diplayname: To Join Technical Generation View Element Last Updated In Program.
        /// Description: The program that was active when this record was last updated.
        /// Format should be VARCHAR2 NULL.
        /// Data source tableview column: VET_UPDATED_IN.
        /// </summary>
        public System.String vet_updated_in
        {
            get
            {
                // Audit field: the program that last updated the record.
                return this.GetField<System.String>(FenladexViewElementsVFields.Current.vet_updated_in);
            }
            set
            {
                this.SetField(FenladexViewElementsVFields.Current.vet_updated_in, value);
            }
        }
        
        /// <summary>
        /// Returns the value of the property 'viw_additional_select_clause'.&#xD;&#xA;
        /// Diplayname: View Additional Select Clause.
        /// Description: Not used anymore as of version 20124.3.0..
        /// </summary>
        public System.String viw_additional_select_clause
        {
            get
            {
                // Still read and written like the other fields. Its described use has ended, but
                // the field remains in the row.
                return this.GetField<System.String>(FenladexViewElementsVFields.Current.viw_additional_select_clause);
            }
            set
            {
                this.SetField(FenladexViewElementsVFields.Current.viw_additional_select_clause, value);
            }
        }
        
        /// <summary>
        /// Returns the value of the property 'viw_additional_where_clause'.&#xD;&#xA;
        /// Diplayname: View Additional Where Clause.
        /// Description: Not used anymore as of version 20124.3.0..
        /// </summary>
        public System.String viw_additional_where_clause
        {
            get
            {
                // Same status as viw_additional_select_clause.
                return this.GetField<System.String>(FenladexViewElementsVFields.Current.viw_additional_where_clause);
            }
            set
            {
                this.SetField(FenladexViewElementsVFields.Current.viw_additional_where_clause, value);
            }
        }
        
        /// <summary>
        /// Returns the value of the property 'viw_code'.&#xD;&#xA;
        /// Diplayname: View.
        /// Description: The human readable name of the generation. Appears to the user.
        /// </summary>
        public System.String viw_code
        {
            get
            {
                // This is the human-readable view code. Lookups by key should use viw_id.
                return this.GetField<System.String>(FenladexViewElementsVFields.Current.viw_code);
            }
            set
            {
                this.SetField(FenladexViewElementsVFields.Current.viw_code, value);
            }
        }
        
        /// <summary>
        /// Returns the value of the property 'viw_create_flag'.&#xD;&#xA;
        /// Diplayname: View Can Create.
        /// Description: Is this generated view intended for use by getters using CREATE and a wildcard
        /// 'all key' value?.
        /// Format should be CHAR(1) DEFAULT '0' NOT NULL CHECK VIW_CREATE_FLAG IN('1','0').
        /// Data source tableview column: VIW_CREATE_FLAG.
        /// </summary>
        public System.Nullable<bool> viw_create_flag
        {
            get
            {
                // This flag marks views meant for getters that use CREATE with a wildcard 'all
                // key' value.
                return this.GetField<System.Nullable<bool>>(FenladexViewElementsVFields.Current.viw_create_flag);
            }
            set
            {
                this.SetField(FenladexViewElementsVFields.Current.viw_create_flag, value);
            }
        }
        
        /// <summary>
        /// Returns the value of the property 'viw_definition'.&#xD;&#xA;
        /// Diplayname: View Definition.
        /// Description: Not used anymore as of version 20124.3.0..
        /// </summary>
        public System.String viw_definition
        {
            get
            {
                // Same status as the other view fields described as no longer used.
                return this.GetField<System.String>(FenladexViewElementsVFields.Current.viw_definition);
            }
            set
            {
                this.SetField(FenladexViewElementsVFields.Current.viw_definition, value);
            }
        }
        
        /// <summary>
        /// Returns the value of the property 'viw_example'.&#xD;&#xA;
        /// Diplayname: View Example.
        /// Description: The value of the primary keys when the view is called with a wildcard primary
        /// key value.
        /// </summary>
        public System.String viw_example
        {
            get
            {
                // This holds the key values returned when the view is called with a wildcard key.
                return this.GetField<System.String>(FenladexViewElementsVFields.Current.viw_example);
            }
            set
            {
                this.SetField(FenladexViewElementsVFields.Current.viw_example, value);
            }
        }
        
        /// <summary>
        /// Returns the value of the property 'viw_grant_delete_flag'.&#xD;&#xA;
        /// Diplayname: View X Grantee Delete.
        /// Description: If this view has grantees, should those grantees be granted delete rights.
        /// Format should be CHAR(1) DEFAULT '0' NOT NULL CHECK VIW_GRANT_DELETE_FLAG IN('1','0').
        /// Data source tableview column: VIW_GRANT_DELETE_FLAG.
        /// </summary>
        public System.Nullable<bool> viw_grant_delete_flag
        {
            get
            {
                // The view grant flags are independent of the tbe_grant_ flags with the same
                // names.
                return this.GetField<System.Nullable<bool>>(FenladexViewElementsVFields.Current.viw_grant_delete_flag);
            }
            set
            {
                this.SetField(FenladexViewElementsVFields.Current.viw_grant_delete_flag, value);
            }
        }
        
        /// <summary>
        /// Returns the value of the property 'viw_grant_insert_flag'.&#xD;&#xA;
        /// Diplayname: View X Grantee Insert.
        /// Description: If this view has grantees, should those grantees be granted insert rights.
        /// Format should be CHAR(1) DEFAULT '0' NOT NULL CHECK VIW_GRANT_INSERT_FLAG IN('1','0').
        /// Data source tableview column: VIW_GRANT_INSERT_FLAG.
        /// </summary>
        public System.Nullable<bool> viw_grant_insert_flag
        {
            get
            {
                // Insert grant for view grantees.
                return this.GetField<System.Nullable<bool>>(FenladexViewElementsVFields.Current.viw_grant_insert_flag);
            }
            set
            {
                this.SetField(FenladexViewElementsVFields.Current.viw_grant_insert_flag, value);
            }
        }
        
        /// <summary>
        /// Returns the value of the property 'viw_grant_select_flag'.&#xD;&#xA;
        /// Diplayname: View X Grantee Select.
        /// Description: If this view has grantees, should those grantees be granted select rights.
        /// Format should be CHAR(1) DEFAULT '0' NOT NULL CHECK VIW_GRANT_SELECT_FLAG IN('1','0').
        /// Data source tableview column: VIW_GRANT_SELECT_FLAG.
        /// </summary>
        public System.Nullable<bool> viw_grant_select_flag
        {
            get
            {
                // Select grant for view grantees.
                return this.GetField<System.Nullable<bool>>(FenladexViewElementsVFields.Current.viw_grant_select_flag);
            }
            set
            {
                this.SetField(FenladexViewElementsVFields.Current.viw_grant_select_flag, value);
            }
        }
        
        /// <summary>
        /// Returns the value of the property 'viw_grant_update_flag'.&#xD;&#xA;
        /// Diplayname: View X Grantee Update.
        /// Description: If this view has grantees, should those grantees be granted update rights.
        /// Format should be CHAR(1) DEFAULT '0' NOT NULL CHECK VIW_GRANT_UPDATE_FLAG IN('1','0').
        /// Data source tableview column: VIW_GRANT_UPDATE_FLAG.
        /// </summary>
        public System.Nullable<bool> viw_grant_update_flag
        {
            get
            {
                // Update grant for view grantees.
                return this.GetField<System.Nullable<bool>>(FenladexViewElementsVFields.Current.viw_grant_update_flag);
            }
            set
            {
                this.SetField(FenladexViewElementsVFields.Current.viw_grant_update_flag, value);
            }
        }
        
        /// <summary>
        /// Returns the value of the property 'viw_hard_coded_flag'.&#xD;&#xA;
        /// Diplayname: View Is Hard Coded.
        /// Description: Is this view generated by hard coded program code like getter_g0? When this is
        /// the case and one or more of the instruction creators are specified, an error is raised.
        /// Format should be CHAR(1) DEFAULT '0' NOT NULL CHECK VIW_HARD_CODED_FLAG IN('1','0').
        /// Data source tableview column: VIW_HARD_CODED_FLAG.
        /// </summary>
        public System.Nullable<bool> viw_hard_coded_flag
        {
            get
            {
                // Per the description, setting this while instruction creators are specified
                // raises an error elsewhere. This setter does not check it.
                return this.GetField<System.Nullable<bool>>(FenladexViewElementsVFields.Current.viw_hard_coded_flag);
            }
            set
            {
                this.SetField(FenladexViewElementsVFields.Current.viw_hard_coded_flag, value);
            }
        }
        
        /// <summary>
        /// Returns the value of the property 'viw_id'.&#xD;&#xA;
        /// Diplayname: View.
        /// Description: Generation Table Primary Key. Also known as surrogate system generated singular
        /// branch key tableview column.
        /// </summary>
        public System.Nullable<decimal> viw_id
        {
            get
            {
                // This is the view key, distinct from apn_viw_id even though both are called the
                // view key.
                return this.GetField<System.Nullable<decimal>>(FenladexViewElementsVFields.Current.viw_id);
            }
            set
            {
                this.SetField(FenladexViewElementsVFields.Current.viw_id, value);
            }
        }
        
        /// <summary>
        /// Returns the value of the property 'viw_label_plural'.&#xD;&#xA;
        /// Diplayname: View Name Plural.
        /// Description: Plural in a humanly readable form. Use standard capitalization with first character
        /// uppercase. Used in the user interface.
        /// </summary>
        public System.String viw_label_plural
        {
            get
            {
                // Plural view label shown in the user interface.
                return this.GetField<System.String>(FenladexViewElementsVFields.Current.viw_label_plural);
            }
            set
            {
                this.SetField(FenladexViewElementsVFields.Current.viw_label_plural, value);
            }
        }
        
        /// <summary>
        /// Returns the value of the property 'viw_label_singular'.&#xD;&#xA;
        /// Diplayname: View Name Singular.
        /// Description: Singular in a humanly readable form. Use standard capitalization with first character
        /// uppercase. Used in the user interface.
        /// </summary>
        public System.String viw_label_singular
        {
            get
            {
                // Singular view label shown in the user interface.
                return this.GetField<System.String>(FenladexViewElementsVFields.Current.viw_label_singular);
            }
            set
            {
                this.SetField(FenladexViewElementsVFields.Current.viw_label_singular, value);
            }
        }
        
        /// <summary>
        /// Returns the value of the property 'viw_name'.&#xD;&#xA;
        /// Diplayname: View Name.
        /// Description: Internal name for generation. First character must be a letter or underscore,
        /// do not use reserved words without quotation. Names with quotation are case sensitive. Use
        /// unquoted names. Maximal length is 30 characters. This column determines the uniqueness of this entity.
        /// </summary>
        public System.String viw_name
        {
            get
            {
                // This name determines the uniqueness of the view.
                return this.GetField<System.String>(FenladexViewElementsVFields.Current.viw_name);
            }
            set
            {
                this.SetField(FenladexViewElementsVFields.Current.viw_name, value);
            }
        }
        
        /// <summary>
        /// Returns the value of the property 'viw_order_by_clause'.&#xD;&#xA;
        /// Diplayname: View Order By Clause.
        /// Description: Order by clause. For example: 'XRE_TTE_CODE, XRE_KEY_VC'. If this clause
        /// get specified, then only simple getter_gs with multiple key and search results are created.
        /// Callers of getter_g cann not select by key only values when this clause is specified.
        /// </summary>
        public System.String viw_order_by_clause
        {
            get
            {
                // When this is set, only simple multi-key getters are created and callers cannot
                // select by key only. Clearing or setting it changes which getters exist.
                return this.GetField<System.String>(FenladexViewElementsVFields.Current.viw_order_by_clause);
            }
            set
            {
                this.SetField(FenladexViewElementsVFields.Current.viw_order_by_clause, value);
            }
        }
    }
}
