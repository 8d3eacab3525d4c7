using System;
using System.Windows.Forms;
using Infragistics.Win.UltraWinGrid;
using Infragistics.Win.UltraWinListView;
using Draritix.Basics;
using Draritix.Data;
namespace Draritix.Producer.Windows.Forms
{
    /// <summary>
    /// General support for a form with details of an object.
    /// </summary>
    public interface IPropertyGridBase : IGenericUIComponent
    {
        /// <summary>
        /// Set the data source; an pointer to an <see cref="IEntity">entity</see> collection.
        /// </summary>
        void SetDataSource(IEntity entity);

        /// <remarks>
        /// Occurs when a property is valued (has been).
        /// </remarks>
        event System.Windows.Forms.PropertyValueChangedEventHandler PropertyValueChanged;

        /// <summary>
        /// Refreshes the content.
        /// </summary>
        void RefreshContent(GlobalState owner, ExecutionOptions executionOptions);

        /// <remarks>
        /// Gets function code for function security in the main menu.
        /// </remarks>
        string GetFunction();
        
        /// <remarks>
        /// Indicate whether the grid is readonly.
        /// </remarks>
        bool ReadOnly { get; }

        /// <remarks>
        /// Set master or child form.
        /// </remarks>
        void SetParentForm(Form form);

        /// <remarks>
        /// Gets the factory. Just a shortcut for <code>this.ActiveItem.Factory</code>.
        /// </remarks>
        IFactory Factory { get; }

        /// <remarks>
        /// Gets or sets a value indicating whether a multi select is enabled.
        /// </remarks>
        bool MultiSelect { get; set; }

        /// <remarks>
        /// Compare a range of entities (records).
        /// </remarks>
        /// <param name="owner">State wherein this function executes.</param>
        /// <param name="executionOptions">Options to alter the function execution.</param>
        /// <param name="compareEntities">The entities (records) to compare; attributes or fields with differences are emphasized in a different put to the user.</param>
        object CompareEntities(GlobalState owner, ExecutionOptions executionOptions, IEntityCollection compareEntities);

        /// <remarks>
        /// Gets the type of the entity currently shown.
        /// </remarks>
        Type GetEntityType();

        /// <remarks>
        /// Gets the actice item.
        /// </remarks>
        IEntity Item { get; }

        /// <summary>
        /// Adds the row commands to the context menu of the active grid.
        /// </summary>
        /// <param name="menu">The menu.</param>
        void AddRowCommandsTo(ContextMenuStrip menu);

        /// <summary>
        /// Show a form describing the audit record for this row.
        /// </summary>
        void ShowAuditForm(GlobalState owner, ExecutionOptions executionOptions, IWin32Window parentWindow);

        /// <remarks>
        /// Get / set selected <see cref="System.Windows.Forms.GridItem">grid item</see>.
        /// </remarks>
        System.Windows.Forms.GridItem SelectedGridItem { get; set; }
    }
}
