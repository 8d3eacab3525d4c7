/*
 * Binds each record to the Business currencies factory through DataContext.Current, so
 * constructing one creates or swaps in the Business data context whenever the ambient context is
 * of another kind. Every property is a getter and setter that pass GetFieldValue and SetField the
 * same leading arguments: a GlobalState.ForAuto key, null, and the matching
 * BusCurrenciesRFields.Current member. Each property's name equals both its key text and its field
 * member, and any added or renamed column has to keep that three-way match.
 */
using Draritix.Basics;
using Draritix.Data;
using System;

namespace Draritix.Business.Data
{
	/// <summary>
	/// Typed record over one read-only view of the Business application; properties read and write through the
	/// EntityBase field store via BusCurrenciesRFields.
	/// </summary>
	public class BusCurrenciesREntity : EntityBase
	{
		/// <summary>
		/// Empty record bound to the factory of DataContext.Current.
		/// </summary>
		public BusCurrenciesREntity() : base(
			DataContext.Current.BusCurrenciesRFactory,
			pointInTime: null,
			fields: null,
			values: null)
		{
		}

		/// <summary>
		/// Row constructor, in which values are matched to fields by order.
		/// </summary>
		public BusCurrenciesREntity(
			DateTime? pointInTime,
			System.Collections.Generic.List<FieldDefinition> fields,
			System.Collections.Generic.List<object> values) : base(
			DataContext.Current.BusCurrenciesRFactory,
			pointInTime,
			fields,
			values)
		{
		}

		/// <summary>
		/// Typed Clone; the cast is valid only while base.Clone returns this runtime type.
		/// </summary>
		public new BusCurrenciesREntity Clone()
		{
			// Declared with new rather than override, so the typed result is seen only through a
			// BusCurrenciesREntity reference; through EntityBase the base Clone runs and returns
			// an untyped copy.
			return (BusCurrenciesREntity)base.Clone();
		}

		public string code
		{
			get
			{
				// What the stored value is read as comes from the type argument; here that is
				// string for all properties except the creation date.
				return GetFieldValue<string>(
					GlobalState.ForAuto("", "code"),
					null,
					BusCurrenciesRFields.Current.code);
			}
			set
			{
				// The setter hands value to SetField unchanged; this class adds no checks of its
				// own.
				SetField(
					GlobalState.ForAuto("", "code"),
					null,
					BusCurrenciesRFields.Current.code,
					value);
			}
		}

		public string cry_code
		{
			get
			{
				return GetFieldValue<string>(
					GlobalState.ForAuto("", "cry_code"),
					null,
					BusCurrenciesRFields.Current.cry_code);
			}
			set
			{
				SetField(
					GlobalState.ForAuto("", "cry_code"),
					null,
					BusCurrenciesRFields.Current.cry_code,
					value);
			}
		}

		public DateTime? cry_date_created
		{
			get
			{
				// DateTime? is the only non-string type argument in this class, and it lets the
				// property hold null where a plain DateTime could not.
				return GetFieldValue<DateTime?>(
					GlobalState.ForAuto("", "cry_date_created"),
					null,
					BusCurrenciesRFields.Current.cry_date_created);
			}
			set
			{
				SetField(
					GlobalState.ForAuto("", "cry_date_created"),
					null,
					BusCurrenciesRFields.Current.cry_date_created,
					value);
			}
		}

		public string cry_label
		{
			get
			{
				return GetFieldValue<string>(
					GlobalState.ForAuto("", "cry_label"),
					null,
					BusCurrenciesRFields.Current.cry_label);
			}
			set
			{
				SetField(
					GlobalState.ForAuto("", "cry_label"),
					null,
					BusCurrenciesRFields.Current.cry_label,
					value);
			}
		}

		public string cry_name
		{
			get
			{
				return GetFieldValue<string>(
					GlobalState.ForAuto("", "cry_name"),
					null,
					BusCurrenciesRFields.Current.cry_name);
			}
			set
			{
				SetField(
					GlobalState.ForAuto("", "cry_name"),
					null,
					BusCurrenciesRFields.Current.cry_name,
					value);
			}
		}

		public string cry_partition
		{
			get
			{
				return GetFieldValue<string>(
					GlobalState.ForAuto("", "cry_partition"),
					null,
					BusCurrenciesRFields.Current.cry_partition);
			}
			set
			{
				SetField(
					GlobalState.ForAuto("", "cry_partition"),
					null,
					BusCurrenciesRFields.Current.cry_partition,
					value);
			}
		}

		public string cry_site
		{
			get
			{
				return GetFieldValue<string>(
					GlobalState.ForAuto("", "cry_site"),
					null,
					BusCurrenciesRFields.Current.cry_site);
			}
			set
			{
				SetField(
					GlobalState.ForAuto("", "cry_site"),
					null,
					BusCurrenciesRFields.Current.cry_site,
					value);
			}
		}

		public string id
		{
			get
			{
				// The id is read as a string like the other columns; it is never parsed or treated
				// as a number here.
				return GetFieldValue<string>(
					GlobalState.ForAuto("", "id"),
					null,
					BusCurrenciesRFields.Current.id);
			}
			set
			{
				SetField(
					GlobalState.ForAuto("", "id"),
					null,
					BusCurrenciesRFields.Current.id,
					value);
			}
		}
	}
}
