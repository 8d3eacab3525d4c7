/*
 * Holds a deserialized reply whose top-level JSON "user" object Newtonsoft.Json reads into a User.
 */
using System;
using System.Data.Common;
using Draritix.Basics;
using Draritix.Data;
using Newtonsoft.Json;
using NSwag;

using System.Net.Http.Headers;


namespace Draritix.Data.Providers.ActiveCampaign.Me
{
    [System.Reflection.Obfuscation(ApplyToMembers = true, Feature = "renaming", Exclude = true)]
    public class RootObject
    {

        /// <summary>
        /// Binds the lowercase "user" JSON key to this property.
        /// </summary>
        [Newtonsoft.Json.JsonProperty("user")]
        public Draritix.Data.Providers.ActiveCampaign.Me.User User { get; set; }
    }
}
