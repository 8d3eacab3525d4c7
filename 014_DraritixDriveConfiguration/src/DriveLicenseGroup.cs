/*
 * Immutable record pairing a header string with a read-only, ordered list of item strings.
 */
using System.Collections.Generic;

namespace Draritix.Drive.Configuration;
public sealed record DriveLicenseGroup(
    string Header,
    IReadOnlyList<string> Items
);
