using Draritix.Basics;

using Draritix.Data;

using System;

using System.Windows.Forms;



namespace Draritix.Producer.Windows.Forms;



/// <summary>

/// Event arguments for get list query object.

/// </summary>

public class GetListQueryObjectEventArgs : EventArgs

{

  // ----------------------------------------------------------------------

  /// <summary>

  /// Constructor.

  /// </summary>

  /// <param name="owner">The owning global state. Required for diagnostics, tracing, profiling and mailing.</param>

  /// <param name="listBase">Relevant list base</param>

  /// <param name="entityField">The combination of the table and field alias key, shortKey alias name and field alias key name in one object. Required for diagnostics, tracing, profiling and mailing.</param>

  /// <param name="executionOptions">Options to control the execution instance.</param>

  public GetListQueryObjectEventArgs(GlobalState owner, ExecutionOptions executionOptions, IListBase listBase, DatabaseColumn entityField)

  {

    // Owner and options travel with the request so handlers can report failures in the same
    // context.
    Owner            = owner;

    ExecutionOptions = executionOptions;

    ListBase         = listBase;

    // The column identifies which field the list is requested for; stored as given, null is not
    // checked.
    DatabaseColumn   = entityField;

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

  /// Relevant control for the GetListQueryObject

  /// </summary>

  public IListBase ListBase { get; }



  // ----------------------------------------------------------------------

  /// <summary>

  /// DatabaseColumn to return the listbase

  /// </summary>

  public DatabaseColumn DatabaseColumn { get; }
}
