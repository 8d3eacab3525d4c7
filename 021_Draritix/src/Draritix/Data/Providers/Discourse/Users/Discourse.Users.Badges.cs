/*
 * Describes one grant of a badge to a user as it appears in Discourse JSON, with every member
 * nullable so a missing property leaves null. Each property carries both System.Text.Json and
 * Newtonsoft.Json name attributes, so either serializer maps the same snake_case keys, such as
 * "granted_by_id", to the same member.
 */
using System;

using System.Text.Json;
using System.Text.Json.Serialization;

#nullable enable

namespace Draritix.Data.Providers.Discourse.Users;

public class UserBadge

  {
  [JsonPropertyName("id")]
  [Newtonsoft.Json.JsonProperty("id")]
  public int? Id { get; set; }

  [JsonPropertyName("granted_at")]
  [Newtonsoft.Json.JsonProperty("granted_at")]
  public DateTime? GrantedAt { get; set; }

  [JsonPropertyName("created_at")]
  [Newtonsoft.Json.JsonProperty("created_at")]
  public DateTime? CreatedAt { get; set; }

  [JsonPropertyName("count")]
  [Newtonsoft.Json.JsonProperty("count")]
  public int? Count { get; set; }

  [JsonPropertyName("post_id")]
  [Newtonsoft.Json.JsonProperty("post_id")]
  public int? PostId { get; set; }

  [JsonPropertyName("post_number")]
  [Newtonsoft.Json.JsonProperty("post_number")]
  public int? PostNumber { get; set; }

  [JsonPropertyName("badge_id")]
  [Newtonsoft.Json.JsonProperty("badge_id")]
  public int? BadgeId { get; set; }

  [JsonPropertyName("user_id")]
  [Newtonsoft.Json.JsonProperty("user_id")]
  public int? UserId { get; set; }

  [JsonPropertyName("granted_by_id")]
  [Newtonsoft.Json.JsonProperty("granted_by_id")]
  public int? GrantedById { get; set; }

  [JsonPropertyName("topic_id")]
  [Newtonsoft.Json.JsonProperty("topic_id")]
  public int? TopicId { get; set; }
  }
