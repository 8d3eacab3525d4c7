using System;

using Draritix.Basics;
using Draritix.Data;

using Newtonsoft.Json;

using System.Text.Json.Serialization;

namespace Draritix.Cloud.Shared.Models
{
  /// <summary>
  /// Concept invoice agreement usage statistics.
  /// </summary>
  [JsonDocumentation("Usage figures underlying a party's concept invoice for a single license agreement: its fair-use cost, revenue and cost units for the cut-off period.", Title = "Concept Invoice Agreement Usage Statistics", AvailableSince = "22.0")]
  public class ConceptInvoiceAgreementUsageStatisticsModel
  {
    /// <summary>
    /// Party identifier.
    /// </summary>
    [JsonDocumentation("Identifier of the party these usage statistics were computed for.", Example = "12345", AvailableSince = "22.0")]
    [ObtaRelbaseColumnName("pty_id")]
    [JsonProperty("PartyId")]
    [JsonPropertyName("PartyId")]
    public long PartyId { get; set; }

    /// <summary>
    /// Party code.
    /// </summary>
    [JsonDocumentation("Code of the party these usage statistics were computed for.", Example = "INV001", AvailableSince = "22.0")]
    [ObtaRelbaseColumnName("pty_code")]
    [JsonProperty("PartyCode")]
    [JsonPropertyName("PartyCode")]
    public string PartyCode { get; set; }

    /// <summary>
    /// Party name.
    /// </summary>
    [JsonDocumentation("Name of the party these usage statistics were computed for.", Example = "Example Party Ltd.", AvailableSince = "22.0")]
    [ObtaRelbaseColumnName("pty_name")]
    [JsonProperty("PartyName")]
    [JsonPropertyName("PartyName")]
    public string PartyName { get; set; }

    /// <summary>
    /// Code of the product family of the licensed product.
    /// </summary>
    [JsonDocumentation("Code of the product family the licensed agreement belongs to.", Example = "CLOUD", AvailableSince = "22.0")]
    [ObtaRelbaseColumnName("license_product_family_code")]
    [JsonProperty("LicenseProductFamilyCode")]
    [JsonPropertyName("LicenseProductFamilyCode")]
    public string LicenseProductFamilyCode { get; set; }

    /// <summary>
    /// Code of the licensed product.
    /// </summary>
    [JsonDocumentation("Code of the licensed product this agreement concerns.", Example = "BRIDGE-ONLINE", AvailableSince = "22.0")]
    [ObtaRelbaseColumnName("license_product_code")]
    [JsonProperty("LicenseProductCode")]
    [JsonPropertyName("LicenseProductCode")]
    public string LicenseProductCode { get; set; }

    /// <summary>
    /// Billing identifier.
    /// </summary>
    [JsonDocumentation("Identifier used to bill this agreement's usage.", Example = "INV-2026-001", AvailableSince = "22.0")]
    [ObtaRelbaseColumnName("billing_id_nn")]
    [JsonProperty("BillingId")]
    [JsonPropertyName("BillingId")]
    public string BillingId { get; set; }

    /// <summary>
    /// Customer code.
    /// </summary>
    [JsonDocumentation("Code the customer uses to identify itself.", Example = "CUST001", AvailableSince = "22.0")]
    [ObtaRelbaseColumnName("customer_code")]
    [JsonProperty("CustomerCode")]
    [JsonPropertyName("CustomerCode")]
    public string CustomerCode { get; set; }

    /// <summary>
    /// Date and time up to which usage was measured.
    /// </summary>
    [JsonDocumentation("Date and time up to which usage was measured for this statistics row.", Example = "2026-09-01T00:00:00Z", AvailableSince = "22.0")]
    [ObtaRelbaseColumnName("date_cut_off")]
    [JsonProperty("DateCutOff")]
    [JsonPropertyName("DateCutOff")]
    public DateTime DateCutOff { get; set; }

    /// <summary>
    /// Fair use cost amount.
    /// </summary>
    [JsonDocumentation("Fair-use cost computed from this agreement's usage, in whole currency units.", Example = "150", AvailableSince = "22.0")]
    [ObtaRelbaseColumnName("cost_fair_use")]
    [JsonProperty("CostFairUse")]
    [JsonPropertyName("CostFairUse")]
    public int CostFairUse { get; set; }

    /// <summary>
    /// Fair use cost amount per partition.
    /// </summary>
    [JsonDocumentation("Fair-use cost per partition computed from this agreement's usage, in whole currency units.", Example = "30", AvailableSince = "22.0")]
    [ObtaRelbaseColumnName("partition_cost_fair_use")]
    [JsonProperty("PartitionCostFairUse")]
    [JsonPropertyName("PartitionCostFairUse")]
    public int PartitionCostFairUse { get; set; }

    /// <summary>
    /// Revenue received in units.
    /// </summary>
    [JsonDocumentation("Number of revenue units this agreement generated in the period.", Example = "10", AvailableSince = "22.0")]
    [ObtaRelbaseColumnName("revenue_units")]
    [JsonProperty("RevenueUnits")]
    [JsonPropertyName("RevenueUnits")]
    public int RevenueUnits { get; set; }

    /// <summary>
    /// Cost entered in units.
    /// </summary>
    [JsonDocumentation("Number of cost units this agreement incurred in the period.", Example = "8", AvailableSince = "22.0")]
    [ObtaRelbaseColumnName("cost_units")]
    [JsonProperty("CostUnits")]
    [JsonPropertyName("CostUnits")]
    public int CostUnits { get; set; }

    /// <summary>
    /// Cost in units per partition.
    /// </summary>
    [JsonDocumentation("Number of cost units per partition this agreement incurred in the period.", Example = "2", AvailableSince = "22.0")]
    [ObtaRelbaseColumnName("partition_cost_units")]
    [JsonProperty("PartitionCostUnits")]
    [JsonPropertyName("PartitionCostUnits")]
    public int PartitionCostUnits { get; set; }

    /// <summary>
    /// Label.
    /// </summary>
    public string Label => $"{BillingId} ({PartyName})";

    /// <summary>
    /// Full name of the .NET type of this object, <c>{{example}}</c>, which tells a reader what shape the JSON has.
    /// </summary>
    [JsonDocumentation("Full name of the .NET type of this object, Draritix.Cloud.Shared.Models.ConceptInvoiceAgreementUsageStatisticsModel, which tells a reader what shape the JSON has.", Example = "Draritix.Cloud.Shared.Models.ConceptInvoiceAgreementUsageStatisticsModel", AvailableSince = "24.0")]
    [JsonProperty("MetadataType")]
    [JsonPropertyName("MetadataType")]
    public string MetadataType { get; } = typeof(ConceptInvoiceAgreementUsageStatisticsModel).FullName;
  }
}
