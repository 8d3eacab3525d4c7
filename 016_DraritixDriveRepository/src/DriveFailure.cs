using Draritix.Basics;

namespace Draritix.Drive.Repository;

/// <summary>
/// Creates the application exceptions of Draritix Drive (ISESB001, ISESB002).
/// </summary>
/// <remarks>
/// The exceptions keep the global state and the effective execution options (ITGASCIXML).
/// </remarks>
public static class DriveFailure
{
    /// <summary>
    /// Creates a validation exception for the named code, without a wrapped exception.
    /// </summary>
    public static ValidationException Validation(string messageCode, string message)
    {
        // No executing assembly is passed, so the state and options are resolved without one.
        var (globalState, effectiveOptions) =
            DriveTrace.Context(assembly: null);

        return new ValidationException(
            owner                      : globalState,
            executionOptions           : effectiveOptions,
            messageCode                : messageCode,
            errorMessage               : message);
    }

    /// <summary>
    /// Creates a nonvalidating application exception for the named code, without a
    /// wrapped exception.
    /// </summary>
    public static DraritixSystemException System(string messageCode, string message)
    {
        // Resolved in the same way as for Validation, so both kinds of exception carry the same
        // state and options.
        var (globalState, effectiveOptions) =
            DriveTrace.Context(assembly: null);

        return new DraritixSystemException(
            owner                      : globalState,
            executionOptions           : effectiveOptions,
            validationCode             : messageCode,
            errorMessage               : message);
    }
}
