using Draritix.Basics;

using Draritix.Data;

using System;



namespace Draritix.Producer.Windows.Forms;



/// <summary>

/// Event arguments for a search item selected event.

/// </summary>

public class SearchItemSelectedEventArgs : EventArgs

{

  // ----------------------------------------------------------------------

  /// <summary>

  /// Constructor with item and some strings

  /// </summary>

  /// <param name="owner">The owning global state. Required for diagnostics, tracing, profiling and mailing.</param>

  /// <param name="item">Edited object</param>

  /// <param name="tableShortKey">Short table key the item is in</param>

  /// <param name="naturalKeyValue">Natural key of the item</param>

  /// <param name="executionOptions">Options to control the execution instance.</param>

  public SearchItemSelectedEventArgs(GlobalState owner, ExecutionOptions executionOptions, IEntity item, string tableShortKey, string naturalKeyValue)

  {

    // Owner and options are fixed, while item, table short key and natural key stay settable so
    // handlers can change them.
    Owner            = owner;

    ExecutionOptions = executionOptions;

    Item             = item;

    TableShortKey    = tableShortKey;

    // The natural key is kept as text, separate from the item itself; the item may be null.
    NaturalKey       = naturalKeyValue;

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

  /// Getter for the edited item

  /// </summary>

  public IEntity Item

  {

    get;

    set;

  }



  // ----------------------------------------------------------------------

  /// <summary>

  /// Getter for the table short key where the item is in

  /// </summary>

  public string TableShortKey

  {

    get;

    set;

  }



  // ----------------------------------------------------------------------

  /// <summary>

  /// Getter for the natural key of the item

  /// </summary>

  public string NaturalKey

  {

    get;

    set;

  }
}
