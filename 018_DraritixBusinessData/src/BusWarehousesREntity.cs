/*
 * Gives a BusWarehousesR entity a typed surface: each property forwards to EntityBase through
 * GetFieldValue for reads and SetField for writes. The constructors obtain BusWarehousesRFactory
 * from DataContext.Current on each call, so an instance uses the factory of whatever context is
 * current when it is built. Field access is keyed by GlobalState.ForAuto on the field name,
 * together with the definition from BusWarehousesRFields.Current. Getter and setter of one
 * property always pass matching arguments.
 */
using Draritix.Basics;
using Draritix.Data;
using System;

namespace Draritix.Business.Data
{
	public class BusWarehousesREntity : EntityBase
	{
		/// <summary>
		/// Builds an entity with null point in time, fields and values, so EntityBase fills in the
		/// starting state.
		/// </summary>
		public BusWarehousesREntity() : base(
			DataContext.Current.BusWarehousesRFactory,
			pointInTime: null,
			fields: null,
			values: null)
		{
		}

		/// <summary>
		/// Hands the caller's point in time, definitions and values to EntityBase without change;
		/// only the factory is supplied here.
		/// </summary>
		public BusWarehousesREntity(
			DateTime? pointInTime,
			System.Collections.Generic.List<FieldDefinition> fields,
			System.Collections.Generic.List<object> values) : base(
			DataContext.Current.BusWarehousesRFactory,
			pointInTime,
			fields,
			values)
		{
		}

		/// <summary>
		/// Hides the base Clone through new, so callers using an EntityBase reference get the base
		/// result, not this typed one. The downcast throws InvalidCastException if the copy is of
		/// another type.
		/// </summary>
		public new BusWarehousesREntity Clone()
		{
			return (BusWarehousesREntity)base.Clone();
		}

		public string code
		{
			get
			{
				return GetFieldValue<string>(
					GlobalState.ForAuto("", "code"),
					null,
					BusWarehousesRFields.Current.code);
			}
			set
			{
				SetField(
					GlobalState.ForAuto("", "code"),
					null,
					BusWarehousesRFields.Current.code,
					value);
			}
		}
	
		/// <summary>
		/// The id property is stored like every other field: it has no special handling here and
		/// can be reassigned through its setter.
		/// </summary>
		public string id
		{
			get
			{
				return GetFieldValue<string>(
					GlobalState.ForAuto("", "id"),
					null,
					BusWarehousesRFields.Current.id);
			}
			set
			{
				SetField(
					GlobalState.ForAuto("", "id"),
					null,
					BusWarehousesRFields.Current.id,
					value);
			}
		}
	
		public string whe_code
		{
			get
			{
				return GetFieldValue<string>(
					GlobalState.ForAuto("", "whe_code"),
					null,
					BusWarehousesRFields.Current.whe_code);
			}
			set
			{
				SetField(
					GlobalState.ForAuto("", "whe_code"),
					null,
					BusWarehousesRFields.Current.whe_code,
					value);
			}
		}
	
		/// <summary>
		/// DateTime? rather than DateTime, so an unset creation date can be read as null and
		/// cleared by assigning null.
		/// </summary>
		public DateTime? whe_date_created
		{
			get
			{
				return GetFieldValue<DateTime?>(
					GlobalState.ForAuto("", "whe_date_created"),
					null,
					BusWarehousesRFields.Current.whe_date_created);
			}
			set
			{
				SetField(
					GlobalState.ForAuto("", "whe_date_created"),
					null,
					BusWarehousesRFields.Current.whe_date_created,
					value);
			}
		}
	
		public string whe_label
		{
			get
			{
				return GetFieldValue<string>(
					GlobalState.ForAuto("", "whe_label"),
					null,
					BusWarehousesRFields.Current.whe_label);
			}
			set
			{
				SetField(
					GlobalState.ForAuto("", "whe_label"),
					null,
					BusWarehousesRFields.Current.whe_label,
					value);
			}
		}
	
		public string whe_name
		{
			get
			{
				return GetFieldValue<string>(
					GlobalState.ForAuto("", "whe_name"),
					null,
					BusWarehousesRFields.Current.whe_name);
			}
			set
			{
				SetField(
					GlobalState.ForAuto("", "whe_name"),
					null,
					BusWarehousesRFields.Current.whe_name,
					value);
			}
		}
	
		public string whe_partition
		{
			get
			{
				return GetFieldValue<string>(
					GlobalState.ForAuto("", "whe_partition"),
					null,
					BusWarehousesRFields.Current.whe_partition);
			}
			set
			{
				SetField(
					GlobalState.ForAuto("", "whe_partition"),
					null,
					BusWarehousesRFields.Current.whe_partition,
					value);
			}
		}
	
		/// <summary>
		/// The literal in ForAuto and the BusWarehousesRFields.Current member both name whe_site.
		/// Keep them matched if either is renamed.
		/// </summary>
		public string whe_site
		{
			get
			{
				return GetFieldValue<string>(
					GlobalState.ForAuto("", "whe_site"),
					null,
					BusWarehousesRFields.Current.whe_site);
			}
			set
			{
				SetField(
					GlobalState.ForAuto("", "whe_site"),
					null,
					BusWarehousesRFields.Current.whe_site,
					value);
			}
		}
	}
}
