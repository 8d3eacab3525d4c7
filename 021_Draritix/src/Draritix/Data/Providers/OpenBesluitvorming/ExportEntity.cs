namespace Draritix.Data.Providers.OpenBesluitvorming;

/// <summary>
/// The tag of each table of the provider (the object definition's Tag, the query's Mode): one member a table, named as
/// the table, in the order of the provider's throughput table. ReadObjectsByKind picks the reader by it.
/// </summary>
internal enum ExportEntity
{
    Sources,
    SourceStatuses,
    SourceCoverageMissingSamples,
    SupplierStatuses,
    Statistics,
    Meetings,
    MeetingAgendaItems,
    Documents,
    Motions,
    MotionVotes,
    Recordings,
    RecordingChapters,
    Committees,
    Parties,
    ExportChanges,
    SearchResults,
    MeetingById,
    DocumentById,
    MotionById,
    MeetingAgendaItemsById,
    MeetingDocumentsById,
    MeetingMotionsById,
    MeetingRecordingsById,
    RecordingSegmentsById,
    DocumentTextById,
    DocumentPdfById,
    DocumentPageImageById,

    // Named only by FetchEntity's choice of the thirty-day cache; no table is tagged with them.
    Party,
    Person,
    Organization,
}
