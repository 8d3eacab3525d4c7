/*
 * Wraps one record of user data as a typed object over EntityBase. The constructor hands the base
 * class a factory taken from DataContext.Current, along with an optional point in time and lists
 * of field definitions and values. Every property then reads or writes one field through the base
 * GetField and SetField calls, keyed by a definition from FenladexUsersVFields.Current. The static
 * Metadata returns that same object, so the entity and any caller inspecting its columns share one
 * set of definitions. Identifiers and transaction numbers are decimal?, timestamps are DateTime?
 * and every other field is a string.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Draritix.Data;

namespace Draritix.Producer.Data {
/// <summary>
/// Entity class which represents the database view 'FenladexUsersVEntity'.<br/><br/>
/// </summary> 
public class FenladexUsersVEntity : EntityBase { 
   /// <summary>
   /// The fields of the entity, with its table's name and keys.
   /// </summary>
   public static FenladexUsersVFields Metadata { get { return FenladexUsersVFields.Current; } }

   /// <summary>
   /// All three arguments default to null, so new FenladexUsersVEntity() compiles. They are passed
   /// to the base unchanged. The factory is whatever DataContext.Current holds at the moment of
   /// construction. How nulls or lists of different lengths are handled is decided by the base
   /// constructor, not here.
   /// </summary>
   public FenladexUsersVEntity(DateTime? pointInTime = null, List<FieldDefinition> fields = null, List<object> values = null)
             : base(DataContext.Current.FenladexUsersVFactory, pointInTime, fields, values) { }

        /// <summary>
        /// This method hides the base Clone rather than overriding it. A call through a
        /// FenladexUsersVEntity reference reaches this method, and a call through an EntityBase
        /// reference reaches the base method directly. Both yield the same copy, since this method
        /// only changes its static type.
        /// </summary>
        public  FenladexUsersVEntity Clone() {
            // The explicit cast throws InvalidCastException if the base copy is not a
            // FenladexUsersVEntity. A null result passes through as null.
            return ((FenladexUsersVEntity) (base.Clone()));
        }
    /// <summary>
    /// Unique code
    /// </summary>
    public string usr_code { get { return base.GetField<string>(FenladexUsersVFields.Current.usr_code); }
                                     // Every property reads and writes through the shared field
                                     // definitions in FenladexUsersVFields.Current, so renaming a
                                     // property here does not change which column it maps to.
                                     set { base.SetField(FenladexUsersVFields.Current.usr_code, value); } }

    /// <summary>
    /// The ten generic columns usr_column1 to usr_column10 are all strings. They are declared in
    /// text order, so usr_column10 sits after usr_column1. Each is bound to its own field
    /// definition by name, so declaration order has no effect on which column is read.
    /// </summary>
    public string usr_column1 { get { return base.GetField<string>(FenladexUsersVFields.Current.usr_column1); }
                                     set { base.SetField(FenladexUsersVFields.Current.usr_column1, value); } }

    public string usr_column10 { get { return base.GetField<string>(FenladexUsersVFields.Current.usr_column10); }
                                     set { base.SetField(FenladexUsersVFields.Current.usr_column10, value); } }

    public string usr_column2 { get { return base.GetField<string>(FenladexUsersVFields.Current.usr_column2); }
                                     set { base.SetField(FenladexUsersVFields.Current.usr_column2, value); } }

    public string usr_column3 { get { return base.GetField<string>(FenladexUsersVFields.Current.usr_column3); }
                                     set { base.SetField(FenladexUsersVFields.Current.usr_column3, value); } }

    public string usr_column4 { get { return base.GetField<string>(FenladexUsersVFields.Current.usr_column4); }
                                     set { base.SetField(FenladexUsersVFields.Current.usr_column4, value); } }

    public string usr_column5 { get { return base.GetField<string>(FenladexUsersVFields.Current.usr_column5); }
                                     set { base.SetField(FenladexUsersVFields.Current.usr_column5, value); } }

    public string usr_column6 { get { return base.GetField<string>(FenladexUsersVFields.Current.usr_column6); }
                                     set { base.SetField(FenladexUsersVFields.Current.usr_column6, value); } }

    public string usr_column7 { get { return base.GetField<string>(FenladexUsersVFields.Current.usr_column7); }
                                     set { base.SetField(FenladexUsersVFields.Current.usr_column7, value); } }

    public string usr_column8 { get { return base.GetField<string>(FenladexUsersVFields.Current.usr_column8); }
                                     set { base.SetField(FenladexUsersVFields.Current.usr_column8, value); } }

    public string usr_column9 { get { return base.GetField<string>(FenladexUsersVFields.Current.usr_column9); }
                                     set { base.SetField(FenladexUsersVFields.Current.usr_column9, value); } }

    /// <summary>
    /// Nothing in this class relates this value to the usr_columnN properties. Each of them is read
    /// and written on its own.
    /// </summary>
    public string usr_column_type { get { return base.GetField<string>(FenladexUsersVFields.Current.usr_column_type); }
                                     set { base.SetField(FenladexUsersVFields.Current.usr_column_type, value); } }

    /// <summary>
    /// Identifier of the database user who created this record.
    /// </summary>
    public string usr_created_by { get { return base.GetField<string>(FenladexUsersVFields.Current.usr_created_by); }
                                     // The audit properties have the same public setter as every
                                     // other field. This class applies no read-only rule to
                                     // creator or updater values, so what a write does is left to
                                     // SetField.
                                     set { base.SetField(FenladexUsersVFields.Current.usr_created_by, value); } }

    /// <summary>
    /// Identifier of the (grid) computer from which this record was created.
    /// </summary>
    public string usr_created_in { get { return base.GetField<string>(FenladexUsersVFields.Current.usr_created_in); }
                                     set { base.SetField(FenladexUsersVFields.Current.usr_created_in, value); } }

    /// <summary>
    /// Date and time the record was created in the database.
    /// </summary>
    public DateTime? usr_date_created { get { return base.GetField<DateTime?>(FenladexUsersVFields.Current.usr_date_created); }
                                     // Because the type is nullable, an unset creation time can be
                                     // held as null. The value goes to SetField as given, with no
                                     // time zone conversion in this class.
                                     set { base.SetField(FenladexUsersVFields.Current.usr_date_created, value); } }

    /// <summary>
    /// The intrf creation and last-update times are separate fields from usr_date_created and
    /// usr_date_last_updated. Neither pair is derived from the other here.
    /// </summary>
    public DateTime? usr_date_intrf_created { get { return base.GetField<DateTime?>(FenladexUsersVFields.Current.usr_date_intrf_created); }
                                     set { base.SetField(FenladexUsersVFields.Current.usr_date_intrf_created, value); } }

    public DateTime? usr_date_intrf_last_updated { get { return base.GetField<DateTime?>(FenladexUsersVFields.Current.usr_date_intrf_last_updated); }
                                     set { base.SetField(FenladexUsersVFields.Current.usr_date_intrf_last_updated, value); } }

    /// <summary>
    /// Date and time the record was last updated in the database.
    /// </summary>
    public DateTime? usr_date_last_updated { get { return base.GetField<DateTime?>(FenladexUsersVFields.Current.usr_date_last_updated); }
                                     set { base.SetField(FenladexUsersVFields.Current.usr_date_last_updated, value); } }

    /// <summary>
    /// This timestamp is held independently of usr_password. Assigning a new value to usr_password
    /// does not touch it in this class.
    /// </summary>
    public DateTime? usr_date_password_l_change { get { return base.GetField<DateTime?>(FenladexUsersVFields.Current.usr_date_password_l_change); }
                                     set { base.SetField(FenladexUsersVFields.Current.usr_date_password_l_change, value); } }

    /// <summary>
    /// Documentation
    /// </summary>
    public string usr_documentation { get { return base.GetField<string>(FenladexUsersVFields.Current.usr_documentation); }
                                     set { base.SetField(FenladexUsersVFields.Current.usr_documentation, value); } }

    /// <summary>
    /// The value is stored as a free string with no format check here. The same holds for
    /// usr_phone_number.
    /// </summary>
    public string usr_email_address { get { return base.GetField<string>(FenladexUsersVFields.Current.usr_email_address); }
                                     set { base.SetField(FenladexUsersVFields.Current.usr_email_address, value); } }

    /// <summary>
    /// The numeric identifier is decimal? rather than an integer type, so fractional values and
    /// values beyond the range of long can be held. A caller converting it to int or long must
    /// handle null and possible overflow.
    /// </summary>
    public decimal? usr_id { get { return base.GetField<decimal?>(FenladexUsersVFields.Current.usr_id); }
                                     set { base.SetField(FenladexUsersVFields.Current.usr_id, value); } }

    /// <summary>
    /// Kolom FenladexUsersV Label
    /// </summary>
    public string usr_label { get { return base.GetField<string>(FenladexUsersVFields.Current.usr_label); }
                                     // The label is an independent string. It is not built from
                                     // usr_code or usr_name in this class.
                                     set { base.SetField(FenladexUsersVFields.Current.usr_label, value); } }

    public string usr_ldap_user { get { return base.GetField<string>(FenladexUsersVFields.Current.usr_ldap_user); }
                                     set { base.SetField(FenladexUsersVFields.Current.usr_ldap_user, value); } }

    /// <summary>
    /// The user name used to log on with (on the application server)
    /// </summary>
    public string usr_logon_code { get { return base.GetField<string>(FenladexUsersVFields.Current.usr_logon_code); }
                                     // The logon code and usr_ldap_user are separate string
                                     // fields. This class does not derive one from the other.
                                     set { base.SetField(FenladexUsersVFields.Current.usr_logon_code, value); } }

    public string usr_name { get { return base.GetField<string>(FenladexUsersVFields.Current.usr_name); }
                                     set { base.SetField(FenladexUsersVFields.Current.usr_name, value); } }

    public string usr_nk { get { return base.GetField<string>(FenladexUsersVFields.Current.usr_nk); }
                                     set { base.SetField(FenladexUsersVFields.Current.usr_nk, value); } }

    /// <summary>
    /// This group value and usr_orig_system_reference below are read and written separately.
    /// Setting one leaves the other as it was.
    /// </summary>
    public string usr_orig_system_group { get { return base.GetField<string>(FenladexUsersVFields.Current.usr_orig_system_group); }
                                     set { base.SetField(FenladexUsersVFields.Current.usr_orig_system_group, value); } }

    /// <summary>
    /// Original system reference
    /// </summary>
    public string usr_orig_system_reference { get { return base.GetField<string>(FenladexUsersVFields.Current.usr_orig_system_reference); }
                                     set { base.SetField(FenladexUsersVFields.Current.usr_orig_system_reference, value); } }

    /// <summary>
    /// Logon password
    /// </summary>
    public string usr_password { get { return base.GetField<string>(FenladexUsersVFields.Current.usr_password); }
                                     // The value is carried as a plain string like the other
                                     // fields. GetField and SetField receive and return it without
                                     // any transformation in this class.
                                     set { base.SetField(FenladexUsersVFields.Current.usr_password, value); } }

    public string usr_phone_number { get { return base.GetField<string>(FenladexUsersVFields.Current.usr_phone_number); }
                                     set { base.SetField(FenladexUsersVFields.Current.usr_phone_number, value); } }

    /// <summary>
    /// Session fields are strings, while the matching transaction fields further down are decimal?.
    /// The two kinds are not interchangeable when copying values between them.
    /// </summary>
    public string usr_session_created { get { return base.GetField<string>(FenladexUsersVFields.Current.usr_session_created); }
                                     set { base.SetField(FenladexUsersVFields.Current.usr_session_created, value); } }

    /// <summary>
    /// Last updated by session
    /// </summary>
    public string usr_session_updated { get { return base.GetField<string>(FenladexUsersVFields.Current.usr_session_updated); }
                                     set { base.SetField(FenladexUsersVFields.Current.usr_session_updated, value); } }

    /// <summary>
    /// The getter asks GetField for decimal?, so the stored value must be convertible to that type
    /// by the base class. Otherwise the failure surfaces when the property is read.
    /// </summary>
    public decimal? usr_transaction_created { get { return base.GetField<decimal?>(FenladexUsersVFields.Current.usr_transaction_created); }
                                     set { base.SetField(FenladexUsersVFields.Current.usr_transaction_created, value); } }

    /// <summary>
    /// Transaction identifier of the last update.
    /// </summary>
    public decimal? usr_transaction_updated { get { return base.GetField<decimal?>(FenladexUsersVFields.Current.usr_transaction_updated); }
                                     set { base.SetField(FenladexUsersVFields.Current.usr_transaction_updated, value); } }

    /// <summary>
    /// Identifier of the database user who updated this record.
    /// </summary>
    public string usr_updated_by { get { return base.GetField<string>(FenladexUsersVFields.Current.usr_updated_by); }
                                     // As with the creator fields, this updater value is never set
                                     // automatically by this class. It changes only when a caller
                                     // assigns it.
                                     set { base.SetField(FenladexUsersVFields.Current.usr_updated_by, value); } }

    /// <summary>
    /// Identifier of the (grid) computer from which this record was last updated.
    /// </summary>
    public string usr_updated_in { get { return base.GetField<string>(FenladexUsersVFields.Current.usr_updated_in); }
                                     set { base.SetField(FenladexUsersVFields.Current.usr_updated_in, value); } }
 } 
} 
