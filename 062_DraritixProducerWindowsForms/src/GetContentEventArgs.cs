using System;


namespace Draritix.Producer.Windows.Forms;



/// <summary>

/// Event arguments of get-content event.

/// </summary>

public class GetContentEventArgs : EventArgs

{

  /// <summary>

  /// Default constructor.

  /// </summary>

  public GetContentEventArgs(int panelHeight)

  {

    // Stored unchecked; zero or negative heights are passed through.
    PanelHeight = panelHeight;

  }



  /// <summary>

  /// The height of the available panel.

  /// </summary>

  public int PanelHeight

  {

    get;

  }

}
