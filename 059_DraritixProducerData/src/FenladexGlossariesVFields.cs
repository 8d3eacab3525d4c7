/*
 * Describes the columns of one table as a single shared EntityFieldCollection that reports
 * inserts, updates and deletes as not allowed. Each column property passes its upper-case column
 * name to the base class indexer on the shared instance. The base class overrides then map generic
 * roles (primary key, natural key, label, audit and free columns) onto those column properties,
 * and the table names and labels are fixed strings. Because the constructor is private, Current is
 * the only way to get an instance, and every property resolves against that one object whichever
 * reference it is read through.
 */
using System.Collections.Generic;
using Draritix.Data;

namespace Draritix.Producer.Data
{
    public class FenladexGlossariesVFields
        : EntityFieldCollection
    {
        /// <summary>
        /// Cache behind PK. It stays null until PK is first read, and it is only ever read and
        /// written on the shared instance.
        /// </summary>
        private EntityField pk;
        private List<EntityField> _nk;
        private List<EntityField> _freeFields;

        /// <summary>
        /// Builds the one instance on the first read and returns that same object afterwards. The
        /// null check alone decides whether a new instance is built.
        /// </summary>
        public static FenladexGlossariesVFields Current
        {
            get
            {
                if (current == null)
                {
                    current = new FenladexGlossariesVFields();
                }

                return current;
            }
        }

        private static FenladexGlossariesVFields current;

        /// <summary>
        /// Private, so instances come only from Current. It assigns nothing, so pk, _nk and
        /// _freeFields start at their default null.
        /// </summary>
        private FenladexGlossariesVFields()
        {
        }

        #region EntityFieldCollection

        public override string ApplicationPrefix
        {
get { return "fenladex"; }
        }

        public override bool CanInsert
        {
            // false != false evaluates to false, so inserts are reported as not allowed. CanUpdate
            // and CanDelete below use the same expression and also return false.
            get { return false != false; }
        }

        public override bool CanUpdate
        {
            get { return false != false; }
        }

        public override bool CanDelete
        {
            get { return false != false; }
        }

        /// <summary>
        /// PK returns the shared instance's pk field. It is taken from the GSY_ID column on first use
        /// and kept for later calls.
        /// </summary>
        public override EntityField PK
        {
            // If GlossaryId yields null, the ?? assignment stores null and the lookup runs again
            // on the next call. Otherwise the first result is returned from then on. GlossaryId
            // and gsy_id both read GSY_ID.
            get { return Current.pk ?? (Current.pk = Current.GlossaryId); }
        }

        public override EntityField NaturalKeyField
        {
            // Natural key role, resolved through GlossaryNaturalKey to the GSY_NK column.
            get { return Current.GlossaryNaturalKey; }
        }

        public override EntityField LabelField
        {
            get { return Current.gsy_label; }
        }

        public override EntityField IconField
        {
            // No icon column is mapped, so callers always get null.
            get { return null; }
        }

        public override List<EntityField> NK
        {
            // Returns the shared instance's list field itself, not a copy, so changes made through
            // the returned list are seen by every later caller. FreeFields below works the same
            // way.
            get { return Current._nk; }
        }

        public override List<EntityField> FreeFields
        {
            get { return Current._freeFields; }
        }

        public override EntityField AuditDateCreated
        {
            // Each audit role maps to exactly one GSY_ column. The role and column names differ in
            // wording: AuditLastUpdatedIn reads GSY_UPDATED_IN, and the last-updated transaction
            // and session roles read GSY_TRANSACTION_UPDATED and GSY_SESSION_UPDATED.
            get { return Current.gsy_date_created; }
        }

        public override EntityField AuditCreatedIn
        {
            get { return Current.gsy_created_in; }
        }

        public override EntityField AuditCreatedBy
        {
            get { return Current.gsy_created_by; }
        }

        public override EntityField AuditTransactionCreated
        {
            get { return Current.gsy_transaction_created; }
        }

        public override EntityField AuditSessionCreated
        {
            get { return Current.gsy_session_created; }
        }

        public override EntityField AuditDateLastUpdated
        {
            get { return Current.gsy_date_last_updated; }
        }

        public override EntityField AuditLastUpdatedIn
        {
            get { return Current.gsy_updated_in; }
        }

        public override EntityField AuditLastUpdatedBy
        {
            get { return Current.gsy_updated_by; }
        }

        public override EntityField AuditTransactionLastUpdated
        {
            get { return Current.gsy_transaction_updated; }
        }

        public override EntityField AuditSessionLastUpdated
        {
            get { return Current.gsy_session_updated; }
        }

        public override EntityField AuditDateInterfaceCreated
        {
            get { return Current.gsy_date_intrf_created; }
        }

        public override EntityField AuditDateInterfaceLastUpdated
        {
            get { return Current.gsy_date_intrf_last_updated; }
        }

        public override EntityField FreeColumnType
        {
            // Resolves to the GSY_COLUMN_TYPE column.
            get { return Current.gsy_column_type; }
        }

        public override string FreeColumnPrefix
        {
// Matches the start of the lower-case property names gsy_column1 to gsy_column10.
get { return "gsy_column"; }
        }

        public override EntityField AuditOrigSystemGroup
        {
            get { return Current.gsy_orig_system_group; }
        }

        public override EntityField AuditOrigSystemReference
        {
            get { return Current.gsy_orig_system_reference; }
        }

        public override string TableName
        {
// Differs from TimeTravelTableName only in its suffix.
get { return "GSYSTEM_GLOSSARIES_V"; }
        }

        public override string TableShortKey
        {
get { return "gsg"; }
        }

        public override string TimeTravelTableName
        {
get { return "GSYSTEM_GLOSSARIES_BT"; }
        }


        #region DefaultSelectFields        

        /// <summary>
        /// Auto-property with a protected setter, so only this class or a derived one can assign
        /// it.
        /// </summary>
        public override System.Collections.ObjectModel.ReadOnlyCollection<EntityField>
            DefaultSelectFields { get; protected set; }


        #endregion


        #region Metadata

        public override string Documentation
        {
// Documentation and Example return the same fixed text.
get { return "Do not use"; }
        }

        public override string Example
        {
get { return "Do not use"; }
        }

        public override string LabelSingular
        {
get { return "Glossary"; }
        }

        public override string LabelPlural
        {
get { return "Glossaries"; }
        }


        #endregion


        #endregion
        #region Fields

        /// <summary>
        /// Every column property here calls the shared instance's indexer with an upper-case column
        /// name. That string is the only link between the property and its column, so renaming a
        /// column means changing the string, not the property name.
        /// </summary>
        public EntityField apn_code
        {
            get { return Current["APN_CODE"]; }
        }

        public EntityField apn_deployed_flag
        {
            get { return Current["APN_DEPLOYED_FLAG"]; }
        }

        public EntityField ApnId
        {
            get { return Current["APN_ID"]; }
        }

        /// <summary>
        /// The APN_ columns are plain properties. None of them backs any base class role above.
        /// </summary>
        public EntityField apn_lge_code
        {
            get { return Current["APN_LGE_CODE"]; }
        }

        public EntityField apn_lge_description
        {
            get { return Current["APN_LGE_DESCRIPTION"]; }
        }

        public EntityField ApnLgeId
        {
            get { return Current["APN_LGE_ID"]; }
        }

        public EntityField apn_name
        {
            get { return Current["APN_NAME"]; }
        }

        public EntityField apn_prefix
        {
            get { return Current["APN_PREFIX"]; }
        }

        public EntityField gsy_code
        {
            get { return Current["GSY_CODE"]; }
        }

        /// <summary>
        /// Reads the same GSY_ID column as GlossaryId, so both properties return whatever the
        /// indexer gives for that one name.
        /// </summary>
        public EntityField gsy_id
        {
            get { return Current["GSY_ID"]; }
        }

        /// <summary>
        /// The numbered columns are ordered as strings, so gsy_column10 sits between gsy_column1
        /// and gsy_column2. There are ten of them, 1 to 10.
        /// </summary>
        public EntityField gsy_column1
        {
            get { return Current["GSY_COLUMN1"]; }
        }

        public EntityField gsy_column10
        {
            get { return Current["GSY_COLUMN10"]; }
        }

        public EntityField gsy_column2
        {
            get { return Current["GSY_COLUMN2"]; }
        }

        public EntityField gsy_column3
        {
            get { return Current["GSY_COLUMN3"]; }
        }

        public EntityField gsy_column4
        {
            get { return Current["GSY_COLUMN4"]; }
        }

        public EntityField gsy_column5
        {
            get { return Current["GSY_COLUMN5"]; }
        }

        public EntityField gsy_column6
        {
            get { return Current["GSY_COLUMN6"]; }
        }

        public EntityField gsy_column7
        {
            get { return Current["GSY_COLUMN7"]; }
        }

        public EntityField gsy_column8
        {
            get { return Current["GSY_COLUMN8"]; }
        }

        public EntityField gsy_column9
        {
            get { return Current["GSY_COLUMN9"]; }
        }

        public EntityField gsy_column_type
        {
            get { return Current["GSY_COLUMN_TYPE"]; }
        }

        public EntityField gsy_copyright
        {
            get { return Current["GSY_COPYRIGHT"]; }
        }

        public EntityField gsy_created_by
        {
            get { return Current["GSY_CREATED_BY"]; }
        }

        public EntityField gsy_created_in
        {
            get { return Current["GSY_CREATED_IN"]; }
        }

        public EntityField gsy_date_created
        {
            get { return Current["GSY_DATE_CREATED"]; }
        }

        public EntityField gsy_date_intrf_created
        {
            get { return Current["GSY_DATE_INTRF_CREATED"]; }
        }

        public EntityField gsy_date_intrf_last_updated
        {
            get { return Current["GSY_DATE_INTRF_LAST_UPDATED"]; }
        }

        public EntityField gsy_date_last_updated
        {
            get { return Current["GSY_DATE_LAST_UPDATED"]; }
        }

        public EntityField gsy_description
        {
            get { return Current["GSY_DESCRIPTION"]; }
        }

        public EntityField gsy_description_i18n
        {
            get { return Current["GSY_DESCRIPTION_I18N"]; }
        }

        public EntityField gsy_documentation
        {
            get { return Current["GSY_DOCUMENTATION"]; }
        }

        /// <summary>
        /// Source for the PK cache on its first read.
        /// </summary>
        public EntityField GlossaryId
        {
            get { return Current["GSY_ID"]; }
        }

        /// <summary>
        /// Backs LabelField.
        /// </summary>
        public EntityField gsy_label
        {
            get { return Current["GSY_LABEL"]; }
        }

        /// <summary>
        /// Backs NaturalKeyField, on the GSY_NK column.
        /// </summary>
        public EntityField GlossaryNaturalKey
        {
            get { return Current["GSY_NK"]; }
        }

        public EntityField gsy_orig_system_group
        {
            get { return Current["GSY_ORIG_SYSTEM_GROUP"]; }
        }

        public EntityField gsy_orig_system_reference
        {
            get { return Current["GSY_ORIG_SYSTEM_REFERENCE"]; }
        }

        public EntityField gsy_session_created
        {
            get { return Current["GSY_SESSION_CREATED"]; }
        }

        public EntityField gsy_session_updated
        {
            get { return Current["GSY_SESSION_UPDATED"]; }
        }

        public EntityField gsy_transaction_created
        {
            get { return Current["GSY_TRANSACTION_CREATED"]; }
        }

        public EntityField gsy_transaction_updated
        {
            get { return Current["GSY_TRANSACTION_UPDATED"]; }
        }

        public EntityField gsy_updated_by
        {
            get { return Current["GSY_UPDATED_BY"]; }
        }

        public EntityField gsy_updated_in
        {
            get { return Current["GSY_UPDATED_IN"]; }
        }

        public EntityField gsy_volledige_code
        {
            get { return Current["GSY_VOLLEDIGE_CODE"]; }
        }

        /// <summary>
        /// Like the APN_ columns, the LGE_ columns are exposed without being tied to any role in
        /// the overrides above.
        /// </summary>
        public EntityField lge_code
        {
            get { return Current["LGE_CODE"]; }
        }

        public EntityField lge_code_ult
        {
            get { return Current["LGE_CODE_ULT"]; }
        }

        public EntityField lge_description
        {
            get { return Current["LGE_DESCRIPTION"]; }
        }

        public EntityField LgeId
        {
            get { return Current["LGE_ID"]; }
        }

        /// <summary>
        /// Last column property. Like the APN_ and LGE_ ones, it backs no base class role.
        /// </summary>
        public EntityField man_apn_changes_allowed_flag
        {
            get { return Current["MAN_APN_CHANGES_ALLOWED_FLAG"]; }
        }

        #endregion        
    }
}
