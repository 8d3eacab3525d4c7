using System.Collections.Generic;

namespace Draritix.Data.Providers.Freshservice
{
    /// <summary>
    /// A complete set of all Freshservice entities and their fields.
    /// </summary>
    public class FreshserviceFieldsMetadata
        : Dictionary<string, List<FreshserviceFieldMetadata>>
    {
    }
}
