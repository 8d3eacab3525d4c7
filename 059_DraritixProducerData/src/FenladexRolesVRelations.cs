using Draritix.Data;
namespace Draritix.Producer.Data
{
	/// <summary>
	/// Relations from a role to the rows that refer to it; the factories are passed in
	/// child-then-role order.
	/// </summary>
	public class FenladexRolesVRelations : RelationCollection
	{
		private static FenladexRolesVRelations current;
		private FenladexRolesVRelations()
		{
			// Same fields as RfnFromFenladexRolesVUsingRleId in FenladexRoleFunctionsVRelations,
			// registered here under a separate key in this collection.
			this.AddSafe("RleToFenladexRoleFunctionsVUsingRleId", new EntityRelation("RleToFenladexRoleFunctionsVUsingRleId", true, DataContext.Current.FenladexRoleFunctionsVFactory, new EntityField[] { FenladexRoleFunctionsVFields.Current.rle_code }, "FenladexRoleFunctionsV", DataContext.Current.FenladexRolesVFactory, new EntityField[] { FenladexRolesVFields.Current.rle_code }, "FenladexRolesV"));
			// Links user-role rows to roles through rle_code; FenladexUserRolesV is only referenced
			// here and has no accessor in the other classes shown.
			this.AddSafe("RleToFenladexUserRolesVUsingRleId", new EntityRelation("RleToFenladexUserRolesVUsingRleId", true, DataContext.Current.FenladexUserRolesVFactory, new EntityField[] { FenladexUserRolesVFields.Current.rle_code }, "FenladexUserRolesV.rle_code", DataContext.Current.FenladexRolesVFactory, new EntityField[] { FenladexRolesVFields.Current.rle_code }, "FenladexRolesV"));
		}
		 ///  <summary>
		 ///  Retrieves the singleton instance of this relations class.
		 ///  </summary>
		public static FenladexRolesVRelations Current
		{
			get
			{
				// Unsynchronised lazy creation; the constructor needs DataContext.Current to be
				// available.
				if (current == null)
				{
					current = new FenladexRolesVRelations();
				}
				return current;
			}
		}
		
		/// <summary>
		/// The 'RleToFenladexRoleFunctionsVUsingRleId' relation object.
		/// </summary>
		#pragma warning disable 419
		/// <seealso cref="System.ComponentModel.BrowsableAttribute" />
		#pragma warning restore 419
		[System.ComponentModel.Browsable(false)]
		public EntityRelation RleToFenladexRoleFunctionsVUsingRleId
		{
			get 
			{ 
				return this["RleToFenladexRoleFunctionsVUsingRleId"]; 
			}
		}
		
		/// <summary>
		/// The 'RleToFenladexUserRolesVUsingRleId' relation object.
		/// </summary>
		#pragma warning disable 419
		/// <seealso cref="System.ComponentModel.BrowsableAttribute" />
		#pragma warning restore 419
		[System.ComponentModel.Browsable(false)]
		public EntityRelation RleToFenladexUserRolesVUsingRleId
		{
			get 
			{ 
				return this["RleToFenladexUserRolesVUsingRleId"]; 
			}
		}
	}
}
