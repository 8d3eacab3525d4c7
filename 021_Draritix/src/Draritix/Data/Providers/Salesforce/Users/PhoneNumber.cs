/*
 * Holds one phone entry of the user profile and formats it as a single line for display.
 */
using System.Reflection;

namespace Draritix.Data.Providers.Salesforce.Users
{
    using Newtonsoft.Json;
    using Newtonsoft.Json.Converters;

    [Obfuscation(Feature = "renaming", Exclude = true, ApplyToMembers = true)]
    public class PhoneNumber
    {
        [JsonProperty("label")]
        public string label { get; set; }

        [JsonProperty("phoneNumber")]
        public string phoneNumber { get; set; }

        [JsonProperty("phoneType")]
        public string phoneType { get; set; }

        /// <summary>
        /// Writes the label, a colon, the number, and the type in parentheses. For label Work,
        /// number 0100 and type Mobile the result is "Work: 0100 (Mobile)". A null part prints as
        /// empty, giving "Work: 0100 ()" when phoneType is null.
        /// </summary>
        [Obfuscation(Exclude = true, Feature = "Renaming")]
        public override string ToString()
        {
            return $"{this.label}: {this.phoneNumber} ({this.phoneType})";
        }
    }
}
