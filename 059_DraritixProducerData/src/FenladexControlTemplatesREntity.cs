/*
 * Wraps one record in typed properties. The constructor passes the field and value lists to
 * EntityBase, along with the factory taken from DataContext.Current. After that, each getter or
 * setter looks up its definition on FenladexControlTemplatesRFields.Current when it runs and hands
 * it to the inherited GetField or SetField. The class declares no fields of its own, so the values
 * stay in the base object. Clone hides the base method and returns a copy typed as this class.
 * Every property type is a reference type or a nullable type, so any entry can read back as null.
 */
using System;
using System.Collections.Generic;
using Draritix.Data;

namespace Draritix.Producer.Data
{
  /// <summary>
  /// Typed record over a field list. Each property reads or writes the entry named by the matching
  /// FenladexControlTemplatesRFields.Current definition, so a property is only as correct as that
  /// definition.
  /// </summary>
  public class FenladexControlTemplatesREntity : EntityBase
  {
     /// <summary>
     /// DataContext.Current is read once, as a constructor argument, so the factory is fixed for
     /// the life of the record. If Current is null, that member access throws
     /// NullReferenceException before EntityBase runs. pointInTime may be null and, like both
     /// lists, is passed on unchecked.
     /// </summary>
     public FenladexControlTemplatesREntity(DateTime? pointInTime, List<FieldDefinition> fields, List<object> values)
     : base(DataContext.Current.FenladexControlTemplatesRFactory, pointInTime, fields, values)
     {}

     /// <summary>
     /// The new modifier hides EntityBase.Clone instead of overriding it. Code that holds the
     /// record as EntityBase still calls the base method and gets an EntityBase-typed result; only
     /// a call made through this type reaches this version.
     /// </summary>
     public new FenladexControlTemplatesREntity Clone()
     {
       // The explicit cast succeeds only when base.Clone returns an instance of this class or a
       // subclass. Any other type throws InvalidCastException, and a null result passes through as
       // null.
       return (FenladexControlTemplatesREntity) base.Clone();
     }
     /// <summary>
     /// The getter and setter must name the same definition member. If they drift apart, a value
     /// written through the property is not the value read back through it.
     /// </summary>
     public string apn_ref_table
     {
        // Current is evaluated on every access, not cached. Replacing
        // FenladexControlTemplatesRFields.Current changes the definition used from the next call
        // on, including for records that already exist.
        get                 { return GetField<string>(FenladexControlTemplatesRFields.Current.apn_ref_table); }
        set                 { SetField(FenladexControlTemplatesRFields.Current.apn_ref_table, value); }
     }
     public string code
     {
        get                 { return GetField<string>(FenladexControlTemplatesRFields.Current.code); }
        set                 { SetField(FenladexControlTemplatesRFields.Current.code, value); }
     }
     public string content_appl_code
     {
        get                 { return GetField<string>(FenladexControlTemplatesRFields.Current.content_appl_code); }
        set                 { SetField(FenladexControlTemplatesRFields.Current.content_appl_code, value); }
     }
     public string dct_author_name
     {
        get                 { return GetField<string>(FenladexControlTemplatesRFields.Current.dct_author_name); }
        set                 { SetField(FenladexControlTemplatesRFields.Current.dct_author_name, value); }
     }
     /// <summary>
     /// dct_classifications and dct_classifications_c each have their own definition. Setting one
     /// through this class does nothing to the other, so code that needs both to agree must write
     /// both.
     /// </summary>
     public string dct_classifications
     {
        get                 { return GetField<string>(FenladexControlTemplatesRFields.Current.dct_classifications); }
        set                 { SetField(FenladexControlTemplatesRFields.Current.dct_classifications, value); }
     }
     public string dct_classifications_c
     {
        get                 { return GetField<string>(FenladexControlTemplatesRFields.Current.dct_classifications_c); }
        set                 { SetField(FenladexControlTemplatesRFields.Current.dct_classifications_c, value); }
     }
     public string dct_comment
     {
        get                 { return GetField<string>(FenladexControlTemplatesRFields.Current.dct_comment); }
        set                 { SetField(FenladexControlTemplatesRFields.Current.dct_comment, value); }
     }
     /// <summary>
     /// Comparisons on this nullable date are lifted. When it is null, both dct_date_created &lt;
     /// DateTime.Now and dct_date_created &gt; DateTime.Now are false, so a null entry drops out of
     /// either filter.
     /// </summary>
     public DateTime? dct_date_created
     {
        get                 { return GetField<DateTime?>(FenladexControlTemplatesRFields.Current.dct_date_created); }
        set                 { SetField(FenladexControlTemplatesRFields.Current.dct_date_created, value); }
     }
     public DateTime? dct_date_received
     {
        get                 { return GetField<DateTime?>(FenladexControlTemplatesRFields.Current.dct_date_received); }
        set                 { SetField(FenladexControlTemplatesRFields.Current.dct_date_received, value); }
     }
     /// <summary>
     /// Reading .Value on a null result throws InvalidOperationException. GetValueOrDefault()
     /// instead yields DateTime.MinValue, which compares earlier than any date that was actually
     /// set.
     /// </summary>
     public DateTime? dct_date_save_until
     {
        get                 { return GetField<DateTime?>(FenladexControlTemplatesRFields.Current.dct_date_save_until); }
        set                 { SetField(FenladexControlTemplatesRFields.Current.dct_date_save_until, value); }
     }
     public string dct_email_address_from
     {
        get                 { return GetField<string>(FenladexControlTemplatesRFields.Current.dct_email_address_from); }
        set                 { SetField(FenladexControlTemplatesRFields.Current.dct_email_address_from, value); }
     }
     public string dct_email_address_to
     {
        get                 { return GetField<string>(FenladexControlTemplatesRFields.Current.dct_email_address_to); }
        set                 { SetField(FenladexControlTemplatesRFields.Current.dct_email_address_to, value); }
     }
     /// <summary>
     /// The checksum is a plain string. This class neither computes it from dct_file_content nor
     /// checks it against that content.
     /// </summary>
     public string dct_file_checksum
     {
        get                 { return GetField<string>(FenladexControlTemplatesRFields.Current.dct_file_checksum); }
        set                 { SetField(FenladexControlTemplatesRFields.Current.dct_file_checksum, value); }
     }
     /// <summary>
     /// dct_file_content and dct_file_content_blob are separate entries with separate definitions.
     /// Nothing in this class copies one into the other.
     /// </summary>
     public byte[] dct_file_content
     {
        get                 { return GetField<byte[]>(FenladexControlTemplatesRFields.Current.dct_file_content); }
        set                 { SetField(FenladexControlTemplatesRFields.Current.dct_file_content, value); }
     }
     public byte[] dct_file_content_blob
     {
        get                 { return GetField<byte[]>(FenladexControlTemplatesRFields.Current.dct_file_content_blob); }
        set                 { SetField(FenladexControlTemplatesRFields.Current.dct_file_content_blob, value); }
     }
     public string dct_file_name
     {
        get                 { return GetField<string>(FenladexControlTemplatesRFields.Current.dct_file_name); }
        set                 { SetField(FenladexControlTemplatesRFields.Current.dct_file_name, value); }
     }
     /// <summary>
     /// The size is a decimal?, while dct_file_size_c is a string, and the class keeps no link
     /// between them. Casting needs care: (long)dct_file_size throws InvalidOperationException when
     /// the entry is null, and a value of 2048.6m truncates to 2048.
     /// </summary>
     public decimal? dct_file_size
     {
        get                 { return GetField<decimal?>(FenladexControlTemplatesRFields.Current.dct_file_size); }
        set                 { SetField(FenladexControlTemplatesRFields.Current.dct_file_size, value); }
     }
     public string dct_file_size_c
     {
        get                 { return GetField<string>(FenladexControlTemplatesRFields.Current.dct_file_size_c); }
        set                 { SetField(FenladexControlTemplatesRFields.Current.dct_file_size_c, value); }
     }
     public string dct_file_url
     {
        get                 { return GetField<string>(FenladexControlTemplatesRFields.Current.dct_file_url); }
        set                 { SetField(FenladexControlTemplatesRFields.Current.dct_file_url, value); }
     }
     /// <summary>
     /// The four count properties here are decimal?, so integer use needs an explicit cast. For
     /// example, (int) on 12m gives 12, while a value outside the int range throws
     /// OverflowException.
     /// </summary>
     public decimal? dct_number_of_characters
     {
        get                 { return GetField<decimal?>(FenladexControlTemplatesRFields.Current.dct_number_of_characters); }
        set                 { SetField(FenladexControlTemplatesRFields.Current.dct_number_of_characters, value); }
     }
     public decimal? dct_number_of_pages
     {
        get                 { return GetField<decimal?>(FenladexControlTemplatesRFields.Current.dct_number_of_pages); }
        set                 { SetField(FenladexControlTemplatesRFields.Current.dct_number_of_pages, value); }
     }
     public decimal? dct_number_of_tokens
     {
        get                 { return GetField<decimal?>(FenladexControlTemplatesRFields.Current.dct_number_of_tokens); }
        set                 { SetField(FenladexControlTemplatesRFields.Current.dct_number_of_tokens, value); }
     }
     public decimal? dct_number_of_words
     {
        get                 { return GetField<decimal?>(FenladexControlTemplatesRFields.Current.dct_number_of_words); }
        set                 { SetField(FenladexControlTemplatesRFields.Current.dct_number_of_words, value); }
     }
     /// <summary>
     /// This flag has three states. dct_ocr_applied_flag == true treats null like false, and
     /// dct_ocr_applied_flag != false treats null like true, so pick the comparison that matches
     /// how an unset entry should count.
     /// </summary>
     public bool? dct_ocr_applied_flag
     {
        get                 { return GetField<bool?>(FenladexControlTemplatesRFields.Current.dct_ocr_applied_flag); }
        set                 { SetField(FenladexControlTemplatesRFields.Current.dct_ocr_applied_flag, value); }
     }
     public string dct_physical_location
     {
        get                 { return GetField<string>(FenladexControlTemplatesRFields.Current.dct_physical_location); }
        set                 { SetField(FenladexControlTemplatesRFields.Current.dct_physical_location, value); }
     }
     /// <summary>
     /// GetValueOrDefault() on this flag returns false for a null entry, which gives the same
     /// result as comparing with == true.
     /// </summary>
     public bool? dct_printable_flag
     {
        get                 { return GetField<bool?>(FenladexControlTemplatesRFields.Current.dct_printable_flag); }
        set                 { SetField(FenladexControlTemplatesRFields.Current.dct_printable_flag, value); }
     }
     public string dct_properties
     {
        get                 { return GetField<string>(FenladexControlTemplatesRFields.Current.dct_properties); }
        set                 { SetField(FenladexControlTemplatesRFields.Current.dct_properties, value); }
     }
     /// <summary>
     /// The three dct_ref_ strings are stored independently; nothing here checks that the label,
     /// table and nk values belong together.
     /// </summary>
     public string dct_ref_nk
     {
        get                 { return GetField<string>(FenladexControlTemplatesRFields.Current.dct_ref_nk); }
        set                 { SetField(FenladexControlTemplatesRFields.Current.dct_ref_nk, value); }
     }
     public string dct_ref_table
     {
        get                 { return GetField<string>(FenladexControlTemplatesRFields.Current.dct_ref_table); }
        set                 { SetField(FenladexControlTemplatesRFields.Current.dct_ref_table, value); }
     }
     public string dct_ref_table_label
     {
        get                 { return GetField<string>(FenladexControlTemplatesRFields.Current.dct_ref_table_label); }
        set                 { SetField(FenladexControlTemplatesRFields.Current.dct_ref_table_label, value); }
     }
     public string dct_search
     {
        get                 { return GetField<string>(FenladexControlTemplatesRFields.Current.dct_search); }
        set                 { SetField(FenladexControlTemplatesRFields.Current.dct_search, value); }
     }
     /// <summary>
     /// The setter hands any string straight to SetField, including an empty one; this class
     /// enforces no list of allowed status values.
     /// </summary>
     public string dct_status
     {
        get                 { return GetField<string>(FenladexControlTemplatesRFields.Current.dct_status); }
        set                 { SetField(FenladexControlTemplatesRFields.Current.dct_status, value); }
     }
     /// <summary>
     /// A null array and an empty array are different values here. Reading dct_thumbnail.Length
     /// without a null check throws NullReferenceException when the entry is null.
     /// </summary>
     public byte[] dct_thumbnail
     {
        get                 { return GetField<byte[]>(FenladexControlTemplatesRFields.Current.dct_thumbnail); }
        set                 { SetField(FenladexControlTemplatesRFields.Current.dct_thumbnail, value); }
     }
     public string dct_title
     {
        get                 { return GetField<string>(FenladexControlTemplatesRFields.Current.dct_title); }
        set                 { SetField(FenladexControlTemplatesRFields.Current.dct_title, value); }
     }
     public string dct_type
     {
        get                 { return GetField<string>(FenladexControlTemplatesRFields.Current.dct_type); }
        set                 { SetField(FenladexControlTemplatesRFields.Current.dct_type, value); }
     }
     public string dct_unique_identification
     {
        get                 { return GetField<string>(FenladexControlTemplatesRFields.Current.dct_unique_identification); }
        set                 { SetField(FenladexControlTemplatesRFields.Current.dct_unique_identification, value); }
     }
     /// <summary>
     /// Decimal equality ignores trailing zeros. A version of 2.10m equals 2.1m even though they
     /// print as "2.10" and "2.1".
     /// </summary>
     public decimal? dct_version_number
     {
        get                 { return GetField<decimal?>(FenladexControlTemplatesRFields.Current.dct_version_number); }
        set                 { SetField(FenladexControlTemplatesRFields.Current.dct_version_number, value); }
     }
     /// <summary>
     /// The id is a decimal? rather than an integer type. A null id is unequal to every number, yet
     /// two null ids are equal under ==, so check HasValue before matching records by id.
     /// </summary>
     public decimal? id
     {
        get                 { return GetField<decimal?>(FenladexControlTemplatesRFields.Current.id); }
        set                 { SetField(FenladexControlTemplatesRFields.Current.id, value); }
     }
     /// <summary>
     /// lge_code and lge_description are two independent strings. The class derives neither from
     /// the other, so code that expects them to match must set both.
     /// </summary>
     public string lge_code
     {
        get                 { return GetField<string>(FenladexControlTemplatesRFields.Current.lge_code); }
        set                 { SetField(FenladexControlTemplatesRFields.Current.lge_code, value); }
     }
     public string lge_description
     {
        get                 { return GetField<string>(FenladexControlTemplatesRFields.Current.lge_description); }
        set                 { SetField(FenladexControlTemplatesRFields.Current.lge_description, value); }
     }
  } // FenladexControlTemplatesREntity
} // Draritix.Producer.Data
