/*
 * Immutable record holding licensee, licensor and dealer strings under one description.
 */
namespace Draritix.Drive.Configuration;
public sealed record DriveLicenseParty(
    string Description,
    string Licensee,
    string Licensor,
    string Dealer
);
