using System.Collections.Generic;


using Draritix.Data;

namespace Draritix.Producer.Data
{
    /// <summary>
    /// Contains vfields for entity 'FenladexLicensesV'.    /// </summary>
    public class FenladexLicensesVFields : EntityFieldCollection
    {
        private EntityField pk;
        private List<EntityField> _nk;
        private List<EntityField> _freeFields;

        /// <summary>
        /// The constructor is private, so Current is the only way to get an instance and all
        /// callers share one set of field definitions.
        /// </summary>
        private FenladexLicensesVFields()
        {
        }

        /// <summary>
        /// This holds the single shared instance. It stays null until Current is first read.
        /// </summary>
        private static FenladexLicensesVFields current;
        public static FenladexLicensesVFields Current
        {
            get
            {
                // The instance is created on first access rather than at type load, and the same
                // object is returned on every later access.
                if (current == null)
                {
                    current = new FenladexLicensesVFields();
                }
                return current;
            }
        }

        public override string ApplicationPrefix
        {
            get
            {
                // This is the application prefix reported for this entity; it is fixed at "p" for
                // this view.
                return "p";
            }
        }

        public override bool CanInsert
        {
            get
            {
                // Comparing the literal "N" with "N" always yields false, so inserts are never
                // allowed. The Y/N setting is kept as a string and turned into a bool here.
                return @"N" != "N";
            }
        }

        public override bool CanUpdate
        {
            get
            {
                // This is the same Y/N comparison as CanInsert, so updates are also always refused
                // and the view can only be read.
                return @"N" != "N";
            }
        }

        public override bool CanDelete
        {
            get
            {
                // This is the same Y/N comparison again, so deletes are always refused as well.
                return @"N" != "N";
            }
        }

        #region Columns

        /// <summary>
        /// The primary key.        /// </summary>
        public override EntityField PK
        {
            get
            {
                
                // This reads through Current rather than this, so every instance returns the
                // shared instance's value.
                return Current.pk;
                
            }
        }

        /// <summary>
        /// The natural key.        /// </summary>
        public override EntityField NaturalKeyField
        {
            get
            {
                
                // The natural key is the single column LCE_NK, exposed as NaturalKeyColumn instead
                // of following the lce_ naming pattern.
                return Current.NaturalKeyColumn;
                
            }
        }

        /// <summary>
        /// The field containing the standard object label.        /// </summary>
        public override EntityField LabelField
        {
            get
            {
                
// This view has no label column, so callers always receive null here and must not dereference the
// result.
return null;
                
            }
        }

        /// <summary>
        /// The field containing the standard icon.        /// </summary>
        public override EntityField IconField
        {
            get
            {
                
// This view has no icon column, so this always returns null.
return null;
                
            }
        }

        /// <summary>
        /// The natural key fields.        /// </summary>
        public override List<EntityField> NK
        {
            get
            {
                
                // This returns the shared instance's list itself, not a copy, so any change a
                // caller makes to it is visible to every other user.
                return Current._nk;
                
            }
        }

        /// <summary>
        /// The free fields.        /// </summary>
        public override List<EntityField> FreeFields
        {
            get
            {
                
                // The free-field list is also returned directly from the shared instance, not
                // copied.
                return Current._freeFields;
                
            }
        }

        /// <summary>
        /// The date and time a record was created.        /// </summary>
        public override EntityField AuditDateCreated
        {
            get
            {
                
                // Each audit property maps a base-class audit role onto this view's column. The
                // column is looked up by name again on every call.
                return Current.lce_date_created;
                
            }
        }

        /// <summary>
        /// The name of the procedure or application creating a record.        /// </summary>
        public override EntityField AuditCreatedIn
        {
            get
            {
                
                // The "created in" role maps to LCE_CREATED_IN.
                return Current.lce_created_in;
                
            }
        }

        /// <summary>
        /// The database-user (schema) creating a record.        /// </summary>
        public override EntityField AuditCreatedBy
        {
            get
            {
                
                // The "created by" role maps to LCE_CREATED_BY.
                return Current.lce_created_by;
                
            }
        }

        /// <summary>
        /// The transaction identifier of the tranaction creating a record.        /// </summary>
        public override EntityField AuditTransactionCreated
        {
            get
            {
                
                // The transaction-created role maps to LCE_TRANSACTION_CREATED.
                return Current.lce_transaction_created;
                
            }
        }

        /// <summary>
        /// The session identifier of the tranaction creating a record.        /// </summary>
        public override EntityField AuditSessionCreated
        {
            get
            {
                
                // The session-created role maps to LCE_SESSION_CREATED.
                return Current.lce_session_created;
                
            }
        }

        /// <summary>
        /// The date and time a record was updated last.        /// </summary>
        public override EntityField AuditDateLastUpdated
        {
            get
            {
                
                // The last-updated date role maps to LCE_DATE_LAST_UPDATED, whose column name
                // differs in form from the updated-by and updated-in columns.
                return Current.lce_date_last_updated;
                
            }
        }

        /// <summary>
        /// The name of the procedure or application updating a record last.        /// </summary>
        public override EntityField AuditLastUpdatedIn
        {
            get
            {
                
                // The AuditLastUpdatedIn role maps to LCE_UPDATED_IN, which has no "LAST" in its
                // column name.
                return Current.lce_updated_in;
                
            }
        }

        /// <summary>
        /// The database-user (schema) updating a record last.        /// </summary>
        public override EntityField AuditLastUpdatedBy
        {
            get
            {
                
                // The AuditLastUpdatedBy role maps to LCE_UPDATED_BY, which also has no "LAST" in
                // its column name.
                return Current.lce_updated_by;
                
            }
        }

        /// <summary>
        /// The transaction identifier of the tranaction updatingg a record last.        /// </summary>
        public override EntityField AuditTransactionLastUpdated
        {
            get
            {
                
                // The last-updated transaction role maps to LCE_TRANSACTION_UPDATED.
                return Current.lce_transaction_updated;
                
            }
        }

        /// <summary>
        /// The session identifier of the tranaction updating a record last.        /// </summary>
        public override EntityField AuditSessionLastUpdated
        {
            get
            {
                
                // The last-updated session role maps to LCE_SESSION_UPDATED.
                return Current.lce_session_updated;
                
            }
        }

        /// <summary>
        /// The date and time a record was created in the interface.        /// </summary>
        public override EntityField AuditDateInterfaceCreated
        {
            get
            {
                
                // The interface-created role maps to LCE_DATE_INTRF_CREATED, where the column name
                // shortens "interface" to INTRF.
                return Current.lce_date_intrf_created;
                
            }
        }

        /// <summary>
        /// The date and time a record was updated last in the interface.        /// </summary>
        public override EntityField AuditDateInterfaceLastUpdated
        {
            get
            {
                
                // The interface-updated role maps to LCE_DATE_INTRF_LAST_UPDATED.
                return Current.lce_date_intrf_last_updated;
                
            }
        }

        /// <summary>
        /// The type of a free column.        /// </summary>
        public override EntityField FreeColumnType
        {
            get
            {
                
                // The free column type is the column LCE_COLUMN_TYPE. Its name also begins with
                // the free column prefix.
                return Current.lce_column_type;
                
            }
        }

        /// <summary>
        /// The prefix of all free columns.        /// </summary>
        public override string FreeColumnPrefix
        {
            get
            {
                
                // The ten columns LCE_COLUMN1 through LCE_COLUMN10 share this prefix, and so does
                // LCE_COLUMN_TYPE. Anything that matches on the prefix alone will see all eleven.
                return "LCE_COLUMN";
                
            }
        }

        /// <summary>
        /// The originating system group.        /// </summary>
        public override EntityField AuditOrigSystemGroup
        {
            get
            {
                
                // The originating system group role maps to LCE_ORIG_SYSTEM_GROUP.
                return Current.lce_orig_system_group;
                
            }
        }

        /// <summary>
        /// The reference in the originating system.        /// </summary>
        public override EntityField AuditOrigSystemReference
        {
            get
            {
                
                // The originating system reference role maps to LCE_ORIG_SYSTEM_REFERENCE.
                return Current.lce_orig_system_reference;
                
            }
        }

        /// <summary>
        /// Name of the table 'FENLADEX_LICENSES_V'.    /// </summary>
        public override string TableName
        {
            get
            {
                // This name must match the database view exactly, because queries are built
                // against it.
                return "FENLADEX_LICENSES_V";
            }
        }

        /// <summary>
        /// Short table key.        /// </summary>
        public override string TableShortKey
        {
            get
            {
                // The short key "lce" is the lowercase form of the LCE_ prefix that every column
                // name in this view carries.
                return "lce";
            }
        }

        /// <summary>
        /// Name of the table to perform time travel queries.        /// </summary>
        public override string TimeTravelTableName
        {
            get
            {
                // Time travel queries go against the same view as normal queries, because no
                // separate history table is named.
                return "FENLADEX_LICENSES_V";
            }
        }

        /// <summary>
        /// This stays null until a derived type or the base class assigns it through the protected
        /// setter.
        /// </summary>
        private System.Collections.ObjectModel.ReadOnlyCollection<EntityField> defaultSelectFields;

        public override System.Collections.ObjectModel.ReadOnlyCollection<EntityField> DefaultSelectFields
        {
            get
            {
                
                // Callers receive whatever was last assigned, or null if nothing has been set.
                return defaultSelectFields;
                
            }
            protected set
            {
                // The collection is read-only, so callers cannot change the default selection;
                // replacing it is the only way to change it.
                defaultSelectFields = value;
            }
        }

        /// <summary>
        /// Documentation.        /// </summary>
        public override string Documentation
        {
            get
            {
                return @"";
            }
        }

        /// <summary>
        /// An example.        /// </summary>
        public override string Example
        {
            get
            {
                return @"";
            }
        }

        /// <summary>
        /// Singular label for entity Fenladex Licenses.        /// </summary>
        public override string LabelSingular
        {
            get
            {
                // This is the singular display label for one row of the view.
                return "Fenladex License";
            }
        }

        /// <summary>
        /// Plural label for entity Fenladex Licenses.        /// </summary>
        public override string LabelPlural
        {
            get
            {
                // This is the plural display label for rows of the view.
                return "Fenladex Licensess";
            }
        }

        /// <summary>
        /// Column 'LCE_CODE_HELPDESK'.        /// </summary>
        public EntityField lce_code_helpdesk
        {
            get
            {
                // Each column property looks the column up by its exact uppercase name through the
                // collection's indexer. A rename in the view must be copied here by hand.
                return Current["LCE_CODE_HELPDESK"];
            }
        }

        /// <summary>
        /// Column 'LCE_CODE_LICENSE'.        /// </summary>
        public EntityField lce_code_license
        {
            get
            {
                return Current["LCE_CODE_LICENSE"];
            }
        }

        /// <summary>
        /// Column 'LCE_COLUMN1'.        /// </summary>
        public EntityField lce_column1
        {
            get
            {
                // The free columns are listed in string order, so LCE_COLUMN10 comes directly
                // after LCE_COLUMN1.
                return Current["LCE_COLUMN1"];
            }
        }

        /// <summary>
        /// Column 'LCE_COLUMN10'.        /// </summary>
        public EntityField lce_column10
        {
            get
            {
                return Current["LCE_COLUMN10"];
            }
        }

        /// <summary>
        /// Column 'LCE_COLUMN2'.        /// </summary>
        public EntityField lce_column2
        {
            get
            {
                return Current["LCE_COLUMN2"];
            }
        }

        /// <summary>
        /// Column 'LCE_COLUMN3'.        /// </summary>
        public EntityField lce_column3
        {
            get
            {
                return Current["LCE_COLUMN3"];
            }
        }

        /// <summary>
        /// Column 'LCE_COLUMN4'.        /// </summary>
        public EntityField lce_column4
        {
            get
            {
                return Current["LCE_COLUMN4"];
            }
        }

        /// <summary>
        /// Column 'LCE_COLUMN5'.        /// </summary>
        public EntityField lce_column5
        {
            get
            {
                return Current["LCE_COLUMN5"];
            }
        }

        /// <summary>
        /// Column 'LCE_COLUMN6'.        /// </summary>
        public EntityField lce_column6
        {
            get
            {
                return Current["LCE_COLUMN6"];
            }
        }

        /// <summary>
        /// Column 'LCE_COLUMN7'.        /// </summary>
        public EntityField lce_column7
        {
            get
            {
                return Current["LCE_COLUMN7"];
            }
        }

        /// <summary>
        /// Column 'LCE_COLUMN8'.        /// </summary>
        public EntityField lce_column8
        {
            get
            {
                return Current["LCE_COLUMN8"];
            }
        }

        /// <summary>
        /// Column 'LCE_COLUMN9'.        /// </summary>
        public EntityField lce_column9
        {
            get
            {
                return Current["LCE_COLUMN9"];
            }
        }

        /// <summary>
        /// Column 'LCE_COLUMN_TYPE'.        /// </summary>
        public EntityField lce_column_type
        {
            get
            {
                // FreeColumnType returns this same column.
                return Current["LCE_COLUMN_TYPE"];
            }
        }

        /// <summary>
        /// Column 'LCE_CREATED_BY'.        /// </summary>
        public EntityField lce_created_by
        {
            get
            {
                // AuditCreatedBy returns this same column.
                return Current["LCE_CREATED_BY"];
            }
        }

        /// <summary>
        /// Column 'LCE_CREATED_IN'.        /// </summary>
        public EntityField lce_created_in
        {
            get
            {
                return Current["LCE_CREATED_IN"];
            }
        }

        /// <summary>
        /// Column 'LCE_DATE_CREATED'.        /// </summary>
        public EntityField lce_date_created
        {
            get
            {
                // AuditDateCreated returns this same column.
                return Current["LCE_DATE_CREATED"];
            }
        }

        /// <summary>
        /// Column 'LCE_DATE_INTRF_CREATED'.        /// </summary>
        public EntityField lce_date_intrf_created
        {
            get
            {
                return Current["LCE_DATE_INTRF_CREATED"];
            }
        }

        /// <summary>
        /// Column 'LCE_DATE_INTRF_LAST_UPDATED'.        /// </summary>
        public EntityField lce_date_intrf_last_updated
        {
            get
            {
                return Current["LCE_DATE_INTRF_LAST_UPDATED"];
            }
        }

        /// <summary>
        /// Column 'LCE_DATE_LAST_UPDATED'.        /// </summary>
        public EntityField lce_date_last_updated
        {
            get
            {
                return Current["LCE_DATE_LAST_UPDATED"];
            }
        }

        /// <summary>
        /// Column 'LCE_DATE_VALID_FROM'.        /// </summary>
        public EntityField lce_date_valid_from
        {
            get
            {
                // This is the start of the validity period. It is paired with LCE_DATE_VALID_TILL
                // below.
                return Current["LCE_DATE_VALID_FROM"];
            }
        }

        /// <summary>
        /// Column 'LCE_DATE_VALID_TILL'.        /// </summary>
        public EntityField lce_date_valid_till
        {
            get
            {
                // This is the end of the validity period. It is paired with LCE_DATE_VALID_FROM
                // above.
                return Current["LCE_DATE_VALID_TILL"];
            }
        }

        /// <summary>
        /// Column 'LCE_DB_CPU_MAX_NUMBER'.        /// </summary>
        public EntityField lce_db_cpu_max_number
        {
            get
            {
                // This is the maximum CPU count column.
                return Current["LCE_DB_CPU_MAX_NUMBER"];
            }
        }

        /// <summary>
        /// Column 'LCE_DB_HELPDESK_NUMBER'.        /// </summary>
        public EntityField lce_db_helpdesk_number
        {
            get
            {
                return Current["LCE_DB_HELPDESK_NUMBER"];
            }
        }

        /// <summary>
        /// Column 'LCE_DB_LICENSE_DESCRIPTION'.        /// </summary>
        public EntityField lce_db_license_description
        {
            get
            {
                return Current["LCE_DB_LICENSE_DESCRIPTION"];
            }
        }

        /// <summary>
        /// Column 'LCE_DB_PURCHASE_ORDER'.        /// </summary>
        public EntityField lce_db_purchase_order
        {
            get
            {
                return Current["LCE_DB_PURCHASE_ORDER"];
            }
        }

        /// <summary>
        /// Column 'LCE_DB_USERS_CONC_MAX_NUMBER'.        /// </summary>
        public EntityField lce_db_users_conc_max_number
        {
            get
            {
                // Concurrent users and named users are kept as separate maximum-count columns.
                return Current["LCE_DB_USERS_CONC_MAX_NUMBER"];
            }
        }

        /// <summary>
        /// Column 'LCE_DB_USERS_NAMED_MAX_NUMBER'.        /// </summary>
        public EntityField lce_db_users_named_max_number
        {
            get
            {
                return Current["LCE_DB_USERS_NAMED_MAX_NUMBER"];
            }
        }

        /// <summary>
        /// Column 'LCE_DOCUMENTATION'.        /// </summary>
        public EntityField lce_documentation
        {
            get
            {
                return Current["LCE_DOCUMENTATION"];
            }
        }

        /// <summary>
        /// Column 'LCE_ID'.        /// </summary>
        public EntityField Id
        {
            get
            {
                // This column is exposed as Id rather than following the lce_ naming pattern.
                return Current["LCE_ID"];
            }
        }

        /// <summary>
        /// Column 'LCE_KEY'.        /// </summary>
        public EntityField lce_key
        {
            get
            {
                // The license key is kept in its own column, separate from LCE_CODE_LICENSE.
                return Current["LCE_KEY"];
            }
        }

        /// <summary>
        /// Column 'LCE_LOCATION'.        /// </summary>
        public EntityField lce_location
        {
            get
            {
                return Current["LCE_LOCATION"];
            }
        }

        /// <summary>
        /// Column 'LCE_NAME_DATABASE'.        /// </summary>
        public EntityField lce_name_database
        {
            get
            {
                return Current["LCE_NAME_DATABASE"];
            }
        }

        /// <summary>
        /// Column 'LCE_NAME_LICENSEE'.        /// </summary>
        public EntityField lce_name_licensee
        {
            get
            {
                return Current["LCE_NAME_LICENSEE"];
            }
        }

        /// <summary>
        /// Column 'LCE_NAME_PRODUCT'.        /// </summary>
        public EntityField lce_name_product
        {
            get
            {
                return Current["LCE_NAME_PRODUCT"];
            }
        }

        /// <summary>
        /// Column 'LCE_NAME_SCHEMA'.        /// </summary>
        public EntityField lce_name_schema
        {
            get
            {
                return Current["LCE_NAME_SCHEMA"];
            }
        }

        /// <summary>
        /// Column 'LCE_NAME_SYSTEM'.        /// </summary>
        public EntityField lce_name_system
        {
            get
            {
                return Current["LCE_NAME_SYSTEM"];
            }
        }

        /// <summary>
        /// Column 'LCE_NK'.        /// </summary>
        public EntityField NaturalKeyColumn
        {
            get
            {
                // NaturalKeyField returns this same column.
                return Current["LCE_NK"];
            }
        }

        /// <summary>
        /// Column 'LCE_ORIG_SYSTEM_GROUP'.        /// </summary>
        public EntityField lce_orig_system_group
        {
            get
            {
                return Current["LCE_ORIG_SYSTEM_GROUP"];
            }
        }

        /// <summary>
        /// Column 'LCE_ORIG_SYSTEM_REFERENCE'.        /// </summary>
        public EntityField lce_orig_system_reference
        {
            get
            {
                return Current["LCE_ORIG_SYSTEM_REFERENCE"];
            }
        }

        /// <summary>
        /// Column 'LCE_OWN_ARE_MAX_NUMBER'.        /// </summary>
        public EntityField lce_own_are_max_number
        {
            get
            {
                // The LCE_OWN_*_MAX_NUMBER columns each hold a maximum object count. Their short
                // codes are used as they appear in the view.
                return Current["LCE_OWN_ARE_MAX_NUMBER"];
            }
        }

        /// <summary>
        /// Column 'LCE_OWN_MDE_MAX_NUMBER'.        /// </summary>
        public EntityField lce_own_mde_max_number
        {
            get
            {
                return Current["LCE_OWN_MDE_MAX_NUMBER"];
            }
        }

        /// <summary>
        /// Column 'LCE_OWN_TBE_MAX_NUMBER'.        /// </summary>
        public EntityField lce_own_tbe_max_number
        {
            get
            {
                return Current["LCE_OWN_TBE_MAX_NUMBER"];
            }
        }

        /// <summary>
        /// Column 'LCE_OWN_TCN_MAX_NUMBER'.        /// </summary>
        public EntityField lce_own_tcn_max_number
        {
            get
            {
                return Current["LCE_OWN_TCN_MAX_NUMBER"];
            }
        }

        /// <summary>
        /// Column 'LCE_OWN_VIW_MAX_NUMBER'.        /// </summary>
        public EntityField lce_own_viw_max_number
        {
            get
            {
                return Current["LCE_OWN_VIW_MAX_NUMBER"];
            }
        }

        /// <summary>
        /// Column 'LCE_SEQ'.        /// </summary>
        public EntityField lce_seq
        {
            get
            {
                // LCE_SEQ is kept as a separate column from LCE_ID.
                return Current["LCE_SEQ"];
            }
        }

        /// <summary>
        /// Column 'LCE_SESSION_CREATED'.        /// </summary>
        public EntityField lce_session_created
        {
            get
            {
                return Current["LCE_SESSION_CREATED"];
            }
        }

        /// <summary>
        /// Column 'LCE_SESSION_UPDATED'.        /// </summary>
        public EntityField lce_session_updated
        {
            get
            {
                return Current["LCE_SESSION_UPDATED"];
            }
        }

        /// <summary>
        /// Column 'LCE_TRANSACTION_CREATED'.        /// </summary>
        public EntityField lce_transaction_created
        {
            get
            {
                return Current["LCE_TRANSACTION_CREATED"];
            }
        }

        /// <summary>
        /// Column 'LCE_TRANSACTION_UPDATED'.        /// </summary>
        public EntityField lce_transaction_updated
        {
            get
            {
                return Current["LCE_TRANSACTION_UPDATED"];
            }
        }

        /// <summary>
        /// Column 'LCE_UPDATED_BY'.        /// </summary>
        public EntityField lce_updated_by
        {
            get
            {
                return Current["LCE_UPDATED_BY"];
            }
        }

        /// <summary>
        /// Column 'LCE_UPDATED_IN'.        /// </summary>
        public EntityField lce_updated_in
        {
            get
            {
                return Current["LCE_UPDATED_IN"];
            }
        }

        /// <summary>
        /// Column 'LCE_USERS_COMP_MAX_NUMBER'.        /// </summary>
        public EntityField lce_users_comp_max_number
        {
            get
            {
                return Current["LCE_USERS_COMP_MAX_NUMBER"];
            }
        }

        /// <summary>
        /// Column 'LCE_USERS_ECA_MAX_NUMBER'.        /// </summary>
        public EntityField lce_users_eca_max_number
        {
            get
            {
                return Current["LCE_USERS_ECA_MAX_NUMBER"];
            }
        }

        /// <summary>
        /// Column 'LCE_USERS_MAX_NUMBER'.        /// </summary>
        public EntityField lce_users_max_number
        {
            get
            {
                // LCE_USERS_MAX_NUMBER has no qualifier, unlike the COMP, ECA, QT and STUDIO user
                // maximums listed around it.
                return Current["LCE_USERS_MAX_NUMBER"];
            }
        }

        /// <summary>
        /// Column 'LCE_USERS_QT_MAX_NUMBER'.        /// </summary>
        public EntityField lce_users_qt_max_number
        {
            get
            {
                return Current["LCE_USERS_QT_MAX_NUMBER"];
            }
        }

        /// <summary>
        /// Column 'LCE_USERS_STUDIO_MAX_NUMBER'.        /// </summary>
        public EntityField lce_users_studio_max_number
        {
            get
            {
                return Current["LCE_USERS_STUDIO_MAX_NUMBER"];
            }
        }
        #endregion
    }
}
