/*
 * Wraps one record of the table-per-view set in typed accessors, binding it at construction to the
 * factory that DataContext.Current exposes for this record kind. No property stores anything
 * itself: each one hands a field definition from FenladexMasterTablePerViewRFields.Current to the
 * inherited GetField or SetField, so the values and their metadata stay with EntityBase. Clone
 * narrows the inherited copy back to this type, so callers keep the typed properties.
 */
using Draritix.Data;

using System;
using System.Collections.Generic;

namespace Draritix.Producer.Data
{
  /// <summary>
  /// Typed row over the table-per-view record set. Each property reads and writes one named field
  /// through EntityBase, so a property exists only for fields that
  /// FenladexMasterTablePerViewRFields.Current defines.
  /// </summary>
  public class FenladexMasterTablePerViewREntity : EntityBase
  {
    /// <summary>
    /// All three arguments are required and pass unchanged to EntityBase. The factory is read from
    /// whichever DataContext is current at the moment of construction, so an entity built under one
    /// context stays tied to that context's factory.
    /// </summary>
    public FenladexMasterTablePerViewREntity(DateTime? pointInTime, List<FieldDefinition> fields, List<Object> values) : base (DataContext.Current.FenladexMasterTablePerViewRFactory, pointInTime, fields, values)
    {
    } // FenladexMasterTablePerViewREntity
    
    /// <summary>
    /// The new modifier only hides the inherited Clone. A call made through an EntityBase reference
    /// still runs the base Clone and gets the untyped EntityBase result.
    /// </summary>
    public new FenladexMasterTablePerViewREntity Clone()
    {
      // The cast throws InvalidCastException unless EntityBase.Clone produced an instance of this
      // class at run time.
      FenladexMasterTablePerViewREntity result = (FenladexMasterTablePerViewREntity)base.Clone();
      return result;
    } // Clone
    
    /// <summary>
    /// Text field. The getter asks GetField for a String, so the property's declared type and the
    /// type argument have to be changed together.
    /// </summary>
    public String apn_tbe_code
    {
      get
      {
        return GetField<String>(FenladexMasterTablePerViewRFields.Current.apn_tbe_code);
      }
      set
      {
        SetField(FenladexMasterTablePerViewRFields.Current.apn_tbe_code, value);
      }
    } // apn_tbe_code
    
    public String apn_viw_code
    {
      get
      {
        return GetField<String>(FenladexMasterTablePerViewRFields.Current.apn_viw_code);
      }
      set
      {
        SetField(FenladexMasterTablePerViewRFields.Current.apn_viw_code, value);
      }
    } // apn_viw_code
    
    /// <summary>
    /// Nullable Decimal, so a null assigned here is handed to SetField as null rather than as zero.
    /// </summary>
    public Decimal? code
    {
      get
      {
        return GetField<Decimal?>(FenladexMasterTablePerViewRFields.Current.code);
      }
      set
      {
        SetField(FenladexMasterTablePerViewRFields.Current.code, value);
      }
    } // code
    
    /// <summary>
    /// Each access looks up the id field definition again through
    /// FenladexMasterTablePerViewRFields.Current instead of holding it in the entity.
    /// </summary>
    public Decimal? id
    {
      get
      {
        return GetField<Decimal?>(FenladexMasterTablePerViewRFields.Current.id);
      }
      set
      {
        SetField(FenladexMasterTablePerViewRFields.Current.id, value);
      }
    } // id
    
    /// <summary>
    /// Boolean? rather than Boolean, so callers must handle a null flag as well as true and false.
    /// </summary>
    public Boolean? tbe_attach_documents_flag
    {
      get
      {
        return GetField<Boolean?>(FenladexMasterTablePerViewRFields.Current.tbe_attach_documents_flag);
      }
      set
      {
        SetField(FenladexMasterTablePerViewRFields.Current.tbe_attach_documents_flag, value);
      }
    } // tbe_attach_documents_flag
    
    public String tbe_code
    {
      get
      {
        return GetField<String>(FenladexMasterTablePerViewRFields.Current.tbe_code);
      }
      set
      {
        SetField(FenladexMasterTablePerViewRFields.Current.tbe_code, value);
      }
    } // tbe_code
    
    public Boolean? tbe_create_flag
    {
      get
      {
        return GetField<Boolean?>(FenladexMasterTablePerViewRFields.Current.tbe_create_flag);
      }
      set
      {
        SetField(FenladexMasterTablePerViewRFields.Current.tbe_create_flag, value);
      }
    } // tbe_create_flag
    
    public String tbe_data_ind
    {
      get
      {
        return GetField<String>(FenladexMasterTablePerViewRFields.Current.tbe_data_ind);
      }
      set
      {
        SetField(FenladexMasterTablePerViewRFields.Current.tbe_data_ind, value);
      }
    } // tbe_data_ind
    
    public Boolean? tbe_derived_flag
    {
      get
      {
        return GetField<Boolean?>(FenladexMasterTablePerViewRFields.Current.tbe_derived_flag);
      }
      set
      {
        SetField(FenladexMasterTablePerViewRFields.Current.tbe_derived_flag, value);
      }
    } // tbe_derived_flag
    
    /// <summary>
    /// Decimal?, like id and viw_id. The property only types the value and does no range or null
    /// checks of its own.
    /// </summary>
    public Decimal? tbe_id
    {
      get
      {
        return GetField<Decimal?>(FenladexMasterTablePerViewRFields.Current.tbe_id);
      }
      set
      {
        SetField(FenladexMasterTablePerViewRFields.Current.tbe_id, value);
      }
    } // tbe_id
    
    public Boolean? tbe_is_interface_flag
    {
      get
      {
        return GetField<Boolean?>(FenladexMasterTablePerViewRFields.Current.tbe_is_interface_flag);
      }
      set
      {
        SetField(FenladexMasterTablePerViewRFields.Current.tbe_is_interface_flag, value);
      }
    } // tbe_is_interface_flag
    
    public String tbe_label_plural
    {
      get
      {
        return GetField<String>(FenladexMasterTablePerViewRFields.Current.tbe_label_plural);
      }
      set
      {
        SetField(FenladexMasterTablePerViewRFields.Current.tbe_label_plural, value);
      }
    } // tbe_label_plural
    
    public String tbe_name
    {
      get
      {
        return GetField<String>(FenladexMasterTablePerViewRFields.Current.tbe_name);
      }
      set
      {
        SetField(FenladexMasterTablePerViewRFields.Current.tbe_name, value);
      }
    } // tbe_name
    
    public String vet_alias
    {
      get
      {
        return GetField<String>(FenladexMasterTablePerViewRFields.Current.vet_alias);
      }
      set
      {
        SetField(FenladexMasterTablePerViewRFields.Current.vet_alias, value);
      }
    } // vet_alias
    
    /// <summary>
    /// Stored and returned as a single String; this class does no splitting or parsing of it.
    /// </summary>
    public String vet_ref_columns
    {
      get
      {
        return GetField<String>(FenladexMasterTablePerViewRFields.Current.vet_ref_columns);
      }
      set
      {
        SetField(FenladexMasterTablePerViewRFields.Current.vet_ref_columns, value);
      }
    } // vet_ref_columns
    
    public String viw_code
    {
      get
      {
        return GetField<String>(FenladexMasterTablePerViewRFields.Current.viw_code);
      }
      set
      {
        SetField(FenladexMasterTablePerViewRFields.Current.viw_code, value);
      }
    } // viw_code
    
    /// <summary>
    /// Same nullable Boolean pattern as tbe_create_flag, read through its own field definition.
    /// </summary>
    public Boolean? viw_create_flag
    {
      get
      {
        return GetField<Boolean?>(FenladexMasterTablePerViewRFields.Current.viw_create_flag);
      }
      set
      {
        SetField(FenladexMasterTablePerViewRFields.Current.viw_create_flag, value);
      }
    } // viw_create_flag
    
    public Decimal? viw_id
    {
      get
      {
        return GetField<Decimal?>(FenladexMasterTablePerViewRFields.Current.viw_id);
      }
      set
      {
        SetField(FenladexMasterTablePerViewRFields.Current.viw_id, value);
      }
    } // viw_id
    
    /// <summary>
    /// Last accessor. A new one follows this shape with the matching
    /// FenladexMasterTablePerViewRFields entry.
    /// </summary>
    public String viw_name
    {
      get
      {
        return GetField<String>(FenladexMasterTablePerViewRFields.Current.viw_name);
      }
      set
      {
        SetField(FenladexMasterTablePerViewRFields.Current.viw_name, value);
      }
    } // viw_name
  } // FenladexMasterTablePerViewREntity
} // Draritix.Producer.Data
