/*
 * Looks up translated debugger texts for one owner and set of execution options, with every lookup
 * going through the translator obtained by casting Helpers.Translations. Four accessors each
 * return the text for one fixed key. All walks DebuggerKeys and builds a dictionary from the
 * untranslated key to its translation, so a caller gets the whole list in one call. Each key
 * string serves both as the lookup key and as the dictionary key. Renaming one therefore changes
 * what is looked up and also what callers must index by.
 */
using Draritix.Basics;

namespace Draritix.Cloud.Shared.Runs;

public static class CloudDebuggerTexts
{
    /// <summary>
    /// The key literal goes unchanged to the translator. Of the four single-key accessors, only
    /// fenladex_dbg_debug_a_request also appears in DebuggerKeys, so the other three texts are not
    /// part of the map that All returns.
    /// </summary>
    public static string fenladex_dbg_debug_all(GlobalState owner, ExecutionOptions executionOptions) => ((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_dbg_debug_all");

    public static string fenladex_dbg_debug_a_request(GlobalState owner, ExecutionOptions executionOptions) => ((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_dbg_debug_a_request");

    public static string fenladex_dbg_tip_debug_all(GlobalState owner, ExecutionOptions executionOptions) => ((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_dbg_tip_debug_all");

    public static string fenladex_dbg_tip_debug_a_request(GlobalState owner, ExecutionOptions executionOptions) => ((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_dbg_tip_debug_a_request");

    /// <summary>
    /// Source keys of the debugger translations.
    /// </summary>
    private static readonly string[] DebuggerKeys =
    {
        "fenladex_dbg_debugger", "fenladex_dbg_debug", "fenladex_dbg_continue", "fenladex_dbg_pause",
        "fenladex_dbg_step_over", "fenladex_dbg_step_into", "fenladex_dbg_step_out", "fenladex_dbg_stop", "fenladex_dbg_call_stack", "fenladex_dbg_scope",
        "fenladex_dbg_breakpoints", "fenladex_dbg_debug_console", "fenladex_dbg_includes_dbms_output", "fenladex_dbg_times_in_utc",
        "fenladex_dbg_evaluate", "fenladex_dbg_evaluate_prompt", "fenladex_dbg_running", "fenladex_dbg_ended", "fenladex_dbg_read_only", "fenladex_dbg_sources",
        "fenladex_dbg_exceptions", "fenladex_dbg_exceptions_none", "fenladex_dbg_uncaught_exceptions", "fenladex_dbg_exceptions_all",
        "fenladex_dbg_resource_use", "fenladex_dbg_parallel_work", "fenladex_dbg_between_workers",
        "fenladex_dbg_exception_settings", "fenladex_dbg_exception_settings_dots", "fenladex_dbg_exception_settings_explanation", "fenladex_dbg_exception_pattern_hint",
        "fenladex_dbg_pause_when_raised", "fenladex_dbg_pause_when_uncaught", "fenladex_dbg_never_pause", "fenladex_dbg_step_filters", "fenladex_dbg_step_filters_hint",
        "fenladex_dbg_ignore_breakpoints", "fenladex_dbg_copy_state", "fenladex_dbg_copy_state_tip", "fenladex_dbg_save_state_as", "fenladex_dbg_close", "fenladex_dbg_coverage", "fenladex_dbg_coverage_tip",
        "fenladex_dbg_add", "fenladex_dbg_remove", "fenladex_dbg_ok", "fenladex_dbg_cancel",
        "fenladex_dbg_debug_a_request", "fenladex_dbg_method", "fenladex_dbg_request_path", "fenladex_dbg_query_parameters", "fenladex_dbg_request_headers", "fenladex_dbg_content_type", "fenladex_dbg_request_body", "fenladex_dbg_run_under_debugger",
        "fenladex_dbg_tip_when_paused", "fenladex_dbg_tip_until_ended",
        "fenladex_dbg_tip_continue", "fenladex_dbg_tip_pause",
        "fenladex_dbg_tip_step_over", "fenladex_dbg_tip_step_into", "fenladex_dbg_tip_step_out",
        "fenladex_dbg_tip_stop", "fenladex_dbg_tip_exceptions", "fenladex_dbg_tip_exception_settings", "fenladex_dbg_tip_copy_state", "fenladex_dbg_tip_save_state_as", "fenladex_dbg_tip_close_window", "fenladex_dbg_tip_coverage",
        "fenladex_dbg_tip_add_exception_rule", "fenladex_dbg_tip_remove_exception_rule", "fenladex_dbg_tip_ignore_breakpoints", "fenladex_dbg_tip_ok", "fenladex_dbg_tip_cancel", "fenladex_dbg_tip_evaluate",
        "fenladex_dbg_tip_run_under_debugger",
    };

    /// <summary>
    /// All debugger translations by source key, translated for the given owner and execution options.
    /// </summary>
    public static System.Collections.Generic.Dictionary<string, string> All(GlobalState owner, ExecutionOptions executionOptions)
    {
        // Entries are written with the indexer rather than Add. A key listed twice would be
        // overwritten instead of throwing, and the map holds one entry per distinct key.
        var map = new System.Collections.Generic.Dictionary<string, string>();
        foreach (var key in DebuggerKeys)
        {
            // Every key costs its own translator call, and the map is built anew on each call to
            // All rather than cached.
            map[key] = ((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, key);
        }

        return map;
    }
}
