/*
 * Describes the read-only FENLADEX_CODE_VALUES_V view to the Draritix data layer as one shared
 * EntityFieldCollection: its table names, key, label, icon and audit columns, plus one accessor
 * for each column. Every role property and column accessor goes through the lazily created Current
 * instance. Each column accessor fetches its EntityField by its upper-case column name from that
 * instance, viewed as a Dictionary<string, EntityField>. The base collection must therefore
 * already hold those keys before any accessor is read. The insert, update and delete flags all
 * return false.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;

using Draritix.Data;

namespace Draritix.Producer.Data
{
    #region FenladexCodeValuesVFields
    /// <summary>
    /// Implements the Entity field collection for FENLADEX_CODE_VALUES_V.
    /// </summary>
    public class FenladexCodeValuesVFields : EntityFieldCollection 
    {
        /// <summary>
        /// Backing field for PK. The PK getter reads it from Current, not from this, so every
        /// instance reports the singleton's value.
        /// </summary>
        private EntityField pk;
        /// <summary>
        /// Backing list for NK. It is read through Current, like pk.
        /// </summary>
        private List<EntityField> _nk;
        /// <summary>
        /// Backing list for FreeFields. It is read through Current, like pk.
        /// </summary>
        private List<EntityField> _freeFields;
        /// <summary>
        /// Backing store for DefaultSelectFields. It is written only through that property's
        /// protected setter.
        /// </summary>
        private ReadOnlyCollection<EntityField> defaultSelectFields;

        /// <summary>
        /// Private, so Current is the only place in this class that creates an instance. Any
        /// dictionary content comes from the base constructor.
        /// </summary>
        private FenladexCodeValuesVFields()
            : base()
        {
        }

        /// <summary>
        /// Holds the shared instance once Current has created it. Every accessor below reads
        /// through it.
        /// </summary>
        private static FenladexCodeValuesVFields current;
        /// <summary>
        /// Singleton instance for accessing the fields.
        /// </summary>
        public static FenladexCodeValuesVFields Current
        {
            get
            {
                // Built on the first read and then reused, so later calls return the same object
                // that the column lookups index into.
                if (current == null)                
                    current = new FenladexCodeValuesVFields();                

                return current;
            }
        }

        /// <summary>
        /// Lower-case "cve". TableShortKey and FreeColumnPrefix return upper-case "CVE", so keep
        /// the case in mind when comparing these values.
        /// </summary>
        public override string ApplicationPrefix 
        { 
            get
            {
                return "cve";
            }
        }


        /// <summary>
        /// CanInsert, CanUpdate and CanDelete are all constant false, whatever the instance state,
        /// which marks this entity as not writable.
        /// </summary>
        public override bool CanInsert 
        { 
            get
            {
                return false;
            }
        }

        public override bool CanUpdate 
        { 
            get
            {
                return false;
            }
        }

        public override bool CanDelete 
        { 
            get
            {
                return false;
            }
        }

        public override EntityField PK 
        { 
            get
            {
                // Goes through Current rather than this, so the result is the same whichever
                // instance is asked.
                return Current.pk;
            }
        }

        public override EntityField NaturalKeyField 
        { 
            get
            {
                // NaturalKeyField is the single CVE_NK column, while NK below returns the _nk
                // list. The two are separate values.
                return Current.cve_nk;
            }
        }

        /// <summary>
        /// LabelField resolves to CVE_LABEL and IconField to CVE_ICON_URL, each through the
        /// matching column accessor.
        /// </summary>
        public override EntityField LabelField 
        { 
            get
            {
                return Current.cve_label;
            }
        }

        public override EntityField IconField 
        { 
            get
            {
                return Current.cve_icon_url;
            }
        }

        public override List<EntityField> NK 
        { 
            get
            {
                return Current._nk;
            }
        }

        public override List<EntityField> FreeFields 
        { 
            get
            {
                return Current._freeFields;
            }
        }

        /// <summary>
        /// Each audit property resolves through Current and then a column accessor, so every read
        /// is a dictionary lookup. For example, AuditDateCreated leads to cve_date_created, which
        /// looks up key "CVE_DATE_CREATED".
        /// </summary>
        public override EntityField AuditDateCreated 
        { 
            get
            {
                return Current.cve_date_created;
            }
        }

        public override EntityField AuditCreatedIn 
        { 
            get
            {
                return Current.cve_created_in;
            }
        }

        public override EntityField AuditCreatedBy 
        { 
            get
            {
                return Current.cve_created_by;
            }
        }

        public override EntityField AuditTransactionCreated 
        { 
            get
            {
                return Current.cve_transaction_created;
            }
        }

        public override EntityField AuditSessionCreated 
        { 
            get
            {
                return Current.cve_session_created;
            }
        }

        public override EntityField AuditDateLastUpdated 
        { 
            get
            {
                return Current.cve_date_last_updated;
            }
        }

        /// <summary>
        /// The last-updated roles map to columns without "LAST" in their names: AuditLastUpdatedIn
        /// is CVE_UPDATED_IN, AuditLastUpdatedBy is CVE_UPDATED_BY, and AuditTransactionLastUpdated
        /// is CVE_TRANSACTION_UPDATED.
        /// </summary>
        public override EntityField AuditLastUpdatedIn 
        { 
            get
            {
                return Current.cve_updated_in;
            }
        }

        public override EntityField AuditLastUpdatedBy 
        { 
            get
            {
                return Current.cve_updated_by;
            }
        }

        public override EntityField AuditTransactionLastUpdated 
        { 
            get
            {
                return Current.cve_transaction_updated;
            }
        }

        public override EntityField AuditSessionLastUpdated 
        { 
            get
            {
                return Current.cve_session_updated;
            }
        }

        /// <summary>
        /// The interface audit dates use the abbreviated columns CVE_DATE_INTRF_CREATED and
        /// CVE_DATE_INTRF_LAST_UPDATED.
        /// </summary>
        public override EntityField AuditDateInterfaceCreated 
        { 
            get
            {
                return Current.cve_date_intrf_created;
            }
        }

        public override EntityField AuditDateInterfaceLastUpdated 
        { 
            get
            {
                return Current.cve_date_intrf_last_updated;
            }
        }

        /// <summary>
        /// FreeColumnType resolves to the CVE_COLUMN_TYPE column.
        /// </summary>
        public override EntityField FreeColumnType 
        { 
            get
            {
                return Current.cve_column_type;
            }
        }

        /// <summary>
        /// Upper-case "CVE", the same as TableShortKey and as the start of every CVE_COLUMNn key
        /// below.
        /// </summary>
        public override string FreeColumnPrefix 
        { 
            get
            {
                return "CVE";
            }
        }

        /// <summary>
        /// The two original-system audit roles map to CVE_ORIG_SYSTEM_GROUP and
        /// CVE_ORIG_SYSTEM_REFERENCE.
        /// </summary>
        public override EntityField AuditOrigSystemGroup 
        { 
            get
            {
                return Current.cve_orig_system_group;
            }
        }

        public override EntityField AuditOrigSystemReference 
        { 
            get
            {
                return Current.cve_orig_system_reference;
            }
        }

        /// <summary>
        /// The view name, which also appears in the Example query's first select.
        /// </summary>
        public override string TableName
        {
            get
            {
                return "FENLADEX_CODE_VALUES_V";
            }
        }

        public override string TableShortKey
        {
            get
            {
                return "CVE";
            }
        }

        /// <summary>
        /// Names ITG_CODE_VALUES, a table distinct from TableName. The Example query also reads
        /// that table directly in its second select.
        /// </summary>
        public override string TimeTravelTableName
        {
            get
            {
                return "ITG_CODE_VALUES";
            }
        }

        /// <summary>
        /// The getter returns whatever was last stored through the protected setter. This class
        /// never assigns it itself.
        /// </summary>
        public override ReadOnlyCollection<EntityField> DefaultSelectFields
        { 
		    get
		    {
                return defaultSelectFields;
            }
            protected set
            {
                defaultSelectFields = value;
            }
        }

        /// <summary>
        /// Plain descriptive text. Nothing in this class interprets it.
        /// </summary>
        public override string Documentation
        { 
            get
            {
                return "Gives an overview of all available codes and their available values.";
            }
        }

        /// <summary>
        /// Returns text only, and this class never runs it. The string unions rows from the view
        /// with a join of itg_codes and itg_code_values on COD_ID = CVE_COD_ID, restricted to
        /// COD_SYSTEM_FLAG = 'N'.
        /// </summary>
        public override string Example
        { 
            get
            {
                return "select COD_CODE, CVE_CODE, CVE_DESCRIPTION from fenladex_code_values_v where man_cve_changes_allowed_flag = 'Y' and CVE_START_DATE_ACTIVE < sysdate union select COD_CODE, CVE_CODE, CVE_DESCRIPTION from itg_codes cod, itg_code_values cve where man_cve_changes_allowed_flag = 'Y' and CVE_START_DATE_ACTIVE < sysdate and cod.COD_ID = cve.CVE_COD_ID and cod.COD_SYSTEM_FLAG = 'N'";
            }
        }

        /// <summary>
        /// LabelSingular and LabelPlural are fixed display strings.
        /// </summary>
        public override string LabelSingular
        { 
            get
            {
                return "Code Value";
            }
        }

        public override string LabelPlural
        { 
            get
            {
                return "Codes Values";
            }
        }

        /// <summary>
        /// Accessors are listed alphabetically by column name. Adding a column means adding a
        /// property with the exact upper-case key.
        /// </summary>
        public EntityField apn_code
        {
            get
            {
                // Casts the singleton to Dictionary<string, EntityField> and indexes by exact
                // column name. The Dictionary indexer throws KeyNotFoundException when the key is
                // absent, so a renamed or missing column surfaces on the first read of its
                // accessor. Every accessor below repeats this pattern with its own key.
                return ((Dictionary<string, EntityField>)Current)["APN_CODE"];
            }
        }

        public EntityField apn_deployed_flag
        {
            get
            {
                return ((Dictionary<string, EntityField>)Current)["APN_DEPLOYED_FLAG"];
            }
        }

        public EntityField apn_id
        {
            get
            {
                return ((Dictionary<string, EntityField>)Current)["APN_ID"];
            }
        }

        public EntityField apn_name
        {
            get
            {
                return ((Dictionary<string, EntityField>)Current)["APN_NAME"];
            }
        }

        public EntityField apn_prefix
        {
            get
            {
                return ((Dictionary<string, EntityField>)Current)["APN_PREFIX"];
            }
        }

        /// <summary>
        /// The CDE_ accessors, like the APN_ ones above, are keyed by names with prefixes other
        /// than CVE in the same collection.
        /// </summary>
        public EntityField cde_code
        {
            get
            {
                return ((Dictionary<string, EntityField>)Current)["CDE_CODE"];
            }
        }

        public EntityField cde_description
        {
            get
            {
                return ((Dictionary<string, EntityField>)Current)["CDE_DESCRIPTION"];
            }
        }

        public EntityField cde_id
        {
            get
            {
                return ((Dictionary<string, EntityField>)Current)["CDE_ID"];
            }
        }

        /// <summary>
        /// The CVE_-prefixed accessors that follow are the ones the role properties above resolve
        /// through.
        /// </summary>
        public EntityField cve_code
        {
            get
            {
                return ((Dictionary<string, EntityField>)Current)["CVE_CODE"];
            }
        }

        /// <summary>
        /// The CVE_COLUMN1 to CVE_COLUMN10 accessors are sorted as text, so cve_column10 comes
        /// right after cve_column1. Their keys start with the same "CVE" that FreeColumnPrefix
        /// returns.
        /// </summary>
        public EntityField cve_column1
        {
            get
            {
                return ((Dictionary<string, EntityField>)Current)["CVE_COLUMN1"];
            }
        }

        public EntityField cve_column10
        {
            get
            {
                return ((Dictionary<string, EntityField>)Current)["CVE_COLUMN10"];
            }
        }

        public EntityField cve_column2
        {
            get
            {
                return ((Dictionary<string, EntityField>)Current)["CVE_COLUMN2"];
            }
        }

        public EntityField cve_column3
        {
            get
            {
                return ((Dictionary<string, EntityField>)Current)["CVE_COLUMN3"];
            }
        }

        public EntityField cve_column4
        {
            get
            {
                return ((Dictionary<string, EntityField>)Current)["CVE_COLUMN4"];
            }
        }

        public EntityField cve_column5
        {
            get
            {
                return ((Dictionary<string, EntityField>)Current)["CVE_COLUMN5"];
            }
        }

        public EntityField cve_column6
        {
            get
            {
                return ((Dictionary<string, EntityField>)Current)["CVE_COLUMN6"];
            }
        }

        public EntityField cve_column7
        {
            get
            {
                return ((Dictionary<string, EntityField>)Current)["CVE_COLUMN7"];
            }
        }

        public EntityField cve_column8
        {
            get
            {
                return ((Dictionary<string, EntityField>)Current)["CVE_COLUMN8"];
            }
        }

        public EntityField cve_column9
        {
            get
            {
                return ((Dictionary<string, EntityField>)Current)["CVE_COLUMN9"];
            }
        }

        /// <summary>
        /// FreeColumnType returns this accessor's result.
        /// </summary>
        public EntityField cve_column_type
        {
            get
            {
                return ((Dictionary<string, EntityField>)Current)["CVE_COLUMN_TYPE"];
            }
        }

        public EntityField cve_created_by
        {
            get
            {
                return ((Dictionary<string, EntityField>)Current)["CVE_CREATED_BY"];
            }
        }

        public EntityField cve_created_in
        {
            get
            {
                return ((Dictionary<string, EntityField>)Current)["CVE_CREATED_IN"];
            }
        }

        public EntityField cve_date_created
        {
            get
            {
                return ((Dictionary<string, EntityField>)Current)["CVE_DATE_CREATED"];
            }
        }

        public EntityField cve_date_intrf_created
        {
            get
            {
                return ((Dictionary<string, EntityField>)Current)["CVE_DATE_INTRF_CREATED"];
            }
        }

        public EntityField cve_date_intrf_last_updated
        {
            get
            {
                return ((Dictionary<string, EntityField>)Current)["CVE_DATE_INTRF_LAST_UPDATED"];
            }
        }

        public EntityField cve_date_last_updated
        {
            get
            {
                return ((Dictionary<string, EntityField>)Current)["CVE_DATE_LAST_UPDATED"];
            }
        }

        public EntityField cve_description
        {
            get
            {
                return ((Dictionary<string, EntityField>)Current)["CVE_DESCRIPTION"];
            }
        }

        /// <summary>
        /// A separate key from CVE_DESCRIPTION. Each has its own accessor and its own dictionary
        /// entry.
        /// </summary>
        public EntityField cve_description_i18n
        {
            get
            {
                return ((Dictionary<string, EntityField>)Current)["CVE_DESCRIPTION_I18N"];
            }
        }

        public EntityField cve_documentation
        {
            get
            {
                return ((Dictionary<string, EntityField>)Current)["CVE_DOCUMENTATION"];
            }
        }

        /// <summary>
        /// IconField returns this accessor's result.
        /// </summary>
        public EntityField cve_icon_url
        {
            get
            {
                return ((Dictionary<string, EntityField>)Current)["CVE_ICON_URL"];
            }
        }

        public EntityField cve_id
        {
            get
            {
                return ((Dictionary<string, EntityField>)Current)["CVE_ID"];
            }
        }

        /// <summary>
        /// LabelField returns this accessor's result.
        /// </summary>
        public EntityField cve_label
        {
            get
            {
                return ((Dictionary<string, EntityField>)Current)["CVE_LABEL"];
            }
        }

        /// <summary>
        /// NaturalKeyField returns this accessor's result.
        /// </summary>
        public EntityField cve_nk
        {
            get
            {
                return ((Dictionary<string, EntityField>)Current)["CVE_NK"];
            }
        }

        public EntityField cve_orig_system_group
        {
            get
            {
                return ((Dictionary<string, EntityField>)Current)["CVE_ORIG_SYSTEM_GROUP"];
            }
        }

        public EntityField cve_orig_system_reference
        {
            get
            {
                return ((Dictionary<string, EntityField>)Current)["CVE_ORIG_SYSTEM_REFERENCE"];
            }
        }

        public EntityField cve_session_created
        {
            get
            {
                return ((Dictionary<string, EntityField>)Current)["CVE_SESSION_CREATED"];
            }
        }

        public EntityField cve_session_updated
        {
            get
            {
                return ((Dictionary<string, EntityField>)Current)["CVE_SESSION_UPDATED"];
            }
        }

        public EntityField cve_sorting_order
        {
            get
            {
                return ((Dictionary<string, EntityField>)Current)["CVE_SORTING_ORDER"];
            }
        }

        public EntityField cve_transaction_created
        {
            get
            {
                return ((Dictionary<string, EntityField>)Current)["CVE_TRANSACTION_CREATED"];
            }
        }

        public EntityField cve_transaction_updated
        {
            get
            {
                return ((Dictionary<string, EntityField>)Current)["CVE_TRANSACTION_UPDATED"];
            }
        }

        public EntityField cve_updated_by
        {
            get
            {
                return ((Dictionary<string, EntityField>)Current)["CVE_UPDATED_BY"];
            }
        }

        public EntityField cve_updated_in
        {
            get
            {
                return ((Dictionary<string, EntityField>)Current)["CVE_UPDATED_IN"];
            }
        }

        /// <summary>
        /// The last accessor, using the same lookup with key "MAN_APN_CHANGES_ALLOWED_FLAG". It is
        /// the only MAN_-prefixed column exposed as a property here.
        /// </summary>
        public EntityField man_apn_changes_allowed_flag
        {
            get
            {
                return ((Dictionary<string, EntityField>)Current)["MAN_APN_CHANGES_ALLOWED_FLAG"];
            }
        }
	}

#endregion
}
