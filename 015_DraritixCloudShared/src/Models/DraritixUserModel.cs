using Draritix.Basics;
using Draritix.Data;
using System.Dynamic;
using System.Security.Claims;
using Newtonsoft.Json;
using System.Text.Json.Serialization;

namespace Draritix.Cloud.Shared.Models
{
    /// <summary>
    /// A row of the administration screen Draritix Users (IUID).
    /// </summary>
    [JsonDocumentation("A row of the administration screen Draritix Users (IUID).", Title = "Draritix Users (IUID)", AvailableSince = "27.1")]
    public class DraritixUserModel
    {
        /// <summary>
        /// Identifier of the row..
        /// </summary>
        [JsonDocumentation("Identifier of the row..", AvailableSince = "27.1")]
        [ObtaRelbaseColumnName("id")]
        [Newtonsoft.Json.JsonProperty("Id")]
        [System.Text.Json.Serialization.JsonPropertyName("Id")]
        public long? Id { get; set; }

        /// <summary>
        /// Unique ID.
        /// </summary>
        [JsonDocumentation("Unique ID.", AvailableSince = "27.1")]
        [ObtaRelbaseColumnName("uid")]
        [Newtonsoft.Json.JsonProperty("Uid")]
        [System.Text.Json.Serialization.JsonPropertyName("Uid")]
        public Guid? Uid { get; set; }

        /// <summary>
        /// IUID.
        /// </summary>
        [JsonDocumentation("IUID.", AvailableSince = "27.1")]
        [ObtaRelbaseColumnName("iuid")]
        [Newtonsoft.Json.JsonProperty("Iuid")]
        [System.Text.Json.Serialization.JsonPropertyName("Iuid")]
        public string? Iuid { get; set; }

        /// <summary>
        /// Connector.
        /// </summary>
        [JsonDocumentation("Connector.", AvailableSince = "27.1")]
        [ObtaRelbaseColumnName("provider_name")]
        [Newtonsoft.Json.JsonProperty("ProviderName")]
        [System.Text.Json.Serialization.JsonPropertyName("ProviderName")]
        public string? ProviderName { get; set; }

        /// <summary>
        /// Description.
        /// </summary>
        [JsonDocumentation("Description.", AvailableSince = "27.1")]
        [ObtaRelbaseColumnName("description")]
        [Newtonsoft.Json.JsonProperty("Description")]
        [System.Text.Json.Serialization.JsonPropertyName("Description")]
        public string? Description { get; set; }

        /// <summary>
        /// Notes.
        /// </summary>
        [JsonDocumentation("Notes.", AvailableSince = "27.1")]
        [ObtaRelbaseColumnName("notes")]
        [Newtonsoft.Json.JsonProperty("Notes")]
        [System.Text.Json.Serialization.JsonPropertyName("Notes")]
        public string? Notes { get; set; }

        /// <summary>
        /// Refuse Use.
        /// </summary>
        [JsonDocumentation("Refuse Use.", AvailableSince = "27.1")]
        [ObtaRelbaseColumnName("close_application_flag")]
        [Newtonsoft.Json.JsonProperty("CloseApplication")]
        [System.Text.Json.Serialization.JsonPropertyName("CloseApplication")]
        public bool CloseApplication { get; set; }

        /// <summary>
        /// Agreement Code.
        /// </summary>
        [JsonDocumentation("Agreement Code.", AvailableSince = "27.1")]
        [ObtaRelbaseColumnName("first_license_contract_code")]
        [Newtonsoft.Json.JsonProperty("FirstLicenseContractCode")]
        [System.Text.Json.Serialization.JsonPropertyName("FirstLicenseContractCode")]
        public string? FirstLicenseContractCode { get; set; }

        /// <summary>
        /// DRARETRO.
        /// </summary>
        [JsonDocumentation("DRARETRO.", AvailableSince = "27.1")]
        [ObtaRelbaseColumnName("first_draretro")]
        [Newtonsoft.Json.JsonProperty("FirstDraretro")]
        [System.Text.Json.Serialization.JsonPropertyName("FirstDraretro")]
        public string? FirstDraretro { get; set; }

        /// <summary>
        /// IP Address.
        /// </summary>
        [JsonDocumentation("IP Address.", AvailableSince = "27.1")]
        [ObtaRelbaseColumnName("first_gui_ip_address_ext")]
        [Newtonsoft.Json.JsonProperty("FirstGuiIpAddressExternal")]
        [System.Text.Json.Serialization.JsonPropertyName("FirstGuiIpAddressExternal")]
        public string? FirstGuiIpAddressExternal { get; set; }

        /// <summary>
        /// Machine.
        /// </summary>
        [JsonDocumentation("Machine.", AvailableSince = "27.1")]
        [ObtaRelbaseColumnName("first_gui_machine")]
        [Newtonsoft.Json.JsonProperty("FirstGuiMachine")]
        [System.Text.Json.Serialization.JsonPropertyName("FirstGuiMachine")]
        public string? FirstGuiMachine { get; set; }

        /// <summary>
        /// OS User.
        /// </summary>
        [JsonDocumentation("OS User.", AvailableSince = "27.1")]
        [ObtaRelbaseColumnName("first_gui_os_user")]
        [Newtonsoft.Json.JsonProperty("FirstGuiOsUser")]
        [System.Text.Json.Serialization.JsonPropertyName("FirstGuiOsUser")]
        public string? FirstGuiOsUser { get; set; }

        /// <summary>
        /// Version.
        /// </summary>
        [JsonDocumentation("Version.", AvailableSince = "27.1")]
        [ObtaRelbaseColumnName("first_version_label")]
        [Newtonsoft.Json.JsonProperty("FirstVersionLabel")]
        [System.Text.Json.Serialization.JsonPropertyName("FirstVersionLabel")]
        public string? FirstVersionLabel { get; set; }

        /// <summary>
        /// Company.
        /// </summary>
        [JsonDocumentation("Company.", AvailableSince = "27.1")]
        [ObtaRelbaseColumnName("first_support_company_name")]
        [Newtonsoft.Json.JsonProperty("FirstSupportCompanyName")]
        [System.Text.Json.Serialization.JsonPropertyName("FirstSupportCompanyName")]
        public string? FirstSupportCompanyName { get; set; }

        /// <summary>
        /// Email Address.
        /// </summary>
        [JsonDocumentation("Email Address.", AvailableSince = "27.1")]
        [ObtaRelbaseColumnName("first_support_user_email_address")]
        [Newtonsoft.Json.JsonProperty("FirstSupportUserEmailAddress")]
        [System.Text.Json.Serialization.JsonPropertyName("FirstSupportUserEmailAddress")]
        public string? FirstSupportUserEmailAddress { get; set; }

        /// <summary>
        /// First Name.
        /// </summary>
        [JsonDocumentation("First Name.", AvailableSince = "27.1")]
        [ObtaRelbaseColumnName("first_support_user_first_name")]
        [Newtonsoft.Json.JsonProperty("FirstSupportUserFirstName")]
        [System.Text.Json.Serialization.JsonPropertyName("FirstSupportUserFirstName")]
        public string? FirstSupportUserFirstName { get; set; }

        /// <summary>
        /// Last Name.
        /// </summary>
        [JsonDocumentation("Last Name.", AvailableSince = "27.1")]
        [ObtaRelbaseColumnName("first_support_user_last_name")]
        [Newtonsoft.Json.JsonProperty("FirstSupportUserLastName")]
        [System.Text.Json.Serialization.JsonPropertyName("FirstSupportUserLastName")]
        public string? FirstSupportUserLastName { get; set; }

        /// <summary>
        /// Created (UTC).
        /// </summary>
        [JsonDocumentation("Created (UTC).", AvailableSince = "27.1")]
        [ObtaRelbaseColumnName("date_created")]
        [Newtonsoft.Json.JsonProperty("DateCreatedUtc")]
        [System.Text.Json.Serialization.JsonPropertyName("DateCreatedUtc")]
        public DateTime? DateCreatedUtc { get; set; }

        /// <summary>
        /// Modified (UTC).
        /// </summary>
        [JsonDocumentation("Modified (UTC).", AvailableSince = "27.1")]
        [ObtaRelbaseColumnName("date_modified")]
        [Newtonsoft.Json.JsonProperty("DateModifiedUtc")]
        [System.Text.Json.Serialization.JsonPropertyName("DateModifiedUtc")]
        public DateTime? DateModifiedUtc { get; set; }

        /// <summary>
        /// Full name of the .NET type of this object.
        /// </summary>
        [JsonDocumentation("Full name of the .NET type of this object.", Example = "Draritix.Cloud.Shared.Models.DraritixUserModel", AvailableSince = "27.1")]
        [Newtonsoft.Json.JsonProperty("MetadataType")]
        [System.Text.Json.Serialization.JsonPropertyName("MetadataType")]
        public string MetadataType { get; } = typeof(DraritixUserModel).FullName;
    }
}
