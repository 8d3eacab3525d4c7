using System;
using System.Collections.Generic;
using Draritix.Basics;
using Draritix.Data;

namespace Draritix.Business.Data
{
	/// <summary>
	/// Record for one journal entry header. Like the line record, every property goes straight to
	/// the shared field store through BusGlTransactionsRFields.Current.
	/// </summary>
	public class BusGlTransactionsREntity : Draritix.Data.EntityBase
	{
		/// <summary>
		/// Takes its factory from DataContext.Current, so a current data context is required at
		/// construction.
		/// </summary>
		public BusGlTransactionsREntity() : base(DataContext.Current.BusGlTransactionsRFactory, null, null, null)
		{
		}

		/// <summary>
		/// Fills the record from the given columns and values, and hands pointInTime to the base
		/// unchanged.
		/// </summary>
		public BusGlTransactionsREntity(DateTime? pointInTime, System.Collections.Generic.List<FieldDefinition> fields, System.Collections.Generic.List<object> values) : base(DataContext.Current.BusGlTransactionsRFactory, pointInTime, fields, values)
		{
		}

		/// <summary>
		/// Typed wrapper over the base Clone. The cast fails with InvalidCastException if the base
		/// returns another runtime type.
		/// </summary>
		public new BusGlTransactionsREntity Clone()
		{
			return(BusGlTransactionsREntity) base.Clone();
		}

		/// <summary>
		/// Code
		/// </summary>
		public string code
		{
			get { return GetFieldValue<string>(GlobalState.ForAuto(), null, BusGlTransactionsRFields.Current.code); }
			set { SetField(GlobalState.ForAuto(), null, BusGlTransactionsRFields.Current.code, value); }
		}
		
		/// <summary>
		/// GJL: journal code
		/// </summary>
		public string gjl_code
		{
			get { return GetFieldValue<string>(GlobalState.ForAuto(), null, BusGlTransactionsRFields.Current.gjl_code); }
			set { SetField(GlobalState.ForAuto(), null, BusGlTransactionsRFields.Current.gjl_code, value); }
		}
		
		/// <summary>
		/// GJL ID
		/// </summary>
		public string gjl_id
		{
			get { return GetFieldValue<string>(GlobalState.ForAuto(), null, BusGlTransactionsRFields.Current.gjl_id); }
			set { SetField(GlobalState.ForAuto(), null, BusGlTransactionsRFields.Current.gjl_id, value); }
		}
		
		/// <summary>
		/// GJL name
		/// </summary>
		public string gjl_name
		{
			get { return GetFieldValue<string>(GlobalState.ForAuto(), null, BusGlTransactionsRFields.Current.gjl_name); }
			set { SetField(GlobalState.ForAuto(), null, BusGlTransactionsRFields.Current.gjl_name, value); }
		}
		
		public string gtn_code
		{
			get { return GetFieldValue<string>(GlobalState.ForAuto(), null, BusGlTransactionsRFields.Current.gtn_code); }
			set { SetField(GlobalState.ForAuto(), null, BusGlTransactionsRFields.Current.gtn_code, value); }
		}
		
		public DateTime? gtn_date
		{
			// Nullable date. An unset header date comes back as null.
			get { return GetFieldValue<DateTime?>(GlobalState.ForAuto(), null, BusGlTransactionsRFields.Current.gtn_date); }
			set { SetField(GlobalState.ForAuto(), null, BusGlTransactionsRFields.Current.gtn_date, value); }
		}
		
		/// <summary>
		/// Date of creation of the document
		/// </summary>
		public DateTime? gtn_date_created
		{
			get { return GetFieldValue<DateTime?>(GlobalState.ForAuto(), null, BusGlTransactionsRFields.Current.gtn_date_created); }
			set { SetField(GlobalState.ForAuto(), null, BusGlTransactionsRFields.Current.gtn_date_created, value); }
		}
		
		public string gtn_label
		{
			get { return GetFieldValue<string>(GlobalState.ForAuto(), null, BusGlTransactionsRFields.Current.gtn_label); }
			set { SetField(GlobalState.ForAuto(), null, BusGlTransactionsRFields.Current.gtn_label, value); }
		}
		
		/// <summary>
		/// Description of the entire document
		/// </summary>
		public string gtn_name
		{
			get { return GetFieldValue<string>(GlobalState.ForAuto(), null, BusGlTransactionsRFields.Current.gtn_name); }
			set { SetField(GlobalState.ForAuto(), null, BusGlTransactionsRFields.Current.gtn_name, value); }
		}
		
		/// <summary>
		/// Partition
		/// </summary>
		public string gtn_partition
		{
			get { return GetFieldValue<string>(GlobalState.ForAuto(), null, BusGlTransactionsRFields.Current.gtn_partition); }
			set { SetField(GlobalState.ForAuto(), null, BusGlTransactionsRFields.Current.gtn_partition, value); }
		}
		
		/// <summary>
		/// Identifier of the site
		/// </summary>
		public string gtn_site
		{
			get { return GetFieldValue<string>(GlobalState.ForAuto(), null, BusGlTransactionsRFields.Current.gtn_site); }
			set { SetField(GlobalState.ForAuto(), null, BusGlTransactionsRFields.Current.gtn_site, value); }
		}
		
		/// <summary>
		/// Physical reference as a guid (32)
		/// </summary>
		public string id
		{
			// String field with no format check on set.
			get { return GetFieldValue<string>(GlobalState.ForAuto(), null, BusGlTransactionsRFields.Current.id); }
			set { SetField(GlobalState.ForAuto(), null, BusGlTransactionsRFields.Current.id, value); }
		}
	}
}
