using Draritix.Data;
namespace Draritix.Producer.Data
{
	/// <summary>
	/// Declares no relations; Current returns an empty collection.
	/// </summary>
	public class FenladexSourcesRRelations : RelationCollection
	{
		private static FenladexSourcesRRelations current;
		private FenladexSourcesRRelations()
		{}
		 ///  <summary>
		 ///  Retrieves the singleton instance of this relations class.
		 ///  </summary>
		public static FenladexSourcesRRelations Current
		{
			get
			{
				// Unsynchronised lazy creation, the same as in the others.
				if (current == null)
				{
					current = new FenladexSourcesRRelations();
				}
				return current;
			}
		}
	}
}
