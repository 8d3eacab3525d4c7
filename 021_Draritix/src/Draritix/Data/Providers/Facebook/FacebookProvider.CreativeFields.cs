/*
 * Registers the column definitions for a set of Facebook ad creative structures: the app link
 * spec, call to action, targeting, video, text, link, photo and object story spec data, and
 * platform and Instagram media. Each field becomes one call to AddColumnCollectionValueDefinition,
 * and every such call in this file passes the same container, schema, model and work names, the
 * literal true before propertyPrefix, and null, null at the end. Each method registers its own
 * leaf columns under propertyPrefix first. Only after that, and only when withAdditional is true,
 * does it call other field methods with a prefix built by CreateSingular from propertyPrefix and
 * the sub-structure's name. Every such nested call passes blownUpWithSingular true and
 * withAdditional false, so a single call expands at most one level below its own prefix. The
 * methods keep no state between calls, and everything they register goes into the container passed
 * in.
 */
using Draritix.Basics;
using Draritix.Data.Providers.OData;

using System;

namespace Draritix.Data.Providers.Facebook
{
    /// <summary>
    /// Provide the Facebook data provider.
    /// </summary>
    public partial class FacebookProvider
      : JsonProviderFromHttpWithOAuthBase
    {
      /// <summary>
      /// Registers the ten app link spec columns under propertyPrefix. Every column here is a leaf
      /// and withAdditional is never read, so this method adds no nested sub-structures whatever
      /// the caller passes. Renaming a property or changing its type string changes the column for
      /// every caller that reaches this method, such as call_to_action.value.
      /// </summary>
      private void AddAppLinkSpecFields(
        GlobalState globalState,
        ExecutionOptions executionOptions,
        SqlExecutionStep sqlExecutionStep,
        DataContainerMetadata metaBattlegroundContainer,
        
        string schemaName,
        string modelName,
        string workName,
        string propertyPrefix,
        
        bool blownUpWithSingular,
        bool withAdditional
      )
      {
        // All columns of one structure go to the same container under the same schema, model and
        // work names. Only the property name and propertyPrefix tell them apart, so the same name
        // can appear in several methods without clashing, as message does in video, text and link
        // data.
        AddColumnCollectionValueDefinition(
          globalState,
          executionOptions,
          sqlExecutionStep,
          metaBattlegroundContainer,
          schemaName, modelName, workName,
          "app_destination",
          "string",
          true, propertyPrefix, "The app destination type.",
          blownUpWithSingular,
          null, null);  

        // app_link is a plain string leaf. When AddCallToActionFields calls this method,
        // blownUpWithSingular arrives as true, because that caller hard-codes it rather than
        // passing its own value on.
        AddColumnCollectionValueDefinition(
          globalState,
          executionOptions,
          sqlExecutionStep,
          metaBattlegroundContainer,
          schemaName, modelName, workName,
          "app_link",
          "string",
          true, propertyPrefix, "Deep link to the app.",
          blownUpWithSingular,
          null, null);  

        // application is registered as a string with no sub-structure beneath it. Like every
        // column in this method, it lands under whatever prefix the caller built, which for
        // call_to_action is the value prefix.
        AddColumnCollectionValueDefinition(
          globalState,
          executionOptions,
          sqlExecutionStep,
          metaBattlegroundContainer,
          schemaName, modelName, workName,
          "application",
          "string",
          true, propertyPrefix, "Application related to the action.",
          blownUpWithSingular,
          null, null);  

        // event_id is registered as decimal while its siblings here are strings, so its column
        // type differs from the rest of the app link spec.
        AddColumnCollectionValueDefinition(
          globalState,
          executionOptions,
          sqlExecutionStep,
          metaBattlegroundContainer,
          schemaName, modelName, workName,
          "event_id",
          "decimal",
          true, propertyPrefix, "ID of the Facebook event which the attachement show event info.",
          blownUpWithSingular,
          null, null);  

        // lead_gen_form_id is registered as string even though its description calls it an ID.
        // event_id, just above, is decimal, so the two ID-like columns of the app link spec have
        // different types.
        AddColumnCollectionValueDefinition(
          globalState,
          executionOptions,
          sqlExecutionStep,
          metaBattlegroundContainer,
          schemaName, modelName, workName,
          "lead_gen_form_id",
          "string",
          true, propertyPrefix, "The Lead Ad form id.",
          blownUpWithSingular,
          null, null);  

        // A column named link is also registered by AddLinkDataFields, with a different
        // description. The two are separate registrations under different prefixes, so editing one
        // call leaves the other column as it is.
        AddColumnCollectionValueDefinition(
          globalState,
          executionOptions,
          sqlExecutionStep,
          metaBattlegroundContainer,
          schemaName, modelName, workName,
          "link",
          "string",
          true, propertyPrefix, "The destination link when the CTA button is clicked. This is required to be same as the link url of the creative.",
          blownUpWithSingular,
          null, null);  

        // link_caption is a different column from link data's caption. The names differ, and they
        // are registered under different prefixes and by different methods.
        AddColumnCollectionValueDefinition(
          globalState,
          executionOptions,
          sqlExecutionStep,
          metaBattlegroundContainer,
          schemaName, modelName, workName,
          "link_caption",
          "string",
          true, propertyPrefix, "Caption shown in the attachment. The caption must be an actual URL and should accurately reflect the URL and associated advertiser or business someone visits when they click on it.",
          blownUpWithSingular,
          null, null);  

        // Its description speaks of video, yet link_format is registered here under the app link
        // spec prefix. AddVideoDataFields has no link_format column of its own.
        AddColumnCollectionValueDefinition(
          globalState,
          executionOptions,
          sqlExecutionStep,
          metaBattlegroundContainer,
          schemaName, modelName, workName,
          "link_format",
          "string",
          true, propertyPrefix, "Link format of video.",
          blownUpWithSingular,
          null, null);  

        // page is a string column although its description calls it an ID. object_story_spec's
        // page_id, registered by AddObjectStorySpecFields, uses the decimal type string instead.
        AddColumnCollectionValueDefinition(
          globalState,
          executionOptions,
          sqlExecutionStep,
          metaBattlegroundContainer,
          schemaName, modelName, workName,
          "page",
          "string",
          true, propertyPrefix, "ID of the Facebook page which the CTA button links to.",
          blownUpWithSingular,
          null, null);  

        // product_link is the tenth and last column. Adding another call here raises the
        // call_to_action total with withAdditional true from 1 + 10 = 11 to 12.
        AddColumnCollectionValueDefinition(
          globalState,
          executionOptions,
          sqlExecutionStep,
          metaBattlegroundContainer,
          schemaName, modelName, workName,
          "product_link",
          "string",
          true, propertyPrefix, "Open Graph object url for canvas virtual good ads.",
          blownUpWithSingular,
          null, null);  

      }

      /// <summary>
      /// Registers the call to action columns. type is the only leaf column. The action's value is
      /// a sub-structure and is registered only when withAdditional is true: one column without it,
      /// and 1 + 10 = 11 columns with it.
      /// </summary>
      private void AddCallToActionFields(
        GlobalState globalState,
        ExecutionOptions executionOptions,
        SqlExecutionStep sqlExecutionStep,
        DataContainerMetadata metaBattlegroundContainer,
        
        string schemaName,
        string modelName,
        string workName,
        string propertyPrefix,
        
        bool blownUpWithSingular,
        bool withAdditional
      )
      {
        // type is registered before the withAdditional check, so it is present with or without the
        // value sub-structure. Its description lists action names, but this method passes that
        // text along and checks none of them.
        AddColumnCollectionValueDefinition(
          globalState,
          executionOptions,
          sqlExecutionStep,
          metaBattlegroundContainer,
          schemaName, modelName, workName,
          "type",
          "string",
          true, propertyPrefix, "The type of the action. Not all types can be used for all ads. Check Ads Product Guide to see which type can be used based on the objective of your campaign: OPEN_LINK, LIKE_PAGE, SHOP_NOW, PLAY_GAME, INSTALL_APP, USE_APP, CALL, CALL_ME, INSTALL_MOBILE_APP, USE_MOBILE_APP, MOBILE_DOWNLOAD, BOOK_TRAVEL, LISTEN_MUSIC, WATCH_VIDEO, LEARN_MORE, SIGN_UP, DOWNLOAD, WATCH_MORE, NO_BUTTON, VISIT_PAGES_FEED, APPLY_NOW, BUY_NOW, GET_OFFER, GET_OFFER_VIEW, BUY_TICKETS, UPDATE_APP, GET_DIRECTIONS, BUY, MESSAGE_PAGE, DONATE, SUBSCRIBE, SAY_THANKS, SELL_NOW, SHARE, DONATE_NOW, GET_QUOTE, CONTACT_US, ORDER_NOW, ADD_TO_CART, VIDEO_ANNOTATION, MOMENTS, RECORD_NOW, GET_SHOWTIMES, LISTEN_NOW, WOODHENGE_SUPPORT, EVENT_RSVP, WHATSAPP_MESSAGE, FOLLOW_NEWS_STORYLINE, SEE_MORE.",
          blownUpWithSingular,
          null, null);
        
        // Nesting stops after one level. AddVideoDataFields and AddLinkDataFields call this method
        // with withAdditional false, so from those paths only call_to_action's type column is
        // registered and the value columns are not.
        if (withAdditional)
        {
          // The value sub-structure goes under a prefix built by CreateSingular from
          // propertyPrefix and "value". It passes blownUpWithSingular true whatever this call
          // received, and withAdditional false, which AddAppLinkSpecFields does not read in any
          // case.
          AddAppLinkSpecFields(
              globalState,
              executionOptions,
              sqlExecutionStep,
              metaBattlegroundContainer,
              schemaName,
              modelName,
              workName,
              CreateSingular(propertyPrefix, "value"),
              true,
              false
          );  
        }
      }

      /// <summary>
      /// Registers the 34 targeting columns. Each one is a string column described as a JSON array,
      /// so no targeting value is expanded into nested sub-structures. withAdditional is not read.
      /// </summary>
      private void AddTargetingFields(
        GlobalState globalState,
        ExecutionOptions executionOptions,
        SqlExecutionStep sqlExecutionStep,
        DataContainerMetadata metaBattlegroundContainer,
        
        string schemaName,
        string modelName,
        string workName,
        string propertyPrefix,
        
        bool blownUpWithSingular,
        bool withAdditional
      )
      {
        // Each array is kept as one string column of JSON text. Reading its elements is left to
        // whoever queries the column.
        AddColumnCollectionValueDefinition(
          globalState,
          executionOptions,
          sqlExecutionStep,
          metaBattlegroundContainer,
          schemaName, modelName, workName,
          "geo_locations",
          "string",
          true, propertyPrefix, "JSON array.",
          blownUpWithSingular,
          null, null);  

        // custom_audiences and excluded_custom_audiences, which comes much later, are two
        // independent string columns. Nothing in this method links an inclusion list to its
        // exclusion list.
        AddColumnCollectionValueDefinition(
          globalState,
          executionOptions,
          sqlExecutionStep,
          metaBattlegroundContainer,
          schemaName, modelName, workName,
          "custom_audiences",
          "string",
          true, propertyPrefix, "JSON array.",
          blownUpWithSingular,
          null, null);  

        // Like every targeting column, product_audience_specs passes the caller's
        // blownUpWithSingular unchanged. From AddVideoDataFields that value is true.
        AddColumnCollectionValueDefinition(
          globalState,
          executionOptions,
          sqlExecutionStep,
          metaBattlegroundContainer,
          schemaName, modelName, workName,
          "product_audience_specs",
          "string",
          true, propertyPrefix, "JSON array.",
          blownUpWithSingular,
          null, null);  

        // dynamic_audience_ids holds IDs by its name, yet it is registered as string with the JSON
        // array description. It is not decimal like the ID columns in the creative data methods.
        AddColumnCollectionValueDefinition(
          globalState,
          executionOptions,
          sqlExecutionStep,
          metaBattlegroundContainer,
          schemaName, modelName, workName,
          "dynamic_audience_ids",
          "string",
          true, propertyPrefix, "JSON array.",
          blownUpWithSingular,
          null, null);  

        // user_os begins a run of device-related columns, followed directly by user_device and
        // excluded_user_device.
        AddColumnCollectionValueDefinition(
          globalState,
          executionOptions,
          sqlExecutionStep,
          metaBattlegroundContainer,
          schemaName, modelName, workName,
          "user_os",
          "string",
          true, propertyPrefix, "JSON array.",
          blownUpWithSingular,
          null, null);  

        // user_device and the following excluded_user_device differ only by name. Both are
        // strings, so the including and excluding lists are kept side by side as separate JSON
        // texts.
        AddColumnCollectionValueDefinition(
          globalState,
          executionOptions,
          sqlExecutionStep,
          metaBattlegroundContainer,
          schemaName, modelName, workName,
          "user_device",
          "string",
          true, propertyPrefix, "JSON array.",
          blownUpWithSingular,
          null, null);  

        // Registration treats excluded_user_device as a column of its own. Any relation to
        // user_device exists only in the data, not in this method.
        AddColumnCollectionValueDefinition(
          globalState,
          executionOptions,
          sqlExecutionStep,
          metaBattlegroundContainer,
          schemaName, modelName, workName,
          "excluded_user_device",
          "string",
          true, propertyPrefix, "JSON array.",
          blownUpWithSingular,
          null, null);  

        // wireless_carrier is the last device-related column before the platform and position
        // columns begin.
        AddColumnCollectionValueDefinition(
          globalState,
          executionOptions,
          sqlExecutionStep,
          metaBattlegroundContainer,
          schemaName, modelName, workName,
          "wireless_carrier",
          "string",
          true, propertyPrefix, "JSON array.",
          blownUpWithSingular,
          null, null);  

        // device_platforms opens a run of five platform and position columns. Each of the five has
        // an effective_ column with the same base name further down.
        AddColumnCollectionValueDefinition(
          globalState,
          executionOptions,
          sqlExecutionStep,
          metaBattlegroundContainer,
          schemaName, modelName, workName,
          "device_platforms",
          "string",
          true, propertyPrefix, "JSON array.",
          blownUpWithSingular,
          null, null);  

        // publisher_platforms has a counterpart, effective_publisher_platforms, which is
        // registered with the identical type string and description.
        AddColumnCollectionValueDefinition(
          globalState,
          executionOptions,
          sqlExecutionStep,
          metaBattlegroundContainer,
          schemaName, modelName, workName,
          "publisher_platforms",
          "string",
          true, propertyPrefix, "JSON array.",
          blownUpWithSingular,
          null, null);  

        // facebook_positions is a string column like its neighbours. Its effective_ counterpart is
        // registered second among the effective_ columns.
        AddColumnCollectionValueDefinition(
          globalState,
          executionOptions,
          sqlExecutionStep,
          metaBattlegroundContainer,
          schemaName, modelName, workName,
          "facebook_positions",
          "string",
          true, propertyPrefix, "JSON array.",
          blownUpWithSingular,
          null, null);  

        // audience_network_positions keeps the whole array as one JSON text. Splitting it into
        // rows or values is left to whoever queries the column.
        AddColumnCollectionValueDefinition(
          globalState,
          executionOptions,
          sqlExecutionStep,
          metaBattlegroundContainer,
          schemaName, modelName, workName,
          "audience_network_positions",
          "string",
          true, propertyPrefix, "JSON array.",
          blownUpWithSingular,
          null, null);  

        // instagram_positions closes the five requested placement columns. The five effective_
        // columns follow in a different order, beginning with publisher platforms instead of
        // device platforms.
        AddColumnCollectionValueDefinition(
          globalState,
          executionOptions,
          sqlExecutionStep,
          metaBattlegroundContainer,
          schemaName, modelName, workName,
          "instagram_positions",
          "string",
          true, propertyPrefix, "JSON array.",
          blownUpWithSingular,
          null, null);  

        // effective_publisher_platforms is the first of the five effective_ columns. It is
        // registered exactly like publisher_platforms, so the two can only be told apart by name.
        AddColumnCollectionValueDefinition(
          globalState,
          executionOptions,
          sqlExecutionStep,
          metaBattlegroundContainer,
          schemaName, modelName, workName,
          "effective_publisher_platforms",
          "string",
          true, propertyPrefix, "JSON array.",
          blownUpWithSingular,
          null, null);  

        // effective_facebook_positions comes second among the effective_ columns, in the same
        // position that facebook_positions held relative to publisher_platforms.
        AddColumnCollectionValueDefinition(
          globalState,
          executionOptions,
          sqlExecutionStep,
          metaBattlegroundContainer,
          schemaName, modelName, workName,
          "effective_facebook_positions",
          "string",
          true, propertyPrefix, "JSON array.",
          blownUpWithSingular,
          null, null);  

        // effective_device_platforms comes third here, while device_platforms came first in its
        // own group. The call order of the effective_ columns does not follow the earlier group.
        AddColumnCollectionValueDefinition(
          globalState,
          executionOptions,
          sqlExecutionStep,
          metaBattlegroundContainer,
          schemaName, modelName, workName,
          "effective_device_platforms",
          "string",
          true, propertyPrefix, "JSON array.",
          blownUpWithSingular,
          null, null);  

        // effective_audience_network_positions uses the same string type and JSON array
        // description as audience_network_positions.
        AddColumnCollectionValueDefinition(
          globalState,
          executionOptions,
          sqlExecutionStep,
          metaBattlegroundContainer,
          schemaName, modelName, workName,
          "effective_audience_network_positions",
          "string",
          true, propertyPrefix, "JSON array.",
          blownUpWithSingular,
          null, null);  

        // effective_instagram_positions is the last of the effective_ columns. With it, all five
        // base names have both a requested and an effective column.
        AddColumnCollectionValueDefinition(
          globalState,
          executionOptions,
          sqlExecutionStep,
          metaBattlegroundContainer,
          schemaName, modelName, workName,
          "effective_instagram_positions",
          "string",
          true, propertyPrefix, "JSON array.",
          blownUpWithSingular,
          null, null);  

        // app_install_state is a JSON array string like the rest. This method does not check that
        // the array holds state values of any kind.
        AddColumnCollectionValueDefinition(
          globalState,
          executionOptions,
          sqlExecutionStep,
          metaBattlegroundContainer,
          schemaName, modelName, workName,
          "app_install_state",
          "string",
          true, propertyPrefix, "JSON array.",
          blownUpWithSingular,
          null, null);  

        // connections starts a run of three string columns: connections, excluded_connections and
        // friends_of_connections. Each keeps its array as a single JSON text.
        AddColumnCollectionValueDefinition(
          globalState,
          executionOptions,
          sqlExecutionStep,
          metaBattlegroundContainer,
          schemaName, modelName, workName,
          "connections",
          "string",
          true, propertyPrefix, "JSON array.",
          blownUpWithSingular,
          null, null);  

        // excluded_connections mirrors connections by name only. Both calls are identical apart
        // from the property name.
        AddColumnCollectionValueDefinition(
          globalState,
          executionOptions,
          sqlExecutionStep,
          metaBattlegroundContainer,
          schemaName, modelName, workName,
          "excluded_connections",
          "string",
          true, propertyPrefix, "JSON array.",
          blownUpWithSingular,
          null, null);  

        // friends_of_connections is the third of the connection columns and has no nested
        // sub-structure of its own.
        AddColumnCollectionValueDefinition(
          globalState,
          executionOptions,
          sqlExecutionStep,
          metaBattlegroundContainer,
          schemaName, modelName, workName,
          "friends_of_connections",
          "string",
          true, propertyPrefix, "JSON array.",
          blownUpWithSingular,
          null, null);  

        // education_schools starts a group of four education columns, followed by
        // education_statuses, college_years and education_majors.
        AddColumnCollectionValueDefinition(
          globalState,
          executionOptions,
          sqlExecutionStep,
          metaBattlegroundContainer,
          schemaName, modelName, workName,
          "education_schools",
          "string",
          true, propertyPrefix, "JSON array.",
          blownUpWithSingular,
          null, null);  

        // education_statuses is a string column even if its array holds numbers, because every
        // targeting call passes the type string string.
        AddColumnCollectionValueDefinition(
          globalState,
          executionOptions,
          sqlExecutionStep,
          metaBattlegroundContainer,
          schemaName, modelName, workName,
          "education_statuses",
          "string",
          true, propertyPrefix, "JSON array.",
          blownUpWithSingular,
          null, null);  

        // college_years is also string, so year numbers inside the array stay as JSON text. They
        // are not typed int32 like additional_image_index in video and link data.
        AddColumnCollectionValueDefinition(
          globalState,
          executionOptions,
          sqlExecutionStep,
          metaBattlegroundContainer,
          schemaName, modelName, workName,
          "college_years",
          "string",
          true, propertyPrefix, "JSON array.",
          blownUpWithSingular,
          null, null);  

        // education_majors closes the education group. Work columns follow with work_employers and
        // work_positions.
        AddColumnCollectionValueDefinition(
          globalState,
          executionOptions,
          sqlExecutionStep,
          metaBattlegroundContainer,
          schemaName, modelName, workName,
          "education_majors",
          "string",
          true, propertyPrefix, "JSON array.",
          blownUpWithSingular,
          null, null);  

        // work_employers is the first of two work-related columns, both registered as JSON array
        // strings.
        AddColumnCollectionValueDefinition(
          globalState,
          executionOptions,
          sqlExecutionStep,
          metaBattlegroundContainer,
          schemaName, modelName, workName,
          "work_employers",
          "string",
          true, propertyPrefix, "JSON array.",
          blownUpWithSingular,
          null, null);  

        // work_positions completes the work pair. Changing its type string here would affect every
        // targeting prefix this method is called with.
        AddColumnCollectionValueDefinition(
          globalState,
          executionOptions,
          sqlExecutionStep,
          metaBattlegroundContainer,
          schemaName, modelName, workName,
          "work_positions",
          "string",
          true, propertyPrefix, "JSON array.",
          blownUpWithSingular,
          null, null);  

        // excluded_custom_audiences is registered far from custom_audiences in call order. The
        // pair shares only the type string and the description.
        AddColumnCollectionValueDefinition(
          globalState,
          executionOptions,
          sqlExecutionStep,
          metaBattlegroundContainer,
          schemaName, modelName, workName,
          "excluded_custom_audiences",
          "string",
          true, propertyPrefix, "JSON array.",
          blownUpWithSingular,
          null, null);  

        // locales keeps the whole array as a single string column, like every other targeting
        // value.
        AddColumnCollectionValueDefinition(
          globalState,
          executionOptions,
          sqlExecutionStep,
          metaBattlegroundContainer,
          schemaName, modelName, workName,
          "locales",
          "string",
          true, propertyPrefix, "JSON array.",
          blownUpWithSingular,
          null, null);  

        // user_adclusters is a JSON array string. No element of it becomes a column of its own.
        AddColumnCollectionValueDefinition(
          globalState,
          executionOptions,
          sqlExecutionStep,
          metaBattlegroundContainer,
          schemaName, modelName, workName,
          "user_adclusters",
          "string",
          true, propertyPrefix, "JSON array.",
          blownUpWithSingular,
          null, null);  

        // flexible_spec is registered as a flat string. Any nesting inside the JSON is not
        // reflected in the registered columns.
        AddColumnCollectionValueDefinition(
          globalState,
          executionOptions,
          sqlExecutionStep,
          metaBattlegroundContainer,
          schemaName, modelName, workName,
          "flexible_spec",
          "string",
          true, propertyPrefix, "JSON array.",
          blownUpWithSingular,
          null, null);  

        // behaviors is a single JSON array string column under the targeting prefix.
        AddColumnCollectionValueDefinition(
          globalState,
          executionOptions,
          sqlExecutionStep,
          metaBattlegroundContainer,
          schemaName, modelName, workName,
          "behaviors",
          "string",
          true, propertyPrefix, "JSON array.",
          blownUpWithSingular,
          null, null);  

        // household_composition is the 34th and last targeting column: geo_locations, then 33 more
        // calls ending here, with no nested call after it.
        AddColumnCollectionValueDefinition(
          globalState,
          executionOptions,
          sqlExecutionStep,
          metaBattlegroundContainer,
          schemaName, modelName, workName,
          "household_composition",
          "string",
          true, propertyPrefix, "JSON array.",
          blownUpWithSingular,
          null, null);

      }

      /// <summary>
      /// Registers the 14 video data columns. When withAdditional is true it also registers the
      /// call_to_action and targeting sub-structures: 14 + 1 + 34 = 49 columns in all, since the
      /// nested calls pass withAdditional false and so call_to_action adds only its type column.
      /// </summary>
      private void AddVideoDataFields(
        GlobalState globalState,
        ExecutionOptions executionOptions,
        SqlExecutionStep sqlExecutionStep,
        DataContainerMetadata metaBattlegroundContainer,
        
        string schemaName,
        string modelName,
        string workName,
        string propertyPrefix,
        
        bool blownUpWithSingular,
        bool withAdditional
      )
      {
        // additional_image_index is the only int32 column here, while ID columns such as
        // branded_content_sponsor_page_id, offer_id and video_id are decimal. The type string
        // passed in each call sets the column type.
        AddColumnCollectionValueDefinition(
          globalState,
          executionOptions,
          sqlExecutionStep,
          metaBattlegroundContainer,
          schemaName, modelName, workName,
          "additional_image_index",
          "int32",
          true, propertyPrefix, "The index (zero based) of the image from the additional images array to use as the ad image for a dynamic product ad.",
          blownUpWithSingular,
          null, null);  

        // This and the next two branded content columns appear with the same names and types
        // (string, decimal, string) in link data and photo data. Each method registers its own
        // copy under its own prefix.
        AddColumnCollectionValueDefinition(
          globalState,
          executionOptions,
          sqlExecutionStep,
          metaBattlegroundContainer,
          schemaName, modelName, workName,
          "branded_content_shared_to_sponsor_status",
          "string",
          true, propertyPrefix, "The branded content shared to sponsor option.",
          blownUpWithSingular,
          null, null);  

        // branded_content_sponsor_page_id is decimal in video, link and photo data alike, so all
        // three sponsor page ID columns share one type.
        AddColumnCollectionValueDefinition(
          globalState,
          executionOptions,
          sqlExecutionStep,
          metaBattlegroundContainer,
          schemaName, modelName, workName,
          "branded_content_sponsor_page_id",
          "decimal",
          true, propertyPrefix, "The branded content sponsor page id.",
          blownUpWithSingular,
          null, null);  

        // branded_content_sponsor_relationship is a string column, registered identically in all
        // three data methods except for the prefix.
        AddColumnCollectionValueDefinition(
          globalState,
          executionOptions,
          sqlExecutionStep,
          metaBattlegroundContainer,
          schemaName, modelName, workName,
          "branded_content_sponsor_relationship",
          "string",
          true, propertyPrefix, "The branded content sponsor relationship option.",
          blownUpWithSingular,
          null, null);  

        // In video data custom_overlay_spec is a plain string column. Link data has no such column
        // and registers custom_overlay_spec only as a nested sub-structure through
        // AddOverlayStyleFields.
        AddColumnCollectionValueDefinition(
          globalState,
          executionOptions,
          sqlExecutionStep,
          metaBattlegroundContainer,
          schemaName, modelName, workName,
          "custom_overlay_spec",
          "string",
          true, propertyPrefix, "List of an optional custom_overlay_spec to determine whether and how we render overlays on video.",
          blownUpWithSingular,
          null, null);  

        // image_hash is registered here and in link data, photo data and platform media. Each time
        // it is a string, with its own description text.
        AddColumnCollectionValueDefinition(
          globalState,
          executionOptions,
          sqlExecutionStep,
          metaBattlegroundContainer,
          schemaName, modelName, workName,
          "image_hash",
          "string",
          true, propertyPrefix, "Hash of an image in your image library with Facebook to use as thumbnail.",
          blownUpWithSingular,
          null, null);  

        // image_url also appears in AddPlatformMediaFields. Here it belongs to the video data
        // prefix, and the two columns are separate registrations.
        AddColumnCollectionValueDefinition(
          globalState,
          executionOptions,
          sqlExecutionStep,
          metaBattlegroundContainer,
          schemaName, modelName, workName,
          "image_url",
          "string",
          true, propertyPrefix, "URL of image to use as thumbnail. You should not use image URLs returned from the FB CDN but instead have the image hosted on your own servers. The image specified at the URL will be saved into the ad accounts image library.",
          blownUpWithSingular,
          null, null);  

        // link_description is a string leaf. The restriction its description mentions is text only
        // and is not checked by this method.
        AddColumnCollectionValueDefinition(
          globalState,
          executionOptions,
          sqlExecutionStep,
          metaBattlegroundContainer,
          schemaName, modelName, workName,
          "link_description",
          "string",
          true, propertyPrefix, "Link description of the video. Overwrites the description in the video post on Facebook. You need to specify a call to action to use this field. Note that this field cannot be used with LIKE_PAGE call to action. See post for more info.",
          blownUpWithSingular,
          null, null);  

        // message is registered by video, text and link data, each with a different description.
        // Only the prefix keeps the three columns apart.
        AddColumnCollectionValueDefinition(
          globalState,
          executionOptions,
          sqlExecutionStep,
          metaBattlegroundContainer,
          schemaName, modelName, workName,
          "message",
          "string",
          true, propertyPrefix, "The main body of the video post. See post for more info.",
          blownUpWithSingular,
          null, null);  

        // offer_id is decimal here and in AddLinkDataFields, so both native offer ID columns share
        // one type.
        AddColumnCollectionValueDefinition(
          globalState,
          executionOptions,
          sqlExecutionStep,
          metaBattlegroundContainer,
          schemaName, modelName, workName,
          "offer_id",
          "decimal",
          true, propertyPrefix, "The id of a Facebook native offer.",
          blownUpWithSingular,
          null, null);  

        // page_welcome_message appears with the same description in video, link and photo data. It
        // is registered separately under each prefix.
        AddColumnCollectionValueDefinition(
          globalState,
          executionOptions,
          sqlExecutionStep,
          metaBattlegroundContainer,
          schemaName, modelName, workName,
          "page_welcome_message",
          "string",
          true, propertyPrefix, "A welcome text from page to user on Messenger once a user performs send message action on an ad.",
          blownUpWithSingular,
          null, null);  

        // retailer_item_ids describes a list but is one string column. The same column is
        // registered in link data too.
        AddColumnCollectionValueDefinition(
          globalState,
          executionOptions,
          sqlExecutionStep,
          metaBattlegroundContainer,
          schemaName, modelName, workName,
          "retailer_item_ids",
          "string",
          true, propertyPrefix, "List of product IDs provided by the advertiser for Collections.",
          blownUpWithSingular,
          null, null);  

        // title is a plain string. Its description's note about the LIKE_PAGE call to action is
        // not checked here.
        AddColumnCollectionValueDefinition(
          globalState,
          executionOptions,
          sqlExecutionStep,
          metaBattlegroundContainer,
          schemaName, modelName, workName,
          "title",
          "string",
          true, propertyPrefix, "The title of the video. This cannot be used with LIKE_PAGE call to action.",
          blownUpWithSingular,
          null, null);  

        // video_id is decimal, as it is in AddPlatformMediaFields. It is the 14th and last leaf
        // column, so the withAdditional branch runs only after all leaf columns are in place.
        AddColumnCollectionValueDefinition(
          globalState,
          executionOptions,
          sqlExecutionStep,
          metaBattlegroundContainer,
          schemaName, modelName, workName,
          "video_id",
          "decimal",
          true, propertyPrefix, "ID of video that user has permission to or a video in ad account video library.",
          blownUpWithSingular,
          null, null);
        
        // Sub-structures are registered after the scalar columns, in the same container and under
        // the same names. Only the prefix built by CreateSingular keeps them apart from the video
        // data columns.
        if (withAdditional)
        {
          // Because withAdditional is false here, the call to action's value columns are not
          // registered under video data.
          AddCallToActionFields(
              globalState,
              executionOptions,
              sqlExecutionStep,
              metaBattlegroundContainer,
              schemaName,
              modelName,
              workName,
              CreateSingular(propertyPrefix, "call_to_action"),
              true,
              false
          );  
          // Targeting under video data uses the same 34 string columns as anywhere else
          // AddTargetingFields is called.
          AddTargetingFields(
              globalState,
              executionOptions,
              sqlExecutionStep,
              metaBattlegroundContainer,
              schemaName,
              modelName,
              workName,
              CreateSingular(propertyPrefix, "targeting"),
              true,
              false
          );  
        }
      }

      /// <summary>
      /// Registers the single text data column. withAdditional is not read, so text data never gets
      /// sub-structures.
      /// </summary>
      private void AddTextDataFields(
        GlobalState globalState,
        ExecutionOptions executionOptions,
        SqlExecutionStep sqlExecutionStep,
        DataContainerMetadata metaBattlegroundContainer,
        
        string schemaName,
        string modelName,
        string workName,
        string propertyPrefix,
        
        bool blownUpWithSingular,
        bool withAdditional
      )
      {
        // From AddObjectStorySpecFields, text_data contributes exactly 1 of the 84 columns that
        // method registers with withAdditional true.
        AddColumnCollectionValueDefinition(
          globalState,
          executionOptions,
          sqlExecutionStep,
          metaBattlegroundContainer,
          schemaName, modelName, workName,
          "message",
          "string",
          true, propertyPrefix, "The text of the page post.",
          blownUpWithSingular,
          null, null);

      }

      /// <summary>
      /// Registers the 30 link data columns. AddObjectStorySpecFields uses this method for both
      /// link_data and template_data, so adding or removing a column here changes both structures.
      /// </summary>
      private void AddLinkDataFields(
        GlobalState globalState,
        ExecutionOptions executionOptions,
        SqlExecutionStep sqlExecutionStep,
        DataContainerMetadata metaBattlegroundContainer,
        
        string schemaName,
        string modelName,
        string workName,
        string propertyPrefix,
        
        bool blownUpWithSingular,
        bool withAdditional
      )
      {
        // additional_image_index is int32 here just as in video data. It is the only int32 column
        // in link data.
        AddColumnCollectionValueDefinition(
          globalState,
          executionOptions,
          sqlExecutionStep,
          metaBattlegroundContainer,
          schemaName, modelName, workName,
          "additional_image_index",
          "int32",
          true, propertyPrefix, "The index (zero based) of the image from the additional images array to use as the ad image for a dynamic product ad.",
          blownUpWithSingular,
          null, null);  

        // attachment_style is a string column. The values named in its description are not checked
        // by this method.
        AddColumnCollectionValueDefinition(
          globalState,
          executionOptions,
          sqlExecutionStep,
          metaBattlegroundContainer,
          schemaName, modelName, workName,
          "attachment_style",
          "string",
          true, propertyPrefix, "The style of the attachment: link, default.",
          blownUpWithSingular,
          null, null);  

        // The three branded content columns repeat the video data set with identical names and
        // types. Link data and template_data both get them, because both go through this method.
        AddColumnCollectionValueDefinition(
          globalState,
          executionOptions,
          sqlExecutionStep,
          metaBattlegroundContainer,
          schemaName, modelName, workName,
          "branded_content_shared_to_sponsor_status",
          "string",
          true, propertyPrefix, "The branded content shared to sponsor option.",
          blownUpWithSingular,
          null, null);  

        // branded_content_sponsor_page_id is one of three decimal columns in link data, along with
        // event_id and offer_id.
        AddColumnCollectionValueDefinition(
          globalState,
          executionOptions,
          sqlExecutionStep,
          metaBattlegroundContainer,
          schemaName, modelName, workName,
          "branded_content_sponsor_page_id",
          "decimal",
          true, propertyPrefix, "The branded content sponsor page id.",
          blownUpWithSingular,
          null, null);  

        // branded_content_sponsor_relationship is a string, matching its copies in video and photo
        // data.
        AddColumnCollectionValueDefinition(
          globalState,
          executionOptions,
          sqlExecutionStep,
          metaBattlegroundContainer,
          schemaName, modelName, workName,
          "branded_content_sponsor_relationship",
          "string",
          true, propertyPrefix, "The branded content sponsor relationship option.",
          blownUpWithSingular,
          null, null);  

        // caption also exists in AddPhotoDataFields with a different description. Only the prefix
        // separates them.
        AddColumnCollectionValueDefinition(
          globalState,
          executionOptions,
          sqlExecutionStep,
          metaBattlegroundContainer,
          schemaName, modelName, workName,
          "caption",
          "string",
          true, propertyPrefix, "Link caption. Overwrites the caption under the title in the link. The caption must be an actual URLs and should accurately reflect the URL and associated advertiser or business someone visits when they click on it. See post for more info. This setting is not used on Instagram.",
          blownUpWithSingular,
          null, null);  

        // child_attachments describes an array of link objects, but it is registered as one string
        // column. Its elements are not expanded into link data columns.
        AddColumnCollectionValueDefinition(
          globalState,
          executionOptions,
          sqlExecutionStep,
          metaBattlegroundContainer,
          schemaName, modelName, workName,
          "child_attachments",
          "string",
          true, propertyPrefix, "List of 2-5 element array of link objects required for carousel ads. If multi_share_optimized is set to true, this array could have up to 10 objects. Facebook will automatically optimize the order in which the carousel cards are shown and display the top 5. We strongly recommend that you use at least 3 attachments for achieving optimal performance; allowing minimum of 2 attachments is for enabling lightweight integrations and using 2 objects might result in sub-optimal campaign results. If this ad creative is used for an Instagram Carousel ad, you will need to have at least 3 attachments for MOBILE_APP_INSTALLS ads and 2 for the other objectives.If more than 5 are given, only the first 5 will be shown on Instagram, even if multi_share_optimized is true.",
          blownUpWithSingular,
          null, null);  

        // collection_thumbnails is a list by its description and a single string column by
        // registration.
        AddColumnCollectionValueDefinition(
          globalState,
          executionOptions,
          sqlExecutionStep,
          metaBattlegroundContainer,
          schemaName, modelName, workName,
          "collection_thumbnails",
          "string",
          true, propertyPrefix, "List of Canvas media component IDs and their square cropping information provided by the advertiser for Collection style feed rendering.",
          blownUpWithSingular,
          null, null);  

        // customization_rules_spec is registered as one string leaf. Any rule structure inside it
        // is not broken out into columns.
        AddColumnCollectionValueDefinition(
          globalState,
          executionOptions,
          sqlExecutionStep,
          metaBattlegroundContainer,
          schemaName, modelName, workName,
          "customization_rules_spec",
          "string",
          true, propertyPrefix, "List of customization rules for a dynamic ad.",
          blownUpWithSingular,
          null, null);  

        // description is a string column. Under link data it sits beside link, message and name,
        // all plain strings.
        AddColumnCollectionValueDefinition(
          globalState,
          executionOptions,
          sqlExecutionStep,
          metaBattlegroundContainer,
          schemaName, modelName, workName,
          "description",
          "string",
          true, propertyPrefix, "Link description. Overwrites the description in the link on Facebook. See post for more info. This setting is not used on Instagram.",
          blownUpWithSingular,
          null, null);  

        // event_id is decimal here, the same type it has in AddAppLinkSpecFields, so both event ID
        // columns use one type.
        AddColumnCollectionValueDefinition(
          globalState,
          executionOptions,
          sqlExecutionStep,
          metaBattlegroundContainer,
          schemaName, modelName, workName,
          "event_id",
          "decimal",
          true, propertyPrefix, "The id of a Facebook event. This is only to be used if this creative is for a Website Clicks campaign, the Call To Action is Buy Tickets, and the link points to the ticketing website of this Facebook event.",
          blownUpWithSingular,
          null, null);  

        // force_single_link is boolean, and show_multiple_images, registered further down, is
        // described as used together with it.
        AddColumnCollectionValueDefinition(
          globalState,
          executionOptions,
          sqlExecutionStep,
          metaBattlegroundContainer,
          schemaName, modelName, workName,
          "force_single_link",
          "boolean",
          true, propertyPrefix, "Whether to force the post to render in a single link format.",
          blownUpWithSingular,
          null, null);  

        // format_option is a string. The default its description mentions is not applied by this
        // method.
        AddColumnCollectionValueDefinition(
          globalState,
          executionOptions,
          sqlExecutionStep,
          metaBattlegroundContainer,
          schemaName, modelName, workName,
          "format_option",
          "string",
          true, propertyPrefix, "Options on how to render your ad. If not specified, default is carousel_images_multi_items. See Dynamic Ads, Ads Management: carousel_images_multi_items, carousel_images_single_item, carousel_slideshows, single_image.",
          blownUpWithSingular,
          null, null);  

        // image_hash and picture are described as exclusive of each other, but both are registered
        // unconditionally as separate columns.
        AddColumnCollectionValueDefinition(
          globalState,
          executionOptions,
          sqlExecutionStep,
          metaBattlegroundContainer,
          schemaName, modelName, workName,
          "image_hash",
          "string",
          true, propertyPrefix, "Hash of an image in your image library with Facebook. Specify this field or picture but not both.",
          blownUpWithSingular,
          null, null);  

        // image_layer_specs is a list by its description and one string column here. The
        // image_overlay_spec sub-structure further down is a separate registration.
        AddColumnCollectionValueDefinition(
          globalState,
          executionOptions,
          sqlExecutionStep,
          metaBattlegroundContainer,
          schemaName, modelName, workName,
          "image_layer_specs",
          "string",
          true, propertyPrefix, "List of how to render image overlays on a dynamic item in Dynamic Ads.",
          blownUpWithSingular,
          null, null);  

        // This link column lives under the link data or template_data prefix, apart from the app
        // link spec's link column.
        AddColumnCollectionValueDefinition(
          globalState,
          executionOptions,
          sqlExecutionStep,
          metaBattlegroundContainer,
          schemaName, modelName, workName,
          "link",
          "string",
          true, propertyPrefix, "Link url. This url is required to be the same as the CTA link url. See post for more info. This field is required for a carousel ad.",
          blownUpWithSingular,
          null, null);  

        // message under link data is separate from the text and video data message columns, which
        // have their own descriptions.
        AddColumnCollectionValueDefinition(
          globalState,
          executionOptions,
          sqlExecutionStep,
          metaBattlegroundContainer,
          schemaName, modelName, workName,
          "message",
          "string",
          true, propertyPrefix, "The main body of the post. See post for more info. This field is required for a carousel ad.",
          blownUpWithSingular,
          null, null);  

        // multi_share_end_card is one of five boolean columns in link data, along with
        // force_single_link, multi_share_optimized, show_multiple_images and
        // use_flexible_image_aspect_ratio.
        AddColumnCollectionValueDefinition(
          globalState,
          executionOptions,
          sqlExecutionStep,
          metaBattlegroundContainer,
          schemaName, modelName, workName,
          "multi_share_end_card",
          "boolean",
          true, propertyPrefix, "If set to false, removes the end card which displays the page icon. Default is true. Used by carousel ads.",
          blownUpWithSingular,
          null, null);  

        // multi_share_optimized is boolean. The default of true given in its description is not
        // set by this registration.
        AddColumnCollectionValueDefinition(
          globalState,
          executionOptions,
          sqlExecutionStep,
          metaBattlegroundContainer,
          schemaName, modelName, workName,
          "multi_share_optimized",
          "boolean",
          true, propertyPrefix, "If set to true, automatically select and order images and links. Default is true. Used by carousel ads.",
          blownUpWithSingular,
          null, null);  

        // name is a plain string leaf under the link data prefix.
        AddColumnCollectionValueDefinition(
          globalState,
          executionOptions,
          sqlExecutionStep,
          metaBattlegroundContainer,
          schemaName, modelName, workName,
          "name",
          "string",
          true, propertyPrefix, "Name of the link. Overwrites the title of the link preview. See post for more info.",
          blownUpWithSingular,
          null, null);  

        // offer_id is decimal, matching video data's offer_id column.
        AddColumnCollectionValueDefinition(
          globalState,
          executionOptions,
          sqlExecutionStep,
          metaBattlegroundContainer,
          schemaName, modelName, workName,
          "offer_id",
          "decimal",
          true, propertyPrefix, "he id of a Facebook native offer.",
          blownUpWithSingular,
          null, null);  

        // page_welcome_message is registered with the same description as in video and photo data.
        AddColumnCollectionValueDefinition(
          globalState,
          executionOptions,
          sqlExecutionStep,
          metaBattlegroundContainer,
          schemaName, modelName, workName,
          "page_welcome_message",
          "string",
          true, propertyPrefix, "A welcome text from page to user on Messenger once a user performs send message action on an ad.",
          blownUpWithSingular,
          null, null);  

        // picture is a string URL column. Its exclusion with image_hash is stated only in the
        // description.
        AddColumnCollectionValueDefinition(
          globalState,
          executionOptions,
          sqlExecutionStep,
          metaBattlegroundContainer,
          schemaName, modelName, workName,
          "picture",
          "string",
          true, propertyPrefix, "URL of a picture to use in the post. Specify this field or image_hash but not both. See post for more info. The image specified at the URL will be saved into the ad accounts image library.",
          blownUpWithSingular,
          null, null);  

        // post_click_configuration is kept as one string column, with no sub-structure registered
        // for it.
        AddColumnCollectionValueDefinition(
          globalState,
          executionOptions,
          sqlExecutionStep,
          metaBattlegroundContainer,
          schemaName, modelName, workName,
          "post_click_configuration",
          "string",
          true, propertyPrefix, "Customized contents provided by the advertiser for the ad post-click experience.",
          blownUpWithSingular,
          null, null);  

        // preferred_image_tags is a list by its description and a single string column by
        // registration.
        AddColumnCollectionValueDefinition(
          globalState,
          executionOptions,
          sqlExecutionStep,
          metaBattlegroundContainer,
          schemaName, modelName, workName,
          "preferred_image_tags",
          "string",
          true, propertyPrefix, "List of image to display by its tag, if you have added tags to your images. Tags are specified in order of priority to try.",
          blownUpWithSingular,
          null, null);  

        // retailer_item_ids repeats video data's column, with the same type and description.
        AddColumnCollectionValueDefinition(
          globalState,
          executionOptions,
          sqlExecutionStep,
          metaBattlegroundContainer,
          schemaName, modelName, workName,
          "retailer_item_ids",
          "string",
          true, propertyPrefix, "List of product IDs provided by the advertiser for Collections.",
          blownUpWithSingular,
          null, null);  

        // show_multiple_images is boolean. The pairing with force_single_link stated in its
        // description is not enforced here.
        AddColumnCollectionValueDefinition(
          globalState,
          executionOptions,
          sqlExecutionStep,
          metaBattlegroundContainer,
          schemaName, modelName, workName,
          "show_multiple_images",
          "boolean",
          true, propertyPrefix, "Use with force_single_link = true in order to show a single dynamic item but in carousel format using multiple images from the catalog. See dynamic product ad.",
          blownUpWithSingular,
          null, null);  

        // sponsorship_info is one string column, even though it describes sponsor details.
        AddColumnCollectionValueDefinition(
          globalState,
          executionOptions,
          sqlExecutionStep,
          metaBattlegroundContainer,
          schemaName, modelName, workName,
          "sponsorship_info",
          "string",
          true, propertyPrefix, "Details of the sponsor for the event ad.",
          blownUpWithSingular,
          null, null);  

        // static_fallback_spec is a string leaf. No fallback structure is expanded into columns.
        AddColumnCollectionValueDefinition(
          globalState,
          executionOptions,
          sqlExecutionStep,
          metaBattlegroundContainer,
          schemaName, modelName, workName,
          "static_fallback_spec",
          "string",
          true, propertyPrefix, "Give a fallback creative for dynamic ads.",
          blownUpWithSingular,
          null, null);  

        // use_flexible_image_aspect_ratio is the 30th and last leaf column and the fifth boolean.
        // The sub-structures come only after it.
        AddColumnCollectionValueDefinition(
          globalState,
          executionOptions,
          sqlExecutionStep,
          metaBattlegroundContainer,
          schemaName, modelName, workName,
          "use_flexible_image_aspect_ratio",
          "boolean",
          true, propertyPrefix, "If set to true, when the aspect ratio or width:height ratio, is between 1.91:1 and 1:1; render the entire image. If the image is taller than aspect ratio 1:1, automatically crop it to 1:1 and render the cropped image. If the image is wider than aspect ratio 1.91:1, automatically crop it to 1.91:1 and render the cropped image. If set to false, or not set, when the aspect ratio, or width:height ratio, is 1.91:1, render the entire image; If the image aspect ratio is not 1.91:1, automatically crop it to 1.91:1 aspect ratio and render the cropped image. Note, this field only applies if you do not provide a cropping spec. If you do specify a croping, we ignore this field. Moreover, event ad, offer ad, DPA ad, ad with overlay, and ad using stock image etc are not supported.",
          blownUpWithSingular,
          null, null);
        
        // Adds five sub-structures, each under a prefix built from propertyPrefix and its own
        // name, and each with withAdditional false. So, for example, call_to_action gets only its
        // type column here and no value columns.
        if (withAdditional)
        {
          // The app_link_spec sub-structure of link data goes through AddNativeDeeplinkFields, not
          // AddAppLinkSpecFields, which call_to_action.value uses.
          AddNativeDeeplinkFields(
              globalState,
              executionOptions,
              sqlExecutionStep,
              metaBattlegroundContainer,
              schemaName,
              modelName,
              workName,
              CreateSingular(propertyPrefix, "app_link_spec"),
              true,
              false
          );  
          // With withAdditional false passed on, call_to_action under link data or template_data
          // gets only its type column, not the 10 value columns.
          AddCallToActionFields(
              globalState,
              executionOptions,
              sqlExecutionStep,
              metaBattlegroundContainer,
              schemaName,
              modelName,
              workName,
              CreateSingular(propertyPrefix, "call_to_action"),
              true,
              false
          );  
          // custom_overlay_spec exists here only as a sub-structure, unlike in video data where it
          // is a string column.
          AddOverlayStyleFields(
              globalState,
              executionOptions,
              sqlExecutionStep,
              metaBattlegroundContainer,
              schemaName,
              modelName,
              workName,
              CreateSingular(propertyPrefix, "custom_overlay_spec"),
              true,
              false
          );  
          // image_crops is also added by AddPlatformMediaFields. Here it is built from the link
          // data prefix, so the two sets are kept apart only by the prefix.
          AddImageCropFields(
              globalState,
              executionOptions,
              sqlExecutionStep,
              metaBattlegroundContainer,
              schemaName,
              modelName,
              workName,
              CreateSingular(propertyPrefix, "image_crops"),
              true,
              false
          );  
          // image_overlay_spec is registered as a sub-structure through AddOverlayTextFields. It
          // is separate from the image_layer_specs string column.
          AddOverlayTextFields(
              globalState,
              executionOptions,
              sqlExecutionStep,
              metaBattlegroundContainer,
              schemaName,
              modelName,
              workName,
              CreateSingular(propertyPrefix, "image_overlay_spec"),
              true,
              false
          );  
        }
      }

      /// <summary>
      /// Registers the seven photo data columns. withAdditional is not read, so photo data never
      /// gets sub-structures.
      /// </summary>
      private void AddPhotoDataFields(
        GlobalState globalState,
        ExecutionOptions executionOptions,
        SqlExecutionStep sqlExecutionStep,
        DataContainerMetadata metaBattlegroundContainer,
        
        string schemaName,
        string modelName,
        string workName,
        string propertyPrefix,
        
        bool blownUpWithSingular,
        bool withAdditional
      )
      {
        // Photo data shares the three branded content columns with video and link data, with the
        // same names and types.
        AddColumnCollectionValueDefinition(
          globalState,
          executionOptions,
          sqlExecutionStep,
          metaBattlegroundContainer,
          schemaName, modelName, workName,
          "branded_content_shared_to_sponsor_status",
          "string",
          true, propertyPrefix, "The branded content shared to sponsor option.",
          blownUpWithSingular,
          null, null);  

        // branded_content_sponsor_page_id is decimal, as in the other two data methods, though
        // this copy carries a longer description.
        AddColumnCollectionValueDefinition(
          globalState,
          executionOptions,
          sqlExecutionStep,
          metaBattlegroundContainer,
          schemaName, modelName, workName,
          "branded_content_sponsor_page_id",
          "decimal",
          true, propertyPrefix, "The branded content sponsor page ID. If your ad promotes branded content, you must use this to indicate the sponsor page. See policy. Your sponsor will be notified and can create an ad using your post. Your sponsor can also see metrics about your ad, including total spend and CPM metrics.",
          blownUpWithSingular,
          null, null);  

        // branded_content_sponsor_relationship is a string, matching its copies in video and link
        // data.
        AddColumnCollectionValueDefinition(
          globalState,
          executionOptions,
          sqlExecutionStep,
          metaBattlegroundContainer,
          schemaName, modelName, workName,
          "branded_content_sponsor_relationship",
          "string",
          true, propertyPrefix, "The branded content sponsor relationship option.",
          blownUpWithSingular,
          null, null);  

        // caption here carries the image description, while link data's caption carries a link
        // caption. Same name, separate columns under different prefixes.
        AddColumnCollectionValueDefinition(
          globalState,
          executionOptions,
          sqlExecutionStep,
          metaBattlegroundContainer,
          schemaName, modelName, workName,
          "caption",
          "string",
          true, propertyPrefix, "The description of the image.",
          blownUpWithSingular,
          null, null);  

        // image_hash and url are described as exclusive of each other, but both are always
        // registered for photo data.
        AddColumnCollectionValueDefinition(
          globalState,
          executionOptions,
          sqlExecutionStep,
          metaBattlegroundContainer,
          schemaName, modelName, workName,
          "image_hash",
          "string",
          true, propertyPrefix, "Hash of an image in your image library with Facebook. Specify this field or url but not both. See Ad Image.",
          blownUpWithSingular,
          null, null);  

        // page_welcome_message is repeated here with the same description as in video and link
        // data.
        AddColumnCollectionValueDefinition(
          globalState,
          executionOptions,
          sqlExecutionStep,
          metaBattlegroundContainer,
          schemaName, modelName, workName,
          "page_welcome_message",
          "string",
          true, propertyPrefix, "A welcome text from page to user on Messenger once a user performs send message action on an ad.",
          blownUpWithSingular,
          null, null);  

        // url is the seventh and last photo column, so AddObjectStorySpecFields gains exactly 7
        // columns from photo_data.
        AddColumnCollectionValueDefinition(
          globalState,
          executionOptions,
          sqlExecutionStep,
          metaBattlegroundContainer,
          schemaName, modelName, workName,
          "url",
          "string",
          true, propertyPrefix, "URL of an image to use in the ad. Specify this field or image_hash but not both. The image specified at the URL will be saved into the ad accounts image library.",
          blownUpWithSingular,
          null, null);

      }

      /// <summary>
      /// Registers the object story spec, which has two decimal ID columns of its own. With
      /// withAdditional true it also registers link, photo, template, text and video data: 2 + 30 +
      /// 7 + 30 + 1 + 14 = 84 columns. Each nested call passes withAdditional false, so none of the
      /// sub-structures those methods would add are registered from here, including call_to_action,
      /// targeting and image_crops.
      /// </summary>
      private void AddObjectStorySpecFields(
        GlobalState globalState,
        ExecutionOptions executionOptions,
        SqlExecutionStep sqlExecutionStep,
        DataContainerMetadata metaBattlegroundContainer,
        
        string schemaName,
        string modelName,
        string workName,
        string propertyPrefix,
        
        bool blownUpWithSingular,
        bool withAdditional
      )
      {
        // instagram_actor_id is registered as decimal, one of the two columns the object story
        // spec always gets.
        AddColumnCollectionValueDefinition(
          globalState,
          executionOptions,
          sqlExecutionStep,
          metaBattlegroundContainer,
          schemaName, modelName, workName,
          "instagram_actor_id",
          "decimal",
          true, propertyPrefix, "The Instagram user account that the story will be posted to.",
          blownUpWithSingular,
          null, null);  

        // page_id is decimal, unlike the app link spec's page column, which is a string.
        AddColumnCollectionValueDefinition(
          globalState,
          executionOptions,
          sqlExecutionStep,
          metaBattlegroundContainer,
          schemaName, modelName, workName,
          "page_id",
          "decimal",
          true, propertyPrefix, "ID of a Facebook page. An unpublished page post will be created on this page. User must have Admin or Editor role for this page.",
          blownUpWithSingular,
          null, null);
        
        // Without withAdditional only instagram_actor_id and page_id are registered, and none of
        // the story kinds.
        if (withAdditional)
        {
          // After link_data the running count is 2 + 30 = 32. None of link data's five
          // sub-structures are added, because false is passed.
          AddLinkDataFields(
              globalState,
              executionOptions,
              sqlExecutionStep,
              metaBattlegroundContainer,
              schemaName,
              modelName,
              workName,
              CreateSingular(propertyPrefix, "link_data"),
              true,
              false
          );  
          // photo_data adds 7 columns, so the running count is 32 + 7 = 39.
          AddPhotoDataFields(
              globalState,
              executionOptions,
              sqlExecutionStep,
              metaBattlegroundContainer,
              schemaName,
              modelName,
              workName,
              CreateSingular(propertyPrefix, "photo_data"),
              true,
              false
          );  
          // template_data reuses the link data field set instead of a method of its own. Its 30
          // columns match link_data's, under a different prefix.
          AddLinkDataFields(
              globalState,
              executionOptions,
              sqlExecutionStep,
              metaBattlegroundContainer,
              schemaName,
              modelName,
              workName,
              CreateSingular(propertyPrefix, "template_data"),
              true,
              false
          );  
          // text_data adds its single message column, bringing the count from 39 + 30 for
          // template_data = 69 up to 70.
          AddTextDataFields(
              globalState,
              executionOptions,
              sqlExecutionStep,
              metaBattlegroundContainer,
              schemaName,
              modelName,
              workName,
              CreateSingular(propertyPrefix, "text_data"),
              true,
              false
          );  
          // video_data adds 14 columns for 70 + 14 = 84. Its call_to_action and targeting columns,
          // 1 + 34 = 35, are left out because withAdditional is false.
          AddVideoDataFields(
              globalState,
              executionOptions,
              sqlExecutionStep,
              metaBattlegroundContainer,
              schemaName,
              modelName,
              workName,
              CreateSingular(propertyPrefix, "video_data"),
              true,
              false
          );  
        }
      }

      /// <summary>
      /// Registers the four platform media columns. When withAdditional is true it also registers
      /// the image_crops sub-structure under a prefix built from propertyPrefix and "image_crops".
      /// </summary>
      private void AddPlatformMediaFields(
        GlobalState globalState,
        ExecutionOptions executionOptions,
        SqlExecutionStep sqlExecutionStep,
        DataContainerMetadata metaBattlegroundContainer,
        
        string schemaName,
        string modelName,
        string workName,
        string propertyPrefix,
        
        bool blownUpWithSingular,
        bool withAdditional
      )
      {
        // caption_ids is a list by its description and one string column by registration.
        AddColumnCollectionValueDefinition(
          globalState,
          executionOptions,
          sqlExecutionStep,
          metaBattlegroundContainer,
          schemaName, modelName, workName,
          "caption_ids",
          "string",
          true, propertyPrefix, "List of video captions that should apply to the platform specific video.",
          blownUpWithSingular,
          null, null);  

        // image_hash is a string here as in the data methods, with a description specific to
        // platform media.
        AddColumnCollectionValueDefinition(
          globalState,
          executionOptions,
          sqlExecutionStep,
          metaBattlegroundContainer,
          schemaName, modelName, workName,
          "image_hash",
          "string",
          true, propertyPrefix, "The image used for the platform specific media.",
          blownUpWithSingular,
          null, null);  

        // image_url is a string, registered separately from video data's image_url under this
        // method's prefix.
        AddColumnCollectionValueDefinition(
          globalState,
          executionOptions,
          sqlExecutionStep,
          metaBattlegroundContainer,
          schemaName, modelName, workName,
          "image_url",
          "string",
          true, propertyPrefix, "The URL of the image used for the platform specific media.",
          blownUpWithSingular,
          null, null);  

        // video_id is decimal, the same type as video data's video_id.
        AddColumnCollectionValueDefinition(
          globalState,
          executionOptions,
          sqlExecutionStep,
          metaBattlegroundContainer,
          schemaName, modelName, workName,
          "video_id",
          "decimal",
          true, propertyPrefix, "The ID of the video used for the platform specific media.",
          blownUpWithSingular,
          null, null);
        
        // The check comes after all four columns, so they are registered whatever withAdditional
        // is.
        if (withAdditional)
        {
          // image_crops is built from this method's propertyPrefix, not from link data's, so these
          // crop columns sit under a different prefix from link data's.
          AddImageCropFields(
              globalState,
              executionOptions,
              sqlExecutionStep,
              metaBattlegroundContainer,
              schemaName,
              modelName,
              workName,
              CreateSingular(propertyPrefix, "image_crops"),
              true,
              false
          );  
        }
      }

      /// <summary>
      /// Registers no columns of its own. With withAdditional false this method adds nothing at
      /// all.
      /// </summary>
      private void AddInstagramMediaFields(
        GlobalState globalState,
        ExecutionOptions executionOptions,
        SqlExecutionStep sqlExecutionStep,
        DataContainerMetadata metaBattlegroundContainer,
        
        string schemaName,
        string modelName,
        string workName,
        string propertyPrefix,
        
        bool blownUpWithSingular,
        bool withAdditional
      )
      {
        
        // With withAdditional true, the platform media columns go under a prefix built from
        // propertyPrefix and "instagram". Because that nested call passes false, its image_crops
        // sub-structure is not registered from this path.
        if (withAdditional)
        {
          // From this path the total is the four platform media columns, caption_ids, image_hash,
          // image_url and video_id, under the instagram prefix, and nothing more.
          AddPlatformMediaFields(
              globalState,
              executionOptions,
              sqlExecutionStep,
              metaBattlegroundContainer,
              schemaName,
              modelName,
              workName,
              CreateSingular(propertyPrefix, "instagram"),
              true,
              false
          );  
        }
      }
    }
}
