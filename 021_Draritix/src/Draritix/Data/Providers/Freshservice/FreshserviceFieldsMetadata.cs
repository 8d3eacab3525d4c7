/*
 * String-keyed dictionary of Freshservice field metadata lists; it adds no members of its own.
 */
using System.Collections.Generic;

namespace Draritix.Data.Providers.Freshservice
{
    public class FreshserviceFieldsMetadata: Dictionary<string, List<FreshserviceFieldMetadata>>
    {
    }
}
