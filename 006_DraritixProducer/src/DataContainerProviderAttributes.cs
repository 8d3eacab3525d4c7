using System.Collections.Generic;

namespace Draritix.Producer
{
    /// <summary>
    /// Attributes for a data container provider are a collection of key-value pairs.
    /// </summary>
    public class DataContainerProviderAttributes : Dictionary<string, object>
    {
        public DataContainerProviderAttributes()
        { }
    }
}
