/*
 * Defines the contract between a hosted document and its manager: the document is handed the
 * manager through Initialize, and through it can reach the status strip, the tool strip panels and
 * the content panel.
 */
using System.Windows.Forms;
using System.Windows.Forms.Design;
using System.Drawing.Design;
using System.Security;
using System.Security.Permissions;
using System.ComponentModel.Design;
using System.ComponentModel.Design.Serialization;
using System.Windows.Forms.Layout;

using Draritix.Configuration;
using Draritix.Data;

namespace Draritix.Windows.Forms
{
	public interface IDocument
	{
		void Initialize(IDocumentManager documentManager);
		void Activate();
		/// <summary>
		/// Unlike Activate, this returns a bool to the caller, and each implementation decides what
		/// that value means.
		/// </summary>
		bool Deactivate();
	}

	public interface IDocumentManager
	{
		StatusStrip StatusStrip { get; }

		ToolStripPanel DefaultToolStripPanel { get; }
		ToolStripPanel TopToolStripPanel { get; }
		ToolStripPanel LeftToolStripPanel { get; }
		ToolStripPanel RightToolStripPanel { get; }
		ToolStripPanel BottomToolStripPanel { get; }
		ToolStripContentPanel ToolStripContentPanel { get; }

		void RefreshContent();
	}
}
