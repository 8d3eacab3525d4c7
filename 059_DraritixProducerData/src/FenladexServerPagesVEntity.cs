/*
 * Exposes one row of the server pages view as typed properties backed by EntityBase. Getters call
 * GetField and setters call SetField with descriptors from FenladexServerPagesVFields.Current.
 * Unlike the other two entities in this namespace, its constructor has no default arguments and it
 * has no static Metadata property. Callers must therefore pass all three constructor values and
 * reach the descriptors through FenladexServerPagesVFields.Current directly. Clone returns a copy
 * cast back to this type.
 */
using System;
using System.Collections.Generic;

using Draritix.Data;

namespace Draritix.Producer.Data
{

  /// <summary>
  /// Entity over the server pages view, carrying page (spe_) fields alongside fields of the related
  /// application (apn_) and the man_ flag, all stored in EntityBase through
  /// FenladexServerPagesVFields.Current.
  /// </summary>
  public class FenladexServerPagesVEntity : EntityBase
  {
    
    /// <summary>
    /// All three parameters are required, though the types still accept null. The call new
    /// FenladexServerPagesVEntity() does not compile, so code written for the other entities'
    /// parameterless form must pass null, null, null here. DataContext.Current is read now, and a
    /// null context throws NullReferenceException.
    /// </summary>
    public FenladexServerPagesVEntity(DateTime? pointInTime, List<FieldDefinition> fields, List<object> values) : base(DataContext.Current.FenladexServerPagesVFactory, pointInTime, fields, values)
    {
    }

    /// <summary>
    /// Creates a clone of this entity.
    /// </summary>
    /// <returns>A new instance with the same data as this instance.</returns>
    public FenladexServerPagesVEntity Clone()
    {
      // The cast throws InvalidCastException if base.Clone returns any other type. Because this
      // method hides the base Clone rather than overriding it, a call through an EntityBase
      // reference gets the base result.
      return (FenladexServerPagesVEntity)base.Clone();
    }

    /// <summary>
    /// The five apn_ properties are set one by one. This class does not fill apn_code, apn_name or
    /// apn_prefix from apn_id, or check that they agree.
    /// </summary>
    public string apn_code 
    {
      get
      {
        return GetField<string>(FenladexServerPagesVFields.Current.apn_code);
      }
      set
      {
        SetField(FenladexServerPagesVFields.Current.apn_code, value);
      }
    }
    
    /// <summary>
    /// A bool? flag: the comparison entity.apn_deployed_flag == true treats null as false. Callers
    /// that must tell "unset" apart from false need HasValue.
    /// </summary>
    public bool? apn_deployed_flag 
    {
      get
      {
        return GetField<bool?>(FenladexServerPagesVFields.Current.apn_deployed_flag);
      }
      set
      {
        SetField(FenladexServerPagesVFields.Current.apn_deployed_flag, value);
      }
    }
    
    /// <summary>
    /// Typed decimal? like spe_id. Both ids may be null as far as the types allow, and callers must
    /// check HasValue before using them as numbers.
    /// </summary>
    public decimal? apn_id 
    {
      get
      {
        return GetField<decimal?>(FenladexServerPagesVFields.Current.apn_id);
      }
      set
      {
        SetField(FenladexServerPagesVFields.Current.apn_id, value);
      }
    }
    
    public string apn_name 
    {
      get
      {
        return GetField<string>(FenladexServerPagesVFields.Current.apn_name);
      }
      set
      {
        SetField(FenladexServerPagesVFields.Current.apn_name, value);
      }
    }
    
    /// <summary>
    /// A plain string. Nothing here checks that spe_code or any other page value relates to it.
    /// </summary>
    public string apn_prefix 
    {
      get
      {
        return GetField<string>(FenladexServerPagesVFields.Current.apn_prefix);
      }
      set
      {
        SetField(FenladexServerPagesVFields.Current.apn_prefix, value);
      }
    }
    
    /// <summary>
    /// The only man_ property in this class. It is a nullable flag bound to its own descriptor and
    /// is not derived from apn_deployed_flag.
    /// </summary>
    public bool? man_apn_changes_allowed_flag 
    {
      get
      {
        return GetField<bool?>(FenladexServerPagesVFields.Current.man_apn_changes_allowed_flag);
      }
      set
      {
        SetField(FenladexServerPagesVFields.Current.man_apn_changes_allowed_flag, value);
      }
    }
    
    /// <summary>
    /// spe_code, spe_nk and spe_id are three separate values with separate descriptors. Setting one
    /// leaves the others as they were, as far as this class is concerned.
    /// </summary>
    public string spe_code 
    {
      get
      {
        return GetField<string>(FenladexServerPagesVFields.Current.spe_code);
      }
      set
      {
        SetField(FenladexServerPagesVFields.Current.spe_code, value);
      }
    }
    
    /// <summary>
    /// The ten numbered columns appear in text order, so spe_column10 comes before spe_column2.
    /// Each one is a plain string pass-through.
    /// </summary>
    public string spe_column1 
    {
      get
      {
        return GetField<string>(FenladexServerPagesVFields.Current.spe_column1);
      }
      set
      {
        SetField(FenladexServerPagesVFields.Current.spe_column1, value);
      }
    }
    
    public string spe_column10 
    {
      get
      {
        return GetField<string>(FenladexServerPagesVFields.Current.spe_column10);
      }
      set
      {
        SetField(FenladexServerPagesVFields.Current.spe_column10, value);
      }
    }
    
    public string spe_column2 
    {
      get
      {
        return GetField<string>(FenladexServerPagesVFields.Current.spe_column2);
      }
      set
      {
        SetField(FenladexServerPagesVFields.Current.spe_column2, value);
      }
    }
    
    public string spe_column3 
    {
      get
      {
        return GetField<string>(FenladexServerPagesVFields.Current.spe_column3);
      }
      set
      {
        SetField(FenladexServerPagesVFields.Current.spe_column3, value);
      }
    }
    
    public string spe_column4 
    {
      get
      {
        return GetField<string>(FenladexServerPagesVFields.Current.spe_column4);
      }
      set
      {
        SetField(FenladexServerPagesVFields.Current.spe_column4, value);
      }
    }
    
    public string spe_column5 
    {
      get
      {
        return GetField<string>(FenladexServerPagesVFields.Current.spe_column5);
      }
      set
      {
        SetField(FenladexServerPagesVFields.Current.spe_column5, value);
      }
    }
    
    public string spe_column6 
    {
      get
      {
        return GetField<string>(FenladexServerPagesVFields.Current.spe_column6);
      }
      set
      {
        SetField(FenladexServerPagesVFields.Current.spe_column6, value);
      }
    }
    
    public string spe_column7 
    {
      get
      {
        return GetField<string>(FenladexServerPagesVFields.Current.spe_column7);
      }
      set
      {
        SetField(FenladexServerPagesVFields.Current.spe_column7, value);
      }
    }
    
    public string spe_column8 
    {
      get
      {
        return GetField<string>(FenladexServerPagesVFields.Current.spe_column8);
      }
      set
      {
        SetField(FenladexServerPagesVFields.Current.spe_column8, value);
      }
    }
    
    public string spe_column9 
    {
      get
      {
        return GetField<string>(FenladexServerPagesVFields.Current.spe_column9);
      }
      set
      {
        SetField(FenladexServerPagesVFields.Current.spe_column9, value);
      }
    }
    
    /// <summary>
    /// Held as a string. This class does not use it to interpret the numbered columns.
    /// </summary>
    public string spe_column_type 
    {
      get
      {
        return GetField<string>(FenladexServerPagesVFields.Current.spe_column_type);
      }
      set
      {
        SetField(FenladexServerPagesVFields.Current.spe_column_type, value);
      }
    }
    
    /// <summary>
    /// The created and updated audit strings are forwarded unchanged. Nothing here records who made
    /// a change.
    /// </summary>
    public string spe_created_by 
    {
      get
      {
        return GetField<string>(FenladexServerPagesVFields.Current.spe_created_by);
      }
      set
      {
        SetField(FenladexServerPagesVFields.Current.spe_created_by, value);
      }
    }
    
    public string spe_created_in 
    {
      get
      {
        return GetField<string>(FenladexServerPagesVFields.Current.spe_created_in);
      }
      set
      {
        SetField(FenladexServerPagesVFields.Current.spe_created_in, value);
      }
    }
    
    /// <summary>
    /// DateTime? values are stored and returned without conversion. Any point-in-time behaviour
    /// depends on the argument given to the constructor.
    /// </summary>
    public DateTime? spe_date_created 
    {
      get
      {
        return GetField<DateTime?>(FenladexServerPagesVFields.Current.spe_date_created);
      }
      set
      {
        SetField(FenladexServerPagesVFields.Current.spe_date_created, value);
      }
    }
    
    public DateTime? spe_date_intrf_created 
    {
      get
      {
        return GetField<DateTime?>(FenladexServerPagesVFields.Current.spe_date_intrf_created);
      }
      set
      {
        SetField(FenladexServerPagesVFields.Current.spe_date_intrf_created, value);
      }
    }
    
    /// <summary>
    /// Kept apart from spe_date_last_updated by its own descriptor. This class does not update one
    /// when the other changes.
    /// </summary>
    public DateTime? spe_date_intrf_last_updated 
    {
      get
      {
        return GetField<DateTime?>(FenladexServerPagesVFields.Current.spe_date_intrf_last_updated);
      }
      set
      {
        SetField(FenladexServerPagesVFields.Current.spe_date_intrf_last_updated, value);
      }
    }
    
    public DateTime? spe_date_last_updated 
    {
      get
      {
        return GetField<DateTime?>(FenladexServerPagesVFields.Current.spe_date_last_updated);
      }
      set
      {
        SetField(FenladexServerPagesVFields.Current.spe_date_last_updated, value);
      }
    }
    
    public string spe_description 
    {
      get
      {
        return GetField<string>(FenladexServerPagesVFields.Current.spe_description);
      }
      set
      {
        SetField(FenladexServerPagesVFields.Current.spe_description, value);
      }
    }
    
    public string spe_documentation 
    {
      get
      {
        return GetField<string>(FenladexServerPagesVFields.Current.spe_documentation);
      }
      set
      {
        SetField(FenladexServerPagesVFields.Current.spe_documentation, value);
      }
    }
    
    /// <summary>
    /// The page's decimal? id, distinct from apn_id in the same row. Copying a row requires setting
    /// both.
    /// </summary>
    public decimal? spe_id 
    {
      get
      {
        return GetField<decimal?>(FenladexServerPagesVFields.Current.spe_id);
      }
      set
      {
        SetField(FenladexServerPagesVFields.Current.spe_id, value);
      }
    }
    
    public string spe_label 
    {
      get
      {
        return GetField<string>(FenladexServerPagesVFields.Current.spe_label);
      }
      set
      {
        SetField(FenladexServerPagesVFields.Current.spe_label, value);
      }
    }
    
    public string spe_nk 
    {
      get
      {
        return GetField<string>(FenladexServerPagesVFields.Current.spe_nk);
      }
      set
      {
        SetField(FenladexServerPagesVFields.Current.spe_nk, value);
      }
    }
    
    public string spe_orig_system_group 
    {
      get
      {
        return GetField<string>(FenladexServerPagesVFields.Current.spe_orig_system_group);
      }
      set
      {
        SetField(FenladexServerPagesVFields.Current.spe_orig_system_group, value);
      }
    }
    
    public string spe_orig_system_reference 
    {
      get
      {
        return GetField<string>(FenladexServerPagesVFields.Current.spe_orig_system_reference);
      }
      set
      {
        SetField(FenladexServerPagesVFields.Current.spe_orig_system_reference, value);
      }
    }
    
    public string spe_session_created 
    {
      get
      {
        return GetField<string>(FenladexServerPagesVFields.Current.spe_session_created);
      }
      set
      {
        SetField(FenladexServerPagesVFields.Current.spe_session_created, value);
      }
    }
    
    public string spe_session_updated 
    {
      get
      {
        return GetField<string>(FenladexServerPagesVFields.Current.spe_session_updated);
      }
      set
      {
        SetField(FenladexServerPagesVFields.Current.spe_session_updated, value);
      }
    }
    
    /// <summary>
    /// A string with no length or format check in this class; whatever is assigned is passed on to
    /// SetField.
    /// </summary>
    public string spe_specification 
    {
      get
      {
        return GetField<string>(FenladexServerPagesVFields.Current.spe_specification);
      }
      set
      {
        SetField(FenladexServerPagesVFields.Current.spe_specification, value);
      }
    }
    
    /// <summary>
    /// Transaction values are decimal?, while the session values above are strings. Moving a value
    /// between the two kinds needs an explicit conversion.
    /// </summary>
    public decimal? spe_transaction_created 
    {
      get
      {
        return GetField<decimal?>(FenladexServerPagesVFields.Current.spe_transaction_created);
      }
      set
      {
        SetField(FenladexServerPagesVFields.Current.spe_transaction_created, value);
      }
    }
    
    public decimal? spe_transaction_updated 
    {
      get
      {
        return GetField<decimal?>(FenladexServerPagesVFields.Current.spe_transaction_updated);
      }
      set
      {
        SetField(FenladexServerPagesVFields.Current.spe_transaction_updated, value);
      }
    }
    
    public string spe_updated_by 
    {
      get
      {
        return GetField<string>(FenladexServerPagesVFields.Current.spe_updated_by);
      }
      set
      {
        SetField(FenladexServerPagesVFields.Current.spe_updated_by, value);
      }
    }
    
    /// <summary>
    /// The last property. A new property here needs a matching member on
    /// FenladexServerPagesVFields.Current, or its getter and setter do not compile.
    /// </summary>
    public string spe_updated_in 
    {
      get
      {
        return GetField<string>(FenladexServerPagesVFields.Current.spe_updated_in);
      }
      set
      {
        SetField(FenladexServerPagesVFields.Current.spe_updated_in, value);
      }
    }
  }
}
