using System.Windows.Forms;

namespace Draritix.Producer.Windows.Forms
{
    /// <summary>
    /// The connection of the Studio in its status strip (written from the Studio's caller): the user and the
    /// connection as its tip, the kind of connection as its image.
    /// </summary>
    public class StudioConnectionLabel : ToolStripStatusLabel
    {
        public string ToolTip
        {
            get => ToolTipText;
            set => ToolTipText = value;
        }
    }
}
