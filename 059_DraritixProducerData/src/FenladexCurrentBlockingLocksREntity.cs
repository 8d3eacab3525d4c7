/*
 * Presents one record as typed properties. The constructor passes the lists to EntityBase with the
 * factory from DataContext.Current. Every accessor fetches its definition from
 * FenladexCurrentBlockingLocksRFields.Current at call time before calling the inherited GetField
 * or SetField. Clone returns a copy cast back to this type. The properties hold no logic, so any
 * relation between the lck_bl_ and lck_ws_ values, the flag and the mode fields is left to the
 * code that reads them.
 */
using System;
using System.Collections.Generic;
using Draritix.Data;

namespace Draritix.Producer.Data
{
  /// <summary>
  /// Read record over FenladexCurrentBlockingLocksRFields. Property names keep the lck_bl_ and lck_ws_
  /// prefixes, and each prefix set forms its own group of machine, osuser, program, serialHash and
  /// username fields.
  /// </summary>
  public class FenladexCurrentBlockingLocksREntity : EntityBase
  {
     /// <summary>
     /// Uses DataContext.Current.FenladexCurrentBlockingLocksRFactory at construction, so a current
     /// context is required. The values list must line up with the fields list.
     /// </summary>
     public FenladexCurrentBlockingLocksREntity(DateTime? pointInTime, List<FieldDefinition> fields, List<object> values)
     : base(DataContext.Current.FenladexCurrentBlockingLocksRFactory, pointInTime, fields, values)
     {}

     /// <summary>
     /// This is a hiding method, not an override, so a call through an EntityBase reference returns
     /// the base type's result instead.
     /// </summary>
     public new FenladexCurrentBlockingLocksREntity Clone()
     {
       // The cast throws InvalidCastException when base.Clone yields another type and passes a
       // null result through unchanged.
       return (FenladexCurrentBlockingLocksREntity) base.Clone();
     }
     public string code
     {
        get                 { return GetField<string>(FenladexCurrentBlockingLocksRFields.Current.code); }
        set                 { SetField(FenladexCurrentBlockingLocksRFields.Current.code, value); }
     }
     /// <summary>
     /// A null id compares unequal to every number, but two null ids are equal under ==.
     /// </summary>
     public decimal? id
     {
        get                 { return GetField<decimal?>(FenladexCurrentBlockingLocksRFields.Current.id); }
        set                 { SetField(FenladexCurrentBlockingLocksRFields.Current.id, value); }
     }
     public string lck_bl_machine
     {
        get                 { return GetField<string>(FenladexCurrentBlockingLocksRFields.Current.lck_bl_machine); }
        set                 { SetField(FenladexCurrentBlockingLocksRFields.Current.lck_bl_machine, value); }
     }
     public string lck_bl_osuser
     {
        get                 { return GetField<string>(FenladexCurrentBlockingLocksRFields.Current.lck_bl_osuser); }
        set                 { SetField(FenladexCurrentBlockingLocksRFields.Current.lck_bl_osuser, value); }
     }
     public string lck_bl_program
     {
        get                 { return GetField<string>(FenladexCurrentBlockingLocksRFields.Current.lck_bl_program); }
        set                 { SetField(FenladexCurrentBlockingLocksRFields.Current.lck_bl_program, value); }
     }
     /// <summary>
     /// Both serialHash entries are decimal?. lck_bl_serialHash == lck_ws_serialHash is true when
     /// both are null, so check HasValue first if two unset entries should not count as a match.
     /// </summary>
     public decimal? lck_bl_serialHash
     {
        get                 { return GetField<decimal?>(FenladexCurrentBlockingLocksRFields.Current.lck_bl_serialHash); }
        set                 { SetField(FenladexCurrentBlockingLocksRFields.Current.lck_bl_serialHash, value); }
     }
     /// <summary>
     /// Only the lck_bl_ group has a sid entry. There is no lck_ws_sid property, so the two groups
     /// are not symmetric.
     /// </summary>
     public decimal? lck_bl_sid
     {
        get                 { return GetField<decimal?>(FenladexCurrentBlockingLocksRFields.Current.lck_bl_sid); }
        set                 { SetField(FenladexCurrentBlockingLocksRFields.Current.lck_bl_sid, value); }
     }
     public string lck_bl_username
     {
        get                 { return GetField<string>(FenladexCurrentBlockingLocksRFields.Current.lck_bl_username); }
        set                 { SetField(FenladexCurrentBlockingLocksRFields.Current.lck_bl_username, value); }
     }
     /// <summary>
     /// The flag is stored on its own; this class does not derive it from the mode or lck_bl_
     /// fields. GetValueOrDefault() reads null as false.
     /// </summary>
     public bool? lck_blocking_flag
     {
        get                 { return GetField<bool?>(FenladexCurrentBlockingLocksRFields.Current.lck_blocking_flag); }
        set                 { SetField(FenladexCurrentBlockingLocksRFields.Current.lck_blocking_flag, value); }
     }
     /// <summary>
     /// lck_mode_held and lck_mode_requested are independent strings; nothing here compares them.
     /// </summary>
     public string lck_mode_held
     {
        get                 { return GetField<string>(FenladexCurrentBlockingLocksRFields.Current.lck_mode_held); }
        set                 { SetField(FenladexCurrentBlockingLocksRFields.Current.lck_mode_held, value); }
     }
     public string lck_mode_requested
     {
        get                 { return GetField<string>(FenladexCurrentBlockingLocksRFields.Current.lck_mode_requested); }
        set                 { SetField(FenladexCurrentBlockingLocksRFields.Current.lck_mode_requested, value); }
     }
     public string lck_object_name
     {
        get                 { return GetField<string>(FenladexCurrentBlockingLocksRFields.Current.lck_object_name); }
        set                 { SetField(FenladexCurrentBlockingLocksRFields.Current.lck_object_name, value); }
     }
     public string lck_object_owner
     {
        get                 { return GetField<string>(FenladexCurrentBlockingLocksRFields.Current.lck_object_owner); }
        set                 { SetField(FenladexCurrentBlockingLocksRFields.Current.lck_object_owner, value); }
     }
     /// <summary>
     /// The row id is a decimal?. (long)lck_object_row_id throws InvalidOperationException when it
     /// is null and truncates a fractional value such as 41.9m to 41.
     /// </summary>
     public decimal? lck_object_row_id
     {
        get                 { return GetField<decimal?>(FenladexCurrentBlockingLocksRFields.Current.lck_object_row_id); }
        set                 { SetField(FenladexCurrentBlockingLocksRFields.Current.lck_object_row_id, value); }
     }
     /// <summary>
     /// The address is a string but the hash value is a decimal?, and the two entries are set and
     /// read separately.
     /// </summary>
     public string lck_sql_address
     {
        get                 { return GetField<string>(FenladexCurrentBlockingLocksRFields.Current.lck_sql_address); }
        set                 { SetField(FenladexCurrentBlockingLocksRFields.Current.lck_sql_address, value); }
     }
     public decimal? lck_sql_hash_value
     {
        get                 { return GetField<decimal?>(FenladexCurrentBlockingLocksRFields.Current.lck_sql_hash_value); }
        set                 { SetField(FenladexCurrentBlockingLocksRFields.Current.lck_sql_hash_value, value); }
     }
     /// <summary>
     /// lck_type_code and lck_type_description are not tied together here; changing one leaves the
     /// other to the caller.
     /// </summary>
     public string lck_type_code
     {
        get                 { return GetField<string>(FenladexCurrentBlockingLocksRFields.Current.lck_type_code); }
        set                 { SetField(FenladexCurrentBlockingLocksRFields.Current.lck_type_code, value); }
     }
     public string lck_type_description
     {
        get                 { return GetField<string>(FenladexCurrentBlockingLocksRFields.Current.lck_type_description); }
        set                 { SetField(FenladexCurrentBlockingLocksRFields.Current.lck_type_description, value); }
     }
     /// <summary>
     /// The lck_ws_ properties mirror the lck_bl_ group one for one, apart from the missing sid,
     /// and each reads its own definition.
     /// </summary>
     public string lck_ws_machine
     {
        get                 { return GetField<string>(FenladexCurrentBlockingLocksRFields.Current.lck_ws_machine); }
        set                 { SetField(FenladexCurrentBlockingLocksRFields.Current.lck_ws_machine, value); }
     }
     public string lck_ws_osuser
     {
        get                 { return GetField<string>(FenladexCurrentBlockingLocksRFields.Current.lck_ws_osuser); }
        set                 { SetField(FenladexCurrentBlockingLocksRFields.Current.lck_ws_osuser, value); }
     }
     public string lck_ws_program
     {
        get                 { return GetField<string>(FenladexCurrentBlockingLocksRFields.Current.lck_ws_program); }
        set                 { SetField(FenladexCurrentBlockingLocksRFields.Current.lck_ws_program, value); }
     }
     public decimal? lck_ws_serialHash
     {
        get                 { return GetField<decimal?>(FenladexCurrentBlockingLocksRFields.Current.lck_ws_serialHash); }
        set                 { SetField(FenladexCurrentBlockingLocksRFields.Current.lck_ws_serialHash, value); }
     }
     public string lck_ws_username
     {
        get                 { return GetField<string>(FenladexCurrentBlockingLocksRFields.Current.lck_ws_username); }
        set                 { SetField(FenladexCurrentBlockingLocksRFields.Current.lck_ws_username, value); }
     }
  } // FenladexCurrentBlockingLocksREntity
} // Draritix.Producer.Data
