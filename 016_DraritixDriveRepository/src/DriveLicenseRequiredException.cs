using System;

namespace Draritix.Drive.Repository;

/// <summary>
/// A license is required for the requested operation.
///</summary>
public sealed class DriveLicenseRequiredException : Exception
{
    /// <summary>
    /// The inner exception is optional and may stay null.
    /// </summary>
    public DriveLicenseRequiredException(string message, Exception? innerException = null)
        : base(message, innerException)
    {
    }
}
