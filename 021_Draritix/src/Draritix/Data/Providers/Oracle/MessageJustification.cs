namespace Draritix.Data.Providers.Oracle;

/// <summary>
/// Justifications of suppressed code analysis messages.
/// </summary>
internal static class MessageJustification
{
    /// <summary>
    /// The text is code for the database, not shown to a user, so it is not localized.
    /// </summary>
    public const string LocalizationCodeNotPartOfUserInterface = "The text is SQL for the database, not part of the user interface.";
}
