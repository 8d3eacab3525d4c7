using Draritix.Basics;
using Newtonsoft.Json;

namespace Draritix.Data.Providers.BridgeOnline.Models
{
    /// <summary>
    /// Model for BrigeOnline Account Information.
    /// </summary>
    public partial class User
    {
        /// <summary>
        /// Creates default.
        /// </summary>
        public User() : base()
        {
            // Matches Genders.Unspecified. Newtonsoft.Json and System.Text.Json both run this
            // parameterless constructor before applying JSON values. A document without "Gender"
            // therefore keeps "U", while an explicit null in the JSON overwrites it with null.
            Gender = "U";
            // Same rule as Gender: this default survives only when the JSON omits "LanguageCode".
            // Any value read afterwards replaces it without a check, so readers of LanguageCode
            // cannot assume it holds an ISO 639-1 code.
            LanguageCode = KnownLanguages.DefaultLanguageCode;
        }

        /// <summary>
        /// Label for the user which can be used in e.g. flow start statistics.
        /// </summary>
        [JsonProperty("PartyName")]
        [System.Text.Json.Serialization.JsonPropertyName("PartyName")]
        public string PartyName { get; set; }

        /// <summary>
        /// Full country caption simular to 'Netherlands'.
        /// </summary>
        [JsonProperty("PartyCountry")]
        [System.Text.Json.Serialization.JsonPropertyName("PartyCountry")]
        public string PartyCountry { get; set; }

        /// <summary>
        /// Bank identifier code.
        /// </summary>
        [JsonProperty("PartyBic")]
        [System.Text.Json.Serialization.JsonPropertyName("PartyBic")]
        public string PartyBic { get; set; }

        /// <summary>
        /// Address line including street name and number.
        /// </summary>
        [JsonProperty("PartyAddressLine1")]
        [System.Text.Json.Serialization.JsonPropertyName("PartyAddressLine1")]
        public string PartyAddressLine1 { get; set; }

        /// <summary>
        /// Additional address information space.
        /// </summary>
        [JsonProperty("PartyAddressLine2")]
        [System.Text.Json.Serialization.JsonPropertyName("PartyAddressLine2")]
        public string PartyAddressLine2 { get; set; }

        /// <summary>
        /// Additional address information space.
        /// </summary>
        [JsonProperty("PartyAddressLine3")]
        [System.Text.Json.Serialization.JsonPropertyName("PartyAddressLine3")]
        public string PartyAddressLine3 { get; set; }

        /// <summary>
        /// City, area of same.
        /// </summary>
        [JsonProperty("PartyCity")]
        [System.Text.Json.Serialization.JsonPropertyName("PartyCity")]
        public string PartyCity { get; set; }

        /// <summary>
        /// (Dutch) Chamber of Commerce registration number.
        /// </summary>
        [JsonProperty("PartyCoCNumber")]
        [System.Text.Json.Serialization.JsonPropertyName("PartyCoCNumber")]
        public string PartyCoCNumber { get; set; }

        /// <summary>
        /// e-mail address.
        /// </summary>
        [JsonProperty("PartyEmailAddress")]
        [System.Text.Json.Serialization.JsonPropertyName("PartyEmailAddress")]
        public string PartyEmailAddress { get; set; }

        /// <summary>
        /// Contemporary international bank account number.
        /// </summary>
        [JsonProperty("PartyIban")]
        [System.Text.Json.Serialization.JsonPropertyName("PartyIban")]
        public string PartyIban { get; set; }

        /// <summary>
        /// Landline or GSM number.
        /// </summary>
        [JsonProperty("PartyPhone")]
        [System.Text.Json.Serialization.JsonPropertyName("PartyPhone")]
        public string PartyPhone { get; set; }

        /// <summary>
        /// Postal code, identifying an area.
        /// </summary>
        [JsonProperty("PartyPostalCode")]
        [System.Text.Json.Serialization.JsonPropertyName("PartyPostalCode")]
        public string PartyPostalCode { get; set; }

        /// <summary>
        /// Legal structure of the party.
        /// </summary>
        [JsonProperty("PartyLegalStructure")]
        [System.Text.Json.Serialization.JsonPropertyName("PartyLegalStructure")]
        public string PartyLegalStructure { get; set; }

        /// <summary>
        /// Paypal identifier (buy now).
        /// </summary>
        [JsonProperty("PartyPaypalIdentifier")]
        [System.Text.Json.Serialization.JsonPropertyName("PartyPaypalIdentifier")]
        public string PartyPaypalIdentifier { get; set; }

        /// <summary>
        /// Provintie, regio, kanton of state.
        /// </summary>
        [JsonProperty("PartyState")]
        [System.Text.Json.Serialization.JsonPropertyName("PartyState")]
        public string PartyState { get; set; }

        /// <summary>
        /// (Dutch) VAT number, simular to 'NL123456789B01'.
        /// </summary>
        [JsonProperty("PartyVatNumber")]
        [System.Text.Json.Serialization.JsonPropertyName("PartyVatNumber")]
        public string PartyVatNumber { get; set; }

        /// <summary>
        /// (Dutch) Tax reference number, simular to '123456789'.
        /// </summary>
        [JsonProperty("PartyRsinNumber")]
        [System.Text.Json.Serialization.JsonPropertyName("PartyRsinNumber")]
        public string PartyRsinNumber { get; set; }

        /// <summary>
        /// (French) Siret number.
        /// </summary>
        [JsonProperty("PartySiretNumber")]
        [System.Text.Json.Serialization.JsonPropertyName("PartySiretNumber")]
        public string PartySiretNumber { get; set; }

        /// <summary>
        /// (Dutch) number for 27-2 and 42-2 tax reports, simular to '1234567L01'.
        /// </summary>
        [JsonProperty("PartyWageTaxNumber")]
        [System.Text.Json.Serialization.JsonPropertyName("PartyWageTaxNumber")]
        public string PartyWageTaxNumber { get; set; }


        /// <summary>
        /// (Dutch) GLN number.
        /// </summary>
        [JsonProperty("PartyGlnNumber")]
        [System.Text.Json.Serialization.JsonPropertyName("PartyGlnNumber")]
        public string PartyGlnNumber { get; set; }

        /// <summary>
        /// ISO 4217 three letter currency code, e.g. 'USD'.
        /// </summary>
        [JsonProperty("PartyCurrencyCode")]
        [System.Text.Json.Serialization.JsonPropertyName("PartyCurrencyCode")]
        public string PartyCurrencyCode { get; set; }

        /// <summary>
        /// (Web)site, preferably the homepage of the company.
        /// </summary>
        [JsonProperty("PartyWebSite")]
        [System.Text.Json.Serialization.JsonPropertyName("PartyWebSite")]
        public string PartyWebSite { get; set; }


        /// <summary>
        /// Cognito User identifier, obtained during Login flow.
        /// </summary>
        [JsonProperty("CognitoUserId")]
        [System.Text.Json.Serialization.JsonPropertyName("CognitoUserId")]
        public string CognitoUserId { get; set; }


        /// <summary>
        /// Home or other e-mail address at the user disposal; used for mail to / from e-mail address translations.
        /// </summary>
        [JsonProperty("EmailAddress")]
        [System.Text.Json.Serialization.JsonPropertyName("EmailAddress")]
        public string EmailAddress { get; set; }

        /// <summary>
        /// Main phone number in full detail.
        /// </summary>
        [JsonProperty("PhoneNumber")]
        [System.Text.Json.Serialization.JsonPropertyName("PhoneNumber")]
        public string PhoneNumber { get; set; }

        /// <summary>
        /// Name by which we know the user, i.e. in 'Joe Public' this is the 'Joe' part.
        /// </summary>
        [JsonProperty("GivenName")]
        [System.Text.Json.Serialization.JsonPropertyName("GivenName")]
        public string GivenName { get; set; }

        /// <summary>
        /// Family name to call one, i.e. in 'Joe Public' this is the 'Public' part.
        /// </summary>
        [JsonProperty("FamilyName")]
        [System.Text.Json.Serialization.JsonPropertyName("FamilyName")]
        public string FamilyName { get; set; }

        /// <summary>
        /// Job title or profession is the occupation, vocation or type of work that someone does, especially the position that they hold in a company.
        /// </summary>
        [JsonProperty("JobTitle")]
        [System.Text.Json.Serialization.JsonPropertyName("JobTitle")]
        public string JobTitle { get; set; }

        /// <summary>
        /// Full name to call one, i.e. in 'Joe Public'.
        /// </summary>
        [JsonProperty("Name")]
        [System.Text.Json.Serialization.JsonPropertyName("Name")]
        public string FullName { get; set; }

        /// <summary>
        /// M: male, F: female, U: unspecified as in use in Adventure Works demonstration database.
        /// </summary>
        [JsonProperty("Gender")]
        [System.Text.Json.Serialization.JsonPropertyName("Gender")]
        public string Gender { get; set; }

        /// <summary>
        /// Bytes containing icon representing a user.
        /// </summary>
        [JsonProperty("UserIcon")]
        [System.Text.Json.Serialization.JsonPropertyName("UserIcon")]
        public byte[] UserIcon { get; set; }

        /// <summary>
        /// Link to a file or generator for an icon representing a user.
        /// </summary>
        [JsonProperty("UserIconUrl")]
        [System.Text.Json.Serialization.JsonPropertyName("UserIconUrl")]
        public string UserIconUrl { get; set; }

        /// <summary>
        /// ISO language code, giving the user a preference of drawing texts in other languages than English; it is an ISO 639-1 language code, e.g. 'es' holding 'Spanish'.
        /// </summary>
        [JsonProperty("LanguageCode")]
        [System.Text.Json.Serialization.JsonPropertyName("LanguageCode")]
        public string LanguageCode { get; set; }

        /// <summary>
        /// Mobile number in full detail.
        /// </summary>
        [JsonProperty("MobileNumber")]
        [System.Text.Json.Serialization.JsonPropertyName("MobileNumber")]
        public string MobileNumber { get; set; }

        /// <summary>
        /// Internet Web Identifier, or the IRI, the Internationalized Resource Identifier, of the WISE site for the user.
        /// </summary>
        [JsonProperty("Iwid")]
        [System.Text.Json.Serialization.JsonPropertyName("Iwid")]
        public string Iwid { get; set; }

        /// <summary>
        /// Unique User identifier, inherited from the Creator.
        /// </summary>
        [JsonProperty("Uid")]
        [System.Text.Json.Serialization.JsonPropertyName("Uid")]
        public System.Guid? Uid { get; set; }

        /// <summary>
        /// Date the user was created.
        /// </summary>
        [JsonProperty("CreatedUtc")]
        [System.Text.Json.Serialization.JsonPropertyName("CreatedUtc")]
        public System.DateTime? DateCreatedUtc { get; set; }

        /// <summary>
        /// Date the user was modified (e.g. logon time).
        /// </summary>
        [JsonProperty("ModifiedUtc")]
        [System.Text.Json.Serialization.JsonPropertyName("ModifiedUtc")]
        public System.DateTime? DateModifiedUtc { get; set; }


        /// <summary>
        /// Date the current session started, i.e. the user did log on.
        /// </summary>
        [JsonProperty("LogInStartUtc")]
        [System.Text.Json.Serialization.JsonPropertyName("LogInStartUtc")]
        public System.DateTime DateLogInStartUtc { get; set; }

        /// <summary>
        /// Date the current session ended, i.e. before predicted start date the user will log on again.
        /// </summary>
        [JsonProperty("LogInEndUtc")]
        [System.Text.Json.Serialization.JsonPropertyName("LogInEndUtc")]
        public System.DateTime? DateLogInEndUtc { get; set; }

        /// <summary>
        /// Label to use for the user.
        /// </summary>
        [JsonIgnore]
        [System.Text.Json.Serialization.JsonIgnore]
        public string Label
        {
            // Computed on every read and ignored by both serializers, so it is never written to or
            // read from JSON and always reflects the current name, e-mail and Uid values.
            // Preference order: full name, then family name with an optional given name, then
            // e-mail address, then Uid. Returns null when all of them are missing.
            get
            {
                // IsNullOrEmpty treats only null and "" as missing. A full name made of spaces
                // still wins here and yields a blank label. FullName travels under the JSON key
                // "Name", so renaming it means changing both serializer attributes together.
                if (!string.IsNullOrEmpty(FullName))
                {
                    return FullName;
                }

                // A given name alone does not count. A user with GivenName set but no FamilyName
                // falls through to the e-mail address or Uid.
                if (!string.IsNullOrEmpty(FamilyName))
                {
                    // For example, GivenName "Joe" and FamilyName "Public" give "Joe Public". A
                    // null or empty GivenName gives "Public" with no leading space.
                    return
                        string.IsNullOrEmpty(GivenName)
                            ? FamilyName
                            : GivenName + " " + FamilyName;
                }

                // Uid uses Guid.ToString() default formatting: 32 hex digits in hyphenated groups,
                // 36 characters in all. A null Uid makes the whole label null, so callers must
                // handle a null Label.
                return !string.IsNullOrEmpty(EmailAddress)
                    ? EmailAddress
                    : Uid?.ToString();
            }
        }

        /// <summary>
        /// Known genders.
        /// </summary>
        public static class Genders
        {
            /// <summary>
            /// Male.
            /// </summary>
            public const string Male = "M";

            /// <summary>
            /// Female.
            /// </summary>
            public const string Female = "F";

            /// <summary>
            /// Unspecified.
            /// </summary>
            public const string Unspecified = "U";
        }
    }

}
