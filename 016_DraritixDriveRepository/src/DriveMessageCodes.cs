namespace Draritix.Drive.Repository;

/// <summary>
/// The itgendrv message codes of Draritix.Drive.Repository, per layer.
/// </summary>
public static class DriveMessageCodes
{
    #region itgendrv006-itgendrv086: PVCS-reserved operational diagnostic events (DS11, DS16, DS17, DS21)

    //
    // Directory layer -- diagnostic events (DS11, DS16, DS21).
    //

    public const string itgendrv006 = nameof(itgendrv006); // Directory '{Name}' entfernt. (Directory removed.)
    /// <summary>
    /// Every value equals its own identifier through nameof. Renaming a constant therefore changes
    /// the code that appears in trace records, and anything matching on those codes would stop
    /// seeing it.
    /// </summary>
    public const string itgendrv007 = nameof(itgendrv007); // Verzeichnis '{Path}' angelegt (Directory created.)
    public const string itgendrv008 = nameof(itgendrv008);
    public const string itgendrv009 = nameof(itgendrv009);

    public const string itgendrv010 = nameof(itgendrv010); // Directory id {Id} created/renamed; search updated: {Count}.

    public const string itgendrv011 = nameof(itgendrv011); // Directory '{Path}' full scan: {NrOfDirectories} directory ids, {NrOfFiles} files.

    //
    // Repository layer -- diagnostic events (DS11, DS16, DS21).
    //

    public const string itgendrv012 = nameof(itgendrv012); // Directory created with path '{Path}': {DirectoryId}.
    public const string itgendrv013 = nameof(itgendrv013); // File '{Name}' deleted.
    public const string itgendrv014 = nameof(itgendrv014); // Directory '{Path}' deleted: {DirectoryId}.
    public const string itgendrv015 = nameof(itgendrv015); // Directory '{SourcePath}' with id {DirectoryId} moved to path '{TargetPath}'.
    public const string itgendrv016 = nameof(itgendrv016); // File '{Name}' with id {DirectoryId} moved to directory '{Path}' with identifier {DirectoryId}.
    public const string itgendrv017 = nameof(itgendrv017); // File created: '{Path}' in directory with id {DirectoryId} (file {FileId}).
    public const string itgendrv018 = nameof(itgendrv018); // Content stamped '{Path}': {Size} bytes, {Ms} ms.
    public const string itgendrv019 = nameof(itgendrv019); // Database stamped '{Path}': {NumberOfBytesWritten} bytes, {Ms} ms.
    public const string itgendrv020 = nameof(itgendrv020); // Fragment '{Path}' fetched from database: {FileId} bytes, {Ms} ms, length {Size}.
    public const string itgendrv021 = nameof(itgendrv021); // Full file '{Path}' retrieved from database: {FileId} bytes, {Ms} ms.
    public const string itgendrv022 = nameof(itgendrv022); // Directory '{Path}' loaded: {DirectoryId}, {NrOfFiles} files, {NrOfDirectories} directories.
    /// <summary>
    /// The trailing text of each constant is a message template. The placeholders name the values
    /// the caller fills in, and the constant itself holds only the code.
    /// </summary>
    public const string itgendrv023 = nameof(itgendrv023); // PostgreSQL databases with cloud table definitions: {Total}.
    public const string itgendrv024 = nameof(itgendrv024); // Tables/views created successfully. {Ms} ms, {Total} definitions.
    public const string itgendrv025 = nameof(itgendrv025); // Creation of all tables/views would have been {Ms} ms.
    public const string itgendrv026 = nameof(itgendrv026); // Directory '{Name}' exists (ok).
    public const string itgendrv027 = nameof(itgendrv027); // Table definitions only with column creation date.
    public const string itgendrv028 = nameof(itgendrv028); // Table '{Table}' created successfully with SQL '{Sql}'.

    //
    // DriveProvider layer -- diagnostic events (DS11, DS16, DS21).
    //

    public const string itgendrv029 = nameof(itgendrv029); // Grant execute on user '{User}' to all ({NrOfSignatures}).
    public const string itgendrv030 = nameof(itgendrv030); // Novation/creation of queryable '{Definition}' with object id {TargetId}, metatype '{TargetType}' and Id {Id}.
    public const string itgendrv031 = nameof(itgendrv031); // Creation of queryable for invalid JSON '{IconData}': {ExceptionMessage}.
    public const string itgendrv032 = nameof(itgendrv032); // Connect with data source '{ConnectionInfo}'.
    public const string itgendrv033 = nameof(itgendrv033);
    public const string itgendrv034 = nameof(itgendrv034); // Folder in folder '{FolderPath}' created.
    public const string itgendrv035 = nameof(itgendrv035);
    public const string itgendrv036 = nameof(itgendrv036); // File in folder '{FolderPath}' called '{File.Name}'{MaybeExpectedSuffix} created.
    public const string itgendrv037 = nameof(itgendrv037); // Folder data '{FolderPath}' retrieval.
    public const string itgendrv038 = nameof(itgendrv038); // Query '{Query}' ordered by row number.
    public const string itgendrv039 = nameof(itgendrv039); // Return of the file: '{FilePath}'.
    public const string itgendrv040 = nameof(itgendrv040); // File '{FilePath}' writen.
    public const string itgendrv041 = nameof(itgendrv041); // Folder '{FolderPath}' deleted.
    public const string itgendrv042 = nameof(itgendrv042); // File '{FilePath}' deleted.
    public const string itgendrv043 = nameof(itgendrv043); // File move of '{SourcePath}' to '{TargetPath}'.
    public const string itgendrv044 = nameof(itgendrv044);
    public const string itgendrv045 = nameof(itgendrv045); // Folder move from '{SourcePath}' to '{TargetPath}'.
    public const string itgendrv046 = nameof(itgendrv046); // HTTP-request with URI '{RequestUri}' created.
    public const string itgendrv047 = nameof(itgendrv047);
    public const string itgendrv048 = nameof(itgendrv048);
    public const string itgendrv049 = nameof(itgendrv049); // Select query without results from repo {RepoPath}.
    public const string itgendrv050 = nameof(itgendrv050); // Object contents holder bridge allocation ({Describe}).
    public const string itgendrv051 = nameof(itgendrv051); // Select query '{Select}' with results (knownMarker:{KnownMarker}).
    public const string itgendrv052 = nameof(itgendrv052); // Invalid result designation '{ResultDesignation}'.
    public const string itgendrv053 = nameof(itgendrv053); // Latest change {LatestChange} and directory path for parent {ParentId}.
    public const string itgendrv054 = nameof(itgendrv054); // Changed directories: {ChangedDirectories} (knownMarker:{KnownMarker}, latest change:{LatestChangeString}).
    public const string itgendrv055 = nameof(itgendrv055);
    public const string itgendrv056 = nameof(itgendrv056);
    public const string itgendrv057 = nameof(itgendrv057);
    public const string itgendrv058 = nameof(itgendrv058);
    public const string itgendrv059 = nameof(itgendrv059);
    public const string itgendrv060 = nameof(itgendrv060);
    public const string itgendrv061 = nameof(itgendrv061);
    public const string itgendrv062 = nameof(itgendrv062);
    public const string itgendrv063 = nameof(itgendrv063);
    public const string itgendrv064 = nameof(itgendrv064);
    public const string itgendrv065 = nameof(itgendrv065); // Query with column bridge allocation with option '{OptionDescription}' ({Outcome}).
    public const string itgendrv066 = nameof(itgendrv066); // Cloud repository attachment connect.

    //
    // Drive server -- diagnostic events.
    //

    public const string itgendrv067 = nameof(itgendrv067); // Cloud repository provider for connection with description '{Description}' File base '{FileBase}' User '{User}' Password '{Password}'.
    /// <summary>
    /// Placeholders such as {_owner.Description} are written as the caller's interpolation
    /// expressions, not as named template fields.
    /// </summary>
    public const string itgendrv068 = nameof(itgendrv068); // Drive search refresh started owner={_owner.Description} execution options={_executionOptions.GetIdentifier()}.
    public const string itgendrv069 = nameof(itgendrv069);
    public const string itgendrv070 = nameof(itgendrv070);
    public const string itgendrv071 = nameof(itgendrv071);
    public const string itgendrv072 = nameof(itgendrv072); // Drive search '{query}' completed hits={hits.Count}.
    public const string itgendrv073 = nameof(itgendrv073); // Drive knownMarker {knownMarker} advanced to generation {newGeneration} using erp-prefixed index.
    public const string itgendrv074 = nameof(itgendrv074); // Drive detected {changed.Length} changed directory/ies since generation {sinceGeneration}; knownMarker {knownMarker}.
    public const string itgendrv075 = nameof(itgendrv075); // Drive detected {changed.Count} changed file/s since generation {sinceGeneration}; knownMarker {knownMarker}.
    public const string itgendrv076 = nameof(itgendrv076);
    public const string itgendrv077 = nameof(itgendrv077);
    public const string itgendrv078 = nameof(itgendrv078);
    public const string itgendrv079 = nameof(itgendrv079);
    public const string itgendrv080 = nameof(itgendrv080);
    public const string itgendrv081 = nameof(itgendrv081);
    public const string itgendrv082 = nameof(itgendrv082);
    public const string itgendrv083 = nameof(itgendrv083); // Drive disk size for owner={_owner.Description}.
    public const string itgendrv084 = nameof(itgendrv084); // Drive enriched folder search returned {total} hits in total/in folder.
    /// <summary>
    /// The upper-case segments such as {EXTRA_FILES} and {BRIDGE} mark optional text that the
    /// caller inserts whole, not single values.
    /// </summary>
    public const string itgendrv085 = nameof(itgendrv085); // Drive directory {source} scanned for: * {nrOfDirectories} directories;{EXTRA_FILES} * {nrOfFilesProcessed} files; * {nrOfFilesMoved} files moved;{EXTRA_HITS} * {nrOfFilesAddedToIndex} files added to index;{EXTRA_UPFILE} {BRIDGE}.
    public const string itgendrv086 = nameof(itgendrv086);

    #endregion

    #region itgendrv090-itgendrv096: PVCS-reserved Drive diagnostics (DS11, DS13)

    //
    // Repository layer -- Drive diagnostics (DS11, DS13).
    //

    public const string itgendrv090 = nameof(itgendrv090); // Database with subtables attached ({DatabaseCount} databases, duration: {Duration}; quantity: {Quantity}).
    public const string itgendrv091 = nameof(itgendrv091); // Drive directory metadata file '{FullName}' read VersionId '{VersionId}' Length {FileLength}.
    public const string itgendrv092 = nameof(itgendrv092); // File '{Name}' deleted Id '{DirectoryId}' Length {DeletedLength}.
    public const string itgendrv093 = nameof(itgendrv093); // Drive directory metadata file '{FullName}' wrote VersionId '{VersionId}' Version {VersionId}.
    public const string itgendrv094 = nameof(itgendrv094); // Drive directory metadata saved owner={_owner.Description}.
    public const string itgendrv095 = nameof(itgendrv095); // Drive directory metadata loaded owner={_owner.Description}.
    public const string itgendrv096 = nameof(itgendrv096); // Drive directory file retrieved from database for fragment Id {GetFileContentsByIdFileId} with file total {FileLength} returned length {Length}.

    //
    // DriveProvider layer -- Drive diagnostics (DS11, DS13).
    //

    public const string itgendrv101 = nameof(itgendrv101); // Empty select query returned repo {RepoPath} ({CloudFolderPath}, folders:{FolderCount}, data files:{DataFileCount}, result files:{ResultFileCount}, metadata files:{MetadataFileCount}; duration: {Duration}).
    public const string itgendrv102 = nameof(itgendrv102); // Select query with results (knownMarker:{KnownMarker}; duration: {Duration}).
    public const string itgendrv103 = nameof(itgendrv103); // Drive locate index file '{PathIdPath}' loaded containing {Length} entries.
    public const string itgendrv104 = nameof(itgendrv104); // Drive directory metadata file '{FullName}' read.
    public const string itgendrv105 = nameof(itgendrv105); // Drive locate file '{FullName}' loaded containing {LineCount}.
    public const string itgendrv106 = nameof(itgendrv106); // Drive locate file '{FullName}' saved containing {LineCount} with file path change hits {FilePathChangeHits}.
    public const string itgendrv107 = nameof(itgendrv107); // Drive path written '{Path}' to file '{PathIdPath}' with length {FileLength} path changed at {PathChangedAt} during drive refresh {DriveRefreshDuration}ms files seeked {NrOfFilesSeek} files flushed {NrOfFilesFlush} file path changed {HasChanged}.
    public const string itgendrv108 = nameof(itgendrv108); // Drive path written '{Path}' to file '{PathIdPath}' and flushed with length {FileLength} path changed at {PathChangedAt} during drive refresh {DriveRefreshDuration}ms files seeked {NrOfFilesSeek} files flushed {NrOfFilesFlush} file path changed {HasChanged}.
    public const string itgendrv109 = nameof(itgendrv109); // Drive directory '{FullName}' with id '{DirectoryId}' added; paths name:{PathName} full:{PathFull}; metadata file:{MetadataFile}; duration: {Duration}.
    public const string itgendrv110 = nameof(itgendrv110);
    public const string itgendrv111 = nameof(itgendrv111); // Drive locate deletion of directory '{Path}' with id '{PathId}' performed with {NrOfMatches} index matches from {NrOfPaths} paths / {NrOfHits} hits.
    public const string itgendrv112 = nameof(itgendrv112); // Drive locate deletion of directory '{Path}' with id '{PathId}' skipped since no match exists.
    public const string itgendrv113 = nameof(itgendrv113); // Drive search line added for Path '{Path}' with length {Length}.
    public const string itgendrv114 = nameof(itgendrv114); // Drive search line deleted for Path '{Path}' with length {Length}.
    public const string itgendrv115 = nameof(itgendrv115); // Drive directory '{Path}' deleted; ids {DirectoryIdCountOld}->{DirectoryIdCountNew}, search {SearchCountOld}->{SearchCountNew}, locate {LocateCountOld}->{LocateCountNew}, metadata {MetadataFileCountOld}->{MetadataFileCountNew}, directory files {DirectoryFileOld}->{DirectoryFileNew}, duration: {Duration}.
    public const string itgendrv116 = nameof(itgendrv116); // Drive directory refresh of '{Path}' via non-cached directory metadata '{MetadataFile}'.
    public const string itgendrv117 = nameof(itgendrv117); // Cloud repository db-attachment size for '{AttachmentSize}' with extra definitions '{AttachmentSizeExtraDefinition}'.
    public const string itgendrv118 = nameof(itgendrv118); // Cloud repository provider limit of '{ProviderLimitName}' to '{ResultLimit}'.
    public const string itgendrv119 = nameof(itgendrv119); // Cloud repository bulk import of {NrOfRows} rows ({MetadataDescribe}).
    public const string itgendrv120 = nameof(itgendrv120); // Cloud repository bulk import failed with '{ExceptionMessage}' for {NrOfRows} rows ({MetadataDescribe}).
    public const string itgendrv121 = nameof(itgendrv121); // Cloud repository provider enrich folders {ResourcesEnrich}x.
    public const string itgendrv122 = nameof(itgendrv122); // Cloud repository provider for user '{ForUser}' with index table '{IndexTableName_ResultFiles}'.
    public const string itgendrv123 = nameof(itgendrv123); // Cloud repository provider for file base '{FileBase_Fill}' ({ConnectionInfo_FileBase}).
    public const string itgendrv124 = nameof(itgendrv124); // Cloud repository provider result search {ResultFileSearch} partitioned into {ResultFolderLength} folders.
    public const string itgendrv125 = nameof(itgendrv125); // Ab-initio build started, will take some time on huge databases; nr of result paths: {Count}).
    public const string itgendrv126 = nameof(itgendrv126); // Ab-initio build loaded result file '{FullName}' with {Length} hits.
    public const string itgendrv127 = nameof(itgendrv127); // Ab-initio build finished in {Ms} ms for scope '{SearchScope}' with nr of result paths: {Count}.
    public const string itgendrv128 = nameof(itgendrv128); // Ab-initio build started, will take some time on huge databases; nr of data paths: {Count}).
    public const string itgendrv129 = nameof(itgendrv129); // Ab-initio build loaded data file '{FullName}' with {AggregateLengths} hits having lengths {String_Join}.
    public const string itgendrv130 = nameof(itgendrv130); // Ab-initio build started, will take some time on huge databases; nr of metadata paths: {Count}).
    public const string itgendrv131 = nameof(itgendrv131); // Ab-initio build finished with {NrOfDataIndexBuilds} data index builds.
    public const string itgendrv132 = nameof(itgendrv132); // Ab-initio build finished with {NrOfresultIndexBuilds} result index builds.
    public const string itgendrv133 = nameof(itgendrv133); // Ab-initio build finished with {NrOfDataStreamBuilds} data stream builds.
    public const string itgendrv134 = nameof(itgendrv134); // Ab-initio build finished with {NrOfresultStreamBuilds} result stream builds.
    public const string itgendrv135 = nameof(itgendrv135); // Ab-initio build finished with {NrOfresultAllBuilds} all result builds.
    public const string itgendrv136 = nameof(itgendrv136); // Drive move request for directory '{ItemPath}' towards '{ParentPath}' with path id {Tokens} and intended leaf '{Leaf}'.
    public const string itgendrv137 = nameof(itgendrv137); // Drive move request of directory '{Path}' to '{OldParentPath}' to '{NewParentPath}' with old info path {IdentificationOld} to new info path {IdentificationNew} and directory id '{Id}': duration {Quantity} ms and drive refresh {DriveRefreshDuration} ms.
    public const string itgendrv138 = nameof(itgendrv138); // Drive move request of directory '{Path}' to '{OldParentPath}' to '{NewParentPath}' with old info path {IdentificationOld} to new info path {IdentificationNew} and directory id '{Id}' to null: duration {Quantity} ms and drive refresh {DriveRefreshDuration} ms.
    public const string itgendrv139 = nameof(itgendrv139); // SDK user Drive detail for UI and API session.
    public const string itgendrv140 = nameof(itgendrv140); // Drive binary write '{Path}' as database file content id {VersionId} from {OldSize} to {NewSize} bytes in {Chunks} chunks in {Ms} ms; database content bytes {Bytes}.
    public const string itgendrv141 = nameof(itgendrv141); // Drive metadata write '{Path}' as database file content id {VersionId} from {OldSize} to {NewSize} bytes in {Chunks} chunks in {Ms} ms; database content bytes {Bytes}.
    /// <summary>
    /// DriveTrace.ApplySettings writes this code after applying the trace settings.
    /// </summary>
    public const string itgendrv142 = nameof(itgendrv142); // Trace settings applied: active {Active}, to file {ToFile}, folder '{Folder}'.
    public const string itgendrv143 = nameof(itgendrv143); // Drive filter '{Filter}' ignored for protocol behaviour.
    public const string itgendrv144 = nameof(itgendrv144); // Drive filter '{Filter}' applied.
    public const string itgendrv145 = nameof(itgendrv145); // File '{FilePath}' written {FileLength} {FileLengthWritten} to temporary file '{TemporaryFile}'.
    public const string itgendrv146 = nameof(itgendrv146); // Folder in folder '{FolderPath}' created ({FolderName}).
    public const string itgendrv147 = nameof(itgendrv147); // File moved from '{SourcePath}' to '{DestinationPath}' ({MoveFile}).
    public const string itgendrv148 = nameof(itgendrv148); // File {FilePath2} writen to temporary file '{TemporaryFile2}'.
    /// <summary>
    /// The numbering jumps from 148 to 150 here because itgendrv149 sits in the DR19 region below.
    /// </summary>
    public const string itgendrv150 = nameof(itgendrv150); // Drive select start data with '{Query}', hits {DataKnownHits} and index {DataKnownIndex} of {DataKnownLength}.
    public const string itgendrv151 = nameof(itgendrv151); // Drive select start results with '{Query}', hits {ResultKnownHits} and index {ResultKnownIndex} of {ResultKnownLength}.
    public const string itgendrv152 = nameof(itgendrv152);
    public const string itgendrv153 = nameof(itgendrv153); // Drive select end data with '{Query}', hits {DataKnownHits} and index {DataKnownIndex} of {DataKnownLength}.
    public const string itgendrv154 = nameof(itgendrv154); // Drive select end results with '{Query}', hits {ResultKnownHits} and index {ResultKnownIndex} of {ResultKnownLength}.

    #endregion

    #region itgendrv149-itgendrv162: PVCS-reserved (DR19)

    //
    // Repository layer (DR19).
    //

    public const string itgendrv149 = nameof(itgendrv149); // The open LocateFile seek of {RowCount} is now {Seek}.
    /// <summary>
    /// This region holds itgendrv149 and itgendrv155 to itgendrv162, while 150 to 154 belong to the
    /// region above.
    /// </summary>
    public const string itgendrv155 = nameof(itgendrv155); // The open FilePathIdFileSearch seek of {RowCount} is now {Seek}.
    public const string itgendrv156 = nameof(itgendrv156); // The open DataFileSearch seek of {RowCount} is now {Seek}.
    public const string itgendrv157 = nameof(itgendrv157); // The open ResultFileSearch seek of {RowCount} is now {Seek}.

    //
    // DriveProvider layer (DR19).
    //

    public const string itgendrv158 = nameof(itgendrv158); // Drive select start metadata with '{Query}', hits {MetadataKnownHits} and index {MetadataKnownIndex} of {MetadataKnownLength}.
    public const string itgendrv159 = nameof(itgendrv159); // Drive select end metadata with '{Query}', hits {MetadataKnownHits} and index {MetadataKnownIndex} of {MetadataKnownLength}.
    /// <summary>
    /// This has the same template as itgendrv156 but is a different code, so records from the two
    /// layers stay distinguishable by their code alone.
    /// </summary>
    public const string itgendrv160 = nameof(itgendrv160); // The open DataFileSearch seek of {RowCount} is now {Seek}.
    public const string itgendrv161 = nameof(itgendrv161); // Drive binary write '{Path}' to file content id {VersionId} from {OldSize} to {NewSize} bytes in {Chunks} chunks in {Ms} ms.
    public const string itgendrv162 = nameof(itgendrv162); // Drive metadata write '{Path}' to file content id {VersionId} from {OldSize} to {NewSize} bytes in {Chunks} chunks in {Ms} ms.

    #endregion
}
