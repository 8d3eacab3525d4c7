/*
 * Holds read-only settings for a text component with a button that refers to other entities. These
 * include the factory and filter used to reach those entities, and image and label fields on both
 * the current and the referenced side. It also holds optional images for values that are empty or
 * not found.
 */
using System.Drawing;

using Draritix.Data;
using Draritix.Producer.Data;

namespace Draritix.Producer.Windows.Forms
{
    public class TextWithButtonOptions : IGenericUIComponentOptions
    {
        /// <summary>
        /// Every parameter after imageField is optional and defaults to null.
        /// </summary>
        public TextWithButtonOptions(IFactory referenceFactory, EntityField referenceImageField, FilterObject referenceFilterObject, EntityField imageField, EntityField referenceLabelField = null, EntityField labelField = null, Image emptyImage = null, Image couldNotFindImage = null, EntityField referenceField = null)
        {
            ReferenceFactory = referenceFactory;
            ReferenceImageField = referenceImageField;
            ReferenceFilterObject = referenceFilterObject;
            ImageEntityField = imageField;
            ReferenceLabelField = referenceLabelField;
            LabelField = labelField;
            EmptyImage = emptyImage;
            CouldNotFindImage = couldNotFindImage;
            ReferenceField = referenceField;
        }

        /// <summary>
        /// This shorter form sets only the factory and the optional filter. Every field and image
        /// property, including ReferenceField, which is not assigned here, stays null.
        /// </summary>
        public TextWithButtonOptions(IFactory referenceFactory, FilterObject referenceFilterObject = null)
        {
            ReferenceFactory = referenceFactory;
            ReferenceImageField = null;
            ReferenceFilterObject = referenceFilterObject;
            ImageEntityField = null;
            
            ReferenceLabelField = null;
            LabelField = null;

            EmptyImage = null;
            CouldNotFindImage = null;
        }

        public IFactory ReferenceFactory { get; private set; }
        public EntityField ReferenceImageField { get; private set; }
        public FilterObject ReferenceFilterObject { get; private set; }

        public EntityField ImageEntityField { get; private set; }

        public EntityField ReferenceLabelField { get; private set; }
        public EntityField LabelField { get; private set; }

        public EntityField ReferenceField { get; private set; }

        public Image EmptyImage { get; private set; }

        public Image CouldNotFindImage { get; private set; }
    }
}
