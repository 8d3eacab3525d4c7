/*
 * Holds one administrable user message: its text and button, the UTC window, the show limits, and
 * a long set of pattern fields that narrow which licences, installations, sessions and user
 * interfaces it reaches. Each stored property has the same name for Newtonsoft.Json and
 * System.Text.Json plus an ObtaRelbaseColumnName value in snake_case, so these names must be kept
 * aligned by hand when a property is added or renamed. Nearly every property is nullable, and the
 * class itself checks nothing: letter codes, pattern syntax and date order are left to whoever
 * fills or reads it. Label and MetadataType are derived rather than stored.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.Text.Json.Serialization;
using Draritix.Basics;
using Draritix.Data;
using Newtonsoft.Json;

namespace Draritix.Cloud.Shared.Models;

[JsonDocumentation("A user message with the period, the number of shows and every pattern that selects the users, installations and licences it is shown to.", Title = "User Message (Administration)", AvailableSince = "27.1")]
public class UserMessageAdminModel
{
    /// <summary>
    /// Id is nullable, unlike Id in UserFunctionModel and UserLabelModel, so an instance can exist
    /// and serialize without an identifier.
    /// </summary>
    [ObtaRelbaseColumnName("id")]
    [JsonProperty("Id")]
    [JsonPropertyName("Id")]
    [JsonDocumentation("Identifier of this user message.", Example = "12345", AvailableSince = "27.1")]
    public long? Id { get; set; }

    /// <summary>
    /// Uid is a second identifier beside Id; the two are independent properties and nothing here
    /// keeps them in step.
    /// </summary>
    [ObtaRelbaseColumnName("uid")]
    [JsonProperty("Uid")]
    [JsonPropertyName("Uid")]
    [JsonDocumentation("Unique identifier of this user message.", Example = "3f2504e0-4f89-11d3-9a0c-0305e82c3301", AvailableSince = "27.1")]
    public Guid? Uid { get; set; }

    /// <summary>
    /// Level is a free string; the five documented letters are not enforced, so any other value
    /// passes through serialization unchanged.
    /// </summary>
    [ObtaRelbaseColumnName("lvl")]
    [JsonProperty("Level")]
    [JsonPropertyName("Level")]
    [JsonDocumentation("Severity of the message: E for error, W for warning, I for information, D for debug or M for marketing.", Example = "I", AvailableSince = "27.1")]
    public string? Level { get; set; }

    /// <summary>
    /// MessageCode and Text are joined by Label to build a display string.
    /// </summary>
    [ObtaRelbaseColumnName("message_code")]
    [JsonProperty("MessageCode")]
    [JsonPropertyName("MessageCode")]
    [JsonDocumentation("Message code of the message, which identifies its kind.", AvailableSince = "27.1")]
    public string? MessageCode { get; set; }

    /// <summary>
    /// Nothing in this class translates the text; the stored value is what both serializers write.
    /// </summary>
    [ObtaRelbaseColumnName("txt")]
    [JsonProperty("Text")]
    [JsonPropertyName("Text")]
    [JsonDocumentation("Text shown to the user, translated into the language of the user when it holds translation codes.", AvailableSince = "27.1")]
    public string? Text { get; set; }

    /// <summary>
    /// The text and URL of the first action button are separate properties and nothing ties them
    /// together, so one may be set without the other.
    /// </summary>
    [ObtaRelbaseColumnName("action1_text")]
    [JsonProperty("Action1Text")]
    [JsonPropertyName("Action1Text")]
    [JsonDocumentation("Text on the first action button.", AvailableSince = "27.1")]
    public string? Action1Text { get; set; }

    [ObtaRelbaseColumnName("action1_url")]
    [JsonProperty("Action1Url")]
    [JsonPropertyName("Action1Url")]
    [JsonDocumentation("URL on the first action button.", AvailableSince = "27.1")]
    public string? Action1Url { get; set; }

    /// <summary>
    /// Together with DateEndUtc this bounds when the message is shown; a null end means no end, and
    /// the order of the two is not checked here. Example: start 09:00 with end null shows the
    /// message from 09:00 onward.
    /// </summary>
    [ObtaRelbaseColumnName("date_start")]
    [JsonProperty("DateStartUtc")]
    [JsonPropertyName("DateStartUtc")]
    [JsonDocumentation("Moment in UTC from which the message is shown.", Example = "2026-11-21T09:00:00Z", AvailableSince = "27.1")]
    public DateTime? DateStartUtc { get; set; }

    [ObtaRelbaseColumnName("date_end")]
    [JsonProperty("DateEndUtc")]
    [JsonPropertyName("DateEndUtc")]
    [JsonDocumentation("Moment in UTC after which the message is no longer shown; empty when it has no end.", Example = "2026-11-21T09:00:00Z", AvailableSince = "27.1")]
    public DateTime? DateEndUtc { get; set; }

    /// <summary>
    /// The flag is non-nullable, so a message whose JSON omits it deserializes as false and does
    /// not block use.
    /// </summary>
    [ObtaRelbaseColumnName("close_application_flag")]
    [JsonProperty("CloseApplication")]
    [JsonPropertyName("CloseApplication")]
    [JsonDocumentation("Whether the message blocks use, so that the application stops or logs the user off after showing it.", Example = "false", AvailableSince = "27.1")]
    public bool CloseApplication { get; set; }

    /// <summary>
    /// There are three cases: null for unlimited, 0 for never shown, and a positive count as the
    /// limit. Example: 3 with TimeBetweenShowsSec 3600 means at most three shows, at least an hour
    /// apart.
    /// </summary>
    [ObtaRelbaseColumnName("max_number_of_shows")]
    [JsonProperty("MaxNumberOfShows")]
    [JsonPropertyName("MaxNumberOfShows")]
    [JsonDocumentation("Maximum number of times the message is shown; empty for no limit and 0 for never.", Example = "12345", AvailableSince = "27.1")]
    public long? MaxNumberOfShows { get; set; }

    /// <summary>
    /// By the documented rule this value is ignored when MaxNumberOfShows is null, so a gap set on
    /// an unlimited message has no effect.
    /// </summary>
    [ObtaRelbaseColumnName("time_between_shows_sec")]
    [JsonProperty("TimeBetweenShowsSec")]
    [JsonPropertyName("TimeBetweenShowsSec")]
    [JsonDocumentation("Minimum number of seconds between two shows of the message, used only when the maximum number of shows is filled.", Example = "12345", AvailableSince = "27.1")]
    public long? TimeBetweenShowsSec { get; set; }

    /// <summary>
    /// The four licence flags here and below each take Y, N or %. Example: PatIsTrial Y with
    /// PatIsFree % reaches only trial licences, whether free or not.
    /// </summary>
    [ObtaRelbaseColumnName("pat_is_trial")]
    [JsonProperty("PatIsTrial")]
    [JsonPropertyName("PatIsTrial")]
    [JsonDocumentation("Whether the message is for trial licences: Y for trial licences only, N for other licences only or % for all.", Example = "%", AvailableSince = "27.1")]
    public string? PatIsTrial { get; set; }

    [ObtaRelbaseColumnName("pat_is_free")]
    [JsonProperty("PatIsFree")]
    [JsonPropertyName("PatIsFree")]
    [JsonDocumentation("Whether the message is for free licences: Y for free licences only, N for other licences only or % for all.", Example = "%", AvailableSince = "27.1")]
    public string? PatIsFree { get; set; }

    [ObtaRelbaseColumnName("pat_is_open_data")]
    [JsonProperty("PatIsOpenData")]
    [JsonPropertyName("PatIsOpenData")]
    [JsonDocumentation("Whether the message is for Public Data licences: Y for Public Data licences only, N for other licences only or % for all.", Example = "%", AvailableSince = "27.1")]
    public string? PatIsOpenData { get; set; }

    [ObtaRelbaseColumnName("pat_is_consultant")]
    [JsonProperty("PatIsConsultant")]
    [JsonPropertyName("PatIsConsultant")]
    [JsonDocumentation("Whether the message is for consultant licences: Y for consultant licences only, N for other licences only or % for all.", Example = "%", AvailableSince = "27.1")]
    public string? PatIsConsultant { get; set; }

    /// <summary>
    /// From here on, each Pat property is a text pattern that the matching value must fit for the
    /// message to show, and % in a field leaves that field unrestricted.
    /// </summary>
    [ObtaRelbaseColumnName("pat_license_code")]
    [JsonProperty("PatLicenseCode")]
    [JsonPropertyName("PatLicenseCode")]
    [JsonDocumentation("Pattern that the code of the licence must match to show the message; % matches any text.", Example = "%", AvailableSince = "27.1")]
    public string? PatLicenseCode { get; set; }

    [ObtaRelbaseColumnName("pat_license_key_identifier")]
    [JsonProperty("PatLicenseKeyIdentifier")]
    [JsonPropertyName("PatLicenseKeyIdentifier")]
    [JsonDocumentation("Pattern that the identifier of the licence key must match to show the message; % matches any text.", Example = "%", AvailableSince = "27.1")]
    public string? PatLicenseKeyIdentifier { get; set; }

    /// <summary>
    /// This pattern refers to the pool identity, as UserFunctionModel and UserLabelModel do through
    /// their subject values.
    /// </summary>
    [ObtaRelbaseColumnName("pat_pool_identity")]
    [JsonProperty("PatPoolIdentity")]
    [JsonPropertyName("PatPoolIdentity")]
    [JsonDocumentation("Pattern that the pool identity of the user must match to show the message; % matches any text.", Example = "%", AvailableSince = "27.1")]
    public string? PatPoolIdentity { get; set; }

    [ObtaRelbaseColumnName("pat_site")]
    [JsonProperty("PatSite")]
    [JsonPropertyName("PatSite")]
    [JsonDocumentation("Pattern that the identifier of the data container must match to show the message; % matches any text.", Example = "%", AvailableSince = "27.1")]
    public string? PatSite { get; set; }

    [ObtaRelbaseColumnName("pat_provider_name")]
    [JsonProperty("PatProviderName")]
    [JsonPropertyName("PatProviderName")]
    [JsonDocumentation("Pattern that the name of the active driver must match to show the message; % matches any text.", Example = "%", AvailableSince = "27.1")]
    public string? PatProviderName { get; set; }

    /// <summary>
    /// Only two event values are documented, startup and afterlogon, so % is the way to show the
    /// message at both moments.
    /// </summary>
    [ObtaRelbaseColumnName("pat_event")]
    [JsonProperty("PatEvent")]
    [JsonPropertyName("PatEvent")]
    [JsonDocumentation("Pattern for the moment the message is shown: 'startup' when the application starts, 'afterlogon' after logging on or % for both.", Example = "%", AvailableSince = "27.1")]
    public string? PatEvent { get; set; }

    /// <summary>
    /// The pattern is kept in lower case per its documentation, so patterns should be written in
    /// that form, such as 'draritix'.
    /// </summary>
    [ObtaRelbaseColumnName("pat_brand")]
    [JsonProperty("PatBrand")]
    [JsonPropertyName("PatBrand")]
    [JsonDocumentation("Pattern in lower case that the brand of the product must match to show the message, such as 'draritix'; % matches any text.", Example = "%", AvailableSince = "27.1")]
    public string? PatBrand { get; set; }

    [ObtaRelbaseColumnName("pat_build_tag")]
    [JsonProperty("PatBuildTag")]
    [JsonPropertyName("PatBuildTag")]
    [JsonDocumentation("Pattern that the build tag of the application must match to show the message; % matches any text.", Example = "%", AvailableSince = "27.1")]
    public string? PatBuildTag { get; set; }

    /// <summary>
    /// Version number, version label and build tag are three separate patterns on the application;
    /// a message meant for one release can use just one of them and leave the others at %.
    /// </summary>
    [ObtaRelbaseColumnName("pat_version_number")]
    [JsonProperty("PatVersionNumber")]
    [JsonPropertyName("PatVersionNumber")]
    [JsonDocumentation("Pattern that the version number of the application must match to show the message; % matches any text.", Example = "%", AvailableSince = "27.1")]
    public string? PatVersionNumber { get; set; }

    [ObtaRelbaseColumnName("pat_version_label")]
    [JsonProperty("PatVersionLabel")]
    [JsonPropertyName("PatVersionLabel")]
    [JsonDocumentation("Pattern that the version label of the application must match to show the message; % matches any text.", Example = "%", AvailableSince = "27.1")]
    public string? PatVersionLabel { get; set; }

    /// <summary>
    /// Build dates narrow the message by when the application was built, not by when the message is
    /// shown. The start is the first build date included and the end the first excluded, and either
    /// may be null for an open side. Example: start null and end set reaches only builds dated
    /// before the end.
    /// </summary>
    [ObtaRelbaseColumnName("build_date_start")]
    [JsonProperty("BuildDateStartUtc")]
    [JsonPropertyName("BuildDateStartUtc")]
    [JsonDocumentation("Build date of the application from which the message is shown; empty for no lower limit.", Example = "2026-11-21T09:00:00Z", AvailableSince = "27.1")]
    public DateTime? BuildDateStartUtc { get; set; }

    [ObtaRelbaseColumnName("build_date_end")]
    [JsonProperty("BuildDateEndUtc")]
    [JsonPropertyName("BuildDateEndUtc")]
    [JsonDocumentation("Build date of the application from which the message is no longer shown; empty for no upper limit.", Example = "2026-11-21T09:00:00Z", AvailableSince = "27.1")]
    public DateTime? BuildDateEndUtc { get; set; }

    /// <summary>
    /// Matched against the installation identifier documented for it, independent of the licence
    /// and user patterns.
    /// </summary>
    [ObtaRelbaseColumnName("pat_draretro")]
    [JsonProperty("PatDraretro")]
    [JsonPropertyName("PatDraretro")]
    [JsonDocumentation("Pattern that the Draritix installation identifier of the application must match to show the message; % matches any text.", Example = "%", AvailableSince = "27.1")]
    public string? PatDraretro { get; set; }

    /// <summary>
    /// The PatCaller group describes the database session (user, operating system user, machine,
    /// module and action), while PatCallerApplUser is the user logged on to the application. These
    /// can differ, so a message can target one without the other.
    /// </summary>
    [ObtaRelbaseColumnName("pat_caller_user")]
    [JsonProperty("PatCallerUser")]
    [JsonPropertyName("PatCallerUser")]
    [JsonDocumentation("Pattern that the user of the database session must match to show the message; % matches any text.", Example = "%", AvailableSince = "27.1")]
    public string? PatCallerUser { get; set; }

    [ObtaRelbaseColumnName("pat_caller_appl_user")]
    [JsonProperty("PatCallerApplUser")]
    [JsonPropertyName("PatCallerApplUser")]
    [JsonDocumentation("Pattern that the user logged on to the application must match to show the message; % matches any text.", Example = "%", AvailableSince = "27.1")]
    public string? PatCallerApplUser { get; set; }

    [ObtaRelbaseColumnName("pat_caller_os_user")]
    [JsonProperty("PatCallerOsUser")]
    [JsonPropertyName("PatCallerOsUser")]
    [JsonDocumentation("Pattern that the operating system user of the database session must match to show the message; % matches any text.", Example = "%", AvailableSince = "27.1")]
    public string? PatCallerOsUser { get; set; }

    [ObtaRelbaseColumnName("pat_caller_machine")]
    [JsonProperty("PatCallerMachine")]
    [JsonPropertyName("PatCallerMachine")]
    [JsonDocumentation("Pattern that the machine of the database session must match to show the message; % matches any text.", Example = "%", AvailableSince = "27.1")]
    public string? PatCallerMachine { get; set; }

    [ObtaRelbaseColumnName("pat_caller_module")]
    [JsonProperty("PatCallerModule")]
    [JsonPropertyName("PatCallerModule")]
    [JsonDocumentation("Pattern that the module reported by the database session must match to show the message; % matches any text.", Example = "%", AvailableSince = "27.1")]
    public string? PatCallerModule { get; set; }

    [ObtaRelbaseColumnName("pat_caller_action")]
    [JsonProperty("PatCallerAction")]
    [JsonPropertyName("PatCallerAction")]
    [JsonDocumentation("Pattern that the action reported by the database session must match to show the message; % matches any text.", Example = "%", AvailableSince = "27.1")]
    public string? PatCallerAction { get; set; }

    /// <summary>
    /// The PatGui group matches the machine and user running the user interface, which need not be
    /// the machine of the database session matched by the PatCaller group.
    /// </summary>
    [ObtaRelbaseColumnName("pat_gui_os_user")]
    [JsonProperty("PatGuiOsUser")]
    [JsonPropertyName("PatGuiOsUser")]
    [JsonDocumentation("Pattern that the operating system user running the user interface must match to show the message; % matches any text.", Example = "%", AvailableSince = "27.1")]
    public string? PatGuiOsUser { get; set; }

    [ObtaRelbaseColumnName("pat_gui_machine")]
    [JsonProperty("PatGuiMachine")]
    [JsonPropertyName("PatGuiMachine")]
    [JsonDocumentation("Pattern that the name of the machine running the user interface must match to show the message; % matches any text.", Example = "%", AvailableSince = "27.1")]
    public string? PatGuiMachine { get; set; }

    [ObtaRelbaseColumnName("pat_gui_module")]
    [JsonProperty("PatGuiModule")]
    [JsonPropertyName("PatGuiModule")]
    [JsonDocumentation("Pattern that the identifier of the active user interface module must match to show the message; % matches any text.", Example = "%", AvailableSince = "27.1")]
    public string? PatGuiModule { get; set; }

    [ObtaRelbaseColumnName("pat_gui_action")]
    [JsonProperty("PatGuiAction")]
    [JsonPropertyName("PatGuiAction")]
    [JsonDocumentation("Pattern that the user interface action being performed must match to show the message; % matches any text.", Example = "%", AvailableSince = "27.1")]
    public string? PatGuiAction { get; set; }

    /// <summary>
    /// Matched against the title of the active window, so the message can be limited to a
    /// particular window.
    /// </summary>
    [ObtaRelbaseColumnName("pat_window_title")]
    [JsonProperty("PatWindowTitle")]
    [JsonPropertyName("PatWindowTitle")]
    [JsonDocumentation("Pattern that the title of the active window must match to show the message; % matches any text.", Example = "%", AvailableSince = "27.1")]
    public string? PatWindowTitle { get; set; }

    /// <summary>
    /// All three address patterns use IPv6 notation. The internal address is the one on the local
    /// network, the external address is as seen from the internet, and the sender pattern is the
    /// last network hop, which may differ from the user's own machine.
    /// </summary>
    [ObtaRelbaseColumnName("pat_gui_ip_address_int")]
    [JsonProperty("PatGuiIpAddressInt")]
    [JsonPropertyName("PatGuiIpAddressInt")]
    [JsonDocumentation("Pattern that the IP address of the machine of the user on its local network, in IPv6 notation, must match to show the message; % matches any text.", Example = "%", AvailableSince = "27.1")]
    public string? PatGuiIpAddressInt { get; set; }

    [ObtaRelbaseColumnName("pat_gui_ip_address_ext")]
    [JsonProperty("PatGuiIpAddressExt")]
    [JsonPropertyName("PatGuiIpAddressExt")]
    [JsonDocumentation("Pattern that the IP address of the machine of the user as seen from the internet, in IPv6 notation, must match to show the message; % matches any text.", Example = "%", AvailableSince = "27.1")]
    public string? PatGuiIpAddressExt { get; set; }

    [ObtaRelbaseColumnName("pat_ip_address_ext_sender")]
    [JsonProperty("PatIpAddressExtSender")]
    [JsonPropertyName("PatIpAddressExtSender")]
    [JsonDocumentation("Pattern that the IP address of the last network hop that sent the request, in IPv6 notation, must match to show the message; % matches any text.", Example = "%", AvailableSince = "27.1")]
    public string? PatIpAddressExtSender { get; set; }

    /// <summary>
    /// The created and modified moments are plain nullable properties; nothing in this class sets
    /// them, so they hold whatever the code filling the object supplies.
    /// </summary>
    [ObtaRelbaseColumnName("date_created")]
    [JsonProperty("DateCreatedUtc")]
    [JsonPropertyName("DateCreatedUtc")]
    [JsonDocumentation("Date and time in UTC at which this user message was created.", Example = "2026-11-21T09:00:00Z", AvailableSince = "27.1")]
    public DateTime? DateCreatedUtc { get; set; }

    [ObtaRelbaseColumnName("date_modified")]
    [JsonProperty("DateModifiedUtc")]
    [JsonPropertyName("DateModifiedUtc")]
    [JsonDocumentation("Date and time in UTC at which this user message was last changed.", Example = "2026-11-21T09:00:00Z", AvailableSince = "27.1")]
    public DateTime? DateModifiedUtc { get; set; }

    /// <summary>
    /// Ignored by both serializers, so it never reaches JSON. It joins code and text: MessageCode
    /// WELCOME and Text Hello give "WELCOME: Hello", and with both null it still returns ": ",
    /// never null despite its nullable type.
    /// </summary>
    [JsonDocumentation("Not part of the JSON contract; kept for the application's own use.", AvailableSince = "27.1")]
    [Newtonsoft.Json.JsonIgnore]
    [System.Text.Json.Serialization.JsonIgnore]
    public string? Label
    {
        get
        {
            return $"{MessageCode}: {Text}";
        }
    }

    /// <summary>
    /// Getter-only and set from typeof, so it always reports this class's full name and cannot be
    /// overwritten by incoming JSON.
    /// </summary>
    [JsonDocumentation("Full name of the .NET type of this object, Draritix.Cloud.Shared.Models.UserMessageAdminModel, which tells a reader what shape the JSON has.", Example = "Draritix.Cloud.Shared.Models.UserMessageAdminModel", AvailableSince = "27.1")]
    [JsonProperty("MetadataType")]
    [JsonPropertyName("MetadataType")]
    public string MetadataType { get; } = typeof(UserMessageAdminModel).FullName;
}
