/*
 * Holds the error list deserialized from the "errors" array of an ActiveCampaign payload.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Text;

using Newtonsoft.Json;

namespace Draritix.Data.Providers.ActiveCampaign.Errors
{
    public class Message
    {
        [JsonProperty("errors")]
        public List<Error> Errors { get; set; }
    }
}
