using System;



namespace Draritix.Producer.Windows.Forms;



/// <summary>

/// Event arguments to check if the details group should be shown

/// </summary>

public class CheckDetailsGroupShowEventArgs: EventArgs

{

  // ----------------------------------------------------------------------

  /// <summary>

  /// Constructor

  /// </summary>

  public CheckDetailsGroupShowEventArgs(IDetailsBase detailsBase)

  {

    // Set once here; the private setter is not used elsewhere in this class.
    DetailsBase = detailsBase;

  }



  // ----------------------------------------------------------------------

  /// <summary>

  /// Getter for the control for which the Details Group  is shown.

  /// </summary>

  public IDetailsBase DetailsBase { get; private set; }

}
