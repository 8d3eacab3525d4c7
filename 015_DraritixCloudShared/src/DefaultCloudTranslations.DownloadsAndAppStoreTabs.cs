/*
 * Supplies UI caption and message text for the cloud downloads, container image, deliverable, app
 * store and tab screens. Each public static method takes the caller's GlobalState and
 * ExecutionOptions and passes them with one literal key to TranslationsBase.GetTranslationOfKey,
 * then returns that string unchanged. The methods share no state, and their call order does not
 * matter. Per the class remarks, each summary gives the default text for its key. The class is
 * partial and derives from DefaultTranslations, so other files can add more keys to it.
 */
using Draritix.Basics;

using Draritix.Data;

namespace Draritix.Cloud.Shared;

/// <summary>Default values for UI translations.</summary>
/// <remarks>Requirements.
/// 1. String literal only.
/// 2. Documentation starts with fully qualified class name.
/// 3. Type starts at beginning of line.
/// 4. Keys are unique.
/// </remarks>
public partial class DefaultCloudTranslations : DefaultTranslations {
    /// <summary>VersionCloud.</summary>
    public static string fenladex_cloud_data_model_version (GlobalState owner, ExecutionOptions executionOptions)
    {
        // The key literal matches the method name exactly. Lookup goes by the string and not by
        // the method, so renaming one without the other asks for a different key.
        return Draritix.Data.TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_data_model_version");
    }

    /// <summary>{0}.</summary>
    public static string fenladex_cloud_data_model_version_par1 (GlobalState owner, ExecutionOptions executionOptions)
    {
        // The _par1 suffix goes with a single {0} placeholder in the default text. The string
        // comes back unformatted, so the caller must insert the value, for example a version
        // number.
        return Draritix.Data.TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_data_model_version_par1");
    }

    /// <summary>Versions.</summary>
    public static string fenladex_cloud_data_model_versions (GlobalState owner, ExecutionOptions executionOptions)
    {
        // Plural caption next to the two version keys above. It uses the same owner and options so
        // that all three resolve in the same context.
        return Draritix.Data.TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_data_model_versions");
    }

    /// <summary>Monthly period invoiced.</summary>
    public static string fenladex_cloud_last_monthly_period_invoiced (GlobalState owner, ExecutionOptions executionOptions)
    {
        // The remarks require a plain string literal as the key. Building the key by concatenation
        // or from a variable would break that rule, even if the resulting text were the same.
        return Draritix.Data.TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_last_monthly_period_invoiced");
    }

    /// <summary>Last id daily.</summary>
    public static string fenladex_cloud_last_logging_id_daily_job (GlobalState owner, ExecutionOptions executionOptions)
    {
        // The daily, hourly and continuous job keys differ only in their suffix. When copying one
        // of these methods, change both the name and the literal, or the keys stop being unique as
        // the remarks require.
        return Draritix.Data.TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_last_logging_id_daily_job");
    }

    /// <summary>Last id hourly.</summary>
    public static string fenladex_cloud_last_logging_id_hourly_job (GlobalState owner, ExecutionOptions executionOptions)
    {
        // Hourly variant of the logging id caption. Its key must stay distinct from the daily and
        // continuous keys around it.
        return Draritix.Data.TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_last_logging_id_hourly_job");
    }

    /// <summary>Last id hourly.</summary>
    public static string fenladex_cloud_last_logging_id_continuous_job (GlobalState owner, ExecutionOptions executionOptions)
    {
        // The summary text here is the same as the hourly key above, but the lookup uses this
        // distinct key, so each caption can be translated separately.
        return Draritix.Data.TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_last_logging_id_continuous_job");
    }

    /// <summary>Date start crisp events.</summary>
    public static string fenladex_cloud_date_start_crisp_events (GlobalState owner, ExecutionOptions executionOptions)
    {
        // Caption for a start date setting. Nothing is parsed or formatted here; only the caption
        // text is returned.
        return Draritix.Data.TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_date_start_crisp_events");
    }

    /// <summary>Credit limit block regular.</summary>
    public static string fenladex_cloud_credit_limit_block_regular (GlobalState owner, ExecutionOptions executionOptions)
    {
        // The regular credit limit caption is paired with the day-overdue key below. Both are
        // separate keys so each can have its own translation.
        return Draritix.Data.TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_credit_limit_block_regular");
    }

    /// <summary>Days overdue block regular.</summary>
    public static string fenladex_cloud_day_overdue_block_regular (GlobalState owner, ExecutionOptions executionOptions)
    {
        // The key uses the singular "day" while the method name and default text say days overdue.
        // Search for the exact literal when tracing where the key is used.
        return Draritix.Data.TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_day_overdue_block_regular");
    }

    /// <summary>Auto-upgrade once.</summary>
    public static string fenladex_cloud_auto_upgrade_once (GlobalState owner, ExecutionOptions executionOptions)
    {
        // Caption for the one-time auto-upgrade option, separate from the allow flag below. Both
        // keys begin with fenladex_cloud_ like every other key in this file.
        return Draritix.Data.TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_auto_upgrade_once");
    }

    /// <summary>Allowed auto-upgrade.</summary>
    public static string fenladex_cloud_allow_auto_upgrade (GlobalState owner, ExecutionOptions executionOptions)
    {
        // The word order in the key (allow_auto_upgrade) differs from the default text, so search
        // by key rather than by caption.
        return Draritix.Data.TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_allow_auto_upgrade");
    }

    /// <summary>Cache hit.</summary>
    public static string fenladex_cloud_cache_hit (GlobalState owner, ExecutionOptions executionOptions)
    {
        // First of the download log column captions: cache hit, range request, HTTP status and
        // request date.
        return Draritix.Data.TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_cache_hit");
    }

    /// <summary>Range request.</summary>
    public static string fenladex_cloud_range_request (GlobalState owner, ExecutionOptions executionOptions)
    {
        // Caption for the range-request column of the download log.
        return Draritix.Data.TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_range_request");
    }

    /// <summary>HTTP status.</summary>
    public static string fenladex_cloud_http_status (GlobalState owner, ExecutionOptions executionOptions)
    {
        // Caption only; the returned value is the translated label and not a status code.
        return Draritix.Data.TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_http_status");
    }

    /// <summary>Downloaded.</summary>
    public static string fenladex_cloud_date_requested_utc (GlobalState owner, ExecutionOptions executionOptions)
    {
        // The default text reads "Downloaded." while the key ends in date_requested_utc. The key
        // is what the lookup uses.
        return Draritix.Data.TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_date_requested_utc");
    }

    /// <summary>{0}.</summary>
    public static string fenladex_cloud_download_par1 (GlobalState owner, ExecutionOptions executionOptions)
    {
        // One-placeholder caption for a single download. The caller fills {0}; for example, an
        // argument "setup.zip" would produce "setup.zip." from the default text.
        return Draritix.Data.TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_download_par1");
    }

    /// <summary>Download log.</summary>
    public static string fenladex_cloud_download_log (GlobalState owner, ExecutionOptions executionOptions)
    {
        // Caption for the download log as a whole, next to the per-column keys above.
        return Draritix.Data.TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_download_log");
    }

    /// <summary>Digest.</summary>
    public static string fenladex_cloud_digest (GlobalState owner, ExecutionOptions executionOptions)
    {
        // First of the container image field captions: digest, tag and repository name.
        return Draritix.Data.TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_digest");
    }

    /// <summary>Tag.</summary>
    public static string fenladex_cloud_tag (GlobalState owner, ExecutionOptions executionOptions)
    {
        // Caption for the image tag field.
        return Draritix.Data.TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_tag");
    }

    /// <summary>Repository.</summary>
    public static string fenladex_cloud_repository_name (GlobalState owner, ExecutionOptions executionOptions)
    {
        // The key says repository_name while the default text is just "Repository".
        return Draritix.Data.TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_repository_name");
    }

    /// <summary>{0}.</summary>
    public static string fenladex_cloud_container_image_par1 (GlobalState owner, ExecutionOptions executionOptions)
    {
        // Single-item container image caption with {0} for the caller's value. The plural caption
        // follows.
        return Draritix.Data.TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_container_image_par1");
    }

    /// <summary>Container images.</summary>
    public static string fenladex_cloud_container_images (GlobalState owner, ExecutionOptions executionOptions)
    {
        // Plural caption for the container image list.
        return Draritix.Data.TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_container_images");
    }

    /// <summary>License.</summary>
    public static string fenladex_cloud_license_url (GlobalState owner, ExecutionOptions executionOptions)
    {
        // The key ends in _url but the default text is the plain word "License". The returned
        // string is whatever the lookup yields for this key.
        return Draritix.Data.TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_license_url");
    }

    /// <summary>Forums.</summary>
    public static string fenladex_cloud_forums_url (GlobalState owner, ExecutionOptions executionOptions)
    {
        // One of four link captions (license, forums, manual, project) that all end in _url.
        return Draritix.Data.TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_forums_url");
    }

    /// <summary>Manual.</summary>
    public static string fenladex_cloud_manual_url (GlobalState owner, ExecutionOptions executionOptions)
    {
        // Caption for the manual link.
        return Draritix.Data.TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_manual_url");
    }

    /// <summary>Free source.</summary>
    public static string fenladex_cloud_project_url (GlobalState owner, ExecutionOptions executionOptions)
    {
        // The default text "Free source" differs from the project_url key name.
        return Draritix.Data.TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_project_url");
    }

    /// <summary>Retain beta count.</summary>
    public static string fenladex_cloud_retain_beta_count (GlobalState owner, ExecutionOptions executionOptions)
    {
        // Beta and production retain counts are separate keys so each caption can be translated on
        // its own.
        return Draritix.Data.TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_retain_beta_count");
    }

    /// <summary>Retain production count.</summary>
    public static string fenladex_cloud_retain_production_count (GlobalState owner, ExecutionOptions executionOptions)
    {
        // Production counterpart of the beta retain count caption above.
        return Draritix.Data.TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_retain_production_count");
    }

    /// <summary>Downloads group code.</summary>
    public static string fenladex_cloud_downloads_group_code (GlobalState owner, ExecutionOptions executionOptions)
    {
        // Caption for a downloads group code field.
        return Draritix.Data.TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_downloads_group_code");
    }

    /// <summary>Show on downloads.</summary>
    public static string fenladex_cloud_show_on_downloads (GlobalState owner, ExecutionOptions executionOptions)
    {
        // Caption for the show-on-downloads option.
        return Draritix.Data.TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_show_on_downloads");
    }

    /// <summary>Known application.</summary>
    public static string fenladex_cloud_known_application (GlobalState owner, ExecutionOptions executionOptions)
    {
        // Caption referred to by name in the release-code hint further down, which mentions Known
        // application.
        return Draritix.Data.TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_known_application");
    }

    /// <summary>Format.</summary>
    public static string fenladex_cloud_deliverable_format (GlobalState owner, ExecutionOptions executionOptions)
    {
        // First of the deliverable captions: format, single item and plural list.
        return Draritix.Data.TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_deliverable_format");
    }

    /// <summary>{0}.</summary>
    public static string fenladex_cloud_deliverable_par1 (GlobalState owner, ExecutionOptions executionOptions)
    {
        // One-placeholder deliverable caption. The caller supplies {0}.
        return Draritix.Data.TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_deliverable_par1");
    }

    /// <summary>Deliverables.</summary>
    public static string fenladex_cloud_deliverables (GlobalState owner, ExecutionOptions executionOptions)
    {
        // Plural caption for the deliverables list.
        return Draritix.Data.TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_deliverables");
    }

    /// <summary>Search synonyms for app store categories (comma-separated). Use the English word store (not shop) for stores, and cars for car categories. Example: store,zaak,magasin,markt.</summary>
    public static string fenladex_cloud_menu_search_synonyms_store_categories (GlobalState owner, ExecutionOptions executionOptions)
    {
        // The value is read as a comma-separated synonym list. For example, the default
        // "store,zaak,magasin,markt" splits on commas into four terms. Translators are told to
        // keep the English word store and cars for car categories.
        return Draritix.Data.TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_menu_search_synonyms_store_categories");
    }

    /// <summary>
    ///<![CDATA[ <small class="appstore-edit-hint"><i class="far fa-exclamation-triangle" aria-hidden="true"></i> Use <a class="draritix-link" href="cloud/appstore/downloads">Downloads</a> to replace the image file.</small>]]>
    /// </summary>
    public static string fenladex_cloud_appstore_file_in_use_hint (GlobalState owner, ExecutionOptions executionOptions)
    {
        // The default text is an HTML fragment with an icon and a link. It is wrapped in CDATA so
        // the angle brackets keep the XML doc comment valid, and the returned text is markup
        // rather than plain text.
        return Draritix.Data.TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_appstore_file_in_use_hint");
    }

    /// <summary>Title: {0}.</summary>
    public static string fenladex_cloud_appstore_file_title_par1 (GlobalState owner, ExecutionOptions executionOptions)
    {
        // The caller fills {0} after the fixed "Title:" prefix. For example, an argument "Logo"
        // would give "Title: Logo." from the default text.
        return Draritix.Data.TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_appstore_file_title_par1");
    }

    /// <summary>Module title: {0}.</summary>
    public static string fenladex_cloud_appstore_module_title_par1 (GlobalState owner, ExecutionOptions executionOptions)
    {
        // Same pattern as the file title key, with a "Module title:" prefix in front of {0}.
        return Draritix.Data.TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_appstore_module_title_par1");
    }

    /// <summary>Store category code '{0}' is invalid and has been replaced.</summary>
    public static string fenladex_cloud_store_category_code_invalid_par1 (GlobalState owner, ExecutionOptions executionOptions)
    {
        // The invalid category code goes in {0} inside single quotes. For example, an argument
        // "abc" would give "Store category code 'abc' is invalid and has been replaced."
        return Draritix.Data.TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_store_category_code_invalid_par1");
    }

    /// <summary>New store category.</summary>
    public static string fenladex_cloud_new_store_category (GlobalState owner, ExecutionOptions executionOptions)
    {
        // Caption for creating a store category, next to the plural list caption below.
        return Draritix.Data.TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_new_store_category");
    }

    /// <summary>Store categories.</summary>
    public static string fenladex_cloud_store_categories (GlobalState owner, ExecutionOptions executionOptions)
    {
        // Plural caption for store categories.
        return Draritix.Data.TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_store_categories");
    }

    /// <summary>SHA-256 hash to verify download.</summary>
    public static string fenladex_cloud_sha256_hash (GlobalState owner, ExecutionOptions executionOptions)
    {
        // Caption for a SHA-256 field. A SHA-256 digest is 32 bytes, shown as 64 hexadecimal
        // characters.
        return Draritix.Data.TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_sha256_hash");
    }

    /// <summary>Content type.</summary>
    public static string fenladex_cloud_content_type (GlobalState owner, ExecutionOptions executionOptions)
    {
        // Caption for a content type field.
        return Draritix.Data.TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_content_type");
    }

    /// <summary>Administrator only.</summary>
    public static string fenladex_cloud_admin_only (GlobalState owner, ExecutionOptions executionOptions)
    {
        // Caption marking an item as administrator only. It returns text only and does not enforce
        // anything.
        return Draritix.Data.TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_admin_only");
    }

    /// <summary>Median successful build duration per release line.</summary>
    public static string fenladex_cloud_dla_build_duration_per_release_line (GlobalState owner, ExecutionOptions executionOptions)
    {
        // First of the keys with the _dla_ infix, which label the build duration table by release
        // line.
        return Draritix.Data.TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_dla_build_duration_per_release_line");
    }

    /// <summary>Release line.</summary>
    public static string fenladex_cloud_dla_release_line (GlobalState owner, ExecutionOptions executionOptions)
    {
        // Column caption for the release line.
        return Draritix.Data.TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_dla_release_line");
    }

    /// <summary>Median (min).</summary>
    public static string fenladex_cloud_dla_median_minutes (GlobalState owner, ExecutionOptions executionOptions)
    {
        // The unit is minutes, as the default text "(min)" states.
        return Draritix.Data.TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_dla_median_minutes");
    }

    /// <summary>P90 (min).</summary>
    public static string fenladex_cloud_dla_p90_minutes (GlobalState owner, ExecutionOptions executionOptions)
    {
        // P90 is the 90th percentile, also in minutes. With ten sorted durations it lies at the
        // ninth value, whereas the median lies between the fifth and sixth.
        return Draritix.Data.TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_dla_p90_minutes");
    }

    /// <summary>Individual successful build durations ({0} per release line).</summary>
    public static string fenladex_cloud_dla_build_durations_detail_par1 (GlobalState owner, ExecutionOptions executionOptions)
    {
        // The {0} sits inside the parentheses before "per release line". The caller supplies the
        // value that fills it.
        return Draritix.Data.TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_dla_build_durations_detail_par1");
    }

    /// <summary>Web Performance Tests API base URL.</summary>
    public static string fenladex_cloud_database_wpt_url (GlobalState owner, ExecutionOptions executionOptions)
    {
        // Caption for the Web Performance Tests base URL field.
        return Draritix.Data.TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_database_wpt_url");
    }

    /// <summary>Base URL for WPT-Web site tests, including the /api path.</summary>
    public static string fenladex_cloud_database_wpt_url_tip (GlobalState owner, ExecutionOptions executionOptions)
    {
        // The _tip suffix marks help text for the caption key above. Its default says the base URL
        // includes the /api path.
        return Draritix.Data.TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_database_wpt_url_tip");
    }

    /// <summary>API token for the WPT-Web site tests, generated in the WPT web portal.</summary>
    public static string fenladex_cloud_database_wpt_api_token_tip (GlobalState owner, ExecutionOptions executionOptions)
    {
        // Help text for the API token field of the WPT site tests. It holds no token value, only
        // an explanation.
        return Draritix.Data.TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_database_wpt_api_token_tip");
    }

    /// <summary>No platform connection has been linked to this store row.</summary>
    public static string fenladex_cloud_appstore_summary_none (GlobalState owner, ExecutionOptions executionOptions)
    {
        // Message text for a store row that has no linked platform connection.
        return Draritix.Data.TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_appstore_summary_none");
    }

    /// <summary>Choose a platform and a connection.</summary>
    public static string fenladex_cloud_appstore_choose_platform (GlobalState owner, ExecutionOptions executionOptions)
    {
        // Prompt text asking for a platform and a connection.
        return Draritix.Data.TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_appstore_choose_platform");
    }

    /// <summary>Free-text label for the release channel. Choose one of the permitted codes listed by the platform (for example in Known application). Common values are BETA and PRODUCTION.</summary>
    public static string fenladex_cloud_appstore_release_code_hint (GlobalState owner, ExecutionOptions executionOptions)
    {
        // Hint text. It names BETA and PRODUCTION only as common values; this method does not
        // check the codes.
        return Draritix.Data.TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_appstore_release_code_hint");
    }

    /// <summary>Settings of {0}.</summary>
    public static string fenladex_cloud_appstore_settings_of_par1 (GlobalState owner, ExecutionOptions executionOptions)
    {
        // The caller fills {0} after "Settings of". For example, an argument "Android" would give
        // "Settings of Android." from the default text.
        return Draritix.Data.TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_appstore_settings_of_par1");
    }

    /// <summary>Platform connections in this store.</summary>
    public static string fenladex_cloud_appstore_tab_releases (GlobalState owner, ExecutionOptions executionOptions)
    {
        // The key ends in tab_releases while the default text speaks of platform connections.
        return Draritix.Data.TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_appstore_tab_releases");
    }

    /// <summary>(store row not found)</summary>
    public static string fenladex_cloud_appstore_store_row_not_found (GlobalState owner, ExecutionOptions executionOptions)
    {
        // The default text keeps its parentheses, so callers show it as is where a store row
        // lookup finds nothing.
        return Draritix.Data.TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_appstore_store_row_not_found");
    }

    /// <summary>{0} existing</summary>
    public static string fenladex_cloud_appstore_existing_connections (GlobalState owner, ExecutionOptions executionOptions)
    {
        // The default text holds {0} even though the key has no _par1 suffix. Substituting 3 would
        // give "3 existing".
        return Draritix.Data.TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_appstore_existing_connections");
    }

    /// <summary>{0} new</summary>
    public static string fenladex_cloud_appstore_new_connections (GlobalState owner, ExecutionOptions executionOptions)
    {
        // Counterpart of the existing count: substituting 2 would give "2 new". The caller formats
        // it.
        return Draritix.Data.TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_appstore_new_connections");
    }

    /// <summary>Choose the platform for connections on this store row.</summary>
    public static string fenladex_cloud_appstore_choose (GlobalState owner, ExecutionOptions executionOptions)
    {
        // Prompt for choosing the platform for a store row's connections.
        return Draritix.Data.TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_appstore_choose");
    }

    /// <summary>Details</summary>
    public static string fenladex_cloud_appstore_details (GlobalState owner, ExecutionOptions executionOptions)
    {
        // Short captions for details, state and country follow in a row; each has its own key.
        return Draritix.Data.TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_appstore_details");
    }

    /// <summary>State</summary>
    public static string fenladex_cloud_appstore_state (GlobalState owner, ExecutionOptions executionOptions)
    {
        // Caption for a state field.
        return Draritix.Data.TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_appstore_state");
    }

    /// <summary>Country</summary>
    public static string fenladex_cloud_appstore_country (GlobalState owner, ExecutionOptions executionOptions)
    {
        // Caption for a country field.
        return Draritix.Data.TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_appstore_country");
    }

    /// <summary>This platform connection has no screenshot sets in this store.</summary>
    public static string fenladex_cloud_appstore_binding_set_not_found (GlobalState owner, ExecutionOptions executionOptions)
    {
        // Message for a platform connection that has no screenshot sets in this store.
        return Draritix.Data.TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_appstore_binding_set_not_found");
    }

    /// <summary>Previous</summary>
    public static string fenladex_cloud_appstore_gallery_previous (GlobalState owner, ExecutionOptions executionOptions)
    {
        // Previous, next and close form the gallery navigation captions, each under its own key.
        return Draritix.Data.TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_appstore_gallery_previous");
    }

    /// <summary>Next</summary>
    public static string fenladex_cloud_appstore_gallery_next (GlobalState owner, ExecutionOptions executionOptions)
    {
        // Gallery next button caption.
        return Draritix.Data.TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_appstore_gallery_next");
    }

    /// <summary>Close</summary>
    public static string fenladex_cloud_appstore_gallery_close (GlobalState owner, ExecutionOptions executionOptions)
    {
        // Gallery close button caption.
        return Draritix.Data.TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_appstore_gallery_close");
    }

    /// <summary>Languages are taken from the most detailed requirement of the platform for each requirement type. Code requirements use profile UI language and culture fallback; asset requirements use any row whose languages cover the profile UI language or a parent culture. When that language text is missing, any other available translation sorted with English first, Chinese second, Hindi third, then other languages is used. For example an nl-BE profile uses nl, then nl-BE, then nl-*, then en, then its parent cultures. When an asset exists but its resolved translation is empty, Data Factory can add AI translations on import.</summary>
    public static string fenladex_cloud_appstore_translation_fallback_tip (GlobalState owner, ExecutionOptions executionOptions)
    {
        // Help text that explains a language fallback order, for example nl-BE trying nl, nl-BE,
        // nl-*, en, then parent cultures. This method only returns the text; no fallback is
        // carried out here.
        return Draritix.Data.TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_appstore_translation_fallback_tip");
    }

    /// <summary>Translation type from the platform connection '{0}'.</summary>
    public static string fenladex_cloud_appstore_translation_requirement_par1 (GlobalState owner, ExecutionOptions executionOptions)
    {
        // The platform connection name goes in {0} within single quotes.
        return Draritix.Data.TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_appstore_translation_requirement_par1");
    }

    /// <summary>Language requirement for platform connection '{0}'.</summary>
    public static string fenladex_cloud_appstore_translation_caption_par1 (GlobalState owner, ExecutionOptions executionOptions)
    {
        // Same quoted {0} pattern as the requirement key above, with caption wording.
        return Draritix.Data.TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_appstore_translation_caption_par1");
    }

    /// <summary>Why this translation is needed in '{0}'.</summary>
    public static string fenladex_cloud_appstore_why_needed_in_par1 (GlobalState owner, ExecutionOptions executionOptions)
    {
        // The caller supplies the name in {0}, inside single quotes.
        return Draritix.Data.TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_appstore_why_needed_in_par1");
    }

    /// <summary>Translation caption '{0}'.</summary>
    public static string fenladex_cloud_appstore_caption_in_par1 (GlobalState owner, ExecutionOptions executionOptions)
    {
        // The caption goes in {0}, inside single quotes.
        return Draritix.Data.TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_appstore_caption_in_par1");
    }

    /// <summary>There is no service database connection.</summary>
    public static string fenladex_cloud_appstore_no_service_database (GlobalState owner, ExecutionOptions executionOptions)
    {
        // Message shown when there is no service database connection.
        return Draritix.Data.TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_appstore_no_service_database");
    }

    /// <summary>Expected another service database type: {0} Did you use '-- only' at the start of a connection string, when it contains both service and actual DBMS credentials?</summary>
    public static string fenladex_cloud_appstore_service_database_other (GlobalState owner, ExecutionOptions executionOptions)
    {
        // The default text places {0} mid-message, before a question about the '-- only'
        // connection string prefix. The caller fills in the expected type.
        return Draritix.Data.TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_appstore_service_database_other");
    }

    /// <summary>No single main colour was found in the uploaded icon, so a safe fallback is used.</summary>
    public static string fenladex_cloud_appstore_no_colour (GlobalState owner, ExecutionOptions executionOptions)
    {
        // Message explaining that a fallback colour is used when no single main colour was found
        // in the icon.
        return Draritix.Data.TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_appstore_no_colour");
    }

    /// <summary>{0} in store {1} in a country/state</summary>
    public static string fenladex_cloud_appstore_overview (GlobalState owner, ExecutionOptions executionOptions)
    {
        // The default text has two placeholders without a par suffix. The caller supplies {0} and
        // {1} in that order, for example "App" and "Play" giving "App in store Play in a
        // country/state".
        return Draritix.Data.TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_appstore_overview");
    }

    /// <summary>Invoicing</summary>
    public static string fenladex_cloud_tab_invoicing (GlobalState owner, ExecutionOptions executionOptions)
    {
        // First of the fenladex_cloud_tab_ group of tab captions: invoicing, signatory, license
        // coordinator, contact and so on.
        return Draritix.Data.TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_tab_invoicing");
    }

    /// <summary>Signatory</summary>
    public static string fenladex_cloud_tab_signatory (GlobalState owner, ExecutionOptions executionOptions)
    {
        // Tab caption for the signatory.
        return Draritix.Data.TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_tab_signatory");
    }

    /// <summary>License Coordinator</summary>
    public static string fenladex_cloud_tab_license_coordinator (GlobalState owner, ExecutionOptions executionOptions)
    {
        // Tab caption for the license coordinator.
        return Draritix.Data.TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_tab_license_coordinator");
    }

    /// <summary>Contact</summary>
    public static string fenladex_cloud_tab_contact (GlobalState owner, ExecutionOptions executionOptions)
    {
        // Tab caption for contact.
        return Draritix.Data.TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_tab_contact");
    }

    /// <summary>Request</summary>
    public static string fenladex_cloud_tab_request (GlobalState owner, ExecutionOptions executionOptions)
    {
        // Tab caption for the request.
        return Draritix.Data.TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_tab_request");
    }

    /// <summary>Error</summary>
    public static string fenladex_cloud_tab_error (GlobalState owner, ExecutionOptions executionOptions)
    {
        // Tab caption for the error.
        return Draritix.Data.TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_tab_error");
    }

    /// <summary>SQL</summary>
    public static string fenladex_cloud_tab_sql (GlobalState owner, ExecutionOptions executionOptions)
    {
        // Tab caption for SQL.
        return Draritix.Data.TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_tab_sql");
    }

    /// <summary>Billing</summary>
    public static string fenladex_cloud_tab_billing (GlobalState owner, ExecutionOptions executionOptions)
    {
        // Tab caption for billing.
        return Draritix.Data.TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_tab_billing");
    }

    /// <summary>Headers</summary>
    public static string fenladex_cloud_tab_headers (GlobalState owner, ExecutionOptions executionOptions)
    {
        // Tab caption for headers.
        return Draritix.Data.TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_tab_headers");
    }

    /// <summary>Throttling</summary>
    public static string fenladex_cloud_tab_throttling (GlobalState owner, ExecutionOptions executionOptions)
    {
        // Tab caption for throttling.
        return Draritix.Data.TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_tab_throttling");
    }

    /// <summary>Company</summary>
    public static string fenladex_cloud_tab_company (GlobalState owner, ExecutionOptions executionOptions)
    {
        // Tab caption for the company.
        return Draritix.Data.TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_tab_company");
    }

    /// <summary>Owner</summary>
    public static string fenladex_cloud_tab_owner (GlobalState owner, ExecutionOptions executionOptions)
    {
        // Tab caption for the owner.
        return Draritix.Data.TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_tab_owner");
    }

    /// <summary>First use</summary>
    public static string fenladex_cloud_tab_first_use (GlobalState owner, ExecutionOptions executionOptions)
    {
        // Tab caption for first use.
        return Draritix.Data.TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_tab_first_use");
    }

    /// <summary>Registration</summary>
    public static string fenladex_cloud_tab_registration (GlobalState owner, ExecutionOptions executionOptions)
    {
        // Last of the fenladex_cloud_tab_ captions, for registration.
        return Draritix.Data.TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_tab_registration");
    }

    /// <summary>Connection</summary>
    public static string fenladex_cloud_data_container_tab_connection (GlobalState owner, ExecutionOptions executionOptions)
    {
        // The data container tab keys use a longer data_container_tab_ infix, so they are separate
        // from the general tab keys above.
        return Draritix.Data.TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_data_container_tab_connection");
    }

    /// <summary>Options</summary>
    public static string fenladex_cloud_data_container_tab_options (GlobalState owner, ExecutionOptions executionOptions)
    {
        // Data container tab caption for options.
        return Draritix.Data.TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_data_container_tab_options");
    }

    /// <summary>Startup SQL</summary>
    public static string fenladex_cloud_database_tab_startup_sql (GlobalState owner, ExecutionOptions executionOptions)
    {
        // A database tab key, using the database_tab_ infix.
        return Draritix.Data.TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_database_tab_startup_sql");
    }

    /// <summary>Allowed usage</summary>
    public static string fenladex_cloud_database_allowed_usage (GlobalState owner, ExecutionOptions executionOptions)
    {
        // Caption for allowed usage. It does not check or limit usage.
        return Draritix.Data.TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_database_allowed_usage");
    }

    /// <summary>Connect this store to a new {0} production connection</summary>
    public static string fenladex_cloud_appstore_connect_new_country_par1 (GlobalState owner, ExecutionOptions executionOptions)
    {
        // The {0} sits before "production connection". The caller supplies the value, and it is
        // not formatted here.
        return Draritix.Data.TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_appstore_connect_new_country_par1");
    }

    /// <summary>Logo</summary>
    public static string fenladex_cloud_appstore_logo (GlobalState owner, ExecutionOptions executionOptions)
    {
        // Logo, icon and banner are separate image captions with unique keys.
        return Draritix.Data.TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_appstore_logo");
    }

    /// <summary>Icon</summary>
    public static string fenladex_cloud_appstore_icon (GlobalState owner, ExecutionOptions executionOptions)
    {
        // Image caption for the icon.
        return Draritix.Data.TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_appstore_icon");
    }

    /// <summary>Banner</summary>
    public static string fenladex_cloud_appstore_banner (GlobalState owner, ExecutionOptions executionOptions)
    {
        // Image caption for the banner.
        return Draritix.Data.TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_appstore_banner");
    }

    /// <summary>Store details</summary>
    public static string fenladex_cloud_appstore_store_details (GlobalState owner, ExecutionOptions executionOptions)
    {
        // Section heading for store details.
        return Draritix.Data.TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_appstore_store_details");
    }

    /// <summary>Listing text</summary>
    public static string fenladex_cloud_appstore_section_listing (GlobalState owner, ExecutionOptions executionOptions)
    {
        // The section_ keys name the listing, price, publication, links and legal headings.
        return Draritix.Data.TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_appstore_section_listing");
    }

    /// <summary>Price</summary>
    public static string fenladex_cloud_appstore_section_price (GlobalState owner, ExecutionOptions executionOptions)
    {
        // Section heading for price.
        return Draritix.Data.TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_appstore_section_price");
    }

    /// <summary>Publication</summary>
    public static string fenladex_cloud_appstore_section_publication (GlobalState owner, ExecutionOptions executionOptions)
    {
        // Section heading for publication.
        return Draritix.Data.TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_appstore_section_publication");
    }

    /// <summary>Links</summary>
    public static string fenladex_cloud_appstore_section_links (GlobalState owner, ExecutionOptions executionOptions)
    {
        // Section heading for links.
        return Draritix.Data.TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_appstore_section_links");
    }

    /// <summary>Legal</summary>
    public static string fenladex_cloud_appstore_section_legal (GlobalState owner, ExecutionOptions executionOptions)
    {
        // Section heading for legal.
        return Draritix.Data.TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_appstore_section_legal");
    }

    /// <summary>Asset file</summary>
    public static string fenladex_cloud_appstore_asset_file (GlobalState owner, ExecutionOptions executionOptions)
    {
        // Caption for the asset file. Like every method in this file, it passes the caller's owner
        // and options straight to the lookup and returns the result unchanged.
        return Draritix.Data.TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_appstore_asset_file");
    }
}
