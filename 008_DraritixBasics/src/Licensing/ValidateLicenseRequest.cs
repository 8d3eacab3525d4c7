using System;
using System.Net;
using System.Text.Json.Serialization;

using Newtonsoft.Json;


namespace Draritix.Basics.Licensing
{
    /// <summary>
    /// Reasoning:
    ///     This model holds data a request to validate a license key.
    /// </summary>
    [JsonDocumentation ("Request to validate a licence key for an installation: the key, its identifying context and the caller's GUI environment.", Title = "Validate License Request", AvailableSince = "26.0")]
    public class ValidateLicenseRequest
    {
        /// <summary>
        /// Gets Full common object name, for guidance how to parse the JSON structure.
        /// </summary>
        [JsonDocumentation ("Full name of the .NET type of this object, Draritix.Basics.Licensing.ValidateLicenseRequest, which tells a reader what shape the JSON has.", Example = "Draritix.Basics.Licensing.ValidateLicenseRequest", AvailableSince = "26.0")]
        [JsonProperty ("MetadataType")]
        [JsonPropertyName ("MetadataType")]
        public string MetadataType {
            // The value is always the full name of this class, computed from the type itself
            // rather than stored, so it cannot drift from the class it describes. Renaming the
            // class or moving it to another namespace changes what is written to JSON, and readers
            // that depend on this value would then see a different string. The Example text in the
            // documentation attribute above is a literal copy and would also need to change. There
            // is no setter, so a value read from incoming JSON cannot replace it; after
            // deserialising, this property still returns the name of this class.
            get { return typeof(ValidateLicenseRequest).FullName; }
        }

        /// <summary>
        /// Draritix Installation ID belonging to the installation that sends the request.
        /// </summary>
        [JsonDocumentation ("Draritix Installation ID identifying the installation that sends the request.", AvailableSince = "26.0")]
        [JsonProperty ("Draretro")]
        [JsonPropertyName ("Draretro")]
        public string Draretro { get; set; }

        /// <summary>
        /// License key to validate.
        /// </summary>
        [JsonDocumentation ("Licence key to validate.", Format = "password", AvailableSince = "26.0")]
        [JsonProperty ("LicenseKey")]
        [JsonPropertyName ("LicenseKey")]
        public string LicenseKey { get; set; }

        /// <summary>
        /// Prolongation key to validate the prolongation.
        /// </summary>
        [JsonDocumentation ("Key identifying the eligible prolongation of the licence.", AvailableSince = "26.0")]
        [JsonProperty ("ProlongationKey")]
        [JsonPropertyName ("ProlongationKey")]
        public string ProlongationKey { get; set; }

        /// <summary>
        /// IP address from the sender.
        /// </summary>
        [JsonDocumentation ("IP address of the caller.", Format = "ipv6", AvailableSince = "26.0")]
        [JsonProperty ("IpAddress")]
        [JsonPropertyName ("IpAddress")]
        public IPAddress IpV6Address { get; set; }

        /// <summary>
        /// Network port from the sender.
        /// </summary>
        [JsonDocumentation ("Network port of the caller.", AvailableSince = "26.0")]
        [JsonProperty ("IpV6Port")]
        [JsonPropertyName ("IpV6Port")]
        public ushort? IpV6Port { get; set; }

        /// <summary>
        /// HTTP user agent.
        /// </summary>
        [JsonDocumentation ("HTTP user agent of the caller.", AvailableSince = "26.0")]
        [JsonProperty ("UserAgent")]
        [JsonPropertyName ("UserAgent")]
        public string UserAgent { get; set; }

        /// <summary>
        /// The time when the event has occurred.
        /// </summary>
        [JsonDocumentation ("Date and time (UTC) the request occurred.", Example = "2026-01-01T00:00:00Z", AvailableSince = "26.0")]
        [JsonProperty ("TimeOccurred")]
        [JsonPropertyName ("TimeOccurred")]
        public DateTime? TimeOccurredUtc { get; set; }

        /// <summary>
        /// Code of the license contract.
        /// </summary>
        [JsonDocumentation ("Code of the licence contract of the caller.", AvailableSince = "26.0")]
        [JsonProperty ("LicenseContractCode")]
        [JsonPropertyName ("LicenseContractCode")]
        public string LicenseContractCode { get; set; }

        /// <summary>
        /// Identifier of the license key.
        /// </summary>
        [JsonDocumentation ("Identifier of the licence key of the caller.", AvailableSince = "26.0")]
        [JsonProperty ("LicenseKeyIdentifier")]
        [JsonPropertyName ("LicenseKeyIdentifier")]
        public string LicenseKeyIdentifier { get; set; }

        /// <summary>
        /// Name of the GUI system user.
        /// </summary>
        [JsonDocumentation ("Name of the operating system user account running the GUI.", AvailableSince = "26.0")]
        [JsonProperty ("GuiOsUser")]
        [JsonPropertyName ("GuiOsUser")]
        public string GuiOsUser { get; set; }

        /// <summary>
        /// Name of the GUI machine.
        /// </summary>
        [JsonDocumentation ("Name of the machine the GUI runs on.", AvailableSince = "26.0")]
        [JsonProperty ("GuiMachine")]
        [JsonPropertyName ("GuiMachine")]
        public string GuiMachine { get; set; }

        /// <summary>
        /// The GUI module that sent the request.
        /// </summary>
        [JsonDocumentation ("Name of the module of the GUI that sent the request.", AvailableSince = "26.0")]
        [JsonProperty ("GuiModule")]
        [JsonPropertyName ("GuiModule")]
        public string GuiModule { get; set; }

        /// <summary>
        /// Name of the GUI module for logging purposes.
        /// </summary>
        [JsonDocumentation ("Name of the GUI module for logging purposes.", AvailableSince = "26.0")]
        [JsonProperty ("GuiModuleName")]
        [JsonPropertyName ("GuiModuleName")]
        public string GuiModuleName { get; set; }

        /// <summary>
        /// Version of the GUI module for logging purposes.
        /// </summary>
        [JsonDocumentation ("Version of the GUI module for logging purposes.", AvailableSince = "26.0")]
        [JsonProperty ("GuiModuleVersion")]
        [JsonPropertyName ("GuiModuleVersion")]
        public string GuiModuleVersion { get; set; }

        /// <summary>
        /// Draritix User ID belonging to the user that sends the request.
        /// </summary>
        [JsonDocumentation ("Draritix User ID identifying the user that sends the request.", AvailableSince = "26.0")]
        [JsonProperty ("Iuid")]
        [JsonPropertyName ("Iuid")]
        public string Iuid { get; set; }

        /// <summary>
        /// Data container identifier connected to.
        /// </summary>
        [JsonDocumentation ("Identifier of the data container the caller is connected to.", AvailableSince = "26.0")]
        [JsonProperty ("DataContainerId")]
        [JsonPropertyName ("DataContainerId")]
        public string DataContainerId { get; set; }

        /// <summary>
        /// Identity of the connection pool used to send this request.
        /// </summary>
        [JsonDocumentation ("Identifier of the connection pool the caller used when sending this request.", AvailableSince = "26.0")]
        [JsonProperty ("PoolIdentity")]
        [JsonPropertyName ("PoolIdentity")]
        public string PoolIdentity { get; set; }

        /// <summary>
        /// Language identifier of the user interface language of the Draritix GUI application.
        /// </summary>
        [JsonDocumentation ("User interface language code of the GUI application.", Example = "nl-NL", AvailableSince = "26.0")]
        [JsonProperty ("GuiLanguageCode")]
        [JsonPropertyName ("GuiLanguageCode")]
        public string GuiLanguageCode { get; set; }
    }
}
