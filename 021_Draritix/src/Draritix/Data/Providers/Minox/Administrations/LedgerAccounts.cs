/*
 * Groups eleven GLAccount references, each under its own JSON key. Every property is mapped under
 * both Newtonsoft and System.Text.Json. A key missing from the JSON leaves its property null, so
 * code that reads an account's Id must check that account for null first.
 */
using Newtonsoft.Json;
using System.Text.Json.Serialization;

namespace Draritix.Data.Providers.Minox.Administrations
{
    public class LedgerAccounts
    {
        [JsonProperty("exchange_rate")]
        [System.Text.Json.Serialization.JsonPropertyName("exchange_rate")]
        public GLAccount ExchangeRate { get; set; }
        [JsonProperty("transaction_rounding")]
        [System.Text.Json.Serialization.JsonPropertyName("transaction_rounding")]
        public GLAccount TransactionRounding { get; set; }
        /// <summary>
        /// The JSON key is plural, "automatic_payments", while the property is singular,
        /// AutomaticPayment.
        /// </summary>
        [JsonProperty("automatic_payments")]
        [System.Text.Json.Serialization.JsonPropertyName("automatic_payments")]
        public GLAccount AutomaticPayment { get; set; }
        [JsonProperty("debt_collection")]
        [System.Text.Json.Serialization.JsonPropertyName("debt_collection")]
        public GLAccount DebtCollection { get; set; }
        [JsonProperty("profit_loss")]
        [System.Text.Json.Serialization.JsonPropertyName("profit_loss")]
        public GLAccount ProfitLoss { get; set; }
        [JsonProperty("unknown_transactions")]
        [System.Text.Json.Serialization.JsonPropertyName("unknown_transactions")]
        public GLAccount UnknownTransactions { get; set; }
        [JsonProperty("private_vat")]
        [System.Text.Json.Serialization.JsonPropertyName("private_vat")]
        public GLAccount PrivateVat { get; set; }
        [JsonProperty("paid_received_vat")]
        [System.Text.Json.Serialization.JsonPropertyName("paid_received_vat")]
        public GLAccount PaidReceivedVat { get; set; }
        /// <summary>
        /// The keys invoice_high, invoice_low and invoice_zero each fill a separate account.
        /// VatCodes carries ids only for high and low, so invoice_zero has no matching id there.
        /// </summary>
        [JsonProperty("invoice_high")]
        [System.Text.Json.Serialization.JsonPropertyName("invoice_high")]
        public GLAccount InvoiceHigh { get; set; }
        [JsonProperty("invoice_low")]
        [System.Text.Json.Serialization.JsonPropertyName("invoice_low")]
        public GLAccount InvoiceLow { get; set; }
        [JsonProperty("invoice_zero")]
        [System.Text.Json.Serialization.JsonPropertyName("invoice_zero")]
        public GLAccount InvoiceZero { get; set; }

    }
}
