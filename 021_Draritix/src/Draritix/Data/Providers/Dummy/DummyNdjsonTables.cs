using Draritix.Basics;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Threading;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;


namespace Draritix.Data.Providers.Dummy;

/// <summary>
/// Replica tables have the form NDJSON: newline delimited JSON. The first
/// line is a header object. Every following line is one record.
///
/// The header:
/// - @table: object
/// - name: the name of the table.
/// - schema: the schema of the table; defaults to Demo.
/// - primaryKey: the unique column (optional).
/// - description: the description (optional).
/// - estimatedNumberOfRows: an estimate of the number if loading is undesirable (optional).
/// - writable: the flag whether to insert, update and delete; defaults to false (optional).
/// - columns: array of objects.
///   - name (mandatory).
///   - type: the .NET type.
///   - length: the maximum length (optional).
///   - precision: the precision for a numeric type (optional).
///   - scale: the scale for a numeric type (optional).
///   - dbType: the database type (optional).
///   - label (optional).
///
/// A record is one JSON object on one line. The generator writes NDJSON: it
/// writes one object, appends a new line, and repeats that. It never writes a
/// JSON array.
///
/// The typed values are stored per record. Every queryable row is a
/// DummyReplicaRow view over those values, built on demand.
/// </summary>
public static class DummyNdjsonTables
  {
  public const string FileExtension = ".ndjson";

  public const string HeaderProperty = "@table";

  private const int MaximumNumberOfSchemaLinesRead = 100;

  /// File path prefix indicating that a table is stored inside this assembly.
  public const string EmbeddedPathPrefix = "embedded:";

  private const string EmbeddedResourcePrefix = "Draritix.Data.Providers.DummyDemo.";

  private const string EmbeddedFileExtensionGz = ".gz";

  private static readonly DateTime EmbeddedLastWriteTimeUtc = DateTime.SpecifyKind(DateTime.MinValue, DateTimeKind.Utc);
  private static readonly ConcurrentDictionary<string, LoadedTable> LoadedTables = new ConcurrentDictionary<string, LoadedTable>(StringComparer.OrdinalIgnoreCase);

  public static IReadOnlyList<string> GetEmbeddedTableNames()
    {
    return typeof(DummyNdjsonTables).Assembly
      .GetManifestResourceNames()
      .Where(c => c.StartsWith(EmbeddedResourcePrefix, StringComparison.Ordinal) &&
                  c.EndsWith(FileExtension + EmbeddedFileExtensionGz, StringComparison.Ordinal))
      .Select(c => c.Substring(EmbeddedResourcePrefix.Length, c.Length - EmbeddedResourcePrefix.Length - (FileExtension + EmbeddedFileExtensionGz).Length))
      .OrderBy(c => c, StringComparer.OrdinalIgnoreCase)
      .ToList();
    }

  public static string GetEmbeddedPath(string tableName)
    {
    return EmbeddedPathPrefix + tableName + FileExtension;
    }

  public static bool IsEmbedded(string filePath)
    {
    return filePath.StartsWith(EmbeddedPathPrefix, StringComparison.Ordinal);
    }

  internal static DateTime GetFileLastWriteTimeUtc(string filePath)
    {
    return IsEmbedded(filePath)
      ? EmbeddedLastWriteTimeUtc
      : File.GetLastWriteTimeUtc(filePath);
    }

  private static long GetFileLength(string filePath)
    {
    if (!IsEmbedded(filePath))
      {
      return new FileInfo(filePath).Length;
      }

    using (Stream stream = OpenTableStream(filePath))
      {
      // A gzip member ends with the size of the original content, uncompressed, modulo 2^32. Reading four bytes replaces
      // unpacking a whole table merely to count the lines it holds.
      byte[] originalSize = new byte[4];
      // A gzip stream ends with a four-byte trailer, so the size sits in the last four bytes of
      // the resource. For a table of 5 GiB the value wraps and reads as 1 GiB.
      stream.Seek(-4, SeekOrigin.End);
      int read = 0;
      // Read may return fewer bytes than requested, so the loop continues until four bytes arrive
      // or the stream ends.
      while (read < 4)
        {
        int bytesRead = stream.Read(originalSize, read, 4 - read);
        if (bytesRead == 0)
          {
          break;
          }
        read += bytesRead;
        }

      return BitConverter.ToUInt32(originalSize, 0);
      }
    }

  private static Stream OpenTableStream(string filePath)
    {
    // Example: "embedded:Orders.ndjson" maps to the resource
    // "Draritix.Data.Providers.DummyDemo.Orders.ndjson.gz".
    string resourceName = EmbeddedResourcePrefix
                          + filePath.Substring(EmbeddedPathPrefix.Length)
                          + EmbeddedFileExtensionGz;

    return typeof(DummyNdjsonTables).Assembly.GetManifestResourceStream(resourceName)
           ?? throw new FileNotFoundException("Embedded table file not found.", filePath);
    }

  /// <summary>
  /// The folders to look in for the replica tables.
  /// </summary>
  public static IReadOnlyList<string> GetDataFolders()
    {
    return DummyReplicaSettings.GetDataFolders();
    }

  /// <summary>
  /// Finds the table files in the folders, keyed by the file name without extension.
  ///
  /// - names of files that start with an underscore are not used as tables.
  /// </summary>
  public static IReadOnlyDictionary<string, string> FindFiles(IEnumerable<string> folders)
    {
    // case-insensitive file names.
    Dictionary<string, string> filePaths = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);

    foreach (string folder in folders)
      {
      string[] files = Directory.GetFiles(folder, "*" + FileExtension, SearchOption.TopDirectoryOnly)
        .OrderBy(c => c, StringComparer.OrdinalIgnoreCase)
        .ToArray();

      foreach (string file in files)
        {
        string fileName = Path.GetFileName(file);

        // Files whose names start with an underscore are skipped; they never become tables.
        if (fileName.StartsWith("_", StringComparison.Ordinal))
          {
          continue;
          }

        // last wins: later folders override earlier ones
        filePaths[Path.GetFileNameWithoutExtension(file)] = file;
        }
      }

    return filePaths;
    }

  /// <summary>
  /// Reads the header only. The estimate of the number of records is based on
  /// a sample: the file is not read completely.
  /// </summary>
  public static ReplicaTable LoadHeader(
    GlobalState owner, ExecutionOptions executionOptions, string filePath)
    {
    return LoadHeader(owner, executionOptions, filePath, false);
    }

  /// <summary>
  /// <param name="allTablesWritable">Whether all the tables may be written, irrespective of whether a table holds the Writable flag in its header or not.</param>
  /// </summary>
  public static ReplicaTable LoadHeader(
    GlobalState owner,
    ExecutionOptions executionOptions,
    string filePath,
    bool allTablesWritable)
    {
    DateTime lastWriteTimeUtc = GetFileLastWriteTimeUtc(filePath);
    long length = GetFileLength(filePath);
    using (StreamReader reader = OpenTableReader(filePath))
      {
      string headerLine = ReadFirstNonEmptyLine(reader);
      // ParseHeader throws when no header line exists, so headerLine is not null after this call.
      ReplicaTable excludedHeaderTable = ParseHeader(owner, executionOptions, filePath, headerLine, lastWriteTimeUtc, 1, allTablesWritable);

      // read a few lines to estimate the number of records.
      long sampleNumberOfLines = 0;
      long sampleTotalLength = 0;
      string line;
      bool fileFullyRead = true;

      while ((line = reader.ReadLine()) != null)
        {
        if (string.IsNullOrWhiteSpace(line))
          {
          continue;
          }

        // The check runs before the count is raised. A file with exactly 100 records is therefore
        // read to its end and counted exactly; a 101st record stops the sample.
        if (sampleNumberOfLines == MaximumNumberOfSchemaLinesRead)
          {
          fileFullyRead = false;
          break;
          }

        sampleNumberOfLines++;
        // ReadLine drops the line terminator; the 2 assumes a carriage return and a line feed. The
        // estimate counts characters against a byte length, so it is closest for mostly
        // single-byte text.
        sampleTotalLength += line.Length + 2;
        }

      long estimatedNumberOfRows;

      if (fileFullyRead)
        {
        estimatedNumberOfRows = sampleNumberOfLines;
        }
      else
        {
        long headerLength = headerLine?.Length ?? 0;
        // Math.Max keeps the divisor and the data length positive for tiny or oddly sized files.
        long dataLength = Math.Max(1, length - headerLength - 2);
        long averageLineLength = Math.Max(1, sampleTotalLength / Math.Max(1, sampleNumberOfLines));
        // Example: a length of 1,000,000 and a header of 198 give 999,800 data bytes. A sample of
        // 100 lines totalling 10,000 gives an average of 100 and an estimate of 9,998 rows. The
        // result is never lower than the sample itself.
        estimatedNumberOfRows = Math.Max(sampleNumberOfLines, dataLength / averageLineLength);
        }

      // a generator may compute the number of rows it wrote; that is more accurate than the estimate.
      if (headerLine != null)
        {
        // A header value replaces both the exact count and the estimate, and a negative value
        // becomes 0. ParseHeader has already parsed this line, so parsing it here again does not
        // fail.
        JToken exactEstimate = JObject.Parse(headerLine)[HeaderProperty]?["estimatedNumberOfRows"];
        if (exactEstimate is JValue exactValue && exactValue.Type == JTokenType.Integer)
          {
          estimatedNumberOfRows = Math.Max(0, exactValue.Value<long>());
          }
        }

      return new ReplicaTable(
        filePath,
        lastWriteTimeUtc,
        excludedHeaderTable.Schema,
        excludedHeaderTable.Name,
        excludedHeaderTable.PrimaryKey,
        excludedHeaderTable.Description,
        excludedHeaderTable.ResultSet,
        excludedHeaderTable.HeaderLine,
        excludedHeaderTable.Writable,
        false,
        estimatedNumberOfRows,
        shareRowViewsWith: null);
      }
    }

  /// <summary>
  /// Reads the table including all the records.
  ///
  /// Unlike LoadShared this neither caches nor shares.
  /// </summary>
  public static ReplicaTable Load(
    GlobalState owner, ExecutionOptions executionOptions, string filePath)
    {
    return Load(owner, executionOptions, filePath, GetFileLastWriteTimeUtc(filePath));
    }

  private static ReplicaTable Load(
    GlobalState owner, ExecutionOptions executionOptions, string filePath, DateTime lastWriteTimeUtc)
    {
    using (StreamReader reader = OpenTableReader(filePath))
      {
      return Load(owner, executionOptions, filePath, reader, lastWriteTimeUtc);
      }
    }

  /// <summary>
  /// Shares the loaded table between the callers as long as the file keeps its
  /// timestamp and length. The table is held by a weak reference, so it is
  /// loaded again once it has been collected.
  ///
  /// A load that failed with a validation error keeps failing with the same
  /// message until the file changes.
  /// </summary>
  public static ReplicaTable LoadShared(
    GlobalState owner, ExecutionOptions executionOptions, string filePath)
    {
    return LoadShared(owner, executionOptions, filePath, false);
    }

  /// <summary>
  /// <param name="allTablesWritable">Whether all the tables may be written, irrespective of whether a table holds the Writable flag in its header or not.</param>
  /// </summary>
  public static ReplicaTable LoadShared(
    GlobalState owner,
    ExecutionOptions executionOptions,
    string filePath,
    bool allTablesWritable)
    {
    long length;
    DateTime lastWriteTimeUtc;

    // Embedded tables never change their key, so they are reloaded only after the weak reference
    // has been collected.
    if (IsEmbedded(filePath))
      {
      // embedded text: the timestamp and length are fixed.
      length = 0;
      lastWriteTimeUtc = EmbeddedLastWriteTimeUtc;
      }
    else
      {
      FileInfo fileInfo = new FileInfo(filePath);
      length = fileInfo.Length;
      lastWriteTimeUtc = fileInfo.LastWriteTimeUtc;
      }

    // Paths on disk are keyed by their full path, so a relative path and an absolute path to the
    // same file share one holder. The key ignores case.
    LoadedTable holder = LoadedTables.GetOrAdd(IsEmbedded(filePath) ? filePath : Path.GetFullPath(filePath),
      c => new LoadedTable());
    ReplicaTable table;

    // The lock is held per file: one file loads only once at a time, while other files load in
    // parallel.
    lock (holder.Lock)
      {
      // The holder starts with Length -1. An embedded table reports length 0 and the timestamp
      // DateTime.MinValue, which equals the holder's default timestamp, so only the length makes
      // the first request differ and reset the holder.
      if (holder.LastWriteTimeUtc != lastWriteTimeUtc || holder.Length != length)
        {
        holder.LastWriteTimeUtc = lastWriteTimeUtc;
        holder.Length = length;
        holder.Table = null;
        holder.Exception = null;
        }

      // Only validation failures are remembered. Other exceptions, such as an I/O error, leave the
      // holder unchanged, so the next call tries again.
      if (holder.Exception != null)
        {
        throw CreateValidationException(owner, executionOptions, holder.Exception);
        }

      ReplicaTable cachedTable = null;

      if (holder.Table != null)
        {
        holder.Table.TryGetTarget(out cachedTable);
        }

      if (cachedTable == null)
        {
        try
          {
          table = DummyNdjsonTables.Load(owner, executionOptions, filePath, lastWriteTimeUtc);
          }
        catch (ValidationException exception)
          {
          // The stored message makes later calls fail the same way until the timestamp or the
          // length changes.
          holder.Exception = exception.Message;
          throw;
          }

        // The holder keeps only a weak reference. Each copy handed out by ShareRowViewsWith refers
        // to this table, so the cache entry lives as long as any caller holds a copy.
        holder.Table = new WeakReference<ReplicaTable>(table);
        }
      else
        {
        table = cachedTable;
        }
      }

    // Every caller receives its own copy with its own fields and writable flag. The records and
    // the row views are shared, not copied.
    return table.ShareRowViewsWith(owner, executionOptions, allTablesWritable);
    }

  /// <summary>
  /// Parses a table from text lines, including the records.
  /// </summary>
  public static ReplicaTable Parse(
    GlobalState owner,
    ExecutionOptions executionOptions,
    string filePath,
    IEnumerable<string> lines,
    DateTime lastWriteTimeUtc)
    {
    // Joining with line feeds lets the lines pass through the same reader-based load as a file.
    using (StringReader reader = new StringReader(string.Join("\n", lines)))
      {
      return Load(owner, executionOptions, filePath, reader, lastWriteTimeUtc);
      }
    }

  private static ReplicaTable Load(
    GlobalState owner,
    ExecutionOptions executionOptions,
    string filePath,
    TextReader reader,
    DateTime lastWriteTimeUtc)
    {
    int lineNumber = 0;
    string firstLine = null;
    string line;

    while ((line = reader.ReadLine()) != null)
      {
      lineNumber++;
      if (!string.IsNullOrWhiteSpace(line))
        {
        firstLine = line;
        break;
        }
      }

    if (firstLine == null)
      {
      throw CreateParseException(owner, executionOptions, filePath, 1, "The file holds no header line.");
      }

    // lineNumber counts the blank lines before the header, so errors name the real file line.
    // ReadRecords maps the reader's first line to lineNumber + 1.
    ReplicaTable table = ParseHeader(owner, executionOptions, filePath, firstLine, lastWriteTimeUtc, lineNumber, false);
    List<ISparseArray> data = new List<ISparseArray>();

    ReadRecords(owner, executionOptions, filePath, table.ResultSet.Fields, reader, lineNumber, data);

    // The table from ParseHeader holds no records, so the records get a result set of their own
    // with the same fields.
    ResultSet resultSet = new ResultSet(owner, executionOptions, null,
      "itgendmy068",
      default,
      table.ResultSet.Fields,
      data);

    return new ReplicaTable(
      filePath,
      lastWriteTimeUtc,
      table.Schema,
      table.Name,
      table.PrimaryKey,
      table.Description,
      resultSet,
      table.HeaderLine,
      table.Writable);
    }

  /// <summary>
  /// Makes a record read-only before it is shared across the loads.
  /// </summary>
  internal static void SealSharedRecord(GlobalState owner, ExecutionOptions executionOptions, ISparseArray column)
    {
    // Only SparseArray instances are marked read-only; other ISparseArray values are compressed
    // and marked borrowed only.
    column.Compress(owner, executionOptions);
    if (column is SparseArray sparseArray)
      {
      sparseArray.MarkReadOnly();
      }
    column.Borrow();
    }

  /// <summary>
  /// Creates the validation exception for a message kept from an earlier failed load.
  /// </summary>
  internal static Exception CreateValidationException(GlobalState owner, ExecutionOptions executionOptions, string message)
    {
    // A kept message may start with the code; that prefix is removed before the message is wrapped
    // again with the same code.
    string prefix = "itgendmy042: ";

    return new ValidationException(owner, executionOptions,
      "itgendmy042",
      message.StartsWith(prefix, StringComparison.Ordinal) ? message.Substring(prefix.Length) : message);
    }

  private static StreamReader OpenTableReader(string filePath)
    {
    if (IsEmbedded(filePath))
      {
      // Embedded tables are stored compressed, and the length from GetFileLength is the
      // uncompressed size.
      return new StreamReader(
        new GZipStream(OpenTableStream(filePath), CompressionMode.Decompress),
        new UTF8Encoding(false), true, 64 * 1024);
      }

    // Sharing write and delete access lets another process rewrite or replace the file during a
    // read. LoadShared then notices the new timestamp or length on the next call. A byte order
    // mark is still detected.
    return new StreamReader(
      new FileStream(filePath, FileMode.Open, FileAccess.Read, FileShare.Read | FileShare.Write | FileShare.Delete, 64 * 1024, FileOptions.SequentialScan),
      new UTF8Encoding(false), true, 64 * 1024);
    }

  private static string ReadFirstNonEmptyLine(StreamReader reader)
    {
    string line;

    while ((line = reader.ReadLine()) != null)
      {
      if (!string.IsNullOrWhiteSpace(line))
        {
        return line;
        }
      }

    return null;
    }

  private static Exception CreateParseException(GlobalState owner, ExecutionOptions executionOptions, string filePath, int lineNumber, string message)
    {
    string fullMessage = "Cannot read replica table file '" + filePath + "' line " + lineNumber.ToString(CultureInfo.InvariantCulture) + ": " + message;

    return new ValidationException(owner, executionOptions,
      "itgendmy042",
      fullMessage);
    }

  private static ReplicaTable ParseHeader(
    GlobalState owner,
    ExecutionOptions executionOptions,
    string filePath,
    string headerLine,
    DateTime lastWriteTimeUtc,
    int lineNumber,
    bool allTablesWritable)
    {
    if (headerLine == null)
      {
      throw CreateParseException(owner, executionOptions, filePath, lineNumber, "The file holds no header line.");
      }

    JObject jObject;
    try
      {
      jObject = JObject.Parse(headerLine);
      }
    catch (JsonReaderException exception)
      {
      throw CreateParseException(owner, executionOptions, filePath, lineNumber, exception.Message);
      }

    JObject headerObject = jObject[HeaderProperty] as JObject;

    if (headerObject == null)
      {
      throw CreateParseException(owner, executionOptions, filePath, lineNumber, "The first line must be an object with the property '" + HeaderProperty + "'.");
      }

    string name = (string)headerObject["name"] ?? Path.GetFileNameWithoutExtension(filePath);
    string schema = (string)headerObject["schema"] ?? "Demo";
    string primaryKey = (string)headerObject["primaryKey"];
    string description = (string)headerObject["description"];
    // Embedded tables are never writable. On disk, an explicit writable value in the header takes
    // precedence, and allTablesWritable applies only when the header omits it.
    bool writable = IsEmbedded(filePath)
      ? false
      : (bool?)headerObject["writable"] ?? allTablesWritable;

    JArray columnsArray = headerObject["columns"] as JArray;

    if (columnsArray == null || columnsArray.Count == 0)
      {
      throw CreateParseException(owner, executionOptions, filePath, lineNumber, "The header holds no columns.");
      }

    DatabaseColumnDefinitionCollection fields = new DatabaseColumnDefinitionCollection(columnsArray.Count);
    int columnIndex = 0;

    foreach (JToken columnToken in columnsArray)
      {
      JObject column = columnToken as JObject;

      if (column == null || (string)column["name"] is not { Length: > 0 } columnName)
        {
        throw CreateParseException(owner, executionOptions, filePath, lineNumber, "Every column needs a name.");
        }

      // The type is matched in lowercase and defaults to string.
      string dotnetType = ((string)column["type"] ?? "string").ToLowerInvariant();

      if (!DotnetDataType.Exists(dotnetType))
        {
        throw CreateParseException(owner, executionOptions, filePath, lineNumber, "Column '" + columnName + "' has unknown type '" + dotnetType + "'.");
        }

      string dbType = null;
      int? length = null;
      short? precision = null;
      short? scale = null;
      DotnetDataType.DotnetDataTypeToDatabaseDataType(dotnetType, out dbType, out length, out precision, out scale);

      // The defaults derived from the type apply first; each value given in the header then
      // overrides its default.
      dbType = (string)column["dbType"] ?? dbType;
      length = (int?)column["length"] ?? length;
      precision = (short?)column["precision"] ?? precision;
      scale = (short?)column["scale"] ?? scale;
      string label = (string)column["label"];

      // A length from the header is dropped for types that take no maximum length.
      if (!DotnetDataType.AllowsMaximumLength(dotnetType))
        {
        length = null;
        }

      if (!DotnetDataType.IsNumericDataType(dotnetType))
        {
        precision = null;
        scale = null;
        }
      else if (precision.HasValue && !scale.HasValue)
        {
        scale ??= 0;
        }

      fields.Add(
        owner, executionOptions,
        new DatabaseColumn(
          owner,
          executionOptions,
          columnIndex++,
          columnName,
          dotnetType,
          dbType,
          length,
          false,
          null,
          null,
          null,
          precision,
          scale,
          label,
          null,
          null,
          null,
          null,
          null,
          true,
          false,
          false,
          false,
          null
        ));
      }

    ResultSet resultSet = new ResultSet(owner, executionOptions, null,
      "itgendmy069",
      default,
      fields,
      new List<ISparseArray>());

    return new ReplicaTable(
      filePath,
      lastWriteTimeUtc,
      schema,
      name,
      primaryKey,
      description,
      resultSet,
      headerLine,
      writable,
      false,
      0,
      shareRowViewsWith: null);
    }

  /// <summary>
  /// Reads the next token that is no JSON comment. The token must lie on the
  /// line of the record: a record is one JSON object on one line.
  /// </summary>
  private static JsonToken ReadToken(GlobalState owner, ExecutionOptions executionOptions,
    string filePath, JsonTextReader reader, int startLineNumber, int lineNumber)
    {
    do
      {
      if (!reader.Read())
        {
        throw CreateParseException(owner, executionOptions, filePath, lineNumber, "The record is not complete.");
        }

      // reader.LineNumber counts from the first line after the header, so adding the offset gives
      // the file line. A token on any other line, even a comment, means the record spans lines.
      if (startLineNumber + reader.LineNumber != lineNumber)
        {
        throw CreateParseException(owner, executionOptions, filePath, lineNumber, "The record is not complete on its line: a record is one JSON object on one line.");
        }
      }
    while (reader.TokenType == JsonToken.Comment);

    return reader.TokenType;
    }

  /// <summary>
  /// Reads the records token by token, converting each value to the type of its column.
  /// Lines with only JSON comments are skipped.
  /// </summary>
  private static void ReadRecords(GlobalState owner, ExecutionOptions executionOptions,
    string filePath, DatabaseColumnDefinitionCollection fields, TextReader textReader,
    int fileLineOffset, List<ISparseArray> data)
    {
    Dictionary<string, int> columnIndexes = new Dictionary<string, int>(fields.Count, StringComparer.OrdinalIgnoreCase);
    string[] dotnetTypes = new string[fields.Count];
    for (int c = 0; c < fields.Count; c++)
      {
      // On a duplicate name, ignoring case, the first column keeps the name here.
      if (!columnIndexes.ContainsKey(fields[c].Name))
        {
        columnIndexes[fields[c].Name] = c;
      }
      dotnetTypes[c] = fields[c].DotnetDataTypeChecked;
      }

    using JsonTextReader jsonReader = new JsonTextReader(textReader)
      {
      SupportMultipleContent = true,
      DateParseHandling = DateParseHandling.None,
      CloseInput = false
      };

    int previousStartLineNumber = 0;
    int lastLineNumber = 0;

    try
      {
      while (jsonReader.Read())
        {
        if (jsonReader.TokenType == JsonToken.Comment)
          {
          continue;
          }

        lastLineNumber = fileLineOffset + jsonReader.LineNumber;

        if (jsonReader.TokenType != JsonToken.StartObject)
          {
          throw CreateParseException(owner, executionOptions, filePath, lastLineNumber,
            "A record is a JSON object.");
          }

        // Two objects that start on the same line are rejected, so each line holds one record.
        if (lastLineNumber == previousStartLineNumber)
          {
          throw CreateParseException(owner, executionOptions, filePath, lastLineNumber,
            "A line holds one record only.");
          }

        previousStartLineNumber = lastLineNumber;
        ISparseArray values = SparseArray.CreateWithPooling(owner, executionOptions, fields.Count, null, []);

        while (true)
          {
          JsonToken tokenType = ReadToken(owner, executionOptions, filePath,
            jsonReader, fileLineOffset, lastLineNumber);

          if (tokenType == JsonToken.EndObject)
            {
            break;
            }

          string propertyName = jsonReader.Value as string
            ?? throw new DraritixSystemException(owner, executionOptions, "itgendmy055", "Missing property name.");

          // A property without a matching column fails the whole load. Columns that a record omits
          // are not written.
          if (!columnIndexes.TryGetValue(propertyName, out int columnIndex))
            {
            throw CreateParseException(owner, executionOptions, filePath, lastLineNumber,
              "Property '" + propertyName + "' is no column of the table.");
            }

          JsonToken valueType = ReadToken(owner, executionOptions, filePath,
            jsonReader, fileLineOffset, lastLineNumber);

          try
            {
            switch (valueType)
              {
              case JsonToken.Null:
              case JsonToken.Undefined:
                values[columnIndex] = null;
                break;
              case JsonToken.String:
                if (jsonReader.Value is not string textValue)
                  {
                  throw new DraritixSystemException(owner, executionOptions, "itgendmy056", "Missing text value.");
                  }

                // decimals and other types without a JSON counterpart arrive as quoted text.
                values[columnIndex] = dotnetTypes[columnIndex] == "string" ? textValue : ConvertValue(new JValue(textValue), dotnetTypes[columnIndex]);
                break;
              // Only an integer that fits a long takes this path, and the direct cast keeps it
              // exact. A larger integer goes through ConvertValue.
              case JsonToken.Integer when dotnetTypes[columnIndex] == "decimal" && jsonReader.Value is long integer:
                values[columnIndex] = (decimal)integer;
                break;
              case JsonToken.Integer:
              case JsonToken.Float:
              case JsonToken.Boolean:
                values[columnIndex] = ConvertValue(new JValue(jsonReader.Value), dotnetTypes[columnIndex]);
                break;
              case JsonToken.StartObject:
              case JsonToken.StartArray:
                values[columnIndex] = ConvertValue(JToken.ReadFrom(jsonReader), dotnetTypes[columnIndex]);

                // JToken.ReadFrom reads a nested value without going through ReadToken, so the
                // line is checked again after the value ends.
                if (fileLineOffset + jsonReader.LineNumber != lastLineNumber)
                  {
                  throw CreateParseException(owner, executionOptions, filePath, lastLineNumber,
                    "The record is not complete on its line: a record is one JSON object on one line.");
                  }

                break;
              default:
                throw CreateParseException(owner, executionOptions, filePath, lastLineNumber,
                  "Value of column '" + propertyName + "' cannot be read: " + valueType);
              }
            }
          catch (Exception exception) when (exception is FormatException or OverflowException or InvalidCastException)
            {
            throw CreateParseException(owner, executionOptions, filePath, lastLineNumber,
              "Value of column '" + propertyName + "' does not fit type '" + dotnetTypes[columnIndex] + "': " + exception.Message);
            }
          }

        SealSharedRecord(owner, executionOptions, values);

        data.Add(values);
        }
      }
    catch (JsonReaderException exception)
      {
      // lastLineNumber is 0 only before the first record has started, so the reader's own line
      // number is used then.
      throw CreateParseException(owner, executionOptions, filePath, lastLineNumber != 0 ? lastLineNumber : fileLineOffset + exception.LineNumber, exception.Message);
      }
    }

  /// <summary>
  /// Converts a JSON value into the .NET value of a dotnetDataType column.
  /// </summary>
  public static object ConvertValue(JToken token, string dotnetType)
    {
    if (token.Type is JTokenType.Null or JTokenType.Undefined)
      {
      return null;
      }

    switch (dotnetType)
      {
      case "string":
        // a value that is no text is kept as its JSON text.
        return token.Type == JTokenType.String ? (string)token : token.ToString(Newtonsoft.Json.Formatting.None);

      case "boolean":
        if (token.Type == JTokenType.Boolean)
          {
          return (bool)token;
          }

        // flags may also arrive as text, such as Y, N, 1, 0, true or false.
        string flag = ((string)token ?? string.Empty).Trim();
        // Matching ignores case and surrounding spaces; any other text, such as "yes", fails.
        switch (flag.ToUpperInvariant())
          {
          case "Y" or "1" or "TRUE":
            return true;
          case "N" or "0" or "FALSE":
            return false;
          default:
            throw new FormatException("'" + flag + "' is no flag; use Y or N.");
          }
      case "int16":
        return (short)token;
      case "int32":
        return (int)token;
      case "int64":
        return (long)token;
      case "decimal":
        // The text is parsed with the invariant culture, and exponents are allowed: "1.5e3" gives
        // 1500.
        return decimal.Parse((string)token ?? string.Empty, NumberStyles.Float, CultureInfo.InvariantCulture);
      case "double":
        return (double)token;
      case "float":
        return (float)token;
      case "datetime":
        // A text without an offset is taken as UTC, and one with an offset is converted to UTC.
        return DateTime.Parse(
          (string)token ?? string.Empty,
          CultureInfo.InvariantCulture,
          DateTimeStyles.AdjustToUniversal | DateTimeStyles.AssumeUniversal);
      case "guid":
        return System.Guid.Parse((string)token ?? string.Empty);
      case "byte[]":
        return Convert.FromBase64String((string)token ?? string.Empty);
      default:
        return token.Type == JTokenType.String ? (string)token : token.ToString(Newtonsoft.Json.Formatting.None);
      }
    }

  private sealed class LoadedTable
    {
    public readonly object Lock = new object();
    public DateTime LastWriteTimeUtc;
    /// <summary>
    /// -1 matches no real length and not the embedded length 0, so the first request always loads.
    /// </summary>
    public long Length = -1;
    public WeakReference<ReplicaTable> Table;
    public string Exception;
    }

  public sealed class ReplicaTable
    {
    private readonly Dictionary<string, int> columnIndexes;
    private readonly Lazy<IReadOnlyList<DummyReplicaRow>> lazyRowViews;
    private readonly ReplicaTable shareRowViewsWith;

    public ReplicaTable(string filePath,
      DateTime fileLastWriteTimeUtc,
      string schema,
      string name,
      string primaryKey,
      string description,
      ResultSet resultSet,
      string headerLine,
      bool writable)
      : this(filePath, fileLastWriteTimeUtc, schema, name, primaryKey, description, resultSet, headerLine, writable, true, resultSet.Data.Count, null)
      {
      }

    internal ReplicaTable(string filePath,
      DateTime fileLastWriteTimeUtc,
      string schema,
      string name,
      string primaryKey,
      string description,
      ResultSet resultSet,
      string headerLine,
      bool writable,
      bool isLoaded,
      long estimatedNumberOfRows,
      ReplicaTable shareRowViewsWith)
      {
      HeaderLine = headerLine;
      Writable = writable;
      FilePath = filePath;
      FileLastWriteTimeUtc = fileLastWriteTimeUtc;
      Schema = schema;
      Name = name;
      PrimaryKey = primaryKey;
      Description = description;
      ResultSet = resultSet;

      IsLoaded = isLoaded;
      EstimatedNumberOfRows = estimatedNumberOfRows;

      // the row views are built per record on demand and shared between all the copies of the table.
      this.shareRowViewsWith = shareRowViewsWith?.shareRowViewsWith ?? shareRowViewsWith;

      // A copy reuses the column lookup and the lazy views of the table it shares with. Its views
      // are therefore built from that table's records, not from the resultSet passed in.
      if (shareRowViewsWith != null)
        {
        columnIndexes = shareRowViewsWith.columnIndexes;
        lazyRowViews = shareRowViewsWith.lazyRowViews;
        return;
        }

      columnIndexes = new Dictionary<string, int>(resultSet.Fields.Count, StringComparer.OrdinalIgnoreCase);
      for (int c = 0; c < resultSet.Fields.Count; c++)
        {
        // On a duplicate name, ignoring case, the later column wins here.
        columnIndexes[resultSet.Fields[c].Name] = c;
        }

      Dictionary<string, int> positions = columnIndexes;
      List<ISparseArray> data = resultSet.Data;

      lazyRowViews = new Lazy<IReadOnlyList<DummyReplicaRow>>(() =>
        {
        DummyReplicaRow[] rowViews = new DummyReplicaRow[data.Count];

        for (int r = 0; r < rowViews.Length; r++)
          {
          rowViews[r] = new DummyReplicaRow(data[r], positions);
          }

        return new ReadOnlyCollection<DummyReplicaRow>(rowViews);
        }, LazyThreadSafetyMode.ExecutionAndPublication);
      }

    public string FilePath { get; }

    public DateTime FileLastWriteTimeUtc { get; }

    public string Schema { get; }

    public string Name { get; }

    public string PrimaryKey { get; }

    public string Description { get; }

    public ResultSet ResultSet { get; }

    public string HeaderLine { get; }

    public bool Writable { get; }

    public bool IsLoaded { get; }

    /// <summary>
    /// The number of records, or an estimate of it when the file was not read entirely.
    /// </summary>
    public long EstimatedNumberOfRows { get; }

    /// <summary>
    /// The records as row views, in order.
    /// </summary>
    public IReadOnlyList<DummyReplicaRow> RowViews => lazyRowViews.Value;

    internal bool ContainsColumn(string columnName)
      {
      return columnIndexes.ContainsKey(columnName);
      }

    internal ReplicaTable WithLastWriteTimeUtc(DateTime fileLastWriteTimeUtc)
      {
      return new ReplicaTable(FilePath, fileLastWriteTimeUtc,
        Schema, Name, PrimaryKey, Description, ResultSet, HeaderLine, Writable,
        IsLoaded, EstimatedNumberOfRows,
        shareRowViewsWith: this);
      }

    internal ReplicaTable WithResultSet(ResultSet resultSet)
      {
      return new ReplicaTable(FilePath, FileLastWriteTimeUtc,
        Schema, Name, PrimaryKey, Description, resultSet, HeaderLine, Writable, true,
        resultSet.Data.Count,
        shareRowViewsWith: null);
      }

    internal ReplicaTable ShareRowViewsWith(GlobalState owner, ExecutionOptions executionOptions, bool allTablesWritable)
      {
      // The fields and the writable flag are rebuilt from the header for the requesting copy: the cached table may
      // have been built with another choice of whether all tables are writable.
      ReplicaTable rebuilt = DummyNdjsonTables.ParseHeader(
        owner, executionOptions, FilePath, HeaderLine, FileLastWriteTimeUtc, 1, allTablesWritable);

      // A new result set with the rebuilt fields, over the same records.
      ResultSet resultSet = new ResultSet(owner, executionOptions, null,
        "itgendmy041",
        default,
        rebuilt.ResultSet.Fields,
        ResultSet.Data);

      return new ReplicaTable(FilePath, FileLastWriteTimeUtc,
        Schema, Name, PrimaryKey, Description, resultSet, HeaderLine, rebuilt.Writable, IsLoaded, EstimatedNumberOfRows,
        shareRowViewsWith: this);
      }
    }
  }
