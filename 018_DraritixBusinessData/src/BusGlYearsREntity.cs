using System;
using System.Collections.Generic;
using Draritix.Basics;
using Draritix.Data;

namespace Draritix.Business.Data
{
	/// <summary>
	/// Record for one fiscal year. Its properties read and write the shared field store through
	/// BusGlYearsRFields.Current.
	/// </summary>
	public class BusGlYearsREntity : Draritix.Data.EntityBase
	{
		/// <summary>
		/// Depends on DataContext.Current being set, because the factory is taken from it here.
		/// </summary>
		public BusGlYearsREntity() : base(DataContext.Current.BusGlYearsRFactory, null, null, null)
		{
		}

		/// <summary>
		/// Loads the record from the given columns and values, and passes pointInTime to the base.
		/// </summary>
		public BusGlYearsREntity(DateTime? pointInTime, System.Collections.Generic.List<FieldDefinition> fields, System.Collections.Generic.List<object> values) : base(DataContext.Current.BusGlYearsRFactory, pointInTime, fields, values)
		{
		}

		/// <summary>
		/// Returns the typed clone. The cast throws InvalidCastException if the base yields a
		/// different runtime type.
		/// </summary>
		public new BusGlYearsREntity Clone()
		{
			return(BusGlYearsREntity) base.Clone();
		}

		/// <summary>
		/// Code
		/// </summary>
		public string code
		{
			get { return GetFieldValue<string>(GlobalState.ForAuto(), null, BusGlYearsRFields.Current.code); }
			set { SetField(GlobalState.ForAuto(), null, BusGlYearsRFields.Current.code, value); }
		}
		
		/// <summary>
		/// Fiscal year code
		/// </summary>
		public string gyr_code
		{
			get { return GetFieldValue<string>(GlobalState.ForAuto(), null, BusGlYearsRFields.Current.gyr_code); }
			set { SetField(GlobalState.ForAuto(), null, BusGlYearsRFields.Current.gyr_code, value); }
		}
		
		/// <summary>
		/// Date of creation
		/// </summary>
		public DateTime? gyr_date_created
		{
			// Nullable, so a missing creation date reads as null.
			get { return GetFieldValue<DateTime?>(GlobalState.ForAuto(), null, BusGlYearsRFields.Current.gyr_date_created); }
			set { SetField(GlobalState.ForAuto(), null, BusGlYearsRFields.Current.gyr_date_created, value); }
		}
		
		/// <summary>
		/// Label
		/// </summary>
		public string gyr_label
		{
			get { return GetFieldValue<string>(GlobalState.ForAuto(), null, BusGlYearsRFields.Current.gyr_label); }
			set { SetField(GlobalState.ForAuto(), null, BusGlYearsRFields.Current.gyr_label, value); }
		}
		
		public string gyr_name
		{
			get { return GetFieldValue<string>(GlobalState.ForAuto(), null, BusGlYearsRFields.Current.gyr_name); }
			set { SetField(GlobalState.ForAuto(), null, BusGlYearsRFields.Current.gyr_name, value); }
		}
		
		/// <summary>
		/// Partition
		/// </summary>
		public string gyr_partition
		{
			get { return GetFieldValue<string>(GlobalState.ForAuto(), null, BusGlYearsRFields.Current.gyr_partition); }
			set { SetField(GlobalState.ForAuto(), null, BusGlYearsRFields.Current.gyr_partition, value); }
		}
		
		/// <summary>
		/// Identifier of the site
		/// </summary>
		public string gyr_site
		{
			get { return GetFieldValue<string>(GlobalState.ForAuto(), null, BusGlYearsRFields.Current.gyr_site); }
			set { SetField(GlobalState.ForAuto(), null, BusGlYearsRFields.Current.gyr_site, value); }
		}
		
		/// <summary>
		/// Physical reference as a guid (32)
		/// </summary>
		public string id
		{
			// String field. Set does not check the 32-character guid form.
			get { return GetFieldValue<string>(GlobalState.ForAuto(), null, BusGlYearsRFields.Current.id); }
			set { SetField(GlobalState.ForAuto(), null, BusGlYearsRFields.Current.id, value); }
		}
	}
}
