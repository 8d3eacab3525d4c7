using System.Windows;
using System.Windows.Controls;

using Draritix.Basics;

namespace Draritix.Producer.Windows.Forms
{
    /// <summary>
    /// Selector of a user message template.
    /// </summary>
    public class UserMessageItemTemplateSelector : DataTemplateSelector
    {
        /// <summary>
        /// Template for user messages without action.
        /// </summary>
        public DataTemplate DefaultTemplate { get; set; }

        /// <summary>
        /// Template for user messages with action.
        /// </summary>
        public DataTemplate WithLinkTemplate { get; set; }

        /// <inheritdoc />
        public override DataTemplate SelectTemplate(
            object item,
            DependencyObject container)
        {
            UserMessage fe = item as UserMessage;
            if (fe != null)
            {
                // Any message with HasAction1 set uses the link template; all others use the
                // default.
                if (fe.HasAction1)
                {
                    return this.WithLinkTemplate;
                }
                else
                {
                    return this.DefaultTemplate;
                }
            }

            // Non-UserMessage items get null, which leaves the template choice to WPF's default.
            return null;
        }
    }
}
