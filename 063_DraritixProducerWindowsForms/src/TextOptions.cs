/*
 * Holds read-only settings for a text component: the entity field that supplies an image, plus
 * optional images to show when the value is empty or cannot be found.
 */
using System.Drawing;

using Draritix.Data;
using Draritix.Producer.Data;

namespace Draritix.Producer.Windows.Forms
{
    public class TextOptions : IGenericUIComponentOptions
    {
        public TextOptions(EntityField imageField, Image emptyImage = null, Image couldNotFindImage = null)
        {
            ImageEntityField = imageField;
            EmptyImage = emptyImage;
            CouldNotFindImage = couldNotFindImage;
        }


        public EntityField ImageEntityField { get; private set; }

        public Image EmptyImage { get; private set; }
        public Image CouldNotFindImage { get; private set; }
    }
}
