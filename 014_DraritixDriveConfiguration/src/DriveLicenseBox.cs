namespace Draritix.Drive.Configuration;

/// <summary>The state of the licence as shown.</summary>
public enum DriveLicenseBox
{
  /// <summary>
  /// The values go up with the quality of the licence; Invalid is the default.
  /// </summary>
  Invalid = 0,
  Warning = 1,
  Valid = 2,

  /// <summary>The agreement is not accepted yet, so the drive does not run.</summary>
  Inactive = 3,
}
