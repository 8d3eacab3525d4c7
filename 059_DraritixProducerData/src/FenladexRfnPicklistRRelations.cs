using Draritix.Data;
namespace Draritix.Producer.Data
{
	/// <summary>
	/// Declares no relations; Current returns an empty collection.
	/// </summary>
	public class FenladexRfnPicklistRRelations : RelationCollection
	{
		private static FenladexRfnPicklistRRelations current;
		private FenladexRfnPicklistRRelations()
		{}
		 ///  <summary>
		 ///  Retrieves the singleton instance of this relations class.
		 ///  </summary>
		public static FenladexRfnPicklistRRelations Current
		{
			get
			{
				// Unsynchronised lazy creation, the same as in the other relation classes.
				if (current == null)
				{
					current = new FenladexRfnPicklistRRelations();
				}
				return current;
			}
		}
	}
}
