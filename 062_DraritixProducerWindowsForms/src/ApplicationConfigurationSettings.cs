namespace Draritix.Producer.Windows.Forms
{
    /// <summary>
    /// The application's configuration that the screens read: whether the user interface shows the column names translated,
    /// in which case the table column property grid shows its fields read-only.
    /// </summary>
    public static class ApplicationConfigurationSettings
    {
        public static bool? UserInterfaceTranslateColumnNames => Properties.Settings.Default.UserInterfaceTranslateColumnNames;
    }
}
