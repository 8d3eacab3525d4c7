/*
 * The class is empty, so every key under "links" is skipped on deserialization.
 */
using Newtonsoft.Json;
using System.Text.Json.Serialization;

namespace Draritix.Data.Providers.Minox.Administrations
{
    public class Links
    {
    }
}
