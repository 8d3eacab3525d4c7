using System.Collections.Generic;
using System.Windows.Forms;
using Draritix.Data;
using Draritix.Windows.Forms;

namespace Draritix.Producer.Windows.Forms
{
	/// <summary>
	/// Interface for Form that are used to display all details of one row.
	/// </summary>
    public interface ISummaryBase
    {
        #region Public Methods

        /// <summary>
        /// Activates this instance.
        /// </summary>
        void Activate();

        /// <summary>
        /// Adds a new details base tab of the given type to the summary view.
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="checkTabShow"></param>
        void AddDetailsBase<T>(CheckTabShowEventHandler checkTabShow = null) where T : IDetailsBase;
        /// <summary>
        /// Adds a new list base tab of the givem type to the summare view.
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="checkTabShow"></param>
        void AddListBase<T>(CheckTabShowEventHandler checkTabShow = null) where T : IListBase;

        /// <summary>
        /// Gets bottom <see cref="ToolStripContentPanel" />
        /// </summary>
        /// <value>
        /// The tool strip content panel.
        /// </value>
        ToolStripPanel BottomToolStripPanel { get; }

        /// <summary>
        /// Gets custom <see cref="ToolStripButtonCollection"/> that will be shown on interface.
        /// </summary>
        /// <value>Collection of <see cref="ToolStripButtonCollection"/>.</value>
        ToolStripButtonCollection CustomToolStripButtons { get; }

        /// <summary>
        /// Gets parent DataItem
        /// </summary>
        object DataItem { get; }

        /// <summary>
        /// Deactivates this instance.
        /// </summary>
        /// <returns></returns>
        bool Deactivate();

        /// <summary>
        /// Gets left <see cref="ToolStripContentPanel" />
        /// </summary>
        /// <value>
        /// The tool strip content panel.
        /// </value>
        ToolStripPanel DefaultToolStripPanel { get; }

        /// <summary>
        /// Gets the selected item.
        /// <remarks>Can be null.</remarks>
        /// </summary>
        /// <value>The selected item.</value>
        IEntity Entity { get; }

        /// <summary>
        /// Gets the factory.
        /// <remarks>Used to create SQL connections. Can be null.</remarks> 
        /// </summary>
        /// <value>The factory.</value>
        IFactory Factory { get; }

        /// <summary>
        /// Gets the function.
        /// </summary>
        string Function { get; }

        /// <summary>
        /// Gets the default fields.
        /// </summary>
        /// <value>The default fields.</value>
        List<EntityField> GetDefaultFields();

        /// <summary>
        /// Initializes this instance.
        /// Called just after constructing Control.
        /// </summary>
        /// <remarks>Should be called before all other interface methods.</remarks>
        /// <param name="documentManager">The document manager to handle content of Control.</param>
        void Initialize(IDocumentManager documentManager);

        /// <summary>
        /// Gets left <see cref="ToolStripContentPanel" />
        /// </summary>
        /// <value>
        /// The tool strip content panel.
        /// </value>
        ToolStripPanel LeftToolStripPanel { get; }

        /// <summary>
        /// Refreshes the content.
        /// </summary>
        void RefreshContent();

        /// <summary>
        /// Gets left <see cref="ToolStripContentPanel" />
        /// </summary>
        /// <value>
        /// The tool strip content panel.
        /// </value>
        ToolStripPanel RightToolStripPanel { get; }

        /// <summary>
        /// Gets left <see cref="ToolStripContentPanel" />
        /// </summary>
        /// <value>
        /// The tool strip content panel.
        /// </value>
        StatusStrip StatusStrip { get; }

        /// <summary>
        /// Gets left <see cref="ToolStripContentPanel" />
        /// </summary>
        /// <value>
        /// The tab control.
        /// </value>
        TabControl TabControl { get; }

        /// <summary>
        /// Gets centre <see cref="ToolStripContentPanel" />
        /// </summary>
        /// <value>
        /// The tool strip content panel.
        /// </value>
        ToolStripContentPanel ToolStripContentPanel { get; }

        /// <summary>
        /// Gets top <see cref="ToolStripContentPanel" />
        /// </summary>
        /// <value>
        /// The tool strip content panel.
        /// </value>
        ToolStripPanel TopToolStripPanel { get; }

        #endregion Public Methods

        #region Public Properties

        /// <summary>
        /// Gets a value indicating whether the Summary form is activated.
        /// </summary>
        /// <value>
        /// <c>true</c> if this instance is activated; otherwise, <c>false</c>.
        /// </value>
        bool IsActivated { get; }

        /// <summary>
        /// Gets or sets a value indicating whether Form is <b>AlwaysShowOpenSelfButton</b>.
        /// </summary>
        /// <value>
        /// <c>true</c> if [always show open self button]; otherwise, <c>false</c>.
        /// </value>
        bool AlwaysShowOpenSelfButton { get; set; }

        #endregion Public Properties
    }
}
