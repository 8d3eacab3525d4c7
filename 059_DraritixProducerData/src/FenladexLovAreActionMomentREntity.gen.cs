using Draritix.Data;
using System;
using System.Collections.Generic;

namespace Draritix.Producer.Data
{
	// Entity 'FenladexLovAreActionMomentR'.
	public class FenladexLovAreActionMomentREntity : EntityBase
	{
	   // Instance constructor.
		public FenladexLovAreActionMomentREntity(DateTime? pointInTime, List<FieldDefinition> fields, List<object> values)
		   : base(DataContext.Current.FenladexLovAreActionMomentRFactory, pointInTime, fields, values)
		{
		}
		
	    // Cloning support.
		public FenladexLovAreActionMomentREntity Clone()
		{
		    // The caster turns the base clone back into this list entity type, so callers can use
		    // Clone without casting themselves.
		    return (FenladexLovAreActionMomentREntity)base.Clone();
		}
		
		// Properties
		
		public System.String code
		{
		    get
			{
			   return base.GetField<System.String>(FenladexLovAreActionMomentRFields.Current.code);
			}
		    set
			{
			   base.SetField(FenladexLovAreActionMomentRFields.Current.code, value);
			}
		}
		
		/// <summary>
		/// The sorting order is nullable Decimal; a list sorted on it must decide where rows
		/// without an order go.
		/// </summary>
		public System.Nullable<Decimal> cve_sorting_order
		{
		    get
			{
			   return base.GetField<System.Nullable<Decimal>>(FenladexLovAreActionMomentRFields.Current.cve_sorting_order);
			}
		    set
			{
			   base.SetField(FenladexLovAreActionMomentRFields.Current.cve_sorting_order, value);
			}
		}
		
		public System.String icon_url
		{
		    get
			{
			   return base.GetField<System.String>(FenladexLovAreActionMomentRFields.Current.icon_url);
			}
		    set
			{
			   base.SetField(FenladexLovAreActionMomentRFields.Current.icon_url, value);
			}
		}
		
		/// <summary>
		/// The id is nullable, so a new entry has no key until it has been stored.
		/// </summary>
		public System.Nullable<Decimal> id
		{
		    get
			{
			   return base.GetField<System.Nullable<Decimal>>(FenladexLovAreActionMomentRFields.Current.id);
			}
		    set
			{
			   base.SetField(FenladexLovAreActionMomentRFields.Current.id, value);
			}
		}
		
		public System.String label
		{
		    get
			{
			   return base.GetField<System.String>(FenladexLovAreActionMomentRFields.Current.label);
			}
		    set
			{
			   base.SetField(FenladexLovAreActionMomentRFields.Current.label, value);
			}
		}
	}
}
