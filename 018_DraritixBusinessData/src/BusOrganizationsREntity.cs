/*
 * Presents an organization record of the BusOrganizationsR kind as typed properties, with the
 * values themselves held by EntityBase rather than by fields of this class. Both constructors take
 * their factory from DataContext.Current when they run, so a data context has to be current before
 * an instance is created. Every property getter goes through GetFieldValue and every setter
 * through SetField. Each call passes a key from GlobalState.ForAuto built from the property's own
 * name, a null second argument and the matching definition from BusOrganizationsRFields.Current.
 */
using Draritix.Basics;
using Draritix.Data;
using System;

namespace Draritix.Business.Data
{
	public class BusOrganizationsREntity : EntityBase
	{
		/// <summary>
		/// The parameterless form passes null for the point in time, the field list and the value
		/// list, so what an empty entity contains is decided by EntityBase.
		/// </summary>
		public BusOrganizationsREntity() : base(
			DataContext.Current.BusOrganizationsRFactory,
			pointInTime: null,
			fields: null,
			values: null)
		{
		}

		/// <summary>
		/// Passes the caller's point in time, field definitions and values to the base class
		/// unchanged; only the factory is fixed here.
		/// </summary>
		public BusOrganizationsREntity(
			DateTime? pointInTime,
			System.Collections.Generic.List<FieldDefinition> fields,
			System.Collections.Generic.List<object> values) : base(
			DataContext.Current.BusOrganizationsRFactory,
			pointInTime,
			fields,
			values)
		{
		}

		/// <summary>
		/// This method hides EntityBase.Clone with new rather than overriding it. A caller holding
		/// an EntityBase reference therefore runs the base method and gets the untyped copy. The
		/// cast throws InvalidCastException if the base copy is not a BusOrganizationsREntity.
		/// </summary>
		public new BusOrganizationsREntity Clone()
		{
			return (BusOrganizationsREntity)base.Clone();
		}

		/// <summary>
		/// The unprefixed code uses BusOrganizationsRFields.Current.code, a different field
		/// definition from ogn_code below, so the two values are stored and changed independently.
		/// </summary>
		public string code
		{
			get
			{
				// The getter and setter pass the same ForAuto key and field definition. When
				// adding or renaming a property, keep the string literal, the Fields member and
				// the property name in step.
				return GetFieldValue<string>(
					GlobalState.ForAuto("", "code"),
					null,
					BusOrganizationsRFields.Current.code);
			}
			set
			{
				// No checks are made here: null and empty strings go to SetField as given, and
				// whatever SetField does with them is inherited.
				SetField(
					GlobalState.ForAuto("", "code"),
					null,
					BusOrganizationsRFields.Current.code,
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
					BusOrganizationsRFields.Current.id);
			}
			set
			{
				SetField(
					GlobalState.ForAuto("", "id"),
					null,
					BusOrganizationsRFields.Current.id,
					value);
			}
		}
	
		public string ogn_code
		{
			get
			{
				return GetFieldValue<string>(
					GlobalState.ForAuto("", "ogn_code"),
					null,
					BusOrganizationsRFields.Current.ogn_code);
			}
			set
			{
				SetField(
					GlobalState.ForAuto("", "ogn_code"),
					null,
					BusOrganizationsRFields.Current.ogn_code,
					value);
			}
		}
	
		/// <summary>
		/// Declared as DateTime?, and GetFieldValue is asked for DateTime?, so this property can
		/// return and accept null, unlike the string-typed properties around it.
		/// </summary>
		public DateTime? ogn_date_created
		{
			get
			{
				return GetFieldValue<DateTime?>(
					GlobalState.ForAuto("", "ogn_date_created"),
					null,
					BusOrganizationsRFields.Current.ogn_date_created);
			}
			set
			{
				SetField(
					GlobalState.ForAuto("", "ogn_date_created"),
					null,
					BusOrganizationsRFields.Current.ogn_date_created,
					value);
			}
		}
	
		public string ogn_label
		{
			get
			{
				return GetFieldValue<string>(
					GlobalState.ForAuto("", "ogn_label"),
					null,
					BusOrganizationsRFields.Current.ogn_label);
			}
			set
			{
				SetField(
					GlobalState.ForAuto("", "ogn_label"),
					null,
					BusOrganizationsRFields.Current.ogn_label,
					value);
			}
		}
	
		public string ogn_name
		{
			get
			{
				return GetFieldValue<string>(
					GlobalState.ForAuto("", "ogn_name"),
					null,
					BusOrganizationsRFields.Current.ogn_name);
			}
			set
			{
				SetField(
					GlobalState.ForAuto("", "ogn_name"),
					null,
					BusOrganizationsRFields.Current.ogn_name,
					value);
			}
		}
	
		public string ogn_partition
		{
			get
			{
				return GetFieldValue<string>(
					GlobalState.ForAuto("", "ogn_partition"),
					null,
					BusOrganizationsRFields.Current.ogn_partition);
			}
			set
			{
				SetField(
					GlobalState.ForAuto("", "ogn_partition"),
					null,
					BusOrganizationsRFields.Current.ogn_partition,
					value);
			}
		}
	
		public string ogn_site
		{
			get
			{
				return GetFieldValue<string>(
					GlobalState.ForAuto("", "ogn_site"),
					null,
					BusOrganizationsRFields.Current.ogn_site);
			}
			set
			{
				SetField(
					GlobalState.ForAuto("", "ogn_site"),
					null,
					BusOrganizationsRFields.Current.ogn_site,
					value);
			}
		}
	}
}
