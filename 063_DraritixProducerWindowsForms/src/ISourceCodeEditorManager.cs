using System.Windows.Forms;

namespace Draritix.Producer.Windows.Forms
{
	/// <summary>
	///     Handles the <see cref="ISourceCodeEditorBase" /> window.
	/// </summary>
	public interface ISourceCodeEditorManager
	{
		#region Public Properties

		/// <summary>
		/// Gets the default <see cref="ToolStripPanel" />
		/// </summary>
		/// <value>
		/// The <see cref="ToolStripPanel" />.
		/// </value>
		ToolStripPanel DefaultToolStripPanel { get; }
		/// <summary>
		/// Gets the TopToolStripPanel
		/// </summary>
		/// <value>
		/// The <see cref="ToolStripPanel" />.
		/// </value>
		ToolStripPanel TopToolStripPanel { get; }
		/// <summary>
		/// Get the LeftToolStripPanel
		/// </summary>
		/// <value>
		/// The <see cref="ToolStripPanel" />.
		/// </value>
		ToolStripPanel LeftToolStripPanel { get; }
		/// <summary>
		/// Gets the RightToolStripPanel
		/// </summary>
		/// <value>
		/// The <see cref="ToolStripPanel" />.
		/// </value>
		ToolStripPanel RightToolStripPanel { get; }
		/// <summary>
		/// Gets the BottomToolStripPanel
		/// </summary>
		/// <value>
		/// The <see cref="ToolStripPanel" />.
		/// </value>
		ToolStripPanel BottomToolStripPanel { get; }

		/// <summary>
		/// Gets the <see cref="ToolStripContentPanel" />
		/// </summary>
		/// <value>
		/// The tool strip content panel.
		/// </value>
		ToolStripContentPanel ToolStripContentPanel { get; }

		#endregion Public Properties

		#region Public Methods

		/// <summary>
		/// Refreshes the content.
		/// </summary>
		void RefreshContent ();

		#endregion Public Methods
	}
}
