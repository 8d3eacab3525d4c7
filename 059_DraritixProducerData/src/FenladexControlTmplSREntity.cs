/*
 * Holds one record as properties over the lists passed in, with the values kept in EntityBase and
 * reached through the inherited GetField and SetField. Each accessor fetches its definition from
 * FenladexControlTmplSRFields.Current when it runs. Clone returns a copy typed as this class.
 * Neither this class nor FenladexControlTemplatesREntity has a conversion method, so moving a
 * record between the two means reading each property from one and writing it to the other.
 */
using System;
using System.Collections.Generic;
using Draritix.Data;

namespace Draritix.Producer.Data
{
  /// <summary>
  /// Same field layout as FenladexControlTemplatesREntity, but bound to FenladexControlTmplSRFields and
  /// its own factory. The two types are not interchangeable, and instances cannot be cast from one
  /// to the other.
  /// </summary>
  public class FenladexControlTmplSREntity : EntityBase
  {
     /// <summary>
     /// DataContext.Current supplies FenladexControlTmplSRFactory at construction, so the record stays
     /// tied to the context that was current when it was created. The fields and values lists must
     /// correspond by position.
     /// </summary>
     public FenladexControlTmplSREntity(DateTime? pointInTime, List<FieldDefinition> fields, List<object> values)
     : base(DataContext.Current.FenladexControlTmplSRFactory, pointInTime, fields, values)
     {}

     /// <summary>
     /// Because this hides the base Clone rather than overriding it, which version runs depends on
     /// the static type of the reference the call is made through.
     /// </summary>
     public new FenladexControlTmplSREntity Clone()
     {
       // If base.Clone returns some other EntityBase type, this cast throws InvalidCastException;
       // a null result is returned as null.
       return (FenladexControlTmplSREntity) base.Clone();
     }
     /// <summary>
     /// Every accessor here names FenladexControlTmplSRFields. Code copied from the sibling class
     /// without changing that reference would bind the property to the other class's definition.
     /// </summary>
     public string apn_ref_table
     {
        // The definition is fetched through Current on each get and set, so a different Current
        // object takes effect on the very next access.
        get                 { return GetField<string>(FenladexControlTmplSRFields.Current.apn_ref_table); }
        set                 { SetField(FenladexControlTmplSRFields.Current.apn_ref_table, value); }
     }
     public string code
     {
        get                 { return GetField<string>(FenladexControlTmplSRFields.Current.code); }
        set                 { SetField(FenladexControlTmplSRFields.Current.code, value); }
     }
     public string content_appl_code
     {
        get                 { return GetField<string>(FenladexControlTmplSRFields.Current.content_appl_code); }
        set                 { SetField(FenladexControlTmplSRFields.Current.content_appl_code, value); }
     }
     public string dct_author_name
     {
        get                 { return GetField<string>(FenladexControlTmplSRFields.Current.dct_author_name); }
        set                 { SetField(FenladexControlTmplSRFields.Current.dct_author_name, value); }
     }
     public string dct_classifications
     {
        get                 { return GetField<string>(FenladexControlTmplSRFields.Current.dct_classifications); }
        set                 { SetField(FenladexControlTmplSRFields.Current.dct_classifications, value); }
     }
     /// <summary>
     /// dct_classifications_c has its own definition and is never derived from dct_classifications
     /// in this class.
     /// </summary>
     public string dct_classifications_c
     {
        get                 { return GetField<string>(FenladexControlTmplSRFields.Current.dct_classifications_c); }
        set                 { SetField(FenladexControlTmplSRFields.Current.dct_classifications_c, value); }
     }
     public string dct_comment
     {
        get                 { return GetField<string>(FenladexControlTmplSRFields.Current.dct_comment); }
        set                 { SetField(FenladexControlTmplSRFields.Current.dct_comment, value); }
     }
     /// <summary>
     /// Sorting records by this date with OrderBy puts null entries first, because the default
     /// comparer for DateTime? ranks null below every value.
     /// </summary>
     public DateTime? dct_date_created
     {
        get                 { return GetField<DateTime?>(FenladexControlTmplSRFields.Current.dct_date_created); }
        set                 { SetField(FenladexControlTmplSRFields.Current.dct_date_created, value); }
     }
     public DateTime? dct_date_received
     {
        get                 { return GetField<DateTime?>(FenladexControlTmplSRFields.Current.dct_date_received); }
        set                 { SetField(FenladexControlTmplSRFields.Current.dct_date_received, value); }
     }
     /// <summary>
     /// HasValue separates a missing date from a real one. An explicitly stored DateTime.MinValue
     /// still reports HasValue as true.
     /// </summary>
     public DateTime? dct_date_save_until
     {
        get                 { return GetField<DateTime?>(FenladexControlTmplSRFields.Current.dct_date_save_until); }
        set                 { SetField(FenladexControlTmplSRFields.Current.dct_date_save_until, value); }
     }
     public string dct_email_address_from
     {
        get                 { return GetField<string>(FenladexControlTmplSRFields.Current.dct_email_address_from); }
        set                 { SetField(FenladexControlTmplSRFields.Current.dct_email_address_from, value); }
     }
     public string dct_email_address_to
     {
        get                 { return GetField<string>(FenladexControlTmplSRFields.Current.dct_email_address_to); }
        set                 { SetField(FenladexControlTmplSRFields.Current.dct_email_address_to, value); }
     }
     public string dct_file_checksum
     {
        get                 { return GetField<string>(FenladexControlTmplSRFields.Current.dct_file_checksum); }
        set                 { SetField(FenladexControlTmplSRFields.Current.dct_file_checksum, value); }
     }
     /// <summary>
     /// The content and blob entries are written separately. Assigning one through this class
     /// leaves no trace in the other's definition, so both must be set when both are expected.
     /// </summary>
     public byte[] dct_file_content
     {
        get                 { return GetField<byte[]>(FenladexControlTmplSRFields.Current.dct_file_content); }
        set                 { SetField(FenladexControlTmplSRFields.Current.dct_file_content, value); }
     }
     public byte[] dct_file_content_blob
     {
        get                 { return GetField<byte[]>(FenladexControlTmplSRFields.Current.dct_file_content_blob); }
        set                 { SetField(FenladexControlTmplSRFields.Current.dct_file_content_blob, value); }
     }
     public string dct_file_name
     {
        get                 { return GetField<string>(FenladexControlTmplSRFields.Current.dct_file_name); }
        set                 { SetField(FenladexControlTmplSRFields.Current.dct_file_name, value); }
     }
     /// <summary>
     /// Sum(e =&gt; e.dct_file_size) skips null entries. Three records holding 100m, null and 50m
     /// give 150m, not a null total.
     /// </summary>
     public decimal? dct_file_size
     {
        get                 { return GetField<decimal?>(FenladexControlTmplSRFields.Current.dct_file_size); }
        set                 { SetField(FenladexControlTmplSRFields.Current.dct_file_size, value); }
     }
     public string dct_file_size_c
     {
        get                 { return GetField<string>(FenladexControlTmplSRFields.Current.dct_file_size_c); }
        set                 { SetField(FenladexControlTmplSRFields.Current.dct_file_size_c, value); }
     }
     public string dct_file_url
     {
        get                 { return GetField<string>(FenladexControlTmplSRFields.Current.dct_file_url); }
        set                 { SetField(FenladexControlTmplSRFields.Current.dct_file_url, value); }
     }
     /// <summary>
     /// Average over these counts also ignores nulls. 10m, null and 20m average to 15m, not 10m,
     /// and an all-null set gives null.
     /// </summary>
     public decimal? dct_number_of_characters
     {
        get                 { return GetField<decimal?>(FenladexControlTmplSRFields.Current.dct_number_of_characters); }
        set                 { SetField(FenladexControlTmplSRFields.Current.dct_number_of_characters, value); }
     }
     public decimal? dct_number_of_pages
     {
        get                 { return GetField<decimal?>(FenladexControlTmplSRFields.Current.dct_number_of_pages); }
        set                 { SetField(FenladexControlTmplSRFields.Current.dct_number_of_pages, value); }
     }
     public decimal? dct_number_of_tokens
     {
        get                 { return GetField<decimal?>(FenladexControlTmplSRFields.Current.dct_number_of_tokens); }
        set                 { SetField(FenladexControlTmplSRFields.Current.dct_number_of_tokens, value); }
     }
     public decimal? dct_number_of_words
     {
        get                 { return GetField<decimal?>(FenladexControlTmplSRFields.Current.dct_number_of_words); }
        set                 { SetField(FenladexControlTmplSRFields.Current.dct_number_of_words, value); }
     }
     /// <summary>
     /// A bool? cannot go into an if directly. dct_ocr_applied_flag ?? false maps an unset entry to
     /// false, and ?? true maps it to true.
     /// </summary>
     public bool? dct_ocr_applied_flag
     {
        get                 { return GetField<bool?>(FenladexControlTmplSRFields.Current.dct_ocr_applied_flag); }
        set                 { SetField(FenladexControlTmplSRFields.Current.dct_ocr_applied_flag, value); }
     }
     public string dct_physical_location
     {
        get                 { return GetField<string>(FenladexControlTmplSRFields.Current.dct_physical_location); }
        set                 { SetField(FenladexControlTmplSRFields.Current.dct_physical_location, value); }
     }
     /// <summary>
     /// Combining flags with &amp; follows three-valued logic. null &amp; false is false, but null
     /// &amp; true is null.
     /// </summary>
     public bool? dct_printable_flag
     {
        get                 { return GetField<bool?>(FenladexControlTmplSRFields.Current.dct_printable_flag); }
        set                 { SetField(FenladexControlTmplSRFields.Current.dct_printable_flag, value); }
     }
     public string dct_properties
     {
        get                 { return GetField<string>(FenladexControlTmplSRFields.Current.dct_properties); }
        set                 { SetField(FenladexControlTmplSRFields.Current.dct_properties, value); }
     }
     public string dct_ref_nk
     {
        get                 { return GetField<string>(FenladexControlTmplSRFields.Current.dct_ref_nk); }
        set                 { SetField(FenladexControlTmplSRFields.Current.dct_ref_nk, value); }
     }
     public string dct_ref_table
     {
        get                 { return GetField<string>(FenladexControlTmplSRFields.Current.dct_ref_table); }
        set                 { SetField(FenladexControlTmplSRFields.Current.dct_ref_table, value); }
     }
     public string dct_ref_table_label
     {
        get                 { return GetField<string>(FenladexControlTmplSRFields.Current.dct_ref_table_label); }
        set                 { SetField(FenladexControlTmplSRFields.Current.dct_ref_table_label, value); }
     }
     public string dct_search
     {
        get                 { return GetField<string>(FenladexControlTmplSRFields.Current.dct_search); }
        set                 { SetField(FenladexControlTmplSRFields.Current.dct_search, value); }
     }
     public string dct_status
     {
        get                 { return GetField<string>(FenladexControlTmplSRFields.Current.dct_status); }
        set                 { SetField(FenladexControlTmplSRFields.Current.dct_status, value); }
     }
     /// <summary>
     /// Two thumbnails must be compared by content with SequenceEqual. The == operator on byte[]
     /// compares references, so equal images held in different arrays compare unequal.
     /// </summary>
     public byte[] dct_thumbnail
     {
        get                 { return GetField<byte[]>(FenladexControlTmplSRFields.Current.dct_thumbnail); }
        set                 { SetField(FenladexControlTmplSRFields.Current.dct_thumbnail, value); }
     }
     public string dct_title
     {
        get                 { return GetField<string>(FenladexControlTmplSRFields.Current.dct_title); }
        set                 { SetField(FenladexControlTmplSRFields.Current.dct_title, value); }
     }
     public string dct_type
     {
        get                 { return GetField<string>(FenladexControlTmplSRFields.Current.dct_type); }
        set                 { SetField(FenladexControlTmplSRFields.Current.dct_type, value); }
     }
     public string dct_unique_identification
     {
        get                 { return GetField<string>(FenladexControlTmplSRFields.Current.dct_unique_identification); }
        set                 { SetField(FenladexControlTmplSRFields.Current.dct_unique_identification, value); }
     }
     /// <summary>
     /// Decimal keeps scale, so 3.0m prints as "3.0" and 3m as "3", though the two are equal under
     /// ==.
     /// </summary>
     public decimal? dct_version_number
     {
        get                 { return GetField<decimal?>(FenladexControlTmplSRFields.Current.dct_version_number); }
        set                 { SetField(FenladexControlTmplSRFields.Current.dct_version_number, value); }
     }
     /// <summary>
     /// Ids that differ only in scale, such as 7m and 7.00m, are equal decimals and map to the same
     /// dictionary entry. A null id cannot be added as a Dictionary key and throws
     /// ArgumentNullException.
     /// </summary>
     public decimal? id
     {
        get                 { return GetField<decimal?>(FenladexControlTmplSRFields.Current.id); }
        set                 { SetField(FenladexControlTmplSRFields.Current.id, value); }
     }
     /// <summary>
     /// lge_code and lge_description are written separately, and neither setter updates the other.
     /// </summary>
     public string lge_code
     {
        get                 { return GetField<string>(FenladexControlTmplSRFields.Current.lge_code); }
        set                 { SetField(FenladexControlTmplSRFields.Current.lge_code, value); }
     }
     public string lge_description
     {
        get                 { return GetField<string>(FenladexControlTmplSRFields.Current.lge_description); }
        set                 { SetField(FenladexControlTmplSRFields.Current.lge_description, value); }
     }
  } // FenladexControlTmplSREntity
} // Draritix.Producer.Data
