namespace Draritix.Producer {
    using System;
    using System.IO;

    using Draritix.Basics;
    using Draritix.Data;
    using DataContext = Draritix.Producer.Data.DataContext;

    /// <summary>
    /// One settings file of the group whose databases are being edited, as it is shown in the
    /// <i>Manage ...</i> window's <i>Settings files</i> tab.
    /// </summary>
    public class SettingsFileRowViewModel
    : AsyncNotifyObject {

        private readonly GlobalState        owner;
        private readonly ExecutionOptions   executionOptions;

        private readonly SettingsFileWritableCause writableCause;

        internal SettingsFileRowViewModel(
            GlobalState              owner
        ,   ExecutionOptions         executionOptions
        ,   SettingsFileInfo         info) {

            this.owner         = owner;
            this.executionOptions = executionOptions;

            // Only the cause is kept, so that WritableCauseText can pick its text later.
            writableCause      = info.WritableCause;

            FileNamePath       = info.FileNamePath;
            FileName           = Path.GetFileName(info.FileNamePath);
            DatabaseCount      = info.DatabaseCount ?? 0;
            GroupCount         = info.GroupCount ?? 0;
            LastWriteTimeUtc   = info.LastWriteTimeUtc;
            Exists             = info.Exists;
            IsWritable         = info.IsWritable;
            MessageCode        = info.MessageCode;
            // The state text is built once here and does not follow later changes to the file.
            StateText          = BuildStateText(owner, executionOptions, info);
        }

        /// <summary>
        /// Full path of the file.
        /// </summary>
        public string FileNamePath {
            get;
        }

        /// <summary>
        /// Name of the file without its path.
        /// </summary>
        public string FileName {
            get;
        }

        /// <summary>
        /// Number of databases in the file.
        /// </summary>
        public int DatabaseCount {
            get;
        }

        /// <summary>
        /// Number of groups in the file.
        /// </summary>
        public int GroupCount {
            get;
        }

        /// <summary>
        /// Time of the last write; <c>null</c> when unknown.
        /// </summary>
        public DateTime? LastWriteTimeUtc {
            get;
        }

        /// <summary>
        /// <i>true</i> if the file exists; otherwise, <i>false</i>.
        /// </summary>
        public bool Exists {
            get;
        }

        /// <summary>
        /// <i>true</i> if the file can be written to; otherwise, <i>false</i>.
        /// </summary>
        public bool IsWritable {
            get;
        }

        /// <summary>
        /// Translation key of the message on a broken document; <c>null</c> otherwise.
        /// </summary>
        public string? MessageCode {
            get;
        }

        /// <summary>
        /// State of the file as it is shown.
        /// </summary>
        public string StateText {
            get;
        }

        /// <summary>
        /// Time of the last write, or an empty string if it is unknown.
        /// </summary>
        public string LastWriteText {
            get {
                if (LastWriteTimeUtc == null) {
                    return string.Empty;
                }

                // The time is formatted with a fixed pattern in the current culture's calendar,
                // for example "2024-03-05 14:07:09", and then placed into the translated UTC
                // template.
                return StringifyFormat.FormatSafe(
                    ((ITranslator)Helpers.Translations).GetTranslationOfKey(
                        owner
                    ,   executionOptions
                    ,   "fenladex_dde_utc_par1"
                    )
                ,   LastWriteTimeUtc.Value.ToString("yyyy-MM-dd HH:mm:ss")
                );
            }
        }

        /// <summary>
        /// Whether the file can be written to, as it is shown.
        /// </summary>
        public string WritableText {
            get {
                if (!IsWritable) {
                    return ((ITranslator)Helpers.Translations).GetTranslationOfKey(
                        owner
                    ,   executionOptions
                    ,   "fenladex_dde_no"
                    );
                }

                return ((ITranslator)Helpers.Translations).GetTranslationOfKey(
                    owner
                ,   executionOptions
                ,   "fenladex_dde_yes"
                );
            }
        }

        /// <summary>
        /// Why the file cannot be written to; <c>null</c> when it can.
        /// </summary>
        public string? WritableCauseText {
            get {
                if (IsWritable) {
                    return null;
                }

                // Causes not listed here give no text, even though the file is not writable.
                switch (writableCause) {
                    case SettingsFileWritableCause.ReadOnly:
                        return DataContext.Current.Translations.fenladex_dde_state_read_only;

                    case SettingsFileWritableCause.NotPermitted:
                        return DataContext.Current.Translations.fenladex_dde_state_denied;

                    case SettingsFileWritableCause.LocatesRemotely:
                        return DataContext.Current.Translations.fenladex_dde_state_http;

                    case SettingsFileWritableCause.Discovery:
                        return DataContext.Current.Translations.fenladex_dde_state_discovery_why;

                    default:
                        return null;
                }
            }
        }

        private static string BuildStateText(
            GlobalState          owner
        ,   ExecutionOptions     executionOptions
        ,   SettingsFileInfo     info) {

            // User and discovery files take precedence over a message code; only other kinds
            // report a broken document.
            switch (info.Kind) {
                case SettingsFileKind.User:
                    return ((ITranslator)Helpers.Translations).GetTranslationOfKey(
                        owner
                    ,   executionOptions
                    ,   "fenladex_dde_state_yours"
                    );

                case SettingsFileKind.Discovery:
                    return ((ITranslator)Helpers.Translations).GetTranslationOfKey(
                        owner
                    ,   executionOptions
                    ,   "fenladex_dde_state_discovery"
                    );

                default:
                    // A broken file shows the translated template filled with its message code;
                    // otherwise the file is shown as being elsewhere.
                    if (!string.IsNullOrEmpty(info.MessageCode)) {
                        return StringifyFormat.FormatSafe(
                            ((ITranslator)Helpers.Translations).GetTranslationOfKey(
                                owner
                            ,   executionOptions
                            ,   "fenladex_dde_state_broken_par1"
                            )
                        ,   info.MessageCode);
                    }

                    return ((ITranslator)Helpers.Translations).GetTranslationOfKey(
                        owner
                    ,   executionOptions
                    ,   "fenladex_dde_state_elsewhere"
                    );
            }
        }

        /// <inheritdoc/>
        public override string ToString() {
            return FileName + ": " + StateText;
        }
    }

    /// <summary>
    /// One database of the group whose databases are being edited, as it is shown in the
    /// <i>Manage ...</i> window's <i>Settings files</i> tab.
    /// </summary>
    public class SettingsFileDatabaseRowViewModel {

        /// <summary>
        /// An entry of the list.
        /// </summary>
        public SettingsFileDatabaseRowViewModel(
            string? fullName
        ,   Guid    identifier
        ,   int     dataContainerCount
        ,   bool    winsMerge
        ,   string? shadowedBy) {

            FullName           = fullName;
            Identifier         = identifier;
            DataContainerCount = dataContainerCount;
            WinsMerge          = winsMerge;
            ShadowedBy         = shadowedBy;
        }

        /// <summary>
        /// Full name of the database.
        /// </summary>
        public string? FullName {
            get;
        }

        /// <summary>
        /// Identifier of the database.
        /// </summary>
        public Guid Identifier {
            get;
        }

        /// <summary>
        /// Number of data containers of the database.
        /// </summary>
        public int DataContainerCount {
            get;
        }

        /// <summary>
        /// <i>true</i> if the file contributes the database's data containers to the merge;
        /// otherwise, <i>false</i>.
        /// </summary>
        public bool WinsMerge {
            get;
        }

        /// <summary>
        /// Full name of the file whose serialization wins the merge; <c>null</c> if this file
        /// wins it.
        /// </summary>
        public string? ShadowedBy {
            get;
        }

        /// <summary>
        /// <i>Yes</i> if the file contributes the database's data containers to the merge;
        /// otherwise, the name of the file which does.
        /// </summary>
        public string WinsText {
            get {
                // Even a losing row reads Yes when it has no shadowing file name, and only the
                // file name of ShadowedBy is shown, without its path.
                if (!WinsMerge && !string.IsNullOrEmpty(ShadowedBy)) {
                    return StringifyFormat.FormatSafe(
                        DatabaseEditorTexts.FilesWinsNoPar1
                    ,   Path.GetFileName(ShadowedBy));
                }

                return DatabaseEditorTexts.FilesWinsYes;
            }
        }

        /// <inheritdoc/>
        public override string ToString() {
            // This returns null when FullName is null.
            return FullName;
        }
    }
}
