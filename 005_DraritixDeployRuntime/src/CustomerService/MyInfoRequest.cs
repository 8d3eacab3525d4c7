using System;

using Newtonsoft.Json;

namespace Draritix.Deploy.Runtime.CustomerService
{
    /// <summary>
    /// The 'myinfo' request of the IP Address of the caller.
    /// </summary>
    public sealed class MyInfoRequest
    {
        /// <summary>
        /// Type of response message.
        /// </summary>
        [JsonProperty("MetadataType")]
        public string MetadataType { get; } = typeof(MyInfoRequest).FullName;

        /// <summary>
        /// Optional installation instance identifier.
        /// </summary>
        [JsonProperty(PropertyName = "Draretro")]
        public string Draretro { get; set; }

        /// <summary>
        /// Optional time in UTC when the event occurred.
        /// </summary>
        [JsonProperty(PropertyName = "TimeOccurred")]
        public DateTime TimeOccurredUtc { get; set; }

        /// <summary>
        /// Optional license contract code, most applicable in multiple licensee scanerios.
        /// </summary>
        [JsonProperty("LicenseContractCode")]
        public string LicenseContractCode { get; set; }

        /// <summary>
        /// Optional license key identifier, most applicable in multiple licensee scanerios.
        /// </summary>
        [JsonProperty("LicenseKeyIdentifier")]
        public string LicenseKeyIdentifier { get; set; }

        /// <summary>
        /// Optional name of the application without version.
        /// </summary>
        [JsonProperty("ApplicationName", Order = 40)]
        public string ApplicationName { get; set; }

        /// <summary>
        /// Optional version of the application.
        /// </summary>
        [JsonProperty("ApplicationVersion", Order = 50)]
        public string ApplicationVersion { get; set; }

        /// <summary>
        /// Optional identification of the operating system user.
        /// </summary>
        [JsonProperty(PropertyName = "GuiOsUser")]
        public string GuiOsUser { get; set; }

        /// <summary>
        /// Optional identification of the computer the user used to access.
        /// </summary>
        [JsonProperty(PropertyName = "GuiMachine")]
        public string GuiMachine { get; set; }

        /// <summary>
        /// Optional identification of the module within the application.
        /// </summary>
        [JsonProperty(PropertyName = "GuiModule")]
        public string GuiModule { get; set; }

        /// <summary>
        /// Optional name of the module within the application.
        /// </summary>
        [JsonProperty(PropertyName = "GuiModuleName")]
        public string GuiModuleName { get; set; }

        /// <summary>
        /// Optional version of the module within the application.
        /// </summary>
        [JsonProperty(PropertyName = "GuiModuleVersion")]
        public string GuiModuleVersion { get; set; }

        /// <summary>
        /// Optional internal unique identifier of the user.
        /// </summary>
        [JsonProperty(PropertyName = "Iuid")]
        public string Iuid { get; set; }

        /// <summary>
        /// Optional identity of the pool.
        /// </summary>
        [JsonProperty(PropertyName = "PoolIdentity")]
        public string PoolIdentity { get; set; }
    }
}
