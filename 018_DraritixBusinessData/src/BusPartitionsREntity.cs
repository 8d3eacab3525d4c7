/*
 * Gives typed access to a BusPartitionsR entity by forwarding every property read and write to the
 * field storage in EntityBase. The factory comes from DataContext.Current and is looked up inside
 * each constructor call, not cached by the class. Each accessor builds a key with
 * GlobalState.ForAuto from an empty first argument and the field's name, then pairs it with a
 * definition from BusPartitionsRFields.Current. Getters and setters of one property use identical
 * arguments, and the setters add the new value as the last argument.
 */
using Draritix.Basics;
using Draritix.Data;
using System;

namespace Draritix.Business.Data
{
	public class BusPartitionsREntity : EntityBase
	{
		/// <summary>
		/// Creates an entity with no point in time, fields or values, leaving the defaults to
		/// EntityBase.
		/// </summary>
		public BusPartitionsREntity() : base(
			DataContext.Current.BusPartitionsRFactory,
			pointInTime: null,
			fields: null,
			values: null)
		{
		}

		/// <summary>
		/// Only the factory is chosen here. The point in time, field list and value list are handed
		/// to the base constructor exactly as received, including any nulls.
		/// </summary>
		public BusPartitionsREntity(
			DateTime? pointInTime,
			System.Collections.Generic.List<FieldDefinition> fields,
			System.Collections.Generic.List<object> values) : base(
			DataContext.Current.BusPartitionsRFactory,
			pointInTime,
			fields,
			values)
		{
		}

		/// <summary>
		/// The new modifier hides the base Clone without overriding it, so the typed result is
		/// available only through a BusPartitionsREntity reference. The cast fails with
		/// InvalidCastException if base.Clone returns some other type.
		/// </summary>
		public new BusPartitionsREntity Clone()
		{
			return (BusPartitionsREntity)base.Clone();
		}

		/// <summary>
		/// This code field is kept apart from ptn_code; each property targets its own member of
		/// BusPartitionsRFields.Current.
		/// </summary>
		public string code
		{
			get
			{
				// The ForAuto literal must match the property it sits in. The setter below repeats
				// the same literal and field definition so that both directions address one field.
				return GetFieldValue<string>(
					GlobalState.ForAuto("", "code"),
					null,
					BusPartitionsRFields.Current.code);
			}
			set
			{
				// The value is forwarded without validation; the property type is the only
				// constraint applied before SetField.
				SetField(
					GlobalState.ForAuto("", "code"),
					null,
					BusPartitionsRFields.Current.code,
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
					BusPartitionsRFields.Current.id);
			}
			set
			{
				SetField(
					GlobalState.ForAuto("", "id"),
					null,
					BusPartitionsRFields.Current.id,
					value);
			}
		}
	
		public string ptn_code
		{
			get
			{
				return GetFieldValue<string>(
					GlobalState.ForAuto("", "ptn_code"),
					null,
					BusPartitionsRFields.Current.ptn_code);
			}
			set
			{
				SetField(
					GlobalState.ForAuto("", "ptn_code"),
					null,
					BusPartitionsRFields.Current.ptn_code,
					value);
			}
		}
	
		/// <summary>
		/// Nullable DateTime: reading requests DateTime? from GetFieldValue, and assigning null is
		/// allowed by the type.
		/// </summary>
		public DateTime? ptn_date_created
		{
			get
			{
				return GetFieldValue<DateTime?>(
					GlobalState.ForAuto("", "ptn_date_created"),
					null,
					BusPartitionsRFields.Current.ptn_date_created);
			}
			set
			{
				SetField(
					GlobalState.ForAuto("", "ptn_date_created"),
					null,
					BusPartitionsRFields.Current.ptn_date_created,
					value);
			}
		}
	
		public string ptn_label
		{
			get
			{
				return GetFieldValue<string>(
					GlobalState.ForAuto("", "ptn_label"),
					null,
					BusPartitionsRFields.Current.ptn_label);
			}
			set
			{
				SetField(
					GlobalState.ForAuto("", "ptn_label"),
					null,
					BusPartitionsRFields.Current.ptn_label,
					value);
			}
		}
	
		public string ptn_name
		{
			get
			{
				return GetFieldValue<string>(
					GlobalState.ForAuto("", "ptn_name"),
					null,
					BusPartitionsRFields.Current.ptn_name);
			}
			set
			{
				SetField(
					GlobalState.ForAuto("", "ptn_name"),
					null,
					BusPartitionsRFields.Current.ptn_name,
					value);
			}
		}
	
		public string ptn_partition
		{
			get
			{
				return GetFieldValue<string>(
					GlobalState.ForAuto("", "ptn_partition"),
					null,
					BusPartitionsRFields.Current.ptn_partition);
			}
			set
			{
				SetField(
					GlobalState.ForAuto("", "ptn_partition"),
					null,
					BusPartitionsRFields.Current.ptn_partition,
					value);
			}
		}
	
		public string ptn_site
		{
			get
			{
				return GetFieldValue<string>(
					GlobalState.ForAuto("", "ptn_site"),
					null,
					BusPartitionsRFields.Current.ptn_site);
			}
			set
			{
				SetField(
					GlobalState.ForAuto("", "ptn_site"),
					null,
					BusPartitionsRFields.Current.ptn_site,
					value);
			}
		}
	}
}
