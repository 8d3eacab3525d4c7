using Draritix.Data;
using System;
using System.Collections.Generic;

namespace Draritix.Producer.Data
{
	// Entity 'FenladexLovEvtCategoryR'.
	public class FenladexLovEvtCategoryREntity : EntityBase
	{
	   // Instance constructor.
		public FenladexLovEvtCategoryREntity(DateTime? pointInTime, List<FieldDefinition> fields, List<object> values)
		   : base(DataContext.Current.FenladexLovEvtCategoryRFactory, pointInTime, fields, values)
		{
		}
		
	    // Cloning support.
		public FenladexLovEvtCategoryREntity Clone()
		{
		    // The typed caster returns the clone as this entity type.
		    return (FenladexLovEvtCategoryREntity)base.Clone();
		}
		
		// Properties
		
		public System.String code
		{
		    get
			{
			   return base.GetField<System.String>(FenladexLovEvtCategoryRFields.Current.code);
			}
		    set
			{
			   base.SetField(FenladexLovEvtCategoryRFields.Current.code, value);
			}
		}
		
		/// <summary>
		/// Nullable, so entries without a sorting order need explicit placement when sorted.
		/// </summary>
		public System.Nullable<Decimal> cve_sorting_order
		{
		    get
			{
			   return base.GetField<System.Nullable<Decimal>>(FenladexLovEvtCategoryRFields.Current.cve_sorting_order);
			}
		    set
			{
			   base.SetField(FenladexLovEvtCategoryRFields.Current.cve_sorting_order, value);
			}
		}
		
		public System.String icon_url
		{
		    get
			{
			   return base.GetField<System.String>(FenladexLovEvtCategoryRFields.Current.icon_url);
			}
		    set
			{
			   base.SetField(FenladexLovEvtCategoryRFields.Current.icon_url, value);
			}
		}
		
		/// <summary>
		/// The id is null for an entry that has not been stored yet.
		/// </summary>
		public System.Nullable<Decimal> id
		{
		    get
			{
			   return base.GetField<System.Nullable<Decimal>>(FenladexLovEvtCategoryRFields.Current.id);
			}
		    set
			{
			   base.SetField(FenladexLovEvtCategoryRFields.Current.id, value);
			}
		}
		
		public System.String label
		{
		    get
			{
			   return base.GetField<System.String>(FenladexLovEvtCategoryRFields.Current.label);
			}
		    set
			{
			   base.SetField(FenladexLovEvtCategoryRFields.Current.label, value);
			}
		}
	}
}
