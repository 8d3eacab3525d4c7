using System;

namespace Draritix.Windows.Forms
{
    /// <summary>
    /// Event data of a wizard page change (written from PageEventHandler, its only caller).
    /// </summary>
    public class PageEventArgs : EventArgs
    {
    }
}
