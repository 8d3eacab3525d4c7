/*
 * Keeps two maps of database columns keyed by string, one for the fields a query originally
 * selects and one for fields added to it, plus two flags recording whether the query already holds
 * the primary key and the transaction column.
 */
using System.Collections.Generic;
using Draritix.Data;
namespace Draritix.Producer.Control {
    public class BlockInfoCache
    {
        public Dictionary<string, DatabaseColumn> AdditionalSelectFields
        {
            get;
            // The private setter lets only the constructors replace the map, though callers can
            // still add or remove entries through the getter.
            private set;
        }

        public Dictionary<string, DatabaseColumn> OriginalSelectFields
        {
            get;
            private set;
        }

        public bool QueryContainsPrimaryKey
        {
            get;
            set;
        }

        public bool QueryContainsTransactionColumn
        {
            get;
            set;
        }

        public BlockInfoCache()
        {
            // Both maps start empty rather than null, so callers can use them without a null
            // check.
            AdditionalSelectFields = new Dictionary<string, DatabaseColumn>();
            OriginalSelectFields = new Dictionary<string, DatabaseColumn>();
        }

        public BlockInfoCache(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions, Dictionary<string, DatabaseColumn> originalSelectFields, Dictionary<string, DatabaseColumn> additionalSelectFields, bool queryContainsPrimaryKey = false, bool queryContainsTransactionColumn = false)
        {
            OriginalSelectFields = originalSelectFields.Clone();
            AdditionalSelectFields = additionalSelectFields.Clone();
            // Both flags default to false when the caller leaves them out.
            QueryContainsPrimaryKey = queryContainsPrimaryKey;
            QueryContainsTransactionColumn = queryContainsTransactionColumn;
        }
    }
}
