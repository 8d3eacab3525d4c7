using System;

using System.Windows.Forms;



namespace Draritix.Producer.Windows.Forms;



/// <summary>

/// The event arguments of a title changed event. 

/// </summary>

public class TitleChangedEventArgs : EventArgs

{

  /// <summary>

  /// Constructor which takes the named control for which a title is changed as arguments.

  /// </summary>

  /// <param name="control">Relevant control for which title changed.</param>

  public TitleChangedEventArgs(System.Windows.Forms.Control control)

  {

    // Stored as given; null is not rejected.
    Control = control;

  }



  //------------------------------------------------------



  /// <summary>

  /// Getter for the control for which the title changed.

  /// </summary>

  public System.Windows.Forms.Control Control { get; }

}
