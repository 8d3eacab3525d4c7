/*
 * Exposes each translated text used by cloud runs through its own static method: every method
 * hands the engine state, the request options and a fixed key to the shared translation helper and
 * returns the text it gets back. Nothing is stored between calls, so each call looks its key up
 * again, and the methods depend neither on one another nor on any order of calls.
 */
using Draritix.Basics;

namespace Draritix.Cloud.Shared.Runs
{
    /// <summary>
    /// In every method the key literal is spelled exactly like the method name, so a caller can
    /// tell which key a method reads; renaming one without the other makes the two part.
    /// </summary>
    public static class CloudRunTexts
    {
        /// <summary>
        /// The owner and execution options are not read here; they are passed unchanged to the
        /// translator together with the key.
        /// </summary>
        public static string fenladex_cloud_crr013_msg_par1(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
        {
            // Helpers.Translations is cast to ITranslator so that GetTranslationOfKey is reached
            // through that interface, and the same cast repeats in each method below.
            return ((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_crr013_msg_par1");
        }

        public static string fenladex_cloud_crr014_msg_par2(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
        {
            return ((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_crr014_msg_par2");
        }

        public static string fenladex_cloud_crr015_msg_par2(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
        {
            return ((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_crr015_msg_par2");
        }

        public static string fenladex_cloud_crr016_msg(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
        {
            return ((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_crr016_msg");
        }

        public static string fenladex_cloud_crr_request_hint(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
        {
            return ((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_crr_request_hint");
        }

        public static string fenladex_cloud_execute_all(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
        {
            return ((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_execute_all");
        }

        public static string fenladex_cloud_execute_all_tip(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
        {
            return ((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_execute_all_tip");
        }

        public static string fenladex_cloud_line_par1(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
        {
            return ((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_line_par1");
        }

        /// <summary>
        /// From here on the keys share the stmt prefix, and each method still differs from the
        /// others only in its key.
        /// </summary>
        public static string fenladex_cloud_stmt_cancelled_par1(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
        {
            return ((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_stmt_cancelled_par1");
        }

        public static string fenladex_cloud_stmt_failed_par1(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
        {
            return ((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_stmt_failed_par1");
        }

        public static string fenladex_cloud_stmt_result(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
        {
            return ((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_stmt_result");
        }

        public static string fenladex_cloud_stmt_running_par1(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
        {
            return ((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_stmt_running_par1");
        }

        public static string fenladex_cloud_stmt_succeeded_par1(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
        {
            // The methods stand in ordinal order of their keys, with digits sorting before the
            // underscore, so crr016 comes before crr_request_hint and this key comes last.
            return ((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_stmt_succeeded_par1");
        }
    }
}
