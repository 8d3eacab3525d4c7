/*
 * Stores a drive of nested directories and files in one SQLite database and serves it through
 * path-based and id-based operations. Every method shares the single connection opened by the
 * constructor, and multi-step changes run inside a transaction on it. A file's current row lives
 * in Files and earlier versions in FileVersions, while the bytes of every version live apart in
 * FileSegments as 1 MiB pieces keyed by that version's id. Paths are backslash-separated names
 * resolved downward from the root directory with id 1. Triggers append the affected directory ids
 * to Changes, which GetLatestChange and GetDirectoriesChangedSince read as a change feed.
 */
using System;
using System.Collections.Generic;
using System.Data.Common;
using System.IO;
using System.Linq;

using Microsoft.Data.Sqlite;


namespace Draritix.Drive.Repository.Sqlite
{
  /// <summary>
  /// Directory ids are SQLite integers, with the root fixed at 1; file and version ids are GUIDs
  /// stored as text.
  /// </summary>
  public class SQLiteRepo : ICloudRepo, IDisposable
  {
    /// <summary>
    /// Segment n holds bytes [n * SegmentSize, (n + 1) * SegmentSize) of a version. Changing the
    /// value would make segments already stored be read at the wrong offsets.
    /// </summary>
    public const int SegmentSize = 1024 * 1024;

    /// <summary>
    /// The single connection that every helper uses. It is opened in the constructor and closed by
    /// Dispose.
    /// </summary>
    private readonly SqliteConnection d;

    /// <summary>
    /// Constructor opening a connection to the SQLite database file at the given path. If the file does not exist, it will be created.
    /// </summary>
    /// <param name="databasePath">Path to the database file on local disk.</param>
    public SQLiteRepo(string databasePath)
    {
      // The connection must be open before the first statement. The calls that follow depend on
      // order: the schema must exist before the root is seeded, and seeding comes before the
      // upgrade.
      d = new SqliteConnection($"Data Source={databasePath}");
      d.Open();

      // Switches the database to write-ahead logging.
      Exec("PRAGMA journal_mode = WAL");

      // Creates the tables, indexes and change triggers if they are missing.
      EnsureSchema();
      // Seeds the tree only when it is empty. The two starter files are written into the old Data
      // column, so the upgrade below moves them into segments during the same construction.
      EnsureRootDirectoryExists();
      // Moves any contents still held in the Data columns of Files or FileVersions into
      // FileSegments.
      UpgradeLegacyBlobsToSegments();
    }

    /// <summary>
    /// Data columns stay NOT NULL but only ever hold an empty blob once content has been moved to
    /// FileSegments. FileSegments has no foreign key, so the delete methods remove segments
    /// explicitly. The file update trigger is dropped and recreated every time, so its definition
    /// below always replaces one already in the database. It logs the old directory whenever a
    /// listed column changes, and also the new directory on a move. Directory triggers log the
    /// parent, so inserting the parentless root logs nothing.
    /// </summary>
    private void EnsureSchema()
    {
      // Wijzigingen (Changes) worden bijgehouden via triggers, waardoor werk dat direct sqlite gebruikt ook
      // zichtbaar wordt in de change feed.
      Exec(@"
                CREATE TABLE IF NOT EXISTS Directories (
                    Id INTEGER PRIMARY KEY,
                    Name TEXT NOT NULL,
                    ParentId INTEGER NULL,
                    FOREIGN KEY (ParentId) REFERENCES Directories(Id)
                );

                CREATE TABLE IF NOT EXISTS Files (
                    Id TEXT PRIMARY KEY,
                    Name TEXT NOT NULL,
                    DirectoryId INTEGER NOT NULL,
                    Size INTEGER NOT NULL,
                    Data BLOB NOT NULL,
                    CreationDate TEXT NOT NULL,
                    LastModifiedDate TEXT NOT NULL,
                    FOREIGN KEY (DirectoryId) REFERENCES Directories(Id)
                );

                CREATE TABLE IF NOT EXISTS FileVersions (
                    Id TEXT PRIMARY KEY,
                    FileId TEXT NOT NULL,
                    Size INTEGER NOT NULL,
                    Data BLOB NOT NULL,
                    CreationDate TEXT NOT NULL,
                    LastModifiedDate TEXT NOT NULL,
                    FOREIGN KEY (FileId) REFERENCES Files(Id)
                );

                CREATE TABLE IF NOT EXISTS FileSegments (
                    VersionId TEXT NOT NULL,
                    Segment INTEGER NOT NULL,
                    Data BLOB NOT NULL,
                    PRIMARY KEY (VersionId, Segment)
                );

                CREATE TABLE IF NOT EXISTS Changes (
                    Seq INTEGER PRIMARY KEY AUTOINCREMENT,
                    DirectoryId INTEGER NOT NULL
                );

                CREATE INDEX IF NOT EXISTS idx_files_directory ON Files(DirectoryId);
                CREATE INDEX IF NOT EXISTS idx_directories_parent ON Directories(ParentId);
                CREATE INDEX IF NOT EXISTS idx_fileversions_file ON FileVersions(FileId);

                CREATE TRIGGER IF NOT EXISTS trg_files_insert AFTER INSERT ON Files
                BEGIN
                    INSERT INTO Changes (DirectoryId) VALUES (NEW.DirectoryId);
                END;

                DROP TRIGGER IF EXISTS trg_files_update;
                CREATE TRIGGER IF NOT EXISTS trg_files_update AFTER UPDATE ON Files
                WHEN OLD.Id IS NOT NEW.Id OR OLD.Name IS NOT NEW.Name OR OLD.DirectoryId IS NOT NEW.DirectoryId OR OLD.Size IS NOT NEW.Size OR OLD.LastModifiedDate IS NOT NEW.LastModifiedDate
                BEGIN
                    INSERT INTO Changes (DirectoryId) VALUES (OLD.DirectoryId);
                    INSERT INTO Changes (DirectoryId) SELECT NEW.DirectoryId WHERE NEW.DirectoryId IS NOT OLD.DirectoryId;
                END;

                CREATE TRIGGER IF NOT EXISTS trg_files_delete AFTER DELETE ON Files
                BEGIN
                    INSERT INTO Changes (DirectoryId) VALUES (OLD.DirectoryId);
                END;

                CREATE TRIGGER IF NOT EXISTS trg_directories_insert AFTER INSERT ON Directories
                WHEN NEW.ParentId IS NOT NULL
                BEGIN
                    INSERT INTO Changes (DirectoryId) VALUES (NEW.ParentId);
                END;

                CREATE TRIGGER IF NOT EXISTS trg_directories_update AFTER UPDATE ON Directories
                WHEN OLD.Name IS NOT NEW.Name OR OLD.ParentId IS NOT NEW.ParentId
                BEGIN
                    INSERT INTO Changes (DirectoryId) SELECT OLD.ParentId WHERE OLD.ParentId IS NOT NULL;
                    INSERT INTO Changes (DirectoryId) SELECT NEW.ParentId WHERE NEW.ParentId IS NOT NULL AND NEW.ParentId IS NOT OLD.ParentId;
                END;

                CREATE TRIGGER IF NOT EXISTS trg_directories_delete AFTER DELETE ON Directories
                WHEN OLD.ParentId IS NOT NULL
                BEGIN
                    INSERT INTO Changes (DirectoryId) VALUES (OLD.ParentId);
                END;
            ");
    }

    /// <summary>
    /// Seeds a root, two subdirectories and two sample files, all in one transaction.
    /// </summary>
    private void EnsureRootDirectoryExists()
    {
      // Any existing directory means the database is already set up, so nothing is added.
      if (Convert.ToInt64(ExecReader("SELECT COUNT(*) FROM Directories")) > 0)
        return;

      // At 20 bytes, this text is repeated to fill the 10000-byte second file.
      var bytes_1 = System.Text.Encoding.UTF8.GetBytes("Dit is dummy content");
      var bytes_2 = new byte[10000];

      // Copies the 20-byte text at offsets 0, 20, 40 and so on. Math.Min shortens the last copy if
      // the buffer length is not a multiple of it; for 10000 there are exactly 500 full copies.
      for (var i = 0; i < bytes_2.Length; i += bytes_1.Length)
        Buffer.BlockCopy(bytes_1, 0, bytes_2, i, Math.Min(bytes_1.Length, bytes_2.Length - i));

      // Either the whole starter tree is committed or none of it.
      using var transaction = d.BeginTransaction();

      // Id 1 is the root that ResolveParentDirectory, GetDirectoryPath, DeleteDirectory and
      // MoveDirectory assume.
      Exec("INSERT INTO Directories (Id, Name, ParentId) VALUES (@id, @name, NULL)",
        ("@id", 1), ("@name", "/"));

      // Fixed ids 11 and 12 are used; AddStarterFile places its files in 12.
      Exec("INSERT INTO Directories (Id, Name, ParentId) VALUES (11, 'SubDir1', @root), (12, 'SubDir2', @root)",
        ("@root", 1));

      // The first file is 20 bytes and the second 10000 bytes. Both go into SubDir2, and each
      // insert logs directory 12 in Changes.
      AddStarterFile("File1.txt", bytes_1, DateTime.Now.AddDays(-15), DateTime.Now.AddDays(-10));
      AddStarterFile("File2.txt", bytes_2, DateTime.Now.AddDays(-5), DateTime.Now.AddDays(-1));

      transaction.Commit();
    }

    /// <summary>
    /// Inserts a starter file with a fresh GUID into directory 12, storing content in the Data
    /// column. Dates are written in round-trip "o" format, which GetDirectoryById later parses with
    /// DateTime.Parse.
    /// </summary>
    private void AddStarterFile(string name, byte[] content, DateTime created, DateTime modified)
    {
      Exec(@"INSERT INTO Files (Id, Name, DirectoryId, Size, Data, CreationDate, LastModifiedDate)
                VALUES (@id, @name, 12, @size, @data, @creationDate, @lastModifiedDate)",
        ("@id", Guid.NewGuid().ToString()),
        ("@name", name),
        ("@size", content.Length),
        ("@data", content),
        ("@creationDate", created.ToString("o")),
        ("@lastModifiedDate", modified.ToString("o")));
    }

    /// <summary>
    /// Each row with a non-empty Data blob is copied segment by segment under its own Id, then its
    /// Data is blanked. Each row gets its own transaction, so a row is either fully moved and
    /// emptied or left untouched.
    /// </summary>
    private void UpgradeLegacyBlobsToSegments()
    {
      foreach (var table in new[] { "Files", "FileVersions" })
      {
        // All candidate rows are collected first, so the select reader is closed before any writes
        // start.
        var legacy = new List<(long rowId, string id, long size)>();

        using (var select = d.CreateCommand())
        {
          // The table name is concatenated in, but it only comes from the fixed two-item array
          // above.
          select.CommandText = "SELECT rowid, Id, length(Data) FROM " + table + " WHERE length(Data) > 0";

          using var reader = select.ExecuteReader();
          while (reader.Read())
            legacy.Add((reader.GetInt64(0), reader.GetString(1), reader.GetInt64(2)));
        }

        foreach (var (rowId, id, size) in legacy)
        {
          using var transaction = d.BeginTransaction();

          var buffer = new byte[SegmentSize];

          // Opens the blob by rowid as a read-only stream, so a large blob is read one segment at
          // a time rather than loaded whole.
          using (var blob = new SqliteBlob(d, table, "Data", rowId, readOnly: true))
          {
            // For a 2,500,000-byte blob this writes segments 0, 1 and 2 with lengths 1,048,576,
            // 1,048,576 and 402,848.
            for (long segment = 0; segment * SegmentSize < size; segment++)
            {
              var length = (int)Math.Min(SegmentSize, size - segment * SegmentSize);
              blob.Seek(segment * SegmentSize, SeekOrigin.Begin);

              var offset = 0;
              // Read may return fewer bytes than asked, so it loops until the segment's bytes are
              // all in the buffer.
              while (offset < length)
                offset += blob.Read(buffer, offset, length - offset);

              // The shared buffer is reused for the next segment, so only its first length bytes
              // are copied out into a new array.
              WriteSegment(id, segment, buffer.AsSpan(0, length).ToArray());
            }
          }

          // An empty blob excludes the row from the next scan. The Files update trigger does not
          // fire because Data is not among the columns it watches.
          Exec(@"UPDATE " + table + @" SET Data = zeroblob(0) WHERE rowid = @rowId", ("@rowId", rowId));
          transaction.Commit();
        }
      }
    }

    /// <summary>
    /// Returns the directory with its direct subdirectories and files, one level deep. A missing id
    /// raises a validation failure.
    /// </summary>
    public DirectoryInfo GetDirectoryById(int id)
    {
      // Name is NOT NULL, so a null here can only mean no row matched.
      var exists = ExecReader("SELECT Name FROM Directories WHERE Id = @id", ("@id", id));
      if (exists == null)
        throw DriveFailure.Validation("itgendrv124", $"There is no directory with id {id}.");

      var directory = new DirectoryInfo
      {
        Id = id,
        Name = (string)exists,
        SubDirectories = [],
        Files = []
      };

      using (var childDirCommand = d.CreateCommand())
      {
        // Subdirectories come back ordered by id; files below have no ORDER BY.
        childDirCommand.CommandText = "SELECT Id, Name FROM Directories WHERE ParentId = @parentId ORDER BY Id";
        childDirCommand.Parameters.AddWithValue("@parentId", id);

        using var reader = childDirCommand.ExecuteReader();
        while (reader.Read())
        {
          // Children are shallow: their own lists are empty, and a caller must fetch each by id to
          // go deeper.
          directory.SubDirectories.Add(new DirectoryInfo
          {
            Id = reader.GetInt32(0),
            Name = reader.GetString(1),
            SubDirectories = [],
            Files = []
          });
        }
      }

      // Data wordt bewust niet teruggegeven; een directory-overzicht hoeft geen megabytes aan
      // bestandsinhoud over te sturen.
      using (var childFileCommand = d.CreateCommand())
      {
        childFileCommand.CommandText = "SELECT Id, Name, Size, CreationDate, LastModifiedDate FROM Files WHERE DirectoryId = @directoryId";
        childFileCommand.Parameters.AddWithValue("@directoryId", id);

        using var reader = childFileCommand.ExecuteReader();
        while (reader.Read())
        {
          // Size is read from the column, while Data is left empty; contents come from
          // GetFileContentsById.
          directory.Files.Add(new FileInfo
          {
            Id = Guid.Parse(reader.GetString(0)),
            Name = reader.GetString(1),
            Size = reader.GetInt64(2),
            Data = [],
            CreationDate = DateTime.Parse(reader.GetString(3)),
            LastModifiedDate = DateTime.Parse(reader.GetString(4))
          });
        }
      }

      return directory;
    }

    /// <summary>
    /// Walks down from root 1, matching each component by exact name under the current parent, and
    /// skips the last ignoreLastComponents parts. For "SubDir2\File2.txt" with 1 ignored, it finds
    /// SubDir2 under 1 and returns 12. A single-component path returns 1 without a query, and a
    /// component that is not found gives null.
    /// </summary>
    private int? ResolveParentDirectory(string[] parts, int ignoreLastComponents)
    {
      int currentId = 1;

      foreach (var part in parts.SkipLast(ignoreLastComponents))
      {
        var found = ExecReader("SELECT Id FROM Directories WHERE Name = @name AND ParentId = @parentId", ("@name", part), ("@parentId", currentId));

        if (found == null)
          return null;

        currentId = Convert.ToInt32(found);
      }

      return currentId;
    }

    /// <summary>
    /// Returns an empty array both when the directory or file is missing and when the file is
    /// empty; callers cannot tell these apart.
    /// </summary>
    public byte[] GetFileContentsByName(string path)
    {
      var parts = path.Split('\\');

      var resolved = ResolveParentDirectory(parts, ignoreLastComponents: 1);
      if (resolved == null)
        return [];

      var fileIdObj = ExecReader("SELECT Id FROM Files WHERE Name = @name AND DirectoryId = @directoryId", ("@name", parts.Last()), ("@directoryId", resolved));
      if (fileIdObj == null)
        return [];

      // Reads from offset 0 with int.MaxValue as the count, so the whole current version is
      // returned, up to that length.
      return GetFileContentsById(Guid.Parse((string)fileIdObj), 0, int.MaxValue);
    }

    /// <summary>
    /// Looks up the id first among current files and then among earlier versions, taking the first
    /// row. Null means neither table knows the id; CreateFile uses this to refuse reused versions.
    /// </summary>
    private long? GetSize(Guid id)
    {
      // Actuele bestanden staan in Files, vorige versies in FileVersions.
      var size = ExecReader("SELECT Size FROM Files WHERE Id = @id UNION ALL SELECT Size FROM FileVersions WHERE Id = @id", ("@id", id.ToString()));

      return size == null ? null : Convert.ToInt64(size);
    }

    /// <summary>
    /// Returns up to nrOfBytes bytes starting at startOffset, clamped to the version's recorded
    /// size.
    /// </summary>
    public byte[] GetFileContentsById(Guid id, long startOffset, int nrOfBytes)
    {
      var total = GetSize(id);

      // An unknown id, a start at or past the end, or a non-positive count all give an empty
      // array.
      if (total == null || startOffset >= total.Value || nrOfBytes <= 0)
        return [];

      // Example: size 3,000,000, start 1,000,000, count 200,000 gives a 200,000-byte result, an
      // end of 1,200,000, and segments 0 through 1.
      var result = new byte[(int)Math.Min(nrOfBytes, total.Value - startOffset)];
      var end = startOffset + result.Length;

      using var read = d.CreateCommand();
      read.CommandText = "SELECT Segment, Data FROM FileSegments WHERE VersionId = @id AND Segment BETWEEN @first AND @last";
      read.Parameters.AddWithValue("@id", id.ToString());
      read.Parameters.AddWithValue("@first", startOffset / SegmentSize);
      // end - 1 is the last byte wanted; (1,199,999) / 1,048,576 picks segment 1.
      read.Parameters.AddWithValue("@last", (end - 1) / SegmentSize);

      using var reader = read.ExecuteReader();
      while (reader.Read())
      {
        // Any segment row that is missing leaves its part of the result as zeros, which is how
        // unwritten ranges of a created or resized file read back.
        var segmentStart = reader.GetInt64(0) * SegmentSize;
        var data = (byte[])reader.GetValue(1);

        var copyFrom = Math.Max(startOffset, segmentStart);
        // A segment may be shorter than SegmentSize. In the example, segment 0 gives bytes
        // 1,000,000 to 1,048,576 (48,576 bytes at result offset 0), and segment 1 gives 151,424
        // bytes at offset 48,576.
        var copyTo = Math.Min(end, segmentStart + data.Length);

        if (copyTo > copyFrom)
          Array.Copy(data, copyFrom - segmentStart, result, copyFrom - startOffset, copyTo - copyFrom);
      }

      return result;
    }

    /// <summary>
    /// Writes data at startOffset into the file and sets its size. If version differs from the
    /// current id, the current contents are kept as an earlier version and version becomes the new
    /// current id. Returns false when the parent path or the file is not found.
    /// </summary>
    public bool SetFileContents(string path, Guid version, long startOffset, long size, byte[] data)
    {
      var parts = path.Split('\\');

      var resolved = ResolveParentDirectory(parts, ignoreLastComponents: 1);
      if (resolved == null)
        return false;

      // The version switch, the size change and the segment writes commit together or not at all.
      using var transaction = d.BeginTransaction();

      // Het bestand wordt bij voorkeur op version gezocht, anders op naam binnen de directory.
      var fileIdObj = ExecReader("SELECT Id FROM Files WHERE Id = @id OR (Name = @name AND DirectoryId = @directoryId) ORDER BY Id = @id DESC LIMIT 1",
        ("@id", version.ToString()), ("@name", parts.Last()), ("@directoryId", resolved.Value));

      if (fileIdObj == null)
      {
        transaction.Rollback();
        return false;
      }

      var fileId = (string)fileIdObj;
      var now = DateTime.Now.ToString("o");

      // The old Files Id becomes the Id of a new FileVersions row whose FileId is the new version.
      // Its segments stay keyed by the old id and so now belong to that earlier version.
      if (fileId != version.ToString())
      {
        // Opgegeven version wijkt af van de actuele versie: eerst de vorige versie bewaren.
        Exec("PRAGMA defer_foreign_keys = ON");

        Exec(@"INSERT INTO FileVersions (Id, FileId, Size, Data, CreationDate, LastModifiedDate)
                    SELECT Id, @newId, Size, zeroblob(0), CreationDate, LastModifiedDate FROM Files WHERE Id = @oldId",
          ("@newId", version.ToString()), ("@oldId", fileId));

        // Re-points older versions to the new id. The row just inserted already has FileId =
        // newId, so this update does not touch it.
        Exec("UPDATE FileVersions SET FileId = @newId WHERE FileId = @oldId",
          ("@newId", version.ToString()), ("@oldId", fileId));

        // The new version starts with no segments; anything not written by WriteRange below reads
        // as zeros up to size.
        Exec("UPDATE Files SET Id = @newId, Size = @size, LastModifiedDate = @now WHERE Id = @oldId",
          ("@newId", version.ToString()), ("@size", size), ("@now", now), ("@oldId", fileId));
      }
      else
      {
        // Shrinking removes segments past the new end. Growing is also passed to TruncateVersion,
        // but there it deletes and trims nothing.
        if (Convert.ToInt64(ExecReader("SELECT Size FROM Files WHERE Id = @id", ("@id", fileId))) != size)
          TruncateVersion(fileId, size);

        // LastModifiedDate gets a new timestamp, so the update trigger normally logs the file's
        // directory on every write.
        Exec("UPDATE Files SET Size = @size, LastModifiedDate = @now WHERE Id = @id",
          ("@size", size), ("@now", now), ("@id", fileId));
      }

      // In both branches the current file now has the version id, so segments are written under
      // it.
      WriteRange(version.ToString(), startOffset, size, data);

      transaction.Commit();
      return true;
    }

    /// <summary>
    /// Drops or trims segments so no bytes remain past size. Size 0 gives lastKept -1 and deletes
    /// all segments. Size 1,500,000 gives lastKept 1 and keep 451,424, so segment 1 is cut to that
    /// length.
    /// </summary>
    private void TruncateVersion(string id, long size)
    {
      var lastKept = size == 0 ? -1L : (size - 1) / SegmentSize;

      Exec("DELETE FROM FileSegments WHERE VersionId = @id AND Segment > @last", ("@id", id), ("@last", lastKept));

      if (lastKept >= 0)
      {
        var keep = (int)(size - lastKept * SegmentSize);

        // SQLite substr works byte-wise on blobs and is 1-based. The length condition skips
        // segments already short enough.
        Exec("UPDATE FileSegments SET Data = substr(Data, 1, @keep) WHERE VersionId = @id AND Segment = @segment AND length(Data) > @keep",
          ("@keep", keep), ("@id", id), ("@segment", lastKept));
      }
    }

    /// <summary>
    /// Schrijft de bytes [startOffset, startOffset + data.Length) van de betreffende versie, begrensd tot
    /// het opgegeven formaat.
    /// </summary>
    private void WriteRange(string id, long startOffset, long size, byte[] data)
    {
      // Bytes of data that fall past size are dropped.
      var end = Math.Min(startOffset + data.Length, size);
      var position = startOffset;

      while (position < end)
      {
        var segment = position / SegmentSize;
        var segmentStart = segment * SegmentSize;
        var inOffset = (int)(position - segmentStart);
        // count stops at the segment boundary. Example: start 1,048,000 with 1,000 bytes writes
        // 576 bytes into segment 0, then 424 into segment 1.
        var count = (int)Math.Min(end - position, SegmentSize - inOffset);
        // expected is the segment's full length under the current size: SegmentSize, or less for
        // the last segment.
        var expected = (int)Math.Min(SegmentSize, size - segmentStart);

        byte[] content;

        // When the write covers the whole segment, nothing needs to be read back first.
        if (inOffset == 0 && count == expected)
        {
          content = new byte[count];
        }
        else
        {
          var existing = ExecReader("SELECT Data FROM FileSegments WHERE VersionId = @id AND Segment = @segment",
            ("@id", id), ("@segment", segment)) as byte[];

          // A partial write keeps the existing bytes and grows the segment only far enough to hold
          // the new range. A gap before inOffset in a new segment is zero-filled.
          content = new byte[Math.Max(existing?.Length ?? 0, inOffset + count)];
          existing?.CopyTo(content, 0);
        }

        // position - startOffset is where this piece begins in the caller's data.
        Array.Copy(data, position - startOffset, content, inOffset, count);

        WriteSegment(id, segment, content);

        position += count;
      }
    }

    /// <summary>
    /// INSERT OR REPLACE overwrites the whole row for (VersionId, Segment), so callers must pass
    /// the complete segment content.
    /// </summary>
    private void WriteSegment(string id, long segment, byte[] content)
    {
      Exec("INSERT OR REPLACE INTO FileSegments (VersionId, Segment, Data) VALUES (@id, @segment, @data)",
        ("@id", id), ("@segment", segment), ("@data", content));
    }

    /// <summary>
    /// Deletes the file, all of its earlier versions and all their segments. It returns false when
    /// the id is neither a current file nor an earlier version.
    /// </summary>
    public bool DeleteFile(Guid version)
    {
      using var transaction = d.BeginTransaction();

      // Het bestand kan via zijn huidige Id worden opgegeven of via een vorige versie.
      var fileIdObj = ExecReader("SELECT Id FROM Files WHERE Id = @id UNION ALL SELECT FileId FROM FileVersions WHERE Id = @id", ("@id", version.ToString()));

      if (fileIdObj == null)
      {
        transaction.Rollback();
        return false;
      }

      // Segments are removed first, because they are found through the FileVersions rows deleted
      // next. Versions go before the Files row they reference.
      Exec("DELETE FROM FileSegments WHERE VersionId = @fileId OR VersionId IN (SELECT Id FROM FileVersions WHERE FileId = @fileId)", ("@fileId", fileIdObj));
      Exec("DELETE FROM FileVersions WHERE FileId = @fileId", ("@fileId", fileIdObj));
      // The Files delete trigger logs the file's directory in Changes.
      Exec("DELETE FROM Files WHERE Id = @fileId", ("@fileId", fileIdObj));

      transaction.Commit();
      return true;
    }

    /// <summary>
    /// Removes the directory, every directory below it, their files and versions, and all segments
    /// of those. Returns false for the root or an unknown id.
    /// </summary>
    public bool DeleteDirectory(int id)
    {
      // De hoofddirectory is de hoofddirectory en blijft bestaan.
      if (id == 1)
        return false;

      using var transaction = d.BeginTransaction();

      if (ExecReader("SELECT Id FROM Directories WHERE Id = @id", ("@id", id)) == null)
      {
        transaction.Rollback();
        return false;
      }

      // Subtree gathers the id and all descendants by following ParentId downward. Each statement
      // rebuilds it, because rows are removed from one table at a time in dependency order:
      // segments, versions, files, then directories.
      Exec(@"
                WITH RECURSIVE Subtree(Id) AS
                ( SELECT @id
                  UNION ALL
                  SELECT d.Id FROM Directories d JOIN Subtree s ON d.ParentId = s.Id
                ) DELETE FROM FileSegments WHERE VersionId IN (SELECT f.Id FROM Files f WHERE f.DirectoryId IN (SELECT Id FROM Subtree)) OR VersionId IN (SELECT v.Id FROM FileVersions v WHERE v.FileId IN (SELECT f.Id FROM Files f WHERE f.DirectoryId IN (SELECT Id FROM Subtree)))", ("@id", id));

      Exec(@"
                WITH RECURSIVE Subtree(Id) AS
                ( SELECT @id
                  UNION ALL
                  SELECT d.Id FROM Directories d JOIN Subtree s ON d.ParentId = s.Id
                ) DELETE FROM FileVersions WHERE FileId IN (SELECT f.Id FROM Files f WHERE f.DirectoryId IN (SELECT Id FROM Subtree))", ("@id", id));

      Exec(@"
                WITH RECURSIVE Subtree(Id) AS
                ( SELECT @id
                  UNION ALL
                  SELECT d.Id FROM Directories d JOIN Subtree s ON d.ParentId = s.Id
                ) DELETE FROM Files WHERE DirectoryId IN (SELECT Id FROM Subtree)", ("@id", id));

      // Directories worden in willekeurige volgorde verwijderd; de foreign keys worden pas bij commit gecontroleerd.
      Exec("PRAGMA defer_foreign_keys = ON");

      Exec(@"
                WITH RECURSIVE Subtree(Id) AS
                ( SELECT @id
                  UNION ALL
                  SELECT d.Id FROM Directories d JOIN Subtree s ON d.ParentId = s.Id
                ) DELETE FROM Directories WHERE Id IN (SELECT Id FROM Subtree)", ("@id", id));

      transaction.Commit();
      return true;
    }

    /// <summary>
    /// Moves a file to another directory and changes its name; existing names at the target directory and
    /// unknown file versions will be denied.
    /// </summary>
    /// <param name="version">File version to be moved.</param>
    /// <param name="targetPath">Target path including the new name.</param>
    /// <returns>Whether the move was succesful.</returns>
    public bool MoveFile(Guid version, string targetPath)
    {
      var parts = targetPath.Split('\\');

      using var transaction = d.BeginTransaction();

      var resolved = ResolveParentDirectory(parts, ignoreLastComponents: 1);
      if (resolved == null || IsNameUsed(resolved.Value, parts.Last()))
      {
        transaction.Rollback();

        return false;
      }

      // Only a current Files id matches. An unknown id or an earlier version id leaves 0 rows
      // affected and returns false, even though the empty transaction commits.
      var rows_affected = Exec("UPDATE Files SET Name = @name, DirectoryId = @directoryId WHERE Id = @id",
        ("@name", parts.Last()), ("@directoryId", resolved.Value), ("@id", version.ToString()));

      transaction.Commit();
      return rows_affected == 1;
    }

    /// <summary>
    /// Renames and re-parents the directory in one step, with the same name check as MoveFile.
    /// </summary>
    public bool MoveDirectory(int id, string targetPath)
    {
      // De hoofddirectory kan niet worden verplaatst.
      if (id == 1)
        return false;

      var parts = targetPath.Split('\\');

      using var transaction = d.BeginTransaction();

      var resolved = ResolveParentDirectory(parts, ignoreLastComponents: 1);
      // IsDescendant refuses a target parent inside the moved tree; for example, moving 11 to
      // "SubDir1\X" resolves parent 11, which would create a cycle.
      if (resolved == null || IsNameUsed(resolved.Value, parts.Last()) || IsDescendant(resolved.Value, id))
      {
        transaction.Rollback();

        return false;
      }

      var rows_affected = Exec("UPDATE Directories SET Name = @name, ParentId = @parentId WHERE Id = @id",
        ("@name", parts.Last()), ("@parentId", resolved.Value), ("@id", id));

      transaction.Commit();
      return rows_affected == 1;
    }

    /// <summary>
    /// Returns the new directory's id, or 0 when the parent is missing or the name is already taken
    /// by a file or directory there.
    /// </summary>
    public int CreateDirectory(string path)
    {
      var parts = path.Split('\\');

      using var transaction = d.BeginTransaction();

      var parent = ResolveParentDirectory(parts, ignoreLastComponents: 1);

      if (parent == null || IsNameUsed(parent.Value, parts.Last()))
      {
        transaction.Rollback();
        return 0;
      }

      Exec("INSERT INTO Directories (Name, ParentId) VALUES (@name, @parentId)", ("@name", parts.Last()), ("@parentId", parent.Value));

      // last_insert_rowid is per connection, so it gives the row inserted just above.
      var id = Convert.ToInt32(ExecReader("SELECT last_insert_rowid()"));

      transaction.Commit();
      return id;
    }

    /// <summary>
    /// Registers a file with its size but no segments, so its contents read as zeros until
    /// SetFileContents writes them. It is refused if version is already a current or earlier
    /// version id.
    /// </summary>
    public bool CreateFile(string path, Guid version, long size)
    {
      var parts = path.Split('\\');

      using var transaction = d.BeginTransaction();

      var parent = ResolveParentDirectory(parts, ignoreLastComponents: 1);

      if (parent == null || IsNameUsed(parent.Value, parts.Last()) || GetSize(version) != null)
      {
        transaction.Rollback();
        return false;
      }

      var now = DateTime.Now.ToString("o");

      Exec(@"INSERT INTO Files (Id, Name, DirectoryId, Size, Data, CreationDate, LastModifiedDate)
                VALUES (@id, @name, @directoryId, @size, zeroblob(0), @now, @now)",
        ("@id", version.ToString()), ("@name", parts.Last()), ("@directoryId", parent.Value), ("@size", size), ("@now", now));

      transaction.Commit();
      return true;
    }

    /// <summary>
    /// Builds the backslash path from below the root, in the form ResolveParentDirectory accepts:
    /// 12 gives "SubDir2" and the root gives an empty string. Returns null for an unknown id.
    /// </summary>
    public string GetDirectoryPath(int id)
    {
      var components = new List<string>();

      int? currentId = id;

      while (currentId != 1)
      {
        using var command = d.CreateCommand();
        command.CommandText = "SELECT Name, ParentId FROM Directories WHERE Id = @id";
        command.Parameters.AddWithValue("@id", currentId);

        using var reader = command.ExecuteReader();

        // A directory with no parent that is not the root cannot lead back to 1, so the walk stops
        // with null.
        if (!reader.Read() || reader.IsDBNull(1))
          return null;

        components.Add(reader.GetString(0));
        currentId = reader.GetInt32(1);
      }

      components.Reverse();

      return string.Join("\\", components);
    }

    /// <summary>
    /// Seq uses AUTOINCREMENT, so values only grow and are not reused. An empty log reads as 0, so
    /// a caller can store this value and later pass it to GetDirectoriesChangedSince.
    /// </summary>
    public long GetLatestChange() =>
      Convert.ToInt64(ExecReader("SELECT COALESCE(MAX(Seq), 0) FROM Changes"));

    /// <summary>
    /// Returns each directory changed after sequence once, ordered by its first change. Ids of
    /// directories since deleted can appear.
    /// </summary>
    public IReadOnlyList<int> GetDirectoriesChangedSince(long sequence)
    {
      var changed = new List<int>();

      using var command = d.CreateCommand();
      command.CommandText = "SELECT DirectoryId FROM Changes WHERE Seq > @seq GROUP BY DirectoryId ORDER BY MIN(Seq)";
      command.Parameters.AddWithValue("@seq", sequence);

      using var reader = command.ExecuteReader();
      while (reader.Read())
        changed.Add(reader.GetInt32(0));

      return changed;
    }

    /// <summary>
    /// Files and directories share one namespace per parent. The columns use SQLite's default
    /// binary collation, so the match is case-sensitive.
    /// </summary>
    private bool IsNameUsed(int directoryId, string name) =>
      ExecReader(@"SELECT 1 FROM Files WHERE DirectoryId = @directoryId AND Name = @name
                UNION ALL
                SELECT 1 FROM Directories WHERE ParentId = @directoryId AND Name = @name",
        ("@directoryId", directoryId), ("@name", name)) != null;

    /// <summary>
    /// True when candidateId equals ancestorId or lies anywhere below it.
    /// </summary>
    private bool IsDescendant(int candidateId, int ancestorId) =>
      ExecReader(@"WITH RECURSIVE Subtree(Id) AS
                ( SELECT @root
                  UNION ALL
                  SELECT d.Id FROM Directories d JOIN Subtree s ON d.ParentId = s.Id
                )
                SELECT 1 FROM Subtree WHERE Id = @candidate",
        ("@root", ancestorId), ("@candidate", candidateId)) != null;

    /// <summary>
    /// Returns the affected row count, which MoveFile and MoveDirectory use to report success.
    /// </summary>
    private int Exec(string commandAsString, params (string name, object value)[] parameters)
    {
      using var command = d.CreateCommand();
      command.CommandText = commandAsString;

      foreach (var (name, value) in parameters)
        command.Parameters.AddWithValue(name, value);

      return command.ExecuteNonQuery();
    }

    /// <summary>
    /// Returns the first column of the first row. Both no rows and an SQL NULL come back as null,
    /// which the existence checks rely on.
    /// </summary>
    private object ExecReader(string commandAsString, params (string name, object value)[] parameters)
    {
      using var command = d.CreateCommand();
      command.CommandText = commandAsString;

      foreach (var (name, value) in parameters)
        command.Parameters.AddWithValue(name, value);

      var result = command.ExecuteScalar();

      return result == DBNull.Value ? null : result;
    }

    /// <summary>
    /// Closes the shared connection; the repository cannot run queries after this.
    /// </summary>
    public void Dispose()
    {
      d.Dispose();
    }
  }
}
