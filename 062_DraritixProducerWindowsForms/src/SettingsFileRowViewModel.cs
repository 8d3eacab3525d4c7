/*
 * Holds one settings file of the merge chain as a row for a dialog, copying every value from a
 * SettingsFileInfo once in the constructor so the row does not change afterwards. Display texts
 * come from translation keys: the state text is built once at construction through DescribeState,
 * while the write time, the writable word and the reason a file is not writable are built again on
 * each read. That later translation is why owner and executionOptions are kept in fields. Missing
 * database and group counts become zero, and ToString joins the file name with the state text.
 */
namespace Draritix.Producer.Windows.Forms
{
    using System;
    using System.IO;

    using Draritix.Basics;
    using Draritix.Data;

    /// <summary>
    /// A row of the settings files dialog: one file of the merge chain and what the client made of it.
    /// </summary>
    public class SettingsFileRowViewModel
        : AsyncDependencyObject
    {
        /// <summary>
        /// Kept together with executionOptions because LastWriteText, WritableText and
        /// WritableCauseText translate on every read rather than in the constructor.
        /// </summary>
        private readonly GlobalState owner;

        private readonly ExecutionOptions executionOptions;

        /// <summary>
        /// Read only by WritableCauseText, and only when isWritable is false; any cause other than
        /// the four it handles yields null there.
        /// </summary>
        private readonly SettingsFileWritableCause writableCause;

        private readonly string fileNamePath;

        private readonly string fileName;

        private readonly int databaseCount;

        private readonly int groupCount;

        private readonly DateTime? lastWriteTimeUtc;

        private readonly bool exists;

        private readonly bool isWritable;

        private readonly string messageCode;

        private readonly string stateText;

        internal SettingsFileRowViewModel(
            GlobalState owner,
            ExecutionOptions executionOptions,
            SettingsFileInfo fileInfo)
        {
            this.owner = owner;

            this.executionOptions = executionOptions;
            writableCause = fileInfo.WritableCause;
            fileNamePath = fileInfo.FileNamePath;
            fileName = Path.GetFileName(fileInfo.FileNamePath);
            // A missing count is shown as 0, so the grid cannot tell an unknown count from a file
            // with none.
            databaseCount = fileInfo.DatabaseCount ?? 0;
            groupCount = fileInfo.GroupCount ?? 0;
            // Stays nullable; LastWriteText turns a null value into an empty string instead of a
            // date.
            lastWriteTimeUtc = fileInfo.LastWriteTimeUtc;
            exists = fileInfo.Exists;
            isWritable = fileInfo.IsWritable;
            messageCode = fileInfo.MessageCode;
            // Computed once here, unlike the other texts, so StateText keeps the translation made
            // when the row was built.
            stateText = DescribeState(
                owner,
                executionOptions,
                fileInfo);
        }

        public string FileNamePath => fileNamePath;

        public string FileName => fileName;

        public int DatabaseCount => databaseCount;

        public int GroupCount => groupCount;

        public DateTime? LastWriteTimeUtc => lastWriteTimeUtc;

        public bool Exists => exists;

        /// <summary>
        /// Whether the client is able to write this file.
        /// </summary>
        public bool IsWritable => isWritable;

        /// <summary>
        /// The message code explaining a problem with the file, <c>null</c> when absent.
        /// </summary>
        public string MessageCode => messageCode;

        /// <summary>
        /// What the client makes of the file.
        /// </summary>
        public string StateText
            => stateText;

        /// <summary>
        /// The last modification of the file in UTC, formatted; empty when unknown.
        /// </summary>
        public string LastWriteText
            => LastWriteTimeUtc.HasValue
                ? StringifyFormat.FormatSafe(
                        ((ITranslator)Helpers.Translations).GetTranslationOfKey(
                            owner,
                            executionOptions,
                            "fenladex_dde_utc_par1"),
                        LastWriteTimeUtc
                            .Value
                            .ToString("yyyy-MM-dd HH:mm:ss"))
                : string.Empty;

        /// <summary>
        /// Whether the client is able to alter the file, as a word.
        /// </summary>
        public string WritableText
            => IsWritable
                ? ((ITranslator)Helpers.Translations).GetTranslationOfKey(
                    owner,
                    executionOptions,
                    "fenladex_dde_yes")
                : ((ITranslator)Helpers.Translations).GetTranslationOfKey(
                    owner,
                    executionOptions,
                    "fenladex_dde_no");

        /// <summary>
        /// Why <see cref="IsWritable"/> is <c>false</c>; <c>null</c> when writable or the cause is unknown.
        /// </summary>
        public string WritableCauseText
            => IsWritable
                ? null
                : writableCause switch
                {
                    SettingsFileWritableCause.ReadOnlyAttribute
                        => TranslationsManual.Untranslated(
                            owner,
                            executionOptions,
                            "fenladex_dde_state_read_only",
                            "The read-only mark is set on the file."),

                    SettingsFileWritableCause.AccessDenied
                        => TranslationsManual.Untranslated(
                            owner,
                            executionOptions,
                            "fenladex_dde_state_denied",
                            "Your account may not write it."),

                    SettingsFileWritableCause.LocatesRemotely
                        => TranslationsManual.Untranslated(
                            owner,
                            executionOptions,
                            "fenladex_dde_state_http",
                            "It is served over HTTP and never written."),

                    SettingsFileWritableCause.Discovery
                        => TranslationsManual.Untranslated(
                            owner,
                            executionOptions,
                            "fenladex_dde_state_discovery_why",
                            "It is rebuilt by every discovery run."),

                    _ => null
                };

        /// <summary>
        /// Picks the state text in a fixed order: the file kind first, then a message code, then a
        /// general fallback.
        /// </summary>
        private static string DescribeState(
            GlobalState owner,
            ExecutionOptions executionOptions,
            SettingsFileInfo fileInfo)
        {
            // A User or WhatDiscoveryRemoved kind wins even when the file also carries a message
            // code; every other kind falls out of the switch, which has no default.
            switch (fileInfo.Kind)
            {
                case SettingsFileKind.User:
                    return ((ITranslator)Helpers.Translations).GetTranslationOfKey(
                        owner,
                        executionOptions,
                        "fenladex_dde_state_yours");

                case SettingsFileKind.WhatDiscoveryRemoved:
                    return ((ITranslator)Helpers.Translations).GetTranslationOfKey(
                        owner,
                        executionOptions,
                        "fenladex_dde_state_discovery");
            }

            // Null and empty codes both skip the broken text and reach the fallback below.
            if (!string.IsNullOrEmpty(fileInfo.MessageCode))
            {
                return StringifyFormat.FormatSafe(
                    ((ITranslator)Helpers.Translations).GetTranslationOfKey(
                        owner,
                        executionOptions,
                        "fenladex_dde_state_broken_par1"),
                    fileInfo.MessageCode);
            }

            // Reached for any kind not handled by the switch when no message code is present.
            return ((ITranslator)Helpers.Translations).GetTranslationOfKey(
                owner,
                executionOptions,
                "fenladex_dde_state_elsewhere");
        }

        /// <summary>
        /// Uses the stored state text, so it reports what was decided at construction.
        /// </summary>
        public override string ToString()
            => $"{FileName}: {StateText}";
    }

}
