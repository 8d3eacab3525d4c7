using System.Windows.Forms;
using Draritix.Windows.Forms;

namespace Draritix.Producer.Windows.Forms
{
	/// <summary>
	/// Controller for source code editor windows implements this.
	/// </summary>
    public interface ISourceCodeEditorBase
	{
		#region Public Properties

		/// <summary>
		/// Gets the <see cref="MenuStrip" /> for the File menu
		/// </summary>
		/// <value>
		/// The <see cref="MenuStrip" /> for the File menu.
		/// </value>
		ToolStripMenuItem FileMenu { get; }
		/// <summary>
		/// Gets the <see cref="MenuStrip" /> for the Edit menu
		/// </summary>
		/// <value>
		/// The <see cref="MenuStrip" /> for the Edit menu.
		/// </value>
		ToolStripMenuItem EditMenu { get; }
		/// <summary>
		/// Gets the <see cref="MenuStrip" /> for the Editor menu
		/// </summary>
		/// <value>
		/// The <see cref="MenuStrip" /> for the Editor menu.
		/// </value>
		ToolStripMenuItem EditorMenu { get; }
		/// <summary>
		/// Gets the impls.
		/// </summary>
		/// <value>
		/// The impls.
		/// </value>
		DraritixScintilla Editor { get; }

		#endregion Public Properties

		#region Public Methods

		/// <summary>
		/// Initializes the specified source code editor manager.
		/// </summary>
		/// <param name="sourceCodeEditorManager">The source code editor manager.</param>
		void Initialize(ISourceCodeEditorManager sourceCodeEditorManager);

	    /// <summary>
	    /// nitializes this SourceCodeEditorBase instance.
	    /// Called just after constructing Control.
	    /// </summary>
	    /// <param name="documentManager">The document manager to handle content of Control.</param>
	    void Initialize(IDocumentManager documentManager);

	    /// <summary>
		/// Activates this SaveCodeEditorBase instance.
		/// </summary>
		void Activate();

		/// <summary>
		/// Deactivates this SaveCodeEditorBase instance.
		/// </summary>
		bool Deactivate();

		#endregion Public Methods
	}
}
