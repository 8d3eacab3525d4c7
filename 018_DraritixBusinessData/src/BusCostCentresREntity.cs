/*
 * Binds each record to the Business cost-centre factory through DataContext.Current, so creating a
 * record also creates or replaces the ambient context when it is not the Business one. Each
 * property forwards to GetFieldValue on read and SetField on write with an identical argument
 * triple: a GlobalState.ForAuto key, null, and the BusCostCentresRFields.Current member. Key text,
 * field member and property name are the same in every property, and a new or renamed column needs
 * all three changed together.
 */
using Draritix.Basics;
using Draritix.Data;
using System;

namespace Draritix.Business.Data
{
	/// <summary>
	/// Typed record over one read-only view of the Business application; properties read and write through the
	/// EntityBase field store via BusCostCentresRFields.
	/// </summary>
	public class BusCostCentresREntity : EntityBase
	{
		/// <summary>
		/// Empty record bound to the factory of DataContext.Current.
		/// </summary>
		public BusCostCentresREntity() : base(
			DataContext.Current.BusCostCentresRFactory,
			pointInTime: null,
			fields: null,
			values: null)
		{
		}

		/// <summary>
		/// Row constructor, in which values are matched to fields by order.
		/// </summary>
		public BusCostCentresREntity(
			DateTime? pointInTime,
			System.Collections.Generic.List<FieldDefinition> fields,
			System.Collections.Generic.List<object> values) : base(
			DataContext.Current.BusCostCentresRFactory,
			pointInTime,
			fields,
			values)
		{
		}

		/// <summary>
		/// Typed Clone; the cast is valid only while base.Clone returns this runtime type.
		/// </summary>
		public new BusCostCentresREntity Clone()
		{
			// Being declared with new, this Clone is reached only through a BusCostCentresREntity
			// reference; through an EntityBase reference the base Clone runs and returns the
			// untyped copy.
			return (BusCostCentresREntity)base.Clone();
		}

		public string cce_code
		{
			get
			{
				// The read is typed by the generic argument; all properties in this class use
				// string except the creation date.
				return GetFieldValue<string>(
					GlobalState.ForAuto("", "cce_code"),
					null,
					BusCostCentresRFields.Current.cce_code);
			}
			set
			{
				// The setter forwards value unchanged; this class does no checking of its own
				// before SetField.
				SetField(
					GlobalState.ForAuto("", "cce_code"),
					null,
					BusCostCentresRFields.Current.cce_code,
					value);
			}
		}

		public DateTime? cce_date_created
		{
			get
			{
				// DateTime? is the sole non-string type argument here, and it lets the property
				// carry null where a plain DateTime could not.
				return GetFieldValue<DateTime?>(
					GlobalState.ForAuto("", "cce_date_created"),
					null,
					BusCostCentresRFields.Current.cce_date_created);
			}
			set
			{
				SetField(
					GlobalState.ForAuto("", "cce_date_created"),
					null,
					BusCostCentresRFields.Current.cce_date_created,
					value);
			}
		}

		public string cce_label
		{
			get
			{
				return GetFieldValue<string>(
					GlobalState.ForAuto("", "cce_label"),
					null,
					BusCostCentresRFields.Current.cce_label);
			}
			set
			{
				SetField(
					GlobalState.ForAuto("", "cce_label"),
					null,
					BusCostCentresRFields.Current.cce_label,
					value);
			}
		}

		public string cce_name
		{
			get
			{
				return GetFieldValue<string>(
					GlobalState.ForAuto("", "cce_name"),
					null,
					BusCostCentresRFields.Current.cce_name);
			}
			set
			{
				SetField(
					GlobalState.ForAuto("", "cce_name"),
					null,
					BusCostCentresRFields.Current.cce_name,
					value);
			}
		}

		public string cce_partition
		{
			get
			{
				return GetFieldValue<string>(
					GlobalState.ForAuto("", "cce_partition"),
					null,
					BusCostCentresRFields.Current.cce_partition);
			}
			set
			{
				SetField(
					GlobalState.ForAuto("", "cce_partition"),
					null,
					BusCostCentresRFields.Current.cce_partition,
					value);
			}
		}

		public string cce_site
		{
			get
			{
				return GetFieldValue<string>(
					GlobalState.ForAuto("", "cce_site"),
					null,
					BusCostCentresRFields.Current.cce_site);
			}
			set
			{
				SetField(
					GlobalState.ForAuto("", "cce_site"),
					null,
					BusCostCentresRFields.Current.cce_site,
					value);
			}
		}

		public string code
		{
			get
			{
				return GetFieldValue<string>(
					GlobalState.ForAuto("", "code"),
					null,
					BusCostCentresRFields.Current.code);
			}
			set
			{
				SetField(
					GlobalState.ForAuto("", "code"),
					null,
					BusCostCentresRFields.Current.code,
					value);
			}
		}

		public string id
		{
			get
			{
				// The id is typed as string like the other columns; no parsing or numeric handling
				// happens here.
				return GetFieldValue<string>(
					GlobalState.ForAuto("", "id"),
					null,
					BusCostCentresRFields.Current.id);
			}
			set
			{
				SetField(
					GlobalState.ForAuto("", "id"),
					null,
					BusCostCentresRFields.Current.id,
					value);
			}
		}
	}
}
