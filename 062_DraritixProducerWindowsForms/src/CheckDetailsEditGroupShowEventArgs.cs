using System;



namespace Draritix.Producer.Windows.Forms;



/// <summary>

/// Event arguments to check if the detailsEditGroup should be shown

/// </summary>

public class CheckDetailsEditGroupShowEventArgs: EventArgs

{

  // ----------------------------------------------------------------------

  /// <summary>

  /// Constructor

  /// </summary>

  public CheckDetailsEditGroupShowEventArgs(IDetailsEditBase detailsEditBase)

  {

    // Set once here; the private setter is not used elsewhere in this class.
    DetailsEditBase = detailsEditBase;

  }



  // ----------------------------------------------------------------------

  /// <summary>

  /// Getter for the control for which the DetailsEdit Group is shown.

  /// </summary>

  public IDetailsEditBase DetailsEditBase { get; private set; }

}
