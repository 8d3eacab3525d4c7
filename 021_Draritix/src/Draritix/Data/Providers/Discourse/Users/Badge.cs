/*
 * Plain data classes that map the snake_case keys of a Discourse forum's user and badge JSON onto
 * properties, with no methods and no shared state. Every property carries both a Newtonsoft.Json
 * JsonProperty and a System.Text.Json JsonPropertyName attribute with the same key, so either
 * library reads and writes the same shape. RootObject is the entry point a deserializer fills: it
 * holds lists of badges, badge types, users and topics plus a single user. Each User nests a
 * CustomFields and a UserOption. Values arrive only through the public setters the deserializer
 * calls.
 */
using Newtonsoft.Json;
using System.Collections.Generic;
using System;
using System.Text.Json.Serialization;

namespace Draritix.Data.Providers.Discourse.Users
{
    // For users (and in private messages).

    public class Badge
    {
        /// <summary>
        /// Numbers and flags are nullable throughout, so a missing key or a JSON null leaves null
        /// instead of 0 or false; callers must check HasValue. Newtonsoft matches keys
        /// case-insensitively, while System.Text.Json matches the attribute name case-sensitively
        /// by default. Unknown keys are skipped by both libraries under their default settings.
        /// </summary>
        [JsonProperty("id")]
        [JsonPropertyName("id")]
        public int? Id { get; set; }

        [JsonProperty("name")]
        [JsonPropertyName("name")]
        public string Name { get; set; }

        [JsonProperty("description")]
        [JsonPropertyName("description")]
        public string Description { get; set; }

        [JsonProperty("grant_count")]
        [JsonPropertyName("grant_count")]
        public int? GrantCount { get; set; }

        [JsonProperty("allow_title")]
        [JsonPropertyName("allow_title")]
        public bool? AllowTitle { get; set; }

        [JsonProperty("multiple_grant")]
        [JsonPropertyName("multiple_grant")]
        public bool? MultipleGrant { get; set; }

        [JsonProperty("icon")]
        [JsonPropertyName("icon")]
        public string Icon { get; set; }

        /// <summary>
        /// Typed as object, so its runtime type depends on the reader. Newtonsoft gives a boxed
        /// primitive, JObject or JArray. System.Text.Json gives a JsonElement. Code reading it has
        /// to handle whichever library did the deserializing.
        /// </summary>
        [JsonProperty("image")]
        [JsonPropertyName("image")]
        public object Image { get; set; }

        [JsonProperty("listable")]
        [JsonPropertyName("listable")]
        public bool? Listable { get; set; }

        [JsonProperty("enabled")]
        [JsonPropertyName("enabled")]
        public bool? Enabled { get; set; }

        [JsonProperty("badge_grouping_id")]
        [JsonPropertyName("badge_grouping_id")]
        public int? BadgeGroupingId { get; set; }

        /// <summary>
        /// Inside Badge, a bare System now binds to this property before the namespace, so any
        /// System.* type reference added to this class needs global::System.
        /// </summary>
        [JsonProperty("system")]
        [JsonPropertyName("system")]
        public bool? System { get; set; }

        [JsonProperty("slug")]
        [JsonPropertyName("slug")]
        public string Slug { get; set; }

        [JsonProperty("manually_grantable")]
        [JsonPropertyName("manually_grantable")]
        public bool? ManuallyGrantable { get; set; }

        [JsonProperty("badge_type_id")]
        [JsonPropertyName("badge_type_id")]
        public int? BadgeTypeId { get; set; }
    }

    /// <summary>
    /// One entry of the badge_types list, holding an id, a display name and an ordering value.
    /// </summary>
    public class BadgeType
    {
        [JsonProperty("id")]
        [JsonPropertyName("id")]
        public int? Id { get; set; }

        [JsonProperty("name")]
        [JsonPropertyName("name")]
        public string Name { get; set; }

        /// <summary>
        /// Nullable, so a sort on this value must decide where null entries go; a plain comparison
        /// of HasValue-less items would otherwise treat them as lowest.
        /// </summary>
        [JsonProperty("sort_order")]
        [JsonPropertyName("sort_order")]
        public int? SortOrder { get; set; }
    }

    /// <summary>
    /// A small topic summary carried in the root topics list, not a full topic with posts.
    /// </summary>
    public class Topic
    {
        [JsonProperty("id")]
        [JsonPropertyName("id")]
        public int? Id { get; set; }

        [JsonProperty("title")]
        [JsonPropertyName("title")]
        public string Title { get; set; }

        [JsonProperty("fancy_title")]
        [JsonPropertyName("fancy_title")]
        public string FancyTitle { get; set; }

        [JsonProperty("slug")]
        [JsonPropertyName("slug")]
        public string Slug { get; set; }

        /// <summary>
        /// An int? property, so a count beyond 2,147,483,647 makes either library throw during
        /// deserialization instead of wrapping.
        /// </summary>
        [JsonProperty("posts_count")]
        [JsonPropertyName("posts_count")]
        public int? PostsCount { get; set; }
    }

    /// <summary>
    /// Has no members, so every key inside custom_fields is dropped on read under both libraries'
    /// default unknown-member handling. Serializing writes it back as an empty object. Keeping
    /// those values needs properties here or a JsonExtensionData dictionary.
    /// </summary>
    public class CustomFields
    {
    }

    /// <summary>
    /// Per-user settings nested under a User's user_option key; UserId repeats the owning user's id
    /// in the payload.
    /// </summary>
    public class UserOption
    {
        [JsonProperty("user_id")]
        [JsonPropertyName("user_id")]
        public int? UserId { get; set; }

        [JsonProperty("mailing_list_mode")]
        [JsonPropertyName("mailing_list_mode")]
        public bool? MailingListMode { get; set; }

        [JsonProperty("mailing_list_mode_frequency")]
        [JsonPropertyName("mailing_list_mode_frequency")]
        public int? MailingListModeFrequency { get; set; }

        [JsonProperty("email_digests")]
        [JsonPropertyName("email_digests")]
        public bool? EmailDigests { get; set; }

        [JsonProperty("email_level")]
        [JsonPropertyName("email_level")]
        public int? EmailLevel { get; set; }

        [JsonProperty("email_messages_level")]
        [JsonPropertyName("email_messages_level")]
        public int? EmailMessagesLevel { get; set; }

        [JsonProperty("external_links_in_new_tab")]
        [JsonPropertyName("external_links_in_new_tab")]
        public bool? ExternalLinksInNewTab { get; set; }

        [JsonProperty("dynamic_favicon")]
        [JsonPropertyName("dynamic_favicon")]
        public bool? DynamicFavicon { get; set; }

        [JsonProperty("enable_quoting")]
        [JsonPropertyName("enable_quoting")]
        public bool? EnableQuoting { get; set; }

        [JsonProperty("enable_defer")]
        [JsonPropertyName("enable_defer")]
        public bool? EnableDefer { get; set; }

        /// <summary>
        /// A minute count stored in an int, so the read fails rather than truncates for values
        /// outside int range.
        /// </summary>
        [JsonProperty("digest_after_minutes")]
        [JsonPropertyName("digest_after_minutes")]
        public int? DigestAfterMinutes { get; set; }

        [JsonProperty("automatically_unpin_topics")]
        [JsonPropertyName("automatically_unpin_topics")]
        public bool? AutomaticallyUnpinTopics { get; set; }

        /// <summary>
        /// Milliseconds held in an int. The largest readable value, 2,147,483,647 ms, is about 24.8
        /// days, and anything larger fails deserialization under either library.
        /// </summary>
        [JsonProperty("auto_track_topics_after_msecs")]
        [JsonPropertyName("auto_track_topics_after_msecs")]
        public int? AutoTrackTopicsAfterMsecs { get; set; }

        [JsonProperty("notification_level_when_replying")]
        [JsonPropertyName("notification_level_when_replying")]
        public int? NotificationLevelWhenReplying { get; set; }

        [JsonProperty("new_topic_duration_minutes")]
        [JsonPropertyName("new_topic_duration_minutes")]
        public int? NewTopicDurationMinutes { get; set; }

        [JsonProperty("email_previous_replies")]
        [JsonPropertyName("email_previous_replies")]
        public int? EmailPreviousReplies { get; set; }

        [JsonProperty("email_in_reply_to")]
        [JsonPropertyName("email_in_reply_to")]
        public bool? EmailInReplyTo { get; set; }

        [JsonProperty("like_notification_frequency")]
        [JsonPropertyName("like_notification_frequency")]
        public int? LikeNotificationFrequency { get; set; }

        [JsonProperty("include_tl0_in_digests")]
        [JsonPropertyName("include_tl0_in_digests")]
        public bool? IncludeTl0InDigests { get; set; }

        /// <summary>
        /// List&lt;int&gt; means each element must be a JSON integer. A null or missing key leaves
        /// the list null rather than empty, so check before iterating.
        /// </summary>
        [JsonProperty("theme_ids")]
        [JsonPropertyName("theme_ids")]
        public List<int> ThemeIds { get; set; }

        [JsonProperty("theme_key_seq")]
        [JsonPropertyName("theme_key_seq")]
        public int? ThemeKeySeq { get; set; }

        [JsonProperty("allow_private_messages")]
        [JsonPropertyName("allow_private_messages")]
        public bool? AllowPrivateMessages { get; set; }

        /// <summary>
        /// Kept as object like the other untyped fields below, so a null arrives as null and a
        /// number arrives as a boxed value or JsonElement depending on the reader.
        /// </summary>
        [JsonProperty("homepage_id")]
        [JsonPropertyName("homepage_id")]
        public object HomepageId { get; set; }

        [JsonProperty("hide_profile_and_presence")]
        [JsonPropertyName("hide_profile_and_presence")]
        public bool? HideProfileAndPresence { get; set; }

        [JsonProperty("text_size")]
        [JsonPropertyName("text_size")]
        public string TextSize { get; set; }

        [JsonProperty("text_size_seq")]
        [JsonPropertyName("text_size_seq")]
        public int? TextSizeSeq { get; set; }

        [JsonProperty("title_count_mode")]
        [JsonPropertyName("title_count_mode")]
        public string TitleCountMode { get; set; }

        /// <summary>
        /// Untyped, so no time-zone parsing happens here; turning it into a TimeZoneInfo or offset
        /// is up to the caller.
        /// </summary>
        [JsonProperty("timezone")]
        [JsonPropertyName("timezone")]
        public object Timezone { get; set; }
    }

    /// <summary>
    /// One user record, used both for the users list and the single user on RootObject; many fields
    /// are object or List&lt;object&gt;, keeping their raw JSON form.
    /// </summary>
    public class User
    {
        [JsonProperty("id")]
        [JsonPropertyName("id")]
        public int? Id { get; set; }

        [JsonProperty("username")]
        [JsonPropertyName("username")]
        public string Username { get; set; }

        [JsonProperty("name")]
        [JsonPropertyName("name")]
        public string Name { get; set; }

        [JsonProperty("avatar_template")]
        [JsonPropertyName("avatar_template")]
        public string AvatarTemplate { get; set; }

        [JsonProperty("email")]
        [JsonPropertyName("email")]
        public string Email { get; set; }

        /// <summary>
        /// Elements are untyped, so each one is a JToken-based value under Newtonsoft or a
        /// JsonElement under System.Text.Json, not a string; cast or convert before use.
        /// </summary>
        [JsonProperty("secondary_emails")]
        [JsonPropertyName("secondary_emails")]
        public List<object> SecondaryEmails { get; set; }

        [JsonProperty("unconfirmed_emails")]
        [JsonPropertyName("unconfirmed_emails")]
        public List<object> UnconfirmedEmails { get; set; }

        /// <summary>
        /// Parsed into a DateTime by the library. System.Text.Json accepts only ISO 8601 text here
        /// and throws on other formats; a JSON null gives null.
        /// </summary>
        [JsonProperty("last_posted_at")]
        [JsonPropertyName("last_posted_at")]
        public DateTime? LastPostedAt { get; set; }

        /// <summary>
        /// Unlike LastPostedAt, no date parsing is forced by the type. Newtonsoft's default date
        /// handling still turns an ISO date string into a boxed DateTime, while System.Text.Json
        /// yields a JsonElement holding the string.
        /// </summary>
        [JsonProperty("last_seen_at")]
        [JsonPropertyName("last_seen_at")]
        public object LastSeenAt { get; set; }

        [JsonProperty("created_at")]
        [JsonPropertyName("created_at")]
        public DateTime? CreatedAt { get; set; }

        [JsonProperty("ignored")]
        [JsonPropertyName("ignored")]
        public bool? Ignored { get; set; }

        [JsonProperty("muted")]
        [JsonPropertyName("muted")]
        public bool? Muted { get; set; }

        [JsonProperty("can_ignore_user")]
        [JsonPropertyName("can_ignore_user")]
        public bool? CanIgnoreUser { get; set; }

        [JsonProperty("can_mute_user")]
        [JsonPropertyName("can_mute_user")]
        public bool? CanMuteUser { get; set; }

        [JsonProperty("can_send_private_messages")]
        [JsonPropertyName("can_send_private_messages")]
        public bool? CanSendPrivateMessages { get; set; }

        [JsonProperty("can_send_private_message_to_user")]
        [JsonPropertyName("can_send_private_message_to_user")]
        public bool? CanSendPrivateMessageToUser { get; set; }

        /// <summary>
        /// Nullable int copied as sent; no range is checked here, so comparisons against a level
        /// must handle null.
        /// </summary>
        [JsonProperty("trust_level")]
        [JsonPropertyName("trust_level")]
        public int? TrustLevel { get; set; }

        [JsonProperty("moderator")]
        [JsonPropertyName("moderator")]
        public bool? Moderator { get; set; }

        [JsonProperty("admin")]
        [JsonPropertyName("admin")]
        public bool? Admin { get; set; }

        [JsonProperty("title")]
        [JsonPropertyName("title")]
        public object Title { get; set; }

        [JsonProperty("badge_count")]
        [JsonPropertyName("badge_count")]
        public int? BadgeCount { get; set; }

        /// <summary>
        /// Refers to the empty CustomFields class above, so the object is created but none of its
        /// keys survive deserialization.
        /// </summary>
        [JsonProperty("custom_fields")]
        [JsonPropertyName("custom_fields")]
        public CustomFields CustomFields { get; set; }

        /// <summary>
        /// TimeRead and RecentTimeRead are plain integer counts in int? and share the int range
        /// limit of other numeric fields.
        /// </summary>
        [JsonProperty("time_read")]
        [JsonPropertyName("time_read")]
        public int? TimeRead { get; set; }

        [JsonProperty("recent_time_read")]
        [JsonPropertyName("recent_time_read")]
        public int? RecentTimeRead { get; set; }

        [JsonProperty("primary_group_id")]
        [JsonPropertyName("primary_group_id")]
        public object PrimaryGroupId { get; set; }

        [JsonProperty("primary_group_name")]
        [JsonPropertyName("primary_group_name")]
        public object PrimaryGroupName { get; set; }

        [JsonProperty("primary_group_flair_url")]
        [JsonPropertyName("primary_group_flair_url")]
        public object PrimaryGroupFlairUrl { get; set; }

        [JsonProperty("primary_group_flair_bg_color")]
        [JsonPropertyName("primary_group_flair_bg_color")]
        public object PrimaryGroupFlairBgColor { get; set; }

        [JsonProperty("primary_group_flair_color")]
        [JsonPropertyName("primary_group_flair_color")]
        public object PrimaryGroupFlairColor { get; set; }

        [JsonProperty("featured_topic")]
        [JsonPropertyName("featured_topic")]
        public object FeaturedTopic { get; set; }

        [JsonProperty("timezone")]
        [JsonPropertyName("timezone")]
        public object Timezone { get; set; }

        [JsonProperty("staged")]
        [JsonPropertyName("staged")]
        public bool? Staged { get; set; }

        [JsonProperty("can_edit")]
        [JsonPropertyName("can_edit")]
        public bool? CanEdit { get; set; }

        [JsonProperty("can_edit_username")]
        [JsonPropertyName("can_edit_username")]
        public bool? CanEditUsername { get; set; }

        [JsonProperty("can_edit_email")]
        [JsonPropertyName("can_edit_email")]
        public bool? CanEditEmail { get; set; }

        [JsonProperty("can_edit_name")]
        [JsonPropertyName("can_edit_name")]
        public bool? CanEditName { get; set; }

        [JsonProperty("uploaded_avatar_id")]
        [JsonPropertyName("uploaded_avatar_id")]
        public int? UploadedAvatarId { get; set; }

        [JsonProperty("has_title_badges")]
        [JsonPropertyName("has_title_badges")]
        public bool? HasTitleBadges { get; set; }

        [JsonProperty("pending_count")]
        [JsonPropertyName("pending_count")]
        public int? PendingCount { get; set; }

        [JsonProperty("profile_view_count")]
        [JsonPropertyName("profile_view_count")]
        public int? ProfileViewCount { get; set; }

        [JsonProperty("second_factor_enabled")]
        [JsonPropertyName("second_factor_enabled")]
        public bool? SecondFactorEnabled { get; set; }

        [JsonProperty("second_factor_backup_enabled")]
        [JsonPropertyName("second_factor_backup_enabled")]
        public bool? SecondFactorBackupEnabled { get; set; }

        /// <summary>
        /// This and the following List&lt;object&gt; fields stay untyped, so their elements keep
        /// their raw JSON form. A missing key leaves the list null, while an empty JSON array gives
        /// an empty list.
        /// </summary>
        [JsonProperty("associated_accounts")]
        [JsonPropertyName("associated_accounts")]
        public List<object> AssociatedAccounts { get; set; }

        [JsonProperty("post_count")]
        [JsonPropertyName("post_count")]
        public int? PostCount { get; set; }

        [JsonProperty("can_be_deleted")]
        [JsonPropertyName("can_be_deleted")]
        public bool? CanBeDeleted { get; set; }

        [JsonProperty("can_delete_all_posts")]
        [JsonPropertyName("can_delete_all_posts")]
        public bool? CanDeleteAllPosts { get; set; }

        [JsonProperty("locale")]
        [JsonPropertyName("locale")]
        public object Locale { get; set; }

        [JsonProperty("muted_category_ids")]
        [JsonPropertyName("muted_category_ids")]
        public List<object> MutedCategoryIds { get; set; }

        [JsonProperty("watched_tags")]
        [JsonPropertyName("watched_tags")]
        public List<object> WatchedTags { get; set; }

        [JsonProperty("watching_first_post_tags")]
        [JsonPropertyName("watching_first_post_tags")]
        public List<object> WatchingFirstPostTags { get; set; }

        [JsonProperty("tracked_tags")]
        [JsonPropertyName("tracked_tags")]
        public List<object> TrackedTags { get; set; }

        [JsonProperty("muted_tags")]
        [JsonPropertyName("muted_tags")]
        public List<object> MutedTags { get; set; }

        [JsonProperty("tracked_category_ids")]
        [JsonPropertyName("tracked_category_ids")]
        public List<object> TrackedCategoryIds { get; set; }

        [JsonProperty("watched_category_ids")]
        [JsonPropertyName("watched_category_ids")]
        public List<object> WatchedCategoryIds { get; set; }

        [JsonProperty("watched_first_post_category_ids")]
        [JsonPropertyName("watched_first_post_category_ids")]
        public List<object> WatchedFirstPostCategoryIds { get; set; }

        [JsonProperty("system_avatar_upload_id")]
        [JsonPropertyName("system_avatar_upload_id")]
        public object SystemAvatarUploadId { get; set; }

        [JsonProperty("system_avatar_template")]
        [JsonPropertyName("system_avatar_template")]
        public string SystemAvatarTemplate { get; set; }

        [JsonProperty("gravatar_avatar_upload_id")]
        [JsonPropertyName("gravatar_avatar_upload_id")]
        public int? GravatarAvatarUploadId { get; set; }

        [JsonProperty("gravatar_avatar_template")]
        [JsonPropertyName("gravatar_avatar_template")]
        public string GravatarAvatarTemplate { get; set; }

        [JsonProperty("muted_usernames")]
        [JsonPropertyName("muted_usernames")]
        public List<object> MutedUsernames { get; set; }

        [JsonProperty("ignored_usernames")]
        [JsonPropertyName("ignored_usernames")]
        public List<object> IgnoredUsernames { get; set; }

        [JsonProperty("mailing_list_posts_per_day")]
        [JsonPropertyName("mailing_list_posts_per_day")]
        public int? MailingListPostsPerDay { get; set; }

        [JsonProperty("can_change_bio")]
        [JsonPropertyName("can_change_bio")]
        public bool? CanChangeBio { get; set; }

        [JsonProperty("can_change_location")]
        [JsonPropertyName("can_change_location")]
        public bool? CanChangeLocation { get; set; }

        [JsonProperty("can_change_website")]
        [JsonPropertyName("can_change_website")]
        public bool? CanChangeWebsite { get; set; }

        [JsonProperty("user_api_keys")]
        [JsonPropertyName("user_api_keys")]
        public object UserApiKeys { get; set; }

        [JsonProperty("user_auth_tokens")]
        [JsonPropertyName("user_auth_tokens")]
        public List<object> UserAuthTokens { get; set; }

        /// <summary>
        /// Integers that can be compared with Badge.Id.Value from the badges list; null entries are
        /// impossible in List&lt;int&gt;, and a JSON null element fails the read.
        /// </summary>
        [JsonProperty("featured_user_badge_ids")]
        [JsonPropertyName("featured_user_badge_ids")]
        public List<int> FeaturedUserBadgeIds { get; set; }

        [JsonProperty("invited_by")]
        [JsonPropertyName("invited_by")]
        public object InvitedBy { get; set; }

        [JsonProperty("groups")]
        [JsonPropertyName("groups")]
        public List<object> Groups { get; set; }

        [JsonProperty("group_users")]
        [JsonPropertyName("group_users")]
        public List<object> GroupUsers { get; set; }

        /// <summary>
        /// Nested settings object; it is null when the payload has no user_option key, so callers
        /// must check it before reading any option.
        /// </summary>
        [JsonProperty("user_option")]
        [JsonPropertyName("user_option")]
        public UserOption UserOption { get; set; }
    }

    /// <summary>
    /// Top-level payload shape handed to the deserializer. Each key is independent, so a response
    /// may fill any subset and leave the rest null.
    /// </summary>
    public class RootObject
    {
        /// <summary>
        /// Elements use the UserBadge type, which is not declared among the classes here.
        /// </summary>
        [JsonProperty("user_badges")]
        [JsonPropertyName("user_badges")]
        public List<UserBadge> UserBadges { get; set; }

        [JsonProperty("badges")]
        [JsonPropertyName("badges")]
        public List<Badge> Badges { get; set; }

        [JsonProperty("badge_types")]
        [JsonPropertyName("badge_types")]
        public List<BadgeType> BadgeTypes { get; set; }

        [JsonProperty("users")]
        [JsonPropertyName("users")]
        public List<User> Users { get; set; }

        [JsonProperty("topics")]
        [JsonPropertyName("topics")]
        public List<Topic> Topics { get; set; }

        /// <summary>
        /// A single user separate from the Users list. Both can be present in one payload and
        /// nothing here links them, so a caller wanting one user must pick which field to read.
        /// </summary>
        [JsonProperty("user")]
        [JsonPropertyName("user")]
        public User User { get; set; }
    }
}
