/*
 * Picks the data template for the connection string editor from the kind of platform behind a
 * ConnectionStringEditViewModel, choosing between a database layout and a webservice layout.
 */
namespace Draritix.Producer.Windows.Forms
{
    using global::System.Windows;
    using global::System.Windows.Controls;

    public class ConnectionTypeSelector : DataTemplateSelector
    {
        public ConnectionTypeSelector()
        {
        }

        /// <summary>
        /// Both templates are supplied through these setters by whoever creates the selector, and
        /// an unset one yields null.
        /// </summary>
        public DataTemplate DatabaseTemplate { get; set; }
        public DataTemplate WebserviceTemplate { get; set; }

        public override DataTemplate SelectTemplate(object item, DependencyObject container)
        {
            ConnectionStringEditViewModel m = item as ConnectionStringEditViewModel;

            if (m != null)
            {
                // Database platforms are checked first; any other platform, or an item that is not
                // this view model, gets null.
                if (m.PlatformItem as DatabasePlatformBase != null)
                {
                    return DatabaseTemplate;
                }
                else if (m.PlatformItem as WebservicePlatformBase != null)
                {
                    return WebserviceTemplate;
                }
                else
                {
                    return null;
                }
            }
            else
            {
                return null;
            }
        }
    }
}
