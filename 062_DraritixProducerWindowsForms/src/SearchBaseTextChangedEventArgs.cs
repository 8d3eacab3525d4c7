using Draritix.Basics;

using Draritix.Data;

using System;

using System.Windows.Forms;



namespace Draritix.Producer.Windows.Forms;



/// <summary>

/// Event arguments of a search term changed.

/// </summary>

public class SearchBaseTextChangedEventArgs : EventArgs

{

  /// <summary>

  /// The arguments

  /// </summary>

  public SearchBaseTextChangedEventArgs(ISearchBase searchBase, DatabaseColumn entityField)

  {

    // Both values are stored as given; null is not checked.
    SearchBase = searchBase;

    DatabaseColumn  = entityField;

  }



  /// <summary>

  /// Search base for which this event is triggered.

  /// </summary>

  public ISearchBase SearchBase { get; private set; }



  /// <summary>

  /// The combination of the table and field alias key, shortKey alias name and field alias key name in one object. Required for diagnostics, tracing, profiling and mailing.

  /// </summary>

  public DatabaseColumn DatabaseColumn { get; private set; }

}
