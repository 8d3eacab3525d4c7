using System;
using System.Text.Json.Serialization;
using Draritix.Basics;
using Draritix.Data;
using Newtonsoft.Json;

namespace Draritix.Cloud.Shared.Models;

/// <summary>
/// A party in Draritix Cloud, such as a licensed organisation, its end customers, or Draritix.
/// </summary>
[JsonDocumentation(
    "A party (organisation) in Draritix Cloud: its identity, contact and legal details, its revenue and payment history with Draritix, and the review and approval state of its record.",
    Title             = "Party",
    AvailableSince    = "20.0"
  )]
public class PartyModel
{
    /// <summary>
    /// Whether this party was created automatically as a default, rather than entered by a user.
    /// </summary>
    [JsonDocumentation(
        "Whether this party was created automatically as a default, rather than entered by a user.",
        AvailableSince = "24.0"
      )]
    [JsonProperty("IsAutoCreated")]
    [JsonPropertyName("IsAutoCreated")]
    public bool IsAutoCreated { get; set; }

    /// <summary>
    /// Universally unique identifier of this party.
    /// </summary>
    [ObtaRelbaseColumnName("uid")]
    public Guid Uid {get; set; }

    /// <summary>
    /// Identifier of this party.
    /// </summary>
    [ObtaRelbaseColumnName("id")]
    [JsonDocumentation(
        "Identifier of this party.",
        AvailableSince = "20.0"
      )]
    [JsonProperty("Id")]
    [JsonPropertyName("Id")]
    public long? Id {get; set; }

    /// <summary>
    /// Code of this party.
    /// </summary>
    [ObtaRelbaseColumnName("code")]
    [JsonDocumentation(
        "Code of this party.",
        AvailableSince = "20.0"
      )]
    [JsonProperty("Code")]
    [JsonPropertyName("Code")]
    public string? Code {get; set; }

    /// <summary>
    /// Name of this party.
    /// </summary>
    [ObtaRelbaseColumnName("name")]
    [JsonDocumentation(
        "Name of this party.",
        AvailableSince = "20.0"
      )]
    [JsonProperty("Name")]
    [JsonPropertyName("Name")]
    public string? Name {get; set; }

    /// <summary>
    /// First line of the address of this party.
    /// </summary>
    [ObtaRelbaseColumnName("address_line_1")]
    [JsonDocumentation(
        "First line of the address of this party.",
        AvailableSince = "20.0")]
    [JsonProperty("AddressLine1")]
    [JsonPropertyName("AddressLine1")]
    public string? AddressLine1 {get; set; }

    /// <summary>
    /// Second line of the address of this party.
    /// </summary>
    [ObtaRelbaseColumnName("address_line_2")]
    [JsonDocumentation(
        "Second line of the address of this party.",
        AvailableSince = "20.0"
      )]
    [JsonProperty("AddressLine2")]
    [JsonPropertyName("AddressLine2")]
    public string? AddressLine2 {get; set; }

    /// <summary>
    /// Third line of the address of this party.
    /// </summary>
    [ObtaRelbaseColumnName("address_line_3")]
    [JsonDocumentation(
        "Third line of the address of this party.",
        AvailableSince = "25.0")]
    [JsonProperty("AddressLine3")]
    [JsonPropertyName("AddressLine3")]
    public string? AddressLine3 {get; set; }

    /// <summary>
    /// Postal code of this party.
    /// </summary>
    [ObtaRelbaseColumnName("postal_code")]
    [JsonDocumentation(
        "Postal code of this party.",
        AvailableSince = "20.0"
      )]
    [JsonProperty("PostalCode")]
    [JsonPropertyName("PostalCode")]
    public string? PostalCode {get; set; }

    /// <summary>
    /// City of this party.
    /// </summary>
    [ObtaRelbaseColumnName("city")]
    [JsonDocumentation(
        "City of this party.",
        AvailableSince = "20.0"
      )]
    [JsonProperty("City")]
    [JsonPropertyName("City")]
    public string? City {get; set; }

    /// <summary>
    /// Country of this party.
    /// </summary>
    [ObtaRelbaseColumnName("country")]
    [JsonDocumentation(
        "Country of this party.",
        AvailableSince = "20.0"
      )]
    [JsonProperty("Country")]
    [JsonPropertyName("Country")]
    public string? Country {get; set; }

    /// <summary>
    /// Chamber of Commerce number of this party.
    /// </summary>
    [ObtaRelbaseColumnName("coc_number")]
    [JsonDocumentation(
        "Chamber of Commerce number of this party.",
        AvailableSince = "20.0"
      )]
    [JsonProperty("CocNumber")]
    [JsonPropertyName("CocNumber")]
    public string? CocNumber {get; set; }

    /// <summary>
    /// VAT number of this party.
    /// </summary>
    [ObtaRelbaseColumnName("vat_number")]
    [JsonDocumentation(
        "VAT number of this party.",
        AvailableSince = "20.0"
      )]
    [JsonProperty("VatNumber")]
    [JsonPropertyName("VatNumber")]
    public string? VatNumber {get; set; }

    /// <summary>
    /// Work phone number of this party.
    /// </summary>
    [ObtaRelbaseColumnName("work_phone")]
    [JsonDocumentation(
        "Work phone number of this party.",
        AvailableSince = "20.0"
      )]
    [JsonProperty("WorkPhone")]
    [JsonPropertyName("WorkPhone")]
    public string? WorkPhone {get; set; }

    /// <summary>
    /// Email address of this party.
    /// </summary>
    [ObtaRelbaseColumnName("email_address")]
    [JsonDocumentation(
        "Email address of this party.",
        AvailableSince = "20.0"
      )]
    [JsonProperty("EmailAddress")]
    [JsonPropertyName("EmailAddress")]
    public string? EmailAddress {get; set; }

    /// <summary>
    /// Email address to which invoices for this party are sent.
    /// </summary>
    [ObtaRelbaseColumnName("invoice_email_address")]
    [JsonDocumentation(
        "Email address to which invoices for this party are sent.",
        AvailableSince = "20.0"
      )]
    [JsonProperty("InvoiceEmailAddress")]
    [JsonPropertyName("InvoiceEmailAddress")]
    public string? InvoiceEmailAddress {get; set; }

    /// <summary>
    /// Legal form of this party.
    /// </summary>
    [ObtaRelbaseColumnName("legal_form")]
    [JsonDocumentation(
        "Legal form of this party.",
        AvailableSince = "20.0"
      )]
    [JsonProperty("LegalForm")]
    [JsonPropertyName("LegalForm")]
    public string? LegalForm {get; set; }

    /// <summary>
    /// IBAN of this party.
    /// </summary>
    [ObtaRelbaseColumnName("iban_number")]
    [JsonDocumentation(
        "IBAN of this party.",
        AvailableSince = "20.0"
      )]
    [JsonProperty("IbanNumber")]
    [JsonPropertyName("IbanNumber")]
    public string? IbanNumber {get; set; }

    /// <summary>
    /// BIC of this party.
    /// </summary>
    [ObtaRelbaseColumnName("bic_number")]
    [JsonDocumentation(
        "BIC of this party.",
        AvailableSince = "20.0"
      )]
    [JsonProperty("BicCode")]
    [JsonPropertyName("BicCode")]
    public string? BicCode {get; set; }

    /// <summary>
    /// Language code of this party.
    /// </summary>
    [ObtaRelbaseColumnName("language_code")]
    [JsonDocumentation(
        "Language code of this party.",
        Example = "nl-NL",
        AvailableSince = "20.0"
      )]
    [JsonProperty("LanguageCode")]
    [JsonPropertyName("LanguageCode")]
    public string? LanguageCode {get; set; }

    /// <summary>
    /// Name of the person authorised to sign on behalf of this party.
    /// </summary>
    [ObtaRelbaseColumnName("signatory")]
    [JsonDocumentation(
        "Name of the person authorised to sign on behalf of this party.",
        AvailableSince = "22.0"
      )]
    [JsonProperty("Signatory")]
    [JsonPropertyName("Signatory")]
    public string? SignatoryName {get; set; }

    /// <summary>
    /// Email address of the person authorised to sign on behalf of this party.
    /// </summary>
    [ObtaRelbaseColumnName("signatory_email")]
    [JsonDocumentation(
        "Email address of the person authorised to sign on behalf of this party.",
        AvailableSince = "22.0"
      )]
    [JsonProperty("SignatoryEmail")]
    [JsonPropertyName("SignatoryEmail")]
    public string? SignatoryEmail {get; set; }

    /// <summary>
    /// Phone number of the person authorised to sign on behalf of this party.
    /// </summary>
    [ObtaRelbaseColumnName("signatory_phone")]
    [JsonDocumentation(
        "Phone number of the person authorised to sign on behalf of this party.",
        AvailableSince = "22.0"
      )]
    [JsonProperty("SignatoryPhone")]
    [JsonPropertyName("SignatoryPhone")]
    public string? SignatoryPhone {get; set; }

    /// <summary>
    /// Mobile number of the person authorised to sign on behalf of this party.
    /// </summary>
    [ObtaRelbaseColumnName("signatory_mobile")]
    [JsonDocumentation(
        "Mobile number of the person authorised to sign on behalf of this party.",
        AvailableSince = "22.0"
      )]
    [JsonProperty("SignatoryMobile")]
    [JsonPropertyName("SignatoryMobile")]
    public string? SignatoryMobile {get; set; }

    /// <summary>
    /// Name of the person coordinating licensing for this party.
    /// </summary>
    [ObtaRelbaseColumnName("license_coordinator")]
    [JsonDocumentation(
        "Name of the person coordinating licensing for this party.",
        AvailableSince = "22.0"
      )]
    [JsonProperty("LicenseCoordinator")]
    [JsonPropertyName("LicenseCoordinator")]
    public string? LicenseCoordinatorName {get; set; }

    /// <summary>
    /// Email address of the person coordinating licensing for this party.
    /// </summary>
    [ObtaRelbaseColumnName("license_coordinator_email")]
    [JsonDocumentation(
        "Email address of the person coordinating licensing for this party.",
        AvailableSince = "22.0"
      )]
    [JsonProperty("LicenseCoordinatorEmail")]
    [JsonPropertyName("LicenseCoordinatorEmail")]
    public string? LicenseCoordinatorEmail {get; set; }

    /// <summary>
    /// Phone number of the person coordinating licensing for this party.
    /// </summary>
    [ObtaRelbaseColumnName("license_coordinator_phone")]
    [JsonDocumentation(
        "Phone number of the person coordinating licensing for this party.",
        AvailableSince = "22.0"
      )]
    [JsonProperty("LicenseCoordinatorPhone")]
    [JsonPropertyName("LicenseCoordinatorPhone")]
    public string? LicenseCoordinatorPhone {get; set; }

    /// <summary>
    /// Mobile number of the person coordinating licensing for this party.
    /// </summary>
    [ObtaRelbaseColumnName("license_coordinator_mobile")]
    [JsonDocumentation(
        "Mobile number of the person coordinating licensing for this party.",
        AvailableSince = "22.0"
      )]
    [JsonProperty("LicenseCoordinatorMobile")]
    [JsonPropertyName("LicenseCoordinatorMobile")]
    public string? LicenseCoordinatorMobile {get; set; }

    /// <summary>
    /// Whether customer (of Draritix) is temporarily not allowed, e.g., because of payment issues.
    /// </summary>
    [ObtaRelbaseColumnName("customer_temporarily_blocked")]
    [JsonDocumentation(
        "Whether this party is temporarily blocked as a customer, such as for a payment issue.",
        AvailableSince = "20.0"
      )]
    [JsonProperty("CustomerTemporarilyBlocked")]
    [JsonPropertyName("CustomerTemporarilyBlocked")]
    public bool CustomerTemporarilyBlocked {get; set; }

    /// <summary>
    /// Time from which the tenant is allowed to log in.
    /// </summary>
    [ObtaRelbaseColumnName("date_login_start")]
    [JsonDocumentation(
        "Earliest moment (UTC) from which users of this party are allowed to log in.",
        AvailableSince = "20.0"
      )]
    [JsonProperty("DateLogInStartUtc")]
    [JsonPropertyName("DateLogInStartUtc")]
    public DateTime DateLogInStartUtc { get; set; }

    /// <summary>
    /// Time until which the tenant is allowed to log in.
    /// </summary>
    [ObtaRelbaseColumnName("date_login_end")]
    [JsonDocumentation(
        "Moment (UTC) from which users of this party are no longer allowed to log in. No restriction when absent.",
        AvailableSince = "20.0"
      )]
    [JsonProperty("DateLogInEndUtc")]
    [JsonPropertyName("DateLogInEndUtc")]
    public DateTime? DateLogInEndUtc {get; set; }

    /// <summary>
    /// Website of this party.
    /// </summary>
    [ObtaRelbaseColumnName("website_url")]
    [JsonDocumentation(
        "Website of this party.",
        Format = "uri",
        AvailableSince = "20.0")]
    [JsonProperty("WebsiteUrl")]
    [JsonPropertyName("WebsiteUrl")]
    public string? WebsiteUrl {get; set; }

    /// <summary>
    /// Draritix Estate identifier (LVR ID).
    /// </summary>
    [ObtaRelbaseColumnName("bubs_lvr_id")]
    [JsonDocumentation(
        "Draritix Estate identifier (LVR ID) of this party.",
        AvailableSince = "20.0"
      )]
    [JsonProperty("BubsLvrId")]
    [JsonPropertyName("BubsLvrId")]
    public long? BubsLvrId {get; set; }

    /// <summary>
    /// Time at which the record was last reviewed.
    /// </summary>
    [ObtaRelbaseColumnName("date_last_review")]
    [JsonDocumentation(
        "Moment (UTC) this party was last reviewed by Draritix.",
        AvailableSince = "22.0"
      )]
    [JsonProperty("DateLastReviewUtc")]
    [JsonPropertyName("DateLastReviewUtc")]
    public DateTime? DateLastReviewUtc {get; set; }

    /// <summary>
    /// Time of an approvable change. Backup plus approval is required 
    /// before this time.
    /// </summary>
    [ObtaRelbaseColumnName("date_approval_required")]
    [JsonDocumentation(
        "Moment (UTC) before which this party must be approved, after an approvable change was made.",
        AvailableSince = "22.0")]
    [JsonProperty("DateApprovalRequiredUtc")]
    [JsonPropertyName("DateApprovalRequiredUtc")]
    public DateTime? DateApprovalRequiredUtc {get; set; }

    /// <summary>
    /// Time of the last approvable change. Backup plus approval after this
    /// time are up to date.
    /// </summary>
    [ObtaRelbaseColumnName("date_approval_change")]
    [JsonDocumentation(
        "Moment (UTC) the last change requiring approval was made to this party.",
        AvailableSince = "22.0"
      )]
    [JsonProperty("DateApprovalChangeUtc")]
    [JsonPropertyName("DateApprovalChangeUtc")]
    public DateTime? DateApprovalChangeUtc {get; set; }

    /// <summary>
    /// One or more remarks establishing non-compliance with review.
    /// 
    /// Note: field tense is in line with "DECLINED". Remarks are for BUBS,
    /// and need to hold at the time of review, not at the grant of the right
    /// to view it.
    /// </summary>
    [ObtaRelbaseColumnName("remarks_review")]
    [JsonDocumentation(
        "Remarks left by Draritix during review, naming the action still required for this party to pass review.",
        AvailableSince = "20.0"
      )]
    [JsonProperty("RemarksReview")]
    [JsonPropertyName("RemarksReview")]
    public string? RemarksReview {get; set; }

    /// <summary>
    /// Moment this party was created.
    /// </summary>
    [ObtaRelbaseColumnName("date_created")]
    [JsonDocumentation(
        "Moment (UTC) this party was created.",
        AvailableSince = "22.0"
      )]
    [JsonProperty("DateCreatedUtc")]
    [JsonPropertyName("DateCreatedUtc")]
    public DateTime? DateCreatedUtc {get; set; }

    /// <summary>
    /// Moment this party was last modified.
    /// </summary>
    [ObtaRelbaseColumnName("date_modified")]
    [JsonDocumentation(
        "Moment (UTC) this party was last modified.",
        AvailableSince = "22.0"
      )]
    [JsonProperty("DateModifiedUtc")]
    [JsonPropertyName("DateModifiedUtc")]
    public DateTime? DateModifiedUtc {get; set; }

    /// <summary>
    /// Whether this party uses role-based access control.
    /// </summary>
    [ObtaRelbaseColumnName("use_rbac_flag")]
    [JsonDocumentation(
        "Whether this party uses role-based access control.",
        AvailableSince = "22.0")]
    [JsonProperty("UseRbac")]
    [JsonPropertyName("UseRbac")]
    public bool UseRbac {get; set; }

    /// <summary>
    /// Whether this party wants an email invoice if no usage has taken place.
    /// </summary>
    [ObtaRelbaseColumnName("email_invoice_not_used_flag")]
    [JsonDocumentation(
        "Whether this party still receives an invoice for a subscription it did not use.",
        AvailableSince = "22.0")]
    [JsonProperty("EmailInvoiceNotUsed")]
    [JsonPropertyName("EmailInvoiceNotUsed")]
    public bool EmailInvoiceNotUsed{get; set; }

    /// <summary>
    /// Whether this party wants an email invoice if the amount is 0.
    /// </summary>
    [ObtaRelbaseColumnName("email_invoice_0_flag")]
    [JsonDocumentation(
        "Whether this party still receives an invoice when its amount is zero.",
        AvailableSince = "22.0")]
    [JsonProperty("EmailInvoice0")]
    [JsonPropertyName("EmailInvoice0")]
    public bool EmailInvoice0 {get; set; }

    /// <summary>
    /// Payment holiday until (e.g. while signing the contract).
    /// </summary>
    [ObtaRelbaseColumnName("date_end_payment_holiday")]
    [JsonDocumentation(
        "Moment (UTC) until which this party has a payment holiday.",
        AvailableSince = "22.0")]
    [JsonProperty("DateEndPaymentHolidayUtc")]
    [JsonPropertyName("DateEndPaymentHolidayUtc")]
    public DateTime? DateEndPaymentHolidayUtc{get; set; }

    /// <summary>
    /// Main industry code (for auditing).
    /// </summary>
    [ObtaRelbaseColumnName("main_industry_code")]
    [JsonDocumentation(
        "Main industry code of this party.",
        AvailableSince = "22.0")]
    [JsonProperty("MainIndustryCode")]
    [JsonPropertyName("MainIndustryCode")]
    public string? MainIndustryCode { get; set; }

    /// <summary>
    /// Balance with Draritix.
    /// </summary>
    [ObtaRelbaseColumnName("amount_balance")]
    [JsonDocumentation(
        "Outstanding balance of this party with Draritix.",
        AvailableSince = "22.0")]
    [JsonProperty("AmountBalance")]
    [JsonPropertyName("AmountBalance")]
    public decimal? AmountBalance { get; set; }

    /// <summary>
    /// Revenues according to amount.
    /// </summary>
    [ObtaRelbaseColumnName("amount")]
    [JsonDocumentation(
        "Total revenue of this party with Draritix, including VAT.",
        AvailableSince = "22.0")]
    [JsonProperty("Revenues")]
    [JsonPropertyName("Revenues")]
    public decimal? Revenues { get; set; }

    /// <summary>
    /// Revenues according to amount excluding VAT.
    /// </summary>
    [ObtaRelbaseColumnName("amount_excl_vat")]
    [JsonDocumentation(
        "Total revenue of this party with Draritix, excluding VAT.",
        AvailableSince = "22.0")]
    [JsonProperty("RevenuesExclVat")]
    [JsonPropertyName("RevenuesExclVat")]
    public decimal? RevenuesExclVat { get; set; }

    /// <summary>
    /// Revenues according to amount in VAT.
    /// </summary>
    [ObtaRelbaseColumnName("vat_amount")]
    [JsonDocumentation(
        "Total VAT charged to this party by Draritix.",
        AvailableSince = "22.0")]
    [JsonProperty("VatRevenues")]
    [JsonPropertyName("VatRevenues")]
    public decimal? VatRevenues { get; set; }

    /// <summary>
    /// Service revenues excluding VAT.
    /// </summary>
    [ObtaRelbaseColumnName("services_amount_excl_vat")]
    [JsonDocumentation(
        "Revenue from services billed to this party by Draritix, excluding VAT.",
        AvailableSince = "22.0")]
    [JsonProperty("ServiceRevenues")]
    [JsonPropertyName("ServiceRevenues")]
    public decimal? ServiceRevenues { get; set; }

    /// <summary>
    /// Subscription revenues excluding VAT.
    /// </summary>
    [ObtaRelbaseColumnName("subscriptions_amount_excl_vat")]
    [JsonDocumentation(
        "Revenue from subscriptions billed to this party by Draritix, excluding VAT.",
        AvailableSince = "22.0")]
    [JsonProperty("SubscriptionRevenues")]
    [JsonPropertyName("SubscriptionRevenues")]
    public decimal? SubscriptionRevenues { get; set; }

    /// <summary>
    /// Number of financial transactions for the party.
    /// </summary>
    [ObtaRelbaseColumnName("transaction_count")]
    [JsonDocumentation(
        "Number of financial transactions recorded for this party.",
        AvailableSince = "22.0")]
    [JsonProperty("TransactionCount")]
    [JsonPropertyName("TransactionCount")]
    public int? TransactionCount { get; set; }

    /// <summary>
    /// First financial transaction for the party.
    /// </summary>
    [ObtaRelbaseColumnName("date_transaction_min")]
    [JsonDocumentation(
        "Moment of the first financial transaction recorded for this party.",
        AvailableSince = "22.0")]
    [JsonProperty("DateTransactionMin")]
    [JsonPropertyName("DateTransactionMin")]
    public DateTime? DateTransactionMin { get; set; }

    /// <summary>
    /// Last financial transaction for the party.
    /// </summary>
    [ObtaRelbaseColumnName("date_transaction_max")]
    [JsonDocumentation(
        "Moment of the last financial transaction recorded for this party.",
        AvailableSince = "22.0")]
    [JsonProperty("DateTransactionMax")]
    [JsonPropertyName("DateTransactionMax")]
    public DateTime? DateTransactionMax { get; set; }

    /// <summary>
    /// Identifier of the party that is dealer or OEM partner of this party, from
    /// Draritix Estate; it decides which CUSTOMERS applications of the app store
    /// the party sees. Written by Draritix only.
    /// </summary>
    [ObtaRelbaseColumnName("pty_id_dealer")]
    [JsonDocumentation(
        "Identifier of the party that is dealer or OEM partner of this party, from Draritix Estate; it decides which CUSTOMERS applications of the app store the party sees. Written by Draritix only.",
        AvailableSince = "27.1"
      )]
    [JsonProperty("DealerPartyId")]
    [JsonPropertyName("DealerPartyId")]
    public long? DealerPartyId { get; set; }

    /// <summary>
    /// Name of the dealer or OEM partner of this party; read only.
    /// </summary>
    [ObtaRelbaseColumnName("pty_dlr_name")]
    [JsonDocumentation(
        "Name of the dealer or OEM partner of this party; read only.",
        AvailableSince = "27.1"
      )]
    [JsonProperty("DealerName")]
    [JsonPropertyName("DealerName")]
    public string? DealerName { get; set; }

    /// <summary>
    /// Address of the website of the dealer or OEM partner of this party; read only.
    /// </summary>
    [ObtaRelbaseColumnName("pty_dlr_website_url")]
    [JsonDocumentation(
        "Address of the website of the dealer or OEM partner of this party; read only.",
        AvailableSince = "27.1"
      )]
    [JsonProperty("DealerWebsiteUrl")]
    [JsonPropertyName("DealerWebsiteUrl")]
    public string? DealerWebsiteUrl { get; set; }

    /// <summary>
    /// Work phone number of the dealer or OEM partner of this party; read only.
    /// </summary>
    [ObtaRelbaseColumnName("pty_dlr_work_phone")]
    [JsonDocumentation(
        "Work phone number of the dealer or OEM partner of this party; read only.",
        AvailableSince = "27.1"
      )]
    [JsonProperty("DealerWorkPhone")]
    [JsonPropertyName("DealerWorkPhone")]
    public string? DealerWorkPhone { get; set; }

    /// <summary>
    /// Name under which this party publishes applications in the app store; empty
    /// uses its name.
    /// </summary>
    [ObtaRelbaseColumnName("publisher_display_name")]
    [JsonDocumentation(
        "Name under which this party publishes applications in the app store; empty uses its name.",
        AvailableSince = "27.1"
      )]
    [JsonProperty("PublisherDisplayName")]
    [JsonPropertyName("PublisherDisplayName")]
    public string? PublisherDisplayName { get; set; }

    /// <summary>
    /// Logo of this party as publisher in the app store, in SVG format.
    /// </summary>
    [ObtaRelbaseColumnName("publisher_logo_svg_url")]
    [JsonDocumentation(
        "Logo of this party as publisher in the app store, in SVG format.",
        AvailableSince = "27.1"
      )]
    [JsonProperty("PublisherLogoSvgUrl")]
    [JsonPropertyName("PublisherLogoSvgUrl")]
    public string? PublisherLogoSvgUrl { get; set; }

    /// <summary>
    /// Whether Draritix verified this party as publisher in the app store.
    /// Written by Draritix only.
    /// </summary>
    [ObtaRelbaseColumnName("publisher_verified_flag")]
    [JsonDocumentation(
        "Whether Draritix verified this party as publisher in the app store. Written by Draritix only.",
        AvailableSince = "27.1"
      )]
    [JsonProperty("PublisherVerified")]
    [JsonPropertyName("PublisherVerified")]
    public bool PublisherVerified { get; set; }

    /// <summary>
    /// Whether this party may offer applications to other parties, as CUSTOMERS or
    /// PUBLIC. Written by Draritix only.
    /// </summary>
    [ObtaRelbaseColumnName("publisher_flag")]
    [JsonDocumentation(
        "Whether this party may offer applications to other parties, as CUSTOMERS or PUBLIC. Written by Draritix only.",
        AvailableSince = "27.1"
      )]
    [JsonProperty("Publisher")]
    [JsonPropertyName("Publisher")]
    public bool Publisher { get; set; }

    /// <summary>
    /// Whether a block of this party stops its applications for every other party.
    /// Written by Draritix only.
    /// </summary>
    [ObtaRelbaseColumnName("block_stops_applications_flag")]
    [JsonDocumentation(
        "Whether a block of this party stops its applications for every other party. Written by Draritix only.",
        AvailableSince = "27.1"
      )]
    [JsonProperty("BlockStopsApplications")]
    [JsonPropertyName("BlockStopsApplications")]
    public bool BlockStopsApplications { get; set; }

    /// <summary>
    /// Chamber of Commerce number of the current Exact Online division at first
    /// use of the app store; only a suggestion for linking the organisation, never
    /// its number.
    /// </summary>
    [ObtaRelbaseColumnName("coc_number_suggestion")]
    [JsonDocumentation(
        "Chamber of Commerce number of the current Exact Online division at first use of the app store; only a suggestion for linking the organisation, never its number.",
        Example = "12345678",
        AvailableSince = "27.1"
      )]
    [JsonProperty("CocNumberSuggestion")]
    [JsonPropertyName("CocNumberSuggestion")]
    public string? CocNumberSuggestion { get; set; }

    /// <summary>
    /// Whether stored in Draritix Estate.
    /// </summary>
    [ObtaRelbaseColumnName("maintained_by_draritix_flag")]
    [JsonDocumentation(
        "Whether the details of this party are maintained by Draritix in Draritix Estate rather than by the party itself.",
        AvailableSince = "24.0")]
    [JsonProperty("IsMaintainedByDraritixInBubs")]
    [JsonPropertyName("IsMaintainedByDraritixInBubs")]
    public bool IsMaintainedByDraritixInBubs { get; set; }

    /// <summary>
    /// Organisation's requirement of a mobile number.
    /// </summary>
    [JsonDocumentation(
        "Whether this party requires a mobile number to be entered for its persons.",
        AvailableSince = "24.0")]
    [JsonProperty("RequirePersonMobileNumber")]
    [JsonPropertyName("RequirePersonMobileNumber")]
    public bool RequirePersonMobileNumber { get; set; }

    /// <summary>
    /// Organisation's requirement of a work phone number.
    /// </summary>
    [JsonDocumentation(
        "Whether this party requires a work phone number to be entered for its persons.",
        AvailableSince = "24.0")]
    [JsonProperty("RequirePersonWorkPhoneNumber")]
    [JsonPropertyName("RequirePersonWorkPhoneNumber")]
    public bool RequirePersonWorkPhoneNumber { get; set; }

    /// <summary>
    /// Attaches this party's identity, address, contact, legal and bank details to the Data of the
    /// given exception, so a caught error carries the party it concerned. Revenue, approval, review
    /// dates, dealer and publisher fields are not attached.
    /// </summary>
    public void DecorateExceptionWithPartyModel(
        GlobalState    owner,
        ExecutionOptions executionOptions,
        Exception      ex
        )
    {
        // A missing exception is a caller error. It raises a system exception with its own code
        // rather than a NullReferenceException on ex.Data further down.
        if (ex == null)
        {
            // The code "itgenpml001" identifies this failure, so keep it unchanged when the
            // message text changes.
            throw new
                DraritixSystemException(
                    owner,
                    executionOptions,
                    "itgenpml001",
                    "Missing exception to decorate.");
        }

        if (this == null)
        {
            return;
        }

        // Keys share the "draritix-cloud-party-" prefix and are listed in alphabetical order of
        // their suffix. Keep both when adding a field, so entries from this method stay
        // recognisable and easy to find in the exception data.
        ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-cloud-party-address-line1", AddressLine1);
        ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-cloud-party-address-line2", AddressLine2);
        ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-cloud-party-address-line3", AddressLine3);
        ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-cloud-party-bic-code", BicCode);
        ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-cloud-party-bubs-lvr-id", BubsLvrId);
        ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-cloud-party-city", City);
        ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-cloud-party-coc-number", CocNumber);
        ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-cloud-party-code", Code);
        ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-cloud-party-country", Country);
        // The flag is a non-nullable bool, so this entry always holds true or false, never null.
        ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-cloud-party-temp-block", CustomerTemporarilyBlocked);
        // Dates are stored as fixed-width digit strings in the format yyyyMMddHHmmssfff: 4 + 2 + 2
        // + 2 + 2 + 2 + 3 = 17 digits. The ?. operator yields null when the date is absent, so no
        // placeholder text is added.
        ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-cloud-party-date-created", DateCreatedUtc?.ToString("yyyyMMddHHmmssfff"));
        ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-cloud-party-date-end-payment-holiday", DateEndPaymentHolidayUtc?.ToString("yyyyMMddHHmmssfff"));
        ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-cloud-party-date-login-end", DateLogInEndUtc?.ToString("yyyyMMddHHmmssfff"));
        // DateLogInStartUtc is not nullable, so it is always formatted. An unset value gives
        // DateTime's default, "00010101000000000".
        ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-cloud-party-date-login-start", DateLogInStartUtc.ToString("yyyyMMddHHmmssfff"));
        ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-cloud-party-date-modified", DateModifiedUtc?.ToString("yyyyMMddHHmmssfff"));
        ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-cloud-party-email-address", EmailAddress);
        ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-cloud-party-iban-number", IbanNumber);
        // Id is a nullable long and is passed as-is, so this entry may be null, for example for a
        // party not yet stored.
        ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-cloud-party-id", Id);
        ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-cloud-party-invoice-email", InvoiceEmailAddress);
        ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-cloud-party-language-code", LanguageCode);
        ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-cloud-party-legal-form", LegalForm);
        ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-cloud-party-license-coordinator-email", LicenseCoordinatorEmail);
        ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-cloud-party-license-coordinator-mobile", LicenseCoordinatorMobile);
        ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-cloud-party-license-coordinator-name", LicenseCoordinatorName);
        ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-cloud-party-license-coordinator-phone", LicenseCoordinatorPhone);
        ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-cloud-party-main-industry-code", MainIndustryCode);
        ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-cloud-party-name", Name);
        ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-cloud-party-postal-code", PostalCode);
        ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-cloud-party-remarks-review", RemarksReview);
        ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-cloud-party-signatory-email", SignatoryEmail);
        ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-cloud-party-signatory-mobile", SignatoryMobile);
        ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-cloud-party-signatory-name", SignatoryName);
        ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-cloud-party-signatory-phone", SignatoryPhone);
        // Uid is a non-nullable Guid. An unset one is passed as Guid.Empty rather than null.
        ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-cloud-party-uid", Uid);
        ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-cloud-party-vat-number", VatNumber);
        ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-cloud-party-website-url", WebsiteUrl);
        ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-cloud-party-work-phone", WorkPhone);
    }

    /// <summary>
    /// Get-only, so serialisation writes it but deserialisation cannot overwrite it. It always
    /// reports this class's full type name, whatever the incoming JSON held.
    /// </summary>
    [JsonDocumentation(
        "Full name of the .NET type of this object, Draritix.Cloud.Shared.Models.PartyModel, which tells a reader what shape the JSON has.",
        Example         = "Draritix.Cloud.Shared.Models.PartyModel",
        AvailableSince  = "24.0")]
    [JsonProperty("MetadataType")]
    [JsonPropertyName("MetadataType")]
    public string MetadataType { get; } = typeof(PartyModel).FullName;

    /// <summary>
    /// Set when the object is constructed, not read from the database. It has a setter, so
    /// deserialisation replaces it with the value from the JSON when that value is present.
    /// </summary>
    [JsonDocumentation(
        "Moment (UTC) this object was instantiated, not a persisted database value.",
        AvailableSince  = "22.0")]
    [JsonProperty("DateInstantiatedUtc")]
    [JsonPropertyName("DateInstantiatedUtc")]
    public DateTime DateInstantiatedUtc { get; set; }
        = DateTime.UtcNow;

    /// <summary>
    /// Fixed Id value held as a compile-time constant. Compare it against Id, which is nullable, so
    /// a party without an Id never matches.
    /// </summary>
    public const Int64 DraritixPartyId = 7;

    /// <summary>
    /// A single dash fills a required Chamber of Commerce field without a real number. It differs
    /// from both null and an empty string, so a check for "no value" must test all three.
    /// </summary>
    public const String UnspecifiedCocNumber             = "-";

    /// <summary>
    /// Dash placeholder for a first address line that is deliberately left unspecified; it is
    /// distinct from null and empty.
    /// </summary>
    public const String UnspecifiedValueAddressLine1     = "-";

    /// <summary>
    /// Dash placeholder for an unspecified city; it is distinct from null and empty.
    /// </summary>
    public const String UnspecifiedValueCity             = "-";

    /// <summary>
    /// Dash placeholder for an unspecified legal form; it is distinct from null and empty.
    /// </summary>
    public const String UnspecifiedValueLegalForm        = "-";

    /// <summary>
    /// Dash placeholder for an unspecified BIC; it is distinct from null and empty.
    /// </summary>
    public const String UnspecifiedValueBicCode          = "-";

    /// <summary>
    /// Dash placeholder for an unspecified VAT number; it is distinct from null and empty.
    /// </summary>
    public const String UnspecifiedValueVatNumber        = "-";

    /// <summary>
    /// Dash placeholder for an unspecified website. WebsiteUrl is documented with format "uri", and
    /// a dash is not a valid URI, so consumers that parse it must test for this value first.
    /// </summary>
    public const String UnspecifiedValueWebsiteUrl       = "-";

    /// <summary>
    /// Dash placeholder for an unspecified work phone; it is distinct from null and empty.
    /// </summary>
    public const String UnspecifiedValueWorkPhone        = "-";

    /// <summary>
    /// Dash placeholder for an unspecified IBAN; it is distinct from null and empty.
    /// </summary>
    public const String UnspecifiedValueIbanNumber       = "-";
}
