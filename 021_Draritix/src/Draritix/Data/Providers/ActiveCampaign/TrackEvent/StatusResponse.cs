/*
 * Two-property holder for a reply with an integer Success value and a Message text.
 */
using Draritix.Basics;
using Newtonsoft.Json;

namespace Draritix.Data.Providers.ActiveCampaign.TrackEvent
{
    [System.Reflection.Obfuscation(ApplyToMembers = true, Feature = "renaming", Exclude = true)]
    public class StatusResponse
    {
        public int Success { get; set; }
        public string Message { get; set; }
    }
}
