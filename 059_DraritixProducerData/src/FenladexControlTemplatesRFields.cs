/*
 * Describes the CONTROL_TEMPLATES table to the data layer as one shared instance of an
 * EntityFieldCollection subclass. The instance is created on the first read of Current. It
 * supplies the table name, the short key, the prefixes, the insert, update and delete flags, and a
 * lookup property for each column. The key field, the natural key list, the free field list and
 * every column property read through Current, so they always give the shared instance's values,
 * whichever reference a caller holds. The label, icon, free column type and every audit role
 * return null, so this collection names no field for them.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Draritix.Data;

// ReSharper disable SuggestUseVarKeywordEvident
// ReSharper disable UseArrayCreationExpression
// ReSharper disable UseObjectOrCollectionInitializer
// ReSharper disable CollectionNeverUpdated.Local

namespace Draritix.Producer.Data {
    /// <summary>
    /// Only metadata overrides live here; any per-object state (pk, _nk, _freeFields,
    /// defaultSelectFields) belongs to the one object that current holds.
    /// </summary>
    public class FenladexControlTemplatesRFields: EntityFieldCollection {
        /// <summary>
        /// Lazy singleton accessor: the first read finds current null and runs the private
        /// constructor, and every later read returns that same object. The constructor is private,
        /// so within this class this getter is the only place an instance is created.
        /// </summary>
        public static FenladexControlTemplatesRFields Current {

            get {
                if (current == null) {
                    // Force also filling of 'current' when this runs Class Constructor
                    current = new FenladexControlTemplatesRFields();
                }

                return current;
            }
        }
    
        /// <summary>
        /// The literal "apn" is repeated in FreeColumnPrefix and is separate from it, so changing
        /// one prefix leaves the other as it was.
        /// </summary>
        public override string ApplicationPrefix {
            get {
                return "apn";
            }
        }
    
        /// <summary>
        /// Insert, update and delete all return true, so rows of this table may be created, changed
        /// and removed through this collection.
        /// </summary>
        public override Boolean CanInsert {
            get {
                return true;
            }
        }
    
        public override Boolean CanUpdate {
            get {
                return true;
            }
        }
    
        public override Boolean CanDelete {
            get {
                return true;
            }
        }
    
        /// <summary>
        /// Reads pk from Current rather than from this, so the result is the shared instance's
        /// field even when called on another reference.
        /// </summary>
        public override EntityField PK {
            get {
                return Current.pk;
            }
        }
    
        /// <summary>
        /// Goes through the code property, which looks up "CODE" with the indexer on Current, so it
        /// returns the same EntityField that code returns.
        /// </summary>
        public override EntityField NaturalKeyField {
            get {
                return Current.code;
            }
        }
    
        /// <summary>
        /// Returning null for the label and icon roles means no column of this table is named for
        /// them.
        /// </summary>
        public override EntityField LabelField {
            get {
                return null;
            }
        }
    
        public override EntityField IconField {
            get {
                return null;
            }
        }
    
        /// <summary>
        /// Returns the list object held by the shared instance itself, not a copy, so a caller that
        /// adds to or removes from it changes it for every user; FreeFields below does the same
        /// with _freeFields.
        /// </summary>
        public override List<EntityField> NK {
            get {
                return Current._nk;
            }
        }
    
        public override List<EntityField> FreeFields {
            get {
                return Current._freeFields;
            }
        }
    
        /// <summary>
        /// From here to AuditDateInterfaceLastUpdated, and for FreeColumnType and both
        /// AuditOrigSystem properties, each getter returns null, so none of these audit roles is
        /// bound to a column of this table.
        /// </summary>
        public override EntityField AuditDateCreated {
            get {
                return null;
            }
        }
    
        public override EntityField AuditCreatedIn {
            get {
                return null;
            }
        }
    
        public override EntityField AuditCreatedBy {
            get {
                return null;
            }
        }
    
        public override EntityField AuditTransactionCreated {
            get {
                return null;
            }
        }
    
        public override EntityField AuditSessionCreated {
            get {
                return null;
            }
        }
    
        public override EntityField AuditDateLastUpdated {
            get {
                return null;
            }
        }
    
        public override EntityField AuditLastUpdatedIn {
            get {
                return null;
            }
        }
    
        public override EntityField AuditLastUpdatedBy {
            get {
                return null;
            }
        }
    
        public override EntityField AuditTransactionLastUpdated {
            get {
                return null;
            }
        }
    
        public override EntityField AuditSessionLastUpdated {
            get {
                return null;
            }
        }
    
        public override EntityField AuditDateInterfaceCreated {
            get {
                return null;
            }
        }
    
        public override EntityField AuditDateInterfaceLastUpdated {
            get {
                return null;
            }
        }
    
        public override EntityField FreeColumnType {
            get {
                return null;
            }
        }
    
        /// <summary>
        /// Same "apn" value as ApplicationPrefix, kept as its own literal.
        /// </summary>
        public override String FreeColumnPrefix {
            get {
                return "apn";
            }
        }
    
        public override EntityField AuditOrigSystemGroup {
            get {
                return null;
            }
        }
    
        public override EntityField AuditOrigSystemReference {
            get {
                return null;
            }
        }
    
        /// <summary>
        /// TableName and TimeTravelTableName both return "CONTROL_TEMPLATES" as separate literals,
        /// so renaming the table means changing both.
        /// </summary>
        public override String TableName {
            get {
                return "CONTROL_TEMPLATES";
            }
        }
    
        /// <summary>
        /// "apnm" is a separate value from the "apn" prefix; the two are not derived from each
        /// other.
        /// </summary>
        public override String TableShortKey {
            get {
                return "apnm";
            }
        }

        public override String TimeTravelTableName {
            get {
                return "CONTROL_TEMPLATES";
            }
        }

        /// <summary>
        /// Unlike PK, NK and FreeFields, this returns the backing field of this instance and not of
        /// Current. It is filled only through the protected setter, which nothing in this class
        /// calls.
        /// </summary>
        public override ReadOnlyCollection<EntityField> DefaultSelectFields {
            get {
                return defaultSelectFields;
            }

            protected set {
                defaultSelectFields = value;
            }
        }

        /// <summary>
        /// Documentation, Example and the two labels are fixed descriptive strings; none of them is
        /// computed from the fields.
        /// </summary>
        public override System.String Documentation {
            get {
                return "To identify Draritix Control templates.";
            }
        }

        public override System.String Example {
            get {
                return "1666894";
            }
        }

        public override System.String LabelSingular {
            get {
                return "control template";
            }
        }

        public override System.String LabelPlural {
            get {
                return "templates";
            }
        }
    
        /// <summary>
        /// Backing value for PK. It is read only on the shared instance, through Current.pk.
        /// </summary>
        private EntityField pk;
    
        /// <summary>
        /// Natural key list that NK hands out by reference from the shared instance.
        /// </summary>
        private List<EntityField> _nk;
    
        /// <summary>
        /// Free field list that FreeFields hands out by reference from the shared instance.
        /// </summary>
        private List<EntityField> _freeFields;
    
        /// <summary>
        /// Holds the single shared instance. It stays null until Current is first read, and after
        /// that Current keeps returning it.
        /// </summary>
        private static FenladexControlTemplatesRFields current;

        /// <summary>
        /// Backing store for DefaultSelectFields, set only through its protected setter.
        /// </summary>
        private ReadOnlyCollection<EntityField> defaultSelectFields;
    
        #region Fields
        /// <summary>
        /// Each property in this region asks the indexer on Current for the column with the same
        /// name in upper case. For example, lge_code looks up "LGE_CODE". A key string that no
        /// longer matches the column name would break that one property, while the others are
        /// unaffected.
        /// </summary>
        public EntityField apn_ref_table {
            get {
                return Current["APN_REF_TABLE"]; // attribute application prefix + physical
            }
        }
    
        /// <summary>
        /// Besides serving as a plain column accessor, this is what NaturalKeyField returns, so
        /// renaming it or changing its key string also changes the natural key.
        /// </summary>
        public EntityField code {
            get {
                return Current["CODE"]; // natural attribute
            }
        }
    
        public EntityField content_appl_code {
            get {
                return Current["CONTENT_APPL_CODE"]; // natural attribute
            }
        }
    
        public EntityField dct_author_name {
            get {
                return Current["DCT_AUTHOR_NAME"]; // attribute application prefix + physical
            }
        }
    
        public EntityField dct_classifications {
            get {
                return Current["DCT_CLASSIFICATIONS"]; // attribute application prefix + physical
            }
        }
    
        public EntityField dct_classifications_c {
            get {
                return Current["DCT_CLASSIFICATIONS_C"]; // attribute application prefix + physical
            }
        }
    
        public EntityField dct_comment {
            get {
                return Current["DCT_COMMENT"]; // attribute application prefix + physical
            }
        }
    
        public EntityField dct_date_created {
            get {
                return Current["DCT_DATE_CREATED"]; // attribute application prefix + physical
            }
        }
    
        public EntityField dct_date_received {
            get {
                return Current["DCT_DATE_RECEIVED"]; // attribute application prefix + physical
            }
        }
    
        public EntityField dct_date_save_until {
            get {
                return Current["DCT_DATE_SAVE_UNTIL"]; // attribute application prefix + physical
            }
        }
    
        public EntityField dct_email_address_from {
            get {
                return Current["DCT_EMAIL_ADDRESS_FROM"]; // attribute application prefix + physical
            }
        }
    
        public EntityField dct_email_address_to {
            get {
                return Current["DCT_EMAIL_ADDRESS_TO"]; // attribute application prefix + physical
            }
        }
    
        public EntityField dct_file_checksum {
            get {
                return Current["DCT_FILE_CHECKSUM"]; // attribute application prefix + physical
            }
        }
    
        public EntityField dct_file_content {
            get {
                return Current["DCT_FILE_CONTENT"]; // attribute application prefix + physical
            }
        }
    
        public EntityField dct_file_content_blob {
            get {
                return Current["DCT_FILE_CONTENT_BLOB"]; // attribute application prefix + physical
            }
        }
    
        public EntityField dct_file_name {
            get {
                return Current["DCT_FILE_NAME"]; // attribute application prefix + physical
            }
        }
    
        public EntityField dct_file_size {
            get {
                return Current["DCT_FILE_SIZE"]; // attribute application prefix + physical
            }
        }
    
        public EntityField dct_file_size_c {
            get {
                return Current["DCT_FILE_SIZE_C"]; // attribute application prefix + physical
            }
        }
    
        public EntityField dct_file_url {
            get {
                return Current["DCT_FILE_URL"]; // attribute application prefix + physical
            }
        }
    
        public EntityField dct_number_of_characters {
            get {
                return Current["DCT_NUMBER_OF_CHARACTERS"]; // attribute application prefix + physical
            }
        }
    
        public EntityField dct_number_of_pages {
            get {
                return Current["DCT_NUMBER_OF_PAGES"]; // attribute application prefix + physical
            }
        }
    
        public EntityField dct_number_of_tokens {
            get {
                return Current["DCT_NUMBER_OF_TOKENS"]; // attribute application prefix + physical
            }
        }
    
        public EntityField dct_number_of_words {
            get {
                return Current["DCT_NUMBER_OF_WORDS"]; // attribute application prefix + physical
            }
        }
    
        public EntityField dct_ocr_applied_flag {
            get {
                return Current["DCT_OCR_APPLIED_FLAG"]; // attribute application prefix + physical
            }
        }
    
        public EntityField dct_physical_location {
            get {
                return Current["DCT_PHYSICAL_LOCATION"]; // attribute application prefix + physical
            }
        }
    
        public EntityField dct_printable_flag {
            get {
                return Current["DCT_PRINTABLE_FLAG"]; // attribute application prefix + physical
            }
        }
    
        public EntityField dct_properties {
            get {
                return Current["DCT_PROPERTIES"]; // attribute application prefix + physical
            }
        }
    
        public EntityField dct_ref_nk {
            get {
                return Current["DCT_REF_NK"]; // attribute application prefix + physical
            }
        }
    
        public EntityField dct_ref_table {
            get {
                return Current["DCT_REF_TABLE"]; // attribute application prefix + physical
            }
        }
    
        public EntityField dct_ref_table_label {
            get {
                return Current["DCT_REF_TABLE_LABEL"]; // attribute application prefix + physical
            }
        }
    
        public EntityField dct_search {
            get {
                return Current["DCT_SEARCH"]; // attribute application prefix + physical
            }
        }
    
        public EntityField dct_status {
            get {
                return Current["DCT_STATUS"]; // attribute application prefix + physical
            }
        }
    
        public EntityField dct_thumbnail {
            get {
                return Current["DCT_THUMBNAIL"]; // attribute application prefix + physical
            }
        }
    
        public EntityField dct_title {
            get {
                return Current["DCT_TITLE"]; // attribute application prefix + physical
            }
        }
    
        public EntityField dct_type {
            get {
                return Current["DCT_TYPE"]; // attribute application prefix + physical
            }
        }
    
        public EntityField dct_unique_identification {
            get {
                return Current["DCT_UNIQUE_IDENTIFICATION"]; // attribute application prefix + physical
            }
        }
    
        public EntityField dct_version_number {
            get {
                return Current["DCT_VERSION_NUMBER"]; // attribute application prefix + physical
            }
        }
    
        /// <summary>
        /// "ID" is looked up like any other column; nothing in this class links it to pk or PK.
        /// </summary>
        public EntityField id {
            get {
                return Current["ID"]; // attribute application prefix + physical
            }
        }
    
        public EntityField lge_code {
            get {
                return Current["LGE_CODE"]; // attribute application prefix + physical
            }
        }
    
        public EntityField lge_description {
            get {
                return Current["LGE_DESCRIPTION"]; // attribute application prefix + physical
            }
        }
    
        #endregion
    
        /// <summary>
        /// Private, so outside code cannot create a second instance and must go through Current. It
        /// adds nothing beyond the base constructor.
        /// </summary>
        private FenladexControlTemplatesRFields() : base() {
        }
    }
}
