using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;

using Draritix.Basics;

using Draritix.Data;

namespace Draritix.Producer
{
    /// <summary>
    /// Controls collection of objects that will be synchronised on the UI thread.
    /// </summary>
    /// <typeparam name="T">The type of item.</typeparam>
    public class AsyncObservableCollection<T> : ObservableCollection<T>
    {
        private readonly IUiDispatcher dispatcher;

        private IUiDispatcher Dispatcher =>
            dispatcher;

        /// <summary>
        /// Instantiates an asynchronous observable collection.
        /// </summary>
        public AsyncObservableCollection()
        {
            this.dispatcher = UiDispatcher.Current;
        }

        /// <summary>
        /// Instantiates an asynchronous observable collection.
        /// </summary>
        /// <param name="dispatcher">The dispatcher.</param>
        public AsyncObservableCollection(IUiDispatcher dispatcher)
        {
            this.dispatcher = dispatcher;
        }

        /// <summary>
        /// Instantiates an asynchronous observable collection.
        /// </summary>
        /// <param name="list">An initial list of items.</param>
        public AsyncObservableCollection(IEnumerable<T> list)
            : base(list)
        {
            this.dispatcher = UiDispatcher.Current;
        }

        /// <summary>
        /// Instantiates an asynchronous observable collection.
        /// </summary>
        /// <param name="dispatcher">The dispatcher.</param>
        /// <param name="list">An initial list of items.</param>
        public AsyncObservableCollection(IUiDispatcher dispatcher, IEnumerable<T> list)
            : base(list)
        {
            this.dispatcher = dispatcher;
        }

        /// <summary>
        /// Handles a collection changed event.
        /// </summary>
        /// <param name="e">The arguments.</param>
        protected override void OnCollectionChanged(NotifyCollectionChangedEventArgs e)
        {
            try
            {
                // Off the UI thread the notice is raised synchronously through Invoke, so the
                // caller waits until bound views have seen the change.
                if (!Dispatcher.CheckAccess())
                    Dispatcher.Invoke(() => RaiseCollectionChanged(e));
                else
                    RaiseCollectionChanged(e);
            }
            catch (Exception ex)
            {
                // The collection has no owner state of its own, so errors are reported against an
                // automatic global state.
                var globalState = GlobalState.ForAuto();
                var executionOptions = ProducerExecutionOptions.GetExecutionOptions(globalState, null, null, false, "OnCollectionChanged");

                ApplicationErrorHelper.HandleUnexpectedException(
                  globalState,
                  executionOptions,
                  null,
                  ex);
            }
        }

        private void RaiseCollectionChanged(
          NotifyCollectionChangedEventArgs param)
        {
            // Calls the base so the dispatch check is not repeated and cannot recurse.
            base.OnCollectionChanged(param);
        }

        /// <summary>
        /// Handles a property has changed event.
        /// </summary>
        /// <param name="e">The arguments.</param>
        protected override void OnPropertyChanged(PropertyChangedEventArgs e)
        {
            try
            {
                if (!Dispatcher.CheckAccess())
                    Dispatcher.Invoke(() => RaisePropertyChanged(e));
                else
                    RaisePropertyChanged(e);
            }
            catch (Exception ex)
            {
                var globalState = GlobalState.ForAuto();
                var executionOptions = ProducerExecutionOptions.GetExecutionOptions(globalState, null, null, false, "OnPropertyChanged");

                ApplicationErrorHelper.HandleUnexpectedException(
                  globalState,
                  executionOptions,
                  null,
                  ex);
            }
        }

        private void RaisePropertyChanged(PropertyChangedEventArgs param)
        {
            base.OnPropertyChanged(param);
        }
    }
}
