namespace Draritix.Drive.Configuration;

/// <summary>The way of signing in.</summary>
public enum DriveSignIn
{
  /// <summary>
  /// The values are fixed numbers, so a stored way of signing in stays valid.
  /// </summary>
  Password = 0,
  Connect = 1,
}
