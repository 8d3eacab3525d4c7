using System;
using System.Collections.Generic;
using Draritix.Data;

namespace Draritix.Producer.Data {

    /// <summary>
    /// Container for table fields.
    /// </summary>
    public class FenladexIndexColumnsVFields : Draritix.Data.EntityFieldCollection
    {
        private Draritix.Data.EntityField pk;
        private System.Collections.Generic.List<Draritix.Data.EntityField> _nk;
        private System.Collections.Generic.List<Draritix.Data.EntityField> _freeFields;
        private static FenladexIndexColumnsVFields current;

        /// <summary>
        /// The constructor is private so that Current is the only way to obtain an instance.
        /// </summary>
        private FenladexIndexColumnsVFields() {
  }

        public static FenladexIndexColumnsVFields Current {
          get {
                // The first access creates the shared instance and every later access returns that
                // same object.
                if(FenladexIndexColumnsVFields.current == null) {
                    FenladexIndexColumnsVFields.current = new FenladexIndexColumnsVFields();
                }
            return FenladexIndexColumnsVFields.current;
          }
        }

        public override string ApplicationPrefix {
          get {
            return "fenladex";
          }
        }

        public override bool CanInsert {
          get {
            // Insert, update and delete all read the same man_apn_changes_allowed_flag field, so
            // the three permissions always agree. Any non-zero value allows the operation and zero
            // forbids it. A field definition of this version holds no value, so no change is allowed.
            return false;
          }
        }

        public override bool CanUpdate {
          get {
            return false;
          }
        }

        public override bool CanDelete {
          get {
            return false;
          }
        }

        /// <summary>
        /// The primary key field of this table.
        /// </summary>
        public override Draritix.Data.EntityField PK {
          get {
            // Like the other overrides, this reads through Current, so any instance returns the
            // field held by the shared instance rather than its own.
            return FenladexIndexColumnsVFields.Current.pk;
          }
        }

        /// <summary>
        /// The natural key field of this table.
        /// </summary>
        public override Draritix.Data.EntityField NaturalKeyField {
          get {
            return FenladexIndexColumnsVFields.Current.IndexColumnNaturalKey;
          }
        }

        /// <summary>
        /// The label key field of this table.
        /// </summary>
        public override Draritix.Data.EntityField LabelField {
          get {
            return FenladexIndexColumnsVFields.Current.icn_label;
          }
        }

        /// <summary>
        /// The icon key field of this table.
        /// </summary>
        public override Draritix.Data.EntityField IconField {
          get {
            // This view has no icon column, so callers get null here and must handle it.
            return null;
          }
        }

        /// <summary>
        /// The natural key fields of this table.
        /// </summary>
        public override System.Collections.Generic.List<Draritix.Data.EntityField> NK {
          get {
            // The same list object is returned on every call, so changes a caller makes to it are
            // seen by all other users of Current.
            return FenladexIndexColumnsVFields.Current._nk;
          }
        }

        /// <summary>
        /// Free fields of this table.
        /// </summary>
        public override System.Collections.Generic.List<Draritix.Data.EntityField> FreeFields {
          get {
            return FenladexIndexColumnsVFields.Current._freeFields;
          }
        }

        /// <summary>
        /// The audit timestamp when this record was created.
        /// </summary>
        public override Draritix.Data.EntityField AuditDateCreated {
          get {
            return FenladexIndexColumnsVFields.Current.icn_date_created;
          }
        }

        /// <summary>
        /// The name of program which created this record.
        /// </summary>
        public override Draritix.Data.EntityField AuditCreatedIn {
          get {
            return FenladexIndexColumnsVFields.Current.icn_created_in;
          }
        }

        /// <summary>
        /// The user who created this record.
        /// </summary>
        public override Draritix.Data.EntityField AuditCreatedBy {
          get {
            return FenladexIndexColumnsVFields.Current.icn_created_by;
          }
        }

        /// <summary>
        /// The transaction id of the transaction which created this record.
        /// </summary>
        public override Draritix.Data.EntityField AuditTransactionCreated {
          get {
            return FenladexIndexColumnsVFields.Current.icn_transaction_created;
          }
        }

        /// <summary>
        /// The session id of the session which created this record.
        /// </summary>
        public override Draritix.Data.EntityField AuditSessionCreated {
          get {
            return FenladexIndexColumnsVFields.Current.icn_session_created;
          }
        }

        /// <summary>
        /// The audit timestamp of the last update of the values in this record.
        /// </summary>
        public override Draritix.Data.EntityField AuditDateLastUpdated {
          get {
            return FenladexIndexColumnsVFields.Current.icn_date_last_updated;
          }
        }

        /// <summary>
        /// The program name which changed the values of this record last time.
        /// </summary>
        public override Draritix.Data.EntityField AuditLastUpdatedIn {
          get {
            return FenladexIndexColumnsVFields.Current.icn_updated_in;
          }
        }

        /// <summary>
        /// The user who changed the values of this record last time.
        /// </summary>
        public override Draritix.Data.EntityField AuditLastUpdatedBy {
          get {
            return FenladexIndexColumnsVFields.Current.icn_updated_by;
          }
        }

        /// <summary>
        /// The transaction id of the transaction which changed the values of this record last time.
        /// </summary>
        public override Draritix.Data.EntityField AuditTransactionLastUpdated {
          get {
            return FenladexIndexColumnsVFields.Current.icn_transaction_updated;
          }
        }

        /// <summary>
        /// The session id of the session which changed the values of this record last time.
        /// </summary>
        public override Draritix.Data.EntityField AuditSessionLastUpdated {
          get {
            return FenladexIndexColumnsVFields.Current.icn_session_updated;
          }
        }

        /// <summary>
        /// The audit timestamp from the integration layer when this record was created.
        /// </summary>
        public override Draritix.Data.EntityField AuditDateInterfaceCreated {
          get {
            return FenladexIndexColumnsVFields.Current.icn_date_intrf_created;
          }
        }

        /// <summary>
        /// The audit timestamp from the integration layer of the last update of the values in this record.
        /// </summary>
        public override Draritix.Data.EntityField AuditDateInterfaceLastUpdated {
          get {
            return FenladexIndexColumnsVFields.Current.icn_date_intrf_last_updated;
          }
        }

        /// <summary>
        /// Column containing the actual type of the a free column.
        /// </summary>
        public override Draritix.Data.EntityField FreeColumnType {
          get {
            // This identifies which of the icn_columnN value columns holds the value for a row.
            return FenladexIndexColumnsVFields.Current.icn_column_type;
          }
        }

        /// <summary>
        /// Prefix of columns containing the value based on the actual type.
        /// </summary>
        public override string FreeColumnPrefix {
          get {
            // Appending a number to this prefix gives the value column names, for example
            // "icn_column" plus 3 gives icn_column3. The shown columns run from 1 to 10.
            return "icn_column";
          }
        }

        /// <summary>
        /// Group in the originating application of this record, if any.
        /// </summary>
        public override Draritix.Data.EntityField AuditOrigSystemGroup {
          get {
            return FenladexIndexColumnsVFields.Current.icn_orig_system_group;
          }
        }

        /// <summary>
        /// Unique identifier in the originating application of this record, if any. Example: Jira key for a Jira issue, APEX region identifier for APEX region.
        /// </summary>
        public override Draritix.Data.EntityField AuditOrigSystemReference {
          get {
            return FenladexIndexColumnsVFields.Current.icn_orig_system_reference;
          }
        }

        /// <summary>
        /// Name of the table at the producer.
        /// </summary>
        public override string TableName {
          get {
            // This is the database object name. The field names below are its column names and
            // must match it.
            return "FENLADEX_INDEX_COLUMNS_V";
          }
        }

        /// <summary>
        /// Short key of this table.
        /// </summary>
        public override string TableShortKey {
          get {
            // Column names of this view that belong to it start with this short key, for example
            // icn_label and icn_nk.
            return "icn";
          }
        }

        public override string TimeTravelTableName {
          get {
            return "fenladex_index_columns_v_tt";
          }
        }

        public override System.Collections.ObjectModel.ReadOnlyCollection<Draritix.Data.EntityField> DefaultSelectFields {
          get {
            return this.defaultSelectFields;
          }
          // The setter is protected, so only this class or a subclass can replace the default
          // selection.
          protected set {
            this.defaultSelectFields = value;
          }
        }
        private System.Collections.ObjectModel.ReadOnlyCollection<Draritix.Data.EntityField> defaultSelectFields;

        /// <summary>
        /// Documentation on the purpose of this entity.
        /// </summary>
        public override string Documentation {
          get {
            return "Shortened definition of user defined columns in indices, suitable for EXCHANGE OF NATURAL KEYS.";
          }
        }

        /// <summary>
        /// Example of the use of this entity.
        /// </summary>
        public override string Example {
          get {
            // The natural key in this example is made of dot-separated parts, which matches the
            // format that tcn_conversion describes.
            return "SELECT icn_code, icn_label, icn_nk FROM IndexColumns WHERE icn_nk LIKE 'ExIdx.ExIcn(ExTbrC)'";
          }
        }

        /// <summary>
        /// For documentation, how to characterize one row in singular form.
        /// </summary>
        public override string LabelSingular {
          get {
            return "Index Column";
          }
        }

        /// <summary>
        /// For documentation, how to characterize multiple rows in plural form.
        /// </summary>
        public override string LabelPlural {
          get {
            return "Index Columns";
          }
        }

        /// <summary>
        /// Flag to indicate whether this product feature deployed, installed or equivalent.
        /// </summary>
        public Draritix.Data.EntityField apn_idx_deployed_flag {
          get {
            // Each accessor looks its field up by column name. The string key, not the property
            // name, must match the column, so keep the key unchanged when a property is renamed.
            return ((Draritix.Data.EntityField)this["apn_idx_deployed_flag"]);
          }
        }

        /// <summary>
        /// Code to identify this product feature and to distinguish from similar ones.
        /// </summary>
        public Draritix.Data.EntityField apn_idx_code {
          get {
            return ((Draritix.Data.EntityField)this["apn_idx_code"]);
          }
        }

        /// <summary>
        /// Unique value identifying the product feature.
        /// </summary>
        public Draritix.Data.EntityField apn_idx_id {
          get {
            return ((Draritix.Data.EntityField)this["apn_idx_id"]);
          }
        }

        /// <summary>
        /// Business name for the product feature.
        /// </summary>
        public Draritix.Data.EntityField apn_idx_name {
          get {
            return ((Draritix.Data.EntityField)this["apn_idx_name"]);
          }
        }

        /// <summary>
        /// Prefix of the product to distinguish it from similar ones. If NULL, uses the corresponding value of the product.
        /// </summary>
        public Draritix.Data.EntityField apn_idx_prefix {
          get {
            return ((Draritix.Data.EntityField)this["apn_idx_prefix"]);
          }
        }

        /// <summary>
        /// Flag to indicate whether this product feature deployed, installed or equivalent.
        /// </summary>
        public Draritix.Data.EntityField apn_tbe_deployed_flag {
          get {
            return ((Draritix.Data.EntityField)this["apn_tbe_deployed_flag"]);
          }
        }

        /// <summary>
        /// Code to identify this product feature and to distinguish from similar ones.
        /// </summary>
        public Draritix.Data.EntityField apn_tbe_code {
          get {
            return ((Draritix.Data.EntityField)this["apn_tbe_code"]);
          }
        }

        /// <summary>
        /// Unique value identifying the product feature.
        /// </summary>
        public Draritix.Data.EntityField ApnTableId {
          get {
            // The property name differs from the column it reads; the column is apn_tbe_id.
            return ((Draritix.Data.EntityField)this["apn_tbe_id"]);
          }
        }

        /// <summary>
        /// Business name for the product feature.
        /// </summary>
        public Draritix.Data.EntityField apn_tbe_name {
          get {
            return ((Draritix.Data.EntityField)this["apn_tbe_name"]);
          }
        }

        /// <summary>
        /// Prefix of the product to distinguish it from similar ones. If NULL, uses the corresponding value of the product.
        /// </summary>
        public Draritix.Data.EntityField apn_tbe_prefix {
          get {
            return ((Draritix.Data.EntityField)this["apn_tbe_prefix"]);
          }
        }

        /// <summary>
        /// Flag to indicate whether column has been administered.
        /// </summary>
        public Draritix.Data.EntityField icn_autocompleted_flag {
          get {
            return ((Draritix.Data.EntityField)this["icn_autocompleted_flag"]);
          }
        }

        /// <summary>
        /// The actual value of column 1.
        /// </summary>
        public Draritix.Data.EntityField icn_column1 {
          get {
            return ((Draritix.Data.EntityField)this["icn_column1"]);
          }
        }

        /// <summary>
        /// The actual value of column 10.
        /// </summary>
        public Draritix.Data.EntityField icn_column10 {
          get {
            return ((Draritix.Data.EntityField)this["icn_column10"]);
          }
        }

        /// <summary>
        /// The actual value of column 2.
        /// </summary>
        public Draritix.Data.EntityField icn_column2 {
          get {
            return ((Draritix.Data.EntityField)this["icn_column2"]);
          }
        }

        /// <summary>
        /// The actual value of column 3.
        /// </summary>
        public Draritix.Data.EntityField icn_column3 {
          get {
            return ((Draritix.Data.EntityField)this["icn_column3"]);
          }
        }

        /// <summary>
        /// The actual value of column 4.
        /// </summary>
        public Draritix.Data.EntityField icn_column4 {
          get {
            return ((Draritix.Data.EntityField)this["icn_column4"]);
          }
        }

        /// <summary>
        /// The actual value of column 5.
        /// </summary>
        public Draritix.Data.EntityField icn_column5 {
          get {
            return ((Draritix.Data.EntityField)this["icn_column5"]);
          }
        }

        /// <summary>
        /// The actual value of column 6.
        /// </summary>
        public Draritix.Data.EntityField icn_column6 {
          get {
            return ((Draritix.Data.EntityField)this["icn_column6"]);
          }
        }

        /// <summary>
        /// The actual value of column 7.
        /// </summary>
        public Draritix.Data.EntityField icn_column7 {
          get {
            return ((Draritix.Data.EntityField)this["icn_column7"]);
          }
        }

        /// <summary>
        /// The actual value of column 8.
        /// </summary>
        public Draritix.Data.EntityField icn_column8 {
          get {
            return ((Draritix.Data.EntityField)this["icn_column8"]);
          }
        }

        /// <summary>
        /// The actual value of column 9.
        /// </summary>
        public Draritix.Data.EntityField icn_column9 {
          get {
            return ((Draritix.Data.EntityField)this["icn_column9"]);
          }
        }

        /// <summary>
        /// Column containing the actual type of the corresponding actual value column. The actual values are in the ICN_COLUMNn columns. The actual value is the first one containing a value. A value of DATE is not allowed, only DATE_TIME is allowed as the actual value must be able to contain a time component. Thus dates need to be cast to datetime by adding 0/24.
        /// </summary>
        public Draritix.Data.EntityField icn_column_type {
          get {
            return ((Draritix.Data.EntityField)this["icn_column_type"]);
          }
        }

        /// <summary>
        /// Name of the user which created this record.
        /// </summary>
        public Draritix.Data.EntityField icn_created_by {
          get {
            return ((Draritix.Data.EntityField)this["icn_created_by"]);
          }
        }

        /// <summary>
        /// Name of the program creating this record.
        /// </summary>
        public Draritix.Data.EntityField icn_created_in {
          get {
            return ((Draritix.Data.EntityField)this["icn_created_in"]);
          }
        }

        /// <summary>
        /// Timestamp (Database server system time) when this record was created.
        /// </summary>
        public Draritix.Data.EntityField icn_date_created {
          get {
            return ((Draritix.Data.EntityField)this["icn_date_created"]);
          }
        }

        /// <summary>
        /// Timestamp when this record was created in an integration environment. This information may be used to incrementally synchronize another environment with the current environment for data replication purposes.
        /// </summary>
        public Draritix.Data.EntityField icn_date_intrf_created {
          get {
            return ((Draritix.Data.EntityField)this["icn_date_intrf_created"]);
          }
        }

        /// <summary>
        /// Timestamp when this record emerged into the integration environment the latest time. This information may be used to incrementally synchronize another environment with the current environment for data replication purposes.
        /// </summary>
        public Draritix.Data.EntityField icn_date_intrf_last_updated {
          get {
            return ((Draritix.Data.EntityField)this["icn_date_intrf_last_updated"]);
          }
        }

        /// <summary>
        /// Timestamp (Database server system time) when this record was changed last time.
        /// </summary>
        public Draritix.Data.EntityField icn_date_last_updated {
          get {
            return ((Draritix.Data.EntityField)this["icn_date_last_updated"]);
          }
        }

        /// <summary>
        /// Documentation.
        /// </summary>
        public Draritix.Data.EntityField icn_documentation {
          get {
            return ((Draritix.Data.EntityField)this["icn_documentation"]);
          }
        }

        /// <summary>
        /// Language code to administer one translation of documentation.
        /// </summary>
        public Draritix.Data.EntityField icn_documentation_l {
          get {
            return ((Draritix.Data.EntityField)this["icn_documentation_l"]);
          }
        }

        /// <summary>
        /// Unique value within entity.
        /// </summary>
        public Draritix.Data.EntityField IndexColumnId {
          get {
            // The property name differs from the column it reads; the column is icn_id.
            return ((Draritix.Data.EntityField)this["icn_id"]);
          }
        }

        /// <summary>
        /// Short label provided to facilitate interpretation when viewing values. Typically the format is Item Name | Item Classification, for items delivered with Draritix products.
        /// </summary>
        public Draritix.Data.EntityField icn_label {
          get {
            return ((Draritix.Data.EntityField)this["icn_label"]);
          }
        }

        /// <summary>
        /// Value to identify rows based on foreign key relationships, bypassing the need for a primary key.
        /// </summary>
        public Draritix.Data.EntityField IndexColumnNaturalKey {
          get {
            // The property name differs from the column it reads; the column is icn_nk.
            // NaturalKeyField returns this field.
            return ((Draritix.Data.EntityField)this["icn_nk"]);
          }
        }

        /// <summary>
        /// Group in the originating application of this record, if any.
        /// </summary>
        public Draritix.Data.EntityField icn_orig_system_group {
          get {
            return ((Draritix.Data.EntityField)this["icn_orig_system_group"]);
          }
        }

        /// <summary>
        /// Unique identifier in the originating application of this record, if any. Example: Jira key for a Jira issue, APEX region identifier for APEX region or BitBucket GUID identifying a commit.
        /// </summary>
        public Draritix.Data.EntityField icn_orig_system_reference {
          get {
            return ((Draritix.Data.EntityField)this["icn_orig_system_reference"]);
          }
        }

        /// <summary>
        /// Position of the key component within the key component vector.
        /// </summary>
        public Draritix.Data.EntityField icn_position {
          get {
            return ((Draritix.Data.EntityField)this["icn_position"]);
          }
        }

        /// <summary>
        /// The session id which created this record.
        /// </summary>
        public Draritix.Data.EntityField icn_session_created {
          get {
            return ((Draritix.Data.EntityField)this["icn_session_created"]);
          }
        }

        /// <summary>
        /// The session id which changed the values of this record last time.
        /// </summary>
        public Draritix.Data.EntityField icn_session_updated {
          get {
            return ((Draritix.Data.EntityField)this["icn_session_updated"]);
          }
        }

        /// <summary>
        /// The transaction id of the transaction creating this record.
        /// </summary>
        public Draritix.Data.EntityField icn_transaction_created {
          get {
            return ((Draritix.Data.EntityField)this["icn_transaction_created"]);
          }
        }

        /// <summary>
        /// The transaction id of the transaction which changed the values of this record last time.
        /// </summary>
        public Draritix.Data.EntityField icn_transaction_updated {
          get {
            return ((Draritix.Data.EntityField)this["icn_transaction_updated"]);
          }
        }

        /// <summary>
        /// Name of the user which changed the values of this record last time.
        /// </summary>
        public Draritix.Data.EntityField icn_updated_by {
          get {
            return ((Draritix.Data.EntityField)this["icn_updated_by"]);
          }
        }

        /// <summary>
        /// Name of the program which changed the values of this record last time.
        /// </summary>
        public Draritix.Data.EntityField icn_updated_in {
          get {
            return ((Draritix.Data.EntityField)this["icn_updated_in"]);
          }
        }

        /// <summary>
        /// Unique value within entity.
        /// </summary>
        public Draritix.Data.EntityField idx_id {
          get {
            return ((Draritix.Data.EntityField)this["idx_id"]);
          }
        }

        /// <summary>
        /// User_interface label for an index. Must be unique over the index table.
        /// </summary>
        public Draritix.Data.EntityField idx_name {
          get {
            return ((Draritix.Data.EntityField)this["idx_name"]);
          }
        }

        /// <summary>
        /// Indicates whether index is unique, i.e. whether duplicate values for the columns grouped by this index are allowed.
        /// </summary>
        public Draritix.Data.EntityField idx_unique_flag {
          get {
            return ((Draritix.Data.EntityField)this["idx_unique_flag"]);
          }
        }

        /// <summary>
        /// Suggestion for manager application to mark the columns of this index when the current values of the data marks the index for inclusion (1) or exclusion (-1).
        /// </summary>
        public Draritix.Data.EntityField man_apn_changes_allowed_flag {
          get {
            return ((Draritix.Data.EntityField)this["man_apn_changes_allowed_flag"]);
          }
        }

        /// <summary>
        /// Flag to indicate whether table and column names referring to documents shall be expanded (1) or not (0).
        /// </summary>
        public Draritix.Data.EntityField tbe_idx_attach_documents_flag {
          get {
            return ((Draritix.Data.EntityField)this["tbe_idx_attach_documents_flag"]);
          }
        }

        /// <summary>
        /// Identifies the table by code.
        /// </summary>
        public Draritix.Data.EntityField tbe_idx_code {
          get {
            return ((Draritix.Data.EntityField)this["tbe_idx_code"]);
          }
        }

        /// <summary>
        /// The advice is to allow creating rows.
        /// </summary>
        public Draritix.Data.EntityField tbe_idx_create_flag {
          get {
            return ((Draritix.Data.EntityField)this["tbe_idx_create_flag"]);
          }
        }

        /// <summary>
        /// Code for whether editting of actual data via screens is allowed.
        /// </summary>
        public Draritix.Data.EntityField tbe_idx_data_ind {
          get {
            return ((Draritix.Data.EntityField)this["tbe_idx_data_ind"]);
          }
        }

        /// <summary>
        /// Reference columns to apply by default.
        /// </summary>
        public Draritix.Data.EntityField tbe_idx_default_ref_columns {
          get {
            return ((Draritix.Data.EntityField)this["tbe_idx_default_ref_columns"]);
          }
        }

        /// <summary>
        /// Formal definition of the meaning and purpose of a business object.
        /// </summary>
        public Draritix.Data.EntityField tbe_idx_definition {
          get {
            return ((Draritix.Data.EntityField)this["tbe_idx_definition"]);
          }
        }

        /// <summary>
        /// Flag to indicate whether everything within entity can be derived from data within Draritix Producer/Estimator.
        /// </summary>
        public Draritix.Data.EntityField tbe_idx_derived_flag {
          get {
            return ((Draritix.Data.EntityField)this["tbe_idx_derived_flag"]);
          }
        }

        /// <summary>
        /// Provides example(s) of the use of the entity to help understanding and retention. To be documented in English only, as will serve as an example universally.
        /// </summary>
        public Draritix.Data.EntityField tbe_idx_example {
          get {
            return ((Draritix.Data.EntityField)this["tbe_idx_example"]);
          }
        }

        /// <summary>
        /// Whether object is arranged to be removable via DELETE statements in Draritix SQL.
        /// </summary>
        public Draritix.Data.EntityField tbe_idx_grant_delete_flag {
          get {
            return ((Draritix.Data.EntityField)this["tbe_idx_grant_delete_flag"]);
          }
        }

        /// <summary>
        /// Whether object is arranged to be able to have records added via INSERT statements in Draritix SQL.
        /// </summary>
        public Draritix.Data.EntityField tbe_idx_grant_insert_flag {
          get {
            return ((Draritix.Data.EntityField)this["tbe_idx_grant_insert_flag"]);
          }
        }

        /// <summary>
        /// Whether object is arranged to be selectable via SELECT statements in Draritix SQL.
        /// </summary>
        public Draritix.Data.EntityField tbe_idx_grant_select_flag {
          get {
            return ((Draritix.Data.EntityField)this["tbe_idx_grant_select_flag"]);
          }
        }

        /// <summary>
        /// Whether object is arranged to be updatable via UPDATE statements in Draritix SQL.
        /// </summary>
        public Draritix.Data.EntityField tbe_idx_grant_update_flag {
          get {
            return ((Draritix.Data.EntityField)this["tbe_idx_grant_update_flag"]);
          }
        }

        /// <summary>
        /// Unique value within entity.
        /// </summary>
        public Draritix.Data.EntityField tbe_idx_id {
          get {
            return ((Draritix.Data.EntityField)this["tbe_idx_id"]);
          }
        }

        /// <summary>
        /// Flag to indicate whether data is part of an integration (1).
        /// </summary>
        public Draritix.Data.EntityField tbe_idx_is_interface_flag {
          get {
            return ((Draritix.Data.EntityField)this["tbe_idx_is_interface_flag"]);
          }
        }

        /// <summary>
        /// Optional plural form of the label to use.
        /// </summary>
        public Draritix.Data.EntityField tbe_idx_label_plural {
          get {
            return ((Draritix.Data.EntityField)this["tbe_idx_label_plural"]);
          }
        }

        /// <summary>
        /// A reference to the text to use by tbe_label_plural, if any.
        /// </summary>
        public Draritix.Data.EntityField tbe_idx_label_plural_ref {
          get {
            return ((Draritix.Data.EntityField)this["tbe_idx_label_plural_ref"]);
          }
        }

        /// <summary>
        /// Optional singular form of the label to use.
        /// </summary>
        public Draritix.Data.EntityField tbe_idx_label_singular {
          get {
            return ((Draritix.Data.EntityField)this["tbe_idx_label_singular"]);
          }
        }

        /// <summary>
        /// A reference to the text to use by tbe_label_singular, if any.
        /// </summary>
        public Draritix.Data.EntityField tbe_idx_label_singular_ref {
          get {
            return ((Draritix.Data.EntityField)this["tbe_idx_label_singular_ref"]);
          }
        }

        /// <summary>
        /// Meaningful label or description for a business object.
        /// </summary>
        public Draritix.Data.EntityField tbe_idx_name {
          get {
            return ((Draritix.Data.EntityField)this["tbe_idx_name"]);
          }
        }

        /// <summary>
        /// Flag to indicate whether table represents a partition, some kind of table for global temporary tables or from a parameter perspective an instance.
        /// </summary>
        public Draritix.Data.EntityField tbe_idx_partition_flag {
          get {
            return ((Draritix.Data.EntityField)this["tbe_idx_partition_flag"]);
          }
        }

        /// <summary>
        /// Flag to indicate whether table and column names referring to documents shall be expanded (1) or not (0).
        /// </summary>
        public Draritix.Data.EntityField tbe_tcn_attach_documents_flag {
          get {
            return ((Draritix.Data.EntityField)this["tbe_tcn_attach_documents_flag"]);
          }
        }

        /// <summary>
        /// Identifies the table by code.
        /// </summary>
        public Draritix.Data.EntityField tbe_tcn_code {
          get {
            return ((Draritix.Data.EntityField)this["tbe_tcn_code"]);
          }
        }

        /// <summary>
        /// The advice is to allow creating rows.
        /// </summary>
        public Draritix.Data.EntityField tbe_tcn_create_flag {
          get {
            return ((Draritix.Data.EntityField)this["tbe_tcn_create_flag"]);
          }
        }

        /// <summary>
        /// Code for whether editting of actual data via screens is allowed.
        /// </summary>
        public Draritix.Data.EntityField tbe_tcn_data_ind {
          get {
            return ((Draritix.Data.EntityField)this["tbe_tcn_data_ind"]);
          }
        }

        /// <summary>
        /// Reference columns to apply by default.
        /// </summary>
        public Draritix.Data.EntityField tbe_tcn_default_ref_columns {
          get {
            return ((Draritix.Data.EntityField)this["tbe_tcn_default_ref_columns"]);
          }
        }

        /// <summary>
        /// Formal definition of the meaning and purpose of a business object.
        /// </summary>
        public Draritix.Data.EntityField tbe_tcn_definition {
          get {
            return ((Draritix.Data.EntityField)this["tbe_tcn_definition"]);
          }
        }

        /// <summary>
        /// Flag to indicate whether everything within entity can be derived from data within Draritix Producer/Estimator.
        /// </summary>
        public Draritix.Data.EntityField tbe_tcn_derived_flag {
          get {
            return ((Draritix.Data.EntityField)this["tbe_tcn_derived_flag"]);
          }
        }

        /// <summary>
        /// Provides example(s) of the use of the entity to help understanding and retention. To be documented in English only, as will serve as an example universally.
        /// </summary>
        public Draritix.Data.EntityField tbe_tcn_example {
          get {
            return ((Draritix.Data.EntityField)this["tbe_tcn_example"]);
          }
        }

        /// <summary>
        /// Whether object is arranged to be removable via DELETE statements in Draritix SQL.
        /// </summary>
        public Draritix.Data.EntityField tbe_tcn_grant_delete_flag {
          get {
            return ((Draritix.Data.EntityField)this["tbe_tcn_grant_delete_flag"]);
          }
        }

        /// <summary>
        /// Whether object is arranged to be able to have records added via INSERT statements in Draritix SQL.
        /// </summary>
        public Draritix.Data.EntityField tbe_tcn_grant_insert_flag {
          get {
            return ((Draritix.Data.EntityField)this["tbe_tcn_grant_insert_flag"]);
          }
        }

        /// <summary>
        /// Whether object is arranged to be selectable via SELECT statements in Draritix SQL.
        /// </summary>
        public Draritix.Data.EntityField tbe_tcn_grant_select_flag {
          get {
            return ((Draritix.Data.EntityField)this["tbe_tcn_grant_select_flag"]);
          }
        }

        /// <summary>
        /// Whether object is arranged to be updatable via UPDATE statements in Draritix SQL.
        /// </summary>
        public Draritix.Data.EntityField tbe_tcn_grant_update_flag {
          get {
            return ((Draritix.Data.EntityField)this["tbe_tcn_grant_update_flag"]);
          }
        }

        /// <summary>
        /// Unique value within entity.
        /// </summary>
        public Draritix.Data.EntityField TableColumnId {
          get {
            // The property name differs from the column it reads; the column is tbe_tcn_id. Do not
            // confuse it with TableColumnIdentifier, which reads tcn_id.
            return ((Draritix.Data.EntityField)this["tbe_tcn_id"]);
          }
        }

        /// <summary>
        /// Flag to indicate whether data is part of an integration (1).
        /// </summary>
        public Draritix.Data.EntityField tbe_tcn_is_interface_flag {
          get {
            return ((Draritix.Data.EntityField)this["tbe_tcn_is_interface_flag"]);
          }
        }

        /// <summary>
        /// Optional plural form of the label to use.
        /// </summary>
        public Draritix.Data.EntityField tbe_tcn_label_plural {
          get {
            return ((Draritix.Data.EntityField)this["tbe_tcn_label_plural"]);
          }
        }

        /// <summary>
        /// A reference to the text to use by tbe_label_plural, if any.
        /// </summary>
        public Draritix.Data.EntityField tbe_tcn_label_plural_ref {
          get {
            return ((Draritix.Data.EntityField)this["tbe_tcn_label_plural_ref"]);
          }
        }

        /// <summary>
        /// Optional singular form of the label to use.
        /// </summary>
        public Draritix.Data.EntityField tbe_tcn_label_singular {
          get {
            return ((Draritix.Data.EntityField)this["tbe_tcn_label_singular"]);
          }
        }

        /// <summary>
        /// A reference to the text to use by tbe_label_singular, if any.
        /// </summary>
        public Draritix.Data.EntityField tbe_tcn_label_singular_ref {
          get {
            return ((Draritix.Data.EntityField)this["tbe_tcn_label_singular_ref"]);
          }
        }

        /// <summary>
        /// Meaningful label or description for a business object.
        /// </summary>
        public Draritix.Data.EntityField tbe_tcn_name {
          get {
            return ((Draritix.Data.EntityField)this["tbe_tcn_name"]);
          }
        }

        /// <summary>
        /// Flag to indicate whether table represents a partition, some kind of table for global temporary tables or from a parameter perspective an instance.
        /// </summary>
        public Draritix.Data.EntityField tbe_tcn_partition_flag {
          get {
            return ((Draritix.Data.EntityField)this["tbe_tcn_partition_flag"]);
          }
        }

        /// <summary>
        /// Rule to extract the column from the natural key of the table, an ordered list of [parameter name.]column[(parameter value)] separated by dots.
        /// </summary>
        public Draritix.Data.EntityField tcn_conversion {
          get {
            return ((Draritix.Data.EntityField)this["tcn_conversion"]);
          }
        }

        /// <summary>
        /// Length of the data within the column.
        /// </summary>
        public Draritix.Data.EntityField tcn_data_length {
          get {
            return ((Draritix.Data.EntityField)this["tcn_data_length"]);
          }
        }

        /// <summary>
        /// True if length is specified in characters, false if described in bytes.
        /// </summary>
        public Draritix.Data.EntityField tcn_data_length_type {
          get {
            return ((Draritix.Data.EntityField)this["tcn_data_length_type"]);
          }
        }

        /// <summary>
        /// Data precision for e.g. floating point numbers.
        /// </summary>
        public Draritix.Data.EntityField tcn_data_precision {
          get {
            return ((Draritix.Data.EntityField)this["tcn_data_precision"]);
          }
        }

        /// <summary>
        /// Scale of digits for e.g. number or decimal numbers.
        /// </summary>
        public Draritix.Data.EntityField tcn_data_scale {
          get {
            return ((Draritix.Data.EntityField)this["tcn_data_scale"]);
          }
        }

        /// <summary>
        /// Data type of the column.
        /// </summary>
        public Draritix.Data.EntityField tcn_data_type {
          get {
            return ((Draritix.Data.EntityField)this["tcn_data_type"]);
          }
        }

        /// <summary>
        /// Definition & purpose.
        /// </summary>
        public Draritix.Data.EntityField tcn_definition {
          get {
            return ((Draritix.Data.EntityField)this["tcn_definition"]);
          }
        }

        /// <summary>
        /// Alternative name to use when presenting the name to a user. Example: Metadata indication; Foreign Keys.
        /// </summary>
        public Draritix.Data.EntityField tcn_display_control_name {
          get {
            return ((Draritix.Data.EntityField)this["tcn_display_control_name"]);
          }
        }

        /// <summary>
        /// Flag to indicate whether column can be used for a filter on the UI (1).
        /// </summary>
        public Draritix.Data.EntityField tcn_display_filter_flag {
          get {
            return ((Draritix.Data.EntityField)this["tcn_display_filter_flag"]);
          }
        }

        /// <summary>
        /// Average length of the representation on the user interface.
        /// </summary>
        public Draritix.Data.EntityField tcn_display_length_avg {
          get {
            return ((Draritix.Data.EntityField)this["tcn_display_length_avg"]);
          }
        }

        /// <summary>
        /// Amount of standard deviations to add to the average of tcn_display_length_avg to predict the worst case.
        /// </summary>
        public Draritix.Data.EntityField tcn_display_length_sd {
          get {
            return ((Draritix.Data.EntityField)this["tcn_display_length_sd"]);
          }
        }

        /// <summary>
        /// Flag to indicate whether column can be used for a list of values on the UI (1).
        /// </summary>
        public Draritix.Data.EntityField tcn_display_lov_flag {
          get {
            return ((Draritix.Data.EntityField)this["tcn_display_lov_flag"]);
          }
        }

        /// <summary>
        /// Preferred order, not necessarily unique, on a screen starting with 1.
        /// </summary>
        public Draritix.Data.EntityField tcn_display_order {
          get {
            return ((Draritix.Data.EntityField)this["tcn_display_order"]);
          }
        }

        /// <summary>
        /// Flag to indicate whether the column can be shown initially on any detail display (1).
        /// </summary>
        public Draritix.Data.EntityField tcn_display_record_flag {
          get {
            return ((Draritix.Data.EntityField)this["tcn_display_record_flag"]);
          }
        }

        /// <summary>
        /// Flag to indicate whether column can be shown initially on a search (results) display (1).
        /// </summary>
        public Draritix.Data.EntityField tcn_display_results_flag {
          get {
            return ((Draritix.Data.EntityField)this["tcn_display_results_flag"]);
          }
        }

        /// <summary>
        /// Provides example(s) of the use of the entity to help understanding and retention. To be documented in English only, as will serve as an example universally.
        /// </summary>
        public Draritix.Data.EntityField tcn_example {
          get {
            return ((Draritix.Data.EntityField)this["tcn_example"]);
          }
        }

        /// <summary>
        /// Unique value within entity.
        /// </summary>
        public Draritix.Data.EntityField TableColumnIdentifier {
          get {
            // The property name differs from the column it reads; the column is tcn_id. Do not
            // confuse it with TableColumnId, which reads tbe_tcn_id.
            return ((Draritix.Data.EntityField)this["tcn_id"]);
          }
        }

        /// <summary>
        /// Name of the column.
        /// </summary>
        public Draritix.Data.EntityField tcn_name {
          get {
            return ((Draritix.Data.EntityField)this["tcn_name"]);
          }
        }

        /// <summary>
        /// Flag to indicate whether data may be NULL.
        /// </summary>
        public Draritix.Data.EntityField tcn_nullable_flag {
          get {
            return ((Draritix.Data.EntityField)this["tcn_nullable_flag"]);
          }
        }
    }
}
