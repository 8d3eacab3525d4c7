/*
 * Adds a display label made of type, account and description.
 */
using Newtonsoft.Json;

namespace Exact.Web.Api.Models.CustomerCooperation
{
    public partial class Row
    {
        [JsonIgnore]
        public string Label => $"{TypeHID} - {Account} ({Description})";
    }
}
