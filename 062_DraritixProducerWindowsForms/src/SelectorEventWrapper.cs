/*
 * Bundles an entity, the field being selected, a control, the related label, reference and image
 * fields, and two images into one object, so that a single value can be passed through selector
 * events. Properties are set only by the constructor.
 */
using System;
using Draritix.Data;
using System.Drawing;

namespace Draritix.Producer.Windows.Forms
{
  public class SelectorEventWrapper
  {
    /// <summary>
    /// The parameterless constructor leaves every property null.
    /// </summary>
    public SelectorEventWrapper() { }

    public SelectorEventWrapper(IEntity entity,
                              EntityField entityField,
                              Object control,
                              EntityField referenceLabelField,
                              EntityField labelField,
                              EntityField imageEntityField,
                              Image emptyImage,
                              Image couldNotFindImage,
                              EntityField referenceField)
    {
      Entity = entity;
      EntityField = entityField;
      Control = control;
      ReferenceLabelField = referenceLabelField;
      LabelField = labelField;
      // Each argument is assigned to the property of the same name, except imageEntityField, which
      // becomes ImageField; the parameter list puts emptyImage before couldNotFindImage.
      ImageField = imageEntityField;
      EmptyImage = emptyImage;
      CouldNotFindImage = couldNotFindImage;
      ReferenceField = referenceField;
    }

    public IEntity Entity { get; private set; }
    public EntityField EntityField { get; private set; }
    public EntityField ImageField { get; private set; }
    public Object Control { get; private set; }
    public EntityField ReferenceLabelField { get; private set; }
    public EntityField LabelField { get; private set; }
    public Image CouldNotFindImage { get; private set; }
    public Image EmptyImage { get; private set; }
    public EntityField ReferenceField { get; private set; }
  }

}
