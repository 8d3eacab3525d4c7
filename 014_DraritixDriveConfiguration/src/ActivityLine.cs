using System.Globalization;
using System.Text.RegularExpressions;

using Draritix.Drive.Repository;

namespace Draritix.Drive.Configuration;

/// <summary>Which kind of line of the platform log of the drive one is.</summary>
public enum ActivityKind
{
    /// <summary>Not a line that says something, like the stack of an exception.</summary>
    Continuation,

    /// <summary>A line about something that failed or was refused.</summary>
    Problem,

    /// <summary>A step of the synchronization.</summary>
    Action,

    /// <summary>Any other line.</summary>
    Other
}

/// <summary>
/// What an interpreted step of the synchronization amounts to.
/// </summary>
public sealed record SyncEvent( string Path, string What, SyncState State, long? Size )
{
    /// <summary>Whether the step is refused because the drive is read-only, and would go through when it is allowed.</summary>
    public bool NeedsChangesAllowed { get; init; }
}

/// <summary>
/// Interprets the lines of the platform log of the drive.
/// </summary>
public static class ActivityLine
{
    /// <summary>A run of letters followed by three digits: a message code of the drive assemblies, not part of a path of the drive.</summary>
    private static readonly Regex MessageCodeRegex = new( @"\bitgen[a-z]{3}\d{3}\b", RegexOptions.Compiled );

    /// <summary>The name of an exception as the log shows it, followed by a colon.</summary>
    private static readonly Regex ExceptionLineRegex = new( @"\b(?:[A-Za-z_][\w]*\.)*[A-Za-z_]\w*Exception:\s*", RegexOptions.Compiled );

    private static readonly Regex FetchFinishedRegex = new( @"^FetchData: (?<path>.+), bytes \d+ to (?<end>\d+)$", RegexOptions.Compiled );

    private static readonly Regex FetchCancelledRegex = new( @"^(?:FetchData: cancelled at \d+ for |CancelFetchData: )(?<path>.+)$", RegexOptions.Compiled );

    private static readonly Regex UploadStartedRegex = new( @"^PostClose: File (?<path>.+) is not in sync, uploading$", RegexOptions.Compiled );

    private static readonly Regex UploadFinishedRegex = new( @"^PostClose: Successfully uploaded (?<bytes>\d+) bytes for (?<path>.+)$", RegexOptions.Compiled );

    private static readonly Regex UploadFailedRegex = new( @"^PostClose: Failed to upload (?<path>.+) after \d+ bytes\.", RegexOptions.Compiled );

    private static readonly Regex DeleteRegex = new( @"^NotifyDelete: (?<path>.+) (?<result>deleted|refused by the repository)$", RegexOptions.Compiled );

    private static readonly Regex UploadResultRegex = new( @"^Watcher: file (?<path>.+), (?<bytes>\d+) bytes (?<result>uploaded|failed)$", RegexOptions.Compiled );

    private static readonly Regex DirectoryCreatedRegex = new( @"^Watcher: directory (?<path>.+) created(?<failed>, conversion to placeholder failed| in the repository)$", RegexOptions.Compiled );

    private static readonly Regex RescueFreedRegex = new( @"^Watcher: (?<what>kept on this device|space freed for) (?<path>.+?)(?<failed> failed)?$", RegexOptions.Compiled );

    private static readonly Regex ConflictRegex = new( @"^Poller: conflict on (?<path>.+), local content kept in (?<copy>.+)$", RegexOptions.Compiled );

    private static readonly Regex UpdateFromPlatformRegex = new( @"^Poller: (?<path>.+) (?<result>updated to the version in the repository|could not be updated)$", RegexOptions.Compiled );

    private static readonly Regex RemovedFromPlatformRegex = new( @"^Poller: (?<path>.+) (?<result>removed, as in the repository|could not be removed)$", RegexOptions.Compiled );

    private static readonly Regex ReadOnlyRefusedRegex = new( @"^(?:Watcher: (?<kind>file|directory) |PostClose: File )(?<path>.+) not (?:uploaded|created): the drive is read-only$", RegexOptions.Compiled );

    private static readonly Regex RescueRegex = new( @"^Rescue: (?<what>kept|restored) (?<path>.+?)( until the next start)?$", RegexOptions.Compiled );

    private static readonly Regex RenameRegex = new( @"^NotifyRename: (?<path>.+) to (?<target>.+?)(?<out> \(out of the drive\))? (?<result>done|refused by the repository)$", RegexOptions.Compiled );

    private static readonly Regex FetchPlaceholdersRegex = new( @"^FetchPlaceholders: (?<path>.+), \d+ directories, \d+ files, \d+ new$", RegexOptions.Compiled );

    private static readonly Regex NewInPollRegex = new( @"^Poller: \d+ new in (?<path>.+?)(?: \(with failures\))?$", RegexOptions.Compiled );

    private static readonly Regex RenameCompletionRegex = new( @"^NotifyRenameCompletion: (?<path>.+) stays out of sync, as its content was not uploaded yet$", RegexOptions.Compiled );

    /// <summary>The known formats of a step, whose paths are taken out before a line is classified.</summary>
    /// <remarks>The order matters: the first format that matches is used.</remarks>
    private static readonly Regex[] WholeLineRegexes =
    [
        FetchCancelledRegex,
        FetchFinishedRegex,
        UploadStartedRegex,
        UploadFinishedRegex,
        UploadFailedRegex,
        ReadOnlyRefusedRegex,
        RescueRegex,
        UploadResultRegex,
        DirectoryCreatedRegex,
        RescueFreedRegex,
        ConflictRegex,
        UpdateFromPlatformRegex,
        RemovedFromPlatformRegex,
        DeleteRegex,
        RenameRegex,
        FetchPlaceholdersRegex,
        NewInPollRegex,
        RenameCompletionRegex
    ];

    /// <summary>The groups of a line that name a path or a folder of the drive.</summary>
    private static readonly string[] PathLikeGroupNames = [ "path", "target", "copy" ];

    /// <summary>Classifies a line of the platform log.</summary>
    /// <param name="line">The debug line.</param>
    public static ActivityKind Classify( string line )
    {
        string trimmed = line.TrimStart();

        // The lines of a stack trace and of an inner exception belong to the line before and are
        // not classified on their own.
        if ( trimmed.StartsWith( "at ", StringComparison.Ordinal ) || trimmed.StartsWith( "---", StringComparison.Ordinal ) || trimmed.StartsWith( "File name:", StringComparison.Ordinal ) )
        {
            return ActivityKind.Continuation;
        }

        // Words such as "failed" or "Exception" inside a file name would otherwise mark a step as
        // a problem.
        string withoutPaths = WithoutPaths( line );

        // A read-only refusal or a failed upload therefore counts as a problem even though it also
        // fits a step format.
        if ( withoutPaths.Contains( " failed", StringComparison.OrdinalIgnoreCase )
             || trimmed.StartsWith( "Failed to ", StringComparison.Ordinal )
             || withoutPaths.Contains( "refused", StringComparison.OrdinalIgnoreCase )
             || ReadOnlyRefusedRegex.IsMatch( line )
             || withoutPaths.Contains( "Exception", StringComparison.Ordinal )
             || MessageCodeRegex.IsMatch( withoutPaths ) )
        {
            return ActivityKind.Problem;
        }

        // An empty root keeps the paths as they are, as only whether the line parses matters here.
        return ParseSync( line, string.Empty ) != null ? ActivityKind.Action : ActivityKind.Other;
    }

    /// <summary>A line without the paths it names, when it fits a known format, so that a name of a file does not count as a problem.</summary>
    private static string WithoutPaths( string line )
    {
        foreach ( Regex regex in WholeLineRegexes )
        {
            Match match = regex.Match( line );

            if ( match.Success )
            {
                // Removing from the last group back keeps the indexes of the earlier groups valid.
                foreach ( Group group in PathLikeGroupNames.Select( name => match.Groups[ name ] ).Where( group => group.Success ).OrderByDescending( group => group.Index ) )
                {
                    line = line.Remove( group.Index, group.Length );
                }

                return line;
            }
        }

        return line;
    }

    /// <summary>The problem of a line, without the names of the exceptions in it.</summary>
    /// <param name="line">The debug line.</param>
    public static string DescribeProblem( string line ) => ExceptionLineRegex.Replace( line, string.Empty ).Trim();

    /// <summary>The full path a line is about, or null when it fits no known format.</summary>
    /// <param name="line">The debug line.</param>
    /// <param name="syncRootPath">The folder of the drive.</param>
    public static string? ProblemPath( string line, string syncRootPath )
    {
        SyncEvent? sync = ParseSync( line, syncRootPath );

        if ( sync == null )
        {
            return null;
        }

        // The parsed path may already be full when it did not start with the root, and
        // Path.Combine then returns it unchanged.
        return Path.Combine( syncRootPath, sync.Path );
    }

    /// <summary>Interprets a line as a step of the synchronization, or null when it fits no known format.</summary>
    /// <param name="line">The debug line.</param>
    /// <param name="syncRootPath">The folder of the drive, to refer the found paths to.</param>
    public static SyncEvent? ParseSync( string line, string syncRootPath )
    {
        Match match;

        // The cancelled fetch is tried first, matching the order of WholeLineRegexes, so both
        // interpret a line by the same format.
        if ( (match = FetchCancelledRegex.Match( line )).Success )
        {
            return new( Relative( match.Groups["path"].Value ), DriveTexts.Current.Get( "fenladex_drv_download_cancelled" ), SyncState.Failed, null );
        }

        if ( (match = FetchFinishedRegex.Match( line )).Success )
        {
            return new( Relative( match.Groups["path"].Value ), DriveTexts.Current.Get( "fenladex_drv_downloaded" ), SyncState.Done, null );
        }

        if ( (match = UploadStartedRegex.Match( line )).Success )
        {
            return new( Relative( match.Groups["path"].Value ), DriveTexts.Current.Get( "fenladex_drv_uploading" ), SyncState.Busy, null );
        }

        if ( (match = UploadFinishedRegex.Match( line )).Success )
        {
            return new( Relative( match.Groups["path"].Value ), DriveTexts.Current.Get( "fenladex_drv_uploaded" ), SyncState.Done, long.Parse( match.Groups["bytes"].Value, CultureInfo.InvariantCulture ) );
        }

        if ( (match = UploadFailedRegex.Match( line )).Success )
        {
            return new( Relative( match.Groups["path"].Value ), DriveTexts.Current.Get( "fenladex_drv_upload_failed" ), SyncState.Failed, null );
        }

        if ( (match = ReadOnlyRefusedRegex.Match( line )).Success )
        {
            bool isDirectory = match.Groups["kind"].Value == "directory";

            return new( Relative( match.Groups["path"].Value ), DriveTexts.Current.Get( isDirectory ? "fenladex_drv_not_created_read_only" : "fenladex_drv_not_uploaded_read_only" ), SyncState.Failed, null )
            {
                NeedsChangesAllowed = true
            };
        }

        if ( (match = RescueRegex.Match( line )).Success )
        {
            bool kept = match.Groups["what"].Value == "kept";

            // A kept file is left idle until the next start, while a restored one is still in
            // progress.
            return new( Relative( match.Groups["path"].Value ), DriveTexts.Current.Get( kept ? "fenladex_drv_kept_until_the_next_start" : "fenladex_drv_restored_after_a_restart" ), kept ? SyncState.Idle : SyncState.Busy, null );
        }

        if ( (match = UploadResultRegex.Match( line )).Success )
        {
            // A finished upload is shown as busy, not done, so it does not resolve a notification
            // in Resolves; only the PostClose and fetch lines are done.
            bool succeeded = match.Groups["result"].Value == "uploaded";

            return new(
                Relative( match.Groups["path"].Value ),
                DriveTexts.Current.Get( succeeded ? "fenladex_drv_uploaded" : "fenladex_drv_upload_failed" ),
                succeeded ? SyncState.Busy : SyncState.Failed,
                succeeded ? long.Parse( match.Groups["bytes"].Value, CultureInfo.InvariantCulture ) : null );
        }

        if ( (match = DirectoryCreatedRegex.Match( line )).Success )
        {
            // The group is named failed but holds either ending; only " in the repository" means
            // the folder was created.
            bool worked = match.Groups["failed"].Value == " in the repository";

            return new(
                Relative( match.Groups["path"].Value ),
                DriveTexts.Current.Get( worked ? "fenladex_drv_folder_created" : "fenladex_drv_folder_not_created" ),
                worked ? SyncState.Busy : SyncState.Failed,
                null );
        }

        if ( (match = RescueFreedRegex.Match( line )).Success )
        {
            string done = DriveTexts.Current.Get( match.Groups["what"].Value == "kept on this device" ? "fenladex_drv_always_kept_on_this_device" : "fenladex_drv_space_freed" );
            bool worked = !match.Groups["failed"].Success;

            return new( Relative( match.Groups["path"].Value ), worked ? done : DriveTexts.Current.Format( "fenladex_drv_action_failed", done ), worked ? SyncState.Busy : SyncState.Failed, null );
        }

        if ( (match = ConflictRegex.Match( line )).Success )
        {
            return new( Relative( match.Groups["path"].Value ), DriveTexts.Current.Format( "fenladex_drv_conflict_kept_as", Path.GetFileName( match.Groups["copy"].Value ) ), SyncState.Failed, null );
        }

        if ( (match = UpdateFromPlatformRegex.Match( line )).Success )
        {
            bool updated = match.Groups["result"].Value.StartsWith( "updated", StringComparison.Ordinal );

            return new( Relative( match.Groups["path"].Value ), DriveTexts.Current.Get( updated ? "fenladex_drv_updated_from_the_platform" : "fenladex_drv_not_updated_from_the_platform" ), updated ? SyncState.Busy : SyncState.Failed, null );
        }

        if ( (match = RemovedFromPlatformRegex.Match( line )).Success )
        {
            bool removed = match.Groups["result"].Value.StartsWith( "removed", StringComparison.Ordinal );

            return new( Relative( match.Groups["path"].Value ), DriveTexts.Current.Get( removed ? "fenladex_drv_removed_as_in_the_platform" : "fenladex_drv_not_removed" ), removed ? SyncState.Busy : SyncState.Failed, null );
        }

        if ( (match = DeleteRegex.Match( line )).Success )
        {
            bool deleted = match.Groups["result"].Value == "deleted";

            return new( Relative( match.Groups["path"].Value ), DriveTexts.Current.Get( deleted ? "fenladex_drv_deleted" : "fenladex_drv_delete_refused" ), deleted ? SyncState.Busy : SyncState.Failed, null );
        }

        if ( (match = RenameRegex.Match( line )).Success )
        {
            bool moved = match.Groups["result"].Value == "done";
            string target = match.Groups["target"].Value;
            string rawPath = match.Groups["path"].Value;
            // Out of the drive, a target under the recycle bin is a deletion; inside the drive,
            // the same folder means a rename and another folder a move.
            string outcome = match.Groups["out"].Success
                ? target.Contains( @"\$Recycle.Bin\", StringComparison.OrdinalIgnoreCase
                ) ? DriveTexts.Current.Get( "fenladex_drv_moved_to_the_recycle_bin" ) : DriveTexts.Current.Get( "fenladex_drv_moved_out_of_the_drive" )
                : string.Equals( Path.GetDirectoryName( rawPath ), Path.GetDirectoryName( target ), StringComparison.OrdinalIgnoreCase
                ) ? DriveTexts.Current.Format( "fenladex_drv_renamed_to", Path.GetFileName( target ) ) : DriveTexts.Current.Format( "fenladex_drv_moved_to", Relative( Path.GetDirectoryName( target ) ?? target ) );

            // A refused rename keeps the description of the move, wrapped in the refused text.
            return new( Relative( rawPath ), moved ? outcome : DriveTexts.Current.Format( "fenladex_drv_action_refused", outcome ), moved ? SyncState.Busy : SyncState.Failed, null );
        }

        return null;

        // A path shown relative to the folder of the drive.
        string Relative( string fullPath ) => syncRootPath.Length > 0 && fullPath.StartsWith( syncRootPath + "\\", StringComparison.OrdinalIgnoreCase ) ? fullPath[ (syncRootPath.Length + 1).. ] : fullPath;
    }

    /// <summary>Whether a notification is resolved by a line of the platform log: the step it is about is done, or its path is gone from the disk.</summary>
    /// <param name="notification">The notification.</param>
    /// <param name="line">The debug line.</param>
    /// <param name="syncRootPath">The folder of the drive, to refer the found paths to.</param>
    /// <param name="exists">Whether a path is still on the disk of the drive.</param>
    public static bool Resolves( Notification notification, string line, string syncRootPath, Func<string, bool> exists )
    {
        // A line "X: done." resolves a notification whose message begins with "X: " ; the slice
        // drops the six characters "done." after the colon's space, leaving "X: ".
        if ( line.EndsWith( ": done.", StringComparison.Ordinal ) && notification.Message.StartsWith( line[ ..^6 ] + " ", StringComparison.Ordinal ) )
        {
            return true;
        }

        // Without a path, only the done line above can resolve a notification.
        if ( notification.Path is not { } path )
        {
            return false;
        }

        SyncEvent? sync = ParseSync( line, syncRootPath );

        // Only a step in the Done state resolves it, and only for the same full path, compared
        // without case.
        if ( sync?.State == SyncState.Done && string.Equals( Path.Combine( syncRootPath, sync.Path ), path, StringComparison.OrdinalIgnoreCase ) )
        {
            return true;
        }

        // Any other line resolves the notification once its path is no longer on the disk.
        return !exists( path );
    }
}
