/*
 * Holds a debtor's invoicing settings as they are read from or written to JSON. Each property
 * carries both a System.Text.Json and a Newtonsoft.Json name attribute with the same snake_case
 * key, so either serializer maps the same payload. The nested payment term binds into PaymentTerm,
 * and every other property is a plain string or boolean. The booleans are non-nullable, so a
 * missing key leaves them false, while a JSON null fails deserialization in both libraries.
 */
using System.Text.Json;
using System.Text.Json.Serialization;
using Newtonsoft.Json;
namespace Draritix.Data.Providers.Simplicate.Organization
{
    public class Debtor
    {
        /// <summary>
        /// Nested object that stays null when the key is absent, so callers must check it before
        /// reading its Days or Name.
        /// </summary>
        [System.Text.Json.Serialization.JsonPropertyName("payment_term")]
        [Newtonsoft.Json.JsonProperty(PropertyName = "payment_term")]
        public PaymentTerm PaymentTerm
        {
            get;
            set;
        }
        [System.Text.Json.Serialization.JsonPropertyName("provision_method")]
        [Newtonsoft.Json.JsonProperty(PropertyName = "provision_method")]
        public string ProvisionMethod
        {
            get;
            set;
        }
        /// <summary>
        /// This is one of four independent send_invoice_email_to_* booleans, and nothing here keeps
        /// them exclusive, so several may be true at once.
        /// </summary>
        [System.Text.Json.Serialization.JsonPropertyName("send_invoice_email_to_contact")]
        [Newtonsoft.Json.JsonProperty(PropertyName = "send_invoice_email_to_contact")]
        public bool SendInvoiceEmailToContact
        {
            get;
            set;
        }
        [System.Text.Json.Serialization.JsonPropertyName("send_invoice_email_to_project_contact")]
        [Newtonsoft.Json.JsonProperty(PropertyName = "send_invoice_email_to_project_contact")]
        public bool SendInvoiceEmailToProjectContact
        {
            get;
            set;
        }
        [System.Text.Json.Serialization.JsonPropertyName("send_invoice_email_to_fixed_email")]
        [Newtonsoft.Json.JsonProperty(PropertyName = "send_invoice_email_to_fixed_email")]
        public bool SendInvoiceEmailToFixedEmail
        {
            get;
            set;
        }
        /// <summary>
        /// The address is kept only as text and is not checked for format when it is bound.
        /// </summary>
        [System.Text.Json.Serialization.JsonPropertyName("send_email_email")]
        [Newtonsoft.Json.JsonProperty(PropertyName = "send_email_email")]
        public string SendEmailEmail
        {
            get;
            set;
        }
        [System.Text.Json.Serialization.JsonPropertyName("send_invoice_email_to_cc")]
        [Newtonsoft.Json.JsonProperty(PropertyName = "send_invoice_email_to_cc")]
        public bool SendInvoiceEmailToCc
        {
            get;
            set;
        }
        [System.Text.Json.Serialization.JsonPropertyName("attention_to")]
        [Newtonsoft.Json.JsonProperty(PropertyName = "attention_to")]
        public string AttentionTo
        {
            get;
            set;
        }
        [System.Text.Json.Serialization.JsonPropertyName("attention_to_fixed")]
        [Newtonsoft.Json.JsonProperty(PropertyName = "attention_to_fixed")]
        public string AttentionToFixed
        {
            get;
            set;
        }
        /// <summary>
        /// The C# name differs from the JSON key autocollect. Renaming the property leaves the wire
        /// format unchanged, while editing the attribute strings changes it.
        /// </summary>
        [System.Text.Json.Serialization.JsonPropertyName("autocollect")]
        [Newtonsoft.Json.JsonProperty(PropertyName = "autocollect")]
        public bool IsAutoCollect
        {
            get;
            set;
        }
        [System.Text.Json.Serialization.JsonPropertyName("send_email_type")]
        [Newtonsoft.Json.JsonProperty(PropertyName = "send_email_type")]
        public string SendEmailType
        {
            get;
            set;
        }
        [System.Text.Json.Serialization.JsonPropertyName("autosend_subscription_invoice")]
        [Newtonsoft.Json.JsonProperty(PropertyName = "autosend_subscription_invoice")]
        public bool AutosendSubscriptionInvoice
        {
            get;
            set;
        }
        /// <summary>
        /// The id is kept as a string, so it is neither parsed nor checked as a number.
        /// </summary>
        [System.Text.Json.Serialization.JsonPropertyName("invoicetemplate_id")]
        [Newtonsoft.Json.JsonProperty(PropertyName = "invoicetemplate_id")]
        public string InvoiceTemplateId
        {
            get;
            set;
        }
    }
}
