/*
 * Static accessors over the inherited translation lookup: each passes the caller's owner and
 * execution options on unchanged, together with one fixed key literal, and returns what the lookup
 * yields. They hold no state of their own and need no order of calls. Every method here has the
 * same three-line body, so a new text is added by copying one and changing both its name and its
 * literal.
 */
using Draritix.Basics;
using Draritix.Data;

namespace Draritix.UniversalSQL.Server
{
    /// <summary>
    /// The translated texts of the UniversalSQL Server; each accessor looks up the key that spells its own name.
    /// </summary>
    public partial class DefaultUSqlTranslations : DefaultTranslations
    {
        public static string fenladex_uss_ocp013_msg_par2(
            GlobalState owner,
            ExecutionOptions executionOptions)
        {
            // The ! only silences the nullable warning and adds no runtime check, so whatever
            // GetTranslationOfKey returns for this key, null included, reaches the caller as is.
            return GetTranslationOfKey(owner: owner, executionOptions: executionOptions, "fenladex_uss_ocp013_msg_par2")!;
        }

        public static string fenladex_uss_tsr100_hint_par1(
            GlobalState owner,
            ExecutionOptions executionOptions)
        {
            return GetTranslationOfKey(owner: owner, executionOptions: executionOptions, "fenladex_uss_tsr100_hint_par1")!;
        }

        public static string fenladex_uss_tsr100_message_par2(
            GlobalState owner,
            ExecutionOptions executionOptions)
        {
            return GetTranslationOfKey(owner: owner, executionOptions: executionOptions, "fenladex_uss_tsr100_message_par2")!;
        }

        /// <summary>
        /// The key literal, not the method name, decides which text comes back, so renaming the
        /// method must leave the string as the translations spell it.
        /// </summary>
        public static string fenladex_uss_tsr101_hint(
            GlobalState owner,
            ExecutionOptions executionOptions)
        {
            return GetTranslationOfKey(owner: owner, executionOptions: executionOptions, "fenladex_uss_tsr101_hint")!;
        }

        public static string fenladex_uss_tsr101_message_par2(
            GlobalState owner,
            ExecutionOptions executionOptions)
        {
            return GetTranslationOfKey(owner: owner, executionOptions: executionOptions, "fenladex_uss_tsr101_message_par2")!;
        }

        public static string fenladex_uss_tsr194_hint(
            GlobalState owner,
            ExecutionOptions executionOptions)
        {
            return GetTranslationOfKey(owner: owner, executionOptions: executionOptions, "fenladex_uss_tsr194_hint")!;
        }

        public static string fenladex_uss_tsr194_msg(
            GlobalState owner,
            ExecutionOptions executionOptions)
        {
            return GetTranslationOfKey(owner: owner, executionOptions: executionOptions, "fenladex_uss_tsr194_msg")!;
        }

        /// <summary>
        /// Named arguments for owner and executionOptions come before the positional key; C# allows
        /// this only because both sit in their declared positions.
        /// </summary>
        public static string fenladex_uss_unknown_statement(
            GlobalState owner,
            ExecutionOptions executionOptions)
        {
            return GetTranslationOfKey(owner: owner, executionOptions: executionOptions, "fenladex_uss_unknown_statement")!;
        }

        public static string fenladex_uss_usr005_msg(
            GlobalState owner,
            ExecutionOptions executionOptions)
        {
            return GetTranslationOfKey(owner: owner, executionOptions: executionOptions, "fenladex_uss_usr005_msg")!;
        }

        public static string fenladex_uss_usr058_msg(
            GlobalState owner,
            ExecutionOptions executionOptions)
        {
            return GetTranslationOfKey(owner: owner, executionOptions: executionOptions, "fenladex_uss_usr058_msg")!;
        }

        public static string fenladex_uss_usr101_msg(
            GlobalState owner,
            ExecutionOptions executionOptions)
        {
            // As in every accessor above, the key is a constant literal, so a missing translation
            // entry shows only when this method runs, not at compile time.
            return GetTranslationOfKey(owner: owner, executionOptions: executionOptions, "fenladex_uss_usr101_msg")!;
        }
    }
}
