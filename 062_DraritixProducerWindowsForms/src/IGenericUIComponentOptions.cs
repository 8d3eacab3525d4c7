namespace Draritix.Producer.Windows.Forms;



/// <summary>

/// Base class for options of the generic producer UI components.

/// </summary>

public class IGenericUIComponentOptions

{

}
