/*
 * Exposes one document record as named, typed properties, with all storage kept in EntityBase. The
 * constructor takes its factory from DataContext.Current and passes the point in time and the
 * field and value lists to the base class unchanged. Each getter asks GetField for the property's
 * own type, including byte arrays for binary content. Each setter hands the value to SetField,
 * both keyed by a descriptor read from FenladexCompositionExtensionsRFields.Current on every call.
 * The properties hold no state and never update one another, so related fields must be set one by
 * one.
 */
namespace Draritix.Producer.Data
{
    /// <summary>
    /// Typed view over one document record attached to another record. Like the column entity, it
    /// stores every value in EntityBase through the descriptors in
    /// FenladexCompositionExtensionsRFields.Current.
    /// </summary>
    public class FenladexCompositionExtensionsREntity : Draritix.Data.EntityBase
    {
        /// <summary>
        /// This must run after DataContext.Current has been set, because the factory is read from
        /// it during the base call. As with the column entity, the lists are not checked here.
        /// </summary>
        public FenladexCompositionExtensionsREntity(
            System.Nullable<System.DateTime> pointInTime,

            System.Collections.Generic.List<Draritix.Data.FieldDefinition> fields,

            System.Collections.Generic.List<System.Object> values) :

            base(DataContext.Current.FenladexCompositionExtensionsRFactory, pointInTime, fields, values)
        {
            // Intentionally left empty.
        }

        /// <summary>
        /// Hides the base Clone with a typed one. A call made through a variable typed as
        /// EntityBase still reaches the base method and gets the base type back, so only callers
        /// that hold this class receive the typed result. The cast throws InvalidCastException if
        /// the base clone returns any other runtime type.
        /// </summary>
        public FenladexCompositionExtensionsREntity Clone() => (FenladexCompositionExtensionsREntity)base.Clone();

        /// <summary>
        /// apn_ref_table and dct_ref_table are two separate strings, and neither setter copies its
        /// value into the other.
        /// </summary>
        public string apn_ref_table
        {
            get
            {
                return GetField<System.String>(FenladexCompositionExtensionsRFields.Current.apn_ref_table);
            }
            set
            {
                SetField(FenladexCompositionExtensionsRFields.Current.apn_ref_table, value);
            }
        }

        /// <summary>
        /// code is a string here but a Nullable&lt;decimal&gt; on FenladexColumnsREntity, so shared
        /// helpers cannot treat the two properties alike.
        /// </summary>
        public string code
        {
            get
            {
                return GetField<System.String>(FenladexCompositionExtensionsRFields.Current.code);
            }
            set
            {
                SetField(FenladexCompositionExtensionsRFields.Current.code, value);
            }
        }

        public string dct_author_name
        {
            get
            {
                return GetField<System.String>(FenladexCompositionExtensionsRFields.Current.dct_author_name);
            }
            set
            {
                SetField(FenladexCompositionExtensionsRFields.Current.dct_author_name, value);
            }
        }

        public string dct_classifications
        {
            get
            {
                return GetField<System.String>(FenladexCompositionExtensionsRFields.Current.dct_classifications);
            }
            set
            {
                SetField(FenladexCompositionExtensionsRFields.Current.dct_classifications, value);
            }
        }

        /// <summary>
        /// dct_classifications and dct_classifications_c are stored apart. Setting one leaves the
        /// other as it was, so code that changes one must set the other itself if both are read
        /// later.
        /// </summary>
        public string dct_classifications_c
        {
            get
            {
                return GetField<System.String>(FenladexCompositionExtensionsRFields.Current.dct_classifications_c);
            }
            set
            {
                SetField(FenladexCompositionExtensionsRFields.Current.dct_classifications_c, value);
            }
        }

        public string dct_comment
        {
            get
            {
                return GetField<System.String>(FenladexCompositionExtensionsRFields.Current.dct_comment);
            }
            set
            {
                SetField(FenladexCompositionExtensionsRFields.Current.dct_comment, value);
            }
        }

        /// <summary>
        /// Date properties are Nullable&lt;DateTime&gt;, and the value goes to SetField as given.
        /// This class does no time-zone or Kind conversion, so local and UTC times are stored as
        /// they arrive.
        /// </summary>
        public System.Nullable<System.DateTime> dct_date_created
        {
            get
            {
                return GetField<System.Nullable<System.DateTime>>(FenladexCompositionExtensionsRFields.Current.dct_date_created);
            }
            set
            {
                SetField(FenladexCompositionExtensionsRFields.Current.dct_date_created, value);
            }
        }

        public System.Nullable<System.DateTime> dct_date_received
        {
            get
            {
                return GetField<System.Nullable<System.DateTime>>(FenladexCompositionExtensionsRFields.Current.dct_date_received);
            }
            set
            {
                SetField(FenladexCompositionExtensionsRFields.Current.dct_date_received, value);
            }
        }

        /// <summary>
        /// dct_date_save_until is not compared with dct_date_created or dct_date_received here, so
        /// these setters enforce no order among the three dates.
        /// </summary>
        public System.Nullable<System.DateTime> dct_date_save_until
        {
            get
            {
                return GetField<System.Nullable<System.DateTime>>(FenladexCompositionExtensionsRFields.Current.dct_date_save_until);
            }
            set
            {
                SetField(FenladexCompositionExtensionsRFields.Current.dct_date_save_until, value);
            }
        }

        /// <summary>
        /// The address fields are plain strings, and no setter checks their format.
        /// </summary>
        public string dct_email_address_from
        {
            get
            {
                return GetField<System.String>(FenladexCompositionExtensionsRFields.Current.dct_email_address_from);
            }
            set
            {
                SetField(FenladexCompositionExtensionsRFields.Current.dct_email_address_from, value);
            }
        }

        public string dct_email_address_to
        {
            get
            {
                return GetField<System.String>(FenladexCompositionExtensionsRFields.Current.dct_email_address_to);
            }
            set
            {
                SetField(FenladexCompositionExtensionsRFields.Current.dct_email_address_to, value);
            }
        }

        /// <summary>
        /// dct_file_checksum is stored as given; nothing here computes it from dct_file_content or
        /// checks it against that content.
        /// </summary>
        public string dct_file_checksum
        {
            get
            {
                return GetField<System.String>(FenladexCompositionExtensionsRFields.Current.dct_file_checksum);
            }
            set
            {
                SetField(FenladexCompositionExtensionsRFields.Current.dct_file_checksum, value);
            }
        }
 
        /// <summary>
        /// Binary properties use byte[]. Changing elements of the array a getter returns does not
        /// call SetField, so the store is not told of the change; assign a new array through the
        /// setter instead. A null array is passed to SetField as null.
        /// </summary>
        public byte[] dct_file_content 
        {
            get
            {
                return GetField<byte[]>(FenladexCompositionExtensionsRFields.Current.dct_file_content);
            }
            set
            {
                SetField(FenladexCompositionExtensionsRFields.Current.dct_file_content, value);
            }
        }

        /// <summary>
        /// dct_file_content and dct_file_content_blob are separate fields; setting one neither
        /// fills nor clears the other.
        /// </summary>
        public byte[] dct_file_content_blob
        {
            get
            {
                return GetField<byte[]>(FenladexCompositionExtensionsRFields.Current.dct_file_content_blob);
            }
            set
            {
                SetField(FenladexCompositionExtensionsRFields.Current.dct_file_content_blob, value);
            }
        }

        public string dct_file_name
        {
            get
            {
                return GetField<System.String>(FenladexCompositionExtensionsRFields.Current.dct_file_name);
            }
            set
            {
                SetField(FenladexCompositionExtensionsRFields.Current.dct_file_name, value);
            }
        }

        /// <summary>
        /// dct_file_size is a nullable decimal and dct_file_size_c is a separate string. The
        /// setters do not derive either from the other or from the length of dct_file_content, so
        /// code that writes new content must update both itself.
        /// </summary>
        public System.Nullable<decimal> dct_file_size
        {
            get
            {
                return GetField<System.Nullable<decimal>>(FenladexCompositionExtensionsRFields.Current.dct_file_size);
            }
            set
            {
                SetField(FenladexCompositionExtensionsRFields.Current.dct_file_size, value);
            }
        }

        public string dct_file_size_c
        {
            get
            {
                return GetField<System.String>(FenladexCompositionExtensionsRFields.Current.dct_file_size_c);
            }
            set
            {
                SetField(FenladexCompositionExtensionsRFields.Current.dct_file_size_c, value);
            }
        }

        public string dct_file_url
        {
            get
            {
                return GetField<System.String>(FenladexCompositionExtensionsRFields.Current.dct_file_url);
            }
            set
            {
                SetField(FenladexCompositionExtensionsRFields.Current.dct_file_url, value);
            }
        }

        /// <summary>
        /// dct_global_flag follows the same three-state Nullable&lt;bool&gt; rule as the other
        /// flags: null is a distinct value from false.
        /// </summary>
        public System.Nullable<bool> dct_global_flag
        {
            get
            {
                return GetField<System.Nullable<bool>>(FenladexCompositionExtensionsRFields.Current.dct_global_flag);
            }
            set
            {
                SetField(FenladexCompositionExtensionsRFields.Current.dct_global_flag, value);
            }
        }

        /// <summary>
        /// dct_load_order is a nullable decimal, so sorting by it with LINQ OrderBy puts null
        /// values first, before any number.
        /// </summary>
        public System.Nullable<decimal> dct_load_order
        {
            get
            {
                return GetField<System.Nullable<decimal>>(FenladexCompositionExtensionsRFields.Current.dct_load_order);
            }
            set
            {
                SetField(FenladexCompositionExtensionsRFields.Current.dct_load_order, value);
            }
        }

        /// <summary>
        /// The counts for characters, pages, tokens and words are independent nullable decimals,
        /// and none is computed here. Code that sums them must handle null explicitly, because
        /// adding a null Nullable&lt;decimal&gt; to 5 gives null, not 5.
        /// </summary>
        public System.Nullable<decimal> dct_number_of_characters
        {
            get
            {
                return GetField<System.Nullable<decimal>>(FenladexCompositionExtensionsRFields.Current.dct_number_of_characters);
            }
            set
            {
                SetField(FenladexCompositionExtensionsRFields.Current.dct_number_of_characters, value);
            }
        }

        public System.Nullable<decimal> dct_number_of_pages
        {
            get
            {
                return GetField<System.Nullable<decimal>>(FenladexCompositionExtensionsRFields.Current.dct_number_of_pages);
            }
            set
            {
                SetField(FenladexCompositionExtensionsRFields.Current.dct_number_of_pages, value);
            }
        }

        public System.Nullable<decimal> dct_number_of_tokens
        {
            get
            {
                return GetField<System.Nullable<decimal>>(FenladexCompositionExtensionsRFields.Current.dct_number_of_tokens);
            }
            set
            {
                SetField(FenladexCompositionExtensionsRFields.Current.dct_number_of_tokens, value);
            }
        }

        public System.Nullable<decimal> dct_number_of_words
        {
            get
            {
                return GetField<System.Nullable<decimal>>(FenladexCompositionExtensionsRFields.Current.dct_number_of_words);
            }
            set
            {
                SetField(FenladexCompositionExtensionsRFields.Current.dct_number_of_words, value);
            }
        }

        /// <summary>
        /// Use == true to treat a null flag as false, since a bare if on a Nullable&lt;bool&gt;
        /// property does not compile.
        /// </summary>
        public System.Nullable<bool> dct_ocr_applied_flag
        {
            get
            {
                return GetField<System.Nullable<bool>>(FenladexCompositionExtensionsRFields.Current.dct_ocr_applied_flag);
            }
            set
            {
                SetField(FenladexCompositionExtensionsRFields.Current.dct_ocr_applied_flag, value);
            }
        }

        public string dct_physical_location
        {
            get
            {
                return GetField<System.String>(FenladexCompositionExtensionsRFields.Current.dct_physical_location);
            }
            set
            {
                SetField(FenladexCompositionExtensionsRFields.Current.dct_physical_location, value);
            }
        }

        public System.Nullable<bool> dct_printable_flag
        {
            get
            {
                return GetField<System.Nullable<bool>>(FenladexCompositionExtensionsRFields.Current.dct_printable_flag);
            }
            set
            {
                SetField(FenladexCompositionExtensionsRFields.Current.dct_printable_flag, value);
            }
        }

        public string dct_properties
        {
            get
            {
                return GetField<System.String>(FenladexCompositionExtensionsRFields.Current.dct_properties);
            }
            set
            {
                SetField(FenladexCompositionExtensionsRFields.Current.dct_properties, value);
            }
        }

        /// <summary>
        /// dct_ref_nk, dct_ref_table and dct_ref_table_label are set one by one; no setter looks up
        /// the label from the table value.
        /// </summary>
        public string dct_ref_nk
        {
            get
            {
                return GetField<System.String>(FenladexCompositionExtensionsRFields.Current.dct_ref_nk);
            }
            set
            {
                SetField(FenladexCompositionExtensionsRFields.Current.dct_ref_nk, value);
            }
        }

        public string dct_ref_table
        {
            get
            {
                return GetField<System.String>(FenladexCompositionExtensionsRFields.Current.dct_ref_table);
            }
            set
            {
                SetField(FenladexCompositionExtensionsRFields.Current.dct_ref_table, value);
            }
        }

        public string dct_ref_table_label
        {
            get
            {
                return GetField<System.String>(FenladexCompositionExtensionsRFields.Current.dct_ref_table_label);
            }
            set
            {
                SetField(FenladexCompositionExtensionsRFields.Current.dct_ref_table_label, value);
            }
        }

        /// <summary>
        /// dct_search is an ordinary string field; nothing in this class builds it from the title,
        /// comment or other text fields.
        /// </summary>
        public string dct_search
        {
            get
            {
                return GetField<System.String>(FenladexCompositionExtensionsRFields.Current.dct_search);
            }
            set
            {
                SetField(FenladexCompositionExtensionsRFields.Current.dct_search, value);
            }
        }

        /// <summary>
        /// dct_status is free text at this level, and the setter checks it against no set of
        /// allowed values.
        /// </summary>
        public string dct_status
        {
            get
            {
                return GetField<System.String>(FenladexCompositionExtensionsRFields.Current.dct_status);
            }
            set
            {
                SetField(FenladexCompositionExtensionsRFields.Current.dct_status, value);
            }
        }

        /// <summary>
        /// dct_thumbnail is a separate byte array and is not generated from dct_file_content here.
        /// </summary>
        public byte[] dct_thumbnail
        {
            get
            {
                return GetField<byte[]>(FenladexCompositionExtensionsRFields.Current.dct_thumbnail);
            }
            set
            {
                SetField(FenladexCompositionExtensionsRFields.Current.dct_thumbnail, value);
            }
        }

        public string dct_title
        {
            get
            {
                return GetField<System.String>(FenladexCompositionExtensionsRFields.Current.dct_title);
            }
            set
            {
                SetField(FenladexCompositionExtensionsRFields.Current.dct_title, value);
            }
        }

        public string dct_type
        {
            get
            {
                return GetField<System.String>(FenladexCompositionExtensionsRFields.Current.dct_type);
            }
            set
            {
                SetField(FenladexCompositionExtensionsRFields.Current.dct_type, value);
            }
        }

        public string dct_unique_identification
        {
            get
            {
                return GetField<System.String>(FenladexCompositionExtensionsRFields.Current.dct_unique_identification);
            }
            set
            {
                SetField(FenladexCompositionExtensionsRFields.Current.dct_unique_identification, value);
            }
        }

        /// <summary>
        /// dct_version_number changes only through this setter; nothing here increments it when the
        /// content changes.
        /// </summary>
        public System.Nullable<decimal> dct_version_number
        {
            get
            {
                return GetField<System.Nullable<decimal>>(FenladexCompositionExtensionsRFields.Current.dct_version_number);
            }
            set
            {
                SetField(FenladexCompositionExtensionsRFields.Current.dct_version_number, value);
            }
        }

        /// <summary>
        /// id is written like any other field; this class neither assigns it nor blocks changing it
        /// on an existing record.
        /// </summary>
        public System.Nullable<decimal> id
        {
            get
            {
                return GetField<System.Nullable<decimal>>(FenladexCompositionExtensionsRFields.Current.id);
            }
            set
            {
                SetField(FenladexCompositionExtensionsRFields.Current.id, value);
            }
        }

        /// <summary>
        /// lge_code and lge_description are stored independently. Setting the code does not look up
        /// or change the description, so both must be set whenever either changes.
        /// </summary>
        public string lge_code
        {
            get
            {
                return GetField<System.String>(FenladexCompositionExtensionsRFields.Current.lge_code);
            }
            set
            {
                SetField(FenladexCompositionExtensionsRFields.Current.lge_code, value);
            }
        }

        public string lge_description
        {
            get
            {
                return GetField<System.String>(FenladexCompositionExtensionsRFields.Current.lge_description);
            }
            set
            {
                SetField(FenladexCompositionExtensionsRFields.Current.lge_description, value);
            }
        }

    }
}
