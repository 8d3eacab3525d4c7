using Draritix.Basics;
using System;
using System.Linq;
using System.Text;

using System.Text.Encodings.Web;
using System.ComponentModel.DataAnnotations;
using System.Text.Json.Serialization;
using Newtonsoft.Json;

namespace Draritix.Cloud.Shared.Models
{
    /// <summary>
    /// Model for an invoice in the billing system.
    /// </summary>
    [JsonDocumentation(
        "An invoice raised for a party: its amounts, currency, payment and dunning status, and the reminder emails sent for it.",
        Title = "Invoice"
        , AvailableSince = "20.0"
        )]
    public class InvoiceModel
    {
        /// <summary>
        /// Identifier of this invoice.
        /// </summary>
        [JsonDocumentation("Identifier of this invoice."
            , AvailableSince = "20.0"
            )]
        [Draritix.Data.ObtaRelbaseColumnName("id")]
        [JsonPropertyName("Id")]
        [Newtonsoft.Json.JsonProperty("Id")]
        public long? Id { get; set; }

        /// <summary>
        /// Unique identifier of this invoice.
        /// </summary>
        [JsonDocumentation("Unique identifier of this invoice."
            , Example = "3f2504e0-4f89-11d3-9a0c-0305e82c3301"
            , AvailableSince = "20.0"
            )]
        [Draritix.Data.ObtaRelbaseColumnName("uid")]
        [JsonPropertyName("Uid")]
        [Newtonsoft.Json.JsonProperty("Uid")]
        public Guid? Uid { get; set; }

        /// <summary>
        /// Identifier of the party (organisation) this invoice was raised for.
        /// </summary>
        [JsonDocumentation("Identifier of the party (organisation) this invoice was raised for."
            , AvailableSince = "20.0"
            )]
        [Draritix.Data.ObtaRelbaseColumnName("pty_id")]
        [JsonPropertyName("PartyId")]
        [Newtonsoft.Json.JsonProperty("PartyId")]
        public long PartyId { get; set; }

        /// <summary>
        /// Name of the party (organisation) this invoice was raised for.
        /// </summary>
        [JsonDocumentation("Name of the party (organisation) this invoice was raised for."
            , AvailableSince = "20.0"
            )]
        [Draritix.Data.ObtaRelbaseColumnName("pty_name")]
        [JsonPropertyName("PartyName")]
        [Newtonsoft.Json.JsonProperty("PartyName")]
        public string PartyName { get; set; }

        /// <summary>
        /// Email address of the party this invoice was raised for.
        /// </summary>
        [JsonDocumentation("Email address of the party this invoice was raised for."
            , AvailableSince = "20.0"
            )]
        [Draritix.Data.ObtaRelbaseColumnName("pty_email_address")]
        [JsonPropertyName("PartyEmailAddress")]
        [Newtonsoft.Json.JsonProperty("PartyEmailAddress")]
        public string PartyEmailAddress { get; set; }

        /// <summary>
        /// City of the party this invoice was raised for.
        /// </summary>
        [JsonDocumentation("City of the party this invoice was raised for."
            , AvailableSince = "22.0"
            )]
        [Draritix.Data.ObtaRelbaseColumnName("pty_city")]
        [JsonPropertyName("PartyCity")]
        [Newtonsoft.Json.JsonProperty("PartyCity")]
        public string PartyCity { get; set; }

        /// <summary>
        /// Country of the party this invoice was raised for.
        /// </summary>
        [JsonDocumentation("Country of the party this invoice was raised for."
            , AvailableSince = "22.0"
            )]
        [Draritix.Data.ObtaRelbaseColumnName("pty_country")]
        [JsonPropertyName("PartyCountry")]
        [Newtonsoft.Json.JsonProperty("PartyCountry")]
        public string PartyCountry { get; set; }

        /// <summary>
        /// First line of the address of the party this invoice was raised for.
        /// </summary>
        [JsonDocumentation("First line of the address of the party this invoice was raised for."
            , AvailableSince = "22.0"
            )]
        [Draritix.Data.ObtaRelbaseColumnName("pty_address_line_1")]
        [JsonPropertyName("PartyAddressLine1")]
        [Newtonsoft.Json.JsonProperty("PartyAddressLine1")]
        public string PartyAddressLine1 { get; set; }

        /// <summary>
        /// Work phone number of the party this invoice was raised for.
        /// </summary>
        [JsonDocumentation("Work phone number of the party this invoice was raised for."
            , AvailableSince = "22.0"
            )]
        [Draritix.Data.ObtaRelbaseColumnName("pty_work_phone")]
        [JsonPropertyName("PartyWorkPhone")]
        [Newtonsoft.Json.JsonProperty("PartyWorkPhone")]
        public string PartyWorkPhone { get; set; }

        /// <summary>
        /// Postal code of the party this invoice was raised for.
        /// </summary>
        [JsonDocumentation("Postal code of the party this invoice was raised for."
            , AvailableSince = "22.0"
            )]
        [Draritix.Data.ObtaRelbaseColumnName("pty_postal_code")]
        [JsonPropertyName("PartyPostalCode")]
        [Newtonsoft.Json.JsonProperty("PartyPostalCode")]
        public string PartyPostalCode { get; set; }

        /// <summary>
        /// Number of this invoice.
        /// </summary>
        [JsonDocumentation("Number of this invoice."
            , AvailableSince = "20.0"
            )]
        [Draritix.Data.ObtaRelbaseColumnName("eol_invoice_number")]
        [JsonPropertyName("InvoiceNumber")]
        [Newtonsoft.Json.JsonProperty("InvoiceNumber")]
        public long InvoiceNumber { get; set; }

        /// <summary>
        /// Total amount of this invoice, in the domestic currency.
        /// </summary>
        [JsonDocumentation("Total amount of this invoice, in the domestic currency."
            , AvailableSince = "20.0"
            )]
        [Draritix.Data.ObtaRelbaseColumnName("eol_amount_dc")]
        [JsonPropertyName("Amount")]
        [Newtonsoft.Json.JsonProperty("Amount")]
        public decimal Amount { get; set; }

        /// <summary>
        /// Total amount of this invoice, in the currency named by <c>CurrencyCode</c>.
        /// </summary>
        [JsonDocumentation("Total amount of this invoice, in the currency named by `CurrencyCode`."
            , AvailableSince = "22.0"
            )]
        [Draritix.Data.ObtaRelbaseColumnName("eol_amount_fc")]
        [JsonPropertyName("AmountForeignCurrency")]
        [Newtonsoft.Json.JsonProperty("AmountForeignCurrency")]
        public decimal AmountForeignCurrency { get; set; }

        /// <summary>
        /// Currency of <c>AmountForeignCurrency</c> and <c>AmountOutstandingForeignCurrency</c>.
        /// </summary>
        [JsonDocumentation("Currency of `AmountForeignCurrency` and `AmountOutstandingForeignCurrency`."
            , Example = "EUR"
            , AvailableSince = "22.0"
            )]
        [Draritix.Data.ObtaRelbaseColumnName("eol_currency")]
        [JsonPropertyName("CurrencyCode")]
        [Newtonsoft.Json.JsonProperty("CurrencyCode")]
        public string CurrencyCode { get; set; }

        /// <summary>
        /// Amount of this invoice still outstanding, in the domestic currency.
        /// </summary>
        [JsonDocumentation("Amount of this invoice still outstanding, in the domestic currency."
            , AvailableSince = "22.0"
            )]
        [Draritix.Data.ObtaRelbaseColumnName("eol_outstanding_amount_dc")]
        [JsonPropertyName("AmountOutstanding")]
        [Newtonsoft.Json.JsonProperty("AmountOutstanding")]
        public decimal AmountOutstanding { get; set; }

        /// <summary>
        /// Amount of this invoice still outstanding, in the currency named by <c>CurrencyCode</c>.
        /// </summary>
        [JsonDocumentation("Amount of this invoice still outstanding, in the currency named by `CurrencyCode`."
            , AvailableSince = "22.0"
            )]
        [Draritix.Data.ObtaRelbaseColumnName("eol_outstanding_amount_fc")]
        [JsonPropertyName("AmountOutstandingForeignCurrency")]
        [Newtonsoft.Json.JsonProperty("AmountOutstandingForeignCurrency")]
        public decimal AmountOutstandingForeignCurrency { get; set; }

        /// <summary>
        /// Moment (UTC) this invoice was issued.
        /// </summary>
        [JsonDocumentation("Moment (UTC) this invoice was issued."
            , AvailableSince = "22.0"
            )]
        [Draritix.Data.ObtaRelbaseColumnName("eol_invoice_date")]
        [JsonPropertyName("InvoiceDateUtc")]
        [Newtonsoft.Json.JsonProperty("InvoiceDateUtc")]
        public DateTime InvoiceDateUtc { get; set; }

        /// <summary>
        /// Moment (UTC) this invoice is due for payment.
        /// </summary>
        [JsonDocumentation("Moment (UTC) this invoice is due for payment."
            , AvailableSince = "22.0"
            )]
        [Draritix.Data.ObtaRelbaseColumnName("eol_due_date")]
        [JsonPropertyName("DueDateUtc")]
        [Newtonsoft.Json.JsonProperty("DueDateUtc")]
        public DateTime DueDateUtc { get; set; }

        /// <summary>
        /// Description of this invoice.
        /// </summary>
        [JsonDocumentation("Description of this invoice."
            , AvailableSince = "20.0"
            )]
        [Draritix.Data.ObtaRelbaseColumnName("eol_description")]
        [JsonPropertyName("Description")]
        [Newtonsoft.Json.JsonProperty("Description")]
        public string Description { get; set; }

        /// <summary>
        /// Payment reference of this invoice, to be quoted when paying.
        /// </summary>
        [JsonDocumentation("Payment reference of this invoice, to be quoted when paying."
            , AvailableSince = "20.0"
            )]
        [Draritix.Data.ObtaRelbaseColumnName("eol_payment_reference")]
        [JsonPropertyName("PaymentReference")]
        [Newtonsoft.Json.JsonProperty("PaymentReference")]
        public string PaymentReference { get; set; }

        /// <summary>
        /// Customer's own reference for this invoice.
        /// </summary>
        [JsonDocumentation("Customer's own reference for this invoice."
            , AvailableSince = "20.0"
            )]
        [Draritix.Data.ObtaRelbaseColumnName("eol_your_reference")]
        [JsonPropertyName("YourReference")]
        [Newtonsoft.Json.JsonProperty("YourReference")]
        public string YourReference { get; set; }

        /// <summary>
        /// Code of the payment status of this invoice.
        /// </summary>
        [JsonDocumentation("Code of the payment status of this invoice."
            , AvailableSince = "20.0"
            )]
        [Draritix.Data.ObtaRelbaseColumnName("eol_payment_status_code")]
        [JsonPropertyName("PaymentStatusCode")]
        [Newtonsoft.Json.JsonProperty("PaymentStatusCode")]
        public int PaymentStatusCode { get; set; }

        /// <summary>
        /// Text of the payment status of this invoice.
        /// </summary>
        [JsonDocumentation("Text of the payment status of this invoice."
            , AvailableSince = "20.0"
            )]
        [Draritix.Data.ObtaRelbaseColumnName("eol_payment_status_text")]
        [JsonPropertyName("PaymentStatusText")]
        [Newtonsoft.Json.JsonProperty("PaymentStatusText")]
        public string PaymentStatusText { get; set; }

        /// <summary>
        /// Moment (UTC) this invoice was last seen still open (unpaid).
        /// </summary>
        [JsonDocumentation("Moment (UTC) this invoice was last seen still open (unpaid)."
            , AvailableSince = "22.0"
            )]
        [Draritix.Data.ObtaRelbaseColumnName("eol_last_seen_open_date")]
        [JsonPropertyName("LastSeenOpenUtc")]
        [Newtonsoft.Json.JsonProperty("LastSeenOpenUtc")]
        public DateTime? LastSeenOpenUtc { get; set; }

        /// <summary>
        /// System name of the payment provider last used to try to pay this invoice online.
        /// </summary>
        [JsonDocumentation("System name of the payment provider last used to try to pay this invoice online."
            , AvailableSince = "22.0"
            )]
        [Draritix.Data.ObtaRelbaseColumnName("pay_last_provider")]
        [JsonPropertyName("OnlinePaymentLastProvider")]
        [Newtonsoft.Json.JsonProperty("OnlinePaymentLastProvider")]
        public string OnlinePaymentLastProvider { get; set; }

        /// <summary>
        /// Status code of the last online payment attempt for this invoice.
        /// </summary>
        [JsonDocumentation("Status code of the last online payment attempt for this invoice."
            , AvailableSince = "22.0"
            )]
        [Draritix.Data.ObtaRelbaseColumnName("pay_last_status_code")]
        [JsonPropertyName("OnlinePaymentLastStatusCode")]
        [Newtonsoft.Json.JsonProperty("OnlinePaymentLastStatusCode")]
        public string OnlinePaymentLastStatusCode { get; set; }

        /// <summary>
        /// Moment (UTC) of the last online payment attempt for this invoice.
        /// </summary>
        [JsonDocumentation("Moment (UTC) of the last online payment attempt for this invoice."
            , AvailableSince = "22.0"
            )]
        [Draritix.Data.ObtaRelbaseColumnName("pay_last_date_utc")]
        [JsonPropertyName("OnlinePaymentLastDateUtc")]
        [Newtonsoft.Json.JsonProperty("OnlinePaymentLastDateUtc")]
        public DateTime? OnlinePaymentLastDateUtc { get; set; }

        /// <summary>
        /// Moment (UTC) the last online payment attempt for this invoice completed.
        /// </summary>
        [JsonDocumentation("Moment (UTC) the last online payment attempt for this invoice completed."
            , AvailableSince = "22.0"
            )]
        [Draritix.Data.ObtaRelbaseColumnName("pay_last_completed_utc")]
        [JsonPropertyName("OnlinePaymentLastCompletedUtc")]
        [Newtonsoft.Json.JsonProperty("OnlinePaymentLastCompletedUtc")]
        public DateTime? OnlinePaymentLastCompletedUtc { get; set; }

        /// <summary>
        /// Number of dunning reminders sent for this invoice.
        /// </summary>
        [JsonDocumentation("Number of dunning reminders sent for this invoice."
            , AvailableSince = "20.0"
            )]
        [Draritix.Data.ObtaRelbaseColumnName("eol_dunning_level")]
        [JsonPropertyName("DunningLevel")]
        [Newtonsoft.Json.JsonProperty("DunningLevel")]
        public int DunningLevel { get; set; }

        /// <summary>
        /// Number of days this invoice is overdue.
        /// </summary>
        [JsonDocumentation("Number of days this invoice is overdue."
            , AvailableSince = "20.0"
            )]
        [Draritix.Data.ObtaRelbaseColumnName("payment_late_days")]
        [JsonPropertyName("PaymentLateDays")]
        [Newtonsoft.Json.JsonProperty("PaymentLateDays")]
        public int? PaymentLateDays { get; set; }

        /// <summary>
        /// Whether a PDF file is available for this invoice.
        /// </summary>
        [JsonDocumentation("Whether a PDF file is available for this invoice."
            , AvailableSince = "25.0"
            )]
        [Draritix.Data.ObtaRelbaseColumnName("has_eol_file_pdf")]
        [JsonPropertyName("HasPdfFile")]
        [Newtonsoft.Json.JsonProperty("HasPdfFile")]
        public bool HasPdfFile { get; set; }

        /// <summary>
        /// Whether an XML file is available for this invoice.
        /// </summary>
        [JsonDocumentation("Whether an XML file is available for this invoice."
            , AvailableSince = "25.0"
            )]
        [Draritix.Data.ObtaRelbaseColumnName("has_eol_file_xml")]
        [JsonPropertyName("HasXmlFile")]
        [Newtonsoft.Json.JsonProperty("HasXmlFile")]
        public bool HasXmlFile { get; set; }

        /// <summary>
        /// Whether this invoice has been paid in full.
        /// </summary>
        [JsonDocumentation("Whether this invoice has been paid in full."
            , AvailableSince = "20.0"
            )]
        [Draritix.Data.ObtaRelbaseColumnName("is_paid")]
        [JsonPropertyName("IsPaid")]
        [Newtonsoft.Json.JsonProperty("IsPaid")]
        public bool IsPaid { get; set; }

        /// <summary>
        /// Whether this invoice is still open (not fully paid).
        /// </summary>
        [JsonDocumentation("Whether this invoice is still open (not fully paid)."
            , AvailableSince = "20.0"
            )]
        [Draritix.Data.ObtaRelbaseColumnName("is_open")]
        [JsonPropertyName("IsOpen")]
        [Newtonsoft.Json.JsonProperty("IsOpen")]
        public bool IsOpen { get; set; }

        /// <summary>
        /// Whether this invoice is overdue.
        /// </summary>
        [JsonDocumentation("Whether this invoice is overdue."
            , AvailableSince = "20.0"
            )]
        [Draritix.Data.ObtaRelbaseColumnName("is_overdue")]
        [JsonPropertyName("IsOverdue")]
        [Newtonsoft.Json.JsonProperty("IsOverdue")]
        public bool IsOverdue { get; set; }

        /// <summary>
        /// Email address this invoice was sent to.
        /// </summary>
        [JsonDocumentation("Email address this invoice was sent to."
            , AvailableSince = "22.0"
            )]
        [Draritix.Data.ObtaRelbaseColumnName("email_invoice_address")]
        [JsonPropertyName("EmailInvoiceAddress")]
        [Newtonsoft.Json.JsonProperty("EmailInvoiceAddress")]
        public string EmailInvoiceAddress { get; set; }

        /// <summary>
        /// Moment (UTC) this invoice was sent by email.
        /// </summary>
        [JsonDocumentation("Moment (UTC) this invoice was sent by email."
            , AvailableSince = "22.0"
            )]
        [Draritix.Data.ObtaRelbaseColumnName("email_invoice_sent_date_utc")]
        [JsonPropertyName("EmailInvoiceSentDateUtc")]
        [Newtonsoft.Json.JsonProperty("EmailInvoiceSentDateUtc")]
        public DateTime? EmailInvoiceSentDateUtc { get; set; }

        /// <summary>
        /// Email address the first reminder for this invoice was sent to.
        /// </summary>
        [JsonDocumentation("Email address the first reminder for this invoice was sent to."
            , AvailableSince = "22.0"
            )]
        [Draritix.Data.ObtaRelbaseColumnName("email_reminder1_address")]
        [JsonPropertyName("EmailReminder1Address")]
        [Newtonsoft.Json.JsonProperty("EmailReminder1Address")]
        public string EmailReminder1Address { get; set; }

        /// <summary>
        /// Moment (UTC) the first reminder for this invoice was sent by email.
        /// </summary>
        [JsonDocumentation("Moment (UTC) the first reminder for this invoice was sent by email."
            , AvailableSince = "22.0"
            )]
        [Draritix.Data.ObtaRelbaseColumnName("email_reminder1_sent_date_utc")]
        [JsonPropertyName("EmailReminder1SentDateUtc")]
        [Newtonsoft.Json.JsonProperty("EmailReminder1SentDateUtc")]
        public DateTime? EmailReminder1SentDateUtc { get; set; }

        /// <summary>
        /// Email address the second reminder for this invoice was sent to.
        /// </summary>
        [JsonDocumentation("Email address the second reminder for this invoice was sent to."
            , AvailableSince = "22.0"
            )]
        [Draritix.Data.ObtaRelbaseColumnName("email_reminder2_address")]
        [JsonPropertyName("EmailReminder2Address")]
        [Newtonsoft.Json.JsonProperty("EmailReminder2Address")]
        public string EmailReminder2Address { get; set; }

        /// <summary>
        /// Moment (UTC) the second reminder for this invoice was sent by email.
        /// </summary>
        [JsonDocumentation("Moment (UTC) the second reminder for this invoice was sent by email."
            , AvailableSince = "22.0"
            )]
        [Draritix.Data.ObtaRelbaseColumnName("email_reminder2_sent_date_utc")]
        [JsonPropertyName("EmailReminder2SentDateUtc")]
        [Newtonsoft.Json.JsonProperty("EmailReminder2SentDateUtc")]
        public DateTime? EmailReminder2SentDateUtc { get; set; }

        /// <summary>
        /// Email address the third reminder for this invoice was sent to.
        /// </summary>
        [JsonDocumentation("Email address the third reminder for this invoice was sent to."
            , AvailableSince = "22.0"
            )]
        [Draritix.Data.ObtaRelbaseColumnName("email_reminder3_address")]
        [JsonPropertyName("EmailReminder3Address")]
        [Newtonsoft.Json.JsonProperty("EmailReminder3Address")]
        public string EmailReminder3Address { get; set; }

        /// <summary>
        /// Moment (UTC) the third reminder for this invoice was sent by email.
        /// </summary>
        [JsonDocumentation("Moment (UTC) the third reminder for this invoice was sent by email."
            , AvailableSince = "22.0"
            )]
        [Draritix.Data.ObtaRelbaseColumnName("email_reminder3_sent_date_utc")]
        [JsonPropertyName("EmailReminder3SentDateUtc")]
        [Newtonsoft.Json.JsonProperty("EmailReminder3SentDateUtc")]
        public DateTime? EmailReminder3SentDateUtc { get; set; }

        /// <summary>
        /// Display label combining the invoice number, description, party name, amount and currency. Not part of the JSON contract; kept for the application's own use.
        /// </summary>
        [JsonDocumentation("Display label combining the invoice number, description, party name, amount and currency. Not part of the JSON contract; kept for the application's own use."
            , AvailableSince = "22.0"
            )]
        [Newtonsoft.Json.JsonIgnore]
        [System.Text.Json.Serialization.JsonIgnore]
        public string Label
        {
            // The label is rebuilt on every read and nothing is cached, so it always reflects the
            // current property values. Both serializers ignore it, so it never appears in JSON and
            // is never read back from it.
            get
            {
                // The 128 characters are only a starting capacity. The builder grows as needed, so
                // long descriptions or party names are never cut off.
                var sb = new System.Text.StringBuilder(128);
                // The invoice number comes first, so labels for the same party sort and scan by
                // number. A zero number, for example on a model not yet loaded, still shows as "0"
                // rather than being left out.
                sb.Append(InvoiceNumber);
                sb.Append(' ');
                // A null description appends nothing. The space before it and the ": " after it
                // are still written, so with no description the label starts like "1001 : Acme".
                sb.Append(Description);
                sb.Append(": ");
                // A null party name also appends nothing, which leaves the separators side by
                // side, as in "1001 Licence:  - 250.00 (EUR)".
                sb.Append(PartyName);
                sb.Append(" - ");
                // This is the Amount property, formatted with the current culture. The decimal
                // separator therefore follows the thread culture, for example "250.00" or
                // "250,00", and the label should not be parsed back into a number. A decimal keeps
                // its scale, so 250.00m prints as "250.00" and 250m prints as "250".
                sb.Append(Amount);
                sb.Append(" (");
                // A null or empty currency code leaves empty brackets "()". The surrounding
                // punctuation is always written, so the label keeps the same shape.
                sb.Append(CurrencyCode);
                sb.Append(")");

                // Worked example: InvoiceNumber 1001, Description "Licence", PartyName "Acme",
                // Amount 250.00 and CurrencyCode "EUR" give "1001 Licence: Acme - 250.00 (EUR)".
                // Changing the separators changes every label shown to users, but it does not
                // affect the JSON contract.
                return sb.ToString();
            }
        }

        /// <summary>
        /// Full name of the .NET type of this object (<c>Draritix.Cloud.Shared.Models.InvoiceModel</c>), which tells a reader what shape the JSON has.
        /// </summary>
        [JsonDocumentation("Full name of the .NET type of this object, Draritix.Cloud.Shared.Models.InvoiceModel, which tells a reader what shape the JSON has."
            , Example = "Draritix.Cloud.Shared.Models.InvoiceModel"
            , AvailableSince = "24.0"
            )]
        [JsonPropertyName("MetadataType")]
        [Newtonsoft.Json.JsonProperty("MetadataType")]
        public string MetadataType { get; } = typeof(InvoiceModel).FullName;
    }
}
