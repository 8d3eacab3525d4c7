/*
 * Presents one catalogue row describing screen columns as typed, named properties over field
 * storage kept by EntityBase. The constructor hands the base the factory found on
 * DataContext.Current, along with the point in time, field definitions and values. Every getter
 * reads through GetField<T> and every setter writes through SetField, both keyed by a definition
 * looked up on FenladexGuiColumnsRFields.Current at the moment of access. The getter and setter of
 * each property use the same definition. Clone narrows the base copy to this type.
 */
using System;
using System.Collections.Generic;

using Draritix.Data;

namespace Draritix.Producer.Data
{
    /// <summary>
    /// One catalogue row of screen columns; every property stores nothing itself and reads or
    /// writes the base entity's field storage, keyed by the matching FenladexGuiColumnsRFields.Current
    /// definition.
    /// </summary>
    public class FenladexGuiColumnsREntity : EntityBase
    {
        /// <summary>
        /// DataContext.Current is dereferenced here, so it must be available before any instance is
        /// built. The fields and values lists go to the base unchanged, and pointInTime may be
        /// null.
        /// </summary>
        public FenladexGuiColumnsREntity(
            DateTime? pointInTime,
            List<FieldDefinition> fields,
            List<object> values
        )
            : base(DataContext.Current.FenladexGuiColumnsRFactory, pointInTime, fields, values)
        {
        }

        /// <summary>
        /// Hides the base Clone so callers get this type without casting; the cast throws
        /// InvalidCastException if the base copy is not an FenladexGuiColumnsREntity, so the base
        /// Clone must create its copy as the runtime type.
        /// </summary>
        public new FenladexGuiColumnsREntity Clone()
        {
            return ((FenladexGuiColumnsREntity)(base.Clone()));
        }
        public string code
        {
            get
            {
                // Each property reads FenladexGuiColumnsRFields.Current again on every get and set
                // instead of caching the definition, so whatever definition object Current returns
                // at that moment is the key used. The generic argument, here string, is the type
                // the stored value is read as.
                return GetField<string>(FenladexGuiColumnsRFields.Current.code);
            }
            set
            {
                SetField(FenladexGuiColumnsRFields.Current.code, value);
            }
        }
        /// <summary>
        /// Numeric columns, this id included, are declared as Decimal?, so the property type admits
        /// null. The type given to GetField and the value passed to SetField are both Decimal?,
        /// which keeps reads and writes in one type.
        /// </summary>
        public Decimal? id
        {
            get
            {
                return GetField<Decimal?>(FenladexGuiColumnsRFields.Current.id);
            }
            set
            {
                SetField(FenladexGuiColumnsRFields.Current.id, value);
            }
        }
        public string klm_data_type
        {
            get
            {
                return GetField<string>(FenladexGuiColumnsRFields.Current.klm_data_type);
            }
            set
            {
                SetField(FenladexGuiColumnsRFields.Current.klm_data_type, value);
            }
        }
        public string klm_definition
        {
            get
            {
                return GetField<string>(FenladexGuiColumnsRFields.Current.klm_definition);
            }
            set
            {
                SetField(FenladexGuiColumnsRFields.Current.klm_definition, value);
            }
        }
        public string klm_display_control_name
        {
            get
            {
                return GetField<string>(FenladexGuiColumnsRFields.Current.klm_display_control_name);
            }
            set
            {
                SetField(FenladexGuiColumnsRFields.Current.klm_display_control_name, value);
            }
        }
        public string klm_display_control_options
        {
            get
            {
                return GetField<string>(FenladexGuiColumnsRFields.Current.klm_display_control_options);
            }
            set
            {
                SetField(FenladexGuiColumnsRFields.Current.klm_display_control_options, value);
            }
        }
        /// <summary>
        /// klm_display_length, klm_display_order, klm_max_length, klm_precision and klm_scale
        /// follow the same Decimal? pattern. Callers needing an int must convert: for example, an
        /// explicit cast of 12.5m to int truncates it to 12.
        /// </summary>
        public Decimal? klm_display_length
        {
            get
            {
                return GetField<Decimal?>(FenladexGuiColumnsRFields.Current.klm_display_length);
            }
            set
            {
                SetField(FenladexGuiColumnsRFields.Current.klm_display_length, value);
            }
        }
        public Decimal? klm_display_order
        {
            get
            {
                return GetField<Decimal?>(FenladexGuiColumnsRFields.Current.klm_display_order);
            }
            set
            {
                SetField(FenladexGuiColumnsRFields.Current.klm_display_order, value);
            }
        }
        public string klm_example
        {
            get
            {
                return GetField<string>(FenladexGuiColumnsRFields.Current.klm_example);
            }
            set
            {
                SetField(FenladexGuiColumnsRFields.Current.klm_example, value);
            }
        }
        public string klm_label_full
        {
            get
            {
                return GetField<string>(FenladexGuiColumnsRFields.Current.klm_label_full);
            }
            set
            {
                SetField(FenladexGuiColumnsRFields.Current.klm_label_full, value);
            }
        }
        public string klm_label_user
        {
            get
            {
                return GetField<string>(FenladexGuiColumnsRFields.Current.klm_label_user);
            }
            set
            {
                SetField(FenladexGuiColumnsRFields.Current.klm_label_user, value);
            }
        }
        public Decimal? klm_max_length
        {
            get
            {
                return GetField<Decimal?>(FenladexGuiColumnsRFields.Current.klm_max_length);
            }
            set
            {
                SetField(FenladexGuiColumnsRFields.Current.klm_max_length, value);
            }
        }
        public string klm_name
        {
            get
            {
                return GetField<string>(FenladexGuiColumnsRFields.Current.klm_name);
            }
            set
            {
                SetField(FenladexGuiColumnsRFields.Current.klm_name, value);
            }
        }
        /// <summary>
        /// This is the only Boolean? property. A caller testing row.klm_nk_flag == true treats null
        /// the same as false, while reading .Value on a null flag throws InvalidOperationException.
        /// </summary>
        public Boolean? klm_nk_flag
        {
            get
            {
                return GetField<Boolean?>(FenladexGuiColumnsRFields.Current.klm_nk_flag);
            }
            set
            {
                SetField(FenladexGuiColumnsRFields.Current.klm_nk_flag, value);
            }
        }
        /// <summary>
        /// This value is held as a string, not as a Boolean? like klm_nk_flag, so callers compare
        /// its text rather than test it as a flag.
        /// </summary>
        public string klm_nullable
        {
            get
            {
                return GetField<string>(FenladexGuiColumnsRFields.Current.klm_nullable);
            }
            set
            {
                SetField(FenladexGuiColumnsRFields.Current.klm_nullable, value);
            }
        }
        public Decimal? klm_precision
        {
            get
            {
                return GetField<Decimal?>(FenladexGuiColumnsRFields.Current.klm_precision);
            }
            set
            {
                SetField(FenladexGuiColumnsRFields.Current.klm_precision, value);
            }
        }
        public Decimal? klm_scale
        {
            get
            {
                return GetField<Decimal?>(FenladexGuiColumnsRFields.Current.klm_scale);
            }
            set
            {
                SetField(FenladexGuiColumnsRFields.Current.klm_scale, value);
            }
        }
        public string klm_sql_spec
        {
            get
            {
                return GetField<string>(FenladexGuiColumnsRFields.Current.klm_sql_spec);
            }
            set
            {
                SetField(FenladexGuiColumnsRFields.Current.klm_sql_spec, value);
            }
        }
        /// <summary>
        /// Like code and the klm_ text properties, this setter passes value to SetField exactly as
        /// given, null included. This class adds no checks before the base stores it.
        /// </summary>
        public string tbl_name
        {
            get
            {
                return GetField<string>(FenladexGuiColumnsRFields.Current.tbl_name);
            }
            set
            {
                SetField(FenladexGuiColumnsRFields.Current.tbl_name, value);
            }
        }
    }
}
