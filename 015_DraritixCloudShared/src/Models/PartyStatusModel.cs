using Draritix.Basics;
using Draritix.Data;
using Newtonsoft.Json;
using System.Text.Json.Serialization;

namespace Draritix.Cloud.Shared.Models;

/// <summary>
/// A party's account status: whether it needs a profile update, is blocked or pending review, and why.
/// </summary>
[JsonDocumentation("A party's account status: whether it needs a profile update, is blocked or pending review, and why.", Title = "Party Status", AvailableSince = "22.0")]
public class PartyStatusModel
{
    /// <summary>
    /// Identifier of the party this status belongs to.
    /// </summary>
    [JsonDocumentation("Identifier of the party this status belongs to.", Example = "12345", AvailableSince = "22.0")]
    [ObtaRelbaseColumnName("pty_id")]
    [JsonProperty("Id")]
    [JsonPropertyName("Id")]
    public long Id { get; set; }

    /// <summary>
    /// Code of the party this status belongs to.
    /// </summary>
    [JsonDocumentation("Code of the party this status belongs to.", Example = "INV001", AvailableSince = "22.0")]
    [ObtaRelbaseColumnName("pty_code")]
    [JsonProperty("Code")]
    [JsonPropertyName("Code")]
    public string Code { get; set; }

    /// <summary>
    /// Name of the party this status belongs to.
    /// </summary>
    [JsonDocumentation("Name of the party this status belongs to.", Example = "Draritix B.V.", AvailableSince = "22.0")]
    [ObtaRelbaseColumnName("pty_name")]
    [JsonProperty("Name")]
    [JsonPropertyName("Name")]
    public string Name { get; set; }

    /// <summary>
    /// Identifier of this party's organisation in Draritix Vision (BUBS).
    /// </summary>
    [JsonDocumentation("Identifier of this party's organisation in Draritix Vision (BUBS).", Example = "98765", AvailableSince = "22.0")]
    [ObtaRelbaseColumnName("bubs_lvr_id")]
    [JsonProperty("BubsLvrId")]
    [JsonPropertyName("BubsLvrId")]
    public long? BubsLvrId { get; set; }

    /// <summary>
    /// Whether this party's profile requires an update before continuing.
    /// </summary>
    [JsonDocumentation("Whether this party's profile requires an update before continuing.", AvailableSince = "22.0")]
    [ObtaRelbaseColumnName("requires_party_update")]
    [JsonProperty("RequiresUpdate")]
    [JsonPropertyName("RequiresUpdate")]
    public bool RequiresUpdate { get; set; }

    /// <summary>
    /// Whether this party has remarks left by a reviewer.
    /// </summary>
    [JsonDocumentation("Whether this party has remarks left by a reviewer.", AvailableSince = "22.0")]
    [ObtaRelbaseColumnName("party_has_remarks")]
    [JsonProperty("HasRemarks")]
    [JsonPropertyName("HasRemarks")]
    public bool HasRemarks { get; set; }

    /// <summary>
    /// Whether this party is blocked because it has overdue invoices.
    /// </summary>
    [JsonDocumentation("Whether this party is blocked because it has overdue invoices.", AvailableSince = "22.0")]
    [ObtaRelbaseColumnName("blocked_invoices_overdue")]
    [JsonProperty("BlockedInvoicesOverdue")]
    [JsonPropertyName("BlockedInvoicesOverdue")]
    public bool BlockedInvoicesOverdue { get; set; }

    /// <summary>
    /// Whether this party is blocked pending a reviewer's decision.
    /// </summary>
    [JsonDocumentation("Whether this party is blocked pending a reviewer's decision.", AvailableSince = "22.0")]
    [ObtaRelbaseColumnName("blocked_pending_review")]
    [JsonProperty("BlockedPendingReview")]
    [JsonPropertyName("BlockedPendingReview")]
    public bool BlockedPendingReview { get; set; }

    /// <summary>
    /// Whether this party is currently blocked.
    /// </summary>
    [JsonDocumentation("Whether this party is currently blocked.", AvailableSince = "22.0")]
    [ObtaRelbaseColumnName("party_blocked")]
    [JsonProperty("Blocked")]
    [JsonPropertyName("Blocked")]
    public bool Blocked { get; set; }

    /// <summary>
    /// Remarks left by a reviewer about this party.
    /// </summary>
    [JsonDocumentation("Remarks left by a reviewer about this party.", AvailableSince = "22.0")]
    [ObtaRelbaseColumnName("pty_remarks_review")]
    [JsonProperty("ReviewRemarks")]
    [JsonPropertyName("ReviewRemarks")]
    public string ReviewRemarks { get; set; }

    /// <summary>
    /// Human-readable reason why this party has been blocked.
    /// </summary>
    [JsonDocumentation("Human-readable reason why this party has been blocked.", AvailableSince = "22.0")]
    [ObtaRelbaseColumnName("blocked_reason")]
    [JsonProperty("BlockedReason")]
    [JsonPropertyName("BlockedReason")]
    public string BlockedReason { get; set; }

    /// <summary>
    /// Full name of the .NET type of this object, <c>Draritix.Cloud.Shared.Models.PartyStatusModel</c>, which tells a reader what shape the JSON has.
    /// </summary>
    [JsonDocumentation("Full name of the .NET type of this object, Draritix.Cloud.Shared.Models.PartyStatusModel, which tells a reader what shape the JSON has.", Example = "Draritix.Cloud.Shared.Models.PartyStatusModel", AvailableSince = "24.0")]
    [JsonProperty("MetadataType")]
    [JsonPropertyName("MetadataType")]
    public string MetadataType { get; } = typeof(PartyStatusModel).FullName;
}
