using System;
using System.Windows.Forms;

using Draritix.Data;

namespace Draritix.Producer.Windows.Forms
{
    /// <summary>
    /// The tool tip that a details editor shows over a field's label while the mouse rests on it: the documentation of the
    /// column that the label's Tag holds, under the label's text.
    /// </summary>
    public class DocumentationTipHandler
    {
        /// <summary>
        /// The tool tip that every label of the editor shares.
        /// </summary>
        public Infragistics.Win.ToolTip tipInfo;

        public void ShowDocumentationTip(object sender, EventArgs e)
        {
            if (tipInfo != null && sender is Control label && label.Tag is DatabaseColumn column && !string.IsNullOrEmpty(column.Documentation))
            {
                tipInfo.ToolTipTitle = label.Text;
                tipInfo.ToolTipText = column.Documentation;
                tipInfo.Show();
            }
        }

        public void HideDocumentationTip(object sender, EventArgs e)
        {
            tipInfo?.Hide();
        }
    }
}
