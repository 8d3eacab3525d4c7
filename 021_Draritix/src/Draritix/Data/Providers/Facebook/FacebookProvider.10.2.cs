/*
 * Registers column metadata for three Graph API data types so the query engine can expose them as
 * tables: a Page, a payment-method object with coupon fields, and a reach-and-frequency
 * forecasting record. Each routine makes a fixed, ordered run of AddMetadataColumn calls. Every
 * call forwards the same context: global state, execution options, SQL step, metadata container,
 * schema name, data type name, base URL, moniker and the transactional flag. Only the column name,
 * its type name and its description text vary. The Page and payment routines first register an id
 * column through AddIdMetadataColumn, while the forecasting routine starts directly with plain
 * columns. When isNavigationDataType is set, the Page routine also registers two one-to-one
 * related types whose names are derived from the moniker.
 */
using System;
using System.Linq;
using Draritix.Data.Client;
using Draritix.Data.Providers.OData;
using Draritix.Data.Providers.PluginResults;
using Draritix.Basics;
using Draritix.Data.Query.ExecutionSteps;
using Draritix.Numerics;
using Newtonsoft.Json.Linq;

namespace Draritix.Data.Providers.Facebook
{
  public partial class FacebookProvider : ODataWithOAuthProvider
  {
    /// <summary>
    /// Builds the Page data type in three stages: one id column through AddIdMetadataColumn, then
    /// the property columns, then, only when isNavigationDataType is true, the related cover and
    /// lead-gen accepting-user types. The id call passes the moniker, a description and
    /// isTransactional, with null as its last argument. After the id, the property columns follow
    /// in alphabetical order of their field name, so a new field fits at its alphabetical place.
    /// The caller's isTransactional reaches every column here but not the nested navigation calls,
    /// which receive literal flags.
    /// </summary>
    private void CreateFacebookPageDataTypeMetadata(
      GlobalState gs,
      ExecutionOptions executionOptions,
      SqlExecutionStep sqlExecutionStep,
      DataContainerMetadata mp,
      string schemaName,
      string dataTypeName,
      string baseUrl,
      string moniker,
      bool isTransactional,
      bool isNavigationDataType)
    {
      // https://developers.facebook.com/docs/graph-api/reference/page
      this.AddIdMetadataColumn(
        gs,
        executionOptions,
        sqlExecutionStep,
        mp,
        schemaName,
        dataTypeName,
        baseUrl,
        moniker,
        "Page ID. No access token is required to access this field.",
        isTransactional,
        null);

      // Unlike the id helper, AddMetadataColumn takes the field name and a type name string
      // explicitly. The type name here is "string", followed by a literal true that every
      // AddMetadataColumn call in this file passes unchanged.
      this.AddMetadataColumn(
        gs,
        executionOptions,
        sqlExecutionStep,
        mp,
        schemaName,
        dataTypeName,
        baseUrl,
        "about",
        "string",
        true,
        moniker,
        "Information about the Page.",
        isTransactional);

      // Registered as an ordinary "string" column. Per its description, whether the service
      // returns a value depends on the caller's role on the Page, not on anything this code sets.
      this.AddMetadataColumn(
        gs,
        executionOptions,
        sqlExecutionStep,
        mp,
        schemaName,
        dataTypeName,
        baseUrl,
        "access_token",
        "string",
        true,
        moniker,
        "The Page's access token. Only returned if the User making the request has a role (other than Live Contributor) on the Page. If your business requires two-factor authentication, the User must also be authenticated.",
        isTransactional);

      // A person-only field, still registered for every Page. Nothing here filters columns by Page
      // category, so fields that do not apply to a Page simply come back without data.
      this.AddMetadataColumn(
        gs,
        executionOptions,
        sqlExecutionStep,
        mp,
        schemaName,
        dataTypeName,
        baseUrl,
        "affiliation",
        "string",
        true,
        moniker,
        "Affiliation of this person. Applicable to Pages representing people.",
        isTransactional);

      // Typed "decimal" rather than "int32", which could hold at most 2,147,483,647. The same
      // "decimal" choice is made for global_brand_root_id and recipient.
      this.AddMetadataColumn(
        gs,
        executionOptions,
        sqlExecutionStep,
        mp,
        schemaName,
        dataTypeName,
        baseUrl,
        "app_id",
        "decimal",
        true,
        moniker,
        "App ID for app-owned Pages and app Pages.",
        isTransactional);

      // First of several band-specific text fields (artists_we_like, band_interests, band_members,
      // bio, booking_agent and others). All of them are declared as plain "string" columns.
      this.AddMetadataColumn(
        gs,
        executionOptions,
        sqlExecutionStep,
        mp,
        schemaName,
        dataTypeName,
        baseUrl,
        "artists_we_like",
        "string",
        true,
        moniker,
        "Artists the band likes. Applicable to Bands.",
        isTransactional);

      // The allowed values Casual, Dressy and Unspecified appear only in the description text.
      // This code places no restriction on the values the column may hold.
      this.AddMetadataColumn(
        gs,
        executionOptions,
        sqlExecutionStep,
        mp,
        schemaName,
        dataTypeName,
        baseUrl,
        "attire",
        "string",
        true,
        moniker,
        "Dress code of the business. Applicable to Restaurants or Nightlife. Can be one of Casual, Dressy or Unspecified.",
        isTransactional);

      // Film field stored as free text; the other film fields such as directed_by, genre and
      // starring are handled the same way.
      this.AddMetadataColumn(
        gs,
        executionOptions,
        sqlExecutionStep,
        mp,
        schemaName,
        dataTypeName,
        baseUrl,
        "awards",
        "string",
        true,
        moniker,
        "The awards information of the film. Applicable to Films.",
        isTransactional);

      this.AddMetadataColumn(
        gs,
        executionOptions,
        sqlExecutionStep,
        mp,
        schemaName,
        dataTypeName,
        baseUrl,
        "band_interests",
        "string",
        true,
        moniker,
        "Band interests. Applicable to Bands.",
        isTransactional);

      // Declared as "string" even though the field lists several members. No structured or
      // child-table type is registered for it in this routine.
      this.AddMetadataColumn(
        gs,
        executionOptions,
        sqlExecutionStep,
        mp,
        schemaName,
        dataTypeName,
        baseUrl,
        "band_members",
        "string",
        true,
        moniker,
        "Members of the band. Applicable to Bands.",
        isTransactional);

      this.AddMetadataColumn(
        gs,
        executionOptions,
        sqlExecutionStep,
        mp,
        schemaName,
        dataTypeName,
        baseUrl,
        "bio",
        "string",
        true,
        moniker,
        "Biography of the band. Applicable to Bands.",
        isTransactional);

      // Declared with the "string" type name rather than "datetime". In this routine, only
      // leadgen_tos_acceptance_time uses "datetime".
      this.AddMetadataColumn(
        gs,
        executionOptions,
        sqlExecutionStep,
        mp,
        schemaName,
        dataTypeName,
        baseUrl,
        "birthday",
        "string",
        true,
        moniker,
        "Birthday of this person. Applicable to Pages representing people.",
        isTransactional);

      this.AddMetadataColumn(
        gs,
        executionOptions,
        sqlExecutionStep,
        mp,
        schemaName,
        dataTypeName,
        baseUrl,
        "booking_agent",
        "string",
        true,
        moniker,
        "Booking agent of the band. Applicable to Bands.",
        isTransactional);

      // The year is kept as "string" rather than "int32", so the column carries whatever text the
      // service sends.
      this.AddMetadataColumn(
        gs,
        executionOptions,
        sqlExecutionStep,
        mp,
        schemaName,
        dataTypeName,
        baseUrl,
        "built",
        "string",
        true,
        moniker,
        "Year vehicle was built. Applicable to Vehicles.",
        isTransactional);

      // First "boolean" column in the list. can_post and the has_ and is_ groups that follow use
      // the same type name.
      this.AddMetadataColumn(
        gs,
        executionOptions,
        sqlExecutionStep,
        mp,
        schemaName,
        dataTypeName,
        baseUrl,
        "can_checkin",
        "boolean",
        true,
        moniker,
        "Whether this page has checkin functionality enabled.",
        isTransactional);

      this.AddMetadataColumn(
        gs,
        executionOptions,
        sqlExecutionStep,
        mp,
        schemaName,
        dataTypeName,
        baseUrl,
        "can_post",
        "boolean",
        true,
        moniker,
        "Whether the current session user can post on this Page.",
        isTransactional);

      // Free-text category; example values such as Product/Service appear only in the description.
      this.AddMetadataColumn(
        gs,
        executionOptions,
        sqlExecutionStep,
        mp,
        schemaName,
        dataTypeName,
        baseUrl,
        "category",
        "string",
        true,
        moniker,
        "The Page's category. e.g. Product/Service, Computers/Technology.",
        isTransactional);

      // Counter typed "int32", which holds values up to 2,147,483,647. The other counters
      // (fan_count, followers_count, rating_count, talking_about_count, were_here_count and the
      // unread counts) use the same type name.
      this.AddMetadataColumn(
        gs,
        executionOptions,
        sqlExecutionStep,
        mp,
        schemaName,
        dataTypeName,
        baseUrl,
        "checkins",
        "int32",
        true,
        moniker,
        "Number of checkins at a place represented by a Page.",
        isTransactional);

      this.AddMetadataColumn(
        gs,
        executionOptions,
        sqlExecutionStep,
        mp,
        schemaName,
        dataTypeName,
        baseUrl,
        "company_overview",
        "string",
        true,
        moniker,
        "The company overview. Applicable to Companies.",
        isTransactional);

      // "int32" count that, per its description, only has meaning for Pages inside a Global Pages
      // hierarchy.
      this.AddMetadataColumn(
        gs,
        executionOptions,
        sqlExecutionStep,
        mp,
        schemaName,
        dataTypeName,
        baseUrl,
        "country_page_likes",
        "int32",
        true,
        moniker,
        "If this is a Page in a Global Pages hierarchy, the number of people who are being directed to this Page.",
        isTransactional);

      this.AddMetadataColumn(
        gs,
        executionOptions,
        sqlExecutionStep,
        mp,
        schemaName,
        dataTypeName,
        baseUrl,
        "culinary_team",
        "string",
        true,
        moniker,
        "Culinary team of the business. Applicable to Restaurants or Nightlife.",
        isTransactional);

      // Location is registered as a single "string" column, not split into parts.
      // single_line_address below follows the same flat approach.
      this.AddMetadataColumn(
        gs,
        executionOptions,
        sqlExecutionStep,
        mp,
        schemaName,
        dataTypeName,
        baseUrl,
        "current_location",
        "string",
        true,
        moniker,
        "Current location of the Page.",
        isTransactional);

      this.AddMetadataColumn(
        gs,
        executionOptions,
        sqlExecutionStep,
        mp,
        schemaName,
        dataTypeName,
        baseUrl,
        "description",
        "string",
        true,
        moniker,
        "The description of the Page.",
        isTransactional);

      // A second column for the same description in raw HTML. It is registered as separate text,
      // with no link to the plain description column.
      this.AddMetadataColumn(
        gs,
        executionOptions,
        sqlExecutionStep,
        mp,
        schemaName,
        dataTypeName,
        baseUrl,
        "description_html",
        "string",
        true,
        moniker,
        "The description of the Page in raw HTML.",
        isTransactional);

      this.AddMetadataColumn(
        gs,
        executionOptions,
        sqlExecutionStep,
        mp,
        schemaName,
        dataTypeName,
        baseUrl,
        "directed_by",
        "string",
        true,
        moniker,
        "The director of the film. Applicable to Films.",
        isTransactional);

      this.AddMetadataColumn(
        gs,
        executionOptions,
        sqlExecutionStep,
        mp,
        schemaName,
        dataTypeName,
        baseUrl,
        "display_subtext",
        "string",
        true,
        moniker,
        "Subtext about the Page being viewed.",
        isTransactional);

      // Display text stored as "string", so an estimate such as a response time is not a numeric
      // duration here.
      this.AddMetadataColumn(
        gs,
        executionOptions,
        sqlExecutionStep,
        mp,
        schemaName,
        dataTypeName,
        baseUrl,
        "displayed_message_response_time",
        "string",
        true,
        moniker,
        "Page estimated message response time displayed to user.",
        isTransactional);

      // "int32" count; its description notes that Global Pages report a brand-wide total rather
      // than a per-Page figure.
      this.AddMetadataColumn(
        gs,
        executionOptions,
        sqlExecutionStep,
        mp,
        schemaName,
        dataTypeName,
        baseUrl,
        "fan_count",
        "int32",
        true,
        moniker,
        "The number of users who like the Page. For Global Pages this is the count for all Pages across the brand.",
        isTransactional);

      this.AddMetadataColumn(
        gs,
        executionOptions,
        sqlExecutionStep,
        mp,
        schemaName,
        dataTypeName,
        baseUrl,
        "features",
        "string",
        true,
        moniker,
        "Features of the vehicle. Applicable to Vehicles.",
        isTransactional);

      this.AddMetadataColumn(
        gs,
        executionOptions,
        sqlExecutionStep,
        mp,
        schemaName,
        dataTypeName,
        baseUrl,
        "followers_count",
        "int32",
        true,
        moniker,
        "Number of page followers.",
        isTransactional);

      // The founding date is free text ("string"), not "datetime".
      this.AddMetadataColumn(
        gs,
        executionOptions,
        sqlExecutionStep,
        mp,
        schemaName,
        dataTypeName,
        baseUrl,
        "founded",
        "string",
        true,
        moniker,
        "When the company was founded. Applicable to Pages in the Company category.",
        isTransactional);

      this.AddMetadataColumn(
        gs,
        executionOptions,
        sqlExecutionStep,
        mp,
        schemaName,
        dataTypeName,
        baseUrl,
        "general_info",
        "string",
        true,
        moniker,
        "General information provided by the Page.",
        isTransactional);

      this.AddMetadataColumn(
        gs,
        executionOptions,
        sqlExecutionStep,
        mp,
        schemaName,
        dataTypeName,
        baseUrl,
        "general_manager",
        "string",
        true,
        moniker,
        "General manager of the business. Applicable to Restaurants or Nightlife.",
        isTransactional);

      this.AddMetadataColumn(
        gs,
        executionOptions,
        sqlExecutionStep,
        mp,
        schemaName,
        dataTypeName,
        baseUrl,
        "genre",
        "string",
        true,
        moniker,
        "The genre of the film. Applicable to Films.",
        isTransactional);

      // The description string is just "Name.", the same text used for the name column below.
      this.AddMetadataColumn(
        gs,
        executionOptions,
        sqlExecutionStep,
        mp,
        schemaName,
        dataTypeName,
        baseUrl,
        "global_brand_page_name",
        "string",
        true,
        moniker,
        "Name.",
        isTransactional);

      // Another identifier typed "decimal" rather than "int32".
      this.AddMetadataColumn(
        gs,
        executionOptions,
        sqlExecutionStep,
        mp,
        schemaName,
        dataTypeName,
        baseUrl,
        "global_brand_root_id",
        "decimal",
        true,
        moniker,
        "This brand's global Root ID.",
        isTransactional);

      // Boolean that depends on which application issues the query, per its description, so the
      // same Page can report different values.
      this.AddMetadataColumn(
        gs,
        executionOptions,
        sqlExecutionStep,
        mp,
        schemaName,
        dataTypeName,
        baseUrl,
        "has_added_app",
        "boolean",
        true,
        moniker,
        "Indicates whether this Page has added the app making the query in a Page tab.",
        isTransactional);

      this.AddMetadataColumn(
        gs,
        executionOptions,
        sqlExecutionStep,
        mp,
        schemaName,
        dataTypeName,
        baseUrl,
        "has_transitioned_to_new_page_experience",
        "boolean",
        true,
        moniker,
        "Indicates whether a page has transitioned to new page experience or not.",
        isTransactional);

      this.AddMetadataColumn(
        gs,
        executionOptions,
        sqlExecutionStep,
        mp,
        schemaName,
        dataTypeName,
        baseUrl,
        "has_whatsapp_business_number",
        "boolean",
        true,
        moniker,
        "Indicates whether WhatsApp number connected to this page is a WhatsApp business number.",
        isTransactional);

      // Paired with has_whatsapp_business_number above and whatsapp_number further down; each is
      // registered as an independent column.
      this.AddMetadataColumn(
        gs,
        executionOptions,
        sqlExecutionStep,
        mp,
        schemaName,
        dataTypeName,
        baseUrl,
        "has_whatsapp_number",
        "boolean",
        true,
        moniker,
        "Has whatsapp number.",
        isTransactional);

      this.AddMetadataColumn(
        gs,
        executionOptions,
        sqlExecutionStep,
        mp,
        schemaName,
        dataTypeName,
        baseUrl,
        "hometown",
        "string",
        true,
        moniker,
        "Hometown of the band. Applicable to Bands.",
        isTransactional);

      // Legal text field stored as "string".
      this.AddMetadataColumn(
        gs,
        executionOptions,
        sqlExecutionStep,
        mp,
        schemaName,
        dataTypeName,
        baseUrl,
        "impressum",
        "string",
        true,
        moniker,
        "Legal information about the Page publishers.",
        isTransactional);

      this.AddMetadataColumn(
        gs,
        executionOptions,
        sqlExecutionStep,
        mp,
        schemaName,
        dataTypeName,
        baseUrl,
        "influences",
        "string",
        true,
        moniker,
        "Influences on the band. Applicable to Bands.",
        isTransactional);

      // Status value kept as free text; the set of possible statuses is not encoded anywhere in
      // this code.
      this.AddMetadataColumn(
        gs,
        executionOptions,
        sqlExecutionStep,
        mp,
        schemaName,
        dataTypeName,
        baseUrl,
        "instant_articles_review_status",
        "string",
        true,
        moniker,
        "Indicates the current Instant Articles review status for this page.",
        isTransactional);

      // Start of the is_ boolean block. All of its columns use the "boolean" type name and keep
      // alphabetical order.
      this.AddMetadataColumn(
        gs,
        executionOptions,
        sqlExecutionStep,
        mp,
        schemaName,
        dataTypeName,
        baseUrl,
        "is_always_open",
        "boolean",
        true,
        moniker,
        "Indicates whether this location is always open.",
        isTransactional);

      this.AddMetadataColumn(
        gs,
        executionOptions,
        sqlExecutionStep,
        mp,
        schemaName,
        dataTypeName,
        baseUrl,
        "is_chain",
        "boolean",
        true,
        moniker,
        "Indicates whether location is part of a chain.",
        isTransactional);

      this.AddMetadataColumn(
        gs,
        executionOptions,
        sqlExecutionStep,
        mp,
        schemaName,
        dataTypeName,
        baseUrl,
        "is_community_page",
        "boolean",
        true,
        moniker,
        "Indicates whether the Page is a community Page.",
        isTransactional);

      this.AddMetadataColumn(
        gs,
        executionOptions,
        sqlExecutionStep,
        mp,
        schemaName,
        dataTypeName,
        baseUrl,
        "is_eligible_for_branded_content",
        "boolean",
        true,
        moniker,
        "Indicates whether the page is eligible for the branded content tool.",
        isTransactional);

      // Boolean that describes a narrower case of is_messenger_platform_bot, registered just after
      // it. The two are separate columns with no link enforced here.
      this.AddMetadataColumn(
        gs,
        executionOptions,
        sqlExecutionStep,
        mp,
        schemaName,
        dataTypeName,
        baseUrl,
        "is_messenger_bot_get_started_enabled",
        "boolean",
        true,
        moniker,
        "Indicates whether the page is a Messenger Platform Bot with Get Started button enabled.",
        isTransactional);

      this.AddMetadataColumn(
        gs,
        executionOptions,
        sqlExecutionStep,
        mp,
        schemaName,
        dataTypeName,
        baseUrl,
        "is_messenger_platform_bot",
        "boolean",
        true,
        moniker,
        "Indicates whether the page is a Messenger Platform Bot.",
        isTransactional);

      this.AddMetadataColumn(
        gs,
        executionOptions,
        sqlExecutionStep,
        mp,
        schemaName,
        dataTypeName,
        baseUrl,
        "is_owned",
        "boolean",
        true,
        moniker,
        "Indicates whether page is owned.",
        isTransactional);

      this.AddMetadataColumn(
        gs,
        executionOptions,
        sqlExecutionStep,
        mp,
        schemaName,
        dataTypeName,
        baseUrl,
        "is_permanently_closed",
        "boolean",
        true,
        moniker,
        "Whether the business corresponding to this Page is permanently closed.",
        isTransactional);

      // Boolean; per its description, true means the Page is visible to non-admins.
      this.AddMetadataColumn(
        gs,
        executionOptions,
        sqlExecutionStep,
        mp,
        schemaName,
        dataTypeName,
        baseUrl,
        "is_published",
        "boolean",
        true,
        moniker,
        "Indicates whether the Page is published and visible to non-admins.",
        isTransactional);

      this.AddMetadataColumn(
        gs,
        executionOptions,
        sqlExecutionStep,
        mp,
        schemaName,
        dataTypeName,
        baseUrl,
        "is_unclaimed",
        "boolean",
        true,
        moniker,
        "Indicates whether the Page is unclaimed.",
        isTransactional);

      // Depends on the calling application, like has_added_app.
      this.AddMetadataColumn(
        gs,
        executionOptions,
        sqlExecutionStep,
        mp,
        schemaName,
        dataTypeName,
        baseUrl,
        "is_webhooks_subscribed",
        "boolean",
        true,
        moniker,
        "Indicates whether the application is subscribed for real time updates from this page.",
        isTransactional);

      // The only "datetime" column in the Page routine. It is placed before leadgen_tos_accepted
      // because of alphabetical order, not because of any dependency between the two.
      this.AddMetadataColumn(
        gs,
        executionOptions,
        sqlExecutionStep,
        mp,
        schemaName,
        dataTypeName,
        baseUrl,
        "leadgen_tos_acceptance_time",
        "datetime",
        true,
        moniker,
        "Indicates the time when the TOS for running LeadGen Ads on the page was accepted.",
        isTransactional);

      // Related to the leadgen_tos_accepting_user type added in the navigation block at the end of
      // this method.
      this.AddMetadataColumn(
        gs,
        executionOptions,
        sqlExecutionStep,
        mp,
        schemaName,
        dataTypeName,
        baseUrl,
        "leadgen_tos_accepted",
        "boolean",
        true,
        moniker,
        "Indicates whether a user has accepted the TOS for running LeadGen Ads on the Page.",
        isTransactional);

      // The Page URL is a plain "string" column; no URL type name is used in this file.
      this.AddMetadataColumn(
        gs,
        executionOptions,
        sqlExecutionStep,
        mp,
        schemaName,
        dataTypeName,
        baseUrl,
        "link",
        "string",
        true,
        moniker,
        "The Page's Facebook URL.",
        isTransactional);

      this.AddMetadataColumn(
        gs,
        executionOptions,
        sqlExecutionStep,
        mp,
        schemaName,
        dataTypeName,
        baseUrl,
        "members",
        "string",
        true,
        moniker,
        "Members of this org. Applicable to Pages representing Team Orgs.",
        isTransactional);

      // Identifier kept as "string", unlike app_id and recipient, which are registered as
      // "decimal".
      this.AddMetadataColumn(
        gs,
        executionOptions,
        sqlExecutionStep,
        mp,
        schemaName,
        dataTypeName,
        baseUrl,
        "merchant_id",
        "string",
        true,
        moniker,
        "The instant workflow merchant id associated with the Page.",
        isTransactional);

      this.AddMetadataColumn(
        gs,
        executionOptions,
        sqlExecutionStep,
        mp,
        schemaName,
        dataTypeName,
        baseUrl,
        "merchant_review_status",
        "string",
        true,
        moniker,
        "Review status of the Page against FB commerce policies, this status decides whether the Page can use component flow.",
        isTransactional);

      // Type value kept as text; the description refers to quick replies that the service
      // generates from it.
      this.AddMetadataColumn(
        gs,
        executionOptions,
        sqlExecutionStep,
        mp,
        schemaName,
        dataTypeName,
        baseUrl,
        "messenger_ads_quick_replies_type",
        "string",
        true,
        moniker,
        "Indicates what type this page is and we will generate different sets of quick replies based on it.",
        isTransactional);

      this.AddMetadataColumn(
        gs,
        executionOptions,
        sqlExecutionStep,
        mp,
        schemaName,
        dataTypeName,
        baseUrl,
        "mission",
        "string",
        true,
        moniker,
        "The company mission. Applicable to Companies.",
        isTransactional);

      this.AddMetadataColumn(
        gs,
        executionOptions,
        sqlExecutionStep,
        mp,
        schemaName,
        dataTypeName,
        baseUrl,
        "mpg",
        "string",
        true,
        moniker,
        "MPG of the vehicle. Applicable to Vehicles.",
        isTransactional);

      // Plain name column; name_with_location_descriptor, registered next, carries the admin-only
      // extended form.
      this.AddMetadataColumn(
        gs,
        executionOptions,
        sqlExecutionStep,
        mp,
        schemaName,
        dataTypeName,
        baseUrl,
        "name",
        "string",
        true,
        moniker,
        "Name.",
        isTransactional);

      // Per its description, non-admin callers receive the same value as name, so the two columns
      // can match row for row.
      this.AddMetadataColumn(
        gs,
        executionOptions,
        sqlExecutionStep,
        mp,
        schemaName,
        dataTypeName,
        baseUrl,
        "name_with_location_descriptor",
        "string",
        true,
        moniker,
        "The name of the Page with its location and/or global brand descriptor. Only visible to a page admin. Non-page admins will get the same value as name.",
        isTransactional);

      this.AddMetadataColumn(
        gs,
        executionOptions,
        sqlExecutionStep,
        mp,
        schemaName,
        dataTypeName,
        baseUrl,
        "network",
        "string",
        true,
        moniker,
        "The TV network for the TV show. Applicable to TV Shows.",
        isTransactional);

      // Admin-only "int32" count; per its description, other callers do not receive it.
      this.AddMetadataColumn(
        gs,
        executionOptions,
        sqlExecutionStep,
        mp,
        schemaName,
        dataTypeName,
        baseUrl,
        "new_like_count",
        "int32",
        true,
        moniker,
        "The number of people who have liked the Page, since the last login. Only visible to a page admin.",
        isTransactional);

      this.AddMetadataColumn(
        gs,
        executionOptions,
        sqlExecutionStep,
        mp,
        schemaName,
        dataTypeName,
        baseUrl,
        "offer_eligible",
        "boolean",
        true,
        moniker,
        "Offer eligibility status. Only visible to a page admin.",
        isTransactional);

      // The only "double" column in this file. The description gives a 1 to 5 scale but, because
      // this code sets no range, any returned number passes through.
      this.AddMetadataColumn(
        gs,
        executionOptions,
        sqlExecutionStep,
        mp,
        schemaName,
        dataTypeName,
        baseUrl,
        "overall_star_rating",
        "double",
        true,
        moniker,
        "Overall page rating based on rating survey from users on a scale of 1-5. This value is normalized and is not guaranteed to be a strict average of user ratings. If there are 0 or a small number of ratings, this field will not be returned.",
        isTransactional);

      // A second token column alongside access_token, also typed "string".
      this.AddMetadataColumn(
        gs,
        executionOptions,
        sqlExecutionStep,
        mp,
        schemaName,
        dataTypeName,
        baseUrl,
        "page_token",
        "string",
        true,
        moniker,
        "Page token.",
        isTransactional);

      this.AddMetadataColumn(
        gs,
        executionOptions,
        sqlExecutionStep,
        mp,
        schemaName,
        dataTypeName,
        baseUrl,
        "personal_info",
        "string",
        true,
        moniker,
        "Personal information. Applicable to Pages representing People.",
        isTransactional);

      this.AddMetadataColumn(
        gs,
        executionOptions,
        sqlExecutionStep,
        mp,
        schemaName,
        dataTypeName,
        baseUrl,
        "personal_interests",
        "string",
        true,
        moniker,
        "Personal interests. Applicable to Pages representing People.",
        isTransactional);

      // Industry-specific text field; like the band, film and vehicle fields, it is added for
      // every Page.
      this.AddMetadataColumn(
        gs,
        executionOptions,
        sqlExecutionStep,
        mp,
        schemaName,
        dataTypeName,
        baseUrl,
        "pharma_safety_info",
        "string",
        true,
        moniker,
        "Pharmacy safety information. Applicable to Pharmaceutical companies.",
        isTransactional);

      this.AddMetadataColumn(
        gs,
        executionOptions,
        sqlExecutionStep,
        mp,
        schemaName,
        dataTypeName,
        baseUrl,
        "phone",
        "string",
        true,
        moniker,
        "Phone number provided by a Page.",
        isTransactional);

      this.AddMetadataColumn(
        gs,
        executionOptions,
        sqlExecutionStep,
        mp,
        schemaName,
        dataTypeName,
        baseUrl,
        "place_type",
        "string",
        true,
        moniker,
        "For places, the category of the place.",
        isTransactional);

      this.AddMetadataColumn(
        gs,
        executionOptions,
        sqlExecutionStep,
        mp,
        schemaName,
        dataTypeName,
        baseUrl,
        "plot_outline",
        "string",
        true,
        moniker,
        "The plot outline of the film. Applicable to Films.",
        isTransactional);

      this.AddMetadataColumn(
        gs,
        executionOptions,
        sqlExecutionStep,
        mp,
        schemaName,
        dataTypeName,
        baseUrl,
        "press_contact",
        "string",
        true,
        moniker,
        "Press contact information of the band. Applicable to Bands.",
        isTransactional);

      // Price tiers from $ to $$$$ are text values, which is why the column type is "string".
      this.AddMetadataColumn(
        gs,
        executionOptions,
        sqlExecutionStep,
        mp,
        schemaName,
        dataTypeName,
        baseUrl,
        "price_range",
        "string",
        true,
        moniker,
        "Price range of the business. Applicable to Restaurants or Nightlife. Can be one of $, $$, $$$, $$$$ or Unspecified.",
        isTransactional);

      this.AddMetadataColumn(
        gs,
        executionOptions,
        sqlExecutionStep,
        mp,
        schemaName,
        dataTypeName,
        baseUrl,
        "privacy_info_url",
        "string",
        true,
        moniker,
        "Privacy URL in page info section.",
        isTransactional);

      this.AddMetadataColumn(
        gs,
        executionOptions,
        sqlExecutionStep,
        mp,
        schemaName,
        dataTypeName,
        baseUrl,
        "produced_by",
        "string",
        true,
        moniker,
        "The producer of the film. Applicable to Films.",
        isTransactional);

      this.AddMetadataColumn(
        gs,
        executionOptions,
        sqlExecutionStep,
        mp,
        schemaName,
        dataTypeName,
        baseUrl,
        "products",
        "string",
        true,
        moniker,
        "The products of this company. Applicable to Companies.",
        isTransactional);

      // Paired with promotion_ineligible_reason, registered next. Both are independent columns,
      // and nothing here links the reason to a false eligibility flag.
      this.AddMetadataColumn(
        gs,
        executionOptions,
        sqlExecutionStep,
        mp,
        schemaName,
        dataTypeName,
        baseUrl,
        "promotion_eligible",
        "boolean",
        true,
        moniker,
        "Boosted posts eligibility status. Only visible to a page admin.",
        isTransactional);

      this.AddMetadataColumn(
        gs,
        executionOptions,
        sqlExecutionStep,
        mp,
        schemaName,
        dataTypeName,
        baseUrl,
        "promotion_ineligible_reason",
        "string",
        true,
        moniker,
        "Reason for which boosted posts are not eligible. Only visible to a page admin.",
        isTransactional);

      this.AddMetadataColumn(
        gs,
        executionOptions,
        sqlExecutionStep,
        mp,
        schemaName,
        dataTypeName,
        baseUrl,
        "public_transit",
        "string",
        true,
        moniker,
        "Public transit to the business. Applicable to Restaurants or Nightlife.",
        isTransactional);

      // "int32" count; per its description, it covers only publicly accessible ratings.
      this.AddMetadataColumn(
        gs,
        executionOptions,
        sqlExecutionStep,
        mp,
        schemaName,
        dataTypeName,
        baseUrl,
        "rating_count",
        "int32",
        true,
        moniker,
        "Number of ratings for the page (limited to ratings that are publicly accessible).",
        isTransactional);

      // Scoped id typed "decimal", the same choice as app_id and global_brand_root_id.
      this.AddMetadataColumn(
        gs,
        executionOptions,
        sqlExecutionStep,
        mp,
        schemaName,
        dataTypeName,
        baseUrl,
        "recipient",
        "decimal",
        true,
        moniker,
        "Messenger page scope id associated with page and a user using account_linking_token.",
        isTransactional);

      this.AddMetadataColumn(
        gs,
        executionOptions,
        sqlExecutionStep,
        mp,
        schemaName,
        dataTypeName,
        baseUrl,
        "record_label",
        "string",
        true,
        moniker,
        "Record label of the band. Applicable to Bands.",
        isTransactional);

      // Release date stored as "string", consistent with birthday and founded.
      this.AddMetadataColumn(
        gs,
        executionOptions,
        sqlExecutionStep,
        mp,
        schemaName,
        dataTypeName,
        baseUrl,
        "release_date",
        "string",
        true,
        moniker,
        "The film's release date. Applicable to Films.",
        isTransactional);

      this.AddMetadataColumn(
        gs,
        executionOptions,
        sqlExecutionStep,
        mp,
        schemaName,
        dataTypeName,
        baseUrl,
        "schedule",
        "string",
        true,
        moniker,
        "The air schedule of the TV show. Applicable to TV Shows.",
        isTransactional);

      this.AddMetadataColumn(
        gs,
        executionOptions,
        sqlExecutionStep,
        mp,
        schemaName,
        dataTypeName,
        baseUrl,
        "screenplay_by",
        "string",
        true,
        moniker,
        "The screenwriter of the film. Applicable to Films.",
        isTransactional);

      // TV-show field; schedule, network and written_by complete the TV group, all as "string".
      this.AddMetadataColumn(
        gs,
        executionOptions,
        sqlExecutionStep,
        mp,
        schemaName,
        dataTypeName,
        baseUrl,
        "season",
        "string",
        true,
        moniker,
        "The season information of the TV Show. Applicable to TV Shows.",
        isTransactional);

      this.AddMetadataColumn(
        gs,
        executionOptions,
        sqlExecutionStep,
        mp,
        schemaName,
        dataTypeName,
        baseUrl,
        "single_line_address",
        "string",
        true,
        moniker,
        "The page address, if any, in a simple single line format.",
        isTransactional);

      this.AddMetadataColumn(
        gs,
        executionOptions,
        sqlExecutionStep,
        mp,
        schemaName,
        dataTypeName,
        baseUrl,
        "starring",
        "string",
        true,
        moniker,
        "The cast of the film. Applicable to Films.",
        isTransactional);

      // store_code is "string" while store_number, two columns below, is "int32". A numeric store
      // code would therefore still be treated as text.
      this.AddMetadataColumn(
        gs,
        executionOptions,
        sqlExecutionStep,
        mp,
        schemaName,
        dataTypeName,
        baseUrl,
        "store_code",
        "string",
        true,
        moniker,
        "Unique store code for this location Page.",
        isTransactional);

      this.AddMetadataColumn(
        gs,
        executionOptions,
        sqlExecutionStep,
        mp,
        schemaName,
        dataTypeName,
        baseUrl,
        "store_location_descriptor",
        "string",
        true,
        moniker,
        "Location Page's store location descriptor.",
        isTransactional);

      // Store number typed "int32", so values above 2,147,483,647 do not fit this type.
      this.AddMetadataColumn(
        gs,
        executionOptions,
        sqlExecutionStep,
        mp,
        schemaName,
        dataTypeName,
        baseUrl,
        "store_number",
        "int32",
        true,
        moniker,
        "Unique store number for this location Page.",
        isTransactional);

      this.AddMetadataColumn(
        gs,
        executionOptions,
        sqlExecutionStep,
        mp,
        schemaName,
        dataTypeName,
        baseUrl,
        "studio",
        "string",
        true,
        moniker,
        "The studio for the film production. Applicable to Films.",
        isTransactional);

      // Boolean capability flag, one of two supports_ columns.
      this.AddMetadataColumn(
        gs,
        executionOptions,
        sqlExecutionStep,
        mp,
        schemaName,
        dataTypeName,
        baseUrl,
        "supports_donate_button_in_live_video",
        "boolean",
        true,
        moniker,
        "Whether the user can add a Donate Button to their Live Videos.",
        isTransactional);

      this.AddMetadataColumn(
        gs,
        executionOptions,
        sqlExecutionStep,
        mp,
        schemaName,
        dataTypeName,
        baseUrl,
        "supports_instant_articles",
        "boolean",
        true,
        moniker,
        "Indicates whether this Page supports Instant Articles.",
        isTransactional);

      this.AddMetadataColumn(
        gs,
        executionOptions,
        sqlExecutionStep,
        mp,
        schemaName,
        dataTypeName,
        baseUrl,
        "talking_about_count",
        "int32",
        true,
        moniker,
        "The number of people talking about this Page.",
        isTransactional);

      // Operating status kept as free text.
      this.AddMetadataColumn(
        gs,
        executionOptions,
        sqlExecutionStep,
        mp,
        schemaName,
        dataTypeName,
        baseUrl,
        "temporary_status",
        "string",
        true,
        moniker,
        "Indicates how the business corresponding to this Page is operating differently than usual.",
        isTransactional);

      // First of three admin-only counters (unread messages, unread notifications, unseen
      // messages), each typed "int32".
      this.AddMetadataColumn(
        gs,
        executionOptions,
        sqlExecutionStep,
        mp,
        schemaName,
        dataTypeName,
        baseUrl,
        "unread_message_count",
        "int32",
        true,
        moniker,
        "Unread message count for the Page. Only visible to a page admin.",
        isTransactional);

      this.AddMetadataColumn(
        gs,
        executionOptions,
        sqlExecutionStep,
        mp,
        schemaName,
        dataTypeName,
        baseUrl,
        "unread_notif_count",
        "int32",
        true,
        moniker,
        "Number of unread notifications. Only visible to a page admin.",
        isTransactional);

      this.AddMetadataColumn(
        gs,
        executionOptions,
        sqlExecutionStep,
        mp,
        schemaName,
        dataTypeName,
        baseUrl,
        "unseen_message_count",
        "int32",
        true,
        moniker,
        "Unseen message count for the Page. Only visible to a page admin.",
        isTransactional);

      // Alias column. Per its example, a Page at facebook.com/platform has the username
      // 'platform'.
      this.AddMetadataColumn(
        gs,
        executionOptions,
        sqlExecutionStep,
        mp,
        schemaName,
        dataTypeName,
        baseUrl,
        "username",
        "string",
        true,
        moniker,
        "The alias of the Page. For example, for www.facebook.com/platform the username is 'platform'.",
        isTransactional);

      // Verification state (for example blue, gray or not verified) is stored as text, not as a
      // boolean.
      this.AddMetadataColumn(
        gs,
        executionOptions,
        sqlExecutionStep,
        mp,
        schemaName,
        dataTypeName,
        baseUrl,
        "verification_status",
        "string",
        true,
        moniker,
        "Showing whether this Page is verified and in what color e.g. blue verified, gray verified or not verified.",
        isTransactional);

      this.AddMetadataColumn(
        gs,
        executionOptions,
        sqlExecutionStep,
        mp,
        schemaName,
        dataTypeName,
        baseUrl,
        "website",
        "string",
        true,
        moniker,
        "The URL of the Page's website.",
        isTransactional);

      // "int32" visit count. Per its description, a Page setting can disable the value, so an
      // empty result can come from Page settings rather than from this code.
      this.AddMetadataColumn(
        gs,
        executionOptions,
        sqlExecutionStep,
        mp,
        schemaName,
        dataTypeName,
        baseUrl,
        "were_here_count",
        "int32",
        true,
        moniker,
        "The number of visits to this Page's location. If the Page setting Show map, check-ins and star ratings on the Page (under Page Settings > Page Info > Address) is disabled, then this value will also be disabled.",
        isTransactional);

      this.AddMetadataColumn(
        gs,
        executionOptions,
        sqlExecutionStep,
        mp,
        schemaName,
        dataTypeName,
        baseUrl,
        "whatsapp_number",
        "string",
        true,
        moniker,
        "Whatsapp number.",
        isTransactional);

      // Last property column of the Page type; the optional navigation types follow.
      this.AddMetadataColumn(
        gs,
        executionOptions,
        sqlExecutionStep,
        mp,
        schemaName,
        dataTypeName,
        baseUrl,
        "written_by",
        "string",
        true,
        moniker,
        "The writer of the TV show. Applicable to TV Shows.",
        isTransactional);

      // Each related type gets its own data type name from BuildOneToOneDataTypeName, built from
      // this moniker plus a field name, so "cover" and "leadgen_tos_accepting_user" become
      // separate one-to-one types. The cover type goes through the generic OData navigation helper
      // with literal true and false.
      if (isNavigationDataType)
      {
        // Add unfolding if required.
        this.CreateODataDataTypeMetadataForNavigationProperty(gs, executionOptions, sqlExecutionStep, mp, schemaName, dataTypeName, baseUrl, this.BuildOneToOneDataTypeName(moniker, "cover"), true, false);
        // The accepting user is registered through the user-type routine rather than the generic
        // helper, so its columns come from that routine. It receives literal true, false, true
        // instead of this method's isTransactional and isNavigationDataType.
        this.CreateFacebookUserDataTypeMetadata(
          gs,
          executionOptions,
          sqlExecutionStep,
          mp,
          schemaName,
          dataTypeName,
          baseUrl,
          this.BuildOneToOneDataTypeName(moniker, "leadgen_tos_accepting_user"),
          true,
          false,
          true);
      }
    }

    /// <summary>
    /// Builds the payment-method data type: one id column, then coupon fields. Unlike the Page
    /// routine, these columns are not in alphabetical order; coupon comes first and the integer
    /// type code comes last. The caller's isTransactional is forwarded to every column, and no
    /// related types are registered.
    /// </summary>
    private void CreateFacebookObjectPageDataTypeMetadata(
      GlobalState gs,
      ExecutionOptions executionOptions,
      SqlExecutionStep sqlExecutionStep,
      DataContainerMetadata mp,
      string schemaName,
      string dataTypeName,
      string baseUrl,
      string moniker,
      bool isTransactional,
      bool isNavigationDataType)
    {
      // https://developers.facebook.com/docs/graph-api/reference/object/payment_subscription/amount/#subfields
      this.AddIdMetadataColumn(
        gs,
        executionOptions,
        sqlExecutionStep,
        mp,
        schemaName,
        dataTypeName,
        baseUrl,
        moniker,
        "ID of the payment method.",
        isTransactional,
        null);

      // Coupon details are a single "string" column. The coupon's parts are also registered as
      // separate flat columns below rather than as a nested type.
      this.AddMetadataColumn(
        gs,
        executionOptions,
        sqlExecutionStep,
        mp,
        schemaName,
        dataTypeName,
        baseUrl,
        "coupon",
        "string",
        true,
        moniker,
        "Details of the Facebook Ads Coupon from the payment method.",
        isTransactional);

      // Coupon amount as "decimal"; its textual form is kept separately in display_amount.
      this.AddMetadataColumn(
        gs,
        executionOptions,
        sqlExecutionStep,
        mp,
        schemaName,
        dataTypeName,
        baseUrl,
        "amount",
        "decimal",
        true,
        moniker,
        "Amount of Facebook Ads Coupon.",
        isTransactional);

      // Currency code as "string", registered separately from amount, so a consumer must read both
      // columns to interpret a value.
      this.AddMetadataColumn(
        gs,
        executionOptions,
        sqlExecutionStep,
        mp,
        schemaName,
        dataTypeName,
        baseUrl,
        "currency",
        "string",
        true,
        moniker,
        "Currency of the Facebook Ads Coupon.",
        isTransactional);

      // Formatted amount text. It is independent of the decimal amount column, and nothing here
      // keeps the two consistent.
      this.AddMetadataColumn(
        gs,
        executionOptions,
        sqlExecutionStep,
        mp,
        schemaName,
        dataTypeName,
        baseUrl,
        "display_amount",
        "string",
        true,
        moniker,
        "How the amount of Facebook Ads Coupon is displayed.",
        isTransactional);

      // Expiry registered as "datetime", the only date column in this routine.
      this.AddMetadataColumn(
        gs,
        executionOptions,
        sqlExecutionStep,
        mp,
        schemaName,
        dataTypeName,
        baseUrl,
        "expiration",
        "datetime",
        true,
        moniker,
        "When the coupon will expire.",
        isTransactional);

      // Integer code column whose meanings, 0 through 20, appear only in the description. This
      // code adds no translation of the number; for example, a value of 6 is not turned into the
      // word Invoice anywhere here.
      this.AddMetadataColumn(
        gs,
        executionOptions,
        sqlExecutionStep,
        mp,
        schemaName,
        dataTypeName,
        baseUrl,
        "type",
        "int32",
        true,
        moniker,
        "Type of the funding source: 0 = Unset, 1 = Credit carrd, 2 = Facebook wallet, 3 = Facebook paid credit, 4 = Facebook extended credit, 5 = Order, 6 = Invoice, 7 = Facebook token, 8 = External funding, 9 = Fee, 10 = FX, 11 = Discount, 12 = PayPal token, 13 = PayPal billing agreement, 14 = FS null, 15 = External deposit, 16 = Tax, 17 = Direct debit, 18 = Dummy, 19 = Altpay, 20 = Stored balance.",
        isTransactional);
    }

    /// <summary>
    /// Builds the reach-and-frequency forecasting data type from five plain columns. It has no id
    /// column, so rows of this type carry no identifier registered here. Every column is declared
    /// "string", including the ones the descriptions call arrays or per-country objects.
    /// </summary>
    private void CreateAdReachFrequencyPredictionForecastingDataTypeMetadata(
      GlobalState gs,
      ExecutionOptions executionOptions,
      SqlExecutionStep sqlExecutionStep,
      DataContainerMetadata mp,
      string schemaName,
      string dataTypeName,
      string baseUrl,
      string moniker,
      bool isTransactional,
      bool isNavigationDataType)
    {
      // Declared "string" although its description calls the field an array; no collection type is
      // registered for it.
      this.AddMetadataColumn(
        gs,
        executionOptions,
        sqlExecutionStep,
        mp,
        schemaName,
        dataTypeName,
        baseUrl,
        "countries",
        "string",
        true,
        moniker,
        "Array of Supported countries for reach and frequency.",
        isTransactional);

      // Per-country object registered as one "string" column. The per-country structure is not
      // broken into separate columns here.
      this.AddMetadataColumn(
        gs,
        executionOptions,
        sqlExecutionStep,
        mp,
        schemaName,
        dataTypeName,
        baseUrl,
        "min_campaign_duration",
        "string",
        true,
        moniker,
        "Object of Minimum campaign duration in days, per supported country.",
        isTransactional);

      // Counterpart of min_campaign_duration and declared the same way, as one "string" column per
      // row.
      this.AddMetadataColumn(
        gs,
        executionOptions,
        sqlExecutionStep,
        mp,
        schemaName,
        dataTypeName,
        baseUrl,
        "max_campaign_duration",
        "string",
        true,
        moniker,
        "Object of Maximum campaign duration in days, per supported country.",
        isTransactional);

      // Another per-country object flattened into a single "string" column.
      this.AddMetadataColumn(
        gs,
        executionOptions,
        sqlExecutionStep,
        mp,
        schemaName,
        dataTypeName,
        baseUrl,
        "max_days_to_finish",
        "string",
        true,
        moniker,
        "Object of Days in advance campaign can finish at time prediction made, per supported country.",
        isTransactional);

      // Last column of the forecasting type; like the others, it holds a per-country object as
      // "string".
      this.AddMetadataColumn(
        gs,
        executionOptions,
        sqlExecutionStep,
        mp,
        schemaName,
        dataTypeName,
        baseUrl,
        "min_reach_limits",
        "string",
        true,
        moniker,
        "Object of Minimum reach in number of people, per supported country.",
        isTransactional);
    }
  }
}
