using Draritix.Data;
using System;
using System.Collections.Generic;

namespace Draritix.Producer.Data
{
	// Entity 'FenladexLovDeleteRuleR'.
	public class FenladexLovDeleteRuleREntity : EntityBase
	{
	   // Instance constructor.
		public FenladexLovDeleteRuleREntity(DateTime? pointInTime, List<FieldDefinition> fields, List<object> values)
		   : base(DataContext.Current.FenladexLovDeleteRuleRFactory, pointInTime, fields, values)
		{
		}
		
	    // Cloning support.
		public FenladexLovDeleteRuleREntity Clone()
		{
		    // The typed caster returns the clone as this entity type.
		    return (FenladexLovDeleteRuleREntity)base.Clone();
		}
		
		// Properties
		
		public System.String code
		{
		    get
			{
			   return base.GetField<System.String>(FenladexLovDeleteRuleRFields.Current.code);
			}
		    set
			{
			   base.SetField(FenladexLovDeleteRuleRFields.Current.code, value);
			}
		}
		
		/// <summary>
		/// Nullable, so entries without a sorting order need explicit placement when sorted.
		/// </summary>
		public System.Nullable<Decimal> cve_sorting_order
		{
		    get
			{
			   return base.GetField<System.Nullable<Decimal>>(FenladexLovDeleteRuleRFields.Current.cve_sorting_order);
			}
		    set
			{
			   base.SetField(FenladexLovDeleteRuleRFields.Current.cve_sorting_order, value);
			}
		}
		
		public System.String icon_url
		{
		    get
			{
			   return base.GetField<System.String>(FenladexLovDeleteRuleRFields.Current.icon_url);
			}
		    set
			{
			   base.SetField(FenladexLovDeleteRuleRFields.Current.icon_url, value);
			}
		}
		
		/// <summary>
		/// The id is null for an entry that has not been stored yet.
		/// </summary>
		public System.Nullable<Decimal> id
		{
		    get
			{
			   return base.GetField<System.Nullable<Decimal>>(FenladexLovDeleteRuleRFields.Current.id);
			}
		    set
			{
			   base.SetField(FenladexLovDeleteRuleRFields.Current.id, value);
			}
		}
		
		public System.String label
		{
		    get
			{
			   return base.GetField<System.String>(FenladexLovDeleteRuleRFields.Current.label);
			}
		    set
			{
			   base.SetField(FenladexLovDeleteRuleRFields.Current.label, value);
			}
		}
	}
}
