/*
 * Describes the columns of the read-only view FENLADEX_SERVER_PAGES_V as EntityField objects,
 * which the base collection stores by column name. The constructor registers every column, then
 * builds the natural-key list from SPE_NK and the free-column list from SPE_COLUMN1 to
 * SPE_COLUMN10. The overrides assign the framework's key, label and audit roles to SPE_ columns.
 * The APN_ and MAN_ columns are only reachable through their named accessors. All overrides except
 * DefaultSelectFields, and all named accessors, read through the lazily created Current instance.
 */
namespace Draritix.Producer.Data
{
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using Draritix.Data;

    /// <summary>
    /// Contains the fields of entity 'FenladexServerPagesV' (view FENLADEX_SERVER_PAGES_V), as its entity and factory use them.
    /// </summary>
    public class FenladexServerPagesVFields : EntityFieldCollection
    {
        /// <summary>
        /// Shared instance, null until the first read of Current builds it.
        /// </summary>
        private static FenladexServerPagesVFields current;

        /// <summary>
        /// Holds only the SPE_NK field; NK returns this list object itself.
        /// </summary>
        private readonly List<EntityField> nk;
        /// <summary>
        /// The ten SPE_COLUMNn free columns; FreeFields returns this list object itself.
        /// </summary>
        private readonly List<EntityField> freeFields;
        /// <summary>
        /// Backing store for DefaultSelectFields. The constructor leaves it null, and only the
        /// protected setter assigns it.
        /// </summary>
        private ReadOnlyCollection<EntityField> defaultSelectFields;

        /// <summary>
        /// Even on an instance built directly, the overrides and named accessors read from Current,
        /// so their first use also creates the shared instance.
        /// </summary>
        public FenladexServerPagesVFields()
        {
            // Each column is stored under its exact upper-case name, and the this[...] reads below
            // and every named accessor depend on that spelling.
            foreach (string column in new string[] { "APN_CODE", "APN_DEPLOYED_FLAG", "APN_ID", "APN_NAME", "APN_PREFIX", "MAN_APN_CHANGES_ALLOWED_FLAG", "SPE_CODE", "SPE_COLUMN1", "SPE_COLUMN10", "SPE_COLUMN2", "SPE_COLUMN3", "SPE_COLUMN4", "SPE_COLUMN5", "SPE_COLUMN6", "SPE_COLUMN7", "SPE_COLUMN8", "SPE_COLUMN9", "SPE_COLUMN_TYPE", "SPE_CREATED_BY", "SPE_CREATED_IN", "SPE_DATE_CREATED", "SPE_DATE_INTRF_CREATED", "SPE_DATE_INTRF_LAST_UPDATED", "SPE_DATE_LAST_UPDATED", "SPE_DESCRIPTION", "SPE_DOCUMENTATION", "SPE_ID", "SPE_LABEL", "SPE_NK", "SPE_ORIG_SYSTEM_GROUP", "SPE_ORIG_SYSTEM_REFERENCE", "SPE_SESSION_CREATED", "SPE_SESSION_UPDATED", "SPE_SPECIFICATION", "SPE_TRANSACTION_CREATED", "SPE_TRANSACTION_UPDATED", "SPE_UPDATED_BY", "SPE_UPDATED_IN" })
            {
                this[column] = new EntityField(column);
            }

            // These lists must come after the loop, since this["SPE_NK"] and the SPE_COLUMN
            // lookups read fields the loop has just stored.
            nk = new List<EntityField>(new EntityField[] { this["SPE_NK"] });
            // The order follows text, not numbers: SPE_COLUMN10 sits at index 1, between
            // SPE_COLUMN1 and SPE_COLUMN2. SPE_COLUMN_TYPE is kept out and is returned by
            // FreeColumnType instead.
            freeFields = new List<EntityField>(new EntityField[] { this["SPE_COLUMN1"], this["SPE_COLUMN10"], this["SPE_COLUMN2"], this["SPE_COLUMN3"], this["SPE_COLUMN4"], this["SPE_COLUMN5"], this["SPE_COLUMN6"], this["SPE_COLUMN7"], this["SPE_COLUMN8"], this["SPE_COLUMN9"] });
        }

        /// <summary>
        /// Lazily created shared instance behind every override except DefaultSelectFields, and
        /// behind every named accessor.
        /// </summary>
        public static FenladexServerPagesVFields Current
        {
            get
            {
                // Only the first read constructs; each later read returns the same object and so
                // the same field objects.
                if (current == null)
                {
                    current = new FenladexServerPagesVFields();
                }

                return current;
            }
        }

        /// <summary>
        /// TableName and TimeTravelTableName both name the view itself.
        /// </summary>
        public override string TableName { get { return "FENLADEX_SERVER_PAGES_V"; } }

        public override string TimeTravelTableName { get { return "FENLADEX_SERVER_PAGES_V"; } }

        /// <summary>
        /// Lower-case form of the SPE_ prefix that the view's own columns carry.
        /// </summary>
        public override string TableShortKey { get { return "spe"; } }

        public override string ApplicationPrefix { get { return "p"; } }

        /// <summary>
        /// All three write flags are false, marking the view as read-only through this collection.
        /// </summary>
        public override bool CanInsert { get { return false; } }
        public override bool CanUpdate { get { return false; } }
        public override bool CanDelete { get { return false; } }

        public override string Documentation { get { return ""; } }
        public override string Example { get { return ""; } }

        /// <summary>
        /// Both labels repeat the view name, since there is no separate display text.
        /// </summary>
        public override string LabelSingular { get { return "FENLADEX_SERVER_PAGES_V"; } }
        public override string LabelPlural { get { return "FENLADEX_SERVER_PAGES_V"; } }

        /// <summary>
        /// Reached as Current.spe_id and from there as Current["SPE_ID"], whichever instance the
        /// call is made on.
        /// </summary>
        public override EntityField PK { get { return Current.spe_id; } }

        /// <summary>
        /// SPE_NK is the natural-key field and the only entry of NK.
        /// </summary>
        public override EntityField NaturalKeyField { get { return Current.spe_nk; } }

        public override EntityField LabelField { get { return Current.spe_label; } }

        public override List<EntityField> NK { get { return Current.nk; } }

        public override List<EntityField> FreeFields { get { return Current.freeFields; } }

        /// <summary>
        /// The creation audit roles map onto SPE_DATE_CREATED, SPE_CREATED_IN, SPE_CREATED_BY,
        /// SPE_TRANSACTION_CREATED and SPE_SESSION_CREATED.
        /// </summary>
        public override EntityField AuditDateCreated { get { return Current.spe_date_created; } }

        public override EntityField AuditCreatedIn { get { return Current.spe_created_in; } }

        public override EntityField AuditCreatedBy { get { return Current.spe_created_by; } }

        public override EntityField AuditTransactionCreated { get { return Current.spe_transaction_created; } }

        public override EntityField AuditSessionCreated { get { return Current.spe_session_created; } }

        public override EntityField AuditDateLastUpdated { get { return Current.spe_date_last_updated; } }

        /// <summary>
        /// The "in" and "by" update roles read SPE_UPDATED_IN and SPE_UPDATED_BY, which have no
        /// "LAST" in their names, while the date role reads SPE_DATE_LAST_UPDATED.
        /// </summary>
        public override EntityField AuditLastUpdatedIn { get { return Current.spe_updated_in; } }

        public override EntityField AuditLastUpdatedBy { get { return Current.spe_updated_by; } }

        public override EntityField AuditTransactionLastUpdated { get { return Current.spe_transaction_updated; } }

        public override EntityField AuditSessionLastUpdated { get { return Current.spe_session_updated; } }

        /// <summary>
        /// The interface audit dates use the shortened INTRF spelling.
        /// </summary>
        public override EntityField AuditDateInterfaceCreated { get { return Current.spe_date_intrf_created; } }

        public override EntityField AuditDateInterfaceLastUpdated { get { return Current.spe_date_intrf_last_updated; } }

        public override EntityField AuditOrigSystemGroup { get { return Current.spe_orig_system_group; } }

        public override EntityField AuditOrigSystemReference { get { return Current.spe_orig_system_reference; } }

        /// <summary>
        /// SPE_COLUMN_TYPE begins with FreeColumnPrefix but is not one of the FreeFields entries.
        /// </summary>
        public override EntityField FreeColumnType { get { return Current.spe_column_type; } }

        /// <summary>
        /// A starts-with test on this prefix also matches SPE_COLUMN_TYPE, so the prefix alone does
        /// not single out the ten free columns.
        /// </summary>
        public override string FreeColumnPrefix { get { return "SPE_COLUMN"; } }

        /// <summary>
        /// Unlike the other overrides, this uses the instance's own field rather than Current's, so
        /// a value set on one instance is not visible through another.
        /// </summary>
        public override ReadOnlyCollection<EntityField> DefaultSelectFields
        {
            get { return defaultSelectFields; }
            protected set { defaultSelectFields = value; }
        }

        /// <summary>
        /// Each accessor looks up its column on Current by exact name, so a renamed column needs
        /// matching edits here and in the constructor list.
        /// </summary>
        public EntityField apn_code { get { return Current["APN_CODE"]; } }

        public EntityField apn_deployed_flag { get { return Current["APN_DEPLOYED_FLAG"]; } }

        public EntityField apn_id { get { return Current["APN_ID"]; } }

        public EntityField apn_name { get { return Current["APN_NAME"]; } }

        public EntityField apn_prefix { get { return Current["APN_PREFIX"]; } }

        /// <summary>
        /// The APN_ and MAN_ columns fill no role override.
        /// </summary>
        public EntityField man_apn_changes_allowed_flag { get { return Current["MAN_APN_CHANGES_ALLOWED_FLAG"]; } }

        public EntityField spe_code { get { return Current["SPE_CODE"]; } }

        /// <summary>
        /// SPE_COLUMN1 through SPE_COLUMN10 return the same field objects that the freeFields list
        /// holds.
        /// </summary>
        public EntityField spe_column1 { get { return Current["SPE_COLUMN1"]; } }

        public EntityField spe_column10 { get { return Current["SPE_COLUMN10"]; } }

        public EntityField spe_column2 { get { return Current["SPE_COLUMN2"]; } }

        public EntityField spe_column3 { get { return Current["SPE_COLUMN3"]; } }

        public EntityField spe_column4 { get { return Current["SPE_COLUMN4"]; } }

        public EntityField spe_column5 { get { return Current["SPE_COLUMN5"]; } }

        public EntityField spe_column6 { get { return Current["SPE_COLUMN6"]; } }

        public EntityField spe_column7 { get { return Current["SPE_COLUMN7"]; } }

        public EntityField spe_column8 { get { return Current["SPE_COLUMN8"]; } }

        public EntityField spe_column9 { get { return Current["SPE_COLUMN9"]; } }

        public EntityField spe_column_type { get { return Current["SPE_COLUMN_TYPE"]; } }

        public EntityField spe_created_by { get { return Current["SPE_CREATED_BY"]; } }

        public EntityField spe_created_in { get { return Current["SPE_CREATED_IN"]; } }

        public EntityField spe_date_created { get { return Current["SPE_DATE_CREATED"]; } }

        public EntityField spe_date_intrf_created { get { return Current["SPE_DATE_INTRF_CREATED"]; } }

        public EntityField spe_date_intrf_last_updated { get { return Current["SPE_DATE_INTRF_LAST_UPDATED"]; } }

        public EntityField spe_date_last_updated { get { return Current["SPE_DATE_LAST_UPDATED"]; } }

        /// <summary>
        /// SPE_DESCRIPTION, SPE_DOCUMENTATION and SPE_SPECIFICATION fill no role; the Documentation
        /// override returns no text of its own and does not read SPE_DOCUMENTATION.
        /// </summary>
        public EntityField spe_description { get { return Current["SPE_DESCRIPTION"]; } }

        public EntityField spe_documentation { get { return Current["SPE_DOCUMENTATION"]; } }

        public EntityField spe_id { get { return Current["SPE_ID"]; } }

        /// <summary>
        /// Backs the LabelField override.
        /// </summary>
        public EntityField spe_label { get { return Current["SPE_LABEL"]; } }

        public EntityField spe_nk { get { return Current["SPE_NK"]; } }

        public EntityField spe_orig_system_group { get { return Current["SPE_ORIG_SYSTEM_GROUP"]; } }

        public EntityField spe_orig_system_reference { get { return Current["SPE_ORIG_SYSTEM_REFERENCE"]; } }

        public EntityField spe_session_created { get { return Current["SPE_SESSION_CREATED"]; } }

        public EntityField spe_session_updated { get { return Current["SPE_SESSION_UPDATED"]; } }

        public EntityField spe_specification { get { return Current["SPE_SPECIFICATION"]; } }

        public EntityField spe_transaction_created { get { return Current["SPE_TRANSACTION_CREATED"]; } }

        public EntityField spe_transaction_updated { get { return Current["SPE_TRANSACTION_UPDATED"]; } }

        public EntityField spe_updated_by { get { return Current["SPE_UPDATED_BY"]; } }

        public EntityField spe_updated_in { get { return Current["SPE_UPDATED_IN"]; } }
    }
}
