/*
 * Builds one shared collection of the relations that lead from FenladexRefConstraintsV rows: one
 * to FenladexLovDeleteRuleR, and two to FenladexTableColumnsV for the "from" and "to" columns of a
 * constraint. The private constructor registers each relation under a string key, and each
 * read-only property fetches it back by that same key, so a key and its accessor must change
 * together.
 */
using Draritix.Data;
namespace Draritix.Producer.Data
{
	/// <summary>
	/// Holds the relations that start from FenladexRefConstraintsV rows, each registered under a
	/// string key that the accessor properties below look up.
	/// </summary>
	public class FenladexRefConstraintsVRelations : RelationCollection
	{
		private static FenladexRefConstraintsVRelations current;
		private FenladexRefConstraintsVRelations()
		{
			// Single-field join: the constraint's rct_on_delete_ind is matched against the code
			// field of FenladexLovDeleteRuleR.
			this.AddSafe("FenladexLovDeleteRuleRUsingRctOnDeleteInd", new EntityRelation("FenladexLovDeleteRuleRUsingRctOnDeleteInd", true, DataContext.Current.FenladexRefConstraintsVFactory, new EntityField[] { FenladexRefConstraintsVFields.Current.rct_on_delete_ind }, "FenladexLovDeleteRuleR.code", DataContext.Current.FenladexLovDeleteRuleRFactory, new EntityField[] { FenladexLovDeleteRuleRFields.Current.code }, "FenladexRefConstraintsV"));
			// Composite join on apn_from_code, tbe_from_code and tcn_from_name against apn_code,
			// tbe_code and tcn_name. Both arrays list the parts in the same order, so reordering
			// only one side would pair the wrong fields.
			this.AddSafe("FenladexTableColumnsVUsingTcnFromId", new EntityRelation("FenladexTableColumnsVUsingTcnFromId", true, DataContext.Current.FenladexRefConstraintsVFactory, new EntityField[] { FenladexRefConstraintsVFields.Current.apn_from_code, FenladexRefConstraintsVFields.Current.tbe_from_code, FenladexRefConstraintsVFields.Current.tcn_from_name }, "FenladexTableColumnsV.id", DataContext.Current.FenladexTableColumnsVFactory, new EntityField[] { FenladexTableColumnsVFields.Current.apn_code, FenladexTableColumnsVFields.Current.tbe_code, FenladexTableColumnsVFields.Current.tcn_name }, "FenladexRefConstraintsV"));
			// Same target fields as the relation above but drawn from the "to" fields, so one
			// constraint row can reach two different column rows.
			this.AddSafe("FenladexTableColumnsVUsingTcnToId", new EntityRelation("FenladexTableColumnsVUsingTcnToId", true, DataContext.Current.FenladexRefConstraintsVFactory, new EntityField[] { FenladexRefConstraintsVFields.Current.apn_to_code, FenladexRefConstraintsVFields.Current.tbe_to_code, FenladexRefConstraintsVFields.Current.tcn_to_name }, "FenladexTableColumnsV.id", DataContext.Current.FenladexTableColumnsVFactory, new EntityField[] { FenladexTableColumnsVFields.Current.apn_code, FenladexTableColumnsVFields.Current.tbe_code, FenladexTableColumnsVFields.Current.tcn_name }, "FenladexRefConstraintsV"));
		}
		 ///  <summary>
		 ///  Retrieves the singleton instance of this relations class.
		 ///  </summary>
		public static FenladexRefConstraintsVRelations Current
		{
			get
			{
				// Creating the instance runs the constructor, which reads factories and field
				// singletons through DataContext.Current, so those must be available on first
				// access.
				if (current == null)
				{
					current = new FenladexRefConstraintsVRelations();
				}
				return current;
			}
		}
		
		/// <summary>
		/// The 'FenladexLovDeleteRuleRUsingRctOnDeleteInd' relation object.
		/// </summary>
		#pragma warning disable 419
		/// <seealso cref="System.ComponentModel.BrowsableAttribute" />
		#pragma warning restore 419
		[System.ComponentModel.Browsable(false)]
		public EntityRelation RctFromFenladexLovDeleteRuleRUsingRctOnDeleteInd
		{
			get 
			{ 
				// This key must match the one passed to AddSafe in the constructor exactly.
				return this["FenladexLovDeleteRuleRUsingRctOnDeleteInd"]; 
			}
		}
		
		/// <summary>
		/// The 'FenladexTableColumnsVUsingTcnFromId' relation object.
		/// </summary>
		#pragma warning disable 419
		/// <seealso cref="System.ComponentModel.BrowsableAttribute" />
		#pragma warning restore 419
		[System.ComponentModel.Browsable(false)]
		public EntityRelation RctFromFenladexTableColumnsVUsingTcnFromId
		{
			get 
			{ 
				return this["FenladexTableColumnsVUsingTcnFromId"]; 
			}
		}
		
		/// <summary>
		/// The 'FenladexTableColumnsVUsingTcnToId' relation object.
		/// </summary>
		#pragma warning disable 419
		/// <seealso cref="System.ComponentModel.BrowsableAttribute" />
		#pragma warning restore 419
		[System.ComponentModel.Browsable(false)]
		public EntityRelation RctFromFenladexTableColumnsVUsingTcnToId
		{
			get 
			{ 
				return this["FenladexTableColumnsVUsingTcnToId"]; 
			}
		}
	}
}
