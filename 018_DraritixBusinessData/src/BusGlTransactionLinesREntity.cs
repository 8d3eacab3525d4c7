using System;
using System.Collections.Generic;
using Draritix.Basics;
using Draritix.Data;

namespace Draritix.Business.Data
{
	/// <summary>
	/// Record for one journal entry line. Every property reads and writes the shared field store
	/// through the field definitions in BusGlTransactionLinesRFields.Current. No value is cached on
	/// the instance, so a set is visible to the next get right away.
	/// </summary>
	public class BusGlTransactionLinesREntity : Draritix.Data.EntityBase
	{
		/// <summary>
		/// Picks its factory from DataContext.Current when constructed, so a current data context
		/// must exist before this runs.
		/// </summary>
		public BusGlTransactionLinesREntity() : base(DataContext.Current.BusGlTransactionLinesRFactory, null, null, null)
		{
		}

		/// <summary>
		/// Builds the record from a column list and a matching sequence of values, and passes
		/// pointInTime through to the base. The record itself does not check whether the values fit
		/// the columns.
		/// </summary>
		public BusGlTransactionLinesREntity(DateTime? pointInTime, System.Collections.Generic.List<FieldDefinition> fields, System.Collections.Generic.List<object> values) : base(DataContext.Current.BusGlTransactionLinesRFactory, pointInTime, fields, values)
		{
		}

		/// <summary>
		/// Hides the base Clone so callers get the typed record without casting. The cast throws
		/// InvalidCastException if the base ever returns a different runtime type.
		/// </summary>
		public new BusGlTransactionLinesREntity Clone()
		{
			return(BusGlTransactionLinesREntity) base.Clone();
		}

		/// <summary>
		/// CCE: Cost center code
		/// </summary>
		public string cce_code
		{
			// Each access resolves GlobalState.ForAuto() and the current field definition again.
			// Nothing is captured when the record is constructed.
			get { return GetFieldValue<string>(GlobalState.ForAuto(), null, BusGlTransactionLinesRFields.Current.cce_code); }
			set { SetField(GlobalState.ForAuto(), null, BusGlTransactionLinesRFields.Current.cce_code, value); }
		}
		
		/// <summary>
		/// CCE: Cost center name
		/// </summary>
		public string cce_name
		{
			get { return GetFieldValue<string>(GlobalState.ForAuto(), null, BusGlTransactionLinesRFields.Current.cce_name); }
			set { SetField(GlobalState.ForAuto(), null, BusGlTransactionLinesRFields.Current.cce_name, value); }
		}
		
		/// <summary>
		/// Code
		/// </summary>
		public string code
		{
			get { return GetFieldValue<string>(GlobalState.ForAuto(), null, BusGlTransactionLinesRFields.Current.code); }
			set { SetField(GlobalState.ForAuto(), null, BusGlTransactionLinesRFields.Current.code, value); }
		}
		
		/// <summary>
		/// CRY: Currency code
		/// </summary>
		public string cry_gl_code
		{
			// cry_gl_code and cry_src_code are distinct fields. Writing one never changes the
			// other, even though both carry the same summary text.
			get { return GetFieldValue<string>(GlobalState.ForAuto(), null, BusGlTransactionLinesRFields.Current.cry_gl_code); }
			set { SetField(GlobalState.ForAuto(), null, BusGlTransactionLinesRFields.Current.cry_gl_code, value); }
		}
		
		/// <summary>
		/// CRY: Currency name
		/// </summary>
		public string cry_gl_name
		{
			get { return GetFieldValue<string>(GlobalState.ForAuto(), null, BusGlTransactionLinesRFields.Current.cry_gl_name); }
			set { SetField(GlobalState.ForAuto(), null, BusGlTransactionLinesRFields.Current.cry_gl_name, value); }
		}
		
		/// <summary>
		/// CRY: Currency code
		/// </summary>
		public string cry_src_code
		{
			get { return GetFieldValue<string>(GlobalState.ForAuto(), null, BusGlTransactionLinesRFields.Current.cry_src_code); }
			set { SetField(GlobalState.ForAuto(), null, BusGlTransactionLinesRFields.Current.cry_src_code, value); }
		}
		
		/// <summary>
		/// CRY: Currency name
		/// </summary>
		public string cry_src_name
		{
			get { return GetFieldValue<string>(GlobalState.ForAuto(), null, BusGlTransactionLinesRFields.Current.cry_src_name); }
			set { SetField(GlobalState.ForAuto(), null, BusGlTransactionLinesRFields.Current.cry_src_name, value); }
		}
		
		/// <summary>
		/// CUT: analytic axis 3 code
		/// </summary>
		public string cut_code
		{
			get { return GetFieldValue<string>(GlobalState.ForAuto(), null, BusGlTransactionLinesRFields.Current.cut_code); }
			set { SetField(GlobalState.ForAuto(), null, BusGlTransactionLinesRFields.Current.cut_code, value); }
		}
		
		/// <summary>
		/// CUT: analytic axis 3 name
		/// </summary>
		public string cut_name
		{
			get { return GetFieldValue<string>(GlobalState.ForAuto(), null, BusGlTransactionLinesRFields.Current.cut_name); }
			set { SetField(GlobalState.ForAuto(), null, BusGlTransactionLinesRFields.Current.cut_name, value); }
		}
		
		/// <summary>
		/// Gateway account code
		/// </summary>
		public string gat_code
		{
			get { return GetFieldValue<string>(GlobalState.ForAuto(), null, BusGlTransactionLinesRFields.Current.gat_code); }
			set { SetField(GlobalState.ForAuto(), null, BusGlTransactionLinesRFields.Current.gat_code, value); }
		}
		
		/// <summary>
		/// Gateway account name
		/// </summary>
		public string gat_name
		{
			get { return GetFieldValue<string>(GlobalState.ForAuto(), null, BusGlTransactionLinesRFields.Current.gat_name); }
			set { SetField(GlobalState.ForAuto(), null, BusGlTransactionLinesRFields.Current.gat_name, value); }
		}
		
		/// <summary>
		/// GPD
		/// </summary>
		public string gpd_code
		{
			get { return GetFieldValue<string>(GlobalState.ForAuto(), null, BusGlTransactionLinesRFields.Current.gpd_code); }
			set { SetField(GlobalState.ForAuto(), null, BusGlTransactionLinesRFields.Current.gpd_code, value); }
		}
		
		public string gte_code
		{
			get { return GetFieldValue<string>(GlobalState.ForAuto(), null, BusGlTransactionLinesRFields.Current.gte_code); }
			set { SetField(GlobalState.ForAuto(), null, BusGlTransactionLinesRFields.Current.gte_code, value); }
		}
		
		/// <summary>
		/// Date of creation
		/// </summary>
		public DateTime? gte_date_created
		{
			// Nullable, so a record without this column value reads as null rather than
			// DateTime.MinValue.
			get { return GetFieldValue<DateTime?>(GlobalState.ForAuto(), null, BusGlTransactionLinesRFields.Current.gte_date_created); }
			set { SetField(GlobalState.ForAuto(), null, BusGlTransactionLinesRFields.Current.gte_date_created, value); }
		}
		
		/// <summary>
		/// Description
		/// </summary>
		public string gte_description
		{
			get { return GetFieldValue<string>(GlobalState.ForAuto(), null, BusGlTransactionLinesRFields.Current.gte_description); }
			set { SetField(GlobalState.ForAuto(), null, BusGlTransactionLinesRFields.Current.gte_description, value); }
		}
		
		public decimal? gte_gl_amount
		{
			// Nullable decimal: a missing amount reads as null, not 0. Summing lines needs an
			// explicit choice for nulls, because adding a null decimal? makes the total null.
			get { return GetFieldValue<decimal?>(GlobalState.ForAuto(), null, BusGlTransactionLinesRFields.Current.gte_gl_amount); }
			set { SetField(GlobalState.ForAuto(), null, BusGlTransactionLinesRFields.Current.gte_gl_amount, value); }
		}
		
		/// <summary>
		/// Label
		/// </summary>
		public string gte_label
		{
			get { return GetFieldValue<string>(GlobalState.ForAuto(), null, BusGlTransactionLinesRFields.Current.gte_label); }
			set { SetField(GlobalState.ForAuto(), null, BusGlTransactionLinesRFields.Current.gte_label, value); }
		}
		
		/// <summary>
		/// Line number
		/// </summary>
		public decimal? gte_line_number
		{
			// Stored as decimal? rather than an integer type. Code that orders or compares line
			// numbers has to handle both null and fractional values.
			get { return GetFieldValue<decimal?>(GlobalState.ForAuto(), null, BusGlTransactionLinesRFields.Current.gte_line_number); }
			set { SetField(GlobalState.ForAuto(), null, BusGlTransactionLinesRFields.Current.gte_line_number, value); }
		}
		
		/// <summary>
		/// Partition
		/// </summary>
		public string gte_partition
		{
			get { return GetFieldValue<string>(GlobalState.ForAuto(), null, BusGlTransactionLinesRFields.Current.gte_partition); }
			set { SetField(GlobalState.ForAuto(), null, BusGlTransactionLinesRFields.Current.gte_partition, value); }
		}
		
		/// <summary>
		/// Identifier of the site
		/// </summary>
		public string gte_site
		{
			get { return GetFieldValue<string>(GlobalState.ForAuto(), null, BusGlTransactionLinesRFields.Current.gte_site); }
			set { SetField(GlobalState.ForAuto(), null, BusGlTransactionLinesRFields.Current.gte_site, value); }
		}
		
		public decimal? gte_src_amount
		{
			// Kept apart from gte_gl_amount. Setting one amount never updates the other, so any
			// pairing between the two is up to the caller.
			get { return GetFieldValue<decimal?>(GlobalState.ForAuto(), null, BusGlTransactionLinesRFields.Current.gte_src_amount); }
			set { SetField(GlobalState.ForAuto(), null, BusGlTransactionLinesRFields.Current.gte_src_amount, value); }
		}
		
		/// <summary>
		/// GTN: journal entry header
		/// </summary>
		public string gtn_code
		{
			// Holds the header code as text only. Nothing here checks that a matching
			// BusGlTransactionsREntity exists.
			get { return GetFieldValue<string>(GlobalState.ForAuto(), null, BusGlTransactionLinesRFields.Current.gtn_code); }
			set { SetField(GlobalState.ForAuto(), null, BusGlTransactionLinesRFields.Current.gtn_code, value); }
		}
		
		public DateTime? gtn_date
		{
			get { return GetFieldValue<DateTime?>(GlobalState.ForAuto(), null, BusGlTransactionLinesRFields.Current.gtn_date); }
			set { SetField(GlobalState.ForAuto(), null, BusGlTransactionLinesRFields.Current.gtn_date, value); }
		}
		
		/// <summary>
		/// GTN ID
		/// </summary>
		public string gtn_id
		{
			get { return GetFieldValue<string>(GlobalState.ForAuto(), null, BusGlTransactionLinesRFields.Current.gtn_id); }
			set { SetField(GlobalState.ForAuto(), null, BusGlTransactionLinesRFields.Current.gtn_id, value); }
		}
		
		/// <summary>
		/// GYR: Entry fiscal year code
		/// </summary>
		public string gyr_code
		{
			// Plain text value. Nothing here checks that it matches the gyr_code of a
			// BusGlYearsREntity.
			get { return GetFieldValue<string>(GlobalState.ForAuto(), null, BusGlTransactionLinesRFields.Current.gyr_code); }
			set { SetField(GlobalState.ForAuto(), null, BusGlTransactionLinesRFields.Current.gyr_code, value); }
		}
		
		/// <summary>
		/// Physical reference as a guid (32)
		/// </summary>
		public string id
		{
			// Stored as a string, so any format is accepted on set. No check is made against the
			// 32-character guid form described above.
			get { return GetFieldValue<string>(GlobalState.ForAuto(), null, BusGlTransactionLinesRFields.Current.id); }
			set { SetField(GlobalState.ForAuto(), null, BusGlTransactionLinesRFields.Current.id, value); }
		}
		
		public string ogn_code
		{
			get { return GetFieldValue<string>(GlobalState.ForAuto(), null, BusGlTransactionLinesRFields.Current.ogn_code); }
			set { SetField(GlobalState.ForAuto(), null, BusGlTransactionLinesRFields.Current.ogn_code, value); }
		}
		
		public string ogn_name
		{
			get { return GetFieldValue<string>(GlobalState.ForAuto(), null, BusGlTransactionLinesRFields.Current.ogn_name); }
			set { SetField(GlobalState.ForAuto(), null, BusGlTransactionLinesRFields.Current.ogn_name, value); }
		}
		
		/// <summary>
		/// PJT: project code
		/// </summary>
		public string pjt_code
		{
			get { return GetFieldValue<string>(GlobalState.ForAuto(), null, BusGlTransactionLinesRFields.Current.pjt_code); }
			set { SetField(GlobalState.ForAuto(), null, BusGlTransactionLinesRFields.Current.pjt_code, value); }
		}
		
		/// <summary>
		/// PJT: project name
		/// </summary>
		public string pjt_name
		{
			get { return GetFieldValue<string>(GlobalState.ForAuto(), null, BusGlTransactionLinesRFields.Current.pjt_name); }
			set { SetField(GlobalState.ForAuto(), null, BusGlTransactionLinesRFields.Current.pjt_name, value); }
		}
	}
}
