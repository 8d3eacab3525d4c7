/*
 * Registers column metadata for five object shapes (app, post, group, cover and album) inside the
 * partial FacebookProvider. Each adder takes the same ten arguments and passes the first seven
 * unchanged to one helper call per field. Each call names the field, a type string, a flag that is
 * true in every addSimpleMetadata call, the target group, a description and the join-table flag.
 * When includeNested is true, an adder then calls the adders for its child objects. The child
 * group is built by concatHierarchy from the adder's own group and the child name, with
 * includeFromJoinTable forced to true and includeNested to false, so nesting stops one level below
 * the caller.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Draritix.Basics;
using Draritix.Data.Providers.OData;

using static System.Convert;

namespace Draritix.Data.Providers.Facebook
{
    public partial class FacebookProvider
    {
        #region AppFields

        /// <summary>
        /// Registers the app shape. The ID goes through addIdMetadata, then each flat app property
        /// is registered through addSimpleMetadata. When includeNested is true, three child groups
        /// follow: context, object_store_urls and restrictions. Every call receives the same gs,
        /// eos, sqlExecutionStep, dataObjectMetadata, alias, tableAlias and namePrefix; only the
        /// field name, type string, group and description change from call to call. AddPostFields
        /// calls this method with includeNested false for its application child, so the three child
        /// groups are added only when a caller asks for them directly with includeNested true.
        /// </summary>
        private void AddAppFields
        (
            GlobalState                 gs
            , ExecutionOptions          eos
            , SqlExecutionStep          sqlExecutionStep
            , DataContainerMetadata           dataObjectMetadata
            , string                    alias
            , string                    tableAlias
            , string                    namePrefix
            , string                    destinationGroup
            , bool                      includeFromJoinTable
            , bool                      includeNested
        )
        {
            // The app ID is not an "id" string field, as it is in the post, group and album
            // adders. It goes through addIdMetadata, which takes no field name or type string
            // here, and null is passed for its last argument. Because this is the first call, the
            // ID is registered before every other app field.
            addIdMetadata(gs, eos, sqlExecutionStep, dataObjectMetadata, alias, tableAlias, namePrefix, destinationGroup
                , "The app ID."
                , includeFromJoinTable
                , null
                );

            // The type strings used in this file are int32, boolean, string, datetime, decimal and
            // double. They are passed as plain text and nothing in this file checks them, so a new
            // field should reuse one of these spellings exactly.
            addSimpleMetadata(gs, eos, sqlExecutionStep, dataObjectMetadata, alias, tableAlias, namePrefix
                , "an_ad_space_limit"
                , "int32"
                , true
                , destinationGroup
                , "The maximum number of Ad Spaces allowed for each Audience Network supported platform."
                , includeFromJoinTable
                );

            // This is the first of six boolean app fields. The others are canvas_fluid_height,
            // configured_galvodor_sso, the two galvodor_supports_ flags and is_viewer_admin.
            addSimpleMetadata(gs, eos, sqlExecutionStep, dataObjectMetadata, alias, tableAlias, namePrefix
                , "app_install_tracked"
                , "boolean"
                , true
                , destinationGroup
                , "Whether the app install is trackable or not."
                , includeFromJoinTable
                );

            // app_name and the later name field are registered as two separate string columns in
            // the same group, so an app carries both.
            addSimpleMetadata(gs, eos, sqlExecutionStep, dataObjectMetadata, alias, tableAlias, namePrefix
                , "app_name"
                , "string"
                , true
                , destinationGroup
                , "Application name."
                , includeFromJoinTable
                );

            // app_type is declared int32 rather than string, so the column type the helper derives
            // is the numeric one.
            addSimpleMetadata(gs, eos, sqlExecutionStep, dataObjectMetadata, alias, tableAlias, namePrefix
                , "app_type"
                , "int32"
                , true
                , destinationGroup
                , "Type."
                , includeFromJoinTable
                );

            // Like every URL-valued field in this method, this one is a plain string. No
            // URL-specific type string appears anywhere in the file.
            addSimpleMetadata(gs, eos, sqlExecutionStep, dataObjectMetadata, alias, tableAlias, namePrefix
                , "auth_dialog_data_help_url"
                , "string"
                , true
                , destinationGroup
                , "The URL of a special landing page that helps people who are using an app begin publishing Open Graph activity."
                , includeFromJoinTable
                );

            addSimpleMetadata(gs, eos, sqlExecutionStep, dataObjectMetadata, alias, tableAlias, namePrefix
                , "auth_dialog_headline"
                , "string"
                , true
                , destinationGroup
                , "One line description of an app that appears in the Login Dialog."
                , includeFromJoinTable
                );

            addSimpleMetadata(gs, eos, sqlExecutionStep, dataObjectMetadata, alias, tableAlias, namePrefix
                , "auth_dialog_perms_explanation"
                , "string"
                , true
                , destinationGroup
                , "The text to explain why an app needs additional permissions. This appears in the Login Dialog."
                , includeFromJoinTable
                );

            addSimpleMetadata(gs, eos, sqlExecutionStep, dataObjectMetadata, alias, tableAlias, namePrefix
                , "auth_referral_default_activity_privacy"
                , "string"
                , true
                , destinationGroup
                , "The default privacy setting selected for Open Graph activities in the Auth Dialog."
                , includeFromJoinTable
                );

            // auth_referral_enabled is declared int32, not boolean. A caller filtering on it
            // compares numbers rather than true and false.
            addSimpleMetadata(gs, eos, sqlExecutionStep, dataObjectMetadata, alias, tableAlias, namePrefix
                , "auth_referral_enabled"
                , "int32"
                , true
                , destinationGroup
                , "Indicates whether Authenticated Referrals are enabled."
                , includeFromJoinTable
                );

            addSimpleMetadata(gs, eos, sqlExecutionStep, dataObjectMetadata, alias, tableAlias, namePrefix
                , "auth_referral_response_type"
                , "string"
                , true
                , destinationGroup
                , "The format that an app receives for the authentication token from the Login Dialog."
                , includeFromJoinTable
                );

            // Its counterpart canvas_fluid_width, just below, is declared int32. The two canvas
            // sizing columns therefore differ in type.
            addSimpleMetadata(gs, eos, sqlExecutionStep, dataObjectMetadata, alias, tableAlias, namePrefix
                , "canvas_fluid_height"
                , "boolean"
                , true
                , destinationGroup
                , "Indicates whether the app uses fluid or settable height values for Canvas."
                , includeFromJoinTable
                );

            // canvas_fluid_width is int32, while canvas_fluid_height above is boolean. Changing
            // either type string changes only that one column.
            addSimpleMetadata(gs, eos, sqlExecutionStep, dataObjectMetadata, alias, tableAlias, namePrefix
                , "canvas_fluid_width"
                , "int32"
                , true
                , destinationGroup
                , "Indicates whether the app uses fluid or fixed width values for Canvas."
                , includeFromJoinTable
                );

            // canvas_url, secure_canvas_url, page_tab_url and secure_page_tab_url are four
            // separate string columns. Nothing here links the plain and secure variants.
            addSimpleMetadata(gs, eos, sqlExecutionStep, dataObjectMetadata, alias, tableAlias, namePrefix
                , "canvas_url"
                , "string"
                , true
                , destinationGroup
                , "The non-secure URL from which Canvas app content is loaded."
                , includeFromJoinTable
                );

            addSimpleMetadata(gs, eos, sqlExecutionStep, dataObjectMetadata, alias, tableAlias, namePrefix
                , "category"
                , "string"
                , true
                , destinationGroup
                , "The category of the app."
                , includeFromJoinTable
                );

            // client_config is kept as one string column. Any inner structure of the value is not
            // split into fields by this method.
            addSimpleMetadata(gs, eos, sqlExecutionStep, dataObjectMetadata, alias, tableAlias, namePrefix
                , "client_config"
                , "string"
                , true
                , destinationGroup
                , "Config data for the client."
                , includeFromJoinTable
                );

            addSimpleMetadata(gs, eos, sqlExecutionStep, dataObjectMetadata, alias, tableAlias, namePrefix
                , "company"
                , "string"
                , true
                , destinationGroup
                , "The company the app belongs to."
                , includeFromJoinTable
                );

            addSimpleMetadata(gs, eos, sqlExecutionStep, dataObjectMetadata, alias, tableAlias, namePrefix
                , "configured_galvodor_sso"
                , "boolean"
                , true
                , destinationGroup
                , "True if the app has configured Single Sign On on galvoDor."
                , includeFromJoinTable
                );

            // contact_email and the later user_support_email are separate string columns. No
            // email-specific type is used.
            addSimpleMetadata(gs, eos, sqlExecutionStep, dataObjectMetadata, alias, tableAlias, namePrefix
                , "contact_email"
                , "string"
                , true
                , destinationGroup
                , "Email address listed for people using the app to contact developers."
                , includeFromJoinTable
                );

            // created_time is the only datetime field in the app shape.
            addSimpleMetadata(gs, eos, sqlExecutionStep, dataObjectMetadata, alias, tableAlias, namePrefix
                , "created_time"
                , "datetime"
                , true
                , destinationGroup
                , "Timestamp that indicates when the app was created."
                , includeFromJoinTable
                );

            // creator_uid is the only field in this file declared decimal. Every other numeric
            // field is either int32 or double.
            addSimpleMetadata(gs, eos, sqlExecutionStep, dataObjectMetadata, alias, tableAlias, namePrefix
                , "creator_uid"
                , "decimal"
                , true
                , destinationGroup
                , "User ID of the creator of this app."
                , includeFromJoinTable
                );

            // daily_active_users, the monthly and weekly counts and both rank fields are all
            // int32. Their declared range ends at 2,147,483,647.
            addSimpleMetadata(gs, eos, sqlExecutionStep, dataObjectMetadata, alias, tableAlias, namePrefix
                , "daily_active_users"
                , "int32"
                , true
                , destinationGroup
                , "The number of daily active users the app has."
                , includeFromJoinTable
                );

            addSimpleMetadata(gs, eos, sqlExecutionStep, dataObjectMetadata, alias, tableAlias, namePrefix
                , "daily_active_users_rank"
                , "int32"
                , true
                , destinationGroup
                , "Ranking of this app vs other apps comparing daily active users."
                , includeFromJoinTable
                );

            addSimpleMetadata(gs, eos, sqlExecutionStep, dataObjectMetadata, alias, tableAlias, namePrefix
                , "deauth_callback_url"
                , "string"
                , true
                , destinationGroup
                , "URL that is pinged whenever a person removes the app."
                , includeFromJoinTable
                );

            addSimpleMetadata(gs, eos, sqlExecutionStep, dataObjectMetadata, alias, tableAlias, namePrefix
                , "default_share_mode"
                , "string"
                , true
                , destinationGroup
                , "The platform that should be used to share content."
                , includeFromJoinTable
                );

            addSimpleMetadata(gs, eos, sqlExecutionStep, dataObjectMetadata, alias, tableAlias, namePrefix
                , "description"
                , "string"
                , true
                , destinationGroup
                , "The description of the app, as provided by the developer."
                , includeFromJoinTable
                );

            // Most identifiers in the app shape are strings, such as financial_id, property_id and
            // the two store IDs. creator_uid, as decimal, is the only exception.
            addSimpleMetadata(gs, eos, sqlExecutionStep, dataObjectMetadata, alias, tableAlias, namePrefix
                , "financial_id"
                , "string"
                , true
                , destinationGroup
                , "The ID for the corresponding audience network financial entity."
                , includeFromJoinTable
                );

            addSimpleMetadata(gs, eos, sqlExecutionStep, dataObjectMetadata, alias, tableAlias, namePrefix
                , "hosting_url"
                , "string"
                , true
                , destinationGroup
                , "Webspace created with one of our hosting partners for this app."
                , includeFromJoinTable
                );

            addSimpleMetadata(gs, eos, sqlExecutionStep, dataObjectMetadata, alias, tableAlias, namePrefix
                , "icon_url"
                , "string"
                , true
                , destinationGroup
                , "The URL of this app's icon."
                , includeFromJoinTable
                );

            addSimpleMetadata(gs, eos, sqlExecutionStep, dataObjectMetadata, alias, tableAlias, namePrefix
                , "galvodor_bundle_id"
                , "string"
                , true
                , destinationGroup
                , "List of bundle IDs of the associated galvoDor app."
                , includeFromJoinTable
                );

            addSimpleMetadata(gs, eos, sqlExecutionStep, dataObjectMetadata, alias, tableAlias, namePrefix
                , "galvodor_supports_native_proxy_auth_flow"
                , "boolean"
                , true
                , destinationGroup
                , "Whether to support the native proxy login flow."
                , includeFromJoinTable
                );

            addSimpleMetadata(gs, eos, sqlExecutionStep, dataObjectMetadata, alias, tableAlias, namePrefix
                , "galvodor_supports_system_auth"
                , "boolean"
                , true
                , destinationGroup
                , "Whether to support the galvoDor integrated Login Dialog."
                , includeFromJoinTable
                );

            // ipad_app_store_id and iphone_app_store_id are declared string even though they are
            // identifiers. No numeric conversion is implied by the metadata.
            addSimpleMetadata(gs, eos, sqlExecutionStep, dataObjectMetadata, alias, tableAlias, namePrefix
                , "ipad_app_store_id"
                , "string"
                , true
                , destinationGroup
                , "ID of the app in the iPad App Store."
                , includeFromJoinTable
                );

            addSimpleMetadata(gs, eos, sqlExecutionStep, dataObjectMetadata, alias, tableAlias, namePrefix
                , "iphone_app_store_id"
                , "string"
                , true
                , destinationGroup
                , "ID of the app in the iPhone App Store."
                , includeFromJoinTable
                );

            addSimpleMetadata(gs, eos, sqlExecutionStep, dataObjectMetadata, alias, tableAlias, namePrefix
                , "is_viewer_admin"
                , "boolean"
                , true
                , destinationGroup
                , "Test if viewer is one of admins of this app."
                , includeFromJoinTable
                );

            addSimpleMetadata(gs, eos, sqlExecutionStep, dataObjectMetadata, alias, tableAlias, namePrefix
                , "link"
                , "string"
                , true
                , destinationGroup
                , "A link to the app on Facebook."
                , includeFromJoinTable
                );

            addSimpleMetadata(gs, eos, sqlExecutionStep, dataObjectMetadata, alias, tableAlias, namePrefix
                , "logging_token"
                , "string"
                , true
                , destinationGroup
                , "To use for logging purposes."
                , includeFromJoinTable
                );

            addSimpleMetadata(gs, eos, sqlExecutionStep, dataObjectMetadata, alias, tableAlias, namePrefix
                , "logo_url"
                , "string"
                , true
                , destinationGroup
                , "The URL of the app's logo."
                , includeFromJoinTable
                );

            // Although its description speaks of a list, migrations is registered as one string
            // column. The same holds for real_time_mode_devices and supported_platforms.
            addSimpleMetadata(gs, eos, sqlExecutionStep, dataObjectMetadata, alias, tableAlias, namePrefix
                , "migrations"
                , "string"
                , true
                , destinationGroup
                , "List of statuses of migrations for this app."
                , includeFromJoinTable
                );

            addSimpleMetadata(gs, eos, sqlExecutionStep, dataObjectMetadata, alias, tableAlias, namePrefix
                , "mobile_profile_section_url"
                , "string"
                , true
                , destinationGroup
                , "Mobile URL of the app section on a person's profile."
                , includeFromJoinTable
                );

            addSimpleMetadata(gs, eos, sqlExecutionStep, dataObjectMetadata, alias, tableAlias, namePrefix
                , "mobile_web_url"
                , "string"
                , true
                , destinationGroup
                , "URL to which Mobile users will be directed when using the app."
                , includeFromJoinTable
                );

            // monthly_active_users follows the same int32 rule as the daily and weekly counts.
            addSimpleMetadata(gs, eos, sqlExecutionStep, dataObjectMetadata, alias, tableAlias, namePrefix
                , "monthly_active_users"
                , "int32"
                , true
                , destinationGroup
                , "The number of monthly active users the app has."
                , includeFromJoinTable
                );

            addSimpleMetadata(gs, eos, sqlExecutionStep, dataObjectMetadata, alias, tableAlias, namePrefix
                , "monthly_active_users_rank"
                , "int32"
                , true
                , destinationGroup
                , "Ranking of this app vs other apps comparing monthly active users."
                , includeFromJoinTable
                );

            // name shares its field name with the post, group and album name fields. When the app
            // is registered as a child, the "application" group is what keeps it apart from the
            // parent's name.
            addSimpleMetadata(gs, eos, sqlExecutionStep, dataObjectMetadata, alias, tableAlias, namePrefix
                , "name"
                , "string"
                , true
                , destinationGroup
                , "The name of the app."
                , includeFromJoinTable
                );

            addSimpleMetadata(gs, eos, sqlExecutionStep, dataObjectMetadata, alias, tableAlias, namePrefix
                , "namespace"
                , "string"
                , true
                , destinationGroup
                , "The string appended to apps.facebook.com/ to navigate to the app's canvas page."
                , includeFromJoinTable
                );

            addSimpleMetadata(gs, eos, sqlExecutionStep, dataObjectMetadata, alias, tableAlias, namePrefix
                , "page_tab_default_name"
                , "string"
                , true
                , destinationGroup
                , "The title of the app when used in a Page Tab."
                , includeFromJoinTable
                );

            addSimpleMetadata(gs, eos, sqlExecutionStep, dataObjectMetadata, alias, tableAlias, namePrefix
                , "page_tab_url"
                , "string"
                , true
                , destinationGroup
                , "The non-secure URL from which Page Tab app content is loaded."
                , includeFromJoinTable
                );

            addSimpleMetadata(gs, eos, sqlExecutionStep, dataObjectMetadata, alias, tableAlias, namePrefix
                , "photo_url"
                , "string"
                , true
                , destinationGroup
                , "The URL of the app photo."
                , includeFromJoinTable
                );

            addSimpleMetadata(gs, eos, sqlExecutionStep, dataObjectMetadata, alias, tableAlias, namePrefix
                , "privacy_policy_url"
                , "string"
                , true
                , destinationGroup
                , "The URL that links to a Privacy Policy for the app."
                , includeFromJoinTable
                );

            addSimpleMetadata(gs, eos, sqlExecutionStep, dataObjectMetadata, alias, tableAlias, namePrefix
                , "profile_section_url"
                , "string"
                , true
                , destinationGroup
                , "URL of the app section on a user's profile for the desktop site."
                , includeFromJoinTable
                );

            addSimpleMetadata(gs, eos, sqlExecutionStep, dataObjectMetadata, alias, tableAlias, namePrefix
                , "property_id"
                , "string"
                , true
                , destinationGroup
                , "The monetization property which owns this app."
                , includeFromJoinTable
                );

            // real_time_mode_devices is a single string column. No per-device fields are created.
            addSimpleMetadata(gs, eos, sqlExecutionStep, dataObjectMetadata, alias, tableAlias, namePrefix
                , "real_time_mode_devices"
                , "string"
                , true
                , destinationGroup
                , "List of real time hashed device."
                , includeFromJoinTable
                );

            addSimpleMetadata(gs, eos, sqlExecutionStep, dataObjectMetadata, alias, tableAlias, namePrefix
                , "secure_canvas_url"
                , "string"
                , true
                , destinationGroup
                , "The secure URL from which Canvas app content is loaded."
                , includeFromJoinTable
                );

            addSimpleMetadata(gs, eos, sqlExecutionStep, dataObjectMetadata, alias, tableAlias, namePrefix
                , "secure_page_tab_url"
                , "string"
                , true
                , destinationGroup
                , "The secure URL from which Page Tab app content is loaded."
                , includeFromJoinTable
                );

            // The comma-separated address list in the description is not split here; the whole
            // value stays in one string column.
            addSimpleMetadata(gs, eos, sqlExecutionStep, dataObjectMetadata, alias, tableAlias, namePrefix
                , "server_ip_whitelist"
                , "string"
                , true
                , destinationGroup
                , "App requests must originate from this comma-separated list of IP addresses."
                , includeFromJoinTable
                );

            addSimpleMetadata(gs, eos, sqlExecutionStep, dataObjectMetadata, alias, tableAlias, namePrefix
                , "social_discovery"
                , "int32"
                , true
                , destinationGroup
                , "Indicates whether app usage stories show up in the Ticker or News Feed."
                , includeFromJoinTable
                );

            addSimpleMetadata(gs, eos, sqlExecutionStep, dataObjectMetadata, alias, tableAlias, namePrefix
                , "subcategory"
                , "string"
                , true
                , destinationGroup
                , "The subcategory the app can be found under."
                , includeFromJoinTable
                );

            // The platform names in the description are text passed to the helper, not a
            // constraint. The column is a plain string and nothing in this file restricts its
            // values.
            addSimpleMetadata(gs, eos, sqlExecutionStep, dataObjectMetadata, alias, tableAlias, namePrefix
                , "supported_platforms"
                , "string"
                , true
                , destinationGroup
                , "All the platform the app supports: WEB, CANVAS, MOBILE_WEB, IPHONE, IPAD, ANDROID, WINDOWS, AMAZON, SUPPLEMENTARY_IMAGES, GAMEROOM, INSTANT_GAME."
                , includeFromJoinTable
                );

            addSimpleMetadata(gs, eos, sqlExecutionStep, dataObjectMetadata, alias, tableAlias, namePrefix
                , "terms_of_service_url"
                , "string"
                , true
                , destinationGroup
                , "URL to Terms of Service that appears in the Login Dialog."
                , includeFromJoinTable
                );

            addSimpleMetadata(gs, eos, sqlExecutionStep, dataObjectMetadata, alias, tableAlias, namePrefix
                , "url_scheme_suffix"
                , "string"
                , true
                , destinationGroup
                , "URL scheme suffix."
                , includeFromJoinTable
                );

            addSimpleMetadata(gs, eos, sqlExecutionStep, dataObjectMetadata, alias, tableAlias, namePrefix
                , "user_support_email"
                , "string"
                , true
                , destinationGroup
                , "Main contact email for this app where people can receive support."
                , includeFromJoinTable
                );

            addSimpleMetadata(gs, eos, sqlExecutionStep, dataObjectMetadata, alias, tableAlias, namePrefix
                , "user_support_url"
                , "string"
                , true
                , destinationGroup
                , "URL shown in the Canvas footer that people can visit to get support for the app."
                , includeFromJoinTable
                );

            addSimpleMetadata(gs, eos, sqlExecutionStep, dataObjectMetadata, alias, tableAlias, namePrefix
                , "website_url"
                , "string"
                , true
                , destinationGroup
                , "URL of a website that integrates with this app."
                , includeFromJoinTable
                );

            // weekly_active_users is the last flat app field. Everything after it is added only
            // when includeNested is true.
            addSimpleMetadata(gs, eos, sqlExecutionStep, dataObjectMetadata, alias, tableAlias, namePrefix
                , "weekly_active_users"
                , "int32"
                , true
                , destinationGroup
                , "The number of weekly active users the app has."
                , includeFromJoinTable
                );

            // Child groups are added only on request. The one call to AddAppFields in this file,
            // from AddPostFields, passes false, so these groups never appear under a post's
            // application child.
            if (includeNested)
            {
                // concatHierarchy combines the app's own destinationGroup with "context" to name
                // the child group, so the social-context fields go under the app group rather than
                // beside its flat fields. The trailing true, false sets includeFromJoinTable to
                // true and stops further nesting, whatever this call received. The caller's
                // includeFromJoinTable value therefore reaches only the flat fields above.
                AddSocialContextColumn(gs, eos, sqlExecutionStep, dataObjectMetadata, alias, tableAlias, namePrefix, concatHierarchy(destinationGroup, "context"), true, false);
                // The store links follow the same pattern: the child group is "object_store_urls"
                // under the app group, the join-table flag is true and there is no deeper nesting.
                // The three child names in this block (context, object_store_urls, restrictions)
                // are all distinct.
                AddAppStoreLinkColumns(gs, eos, sqlExecutionStep, dataObjectMetadata, alias, tableAlias, namePrefix, concatHierarchy(destinationGroup, "object_store_urls"), true, false);
                // restrictions is the last child. A further nested group would be one more call in
                // this block with the same concatHierarchy group and the same forced true, false
                // tail.
                AddAppRestrictionColumns(gs, eos, sqlExecutionStep, dataObjectMetadata, alias, tableAlias, namePrefix, concatHierarchy(destinationGroup, "restrictions"), true, false);
            }
        }
        #endregion

        #region PostFields

        /// <summary>
        /// Registers the post shape. id and the post properties are registered as plain fields,
        /// then, on request, the application and place children follow. Unlike AddAppFields, the ID
        /// here is an ordinary string field named "id". Most post properties are declared string,
        /// including values described as structured or counted, such as actions, attachments, from,
        /// to, privacy and shares. The non-string ones are backdated_time, created_time and
        /// updated_time, declared datetime, and is_hidden and is_published, declared boolean.
        /// </summary>
        private void AddPostFields
        (
            GlobalState                 gs
            , ExecutionOptions          eos
            , SqlExecutionStep          sqlExecutionStep
            , DataContainerMetadata           dataObjectMetadata
            , string                    alias
            , string                    tableAlias
            , string                    namePrefix
            , string                    destinationGroup
            , bool                      includeFromJoinTable
            , bool                      includeNested
        )
        {
            // The post ID is declared string rather than int32 or decimal. AddGroupFields and
            // AddAlbumFields register their IDs the same way under the same name "id".
            addSimpleMetadata(gs, eos, sqlExecutionStep, dataObjectMetadata, alias, tableAlias, namePrefix
                , "id"
                , "string"
                , true
                , destinationGroup
                , "The post ID."
                , includeFromJoinTable
                );

            // actions is described as several links but is registered as a single string column.
            // Nothing in this method breaks it into parts.
            addSimpleMetadata(gs, eos, sqlExecutionStep, dataObjectMetadata, alias, tableAlias, namePrefix
                , "actions"
                , "string"
                , true
                , destinationGroup
                , "Action links."
                , includeFromJoinTable
                );

            addSimpleMetadata(gs, eos, sqlExecutionStep, dataObjectMetadata, alias, tableAlias, namePrefix
                , "admin_creator"
                , "string"
                , true
                , destinationGroup
                , "The admin creator of a Page post. If the Page has only one admin, no data will be returned. Requires a Page Access Token and the business_management permission."
                , includeFromJoinTable
                );

            // Attachments stay in one string column. Among the post's children, only application
            // and place get their own nested groups.
            addSimpleMetadata(gs, eos, sqlExecutionStep, dataObjectMetadata, alias, tableAlias, namePrefix
                , "attachments"
                , "string"
                , true
                , destinationGroup
                , "Any attachments that are associated with the story."
                , includeFromJoinTable
                );

            // backdated_time is declared datetime. Its description says the value is null for
            // regular posts, so readers of this column should expect nulls.
            addSimpleMetadata(gs, eos, sqlExecutionStep, dataObjectMetadata, alias, tableAlias, namePrefix
                , "backdated_time"
                , "datetime"
                , true
                , destinationGroup
                , "The backdated time for backdate post. For regular post, this field will be set to null."
                , includeFromJoinTable
                );

            addSimpleMetadata(gs, eos, sqlExecutionStep, dataObjectMetadata, alias, tableAlias, namePrefix
                , "call_to_action"
                , "string"
                , true
                , destinationGroup
                , "The call to action type used in any Page posts for mobile app engagement ads."
                , includeFromJoinTable
                );

            addSimpleMetadata(gs, eos, sqlExecutionStep, dataObjectMetadata, alias, tableAlias, namePrefix
                , "caption"
                , "string"
                , true
                , destinationGroup
                , "Link caption in post that appears below name. The caption must be an actual URLs and should accurately reflect the URL and associated advertiser or business someone visits when they click on it."
                , includeFromJoinTable
                );

            // child_attachments, like attachments, is one string column; the sub-shares are not
            // registered as a nested group.
            addSimpleMetadata(gs, eos, sqlExecutionStep, dataObjectMetadata, alias, tableAlias, namePrefix
                , "child_attachments"
                , "string"
                , true
                , destinationGroup
                , "Sub-shares of a multi-link share post."
                , includeFromJoinTable
                );

            // This field has the same name as created_time in the app and album shapes. When the
            // app is added as this post's application child, its created_time goes to the
            // "application" group instead of this one.
            addSimpleMetadata(gs, eos, sqlExecutionStep, dataObjectMetadata, alias, tableAlias, namePrefix
                , "created_time"
                , "datetime"
                , true
                , destinationGroup
                , "The time the post was initially published. For a post about a life event, this will be the date and time of the life event."
                , includeFromJoinTable
                );

            addSimpleMetadata(gs, eos, sqlExecutionStep, dataObjectMetadata, alias, tableAlias, namePrefix
                , "description"
                , "string"
                , true
                , destinationGroup
                , "A description of a link in the post(appears beneath the caption)."
                , includeFromJoinTable
                );

            addSimpleMetadata(gs, eos, sqlExecutionStep, dataObjectMetadata, alias, tableAlias, namePrefix
                , "feed_targeting"
                , "string"
                , true
                , destinationGroup
                , "Object that controls news feed targeting for this post.Anyone in these groups will be more likely to see this post, others will be less likely, but may still see it anyway.Any of the targeting fields shown here can be used, none are required(applies to Pages only)."
                , includeFromJoinTable
                );

            // On a post, from is a plain string column. AddAlbumFields instead builds its from
            // child through prepareFieldsForSimpleMetadata under a nested group.
            addSimpleMetadata(gs, eos, sqlExecutionStep, dataObjectMetadata, alias, tableAlias, namePrefix
                , "from"
                , "string"
                , true
                , destinationGroup
                , "Information (name and id) about the Profile that created the Post. If you read this field with a user access token, it returns only the current user."
                , includeFromJoinTable
                );

            addSimpleMetadata(gs, eos, sqlExecutionStep, dataObjectMetadata, alias, tableAlias, namePrefix
                , "full_picture"
                , "string"
                , true
                , destinationGroup
                , "URL to a full-sized version of the Photo published in the Post or scraped from a link in the Post. If the photo's largest dimension exceeds 720 pixels, it will be resized, with the largest dimension set to 720."
                , includeFromJoinTable
                );

            addSimpleMetadata(gs, eos, sqlExecutionStep, dataObjectMetadata, alias, tableAlias, namePrefix
                , "icon"
                , "string"
                , true
                , destinationGroup
                , "A link to an icon representing the type of this pos."
                , includeFromJoinTable
                );

            addSimpleMetadata(gs, eos, sqlExecutionStep, dataObjectMetadata, alias, tableAlias, namePrefix
                , "instagram_eligibility"
                , "string"
                , true
                , destinationGroup
                , "Whether the post can be promoted on Instagram. It returns the enum 'eligible' if it can be promoted. Otherwise it returns an enum for why it cannot be promoted."
                , includeFromJoinTable
                );

            // is_hidden is one of the post's two boolean fields; the other is is_published just
            // below.
            addSimpleMetadata(gs, eos, sqlExecutionStep, dataObjectMetadata, alias, tableAlias, namePrefix
                , "is_hidden"
                , "boolean"
                , true
                , destinationGroup
                , "Whether this post can be promoted in Instagram."
                , includeFromJoinTable
                );

            // is_published is declared boolean. Its description gives the cases where the value is
            // always true or always false.
            addSimpleMetadata(gs, eos, sqlExecutionStep, dataObjectMetadata, alias, tableAlias, namePrefix
                , "is_published"
                , "boolean"
                , true
                , destinationGroup
                , "Indicates whether a scheduled post was published (applies to scheduled Page Post only, for users post and instantly published posts this value is always true).Note that this value is always false for page posts created as part of the Ad Creation process."
                , includeFromJoinTable
                );

            // link is also an app field name. The nested "application" group separates the two
            // when both are registered.
            addSimpleMetadata(gs, eos, sqlExecutionStep, dataObjectMetadata, alias, tableAlias, namePrefix
                , "link"
                , "string"
                , true
                , destinationGroup
                , "The link attached to this post."
                , includeFromJoinTable
                );

            addSimpleMetadata(gs, eos, sqlExecutionStep, dataObjectMetadata, alias, tableAlias, namePrefix
                , "message"
                , "string"
                , true
                , destinationGroup
                , "The status message in the post."
                , includeFromJoinTable
                );

            // message_tags is described as an array but is registered as one string column.
            addSimpleMetadata(gs, eos, sqlExecutionStep, dataObjectMetadata, alias, tableAlias, namePrefix
                , "message_tags"
                , "string"
                , true
                , destinationGroup
                , "An array of profiles tagged in the message text. If you read this field with a user user access token, it returns only the current user."
                , includeFromJoinTable
                );

            // name here is the link's name. The app child registers its own name under
            // "application", not in this group.
            addSimpleMetadata(gs, eos, sqlExecutionStep, dataObjectMetadata, alias, tableAlias, namePrefix
                , "name"
                , "string"
                , true
                , destinationGroup
                , "The name of the link."
                , includeFromJoinTable
                );

            addSimpleMetadata(gs, eos, sqlExecutionStep, dataObjectMetadata, alias, tableAlias, namePrefix
                , "object_id"
                , "string"
                , true
                , destinationGroup
                , "The ID of any uploaded photo or video attached to the post."
                , includeFromJoinTable
                );

            addSimpleMetadata(gs, eos, sqlExecutionStep, dataObjectMetadata, alias, tableAlias, namePrefix
                , "parent_id"
                , "string"
                , true
                , destinationGroup
                , "The ID of a parent post for this post, if it exists. For example, if this story is a 'Your Page was mentioned in a post' story, the parent_id will be the original post where the mention happened."
                , includeFromJoinTable
                );

            addSimpleMetadata(gs, eos, sqlExecutionStep, dataObjectMetadata, alias, tableAlias, namePrefix
                , "permalink_url"
                , "string"
                , true
                , destinationGroup
                , "URL to the permalink page of the post."
                , includeFromJoinTable
                );

            addSimpleMetadata(gs, eos, sqlExecutionStep, dataObjectMetadata, alias, tableAlias, namePrefix
                , "picture"
                , "string"
                , true
                , destinationGroup
                , "URL to a resized version of the Photo published in the Post or scraped from a link in the Post. If the photo's largest dimension exceeds 130 pixels, it will be resized, with the largest dimension set to 130."
                , includeFromJoinTable
                );

            addSimpleMetadata(gs, eos, sqlExecutionStep, dataObjectMetadata, alias, tableAlias, namePrefix
                , "privacy"
                , "string"
                , true
                , destinationGroup
                , "The privacy settings of the post."
                , includeFromJoinTable
                );

            // The values listed in the description are text only. The column is a plain string and
            // any value is accepted.
            addSimpleMetadata(gs, eos, sqlExecutionStep, dataObjectMetadata, alias, tableAlias, namePrefix
                , "promotion_status"
                , "string"
                , true
                , destinationGroup
                , "Status of the promotion. Requires Page admin privileges. Possible values: active = Promotion is currently running, draft = Promotion is still in draft mode, extendable = Promotion's campaign has ended but can be restarted, finished = Promotion has ended, inactive = No active promotion, ineligible = Post is ineligible for boosting, learn why the post may be ineligible,\tpaused = Promotion is currently paused, pending = Promotion is still under review, rejected = Promotion was rejected by the review process."
                , includeFromJoinTable
                );

            addSimpleMetadata(gs, eos, sqlExecutionStep, dataObjectMetadata, alias, tableAlias, namePrefix
                , "properties"
                , "string"
                , true
                , destinationGroup
                , "A list of properties for any attached video, for example, the length of the video."
                , includeFromJoinTable
                );

            // Although its description calls it a count, shares is declared string, not int32, so
            // the metadata types it as text.
            addSimpleMetadata(gs, eos, sqlExecutionStep, dataObjectMetadata, alias, tableAlias, namePrefix
                , "shares"
                , "string"
                , true
                , destinationGroup
                , "The shares count of this post. The share count may include deleted posts and posts you cannot see for privacy reasons."
                , includeFromJoinTable
                );

            addSimpleMetadata(gs, eos, sqlExecutionStep, dataObjectMetadata, alias, tableAlias, namePrefix
                , "source"
                , "string"
                , true
                , destinationGroup
                , "A URL to any Flash movie or video file attached to the post." 
                , includeFromJoinTable
                );

            // status_type values listed in the description are not enforced; the field is a plain
            // string.
            addSimpleMetadata(gs, eos, sqlExecutionStep, dataObjectMetadata, alias, tableAlias, namePrefix
                , "status_type"
                , "string"
                , true
                , destinationGroup
                , "Description of the type of a status update: mobile_status_update, created_note, added_photos, added_video, shared_story, created_group, created_event, wall_post, app_created_story, published_story, tagged_in_photo, approved_friend."
                , includeFromJoinTable
                );

            addSimpleMetadata(gs, eos, sqlExecutionStep, dataObjectMetadata, alias, tableAlias, namePrefix
                , "targeting"
                , "string"
                , true
                , destinationGroup
                , "Object that limits the audience for this content.Only audiences in the specified demographics can view this content.The demographics are additive.Each additional value adds its audience to the cumulative targeted audience.These values do not override any Page-level demographic restrictions that may be in place."
                , includeFromJoinTable
                );

            addSimpleMetadata(gs, eos, sqlExecutionStep, dataObjectMetadata, alias, tableAlias, namePrefix
                , "to"
                , "string"
                , true
                , destinationGroup
                , "Profiles mentioned or targeted in this post. If you read this field with a user access token, it returns only the current user."
                , includeFromJoinTable
                );

            // type is a plain string. The object kinds named in its description are not checked
            // here.
            addSimpleMetadata(gs, eos, sqlExecutionStep, dataObjectMetadata, alias, tableAlias, namePrefix
                , "type"
                , "string"
                , true
                , destinationGroup
                , "A string indicating the object type of this post: link, status, photo, video, offer."
                , includeFromJoinTable
                );

            // updated_time is the post's third datetime field, after backdated_time and
            // created_time.
            addSimpleMetadata(gs, eos, sqlExecutionStep, dataObjectMetadata, alias, tableAlias, namePrefix
                , "updated_time"
                , "datetime"
                , true
                , destinationGroup
                , "This field's behavior depends on the type of object the Post is on. Group Posts: Time when the Post was created or commented upon, Page Posts: Time when the Post was created, edited, or commented upon, User Posts: Time when the Post was created, edited, or commented upon."
                , includeFromJoinTable
                );

            // with_tags is the last flat post field. The nested children below come after it.
            addSimpleMetadata(gs, eos, sqlExecutionStep, dataObjectMetadata, alias, tableAlias, namePrefix
                , "with_tags"
                , "string"
                , true
                , destinationGroup
                , "Profiles tagged as being 'with' the publisher of the post. If you read this field with a user access token, it returns only the current user."
                , includeFromJoinTable
                );

            // Children are added only when includeNested is true. They run after every flat post
            // field.
            if (includeNested)
            {
                // AddAppFields is called with includeNested false, so it registers the app ID and
                // the flat app fields under the "application" group but not context,
                // object_store_urls or restrictions. For AddPostFields(..., group g,
                // includeFromJoinTable false, includeNested true), the flat post fields get false
                // and AddAppFields gets concatHierarchy(g, "application"), true, false.
                AddAppFields(gs, eos, sqlExecutionStep, dataObjectMetadata, alias, tableAlias, namePrefix, concatHierarchy(destinationGroup, "application"), true, false);
                // Place columns go under concatHierarchy(destinationGroup, "place") with the same
                // forced true, false. AddAlbumFields also uses the child name "place" but fills it
                // through AddPageFields instead of AddPlaceColumns.
                AddPlaceColumns(gs, eos, sqlExecutionStep, dataObjectMetadata, alias, tableAlias, namePrefix, concatHierarchy(destinationGroup, "place"), true, false);
            }
        }
        #endregion

        #region GroupFields

        /// <summary>
        /// Registers the group shape. Seven flat fields, starting with id, are all declared string;
        /// on request, a single child, cover, follows and is filled by AddCoverFields. The same
        /// seven shared arguments are passed unchanged to every call.
        /// </summary>
        private void AddGroupFields
        (
            GlobalState                 gs
            , ExecutionOptions          eos
            , SqlExecutionStep          sqlExecutionStep
            , DataContainerMetadata           dataObjectMetadata
            , string                    alias
            , string                    tableAlias
            , string                    namePrefix
            , string                    destinationGroup
            , bool                      includeFromJoinTable
            , bool                      includeNested
        )
        {
            // The group ID is a plain string field named "id", registered the same way as the post
            // and album IDs rather than through addIdMetadata.
            addSimpleMetadata(gs, eos, sqlExecutionStep, dataObjectMetadata, alias, tableAlias, namePrefix
                , "id"
                , "string"
                , true
                , destinationGroup
                , "The Group ID."
                , includeFromJoinTable
                );

            addSimpleMetadata(gs, eos, sqlExecutionStep, dataObjectMetadata, alias, tableAlias, namePrefix
                , "description"
                , "string"
                , true
                , destinationGroup
                , "A brief description of the Group.."
                , includeFromJoinTable
                );

            // email is a plain string column. The membership rule in its description is text only
            // and is not checked here.
            addSimpleMetadata(gs, eos, sqlExecutionStep, dataObjectMetadata, alias, tableAlias, namePrefix
                , "email"
                , "string"
                , true
                , destinationGroup
                , "The email address to upload content to the Group. Only current members of the Group can use this."
                , includeFromJoinTable
                );

            addSimpleMetadata(gs, eos, sqlExecutionStep, dataObjectMetadata, alias, tableAlias, namePrefix
                , "icon"
                , "string"
                , true
                , destinationGroup
                , "The URL for the Group's icon."
                , includeFromJoinTable
                );

            addSimpleMetadata(gs, eos, sqlExecutionStep, dataObjectMetadata, alias, tableAlias, namePrefix
                , "name"
                , "string"
                , true
                , destinationGroup
                , "The name of the Group."
                , includeFromJoinTable
                );

            // permissions is one string column; individual permissions are not split into fields.
            addSimpleMetadata(gs, eos, sqlExecutionStep, dataObjectMetadata, alias, tableAlias, namePrefix
                , "permissions"
                , "string"
                , true
                , destinationGroup
                , "The permissions a User has granted for an app installed in the Group."
                , includeFromJoinTable
                );

            // CLOSED, OPEN and SECRET appear only in the description. The column is a plain string
            // that accepts any value.
            addSimpleMetadata(gs, eos, sqlExecutionStep, dataObjectMetadata, alias, tableAlias, namePrefix
                , "privacy"
                , "string"
                , true
                , destinationGroup
                , "The privacy setting of the Group. Possible values are CLOSED, OPEN, and SECRET. Requires an access token of an Admin of the Group."
                , includeFromJoinTable
                );

            // There is only one child here. AddCoverFields does not read its includeNested
            // argument, so the false passed below has no effect beyond matching the shared
            // signature.
            if (includeNested)
            {
                // Cover fields go under concatHierarchy(destinationGroup, "cover"). AddAlbumFields
                // registers the same cover shape under "cover_photo", so the two callers use
                // different child group names for it.
                AddCoverFields(gs, eos, sqlExecutionStep, dataObjectMetadata, alias, tableAlias, namePrefix, concatHierarchy(destinationGroup, "cover"), true, false);
            }
        }
        #endregion

        #region CoverFields

        /// <summary>
        /// Registers the cover shape: an ID through addIdMetadata, two double offsets and a source
        /// string. It has no nested block, so includeNested is accepted to keep the signature
        /// shared with the other adders and is never read. AddGroupFields reaches it under "cover"
        /// and AddAlbumFields under "cover_photo", and both pass includeFromJoinTable true.
        /// </summary>
        private void AddCoverFields
        (
            GlobalState                 gs
            , ExecutionOptions          eos
            , SqlExecutionStep          sqlExecutionStep
            , DataContainerMetadata           dataObjectMetadata
            , string                    alias
            , string                    tableAlias
            , string                    namePrefix
            , string                    destinationGroup
            , bool                      includeFromJoinTable
            , bool                      includeNested
        )
        {
            // As in AddAppFields, the ID comes from addIdMetadata with null as the last argument
            // rather than from an "id" string field. The description string is passed as given.
            addIdMetadata(gs, eos, sqlExecutionStep, dataObjectMetadata, alias, tableAlias, namePrefix, destinationGroup
                , "The event ID."
                , includeFromJoinTable
                , null
                );

            // offset_x and offset_y are the only double fields in this file. Declaring them double
            // keeps fractional percentage values instead of truncating them to int32.
            addSimpleMetadata(gs, eos, sqlExecutionStep, dataObjectMetadata, alias, tableAlias, namePrefix
                , "offset_x"
                , "double"
                , true
                , destinationGroup
                , "When greater than 0% but less than 100%, the cover photo overflows horizontally. The value represents the horizontal manual offset (the amount the user dragged the photo horizontally to show the part of interest) as a percentage of the offset necessary to make the photo fit the space.."
                , includeFromJoinTable
                );

            // offset_y mirrors offset_x in type and position, for the vertical direction.
            addSimpleMetadata(gs, eos, sqlExecutionStep, dataObjectMetadata, alias, tableAlias, namePrefix
                , "offset_y"
                , "double"
                , true
                , destinationGroup
                , "When greater than 0% but less than 100%, the cover photo overflows vertically. The value represents the vertical manual offset (the amount the user dragged the photo vertically to show the part of interest) as a percentage of the offset necessary to make the photo fit the space.."
                , includeFromJoinTable
                );

            // source is the last cover field. No nested call follows, whatever includeNested
            // holds.
            addSimpleMetadata(gs, eos, sqlExecutionStep, dataObjectMetadata, alias, tableAlias, namePrefix
                , "source"
                , "string"
                , true
                , destinationGroup
                , "Direct URL for the person's cover photo image."
                , includeFromJoinTable
                );
        }
        #endregion

        #region AlbumFields

        /// <summary>
        /// Registers the album shape. Eleven flat fields, starting with id, are followed on request
        /// by four children: cover_photo, event, from and place. This is the only adder whose
        /// children come from four different helpers. It is also the only one that uses
        /// prepareFieldsForSimpleMetadata, which takes one extra trailing argument, true, after the
        /// usual forced true, false.
        /// </summary>
        private void AddAlbumFields
        (
            GlobalState                 gs
            , ExecutionOptions          eos
            , SqlExecutionStep          sqlExecutionStep
            , DataContainerMetadata           dataObjectMetadata
            , string                    alias
            , string                    tableAlias
            , string                    namePrefix
            , string                    destinationGroup
            , bool                      includeFromJoinTable
            , bool                      includeNested
        )
        {
            // The album ID is a plain "id" string field, as in the post and group shapes.
            addSimpleMetadata(gs, eos, sqlExecutionStep, dataObjectMetadata, alias, tableAlias, namePrefix
                , "id"
                , "string"
                , true
                , destinationGroup
                , "The album ID."
                , includeFromJoinTable
                );

            // can_upload is the album's only boolean field.
            addSimpleMetadata(gs, eos, sqlExecutionStep, dataObjectMetadata, alias, tableAlias, namePrefix
                , "can_upload"
                , "boolean"
                , true
                , destinationGroup
                , "Whether the viewer can upload photos to this album."
                , includeFromJoinTable
                );

            // count is declared int32, so its range ends at 2,147,483,647. The description states
            // the value is approximate.
            addSimpleMetadata(gs, eos, sqlExecutionStep, dataObjectMetadata, alias, tableAlias, namePrefix
                , "count"
                , "int32"
                , true
                , destinationGroup
                , "The approximate number of photos in the album. This is not necessarily an exact count."
                , includeFromJoinTable
                );

            // created_time and updated_time are the album's two datetime fields.
            addSimpleMetadata(gs, eos, sqlExecutionStep, dataObjectMetadata, alias, tableAlias, namePrefix
                , "created_time"
                , "datetime"
                , true
                , destinationGroup
                , "The time the album was initially created."
                , includeFromJoinTable
                );

            addSimpleMetadata(gs, eos, sqlExecutionStep, dataObjectMetadata, alias, tableAlias, namePrefix
                , "description"
                , "string"
                , true
                , destinationGroup
                , "The description of the album."
                , includeFromJoinTable
                );

            addSimpleMetadata(gs, eos, sqlExecutionStep, dataObjectMetadata, alias, tableAlias, namePrefix
                , "link"
                , "string"
                , true
                , destinationGroup
                , "A link to this album on Facebook."
                , includeFromJoinTable
                );

            // location is a plain text column. The structured place child registered below is a
            // separate group with its own fields.
            addSimpleMetadata(gs, eos, sqlExecutionStep, dataObjectMetadata, alias, tableAlias, namePrefix
                , "location"
                , "string"
                , true
                , destinationGroup
                , "The textual location of the album."
                , includeFromJoinTable
                );

            addSimpleMetadata(gs, eos, sqlExecutionStep, dataObjectMetadata, alias, tableAlias, namePrefix
                , "name"
                , "string"
                , true
                , destinationGroup
                , "The title of the album."
                , includeFromJoinTable
                );

            addSimpleMetadata(gs, eos, sqlExecutionStep, dataObjectMetadata, alias, tableAlias, namePrefix
                , "privacy"
                , "string"
                , true
                , destinationGroup
                , "The privacy settings for the album."
                , includeFromJoinTable
                );

            // The album kinds listed in the description are not enforced; type is a plain string.
            addSimpleMetadata(gs, eos, sqlExecutionStep, dataObjectMetadata, alias, tableAlias, namePrefix
                , "type"
                , "string"
                , true
                , destinationGroup
                , "The type of the album: app, cover, profile, mobile, wall, normal, album."
                , includeFromJoinTable
                );

            // updated_time is the last flat album field. The children below follow it.
            addSimpleMetadata(gs, eos, sqlExecutionStep, dataObjectMetadata, alias, tableAlias, namePrefix
                , "updated_time"
                , "datetime"
                , true
                , destinationGroup
                , "The last time the album was updated."
                , includeFromJoinTable
                );

            // Children are added only on request. Each nested call gets the album's group extended
            // with its child name, a join-table flag of true and no deeper nesting.
            if (includeNested)
            {
                // The cover shape is reused here under "cover_photo" rather than "cover", as
                // AddGroupFields names it. The fields match and only the group name differs.
                AddCoverFields(gs, eos, sqlExecutionStep, dataObjectMetadata, alias, tableAlias, namePrefix, concatHierarchy(destinationGroup, "cover_photo"), true, false);
                // Event columns go under the "event" child group with the same forced true, false.
                AddEventColumns(gs, eos, sqlExecutionStep, dataObjectMetadata, alias, tableAlias, namePrefix, concatHierarchy(destinationGroup, "event"), true, false);
                // from is registered through prepareFieldsForSimpleMetadata, which receives one
                // more argument, true, after the forced true, false; what that argument controls
                // is decided inside that method. On a post, from is a single flat string column
                // instead.
                prepareFieldsForSimpleMetadata(gs, eos, sqlExecutionStep, dataObjectMetadata, alias, tableAlias, namePrefix, concatHierarchy(destinationGroup, "from"), true, false, true);
                // The album's place child is filled by AddPageFields, whereas AddPostFields fills
                // its place child through AddPlaceColumns. The same child name therefore comes
                // from different adders depending on the parent.
                AddPageFields(gs, eos, sqlExecutionStep, dataObjectMetadata, alias, tableAlias, namePrefix, concatHierarchy(destinationGroup, "place"), true, false);
            }
        }
        #endregion
    }
}
