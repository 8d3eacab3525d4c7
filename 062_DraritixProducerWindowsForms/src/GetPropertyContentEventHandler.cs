using System;
using System.Windows.Forms;

namespace Draritix.Producer.Windows.Forms
{
    /// <summary>
    /// Class GetPropertyContentEventHandler.
    /// </summary>
    public delegate Control GetPropertyContentEventHandler(object sender, EventArgs e);
}
