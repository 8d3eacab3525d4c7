using System;

namespace Draritix.Producer.Windows.Forms.Communication
{
    /// <summary>
    /// Delegate CommunicationReceived
    /// </summary>
    public delegate string CommunicationReceived(string message);
}
