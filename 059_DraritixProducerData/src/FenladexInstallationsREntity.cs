/*
 * Exposes one installation row as four typed properties that pass values through EntityBase's
 * GetField and SetField, using definitions from FenladexInstallationsRFields.Current. The
 * constructor takes its factory from DataContext.Current.
 */
using Draritix.Data;
using System;
using System.Collections.Generic;
using Accessors;

namespace Draritix.Producer.Data
{
  public class FenladexInstallationsREntity : EntityBase
  {
    public FenladexInstallationsREntity(DateTime? pointInTime, List<FieldDefinition> fields, List<object> values)
      : base(DataContext.Current.FenladexInstallationsRFactory, pointInTime, fields, values)
    {
    }

    /// <summary>
    /// Create a new entity that is a clone of the current one.
    /// </summary>
    public FenladexInstallationsREntity Clone()
    {
       return (FenladexInstallationsREntity)base.Clone();
    }

    /// <summary>
    /// This code is a nullable decimal, unlike the string code on the news entity, so values from
    /// the two cannot be compared without converting.
    /// </summary>
    public Decimal? code
 {
      get { return GetField<Decimal?>(FenladexInstallationsRFields.Current.code); }
      set { SetField(FenladexInstallationsRFields.Current.code, value); }
    }

    public Decimal? id
 {
      get { return GetField<Decimal?>(FenladexInstallationsRFields.Current.id); }
      set { SetField(FenladexInstallationsRFields.Current.id, value); }
    }

    public string name
    {
      get { return GetField<string>(FenladexInstallationsRFields.Current.name); }
      set { SetField(FenladexInstallationsRFields.Current.name, value); }
    }

    /// <summary>
    /// Stored and returned as a nullable decimal. No hashing or other computation happens in this
    /// class.
    /// </summary>
    public Decimal? ownerHash
 {
      get { return GetField<Decimal?>(FenladexInstallationsRFields.Current.ownerHash); }
      set { SetField(FenladexInstallationsRFields.Current.ownerHash, value); }
    }
  }
}
