/*
 * An ObservableCollection whose change notifications are raised on the thread of a chosen WPF
 * Dispatcher. Each notification is raised directly when the caller already has access to that
 * dispatcher; otherwise it goes through Dispatcher.Invoke, so the modifying thread waits until the
 * handlers finish. The list itself is still changed on the caller's thread. Failures while raising
 * are reported and not rethrown.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Windows.Threading;
using Draritix.Basics;
using Draritix.Data;

namespace Draritix.Producer
{
    public class AsyncObservableCollection<T> : ObservableCollection<T>
    {
        /// <summary>
        /// Fixed at construction; the constructors without a dispatcher argument take the
        /// dispatcher of the thread that constructs the collection.
        /// </summary>
        private readonly Dispatcher _dispatcher;
        private Dispatcher _Dispatcher => this._dispatcher;

        public AsyncObservableCollection()
        {
            this._dispatcher = Dispatcher.CurrentDispatcher;
        }

        public AsyncObservableCollection(Dispatcher dispatcher)
        {
            this._dispatcher = dispatcher;
        }

        public AsyncObservableCollection(IEnumerable<T> list) : base(list)
        {
            this._dispatcher = Dispatcher.CurrentDispatcher;
        }

        public AsyncObservableCollection(Dispatcher dispatcher, IEnumerable<T> list) : base(list)
        {
            this._dispatcher = dispatcher;
        }

        protected override void OnCollectionChanged(NotifyCollectionChangedEventArgs e)
        {
            try
            {
                if (this._Dispatcher.CheckAccess())
                {
                    RaiseCollectionChanged(e);
                }
                else
                {
                    // Invoke, unlike BeginInvoke, runs the handlers before this call returns, so
                    // each notification is raised before the change method that caused it
                    // completes.
                    this._Dispatcher.Invoke((Action)(() =>
                    {
                        RaiseCollectionChanged(e);
                    }));
                }
            }
            catch (Exception ex)
            {
                // Exceptions from handlers or from Invoke end here and go to the application's
                // unexpected-error handling with options built from GlobalState.ForAuto; the
                // change that triggered them stays applied.
                GlobalState processingState = GlobalState.ForAuto();
                ExecutionOptions executionOptions = ProducerExecutionOptions.GetExecutionOptions(processingState, null);
                ApplicationErrorHelper.HandleUnexpectedException(processingState, executionOptions, null, ex);
            }
        }

        /// <summary>
        /// Lets the dispatched delegate call the base implementation.
        /// </summary>
        private void RaiseCollectionChanged(NotifyCollectionChangedEventArgs param)
        {
            base.OnCollectionChanged(param);
        }
        /// <summary>
        /// Same dispatching and error handling for property notifications such as Count and Item[].
        /// </summary>
        protected override void OnPropertyChanged(PropertyChangedEventArgs e)
        {
            try
            {
                if (this._Dispatcher.CheckAccess())
                {
                    RaisePropertyChanged(e);
                }
                else
                {
                    this._Dispatcher.Invoke((Action)(() => { RaisePropertyChanged(e); }));
                }
            }
            catch (Exception ex)
            {
                GlobalState processingState = GlobalState.ForAuto();
                ExecutionOptions executionOptions = ProducerExecutionOptions.GetExecutionOptions(processingState, null);
                ApplicationErrorHelper.HandleUnexpectedException(processingState, executionOptions, null, ex);
            }
        }

        private void RaisePropertyChanged(PropertyChangedEventArgs param)
        {
            base.OnPropertyChanged(param);
        }
    }
}
