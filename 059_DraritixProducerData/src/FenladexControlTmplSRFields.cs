/*
 * Describes the read-only view FENLADEX_CONTROL_TMPL_S_R to the shared entity layer. The
 * constructor registers one EntityField per column under its upper-case name and leaves the
 * natural-key and free-field lists empty. Overrides and named getters read through the lazily
 * created shared instance Current. Apart from the primary key ID and the creation date
 * DCT_DATE_CREATED, every role the layer asks for returns null: label, natural key, the other
 * audit columns and the free-column settings. Code that uses these roles has to expect null here.
 */
namespace Draritix.Producer.Data
{
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using Draritix.Data;

    /// <summary>
    /// Contains the fields of entity 'FenladexControlTmplSR' (view FENLADEX_CONTROL_TMPL_S_R), as its entity and factory use them.
    /// </summary>
    public class FenladexControlTmplSRFields : EntityFieldCollection
    {
        /// <summary>
        /// Backing store for Current; it is null until Current is first read.
        /// </summary>
        private static FenladexControlTmplSRFields current;

        /// <summary>
        /// Empty natural-key list. NK returns it rather than null, which matches NaturalKeyField
        /// being null.
        /// </summary>
        private readonly List<EntityField> nk;
        /// <summary>
        /// Empty free-field list; FreeColumnType and FreeColumnPrefix are null to match.
        /// </summary>
        private readonly List<EntityField> freeFields;
        /// <summary>
        /// Null until it is assigned through the protected setter of DefaultSelectFields, because
        /// the constructor leaves it unset.
        /// </summary>
        private ReadOnlyCollection<EntityField> defaultSelectFields;

        public FenladexControlTmplSRFields()
        {
            // Registers each column under its exact upper-case name. ID, CODE and a few others
            // carry no DCT_ prefix, although most columns do, matching TableShortKey "dct". The
            // named getters index by these same strings, so a rename must change both places.
            foreach (string column in new string[] { "ID", "CODE", "APN_REF_TABLE", "CONTENT_APPL_CODE", "DCT_AUTHOR_NAME", "DCT_CLASSIFICATIONS", "DCT_CLASSIFICATIONS_C", "DCT_COMMENT", "DCT_DATE_CREATED", "DCT_DATE_RECEIVED", "DCT_DATE_SAVE_UNTIL", "DCT_EMAIL_ADDRESS_FROM", "DCT_EMAIL_ADDRESS_TO", "DCT_FILE_CHECKSUM", "DCT_FILE_CONTENT", "DCT_FILE_CONTENT_BLOB", "DCT_FILE_NAME", "DCT_FILE_SIZE", "DCT_FILE_SIZE_C", "DCT_FILE_URL", "DCT_NUMBER_OF_CHARACTERS", "DCT_NUMBER_OF_PAGES", "DCT_NUMBER_OF_TOKENS", "DCT_NUMBER_OF_WORDS", "DCT_OCR_APPLIED_FLAG", "DCT_PHYSICAL_LOCATION", "DCT_PRINTABLE_FLAG", "DCT_PROPERTIES", "DCT_REF_NK", "DCT_REF_TABLE", "DCT_REF_TABLE_LABEL", "DCT_SEARCH", "DCT_STATUS", "DCT_THUMBNAIL", "DCT_TITLE", "DCT_TYPE", "DCT_UNIQUE_IDENTIFICATION", "DCT_VERSION_NUMBER", "LGE_CODE", "LGE_DESCRIPTION" })
            {
                this[column] = new EntityField(column);
            }

            // Both lists are created empty rather than left null, so NK and FreeFields return an
            // empty list.
            nk = new List<EntityField>();
            freeFields = new List<EntityField>();
        }

        /// <summary>
        /// The first read constructs the instance and stores it, and later reads return the stored
        /// object. The constructor is public, but the overrides and getters still read from this
        /// shared instance.
        /// </summary>
        public static FenladexControlTmplSRFields Current
        {
            get
            {
                if (current == null)
                {
                    current = new FenladexControlTmplSRFields();
                }

                return current;
            }
        }

        /// <summary>
        /// TimeTravelTableName repeats this same view name.
        /// </summary>
        public override string TableName { get { return "FENLADEX_CONTROL_TMPL_S_R"; } }

        public override string TimeTravelTableName { get { return "FENLADEX_CONTROL_TMPL_S_R"; } }

        public override string TableShortKey { get { return "dct"; } }

        public override string ApplicationPrefix { get { return "p"; } }

        /// <summary>
        /// All three flags are false, so the entity is declared read-only.
        /// </summary>
        public override bool CanInsert { get { return false; } }
        public override bool CanUpdate { get { return false; } }
        public override bool CanDelete { get { return false; } }

        public override string Documentation { get { return ""; } }
        public override string Example { get { return ""; } }

        public override string LabelSingular { get { return "FENLADEX_CONTROL_TMPL_S_R"; } }
        public override string LabelPlural { get { return "FENLADEX_CONTROL_TMPL_S_R"; } }

        /// <summary>
        /// The primary key is the unprefixed ID column, read through Current.
        /// </summary>
        public override EntityField PK { get { return Current.id; } }

        /// <summary>
        /// No natural-key field or label field is set, so both return null.
        /// </summary>
        public override EntityField NaturalKeyField { get { return null; } }

        public override EntityField LabelField { get { return null; } }

        public override List<EntityField> NK { get { return Current.nk; } }

        public override List<EntityField> FreeFields { get { return Current.freeFields; } }

        /// <summary>
        /// The creation date is the only audit role that is mapped; it points at DCT_DATE_CREATED,
        /// and each other audit role below returns null.
        /// </summary>
        public override EntityField AuditDateCreated { get { return Current.dct_date_created; } }

        public override EntityField AuditCreatedIn { get { return null; } }

        public override EntityField AuditCreatedBy { get { return null; } }

        public override EntityField AuditTransactionCreated { get { return null; } }

        public override EntityField AuditSessionCreated { get { return null; } }

        public override EntityField AuditDateLastUpdated { get { return null; } }

        public override EntityField AuditLastUpdatedIn { get { return null; } }

        public override EntityField AuditLastUpdatedBy { get { return null; } }

        public override EntityField AuditTransactionLastUpdated { get { return null; } }

        public override EntityField AuditSessionLastUpdated { get { return null; } }

        public override EntityField AuditDateInterfaceCreated { get { return null; } }

        public override EntityField AuditDateInterfaceLastUpdated { get { return null; } }

        public override EntityField AuditOrigSystemGroup { get { return null; } }

        public override EntityField AuditOrigSystemReference { get { return null; } }

        public override EntityField FreeColumnType { get { return null; } }

        /// <summary>
        /// This is null rather than a prefix string, because there are no free columns.
        /// </summary>
        public override string FreeColumnPrefix { get { return null; } }

        public override ReadOnlyCollection<EntityField> DefaultSelectFields
        {
            get { return defaultSelectFields; }
            protected set { defaultSelectFields = value; }
        }

        /// <summary>
        /// Each getter below indexes Current by the column's upper-case name and returns the field
        /// the constructor registered there.
        /// </summary>
        public EntityField id { get { return Current["ID"]; } }

        public EntityField code { get { return Current["CODE"]; } }

        public EntityField apn_ref_table { get { return Current["APN_REF_TABLE"]; } }

        public EntityField content_appl_code { get { return Current["CONTENT_APPL_CODE"]; } }

        public EntityField dct_author_name { get { return Current["DCT_AUTHOR_NAME"]; } }

        public EntityField dct_classifications { get { return Current["DCT_CLASSIFICATIONS"]; } }

        public EntityField dct_classifications_c { get { return Current["DCT_CLASSIFICATIONS_C"]; } }

        public EntityField dct_comment { get { return Current["DCT_COMMENT"]; } }

        /// <summary>
        /// This same field backs AuditDateCreated.
        /// </summary>
        public EntityField dct_date_created { get { return Current["DCT_DATE_CREATED"]; } }

        public EntityField dct_date_received { get { return Current["DCT_DATE_RECEIVED"]; } }

        public EntityField dct_date_save_until { get { return Current["DCT_DATE_SAVE_UNTIL"]; } }

        public EntityField dct_email_address_from { get { return Current["DCT_EMAIL_ADDRESS_FROM"]; } }

        public EntityField dct_email_address_to { get { return Current["DCT_EMAIL_ADDRESS_TO"]; } }

        public EntityField dct_file_checksum { get { return Current["DCT_FILE_CHECKSUM"]; } }

        public EntityField dct_file_content { get { return Current["DCT_FILE_CONTENT"]; } }

        public EntityField dct_file_content_blob { get { return Current["DCT_FILE_CONTENT_BLOB"]; } }

        public EntityField dct_file_name { get { return Current["DCT_FILE_NAME"]; } }

        public EntityField dct_file_size { get { return Current["DCT_FILE_SIZE"]; } }

        public EntityField dct_file_size_c { get { return Current["DCT_FILE_SIZE_C"]; } }

        public EntityField dct_file_url { get { return Current["DCT_FILE_URL"]; } }

        public EntityField dct_number_of_characters { get { return Current["DCT_NUMBER_OF_CHARACTERS"]; } }

        public EntityField dct_number_of_pages { get { return Current["DCT_NUMBER_OF_PAGES"]; } }

        public EntityField dct_number_of_tokens { get { return Current["DCT_NUMBER_OF_TOKENS"]; } }

        public EntityField dct_number_of_words { get { return Current["DCT_NUMBER_OF_WORDS"]; } }

        public EntityField dct_ocr_applied_flag { get { return Current["DCT_OCR_APPLIED_FLAG"]; } }

        public EntityField dct_physical_location { get { return Current["DCT_PHYSICAL_LOCATION"]; } }

        public EntityField dct_printable_flag { get { return Current["DCT_PRINTABLE_FLAG"]; } }

        public EntityField dct_properties { get { return Current["DCT_PROPERTIES"]; } }

        public EntityField dct_ref_nk { get { return Current["DCT_REF_NK"]; } }

        public EntityField dct_ref_table { get { return Current["DCT_REF_TABLE"]; } }

        public EntityField dct_ref_table_label { get { return Current["DCT_REF_TABLE_LABEL"]; } }

        public EntityField dct_search { get { return Current["DCT_SEARCH"]; } }

        public EntityField dct_status { get { return Current["DCT_STATUS"]; } }

        public EntityField dct_thumbnail { get { return Current["DCT_THUMBNAIL"]; } }

        public EntityField dct_title { get { return Current["DCT_TITLE"]; } }

        public EntityField dct_type { get { return Current["DCT_TYPE"]; } }

        public EntityField dct_unique_identification { get { return Current["DCT_UNIQUE_IDENTIFICATION"]; } }

        public EntityField dct_version_number { get { return Current["DCT_VERSION_NUMBER"]; } }

        public EntityField lge_code { get { return Current["LGE_CODE"]; } }

        public EntityField lge_description { get { return Current["LGE_DESCRIPTION"]; } }
    }
}
