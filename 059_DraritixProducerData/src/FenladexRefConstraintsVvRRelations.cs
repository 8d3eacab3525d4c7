using Draritix.Data;
namespace Draritix.Producer.Data
{
	/// <summary>
	/// Declares no relations; Current returns an empty collection.
	/// </summary>
	public class FenladexRefConstraintsVvRRelations : RelationCollection
	{
		private static FenladexRefConstraintsVvRRelations current;
		private FenladexRefConstraintsVvRRelations()
		{}
		 ///  <summary>
		 ///  Retrieves the singleton instance of this relations class.
		 ///  </summary>
		public static FenladexRefConstraintsVvRRelations Current
		{
			get
			{
				// Unsynchronised lazy creation, the same as in the other relation classes.
				if (current == null)
				{
					current = new FenladexRefConstraintsVvRRelations();
				}
				return current;
			}
		}
	}
}
