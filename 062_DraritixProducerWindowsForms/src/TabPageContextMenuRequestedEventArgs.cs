using System.Windows.Forms;

using System;



namespace Draritix.Producer.Windows.Forms;



/// <summary>

/// A context menu is requested for a tab page.

/// </summary>

public class TabPageContextMenuRequestedEventArgs: EventArgs

{

  // ----------------------------------------------------------------------

  /// <summary>

  /// Default constructor.

  /// </summary>

  /// <param name="tabPage">The tab page for which this event is triggered.</param>

  /// <param name="screenLocation">Location of the mouse click.</param>

  public TabPageContextMenuRequestedEventArgs(System.Windows.Forms.TabPage tabPage, System.Drawing.Point screenLocation)

  {

    // Screen coordinates, not relative to the tab page, so a menu can be shown directly at this
    // point.
    TabPage        = tabPage;

    ScreenLocation = screenLocation;

  }



  // ----------------------------------------------------------------------

  /// <summary>

  /// Gets the tab page for which this event is triggered.

  /// </summary>

  public System.Windows.Forms.TabPage TabPage { get; }



  // ----------------------------------------------------------------------

  /// <summary>

  /// Gets the location of the mouse click.

  /// </summary>

  public System.Drawing.Point ScreenLocation { get; }

}
