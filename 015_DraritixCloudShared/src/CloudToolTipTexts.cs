/*
 * Provides the tooltip texts of the cloud user interface, one public static method per hint, each
 * of which returns the string produced by a translation lookup. Every method follows the same
 * path: it reads the shared Helpers.Translations object, casts it to ITranslator and calls
 * GetTranslationOfKey with the caller's GlobalState and ExecutionOptions and one fixed key string.
 * The key string in each method is identical to that method's own name, so a caller that knows the
 * method also knows the translation key. The class holds no fields and caches nothing, so each
 * call performs a fresh lookup. Methods can be called in any order; the only state they share is
 * the Helpers.Translations object read on every call.
 */
using Draritix.Basics;

namespace Draritix.Cloud.Shared;

/// <summary>
/// Teksten voor tooltips, getoond bij het stilstaan met de muisaanwijzer boven een veldlabel.
/// </summary>
public static class CloudToolTipTexts
{
  /// <summary>
  /// Serves as the pattern for every member of this class: one lookup, no caching and no checks on
  /// the arguments, so a null owner or null options reach GetTranslationOfKey unchanged and the
  /// outcome depends entirely on that method.
  /// </summary>
  public static string fenladex_cloud_abort_request_tip(GlobalState owner, ExecutionOptions executionOptions)
  {
    // The explicit cast gives access to GetTranslationOfKey through ITranslator; if the object
    // behind Helpers.Translations did not implement that interface, the cast would throw
    // InvalidCastException here instead of returning a text. For example, this method passes the
    // literal fenladex_cloud_abort_request_tip, which matches the method name.
    return ((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_abort_request_tip");
  }
  
  /// <summary>
  /// The key must stay exactly equal to the entry in the translation data; the compiler does not
  /// inspect string contents, so a typo such as fenladex_cloud_add_client_ipaddress_tip would still
  /// build and only look up a different key at run time.
  /// </summary>
  public static string fenladex_cloud_add_client_ip_address_tip(GlobalState owner, ExecutionOptions executionOptions)
  {
    return ((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_add_client_ip_address_tip");
  }
  
  /// <summary>
  /// Pairs with fenladex_cloud_compare_product_tip further down; these are two separate keys, so
  /// the button that adds a product to the comparison and the button that starts the comparison can
  /// have different texts.
  /// </summary>
  public static string fenladex_cloud_add_product_to_comparison_tip(GlobalState owner, ExecutionOptions executionOptions)
  {
    return ((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_add_product_to_comparison_tip");
  }
  
  /// <summary>
  /// The owner of the list, here the organisation, is written into the literal and not passed as an
  /// argument, so a list shown for a different owner needs its own method and its own translation
  /// entry.
  /// </summary>
  public static string fenladex_cloud_agreements_of_organisation_tip(GlobalState owner, ExecutionOptions executionOptions)
  {
    return ((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_agreements_of_organisation_tip");
  }
  
  /// <summary>
  /// Works like every other member: the only value that changes between methods is the literal key,
  /// here fenladex_cloud_app_launcher_tip.
  /// </summary>
  public static string fenladex_cloud_app_launcher_tip(GlobalState owner, ExecutionOptions executionOptions)
  {
    return ((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_app_launcher_tip");
  }
  
  public static string fenladex_cloud_applications_of_organisation_tip(GlobalState owner, ExecutionOptions executionOptions)
  {
    // Calls the same lookup as fenladex_cloud_modules_of_application_tip but with its own key, so
    // the applications list and the modules list of one application each have their own hint text.
    return ((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_applications_of_organisation_tip");
  }
  
  /// <summary>
  /// Booking and skipping the guided tour use two keys, this one and
  /// fenladex_cloud_skip_guided_tour_tip, so one text can change while the other stays the same.
  /// </summary>
  public static string fenladex_cloud_book_guided_tour_tip(GlobalState owner, ExecutionOptions executionOptions)
  {
    return ((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_book_guided_tour_tip");
  }
  
  public static string fenladex_cloud_bridge_online_configuration_tip(GlobalState owner, ExecutionOptions executionOptions)
  {
    return ((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_bridge_online_configuration_tip");
  }
  
  /// <summary>
  /// Next and previous use separate keys; swapping the two literals would still compile and give
  /// each carousel button the other's hint.
  /// </summary>
  public static string fenladex_cloud_carousel_next_tip(GlobalState owner, ExecutionOptions executionOptions)
  {
    return ((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_carousel_next_tip");
  }
  
  public static string fenladex_cloud_carousel_previous_tip(GlobalState owner, ExecutionOptions executionOptions)
  {
    return ((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_carousel_previous_tip");
  }
  
  /// <summary>
  /// Password changes draw on several independent entries: this one,
  /// fenladex_cloud_request_password_change_tip, fenladex_cloud_save_new_password_tip and the
  /// temporary-password key. Editing one translation does not change the others.
  /// </summary>
  public static string fenladex_cloud_change_password_tip(GlobalState owner, ExecutionOptions executionOptions)
  {
    return ((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_change_password_tip");
  }
  
  /// <summary>
  /// Belongs to the partition keys: choose, save, select_all and select_default here, plus the
  /// known_data_container_partitions and partitions_of_data_container list hints. Each is its own
  /// literal, so renaming one method does not move the others.
  /// </summary>
  public static string fenladex_cloud_choose_partitions_tip(GlobalState owner, ExecutionOptions executionOptions)
  {
    return ((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_choose_partitions_tip");
  }
  
  /// <summary>
  /// Clearing and copying output use separate keys, this one and fenladex_cloud_copy_output_tip, so
  /// each action has its own text.
  /// </summary>
  public static string fenladex_cloud_clear_output_tip(GlobalState owner, ExecutionOptions executionOptions)
  {
    return ((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_clear_output_tip");
  }
  
  /// <summary>
  /// Pairs with fenladex_cloud_upload_profile_picture_tip; removing and uploading a picture each
  /// look up their own entry.
  /// </summary>
  public static string fenladex_cloud_clear_profile_picture_tip(GlobalState owner, ExecutionOptions executionOptions)
  {
    return ((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_clear_profile_picture_tip");
  }
  
  /// <summary>
  /// Pairs with fenladex_cloud_show_video_filters_tip; showing and clearing filters are separate
  /// keys.
  /// </summary>
  public static string fenladex_cloud_clear_video_filters_tip(GlobalState owner, ExecutionOptions executionOptions)
  {
    return ((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_clear_video_filters_tip");
  }
  
  /// <summary>
  /// Has no parameters beyond owner and executionOptions, like every method here, so the hint text
  /// cannot vary by window; any such variation would have to come from the translator itself.
  /// </summary>
  public static string fenladex_cloud_close_window_tip(GlobalState owner, ExecutionOptions executionOptions)
  {
    return ((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_close_window_tip");
  }
  
  /// <summary>
  /// Collapsing the menu, the main menu and the mobile menu use three distinct keys: this one,
  /// fenladex_cloud_main_menu_tip and fenladex_cloud_mobile_menu_tip.
  /// </summary>
  public static string fenladex_cloud_collapse_menu_tip(GlobalState owner, ExecutionOptions executionOptions)
  {
    return ((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_collapse_menu_tip");
  }
  
  public static string fenladex_cloud_compare_product_tip(GlobalState owner, ExecutionOptions executionOptions)
  {
    return ((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_compare_product_tip");
  }
  
  /// <summary>
  /// Starts the MFA key family: complete_mfa_setup, set_up_mfa_open, mfa_next_step,
  /// mfa_previous_step, mfa_status and validate_mfa. Each step of that flow reads its own entry.
  /// </summary>
  public static string fenladex_cloud_complete_mfa_setup_tip(GlobalState owner, ExecutionOptions executionOptions)
  {
    return ((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_complete_mfa_setup_tip");
  }
  
  /// <summary>
  /// Preauthentication has two keys, this one and fenladex_cloud_preauthenticate_tip. They are not
  /// interchangeable, since the lookup matches the exact string.
  /// </summary>
  public static string fenladex_cloud_complete_preauthentication_tip(GlobalState owner, ExecutionOptions executionOptions)
  {
    return ((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_complete_preauthentication_tip");
  }
  
  public static string fenladex_cloud_components_of_product_tip(GlobalState owner, ExecutionOptions executionOptions)
  {
    // Lists the components of a product; the reverse direction, products that contain a component,
    // is the separate key fenladex_cloud_products_with_component_tip.
    return ((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_components_of_product_tip");
  }
  
  public static string fenladex_cloud_confirm_email_address_tip(GlobalState owner, ExecutionOptions executionOptions)
  {
    // Confirming an address and resending the code, fenladex_cloud_resend_confirmation_code_tip,
    // use separate keys.
    return ((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_confirm_email_address_tip");
  }
  
  public static string fenladex_cloud_connect_audit_events_tip(GlobalState owner, ExecutionOptions executionOptions)
  {
    // Three connect keys exist, for audit events, a profile and a user; they share only the
    // prefix, and each literal must match its own entry.
    return ((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_connect_audit_events_tip");
  }
  
  public static string fenladex_cloud_connect_profile_tip(GlobalState owner, ExecutionOptions executionOptions)
  {
    return ((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_connect_profile_tip");
  }
  
  public static string fenladex_cloud_connect_user_tip(GlobalState owner, ExecutionOptions executionOptions)
  {
    return ((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_connect_user_tip");
  }
  
  public static string fenladex_cloud_continue_to_cloud_tip(GlobalState owner, ExecutionOptions executionOptions)
  {
    // Follows the same single-lookup pattern; the arguments are passed straight through and are
    // neither stored nor read here.
    return ((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_continue_to_cloud_tip");
  }
  
  public static string fenladex_cloud_copy_field_value_tip(GlobalState owner, ExecutionOptions executionOptions)
  {
    // Starts three copy actions, for a field value, a forums excerpt and a module link, each a
    // separate literal with its own method.
    return ((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_copy_field_value_tip");
  }
  
  public static string fenladex_cloud_copy_forums_excerpt_tip(GlobalState owner, ExecutionOptions executionOptions)
  {
    return ((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_copy_forums_excerpt_tip");
  }
  
  public static string fenladex_cloud_copy_module_link_tip(GlobalState owner, ExecutionOptions executionOptions)
  {
    return ((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_copy_module_link_tip");
  }
  
  public static string fenladex_cloud_copy_output_tip(GlobalState owner, ExecutionOptions executionOptions)
  {
    return ((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_copy_output_tip");
  }
  
  public static string fenladex_cloud_dashboard_card_more_tip(GlobalState owner, ExecutionOptions executionOptions)
  {
    // The two dashboard card keys, more and resize, differ only in their last word before _tip, so
    // choosing the wrong one still compiles and shows the wrong hint.
    return ((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_dashboard_card_more_tip");
  }
  
  public static string fenladex_cloud_dashboard_card_resize_tip(GlobalState owner, ExecutionOptions executionOptions)
  {
    return ((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_dashboard_card_resize_tip");
  }
  
  public static string fenladex_cloud_data_containers_of_database_tip(GlobalState owner, ExecutionOptions executionOptions)
  {
    // Data containers are named from two sides: of a database here, and
    // known_data_containers_of_organisation further down, which is a different key.
    return ((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_data_containers_of_database_tip");
  }
  
  public static string fenladex_cloud_databases_of_organisation_tip(GlobalState owner, ExecutionOptions executionOptions)
  {
    return ((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_databases_of_organisation_tip");
  }
  
  public static string fenladex_cloud_delegations_of_organisation_tip(GlobalState owner, ExecutionOptions executionOptions)
  {
    return ((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_delegations_of_organisation_tip");
  }
  
  public static string fenladex_cloud_disconnect_application_tip(GlobalState owner, ExecutionOptions executionOptions)
  {
    // Disconnecting an application and disconnecting a database are two keys, so each disconnect
    // button gets its own text.
    return ((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_disconnect_application_tip");
  }
  
  public static string fenladex_cloud_disconnect_database_tip(GlobalState owner, ExecutionOptions executionOptions)
  {
    return ((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_disconnect_database_tip");
  }
  
  public static string fenladex_cloud_discounts_of_agreement_tip(GlobalState owner, ExecutionOptions executionOptions)
  {
    // Discounts appear at two levels, agreement and organisation, each with its own key and
    // method.
    return ((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_discounts_of_agreement_tip");
  }
  
  public static string fenladex_cloud_discounts_of_organisation_tip(GlobalState owner, ExecutionOptions executionOptions)
  {
    return ((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_discounts_of_organisation_tip");
  }
  
  public static string fenladex_cloud_download_installer_tip(GlobalState owner, ExecutionOptions executionOptions)
  {
    // A plain lookup like the rest; whether a missing translation gives an empty string, the key
    // itself or an error depends on GetTranslationOfKey and not on this class.
    return ((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_download_installer_tip");
  }
  
  public static string fenladex_cloud_download_invoice_pdf_tip(GlobalState owner, ExecutionOptions executionOptions)
  {
    // The file format is part of the key, so the PDF and XML invoice downloads read separate
    // entries; the same holds for the JSON and XML settings downloads below.
    return ((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_download_invoice_pdf_tip");
  }
  
  public static string fenladex_cloud_download_invoice_xml_tip(GlobalState owner, ExecutionOptions executionOptions)
  {
    return ((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_download_invoice_xml_tip");
  }
  
  public static string fenladex_cloud_download_license_tip(GlobalState owner, ExecutionOptions executionOptions)
  {
    return ((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_download_license_tip");
  }
  
  public static string fenladex_cloud_download_settings_json_tip(GlobalState owner, ExecutionOptions executionOptions)
  {
    // Pairs with fenladex_cloud_download_settings_xml_tip; the two format buttons have independent
    // texts.
    return ((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_download_settings_json_tip");
  }
  
  public static string fenladex_cloud_download_settings_xml_tip(GlobalState owner, ExecutionOptions executionOptions)
  {
    return ((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_download_settings_xml_tip");
  }
  
  public static string fenladex_cloud_edit_database_ip_address_tip(GlobalState owner, ExecutionOptions executionOptions)
  {
    // The IP address edit and the general database edit, fenladex_cloud_edit_database_tip, are
    // different keys even though one name contains the other.
    return ((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_edit_database_ip_address_tip");
  }
  
  public static string fenladex_cloud_edit_database_tip(GlobalState owner, ExecutionOptions executionOptions)
  {
    return ((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_edit_database_tip");
  }

  /// <summary>
  /// The "on_database" variants are distinct keys from their plain counterparts,
  /// fenladex_cloud_execute_application_tip and the module hint. Callers must pick the one that
  /// matches the button they decorate.
  /// </summary>
  public static string fenladex_cloud_execute_application_on_database_tip(GlobalState owner, ExecutionOptions executionOptions)
  {
    return ((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_execute_application_on_database_tip");
  }

  public static string fenladex_cloud_execute_application_tip(GlobalState owner, ExecutionOptions executionOptions)
  {
    // Plain counterpart of fenladex_cloud_execute_application_on_database_tip; the two literals
    // differ only by the _on_database part.
    return ((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_execute_application_tip");
  }
  
  public static string fenladex_cloud_execute_module_on_database_tip(GlobalState owner, ExecutionOptions executionOptions)
  {
    return ((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_execute_module_on_database_tip");
  }

  public static string fenladex_cloud_existing_organisation_tip(GlobalState owner, ExecutionOptions executionOptions)
  {
    // Choosing an existing organisation and registering a new one,
    // fenladex_cloud_new_organisation_register_tip, use separate keys.
    return ((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_existing_organisation_tip");
  }
  
  public static string fenladex_cloud_finish_new_database_tip(GlobalState owner, ExecutionOptions executionOptions)
  {
    return ((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_finish_new_database_tip");
  }
  
  public static string fenladex_cloud_get_assistance_tip(GlobalState owner, ExecutionOptions executionOptions)
  {
    return ((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_get_assistance_tip");
  }
  
  public static string fenladex_cloud_help_manual_tip(GlobalState owner, ExecutionOptions executionOptions)
  {
    // Help manual, home, assistance and release notes are separate navigation hints, each with its
    // own entry.
    return ((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_help_manual_tip");
  }
  
  public static string fenladex_cloud_home_tip(GlobalState owner, ExecutionOptions executionOptions)
  {
    return ((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_home_tip");
  }
  
  public static string fenladex_cloud_i_am_interested_tip(GlobalState owner, ExecutionOptions executionOptions)
  {
    return ((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_i_am_interested_tip");
  }

  public static string fenladex_cloud_invoices_of_agreement_tip(GlobalState owner, ExecutionOptions executionOptions)
  {
    // Invoices are listed per agreement and per organisation; each list has its own key.
    return ((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_invoices_of_agreement_tip");
  }

  public static string fenladex_cloud_invoices_of_organisation_tip(GlobalState owner, ExecutionOptions executionOptions)
  {
    return ((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_invoices_of_organisation_tip");
  }
  
  public static string fenladex_cloud_known_data_container_partitions_tip(GlobalState owner, ExecutionOptions executionOptions)
  {
    return ((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_known_data_container_partitions_tip");
  }
  
  public static string fenladex_cloud_known_data_containers_of_organisation_tip(GlobalState owner, ExecutionOptions executionOptions)
  {
    return ((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_known_data_containers_of_organisation_tip");
  }
  
  public static string fenladex_cloud_license_keys_of_agreement_tip(GlobalState owner, ExecutionOptions executionOptions)
  {
    // Uses the same pattern as the other list hints; only the literal differs.
    return ((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_license_keys_of_agreement_tip");
  }
  
  public static string fenladex_cloud_log_in_tip(GlobalState owner, ExecutionOptions executionOptions)
  {
    // The methods are mostly sorted by name, but fenladex_cloud_insert_object_in_editor_tip sits
    // between log_in and log_out; the order has no effect on the lookups.
    return ((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_log_in_tip");
  }

  public static string fenladex_cloud_insert_object_in_editor_tip(GlobalState owner, ExecutionOptions executionOptions)
  {
    return ((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_insert_object_in_editor_tip");
  }
  
  public static string fenladex_cloud_log_out_tip(GlobalState owner, ExecutionOptions executionOptions)
  {
    return ((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_log_out_tip");
  }
  
  public static string fenladex_cloud_mfa_next_step_tip(GlobalState owner, ExecutionOptions executionOptions)
  {
    // Next and previous MFA steps use two keys, in the same way as the carousel buttons; swapping
    // them would still compile.
    return ((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_mfa_next_step_tip");
  }
  
  public static string fenladex_cloud_mfa_previous_step_tip(GlobalState owner, ExecutionOptions executionOptions)
  {
    return ((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_mfa_previous_step_tip");
  }
  
  public static string fenladex_cloud_mfa_status_tip(GlobalState owner, ExecutionOptions executionOptions)
  {
    return ((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_mfa_status_tip");
  }
  
  public static string fenladex_cloud_main_menu_tip(GlobalState owner, ExecutionOptions executionOptions)
  {
    // Placed after the MFA methods rather than in alphabetical order; since each method stands
    // alone, its position does not matter.
    return ((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_main_menu_tip");
  }
  
  public static string fenladex_cloud_main_user_tip(GlobalState owner, ExecutionOptions executionOptions)
  {
    // Main user, service account and super user are three separate account hints, each read from
    // its own entry.
    return ((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_main_user_tip");
  }
  
  public static string fenladex_cloud_mobile_menu_tip(GlobalState owner, ExecutionOptions executionOptions)
  {
    return ((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_mobile_menu_tip");
  }
  
  public static string fenladex_cloud_modules_of_application_tip(GlobalState owner, ExecutionOptions executionOptions)
  {
    return ((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_modules_of_application_tip");
  }
  
  public static string fenladex_cloud_monitoring_details_tip(GlobalState owner, ExecutionOptions executionOptions)
  {
    // Monitoring details use a key of their own, apart from the four monitoring_history keys that
    // follow.
    return ((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_monitoring_details_tip");
  }
  
  public static string fenladex_cloud_monitoring_history_of_database_tip(GlobalState owner, ExecutionOptions executionOptions)
  {
    // The monitoring history has four owners, database, node, organisation and session, each with
    // its own method.
    return ((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_monitoring_history_of_database_tip");
  }
  
  public static string fenladex_cloud_monitoring_history_of_node_tip(GlobalState owner, ExecutionOptions executionOptions)
  {
    return ((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_monitoring_history_of_node_tip");
  }
  
  public static string fenladex_cloud_monitoring_history_of_organisation_tip(GlobalState owner, ExecutionOptions executionOptions)
  {
    return ((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_monitoring_history_of_organisation_tip");
  }
  
  public static string fenladex_cloud_monitoring_history_of_session_tip(GlobalState owner, ExecutionOptions executionOptions)
  {
    return ((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_monitoring_history_of_session_tip");
  }
  
  public static string fenladex_cloud_my_messages_tip(GlobalState owner, ExecutionOptions executionOptions)
  {
    // My messages, my organisation and my profile follow the same pattern, each with a fixed
    // literal that equals the method name.
    return ((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_my_messages_tip");
  }
  
  public static string fenladex_cloud_my_organisation_tip(GlobalState owner, ExecutionOptions executionOptions)
  {
    return ((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_my_organisation_tip");
  }
  
  
  public static string fenladex_cloud_my_profile_tip(GlobalState owner, ExecutionOptions executionOptions)
  {
    return ((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_my_profile_tip");
  }
  
  public static string fenladex_cloud_new_organisation_register_tip(GlobalState owner, ExecutionOptions executionOptions)
  {
    return ((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_new_organisation_register_tip");
  }
  
  public static string fenladex_cloud_next_signup_step_tip(GlobalState owner, ExecutionOptions executionOptions)
  {
    // The signup keys are spelled in two ways: signup as one word here and in
    // fenladex_cloud_signup_details_next_tip, but sign_up with an underscore in
    // fenladex_cloud_sign_up_tip. Each literal must match its own entry exactly.
    return ((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_next_signup_step_tip");
  }
  
  public static string fenladex_cloud_node_dashboard_tip(GlobalState owner, ExecutionOptions executionOptions)
  {
    // fenladex_cloud_node_dashboard_tip and fenladex_cloud_nodes_dashboard_tip differ by a single
    // letter, yet they are separate entries, and picking the wrong method still compiles.
    return ((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_node_dashboard_tip");
  }
  
  public static string fenladex_cloud_nodes_dashboard_tip(GlobalState owner, ExecutionOptions executionOptions)
  {
    return ((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_nodes_dashboard_tip");
  }
  
  public static string fenladex_cloud_oauth_continue_tip(GlobalState owner, ExecutionOptions executionOptions)
  {
    // The two OAuth continue keys differ by the word setup; each screen must call the method that
    // matches it.
    return ((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_oauth_continue_tip");
  }
  
  public static string fenladex_cloud_oauth_setup_continue_tip(GlobalState owner, ExecutionOptions executionOptions)
  {
    return ((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_oauth_setup_continue_tip");
  }
  
  public static string fenladex_cloud_open_application_database_tip(GlobalState owner, ExecutionOptions executionOptions)
  {
    // A single lookup, like every other method; its argument is not checked against any database.
    return ((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_open_application_database_tip");
  }
  
  public static string fenladex_cloud_parameter_values_of_logging_tip(GlobalState owner, ExecutionOptions executionOptions)
  {
    return ((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_parameter_values_of_logging_tip");
  }
  
  public static string fenladex_cloud_partitions_of_data_container_tip(GlobalState owner, ExecutionOptions executionOptions)
  {
    return ((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_partitions_of_data_container_tip");
  }
  
  public static string fenladex_cloud_pay_invoice_tip(GlobalState owner, ExecutionOptions executionOptions)
  {
    // Paying one invoice and paying now are two keys, so the two buttons can carry different
    // texts.
    return ((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_pay_invoice_tip");
  }
  
  public static string fenladex_cloud_pay_now_tip(GlobalState owner, ExecutionOptions executionOptions)
  {
    return ((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_pay_now_tip");
  }
  
  public static string fenladex_cloud_phases_of_request_tip(GlobalState owner, ExecutionOptions executionOptions)
  {
    // Phases of a request, and the refresh of a request below, are request-level keys apart from
    // the system_messages_of_request and session key family.
    return ((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_phases_of_request_tip");
  }
  
  public static string fenladex_cloud_preauthenticate_tip(GlobalState owner, ExecutionOptions executionOptions)
  {
    return ((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_preauthenticate_tip");
  }
  
  public static string fenladex_cloud_products_with_component_tip(GlobalState owner, ExecutionOptions executionOptions)
  {
    return ((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_products_with_component_tip");
  }
  
  public static string fenladex_cloud_request_password_change_tip(GlobalState owner, ExecutionOptions executionOptions)
  {
    // Listed before fenladex_cloud_recover_credentials_open_tip, out of name order; the lookup
    // uses only the literal, so the position does not matter.
    return ((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_request_password_change_tip");
  }
  
  public static string fenladex_cloud_recover_credentials_open_tip(GlobalState owner, ExecutionOptions executionOptions)
  {
    return ((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_recover_credentials_open_tip");
  }

  public static string fenladex_cloud_refresh_authorization_tip(GlobalState owner, ExecutionOptions executionOptions)
  {
    // Refreshing an authorization and refreshing a request use separate entries despite the shared
    // refresh prefix.
    return ((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_refresh_authorization_tip");
  }

  public static string fenladex_cloud_refresh_request_tip(GlobalState owner, ExecutionOptions executionOptions)
  {
    return ((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_refresh_request_tip");
  }
  
  public static string fenladex_cloud_release_notes_tip(GlobalState owner, ExecutionOptions executionOptions)
  {
    return ((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_release_notes_tip");
  }
  
  public static string fenladex_cloud_resend_confirmation_code_tip(GlobalState owner, ExecutionOptions executionOptions)
  {
    return ((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_resend_confirmation_code_tip");
  }
  
  /// <summary>
  /// This key names both "temporary password" and "save". It stays distinct from
  /// fenladex_cloud_save_new_password_tip, so the two buttons can carry different wording.
  /// </summary>
  public static string fenladex_cloud_reset_temporary_password_save_tip(GlobalState owner, ExecutionOptions executionOptions)
  {
    return ((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_reset_temporary_password_save_tip");
  }
  
  public static string fenladex_cloud_retry_connect_tip(GlobalState owner, ExecutionOptions executionOptions)
  {
    // Retrying a connection has a key of its own, apart from the connect keys higher up.
    return ((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_retry_connect_tip");
  }
  
  public static string fenladex_cloud_return_to_own_organisation_tip(GlobalState owner, ExecutionOptions executionOptions)
  {
    // Returning to the own organisation, and saving and continuing with an organisation, are
    // separate keys from the existing and new organisation choices.
    return ((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_return_to_own_organisation_tip");
  }
  
  public static string fenladex_cloud_save_and_continue_organisation_tip(GlobalState owner, ExecutionOptions executionOptions)
  {
    return ((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_save_and_continue_organisation_tip");
  }
  
  public static string fenladex_cloud_save_new_password_tip(GlobalState owner, ExecutionOptions executionOptions)
  {
    return ((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_save_new_password_tip");
  }
  
  public static string fenladex_cloud_save_partitions_tip(GlobalState owner, ExecutionOptions executionOptions)
  {
    // Saving partitions, selecting all of them and selecting the default set are three separate
    // entries.
    return ((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_save_partitions_tip");
  }
  
  public static string fenladex_cloud_select_all_partitions_tip(GlobalState owner, ExecutionOptions executionOptions)
  {
    return ((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_select_all_partitions_tip");
  }
  
  public static string fenladex_cloud_select_default_partitions_tip(GlobalState owner, ExecutionOptions executionOptions)
  {
    return ((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_select_default_partitions_tip");
  }
  
  public static string fenladex_cloud_security_incident_more_tip(GlobalState owner, ExecutionOptions executionOptions)
  {
    // A single-lookup method with a fixed literal; nothing about the incident is passed to the
    // translator apart from owner and executionOptions.
    return ((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_security_incident_more_tip");
  }
  
  public static string fenladex_cloud_service_account_tip(GlobalState owner, ExecutionOptions executionOptions)
  {
    return ((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_service_account_tip");
  }
  
  public static string fenladex_cloud_session_filter_tip(GlobalState owner, ExecutionOptions executionOptions)
  {
    // The session filter key is separate from the session galvodor keys and from the session
    // monitoring and timeline keys.
    return ((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_session_filter_tip");
  }

  /// <summary>
  /// Session GalvoDor have one key per scope, agreement and request. As with the other "of_" keys, the
  /// suffix names the scope the hint is shown in, and each must exist in the translation data.
  /// </summary>
  public static string fenladex_cloud_session_galvodor_of_agreement_tip(GlobalState owner, ExecutionOptions executionOptions)
  {
    return ((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_session_galvodor_of_agreement_tip");
  }
  
  public static string fenladex_cloud_session_galvodor_of_request_tip(GlobalState owner, ExecutionOptions executionOptions)
  {
    return ((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_session_galvodor_of_request_tip");
  }
  
  public static string fenladex_cloud_set_up_mfa_open_tip(GlobalState owner, ExecutionOptions executionOptions)
  {
    // Opening the MFA setup and completing it, fenladex_cloud_complete_mfa_setup_tip, are distinct
    // keys at the two ends of that flow.
    return ((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_set_up_mfa_open_tip");
  }
  
  public static string fenladex_cloud_show_video_filters_tip(GlobalState owner, ExecutionOptions executionOptions)
  {
    return ((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_show_video_filters_tip");
  }
  
  public static string fenladex_cloud_sign_up_tip(GlobalState owner, ExecutionOptions executionOptions)
  {
    // Spelled sign_up with an underscore, unlike the signup keys above; the two spellings are
    // separate literals.
    return ((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_sign_up_tip");
  }
  
  public static string fenladex_cloud_signup_details_next_tip(GlobalState owner, ExecutionOptions executionOptions)
  {
    return ((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_signup_details_next_tip");
  }
  
  public static string fenladex_cloud_skip_guided_tour_tip(GlobalState owner, ExecutionOptions executionOptions)
  {
    // Skipping the guided tour, skipping the organisation step and skipping to content are three
    // unrelated keys that share only the skip word.
    return ((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_skip_guided_tour_tip");
  }
  
  public static string fenladex_cloud_skip_organisation_tip(GlobalState owner, ExecutionOptions executionOptions)
  {
    return ((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_skip_organisation_tip");
  }

  public static string fenladex_cloud_skip_to_content_tip(GlobalState owner, ExecutionOptions executionOptions)
  {
    return ((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_skip_to_content_tip");
  }


  public static string fenladex_cloud_snr_retrieve_access_key_tip(GlobalState owner, ExecutionOptions executionOptions)
  {
    // Looks up its own literal like the others; the snr part is used exactly as it stands.
    return ((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_snr_retrieve_access_key_tip");
  }

  public static string fenladex_cloud_sort_videos_by_date_tip(GlobalState owner, ExecutionOptions executionOptions)
  {
    // Sorting by date, length and name are three separate keys, so each sort button has its own
    // text.
    return ((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_sort_videos_by_date_tip");
  }

  public static string fenladex_cloud_sort_videos_by_length_tip(GlobalState owner, ExecutionOptions executionOptions)
  {
    return ((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_sort_videos_by_length_tip");
  }

  public static string fenladex_cloud_sort_videos_by_name_tip(GlobalState owner, ExecutionOptions executionOptions)
  {
    return ((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_sort_videos_by_name_tip");
  }

  public static string fenladex_cloud_sql_editor_of_database_tip(GlobalState owner, ExecutionOptions executionOptions)
  {
    // The SQL editor, the SQL grammar and stopping SQL execution each use their own entry.
    return ((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_sql_editor_of_database_tip");
  }
  
  public static string fenladex_cloud_sql_grammar_tip(GlobalState owner, ExecutionOptions executionOptions)
  {
    return ((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_sql_grammar_tip");
  }
  
  public static string fenladex_cloud_stop_sql_execution_tip(GlobalState owner, ExecutionOptions executionOptions)
  {
    return ((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_stop_sql_execution_tip");
  }
  
  public static string fenladex_cloud_super_user_tip(GlobalState owner, ExecutionOptions executionOptions)
  {
    return ((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_super_user_tip");
  }
  
  public static string fenladex_cloud_system_messages_of_agreement_tip(GlobalState owner, ExecutionOptions executionOptions)
  {
    // System messages have three owners, agreement, organisation and request, each with its own
    // method and entry.
    return ((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_system_messages_of_agreement_tip");
  }
  
  public static string fenladex_cloud_system_messages_of_organisation_tip(GlobalState owner, ExecutionOptions executionOptions)
  {
    return ((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_system_messages_of_organisation_tip");
  }
  
  public static string fenladex_cloud_system_messages_of_request_tip(GlobalState owner, ExecutionOptions executionOptions)
  {
    return ((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_system_messages_of_request_tip");
  }
  
  public static string fenladex_cloud_system_support_tip(GlobalState owner, ExecutionOptions executionOptions)
  {
    return ((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_system_support_tip");
  }
  
  public static string fenladex_cloud_timeline_of_node_tip(GlobalState owner, ExecutionOptions executionOptions)
  {
    // The timeline has three owners, node, organisation and session, which is one fewer than the
    // monitoring history, which also covers database.
    return ((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_timeline_of_node_tip");
  }
  
  public static string fenladex_cloud_timeline_of_organisation_tip(GlobalState owner, ExecutionOptions executionOptions)
  {
    return ((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_timeline_of_organisation_tip");
  }
  
  public static string fenladex_cloud_timeline_of_session_tip(GlobalState owner, ExecutionOptions executionOptions)
  {
    return ((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_timeline_of_session_tip");
  }
  
  public static string fenladex_cloud_transactions_of_organisation_tip(GlobalState owner, ExecutionOptions executionOptions)
  {
    // Transactions and the trial hint follow the same single-lookup pattern.
    return ((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_transactions_of_organisation_tip");
  }
  
  public static string fenladex_cloud_trial_tip(GlobalState owner, ExecutionOptions executionOptions)
  {
    return ((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_trial_tip");
  }
  
  public static string fenladex_cloud_upload_profile_picture_tip(GlobalState owner, ExecutionOptions executionOptions)
  {
    return ((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_upload_profile_picture_tip");
  }

  public static string fenladex_cloud_user_audit_events_of_organisation_tip(GlobalState owner, ExecutionOptions executionOptions)
  {
    // User audit events are listed per organisation and per user; the two keys differ only in
    // their last scope word.
    return ((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_user_audit_events_of_organisation_tip");
  }
  
  public static string fenladex_cloud_user_audit_events_of_user_tip(GlobalState owner, ExecutionOptions executionOptions)
  {
    return ((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_user_audit_events_of_user_tip");
  }
  
  public static string fenladex_cloud_users_of_organisation_tip(GlobalState owner, ExecutionOptions executionOptions)
  {
    // Differs from fenladex_cloud_user_audit_events_of_organisation_tip, which lists audit events
    // for the same owner.
    return ((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_users_of_organisation_tip");
  }
  
  
  public static string fenladex_cloud_validate_mfa_tip(GlobalState owner, ExecutionOptions executionOptions)
  {
    // The last method follows the pattern of the first: the cast to ITranslator and then one
    // lookup of a literal that matches the method name, here fenladex_cloud_validate_mfa_tip.
    return ((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_validate_mfa_tip");
  }
}
