/*
 * Supplies the English texts of the errors raised while a provider configuration section is read.
 * These cover a missing provider element, a provider without a name or type attribute, and a type
 * that cannot be created or does not implement IProvider. The last two take the type name as {0}.
 */
namespace Draritix.Configuration.Properties
{
    /// <summary>
    /// Messages of the configuration section handlers.
    /// </summary>
    internal static class Messages
    {
        internal static string ProviderConfigurationErrorNoSection => "The configuration section has no 'provider' element.";

        internal static string ProviderConfigurationErrorNoName => "A provider in the configuration section has no 'name' attribute.";

        internal static string ProviderConfigurationErrorNoType => "A provider in the configuration section has no 'type' attribute.";

        internal static string ProviderTypeIsAbstract => "The provider type '{0}' can not be found or created.";

        internal static string ProviderTypeMustBeImplementIProviderInterface => "The provider type '{0}' must implement the IProvider interface.";
    }
}
