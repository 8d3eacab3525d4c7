namespace Draritix.Data
{
    /// <summary>
    /// Collection containing available metadata that can be queried.
    /// </summary>
    public class AdoNetMetadataCollection
    {
        /// <summary>
        /// Constructor for AdoNetMetadataCollection.
        /// </summary>
        /// <param name="schemaName">Name for the schema</param>
        /// <param name="collectionName">Name of the collection containing available metadata.</param>
        /// <param name="numberOfRestrictions">Number of permissible restrictions.</param>
        /// <param name="numberOfIdentifierParts">Number of permissible identifier parts.</param>
        /// <param name="populationMechanism">Way to obtain the data. Refer to OLEDB definitions for details.</param>
        /// <param name="populationString">String used to obtain the data.</param>
        public AdoNetMetadataCollection(string? schemaName, string collectionName, int? numberOfRestrictions, int? numberOfIdentifierParts, string? populationMechanism, string? populationString)
    	{
    		// Stored as passed, with no checks. The restriction and identifier-part counts may be
    		// null when unknown.
    		SchemaName = schemaName;
    		CollectionName = collectionName;
            NumberOfRestrictions = numberOfRestrictions;
            NumberOfIdentifierParts = numberOfIdentifierParts;
    		PopulationMechanism = populationMechanism;
    		PopulationString = populationString;
    	}

        /// <summary>
        /// These properties mirror the columns of the ADO.NET MetaDataCollections collection, and
        /// only the constructor sets them.
        /// </summary>
        public string? SchemaName { get; private set; }

        public string CollectionName { get; private set; } = null!;

        /// <summary>
        /// Upper bound on the restriction values a caller may pass when querying this collection.
        /// </summary>
        public int? NumberOfRestrictions { get; private set; }

        public int? NumberOfIdentifierParts { get; private set; }

        public string? PopulationMechanism { get; private set; }

        public string? PopulationString { get; private set; }
    }
}
