/*
 * Typed wrapper over one picklist record. Construction binds it to
 * DataContext.Current.FenladexMlePicklistRFactory, and Clone hands back a copy cast to this class.
 * Each property forwards its value to EntityBase.GetField or SetField with the matching definition
 * from FenladexMlePicklistRFields.Current, and the class keeps no state of its own.
 */
using Draritix.Data;

using System;
using System.Collections.Generic;

namespace Draritix.Producer.Data
{
  public class FenladexMlePicklistREntity : EntityBase
  {
    /// <summary>
    /// Requires all three arguments; compare FenladexModuleLanguagesVEntity, whose constructor
    /// defaults each of them to null.
    /// </summary>
    public FenladexMlePicklistREntity(DateTime? pointInTime, List<FieldDefinition> fields, List<Object> values) : base (DataContext.Current.FenladexMlePicklistRFactory, pointInTime, fields, values)
    {
    } // FenladexMlePicklistREntity
    
    /// <summary>
    /// Hides the base Clone rather than overriding it, so the typed result is only seen through a
    /// FenladexMlePicklistREntity reference.
    /// </summary>
    public new FenladexMlePicklistREntity Clone()
    {
      return (FenladexMlePicklistREntity)base.Clone();
    } // Clone
    
    public String code
    {
      get
      {
        return GetField<String>(FenladexMlePicklistRFields.Current.code);
      }
      set
      {
        SetField(FenladexMlePicklistRFields.Current.code, value);
      }
    } // code
    
    public Decimal? id
    {
      get
      {
        return GetField<Decimal?>(FenladexMlePicklistRFields.Current.id);
      }
      set
      {
        SetField(FenladexMlePicklistRFields.Current.id, value);
      }
    } // id
    
    public String mle_code
    {
      get
      {
        return GetField<String>(FenladexMlePicklistRFields.Current.mle_code);
      }
      set
      {
        SetField(FenladexMlePicklistRFields.Current.mle_code, value);
      }
    } // mle_code
    
    public Decimal? mle_id
    {
      get
      {
        return GetField<Decimal?>(FenladexMlePicklistRFields.Current.mle_id);
      }
      set
      {
        SetField(FenladexMlePicklistRFields.Current.mle_id, value);
      }
    } // mle_id
    
    public String mle_label
    {
      get
      {
        return GetField<String>(FenladexMlePicklistRFields.Current.mle_label);
      }
      set
      {
        SetField(FenladexMlePicklistRFields.Current.mle_label, value);
      }
    } // mle_label
  } // FenladexMlePicklistREntity
} // Draritix.Producer.Data
