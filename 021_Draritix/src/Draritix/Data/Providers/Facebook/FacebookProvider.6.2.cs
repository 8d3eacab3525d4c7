/*
 * Registers the columns that expose nested JSON objects of an ad creative (overlay settings, call
 * to action, targeting, video, text, link and photo data) as columns of one table. Each routine
 * calls AddColumn once per known property, giving the same catalog, schema and table, the JSON
 * path of the object, a type name, a description and the caller's isNested flag. Routines that own
 * sub-objects then call the matching routine with SubPath(jsonPath, property), isNested true and
 * includeSubObjects false, so descent stops one level below the routine that started it. All
 * columns, nested or not, are added to the same tableName, and only the path passed to AddColumn
 * tells a parent property from a child one. No state is kept here; everything flows through the
 * parameters into AddColumn.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Cryptography.X509Certificates;
using Draritix.Basics;
using Draritix.Data.Providers.OData;
using Microsoft.OData.Edm;
using Newtonsoft.Json.Linq;
using NSwag;

namespace Draritix.Data.Providers.Facebook
{
  /// <summary>
  /// Provider allow SQL access by ODBC, ADO.NET and integrations for Facebook.
  /// </summary>
  public partial class FacebookProvider : ODataWithOAuthProvider
  {
    /// <summary>
    /// Adds the overlay properties of the object at jsonPath as columns of tableName. Each
    /// AddColumn call receives jsonPath and isNested exactly as given, so the caller decides where
    /// the overlay object sits. From AddLinkDataColumns that path is SubPath(link path,
    /// "custom_overlay_spec") with isNested true. float_with_margin and render_with_icon are typed
    /// boolean and the other six are typed string. The value lists in the descriptions (colour
    /// codes, font names, option kinds, four corner positions, one template) are only text passed
    /// to AddColumn. Nothing in this method checks a value against them. The method has no nested
    /// block, so it registers the same columns whatever includeSubObjects holds.
    /// </summary>
    private void AddCustomOverlaySpecColumns(
      GlobalState globalState,
      ExecutionOptions executionOptions,
      SqlExecutionStep sqlExecutionStep,
      DataContainerMetadata dataContainerMetadata,
      String catalogName,
      String schemaName,
      String tableName,
      String jsonPath,
      Boolean isNested,
      Boolean includeSubObjects
      )
    {
      #region Implementation
#pragma warning disable 1587
      ///<summary>
      ///Import of Json array [background_color].
      ///</summary>
#pragma warning restore 1587
      AddColumn(
        globalState,
        executionOptions,
        sqlExecutionStep,
        dataContainerMetadata,
        catalogName,
        schemaName,
        tableName,
        "background_color",
        "string",
        true,
        jsonPath,
        "Background color to use in overlay: background_ffffff, background_e50900, background_f78400, background_00af4c, background_0090ff, background_755dde, background_f23474, background_595959, background_000000.",
        isNested,
        null
        );
      
#pragma warning disable 1587
      ///<summary>
      ///Import of Json array [float_with_margin].
      ///</summary>
#pragma warning restore 1587
      AddColumn(
        globalState,
        executionOptions,
        sqlExecutionStep,
        dataContainerMetadata,
        catalogName,
        schemaName,
        tableName,
        "float_with_margin",
        "boolean",
        true,
        jsonPath,
        "Whether the overlay should have a margin.",
        isNested,
        null
        );
      
#pragma warning disable 1587
      ///<summary>
      ///Import of Json array [font].
      ///</summary>
#pragma warning restore 1587
      AddColumn(
        globalState,
        executionOptions,
        sqlExecutionStep,
        dataContainerMetadata,
        catalogName,
        schemaName,
        tableName,
        "font",
        "string",
        true,
        jsonPath,
        "Font to be used for rendering text on overlay: droid_serif_regular, lato_regular, nunito_sans_bold, open_sans_bold, pt_serif_bold, roboto_medium, roboto_condensed_regular, noto_sans_regular.",
        isNested,
        null
        );
      
#pragma warning disable 1587
      ///<summary>
      ///Import of Json array [option].
      ///</summary>
#pragma warning restore 1587
      AddColumn(
        globalState,
        executionOptions,
        sqlExecutionStep,
        dataContainerMetadata,
        catalogName,
        schemaName,
        tableName,
        "option",
        "string",
        true,
        jsonPath,
        "What type of overlay should be rendered: bank_transfer, boleto, discount_with_boleto, cash_on_delivery, home_delivery, free_shipping, inventory, pay_on_arrival, pay_at_hotel, fast_delivery.",
        isNested,
        null
        );
      
#pragma warning disable 1587
      ///<summary>
      ///Import of Json array [position].
      ///</summary>
#pragma warning restore 1587
      AddColumn(
        globalState,
        executionOptions,
        sqlExecutionStep,
        dataContainerMetadata,
        catalogName,
        schemaName,
        tableName,
        "position",
        "string",
        true,
        jsonPath,
        "Position for overlay on an image: top_left, top_right, bottom_left, bottom_right.",
        isNested,
        null
        );
      
#pragma warning disable 1587
      ///<summary>
      ///Import of Json array [render_with_icon].
      ///</summary>
#pragma warning restore 1587
      AddColumn(
        globalState,
        executionOptions,
        sqlExecutionStep,
        dataContainerMetadata,
        catalogName,
        schemaName,
        tableName,
        "render_with_icon",
        "boolean",
        true,
        jsonPath,
        "Whether an icon should be rendered on the overlay.",
        isNested,
        null
        );
      
#pragma warning disable 1587
      ///<summary>
      ///Import of Json array [template].
      ///</summary>
#pragma warning restore 1587
      AddColumn(
        globalState,
        executionOptions,
        sqlExecutionStep,
        dataContainerMetadata,
        catalogName,
        schemaName,
        tableName,
        "template",
        "string",
        true,
        jsonPath,
        "Overlay creative template: pill_with_text.",
        isNested,
        null
        );
      
#pragma warning disable 1587
      ///<summary>
      ///Import of Json array [text_color].
      ///</summary>
#pragma warning restore 1587
      AddColumn(
        globalState,
        executionOptions,
        sqlExecutionStep,
        dataContainerMetadata,
        catalogName,
        schemaName,
        tableName,
        "text_color",
        "string",
        true,
        jsonPath,
        "Text color to use in overlay: text_ffffff, text_c91b00, text_f78400, text_009c2a, text_007ad0, text_755dde, text_f23474, text_646464, text_000000.",
        isNested,
        null
        );
      
      #endregion
    }
    
    /// <summary>
    /// Adds the properties of a call to action's value object. The only shown way to reach it is
    /// the includeSubObjects branch of AddCallToActionColumns. For example, if
    /// AddCallToActionColumns runs with path P and includeSubObjects true, this method receives
    /// SubPath(P, "value"), isNested true and includeSubObjects false. event_id is typed decimal.
    /// page and lead_gen_form_id are typed string, even though both describe IDs. A change to one
    /// of these types changes only how AddColumn declares that column. Renaming a column changes
    /// the JSON property looked up under the given path, because the name is passed as the property
    /// name. Nothing below this level is expanded.
    /// </summary>
    private void AddCallToActionValueColumns(
      GlobalState globalState,
      ExecutionOptions executionOptions,
      SqlExecutionStep sqlExecutionStep,
      DataContainerMetadata dataContainerMetadata,
      String catalogName,
      String schemaName,
      String tableName,
      String jsonPath,
      Boolean isNested,
      Boolean includeSubObjects
      )
    {
      #region Implementation
#pragma warning disable 1587
      ///<summary>
      ///Import of Json array [app_destination].
      ///</summary>
#pragma warning restore 1587
      AddColumn(
        globalState,
        executionOptions,
        sqlExecutionStep,
        dataContainerMetadata,
        catalogName,
        schemaName,
        tableName,
        "app_destination",
        "string",
        true,
        jsonPath,
        "The app destination type.",
        isNested,
        null
        );
      
#pragma warning disable 1587
      ///<summary>
      ///Import of Json array [app_link].
      ///</summary>
#pragma warning restore 1587
      AddColumn(
        globalState,
        executionOptions,
        sqlExecutionStep,
        dataContainerMetadata,
        catalogName,
        schemaName,
        tableName,
        "app_link",
        "string",
        true,
        jsonPath,
        "Deep link to the app.",
        isNested,
        null
        );
      
#pragma warning disable 1587
      ///<summary>
      ///Import of Json array [application].
      ///</summary>
#pragma warning restore 1587
      AddColumn(
        globalState,
        executionOptions,
        sqlExecutionStep,
        dataContainerMetadata,
        catalogName,
        schemaName,
        tableName,
        "application",
        "string",
        true,
        jsonPath,
        "Application related to the action.",
        isNested,
        null
        );
      
#pragma warning disable 1587
      ///<summary>
      ///Import of Json array [event_id].
      ///</summary>
#pragma warning restore 1587
      AddColumn(
        globalState,
        executionOptions,
        sqlExecutionStep,
        dataContainerMetadata,
        catalogName,
        schemaName,
        tableName,
        "event_id",
        "decimal",
        true,
        jsonPath,
        "ID of the Facebook event which the attachement show event info.",
        isNested,
        null
        );
      
#pragma warning disable 1587
      ///<summary>
      ///Import of Json array [lead_gen_form_id].
      ///</summary>
#pragma warning restore 1587
      AddColumn(
        globalState,
        executionOptions,
        sqlExecutionStep,
        dataContainerMetadata,
        catalogName,
        schemaName,
        tableName,
        "lead_gen_form_id",
        "string",
        true,
        jsonPath,
        "The Lead Ad form id.",
        isNested,
        null
        );
      
#pragma warning disable 1587
      ///<summary>
      ///Import of Json array [link].
      ///</summary>
#pragma warning restore 1587
      AddColumn(
        globalState,
        executionOptions,
        sqlExecutionStep,
        dataContainerMetadata,
        catalogName,
        schemaName,
        tableName,
        "link",
        "string",
        true,
        jsonPath,
        "The destination link when the CTA button is clicked. This is required to be same as the link url of the creative.",
        isNested,
        null
        );
      
#pragma warning disable 1587
      ///<summary>
      ///Import of Json array [link_caption].
      ///</summary>
#pragma warning restore 1587
      AddColumn(
        globalState,
        executionOptions,
        sqlExecutionStep,
        dataContainerMetadata,
        catalogName,
        schemaName,
        tableName,
        "link_caption",
        "string",
        true,
        jsonPath,
        "Caption shown in the attachment. The caption must be an actual URL and should accurately reflect the URL and associated advertiser or business someone visits when they click on it.",
        isNested,
        null
        );
      
#pragma warning disable 1587
      ///<summary>
      ///Import of Json array [link_format].
      ///</summary>
#pragma warning restore 1587
      AddColumn(
        globalState,
        executionOptions,
        sqlExecutionStep,
        dataContainerMetadata,
        catalogName,
        schemaName,
        tableName,
        "link_format",
        "string",
        true,
        jsonPath,
        "Link format of video.",
        isNested,
        null
        );
      
#pragma warning disable 1587
      ///<summary>
      ///Import of Json array [page].
      ///</summary>
#pragma warning restore 1587
      AddColumn(
        globalState,
        executionOptions,
        sqlExecutionStep,
        dataContainerMetadata,
        catalogName,
        schemaName,
        tableName,
        "page",
        "string",
        true,
        jsonPath,
        "ID of the Facebook page which the CTA button links to.",
        isNested,
        null
        );
      
#pragma warning disable 1587
      ///<summary>
      ///Import of Json array [product_link].
      ///</summary>
#pragma warning restore 1587
      AddColumn(
        globalState,
        executionOptions,
        sqlExecutionStep,
        dataContainerMetadata,
        catalogName,
        schemaName,
        tableName,
        "product_link",
        "string",
        true,
        jsonPath,
        "Open Graph object url for canvas virtual good ads.",
        isNested,
        null
        );
      
      #endregion
    }
    
    /// <summary>
    /// Registers the call to action's type column at jsonPath and, when includeSubObjects is true,
    /// the columns of its value object one level deeper. Both shown callers, AddVideoDataColumns
    /// and AddLinkDataColumns, pass includeSubObjects false. So on those paths only the type column
    /// is added and the value routine is skipped. The long list of action kinds in the description
    /// is documentation only. The column is declared as a plain string and nothing here checks the
    /// kind. Passing true from a caller would add the value columns, such as link and page, to the
    /// same table as the caller's own columns.
    /// </summary>
    private void AddCallToActionColumns(
      GlobalState globalState,
      ExecutionOptions executionOptions,
      SqlExecutionStep sqlExecutionStep,
      DataContainerMetadata dataContainerMetadata,
      String catalogName,
      String schemaName,
      String tableName,
      String jsonPath,
      Boolean isNested,
      Boolean includeSubObjects
      )
    {
      #region Implementation
#pragma warning disable 1587
      ///<summary>
      ///Import of Json array [type].
      ///</summary>
#pragma warning restore 1587
      AddColumn(
        globalState,
        executionOptions,
        sqlExecutionStep,
        dataContainerMetadata,
        catalogName,
        schemaName,
        tableName,
        "type",
        "string",
        true,
        jsonPath,
        "The type of the action. Not all types can be used for all ads. Check Ads Product Guide to see which type can be used based on the objective of your campaign: OPEN_LINK, LIKE_PAGE, SHOP_NOW, PLAY_GAME, INSTALL_APP, USE_APP, CALL, CALL_ME, INSTALL_MOBILE_APP, USE_MOBILE_APP, MOBILE_DOWNLOAD, BOOK_TRAVEL, LISTEN_MUSIC, WATCH_VIDEO, LEARN_MORE, SIGN_UP, DOWNLOAD, WATCH_MORE, NO_BUTTON, VISIT_PAGES_FEED, APPLY_NOW, BUY_NOW, GET_OFFER, GET_OFFER_VIEW, BUY_TICKETS, UPDATE_APP, GET_DIRECTIONS, BUY, MESSAGE_PAGE, DONATE, SUBSCRIBE, SAY_THANKS, SELL_NOW, SHARE, DONATE_NOW, GET_QUOTE, CONTACT_US, ORDER_NOW, ADD_TO_CART, VIDEO_ANNOTATION, MOMENTS, RECORD_NOW, GET_SHOWTIMES, LISTEN_NOW, WOODHENGE_SUPPORT, EVENT_RSVP, WHATSAPP_MESSAGE, FOLLOW_NEWS_STORYLINE, SEE_MORE.",
        isNested,
        null
        );
      
      // This check is what keeps the expansion finite. Sub-object routines are always called here
      // with includeSubObjects false, so a value object is expanded only when this method itself
      // was asked to expand.
      if(includeSubObjects)
      {
        // The value columns live under the value property of the call to action. For example, with
        // jsonPath P they are registered at SubPath(P, "value"), and isNested is forced to true
        // whatever this method received. includeSubObjects false stops any deeper expansion.
        AddCallToActionValueColumns(
          globalState,
          executionOptions,
          sqlExecutionStep,
          dataContainerMetadata,
          catalogName,
          schemaName,
          tableName,
          SubPath(jsonPath, "value"),
          true,
          false
          );
      }
      
      #endregion
    }
    
    /// <summary>
    /// Adds each targeting property at jsonPath as one column, in the order of the calls below.
    /// Every property here is declared with type string and the description "JSON array.". So an
    /// array such as geo_locations, flexible_spec or behaviors is exposed as a single string column
    /// rather than being split into child columns or rows. Unlike the link and video routines, this
    /// one has no includeSubObjects branch. Nested targeting objects such as flexible_spec
    /// therefore get no per-field columns from this code. From AddVideoDataColumns it is reached
    /// with SubPath(video path, "targeting") and isNested true.
    /// </summary>
    private void AddTargetingColumns(
      GlobalState globalState,
      ExecutionOptions executionOptions,
      SqlExecutionStep sqlExecutionStep,
      DataContainerMetadata dataContainerMetadata,
      String catalogName,
      String schemaName,
      String tableName,
      String jsonPath,
      Boolean isNested,
      Boolean includeSubObjects
      )
    {
      #region Implementation
#pragma warning disable 1587
      ///<summary>
      ///Import of Json array [geo_locations].
      ///</summary>
#pragma warning restore 1587
      AddColumn(
        globalState,
        executionOptions,
        sqlExecutionStep,
        dataContainerMetadata,
        catalogName,
        schemaName,
        tableName,
        "geo_locations",
        "string",
        true,
        jsonPath,
        "JSON array.",
        isNested,
        null
        );
      
#pragma warning disable 1587
      ///<summary>
      ///Import of Json array [custom_audiences].
      ///</summary>
#pragma warning restore 1587
      AddColumn(
        globalState,
        executionOptions,
        sqlExecutionStep,
        dataContainerMetadata,
        catalogName,
        schemaName,
        tableName,
        "custom_audiences",
        "string",
        true,
        jsonPath,
        "JSON array.",
        isNested,
        null
        );
      
#pragma warning disable 1587
      ///<summary>
      ///Import of Json array [product_audience_specs].
      ///</summary>
#pragma warning restore 1587
      AddColumn(
        globalState,
        executionOptions,
        sqlExecutionStep,
        dataContainerMetadata,
        catalogName,
        schemaName,
        tableName,
        "product_audience_specs",
        "string",
        true,
        jsonPath,
        "JSON array.",
        isNested,
        null
        );
      
#pragma warning disable 1587
      ///<summary>
      ///Import of Json array [dynamic_audience_ids].
      ///</summary>
#pragma warning restore 1587
      AddColumn(
        globalState,
        executionOptions,
        sqlExecutionStep,
        dataContainerMetadata,
        catalogName,
        schemaName,
        tableName,
        "dynamic_audience_ids",
        "string",
        true,
        jsonPath,
        "JSON array.",
        isNested,
        null
        );
      
#pragma warning disable 1587
      ///<summary>
      ///Import of Json array [user_os].
      ///</summary>
#pragma warning restore 1587
      AddColumn(
        globalState,
        executionOptions,
        sqlExecutionStep,
        dataContainerMetadata,
        catalogName,
        schemaName,
        tableName,
        "user_os",
        "string",
        true,
        jsonPath,
        "JSON array.",
        isNested,
        null
        );
      
#pragma warning disable 1587
      ///<summary>
      ///Import of Json array [user_device].
      ///</summary>
#pragma warning restore 1587
      AddColumn(
        globalState,
        executionOptions,
        sqlExecutionStep,
        dataContainerMetadata,
        catalogName,
        schemaName,
        tableName,
        "user_device",
        "string",
        true,
        jsonPath,
        "JSON array.",
        isNested,
        null
        );
      
#pragma warning disable 1587
      ///<summary>
      ///Import of Json array [excluded_user_device].
      ///</summary>
#pragma warning restore 1587
      AddColumn(
        globalState,
        executionOptions,
        sqlExecutionStep,
        dataContainerMetadata,
        catalogName,
        schemaName,
        tableName,
        "excluded_user_device",
        "string",
        true,
        jsonPath,
        "JSON array.",
        isNested,
        null
        );
      
#pragma warning disable 1587
      ///<summary>
      ///Import of Json array [wireless_carrier].
      ///</summary>
#pragma warning restore 1587
      AddColumn(
        globalState,
        executionOptions,
        sqlExecutionStep,
        dataContainerMetadata,
        catalogName,
        schemaName,
        tableName,
        "wireless_carrier",
        "string",
        true,
        jsonPath,
        "JSON array.",
        isNested,
        null
        );
      
#pragma warning disable 1587
      ///<summary>
      ///Import of Json array [device_platforms].
      ///</summary>
#pragma warning restore 1587
      AddColumn(
        globalState,
        executionOptions,
        sqlExecutionStep,
        dataContainerMetadata,
        catalogName,
        schemaName,
        tableName,
        "device_platforms",
        "string",
        true,
        jsonPath,
        "JSON array.",
        isNested,
        null
        );
      
#pragma warning disable 1587
      ///<summary>
      ///Import of Json array [publisher_platforms].
      ///</summary>
#pragma warning restore 1587
      AddColumn(
        globalState,
        executionOptions,
        sqlExecutionStep,
        dataContainerMetadata,
        catalogName,
        schemaName,
        tableName,
        "publisher_platforms",
        "string",
        true,
        jsonPath,
        "JSON array.",
        isNested,
        null
        );
      
#pragma warning disable 1587
      ///<summary>
      ///Import of Json array [facebook_positions].
      ///</summary>
#pragma warning restore 1587
      AddColumn(
        globalState,
        executionOptions,
        sqlExecutionStep,
        dataContainerMetadata,
        catalogName,
        schemaName,
        tableName,
        "facebook_positions",
        "string",
        true,
        jsonPath,
        "JSON array.",
        isNested,
        null
        );
      
#pragma warning disable 1587
      ///<summary>
      ///Import of Json array [audience_network_positions ].
      ///</summary>
#pragma warning restore 1587
      AddColumn(
        globalState,
        executionOptions,
        sqlExecutionStep,
        dataContainerMetadata,
        catalogName,
        schemaName,
        tableName,
        "audience_network_positions",
        "string",
        true,
        jsonPath,
        "JSON array.",
        isNested,
        null
        );
      
#pragma warning disable 1587
      ///<summary>
      ///Import of Json array [instagram_positions].
      ///</summary>
#pragma warning restore 1587
      AddColumn(
        globalState,
        executionOptions,
        sqlExecutionStep,
        dataContainerMetadata,
        catalogName,
        schemaName,
        tableName,
        "instagram_positions",
        "string",
        true,
        jsonPath,
        "JSON array.",
        isNested,
        null
        );
      
#pragma warning disable 1587
      ///<summary>
      ///Import of Json array [effective_publisher_platforms].
      ///</summary>
#pragma warning restore 1587
      AddColumn(
        globalState,
        executionOptions,
        sqlExecutionStep,
        dataContainerMetadata,
        catalogName,
        schemaName,
        tableName,
        "effective_publisher_platforms",
        "string",
        true,
        jsonPath,
        "JSON array.",
        isNested,
        null
        );
      
#pragma warning disable 1587
      ///<summary>
      ///Import of Json array [effective_facebook_positions].
      ///</summary>
#pragma warning restore 1587
      AddColumn(
        globalState,
        executionOptions,
        sqlExecutionStep,
        dataContainerMetadata,
        catalogName,
        schemaName,
        tableName,
        "effective_facebook_positions",
        "string",
        true,
        jsonPath,
        "JSON array.",
        isNested,
        null
        );
      
#pragma warning disable 1587
      ///<summary>
      ///Import of Json array [effective_device_platforms].
      ///</summary>
#pragma warning restore 1587
      AddColumn(
        globalState,
        executionOptions,
        sqlExecutionStep,
        dataContainerMetadata,
        catalogName,
        schemaName,
        tableName,
        "effective_device_platforms",
        "string",
        true,
        jsonPath,
        "JSON array.",
        isNested,
        null
        );
      
#pragma warning disable 1587
      ///<summary>
      ///Import of Json array [effective_audience_network_positions].
      ///</summary>
#pragma warning restore 1587
      AddColumn(
        globalState,
        executionOptions,
        sqlExecutionStep,
        dataContainerMetadata,
        catalogName,
        schemaName,
        tableName,
        "effective_audience_network_positions",
        "string",
        true,
        jsonPath,
        "JSON array.",
        isNested,
        null
        );
      
#pragma warning disable 1587
      ///<summary>
      ///Import of Json array [effective_instagram_positions].
      ///</summary>
#pragma warning restore 1587
      AddColumn(
        globalState,
        executionOptions,
        sqlExecutionStep,
        dataContainerMetadata,
        catalogName,
        schemaName,
        tableName,
        "effective_instagram_positions",
        "string",
        true,
        jsonPath,
        "JSON array.",
        isNested,
        null
        );
      
#pragma warning disable 1587
      ///<summary>
      ///Import of Json array [app_install_state].
      ///</summary>
#pragma warning restore 1587
      AddColumn(
        globalState,
        executionOptions,
        sqlExecutionStep,
        dataContainerMetadata,
        catalogName,
        schemaName,
        tableName,
        "app_install_state",
        "string",
        true,
        jsonPath,
        "JSON array.",
        isNested,
        null
        );
      
#pragma warning disable 1587
      ///<summary>
      ///Import of Json array [connections].
      ///</summary>
#pragma warning restore 1587
      AddColumn(
        globalState,
        executionOptions,
        sqlExecutionStep,
        dataContainerMetadata,
        catalogName,
        schemaName,
        tableName,
        "connections",
        "string",
        true,
        jsonPath,
        "JSON array.",
        isNested,
        null
        );
      
#pragma warning disable 1587
      ///<summary>
      ///Import of Json array [excluded_connections].
      ///</summary>
#pragma warning restore 1587
      AddColumn(
        globalState,
        executionOptions,
        sqlExecutionStep,
        dataContainerMetadata,
        catalogName,
        schemaName,
        tableName,
        "excluded_connections",
        "string",
        true,
        jsonPath,
        "JSON array.",
        isNested,
        null
        );
      
#pragma warning disable 1587
      ///<summary>
      ///Import of Json array [friends_of_connections].
      ///</summary>
#pragma warning restore 1587
      AddColumn(
        globalState,
        executionOptions,
        sqlExecutionStep,
        dataContainerMetadata,
        catalogName,
        schemaName,
        tableName,
        "friends_of_connections",
        "string",
        true,
        jsonPath,
        "JSON array.",
        isNested,
        null
        );
      
#pragma warning disable 1587
      ///<summary>
      ///Import of Json array [education_schools].
      ///</summary>
#pragma warning restore 1587
      AddColumn(
        globalState,
        executionOptions,
        sqlExecutionStep,
        dataContainerMetadata,
        catalogName,
        schemaName,
        tableName,
        "education_schools",
        "string",
        true,
        jsonPath,
        "JSON array.",
        isNested,
        null
        );
      
#pragma warning disable 1587
      ///<summary>
      ///Import of Json array [education_statuses].
      ///</summary>
#pragma warning restore 1587
      AddColumn(
        globalState,
        executionOptions,
        sqlExecutionStep,
        dataContainerMetadata,
        catalogName,
        schemaName,
        tableName,
        "education_statuses",
        "string",
        true,
        jsonPath,
        "JSON array.",
        isNested,
        null
        );
      
#pragma warning disable 1587
      ///<summary>
      ///Import of Json array [college_years].
      ///</summary>
#pragma warning restore 1587
      AddColumn(
        globalState,
        executionOptions,
        sqlExecutionStep,
        dataContainerMetadata,
        catalogName,
        schemaName,
        tableName,
        "college_years",
        "string",
        true,
        jsonPath,
        "JSON array.",
        isNested,
        null
        );
      
#pragma warning disable 1587
      ///<summary>
      ///Import of Json array [education_majors].
      ///</summary>
#pragma warning restore 1587
      AddColumn(
        globalState,
        executionOptions,
        sqlExecutionStep,
        dataContainerMetadata,
        catalogName,
        schemaName,
        tableName,
        "education_majors",
        "string",
        true,
        jsonPath,
        "JSON array.",
        isNested,
        null
        );
      
#pragma warning disable 1587
      ///<summary>
      ///Import of Json array [work_employers].
      ///</summary>
#pragma warning restore 1587
      AddColumn(
        globalState,
        executionOptions,
        sqlExecutionStep,
        dataContainerMetadata,
        catalogName,
        schemaName,
        tableName,
        "work_employers",
        "string",
        true,
        jsonPath,
        "JSON array.",
        isNested,
        null
        );
      
#pragma warning disable 1587
      ///<summary>
      ///Import of Json array [work_positions].
      ///</summary>
#pragma warning restore 1587
      AddColumn(
        globalState,
        executionOptions,
        sqlExecutionStep,
        dataContainerMetadata,
        catalogName,
        schemaName,
        tableName,
        "work_positions",
        "string",
        true,
        jsonPath,
        "JSON array.",
        isNested,
        null
        );
      
#pragma warning disable 1587
      ///<summary>
      ///Import of Json array [excluded_custom_audiences].
      ///</summary>
#pragma warning restore 1587
      AddColumn(
        globalState,
        executionOptions,
        sqlExecutionStep,
        dataContainerMetadata,
        catalogName,
        schemaName,
        tableName,
        "excluded_custom_audiences",
        "string",
        true,
        jsonPath,
        "JSON array.",
        isNested,
        null
        );
      
#pragma warning disable 1587
      ///<summary>
      ///Import of Json array [locales].
      ///</summary>
#pragma warning restore 1587
      AddColumn(
        globalState,
        executionOptions,
        sqlExecutionStep,
        dataContainerMetadata,
        catalogName,
        schemaName,
        tableName,
        "locales",
        "string",
        true,
        jsonPath,
        "JSON array.",
        isNested,
        null
        );
      
#pragma warning disable 1587
      ///<summary>
      ///Import of Json array [user_adclusters].
      ///</summary>
#pragma warning restore 1587
      AddColumn(
        globalState,
        executionOptions,
        sqlExecutionStep,
        dataContainerMetadata,
        catalogName,
        schemaName,
        tableName,
        "user_adclusters",
        "string",
        true,
        jsonPath,
        "JSON array.",
        isNested,
        null
        );
      
#pragma warning disable 1587
      ///<summary>
      ///Import of Json array [flexible_spec].
      ///</summary>
#pragma warning restore 1587
      AddColumn(
        globalState,
        executionOptions,
        sqlExecutionStep,
        dataContainerMetadata,
        catalogName,
        schemaName,
        tableName,
        "flexible_spec",
        "string",
        true,
        jsonPath,
        "JSON array.",
        isNested,
        null
        );
      
#pragma warning disable 1587
      ///<summary>
      ///Import of Json array [behaviors].
      ///</summary>
#pragma warning restore 1587
      AddColumn(
        globalState,
        executionOptions,
        sqlExecutionStep,
        dataContainerMetadata,
        catalogName,
        schemaName,
        tableName,
        "behaviors",
        "string",
        true,
        jsonPath,
        "JSON array.",
        isNested,
        null
        );
      
#pragma warning disable 1587
      ///<summary>
      ///Import of Json array [household_composition].
      ///</summary>
#pragma warning restore 1587
      AddColumn(
        globalState,
        executionOptions,
        sqlExecutionStep,
        dataContainerMetadata,
        catalogName,
        schemaName,
        tableName,
        "household_composition",
        "string",
        true,
        jsonPath,
        "JSON array.",
        isNested,
        null
        );
      
      #endregion
    }
    
    /// <summary>
    /// Adds the properties of a video data object at jsonPath, then its call_to_action and
    /// targeting sub-objects when includeSubObjects is true. additional_image_index is int32, and
    /// the IDs branded_content_sponsor_page_id, offer_id and video_id are decimal. The rest are
    /// strings, including list-valued properties such as retailer_item_ids. Here
    /// custom_overlay_spec is registered as a single string column. AddLinkDataColumns instead
    /// descends into a custom_overlay_spec object with AddCustomOverlaySpecColumns. Some column
    /// names, such as message, also appear in AddTextDataColumns and AddLinkDataColumns. Each
    /// routine passes its own jsonPath, and how AddColumn handles a shared name is up to it.
    /// </summary>
    private void AddVideoDataColumns(
      GlobalState globalState,
      ExecutionOptions executionOptions,
      SqlExecutionStep sqlExecutionStep,
      DataContainerMetadata dataContainerMetadata,
      String catalogName,
      String schemaName,
      String tableName,
      String jsonPath,
      Boolean isNested,
      Boolean includeSubObjects
      )
    {
      #region Implementation
#pragma warning disable 1587
      ///<summary>
      ///Import of Json array [additional_image_index].
      ///</summary>
#pragma warning restore 1587
      AddColumn(
        globalState,
        executionOptions,
        sqlExecutionStep,
        dataContainerMetadata,
        catalogName,
        schemaName,
        tableName,
        "additional_image_index",
        "int32",
        true,
        jsonPath,
        "The index (zero based) of the image from the additional images array to use as the ad image for a dynamic product ad.",
        isNested,
        null
        );
      
#pragma warning disable 1587
      ///<summary>
      ///Import of Json array [branded_content_shared_to_sponsor_status].
      ///</summary>
#pragma warning restore 1587
      AddColumn(
        globalState,
        executionOptions,
        sqlExecutionStep,
        dataContainerMetadata,
        catalogName,
        schemaName,
        tableName,
        "branded_content_shared_to_sponsor_status",
        "string",
        true,
        jsonPath,
        "The branded content shared to sponsor option.",
        isNested,
        null
        );
      
#pragma warning disable 1587
      ///<summary>
      ///Import of Json array [branded_content_sponsor_page_id].
      ///</summary>
#pragma warning restore 1587
      AddColumn(
        globalState,
        executionOptions,
        sqlExecutionStep,
        dataContainerMetadata,
        catalogName,
        schemaName,
        tableName,
        "branded_content_sponsor_page_id",
        "decimal",
        true,
        jsonPath,
        "The branded content sponsor page id.",
        isNested,
        null
        );
      
#pragma warning disable 1587
      ///<summary>
      ///Import of Json array [branded_content_sponsor_relationship].
      ///</summary>
#pragma warning restore 1587
      AddColumn(
        globalState,
        executionOptions,
        sqlExecutionStep,
        dataContainerMetadata,
        catalogName,
        schemaName,
        tableName,
        "branded_content_sponsor_relationship",
        "string",
        true,
        jsonPath,
        "The branded content sponsor relationship option.",
        isNested,
        null
        );
      
#pragma warning disable 1587
      ///<summary>
      ///Import of Json array [custom_overlay_spec].
      ///</summary>
#pragma warning restore 1587
      AddColumn(
        globalState,
        executionOptions,
        sqlExecutionStep,
        dataContainerMetadata,
        catalogName,
        schemaName,
        tableName,
        "custom_overlay_spec",
        "string",
        true,
        jsonPath,
        "List of an optional custom_overlay_spec to determine whether and how we render overlays on video.",
        isNested,
        null
        );
      
#pragma warning disable 1587
      ///<summary>
      ///Import of Json array [image_hash].
      ///</summary>
#pragma warning restore 1587
      AddColumn(
        globalState,
        executionOptions,
        sqlExecutionStep,
        dataContainerMetadata,
        catalogName,
        schemaName,
        tableName,
        "image_hash",
        "string",
        true,
        jsonPath,
        "Hash of an image in your image library with Facebook to use as thumbnail.",
        isNested,
        null
        );
      
#pragma warning disable 1587
      ///<summary>
      ///Import of Json array [image_url].
      ///</summary>
#pragma warning restore 1587
      AddColumn(
        globalState,
        executionOptions,
        sqlExecutionStep,
        dataContainerMetadata,
        catalogName,
        schemaName,
        tableName,
        "image_url",
        "string",
        true,
        jsonPath,
        "URL of image to use as thumbnail. You should not use image URLs returned from the FB CDN but instead have the image hosted on your own servers. The image specified at the URL will be saved into the ad accounts image library.",
        isNested,
        null
        );
      
#pragma warning disable 1587
      ///<summary>
      ///Import of Json array [link_description].
      ///</summary>
#pragma warning restore 1587
      AddColumn(
        globalState,
        executionOptions,
        sqlExecutionStep,
        dataContainerMetadata,
        catalogName,
        schemaName,
        tableName,
        "link_description",
        "string",
        true,
        jsonPath,
        "Link description of the video. Overwrites the description in the video post on Facebook. You need to specify a call to action to use this field. Note that this field cannot be used with LIKE_PAGE call to action. See post for more info.",
        isNested,
        null
        );
      
#pragma warning disable 1587
      ///<summary>
      ///Import of Json array [message].
      ///</summary>
#pragma warning restore 1587
      AddColumn(
        globalState,
        executionOptions,
        sqlExecutionStep,
        dataContainerMetadata,
        catalogName,
        schemaName,
        tableName,
        "message",
        "string",
        true,
        jsonPath,
        "The main body of the video post. See post for more info.",
        isNested,
        null
        );
      
#pragma warning disable 1587
      ///<summary>
      ///Import of Json array [offer_id].
      ///</summary>
#pragma warning restore 1587
      AddColumn(
        globalState,
        executionOptions,
        sqlExecutionStep,
        dataContainerMetadata,
        catalogName,
        schemaName,
        tableName,
        "offer_id",
        "decimal",
        true,
        jsonPath,
        "The id of a Facebook native offer.",
        isNested,
        null
        );
      
#pragma warning disable 1587
      ///<summary>
      ///Import of Json array [page_welcome_message].
      ///</summary>
#pragma warning restore 1587
      AddColumn(
        globalState,
        executionOptions,
        sqlExecutionStep,
        dataContainerMetadata,
        catalogName,
        schemaName,
        tableName,
        "page_welcome_message",
        "string",
        true,
        jsonPath,
        "A welcome text from page to user on Messenger once a user performs send message action on an ad.",
        isNested,
        null
        );
      
#pragma warning disable 1587
      ///<summary>
      ///Import of Json array [retailer_item_ids].
      ///</summary>
#pragma warning restore 1587
      AddColumn(
        globalState,
        executionOptions,
        sqlExecutionStep,
        dataContainerMetadata,
        catalogName,
        schemaName,
        tableName,
        "retailer_item_ids",
        "string",
        true,
        jsonPath,
        "List of product IDs provided by the advertiser for Collections.",
        isNested,
        null
        );
      
#pragma warning disable 1587
      ///<summary>
      ///Import of Json array [title].
      ///</summary>
#pragma warning restore 1587
      AddColumn(
        globalState,
        executionOptions,
        sqlExecutionStep,
        dataContainerMetadata,
        catalogName,
        schemaName,
        tableName,
        "title",
        "string",
        true,
        jsonPath,
        "The title of the video. This cannot be used with LIKE_PAGE call to action.",
        isNested,
        null
        );
      
#pragma warning disable 1587
      ///<summary>
      ///Import of Json array [video_id].
      ///</summary>
#pragma warning restore 1587
      AddColumn(
        globalState,
        executionOptions,
        sqlExecutionStep,
        dataContainerMetadata,
        catalogName,
        schemaName,
        tableName,
        "video_id",
        "decimal",
        true,
        jsonPath,
        "ID of video that user has permission to or a video in ad account video library.",
        isNested,
        null
        );
      
      // A worked trace: called with path V and includeSubObjects true, this adds call_to_action's
      // type column at SubPath(V, "call_to_action") and every targeting column at SubPath(V,
      // "targeting"). Both calls pass includeSubObjects false, so the call to action's value
      // object is not expanded from here. With includeSubObjects false, only the fourteen columns
      // above are added.
      if(includeSubObjects)
      {
        // The call to action is registered before targeting, so its columns are added first.
        // isNested is true for it even when this video object is not itself nested.
        AddCallToActionColumns(
          globalState,
          executionOptions,
          sqlExecutionStep,
          dataContainerMetadata,
          catalogName,
          schemaName,
          tableName,
          SubPath(jsonPath, "call_to_action"),
          true,
          false
          );
        
        // Targeting columns use their own sub-path under the video object. That path is the only
        // thing that separates them from the video columns in the same table.
        AddTargetingColumns(
          globalState,
          executionOptions,
          sqlExecutionStep,
          dataContainerMetadata,
          catalogName,
          schemaName,
          tableName,
          SubPath(jsonPath, "targeting"),
          true,
          false
          );
      }
      
      #endregion
    }
    
    /// <summary>
    /// Adds a single string column, message, at jsonPath with the caller's isNested flag. The
    /// method has no nested block, so includeSubObjects does not affect it. Video and link data
    /// also register a column named message, each under its own path.
    /// </summary>
    private void AddTextDataColumns(
      GlobalState globalState,
      ExecutionOptions executionOptions,
      SqlExecutionStep sqlExecutionStep,
      DataContainerMetadata dataContainerMetadata,
      String catalogName,
      String schemaName,
      String tableName,
      String jsonPath,
      Boolean isNested,
      Boolean includeSubObjects
      )
    {
      #region Implementation
#pragma warning disable 1587
      ///<summary>
      ///Import of Json array [message].
      ///</summary>
#pragma warning restore 1587
      AddColumn(
        globalState,
        executionOptions,
        sqlExecutionStep,
        dataContainerMetadata,
        catalogName,
        schemaName,
        tableName,
        "message",
        "string",
        true,
        jsonPath,
        "The text of the page post.",
        isNested,
        null
        );
      
      #endregion
    }
    
    /// <summary>
    /// Adds the properties of a link data object at jsonPath, then up to five sub-objects when
    /// includeSubObjects is true. Types are chosen per property. additional_image_index is int32,
    /// the IDs event_id, branded_content_sponsor_page_id and offer_id are decimal, and
    /// force_single_link, multi_share_end_card, multi_share_optimized, show_multiple_images and
    /// use_flexible_image_aspect_ratio are boolean. Everything else is a string, including lists
    /// such as child_attachments, image_layer_specs and preferred_image_tags. Rules in the
    /// descriptions, such as using image_hash or picture but not both, or 2 to 5 carousel
    /// attachments, are text only. No check here enforces them.
    /// </summary>
    private void AddLinkDataColumns(
      GlobalState globalState,
      ExecutionOptions executionOptions,
      SqlExecutionStep sqlExecutionStep,
      DataContainerMetadata dataContainerMetadata,
      String catalogName,
      String schemaName,
      String tableName,
      String jsonPath,
      Boolean isNested,
      Boolean includeSubObjects
      )
    {
      #region Implementation
#pragma warning disable 1587
      ///<summary>
      ///Import of Json array [additional_image_index].
      ///</summary>
#pragma warning restore 1587
      AddColumn(
        globalState,
        executionOptions,
        sqlExecutionStep,
        dataContainerMetadata,
        catalogName,
        schemaName,
        tableName,
        "additional_image_index",
        "int32",
        true,
        jsonPath,
        "The index (zero based) of the image from the additional images array to use as the ad image for a dynamic product ad.",
        isNested,
        null
        );
      
#pragma warning disable 1587
      ///<summary>
      ///Import of Json array [attachment_style].
      ///</summary>
#pragma warning restore 1587
      AddColumn(
        globalState,
        executionOptions,
        sqlExecutionStep,
        dataContainerMetadata,
        catalogName,
        schemaName,
        tableName,
        "attachment_style",
        "string",
        true,
        jsonPath,
        "The style of the attachment: link, default.",
        isNested,
        null
        );
      
#pragma warning disable 1587
      ///<summary>
      ///Import of Json array [branded_content_shared_to_sponsor_status].
      ///</summary>
#pragma warning restore 1587
      AddColumn(
        globalState,
        executionOptions,
        sqlExecutionStep,
        dataContainerMetadata,
        catalogName,
        schemaName,
        tableName,
        "branded_content_shared_to_sponsor_status",
        "string",
        true,
        jsonPath,
        "The branded content shared to sponsor option.",
        isNested,
        null
        );
      
#pragma warning disable 1587
      ///<summary>
      ///Import of Json array [branded_content_sponsor_page_id].
      ///</summary>
#pragma warning restore 1587
      AddColumn(
        globalState,
        executionOptions,
        sqlExecutionStep,
        dataContainerMetadata,
        catalogName,
        schemaName,
        tableName,
        "branded_content_sponsor_page_id",
        "decimal",
        true,
        jsonPath,
        "The branded content sponsor page id.",
        isNested,
        null
        );
      
#pragma warning disable 1587
      ///<summary>
      ///Import of Json array [branded_content_sponsor_relationship].
      ///</summary>
#pragma warning restore 1587
      AddColumn(
        globalState,
        executionOptions,
        sqlExecutionStep,
        dataContainerMetadata,
        catalogName,
        schemaName,
        tableName,
        "branded_content_sponsor_relationship",
        "string",
        true,
        jsonPath,
        "The branded content sponsor relationship option.",
        isNested,
        null
        );
      
#pragma warning disable 1587
      ///<summary>
      ///Import of Json array [caption].
      ///</summary>
#pragma warning restore 1587
      AddColumn(
        globalState,
        executionOptions,
        sqlExecutionStep,
        dataContainerMetadata,
        catalogName,
        schemaName,
        tableName,
        "caption",
        "string",
        true,
        jsonPath,
        "Link caption. Overwrites the caption under the title in the link. The caption must be an actual URLs and should accurately reflect the URL and associated advertiser or business someone visits when they click on it. See post for more info. This setting is not used on Instagram.",
        isNested,
        null
        );
      
#pragma warning disable 1587
      ///<summary>
      ///Import of Json array [child_attachments].
      ///</summary>
#pragma warning restore 1587
      AddColumn(
        globalState,
        executionOptions,
        sqlExecutionStep,
        dataContainerMetadata,
        catalogName,
        schemaName,
        tableName,
        "child_attachments",
        "string",
        true,
        jsonPath,
        "List of 2-5 element array of link objects required for carousel ads. If multi_share_optimized is set to true, this array could have up to 10 objects. Facebook will automatically optimize the order in which the carousel cards are shown and display the top 5. We strongly recommend that you use at least 3 attachments for achieving optimal performance; allowing minimum of 2 attachments is for enabling lightweight integrations and using 2 objects might result in sub-optimal campaign results. If this ad creative is used for an Instagram Carousel ad, you will need to have at least 3 attachments for MOBILE_APP_INSTALLS ads and 2 for the other objectives.If more than 5 are given, only the first 5 will be shown on Instagram, even if multi_share_optimized is true.",
        isNested,
        null
        );
      
#pragma warning disable 1587
      ///<summary>
      ///Import of Json array [collection_thumbnails].
      ///</summary>
#pragma warning restore 1587
      AddColumn(
        globalState,
        executionOptions,
        sqlExecutionStep,
        dataContainerMetadata,
        catalogName,
        schemaName,
        tableName,
        "collection_thumbnails",
        "string",
        true,
        jsonPath,
        "List of Canvas media component IDs and their square cropping information provided by the advertiser for Collection style feed rendering.",
        isNested,
        null
        );
      
#pragma warning disable 1587
      ///<summary>
      ///Import of Json array [customization_rules_spec].
      ///</summary>
#pragma warning restore 1587
      AddColumn(
        globalState,
        executionOptions,
        sqlExecutionStep,
        dataContainerMetadata,
        catalogName,
        schemaName,
        tableName,
        "customization_rules_spec",
        "string",
        true,
        jsonPath,
        "List of customization rules for a dynamic ad.",
        isNested,
        null
        );
      
#pragma warning disable 1587
      ///<summary>
      ///Import of Json array [description].
      ///</summary>
#pragma warning restore 1587
      AddColumn(
        globalState,
        executionOptions,
        sqlExecutionStep,
        dataContainerMetadata,
        catalogName,
        schemaName,
        tableName,
        "description",
        "string",
        true,
        jsonPath,
        "Link description. Overwrites the description in the link on Facebook. See post for more info. This setting is not used on Instagram.",
        isNested,
        null
        );
      
#pragma warning disable 1587
      ///<summary>
      ///Import of Json array [event_id].
      ///</summary>
#pragma warning restore 1587
      AddColumn(
        globalState,
        executionOptions,
        sqlExecutionStep,
        dataContainerMetadata,
        catalogName,
        schemaName,
        tableName,
        "event_id",
        "decimal",
        true,
        jsonPath,
        "The id of a Facebook event. This is only to be used if this creative is for a Website Clicks campaign, the Call To Action is Buy Tickets, and the link points to the ticketing website of this Facebook event.",
        isNested,
        null
        );
      
#pragma warning disable 1587
      ///<summary>
      ///Import of Json array [force_single_link].
      ///</summary>
#pragma warning restore 1587
      AddColumn(
        globalState,
        executionOptions,
        sqlExecutionStep,
        dataContainerMetadata,
        catalogName,
        schemaName,
        tableName,
        "force_single_link",
        "boolean",
        true,
        jsonPath,
        "Whether to force the post to render in a single link format.",
        isNested,
        null
        );
      
#pragma warning disable 1587
      ///<summary>
      ///Import of Json array [format_option].
      ///</summary>
#pragma warning restore 1587
      AddColumn(
        globalState,
        executionOptions,
        sqlExecutionStep,
        dataContainerMetadata,
        catalogName,
        schemaName,
        tableName,
        "format_option",
        "string",
        true,
        jsonPath,
        "Options on how to render your ad. If not specified, default is carousel_images_multi_items. See Dynamic Ads, Ads Management: carousel_images_multi_items, carousel_images_single_item, carousel_slideshows, single_image.",
        isNested,
        null
        );
      
#pragma warning disable 1587
      ///<summary>
      ///Import of Json array [image_hash].
      ///</summary>
#pragma warning restore 1587
      AddColumn(
        globalState,
        executionOptions,
        sqlExecutionStep,
        dataContainerMetadata,
        catalogName,
        schemaName,
        tableName,
        "image_hash",
        "string",
        true,
        jsonPath,
        "Hash of an image in your image library with Facebook. Specify this field or picture but not both.",
        isNested,
        null
        );
      
#pragma warning disable 1587
      ///<summary>
      ///Import of Json array [image_layer_specs].
      ///</summary>
#pragma warning restore 1587
      AddColumn(
        globalState,
        executionOptions,
        sqlExecutionStep,
        dataContainerMetadata,
        catalogName,
        schemaName,
        tableName,
        "image_layer_specs",
        "string",
        true,
        jsonPath,
        "List of how to render image overlays on a dynamic item in Dynamic Ads.",
        isNested,
        null
        );
      
#pragma warning disable 1587
      ///<summary>
      ///Import of Json array [link].
      ///</summary>
#pragma warning restore 1587
      AddColumn(
        globalState,
        executionOptions,
        sqlExecutionStep,
        dataContainerMetadata,
        catalogName,
        schemaName,
        tableName,
        "link",
        "string",
        true,
        jsonPath,
        "Link url. This url is required to be the same as the CTA link url. See post for more info. This field is required for a carousel ad.",
        isNested,
        null
        );
      
#pragma warning disable 1587
      ///<summary>
      ///Import of Json array [message].
      ///</summary>
#pragma warning restore 1587
      AddColumn(
        globalState,
        executionOptions,
        sqlExecutionStep,
        dataContainerMetadata,
        catalogName,
        schemaName,
        tableName,
        "message",
        "string",
        true,
        jsonPath,
        "The main body of the post. See post for more info. This field is required for a carousel ad.",
        isNested,
        null
        );
      
#pragma warning disable 1587
      ///<summary>
      ///Import of Json array [multi_share_end_card].
      ///</summary>
#pragma warning restore 1587
      AddColumn(
        globalState,
        executionOptions,
        sqlExecutionStep,
        dataContainerMetadata,
        catalogName,
        schemaName,
        tableName,
        "multi_share_end_card",
        "boolean",
        true,
        jsonPath,
        "If set to false, removes the end card which displays the page icon. Default is true. Used by carousel ads.",
        isNested,
        null
        );
      
#pragma warning disable 1587
      ///<summary>
      ///Import of Json array [multi_share_optimized].
      ///</summary>
#pragma warning restore 1587
      AddColumn(
        globalState,
        executionOptions,
        sqlExecutionStep,
        dataContainerMetadata,
        catalogName,
        schemaName,
        tableName,
        "multi_share_optimized",
        "boolean",
        true,
        jsonPath,
        "If set to true, automatically select and order images and links. Default is true. Used by carousel ads.",
        isNested,
        null
        );
      
#pragma warning disable 1587
      ///<summary>
      ///Import of Json array [name].
      ///</summary>
#pragma warning restore 1587
      AddColumn(
        globalState,
        executionOptions,
        sqlExecutionStep,
        dataContainerMetadata,
        catalogName,
        schemaName,
        tableName,
        "name",
        "string",
        true,
        jsonPath,
        "Name of the link. Overwrites the title of the link preview. See post for more info.",
        isNested,
        null
        );
      
#pragma warning disable 1587
      ///<summary>
      ///Import of Json array [offer_id].
      ///</summary>
#pragma warning restore 1587
      AddColumn(
        globalState,
        executionOptions,
        sqlExecutionStep,
        dataContainerMetadata,
        catalogName,
        schemaName,
        tableName,
        "offer_id",
        "decimal",
        true,
        jsonPath,
        "he id of a Facebook native offer.",
        isNested,
        null
        );
      
#pragma warning disable 1587
      ///<summary>
      ///Import of Json array [page_welcome_message].
      ///</summary>
#pragma warning restore 1587
      AddColumn(
        globalState,
        executionOptions,
        sqlExecutionStep,
        dataContainerMetadata,
        catalogName,
        schemaName,
        tableName,
        "page_welcome_message",
        "string",
        true,
        jsonPath,
        "A welcome text from page to user on Messenger once a user performs send message action on an ad.",
        isNested,
        null
        );
      
#pragma warning disable 1587
      ///<summary>
      ///Import of Json array [picture].
      ///</summary>
#pragma warning restore 1587
      AddColumn(
        globalState,
        executionOptions,
        sqlExecutionStep,
        dataContainerMetadata,
        catalogName,
        schemaName,
        tableName,
        "picture",
        "string",
        true,
        jsonPath,
        "URL of a picture to use in the post. Specify this field or image_hash but not both. See post for more info. The image specified at the URL will be saved into the ad accounts image library.",
        isNested,
        null
        );
      
#pragma warning disable 1587
      ///<summary>
      ///Import of Json array [post_click_configuration].
      ///</summary>
#pragma warning restore 1587
      AddColumn(
        globalState,
        executionOptions,
        sqlExecutionStep,
        dataContainerMetadata,
        catalogName,
        schemaName,
        tableName,
        "post_click_configuration",
        "string",
        true,
        jsonPath,
        "Customized contents provided by the advertiser for the ad post-click experience.",
        isNested,
        null
        );
      
#pragma warning disable 1587
      ///<summary>
      ///Import of Json array [preferred_image_tags].
      ///</summary>
#pragma warning restore 1587
      AddColumn(
        globalState,
        executionOptions,
        sqlExecutionStep,
        dataContainerMetadata,
        catalogName,
        schemaName,
        tableName,
        "preferred_image_tags",
        "string",
        true,
        jsonPath,
        "List of image to display by its tag, if you have added tags to your images. Tags are specified in order of priority to try.",
        isNested,
        null
        );
      
#pragma warning disable 1587
      ///<summary>
      ///Import of Json array [retailer_item_ids].
      ///</summary>
#pragma warning restore 1587
      AddColumn(
        globalState,
        executionOptions,
        sqlExecutionStep,
        dataContainerMetadata,
        catalogName,
        schemaName,
        tableName,
        "retailer_item_ids",
        "string",
        true,
        jsonPath,
        "List of product IDs provided by the advertiser for Collections.",
        isNested,
        null
        );
      
#pragma warning disable 1587
      ///<summary>
      ///Import of Json array [show_multiple_images].
      ///</summary>
#pragma warning restore 1587
      AddColumn(
        globalState,
        executionOptions,
        sqlExecutionStep,
        dataContainerMetadata,
        catalogName,
        schemaName,
        tableName,
        "show_multiple_images",
        "boolean",
        true,
        jsonPath,
        "Use with force_single_link = true in order to show a single dynamic item but in carousel format using multiple images from the catalog. See dynamic product ad.",
        isNested,
        null
        );
      
#pragma warning disable 1587
      ///<summary>
      ///Import of Json array [sponsorship_info].
      ///</summary>
#pragma warning restore 1587
      AddColumn(
        globalState,
        executionOptions,
        sqlExecutionStep,
        dataContainerMetadata,
        catalogName,
        schemaName,
        tableName,
        "sponsorship_info",
        "string",
        true,
        jsonPath,
        "Details of the sponsor for the event ad.",
        isNested,
        null
        );
      
#pragma warning disable 1587
      ///<summary>
      ///Import of Json array [static_fallback_spec].
      ///</summary>
#pragma warning restore 1587
      AddColumn(
        globalState,
        executionOptions,
        sqlExecutionStep,
        dataContainerMetadata,
        catalogName,
        schemaName,
        tableName,
        "static_fallback_spec",
        "string",
        true,
        jsonPath,
        "Give a fallback creative for dynamic ads.",
        isNested,
        null
        );
      
#pragma warning disable 1587
      ///<summary>
      ///Import of Json array [use_flexible_image_aspect_ratio].
      ///</summary>
#pragma warning restore 1587
      AddColumn(
        globalState,
        executionOptions,
        sqlExecutionStep,
        dataContainerMetadata,
        catalogName,
        schemaName,
        tableName,
        "use_flexible_image_aspect_ratio",
        "boolean",
        true,
        jsonPath,
        "If set to true, when the aspect ratio or width:height ratio, is between 1.91:1 and 1:1; render the entire image. If the image is taller than aspect ratio 1:1, automatically crop it to 1:1 and render the cropped image. If the image is wider than aspect ratio 1.91:1, automatically crop it to 1.91:1 and render the cropped image. If set to false, or not set, when the aspect ratio, or width:height ratio, is 1.91:1, render the entire image; If the image aspect ratio is not 1.91:1, automatically crop it to 1.91:1 aspect ratio and render the cropped image. Note, this field only applies if you do not provide a cropping spec. If you do specify a croping, we ignore this field. Moreover, event ad, offer ad, DPA ad, ad with overlay, and ad using stock image etc are not supported.",
        isNested,
        null
        );
      
      // With includeSubObjects true, five sub-objects are expanded in a fixed order:
      // app_link_spec, call_to_action, custom_overlay_spec, image_crops and image_overlay_spec.
      // Each one gets its own SubPath from this jsonPath, isNested true and includeSubObjects
      // false. For example, for link path L the overlay columns land at SubPath(L,
      // "custom_overlay_spec"). All of them go into the same table as the link columns above.
      if(includeSubObjects)
      {
        // The app_link_spec sub-object is expanded at SubPath(jsonPath, "app_link_spec") with
        // isNested true. includeSubObjects false keeps this expansion to one level.
        AddAppLinkSpecColumns(
          globalState,
          executionOptions,
          sqlExecutionStep,
          dataContainerMetadata,
          catalogName,
          schemaName,
          tableName,
          SubPath(jsonPath, "app_link_spec"),
          true,
          false
          );
        
        // Only the call to action's type column is added from here. includeSubObjects false skips
        // the value object that AddCallToActionColumns would otherwise expand.
        AddCallToActionColumns(
          globalState,
          executionOptions,
          sqlExecutionStep,
          dataContainerMetadata,
          catalogName,
          schemaName,
          tableName,
          SubPath(jsonPath, "call_to_action"),
          true,
          false
          );
        
        // The overlay object is expanded into its eight columns here. AddVideoDataColumns, by
        // contrast, keeps custom_overlay_spec as one string column.
        AddCustomOverlaySpecColumns(
          globalState,
          executionOptions,
          sqlExecutionStep,
          dataContainerMetadata,
          catalogName,
          schemaName,
          tableName,
          SubPath(jsonPath, "custom_overlay_spec"),
          true,
          false
          );
        
        // The image_crops sub-object is expanded at its own sub-path with isNested true and no
        // further nesting.
        AddImageCropsColumns(
          globalState,
          executionOptions,
          sqlExecutionStep,
          dataContainerMetadata,
          catalogName,
          schemaName,
          tableName,
          SubPath(jsonPath, "image_crops"),
          true,
          false
          );
        
        // image_overlay_spec is expanded last, also at its own sub-path, nested, with
        // includeSubObjects false.
        AddImageOverlaySpecColumns(
          globalState,
          executionOptions,
          sqlExecutionStep,
          dataContainerMetadata,
          catalogName,
          schemaName,
          tableName,
          SubPath(jsonPath, "image_overlay_spec"),
          true,
          false
          );
      }
      
      #endregion
    }
    
    /// <summary>
    /// Adds the properties of a photo data object at jsonPath with the caller's isNested flag.
    /// branded_content_sponsor_page_id is decimal and the other six columns are strings. The method
    /// has no nested block, so includeSubObjects changes nothing and the column set is always the
    /// same. The rule that image_hash and url are used one at a time appears only in the
    /// descriptions, and neither column is checked against the other here. caption and
    /// page_welcome_message share names with link and video columns and are told apart only by the
    /// jsonPath passed in.
    /// </summary>
    private void AddPhotoDataColumns(
      GlobalState globalState,
      ExecutionOptions executionOptions,
      SqlExecutionStep sqlExecutionStep,
      DataContainerMetadata dataContainerMetadata,
      String catalogName,
      String schemaName,
      String tableName,
      String jsonPath,
      Boolean isNested,
      Boolean includeSubObjects
      )
    {
      #region Implementation
#pragma warning disable 1587
      ///<summary>
      ///Import of Json array [branded_content_shared_to_sponsor_status].
      ///</summary>
#pragma warning restore 1587
      AddColumn(
        globalState,
        executionOptions,
        sqlExecutionStep,
        dataContainerMetadata,
        catalogName,
        schemaName,
        tableName,
        "branded_content_shared_to_sponsor_status",
        "string",
        true,
        jsonPath,
        "The branded content shared to sponsor option.",
        isNested,
        null
        );
      
#pragma warning disable 1587
      ///<summary>
      ///Import of Json array [branded_content_sponsor_page_id].
      ///</summary>
#pragma warning restore 1587
      AddColumn(
        globalState,
        executionOptions,
        sqlExecutionStep,
        dataContainerMetadata,
        catalogName,
        schemaName,
        tableName,
        "branded_content_sponsor_page_id",
        "decimal",
        true,
        jsonPath,
        "The branded content sponsor page ID. If your ad promotes branded content, you must use this to indicate the sponsor page. See policy. Your sponsor will be notified and can create an ad using your post. Your sponsor can also see metrics about your ad, including total spend and CPM metrics.",
        isNested,
        null
        );
      
#pragma warning disable 1587
      ///<summary>
      ///Import of Json array [branded_content_sponsor_relationship].
      ///</summary>
#pragma warning restore 1587
      AddColumn(
        globalState,
        executionOptions,
        sqlExecutionStep,
        dataContainerMetadata,
        catalogName,
        schemaName,
        tableName,
        "branded_content_sponsor_relationship",
        "string",
        true,
        jsonPath,
        "The branded content sponsor relationship option.",
        isNested,
        null
        );
      
#pragma warning disable 1587
      ///<summary>
      ///Import of Json array [caption].
      ///</summary>
#pragma warning restore 1587
      AddColumn(
        globalState,
        executionOptions,
        sqlExecutionStep,
        dataContainerMetadata,
        catalogName,
        schemaName,
        tableName,
        "caption",
        "string",
        true,
        jsonPath,
        "The description of the image.",
        isNested,
        null
        );
      
#pragma warning disable 1587
      ///<summary>
      ///Import of Json array [image_hash].
      ///</summary>
#pragma warning restore 1587
      AddColumn(
        globalState,
        executionOptions,
        sqlExecutionStep,
        dataContainerMetadata,
        catalogName,
        schemaName,
        tableName,
        "image_hash",
        "string",
        true,
        jsonPath,
        "Hash of an image in your image library with Facebook. Specify this field or url but not both. See Ad Image.",
        isNested,
        null
        );
      
#pragma warning disable 1587
      ///<summary>
      ///Import of Json array [page_welcome_message].
      ///</summary>
#pragma warning restore 1587
      AddColumn(
        globalState,
        executionOptions,
        sqlExecutionStep,
        dataContainerMetadata,
        catalogName,
        schemaName,
        tableName,
        "page_welcome_message",
        "string",
        true,
        jsonPath,
        "A welcome text from page to user on Messenger once a user performs send message action on an ad.",
        isNested,
        null
        );
      
#pragma warning disable 1587
      ///<summary>
      ///Import of Json array [url].
      ///</summary>
#pragma warning restore 1587
      AddColumn(
        globalState,
        executionOptions,
        sqlExecutionStep,
        dataContainerMetadata,
        catalogName,
        schemaName,
        tableName,
        "url",
        "string",
        true,
        jsonPath,
        "URL of an image to use in the ad. Specify this field or image_hash but not both. The image specified at the URL will be saved into the ad accounts image library.",
        isNested,
        null
        );
      
      #endregion
    }
  }
}
