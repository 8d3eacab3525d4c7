/*
 * Mutable record of a webhook subscription's title, code, kind, creator and last-modifier details,
 * and description; it holds values only and validates none of them.
 */
using System;

namespace Discretion2;

/// <summary>
/// Webhook subscription.
/// </summary>
internal class WebhookSubscription
{
  internal string Title { get; set; }

  internal string Code { get; set; }

  internal string Kind { get; set; }

  internal Guid CreatorId { get; set; }

  internal Guid? ModifierId { get; set; }

  internal DateTime? Modified { get; set; }

  internal string CreatorFullName { get; set; }

  internal string Description { get; set; }

  /// <summary>
  /// Copies each argument into its property unchanged, with no null checks; modified comes before
  /// modifierId here, so positional callers must keep that order.
  /// </summary>
  public WebhookSubscription(
    string title,
    string code,
    string kind,
    Guid creatorId,
    DateTime? modified,
    Guid? modifierId,
    string creatorFullName,
    string description)
  {
    Title = title;
    Code = code;
    Kind = kind;
    CreatorId = creatorId;
    Modified = modified;
    ModifierId = modifierId;
    CreatorFullName = creatorFullName;
    Description = description;
  }
}
