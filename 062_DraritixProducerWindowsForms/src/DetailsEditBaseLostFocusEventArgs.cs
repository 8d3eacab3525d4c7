using System;

namespace Draritix.Producer.Windows.Forms
{
  /// <summary>
  /// Is raised when a cell lost focus.
  /// </summary>
  public class DetailsEditBaseLostFocusEventArgs : EventArgs
  {
    /// <summary>
    /// Constructor.
    /// </summary>
    public DetailsEditBaseLostFocusEventArgs(IDetailsEditBase detailsEditBase, DetailsEditFieldDefinition cellDefinition)
    {
      // Carries the editor and the definition of the cell that lost focus. Both are set once here
      // and are read-only to handlers.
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
