using Draritix.Data;
using System;
using System.Collections.Generic;

namespace Draritix.Producer.Data
{
	// Entity 'FenladexLovAreEventR'.
	public class FenladexLovAreEventREntity : EntityBase
	{
	   // Instance constructor.
		public FenladexLovAreEventREntity(DateTime? pointInTime, List<FieldDefinition> fields, List<object> values)
		   : base(DataContext.Current.FenladexLovAreEventRFactory, pointInTime, fields, values)
		{
		}
		
	    // Cloning support.
		public FenladexLovAreEventREntity Clone()
		{
		    // The typed caster returns the clone as this entity type.
		    return (FenladexLovAreEventREntity)base.Clone();
		}
		
		// Properties
		
		public System.String code
		{
		    get
			{
			   return base.GetField<System.String>(FenladexLovAreEventRFields.Current.code);
			}
		    set
			{
			   base.SetField(FenladexLovAreEventRFields.Current.code, value);
			}
		}
		
		/// <summary>
		/// Nullable, so entries without a sorting order need explicit placement when sorted.
		/// </summary>
		public System.Nullable<Decimal> cve_sorting_order
		{
		    get
			{
			   return base.GetField<System.Nullable<Decimal>>(FenladexLovAreEventRFields.Current.cve_sorting_order);
			}
		    set
			{
			   base.SetField(FenladexLovAreEventRFields.Current.cve_sorting_order, value);
			}
		}
		
		public System.String icon_url
		{
		    get
			{
			   return base.GetField<System.String>(FenladexLovAreEventRFields.Current.icon_url);
			}
		    set
			{
			   base.SetField(FenladexLovAreEventRFields.Current.icon_url, value);
			}
		}
		
		/// <summary>
		/// The id is null for an entry that has not been stored yet.
		/// </summary>
		public System.Nullable<Decimal> id
		{
		    get
			{
			   return base.GetField<System.Nullable<Decimal>>(FenladexLovAreEventRFields.Current.id);
			}
		    set
			{
			   base.SetField(FenladexLovAreEventRFields.Current.id, value);
			}
		}
		
		public System.String label
		{
		    get
			{
			   return base.GetField<System.String>(FenladexLovAreEventRFields.Current.label);
			}
		    set
			{
			   base.SetField(FenladexLovAreEventRFields.Current.label, value);
			}
		}
	}
}
