namespace Draritix.Producer;

/// <summary>
/// References to a database kept across the application: the favourite databases and the database
/// last used as kept in the user settings.
/// </summary>
public static class DatabaseReferences
{
    /// <summary>
    /// Moves the references which point at a database from the previous full name to the current one.
    /// Case sensitive, so that only a rename gets noticed and not the database groups which differ
    /// from their database in case only. Nothing exists under the previous full name anymore once a
    /// rename is detected, so its references are rewritten instead of kept and flagged.
    /// </summary>
    public static bool Rename(
        Draritix.Basics.GlobalState owner,
        Draritix.Basics.ExecutionOptions executionOptions,
        string? previousFullName,
        string? currentFullName,
        System.Guid? databaseId)
    {
        // Null, empty or ordinally equal names mean there is no rename to apply, so nothing is
        // touched.
        if (previousFullName == null
            || previousFullName.Length == 0
            || currentFullName == null
            || currentFullName.Length == 0
            || System.String.Equals(
                previousFullName,
                currentFullName,
                System.StringComparison.Ordinal))
        {
            return false;
        }

        var anyMoved = false;

        try
        {
            // Both stores are always called, since |= does not short-circuit. If the first throws,
            // the second is skipped.
            anyMoved |= FavoriteDatabases.Rename(
                owner,
                executionOptions,
                previousFullName,
                currentFullName,
                databaseId);

            anyMoved |= UserSettings.RenameLastUsedDatabase(
                owner,
                executionOptions,
                previousFullName,
                currentFullName,
                databaseId);

            if (anyMoved)
            {
                Draritix.Basics.DraritixTrace.WriteLine(
                    owner,
                    executionOptions,
                    $"The references to database '{previousFullName}' now point at '{currentFullName}'.",
                    "itgenfvd014",
                    Draritix.Basics.LoggingLevel.Info);
            }
        }
        catch (System.Exception ex)
        {
            // A failed move is logged as a warning rather than thrown, so a rename continues
            // without its references. The result still reflects only the moves completed before
            // the failure.
            Draritix.Basics.DraritixTrace.WriteLine(
                owner,
                executionOptions,
                $"Moving the references of database '{previousFullName}' to '{currentFullName}' failed and is skipped. {ex}",
                "itgenfvd015",
                Draritix.Basics.LoggingLevel.Warning);
        }

        return anyMoved;
    }
}
