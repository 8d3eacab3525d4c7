using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using Draritix.Basics;

namespace Draritix.Cloud.Shared.Models
{
	/// <summary>
    /// Maps normalized EDM property names to and from original (possibly non-normalized) property names,
    /// for a single table.
    /// </summary>
    public class EdmModelMappings
    {
        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="tableFullQualifiedName">The table the mappings apply to.</param>
        public EdmModelMappings(string tableFullQualifiedName)
        {
            // Stored as given with no null check; the mappings belong to this one table only.
            tableFullQualifiedNameInternal = tableFullQualifiedName;
        }
        /// <summary>
        /// The table the mappings apply to.
        /// </summary>
        public string TableFullQualifiedName
        {
            // Read-only, so a mappings instance cannot be moved to another table after
            // construction.
            get { return tableFullQualifiedNameInternal; }
        }

        /// <summary>
        /// Maps the original (normalized) property name to the denormalized (possibly non-normalized) name wherever applicable.
        /// </summary>
        private readonly Dictionary<string, string> m_FieldMappingsNormalizedToProposed = new Dictionary<string, string>();
        /// <summary>
        /// Maps the denormalized (possibly non-normalized) property name to the original (normalized) name.
        /// </summary>
        private readonly Dictionary<string, string> m_FieldMappingsProposedToNormalized = new Dictionary<string, string>();
        
        /// <summary>
        /// Names from both directions share one table, so a name is unique per table, not globally.
        /// </summary>
        private readonly string tableFullQualifiedNameInternal;

        /// <summary>
        /// Adds a normalized (property) to a denormalized (possibly non-normalized) name mapping.
        /// </summary>
        /// <param name="owner">Global state; cannot be null.</param>
        /// <param name="executionOptions">Execution options.</param>
        /// <param name="propertyName">The denormalized (possibly non-normalized) name.</param>
        /// <param name="normalizedPropertyName">The normalized (property) name.</param>
        /// <param name="keyMayExistBefore">Whether the key may exist before.</param>
        public void AddFieldMapping(GlobalState owner, ExecutionOptions executionOptions, string propertyName, string normalizedPropertyName, bool keyMayExistBefore)
        {
            // Both dictionaries are written with the same pair so that each lookup direction stays
            // the inverse of the other.
            if (keyMayExistBefore)
            {
                // Replacing an existing key can leave a stale reverse entry: if "a" mapped to "A"
                // and "a" is then mapped to "B", the second map still holds "A" to "a" besides "B"
                // to "a".
                m_FieldMappingsNormalizedToProposed.AddOrReplaceUntyped(owner, executionOptions, normalizedPropertyName, propertyName);
                m_FieldMappingsProposedToNormalized.AddOrReplaceUntyped(owner, executionOptions, propertyName, normalizedPropertyName);
            }
            else
            {
                // When a key may not exist before, the AddSafe helper handles duplicates; the
                // second call runs only after the first returns, so a failure there can leave the
                // maps unequal.
                m_FieldMappingsNormalizedToProposed.AddSafe(owner, executionOptions, normalizedPropertyName, propertyName);
                m_FieldMappingsProposedToNormalized.AddSafe(owner, executionOptions, propertyName, normalizedPropertyName);
            }
        }

        /// <summary>
        /// Tries to get the denormalized (possibly non-normalized) property name associated with the input normalized property name.
        /// </summary>
        /// <param name="owner">Global state; cannot be null.</param>
        /// <param name="executionOptions">Execution options.</param>
        /// <param name="normalizedPropertyName">Name of the normalized property.</param>
        /// <param name="propertyName">[out] The denormalized (possibly non-normalized) property name when available.</param>
        /// <returns>Whether a denormalized (possibly non-normalized) property name was found.</returns>
        public bool TryGetPropertyNameFromNormalized(GlobalState owner, ExecutionOptions executionOptions, string normalizedPropertyName, [NotNullWhen(true)] out string propertyName)
        {
            // A plain dictionary lookup, so matching is case-sensitive and owner and
            // executionOptions are not used here.
            var result = m_FieldMappingsNormalizedToProposed.TryGetValue(normalizedPropertyName, out propertyName);

            return result;
        }

        /// <summary>
        /// Tries to get the normalized property name associated with the input denormalized (possibly non-normalized) property name.
        /// </summary>
        /// <param name="owner">Global state; cannot be null.</param>
        /// <param name="executionOptions">Execution options.</param>
        /// <param name="propertyName">Name of the denormalized (possibly non-normalized) property.</param>
        /// <param name="normalizedPropertyName">[out] The normalized property name when available.</param>
        /// <returns>Whether a normalized property name was found.</returns>
        public bool TryGetPropertyNameFromDenormalized(GlobalState owner, ExecutionOptions executionOptions, string propertyName, [NotNullWhen(true)] out string normalizedPropertyName)
        {
            // Same lookup in the reverse map; a name that was never mapped returns false instead
            // of being echoed back.
            var result = m_FieldMappingsProposedToNormalized.TryGetValue(propertyName, out normalizedPropertyName);

            return result;
        }
    }
}
