using Draritix.Basics;
using System;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Threading;

namespace Draritix.Producer.Windows.Forms
{
    /// <summary>
    /// Coordinates the periodic reads of a running statement: a read runs on a worker thread, ticks that arrive
    /// during a read are skipped, and the result is delivered on the UI thread.
    /// </summary>
    public sealed class ProgressReadingScheduler
    {
        private readonly Dispatcher dispatcher;
        /// <summary>
        /// Only Interlocked and Volatile touch generation, because the read's continuation captures
        /// it on a worker and compares it later.
        /// </summary>
        private int generation;
        /// <summary>
        /// Only the UI thread reads or writes isReading: TryStart checks it after VerifyAccess, and
        /// Deliver runs through the dispatcher.
        /// </summary>
        private bool isReading;

        public ProgressReadingScheduler(GlobalState owner, ExecutionOptions executionOptions, Dispatcher dispatcher)
        {
            this.dispatcher = dispatcher;
        }

        /// <summary>
        /// True while a read is in flight, between <see cref="TryStart"/> and its delivery.
        /// </summary>
        public bool IsReading
        {
            get { return isReading; }
        }

        /// <summary>
        /// Starts one read. Returns false without doing anything while a read is still in flight, so a slow
        /// read skips ticks instead of stacking reads. <paramref name="read"/> runs on a worker thread;
        /// <paramref name="show"/> and <paramref name="fail"/> run on the UI thread. A delivery that arrives
        /// after <see cref="Forget"/> was called is dropped.
        /// </summary>
        public bool TryStart(
            GlobalState owner, ExecutionOptions executionOptions,
            Func<ProgressSnapshot> read, Action<ProgressSnapshot> show, Action<Exception> fail)
        {
            // Throws when called off the UI thread, which keeps the unsynchronised isReading flag
            // single-threaded.
            dispatcher.VerifyAccess();

            if (isReading)
            {
                return false;
            }

            isReading = true;

            // The generation is captured on start, so a Forget between start and delivery makes
            // this result stale.
            var startedIn = Volatile.Read(ref generation);

            Task.Run(() =>
            {
                ProgressSnapshot snapshot = null;
                Exception failure = null;

                // Any exception from read is caught and handed to fail on the UI thread instead of
                // being lost in the task.
                try
                {
                    snapshot = read();
                }
                catch (Exception ex)
                {
                    failure = ex;
                }

                // Background priority keeps the delivery behind input and rendering, so a burst of
                // results cannot starve the screen.
                dispatcher.BeginInvoke(DispatcherPriority.Background, new Action(() =>
                {
                    Deliver(owner, executionOptions, startedIn, snapshot, failure, show, fail);
                }));
            });

            return true;
        }

        /// <summary>
        /// Declares every read already scheduled stale.
        /// </summary>
        public void Forget(GlobalState owner, ExecutionOptions executionOptions)
        {
            // This does not cancel the running read; its result is only discarded when it arrives.
            Interlocked.Increment(ref generation);
        }

        private void Deliver(
            GlobalState owner, ExecutionOptions executionOptions, int startedIn,
            ProgressSnapshot snapshot, Exception failure, Action<ProgressSnapshot> show, Action<Exception> fail)
        {
            // The flag is cleared before the staleness check, so the next tick can start even when
            // this result is dropped.
            isReading = false;

            if (startedIn != Volatile.Read(ref generation))
            {
                return;
            }

            if (failure != null)
            {
                fail(failure);
                return;
            }

            show(snapshot);
        }
    }
}
