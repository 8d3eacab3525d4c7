using Draritix.Data;
using System;
using System.Collections.Generic;

namespace Draritix.Producer.Data
{
	// Entity 'FenladexLovLoggingLevelR'.
	public class FenladexLovLoggingLevelREntity : EntityBase
	{
	   // Instance constructor.
		public FenladexLovLoggingLevelREntity(DateTime? pointInTime, List<FieldDefinition> fields, List<object> values)
		   : base(DataContext.Current.FenladexLovLoggingLevelRFactory, pointInTime, fields, values)
		{
		}
		
	    // Cloning support.
		public FenladexLovLoggingLevelREntity Clone()
		{
		    // The typed caster returns the clone as this entity type.
		    return (FenladexLovLoggingLevelREntity)base.Clone();
		}
		
		// Properties
		
		public System.String code
		{
		    get
			{
			   return base.GetField<System.String>(FenladexLovLoggingLevelRFields.Current.code);
			}
		    set
			{
			   base.SetField(FenladexLovLoggingLevelRFields.Current.code, value);
			}
		}
		
		/// <summary>
		/// Nullable, so levels without a sorting order need explicit placement when sorted.
		/// </summary>
		public System.Nullable<Decimal> cve_sorting_order
		{
		    get
			{
			   return base.GetField<System.Nullable<Decimal>>(FenladexLovLoggingLevelRFields.Current.cve_sorting_order);
			}
		    set
			{
			   base.SetField(FenladexLovLoggingLevelRFields.Current.cve_sorting_order, value);
			}
		}
		
		public System.String icon_url
		{
		    get
			{
			   return base.GetField<System.String>(FenladexLovLoggingLevelRFields.Current.icon_url);
			}
		    set
			{
			   base.SetField(FenladexLovLoggingLevelRFields.Current.icon_url, value);
			}
		}
		
		public System.Nullable<Decimal> id
		{
		    get
			{
			   // The id is null for an entry that has not been stored yet.
			   return base.GetField<System.Nullable<Decimal>>(FenladexLovLoggingLevelRFields.Current.id);
			}
		    set
			{
			   base.SetField(FenladexLovLoggingLevelRFields.Current.id, value);
			}
		}
		
		public System.String label
		{
		    get
			{
			   return base.GetField<System.String>(FenladexLovLoggingLevelRFields.Current.label);
			}
		    set
			{
			   base.SetField(FenladexLovLoggingLevelRFields.Current.label, value);
			}
		}
	}
}
