using System;
using System.Collections.Generic;
using Draritix.Data;
#nullable enable
namespace Draritix.Producer.Data
{
	/// <summary>
	/// Entity 'FenladexWebRelationsR'.<br />
	/// </summary>
    public class FenladexWebRelationsREntity : EntityBase
    {
        /// <summary>
        /// Create a new instance of FenladexWebRelationsREntity.
        /// </summary>
        /// <param name="pointInTime">Point in time for which the entity is valid.</param>
        /// <param name="fields">List of fields to add to the entity initially.</param>
        /// <param name="values">List of values to add to the entity initially.</param>
        public FenladexWebRelationsREntity(DateTime? pointInTime, List<FieldDefinition>? fields, List<object?>? values)
    	: base(DataContext.Current.FenladexWebRelationsRFactory!, pointInTime, fields, values)
    	{
    	}
        
        /// <summary>
        /// Create a copy of the entity.
        /// </summary>
        public FenladexWebRelationsREntity Clone()
        {
            // The caster restores the concrete type after the base copy, so callers can keep using
            // the typed properties on the clone.
            return (FenladexWebRelationsREntity)base.Clone();
        }
        
		/// <summary>
		/// string: Vanuit ApplicatieProcesnaam Code
		/// </summary>
		public string? apn_from_code
		{
			// The from and to fields come in matching pairs, and swapping a pair reverses the
			// relation between the two ends.
			get { return GetField<string>(FenladexWebRelationsRFields.Current.apn_from_code); }
			set { SetField(FenladexWebRelationsRFields.Current.apn_from_code, value); }
		}
		
		/// <summary>
		/// string: Vanuit Prefix voor duiding in menu
		/// </summary>
		public string? apn_from_prefix
		{
			get { return GetField<string>(FenladexWebRelationsRFields.Current.apn_from_prefix); }
			set { SetField(FenladexWebRelationsRFields.Current.apn_from_prefix, value); }
		}
		
		/// <summary>
		/// string: Naar ApplicatieProcesnaam Code
		/// </summary>
		public string? apn_to_code
		{
			get { return GetField<string>(FenladexWebRelationsRFields.Current.apn_to_code); }
			set { SetField(FenladexWebRelationsRFields.Current.apn_to_code, value); }
		}
		
		/// <summary>
		/// string: Naar Prefix voor duiding in menu
		/// </summary>
		public string? apn_to_prefix
		{
			get { return GetField<string>(FenladexWebRelationsRFields.Current.apn_to_prefix); }
			set { SetField(FenladexWebRelationsRFields.Current.apn_to_prefix, value); }
		}
		
		/// <summary>
		/// decimal: Functie
		/// </summary>
		public decimal? code
		{
			// In this record code is a decimal, while the view and process codes are strings.
			get { return GetField<decimal?>(FenladexWebRelationsRFields.Current.code); }
			set { SetField(FenladexWebRelationsRFields.Current.code, value); }
		}
		
		/// <summary>
		/// decimal: Id
		/// </summary>
		public decimal? id
		{
			get { return GetField<decimal?>(FenladexWebRelationsRFields.Current.id); }
			set { SetField(FenladexWebRelationsRFields.Current.id, value); }
		}
		
		/// <summary>
		/// string: Naam aan vanuit-kant
		/// </summary>
		public string? rct_from_role_label
		{
			// Each role label belongs to one end of the relation and should be read together with
			// the matching from or to fields.
			get { return GetField<string>(FenladexWebRelationsRFields.Current.rct_from_role_label); }
			set { SetField(FenladexWebRelationsRFields.Current.rct_from_role_label, value); }
		}
		
		/// <summary>
		/// string: Naam aan naar-kant
		/// </summary>
		public string? rct_to_role_label
		{
			get { return GetField<string>(FenladexWebRelationsRFields.Current.rct_to_role_label); }
			set { SetField(FenladexWebRelationsRFields.Current.rct_to_role_label, value); }
		}
		
		/// <summary>
		/// string: Naam
		/// </summary>
		public string? vcn_from_name
		{
			get { return GetField<string>(FenladexWebRelationsRFields.Current.vcn_from_name); }
			set { SetField(FenladexWebRelationsRFields.Current.vcn_from_name, value); }
		}
		
		/// <summary>
		/// string: Naam
		/// </summary>
		public string? vcn_to_name
		{
			get { return GetField<string>(FenladexWebRelationsRFields.Current.vcn_to_name); }
			set { SetField(FenladexWebRelationsRFields.Current.vcn_to_name, value); }
		}
		
		/// <summary>
		/// string: Vanuit ViewCollectionName Code
		/// </summary>
		public string? viw_from_code
		{
			// The view codes name the two views that this relation connects.
			get { return GetField<string>(FenladexWebRelationsRFields.Current.viw_from_code); }
			set { SetField(FenladexWebRelationsRFields.Current.viw_from_code, value); }
		}
		
		/// <summary>
		/// string: Naar ViewCollectionName Code
		/// </summary>
		public string? viw_to_code
		{
			get { return GetField<string>(FenladexWebRelationsRFields.Current.viw_to_code); }
			set { SetField(FenladexWebRelationsRFields.Current.viw_to_code, value); }
		}
		
		/// <summary>
		/// string: Richting van linken
		/// </summary>
		public string? vrn_direction
		{
			// The direction is stored as free text, and no set of allowed values is enforced by
			// this accessor.
			get { return GetField<string>(FenladexWebRelationsRFields.Current.vrn_direction); }
			set { SetField(FenladexWebRelationsRFields.Current.vrn_direction, value); }
		}
		
		/// <summary>
		/// decimal: Sorteervolgorde
		/// </summary>
		public decimal? vrn_sorting_order
		{
			// The sort order is a nullable decimal, so rows without a value need a rule when they
			// are ordered.
			get { return GetField<decimal?>(FenladexWebRelationsRFields.Current.vrn_sorting_order); }
			set { SetField(FenladexWebRelationsRFields.Current.vrn_sorting_order, value); }
		}
		
    }
}
