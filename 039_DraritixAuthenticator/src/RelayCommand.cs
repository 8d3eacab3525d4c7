using System;
using System.Windows.Input;

namespace Draritix.Authenticator;

/// <inheritdoc cref="ICommand"/>
public class RelayCommand : ICommand
{
    /// <inheritdoc cref="ICommand.CanExecuteChanged"/>
    public event EventHandler? CanExecuteChanged;

    /// <summary>
    /// Init-only, so the export-only rule is fixed when the command is created.
    /// </summary>
    private readonly bool fDisabledWhenExportOnly;

    /// <summary>
    /// Whether the command is disabled when the product is export-only.
    /// </summary>
    public bool DisabledWhenExportOnly { get => fDisabledWhenExportOnly; init => this.fDisabledWhenExportOnly = value; }

    private readonly Predicate<object?>? fCanExecute;

    private readonly Action<object?> fExecuteAction;

    /// <summary>
    /// Constructor.
    /// </summary>
    /// <param name="executeAction">Action to execute.</param>
    /// <param name="canExecute">Optional check whether the action can execute.</param>
    public RelayCommand(Action<object?> executeAction, Predicate<object?>? canExecute = null)
    {
        fCanExecute  = canExecute;
        fExecuteAction   = executeAction;
    }

    /// <inheritdoc cref="ICommand.CanExecute"/>
    public bool CanExecute(object? parameter)
    {
        // The export-only check uses the current UTC time on every call, so the command can turn
        // off while the app runs.
        if (fDisabledWhenExportOnly && EndOfLife.IsExportOnly(DateTime.UtcNow))
        {
            return false;
        }

        return fCanExecute == null || fCanExecute(parameter);
    }

    /// <summary>
    /// Triggers a CanExecuteState immediately.
    /// </summary>
    public void UpdateCanExecuteState()
    {
        // Raised with empty EventArgs so bound controls query CanExecute again.
        CanExecuteChanged?.Invoke(this, new ());
    }

    /// <inheritdoc cref="ICommand.Execute"/>
    public void Execute(object? parameter)
    {
        // Execute repeats the check because callers can invoke a command without asking CanExecute
        // first.
        if (fDisabledWhenExportOnly && EndOfLife.IsExportOnly(DateTime.UtcNow))
        {
            return;
        }

        fExecuteAction?.Invoke(parameter);
        // Raised after each run, since the action may have changed what the predicate returns.
        UpdateCanExecuteState();
    }
}
