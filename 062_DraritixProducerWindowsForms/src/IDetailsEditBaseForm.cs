using System.Drawing;
using System.Windows.Forms;
using Draritix.Basics;
using Draritix.Data;
namespace Draritix.Producer.Windows.Forms
{
    /// <summary>
    /// General support for a form with details of an object.
    /// </summary>
    public interface IDetailsEditBaseForm : IGenericUIComponent
    {
        /// <remarks>
        /// Gets the factory for this instance.
        /// </remarks>
        IFactory Factory { get; }

        /// <remarks>
        /// Gets the active entity; is related to <see cref="EntityFactoryBase.EntityName"/>.
        /// </remarks>
        IEntity Item { get; }

        /// <remarks>
        /// Gets or sets the main data item primary key in an original state.
        /// </remarks>
        object DataItem { get; set; }

        /// <remarks>
        /// Gets the secondary data item primary key in an original state.
        /// </remarks>
        object DataItem2 { get; }

        /// <remarks>
        /// Refreshes the content.
        /// </remarks>
        void RefreshContent(GlobalState owner, ExecutionOptions executionOptions);

        /// <remarks>
        /// The tool strip panels.
        /// </remarks>
        ToolStripPanel BottomToolStripPanel { get; }

        /// <remarks>
        /// The tool strip panels.
        /// </remarks>
        ToolStripPanel DefaultToolStripPanel { get; }

        /// <remarks>
        /// The tool strip panels.
        /// </remarks>
        ToolStripPanel LeftToolStripPanel { get; }

        /// <remarks>
        /// The tool strip panels.
        /// </remarks>
        ToolStripPanel RightToolStripPanel { get; }

        /// <remarks>
        /// The status strip instance.
        /// </remarks>
        StatusStrip StatusStrip { get; }

        /// <remarks>
        /// The tool strip content panel.
        /// </remarks>
        ToolStripContentPanel ToolStripContentPanel { get; }

        /// <remarks>
        /// The top tool strip instance.
        /// </remarks>
        ToolStripPanel TopToolStripPanel { get; }

        /// <summary>
        /// Sets the data source.
        /// </summary>
        /// <param name="dataItem">Primary key value referring to the item to be shown.</param>
        void SetDataSource(object dataItem);

        /// <summary>
        /// Sets the data source.
        /// </summary>
        void SetDataSource(IEntity entity);

        /// <summary>
        /// Sets the data source based on existing configuration.
        /// </summary>
        void SetDataSource();

        /// <summary>
        /// The icon getters come in three sizes, small, medium and large, for adding an item. Owner
        /// and execution options carry the calling state, as in the other members of this
        /// interface. They sit next to the general icon getters from IGenericUIComponent, which
        /// cover the plain overview icon.
        /// </summary>
        Image GetAddIconSmall(GlobalState owner, ExecutionOptions executionOptions);
        /// <summary>
        /// Medium add icon; see the small variant above for the meaning of owner and options.
        /// </summary>
        Image GetAddIconMedium(GlobalState owner, ExecutionOptions executionOptions);
        /// <summary>
        /// Large add icon; see the small variant above for the meaning of owner and options.
        /// </summary>
        Image GetAddIconLarge(GlobalState owner, ExecutionOptions executionOptions);

        /// <summary>
        /// The same three sizes for editing an existing item, so the form can show a different icon
        /// when changing rather than adding an item.
        /// </summary>
        Image GetEditIconSmall(GlobalState owner, ExecutionOptions executionOptions);
        /// <summary>
        /// Medium edit icon; see the small variant above.
        /// </summary>
        Image GetEditIconMedium(GlobalState owner, ExecutionOptions executionOptions);
        /// <summary>
        /// Large edit icon; see the small variant above.
        /// </summary>
        Image GetEditIconLarge(GlobalState owner, ExecutionOptions executionOptions);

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
