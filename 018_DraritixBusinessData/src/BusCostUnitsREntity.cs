/*
 * Binds each record to the Business cost-unit factory through DataContext.Current, so constructing
 * a record may create the Business context or put it in place of an ambient context of another
 * kind. The properties are uniform accessor pairs that hand GetFieldValue and SetField the same
 * leading arguments: a GlobalState.ForAuto key, null, and the matching BusCostUnitsRFields.Current
 * member. Property name, key text and field member match in each property, so adding or renaming a
 * column means keeping all three in step.
 */
using Draritix.Basics;
using Draritix.Data;
using System;

namespace Draritix.Business.Data
{
	/// <summary>
	/// Typed record over one read-only view of the Business application; properties read and write through the
	/// EntityBase field store via BusCostUnitsRFields.
	/// </summary>
	public class BusCostUnitsREntity : EntityBase
	{
		/// <summary>
		/// Empty record bound to the factory of DataContext.Current.
		/// </summary>
		public BusCostUnitsREntity() : base(
			DataContext.Current.BusCostUnitsRFactory,
			pointInTime: null,
			fields: null,
			values: null)
		{
		}

		/// <summary>
		/// Row constructor, in which values are matched to fields by order.
		/// </summary>
		public BusCostUnitsREntity(
			DateTime? pointInTime,
			System.Collections.Generic.List<FieldDefinition> fields,
			System.Collections.Generic.List<object> values) : base(
			DataContext.Current.BusCostUnitsRFactory,
			pointInTime,
			fields,
			values)
		{
		}

		/// <summary>
		/// Typed Clone; the cast is valid only while base.Clone returns this runtime type.
		/// </summary>
		public new BusCostUnitsREntity Clone()
		{
			// Since this hides the base method instead of overriding it, only callers using the
			// BusCostUnitsREntity type get the typed copy; an EntityBase reference runs the base
			// Clone.
			return (BusCostUnitsREntity)base.Clone();
		}

		public string code
		{
			get
			{
				// The generic argument fixes the type of the read; string is used throughout this
				// class except for the creation date.
				return GetFieldValue<string>(
					GlobalState.ForAuto("", "code"),
					null,
					BusCostUnitsRFields.Current.code);
			}
			set
			{
				// The value is forwarded as given, with no checking in this class before SetField.
				SetField(
					GlobalState.ForAuto("", "code"),
					null,
					BusCostUnitsRFields.Current.code,
					value);
			}
		}

		public string cut_code
		{
			get
			{
				return GetFieldValue<string>(
					GlobalState.ForAuto("", "cut_code"),
					null,
					BusCostUnitsRFields.Current.cut_code);
			}
			set
			{
				SetField(
					GlobalState.ForAuto("", "cut_code"),
					null,
					BusCostUnitsRFields.Current.cut_code,
					value);
			}
		}

		public DateTime? cut_date_created
		{
			get
			{
				// The only read here with a non-string type argument; DateTime? gives the property
				// room for null, which a plain DateTime lacks.
				return GetFieldValue<DateTime?>(
					GlobalState.ForAuto("", "cut_date_created"),
					null,
					BusCostUnitsRFields.Current.cut_date_created);
			}
			set
			{
				SetField(
					GlobalState.ForAuto("", "cut_date_created"),
					null,
					BusCostUnitsRFields.Current.cut_date_created,
					value);
			}
		}

		public string cut_label
		{
			get
			{
				return GetFieldValue<string>(
					GlobalState.ForAuto("", "cut_label"),
					null,
					BusCostUnitsRFields.Current.cut_label);
			}
			set
			{
				SetField(
					GlobalState.ForAuto("", "cut_label"),
					null,
					BusCostUnitsRFields.Current.cut_label,
					value);
			}
		}

		public string cut_name
		{
			get
			{
				return GetFieldValue<string>(
					GlobalState.ForAuto("", "cut_name"),
					null,
					BusCostUnitsRFields.Current.cut_name);
			}
			set
			{
				SetField(
					GlobalState.ForAuto("", "cut_name"),
					null,
					BusCostUnitsRFields.Current.cut_name,
					value);
			}
		}

		public string cut_partition
		{
			get
			{
				return GetFieldValue<string>(
					GlobalState.ForAuto("", "cut_partition"),
					null,
					BusCostUnitsRFields.Current.cut_partition);
			}
			set
			{
				SetField(
					GlobalState.ForAuto("", "cut_partition"),
					null,
					BusCostUnitsRFields.Current.cut_partition,
					value);
			}
		}

		public string cut_site
		{
			get
			{
				return GetFieldValue<string>(
					GlobalState.ForAuto("", "cut_site"),
					null,
					BusCostUnitsRFields.Current.cut_site);
			}
			set
			{
				SetField(
					GlobalState.ForAuto("", "cut_site"),
					null,
					BusCostUnitsRFields.Current.cut_site,
					value);
			}
		}

		public string id
		{
			get
			{
				// The id stays a string, as with the other columns; this class neither parses nor
				// converts it.
				return GetFieldValue<string>(
					GlobalState.ForAuto("", "id"),
					null,
					BusCostUnitsRFields.Current.id);
			}
			set
			{
				SetField(
					GlobalState.ForAuto("", "id"),
					null,
					BusCostUnitsRFields.Current.id,
					value);
			}
		}
	}
}
