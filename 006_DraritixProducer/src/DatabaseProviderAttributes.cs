using System.Collections.Generic;

namespace Draritix.Producer
{
    /// <summary>
    /// Attributes for a database provider are a collection
    /// of data container providers.
    /// </summary>
    public class DatabaseProviderAttributes : Dictionary<string, DataContainerProviderAttributes>
    {
        public const string DEFAULT_DATA_CONTAINER_ALIAS = "###DEFAULT";

        public DatabaseProviderAttributes()
        { }
    }
}
