/*
 * Registers column metadata for three Facebook object shapes: Pages, payment methods and
 * reach-and-frequency settings. It does so by handing a shared context of step, metadata,
 * connection, schema, fragment and container to AddIdColumn, AddColumn and related helpers of the
 * FacebookProvider partial class. Each method forwards that context unchanged on every call, so
 * only the column name, type string and description vary from one call to the next. The Page
 * method also adds nested cover fields and a reference column, but only when isNullable is true.
 * None of the three methods returns a value; their effect comes entirely from what the called
 * helpers do with the arguments.
 */
using Draritix.Basics;
using Draritix.Data.Providers.OData;

namespace Draritix.Data.Providers.Facebook;

/// <summary>
/// Query in tables and views in Facebook.
/// </summary>
public partial class FacebookProvider
  : JsonProviderFromHttpWithOAuthBase
{
  /// <summary>
  /// Declares the Page columns with one helper call per field. Every context argument is passed
  /// through unchanged, so only containerWithScheme and the per-field name, type string and
  /// description matter for reading a call. isUpdatable is forwarded to every flat column, so a
  /// single flag covers all Page columns at once. isNullable is not passed to the flat columns; it
  /// only gates the two nested additions at the end.
  /// </summary>
  private void AddPageFields(GlobalState globalState, ExecutionOptions options, SqlExecutionStep sqlExecutionStep, DataContainerMetadata meta, string connectionString, string schemaName, string defaultFragment, string containerWithScheme, bool isUpdatable, bool isNullable)
  {
    // The id column is added first and through AddIdColumn. Unlike AddColumn, it takes no column
    // name or type string here: after the context it receives the container, a description,
    // isUpdatable and a trailing null.
    AddIdColumn(globalState, options, sqlExecutionStep, meta, connectionString, schemaName, defaultFragment, containerWithScheme, "Page ID. No access token is required to access this field.", isUpdatable, null);
    // Every AddColumn call from here on has the same shape: the context arguments, then the field
    // name, a type string, a literal true, containerWithScheme, the description, isUpdatable and
    // two nulls. A new field is added by copying this shape and changing only the name, type and
    // description.
    AddColumn(globalState, options, sqlExecutionStep, meta, connectionString, schemaName, defaultFragment, "about", "string", true, containerWithScheme, "Information about the Page.", isUpdatable, null, null);
    // The role and two-factor conditions in this description are text only. The call declares
    // access_token exactly like any other string column, so nothing in this method checks who is
    // asking.
    AddColumn(globalState, options, sqlExecutionStep, meta, connectionString, schemaName, defaultFragment, "access_token", "string", true, containerWithScheme, "The Page's access token. Only returned if the User making the request has a role (other than Live Contributor) on the Page. If your business requires two-factor authentication, the User must also be authenticated.", isUpdatable, null, null);
    // affiliation applies only to Pages that represent people, but the call is made for every Page
    // container; the code has no category test.
    AddColumn(globalState, options, sqlExecutionStep, meta, connectionString, schemaName, defaultFragment, "affiliation", "string", true, containerWithScheme, "Affiliation of this person. Applicable to Pages representing people.", isUpdatable, null, null);
    // app_id uses the type string "decimal", as do global_brand_root_id and recipient further
    // down. Counts such as checkins and fan_count use "int32", and that type string is the only
    // place the distinction is made.
    AddColumn(globalState, options, sqlExecutionStep, meta, connectionString, schemaName, defaultFragment, "app_id", "decimal", true, containerWithScheme, "App ID for app-owned Pages and app Pages.", isUpdatable, null, null);
    AddColumn(globalState, options, sqlExecutionStep, meta, connectionString, schemaName, defaultFragment, "artists_we_like", "string", true, containerWithScheme, "Artists the band likes. Applicable to Bands.", isUpdatable, null, null);
    // The three allowed attire values appear only in the description. The column is a plain
    // "string" and no value list is passed, so other text is not rejected here.
    AddColumn(globalState, options, sqlExecutionStep, meta, connectionString, schemaName, defaultFragment, "attire", "string", true, containerWithScheme, "Dress code of the business. Applicable to Restaurants or Nightlife. Can be one of Casual, Dressy or Unspecified.", isUpdatable, null, null);
    AddColumn(globalState, options, sqlExecutionStep, meta, connectionString, schemaName, defaultFragment, "awards", "string", true, containerWithScheme, "The awards information of the film. Applicable to Films.", isUpdatable, null, null);
    AddColumn(globalState, options, sqlExecutionStep, meta, connectionString, schemaName, defaultFragment, "band_interests", "string", true, containerWithScheme, "Band interests. Applicable to Bands.", isUpdatable, null, null);
    AddColumn(globalState, options, sqlExecutionStep, meta, connectionString, schemaName, defaultFragment, "band_members", "string", true, containerWithScheme, "Members of the band. Applicable to Bands.", isUpdatable, null, null);
    AddColumn(globalState, options, sqlExecutionStep, meta, connectionString, schemaName, defaultFragment, "bio", "string", true, containerWithScheme, "Biography of the band. Applicable to Bands.", isUpdatable, null, null);
    // birthday is declared "string", not "datetime", so a birth date is carried as text rather
    // than as a date value.
    AddColumn(globalState, options, sqlExecutionStep, meta, connectionString, schemaName, defaultFragment, "birthday", "string", true, containerWithScheme, "Birthday of this person. Applicable to Pages representing people.", isUpdatable, null, null);
    AddColumn(globalState, options, sqlExecutionStep, meta, connectionString, schemaName, defaultFragment, "booking_agent", "string", true, containerWithScheme, "Booking agent of the band. Applicable to Bands.", isUpdatable, null, null);
    // built is a "string" even though the description speaks of a year, so a value such as 1998 is
    // declared as text, not a number.
    AddColumn(globalState, options, sqlExecutionStep, meta, connectionString, schemaName, defaultFragment, "built", "string", true, containerWithScheme, "Year vehicle was built. Applicable to Vehicles.", isUpdatable, null, null);
    // can_checkin is the first "boolean" column. The same type string is used for every can_, has_
    // and is_ field in this method.
    AddColumn(globalState, options, sqlExecutionStep, meta, connectionString, schemaName, defaultFragment, "can_checkin", "boolean", true, containerWithScheme, "Whether this page has checkin functionality enabled.", isUpdatable, null, null);
    // can_post depends on the session user according to its description, yet it is declared with
    // the same arguments as the fixed Page attributes around it.
    AddColumn(globalState, options, sqlExecutionStep, meta, connectionString, schemaName, defaultFragment, "can_post", "boolean", true, containerWithScheme, "Whether the current session user can post on this Page.", isUpdatable, null, null);
    AddColumn(globalState, options, sqlExecutionStep, meta, connectionString, schemaName, defaultFragment, "category", "string", true, containerWithScheme, "The Page's category. e.g. Product/Service, Computers/Technology.", isUpdatable, null, null);
    // checkins is declared "int32", whose largest value is 2,147,483,647. The other count fields
    // below share this type string and therefore the same range.
    AddColumn(globalState, options, sqlExecutionStep, meta, connectionString, schemaName, defaultFragment, "checkins", "int32", true, containerWithScheme, "Number of checkins at a place represented by a Page.", isUpdatable, null, null);
    AddColumn(globalState, options, sqlExecutionStep, meta, connectionString, schemaName, defaultFragment, "company_overview", "string", true, containerWithScheme, "The company overview. Applicable to Companies.", isUpdatable, null, null);
    AddColumn(globalState, options, sqlExecutionStep, meta, connectionString, schemaName, defaultFragment, "country_page_likes", "int32", true, containerWithScheme, "If this is a Page in a Global Pages hierarchy, the number of people who are being directed to this Page.", isUpdatable, null, null);
    AddColumn(globalState, options, sqlExecutionStep, meta, connectionString, schemaName, defaultFragment, "culinary_team", "string", true, containerWithScheme, "Culinary team of the business. Applicable to Restaurants or Nightlife.", isUpdatable, null, null);
    // current_location is one string column; no nested location fields are added for it, unlike
    // cover at the end of the method.
    AddColumn(globalState, options, sqlExecutionStep, meta, connectionString, schemaName, defaultFragment, "current_location", "string", true, containerWithScheme, "Current location of the Page.", isUpdatable, null, null);
    AddColumn(globalState, options, sqlExecutionStep, meta, connectionString, schemaName, defaultFragment, "description", "string", true, containerWithScheme, "The description of the Page.", isUpdatable, null, null);
    // description_html is a separate string column beside description, and nothing here links the
    // two.
    AddColumn(globalState, options, sqlExecutionStep, meta, connectionString, schemaName, defaultFragment, "description_html", "string", true, containerWithScheme, "The description of the Page in raw HTML.", isUpdatable, null, null);
    AddColumn(globalState, options, sqlExecutionStep, meta, connectionString, schemaName, defaultFragment, "directed_by", "string", true, containerWithScheme, "The director of the film. Applicable to Films.", isUpdatable, null, null);
    AddColumn(globalState, options, sqlExecutionStep, meta, connectionString, schemaName, defaultFragment, "display_subtext", "string", true, containerWithScheme, "Subtext about the Page being viewed.", isUpdatable, null, null);
    AddColumn(globalState, options, sqlExecutionStep, meta, connectionString, schemaName, defaultFragment, "displayed_message_response_time", "string", true, containerWithScheme, "Page estimated message response time displayed to user.", isUpdatable, null, null);
    // fan_count, like followers_count below, is an "int32" count. Whether a Global Page total or a
    // single Page figure comes back, it is declared the same way.
    AddColumn(globalState, options, sqlExecutionStep, meta, connectionString, schemaName, defaultFragment, "fan_count", "int32", true, containerWithScheme, "The number of users who like the Page. For Global Pages this is the count for all Pages across the brand.", isUpdatable, null, null);
    AddColumn(globalState, options, sqlExecutionStep, meta, connectionString, schemaName, defaultFragment, "features", "string", true, containerWithScheme, "Features of the vehicle. Applicable to Vehicles.", isUpdatable, null, null);
    // followers_count sits after features because the flat columns follow the id column in
    // alphabetical order of their names; keeping that order makes a new field easy to place.
    AddColumn(globalState, options, sqlExecutionStep, meta, connectionString, schemaName, defaultFragment, "followers_count", "int32", true, containerWithScheme, "Number of page followers.", isUpdatable, null, null);
    AddColumn(globalState, options, sqlExecutionStep, meta, connectionString, schemaName, defaultFragment, "founded", "string", true, containerWithScheme, "When the company was founded. Applicable to Pages in the Company category.", isUpdatable, null, null);
    AddColumn(globalState, options, sqlExecutionStep, meta, connectionString, schemaName, defaultFragment, "general_info", "string", true, containerWithScheme, "General information provided by the Page.", isUpdatable, null, null);
    AddColumn(globalState, options, sqlExecutionStep, meta, connectionString, schemaName, defaultFragment, "general_manager", "string", true, containerWithScheme, "General manager of the business. Applicable to Restaurants or Nightlife.", isUpdatable, null, null);
    AddColumn(globalState, options, sqlExecutionStep, meta, connectionString, schemaName, defaultFragment, "genre", "string", true, containerWithScheme, "The genre of the film. Applicable to Films.", isUpdatable, null, null);
    // global_brand_page_name has the same short description, "Name.", as name further down. The
    // two columns are told apart only by their names.
    AddColumn(globalState, options, sqlExecutionStep, meta, connectionString, schemaName, defaultFragment, "global_brand_page_name", "string", true, containerWithScheme, "Name.", isUpdatable, null, null);
    AddColumn(globalState, options, sqlExecutionStep, meta, connectionString, schemaName, defaultFragment, "global_brand_root_id", "decimal", true, containerWithScheme, "This brand's global Root ID.", isUpdatable, null, null);
    AddColumn(globalState, options, sqlExecutionStep, meta, connectionString, schemaName, defaultFragment, "has_added_app", "boolean", true, containerWithScheme, "Indicates whether this Page has added the app making the query in a Page tab.", isUpdatable, null, null);
    // has_transitioned_to_new_page_experience is another "boolean". The whole name string is
    // passed as given, however long it is.
    AddColumn(globalState, options, sqlExecutionStep, meta, connectionString, schemaName, defaultFragment, "has_transitioned_to_new_page_experience", "boolean", true, containerWithScheme, "Indicates whether a page has transitioned to new page experience or not.", isUpdatable, null, null);
    AddColumn(globalState, options, sqlExecutionStep, meta, connectionString, schemaName, defaultFragment, "has_whatsapp_business_number", "boolean", true, containerWithScheme, "Indicates whether WhatsApp number connected to this page is a WhatsApp business number.", isUpdatable, null, null);
    AddColumn(globalState, options, sqlExecutionStep, meta, connectionString, schemaName, defaultFragment, "has_whatsapp_number", "boolean", true, containerWithScheme, "Has whatsapp number.", isUpdatable, null, null);
    AddColumn(globalState, options, sqlExecutionStep, meta, connectionString, schemaName, defaultFragment, "hometown", "string", true, containerWithScheme, "Hometown of the band. Applicable to Bands.", isUpdatable, null, null);
    // impressum is a plain string column; its legal text receives no special type.
    AddColumn(globalState, options, sqlExecutionStep, meta, connectionString, schemaName, defaultFragment, "impressum", "string", true, containerWithScheme, "Legal information about the Page publishers.", isUpdatable, null, null);
    AddColumn(globalState, options, sqlExecutionStep, meta, connectionString, schemaName, defaultFragment, "influences", "string", true, containerWithScheme, "Influences on the band. Applicable to Bands.", isUpdatable, null, null);
    AddColumn(globalState, options, sqlExecutionStep, meta, connectionString, schemaName, defaultFragment, "instant_articles_review_status", "string", true, containerWithScheme, "Indicates the current Instant Articles review status for this page.", isUpdatable, null, null);
    AddColumn(globalState, options, sqlExecutionStep, meta, connectionString, schemaName, defaultFragment, "is_always_open", "boolean", true, containerWithScheme, "Indicates whether this location is always open.", isUpdatable, null, null);
    AddColumn(globalState, options, sqlExecutionStep, meta, connectionString, schemaName, defaultFragment, "is_chain", "boolean", true, containerWithScheme, "Indicates whether location is part of a chain.", isUpdatable, null, null);
    AddColumn(globalState, options, sqlExecutionStep, meta, connectionString, schemaName, defaultFragment, "is_community_page", "boolean", true, containerWithScheme, "Indicates whether the Page is a community Page.", isUpdatable, null, null);
    AddColumn(globalState, options, sqlExecutionStep, meta, connectionString, schemaName, defaultFragment, "is_eligible_for_branded_content", "boolean", true, containerWithScheme, "Indicates whether the page is eligible for the branded content tool.", isUpdatable, null, null);
    // is_messenger_bot_get_started_enabled and is_messenger_platform_bot, on the next line, are
    // independent boolean columns; nothing here ties one to the other.
    AddColumn(globalState, options, sqlExecutionStep, meta, connectionString, schemaName, defaultFragment, "is_messenger_bot_get_started_enabled", "boolean", true, containerWithScheme, "Indicates whether the page is a Messenger Platform Bot with Get Started button enabled.", isUpdatable, null, null);
    AddColumn(globalState, options, sqlExecutionStep, meta, connectionString, schemaName, defaultFragment, "is_messenger_platform_bot", "boolean", true, containerWithScheme, "Indicates whether the page is a Messenger Platform Bot.", isUpdatable, null, null);
    AddColumn(globalState, options, sqlExecutionStep, meta, connectionString, schemaName, defaultFragment, "is_owned", "boolean", true, containerWithScheme, "Indicates whether page is owned.", isUpdatable, null, null);
    AddColumn(globalState, options, sqlExecutionStep, meta, connectionString, schemaName, defaultFragment, "is_permanently_closed", "boolean", true, containerWithScheme, "Whether the business corresponding to this Page is permanently closed.", isUpdatable, null, null);
    // is_published is a "boolean" like its neighbours. Its visibility meaning lives only in the
    // description.
    AddColumn(globalState, options, sqlExecutionStep, meta, connectionString, schemaName, defaultFragment, "is_published", "boolean", true, containerWithScheme, "Indicates whether the Page is published and visible to non-admins.", isUpdatable, null, null);
    AddColumn(globalState, options, sqlExecutionStep, meta, connectionString, schemaName, defaultFragment, "is_unclaimed", "boolean", true, containerWithScheme, "Indicates whether the Page is unclaimed.", isUpdatable, null, null);
    AddColumn(globalState, options, sqlExecutionStep, meta, connectionString, schemaName, defaultFragment, "is_webhooks_subscribed", "boolean", true, containerWithScheme, "Indicates whether the application is subscribed for real time updates from this page.", isUpdatable, null, null);
    // leadgen_tos_acceptance_time is the only "datetime" column in this method. The related
    // leadgen_tos_accepted flag is a separate boolean, and the accepting user is added as a
    // reference column at the end, only when isNullable is true.
    AddColumn(globalState, options, sqlExecutionStep, meta, connectionString, schemaName, defaultFragment, "leadgen_tos_acceptance_time", "datetime", true, containerWithScheme, "Indicates the time when the TOS for running LeadGen Ads on the page was accepted.", isUpdatable, null, null);
    AddColumn(globalState, options, sqlExecutionStep, meta, connectionString, schemaName, defaultFragment, "leadgen_tos_accepted", "boolean", true, containerWithScheme, "Indicates whether a user has accepted the TOS for running LeadGen Ads on the Page.", isUpdatable, null, null);
    // link holds the Page URL as a plain "string"; no URL type or format check is passed.
    AddColumn(globalState, options, sqlExecutionStep, meta, connectionString, schemaName, defaultFragment, "link", "string", true, containerWithScheme, "The Page's Facebook URL.", isUpdatable, null, null);
    AddColumn(globalState, options, sqlExecutionStep, meta, connectionString, schemaName, defaultFragment, "members", "string", true, containerWithScheme, "Members of this org. Applicable to Pages representing Team Orgs.", isUpdatable, null, null);
    // merchant_id is a "string", unlike app_id and the other numeric identifiers declared
    // "decimal", so it is carried as text.
    AddColumn(globalState, options, sqlExecutionStep, meta, connectionString, schemaName, defaultFragment, "merchant_id", "string", true, containerWithScheme, "The instant workflow merchant id associated with the Page.", isUpdatable, null, null);
    AddColumn(globalState, options, sqlExecutionStep, meta, connectionString, schemaName, defaultFragment, "merchant_review_status", "string", true, containerWithScheme, "Review status of the Page against FB commerce policies, this status decides whether the Page can use component flow.", isUpdatable, null, null);
    AddColumn(globalState, options, sqlExecutionStep, meta, connectionString, schemaName, defaultFragment, "messenger_ads_quick_replies_type", "string", true, containerWithScheme, "Indicates what type this page is and we will generate different sets of quick replies based on it.", isUpdatable, null, null);
    AddColumn(globalState, options, sqlExecutionStep, meta, connectionString, schemaName, defaultFragment, "mission", "string", true, containerWithScheme, "The company mission. Applicable to Companies.", isUpdatable, null, null);
    AddColumn(globalState, options, sqlExecutionStep, meta, connectionString, schemaName, defaultFragment, "mpg", "string", true, containerWithScheme, "MPG of the vehicle. Applicable to Vehicles.", isUpdatable, null, null);
    // name gets the same "Name." description as global_brand_page_name. Its admin-only sibling
    // name_with_location_descriptor follows as its own column.
    AddColumn(globalState, options, sqlExecutionStep, meta, connectionString, schemaName, defaultFragment, "name", "string", true, containerWithScheme, "Name.", isUpdatable, null, null);
    AddColumn(globalState, options, sqlExecutionStep, meta, connectionString, schemaName, defaultFragment, "name_with_location_descriptor", "string", true, containerWithScheme, "The name of the Page with its location and/or global brand descriptor. Only visible to a page admin. Non-page admins will get the same value as name.", isUpdatable, null, null);
    AddColumn(globalState, options, sqlExecutionStep, meta, connectionString, schemaName, defaultFragment, "network", "string", true, containerWithScheme, "The TV network for the TV show. Applicable to TV Shows.", isUpdatable, null, null);
    // new_like_count and the other admin-only counts are declared exactly like public counts; the
    // admin restriction lives only in the description text.
    AddColumn(globalState, options, sqlExecutionStep, meta, connectionString, schemaName, defaultFragment, "new_like_count", "int32", true, containerWithScheme, "The number of people who have liked the Page, since the last login. Only visible to a page admin.", isUpdatable, null, null);
    AddColumn(globalState, options, sqlExecutionStep, meta, connectionString, schemaName, defaultFragment, "offer_eligible", "boolean", true, containerWithScheme, "Offer eligibility status. Only visible to a page admin.", isUpdatable, null, null);
    // overall_star_rating is the only "double" column in this method, so a normalized rating such
    // as 4.3 keeps its fraction. The description says the value may be absent, but the call is the
    // same as for any other column.
    AddColumn(globalState, options, sqlExecutionStep, meta, connectionString, schemaName, defaultFragment, "overall_star_rating", "double", true, containerWithScheme, "Overall page rating based on rating survey from users on a scale of 1-5. This value is normalized and is not guaranteed to be a strict average of user ratings. If there are 0 or a small number of ratings, this field will not be returned.", isUpdatable, null, null);
    // page_token is a string column separate from access_token above; both are declared the same
    // way.
    AddColumn(globalState, options, sqlExecutionStep, meta, connectionString, schemaName, defaultFragment, "page_token", "string", true, containerWithScheme, "Page token.", isUpdatable, null, null);
    AddColumn(globalState, options, sqlExecutionStep, meta, connectionString, schemaName, defaultFragment, "personal_info", "string", true, containerWithScheme, "Personal information. Applicable to Pages representing People.", isUpdatable, null, null);
    AddColumn(globalState, options, sqlExecutionStep, meta, connectionString, schemaName, defaultFragment, "personal_interests", "string", true, containerWithScheme, "Personal interests. Applicable to Pages representing People.", isUpdatable, null, null);
    AddColumn(globalState, options, sqlExecutionStep, meta, connectionString, schemaName, defaultFragment, "pharma_safety_info", "string", true, containerWithScheme, "Pharmacy safety information. Applicable to Pharmaceutical companies.", isUpdatable, null, null);
    AddColumn(globalState, options, sqlExecutionStep, meta, connectionString, schemaName, defaultFragment, "phone", "string", true, containerWithScheme, "Phone number provided by a Page.", isUpdatable, null, null);
    AddColumn(globalState, options, sqlExecutionStep, meta, connectionString, schemaName, defaultFragment, "place_type", "string", true, containerWithScheme, "For places, the category of the place.", isUpdatable, null, null);
    AddColumn(globalState, options, sqlExecutionStep, meta, connectionString, schemaName, defaultFragment, "plot_outline", "string", true, containerWithScheme, "The plot outline of the film. Applicable to Films.", isUpdatable, null, null);
    AddColumn(globalState, options, sqlExecutionStep, meta, connectionString, schemaName, defaultFragment, "press_contact", "string", true, containerWithScheme, "Press contact information of the band. Applicable to Bands.", isUpdatable, null, null);
    // The dollar-sign price levels appear only in the description. The column is a plain "string"
    // with no allowed-value list.
    AddColumn(globalState, options, sqlExecutionStep, meta, connectionString, schemaName, defaultFragment, "price_range", "string", true, containerWithScheme, "Price range of the business. Applicable to Restaurants or Nightlife. Can be one of $, $$, $$$, $$$$ or Unspecified.", isUpdatable, null, null);
    AddColumn(globalState, options, sqlExecutionStep, meta, connectionString, schemaName, defaultFragment, "privacy_info_url", "string", true, containerWithScheme, "Privacy URL in page info section.", isUpdatable, null, null);
    AddColumn(globalState, options, sqlExecutionStep, meta, connectionString, schemaName, defaultFragment, "produced_by", "string", true, containerWithScheme, "The producer of the film. Applicable to Films.", isUpdatable, null, null);
    AddColumn(globalState, options, sqlExecutionStep, meta, connectionString, schemaName, defaultFragment, "products", "string", true, containerWithScheme, "The products of this company. Applicable to Companies.", isUpdatable, null, null);
    // promotion_eligible is a "boolean", while its companion promotion_ineligible_reason on the
    // next line is a "string", so the reason is carried as text.
    AddColumn(globalState, options, sqlExecutionStep, meta, connectionString, schemaName, defaultFragment, "promotion_eligible", "boolean", true, containerWithScheme, "Boosted posts eligibility status. Only visible to a page admin.", isUpdatable, null, null);
    AddColumn(globalState, options, sqlExecutionStep, meta, connectionString, schemaName, defaultFragment, "promotion_ineligible_reason", "string", true, containerWithScheme, "Reason for which boosted posts are not eligible. Only visible to a page admin.", isUpdatable, null, null);
    AddColumn(globalState, options, sqlExecutionStep, meta, connectionString, schemaName, defaultFragment, "public_transit", "string", true, containerWithScheme, "Public transit to the business. Applicable to Restaurants or Nightlife.", isUpdatable, null, null);
    AddColumn(globalState, options, sqlExecutionStep, meta, connectionString, schemaName, defaultFragment, "rating_count", "int32", true, containerWithScheme, "Number of ratings for the page (limited to ratings that are publicly accessible).", isUpdatable, null, null);
    // recipient is declared "decimal", matching the other numeric identifiers in this method.
    AddColumn(globalState, options, sqlExecutionStep, meta, connectionString, schemaName, defaultFragment, "recipient", "decimal", true, containerWithScheme, "Messenger page scope id associated with page and a user using account_linking_token.", isUpdatable, null, null);
    AddColumn(globalState, options, sqlExecutionStep, meta, connectionString, schemaName, defaultFragment, "record_label", "string", true, containerWithScheme, "Record label of the band. Applicable to Bands.", isUpdatable, null, null);
    // release_date is a "string", like birthday, so the film date stays text rather than becoming
    // a "datetime".
    AddColumn(globalState, options, sqlExecutionStep, meta, connectionString, schemaName, defaultFragment, "release_date", "string", true, containerWithScheme, "The film's release date. Applicable to Films.", isUpdatable, null, null);
    AddColumn(globalState, options, sqlExecutionStep, meta, connectionString, schemaName, defaultFragment, "schedule", "string", true, containerWithScheme, "The air schedule of the TV show. Applicable to TV Shows.", isUpdatable, null, null);
    AddColumn(globalState, options, sqlExecutionStep, meta, connectionString, schemaName, defaultFragment, "screenplay_by", "string", true, containerWithScheme, "The screenwriter of the film. Applicable to Films.", isUpdatable, null, null);
    AddColumn(globalState, options, sqlExecutionStep, meta, connectionString, schemaName, defaultFragment, "season", "string", true, containerWithScheme, "The season information of the TV Show. Applicable to TV Shows.", isUpdatable, null, null);
    // single_line_address is the only address column added here; no structured address fields are
    // declared.
    AddColumn(globalState, options, sqlExecutionStep, meta, connectionString, schemaName, defaultFragment, "single_line_address", "string", true, containerWithScheme, "The page address, if any, in a simple single line format.", isUpdatable, null, null);
    AddColumn(globalState, options, sqlExecutionStep, meta, connectionString, schemaName, defaultFragment, "starring", "string", true, containerWithScheme, "The cast of the film. Applicable to Films.", isUpdatable, null, null);
    AddColumn(globalState, options, sqlExecutionStep, meta, connectionString, schemaName, defaultFragment, "store_code", "string", true, containerWithScheme, "Unique store code for this location Page.", isUpdatable, null, null);
    AddColumn(globalState, options, sqlExecutionStep, meta, connectionString, schemaName, defaultFragment, "store_location_descriptor", "string", true, containerWithScheme, "Location Page's store location descriptor.", isUpdatable, null, null);
    // store_number is "int32" while store_code above is "string", so the two store identifiers
    // carry different types.
    AddColumn(globalState, options, sqlExecutionStep, meta, connectionString, schemaName, defaultFragment, "store_number", "int32", true, containerWithScheme, "Unique store number for this location Page.", isUpdatable, null, null);
    AddColumn(globalState, options, sqlExecutionStep, meta, connectionString, schemaName, defaultFragment, "studio", "string", true, containerWithScheme, "The studio for the film production. Applicable to Films.", isUpdatable, null, null);
    AddColumn(globalState, options, sqlExecutionStep, meta, connectionString, schemaName, defaultFragment, "supports_donate_button_in_live_video", "boolean", true, containerWithScheme, "Whether the user can add a Donate Button to their Live Videos.", isUpdatable, null, null);
    AddColumn(globalState, options, sqlExecutionStep, meta, connectionString, schemaName, defaultFragment, "supports_instant_articles", "boolean", true, containerWithScheme, "Indicates whether this Page supports Instant Articles.", isUpdatable, null, null);
    // talking_about_count is another "int32" count with the same range as checkins.
    AddColumn(globalState, options, sqlExecutionStep, meta, connectionString, schemaName, defaultFragment, "talking_about_count", "int32", true, containerWithScheme, "The number of people talking about this Page.", isUpdatable, null, null);
    AddColumn(globalState, options, sqlExecutionStep, meta, connectionString, schemaName, defaultFragment, "temporary_status", "string", true, containerWithScheme, "Indicates how the business corresponding to this Page is operating differently than usual.", isUpdatable, null, null);
    // unread_message_count, unread_notif_count and unseen_message_count are three independent
    // "int32" columns, even though their admin-only descriptions are alike.
    AddColumn(globalState, options, sqlExecutionStep, meta, connectionString, schemaName, defaultFragment, "unread_message_count", "int32", true, containerWithScheme, "Unread message count for the Page. Only visible to a page admin.", isUpdatable, null, null);
    AddColumn(globalState, options, sqlExecutionStep, meta, connectionString, schemaName, defaultFragment, "unread_notif_count", "int32", true, containerWithScheme, "Number of unread notifications. Only visible to a page admin.", isUpdatable, null, null);
    AddColumn(globalState, options, sqlExecutionStep, meta, connectionString, schemaName, defaultFragment, "unseen_message_count", "int32", true, containerWithScheme, "Unseen message count for the Page. Only visible to a page admin.", isUpdatable, null, null);
    AddColumn(globalState, options, sqlExecutionStep, meta, connectionString, schemaName, defaultFragment, "username", "string", true, containerWithScheme, "The alias of the Page. For example, for www.facebook.com/platform the username is 'platform'.", isUpdatable, null, null);
    AddColumn(globalState, options, sqlExecutionStep, meta, connectionString, schemaName, defaultFragment, "verification_status", "string", true, containerWithScheme, "Showing whether this Page is verified and in what color e.g. blue verified, gray verified or not verified.", isUpdatable, null, null);
    AddColumn(globalState, options, sqlExecutionStep, meta, connectionString, schemaName, defaultFragment, "website", "string", true, containerWithScheme, "The URL of the Page's website.", isUpdatable, null, null);
    // were_here_count is "int32". The page-setting condition in its description is text only and
    // does not change how the column is declared.
    AddColumn(globalState, options, sqlExecutionStep, meta, connectionString, schemaName, defaultFragment, "were_here_count", "int32", true, containerWithScheme, "The number of visits to this Page's location. If the Page setting Show map, check-ins and star ratings on the Page (under Page Settings > Page Info > Address) is disabled, then this value will also be disabled.", isUpdatable, null, null);
    AddColumn(globalState, options, sqlExecutionStep, meta, connectionString, schemaName, defaultFragment, "whatsapp_number", "string", true, containerWithScheme, "Whatsapp number.", isUpdatable, null, null);
    // written_by is the last flat column. After it come only the nested additions, which depend on
    // isNullable.
    AddColumn(globalState, options, sqlExecutionStep, meta, connectionString, schemaName, defaultFragment, "written_by", "string", true, containerWithScheme, "The writer of the TV show. Applicable to TV Shows.", isUpdatable, null, null);

    // When isNullable is true, this block adds the nested cover fields and the
    // leadgen_tos_accepting_user reference. When it is false, the Page container ends with the
    // flat columns above and has neither of these.
    if (isNullable)
    {
      // AddCoverFields receives a container value built by MkId from containerWithScheme and
      // "cover" instead of containerWithScheme itself. It also gets literal true and false rather
      // than the caller's isUpdatable and isNullable, so neither flag reaches this call.
      AddCoverFields(globalState, options, sqlExecutionStep, meta, connectionString, schemaName, defaultFragment, MkId(containerWithScheme, "cover"), true, false);
      // AddReferenceColumn likewise receives an MkId value, built from containerWithScheme and
      // "leadgen_tos_accepting_user", plus three literal booleans: true, false and true. As with
      // the cover call, neither isUpdatable nor isNullable is forwarded.
      AddReferenceColumn(globalState, options, sqlExecutionStep, meta, connectionString, schemaName, defaultFragment, MkId(containerWithScheme, "leadgen_tos_accepting_user"), true, false, true);
    }
  }

  /// <summary>
  /// Declares the payment-method columns: an id column followed by six flat columns, in the same
  /// call shape as the Page fields. isUpdatable is forwarded to every call. Unlike the Page method,
  /// no nested or reference columns are added.
  /// </summary>
  private void AddPaymentMethodFields(GlobalState globalState, ExecutionOptions options, SqlExecutionStep sqlExecutionStep, DataContainerMetadata meta, string connectionString, string schemaName, string defaultFragment, string containerWithScheme, bool isUpdatable, bool isNullable)
  {
    // As in AddPageFields, the id column is added first through AddIdColumn with a trailing null,
    // before any named column.
    AddIdColumn(globalState, options, sqlExecutionStep, meta, connectionString, schemaName, defaultFragment, containerWithScheme, "ID of the payment method.", isUpdatable, null);
    // coupon is one string column. The coupon's amount, currency, display form and expiry follow
    // as separate flat columns rather than as nested fields.
    AddColumn(globalState, options, sqlExecutionStep, meta, connectionString, schemaName, defaultFragment, "coupon", "string", true, containerWithScheme, "Details of the Facebook Ads Coupon from the payment method.", isUpdatable, null, null);
    // amount is declared "decimal" while display_amount below is declared "string", so the numeric
    // amount and its displayed form carry different types.
    AddColumn(globalState, options, sqlExecutionStep, meta, connectionString, schemaName, defaultFragment, "amount", "decimal", true, containerWithScheme, "Amount of Facebook Ads Coupon.", isUpdatable, null, null);
    AddColumn(globalState, options, sqlExecutionStep, meta, connectionString, schemaName, defaultFragment, "currency", "string", true, containerWithScheme, "Currency of the Facebook Ads Coupon.", isUpdatable, null, null);
    AddColumn(globalState, options, sqlExecutionStep, meta, connectionString, schemaName, defaultFragment, "display_amount", "string", true, containerWithScheme, "How the amount of Facebook Ads Coupon is displayed.", isUpdatable, null, null);
    // expiration is declared "datetime", the only date-typed column among the payment-method
    // fields.
    AddColumn(globalState, options, sqlExecutionStep, meta, connectionString, schemaName, defaultFragment, "expiration", "datetime", true, containerWithScheme, "When the coupon will expire.", isUpdatable, null, null);
    // type is declared "int32". The code-to-name table appears only in the description, and
    // nothing in this method maps the numbers to names, so the column carries the integer as it
    // is.
    AddColumn(globalState, options, sqlExecutionStep, meta, connectionString, schemaName, defaultFragment, "type", "int32", true, containerWithScheme, "Type of the funding source: 0 = Unset, 1 = Credit carrd, 2 = Facebook wallet, 3 = Facebook paid credit, 4 = Facebook extended credit, 5 = Order, 6 = Invoice, 7 = Facebook token, 8 = External funding, 9 = Fee, 10 = FX, 11 = Discount, 12 = PayPal token, 13 = PayPal billing agreement, 14 = FS null, 15 = External deposit, 16 = Tax, 17 = Direct debit, 18 = Dummy, 19 = Altpay, 20 = Stored balance.", isUpdatable, null, null);
  }

  /// <summary>
  /// Declares the reach-and-frequency columns. Unlike the other two methods, it makes no
  /// AddIdColumn call, so these five flat columns are the only ones this method adds.
  /// </summary>
  private void AddReachAndFrequencyFields(GlobalState globalState, ExecutionOptions options, SqlExecutionStep sqlExecutionStep, DataContainerMetadata meta, string connectionString, string schemaName, string defaultFragment, string containerWithScheme, bool isUpdatable, bool isNullable)
  {
    // countries is described as an array but declared with the type string "string"; no array type
    // is used.
    AddColumn(globalState, options, sqlExecutionStep, meta, connectionString, schemaName, defaultFragment, "countries", "string", true, containerWithScheme, "Array of Supported countries for reach and frequency.", isUpdatable, null, null);
    // min_campaign_duration and the three fields after it are described as per-country objects,
    // yet each is declared "string" like countries, and no nested fields are added for them.
    AddColumn(globalState, options, sqlExecutionStep, meta, connectionString, schemaName, defaultFragment, "min_campaign_duration", "string", true, containerWithScheme, "Object of Minimum campaign duration in days, per supported country.", isUpdatable, null, null);
    AddColumn(globalState, options, sqlExecutionStep, meta, connectionString, schemaName, defaultFragment, "max_campaign_duration", "string", true, containerWithScheme, "Object of Maximum campaign duration in days, per supported country.", isUpdatable, null, null);
    AddColumn(globalState, options, sqlExecutionStep, meta, connectionString, schemaName, defaultFragment, "max_days_to_finish", "string", true, containerWithScheme, "Object of Days in advance campaign can finish at time prediction made, per supported country.", isUpdatable, null, null);
    // min_reach_limits is the last column added here, and like the other four it receives the
    // caller's isUpdatable unchanged.
    AddColumn(globalState, options, sqlExecutionStep, meta, connectionString, schemaName, defaultFragment, "min_reach_limits", "string", true, containerWithScheme, "Object of Minimum reach in number of people, per supported country.", isUpdatable, null, null);
  }
}
