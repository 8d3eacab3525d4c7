/*
 * Holds the result of a licence validation request and copies a selection of it onto an exception.
 * Each property carries a Newtonsoft JsonProperty and a System.Text.Json JsonPropertyName with the
 * same name, so both serializers read and write the same JSON keys. LicensedUnits is the one
 * property whose JSON key, LicensedModules, differs from its C# name, so renaming either side
 * alone changes the wire format. The data properties are plain auto-properties with no checks, so
 * nulls, empty lists and out-of-order dates pass through unchanged. DecorateException reads the
 * values present when it is called, so the response must be filled first; it also reads NodeName
 * and RequestId, which are not declared in this class. MetadataType has no setter and is
 * initialised from typeof, so its value always comes from that initializer: this class's full
 * name.
 */
using System;
using System.Collections.Generic;
using System.Collections.Immutable;
using System.Linq;
using Newtonsoft.Json;

namespace Draritix.Basics.Licensing;

/// <summary>
/// Response on a validate licence request containing the identification of the licence,
/// the licensed units (modules or products), the contract terms and the licensor,
/// licensee, supporter and dealer parties.
/// </summary>
[JsonDocumentation("The response to a licence validation request: the licence's identity, dates and terms, the licensed units, and the licensor, licensee, supporter and dealer parties named on it.", Title = "Validate License Response", AvailableSince = "26.0")]
public class ValidateLicenseResponse : BaseLicenseServiceResponse
{
    /// <summary>
    /// Prolongation key.
    /// </summary>
    [JsonProperty(PropertyName = "ProlongationKey")]
    [System.Text.Json.Serialization.JsonPropertyName("ProlongationKey")]
    [JsonDocumentation("Key identifying the eligible prolongation of this licence, used when requesting a renewed licence for the same installation.", AvailableSince = "26.0")]
    public string ProlongationKey { get; set; }

    /// <summary>
    /// Licensed units, both serial numbered units by Draritix Estate and non-versioned units as products.
    /// </summary>
    [JsonProperty(PropertyName = "LicensedModules")]
    [System.Text.Json.Serialization.JsonPropertyName("LicensedModules")]
    [JsonDocumentation("Serial numbers of the licensed units from Draritix Estate for serial-numbered units, and unit types for non-versioned units such as products.", Label = "Licensed Modules", AvailableSince = "26.0")]
    public List<string> LicensedUnits { get; set; }

    /// <summary>
    /// Is valid.
    /// </summary>
    [JsonProperty(PropertyName = "IsValid")]
    [System.Text.Json.Serialization.JsonPropertyName("IsValid")]
    [JsonDocumentation("Whether the licence validation succeeded.", AvailableSince = "26.0")]
    public bool IsValid { get; set; }

    /// <summary>
    /// Message code.
    /// </summary>
    [JsonProperty(PropertyName = "MessageCode")]
    [System.Text.Json.Serialization.JsonPropertyName("MessageCode")]
    [JsonDocumentation("Code of the message accompanying the validation result.", AvailableSince = "26.0")]
    public string MessageCode { get; set; }

    /// <summary>
    /// Message text.
    /// </summary>
    [JsonProperty(PropertyName = "MessageText")]
    [System.Text.Json.Serialization.JsonPropertyName("MessageText")]
    [JsonDocumentation("Text of the message accompanying the validation result.", AvailableSince = "26.0")]
    public string MessageText { get; set; }

    /// <summary>
    /// Kind of request.
    /// </summary>
    [JsonProperty(PropertyName = "KindRequest")]
    [System.Text.Json.Serialization.JsonPropertyName("KindRequest")]
    [JsonDocumentation("Kind of request that produced this response.", AvailableSince = "26.0")]
    public string KindRequest { get; set; }

    /// <summary>
    /// Name of the instance.
    /// </summary>
    [JsonProperty(PropertyName = "InstanceIdentification")]
    [System.Text.Json.Serialization.JsonPropertyName("InstanceIdentification")]
    [JsonDocumentation("Identification of the installation instance the licence was validated for.", AvailableSince = "26.0")]
    public string InstanceIdentification { get; set; }

    #region Synchronised with Solution.cs

    /// <summary>
    /// Unique ID of the license.
    /// </summary>
    [JsonProperty(PropertyName = "Id")]
    [System.Text.Json.Serialization.JsonPropertyName("Id")]
    [JsonDocumentation("Identifier of the licence.", Example = "123456", AvailableSince = "26.0")]
    public long? Id { get; set; }

    /// <summary>
    /// License contract code.
    /// </summary>
    [JsonProperty(PropertyName = "LicenseContractCode")]
    [System.Text.Json.Serialization.JsonPropertyName("LicenseContractCode")]
    [JsonDocumentation("Code of the licence contract this licence belongs to.", AvailableSince = "26.0")]
    public string LicenseContractCode { get; set; }

    /// <summary>
    /// Variant code.
    /// </summary>
    [JsonProperty(PropertyName = "VariantCode")]
    [System.Text.Json.Serialization.JsonPropertyName("VariantCode")]
    [JsonDocumentation("Code of the licence variant.", AvailableSince = "26.0")]
    public string VariantCode { get; set; }

    /// <summary>
    /// Product code.
    /// </summary>
    [JsonProperty(PropertyName = "ProductCode")]
    [System.Text.Json.Serialization.JsonPropertyName("ProductCode")]
    [JsonDocumentation("Code of the licensed product.", AvailableSince = "26.0")]
    public string ProductCode { get; set; }

    /// <summary>
    /// Process Code.
    /// </summary>
    [JsonProperty(PropertyName = "ProcessCode")]
    [System.Text.Json.Serialization.JsonPropertyName("ProcessCode")]
    [JsonDocumentation("Code of the process this licence covers.", AvailableSince = "26.0")]
    public string ProcessCode { get; set; }

    /// <summary>
    /// Local machine code.
    /// </summary>
    [JsonProperty(PropertyName = "LocalMachineCode")]
    [System.Text.Json.Serialization.JsonPropertyName("LocalMachineCode")]
    [JsonDocumentation("Code identifying the local machine the licence is bound to.", AvailableSince = "26.0")]
    public string LocalMachineCode { get; set; }

    /// <summary>
    /// Product edition code.
    /// </summary>
    [JsonProperty(PropertyName = "Edition")]
    [System.Text.Json.Serialization.JsonPropertyName("Edition")]
    [JsonDocumentation("Edition of the licensed product.", AvailableSince = "26.0")]
    public string Edition { get; set; }

    /// <summary>
    /// Since when is the license valid in UTC?
    /// </summary>
    [JsonProperty(PropertyName = "StartDateUtc")]
    [System.Text.Json.Serialization.JsonPropertyName("StartDateUtc")]
    [JsonDocumentation("Date and time (UTC) from which the licence is valid.", Example = "2026-01-01T00:00:00Z", AvailableSince = "26.0")]
    public DateTime? StartDateUtc { get; set; }

    /// <summary>
    /// Since when has the license expired in UTC?
    /// </summary>
    [JsonProperty(PropertyName = "ExpirationDateUtc")]
    [System.Text.Json.Serialization.JsonPropertyName("ExpirationDateUtc")]
    [JsonDocumentation("Date and time (UTC) at which the licence expires.", Example = "2027-01-01T00:00:00Z", AvailableSince = "26.0")]
    public DateTime? ExpirationDateUtc { get; set; }

    /// <summary>
    /// Since when has the license been generated in UTC?
    /// </summary>
    [JsonProperty(PropertyName = "GenerationDateUtc")]
    [System.Text.Json.Serialization.JsonPropertyName("GenerationDateUtc")]
    [JsonDocumentation("Date and time (UTC) at which the licence was generated.", Example = "2026-01-01T00:00:00Z", AvailableSince = "26.0")]
    public DateTime? GenerationDateUtc { get; set; }

    /// <summary>
    /// Since when has the license been signed in UTC?
    /// </summary>
    [JsonProperty(PropertyName = "SigningDateUtc")]
    [System.Text.Json.Serialization.JsonPropertyName("SigningDateUtc")]
    [JsonDocumentation("Date and time (UTC) at which the licence was signed.", Example = "2026-01-01T00:00:00Z", AvailableSince = "26.0")]
    public DateTime? SigningDateUtc { get; set; }

    /// <summary>
    /// At which location has the license been signed?
    /// </summary>
    [JsonProperty(PropertyName = "SigningLocation")]
    [System.Text.Json.Serialization.JsonPropertyName("SigningLocation")]
    [JsonDocumentation("Location at which the licence was signed.", AvailableSince = "26.0")]
    public string SigningLocation { get; set; }

    /// <summary>
    /// License description.
    /// </summary>
    [JsonProperty(PropertyName = "Description")]
    [System.Text.Json.Serialization.JsonPropertyName("Description")]
    [JsonDocumentation("Description of the licence.", AvailableSince = "26.0")]
    public string Description { get; set; }

    /// <summary>
    /// Is this a trial license?
    /// </summary>
    [JsonProperty(PropertyName = "IsTrialLicense")]
    [System.Text.Json.Serialization.JsonPropertyName("IsTrialLicense")]
    [JsonDocumentation("Whether the licence is a trial licence.", AvailableSince = "26.0")]
    public bool IsTrialLicense { get; set; }

    /// <summary>
    /// Is this a freemium license?
    /// </summary>
    [JsonProperty(PropertyName = "IsFreemium")]
    [System.Text.Json.Serialization.JsonPropertyName("IsFreemium")]
    [JsonDocumentation("Whether the licence is a freemium licence.", AvailableSince = "26.0")]
    public bool IsFreemium { get; set; }

    /// <summary>
    /// Is this  an open data license?
    /// </summary>
    [JsonProperty(PropertyName = "IsOpenData")]
    [System.Text.Json.Serialization.JsonPropertyName("IsOpenData")]
    [JsonDocumentation("Whether the licence is an open-data licence.", AvailableSince = "26.0")]
    public bool IsOpenData { get; set; }

    /// <summary>
    /// Is this an unpaid license?
    /// </summary>
    [JsonProperty(PropertyName = "IsUnpaid")]
    [System.Text.Json.Serialization.JsonPropertyName("IsUnpaid")]
    [JsonDocumentation("Whether the licence is an unpaid licence.", AvailableSince = "26.0")]
    public bool IsUnpaid { get; set; }

    /// <summary>
    /// Licensor name.
    /// </summary>
    [JsonProperty(PropertyName = "LicensorName")]
    [System.Text.Json.Serialization.JsonPropertyName("LicensorName")]
    [JsonDocumentation("Name of the licensor.", AvailableSince = "26.0")]
    public string LicensorName { get; set; }

    /// <summary>
    /// Licensor address.
    /// </summary>
    [JsonProperty(PropertyName = "LicensorAddress")]
    [System.Text.Json.Serialization.JsonPropertyName("LicensorAddress")]
    [JsonDocumentation("Address of the licensor.", AvailableSince = "26.0")]
    public string LicensorAddress { get; set; }

    /// <summary>
    /// Licensor postal code.
    /// </summary>
    [JsonProperty(PropertyName = "LicensorPostalCode")]
    [System.Text.Json.Serialization.JsonPropertyName("LicensorPostalCode")]
    [JsonDocumentation("Postal code of the licensor.", AvailableSince = "26.0")]
    public string LicensorPostalCode { get; set; }

    /// <summary>
    /// Licensor city.
    /// </summary>
    [JsonProperty(PropertyName = "LicensorCity")]
    [System.Text.Json.Serialization.JsonPropertyName("LicensorCity")]
    [JsonDocumentation("City of the licensor.", AvailableSince = "26.0")]
    public string LicensorCity { get; set; }

    /// <summary>
    /// Licensor country.
    /// </summary>
    [JsonProperty(PropertyName = "LicensorCountry")]
    [System.Text.Json.Serialization.JsonPropertyName("LicensorCountry")]
    [JsonDocumentation("Country of the licensor.", AvailableSince = "26.0")]
    public string LicensorCountry { get; set; }

    /// <summary>
    /// Licensor email address.
    /// </summary>
    [JsonProperty(PropertyName = "LicensorEmailAddress")]
    [System.Text.Json.Serialization.JsonPropertyName("LicensorEmailAddress")]
    [JsonDocumentation("Email address of the licensor.", Example = "licensing@example.com", AvailableSince = "26.0")]
    public string LicensorEmailAddress { get; set; }

    /// <summary>
    /// Licensor telephone number.
    /// </summary>
    [JsonProperty(PropertyName = "LicensorPhoneNumber")]
    [System.Text.Json.Serialization.JsonPropertyName("LicensorPhoneNumber")]
    [JsonDocumentation("Phone number of the licensor.", AvailableSince = "26.0")]
    public string LicensorPhoneNumber { get; set; }

    /// <summary>
    /// Licensor CoC number.
    /// </summary>
    [JsonProperty(PropertyName = "LicensorCocNumber")]
    [System.Text.Json.Serialization.JsonPropertyName("LicensorCocNumber")]
    [JsonDocumentation("Chamber of Commerce registration number of the licensor.", AvailableSince = "26.0")]
    public string LicensorCocNumber { get; set; }

    /// <summary>
    /// Licensor website.
    /// </summary>
    [JsonProperty(PropertyName = "LicensorWebsite")]
    [System.Text.Json.Serialization.JsonPropertyName("LicensorWebsite")]
    [JsonDocumentation("Website of the licensor.", Format = "uri", AvailableSince = "26.0")]
    public string LicensorWebsite { get; set; }

    /// <summary>
    /// Licensor contact person.
    /// </summary>
    [JsonProperty(PropertyName = "LicensorContactPersonName")]
    [System.Text.Json.Serialization.JsonPropertyName("LicensorContactPersonName")]
    [JsonDocumentation("Name of the licensor's contact person.", AvailableSince = "26.0")]
    public string LicensorContactPersonName { get; set; }

    /// <summary>
    /// Licensor contact e-mail.
    /// </summary>
    [JsonProperty(PropertyName = "LicensorContactPersonEmailAddress")]
    [System.Text.Json.Serialization.JsonPropertyName("LicensorContactPersonEmailAddress")]
    [JsonDocumentation("Email address of the licensor's contact person.", AvailableSince = "26.0")]
    public string LicensorContactPersonEmailAddress { get; set; }

    /// <summary>
    /// Licensor signatory name.
    /// </summary>
    [JsonProperty(PropertyName = "LicensorSignatoryName")]
    [System.Text.Json.Serialization.JsonPropertyName("LicensorSignatoryName")]
    [JsonDocumentation("Name of the person who signed the licence on behalf of the licensor.", AvailableSince = "26.0")]
    public string LicensorSignatoryName { get; set; }

    /// <summary>
    /// Licensor signatory title.
    /// </summary>
    [JsonProperty(PropertyName = "LicensorSignatoryTitle")]
    [System.Text.Json.Serialization.JsonPropertyName("LicensorSignatoryTitle")]
    [JsonDocumentation("Title of the person who signed the licence on behalf of the licensor.", AvailableSince = "26.0")]
    public string LicensorSignatoryTitle { get; set; }

    /// <summary>
    /// Licensor sales contact email.
    /// </summary>
    [JsonProperty(PropertyName = "LicensorSalesEmailAddress")]
    [System.Text.Json.Serialization.JsonPropertyName("LicensorSalesEmailAddress")]
    [JsonDocumentation("Email address of the licensor's sales department.", AvailableSince = "26.0")]
    public string LicensorSalesEmailAddress { get; set; }

    /// <summary>
    /// Licensee's name.
    /// </summary>
    [JsonProperty(PropertyName = "LicenseeName")]
    [System.Text.Json.Serialization.JsonPropertyName("LicenseeName")]
    [JsonDocumentation("Name of the licensee.", AvailableSince = "26.0")]
    public string LicenseeName { get; set; }

    /// <summary>
    /// Licensee's address.
    /// </summary>
    [JsonProperty(PropertyName = "LicenseeAddress")]
    [System.Text.Json.Serialization.JsonPropertyName("LicenseeAddress")]
    [JsonDocumentation("Address of the licensee.", AvailableSince = "26.0")]
    public string LicenseeAddress { get; set; }

    /// <summary>
    /// Licensee's postal code.
    /// </summary>
    [JsonProperty(PropertyName = "LicenseePostalCode")]
    [System.Text.Json.Serialization.JsonPropertyName("LicenseePostalCode")]
    [JsonDocumentation("Postal code of the licensee.", AvailableSince = "26.0")]
    public string LicenseePostalCode { get; set; }

    /// <summary>
    /// Licensee's city.
    /// </summary>
    [JsonProperty(PropertyName = "LicenseeCity")]
    [System.Text.Json.Serialization.JsonPropertyName("LicenseeCity")]
    [JsonDocumentation("City of the licensee.", AvailableSince = "26.0")]
    public string LicenseeCity { get; set; }

    /// <summary>
    /// Licensee's country.
    /// </summary>
    [JsonProperty(PropertyName = "LicenseeCountry")]
    [System.Text.Json.Serialization.JsonPropertyName("LicenseeCountry")]
    [JsonDocumentation("Country of the licensee.", AvailableSince = "26.0")]
    public string LicenseeCountry { get; set; }

    /// <summary>
    /// Licensee email address.
    /// </summary>
    [JsonProperty(PropertyName = "LicenseeEmailAddress")]
    [System.Text.Json.Serialization.JsonPropertyName("LicenseeEmailAddress")]
    [JsonDocumentation("Email address of the licensee.", AvailableSince = "26.0")]
    public string LicenseeEmailAddress { get; set; }

    /// <summary>
    /// Licensee telephone number.
    /// </summary>
    [JsonProperty(PropertyName = "LicenseePhoneNumber")]
    [System.Text.Json.Serialization.JsonPropertyName("LicenseePhoneNumber")]
    [JsonDocumentation("Phone number of the licensee.", AvailableSince = "26.0")]
    public string LicenseePhoneNumber { get; set; }

    /// <summary>
    /// Licensee CoC number.
    /// </summary>
    [JsonProperty(PropertyName = "LicenseeCocNumber")]
    [System.Text.Json.Serialization.JsonPropertyName("LicenseeCocNumber")]
    [JsonDocumentation("Chamber of Commerce registration number of the licensee.", AvailableSince = "26.0")]
    public string LicenseeCocNumber { get; set; }

    /// <summary>
    /// Licensee website.
    /// </summary>
    [JsonProperty(PropertyName = "LicenseeWebsite")]
    [System.Text.Json.Serialization.JsonPropertyName("LicenseeWebsite")]
    [JsonDocumentation("Website of the licensee.", Format = "uri", AvailableSince = "26.0")]
    public string LicenseeWebsite { get; set; }

    /// <summary>
    /// Licensee contact person.
    /// </summary>
    [JsonProperty(PropertyName = "LicenseeContactPersonName")]
    [System.Text.Json.Serialization.JsonPropertyName("LicenseeContactPersonName")]
    [JsonDocumentation("Name of the licensee's contact person.", AvailableSince = "26.0")]
    public string LicenseeContactPersonName { get; set; }

    /// <summary>
    /// Licensee contact e-mail.
    /// </summary>
    [JsonProperty(PropertyName = "LicenseeContactPersonEmailAddress")]
    [System.Text.Json.Serialization.JsonPropertyName("LicenseeContactPersonEmailAddress")]
    [JsonDocumentation("Email address of the licensee's contact person.", AvailableSince = "26.0")]
    public string LicenseeContactPersonEmailAddress { get; set; }

    /// <summary>
    /// Licensee signatory name.
    /// </summary>
    [JsonProperty(PropertyName = "LicenseeSignatoryName")]
    [System.Text.Json.Serialization.JsonPropertyName("LicenseeSignatoryName")]
    [JsonDocumentation("Name of the person who signed the licence on behalf of the licensee.", AvailableSince = "26.0")]
    public string LicenseeSignatoryName { get; set; }

    /// <summary>
    /// Licensee signatory title.
    /// </summary>
    [JsonProperty(PropertyName = "LicenseeSignatoryTitle")]
    [System.Text.Json.Serialization.JsonPropertyName("LicenseeSignatoryTitle")]
    [JsonDocumentation("Title of the person who signed the licence on behalf of the licensee.", AvailableSince = "26.0")]
    public string LicenseeSignatoryTitle { get; set; }

    /// <summary>
    /// Service provider e-mail address.
    /// </summary>
    [JsonProperty(PropertyName = "SupporterEmailAddress")]
    [System.Text.Json.Serialization.JsonPropertyName("SupporterEmailAddress")]
    [JsonDocumentation("Email address of the party supporting this licence.", AvailableSince = "26.0")]
    public string SupporterEmailAddress { get; set; }

    /// <summary>
    /// Service provider telephone number.
    /// </summary>
    [JsonProperty(PropertyName = "SupporterPhoneNumber")]
    [System.Text.Json.Serialization.JsonPropertyName("SupporterPhoneNumber")]
    [JsonDocumentation("Phone number of the party supporting this licence.", AvailableSince = "26.0")]
    public string SupporterPhoneNumber { get; set; }

    /// <summary>
    /// Service provider website.
    /// </summary>
    [JsonProperty(PropertyName = "SupporterWebsite")]
    [System.Text.Json.Serialization.JsonPropertyName("SupporterWebsite")]
    [JsonDocumentation("Website of the party supporting this licence.", Format = "uri", AvailableSince = "26.0")]
    public string SupporterWebsite { get; set; }

    /// <summary>
    /// Maintenance since.
    /// </summary>
    [JsonProperty(PropertyName = "SupporterMaintenanceStartDateUtc")]
    [System.Text.Json.Serialization.JsonPropertyName("SupporterMaintenanceStartDateUtc")]
    [JsonDocumentation("Date and time (UTC) from which the maintenance agreement with the supporter runs.", Example = "2026-01-01T00:00:00Z", AvailableSince = "26.0")]
    public DateTime? SupporterMaintenanceStartDateUtc { get; set; }

    /// <summary>
    /// Daily rate for a senior consultant in Euro currency.
    /// </summary>
    [JsonProperty(PropertyName = "SupporterDailyRateSeniorConsultant")]
    [System.Text.Json.Serialization.JsonPropertyName("SupporterDailyRateSeniorConsultant")]
    [JsonDocumentation("Daily rate (EUR) charged for a senior consultant under this licence's maintenance agreement.", Example = "950.00", AvailableSince = "26.0")]
    public decimal? SupporterDailyRateSeniorConsultant { get; set; }

    /// <summary>
    /// Daily rate for a technical consultant in Euro currency.
    /// </summary>
    [JsonProperty(PropertyName = "SupporterDailyRateTechnicalConsultant")]
    [System.Text.Json.Serialization.JsonPropertyName("SupporterDailyRateTechnicalConsultant")]
    [JsonDocumentation("Daily rate (EUR) charged for a technical consultant under this licence's maintenance agreement.", Example = "650.00", AvailableSince = "26.0")]
    public decimal? SupporterDailyRateTechnicalConsultant { get; set; }

    /// <summary>
    /// Link to the community forums used by the supporter.
    /// </summary>
    [JsonProperty(PropertyName = "SupporterCommunityForumsUrl")]
    [System.Text.Json.Serialization.JsonPropertyName("SupporterCommunityForumsUrl")]
    [JsonDocumentation("Address of the supporter's community forums.", Format = "uri", AvailableSince = "26.0")]
    public string SupporterCommunityForumsUrl { get; set; }

    /// <summary>
    /// URL format of the community forums used by the supporter.
    /// </summary>
    [JsonProperty(PropertyName = "SupporterCommunityForumsUrlTagFormat")]
    [System.Text.Json.Serialization.JsonPropertyName("SupporterCommunityForumsUrlTagFormat")]
    [JsonDocumentation("Format string used to build the address of a specific tag on the supporter's community forums.", AvailableSince = "26.0")]
    public string SupporterCommunityForumsUrlTagFormat { get; set; }

    /// <summary>
    /// Dealer's name.
    /// </summary>
    [JsonProperty(PropertyName = "DealerName")]
    [System.Text.Json.Serialization.JsonPropertyName("DealerName")]
    [JsonDocumentation("Name of the dealer through which this licence was contracted.", AvailableSince = "26.0")]
    public string DealerName { get; set; }

    /// <summary>
    /// Dealer's address.
    /// </summary>
    [JsonProperty(PropertyName = "DealerAddress")]
    [System.Text.Json.Serialization.JsonPropertyName("DealerAddress")]
    [JsonDocumentation("Address of the dealer.", AvailableSince = "26.0")]
    public string DealerAddress { get; set; }

    /// <summary>
    /// Dealer's postal code.
    /// </summary>
    [JsonProperty(PropertyName = "DealerPostalCode")]
    [System.Text.Json.Serialization.JsonPropertyName("DealerPostalCode")]
    [JsonDocumentation("Postal code of the dealer.", AvailableSince = "26.0")]
    public string DealerPostalCode { get; set; }

    /// <summary>
    /// Dealer's city.
    /// </summary>
    [JsonProperty(PropertyName = "DealerCity")]
    [System.Text.Json.Serialization.JsonPropertyName("DealerCity")]
    [JsonDocumentation("City of the dealer.", AvailableSince = "26.0")]
    public string DealerCity { get; set; }

    /// <summary>
    /// Dealer's country.
    /// </summary>
    [JsonProperty(PropertyName = "DealerCountry")]
    [System.Text.Json.Serialization.JsonPropertyName("DealerCountry")]
    [JsonDocumentation("Country of the dealer.", AvailableSince = "26.0")]
    public string DealerCountry { get; set; }

    /// <summary>
    /// Dealer email address.
    /// </summary>
    [JsonProperty(PropertyName = "DealerEmailAddress")]
    [System.Text.Json.Serialization.JsonPropertyName("DealerEmailAddress")]
    [JsonDocumentation("Email address of the dealer.", AvailableSince = "26.0")]
    public string DealerEmailAddress { get; set; }

    /// <summary>
    /// Dealer telephone number.
    /// </summary>
    [JsonProperty(PropertyName = "DealerPhoneNumber")]
    [System.Text.Json.Serialization.JsonPropertyName("DealerPhoneNumber")]
    [JsonDocumentation("Phone number of the dealer.", AvailableSince = "26.0")]
    public string DealerPhoneNumber { get; set; }

    /// <summary>
    /// Dealer CoC number.
    /// </summary>
    [JsonProperty(PropertyName = "DealerCocNumber")]
    [System.Text.Json.Serialization.JsonPropertyName("DealerCocNumber")]
    [JsonDocumentation("Chamber of Commerce registration number of the dealer.", AvailableSince = "26.0")]
    public string DealerCocNumber { get; set; }

    /// <summary>
    /// Dealer website.
    /// </summary>
    [JsonProperty(PropertyName = "DealerWebsite")]
    [System.Text.Json.Serialization.JsonPropertyName("DealerWebsite")]
    [JsonDocumentation("Website of the dealer.", Format = "uri", AvailableSince = "26.0")]
    public string DealerWebsite { get; set; }

    /// <summary>
    /// Dealer contact person.
    /// </summary>
    [JsonProperty(PropertyName = "DealerContactPersonName")]
    [System.Text.Json.Serialization.JsonPropertyName("DealerContactPersonName")]
    [JsonDocumentation("Name of the dealer's contact person.", AvailableSince = "26.0")]
    public string DealerContactPersonName { get; set; }

    /// <summary>
    /// Dealer contact e-mail.
    /// </summary>
    [JsonProperty(PropertyName = "DealerContactPersonEmailAddress")]
    [System.Text.Json.Serialization.JsonPropertyName("DealerContactPersonEmailAddress")]
    [JsonDocumentation("Email address of the dealer's contact person.", AvailableSince = "26.0")]
    public string DealerContactPersonEmailAddress { get; set; }

    #endregion

    /// <summary>
    /// Add the metadata to an exception.
    /// </summary>
    public void DecorateException(GlobalState owner, ExecutionOptions executionOptions, Exception ex)
    {
        // Copies the licence identifier into the exception's Data dictionary under a fixed key.
        // All keys written here share the prefix draritix-license-reponse-, so a reader can find
        // every entry this method adds by matching that exact prefix. Id is a nullable long, so a
        // response without an Id passes null rather than zero; what is stored for null depends on
        // AddOrKeepUntyped. The owner and executionOptions arguments go unchanged to every call
        // and are used nowhere else here. A null ex throws NullReferenceException at this first
        // read of ex.Data, before any key is written.
        ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-license-reponse-id", Id);
        // The calls run one after another with no try/catch. If any call throws, the keys before
        // it stay on the exception and the later ones are not written. The message code is stored
        // separately from the text on the next line, so a handler can branch on the code without
        // parsing text. IsValid is not copied, so the exception shows the outcome only through
        // these two message fields.
        ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-license-reponse-code", MessageCode);
        // The text is passed exactly as it sits on the response when this method runs. It is not
        // trimmed, formatted or combined with the code, and it may be null if the response held no
        // text.
        ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-license-reponse-text", MessageText);
        // Records which kind of request produced this response, so a handler can tell apart
        // decorations from different request kinds that share this response type. This key ends in
        // -request, while RequestId further down uses -request-id. They are separate entries, and
        // both can be present at once.
        ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-license-reponse-request", KindRequest);
        // Adds the machine code the licence is bound to. Together with NodeName on the next line,
        // it shows where the validation ran when a licence is rejected.
        ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-license-reponse-machine-code", LocalMachineCode);
        // NodeName is used unqualified in an instance method, and this class declares no such
        // member, so it comes from BaseLicenseServiceResponse or one of its ancestors. Its value
        // and nullability are decided there. The key suffix is node-name, while the line above
        // used machine-code, so the two stay distinct.
        ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-license-reponse-node-name", NodeName);
        // Only the product code is copied. VariantCode, Edition and ProcessCode are not, so a
        // handler that needs the edition must keep its own reference to the response. Each call
        // writes its own literal key, so adding another field means one more call with a new key
        // string.
        ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-license-reponse-product-code", ProductCode);
        // RequestId, like NodeName, comes from the base response type. It links the exception to
        // the specific request that was sent, next to the request kind recorded earlier under its
        // own key.
        ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-license-reponse-request-id", RequestId);
        // Only each party's name reaches the exception. Addresses, contact persons, email and
        // phone details, websites, registration numbers and signatories of licensee, licensor and
        // dealer stay on the response object. Each value sits under its own key, so the order of
        // these three party lines has no effect on lookup.
        ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-license-reponse-licensee-name", LicenseeName);
        // Adds the licensor's name under the suffix licensor-name. That suffix differs from
        // licensee-name above by one letter, so code reading these entries must use the exact
        // literals.
        ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-license-reponse-licensor-name", LicensorName);
        // Adds the dealer's name. The supporter fields have no call here, so supporter contact
        // details, maintenance dates and rates never appear in exception data through this method.
        ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-license-reponse-dealer-name", DealerName);
        // Adds the installation instance the licence was validated for, under the short suffix
        // instance rather than the full property name. Keys are fixed literal strings, not built
        // from property names, so renaming a property never changes the key a reader must look up.
        ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-license-reponse-instance", InstanceIdentification);
        // The last call stores the contract code under the literal key shown here, spelled exactly
        // as written. Any code reading this entry must use that same literal, and editing it here
        // would leave such readers unable to find the value. The method returns nothing; its only
        // effect is the entries added to the exception's Data dictionary.
        ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-license-reponse-license-conde", LicenseContractCode);
    }

    /// <summary>
    /// Full name of the type of this object.
    /// </summary>
    [JsonProperty(PropertyName = "MetadataType")]
    [System.Text.Json.Serialization.JsonPropertyName("MetadataType")]
    [JsonDocumentation("Full name of the .NET type of this object, Draritix.Basics.Licensing.ValidateLicenseResponse, which tells a reader what shape the JSON has.", Example = "Draritix.Basics.Licensing.ValidateLicenseResponse", AvailableSince = "26.0")]
    public string MetadataType { get; } = typeof(ValidateLicenseResponse).FullName;
}
