/*
 * Describes the columns of the FENLADEX_DATASET_ROWS_V view to the data layer, marking which
 * column is the primary key, which is the natural key, which hold the audit trail and which ten
 * generic columns are free fields. The constructor stores one EntityField per column name and then
 * builds the natural-key and free-field lists from those stored fields. One shared instance is
 * created on first read of Current, and every typed accessor and key property answers from it.
 * FenladexDatasetRowsVRelations uses dst_id from here to join this view to FenladexDatasetsV.
 */
namespace Draritix.Producer.Data
{
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using Draritix.Data;

    /// <summary>
    /// Contains the fields of entity 'FenladexDatasetRowsV' (view FENLADEX_DATASET_ROWS_V), as its entity and factory use them.
    /// </summary>
    public class FenladexDatasetRowsVFields : EntityFieldCollection
    {
        /// <summary>
        /// The shared instance behind Current; it stays null until the first read and is then
        /// reused by every later read.
        /// </summary>
        private static FenladexDatasetRowsVFields current;

        /// <summary>
        /// Holds only the DRW_NK field. NK returns this list object itself, so an Add or Remove by
        /// any caller is seen by all callers.
        /// </summary>
        private readonly List<EntityField> nk;
        /// <summary>
        /// Holds the DRW_COLUMN1 to DRW_COLUMN10 fields, in the order the constructor builds them.
        /// </summary>
        private readonly List<EntityField> freeFields;
        /// <summary>
        /// Backs DefaultSelectFields. Nothing in this class assigns it, so it stays null until the
        /// protected setter is called.
        /// </summary>
        private ReadOnlyCollection<EntityField> defaultSelectFields;

        /// <summary>
        /// The constructor is public, so extra instances can be made, but their key, list and
        /// accessor properties still answer from Current, not from the new instance.
        /// </summary>
        public FenladexDatasetRowsVFields()
        {
            // The names are in ordinal string order, so DRW_COLUMN10 follows DRW_COLUMN1 and
            // DRW_PAYLOAD_COLUMN100 follows DRW_PAYLOAD_COLUMN10. Each name is the exact key that
            // its typed accessor reads back, so renaming a column means changing both strings
            // together.
            foreach (string column in new string[] { "APN_DST_CODE", "APN_DST_DEPLOYED_FLAG", "APN_DST_ID", "APN_DST_NAME", "APN_DST_PREFIX", "DRW_COLUMN1", "DRW_COLUMN10", "DRW_COLUMN2", "DRW_COLUMN3", "DRW_COLUMN4", "DRW_COLUMN5", "DRW_COLUMN6", "DRW_COLUMN7", "DRW_COLUMN8", "DRW_COLUMN9", "DRW_COLUMN_TYPE", "DRW_CREATED_BY", "DRW_CREATED_IN", "DRW_DATE_CREATED", "DRW_DATE_INTRF_CREATED", "DRW_DATE_INTRF_LAST_UPDATED", "DRW_DATE_LAST_UPDATED", "DRW_DOCUMENTATION", "DRW_ID", "DRW_NK", "DRW_ORIG_SYSTEM_GROUP", "DRW_ORIG_SYSTEM_REFERENCE", "DRW_PAYLOAD_COLUMN1", "DRW_PAYLOAD_COLUMN10", "DRW_PAYLOAD_COLUMN100", "DRW_PAYLOAD_COLUMN11", "DRW_PAYLOAD_COLUMN12", "DRW_PAYLOAD_COLUMN13", "DRW_PAYLOAD_COLUMN14", "DRW_PAYLOAD_COLUMN15", "DRW_PAYLOAD_COLUMN16", "DRW_PAYLOAD_COLUMN17", "DRW_PAYLOAD_COLUMN18", "DRW_PAYLOAD_COLUMN19", "DRW_PAYLOAD_COLUMN2", "DRW_PAYLOAD_COLUMN20", "DRW_PAYLOAD_COLUMN21", "DRW_PAYLOAD_COLUMN22", "DRW_PAYLOAD_COLUMN23", "DRW_PAYLOAD_COLUMN24", "DRW_PAYLOAD_COLUMN25", "DRW_PAYLOAD_COLUMN26", "DRW_PAYLOAD_COLUMN27", "DRW_PAYLOAD_COLUMN28", "DRW_PAYLOAD_COLUMN29", "DRW_PAYLOAD_COLUMN3", "DRW_PAYLOAD_COLUMN30", "DRW_PAYLOAD_COLUMN31", "DRW_PAYLOAD_COLUMN32", "DRW_PAYLOAD_COLUMN33", "DRW_PAYLOAD_COLUMN34", "DRW_PAYLOAD_COLUMN35", "DRW_PAYLOAD_COLUMN36", "DRW_PAYLOAD_COLUMN37", "DRW_PAYLOAD_COLUMN38", "DRW_PAYLOAD_COLUMN39", "DRW_PAYLOAD_COLUMN4", "DRW_PAYLOAD_COLUMN40", "DRW_PAYLOAD_COLUMN41", "DRW_PAYLOAD_COLUMN42", "DRW_PAYLOAD_COLUMN43", "DRW_PAYLOAD_COLUMN44", "DRW_PAYLOAD_COLUMN45", "DRW_PAYLOAD_COLUMN46", "DRW_PAYLOAD_COLUMN47", "DRW_PAYLOAD_COLUMN48", "DRW_PAYLOAD_COLUMN49", "DRW_PAYLOAD_COLUMN5", "DRW_PAYLOAD_COLUMN50", "DRW_PAYLOAD_COLUMN51", "DRW_PAYLOAD_COLUMN52", "DRW_PAYLOAD_COLUMN53", "DRW_PAYLOAD_COLUMN54", "DRW_PAYLOAD_COLUMN55", "DRW_PAYLOAD_COLUMN56", "DRW_PAYLOAD_COLUMN57", "DRW_PAYLOAD_COLUMN58", "DRW_PAYLOAD_COLUMN59", "DRW_PAYLOAD_COLUMN6", "DRW_PAYLOAD_COLUMN60", "DRW_PAYLOAD_COLUMN61", "DRW_PAYLOAD_COLUMN62", "DRW_PAYLOAD_COLUMN63", "DRW_PAYLOAD_COLUMN64", "DRW_PAYLOAD_COLUMN65", "DRW_PAYLOAD_COLUMN66", "DRW_PAYLOAD_COLUMN67", "DRW_PAYLOAD_COLUMN68", "DRW_PAYLOAD_COLUMN69", "DRW_PAYLOAD_COLUMN7", "DRW_PAYLOAD_COLUMN70", "DRW_PAYLOAD_COLUMN71", "DRW_PAYLOAD_COLUMN72", "DRW_PAYLOAD_COLUMN73", "DRW_PAYLOAD_COLUMN74", "DRW_PAYLOAD_COLUMN75", "DRW_PAYLOAD_COLUMN76", "DRW_PAYLOAD_COLUMN77", "DRW_PAYLOAD_COLUMN78", "DRW_PAYLOAD_COLUMN79", "DRW_PAYLOAD_COLUMN8", "DRW_PAYLOAD_COLUMN80", "DRW_PAYLOAD_COLUMN81", "DRW_PAYLOAD_COLUMN82", "DRW_PAYLOAD_COLUMN83", "DRW_PAYLOAD_COLUMN84", "DRW_PAYLOAD_COLUMN85", "DRW_PAYLOAD_COLUMN86", "DRW_PAYLOAD_COLUMN87", "DRW_PAYLOAD_COLUMN88", "DRW_PAYLOAD_COLUMN89", "DRW_PAYLOAD_COLUMN9", "DRW_PAYLOAD_COLUMN90", "DRW_PAYLOAD_COLUMN91", "DRW_PAYLOAD_COLUMN92", "DRW_PAYLOAD_COLUMN93", "DRW_PAYLOAD_COLUMN94", "DRW_PAYLOAD_COLUMN95", "DRW_PAYLOAD_COLUMN96", "DRW_PAYLOAD_COLUMN97", "DRW_PAYLOAD_COLUMN98", "DRW_PAYLOAD_COLUMN99", "DRW_PHASE", "DRW_SEQ", "DRW_SESSION_CREATED", "DRW_SESSION_UPDATED", "DRW_TRANSACTION_CREATED", "DRW_TRANSACTION_UPDATED", "DRW_UPDATED_BY", "DRW_UPDATED_IN", "DST_CODE", "DST_ID", "MAN_APN_CHANGES_ALLOWED_FLAG" })
            {
                // Each field is built from its column name alone; no type, size or nullability is
                // given here.
                this[column] = new EntityField(column);
            }

            // This runs after the loop because it reads this["DRW_NK"], which exists only once the
            // loop has stored it; freeFields depends on the same order. The natural key is this
            // single column, and NaturalKeyField returns the same column.
            nk = new List<EntityField>(new EntityField[] { this["DRW_NK"] });
            // The list follows the same string order as the loop, so FreeFields[0] is DRW_COLUMN1,
            // FreeFields[1] is DRW_COLUMN10 and FreeFields[2] is DRW_COLUMN2. A list index is
            // therefore not the column number. DRW_COLUMN_TYPE is left out even though its name
            // begins with DRW_COLUMN.
            freeFields = new List<EntityField>(new EntityField[] { this["DRW_COLUMN1"], this["DRW_COLUMN10"], this["DRW_COLUMN2"], this["DRW_COLUMN3"], this["DRW_COLUMN4"], this["DRW_COLUMN5"], this["DRW_COLUMN6"], this["DRW_COLUMN7"], this["DRW_COLUMN8"], this["DRW_COLUMN9"] });
        }

        public static FenladexDatasetRowsVFields Current
        {
            get
            {
                // The first read builds the instance and keeps it, so every later caller shares
                // the same field objects and lists.
                if (current == null)
                {
                    current = new FenladexDatasetRowsVFields();
                }

                return current;
            }
        }

        /// <summary>
        /// TableName and TimeTravelTableName both return the same view name.
        /// </summary>
        public override string TableName { get { return "FENLADEX_DATASET_ROWS_V"; } }

        public override string TimeTravelTableName { get { return "FENLADEX_DATASET_ROWS_V"; } }

        /// <summary>
        /// The short key matches the DRW_ prefix that most of the columns carry.
        /// </summary>
        public override string TableShortKey { get { return "drw"; } }

        public override string ApplicationPrefix { get { return "p"; } }

        /// <summary>
        /// All three flags are false, so the data layer treats the entity as read-only. The audit
        /// and free-column mappings below describe the view's columns but do not make it writable.
        /// </summary>
        public override bool CanInsert { get { return false; } }
        public override bool CanUpdate { get { return false; } }
        public override bool CanDelete { get { return false; } }

        public override string Documentation { get { return ""; } }
        public override string Example { get { return ""; } }

        /// <summary>
        /// Both labels are the view name. LabelField is null below, so no column gives a row its
        /// caption.
        /// </summary>
        public override string LabelSingular { get { return "FENLADEX_DATASET_ROWS_V"; } }
        public override string LabelPlural { get { return "FENLADEX_DATASET_ROWS_V"; } }

        /// <summary>
        /// The primary key is DRW_ID and the natural key is DRW_NK; they are two separate columns.
        /// </summary>
        public override EntityField PK { get { return Current.drw_id; } }

        public override EntityField NaturalKeyField { get { return Current.drw_nk; } }

        public override EntityField LabelField { get { return null; } }

        /// <summary>
        /// NK and FreeFields return Current's lists rather than this instance's, and they hand out
        /// the lists themselves rather than copies.
        /// </summary>
        public override List<EntityField> NK { get { return Current.nk; } }

        public override List<EntityField> FreeFields { get { return Current.freeFields; } }

        /// <summary>
        /// Each of the fourteen audit properties maps to a DRW_ column. Some names differ between
        /// the property and the column, so check the column before assuming it from the property
        /// name.
        /// </summary>
        public override EntityField AuditDateCreated { get { return Current.drw_date_created; } }

        public override EntityField AuditCreatedIn { get { return Current.drw_created_in; } }

        public override EntityField AuditCreatedBy { get { return Current.drw_created_by; } }

        public override EntityField AuditTransactionCreated { get { return Current.drw_transaction_created; } }

        public override EntityField AuditSessionCreated { get { return Current.drw_session_created; } }

        public override EntityField AuditDateLastUpdated { get { return Current.drw_date_last_updated; } }

        /// <summary>
        /// AuditLastUpdatedIn reads DRW_UPDATED_IN. Likewise, AuditTransactionLastUpdated and
        /// AuditSessionLastUpdated read the _UPDATED columns, not ones named LAST_UPDATED.
        /// </summary>
        public override EntityField AuditLastUpdatedIn { get { return Current.drw_updated_in; } }

        public override EntityField AuditLastUpdatedBy { get { return Current.drw_updated_by; } }

        public override EntityField AuditTransactionLastUpdated { get { return Current.drw_transaction_updated; } }

        public override EntityField AuditSessionLastUpdated { get { return Current.drw_session_updated; } }

        /// <summary>
        /// The Interface dates read the DRW_DATE_INTRF_ columns.
        /// </summary>
        public override EntityField AuditDateInterfaceCreated { get { return Current.drw_date_intrf_created; } }

        public override EntityField AuditDateInterfaceLastUpdated { get { return Current.drw_date_intrf_last_updated; } }

        /// <summary>
        /// The two origin columns are exposed only through these audit properties, besides their
        /// typed accessors.
        /// </summary>
        public override EntityField AuditOrigSystemGroup { get { return Current.drw_orig_system_group; } }

        public override EntityField AuditOrigSystemReference { get { return Current.drw_orig_system_reference; } }

        /// <summary>
        /// FreeColumnType is DRW_COLUMN_TYPE, which is the one column sharing the free prefix that
        /// is not in FreeFields.
        /// </summary>
        public override EntityField FreeColumnType { get { return Current.drw_column_type; } }

        /// <summary>
        /// The prefix matches DRW_COLUMN1 to DRW_COLUMN10 and DRW_COLUMN_TYPE. It does not match
        /// the payload columns, because PAYLOAD sits between DRW_ and COLUMN in their names.
        /// </summary>
        public override string FreeColumnPrefix { get { return "DRW_COLUMN"; } }

        public override ReadOnlyCollection<EntityField> DefaultSelectFields
        {
            get { return defaultSelectFields; }
            protected set { defaultSelectFields = value; }
        }

        /// <summary>
        /// Every accessor looks its column up on Current by the upper-case name stored in the
        /// constructor. Reading any accessor on any instance therefore creates Current first if
        /// nothing has read it yet.
        /// </summary>
        public EntityField apn_dst_code { get { return Current["APN_DST_CODE"]; } }

        public EntityField apn_dst_deployed_flag { get { return Current["APN_DST_DEPLOYED_FLAG"]; } }

        /// <summary>
        /// APN_DST_ID and DST_ID are separate columns. The relation to FenladexDatasetsV joins on
        /// DST_ID, not on this one.
        /// </summary>
        public EntityField apn_dst_id { get { return Current["APN_DST_ID"]; } }

        public EntityField apn_dst_name { get { return Current["APN_DST_NAME"]; } }

        public EntityField apn_dst_prefix { get { return Current["APN_DST_PREFIX"]; } }

        /// <summary>
        /// The free-column accessors run in the same string order as the free-field list, so
        /// drw_column10 comes before drw_column2.
        /// </summary>
        public EntityField drw_column1 { get { return Current["DRW_COLUMN1"]; } }

        public EntityField drw_column10 { get { return Current["DRW_COLUMN10"]; } }

        public EntityField drw_column2 { get { return Current["DRW_COLUMN2"]; } }

        public EntityField drw_column3 { get { return Current["DRW_COLUMN3"]; } }

        public EntityField drw_column4 { get { return Current["DRW_COLUMN4"]; } }

        public EntityField drw_column5 { get { return Current["DRW_COLUMN5"]; } }

        public EntityField drw_column6 { get { return Current["DRW_COLUMN6"]; } }

        public EntityField drw_column7 { get { return Current["DRW_COLUMN7"]; } }

        public EntityField drw_column8 { get { return Current["DRW_COLUMN8"]; } }

        public EntityField drw_column9 { get { return Current["DRW_COLUMN9"]; } }

        /// <summary>
        /// FreeColumnType returns this field.
        /// </summary>
        public EntityField drw_column_type { get { return Current["DRW_COLUMN_TYPE"]; } }

        public EntityField drw_created_by { get { return Current["DRW_CREATED_BY"]; } }

        public EntityField drw_created_in { get { return Current["DRW_CREATED_IN"]; } }

        public EntityField drw_date_created { get { return Current["DRW_DATE_CREATED"]; } }

        public EntityField drw_date_intrf_created { get { return Current["DRW_DATE_INTRF_CREATED"]; } }

        public EntityField drw_date_intrf_last_updated { get { return Current["DRW_DATE_INTRF_LAST_UPDATED"]; } }

        public EntityField drw_date_last_updated { get { return Current["DRW_DATE_LAST_UPDATED"]; } }

        public EntityField drw_documentation { get { return Current["DRW_DOCUMENTATION"]; } }

        /// <summary>
        /// PK returns this field.
        /// </summary>
        public EntityField drw_id { get { return Current["DRW_ID"]; } }

        /// <summary>
        /// NaturalKeyField and the single entry of the NK list both resolve to this field.
        /// </summary>
        public EntityField drw_nk { get { return Current["DRW_NK"]; } }

        public EntityField drw_orig_system_group { get { return Current["DRW_ORIG_SYSTEM_GROUP"]; } }

        public EntityField drw_orig_system_reference { get { return Current["DRW_ORIG_SYSTEM_REFERENCE"]; } }

        /// <summary>
        /// The payload accessors cover DRW_PAYLOAD_COLUMN1 to DRW_PAYLOAD_COLUMN100. Unlike
        /// DRW_COLUMN1 to DRW_COLUMN10, none of them is in FreeFields, so code reaches each one
        /// only by its name or accessor.
        /// </summary>
        public EntityField drw_payload_column1 { get { return Current["DRW_PAYLOAD_COLUMN1"]; } }

        public EntityField drw_payload_column10 { get { return Current["DRW_PAYLOAD_COLUMN10"]; } }

        /// <summary>
        /// Column 100 sits between 10 and 11 because the accessors follow the string sort of the
        /// names.
        /// </summary>
        public EntityField drw_payload_column100 { get { return Current["DRW_PAYLOAD_COLUMN100"]; } }

        public EntityField drw_payload_column11 { get { return Current["DRW_PAYLOAD_COLUMN11"]; } }

        public EntityField drw_payload_column12 { get { return Current["DRW_PAYLOAD_COLUMN12"]; } }

        public EntityField drw_payload_column13 { get { return Current["DRW_PAYLOAD_COLUMN13"]; } }

        public EntityField drw_payload_column14 { get { return Current["DRW_PAYLOAD_COLUMN14"]; } }

        public EntityField drw_payload_column15 { get { return Current["DRW_PAYLOAD_COLUMN15"]; } }

        public EntityField drw_payload_column16 { get { return Current["DRW_PAYLOAD_COLUMN16"]; } }

        public EntityField drw_payload_column17 { get { return Current["DRW_PAYLOAD_COLUMN17"]; } }

        public EntityField drw_payload_column18 { get { return Current["DRW_PAYLOAD_COLUMN18"]; } }

        public EntityField drw_payload_column19 { get { return Current["DRW_PAYLOAD_COLUMN19"]; } }

        public EntityField drw_payload_column2 { get { return Current["DRW_PAYLOAD_COLUMN2"]; } }

        public EntityField drw_payload_column20 { get { return Current["DRW_PAYLOAD_COLUMN20"]; } }

        public EntityField drw_payload_column21 { get { return Current["DRW_PAYLOAD_COLUMN21"]; } }

        public EntityField drw_payload_column22 { get { return Current["DRW_PAYLOAD_COLUMN22"]; } }

        public EntityField drw_payload_column23 { get { return Current["DRW_PAYLOAD_COLUMN23"]; } }

        public EntityField drw_payload_column24 { get { return Current["DRW_PAYLOAD_COLUMN24"]; } }

        public EntityField drw_payload_column25 { get { return Current["DRW_PAYLOAD_COLUMN25"]; } }

        public EntityField drw_payload_column26 { get { return Current["DRW_PAYLOAD_COLUMN26"]; } }

        public EntityField drw_payload_column27 { get { return Current["DRW_PAYLOAD_COLUMN27"]; } }

        public EntityField drw_payload_column28 { get { return Current["DRW_PAYLOAD_COLUMN28"]; } }

        public EntityField drw_payload_column29 { get { return Current["DRW_PAYLOAD_COLUMN29"]; } }

        /// <summary>
        /// In the same way, column 3 comes after 29, and each single-digit column is followed by
        /// its two-digit run.
        /// </summary>
        public EntityField drw_payload_column3 { get { return Current["DRW_PAYLOAD_COLUMN3"]; } }

        public EntityField drw_payload_column30 { get { return Current["DRW_PAYLOAD_COLUMN30"]; } }

        public EntityField drw_payload_column31 { get { return Current["DRW_PAYLOAD_COLUMN31"]; } }

        public EntityField drw_payload_column32 { get { return Current["DRW_PAYLOAD_COLUMN32"]; } }

        public EntityField drw_payload_column33 { get { return Current["DRW_PAYLOAD_COLUMN33"]; } }

        public EntityField drw_payload_column34 { get { return Current["DRW_PAYLOAD_COLUMN34"]; } }

        public EntityField drw_payload_column35 { get { return Current["DRW_PAYLOAD_COLUMN35"]; } }

        public EntityField drw_payload_column36 { get { return Current["DRW_PAYLOAD_COLUMN36"]; } }

        public EntityField drw_payload_column37 { get { return Current["DRW_PAYLOAD_COLUMN37"]; } }

        public EntityField drw_payload_column38 { get { return Current["DRW_PAYLOAD_COLUMN38"]; } }

        public EntityField drw_payload_column39 { get { return Current["DRW_PAYLOAD_COLUMN39"]; } }

        public EntityField drw_payload_column4 { get { return Current["DRW_PAYLOAD_COLUMN4"]; } }

        public EntityField drw_payload_column40 { get { return Current["DRW_PAYLOAD_COLUMN40"]; } }

        public EntityField drw_payload_column41 { get { return Current["DRW_PAYLOAD_COLUMN41"]; } }

        public EntityField drw_payload_column42 { get { return Current["DRW_PAYLOAD_COLUMN42"]; } }

        public EntityField drw_payload_column43 { get { return Current["DRW_PAYLOAD_COLUMN43"]; } }

        public EntityField drw_payload_column44 { get { return Current["DRW_PAYLOAD_COLUMN44"]; } }

        public EntityField drw_payload_column45 { get { return Current["DRW_PAYLOAD_COLUMN45"]; } }

        public EntityField drw_payload_column46 { get { return Current["DRW_PAYLOAD_COLUMN46"]; } }

        public EntityField drw_payload_column47 { get { return Current["DRW_PAYLOAD_COLUMN47"]; } }

        public EntityField drw_payload_column48 { get { return Current["DRW_PAYLOAD_COLUMN48"]; } }

        public EntityField drw_payload_column49 { get { return Current["DRW_PAYLOAD_COLUMN49"]; } }

        public EntityField drw_payload_column5 { get { return Current["DRW_PAYLOAD_COLUMN5"]; } }

        public EntityField drw_payload_column50 { get { return Current["DRW_PAYLOAD_COLUMN50"]; } }

        public EntityField drw_payload_column51 { get { return Current["DRW_PAYLOAD_COLUMN51"]; } }

        public EntityField drw_payload_column52 { get { return Current["DRW_PAYLOAD_COLUMN52"]; } }

        public EntityField drw_payload_column53 { get { return Current["DRW_PAYLOAD_COLUMN53"]; } }

        public EntityField drw_payload_column54 { get { return Current["DRW_PAYLOAD_COLUMN54"]; } }

        public EntityField drw_payload_column55 { get { return Current["DRW_PAYLOAD_COLUMN55"]; } }

        public EntityField drw_payload_column56 { get { return Current["DRW_PAYLOAD_COLUMN56"]; } }

        public EntityField drw_payload_column57 { get { return Current["DRW_PAYLOAD_COLUMN57"]; } }

        public EntityField drw_payload_column58 { get { return Current["DRW_PAYLOAD_COLUMN58"]; } }

        public EntityField drw_payload_column59 { get { return Current["DRW_PAYLOAD_COLUMN59"]; } }

        public EntityField drw_payload_column6 { get { return Current["DRW_PAYLOAD_COLUMN6"]; } }

        public EntityField drw_payload_column60 { get { return Current["DRW_PAYLOAD_COLUMN60"]; } }

        public EntityField drw_payload_column61 { get { return Current["DRW_PAYLOAD_COLUMN61"]; } }

        public EntityField drw_payload_column62 { get { return Current["DRW_PAYLOAD_COLUMN62"]; } }

        public EntityField drw_payload_column63 { get { return Current["DRW_PAYLOAD_COLUMN63"]; } }

        public EntityField drw_payload_column64 { get { return Current["DRW_PAYLOAD_COLUMN64"]; } }

        public EntityField drw_payload_column65 { get { return Current["DRW_PAYLOAD_COLUMN65"]; } }

        public EntityField drw_payload_column66 { get { return Current["DRW_PAYLOAD_COLUMN66"]; } }

        public EntityField drw_payload_column67 { get { return Current["DRW_PAYLOAD_COLUMN67"]; } }

        public EntityField drw_payload_column68 { get { return Current["DRW_PAYLOAD_COLUMN68"]; } }

        public EntityField drw_payload_column69 { get { return Current["DRW_PAYLOAD_COLUMN69"]; } }

        public EntityField drw_payload_column7 { get { return Current["DRW_PAYLOAD_COLUMN7"]; } }

        public EntityField drw_payload_column70 { get { return Current["DRW_PAYLOAD_COLUMN70"]; } }

        public EntityField drw_payload_column71 { get { return Current["DRW_PAYLOAD_COLUMN71"]; } }

        public EntityField drw_payload_column72 { get { return Current["DRW_PAYLOAD_COLUMN72"]; } }

        public EntityField drw_payload_column73 { get { return Current["DRW_PAYLOAD_COLUMN73"]; } }

        public EntityField drw_payload_column74 { get { return Current["DRW_PAYLOAD_COLUMN74"]; } }

        public EntityField drw_payload_column75 { get { return Current["DRW_PAYLOAD_COLUMN75"]; } }

        public EntityField drw_payload_column76 { get { return Current["DRW_PAYLOAD_COLUMN76"]; } }

        public EntityField drw_payload_column77 { get { return Current["DRW_PAYLOAD_COLUMN77"]; } }

        public EntityField drw_payload_column78 { get { return Current["DRW_PAYLOAD_COLUMN78"]; } }

        public EntityField drw_payload_column79 { get { return Current["DRW_PAYLOAD_COLUMN79"]; } }

        public EntityField drw_payload_column8 { get { return Current["DRW_PAYLOAD_COLUMN8"]; } }

        public EntityField drw_payload_column80 { get { return Current["DRW_PAYLOAD_COLUMN80"]; } }

        public EntityField drw_payload_column81 { get { return Current["DRW_PAYLOAD_COLUMN81"]; } }

        public EntityField drw_payload_column82 { get { return Current["DRW_PAYLOAD_COLUMN82"]; } }

        public EntityField drw_payload_column83 { get { return Current["DRW_PAYLOAD_COLUMN83"]; } }

        public EntityField drw_payload_column84 { get { return Current["DRW_PAYLOAD_COLUMN84"]; } }

        public EntityField drw_payload_column85 { get { return Current["DRW_PAYLOAD_COLUMN85"]; } }

        public EntityField drw_payload_column86 { get { return Current["DRW_PAYLOAD_COLUMN86"]; } }

        public EntityField drw_payload_column87 { get { return Current["DRW_PAYLOAD_COLUMN87"]; } }

        public EntityField drw_payload_column88 { get { return Current["DRW_PAYLOAD_COLUMN88"]; } }

        public EntityField drw_payload_column89 { get { return Current["DRW_PAYLOAD_COLUMN89"]; } }

        /// <summary>
        /// Column 9 comes after 89 and before 90, which is the last place the string order breaks
        /// from the numeric one.
        /// </summary>
        public EntityField drw_payload_column9 { get { return Current["DRW_PAYLOAD_COLUMN9"]; } }

        public EntityField drw_payload_column90 { get { return Current["DRW_PAYLOAD_COLUMN90"]; } }

        public EntityField drw_payload_column91 { get { return Current["DRW_PAYLOAD_COLUMN91"]; } }

        public EntityField drw_payload_column92 { get { return Current["DRW_PAYLOAD_COLUMN92"]; } }

        public EntityField drw_payload_column93 { get { return Current["DRW_PAYLOAD_COLUMN93"]; } }

        public EntityField drw_payload_column94 { get { return Current["DRW_PAYLOAD_COLUMN94"]; } }

        public EntityField drw_payload_column95 { get { return Current["DRW_PAYLOAD_COLUMN95"]; } }

        public EntityField drw_payload_column96 { get { return Current["DRW_PAYLOAD_COLUMN96"]; } }

        public EntityField drw_payload_column97 { get { return Current["DRW_PAYLOAD_COLUMN97"]; } }

        public EntityField drw_payload_column98 { get { return Current["DRW_PAYLOAD_COLUMN98"]; } }

        /// <summary>
        /// Column 99 ends the payload run. In total the run has one hundred accessors, one per
        /// payload column stored by the constructor.
        /// </summary>
        public EntityField drw_payload_column99 { get { return Current["DRW_PAYLOAD_COLUMN99"]; } }

        /// <summary>
        /// DRW_PHASE and DRW_SEQ are plain columns here; neither is used as a key, label, audit or
        /// free field.
        /// </summary>
        public EntityField drw_phase { get { return Current["DRW_PHASE"]; } }

        public EntityField drw_seq { get { return Current["DRW_SEQ"]; } }

        /// <summary>
        /// The session and transaction columns are reached both through these accessors and through
        /// the audit properties above.
        /// </summary>
        public EntityField drw_session_created { get { return Current["DRW_SESSION_CREATED"]; } }

        public EntityField drw_session_updated { get { return Current["DRW_SESSION_UPDATED"]; } }

        public EntityField drw_transaction_created { get { return Current["DRW_TRANSACTION_CREATED"]; } }

        public EntityField drw_transaction_updated { get { return Current["DRW_TRANSACTION_UPDATED"]; } }

        public EntityField drw_updated_by { get { return Current["DRW_UPDATED_BY"]; } }

        public EntityField drw_updated_in { get { return Current["DRW_UPDATED_IN"]; } }

        /// <summary>
        /// DST_CODE and DST_ID sort after the DRW_ columns.
        /// </summary>
        public EntityField dst_code { get { return Current["DST_CODE"]; } }

        /// <summary>
        /// FenladexDatasetRowsVRelations pairs this field with
        /// FenladexDatasetsVFields.Current.dst_id for its single relation, so renaming DST_ID here
        /// also breaks that join.
        /// </summary>
        public EntityField dst_id { get { return Current["DST_ID"]; } }

        /// <summary>
        /// The MAN_ column sorts last because it is the only one without an APN_, DRW_ or DST_
        /// prefix.
        /// </summary>
        public EntityField man_apn_changes_allowed_flag { get { return Current["MAN_APN_CHANGES_ALLOWED_FLAG"]; } }
    }
}
