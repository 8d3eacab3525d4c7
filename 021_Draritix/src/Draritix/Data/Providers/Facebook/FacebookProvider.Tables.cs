/*
 * Builds the column metadata for nested objects of the provider's ad creatives, asset feeds and
 * message threads by calling AddColumn once per field. Every call shares the same context: global
 * state, execution options, the SQL step, the target container metadata, and the catalog, schema
 * and table names. Each group method passes its columnPrefix and isNested values unchanged to
 * every AddColumn call it makes. A nested group is reached by calling another group method with
 * CombinePrefix(parentPrefix, key), isNested set to true and includeNested set to false, so that
 * group does not expand any child groups it guards behind includeNested. Every call to the full
 * AddColumn overload in this file passes true as the flag after the type name.
 */
using System.Collections.Generic;

using Draritix.Basics;
using Draritix.Data.Providers.OData;

using Newtonsoft.Json.Linq;


namespace Draritix.Data.Providers.Facebook;

public partial class FacebookProvider
{
  /// <summary>
  /// Add column metadata for image crop specifications.
  /// </summary>
  private void AddImageCropFields(GlobalState globalState, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, DataContainerMetadata containerMetadata, string catalogName, string schemaName, string tableName, string columnPrefix, bool isNested, bool includeNested)
  {
    // The crop keys are passed as column names exactly as written, digits and "x" included, and
    // each is declared with type "string". A crop specification is therefore exposed as one text
    // column per key. The group's columnPrefix is what places these seven columns under
    // image_crops when they are reached from AddCreativeFields.
    AddColumn(globalState, executionOptions, sqlExecutionStep, containerMetadata, catalogName, schemaName, tableName, "100x100", "string", true, columnPrefix, "Crop specification for 100x100.", isNested);
    AddColumn(globalState, executionOptions, sqlExecutionStep, containerMetadata, catalogName, schemaName, tableName, "100x72", "string", true, columnPrefix, "Crop specification for 100x72.", isNested);
    AddColumn(globalState, executionOptions, sqlExecutionStep, containerMetadata, catalogName, schemaName, tableName, "191x100", "string", true, columnPrefix, "Crop specification for 191x100.", isNested);
    AddColumn(globalState, executionOptions, sqlExecutionStep, containerMetadata, catalogName, schemaName, tableName, "400x150", "string", true, columnPrefix, "Crop specification for 400x150.", isNested);
    AddColumn(globalState, executionOptions, sqlExecutionStep, containerMetadata, catalogName, schemaName, tableName, "400x500", "string", true, columnPrefix, "Crop specification for 400x500.", isNested);
    AddColumn(globalState, executionOptions, sqlExecutionStep, containerMetadata, catalogName, schemaName, tableName, "600x360", "string", true, columnPrefix, "Crop specification for 600x360.", isNested);
    // All seven crop columns differ only in the key and in the description text. A new crop size
    // needs one more call with the same arguments and its own key, and no other change in this
    // method.
    AddColumn(globalState, executionOptions, sqlExecutionStep, containerMetadata, catalogName, schemaName, tableName, "90x160", "string", true, columnPrefix, "Crop specification for 90x160.", isNested);

  }

  /// <summary>
  /// Add column metadata for additional asset feed data.
  /// </summary>
  private void AddAdditionalDataFields(GlobalState globalState, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, DataContainerMetadata containerMetadata, string catalogName, string schemaName, string tableName, string columnPrefix, bool isNested, bool includeNested)
  {
    // brand_page_id is declared with type "decimal", the type name this file uses for most numeric
    // IDs. multi_share_end_card on the next line is declared "boolean", so the two additional_data
    // columns carry different value types under the same prefix.
    AddColumn(globalState, executionOptions, sqlExecutionStep, containerMetadata, catalogName, schemaName, tableName, "brand_page_id", "decimal", true, columnPrefix, "ID of the brand page associated with this Asset Feed.", isNested);
    AddColumn(globalState, executionOptions, sqlExecutionStep, containerMetadata, catalogName, schemaName, tableName, "multi_share_end_card", "boolean", true, columnPrefix, "The flag identifying whether using end card carousel ads.", isNested);

  }

  /// <summary>
  /// Add column metadata for asset feed specifications.
  /// </summary>
  private void AddAssetFeedSpecFields(GlobalState globalState, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, DataContainerMetadata containerMetadata, string catalogName, string schemaName, string tableName, string columnPrefix, bool isNested, bool includeNested)
  {
    // The descriptions in this group speak of lists, but every column is declared with type
    // "string". Each list-valued field, such as ad_formats, bodies, images or videos, is therefore
    // declared as a single text column rather than as further prefixed columns.
    AddColumn(globalState, executionOptions, sqlExecutionStep, containerMetadata, catalogName, schemaName, tableName, "ad_formats", "string", true, columnPrefix, "List of ad format spec in asset feed spec.", isNested);
    AddColumn(globalState, executionOptions, sqlExecutionStep, containerMetadata, catalogName, schemaName, tableName, "asset_customization_rules", "string", true, columnPrefix, "List of Target rules spec in asset feed spec.", isNested);
    AddColumn(globalState, executionOptions, sqlExecutionStep, containerMetadata, catalogName, schemaName, tableName, "autotranslate", "string", true, columnPrefix, "List of auto translated languages.", isNested);
    AddColumn(globalState, executionOptions, sqlExecutionStep, containerMetadata, catalogName, schemaName, tableName, "bodies", "string", true, columnPrefix, "List of ad body asset spec in asset feed spec.", isNested);
    // call_to_action_types is the plural, list-valued counterpart of call_to_action_type in the
    // creative group. Both are declared "string" and carry the same list of allowed values in
    // their descriptions, so a change to that list has to be made in both places.
    AddColumn(globalState, executionOptions, sqlExecutionStep, containerMetadata, catalogName, schemaName, tableName, "call_to_action_types", "string", true, columnPrefix, "List of ad call to action spec in asset feed spec: OPEN_LINK, LIKE_PAGE, SHOP_NOW, PLAY_GAME, INSTALL_APP, USE_APP, CALL, CALL_ME, INSTALL_MOBILE_APP, USE_MOBILE_APP, MOBILE_DOWNLOAD, BOOK_TRAVEL, LISTEN_MUSIC, WATCH_VIDEO, LEARN_MORE, SIGN_UP, DOWNLOAD, WATCH_MORE, NO_BUTTON, VISIT_PAGES_FEED, APPLY_NOW, BUY_NOW, GET_OFFER, GET_OFFER_VIEW, BUY_TICKETS, UPDATE_APP, GET_DIRECTIONS, BUY, MESSAGE_PAGE, DONATE, SUBSCRIBE, SAY_THANKS, SELL_NOW, SHARE, DONATE_NOW, GET_QUOTE, CONTACT_US, ORDER_NOW, ADD_TO_CART, VIDEO_ANNOTATION, MOMENTS, RECORD_NOW, GET_SHOWTIMES, LISTEN_NOW, WOODHENGE_SUPPORT, EVENT_RSVP, WHATSAPP_MESSAGE, FOLLOW_NEWS_STORYLINE, SEE_MORE.", isNested);
    AddColumn(globalState, executionOptions, sqlExecutionStep, containerMetadata, catalogName, schemaName, tableName, "captions", "string", true, columnPrefix, "List of ad caption asset spec in asset feed spec.", isNested);
    AddColumn(globalState, executionOptions, sqlExecutionStep, containerMetadata, catalogName, schemaName, tableName, "descriptions", "string", true, columnPrefix, "List of ad description asset spec in asset feed spec.", isNested);
    AddColumn(globalState, executionOptions, sqlExecutionStep, containerMetadata, catalogName, schemaName, tableName, "groups", "string", true, columnPrefix, "List of groups spec in asset feed spec.", isNested);
    AddColumn(globalState, executionOptions, sqlExecutionStep, containerMetadata, catalogName, schemaName, tableName, "images", "string", true, columnPrefix, "List of ad image asset spec in asset feed spec.", isNested);
    AddColumn(globalState, executionOptions, sqlExecutionStep, containerMetadata, catalogName, schemaName, tableName, "link_urls", "string", true, columnPrefix, "List of ad link urls asset spec in asset feed spec.", isNested);
    // optimization_type names one value rather than a list, yet it uses the same "string" type and
    // the same prefix as the list columns around it.
    AddColumn(globalState, executionOptions, sqlExecutionStep, containerMetadata, catalogName, schemaName, tableName, "optimization_type", "string", true, columnPrefix, "Optimization type (for language, placement, etc) used in asset feed.", isNested);
    AddColumn(globalState, executionOptions, sqlExecutionStep, containerMetadata, catalogName, schemaName, tableName, "titles", "string", true, columnPrefix, "List of ad title asset spec in asset feed spec.", isNested);
    AddColumn(globalState, executionOptions, sqlExecutionStep, containerMetadata, catalogName, schemaName, tableName, "videos", "string", true, columnPrefix, "List of ad video asset spec in asset feed spec.", isNested);

    // The additional_data group is declared only when includeNested is true. AddCreativeFields
    // calls this method with includeNested false, so on the creative path the asset_feed_spec
    // columns are declared but the brand_page_id and multi_share_end_card columns under
    // additional_data are not.
    if (includeNested)
    {
      // The child prefix is built from this group's own columnPrefix, so when the group itself
      // sits under a creative prefix, additional_data is nested beneath both. Passing false here
      // keeps additional_data from going any deeper, and passing true marks its two columns as
      // nested.
      AddAdditionalDataFields(globalState, executionOptions, sqlExecutionStep, containerMetadata, catalogName, schemaName, tableName, CombinePrefix(columnPrefix, "additional_data"), true, false);
    }

  }

  /// <summary>
  /// Add column metadata for ad creatives.
  /// </summary>
  private void AddCreativeFields(GlobalState globalState, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, DataContainerMetadata containerMetadata, string catalogName, string schemaName, string tableName, string columnPrefix, bool isNested, bool includeNested)
  {
    // The creative ID goes through the shorter overload of AddColumn, which takes no column name, type or
    // flag. Message threads instead declare their id through the full overload as a string.
    AddColumn(globalState, executionOptions, sqlExecutionStep, containerMetadata, catalogName, schemaName, tableName, columnPrefix, "The ID of this creative.", isNested);
    // Numeric IDs in the creative group, such as account_id, actor_id, object_id, product_set_id
    // and video_id, are declared "decimal". Changing that type name changes how every one of these
    // ID columns is described.
    AddColumn(globalState, executionOptions, sqlExecutionStep, containerMetadata, catalogName, schemaName, tableName, "account_id", "decimal", true, columnPrefix, "Account ID.", isNested);
    AddColumn(globalState, executionOptions, sqlExecutionStep, containerMetadata, catalogName, schemaName, tableName, "actor_id", "decimal", true, columnPrefix, "The actor ID (Page ID) of this creative.", isNested);
    AddColumn(globalState, executionOptions, sqlExecutionStep, containerMetadata, catalogName, schemaName, tableName, "adlabels", "string", true, columnPrefix, "List of Ad Labels that are associated with this creative.", isNested);
    AddColumn(globalState, executionOptions, sqlExecutionStep, containerMetadata, catalogName, schemaName, tableName, "applink_treatment", "string", true, columnPrefix, "Deep link fallback behavior for dynamic product ads if the app is not installed: deeplink_with_web_fallback, deeplink_with_appstore_fallback, web_only.", isNested);
    AddColumn(globalState, executionOptions, sqlExecutionStep, containerMetadata, catalogName, schemaName, tableName, "body", "string", true, columnPrefix, "The body of the ad. Not supported for video post creatives.", isNested);
    AddColumn(globalState, executionOptions, sqlExecutionStep, containerMetadata, catalogName, schemaName, tableName, "branded_content_sponsor_page_id", "decimal", true, columnPrefix, "Branded Content sponsor ID, creating ads using existing BC posts.", isNested);
    AddColumn(globalState, executionOptions, sqlExecutionStep, containerMetadata, catalogName, schemaName, tableName, "call_to_action_type", "string", true, columnPrefix, "The call to action button text and header text of legacy ads: OPEN_LINK, LIKE_PAGE, SHOP_NOW, PLAY_GAME, INSTALL_APP, USE_APP, CALL, CALL_ME, INSTALL_MOBILE_APP, USE_MOBILE_APP, MOBILE_DOWNLOAD, BOOK_TRAVEL, LISTEN_MUSIC, WATCH_VIDEO, LEARN_MORE, SIGN_UP, DOWNLOAD, WATCH_MORE, NO_BUTTON, VISIT_PAGES_FEED, APPLY_NOW, BUY_NOW, GET_OFFER, GET_OFFER_VIEW, BUY_TICKETS, UPDATE_APP, GET_DIRECTIONS, BUY, MESSAGE_PAGE, DONATE, SUBSCRIBE, SAY_THANKS, SELL_NOW, SHARE, DONATE_NOW, GET_QUOTE, CONTACT_US, ORDER_NOW, ADD_TO_CART, VIDEO_ANNOTATION, MOMENTS, RECORD_NOW, GET_SHOWTIMES, LISTEN_NOW, WOODHENGE_SUPPORT, EVENT_RSVP, WHATSAPP_MESSAGE, FOLLOW_NEWS_STORYLINE, SEE_MORE.", isNested);
    AddColumn(globalState, executionOptions, sqlExecutionStep, containerMetadata, catalogName, schemaName, tableName, "effective_instagram_story_id", "decimal", true, columnPrefix, "The ID of an Instagram post to use in an ad.", isNested);
    // effective_object_story_id is declared "string", unlike the decimal
    // effective_instagram_story_id just above it. Code that reads the two columns gets text for
    // this one and a number for the other.
    AddColumn(globalState, executionOptions, sqlExecutionStep, containerMetadata, catalogName, schemaName, tableName, "effective_object_story_id", "string", true, columnPrefix, "The ID of a page post to use in an ad, regardless of whether it's an organic or unpublished page post.", isNested);
    AddColumn(globalState, executionOptions, sqlExecutionStep, containerMetadata, catalogName, schemaName, tableName, "image_hash", "string", true, columnPrefix, "Image hash for an image you can use in creatives. If provided do not provide image_url. See image library for more details.", isNested);
    AddColumn(globalState, executionOptions, sqlExecutionStep, containerMetadata, catalogName, schemaName, tableName, "image_url", "string", true, columnPrefix, "A URL for the image for this creative. We save the image at this URL to the ad account's image library. If provided do not include image_hash.", isNested);
    AddColumn(globalState, executionOptions, sqlExecutionStep, containerMetadata, catalogName, schemaName, tableName, "instagram_actor_id", "decimal", true, columnPrefix, "Instagram actor ID.", isNested);
    AddColumn(globalState, executionOptions, sqlExecutionStep, containerMetadata, catalogName, schemaName, tableName, "instagram_permalink_url", "string", true, columnPrefix, "Instagram permalink.", isNested);
    // instagram_story_id keeps the decimal type of the other Instagram IDs. Its description points
    // to a different field name, but no column for that name is declared in this group.
    AddColumn(globalState, executionOptions, sqlExecutionStep, containerMetadata, catalogName, schemaName, tableName, "instagram_story_id", "decimal", true, columnPrefix, "The ID of an Instagram post for creating ads. This field will be deprecated in the future. Use SOURCE_INSTAGRAM_STORY_ID.", isNested);
    AddColumn(globalState, executionOptions, sqlExecutionStep, containerMetadata, catalogName, schemaName, tableName, "link_og_id", "decimal", true, columnPrefix, "The Open Graph (OG) ID for the link in this creative if the landing page has OG tags.", isNested);
    AddColumn(globalState, executionOptions, sqlExecutionStep, containerMetadata, catalogName, schemaName, tableName, "link_url", "string", true, columnPrefix, "Used to identify a specific landing tab on the Page (e.g. a Page tab app) by the Page tab's URL. See connection objects for retrieving Page tabs' URLs. The likes tab is not supported. app_data parameters may be added to the url to pass data to a tab app.", isNested);
    AddColumn(globalState, executionOptions, sqlExecutionStep, containerMetadata, catalogName, schemaName, tableName, "messenger_sponsored_message", "string", true, columnPrefix, "The JSON string of messenger sponsored message for this creative. See (docs/messenger-platform/reference/send-api) for more detail.", isNested);
    AddColumn(globalState, executionOptions, sqlExecutionStep, containerMetadata, catalogName, schemaName, tableName, "name", "string", true, columnPrefix, "The name of the creative in the creative library.", isNested);
    AddColumn(globalState, executionOptions, sqlExecutionStep, containerMetadata, catalogName, schemaName, tableName, "object_id", "decimal", true, columnPrefix, "The ID of the promoted_object or object that is relevant to the ad and ad type.", isNested);
    // object_story_id is declared "string", like effective_object_story_id. Both differ from the
    // decimal object_id, even though all three hold identifiers.
    AddColumn(globalState, executionOptions, sqlExecutionStep, containerMetadata, catalogName, schemaName, tableName, "object_story_id", "string", true, columnPrefix, "The ID of a page post to use in an ad. This ID can be retrieved by using the graph API to query the posts of the page. If an image is used in the post, it will be downloaded and available in your account's image library. If you create an unpublished page post inline via object_story_spec at the same time as creating the ad, this ID will be null. However the effective_object_story_id will be the ID of the page post regardless of whether it's an organic or unpublished page post.", isNested);
    AddColumn(globalState, executionOptions, sqlExecutionStep, containerMetadata, catalogName, schemaName, tableName, "object_type", "string", true, columnPrefix, "The type of object that is being advertised. Allowed values are: PAGE, DOMAIN, EVENT, STORE_ITEM: refers to an iTunes or Google Play store destination, SHARE: from a page, PHOTO, STATUS: of a page, VIDEO, APPLICATION: app on Facebook, INVALID: when an invalid object_id was specified such as a deleted object or if you do not have permission to see the object.In very few cases, this field may be empty if Facebook is unable to identify the type of advertised object.", isNested);
    AddColumn(globalState, executionOptions, sqlExecutionStep, containerMetadata, catalogName, schemaName, tableName, "object_url", "string", true, columnPrefix, "Destination URL for a link ads not connected to a page.", isNested);
    AddColumn(globalState, executionOptions, sqlExecutionStep, containerMetadata, catalogName, schemaName, tableName, "product_set_id", "decimal", true, columnPrefix, "The ID of the product set for this creative. See dynamic product ads for more detail.", isNested);
    // status is a plain string column. The allowed values appear only in the description text, so
    // nothing in this declaration limits the values to those listed.
    AddColumn(globalState, executionOptions, sqlExecutionStep, containerMetadata, catalogName, schemaName, tableName, "status", "string", true, columnPrefix, "The status of this creative: ACTIVE, DELETED.", isNested);
    AddColumn(globalState, executionOptions, sqlExecutionStep, containerMetadata, catalogName, schemaName, tableName, "template_url", "string", true, columnPrefix, "The Tracking URL for dynamic product ads. See dynamic product ads for more detail.", isNested);
    AddColumn(globalState, executionOptions, sqlExecutionStep, containerMetadata, catalogName, schemaName, tableName, "thumbnail_url", "string", true, columnPrefix, "The URL to a thumbnail for this creative. You can optionally request dimensions of this thumbnail by providing the thumbnail_width and thumbnail_height parameters. See example for more detail.", isNested);
    AddColumn(globalState, executionOptions, sqlExecutionStep, containerMetadata, catalogName, schemaName, tableName, "title", "string", true, columnPrefix, "Title for a link ad (not connected to a Page).", isNested);
    AddColumn(globalState, executionOptions, sqlExecutionStep, containerMetadata, catalogName, schemaName, tableName, "url_tags", "string", true, columnPrefix, "A set of query string parameters which will replace or be appended to urls clicked from page post ads, message of the post, and canvas app install creatives only.", isNested);
    // use_page_actor_override is the only "boolean" column in the creative group. Every other
    // flag-like field here is declared as a string or a decimal.
    AddColumn(globalState, executionOptions, sqlExecutionStep, containerMetadata, catalogName, schemaName, tableName, "use_page_actor_override", "boolean", true, columnPrefix, "If this is true, we will show the page actor for mobile app ads.", isNested);
    AddColumn(globalState, executionOptions, sqlExecutionStep, containerMetadata, catalogName, schemaName, tableName, "video_id", "decimal", true, columnPrefix, "The ID of the video in this creative.", isNested);

    // Only a caller that passes includeNested true gets the five nested groups below. A creative
    // reached with includeNested false declares only its own flat columns, from the ID through
    // video_id.
    if (includeNested)
    {
      // Each group receives CombinePrefix(columnPrefix, key) as its prefix, so the outer columnPrefix is
      // carried down into every nested group.
      AddAssetFeedSpecFields(globalState, executionOptions, sqlExecutionStep, containerMetadata, catalogName, schemaName, tableName, CombinePrefix(columnPrefix, "asset_feed_spec"), true, false);
      // Image crop columns go under the image_crops key. Because AddImageCropFields declares only
      // flat columns, this call adds exactly seven columns, and each one carries isNested true.
      AddImageCropFields(globalState, executionOptions, sqlExecutionStep, containerMetadata, catalogName, schemaName, tableName, CombinePrefix(columnPrefix, "image_crops"), true, false);
      // Object story spec columns are declared under the object_story_spec key. The child gets
      // includeNested false like its siblings, so whether it adds anything beyond its own columns
      // depends on how that method uses the flag.
      AddObjectStorySpecFields(globalState, executionOptions, sqlExecutionStep, containerMetadata, catalogName, schemaName, tableName, CombinePrefix(columnPrefix, "object_story_spec"), true, false);
      // The key passed here is platform_customizations, so whatever columns
      // AddInstagramMediaFields declares are prefixed with that key rather than with a name taken
      // from the method.
      AddInstagramMediaFields(globalState, executionOptions, sqlExecutionStep, containerMetadata, catalogName, schemaName, tableName, CombinePrefix(columnPrefix, "platform_customizations"), true, false);
      // In the same way, the columns declared by AddDeepLinkPlatforms are placed under
      // template_url_spec. That sits next to the flat template_url column declared earlier in this
      // method, so the two must keep distinct names.
      AddDeepLinkPlatforms(globalState, executionOptions, sqlExecutionStep, containerMetadata, catalogName, schemaName, tableName, CombinePrefix(columnPrefix, "template_url_spec"), true, false);

    }

  }

  /// <summary>
  /// Add column metadata for message threads.
  /// </summary>
  private void AddMessageThreadFields(GlobalState globalState, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, DataContainerMetadata containerMetadata, string catalogName, string schemaName, string tableName, string columnPrefix, bool isNested, bool includeNested)
  {
    // The thread ID is declared through the full overload with the explicit name "id" and type
    // "string". Its name is therefore the literal "id" combined with columnPrefix, not derived
    // from the prefix alone.
    AddColumn(globalState, executionOptions, sqlExecutionStep, containerMetadata, catalogName, schemaName, tableName, "id", "string", true, columnPrefix, "The unique ID for this message thread.", isNested);
    AddColumn(globalState, executionOptions, sqlExecutionStep, containerMetadata, catalogName, schemaName, tableName, "comments", "string", true, columnPrefix, "The messages in this thread.", isNested);
    AddColumn(globalState, executionOptions, sqlExecutionStep, containerMetadata, catalogName, schemaName, tableName, "to", "string", true, columnPrefix, "Profiles that are subscribed to the thread.", isNested);
    // unread and unseen are the only "int32" columns in this file, so message counts are exposed
    // as 32-bit integers rather than as decimals like the ID columns.
    AddColumn(globalState, executionOptions, sqlExecutionStep, containerMetadata, catalogName, schemaName, tableName, "unread", "int32", true, columnPrefix, "The amount of messages that are unread by the session profil.", isNested);
    AddColumn(globalState, executionOptions, sqlExecutionStep, containerMetadata, catalogName, schemaName, tableName, "unseen", "int32", true, columnPrefix, "The amount of messages that are unseen by the session profile.", isNested);
    // updated_time is the only "datetime" column in this file. Changing how date types are mapped
    // affects only this thread column among the groups shown here.
    AddColumn(globalState, executionOptions, sqlExecutionStep, containerMetadata, catalogName, schemaName, tableName, "updated_time", "datetime", true, columnPrefix, "When the thread was last updated.", isNested);

  }

  /// <summary>
  /// Add column metadata for apps.
  /// </summary>
  private void AddAppFields2(GlobalState globalState, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, DataContainerMetadata containerMetadata, string catalogName, string schemaName, string tableName, string columnPrefix, bool isNested, bool includeNested)
  {
    // The app group declares a single column through the short overload, the same one the creative
    // ID uses. The only inputs that shape this column are columnPrefix, the description and
    // isNested.
    AddColumn(globalState, executionOptions, sqlExecutionStep, containerMetadata, catalogName, schemaName, tableName, columnPrefix, "The app ID.", isNested);
  }

}
