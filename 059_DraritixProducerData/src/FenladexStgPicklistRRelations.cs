using Draritix.Data;
namespace Draritix.Producer.Data
{
	/// <summary>
	/// Declares no relations; Current returns an empty collection.
	/// </summary>
	public class FenladexStgPicklistRRelations : RelationCollection
	{
		private static FenladexStgPicklistRRelations current;
		private FenladexStgPicklistRRelations()
		{}
		 ///  <summary>
		 ///  Retrieves the singleton instance of this relations class.
		 ///  </summary>
		public static FenladexStgPicklistRRelations Current
		{
			get
			{
				// Unsynchronised lazy creation, the same as in the other relation classes.
				if (current == null)
				{
					current = new FenladexStgPicklistRRelations();
				}
				return current;
			}
		}
	}
}
