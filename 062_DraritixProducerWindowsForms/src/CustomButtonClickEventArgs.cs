using System;



namespace Draritix.Producer.Windows.Forms;



/// <summary>

/// Event arguments for a custom button click.

/// </summary>

public class CustomButtonClickEventArgs: EventArgs

{

  /// <summary>

  /// Constructor.

  /// </summary>

  /// <param name="key">Key of the custom button.</param>

  public CustomButtonClickEventArgs(string key)

  {

    // Stored as given; null is not rejected.
    Key = key;

  }



  /// <summary>

  /// Key of the custom button which was clicked.

  /// </summary>

  public string Key { get; }

}
