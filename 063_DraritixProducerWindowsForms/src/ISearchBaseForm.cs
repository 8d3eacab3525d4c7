using System.Collections.Generic;
using Draritix.Data;
using Draritix.Windows.Forms;

namespace Draritix.Producer.Windows.Forms
{
	/// <summary>
	///     Interface for Forms that are used to enter search criteria.
	/// </summary>
	public interface ISearchBaseForm : IDocumentManager
	{
		#region Public Properties

		/// <summary>
		///     Gets the function.
		/// </summary>
		string Function { get; }

		/// <summary>
		///     editable control?
		/// </summary>
		bool IsEditControl { get; }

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
		/// Sets the custom filter which will be used for additional filtering on all subcontrols.
		/// </summary>
		/// <remarks>Should be called before Activate!</remarks>
		/// <param name="customFilter">The custom filter.</param>
		/// <param name="selectedReferenceTable">The selected reference table.</param>
		/// <param name="selectedReferenceNaturalKey">The selected reference natural key.</param>
		/// <param name="allowedTableReferences">The allowed table references in selection.</param>
		/// <param name="arguments">The list of arguments.</param>
		void SetDataSource(FilterObject customFilter, string selectedReferenceTable, string selectedReferenceNaturalKey, string[] allowedTableReferences, Dictionary<string, object> arguments);

		#endregion Public Methods

		#region Public Events

		/// <summary>
		/// Occurs when item is selected
		/// </summary>
		event ItemSelectedEventHandler ItemSelected;

		#endregion Public Events

        #region Public Properties

        /// <summary>
        /// Gets the selected item.
        /// <remarks>Can be null.</remarks>
        /// </summary>
        /// <value>The selected item.</value>
        IEntity SelectedRow { get; }

        /// <summary>
        /// Gets the selected items (when multi-selecting).
        /// <remarks>Can be null.</remarks>
        /// </summary>
        /// <value>The selected item.</value>
        IEntityCollection SelectedRows { get; }

        /// <summary>
        /// Gets or sets the tag.
        /// </summary>
        /// <value>
        /// The tag.
        /// </value>
        object Tag { get; set; }

        #endregion Public Properties
    }
}
