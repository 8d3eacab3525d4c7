using System.Windows.Forms;

using Draritix.Basics;

namespace Draritix.UserInterface
{
    /// <summary>
    /// The texts that the grids' exports show, from the repository's translations, and the opening of the file that an export
    /// made, through the host.
    /// </summary>
    public static class LibraryUserInterface
    {
        private static readonly GlobalState owner = GlobalState.ForAuto(nameof(LibraryUserInterface), "owner");

        /// <summary>
        /// The translation of the key.
        /// </summary>
        public static string GetTranslation(string key)
        {
            return Draritix.Producer.Data.DataContext.Current.GetTranslation(key);
        }

        /// <summary>
        /// Opens the file that an export made, with the program that the system opens it with.
        /// </summary>
        public static void NotifyExternalFormatCreated(string fileName)
        {
            ExecutionOptions executionOptions = Draritix.Data.ProducerExecutionOptions.GetExecutionOptions(owner, null);

            DraritixTrace.WriteLine(owner, executionOptions, StringifyFormat.FormatSafe("Exported to '{0}'.", fileName), "itgenlui001", LoggingLevel.Info);

            Draritix.Producer.Windows.Forms.UtilityBase.Current.OpenUrl(owner, executionOptions, fileName);
        }
    }

    /// <summary>
    /// The choice of the file that an export writes.
    /// </summary>
    public static class SaveFileHelper
    {
        /// <summary>
        /// The file that the user chooses to save under, of the extension and description given, proposed under the name in
        /// the folder given; null when the user cancels.
        /// </summary>
        public static string SaveFile(string proposedName, string extension, string description, string initialDirectory, bool overwritePrompt)
        {
            using (var dialog = new SaveFileDialog())
            {
                dialog.FileName         = proposedName;
                dialog.DefaultExt       = extension;
                dialog.Filter           = StringifyFormat.FormatSafe("{0} (*.{1})|*.{1}", description, extension);
                dialog.InitialDirectory = initialDirectory;
                dialog.OverwritePrompt  = overwritePrompt;
                dialog.AddExtension     = true;

                return dialog.ShowDialog() == DialogResult.OK ? dialog.FileName : null;
            }
        }
    }
}
