using Draritix.Basics;
using Draritix.Data;

using System;
using System.Net;
using System.Text.Json.Serialization;

using Newtonsoft.Json;

namespace Draritix.Cloud.Shared.Models
{
    /// <summary>
    /// An Draritix user identifier (IUID) seen in an event but not mapped to a known user, together with its IP validation and geolocation, and the support and licence context of the installation that raised it.
    /// </summary>
    [JsonDocumentation(Title = "Unmapped IUID", AvailableSince = "22.0")]
    public class UnmappedIuidModel
    {
        /// <summary>
        /// The value is fixed by the type and has no setter, so it is only written out and any
        /// incoming value is dropped on reading. It is set from typeof rather than GetType(), so a
        /// subclass still reports this base type name; a subclass that needs its own name must hide
        /// this property. Renaming or moving the class changes the value that clients receive, even
        /// though no field has changed. Both the Newtonsoft and System.Text.Json attributes pin the
        /// same key so that the two serializers produce the same JSON. The property is documented
        /// from a later version than the rest of the model, so older readers may not expect it.
        /// </summary>
        [Draritix.Basics.JsonDocumentation(Example = "Draritix.Cloud.Shared.Models.UnmappedIuidModel", Description = "Full name of the .NET type of this object, Draritix.Cloud.Shared.Models.UnmappedIuidModel, which tells a reader what shape the JSON has.", AvailableSince = "24.0")]
        [JsonProperty("MetadataType")]
        [JsonPropertyName("MetadataType")]
        public string MetadataType { get; } = typeof(UnmappedIuidModel).FullName;

        /// <summary>
        /// Identifier of this unmapped IUID record.
        /// </summary>
        [JsonDocumentation(AvailableSince = "22.0")]
        [ObtaRelbaseColumnName("id")]
        [JsonPropertyName("Id")]
        [JsonProperty("Id")]
        public long Id { get; set; }

        /// <summary>
        /// Draritix installation identifier of the client that raised this event.
        /// </summary>
        [JsonDocumentation(AvailableSince = "22.0")]
        [ObtaRelbaseColumnName("draretro")]
        [JsonPropertyName("Draretro")]
        [JsonProperty("Draretro")]
        public string Draretro { get; set; }

        /// <summary>
        /// Unique identifier of this unmapped IUID record.
        /// </summary>
        [JsonDocumentation(Example = "3f2504e0-4f89-11d3-9a0c-0305e82c3301", AvailableSince = "22.0")]
        [ObtaRelbaseColumnName("uid")]
        [JsonPropertyName("Uid")]
        [JsonProperty("Uid")]
        public Guid Uid { get; set; }

        /// <summary>
        /// Whether the application must close because the IP address of this event is not accepted.
        /// </summary>
        [JsonDocumentation(AvailableSince = "22.0")]
        [ObtaRelbaseColumnName("ias_close_application_flag")]
        [JsonPropertyName("IpAddressCloseApplication")]
        [JsonProperty("IpAddressCloseApplication")]
        public bool? IpAddressCloseApplication { get; set; }

        /// <summary>
        /// Whether the application must close because the Draritix installation identifier of this event is not accepted.
        /// </summary>
        [JsonDocumentation(AvailableSince = "22.0")]
        [ObtaRelbaseColumnName("iid_close_application_flag")]
        [JsonPropertyName("IidCloseApplication")]
        [JsonProperty("IidCloseApplication")]
        public bool? IidCloseApplication { get; set; }

        /// <summary>
        /// Moment this record was created.
        /// </summary>
        [JsonDocumentation(AvailableSince = "22.0")]
        [ObtaRelbaseColumnName("date_created")]
        [JsonPropertyName("DateCreated")]
        [JsonProperty("DateCreated")]
        public DateTime DateCreated { get; set; }

        /// <summary>
        /// Moment (UTC) the underlying event that produced this unmapped IUID occurred.
        /// </summary>
        [JsonDocumentation(AvailableSince = "22.0")]
        [ObtaRelbaseColumnName("date_occurred")]
        [JsonPropertyName("DateOccurredUtc")]
        [JsonProperty("DateOccurredUtc")]
        public DateTime DateOccurredUtc { get; set; }

        /// <summary>
        /// Draritix Vision/Estate person identifier (GBR ID) associated with this event, when known.
        /// </summary>
        [JsonDocumentation(AvailableSince = "22.0")]
        [ObtaRelbaseColumnName("bubs_gbr_id")]
        [JsonPropertyName("BubsGbrId")]
        [JsonProperty("BubsGbrId")]
        public long? BubsGbrId { get; set; }

        /// <summary>
        /// Draritix Vision/Estate party identifier (LVR ID) associated with this event, when known.
        /// </summary>
        [JsonDocumentation(AvailableSince = "22.0")]
        [ObtaRelbaseColumnName("bubs_lvr_id")]
        [JsonPropertyName("BubsLvrId")]
        [JsonProperty("BubsLvrId")]
        public long? BubsLvrId { get; set; }

        /// <summary>
        /// Email address of the Microsoft Office user this event concerns.
        /// </summary>
        [JsonDocumentation(AvailableSince = "22.0")]
        [ObtaRelbaseColumnName("office_user_email_address")]
        [JsonPropertyName("OfficeUserEmailAddress")]
        [JsonProperty("OfficeUserEmailAddress")]
        public string OfficeUserEmailAddress { get; set; }

        /// <summary>
        /// Phone number of the Microsoft Office user this event concerns.
        /// </summary>
        [JsonDocumentation(AvailableSince = "22.0")]
        [ObtaRelbaseColumnName("office_user_phone_number")]
        [JsonPropertyName("OfficeUserPhoneNumber")]
        [JsonProperty("OfficeUserPhoneNumber")]
        public string OfficeUserPhoneNumber { get; set; }

        /// <summary>
        /// Name of the company registered for support for this installation.
        /// </summary>
        [JsonDocumentation(AvailableSince = "22.0")]
        [ObtaRelbaseColumnName("support_company_name")]
        [JsonPropertyName("SupportCompanyName")]
        [JsonProperty("SupportCompanyName")]
        public string SupportCompanyName { get; set; }

        /// <summary>
        /// Email address of the support contact registered for this installation.
        /// </summary>
        [JsonDocumentation(AvailableSince = "22.0")]
        [ObtaRelbaseColumnName("support_user_email_address")]
        [JsonPropertyName("SupportUserEmailAddress")]
        [JsonProperty("SupportUserEmailAddress")]
        public string SupportUserEmailAddress { get; set; }

        /// <summary>
        /// First name of the support contact registered for this installation.
        /// </summary>
        [JsonDocumentation(AvailableSince = "22.0")]
        [ObtaRelbaseColumnName("support_user_first_name")]
        [JsonPropertyName("SupportUserFirstName")]
        [JsonProperty("SupportUserFirstName")]
        public string SupportUserFirstName { get; set; }

        /// <summary>
        /// Gender of the support contact registered for this installation.
        /// </summary>
        [JsonDocumentation(AvailableSince = "22.0")]
        [ObtaRelbaseColumnName("support_user_gender")]
        [JsonPropertyName("SupportUserGender")]
        [JsonProperty("SupportUserGender")]
        public string SupportUserGender { get; set; }

        /// <summary>
        /// Last name of the support contact registered for this installation.
        /// </summary>
        [JsonDocumentation(AvailableSince = "22.0")]
        [ObtaRelbaseColumnName("support_user_last_name")]
        [JsonPropertyName("SupportUserLastName")]
        [JsonProperty("SupportUserLastName")]
        public string SupportUserLastName { get; set; }

        /// <summary>
        /// Mobile phone number of the support contact registered for this installation.
        /// </summary>
        [JsonDocumentation(AvailableSince = "22.0")]
        [ObtaRelbaseColumnName("support_user_phone_mobile")]
        [JsonPropertyName("SupportUserPhoneMobile")]
        [JsonProperty("SupportUserPhoneMobile")]
        public string SupportUserPhoneMobile { get; set; }

        /// <summary>
        /// Work phone number of the support contact registered for this installation.
        /// </summary>
        [JsonDocumentation(AvailableSince = "22.0")]
        [ObtaRelbaseColumnName("support_user_phone_work")]
        [JsonPropertyName("SupportUserPhoneWork")]
        [JsonProperty("SupportUserPhoneWork")]
        public string SupportUserPhoneWork { get; set; }

        /// <summary>
        /// Name of the owner of the data container this installation connects to.
        /// </summary>
        [JsonDocumentation(AvailableSince = "22.0")]
        [ObtaRelbaseColumnName("dcr_owner_name")]
        [JsonPropertyName("DcrOwnerName")]
        [JsonProperty("DcrOwnerName")]
        public string DcrOwnerName { get; set; }

        /// <summary>
        /// City of the owner of the data container this installation connects to.
        /// </summary>
        [JsonDocumentation(AvailableSince = "22.0")]
        [ObtaRelbaseColumnName("dcr_owner_city")]
        [JsonPropertyName("DcrOwnerCity")]
        [JsonProperty("DcrOwnerCity")]
        public string DcrOwnerCity { get; set; }

        /// <summary>
        /// VAT number of the owner of the data container this installation connects to.
        /// </summary>
        [JsonDocumentation(AvailableSince = "22.0")]
        [ObtaRelbaseColumnName("dcr_owner_vat_number")]
        [JsonPropertyName("DcrOwnerVatNumber")]
        [JsonProperty("DcrOwnerVatNumber")]
        public string DcrOwnerVatNumber { get; set; }

        /// <summary>
        /// Chamber of Commerce number of the owner of the data container this installation connects to.
        /// </summary>
        [JsonDocumentation(AvailableSince = "22.0")]
        [ObtaRelbaseColumnName("dcr_owner_coc_number")]
        [JsonPropertyName("DcrOwnerCocNumber")]
        [JsonProperty("DcrOwnerCocNumber")]
        public string DcrOwnerCocNumber { get; set; }

        /// <summary>
        /// Email address of the owner of the data container this installation connects to.
        /// </summary>
        [JsonDocumentation(AvailableSince = "22.0")]
        [ObtaRelbaseColumnName("dcr_owner_email_address")]
        [JsonPropertyName("DcrOwnerEmailAddress")]
        [JsonProperty("DcrOwnerEmailAddress")]
        public string DcrOwnerEmailAddress { get; set; }

        /// <summary>
        /// Country of the owner of the data container this installation connects to.
        /// </summary>
        [JsonDocumentation(AvailableSince = "22.0")]
        [ObtaRelbaseColumnName("dcr_owner_country")]
        [JsonPropertyName("DcrOwnerCountry")]
        [JsonProperty("DcrOwnerCountry")]
        public string DcrOwnerCountry { get; set; }

        /// <summary>
        /// Whether the IP address of this event was flagged as anonymous by the IP validation service.
        /// </summary>
        [JsonDocumentation(AvailableSince = "22.0")]
        [ObtaRelbaseColumnName("ivn_is_anonymous")]
        [JsonPropertyName("IpValidationIsAnonymous")]
        [JsonProperty("IpValidationIsAnonymous")]
        public bool? IpValidationIsAnonymous { get; set; }

        /// <summary>
        /// Whether the IP address of this event was flagged as an anonymous VPN endpoint by the IP validation service.
        /// </summary>
        [JsonDocumentation(AvailableSince = "22.0")]
        [ObtaRelbaseColumnName("ivn_is_anonymous_vpn")]
        [JsonPropertyName("IpValidationIsAnonymousVpn")]
        [JsonProperty("IpValidationIsAnonymousVpn")]
        public bool? IpValidationIsAnonymousVpn { get; set; }

        /// <summary>
        /// Whether the IP address of this event was flagged as belonging to a hosting provider by the IP validation service.
        /// </summary>
        [JsonDocumentation(AvailableSince = "22.0")]
        [ObtaRelbaseColumnName("ivn_is_hosting_provider")]
        [JsonPropertyName("IpValidationIsHostingProvider")]
        [JsonProperty("IpValidationIsHostingProvider")]
        public bool? IpValidationIsHostingProvider { get; set; }

        /// <summary>
        /// Whether the IP address of this event was flagged as a public proxy by the IP validation service.
        /// </summary>
        [JsonDocumentation(AvailableSince = "22.0")]
        [ObtaRelbaseColumnName("ivn_is_public_proxy")]
        [JsonPropertyName("IpValidationIsPublicProxy")]
        [JsonProperty("IpValidationIsPublicProxy")]
        public bool? IpValidationIsPublicProxy { get; set; }

        /// <summary>
        /// Whether the IP address of this event was flagged as a TOR exit node by the IP validation service.
        /// </summary>
        [JsonDocumentation(AvailableSince = "22.0")]
        [ObtaRelbaseColumnName("ivn_is_tor_exit_node")]
        [JsonPropertyName("IpValidationIsTorExitNode")]
        [JsonProperty("IpValidationIsTorExitNode")]
        public bool? IpValidationIsTorExitNode { get; set; }

        /// <summary>
        /// Whether the IP address of this event was accepted by the IP validation service.
        /// </summary>
        [JsonDocumentation(AvailableSince = "22.0")]
        [ObtaRelbaseColumnName("ivn_accepted_flag")]
        [JsonPropertyName("IpValidationAccepted")]
        [JsonProperty("IpValidationAccepted")]
        public bool? IpValidationAccepted { get; set; }

        /// <summary>
        /// City the IP address of this event was geolocated to by the IP validation service.
        /// </summary>
        [JsonDocumentation(AvailableSince = "22.0")]
        [ObtaRelbaseColumnName("ivn_city_name")]
        [JsonPropertyName("IpValidationCityName")]
        [JsonProperty("IpValidationCityName")]
        public string IpValidationCityName { get; set; }

        /// <summary>
        /// ISO country code the IP address of this event was geolocated to by the IP validation service.
        /// </summary>
        [JsonDocumentation(AvailableSince = "22.0")]
        [ObtaRelbaseColumnName("ivn_country_iso_code")]
        [JsonPropertyName("IpValidationCountryIsoCode")]
        [JsonProperty("IpValidationCountryIsoCode")]
        public string IpValidationCountryIsoCode { get; set; }

        /// <summary>
        /// Continent code the IP address of this event was geolocated to by the IP validation service.
        /// </summary>
        [JsonDocumentation(AvailableSince = "22.0")]
        [ObtaRelbaseColumnName("ivn_continent_code")]
        [JsonPropertyName("IpValidationContinentCode")]
        [JsonProperty("IpValidationContinentCode")]
        public string IpValidationContinentCode { get; set; }

        /// <summary>
        /// Time zone the IP address of this event was geolocated to by the IP validation service.
        /// </summary>
        [JsonDocumentation(AvailableSince = "22.0")]
        [ObtaRelbaseColumnName("ivn_location_time_zone")]
        [JsonPropertyName("IpValidationLocationTimeZone")]
        [JsonProperty("IpValidationLocationTimeZone")]
        public string IpValidationLocationTimeZone { get; set; }

        /// <summary>
        /// Autonomous system organisation the IP address of this event belongs to, as reported by the IP validation service.
        /// </summary>
        [JsonDocumentation(AvailableSince = "22.0")]
        [ObtaRelbaseColumnName("ivn_autonomous_system_organization")]
        [JsonPropertyName("IpValidationAutonomousSystemOrganization")]
        [JsonProperty("IpValidationAutonomousSystemOrganization")]
        public string IpValidationAutonomousSystemOrganization { get; set; }

        /// <summary>
        /// Domain the IP address of this event was resolved to by the IP validation service.
        /// </summary>
        [JsonDocumentation(AvailableSince = "22.0")]
        [ObtaRelbaseColumnName("ivn_domain")]
        [JsonPropertyName("IpValidationDomain")]
        [JsonProperty("IpValidationDomain")]
        public string IpValidationDomain { get; set; }

        /// <summary>
        /// User type classification of the IP address of this event, as reported by the IP validation service.
        /// </summary>
        [JsonDocumentation(AvailableSince = "22.0")]
        [ObtaRelbaseColumnName("ivn_user_type")]
        [JsonPropertyName("IpValidationUserType")]
        [JsonProperty("IpValidationUserType")]
        public string IpValidationUserType { get; set; }

        /// <summary>
        /// Approximate geographic location of the IP address of this event, as reported by the IP validation service.
        /// </summary>
        [JsonDocumentation(AvailableSince = "22.0")]
        [ObtaRelbaseColumnName("ivn_approximate_location")]
        [JsonPropertyName("IpValidationApproximateLocation")]
        [JsonProperty("IpValidationApproximateLocation")]
        public string IpValidationApproximateLocation { get; set; }

        /// <summary>
        /// External IP address of the user interface that raised this event, in IPv6 notation.
        /// </summary>
        [JsonDocumentation(Example = "2001:db8::1", Format = "ipv6", AvailableSince = "22.0")]
        [ObtaRelbaseColumnName("gui_ip_address_external")]
        [JsonPropertyName("GuiIpAddressExternal")]
        [JsonProperty("GuiIpAddressExternal")]
        public IPAddress GuiIpAddressExternal { get; set; }

        /// <summary>
        /// System name of the Draritix driver in use when this event was raised.
        /// </summary>
        [JsonDocumentation(Example = "ExactOnlineRest", AvailableSince = "22.0")]
        [ObtaRelbaseColumnName("provider_name")]
        [JsonPropertyName("ProviderName")]
        [JsonProperty("ProviderName")]
        public string ProviderName { get; set; }

        /// <summary>
        /// Message code of the event that produced this unmapped IUID.
        /// </summary>
        [JsonDocumentation(AvailableSince = "22.0")]
        [ObtaRelbaseColumnName("message_code")]
        [JsonPropertyName("MessageCode")]
        [JsonProperty("MessageCode")]
        public string MessageCode { get; set; }

        /// <summary>
        /// Name of the module of the user
        /// interface that raised this event.
        /// </summary>
        [JsonDocumentation(AvailableSince = "22.0")]
        [ObtaRelbaseColumnName("gui_module_name")]
        [JsonPropertyName("GuiModuleName")]
        [JsonProperty("GuiModuleName")]
        public string GuiModuleName { get; set; }

        /// <summary>
        /// Version of the module of the user
        /// interface that raised this event.
        /// </summary>
        [JsonDocumentation(AvailableSince = "22.0")]
        [ObtaRelbaseColumnName("gui_module_version")]
        [JsonPropertyName("GuiModuleVersion")]
        [JsonProperty("GuiModuleVersion")]
        public string GuiModuleVersion { get; set; }

        /// <summary>
        /// Operating system user account running the user
        /// interface that raised this event.
        /// </summary>
        [JsonDocumentation(AvailableSince = "22.0")]
        [ObtaRelbaseColumnName("gui_os_user")]
        [JsonPropertyName("GuiOsUser")]
        [JsonProperty("GuiOsUser")]
        public string GuiOsUser { get; set; }

        /// <summary>
        /// Name of the machine running the user
        /// interface that raised this event.
        /// </summary>
        [JsonDocumentation(AvailableSince = "22.0")]
        [ObtaRelbaseColumnName("gui_machine")]
        [JsonPropertyName("GuiMachine")]
        [JsonProperty("GuiMachine")]
        public string GuiMachine { get; set; }

        /// <summary>
        /// Contract code of the licence active when
        /// this event was raised.
        /// </summary>
        [JsonDocumentation(AvailableSince = "22.0")]
        [ObtaRelbaseColumnName("license_contract_code")]
        [JsonPropertyName("LicenseContractCode")]
        [JsonProperty("LicenseContractCode")]
        public string LicenseContractCode { get; set; }

        /// <summary>
        /// Identifier of the licence key active when
        /// this event was raised.
        /// </summary>
        [JsonDocumentation(AvailableSince = "22.0")]
        [ObtaRelbaseColumnName("license_key_identifier")]
        [JsonPropertyName("LicenseKeyIdentifier")]
        [JsonProperty("LicenseKeyIdentifier")]
        public string LicenseKeyIdentifier { get; set; }

        /// <summary>
        /// Billing identifier of the licence active when this event was raised.
        /// </summary>
        [JsonDocumentation(AvailableSince = "22.0")]
        [ObtaRelbaseColumnName("billing_id")]
        [JsonPropertyName("BillingId")]
        [JsonProperty("BillingId")]
        public string BillingId { get; set; }

        /// <summary>
        /// Identifier of the data container this installation connects to.
        /// </summary>
        [JsonDocumentation(AvailableSince = "22.0")]
        [ObtaRelbaseColumnName("data_container_id")]
        [JsonPropertyName("DataContainerId")]
        [JsonProperty("DataContainerId")]
        public string DataContainerId { get; set; }

    }
}
