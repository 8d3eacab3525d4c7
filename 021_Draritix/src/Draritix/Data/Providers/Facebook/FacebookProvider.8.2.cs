/*
 * Builds the column layout that the Facebook provider reports for application, post and group
 * tables, plus the group cover photo sub-structure. Each of the four private builders makes a run
 * of AddColumn calls. Those calls pass the same context objects, table names and alias through
 * unchanged and vary only the column name, type name and description. When addComplexColumns is
 * true, a builder then calls a nested builder for a sub-object. It hands over a full table name
 * derived by GetTableNameDotColumn, forces case-insensitivity on and turns complex columns off, so
 * nesting stops one level below the caller.
 */
using Draritix.Basics;
using Draritix.Data.Interfaces;
using Draritix.Data.Providers.OData;
using Newtonsoft.Json.Linq;
using NSwag;
using System;
using System.Collections.Generic;
using System.Data.Common;
using System.Data.SqlClient;
using System.Linq;
using System.Net.Http;
using System.Text.RegularExpressions;

namespace Draritix.Data.Providers.Facebook
{
    public partial class FacebookProvider : ODataWithOAuthProvider
    {
    /// <summary>
    /// Replaces the base provider's description text with a Facebook-specific one. The value is a
    /// constant, so every instance reports the same text regardless of state.
    /// </summary>
    public override string Description { get { return "with a column structure specific for Facebook"; } }
    /// <summary>
    /// Declares the scalar columns of a Facebook application object and, on request, its nested
    /// sub-objects. It is used both for a top-level application table and, through AddPostColumns,
    /// for the application attached to a post. In the nested case sqlTableFullName is already a
    /// derived name and addComplexColumns is false. The parameter list is identical across the
    /// builders in this class, so one builder can forward its arguments straight to another.
    /// </summary>
    private  void AddApplicationColumns(
        GlobalState globalState,
        ExecutionOptions executionOptions,
        SqlExecutionStep sqlExecutionStep,
        DataContainerMetadata dataContainerMetadata,
        string tableTechnicalName,
        string tableAlias,
        string sqlTableName,
        string sqlTableFullName,
        bool isCaseInsensitiveRequested,
        bool addComplexColumns)
    {
        // This call uses the shorter AddColumn overload: it passes only the full table name and a
        // description, with no explicit column name, type or the literal true. What column it
        // produces depends entirely on that overload's own defaults.
        AddColumn(globalState, executionOptions, sqlExecutionStep, dataContainerMetadata, tableTechnicalName, tableAlias, sqlTableName, sqlTableFullName, "The app ID.", isCaseInsensitiveRequested: isCaseInsensitiveRequested);
        // The long AddColumn form used from here on takes the shared context first, then the
        // column name, a type name as text, a literal true, the full table name and a
        // human-readable description. The caller's isCaseInsensitiveRequested flag is passed by
        // name, so each column follows the same case-sensitivity choice as its table.
        AddColumn(globalState, executionOptions, sqlExecutionStep, dataContainerMetadata, tableTechnicalName, tableAlias, sqlTableName, "an_ad_space_limit", "int32", true, sqlTableFullName, "The maximum number of Ad Spaces allowed for each Audience Network supported platform.", isCaseInsensitiveRequested: isCaseInsensitiveRequested);
        // Boolean columns such as this one are declared with the type name "boolean". The int32
        // flags further down, such as auth_referral_enabled and social_discovery, are declared as
        // numbers even though their descriptions read like yes/no settings.
        AddColumn(globalState, executionOptions, sqlExecutionStep, dataContainerMetadata, tableTechnicalName, tableAlias, sqlTableName, "app_install_tracked", "boolean", true, sqlTableFullName, "Whether the app install is trackable or not.", isCaseInsensitiveRequested: isCaseInsensitiveRequested);
        AddColumn(globalState, executionOptions, sqlExecutionStep, dataContainerMetadata, tableTechnicalName, tableAlias, sqlTableName, "app_name", "string", true, sqlTableFullName, "Application name.", isCaseInsensitiveRequested: isCaseInsensitiveRequested);
        // Declared as int32 rather than string, so the type code is exposed as a number and any
        // mapping to readable names has to happen elsewhere.
        AddColumn(globalState, executionOptions, sqlExecutionStep, dataContainerMetadata, tableTechnicalName, tableAlias, sqlTableName, "app_type", "int32", true, sqlTableFullName, "Type.", isCaseInsensitiveRequested: isCaseInsensitiveRequested);
        AddColumn(globalState, executionOptions, sqlExecutionStep, dataContainerMetadata, tableTechnicalName, tableAlias, sqlTableName, "auth_dialog_data_help_url", "string", true, sqlTableFullName, "The URL of a special landing page that helps people who are using an app begin publishing Open Graph activity.", isCaseInsensitiveRequested: isCaseInsensitiveRequested);
        AddColumn(globalState, executionOptions, sqlExecutionStep, dataContainerMetadata, tableTechnicalName, tableAlias, sqlTableName, "auth_dialog_headline", "string", true, sqlTableFullName, "One line description of an app that appears in the Login Dialog.", isCaseInsensitiveRequested: isCaseInsensitiveRequested);
        AddColumn(globalState, executionOptions, sqlExecutionStep, dataContainerMetadata, tableTechnicalName, tableAlias, sqlTableName, "auth_dialog_perms_explanation", "string", true, sqlTableFullName, "The text to explain why an app needs additional permissions. This appears in the Login Dialog.", isCaseInsensitiveRequested: isCaseInsensitiveRequested);
        AddColumn(globalState, executionOptions, sqlExecutionStep, dataContainerMetadata, tableTechnicalName, tableAlias, sqlTableName, "auth_referral_default_activity_privacy", "string", true, sqlTableFullName, "The default privacy setting selected for Open Graph activities in the Auth Dialog.", isCaseInsensitiveRequested: isCaseInsensitiveRequested);
        // An int32 flag, not a boolean: comparisons against this column in queries must use
        // numeric values rather than true/false.
        AddColumn(globalState, executionOptions, sqlExecutionStep, dataContainerMetadata, tableTechnicalName, tableAlias, sqlTableName, "auth_referral_enabled", "int32", true, sqlTableFullName, "Indicates whether Authenticated Referrals are enabled.", isCaseInsensitiveRequested: isCaseInsensitiveRequested);
        AddColumn(globalState, executionOptions, sqlExecutionStep, dataContainerMetadata, tableTechnicalName, tableAlias, sqlTableName, "auth_referral_response_type", "string", true, sqlTableFullName, "The format that an app receives for the authentication token from the Login Dialog.", isCaseInsensitiveRequested: isCaseInsensitiveRequested);
        // The two canvas fluid columns are declared with different types, boolean for height and
        // int32 for the width column on the next line. A filter or conversion written for one
        // therefore does not carry over to the other without change.
        AddColumn(globalState, executionOptions, sqlExecutionStep, dataContainerMetadata, tableTechnicalName, tableAlias, sqlTableName, "canvas_fluid_height", "boolean", true, sqlTableFullName, "Indicates whether the app uses fluid or settable height values for Canvas.", isCaseInsensitiveRequested: isCaseInsensitiveRequested);
        // int32 counterpart of the boolean canvas_fluid_height above; keep the two type names in
        // mind if these columns are ever unified.
        AddColumn(globalState, executionOptions, sqlExecutionStep, dataContainerMetadata, tableTechnicalName, tableAlias, sqlTableName, "canvas_fluid_width", "int32", true, sqlTableFullName, "Indicates whether the app uses fluid or fixed width values for Canvas.", isCaseInsensitiveRequested: isCaseInsensitiveRequested);
        AddColumn(globalState, executionOptions, sqlExecutionStep, dataContainerMetadata, tableTechnicalName, tableAlias, sqlTableName, "canvas_url", "string", true, sqlTableFullName, "The non-secure URL from which Canvas app content is loaded.", isCaseInsensitiveRequested: isCaseInsensitiveRequested);
        AddColumn(globalState, executionOptions, sqlExecutionStep, dataContainerMetadata, tableTechnicalName, tableAlias, sqlTableName, "category", "string", true, sqlTableFullName, "The category of the app.", isCaseInsensitiveRequested: isCaseInsensitiveRequested);
        // Declared as a plain string, so whatever structure the config data has is exposed through
        // a single text column rather than through nested columns like the complex ones added at
        // the end of this method.
        AddColumn(globalState, executionOptions, sqlExecutionStep, dataContainerMetadata, tableTechnicalName, tableAlias, sqlTableName, "client_config", "string", true, sqlTableFullName, "Config data for the client.", isCaseInsensitiveRequested: isCaseInsensitiveRequested);
        AddColumn(globalState, executionOptions, sqlExecutionStep, dataContainerMetadata, tableTechnicalName, tableAlias, sqlTableName, "company", "string", true, sqlTableFullName, "The company the app belongs to.", isCaseInsensitiveRequested: isCaseInsensitiveRequested);
        AddColumn(globalState, executionOptions, sqlExecutionStep, dataContainerMetadata, tableTechnicalName, tableAlias, sqlTableName, "configured_galvodor_sso", "boolean", true, sqlTableFullName, "True if the app has configured Single Sign On on galvoDor.", isCaseInsensitiveRequested: isCaseInsensitiveRequested);
        AddColumn(globalState, executionOptions, sqlExecutionStep, dataContainerMetadata, tableTechnicalName, tableAlias, sqlTableName, "contact_email", "string", true, sqlTableFullName, "Email address listed for people using the app to contact developers.", isCaseInsensitiveRequested: isCaseInsensitiveRequested);
        // datetime is used for timestamp columns in all three builders that have them
        // (created_time here, and created_time, backdated_time and updated_time for posts).
        AddColumn(globalState, executionOptions, sqlExecutionStep, dataContainerMetadata, tableTechnicalName, tableAlias, sqlTableName, "created_time", "datetime", true, sqlTableFullName, "Timestamp that indicates when the app was created.", isCaseInsensitiveRequested: isCaseInsensitiveRequested);
        // The creator's user ID is declared as decimal, unlike the string-typed id columns of
        // posts and groups, so joins between this column and a string id column need an explicit
        // conversion.
        AddColumn(globalState, executionOptions, sqlExecutionStep, dataContainerMetadata, tableTechnicalName, tableAlias, sqlTableName, "creator_uid", "decimal", true, sqlTableFullName, "User ID of the creator of this app.", isCaseInsensitiveRequested: isCaseInsensitiveRequested);
        // Active-user counts and ranks are declared as int32, a signed 32-bit range whose maximum
        // is 2,147,483,647; the same type is used for the monthly and weekly counterparts below.
        AddColumn(globalState, executionOptions, sqlExecutionStep, dataContainerMetadata, tableTechnicalName, tableAlias, sqlTableName, "daily_active_users", "int32", true, sqlTableFullName, "The number of daily active users the app has.", isCaseInsensitiveRequested: isCaseInsensitiveRequested);
        AddColumn(globalState, executionOptions, sqlExecutionStep, dataContainerMetadata, tableTechnicalName, tableAlias, sqlTableName, "daily_active_users_rank", "int32", true, sqlTableFullName, "Ranking of this app vs other apps comparing daily active users.", isCaseInsensitiveRequested: isCaseInsensitiveRequested);
        AddColumn(globalState, executionOptions, sqlExecutionStep, dataContainerMetadata, tableTechnicalName, tableAlias, sqlTableName, "deauth_callback_url", "string", true, sqlTableFullName, "URL that is pinged whenever a person removes the app.", isCaseInsensitiveRequested: isCaseInsensitiveRequested);
        AddColumn(globalState, executionOptions, sqlExecutionStep, dataContainerMetadata, tableTechnicalName, tableAlias, sqlTableName, "default_share_mode", "string", true, sqlTableFullName, "The platform that should be used to share content.", isCaseInsensitiveRequested: isCaseInsensitiveRequested);
        AddColumn(globalState, executionOptions, sqlExecutionStep, dataContainerMetadata, tableTechnicalName, tableAlias, sqlTableName, "description", "string", true, sqlTableFullName, "The description of the app, as provided by the developer.", isCaseInsensitiveRequested: isCaseInsensitiveRequested);
        AddColumn(globalState, executionOptions, sqlExecutionStep, dataContainerMetadata, tableTechnicalName, tableAlias, sqlTableName, "financial_id", "string", true, sqlTableFullName, "The ID for the corresponding audience network financial entity.", isCaseInsensitiveRequested: isCaseInsensitiveRequested);
        AddColumn(globalState, executionOptions, sqlExecutionStep, dataContainerMetadata, tableTechnicalName, tableAlias, sqlTableName, "hosting_url", "string", true, sqlTableFullName, "Webspace created with one of our hosting partners for this app.", isCaseInsensitiveRequested: isCaseInsensitiveRequested);
        AddColumn(globalState, executionOptions, sqlExecutionStep, dataContainerMetadata, tableTechnicalName, tableAlias, sqlTableName, "icon_url", "string", true, sqlTableFullName, "The URL of this app's icon.", isCaseInsensitiveRequested: isCaseInsensitiveRequested);
        // The description speaks of a list, but the column is declared as a single string; the
        // same holds for migrations and real_time_mode_devices, so list-shaped data reaches the
        // table as one text value per row.
        AddColumn(globalState, executionOptions, sqlExecutionStep, dataContainerMetadata, tableTechnicalName, tableAlias, sqlTableName, "galvodor_bundle_id", "string", true, sqlTableFullName, "List of bundle IDs of the associated galvoDor app.", isCaseInsensitiveRequested: isCaseInsensitiveRequested);
        AddColumn(globalState, executionOptions, sqlExecutionStep, dataContainerMetadata, tableTechnicalName, tableAlias, sqlTableName, "galvodor_supports_native_proxy_auth_flow", "boolean", true, sqlTableFullName, "Whether to support the native proxy login flow.", isCaseInsensitiveRequested: isCaseInsensitiveRequested);
        AddColumn(globalState, executionOptions, sqlExecutionStep, dataContainerMetadata, tableTechnicalName, tableAlias, sqlTableName, "galvodor_supports_system_auth", "boolean", true, sqlTableFullName, "Whether to support the galvoDor integrated Login Dialog.", isCaseInsensitiveRequested: isCaseInsensitiveRequested);
        AddColumn(globalState, executionOptions, sqlExecutionStep, dataContainerMetadata, tableTechnicalName, tableAlias, sqlTableName, "ipad_app_store_id", "string", true, sqlTableFullName, "ID of the app in the iPad App Store.", isCaseInsensitiveRequested: isCaseInsensitiveRequested);
        AddColumn(globalState, executionOptions, sqlExecutionStep, dataContainerMetadata, tableTechnicalName, tableAlias, sqlTableName, "iphone_app_store_id", "string", true, sqlTableFullName, "ID of the app in the iPhone App Store.", isCaseInsensitiveRequested: isCaseInsensitiveRequested);
        // A boolean that depends on who is asking, so the value can differ between connections
        // using different access tokens for the same app.
        AddColumn(globalState, executionOptions, sqlExecutionStep, dataContainerMetadata, tableTechnicalName, tableAlias, sqlTableName, "is_viewer_admin", "boolean", true, sqlTableFullName, "Test if viewer is one of admins of this app.", isCaseInsensitiveRequested: isCaseInsensitiveRequested);
        AddColumn(globalState, executionOptions, sqlExecutionStep, dataContainerMetadata, tableTechnicalName, tableAlias, sqlTableName, "link", "string", true, sqlTableFullName, "A link to the app on Facebook.", isCaseInsensitiveRequested: isCaseInsensitiveRequested);
        AddColumn(globalState, executionOptions, sqlExecutionStep, dataContainerMetadata, tableTechnicalName, tableAlias, sqlTableName, "logging_token", "string", true, sqlTableFullName, "To use for logging purposes.", isCaseInsensitiveRequested: isCaseInsensitiveRequested);
        AddColumn(globalState, executionOptions, sqlExecutionStep, dataContainerMetadata, tableTechnicalName, tableAlias, sqlTableName, "logo_url", "string", true, sqlTableFullName, "The URL of the app's logo.", isCaseInsensitiveRequested: isCaseInsensitiveRequested);
        // Another list-shaped field declared as a single string column rather than as a nested
        // structure.
        AddColumn(globalState, executionOptions, sqlExecutionStep, dataContainerMetadata, tableTechnicalName, tableAlias, sqlTableName, "migrations", "string", true, sqlTableFullName, "List of statuses of migrations for this app.", isCaseInsensitiveRequested: isCaseInsensitiveRequested);
        AddColumn(globalState, executionOptions, sqlExecutionStep, dataContainerMetadata, tableTechnicalName, tableAlias, sqlTableName, "mobile_profile_section_url", "string", true, sqlTableFullName, "Mobile URL of the app section on a person's profile.", isCaseInsensitiveRequested: isCaseInsensitiveRequested);
        AddColumn(globalState, executionOptions, sqlExecutionStep, dataContainerMetadata, tableTechnicalName, tableAlias, sqlTableName, "mobile_web_url", "string", true, sqlTableFullName, "URL to which Mobile users will be directed when using the app.", isCaseInsensitiveRequested: isCaseInsensitiveRequested);
        AddColumn(globalState, executionOptions, sqlExecutionStep, dataContainerMetadata, tableTechnicalName, tableAlias, sqlTableName, "monthly_active_users", "int32", true, sqlTableFullName, "The number of monthly active users the app has.", isCaseInsensitiveRequested: isCaseInsensitiveRequested);
        AddColumn(globalState, executionOptions, sqlExecutionStep, dataContainerMetadata, tableTechnicalName, tableAlias, sqlTableName, "monthly_active_users_rank", "int32", true, sqlTableFullName, "Ranking of this app vs other apps comparing monthly active users.", isCaseInsensitiveRequested: isCaseInsensitiveRequested);
        AddColumn(globalState, executionOptions, sqlExecutionStep, dataContainerMetadata, tableTechnicalName, tableAlias, sqlTableName, "name", "string", true, sqlTableFullName, "The name of the app.", isCaseInsensitiveRequested: isCaseInsensitiveRequested);
        // The column name namespace is a C# keyword but is passed here only as a string literal,
        // so it needs no escaping in this code.
        AddColumn(globalState, executionOptions, sqlExecutionStep, dataContainerMetadata, tableTechnicalName, tableAlias, sqlTableName, "namespace", "string", true, sqlTableFullName, "The string appended to apps.facebook.com/ to navigate to the app's canvas page.", isCaseInsensitiveRequested: isCaseInsensitiveRequested);
        AddColumn(globalState, executionOptions, sqlExecutionStep, dataContainerMetadata, tableTechnicalName, tableAlias, sqlTableName, "page_tab_default_name", "string", true, sqlTableFullName, "The title of the app when used in a Page Tab.", isCaseInsensitiveRequested: isCaseInsensitiveRequested);
        AddColumn(globalState, executionOptions, sqlExecutionStep, dataContainerMetadata, tableTechnicalName, tableAlias, sqlTableName, "page_tab_url", "string", true, sqlTableFullName, "The non-secure URL from which Page Tab app content is loaded.", isCaseInsensitiveRequested: isCaseInsensitiveRequested);
        AddColumn(globalState, executionOptions, sqlExecutionStep, dataContainerMetadata, tableTechnicalName, tableAlias, sqlTableName, "photo_url", "string", true, sqlTableFullName, "The URL of the app photo.", isCaseInsensitiveRequested: isCaseInsensitiveRequested);
        AddColumn(globalState, executionOptions, sqlExecutionStep, dataContainerMetadata, tableTechnicalName, tableAlias, sqlTableName, "privacy_policy_url", "string", true, sqlTableFullName, "The URL that links to a Privacy Policy for the app.", isCaseInsensitiveRequested: isCaseInsensitiveRequested);
        AddColumn(globalState, executionOptions, sqlExecutionStep, dataContainerMetadata, tableTechnicalName, tableAlias, sqlTableName, "profile_section_url", "string", true, sqlTableFullName, "URL of the app section on a user's profile for the desktop site.", isCaseInsensitiveRequested: isCaseInsensitiveRequested);
        AddColumn(globalState, executionOptions, sqlExecutionStep, dataContainerMetadata, tableTechnicalName, tableAlias, sqlTableName, "property_id", "string", true, sqlTableFullName, "The monetization property which owns this app.", isCaseInsensitiveRequested: isCaseInsensitiveRequested);
        // List-shaped data again carried in a single string column.
        AddColumn(globalState, executionOptions, sqlExecutionStep, dataContainerMetadata, tableTechnicalName, tableAlias, sqlTableName, "real_time_mode_devices", "string", true, sqlTableFullName, "List of real time hashed device.", isCaseInsensitiveRequested: isCaseInsensitiveRequested);
        AddColumn(globalState, executionOptions, sqlExecutionStep, dataContainerMetadata, tableTechnicalName, tableAlias, sqlTableName, "secure_canvas_url", "string", true, sqlTableFullName, "The secure URL from which Canvas app content is loaded.", isCaseInsensitiveRequested: isCaseInsensitiveRequested);
        AddColumn(globalState, executionOptions, sqlExecutionStep, dataContainerMetadata, tableTechnicalName, tableAlias, sqlTableName, "secure_page_tab_url", "string", true, sqlTableFullName, "The secure URL from which Page Tab app content is loaded.", isCaseInsensitiveRequested: isCaseInsensitiveRequested);
        // The comma-separated address list stays one string; splitting it into individual entries
        // is left to whoever reads the column.
        AddColumn(globalState, executionOptions, sqlExecutionStep, dataContainerMetadata, tableTechnicalName, tableAlias, sqlTableName, "server_ip_whitelist", "string", true, sqlTableFullName, "App requests must originate from this comma-separated list of IP addresses.", isCaseInsensitiveRequested: isCaseInsensitiveRequested);
        AddColumn(globalState, executionOptions, sqlExecutionStep, dataContainerMetadata, tableTechnicalName, tableAlias, sqlTableName, "social_discovery", "int32", true, sqlTableFullName, "Indicates whether app usage stories show up in the Ticker or News Feed.", isCaseInsensitiveRequested: isCaseInsensitiveRequested);
        AddColumn(globalState, executionOptions, sqlExecutionStep, dataContainerMetadata, tableTechnicalName, tableAlias, sqlTableName, "subcategory", "string", true, sqlTableFullName, "The subcategory the app can be found under.", isCaseInsensitiveRequested: isCaseInsensitiveRequested);
        // The allowed platform values appear only inside the description text; nothing in this
        // call constrains the string column to that set.
        AddColumn(globalState, executionOptions, sqlExecutionStep, dataContainerMetadata, tableTechnicalName, tableAlias, sqlTableName, "supported_platforms", "string", true, sqlTableFullName, "All the platform the app supports: WEB, CANVAS, MOBILE_WEB, IPHONE, IPAD, ANDROID, WINDOWS, AMAZON, SUPPLEMENTARY_IMAGES, GAMEROOM, INSTANT_GAME.", isCaseInsensitiveRequested: isCaseInsensitiveRequested);
        AddColumn(globalState, executionOptions, sqlExecutionStep, dataContainerMetadata, tableTechnicalName, tableAlias, sqlTableName, "terms_of_service_url", "string", true, sqlTableFullName, "URL to Terms of Service that appears in the Login Dialog.", isCaseInsensitiveRequested: isCaseInsensitiveRequested);
        AddColumn(globalState, executionOptions, sqlExecutionStep, dataContainerMetadata, tableTechnicalName, tableAlias, sqlTableName, "url_scheme_suffix", "string", true, sqlTableFullName, "URL scheme suffix.", isCaseInsensitiveRequested: isCaseInsensitiveRequested);
        AddColumn(globalState, executionOptions, sqlExecutionStep, dataContainerMetadata, tableTechnicalName, tableAlias, sqlTableName, "user_support_email", "string", true, sqlTableFullName, "Main contact email for this app where people can receive support.", isCaseInsensitiveRequested: isCaseInsensitiveRequested);
        AddColumn(globalState, executionOptions, sqlExecutionStep, dataContainerMetadata, tableTechnicalName, tableAlias, sqlTableName, "user_support_url", "string", true, sqlTableFullName, "URL shown in the Canvas footer that people can visit to get support for the app.", isCaseInsensitiveRequested: isCaseInsensitiveRequested);
        AddColumn(globalState, executionOptions, sqlExecutionStep, dataContainerMetadata, tableTechnicalName, tableAlias, sqlTableName, "website_url", "string", true, sqlTableFullName, "URL of a website that integrates with this app.", isCaseInsensitiveRequested: isCaseInsensitiveRequested);
        // Last scalar application column; everything after this point is added only when
        // addComplexColumns is true.
        AddColumn(globalState, executionOptions, sqlExecutionStep, dataContainerMetadata, tableTechnicalName, tableAlias, sqlTableName, "weekly_active_users", "int32", true, sqlTableFullName, "The number of weekly active users the app has.", isCaseInsensitiveRequested: isCaseInsensitiveRequested);
        // Nested sub-objects are added only on request. Nested builders are always called with
        // false, so a table reached through nesting gets its scalar columns but none of its own
        // sub-objects. For example, post.application gets app_name but not context.
        if (addComplexColumns)
        {
            // The full table name passed on is GetTableNameDotColumn of this table's full name and
            // "context". That derived name becomes the sqlTableFullName of every column the nested
            // builder adds. The literal true forces case-insensitivity on for the sub-object
            // whatever the caller asked for, and false stops further nesting.
            AddApplicationApplicationAppData(globalState, executionOptions, sqlExecutionStep, dataContainerMetadata, tableTechnicalName, tableAlias, sqlTableName, base.GetTableNameDotColumn(sqlTableFullName, "context"), true, false);
            // Same pattern for the object_store_urls sub-object: derived full name from
            // GetTableNameDotColumn, case-insensitivity forced on, no deeper nesting.
            AddApplicationLinkedAppData(globalState, executionOptions, sqlExecutionStep, dataContainerMetadata, tableTechnicalName, tableAlias, sqlTableName, base.GetTableNameDotColumn(sqlTableFullName, "object_store_urls"), true, false);
            // Same pattern for the restrictions sub-object. Like the two calls above, it shares
            // the caller's sqlTableName and alias, so only the derived full name distinguishes the
            // nested columns from the top-level ones.
            AddApplicationInsightResponse1(globalState, executionOptions, sqlExecutionStep, dataContainerMetadata, tableTechnicalName, tableAlias, sqlTableName, base.GetTableNameDotColumn(sqlTableFullName, "restrictions"), true, false);
        }
    }
    /// <summary>
    /// Declares the columns of a Facebook post and, on request, the post's application and place
    /// sub-objects. Most post fields that hold objects or arrays in their descriptions (actions,
    /// attachments, from, to, privacy, targeting and others) are declared as plain strings. Only
    /// application and place get nested column sets.
    /// </summary>
    private  void AddPostColumns(
        GlobalState globalState,
        ExecutionOptions executionOptions,
        SqlExecutionStep sqlExecutionStep,
        DataContainerMetadata dataContainerMetadata,
        string tableTechnicalName,
        string tableAlias,
        string sqlTableName,
        string sqlTableFullName,
        bool isCaseInsensitiveRequested,
        bool addComplexColumns)
    {
        // The post identifier is declared as a string, so ids are compared as text, not
        // numerically.
        AddColumn(globalState, executionOptions, sqlExecutionStep, dataContainerMetadata, tableTechnicalName, tableAlias, sqlTableName, "id", "string", true, sqlTableFullName, "The post ID.", isCaseInsensitiveRequested: isCaseInsensitiveRequested);
        // Action links are a structured field, yet the column type is string; the same applies to
        // attachments and child_attachments below.
        AddColumn(globalState, executionOptions, sqlExecutionStep, dataContainerMetadata, tableTechnicalName, tableAlias, sqlTableName, "actions", "string", true, sqlTableFullName, "Action links.", isCaseInsensitiveRequested: isCaseInsensitiveRequested);
        // Declared like any other string column. The access requirements in the description are
        // not checked here, so whether the column has data depends on the token used at query
        // time.
        AddColumn(globalState, executionOptions, sqlExecutionStep, dataContainerMetadata, tableTechnicalName, tableAlias, sqlTableName, "admin_creator", "string", true, sqlTableFullName, "The admin creator of a Page post. If the Page has only one admin, no data will be returned. Requires a Page Access Token and the business_management permission.", isCaseInsensitiveRequested: isCaseInsensitiveRequested);
        AddColumn(globalState, executionOptions, sqlExecutionStep, dataContainerMetadata, tableTechnicalName, tableAlias, sqlTableName, "attachments", "string", true, sqlTableFullName, "Any attachments that are associated with the story.", isCaseInsensitiveRequested: isCaseInsensitiveRequested);
        // datetime column; according to its description it is empty for posts that were not
        // backdated, so queries should expect nulls here.
        AddColumn(globalState, executionOptions, sqlExecutionStep, dataContainerMetadata, tableTechnicalName, tableAlias, sqlTableName, "backdated_time", "datetime", true, sqlTableFullName, "The backdated time for backdate post. For regular post, this field will be set to null.", isCaseInsensitiveRequested: isCaseInsensitiveRequested);
        AddColumn(globalState, executionOptions, sqlExecutionStep, dataContainerMetadata, tableTechnicalName, tableAlias, sqlTableName, "call_to_action", "string", true, sqlTableFullName, "The call to action type used in any Page posts for mobile app engagement ads.", isCaseInsensitiveRequested: isCaseInsensitiveRequested);
        AddColumn(globalState, executionOptions, sqlExecutionStep, dataContainerMetadata, tableTechnicalName, tableAlias, sqlTableName, "caption", "string", true, sqlTableFullName, "Link caption in post that appears below name. The caption must be an actual URLs and should accurately reflect the URL and associated advertiser or business someone visits when they click on it.", isCaseInsensitiveRequested: isCaseInsensitiveRequested);
        AddColumn(globalState, executionOptions, sqlExecutionStep, dataContainerMetadata, tableTechnicalName, tableAlias, sqlTableName, "child_attachments", "string", true, sqlTableFullName, "Sub-shares of a multi-link share post.", isCaseInsensitiveRequested: isCaseInsensitiveRequested);
        // Shares the name created_time with the application table; the two are kept apart only by
        // the table names passed in, not by the column name.
        AddColumn(globalState, executionOptions, sqlExecutionStep, dataContainerMetadata, tableTechnicalName, tableAlias, sqlTableName, "created_time", "datetime", true, sqlTableFullName, "The time the post was initially published. For a post about a life event, this will be the date and time of the life event.", isCaseInsensitiveRequested: isCaseInsensitiveRequested);
        AddColumn(globalState, executionOptions, sqlExecutionStep, dataContainerMetadata, tableTechnicalName, tableAlias, sqlTableName, "description", "string", true, sqlTableFullName, "A description of a link in the post(appears beneath the caption).", isCaseInsensitiveRequested: isCaseInsensitiveRequested);
        // The targeting object is flattened into one string column, as is targeting further down.
        AddColumn(globalState, executionOptions, sqlExecutionStep, dataContainerMetadata, tableTechnicalName, tableAlias, sqlTableName, "feed_targeting", "string", true, sqlTableFullName, "Object that controls news feed targeting for this post.Anyone in these groups will be more likely to see this post, others will be less likely, but may still see it anyway.Any of the targeting fields shown here can be used, none are required(applies to Pages only).", isCaseInsensitiveRequested: isCaseInsensitiveRequested);
        // The column name from is a reserved SQL keyword, so any hand-written SQL that refers to
        // this column has to quote the name.
        AddColumn(globalState, executionOptions, sqlExecutionStep, dataContainerMetadata, tableTechnicalName, tableAlias, sqlTableName, "from", "string", true, sqlTableFullName, "Information (name and id) about the Profile that created the Post. If you read this field with a user access token, it returns only the current user.", isCaseInsensitiveRequested: isCaseInsensitiveRequested);
        AddColumn(globalState, executionOptions, sqlExecutionStep, dataContainerMetadata, tableTechnicalName, tableAlias, sqlTableName, "full_picture", "string", true, sqlTableFullName, "URL to a full-sized version of the Photo published in the Post or scraped from a link in the Post. If the photo's largest dimension exceeds 720 pixels, it will be resized, with the largest dimension set to 720.", isCaseInsensitiveRequested: isCaseInsensitiveRequested);
        AddColumn(globalState, executionOptions, sqlExecutionStep, dataContainerMetadata, tableTechnicalName, tableAlias, sqlTableName, "icon", "string", true, sqlTableFullName, "A link to an icon representing the type of this pos.", isCaseInsensitiveRequested: isCaseInsensitiveRequested);
        // The eligibility value is an enumeration in the description but a free string in the
        // declared type.
        AddColumn(globalState, executionOptions, sqlExecutionStep, dataContainerMetadata, tableTechnicalName, tableAlias, sqlTableName, "instagram_eligibility", "string", true, sqlTableFullName, "Whether the post can be promoted on Instagram. It returns the enum 'eligible' if it can be promoted. Otherwise it returns an enum for why it cannot be promoted.", isCaseInsensitiveRequested: isCaseInsensitiveRequested);
        AddColumn(globalState, executionOptions, sqlExecutionStep, dataContainerMetadata, tableTechnicalName, tableAlias, sqlTableName, "is_hidden", "boolean", true, sqlTableFullName, "Whether this post can be promoted in Instagram.", isCaseInsensitiveRequested: isCaseInsensitiveRequested);
        // Boolean column whose meaning, per its description, differs between scheduled page posts,
        // user posts and ad-created posts.
        AddColumn(globalState, executionOptions, sqlExecutionStep, dataContainerMetadata, tableTechnicalName, tableAlias, sqlTableName, "is_published", "boolean", true, sqlTableFullName, "Indicates whether a scheduled post was published (applies to scheduled Page Post only, for users post and instantly published posts this value is always true).Note that this value is always false for page posts created as part of the Ad Creation process.", isCaseInsensitiveRequested: isCaseInsensitiveRequested);
        AddColumn(globalState, executionOptions, sqlExecutionStep, dataContainerMetadata, tableTechnicalName, tableAlias, sqlTableName, "link", "string", true, sqlTableFullName, "The link attached to this post.", isCaseInsensitiveRequested: isCaseInsensitiveRequested);
        AddColumn(globalState, executionOptions, sqlExecutionStep, dataContainerMetadata, tableTechnicalName, tableAlias, sqlTableName, "message", "string", true, sqlTableFullName, "The status message in the post.", isCaseInsensitiveRequested: isCaseInsensitiveRequested);
        // An array of tagged profiles carried as a single string value.
        AddColumn(globalState, executionOptions, sqlExecutionStep, dataContainerMetadata, tableTechnicalName, tableAlias, sqlTableName, "message_tags", "string", true, sqlTableFullName, "An array of profiles tagged in the message text. If you read this field with a user user access token, it returns only the current user.", isCaseInsensitiveRequested: isCaseInsensitiveRequested);
        AddColumn(globalState, executionOptions, sqlExecutionStep, dataContainerMetadata, tableTechnicalName, tableAlias, sqlTableName, "name", "string", true, sqlTableFullName, "The name of the link.", isCaseInsensitiveRequested: isCaseInsensitiveRequested);
        AddColumn(globalState, executionOptions, sqlExecutionStep, dataContainerMetadata, tableTechnicalName, tableAlias, sqlTableName, "object_id", "string", true, sqlTableFullName, "The ID of any uploaded photo or video attached to the post.", isCaseInsensitiveRequested: isCaseInsensitiveRequested);
        // Holds another post's id as a string, allowing self-joins against the id column declared
        // above.
        AddColumn(globalState, executionOptions, sqlExecutionStep, dataContainerMetadata, tableTechnicalName, tableAlias, sqlTableName, "parent_id", "string", true, sqlTableFullName, "The ID of a parent post for this post, if it exists. For example, if this story is a 'Your Page was mentioned in a post' story, the parent_id will be the original post where the mention happened.", isCaseInsensitiveRequested: isCaseInsensitiveRequested);
        AddColumn(globalState, executionOptions, sqlExecutionStep, dataContainerMetadata, tableTechnicalName, tableAlias, sqlTableName, "permalink_url", "string", true, sqlTableFullName, "URL to the permalink page of the post.", isCaseInsensitiveRequested: isCaseInsensitiveRequested);
        AddColumn(globalState, executionOptions, sqlExecutionStep, dataContainerMetadata, tableTechnicalName, tableAlias, sqlTableName, "picture", "string", true, sqlTableFullName, "URL to a resized version of the Photo published in the Post or scraped from a link in the Post. If the photo's largest dimension exceeds 130 pixels, it will be resized, with the largest dimension set to 130.", isCaseInsensitiveRequested: isCaseInsensitiveRequested);
        AddColumn(globalState, executionOptions, sqlExecutionStep, dataContainerMetadata, tableTechnicalName, tableAlias, sqlTableName, "privacy", "string", true, sqlTableFullName, "The privacy settings of the post.", isCaseInsensitiveRequested: isCaseInsensitiveRequested);
        // The description literal contains a \t escape before paused, so the stored description
        // text has a tab character at that point.
        AddColumn(globalState, executionOptions, sqlExecutionStep, dataContainerMetadata, tableTechnicalName, tableAlias, sqlTableName, "promotion_status", "string", true, sqlTableFullName, "Status of the promotion. Requires Page admin privileges. Possible values: active = Promotion is currently running, draft = Promotion is still in draft mode, extendable = Promotion's campaign has ended but can be restarted, finished = Promotion has ended, inactive = No active promotion, ineligible = Post is ineligible for boosting, learn why the post may be ineligible,\tpaused = Promotion is currently paused, pending = Promotion is still under review, rejected = Promotion was rejected by the review process.", isCaseInsensitiveRequested: isCaseInsensitiveRequested);
        AddColumn(globalState, executionOptions, sqlExecutionStep, dataContainerMetadata, tableTechnicalName, tableAlias, sqlTableName, "properties", "string", true, sqlTableFullName, "A list of properties for any attached video, for example, the length of the video.", isCaseInsensitiveRequested: isCaseInsensitiveRequested);
        // Despite describing a count, shares is declared as a string, so numeric comparisons on it
        // need a conversion first.
        AddColumn(globalState, executionOptions, sqlExecutionStep, dataContainerMetadata, tableTechnicalName, tableAlias, sqlTableName, "shares", "string", true, sqlTableFullName, "The shares count of this post. The share count may include deleted posts and posts you cannot see for privacy reasons.", isCaseInsensitiveRequested: isCaseInsensitiveRequested);
        AddColumn(globalState, executionOptions, sqlExecutionStep, dataContainerMetadata, tableTechnicalName, tableAlias, sqlTableName, "source", "string", true, sqlTableFullName, "A URL to any Flash movie or video file attached to the post.", isCaseInsensitiveRequested: isCaseInsensitiveRequested);
        // The listed status types exist only in the description; the column itself accepts any
        // string.
        AddColumn(globalState, executionOptions, sqlExecutionStep, dataContainerMetadata, tableTechnicalName, tableAlias, sqlTableName, "status_type", "string", true, sqlTableFullName, "Description of the type of a status update: mobile_status_update, created_note, added_photos, added_video, shared_story, created_group, created_event, wall_post, app_created_story, published_story, tagged_in_photo, approved_friend.", isCaseInsensitiveRequested: isCaseInsensitiveRequested);
        AddColumn(globalState, executionOptions, sqlExecutionStep, dataContainerMetadata, tableTechnicalName, tableAlias, sqlTableName, "targeting", "string", true, sqlTableFullName, "Object that limits the audience for this content.Only audiences in the specified demographics can view this content.The demographics are additive.Each additional value adds its audience to the cumulative targeted audience.These values do not override any Page-level demographic restrictions that may be in place.", isCaseInsensitiveRequested: isCaseInsensitiveRequested);
        // Like from, the name to is passed through as given; whether it needs quoting in a
        // particular SQL dialect depends on that dialect's keyword list.
        AddColumn(globalState, executionOptions, sqlExecutionStep, dataContainerMetadata, tableTechnicalName, tableAlias, sqlTableName, "to", "string", true, sqlTableFullName, "Profiles mentioned or targeted in this post. If you read this field with a user access token, it returns only the current user.", isCaseInsensitiveRequested: isCaseInsensitiveRequested);
        AddColumn(globalState, executionOptions, sqlExecutionStep, dataContainerMetadata, tableTechnicalName, tableAlias, sqlTableName, "type", "string", true, sqlTableFullName, "A string indicating the object type of this post: link, status, photo, video, offer.", isCaseInsensitiveRequested: isCaseInsensitiveRequested);
        // datetime column whose meaning varies by the kind of object the post belongs to, as its
        // description explains.
        AddColumn(globalState, executionOptions, sqlExecutionStep, dataContainerMetadata, tableTechnicalName, tableAlias, sqlTableName, "updated_time", "datetime", true, sqlTableFullName, "This field's behavior depends on the type of object the Post is on. Group Posts: Time when the Post was created or commented upon, Page Posts: Time when the Post was created, edited, or commented upon, User Posts: Time when the Post was created, edited, or commented upon.", isCaseInsensitiveRequested: isCaseInsensitiveRequested);
        AddColumn(globalState, executionOptions, sqlExecutionStep, dataContainerMetadata, tableTechnicalName, tableAlias, sqlTableName, "with_tags", "string", true, sqlTableFullName, "Profiles tagged as being 'with' the publisher of the post. If you read this field with a user access token, it returns only the current user.", isCaseInsensitiveRequested: isCaseInsensitiveRequested);
        // Post sub-objects are added only on request. Because the nested application call passes
        // false, a post table exposes the application's scalar columns but not the application's
        // own context, object_store_urls or restrictions sub-objects.
        if (addComplexColumns)
        {
            // Reuses the application builder for a post's application field. It passes
            // GetTableNameDotColumn of the post table's full name and "application" as the new
            // full name, with case-insensitivity forced on and nesting stopped.
            AddApplicationColumns(globalState, executionOptions, sqlExecutionStep, dataContainerMetadata, tableTechnicalName, tableAlias, sqlTableName, base.GetTableNameDotColumn(sqlTableFullName, "application"), true, false);
            // Adds the place sub-object through AddPostCategory under a full name derived from
            // "place", following the same forced-true, no-nesting pattern as the application call.
            AddPostCategory(globalState, executionOptions, sqlExecutionStep, dataContainerMetadata, tableTechnicalName, tableAlias, sqlTableName, base.GetTableNameDotColumn(sqlTableFullName, "place"), true, false);
        }
        }
    /// <summary>
    /// Declares the seven scalar columns of a Facebook group and, on request, the cover photo
    /// sub-object. The parameter order matches the other builders, so callers can switch between
    /// table kinds without reshaping arguments.
    /// </summary>
    private  void AddGroupColumns(
        GlobalState globalState,
        ExecutionOptions executionOptions,
        SqlExecutionStep sqlExecutionStep,
        DataContainerMetadata dataContainerMetadata,
        string tableTechnicalName,
        string tableAlias,
        string sqlTableName,
        string sqlTableFullName,
        bool isCaseInsensitiveRequested,
        bool addComplexColumns)
    {
        // The group id is a string, matching the post id column declared in AddPostColumns.
        AddColumn(globalState, executionOptions, sqlExecutionStep, dataContainerMetadata, tableTechnicalName, tableAlias, sqlTableName, "id", "string", true, sqlTableFullName, "The Group ID.", isCaseInsensitiveRequested: isCaseInsensitiveRequested);
        AddColumn(globalState, executionOptions, sqlExecutionStep, dataContainerMetadata, tableTechnicalName, tableAlias, sqlTableName, "description", "string", true, sqlTableFullName, "A brief description of the Group..", isCaseInsensitiveRequested: isCaseInsensitiveRequested);
        AddColumn(globalState, executionOptions, sqlExecutionStep, dataContainerMetadata, tableTechnicalName, tableAlias, sqlTableName, "email", "string", true, sqlTableFullName, "The email address to upload content to the Group. Only current members of the Group can use this.", isCaseInsensitiveRequested: isCaseInsensitiveRequested);
        AddColumn(globalState, executionOptions, sqlExecutionStep, dataContainerMetadata, tableTechnicalName, tableAlias, sqlTableName, "icon", "string", true, sqlTableFullName, "The URL for the Group's icon.", isCaseInsensitiveRequested: isCaseInsensitiveRequested);
        AddColumn(globalState, executionOptions, sqlExecutionStep, dataContainerMetadata, tableTechnicalName, tableAlias, sqlTableName, "name", "string", true, sqlTableFullName, "The name of the Group.", isCaseInsensitiveRequested: isCaseInsensitiveRequested);
        // Permissions are a list-shaped field declared as one string column.
        AddColumn(globalState, executionOptions, sqlExecutionStep, dataContainerMetadata, tableTechnicalName, tableAlias, sqlTableName, "permissions", "string", true, sqlTableFullName, "The permissions a User has granted for an app installed in the Group.", isCaseInsensitiveRequested: isCaseInsensitiveRequested);
        // The three privacy values appear only in the description; the column is an unconstrained
        // string.
        AddColumn(globalState, executionOptions, sqlExecutionStep, dataContainerMetadata, tableTechnicalName, tableAlias, sqlTableName, "privacy", "string", true, sqlTableFullName, "The privacy setting of the Group. Possible values are CLOSED, OPEN, and SECRET. Requires an access token of an Admin of the Group.", isCaseInsensitiveRequested: isCaseInsensitiveRequested);
        // The cover photo is added only when the caller asks for complex columns; a nested group
        // would get none.
        if (addComplexColumns)
        {
            // Delegates to AddGroupCoverPhoto with a full name derived from "cover",
            // case-insensitivity forced on and complex columns off.
            AddGroupCoverPhoto(globalState, executionOptions, sqlExecutionStep, dataContainerMetadata, tableTechnicalName, tableAlias, sqlTableName, base.GetTableNameDotColumn(sqlTableFullName, "cover"), true, false);
        }
        }
    /// <summary>
    /// Declares the columns of a group's cover photo. This method has no complex-column branch, so
    /// it adds the same four AddColumn calls whatever its last argument is.
    /// </summary>
    private  void AddGroupCoverPhoto(
        GlobalState globalState,
        ExecutionOptions executionOptions,
        SqlExecutionStep sqlExecutionStep,
        DataContainerMetadata dataContainerMetadata,
        string tableTechnicalName,
        string tableAlias,
        string sqlTableName,
        string sqlTableFullName,
        bool isCaseInsensitiveRequested,
        bool addComplexColumns)
    {
        // Uses the shorter AddColumn overload, as the first application column does, passing only
        // the full table name and a description text.
        AddColumn(globalState, executionOptions, sqlExecutionStep, dataContainerMetadata, tableTechnicalName, tableAlias, sqlTableName, sqlTableFullName, "The event ID.", isCaseInsensitiveRequested: isCaseInsensitiveRequested);
        // Declared as double so fractional percentages survive. Per the description, values
        // strictly between 0% and 100% indicate horizontal overflow, so a filter for overflowing
        // covers would test offset_x > 0 and < 100.
        AddColumn(globalState, executionOptions, sqlExecutionStep, dataContainerMetadata, tableTechnicalName, tableAlias, sqlTableName, "offset_x", "double", true, sqlTableFullName, "When greater than 0% but less than 100%, the cover photo overflows horizontally. The value represents the horizontal manual offset (the amount the user dragged the photo horizontally to show the part of interest) as a percentage of the offset necessary to make the photo fit the space..", isCaseInsensitiveRequested: isCaseInsensitiveRequested);
        // Vertical counterpart of offset_x, with the same double type and the same reading of
        // values between 0% and 100%.
        AddColumn(globalState, executionOptions, sqlExecutionStep, dataContainerMetadata, tableTechnicalName, tableAlias, sqlTableName, "offset_y", "double", true, sqlTableFullName, "When greater than 0% but less than 100%, the cover photo overflows vertically. The value represents the vertical manual offset (the amount the user dragged the photo vertically to show the part of interest) as a percentage of the offset necessary to make the photo fit the space..", isCaseInsensitiveRequested: isCaseInsensitiveRequested);
        // Last cover photo column: the image URL, declared as a string under the cover's derived
        // full table name.
        AddColumn(globalState, executionOptions, sqlExecutionStep, dataContainerMetadata, tableTechnicalName, tableAlias, sqlTableName, "source", "string", true, sqlTableFullName, "Direct URL for the person's cover photo image.", isCaseInsensitiveRequested: isCaseInsensitiveRequested);
    }
    }
}
