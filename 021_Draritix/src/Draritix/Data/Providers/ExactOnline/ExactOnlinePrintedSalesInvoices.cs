/*
 * Carries one printed sales invoice record for JSON exchange: identifiers and layouts as nullable
 * Guids, reporting period and year, four Boolean switches for the delivery channels, and paired
 * success and error strings for document, email, Peppol and postbox output. Most properties pin
 * their JSON key through both a Newtonsoft and a System.Text.Json attribute, so renaming a
 * property does not change the wire name. The last four properties have no attribute and fall back
 * to each serializer's default naming.
 */
namespace Draritix.Data.Providers.ExactOnline
{
    using Newtonsoft.Json;

    using System;

    public class ExactOnlinePrintedSalesInvoices
    {
        /// <summary>
        /// Nullable value types let an absent or null JSON value come through as null instead of 0
        /// or Guid.Empty.
        /// </summary>
        [JsonProperty("Division")]
        [System.Text.Json.Serialization.JsonPropertyName("Division")]
        public Int32? Division { get; set; }

        [JsonProperty("InvoiceID")]
        [System.Text.Json.Serialization.JsonPropertyName("InvoiceID")]
        public Guid? InvoiceID { get; set; }

        [JsonProperty("Document")]
        [System.Text.Json.Serialization.JsonPropertyName("Document")]
        public Guid? Document { get; set; }

        /// <summary>
        /// Each CreationError and CreationSuccess pair is kept as free text, and nothing in this
        /// class checks that only one of a pair is set.
        /// </summary>
        [JsonProperty("DocumentCreationError")]
        [System.Text.Json.Serialization.JsonPropertyName("DocumentCreationError")]
        public String DocumentCreationError { get; set; }

        [JsonProperty("DocumentCreationSuccess")]
        [System.Text.Json.Serialization.JsonPropertyName("DocumentCreationSuccess")]
        public String DocumentCreationSuccess { get; set; }

        [JsonProperty("DocumentLayout")]
        [System.Text.Json.Serialization.JsonPropertyName("DocumentLayout")]
        public Guid? DocumentLayout { get; set; }

        [JsonProperty("EmailCreationError")]
        [System.Text.Json.Serialization.JsonPropertyName("EmailCreationError")]
        public String EmailCreationError { get; set; }

        [JsonProperty("EmailCreationSuccess")]
        [System.Text.Json.Serialization.JsonPropertyName("EmailCreationSuccess")]
        public String EmailCreationSuccess { get; set; }

        [JsonProperty("EmailLayout")]
        [System.Text.Json.Serialization.JsonPropertyName("EmailLayout")]
        public Guid? EmailLayout { get; set; }

        [JsonProperty("ExtraText")]
        [System.Text.Json.Serialization.JsonPropertyName("ExtraText")]
        public String ExtraText { get; set; }

        /// <summary>
        /// InvoiceDate is nullable, so a missing date stays null rather than becoming
        /// DateTime.MinValue.
        /// </summary>
        [JsonProperty("InvoiceDate")]
        [System.Text.Json.Serialization.JsonPropertyName("InvoiceDate")]
        public DateTime? InvoiceDate { get; set; }

        [JsonProperty("PeppolCreationError")]
        [System.Text.Json.Serialization.JsonPropertyName("PeppolCreationError")]
        public String PeppolCreationError { get; set; }

        [JsonProperty("PeppolCreationSuccess")]
        [System.Text.Json.Serialization.JsonPropertyName("PeppolCreationSuccess")]
        public String PeppolCreationSuccess { get; set; }

        [JsonProperty("PostboxMessageCreationError")]
        [System.Text.Json.Serialization.JsonPropertyName("PostboxMessageCreationError")]
        public String PostboxMessageCreationError { get; set; }

        [JsonProperty("PostboxMessageCreationSuccess")]
        [System.Text.Json.Serialization.JsonPropertyName("PostboxMessageCreationSuccess")]
        public String PostboxMessageCreationSuccess { get; set; }

        [JsonProperty("PostboxSender")]
        [System.Text.Json.Serialization.JsonPropertyName("PostboxSender")]
        public Guid? PostboxSender { get; set; }

        /// <summary>
        /// ReportingPeriod and ReportingYear are separate nullable integers, and nothing here ties
        /// them to InvoiceDate.
        /// </summary>
        [JsonProperty("ReportingPeriod")]
        [System.Text.Json.Serialization.JsonPropertyName("ReportingPeriod")]
        public Int32? ReportingPeriod { get; set; }

        [JsonProperty("ReportingYear")]
        [System.Text.Json.Serialization.JsonPropertyName("ReportingYear")]
        public Int32? ReportingYear { get; set; }

        /// <summary>
        /// The send switches are plain, non-nullable Booleans, so a missing key leaves false and
        /// they are always written out. A JSON null for them makes deserialization fail in either
        /// serializer.
        /// </summary>
        [JsonProperty("SendEmailToCustomer")]
        [System.Text.Json.Serialization.JsonPropertyName("SendEmailToCustomer")]
        public Boolean SendEmailToCustomer { get; set; }

        [JsonProperty("SenderEmailAddress")]
        [System.Text.Json.Serialization.JsonPropertyName("SenderEmailAddress")]
        public String SenderEmailAddress { get; set; }

        [JsonProperty("SendInvoiceToCustomerPostbox")]
        [System.Text.Json.Serialization.JsonPropertyName("SendInvoiceToCustomerPostbox")]
        public Boolean SendInvoiceToCustomerPostbox { get; set; }

        [JsonProperty("SendInvoiceViaPeppol")]
        [System.Text.Json.Serialization.JsonPropertyName("SendInvoiceViaPeppol")]
        public Boolean SendInvoiceViaPeppol { get; set; }

        [JsonProperty("SendOutputBasedOnAccount")]
        [System.Text.Json.Serialization.JsonPropertyName("SendOutputBasedOnAccount")]
        public Boolean SendOutputBasedOnAccount { get; set; }

        /// <summary>
        /// Without attributes, these API error fields use their property names as JSON keys. That
        /// keeps the same spelling here, but they would follow any naming policy or contract
        /// resolver the caller configures.
        /// </summary>
        public String ApiErrorMessageCode { get; set; }

        public String ApiErrorMessageText { get; set; }

        public String ApiErrorMessageKindRequest { get; set; }

        public String ApiErrorMessageNaturalKey { get; set; }
    }
}
