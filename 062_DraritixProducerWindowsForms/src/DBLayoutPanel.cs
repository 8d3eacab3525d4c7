using System;
using System.Drawing.Design;
using System.Windows.Forms;
using Draritix.Data;
using System.Drawing.Text;


namespace Draritix.Producer.Windows.Forms
{
    /// <summary>
    /// Transparent TableLayoutPanel which can hold DBButtons.
    /// </summary>
    public class DBLayoutPanel : TableLayoutPanel
    {
        /// <summary>
        /// Set in the constructor so the style applies from the very first paint.
        /// </summary>
        public DBLayoutPanel()
        {
            // Double buffering can make DIV transparent controls
            // update flicker free
            SetStyle(ControlStyles.DoubleBuffer, true);
        }
    }
}
