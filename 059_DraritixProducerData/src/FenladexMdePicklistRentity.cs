/*
 * Gives typed access to a picklist record. The constructor ties the instance to
 * DataContext.Current.FenladexMdePicklistRFactory, and Clone returns a copy already cast to this
 * class. Each property reads or writes one field through EntityBase.GetField or SetField, using
 * the matching definition from FenladexMdePicklistRFields.Current.
 */
using Draritix.Data;

using System;
using System.Collections.Generic;

namespace Draritix.Producer.Data
{
  public class FenladexMdePicklistREntity : EntityBase
  {
    /// <summary>
    /// There are no optional parameters here, so pointInTime, fields and values must all be
    /// supplied, even if null.
    /// </summary>
    public FenladexMdePicklistREntity(DateTime? pointInTime, List<FieldDefinition> fields, List<Object> values) : base (DataContext.Current.FenladexMdePicklistRFactory, pointInTime, fields, values)
    {
    } // FenladexMdePicklistREntity
    
    public new FenladexMdePicklistREntity Clone()
    {
      // Throws InvalidCastException if the base copy is not of this runtime type.
      return (FenladexMdePicklistREntity)base.Clone();
    } // Clone
    
    public String code
    {
      get
      {
        return GetField<String>(FenladexMdePicklistRFields.Current.code);
      }
      set
      {
        SetField(FenladexMdePicklistRFields.Current.code, value);
      }
    } // code
    
    public Decimal? id
    {
      get
      {
        return GetField<Decimal?>(FenladexMdePicklistRFields.Current.id);
      }
      set
      {
        SetField(FenladexMdePicklistRFields.Current.id, value);
      }
    } // id
    
    public String mde_code
    {
      get
      {
        return GetField<String>(FenladexMdePicklistRFields.Current.mde_code);
      }
      set
      {
        SetField(FenladexMdePicklistRFields.Current.mde_code, value);
      }
    } // mde_code
    
    /// <summary>
    /// Typed as Decimal?, so callers can read and assign null here.
    /// </summary>
    public Decimal? mde_id
    {
      get
      {
        return GetField<Decimal?>(FenladexMdePicklistRFields.Current.mde_id);
      }
      set
      {
        SetField(FenladexMdePicklistRFields.Current.mde_id, value);
      }
    } // mde_id
    
    public String mde_label
    {
      get
      {
        return GetField<String>(FenladexMdePicklistRFields.Current.mde_label);
      }
      set
      {
        SetField(FenladexMdePicklistRFields.Current.mde_label, value);
      }
    } // mde_label
  } // FenladexMdePicklistREntity
} // Draritix.Producer.Data
