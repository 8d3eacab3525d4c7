using System;
using System.Collections.Generic;
using Draritix.Data;
#nullable enable
namespace Draritix.Producer.Data
{
	/// <summary>
	/// Entity 'FenladexWebMyFunctionsR'.<br />
	/// </summary>
    public class FenladexWebMyFunctionsREntity : EntityBase
    {
        /// <summary>
        /// Create a new instance of FenladexWebMyFunctionsREntity.
        /// </summary>
        /// <param name="pointInTime">Point in time for which the entity is valid.</param>
        /// <param name="fields">List of fields to add to the entity initially.</param>
        /// <param name="values">List of values to add to the entity initially.</param>
        public FenladexWebMyFunctionsREntity(DateTime? pointInTime, List<FieldDefinition>? fields, List<object?>? values)
    	: base(DataContext.Current.FenladexWebMyFunctionsRFactory!, pointInTime, fields, values)
    	{
    	}
        
        /// <summary>
        /// Create a copy of the entity.
        /// </summary>
        public FenladexWebMyFunctionsREntity Clone()
        {
            // The caster turns the untyped result of base.Clone back into this entity type, so the
            // copy keeps the typed accessors.
            return (FenladexWebMyFunctionsREntity)base.Clone();
        }
        
		/// <summary>
		/// string: Code
		/// </summary>
		public string? code
		{
			// Here code is a string, unlike several sibling records in this namespace where the
			// field named code holds a decimal.
			get { return GetField<string>(FenladexWebMyFunctionsRFields.Current.code); }
			set { SetField(FenladexWebMyFunctionsRFields.Current.code, value); }
		}
		
		/// <summary>
		/// decimal: Id
		/// </summary>
		public decimal? id
		{
			get { return GetField<decimal?>(FenladexWebMyFunctionsRFields.Current.id); }
			set { SetField(FenladexWebMyFunctionsRFields.Current.id, value); }
		}
		
		/// <summary>
		/// string: Functie van de module
		/// </summary>
		public string? mde_code
		{
			get { return GetField<string>(FenladexWebMyFunctionsRFields.Current.mde_code); }
			set { SetField(FenladexWebMyFunctionsRFields.Current.mde_code, value); }
		}
		
		/// <summary>
		/// string: Omschrijving
		/// </summary>
		public string? mde_description
		{
			get { return GetField<string>(FenladexWebMyFunctionsRFields.Current.mde_description); }
			set { SetField(FenladexWebMyFunctionsRFields.Current.mde_description, value); }
		}
		
		/// <summary>
		/// string: Omschrijving (i18n)
		/// </summary>
		public string? mde_description_i18n
		{
			// This field is stored separately from mde_description, and setting one leaves the
			// other unchanged.
			get { return GetField<string>(FenladexWebMyFunctionsRFields.Current.mde_description_i18n); }
			set { SetField(FenladexWebMyFunctionsRFields.Current.mde_description_i18n, value); }
		}
		
		/// <summary>
		/// bool: Zijn data aanpassingen toegestaan?
		/// </summary>
		public bool? rme_changes_allowed_flag
		{
			// The flag is a nullable bool, so null is a third state next to true and false, and
			// callers must decide how to treat it.
			get { return GetField<bool?>(FenladexWebMyFunctionsRFields.Current.rme_changes_allowed_flag); }
			set { SetField(FenladexWebMyFunctionsRFields.Current.rme_changes_allowed_flag, value); }
		}
		
    }
}
