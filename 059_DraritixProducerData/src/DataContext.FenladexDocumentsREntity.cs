/*
 * Turns one documents record into typed properties over EntityBase. The constructor gives the base
 * the documents factory read from DataContext.Current, together with an optional point in time and
 * optional descriptor and value lists. After that, every getter calls the base's GetField<T> and
 * every setter calls SetField, passing the descriptor fetched from
 * FenladexDocumentsRFields.Current at the moment of the call. The class declares no fields of its
 * own, so all values live in the base and are read or written only through those two base calls.
 */
using System;
using System.Collections.Generic;
using Draritix.Data;

namespace Draritix.Producer.Data
{
   /// <summary>
   /// Record for one stored document and its metadata. Every property reads and writes through the
   /// base's field store, keyed by the matching descriptor in FenladexDocumentsRFields.Current, so a
   /// property and its descriptor must be renamed together.
   /// </summary>
   public class FenladexDocumentsREntity : EntityBase
   {
      /// <summary>
      /// Each of the three parameters defaults to null, so new FenladexDocumentsREntity() compiles
      /// and hands three nulls to the base. The factory is read from DataContext.Current each time
      /// this constructor runs, so if DataContext.Current is null, that read throws
      /// NullReferenceException before the base constructor is entered.
      /// </summary>
      public FenladexDocumentsREntity(DateTime? pointInTime = null, List<FieldDefinition> fields = null, List<object> values = null)
         : base(
            DataContext.Current.FenladexDocumentsRFactory,
            pointInTime,
            fields, values)
      { }

      /// <summary>
      /// Declared with new, which hides EntityBase.Clone instead of overriding it. Code holding the
      /// object through an EntityBase reference calls the base method and gets its base return
      /// type, while code holding this type gets the result cast back here. Should base.Clone
      /// return an object of some other type, the cast throws InvalidCastException.
      /// </summary>
      public new FenladexDocumentsREntity Clone()
      {
         return (FenladexDocumentsREntity)base.Clone();
      }

      public System.String apn_ref_table
      {
         // The descriptor is looked up through FenladexDocumentsRFields.Current on every get and
         // set and is never cached, so if that instance is replaced, later accesses use whatever
         // descriptor the new instance holds.
         get { return GetField<System.String>(FenladexDocumentsRFields.Current.apn_ref_table); }
         set { SetField(FenladexDocumentsRFields.Current.apn_ref_table, value); }
      }

      public System.String code
      {
         get { return GetField<System.String>(FenladexDocumentsRFields.Current.code); }
         set { SetField(FenladexDocumentsRFields.Current.code, value); }
      }

      public System.String dct_author_name
      {
         get { return GetField<System.String>(FenladexDocumentsRFields.Current.dct_author_name); }
         set { SetField(FenladexDocumentsRFields.Current.dct_author_name, value); }
      }

      public System.String dct_classifications
      {
         get { return GetField<System.String>(FenladexDocumentsRFields.Current.dct_classifications); }
         set { SetField(FenladexDocumentsRFields.Current.dct_classifications, value); }
      }

      public System.String dct_classifications_c
      {
         get { return GetField<System.String>(FenladexDocumentsRFields.Current.dct_classifications_c); }
         set { SetField(FenladexDocumentsRFields.Current.dct_classifications_c, value); }
      }

      public System.String dct_comment
      {
         get { return GetField<System.String>(FenladexDocumentsRFields.Current.dct_comment); }
         set { SetField(FenladexDocumentsRFields.Current.dct_comment, value); }
      }

      /// <summary>
      /// Dates are DateTime?, so the property can return null. Reading .Value on a null result
      /// throws InvalidOperationException, while GetValueOrDefault() gives DateTime.MinValue
      /// instead.
      /// </summary>
      public System.DateTime? dct_date_created
      {
         get { return GetField<System.DateTime?>(FenladexDocumentsRFields.Current.dct_date_created); }
         set { SetField(FenladexDocumentsRFields.Current.dct_date_created, value); }
      }

      public System.DateTime? dct_date_received
      {
         get { return GetField<System.DateTime?>(FenladexDocumentsRFields.Current.dct_date_received); }
         set { SetField(FenladexDocumentsRFields.Current.dct_date_received, value); }
      }

      public System.DateTime? dct_date_save_until
      {
         get { return GetField<System.DateTime?>(FenladexDocumentsRFields.Current.dct_date_save_until); }
         set { SetField(FenladexDocumentsRFields.Current.dct_date_save_until, value); }
      }

      public System.String dct_email_address_from
      {
         get { return GetField<System.String>(FenladexDocumentsRFields.Current.dct_email_address_from); }
         set { SetField(FenladexDocumentsRFields.Current.dct_email_address_from, value); }
      }

      public System.String dct_email_address_to
      {
         get { return GetField<System.String>(FenladexDocumentsRFields.Current.dct_email_address_to); }
         set { SetField(FenladexDocumentsRFields.Current.dct_email_address_to, value); }
      }

      public System.String dct_file_checksum
      {
         get { return GetField<System.String>(FenladexDocumentsRFields.Current.dct_file_checksum); }
         set { SetField(FenladexDocumentsRFields.Current.dct_file_checksum, value); }
      }

      /// <summary>
      /// dct_file_content and dct_file_content_blob are two separate byte-array fields with their
      /// own descriptors. This class copies nothing between them, so code that writes one must
      /// decide for itself whether the other also needs setting.
      /// </summary>
      public System.Byte[] dct_file_content
      {
         get { return GetField<System.Byte[]>(FenladexDocumentsRFields.Current.dct_file_content); }
         set { SetField(FenladexDocumentsRFields.Current.dct_file_content, value); }
      }

      public System.Byte[] dct_file_content_blob
      {
         get { return GetField<System.Byte[]>(FenladexDocumentsRFields.Current.dct_file_content_blob); }
         set { SetField(FenladexDocumentsRFields.Current.dct_file_content_blob, value); }
      }

      public System.String dct_file_name
      {
         get { return GetField<System.String>(FenladexDocumentsRFields.Current.dct_file_name); }
         set { SetField(FenladexDocumentsRFields.Current.dct_file_name, value); }
      }

      /// <summary>
      /// The numeric size and the string dct_file_size_c below are stored under separate
      /// descriptors. Setting one here does nothing to the other, so a caller that changes the size
      /// must update both if they are meant to agree.
      /// </summary>
      public System.Decimal? dct_file_size
      {
         get { return GetField<System.Decimal?>(FenladexDocumentsRFields.Current.dct_file_size); }
         set { SetField(FenladexDocumentsRFields.Current.dct_file_size, value); }
      }

      public System.String dct_file_size_c
      {
         get { return GetField<System.String>(FenladexDocumentsRFields.Current.dct_file_size_c); }
         set { SetField(FenladexDocumentsRFields.Current.dct_file_size_c, value); }
      }

      public System.String dct_file_url
      {
         get { return GetField<System.String>(FenladexDocumentsRFields.Current.dct_file_url); }
         set { SetField(FenladexDocumentsRFields.Current.dct_file_url, value); }
      }

      /// <summary>
      /// Counts such as characters, pages, tokens and words are Decimal? rather than an integer
      /// type. Converting with (int) throws on null, truncates toward zero (12.7m becomes 12) and
      /// throws OverflowException beyond the range of int.
      /// </summary>
      public System.Decimal? dct_number_of_characters
      {
         get { return GetField<System.Decimal?>(FenladexDocumentsRFields.Current.dct_number_of_characters); }
         set { SetField(FenladexDocumentsRFields.Current.dct_number_of_characters, value); }
      }

      public System.Decimal? dct_number_of_pages
      {
         get { return GetField<System.Decimal?>(FenladexDocumentsRFields.Current.dct_number_of_pages); }
         set { SetField(FenladexDocumentsRFields.Current.dct_number_of_pages, value); }
      }

      public System.Decimal? dct_number_of_tokens
      {
         get { return GetField<System.Decimal?>(FenladexDocumentsRFields.Current.dct_number_of_tokens); }
         set { SetField(FenladexDocumentsRFields.Current.dct_number_of_tokens, value); }
      }

      public System.Decimal? dct_number_of_words
      {
         get { return GetField<System.Decimal?>(FenladexDocumentsRFields.Current.dct_number_of_words); }
         set { SetField(FenladexDocumentsRFields.Current.dct_number_of_words, value); }
      }

      /// <summary>
      /// Flags are Boolean?, so they have three states. A test written as flag == true treats null
      /// as false, whereas .Value throws when the flag is null.
      /// </summary>
      public System.Boolean? dct_ocr_applied_flag
      {
         get { return GetField<System.Boolean?>(FenladexDocumentsRFields.Current.dct_ocr_applied_flag); }
         set { SetField(FenladexDocumentsRFields.Current.dct_ocr_applied_flag, value); }
      }

      public System.String dct_physical_location
      {
         get { return GetField<System.String>(FenladexDocumentsRFields.Current.dct_physical_location); }
         set { SetField(FenladexDocumentsRFields.Current.dct_physical_location, value); }
      }

      public System.Boolean? dct_printable_flag
      {
         get { return GetField<System.Boolean?>(FenladexDocumentsRFields.Current.dct_printable_flag); }
         set { SetField(FenladexDocumentsRFields.Current.dct_printable_flag, value); }
      }

      public System.String dct_properties
      {
         get { return GetField<System.String>(FenladexDocumentsRFields.Current.dct_properties); }
         set { SetField(FenladexDocumentsRFields.Current.dct_properties, value); }
      }

      public System.String dct_ref_nk
      {
         get { return GetField<System.String>(FenladexDocumentsRFields.Current.dct_ref_nk); }
         set { SetField(FenladexDocumentsRFields.Current.dct_ref_nk, value); }
      }

      /// <summary>
      /// dct_ref_table, dct_ref_table_label and dct_ref_nk are each stored on their own, so setting
      /// the table here does not refresh its label.
      /// </summary>
      public System.String dct_ref_table
      {
         get { return GetField<System.String>(FenladexDocumentsRFields.Current.dct_ref_table); }
         set { SetField(FenladexDocumentsRFields.Current.dct_ref_table, value); }
      }

      public System.String dct_ref_table_label
      {
         get { return GetField<System.String>(FenladexDocumentsRFields.Current.dct_ref_table_label); }
         set { SetField(FenladexDocumentsRFields.Current.dct_ref_table_label, value); }
      }

      public System.String dct_search
      {
         get { return GetField<System.String>(FenladexDocumentsRFields.Current.dct_search); }
         set { SetField(FenladexDocumentsRFields.Current.dct_search, value); }
      }

      public System.String dct_status
      {
         get { return GetField<System.String>(FenladexDocumentsRFields.Current.dct_status); }
         set { SetField(FenladexDocumentsRFields.Current.dct_status, value); }
      }

      public System.Byte[] dct_thumbnail
      {
         get { return GetField<System.Byte[]>(FenladexDocumentsRFields.Current.dct_thumbnail); }
         set { SetField(FenladexDocumentsRFields.Current.dct_thumbnail, value); }
      }

      public System.String dct_title
      {
         get { return GetField<System.String>(FenladexDocumentsRFields.Current.dct_title); }
         set { SetField(FenladexDocumentsRFields.Current.dct_title, value); }
      }

      public System.String dct_type
      {
         get { return GetField<System.String>(FenladexDocumentsRFields.Current.dct_type); }
         set { SetField(FenladexDocumentsRFields.Current.dct_type, value); }
      }

      public System.String dct_unique_identification
      {
         get { return GetField<System.String>(FenladexDocumentsRFields.Current.dct_unique_identification); }
         set { SetField(FenladexDocumentsRFields.Current.dct_unique_identification, value); }
      }

      public System.Decimal? dct_version_number
      {
         get { return GetField<System.Decimal?>(FenladexDocumentsRFields.Current.dct_version_number); }
         set { SetField(FenladexDocumentsRFields.Current.dct_version_number, value); }
      }

      /// <summary>
      /// The id is Decimal?, so lifted comparisons apply: id == 5m is false while id is null, and
      /// a.id == b.id is true when both are null.
      /// </summary>
      public System.Decimal? id
      {
         get { return GetField<System.Decimal?>(FenladexDocumentsRFields.Current.id); }
         set { SetField(FenladexDocumentsRFields.Current.id, value); }
      }

      public System.String lge_code
      {
         get { return GetField<System.String>(FenladexDocumentsRFields.Current.lge_code); }
         set { SetField(FenladexDocumentsRFields.Current.lge_code, value); }
      }

      /// <summary>
      /// lge_description is a separate field from lge_code, and nothing in this class looks one up
      /// from the other.
      /// </summary>
      public System.String lge_description
      {
         get { return GetField<System.String>(FenladexDocumentsRFields.Current.lge_description); }
         set { SetField(FenladexDocumentsRFields.Current.lge_description, value); }
      }
   }
}
