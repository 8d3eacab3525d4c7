/*
 * Immutable record of a restriction's description and text with a flag that may be null.
 */
namespace Draritix.Drive.Configuration;
public sealed record DriveLicenseRestriction(
    string Description,
    string Text,
    bool? Flag
);
