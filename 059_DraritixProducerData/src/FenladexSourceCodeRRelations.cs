using Draritix.Data;
namespace Draritix.Producer.Data
{
	/// <summary>
	/// Declares no relations; Current returns an empty collection.
	/// </summary>
	public class FenladexSourceCodeRRelations : RelationCollection
	{
		private static FenladexSourceCodeRRelations current;
		private FenladexSourceCodeRRelations()
		{}
		 ///  <summary>
		 ///  Retrieves the singleton instance of this relations class.
		 ///  </summary>
		public static FenladexSourceCodeRRelations Current
		{
			get
			{
				// Unsynchronised lazy creation, the same as in the other relation classes.
				if (current == null)
				{
					current = new FenladexSourceCodeRRelations();
				}
				return current;
			}
		}
	}
}
