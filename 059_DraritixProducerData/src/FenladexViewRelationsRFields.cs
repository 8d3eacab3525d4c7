/*
 * Describes the columns of the FENLADEX_VIEW_RELATIONS_V table as one shared field catalog. A
 * private constructor registers 42 EntityField entries in the base collection under their column
 * names. Each entry carries a data type, optional length limits, nullable or mandatory status, the
 * value used when a record is not loaded and the value a new record starts with. The constructor
 * then exposes all 42, in registration order, as DefaultSelectFields. The only instance is built
 * lazily by Current, and the key and field-list overrides read their state through Current rather
 * than through the receiving instance. Insert, update and delete are all reported as not allowed,
 * and every audit and free-column hook returns null, so the class supplies only the column set,
 * table names and display text.
 */
namespace Draritix.Producer.Data
{
	using System;
	using System.Collections.Generic;
    using System.Collections.ObjectModel;
	using Draritix.Data;
	
    
    /// <summary>
    /// Field catalog for the view-relation rows. Apart from the three key members below, all of its
    /// state lives in the base collection that the constructor fills.
    /// </summary>
    public class FenladexViewRelationsRFields: EntityFieldCollection
    {
        /// <summary>
        /// Backs PK, which reads it from the Current instance rather than from this. It starts as
        /// null.
        /// </summary>
        private EntityField pk = null;
        /// <summary>
        /// Backs NK and starts as an empty list created with the instance. NK returns this list
        /// itself rather than a copy, so anything a caller adds is seen by every later caller of
        /// NK.
        /// </summary>
        private List<EntityField> _nk = new List<EntityField>();
        /// <summary>
        /// Backs FreeFields and starts empty. FreeFields hands out the list itself, so changes made
        /// through one caller persist for all callers, just as with _nk.
        /// </summary>
        private List<EntityField> _freeFields = new List<EntityField>();
        
        /// <summary>
        /// Private, so instances come only from inside the class, and Current is the one place that
        /// creates one. Every column must be registered through the indexer before the
        /// default-select list at the end reads the fields back by key, so new registrations belong
        /// above that list.
        /// </summary>
        FenladexViewRelationsRFields()
        {
            
            
            // Each registration passes this collection as owner, the column name as both key and
            // field name, a true flag, the data type and keyword options. defaultNotLoadedValue is
            // DBNull.Value for all 42 fields, while defaultNewValue is what a newly created record
            // starts with. This one is a nullable 30-character string whose new value is null.
            this["apn_from_code"] = new EntityField
                                         (this,
                                          "apn_from_code",
                                          true,
                                          EntityField.DataType.String,
                                          maxLength: 30,
                                          maxSize: 30,
                                          nullable: true,
                                          defaultNotLoadedValue: DBNull.Value,
                                          defaultNewValue: null);
            
            
            // One-character string with no nullable option passed, so it keeps whatever the
            // EntityField default is. New records get "N" rather than null, the same shape as
            // apn_to_deployed_flag, rct_create_flag and rct_display_flag.
            this["apn_from_deployed_flag"] = new EntityField
                                              (this,
                                               "apn_from_deployed_flag",
                                               true,
                                               EntityField.DataType.String,
                                               maxLength: 1,
                                               maxSize: 1,
                                               defaultNotLoadedValue: DBNull.Value,
                                               defaultNewValue: "N");
            
            
            // Nullable string capped at 10 characters, shorter than the 30 used by the code and
            // name columns. apn_to_prefix is declared the same way.
            this["apn_from_prefix"] = new EntityField
                                           (this,
                                            "apn_from_prefix",
                                            true,
                                            EntityField.DataType.String,
                                            maxLength: 10,
                                            maxSize: 10,
                                            nullable: true,
                                            defaultNotLoadedValue: DBNull.Value,
                                            defaultNewValue: null);
            
            
            this["apn_tbe_code"] = new EntityField
                                        (this,
                                         "apn_tbe_code",
                                         true,
                                         EntityField.DataType.String,
                                         maxLength: 30,
                                         maxSize: 30,
                                         nullable: true,
                                         defaultNotLoadedValue: DBNull.Value,
                                         defaultNewValue: null);
            
            
            // Same shape as apn_from_code on the to side: 30 characters, nullable, null for new
            // records.
            this["apn_to_code"] = new EntityField
                                       (this,
                                        "apn_to_code",
                                        true,
                                        EntityField.DataType.String,
                                        maxLength: 30,
                                        maxSize: 30,
                                        nullable: true,
                                        defaultNotLoadedValue: DBNull.Value,
                                        defaultNewValue: null);
            
            
            // Matches apn_from_deployed_flag: one character, no nullable option, new value "N".
            this["apn_to_deployed_flag"] = new EntityField
                                            (this,
                                             "apn_to_deployed_flag",
                                             true,
                                             EntityField.DataType.String,
                                             maxLength: 1,
                                             maxSize: 1,
                                             defaultNotLoadedValue: DBNull.Value,
                                             defaultNewValue: "N");
            
            
            this["apn_to_prefix"] = new EntityField
                                         (this,
                                          "apn_to_prefix",
                                          true,
                                          EntityField.DataType.String,
                                          maxLength: 10,
                                          maxSize: 10,
                                          nullable: true,
                                          defaultNotLoadedValue: DBNull.Value,
                                          defaultNewValue: null);
            
            
            this["apn_viw_code"] = new EntityField
                                        (this,
                                         "apn_viw_code",
                                         true,
                                         EntityField.DataType.String,
                                         maxLength: 30,
                                         maxSize: 30,
                                         nullable: true,
                                         defaultNotLoadedValue: DBNull.Value,
                                         defaultNewValue: null);
            
            
            // One of only three mandatory fields, together with id and tbe_code. It is a
            // 30-character string whose new value is null, so a new record holds no code until one
            // is set. NaturalKeyField returns this field.
            this["code"] = new EntityField
                                (this,
                                 "code",
                                 true,
                                 EntityField.DataType.String,
                                 maxLength: 30,
                                 maxSize: 30,
                                 mandatory: true,
                                 defaultNotLoadedValue: DBNull.Value,
                                 defaultNewValue: null);
            
            
            // Long with no length limit and mandatory. Its defaultNewValue is DBNull.Value, the
            // same as its not-loaded value, whereas every other field here starts new records at
            // null or at a fixed string.
            this["id"] = new EntityField
                              (this,
                               "id",
                               true,
                               EntityField.DataType.Long,
                               mandatory: true,
                               defaultNotLoadedValue: DBNull.Value,
                               defaultNewValue: DBNull.Value);
            
            
            // Flag field with a one-character limit and "N" for new records. No nullable option is
            // passed, like the other "N"-defaulted fields.
            this["rct_create_flag"] = new EntityField
                                           (this,
                                            "rct_create_flag",
                                            true,
                                            EntityField.DataType.String,
                                            maxLength: 1,
                                            maxSize: 1,
                                            defaultNotLoadedValue: DBNull.Value,
                                            defaultNewValue: "N");
            
            
            this["rct_display_flag"] = new EntityField
                                            (this,
                                             "rct_display_flag",
                                             true,
                                             EntityField.DataType.String,
                                             maxLength: 1,
                                             maxSize: 1,
                                             defaultNotLoadedValue: DBNull.Value,
                                             defaultNewValue: "N");
            
            
            // Nullable Long with no maxLength or maxSize. rct_id, tbe_id, vet_id, viw_from_id and
            // viw_to_id are all declared with exactly this shape.
            this["rct_id"] = new EntityField
                                  (this,
                                   "rct_id",
                                   true,
                                   EntityField.DataType.Long,
                                   nullable: true,
                                   defaultNotLoadedValue: DBNull.Value,
                                   defaultNewValue: null);
            
            
            this["rct_name"] = new EntityField
                                    (this,
                                     "rct_name",
                                     true,
                                     EntityField.DataType.String,
                                     maxLength: 30,
                                     maxSize: 30,
                                     nullable: true,
                                     defaultNotLoadedValue: DBNull.Value,
                                     defaultNewValue: null);
            
            
            // One-character nullable indicator. Unlike the "N"-defaulted flags, it starts new
            // records at null.
            this["rct_on_delete_ind"] = new EntityField
                                             (this,
                                              "rct_on_delete_ind",
                                              true,
                                              EntityField.DataType.String,
                                              maxLength: 1,
                                              maxSize: 1,
                                              nullable: true,
                                              defaultNotLoadedValue: DBNull.Value,
                                              defaultNewValue: null);
            
            
            // 30-character string with no nullable option and a new-record value of "$". It is the
            // only field whose new value is neither null, "N" nor DBNull.Value.
            this["rct_role_code"] = new EntityField
                                         (this,
                                          "rct_role_code",
                                          true,
                                          EntityField.DataType.String,
                                          maxLength: 30,
                                          maxSize: 30,
                                          defaultNotLoadedValue: DBNull.Value,
                                          defaultNewValue: "$");
            
            
            this["rct_role_label_from"] = new EntityField
                                               (this,
                                                "rct_role_label_from",
                                                true,
                                                EntityField.DataType.String,
                                                maxLength: 30,
                                                maxSize: 30,
                                                nullable: true,
                                                defaultNotLoadedValue: DBNull.Value,
                                                defaultNewValue: null);
            
            
            this["rct_role_label_to"] = new EntityField
                                             (this,
                                              "rct_role_label_to",
                                              true,
                                              EntityField.DataType.String,
                                              maxLength: 30,
                                              maxSize: 30,
                                              nullable: true,
                                              defaultNotLoadedValue: DBNull.Value,
                                              defaultNewValue: null);
            
            
            // Long that also carries maxLength and maxSize of 10, unlike the *_id Long fields,
            // which set neither. vet_seq is declared the same way.
            this["rct_sorting_order"] = new EntityField
                                             (this,
                                              "rct_sorting_order",
                                              true,
                                              EntityField.DataType.Long,
                                              maxLength: 10,
                                              maxSize: 10,
                                              nullable: true,
                                              defaultNotLoadedValue: DBNull.Value,
                                              defaultNewValue: null);
            
            
            // Third mandatory field: a 30-character string starting at null on new records,
            // declared like code.
            this["tbe_code"] = new EntityField
                                    (this,
                                     "tbe_code",
                                     true,
                                     EntityField.DataType.String,
                                     maxLength: 30,
                                     maxSize: 30,
                                     mandatory: true,
                                     defaultNotLoadedValue: DBNull.Value,
                                     defaultNewValue: null);
            
            
            this["tbe_data_ind"] = new EntityField
                                        (this,
                                         "tbe_data_ind",
                                         true,
                                         EntityField.DataType.String,
                                         maxLength: 1,
                                         maxSize: 1,
                                         nullable: true,
                                         defaultNotLoadedValue: DBNull.Value,
                                         defaultNewValue: null);
            
            
            // Despite the flag suffix, this field is nullable and starts new records at null, like
            // tbe_data_ind, rather than at "N" as the rct and apn flags do.
            this["tbe_derived_flag"] = new EntityField
                                            (this,
                                             "tbe_derived_flag",
                                             true,
                                             EntityField.DataType.String,
                                             maxLength: 1,
                                             maxSize: 1,
                                             nullable: true,
                                             defaultNotLoadedValue: DBNull.Value,
                                             defaultNewValue: null);
            
            
            this["tbe_from_code"] = new EntityField
                                         (this,
                                          "tbe_from_code",
                                          true,
                                          EntityField.DataType.String,
                                          maxLength: 30,
                                          maxSize: 30,
                                          nullable: true,
                                          defaultNotLoadedValue: DBNull.Value,
                                          defaultNewValue: null);
            
            
            this["tbe_from_name"] = new EntityField
                                         (this,
                                          "tbe_from_name",
                                          true,
                                          EntityField.DataType.String,
                                          maxLength: 30,
                                          maxSize: 30,
                                          nullable: true,
                                          defaultNotLoadedValue: DBNull.Value,
                                          defaultNewValue: null);
            
            
            this["tbe_id"] = new EntityField
                                  (this,
                                   "tbe_id",
                                   true,
                                   EntityField.DataType.Long,
                                   nullable: true,
                                   defaultNotLoadedValue: DBNull.Value,
                                   defaultNewValue: null);
            
            
            this["tbe_to_code"] = new EntityField
                                       (this,
                                        "tbe_to_code",
                                        true,
                                        EntityField.DataType.String,
                                        maxLength: 30,
                                        maxSize: 30,
                                        nullable: true,
                                        defaultNotLoadedValue: DBNull.Value,
                                        defaultNewValue: null);
            
            
            this["tbe_to_name"] = new EntityField
                                       (this,
                                        "tbe_to_name",
                                        true,
                                        EntityField.DataType.String,
                                        maxLength: 30,
                                        maxSize: 30,
                                        nullable: true,
                                        defaultNotLoadedValue: DBNull.Value,
                                        defaultNewValue: null);
            
            
            // The vcn name fields are nullable 30-character strings with null new values, the
            // default shape for most columns in this view.
            this["vcn_from_name"] = new EntityField
                                         (this,
                                          "vcn_from_name",
                                          true,
                                          EntityField.DataType.String,
                                          maxLength: 30,
                                          maxSize: 30,
                                          nullable: true,
                                          defaultNotLoadedValue: DBNull.Value,
                                          defaultNewValue: null);
            
            
            this["vcn_name_icon"] = new EntityField
                                         (this,
                                          "vcn_name_icon",
                                          true,
                                          EntityField.DataType.String,
                                          maxLength: 30,
                                          maxSize: 30,
                                          nullable: true,
                                          defaultNotLoadedValue: DBNull.Value,
                                          defaultNewValue: null);
            
            
            this["vcn_to_name"] = new EntityField
                                       (this,
                                        "vcn_to_name",
                                        true,
                                        EntityField.DataType.String,
                                        maxLength: 30,
                                        maxSize: 30,
                                        nullable: true,
                                        defaultNotLoadedValue: DBNull.Value,
                                        defaultNewValue: null);
            
            
            this["vet_alias"] = new EntityField
                                     (this,
                                      "vet_alias",
                                      true,
                                      EntityField.DataType.String,
                                      maxLength: 30,
                                      maxSize: 30,
                                      nullable: true,
                                      defaultNotLoadedValue: DBNull.Value,
                                      defaultNewValue: null);
            
            
            this["vet_id"] = new EntityField
                                  (this,
                                   "vet_id",
                                   true,
                                   EntityField.DataType.Long,
                                   nullable: true,
                                   defaultNotLoadedValue: DBNull.Value,
                                   defaultNewValue: null);
            
            
            // Nullable one-character string whose new value is null. It belongs to the same group
            // as tbe_data_ind, tbe_derived_flag, rct_on_delete_ind and vrn_optional.
            this["vet_left_outer_join_flag"] = new EntityField
                                                    (this,
                                                     "vet_left_outer_join_flag",
                                                     true,
                                                     EntityField.DataType.String,
                                                     maxLength: 1,
                                                     maxSize: 1,
                                                     nullable: true,
                                                     defaultNotLoadedValue: DBNull.Value,
                                                     defaultNewValue: null);
            
            
            // Long with a 10 maxLength and maxSize, matching rct_sorting_order. Both are nullable
            // and null when new.
            this["vet_seq"] = new EntityField
                                   (this,
                                    "vet_seq",
                                    true,
                                    EntityField.DataType.Long,
                                    maxLength: 10,
                                    maxSize: 10,
                                    nullable: true,
                                    defaultNotLoadedValue: DBNull.Value,
                                    defaultNewValue: null);
            
            
            // Nullable 30-character string. The viw code and name fields on both the from and to
            // sides follow this shape, while viw_from_id and viw_to_id are nullable Longs.
            this["viw_code"] = new EntityField
                                    (this,
                                     "viw_code",
                                     true,
                                     EntityField.DataType.String,
                                     maxLength: 30,
                                     maxSize: 30,
                                     nullable: true,
                                     defaultNotLoadedValue: DBNull.Value,
                                     defaultNewValue: null);
            
            
            this["viw_from_code"] = new EntityField
                                         (this,
                                          "viw_from_code",
                                          true,
                                          EntityField.DataType.String,
                                          maxLength: 30,
                                          maxSize: 30,
                                          nullable: true,
                                          defaultNotLoadedValue: DBNull.Value,
                                          defaultNewValue: null);
            
            
            this["viw_from_id"] = new EntityField
                                       (this,
                                        "viw_from_id",
                                        true,
                                        EntityField.DataType.Long,
                                        nullable: true,
                                        defaultNotLoadedValue: DBNull.Value,
                                        defaultNewValue: null);
            
            
            this["viw_from_name"] = new EntityField
                                         (this,
                                          "viw_from_name",
                                          true,
                                          EntityField.DataType.String,
                                          maxLength: 30,
                                          maxSize: 30,
                                          nullable: true,
                                          defaultNotLoadedValue: DBNull.Value,
                                          defaultNewValue: null);
            
            
            this["viw_to_code"] = new EntityField
                                       (this,
                                        "viw_to_code",
                                        true,
                                        EntityField.DataType.String,
                                        maxLength: 30,
                                        maxSize: 30,
                                        nullable: true,
                                        defaultNotLoadedValue: DBNull.Value,
                                        defaultNewValue: null);
            
            
            this["viw_to_id"] = new EntityField
                                     (this,
                                      "viw_to_id",
                                      true,
                                      EntityField.DataType.Long,
                                      nullable: true,
                                      defaultNotLoadedValue: DBNull.Value,
                                      defaultNewValue: null);
            
            
            this["viw_to_name"] = new EntityField
                                       (this,
                                        "viw_to_name",
                                        true,
                                        EntityField.DataType.String,
                                        maxLength: 30,
                                        maxSize: 30,
                                        nullable: true,
                                        defaultNotLoadedValue: DBNull.Value,
                                        defaultNewValue: null);
            
            
            // Last registration. The default-select list below must stay after it, because that
            // list reads every field back through the indexer by key.
            this["vrn_optional"] = new EntityField
                                        (this,
                                         "vrn_optional",
                                         true,
                                         EntityField.DataType.String,
                                         maxLength: 1,
                                         maxSize: 1,
                                         nullable: true,
                                         defaultNotLoadedValue: DBNull.Value,
                                         defaultNewValue: null);
            
            // Collects the fields a default query selects: all 42 registered fields, in the same
            // alphabetical order they were registered. A column registered above but not added
            // here would be left out of DefaultSelectFields.
            List<EntityField> lDefaultSelect = new List<EntityField>();


            // Entries are added in registration order, and that position is the order in which
            // DefaultSelectFields exposes them.
            lDefaultSelect.Add(this["apn_from_code"]);
            lDefaultSelect.Add(this["apn_from_deployed_flag"]);
            lDefaultSelect.Add(this["apn_from_prefix"]);
            lDefaultSelect.Add(this["apn_tbe_code"]);
            lDefaultSelect.Add(this["apn_to_code"]);
            lDefaultSelect.Add(this["apn_to_deployed_flag"]);
            lDefaultSelect.Add(this["apn_to_prefix"]);
            lDefaultSelect.Add(this["apn_viw_code"]);
            lDefaultSelect.Add(this["code"]);
            lDefaultSelect.Add(this["id"]);
            lDefaultSelect.Add(this["rct_create_flag"]);
            lDefaultSelect.Add(this["rct_display_flag"]);
            lDefaultSelect.Add(this["rct_id"]);
            lDefaultSelect.Add(this["rct_name"]);
            lDefaultSelect.Add(this["rct_on_delete_ind"]);
            lDefaultSelect.Add(this["rct_role_code"]);
            lDefaultSelect.Add(this["rct_role_label_from"]);
            lDefaultSelect.Add(this["rct_role_label_to"]);
            lDefaultSelect.Add(this["rct_sorting_order"]);
            lDefaultSelect.Add(this["tbe_code"]);
            lDefaultSelect.Add(this["tbe_data_ind"]);
            lDefaultSelect.Add(this["tbe_derived_flag"]);
            lDefaultSelect.Add(this["tbe_from_code"]);
            lDefaultSelect.Add(this["tbe_from_name"]);
            lDefaultSelect.Add(this["tbe_id"]);
            lDefaultSelect.Add(this["tbe_to_code"]);
            lDefaultSelect.Add(this["tbe_to_name"]);
            lDefaultSelect.Add(this["vcn_from_name"]);
            lDefaultSelect.Add(this["vcn_name_icon"]);
            lDefaultSelect.Add(this["vcn_to_name"]);
            lDefaultSelect.Add(this["vet_alias"]);
            lDefaultSelect.Add(this["vet_id"]);
            lDefaultSelect.Add(this["vet_left_outer_join_flag"]);
            lDefaultSelect.Add(this["vet_seq"]);
            lDefaultSelect.Add(this["viw_code"]);
            lDefaultSelect.Add(this["viw_from_code"]);
            lDefaultSelect.Add(this["viw_from_id"]);
            lDefaultSelect.Add(this["viw_from_name"]);
            lDefaultSelect.Add(this["viw_to_code"]);
            lDefaultSelect.Add(this["viw_to_id"]);
            lDefaultSelect.Add(this["viw_to_name"]);
            lDefaultSelect.Add(this["vrn_optional"]);
            // AsReadOnly wraps the list, so callers of DefaultSelectFields cannot add or remove
            // entries. The wrapper is a view over lDefaultSelect, and nothing outside the
            // constructor keeps a reference to that list.
            DefaultSelectFields = lDefaultSelect.AsReadOnly();
        }

        /// <summary>
        /// Shared instance behind Current. It is null until Current is first read.
        /// </summary>
        private static FenladexViewRelationsRFields current = null;
        
        /// <summary>
        /// Builds the instance on first read, which runs the whole constructor and all 42
        /// registrations once, and returns that same instance on every later read.
        /// </summary>
        public static FenladexViewRelationsRFields Current {
            get {
                // Without this check, each read would build a new collection and register every
                // field again on it.
                if ((current == null))
                {
                    current = new FenladexViewRelationsRFields();
                }
                return current;
            }
        }
        
        /// <summary>
        /// All metadata for this view is grouped under the "BRIBETRA" application prefix.
        /// </summary>
        public override string ApplicationPrefix
        {
			get { return "BRIBETRA"; }
        }
        
        /// <summary>
        /// `false != false` evaluates to false, so the view refuses inserts. CanUpdate and
        /// CanDelete use the same expression, which makes the collection read-only for all three
        /// operations.
        /// </summary>
        public override bool CanInsert
        {
			get { return false != false; }
        }
        
        public override bool CanUpdate
        {
			// Same expression as CanInsert, so updates are never allowed.
			get { return false != false; }
        }
        
        public override bool CanDelete
        {
			// Same expression again, so deletes are never allowed.
			get { return false != false; }
        }
        
        /// <summary>
        /// Reads pk from the Current instance rather than from this, so the result does not depend
        /// on which instance is asked, and the first read builds the shared instance if needed.
        /// </summary>
        public override EntityField PK
        {
            get { return FenladexViewRelationsRFields.Current.pk; }
        }
        
        /// <summary>
        /// Goes through Current to the code accessor, which returns the mandatory 30-character code
        /// field registered in the constructor.
        /// </summary>
        public override EntityField NaturalKeyField
        {
			get { return FenladexViewRelationsRFields.Current.code; }
        }
        
        /// <summary>
        /// No label field is declared for this view, so this returns null. IconField below does the
        /// same.
        /// </summary>
        public override EntityField LabelField
        {
			get { return null; }
        }
        
        public override EntityField IconField
        {
			get { return null; }
        }
        
        /// <summary>
        /// Returns Current's _nk list itself, not a copy. It starts empty, and changes any caller
        /// makes are visible to everyone.
        /// </summary>
        public override List<EntityField> NK
        {
            get { return FenladexViewRelationsRFields.Current._nk; }
        }
        
        /// <summary>
        /// Returns Current's _freeFields list itself. It starts empty and is shared by all callers,
        /// like NK.
        /// </summary>
        public override List<EntityField> FreeFields
        {
            get { return FenladexViewRelationsRFields.Current._freeFields; }
        }
        
        /// <summary>
        /// None of the audit hooks name a field on this view. This property and each Audit*
        /// property that follows return null.
        /// </summary>
        public override EntityField AuditDateCreated
        {
            get { return null as EntityField; }
        }
        
        public override EntityField AuditCreatedIn
        {
            get { return null as EntityField; }
        }
        
        public override EntityField AuditCreatedBy
        {
            get { return null as EntityField; }
        }
        
        public override EntityField AuditTransactionCreated
        {
            get { return null as EntityField; }
        }
        
        public override EntityField AuditSessionCreated
        {
            get { return null as EntityField; }
        }
        
        /// <summary>
        /// The last-updated audit hooks are null as well, matching the created ones above.
        /// </summary>
        public override EntityField AuditDateLastUpdated
        {
            get { return null as EntityField; }
        }
        
        public override EntityField AuditLastUpdatedIn
        {
            get { return null as EntityField; }
        }
        
        public override EntityField AuditLastUpdatedBy
        {
            get { return null as EntityField; }
        }
        
        public override EntityField AuditTransactionLastUpdated
        {
            get { return null as EntityField; }
        }
        
        public override EntityField AuditSessionLastUpdated
        {
            get { return null as EntityField; }
        }
        
        /// <summary>
        /// Interface-date audit hooks also return null.
        /// </summary>
        public override EntityField AuditDateInterfaceCreated
        {
            get { return null as EntityField; }
        }
        
        public override EntityField AuditDateInterfaceLastUpdated
        {
            get { return null as EntityField; }
        }
        
        /// <summary>
        /// No free-column type field is named, so this returns null. FreeColumnPrefix below returns
        /// an empty string.
        /// </summary>
        public override EntityField FreeColumnType
        {
            get { return null as EntityField; }
        }
        
        public override string FreeColumnPrefix
        {
			get { return ""; }
        }
        
        /// <summary>
        /// AuditOrigSystemGroup and AuditOrigSystemReference also return null.
        /// </summary>
        public override EntityField AuditOrigSystemGroup
        {
            get { return null as EntityField; }
        }
        
        public override EntityField AuditOrigSystemReference
        {
            get { return null as EntityField; }
        }
        
               /// <summary>
        /// TableName.
        /// </summary>
        /// <returns>TableName.</returns>
        public override string TableName
        {
			// Returned exactly as written in upper case, unlike the lower-case strings from
			// TableShortKey and TimeTravelTableName.
			get { return "FENLADEX_VIEW_RELATIONS_V"; }
        }
        
               /// <summary>
        /// TableShortKey.
        /// </summary>
        /// <returns>TableShortKey.</returns>
        public override string TableShortKey
        {
			// Constant three-letter key for this collection.
			get { return "irw"; }
        }
        
               /// <summary>
        /// TimeTravelTableName.
        /// </summary>
        /// <returns>TimeTravelTableName.</returns>
        public override string TimeTravelTableName
        {
			// Constant lower-case name returned alongside TableName.
			get { return "fenladex_ttv_view_relations_v"; }
        }
        
        /// <summary>
        /// Assigned once, at the end of the constructor. The protected setter means only this class
        /// or a subclass can replace it.
        /// </summary>
        public override ReadOnlyCollection<EntityField> DefaultSelectFields
        {
            get;
            protected set;
        }

               /// <summary>
        /// Documentation.
        /// </summary>
        /// <returns>Documentation.</returns>
        public override string Documentation
        {
			// Documentation, Example and LabelPlural all return this same text. Only LabelSingular
			// differs, using the singular "View Relation (model)".
			get { return "View Relations (model)";	}
        }
        
               /// <summary>
        /// Example.
        /// </summary>
        /// <returns>Example.</returns>
        public override string Example
        {
			get { return "View Relations (model)";	}
        }
        
               /// <summary>
        /// LabelSingular.
        /// </summary>
        /// <returns>LabelSingular.</returns>
        public override string LabelSingular
        {
			get { return "View Relation (model)";	}
        }
        
               /// <summary>
        /// LabelPlural.
        /// </summary>
        /// <returns>LabelPlural.</returns>
        public override string LabelPlural
        {
			get { return "View Relations (model)";	}
        }
        
        /// <summary>
        /// Typed accessors, one for each registered column. Each looks up the base collection by
        /// the exact string used in the constructor, so renaming a column means changing the key in
        /// the registration, in the default-select list and here.
        /// </summary>
        public EntityField apn_from_code
        {
            get
            {
            	return this["apn_from_code"];
            }
        }
        
        public EntityField apn_from_deployed_flag
        {
            get
            {
            	return this["apn_from_deployed_flag"];
            }
        }
        
        public EntityField apn_from_prefix
        {
            get
            {
            	return this["apn_from_prefix"];
            }
        }
        
        /// <summary>
        /// Nullable 30-character string, null when new.
        /// </summary>
        public EntityField apn_tbe_code
        {
            get
            {
            	return this["apn_tbe_code"];
            }
        }
        
        public EntityField apn_to_code
        {
            get
            {
            	return this["apn_to_code"];
            }
        }
        
        /// <summary>
        /// One-character field with "N" as its new value.
        /// </summary>
        public EntityField apn_to_deployed_flag
        {
            get
            {
            	return this["apn_to_deployed_flag"];
            }
        }
        
        public EntityField apn_to_prefix
        {
            get
            {
            	return this["apn_to_prefix"];
            }
        }
        
        public EntityField apn_viw_code
        {
            get
            {
            	return this["apn_viw_code"];
            }
        }
        
        /// <summary>
        /// NaturalKeyField returns this accessor's field: the mandatory 30-character code.
        /// </summary>
        public EntityField code
        {
            get
            {
            	return this["code"];
            }
        }
        
        /// <summary>
        /// Mandatory Long whose new-record value is DBNull.Value rather than null.
        /// </summary>
        public EntityField id
        {
            get
            {
            	return this["id"];
            }
        }
        
        public EntityField rct_create_flag
        {
            get
            {
            	return this["rct_create_flag"];
            }
        }
        
        public EntityField rct_display_flag
        {
            get
            {
            	return this["rct_display_flag"];
            }
        }
        
        /// <summary>
        /// Nullable Long with no length limit, like the other *_id accessors.
        /// </summary>
        public EntityField rct_id
        {
            get
            {
            	return this["rct_id"];
            }
        }
        
        public EntityField rct_name
        {
            get
            {
            	return this["rct_name"];
            }
        }
        
        /// <summary>
        /// Nullable single-character indicator that starts new records at null.
        /// </summary>
        public EntityField rct_on_delete_ind
        {
            get
            {
            	return this["rct_on_delete_ind"];
            }
        }
        
        /// <summary>
        /// Field whose new records start at "$". It is not declared nullable.
        /// </summary>
        public EntityField rct_role_code
        {
            get
            {
            	return this["rct_role_code"];
            }
        }
        
        public EntityField rct_role_label_from
        {
            get
            {
            	return this["rct_role_label_from"];
            }
        }
        
        public EntityField rct_role_label_to
        {
            get
            {
            	return this["rct_role_label_to"];
            }
        }
        
        /// <summary>
        /// Long limited to 10 in both maxLength and maxSize.
        /// </summary>
        public EntityField rct_sorting_order
        {
            get
            {
            	return this["rct_sorting_order"];
            }
        }
        
        /// <summary>
        /// Mandatory 30-character string, the third mandatory field besides code and id.
        /// </summary>
        public EntityField tbe_code
        {
            get
            {
            	return this["tbe_code"];
            }
        }
        
        public EntityField tbe_data_ind
        {
            get
            {
            	return this["tbe_data_ind"];
            }
        }
        
        /// <summary>
        /// Nullable and null when new, even though its name ends in flag.
        /// </summary>
        public EntityField tbe_derived_flag
        {
            get
            {
            	return this["tbe_derived_flag"];
            }
        }
        
        public EntityField tbe_from_code
        {
            get
            {
            	return this["tbe_from_code"];
            }
        }
        
        public EntityField tbe_from_name
        {
            get
            {
            	return this["tbe_from_name"];
            }
        }
        
        public EntityField tbe_id
        {
            get
            {
            	return this["tbe_id"];
            }
        }
        
        public EntityField tbe_to_code
        {
            get
            {
            	return this["tbe_to_code"];
            }
        }
        
        public EntityField tbe_to_name
        {
            get
            {
            	return this["tbe_to_name"];
            }
        }
        
        public EntityField vcn_from_name
        {
            get
            {
            	return this["vcn_from_name"];
            }
        }
        
        public EntityField vcn_name_icon
        {
            get
            {
            	return this["vcn_name_icon"];
            }
        }
        
        public EntityField vcn_to_name
        {
            get
            {
            	return this["vcn_to_name"];
            }
        }
        
        public EntityField vet_alias
        {
            get
            {
            	return this["vet_alias"];
            }
        }
        
        public EntityField vet_id
        {
            get
            {
            	return this["vet_id"];
            }
        }
        
        /// <summary>
        /// Nullable one-character string with a null new value, unlike the "N"-defaulted flags.
        /// </summary>
        public EntityField vet_left_outer_join_flag
        {
            get
            {
            	return this["vet_left_outer_join_flag"];
            }
        }
        
        /// <summary>
        /// Long with a 10 maxLength and maxSize, like rct_sorting_order.
        /// </summary>
        public EntityField vet_seq
        {
            get
            {
            	return this["vet_seq"];
            }
        }
        
        public EntityField viw_code
        {
            get
            {
            	return this["viw_code"];
            }
        }
        
        public EntityField viw_from_code
        {
            get
            {
            	return this["viw_from_code"];
            }
        }
        
        /// <summary>
        /// Nullable Long paired with viw_to_id on the other side.
        /// </summary>
        public EntityField viw_from_id
        {
            get
            {
            	return this["viw_from_id"];
            }
        }
        
        public EntityField viw_from_name
        {
            get
            {
            	return this["viw_from_name"];
            }
        }
        
        public EntityField viw_to_code
        {
            get
            {
            	return this["viw_to_code"];
            }
        }
        
        public EntityField viw_to_id
        {
            get
            {
            	return this["viw_to_id"];
            }
        }
        
        public EntityField viw_to_name
        {
            get
            {
            	return this["viw_to_name"];
            }
        }
        
        /// <summary>
        /// Last accessor. Like the others it has no setter, because in this class fields are
        /// registered only in the constructor.
        /// </summary>
        public EntityField vrn_optional
        {
            get
            {
            	return this["vrn_optional"];
            }
        }
    }
}
