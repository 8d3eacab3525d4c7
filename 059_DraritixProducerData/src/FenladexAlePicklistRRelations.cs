using Draritix.Data;

namespace Draritix.Producer.Data
{
	/// <summary>
	/// Implements a singleton for the relations of the FenladexAlePicklistR.
	/// </summary>
	public class FenladexAlePicklistRRelations : RelationCollection
	{
		/// <summary>
		/// Lazily created on first access to Current.
		/// </summary>
		private static FenladexAlePicklistRRelations _current;

		private FenladexAlePicklistRRelations()
			: base()
		{
		}



		/// <summary>
		/// Returns the default meta-data repository of relationships.
		/// </summary>
		public static FenladexAlePicklistRRelations Current
		{
			get
			{
				// The instance is built on the first call and reused after that.
				if (_current == null)
				{
					_current = new FenladexAlePicklistRRelations();
				}

				return _current;
			}
		}
	}
}
