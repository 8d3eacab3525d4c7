using System.Globalization;
using System.Text.Json;

using Draritix.Drive.Repository;

namespace Draritix.Drive.Configuration;

/// <summary>
/// The activity of the past days.
/// </summary>
/// <remarks>
/// The actions are appended to one <c>ndjson</c> file per day and read back at load. The files of days
/// that are no longer kept are deleted at load.
/// </remarks>
public sealed class ActivityHistory
{
    private const string FilePrefix = "activity-";

    private const string FileExtension = ".ndjson";

    /// <summary>The maximum number of actions kept in memory.</summary>
    private const int RecordCap = 100_000;

    /// <summary>The fallback folder, for a drive whose data folder is not known.</summary>
    public static string DefaultFolder =>
        Path.Combine( Environment.GetFolderPath( Environment.SpecialFolder.LocalApplicationData ), "Draritix.Drive", "History" );

    /// <summary>The folder of the history files.</summary>
    public string Folder { get; }

    /// <summary>The number of days the history is kept for.</summary>
    public int Days { get; }

    private readonly List<HistoryRecord> records = [];

    private readonly object gate = new();

    /// <summary>
    /// Creates a history in a folder, keeping that number of days.
    /// </summary>
    /// <param name="folder">The folder of the history files.</param>
    /// <param name="days">The number of days the history is kept for.</param>
    public ActivityHistory( string folder, int days )
    {
        Folder = folder;
        // A history of at least one day, so that zero or a negative number still keeps today's
        // file.
        Days = Math.Max( 1, days );
    }

    /// <summary>
    /// Reads back the history of the last days, oldest first; a missing folder yields an empty history.
    /// </summary>
    /// <param name="nowUtc">The current moment, in UTC.</param>
    public void Load( DateTime nowUtc )
    {
        lock ( gate )
        {
            this.records.Clear();

            if ( !Directory.Exists( this.Folder ) )
            {
                return;
            }

            // The oldest kept day is today minus Days minus one: with Days 7 on 2024-03-10, files
            // before activity-20240304.ndjson are deleted.
            string fileOldest = FileName( nowUtc.Date.AddDays( 1 - this.Days ) );

            // The ordinal order of the names is the order of the days, so the records are read
            // back oldest first, as Append adds them.
            foreach ( string file in Directory.EnumerateFiles( this.Folder, FilePrefix + "*" + FileExtension ).Order( StringComparer.Ordinal ) )
            {
                // The yyyyMMdd names sort by date under an ordinal comparison, so a smaller name
                // is an older day.
                if ( string.CompareOrdinal( Path.GetFileName( file ), fileOldest ) < 0 )
                {
                    // The files are named by their day; one of a day before the kept days has expired.
                    DeleteFile( file );
                    continue;
                }

                foreach ( string line in ReadLines( file ) )
                {
                    HistoryRecord? record = ReadRecord( line );

                    if ( record != null )
                    {
                        this.records.Add( record );
                    }
                }
            }

            // Capping after all files are read keeps only the most recent actions when the kept
            // days hold more than the cap.
            CapRecords();
        }
    }

    /// <summary>
    /// Appends an action to the file of its day and to the ones read back.
    /// </summary>
    /// <param name="record">The action to record.</param>
    public void Append( HistoryRecord record )
    {
        lock ( gate )
        {
            // The record is kept in memory before the write, so a failed write still leaves it
            // searchable until the next load.
            this.records.Add( record );
            CapRecords();

            try
            {
                Directory.CreateDirectory( this.Folder );

                // The file is chosen by the day of the action in UTC, which is also the day Load
                // compares against.
                File.AppendAllText(
                    Path.Combine( this.Folder, FileName( record.OccurredUtc ) ),
                    JsonSerializer.Serialize( record, DriveJson.EncoderOptions ) + Environment.NewLine );
            }
            catch ( Exception ex ) when ( ex is IOException || ex is UnauthorizedAccessException )
            {
                // The history is not an operation the drive cannot work without.
                DriveTrace.Handled( "itgendrv043", ex, "The history record could not be appended to the history file; keep it in memory only." );
            }
        }
    }

    /// <summary>
    /// Looks up the actions that contain all words of a text, the most recent first.
    /// </summary>
    /// <param name="text">The text of the words to search for.</param>
    /// <param name="maximum">The maximum number of actions returned.</param>
    public IReadOnlyList<HistoryRecord> Search( string text, int maximum )
    {
        // Empty or blank text yields no words, and then every action matches, up to the maximum.
        string[] words = text.Split( ' ', StringSplitOptions.RemoveEmptyEntries | StringSplitOptions.TrimEntries );

        lock ( gate )
        {
            List<HistoryRecord> found = [];

            // Walking back from the end gives the most recent first and stops as soon as the
            // maximum is reached; a maximum of zero or less returns nothing.
            for ( int index = this.records.Count - 1; index >= 0 && found.Count < maximum; index-- )
            {
                HistoryRecord record = this.records[ index ];
                string fields = SearchText( record );

                if ( words.All( word => fields.Contains( word, StringComparison.CurrentCultureIgnoreCase ) ) )
                {
                    found.Add( record );
                }
            }

            return found;
        }
    }

    /// <summary>
    /// Lists the actions of one file or folder, the most recent first.
    /// </summary>
    /// <param name="path">The path to list the actions of.</param>
    public IReadOnlyList<HistoryRecord> Of( string path )
    {
        lock ( gate )
        {
            return [.. this.records.Where( record => string.Equals( record.Path, path, StringComparison.OrdinalIgnoreCase ) ).Reverse()];
        }
    }

    /// <summary>
    /// Lists the most recent actions, the most recent last.
    /// </summary>
    /// <param name="maximum">The maximum number of actions listed.</param>
    public IReadOnlyList<HistoryRecord> Recent( int maximum )
    {
        lock ( gate )
        {
            // With a maximum of zero or less, Skip gets the whole count and the list is empty;
            // with more than the count, all are returned.
            return [.. this.records.Skip( Math.Max( 0, this.records.Count - maximum ) )];
        }
    }

    /// <summary>
    /// The fields of an action the words of a search are looked up in.
    /// </summary>
    public static string SearchText( HistoryRecord record ) =>
        string.Join(
            " ",
            [record.Path, record.What, record.State.ToString(), record.Size == null ? string.Empty : SyncItem.FormatSize( record.Size.Value ), record.OccurredUtc.ToLocalTime().ToString( "yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture ), record.OccurredUtc.ToLocalTime().ToString( "g" )] );

    /// <summary>
    /// Forgets the oldest actions beyond the maximum kept in memory.
    /// </summary>
    private void CapRecords()
    {
        if ( this.records.Count > RecordCap )
        {
            // The list is oldest first, so removing from the start forgets the oldest actions.
            this.records.RemoveRange( 0, this.records.Count - RecordCap );
        }
    }

    /// <summary>
    /// The name of the file of the actions of a day.
    /// </summary>
    private static string FileName( DateTime occurredUtc ) => FilePrefix + occurredUtc.ToString( "yyyyMMdd", CultureInfo.InvariantCulture ) + FileExtension;

    private static HistoryRecord? ReadRecord( string json )
    {
        // Blank lines, such as one left by a final line break, are skipped without a trace.
        if ( json.Length == 0 )
        {
            return null;
        }

        try
        {
            return JsonSerializer.Deserialize<HistoryRecord>( json, DriveJson.EncoderOptions );
        }
        catch ( JsonException ex )
        {
            DriveTrace.Handled( "itgendrv044", ex, "A line of the history file is not valid; skip it." );
            return null;
        }
    }

    private static IEnumerable<string> ReadLines( string file )
    {
        try
        {
            return File.ReadAllLines( file );
        }
        catch ( Exception ex ) when ( ex is IOException || ex is UnauthorizedAccessException )
        {
            DriveTrace.Handled( "itgendrv045", ex, "A history file could not be read; continue without it." );
            return [];
        }
    }

    private static void DeleteFile( string file )
    {
        try
        {
            File.Delete( file );
        }
        catch ( Exception ex ) when ( ex is IOException || ex is UnauthorizedAccessException )
        {
            DriveTrace.Handled( "itgendrv046", ex, "An old history file could not be deleted; try again at the next start." );
        }
    }
}
