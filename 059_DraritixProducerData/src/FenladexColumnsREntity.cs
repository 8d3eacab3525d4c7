/*
 * Exposes one column-metadata record as named, typed properties while leaving all storage to
 * EntityBase. The constructor passes the record's factory, an optional point in time, and the
 * field and value lists to the base class. After that, each getter calls GetField with the type it
 * returns and each setter calls SetField. Both are keyed by a descriptor looked up in
 * FenladexColumnsRFields.Current at the time of the call. No property holds state of its own, and
 * the typed Clone returns whatever the base Clone builds, cast back to this class.
 */
namespace Draritix.Producer.Data
{
    /// <summary>
    /// Typed view over one column-metadata record. Every property reads and writes through the
    /// shared field store of EntityBase, keyed by the matching descriptor in
    /// FenladexColumnsRFields.Current, so the property names here must stay in step with that field
    /// list.
    /// </summary>
    public class FenladexColumnsREntity : Draritix.Data.EntityBase
    {
        /// <summary>
        /// The factory is read from DataContext.Current during the base call, so that context must
        /// be set before any instance is made. The fields and values lists go to the base
        /// unchanged, and this constructor adds no check on their lengths, order or nulls.
        /// pointInTime is nullable, so passing null compiles and is forwarded as is; what null
        /// means is left to EntityBase.
        /// </summary>
        public FenladexColumnsREntity(
            System.Nullable<System.DateTime> pointInTime,

            System.Collections.Generic.List<Draritix.Data.FieldDefinition> fields,

            System.Collections.Generic.List<System.Object> values) :
            
            base(DataContext.Current.FenladexColumnsRFactory, pointInTime, fields, values)
        {
            // Intentionally left empty.
        }

        /// <summary>
        /// Hides the base Clone with a typed one, so callers get an FenladexColumnsREntity back
        /// without casting. The cast holds only as long as the base clone keeps the runtime type of
        /// the original record.
        /// </summary>
        public FenladexColumnsREntity Clone() => (FenladexColumnsREntity)base.Clone();

        /// <summary>
        /// Text fields come back as string, and the getter passes string as the GetField type
        /// argument. If a descriptor's type is ever changed, both the property type and this type
        /// argument must change with it.
        /// </summary>
        public string apn_code
        {
            get
            {
                // The descriptor is fetched from FenladexColumnsRFields.Current on every read
                // rather than cached in the entity, so each call uses whichever field list is
                // current at that moment.
                return GetField<System.String>(FenladexColumnsRFields.Current.apn_code);
            }
            // Setting a property only calls SetField; this class raises no event and runs no
            // validation, so any side effect of a change comes from EntityBase.
            set
            {
                // SetField receives the value exactly as given: a null string is passed on as null
                // and an empty string as empty, with no trimming or length check in this class.
                SetField(FenladexColumnsRFields.Current.apn_code, value);
            }
        }

        /// <summary>
        /// Numeric identifiers use Nullable&lt;decimal&gt;, so a read can yield null and callers
        /// must test HasValue before doing arithmetic. For example, apn_id.GetValueOrDefault()
        /// turns a null into 0, which then cannot be told apart from a stored zero.
        /// </summary>
        public System.Nullable<decimal> apn_id
        {
            get
            {
                return GetField<System.Nullable<decimal>>(FenladexColumnsRFields.Current.apn_id);
            }
            set
            {
                SetField(FenladexColumnsRFields.Current.apn_id, value);
            }
        }

        /// <summary>
        /// Here code is a Nullable&lt;decimal&gt;, while the code property of
        /// FenladexCompositionExtensionsREntity is a string. The two are not interchangeable, and a
        /// value copied between them needs an explicit conversion.
        /// </summary>
        public System.Nullable<decimal> code
        {
            get
            {
                return GetField<System.Nullable<decimal>>(FenladexColumnsRFields.Current.code);
            }
            set
            {
                SetField(FenladexColumnsRFields.Current.code, value);
            }
        }

        public System.Nullable<decimal> column_id
        {
            get
            {
                return GetField<System.Nullable<decimal>>(FenladexColumnsRFields.Current.column_id);
            }
            set
            {
                SetField(FenladexColumnsRFields.Current.column_id, value);
            }
        }

        /// <summary>
        /// id is a plain pair of GetField and SetField calls; nothing in this class generates it or
        /// stops it from being overwritten on an existing record.
        /// </summary>
        public System.Nullable<decimal> id
        {
            get
            {
                return GetField<System.Nullable<decimal>>(FenladexColumnsRFields.Current.id);
            }
            set
            {
                SetField(FenladexColumnsRFields.Current.id, value);
            }
        }

        public string klm_conversion
        {
            get
            {
                return GetField<System.String>(FenladexColumnsRFields.Current.klm_conversion);
            }
            set
            {
                SetField(FenladexColumnsRFields.Current.klm_conversion, value);
            }
        }

        public string klm_data_type
        {
            get
            {
                return GetField<System.String>(FenladexColumnsRFields.Current.klm_data_type);
            }
            set
            {
                SetField(FenladexColumnsRFields.Current.klm_data_type, value);
            }
        }

        public string klm_definition
        {
            get
            {
                return GetField<System.String>(FenladexColumnsRFields.Current.klm_definition);
            }
            set
            {
                SetField(FenladexColumnsRFields.Current.klm_definition, value);
            }
        }

        public string klm_display_control_name
        {
            get
            {
                return GetField<System.String>(FenladexColumnsRFields.Current.klm_display_control_name);
            }
            set
            {
                SetField(FenladexColumnsRFields.Current.klm_display_control_name, value);
            }
        }

        public string klm_display_control_options
        {
            get
            {
                return GetField<System.String>(FenladexColumnsRFields.Current.klm_display_control_options);
            }
            set
            {
                SetField(FenladexColumnsRFields.Current.klm_display_control_options, value);
            }
        }

        /// <summary>
        /// klm_display_length_avg and klm_display_length_sd are held as text, not numbers. Code
        /// that needs to compute with them must parse them first, for instance with
        /// decimal.TryParse, and must handle null or unparsable strings itself.
        /// </summary>
        public string klm_display_length_avg
        {
            get
            {
                return GetField<System.String>(FenladexColumnsRFields.Current.klm_display_length_avg);
            }
            set
            {
                SetField(FenladexColumnsRFields.Current.klm_display_length_avg, value);
            }
        }

        public string klm_display_length_sd
        {
            get
            {
                return GetField<System.String>(FenladexColumnsRFields.Current.klm_display_length_sd);
            }
            set
            {
                SetField(FenladexColumnsRFields.Current.klm_display_length_sd, value);
            }
        }

        /// <summary>
        /// klm_display_order is a nullable decimal, so code sorting by it must decide where nulls
        /// go. With LINQ OrderBy, null values sort before every number, so a null order lands ahead
        /// of an order of 1.
        /// </summary>
        public System.Nullable<decimal> klm_display_order
        {
            get
            {
                return GetField<System.Nullable<decimal>>(FenladexColumnsRFields.Current.klm_display_order);
            }
            set
            {
                SetField(FenladexColumnsRFields.Current.klm_display_order, value);
            }
        }

        public string klm_example
        {
            get
            {
                return GetField<System.String>(FenladexColumnsRFields.Current.klm_example);
            }
            set
            {
                SetField(FenladexColumnsRFields.Current.klm_example, value);
            }
        }

        public System.Nullable<decimal> klm_id
        {
            get
            {
                return GetField<System.Nullable<decimal>>(FenladexColumnsRFields.Current.klm_id);
            }
            set
            {
                SetField(FenladexColumnsRFields.Current.klm_id, value);
            }
        }

        /// <summary>
        /// Flags are Nullable&lt;bool&gt; and have three states: true, false and null. A bare test
        /// such as if (entity.klm_influences_insert_flag) does not compile. Write == true, which
        /// treats null as false, or check HasValue where null must be handled separately.
        /// </summary>
        public System.Nullable<bool> klm_influences_insert_flag
        {
            get
            {
                return GetField<System.Nullable<bool>>(FenladexColumnsRFields.Current.klm_influences_insert_flag);
            }
            set
            {
                SetField(FenladexColumnsRFields.Current.klm_influences_insert_flag, value);
            }
        }

        public string klm_label_plural
        {
            get
            {
                return GetField<System.String>(FenladexColumnsRFields.Current.klm_label_plural);
            }
            set
            {
                SetField(FenladexColumnsRFields.Current.klm_label_plural, value);
            }
        }

        public string klm_label_plural_ref
        {
            get
            {
                return GetField<System.String>(FenladexColumnsRFields.Current.klm_label_plural_ref);
            }
            set
            {
                SetField(FenladexColumnsRFields.Current.klm_label_plural_ref, value);
            }
        }

        public string klm_label_singular
        {
            get
            {
                return GetField<System.String>(FenladexColumnsRFields.Current.klm_label_singular);
            }
            set
            {
                SetField(FenladexColumnsRFields.Current.klm_label_singular, value);
            }
        }

        public string klm_label_singular_ref
        {
            get
            {
                return GetField<System.String>(FenladexColumnsRFields.Current.klm_label_singular_ref);
            }
            set
            {
                SetField(FenladexColumnsRFields.Current.klm_label_singular_ref, value);
            }
        }

        public string klm_label_user
        {
            get
            {
                return GetField<System.String>(FenladexColumnsRFields.Current.klm_label_user);
            }
            set
            {
                SetField(FenladexColumnsRFields.Current.klm_label_user, value);
            }
        }

        public string klm_label_user_i18n
        {
            get
            {
                return GetField<System.String>(FenladexColumnsRFields.Current.klm_label_user_i18n);
            }
            set
            {
                SetField(FenladexColumnsRFields.Current.klm_label_user_i18n, value);
            }
        }

        /// <summary>
        /// klm_max_length, klm_precision and klm_scale are separate nullable decimals. No setter
        /// compares them with each other or with any range, so each is stored exactly as given.
        /// </summary>
        public System.Nullable<decimal> klm_max_length
        {
            get
            {
                return GetField<System.Nullable<decimal>>(FenladexColumnsRFields.Current.klm_max_length);
            }
            set
            {
                SetField(FenladexColumnsRFields.Current.klm_max_length, value);
            }
        }

        public string klm_name
        {
            get
            {
                return GetField<System.String>(FenladexColumnsRFields.Current.klm_name);
            }
            set
            {
                SetField(FenladexColumnsRFields.Current.klm_name, value);
            }
        }

        public string klm_nk
        {
            get
            {
                return GetField<System.String>(FenladexColumnsRFields.Current.klm_nk);
            }
            set
            {
                SetField(FenladexColumnsRFields.Current.klm_nk, value);
            }
        }

        /// <summary>
        /// klm_nk is a string and klm_nk_flag is a separate Nullable&lt;bool&gt;. Setting one does
        /// not change the other, so code that reads both must set both.
        /// </summary>
        public System.Nullable<bool> klm_nk_flag
        {
            get
            {
                return GetField<System.Nullable<bool>>(FenladexColumnsRFields.Current.klm_nk_flag);
            }
            set
            {
                SetField(FenladexColumnsRFields.Current.klm_nk_flag, value);
            }
        }

        /// <summary>
        /// klm_nullable and klm_primary_key are typed as string, unlike the Nullable&lt;bool&gt;
        /// flags, so code that tests them compares text and must cope with null.
        /// </summary>
        public string klm_nullable
        {
            get
            {
                return GetField<System.String>(FenladexColumnsRFields.Current.klm_nullable);
            }
            set
            {
                SetField(FenladexColumnsRFields.Current.klm_nullable, value);
            }
        }

        /// <summary>
        /// The klm_orig_ properties are independent strings; nothing here ties them to the tbl_ or
        /// viw_ properties of the same record.
        /// </summary>
        public string klm_orig_role_name
        {
            get
            {
                return GetField<System.String>(FenladexColumnsRFields.Current.klm_orig_role_name);
            }
            set
            {
                SetField(FenladexColumnsRFields.Current.klm_orig_role_name, value);
            }
        }

        public string klm_orig_tbe_code
        {
            get
            {
                return GetField<System.String>(FenladexColumnsRFields.Current.klm_orig_tbe_code);
            }
            set
            {
                SetField(FenladexColumnsRFields.Current.klm_orig_tbe_code, value);
            }
        }

        public string klm_orig_tbe_name
        {
            get
            {
                return GetField<System.String>(FenladexColumnsRFields.Current.klm_orig_tbe_name);
            }
            set
            {
                SetField(FenladexColumnsRFields.Current.klm_orig_tbe_name, value);
            }
        }

        public string klm_orig_tcn_name
        {
            get
            {
                return GetField<System.String>(FenladexColumnsRFields.Current.klm_orig_tcn_name);
            }
            set
            {
                SetField(FenladexColumnsRFields.Current.klm_orig_tcn_name, value);
            }
        }

        public System.Nullable<decimal> klm_precision
        {
            get
            {
                return GetField<System.Nullable<decimal>>(FenladexColumnsRFields.Current.klm_precision);
            }
            set
            {
                SetField(FenladexColumnsRFields.Current.klm_precision, value);
            }
        }

        public string klm_primary_key
        {
            get
            {
                return GetField<System.String>(FenladexColumnsRFields.Current.klm_primary_key);
            }
            set
            {
                SetField(FenladexColumnsRFields.Current.klm_primary_key, value);
            }
        }

        public System.Nullable<decimal> klm_scale
        {
            get
            {
                return GetField<System.Nullable<decimal>>(FenladexColumnsRFields.Current.klm_scale);
            }
            set
            {
                SetField(FenladexColumnsRFields.Current.klm_scale, value);
            }
        }

        public string klm_sql_spec
        {
            get
            {
                return GetField<System.String>(FenladexColumnsRFields.Current.klm_sql_spec);
            }
            set
            {
                SetField(FenladexColumnsRFields.Current.klm_sql_spec, value);
            }
        }

        public string klm_type_ws
        {
            get
            {
                return GetField<System.String>(FenladexColumnsRFields.Current.klm_type_ws);
            }
            set
            {
                SetField(FenladexColumnsRFields.Current.klm_type_ws, value);
            }
        }

        public string klm_view_column_name
        {
            get
            {
                return GetField<System.String>(FenladexColumnsRFields.Current.klm_view_column_name);
            }
            set
            {
                SetField(FenladexColumnsRFields.Current.klm_view_column_name, value);
            }
        }

        /// <summary>
        /// The tbl_ properties sit in the same flat record as the column properties. They are read
        /// and written like any other field, not fetched from a separate object.
        /// </summary>
        public string tbl_definition
        {
            get
            {
                return GetField<System.String>(FenladexColumnsRFields.Current.tbl_definition);
            }
            set
            {
                SetField(FenladexColumnsRFields.Current.tbl_definition, value);
            }
        }

        public string tbl_example
        {
            get
            {
                return GetField<System.String>(FenladexColumnsRFields.Current.tbl_example);
            }
            set
            {
                SetField(FenladexColumnsRFields.Current.tbl_example, value);
            }
        }

        public string tbl_name
        {
            get
            {
                return GetField<System.String>(FenladexColumnsRFields.Current.tbl_name);
            }
            set
            {
                SetField(FenladexColumnsRFields.Current.tbl_name, value);
            }
        }

        public string tbl_object_type
        {
            get
            {
                return GetField<System.String>(FenladexColumnsRFields.Current.tbl_object_type);
            }
            set
            {
                SetField(FenladexColumnsRFields.Current.tbl_object_type, value);
            }
        }

        /// <summary>
        /// The name is mixed case, unlike its neighbours. It has to match the descriptor name in
        /// FenladexColumnsRFields exactly.
        /// </summary>
        public System.Nullable<decimal> tbl_ownerHash
        {
            get
            {
                return GetField<System.Nullable<decimal>>(FenladexColumnsRFields.Current.tbl_ownerHash);
            }
            set
            {
                SetField(FenladexColumnsRFields.Current.tbl_ownerHash, value);
            }
        }

        public string tbl_short
        {
            get
            {
                return GetField<System.String>(FenladexColumnsRFields.Current.tbl_short);
            }
            set
            {
                SetField(FenladexColumnsRFields.Current.tbl_short, value);
            }
        }

        public string tbl_type
        {
            get
            {
                return GetField<System.String>(FenladexColumnsRFields.Current.tbl_type);
            }
            set
            {
                SetField(FenladexColumnsRFields.Current.tbl_type, value);
            }
        }

        /// <summary>
        /// viw_code is a string while viw_id is a nullable decimal, and the two are set
        /// independently of each other.
        /// </summary>
        public string viw_code
        {
            get
            {
                return GetField<System.String>(FenladexColumnsRFields.Current.viw_code);
            }
            set
            {
                SetField(FenladexColumnsRFields.Current.viw_code, value);
            }
        }

        public System.Nullable<decimal> viw_id
        {
            get
            {
                return GetField<System.Nullable<decimal>>(FenladexColumnsRFields.Current.viw_id);
            }
            set
            {
                SetField(FenladexColumnsRFields.Current.viw_id, value);
            }
        }

        public string viw_label_plural
        {
            get
            {
                return GetField<System.String>(FenladexColumnsRFields.Current.viw_label_plural);
            }
            set
            {
                SetField(FenladexColumnsRFields.Current.viw_label_plural, value);
            }
        }

        /// <summary>
        /// Each label has a plain form and an _i18n form, held as separate strings. Setting
        /// viw_label_plural does not update viw_label_plural_i18n, and neither getter falls back to
        /// the other when one is null.
        /// </summary>
        public string viw_label_plural_i18n
        {
            get
            {
                return GetField<System.String>(FenladexColumnsRFields.Current.viw_label_plural_i18n);
            }
            set
            {
                SetField(FenladexColumnsRFields.Current.viw_label_plural_i18n, value);
            }
        }

        public string viw_label_singular
        {
            get
            {
                return GetField<System.String>(FenladexColumnsRFields.Current.viw_label_singular);
            }
            set
            {
                SetField(FenladexColumnsRFields.Current.viw_label_singular, value);
            }
        }

        public string viw_label_singular_i18n
        {
            get
            {
                return GetField<System.String>(FenladexColumnsRFields.Current.viw_label_singular_i18n);
            }
            set
            {
                SetField(FenladexColumnsRFields.Current.viw_label_singular_i18n, value);
            }
        }

        /// <summary>
        /// A descriptor added to FenladexColumnsRFields gets no typed property until one is written
        /// here, following the same GetField and SetField pattern with a matching type.
        /// </summary>
        public string viw_name
        {
            get
            {
                return GetField<System.String>(FenladexColumnsRFields.Current.viw_name);
            }
            set
            {
                SetField(FenladexColumnsRFields.Current.viw_name, value);
            }
        }

    }
}
