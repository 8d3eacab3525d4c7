/*
 * Registers a single relation from FenladexServerPagesV to FenladexApplicationsV, joining apn_code
 * on both sides, in a collection created on the first read of Current.
 * SpeFromFenladexApplicationsVUsingApnId reads it back by its key string.
 */
using Draritix.Data;
namespace Draritix.Producer.Data
{
	public class FenladexServerPagesVRelations : RelationCollection
	{
		private static FenladexServerPagesVRelations current;
		private FenladexServerPagesVRelations()
		{
			// The key passed to AddSafe and the name given to EntityRelation are the same string,
			// which is also the string the accessor below looks up.
			this.AddSafe("SpeFromFenladexApplicationsVUsingApnId", new EntityRelation("SpeFromFenladexApplicationsVUsingApnId", true, DataContext.Current.FenladexServerPagesVFactory, new EntityField[] { FenladexServerPagesVFields.Current.apn_code }, "FenladexApplicationsV.code", DataContext.Current.FenladexApplicationsVFactory, new EntityField[] { FenladexApplicationsVFields.Current.apn_code }, "FenladexServerPagesV"));
		}
		 ///  <summary>
		 ///  Retrieves the singleton instance of this relations class.
		 ///  </summary>
		public static FenladexServerPagesVRelations Current
		{
			get
			{
				if (current == null)
				{
					current = new FenladexServerPagesVRelations();
				}
				return current;
			}
		}
		
		/// <summary>
		/// The 'SpeFromFenladexApplicationsVUsingApnId' relation object.
		/// </summary>
		#pragma warning disable 419
		/// <seealso cref="System.ComponentModel.BrowsableAttribute" />
		#pragma warning restore 419
		[System.ComponentModel.Browsable(false)]
		public EntityRelation SpeFromFenladexApplicationsVUsingApnId
		{
			get 
			{ 
				return this["SpeFromFenladexApplicationsVUsingApnId"]; 
			}
		}
	}
}
