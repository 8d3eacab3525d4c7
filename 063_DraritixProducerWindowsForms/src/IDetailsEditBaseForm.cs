using System.Windows.Forms;
using Draritix.Data;

namespace Draritix.Producer.Windows.Forms
{
    /// <summary>
    /// Also carries IGenericUIComponent members such as Title, Function, icons and TitleChanged. Of
    /// the SetDataSource overloads, the one that runs is chosen by an argument's compile-time type:
    /// an IEntity held in an object variable goes to SetDataSource(object).
    /// </summary>
    public interface IDetailsEditBaseForm : IGenericUIComponent
    {
        #region Public Properties

        /// <summary>
        /// Gets the factory.
        /// </summary>
        /// <value>
        /// The factory.
        /// </value>
        IFactory Factory { get; }

        /// <summary>
        /// Gets the item.
        /// </summary>
        /// <value>
        /// The item.
        /// </value>
        IEntity Item { get; }

        /// <summary>
        /// Gets or sets the data item.
        /// </summary>
        /// <value>
        /// The data item.
        /// </value>
        object DataItem { get; set; }

        /// <summary>
        /// Gets the data item2.
        /// </summary>
        /// <value>
        /// The data item2.
        /// </value>
        object DataItem2 { get; }


        #endregion Public Properties
        #region Public Methods

        /// <summary>
        /// Refresh UIElement.
        /// </summary>
        void RefreshContent();

        #endregion Public Methods

        /// <summary>
        /// Same panel members as ISourceCodeEditorManager, plus StatusStrip.
        /// </summary>
        ToolStripPanel BottomToolStripPanel { get; }
        ToolStripPanel DefaultToolStripPanel { get; }
        ToolStripPanel LeftToolStripPanel { get; }
        ToolStripPanel RightToolStripPanel { get; }
        StatusStrip StatusStrip { get; }
        ToolStripContentPanel ToolStripContentPanel { get; }
        ToolStripPanel TopToolStripPanel { get; }

        /// <summary>
        /// Sets the data source.
        /// </summary>
        /// <param name="dataItem">The data item.</param>
        void SetDataSource(object dataItem);

        /// <summary>
        /// Sets the data source.
        /// </summary>
        /// <param name="entity">The entity.</param>
        void SetDataSource(IEntity entity);

        /// <summary>
        /// Sets the data source.
        /// </summary>
        void SetDataSource();
    }
}
