/*
 * Holds one property grid field's settings, all fixed at construction except DatabaseColumn and
 * Name; PropertyFieldDescriptor reads them to name, type and guard the grid row.
 */
using System;
using Draritix.Data;

namespace Draritix.Producer.Windows.Forms
{
    /// <summary>
    /// One field of a property grid category: the entity field it shows, its label, options, place, format and pick
    /// list (written from its callers, PropertyCategoryDefinition.Add and PropertyGridBase, as DetailsFieldDefinition
    /// holds a details field).
    /// </summary>
    public class PropertyFieldDefinition
    {
        /// <summary>
        /// Each argument is stored unchanged. DatabaseColumn is not a parameter, so it stays null
        /// until assigned, and until then the descriptor shows the row read-only with no value.
        /// </summary>
        public PropertyFieldDefinition(
            EntityField entityField,
            string name,
            PropertyFieldOptions options,
            int position,
            string format,
            GetPropertyContentEventHandler getContent,
            string displayControl = null,
            string pickListDisplayMember = null,
            string pickListValueMember = null,
            IFactory pickListFactory = null,
            EntityField pickListDisplayField = null,
            EntityField pickListValueField = null,
            GetPropertyGridFilterObjectEventHandler getPickListFilterObject = null,
            bool? mandatory = null,
            bool? readOnly = false,
            IGenericUIComponentOptions controlOptions = null)
        {
            EntityField = entityField;
            Name = name;
            Options = options;
            Position = position;
            Format = format;
            GetContent = getContent;
            DisplayControl = displayControl;
            PickListDisplayMember = pickListDisplayMember;
            PickListValueMember = pickListValueMember;
            PickListFactory = pickListFactory;
            PickListDisplayField = pickListDisplayField;
            PickListValueField = pickListValueField;
            GetPickListFilterObject = getPickListFilterObject;
            Mandatory = mandatory;
            ReadOnly = readOnly;
            ControlOptions = controlOptions;
        }

        public EntityField EntityField { get; }
        /// <summary>
        /// This is settable so it can be filled after construction. Its Name takes precedence over
        /// Name as the descriptor's property name, and its DotnetDataType gives the row's type.
        /// </summary>
        public DatabaseColumn DatabaseColumn { get; set; }
        /// <summary>
        /// When set, this is the row's display name, and GetKeywords translates it into a search
        /// keyword.
        /// </summary>
        public string Name { get; set; }
        public PropertyFieldOptions Options { get; }
        public int Position { get; }
        public string Format { get; }
        public GetPropertyContentEventHandler GetContent { get; }
        public string DisplayControl { get; }
        public string PickListDisplayMember { get; }
        public string PickListValueMember { get; }
        public IFactory PickListFactory { get; }
        public EntityField PickListDisplayField { get; }
        public EntityField PickListValueField { get; }
        public GetPropertyGridFilterObjectEventHandler GetPickListFilterObject { get; }
        public bool? Mandatory { get; }
        /// <summary>
        /// This defaults to false. The descriptor treats only true as read-only, so null and false
        /// behave alike.
        /// </summary>
        public bool? ReadOnly { get; }
        public IGenericUIComponentOptions ControlOptions { get; }
    }
}
