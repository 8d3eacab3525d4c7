using Draritix.Data;
using System;
using System.Collections.Generic;

namespace Draritix.Producer.Data
{
	// Entity 'FenladexLovDataTypeR'.
	public class FenladexLovDataTypeREntity : EntityBase
	{
	   // Instance constructor.
		public FenladexLovDataTypeREntity(DateTime? pointInTime, List<FieldDefinition> fields, List<object> values)
		   : base(DataContext.Current.FenladexLovDataTypeRFactory, pointInTime, fields, values)
		{
		}
		
	    // Cloning support.
		public FenladexLovDataTypeREntity Clone()
		{
		    // The typed caster returns the clone as this entity type.
		    return (FenladexLovDataTypeREntity)base.Clone();
		}
		
		// Properties
		
		public System.String code
		{
		    get
			{
			   return base.GetField<System.String>(FenladexLovDataTypeRFields.Current.code);
			}
		    set
			{
			   base.SetField(FenladexLovDataTypeRFields.Current.code, value);
			}
		}
		
		/// <summary>
		/// Nullable, so entries without a sorting order need explicit placement when sorted.
		/// </summary>
		public System.Nullable<Decimal> cve_sorting_order
		{
		    get
			{
			   return base.GetField<System.Nullable<Decimal>>(FenladexLovDataTypeRFields.Current.cve_sorting_order);
			}
		    set
			{
			   base.SetField(FenladexLovDataTypeRFields.Current.cve_sorting_order, value);
			}
		}
		
		public System.String icon_url
		{
		    get
			{
			   return base.GetField<System.String>(FenladexLovDataTypeRFields.Current.icon_url);
			}
		    set
			{
			   base.SetField(FenladexLovDataTypeRFields.Current.icon_url, value);
			}
		}
		
		/// <summary>
		/// The id is null for an entry that has not been stored yet.
		/// </summary>
		public System.Nullable<Decimal> id
		{
		    get
			{
			   return base.GetField<System.Nullable<Decimal>>(FenladexLovDataTypeRFields.Current.id);
			}
		    set
			{
			   base.SetField(FenladexLovDataTypeRFields.Current.id, value);
			}
		}
		
		public System.String label
		{
		    get
			{
			   return base.GetField<System.String>(FenladexLovDataTypeRFields.Current.label);
			}
		    set
			{
			   base.SetField(FenladexLovDataTypeRFields.Current.label, value);
			}
		}
	}
}
