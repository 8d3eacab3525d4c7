/*
 * Exposes a BusVatCodesR entity as typed properties backed by EntityBase field storage. Both
 * constructors read BusVatCodesRFactory from DataContext.Current, so the factory depends on the
 * context that is current at creation time. Each property routes reads to GetFieldValue and writes
 * to SetField. Both calls use a GlobalState.ForAuto key named after the property, a null second
 * argument and the definition for that field in BusVatCodesRFields.Current.
 */
using Draritix.Basics;
using Draritix.Data;
using System;

namespace Draritix.Business.Data
{
	public class BusVatCodesREntity : EntityBase
	{
		/// <summary>
		/// Null point in time, fields and values: the defaults are left entirely to EntityBase.
		/// </summary>
		public BusVatCodesREntity() : base(
			DataContext.Current.BusVatCodesRFactory,
			pointInTime: null,
			fields: null,
			values: null)
		{
		}

		/// <summary>
		/// The supplied point in time and parallel lists of definitions and values pass straight
		/// through; this constructor neither checks nor copies them.
		/// </summary>
		public BusVatCodesREntity(
			DateTime? pointInTime,
			System.Collections.Generic.List<FieldDefinition> fields,
			System.Collections.Generic.List<object> values) : base(
			DataContext.Current.BusVatCodesRFactory,
			pointInTime,
			fields,
			values)
		{
		}

		/// <summary>
		/// Declared with new, so it hides EntityBase.Clone instead of overriding it. Only calls
		/// through a BusVatCodesREntity reference get the typed copy. The cast raises
		/// InvalidCastException if the base returns a different type.
		/// </summary>
		public new BusVatCodesREntity Clone()
		{
			return (BusVatCodesREntity)base.Clone();
		}

		/// <summary>
		/// This property and vce_code are distinct fields with separate definitions, so setting one
		/// leaves the other unchanged.
		/// </summary>
		public string code
		{
			get
			{
				return GetFieldValue<string>(
					GlobalState.ForAuto("", "code"),
					null,
					BusVatCodesRFields.Current.code);
			}
			set
			{
				SetField(
					GlobalState.ForAuto("", "code"),
					null,
					BusVatCodesRFields.Current.code,
					value);
			}
		}
	
		public string id
		{
			get
			{
				return GetFieldValue<string>(
					GlobalState.ForAuto("", "id"),
					null,
					BusVatCodesRFields.Current.id);
			}
			set
			{
				SetField(
					GlobalState.ForAuto("", "id"),
					null,
					BusVatCodesRFields.Current.id,
					value);
			}
		}
	
		public string vce_code
		{
			get
			{
				return GetFieldValue<string>(
					GlobalState.ForAuto("", "vce_code"),
					null,
					BusVatCodesRFields.Current.vce_code);
			}
			set
			{
				SetField(
					GlobalState.ForAuto("", "vce_code"),
					null,
					BusVatCodesRFields.Current.vce_code,
					value);
			}
		}
	
		/// <summary>
		/// The nullable type lets the creation date be missing: the getter requests DateTime?, and
		/// the setter accepts null.
		/// </summary>
		public DateTime? vce_date_created
		{
			get
			{
				return GetFieldValue<DateTime?>(
					GlobalState.ForAuto("", "vce_date_created"),
					null,
					BusVatCodesRFields.Current.vce_date_created);
			}
			set
			{
				SetField(
					GlobalState.ForAuto("", "vce_date_created"),
					null,
					BusVatCodesRFields.Current.vce_date_created,
					value);
			}
		}
	
		public string vce_label
		{
			get
			{
				return GetFieldValue<string>(
					GlobalState.ForAuto("", "vce_label"),
					null,
					BusVatCodesRFields.Current.vce_label);
			}
			set
			{
				SetField(
					GlobalState.ForAuto("", "vce_label"),
					null,
					BusVatCodesRFields.Current.vce_label,
					value);
			}
		}
	
		public string vce_name
		{
			get
			{
				return GetFieldValue<string>(
					GlobalState.ForAuto("", "vce_name"),
					null,
					BusVatCodesRFields.Current.vce_name);
			}
			set
			{
				SetField(
					GlobalState.ForAuto("", "vce_name"),
					null,
					BusVatCodesRFields.Current.vce_name,
					value);
			}
		}
	
		public string vce_partition
		{
			get
			{
				return GetFieldValue<string>(
					GlobalState.ForAuto("", "vce_partition"),
					null,
					BusVatCodesRFields.Current.vce_partition);
			}
			set
			{
				SetField(
					GlobalState.ForAuto("", "vce_partition"),
					null,
					BusVatCodesRFields.Current.vce_partition,
					value);
			}
		}
	
		/// <summary>
		/// The setter below, like the others, forwards the value unvalidated, so null or empty site
		/// strings reach SetField as given.
		/// </summary>
		public string vce_site
		{
			get
			{
				return GetFieldValue<string>(
					GlobalState.ForAuto("", "vce_site"),
					null,
					BusVatCodesRFields.Current.vce_site);
			}
			set
			{
				SetField(
					GlobalState.ForAuto("", "vce_site"),
					null,
					BusVatCodesRFields.Current.vce_site,
					value);
			}
		}
	}
}
