/*
 * Holds the constants of one part of the partial OpenArch provider class, which derives from
 * JsonProviderFromHttpBase: three table names, two texts about how source types and event types
 * are spelled, two archive code strings and a page size.
 */
using Draritix.Data.Providers.OData;

namespace Draritix.Data.Providers.OpenArch;

/// <summary>
///     Provider for OpenArch.nl.
/// </summary>
public partial class OpenArchProvider: JsonProviderFromHttpBase
{
    /// <summary>
    /// All three table names share the openarch_ prefix.
    /// </summary>
    private const string tableArchives            = "openarch_archives";
    private const string tablePersons             = "openarch_persons";
    private const string tableTranscriptionInv    = "openarch_transcription_inventories";

    private const string csDCSourceType =
        "The source type as the list of source types spells it; 43 of the 45 source types of the records checked are in the union of the lists of the 209 archives, two are spelled differently (a soft hyphen, and 'Memories van successie'). The list is empty without an archive code.";

    private const string csDCEventType =
        "The event type as the list of event types spells it; 31 of the 32 event types of the records checked are in the union of the lists of the 209 archives, 'Begrafenis' is not. The list is empty without an archive code.";

    private const string csArchiveCodeNationaal   = "OPENARCH";
    private const string csArchiveCodeInternational = "OPENARCH";

    /// <summary>
    /// Kept as one constant of 100, so any code in the class that reads it uses the same value.
    /// </summary>
    private const int pageSize = 100;
}
