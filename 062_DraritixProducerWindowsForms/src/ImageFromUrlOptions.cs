using System.Drawing;


namespace Draritix.Producer.Windows.Forms;



/// <summary>

/// Options for the image from URL component.

/// </summary>

public class ImageFromUrlOptions: IGenericUIComponentOptions

{

  /// <summary>

  /// Default constructor.

  /// </summary>

  public ImageFromUrlOptions(Image emptyImage = null)

  {

    // A null image is allowed and is the default.
    EmptyImage = emptyImage;

  }



  /// <summary>

  /// Open space image.

  /// </summary>

  public Image EmptyImage

  {

    get;

    private set;

  }

}
