using Draritix.Data;
namespace Draritix.Producer.Data
{
	/// <summary>
	/// Declares no relations; Current returns an empty collection.
	/// </summary>
	public class FenladexRlePicklistRRelations : RelationCollection
	{
		private static FenladexRlePicklistRRelations current;
		private FenladexRlePicklistRRelations()
		{}
		 ///  <summary>
		 ///  Retrieves the singleton instance of this relations class.
		 ///  </summary>
		public static FenladexRlePicklistRRelations Current
		{
			get
			{
				// Unsynchronised lazy creation, the same as in the other relation classes.
				if (current == null)
				{
					current = new FenladexRlePicklistRRelations();
				}
				return current;
			}
		}
	}
}
