using System;

namespace Draritix.Producer.Windows.Forms
{
  /// <summary>
  /// Is raised when a button is clicked.
  /// </summary>
  public class DetailsEditBaseButtonClickedEventArgs : EventArgs
  {
    /// <summary>
    /// Constructor.
    /// </summary>
    public DetailsEditBaseButtonClickedEventArgs(IDetailsEditBase detailsEditBase, DetailsEditFieldDefinition cellDefinition)
    {
      // Stores the editor and the clicked cell's definition as given. The private setters let
      // handlers read them but not replace them.
      DetailsEditBase = detailsEditBase;
      CellDefinition = cellDefinition;
    }

    /// <summary>
    /// Get the details editor.
    /// </summary>
    public IDetailsEditBase DetailsEditBase { get; private set; }

    /// <summary>
    /// Get the cell definition.
    /// </summary>
    public DetailsEditFieldDefinition CellDefinition { get; private set; }
  }
}
