using System;
using System.Text.Json.Serialization;
using Draritix.Basics;
using Newtonsoft.Json;

namespace Draritix.Data
{
    /// <summary>
    /// Registration of a data provider, associating a provider type with a name and a handling order.
    /// </summary>
    [JsonDocumentation("Registration of one data provider (driver) known to the engine: its name, its implementing .NET type, its handling order among other providers and whether it is essential for the process to run.",
        Title = "Provider Registration", AvailableSince = "17.32")]
    public class ProviderRegistration
    {
        /// <summary>
        /// Function to determine if the corresponding provider is licensed to be used.
        /// </summary>
        [Newtonsoft.Json.JsonIgnore]
        [System.Text.Json.Serialization.JsonIgnore]
        [JsonDocumentation("Callback that determines whether the provider is licensed. Excluded from JSON: a delegate cannot be serialized.", AvailableSince = "17.32")]
        public Func<bool> IsLicensedFunction { get; private set; }

        /// <summary>
        /// .NET type of the provider.
        /// </summary>
        [JsonProperty("ProviderType")]
        [JsonPropertyName("ProviderType")]
        [JsonDocumentation("The .NET type implementing this provider.", AvailableSince = "17.32")]
        public Type ProviderType { get; private set; }

        /// <summary>
        /// Where to handle this provider in relation to other providers.
        /// </summary>
        [JsonProperty("HandlingOrder")]
        [JsonPropertyName("HandlingOrder")]
        [JsonDocumentation("Order in which this provider is handled relative to other providers.", AvailableSince = "17.32", Example = "0")]
        public int HandlingOrder { get; private set; }

        /// <summary>
        /// Name of the provider.
        /// </summary>
        [JsonProperty("Name")]
        [JsonPropertyName("Name")]
        [JsonDocumentation("Name of the provider, as it registers itself.", AvailableSince = "17.32", Example = "ExactOnlineXml")]
        public string Name { get; private set; }

        /// <summary>
        /// Whether this provider is essential for the process to perform correctly.
        /// </summary>
        [JsonProperty("IsEssential")]
        [JsonPropertyName("IsEssential")]
        [JsonDocumentation("Whether the provider is essential for the process to run; the process fails to start when an essential provider cannot be registered.", AvailableSince = "17.32", Example = "false")]
        public bool IsEssential { get; private set; }

        /// <summary>
        /// Creates a new ProviderRegistration.
        /// </summary>
        /// <param name="name">Name of the provider.</param>
        /// <param name="providerType">Type of the provider.</param>
        /// <param name="handlingOrder">Where to handle the provider in relation to the other providers.</param>
        /// <param name="isLicensedFunction">Function that returns true when this registration (still) allows for the use of the resource.</param>
        /// <param name="essential">Whether the provider is essential for the process to run.</param>
        public ProviderRegistration(string name, Type providerType, int handlingOrder, Func<bool> isLicensedFunction, bool essential)
        {
            // Values are stored as given and never checked here, so name, type and callback may
            // each be null.
            Name = name;
            ProviderType = providerType;
            HandlingOrder = handlingOrder;
            // The callback is kept, not called, so each caller re-evaluates the licence at the
            // moment of use.
            IsLicensedFunction = isLicensedFunction;
            // Properties have private setters, so a registration cannot change after construction
            // and equivalence checks against stored entries stay stable.
            IsEssential = essential;
        }
        
        /// <summary>
        /// The name of this provider registration.
        /// </summary>
        /// <returns>Name of this provider registration.</returns>
        public override string ToString()
        {
            // Used in messages and debugging; returns null when the registration was created
            // without a name.
            return Name;
        }
    }
}
