using System;
using System.Windows;
using System.Windows.Input;
using System.Windows.Threading;
using Draritix.Producer.Windows.Forms.Integration;
using Lookups;

namespace Draritix.Producer.Windows.Forms
{
    /// <summary>
    /// Base class for the ViewModel classes in the app.  It provides common
    /// functionality that they all need, and provides easy access to that 
    /// functionality.  This class is a DependencyObject so that it can
    /// leverage functionality provided by DependencyProperties, like 
    /// data binding support.
    /// </summary>
    public class ViewModelBase : DependencyObject, IRequestCloseViewModel, IViewModelHelper, System.ComponentModel.INotifyPropertyChanged
    {
        /// <summary>
        /// Raised for the properties that are no dependency properties when the view model says they changed.
        /// </summary>
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Tells the bindings (and the listeners of PropertyChanged) that the property changed.
        /// </summary>
        protected internal void OnPropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
        }

        // The windows' bases (ApplicationWindowBase, RibbonWindowBase) take their model as IViewModelHelper and hand it the
        // window's state.
        Draritix.Basics.GlobalState IViewModelHelper.Owner { get => Owner; set => Owner = value; }

        Draritix.Basics.ExecutionOptions IViewModelHelper.ExecutionOptions { get => ExecutionOptions; set => ExecutionOptions = value; }

        /// <summary>
        /// Backing delegate for the explicit event accessors, read directly by OnRequestClose and
        /// CanRequestClose.
        /// </summary>
        RequestCloseEventHandler _requestClose;
        ICommand _requestCloseCommand;

        /// <summary>
        /// Event raised when the ViewModel has requested that it be closed.
        /// </summary>
        public event RequestCloseEventHandler RequestClose
        {
            add { _requestClose += value; }
            remove { _requestClose -= value; }
        }

        /// <summary>
        /// Gets the command that causes the ViewModel to request that it
        /// be closed.
        /// </summary>
        public ICommand RequestCloseCommand
        {
            get
            {
                // Created once on first access, so every binding shares the same command instance.
                if (_requestCloseCommand == null)
                    _requestCloseCommand =
                        new RelayCommand(o =>
                        {
                            // Any argument that is not a bool, including a null parameter, leaves
                            // value null here.
                            bool? value = o as bool?;
                            if (value == null)
                            {
                                // A string such as "True" or " false " is parsed ignoring case and
                                // surrounding spaces. Any other text leaves the result null rather
                                // than failing.
                                if (o as string != null)
                                {
                                    bool asBoolean;
                                    if (Boolean.TryParse((string)o, out asBoolean))
                                        value = asBoolean;
                                }
                            }

                            OnRequestClose(value);
                        },
                            o => CanRequestClose());

                return _requestCloseCommand;
            }
        }

        /// <summary>
        /// Constructor.
        /// </summary>
        protected ViewModelBase()
        {
            // Captures the dispatcher of the constructing thread, so view models must be created
            // on the thread that owns their view.
            CurrentDispatcher = Dispatcher.CurrentDispatcher;
        }

        /// <summary>
        /// Constructor for a view model whose work runs under the given state and execution options.
        /// </summary>
        protected ViewModelBase(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
            : this()
        {
            Owner            = owner;
            ExecutionOptions = executionOptions;
        }

        /// <summary>
        /// The state that the view model's work runs under.
        /// </summary>
        protected Draritix.Basics.GlobalState Owner { get; set; }

        /// <summary>
        /// The execution options that the view model's work runs under.
        /// </summary>
        protected Draritix.Basics.ExecutionOptions ExecutionOptions { get; set; }

        /// <summary>
        /// The state under the name that the view models' work uses.
        /// </summary>
        protected Draritix.Basics.GlobalState owner => Owner;

        /// <summary>
        /// The execution options under the name that the view models' work uses.
        /// </summary>
        protected Draritix.Basics.ExecutionOptions executionOptions => ExecutionOptions;

        /// <summary>
        /// The value of a dependency property of this view model, as its type.
        /// </summary>
        protected T GetValue<T>(DependencyProperty property)
        {
            return (T)GetValue(property);
        }

        /// <summary>
        /// Sets the value of a dependency property of this view model.
        /// </summary>
        protected void SetValue<T>(DependencyProperty property, T value)
        {
            SetValue(property, value);
        }

        /// <summary>
        /// The <see cref="Dispatcher"/> associated with this ViewModel.
        /// </summary>
        protected Dispatcher CurrentDispatcher { get; private set; }

        /// <summary>
        /// If not in the context of the correct thread for this ViewModel 
        /// (as specified by the CurrentDispatcher), then the Invoke method will
        /// be used to cause the action to be executed on the correct context.
        /// 
        /// The reason for doing so (instead of BeginInvoke) is to help preserve
        /// the original stack trace if/when there is an exception.
        /// </summary>
        /// <param name="action">Action to be executed</param>
        protected void Execute(Action action)
        {
            // On the owning thread the action runs inline. Otherwise Invoke blocks the caller
            // until the dispatcher has run it.
            if (CurrentDispatcher.CheckAccess())
                action.Invoke();
            else
                CurrentDispatcher.Invoke((DispatcherPriority)EmbeddedDataReader.ReadInt32(4516), action);
        }

        /// <summary>
        /// Called when the ViewModel should be closed.  Raises the RequestClose event
        /// to give the View an opportunity to close itself.
        /// </summary>
        /// <param name="dialogResult">
        /// The dialog result to use if rertying the close
        /// through an attached dialog.
        /// </param>
        protected virtual void OnRequestClose(bool? dialogResult = null)
        {
            // With no subscribers the delegate is null, and calling it would throw.
            if (_requestClose != null)
                _requestClose(this, new RequestCloseEventArgs(dialogResult));
        }

        /// <summary>
        /// Asks the view's window to close with the dialog result given.
        /// </summary>
        protected void Close(bool? dialogResult = null)
        {
            OnRequestClose(dialogResult);
        }

        /// <summary>
        /// Determines if the ViewModel can be closed.
        /// </summary>
        /// <returns></returns>
        bool CanRequestClose()
        {
            // Enablement depends only on whether any RequestClose handler is attached, compared
            // against a value read at run time. It is not re-evaluated when handlers change unless
            // the command system requeries.
            return (_requestClose == null ? 1 : 0) == EmbeddedDataReader.ReadInt32(4520);
        }
    }
}
