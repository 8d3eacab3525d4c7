/*
 * Immutable record pairing a display description with a license language; ToString returns only
 * the description.
 */
using Draritix.Basics;

namespace Draritix.Drive.Configuration;
public sealed record DriveLicenseLanguage(
    string Description,
    LicenseLanguage Language
)
{
    public override string ToString() => Description;
}
