namespace Draritix.Drive.Repository;

/// <summary>
/// The insight surface of an Draritix Drive (DS9), for instance for the drive administration web application (ds31-ds32):
/// the status and the paced search that is safe to run on the UI thread.
/// </summary>
public interface IDriveInsight
{
    /// <summary>
    /// Gets the current status of the Drive (DS9-1): the root folder, disk and readiness state of the caches the paced,
    /// cached search needs.
    /// </summary>
    DriveStatus GetStatus();

    /// <summary>
    /// Searches the Drive with the cached index (DS9-2 and DS9-3), without going through the push query protocol: a path
    /// search, paced by still using the last known search index while an ab-initio build runs, that never refreshes the
    /// directories on the caller's thread.
    /// </summary>
    /// <param name="query">A substring of a relative path, without wildcards.</param>
    /// <param name="maximum">The maximum number of hits.</param>
    IReadOnlyList<DriveSearchHit> Search(string query, int maximum);

    /// <summary>
    /// Gets the web address (c.f. DR15-1) of a Drive folder or file, for instance a search hit, built with the drive web
    /// address and the root folder path; with the user profile path substituted with the profile root when the address
    /// exposes the user profile (BB7).
    /// </summary>
    /// <param name="path">The relative path of the folder or file, e.g. Search.Path.</param>
    string GetWebAddress(string path);

    /// <summary>
    /// Gets the activity (DS9-3): a snapshot of the busy ab-initio caches with progress, and a short history of recently
    /// handled calls; safe to run on the UI thread, never refreshing the directories.
    /// </summary>
    DriveActivity GetActivity();

    /// <summary>
    /// Gets the trace of the calls on this Drive (DS13) since an age, for the trace calls window; safe to run on the UI
    /// thread.
    /// </summary>
    /// <param name="maximumAge">The maximum age of the returned calls, e.g. 15 minutes.</param>
    /// <param name="maximum">The maximum number of returned calls, the most recent ones first.</param>
    /// <param name="knownMarker">The last marker seen (c.f. DriveActivityCalls.Marker) to limit the result to calls handled
    /// since then, or 0 to get all of the age; the callers brokered marker (c.f. BB25/DS13-1) when the knownMarker is not
    /// guaranteed to be current in the calling session.</param>
    DriveActivityCalls GetCalls(TimeSpan maximumAge, int maximum, long knownMarker);
}

/// <summary>
/// Paced search of a search index provider (DS31): like IDriveInsight.Search, but returning the hits in steps while the
/// caches are growing, newest state first; a cloud file search provider implements this and runs IDriveInsight.Search
/// inside its query bridge, so that a page request like a select top 100 of a huge directory stream never builds up the
/// whole cache (c.f. DR16).
/// </summary>
public interface IStepwiseSearch
{
    /// <summary>
    /// Searches in steps implicitly covering from the most incomplete state towards the newest one: the first step holds
    /// the hits from the last known search index only (or all with a brokered knownMarker, which get a provisional status
    /// awaiting the authoritative step), and the last step holds all hits (c.f. DriveSearchHit.Refresh when a refresh of a
    /// knownMarker is still pending); while an ab-initio cache is building, a step is returned with an magic idle duration
    /// as soon as the last step takes longer than the search budget (c.f. CachesBusy), so that the caller may sleep between
    /// the steps meanwhile (DS31-2).
    /// </summary>
    /// <param name="query">A substring of a relative path, without wildcards.</param>
    /// <param name="maximum">The maximum number of hits.</param>
    IEnumerable<IReadOnlyList<DriveSearchHit>> SearchInSteps(string query, int maximum);
}
