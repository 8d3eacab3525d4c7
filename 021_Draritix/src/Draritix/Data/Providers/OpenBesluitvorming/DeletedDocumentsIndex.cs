using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Text;
using System.Text.Json.Nodes;
using System.Threading;

namespace Draritix.Data.Providers.OpenBesluitvorming;

/// <remarks>
/// Index van *verwijderde* documenten per bron (tenant), opgebouwd uit een feed van mutaties. Naam en bestandsnaam van een document worden onthouden uit eerdere mutaties,
/// zodat een verwijderd document nog te herkennen is.
///
/// De index wordt op schijf bewaard als een append-only JSONL-log (`{bron}.deleted.jsonl`). Elke wijziging wordt als één regel toegevoegd (documentgegevens, verwijderd document,
/// voortgangspunt, feed doorlopen); bij het opstarten spelen we het log af, zodat de index en het voortgangspunt meteen compleet zijn.
/// </remarks>
public sealed class DeletedDocumentsIndex
{
    /// <summary>Standaardmap voor de log-bestanden.</summary>
    public static string StoreFolder { get; set; } = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "Draritix", "OpenBesluitvorming");

    /// <summary>Pad naar het log-bestand, of <c>null</c> als er geen map is (dan enkel in het geheugen).</summary>
    private readonly string? storePath;

    private readonly object gate = new();
    private readonly StringBuilder pending = new();
    private readonly Dictionary<string, DocumentGegevens> details = new(StringComparer.Ordinal);
    private readonly Dictionary<string, DeletedDocument> records = new(StringComparer.Ordinal);
    private long cursor;
    private bool backfillComplete;
    private bool scanning;
    private DateTime lastScanUtc = DateTime.MinValue;

    public DeletedDocumentsIndex(string sourceKey, string? folder)
    {
        SourceKey = sourceKey;

        if (folder is not null)
        {
            // Characters that are not allowed in a file name become '_', so keys that differ only
            // in such characters share one log file.
            var safeName = new string(sourceKey.Select(c => Path.GetInvalidFileNameChars().Contains(c) ? '_' : c).ToArray());
            storePath = Path.Combine(folder, safeName + ".deleted.jsonl");
            // Replay runs in the constructor without taking the gate, because no other thread can
            // see the object yet.
            Load();
        }
    }

    /// <summary>De source-key (= gebruikersnaam/tenant) van de index.</summary>
    public string SourceKey { get; }

    public string? LastError { get; private set; }

    /// <summary>True als de feed tot het eind doorlopen is.</summary>
    public bool IsComplete { get { lock (gate) return backfillComplete; } }

    /// <summary>True terwijl er op de achtergrond naar nieuwe feed-records gekeken wordt.</summary>
    public bool IsScanning { get { lock (gate) return scanning; } }

    /// <summary>Het aantal documenten waarvan gegevens in de index staan.</summary>
    public int NumberOfDocuments { get { lock (gate) return details.Count; } }

    /// <summary>Speelt het log-bestand af en bouwt zo de index op.</summary>
    private void Load()
    {
        if (storePath is null || !File.Exists(storePath))
        {
            return;
        }

        try
        {
            foreach (var line in File.ReadLines(storePath, Encoding.UTF8))
            {
                // Each line is parsed on its own, so an unreadable line (for example one cut off
                // by an interrupted append) is skipped and replay continues.
                try
                {
                    var node = JsonNode.Parse(line);

                    switch ((string?)node?["t"])
                    {
                        case "d": // Gegevens van een document: naam, bestandsnaam en eerste tijdstip van zien.
                            RememberDetail((string?)node["id"], (string?)node["n"], (string?)node["f"], ReadDate((string?)node["s"]));
                            break;
                        case "x": // Verwijderd document; laatste regel wint per document.
                            // A later "d" line removes this entry again through RememberDetail, so
                            // replay follows the same order rules as Apply.
                            records[(string?)node["id"]!] = new DeletedDocument
                            {
                                Id = (string?)node["id"]!,
                                Name = (string?)node["n"],
                                FileName = (string?)node["f"],
                                DeletedUtc = ReadDate((string?)node["at"]),
                                Reason = (string?)node["r"],
                                MeetingId = (string?)node["m"],
                                FirstSeenUtc = ReadDate((string?)node["s"])
                            };
                            break;
                        case "c": // Voortgangspunt (hoogste verwerkte feed-key).
                            // Max keeps the highest key whatever order the "c" lines are in.
                            cursor = Math.Max(cursor, (long)node["seq"]!);
                            break;
                        case "k": // De feed is tot het eind doorlopen.
                            backfillComplete = true;
                            break;
                    }
                }
                catch (Exception ex) when (ex is System.Text.Json.JsonException or InvalidOperationException or FormatException or NullReferenceException) { }
            }
        }
        catch (Exception ex) when (ex is IOException) { }
    }

    /// <summary>Leest een tijdstip in als UTC; <c>DateTime.MinValue</c> als het niet te lezen is.</summary>
    private static DateTime ReadDate(string? value) => DateTime.TryParse(value, CultureInfo.InvariantCulture, DateTimeStyles.AssumeUniversal | DateTimeStyles.AdjustToUniversal, out var dt) ? dt : DateTime.MinValue;

    /// <summary>
    /// MinValue becomes an empty string and ReadDate turns that back into MinValue. Sub-second
    /// parts are dropped, and a value whose Kind is Unspecified is taken as local time by
    /// ToUniversalTime.
    /// </summary>
    private static string WriteDate(DateTime value) => value == DateTime.MinValue ? string.Empty : value.ToUniversalTime().ToString("yyyy-MM-dd'T'HH:mm:ss'Z'", CultureInfo.InvariantCulture);

    /// <summary>Onthoudt naam en bestandsnaam van een document; het eerste tijdstip van zien blijft behouden. Het document staat daarna niet (meer) als verwijderd in de index.</summary>
    private void RememberDetail(string? id, string? name, string? fileName, DateTime firstSeenUtc)
    {
        // Eerste zicht blijft staan.
        var seenUtc = details.TryGetValue(id!, out var prior) && prior.FirstSeenUtc != DateTime.MinValue ? prior.FirstSeenUtc : firstSeenUtc;

        // Without a readable payload, name and file name are stored as null and replace any
        // earlier values.
        details[id!] = new DocumentGegevens { Name = name, FileName = fileName, FirstSeenUtc = seenUtc };

        // A create or update after a delete takes the document out of the deleted list.
        records.Remove(id!);
    }

    /// <summary>Voegt de regels toe aan het log-bestand.</summary>
    private void Append(StringBuilder lines)
    {
        // Without a store path the index lives only in memory, and an empty batch writes nothing.
        if (storePath is null || (lines.Length == 0 && pending.Length == 0))
        {
            return;
        }

        pending.Append(lines);

        try
        {
            Directory.CreateDirectory(Path.GetDirectoryName(storePath)!);
            // Lines that fail to write are kept and written first on the next append, so a later
            // cursor line never lands in the log ahead of them.
            File.AppendAllText(storePath, pending.ToString(), new UTF8Encoding(false));
            pending.Clear();
        }
        catch (IOException) { }
        catch (UnauthorizedAccessException) { }
    }

    /// <summary>
    /// Geeft <c>true</c> als er nu een achtergrondverversing gestart moet worden (nooit twee tegelijk en met minimaal <paramref name="interval"/> tussen twee verversingen in).
    /// </summary>
    public bool TryBeginScan(TimeSpan interval)
    {
        lock (gate)
        {
            // Because lastScanUtc starts at MinValue, the first call always passes. Checking and
            // setting under one lock means two callers can never both get true.
            if (scanning || DateTime.UtcNow - lastScanUtc < interval)
            {
                return false;
            }

            // Only Scan's finally block clears this flag, so every true result must be followed by
            // a call to Scan.
            scanning = true;

            return true;
        }
    }

    /// <summary>
    /// Haalt de feed op, pagina voor pagina vanaf het voortgangspunt, en verwerkt elke pagina in de index. Stopt als een pagina minder records bevat dan
    /// <paramref name="pageSize"/> (dan is de feed op) of als het voortgangspunt niet verschuift. Zie <see cref="TryBeginScan"/>.
    /// </summary>
    public void Scan(Func<long?, int, IReadOnlyList<FeedRecord>> fetch, int pageSize, CancellationToken token)
    {
        try
        {
            while (!token.IsCancellationRequested)
            {
                long? after;
                // A cursor of 0 means "from the start" and is passed as null, so fetch must treat
                // null as the beginning of the feed.
                lock (gate) after = cursor == 0 ? null : cursor;

                // The fetch runs outside the lock so a slow request does not block readers. Apply
                // checks the keys again against the current cursor.
                var batch = fetch(after, pageSize);
                // A final page of exactly pageSize records is not seen as last here. The next
                // fetch then returns an empty page, which ends the loop.
                var last = batch.Count < pageSize;
                bool changed;

                lock (gate)
                {
                    changed = Apply(batch);

                    // The completion marker is written only once, when the feed first runs out.
                    if (last && !backfillComplete)
                    {
                        backfillComplete = true;

                        Append(new StringBuilder("{\"t\":\"k\"}\n"));
                    }
                }

                // Stopping when nothing moved prevents an endless loop if the feed keeps returning
                // keys at or below the cursor.
                if (last || !changed)
                {
                    break;
                }
            }

            LastError = null;
        }
        catch (Exception ex)
        {
            LastError = ex.Message;
        }
        finally
        {
            lock (gate)
            {
                scanning = false;
                // This is also set after a failed scan, so the interval slows down retries after
                // an error as well.
                lastScanUtc = DateTime.UtcNow;
            }
        }
    }

    /// <summary>Verwerkt de records na het voortgangspunt in volgorde van feed-key in de index en schrijft de wijzigingen naar het log-bestand.</summary>
    /// <param name="records">Feed-records; records zonder id of van een ander type dan 'Document' verschuiven alleen het voortgangspunt.</param>
    /// <returns><c>true</c> als het voortgangspunt verschoven is.</returns>
    public bool Apply(IReadOnlyList<FeedRecord> records)
    {
        lock (gate)
        {
            var file = new StringBuilder();
            var highest = cursor;

            // Sorting by key makes a delete followed by a re-create in the same page end in the
            // state of the later record.
            foreach (var entry in records.OrderBy(entry => entry.Seq))
            {
                // Keys of 0 or below are never applied. Handing the same page in again changes
                // nothing.
                if (entry.Seq <= cursor) // Reeds verwerkt.
                {
                    continue;
                }

                highest = Math.Max(highest, entry.Seq);

                if (entry.EntityId is not null && string.Equals(entry.EntityType, "Document", StringComparison.OrdinalIgnoreCase))
                {
                    if (string.Equals(entry.Operation, "delete", StringComparison.OrdinalIgnoreCase))
                    {
                        // An unknown document is recorded with a null name and file name and a
                        // MinValue first-seen time. Details are kept after a delete, so deleting
                        // it again still finds its name.
                        details.TryGetValue(entry.EntityId, out var document);

                        var record = new DeletedDocument
                        {
                            Id = entry.EntityId,
                            Name = document?.Name,
                            FileName = document?.FileName,
                            DeletedUtc = entry.ChangedUtc,
                            Reason = entry.Reason,
                            MeetingId = entry.MeetingId,
                            FirstSeenUtc = document?.FirstSeenUtc ?? DateTime.MinValue
                        };

                        this.records[entry.EntityId] = record;
                        file.Append(new JsonObject { ["t"] = "x", ["id"] = record.Id, ["n"] = record.Name, ["f"] = record.FileName, ["at"] = WriteDate(record.DeletedUtc), ["r"] = record.Reason, ["m"] = record.MeetingId, ["s"] = WriteDate(record.FirstSeenUtc) }.ToJsonString()).Append('\n');
                    }
                    else // Document aangemaakt of gewijzigd: gegevens onthouden, en het document is niet (meer) verwijderd.
                    {
                        string? name = null;
                        string? fileName = null;

                        if (entry.Payload is not null)
                        {
                            try
                            {
                                var node = JsonNode.Parse(entry.Payload);

                                name = (string?)node?["name"];
                                fileName = (string?)node?["file_name"];
                            }
                            catch (Exception ex) when (ex is System.Text.Json.JsonException or InvalidOperationException) { }
                        }

                        RememberDetail(entry.EntityId, name, fileName, entry.ChangedUtc);
                        // The logged first-seen time is the one kept by RememberDetail, which may
                        // be earlier than this entry's ChangedUtc.
                        file.Append(new JsonObject { ["t"] = "d", ["id"] = entry.EntityId, ["n"] = name, ["f"] = fileName, ["s"] = WriteDate(details[entry.EntityId].FirstSeenUtc) }.ToJsonString()).Append('\n');
                    }
                }
            }

            // The cursor also moves for records that are not documents, so true here does not mean
            // the list changed.
            var advanced = highest > cursor;

            if (advanced)
            {
                cursor = highest;
                // The cursor line comes after its records in the same write, so a cursor replayed
                // from disk is never ahead of the records written before it.
                file.Append("{\"t\":\"c\",\"seq\":").Append(highest.ToString(CultureInfo.InvariantCulture)).Append("}\n");
            }

            Append(file);

            return advanced;
        }
    }

    /// <summary>
    /// "meeting:12" and "12" compare as equal, and null becomes an empty string.
    /// </summary>
    private static string MeetingIdPath(string? meetingId) => meetingId?.StartsWith("meeting:", StringComparison.OrdinalIgnoreCase) == true ? meetingId.Substring("meeting:".Length) : meetingId ?? string.Empty;

    /// <param name="meetingId">id van de vergadering of <c>null</c> voor alles.</param>
    /// <returns>De verwijderde documenten (gefilterd en gesorteerd, nieuwste eerst) en een versieteken dat verandert wanneer de lijst verandert.</returns>
    public (IReadOnlyList<DeletedDocument> Documents, string Version) Snapshot(string? meetingId)
    {
        lock (gate)
        {
            // Sorting by Id as well gives a fixed order when deletion times are equal.
            var documents = records.Values.Where(document => meetingId is null || string.Equals(MeetingIdPath(document.MeetingId), MeetingIdPath(meetingId), StringComparison.OrdinalIgnoreCase)).OrderByDescending(document => document.DeletedUtc).ThenBy(document => document.Id, StringComparer.Ordinal).ToList();

            // The version changes whenever the cursor moves, even if the filtered list is the
            // same. For example, 3 documents at cursor 41 give "3-41".
            return (documents, $"{documents.Count}-{cursor}");
        }
    }

    /// <summary>CSV met puntkomma-scheiding (Nederlandse Excel), voorafgegaan door een UTF-8-BOM zodat Excel de UTF-8 goed leest.</summary>
    /// <param name="sourceKey">De bron, opgenomen in elke regel.</param>
    /// <param name="documents">De te exporteren documenten, in de volgorde waarin ze aangeleverd worden.</param>
    /// <param name="meetingTitle">Geeft de titel van een vergadering bij haar id.</param>
    public static byte[] BuildCsv(string sourceKey, IReadOnlyList<DeletedDocument> documents, Func<string?, string?> meetingTitle)
    {
        var file = new StringBuilder();

        file.Append(string.Join(";", CsvHeader)).Append("\r\n");

        foreach (var document in documents)
        {
            // meetingTitle is called only when the document has a MeetingId. A missing name or an
            // empty reason is shown as "onbekend".
            var cells = new[] { document.Id, document.FileName ?? string.Empty, document.Name ?? "onbekend", WriteDate(document.DeletedUtc), string.IsNullOrWhiteSpace(document.Reason) ? "onbekend" : document.Reason!, document.MeetingId ?? string.Empty, document.MeetingId is null ? string.Empty : meetingTitle(document.MeetingId) ?? string.Empty, sourceKey, WriteDate(document.FirstSeenUtc) };

            file.Append(string.Join(";", cells.Select(EscapeCsvCell))).Append("\r\n");
        }

        // The BOM is added only here, at the front of the export.
        return new UTF8Encoding(true).GetPreamble().Concat(Encoding.UTF8.GetBytes(file.ToString())).ToArray();
    }

    private static string EscapeCsvCell(string value)
    {
        // The apostrophe is added before the quoting check, so "-5" becomes "'-5".
        if (value.Length > 0 && "=+-@\t\r".IndexOf(value[0]) >= 0) // Voorkomt dat Excel de waarde als formule leest.
        {
            value = "'" + value;
        }

        // Only cells containing ';', '"', CR or LF are quoted, with inner quotes doubled: a"b;c
        // becomes "a""b;c".
        return value.IndexOfAny(new[] { ';', '"', '\r', '\n' }) < 0 ? value : "\"" + value.Replace("\"", "\"\"") + "\"";
    }

    /// <summary>Koptekst van de CSV-export.</summary>
    private static readonly string[] CsvHeader = { "document_id", "bestandsnaam", "naam", "verwijderd_op_utc", "reden", "vergadering_id", "vergadering", "bron", "eerst_gezien_utc" };

    /// <summary>Eén record uit de feed van mutaties (zie <see cref="DeletedDocumentsIndex" />).</summary>
    /// <param name="Seq">De feed-key.</param>
    /// <param name="Operation">De actie, bijvoorbeeld 'delete'.</param>
    /// <param name="EntityId">De id van het betreffende object.</param>
    /// <param name="EntityType">Het type van het object, bijvoorbeeld 'Document'.</param>
    /// <param name="ChangedUtc">Het moment van de actie.</param>
    /// <param name="Reason">De reden van de actie, indien bekend.</param>
    /// <param name="MeetingId">De id van de vergadering, indien bekend.</param>
    /// <param name="Payload">Ruwe JSON van het object; hieruit worden alleen <c>name</c> en <c>file_name</c> gelezen.</param>
    public sealed record FeedRecord(long Seq, string Operation, string EntityId, string EntityType, DateTime ChangedUtc, string? Reason, string? MeetingId, string? Payload);

    /// <summary>Een verwijderd document.</summary>
    public sealed class DeletedDocument
    {
        /// <summary>Document id</summary>
        public string Id { get; init; } = string.Empty;

        /// <summary>Weergavenaam</summary>
        public string? Name { get; init; }

        /// <summary>Bestandsnaam</summary>
        public string? FileName { get; init; }

        /// <summary>Het moment dat het document verwijderd is</summary>
        public DateTime DeletedUtc { get; init; }

        /// <summary>De reden van de verwijdering, indien bekend</summary>
        public string? Reason { get; init; }

        /// <summary>De id van de vergadering</summary>
        public string? MeetingId { get; init; }

        /// <summary>Het tijdstip waarop het document voor het eerst gezien is</summary>
        public DateTime FirstSeenUtc { get; init; }
    }

    /// <summary>Gegevens van een bekend document</summary>
    private sealed class DocumentGegevens
    {
        /// <summary>Weergavenaam</summary>
        public string? Name { get; init; }

        /// <summary>Bestandsnaam</summary>
        public string? FileName { get; init; }

        /// <summary>Het tijdstip waarop het document voor het eerst gezien is</summary>
        public DateTime FirstSeenUtc { get; init; }
    }
}
