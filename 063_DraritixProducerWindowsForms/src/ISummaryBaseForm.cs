using System.Collections.Generic;
using System.Drawing;
using Draritix.Data;
using Draritix.Windows.Forms;

namespace Draritix.Producer.Windows.Forms
{
	/// <summary>
	///     Interface for Forms that act as a container for all details and a selector of a collection of the same type.
	/// </summary>
	public interface ISummaryBaseForm : IDocumentManager
	{
		#region Public Properties

		/// <summary>
		///     Gets the factory.
		/// </summary>
		/// <value>The factory.</value>
		IFactory Factory { get; }

		/// <summary>
		///     Gets the function.
		/// </summary>
		string Function { get; }

		/// <summary>
		/// Gets the small icon.
		/// </summary>
		/// <value>
		/// The small icon.
		/// </value>
		Image IconSmall { get; }

		/// <summary>
		///     editable control?
		/// </summary>
		bool IsEditControl { get; }

		/// <summary>
		///     Gets the item.
		/// </summary>
		/// <value>The item.</value>
		IEntity Item { get; }

		/// <summary>
		///     Gets the item.
		/// </summary>
		/// <value>The item.</value>
		object DataItem { get; set; }

		/// <summary>
		///     Gets the item.
		/// </summary>
		/// <value>The item.</value>
		object DataItem2 { get; }


		/// <summary>
		///     Gets the title.
		/// </summary>
		string Title { get; }

		/// <summary>
		///     The title change event.
		/// </summary>
		event TitleChangedEventHandler TitleChanged;

		#endregion Public Properties

		#region Public Methods

		/// <summary>
		///     Sets the data source.
		/// </summary>
		/// <param name="entity">The entity.</param>
		void SetDataSource(IEntity entity, object dataItem = null);

	    /// <summary>
	    /// Gets the keywords.
	    /// </summary>
	    List<string> GetKeywords();

		#endregion Public Methods
	}
}
