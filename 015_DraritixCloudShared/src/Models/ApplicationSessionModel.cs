using Draritix.Basics;
using Newtonsoft.Json;
using System;
using System.Text.Json.Serialization;

namespace Draritix.Cloud.Shared.Models
{
    /// <summary>
    /// A row of the administration screen Application Sessions.
    /// </summary>
    [JsonDocumentation("A row of the administration screen Application Sessions.", Title = "Application Sessions", AvailableSince = "27.1")]
    public class ApplicationSessionModel
    {
        /// <summary>
        /// Identifier of the row..
        /// </summary>
        [Data.ObtaRelbaseColumnName("id")]
        [JsonProperty($"{nameof(Id)}")]
        [JsonPropertyName($"{nameof(Id)}")]
        [JsonDocumentation("Identifier of the row..", AvailableSince = "27.1")]
        public long? Id { get; set; }

        /// <summary>
        /// Unique ID.
        /// </summary>
        [Data.ObtaRelbaseColumnName("uid")]
        [JsonProperty($"{nameof(Uid)}")]
        [JsonPropertyName($"{nameof(Uid)}")]
        [JsonDocumentation("Unique ID.", AvailableSince = "27.1")]
        public Guid? Uid { get; set; }

        /// <summary>
        /// Session ID.
        /// </summary>
        [Data.ObtaRelbaseColumnName("session_id")]
        [JsonProperty($"{nameof(SessionId)}")]
        [JsonPropertyName($"{nameof(SessionId)}")]
        [JsonDocumentation("Session ID.", AvailableSince = "27.1")]
        public string SessionId { get; set; }

        /// <summary>
        /// Session Start (UTC).
        /// </summary>
        [Data.ObtaRelbaseColumnName("date_session_start")]
        [JsonProperty($"{nameof(DateSessionStartUtc)}")]
        [JsonPropertyName($"{nameof(DateSessionStartUtc)}")]
        [JsonDocumentation("Session Start (UTC).", AvailableSince = "27.1")]
        public DateTime? DateSessionStartUtc { get; set; }

        /// <summary>
        /// Session End (UTC).
        /// </summary>
        [Data.ObtaRelbaseColumnName("date_session_end")]
        [JsonProperty($"{nameof(DateSessionEndUtc)}")]
        [JsonPropertyName($"{nameof(DateSessionEndUtc)}")]
        [JsonDocumentation("Session End (UTC).", AvailableSince = "27.1")]
        public DateTime? DateSessionEndUtc { get; set; }

        /// <summary>
        /// Module Name.
        /// </summary>
        [Data.ObtaRelbaseColumnName("gui_module_name")]
        [JsonProperty($"{nameof(GuiModuleName)}")]
        [JsonPropertyName($"{nameof(GuiModuleName)}")]
        [JsonDocumentation("Module Name.", AvailableSince = "27.1")]
        public string GuiModuleName { get; set; }

        /// <summary>
        /// Module Version.
        /// </summary>
        [Data.ObtaRelbaseColumnName("gui_module_version")]
        [JsonProperty($"{nameof(GuiModuleVersion)}")]
        [JsonPropertyName($"{nameof(GuiModuleVersion)}")]
        [JsonDocumentation("Module Version.", AvailableSince = "27.1")]
        public string GuiModuleVersion { get; set; }

        /// <summary>
        /// Agreement Code.
        /// </summary>
        [Data.ObtaRelbaseColumnName("license_code")]
        [JsonProperty($"{nameof(LicenseCode)}")]
        [JsonPropertyName($"{nameof(LicenseCode)}")]
        [JsonDocumentation("Agreement Code.", AvailableSince = "27.1")]
        public string LicenseCode { get; set; }

        /// <summary>
        /// Organisation.
        /// </summary>
        [Data.ObtaRelbaseColumnName("pty_name")]
        [JsonProperty($"{nameof(PartyName)}")]
        [JsonPropertyName($"{nameof(PartyName)}")]
        [JsonDocumentation("Organisation.", AvailableSince = "27.1")]
        public string PartyName { get; set; }

        /// <summary>
        /// User Name.
        /// </summary>
        [Data.ObtaRelbaseColumnName("user_name")]
        [JsonProperty($"{nameof(UserName)}")]
        [JsonPropertyName($"{nameof(UserName)}")]
        [JsonDocumentation("User Name.", AvailableSince = "27.1")]
        public string UserName { get; set; }

        /// <summary>
        /// Machine.
        /// </summary>
        [Data.ObtaRelbaseColumnName("machine_name_full")]
        [JsonProperty($"{nameof(MachineNameFull)}")]
        [JsonPropertyName($"{nameof(MachineNameFull)}")]
        [JsonDocumentation("Machine.", AvailableSince = "27.1")]
        public string MachineNameFull { get; set; }

        /// <summary>
        /// IP Address.
        /// </summary>
        [Data.ObtaRelbaseColumnName("gui_ip_address_external")]
        [JsonProperty($"{nameof(GuiIpAddressExternal)}")]
        [JsonPropertyName($"{nameof(GuiIpAddressExternal)}")]
        [JsonDocumentation("IP Address.", AvailableSince = "27.1")]
        public string GuiIpAddressExternal { get; set; }

        /// <summary>
        /// DRARETRO.
        /// </summary>
        [Data.ObtaRelbaseColumnName("draretro")]
        [JsonProperty($"{nameof(Draretro)}")]
        [JsonPropertyName($"{nameof(Draretro)}")]
        [JsonDocumentation("DRARETRO.", AvailableSince = "27.1")]
        public string Draretro { get; set; }

        /// <summary>
        /// IUID.
        /// </summary>
        [Data.ObtaRelbaseColumnName("iuid")]
        [JsonProperty($"{nameof(Iuid)}")]
        [JsonPropertyName($"{nameof(Iuid)}")]
        [JsonDocumentation("IUID.", AvailableSince = "27.1")]
        public string Iuid { get; set; }

        /// <summary>
        /// Language.
        /// </summary>
        [Data.ObtaRelbaseColumnName("gui_language_code")]
        [JsonProperty($"{nameof(GuiLanguageCode)}")]
        [JsonPropertyName($"{nameof(GuiLanguageCode)}")]
        [JsonDocumentation("Language.", AvailableSince = "27.1")]
        public string GuiLanguageCode { get; set; }

        /// <summary>
        /// Errors.
        /// </summary>
        [Data.ObtaRelbaseColumnName("lgg_error_cnt")]
        [JsonProperty($"{nameof(ErrorCount)}")]
        [JsonPropertyName($"{nameof(ErrorCount)}")]
        [JsonDocumentation("Errors.", AvailableSince = "27.1")]
        public long? ErrorCount { get; set; }

        /// <summary>
        /// Warnings.
        /// </summary>
        [Data.ObtaRelbaseColumnName("lgg_warning_cnt")]
        [JsonProperty($"{nameof(WarningCount)}")]
        [JsonPropertyName($"{nameof(WarningCount)}")]
        [JsonDocumentation("Warnings.", AvailableSince = "27.1")]
        public long? WarningCount { get; set; }

        /// <summary>
        /// Full name of the .NET type of this object.
        /// </summary>
        [JsonProperty($"{nameof(MetadataType)}")]
        [JsonPropertyName($"{nameof(MetadataType)}")]
        [JsonDocumentation("Full name of the .NET type of this object.", AvailableSince = "27.1", Example = "Draritix.Cloud.Shared.Models.ApplicationSessionModel")]
        public string MetadataType { get; } = typeof(ApplicationSessionModel).FullName;
    }

}
