using System;
using Draritix.Data;
using Draritix.Data.Provider;
using Draritix.Producer.Data;
using System.Collections.Generic;
using Draritix.Configuration;
namespace Draritix.Producer.Data {
    /// <summary>
    /// Represents a result row of table FenladexControlExtensionsR.
    /// </summary>
    public class FenladexControlExtensionsREntity : EntityBase {

        /// <summary>
        /// The constructor takes the FenladexControlExtensionsRFactory from DataContext.Current, so
        /// the context must be in place before a row is made. The row keeps that factory even if
        /// the current context changes later.
        /// </summary>
        public FenladexControlExtensionsREntity (
            DateTime? pointInTime,
            List<FieldDefinition> fields,
            List<Object> values) : base(DataContext.Current.FenladexControlExtensionsRFactory, pointInTime, fields, values) {}

        /// <summary>
        ///  Create a (deep) copy of this entity.
        /// </summary>
        public new FenladexControlExtensionsREntity Clone() {
            // This hides EntityBase.Clone with "new" instead of overriding it, so which method
            // runs depends on the static type of the reference. The cast throws if the base copy
            // is not this type.
            return (FenladexControlExtensionsREntity)base.Clone();
        }

        /// <summary>
        /// Gets or sets the value of field apn_ref_table.
        /// </summary>
        public String apn_ref_table {
            get {
                // Accessors resolve their field through FenladexControlExtensionsRFields.Current on
                // every call. The getter type argument must match the property type exactly.
                return GetField<String>(FenladexControlExtensionsRFields.Current.apn_ref_table);
            }
            set {
                // Getter and setter must name the same field; otherwise a value written here would
                // not be the value read back.
                SetField(FenladexControlExtensionsRFields.Current.apn_ref_table, value);
            }
        }

        /// <summary>
        /// Gets or sets the value of field code.
        /// </summary>
        public String code {
            get {
                return GetField<String>(FenladexControlExtensionsRFields.Current.code);
            }
            set {
                SetField(FenladexControlExtensionsRFields.Current.code, value);
            }
        }

        /// <summary>
        /// Gets or sets the value of field dct_author_name.
        /// </summary>
        public String dct_author_name {
            get {
                return GetField<String>(FenladexControlExtensionsRFields.Current.dct_author_name);
            }
            set {
                SetField(FenladexControlExtensionsRFields.Current.dct_author_name, value);
            }
        }

        /// <summary>
        /// Gets or sets the value of field dct_classifications.
        /// </summary>
        public String dct_classifications {
            get {
                return GetField<String>(FenladexControlExtensionsRFields.Current.dct_classifications);
            }
            set {
                SetField(FenladexControlExtensionsRFields.Current.dct_classifications, value);
            }
        }

        /// <summary>
        /// Gets or sets the value of field dct_classifications_c.
        /// </summary>
        public String dct_classifications_c {
            get {
                // The _c column is a separate String field, distinct from dct_classifications.
                // Setting one does not change the other through these accessors, so code relying
                // on both must set both.
                return GetField<String>(FenladexControlExtensionsRFields.Current.dct_classifications_c);
            }
            set {
                SetField(FenladexControlExtensionsRFields.Current.dct_classifications_c, value);
            }
        }

        /// <summary>
        /// Gets or sets the value of field dct_comment.
        /// </summary>
        public String dct_comment {
            get {
                return GetField<String>(FenladexControlExtensionsRFields.Current.dct_comment);
            }
            set {
                SetField(FenladexControlExtensionsRFields.Current.dct_comment, value);
            }
        }

        /// <summary>
        /// Gets or sets the value of field dct_date_created.
        /// </summary>
        public DateTime? dct_date_created {
            get {
                return GetField<DateTime?>(FenladexControlExtensionsRFields.Current.dct_date_created);
            }
            set {
                SetField(FenladexControlExtensionsRFields.Current.dct_date_created, value);
            }
        }

        /// <summary>
        /// Gets or sets the value of field dct_date_received.
        /// </summary>
        public DateTime? dct_date_received {
            get {
                return GetField<DateTime?>(FenladexControlExtensionsRFields.Current.dct_date_received);
            }
            set {
                SetField(FenladexControlExtensionsRFields.Current.dct_date_received, value);
            }
        }

        /// <summary>
        /// Gets or sets the value of field dct_date_save_until.
        /// </summary>
        public DateTime? dct_date_save_until {
            get {
                // A null value here means no date is present. Comparisons against it must check
                // HasValue, because a lifted comparison with null is always false.
                return GetField<DateTime?>(FenladexControlExtensionsRFields.Current.dct_date_save_until);
            }
            set {
                SetField(FenladexControlExtensionsRFields.Current.dct_date_save_until, value);
            }
        }

        /// <summary>
        /// Gets or sets the value of field dct_email_address_from.
        /// </summary>
        public String dct_email_address_from {
            get {
                return GetField<String>(FenladexControlExtensionsRFields.Current.dct_email_address_from);
            }
            set {
                SetField(FenladexControlExtensionsRFields.Current.dct_email_address_from, value);
            }
        }

        /// <summary>
        /// Gets or sets the value of field dct_email_address_to.
        /// </summary>
        public String dct_email_address_to {
            get {
                return GetField<String>(FenladexControlExtensionsRFields.Current.dct_email_address_to);
            }
            set {
                SetField(FenladexControlExtensionsRFields.Current.dct_email_address_to, value);
            }
        }

        /// <summary>
        /// Gets or sets the value of field dct_file_checksum.
        /// </summary>
        public String dct_file_checksum {
            get {
                return GetField<String>(FenladexControlExtensionsRFields.Current.dct_file_checksum);
            }
            set {
                SetField(FenladexControlExtensionsRFields.Current.dct_file_checksum, value);
            }
        }

        /// <summary>
        /// Gets or sets the value of field dct_file_content.
        /// </summary>
        public Byte[] dct_file_content {
            get {
                // Byte[] is a reference type, so null and an empty array are distinct states. Code
                // reading this must handle both, and whether the returned array is shared with the
                // row is decided by EntityBase.
                return GetField<Byte[]>(FenladexControlExtensionsRFields.Current.dct_file_content);
            }
            set {
                SetField(FenladexControlExtensionsRFields.Current.dct_file_content, value);
            }
        }

        /// <summary>
        /// Gets or sets the value of field dct_file_content_blob.
        /// </summary>
        public Byte[] dct_file_content_blob {
            get {
                // This is a separate field from dct_file_content. Each byte array property reads
                // and writes only its own field, so they can hold different content at once.
                return GetField<Byte[]>(FenladexControlExtensionsRFields.Current.dct_file_content_blob);
            }
            set {
                SetField(FenladexControlExtensionsRFields.Current.dct_file_content_blob, value);
            }
        }

        /// <summary>
        /// Gets or sets the value of field dct_file_name.
        /// </summary>
        public String dct_file_name {
            get {
                return GetField<String>(FenladexControlExtensionsRFields.Current.dct_file_name);
            }
            set {
                SetField(FenladexControlExtensionsRFields.Current.dct_file_name, value);
            }
        }

        /// <summary>
        /// Gets or sets the value of field dct_file_size.
        /// </summary>
        public Decimal? dct_file_size {
            get {
                // The size is Decimal?, and null means no size was recorded, not a size of zero.
                // Converting to long without checking HasValue throws on null.
                return GetField<Decimal?>(FenladexControlExtensionsRFields.Current.dct_file_size);
            }
            set {
                SetField(FenladexControlExtensionsRFields.Current.dct_file_size, value);
            }
        }

        /// <summary>
        /// Gets or sets the value of field dct_file_size_c.
        /// </summary>
        public String dct_file_size_c {
            get {
                // This String column is independent of the numeric dct_file_size. Setting one does
                // not update the other, so the two can disagree unless both are set.
                return GetField<String>(FenladexControlExtensionsRFields.Current.dct_file_size_c);
            }
            set {
                SetField(FenladexControlExtensionsRFields.Current.dct_file_size_c, value);
            }
        }

        /// <summary>
        /// Gets or sets the value of field dct_file_url.
        /// </summary>
        public String dct_file_url {
            get {
                return GetField<String>(FenladexControlExtensionsRFields.Current.dct_file_url);
            }
            set {
                SetField(FenladexControlExtensionsRFields.Current.dct_file_url, value);
            }
        }

        /// <summary>
        /// Gets or sets the value of field dct_global_flag.
        /// </summary>
        public Boolean? dct_global_flag {
            get {
                // A nullable flag gives three states. Treating null as false has to be done
                // explicitly, for example with GetValueOrDefault().
                return GetField<Boolean?>(FenladexControlExtensionsRFields.Current.dct_global_flag);
            }
            set {
                SetField(FenladexControlExtensionsRFields.Current.dct_global_flag, value);
            }
        }

        /// <summary>
        /// Gets or sets the value of field dct_load_order.
        /// </summary>
        public Decimal? dct_load_order {
            get {
                // The load order is Decimal?, so rows with a null order must be placed explicitly
                // when sorting. In LINQ OrderBy, nulls sort before any value.
                return GetField<Decimal?>(FenladexControlExtensionsRFields.Current.dct_load_order);
            }
            set {
                SetField(FenladexControlExtensionsRFields.Current.dct_load_order, value);
            }
        }

        /// <summary>
        /// Gets or sets the value of field dct_number_of_characters.
        /// </summary>
        public Decimal? dct_number_of_characters {
            get {
                // Counts in this row are Decimal? and null means "not recorded"; code summing them
                // must decide how null contributes.
                return GetField<Decimal?>(FenladexControlExtensionsRFields.Current.dct_number_of_characters);
            }
            set {
                SetField(FenladexControlExtensionsRFields.Current.dct_number_of_characters, value);
            }
        }

        /// <summary>
        /// Gets or sets the value of field dct_number_of_pages.
        /// </summary>
        public Decimal? dct_number_of_pages {
            get {
                return GetField<Decimal?>(FenladexControlExtensionsRFields.Current.dct_number_of_pages);
            }
            set {
                SetField(FenladexControlExtensionsRFields.Current.dct_number_of_pages, value);
            }
        }

        /// <summary>
        /// Gets or sets the value of field dct_number_of_tokens.
        /// </summary>
        public Decimal? dct_number_of_tokens {
            get {
                return GetField<Decimal?>(FenladexControlExtensionsRFields.Current.dct_number_of_tokens);
            }
            set {
                SetField(FenladexControlExtensionsRFields.Current.dct_number_of_tokens, value);
            }
        }

        /// <summary>
        /// Gets or sets the value of field dct_number_of_words.
        /// </summary>
        public Decimal? dct_number_of_words {
            get {
                return GetField<Decimal?>(FenladexControlExtensionsRFields.Current.dct_number_of_words);
            }
            set {
                SetField(FenladexControlExtensionsRFields.Current.dct_number_of_words, value);
            }
        }

        /// <summary>
        /// Gets or sets the value of field dct_ocr_applied_flag.
        /// </summary>
        public Boolean? dct_ocr_applied_flag {
            get {
                // The flag can be null as well as true or false, so a plain if on it will not
                // compile without a null check or a value conversion.
                return GetField<Boolean?>(FenladexControlExtensionsRFields.Current.dct_ocr_applied_flag);
            }
            set {
                SetField(FenladexControlExtensionsRFields.Current.dct_ocr_applied_flag, value);
            }
        }

        /// <summary>
        /// Gets or sets the value of field dct_physical_location.
        /// </summary>
        public String dct_physical_location {
            get {
                return GetField<String>(FenladexControlExtensionsRFields.Current.dct_physical_location);
            }
            set {
                SetField(FenladexControlExtensionsRFields.Current.dct_physical_location, value);
            }
        }

        /// <summary>
        /// Gets or sets the value of field dct_printable_flag.
        /// </summary>
        public Boolean? dct_printable_flag {
            get {
                return GetField<Boolean?>(FenladexControlExtensionsRFields.Current.dct_printable_flag);
            }
            set {
                SetField(FenladexControlExtensionsRFields.Current.dct_printable_flag, value);
            }
        }

        /// <summary>
        /// Gets or sets the value of field dct_properties.
        /// </summary>
        public String dct_properties {
            get {
                return GetField<String>(FenladexControlExtensionsRFields.Current.dct_properties);
            }
            set {
                SetField(FenladexControlExtensionsRFields.Current.dct_properties, value);
            }
        }

        /// <summary>
        /// Gets or sets the value of field dct_ref_nk.
        /// </summary>
        public String dct_ref_nk {
            get {
                return GetField<String>(FenladexControlExtensionsRFields.Current.dct_ref_nk);
            }
            set {
                SetField(FenladexControlExtensionsRFields.Current.dct_ref_nk, value);
            }
        }

        /// <summary>
        /// Gets or sets the value of field dct_ref_table.
        /// </summary>
        public String dct_ref_table {
            get {
                return GetField<String>(FenladexControlExtensionsRFields.Current.dct_ref_table);
            }
            set {
                SetField(FenladexControlExtensionsRFields.Current.dct_ref_table, value);
            }
        }

        /// <summary>
        /// Gets or sets the value of field dct_ref_table_label.
        /// </summary>
        public String dct_ref_table_label {
            get {
                return GetField<String>(FenladexControlExtensionsRFields.Current.dct_ref_table_label);
            }
            set {
                SetField(FenladexControlExtensionsRFields.Current.dct_ref_table_label, value);
            }
        }

        /// <summary>
        /// Gets or sets the value of field dct_search.
        /// </summary>
        public String dct_search {
            get {
                return GetField<String>(FenladexControlExtensionsRFields.Current.dct_search);
            }
            set {
                SetField(FenladexControlExtensionsRFields.Current.dct_search, value);
            }
        }

        /// <summary>
        /// Gets or sets the value of field dct_status.
        /// </summary>
        public String dct_status {
            get {
                return GetField<String>(FenladexControlExtensionsRFields.Current.dct_status);
            }
            set {
                SetField(FenladexControlExtensionsRFields.Current.dct_status, value);
            }
        }

        /// <summary>
        /// Gets or sets the value of field dct_thumbnail.
        /// </summary>
        public Byte[] dct_thumbnail {
            get {
                // Like the other byte array fields, this may be null or empty, and the two states
                // are distinct.
                return GetField<Byte[]>(FenladexControlExtensionsRFields.Current.dct_thumbnail);
            }
            set {
                SetField(FenladexControlExtensionsRFields.Current.dct_thumbnail, value);
            }
        }

        /// <summary>
        /// Gets or sets the value of field dct_title.
        /// </summary>
        public String dct_title {
            get {
                return GetField<String>(FenladexControlExtensionsRFields.Current.dct_title);
            }
            set {
                SetField(FenladexControlExtensionsRFields.Current.dct_title, value);
            }
        }

        /// <summary>
        /// Gets or sets the value of field dct_type.
        /// </summary>
        public String dct_type {
            get {
                return GetField<String>(FenladexControlExtensionsRFields.Current.dct_type);
            }
            set {
                SetField(FenladexControlExtensionsRFields.Current.dct_type, value);
            }
        }

        /// <summary>
        /// Gets or sets the value of field dct_unique_identification.
        /// </summary>
        public String dct_unique_identification {
            get {
                return GetField<String>(FenladexControlExtensionsRFields.Current.dct_unique_identification);
            }
            set {
                SetField(FenladexControlExtensionsRFields.Current.dct_unique_identification, value);
            }
        }

        /// <summary>
        /// Gets or sets the value of field dct_version_number.
        /// </summary>
        public Decimal? dct_version_number {
            get {
                // The version number is Decimal?, so code comparing versions must handle a row
                // with no version first.
                return GetField<Decimal?>(FenladexControlExtensionsRFields.Current.dct_version_number);
            }
            set {
                SetField(FenladexControlExtensionsRFields.Current.dct_version_number, value);
            }
        }

        /// <summary>
        /// Gets or sets the value of field id.
        /// </summary>
        public Decimal? id {
            get {
                // The key column here is named plainly "id", unlike the prefixed keys in the other
                // row type. Code moving values between the two types must map names by hand.
                return GetField<Decimal?>(FenladexControlExtensionsRFields.Current.id);
            }
            set {
                SetField(FenladexControlExtensionsRFields.Current.id, value);
            }
        }

        /// <summary>
        /// Gets or sets the value of field lge_code.
        /// </summary>
        public String lge_code {
            get {
                // The same column name exists in FenladexContextSettingsVEntity but is bound here to
                // FenladexControlExtensionsRFields, so the two accessors are independent.
                return GetField<String>(FenladexControlExtensionsRFields.Current.lge_code);
            }
            set {
                SetField(FenladexControlExtensionsRFields.Current.lge_code, value);
            }
        }

        /// <summary>
        /// Gets or sets the value of field lge_description.
        /// </summary>
        public String lge_description {
            get {
                return GetField<String>(FenladexControlExtensionsRFields.Current.lge_description);
            }
            set {
                SetField(FenladexControlExtensionsRFields.Current.lge_description, value);
            }
        }

    }

}
