/*
 * Maps user records from JSON: UserResponse wraps a page of User items with the same has_more and
 * quota fields as the site listing envelope. Every property carries matching Newtonsoft.Json and
 * System.Text.Json name attributes, so both serializers use identical snake_case keys. All User
 * scalars are non-nullable, so a key absent from the JSON leaves 0, false or a null string, and a
 * JSON null in a numeric field fails deserialization.
 */
using System.Collections.Generic;
using System.Text.Json.Serialization;
using Newtonsoft.Json;

#pragma warning disable IDE1006
#pragma warning disable SA1300

namespace Draritix.Data.Providers.StackExchange.Users
{
  // https://api.stackexchange.com/docs/types/user
  // ReSharper disable once InconsistentNaming
  public class User
  {
    /// <summary>
    /// about_me is stored exactly as received; nothing here escapes or strips its content.
    /// </summary>
    [JsonProperty("about_me")]
    [JsonPropertyName("about_me")]
    public string about_me
    {
      get;
      set;
    }

    /// <summary>
    /// Held as decimal so fractional rates parse without float rounding; an integer JSON value also
    /// binds.
    /// </summary>
    [JsonProperty("accept_rate")]
    [JsonPropertyName("accept_rate")]
    public decimal accept_rate
    {
      get;
      set;
    }

    /// <summary>
    /// account_id is long while user_id is int, so large account ids fit, but a user_id above
    /// int.MaxValue fails to parse.
    /// </summary>
    [JsonProperty("account_id")]
    [JsonPropertyName("account_id")]
    public long account_id
    {
      get;
      set;
    }

    [JsonProperty("age")]
    [JsonPropertyName("age")]
    public int age
    {
      get;
      set;
    }

    [JsonProperty("answer_count")]
    [JsonPropertyName("answer_count")]
    public int answer_count
    {
      get;
      set;
    }

    /// <summary>
    /// The nested badge_counts object binds to BadgeCounts; when the key is absent the property
    /// stays null.
    /// </summary>
    [JsonProperty("badge_counts")]
    [JsonPropertyName("badge_counts")]
    public BadgeCounts badge_counts
    {
      get;
      set;
    }

    /// <summary>
    /// Dates are kept as raw long numbers; nothing here converts them to DateTime, so callers must
    /// interpret them.
    /// </summary>
    [JsonProperty("creation_date")]
    [JsonPropertyName("creation_date")]
    public long creation_date
    {
      get;
      set;
    }

    [JsonProperty("display_name")]
    [JsonPropertyName("display_name")]
    public string display_name
    {
      get;
      set;
    }

    [JsonProperty("down_vote_count")]
    [JsonPropertyName("down_vote_count")]
    public int down_vote_count
    {
      get;
      set;
    }

    [JsonProperty("is_employee")]
    [JsonPropertyName("is_employee")]
    public bool is_employee
    {
      get;
      set;
    }

    [JsonProperty("last_access_date")]
    [JsonPropertyName("last_access_date")]
    public long last_access_date
    {
      get;
      set;
    }

    [JsonProperty("last_modified_date")]
    [JsonPropertyName("last_modified_date")]
    public long last_modified_date
    {
      get;
      set;
    }

    [JsonProperty("link")]
    [JsonPropertyName("link")]
    public string link
    {
      get;
      set;
    }

    [JsonProperty("location")]
    [JsonPropertyName("location")]
    public string location
    {
      get;
      set;
    }

    [JsonProperty("profile_image")]
    [JsonPropertyName("profile_image")]
    public string profile_image
    {
      get;
      set;
    }

    [JsonProperty("question_count")]
    [JsonPropertyName("question_count")]
    public int question_count
    {
      get;
      set;
    }

    [JsonProperty("reputation")]
    [JsonPropertyName("reputation")]
    public int reputation
    {
      get;
      set;
    }

    /// <summary>
    /// The five reputation_change fields are independent ints for day, week, month, quarter and
    /// year; absent ones read as 0, not as unknown.
    /// </summary>
    [JsonProperty("reputation_change_day")]
    [JsonPropertyName("reputation_change_day")]
    public int reputation_change_day
    {
      get;
      set;
    }

    [JsonProperty("reputation_change_month")]
    [JsonPropertyName("reputation_change_month")]
    public int reputation_change_month
    {
      get;
      set;
    }

    [JsonProperty("reputation_change_quarter")]
    [JsonPropertyName("reputation_change_quarter")]
    public int reputation_change_quarter
    {
      get;
      set;
    }

    [JsonProperty("reputation_change_week")]
    [JsonPropertyName("reputation_change_week")]
    public int reputation_change_week
    {
      get;
      set;
    }

    [JsonProperty("reputation_change_year")]
    [JsonPropertyName("reputation_change_year")]
    public int reputation_change_year
    {
      get;
      set;
    }

    /// <summary>
    /// Reads 0 when the key is absent, the same as any other unset long date here.
    /// </summary>
    [JsonProperty("timed_penalty_date")]
    [JsonPropertyName("timed_penalty_date")]
    public long timed_penalty_date
    {
      get;
      set;
    }

    [JsonProperty("up_vote_count")]
    [JsonPropertyName("up_vote_count")]
    public int up_vote_count
    {
      get;
      set;
    }

    [JsonProperty("user_id")]
    [JsonPropertyName("user_id")]
    public int user_id
    {
      get;
      set;
    }

    [JsonProperty("user_type")]
    [JsonPropertyName("user_type")]
    public string user_type
    {
      get;
      set;
    }

    [JsonProperty("view_count")]
    [JsonPropertyName("view_count")]
    public int view_count
    {
      get;
      set;
    }

    [JsonProperty("website_url")]
    [JsonPropertyName("website_url")]
    public string website_url
    {
      get;
      set;
    }
  }

  // https://api.stackexchange.com/docs/users
  // ReSharper disable once InconsistentNaming
  public class UserResponse
  {
    /// <summary>
    /// One page of User results; the paging and quota fields are read separately from the items.
    /// </summary>
    [JsonProperty("items")]
    [JsonPropertyName("items")]
    public List<User> items
    {
      get;
      set;
    }

    /// <summary>
    /// Non-nullable bool, so an absent has_more reads as false.
    /// </summary>
    [JsonProperty("has_more")]
    [JsonPropertyName("has_more")]
    public bool has_more
    {
      get;
      set;
    }

    [JsonProperty("quota_max")]
    [JsonPropertyName("quota_max")]
    public int quota_max
    {
      get;
      set;
    }

    /// <summary>
    /// quota_remaining and quota_max are plain ints; nothing here compares them or enforces a
    /// limit.
    /// </summary>
    [JsonProperty("quota_remaining")]
    [JsonPropertyName("quota_remaining")]
    public int quota_remaining
    {
      get;
      set;
    }
  }
}
