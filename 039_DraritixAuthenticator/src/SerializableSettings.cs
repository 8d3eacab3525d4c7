using System;
using Draritix.Basics;
using Newtonsoft.Json;

namespace Draritix.Authenticator
{
    /// <summary>
    ///   Settings of Draritix Authenticator kept between sessions: the user interface language, whether the application
    ///   minimizes to the notification area, and the last known placement of the main window.
    /// </summary>
    [JsonDocumentation("Settings of Draritix Authenticator kept between sessions: the user interface language, whether the application minimizes to the notification area, and the last known placement of the main window.", Title = "Draritix Authenticator Settings")]
    public class SerializableSettings
    {
        /// <summary>
        ///   Full name of the .NET type of this object.
        /// </summary>
        [JsonDocumentation("Full name of the .NET type of this object, Draritix.Authenticator.SerializableSettings, which tells a reader what shape the JSON has.", Example = "Draritix.Authenticator.SerializableSettings")]
        [JsonProperty("MetadataType")]
        [System.Text.Json.Serialization.JsonPropertyName("MetadataType")]
        public string MetadataType { get; } = typeof(SerializableSettings).FullName;

        /// <summary>
        ///   Whether Draritix Authenticator minimizes to the notification area instead of closing when the main window is
        ///   closed.
        /// </summary>
        [JsonDocumentation("Whether Draritix Authenticator minimizes to the notification area instead of closing when the main window is closed.", Default = true)]
        [JsonProperty("MinimizeToTray")]
        [System.Text.Json.Serialization.JsonPropertyName("MinimizeToTray")]
        public bool MinimizeToTray { get; set; } = true;

        /// <summary>
        ///   Necessary for JSON.
        /// </summary>
        public SerializableSettings()
        {
        }

        /// <summary>
        /// Sets only the language and the tray choice; the placement values and the notice moment
        /// stay null, so they are absent from what this object holds.
        /// </summary>
        public SerializableSettings(bool minimizeToTray, string defaultLanguageCode)
        {
            MinimizeToTray  = minimizeToTray;
            DefaultLanguage = defaultLanguageCode;
        }

        /// <summary>
        ///   Language of the user interface, as a culture code. Empty or absent falls back to the language preferred by the
        ///   operating system.
        /// </summary>
        [JsonDocumentation("Language of the user interface, as a culture code. Empty or absent falls back to the language preferred by the operating system.", Example = "nl-NL")]
        [JsonProperty("DefaultLanguage")]
        [System.Text.Json.Serialization.JsonPropertyName("DefaultLanguage")]
        public string DefaultLanguage { get; set; }

        /// <summary>
        ///   Moment, in UTC, the notice that Draritix Authenticator ends on 11 December 2027 was last shown. The notice is
        ///   shown once a week. Absent when it was never shown.
        /// </summary>
        [JsonDocumentation("Moment, in UTC, the notice that Draritix Authenticator ends on 11 December 2027 was last shown. The notice is shown once a week. Absent when it was never shown.", Example = "2026-11-02T09:15:00Z", AvailableSince = "26.0")]
        [JsonProperty("EndOfLifeNoticeLastShownUtc")]
        [System.Text.Json.Serialization.JsonPropertyName("EndOfLifeNoticeLastShownUtc")]
        public DateTime? EndOfLifeNoticeLastShownUtc { get; set; }

        /// <summary>
        ///   Device name of the screen the main window was on when its placement was last saved. Absent when the main window has
        ///   never reported its placement.
        /// </summary>
        [JsonDocumentation("Device name of the screen the main window was on when its placement was last saved. Absent when the main window has never reported its placement.", Example = "\\\\.\\DISPLAY1")]
        [JsonProperty("MainWindowScreenDeviceName")]
        [System.Text.Json.Serialization.JsonPropertyName("MainWindowScreenDeviceName")]
        public string MainWindowScreenDeviceName { get; set; }

        /// <summary>
        ///   Left position of the main window in its last known normal (non-maximized) placement, in the screen coordinates of
        ///   the device named by '<see cref="MainWindowScreenDeviceName"/>'. Absent when the main window has never reported its
        ///   placement.
        /// </summary>
        [JsonDocumentation("Left position of the main window in its last known normal (non-maximized) placement, in the screen coordinates of the device named by 'MainWindowScreenDeviceName'. Absent when the main window has never reported its placement.", Example = "100")]
        [JsonProperty("MainWindowX")]
        [System.Text.Json.Serialization.JsonPropertyName("MainWindowX")]
        public int? MainWindowX { get; set; }

        /// <summary>
        ///   Top position of the main window in its last known normal (non-maximized) placement, in the screen coordinates of
        ///   the device named by '<see cref="MainWindowScreenDeviceName"/>'. Absent when the main window has never reported its
        ///   placement.
        /// </summary>
        [JsonDocumentation("Top position of the main window in its last known normal (non-maximized) placement, in the screen coordinates of the device named by 'MainWindowScreenDeviceName'. Absent when the main window has never reported its placement.", Example = "100")]
        [JsonProperty("MainWindowY")]
        [System.Text.Json.Serialization.JsonPropertyName("MainWindowY")]
        public int? MainWindowY { get; set; }

        /// <summary>
        ///   Width of the main window in its last known normal (non-maximized) placement. Absent when the main window has never
        ///   reported its placement.
        /// </summary>
        [JsonDocumentation("Width of the main window in its last known normal (non-maximized) placement. Absent when the main window has never reported its placement.", Example = "1200")]
        [JsonProperty("MainWindowWidth")]
        [System.Text.Json.Serialization.JsonPropertyName("MainWindowWidth")]
        public int? MainWindowWidth { get; set; }

        /// <summary>
        ///   Height of the main window in its last known normal (non-maximized) placement. Absent when the main window has never
        ///   reported its placement.
        /// </summary>
        [JsonDocumentation("Height of the main window in its last known normal (non-maximized) placement. Absent when the main window has never reported its placement.", Example = "800")]
        [JsonProperty("MainWindowHeight")]
        [System.Text.Json.Serialization.JsonPropertyName("MainWindowHeight")]
        public int? MainWindowHeight { get; set; }

        /// <summary>
        ///   Whether the main window was maximized when its placement was last saved. Absent when the main window has never
        ///   reported its placement.
        /// </summary>
        [JsonDocumentation("Whether the main window was maximized when its placement was last saved. Absent when the main window has never reported its placement.", Example = "false")]
        [JsonProperty("MainWindowIsMaximized")]
        [System.Text.Json.Serialization.JsonPropertyName("MainWindowIsMaximized")]
        public bool? MainWindowIsMaximized { get; set; }
    }
}
