using System.Text.Json.Serialization;

using Newtonsoft.Json;

namespace Draritix.Data.Providers.ExactOnline.EolAzureAdB2CSettings
{
    // https://docs.microsoft.com/en-au/azure/active-directory-b2c/customize-ui-with-html
    public class Config
    {
        #region Public Properties

        /// <summary>
        /// Get or set the property indicating if focus is enabled for the 1st editable field.
        /// </summary>
        [JsonProperty("enableFocusOnFirstEditableField")]
        [JsonPropertyName("enableFocusOnFirstEditableField")]
        public string EnableFocusOnFirstEditableField { get; set; }

        /// <summary>
        /// Get or set the value of retry limited allowed.
        /// </summary>
        [JsonProperty("retryLimit")]
        [JsonPropertyName("retryLimit")]
        public int RetryLimit { get; set; }

        /// <summary>
        /// Get or set a value showing a signup link (alt: showSignUpLink).
        /// </summary>
        [JsonProperty("showSignupLink")]
        [JsonPropertyName("showSignupLink")]
        public string ShowSignupLink { get; set; }

        /// <summary>
        /// Get or set a value showing a cancel alert.
        /// </summary>
        [JsonProperty("showCancelAlert")]
        [JsonPropertyName("showCancelAlert")]
        public string ShowCancelAlert { get; set; }

        /// <summary>
        /// Get or set a value showing a cancel button (alt: showAmendButton).
        /// </summary>
        [JsonProperty("showCancelButton")]
        [JsonPropertyName("showCancelButton")]
        public string ShowCancelButton { get; set; }

        /// <summary>
        /// Get or set a value showing a continue button.
        /// </summary>
        [JsonProperty("showContinueButton")]
        [JsonPropertyName("showContinueButton")]
        public string ShowContinueButton { get; set; }

        /// <summary>
        /// Get or set a value showing a heading.
        /// </summary>
        [JsonProperty("showHeading")]
        [JsonPropertyName("showHeading")]
        public string ShowHeading { get; set; }

        /// <summary>
        /// Get or set a value showing a hint when the signup link is clicked.
        /// </summary>
        [JsonProperty("sendHintOnSignup")]
        [JsonPropertyName("sendHintOnSignup")]
        public string SendHintOnSignup { get; set; }

        /// <summary>
        /// Get or set a value including password requirements.
        /// </summary>
        [JsonProperty("includePasswordRequirements")]
        [JsonPropertyName("includePasswordRequirements")]
        public string IncludePasswordRequirements { get; set; }

        /// <summary>
        /// Get or set a value enabling the remember me functionality.
        /// </summary>
        [JsonProperty("enableRememberMe")]
        [JsonPropertyName("enableRememberMe")]
        public string EnableRememberMe { get; set; }

        /// <summary>
        /// Get or set the branded forgot password link, usually self-service/management link.
        /// </summary>
        [JsonProperty("forgotPasswordLinkOverride")]
        [JsonPropertyName("forgotPasswordLinkOverride")]
        public string ForgotPasswordLinkOverride { get; set; }

        /// <summary>
        /// Get or set a value stating the operating mode.
        /// </summary>
        [JsonProperty("operatingMode")]
        [JsonPropertyName("operatingMode")]
        public string OperatingMode { get; set; }

        /// <summary>
        /// Get or set a value indicting what is announced when verification is complete (alt: AVCM).
        /// </summary>
        [JsonProperty("announceVerCompleteMsg")]
        [JsonPropertyName("announceVerCompleteMsg")]
        public string AnnounceVerCompleteMsg { get; set; }

        /// <summary>
        /// Get or set a value indicating the delay time for input verification.
        /// </summary>
        [JsonProperty("inputVerificationDelayTimeInMilliseconds")]
        [JsonPropertyName("inputVerificationDelayTimeInMilliseconds")]
        public int? InputVerificationDelayTimeInMilliseconds { get; set; }

        #endregion
    }
}
