namespace Draritix.Drive.Repository
{
    /// <summary>
    /// The technical trace (protocol) of Draritix Drive itself, ITGASCIXML: the settings the user can change
    /// from the application. Sent between the app and the engine over the control pipe, hence free of
    /// engine types.
    /// </summary>
    public sealed class DriveTraceSettings
    {
        /// <summary>
        /// Plain properties only, so the settings serialize as JSON over the pipe.
        /// </summary>
        public bool Active   { get; set; }

        public bool ToFile   { get; set; }

        public string Folder { get; set; }
    }
}
