/*
 * Registers one relation from FenladexSettingsV to FenladexLanguagesV on lge_code in a collection
 * built on the first read of Current. The accessor below returns that relation by its key.
 */
using Draritix.Data;
namespace Draritix.Producer.Data
{
	public class FenladexSettingsVRelations : RelationCollection
	{
		private static FenladexSettingsVRelations current;
		private FenladexSettingsVRelations()
		{
			// Single-field join: a setting's lge_code is matched with lge_code on
			// FenladexLanguagesV. Renaming this key also requires changing the string in
			// StgFromFenladexLanguagesVUsingLgeId.
			this.AddSafe("StgFromFenladexLanguagesVUsingLgeId", new EntityRelation("StgFromFenladexLanguagesVUsingLgeId", true, DataContext.Current.FenladexSettingsVFactory, new EntityField[] { FenladexSettingsVFields.Current.lge_code }, "FenladexLanguagesV.code", DataContext.Current.FenladexLanguagesVFactory, new EntityField[] { FenladexLanguagesVFields.Current.lge_code }, "FenladexSettingsV"));
		}
		 ///  <summary>
		 ///  Retrieves the singleton instance of this relations class.
		 ///  </summary>
		public static FenladexSettingsVRelations Current
		{
			get
			{
				if (current == null)
				{
					current = new FenladexSettingsVRelations();
				}
				return current;
			}
		}
		
		/// <summary>
		/// The 'StgFromFenladexLanguagesVUsingLgeId' relation object.
		/// </summary>
		#pragma warning disable 419
		/// <seealso cref="System.ComponentModel.BrowsableAttribute" />
		#pragma warning restore 419
		[System.ComponentModel.Browsable(false)]
		public EntityRelation StgFromFenladexLanguagesVUsingLgeId
		{
			get 
			{ 
				return this["StgFromFenladexLanguagesVUsingLgeId"]; 
			}
		}
	}
}
