using System.Collections.Concurrent;
using System.Globalization;
using System.Text;
using System.Text.Json;
using System.Text.Json.Nodes;

namespace Draritix.Data.Debugging;

/// <summary>
/// Append only journal of PSQL instructions from the eyes of PSQLDebugger.
/// </summary>
/// <summary xml:lang="nl">
/// Ononderbroken logboek van PSQL-instructies uit de ogen van PSQLDebugger.
/// </summary>
/// <remarks>
/// <para>
/// The journal is one file: utf-8, no byte order, one json object per line. Each line holds a time and the run it
/// belongs to.
/// </para>
/// <para>
/// When <see cref="MaxLines"/> or <see cref="MaxBytes"/> is set and reached, the journal stops detailed lines; only the
/// line of the end is then still written and the program runs on.
/// </para>
/// </remarks>
/// <remarks xml:lang="nl">
/// <para>
/// Het logboek is een file: utf-8, zonder byte order, een json-object per regel. Elke regel heeft een tijd en de run
/// waar hij bij hoort.
/// </para>
/// <para>
/// Als <see cref="MaxLines"/> of <see cref="MaxBytes"/> is gezet en bereikt wordt, stopt het logboek met detail-regels;
/// alleen de regel van het einde wordt dan nog geschreven en het programma vervolgt.
/// </para>
/// </remarks>
public sealed class PSqlDebugJournal : IDisposable
{
  /// <summary>
  /// Version of the layout of a line. A new field may be added; an existing one is never changed within one version.
  /// </summary>
  /// <summary xml:lang="nl">Versie van de opbouw van een regel. Een nieuw veld mag worden toegevoegd; een bestaand wordt binnen een versie nooit veranderd.</summary>
  public const int Version = 1;

  private readonly BlockingCollection<string> lines = new();
  private readonly Thread writer;
  private readonly string path;
  private long lineCount;
  private long byteCount;
  private int truncated;
  /// <summary>
  /// ended and truncated are 0 or 1 flags. They are read with Volatile and set with Interlocked
  /// because Write can run on several threads.
  /// </summary>
  private int ended;

  /// <summary>
  /// The expressions which are watched when their value has changed.
  /// Empty watches nothing.
  /// </summary>
  /// <summary xml:lang="nl">De uitdrukkingen die worden bekeken wanneer hun waarde is gewijzigd. Leeg bekijkt niets.</summary>
  public HashSet<string> Watched { get; } = new(StringComparer.OrdinalIgnoreCase);

  /// <summary>
  /// Creates the journal and writes it to <paramref name="path"/> from a second thread.
  /// </summary>
  /// <summary xml:lang="nl">Maakt het logboek aan en schrijft het van een tweede thread naar <paramref name="path"/>.</summary>
  /// <param name="path" xml:lang="en">File to write; created new, an existing one is overwritten.</param>
  /// <param name="path" xml:lang="nl">Bestand om te schrijven; wordt opnieuw aangemaakt, een bestaand wordt overschreven.</param>
  /// <param name="level" xml:lang="en">How much detail.</param>
  /// <param name="level" xml:lang="nl">Hoeveel detail.</param>
  /// <param name="values" xml:lang="en">How values are rendered; only used with <see cref="PSqlDebugJournalLevel.Everything"/>.</param>
  /// <param name="values" xml:lang="nl">Hoe waarden worden weergegeven; alleen gebruikt met <see cref="PSqlDebugJournalLevel.Everything"/>.</param>
  /// <param name="maxLines" xml:lang="en">Maximum number of lines; null for no limit.</param>
  /// <param name="maxLines" xml:lang="nl">Maximum aantal regels; null voor geen limiet.</param>
  /// <param name="maxBytes" xml:lang="en">Maximum size in bytes; null for no limit.</param>
  /// <param name="maxBytes" xml:lang="nl">Maximum grootte in bytes; null voor geen limiet.</param>
  public PSqlDebugJournal(
    string path,
    PSqlDebugJournalLevel level,
    PSqlDebugJournalValues values,
    long? maxLines = null,
    long? maxBytes = null)
  {
    this.path = path;
    Level = level;
    Values = values;
    MaxLines = maxLines;
    MaxBytes = maxBytes;

    // Creates or empties the file before the writer starts, so the writer's append always begins
    // on an empty file. The encoding writes no byte order mark.
    File.WriteAllText(path, string.Empty, new UTF8Encoding(encoderShouldEmitUTF8Identifier: false));

    // A background thread does not keep the process alive if Dispose is never called; lines still
    // queued are then lost.
    writer = new Thread(WriteLines)
    {
      IsBackground = true,
      Name = "Draritix-PSQL-debugger-journal"
    };

    writer.Start();
  }

  /// <summary>
  /// How much detail the journal has.
  /// </summary>
  /// <summary xml:lang="nl">Hoeveel detail het logboek heeft.</summary>
  public PSqlDebugJournalLevel Level { get; }

  /// <summary>
  /// How values are rendered; only used with <see cref="PSqlDebugJournalLevel.Everything"/>.
  /// </summary>
  /// <summary xml:lang="nl">Hoe waarden worden weergegeven; alleen gebruikt met <see cref="PSqlDebugJournalLevel.Everything"/>.</summary>
  public PSqlDebugJournalValues Values { get; }

  /// <summary>
  /// Maximum number of lines; null for no limit.
  /// </summary>
  /// <summary xml:lang="nl">Maximum aantal regels; null voor geen limiet.</summary>
  public long? MaxLines { get; }

  /// <summary>
  /// Maximum size in bytes; null for no limit.
  /// </summary>
  /// <summary xml:lang="nl">Maximum grootte in bytes; null voor geen limiet.</summary>
  public long? MaxBytes { get; }

  /// <summary>
  /// Adds the run and the time to a line and queues it for the writer.
  /// </summary>
  /// <summary xml:lang="nl">Voegt de run en de tijd aan een regel toe en zet hem in de rij bij de schrijver.</summary>
  /// <param name="record" xml:lang="en">The fields of the line, without time and run.</param>
  /// <param name="record" xml:lang="nl">De velden van de regel, zonder tijd en run.</param>
  /// <param name="run" xml:lang="en">Identifies the run.</param>
  /// <param name="run" xml:lang="nl">Kengetal van de run.</param>
  public void Write(JsonObject record, string run)
  {
    // A record whose "kind" is "end" is the end line. It skips the caps and the byte count, so it
    // is still written after truncation.
    var isEnd = (string?)record["kind"] == "end";

    if (Volatile.Read(ref ended) != 0)
    {
      return;
    }

    if (!isEnd && Volatile.Read(ref truncated) != 0)
    {
      return;
    }

    var line = new JsonObject
    {
      ["t"] = DateTime.UtcNow.ToString("yyyy-MM-dd'T'HH:mm:ss.fff'Z'", CultureInfo.InvariantCulture),
      ["run"] = run,
    };

    foreach (var kv in record)
    {
      // A JsonNode can belong to only one parent, so each value is cloned and the caller's record
      // stays usable. Record keys named "t" or "run" overwrite the stamped values.
      line[kv.Key] = kv.Value?.DeepClone();
    }

    var text = line.ToJsonString();

    if (!isEnd)
    {
      // Counters go up before the cap check, so dropped lines are counted as well. After the first
      // drop, the truncated flag stops later lines before they reach this point.
      var count = Interlocked.Increment(ref lineCount);
      // The extra byte is for the "\n" the writer adds after each line. For example, a 40-byte
      // JSON text counts as 41 bytes.
      var bytes = Interlocked.Add(ref byteCount, Encoding.UTF8.GetByteCount(text) + 1);

      // The line that goes over a cap is dropped, not written. With MaxLines 3, lines 1 to 3 are
      // queued and line 4 brings the notice instead. The notice and the end line are not counted,
      // so the file can pass the caps by those two lines.
      if ((MaxLines.HasValue && count > MaxLines.Value) || (MaxBytes.HasValue && bytes > MaxBytes.Value))
      {
        // Several threads can go over the cap at once. Exchange lets only the first of them queue
        // the truncated notice.
        if (Interlocked.Exchange(ref truncated, 1) == 0)
        {
          lines.Add(
            new JsonObject
            {
              ["t"] = DateTime.UtcNow.ToString("yyyy-MM-dd'T'HH:mm:ss.fff'Z'", CultureInfo.InvariantCulture),
              ["run"] = run,
              ["kind"] = "truncated",
              ["message"] = FormattableString.Invariant(
                $"The journal reached its cap of {MaxLines?.ToString(CultureInfo.InvariantCulture) ?? "no"} lines and {MaxBytes?.ToString(CultureInfo.InvariantCulture) ?? "no"} bytes; only the line of the end follows."),
            }.ToJsonString());
        }

        return;
      }
    }

    // Add throws InvalidOperationException once CompleteAdding has run, whether from an end line
    // on another thread or from WaitUntilWritten. The line is then lost and the caller goes on.
    try
    {
      lines.Add(text);
    }
    catch (InvalidOperationException)
    {
      // The journal was ended in the meantime.
    }

    if (isEnd)
    {
      // After this flag is set, every later Write returns at once. CompleteAdding lets the
      // writer's loop end after the queue is drained.
      Interlocked.Exchange(ref ended, 1);
      lines.CompleteAdding();
    }
  }

  private void WriteLines()
  {
    // append is true because the constructor already reset the file. Same encoding as there, so no
    // byte order mark appears in the middle.
    using var stream = new StreamWriter(path, append: true, new UTF8Encoding(encoderShouldEmitUTF8Identifier: false))
    {
      NewLine = "\n",
      AutoFlush = false,
    };

    foreach (var text in lines.GetConsumingEnumerable())
    {
      stream.WriteLine(text);

      // Flushing only when the queue is empty batches a burst of lines into one flush. A lone line
      // is still on disk soon after it is queued.
      if (lines.Count == 0)
      {
        stream.Flush();
      }
    }
  }

  /// <summary>
  /// Stops taking new lines and waits until the writer has written all queued lines.
  /// </summary>
  /// <summary xml:lang="nl">Neemt geen nieuwe regels meer aan en wacht tot de schrijver alle regels in de rij heeft geschreven.</summary>
  /// <param name="timeout" xml:lang="en">How long to wait.</param>
  /// <param name="timeout" xml:lang="nl">Hoe lang te wachten.</param>
  /// <returns xml:lang="en">True when the writer has finished within the time given.</returns>
  /// <returns xml:lang="nl">Waar wanneer de schrijver binnen de gegeven tijd heeft geëindigd.</returns>
  public bool WaitUntilWritten(TimeSpan timeout)
  {
    // Completing the queue makes GetConsumingEnumerable end once it is empty, which is what lets
    // Join return.
    if (!lines.IsAddingCompleted)
    {
      lines.CompleteAdding();
    }

    // When Join returns false, the writer thread keeps running and may still finish writing after
    // this returns.
    return writer.Join(timeout);
  }

  /// <summary>
  /// Finishes the journal if it has not been finished yet.
  /// </summary>
  /// <summary xml:lang="nl">Beëindigt het logboek als dat nog niet is gebeurd.</summary>
  public void Dispose()
    => WaitUntilWritten(TimeSpan.FromSeconds(10));
}
