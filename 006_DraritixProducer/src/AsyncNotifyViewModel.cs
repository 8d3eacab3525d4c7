using System;
using System.Windows.Input;

using Draritix.Basics;

using Draritix.Data;

namespace Draritix.Producer
{
    /// <summary>
    /// Provides a base class for view-models.
    /// </summary>
    public class AsyncNotifyViewModel : AsyncNotifyObject, IRequestCloseViewModel, IViewModelHelper
    {
        private RequestCloseEventHandler requestClose;
        private ICommand requestCloseCommand;
        private readonly ICommand closeCommand;
        private readonly RelayCommand cancelCommand;

        /// <summary>
        /// Instantiates an asynchronous property-changed notifying object requesting closing interactivity after event-return.
        /// </summary>
        protected AsyncNotifyViewModel(
          GlobalState owner, ExecutionOptions executionOptions)
          : base()
        {
            // Owner and ExecutionOptions are set before the commands so error handling during
            // close has them.
            Owner = owner;
            ExecutionOptions = executionOptions;

            closeCommand = new RelayCommand(ExecuteClose, null);
            cancelCommand = new RelayCommand(ExecuteCancel, null);
        }

        /// <summary>
        /// Occurs when closing of the view is requested.
        /// </summary>
        public event RequestCloseEventHandler RequestClose
        {
            add
            {
                var oldHandler = requestClose;
                RequestCloseEventHandler prevHandler;
                do
                {
                    prevHandler = oldHandler;
                    var newHandler = (RequestCloseEventHandler)Delegate.Combine(prevHandler, value);
                    oldHandler = System.Threading.Interlocked.CompareExchange(
                      ref requestClose, newHandler, prevHandler);
                }
                while (oldHandler != prevHandler);
            }
            remove
            {
                var oldHandler = requestClose;
                RequestCloseEventHandler prevHandler;
                do
                {
                    prevHandler = oldHandler;
                    var newHandler = (RequestCloseEventHandler)Delegate.Remove(
                      prevHandler, value);
                    oldHandler = System.Threading.Interlocked.CompareExchange(
                      ref requestClose, newHandler, prevHandler);
                }
                while (oldHandler != prevHandler);
            }
        }

        /// <summary>
        /// Gets a command to close the view the view-model is associated with.
        /// </summary>
        public ICommand CloseCommand =>
            closeCommand;

        /// <summary>
        /// Gets a command to close the view the view-model is associated with.
        /// </summary>
        public RelayCommand CancelCommand =>
            cancelCommand;

        /// <summary>
        /// Gets the command to request the view be closed.
        /// </summary>
        /// <remarks>A type filter can be applied when the binding converts the parameter to the types of interest.</remarks>
        public ICommand RequestCloseCommand
        {
            get
            {
                // Created on first use so the command exists only for views that bind it.
                if (requestCloseCommand == null)
                    requestCloseCommand = new RelayCommand(ExecuteRequestClose, CanRequestClose);
                return requestCloseCommand;
            }
        }

        public GlobalState Owner
        {
            get;
            set;
        }

        public GlobalState owner
        {
            get => Owner;
        }

        /// <summary>
        /// Configure data source behaviour.
        /// </summary>
        public ExecutionOptions ExecutionOptions
        {
            get;
            set;
        }

        /// <summary>
        /// Configure data source behaviour.
        /// </summary>
        public ExecutionOptions executionOptions
        {
            get => ExecutionOptions;
        }

        /// <summary>
        /// Closes interactivity and indicates whether event processing should continue.
        /// </summary>
        /// <param name="result">Whether dialog is accepted.</param>
        protected void Close(bool result = true)
        {
            // Options are built before the handlers run so a failing handler can still be reported
            // with them.
            var eoToPass = ProducerExecutionOptions.GetExecutionOptions(owner, null, null, false, "Close");

            // Any exception from a close handler is reported rather than passed back into the
            // command that invoked it.
            try
            {
                OnRequestClose(result);
            }
            catch (Exception ex)
            {
                ApplicationErrorHelper.HandleUnexpectedException(
                  Owner,
                  eoToPass,
                  null,
                  ex);
            }
        }

        /// <summary>
        /// Notifies that interactivity should be closed.
        /// </summary>
        /// <param name="dialogResult">The dialog result to indicate, which may be null to indicate none is available.</param>
        /// <remarks>Typically will be handled by an attached behavior than can cause closure of the active window without exposing the view to the view-model.</remarks>
        protected virtual void OnRequestClose(bool? dialogResult = default(bool?))
        {
            // Taken into a local so a handler removed meanwhile cannot make the call hit null.
            var e = requestClose;
            if (e != null)
                e(this, new RequestCloseEventArgs(dialogResult));
        }

        private bool HasRequestCloseHandlers() =>
            requestClose != null;

        private void ExecuteClose(object parameter)
        {
            Close();
        }

        private void ExecuteCancel(object parameter)
        {
            Close(false);
        }

        private void ExecuteRequestClose(object parameter)
        {
            var dialogResult = parameter as bool?;
            // A string parameter such as "True" or "false" from a binding is parsed; any other
            // value leaves the result null, meaning no dialog result.
            if (!dialogResult.HasValue && parameter is string && bool.TryParse((string)parameter, out bool value))
                dialogResult = value;
            // Unlike Close, this path does not catch handler exceptions.
            OnRequestClose(dialogResult);
        }

        /// <summary>
        /// The command is enabled only while someone listens for RequestClose; with no listener it
        /// cannot close anything.
        /// </summary>
        private bool CanRequestClose(object parameter) =>
            HasRequestCloseHandlers();
    }
}
