using System.Collections.Generic;
using System.Collections.ObjectModel;

using Draritix.Data;

namespace Draritix.Producer.Data
{
    /// <summary>
    /// Fields of entity Element view (Viw).
    /// </summary>
    public class FenladexViewElementsVFields : EntityFieldCollection
    {
        #region Fields

        private EntityField pk;
        private List<EntityField> _nk;

        private List<EntityField> _freeFields;

        /// <summary>
        /// Holds the shared instance that Current creates on first read. All members below read
        /// their state through Current rather than through this.
        /// </summary>
        private static FenladexViewElementsVFields current;

        private ReadOnlyCollection<EntityField> defaultSelectFields;

        #endregion Fields

        #region Constructor

        /// <summary>
        /// The constructor is private, so the only instance comes from Current; other code cannot
        /// create a second set of field definitions.
        /// </summary>
        private FenladexViewElementsVFields()
        {

        }
        #endregion Constructor

        #region Properties
        /// <summary>
        /// Gets the single shared instance.
        /// </summary>
        public static FenladexViewElementsVFields Current
        {
            get
            {
                // The instance is created on the first read of Current and reused on every later
                // read.
                if (current == null)
                {
                    current = new FenladexViewElementsVFields();
                }

                return current;
            }
        }

        /// <summary>
        /// Gets the application prefix.
        /// </summary>
        public override string ApplicationPrefix
        {
            get
            {
                // This must stay equal to TableShortKey. The field getters build every lookup key
                // by putting this short key in front of the column name.
                return "vet";
            }
        }

        /// <summary>
        /// Gets a value indicating whether rows can be inserted.
        /// </summary>
        public override bool CanInsert
        {
            get
            {
                // 1 != 0 is always true, so inserts are always allowed.
                return 1 != 0;
            }
        }

        /// <summary>
        /// Gets a value indicating whether rows can be updated.
        /// </summary>
        public override bool CanUpdate
        {
            get
            {
                // Always true, so updates are always allowed.
                return 1 != 0;
            }
        }

        /// <summary>
        /// Gets a value indicating whether rows can be deleted.
        /// </summary>
        public override bool CanDelete
        {
            get
            {
                // Always true, so deletes are always allowed.
                return 1 != 0;
            }
        }
        #endregion Properties

        #region Primary key
        /// <summary>
        /// Primary key.
        /// </summary>
        public override EntityField PK
        {
            get
            {
                // This reads through Current, so the value comes from the shared instance no
                // matter which reference the call is made on.
                return Current.pk;
            }
        }
        #endregion Primary key

        #region Natural keys
        /// <summary>
        /// Natural key
        /// </summary>
        public override EntityField NaturalKeyField
        {
            get
            {
                // The natural key column is the one exposed by vet_nk, which looks up the key
                // "vet_vet_nk".
                return Current.vet_nk;
            }
        }

        /// <summary>
        /// Label of this element.
        /// </summary>
        public override EntityField LabelField
        {
            get
            {
                // The label column is vet_label, which looks up the key "vet_vet_label".
                return Current.vet_label;
            }
        }

        /// <summary>
        /// Icon of this element.
        /// </summary>
        public override EntityField IconField
        {
            get
            {
                // This entity has no icon column, so callers get null and must handle that case.
                return null;
            }
        }

        /// <summary>
        /// Gets all fields that determine the natural key.
        /// </summary>
        public override List<EntityField> NK
        {
            get
            {
                // This returns the list object held by the shared instance, so changes a caller
                // makes to it are seen by every other user.
                return Current._nk;
            }
        }
        /// <summary>
        /// Gets a list of free fields.
        /// </summary>
        public override List<EntityField> FreeFields
        {
            get
            {
                // As with NK, this returns the shared list itself, not a copy.
                return Current._freeFields;
            }
        }
        #endregion Natural keys

        #region Audit columns
        /// <summary>
        /// Creation date of the row. 
        /// </summary>
        public override EntityField AuditDateCreated
        {
            get
            {
                // Each audit property hands back the matching vet_ getter. That getter prefixes
                // the short key again, so the date created lookup uses the key
                // "vet_vet_date_created".
                return Current.vet_date_created;
            }
        }

        /// <summary>
        /// Product in which the row was created. 
        /// </summary>
        public override EntityField AuditCreatedIn
        {
            get
            {
                return Current.vet_created_in;
            }
        }

        /// <summary>
        /// Creator of the row. 
        /// </summary>
        public override EntityField AuditCreatedBy
        {
            get
            {
                return Current.vet_created_by;
            }
        }

        /// <summary>
        /// Transaction identification creator of the row. 
        /// </summary>
        public override EntityField AuditTransactionCreated
        {
            get
            {
                return Current.vet_transaction_created;
            }
        }

        /// <summary>
        /// Session creator of the row. 
        /// </summary>
        public override EntityField AuditSessionCreated
        {
            get
            {
                return Current.vet_session_created;
            }
        }

        /// <summary>
        /// Date of last update of the row. 
        /// </summary>
        public override EntityField AuditDateLastUpdated
        {
            get
            {
                return Current.vet_date_last_updated;
            }
        }

        /// <summary>
        /// Product in which last update was performed. 
        /// </summary>
        public override EntityField AuditLastUpdatedIn
        {
            get
            {
                return Current.vet_updated_in;
            }
        }

        /// <summary>
        /// Updater of the row. 
        /// </summary>
        public override EntityField AuditLastUpdatedBy
        {
            get
            {
                return Current.vet_updated_by;
            }
        }

        /// <summary>
        /// Transaction identification updater of the row. 
        /// </summary>
        public override EntityField AuditTransactionLastUpdated
        {
            get
            {
                return Current.vet_transaction_updated;
            }
        }

        /// <summary>
        /// Session updater of the row. 
        /// </summary>
        public override EntityField AuditSessionLastUpdated
        {
            get
            {
                return Current.vet_session_updated;
            }
        }

        /// <summary>
        /// Date of creation by interface.
        /// </summary>
        public override EntityField AuditDateInterfaceCreated
        {
            get
            {
                return Current.vet_date_intrf_created;
            }
        }

        /// <summary>
        /// Date of last update by interface.
        /// </summary>
        public override EntityField AuditDateInterfaceLastUpdated
        {
            get
            {
                return Current.vet_date_intrf_last_updated;
            }
        }
        #endregion Audit columns

        #region Freecolumns
        /// <summary>
        /// Free column type.
        /// </summary>
        public override EntityField FreeColumnType
        {
            get
            {
                // The free column type is the vet_column_type field, looked up as
                // "vet_vet_column_type".
                return Current.vet_column_type;
            }
        }

        /// <summary>
        /// Get the free column name prefix applicable for this table.
        /// </summary>
        public override string FreeColumnPrefix
        {
            get
            {
                // This prefix matches the start of the names vet_column1 through vet_column10
                // below. For example, "vet_colum" followed by "n1" gives "vet_column1". Changing
                // it would break that match.
                return "vet_colum";
            }
        }
        #endregion Freecolumns

        #region Original System columns

        /// <summary>
        /// Column holding the original system group.
        /// </summary>
        public override EntityField AuditOrigSystemGroup
        {
            get
            {
                return Current.vet_orig_system_group;
            }
        }

        /// <summary>
        /// Column holding the original system reference.
        /// </summary>
        public override EntityField AuditOrigSystemReference
        {
            get
            {
                return Current.vet_orig_system_reference;
            }
        }

        #endregion Original System columns

        #region Table information
        /// <summary>
        /// The table name as known in the administration.
        /// </summary>
        public override string TableName
        {
            get
            {
                // This is the name the repository uses for the table. Lookups by table name depend
                // on it matching exactly.
                return "fenladex_view_elements";
            }
        }

        /// <summary>
        /// Table short key.
        /// </summary>
        public override string TableShortKey
        {
            get
            {
                // Each lookup key below starts with this short key and an underscore. The column
                // vet_seq, for example, is looked up as "vet_vet_seq".
                return "vet";
            }
        }

        /// <summary>
        /// Gets the name of the time travel table.
        /// </summary>
        public override string TimeTravelTableName
        {
            get
            {
                // The time travel table name is "times_" followed by the short key "vet".
                return "times_vet";
            }
        }
        #endregion Table information

        #region Default select

        /// <summary>
        /// Gets a strong typed list with default select fields.
        /// </summary>
        public override ReadOnlyCollection<EntityField> DefaultSelectFields
        {
            // This is null until a setter assigns a list.
            get { return defaultSelectFields; }
            // The setter is protected, so only this class or a derived class can replace the
            // default select list.
            protected set { defaultSelectFields = value; }
        }

        #endregion Default select

        #region Documentation

        /// <summary>
        /// Documentation
        /// </summary>
        public override string Documentation
        {
            get
            {
                // This text is shown to users as documentation for the table.
                return "Elements of views can be both columns from tables and views and also element definitions. Elements form the heart of the view.";
            }
        }

        /// <summary>
        /// Example
        /// </summary>
        public override string Example
        {
            get
            {
                // This is a verbatim string, so its line breaks and the SQL comment are returned
                // exactly as written. The lone "/" line is part of the text.
                return @"<sql>
-- Query element names for view with name, 'fenladex_element_label.'
select vet.tbe_code
from   fenladex_tables tbe
,      fenladex_views  viw
,      fenladex_view_elements vet
where  1 = 1
and    viw.viw_tbe_id     = tbe.tbe_id
and    tbe.tbe_code = 'fenladex_element_label'
and    vet.vet_viw_id     = viw.viw_id
/
</sql>";
            }
        }

        /// <summary>
        /// Gets the label in singular.
        /// </summary>
        public override string LabelSingular
        {
            get
            {
                // This is the label shown to users for one row.
                return "IAM Element View";
            }
        }

        /// <summary>
        /// Gets the label in plural.
        /// </summary>
        public override string LabelPlural
        {
            get
            {
                // This is the label shown to users for more than one row.
                return "IAM Element Views";
            }
        }

        #endregion Documentation

        #region Fields getters

        /// <summary>
        /// Getter.
        /// </summary>
        public EntityField apn_tbe_code
        {
            // Each getter uses the Current indexer with "vet_" plus its own name. Renaming a
            // property without renaming its key string, or the other way round, makes the two
            // drift apart.
            get { return Current["vet_apn_tbe_code"]; }
        }

        /// <summary>
        /// Getter.
        /// </summary>
        public EntityField apn_tbe_deployed_flag
        {
            get { return Current["vet_apn_tbe_deployed_flag"]; }
        }

        /// <summary>
        /// Getter.
        /// </summary>
        public EntityField apn_tbe_id
        {
            get { return Current["vet_apn_tbe_id"]; }
        }

        /// <summary>
        /// Getter.
        /// </summary>
        public EntityField apn_tbe_name
        {
            get { return Current["vet_apn_tbe_name"]; }
        }

        /// <summary>
        /// Getter.
        /// </summary>
        public EntityField apn_tbe_prefix
        {
            get { return Current["vet_apn_tbe_prefix"]; }
        }

        /// <summary>
        /// Getter.
        /// </summary>
        public EntityField apn_viw_code
        {
            get { return Current["vet_apn_viw_code"]; }
        }

        /// <summary>
        /// Getter.
        /// </summary>
        public EntityField apn_viw_deployed_flag
        {
            get { return Current["vet_apn_viw_deployed_flag"]; }
        }

        /// <summary>
        /// Getter.
        /// </summary>
        public EntityField apn_viw_id
        {
            get { return Current["vet_apn_viw_id"]; }
        }

        /// <summary>
        /// Getter.
        /// </summary>
        public EntityField apn_viw_name
        {
            get { return Current["vet_apn_viw_name"]; }
        }

        /// <summary>
        /// Getter.
        /// </summary>
        public EntityField apn_viw_prefix
        {
            get { return Current["vet_apn_viw_prefix"]; }
        }

        /// <summary>
        /// Getter.
        /// </summary>
        public EntityField man_apn_changes_allowed_flag
        {
            get { return Current["vet_man_apn_changes_allowed_flag"]; }
        }

        /// <summary>
        /// Getter.
        /// </summary>
        public EntityField tbe_attach_documents_flag
        {
            // Getters starting with tbe_ follow the same key pattern: "vet_" plus the property
            // name.
            get { return Current["vet_tbe_attach_documents_flag"]; }
        }

        /// <summary>
        /// Getter.
        /// </summary>
        public EntityField tbe_code
        {
            get { return Current["vet_tbe_code"]; }
        }

        /// <summary>
        /// Getter.
        /// </summary>
        public EntityField tbe_create_flag
        {
            get { return Current["vet_tbe_create_flag"]; }
        }

        /// <summary>
        /// Getter.
        /// </summary>
        public EntityField tbe_data_ind
        {
            get { return Current["vet_tbe_data_ind"]; }
        }

        /// <summary>
        /// Getter.
        /// </summary>
        public EntityField tbe_default_ref_columns
        {
            get { return Current["vet_tbe_default_ref_columns"]; }
        }

        /// <summary>
        /// Getter.
        /// </summary>
        public EntityField tbe_definition
        {
            get { return Current["vet_tbe_definition"]; }
        }

        /// <summary>
        /// Getter.
        /// </summary>
        public EntityField tbe_derived_flag
        {
            get { return Current["vet_tbe_derived_flag"]; }
        }

        /// <summary>
        /// Getter.
        /// </summary>
        public EntityField tbe_example
        {
            get { return Current["vet_tbe_example"]; }
        }

        /// <summary>
        /// Getter.
        /// </summary>
        public EntityField tbe_grant_delete_flag
        {
            get { return Current["vet_tbe_grant_delete_flag"]; }
        }

        /// <summary>
        /// Getter.
        /// </summary>
        public EntityField tbe_grant_insert_flag
        {
            get { return Current["vet_tbe_grant_insert_flag"]; }
        }

        /// <summary>
        /// Getter.
        /// </summary>
        public EntityField tbe_grant_select_flag
        {
            get { return Current["vet_tbe_grant_select_flag"]; }
        }

        /// <summary>
        /// Getter.
        /// </summary>
        public EntityField tbe_grant_update_flag
        {
            get { return Current["vet_tbe_grant_update_flag"]; }
        }

        /// <summary>
        /// Getter.
        /// </summary>
        public EntityField tbe_id
        {
            get { return Current["vet_tbe_id"]; }
        }

        /// <summary>
        /// Getter.
        /// </summary>
        public EntityField tbe_is_interface_flag
        {
            get { return Current["vet_tbe_is_interface_flag"]; }
        }

        /// <summary>
        /// Getter.
        /// </summary>
        public EntityField tbe_label_plural
        {
            get { return Current["vet_tbe_label_plural"]; }
        }

        /// <summary>
        /// Getter.
        /// </summary>
        public EntityField tbe_label_plural_ref
        {
            get { return Current["vet_tbe_label_plural_ref"]; }
        }

        /// <summary>
        /// Getter.
        /// </summary>
        public EntityField tbe_label_singular
        {
            get { return Current["vet_tbe_label_singular"]; }
        }

        /// <summary>
        /// Getter.
        /// </summary>
        public EntityField tbe_label_singular_ref
        {
            get { return Current["vet_tbe_label_singular_ref"]; }
        }

        /// <summary>
        /// Getter.
        /// </summary>
        public EntityField tbe_name
        {
            get { return Current["vet_tbe_name"]; }
        }

        /// <summary>
        /// Getter.
        /// </summary>
        public EntityField tbe_partition_flag
        {
            get { return Current["vet_tbe_partition_flag"]; }
        }

        /// <summary>
        /// Getter.
        /// </summary>
        public EntityField vet_additional_where_clause
        {
            // Getters whose names already start with vet_ end up with a doubled prefix.
            // vet_additional_where_clause looks up "vet_vet_additional_where_clause".
            get { return Current["vet_vet_additional_where_clause"]; }
        }

        /// <summary>
        /// Getter.
        /// </summary>
        public EntityField vet_additional_where_clause_l
        {
            get { return Current["vet_vet_additional_where_clause_l"]; }
        }

        /// <summary>
        /// Getter.
        /// </summary>
        public EntityField vet_alias
        {
            get { return Current["vet_vet_alias"]; }
        }

        /// <summary>
        /// Getter.
        /// </summary>
        public EntityField vet_autocompleted_flag
        {
            get { return Current["vet_vet_autocompleted_flag"]; }
        }

        /// <summary>
        /// Getter.
        /// </summary>
        public EntityField vet_column1
        {
            // The ten free columns are vet_column1 to vet_column10. They are listed here in text
            // order, so vet_column10 comes before vet_column2.
            get { return Current["vet_vet_column1"]; }
        }

        /// <summary>
        /// Getter.
        /// </summary>
        public EntityField vet_column10
        {
            get { return Current["vet_vet_column10"]; }
        }

        /// <summary>
        /// Getter.
        /// </summary>
        public EntityField vet_column2
        {
            get { return Current["vet_vet_column2"]; }
        }

        /// <summary>
        /// Getter.
        /// </summary>
        public EntityField vet_column3
        {
            get { return Current["vet_vet_column3"]; }
        }

        /// <summary>
        /// Getter.
        /// </summary>
        public EntityField vet_column4
        {
            get { return Current["vet_vet_column4"]; }
        }

        /// <summary>
        /// Getter.
        /// </summary>
        public EntityField vet_column5
        {
            get { return Current["vet_vet_column5"]; }
        }

        /// <summary>
        /// Getter.
        /// </summary>
        public EntityField vet_column6
        {
            get { return Current["vet_vet_column6"]; }
        }

        /// <summary>
        /// Getter.
        /// </summary>
        public EntityField vet_column7
        {
            get { return Current["vet_vet_column7"]; }
        }

        /// <summary>
        /// Getter.
        /// </summary>
        public EntityField vet_column8
        {
            get { return Current["vet_vet_column8"]; }
        }

        /// <summary>
        /// Getter.
        /// </summary>
        public EntityField vet_column9
        {
            get { return Current["vet_vet_column9"]; }
        }

        /// <summary>
        /// Getter.
        /// </summary>
        public EntityField vet_column_name
        {
            get { return Current["vet_vet_column_name"]; }
        }

        /// <summary>
        /// Getter.
        /// </summary>
        public EntityField vet_column_type
        {
            get { return Current["vet_vet_column_type"]; }
        }

        /// <summary>
        /// Getter.
        /// </summary>
        public EntityField vet_created_by
        {
            // The audit properties above return these getters. Their keys must keep the doubled
            // "vet_vet_" form for those properties to resolve.
            get { return Current["vet_vet_created_by"]; }
        }

        /// <summary>
        /// Getter.
        /// </summary>
        public EntityField vet_created_in
        {
            get { return Current["vet_vet_created_in"]; }
        }

        /// <summary>
        /// Getter.
        /// </summary>
        public EntityField vet_date_created
        {
            get { return Current["vet_vet_date_created"]; }
        }

        /// <summary>
        /// Getter.
        /// </summary>
        public EntityField vet_date_intrf_created
        {
            get { return Current["vet_vet_date_intrf_created"]; }
        }

        /// <summary>
        /// Getter.
        /// </summary>
        public EntityField vet_date_intrf_last_updated
        {
            get { return Current["vet_vet_date_intrf_last_updated"]; }
        }

        /// <summary>
        /// Getter.
        /// </summary>
        public EntityField vet_date_last_updated
        {
            get { return Current["vet_vet_date_last_updated"]; }
        }

        /// <summary>
        /// Getter.
        /// </summary>
        public EntityField vet_documentation
        {
            get { return Current["vet_vet_documentation"]; }
        }

        /// <summary>
        /// Getter.
        /// </summary>
        public EntityField vet_id
        {
            // vet_id looks up "vet_vet_id".
            get { return Current["vet_vet_id"]; }
        }

        /// <summary>
        /// Getter.
        /// </summary>
        public EntityField vet_joined_column_name
        {
            get { return Current["vet_vet_joined_column_name"]; }
        }

        /// <summary>
        /// Getter.
        /// </summary>
        public EntityField vet_label
        {
            get { return Current["vet_vet_label"]; }
        }

        /// <summary>
        /// Getter.
        /// </summary>
        public EntityField vet_left_outer_join_flag
        {
            get { return Current["vet_vet_left_outer_join_flag"]; }
        }

        /// <summary>
        /// Getter.
        /// </summary>
        public EntityField vet_nk
        {
            // NaturalKeyField returns this field.
            get { return Current["vet_vet_nk"]; }
        }

        /// <summary>
        /// Getter.
        /// </summary>
        public EntityField vet_orig_system_group
        {
            // AuditOrigSystemGroup and AuditOrigSystemReference return this field and the next
            // one.
            get { return Current["vet_vet_orig_system_group"]; }
        }

        /// <summary>
        /// Getter.
        /// </summary>
        public EntityField vet_orig_system_reference
        {
            get { return Current["vet_vet_orig_system_reference"]; }
        }

        /// <summary>
        /// Getter.
        /// </summary>
        public EntityField vet_ref_columns
        {
            get { return Current["vet_vet_ref_columns"]; }
        }

        /// <summary>
        /// Getter.
        /// </summary>
        public EntityField vet_ref_columns_l
        {
            get { return Current["vet_vet_ref_columns_l"]; }
        }

        /// <summary>
        /// Getter.
        /// </summary>
        public EntityField vet_seq
        {
            get { return Current["vet_vet_seq"]; }
        }

        /// <summary>
        /// Getter.
        /// </summary>
        public EntityField vet_session_created
        {
            get { return Current["vet_vet_session_created"]; }
        }

        /// <summary>
        /// Getter.
        /// </summary>
        public EntityField vet_session_updated
        {
            get { return Current["vet_vet_session_updated"]; }
        }

        /// <summary>
        /// Getter.
        /// </summary>
        public EntityField vet_tbe_joined_alias
        {
            get { return Current["vet_vet_tbe_joined_alias"]; }
        }

        /// <summary>
        /// Getter.
        /// </summary>
        public EntityField vet_tbe_joined_code
        {
            get { return Current["vet_vet_tbe_joined_code"]; }
        }

        /// <summary>
        /// Getter.
        /// </summary>
        public EntityField vet_transaction_created
        {
            get { return Current["vet_vet_transaction_created"]; }
        }

        /// <summary>
        /// Getter.
        /// </summary>
        public EntityField vet_transaction_updated
        {
            get { return Current["vet_vet_transaction_updated"]; }
        }

        /// <summary>
        /// Getter.
        /// </summary>
        public EntityField vet_updated_by
        {
            get { return Current["vet_vet_updated_by"]; }
        }

        /// <summary>
        /// Getter.
        /// </summary>
        public EntityField vet_updated_in
        {
            get { return Current["vet_vet_updated_in"]; }
        }

        /// <summary>
        /// Getter.
        /// </summary>
        public EntityField viw_additional_select_clause
        {
            // Getters starting with viw_ take only the single "vet_" prefix. viw_id, for example,
            // looks up "vet_viw_id".
            get { return Current["vet_viw_additional_select_clause"]; }
        }

        /// <summary>
        /// Getter.
        /// </summary>
        public EntityField viw_additional_where_clause
        {
            get { return Current["vet_viw_additional_where_clause"]; }
        }

        /// <summary>
        /// Getter.
        /// </summary>
        public EntityField viw_code
        {
            get { return Current["vet_viw_code"]; }
        }

        /// <summary>
        /// Getter.
        /// </summary>
        public EntityField viw_create_flag
        {
            get { return Current["vet_viw_create_flag"]; }
        }

        /// <summary>
        /// Getter.
        /// </summary>
        public EntityField viw_definition
        {
            get { return Current["vet_viw_definition"]; }
        }

        /// <summary>
        /// Getter.
        /// </summary>
        public EntityField viw_example
        {
            get { return Current["vet_viw_example"]; }
        }

        /// <summary>
        /// Getter.
        /// </summary>
        public EntityField viw_grant_delete_flag
        {
            get { return Current["vet_viw_grant_delete_flag"]; }
        }

        /// <summary>
        /// Getter.
        /// </summary>
        public EntityField viw_grant_insert_flag
        {
            get { return Current["vet_viw_grant_insert_flag"]; }
        }

        /// <summary>
        /// Getter.
        /// </summary>
        public EntityField viw_grant_select_flag
        {
            get { return Current["vet_viw_grant_select_flag"]; }
        }

        /// <summary>
        /// Getter.
        /// </summary>
        public EntityField viw_grant_update_flag
        {
            get { return Current["vet_viw_grant_update_flag"]; }
        }

        /// <summary>
        /// Getter.
        /// </summary>
        public EntityField viw_hard_coded_flag
        {
            get { return Current["vet_viw_hard_coded_flag"]; }
        }

        /// <summary>
        /// Getter.
        /// </summary>
        public EntityField viw_id
        {
            get { return Current["vet_viw_id"]; }
        }

        /// <summary>
        /// Getter.
        /// </summary>
        public EntityField viw_label_plural
        {
            get { return Current["vet_viw_label_plural"]; }
        }

        /// <summary>
        /// Getter.
        /// </summary>
        public EntityField viw_label_singular
        {
            get { return Current["vet_viw_label_singular"]; }
        }

        /// <summary>
        /// Getter.
        /// </summary>
        public EntityField viw_name
        {
            get { return Current["vet_viw_name"]; }
        }

        /// <summary>
        /// Getter.
        /// </summary>
        public EntityField viw_order_by_clause
        {
            get { return Current["vet_viw_order_by_clause"]; }
        }
        #endregion Field getters
    }
}
