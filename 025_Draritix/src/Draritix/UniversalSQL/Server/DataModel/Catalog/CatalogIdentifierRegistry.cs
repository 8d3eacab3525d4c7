/*
 * Hands out stable integer ids for object keys and schema names. Each name not seen before gets
 * the next counter value. Both lookups ignore letter case and share one lock, so repeated or
 * concurrent requests for the same name return one id.
 */
using System;
using System.Collections.Generic;

namespace Draritix.UniversalSQL.Server.DataModel.Catalog
{
    /// <summary>
    /// Identifier registry for connection-scoped catalog views.
    /// </summary>
    public sealed class CatalogIdentifierRegistry
    {
        /// <summary>
        /// For example, the first call with "dbo.T" returns 1000000, a later call with "DBO.t"
        /// returns 1000000 again, and the next new key gets 1000001.
        /// </summary>
        public int GetOrAddObjectId(string key)
        {
            lock (_objectLock)
            {
                if (!_objectIds.TryGetValue(key, out var objectId))
                {
                    objectId = _nextObjectId++;
                    _objectIds.Add(key, objectId);
                }

                return objectId;
            }
        }

        public int GetOrAddSchemaId(string schemaName)
        {
            lock (_objectLock)
            {
                if (!_schemaIds.TryGetValue(schemaName, out var schemaId))
                {
                    schemaId = _nextSchemaId++;
                    _schemaIds.Add(schemaName, schemaId);
                }

                return schemaId;
            }
        }

        /// <summary>
        /// A single lock guards both dictionaries and both counters, so each check-then-add step
        /// runs atomically.
        /// </summary>
        private readonly object _objectLock = new object();

        private readonly Dictionary<string, int> _objectIds = new Dictionary<string, int>(StringComparer.OrdinalIgnoreCase);

        private readonly Dictionary<string, int> _schemaIds = new Dictionary<string, int>(StringComparer.OrdinalIgnoreCase);

        private int _nextObjectId = 1000000;

        /// <summary>
        /// Schema ids begin at 5, so the first new schema name gets 5 and the next gets 6.
        /// </summary>
        private int _nextSchemaId = 5;
    }
}
