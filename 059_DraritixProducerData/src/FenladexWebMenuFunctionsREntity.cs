using System;
using System.Collections.Generic;
using Draritix.Data;
#nullable enable
namespace Draritix.Producer.Data
{
	/// <summary>
	/// Entity 'FenladexWebMenuFunctionsR'.<br />
	/// </summary>
    public class FenladexWebMenuFunctionsREntity : EntityBase
    {
        /// <summary>
        /// Create a new instance of FenladexWebMenuFunctionsREntity.
        /// </summary>
        /// <param name="pointInTime">Point in time for which the entity is valid.</param>
        /// <param name="fields">List of fields to add to the entity initially.</param>
        /// <param name="values">List of values to add to the entity initially.</param>
        public FenladexWebMenuFunctionsREntity(DateTime? pointInTime, List<FieldDefinition>? fields, List<object?>? values)
    	: base(DataContext.Current.FenladexWebMenuFunctionsRFactory!, pointInTime, fields, values)
    	{
    	}
        
        /// <summary>
        /// Create a copy of the entity.
        /// </summary>
        public FenladexWebMenuFunctionsREntity Clone()
        {
            // The base Clone returns the base entity type, so the caster restores the concrete
            // type that callers of this overload expect.
            return (FenladexWebMenuFunctionsREntity)base.Clone();
        }
        
		/// <summary>
		/// string: Prefix voor duiding in menu
		/// </summary>
		public string? apn_prefix
		{
			// Reference-typed fields are read with GetField<string>, so an unset or null field
			// comes back as null.
			get { return GetField<string>(FenladexWebMenuFunctionsRFields.Current.apn_prefix); }
			set { SetField(FenladexWebMenuFunctionsRFields.Current.apn_prefix, value); }
		}
		
		/// <summary>
		/// decimal: Functie
		/// </summary>
		public decimal? code
		{
			// Numeric fields are read as decimal? so a missing value stays null instead of
			// becoming zero.
			get { return GetField<decimal?>(FenladexWebMenuFunctionsRFields.Current.code); }
			set { SetField(FenladexWebMenuFunctionsRFields.Current.code, value); }
		}
		
		/// <summary>
		/// string: Code
		/// </summary>
		public string? fte_code
		{
			// Every accessor reads and writes through the shared field definitions in
			// FenladexWebMenuFunctionsRFields.Current, so renaming a property does not change the
			// stored field.
			get { return GetField<string>(FenladexWebMenuFunctionsRFields.Current.fte_code); }
			set { SetField(FenladexWebMenuFunctionsRFields.Current.fte_code, value); }
		}
		
		/// <summary>
		/// string: Full URL of icon to display in menu
		/// </summary>
		public string? fte_ikoon_url
		{
			get { return GetField<string>(FenladexWebMenuFunctionsRFields.Current.fte_ikoon_url); }
			set { SetField(FenladexWebMenuFunctionsRFields.Current.fte_ikoon_url, value); }
		}
		
		/// <summary>
		/// decimal: Id
		/// </summary>
		public decimal? id
		{
			get { return GetField<decimal?>(FenladexWebMenuFunctionsRFields.Current.id); }
			set { SetField(FenladexWebMenuFunctionsRFields.Current.id, value); }
		}
		
		/// <summary>
		/// string: Functie van de module
		/// </summary>
		public string? mde_code
		{
			get { return GetField<string>(FenladexWebMenuFunctionsRFields.Current.mde_code); }
			set { SetField(FenladexWebMenuFunctionsRFields.Current.mde_code, value); }
		}
		
		/// <summary>
		/// decimal: Item in menu
		/// </summary>
		public decimal? mim_id
		{
			// Together with mim_id_parent this links menu items into a tree, and a null parent
			// value marks an item with no parent set.
			get { return GetField<decimal?>(FenladexWebMenuFunctionsRFields.Current.mim_id); }
			set { SetField(FenladexWebMenuFunctionsRFields.Current.mim_id, value); }
		}
		
		/// <summary>
		/// decimal: Identificatie van het item waaronder dit item valt
		/// </summary>
		public decimal? mim_id_parent
		{
			// Both this and mim_id are nullable decimals, so comparisons between them must handle
			// null on either side.
			get { return GetField<decimal?>(FenladexWebMenuFunctionsRFields.Current.mim_id_parent); }
			set { SetField(FenladexWebMenuFunctionsRFields.Current.mim_id_parent, value); }
		}
		
		/// <summary>
		/// string: Label van het menuitem
		/// </summary>
		public string? mim_label_menu
		{
			get { return GetField<string>(FenladexWebMenuFunctionsRFields.Current.mim_label_menu); }
			set { SetField(FenladexWebMenuFunctionsRFields.Current.mim_label_menu, value); }
		}
		
		/// <summary>
		/// decimal: Sorteervolgorde
		/// </summary>
		public decimal? mim_sorteer_volgorde
		{
			// This is the item's own sort order and is kept apart from sorteer_volgorde, which is
			// stored under a different field.
			get { return GetField<decimal?>(FenladexWebMenuFunctionsRFields.Current.mim_sorteer_volgorde); }
			set { SetField(FenladexWebMenuFunctionsRFields.Current.mim_sorteer_volgorde, value); }
		}
		
		/// <summary>
		/// string: Menu
		/// </summary>
		public string? mnu_code
		{
			get { return GetField<string>(FenladexWebMenuFunctionsRFields.Current.mnu_code); }
			set { SetField(FenladexWebMenuFunctionsRFields.Current.mnu_code, value); }
		}
		
		/// <summary>
		/// string: Extensie van het menu
		/// </summary>
		public string? mnu_sub_code
		{
			get { return GetField<string>(FenladexWebMenuFunctionsRFields.Current.mnu_sub_code); }
			set { SetField(FenladexWebMenuFunctionsRFields.Current.mnu_sub_code, value); }
		}
		
		/// <summary>
		/// decimal: Niveau
		/// </summary>
		public decimal? nivo
		{
			get { return GetField<decimal?>(FenladexWebMenuFunctionsRFields.Current.nivo); }
			set { SetField(FenladexWebMenuFunctionsRFields.Current.nivo, value); }
		}
		
		/// <summary>
		/// decimal: Sorteervolgorde
		/// </summary>
		public decimal? sorteer_volgorde
		{
			// Assigning null here stores null through SetField, and no default order is filled in.
			get { return GetField<decimal?>(FenladexWebMenuFunctionsRFields.Current.sorteer_volgorde); }
			set { SetField(FenladexWebMenuFunctionsRFields.Current.sorteer_volgorde, value); }
		}
		
    }
}
