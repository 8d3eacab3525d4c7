using System.Drawing;
using Draritix.Data;


namespace Draritix.Producer.Windows.Forms;
/// <summary>   Design-time options to influence the user interface. </summary>
public class TextOptions : IGenericUIComponentOptions
{
    /// <summary>   Gets the image entity field.   </summary>
    public DatabaseColumn? ImageEntityField { get; private set; }

    /// <summary>   Gets the empty image.  </summary>
    public Image? EmptyImage { get; private set; }

    /// <summary>   Gets the could not find image.    </summary>
    public Image? CouldNotFindImage { get; private set; }

    /// <summary>   Usage Constructor.    </summary>
    public TextOptions
    (
       DatabaseColumn?  imageField,
        Image?                emptyImage        = null,
        Image?                couldNotFindImage = null
    )
    {
        // All three values may be null. Nothing is validated or defaulted here.
        ImageEntityField      = imageField;
        EmptyImage            = emptyImage;
        CouldNotFindImage     = couldNotFindImage;
    }
}
