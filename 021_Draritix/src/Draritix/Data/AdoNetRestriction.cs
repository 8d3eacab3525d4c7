/*
 * Holds one restriction entry tied to a metadata collection by CollectionName, with an optional
 * schema, parameter name, default value and position, all set once by the constructor through
 * private setters.
 */
namespace Draritix.Data
{
    /// <summary>
    /// Restriction that can be applied when querying a metadata collection.
    /// </summary>
    public class AdoNetRestriction
    {
        /// <summary>
        /// Constructor for AdoNetRestriction.
        /// </summary>
        public AdoNetRestriction(string? schemaName, string collectionName, string restrictionName, string? parameterName, string? restrictionDefault, int? restrictionNumber)
    	{
    		// Arguments are stored as passed, with no null checks.
    		SchemaName = schemaName;
    		CollectionName = collectionName;
    		RestrictionName = restrictionName;
    		ParameterName = parameterName;
    		RestrictionDefault = restrictionDefault;
            RestrictionNumber = restrictionNumber;
    	}

        public string? SchemaName { get; private set; }

        public string CollectionName { get; private set; } = null!;

        public string? RestrictionName { get; private set; }

        public string? ParameterName { get; private set; }

        public string? RestrictionDefault { get; private set; }

        /// <summary>
        /// RestrictionNumber is nullable, so an entry may carry no position at all.
        /// </summary>
        public int? RestrictionNumber { get; private set; }
    }
}
