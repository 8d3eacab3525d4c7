/*
 * Maps the fields of a BusPersonsR entity onto typed properties, keeping no state of its own
 * beyond what EntityBase holds. Construction fetches BusPersonsRFactory from DataContext.Current,
 * which ties the instance to whichever context is current at that moment. Reads use GetFieldValue
 * and writes use SetField. Both take a GlobalState.ForAuto key made from the field name, a null
 * argument and the corresponding BusPersonsRFields.Current definition. Unlike the other entities
 * here, this type carries two nullable date fields and splits the name into first and last name
 * fields.
 */
using Draritix.Basics;
using Draritix.Data;
using System;

namespace Draritix.Business.Data
{
	public class BusPersonsREntity : EntityBase
	{
		/// <summary>
		/// Passing null for all three optional arguments yields an entity whose initial field set
		/// is chosen by EntityBase.
		/// </summary>
		public BusPersonsREntity() : base(
			DataContext.Current.BusPersonsRFactory,
			pointInTime: null,
			fields: null,
			values: null)
		{
		}

		/// <summary>
		/// Used when the caller already has field definitions and values; both lists, and the point
		/// in time, go to the base constructor untouched.
		/// </summary>
		public BusPersonsREntity(
			DateTime? pointInTime,
			System.Collections.Generic.List<FieldDefinition> fields,
			System.Collections.Generic.List<object> values) : base(
			DataContext.Current.BusPersonsRFactory,
			pointInTime,
			fields,
			values)
		{
		}

		/// <summary>
		/// Hides rather than overrides EntityBase.Clone. Code that holds the object as EntityBase
		/// gets the base result, not this typed one. A copy of any other runtime type makes the
		/// cast throw InvalidCastException.
		/// </summary>
		public new BusPersonsREntity Clone()
		{
			return (BusPersonsREntity)base.Clone();
		}

		/// <summary>
		/// The code property and any psn_ property never share a field definition; each reads and
		/// writes only its own BusPersonsRFields.Current member.
		/// </summary>
		public string code
		{
			get
			{
				return GetFieldValue<string>(
					GlobalState.ForAuto("", "code"),
					null,
					BusPersonsRFields.Current.code);
			}
			set
			{
				SetField(
					GlobalState.ForAuto("", "code"),
					null,
					BusPersonsRFields.Current.code,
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
					BusPersonsRFields.Current.id);
			}
			set
			{
				SetField(
					GlobalState.ForAuto("", "id"),
					null,
					BusPersonsRFields.Current.id,
					value);
			}
		}
	
		/// <summary>
		/// Both date properties use DateTime?, so a birth date or creation date can be read back as
		/// null and cleared by assigning null.
		/// </summary>
		public DateTime? psn_date_birth
		{
			get
			{
				return GetFieldValue<DateTime?>(
					GlobalState.ForAuto("", "psn_date_birth"),
					null,
					BusPersonsRFields.Current.psn_date_birth);
			}
			set
			{
				SetField(
					GlobalState.ForAuto("", "psn_date_birth"),
					null,
					BusPersonsRFields.Current.psn_date_birth,
					value);
			}
		}
	
		public DateTime? psn_date_created
		{
			get
			{
				return GetFieldValue<DateTime?>(
					GlobalState.ForAuto("", "psn_date_created"),
					null,
					BusPersonsRFields.Current.psn_date_created);
			}
			set
			{
				SetField(
					GlobalState.ForAuto("", "psn_date_created"),
					null,
					BusPersonsRFields.Current.psn_date_created,
					value);
			}
		}
	
		/// <summary>
		/// The first-name and last-name properties are independent fields, and neither getter
		/// combines them. psn_label is a separate stored value, not derived from the two name
		/// fields.
		/// </summary>
		public string psn_first_name
		{
			get
			{
				return GetFieldValue<string>(
					GlobalState.ForAuto("", "psn_first_name"),
					null,
					BusPersonsRFields.Current.psn_first_name);
			}
			// Like every setter in this class, this one performs no trimming or validation before
			// handing the value to SetField.
			set
			{
				SetField(
					GlobalState.ForAuto("", "psn_first_name"),
					null,
					BusPersonsRFields.Current.psn_first_name,
					value);
			}
		}
	
		public string psn_label
		{
			get
			{
				return GetFieldValue<string>(
					GlobalState.ForAuto("", "psn_label"),
					null,
					BusPersonsRFields.Current.psn_label);
			}
			set
			{
				SetField(
					GlobalState.ForAuto("", "psn_label"),
					null,
					BusPersonsRFields.Current.psn_label,
					value);
			}
		}
	
		public string psn_last_name
		{
			get
			{
				return GetFieldValue<string>(
					GlobalState.ForAuto("", "psn_last_name"),
					null,
					BusPersonsRFields.Current.psn_last_name);
			}
			set
			{
				SetField(
					GlobalState.ForAuto("", "psn_last_name"),
					null,
					BusPersonsRFields.Current.psn_last_name,
					value);
			}
		}
	
		public string psn_partition
		{
			get
			{
				return GetFieldValue<string>(
					GlobalState.ForAuto("", "psn_partition"),
					null,
					BusPersonsRFields.Current.psn_partition);
			}
			set
			{
				SetField(
					GlobalState.ForAuto("", "psn_partition"),
					null,
					BusPersonsRFields.Current.psn_partition,
					value);
			}
		}
	
		public string psn_site
		{
			get
			{
				return GetFieldValue<string>(
					GlobalState.ForAuto("", "psn_site"),
					null,
					BusPersonsRFields.Current.psn_site);
			}
			set
			{
				SetField(
					GlobalState.ForAuto("", "psn_site"),
					null,
					BusPersonsRFields.Current.psn_site,
					value);
			}
		}
	}
}
