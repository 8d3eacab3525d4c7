using System.Collections.Generic;
using Draritix.Data;
using Draritix.Windows.Forms;

namespace Draritix.Producer.Windows.Forms
{
	/// <summary>
	/// Interface for Forms that are an implementation of a <see cref="ISearchBase"/> but
	/// fit within a <see cref="ISearchBaseForm"/> handled by the <see cref="RibbonWindow" />.
	/// </summary>
    public interface ISearchPanelBase : IGenericUIComponent
	{
		#region Public Methods

		/// <summary>
		/// Activates this Search instance.
		/// </summary>
		/// <remarks>Should only be called after called after Initialize! </remarks>
		void Activate();

		/// <summary>
		/// Deactivates this Search instance.
		/// </summary>
		/// <remarks>Should be called before destructing instance of Control.</remarks>
		/// <returns>Success?</returns>
		bool Deactivate();

		/// <summary>
		/// Initializes this Search instance.
		/// Called just after constructing Control.
		/// </summary>
		/// <remarks>Should be called before all other interface methods.</remarks>
		/// <param name="documentManager">The document manager to handle content of Control.</param>
		void Initialize(IDocumentManager documentManager);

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

		/// <summary>
		/// Refresh UIElement.
		/// </summary>
		void RefreshContent();

		/// <summary>
		/// Sets the value of the search control for the given field.
		/// </summary>
		/// <param name="entityField">The entity field.</param>
		/// <param name="val">The value.</param>
		/// <param name="name">The name.</param>
		void SetSearchControlValue(EntityField entityField, object val, string name);

		/// <summary>
		/// Read counterpart of SetSearchControlValue, taking the same entityField and name pair to
		/// pick the control. The result is an object, so callers cast it to the field's type.
		/// Because it is a reference type, it may come back null.
		/// </summary>
		object GetSearchControlValue(EntityField entityField, string name);

		#endregion Public Methods

		#region Public Properties

		/// <summary>
		/// Gets the URL on the <see cref="ISearchPanelBase"/> web page.
		/// </summary>
		/// <value>The URL on the <see cref="ISearchPanelBase"/> web page.</value>
		string WebUrl { get; }

		/// <summary>
		/// Gets the selected item.
		/// <remarks>Can be null.</remarks>
		/// </summary>
		/// <value>The selected item.</value>
		IEntity SelectedRow { get;}

		/// <summary>
		/// Gets the help topic.
		/// <remarks>Can be null.</remarks>
		/// </summary>
		/// <value>The help topic.</value>
		string HelpTopic { get; }

		/// <summary>
		/// Gets the selected items (when multi-selecting).
		/// <remarks>Can be null.</remarks>
		/// </summary>
		/// <value>The selected item.</value>
		IEntityCollection SelectedRows { get; }

		/// <summary>
		/// Gets the factory.
		/// <remarks>Used to create SQL connections. Can be null.</remarks>
		/// </summary>
		/// <value>The factory.</value>
		IFactory Factory { get; }

		/// <summary>
		/// Gets the tables for which to show search.
		/// </summary>
		/// <value>
		/// The table short keys.
		/// </value>
		string[] TableShortKeys { get; }

		/// <summary>
		/// Gets custom <see cref="ToolStripButtonCollection" />
		/// that will be shown on interface.
		/// </summary>
		/// <value>Collection of <see cref="ToolStripButtonCollection" />.</value>
		ToolStripButtonCollection CustomToolStripButtons { get; }

		/// <summary>
		/// Gets the number of rows.
		/// </summary>
		/// <value>The number of rows.</value>
		int RowCount { get; }

		#endregion Public Properties

		#region Public Events

		/// <summary>
		/// Occurs when item is selected
		/// </summary>
		event ItemSelectedEventHandler ItemSelected;

		#endregion Public Events
	}
}
