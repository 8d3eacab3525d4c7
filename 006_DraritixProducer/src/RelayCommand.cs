using System;
using System.Windows.Input;

namespace Draritix.Producer;
/// <summary>
/// Relays a command.
/// </summary>
public class RelayCommand : ICommand
{
    private readonly Predicate<object?>? _canExecute;

    private readonly Action<object?> _executeAction;

    /// <summary>
    /// Create a command that executes the indicated action.
    /// </summary>
    /// <param name="executeAction">The action to execute.</param>
    /// <param name="canExecute">Optional indicator of the ability to execute the action.</param>
    public RelayCommand(Action<object?> executeAction, Predicate<object?>? canExecute = null)
    {
        // canExecute may be null, meaning the command can always execute.
        _canExecute = canExecute;
        _executeAction = executeAction;
    }

    private EventHandler? _canExecuteChanged;

    /// <summary>
    /// Event to indicate the possibility of the action.
    /// </summary>
    public event EventHandler CanExecuteChanged
    {
        // Handlers are stored only in this instance and are raised only by UpdateCanExecuteState,
        // not by the command manager.
        add => _canExecuteChanged += value;

#pragma warning disable CA1030 // Eventhandler triggers
        remove => _canExecuteChanged -= value;
#pragma warning restore CA1030 // Eventhandler triggers
    }

    /// <summary>
    /// Executes a command.
    /// </summary>
    /// <param name="parameter">Ignored.</param>
    /// <returns>True if command can be executed.</returns>
    public bool CanExecute(Object? parameter) => _canExecute == null || _canExecute(parameter);
#pragma warning restore CA1030 // Eventhandler triggers

    /// <summary>
    /// Indicates a command's state has been changed.
    /// </summary>
    public void UpdateCanExecuteState()
    {
        // Call this whenever the predicate's inputs change; bound controls are not asked again
        // otherwise.
        _canExecuteChanged?.Invoke(this, new EventArgs());
    }
    /// <summary>
    /// Executes a command.
    /// </summary>
    /// <param name="parameter">Ignored.</param>
    public void Execute(Object? parameter)
    {
        _executeAction?.Invoke(parameter);

        // Raised after every execution, because the action may have changed what the predicate
        // sees.
        UpdateCanExecuteState();
    }
}
