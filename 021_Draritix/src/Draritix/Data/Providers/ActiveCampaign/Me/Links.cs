/*
 * Maps the "links" object nested in User to string properties, one per related resource. Each JSON
 * key is bound explicitly through JsonProperty, so renaming a property does not change the key it
 * reads.
 */
using Newtonsoft.Json;
using System.Reflection;

namespace Draritix.Data.Providers.ActiveCampaign.Me
{
  [Obfuscation(Feature = "renaming", Exclude = true, ApplyToMembers = true)]
  public class Links
  {

    [JsonProperty("lists")]
    public string Lists { get; set; }
    [JsonProperty("userGroup")]
    public string UserGroup { get; set; }
    [JsonProperty("dealGroupTotals")]
    public string DealGroupTotals { get; set; }
    [JsonProperty("dealGroupUsers")]
    public string DealGroupUsers { get; set; }
    [JsonProperty("dealConnection")]
    public string DealConnection { get; set; }
    [JsonProperty("userConversationsPermission")]
    public string UserConversationsPermission { get; set; }
    [JsonProperty("seatUser")]
    public string SeatUser { get; set; }
    [JsonProperty("configs")]
    public string Configs { get; set; }
  }
}
