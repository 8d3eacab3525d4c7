using System.Collections.Generic;
using Draritix.Data;
using Draritix.Windows.Forms;

namespace Draritix.Producer.Windows.Forms
{
	/// <summary>
	/// Interface for Forms that are used to enter search criteria and
	///		are also embedded in a <see cref="ISummaryBase"/>. 
	/// <remarks>Most methods call the respective method of all clients in <see cref="IListBase"/>.
	///          </remarks>
	/// </summary>
    public interface ISearchBase : IDocument
	{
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
		void SetDataSource(FilterObject customFilter, string selectedReferenceTable, string selectedReferenceNaturalKey, string[] allowedTableReferences, Dictionary<string,object> arguments);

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

        #endregion Public Properties
    }
}
