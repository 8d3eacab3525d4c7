using System;
using System.Collections.Generic;
using System.Linq;

using Draritix.Basics;

namespace Draritix.Data.Providers.ExactOnline
{
    /// <summary>
    /// The object definitions of the combined provider's sub-providers, each with the sub-provider it came from
    /// (declared by no file; written from the combined provider's calls).
    /// </summary>
    public class CombinedDataContainerMetadata : List<CombinedObjectDefinition>
    {
        /// <summary>
        /// The definitions whose full qualified name is the one given, or ends in it (a table name, or a schema and table name),
        /// case-insensitively; an exact match goes first.
        /// </summary>
        public CombinedObjectDefinition[] GetObjectDefinitionsByName(GlobalState owner, ExecutionOptions executionOptions, string fullQualifiedName)
        {
            var exact = this.Where(d => string.Equals(d.ObjectDefinition.GetFullQualifiedName(owner, executionOptions), fullQualifiedName, StringComparison.OrdinalIgnoreCase)).ToArray();

            if (exact.Length > 0)
            {
                return exact;
            }

            return this.Where(d => d.ObjectDefinition.GetFullQualifiedName(owner, executionOptions).EndsWith("." + fullQualifiedName, StringComparison.OrdinalIgnoreCase)).ToArray();
        }

        /// <summary>
        /// The definitions of the object specification's name, as <see cref="GetObjectDefinitionsByName(GlobalState, ExecutionOptions, string)"/>.
        /// </summary>
        public CombinedObjectDefinition[] GetObjectDefinitionsByName(GlobalState owner, ExecutionOptions executionOptions, ObjectSpecification objectSpecification)
            => GetObjectDefinitionsByName(owner, executionOptions, objectSpecification.GetFullQualifiedNameWithoutDataContainerAlias(owner, executionOptions, null));
    }
}
