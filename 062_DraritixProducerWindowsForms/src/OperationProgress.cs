using System;

namespace Draritix.Producer.Windows.Forms
{
    /// <summary>
    /// The progress of the abortable operation in flight, which OperationAbort tells to stop (written from its caller):
    /// those who show or run the operation hear it through <see cref="Aborted"/>.
    /// </summary>
    internal sealed class OperationProgress
    {
        public event EventHandler Aborted;

        public void Abort() => Aborted?.Invoke(this, EventArgs.Empty);
    }
}
