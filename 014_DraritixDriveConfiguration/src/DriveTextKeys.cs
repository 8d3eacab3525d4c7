/*
 * Maps string keys to the English texts of the drive app: screen captions, status lines, notices,
 * engine messages, licensing wording and error reports. Each key is a public const string whose
 * value equals its own name, so code refers to a text through the constant and a mistyped key
 * becomes a compile error instead of a failed lookup. The private EnglishTexts dictionary pairs
 * the keys used in its initializer with one text each. The English property returns that same
 * instance, typed as a read-only view. Texts with {0}-style placeholders are composite format
 * strings that the caller fills in.
 */
using System;
using System.Collections.Generic;

namespace Draritix.Drive.Configuration;

/// <summary>
/// The texts of the Draritix Drive app in English, by key. Each text keeps its {0}, {1}, ...
/// placeholders.
/// </summary>
public static class DriveTextKeys
{
    /// <summary>
    /// The constant's value is the key itself and is also the name of the constant. A const string
    /// is copied into each assembly that uses it at compile time. If the value changes while those
    /// assemblies are not rebuilt, they keep looking up the old key. The entry for this key holds
    /// the plain caption "Add a database", which has no placeholder.
    /// </summary>
    public const string fenladex_drv_add_a_database = "fenladex_drv_add_a_database";

    /// <summary>
    /// Back and Next are bare captions with no placeholders, so they can be shown exactly as
    /// returned from the dictionary without calling string.Format.
    /// </summary>
    public const string fenladex_drv_back = "fenladex_drv_back";

    public const string fenladex_drv_next = "fenladex_drv_next";

    /// <summary>
    /// This text has no placeholder. It names the account used for sign-in and the server that
    /// lists the databases, as literal words.
    /// </summary>
    public const string fenladex_drv_draritix_drive_finds_your_databases_on_draritix = "fenladex_drv_draritix_drive_finds_your_databases_on_draritix";

    /// <summary>
    /// This caption is literal. It has a sibling, fenladex_drv_sign_in_to_draritix_cloud, whose
    /// text names a different sign-in target, so the two keys are not interchangeable.
    /// </summary>
    public const string fenladex_drv_sign_in_with_draritix_connect = "fenladex_drv_sign_in_with_draritix_connect";

    /// <summary>
    /// The text is two sentences with no placeholder. It tells the user where a missing database is
    /// made, rather than offering a way to make one here.
    /// </summary>
    public const string fenladex_drv_pick_the_database_to_add_a_database = "fenladex_drv_pick_the_database_to_add_a_database";

    /// <summary>
    /// This is a short hint text with no placeholder, so the caller has no value to fill in.
    /// </summary>
    public const string fenladex_drv_filter_on_name = "fenladex_drv_filter_on_name";

    /// <summary>
    /// The text is a plain caption. Its key ends in a platform name, but the lookup matches only
    /// the whole constant string.
    /// </summary>
    public const string fenladex_drv_manage_databases_in_draritix_cloud = "fenladex_drv_manage_databases_in_draritix_cloud";

    /// <summary>
    /// The key's name stops partway through a word, while the text goes on to the full sentence.
    /// Lookups compare the whole key ordinally, so only the exact constant value finds this entry,
    /// never the wording of the text.
    /// </summary>
    public const string fenladex_drv_its_connections_those_whose_platform_offers_docume = "fenladex_drv_its_connections_those_whose_platform_offers_docume";

    /// <summary>
    /// This is a one-word caption. It is the same word that starts several longer texts, but each
    /// of those has its own key.
    /// </summary>
    public const string fenladex_drv_database = "fenladex_drv_database";

    /// <summary>
    /// The text is a caption with no placeholder. What deleting does is spelled out separately by
    /// fenladex_drv_its_folder_leaves_the_drive, whose text says nothing is removed on the
    /// platform.
    /// </summary>
    public const string fenladex_drv_delete_from_drive = "fenladex_drv_delete_from_drive";

    /// <summary>
    /// Close and Save are literal button captions with no format items.
    /// </summary>
    public const string fenladex_drv_close = "fenladex_drv_close";

    public const string fenladex_drv_save = "fenladex_drv_save";

    /// <summary>
    /// This is a section caption. A longer explanation of what appears under it is held by
    /// fenladex_drv_its_connections_those_whose_platform_offers_docume.
    /// </summary>
    public const string fenladex_drv_connections = "fenladex_drv_connections";

    /// <summary>
    /// This is a section caption. Its companions are
    /// fenladex_drv_the_session_i_os_of_this_database, which explains the counts, and
    /// fenladex_drv_usage_summary, which formats them.
    /// </summary>
    public const string fenladex_drv_usage = "fenladex_drv_usage";

    /// <summary>
    /// The text states that the I/O counts start at zero again when the drive starts. A caller
    /// showing earlier totals next to it would contradict the wording.
    /// </summary>
    public const string fenladex_drv_the_session_i_os_of_this_database = "fenladex_drv_the_session_i_os_of_this_database";

    /// <summary>
    /// This is a heading. The text of the following key explains how unticking a partition leaves
    /// it out.
    /// </summary>
    public const string fenladex_drv_partitions_in_the_drive = "fenladex_drv_partitions_in_the_drive";

    /// <summary>
    /// The text says that a partition added later on the platform is included until it is unticked.
    /// That rule is stated here as wording only; this file does not enforce it.
    /// </summary>
    public const string fenladex_drv_untick_a_partition_such_as_a_division = "fenladex_drv_untick_a_partition_such_as_a_division";

    /// <summary>
    /// This is a plain caption with no placeholder.
    /// </summary>
    public const string fenladex_drv_search_in_drive = "fenladex_drv_search_in_drive";

    /// <summary>
    /// The cause texts label why a connection call was made. Most take one {0}, the item involved:
    /// string.Format(English[fenladex_drv_cause_explorer], "Invoices") gives "Explorer opened
    /// Invoices".
    /// </summary>
    public const string fenladex_drv_cause_explorer = "fenladex_drv_cause_explorer";

    /// <summary>
    /// Here {0} is the file name. For example, "report.pdf" gives "Download report.pdf".
    /// </summary>
    public const string fenladex_drv_cause_download = "fenladex_drv_cause_download";

    /// <summary>
    /// This text takes one {0} and follows the same pattern as the download cause. For example,
    /// "plan.xlsx" gives "Upload plan.xlsx".
    /// </summary>
    public const string fenladex_drv_cause_upload = "fenladex_drv_cause_upload";

    /// <summary>
    /// Here {0} is the new folder's name. For example, "Archive" gives "New folder Archive".
    /// </summary>
    public const string fenladex_drv_cause_newfolder = "fenladex_drv_cause_newfolder";

    /// <summary>
    /// This text takes one {0}. Passing no argument to string.Format makes it throw a
    /// FormatException, because the index 0 has nothing to refer to.
    /// </summary>
    public const string fenladex_drv_cause_delete = "fenladex_drv_cause_delete";

    /// <summary>
    /// This text takes one {0}, the moved item. For example, "notes.txt" gives "Move notes.txt".
    /// </summary>
    public const string fenladex_drv_cause_move = "fenladex_drv_cause_move";

    /// <summary>
    /// Unlike the other cause texts, this one puts a colon before {0}. For example, "budget" gives
    /// "Search: budget".
    /// </summary>
    public const string fenladex_drv_cause_search = "fenladex_drv_cause_search";

    /// <summary>
    /// This is the only cause text here without a placeholder, so it can be shown without
    /// formatting.
    /// </summary>
    public const string fenladex_drv_cause_poller = "fenladex_drv_cause_poller";

    /// <summary>
    /// The drive layer of Connection Monitor; a cause of a connection with no name of its own.
    /// </summary>
    public const string fenladex_drv_cm_drive = "fenladex_drv_cm_drive";

    /// <summary>
    /// The text is the lower-case word "now", so it can sit inside a sentence or a time column
    /// rather than start one.
    /// </summary>
    public const string fenladex_drv_cm_now = "fenladex_drv_cm_now";

    /// <summary>
    /// This is a caption for the activity indicator. Its level names follow, from idle to
    /// saturated.
    /// </summary>
    public const string fenladex_drv_connection_activity = "fenladex_drv_connection_activity";

    /// <summary>
    /// This is a title text. The cm-prefixed keys hold this monitor's column headers and status
    /// lines.
    /// </summary>
    public const string fenladex_drv_connection_monitor = "fenladex_drv_connection_monitor";

    /// <summary>
    /// The five level texts run Idle, Light, Sustained, Heavy and Saturated. Each is a single word
    /// with no placeholder, so any of them can fill the {0} of fenladex_drv_activity_name.
    /// </summary>
    public const string fenladex_drv_activity_idle = "fenladex_drv_activity_idle";

    public const string fenladex_drv_activity_light = "fenladex_drv_activity_light";

    public const string fenladex_drv_activity_sustained = "fenladex_drv_activity_sustained";

    public const string fenladex_drv_activity_heavy = "fenladex_drv_activity_heavy";

    public const string fenladex_drv_activity_saturated = "fenladex_drv_activity_saturated";

    /// <summary>
    /// This text covers both a drive that is not running and one that does not answer. The wording
    /// itself does not tell these two cases apart.
    /// </summary>
    public const string fenladex_drv_activity_unknown = "fenladex_drv_activity_unknown";

    /// <summary>
    /// This text takes three values in argument order. For example, string.Format(text, 40, 60, 3)
    /// gives "40% of the last 60 s in calls, 3 outstanding". The percent sign is literal, so the
    /// caller passes a bare number.
    /// </summary>
    public const string fenladex_drv_activity_tooltip = "fenladex_drv_activity_tooltip";

    /// <summary>
    /// Here {0} is a connection name and {1} a percentage number. For example, ("Sales", 75) gives
    /// "Busiest: Sales (75%)".
    /// </summary>
    public const string fenladex_drv_activity_busiest = "fenladex_drv_activity_busiest";

    /// <summary>
    /// Here {0} takes a level text such as the one for fenladex_drv_activity_heavy, and {1} a
    /// number. For example, ("Heavy", 80) gives "Connection activity: Heavy, 80%".
    /// </summary>
    public const string fenladex_drv_activity_name = "fenladex_drv_activity_name";

    /// <summary>
    /// This is a search box hint for the monitor's call list, with no placeholder.
    /// </summary>
    public const string fenladex_drv_cm_search_calls = "fenladex_drv_cm_search_calls";

    /// <summary>
    /// Only failed and Exclude cached are short captions with no format items.
    /// </summary>
    public const string fenladex_drv_cm_only_failed = "fenladex_drv_cm_only_failed";

    public const string fenladex_drv_cm_exclude_cached = "fenladex_drv_cm_exclude_cached";

    /// <summary>
    /// The texts from Start through Result are one- or two-word headers with no placeholders. The
    /// action header's text is a single letter, so it is much shorter than its key.
    /// </summary>
    public const string fenladex_drv_cm_start = "fenladex_drv_cm_start";

    public const string fenladex_drv_cm_time = "fenladex_drv_cm_time";

    public const string fenladex_drv_cm_connection = "fenladex_drv_cm_connection";

    public const string fenladex_drv_cm_action = "fenladex_drv_cm_action";

    public const string fenladex_drv_cm_address = "fenladex_drv_cm_address";

    public const string fenladex_drv_cm_cause = "fenladex_drv_cm_cause";

    public const string fenladex_drv_cm_result = "fenladex_drv_cm_result";

    /// <summary>
    /// The long form of this wording; fenladex_drv_cm_field_not_asked_for holds a title-case short
    /// form.
    /// </summary>
    public const string fenladex_drv_cm_not_asked_for = "fenladex_drv_cm_not_asked_for";

    /// <summary>
    /// The text says the traffic is coloured by band. It is a legend caption only, and the colours
    /// are not defined in this file.
    /// </summary>
    public const string fenladex_drv_cm_own_traffic = "fenladex_drv_cm_own_traffic";

    /// <summary>
    /// Here {0} is the shown count and {1} the total. For example, (25, 300) gives "25 of 300 calls
    /// shown".
    /// </summary>
    public const string fenladex_drv_cm_shown = "fenladex_drv_cm_shown";

    /// <summary>
    /// This text takes three values. For example, ("10:00", "10:05", 42) gives "Selected 10:00 to
    /// 10:05, 42 calls". The times are inserted as given, so any formatting must be done by the
    /// caller.
    /// </summary>
    public const string fenladex_drv_cm_selected = "fenladex_drv_cm_selected";

    /// <summary>
    /// The text names the key combination literally. A different copy shortcut would need this
    /// wording changed too.
    /// </summary>
    public const string fenladex_drv_cm_copy_hint = "fenladex_drv_cm_copy_hint";

    /// <summary>
    /// Here {0} is a count of minutes. For example, 5 gives "Last 5 minutes".
    /// </summary>
    public const string fenladex_drv_cm_last_minutes = "fenladex_drv_cm_last_minutes";

    /// <summary>
    /// This is a graph caption. It states a per-second unit as literal text.
    /// </summary>
    public const string fenladex_drv_cm_graph = "fenladex_drv_cm_graph";

    /// <summary>
    /// The text says the list keeps showing the last known calls when the drive does not answer.
    /// </summary>
    public const string fenladex_drv_cm_not_answering = "fenladex_drv_cm_not_answering";

    /// <summary>
    /// The texts from Value through Running are title-case field labels such as "Call Number" and
    /// "HTTP Status Code". In wording and case they differ from the sentence-style texts around
    /// them.
    /// </summary>
    public const string fenladex_drv_cm_value = "fenladex_drv_cm_value";

    public const string fenladex_drv_cm_call_id = "fenladex_drv_cm_call_id";

    /// <summary>
    /// The label names UTC literally, so the value shown next to it should already be in UTC for
    /// the label to hold.
    /// </summary>
    public const string fenladex_drv_cm_started_utc = "fenladex_drv_cm_started_utc";

    /// <summary>
    /// The unit ms is part of the label, so the value beside it is a bare number.
    /// </summary>
    public const string fenladex_drv_cm_duration_ms = "fenladex_drv_cm_duration_ms";

    public const string fenladex_drv_cm_http_status = "fenladex_drv_cm_http_status";

    public const string fenladex_drv_cm_field_not_asked_for = "fenladex_drv_cm_field_not_asked_for";

    public const string fenladex_drv_cm_field_failed = "fenladex_drv_cm_field_failed";

    public const string fenladex_drv_cm_field_from_cache = "fenladex_drv_cm_field_from_cache";

    public const string fenladex_drv_cm_field_running = "fenladex_drv_cm_field_running";

    /// <summary>
    /// Account and Sign in are literal captions.
    /// </summary>
    public const string fenladex_drv_account = "fenladex_drv_account";

    public const string fenladex_drv_sign_in = "fenladex_drv_sign_in";

    /// <summary>
    /// This is a caption with no placeholder.
    /// </summary>
    public const string fenladex_drv_disconnect_account = "fenladex_drv_disconnect_account";

    /// <summary>
    /// The texts from Quick links through About and help are navigation captions with no format
    /// items.
    /// </summary>
    public const string fenladex_drv_quick_links = "fenladex_drv_quick_links";

    public const string fenladex_drv_cloud_databases = "fenladex_drv_cloud_databases";

    public const string fenladex_drv_help_on_the_forums = "fenladex_drv_help_on_the_forums";

    public const string fenladex_drv_open_drive_folder = "fenladex_drv_open_drive_folder";

    public const string fenladex_drv_home = "fenladex_drv_home";

    public const string fenladex_drv_navigation = "fenladex_drv_navigation";

    public const string fenladex_drv_sync_activity = "fenladex_drv_sync_activity";

    public const string fenladex_drv_notifications = "fenladex_drv_notifications";

    public const string fenladex_drv_settings = "fenladex_drv_settings";

    public const string fenladex_drv_about_and_help = "fenladex_drv_about_and_help";

    /// <summary>
    /// This is a heading. The empty-state line under it is the next key.
    /// </summary>
    public const string fenladex_drv_sync_status = "fenladex_drv_sync_status";

    /// <summary>
    /// This is the text shown when there is nothing yet, with no placeholder.
    /// </summary>
    public const string fenladex_drv_things_that_need_your_attention_will_show = "fenladex_drv_things_that_need_your_attention_will_show";

    public const string fenladex_drv_view_all = "fenladex_drv_view_all";

    /// <summary>
    /// This is a heading. The empty-state sentence for it is
    /// fenladex_drv_no_database_yet_add_one_with_the.
    /// </summary>
    public const string fenladex_drv_databases_in_your_drive = "fenladex_drv_databases_in_your_drive";

    /// <summary>
    /// The text points to a plus control by name. It is wording only, with no placeholder.
    /// </summary>
    public const string fenladex_drv_no_database_yet_add_one_with_the = "fenladex_drv_no_database_yet_add_one_with_the";

    public const string fenladex_drv_details_usage_and_partitions = "fenladex_drv_details_usage_and_partitions";

    /// <summary>
    /// This text ends in three full stops. Other texts, such as fenladex_drv_syncing, use the
    /// single ellipsis character "…", and the two forms are different strings under ordinal
    /// comparison.
    /// </summary>
    public const string fenladex_drv_opening = "fenladex_drv_opening";

    public const string fenladex_drv_search = "fenladex_drv_search";

    /// <summary>
    /// The text describes double-clicking a result to open it in Explorer. That behaviour is stated
    /// here, not carried out here.
    /// </summary>
    public const string fenladex_drv_searched_through_the_databases_document_types_and = "fenladex_drv_searched_through_the_databases_document_types_and";

    /// <summary>
    /// The text names the key combination Ctrl+C literally. It describes copying all lines when
    /// none is selected.
    /// </summary>
    public const string fenladex_drv_copy_the_selected_lines_or_all_lines = "fenladex_drv_copy_the_selected_lines_or_all_lines";

    public const string fenladex_drv_copy = "fenladex_drv_copy";

    /// <summary>
    /// Name, File size and Status are literal column captions.
    /// </summary>
    public const string fenladex_drv_name = "fenladex_drv_name";

    public const string fenladex_drv_file_size = "fenladex_drv_file_size";

    public const string fenladex_drv_status = "fenladex_drv_status";

    /// <summary>
    /// Done and Busy are single-word status texts with no placeholders.
    /// </summary>
    public const string fenladex_drv_done = "fenladex_drv_done";

    public const string fenladex_drv_busy = "fenladex_drv_busy";

    /// <summary>
    /// The text refers the user to the notifications. It has no placeholder, so it carries no
    /// reason for the failure.
    /// </summary>
    public const string fenladex_drv_failed_see_the_notifications = "fenladex_drv_failed_see_the_notifications";

    /// <summary>
    /// The texts from More actions through Copy path are menu captions with no format items.
    /// </summary>
    public const string fenladex_drv_more_actions = "fenladex_drv_more_actions";

    public const string fenladex_drv_open_in_file_explorer = "fenladex_drv_open_in_file_explorer";

    public const string fenladex_drv_copy_path = "fenladex_drv_copy_path";

    /// <summary>
    /// This is an empty-state sentence for a list of file changes, with no placeholder.
    /// </summary>
    public const string fenladex_drv_files_you_open_save_rename_or_delete = "fenladex_drv_files_you_open_save_rename_or_delete";

    /// <summary>
    /// This is a caption. The next key explains what the full log contains.
    /// </summary>
    public const string fenladex_drv_copy_full_log = "fenladex_drv_copy_full_log";

    public const string fenladex_drv_every_line_of_the_app_and_the = "fenladex_drv_every_line_of_the_app_and_the";

    public const string fenladex_drv_clear = "fenladex_drv_clear";

    /// <summary>
    /// The text contains an apostrophe. In composite format strings only braces are special, so the
    /// apostrophe needs no escaping.
    /// </summary>
    public const string fenladex_drv_you_re_all_caught_up = "fenladex_drv_you_re_all_caught_up";

    public const string fenladex_drv_start_up = "fenladex_drv_start_up";

    /// <summary>
    /// Both start-up option texts are literal captions.
    /// </summary>
    public const string fenladex_drv_start_draritix_drive_when_you_sign_in = "fenladex_drv_start_draritix_drive_when_you_sign_in";

    public const string fenladex_drv_open_this_window_when_it_starts = "fenladex_drv_open_this_window_when_it_starts";

    /// <summary>
    /// The text explains that closing the window keeps the drive running in the tray and that Quit
    /// ends it.
    /// </summary>
    public const string fenladex_drv_started_with_windows_draritix_drive_waits_in = "fenladex_drv_started_with_windows_draritix_drive_waits_in";

    public const string fenladex_drv_advanced_settings = "fenladex_drv_advanced_settings";

    /// <summary>
    /// This is the caption of the setting that allows changes on the platforms. The next key
    /// describes the off state.
    /// </summary>
    public const string fenladex_drv_allow_changes_in_the_platforms_create_rename = "fenladex_drv_allow_changes_in_the_platforms_create_rename";

    /// <summary>
    /// The text says the read-only state applies to every database. That scope is stated as
    /// wording, not enforced by this file.
    /// </summary>
    public const string fenladex_drv_off_the_drive_is_read_only_files = "fenladex_drv_off_the_drive_is_read_only_files";

    /// <summary>
    /// The trace setting captions have no placeholders.
    /// </summary>
    public const string fenladex_drv_trace_active = "fenladex_drv_trace_active";

    public const string fenladex_drv_trace_to_file_active = "fenladex_drv_trace_to_file_active";

    public const string fenladex_drv_trace_folder = "fenladex_drv_trace_folder";

    public const string fenladex_drv_open_trace_folder = "fenladex_drv_open_trace_folder";

    /// <summary>
    /// This is a long explanation with no placeholder. It says a trace change applies at once and
    /// lasts until the app is closed.
    /// </summary>
    public const string fenladex_drv_trace_explained = "fenladex_drv_trace_explained";

    /// <summary>
    /// Here {0} takes the reason. For example, "access denied" gives "The trace settings could not
    /// be applied: access denied". In the texts shown, the digit after par matches the number of
    /// placeholders.
    /// </summary>
    public const string fenladex_drv_trace_not_applied_par1 = "fenladex_drv_trace_not_applied_par1";

    /// <summary>
    /// This text has no placeholder. It covers the case where the drive itself did not take the new
    /// trace settings.
    /// </summary>
    public const string fenladex_drv_trace_not_applied_by_the_drive = "fenladex_drv_trace_not_applied_by_the_drive";

    /// <summary>
    /// This text takes two values in order, folder then reason. For example, ("Trace", "not found")
    /// gives "The trace folder Trace could not be opened: not found".
    /// </summary>
    public const string fenladex_drv_trace_folder_not_opened_par2 = "fenladex_drv_trace_folder_not_opened_par2";

    /// <summary>
    /// The text asks for a path that starts with a drive or a server. It is wording only; no path
    /// check is done here.
    /// </summary>
    public const string fenladex_drv_trace_folder_needs_full_path = "fenladex_drv_trace_folder_needs_full_path";

    /// <summary>
    /// These are two labels that tell the app's trace file apart from the drive's.
    /// </summary>
    public const string fenladex_drv_trace_file_of_app = "fenladex_drv_trace_file_of_app";

    public const string fenladex_drv_trace_file_of_drive = "fenladex_drv_trace_file_of_drive";

    public const string fenladex_drv_about_draritix_drive = "fenladex_drv_about_draritix_drive";

    public const string fenladex_drv_your_draritix_universalsql_platforms_as_a_folder = "fenladex_drv_your_draritix_universalsql_platforms_as_a_folder";

    public const string fenladex_drv_draritix_cloud = "fenladex_drv_draritix_cloud";

    public const string fenladex_drv_c_copyright_2004_2026_draritix_software_b = "fenladex_drv_c_copyright_2004_2026_draritix_software_b";

    public const string fenladex_drv_your_account = "fenladex_drv_your_account";

    /// <summary>
    /// The captions of the add-a-database steps have no format items.
    /// </summary>
    public const string fenladex_drv_choose_a_database = "fenladex_drv_choose_a_database";

    public const string fenladex_drv_check_and_add = "fenladex_drv_check_and_add";

    public const string fenladex_drv_add_to_drive = "fenladex_drv_add_to_drive";

    /// <summary>
    /// Here {0} is the account name. For example, "user1" gives "Signed in as user1.", with the
    /// full stop included in the text.
    /// </summary>
    public const string fenladex_drv_signed_in_as = "fenladex_drv_signed_in_as";

    /// <summary>
    /// This text has no placeholder. It is the counterpart of the signed-in text for the case with
    /// no account.
    /// </summary>
    public const string fenladex_drv_you_are_not_signed_in_yet = "fenladex_drv_you_are_not_signed_in_yet";

    /// <summary>
    /// The text ends with three full stops to show work in progress, and has no placeholder.
    /// </summary>
    public const string fenladex_drv_asking_credentials_server_for_connections = "fenladex_drv_asking_credentials_server_for_connections";

    /// <summary>
    /// The text says the drive restarts to show the added database. That restart is stated here as
    /// wording only.
    /// </summary>
    public const string fenladex_drv_ready_to_add_the_drive_restarts = "fenladex_drv_ready_to_add_the_drive_restarts";

    /// <summary>
    /// This is the refusal wording for a database whose platforms offer no documents, with no
    /// placeholder.
    /// </summary>
    public const string fenladex_drv_none_of_its_platforms_offers_documents = "fenladex_drv_none_of_its_platforms_offers_documents";

    /// <summary>
    /// The texts from Open Draritix Drive through Quit Draritix Drive are menu captions with no
    /// format items.
    /// </summary>
    public const string fenladex_drv_open_draritix_drive = "fenladex_drv_open_draritix_drive";

    public const string fenladex_drv_pause = "fenladex_drv_pause";

    public const string fenladex_drv_resume = "fenladex_drv_resume";

    public const string fenladex_drv_quit_draritix_drive = "fenladex_drv_quit_draritix_drive";

    /// <summary>
    /// The text says connections and partitions show only after the drive has opened the database.
    /// </summary>
    public const string fenladex_drv_connections_show_once_opened = "fenladex_drv_connections_show_once_opened";

    /// <summary>
    /// This is a confirmation caption with no placeholder. It asks for a second click instead of
    /// showing a dialog.
    /// </summary>
    public const string fenladex_drv_click_again_to_delete = "fenladex_drv_click_again_to_delete";

    /// <summary>
    /// The text limits what deleting means: the folder leaves the drive and nothing is removed
    /// elsewhere.
    /// </summary>
    public const string fenladex_drv_its_folder_leaves_the_drive = "fenladex_drv_its_folder_leaves_the_drive";

    /// <summary>
    /// Paused, Syncing and Up to date are state captions. The syncing text ends in the single
    /// character "…".
    /// </summary>
    public const string fenladex_drv_paused = "fenladex_drv_paused";

    public const string fenladex_drv_syncing = "fenladex_drv_syncing";

    public const string fenladex_drv_up_to_date = "fenladex_drv_up_to_date";

    /// <summary>
    /// A separate singular text next to fenladex_drv_n_files ("{0} files"); the caller picks one for a
    /// count of one. The same pairing holds for the minute, hour and attention texts.
    /// </summary>
    public const string fenladex_drv_one_file = "fenladex_drv_one_file";

    /// <summary>
    /// Here {0} is the count. For example, 3 gives "3 files". No N0 format is given, so 1500 shows
    /// as "1500 files" with no group separator.
    /// </summary>
    public const string fenladex_drv_n_files = "fenladex_drv_n_files";

    /// <summary>
    /// This is the text for a drive that has never synced, with no placeholder.
    /// </summary>
    public const string fenladex_drv_nothing_synced_yet = "fenladex_drv_nothing_synced_yet";

    /// <summary>
    /// The single {0} receives a whole relative-time text, not a number. For example, the text of
    /// fenladex_drv_an_hour_ago gives "Synced an hour ago".
    /// </summary>
    public const string fenladex_drv_synced_ago = "fenladex_drv_synced_ago";

    /// <summary>
    /// The "ago" texts fill the {0} of fenladex_drv_synced_ago, giving, for example, "Synced 5 minutes
    /// ago".
    /// </summary>
    public const string fenladex_drv_less_than_a_minute_ago = "fenladex_drv_less_than_a_minute_ago";

    /// <summary>
    /// The "ago" texts are lower case because they follow "Synced". Used on their own, they would
    /// start with a small letter.
    /// </summary>
    public const string fenladex_drv_a_minute_ago = "fenladex_drv_a_minute_ago";

    /// <summary>
    /// Here {0} is a minute count. For example, 5 gives "5 minutes ago".
    /// </summary>
    public const string fenladex_drv_n_minutes_ago = "fenladex_drv_n_minutes_ago";

    public const string fenladex_drv_an_hour_ago = "fenladex_drv_an_hour_ago";

    /// <summary>
    /// Here {0} is an hour count. The text of this key filled with 2 and then put into the synced
    /// text gives "Synced 2 hours ago".
    /// </summary>
    public const string fenladex_drv_n_hours_ago = "fenladex_drv_n_hours_ago";

    /// <summary>
    /// This text has no placeholder, so a gap of any length beyond a day shows the same words.
    /// </summary>
    public const string fenladex_drv_more_than_a_day_ago = "fenladex_drv_more_than_a_day_ago";

    /// <summary>
    /// This is the search message while the drive is paused, with no placeholder.
    /// </summary>
    public const string fenladex_drv_paused_start_to_search = "fenladex_drv_paused_start_to_search";

    /// <summary>
    /// Here {0} is the query, and the quotes around it are literal. For example, "invoice" gives
    /// "Searching for 'invoice'...".
    /// </summary>
    public const string fenladex_drv_searching_for = "fenladex_drv_searching_for";

    /// <summary>
    /// The text allows that the drive may still be starting. It has no placeholder.
    /// </summary>
    public const string fenladex_drv_drive_did_not_answer = "fenladex_drv_drive_did_not_answer";

    /// <summary>
    /// This text takes one {0}, the query, shown inside literal single quotes.
    /// </summary>
    public const string fenladex_drv_nothing_found_for = "fenladex_drv_nothing_found_for";

    /// <summary>
    /// Here {0} is the count and {1} the query. For example, (12, "invoice") gives "12 found for
    /// 'invoice'.".
    /// </summary>
    public const string fenladex_drv_n_found_for = "fenladex_drv_n_found_for";

    /// <summary>
    /// This has the same two placeholders as the previous text, with the number 200 written
    /// literally. For example, (350, "invoice") gives "350 found for 'invoice'; the first 200 are
    /// shown.".
    /// </summary>
    public const string fenladex_drv_n_found_for_first_200 = "fenladex_drv_n_found_for_first_200";

    /// <summary>
    /// Here {0} is the name to greet. For example, "user1" gives "Hi, user1!".
    /// </summary>
    public const string fenladex_drv_hi_user = "fenladex_drv_hi_user";

    public const string fenladex_drv_not_signed_in = "fenladex_drv_not_signed_in";

    /// <summary>
    /// This text takes two values: {0} is the account and {1} where it is signed in.
    /// </summary>
    public const string fenladex_drv_signed_in_as_at = "fenladex_drv_signed_in_as_at";

    /// <summary>
    /// Both server texts need two arguments, {0} for the sign-in service and {1} for the
    /// credentials server. Passing only one makes string.Format throw a FormatException.
    /// </summary>
    public const string fenladex_drv_not_signed_in_servers = "fenladex_drv_not_signed_in_servers";

    public const string fenladex_drv_servers = "fenladex_drv_servers";

    /// <summary>
    /// This text has no placeholder. It is the status line when the drive has no database.
    /// </summary>
    public const string fenladex_drv_no_database_added_yet = "fenladex_drv_no_database_added_yet";

    /// <summary>
    /// The running and paused headings are literal. The detail lines under them follow.
    /// </summary>
    public const string fenladex_drv_your_drive_is_running = "fenladex_drv_your_drive_is_running";

    public const string fenladex_drv_your_drive_is_paused = "fenladex_drv_your_drive_is_paused";

    /// <summary>
    /// This text takes two values. The read-only variant on the next key has the same two
    /// placeholders in the same order, so a caller can switch between them without changing its
    /// arguments.
    /// </summary>
    public const string fenladex_drv_running_in_changes_written = "fenladex_drv_running_in_changes_written";

    public const string fenladex_drv_running_in_read_only = "fenladex_drv_running_in_read_only";

    /// <summary>
    /// This text has no placeholder. It refers to a play button by its symbol's name.
    /// </summary>
    public const string fenladex_drv_press_play_to_start_again = "fenladex_drv_press_play_to_start_again";

    /// <summary>
    /// This text has no placeholder. It names Settings as the place to add a database.
    /// </summary>
    public const string fenladex_drv_sign_in_and_add_a_database = "fenladex_drv_sign_in_and_add_a_database";

    /// <summary>
    /// This is the singular text for a count of one. The plural on the next key takes the count in
    /// {0}. For example, 4 gives "4 things need your attention".
    /// </summary>
    public const string fenladex_drv_one_thing_needs_attention = "fenladex_drv_one_thing_needs_attention";

    public const string fenladex_drv_n_things_need_attention = "fenladex_drv_n_things_need_attention";

    /// <summary>
    /// This text has no placeholder. It is shown before the drive has opened the database.
    /// </summary>
    public const string fenladex_drv_no_usage_yet = "fenladex_drv_no_usage_yet";

    /// <summary>
    /// The numbers {0:N0} and {3:N0} get group separators and no decimals from the culture used.
    /// For example, under en-US, (12345, "1.2 MB", "3.4 MB", 678) gives "12,345 calls to the
    /// platform, 1.2 MB sent and 3.4 MB received since the drive started; 678 requests of the
    /// drive.". A string passed for {0} ignores N0, because string does not implement IFormattable.
    /// </summary>
    public const string fenladex_drv_usage_summary = "fenladex_drv_usage_summary";

    /// <summary>
    /// The text is lower case so it can sit inside a longer line.
    /// </summary>
    public const string fenladex_drv_no_partitions = "fenladex_drv_no_partitions";

    /// <summary>
    /// Here {0} takes the partitions listed and {1} the number left over. For example, ("A, B", 4)
    /// gives "A, B and 4 more".
    /// </summary>
    public const string fenladex_drv_partitions_and_more = "fenladex_drv_partitions_and_more";

    /// <summary>
    /// N0 applies the culture's group separator. For example, 1500 under en-US gives "1,500
    /// partitions".
    /// </summary>
    public const string fenladex_drv_n_partitions = "fenladex_drv_n_partitions";

    /// <summary>
    /// This text has no placeholder. It says the platform shows at the next start.
    /// </summary>
    public const string fenladex_drv_platform_not_known_yet = "fenladex_drv_platform_not_known_yet";

    /// <summary>
    /// Here {0} is a name, placed before a colon. For example, "Sales" gives "Sales: no files to
    /// show".
    /// </summary>
    public const string fenladex_drv_provider_no_files = "fenladex_drv_provider_no_files";

    /// <summary>
    /// The texts from Download cancelled through Delete refused are single status phrases with no
    /// placeholders. The uploading text ends in the character "…".
    /// </summary>
    public const string fenladex_drv_download_cancelled = "fenladex_drv_download_cancelled";

    public const string fenladex_drv_downloaded = "fenladex_drv_downloaded";

    public const string fenladex_drv_uploading = "fenladex_drv_uploading";

    public const string fenladex_drv_uploaded = "fenladex_drv_uploaded";

    public const string fenladex_drv_upload_failed = "fenladex_drv_upload_failed";

    public const string fenladex_drv_deleted = "fenladex_drv_deleted";

    public const string fenladex_drv_delete_refused = "fenladex_drv_delete_refused";

    /// <summary>
    /// These two status texts describe where a removed item went. They have no placeholders.
    /// </summary>
    public const string fenladex_drv_moved_to_the_recycle_bin = "fenladex_drv_moved_to_the_recycle_bin";

    public const string fenladex_drv_moved_out_of_the_drive = "fenladex_drv_moved_out_of_the_drive";

    /// <summary>
    /// Both texts take one {0}, the new name or place. For example, "draft.docx" gives "Renamed to
    /// draft.docx".
    /// </summary>
    public const string fenladex_drv_renamed_to = "fenladex_drv_renamed_to";

    public const string fenladex_drv_moved_to = "fenladex_drv_moved_to";

    /// <summary>
    /// Here {0} names the action, placed before a colon. For example, "Rename" gives "Rename:
    /// refused". The failed form is fenladex_drv_action_failed.
    /// </summary>
    public const string fenladex_drv_action_refused = "fenladex_drv_action_refused";

    /// <summary>
    /// This is the language setting caption, with no placeholder.
    /// </summary>
    public const string fenladex_drv_language = "fenladex_drv_language";

    /// <summary>
    /// Here {0} is put inside parentheses. For example, "English" gives "Language of Windows
    /// (English)".
    /// </summary>
    public const string fenladex_drv_language_of_windows = "fenladex_drv_language_of_windows";

    /// <summary>
    /// The text says untranslated texts show in English. This dictionary is the English set those
    /// texts fall back to.
    /// </summary>
    public const string fenladex_drv_language_explained = "fenladex_drv_language_explained";

    /// <summary>
    /// Folder created and Folder not created are a matched pair of result texts with no
    /// placeholders.
    /// </summary>
    public const string fenladex_drv_folder_created = "fenladex_drv_folder_created";

    public const string fenladex_drv_folder_not_created = "fenladex_drv_folder_not_created";

    /// <summary>
    /// The text is the same as the text of fenladex_drv_availability_always_kept. They are still
    /// separate keys, so changing one leaves the other as it is.
    /// </summary>
    public const string fenladex_drv_always_kept_on_this_device = "fenladex_drv_always_kept_on_this_device";

    /// <summary>
    /// This is a result text with no placeholder.
    /// </summary>
    public const string fenladex_drv_space_freed = "fenladex_drv_space_freed";

    /// <summary>
    /// This text follows the same pattern as fenladex_drv_action_refused. For example, "Upload"
    /// gives "Upload: failed".
    /// </summary>
    public const string fenladex_drv_action_failed = "fenladex_drv_action_failed";

    /// <summary>
    /// These four texts report how a change from the platform was handled on this computer. None of
    /// them takes a placeholder.
    /// </summary>
    public const string fenladex_drv_updated_from_the_platform = "fenladex_drv_updated_from_the_platform";

    public const string fenladex_drv_not_updated_from_the_platform = "fenladex_drv_not_updated_from_the_platform";

    public const string fenladex_drv_removed_as_in_the_platform = "fenladex_drv_removed_as_in_the_platform";

    public const string fenladex_drv_not_removed = "fenladex_drv_not_removed";

    /// <summary>
    /// {0} is the name of the kept copy. The engine variant, fenladex_drv_engine_conflict_kept_as, has
    /// the same placeholder but a lower-case opening, so a caller can put text in front of it.
    /// </summary>
    public const string fenladex_drv_conflict_kept_as = "fenladex_drv_conflict_kept_as";

    /// <summary>
    /// This text has no placeholder. It pairs with the restored text that follows, which reports
    /// the later outcome.
    /// </summary>
    public const string fenladex_drv_kept_until_the_next_start = "fenladex_drv_kept_until_the_next_start";

    public const string fenladex_drv_restored_after_a_restart = "fenladex_drv_restored_after_a_restart";

    /// <summary>
    /// The demo texts are literal. The explanation says demo files are kept in memory and start
    /// afresh with the drive.
    /// </summary>
    public const string fenladex_drv_demo_files = "fenladex_drv_demo_files";

    public const string fenladex_drv_add_demo_database = "fenladex_drv_add_demo_database";

    public const string fenladex_drv_demo_database_explained = "fenladex_drv_demo_database_explained";

    /// <summary>
    /// Here {0} is the current step and {1} the total. For example, (2, 3) gives "Step 2 of 3".
    /// </summary>
    public const string fenladex_drv_step_of = "fenladex_drv_step_of";

    /// <summary>
    /// This is a caption with no placeholder.
    /// </summary>
    public const string fenladex_drv_refresh_the_list = "fenladex_drv_refresh_the_list";

    /// <summary>
    /// The text ends in three full stops, as the other loading texts in this file do.
    /// </summary>
    public const string fenladex_drv_loading_your_databases = "fenladex_drv_loading_your_databases";

    /// <summary>
    /// The two empty-list texts tell apart having no databases at all and having added every one
    /// already.
    /// </summary>
    public const string fenladex_drv_no_databases_on_credentials_server = "fenladex_drv_no_databases_on_credentials_server";

    public const string fenladex_drv_all_databases_in_the_drive = "fenladex_drv_all_databases_in_the_drive";

    /// <summary>
    /// Here {0} is the filter text inside literal quotes. For example, "sales" gives "No database
    /// matches 'sales'.".
    /// </summary>
    public const string fenladex_drv_no_database_matches = "fenladex_drv_no_database_matches";

    /// <summary>
    /// This is a hint text with no placeholder.
    /// </summary>
    public const string fenladex_drv_opens_in_your_browser = "fenladex_drv_opens_in_your_browser";

    /// <summary>
    /// Starting and Stopping end in the single character "…". The headings and explanation that
    /// follow are literal.
    /// </summary>
    public const string fenladex_drv_starting = "fenladex_drv_starting";

    public const string fenladex_drv_stopping = "fenladex_drv_stopping";

    public const string fenladex_drv_your_drive_is_starting = "fenladex_drv_your_drive_is_starting";

    public const string fenladex_drv_your_drive_is_stopping = "fenladex_drv_your_drive_is_stopping";

    public const string fenladex_drv_starting_explained = "fenladex_drv_starting_explained";

    /// <summary>
    /// The texts up to the menu caption cover changes refused because the drive is read-only. None
    /// takes a placeholder.
    /// </summary>
    public const string fenladex_drv_not_uploaded_read_only = "fenladex_drv_not_uploaded_read_only";

    public const string fenladex_drv_not_created_read_only = "fenladex_drv_not_created_read_only";

    public const string fenladex_drv_files_not_uploaded_read_only = "fenladex_drv_files_not_uploaded_read_only";

    /// <summary>
    /// This menu caption ends in the character "…", not three full stops.
    /// </summary>
    public const string fenladex_drv_allow_changes_menu = "fenladex_drv_allow_changes_menu";

    /// <summary>
    /// This is a full sentence for a dialog. The shorter lower-case fragment for the same failure
    /// is fenladex_drv_engine_not_downloaded.
    /// </summary>
    public const string fenladex_drv_engine_cannot_download_file = "fenladex_drv_engine_cannot_download_file";

    /// <summary>
    /// The engine fragments start lower case and have no placeholder, so the caller must supply the
    /// item name in front of them.
    /// </summary>
    public const string fenladex_drv_engine_not_downloaded = "fenladex_drv_engine_not_downloaded";

    public const string fenladex_drv_engine_not_listed = "fenladex_drv_engine_not_listed";

    /// <summary>
    /// The text says the folder is rebuilt at the next start of the drive. That is a promise in
    /// wording only, not code in this file.
    /// </summary>
    public const string fenladex_drv_engine_listed_elsewhere = "fenladex_drv_engine_listed_elsewhere";

    /// <summary>
    /// The dialog forms are full sentences. The matching fragments follow as
    /// fenladex_drv_engine_delete_refused and fenladex_drv_engine_rename_refused.
    /// </summary>
    public const string fenladex_drv_engine_delete_refused_dialog = "fenladex_drv_engine_delete_refused_dialog";

    public const string fenladex_drv_engine_rename_refused_dialog = "fenladex_drv_engine_rename_refused_dialog";

    public const string fenladex_drv_engine_delete_refused = "fenladex_drv_engine_delete_refused";

    public const string fenladex_drv_engine_rename_refused = "fenladex_drv_engine_rename_refused";

    /// <summary>
    /// The read-only, kept and plain upload fragments tell the user three different outcomes for a
    /// file that was not uploaded.
    /// </summary>
    public const string fenladex_drv_engine_not_uploaded_read_only = "fenladex_drv_engine_not_uploaded_read_only";

    public const string fenladex_drv_engine_not_uploaded_kept = "fenladex_drv_engine_not_uploaded_kept";

    public const string fenladex_drv_engine_not_created_read_only = "fenladex_drv_engine_not_created_read_only";

    public const string fenladex_drv_engine_not_created = "fenladex_drv_engine_not_created";

    public const string fenladex_drv_engine_not_uploaded = "fenladex_drv_engine_not_uploaded";

    public const string fenladex_drv_engine_conflict_kept_as = "fenladex_drv_engine_conflict_kept_as";

    /// <summary>
    /// This is the fallback to the conflict text when no copy could be made. It has no placeholder,
    /// because there is no copy name to show.
    /// </summary>
    public const string fenladex_drv_engine_conflict_not_kept = "fenladex_drv_engine_conflict_not_kept";

    /// <summary>
    /// Here {0} is a count. For example, 3 gives "3 items of Draritix Drive could not be synced;
    /// the app shows which.".
    /// </summary>
    public const string fenladex_drv_engine_items_not_synced = "fenladex_drv_engine_items_not_synced";

    /// <summary>
    /// This is a caption with no placeholder.
    /// </summary>
    public const string fenladex_drv_open_online = "fenladex_drv_open_online";

    /// <summary>
    /// The engine's four status texts have no placeholders. The paused text tells the user how to
    /// resume.
    /// </summary>
    public const string fenladex_drv_engine_status_up_to_date = "fenladex_drv_engine_status_up_to_date";

    public const string fenladex_drv_engine_status_syncing = "fenladex_drv_engine_status_syncing";

    public const string fenladex_drv_engine_status_problems = "fenladex_drv_engine_status_problems";

    public const string fenladex_drv_engine_status_paused = "fenladex_drv_engine_status_paused";

    /// <summary>
    /// The texts up to the show-problems caption are engine menu captions with no format items.
    /// </summary>
    public const string fenladex_drv_engine_open_app = "fenladex_drv_engine_open_app";

    public const string fenladex_drv_engine_open_folder = "fenladex_drv_engine_open_folder";

    public const string fenladex_drv_engine_show_problems = "fenladex_drv_engine_show_problems";

    /// <summary>
    /// This key lacks the segment its neighbours share, but like every key its value equals its own
    /// name. The text is the single word "Explorer".
    /// </summary>
    public const string fenladex_explorer = "fenladex_explorer";

    /// <summary>
    /// This is a setting caption. The explanation that follows says Windows asks once per user for
    /// an administrator's permission.
    /// </summary>
    public const string fenladex_drv_status_in_explorer = "fenladex_drv_status_in_explorer";

    public const string fenladex_drv_status_in_explorer_explained = "fenladex_drv_status_in_explorer_explained";

    /// <summary>
    /// This text has no placeholder. It tells the user how to be asked again after declining.
    /// </summary>
    public const string fenladex_drv_status_in_explorer_declined = "fenladex_drv_status_in_explorer_declined";

    /// <summary>
    /// The sign-in dialog texts are literal. The explanation states where the password is kept and
    /// what it is used for.
    /// </summary>
    public const string fenladex_drv_sign_in_to_draritix_cloud = "fenladex_drv_sign_in_to_draritix_cloud";

    public const string fenladex_drv_sign_in_password_explained = "fenladex_drv_sign_in_password_explained";

    public const string fenladex_drv_user_name = "fenladex_drv_user_name";

    public const string fenladex_drv_password = "fenladex_drv_password";

    public const string fenladex_drv_cancel = "fenladex_drv_cancel";

    /// <summary>
    /// Yes and No are bare captions, not tied to the question text on the next key.
    /// </summary>
    public const string fenladex_drv_yes = "fenladex_drv_yes";

    public const string fenladex_drv_no = "fenladex_drv_no";

    /// <summary>
    /// The 90 days are written into the text and are not a placeholder. The wording does not change
    /// with any setting.
    /// </summary>
    public const string fenladex_drv_discover_again_question = "fenladex_drv_discover_again_question";

    /// <summary>
    /// Here {0} takes the reason. For example, "wrong password" gives "Signing in did not succeed:
    /// wrong password".
    /// </summary>
    public const string fenladex_drv_sign_in_not_accepted = "fenladex_drv_sign_in_not_accepted";

    /// <summary>
    /// This is a search hint for the partition list.
    /// </summary>
    public const string fenladex_drv_find_a_partition = "fenladex_drv_find_a_partition";

    /// <summary>
    /// Both numbers use N0. For example, (12, 1500) under en-US gives "12 of 1,500 partitions in
    /// the drive".
    /// </summary>
    public const string fenladex_drv_partitions_count = "fenladex_drv_partitions_count";

    /// <summary>
    /// Here {0:N0} is the count shown. For example, 1500 gives "1,500 shown".
    /// </summary>
    public const string fenladex_drv_partitions_shown = "fenladex_drv_partitions_shown";

    /// <summary>
    /// All, None and Default are button captions. The next key explains that they act only on the
    /// partitions shown.
    /// </summary>
    public const string fenladex_drv_partitions_all = "fenladex_drv_partitions_all";

    public const string fenladex_drv_partitions_none = "fenladex_drv_partitions_none";

    public const string fenladex_drv_partitions_default = "fenladex_drv_partitions_default";

    public const string fenladex_drv_partitions_buttons_explained = "fenladex_drv_partitions_buttons_explained";

    /// <summary>
    /// This marker text is lower case so it can follow a partition's name.
    /// </summary>
    public const string fenladex_drv_partition_default_marker = "fenladex_drv_partition_default_marker";

    /// <summary>
    /// Here {0} is the filter inside literal quotes. For example, "NL" gives "No partition matches
    /// 'NL'.".
    /// </summary>
    public const string fenladex_drv_no_partition_matches = "fenladex_drv_no_partition_matches";

    // "Where is the database?", the question of the step of adding a database; the two
    // answers below; and the notice when the computer holds no database the app can add.
    public const string fenladex_drv_where_is_the_database = "fenladex_drv_where_is_the_database";

    /// <summary>
    /// The two sources each have a caption and an explanation. Only the local explanation takes
    /// {0}, the folder holding the settings files.
    /// </summary>
    public const string fenladex_drv_source_cloud = "fenladex_drv_source_cloud";

    public const string fenladex_drv_source_cloud_explained = "fenladex_drv_source_cloud_explained";

    public const string fenladex_drv_source_local = "fenladex_drv_source_local";

    public const string fenladex_drv_source_local_explained = "fenladex_drv_source_local_explained";

    /// <summary>
    /// This is the instruction for the local source, with no placeholder.
    /// </summary>
    public const string fenladex_drv_pick_a_database_of_this_computer = "fenladex_drv_pick_a_database_of_this_computer";

    /// <summary>
    /// Here {0} is the folder searched. For example, "Settings" gives "There are no settings files
    /// in Settings.".
    /// </summary>
    public const string fenladex_drv_no_settings_files_on_this_computer = "fenladex_drv_no_settings_files_on_this_computer";

    /// <summary>
    /// The placeholders appear out of order: {1} is the file count, {0} the folder and {2} the
    /// database count. For example, ("Settings", 3, 5) gives "Read 3 settings file(s) in Settings
    /// with 5 database(s), but none...".
    /// </summary>
    public const string fenladex_drv_no_database_with_documents_in_settings_files = "fenladex_drv_no_database_with_documents_in_settings_files";

    /// <summary>
    /// This is a filter hint that lists the fields a change can be filtered on.
    /// </summary>
    public const string fenladex_drv_filter_the_changes = "fenladex_drv_filter_the_changes";

    /// <summary>
    /// Here {0} is the filter inside literal quotes.
    /// </summary>
    public const string fenladex_drv_no_change_matches = "fenladex_drv_no_change_matches";

    /// <summary>
    /// The texts from Details through Location are headings and column captions with no format
    /// items.
    /// </summary>
    public const string fenladex_drv_details = "fenladex_drv_details";

    public const string fenladex_drv_properties = "fenladex_drv_properties";

    public const string fenladex_drv_history = "fenladex_drv_history";

    public const string fenladex_drv_when = "fenladex_drv_when";

    public const string fenladex_drv_change = "fenladex_drv_change";

    public const string fenladex_drv_location = "fenladex_drv_location";

    public const string fenladex_drv_full_path = "fenladex_drv_full_path";

    public const string fenladex_drv_kind = "fenladex_drv_kind";

    /// <summary>
    /// The four availability texts describe a file's local state, from always kept to no longer in
    /// the drive.
    /// </summary>
    public const string fenladex_drv_availability = "fenladex_drv_availability";

    public const string fenladex_drv_availability_always_kept = "fenladex_drv_availability_always_kept";

    public const string fenladex_drv_availability_online_only = "fenladex_drv_availability_online_only";

    public const string fenladex_drv_availability_on_this_device = "fenladex_drv_availability_on_this_device";

    public const string fenladex_drv_availability_gone = "fenladex_drv_availability_gone";

    /// <summary>
    /// Created, Modified, Attributes and Last change are property labels with no placeholders.
    /// </summary>
    public const string fenladex_drv_created = "fenladex_drv_created";

    public const string fenladex_drv_modified = "fenladex_drv_modified";

    public const string fenladex_drv_attributes = "fenladex_drv_attributes";

    public const string fenladex_drv_last_change = "fenladex_drv_last_change";

    /// <summary>
    /// Here {0} is a number of days. For example, 30 gives "Every change of this file the drive
    /// made on this computer in the last 30 days, the latest first.".
    /// </summary>
    public const string fenladex_drv_history_explained = "fenladex_drv_history_explained";

    /// <summary>
    /// This is the empty-state text for the history, with no placeholder.
    /// </summary>
    public const string fenladex_drv_no_history_yet = "fenladex_drv_no_history_yet";

    /// <summary>
    /// The text is the same as the monitor's failed field label, but the keys are separate.
    /// </summary>
    public const string fenladex_drv_failed = "fenladex_drv_failed";

    // The beta banners.
    public const string fenladex_drv_beta_over_title = "fenladex_drv_beta_over_title";

    /// <summary>
    /// Here {0} is a day. A DateTime passed as is takes the general format of the culture in use,
    /// so the caller formats it first to get a different form.
    /// </summary>
    public const string fenladex_drv_beta_over = "fenladex_drv_beta_over";

    /// <summary>
    /// This has the same single {0} as the ended text, but it warns about the day before it comes.
    /// </summary>
    public const string fenladex_drv_beta_ends_soon = "fenladex_drv_beta_ends_soon";

    // The licensing texts.
    public const string fenladex_drv_license = "fenladex_drv_license";

    /// <summary>
    /// These are the opening texts of the license dialog, with no placeholders.
    /// </summary>
    public const string fenladex_drv_license_needs_key = "fenladex_drv_license_needs_key";

    public const string fenladex_drv_license_choose = "fenladex_drv_license_choose";

    /// <summary>
    /// Each license choice has a caption and a tip. The pairs have no placeholders.
    /// </summary>
    public const string fenladex_drv_license_public_data = "fenladex_drv_license_public_data";

    public const string fenladex_drv_license_public_data_tip = "fenladex_drv_license_public_data_tip";

    public const string fenladex_drv_license_free = "fenladex_drv_license_free";

    public const string fenladex_drv_license_free_tip = "fenladex_drv_license_free_tip";

    /// <summary>
    /// The trial tip writes its 180 days and once-per-organisation limit as literal text.
    /// </summary>
    public const string fenladex_drv_license_trial = "fenladex_drv_license_trial";

    public const string fenladex_drv_license_trial_tip = "fenladex_drv_license_trial_tip";

    /// <summary>
    /// The paste tip says the key may sit anywhere in the clipboard text. Finding it there is not
    /// done in this file.
    /// </summary>
    public const string fenladex_drv_license_paste = "fenladex_drv_license_paste";

    public const string fenladex_drv_license_paste_tip = "fenladex_drv_license_paste_tip";

    public const string fenladex_drv_license_type_key = "fenladex_drv_license_type_key";

    public const string fenladex_drv_license_use_key = "fenladex_drv_license_use_key";

    /// <summary>
    /// The text names an environment variable literally. Renaming the variable elsewhere would
    /// leave this hint out of date.
    /// </summary>
    public const string fenladex_drv_license_unattended_hint = "fenladex_drv_license_unattended_hint";

    /// <summary>
    /// These are tab and button captions of the agreement step.
    /// </summary>
    public const string fenladex_drv_license_agreement = "fenladex_drv_license_agreement";

    public const string fenladex_drv_license_components = "fenladex_drv_license_components";

    public const string fenladex_drv_license_decline = "fenladex_drv_license_decline";

    public const string fenladex_drv_license_agree = "fenladex_drv_license_agree";

    public const string fenladex_drv_license_copy = "fenladex_drv_license_copy";

    public const string fenladex_drv_license_copy_details = "fenladex_drv_license_copy_details";

    /// <summary>
    /// Here {1} comes before {0} in the text. For example, string.Format(text, "1 March", "Free")
    /// gives "You have agreed with the 'Free' license agreement on 1 March.".
    /// </summary>
    public const string fenladex_drv_license_agreed_on = "fenladex_drv_license_agreed_on";

    /// <summary>
    /// Here {0} takes where agreement is allowed, placed at the end of the sentence.
    /// </summary>
    public const string fenladex_drv_license_agree_only_in_par1 = "fenladex_drv_license_agree_only_in_par1";

    /// <summary>
    /// Here {0} takes what the license lacks, and the text asks for another license.
    /// </summary>
    public const string fenladex_drv_license_without_drive = "fenladex_drv_license_without_drive";

    /// <summary>
    /// Here {0} takes an edition name, placed before the word license.
    /// </summary>
    public const string fenladex_drv_license_edition_unavailable_par1 = "fenladex_drv_license_edition_unavailable_par1";

    /// <summary>
    /// The two texts tell apart an empty source and text that holds no key.
    /// </summary>
    public const string fenladex_drv_license_nothing_to_use = "fenladex_drv_license_nothing_to_use";

    public const string fenladex_drv_license_no_key_in_text = "fenladex_drv_license_no_key_in_text";

    /// <summary>
    /// This text has no placeholder. It says an environment key cannot be changed here.
    /// </summary>
    public const string fenladex_drv_license_from_environment = "fenladex_drv_license_from_environment";

    /// <summary>
    /// Here {0} names what takes precedence over the stored key.
    /// </summary>
    public const string fenladex_drv_license_environment_wins_par1 = "fenladex_drv_license_environment_wins_par1";

    /// <summary>
    /// These texts have no placeholders. They report an invalid key or nowhere to store one.
    /// </summary>
    public const string fenladex_drv_license_invalid = "fenladex_drv_license_invalid";

    public const string fenladex_drv_license_no_place_for_key = "fenladex_drv_license_no_place_for_key";

    /// <summary>
    /// The three progress texts end in three full stops.
    /// </summary>
    public const string fenladex_drv_license_fetching = "fenladex_drv_license_fetching";

    public const string fenladex_drv_license_checking = "fenladex_drv_license_checking";

    public const string fenladex_drv_license_starting = "fenladex_drv_license_starting";

    /// <summary>
    /// Here {0} takes the reason the drive is not running yet, after a colon.
    /// </summary>
    public const string fenladex_drv_license_not_running = "fenladex_drv_license_not_running";

    // The blocks of the agreement: Products and Restrictions, Included and Excluded, the two
    // parties.
    public const string fenladex_drv_license_products = "fenladex_drv_license_products";

    /// <summary>
    /// The texts from Draritix SQL through Countries are headers of the products block, with no
    /// placeholders.
    /// </summary>
    public const string fenladex_drv_license_draritix_sql = "fenladex_drv_license_draritix_sql";

    public const string fenladex_drv_license_connectors = "fenladex_drv_license_connectors";

    public const string fenladex_drv_license_excel_functions = "fenladex_drv_license_excel_functions";

    public const string fenladex_drv_license_countries = "fenladex_drv_license_countries";

    public const string fenladex_drv_license_legal_parties = "fenladex_drv_license_legal_parties";

    public const string fenladex_drv_license_restrictions = "fenladex_drv_license_restrictions";

    /// <summary>
    /// Included and Excluded head the two sides of the restrictions block.
    /// </summary>
    public const string fenladex_drv_license_included = "fenladex_drv_license_included";

    public const string fenladex_drv_license_excluded = "fenladex_drv_license_excluded";

    /// <summary>
    /// These are the labels of the two parties.
    /// </summary>
    public const string fenladex_drv_license_licensee = "fenladex_drv_license_licensee";

    public const string fenladex_drv_license_licensor = "fenladex_drv_license_licensor";

    // "English" and "Dutch", the languages Draritix Drive itself is written in.
    public const string fenladex_drv_language_english = "fenladex_drv_language_english";

    /// <summary>
    /// Both language names are literal captions, not formatted from a culture.
    /// </summary>
    public const string fenladex_drv_language_dutch = "fenladex_drv_language_dutch";

    // What is shown on an unexpected problem, when the app keeps running or when it closes.
    public const string fenladex_drv_unexpected_error_title = "fenladex_drv_unexpected_error_title";

    /// <summary>
    /// The two texts tell apart a problem the app survives and one that ends it. Only the second
    /// says the app closes with the window.
    /// </summary>
    public const string fenladex_drv_unexpected_error_continues = "fenladex_drv_unexpected_error_continues";

    public const string fenladex_drv_unexpected_error_ends = "fenladex_drv_unexpected_error_ends";

    /// <summary>
    /// This is a caption with no placeholder.
    /// </summary>
    public const string fenladex_drv_copy_details = "fenladex_drv_copy_details";

    // Why the drive itself stopped or did not start.
    public const string fenladex_drv_stopped = "fenladex_drv_stopped";

    /// <summary>
    /// Stopped and Not started are short state captions. The headings and sentences that follow are
    /// literal.
    /// </summary>
    public const string fenladex_drv_not_started = "fenladex_drv_not_started";

    public const string fenladex_drv_your_drive_stopped_by_itself = "fenladex_drv_your_drive_stopped_by_itself";

    public const string fenladex_drv_your_drive_did_not_start = "fenladex_drv_your_drive_did_not_start";

    public const string fenladex_drv_stopped_by_itself = "fenladex_drv_stopped_by_itself";

    public const string fenladex_drv_did_not_start = "fenladex_drv_did_not_start";

    /// <summary>
    /// This text has no placeholder. It is the wording when no reason was given.
    /// </summary>
    public const string fenladex_drv_no_reason_reported = "fenladex_drv_no_reason_reported";

    /// <summary>
    /// Here {0} takes the reason, and the text adds a full stop after it. A reason that already
    /// ends in a full stop shows two.
    /// </summary>
    public const string fenladex_drv_drive_reported_par1 = "fenladex_drv_drive_reported_par1";

    /// <summary>
    /// Here {0} is the exit code inside literal quotes. For example, 3 gives "The exit code for
    /// Draritix support is '3'.".
    /// </summary>
    public const string fenladex_drv_exit_code_par1 = "fenladex_drv_exit_code_par1";

    /// <summary>
    /// This adds {1} for the meaning. For example, (3, "no license") gives "The exit code for
    /// Draritix support is '3': no license.".
    /// </summary>
    public const string fenladex_drv_exit_code_meaning_par2 = "fenladex_drv_exit_code_meaning_par2";
    /// <summary>
    /// The texts of Draritix Drive in English.
    /// </summary>
    public static IReadOnlyDictionary<string, string> English => EnglishTexts;

    /// <summary>
    /// The dictionary compares keys ordinally, so a key differing only in letter case finds no
    /// entry. The initializer uses indexer assignment, so a repeated key would quietly keep its
    /// last text instead of throwing. A key with no entry makes the indexer throw
    /// KeyNotFoundException, while TryGetValue returns false. The keys are constants, so the
    /// initializer can use them wherever they are declared.
    /// </summary>
    private static readonly IReadOnlyDictionary<string, string> EnglishTexts = new Dictionary<string, string>(StringComparer.Ordinal)
        {
            [fenladex_drv_add_a_database] = "Add a database",
            [fenladex_drv_back] = "Back",
            [fenladex_drv_next] = "Next",
            [fenladex_drv_draritix_drive_finds_your_databases_on_draritix] = "Draritix Drive finds your databases on Draritix Credentials Server with your account of Draritix Connect.",
            [fenladex_drv_sign_in_with_draritix_connect] = "Sign in with Draritix Connect",
            [fenladex_drv_pick_the_database_to_add_a_database] = "Pick the database to add. A database you do not see yet is made in Draritix Cloud.",
            [fenladex_drv_filter_on_name] = "Filter on name",
            [fenladex_drv_manage_databases_in_draritix_cloud] = "Manage databases in Draritix Cloud",
            [fenladex_drv_its_connections_those_whose_platform_offers_docume] = "Its connections; those whose platform offers documents appear in your drive.",
            [fenladex_drv_database] = "Database",
            [fenladex_drv_delete_from_drive] = "Delete from drive",
            [fenladex_drv_close] = "Close",
            [fenladex_drv_save] = "Save",
            [fenladex_drv_connections] = "Connections",
            [fenladex_drv_usage] = "Usage",
            [fenladex_drv_the_session_i_os_of_this_database] = "The session I/Os of this database since the drive started: what the drive asked of the platform, counted by Draritix UniversalSQL. They start again at zero with the drive.",
            [fenladex_drv_partitions_in_the_drive] = "Partitions in the drive",
            [fenladex_drv_untick_a_partition_such_as_a_division] = "Untick a partition, such as a division of Exact Online, to leave it out of the drive. A partition added later on the platform is included until you untick it.",
            [fenladex_drv_search_in_drive] = "Search in Drive",
            [fenladex_drv_account] = "Account",
            [fenladex_drv_sign_in] = "Sign in",
            [fenladex_drv_disconnect_account] = "Disconnect account",
            [fenladex_drv_quick_links] = "Quick links",
            [fenladex_drv_cloud_databases] = "Cloud databases",
            [fenladex_drv_help_on_the_forums] = "Help on the forums",
            [fenladex_drv_open_drive_folder] = "Open Drive folder",
            [fenladex_drv_home] = "Home",
            [fenladex_drv_navigation] = "Navigation",
            [fenladex_drv_sync_activity] = "Sync activity",
            [fenladex_drv_notifications] = "Notifications",
            [fenladex_drv_settings] = "Settings",
            [fenladex_drv_about_and_help] = "About and help",
            [fenladex_drv_sync_status] = "Sync status",
            [fenladex_drv_things_that_need_your_attention_will_show] = "Things that need your attention will show up here.",
            [fenladex_drv_view_all] = "View all",
            [fenladex_drv_databases_in_your_drive] = "Databases in your drive",
            [fenladex_drv_no_database_yet_add_one_with_the] = "No database yet: add one with the plus.",
            [fenladex_drv_details_usage_and_partitions] = "Details, usage and partitions",
            [fenladex_drv_opening] = "Opening...",
            [fenladex_drv_search] = "Search",
            [fenladex_drv_searched_through_the_databases_document_types_and] = "Searched through the databases, document types and documents of your drive; double-click a result to open it in Explorer.",
            [fenladex_drv_copy_the_selected_lines_or_all_lines] = "Copy the selected lines, or all lines when none is selected (Ctrl+C in the list)",
            [fenladex_drv_copy] = "Copy",
            [fenladex_drv_name] = "Name",
            [fenladex_drv_file_size] = "File size",
            [fenladex_drv_status] = "Status",
            [fenladex_drv_done] = "Done",
            [fenladex_drv_busy] = "Busy",
            [fenladex_drv_failed_see_the_notifications] = "Failed; see the notifications",
            [fenladex_drv_more_actions] = "More actions",
            [fenladex_drv_open_in_file_explorer] = "Open in File Explorer",
            [fenladex_drv_copy_path] = "Copy path",
            [fenladex_drv_files_you_open_save_rename_or_delete] = "Files you open, save, rename or delete in the drive show up here.",
            [fenladex_drv_copy_full_log] = "Copy full log",
            [fenladex_drv_every_line_of_the_app_and_the] = "Every line of the app and the engine, for support",
            [fenladex_drv_clear] = "Clear",
            [fenladex_drv_you_re_all_caught_up] = "You're all caught up!",
            [fenladex_drv_start_up] = "Start-up",
            [fenladex_drv_start_draritix_drive_when_you_sign_in] = "Start Draritix Drive when you sign in to Windows",
            [fenladex_drv_open_this_window_when_it_starts] = "Open this window when it starts",
            [fenladex_drv_started_with_windows_draritix_drive_waits_in] = "Started with Windows, Draritix Drive waits in the tray next to the clock. Closing this window keeps the drive running there; choose Quit in the menu of the tray icon to end it.",
            [fenladex_drv_advanced_settings] = "Advanced settings",
            [fenladex_drv_allow_changes_in_the_platforms_create_rename] = "Allow changes in the platforms: create, rename and delete files and folders",
            [fenladex_drv_off_the_drive_is_read_only_files] = "Off, the drive is read-only: files can be opened and copied, but nothing is written to Exact Online or another platform. This applies to every database.",
            [fenladex_drv_trace_active] = "Trace active",
            [fenladex_drv_trace_to_file_active] = "Trace to file active",
            [fenladex_drv_trace_folder] = "Trace folder",
            [fenladex_drv_open_trace_folder] = "Open trace folder",
            [fenladex_drv_trace_explained] = "The trace records what Draritix Drive does, for Draritix support; a change applies at once, closes a trace file that is open in another folder and lasts until Draritix Drive is closed.",
            [fenladex_drv_trace_not_applied_par1] = "The trace settings could not be applied: {0}",
            [fenladex_drv_trace_not_applied_by_the_drive] = "The drive did not apply the trace settings; they apply when the drive starts again.",
            [fenladex_drv_trace_folder_not_opened_par2] = "The trace folder {0} could not be opened: {1}",
            [fenladex_drv_trace_folder_needs_full_path] = "Give the trace folder as a full path, starting with a drive or a server.",
            [fenladex_drv_trace_file_of_app] = "Trace file of the app",
            [fenladex_drv_trace_file_of_drive] = "Trace file of the drive",
            [fenladex_drv_about_draritix_drive] = "About Draritix Drive",
            [fenladex_drv_your_draritix_universalsql_platforms_as_a_folder] = "Your Draritix UniversalSQL platforms as a folder in Windows Explorer.",
            [fenladex_drv_draritix_cloud] = "Draritix Cloud",
            [fenladex_drv_c_copyright_2004_2026_draritix_software_b] = "(C) Copyright 2004-2026 Draritix Software B.V., the Netherlands. All rights reserved.",
            [fenladex_drv_your_account] = "Your account",
            [fenladex_drv_choose_a_database] = "Choose a database",
            [fenladex_drv_check_and_add] = "Check and add",
            [fenladex_drv_add_to_drive] = "Add to drive",
            [fenladex_drv_signed_in_as] = "Signed in as {0}.",
            [fenladex_drv_you_are_not_signed_in_yet] = "You are not signed in yet.",
            [fenladex_drv_asking_credentials_server_for_connections] = "Asking Draritix Credentials Server for its connections...",
            [fenladex_drv_ready_to_add_the_drive_restarts] = "Ready to add; the drive restarts to show it.",
            [fenladex_drv_none_of_its_platforms_offers_documents] = "None of its platforms offers documents, so it would show nothing in the drive.",
            [fenladex_drv_open_draritix_drive] = "Open Draritix Drive",
            [fenladex_drv_pause] = "Pause",
            [fenladex_drv_resume] = "Resume",
            [fenladex_drv_quit_draritix_drive] = "Quit Draritix Drive",
            [fenladex_drv_connections_show_once_opened] = "The connections and partitions show once the drive has opened this database.",
            [fenladex_drv_click_again_to_delete] = "Click again to delete",
            [fenladex_drv_its_folder_leaves_the_drive] = "Its folder leaves the drive; nothing is deleted in the platform or on Credentials Server.",
            [fenladex_drv_paused] = "Paused",
            [fenladex_drv_syncing] = "Syncing…",
            [fenladex_drv_up_to_date] = "Up to date",
            [fenladex_drv_one_file] = "1 file",
            [fenladex_drv_n_files] = "{0} files",
            [fenladex_drv_nothing_synced_yet] = "Nothing synced yet",
            [fenladex_drv_synced_ago] = "Synced {0}",
            [fenladex_drv_less_than_a_minute_ago] = "less than a minute ago",
            [fenladex_drv_a_minute_ago] = "a minute ago",
            [fenladex_drv_n_minutes_ago] = "{0} minutes ago",
            [fenladex_drv_an_hour_ago] = "an hour ago",
            [fenladex_drv_n_hours_ago] = "{0} hours ago",
            [fenladex_drv_more_than_a_day_ago] = "more than a day ago",
            [fenladex_drv_paused_start_to_search] = "The drive is paused; start it to search.",
            [fenladex_drv_searching_for] = "Searching for '{0}'...",
            [fenladex_drv_drive_did_not_answer] = "The drive did not answer; it may still be starting.",
            [fenladex_drv_nothing_found_for] = "Nothing found for '{0}'.",
            [fenladex_drv_n_found_for] = "{0} found for '{1}'.",
            [fenladex_drv_n_found_for_first_200] = "{0} found for '{1}'; the first 200 are shown.",
            [fenladex_drv_hi_user] = "Hi, {0}!",
            [fenladex_drv_not_signed_in] = "Not signed in",
            [fenladex_drv_signed_in_as_at] = "Signed in as {0} at {1}",
            [fenladex_drv_not_signed_in_servers] = "Not signed in; Draritix Connect at {0}, Credentials Server at {1}",
            [fenladex_drv_servers] = "Draritix Connect at {0}, Credentials Server at {1}",
            [fenladex_drv_no_database_added_yet] = "No database added yet",
            [fenladex_drv_your_drive_is_running] = "Your drive is running",
            [fenladex_drv_your_drive_is_paused] = "Your drive is paused",
            [fenladex_drv_running_in_changes_written] = "{0} in {1}; changes are written to the platforms.",
            [fenladex_drv_running_in_read_only] = "{0} in {1}; read-only.",
            [fenladex_drv_press_play_to_start_again] = "Press the play button to start it again.",
            [fenladex_drv_sign_in_and_add_a_database] = "Sign in and add a database in Settings to start it.",
            [fenladex_drv_one_thing_needs_attention] = "1 thing needs your attention",
            [fenladex_drv_n_things_need_attention] = "{0} things need your attention",
            [fenladex_drv_no_usage_yet] = "No usage yet: the drive has not opened this database.",
            [fenladex_drv_usage_summary] = "{0:N0} calls to the platform, {1} sent and {2} received since the drive started; {3:N0} requests of the drive.",
            [fenladex_drv_no_partitions] = "no partitions",
            [fenladex_drv_partitions_and_more] = "{0} and {1} more",
            [fenladex_drv_n_partitions] = "{0:N0} partitions",
            [fenladex_drv_platform_not_known_yet] = "Platform not known yet; shown at the next start",
            [fenladex_drv_provider_no_files] = "{0}: no files to show",
            [fenladex_drv_download_cancelled] = "Download cancelled",
            [fenladex_drv_downloaded] = "Downloaded",
            [fenladex_drv_uploading] = "Uploading…",
            [fenladex_drv_uploaded] = "Uploaded",
            [fenladex_drv_upload_failed] = "Upload failed",
            [fenladex_drv_deleted] = "Deleted",
            [fenladex_drv_delete_refused] = "Delete refused",
            [fenladex_drv_moved_to_the_recycle_bin] = "Moved to the Recycle Bin",
            [fenladex_drv_moved_out_of_the_drive] = "Moved out of the drive",
            [fenladex_drv_renamed_to] = "Renamed to {0}",
            [fenladex_drv_moved_to] = "Moved to {0}",
            [fenladex_drv_action_refused] = "{0}: refused",
            [fenladex_drv_language] = "Language",
            [fenladex_drv_language_of_windows] = "Language of Windows ({0})",
            [fenladex_drv_language_explained] = "Texts not translated yet show in English.",
            [fenladex_drv_folder_created] = "Folder created",
            [fenladex_drv_folder_not_created] = "Folder not created",
            [fenladex_drv_always_kept_on_this_device] = "Always kept on this device",
            [fenladex_drv_space_freed] = "Space freed",
            [fenladex_drv_action_failed] = "{0}: failed",
            [fenladex_drv_updated_from_the_platform] = "Updated from the platform",
            [fenladex_drv_not_updated_from_the_platform] = "Could not be updated from the platform",
            [fenladex_drv_removed_as_in_the_platform] = "Removed, as in the platform",
            [fenladex_drv_not_removed] = "Could not be removed",
            [fenladex_drv_conflict_kept_as] = "Changed on both sides; your version is kept as {0}",
            [fenladex_drv_kept_until_the_next_start] = "Not uploaded yet; kept aside until the drive starts again",
            [fenladex_drv_restored_after_a_restart] = "Put back after a restart of the drive",
            [fenladex_drv_demo_files] = "Demo files",
            [fenladex_drv_add_demo_database] = "Add demo database",
            [fenladex_drv_demo_database_explained] = "Demo files of the Dummy driver of Draritix UniversalSQL, with thousands of sample documents and large files; no account needed. They are kept in memory and start afresh with the drive.",
            [fenladex_drv_step_of] = "Step {0} of {1}",
            [fenladex_drv_refresh_the_list] = "Refresh the list",
            [fenladex_drv_loading_your_databases] = "Loading your databases...",
            [fenladex_drv_no_databases_on_credentials_server] = "You have no databases on Draritix Credentials Server yet. Make one in Draritix Cloud, then refresh this list.",
            [fenladex_drv_all_databases_in_the_drive] = "All your databases are in the drive already. Make another in Draritix Cloud, then refresh this list.",
            [fenladex_drv_no_database_matches] = "No database matches '{0}'.",
            [fenladex_drv_opens_in_your_browser] = "Opens in your browser",
            [fenladex_drv_starting] = "Starting…",
            [fenladex_drv_stopping] = "Stopping…",
            [fenladex_drv_your_drive_is_starting] = "Your drive is starting",
            [fenladex_drv_your_drive_is_stopping] = "Your drive is stopping",
            [fenladex_drv_starting_explained] = "The drive opens your databases; the folder in Explorer answers once that is done.",
            [fenladex_drv_not_uploaded_read_only] = "Not uploaded: the drive is read-only",
            [fenladex_drv_not_created_read_only] = "Not created: the drive is read-only",
            [fenladex_drv_files_not_uploaded_read_only] = "Files are not uploaded because the drive is read-only; allow changes in Settings to upload them.",
            [fenladex_drv_allow_changes_menu] = "Allow changes…",
            [fenladex_drv_engine_cannot_download_file] = "Draritix Drive could not download this file from the platform.",
            [fenladex_drv_engine_not_downloaded] = "could not be downloaded",
            [fenladex_drv_engine_not_listed] = "could not be listed from the platform; it is listed again when opened",
            [fenladex_drv_engine_listed_elsewhere] = "not listed, as the platform has this folder at another place; the folder is rebuilt at the next start of the drive",
            [fenladex_drv_engine_delete_refused_dialog] = "The platform refused to delete this item through Draritix Drive.",
            [fenladex_drv_engine_rename_refused_dialog] = "The platform refused to rename or move this item through Draritix Drive.",
            [fenladex_drv_engine_delete_refused] = "the platform refused the delete",
            [fenladex_drv_engine_rename_refused] = "the platform refused the rename or move",
            [fenladex_drv_engine_not_uploaded_read_only] = "not uploaded, as the drive is read-only",
            [fenladex_drv_engine_not_uploaded_kept] = "could not be uploaded; it is kept on this device",
            [fenladex_drv_engine_not_created_read_only] = "not created in the platform, as the drive is read-only",
            [fenladex_drv_engine_not_created] = "could not be created in the platform",
            [fenladex_drv_engine_not_uploaded] = "could not be uploaded",
            [fenladex_drv_engine_conflict_kept_as] = "changed here and in the platform; your version is kept as {0}",
            [fenladex_drv_engine_conflict_not_kept] = "changed here and in the platform; your version stays here, as no copy of it could be made",
            [fenladex_drv_engine_items_not_synced] = "{0} items of Draritix Drive could not be synced; the app shows which.",
            [fenladex_drv_open_online] = "Open online",
            [fenladex_drv_engine_status_up_to_date] = "Up to date",
            [fenladex_drv_engine_status_syncing] = "Syncing",
            [fenladex_drv_engine_status_problems] = "Some items could not be synced",
            [fenladex_drv_engine_status_paused] = "Paused: start Draritix Drive to sync",
            [fenladex_drv_engine_open_app] = "Open Draritix Drive",
            [fenladex_drv_engine_open_folder] = "Open the drive folder",
            [fenladex_drv_engine_show_problems] = "Show what needs attention",
            [fenladex_explorer] = "Explorer",
            [fenladex_drv_status_in_explorer] = "Show the status of Draritix Drive in Explorer",
            [fenladex_drv_status_in_explorer_explained] = "Explorer then shows whether the drive is up to date at the start of its address bar. Windows asks once per user for the permission of an administrator to link it.",
            [fenladex_drv_status_in_explorer_declined] = "The status of Draritix Drive is not shown in Explorer, as the permission was not given; switch it on again in Settings to be asked once more.",
            [fenladex_drv_sign_in_to_draritix_cloud] = "Sign in to Draritix Cloud",
            [fenladex_drv_sign_in_password_explained] = "Use the user name and password of Draritix Cloud. Draritix Drive keeps them on this device, encrypted for your Windows account, and uses them only for Draritix Credentials Server.",
            [fenladex_drv_user_name] = "User name",
            [fenladex_drv_password] = "Password",
            [fenladex_drv_cancel] = "Cancel",
            [fenladex_drv_yes] = "Yes",
            [fenladex_drv_no] = "No",
            [fenladex_drv_discover_again_question] = "The databases of this computer were last discovered more than 90 days ago. Discover them again now?",
            [fenladex_drv_sign_in_not_accepted] = "Signing in did not succeed: {0}",
            [fenladex_drv_find_a_partition] = "Find a partition by code or name",
            [fenladex_drv_partitions_count] = "{0:N0} of {1:N0} partitions in the drive",
            [fenladex_drv_partitions_shown] = "{0:N0} shown",
            [fenladex_drv_partitions_all] = "All",
            [fenladex_drv_partitions_none] = "None",
            [fenladex_drv_partitions_default] = "Default",
            [fenladex_drv_partitions_buttons_explained] = "All, None and Default apply to the partitions shown. Default are the partitions a query uses without choosing, such as the current division of Exact Online.",
            [fenladex_drv_partition_default_marker] = "default",
            [fenladex_drv_no_partition_matches] = "No partition matches '{0}'.",
            [fenladex_drv_where_is_the_database] = "Where is the database?",
            [fenladex_drv_source_cloud] = "In Draritix Cloud",
            [fenladex_drv_source_cloud_explained] = "A database of your account on Draritix Cloud, reached from every computer you sign in on.",
            [fenladex_drv_source_local] = "On this computer",
            [fenladex_drv_source_local_explained] = "A database the Draritix products on this computer use, such as Draritix Query Tool, from the settings files in {0}. No sign-in needed.",
            [fenladex_drv_pick_a_database_of_this_computer] = "Pick the database to add, as the Draritix products on this computer define it.",
            [fenladex_drv_no_settings_files_on_this_computer] = "There are no settings files in {0}.",
            [fenladex_drv_no_database_with_documents_in_settings_files] = "Read {1} settings file(s) in {0} with {2} database(s), but none on a platform that offers documents. Some platforms such as Exact Online are only offered through Draritix Credentials Server.",
            [fenladex_drv_filter_the_changes] = "Filter the changes on name, folder, change, status, size or date",
            [fenladex_drv_no_change_matches] = "No change of the last days matches '{0}'.",
            [fenladex_drv_details] = "Details",
            [fenladex_drv_properties] = "Properties",
            [fenladex_drv_history] = "History",
            [fenladex_drv_when] = "When",
            [fenladex_drv_change] = "Change",
            [fenladex_drv_location] = "Location",
            [fenladex_drv_full_path] = "Full path",
            [fenladex_drv_kind] = "Kind",
            [fenladex_drv_availability] = "Availability",
            [fenladex_drv_availability_always_kept] = "Always kept on this device",
            [fenladex_drv_availability_online_only] = "Online only: downloaded when opened",
            [fenladex_drv_availability_on_this_device] = "Available on this device",
            [fenladex_drv_availability_gone] = "No longer in the drive",
            [fenladex_drv_created] = "Created",
            [fenladex_drv_modified] = "Modified",
            [fenladex_drv_attributes] = "Attributes",
            [fenladex_drv_last_change] = "Last change",
            [fenladex_drv_history_explained] = "Every change of this file the drive made on this computer in the last {0} days, the latest first.",
            [fenladex_drv_no_history_yet] = "No change of this file is kept yet.",
            [fenladex_drv_failed] = "Failed",
            [fenladex_drv_beta_over_title] = "This beta has ended",
            [fenladex_drv_beta_over] = "This beta of Draritix Drive ended on {0}. Install a newer release of Draritix Drive to continue; your settings and databases are kept.",
            [fenladex_drv_beta_ends_soon] = "This beta of Draritix Drive stops working on {0}. Install a newer release before then.",
            [fenladex_drv_connection_activity] = "Connection activity",
            [fenladex_drv_connection_monitor] = "Connection Monitor",
            [fenladex_drv_activity_idle] = "Idle",
            [fenladex_drv_activity_light] = "Light",
            [fenladex_drv_activity_sustained] = "Sustained",
            [fenladex_drv_activity_heavy] = "Heavy",
            [fenladex_drv_activity_saturated] = "Saturated",
            [fenladex_drv_activity_unknown] = "Not running or not answering",
            [fenladex_drv_activity_tooltip] = "{0}% of the last {1} s in calls, {2} outstanding",
            [fenladex_drv_activity_busiest] = "Busiest: {0} ({1}%)",
            [fenladex_drv_activity_name] = "Connection activity: {0}, {1}%",
            [fenladex_drv_cm_search_calls] = "Search calls",
            [fenladex_drv_cm_only_failed] = "Only failed",
            [fenladex_drv_cm_exclude_cached] = "Exclude cached",
            [fenladex_drv_cm_start] = "Start",
            [fenladex_drv_cm_time] = "Time",
            [fenladex_drv_cm_connection] = "Connection",
            [fenladex_drv_cm_action] = "A",
            [fenladex_drv_cm_address] = "Address",
            [fenladex_drv_cm_cause] = "Cause",
            [fenladex_drv_cm_result] = "Result",
            [fenladex_drv_cm_not_asked_for] = "Not asked for by you (change poller, catch-up)",
            [fenladex_drv_cm_own_traffic] = "Your own traffic, coloured by band",
            [fenladex_drv_cm_shown] = "{0} of {1} calls shown",
            [fenladex_drv_cm_selected] = "Selected {0} to {1}, {2} calls",
            [fenladex_drv_cm_copy_hint] = "Ctrl+C copies the selected rows",
            [fenladex_drv_cm_last_minutes] = "Last {0} minutes",
            [fenladex_drv_cm_graph] = "Busy time of the connections per second",
            [fenladex_drv_cm_not_answering] = "The drive does not answer; the list shows the last known calls.",
            [fenladex_drv_cm_value] = "Value",
            [fenladex_drv_cm_call_id] = "Call Number",
            [fenladex_drv_cm_started_utc] = "Started (UTC)",
            [fenladex_drv_cm_duration_ms] = "Duration (ms)",
            [fenladex_drv_cm_http_status] = "HTTP Status Code",
            [fenladex_drv_cm_field_not_asked_for] = "Not Asked for by You",
            [fenladex_drv_cm_field_failed] = "Failed",
            [fenladex_drv_cm_field_from_cache] = "From Cache",
            [fenladex_drv_cm_field_running] = "Running",
            [fenladex_drv_cm_now] = "now",
            [fenladex_drv_cause_explorer] = "Explorer opened {0}",
            [fenladex_drv_cause_download] = "Download {0}",
            [fenladex_drv_cause_upload] = "Upload {0}",
            [fenladex_drv_cause_newfolder] = "New folder {0}",
            [fenladex_drv_cause_delete] = "Delete {0}",
            [fenladex_drv_cause_move] = "Move {0}",
            [fenladex_drv_cause_search] = "Search: {0}",
            [fenladex_drv_cause_poller] = "Change poller",
            [fenladex_drv_cm_drive] = "the drive",
            [fenladex_drv_license] = "License",
            [fenladex_drv_license_needs_key] = "Draritix Drive needs a license key.",
            [fenladex_drv_license_choose] = "Choose how to get one.",
            [fenladex_drv_license_public_data] = "Use Public Data license",
            [fenladex_drv_license_public_data_tip] = "Use a Public Data license to access free data and applications provided for free.",
            [fenladex_drv_license_free] = "Use the free license",
            [fenladex_drv_license_free_tip] = "Use the free license to use Draritix Drive at no cost, within the restrictions of the license.",
            [fenladex_drv_license_trial] = "Try all features",
            [fenladex_drv_license_trial_tip] = "Use a trial license to enable all functionality on all data platforms for 180 days. A trial license can be used at most once per organisation.",
            [fenladex_drv_license_paste] = "Paste license key from clipboard",
            [fenladex_drv_license_paste_tip] = "Use the license key currently somewhere located in the text on the clipboard.",
            [fenladex_drv_license_type_key] = "Or type or paste your license key",
            [fenladex_drv_license_use_key] = "Use key",
            [fenladex_drv_license_unattended_hint] = "Unattended: set the environment variable DRARITIX_LICX_KEY instead.",
            [fenladex_drv_license_agreement] = "Agreement",
            [fenladex_drv_license_components] = "Components",
            [fenladex_drv_license_decline] = "Decline and close",
            [fenladex_drv_license_agree] = "Agree and continue",
            [fenladex_drv_license_copy] = "Copy",
            [fenladex_drv_license_copy_details] = "Copy license details",
            [fenladex_drv_license_agreed_on] = "You have agreed with the '{1}' license agreement on {0}.",
            [fenladex_drv_license_agree_only_in_par1] = "You can only agree with the agreement in {0}.",
            [fenladex_drv_license_without_drive] = "The license does not include {0}; use another license.",
            [fenladex_drv_license_edition_unavailable_par1] = "No {0} license is available for Draritix Drive.",
            [fenladex_drv_license_nothing_to_use] = "The clipboard or the box holds no text.",
            [fenladex_drv_license_no_key_in_text] = "The text holds no license key.",
            [fenladex_drv_license_environment_wins_par1] = "The key is stored in the license file, but {0} takes precedence over it. Remove that key to use the stored one.",
            [fenladex_drv_license_from_environment] = "The license key comes from the environment and cannot be changed here.",
            [fenladex_drv_license_invalid] = "The license key is not valid.",
            [fenladex_drv_license_no_place_for_key] = "There is no place to store the license key.",
            [fenladex_drv_license_fetching] = "Fetching license...",
            [fenladex_drv_license_checking] = "Checking license...",
            [fenladex_drv_license_starting] = "Starting the drive...",
            [fenladex_drv_license_not_running] = "The key and the agreement are stored, but the drive is not running yet: {0}",
            [fenladex_drv_license_products] = "Products",
            [fenladex_drv_license_draritix_sql] = "Draritix SQL",
            [fenladex_drv_license_connectors] = "Connectors",
            [fenladex_drv_license_excel_functions] = "Excel Functions",
            [fenladex_drv_license_countries] = "Countries",
            [fenladex_drv_license_legal_parties] = "Legal parties",
            [fenladex_drv_license_restrictions] = "Restrictions",
            [fenladex_drv_license_included] = "Included",
            [fenladex_drv_license_excluded] = "Excluded",
            [fenladex_drv_license_licensee] = "Licensee",
            [fenladex_drv_license_licensor] = "Licensor",
            [fenladex_drv_language_english] = "English",
            [fenladex_drv_language_dutch] = "Dutch",
            [fenladex_drv_unexpected_error_title] = "Draritix Drive ran into an unexpected problem",
            [fenladex_drv_unexpected_error_continues] = "Something went wrong that Draritix Drive did not expect. Draritix Drive keeps running. If the problem returns, send the details below to Draritix support.",
            [fenladex_drv_unexpected_error_ends] = "Something went wrong that Draritix Drive did not expect, and it cannot continue. Draritix Drive closes when you close this window. Send the details below to Draritix support.",
            [fenladex_drv_copy_details] = "Copy details",
            [fenladex_drv_stopped] = "Stopped",
            [fenladex_drv_not_started] = "Not started",
            [fenladex_drv_your_drive_stopped_by_itself] = "Your drive stopped by itself",
            [fenladex_drv_your_drive_did_not_start] = "Your drive did not start",
            [fenladex_drv_stopped_by_itself] = "The drive stopped by itself.",
            [fenladex_drv_did_not_start] = "The drive did not start.",
            [fenladex_drv_no_reason_reported] = "The drive gave no reason.",
            [fenladex_drv_drive_reported_par1] = "The drive reported: {0}.",
            [fenladex_drv_exit_code_par1] = "The exit code for Draritix support is '{0}'.",
            [fenladex_drv_exit_code_meaning_par2] = "The exit code for Draritix support is '{0}': {1}."};
}
