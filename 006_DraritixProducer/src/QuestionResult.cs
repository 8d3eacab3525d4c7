namespace Draritix.Producer;

/// <summary>
/// Nullable results elsewhere use null as an extra state beside these values. All and None are
/// remembered answers that apply to every later dialog or to none of them, and each replaces two
/// older codes, one of them a number.
/// </summary>
public enum QuestionResult
{
    /// <summary>
    /// Yes, continue with this dialog and subsequent ones.
    /// </summary>
    Yes,

    /// <summary>
    /// No, don't do anything with this dialog (and if present with subsequent ones).
    /// </summary>
    No,

    /// <summary>
    /// Cancel the operation, don't do anything with the subsequent dialogs.
    /// Derived from old message codes <code>cancel_operation_no_further_dialogs</code> and <code>cancel_operation_process</code>.
    /// </summary>
    Cancel,

    /// <summary>
    /// Show the dialog anyway.
    /// </summary>
    OK,

    /// <summary>
    /// Derived from old message codes <code>continue_operation_all_dialogs</code> and <code>-1</code>.
    /// </summary>
    All,

    /// <summary>
    /// Derived from old message codes <code>continue_operation_no_dialog</code> and <code>0</code>.
    /// </summary>
    None,
}
