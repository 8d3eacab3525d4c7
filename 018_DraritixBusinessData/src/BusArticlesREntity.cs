/*
 * Binds each record to the Business articles factory through DataContext.Current, so constructing
 * one also creates or swaps in the Business data context when the ambient context is of another
 * kind. Every property is a pair of one-line accessors that pass the same three leading arguments
 * to GetFieldValue and SetField: a GlobalState.ForAuto key, null, and the matching
 * BusArticlesRFields.Current member. In each property the key text, the field member and the
 * property share one name, and that pairing must be kept when a column is added or renamed.
 */
using Draritix.Basics;
using Draritix.Data;
using System;

namespace Draritix.Business.Data
{
	/// <summary>
	/// Typed record over one read-only view of the Business application; properties read and write through the
	/// EntityBase field store via BusArticlesRFields.
	/// </summary>
	public class BusArticlesREntity : EntityBase
	{
		/// <summary>
		/// Empty record bound to the factory of DataContext.Current.
		/// </summary>
		public BusArticlesREntity() : base(
			DataContext.Current.BusArticlesRFactory,
			pointInTime: null,
			fields: null,
			values: null)
		{
		}

		/// <summary>
		/// Row constructor, in which values are matched to fields by order.
		/// </summary>
		public BusArticlesREntity(
			DateTime? pointInTime,
			System.Collections.Generic.List<FieldDefinition> fields,
			System.Collections.Generic.List<object> values) : base(
			DataContext.Current.BusArticlesRFactory,
			pointInTime,
			fields,
			values)
		{
		}

		/// <summary>
		/// Typed Clone; the cast is valid only while base.Clone returns this runtime type.
		/// </summary>
		public new BusArticlesREntity Clone()
		{
			// This method hides rather than overrides, so a caller holding the record as
			// EntityBase gets the base Clone and an untyped result; only calls made through this
			// type get the typed copy.
			return (BusArticlesREntity)base.Clone();
		}

		public string ate_code
		{
			get
			{
				// The type argument decides what the stored value is read as; string is used for
				// every property here except the creation date.
				return GetFieldValue<string>(
					GlobalState.ForAuto("", "ate_code"),
					null,
					BusArticlesRFields.Current.ate_code);
			}
			set
			{
				// The value goes on exactly as given; nothing in this class checks it before
				// SetField.
				SetField(
					GlobalState.ForAuto("", "ate_code"),
					null,
					BusArticlesRFields.Current.ate_code,
					value);
			}
		}

		public DateTime? ate_date_created
		{
			get
			{
				// This is the only non-string read in this class, and DateTime? lets the property
				// hold null, which a plain DateTime could not.
				return GetFieldValue<DateTime?>(
					GlobalState.ForAuto("", "ate_date_created"),
					null,
					BusArticlesRFields.Current.ate_date_created);
			}
			set
			{
				SetField(
					GlobalState.ForAuto("", "ate_date_created"),
					null,
					BusArticlesRFields.Current.ate_date_created,
					value);
			}
		}

		public string ate_description
		{
			get
			{
				return GetFieldValue<string>(
					GlobalState.ForAuto("", "ate_description"),
					null,
					BusArticlesRFields.Current.ate_description);
			}
			set
			{
				SetField(
					GlobalState.ForAuto("", "ate_description"),
					null,
					BusArticlesRFields.Current.ate_description,
					value);
			}
		}

		public string ate_label
		{
			get
			{
				return GetFieldValue<string>(
					GlobalState.ForAuto("", "ate_label"),
					null,
					BusArticlesRFields.Current.ate_label);
			}
			set
			{
				SetField(
					GlobalState.ForAuto("", "ate_label"),
					null,
					BusArticlesRFields.Current.ate_label,
					value);
			}
		}

		public string ate_partition
		{
			get
			{
				return GetFieldValue<string>(
					GlobalState.ForAuto("", "ate_partition"),
					null,
					BusArticlesRFields.Current.ate_partition);
			}
			set
			{
				SetField(
					GlobalState.ForAuto("", "ate_partition"),
					null,
					BusArticlesRFields.Current.ate_partition,
					value);
			}
		}

		public string ate_site
		{
			get
			{
				return GetFieldValue<string>(
					GlobalState.ForAuto("", "ate_site"),
					null,
					BusArticlesRFields.Current.ate_site);
			}
			set
			{
				SetField(
					GlobalState.ForAuto("", "ate_site"),
					null,
					BusArticlesRFields.Current.ate_site,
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
					BusArticlesRFields.Current.code);
			}
			set
			{
				SetField(
					GlobalState.ForAuto("", "code"),
					null,
					BusArticlesRFields.Current.code,
					value);
			}
		}

		public string id
		{
			get
			{
				// The id is read as a string like the other columns; nothing here parses it or
				// treats it as a number.
				return GetFieldValue<string>(
					GlobalState.ForAuto("", "id"),
					null,
					BusArticlesRFields.Current.id);
			}
			set
			{
				SetField(
					GlobalState.ForAuto("", "id"),
					null,
					BusArticlesRFields.Current.id,
					value);
			}
		}
	}
}
