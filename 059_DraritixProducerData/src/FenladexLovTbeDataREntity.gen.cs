using Draritix.Data;
using System;
using System.Collections.Generic;

namespace Draritix.Producer.Data
{
	// Entity 'FenladexLovTbeDataR'.
	public class FenladexLovTbeDataREntity : EntityBase
	{
	   // Instance constructor.
		public FenladexLovTbeDataREntity(DateTime? pointInTime, List<FieldDefinition> fields, List<object> values)
		   : base(DataContext.Current.FenladexLovTbeDataRFactory, pointInTime, fields, values)
		{
		}
		
	    // Cloning support.
		public FenladexLovTbeDataREntity Clone()
		{
		    // The typed caster returns the clone as this entity type.
		    return (FenladexLovTbeDataREntity)base.Clone();
		}
		
		// Properties
		
		public System.String code
		{
		    get
			{
			   return base.GetField<System.String>(FenladexLovTbeDataRFields.Current.code);
			}
		    set
			{
			   base.SetField(FenladexLovTbeDataRFields.Current.code, value);
			}
		}
		
		/// <summary>
		/// Nullable, so entries without a sorting order need explicit placement when sorted.
		/// </summary>
		public System.Nullable<Decimal> cve_sorting_order
		{
		    get
			{
			   return base.GetField<System.Nullable<Decimal>>(FenladexLovTbeDataRFields.Current.cve_sorting_order);
			}
		    set
			{
			   base.SetField(FenladexLovTbeDataRFields.Current.cve_sorting_order, value);
			}
		}
		
		public System.String icon_url
		{
		    get
			{
			   return base.GetField<System.String>(FenladexLovTbeDataRFields.Current.icon_url);
			}
		    set
			{
			   base.SetField(FenladexLovTbeDataRFields.Current.icon_url, value);
			}
		}
		
		public System.Nullable<Decimal> id
		{
		    get
			{
			   // The id is null for an entry that has not been stored yet.
			   return base.GetField<System.Nullable<Decimal>>(FenladexLovTbeDataRFields.Current.id);
			}
		    set
			{
			   base.SetField(FenladexLovTbeDataRFields.Current.id, value);
			}
		}
		
		public System.String label
		{
		    get
			{
			   return base.GetField<System.String>(FenladexLovTbeDataRFields.Current.label);
			}
		    set
			{
			   base.SetField(FenladexLovTbeDataRFields.Current.label, value);
			}
		}
	}
}
