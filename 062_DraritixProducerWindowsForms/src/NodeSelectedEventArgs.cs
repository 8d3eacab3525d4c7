/*
 * Event data carrying one node loader; NodeLoader uses it to report each added child.
 */
using System;

namespace Draritix.Producer.Windows.Forms;

public class NodeSelectedEventArgs : EventArgs
{
    public NodeSelectedEventArgs(NodeLoader node)
    {
        Node = node;
    }

    public NodeLoader Node { get; private set; }
}
