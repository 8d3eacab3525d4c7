/*
 * Holds one access control rule as a plain data object with no logic or validation of its own.
 * Every property carries matching XML, Newtonsoft.Json, System.Text.Json and configuration-binding
 * attributes, so a rule reads the same whether it comes from an XML file, JSON or application
 * configuration. AccessControlUtility.CheckAccessControl receives the rule that blocked a request
 * from the setting's AccessControl.AccessAllowed and reads its ErrorCode and ErrorMessage.
 * ToString produces a one-line summary of the matching fields for logs.
 */
using System;
using System.Text;
using System.Xml.Serialization;
using Draritix.Basics;
using Microsoft.Extensions.Configuration;
using Newtonsoft.Json;
using System.Text.Json.Serialization;


namespace Draritix.Web.Core.AccessControl
{
    [XmlRoot("AccessControlElement")]
    [JsonDocumentation("One access control rule: when all its criteria match a request, the rule allows or denies it. An empty criterion matches every request.", Title = "Access Control Rule", AvailableSince = "25.0")]
    public class AccessControlElement
    {
        /// <summary>
        /// All four serialization attributes on each property pin the same key, so renaming the C#
        /// property keeps stored settings readable, while changing only one attribute would make
        /// the formats disagree about the key.
        /// </summary>
        [JsonDocumentation("Free text identifying the rule for the administrators; not used when evaluating it.", AvailableSince = "25.0")]
        [XmlElement("Description")]
        [JsonProperty("Description")]
        [JsonPropertyName("Description")]
        [ConfigurationKeyName("Description")]
        public string Description
        {
            get;
            set;
        }


        [JsonDocumentation("Name of the operation to which the rule applies, as the web application names it; a trailing * matches every name starting with the text before it. Empty matches every operation.", AvailableSince = "25.0", Example = "api/system/*")]
        [XmlElement("Context")]
        [JsonProperty("Context")]
        [JsonPropertyName("Context")]
        [ConfigurationKeyName("Context")]
        public string Context
        {
            get;
            set;
        }


        [JsonDocumentation("Full URL of the request, including scheme and host, to which the rule applies; a trailing * matches every URL starting with the text before it. Empty matches every URL.", AvailableSince = "25.0", Format = "uri", Example = "https://example.com/api/*")]
        [XmlElement("Url")]
        [JsonProperty("Url")]
        [JsonPropertyName("Url")]
        [ConfigurationKeyName("Url")]
        public string Url
        {
            get;
            set;
        }


        /// <summary>
        /// The default code is not stored here; the property stays null or empty and
        /// CheckAccessControl substitutes itgenwag001 when it throws.
        /// </summary>
        [JsonDocumentation("Message code of the error returned when the rule denies a request.", AvailableSince = "25.0", Default = "itgenwag001")]
        [XmlElement("ErrorCode")]
        [JsonProperty("ErrorCode")]
        [JsonPropertyName("ErrorCode")]
        [ConfigurationKeyName("ErrorCode")]
        public string ErrorCode
        {
            get;
            set;
        }


        /// <summary>
        /// Like ErrorCode, this is left null when absent; CheckAccessControl replaces a null or
        /// empty value with "Unauthorized access." when building the ValidationException.
        /// </summary>
        [JsonDocumentation("Message text of the error returned when the rule denies a request. Default \"Unauthorized access.\"", AvailableSince = "25.0")]
        [XmlElement("ErrorMessage")]
        [JsonProperty("ErrorMessage")]
        [JsonPropertyName("ErrorMessage")]
        [ConfigurationKeyName("ErrorMessage")]
        public string ErrorMessage
        {
            get;
            set;
        }


        /// <summary>
        /// A source that omits this key leaves the bool at its default false, so such a rule denies
        /// the requests it matches.
        /// </summary>
        [JsonDocumentation("Whether a matching request is allowed (true) or denied (false).", AvailableSince = "25.0")]
        [XmlElement("Allow")]
        [JsonProperty("Allow")]
        [JsonPropertyName("Allow")]
        [ConfigurationKeyName("Allow")]
        public bool Allow
        {
            get;
            set;
        }


        /// <summary>
        /// The type does not force UTC; the value keeps whatever DateTime.Kind the deserializer or
        /// binder produced, and nothing in this class converts it.
        /// </summary>
        [JsonDocumentation("Moment in UTC from which the rule applies. When absent, it applies from the start.", AvailableSince = "25.0")]
        [XmlElement("ValidFromUtc")]
        [JsonProperty("ValidFromUtc")]
        [JsonPropertyName("ValidFromUtc")]
        [ConfigurationKeyName("ValidFromUtc")]
        public DateTime? ValidFromUtc
        {
            get;
            set;
        }

        [JsonDocumentation("Moment in UTC until which the rule applies, exclusive. When absent, it applies without end.", AvailableSince = "25.0")]
        [XmlElement("ValidToUtc")]
        [JsonProperty("ValidToUtc")]
        [JsonPropertyName("ValidToUtc")]
        [ConfigurationKeyName("ValidToUtc")]
        public DateTime? ValidToUtc
        {
            get;
            set;
        }


        [JsonDocumentation("Log on code of the user to which the rule applies, matched exactly. Empty matches every user.", AvailableSince = "25.0")]
        [XmlElement("LogOnCode")]
        [JsonProperty("LogOnCode")]
        [JsonPropertyName("LogOnCode")]
        [ConfigurationKeyName("LogOnCode")]
        public string LogOnCode
        {
            get;
            set;
        }


        [JsonDocumentation("Identifier of the data container to which the rule applies, matched exactly. Empty matches every data container.", AvailableSince = "25.0")]
        [XmlElement("DataContainerId")]
        [JsonProperty("DataContainerId")]
        [JsonPropertyName("DataContainerId")]
        [ConfigurationKeyName("DataContainerId")]
        public string DataContainerId
        {
            get;
            set;
        }


        /// <summary>
        /// Kept as raw text; nothing in this class parses or checks it, so a malformed range is
        /// only noticed where the rule is evaluated.
        /// </summary>
        [JsonDocumentation("Range of client IP addresses to which the rule applies, in IPv4 or IPv6 CIDR notation; a value without a slash must equal the address. An IPv4 range also matches an IPv4 address written in IPv6 notation, never another IPv6 address. Empty matches every address.", AvailableSince = "25.0", Example = "192.0.2.0/24")]
        [XmlElement("IpAddressClientCidr")]
        [JsonProperty("IpAddressClientCidr")]
        [JsonPropertyName("IpAddressClientCidr")]
        [ConfigurationKeyName("IpAddressClientCidr")]
        public string IpAddressClientCidr
        {
            get;
            set;
        }


        /// <summary>
        /// Geef deze instantie als string.
        /// </summary>
        /// <returns>String van deze instantie.</returns>
        public override string ToString()
        {
            // 256 is only the initial capacity; the builder grows when long field values need more
            // room.
            StringBuilder result = new StringBuilder(256);

            result.Append("ACE: ");
            // A bool appends as "True" or "False".
            result.Append(Allow);
            result.Append(" ");
            // A null window bound appends nothing, so a rule without a validity window prints as
            // "ACE: True -, context '...". Set bounds are formatted with the current culture.
            result.Append(ValidFromUtc);
            result.Append("-");
            result.Append(ValidToUtc);
            // Description, Url, ErrorCode and ErrorMessage are not part of this summary.
            result.Append(", context '");
            result.Append(Context);
            result.Append("', log on: '");
            result.Append(LogOnCode);
            result.Append("', data container ID: '");
            result.Append(DataContainerId);
            result.Append("', CIDR: '");
            result.Append(IpAddressClientCidr);
            result.Append("'");

            return result.ToString();
        }
    }
}
