using System;
using System.Runtime.CompilerServices;
using System.Net;

using Newtonsoft.Json;
using PhoneNumbers;

namespace Draritix.Deploy.Runtime.CustomerService
{
    /// <summary>
    /// Response to installation settings request.
    /// </summary>
    public class InstallationSettingsResponse
    {
        /// <summary>
        /// The IP Address is tested versus a firewall.
        /// </summary>
        [JsonProperty(PropertyName = "IpAddress")]
        public IPAddress IpAddressV6 { get; set; }

        /// <summary>
        /// Optional text of the reason for rejection.
        /// </summary>
        [JsonProperty("RejectionReason")]
        public string RejectionReasonText { get; set; } = "defaulted";

        /// <summary>
        /// Optional code of the reason for rejection.
        /// </summary>
        [JsonProperty("RejectionReasonCode")]
        public string RejectionReasonCode { get; set; } = "itgenivn021";

        /// <summary>
        /// Optional name of the city which can be fetched from the Maxmind database.
        /// </summary>
        [JsonProperty("CityName")]
        public string CityName { get; set; }

        /// <summary>
        /// Optional ISO code for the country which can be fetched from the Maxmind database.
        /// </summary>
        [JsonProperty("CountryIsoCode")]
        public string CountryIsoCode { get; set; }

        /// <summary>
        /// Optional code for the continent which can be fetched from the Maxmind database.
        /// </summary>
        [JsonProperty("ContinentCode")]
        public string ContinentCode { get; set; }

        /// <summary>
        /// Optional name of the country which can be fetched from the Maxmind database.
        /// </summary>
        [JsonProperty("CountryName")]
        public string CountryName { get; set; }

        /// <summary>
        /// Optional enumeration in the form of a string of user types which can be fetched from the Maxmind database.
        /// </summary>
        [JsonProperty("UserType")]
        public string UserType { get; set; }

        /// <summary>
        /// Optional value indicating the confidence to the city which can be fetched from the Maxmind database.
        /// </summary>
        [JsonProperty("CityConfidence")]
        public int? CityConfidence { get; set; }

        /// <summary>
        /// Optional value indicating the stability of the location as a practical indication for the accuracy of the city.
        /// </summary>
        [JsonProperty("LocationAccuracyRadius")]
        public int? LocationAccuracyRadius { get; set; }

        /// <summary>
        /// Optional numerical level of certainty to the country which can be fetched from the Maxmind database.
        /// </summary>
        [JsonProperty("CountryConfidence")]
        public int? CountryConfidence { get; set; }

        /// <summary>
        /// Optional longitude which can be fetched from the Maxmind database.
        /// </summary>
        [JsonProperty("Longitude")]
        public double? Longitude { get; set; }

        /// <summary>
        /// Optional latitude which can be fetched from the Maxmind database.
        /// </summary>
        [JsonProperty("Latitude")]
        public double? Latitude { get; set; }

        /// <summary>
        /// Optional numerical average income of the area where the IP address resides.
        /// </summary>
        [JsonProperty("AverageIncome")]
        public int? AverageIncome { get; set; }

        /// <summary>
        /// Optional numerical value of the density of the population of the area where the IP address resides.
        /// </summary>
        [JsonProperty("PopulationDensity")]
        public int? PopulationDensity { get; set; }

        /// <summary>
        /// Optional time zone of the area where the IP address resides.
        /// </summary>
        [JsonProperty("TimeZone")]
        public string TimeZone { get; set; }

        /// <summary>
        /// Optional postal/zip/pin code of the area where the IP address resides.
        /// </summary>
        [JsonProperty("PostalCode")]
        public string PostalCode { get; set; }

        /// <summary>
        /// Optional numerical level of certainty to the postal code.
        /// </summary>
        [JsonProperty("PostalConfidence")]
        public int? PostalConfidence { get; set; }

        /// <summary>
        /// Optional domain of the IP address.
        /// </summary>
        [JsonProperty("Domain")]
        public string Domain { get; set; }

        /// <summary>
        /// Optional internet service provider of the IP address.
        /// </summary>
        [JsonProperty("Isp")]
        public string Isp { get; set; }

        /// <summary>
        /// Optional name of the organization the IP belongs to.
        /// </summary>
        [JsonProperty("Organization")]
        public string Organization { get; set; }

        /// <summary>
        /// Optional numerical value or the number of associated users.
        /// </summary>
        [JsonProperty("UserCount")]
        public int? UserCount { get; set; }

        /// <summary>
        /// Optional numerical level of data center use.
        /// </summary>
        [JsonProperty("StaticIpScore")]
        public short? StaticIpScore { get; set; }

        /// <summary>
        /// Optional numerical level of certainty to the first subdivision.
        /// </summary>
        [JsonProperty("Subdivision1Confidence")]
        public int? Subdivision1Confidence { get; set; }

        /// <summary>
        /// Optional ISO code for the first subdivision.
        /// </summary>
        [JsonProperty("Subdivision1IsoCode")]
        public string Subdivision1IsoCode { get; set; }

        /// <summary>
        /// Optional numerical level of certainty to the second subdivision.
        /// </summary>
        [JsonProperty("Subdivision2Confidence")]
        public int? Subdivision2Confidence { get; set; }

        /// <summary>
        /// Optional ISO code for the second subdivision.
        /// </summary>
        [JsonProperty("Subdivision2IsoCode")]
        public string Subdivision2IsoCode { get; set; }

        /// <summary>
        /// Optional numerical level of certainty to the third subdivision.
        /// </summary>
        [JsonProperty("Subdivision3Confidence")]
        public int? Subdivision3Confidence { get; set; }

        /// <summary>
        /// Optional ISO code for the third subdivision.
        /// </summary>
        [JsonProperty("Subdivision3IsoCode")]
        public string Subdivision3IsoCode { get; set; }

        /// <summary>
        /// Optional URL for a banner picture on the welcome page of the installation process.
        /// </summary>
        [JsonProperty("BannerUrlWelcomeStep")]
        public string BannerUrlWelcomeStep { get; set; }

        /// <summary>
        /// Optional URL for a banner picture on the email page of the installation process.
        /// </summary>
        [JsonProperty("BannerUrlEmailStep")]
        public string BannerUrlEmailStep { get; set; }

        /// <summary>
        /// Optional URL for a banner picture on the progress page of the installation process.
        /// </summary>
        [JsonProperty("BannerUrlProgressStep")]
        public string BannerUrlProgressStep { get; set; }

        /// <summary>
        /// Optional URL for a banner picture on the personal data page of the installation process.
        /// </summary>
        [JsonProperty("BannerUrlPersonalDataStep")]
        public string BannerUrlPersonalDataStep { get; set; }

        /// <summary>
        /// Optional URL for a banner picture on the exit page of the installation process.
        /// </summary>
        [JsonProperty("BannerUrlExitStep")]
        public string BannerUrlExitStep { get; set; }

        /// <summary>
        /// Optional value indicating installation must be stopped because of e-mail address.
        /// </summary>
        [JsonProperty("DraretroCloseApplicationFlag")]
        public bool DraretroCloseApplicationFlag { get; set; }

        /// <summary>
        /// Optional value indicating installation must be stopped because of IP address.
        /// </summary>
        [JsonProperty("IpAddressCloseApplicationFlag")]
        public bool IpAddressCloseApplicationFlag { get; set; }

        /// <summary>
        /// Installation instance identifier.
        /// </summary>
        [JsonProperty(PropertyName = "Draretro")]
        public string Draretro { get; set; }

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
        /// Optional brand or organization name.
        /// </summary>
        [JsonProperty("Brand", Order = 35)]
        public string Brand { get; set; }

        /// <summary>
        /// Optional name of the application without version.
        /// </summary>
        [JsonProperty("ApplicationName", Order = 40)]
        public string ApplicationNameWithoutVersion { get; set; }

        /// <summary>
        /// Name of the application brand to be injected into e-mail messages and console output.
        /// </summary>
        [JsonProperty("ProductBrandName")]
        public string ProductBrandName { get; set; }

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

        /// <summary>
        /// Optional notes regarding the user or the operation the user executed.
        /// </summary>
        [JsonProperty(PropertyName = "Notes")]
        public string Notes { get; set; }

        /// <summary>
        /// Optional language code of the user.
        /// </summary>
        [JsonProperty(PropertyName = "LanguageCode")]
        public string LanguageCode { get; set; }

        /// <summary>
        /// Type of response message.
        /// </summary>
        [JsonProperty("MetadataType")]
        public string MetadataType { get; } = typeof(InstallationSettingsResponse).FullName;

        /// <summary>
        /// Current time of the server in UTC as the request was handled.
        /// </summary>
        [JsonProperty(PropertyName = "UtcTime")]
        public DateTime UtcTime { get; set; } = DateTime.UtcNow;

        /// <summary>
        /// Is the IP address, possibly 'disovered' in configuration_, accepted? 
        /// If this value is false, installation must be stopped.
        /// </summary>
        [JsonProperty("IsIpAddressAccepted")]
        public bool IsIpAddressAccepted { get; set; } = true;

        /// <summary>
        /// Is the IP address an anonymous proxy? 
        /// If true, then this stronly indicates a malicious attempts to use the license: consider a firewall rule rejecting
        /// installation entirely. 
        /// If false, there is a probability the IP address is private, but it is safe to assume there is no malicious intent.
        /// Maxmind service 'minFraud Factors' only. Value be 'null' otherwise.
        /// </summary>
        [JsonProperty("IsAnonymous")]
        public bool? IsAnonymous { get; set; } = false;

        /// <summary>
        /// Is the IP address an anonymous VPN service?
        /// If true, then this stronly indicates a malicious attempts to use the license: consider a firewall rule rejecting
        /// installation entirely. 
        /// If false, there is a probability the IP address is private, but it is safe to assume there is no malicious intent.
        /// Maxmind service 'minFraud Factors' only. Value be 'null' otherwise.
        /// </summary>
        [JsonProperty("IsAnonymousVpn")]
        public bool? IsAnonymousVpn { get; set; } = false;

        /// <summary>
        /// Does the IP address belong to a hosting provider?
        /// If true, then this stronly indicates a malicious attempts to use the license: consider a firewall rule rejecting
        /// installation entirely. 
        /// If false, there is a probability the IP address is private, but it is safe to assume there is no malicious intent.
        /// Maxmind service 'minFraud Factors' only. Value be 'null' otherwise.
        /// </summary>
        [JsonProperty("IsHostingProvider")]
        public bool? IsHostingProvider { get; set; } = false;

        /// <summary>
        /// Is the IP address a proxy website or service?
        /// </summary>
        [JsonProperty("IsPublicProxy")]
        public bool? IsPublicProxy { get; set; } = false;

        /// <summary>
        /// Is the IP address from a Tor Exit Node?
        /// </summary>
        [JsonProperty("IsTorExitNode")]
        public bool? IsTorExitNode { get; set; } = false;

        /// <summary>
        /// Is the e-mail address visible in the installation form?
        /// </summary>
        [JsonProperty("IsEmailAddressVisible")]
        public bool IsEmailAddressVisible { get; set; } = true;

        /// <summary>
        /// Is the e-mail address required in case of installation? Override this to false in case of patching.
        /// </summary>
        [JsonProperty("IsEmailAddressRequired")]
        public bool IsEmailAddressRequired { get; set; } = true;

        /// <summary>
        /// Is the first name required in case of installation? Override this to false in case of patching.
        /// </summary>
        [JsonProperty("IsFirstNameRequired")]
        public bool IsFirstNameRequired { get; set; } = true;

        /// <summary>
        /// Is the last name required in case of installation? Override this to false in case of patching.
        /// </summary>
        [JsonProperty("IsLastNameRequired")]
        public bool IsLastNameRequired { get; set; } = true;

        /// <summary>
        /// Is the phone number required in case of installation? Override this to false in case of patching.
        /// </summary>
        [JsonProperty("IsPhoneNumberRequired")]
        public bool IsPhoneNumberRequired { get; set; } = true;

        /// <summary>
        /// Is the first name visible in case of installation? Override this to false in case of patching.
        /// </summary>
        [JsonProperty("IsFirstNameVisible")]
        public bool IsFirstNameVisible { get; set; } = true;

        /// <summary>
        /// Is the last name visible in case of installation? Override this to false in case of patching.
        /// </summary>
        [JsonProperty("IsLastNameVisible")]
        public bool IsLastNameVisible { get; set; } = true;

        /// <summary>
        /// Is the phone number visible in case of installation? Override this to false in case of patching.
        /// </summary>
        [JsonProperty("IsPhoneNumberVisible")]
        public bool IsPhoneNumberVisible { get; set; } = true;

        /// <summary>
        /// Optional stable time in UTC when the event occurred.
        /// </summary>
        [JsonProperty(PropertyName = "TimeOccurred")]
        public DateTime? TimeOccurredUtc { get; set; } = DateTime.UtcNow;

        /// <summary>
        /// Optional high-granularity time in UTC when the event occurred.
        /// </summary>
        [JsonProperty(PropertyName = "TimeOccurredRequestorUtc")]
        public DateTime? TimeOccurredRequestorUtc { get; set; } = DateTime.UtcNow;

        /// <summary>
        /// Whether to start automatically.
        /// </summary>
        [JsonProperty("AutoStart")]
        public bool AutoStart { get; set; }

        /// <summary>
        /// Optional correlation between request and response; can be used in the Gateway service.
        /// </summary>
        [JsonProperty("RequestId")]
        public string RequestId { get; set; }
    }
}
