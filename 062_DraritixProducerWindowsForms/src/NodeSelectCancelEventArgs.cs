/*
 * Event data naming a node loader, with a settable Cancel flag for handlers.
 */
using System;

namespace Draritix.Producer.Windows.Forms;

public class NodeSelectCancelEventArgs : EventArgs
{
    public NodeSelectCancelEventArgs(NodeLoader node)
    {
        Node = node;
    }

    public NodeLoader Node { get; private set; }

    public bool Cancel { get; set; }
}
