#pragma warning disable 1591

namespace Draritix.Producer.Data
{
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Data.Common;
    using System.Dynamic;
    using Draritix.Data;

    /// <summary>
    /// Describes the FENLADEX_ROLES table, so generic data code can read and write role records
    /// without a hand-written class. It has one shared instance, reached through Current.
    /// </summary>
    public class FenladexRolesVFields : EntityFieldCollection
    {
        /// <summary>
        /// Primary key field returned by PK, which reads it from the shared instance rather than
        /// from this one.
        /// </summary>
        private EntityField pk;
        /// <summary>
        /// Backing list for NK, read through Current.
        /// </summary>
        private List<EntityField> _nk;
        /// <summary>
        /// Backing list for FreeFields, read through Current.
        /// </summary>
        private List<EntityField> _freeFields;
        /// <summary>
        /// The single shared instance, assigned by the Current getter on first read and kept from
        /// then on.
        /// </summary>
        private static FenladexRolesVFields current;
        /// <summary>
        /// Backing store for DefaultSelectFields, written only through that property's protected
        /// setter.
        /// </summary>
        private ReadOnlyCollection<EntityField>
            defaultSelectFields;

        /// <summary>
        /// Private, so in this file Current is the only place an instance is made. That is why
        /// every property can read through Current instead of this and still mean the same object.
        /// </summary>
        private FenladexRolesVFields()
        {
        }

        public static FenladexRolesVFields Current
        {
            get
            {
                // The first read builds the instance, and every later read returns that same
                // object.
                if (current == null)
                {
                    current
                        = new FenladexRolesVFields();
                }

                return current;
            }
        }

        /// <summary>
        /// Lower-case application prefix, matching the FENLADEX part of TableName.
        /// </summary>
        public override string ApplicationPrefix
        {
            get
            {
                return "fenladex_";
            }
        }

        /// <summary>
        /// The expression 0 != 1 is always true, so inserts are allowed. CanUpdate and CanDelete
        /// below use the same expression and also always return true.
        /// </summary>
        public override bool CanInsert
        {
            get
            {
                return
                    0
                    !=
                    1;
            }
        }

        public override bool CanUpdate
        {
            get
            {
                return
                    0
                    !=
                    1;
            }
        }

        public override bool CanDelete
        {
            get
            {
                return
                    0
                    !=
                    1;
            }
        }

        /// <summary>
        /// Returns the pk field held by the shared instance.
        /// </summary>
        public override EntityField PK
        {
            get
            {
                return
                    Current.pk;
            }
        }

        /// <summary>
        /// The natural key is the single RLE_NK column, reached through rle_nk. The NK list below
        /// is a separate member.
        /// </summary>
        public override EntityField NaturalKeyField
        {
            get
            {
                return
                    Current.rle_nk;
            }
        }

        /// <summary>
        /// The display label for a role record comes from the RLE_LABEL column.
        /// </summary>
        public override EntityField LabelField
        {
            get
            {
                return
                    Current.rle_label;
            }
        }

        /// <summary>
        /// Null here means the table declares no icon column.
        /// </summary>
        public override EntityField IconField
        {
            get
            {
                return
                    null;
            }
        }

        public override List<EntityField> NK
        {
            get
            {
                return
                    Current._nk;
            }
        }

        public override List<EntityField> FreeFields
        {
            get
            {
                return
                    Current._freeFields;
            }
        }

        /// <summary>
        /// The audit properties from here down each map one audit role onto an RLE_ column, so
        /// shared code can find the creation and update columns by role rather than by name. For
        /// example, AuditDateCreated maps to RLE_DATE_CREATED.
        /// </summary>
        public override EntityField AuditDateCreated
        {
            get
            {
                return
                    Current.rle_date_created;
            }
        }

        public override EntityField AuditCreatedIn
        {
            get
            {
                return
                    Current.rle_created_in;
            }
        }

        public override EntityField AuditCreatedBy
        {
            get
            {
                return
                    Current.rle_created_by;
            }
        }

        public override EntityField AuditTransactionCreated
        {
            get
            {
                return
                    Current.rle_transaction_created;
            }
        }

        public override EntityField AuditSessionCreated
        {
            get
            {
                return
                    Current.rle_session_created;
            }
        }

        public override EntityField AuditDateLastUpdated
        {
            get
            {
                return
                    Current.rle_date_last_updated;
            }
        }

        /// <summary>
        /// The column is RLE_UPDATED_IN, without the LAST that appears in the property name. The
        /// same holds for AuditLastUpdatedBy and RLE_UPDATED_BY.
        /// </summary>
        public override EntityField AuditLastUpdatedIn
        {
            get
            {
                return
                    Current.rle_updated_in;
            }
        }

        public override EntityField AuditLastUpdatedBy
        {
            get
            {
                return
                    Current.rle_updated_by;
            }
        }

        public override EntityField AuditTransactionLastUpdated
        {
            get
            {
                return
                    Current.rle_transaction_updated;
            }
        }

        public override EntityField AuditSessionLastUpdated
        {
            get
            {
                return
                    Current.rle_session_updated;
            }
        }

        /// <summary>
        /// The two interface dates map to RLE_DATE_INTRF_CREATED and RLE_DATE_INTRF_LAST_UPDATED.
        /// </summary>
        public override EntityField AuditDateInterfaceCreated
        {
            get
            {
                return
                    Current.rle_date_intrf_created;
            }
        }

        public override EntityField AuditDateInterfaceLastUpdated
        {
            get
            {
                return
                    Current.rle_date_intrf_last_updated;
            }
        }

        /// <summary>
        /// Type column kept alongside the free columns, RLE_COLUMN_TYPE.
        /// </summary>
        public override EntityField FreeColumnType
        {
            get
            {
                return
                    Current.rle_column_type;
            }
        }

        /// <summary>
        /// Prefix shared by RLE_COLUMN1 to RLE_COLUMN10 and also by RLE_COLUMN_TYPE, so a plain
        /// starts-with match on it picks up the type column as well.
        /// </summary>
        public override string FreeColumnPrefix
        {
            get
            {
                return "RLE_COLUMN";
            }
        }

        /// <summary>
        /// The original-system group and reference columns map to RLE_ORIG_SYSTEM_GROUP and
        /// RLE_ORIG_SYSTEM_REFERENCE.
        /// </summary>
        public override EntityField AuditOrigSystemGroup
        {
            get
            {
                return
                    Current.rle_orig_system_group;
            }
        }

        public override EntityField AuditOrigSystemReference
        {
            get
            {
                return
                    Current.rle_orig_system_reference;
            }
        }

        public override string TableName
        {
            get
            {
                return "FENLADEX_ROLES";
            }
        }

        /// <summary>
        /// Three-letter key that starts every column name in this table, for example RLE_CODE.
        /// </summary>
        public override string TableShortKey
        {
            get
            {
                return "RLE";
            }
        }

        /// <summary>
        /// TableName with the suffix _$TT appended.
        /// </summary>
        public override string TimeTravelTableName
        {
            get
            {
                return "FENLADEX_ROLES_$TT";
            }
        }

        /// <summary>
        /// The getter returns whatever the protected setter last stored. Nothing in this file sets
        /// it.
        /// </summary>
        public override ReadOnlyCollection<EntityField> DefaultSelectFields
        {
            get
            {
                return
                    defaultSelectFields;
            }
            protected set
            {
                defaultSelectFields = value;
            }
        }

        /// <summary>
        /// Documentation, Example, LabelSingular and LabelPlural are fixed English strings.
        /// </summary>
        public override string Documentation
        {
            get
            {
                return "Roles";
            }
        }

        public override string Example
        {
            get
            {
                return "Example";
            }
        }

        public override string LabelSingular
        {
            get
            {
                return "Role";
            }
        }

        public override string LabelPlural
        {
            get
            {
                return "Roles";
            }
        }

        /// <summary>
        /// Each column property below looks up its field by the exact upper-case column name
        /// through Current's indexer, so renaming a column means changing the string here. The
        /// properties are in alphabetical order of column name, which is why rle_column10 sits
        /// between rle_column1 and rle_column2.
        /// </summary>
        public EntityField rle_change_all_apn_flag
        {
            get
            {
                return Current["RLE_CHANGE_ALL_APN_FLAG"];        
            }
        }

        public EntityField rle_code
        {
            get
            {
                return Current["RLE_CODE"];        
            }
        }

        /// <summary>
        /// RLE_COLUMN1 to RLE_COLUMN10 are the free columns whose names start with
        /// FreeColumnPrefix.
        /// </summary>
        public EntityField rle_column1
        {
            get
            {
                return Current["RLE_COLUMN1"];        
            }
        }

        public EntityField rle_column10
        {
            get
            {
                return Current["RLE_COLUMN10"];        
            }
        }

        public EntityField rle_column2
        {
            get
            {
                return Current["RLE_COLUMN2"];        
            }
        }

        public EntityField rle_column3
        {
            get
            {
                return Current["RLE_COLUMN3"];        
            }
        }

        public EntityField rle_column4
        {
            get
            {
                return Current["RLE_COLUMN4"];        
            }
        }

        public EntityField rle_column5
        {
            get
            {
                return Current["RLE_COLUMN5"];        
            }
        }

        public EntityField rle_column6
        {
            get
            {
                return Current["RLE_COLUMN6"];        
            }
        }

        public EntityField rle_column7
        {
            get
            {
                return Current["RLE_COLUMN7"];        
            }
        }

        public EntityField rle_column8
        {
            get
            {
                return Current["RLE_COLUMN8"];        
            }
        }

        public EntityField rle_column9
        {
            get
            {
                return Current["RLE_COLUMN9"];        
            }
        }

        /// <summary>
        /// Returned by FreeColumnType. Its name also starts with the free column prefix.
        /// </summary>
        public EntityField rle_column_type
        {
            get
            {
                return Current["RLE_COLUMN_TYPE"];        
            }
        }

        /// <summary>
        /// Backs AuditCreatedBy.
        /// </summary>
        public EntityField rle_created_by
        {
            get
            {
                return Current["RLE_CREATED_BY"];        
            }
        }

        /// <summary>
        /// Backs AuditCreatedIn.
        /// </summary>
        public EntityField rle_created_in
        {
            get
            {
                return Current["RLE_CREATED_IN"];        
            }
        }

        /// <summary>
        /// Backs AuditDateCreated.
        /// </summary>
        public EntityField rle_date_created
        {
            get
            {
                return Current["RLE_DATE_CREATED"];        
            }
        }

        /// <summary>
        /// Backs AuditDateInterfaceCreated.
        /// </summary>
        public EntityField rle_date_intrf_created
        {
            get
            {
                return Current["RLE_DATE_INTRF_CREATED"];        
            }
        }

        /// <summary>
        /// Backs AuditDateInterfaceLastUpdated.
        /// </summary>
        public EntityField rle_date_intrf_last_updated
        {
            get
            {
                return Current["RLE_DATE_INTRF_LAST_UPDATED"];        
            }
        }

        /// <summary>
        /// Backs AuditDateLastUpdated.
        /// </summary>
        public EntityField rle_date_last_updated
        {
            get
            {
                return Current["RLE_DATE_LAST_UPDATED"];        
            }
        }

        public EntityField rle_description
        {
            get
            {
                return Current["RLE_DESCRIPTION"];        
            }
        }

        public EntityField rle_documentation
        {
            get
            {
                return Current["RLE_DOCUMENTATION"];        
            }
        }

        public EntityField rle_id
        {
            get
            {
                return Current["RLE_ID"];        
            }
        }

        /// <summary>
        /// Backs LabelField.
        /// </summary>
        public EntityField rle_label
        {
            get
            {
                return Current["RLE_LABEL"];        
            }
        }

        public EntityField rle_ldap_group
        {
            get
            {
                return Current["RLE_LDAP_GROUP"];        
            }
        }

        /// <summary>
        /// Backs NaturalKeyField.
        /// </summary>
        public EntityField rle_nk
        {
            get
            {
                return Current["RLE_NK"];        
            }
        }

        /// <summary>
        /// Backs AuditOrigSystemGroup.
        /// </summary>
        public EntityField rle_orig_system_group
        {
            get
            {
                return Current["RLE_ORIG_SYSTEM_GROUP"];        
            }
        }

        /// <summary>
        /// Backs AuditOrigSystemReference.
        /// </summary>
        public EntityField rle_orig_system_reference
        {
            get
            {
                return Current["RLE_ORIG_SYSTEM_REFERENCE"];        
            }
        }

        public EntityField rle_see_all_apn_flag
        {
            get
            {
                return Current["RLE_SEE_ALL_APN_FLAG"];        
            }
        }

        /// <summary>
        /// Backs AuditSessionCreated.
        /// </summary>
        public EntityField rle_session_created
        {
            get
            {
                return Current["RLE_SESSION_CREATED"];        
            }
        }

        /// <summary>
        /// Backs AuditSessionLastUpdated.
        /// </summary>
        public EntityField rle_session_updated
        {
            get
            {
                return Current["RLE_SESSION_UPDATED"];        
            }
        }

        /// <summary>
        /// Backs AuditTransactionCreated.
        /// </summary>
        public EntityField rle_transaction_created
        {
            get
            {
                return Current["RLE_TRANSACTION_CREATED"];        
            }
        }

        /// <summary>
        /// Backs AuditTransactionLastUpdated.
        /// </summary>
        public EntityField rle_transaction_updated
        {
            get
            {
                return Current["RLE_TRANSACTION_UPDATED"];        
            }
        }

        /// <summary>
        /// Backs AuditLastUpdatedBy, even though the column name has no LAST in it.
        /// </summary>
        public EntityField rle_updated_by
        {
            get
            {
                return Current["RLE_UPDATED_BY"];        
            }
        }

        /// <summary>
        /// Backs AuditLastUpdatedIn, the last of the audit columns in alphabetical order.
        /// </summary>
        public EntityField rle_updated_in
        {
            get
            {
                return Current["RLE_UPDATED_IN"];        
            }
        }
    }
}

#pragma warning restore 1591
