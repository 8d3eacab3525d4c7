using System.Drawing;
using Draritix.Basics;
using Draritix.Data;


namespace Draritix.Producer.Windows.Forms;

/// <summary>   Design-time options to influence the user interface. </summary>
public class TextWithButtonOptions : IGenericUIComponentOptions
{

  /// <summary>   Gets the reference factory.   </summary>
  public IFactory ReferenceFactory { get; private set; }

  /// <summary>   Gets the reference image field.   </summary>
  public DatabaseColumn? ReferenceImageField { get; private set; }

  /// <summary>   Gets the get query object. </summary>
  public GetQueryObjectEventHandler? GetQueryObject { get; private set; }

  /// <summary>   Gets the custom query object.    </summary>
  public QueryObject? ReferenceQueryObject { get; private set; }

  /// <summary>   Gets the image entity field.   </summary>
  public DatabaseColumn? ImageEntityField { get; private set; }

  /// <summary>   Gets the reference label field.   </summary>
  public DatabaseColumn? ReferenceLabelField { get; private set; }

  /// <summary>   Gets the label field.   </summary>
  public DatabaseColumn? LabelField { get; private set; }

  /// <summary>   Gets the reference field.    </summary>
  public DatabaseColumn? ReferenceField { get; private set; }

  /// <summary>   Gets the empty image.  </summary>
  public Image EmptyImage { get; private set; }

  /// <summary>   Gets the could not find image.    </summary>
  public Image CouldNotFindImage { get; private set; }

  /// <summary>   Usage constructor.  </summary>
  /// <param name="owner">                  The owner. </param>
  /// <param name="executionOptions">       Options for controlling the execution. </param>
  /// <param name="referenceFactory">       The reference factory. </param>
  /// <param name="referenceImageField">    The reference image field. </param>
  /// <param name="referenceQueryObject">   The reference query object. </param>
  /// <param name="imageField">             The image field. </param>
  /// <param name="referenceLabelField">    (Optional) The reference label field. </param>
  /// <param name="labelField">             (Optional) The label field. </param>
  /// <param name="emptyImage">             (Optional) The empty image. </param>
  /// <param name="couldNotFindImage">      (Optional) The could not find image. </param>
  /// <param name="referenceField">         (Optional) The reference field. </param>
  /// <param name="getQueryObject">         (Optional) The get query object. </param>
  /// <exception cref="DraritixSystemException">   Reference factory cannot be null. </exception>
  public TextWithButtonOptions
  (
    GlobalState           owner,
    ExecutionOptions executionOptions,
    IFactory              referenceFactory,
    DatabaseColumn        referenceImageField,
    QueryObject         referenceQueryObject,
    DatabaseColumn        imageField,
    DatabaseColumn?       referenceLabelField = null,
    DatabaseColumn?       labelField          = null,
    Image?                emptyImage          = null,
    Image?                couldNotFindImage   = null,
    DatabaseColumn?       referenceField      = null,
    GetQueryObjectEventHandler getQueryObject = null
  )
  {
    // Only the factory is checked. Every other argument may be null and is stored as given.
    if (referenceFactory == null)
    {
      // Thrown before any property is set, so no half-filled options object exists. Each
      // constructor uses its own code, so the failing overload can be told apart.
      throw new DraritixSystemException(
           owner,
           executionOptions,
            "itgentbs001",
            "Reference factory cannot be null.",
            null,
            null,
            null,
            null!,
            false);
    }

    ReferenceFactory      = referenceFactory;
    ReferenceImageField   = referenceImageField;
    ReferenceQueryObject = referenceQueryObject;
    // The imageField argument is exposed as ImageEntityField.
    ImageEntityField      = imageField;
    ReferenceLabelField   = referenceLabelField;
    LabelField            = labelField;
    EmptyImage            = emptyImage;
    CouldNotFindImage     = couldNotFindImage;
    ReferenceField        = referenceField;
    GetQueryObject        = getQueryObject;
  }

  /// <summary>   Usage constructor.    </summary>
  /// <param name="owner">                  The owner. </param>
  /// <param name="executionOptions">       Options for controlling the execution. </param>
  /// <param name="referenceFactory">       The reference factory. </param>
  /// <param name="referenceQueryObject">   The reference query object. </param>
  /// <param name="getQueryObject">         (Optional) The get query object. </param>
  /// <exception cref="DraritixSystemException">   Reference factory cannot be null. </exception>
  public TextWithButtonOptions
  (
    GlobalState           owner,
    ExecutionOptions      executionOptions,
    IFactory              referenceFactory,
    QueryObject         referenceQueryObject             = null,
    GetQueryObjectEventHandler getQueryObject = null
  )
  {
    // Same rule as the full constructor: the factory is required, the query object and callback
    // may be null.
    if (referenceFactory == null)
    {
      // The code differs from the other constructor's so the source of the error is identifiable.
      throw new DraritixSystemException(
           owner,
           executionOptions,
            "itgentbs002",
            "Reference factory cannot be null.",
            null,
            null,
            null,
            null!,
            false);
    }

    // This overload has no image or label support. Those fields are set to null explicitly, and
    // ReferenceField is not assigned, so it keeps its default null.
    ReferenceFactory      = referenceFactory;
    ReferenceImageField   = null;
    ReferenceQueryObject = referenceQueryObject;
    ImageEntityField      = null;
    ReferenceLabelField   = null;
    LabelField            = null;
    EmptyImage            = null;
    CouldNotFindImage     = null;
    GetQueryObject        = getQueryObject;
  }

  /// <summary>   The older screens' form: without the state and execution options.   </summary>
  public TextWithButtonOptions(IFactory referenceFactory, DatabaseColumn referenceImageField, QueryObject referenceQueryObject, DatabaseColumn imageField, DatabaseColumn? referenceLabelField = null, DatabaseColumn? labelField = null, Image? emptyImage = null, Image? couldNotFindImage = null, DatabaseColumn? referenceField = null)
    : this(DefinitionState.Owner, DefinitionState.ExecutionOptions, referenceFactory, referenceImageField, referenceQueryObject, imageField, referenceLabelField, labelField, emptyImage, couldNotFindImage, referenceField)
  {
  }
}
