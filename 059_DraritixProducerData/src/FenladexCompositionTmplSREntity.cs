/*
 * Wraps one row of the FenladexCompositionTmplSR data as a typed object. The constructor binds the
 * row to the factory held by the current DataContext and hands the raw field list and value list
 * to EntityBase. After that, each property reads or writes one named field through the base
 * GetField and SetField calls. This class stores no values itself, so the state, conversion and
 * change handling all live in EntityBase and in the descriptors from
 * FenladexCompositionTmplSRFields. Clone is re-declared so that it returns this concrete type
 * instead of the base type.
 */
using System;
using System.Collections.Generic;
using System.Data;
using Draritix.Data;
using System.Reflection;

namespace Draritix.Producer.Data
{
   /// <summary>
   /// The column set is fixed by the properties below. Each accessor names a descriptor member on
   /// FenladexCompositionTmplSRFields, so a property that refers to a descriptor not declared there
   /// will not compile, and adding a column means adding both a property here and a descriptor
   /// there.
   /// </summary>
   public class FenladexCompositionTmplSREntity : EntityBase
   {
      /// <summary>
      /// DataContext.Current is read when the constructor runs, so the entity is tied to whichever
      /// context is current at that moment. If Current is null, evaluating the base-call argument
      /// throws NullReferenceException before EntityBase runs. The fields and values lists are
      /// passed through untouched, and EntityBase decides how they are paired or checked.
      /// </summary>
      public FenladexCompositionTmplSREntity(DateTime?                pointInTime
                                        , List<FieldDefinition>    fields
                                        , List<object>             values
                                        )
         : base(DataContext.Current.FenladexCompositionTmplSRFactory, pointInTime, fields, values)
      { }

      /// <summary>
      /// Declared with new, so it hides the base Clone rather than overriding it. A caller holding
      /// an EntityBase reference still gets the base method and its base return type, while a
      /// caller holding this type gets this typed version.
      /// </summary>
      public new FenladexCompositionTmplSREntity Clone()
      {
        // The cast succeeds only if base.Clone returns an object of this class or null; any other
        // runtime type raises InvalidCastException here.
        return (FenladexCompositionTmplSREntity)base.Clone();
      }

      /// <summary>
      /// Each property looks up its descriptor through FenladexCompositionTmplSRFields.Current at call
      /// time, so descriptors are never cached per instance.
      /// </summary>
      public String apn_ref_table
      {
         // The GetField type argument must match the property type. For example, turning this
         // column into a number means changing both the property type and GetField<String>
         // together.
         get
         {
            return base.GetField<String>(FenladexCompositionTmplSRFields.Current.apn_ref_table);
         }

         set
         {
            // The value, null included, goes straight to SetField with no checks in this class, so
            // any trimming, length limit or change tracking can only come from EntityBase.
            base.SetField(FenladexCompositionTmplSRFields.Current.apn_ref_table, value);
         }
      }

      public String code
      {
         get
         {
            return base.GetField<String>(FenladexCompositionTmplSRFields.Current.code);
         }

         set
         {
            base.SetField(FenladexCompositionTmplSRFields.Current.code, value);
         }
      }

      public String content_appl_code
      {
         get
         {
            return base.GetField<String>(FenladexCompositionTmplSRFields.Current.content_appl_code);
         }

         set
         {
            base.SetField(FenladexCompositionTmplSRFields.Current.content_appl_code, value);
         }
      }

      public String dct_author_name
      {
         get
         {
            return base.GetField<String>(FenladexCompositionTmplSRFields.Current.dct_author_name);
         }

         set
         {
            base.SetField(FenladexCompositionTmplSRFields.Current.dct_author_name, value);
         }
      }

      public String dct_classifications
      {
         get
         {
            return base.GetField<String>(FenladexCompositionTmplSRFields.Current.dct_classifications);
         }

         set
         {
            base.SetField(FenladexCompositionTmplSRFields.Current.dct_classifications, value);
         }
      }

      /// <summary>
      /// dct_classifications_c has its own descriptor and is stored separately from
      /// dct_classifications, so writing one of them here leaves the other unchanged.
      /// </summary>
      public String dct_classifications_c
      {
         get
         {
            return base.GetField<String>(FenladexCompositionTmplSRFields.Current.dct_classifications_c);
         }

         set
         {
            base.SetField(FenladexCompositionTmplSRFields.Current.dct_classifications_c, value);
         }
      }

      public String dct_comment
      {
         get
         {
            return base.GetField<String>(FenladexCompositionTmplSRFields.Current.dct_comment);
         }

         set
         {
            base.SetField(FenladexCompositionTmplSRFields.Current.dct_comment, value);
         }
      }

      /// <summary>
      /// DateTime? lets an unset date come back as null, and reading .Value on it without a
      /// HasValue check throws InvalidOperationException.
      /// </summary>
      public DateTime? dct_date_created
      {
         get
         {
            return base.GetField<DateTime?>(FenladexCompositionTmplSRFields.Current.dct_date_created);
         }

         set
         {
            base.SetField(FenladexCompositionTmplSRFields.Current.dct_date_created, value);
         }
      }

      public DateTime? dct_date_received
      {
         get
         {
            return base.GetField<DateTime?>(FenladexCompositionTmplSRFields.Current.dct_date_received);
         }

         set
         {
            base.SetField(FenladexCompositionTmplSRFields.Current.dct_date_received, value);
         }
      }

      /// <summary>
      /// dct_date_save_until is passed through as a plain DateTime?. This class makes no comparison
      /// against the other dates or against the current time.
      /// </summary>
      public DateTime? dct_date_save_until
      {
         get
         {
            return base.GetField<DateTime?>(FenladexCompositionTmplSRFields.Current.dct_date_save_until);
         }

         set
         {
            base.SetField(FenladexCompositionTmplSRFields.Current.dct_date_save_until, value);
         }
      }

      public String dct_email_address_from
      {
         get
         {
            return base.GetField<String>(FenladexCompositionTmplSRFields.Current.dct_email_address_from);
         }

         set
         {
            base.SetField(FenladexCompositionTmplSRFields.Current.dct_email_address_from, value);
         }
      }

      public String dct_email_address_to
      {
         get
         {
            return base.GetField<String>(FenladexCompositionTmplSRFields.Current.dct_email_address_to);
         }

         set
         {
            base.SetField(FenladexCompositionTmplSRFields.Current.dct_email_address_to, value);
         }
      }

      public String dct_file_checksum
      {
         get
         {
            return base.GetField<String>(FenladexCompositionTmplSRFields.Current.dct_file_checksum);
         }

         set
         {
            base.SetField(FenladexCompositionTmplSRFields.Current.dct_file_checksum, value);
         }
      }

      /// <summary>
      /// dct_file_content and dct_file_content_blob use two distinct descriptors, so filling one
      /// leaves the other as it was.
      /// </summary>
      public Byte[] dct_file_content
      {
         get
         {
            return base.GetField<Byte[]>(FenladexCompositionTmplSRFields.Current.dct_file_content);
         }

         set
         {
            base.SetField(FenladexCompositionTmplSRFields.Current.dct_file_content, value);
         }
      }

      public Byte[] dct_file_content_blob
      {
         get
         {
            return base.GetField<Byte[]>(FenladexCompositionTmplSRFields.Current.dct_file_content_blob);
         }

         set
         {
            base.SetField(FenladexCompositionTmplSRFields.Current.dct_file_content_blob, value);
         }
      }

      public String dct_file_name
      {
         get
         {
            return base.GetField<String>(FenladexCompositionTmplSRFields.Current.dct_file_name);
         }

         set
         {
            base.SetField(FenladexCompositionTmplSRFields.Current.dct_file_name, value);
         }
      }

      /// <summary>
      /// Sizes and counts come through as Decimal? rather than an integer type. An explicit
      /// conversion such as (long)size.Value throws InvalidOperationException when the value is
      /// null, drops any fraction (1024.9m becomes 1024), and throws OverflowException when the
      /// value is out of range.
      /// </summary>
      public Decimal? dct_file_size
      {
         get
         {
            return base.GetField<Decimal?>(FenladexCompositionTmplSRFields.Current.dct_file_size);
         }

         set
         {
            base.SetField(FenladexCompositionTmplSRFields.Current.dct_file_size, value);
         }
      }

      /// <summary>
      /// dct_file_size_c is a separate String field. Setting dct_file_size here does not refresh
      /// it, so the two can disagree unless a caller sets both.
      /// </summary>
      public String dct_file_size_c
      {
         get
         {
            return base.GetField<String>(FenladexCompositionTmplSRFields.Current.dct_file_size_c);
         }

         set
         {
            base.SetField(FenladexCompositionTmplSRFields.Current.dct_file_size_c, value);
         }
      }

      public String dct_file_url
      {
         get
         {
            return base.GetField<String>(FenladexCompositionTmplSRFields.Current.dct_file_url);
         }

         set
         {
            base.SetField(FenladexCompositionTmplSRFields.Current.dct_file_url, value);
         }
      }

      public Decimal? dct_number_of_characters
      {
         get
         {
            return base.GetField<Decimal?>(FenladexCompositionTmplSRFields.Current.dct_number_of_characters);
         }

         set
         {
            base.SetField(FenladexCompositionTmplSRFields.Current.dct_number_of_characters, value);
         }
      }

      public Decimal? dct_number_of_pages
      {
         get
         {
            return base.GetField<Decimal?>(FenladexCompositionTmplSRFields.Current.dct_number_of_pages);
         }

         set
         {
            base.SetField(FenladexCompositionTmplSRFields.Current.dct_number_of_pages, value);
         }
      }

      public Decimal? dct_number_of_tokens
      {
         get
         {
            return base.GetField<Decimal?>(FenladexCompositionTmplSRFields.Current.dct_number_of_tokens);
         }

         set
         {
            base.SetField(FenladexCompositionTmplSRFields.Current.dct_number_of_tokens, value);
         }
      }

      public Decimal? dct_number_of_words
      {
         get
         {
            return base.GetField<Decimal?>(FenladexCompositionTmplSRFields.Current.dct_number_of_words);
         }

         set
         {
            base.SetField(FenladexCompositionTmplSRFields.Current.dct_number_of_words, value);
         }
      }

      /// <summary>
      /// Boolean? holds three states. A test such as dct_ocr_applied_flag == true treats null the
      /// same as false, while GetValueOrDefault(true) treats null as true.
      /// </summary>
      public Boolean? dct_ocr_applied_flag
      {
         get
         {
            return base.GetField<Boolean?>(FenladexCompositionTmplSRFields.Current.dct_ocr_applied_flag);
         }

         set
         {
            base.SetField(FenladexCompositionTmplSRFields.Current.dct_ocr_applied_flag, value);
         }
      }

      public String dct_physical_location
      {
         get
         {
            return base.GetField<String>(FenladexCompositionTmplSRFields.Current.dct_physical_location);
         }

         set
         {
            base.SetField(FenladexCompositionTmplSRFields.Current.dct_physical_location, value);
         }
      }

      public Boolean? dct_printable_flag
      {
         get
         {
            return base.GetField<Boolean?>(FenladexCompositionTmplSRFields.Current.dct_printable_flag);
         }

         set
         {
            base.SetField(FenladexCompositionTmplSRFields.Current.dct_printable_flag, value);
         }
      }

      public String dct_properties
      {
         get
         {
            return base.GetField<String>(FenladexCompositionTmplSRFields.Current.dct_properties);
         }

         set
         {
            base.SetField(FenladexCompositionTmplSRFields.Current.dct_properties, value);
         }
      }

      public String dct_ref_nk
      {
         get
         {
            return base.GetField<String>(FenladexCompositionTmplSRFields.Current.dct_ref_nk);
         }

         set
         {
            base.SetField(FenladexCompositionTmplSRFields.Current.dct_ref_nk, value);
         }
      }

      public String dct_ref_table
      {
         get
         {
            return base.GetField<String>(FenladexCompositionTmplSRFields.Current.dct_ref_table);
         }

         set
         {
            base.SetField(FenladexCompositionTmplSRFields.Current.dct_ref_table, value);
         }
      }

      public String dct_ref_table_label
      {
         get
         {
            return base.GetField<String>(FenladexCompositionTmplSRFields.Current.dct_ref_table_label);
         }

         set
         {
            base.SetField(FenladexCompositionTmplSRFields.Current.dct_ref_table_label, value);
         }
      }

      public String dct_search
      {
         get
         {
            return base.GetField<String>(FenladexCompositionTmplSRFields.Current.dct_search);
         }

         set
         {
            base.SetField(FenladexCompositionTmplSRFields.Current.dct_search, value);
         }
      }

      public String dct_status
      {
         get
         {
            return base.GetField<String>(FenladexCompositionTmplSRFields.Current.dct_status);
         }

         set
         {
            base.SetField(FenladexCompositionTmplSRFields.Current.dct_status, value);
         }
      }

      public Byte[] dct_thumbnail
      {
         get
         {
            return base.GetField<Byte[]>(FenladexCompositionTmplSRFields.Current.dct_thumbnail);
         }

         set
         {
            base.SetField(FenladexCompositionTmplSRFields.Current.dct_thumbnail, value);
         }
      }

      public String dct_title
      {
         get
         {
            return base.GetField<String>(FenladexCompositionTmplSRFields.Current.dct_title);
         }

         set
         {
            base.SetField(FenladexCompositionTmplSRFields.Current.dct_title, value);
         }
      }

      public String dct_type
      {
         get
         {
            return base.GetField<String>(FenladexCompositionTmplSRFields.Current.dct_type);
         }

         set
         {
            base.SetField(FenladexCompositionTmplSRFields.Current.dct_type, value);
         }
      }

      public String dct_unique_identification
      {
         get
         {
            return base.GetField<String>(FenladexCompositionTmplSRFields.Current.dct_unique_identification);
         }

         set
         {
            base.SetField(FenladexCompositionTmplSRFields.Current.dct_unique_identification, value);
         }
      }

      public Decimal? dct_version_number
      {
         get
         {
            return base.GetField<Decimal?>(FenladexCompositionTmplSRFields.Current.dct_version_number);
         }

         set
         {
            base.SetField(FenladexCompositionTmplSRFields.Current.dct_version_number, value);
         }
      }

      /// <summary>
      /// id is Decimal? like the other numeric fields, so code that needs a key has to check
      /// id.HasValue before using id.Value. Also, == between two null ids yields true.
      /// </summary>
      public Decimal? id
      {
         get
         {
            return base.GetField<Decimal?>(FenladexCompositionTmplSRFields.Current.id);
         }

         set
         {
            base.SetField(FenladexCompositionTmplSRFields.Current.id, value);
         }
      }

      public String lge_code
      {
         get
         {
            return base.GetField<String>(FenladexCompositionTmplSRFields.Current.lge_code);
         }

         set
         {
            base.SetField(FenladexCompositionTmplSRFields.Current.lge_code, value);
         }
      }

      /// <summary>
      /// This is the last accessor. lge_code and lge_description are independent fields, and
      /// setting one neither looks up nor changes the other.
      /// </summary>
      public String lge_description
      {
         get
         {
            return base.GetField<String>(FenladexCompositionTmplSRFields.Current.lge_description);
         }

         set
         {
            base.SetField(FenladexCompositionTmplSRFields.Current.lge_description, value);
         }
      }
   }
}
