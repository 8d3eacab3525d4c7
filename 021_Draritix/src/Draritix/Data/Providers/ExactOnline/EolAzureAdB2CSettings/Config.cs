#pragma warning disable

namespace Draritix.Data.Providers.ExactOnline.EolAzureAdB2CSettings
{
    /// <summary>
    /// Config
    /// </summary>
    public class Config
    {
        /// <summary>
        /// Gets or Sets EnableFocusOnFirstEditableField
        /// </summary>
        [Newtonsoft.Json.JsonProperty("enableFocusOnFirstEditableField")]
        [System.Text.Json.Serialization.JsonPropertyName("enableFocusOnFirstEditableField")]
        public string EnableFocusOnFirstEditableField { get; set; }

        /// <summary>
        /// Gets or Sets RetryLimit
        /// </summary>
        [Newtonsoft.Json.JsonProperty("retryLimit")]
        [System.Text.Json.Serialization.JsonPropertyName("retryLimit")]
        public int RetryLimit { get; set; }

        /// <summary>
        /// Gets or Sets ShowSignupLink
        /// </summary>
        [Newtonsoft.Json.JsonProperty("showSignupLink")]
        [System.Text.Json.Serialization.JsonPropertyName("showSignupLink")]
        public string ShowSignupLink { get; set; }

        /// <summary>
        /// Gets or Sets ShowCancelAlert
        /// </summary>
        [Newtonsoft.Json.JsonProperty("showCancelAlert")]
        [System.Text.Json.Serialization.JsonPropertyName("showCancelAlert")]
        public string ShowCancelAlert { get; set; }

        /// <summary>
        /// Gets or Sets ShowCancelButton
        /// </summary>
        [Newtonsoft.Json.JsonProperty("showCancelButton")]
        [System.Text.Json.Serialization.JsonPropertyName("showCancelButton")]
        public string ShowCancelButton { get; set; }

        /// <summary>
        /// Gets or Sets ShowContinueButton
        /// </summary>
        [Newtonsoft.Json.JsonProperty("showContinueButton")]
        [System.Text.Json.Serialization.JsonPropertyName("showContinueButton")]
        public string ShowContinueButton { get; set; }

        /// <summary>
        /// Gets or Sets ShowHeading
        /// </summary>
        [Newtonsoft.Json.JsonProperty("showHeading")]
        [System.Text.Json.Serialization.JsonPropertyName("showHeading")]
        public string ShowHeading { get; set; }

        /// <summary>
        /// Gets or Sets SendHintOnSignup
        /// </summary>
        [Newtonsoft.Json.JsonProperty("sendHintOnSignup")]
        [System.Text.Json.Serialization.JsonPropertyName("sendHintOnSignup")]
        public string SendHintOnSignup { get; set; }

        /// <summary>
        /// Gets or Sets IncludePasswordRequirements
        /// </summary>
        [Newtonsoft.Json.JsonProperty("includePasswordRequirements")]
        [System.Text.Json.Serialization.JsonPropertyName("includePasswordRequirements")]
        public string IncludePasswordRequirements { get; set; }

        /// <summary>
        /// Gets or Sets EnableRememberMe
        /// </summary>
        [Newtonsoft.Json.JsonProperty("enableRememberMe")]
        [System.Text.Json.Serialization.JsonPropertyName("enableRememberMe")]
        public string EnableRememberMe { get; set; }

        /// <summary>
        /// Gets or Sets ForgotPasswordLinkOverride
        /// </summary>
        [Newtonsoft.Json.JsonProperty("forgotPasswordLinkOverride")]
        [System.Text.Json.Serialization.JsonPropertyName("forgotPasswordLinkOverride")]
        public string ForgotPasswordLinkOverride { get; set; }

        /// <summary>
        /// Gets or Sets OperatingMode
        /// </summary>
        [Newtonsoft.Json.JsonProperty("operatingMode")]
        [System.Text.Json.Serialization.JsonPropertyName("operatingMode")]
        public string OperatingMode { get; set; }

        /// <summary>
        /// Gets or Sets AnnounceVerCompleteMsg
        /// </summary>
        [Newtonsoft.Json.JsonProperty("announceVerCompleteMsg")]
        [System.Text.Json.Serialization.JsonPropertyName("announceVerCompleteMsg")]
        public string AnnounceVerCompleteMsg { get; set; }

        /// <summary>
        /// Gets or Sets InputVerificationDelayTimeInMilliseconds
        /// </summary>
        [Newtonsoft.Json.JsonProperty("inputVerificationDelayTimeInMilliseconds")]
        [System.Text.Json.Serialization.JsonPropertyName("inputVerificationDelayTimeInMilliseconds")]
        public int? InputVerificationDelayTimeInMilliseconds { get; set; }
    }
}
