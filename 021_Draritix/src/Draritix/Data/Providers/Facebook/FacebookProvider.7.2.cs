/*
 * Registers the columns of several nested record shapes on one DataContainerMetadata by calling
 * AddRecordField once per field, with a name, a type-name string, a nullability flag, the caller's
 * path and a description. Every method takes the same parameter list and passes the shared
 * globalState, executionOptions, sqlExecutionStep, containerMetadata, tableName, tableAlias and
 * columnPrefix through unchanged, so all fields go into the same container under the same table
 * naming. Nesting is carried only by path: when recursive is true, a method calls the builder for
 * each nested record with a path that AddToDescription derives from the current path and a segment
 * name. Those nested calls always pass isSelectable true and recursive false, so expansion stops
 * one level below the method that was called first. Fields are registered in the order of the
 * calls.
 */
using System.Runtime.InteropServices;
using Draritix.Basics;
using Draritix.Data.Universal.ADO;
using Draritix.Data.Universal.DataSourceInterfaces;
using Draritix.Data.Universal.Error;
using Draritix.Data.Universal.QueryProcessor.PseudoTableInterfaces;
using Draritix.Data.Universal.QueryProcessor.SqlAnalyzer;
using System.Data.Common;
using Draritix.Data.Providers.OData;
using Draritix.Data.Universal.Sharing;

namespace Draritix.Data.Providers.Facebook
{
  public partial class FacebookProvider : ODataWithOAuthProvider
  {
    /// <summary>
    /// Registers two page-level identifier columns and, when recursive is true, five nested groups
    /// under link_data, photo_data, template_data, text_data and video_data. The caller's
    /// isSelectable applies only to the two own fields; every nested group is added with
    /// isSelectable true and recursive false. AddCreatedCreative calls this method under
    /// object_story_spec with recursive false, so from there only the two columns below are added
    /// and none of the five groups.
    /// </summary>
    private void
      
        
          AddCreatedAdFormat  // [createdAdFormat]
        
      (
        GlobalState globalState,
        ExecutionOptions executionOptions,
        SqlExecutionStep sqlExecutionStep, 
        DataContainerMetadata containerMetadata,
        string               tableName, string tableAlias, string columnPrefix, string path,
        bool                isSelectable,
        bool recursive
        
           )  // [createdAdFormat]
      {
        
      
        // Numeric identifiers in these methods use the type name "decimal", while composite post
        // IDs such as object_story_id and the message thread id use "string". Every field in this
        // file passes canBeNull true, and every call that uses this long overload leaves
        // dataFormat and resultMapping null.
        AddRecordField( // 1
          globalState,
          executionOptions, 
          sqlExecutionStep,
          containerMetadata,
          tableName, tableAlias, columnPrefix,
          "instagram_actor_id", // alias1
          "decimal", // type
          true, // canBeNull
          path,
          "The Instagram user account that the story will be posted to.", //description
          isSelectable,
          null, //dataFormat
          null  //resultMapping
        );
        
      
        // Only the alias, type name and description differ between this call and the one above.
        // The description mentions role requirements, but nothing in this call checks them; the
        // text is only stored as the field's description.
        AddRecordField( // 2
          globalState,
          executionOptions, 
          sqlExecutionStep,
          containerMetadata,
          tableName, tableAlias, columnPrefix,
          "page_id", // alias1
          "decimal", // type
          true, // canBeNull
          path,
          "ID of a Facebook page. An unpublished page post will be created on this page. User must have Admin or Editor role for this page.", //description
          isSelectable,
          null, //dataFormat
          null  //resultMapping
        );
        
        // With recursive false this method stops after the two fields above. That is the case
        // whenever another builder in this file calls it.
        if (recursive)
        {
          
          // Each nested builder receives a path that AddToDescription derives from this method's
          // path and the segment name. That derived path is how the nested fields are told apart
          // from fields with the same alias at other levels.
          AddCreatedLinkData (
        globalState,
        executionOptions, 
        sqlExecutionStep,
        containerMetadata,
        tableName, tableAlias, columnPrefix, AddToDescription(path, "link_data"),
        true,false    );
          
          // The photo_data group is built by its own method, AddCreatedPhotoData. It is still
          // forwarded the same table name, alias and column prefix as the two fields above.
          AddCreatedPhotoData (
        globalState,
        executionOptions, 
        sqlExecutionStep,
        containerMetadata,
        tableName, tableAlias, columnPrefix, AddToDescription(path, "photo_data"),
        true,false    );
          
          // template_data is built by AddCreatedLinkData, the same method used for link_data. The
          // two groups therefore get identical field sets, and only the path segment passed to
          // AddToDescription tells them apart.
          AddCreatedLinkData (
        globalState,
        executionOptions, 
        sqlExecutionStep,
        containerMetadata,
        tableName, tableAlias, columnPrefix, AddToDescription(path, "template_data"),
        true,false    );
          
          // The text_data group follows the same pattern: the path is extended with its segment,
          // isSelectable is true, and recursive is false.
          AddCreatedTextData (
        globalState,
        executionOptions, 
        sqlExecutionStep,
        containerMetadata,
        tableName, tableAlias, columnPrefix, AddToDescription(path, "text_data"),
        true,false    );
          
          // video_data is the last of the five nested groups. Because the nested builders run in
          // this order, their columns are registered in the order link, photo, template, text and
          // video.
          AddCreatedVideoData (
        globalState,
        executionOptions, 
        sqlExecutionStep,
        containerMetadata,
        tableName, tableAlias, columnPrefix, AddToDescription(path, "video_data"),
        true,false    );
          
        }
        
      }
    
    /// <summary>
    /// Registers four media fields for one platform-specific customization and, when recursive is
    /// true, an image_crops group. AddCreatedFacebookCustomization calls this method under the
    /// instagram segment with recursive false, so in that case only these four columns are added
    /// and the crops are not.
    /// </summary>
    private void
      
        
          AddCreatedCustomizationMap  // [createdCustomizationMap]
        
      (
        GlobalState globalState,
        ExecutionOptions executionOptions,
        SqlExecutionStep sqlExecutionStep, 
        DataContainerMetadata containerMetadata,
        string               tableName, string tableAlias, string columnPrefix, string path,
        bool                isSelectable,
        bool recursive
        
           )  // [createdCustomizationMap]
      {
        
      
        // A list-valued field is registered as a single "string" column. The type name carries no
        // element structure, so a list's contents are not split into separate columns.
        AddRecordField( // 1
          globalState,
          executionOptions, 
          sqlExecutionStep,
          containerMetadata,
          tableName, tableAlias, columnPrefix,
          "caption_ids", // alias1
          "string", // type
          true, // canBeNull
          path,
          "List of video captions that should apply to the platform specific video.", //description
          isSelectable,
          null, //dataFormat
          null  //resultMapping
        );
        
      
        // image_hash and image_url are also registered by AddCreatedCreative. These calls receive
        // this method's own path value, not the creative's.
        AddRecordField( // 2
          globalState,
          executionOptions, 
          sqlExecutionStep,
          containerMetadata,
          tableName, tableAlias, columnPrefix,
          "image_hash", // alias1
          "string", // type
          true, // canBeNull
          path,
          "The image used for the platform specific media.", //description
          isSelectable,
          null, //dataFormat
          null  //resultMapping
        );
        
      
        // Like the other URL fields in this file, the image URL is a plain nullable string with no
        // dataFormat.
        AddRecordField( // 3
          globalState,
          executionOptions, 
          sqlExecutionStep,
          containerMetadata,
          tableName, tableAlias, columnPrefix,
          "image_url", // alias1
          "string", // type
          true, // canBeNull
          path,
          "The URL of the image used for the platform specific media.", //description
          isSelectable,
          null, //dataFormat
          null  //resultMapping
        );
        
      
        // video_id uses "decimal" while the two image fields above use "string". Changing a type
        // name here changes only the type registered for this one field.
        AddRecordField( // 4
          globalState,
          executionOptions, 
          sqlExecutionStep,
          containerMetadata,
          tableName, tableAlias, columnPrefix,
          "video_id", // alias1
          "decimal", // type
          true, // canBeNull
          path,
          "The ID of the video used for the platform specific media.", //description
          isSelectable,
          null, //dataFormat
          null  //resultMapping
        );
        
        // Only this branch depends on recursive. Without it, this method adds exactly four
        // columns.
        if (recursive)
        {
          
          // AddCreatedImageCrops adds seven string columns under the derived path and has no
          // nested groups of its own. The recursive false passed here therefore changes nothing
          // for that call.
          AddCreatedImageCrops (
        globalState,
        executionOptions, 
        sqlExecutionStep,
        containerMetadata,
        tableName, tableAlias, columnPrefix, AddToDescription(path, "image_crops"),
        true,false    );
          
        }
        
      }
    
    /// <summary>
    /// Has no fields of its own, so with recursive false it registers nothing. AddCreatedCreative
    /// calls it that way for platform_customizations, which adds no columns there. Only a direct
    /// call with recursive true reaches the instagram customization map, and that call adds four
    /// columns.
    /// </summary>
    private void
      
        
          AddCreatedFacebookCustomization  // [createdFacebookCust]
        
      (
        GlobalState globalState,
        ExecutionOptions executionOptions,
        SqlExecutionStep sqlExecutionStep, 
        DataContainerMetadata containerMetadata,
        string               tableName, string tableAlias, string columnPrefix, string path,
        bool                isSelectable,
        bool recursive
        
           )  // [createdFacebookCust]
      {
        
        // Everything this method contributes lies inside this branch.
        if (recursive)
        {
          
          // The instagram map is added with recursive false, so its own image_crops group is not
          // expanded from here.
          AddCreatedCustomizationMap (
        globalState,
        executionOptions, 
        sqlExecutionStep,
        containerMetadata,
        tableName, tableAlias, columnPrefix, AddToDescription(path, "instagram"),
        true,false    );
          
        }
        
      }
    
    /// <summary>
    /// Registers seven string columns, one per crop size, and ignores recursive because it has no
    /// nested groups. The names begin with a digit and are passed to AddRecordField exactly as
    /// written. AddCreatedCreative and AddCreatedCustomizationMap both call this method, each under
    /// an image_crops segment of their own path.
    /// </summary>
    private void
      
        
          AddCreatedImageCrops  // [createdImageCrops]
        
      (
        GlobalState globalState,
        ExecutionOptions executionOptions,
        SqlExecutionStep sqlExecutionStep, 
        DataContainerMetadata containerMetadata,
        string               tableName, string tableAlias, string columnPrefix, string path,
        bool                isSelectable,
        bool recursive
        
           )  // [createdImageCrops]
      {
        
      
        // Each crop specification is registered as one string column, so its contents are not
        // broken into separate numeric columns.
        AddRecordField( // 1
          globalState,
          executionOptions, 
          sqlExecutionStep,
          containerMetadata,
          tableName, tableAlias, columnPrefix,
          "100x100", // alias1
          "string", // type
          true, // canBeNull
          path,
          "Crop specification for 100x100.", //description
          isSelectable,
          null, //dataFormat
          null  //resultMapping
        );
        
      
        // Same field shape as the previous crop: "string" type, nullable, and the caller's
        // isSelectable.
        AddRecordField( // 2
          globalState,
          executionOptions, 
          sqlExecutionStep,
          containerMetadata,
          tableName, tableAlias, columnPrefix,
          "100x72", // alias1
          "string", // type
          true, // canBeNull
          path,
          "Crop specification for 100x72.", //description
          isSelectable,
          null, //dataFormat
          null  //resultMapping
        );
        
      
        AddRecordField( // 3
          globalState,
          executionOptions, 
          sqlExecutionStep,
          containerMetadata,
          tableName, tableAlias, columnPrefix,
          "191x100", // alias1
          "string", // type
          true, // canBeNull
          path,
          "Crop specification for 191x100.", //description
          isSelectable,
          null, //dataFormat
          null  //resultMapping
        );
        
      
        AddRecordField( // 4
          globalState,
          executionOptions, 
          sqlExecutionStep,
          containerMetadata,
          tableName, tableAlias, columnPrefix,
          "400x150", // alias1
          "string", // type
          true, // canBeNull
          path,
          "Crop specification for 400x150.", //description
          isSelectable,
          null, //dataFormat
          null  //resultMapping
        );
        
      
        AddRecordField( // 5
          globalState,
          executionOptions, 
          sqlExecutionStep,
          containerMetadata,
          tableName, tableAlias, columnPrefix,
          "400x500", // alias1
          "string", // type
          true, // canBeNull
          path,
          "Crop specification for 400x500.", //description
          isSelectable,
          null, //dataFormat
          null  //resultMapping
        );
        
      
        AddRecordField( // 6
          globalState,
          executionOptions, 
          sqlExecutionStep,
          containerMetadata,
          tableName, tableAlias, columnPrefix,
          "600x360", // alias1
          "string", // type
          true, // canBeNull
          path,
          "Crop specification for 600x360.", //description
          isSelectable,
          null, //dataFormat
          null  //resultMapping
        );
        
      
        // The seven sizes follow the ordinal string order of their names. That is why "90x160"
        // comes after "600x360": the character '9' sorts after '6'.
        AddRecordField( // 7
          globalState,
          executionOptions, 
          sqlExecutionStep,
          containerMetadata,
          tableName, tableAlias, columnPrefix,
          "90x160", // alias1
          "string", // type
          true, // canBeNull
          path,
          "Crop specification for 90x160.", //description
          isSelectable,
          null, //dataFormat
          null  //resultMapping
        );
        
      }
    
    /// <summary>
    /// Registers two fields for additional asset-feed data: a brand page identifier typed "decimal"
    /// and a flag typed "boolean". recursive is accepted for the shared signature but has no effect
    /// here. This method is reached from AddCreatedAssetFeedSpec under the additional_data segment,
    /// but only when that method itself runs with recursive true.
    /// </summary>
    private void
      
        
          AddCreatedAdditionalDatum  // [createdAdditionalDatum]
        
      (
        GlobalState globalState,
        ExecutionOptions executionOptions,
        SqlExecutionStep sqlExecutionStep, 
        DataContainerMetadata containerMetadata,
        string               tableName, string tableAlias, string columnPrefix, string path,
        bool                isSelectable,
        bool recursive
        
           )  // [createdAdditionalDatum]
      {
        
      
        // The brand page id follows the same decimal-identifier convention as page_id and actor_id
        // elsewhere in this file.
        AddRecordField( // 1
          globalState,
          executionOptions, 
          sqlExecutionStep,
          containerMetadata,
          tableName, tableAlias, columnPrefix,
          "brand_page_id", // alias1
          "decimal", // type
          true, // canBeNull
          path,
          "ID of the brand page associated with this Asset Feed.", //description
          isSelectable,
          null, //dataFormat
          null  //resultMapping
        );
        
      
        // "boolean" is the flag type name used in this file. The only other boolean field is
        // use_page_actor_override in AddCreatedCreative.
        AddRecordField( // 2
          globalState,
          executionOptions, 
          sqlExecutionStep,
          containerMetadata,
          tableName, tableAlias, columnPrefix,
          "multi_share_end_card", // alias1
          "boolean", // type
          true, // canBeNull
          path,
          "The flag identifying whether using end card carousel ads.", //description
          isSelectable,
          null, //dataFormat
          null  //resultMapping
        );
        
      }
    
    /// <summary>
    /// Registers thirteen asset-feed fields, every one of them typed "string", including the
    /// list-valued ones. When recursive is true it also adds additional_data, for fifteen columns
    /// in all. AddCreatedCreative calls it with recursive false, which yields exactly the thirteen.
    /// </summary>
    private void
      
        
          AddCreatedAssetFeedSpec  // [createdAssetFeedSpec]
        
      (
        GlobalState globalState,
        ExecutionOptions executionOptions,
        SqlExecutionStep sqlExecutionStep, 
        DataContainerMetadata containerMetadata,
        string               tableName, string tableAlias, string columnPrefix, string path,
        bool                isSelectable,
        bool recursive
        
           )  // [createdAssetFeedSpec]
      {
        
      
        // Each asset-feed list, such as ad_formats, is one string column rather than a set of
        // child columns, so no nested builder is involved here.
        AddRecordField( // 1
          globalState,
          executionOptions, 
          sqlExecutionStep,
          containerMetadata,
          tableName, tableAlias, columnPrefix,
          "ad_formats", // alias1
          "string", // type
          true, // canBeNull
          path,
          "List of ad format spec in asset feed spec.", //description
          isSelectable,
          null, //dataFormat
          null  //resultMapping
        );
        
      
        AddRecordField( // 2
          globalState,
          executionOptions, 
          sqlExecutionStep,
          containerMetadata,
          tableName, tableAlias, columnPrefix,
          "asset_customization_rules", // alias1
          "string", // type
          true, // canBeNull
          path,
          "List of Target rules spec in asset feed spec.", //description
          isSelectable,
          null, //dataFormat
          null  //resultMapping
        );
        
      
        AddRecordField( // 3
          globalState,
          executionOptions, 
          sqlExecutionStep,
          containerMetadata,
          tableName, tableAlias, columnPrefix,
          "autotranslate", // alias1
          "string", // type
          true, // canBeNull
          path,
          "List of auto translated languages.", //description
          isSelectable,
          null, //dataFormat
          null  //resultMapping
        );
        
      
        AddRecordField( // 4
          globalState,
          executionOptions, 
          sqlExecutionStep,
          containerMetadata,
          tableName, tableAlias, columnPrefix,
          "bodies", // alias1
          "string", // type
          true, // canBeNull
          path,
          "List of ad body asset spec in asset feed spec.", //description
          isSelectable,
          null, //dataFormat
          null  //resultMapping
        );
        
      
        // The description lists the call-to-action values, but nothing in this call restricts a
        // column's values to that list. The same list also appears in the description of
        // call_to_action_type in AddCreatedCreative, and editing one copy does not change the
        // other.
        AddRecordField( // 5
          globalState,
          executionOptions, 
          sqlExecutionStep,
          containerMetadata,
          tableName, tableAlias, columnPrefix,
          "call_to_action_types", // alias1
          "string", // type
          true, // canBeNull
          path,
          "List of ad call to action spec in asset feed spec: OPEN_LINK, LIKE_PAGE, SHOP_NOW, PLAY_GAME, INSTALL_APP, USE_APP, CALL, CALL_ME, INSTALL_MOBILE_APP, USE_MOBILE_APP, MOBILE_DOWNLOAD, BOOK_TRAVEL, LISTEN_MUSIC, WATCH_VIDEO, LEARN_MORE, SIGN_UP, DOWNLOAD, WATCH_MORE, NO_BUTTON, VISIT_PAGES_FEED, APPLY_NOW, BUY_NOW, GET_OFFER, GET_OFFER_VIEW, BUY_TICKETS, UPDATE_APP, GET_DIRECTIONS, BUY, MESSAGE_PAGE, DONATE, SUBSCRIBE, SAY_THANKS, SELL_NOW, SHARE, DONATE_NOW, GET_QUOTE, CONTACT_US, ORDER_NOW, ADD_TO_CART, VIDEO_ANNOTATION, MOMENTS, RECORD_NOW, GET_SHOWTIMES, LISTEN_NOW, WOODHENGE_SUPPORT, EVENT_RSVP, WHATSAPP_MESSAGE, FOLLOW_NEWS_STORYLINE, SEE_MORE.", //description
          isSelectable,
          null, //dataFormat
          null  //resultMapping
        );
        
      
        AddRecordField( // 6
          globalState,
          executionOptions, 
          sqlExecutionStep,
          containerMetadata,
          tableName, tableAlias, columnPrefix,
          "captions", // alias1
          "string", // type
          true, // canBeNull
          path,
          "List of ad caption asset spec in asset feed spec.", //description
          isSelectable,
          null, //dataFormat
          null  //resultMapping
        );
        
      
        AddRecordField( // 7
          globalState,
          executionOptions, 
          sqlExecutionStep,
          containerMetadata,
          tableName, tableAlias, columnPrefix,
          "descriptions", // alias1
          "string", // type
          true, // canBeNull
          path,
          "List of ad description asset spec in asset feed spec.", //description
          isSelectable,
          null, //dataFormat
          null  //resultMapping
        );
        
      
        AddRecordField( // 8
          globalState,
          executionOptions, 
          sqlExecutionStep,
          containerMetadata,
          tableName, tableAlias, columnPrefix,
          "groups", // alias1
          "string", // type
          true, // canBeNull
          path,
          "List of groups spec in asset feed spec.", //description
          isSelectable,
          null, //dataFormat
          null  //resultMapping
        );
        
      
        // images, videos and the other asset lists are registered in the same way as bodies and
        // titles: as a string column with no resultMapping.
        AddRecordField( // 9
          globalState,
          executionOptions, 
          sqlExecutionStep,
          containerMetadata,
          tableName, tableAlias, columnPrefix,
          "images", // alias1
          "string", // type
          true, // canBeNull
          path,
          "List of ad image asset spec in asset feed spec.", //description
          isSelectable,
          null, //dataFormat
          null  //resultMapping
        );
        
      
        AddRecordField( // 10
          globalState,
          executionOptions, 
          sqlExecutionStep,
          containerMetadata,
          tableName, tableAlias, columnPrefix,
          "link_urls", // alias1
          "string", // type
          true, // canBeNull
          path,
          "List of ad link urls asset spec in asset feed spec.", //description
          isSelectable,
          null, //dataFormat
          null  //resultMapping
        );
        
      
        // optimization_type is a single value, not a list, yet it is registered with the same
        // "string" shape as its neighbors.
        AddRecordField( // 11
          globalState,
          executionOptions, 
          sqlExecutionStep,
          containerMetadata,
          tableName, tableAlias, columnPrefix,
          "optimization_type", // alias1
          "string", // type
          true, // canBeNull
          path,
          "Optimization type (for language, placement, etc) used in asset feed.", //description
          isSelectable,
          null, //dataFormat
          null  //resultMapping
        );
        
      
        AddRecordField( // 12
          globalState,
          executionOptions, 
          sqlExecutionStep,
          containerMetadata,
          tableName, tableAlias, columnPrefix,
          "titles", // alias1
          "string", // type
          true, // canBeNull
          path,
          "List of ad title asset spec in asset feed spec.", //description
          isSelectable,
          null, //dataFormat
          null  //resultMapping
        );
        
      
        AddRecordField( // 13
          globalState,
          executionOptions, 
          sqlExecutionStep,
          containerMetadata,
          tableName, tableAlias, columnPrefix,
          "videos", // alias1
          "string", // type
          true, // canBeNull
          path,
          "List of ad video asset spec in asset feed spec.", //description
          isSelectable,
          null, //dataFormat
          null  //resultMapping
        );
        
        // This is the only nested group of an asset feed spec. It is skipped whenever recursive is
        // false.
        if (recursive)
        {
          
          // additional_data adds the brand page identifier and the flag, which brings a direct
          // recursive call of this method to fifteen columns.
          AddCreatedAdditionalDatum (
        globalState,
        executionOptions, 
        sqlExecutionStep,
        containerMetadata,
        tableName, tableAlias, columnPrefix, AddToDescription(path, "additional_data"),
        true,false    );
          
        }
        
      }
    
    /// <summary>
    /// Registers thirty-one fields of an ad creative and, when recursive is true, five nested
    /// groups: asset_feed_spec, image_crops, object_story_spec, platform_customizations and
    /// template_url_spec. All five are called with recursive false, so a recursive call adds 31 own
    /// fields, 13 from the asset feed spec, 7 crops, 2 from the ad format and none from
    /// platform_customizations, which is 53 columns from this file's builders, plus whatever
    /// AddCreatedTemplateUrlSpec registers.
    /// </summary>
    private void
      
        
          AddCreatedCreative  // [createdCreative]
        
      (
        GlobalState globalState,
        ExecutionOptions executionOptions,
        SqlExecutionStep sqlExecutionStep, 
        DataContainerMetadata containerMetadata,
        string               tableName, string tableAlias, string columnPrefix, string path,
        bool                isSelectable,
        bool recursive
        
           )  // [createdCreative]
      {
        
      
        // This call uses the shorter AddRecordField overload. It passes path in the position where
        // the other calls pass a field alias, and it supplies no type name, no nullability flag
        // and no dataFormat or resultMapping. AddCreatedApplication uses the same form.
        AddRecordField( // 1
          globalState,
          executionOptions, 
          sqlExecutionStep,
          containerMetadata,
          tableName, tableAlias, columnPrefix,

          path, // alias1

          "The ID of this creative.", //description
          isSelectable,
          null
        );
        
      
        // account_id and actor_id are decimal identifiers, like the other numeric IDs in this
        // file.
        AddRecordField( // 2
          globalState,
          executionOptions, 
          sqlExecutionStep,
          containerMetadata,
          tableName, tableAlias, columnPrefix,
          "account_id", // alias1
          "decimal", // type
          true, // canBeNull
          path,
          "Account ID.", //description
          isSelectable,
          null, //dataFormat
          null  //resultMapping
        );
        
      
        AddRecordField( // 3
          globalState,
          executionOptions, 
          sqlExecutionStep,
          containerMetadata,
          tableName, tableAlias, columnPrefix,
          "actor_id", // alias1
          "decimal", // type
          true, // canBeNull
          path,
          "The actor ID (Page ID) of this creative.", //description
          isSelectable,
          null, //dataFormat
          null  //resultMapping
        );
        
      
        // adlabels is a list but is stored as a single string column, like the list fields of the
        // asset feed spec.
        AddRecordField( // 4
          globalState,
          executionOptions, 
          sqlExecutionStep,
          containerMetadata,
          tableName, tableAlias, columnPrefix,
          "adlabels", // alias1
          "string", // type
          true, // canBeNull
          path,
          "List of Ad Labels that are associated with this creative.", //description
          isSelectable,
          null, //dataFormat
          null  //resultMapping
        );
        
      
        // The allowed fallback values appear only in the description text. Nothing in this call
        // checks them.
        AddRecordField( // 5
          globalState,
          executionOptions, 
          sqlExecutionStep,
          containerMetadata,
          tableName, tableAlias, columnPrefix,
          "applink_treatment", // alias1
          "string", // type
          true, // canBeNull
          path,
          "Deep link fallback behavior for dynamic product ads if the app is not installed: deeplink_with_web_fallback, deeplink_with_appstore_fallback, web_only.", //description
          isSelectable,
          null, //dataFormat
          null  //resultMapping
        );
        
      
        AddRecordField( // 6
          globalState,
          executionOptions, 
          sqlExecutionStep,
          containerMetadata,
          tableName, tableAlias, columnPrefix,
          "body", // alias1
          "string", // type
          true, // canBeNull
          path,
          "The body of the ad. Not supported for video post creatives.", //description
          isSelectable,
          null, //dataFormat
          null  //resultMapping
        );
        
      
        AddRecordField( // 7
          globalState,
          executionOptions, 
          sqlExecutionStep,
          containerMetadata,
          tableName, tableAlias, columnPrefix,
          "branded_content_sponsor_page_id", // alias1
          "decimal", // type
          true, // canBeNull
          path,
          "Branded Content sponsor ID, creating ads using existing BC posts.", //description
          isSelectable,
          null, //dataFormat
          null  //resultMapping
        );
        
      
        // The singular call_to_action_type here and the plural call_to_action_types in
        // AddCreatedAssetFeedSpec are separate fields, each with its own copy of the value list in
        // its description.
        AddRecordField( // 8
          globalState,
          executionOptions, 
          sqlExecutionStep,
          containerMetadata,
          tableName, tableAlias, columnPrefix,
          "call_to_action_type", // alias1
          "string", // type
          true, // canBeNull
          path,
          "The call to action button text and header text of legacy ads: OPEN_LINK, LIKE_PAGE, SHOP_NOW, PLAY_GAME, INSTALL_APP, USE_APP, CALL, CALL_ME, INSTALL_MOBILE_APP, USE_MOBILE_APP, MOBILE_DOWNLOAD, BOOK_TRAVEL, LISTEN_MUSIC, WATCH_VIDEO, LEARN_MORE, SIGN_UP, DOWNLOAD, WATCH_MORE, NO_BUTTON, VISIT_PAGES_FEED, APPLY_NOW, BUY_NOW, GET_OFFER, GET_OFFER_VIEW, BUY_TICKETS, UPDATE_APP, GET_DIRECTIONS, BUY, MESSAGE_PAGE, DONATE, SUBSCRIBE, SAY_THANKS, SELL_NOW, SHARE, DONATE_NOW, GET_QUOTE, CONTACT_US, ORDER_NOW, ADD_TO_CART, VIDEO_ANNOTATION, MOMENTS, RECORD_NOW, GET_SHOWTIMES, LISTEN_NOW, WOODHENGE_SUPPORT, EVENT_RSVP, WHATSAPP_MESSAGE, FOLLOW_NEWS_STORYLINE, SEE_MORE.", //description
          isSelectable,
          null, //dataFormat
          null  //resultMapping
        );
        
      
        AddRecordField( // 9
          globalState,
          executionOptions, 
          sqlExecutionStep,
          containerMetadata,
          tableName, tableAlias, columnPrefix,
          "effective_instagram_story_id", // alias1
          "decimal", // type
          true, // canBeNull
          path,
          "The ID of an Instagram post to use in an ad.", //description
          isSelectable,
          null, //dataFormat
          null  //resultMapping
        );
        
      
        // effective_object_story_id is a string, while the Instagram story IDs next to it are
        // decimal. The type names follow each field's own identifier form, not a shared rule for
        // all IDs.
        AddRecordField( // 10
          globalState,
          executionOptions, 
          sqlExecutionStep,
          containerMetadata,
          tableName, tableAlias, columnPrefix,
          "effective_object_story_id", // alias1
          "string", // type
          true, // canBeNull
          path,
          "The ID of a page post to use in an ad, regardless of whether it's an organic or unpublished page post.", //description
          isSelectable,
          null, //dataFormat
          null  //resultMapping
        );
        
      
        // image_hash and image_url are also registered by AddCreatedCustomizationMap, but there
        // they receive a path extended by the instagram segment instead of this method's path.
        AddRecordField( // 11
          globalState,
          executionOptions, 
          sqlExecutionStep,
          containerMetadata,
          tableName, tableAlias, columnPrefix,
          "image_hash", // alias1
          "string", // type
          true, // canBeNull
          path,
          "Image hash for an image you can use in creatives. If provided do not provide image_url. See image library for more details.", //description
          isSelectable,
          null, //dataFormat
          null  //resultMapping
        );
        
      
        AddRecordField( // 12
          globalState,
          executionOptions, 
          sqlExecutionStep,
          containerMetadata,
          tableName, tableAlias, columnPrefix,
          "image_url", // alias1
          "string", // type
          true, // canBeNull
          path,
          "A URL for the image for this creative. We save the image at this URL to the ad account's image library. If provided do not include image_hash.", //description
          isSelectable,
          null, //dataFormat
          null  //resultMapping
        );
        
      
        AddRecordField( // 13
          globalState,
          executionOptions, 
          sqlExecutionStep,
          containerMetadata,
          tableName, tableAlias, columnPrefix,
          "instagram_actor_id", // alias1
          "decimal", // type
          true, // canBeNull
          path,
          "Instagram actor ID.", //description
          isSelectable,
          null, //dataFormat
          null  //resultMapping
        );
        
      
        AddRecordField( // 14
          globalState,
          executionOptions, 
          sqlExecutionStep,
          containerMetadata,
          tableName, tableAlias, columnPrefix,
          "instagram_permalink_url", // alias1
          "string", // type
          true, // canBeNull
          path,
          "Instagram permalink.", //description
          isSelectable,
          null, //dataFormat
          null  //resultMapping
        );
        
      
        // instagram_story_id is kept alongside effective_instagram_story_id. Both are decimal and
        // nullable, so a record may carry either one or neither.
        AddRecordField( // 15
          globalState,
          executionOptions, 
          sqlExecutionStep,
          containerMetadata,
          tableName, tableAlias, columnPrefix,
          "instagram_story_id", // alias1
          "decimal", // type
          true, // canBeNull
          path,
          "The ID of an Instagram post for creating ads. This field will be deprecated in the future. Use SOURCE_INSTAGRAM_STORY_ID.", //description
          isSelectable,
          null, //dataFormat
          null  //resultMapping
        );
        
      
        AddRecordField( // 16
          globalState,
          executionOptions, 
          sqlExecutionStep,
          containerMetadata,
          tableName, tableAlias, columnPrefix,
          "link_og_id", // alias1
          "decimal", // type
          true, // canBeNull
          path,
          "The Open Graph (OG) ID for the link in this creative if the landing page has OG tags.", //description
          isSelectable,
          null, //dataFormat
          null  //resultMapping
        );
        
      
        AddRecordField( // 17
          globalState,
          executionOptions, 
          sqlExecutionStep,
          containerMetadata,
          tableName, tableAlias, columnPrefix,
          "link_url", // alias1
          "string", // type
          true, // canBeNull
          path,
          "Used to identify a specific landing tab on the Page (e.g. a Page tab app) by the Page tab's URL. See connection objects for retrieving Page tabs' URLs. The likes tab is not supported. app_data parameters may be added to the url to pass data to a tab app.", //description
          isSelectable,
          null, //dataFormat
          null  //resultMapping
        );
        
      
        AddRecordField( // 18
          globalState,
          executionOptions, 
          sqlExecutionStep,
          containerMetadata,
          tableName, tableAlias, columnPrefix,
          "messenger_sponsored_message", // alias1
          "string", // type
          true, // canBeNull
          path,
          "The JSON string of messenger sponsored message for this creative. See (docs/messenger-platform/reference/send-api) for more detail.", //description
          isSelectable,
          null, //dataFormat
          null  //resultMapping
        );
        
      
        AddRecordField( // 19
          globalState,
          executionOptions, 
          sqlExecutionStep,
          containerMetadata,
          tableName, tableAlias, columnPrefix,
          "name", // alias1
          "string", // type
          true, // canBeNull
          path,
          "The name of the creative in the creative library.", //description
          isSelectable,
          null, //dataFormat
          null  //resultMapping
        );
        
      
        // object_id is decimal, while object_story_id below is a string, even though both are
        // identifiers.
        AddRecordField( // 20
          globalState,
          executionOptions, 
          sqlExecutionStep,
          containerMetadata,
          tableName, tableAlias, columnPrefix,
          "object_id", // alias1
          "decimal", // type
          true, // canBeNull
          path,
          "The ID of the promoted_object or object that is relevant to the ad and ad type.", //description
          isSelectable,
          null, //dataFormat
          null  //resultMapping
        );
        
      
        // Although the description says this ID can be null for inline posts, the nullability here
        // comes only from the canBeNull true that every field in this file passes.
        AddRecordField( // 21
          globalState,
          executionOptions, 
          sqlExecutionStep,
          containerMetadata,
          tableName, tableAlias, columnPrefix,
          "object_story_id", // alias1
          "string", // type
          true, // canBeNull
          path,
          "The ID of a page post to use in an ad. This ID can be retrieved by using the graph API to query the posts of the page. If an image is used in the post, it will be downloaded and available in your account's image library. If you create an unpublished page post inline via object_story_spec at the same time as creating the ad, this ID will be null. However the effective_object_story_id will be the ID of the page post regardless of whether it's an organic or unpublished page post.", //description
          isSelectable,
          null, //dataFormat
          null  //resultMapping
        );
        
      
        // The description lists the allowed object types, including INVALID, as text only. The
        // column is registered as an ordinary nullable string.
        AddRecordField( // 22
          globalState,
          executionOptions, 
          sqlExecutionStep,
          containerMetadata,
          tableName, tableAlias, columnPrefix,
          "object_type", // alias1
          "string", // type
          true, // canBeNull
          path,
          "The type of object that is being advertised. Allowed values are: PAGE, DOMAIN, EVENT, STORE_ITEM: refers to an iTunes or Google Play store destination, SHARE: from a page, PHOTO, STATUS: of a page, VIDEO, APPLICATION: app on Facebook, INVALID: when an invalid object_id was specified such as a deleted object or if you do not have permission to see the object.In very few cases, this field may be empty if Facebook is unable to identify the type of advertised object.", //description
          isSelectable,
          null, //dataFormat
          null  //resultMapping
        );
        
      
        AddRecordField( // 23
          globalState,
          executionOptions, 
          sqlExecutionStep,
          containerMetadata,
          tableName, tableAlias, columnPrefix,
          "object_url", // alias1
          "string", // type
          true, // canBeNull
          path,
          "Destination URL for a link ads not connected to a page.", //description
          isSelectable,
          null, //dataFormat
          null  //resultMapping
        );
        
      
        AddRecordField( // 24
          globalState,
          executionOptions, 
          sqlExecutionStep,
          containerMetadata,
          tableName, tableAlias, columnPrefix,
          "product_set_id", // alias1
          "decimal", // type
          true, // canBeNull
          path,
          "The ID of the product set for this creative. See dynamic product ads for more detail.", //description
          isSelectable,
          null, //dataFormat
          null  //resultMapping
        );
        
      
        AddRecordField( // 25
          globalState,
          executionOptions, 
          sqlExecutionStep,
          containerMetadata,
          tableName, tableAlias, columnPrefix,
          "status", // alias1
          "string", // type
          true, // canBeNull
          path,
          "The status of this creative: ACTIVE, DELETED.", //description
          isSelectable,
          null, //dataFormat
          null  //resultMapping
        );
        
      
        AddRecordField( // 26
          globalState,
          executionOptions, 
          sqlExecutionStep,
          containerMetadata,
          tableName, tableAlias, columnPrefix,
          "template_url", // alias1
          "string", // type
          true, // canBeNull
          path,
          "The Tracking URL for dynamic product ads. See dynamic product ads for more detail.", //description
          isSelectable,
          null, //dataFormat
          null  //resultMapping
        );
        
      
        AddRecordField( // 27
          globalState,
          executionOptions, 
          sqlExecutionStep,
          containerMetadata,
          tableName, tableAlias, columnPrefix,
          "thumbnail_url", // alias1
          "string", // type
          true, // canBeNull
          path,
          "The URL to a thumbnail for this creative. You can optionally request dimensions of this thumbnail by providing the thumbnail_width and thumbnail_height parameters. See example for more detail.", //description
          isSelectable,
          null, //dataFormat
          null  //resultMapping
        );
        
      
        AddRecordField( // 28
          globalState,
          executionOptions, 
          sqlExecutionStep,
          containerMetadata,
          tableName, tableAlias, columnPrefix,
          "title", // alias1
          "string", // type
          true, // canBeNull
          path,
          "Title for a link ad (not connected to a Page).", //description
          isSelectable,
          null, //dataFormat
          null  //resultMapping
        );
        
      
        AddRecordField( // 29
          globalState,
          executionOptions, 
          sqlExecutionStep,
          containerMetadata,
          tableName, tableAlias, columnPrefix,
          "url_tags", // alias1
          "string", // type
          true, // canBeNull
          path,
          "A set of query string parameters which will replace or be appended to urls clicked from page post ads, message of the post, and canvas app install creatives only.", //description
          isSelectable,
          null, //dataFormat
          null  //resultMapping
        );
        
      
        // One of only two boolean fields in this file, the other being multi_share_end_card.
        AddRecordField( // 30
          globalState,
          executionOptions, 
          sqlExecutionStep,
          containerMetadata,
          tableName, tableAlias, columnPrefix,
          "use_page_actor_override", // alias1
          "boolean", // type
          true, // canBeNull
          path,
          "If this is true, we will show the page actor for mobile app ads.", //description
          isSelectable,
          null, //dataFormat
          null  //resultMapping
        );
        
      
        // The last own field of the creative. The nested groups below are registered after all
        // thirty-one own fields.
        AddRecordField( // 31
          globalState,
          executionOptions, 
          sqlExecutionStep,
          containerMetadata,
          tableName, tableAlias, columnPrefix,
          "video_id", // alias1
          "decimal", // type
          true, // canBeNull
          path,
          "The ID of the video in this creative.", //description
          isSelectable,
          null, //dataFormat
          null  //resultMapping
        );
        
        // The five nested groups are added with isSelectable true, whatever isSelectable value
        // this call received.
        if (recursive)
        {
          
          // Adds the thirteen asset-feed columns. Because recursive is false, the additional_data
          // group is not added from here.
          AddCreatedAssetFeedSpec (
        globalState,
        executionOptions, 
        sqlExecutionStep,
        containerMetadata,
        tableName, tableAlias, columnPrefix, AddToDescription(path, "asset_feed_spec"),
        true,false    );
          
          // The same crop builder that AddCreatedCustomizationMap uses. Here it receives a path
          // derived from this creative's path.
          AddCreatedImageCrops (
        globalState,
        executionOptions, 
        sqlExecutionStep,
        containerMetadata,
        tableName, tableAlias, columnPrefix, AddToDescription(path, "image_crops"),
        true,false    );
          
          // The object_story_spec segment is built by AddCreatedAdFormat, whose name does not
          // match the segment. With recursive false it adds only instagram_actor_id and page_id.
          AddCreatedAdFormat (
        globalState,
        executionOptions, 
        sqlExecutionStep,
        containerMetadata,
        tableName, tableAlias, columnPrefix, AddToDescription(path, "object_story_spec"),
        true,false    );
          
          // Adds no columns here: AddCreatedFacebookCustomization has no fields of its own and
          // only expands when recursive is true.
          AddCreatedFacebookCustomization (
        globalState,
        executionOptions, 
        sqlExecutionStep,
        containerMetadata,
        tableName, tableAlias, columnPrefix, AddToDescription(path, "platform_customizations"),
        true,false    );
          
          // template_url_spec is the last nested group and follows the same convention of a
          // derived path, isSelectable true and recursive false.
          AddCreatedTemplateUrlSpec (
        globalState,
        executionOptions, 
        sqlExecutionStep,
        containerMetadata,
        tableName, tableAlias, columnPrefix, AddToDescription(path, "template_url_spec"),
        true,false    );
          
        }
        
      }
    
    /// <summary>
    /// Registers six fields of a message thread and has no nested groups, so recursive has no
    /// effect. This method contains the only "int32" and "datetime" type names in this file.
    /// </summary>
    private void
      
        
          AddCreatedMessageThread  // [createdMessageThread]
        
      (
        GlobalState globalState,
        ExecutionOptions executionOptions,
        SqlExecutionStep sqlExecutionStep, 
        DataContainerMetadata containerMetadata,
        string               tableName, string tableAlias, string columnPrefix, string path,
        bool                isSelectable,
        bool recursive
        
           )  // [createdMessageThread]
      {
        
      
        // Unlike the creative and the application, the thread's id is an ordinary "string" field
        // passed through the long overload, not the short overload that takes the path as its
        // alias.
        AddRecordField( // 1
          globalState,
          executionOptions, 
          sqlExecutionStep,
          containerMetadata,
          tableName, tableAlias, columnPrefix,
          "id", // alias1
          "string", // type
          true, // canBeNull
          path,
          "The unique ID for this message thread.", //description
          isSelectable,
          null, //dataFormat
          null  //resultMapping
        );
        
      
        // comments and to hold collections but are each registered as one string column, with no
        // nested builder for the messages or profiles.
        AddRecordField( // 2
          globalState,
          executionOptions, 
          sqlExecutionStep,
          containerMetadata,
          tableName, tableAlias, columnPrefix,
          "comments", // alias1
          "string", // type
          true, // canBeNull
          path,
          "The messages in this thread.", //description
          isSelectable,
          null, //dataFormat
          null  //resultMapping
        );
        
      
        AddRecordField( // 3
          globalState,
          executionOptions, 
          sqlExecutionStep,
          containerMetadata,
          tableName, tableAlias, columnPrefix,
          "to", // alias1
          "string", // type
          true, // canBeNull
          path,
          "Profiles that are subscribed to the thread.", //description
          isSelectable,
          null, //dataFormat
          null  //resultMapping
        );
        
      
        // unread and unseen are counts and use "int32". These are the only int32 fields registered
        // here.
        AddRecordField( // 4
          globalState,
          executionOptions, 
          sqlExecutionStep,
          containerMetadata,
          tableName, tableAlias, columnPrefix,
          "unread", // alias1
          "int32", // type
          true, // canBeNull
          path,
          "The amount of messages that are unread by the session profil.", //description
          isSelectable,
          null, //dataFormat
          null  //resultMapping
        );
        
      
        AddRecordField( // 5
          globalState,
          executionOptions, 
          sqlExecutionStep,
          containerMetadata,
          tableName, tableAlias, columnPrefix,
          "unseen", // alias1
          "int32", // type
          true, // canBeNull
          path,
          "The amount of messages that are unseen by the session profile.", //description
          isSelectable,
          null, //dataFormat
          null  //resultMapping
        );
        
      
        // updated_time is the only "datetime" field in this file, and it passes no dataFormat.
        AddRecordField( // 6
          globalState,
          executionOptions, 
          sqlExecutionStep,
          containerMetadata,
          tableName, tableAlias, columnPrefix,
          "updated_time", // alias1
          "datetime", // type
          true, // canBeNull
          path,
          "When the thread was last updated.", //description
          isSelectable,
          null, //dataFormat
          null  //resultMapping
        );
        
      }
    
    /// <summary>
    /// Registers a single field through the short AddRecordField overload. It has no nested groups,
    /// so recursive and any nesting depth make no difference.
    /// </summary>
    private void
      
        
          AddCreatedApplication  // [createdApplication]
        
      (
        GlobalState globalState,
        ExecutionOptions executionOptions,
        SqlExecutionStep sqlExecutionStep, 
        DataContainerMetadata containerMetadata,
        string               tableName, string tableAlias, string columnPrefix, string path,
        bool                isSelectable,
        bool recursive
        
           )  // [createdApplication]
      {
        
      
        // As in AddCreatedCreative, path is passed where the long overload takes an alias, and no
        // type name or nullability flag is given.
        AddRecordField( // 1
          globalState,
          executionOptions, 
          sqlExecutionStep,
          containerMetadata,
          tableName, tableAlias, columnPrefix,

          path, // alias1

          "The app ID.", //description
          isSelectable,
          null
        );
        
      }
    
  }
}
