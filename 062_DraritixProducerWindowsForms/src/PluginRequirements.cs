using System;
using System.Collections.Generic;
using Draritix.Basics;
using Newtonsoft.Json;

namespace Draritix.Producer.Windows.Forms
{
    /// <summary>
    /// Defines the requirements a plug-in places on the environment it runs in: the data containers and drivers it
    /// needs to be connected to.
    /// </summary>
    [JsonDocumentation("Requirements a plug-in places on the environment it runs in: the data containers and drivers it needs to be connected to.", Title = "Plugin Requirements")]
    public class PluginRequirements
    {
        /// <summary>
        /// Identifiers of the data containers the plug-in requires.
        /// </summary>
        [JsonDocumentation("Identifiers of the data containers the plug-in requires to all be connected to.")]
        [JsonProperty("DataContainerIds")]
        [System.Text.Json.Serialization.JsonPropertyName("DataContainerIds")]
        public List<String> DataContainerIds { get; set; }

        /// <summary>
        /// Names of the drivers the plug-in requires.
        /// </summary>
        [JsonDocumentation("Names of the drivers the plug-in requires to all be connected to.")]
        [JsonProperty("ProviderNames")]
        [System.Text.Json.Serialization.JsonPropertyName("ProviderNames")]
        public List<String> ProviderNames { get; set; }
    }
}
