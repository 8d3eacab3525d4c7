using System.Collections.Generic;
using Infragistics.Win.UltraWinGrid;
using Draritix.Data;
using Draritix.Windows.Forms;

namespace Draritix.Producer.Windows.Forms
{
	/// <summary>
	/// Interface for Forms that are used to display the data of a table in a grid,
	///		are embedded in a <see cref="ISummaryBase"/>. 
	/// <remarks>Most methods call the respective method of all clients in <see cref="ISummaryBase"/>.
	///          </remarks>
	/// </summary>
    public interface IListBase : IGenericUIComponent
	{
		#region Public Methods

		/// <summary>
		/// Activates this List instance.
		/// </summary>
		/// <remarks>Should only be called after called after Initialize! </remarks>
		void Activate();

		/// <summary>
		/// Gets custom context menu buttons.
		/// </summary>
		/// <value>The custom context menu buttons.</value>
		ContextMenuItemCollection CustomContextMenuButtons { get; }

		/// <summary>
		/// Gets collection of custom <see cref="ToolStripButtonCollection"/> that will be added on interface.
		/// </summary>
		/// <value>Collection of <see cref="ToolStripButtonCollection"/>.</value>
		ToolStripButtonCollection CustomToolStripButtons { get; }

		/// <summary>
		/// Gets parent DataItem
		/// </summary>
		object DataItem { get; }

		/// <summary>
		/// Deactivates this List instance.
		/// </summary>
		/// <remarks>Should be called before destructing instance of Control.</remarks>
		/// <returns>Success?</returns>
		bool Deactivate();

		/// <summary>
		/// Gets the factory.
		/// <remarks>Used to create SQL connections. Can be null.</remarks> 
		/// </summary>
		/// <value>The factory.</value>
		IFactory Factory { get; }

		/// <summary>
		/// Gets the help topic.
		/// <remarks>Can be null.</remarks>
		/// </summary>
		/// <value>The help topic.</value>
		string HelpTopic { get; }

		/// <summary>
		/// Gets the default fields.
		/// </summary>
		/// <value>The default fields.</value>
		List<EntityField> GetDefaultFields();

		/// <summary>
		/// Initializes this List instance.
		/// Called just after constructing Control.
		/// </summary>
		/// <remarks>Should be called before all other interface methods.</remarks>
		/// <param name="documentManager">The document manager to handle content of Control.</param>
		void Initialize(IDocumentManager documentManager);

		/// <summary>
		/// Count all rows without fetching data from server
		/// </summary>
		void PrefetchCount();

		/// <summary>
		/// Refresh UIElement.
		/// </summary>
		void RefreshContent();

		/// <summary>
		/// Sets the <see cref="IEntity"/> of the row for which the lists will be shown.
		/// </summary>
		/// <remarks>Should be called by <see cref="ISummaryBase"/> when selected row has
		///		changed.</remarks>
		/// <param name="entity">The <see cref="IEntity"/> of the selected row.</param>
		/// <param name="relation">The relation in entity to joined from.</param>
		/// <param name="dataItem">Parent item</param>
		void SetDataSource(IEntity entity, EntityRelation relation, object dataItem = null);

		/// <summary>
		/// Sets the <see cref="IEntityCollection"/> of the rows for which the lists will be shown.
		/// </summary>
		/// <remarks>Should be called by <see cref="ISummaryBase"/> when selected row has
		///		changed.</remarks>
		/// <param name="collection">The <see cref="IEntityCollection"/> of the rows.</param>
		/// <param name="dataItem">Parent item</param>
		void SetDataSource(IEntityCollection collection, object dataItem = null);

		#endregion Public Methods

		#region Public Properties

		/// <summary>
		/// Gets the title before filtering 
		/// </summary>
		string BaseTitle { get; }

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
		/// Gets the number of rows.
		/// </summary>
		/// <value>The number of rows.</value>
		int RowCount { get; }

		/// <summary>
		/// Gets the default filter object.
		/// </summary>
		/// <value>The default filter object.</value>
		FilterObject DefaultFilterObject { get; }

		/// <summary>
		/// Gets table.
		/// </summary>
		IEntityCollection Collection { get; }

		/// <summary>
		/// Gets ultra grid.
		/// </summary>
		UltraGrid UltraGrid { get; }

		/// <summary>
		/// Gets column definition collection.
		/// </summary>
		ColumnDefinitionCollection ColumnDefinitions { get; }

		/// <summary>
		/// Gets a value indicating whether [enable edit].
		/// </summary>
		/// <value>
		/// <c>true</c> if [enable edit]; otherwise, <c>false</c>.
		/// </value>
		bool EnableEdit { get; set; }

		/// <summary>
		/// Gets a value indicating whether [enable delete].
		/// </summary>
		/// <value>
		/// <c>true</c> if [enable delete]; otherwise, <c>false</c>.
		/// </value>
		bool EnableDelete { get; set; }

		/// <summary>
		/// Gets a value indicating whether [enable add].
		/// </summary>
		/// <value>
		/// <c>true</c> if [enable add]; otherwise, <c>false</c>.
		/// </value>
		bool EnableAdd { get; set; }

		/// <summary>
		/// Sets the disable auto save.
		/// </summary>
		/// <value>
		/// The disable auto save.
		/// </value>
		bool DisableAutoSave { get; set;}

		#endregion Public Properties
	}
}
