using System.Collections.Generic;
using System.Drawing;

namespace Draritix.Producer.Windows.Forms
{
	/// <summary>
	/// Generic UI Component
	/// </summary>
	public interface IGenericUIComponent
	{
		/// <summary>
		/// Gets the small size icon.
		/// </summary>
		/// <value>
		/// The small icon.
		/// </value>
		Image IconSmall { get; }

		/// <summary>
		/// Gets the medium size icon.
		/// </summary>
		/// <value>
		/// The medium icon.
		/// </value>
		Image IconMedium { get; }

		/// <summary>
		/// Gets the large size icon.
		/// </summary>
		/// <value>
		/// The large icon.
		/// </value>
		Image IconLarge { get; }

		/// <summary>
		/// The title of the <see cref="IGenericUIComponent" />.
		/// </summary>
		string Title { get; }

		/// <summary>
		/// The function.
		/// </summary>
		string Function { get; }

		/// <summary>
		/// editable control?
		/// </summary>
		bool IsEditControl { get; }

		/// <summary>
		/// The title change event.
		/// </summary>
		event TitleChangedEventHandler TitleChanged;

		/// <summary>
		/// Gets the keywords.
		/// </summary>
		List<string> GetKeywords();
	}
}
