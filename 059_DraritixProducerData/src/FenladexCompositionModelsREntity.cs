/*
 * Exposes one composition-models record as typed properties over field storage kept by EntityBase,
 * and holds no state of its own. The constructor passes the base the factory taken from
 * DataContext.Current, together with an optional point in time and the field and value lists.
 * Every property then reads through GetField and writes through SetField, keyed by a descriptor
 * from FenladexCompositionModelsRFields.Current. Its only work is converting between the stored
 * object and the declared type. Clone hands off to the base and narrows the result to this type.
 */
using System;
using System.Linq;
using System.ComponentModel;

using System.Collections.Generic;

using Draritix.Data;
 
namespace Draritix.Producer.Data
{
    /// <summary>
    /// Contains the entity for all <code>FenladexCompositionModelsREntity</code>s.
    /// </summary>
    public class FenladexCompositionModelsREntity : EntityBase
    {
        /// <summary>
        /// DataContext.Current is read when the constructor runs, so each entity takes the factory
        /// of whichever context is current at creation. If Current is null, that member access
        /// throws NullReferenceException before the base constructor is entered. pointInTime may be
        /// null, and the fields and values lists are passed straight on; this class makes no checks
        /// of its own on them.
        /// </summary>
        public FenladexCompositionModelsREntity(
             Nullable<DateTime> pointInTime
           , List<FieldDefinition> fields
           , List<object> values
            )
            : base(DataContext.Current.FenladexCompositionModelsRFactory, pointInTime, fields, values)
        {
            // Does nothing.
        }

        /// <summary>
        /// Creates an instance of this entity for the current point in time based on this instance.
        /// </summary>
        public new FenladexCompositionModelsREntity Clone()
        {
            // The "new" modifier hides EntityBase.Clone rather than overriding it. A caller
            // holding this object through an EntityBase reference gets the base method and an
            // EntityBase-typed result. If the base ever returns an object that is not an
            // FenladexCompositionModelsREntity, this cast throws InvalidCastException.
            return (FenladexCompositionModelsREntity)base.Clone();
        }

        /// <summary>
        ///     Table.
        /// </summary>
        public string apn_ref_table
        {
            get
            {
                // The properties below all follow one pattern: the getter reads a slot keyed by
                // the descriptor in FenladexCompositionModelsRFields.Current, and the setter writes
                // through base.SetField with the same descriptor. Each pair must keep the same
                // descriptor, or a value written under one name would be read back under another.
                // A reference-type cast such as this string cast gives null for a null slot, and
                // throws InvalidCastException if the slot holds a non-string object.
                return (System.String)GetField(FenladexCompositionModelsRFields.Current.apn_ref_table);
            }
            // The setters call base.SetField explicitly. If SetField is virtual, an override
            // declared in a class derived from this one is not reached from these setters. The
            // getters call plain GetField, which dispatches as usual.
            set
            {
                base.SetField(FenladexCompositionModelsRFields.Current.apn_ref_table, value);
            }
        }

        /// <summary>
        ///     Code.
        /// </summary>
        public string code
        {
            get
            {
                // FenladexCompositionModelsRFields.Current is evaluated on every get and set
                // rather than captured in the entity. Each access therefore uses whatever
                // descriptor object Current holds at that moment.
                return (System.String)GetField(FenladexCompositionModelsRFields.Current.code);
            }
            set
            {
                base.SetField(FenladexCompositionModelsRFields.Current.code, value);
            }
        }

        /// <summary>
        ///     Author name.
        /// </summary>
        public string dct_author_name
        {
            get
            {
                return (System.String)GetField(FenladexCompositionModelsRFields.Current.dct_author_name);
            }
            set
            {
                base.SetField(FenladexCompositionModelsRFields.Current.dct_author_name, value);
            }
        }

        /// <summary>
        ///     Classification.
        /// </summary>
        public string dct_classifications
        {
            get
            {
                return (System.String)GetField(FenladexCompositionModelsRFields.Current.dct_classifications);
            }
            set
            {
                // dct_classifications and dct_classifications_c are separate string slots under
                // different descriptors. This setter writes only the first, so the two can hold
                // different values.
                base.SetField(FenladexCompositionModelsRFields.Current.dct_classifications, value);
            }
        }

        /// <summary>
        ///     Classification.
        /// </summary>
        public string dct_classifications_c
        {
            get
            {
                return (System.String)GetField(FenladexCompositionModelsRFields.Current.dct_classifications_c);
            }
            set
            {
                base.SetField(FenladexCompositionModelsRFields.Current.dct_classifications_c, value);
            }
        }

        /// <summary>
        ///     Comment.
        /// </summary>
        public string dct_comment
        {
            get
            {
                return (System.String)GetField(FenladexCompositionModelsRFields.Current.dct_comment);
            }
            set
            {
                base.SetField(FenladexCompositionModelsRFields.Current.dct_comment, value);
            }
        }

        /// <summary>
        ///     Date created.
        /// </summary>
        public Nullable<DateTime> dct_date_created
        {
            get
            {
                // Unboxing to Nullable<DateTime> turns a null slot into a null result and a boxed
                // DateTime into a value. A slot holding any other boxed type, such as a string
                // containing a date, throws InvalidCastException, because unboxing performs no
                // conversion.
                return (System.Nullable<DateTime>)GetField(FenladexCompositionModelsRFields.Current.dct_date_created);
            }
            set
            {
                // Boxing a Nullable<DateTime> that has no value yields a null reference, so
                // assigning null stores null and the getter reads it back as null. A value with
                // HasValue set is stored as a plain boxed DateTime, which is the form the getter's
                // unbox expects.
                base.SetField(FenladexCompositionModelsRFields.Current.dct_date_created, value);
            }
        }

        /// <summary>
        ///     Date received.
        /// </summary>
        public Nullable<DateTime> dct_date_received
        {
            get
            {
                return (System.Nullable<DateTime>)GetField(FenladexCompositionModelsRFields.Current.dct_date_received);
            }
            set
            {
                base.SetField(FenladexCompositionModelsRFields.Current.dct_date_received, value);
            }
        }

        /// <summary>
        ///     Save until.
        /// </summary>
        public Nullable<DateTime> dct_date_save_until
        {
            get
            {
                return (System.Nullable<DateTime>)GetField(FenladexCompositionModelsRFields.Current.dct_date_save_until);
            }
            set
            {
                // dct_date_save_until has its own descriptor, and nothing in this class derives it
                // from dct_date_created or dct_date_received.
                base.SetField(FenladexCompositionModelsRFields.Current.dct_date_save_until, value);
            }
        }

        /// <summary>
        ///     Email from.
        /// </summary>
        public string dct_email_address_from
        {
            get
            {
                return (System.String)GetField(FenladexCompositionModelsRFields.Current.dct_email_address_from);
            }
            set
            {
                base.SetField(FenladexCompositionModelsRFields.Current.dct_email_address_from, value);
            }
        }

        /// <summary>
        ///     Email to.
        /// </summary>
        public string dct_email_address_to
        {
            get
            {
                return (System.String)GetField(FenladexCompositionModelsRFields.Current.dct_email_address_to);
            }
            set
            {
                base.SetField(FenladexCompositionModelsRFields.Current.dct_email_address_to, value);
            }
        }

        /// <summary>
        ///     File valus.
        /// </summary>
        public string dct_file_checksum
        {
            get
            {
                // The checksum string is stored exactly as given. This class neither computes it
                // nor compares it with dct_file_content.
                return (System.String)GetField(FenladexCompositionModelsRFields.Current.dct_file_checksum);
            }
            set
            {
                base.SetField(FenladexCompositionModelsRFields.Current.dct_file_checksum, value);
            }
        }

        /// <summary>
        ///     Content.
        /// </summary>
        public byte[] dct_file_content
        {
            get
            {
                // The getter returns the same array reference that GetField yields and makes no
                // copy itself. Changing the array's elements in place does not pass through
                // SetField, so anything SetField does on a write is skipped for such edits.
                return (System.Byte[])GetField(FenladexCompositionModelsRFields.Current.dct_file_content);
            }
            set
            {
                // A null array is stored as null, and the getter then returns null rather than an
                // empty array. Callers must check for null before reading Length.
                base.SetField(FenladexCompositionModelsRFields.Current.dct_file_content, value);
            }
        }

        /// <summary>
        ///     Content blob.
        /// </summary>
        public byte[] dct_file_content_blob
        {
            get
            {
                // dct_file_content and dct_file_content_blob are separate slots, and writing one
                // leaves the other untouched in this class.
                return (System.Byte[])GetField(FenladexCompositionModelsRFields.Current.dct_file_content_blob);
            }
            set
            {
                base.SetField(FenladexCompositionModelsRFields.Current.dct_file_content_blob, value);
            }
        }

        /// <summary>
        ///     File name.
        /// </summary>
        public string dct_file_name
        {
            get
            {
                return (System.String)GetField(FenladexCompositionModelsRFields.Current.dct_file_name);
            }
            set
            {
                base.SetField(FenladexCompositionModelsRFields.Current.dct_file_name, value);
            }
        }

        /// <summary>
        ///     Size.
        /// </summary>
        public Nullable<decimal> dct_file_size
        {
            get
            {
                // The unbox needs a boxed decimal exactly. A slot holding 1024m reads as 1024,
                // while a boxed int 1024 or long 1024L throws InvalidCastException instead of
                // converting.
                return (System.Nullable<decimal>)GetField(FenladexCompositionModelsRFields.Current.dct_file_size);
            }
            set
            {
                // Only the dct_file_size slot is written here. The string slot dct_file_size_c is
                // not updated when this value changes.
                base.SetField(FenladexCompositionModelsRFields.Current.dct_file_size, value);
            }
        }

        /// <summary>
        ///     Size.
        /// </summary>
        public string dct_file_size_c
        {
            get
            {
                // The string form is returned as stored, not produced from dct_file_size, so code
                // needing a number should read dct_file_size instead.
                return (System.String)GetField(FenladexCompositionModelsRFields.Current.dct_file_size_c);
            }
            set
            {
                base.SetField(FenladexCompositionModelsRFields.Current.dct_file_size_c, value);
            }
        }

        /// <summary>
        ///     File URL.
        /// </summary>
        public string dct_file_url
        {
            get
            {
                return (System.String)GetField(FenladexCompositionModelsRFields.Current.dct_file_url);
            }
            set
            {
                base.SetField(FenladexCompositionModelsRFields.Current.dct_file_url, value);
            }
        }

        /// <summary>
        ///     Number of characters.
        /// </summary>
        public Nullable<decimal> dct_number_of_characters
        {
            get
            {
                // Counts are typed as decimal, so a caller wanting an int must cast explicitly.
                // The cast drops the fraction, so (int)2.7m gives 2, and it throws
                // OverflowException for values beyond the int range.
                return (System.Nullable<decimal>)GetField(FenladexCompositionModelsRFields.Current.dct_number_of_characters);
            }
            set
            {
                base.SetField(FenladexCompositionModelsRFields.Current.dct_number_of_characters, value);
            }
        }

        /// <summary>
        ///     Number of pages.
        /// </summary>
        public Nullable<decimal> dct_number_of_pages
        {
            get
            {
                // Null and zero stay distinct: null comes from a null slot, while 0m is a stored
                // value. Code that sums pages with GetValueOrDefault treats both as 0 and cannot
                // tell them apart.
                return (System.Nullable<decimal>)GetField(FenladexCompositionModelsRFields.Current.dct_number_of_pages);
            }
            set
            {
                base.SetField(FenladexCompositionModelsRFields.Current.dct_number_of_pages, value);
            }
        }

        /// <summary>
        ///     Number of tokens.
        /// </summary>
        public Nullable<decimal> dct_number_of_tokens
        {
            get
            {
                return (System.Nullable<decimal>)GetField(FenladexCompositionModelsRFields.Current.dct_number_of_tokens);
            }
            set
            {
                base.SetField(FenladexCompositionModelsRFields.Current.dct_number_of_tokens, value);
            }
        }

        /// <summary>
        ///     Number of words.
        /// </summary>
        public Nullable<decimal> dct_number_of_words
        {
            get
            {
                return (System.Nullable<decimal>)GetField(FenladexCompositionModelsRFields.Current.dct_number_of_words);
            }
            set
            {
                base.SetField(FenladexCompositionModelsRFields.Current.dct_number_of_words, value);
            }
        }

        /// <summary>
        ///     OCR applied.
        /// </summary>
        public Nullable<Boolean> dct_ocr_applied_flag
        {
            get
            {
                // Nullable<Boolean> allows three states. The test dct_ocr_applied_flag == true is
                // false for both false and null. Reading .Value directly throws
                // InvalidOperationException when the slot is null.
                return (System.Nullable<Boolean>)GetField(FenladexCompositionModelsRFields.Current.dct_ocr_applied_flag);
            }
            set
            {
                base.SetField(FenladexCompositionModelsRFields.Current.dct_ocr_applied_flag, value);
            }
        }

        /// <summary>
        ///     Physical location.
        /// </summary>
        public string dct_physical_location
        {
            get
            {
                return (System.String)GetField(FenladexCompositionModelsRFields.Current.dct_physical_location);
            }
            set
            {
                base.SetField(FenladexCompositionModelsRFields.Current.dct_physical_location, value);
            }
        }

        /// <summary>
        ///     Printable.
        /// </summary>
        public Nullable<Boolean> dct_printable_flag
        {
            get
            {
                return (System.Nullable<Boolean>)GetField(FenladexCompositionModelsRFields.Current.dct_printable_flag);
            }
            set
            {
                base.SetField(FenladexCompositionModelsRFields.Current.dct_printable_flag, value);
            }
        }

        /// <summary>
        ///     Properties.
        /// </summary>
        public string dct_properties
        {
            get
            {
                return (System.String)GetField(FenladexCompositionModelsRFields.Current.dct_properties);
            }
            set
            {
                base.SetField(FenladexCompositionModelsRFields.Current.dct_properties, value);
            }
        }

        /// <summary>
        ///     Reference natural key.
        /// </summary>
        public string dct_ref_nk
        {
            get
            {
                return (System.String)GetField(FenladexCompositionModelsRFields.Current.dct_ref_nk);
            }
            set
            {
                base.SetField(FenladexCompositionModelsRFields.Current.dct_ref_nk, value);
            }
        }

        /// <summary>
        ///     Reference table.
        /// </summary>
        public string dct_ref_table
        {
            get
            {
                return (System.String)GetField(FenladexCompositionModelsRFields.Current.dct_ref_table);
            }
            set
            {
                base.SetField(FenladexCompositionModelsRFields.Current.dct_ref_table, value);
            }
        }

        /// <summary>
        ///     Documents reference table label.
        /// </summary>
        public string dct_ref_table_label
        {
            get
            {
                return (System.String)GetField(FenladexCompositionModelsRFields.Current.dct_ref_table_label);
            }
            set
            {
                base.SetField(FenladexCompositionModelsRFields.Current.dct_ref_table_label, value);
            }
        }

        /// <summary>
        ///     Search.
        /// </summary>
        public string dct_search
        {
            get
            {
                return (System.String)GetField(FenladexCompositionModelsRFields.Current.dct_search);
            }
            set
            {
                base.SetField(FenladexCompositionModelsRFields.Current.dct_search, value);
            }
        }

        /// <summary>
        ///     Status.
        /// </summary>
        public string dct_status
        {
            get
            {
                return (System.String)GetField(FenladexCompositionModelsRFields.Current.dct_status);
            }
            set
            {
                base.SetField(FenladexCompositionModelsRFields.Current.dct_status, value);
            }
        }

        /// <summary>
        ///     Thumbnail.
        /// </summary>
        public byte[] dct_thumbnail
        {
            get
            {
                // Like the file content arrays, the thumbnail getter hands back the slot's own
                // array reference, so edits made through it are not routed through SetField.
                return (System.Byte[])GetField(FenladexCompositionModelsRFields.Current.dct_thumbnail);
            }
            set
            {
                base.SetField(FenladexCompositionModelsRFields.Current.dct_thumbnail, value);
            }
        }

        /// <summary>
        ///     Title.
        /// </summary>
        public string dct_title
        {
            get
            {
                return (System.String)GetField(FenladexCompositionModelsRFields.Current.dct_title);
            }
            set
            {
                base.SetField(FenladexCompositionModelsRFields.Current.dct_title, value);
            }
        }

        /// <summary>
        ///     Document type.
        /// </summary>
        public string dct_type
        {
            get
            {
                return (System.String)GetField(FenladexCompositionModelsRFields.Current.dct_type);
            }
            set
            {
                base.SetField(FenladexCompositionModelsRFields.Current.dct_type, value);
            }
        }

        /// <summary>
        ///     Unique identification.
        /// </summary>
        public string dct_unique_identification
        {
            get
            {
                return (System.String)GetField(FenladexCompositionModelsRFields.Current.dct_unique_identification);
            }
            set
            {
                base.SetField(FenladexCompositionModelsRFields.Current.dct_unique_identification, value);
            }
        }

        /// <summary>
        ///     Version number.
        /// </summary>
        public Nullable<decimal> dct_version_number
        {
            get
            {
                // Comparisons on this value are lifted: 3m > 2m is true, but if either side is
                // null the result of > or < is false, not an exception.
                return (System.Nullable<decimal>)GetField(FenladexCompositionModelsRFields.Current.dct_version_number);
            }
            set
            {
                base.SetField(FenladexCompositionModelsRFields.Current.dct_version_number, value);
            }
        }

        /// <summary>
        ///     ID.
        /// </summary>
        public Nullable<decimal> id
        {
            get
            {
                // Under the lifted == operator, two null ids compare as equal (null == null gives
                // true). A null id therefore cannot tell two records apart.
                return (System.Nullable<decimal>)GetField(FenladexCompositionModelsRFields.Current.id);
            }
            set
            {
                base.SetField(FenladexCompositionModelsRFields.Current.id, value);
            }
        }

        /// <summary>
        ///     Language code.
        /// </summary>
        public string lge_code
        {
            get
            {
                // lge_code and lge_description are independent slots, and setting one does not
                // fill in the other in this class.
                return (System.String)GetField(FenladexCompositionModelsRFields.Current.lge_code);
            }
            set
            {
                base.SetField(FenladexCompositionModelsRFields.Current.lge_code, value);
            }
        }

        /// <summary>
        ///     Description.
        /// </summary>
        public string lge_description
        {
            get
            {
                return (System.String)GetField(FenladexCompositionModelsRFields.Current.lge_description);
            }
            set
            {
                base.SetField(FenladexCompositionModelsRFields.Current.lge_description, value);
            }
        }
    }
}
