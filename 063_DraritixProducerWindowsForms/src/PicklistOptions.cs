using Draritix.Data;
using System.Drawing;

namespace Draritix.Producer.Windows.Forms
{
    /// <summary>
    /// Options for a picklist.
    /// </summary>
    public class PicklistOptions : IGenericUIComponentOptions
    {
        /// <summary>
        /// Initializes a new instance.
        /// </summary>
        /// <param name="factory">Factory to use for the definition of the picklist.</param>
        /// <param name="displayField">Field in the factory to use for display.</param>
        /// <param name="valueField">Field in the factory to use for the values.</param>
        /// <param name="imageField">Field in the factory to use for displaying images.</param>
        /// <param name="getFilterObject">Function to call when a filter object is required.</param>
        /// <param name="filterObject">Filter object to use for retrieving picklist items.</param>
        /// <param name="emptyImage">Image displayed when no image could be retrieved.</param>
        /// <param name="couldNotFindImage">Image displayed when no image could be retrieved.</param>
        public PicklistOptions(
            IFactory factory,
            EntityField displayField, 
            EntityField valueField,
            EntityField imageField = null,
            GetFilterObjectEventHandler getFilterObject = null,
            FilterObject filterObject = null,
            Image emptyImage = null,
            Image couldNotFindImage = null)
        {
            // This constructor takes the field objects and leaves the member names null. Exactly
            // one of the two pairs is set, depending on the constructor used.
            Factory = factory;
            DisplayField = displayField;
            ValueField = valueField;
            ImageField = imageField;
            // Both the fixed filter object and the callback are stored. Which one is used is left
            // to the consumer of these options.
            FilterObject = filterObject;
            GetFilterObject = getFilterObject;
            DisplayMember = null;
            ValueMember = null;
            EmptyImage = emptyImage;
            CouldNotFindImage = couldNotFindImage;
        }

        /// <summary>
        /// Initializes a new instance.
        /// </summary>
        /// <param name="factory">Factory to use for the definition of the picklist.</param>
        /// <param name="displayMember">Member to use for display of this property.</param>
        /// <param name="valueMember">Member to store as the value of this property.</param>
        /// <param name="imageField">Field in the factory to use for displaying images.</param>
        /// <param name="getFilterObject">Function to call when a filter object is required.</param>
        /// <param name="filterObject">Filter object to use for retrieving picklist items.</param>
        /// <param name="emptyImage">Image displayed when no image could be retrieved.</param>
        /// <param name="couldNotFindImage">Image displayed when no image could be retrieved.</param>
        public PicklistOptions(
            IFactory factory,
            string displayMember, 
            string valueMember,
            EntityField imageField = null,
            GetFilterObjectEventHandler getFilterObject = null,
            FilterObject filterObject = null,
            Image emptyImage = null,
            Image couldNotFindImage = null)
        {
            // This constructor takes member names and leaves the field objects null, the reverse
            // of the other constructor.
            Factory = factory;
            DisplayField = null;
            ValueField = null;
            ImageField = imageField;
            FilterObject = filterObject;
            GetFilterObject = getFilterObject;
            // The names are stored as given, without checks; null or empty names are kept as they
            // are.
            DisplayMember = displayMember;
            ValueMember = valueMember;
            // EmptyImage and CouldNotFindImage are separate, so a missing image and an image that
            // fails to load can be shown differently.
            EmptyImage = emptyImage;
            CouldNotFindImage = couldNotFindImage;
        }

        /// <summary>
        /// Field in the factory to use for displaying images.
        /// </summary>
        public EntityField ImageField { get; private set; }

        /// <summary>
        /// Image shown when no image is found.
        /// </summary>
        public Image EmptyImage { get; private set; }

        /// <summary>
        /// Image shown when image is there, but we could not find it.
        /// </summary>
        public Image CouldNotFindImage { get; private set; }

        /// <summary>
        /// Factory to use for the definition of the picklist.
        /// </summary>
        public IFactory Factory { get; private set; }

        /// <summary>
        /// Function to call when a filter object is required.
        /// </summary>
        public GetFilterObjectEventHandler GetFilterObject { get; private set; }

        /// <summary>
        /// Field in the factory to use for display.
        /// </summary>
        public EntityField DisplayField { get; private set; }

        /// <summary>
        /// Field in the factory to use for the values.
        /// </summary>
        public EntityField ValueField { get; private set; }

        /// <summary>
        /// Filter object to use for retrieving picklist items.
        /// </summary>
        public FilterObject FilterObject { get; private set; }

        /// <summary>
        /// Member to use for display of this property.
        /// </summary>
        public string DisplayMember { get; private set; }

        /// <summary>
        /// Member to use for display of this property.
        /// </summary>
        public string ValueMember { get; private set; }
    }
}
