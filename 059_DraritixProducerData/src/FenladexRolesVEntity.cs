/*
 * Exposes one row of the roles view as typed properties, with the values held by EntityBase. Each
 * getter passes a descriptor from FenladexRolesVFields.Current to GetField, using the property's
 * type as the type argument. Each setter passes that same descriptor to SetField. The constructor
 * supplies the roles factory from DataContext.Current and forwards the optional point in time,
 * fields and values. Clone returns a copy cast to this type, and Metadata gives static access to
 * the same descriptor set the properties use.
 */
using System;
using System.Collections.Generic;

using Draritix.Data;

namespace Draritix.Producer.Data
{

  /// <summary>
  /// Entity over the roles view; each property reads and writes through the descriptors in
  /// FenladexRolesVFields.Current, and values live in EntityBase.
  /// </summary>
  public class FenladexRolesVEntity : EntityBase
  {
    /// <summary>
    /// The fields of the entity, with its table's name and keys.
    /// </summary>
    public static FenladexRolesVFields Metadata { get { return FenladexRolesVFields.Current; } }

    
    /// <summary>
    /// Every parameter is optional, and with no arguments EntityBase receives null for all three.
    /// The factory comes from DataContext.Current at the moment of construction, so a null context
    /// throws NullReferenceException here.
    /// </summary>
    public FenladexRolesVEntity(DateTime? pointInTime = null, List<FieldDefinition> fields = null, List<object> values = null) : base(DataContext.Current.FenladexRolesVFactory, pointInTime, fields, values)
    {
    }

    /// <summary>
    /// Creates a clone of this entity.
    /// </summary>
    /// <returns>A new instance with the same data as this instance.</returns>
    public FenladexRolesVEntity Clone()
    {
      // Returns null only if base.Clone returns null. Any non-null result of another type makes
      // the cast throw InvalidCastException. Calls made through an EntityBase reference bypass
      // this method, because it hides the base Clone rather than overriding it.
      return (FenladexRolesVEntity)base.Clone();
    }

    /// <summary>
    /// rle_change_all_apn_flag and rle_see_all_apn_flag are separate bool? properties. This class
    /// does not make one depend on the other, and a test like == true treats null as false.
    /// </summary>
    public bool? rle_change_all_apn_flag 
    {
      get
      {
        return GetField<bool?>(FenladexRolesVFields.Current.rle_change_all_apn_flag);
      }
      set
      {
        SetField(FenladexRolesVFields.Current.rle_change_all_apn_flag, value);
      }
    }
    
    /// <summary>
    /// Has the same name as rle_code on FenladexRoleFunctionsVEntity, but reads a descriptor from
    /// FenladexRolesVFields instead. Copying a role between the two entity types must go property
    /// by property.
    /// </summary>
    public string rle_code 
    {
      get
      {
        return GetField<string>(FenladexRolesVFields.Current.rle_code);
      }
      set
      {
        SetField(FenladexRolesVFields.Current.rle_code, value);
      }
    }
    
    /// <summary>
    /// The ten numbered string columns follow in text order (1, 10, then 2 through 9). Each is a
    /// plain pass-through with its own descriptor.
    /// </summary>
    public string rle_column1 
    {
      get
      {
        return GetField<string>(FenladexRolesVFields.Current.rle_column1);
      }
      set
      {
        SetField(FenladexRolesVFields.Current.rle_column1, value);
      }
    }
    
    public string rle_column10 
    {
      get
      {
        return GetField<string>(FenladexRolesVFields.Current.rle_column10);
      }
      set
      {
        SetField(FenladexRolesVFields.Current.rle_column10, value);
      }
    }
    
    public string rle_column2 
    {
      get
      {
        return GetField<string>(FenladexRolesVFields.Current.rle_column2);
      }
      set
      {
        SetField(FenladexRolesVFields.Current.rle_column2, value);
      }
    }
    
    public string rle_column3 
    {
      get
      {
        return GetField<string>(FenladexRolesVFields.Current.rle_column3);
      }
      set
      {
        SetField(FenladexRolesVFields.Current.rle_column3, value);
      }
    }
    
    public string rle_column4 
    {
      get
      {
        return GetField<string>(FenladexRolesVFields.Current.rle_column4);
      }
      set
      {
        SetField(FenladexRolesVFields.Current.rle_column4, value);
      }
    }
    
    public string rle_column5 
    {
      get
      {
        return GetField<string>(FenladexRolesVFields.Current.rle_column5);
      }
      set
      {
        SetField(FenladexRolesVFields.Current.rle_column5, value);
      }
    }
    
    public string rle_column6 
    {
      get
      {
        return GetField<string>(FenladexRolesVFields.Current.rle_column6);
      }
      set
      {
        SetField(FenladexRolesVFields.Current.rle_column6, value);
      }
    }
    
    public string rle_column7 
    {
      get
      {
        return GetField<string>(FenladexRolesVFields.Current.rle_column7);
      }
      set
      {
        SetField(FenladexRolesVFields.Current.rle_column7, value);
      }
    }
    
    public string rle_column8 
    {
      get
      {
        return GetField<string>(FenladexRolesVFields.Current.rle_column8);
      }
      set
      {
        SetField(FenladexRolesVFields.Current.rle_column8, value);
      }
    }
    
    public string rle_column9 
    {
      get
      {
        return GetField<string>(FenladexRolesVFields.Current.rle_column9);
      }
      set
      {
        SetField(FenladexRolesVFields.Current.rle_column9, value);
      }
    }
    
    /// <summary>
    /// Held as a string. This class does not use it to interpret the numbered columns above.
    /// </summary>
    public string rle_column_type 
    {
      get
      {
        return GetField<string>(FenladexRolesVFields.Current.rle_column_type);
      }
      set
      {
        SetField(FenladexRolesVFields.Current.rle_column_type, value);
      }
    }
    
    /// <summary>
    /// The created and updated audit values are forwarded without change. Nothing here stamps the
    /// user, module or time on write.
    /// </summary>
    public string rle_created_by 
    {
      get
      {
        return GetField<string>(FenladexRolesVFields.Current.rle_created_by);
      }
      set
      {
        SetField(FenladexRolesVFields.Current.rle_created_by, value);
      }
    }
    
    public string rle_created_in 
    {
      get
      {
        return GetField<string>(FenladexRolesVFields.Current.rle_created_in);
      }
      set
      {
        SetField(FenladexRolesVFields.Current.rle_created_in, value);
      }
    }
    
    /// <summary>
    /// Four DateTime? properties follow. None of them converts the value, so the time zone and kind
    /// of a DateTime are kept as the caller gave them.
    /// </summary>
    public DateTime? rle_date_created 
    {
      get
      {
        return GetField<DateTime?>(FenladexRolesVFields.Current.rle_date_created);
      }
      set
      {
        SetField(FenladexRolesVFields.Current.rle_date_created, value);
      }
    }
    
    public DateTime? rle_date_intrf_created 
    {
      get
      {
        return GetField<DateTime?>(FenladexRolesVFields.Current.rle_date_intrf_created);
      }
      set
      {
        SetField(FenladexRolesVFields.Current.rle_date_intrf_created, value);
      }
    }
    
    public DateTime? rle_date_intrf_last_updated 
    {
      get
      {
        return GetField<DateTime?>(FenladexRolesVFields.Current.rle_date_intrf_last_updated);
      }
      set
      {
        SetField(FenladexRolesVFields.Current.rle_date_intrf_last_updated, value);
      }
    }
    
    public DateTime? rle_date_last_updated 
    {
      get
      {
        return GetField<DateTime?>(FenladexRolesVFields.Current.rle_date_last_updated);
      }
      set
      {
        SetField(FenladexRolesVFields.Current.rle_date_last_updated, value);
      }
    }
    
    public string rle_description 
    {
      get
      {
        return GetField<string>(FenladexRolesVFields.Current.rle_description);
      }
      set
      {
        SetField(FenladexRolesVFields.Current.rle_description, value);
      }
    }
    
    public string rle_documentation 
    {
      get
      {
        return GetField<string>(FenladexRolesVFields.Current.rle_documentation);
      }
      set
      {
        SetField(FenladexRolesVFields.Current.rle_documentation, value);
      }
    }
    
    /// <summary>
    /// Typed decimal? like the other ids in this namespace. Writing null is allowed by the type,
    /// and reading needs a null check before arithmetic.
    /// </summary>
    public decimal? rle_id 
    {
      get
      {
        return GetField<decimal?>(FenladexRolesVFields.Current.rle_id);
      }
      set
      {
        SetField(FenladexRolesVFields.Current.rle_id, value);
      }
    }
    
    public string rle_label 
    {
      get
      {
        return GetField<string>(FenladexRolesVFields.Current.rle_label);
      }
      set
      {
        SetField(FenladexRolesVFields.Current.rle_label, value);
      }
    }
    
    /// <summary>
    /// A plain string; this class neither validates its format nor looks it up anywhere.
    /// </summary>
    public string rle_ldap_group 
    {
      get
      {
        return GetField<string>(FenladexRolesVFields.Current.rle_ldap_group);
      }
      set
      {
        SetField(FenladexRolesVFields.Current.rle_ldap_group, value);
      }
    }
    
    /// <summary>
    /// A string key kept apart from the decimal? rle_id. Nothing here keeps the two in step when
    /// one of them is set.
    /// </summary>
    public string rle_nk 
    {
      get
      {
        return GetField<string>(FenladexRolesVFields.Current.rle_nk);
      }
      set
      {
        SetField(FenladexRolesVFields.Current.rle_nk, value);
      }
    }
    
    public string rle_orig_system_group 
    {
      get
      {
        return GetField<string>(FenladexRolesVFields.Current.rle_orig_system_group);
      }
      set
      {
        SetField(FenladexRolesVFields.Current.rle_orig_system_group, value);
      }
    }
    
    public string rle_orig_system_reference 
    {
      get
      {
        return GetField<string>(FenladexRolesVFields.Current.rle_orig_system_reference);
      }
      set
      {
        SetField(FenladexRolesVFields.Current.rle_orig_system_reference, value);
      }
    }
    
    public bool? rle_see_all_apn_flag 
    {
      get
      {
        return GetField<bool?>(FenladexRolesVFields.Current.rle_see_all_apn_flag);
      }
      set
      {
        SetField(FenladexRolesVFields.Current.rle_see_all_apn_flag, value);
      }
    }
    
    /// <summary>
    /// Session values are strings, while the transaction values below are decimal?. The two kinds
    /// are separate descriptors and are not converted into each other.
    /// </summary>
    public string rle_session_created 
    {
      get
      {
        return GetField<string>(FenladexRolesVFields.Current.rle_session_created);
      }
      set
      {
        SetField(FenladexRolesVFields.Current.rle_session_created, value);
      }
    }
    
    public string rle_session_updated 
    {
      get
      {
        return GetField<string>(FenladexRolesVFields.Current.rle_session_updated);
      }
      set
      {
        SetField(FenladexRolesVFields.Current.rle_session_updated, value);
      }
    }
    
    /// <summary>
    /// Passed as decimal? straight to SetField. Neither this property nor rle_transaction_updated
    /// is filled in automatically by this class.
    /// </summary>
    public decimal? rle_transaction_created 
    {
      get
      {
        return GetField<decimal?>(FenladexRolesVFields.Current.rle_transaction_created);
      }
      set
      {
        SetField(FenladexRolesVFields.Current.rle_transaction_created, value);
      }
    }
    
    public decimal? rle_transaction_updated 
    {
      get
      {
        return GetField<decimal?>(FenladexRolesVFields.Current.rle_transaction_updated);
      }
      set
      {
        SetField(FenladexRolesVFields.Current.rle_transaction_updated, value);
      }
    }
    
    public string rle_updated_by 
    {
      get
      {
        return GetField<string>(FenladexRolesVFields.Current.rle_updated_by);
      }
      set
      {
        SetField(FenladexRolesVFields.Current.rle_updated_by, value);
      }
    }
    
    /// <summary>
    /// The last property. Adding another field means adding a member to
    /// FenladexRolesVFields.Current as well, or the new getter and setter do not compile.
    /// </summary>
    public string rle_updated_in 
    {
      get
      {
        return GetField<string>(FenladexRolesVFields.Current.rle_updated_in);
      }
      set
      {
        SetField(FenladexRolesVFields.Current.rle_updated_in, value);
      }
    }
  }
}
