using System;



namespace Draritix.Producer.Windows.Forms;



/// <summary>

/// Event arguments to check if the searchgroup should be shown 

/// </summary>

public class CheckSearchGroupShowEventArgs: EventArgs

{

  // ----------------------------------------------------------------------

  /// <summary>

  /// Constructor with ISearchPanel as argument

  /// </summary>

  /// <param name="searchPanelBase">Relevant searchpanel for which the SearchGroup is be shown.</param>

  public CheckSearchGroupShowEventArgs(ISearchPanelBase searchPanelBase)

  {

    // Set once here; the private setter is not used elsewhere in this class.
    SearchPanelBase = searchPanelBase;

  }



  // ----------------------------------------------------------------------

  /// <summary>

  /// Getter for the control for which the Details Group is de shown.

  /// </summary>

  public ISearchPanelBase SearchPanelBase { get; private set; }

}
