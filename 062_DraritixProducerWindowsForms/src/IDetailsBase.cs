using System.Collections.Generic;
using System.Windows.Forms;
using Draritix.Basics;
using Draritix.Data;
namespace Draritix.Producer.Windows.Forms
{
    /// <summary>
    /// General support for a page with an overview of a single object.
    /// </summary>
    public interface IDetailsBase : IGenericUIComponent
    {
        /// <remarks>
        /// Activates this instance.
        /// </remarks>
        void Activate();

        /// <remarks>
        /// Gets a <see cref="List{ToolStripButton}"/> that contains custom buttons to put on the toolbar.
        /// </remarks>
        ToolStripButtonCollection CustomToolStripButtons { get; }

        /// <remarks>
        /// Gets the active data item.
        /// </remarks>
        object DataItem { get; }

        /// <remarks>
        /// Deactivates this instance.
        /// </remarks>
        bool Deactivate();

        /// <remarks>
        /// Gets the factory. Just a shortcut for <code>this.ActiveItem.Factory</code>.
        /// </remarks>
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

        /// <remarks>
        /// Gets the active entity; is related to <see cref="EntityFactoryBase.EntityName"/>.
        /// </remarks>
        IEntity Item { get; }

        /// <summary>
        /// Refreshes the content.
        /// </summary>
        void RefreshContent(GlobalState owner, ExecutionOptions executionOptions);

        /// <remarks>
        /// Sets the data source as related to a master-detail relation.
        /// </remarks>
        void SetDataSourceRelation(IEntity entity, EntityRelation relation, object dataItem2 = null);

        /// <summary>
        /// Gets the Internet address relating to this instance.
        /// </summary>
        /// <value>
        /// The Internet address.
        /// </value>
        string WebUrl { get; }
    }
}
