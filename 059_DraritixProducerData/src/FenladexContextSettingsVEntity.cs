using System;
using Draritix.Data;
using Draritix.Data.Provider;
using Draritix.Producer.Data;
using System.Collections.Generic;
using Draritix.Configuration;
namespace Draritix.Producer.Data {
    /// <summary>
    /// Represents a result row of table FenladexContextSettingsV.
    /// </summary>
    public class FenladexContextSettingsVEntity : EntityBase {

        /// <summary>
        /// The factory is read from DataContext.Current at the moment of construction, so a current
        /// data context must exist before any row is built, and the row stays tied to whichever
        /// context was current then. The pointInTime, fields and values arguments pass straight to
        /// EntityBase without checks here, so their agreement in count and order is left to the
        /// base class and its callers.
        /// </summary>
        public FenladexContextSettingsVEntity (
            DateTime? pointInTime,
            List<FieldDefinition> fields,
            List<Object> values) : base(DataContext.Current.FenladexContextSettingsVFactory, pointInTime, fields, values) {}

        /// <summary>
        ///  Create a (deep) copy of this entity.
        /// </summary>
        public new FenladexContextSettingsVEntity Clone() {
            // The "new" modifier hides EntityBase.Clone rather than overriding it, so a caller
            // holding this row as EntityBase gets the base method and the base return type. The
            // cast throws InvalidCastException if the base copy is ever not an
            // FenladexContextSettingsVEntity.
            return (FenladexContextSettingsVEntity)base.Clone();
        }

        /// <summary>
        /// Gets or sets the value of field ale_id.
        /// </summary>
        public Decimal? ale_id {
            get {
                // Every accessor looks the field definition up through
                // FenladexContextSettingsVFields.Current on each call rather than caching it, so
                // getters and setters always use the definitions current at call time. The type
                // argument of GetField must stay identical to the property type; changing one
                // without the other breaks the typed read.
                return GetField<Decimal?>(FenladexContextSettingsVFields.Current.ale_id);
            }
            set {
                // The setter writes through SetField with the same field definition the getter
                // reads, so a value set here is what the getter reads back. The pair must always
                // name the same field, or reads and writes would go to different columns.
                SetField(FenladexContextSettingsVFields.Current.ale_id, value);
            }
        }

        /// <summary>
        /// Gets or sets the value of field ale_usable_in_ui_flag.
        /// </summary>
        public Boolean? ale_usable_in_ui_flag {
            get {
                // Flags are Boolean? rather than Boolean, so a row can carry "not set" as a third
                // state next to true and false. Code testing this flag must handle null
                // explicitly, because a null value is neither true nor false.
                return GetField<Boolean?>(FenladexContextSettingsVFields.Current.ale_usable_in_ui_flag);
            }
            set {
                SetField(FenladexContextSettingsVFields.Current.ale_usable_in_ui_flag, value);
            }
        }

        /// <summary>
        /// Gets or sets the value of field apn_code.
        /// </summary>
        public String apn_code {
            get {
                // String columns have no nullable wrapper because String is already a reference
                // type. A missing value therefore arrives as a null reference, and callers must
                // check for it before calling string members.
                return GetField<String>(FenladexContextSettingsVFields.Current.apn_code);
            }
            set {
                SetField(FenladexContextSettingsVFields.Current.apn_code, value);
            }
        }

        /// <summary>
        /// Gets or sets the value of field apn_deployed_flag.
        /// </summary>
        public Boolean? apn_deployed_flag {
            get {
                return GetField<Boolean?>(FenladexContextSettingsVFields.Current.apn_deployed_flag);
            }
            set {
                SetField(FenladexContextSettingsVFields.Current.apn_deployed_flag, value);
            }
        }

        /// <summary>
        /// Gets or sets the value of field apn_id.
        /// </summary>
        public Decimal? apn_id {
            get {
                // Identifier columns are typed Decimal?, so arithmetic or comparison must first
                // check HasValue. Converting to int or long without that check throws on null, and
                // a narrowing cast can overflow for large decimals.
                return GetField<Decimal?>(FenladexContextSettingsVFields.Current.apn_id);
            }
            set {
                SetField(FenladexContextSettingsVFields.Current.apn_id, value);
            }
        }

        /// <summary>
        /// Gets or sets the value of field apn_name.
        /// </summary>
        public String apn_name {
            get {
                return GetField<String>(FenladexContextSettingsVFields.Current.apn_name);
            }
            set {
                SetField(FenladexContextSettingsVFields.Current.apn_name, value);
            }
        }

        /// <summary>
        /// Gets or sets the value of field apn_prefix.
        /// </summary>
        public String apn_prefix {
            get {
                return GetField<String>(FenladexContextSettingsVFields.Current.apn_prefix);
            }
            set {
                SetField(FenladexContextSettingsVFields.Current.apn_prefix, value);
            }
        }

        /// <summary>
        /// Gets or sets the value of field csg_column1.
        /// </summary>
        public String csg_column1 {
            get {
                // The csg_column1 through csg_column10 accessors are all String and differ only in
                // the field they name. Renaming or adding one means keeping the property name, its
                // field reference and its getter and setter in step.
                return GetField<String>(FenladexContextSettingsVFields.Current.csg_column1);
            }
            set {
                SetField(FenladexContextSettingsVFields.Current.csg_column1, value);
            }
        }

        /// <summary>
        /// Gets or sets the value of field csg_column10.
        /// </summary>
        public String csg_column10 {
            // csg_column10 is declared between csg_column1 and csg_column2 because the accessors
            // follow string order of their names, not numeric order. Nothing in the accessors
            // depends on this order.
            get {
                return GetField<String>(FenladexContextSettingsVFields.Current.csg_column10);
            }
            set {
                SetField(FenladexContextSettingsVFields.Current.csg_column10, value);
            }
        }

        /// <summary>
        /// Gets or sets the value of field csg_column2.
        /// </summary>
        public String csg_column2 {
            get {
                return GetField<String>(FenladexContextSettingsVFields.Current.csg_column2);
            }
            set {
                SetField(FenladexContextSettingsVFields.Current.csg_column2, value);
            }
        }

        /// <summary>
        /// Gets or sets the value of field csg_column3.
        /// </summary>
        public String csg_column3 {
            get {
                return GetField<String>(FenladexContextSettingsVFields.Current.csg_column3);
            }
            set {
                SetField(FenladexContextSettingsVFields.Current.csg_column3, value);
            }
        }

        /// <summary>
        /// Gets or sets the value of field csg_column4.
        /// </summary>
        public String csg_column4 {
            get {
                return GetField<String>(FenladexContextSettingsVFields.Current.csg_column4);
            }
            set {
                SetField(FenladexContextSettingsVFields.Current.csg_column4, value);
            }
        }

        /// <summary>
        /// Gets or sets the value of field csg_column5.
        /// </summary>
        public String csg_column5 {
            get {
                return GetField<String>(FenladexContextSettingsVFields.Current.csg_column5);
            }
            set {
                SetField(FenladexContextSettingsVFields.Current.csg_column5, value);
            }
        }

        /// <summary>
        /// Gets or sets the value of field csg_column6.
        /// </summary>
        public String csg_column6 {
            get {
                return GetField<String>(FenladexContextSettingsVFields.Current.csg_column6);
            }
            set {
                SetField(FenladexContextSettingsVFields.Current.csg_column6, value);
            }
        }

        /// <summary>
        /// Gets or sets the value of field csg_column7.
        /// </summary>
        public String csg_column7 {
            get {
                return GetField<String>(FenladexContextSettingsVFields.Current.csg_column7);
            }
            set {
                SetField(FenladexContextSettingsVFields.Current.csg_column7, value);
            }
        }

        /// <summary>
        /// Gets or sets the value of field csg_column8.
        /// </summary>
        public String csg_column8 {
            get {
                return GetField<String>(FenladexContextSettingsVFields.Current.csg_column8);
            }
            set {
                SetField(FenladexContextSettingsVFields.Current.csg_column8, value);
            }
        }

        /// <summary>
        /// Gets or sets the value of field csg_column9.
        /// </summary>
        public String csg_column9 {
            get {
                return GetField<String>(FenladexContextSettingsVFields.Current.csg_column9);
            }
            set {
                SetField(FenladexContextSettingsVFields.Current.csg_column9, value);
            }
        }

        /// <summary>
        /// Gets or sets the value of field csg_column_type.
        /// </summary>
        public String csg_column_type {
            get {
                // The value is handled as an opaque string here; no parsing or validation happens
                // on read or write.
                return GetField<String>(FenladexContextSettingsVFields.Current.csg_column_type);
            }
            set {
                SetField(FenladexContextSettingsVFields.Current.csg_column_type, value);
            }
        }

        /// <summary>
        /// Gets or sets the value of field csg_consecutive_failed_logons.
        /// </summary>
        public Decimal? csg_consecutive_failed_logons {
            get {
                // This counter is typed Decimal?, not an integer type. Incrementing it requires
                // handling null first, because adding 1 to a null Decimal? gives null, not 1.
                return GetField<Decimal?>(FenladexContextSettingsVFields.Current.csg_consecutive_failed_logons);
            }
            set {
                SetField(FenladexContextSettingsVFields.Current.csg_consecutive_failed_logons, value);
            }
        }

        /// <summary>
        /// Gets or sets the value of field csg_created_by.
        /// </summary>
        public String csg_created_by {
            get {
                return GetField<String>(FenladexContextSettingsVFields.Current.csg_created_by);
            }
            set {
                SetField(FenladexContextSettingsVFields.Current.csg_created_by, value);
            }
        }

        /// <summary>
        /// Gets or sets the value of field csg_created_in.
        /// </summary>
        public String csg_created_in {
            get {
                return GetField<String>(FenladexContextSettingsVFields.Current.csg_created_in);
            }
            set {
                SetField(FenladexContextSettingsVFields.Current.csg_created_in, value);
            }
        }

        /// <summary>
        /// Gets or sets the value of field csg_date_created.
        /// </summary>
        public DateTime? csg_date_created {
            get {
                return GetField<DateTime?>(FenladexContextSettingsVFields.Current.csg_date_created);
            }
            set {
                SetField(FenladexContextSettingsVFields.Current.csg_date_created, value);
            }
        }

        /// <summary>
        /// Gets or sets the value of field csg_date_first_logon.
        /// </summary>
        public DateTime? csg_date_first_logon {
            get {
                return GetField<DateTime?>(FenladexContextSettingsVFields.Current.csg_date_first_logon);
            }
            set {
                SetField(FenladexContextSettingsVFields.Current.csg_date_first_logon, value);
            }
        }

        /// <summary>
        /// Gets or sets the value of field csg_date_intrf_created.
        /// </summary>
        public DateTime? csg_date_intrf_created {
            get {
                return GetField<DateTime?>(FenladexContextSettingsVFields.Current.csg_date_intrf_created);
            }
            set {
                SetField(FenladexContextSettingsVFields.Current.csg_date_intrf_created, value);
            }
        }

        /// <summary>
        /// Gets or sets the value of field csg_date_intrf_last_updated.
        /// </summary>
        public DateTime? csg_date_intrf_last_updated {
            get {
                return GetField<DateTime?>(FenladexContextSettingsVFields.Current.csg_date_intrf_last_updated);
            }
            set {
                SetField(FenladexContextSettingsVFields.Current.csg_date_intrf_last_updated, value);
            }
        }

        /// <summary>
        /// Gets or sets the value of field csg_date_last_failed_logon.
        /// </summary>
        public DateTime? csg_date_last_failed_logon {
            get {
                // Comparing this value with csg_date_last_logon only gives a result when both are
                // non-null. A lifted comparison with one null operand returns false in both
                // directions.
                return GetField<DateTime?>(FenladexContextSettingsVFields.Current.csg_date_last_failed_logon);
            }
            set {
                SetField(FenladexContextSettingsVFields.Current.csg_date_last_failed_logon, value);
            }
        }

        /// <summary>
        /// Gets or sets the value of field csg_date_last_logon.
        /// </summary>
        public DateTime? csg_date_last_logon {
            get {
                return GetField<DateTime?>(FenladexContextSettingsVFields.Current.csg_date_last_logon);
            }
            set {
                SetField(FenladexContextSettingsVFields.Current.csg_date_last_logon, value);
            }
        }

        /// <summary>
        /// Gets or sets the value of field csg_date_last_updated.
        /// </summary>
        public DateTime? csg_date_last_updated {
            get {
                return GetField<DateTime?>(FenladexContextSettingsVFields.Current.csg_date_last_updated);
            }
            set {
                SetField(FenladexContextSettingsVFields.Current.csg_date_last_updated, value);
            }
        }

        /// <summary>
        /// Gets or sets the value of field csg_date_reporting.
        /// </summary>
        public DateTime? csg_date_reporting {
            get {
                return GetField<DateTime?>(FenladexContextSettingsVFields.Current.csg_date_reporting);
            }
            set {
                SetField(FenladexContextSettingsVFields.Current.csg_date_reporting, value);
            }
        }

        /// <summary>
        /// Gets or sets the value of field csg_id.
        /// </summary>
        public Decimal? csg_id {
            get {
                // Like every identifier here, this is settable, so a row can be given a new key in
                // memory. Whether that is persisted or allowed is decided outside these accessors.
                return GetField<Decimal?>(FenladexContextSettingsVFields.Current.csg_id);
            }
            set {
                SetField(FenladexContextSettingsVFields.Current.csg_id, value);
            }
        }

        /// <summary>
        /// Gets or sets the value of field csg_label.
        /// </summary>
        public String csg_label {
            get {
                return GetField<String>(FenladexContextSettingsVFields.Current.csg_label);
            }
            set {
                SetField(FenladexContextSettingsVFields.Current.csg_label, value);
            }
        }

        /// <summary>
        /// Gets or sets the value of field csg_nk.
        /// </summary>
        public String csg_nk {
            get {
                return GetField<String>(FenladexContextSettingsVFields.Current.csg_nk);
            }
            set {
                SetField(FenladexContextSettingsVFields.Current.csg_nk, value);
            }
        }

        /// <summary>
        /// Gets or sets the value of field csg_orig_system_group.
        /// </summary>
        public String csg_orig_system_group {
            get {
                return GetField<String>(FenladexContextSettingsVFields.Current.csg_orig_system_group);
            }
            set {
                SetField(FenladexContextSettingsVFields.Current.csg_orig_system_group, value);
            }
        }

        /// <summary>
        /// Gets or sets the value of field csg_orig_system_reference.
        /// </summary>
        public String csg_orig_system_reference {
            get {
                return GetField<String>(FenladexContextSettingsVFields.Current.csg_orig_system_reference);
            }
            set {
                SetField(FenladexContextSettingsVFields.Current.csg_orig_system_reference, value);
            }
        }

        /// <summary>
        /// Gets or sets the value of field csg_session_created.
        /// </summary>
        public String csg_session_created {
            get {
                return GetField<String>(FenladexContextSettingsVFields.Current.csg_session_created);
            }
            set {
                SetField(FenladexContextSettingsVFields.Current.csg_session_created, value);
            }
        }

        /// <summary>
        /// Gets or sets the value of field csg_session_updated.
        /// </summary>
        public String csg_session_updated {
            get {
                return GetField<String>(FenladexContextSettingsVFields.Current.csg_session_updated);
            }
            set {
                SetField(FenladexContextSettingsVFields.Current.csg_session_updated, value);
            }
        }

        /// <summary>
        /// Gets or sets the value of field csg_transaction_created.
        /// </summary>
        public Decimal? csg_transaction_created {
            get {
                // Transaction counters are Decimal? like the identifiers, and the same null checks
                // apply before arithmetic.
                return GetField<Decimal?>(FenladexContextSettingsVFields.Current.csg_transaction_created);
            }
            set {
                SetField(FenladexContextSettingsVFields.Current.csg_transaction_created, value);
            }
        }

        /// <summary>
        /// Gets or sets the value of field csg_transaction_updated.
        /// </summary>
        public Decimal? csg_transaction_updated {
            get {
                return GetField<Decimal?>(FenladexContextSettingsVFields.Current.csg_transaction_updated);
            }
            set {
                SetField(FenladexContextSettingsVFields.Current.csg_transaction_updated, value);
            }
        }

        /// <summary>
        /// Gets or sets the value of field csg_updated_by.
        /// </summary>
        public String csg_updated_by {
            get {
                return GetField<String>(FenladexContextSettingsVFields.Current.csg_updated_by);
            }
            set {
                SetField(FenladexContextSettingsVFields.Current.csg_updated_by, value);
            }
        }

        /// <summary>
        /// Gets or sets the value of field csg_updated_in.
        /// </summary>
        public String csg_updated_in {
            get {
                return GetField<String>(FenladexContextSettingsVFields.Current.csg_updated_in);
            }
            set {
                SetField(FenladexContextSettingsVFields.Current.csg_updated_in, value);
            }
        }

        /// <summary>
        /// Gets or sets the value of field lge_code.
        /// </summary>
        public String lge_code {
            get {
                return GetField<String>(FenladexContextSettingsVFields.Current.lge_code);
            }
            set {
                SetField(FenladexContextSettingsVFields.Current.lge_code, value);
            }
        }

        /// <summary>
        /// Gets or sets the value of field lge_description.
        /// </summary>
        public String lge_description {
            get {
                return GetField<String>(FenladexContextSettingsVFields.Current.lge_description);
            }
            set {
                SetField(FenladexContextSettingsVFields.Current.lge_description, value);
            }
        }

        /// <summary>
        /// Gets or sets the value of field lge_id.
        /// </summary>
        public Decimal? lge_id {
            get {
                // The lge_ columns repeat in FenladexControlExtensionsREntity but are read through a
                // different Fields class there. A value set on one row type never affects the
                // other.
                return GetField<Decimal?>(FenladexContextSettingsVFields.Current.lge_id);
            }
            set {
                SetField(FenladexContextSettingsVFields.Current.lge_id, value);
            }
        }

        /// <summary>
        /// Gets or sets the value of field lge_oracle_nls_date_format.
        /// </summary>
        public String lge_oracle_nls_date_format {
            get {
                // The value is stored as plain text and is neither parsed nor applied by this
                // accessor. Any use of it as a format string happens elsewhere.
                return GetField<String>(FenladexContextSettingsVFields.Current.lge_oracle_nls_date_format);
            }
            set {
                SetField(FenladexContextSettingsVFields.Current.lge_oracle_nls_date_format, value);
            }
        }

        /// <summary>
        /// Gets or sets the value of field lge_oracle_nls_language.
        /// </summary>
        public String lge_oracle_nls_language {
            get {
                return GetField<String>(FenladexContextSettingsVFields.Current.lge_oracle_nls_language);
            }
            set {
                SetField(FenladexContextSettingsVFields.Current.lge_oracle_nls_language, value);
            }
        }

        /// <summary>
        /// Gets or sets the value of field lge_oracle_nls_numeric_chars.
        /// </summary>
        public String lge_oracle_nls_numeric_chars {
            get {
                return GetField<String>(FenladexContextSettingsVFields.Current.lge_oracle_nls_numeric_chars);
            }
            set {
                SetField(FenladexContextSettingsVFields.Current.lge_oracle_nls_numeric_chars, value);
            }
        }

        /// <summary>
        /// Gets or sets the value of field lge_oracle_nls_territory.
        /// </summary>
        public String lge_oracle_nls_territory {
            get {
                return GetField<String>(FenladexContextSettingsVFields.Current.lge_oracle_nls_territory);
            }
            set {
                SetField(FenladexContextSettingsVFields.Current.lge_oracle_nls_territory, value);
            }
        }

        /// <summary>
        /// Gets or sets the value of field usr_code.
        /// </summary>
        public String usr_code {
            get {
                return GetField<String>(FenladexContextSettingsVFields.Current.usr_code);
            }
            set {
                SetField(FenladexContextSettingsVFields.Current.usr_code, value);
            }
        }

        /// <summary>
        /// Gets or sets the value of field usr_id.
        /// </summary>
        public Decimal? usr_id {
            get {
                // The user identifier is nullable like the others, so a row may exist with no user
                // attached. Code joining on it must allow for null.
                return GetField<Decimal?>(FenladexContextSettingsVFields.Current.usr_id);
            }
            set {
                SetField(FenladexContextSettingsVFields.Current.usr_id, value);
            }
        }

        /// <summary>
        /// Gets or sets the value of field usr_logon_code.
        /// </summary>
        public String usr_logon_code {
            get {
                return GetField<String>(FenladexContextSettingsVFields.Current.usr_logon_code);
            }
            set {
                SetField(FenladexContextSettingsVFields.Current.usr_logon_code, value);
            }
        }

        /// <summary>
        /// Gets or sets the value of field usr_name.
        /// </summary>
        public String usr_name {
            get {
                return GetField<String>(FenladexContextSettingsVFields.Current.usr_name);
            }
            set {
                SetField(FenladexContextSettingsVFields.Current.usr_name, value);
            }
        }

    }

}
