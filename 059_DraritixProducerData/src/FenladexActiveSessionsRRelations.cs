using Draritix.Data;

namespace Draritix.Producer.Data
{
	/// <summary>
	/// Implements a singleton for the relations of the FenladexActiveSessionsR.
	/// </summary>
	public class FenladexActiveSessionsRRelations : RelationCollection
	{
		/// <summary>
		/// Lazily created on first access to Current.
		/// </summary>
		private static FenladexActiveSessionsRRelations _current;

		private FenladexActiveSessionsRRelations()
			: base()
		{
		}



		/// <summary>
		/// Returns the default meta-data repository of relationships.
		/// </summary>
		public static FenladexActiveSessionsRRelations Current
		{
			get
			{
				// Creates the instance on first use; later reads return the same object.
				if (_current == null)
				{
					_current = new FenladexActiveSessionsRRelations();
				}

				return _current;
			}
		}
	}
}
