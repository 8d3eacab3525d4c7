/*
 * Carries an email address validation request as a Newtonsoft.Json payload in which each public
 * property has a fixed JSON name. Every member except the computed MetadataType is settable, so a
 * caller fills an instance before serializing it.
 */
using System;
using Newtonsoft.Json;

namespace Draritix.Deploy.Runtime.CustomerService
{
    public sealed class ValidateEmailAddressRequest
    { 
        /// <summary>
        /// A private field, so Json.NET does not write it by default; it reaches the payload only
        /// through MetadataType.
        /// </summary>
        private readonly string RequestType = typeof(ValidateEmailAddressRequest).FullName;
 
        [JsonProperty("MetadataType")]
        public string MetadataType => RequestType;

        [JsonProperty(PropertyName = "Draretro")]
        public string Draretro { get; set; }

        [JsonProperty(PropertyName = "EmailAddress")]
        public string EmailAddress { get; set; }

        /// <summary>
        /// Both flags default to false, so a request that never sets them serializes them as false.
        /// </summary>
        [JsonProperty(PropertyName = "VerifyMxRecord")]
        public bool VerifyMxRecord { get; set; }

        [JsonProperty(PropertyName = "VerifyARecord")]
        public bool VerifyARecord { get; set; }

        /// <summary>
        /// The JSON name drops the Utc suffix, so payloads must use TimeOccurred.
        /// </summary>
        [JsonProperty(PropertyName = "TimeOccurred")]
        public DateTime TimeOccurredUtc { get; set; }

        /// <summary>
        /// Json.NET sorts properties with no Order ahead of ordered ones, so ApplicationName and
        /// then ApplicationVersion are written last.
        /// </summary>
        [JsonProperty(Order = 40, PropertyName = "ApplicationName")]
        public string ApplicationName { get; set; }

        [JsonProperty(Order = 50, PropertyName = "ApplicationVersion")]
        public string ApplicationVersion { get; set; }

        [JsonProperty(PropertyName = "LicenseContractCode")]
        public string LicenseContractCode { get; set; }

        [JsonProperty(PropertyName = "LicenseKeyIdentifier")]
        public string LicenseKeyIdentifier { get; set; }

        [JsonProperty(PropertyName = "GuiOsUser")]
        public string GuiOsUser { get; set; }

        [JsonProperty(PropertyName = "GuiMachine")]
        public string GuiMachine { get; set; }

        [JsonProperty(PropertyName = "GuiModule")]
        public string GuiModule { get; set; }

        [JsonProperty(PropertyName = "GuiModuleName")]
        public string GuiModuleName { get; set; }

        [JsonProperty(PropertyName = "GuiModuleVersion")]
        public string GuiModuleVersion { get; set; }

        [JsonProperty(PropertyName = "Iuid")]
        public string Iuid { get; set; }

        [JsonProperty(PropertyName = "DataContainerID")]
        public string DataContainerID { get; set; }

        [JsonProperty(PropertyName = "PoolIdentity")]
        public string PoolIdentity { get; set; }

        [JsonProperty(PropertyName = "LanguageCode")]
        public string LanguageCode { get; set; }
    }
}
