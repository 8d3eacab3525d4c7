using System;
using System.Collections.Generic;
using Draritix.Basics;
using Newtonsoft.Json;

namespace Draritix.Producer.Windows.Forms
{
    /// <summary>
    /// Defines a script within a plug-in.
    /// </summary>
    [JsonDocumentation("A script within a plug-in for Draritix Producer Runtime, which the end-user can start individually: its statements, documentation and parameters.", Title = "Plugin Script")]
    public class PluginScript
    {
        /// <summary>
        /// Parameters starts as an empty list so a script built in code can have parameters added
        /// without a null check. A JSON document may still set it to null explicitly, so readers
        /// should not assume it is non-null after deserialisation.
        /// </summary>
        public PluginScript()
        {
            // The list belongs to this script; it is not shared with other scripts, and Parent is
            // never set here, so whoever adds the script to a plug-in must set it.
            Parameters = new List<PluginParameter>();
        }

        /// <summary>
        /// The plug-in the script belongs to. Not serialised; kept for convenience navigation.
        /// </summary>
        [JsonDocumentation("Not part of the JSON contract; kept for the application's own use to navigate back to the plug-in this script belongs to.")]
        [JsonIgnore]
        [System.Text.Json.Serialization.JsonIgnore]
        public Plugin Parent { get; set; }

        /// <summary>
        /// Name if the script.
        /// </summary>
        [JsonDocumentation("Name of the script.")]
        [JsonProperty("Name", Order = 10)]
        [System.Text.Json.Serialization.JsonPropertyName("Name")]
        [System.Text.Json.Serialization.JsonPropertyOrder( 10 )]
        public String Name { get; set; }

        /// <summary>
        /// Statements of the script.
        /// </summary>
        [JsonDocumentation("Statements of the script.")]
        [JsonProperty("Statements", Order = 50)]
        [System.Text.Json.Serialization.JsonPropertyName("Statements")]
        [System.Text.Json.Serialization.JsonPropertyOrder( 50 )]
        public String Statements { get; set; }

        /// <summary>
        /// Documentation of the script.
        /// </summary>
        [JsonDocumentation("Documentation of the script.")]
        [JsonProperty("Documentation", Order = 40)]
        [System.Text.Json.Serialization.JsonPropertyName("Documentation")]
        [System.Text.Json.Serialization.JsonPropertyOrder( 40 )]
        public String Documentation { get; set; }

        /// <summary>
        /// Instructions of the script.
        /// </summary>
        [JsonDocumentation("Instructions for using the script.")]
        [JsonProperty("Instructions", Order = 30)]
        [System.Text.Json.Serialization.JsonPropertyName("Instructions")]
        [System.Text.Json.Serialization.JsonPropertyOrder( 30 )]
        public String Instructions { get; set; }

        /// <summary>
        /// Parameters in the script.
        /// </summary>
        [JsonDocumentation("Parameters available within the script.")]
        [JsonProperty("Parameters", Order = 20)]
        [System.Text.Json.Serialization.JsonPropertyName("Parameters")]
        [System.Text.Json.Serialization.JsonPropertyOrder( 20 )]
        public List<PluginParameter> Parameters { get; set; }

        /// <summary>
        /// Displays the name of the script in a gui condition.
        /// </summary>
        /// <returns>Name of the script.</returns>
        public override String ToString()
        {
            // Falls back to the type name when Name is null, so a list of scripts never shows an
            // empty entry. An empty string Name is returned as is, because only null triggers the
            // fallback.
            return Name ?? "PluginScript";
        }
    }
}
