using System;
using System.Text.Json.Serialization;
using Draritix.Basics;
using Draritix.Data;
using Newtonsoft.Json;

namespace Draritix.Cloud.Shared.Models;

/// <summary>
/// The account status of a user.
/// </summary>
[JsonDocumentation(
    "A user's account status: whether it needs a profile update, is blocked or pending review, and why.",
    Title = "User Status",
    AvailableSince = "22.0")]
public class UserStatusModel
{
    /// <summary>
    /// Identifier of the pool identity.
    /// </summary>
    [ObtaRelbaseColumnName(["piy_id"])]
    [JsonProperty("Id")]
    [JsonPropertyName("Id")]
    [JsonDocumentation(
        "Identifier of the pool identity this status belongs to.",
        Example = "6789",
        AvailableSince = "22.0")]
    public long Id { get; set; }

    /// <summary>
    /// Unique identifier of the pool identity.
    /// </summary>
    [ObtaRelbaseColumnName(["piy_uid"])]
    [JsonProperty("Uid")]
    [JsonPropertyName("Uid")]
    [JsonDocumentation(
        "Unique identifier of the pool identity this status belongs to.",
        Example = "3f2504e0-4f89-11d3-9a0c-0305e82c3301",
        AvailableSince = "22.0")]
    public Guid Uid { get; set; }

    /// <summary>
    /// Identifier of the party this pool identity belongs to.
    /// </summary>
    [ObtaRelbaseColumnName(["pty_id"])]
    [JsonProperty("PartyId")]
    [JsonPropertyName("PartyId")]
    [JsonDocumentation(
        "Identifier of the party this pool identity belongs to.",
        Example = "12345",
        AvailableSince = "22.0")]
    public long? PartyId { get; set; }

    /// <summary>
    /// Cognito identity.
    /// </summary>
    [ObtaRelbaseColumnName(["piy_subject"])]
    [JsonProperty("CognitoUserId")]
    [JsonPropertyName("CognitoUserId")]
    [JsonDocumentation(
        "Identifier of this user in Amazon Cognito, the identity provider.",
        Example = "3f2504e0-4f89-11d3-9a0c-0305e82c3301",
        AvailableSince = "22.0")]
    public string CognitoUserId { get; set; }

    /// <summary>
    /// Whether the user requires a profile update.
    /// </summary>
    [ObtaRelbaseColumnName(["requires_profile_update"])]
    [JsonProperty("RequiresUpdate")]
    [JsonPropertyName("RequiresUpdate")]
    [JsonDocumentation(
        "Whether this user's profile requires an update before continuing.",
        AvailableSince = "22.0")]
    public bool RequiresUpdate { get; set; }

    /// <summary>
    /// Whether the pool identity has remarks.
    /// </summary>
    [ObtaRelbaseColumnName(["pool_identity_has_remarks"])]
    [JsonProperty("HasRemarks")]
    [JsonPropertyName("HasRemarks")]
    [JsonDocumentation(
        "Whether this user's pool identity has remarks left by a reviewer.",
        AvailableSince = "22.0")]
    public bool HasRemarks { get; set; }

    /// <summary>
    /// Whether the user is blocked pending review.
    /// </summary>
    [ObtaRelbaseColumnName(["blocked_pending_review"])]
    [JsonProperty("BlockedPendingReview")]
    [JsonPropertyName("BlockedPendingReview")]
    [JsonDocumentation(
        "Whether this user is blocked pending a reviewer's decision.",
        AvailableSince = "22.0")]
    public bool BlockedPendingReview { get; set; }

    /// <summary>
    /// Whether the organisation of the user is blocked pending review.
    /// </summary>
    [ObtaRelbaseColumnName(["party_blocked_pending_review"])]
    [JsonPropertyName("PartyBlockedPendingReview")]
    [JsonDocumentation(
        "Whether the organisation of this user waits for a review by Draritix after its deadline, which blocks the user.",
        AvailableSince = "27.0")]
    public bool PartyBlockedPendingReview { get; set; }
   
    /// <summary>
    /// Whether the pool identity is blocked pending review.
    /// </summary>
    [ObtaRelbaseColumnName(["pool_identity_blocked_pending_review"])]
    [JsonPropertyName("UserBlockedPendingReview")]
    [JsonDocumentation(
        "Whether this user waits for a review by Draritix after its deadline, which blocks the user.",
        AvailableSince = "27.0")]
    public bool UserBlockedPendingReview { get; set; }

    
    /// <summary>
    /// Whether the party is blocked.
    /// </summary>
    [ObtaRelbaseColumnName(["party_blocked"])]
    [JsonProperty("Blocked")]
    [JsonPropertyName("Blocked")]
    [JsonDocumentation(
        "Whether the party this user belongs to is blocked.",
        AvailableSince = "22.0")]
    public bool Blocked { get; set; }

    /// <summary>
    /// Remarks on review of the pool identity.
    /// </summary>
    [ObtaRelbaseColumnName(["piy_remarks_review"])]
    [JsonProperty("ReviewRemarks")]
    [JsonPropertyName("ReviewRemarks")]
    [JsonDocumentation(
        "Remarks left by a reviewer about this user's pool identity.",
        AvailableSince = "22.0")]
    public string ReviewRemarks { get; set; }
 
    /// <summary>
    /// Whether the pool identity is blocked.
    /// </summary>
    [ObtaRelbaseColumnName(["is_blocked"])]
    [JsonProperty("IsBlocked")]
    [JsonPropertyName("IsBlocked")]
    [JsonDocumentation(
        "Whether this user has been blocked.",
        AvailableSince = "22.0")]
    public bool IsBlocked { get; set; }

    /// <summary>
    /// Reason category why the  pool identity is blocked.
    /// </summary>
    [ObtaRelbaseColumnName(["blocked_reason_code"])]
    [JsonProperty("BlockedReasonCode")]
    [JsonPropertyName("BlockedReasonCode")]
    [JsonDocumentation(
        "Code identifying why this user has been blocked.",
        Example = "FRAUD-SUSPECTED",
        AvailableSince = "24.0")]
    public string BlockedReasonCode { get; set; }

    /// <summary>
    /// Reason why the  pool identity is blocked.
    /// </summary>
    [ObtaRelbaseColumnName(["blocked_reason"])]
    [JsonProperty("BlockedReason")]
    [JsonPropertyName("BlockedReason")]
    [JsonDocumentation(
        "Human-readable reason why this user has been blocked.",
        AvailableSince = "22.0")]
    public string BlockedReason { get; set; }

    /// <summary>
    /// Read-only and set from the declaring type, so it always names UserStatusModel, even when an
    /// instance is serialised through a base or object reference. Newtonsoft.Json and
    /// System.Text.Json both write get-only properties, so it appears in output from either
    /// serialiser. Both ignore it on input, so a MetadataType value sent by a client never changes
    /// it. Unlike the other properties here, it carries no database column attribute, so it has no
    /// backing column and is never filled from a row. Renaming the class changes this value on the
    /// wire, and any reader that branches on the type name would then stop matching. Two other
    /// properties in this class, PartyBlockedPendingReview and UserBlockedPendingReview, carry only
    /// the System.Text.Json name attribute, with no Newtonsoft.Json one. Newtonsoft.Json falls back
    /// to the property name, which for PartyBlockedPendingReview is the same as its JSON name. For
    /// UserBlockedPendingReview the two differ, so its name in output depends on which serialiser
    /// writes it.
    /// </summary>
    [JsonProperty("MetadataType")]
    [JsonPropertyName("MetadataType")]
    [JsonDocumentation(
        "Full name of the .NET type of this object, Draritix.Cloud.Shared.Models.UserStatusModel, which tells a reader what shape the JSON has.",
        Example = "Draritix.Cloud.Shared.Models.UserStatusModel",
        AvailableSince = "24.0")]
    public string MetadataType { get; } = typeof(UserStatusModel).FullName;
}
