using Draritix.Basics;
using System.CodeDom.Compiler;
using Draritix.Data;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Resources;
using System;
using System.ComponentModel;


namespace Draritix.Cloud.Shared;


/// <summary>
///   A strongly-typed resource class, for looking up localized strings, etc.
/// </summary>
public partial class DefaultCloudTranslations : DefaultTranslations
{
  #region C:/i/Draritix.Cloud.Shared/Resource/Server/C/Translations/DownloadAdministrationTranslations.xml

  /// <summary>
  ///   Looks up a localized string translated in "en" similar to 'Version '{0}' has no release in our download server.'.
  /// </summary>
  public static
    string
    fenladex_cloud_dla_versions_without_release(GlobalState owner, ExecutionOptions? executionOptions)
  {
    return
      TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_dla_versions_without_release");
  }


  /// <summary>
  ///   Looks up a localized string translated in "en" similar to 'Download '{0}' is missing {1}.'.
  /// </summary>
  public static
    string
    fenladex_cloud_dla_missing_files(GlobalState owner, ExecutionOptions? executionOptions)
  {
    return
      TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_dla_missing_files");
  }


  /// <summary>
  ///   Looks up a localized string translated in "en" similar to 'Version '{0}' has no release in our download server.'.
  /// </summary>
  public static
    string
    fenladex_cloud_dla_versions_without_release_hint(GlobalState owner, ExecutionOptions? executionOptions)
  {
    return
      TranslationsBase.GetTranslationOfKey(owner, executionOptions,
        "fenladex_cloud_dla_versions_without_release_hint");
  }


  /// <summary>
  ///   Looks up a localized string translated in "en" similar to 'All downloaded releases have a corresponding general
  ///   release.'.
  /// </summary>
  public static
    string
    fenladex_cloud_dla_versions_without_release_none(GlobalState owner, ExecutionOptions? executionOptions)
  {
    return
      TranslationsBase.GetTranslationOfKey(owner, executionOptions,
        "fenladex_cloud_dla_versions_without_release_none");
  }


  /// <summary>
  ///   Looks up a localized string translated in "en" similar to 'platform/filename '{0}'/'{1}'.'.
  /// </summary>
  public static
    string
    fenladex_cloud_dla_missing_files_detail(GlobalState owner, ExecutionOptions? executionOptions)
  {
    return
      TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_dla_missing_files_detail");
  }

  #endregion Draritix.Cloud.Shared/Resource/Server/C/Translations/DownloadAdministrationTranslations.xml

  #region C:/i/Draritix.Cloud.Shared/Resource/Server/C/Translations/DownloadTranslations.xml

  /// <summary>
  ///   Looks up a localized string translated in "en" similar to 'Search functions:'.
  /// </summary>
  public static
    string
    fenladex_cloud_search_functions(GlobalState owner, ExecutionOptions? executionOptions)
  {
    return
      TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_search_functions");
  }


  /// <summary>
  ///   Looks up a localized string translated in "en" similar to 'Searches will find functions; see the widget in the
  ///   lower right.'.
  /// </summary>
  public static
    string
    fenladex_cloud_search_functions_tip(GlobalState owner, ExecutionOptions? executionOptions)
  {
    return
      TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_search_functions_tip");
  }


  /// <summary>
  ///   Looks up a localized string translated in "en" similar to 'Search results:'.
  /// </summary>
  public static
    string
    fenladex_cloud_search_results(GlobalState owner, ExecutionOptions? executionOptions)
  {
    return
      TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_search_results");
  }


  /// <summary>
  ///   Looks up a localized string translated in "en" similar to 'Select'.
  /// </summary>
  public static
    string
    fenladex_cloud_button(GlobalState owner, ExecutionOptions? executionOptions)
  {
    return
      TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_button");
  }


  /// <summary>
  ///   Looks up a localized string translated in "en" similar to '{0} functions found'.
  /// </summary>
  public static
    string
    fenladex_cloud_menu_search_found_par1(GlobalState owner, ExecutionOptions? executionOptions)
  {
    return
      TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_menu_search_found_par1");
  }


  /// <summary>
  ///   Looks up a localized string translated in "en" similar to 'No functions found for your search.'.
  /// </summary>
  public static
    string
    fenladex_cloud_menu_search_none_found(GlobalState owner, ExecutionOptions? executionOptions)
  {
    return
      TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_menu_search_none_found");
  }


  /// <summary>
  ///   Looks up a localized string translated in "en" similar to 'home|homepage'.
  /// </summary>
  public static
    string
    fenladex_cloud_menu_search_synonyms_home(GlobalState owner, ExecutionOptions? executionOptions)
  {
    return
      TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_menu_search_synonyms_home");
  }


  /// <summary>
  ///   Looks up a localized string translated in "en" similar to
  ///   'setup|set up|set|on-premise|own machine|agents|grid|local|installation|install'.
  /// </summary>
  public static
    string
    fenladex_cloud_menu_search_synonyms_setup(GlobalState owner, ExecutionOptions? executionOptions)
  {
    return
      TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_menu_search_synonyms_setup");
  }


  /// <summary>
  ///   Looks up a localized string translated in "en" similar to 'databases|db|instance|instances|server|servers'.
  /// </summary>
  public static
    string
    fenladex_cloud_menu_search_synonyms_databases(GlobalState owner, ExecutionOptions? executionOptions)
  {
    return
      TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_menu_search_synonyms_databases");
  }


  /// <summary>
  ///   Looks up a localized string translated in "en" similar to 'new database|new db|new instance|new server'.
  /// </summary>
  public static
    string
    fenladex_cloud_menu_search_synonyms_new_database(GlobalState owner, ExecutionOptions? executionOptions)
  {
    return
      TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_menu_search_synonyms_new_database");
  }


  /// <summary>
  ///   Looks up a localized string translated in "en" similar to 'development|develop|dev|test|testing'.
  /// </summary>
  public static
    string
    fenladex_cloud_menu_search_synonyms_development(GlobalState owner, ExecutionOptions? executionOptions)
  {
    return
      TranslationsBase.GetTranslationOfKey(owner, executionOptions,
        "fenladex_cloud_menu_search_synonyms_development");
  }


  /// <summary>
  ///   Looks up a localized string translated in "en" similar to
  ///   'sql editor|sql viewer|oracle|sql|database|query|queries|consol|console'.
  /// </summary>
  public static
    string
    fenladex_cloud_menu_search_synonyms_sql_editor(GlobalState owner, ExecutionOptions? executionOptions)
  {
    return
      TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_menu_search_synonyms_sql_editor");
  }


  /// <summary>
  ///   Looks up a localized string translated in "en" similar to
  ///   'applications|web-app|web app|webapp|programs|modules|Client|Connect|Developer|Explorer|Integrator|ODBC|Optimizer|JDBC|Bulk|API|REST|OData|Workflow'.
  /// </summary>
  public static
    string
    fenladex_cloud_menu_search_synonyms_applications(GlobalState owner, ExecutionOptions? executionOptions)
  {
    return
      TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_menu_search_synonyms_applications");
  }


  /// <summary>
  ///   Looks up a localized string translated in "en" similar to 'new application|new program|new module|new web-app'.
  /// </summary>
  public static
    string
    fenladex_cloud_menu_search_synonyms_new_application(GlobalState owner, ExecutionOptions? executionOptions)
  {
    return
      TranslationsBase.GetTranslationOfKey(owner, executionOptions,
        "fenladex_cloud_menu_search_synonyms_new_application");
  }


  /// <summary>
  ///   Looks up a localized string translated in "en" similar to 'licensing|licence|license|api key|api keys'.
  /// </summary>
  public static
    string
    fenladex_cloud_menu_search_synonyms_licensing(GlobalState owner, ExecutionOptions? executionOptions)
  {
    return
      TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_menu_search_synonyms_licensing");
  }


  /// <summary>
  ///   Looks up a localized string translated in "en" similar to 'organisations|organizations|organization'.
  /// </summary>
  public static
    string
    fenladex_cloud_menu_search_synonyms_organisations(GlobalState owner, ExecutionOptions? executionOptions)
  {
    return
      TranslationsBase.GetTranslationOfKey(owner, executionOptions,
        "fenladex_cloud_menu_search_synonyms_organisations");
  }


  /// <summary>
  ///   Looks up a localized string translated in "en" similar to 'users|usernames|username|user'.
  /// </summary>
  public static
    string
    fenladex_cloud_menu_search_synonyms_users(GlobalState owner, ExecutionOptions? executionOptions)
  {
    return
      TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_menu_search_synonyms_users");
  }


  /// <summary>
  ///   Looks up a localized string translated in "en" similar to 'invoices|invoice'.
  /// </summary>
  public static
    string
    fenladex_cloud_menu_search_synonyms_invoices(GlobalState owner, ExecutionOptions? executionOptions)
  {
    return
      TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_menu_search_synonyms_invoices");
  }


  /// <summary>
  ///   Looks up a localized string translated in "en" similar to 'agreements|agrrement|contract|contracts'.
  /// </summary>
  public static
    string
    fenladex_cloud_menu_search_synonyms_agreements(GlobalState owner, ExecutionOptions? executionOptions)
  {
    return
      TranslationsBase.GetTranslationOfKey(owner, executionOptions,
        "fenladex_cloud_menu_search_synonyms_agreements");
  }


  /// <summary>
  ///   Looks up a localized string translated in "en" similar to 'app log|app logging|server log|server logging'.
  /// </summary>
  public static
    string
    fenladex_cloud_menu_search_synonyms_transactions(GlobalState owner, ExecutionOptions? executionOptions)
  {
    return
      TranslationsBase.GetTranslationOfKey(owner, executionOptions,
        "fenladex_cloud_menu_search_synonyms_transactions");
  }


  /// <summary>
  ///   Looks up a localized string translated in "en" similar to 'message bus|queues|kafka|MQ|rabbitmq|AMQP|RESP|LavinMQ'.
  /// </summary>
  public static
    string
    fenladex_cloud_menu_search_synonyms_message_bus(GlobalState owner, ExecutionOptions? executionOptions)
  {
    return
      TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_menu_search_synonyms_message_bus");
  }


  /// <summary>
  ///   Looks up a localized string translated in "en" similar to 'diagnostics|diagnose|inspection|logging'.
  /// </summary>
  public static
    string
    fenladex_cloud_menu_search_synonyms_diagnostics(GlobalState owner, ExecutionOptions? executionOptions)
  {
    return
      TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_menu_search_synonyms_diagnostics");
  }


  /// <summary>
  ///   Looks up a localized string translated in "en" similar to 'releases|release|service pack|patch|hotfix'.
  /// </summary>
  public static
    string
    fenladex_cloud_menu_search_synonyms_releases(GlobalState owner, ExecutionOptions? executionOptions)
  {
    return
      TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_menu_search_synonyms_releases");
  }


  /// <summary>
  ///   Looks up a localized string translated in "en" similar to
  ///   'downloads|download|alpha|alfa|beta|nity|patch|hotfix|hot-fix'.
  /// </summary>
  public static
    string
    fenladex_cloud_menu_search_synonyms_release_tests(GlobalState owner, ExecutionOptions? executionOptions)
  {
    return
      TranslationsBase.GetTranslationOfKey(owner, executionOptions,
        "fenladex_cloud_menu_search_synonyms_release_tests");
  }


  /// <summary>
  ///   Looks up a localized string translated in "en" similar to
  ///   'message|system message|messages|high feeder|warning|feedback|broadcast'.
  /// </summary>
  public static
    string
    fenladex_cloud_menu_search_synonyms_system_messages(GlobalState owner, ExecutionOptions? executionOptions)
  {
    return
      TranslationsBase.GetTranslationOfKey(owner, executionOptions,
        "fenladex_cloud_menu_search_synonyms_system_messages");
  }


  /// <summary>
  ///   Looks up a localized string translated in "en" similar to 'sessions|galvoDor|devices|mobile phones'.
  /// </summary>
  public static
    string
    fenladex_cloud_menu_search_synonyms_session_galvodor(GlobalState owner, ExecutionOptions? executionOptions)
  {
    return
      TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_menu_search_synonyms_session_galvodor");
  }


  /// <summary>
  ///   Looks up a localized string translated in "en" similar to 'monitoring|monitor'.
  /// </summary>
  public static
    string
    fenladex_cloud_menu_search_synonyms_monitoring(GlobalState owner, ExecutionOptions? executionOptions)
  {
    return
      TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_menu_search_synonyms_monitoring");
  }


  /// <summary>
  ///   Looks up a localized string translated in "en" similar to
  ///   'live|now|very recent|recent|active|running|begin|start|started'.
  /// </summary>
  public static
    string
    fenladex_cloud_menu_search_synonyms_live(GlobalState owner, ExecutionOptions? executionOptions)
  {
    return
      TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_menu_search_synonyms_live");
  }


  /// <summary>
  ///   Looks up a localized string translated in "en" similar to
  ///   'history|older|old|logging|bean counting|counting|completed|stop|stopped|ready|end|finished'.
  /// </summary>
  public static
    string
    fenladex_cloud_menu_search_synonyms_history(GlobalState owner, ExecutionOptions? executionOptions)
  {
    return
      TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_menu_search_synonyms_history");
  }


  /// <summary>
  ///   Looks up a localized string translated in "en" similar to 'session|sessions'.
  /// </summary>
  public static
    string
    fenladex_cloud_menu_search_synonyms_sessions(GlobalState owner, ExecutionOptions? executionOptions)
  {
    return
      TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_menu_search_synonyms_sessions");
  }


  /// <summary>
  ///   Looks up a localized string translated in "en" similar to 'node|nodes'.
  /// </summary>
  public static
    string
    fenladex_cloud_menu_search_synonyms_nodes(GlobalState owner, ExecutionOptions? executionOptions)
  {
    return
      TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_menu_search_synonyms_nodes");
  }


  /// <summary>
  ///   Looks up a localized string translated in "en" similar to 'node|node dashboard|node stats|status|nodes index'.
  /// </summary>
  public static
    string
    fenladex_cloud_menu_search_synonyms_nodes_dashboard(GlobalState owner, ExecutionOptions? executionOptions)
  {
    return
      TranslationsBase.GetTranslationOfKey(owner, executionOptions,
        "fenladex_cloud_menu_search_synonyms_nodes_dashboard");
  }


  /// <summary>
  ///   Looks up a localized string translated in "en" similar to 'flow|timelines'.
  /// </summary>
  public static
    string
    fenladex_cloud_menu_search_synonyms_timeline(GlobalState owner, ExecutionOptions? executionOptions)
  {
    return
      TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_menu_search_synonyms_timeline");
  }


  /// <summary>
  ///   Looks up a localized string translated in "en" similar to 'profile|email|password|phone number|phonenumber'.
  /// </summary>
  public static
    string
    fenladex_cloud_menu_search_synonyms_profile(GlobalState owner, ExecutionOptions? executionOptions)
  {
    return
      TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_menu_search_synonyms_profile");
  }


  /// <summary>
  ///   Looks up a localized string translated in "en" similar to 'password|accounts|access|credentials|change|update'.
  /// </summary>
  public static
    string
    fenladex_cloud_menu_search_synonyms_change_password(GlobalState owner, ExecutionOptions? executionOptions)
  {
    return
      TranslationsBase.GetTranslationOfKey(owner, executionOptions,
        "fenladex_cloud_menu_search_synonyms_change_password");
  }


  /// <summary>
  ///   Looks up a localized string translated in "en" similar to
  ///   'mfa|multi-factor authentication|authenticator|authentication|otp|2fa|2wa'.
  /// </summary>
  public static
    string
    fenladex_cloud_menu_search_synonyms_mfa(GlobalState owner, ExecutionOptions? executionOptions)
  {
    return
      TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_menu_search_synonyms_mfa");
  }


  /// <summary>
  ///   Looks up a localized string translated in "en" similar to 'contact us|help|support|help desk'.
  /// </summary>
  public static
    string
    fenladex_cloud_menu_search_synonyms_contact_us(GlobalState owner, ExecutionOptions? executionOptions)
  {
    return
      TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_menu_search_synonyms_contact_us");
  }


  /// <summary>
  ///   Looks up a localized string translated in "en" similar to 'Downloads'.
  /// </summary>
  public static
    string
    fenladex_cloud_dl_title(GlobalState owner, ExecutionOptions? executionOptions)
  {
    return
      TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_dl_title");
  }


  /// <summary>
  ///   Looks up a localized string translated in "en" similar to
  ///   'Select a download type and platform below to see available releases.'.
  /// </summary>
  public static
    string
    fenladex_cloud_dl_intro(GlobalState owner, ExecutionOptions? executionOptions)
  {
    return
      TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_dl_intro");
  }


  /// <summary>
  ///   Looks up a localized string translated in "en" similar to
  ///   'Download softwarepackages for secure, machine-independent connectivity at Exact for accounting and add-on solutions whether or not from Draritix.'.
  /// </summary>
  public static
    string
    fenladex_cloud_dl_seo_desc(GlobalState owner, ExecutionOptions? executionOptions)
  {
    return
      TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_dl_seo_desc");
  }


  /// <summary>
  ///   Looks up a localized string translated in "en" similar to 'Searched for'.
  /// </summary>
  public static
    string
    fenladex_cloud_dl_search(GlobalState owner, ExecutionOptions? executionOptions)
  {
    return
      TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_dl_search");
  }


  /// <summary>
  ///   Looks up a localized string translated in "en" similar to
  ///   'Releases for x86 (Intel/AMD) architectures that can use accelerated bulk downloads which should be faster when publishing downloads to SharePoint Online, Windows networkshares, et cetera.'.
  /// </summary>
  public static
    string
    fenladex_cloud_dl_search_tip(GlobalState owner, ExecutionOptions? executionOptions)
  {
    return
      TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_dl_search_tip");
  }


  /// <summary>
  ///   Looks up a localized string translated in "en" similar to '{0} found'.
  /// </summary>
  public static
    string
    fenladex_cloud_dl_products_found_par1(GlobalState owner, ExecutionOptions? executionOptions)
  {
    return
      TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_dl_products_found_par1");
  }


  /// <summary>
  ///   Looks up a localized string translated in "en" similar to 'No products satisfying your search criteria found.'.
  /// </summary>
  public static
    string
    fenladex_cloud_dl_none_found(GlobalState owner, ExecutionOptions? executionOptions)
  {
    return
      TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_dl_none_found");
  }


  /// <summary>
  ///   Looks up a localized string translated in "en" similar to 'All'.
  /// </summary>
  public static
    string
    fenladex_cloud_dl_all(GlobalState owner, ExecutionOptions? executionOptions)
  {
    return
      TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_dl_all");
  }


  /// <summary>
  ///   Looks up a localized string translated in "en" similar to 'Group filter'.
  /// </summary>
  public static
    string
    fenladex_cloud_dl_group_filter(GlobalState owner, ExecutionOptions? executionOptions)
  {
    return
      TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_dl_group_filter");
  }


  /// <summary>
  ///   Looks up a localized string translated in "en" similar to 'popular'.
  /// </summary>
  public static
    string
    fenladex_cloud_dl_popular(GlobalState owner, ExecutionOptions? executionOptions)
  {
    return
      TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_dl_popular");
  }


  /// <summary>
  ///   Looks up a localized string translated in "en" similar to 'end-of-life'.
  /// </summary>
  public static
    string
    fenladex_cloud_dl_end_of_life(GlobalState owner, ExecutionOptions? executionOptions)
  {
    return
      TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_dl_end_of_life");
  }


  /// <summary>
  ///   Looks up a localized string translated in "en" similar to 'other releases'.
  /// </summary>
  public static
    string
    fenladex_cloud_dl_other_releases(GlobalState owner, ExecutionOptions? executionOptions)
  {
    return
      TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_dl_other_releases");
  }


  /// <summary>
  ///   Looks up a localized string translated in "en" similar to 'More information:'.
  /// </summary>
  public static
    string
    fenladex_cloud_dl_release_notes(GlobalState owner, ExecutionOptions? executionOptions)
  {
    return
      TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_dl_release_notes");
  }


  /// <summary>
  ///   Looks up a localized string translated in "en" similar to 'To download for {0}'.
  /// </summary>
  public static
    string
    fenladex_cloud_dl_download_for_par1(GlobalState owner, ExecutionOptions? executionOptions)
  {
    return
      TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_dl_download_for_par1");
  }


  /// <summary>
  ///   Looks up a localized string translated in "en" similar to '{0} download'.
  /// </summary>
  public static
    string
    fenladex_cloud_dl_download_par1(GlobalState owner, ExecutionOptions? executionOptions)
  {
    return
      TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_dl_download_par1");
  }


  /// <summary>
  ///   Looks up a localized string translated in "en" similar to 'install_{3}'.
  /// </summary>
  public static
    string
    fenladex_cloud_dl_download_name_par4(GlobalState owner, ExecutionOptions? executionOptions)
  {
    return
      TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_dl_download_name_par4");
  }


  /// <summary>
  ///   Looks up a localized string translated in "en" similar to 'No {0} release is available at {1}.'.
  /// </summary>
  public static
    string
    fenladex_cloud_dl_no_release(GlobalState owner, ExecutionOptions? executionOptions)
  {
    return
      TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_dl_no_release");
  }


  /// <summary>
  ///   Looks up a localized string translated in "en" similar to
  ///   'We could not find '{0}' as a download type, release version or platform name.'.
  /// </summary>
  public static
    string
    fenladex_cloud_dl_not_found_par1(GlobalState owner, ExecutionOptions? executionOptions)
  {
    return
      TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_dl_not_found_par1");
  }


  /// <summary>
  ///   Looks up a localized string translated in "en" similar to 'Production'.
  /// </summary>
  public static
    string
    fenladex_cloud_dl_production(GlobalState owner, ExecutionOptions? executionOptions)
  {
    return
      TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_dl_production");
  }


  /// <summary>
  ///   Looks up a localized string translated in "en" similar to 'Alpha/beta'.
  /// </summary>
  public static
    string
    fenladex_cloud_dl_beta(GlobalState owner, ExecutionOptions? executionOptions)
  {
    return
      TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_dl_beta");
  }


  /// <summary>
  ///   Looks up a localized string translated in "en" similar to 'Not supported'.
  /// </summary>
  public static
    string
    fenladex_cloud_dl_no_longer_supported(GlobalState owner, ExecutionOptions? executionOptions)
  {
    return
      TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_dl_no_longer_supported");
  }


  /// <summary>
  ///   Looks up a localized string translated in "en" similar to 'Recommended'.
  /// </summary>
  public static
    string
    fenladex_cloud_dl_recommended(GlobalState owner, ExecutionOptions? executionOptions)
  {
    return
      TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_dl_recommended");
  }


  /// <summary>
  ///   Looks up a localized string translated in "en" similar to 'Release'.
  /// </summary>
  public static
    string
    fenladex_cloud_dl_release(GlobalState owner, ExecutionOptions? executionOptions)
  {
    return
      TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_dl_release");
  }


  /// <summary>
  ///   Looks up a localized string translated in "en" similar to 'Status'.
  /// </summary>
  public static
    string
    fenladex_cloud_dl_status(GlobalState owner, ExecutionOptions? executionOptions)
  {
    return
      TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_dl_status");
  }


  /// <summary>
  ///   Looks up a localized string translated in "en" similar to 'Date (UTC)'.
  /// </summary>
  public static
    string
    fenladex_cloud_dl_date_utc(GlobalState owner, ExecutionOptions? executionOptions)
  {
    return
      TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_dl_date_utc");
  }


  /// <summary>
  ///   Looks up a localized string translated in "en" similar to 'Platform'.
  /// </summary>
  public static
    string
    fenladex_cloud_dl_platform(GlobalState owner, ExecutionOptions? executionOptions)
  {
    return
      TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_dl_platform");
  }


  /// <summary>
  ///   Looks up a localized string translated in "en" similar to 'File name'.
  /// </summary>
  public static
    string
    fenladex_cloud_dl_file_name(GlobalState owner, ExecutionOptions? executionOptions)
  {
    return
      TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_dl_file_name");
  }


  /// <summary>
  ///   Looks up a localized string translated in "en" similar to 'Size'.
  /// </summary>
  public static
    string
    fenladex_cloud_dl_size(GlobalState owner, ExecutionOptions? executionOptions)
  {
    return
      TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_dl_size");
  }


  /// <summary>
  ///   Looks up a localized string translated in "en" similar to 'Usage'.
  /// </summary>
  public static
    string
    fenladex_cloud_dl_address(GlobalState owner, ExecutionOptions? executionOptions)
  {
    return
      TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_dl_address");
  }


  /// <summary>
  ///   Looks up a localized string translated in "en" similar to 'Version filter'.
  /// </summary>
  public static
    string
    fenladex_cloud_dl_release_filter(GlobalState owner, ExecutionOptions? executionOptions)
  {
    return
      TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_dl_release_filter");
  }


  /// <summary>
  ///   Looks up a localized string translated in "en" similar to 'Release version filters:'.
  /// </summary>
  public static
    string
    fenladex_cloud_dl_filter_hint(GlobalState owner, ExecutionOptions? executionOptions)
  {
    return
      TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_dl_filter_hint");
  }


  /// <summary>
  ///   Looks up a localized string translated in "en" similar to 'No releases were found for this download.'.
  /// </summary>
  public static
    string
    fenladex_cloud_dl_no_releases(GlobalState owner, ExecutionOptions? executionOptions)
  {
    return
      TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_dl_no_releases");
  }


  /// <summary>
  ///   Looks up a localized string translated in "en" similar to 'Verify SHA256 checksum'.
  /// </summary>
  public static
    string
    fenladex_cloud_dl_verify_sha256(GlobalState owner, ExecutionOptions? executionOptions)
  {
    return
      TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_dl_verify_sha256");
  }


  /// <summary>
  ///   Looks up a localized string translated in "en" similar to 'Copy {0}'.
  /// </summary>
  public static
    string
    fenladex_cloud_dl_copy_sha256_par1(GlobalState owner, ExecutionOptions? executionOptions)
  {
    return
      TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_dl_copy_sha256_par1");
  }


  /// <summary>
  ///   Looks up a localized string translated in "en" similar to 'Copied'.
  /// </summary>
  public static
    string
    fenladex_cloud_dl_copied(GlobalState owner, ExecutionOptions? executionOptions)
  {
    return
      TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_dl_copied");
  }


  /// <summary>
  ///   Looks up a localized string translated in "en" similar to 'Download not available'.
  /// </summary>
  public static
    string
    fenladex_cloud_dl_gone_title(GlobalState owner, ExecutionOptions? executionOptions)
  {
    return
      TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_dl_gone_title");
  }


  /// <summary>
  ///   Looks up a localized string translated in "en" similar to 'This {0} {1} release here is no longer available at
  ///   {2}.'.
  /// </summary>
  public static
    string
    fenladex_cloud_dl_gone_par3(GlobalState owner, ExecutionOptions? executionOptions)
  {
    return
      TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_dl_gone_par3");
  }


  /// <summary>
  ///   Looks up a localized string translated in "en" similar to
  ///   'We may have pruned this release per a retention policy to minimise storage and for supply-chain hygiene.'.
  /// </summary>
  public static
    string
    fenladex_cloud_dl_gone_final(GlobalState owner, ExecutionOptions? executionOptions)
  {
    return
      TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_dl_gone_final");
  }


  /// <summary>
  ///   Looks up a localized string translated in "en" similar to 'Recommended {0} release is {1}.'.
  /// </summary>
  public static
    string
    fenladex_cloud_dl_gone_recommended_par2(GlobalState owner, ExecutionOptions? executionOptions)
  {
    return
      TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_dl_gone_recommended_par2");
  }


  /// <summary>
  ///   Looks up a localized string translated in "en" similar to 'Requested release is {0}.'.
  /// </summary>
  public static
    string
    fenladex_cloud_dl_gone_exact(GlobalState owner, ExecutionOptions? executionOptions)
  {
    return
      TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_dl_gone_exact");
  }


  /// <summary>
  ///   Looks up a localized string translated in "en" similar to 'If you need assistance, contact support.'.
  /// </summary>
  public static
    string
    fenladex_cloud_dl_contact_support(GlobalState owner, ExecutionOptions? executionOptions)
  {
    return
      TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_dl_contact_support");
  }

  #endregion Draritix.Cloud.Shared/Resource/Server/C/Translations/DownloadTranslations.xml

  #region C:/i/Draritix.Cloud.Shared/Resource/Server/C/Translations/DownloadsAdministrationTranslations.xml

  /// <summary>
  ///   Looks up a localized string translated in "en" similar to 'Administration'.
  /// </summary>
  public static
    string
    fenladex_cloud_dla_administration(GlobalState owner, ExecutionOptions? executionOptions)
  {
    return
      TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_dla_administration");
  }


  /// <summary>
  ///   Looks up a localized string translated in "en" similar to 'Downloads'.
  /// </summary>
  public static
    string
    fenladex_cloud_dla_downloads(GlobalState owner, ExecutionOptions? executionOptions)
  {
    return
      TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_dla_downloads");
  }


  /// <summary>
  ///   Looks up a localized string translated in "en" similar to
  ///   'Create new short links and view existing downloads and their versions.'.
  /// </summary>
  public static
    string
    fenladex_cloud_dla_manage_downloads(GlobalState owner, ExecutionOptions? executionOptions)
  {
    return
      TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_dla_manage_downloads");
  }


  /// <summary>
  ///   Looks up a localized string translated in "en" similar to 'Removals'.
  /// </summary>
  public static
    string
    fenladex_cloud_dla_removals(GlobalState owner, ExecutionOptions? executionOptions)
  {
    return
      TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_dla_removals");
  }


  /// <summary>
  ///   Looks up a localized string translated in "en" similar to 'Removal from Google CDN queued for {0}'.
  /// </summary>
  public static
    string
    fenladex_cloud_dla_removal_par1(GlobalState owner, ExecutionOptions? executionOptions)
  {
    return
      TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_dla_removal_par1");
  }


  /// <summary>
  ///   Looks up a localized string translated in "en" similar to 'Short links'.
  /// </summary>
  public static
    string
    fenladex_cloud_dla_short_links(GlobalState owner, ExecutionOptions? executionOptions)
  {
    return
      TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_dla_short_links");
  }


  /// <summary>
  ///   Looks up a localized string translated in "en" similar to 'Short link'.
  /// </summary>
  public static
    string
    fenladex_cloud_dla_short_link(GlobalState owner, ExecutionOptions? executionOptions)
  {
    return
      TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_dla_short_link");
  }


  /// <summary>
  ///   Looks up a localized string translated in "en" similar to 'Short link {0}'.
  /// </summary>
  public static
    string
    fenladex_cloud_dla_short_link_par1(GlobalState owner, ExecutionOptions? executionOptions)
  {
    return
      TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_dla_short_link_par1");
  }


  /// <summary>
  ///   Looks up a localized string translated in "en" similar to 'New short link'.
  /// </summary>
  public static
    string
    fenladex_cloud_dla_new_short_link(GlobalState owner, ExecutionOptions? executionOptions)
  {
    return
      TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_dla_new_short_link");
  }


  /// <summary>
  ///   Looks up a localized string translated in "en" similar to 'Downloads dashboard'.
  /// </summary>
  public static
    string
    fenladex_cloud_dla_downloads_dashboard(GlobalState owner, ExecutionOptions? executionOptions)
  {
    return
      TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_dla_downloads_dashboard");
  }


  /// <summary>
  ///   Looks up a localized string translated in "en" similar to 'Releases in use'.
  /// </summary>
  public static
    string
    fenladex_cloud_dla_releases_in_use(GlobalState owner, ExecutionOptions? executionOptions)
  {
    return
      TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_dla_releases_in_use");
  }


  /// <summary>
  ///   Looks up a localized string translated in "en" similar to 'Versions and their users'.
  /// </summary>
  public static
    string
    fenladex_cloud_dla_releases_in_use_par1(GlobalState owner, ExecutionOptions? executionOptions)
  {
    return
      TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_dla_releases_in_use_par1");
  }


  /// <summary>
  ///   Looks up a localized string translated in "en" similar to 'Versions and their users - in last 180 days'.
  /// </summary>
  public static
    string
    fenladex_cloud_dla_releases_in_use_180_days(GlobalState owner, ExecutionOptions? executionOptions)
  {
    return
      TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_dla_releases_in_use_180_days");
  }


  /// <summary>
  ///   Looks up a localized string translated in "en" similar to 'Versions and their users - in last 90 days'.
  /// </summary>
  public static
    string
    fenladex_cloud_dla_releases_in_use_90_days(GlobalState owner, ExecutionOptions? executionOptions)
  {
    return
      TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_dla_releases_in_use_90_days");
  }


  /// <summary>
  ///   Looks up a localized string translated in "en" similar to 'Copy as JSON'.
  /// </summary>
  public static
    string
    fenladex_cloud_dla_copy_as_json(GlobalState owner, ExecutionOptions? executionOptions)
  {
    return
      TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_dla_copy_as_json");
  }


  /// <summary>
  ///   Looks up a localized string translated in "en" similar to 'Copy the version with their users as a JSON
  ///   collection.'.
  /// </summary>
  public static
    string
    fenladex_cloud_dla_copy_as_json_tip(GlobalState owner, ExecutionOptions? executionOptions)
  {
    return
      TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_dla_copy_as_json_tip");
  }


  /// <summary>
  ///   Looks up a localized string translated in "en" similar to 'Copy selected releases and their users as a JSON
  ///   collection.'.
  /// </summary>
  public static
    string
    fenladex_cloud_dla_copy_selection_as_json_tip(GlobalState owner, ExecutionOptions? executionOptions)
  {
    return
      TranslationsBase.GetTranslationOfKey(owner, executionOptions,
        "fenladex_cloud_dla_copy_selection_as_json_tip");
  }


  /// <summary>
  ///   Looks up a localized string translated in "en" similar to 'Copy the users as a JSON collection.'.
  /// </summary>
  public static
    string
    fenladex_cloud_dla_copy_users_as_json_tip(GlobalState owner, ExecutionOptions? executionOptions)
  {
    return
      TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_dla_copy_users_as_json_tip");
  }


  /// <summary>
  ///   Looks up a localized string translated in "en" similar to 'Prepare removals'.
  /// </summary>
  public static
    string
    fenladex_cloud_dla_prepare_removal(GlobalState owner, ExecutionOptions? executionOptions)
  {
    return
      TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_dla_prepare_removal");
  }


  /// <summary>
  ///   Looks up a localized string translated in "en" similar to 'Prepare versions for removal from CDN'.
  /// </summary>
  public static
    string
    fenladex_cloud_dla_prepare_removal_tip(GlobalState owner, ExecutionOptions? executionOptions)
  {
    return
      TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_dla_prepare_removal_tip");
  }


  /// <summary>
  ///   Looks up a localized string translated in "en" similar to 'Retry failed'.
  /// </summary>
  public static
    string
    fenladex_cloud_dla_retry_failed(GlobalState owner, ExecutionOptions? executionOptions)
  {
    return
      TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_dla_retry_failed");
  }

  #endregion Draritix.Cloud.Shared/Resource/Server/C/Translations/DownloadsAdministrationTranslations.xml
}
