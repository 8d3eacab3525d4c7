namespace Draritix.Producer
{
    /// <summary>
    /// The trace situation: whether it is recording, whether a file is kept, and in which folder that file is written to.
    /// </summary>
    /// <remarks>
    /// Values, not live reflections, for comparing the requested settings with the current ones.
    /// The folder is null when the default folder of the owner is in effect.
    /// </remarks>
    public sealed class TraceSettings
    {
        private readonly bool _active;
        private readonly bool _toFile;
        private readonly string _folder;

        /// <summary>
        /// Construct a TraceSettings.
        /// </summary>
        /// <param name="active">Whether trace is running.</param>
        /// <param name="toFile">Whether trace also writes to file.</param>
        /// <param name="folder">The folder to write the trace to, or null for the default folder of the owner.</param>
        public TraceSettings(bool active, bool toFile, string folder)
        {
            // No checks are made here; whether a folder is a full path is only checked when the
            // settings are applied through the model.
            _active = active;
            _toFile = toFile;
            // Whitespace-only and empty folders both become null, so equality checks on Folder
            // only need to handle null for "use the default folder".
            _folder = string.IsNullOrWhiteSpace(folder) ? null : folder;
        }

        /// <summary>Whether trace is running.</summary>
        public bool Active { get { return _active; } }

        /// <summary>Whether trace also writes to file.</summary>
        public bool ToFile { get { return _toFile; } }

        /// <summary>The folder to write trace files to, or null for the default folder of the owner.</summary>
        public string Folder { get { return _folder; } }
    }
}
