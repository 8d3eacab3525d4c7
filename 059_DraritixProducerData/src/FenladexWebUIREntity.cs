using System;
using System.Collections.Generic;
using Draritix.Data;
#nullable enable
namespace Draritix.Producer.Data
{
	/// <summary>
	/// Entity 'FenladexWebUiR'.<br />
	/// </summary>
    public class FenladexWebUiREntity : EntityBase
    {
        /// <summary>
        /// Create a new instance of FenladexWebUiREntity.
        /// </summary>
        /// <param name="pointInTime">Point in time for which the entity is valid.</param>
        /// <param name="fields">List of fields to add to the entity initially.</param>
        /// <param name="values">List of values to add to the entity initially.</param>
        public FenladexWebUiREntity(DateTime? pointInTime, List<FieldDefinition>? fields, List<object?>? values)
    	: base(DataContext.Current.FenladexWebUiRFactory!, pointInTime, fields, values)
    	{
    	}
        
        /// <summary>
        /// Create a copy of the entity.
        /// </summary>
        public FenladexWebUiREntity Clone()
        {
            // The caster restores the concrete type after the base copy returns the base entity
            // type.
            return (FenladexWebUiREntity)base.Clone();
        }
        
		/// <summary>
		/// string: Code
		/// </summary>
		public string? apn_code
		{
			get { return GetField<string>(FenladexWebUiRFields.Current.apn_code); }
			set { SetField(FenladexWebUiRFields.Current.apn_code, value); }
		}
		
		/// <summary>
		/// string: Naam
		/// </summary>
		public string? apn_name
		{
			get { return GetField<string>(FenladexWebUiRFields.Current.apn_name); }
			set { SetField(FenladexWebUiRFields.Current.apn_name, value); }
		}
		
		/// <summary>
		/// string: Prefix voor duiding in menu
		/// </summary>
		public string? apn_prefix
		{
			get { return GetField<string>(FenladexWebUiRFields.Current.apn_prefix); }
			set { SetField(FenladexWebUiRFields.Current.apn_prefix, value); }
		}
		
		/// <summary>
		/// decimal: Code
		/// </summary>
		public decimal? code
		{
			// In this record code is a decimal, while apn_code holds the string code.
			get { return GetField<decimal?>(FenladexWebUiRFields.Current.code); }
			set { SetField(FenladexWebUiRFields.Current.code, value); }
		}
		
		/// <summary>
		/// decimal: Id
		/// </summary>
		public decimal? id
		{
			get { return GetField<decimal?>(FenladexWebUiRFields.Current.id); }
			set { SetField(FenladexWebUiRFields.Current.id, value); }
		}
		
		/// <summary>
		/// string: Functie van de module
		/// </summary>
		public string? mde_code
		{
			get { return GetField<string>(FenladexWebUiRFields.Current.mde_code); }
			set { SetField(FenladexWebUiRFields.Current.mde_code, value); }
		}
		
		/// <summary>
		/// string: Omschrijving (i18n)
		/// </summary>
		public string? mde_description_i18n
		{
			get { return GetField<string>(FenladexWebUiRFields.Current.mde_description_i18n); }
			set { SetField(FenladexWebUiRFields.Current.mde_description_i18n, value); }
		}
		
		/// <summary>
		/// decimal: Module
		/// </summary>
		public decimal? mde_id
		{
			// Both mde_id and mde_code identify the module, so a change to one should be matched
			// by the other.
			get { return GetField<decimal?>(FenladexWebUiRFields.Current.mde_id); }
			set { SetField(FenladexWebUiRFields.Current.mde_id, value); }
		}
		
		/// <summary>
		/// bool: Vlag voor DELETE uitvoeren toegestaan
		/// </summary>
		public bool? mve_delete_flag
		{
			// Each access right is a separate nullable flag, and null is a third state that the
			// caller must map to allow or deny.
			get { return GetField<bool?>(FenladexWebUiRFields.Current.mve_delete_flag); }
			set { SetField(FenladexWebUiRFields.Current.mve_delete_flag, value); }
		}
		
		/// <summary>
		/// bool: Vlag voor INSERT uitvoeren toegestaan
		/// </summary>
		public bool? mve_insert_flag
		{
			get { return GetField<bool?>(FenladexWebUiRFields.Current.mve_insert_flag); }
			set { SetField(FenladexWebUiRFields.Current.mve_insert_flag, value); }
		}
		
		/// <summary>
		/// bool: Vlag voor SELECT uitvoeren toegestaan
		/// </summary>
		public bool? mve_select_flag
		{
			// The select, insert, update and delete flags are independent, so one being true says
			// nothing about the others.
			get { return GetField<bool?>(FenladexWebUiRFields.Current.mve_select_flag); }
			set { SetField(FenladexWebUiRFields.Current.mve_select_flag, value); }
		}
		
		/// <summary>
		/// bool: Vlag voor UPDATE uitvoeren toegestaan
		/// </summary>
		public bool? mve_update_flag
		{
			get { return GetField<bool?>(FenladexWebUiRFields.Current.mve_update_flag); }
			set { SetField(FenladexWebUiRFields.Current.mve_update_flag, value); }
		}
		
		/// <summary>
		/// string: Identitiy van View
		/// </summary>
		public string? viw_c_identity
		{
			// The identity and the natural key of the view are stored as two separate string
			// fields.
			get { return GetField<string>(FenladexWebUiRFields.Current.viw_c_identity); }
			set { SetField(FenladexWebUiRFields.Current.viw_c_identity, value); }
		}
		
		/// <summary>
		/// string: NK van de View
		/// </summary>
		public string? viw_c_nk
		{
			get { return GetField<string>(FenladexWebUiRFields.Current.viw_c_nk); }
			set { SetField(FenladexWebUiRFields.Current.viw_c_nk, value); }
		}
		
		/// <summary>
		/// string: View in ViewCollection
		/// </summary>
		public string? viw_code
		{
			// The viw_code value identifies the view within its collection, and viw_name holds the
			// label shown on the presentation layer.
			get { return GetField<string>(FenladexWebUiRFields.Current.viw_code); }
			set { SetField(FenladexWebUiRFields.Current.viw_code, value); }
		}
		
		/// <summary>
		/// string: Naam op presentatielaag
		/// </summary>
		public string? viw_name
		{
			get { return GetField<string>(FenladexWebUiRFields.Current.viw_name); }
			set { SetField(FenladexWebUiRFields.Current.viw_name, value); }
		}
		
    }
}
