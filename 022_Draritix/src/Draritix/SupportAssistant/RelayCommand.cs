/*
 * Wraps an action delegate and an optional predicate as an ICommand that a bound control can run
 * and query. Execute runs the action and then raises CanExecuteChanged, so listeners re-query
 * CanExecute after every run; UpdateCanExecuteState raises it on demand.
 */
using System;
using System.Windows.Input;

namespace Draritix.SupportAssistant
{
    /// <inheritdoc />
    public class RelayCommand : ICommand
    {
        private readonly Predicate<object> _canExecute;
        private readonly Action<object> _executeAction;
        private EventHandler _canExecuteChanged;

        /// <summary>
        /// Constructor with precondition.
        /// </summary>
        /// <param name="executeAction">Action to perform for a relay command.</param>
        /// <param name="canExecute">The validation to perform before the relay command can execute.</param>
        public RelayCommand(Action<object> executeAction, Predicate<object> canExecute = null)
        {
            _canExecute = canExecute;
            _executeAction = executeAction;
        }

        /// <inheritdoc />
        public bool CanExecute(object parameter)
        {
            // A null predicate leaves the command always enabled.
            return _canExecute == null || _canExecute(parameter);
        }

        public void UpdateCanExecuteState()
        {
            _canExecuteChanged?.Invoke(this, new EventArgs());
        }

        /// <inheritdoc />
        public void Execute(object parameter)
        {
            // A null action makes Execute only raise the notification below.
            _executeAction?.Invoke(parameter);

            // Raised after the action so listeners see state the action may have changed.
            UpdateCanExecuteState();
        }

        /// <inheritdoc />
        public event EventHandler CanExecuteChanged
        {
            add
            {
                var handler = _canExecuteChanged;
                EventHandler canExecuteChanged;
                do
                {
                    canExecuteChanged = handler;
                    var value2 = (EventHandler)Delegate.Combine(canExecuteChanged, value);
                    // Swap in the combined delegate only if the field still holds what was read;
                    // if another thread changed it meanwhile, retry with that newer value.
                    handler = System.Threading.Interlocked.CompareExchange(ref _canExecuteChanged, value2, canExecuteChanged);
                }
                while ((object)handler != (object)canExecuteChanged);
            }

            remove
            {
                var handler = _canExecuteChanged;
                EventHandler canExecuteChanged;
                do
                {
                    canExecuteChanged = handler;
                    // Same retry loop as add; removing an unsubscribed handler leaves the list
                    // unchanged.
                    var value2 = (EventHandler)Delegate.Remove(canExecuteChanged, value);
                    handler = System.Threading.Interlocked.CompareExchange(ref _canExecuteChanged, value2, canExecuteChanged);
                }
                while ((object)handler != (object)canExecuteChanged);
            }
        }
    }
}
