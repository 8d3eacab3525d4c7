/*
 * Holds read-only registration data for one VSTO add-in, set once in the constructor, and derives
 * the distinct non-empty names it can be looked up by.
 */
using System;
using System.Collections.Generic;

namespace Draritix.SupportAssistant
{
    /// <summary>
    /// Bevat de gegevens van een VSTO add-in.
    /// </summary>
    internal class VstoAddInRegistration
    {
        public VstoAddInRegistration(string product, string friendlyName, string officeAppRegistryKey, string officeProductName, string[] processNames)
        {
            Product = product;
            FriendlyName = friendlyName;
            OfficeAppRegistryKey = officeAppRegistryKey;
            OfficeProductName = officeProductName;
            ProcessNames = processNames;
        }

        public string Product { get; }
        public string FriendlyName { get; }
        public string OfficeAppRegistryKey { get; }
        public string OfficeProductName { get; }
        /// <summary>
        /// The array is stored as passed, so later changes to the caller's array show here.
        /// </summary>
        public string[] ProcessNames { get; }

        public IEnumerable<string> AddinKeys
        {
            get
            {
                List<string> keys = new List<string>();

                foreach (string key in new[] { Product, FriendlyName })
                {
                    // Null or empty names are skipped and a repeated name is dropped, so Product
                    // "A" with FriendlyName "A" yields only ["A"], with Product kept first.
                    if (!string.IsNullOrEmpty(key) && !keys.Contains(key))
                    {
                        keys.Add(key);
                    }
                }

                return keys;
            }
        }
    }
}
