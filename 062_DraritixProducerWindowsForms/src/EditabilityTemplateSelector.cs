using System.Windows;
using System.Windows.Controls;

using Draritix.Data;

namespace Draritix.Producer.Windows.Forms
{
    /// <summary>
    /// Selects the data template based on the editability of an item.
    /// </summary>
    public class EditabilityTemplateSelector : DataTemplateSelector
    {
        public EditabilityTemplateSelector()
        {
        }

        public DataTemplate AutoTemplate { get; set; }
        public DataTemplate ReadOnlyTemplate { get; set; }
        public DataTemplate HiddenTemplate { get; set; }

        /// <summary>
        /// The item must be a FilterObject; any other type makes the cast throw.
        /// </summary>
        public override DataTemplate SelectTemplate(object item, DependencyObject container)
        {
            Editability? editability = ((FilterObject)item).GetDefaultEditability();
            // A null editability, or a value other than the three handled, falls through to a null
            // template.
            if (editability != null)
            {
                switch (editability.Value)
                {
                    case Editability.Auto:
                        // A template property that was never set also returns null.
                        return AutoTemplate;

                    case Editability.Hidden:
                        return HiddenTemplate;

                    case Editability.ReadOnly:
                        return ReadOnlyTemplate;
                }
            }
            return null;
        }
    }

    /// <summary>
    /// The default editability of a filter object, which the template selector reads: 045's FilterObject holds none, and
    /// how it is made is in no file, so it is declared absent.
    /// </summary>
    internal static class FilterObjectEditability
    {
        public static Editability? GetDefaultEditability(this FilterObject filterObject)
        {
            throw new System.NotSupportedException("The default editability of a filter object is not part of the source.");
        }
    }
}
