/*
 * Describes one parameter of a plug-in script as five string properties, which both
 * Newtonsoft.Json and System.Text.Json serialize under the same names and in the same order. Both
 * libraries sort by the Order values rather than by where a property is declared, so the JSON
 * reads Code (10), Description (20), DotnetDataType (30), DefaultValue (40), Documentation (50).
 * That puts DotnetDataType after Description even though it is declared before it. Clone gives
 * callers a separate instance to edit without touching the one it came from.
 */
using System;
using Draritix.Basics;
using Newtonsoft.Json;

namespace Draritix.Producer.Windows.Forms
{
    /// <summary>
    /// Defines a parameter of a script within a plug-in.
    /// </summary>
    [JsonDocumentation("A parameter of a plug-in script for Draritix Producer Runtime: its code, .NET data type, default value and documentation.", Title = "Plugin Parameter")]
    public class PluginParameter
    {
        /// <summary>
        /// Code if the parameter.
        /// </summary>
        [JsonDocumentation("Code identifying the parameter within the script.")]
        [JsonProperty("Code", Order = 10)]
        [System.Text.Json.Serialization.JsonPropertyName("Code")]
        [System.Text.Json.Serialization.JsonPropertyOrder( 10 )]
        public String Code { get; set; }

        /// <summary>
        /// Full name of the .NET data type supported by parameter.
        /// </summary>
        [JsonDocumentation("Full name of the .NET data type of the parameter.", Example = "System.String")]
        [JsonProperty("DotnetDataType", Order = 30)]
        [System.Text.Json.Serialization.JsonPropertyName("DotnetDataType")]
        [System.Text.Json.Serialization.JsonPropertyOrder( 30 )]
        public String DotnetDataType { get; set; }

        /// <summary>
        /// Description of the parameter.
        /// </summary>
        [JsonDocumentation("Description of the parameter.")]
        [JsonProperty("Description", Order = 20)]
        [System.Text.Json.Serialization.JsonPropertyName("Description")]
        [System.Text.Json.Serialization.JsonPropertyOrder( 20 )]
        public String Description { get; set; }

        /// <summary>
        /// Default value of the parameter.
        /// </summary>
        [JsonDocumentation("Default value of the parameter, used when the end-user does not supply one.")]
        [JsonProperty("DefaultValue", Order = 40)]
        [System.Text.Json.Serialization.JsonPropertyName("DefaultValue")]
        [System.Text.Json.Serialization.JsonPropertyOrder( 40 )]
        public String DefaultValue { get; set; }

        /// <summary>
        /// Documentation of the parameter.
        /// </summary>
        [JsonDocumentation("Documentation of the parameter.")]
        [JsonProperty("Documentation", Order = 50)]
        [System.Text.Json.Serialization.JsonPropertyName("Documentation")]
        [System.Text.Json.Serialization.JsonPropertyOrder( 50 )]
        public String Documentation { get; set; }

        /// <summary>
        /// Returns a new parameter holding the same five values, so setting a property on the copy
        /// leaves the source unchanged; null values stay null.
        /// </summary>
        public PluginParameter Clone()
        {
            // A shallow copy is enough here because every property is an immutable string, so
            // sharing the references cannot let a change on one instance reach the other.
            return new PluginParameter
                   {
                       Code = Code, DotnetDataType = DotnetDataType, Description = Description, DefaultValue = DefaultValue, Documentation = Documentation
                   };
        }
    }
}
