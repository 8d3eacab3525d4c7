using System;

using Draritix.Basics;

namespace Draritix.Producer.Windows.Forms
{
    /// <summary>
    /// The progress of the abortable operation in flight, which OperationAbort tells to stop (written from its caller):
    /// those who show or run the operation hear it through <see cref="Aborted"/>, the query abort scope through the
    /// notifier's Abort. Its text and details describe the operation (<see cref="OperationAbort.DescribeOperation"/>),
    /// which the screens that show the operation read; it has no window of its own to show or hide.
    /// </summary>
    internal sealed class OperationProgress : IProgressNotifier
    {
        public event EventHandler Aborted;

        public void Abort() => Aborted?.Invoke(this, EventArgs.Empty);

        event EventHandler IProgressNotifier.Abort
        {
            add => Aborted += value;
            remove => Aborted -= value;
        }

        void IProgressNotifier.Show(GlobalState owner, ExecutionOptions executionOptions, bool resume)
        {
        }

        void IProgressNotifier.Hide(GlobalState owner, ExecutionOptions executionOptions)
        {
        }

        void IProgressNotifier.SetProgressText(GlobalState owner, ExecutionOptions executionOptions, string text) => OperationAbort.DescribeOperation(text);

        void IProgressNotifier.SetProgressDetails(GlobalState owner, ExecutionOptions executionOptions, string details) => OperationAbort.DescribeOperation(details);

        void IDisposable.Dispose()
        {
        }
    }
}
