namespace Draritix.Drive.Configuration;

/// <summary>
/// A language the texts of the drive can be shown in: its code, as saved in the settings, and its name.
/// </summary>
public sealed record DriveLanguage(string Code, string Name)
{
    public override string ToString() => Name;
}
