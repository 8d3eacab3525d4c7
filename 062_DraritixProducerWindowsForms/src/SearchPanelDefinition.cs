using System;


namespace Draritix.Producer.Windows.Forms;

/// <summary>   Represents a specific search panel.   </summary>
public class SearchPanelDefinition
{
  /// <summary>   Gets the type of the control.   </summary>
  public Type ControlType { get; private set; }

  /// <summary>   Gets the is default.    </summary>
  public bool IsDefault { get; private set; }

  /// <summary>   Gets the check tab show. </summary>
  public CheckTabShowEventHandler? CheckTabShow { get; private set; }

  /// <summary>   Constructor.    </summary>
  public SearchPanelDefinition(Type controlType, CheckTabShowEventHandler? checkTabShow, bool isDefault)
  {
    // Stored unchecked. Nothing here keeps more than one panel in a collection from being marked
    // as default.
    ControlType = controlType;
    CheckTabShow = checkTabShow;
    IsDefault = isDefault;
  }
}
