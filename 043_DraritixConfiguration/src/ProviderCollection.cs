/*
 * Holds named providers, giving lookup by name and enumeration in the order they were added, by
 * keeping a dictionary and a list in step.
 */
using System.Collections;
using System.Collections.Generic;

namespace Draritix.Configuration
{
    public sealed class ProviderCollection : IEnumerable<KeyValuePair<string, IProvider>>
    {
        readonly Dictionary<string, IProvider> m_providers;
        /// <summary>
        /// Mirrors m_providers as a list so enumeration follows Add order, which the dictionary
        /// does not promise.
        /// </summary>
        readonly List<KeyValuePair<string, IProvider>> m_orderedProviders;

        public ProviderCollection()
        {
            m_providers = new Dictionary<string, IProvider>();
            m_orderedProviders = new List<KeyValuePair<string, IProvider>>();
        }

        public IProvider this[string name]
        {
            get
            {
                IProvider foundProvider;
                if(m_providers.TryGetValue(name, out foundProvider))
                {
                    return foundProvider;
                }
                // An unknown name yields null instead of throwing.
                return null;
            }
        }

        internal void Add(string name, IProvider provider)
        {
            // Dictionary.Add throws on a duplicate name before the list is touched, so the two
            // stay in step.
            m_providers.Add(name, provider);
            m_orderedProviders.Add(new KeyValuePair<string, IProvider>(name, provider));
        }

        internal void Remove(string name)
        {
            bool removed = m_providers.Remove(name);
            if(removed)
            {
                // The list is scanned only when the name was present, and since names are unique
                // this drops exactly one pair.
                m_orderedProviders.RemoveAll(kv => kv.Key == name);
            }
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return m_orderedProviders.GetEnumerator();
        }

        public IEnumerator<KeyValuePair<string, IProvider>> GetEnumerator()
        {
            return m_orderedProviders.GetEnumerator();
        }
    }
}
