/*
 * Builds a single provider from the section's first element named "provider", taking its type from
 * the type attribute and letting the instance configure itself from that element.
 */
using System;
using System.Configuration;
using System.Xml;

namespace Draritix.Configuration
{
    public class ProviderSectionHandler : IConfigurationSectionHandler
    {
        public ProviderSectionHandler()
        {
        }

        public object Create(object parent, object configContext, XmlNode section)
        {
            // The indexer returns only the first matching child element, so any later provider
            // elements are ignored.
            var providersNode = section["provider"];
            if(providersNode == null)
            {
                throw new ConfigurationErrorsException(Properties.Messages.ProviderConfigurationErrorNoSection, section);
            }

            var typeAttribute = providersNode.Attributes["type"];
            string typeValue = typeAttribute == null ? null : typeAttribute.Value;
            if (typeValue == null)
            {
                throw new ConfigurationErrorsException(Properties.Messages.ProviderConfigurationErrorNoType, section);
            }

            // The type must have a public parameterless constructor.
            var provider = Activator.CreateInstance(Type.GetType(typeValue)) as IProvider;
            if (provider == null)
            {
                var message = string.Format(Properties.Messages.ProviderTypeMustBeImplementIProviderInterface, typeValue);
                throw new ConfigurationErrorsException(message, section);
            }

            // The provider receives the provider element, not the enclosing section.
            provider.Initialize(providersNode);

            // Callers get the provider itself, not a collection.
            return provider;
        }
    }
}
