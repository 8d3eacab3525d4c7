using System.Windows.Forms;
using Infragistics.Win.UltraWinDataSource;
using Infragistics.Win.UltraWinGrid;
using Infragistics.Win.UltraWinListView;
using Draritix.Basics;
using Draritix.Data;
namespace Draritix.Producer.Windows.Forms
{
    /// <summary>
    /// Providing a grid with individual items.
    /// </summary>
    public interface IListBase : IGenericUIComponent
    {
        /// <remarks>
        /// Activates this instance.
        /// </remarks>
        void Activate();

        /// <summary>
        /// Gets the base title.
        /// </summary>
        /// <value>
        /// The base title.
        /// </value>
        string BaseTitle { get; }

        /// <summary>
        /// Gets the collection.
        /// </summary>
        /// <value>
        /// The collection.
        /// </value>
        IEntityCollection Collection { get; }

        /// <summary>
        /// Gets the column definitions which enable to manipulate the search form content.
        /// </summary>
        DisplayColumnDefinitionCollection ColumnDefinitions { get; }

        /// <remarks>
        /// Gets a <see cref="ContextMenuItemCollection" /> to add custom context menu items in.
        /// </remarks>
        ContextMenuItemCollection CustomContextMenuButtons { get; }

        /// <remarks>
        /// Gets a <see cref="ToolStripButtonCollection"/> to add custom toolbar buttons in.
        /// </remarks>
        ToolStripButtonCollection CustomToolStripButtons { get; }

        /// <remarks>
        /// Gets the data item; this is the active entity.
        /// </remarks>
        object DataItem { get; }

        /// <remarks>
        /// Deactivates this instance.
        /// </remarks>
        bool Deactivate();

        /// <remarks>
        /// Gets the default query object to show the items in the list.
        /// </remarks>
        QueryObject DefaultQueryObject { get; }

        /// <summary>
        /// Gets or sets a value indicating whether the content is automatically saved when a display value
        /// has been changed using an editor.
        /// </summary>
        /// <value>
        /// <c>true</c> if saving disabled; otherwise, <c>false</c>.
        /// </value>
        bool DisableAutoSave { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether adding new items is allowed.
        /// </summary>
        /// <value>
        /// <c>true</c> if adding items that are not <see cref="Factory.AllowAdd"/>;
        /// <c>false</c> if adding is allowed and configured through <see cref="Factory.AllowAdd"/>.
        /// </value>
        bool EnableAdd { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether deleting items is allowed.
        /// </summary>
        /// <value>
        /// <c>true</c> if deleting items that are not <see cref="Factory.AllowDelete"/>;
        /// <c>false</c> if edit is allowed and configured through <see cref="Factory.AllowDelete"/>.
        /// </value>
        bool EnableDelete { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether editing items is allowed.
        /// </summary>
        /// <value>
        /// <c>true</c> if editing items that are not <see cref="Factory.AllowEdit"/>;
        /// <c>false</c> if edit is allowed and configured through <see cref="Factory.AllowEdit"/>.
        /// </value>
        bool EnableEdit { get; set; }

        /// <summary>
        /// Gets the factory. Just a shortcut for <code>this.ActiveItem.Factory</code>.
        /// </summary>
        IFactory Factory { get; }

        /// <summary>
        /// Gets the list of fields which are shown by default.
        /// </summary>
        /// <returns>Collection of columns by default.</returns>
        DatabaseColumnList GetDefaultFields();

        /// <remarks>
        /// Gets the help topic to be shown in the help window.
        /// </remarks>
        string HelpTopic { get; }

        /// <remarks>
        /// Initializes this instance.
        /// </remarks>
        void Initialize(IDocumentManager documentManager);

        /// <summary>
        /// Occurs when a new items has been activated.
        /// </summary>
        event ItemActivatedEventHandler ItemActivated;

        /// <summary>
        /// Occurs when one or multiple items get selected.
        /// </summary>
        event ItemSelectedEventHandler ItemSelected;

        /// <summary>
        /// Called when one or multiple items are deleted.
        /// </summary>
        event System.EventHandler ItemsDeleted;
        
        /// <summary>
        /// Counts all rows to be shown and shows it in the status bar.
        /// </summary>
        void PrefetchCount();

        /// <summary>
        /// Refreshes the content.
        /// </summary>
        void RefreshContent(GlobalState owner, ExecutionOptions executionOptions);

        /// <summary>
        /// Gets the number of rows. Note that in case of paging it differs from the number of actually shown rows.
        /// </summary>
        long RowCount { get; }
        
        /// <summary>
        /// Gets the selected row.
        /// </summary>
        IEntity SelectedRow { get; }

        /// <summary>
        /// Gets the selected rows.
        /// </summary>
        IEntityCollection SelectedRows { get; set; }

        /// <remarks>
        /// Sets the data source as related to a master-detail relation.
        /// </remarks>
        void SetDataSource(IEntity entity, EntityRelation relation, object dataItem = null);

        /// <summary>
        /// Sets the <see cref="QueryObject"/> providing per collection data.
        /// </summary>
        void SetDataSource(IEntityCollection collection, object dataItem = null);

        /// <summary>
        /// Gets the Ultra Win Grid control.
        /// </summary>
        /// <value>
        /// The Ultra Win Grid control.
        /// </value>
        UltraGrid UltraGrid { get; }
    }
}
