/*
 * Reads each provider element under the section, resolves its type attribute, creates an instance
 * and lets it configure itself before adding it under its name attribute. Any failure throws
 * ConfigurationErrorsException for the whole section, so no partial collection is returned.
 */
using System;
using System.Configuration;
using System.Xml;

namespace Draritix.Configuration
{

    /// <summary>
    /// Builds one collection from every child element of the section's "providers" element, in document
    /// order.
    /// </summary>
    public class ProviderCollectionSectionHandler : IConfigurationSectionHandler
    {
        public ProviderCollectionSectionHandler()
        {
        }

        public object Create(object parent, object configContext, XmlNode section)
        {
            var providers = new ProviderCollection();

            foreach (XmlNode providerNode in section["providers"].ChildNodes)
            {
                var child = providerNode;
                // Comments and whitespace text nodes are skipped.
                if (child.NodeType != XmlNodeType.Element)
                {
                    continue;
                }

                var name = null as string;
                if (!(child.Attributes["name"]  == null))
                {
                    name = child.Attributes["name"].Value;
                }

                string typeValue = null;

                if (!(child.Attributes["type"] == null))
                {
                    typeValue = child.Attributes["type"].Value;
                }

                // The name is checked before the type, so an element lacking both reports the
                // missing name.
                if (name == null)
                {
                    throw new ConfigurationErrorsException(Properties.Messages.ProviderConfigurationErrorNoName, section);
                }

                if (typeValue == null)
                {
                    throw new ConfigurationErrorsException(Properties.Messages.ProviderConfigurationErrorNoType, section);
                }

                // Type.GetType returns null when the name cannot be resolved; a name that is not
                // assembly-qualified is looked up only in the calling assembly and mscorlib.
                var type = Type.GetType(typeValue);

                if (type == null)
                {
                    var message = string.Format(Properties.Messages.ProviderTypeIsAbstract, typeValue);
                    throw new ConfigurationErrorsException(message, section);
                }

                // CreateInstance needs a public parameterless constructor, and a type that does
                // not implement IProvider is still constructed before the cast yields null.
                var provider = Activator.CreateInstance(type) as IProvider;
                if (provider == null)
                {
                    var message = string.Format(Properties.Messages.ProviderTypeMustBeImplementIProviderInterface, typeValue);
                    throw new ConfigurationErrorsException(message, section);
                }

                // The provider gets its own element, not the whole section, and is configured
                // before it is added.
                provider.Initialize(child);

                // A repeated name makes Add throw, which ends the whole section.
                providers.Add(name, provider);
            }

            return providers;
        }
    }
}
