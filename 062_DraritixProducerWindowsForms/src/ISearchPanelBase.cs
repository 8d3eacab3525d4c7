using System.Collections.Generic;
using System.Windows.Forms;
using Draritix.Basics;
using Draritix.Data;
namespace Draritix.Producer.Windows.Forms
{
    /// <summary>
    /// Support for an individual search option.
    /// </summary>
    public interface ISearchPanelBase : IGenericUIComponent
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

        /// <remarks>
        /// Gets a <see cref="ToolStripButtonCollection"/> to add custom toolbar buttons in.
        /// </remarks>
        ToolStripButtonCollection CustomToolStripButtons { get; }

        /// <remarks>
        /// Deactivates this instance.
        /// </remarks>
        bool Deactivate();

        /// <remarks>
        /// Gets the factory. Just a shortcut for <code>this.ActiveItem.Factory</code>.
        /// </remarks>
        IFactory Factory { get; }

        /// <summary>
        /// Gets the array of short keys to show in the selection list.
        /// </summary>
        string[] TableShortKeys { get; }

        /// <remarks>
        /// Gets the help topic to be shown in the help window.
        /// </remarks>
        string HelpTopic { get; }

        /// <remarks>
        /// Initializes this instance.
        /// </remarks>
        void Initialize(IDocumentManager documentManager);

        /// <summary>
        /// Occurs when a selection has been done in a child search form.
        /// </summary>
        event SearchItemSelectedEventHandler ItemSelected;

        /// <summary>
        /// Gets the number of rows. Note that in case of paging it differs from the number of actually shown rows.
        /// </summary>
        long RowCount { get; }
        
        /// <summary>
        /// Gets the active record.
        /// </summary>
        IEntity SelectedRow { get; }

        /// <summary>
        /// Gets the selected items.
        /// </summary>
        IEntityCollection SelectedRows { get; }

        /// <remarks>
        /// Sets the data source.
        /// </remarks>
        void SetDataSource(QueryObject customFilter, string selectedReferenceTable, string selectedReferenceNaturalKey, string[] allowedTableReferences, Dictionary<string, object> arguments, object searchFormTag = null);

        /// <summary>
        /// Refreshes the content.
        /// </summary>
        void RefreshContent(GlobalState owner, ExecutionOptions executionOptions);

        /// <summary>
        /// Gets the Internet address relating to this instance.
        /// </summary>
        /// <value>
        /// The Internet address.
        /// </value>
        string WebUrl { get; }

        /// <summary>
        /// Sets the search control value.
        /// </summary>
        void SetSearchControlValue(GlobalState owner, ExecutionOptions executionOptions, DatabaseColumn entityField, object val, string name);
        
        /// <summary>
        /// Obtains the individual search parameter for a specific column.
        /// </summary>
        object GetSearchControlValue(DatabaseColumn entityField, string name);
    }
}
