using System;
using System.Collections.Generic;
using System.Linq;
using Draritix.Basics;

namespace Draritix.Data
{
    /// <summary>
    /// Provides overview of provider registrations
    /// </summary>
    public class ProviderRegistrations
        :IEnumerable<ProviderRegistration>
    {
        private List<ProviderRegistration> _providerRegistrations;

        /// <summary>
        /// Creates a new ProviderRegistrations instance.
        /// </summary>
        public ProviderRegistrations()
        {
            // Initial capacity of 100 only avoids early regrowth; it is not a limit on the number
            // of registrations.
            _providerRegistrations = new List<ProviderRegistration>(100);
        }
       
        /// <summary>
        /// Adds the provider registration.
        /// </summary>
        /// <param name="owner">Global state of the process.</param>
        /// <param name="executionOptions">Execution options for the generated command.</param>
        /// <param name="providerRegistration">Provider registration to add.</param>
        public void
        Add(GlobalState                                   owner,
            ExecutionOptions                              executionOptions,
            ProviderRegistration                          providerRegistration)
        {
            // A null entry is refused up front so the order lookup below never dereferences null.
            if (providerRegistration == null)
            {
                throw
                    new DraritixSystemException(owner,
                                                 executionOptions,
                                                 "itgenprn001",
                                                 "Missing provider registration.");
            }

            var newHandlingOrder = providerRegistration.HandlingOrder;
            // The list itself is the lock, so the conflict check and the add happen as one step
            // and two concurrent callers cannot both take the same order.
            lock (_providerRegistrations)
            {
                // Handling order acts as a unique key: at most one registration per order value
                // can be stored, so this finds zero or one entries.
                var conflicting 
                    = _providerRegistrations
                        .Where(a => a.HandlingOrder == newHandlingOrder)
                        .ToArray();

                if (conflicting.Length != 0)
                {
                    // Registration is idempotent: an equivalent
                    // registration is a no-op rather than an error.
                    if (conflicting.All(a => IsEquivalent(a, providerRegistration)))
                    {
                        return;
                    }

                    // The names of the existing holders go into the error so the clash can be
                    // traced to both providers.
                    var conflictingNames = StringifyFormat.JoinNull(", ", conflicting.Select(a => a.Name));

                    throw
                        new DraritixSystemException(owner,
                                                     executionOptions,
                                                     "itgenprn002",
                                                     $"The requested provider handling order {newHandlingOrder:N0} is already taken by another provider.",
                                                     conflictingNames,
                                                     null,
                                                     providerRegistration.Name);
                }

                // Only reached when no entry holds this order, which keeps every stored order
                // distinct.
                _providerRegistrations.Add(providerRegistration);
            }
        }

        /// <summary>
        /// The licence callback is left out because delegates cannot be compared meaningfully;
        /// names match ignoring case, so "Csv" and "CSV" count as the same provider.
        /// </summary>
        private static bool IsEquivalent(ProviderRegistration a, ProviderRegistration b)
        {
            return a.HandlingOrder == b.HandlingOrder
                && a.ProviderType == b.ProviderType
                && a.IsEssential == b.IsEssential
                && string.Equals(a.Name, b.Name, StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// Adds the provider registrations.
        /// </summary>
        /// <param name="owner">Global state of the process.</param>
        /// <param name="executionOptions">Execution options for the generated command.</param>
        /// <param name="providerRegistrations">Provider registrations to add.</param>
        public void
        AddRange(GlobalState                                   owner,
                 ExecutionOptions                              executionOptions,
                 IEnumerable<ProviderRegistration>             providerRegistrations)
        {
            // A null sequence is refused, but an empty one adds nothing and succeeds.
            if (providerRegistrations == null)
            {
                throw
                    new DraritixSystemException(owner,
                                                 executionOptions,
                                                 "itgenprn003",
                                                 "Missing provider registrations.");
            }

            // Not atomic: if item three clashes, items one and two stay registered and the
            // exception stops the rest.
            foreach (var item in providerRegistrations)
            {
                Add(owner, executionOptions, item);
            }
        }

        /// <summary>
        /// The enumeration returning all the provider registrations.
        /// </summary>
        /// <returns>All the provider registrations.</returns>
        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        /// <summary>
        /// The enumeration returning all the provider registrations.
        /// </summary>
        /// <returns>All the provider registrations.</returns>
        public System.Collections.Generic.IEnumerator<ProviderRegistration> GetEnumerator()
        {
            // Enumerates the live list without taking the lock, so an Add running at the same time
            // can make the enumerator throw.
            return _providerRegistrations.GetEnumerator();
        }
    }
}
