using System.Collections.Generic;
using System.Text.Json.Serialization;

using Newtonsoft.Json;

namespace Draritix.Data.Providers.Simplicate.Organization;

/// <summary>
/// Organization business entity data.
/// </summary>
public class Data
{
	/// <summary>
	/// The name.
	/// </summary>
	[JsonProperty(PropertyName = "name")]
	[JsonPropertyName("name")]
	public string Name { get; set; }

	/// <summary>
	/// The registration number.
	/// </summary>
	[JsonProperty(PropertyName = "coc_code")]
	[JsonPropertyName("coc_code")]
	public string CoCNumber { get; set; }

	/// <summary>
	/// The VAT number.
	/// </summary>
	[JsonProperty(PropertyName = "vat_number")]
	[JsonPropertyName("vat_number")]
	public string VatNumber { get; set; }

	/// <summary>
	/// The email address.
	/// </summary>
	[JsonProperty(PropertyName = "email")]
	[JsonPropertyName("email")]
	public string EmailAddress { get; set; }

	/// <summary>
	/// The phone number.
	/// </summary>
	[JsonProperty(PropertyName = "phone")]
	[JsonPropertyName("phone")]
	public string Phone { get; set; }

	/// <summary>
	/// The url.
	/// </summary>
	[JsonProperty(PropertyName = "url")]
	[JsonPropertyName("url")]
	public string Url { get; set; }

	/// <summary>
	/// The note.
	/// </summary>
	[JsonProperty(PropertyName = "note")]
	[JsonPropertyName("note")]
	public string Note { get; set; }

	/// <summary>
	/// The LinkedIn profile url.
	/// </summary>
	[JsonProperty(PropertyName = "linkedin_url")]
	[JsonPropertyName("linkedin_url")]
	public string LinkedInUrl { get; set; }

	/// <summary>
	/// Whether the organization has a different postal address.
	/// </summary>
	[JsonProperty(PropertyName = "has_different_postal_address")]
	[JsonPropertyName("has_different_postal_address")]
	public bool HasDifferentPostalAddress { get; set; }

	/// <summary>
	/// Whether invoices are collected automatically.
	/// </summary>
	[JsonProperty(PropertyName = "allow_autocollect")]
	[JsonPropertyName("allow_autocollect")]
	public string AllowAutocollect { get; set; }

	/// <summary>
	/// The bank account.
	/// </summary>
	[JsonProperty(PropertyName = "bank_account")]
	[JsonPropertyName("bank_account")]
	public string BankAccount { get; set; }

	/// <summary>
	/// The id which is also the primary key.
	/// </summary>
	[JsonProperty(PropertyName = "id")]
	[JsonPropertyName("id")]
	public string Id { get; set; }

	/// <summary>
	/// The visiting address.
	/// </summary>
	[JsonProperty(PropertyName = "visiting_address")]
	[JsonPropertyName("visiting_address")]
	public VisitingAddress VisitingAddress { get; set; }

	/// <summary>
	/// The relation type.
	/// </summary>
	[JsonProperty(PropertyName = "relation_type")]
	[JsonPropertyName("relation_type")]
	public RelationType RelationType { get; set; }

	/// <summary>
	/// The debtor.
	/// </summary>
	[JsonProperty(PropertyName = "debtor")]
	[JsonPropertyName("debtor")]
	public Debtor Debtor { get; set; }

	/// <summary>
	/// The custom fields.
	/// </summary>
	[JsonProperty(PropertyName = "custom_fields")]
	[JsonPropertyName("custom_fields")]
	public List<CustomField> CustomFields { get; set; }

	/// <summary>
	/// Creation timestamp.
	/// </summary>
	[JsonProperty(PropertyName = "created")]
	[JsonPropertyName("created")]
	public string CreatedTimestamp { get; set; }

	/// <summary>
	/// Modification timestamp.
	/// </summary>
	[JsonProperty(PropertyName = "modified")]
	[JsonPropertyName("modified")]
	public string ModifiedTimestamp { get; set; }

	/// <summary>
	/// Creation date and time.
	/// </summary>
	[JsonProperty(PropertyName = "created_at")]
	[JsonPropertyName("created_at")]
	public string CreatedAt { get; set; }

	/// <summary>
	/// Update date and time.
	/// </summary>
	[JsonProperty(PropertyName = "updated_at")]
	[JsonPropertyName("updated_at")]
	public string UpdatedAt { get; set; }

	/// <summary>
	/// Simplicate URL to view the organization.
	/// </summary>
	[JsonProperty(PropertyName = "simplicate_url")]
	[JsonPropertyName("simplicate_url")]
	public string SimplicateUrl { get; set; }

	/// <summary>
	/// Email address for inbound timeline.
	/// </summary>
	[JsonProperty(PropertyName = "timeline_email_address")]
	[JsonPropertyName("timeline_email_address")]
	public string TimelineEmailAddress { get; set; }

	/// <summary>
	/// Whether the organization is active.
	/// </summary>
	[JsonProperty(PropertyName = "is_active")]
	[JsonPropertyName("is_active")]
	public bool IsActive { get; set; }
}

/// <summary>
/// Debtor data.
/// </summary>
public class Debtor
{
	/// <summary>
	/// The two attributes must name the same key. If one is changed alone, that reader quietly
	/// leaves the property at its default.
	/// </summary>
	[JsonProperty(PropertyName = "provision_method")]
	[JsonPropertyName("provision_method")]
	public string ProvisionMethod { get; set; }

	/// <summary>
	/// The send-to flags are separate booleans, so several can be true at once. Nothing here makes
	/// them exclusive.
	/// </summary>
	[JsonProperty(PropertyName = "send_invoice_email_to_contact")]
	[JsonPropertyName("send_invoice_email_to_contact")]
	public bool SendInvoiceEmailToContact { get; set; }

	[JsonProperty(PropertyName = "send_invoice_email_to_project_contact")]
	[JsonPropertyName("send_invoice_email_to_project_contact")]
	public bool SendInvoiceEmailToProjectContact { get; set; }

	/// <summary>
	/// This flag and the address in send_email_email are read independently. The address may be
	/// filled while the flag is false, or the reverse.
	/// </summary>
	[JsonProperty(PropertyName = "send_invoice_email_to_fixed_email")]
	[JsonPropertyName("send_invoice_email_to_fixed_email")]
	public bool SendInvoiceEmailToFixedEmail { get; set; }

	[JsonProperty(PropertyName = "send_email_email")]
	[JsonPropertyName("send_email_email")]
	public string SendEmailEmail { get; set; }

	[JsonProperty(PropertyName = "send_invoice_email_to_cc")]
	[JsonPropertyName("send_invoice_email_to_cc")]
	public bool SendInvoiceEmailToCc { get; set; }

	[JsonProperty(PropertyName = "attention_to")]
	[JsonPropertyName("attention_to")]
	public string AttentionTo { get; set; }

	/// <summary>
	/// Read as a separate string next to attention_to. Nothing here links the two values.
	/// </summary>
	[JsonProperty(PropertyName = "attention_to_fixed")]
	[JsonPropertyName("attention_to_fixed")]
	public string AttentionToFixed { get; set; }

	/// <summary>
	/// Typed as bool here, while the organization's allow_autocollect is read as a string.
	/// System.Text.Json rejects a JSON boolean for a string property and a quoted value for a bool,
	/// so each type must match what the service sends.
	/// </summary>
	[JsonProperty(PropertyName = "autocollect")]
	[JsonPropertyName("autocollect")]
	public bool IsAutoCollect { get; set; }

	[JsonProperty(PropertyName = "send_email_type")]
	[JsonPropertyName("send_email_type")]
	public string SendEmailType { get; set; }

	/// <summary>
	/// Like the other flags, this reads as false when the member is absent. A JSON null throws in
	/// both readers because the type is not nullable.
	/// </summary>
	[JsonProperty(PropertyName = "autosend_subscription_invoice")]
	[JsonPropertyName("autosend_subscription_invoice")]
	public bool AutosendSubscriptionInvoice { get; set; }

	/// <summary>
	/// Kept as a string. If the service sends a number, System.Text.Json throws unless number
	/// handling is enabled, while Newtonsoft converts it.
	/// </summary>
	[JsonProperty(PropertyName = "invoicetemplate_id")]
	[JsonPropertyName("invoicetemplate_id")]
	public string InvoiceTemplateId { get; set; }

	/// <summary>
	/// Null when the reply has no payment_term member.
	/// </summary>
	[JsonProperty(PropertyName = "payment_term")]
	[JsonPropertyName("payment_term")]
	public PaymentTerm PaymentTerm { get; set; }
}

/// <summary>
/// Option.
/// </summary>
public class Option
{
	/// <summary>
	/// Label.
	/// </summary>
	[JsonProperty(PropertyName = "label")]
	[JsonPropertyName("label")]
	public string Label { get; set; }

	/// <summary>
	/// Value.
	/// </summary>
	[JsonProperty(PropertyName = "value")]
	[JsonPropertyName("value")]
	public string Value { get; set; }
}
