using System.Collections.Generic;
using System.Windows.Forms;
using Draritix.Basics;
using Draritix.Data;
namespace Draritix.Producer.Windows.Forms
{
    /// <summary>
    /// General support for a page to change an object.
    /// </summary>
    public interface IDetailsEditBase : IGenericUIComponent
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

        /// <summary>
        /// Sets the data source based on existing configuration.
        /// </summary>
        void SetDataSource();

        /// <summary>
        /// Gets a reference to the control which is bound to the entity field.
        /// </summary>
        /// <remarks>
        /// This method can be used to customize editors in <see cref="DetailsEditControl"/> during
        /// <see cref="DetailsEditControl.DataBindingComplete"/>.
        /// </remarks>
        Control GetEditControl(DatabaseColumn entityField, string fieldName = null);

        /// <summary>
        /// Occurs when saving an item, both when adding and editing.
        /// </summary>
        event ItemSavingEventHandler ItemSaving;

        /// <summary>
        /// Occurs when saving an item has been performed, both when adding and editing.
        /// </summary>
        event ItemSavedEventHandler ItemSaved;
    }
}
