namespace Draritix.Producer.Windows.Forms
{
    using System;
    using System.IO;

    using Draritix.Basics;
    using Draritix.Data;

    /// <summary>
    /// A row of the detail grid: one database of a selected settings file.
    /// </summary>
    public class SettingsFileDatabaseRowViewModel
    {
        private readonly string fullName;

        private readonly Guid identifier;

        private readonly int dataContainerCount;

        private readonly bool winsMerge;

        private readonly string shadowedBy;

        public SettingsFileDatabaseRowViewModel(
            string fullName,
            Guid identifier,
            int dataContainerCount,
            bool winsMerge,
            string shadowedBy)
        {
            this.fullName = fullName;
            this.identifier = identifier;
            this.dataContainerCount = dataContainerCount;
            this.winsMerge = winsMerge;
            this.shadowedBy = shadowedBy;
        }

        public string FullName => fullName;

        public Guid Identifier => identifier;

        public int DataContainerCount => dataContainerCount;

        /// <summary>
        /// Whether this database is in effect for this database name now.
        /// </summary>
        public bool WinsMerge => winsMerge;

        /// <summary>
        /// The settings file whose database shadows this one; <c>null</c> when not shadowed.
        /// </summary>
        public string ShadowedBy => shadowedBy;

        /// <summary>
        /// The answer to 'does it take effect' as it is shown in the grid.
        /// </summary>
        public string WinsText
        {
            get
            {
                // The shadowing file is named only when this database loses the merge; a losing
                // database without a known shadowing file is still shown with the 'yes' text.
                if (!WinsMerge && !string.IsNullOrEmpty(ShadowedBy))
                {
                    // Only the file name of the shadowing file is shown, not its full path.
                    return StringifyFormat.FormatSafe(
                        DatabaseEditorTexts.FilesWinsNoPar1,
                        Path.GetFileName(ShadowedBy));
                }

                return DatabaseEditorTexts.FilesWinsYes;
            }
        }
    }
}
