using Draritix.Basics;



using System;



namespace Draritix.Producer.Windows.Forms;



/// <summary>

/// The event arguments of the custom check of a tab show event.

/// </summary>

public class CheckTabShowEventArgs: EventArgs

{

  // ----------------------------------------------------------------------

  /// <summary>

  /// Constructor

  /// </summary>

  /// <param name="owner">The owning global state. Required for diagnostics, tracing, profiling and mailing.</param>

  /// <param name="control">Relevant control for which the tab is shown.</param>

  /// <param name="executionOptions">Options to control the execution instance.</param>

  public CheckTabShowEventArgs(IGenericUIComponent control)
    : this(GlobalState.ForMethod(nameof(CheckTabShowEventArgs)), new ExecutionOptions(nameof(CheckTabShowEventArgs)), control)
  {
  }

  public CheckTabShowEventArgs(GlobalState owner, ExecutionOptions executionOptions, IGenericUIComponent control)

  {

    // Owner and options are passed on so handlers can raise exceptions and trace with the same
    // context.
    Owner            = owner;

    ExecutionOptions = executionOptions;

    // The shown control is fixed; only Reason can be changed by a handler.
    Control          = control;

  }



  // ----------------------------------------------------------------------

  /// <summary>

  /// The owning global state.

  /// </summary>

  public GlobalState Owner { get; }



  // ----------------------------------------------------------------------

  /// <summary>

  /// Optional options to control the execution instance.

  /// </summary>

  public ExecutionOptions ExecutionOptions { get; }



  // ----------------------------------------------------------------------

  /// <summary>

  /// Getter for the control for which the tab is shown.

  /// </summary>

  public IGenericUIComponent Control { get; }



  // ----------------------------------------------------------------------

  /// <summary>

  /// Hopefully reason why the tab is shown or not.

  /// </summary>

  public string Reason { get; set; }
}
