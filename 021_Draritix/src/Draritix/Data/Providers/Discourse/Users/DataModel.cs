/*
 * Maps Discourse REST API JSON replies onto plain classes for Json.NET, one class per JSON object
 * shape, with each property bound to its snake_case key by JsonProperty. RootObject is the
 * top-level shape: it holds lists of user badges, badges, badge types, users and topics, plus a
 * single user, and User nests UserOption and CustomFields. The classes carry no logic and share no
 * state. A key missing from the JSON leaves the property at its default (null, 0, false or
 * DateTime.MinValue). Under default settings, a JSON null sent to a non-nullable int, bool or
 * DateTime property throws, except for LastPostedAt, which ignores nulls.
 */
using System;
using System.Collections.Generic;
using System.Reflection;

using Newtonsoft.Json;

namespace Draritix.Data.Providers.Discourse.Users;

/// <summary>
/// Definitions for REST API see <a href="https://docs.discourse.org/"/>.
/// </summary>
[Obfuscation(Exclude = true, ApplyToMembers = true, Feature = "renaming")]
public class UserBadge
{
    /// <summary>
    /// Identifies this grant entry itself. The granted badge is named separately by BadgeId, so the
    /// two numbers are not interchangeable.
    /// </summary>
    [JsonProperty(PropertyName = "id")]
    public int Id { get; set; }

    /// <summary>
    /// GrantedAt and CreatedAt are plain DateTime, so each key must hold a parsable date. A JSON
    /// null throws, and a missing key leaves DateTime.MinValue.
    /// </summary>
    [JsonProperty(PropertyName = "granted_at")]
    public DateTime GrantedAt { get; set; }

    [JsonProperty(PropertyName = "created_at")]
    public DateTime CreatedAt { get; set; }
    /// <summary>
    /// As an int, an omitted count reads as 0, so callers cannot tell a real zero from a missing
    /// value.
    /// </summary>
    [JsonProperty(PropertyName = "count")]
    public int Count { get; set; }

    /// <summary>
    /// PostId, PostNumber and TopicId are non-nullable ints. An omitted key yields 0, but an
    /// explicit JSON null aborts deserialization of the whole reply, not just this entry.
    /// </summary>
    [JsonProperty(PropertyName = "post_id")]
    public int PostId { get; set; }

    [JsonProperty(PropertyName = "post_number")]
    public int PostNumber { get; set; }

    /// <summary>
    /// Matches a Badge.Id in RootObject.Badges. Nothing in these classes resolves the link, so any
    /// lookup happens outside them.
    /// </summary>
    [JsonProperty(PropertyName = "badge_id")]
    public int BadgeId { get; set; }

    /// <summary>
    /// UserId and GrantedById hold User.Id values; neither is resolved here, and a null GrantedById
    /// throws like the other non-nullable ints.
    /// </summary>
    [JsonProperty(PropertyName = "user_id")]
    public int UserId { get; set; }

    [JsonProperty(PropertyName = "granted_by_id")]
    public int GrantedById { get; set; }

    [JsonProperty(PropertyName = "topic_id")]
    public int TopicId { get; set; }
}

/// <summary>
/// Definitions for REST API see <a href="https://docs.discourse.org/"/>.
/// </summary>
[Obfuscation(Exclude = true, ApplyToMembers = true, Feature = "renaming")]
public class Badge
{
    /// <summary>
    /// The key that UserBadge.BadgeId points at. When badges are looked up by it, duplicate ids in
    /// the list are not detected.
    /// </summary>
    [JsonProperty(PropertyName = "id")]
    public int Id { get; set; }

    [JsonProperty(PropertyName = "name")]
    public string Name { get; set; }

    [JsonProperty(PropertyName = "description")]
    public string Description { get; set; }

    [JsonProperty(PropertyName = "grant_count")]
    public int GrantCount { get; set; }

    [JsonProperty(PropertyName = "allow_title")]
    public bool AllowTitle { get; set; }

    [JsonProperty(PropertyName = "multiple_grant")]
    public bool MultipleGrant { get; set; }

    [JsonProperty(PropertyName = "icon")]
    public string Icon { get; set; }

    /// <summary>
    /// Typed as object, so Json.NET keeps whatever token arrives. A JSON null stays null, and a
    /// nested object or array comes back as a Json.NET JToken, so callers must check the runtime
    /// type before use.
    /// </summary>
    [JsonProperty(PropertyName = "image")]
    public object Image { get; set; }

    [JsonProperty(PropertyName = "listable")]
    public bool Listable { get; set; }

    [JsonProperty(PropertyName = "enabled")]
    public bool Enabled { get; set; }

    [JsonProperty(PropertyName = "badge_grouping_id")]
    public int BadgeGroupingId { get; set; }

    /// <summary>
    /// The property is named System, so inside Badge an unqualified System.X resolves to this bool
    /// before the namespace. Code added to this class that needs the namespace should write
    /// global::System.
    /// </summary>
    [JsonProperty(PropertyName = "system")]
    public bool System { get; set; }

    [JsonProperty(PropertyName = "slug")]
    public string Slug { get; set; }

    [JsonProperty(PropertyName = "manually_grantable")]
    public bool ManuallyGrantable { get; set; }

    /// <summary>
    /// Matches a BadgeType.Id in RootObject.BadgeTypes; the lookup is done outside these classes.
    /// </summary>
    [JsonProperty(PropertyName = "badge_type_id")]
    public int BadgeTypeId { get; set; }
}

/// <summary>
/// Definitions for REST API see <a href="https://docs.discourse.org/"/>.
/// </summary>
[Obfuscation(Exclude = true, ApplyToMembers = true, Feature = "renaming")]
public class BadgeType
{
    [JsonProperty(PropertyName = "id")]
    public int Id { get; set; }

    [JsonProperty(PropertyName = "name")]
    public string Name { get; set; }

    /// <summary>
    /// Carried as received. RootObject.BadgeTypes keeps JSON order, so sorting by this value is
    /// left to consumers.
    /// </summary>
    [JsonProperty(PropertyName = "sort_order")]
    public int SortOrder { get; set; }
}

/// <summary>
/// Definitions for REST API see <a href="https://docs.discourse.org/"/>.
/// </summary>
[Obfuscation(Exclude = true, ApplyToMembers = true, Feature = "renaming")]
public class Topic
{
    /// <summary>
    /// The value that UserBadge.TopicId refers to.
    /// </summary>
    [JsonProperty(PropertyName = "id")]
    public int Id { get; set; }

    [JsonProperty(PropertyName = "title")]
    public string Title { get; set; }

    /// <summary>
    /// Kept next to Title as a separate string; neither is derived from the other here.
    /// </summary>
    [JsonProperty(PropertyName = "fancy_title")]
    public string FancyTitle { get; set; }

    [JsonProperty(PropertyName = "slug")]
    public string Slug { get; set; }

    [JsonProperty(PropertyName = "posts_count")]
    public int PostsCount { get; set; }
}

/// <summary>
/// Definitions for REST API see <a href="https://docs.discourse.org/"/>.
/// </summary>
[Obfuscation(Exclude = true, ApplyToMembers = true, Feature = "renaming")]
public class CustomFields
{
}

/// <summary>
/// Definitions for REST API see <a href="https://docs.discourse.org/"/>.
/// </summary>
[Obfuscation(Exclude = true, ApplyToMembers = true, Feature = "renaming")]
public class UserOption
{
    /// <summary>
    /// Repeats the owning user's id; nothing checks that it equals User.Id of the User holding this
    /// option.
    /// </summary>
    [JsonProperty(PropertyName = "user_id")]
    public int UserId { get; set; }

    [JsonProperty(PropertyName = "mailing_list_mode")]
    public bool MailingListMode { get; set; }

    /// <summary>
    /// Like EmailLevel and EmailMessagesLevel, this is a raw int code with no enum mapping, so the
    /// numbers pass through uninterpreted.
    /// </summary>
    [JsonProperty(PropertyName = "mailing_list_mode_frequency")]
    public int MailingListModeFrequency { get; set; }

    [JsonProperty(PropertyName = "email_digests")]
    public bool EmailDigests { get; set; }

    [JsonProperty(PropertyName = "email_level")]
    public int EmailLevel { get; set; }

    [JsonProperty(PropertyName = "email_messages_level")]
    public int EmailMessagesLevel { get; set; }

    [JsonProperty(PropertyName = "external_links_in_new_tab")]
    public bool ExternalLinksInNewTab { get; set; }

    [JsonProperty(PropertyName = "dynamic_favicon")]
    public bool DynamicFavicon { get; set; }

    [JsonProperty(PropertyName = "enable_quoting")]
    public bool EnableQuoting { get; set; }

    [JsonProperty(PropertyName = "enable_defer")]
    public bool EnableDefer { get; set; }

    /// <summary>
    /// Held as a bare int with no TimeSpan conversion; compare units with
    /// auto_track_topics_after_msecs before mixing the two. A number beyond Int32 range makes
    /// deserialization throw.
    /// </summary>
    [JsonProperty(PropertyName = "digest_after_minutes")]
    public int DigestAfterMinutes { get; set; }

    [JsonProperty(PropertyName = "automatically_unpin_topics")]
    public bool AutomaticallyUnpinTopics { get; set; }

    [JsonProperty(PropertyName = "auto_track_topics_after_msecs")]
    public int AutoTrackTopicsAfterMsecs { get; set; }

    [JsonProperty(PropertyName = "notification_level_when_replying")]
    public int NotificationLevelWhenReplying { get; set; }

    [JsonProperty(PropertyName = "new_topic_duration_minutes")]
    public int NewTopicDurationMinutes { get; set; }

    [JsonProperty(PropertyName = "email_previous_replies")]
    public int EmailPreviousReplies { get; set; }

    [JsonProperty(PropertyName = "email_in_reply_to")]
    public bool EmailInReplyTo { get; set; }

    [JsonProperty(PropertyName = "like_notification_frequency")]
    public int LikeNotificationFrequency { get; set; }

    [JsonProperty(PropertyName = "include_tl0_in_digests")]
    public bool IncludeTl0InDigests { get; set; }

    /// <summary>
    /// Unlike most lists here, this is List&lt;int&gt;, so each element must be a JSON integer and
    /// a null element throws. A missing key leaves the list null, not empty.
    /// </summary>
    [JsonProperty(PropertyName = "theme_ids")]
    public List<int> ThemeIds { get; set; }

    [JsonProperty(PropertyName = "theme_key_seq")]
    public int ThemeKeySeq { get; set; }

    [JsonProperty(PropertyName = "allow_private_messages")]
    public bool AllowPrivateMessages { get; set; }

    /// <summary>
    /// As object, a JSON integer arrives boxed as long, which is how Json.NET reads integers into
    /// object. Casting it straight to int throws InvalidCastException, so convert instead, for
    /// example with Convert.ToInt32.
    /// </summary>
    [JsonProperty(PropertyName = "homepage_id")]
    public object HomepageId { get; set; }

    [JsonProperty(PropertyName = "hide_profile_and_presence")]
    public bool HideProfileAndPresence { get; set; }

    [JsonProperty(PropertyName = "text_size")]
    public string TextSize { get; set; }

    [JsonProperty(PropertyName = "text_size_seq")]
    public int TextSizeSeq { get; set; }

    [JsonProperty(PropertyName = "title_count_mode")]
    public string TitleCountMode { get; set; }

    /// <summary>
    /// Same handling as User.Timezone: any token is accepted and null passes through.
    /// </summary>
    [JsonProperty(PropertyName = "timezone")]
    public object Timezone { get; set; }
}

/// <summary>
/// Definitions for REST API see <a href="https://docs.discourse.org/"/>.
/// </summary>
[Obfuscation(Exclude = true, ApplyToMembers = true, Feature = "renaming")]
public class User
{
    /// <summary>
    /// Referred to by UserBadge.UserId and UserOption.UserId.
    /// </summary>
    [JsonProperty(PropertyName = "id")]
    public int Id { get; set; }

    [JsonProperty(PropertyName = "username")]
    public string Username { get; set; }

    [JsonProperty(PropertyName = "name")]
    public string Name { get; set; }

    [JsonProperty(PropertyName = "avatar_template")]
    public string AvatarTemplate { get; set; }

    [JsonProperty(PropertyName = "email")]
    public string Email { get; set; }

    /// <summary>
    /// Lists of object, like this one and UnconfirmedEmails, accept any element token. Strings
    /// arrive as strings, nested objects as Json.NET JObject, so each element needs a type check.
    /// </summary>
    [JsonProperty(PropertyName = "secondary_emails")]
    public List<object> SecondaryEmails { get; set; }

    [JsonProperty(PropertyName = "unconfirmed_emails")]
    public List<object> UnconfirmedEmails { get; set; }

    /// <summary>
    /// A DateTime here, while LastSeenAt below is object. A JSON null here is skipped and leaves
    /// DateTime.MinValue, and LastSeenAt passes null through.
    /// </summary>
    [JsonProperty(PropertyName = "last_posted_at", NullValueHandling = NullValueHandling.Ignore)]
    public DateTime LastPostedAt { get; set; }

    /// <summary>
    /// Because the target is object, Json.NET's default date parsing can hand back a date-like
    /// string as a boxed DateTime rather than a string. Callers should accept both.
    /// </summary>
    [JsonProperty(PropertyName = "last_seen_at")]
    public object LastSeenAt { get; set; }

    [JsonProperty(PropertyName = "created_at")]
    public DateTime CreatedAt { get; set; }

    [JsonProperty(PropertyName = "ignored")]
    public bool Ignored { get; set; }

    [JsonProperty(PropertyName = "muted")]
    public bool Muted { get; set; }

    [JsonProperty(PropertyName = "can_ignore_user")]
    public bool CanIgnoreUser { get; set; }

    [JsonProperty(PropertyName = "can_mute_user")]
    public bool CanMuteUser { get; set; }

    [JsonProperty(PropertyName = "can_send_private_messages")]
    public bool CanSendPrivateMessages { get; set; }

    [JsonProperty(PropertyName = "can_send_private_message_to_user")]
    public bool CanSendPrivateMessageToUser { get; set; }

    /// <summary>
    /// Plain int; a JSON null here throws, and an omitted key reads as 0.
    /// </summary>
    [JsonProperty(PropertyName = "trust_level")]
    public int TrustLevel { get; set; }

    [JsonProperty(PropertyName = "moderator")]
    public bool Moderator { get; set; }

    [JsonProperty(PropertyName = "admin")]
    public bool Admin { get; set; }

    [JsonProperty(PropertyName = "title")]
    public object Title { get; set; }

    [JsonProperty(PropertyName = "badge_count")]
    public int BadgeCount { get; set; }

    /// <summary>
    /// CustomFields declares no properties, so under Json.NET's default missing-member handling
    /// every key inside custom_fields is dropped. Only the difference between null and an empty
    /// instance survives.
    /// </summary>
    [JsonProperty(PropertyName = "custom_fields")]
    public CustomFields CustomFields { get; set; }

    [JsonProperty(PropertyName = "time_read")]
    public int TimeRead { get; set; }

    [JsonProperty(PropertyName = "recent_time_read")]
    public int RecentTimeRead { get; set; }

    /// <summary>
    /// Boxed long when numeric, as with HomepageId; the other primary_group_* fields are object too
    /// and may each be null independently.
    /// </summary>
    [JsonProperty(PropertyName = "primary_group_id")]
    public object PrimaryGroupId { get; set; }

    [JsonProperty(PropertyName = "primary_group_name")]
    public object PrimaryGroupName { get; set; }

    [JsonProperty(PropertyName = "primary_group_flair_url")]
    public object PrimaryGroupFlairUrl { get; set; }

    [JsonProperty(PropertyName = "primary_group_flair_bg_color")]
    public object PrimaryGroupFlairBgColor { get; set; }

    [JsonProperty(PropertyName = "primary_group_flair_color")]
    public object PrimaryGroupFlairColor { get; set; }

    /// <summary>
    /// Held as object rather than Topic, so a featured topic arrives as a JObject. It needs
    /// ToObject&lt;Topic&gt;() or similar to use the Topic mapping.
    /// </summary>
    [JsonProperty(PropertyName = "featured_topic")]
    public object FeaturedTopic { get; set; }

    [JsonProperty(PropertyName = "timezone")]
    public object Timezone { get; set; }

    [JsonProperty(PropertyName = "staged")]
    public bool Staged { get; set; }

    [JsonProperty(PropertyName = "can_edit")]
    public bool CanEdit { get; set; }

    [JsonProperty(PropertyName = "can_edit_username")]
    public bool CanEditUsername { get; set; }

    [JsonProperty(PropertyName = "can_edit_email")]
    public bool CanEditEmail { get; set; }

    [JsonProperty(PropertyName = "can_edit_name")]
    public bool CanEditName { get; set; }

    /// <summary>
    /// Non-nullable, so a user without an uploaded avatar must send a number or omit the key; a
    /// JSON null throws.
    /// </summary>
    [JsonProperty(PropertyName = "uploaded_avatar_id")]
    public int UploadedAvatarId { get; set; }

    [JsonProperty(PropertyName = "has_title_badges")]
    public bool HasTitleBadges { get; set; }

    [JsonProperty(PropertyName = "pending_count")]
    public int PendingCount { get; set; }

    [JsonProperty(PropertyName = "profile_view_count")]
    public int ProfileViewCount { get; set; }

    [JsonProperty(PropertyName = "second_factor_enabled")]
    public bool SecondFactorEnabled { get; set; }

    [JsonProperty(PropertyName = "second_factor_backup_enabled")]
    public bool SecondFactorBackupEnabled { get; set; }

    [JsonProperty(PropertyName = "associated_accounts")]
    public List<object> AssociatedAccounts { get; set; }

    [JsonProperty(PropertyName = "post_count")]
    public int PostCount { get; set; }

    [JsonProperty(PropertyName = "can_be_deleted")]
    public bool CanBeDeleted { get; set; }

    [JsonProperty(PropertyName = "can_delete_all_posts")]
    public bool CanDeleteAllPosts { get; set; }

    [JsonProperty(PropertyName = "locale")]
    public object Locale { get; set; }

    /// <summary>
    /// Category ids are List&lt;object&gt; while ThemeIds and FeaturedUserBadgeIds are
    /// List&lt;int&gt;, so numeric entries here come back boxed as long and need conversion.
    /// </summary>
    [JsonProperty(PropertyName = "muted_category_ids")]
    public List<object> MutedCategoryIds { get; set; }

    [JsonProperty(PropertyName = "watched_tags")]
    public List<object> WatchedTags { get; set; }

    [JsonProperty(PropertyName = "watching_first_post_tags")]
    public List<object> WatchingFirstPostTags { get; set; }

    [JsonProperty(PropertyName = "tracked_tags")]
    public List<object> TrackedTags { get; set; }

    [JsonProperty(PropertyName = "muted_tags")]
    public List<object> MutedTags { get; set; }

    [JsonProperty(PropertyName = "tracked_category_ids")]
    public List<object> TrackedCategoryIds { get; set; }

    [JsonProperty(PropertyName = "watched_category_ids")]
    public List<object> WatchedCategoryIds { get; set; }

    [JsonProperty(PropertyName = "watched_first_post_category_ids")]
    public List<object> WatchedFirstPostCategoryIds { get; set; }

    [JsonProperty(PropertyName = "system_avatar_upload_id")]
    public object SystemAvatarUploadId { get; set; }

    [JsonProperty(PropertyName = "system_avatar_template")]
    public string SystemAvatarTemplate { get; set; }

    /// <summary>
    /// An int, unlike SystemAvatarUploadId above, so a JSON null here aborts deserialization
    /// instead of yielding null.
    /// </summary>
    [JsonProperty(PropertyName = "gravatar_avatar_upload_id")]
    public int GravatarAvatarUploadId { get; set; }

    [JsonProperty(PropertyName = "gravatar_avatar_template")]
    public string GravatarAvatarTemplate { get; set; }

    [JsonProperty(PropertyName = "muted_usernames")]
    public List<object> MutedUsernames { get; set; }

    [JsonProperty(PropertyName = "ignored_usernames")]
    public List<object> IgnoredUsernames { get; set; }

    [JsonProperty(PropertyName = "mailing_list_posts_per_day")]
    public int MailingListPostsPerDay { get; set; }

    [JsonProperty(PropertyName = "can_change_bio")]
    public bool CanChangeBio { get; set; }

    [JsonProperty(PropertyName = "can_change_location")]
    public bool CanChangeLocation { get; set; }

    [JsonProperty(PropertyName = "can_change_website")]
    public bool CanChangeWebsite { get; set; }

    /// <summary>
    /// Declared as object rather than a list, so an array here arrives as a JArray and must be
    /// enumerated through Json.NET.
    /// </summary>
    [JsonProperty(PropertyName = "user_api_keys")]
    public object UserApiKeys { get; set; }

    [JsonProperty(PropertyName = "user_auth_tokens")]
    public List<object> UserAuthTokens { get; set; }

    /// <summary>
    /// Entries can be used as ints directly. A null element throws, and a missing key leaves the
    /// list null.
    /// </summary>
    [JsonProperty(PropertyName = "featured_user_badge_ids")]
    public List<int> FeaturedUserBadgeIds { get; set; }

    [JsonProperty(PropertyName = "invited_by")]
    public object InvitedBy { get; set; }

    [JsonProperty(PropertyName = "groups")]
    public List<object> Groups { get; set; }

    [JsonProperty(PropertyName = "group_users")]
    public List<object> GroupUsers { get; set; }

    /// <summary>
    /// Null when user_option is absent, so read preferences only after a null check on this
    /// property.
    /// </summary>
    [JsonProperty(PropertyName = "user_option")]
    public UserOption UserOption { get; set; }
}

/// <summary>
/// Definitions for REST API see <a href="https://docs.discourse.org/"/>.
/// </summary>
[Obfuscation(Exclude = true, ApplyToMembers = true, Feature = "renaming")]
public class RootObject
{
    /// <summary>
    /// Every list here stays null, not empty, when its key is missing. A reply that carries only
    /// some keys leaves the rest null, so check each before iterating.
    /// </summary>
    [JsonProperty(PropertyName = "user_badges")]
    public List<UserBadge> UserBadges { get; set; }

    [JsonProperty(PropertyName = "badges")]
    public List<Badge> Badges { get; set; }

    [JsonProperty(PropertyName = "badge_types")]
    public List<BadgeType> BadgeTypes { get; set; }

    /// <summary>
    /// Users and User are mapped separately. Either can be null independently, and nothing here
    /// merges User into Users.
    /// </summary>
    [JsonProperty(PropertyName = "users")]
    public List<User> Users { get; set; }

    [JsonProperty(PropertyName = "topics")]
    public List<Topic> Topics { get; set; }

    /// <summary>
    /// A single nested User with the same mapping as each Users entry, including its UserOption and
    /// CustomFields.
    /// </summary>
    [JsonProperty(PropertyName = "user")]
    public User User { get; set; }
}
