/*
 * Wraps a BusProjectsR entity so callers can read and set its fields through named, typed
 * properties. EntityBase does the storage. This class supplies only the factory, taken from
 * DataContext.Current in each constructor, and the pairing of each property with a ForAuto key and
 * a BusProjectsRFields.Current definition. A setter and its getter use the same key and
 * definition, so the getter of a property addresses the field its setter wrote.
 */
using Draritix.Basics;
using Draritix.Data;
using System;

namespace Draritix.Business.Data
{
	public class BusProjectsREntity : EntityBase
	{
		/// <summary>
		/// With no arguments, the point in time, fields and values are all null, and EntityBase
		/// decides what such an instance holds.
		/// </summary>
		public BusProjectsREntity() : base(
			DataContext.Current.BusProjectsRFactory,
			pointInTime: null,
			fields: null,
			values: null)
		{
		}

		/// <summary>
		/// Forwards the three arguments to EntityBase as they are; the factory is the only value
		/// supplied by this class.
		/// </summary>
		public BusProjectsREntity(
			DateTime? pointInTime,
			System.Collections.Generic.List<FieldDefinition> fields,
			System.Collections.Generic.List<object> values) : base(
			DataContext.Current.BusProjectsRFactory,
			pointInTime,
			fields,
			values)
		{
		}

		/// <summary>
		/// Because of new, this method is chosen only when the static type is BusProjectsREntity.
		/// Through EntityBase, the base Clone runs instead. The explicit cast throws if the copy
		/// has another runtime type.
		/// </summary>
		public new BusProjectsREntity Clone()
		{
			return (BusProjectsREntity)base.Clone();
		}

		/// <summary>
		/// Separate from pjt_code: the two properties pass different members of
		/// BusProjectsRFields.Current and so never overwrite one another.
		/// </summary>
		public string code
		{
			get
			{
				return GetFieldValue<string>(
					GlobalState.ForAuto("", "code"),
					null,
					BusProjectsRFields.Current.code);
			}
			set
			{
				SetField(
					GlobalState.ForAuto("", "code"),
					null,
					BusProjectsRFields.Current.code,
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
					BusProjectsRFields.Current.id);
			}
			set
			{
				SetField(
					GlobalState.ForAuto("", "id"),
					null,
					BusProjectsRFields.Current.id,
					value);
			}
		}
	
		/// <summary>
		/// Each accessor names its field twice, once as the ForAuto string and once as a Fields
		/// member. Changing one without the other makes the key and the definition refer to
		/// different fields.
		/// </summary>
		public string pjt_code
		{
			get
			{
				return GetFieldValue<string>(
					GlobalState.ForAuto("", "pjt_code"),
					null,
					BusProjectsRFields.Current.pjt_code);
			}
			set
			{
				SetField(
					GlobalState.ForAuto("", "pjt_code"),
					null,
					BusProjectsRFields.Current.pjt_code,
					value);
			}
		}
	
		/// <summary>
		/// DateTime? lets the creation date be absent; the getter asks GetFieldValue for the
		/// nullable type, so null can come back.
		/// </summary>
		public DateTime? pjt_date_created
		{
			get
			{
				return GetFieldValue<DateTime?>(
					GlobalState.ForAuto("", "pjt_date_created"),
					null,
					BusProjectsRFields.Current.pjt_date_created);
			}
			set
			{
				SetField(
					GlobalState.ForAuto("", "pjt_date_created"),
					null,
					BusProjectsRFields.Current.pjt_date_created,
					value);
			}
		}
	
		public string pjt_label
		{
			get
			{
				return GetFieldValue<string>(
					GlobalState.ForAuto("", "pjt_label"),
					null,
					BusProjectsRFields.Current.pjt_label);
			}
			set
			{
				SetField(
					GlobalState.ForAuto("", "pjt_label"),
					null,
					BusProjectsRFields.Current.pjt_label,
					value);
			}
		}
	
		public string pjt_name
		{
			get
			{
				return GetFieldValue<string>(
					GlobalState.ForAuto("", "pjt_name"),
					null,
					BusProjectsRFields.Current.pjt_name);
			}
			set
			{
				SetField(
					GlobalState.ForAuto("", "pjt_name"),
					null,
					BusProjectsRFields.Current.pjt_name,
					value);
			}
		}
	
		public string pjt_partition
		{
			get
			{
				return GetFieldValue<string>(
					GlobalState.ForAuto("", "pjt_partition"),
					null,
					BusProjectsRFields.Current.pjt_partition);
			}
			set
			{
				SetField(
					GlobalState.ForAuto("", "pjt_partition"),
					null,
					BusProjectsRFields.Current.pjt_partition,
					value);
			}
		}
	
		public string pjt_site
		{
			get
			{
				return GetFieldValue<string>(
					GlobalState.ForAuto("", "pjt_site"),
					null,
					BusProjectsRFields.Current.pjt_site);
			}
			set
			{
				SetField(
					GlobalState.ForAuto("", "pjt_site"),
					null,
					BusProjectsRFields.Current.pjt_site,
					value);
			}
		}
	}
}
