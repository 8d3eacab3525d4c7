using Draritix.Data;
using System;
using System.Collections.Generic;

namespace Draritix.Producer.Data
{
	// Entity 'FenladexLovAreActionR'.
	public class FenladexLovAreActionREntity : EntityBase
	{
	   // Instance constructor.
		public FenladexLovAreActionREntity(DateTime? pointInTime, List<FieldDefinition> fields, List<object> values)
		   : base(DataContext.Current.FenladexLovAreActionRFactory, pointInTime, fields, values)
		{
		}
		
	    // Cloning support.
		public FenladexLovAreActionREntity Clone()
		{
		    // The caster restores this entity type after the base clone; without it callers would
		    // get only the base type.
		    return (FenladexLovAreActionREntity)base.Clone();
		}
		
		// Properties
		
		public System.String apn_code
		{
		    get
			{
			   return base.GetField<System.String>(FenladexLovAreActionRFields.Current.apn_code);
			}
		    set
			{
			   base.SetField(FenladexLovAreActionRFields.Current.apn_code, value);
			}
		}
		
		/// <summary>
		/// The apn and cde pairs each hold a code beside its numeric id, and both are set on their
		/// own, so nothing here keeps a code and its id in step.
		/// </summary>
		public System.Nullable<Decimal> apn_id
		{
		    get
			{
			   return base.GetField<System.Nullable<Decimal>>(FenladexLovAreActionRFields.Current.apn_id);
			}
		    set
			{
			   base.SetField(FenladexLovAreActionRFields.Current.apn_id, value);
			}
		}
		
		/// <summary>
		/// Kept as a plain string like apn_code; its matching cde_id column is read and written
		/// separately.
		/// </summary>
		public System.String cde_code
		{
		    get
			{
			   return base.GetField<System.String>(FenladexLovAreActionRFields.Current.cde_code);
			}
		    set
			{
			   base.SetField(FenladexLovAreActionRFields.Current.cde_code, value);
			}
		}
		
		public System.Nullable<Decimal> cde_id
		{
		    get
			{
			   return base.GetField<System.Nullable<Decimal>>(FenladexLovAreActionRFields.Current.cde_id);
			}
		    set
			{
			   base.SetField(FenladexLovAreActionRFields.Current.cde_id, value);
			}
		}
		
		public System.String code
		{
		    get
			{
			   return base.GetField<System.String>(FenladexLovAreActionRFields.Current.code);
			}
		    set
			{
			   base.SetField(FenladexLovAreActionRFields.Current.code, value);
			}
		}
		
		public System.String cve_nk
		{
		    get
			{
			   return base.GetField<System.String>(FenladexLovAreActionRFields.Current.cve_nk);
			}
		    set
			{
			   base.SetField(FenladexLovAreActionRFields.Current.cve_nk, value);
			}
		}
		
		/// <summary>
		/// A nullable Decimal, so entries without a sorting order must be placed explicitly when
		/// the list is sorted.
		/// </summary>
		public System.Nullable<Decimal> cve_sorting_order
		{
		    get
			{
			   return base.GetField<System.Nullable<Decimal>>(FenladexLovAreActionRFields.Current.cve_sorting_order);
			}
		    set
			{
			   base.SetField(FenladexLovAreActionRFields.Current.cve_sorting_order, value);
			}
		}
		
		public System.String icon_url
		{
		    get
			{
			   return base.GetField<System.String>(FenladexLovAreActionRFields.Current.icon_url);
			}
		    set
			{
			   base.SetField(FenladexLovAreActionRFields.Current.icon_url, value);
			}
		}
		
		/// <summary>
		/// The id stays null until the entry has been stored.
		/// </summary>
		public System.Nullable<Decimal> id
		{
		    get
			{
			   return base.GetField<System.Nullable<Decimal>>(FenladexLovAreActionRFields.Current.id);
			}
		    set
			{
			   base.SetField(FenladexLovAreActionRFields.Current.id, value);
			}
		}
		
		public System.String label
		{
		    get
			{
			   return base.GetField<System.String>(FenladexLovAreActionRFields.Current.label);
			}
		    set
			{
			   base.SetField(FenladexLovAreActionRFields.Current.label, value);
			}
		}
	}
}
