using Draritix.Data;
namespace Draritix.Producer.Data
{
	/// <summary>
	/// Relations from role-function rows to the function and role they refer to, each keyed by a
	/// single code field.
	/// </summary>
	public class FenladexRoleFunctionsVRelations : RelationCollection
	{
		private static FenladexRoleFunctionsVRelations current;
		private FenladexRoleFunctionsVRelations()
		{
			// Joins ftn_code to ftn_code on FenladexFunctionsV; the key string here is also what
			// RfnFromFenladexFunctionsVUsingFtnId looks up.
			this.AddSafe("FenladexFunctionsVUsingFtnId", new EntityRelation("FenladexFunctionsVUsingFtnId", true, DataContext.Current.FenladexRoleFunctionsVFactory, new EntityField[] { FenladexRoleFunctionsVFields.Current.ftn_code }, "FenladexFunctionsV.code", DataContext.Current.FenladexFunctionsVFactory, new EntityField[] { FenladexFunctionsVFields.Current.ftn_code }, "FenladexRoleFunctionsV"));
			// Joins rle_code to rle_code on FenladexRolesV; FenladexRolesVRelations declares a matching
			// relation in the other direction.
			this.AddSafe("FenladexRolesVUsingRleId", new EntityRelation("FenladexRolesVUsingRleId", true, DataContext.Current.FenladexRoleFunctionsVFactory, new EntityField[] { FenladexRoleFunctionsVFields.Current.rle_code }, "FenladexRolesV", DataContext.Current.FenladexRolesVFactory, new EntityField[] { FenladexRolesVFields.Current.rle_code }, "FenladexRoleFunctionsV"));
		}
		 ///  <summary>
		 ///  Retrieves the singleton instance of this relations class.
		 ///  </summary>
		public static FenladexRoleFunctionsVRelations Current
		{
			get
			{
				// Unsynchronised lazy creation; the constructor needs DataContext.Current to be
				// available.
				if (current == null)
				{
					current = new FenladexRoleFunctionsVRelations();
				}
				return current;
			}
		}
		
		/// <summary>
		/// The 'FenladexFunctionsVUsingFtnId' relation object.
		/// </summary>
		#pragma warning disable 419
		/// <seealso cref="System.ComponentModel.BrowsableAttribute" />
		#pragma warning restore 419
		[System.ComponentModel.Browsable(false)]
		public EntityRelation RfnFromFenladexFunctionsVUsingFtnId
		{
			get 
			{ 
				return this["FenladexFunctionsVUsingFtnId"]; 
			}
		}
		
		/// <summary>
		/// The 'FenladexRolesVUsingRleId' relation object.
		/// </summary>
		#pragma warning disable 419
		/// <seealso cref="System.ComponentModel.BrowsableAttribute" />
		#pragma warning restore 419
		[System.ComponentModel.Browsable(false)]
		public EntityRelation RfnFromFenladexRolesVUsingRleId
		{
			get 
			{ 
				return this["FenladexRolesVUsingRleId"]; 
			}
		}
	}
}
