using Draritix.Basics;

using Draritix.Data;

using System;



namespace Draritix.Producer.Windows.Forms;



/// <summary>

/// The arguments of a get-query-object event.

/// </summary>

public class GetQueryObjectEventArgs: EventArgs

{

  // ----------------------------------------------------------------------

  /// <summary>

  /// Constructor.

  /// </summary>

  /// <param name="owner">The owning global state. Required for diagnostics, tracing, profiling and mailing.</param>

  /// <param name="control">Relevant control for which a query object is requested.</param>

  /// <param name="name">Relevant control name.</param>

  /// <param name="entityField">The combination of the table and field alias key, shortKey alias name and field alias key name in one object. Required for diagnostics, tracing, profiling and mailing.</param>

  /// <param name="executionOptions">Options to control the execution instance.</param>

  public GetQueryObjectEventArgs(GlobalState owner, ExecutionOptions executionOptions, IGenericUIComponent control, DatabaseColumn entityField, string name)

  {

    // Owner and options are read-only and kept for diagnostics in handlers.
    Owner            = owner;

    ExecutionOptions = executionOptions;

    Control          = control;

    // Both the column and the control name identify the request; either may be null.
    DatabaseColumn   = entityField;

    // Name is set only here; the private setters are not used elsewhere in this class.
    Name             = name;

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

  /// Getter for the control for which a query object is requested.

  /// </summary>

  public IGenericUIComponent Control { get; private set; }



  // ----------------------------------------------------------------------

  /// <summary>

  /// Getter for key of the control for which a query object is requested.

  /// </summary>

  public DatabaseColumn DatabaseColumn { get; private set; }



  // ----------------------------------------------------------------------

  /// <summary>

  /// Getter for name of the control for which a query object is requested.

  /// </summary>

  public string Name { get; private set; }



}
