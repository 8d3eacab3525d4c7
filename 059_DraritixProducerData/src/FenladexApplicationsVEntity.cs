/*
 * Gives typed, named access to one row of the application-definition view. All values are held by
 * EntityBase, since this class declares no fields of its own. The constructor hands the base the
 * factory taken from DataContext.Current, plus an optional point in time and optional lists of
 * field definitions and values. Every property after that reads or writes one slot through
 * GetField and SetField. The field definitions come from FenladexApplicationsVFields.Current on
 * each access rather than being cached, and Metadata exposes that same object.
 */
using System;
using System.Collections.Generic;

using Draritix.Data;

namespace Draritix.Producer.Data
{
    /// <summary>
    /// One row of the application-definition view. Each property reads or writes one field through
    /// the base class, keyed by the matching field definition from
    /// FenladexApplicationsVFields.Current. Keep the property type in line with that definition,
    /// because the same key is used for both the typed get and the set.
    /// </summary>
    public class FenladexApplicationsVEntity : EntityBase
    {
        /// <summary>
        /// The fields of the entity, with its table's name and keys.
        /// </summary>
        public static FenladexApplicationsVFields Metadata { get { return FenladexApplicationsVFields.Current; } }

        /// <summary>
        /// All three parameters default to null, so `new FenladexApplicationsVEntity()` compiles
        /// and leaves the handling of a missing point in time or missing lists to EntityBase.
        /// DataContext.Current is read before the base constructor runs. The factory passed is
        /// therefore the one from whatever context is current at construction time, and a later
        /// change to DataContext.Current does not alter what was passed here. If
        /// DataContext.Current is null at that moment, reading FenladexApplicationsVFactory from it
        /// throws NullReferenceException before the base is reached.
        /// </summary>
        public FenladexApplicationsVEntity(Nullable<DateTime> pointInTime = null, List<FieldDefinition> fields = null, List<object> values = null)
             : base(DataContext.Current.FenladexApplicationsVFactory, pointInTime, fields, values)
         {
        } // FenladexApplicationsVEntity
        
        /// <summary>
        /// Narrows the base copy to this type, so callers get the typed properties back without
        /// writing their own cast. All copying is done by EntityBase, because this class adds no
        /// state of its own.
        /// </summary>
        public FenladexApplicationsVEntity Clone()
        {
            // The explicit reference cast throws InvalidCastException if the base returns an
            // object that is not a FenladexApplicationsVEntity. A null result passes through the
            // cast as null.
            return (FenladexApplicationsVEntity)base.Clone();
        } // Clone
        
        /// <summary>
        /// A `Nullable&lt;Boolean&gt;` holds three states: true, false and null. A test such as
        /// `e.apn_ansi_joins_flag == true` treats null the same as false, while reading `.Value` on
        /// a null throws InvalidOperationException. Callers must decide which of these they want.
        /// </summary>
        public Nullable<Boolean> apn_ansi_joins_flag
        {
            get
            {
                // The type argument must match the property type. If the property were changed to
                // plain `bool` while this stayed `Nullable<Boolean>`, the compiler would reject
                // the return, because `bool?` has no implicit conversion to `bool`.
                return GetField<Nullable<Boolean>>(FenladexApplicationsVFields.Current.apn_ansi_joins_flag);
            }
            set
            {
                // `value` is forwarded unchanged, null included. No conversion, range check or
                // comparison with the old value happens in this class before SetField is called.
                SetField(FenladexApplicationsVFields.Current.apn_ansi_joins_flag, value);
            }
        } // apn_ansi_joins_flag
        
        /// <summary>
        /// Same three-state rule as apn_ansi_joins_flag. Assigning null here is a different value
        /// from assigning false, and both go to SetField as given.
        /// </summary>
        public Nullable<Boolean> apn_autocompleted_flag
        {
            get
            {
                return GetField<Nullable<Boolean>>(FenladexApplicationsVFields.Current.apn_autocompleted_flag);
            }
            set
            {
                SetField(FenladexApplicationsVFields.Current.apn_autocompleted_flag, value);
            }
        } // apn_autocompleted_flag
        
        /// <summary>
        /// A String property accepts null, an empty string and whitespace alike. Nothing here trims
        /// or normalises text, so "x" and "x " reach SetField as two different values.
        /// </summary>
        public String apn_c_column_prefix
        {
            get
            {
                // FenladexApplicationsVFields.Current is evaluated on every get and every set. The
                // key used is whatever object Current returns at that moment, not one captured
                // when the entity was built.
                return GetField<String>(FenladexApplicationsVFields.Current.apn_c_column_prefix);
            }
            set
            {
                SetField(FenladexApplicationsVFields.Current.apn_c_column_prefix, value);
            }
        } // apn_c_column_prefix
        
        /// <summary>
        /// apn_c_column_type and apn_column_type are two separate String properties with separate
        /// field definitions. Writing one leaves the other as it was, because each setter names
        /// only its own definition.
        /// </summary>
        public String apn_c_column_type
        {
            get
            {
                return GetField<String>(FenladexApplicationsVFields.Current.apn_c_column_type);
            }
            set
            {
                SetField(FenladexApplicationsVFields.Current.apn_c_column_type, value);
            }
        } // apn_c_column_type
        
        /// <summary>
        /// apn_c_created_by and apn_created_by are distinct fields, each reached through its own
        /// definition from FenladexApplicationsVFields.Current. Both are Strings, so the compiler
        /// will not catch a mix-up between them.
        /// </summary>
        public String apn_c_created_by
        {
            get
            {
                return GetField<String>(FenladexApplicationsVFields.Current.apn_c_created_by);
            }
            set
            {
                SetField(FenladexApplicationsVFields.Current.apn_c_created_by, value);
            }
        } // apn_c_created_by
        
        public String apn_c_created_in
        {
            get
            {
                return GetField<String>(FenladexApplicationsVFields.Current.apn_c_created_in);
            }
            set
            {
                SetField(FenladexApplicationsVFields.Current.apn_c_created_in, value);
            }
        } // apn_c_created_in
        
        /// <summary>
        /// Typed String, whereas apn_date_created further down is `Nullable&lt;DateTime&gt;`.
        /// Values move between the two only through explicit conversion, for example
        /// `DateTime.Parse` in one direction and `ToString` in the other, because neither type
        /// converts implicitly to the other.
        /// </summary>
        public String apn_c_date_created
        {
            get
            {
                return GetField<String>(FenladexApplicationsVFields.Current.apn_c_date_created);
            }
            set
            {
                SetField(FenladexApplicationsVFields.Current.apn_c_date_created, value);
            }
        } // apn_c_date_created
        
        /// <summary>
        /// String counterpart of the `Nullable&lt;DateTime&gt;` property apn_date_intrf_created.
        /// Assigning a DateTime here needs an explicit string form chosen by the caller, such as
        /// `d.ToString("o")`.
        /// </summary>
        public String apn_c_date_intrf_created
        {
            get
            {
                return GetField<String>(FenladexApplicationsVFields.Current.apn_c_date_intrf_created);
            }
            set
            {
                SetField(FenladexApplicationsVFields.Current.apn_c_date_intrf_created, value);
            }
        } // apn_c_date_intrf_created
        
        public String apn_c_date_intrf_last_updated
        {
            get
            {
                return GetField<String>(FenladexApplicationsVFields.Current.apn_c_date_intrf_last_updated);
            }
            set
            {
                SetField(FenladexApplicationsVFields.Current.apn_c_date_intrf_last_updated, value);
            }
        } // apn_c_date_intrf_last_updated
        
        public String apn_c_date_last_updated
        {
            get
            {
                return GetField<String>(FenladexApplicationsVFields.Current.apn_c_date_last_updated);
            }
            set
            {
                SetField(FenladexApplicationsVFields.Current.apn_c_date_last_updated, value);
            }
        } // apn_c_date_last_updated
        
        /// <summary>
        /// Stored as plain text. Nothing in this class checks the value against any format, so any
        /// string, including null, reaches SetField.
        /// </summary>
        public String apn_c_h_active_when_filled
        {
            get
            {
                return GetField<String>(FenladexApplicationsVFields.Current.apn_c_h_active_when_filled);
            }
            set
            {
                SetField(FenladexApplicationsVFields.Current.apn_c_h_active_when_filled, value);
            }
        } // apn_c_h_active_when_filled
        
        /// <summary>
        /// A String, not a date. Comparing two of these values in C# with `string.Compare` orders
        /// them as text, not as dates: for example "9" sorts after "10" in ordinal order.
        /// </summary>
        public String apn_c_h_date_ends
        {
            get
            {
                return GetField<String>(FenladexApplicationsVFields.Current.apn_c_h_date_ends);
            }
            set
            {
                SetField(FenladexApplicationsVFields.Current.apn_c_h_date_ends, value);
            }
        } // apn_c_h_date_ends
        
        public String apn_c_h_date_starts
        {
            get
            {
                return GetField<String>(FenladexApplicationsVFields.Current.apn_c_h_date_starts);
            }
            set
            {
                SetField(FenladexApplicationsVFields.Current.apn_c_h_date_starts, value);
            }
        } // apn_c_h_date_starts
        
        public String apn_c_h_event
        {
            get
            {
                return GetField<String>(FenladexApplicationsVFields.Current.apn_c_h_event);
            }
            set
            {
                SetField(FenladexApplicationsVFields.Current.apn_c_h_event, value);
            }
        } // apn_c_h_event
        
        /// <summary>
        /// apn_c_h_identity and apn_c_identity differ only in their definitions from
        /// FenladexApplicationsVFields.Current. The getter and setter of each must name the same
        /// definition, or a value written through one property would be read back through the
        /// other.
        /// </summary>
        public String apn_c_h_identity
        {
            get
            {
                return GetField<String>(FenladexApplicationsVFields.Current.apn_c_h_identity);
            }
            set
            {
                SetField(FenladexApplicationsVFields.Current.apn_c_h_identity, value);
            }
        } // apn_c_h_identity
        
        public String apn_c_icon
        {
            get
            {
                return GetField<String>(FenladexApplicationsVFields.Current.apn_c_icon);
            }
            set
            {
                SetField(FenladexApplicationsVFields.Current.apn_c_icon, value);
            }
        } // apn_c_icon
        
        /// <summary>
        /// Read and written with the same key, so assigning "abc" and then reading returns whatever
        /// GetField&lt;String&gt; yields for that key. This class itself adds no transformation in
        /// either direction.
        /// </summary>
        public String apn_c_identity
        {
            get
            {
                return GetField<String>(FenladexApplicationsVFields.Current.apn_c_identity);
            }
            set
            {
                SetField(FenladexApplicationsVFields.Current.apn_c_identity, value);
            }
        } // apn_c_identity
        
        public String apn_c_label
        {
            get
            {
                return GetField<String>(FenladexApplicationsVFields.Current.apn_c_label);
            }
            set
            {
                SetField(FenladexApplicationsVFields.Current.apn_c_label, value);
            }
        } // apn_c_label
        
        /// <summary>
        /// String counterpart to apn_nk further down. The two are separate fields with separate
        /// keys, and setting one does not update the other.
        /// </summary>
        public String apn_c_nk
        {
            get
            {
                return GetField<String>(FenladexApplicationsVFields.Current.apn_c_nk);
            }
            set
            {
                SetField(FenladexApplicationsVFields.Current.apn_c_nk, value);
            }
        } // apn_c_nk
        
        public String apn_c_orig_system_group
        {
            get
            {
                return GetField<String>(FenladexApplicationsVFields.Current.apn_c_orig_system_group);
            }
            set
            {
                SetField(FenladexApplicationsVFields.Current.apn_c_orig_system_group, value);
            }
        } // apn_c_orig_system_group
        
        public String apn_c_orig_system_reference
        {
            get
            {
                return GetField<String>(FenladexApplicationsVFields.Current.apn_c_orig_system_reference);
            }
            set
            {
                SetField(FenladexApplicationsVFields.Current.apn_c_orig_system_reference, value);
            }
        } // apn_c_orig_system_reference
        
        public String apn_c_partition
        {
            get
            {
                return GetField<String>(FenladexApplicationsVFields.Current.apn_c_partition);
            }
            set
            {
                SetField(FenladexApplicationsVFields.Current.apn_c_partition, value);
            }
        } // apn_c_partition
        
        /// <summary>
        /// apn_c_session_created is a String, and so is apn_session_created. Both are independent
        /// slots in the base, reached through different definitions.
        /// </summary>
        public String apn_c_session_created
        {
            get
            {
                return GetField<String>(FenladexApplicationsVFields.Current.apn_c_session_created);
            }
            set
            {
                SetField(FenladexApplicationsVFields.Current.apn_c_session_created, value);
            }
        } // apn_c_session_created
        
        public String apn_c_session_updated
        {
            get
            {
                return GetField<String>(FenladexApplicationsVFields.Current.apn_c_session_updated);
            }
            set
            {
                SetField(FenladexApplicationsVFields.Current.apn_c_session_updated, value);
            }
        } // apn_c_session_updated
        
        /// <summary>
        /// Typed String, while apn_transaction_created is `Nullable&lt;Decimal&gt;`. Moving a value
        /// from that property into this one needs an explicit `ToString`, and the reverse needs
        /// `decimal.Parse` or an equivalent.
        /// </summary>
        public String apn_c_transaction_created
        {
            get
            {
                return GetField<String>(FenladexApplicationsVFields.Current.apn_c_transaction_created);
            }
            set
            {
                SetField(FenladexApplicationsVFields.Current.apn_c_transaction_created, value);
            }
        } // apn_c_transaction_created
        
        public String apn_c_transaction_updated
        {
            get
            {
                return GetField<String>(FenladexApplicationsVFields.Current.apn_c_transaction_updated);
            }
            set
            {
                SetField(FenladexApplicationsVFields.Current.apn_c_transaction_updated, value);
            }
        } // apn_c_transaction_updated
        
        /// <summary>
        /// apn_c_updated_by and apn_updated_by are separate String fields, and each setter writes
        /// only its own.
        /// </summary>
        public String apn_c_updated_by
        {
            get
            {
                return GetField<String>(FenladexApplicationsVFields.Current.apn_c_updated_by);
            }
            set
            {
                SetField(FenladexApplicationsVFields.Current.apn_c_updated_by, value);
            }
        } // apn_c_updated_by
        
        public String apn_c_updated_in
        {
            get
            {
                return GetField<String>(FenladexApplicationsVFields.Current.apn_c_updated_in);
            }
            set
            {
                SetField(FenladexApplicationsVFields.Current.apn_c_updated_in, value);
            }
        } // apn_c_updated_in
        
        /// <summary>
        /// A plain String with no length or character check in this class. An empty string and null
        /// are passed to SetField as two different values.
        /// </summary>
        public String apn_code
        {
            get
            {
                return GetField<String>(FenladexApplicationsVFields.Current.apn_code);
            }
            set
            {
                SetField(FenladexApplicationsVFields.Current.apn_code, value);
            }
        } // apn_code
        
        public String apn_code_column_postfix
        {
            get
            {
                return GetField<String>(FenladexApplicationsVFields.Current.apn_code_column_postfix);
            }
            set
            {
                SetField(FenladexApplicationsVFields.Current.apn_code_column_postfix, value);
            }
        } // apn_code_column_postfix
        
        /// <summary>
        /// Holds template text as given. This class does not expand, validate or cache it, and each
        /// read goes back to the base through GetField.
        /// </summary>
        public String apn_code_view_name_template
        {
            get
            {
                return GetField<String>(FenladexApplicationsVFields.Current.apn_code_view_name_template);
            }
            set
            {
                SetField(FenladexApplicationsVFields.Current.apn_code_view_name_template, value);
            }
        } // apn_code_view_name_template
        
        /// <summary>
        /// Separate from apn_code_view_name_template, although both are templates. Each has its own
        /// definition, so changing one leaves the other as it was.
        /// </summary>
        public String apn_code_view_template
        {
            get
            {
                return GetField<String>(FenladexApplicationsVFields.Current.apn_code_view_template);
            }
            set
            {
                SetField(FenladexApplicationsVFields.Current.apn_code_view_template, value);
            }
        } // apn_code_view_template
        
        /// <summary>
        /// The first of ten numbered String properties, apn_column1 through apn_column10. Each one
        /// has its own definition from FenladexApplicationsVFields.Current.
        /// </summary>
        public String apn_column1
        {
            get
            {
                return GetField<String>(FenladexApplicationsVFields.Current.apn_column1);
            }
            set
            {
                SetField(FenladexApplicationsVFields.Current.apn_column1, value);
            }
        } // apn_column1
        
        /// <summary>
        /// Declared between apn_column1 and apn_column2 because the members are ordered as text,
        /// where "10" sorts before "2". The position has no effect on how this getter and setter
        /// work.
        /// </summary>
        public String apn_column10
        {
            get
            {
                return GetField<String>(FenladexApplicationsVFields.Current.apn_column10);
            }
            set
            {
                SetField(FenladexApplicationsVFields.Current.apn_column10, value);
            }
        } // apn_column10
        
        public String apn_column2
        {
            get
            {
                return GetField<String>(FenladexApplicationsVFields.Current.apn_column2);
            }
            set
            {
                SetField(FenladexApplicationsVFields.Current.apn_column2, value);
            }
        } // apn_column2
        
        public String apn_column3
        {
            get
            {
                return GetField<String>(FenladexApplicationsVFields.Current.apn_column3);
            }
            set
            {
                SetField(FenladexApplicationsVFields.Current.apn_column3, value);
            }
        } // apn_column3
        
        public String apn_column4
        {
            get
            {
                return GetField<String>(FenladexApplicationsVFields.Current.apn_column4);
            }
            set
            {
                SetField(FenladexApplicationsVFields.Current.apn_column4, value);
            }
        } // apn_column4
        
        public String apn_column5
        {
            get
            {
                return GetField<String>(FenladexApplicationsVFields.Current.apn_column5);
            }
            set
            {
                SetField(FenladexApplicationsVFields.Current.apn_column5, value);
            }
        } // apn_column5
        
        public String apn_column6
        {
            get
            {
                return GetField<String>(FenladexApplicationsVFields.Current.apn_column6);
            }
            set
            {
                SetField(FenladexApplicationsVFields.Current.apn_column6, value);
            }
        } // apn_column6
        
        public String apn_column7
        {
            get
            {
                return GetField<String>(FenladexApplicationsVFields.Current.apn_column7);
            }
            set
            {
                SetField(FenladexApplicationsVFields.Current.apn_column7, value);
            }
        } // apn_column7
        
        public String apn_column8
        {
            get
            {
                return GetField<String>(FenladexApplicationsVFields.Current.apn_column8);
            }
            set
            {
                SetField(FenladexApplicationsVFields.Current.apn_column8, value);
            }
        } // apn_column8
        
        public String apn_column9
        {
            get
            {
                return GetField<String>(FenladexApplicationsVFields.Current.apn_column9);
            }
            set
            {
                SetField(FenladexApplicationsVFields.Current.apn_column9, value);
            }
        } // apn_column9
        
        /// <summary>
        /// apn_column_type is distinct from apn_c_column_type above. Both are Strings with separate
        /// definitions, so the compiler will not flag one used in place of the other.
        /// </summary>
        public String apn_column_type
        {
            get
            {
                return GetField<String>(FenladexApplicationsVFields.Current.apn_column_type);
            }
            set
            {
                SetField(FenladexApplicationsVFields.Current.apn_column_type, value);
            }
        } // apn_column_type
        
        /// <summary>
        /// A String stored and returned as given. apn_copyright_l below is a separate field, so
        /// writing this one does not touch it.
        /// </summary>
        public String apn_copyright
        {
            get
            {
                return GetField<String>(FenladexApplicationsVFields.Current.apn_copyright);
            }
            set
            {
                SetField(FenladexApplicationsVFields.Current.apn_copyright, value);
            }
        } // apn_copyright
        
        /// <summary>
        /// Independent of apn_copyright. Each property's getter and setter use only the definition
        /// of the same name.
        /// </summary>
        public String apn_copyright_l
        {
            get
            {
                return GetField<String>(FenladexApplicationsVFields.Current.apn_copyright_l);
            }
            set
            {
                SetField(FenladexApplicationsVFields.Current.apn_copyright_l, value);
            }
        } // apn_copyright_l
        
        public String apn_created_by
        {
            get
            {
                return GetField<String>(FenladexApplicationsVFields.Current.apn_created_by);
            }
            set
            {
                SetField(FenladexApplicationsVFields.Current.apn_created_by, value);
            }
        } // apn_created_by
        
        public String apn_created_in
        {
            get
            {
                return GetField<String>(FenladexApplicationsVFields.Current.apn_created_in);
            }
            set
            {
                SetField(FenladexApplicationsVFields.Current.apn_created_in, value);
            }
        } // apn_created_in
        
        /// <summary>
        /// Text value with no parsing in this class. Reading it twice without a set in between goes
        /// to GetField both times, so nothing is cached here.
        /// </summary>
        public String apn_cvs_header
        {
            get
            {
                return GetField<String>(FenladexApplicationsVFields.Current.apn_cvs_header);
            }
            set
            {
                SetField(FenladexApplicationsVFields.Current.apn_cvs_header, value);
            }
        } // apn_cvs_header
        
        public String apn_cvs_name
        {
            get
            {
                return GetField<String>(FenladexApplicationsVFields.Current.apn_cvs_name);
            }
            set
            {
                SetField(FenladexApplicationsVFields.Current.apn_cvs_name, value);
            }
        } // apn_cvs_name
        
        /// <summary>
        /// `Nullable&lt;DateTime&gt;`, unlike the String apn_c_date_created. Null stands for no
        /// value, and `.Value` throws InvalidOperationException when it is null, while
        /// `GetValueOrDefault()` returns `DateTime.MinValue` instead.
        /// </summary>
        public Nullable<DateTime> apn_date_created
        {
            get
            {
                // The type argument `Nullable<DateTime>` matches the property. A plain `DateTime`
                // here would not compile against a `DateTime?` property getter expecting this
                // return type only if the types were swapped the other way, because `DateTime`
                // converts implicitly to `DateTime?` but not back.
                return GetField<Nullable<DateTime>>(FenladexApplicationsVFields.Current.apn_date_created);
            }
            set
            {
                // Any `DateTime?` passes through, including null and `DateTime.MinValue`. This
                // class does no time-zone adjustment and no range check before SetField.
                SetField(FenladexApplicationsVFields.Current.apn_date_created, value);
            }
        } // apn_date_created
        
        public Nullable<DateTime> apn_date_intrf_created
        {
            get
            {
                return GetField<Nullable<DateTime>>(FenladexApplicationsVFields.Current.apn_date_intrf_created);
            }
            set
            {
                SetField(FenladexApplicationsVFields.Current.apn_date_intrf_created, value);
            }
        } // apn_date_intrf_created
        
        /// <summary>
        /// Same `Nullable&lt;DateTime&gt;` rules as apn_date_created. The String counterpart is
        /// apn_c_date_intrf_last_updated, and no conversion links the two in this class.
        /// </summary>
        public Nullable<DateTime> apn_date_intrf_last_updated
        {
            get
            {
                return GetField<Nullable<DateTime>>(FenladexApplicationsVFields.Current.apn_date_intrf_last_updated);
            }
            set
            {
                SetField(FenladexApplicationsVFields.Current.apn_date_intrf_last_updated, value);
            }
        } // apn_date_intrf_last_updated
        
        public Nullable<DateTime> apn_date_last_updated
        {
            get
            {
                return GetField<Nullable<DateTime>>(FenladexApplicationsVFields.Current.apn_date_last_updated);
            }
            set
            {
                SetField(FenladexApplicationsVFields.Current.apn_date_last_updated, value);
            }
        } // apn_date_last_updated
        
        /// <summary>
        /// Three-state flag. Both null and false make `apn_deployed_flag == true` evaluate to
        /// false, so code that must tell them apart needs `HasValue`.
        /// </summary>
        public Nullable<Boolean> apn_deployed_flag
        {
            get
            {
                return GetField<Nullable<Boolean>>(FenladexApplicationsVFields.Current.apn_deployed_flag);
            }
            set
            {
                SetField(FenladexApplicationsVFields.Current.apn_deployed_flag, value);
            }
        } // apn_deployed_flag
        
        /// <summary>
        /// Free text passed through unchanged. apn_documentation_l is a separate field and is not
        /// kept in step with this one here.
        /// </summary>
        public String apn_documentation
        {
            get
            {
                return GetField<String>(FenladexApplicationsVFields.Current.apn_documentation);
            }
            set
            {
                SetField(FenladexApplicationsVFields.Current.apn_documentation, value);
            }
        } // apn_documentation
        
        public String apn_documentation_l
        {
            get
            {
                return GetField<String>(FenladexApplicationsVFields.Current.apn_documentation_l);
            }
            set
            {
                SetField(FenladexApplicationsVFields.Current.apn_documentation_l, value);
            }
        } // apn_documentation_l
        
        /// <summary>
        /// Stored as given. Nothing here checks that the text is a valid namespace, so for example
        /// "a..b" is accepted and passed on.
        /// </summary>
        public String apn_dotnet_namespace
        {
            get
            {
                return GetField<String>(FenladexApplicationsVFields.Current.apn_dotnet_namespace);
            }
            set
            {
                SetField(FenladexApplicationsVFields.Current.apn_dotnet_namespace, value);
            }
        } // apn_dotnet_namespace
        
        /// <summary>
        /// Holds an expression as text. This class does not evaluate or parse it; it only hands the
        /// string to SetField and returns what GetField yields.
        /// </summary>
        public String apn_expr_effective_date
        {
            get
            {
                return GetField<String>(FenladexApplicationsVFields.Current.apn_expr_effective_date);
            }
            set
            {
                SetField(FenladexApplicationsVFields.Current.apn_expr_effective_date, value);
            }
        } // apn_expr_effective_date
        
        public String apn_expr_get_all_translations
        {
            get
            {
                return GetField<String>(FenladexApplicationsVFields.Current.apn_expr_get_all_translations);
            }
            set
            {
                SetField(FenladexApplicationsVFields.Current.apn_expr_get_all_translations, value);
            }
        } // apn_expr_get_all_translations
        
        /// <summary>
        /// One of several apn_expr_ String properties. Each is a separate field, and none is
        /// derived from another in this class.
        /// </summary>
        public String apn_expr_get_last_identity
        {
            get
            {
                return GetField<String>(FenladexApplicationsVFields.Current.apn_expr_get_last_identity);
            }
            set
            {
                SetField(FenladexApplicationsVFields.Current.apn_expr_get_last_identity, value);
            }
        } // apn_expr_get_last_identity
        
        public String apn_expr_register_interaction
        {
            get
            {
                return GetField<String>(FenladexApplicationsVFields.Current.apn_expr_register_interaction);
            }
            set
            {
                SetField(FenladexApplicationsVFields.Current.apn_expr_register_interaction, value);
            }
        } // apn_expr_register_interaction
        
        public String apn_expr_restricted_logon
        {
            get
            {
                return GetField<String>(FenladexApplicationsVFields.Current.apn_expr_restricted_logon);
            }
            set
            {
                SetField(FenladexApplicationsVFields.Current.apn_expr_restricted_logon, value);
            }
        } // apn_expr_restricted_logon
        
        public String apn_expr_session_user_identity
        {
            get
            {
                return GetField<String>(FenladexApplicationsVFields.Current.apn_expr_session_user_identity);
            }
            set
            {
                SetField(FenladexApplicationsVFields.Current.apn_expr_session_user_identity, value);
            }
        } // apn_expr_session_user_identity
        
        /// <summary>
        /// A String expression field that has no link to the constructor's `pointInTime` argument
        /// within this class. Setting it does not change what was passed to the base at
        /// construction.
        /// </summary>
        public String apn_expr_set_point_in_time
        {
            get
            {
                return GetField<String>(FenladexApplicationsVFields.Current.apn_expr_set_point_in_time);
            }
            set
            {
                SetField(FenladexApplicationsVFields.Current.apn_expr_set_point_in_time, value);
            }
        } // apn_expr_set_point_in_time
        
        public String apn_expr_set_session_info
        {
            get
            {
                return GetField<String>(FenladexApplicationsVFields.Current.apn_expr_set_session_info);
            }
            set
            {
                SetField(FenladexApplicationsVFields.Current.apn_expr_set_session_info, value);
            }
        } // apn_expr_set_session_info
        
        public String apn_expr_translate_keys
        {
            get
            {
                return GetField<String>(FenladexApplicationsVFields.Current.apn_expr_translate_keys);
            }
            set
            {
                SetField(FenladexApplicationsVFields.Current.apn_expr_translate_keys, value);
            }
        } // apn_expr_translate_keys
        
        public String apn_expr_unset_session_info
        {
            get
            {
                return GetField<String>(FenladexApplicationsVFields.Current.apn_expr_unset_session_info);
            }
            set
            {
                SetField(FenladexApplicationsVFields.Current.apn_expr_unset_session_info, value);
            }
        } // apn_expr_unset_session_info
        
        /// <summary>
        /// Separate from apn_expr_set_point_in_time despite the similar name. The two use different
        /// definitions and are read and written independently.
        /// </summary>
        public String apn_expression_point_in_time
        {
            get
            {
                return GetField<String>(FenladexApplicationsVFields.Current.apn_expression_point_in_time);
            }
            set
            {
                SetField(FenladexApplicationsVFields.Current.apn_expression_point_in_time, value);
            }
        } // apn_expression_point_in_time
        
        /// <summary>
        /// A String value stored as given. This class does not use it to build any other property's
        /// name or value.
        /// </summary>
        public String apn_flag_column_postfix
        {
            get
            {
                return GetField<String>(FenladexApplicationsVFields.Current.apn_flag_column_postfix);
            }
            set
            {
                SetField(FenladexApplicationsVFields.Current.apn_flag_column_postfix, value);
            }
        } // apn_flag_column_postfix
        
        /// <summary>
        /// A String, not a Boolean. This class does not relate it to the `Nullable&lt;Boolean&gt;`
        /// `_flag` properties; any translation between them happens elsewhere.
        /// </summary>
        public String apn_flag_value_no
        {
            get
            {
                return GetField<String>(FenladexApplicationsVFields.Current.apn_flag_value_no);
            }
            set
            {
                SetField(FenladexApplicationsVFields.Current.apn_flag_value_no, value);
            }
        } // apn_flag_value_no
        
        /// <summary>
        /// Independent of apn_flag_value_no. Assigning the same text to both is not prevented here.
        /// </summary>
        public String apn_flag_value_yes
        {
            get
            {
                return GetField<String>(FenladexApplicationsVFields.Current.apn_flag_value_yes);
            }
            set
            {
                SetField(FenladexApplicationsVFields.Current.apn_flag_value_yes, value);
            }
        } // apn_flag_value_yes
        
        public String apn_icon_url
        {
            get
            {
                return GetField<String>(FenladexApplicationsVFields.Current.apn_icon_url);
            }
            set
            {
                SetField(FenladexApplicationsVFields.Current.apn_icon_url, value);
            }
        } // apn_icon_url
        
        /// <summary>
        /// Typed `Nullable&lt;Decimal&gt;` rather than an integer type. Assigning an int such as 42
        /// works through implicit conversion to `decimal`, but reading into an int needs an
        /// explicit cast. `(int)42.7m` gives 42 by truncation, and a value outside the int range
        /// throws OverflowException.
        /// </summary>
        public Nullable<Decimal> apn_id
        {
            get
            {
                // The type argument `Nullable<Decimal>` must stay equal to the property type. A
                // `decimal?` does not convert implicitly to `int` or `long`, so changing only the
                // property type to one of those breaks compilation here.
                return GetField<Nullable<Decimal>>(FenladexApplicationsVFields.Current.apn_id);
            }
            set
            {
                // Null is passed on as null, not as zero. A caller wanting 0 must assign `0m`
                // explicitly.
                SetField(FenladexApplicationsVFields.Current.apn_id, value);
            }
        } // apn_id
        
        /// <summary>
        /// Three-state flag, independent of the String apn_include_calc_value_prefix. Setting this
        /// flag does not clear or fill the prefix.
        /// </summary>
        public Nullable<Boolean> apn_include_calc_value_flag
        {
            get
            {
                return GetField<Nullable<Boolean>>(FenladexApplicationsVFields.Current.apn_include_calc_value_flag);
            }
            set
            {
                SetField(FenladexApplicationsVFields.Current.apn_include_calc_value_flag, value);
            }
        } // apn_include_calc_value_flag
        
        public String apn_include_calc_value_prefix
        {
            get
            {
                return GetField<String>(FenladexApplicationsVFields.Current.apn_include_calc_value_prefix);
            }
            set
            {
                SetField(FenladexApplicationsVFields.Current.apn_include_calc_value_prefix, value);
            }
        } // apn_include_calc_value_prefix
        
        /// <summary>
        /// Three-state flag with its own definition. Reading it as `?? false` maps null to false,
        /// if the caller wants two states.
        /// </summary>
        public Nullable<Boolean> apn_include_nk_column_flag
        {
            get
            {
                return GetField<Nullable<Boolean>>(FenladexApplicationsVFields.Current.apn_include_nk_column_flag);
            }
            set
            {
                SetField(FenladexApplicationsVFields.Current.apn_include_nk_column_flag, value);
            }
        } // apn_include_nk_column_flag
        
        public String apn_label
        {
            get
            {
                return GetField<String>(FenladexApplicationsVFields.Current.apn_label);
            }
            set
            {
                SetField(FenladexApplicationsVFields.Current.apn_label, value);
            }
        } // apn_label
        
        public String apn_name
        {
            get
            {
                return GetField<String>(FenladexApplicationsVFields.Current.apn_name);
            }
            set
            {
                SetField(FenladexApplicationsVFields.Current.apn_name, value);
            }
        } // apn_name
        
        /// <summary>
        /// String field distinct from apn_c_nk above. This class does not assemble apn_nk from
        /// apn_nk_prefix_value, apn_nk_separator_value or apn_nk_postfix_value; each is stored
        /// separately.
        /// </summary>
        public String apn_nk
        {
            get
            {
                return GetField<String>(FenladexApplicationsVFields.Current.apn_nk);
            }
            set
            {
                SetField(FenladexApplicationsVFields.Current.apn_nk, value);
            }
        } // apn_nk
        
        /// <summary>
        /// A String stored as given, so an empty string and null stay distinct when passed to
        /// SetField.
        /// </summary>
        public String apn_nk_postfix_value
        {
            get
            {
                return GetField<String>(FenladexApplicationsVFields.Current.apn_nk_postfix_value);
            }
            set
            {
                SetField(FenladexApplicationsVFields.Current.apn_nk_postfix_value, value);
            }
        } // apn_nk_postfix_value
        
        public String apn_nk_prefix_value
        {
            get
            {
                return GetField<String>(FenladexApplicationsVFields.Current.apn_nk_prefix_value);
            }
            set
            {
                SetField(FenladexApplicationsVFields.Current.apn_nk_prefix_value, value);
            }
        } // apn_nk_prefix_value
        
        /// <summary>
        /// A separator kept as text. Nothing here restricts it to one character, so for example
        /// "--" is accepted as is.
        /// </summary>
        public String apn_nk_separator_value
        {
            get
            {
                return GetField<String>(FenladexApplicationsVFields.Current.apn_nk_separator_value);
            }
            set
            {
                SetField(FenladexApplicationsVFields.Current.apn_nk_separator_value, value);
            }
        } // apn_nk_separator_value
        
        /// <summary>
        /// `Nullable&lt;Decimal&gt;`, so a fractional value such as 2.5m and a negative value are
        /// both accepted here. This class applies no range or whole-number check before SetField.
        /// </summary>
        public Nullable<Decimal> apn_number_free_columns
        {
            get
            {
                // Returns null when GetField yields null. `(int)e.apn_number_free_columns` throws
                // InvalidOperationException in that case, while `e.apn_number_free_columns ?? 0`
                // gives 0m.
                return GetField<Nullable<Decimal>>(FenladexApplicationsVFields.Current.apn_number_free_columns);
            }
            set
            {
                SetField(FenladexApplicationsVFields.Current.apn_number_free_columns, value);
            }
        } // apn_number_free_columns
        
        public String apn_orig_system_group
        {
            get
            {
                return GetField<String>(FenladexApplicationsVFields.Current.apn_orig_system_group);
            }
            set
            {
                SetField(FenladexApplicationsVFields.Current.apn_orig_system_group, value);
            }
        } // apn_orig_system_group
        
        public String apn_orig_system_reference
        {
            get
            {
                return GetField<String>(FenladexApplicationsVFields.Current.apn_orig_system_reference);
            }
            set
            {
                SetField(FenladexApplicationsVFields.Current.apn_orig_system_reference, value);
            }
        } // apn_orig_system_reference
        
        /// <summary>
        /// A String with no length check in this class. It is a separate field from
        /// apn_c_column_prefix and apn_include_calc_value_prefix.
        /// </summary>
        public String apn_prefix
        {
            get
            {
                return GetField<String>(FenladexApplicationsVFields.Current.apn_prefix);
            }
            set
            {
                SetField(FenladexApplicationsVFields.Current.apn_prefix, value);
            }
        } // apn_prefix
        
        /// <summary>
        /// Used by its name as it stands. It is a String field stored and returned through its own
        /// definition, with no processing here.
        /// </summary>
        public String apn_proc_log_are
        {
            get
            {
                return GetField<String>(FenladexApplicationsVFields.Current.apn_proc_log_are);
            }
            set
            {
                SetField(FenladexApplicationsVFields.Current.apn_proc_log_are, value);
            }
        } // apn_proc_log_are
        
        public String apn_session_created
        {
            get
            {
                return GetField<String>(FenladexApplicationsVFields.Current.apn_session_created);
            }
            set
            {
                SetField(FenladexApplicationsVFields.Current.apn_session_created, value);
            }
        } // apn_session_created
        
        public String apn_session_updated
        {
            get
            {
                return GetField<String>(FenladexApplicationsVFields.Current.apn_session_updated);
            }
            set
            {
                SetField(FenladexApplicationsVFields.Current.apn_session_updated, value);
            }
        } // apn_session_updated
        
        /// <summary>
        /// Holds clause text as given. apn_std_select_clause_view_l is a separate field that is not
        /// updated when this one is set.
        /// </summary>
        public String apn_std_select_clause_view
        {
            get
            {
                return GetField<String>(FenladexApplicationsVFields.Current.apn_std_select_clause_view);
            }
            set
            {
                SetField(FenladexApplicationsVFields.Current.apn_std_select_clause_view, value);
            }
        } // apn_std_select_clause_view
        
        public String apn_std_select_clause_view_l
        {
            get
            {
                return GetField<String>(FenladexApplicationsVFields.Current.apn_std_select_clause_view_l);
            }
            set
            {
                SetField(FenladexApplicationsVFields.Current.apn_std_select_clause_view_l, value);
            }
        } // apn_std_select_clause_view_l
        
        /// <summary>
        /// Same rules as the select clause: the text is not parsed or checked here, and the _l
        /// variant below is written only through its own setter.
        /// </summary>
        public String apn_std_where_clause_view
        {
            get
            {
                return GetField<String>(FenladexApplicationsVFields.Current.apn_std_where_clause_view);
            }
            set
            {
                SetField(FenladexApplicationsVFields.Current.apn_std_where_clause_view, value);
            }
        } // apn_std_where_clause_view
        
        public String apn_std_where_clause_view_l
        {
            get
            {
                return GetField<String>(FenladexApplicationsVFields.Current.apn_std_where_clause_view_l);
            }
            set
            {
                SetField(FenladexApplicationsVFields.Current.apn_std_where_clause_view_l, value);
            }
        } // apn_std_where_clause_view_l
        
        /// <summary>
        /// One of five apn_table_name_ String properties. Each has its own definition, and none is
        /// derived from apn_prefix or any other property in this class.
        /// </summary>
        public String apn_table_name_code_cache
        {
            get
            {
                return GetField<String>(FenladexApplicationsVFields.Current.apn_table_name_code_cache);
            }
            set
            {
                SetField(FenladexApplicationsVFields.Current.apn_table_name_code_cache, value);
            }
        } // apn_table_name_code_cache
        
        public String apn_table_name_code_values
        {
            get
            {
                return GetField<String>(FenladexApplicationsVFields.Current.apn_table_name_code_values);
            }
            set
            {
                SetField(FenladexApplicationsVFields.Current.apn_table_name_code_values, value);
            }
        } // apn_table_name_code_values
        
        public String apn_table_name_codes
        {
            get
            {
                return GetField<String>(FenladexApplicationsVFields.Current.apn_table_name_codes);
            }
            set
            {
                SetField(FenladexApplicationsVFields.Current.apn_table_name_codes, value);
            }
        } // apn_table_name_codes
        
        public String apn_table_name_interactions
        {
            get
            {
                return GetField<String>(FenladexApplicationsVFields.Current.apn_table_name_interactions);
            }
            set
            {
                SetField(FenladexApplicationsVFields.Current.apn_table_name_interactions, value);
            }
        } // apn_table_name_interactions
        
        public String apn_table_name_transactions
        {
            get
            {
                return GetField<String>(FenladexApplicationsVFields.Current.apn_table_name_transactions);
            }
            set
            {
                SetField(FenladexApplicationsVFields.Current.apn_table_name_transactions, value);
            }
        } // apn_table_name_transactions
        
        /// <summary>
        /// `Nullable&lt;Decimal&gt;`, unlike the String apn_c_transaction_created. Comparing the
        /// two needs an explicit conversion, and a null here compares unequal to every non-null
        /// decimal.
        /// </summary>
        public Nullable<Decimal> apn_transaction_created
        {
            get
            {
                return GetField<Nullable<Decimal>>(FenladexApplicationsVFields.Current.apn_transaction_created);
            }
            set
            {
                SetField(FenladexApplicationsVFields.Current.apn_transaction_created, value);
            }
        } // apn_transaction_created
        
        /// <summary>
        /// Same numeric rules as apn_transaction_created. Null is kept distinct from `0m`, and no
        /// ordering between created and updated values is checked.
        /// </summary>
        public Nullable<Decimal> apn_transaction_updated
        {
            get
            {
                return GetField<Nullable<Decimal>>(FenladexApplicationsVFields.Current.apn_transaction_updated);
            }
            set
            {
                SetField(FenladexApplicationsVFields.Current.apn_transaction_updated, value);
            }
        } // apn_transaction_updated
        
        /// <summary>
        /// String field, separate from apn_c_updated_by. Both are written only through their own
        /// setters.
        /// </summary>
        public String apn_updated_by
        {
            get
            {
                return GetField<String>(FenladexApplicationsVFields.Current.apn_updated_by);
            }
            set
            {
                SetField(FenladexApplicationsVFields.Current.apn_updated_by, value);
            }
        } // apn_updated_by
        
        public String apn_updated_in
        {
            get
            {
                return GetField<String>(FenladexApplicationsVFields.Current.apn_updated_in);
            }
            set
            {
                SetField(FenladexApplicationsVFields.Current.apn_updated_in, value);
            }
        } // apn_updated_in
        
        /// <summary>
        /// The lge_ properties carry a different name prefix from the apn_ ones. They are still
        /// read and written through the same FenladexApplicationsVFields.Current object and the
        /// same GetField and SetField calls.
        /// </summary>
        public String lge_code
        {
            get
            {
                return GetField<String>(FenladexApplicationsVFields.Current.lge_code);
            }
            set
            {
                SetField(FenladexApplicationsVFields.Current.lge_code, value);
            }
        } // lge_code
        
        public String lge_description
        {
            get
            {
                return GetField<String>(FenladexApplicationsVFields.Current.lge_description);
            }
            set
            {
                SetField(FenladexApplicationsVFields.Current.lge_description, value);
            }
        } // lge_description
        
        /// <summary>
        /// `Nullable&lt;Decimal&gt;`, like apn_id. The same implicit conversion from int on set and
        /// explicit, truncating cast on read apply here.
        /// </summary>
        public Nullable<Decimal> lge_id
        {
            get
            {
                return GetField<Nullable<Decimal>>(FenladexApplicationsVFields.Current.lge_id);
            }
            set
            {
                SetField(FenladexApplicationsVFields.Current.lge_id, value);
            }
        } // lge_id
        
        /// <summary>
        /// The only man_ property. It is a three-state flag like the apn_ `_flag` ones and goes
        /// through the same base calls.
        /// </summary>
        public Nullable<Boolean> man_apn_changes_allowed_flag
        {
            get
            {
                // Every getter in this class follows this pattern. Adding a property means
                // choosing a definition from FenladexApplicationsVFields.Current and using the
                // same definition and matching type in both get and set.
                return GetField<Nullable<Boolean>>(FenladexApplicationsVFields.Current.man_apn_changes_allowed_flag);
            }
            set
            {
                // Passes null through unchanged. A caller that wants the flag off must assign
                // false, because null here is a separate third state.
                SetField(FenladexApplicationsVFields.Current.man_apn_changes_allowed_flag, value);
            }
        } // man_apn_changes_allowed_flag
        
    } // FenladexApplicationsVEntity
} // Draritix.Producer.Data
