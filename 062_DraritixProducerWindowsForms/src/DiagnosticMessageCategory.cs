namespace Draritix.Producer.Windows.Forms
{
    /// <summary>
    /// The category of an error that the lists report with its parameters: one met while the user works with the screen.
    /// </summary>
    public static class DiagnosticMessageCategory
    {
        public const string Interactive = "interactive";
    }

    /// <summary>
    /// The part of the program that an error report names as its source: the view of the data of a list.
    /// </summary>
    public static class SupportDialogSource
    {
        public const string DataView = "data-view";
    }
}
