using Draritix.Data;
namespace Draritix.Producer.Data
{
	/// <summary>
	/// Declares no relations; Current returns an empty collection.
	/// </summary>
	public class FenladexSessionTraceRRelations : RelationCollection
	{
		private static FenladexSessionTraceRRelations current;
		private FenladexSessionTraceRRelations()
		{}
		 ///  <summary>
		 ///  Retrieves the singleton instance of this relations class.
		 ///  </summary>
		public static FenladexSessionTraceRRelations Current
		{
			get
			{
				// Unsynchronised lazy creation, the same as in the other relation classes.
				if (current == null)
				{
					current = new FenladexSessionTraceRRelations();
				}
				return current;
			}
		}
	}
}
