using System;
using System.Buffers;
using System.Buffers.Binary;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Runtime.ExceptionServices;
using System.Text.Json;
using System.Threading;
using System.Threading.Tasks;

using Draritix.Basics;

namespace Draritix.Data.Providers.ExactOnline;

/// <summary>
/// Parses an incremental image of a table on the fly, so the rows can flow onward without being gathered up front.
/// The image is broken into parts on row boundaries and those are parsed concurrently, governed by a bound on the
/// statement so the read stops the longer the downstream steps defer.
/// </summary>
internal static class ExactOnlineIncrementalImageReader
{
  private static long activeTasks;
  private static long rentedBuffers;

  public static long ActiveTasks => Interlocked.Read(ref activeTasks);

  public static long RentedBuffers => Interlocked.Read(ref rentedBuffers);

  /// <summary>
  /// The rows of the image, parsed as far ahead of consumption as the parallelism and the statement bound allow,
  /// in the order the image states. Per row, the statistics of the chunk it came from are increased.
  /// </summary>
  public static IEnumerable<NamedArray> Read(
    GlobalState owner,
    ExecutionOptions executionOptions,
    SqlExecutionStep sqlExecutionStep,
    ChunkedDiskCacheStreamConfig config,
    string tableName,
    string partitionCode,
    NamedArrayPool namedArrayPool,
    int namedArrayCapacity,
    ISet<string> guidFieldNames,
    ExactOnlineIncrementalImageReadRequest request,
    ExactOnlineIncrementalImageReadSettings settings
  )
  {
    // This is checked outside the iterator, so the failure and the flags on the request take
    // effect when Read is called, not at the first MoveNext.
    if (config is null)
    {
      throw new DraritixSystemException(
        owner,
        executionOptions,
        "itgencdm041",
        "Missing configuration of the image to read.",
        null, null, null, null, false, null, false, null,
        partitionCode,
        tableName
      );
    }

    if (request is not null
        && request.RowCorrectionFactory is not null)
    {
      request.RowsCorrectedByReader = true;
    }

    return ReadIterator(owner, executionOptions, sqlExecutionStep, config, tableName, partitionCode, namedArrayPool,
      namedArrayCapacity, guidFieldNames, request, settings);
  }

  private static IEnumerable<NamedArray> ReadIterator(
    GlobalState owner,
    ExecutionOptions executionOptions,
    SqlExecutionStep sqlExecutionStep,
    ChunkedDiskCacheStreamConfig config,
    string tableName,
    string partitionCode,
    NamedArrayPool namedArrayPool,
    int namedArrayCapacity,
    ISet<string> guidFieldNames,
    ExactOnlineIncrementalImageReadRequest request,
    ExactOnlineIncrementalImageReadSettings settings
  )
  {
    var keepFieldNames = request?.KeepFieldNames;
    var correctRow = request?.RowCorrectionFactory?.Invoke(keepFieldNames);
    // Rows are converted on the parse threads only when a primary key column is given, since the
    // converted carrier keeps just that key.
    var rowConverter = settings.ConvertOnParseThreads
                       && request?.PrimaryKeyColumn is not null
      ? request.RowConverter?.WithValueSharing(settings.ShareValues, settings.ShareDecimals)
      : null;

    if (request is not null)
    {
      // This tells the caller whether rows arrive converted, so it does not convert them again.
      request.RowsConvertedByReader = rowConverter is not null;
    }

    var pipeline = new Pipeline(
      owner, executionOptions, config, tableName, partitionCode, namedArrayPool, namedArrayCapacity, guidFieldNames,
      keepFieldNames, correctRow, rowConverter, request?.PrimaryKeyColumn, settings, sqlExecutionStep
    );

    pipeline.Start();

    try
    {
      while (pipeline.TryTakeNextBatch(out var batch))
      {
        var rows = batch.Rows;
        var count = rows.Count;

        for (var i = 0; i < count; i++)
        {
          var row = rows[i];

          // A row without any column counts as a broken image and stops the read.
          if (row.Count == 0)
          {
            var exception = new DraritixSystemException(
              owner,
              executionOptions,
              "itgencdm042",
              "Incremental rows should have at least one column with a value."
            );

            exception.Data.AddOrReplaceUntyped(
              owner, executionOptions, "draritix-exactonline-read-chunk-partition-code", partitionCode
            );
            exception.Data.AddOrReplaceUntyped(
              owner, executionOptions, "draritix-exactonline-read-chunk-table-name", tableName
            );

            throw exception;
          }

          // The counts grow as each row is handed over, not when it is parsed.
          sqlExecutionStep?.IncrementApiRowsFromDiskCache(owner, executionOptions, 1);
          batch.ChunkStatistics?.IncreaseLogicalSessionIORows(owner, executionOptions, 1);
          yield return row;
        }

        // The slot is released only after every row of the part was yielded, so a part still being
        // consumed counts against SegmentsInFlight.
        rows.Clear();
        pipeline.Consumed();
      }
    }
    finally
    {
      // This also runs when the enumerator is disposed early, stopping the producer and waiting
      // for the parse tasks.
      pipeline.Stop();
    }
  }

  private static byte[] RentBuffer(int length)
  {
    // Rent may return a longer array, so lengths are carried separately, as in Segment.Length.
    var buffer = ArrayPool<byte>.Shared.Rent(length);

    Interlocked.Increment(ref rentedBuffers);

    return buffer;
  }

  private static void ReturnBuffer(byte[] buffer)
  {
    // ReturnBuffer accepts null because JsonSegmenter.Dispose passes a buffer field that is null
    // once the last part was handed off.
    if (buffer is not null)

    {
      ArrayPool<byte>.Shared.Return(buffer);
      Interlocked.Decrement(ref rentedBuffers);
    }
  }

  /// <summary>
  /// Reads up to <paramref name="count"/> bytes, continuing over the chunk borders: a part has to be a closed unit
  /// of bytes no matter where the image breaks it over chunks.
  /// </summary>
  private static int ReadFully(ChunkSource source, byte[] buffer, int count)
  {
    var read = 0;

    while (read < count)
    {
      // ReadFully stops short only at the end of the source; the caller decides whether a short
      // count is an end or a cut-off image.
      var created = source.Read(buffer, read, count - read);

      if (created == 0)
      {
        break;
      }

      read += created;
    }

    return read;
  }

  /// <summary>
  /// The parsed rows of one part of the image, and the statistics of the chunks they came from.
  /// </summary>
  private sealed class Batch
  {
    public Batch(List<NamedArray> rows, ExecutionStatistics chunkStatistics)
    {
      Rows = rows;
      ChunkStatistics = chunkStatistics;
    }

    public List<NamedArray> Rows { get; }

    public ExecutionStatistics ChunkStatistics { get; }
  }

  /// <summary>
  /// One part of the image: a closed unit of bytes and the next value of the sequence the rows are reordered by.
  /// </summary>
  private sealed class Segment
  {
    public Segment(byte[] buffer, int length, long sequence, ExecutionStatistics chunkStatistics, bool isBinary)
    {
      Buffer = buffer;
      Length = length;
      Sequence = sequence;
      ChunkStatistics = chunkStatistics;
      IsBinary = isBinary;
    }

    /// <summary>
    /// The part is blocks of binary image rather than a part of JSON image.
    /// </summary>
    public bool IsBinary { get; }

    public byte[] Buffer { get; }

    public int Length { get; }

    public long Sequence { get; }

    public ExecutionStatistics ChunkStatistics { get; }
  }

  /// <summary>
  /// Reads the bytes of the chunks in the sequence they are numbered, one at a time: a stream of a chunk while the
  /// image is written, or a whole chunk through the reader of a cache hit.
  /// </summary>
  private sealed class ChunkSource : IDisposable
  {
    private readonly GlobalState owner;
    private readonly ExecutionOptions executionOptions;
    private readonly ChunkedDiskCacheStreamConfig config;
    private readonly bool stream;

    private int nextChunk;
    private Stream current;
    private bool ended;

    private Task<(Stream Stream, ReadChunkData Data)> prefetch;

    public System.Action<long, long> ThreadWork { get; set; }

    /// <summary>
    /// Opens a chunk, measuring the work it takes: where the chunk is ahead of being asked for, the reading threads
    /// report none of that themselves.
    /// </summary>
    private (Stream Stream, ReadChunkData Data) OpenAhead(int chunk)
    {
      var heapBefore = GC.GetAllocatedBytesForCurrentThread();
      long? cpuStart = (long?) BaseSystemHelper.GetCurrentThreadCpuTimeNs(owner, executionOptions);

      try
      {
        return Open(chunk);
      }
      finally
      {
        var cpu = cpuStart is null
          ? (long?) null
          : (long?) BaseSystemHelper.GetCurrentThreadCpuTimeNs(owner, executionOptions);

        // Without a processor time reading, the time counts as zero; allocations are still
        // reported.
        ThreadWork?.Invoke(
          GC.GetAllocatedBytesForCurrentThread() - heapBefore,
          cpu is null || cpuStart is null ? 0 : cpu.Value - cpuStart.Value
        );
      }
    }

    public ChunkSource(
      GlobalState owner,
      ExecutionOptions executionOptions,
      ChunkedDiskCacheStreamConfig config,
      bool stream
    )
    {
      this.owner = owner;
      this.executionOptions = executionOptions;
      this.config = config;

      // Streaming needs OpenChunk; without it, every chunk is read whole through ReadChunk.
      this.stream = stream
                    && config.OpenChunk is not null;
    }

    public ExecutionStatistics CurrentChunkStatistics { get; private set; }

    /// <summary>
    /// The chunks opened over the whole read.
    /// </summary>
    public int ChunksRead { get; private set; }

    /// <summary>
    /// The bytes through all chunks over the whole read.
    /// </summary>
    public long BytesRead { get; private set; }

    /// <summary>
    /// The ticks spent reading over the whole read: opening chunks and reading their bytes.
    /// </summary>
    public long ReadTicks { get; private set; }

    public int Read(byte[] buffer, int offset, int count)
    {
      var start = Stopwatch.GetTimestamp();

      try
      {
        while (true)
        {
        if (current is null)
        {
          if (ended
              || !OpenNext())
          {
            return 0;
          }
        }

        var stream = current
                     ?? throw new DraritixSystemException(
                       owner,
                       executionOptions,
                       "itgencdm043",
                       "Missing chunk stream after opening the next chunk."
                     );

        var read = stream
          .Read(buffer, offset, count);

        // A chunk with no bytes left is closed and the next is opened, so empty chunks are passed
        // over. Zero is returned only at the end of the image.
        if (read > 0)
        {
          BytesRead += read;

          return read;
        }

        stream.Dispose();
        current = null;
      }
      }
      finally
      {
        // ReadTicks includes opening chunks on this thread and waiting for a chunk opened ahead.
        ReadTicks += Stopwatch.GetTimestamp() - start;
      }
    }

    private (Stream Stream, ReadChunkData Data) Open(int chunk)
    {
      var readChunkData = new ReadChunkData(owner, executionOptions, chunk);

      try
      {
        return stream
          ? (config.OpenChunk?.Invoke(readChunkData), readChunkData)
          : DrainedOrNull();

        (Stream Stream, ReadChunkData Data) DrainedOrNull()
        {
          var content = config.ReadChunk?.Invoke(readChunkData);

          // A missing or empty chunk marks the end of the image.
          return content is null || content.Length == 0
            ? (null, readChunkData)
            : ((Stream) new MemoryStream(content, 0, content.Length, false, false), readChunkData);
        }
      }
      catch (Exception ex)
      {
        ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-exact-chunk-read-number-toread", chunk);
        throw;
      }
    }

    private bool OpenNext()
    {
      var (stream, data) = prefetch is not null
        ? NextFromPrefetch()
        : Open(nextChunk);

      (Stream Stream, ReadChunkData Data) NextFromPrefetch()
      {
        var task = prefetch;

        prefetch = null;

        return task
          .GetAwaiter()
          .GetResult();
      }

      // The chunk number advances even when no stream came back; ended then stops any further
      // open.
      nextChunk++;

      // open the next chunk while the current one is read, so the wait for it overlaps
      if (stream is not null && this.stream)
      {
        // The chunk number is copied so the task opens this chunk whatever nextChunk holds when it
        // runs.
        var opening = nextChunk;

        prefetch = Task.Factory.StartNew(
          () => OpenAhead(opening),
          CancellationToken.None, TaskCreationOptions.LongRunning, TaskScheduler.Default
        );
      }

      if (stream is null)
      {
        ended = true;
        return false;
      }

      // A chunk without statistics leaves its rows counted on those of the previous chunk.
      if (data.ExecutionStatistics is not null)
      {
        CurrentChunkStatistics = data.ExecutionStatistics;
      }

      current = stream;
      ChunksRead++;
      return true;
    }

    public void Dispose()
    {
      current?.Dispose();
      current = null;
      ended = true;

      if (prefetch is not null)
      {
        try
        {
          // A chunk opened ahead is waited for and closed, so its stream is not left open. A
          // failure to open it no longer matters.
          prefetch.GetAwaiter().GetResult().Stream?.Dispose();
        }
        catch (Exception ex)
        {
          DraritixTrace.WriteLine(
            owner,
            executionOptions,
            $"Ignoring the failure to open a chunk of the incremental image ahead, since the read stopped: {ex.Message}",
            "itgencdm052",
            LoggingLevel.Debug
          );
        }

        prefetch = null;
      }
    }
  }

  /// <summary>
  /// Parts the bytes of a chunked image sequence into segments that each are a closed unit of bytes the decoders
  /// can parse in isolation: whole blocks of binary image, or whole rows of JSON.
  /// </summary>
  private abstract class Segmenter : IDisposable
  {
    public abstract Segment Next(CancellationToken cancellationToken);

    public abstract void Dispose();
  }

  /// <summary>
  /// Parts a binary image into its blocks, each preceded by its length. The blocks stand alone, so they can be
  /// decoded in any order and beside one another.
  /// </summary>
  private sealed class BinarySegmenter : Segmenter
  {
    private readonly GlobalState owner;
    private readonly ExecutionOptions executionOptions;
    private readonly ChunkSource source;
    private readonly byte[] word = new byte[4];

    private long sequence;
    /// <summary>
    /// True while the next word is a format version. That holds at the start, since the probe in
    /// Produce already consumed the first marker, and after each further marker.
    /// </summary>
    private bool headerRest;

    public BinarySegmenter(GlobalState owner, ExecutionOptions executionOptions, ChunkSource source)
    {
      this.owner = owner;
      this.executionOptions = executionOptions;
      this.source = source;

      headerRest = true;
    }

    public override Segment Next(CancellationToken cancellationToken)
    {
      while (true)
      {
        cancellationToken.ThrowIfCancellationRequested();

        if (headerRest)
        {
          // the format version follows the start of the image
          if (ReadFully(source, word, 4) != 4
              || word[0] != 1)
          {
            throw new DraritixSystemException(
              owner,
              executionOptions,
              "itgencdm057",
              $"The binary incremental image has an unknown format version {word[0]:N0}; version 1 is read."
            );
          }

          headerRest = false;
        }

        // Zero bytes at a word boundary is the regular end of the image; one to three bytes mean
        // it was cut off.
        var headerRead = ReadFully(source, word, 4);

        if (headerRead == 0)
        {
          return null;
        }

        if (headerRead != 4)
        {
          throw new DraritixSystemException(
            owner,
            executionOptions,
            "itgencdm058",
            "The binary incremental image ends inside the length of a block."
          );
        }

        var kind = BinaryPrimitives.ReadInt32LittleEndian(word);

        // Any other word is a block length. The marker again starts another image behind the first
        // one.
        if (kind != 1196247369)
        {
          break;
        }

        // a further start of a binary image: its format version follows
        headerRest = true;
      }

      var length = BinaryPrimitives.ReadInt32LittleEndian(word);

      // Each block is rented whole, so its length is bounded before renting: 1 to 67,108,864
      // bytes.
      if (length <= 0
          || length > 67108864)
      {
        throw new DraritixSystemException(
          owner,
          executionOptions,
          "itgencdm059",
          $"A block of the binary incremental image states a length of {length:N0} bytes, outside 1 to {67108864:N0}."
        );
      }

      var buffer = RentBuffer(length);

      if (ReadFully(source, buffer, length) != length)
      {
        // The buffer is returned here because no Segment owns it yet for Parse to return.
        ReturnBuffer(buffer);

        throw new DraritixSystemException(
          owner,
          executionOptions,
          "itgencdm060",
          "The binary incremental image ends inside a block."
        );
      }

      return new Segment(buffer, length, sequence++, source.CurrentChunkStatistics, true);
    }

    public override void Dispose()
    {
    }
  }

  /// <summary>
  /// Parts the image of JSON whole rows on row boundaries, aiming for the requested part size only - a part
  /// carrying a whole row always, because the row is the unit JSON can be decoded in.
  /// </summary>
  private sealed class JsonSegmenter : Segmenter
  {
    private static readonly byte[] IndentedRowStart = [(byte) '\n', (byte) ' ', (byte) ' ', (byte) '{'];

    private readonly GlobalState owner;
    private readonly ExecutionOptions executionOptions;
    private readonly ChunkSource source;
    private readonly int segmentBytes;

    private byte[] buffer;
    private int length;
    private bool started;
    private bool indented;
    private long sequence;

    // the walk of unindented images, carried over the reads of a part
    private int scanned;
    private int lastBoundary;
    private int depth;
    private bool inString;
    private bool escaped;

    public JsonSegmenter(
      GlobalState owner,
      ExecutionOptions executionOptions,
      ChunkSource source,
      int segmentBytes,
      byte[] prefix,
      int prefixLength
    )
    {
      this.owner = owner;
      this.executionOptions = executionOptions;
      this.source = source;
      this.segmentBytes = segmentBytes;

      buffer = RentBuffer(segmentBytes);
      // The up to four bytes the probe in Produce consumed belong to the image, so the first part
      // starts with them.
      Buffer.BlockCopy(prefix, 0, buffer, 0, prefixLength);
      length = prefixLength;
    }

    public override Segment Next(CancellationToken cancellationToken)
    {
      if (buffer is null)
      {
        return null;
      }

      while (true)
      {
        cancellationToken.ThrowIfCancellationRequested();

        var current = buffer;
        var ended = false;

        // The buffer is filled completely before a boundary is searched, so parts come close to
        // the buffer size. A read of zero means the image ended.
        while (length < current.Length)
        {
          var read = source.Read(current, length, current.Length - length);

          if (read == 0)
          {
            ended = true;
            break;
          }

          length += read;
        }

        if (!started)
        {
          started = true;
          // This is decided once, on the first fill: the pattern needs the opening bracket and the
          // start of the first row inside it.
          indented = IsIndented(current, length);
        }

        if (ended)
        {
          // the image ended: the rest is the last part
          buffer = null;

          // An image that ends exactly on a boundary leaves nothing over: the empty buffer goes
          // back and no more parts come.
          if (length == 0)
          {
            ReturnBuffer(current);

            return null;
          }

          return new Segment(current, length, sequence++, source.CurrentChunkStatistics, false);
        }

        var boundary = indented
          ? FindIndentedBoundary(current)
          : FindScannedBoundary(current);

        // The bytes from the boundary on start the next row and move to a fresh buffer. The part
        // keeps the current buffer, and Parse returns it.
        if (boundary > 0)
        {
          var carried = RentBuffer(segmentBytes);
          var remaining = length - boundary;

          Buffer.BlockCopy(current, boundary, carried, 0, remaining);

          buffer = carried;
          length = remaining;

          if (!indented)
          {
            // The walk is rebased onto the carried bytes. With 1,000 bytes walked and a row
            // closing at 800, 200 bytes are carried, so scanned becomes 200. Depth and string
            // state stay as they are, since those bytes were already walked.
            scanned -= boundary;
            lastBoundary = 0;
          }

          return new Segment(current, boundary, sequence++, source.CurrentChunkStatistics, false);
        }

        // The check comes before growing, so a row that has not closed within 67,108,864 bytes
        // fails instead of growing further.
        if (current.Length >= 67108864)
        {
          throw new DraritixSystemException(
            owner,
            executionOptions,
            "itgencdm044",
            $"A row of the incremental image is longer than {67108864:N0} bytes, the most the image reader reads at once."
          );
        }

        // no row ends in the buffer: grow it until one does
        var grown = RentBuffer((int) Math.Min(67108864, (long) current.Length * 2));

        // The copy keeps every offset, so scanned, lastBoundary and the walk state stay valid.
        // Growth doubles up to the cap: 40,000,000 bytes become 67,108,864, not 80,000,000.
        Buffer.BlockCopy(current, 0, grown, 0, length);
        ReturnBuffer(current);
        buffer = grown;
      }
    }

    private static bool IsIndented(byte[] bytes, int count)
    {
      var position = 0;

      // An optional UTF-8 byte-order mark may precede the opening bracket.
      if (count >= 3
          && bytes[0] == (byte) 239
          && bytes[1] == (byte) 187
          && bytes[2] == (byte) 191)
      {
        position = 3;
      }

      if (position >= count
          || bytes[position] != (byte) '[')
      {
        return false;
      }

      position++;

      if (position < count
          && bytes[position] == (byte) '\r')
      {
        position++;
      }

      // Indented means the first row starts on its own line after two spaces, as in "[\n  {" or
      // "[\r\n  {".
      return position + 3 < count
             && bytes[position] == '\n'
             && bytes[position + 1] == ' '
             && bytes[position + 2] == ' '
             && bytes[position + 3] == '{';
    }

    private int FindIndentedBoundary(byte[] current)
    {
      // The boundary is the newline before the last row start. That row, whose end may lie beyond
      // the buffer, moves on whole.
      var boundary = current
        .AsSpan(0, length)
        .LastIndexOf(IndentedRowStart);

      // a row carries bytes of its own, the start of the current row is no boundary
      return boundary <= 0
        ? -1
        : boundary;
    }

    /// <summary>
    /// Walks the buffer once, remembering the last position where a row closes, so the JSON may be decoded in
    /// parallel on the resulting bytes.
    /// </summary>
    private int FindScannedBoundary(byte[] current)
    {
      // The walk resumes where the previous call stopped, so each byte is walked once even when
      // the buffer grows several times for one row.
      var index = scanned;
      var end = length;
      var found = lastBoundary;

      for (; index < end; index++)
      {
        var value = current[index];

        // Brackets and braces inside strings, and an escaped quote, do not count.
        if (inString)
        {
          if (escaped)
          {
            escaped = false;
          }
          else if (value == '\\')
          {
            escaped = true;
          }
          else if (value == '"')
          {
            inString = false;
          }

          continue;
        }

        if (value == '"')
        {
          inString = true;
        }
        else if (value == '{'
                 || value == '[')
        {
          depth++;
        }
        else if (value == '}'
                 || value == ']')
        {
          depth--;

          // a row closed on the outer level: the table's element array closes only after all rows
          if (value == '}'
              && depth == 1)
          {
            found = index + 1;
          }
        }
      }

      scanned = index;
      lastBoundary = found;

      return found <= 0
        ? -1
        : found;
    }

    public override void Dispose()
    {
      ReturnBuffer(buffer);
      buffer = null;
    }
  }

  /// <summary>
  /// Parses the bytes of the parts in parallel, keeping the part order.
  /// </summary>
  private sealed class Pipeline
  {
    private readonly GlobalState owner;
    private readonly ExecutionOptions executionOptions;
    private readonly ChunkedDiskCacheStreamConfig config;
    private readonly string tableName;
    private readonly string partitionCode;

    private readonly NamedArrayPool namedArrayPool;
    private readonly int namedArrayCapacity;
    private readonly ISet<string> guidFieldNames;
    private readonly ISet<string> keepFieldNames;
    private readonly System.Action<NamedArray> correctRow;

    private readonly NamedArrayRowConverter rowConverter;
    private readonly string primaryKeyColumn;

    private readonly ExactOnlineIncrementalImageReadSettings settings;

    private readonly BlockingCollection<Task<Batch>> queue = new();
    private readonly ConcurrentBag<NamedArrayConverter> converters = [];
    private readonly ConcurrentBag<ExactOnlineIncrementalImageBinaryFormat.BlockDecoder> decoders = [];

    private readonly CancellationTokenSource cancellation;
    private readonly SemaphoreSlim slots;

    private readonly JsonSerializerOptions serializerOptions = new();

    private readonly TaskScheduler parseScheduler;

    private readonly long startedTimestamp = Stopwatch.GetTimestamp();

    private Task producer;
    private ExceptionDispatchInfo producerFailure;
    private bool stopped;

    private long rowsParsed;
    private long parseTicks;
    private long waitTicks;
    private long slotWaitTicks;

    private readonly SqlExecutionStep sqlExecutionStep;
    private long workerHeapBytes;
    private long workerCpuTimeNs;
    private long segments;
    private int chunksRead;
    private long bytesRead;
    private long chunkReadTicks;

    public Pipeline(
      GlobalState owner,
      ExecutionOptions executionOptions,
      ChunkedDiskCacheStreamConfig config,
      string tableName,
      string partitionCode,
      NamedArrayPool namedArrayPool,
      int namedArrayCapacity,
      ISet<string> guidFieldNames,
      ISet<string> keepFieldNames,
      System.Action<NamedArray> correctRow,
      NamedArrayRowConverter rowConverter,
      string primaryKeyColumn,
      ExactOnlineIncrementalImageReadSettings settings,
      SqlExecutionStep sqlExecutionStep
    )
    {
      this.owner = owner;
      this.sqlExecutionStep = sqlExecutionStep;
      this.executionOptions = executionOptions;

      this.config = config;
      this.tableName = tableName;
      this.partitionCode = partitionCode;

      this.namedArrayPool = namedArrayPool;
      this.namedArrayCapacity = namedArrayCapacity;
      this.guidFieldNames = guidFieldNames;
      this.keepFieldNames = keepFieldNames;
      this.correctRow = correctRow;

      this.rowConverter = rowConverter;
      this.primaryKeyColumn = primaryKeyColumn;

      this.settings = settings;

      // The source is linked, so both Stop and the caller's token cancel the producer and the
      // parse tasks.
      cancellation = CancellationTokenSource
        .CreateLinkedTokenSource(executionOptions.CancellationToken);

      slots = new SemaphoreSlim(settings.SegmentsInFlight, settings.SegmentsInFlight);

      // the parallelism of the parsing is bounded by the concurrent side of a scheduler pair
      parseScheduler = new ConcurrentExclusiveSchedulerPair(TaskScheduler.Default, settings.Parallelism)
        .ConcurrentScheduler;
    }

    public void Start()
    {
      DraritixTrace.WriteLine(
        owner,
        executionOptions,
        $"Reading the incremental image of '{tableName}' on partition '{partitionCode}' with {settings.Parallelism:N0} threads and at most {settings.SegmentsInFlight:N0} parts of {settings.SegmentBytes:N0} bytes ahead.",
        "itgencdm045",
        LoggingLevel.Debug,
        tableName: tableName,
        partitionCode: partitionCode,
        rows: settings.Parallelism
      );

      // ActiveTasks counts the producer and every running parse task, over all reads in the
      // process.
      Interlocked.Increment(ref activeTasks);

      producer = Task.Factory.StartNew(Produce, CancellationToken.None,
        TaskCreationOptions.LongRunning, TaskScheduler.Default);
    }

    /// <summary>
    /// The allocated bytes and processor time of the current thread at the start of its work.
    /// </summary>
    private (long Heap, long? Cpu) ThreadWorkStart()
    {
      var heapBefore = GC.GetAllocatedBytesForCurrentThread();
      long? cpuStart = (long?) BaseSystemHelper.GetCurrentThreadCpuTimeNs(owner, executionOptions);
      return (heapBefore, cpuStart);
    }

    /// <summary>
    /// Adds the work of the current thread since the start.
    /// </summary>
    private void ThreadWorkEnd((long Heap, long? Cpu) start)
    {
      var heap = GC.GetAllocatedBytesForCurrentThread() - start.Heap;

      var cpu = start.Cpu is null
        ? 0
        : ((long?) BaseSystemHelper.GetCurrentThreadCpuTimeNs(owner, executionOptions) ?? start.Cpu.Value) - start.Cpu.Value;

      AddThreadWork(heap, cpu);
    }

    private void AddThreadWork(long heapBytes, long cpuTimeNs)
    {
      Interlocked.Add(ref workerHeapBytes, heapBytes);
      Interlocked.Add(ref workerCpuTimeNs, cpuTimeNs);
    }

    private void Produce()
    {
      var token = cancellation.Token;
      var threadStart = ThreadWorkStart();
      var source = new ChunkSource(owner, executionOptions, config, settings.StreamChunks)
      {
        ThreadWork = AddThreadWork
      };

      Segmenter segmenter = null;

      try
      {
        // The first four bytes decide the format: the binary marker, or else JSON, which receives
        // these bytes. An image of fewer than four bytes is read as JSON.
        var probe = new byte[4];
        var first = ReadFully(source, probe, probe.Length);

        segmenter = first == 4
                    && BinaryPrimitives.ReadInt32LittleEndian(probe)
                    == 1196247369
          ? new BinarySegmenter(owner, executionOptions, source)
          : new JsonSegmenter(owner, executionOptions, source, settings.SegmentBytes, probe, first);

        while (true)
        {
          var wait = Stopwatch.GetTimestamp();
          // A slot is held from before a part is cut until the statement has taken all its rows,
          // in Consumed. So at most SegmentsInFlight parts are being cut, parsed or queued at
          // once. Every path that yields no part releases its slot itself.
          slots.Wait(token);
          // slotWaitTicks is written only by the producer thread, so it is not interlocked.
          slotWaitTicks += Stopwatch.GetTimestamp() - wait;

          Segment segment;

          try
          {
            segment = segmenter.Next(token);
          }
          catch
          {
            slots.Release();
            throw;
          }

          if (segment is null)
          {
            slots.Release();
            break;
          }

          segments++;

          // Tasks are queued in part order and taken in that order, so rows keep the image order
          // however the parse tasks finish.
          var task = Task.Factory.StartNew(() => Parse(segment), CancellationToken.None, TaskCreationOptions.None,
            parseScheduler);

          queue.Add(task);
        }
      }
      catch (Exception ex)
      {
        // OperationCanceledException too: the consumer rethrows it once the queue is completed
        producerFailure = ExceptionDispatchInfo.Capture(ex);
      }
      finally
      {
        // The statistics are copied before the source is disposed; Stop reads them after waiting
        // for this thread.
        chunksRead = source.ChunksRead;
        bytesRead = source.BytesRead;
        chunkReadTicks = source.ReadTicks;

        segmenter?.Dispose();
        source.Dispose();
        // The queue is completed only after producerFailure is set, so a consumer that finds the
        // queue completed always sees the failure. Without completing it, TryTakeNextBatch would
        // wait forever.
        queue.CompleteAdding();

        ThreadWorkEnd(threadStart);
        Interlocked.Decrement(ref activeTasks);
      }
    }

    private Batch Parse(Segment segment)
    {
      Interlocked.Increment(ref activeTasks);

      var start = Stopwatch.GetTimestamp();
      var threadStart = ThreadWorkStart();
      NamedArrayConverter converter = null;
      ExactOnlineIncrementalImageBinaryFormat.BlockDecoder decoder = null;

      try
      {
        // Parts still queued when the read stopped skip their work, and their buffers are still
        // returned in finally.
        cancellation.Token.ThrowIfCancellationRequested();

        List<NamedArray> rows;
        var convertRows = rowConverter is not null && primaryKeyColumn is not null;

        if (segment.IsBinary)
        {
          var directDecode = convertRows && settings.DirectDecode && correctRow is null;

          // Decoders and converters are taken from bags, so each is used by one task at a time. A
          // decoder is built with the row converter only for direct decoding. The settings are the
          // same for every part of a read, so a pooled decoder always fits.
          if (!decoders.TryTake(out decoder))
          {
            decoder = new ExactOnlineIncrementalImageBinaryFormat.BlockDecoder(owner, executionOptions, namedArrayPool,
              namedArrayCapacity, keepFieldNames,
              directDecode ? rowConverter : null, directDecode ? primaryKeyColumn : null);
          }

          rows = directDecode
            ? decoder.DecodeConverted(segment.Buffer, segment.Length)
            : decoder.Decode(segment.Buffer, segment.Length);

          // Rows decoded directly are already converted.
          convertRows = convertRows && !directDecode;

          if (correctRow is not null)
          {
            for (var i = 0; i < rows.Count; i++)
            {
              correctRow(rows[i]);
            }
          }
        }
        else
        {
          if (!converters.TryTake(out converter))
          {
            converter = new NamedArrayConverter(owner, executionOptions, namedArrayPool, namedArrayCapacity,
              guidFieldNames, keepFieldNames);
          }

          rows = ParseJson(segment, converter);
        }

        if (convertRows
            && rowConverter is not null
            && primaryKeyColumn is not null)
        {
          ConvertRows(rows, rowConverter, primaryKeyColumn);
        }

        Interlocked.Add(ref rowsParsed, rows.Count);

        return new Batch(rows, segment.ChunkStatistics);
      }
      finally
      {
        // the rows keep the tags the converter reads: only the buffer of the segment is free to be reused
        ReturnBuffer(segment.Buffer);

        if (converter is not null)
        {
          converters.Add(converter);
        }

        if (decoder is not null)
        {
          decoders.Add(decoder);
        }

        ThreadWorkEnd(threadStart);
        Interlocked.Add(ref parseTicks, Stopwatch.GetTimestamp() - start);
        Interlocked.Decrement(ref activeTasks);
      }
    }

    /// <summary>
    /// Replaces each row by a carrier of its converted form, keeping only the value of the primary key column.
    /// </summary>
    private void ConvertRows(List<NamedArray> rows, NamedArrayRowConverter rowConverter, string primaryKeyColumn)
    {
      var count = rows.Count;

      for (var i = 0; i < count; i++)
      {
        var row = rows[i];
        var converted = rowConverter.Convert(owner, executionOptions, row);

        // The key is read before the row goes back to the pool and before the carrier is cleared;
        // for a ConvertedNamedArray row, the carrier is the row itself.
        row.TryGetValue(primaryKeyColumn, out var key);

        var carrier = row as ConvertedNamedArray;

        if (carrier is null)
        {
          // a pooled copy, not alone: sharing the reference would free it twice when the statement frees its rows
          if (namedArrayPool is not null)
          {
            carrier = namedArrayPool
              .Get(owner, executionOptions) as ConvertedNamedArray;

            namedArrayPool.Return(owner, executionOptions, row);
          }

          // When there is no pool, or the pool hands out something other than a
          // ConvertedNamedArray, a new carrier is made.
          carrier ??= new ConvertedNamedArray();
        }

        carrier.Clear();
        carrier[primaryKeyColumn] = key;
        carrier.ConvertedRow = converted;

        rows[i] = carrier;
      }
    }

    /// <summary>
    /// Reads the rows of a part, skipping the separators and array brackets between them.
    /// </summary>
    private List<NamedArray> ParseJson(Segment segment, NamedArrayConverter converter)
    {
      var bytes = segment.Buffer.AsSpan(0, segment.Length);
      // This assumes about one row per kilobyte: a part of 1,048,576 bytes starts with room for
      // 1,040 rows.
      var rows = new List<NamedArray>(segment.Length / 1024 + 16);
      var position = 0;

      while (position < bytes.Length)
      {
        var separator = bytes[position];

        if (separator == (byte) ' '
            || separator == (byte) '\r'
            || separator == (byte) '\n'
            || separator == (byte) '\t'
            || separator == (byte) ','
            || separator == (byte) '['
            || separator == (byte) ']')
        {
          position++;
        }
        else if (separator == 239
                 && segment.Sequence == 0
                 && position == 0
                 && bytes.Length >= 3
                 && bytes[1] == 187
                 && bytes[2] == 191)
        {
          // the byte-order mark sits on the first part only
          position += 3;
        }
        else
        {
          break;
        }
      }

      while (position < bytes.Length)
      {
        var between = bytes[position];

        if (between == (byte) ' '
            || between == (byte) '\r'
            || between == (byte) '\n'
            || between == (byte) '\t'
            || between == (byte) ','
            || between == (byte) '['
            || between == (byte) ']')
        {
          position++;
          continue;
        }

        if (bytes[position] != (byte) '{')
        {
          throw FormatFailure(
            "itgencdm046",
            $"Expected a row of the incremental image at byte {position:N0} of part {segment.Sequence:N0}, but found character {bytes[position]:N0}.",
            segment
          );
        }

        // isFinalBlock is true because a part never splits a row.
        var reader = new Utf8JsonReader(bytes.Slice(position), true, default);

        NamedArray row;

        try
        {
          reader.Read();

          row = converter.Read(ref reader, typeof(NamedArray), serializerOptions);
        }
        catch (JsonException ex)
        {
          throw FormatFailure(
            "itgencdm047",
            $"The row at byte {position:N0} of part {segment.Sequence:N0} of the incremental image can not be read: {ex.Message}",
            segment,
            ex
          );
        }

        // the reader reads only the first row behind its place: it stops on the closing of it
        if (reader.TokenType != JsonTokenType.EndObject
            || reader.CurrentDepth != 0)
        {
          throw FormatFailure(
            "itgencdm048",
            $"The row at byte {position:N0} of part {segment.Sequence:N0} of the incremental image is incomplete.",
            segment
          );
        }

        // BytesConsumed is a long. A part is at most 67,108,864 bytes, so the value fits an int,
        // and checked turns any overflow into an exception.
        position += checked((int) reader.BytesConsumed);

        // This runs on the parse threads, so the correction delegate runs concurrently for
        // different parts.
        correctRow?.Invoke(row);

        rows.Add(row);
      }

      return rows;
    }

    private Exception FormatFailure(string messageCode, string message, Segment segment,
      Exception innerException = null)
    {
      var exception = new DraritixSystemException(
        owner,
        executionOptions,
        messageCode,
        message,
        innerException: innerException,
        partitionCode: partitionCode,
        tableName: tableName
      );

      exception.Data.AddOrReplaceUntyped(owner, executionOptions, "draritix-exactonline-read-image-part", segment.Sequence);
      exception.Data.AddOrReplaceUntyped(
        owner,
        executionOptions,
        "draritix-exactonline-read-image-part-length",
        segment.Length
      );

      return exception;
    }

    /// <summary>
    /// The parsed rows of the next part of the image, in the order of the parts. The statistics of the chunks the
    /// part was read from are handed along with the part the moment it finishes, so the rows the previous part
    /// handed over are counted before the chunks of the next one are entered.
    /// </summary>
    public bool TryTakeNextBatch(
      [NotNullWhen(true)]
      out Batch batch
    )
    {
      var start = Stopwatch.GetTimestamp();

      try
      {
        // The wait for a part is cancelled only by the caller's token, not by the source Stop
        // cancels. Once the producer has completed the queue, any failure it captured is rethrown
        // here, cancellation included, so a failed read never looks like a short one.
        if (!queue.TryTake(out var task, -1, executionOptions.CancellationToken))
        {
          producerFailure?.Throw();

          batch = null;
          return false;
        }

        // A part that failed to parse throws here, in its place in the order, after the rows of
        // all earlier parts were handed over.
        batch = task
          .GetAwaiter()
          .GetResult();

        return true;
      }
      finally
      {
        waitTicks += Stopwatch.GetTimestamp() - start;
      }
    }

    public void Consumed()
    {
      slots.Release();
    }

    public void Stop()
    {
      if (stopped)
      {
        return;
      }

      stopped = true;

      // Cancelling comes first because the producer may be blocked on a slot the statement will no
      // longer release. Parse tasks still queued then skip their work.
      cancellation.Cancel();

      try
      {
        // The producer is waited for before the statistics below are read, since it copies them
        // from the chunk source only in its finally.
        producer?.Wait();
      }
      catch (Exception ex)
      {
        DraritixTrace.WriteLine(
          owner,
          executionOptions,
          $"Ignoring the failure of the thread reading the incremental image after it was stopped: {ex.Message}",
          "itgencdm049",
          LoggingLevel.Debug,
          tableName: tableName,
          partitionCode: partitionCode
        );
      }

      // Every queued part is waited for, so its buffer is back in the pool and its task has ended
      // before the semaphore and the queue are disposed.
      while (queue.TryTake(out var task))
      {
        try
        {
          task.Wait();
        }
        catch (Exception ex)
        {
          DraritixTrace.WriteLine(
            owner,
            executionOptions,
            $"Ignoring the failure of a part of the incremental image read after the read was stopped: {ex.Message}",
            "itgencdm050",
            LoggingLevel.Debug,
            tableName: tableName,
            partitionCode: partitionCode
          );
        }
      }

      var ticksPerMillisecond = Stopwatch.Frequency / 1000d;
      var heapBytes = Interlocked.Read(ref workerHeapBytes);
      var cpuNs = Interlocked.Read(ref workerCpuTimeNs);

      sqlExecutionStep
        ?.AddThreadMeasurementsOfWorker(owner, executionOptions, heapBytes, cpuNs);

      DraritixTrace.WriteLine(
        owner,
        executionOptions,
        $"Read {Interlocked.Read(ref rowsParsed):N0} rows of the incremental image of '{tableName}' on partition '{partitionCode}' from {chunksRead:N0} chunks of {bytesRead:N0} bytes in {segments:N0} parts in {(Stopwatch.GetTimestamp() - startedTimestamp) / ticksPerMillisecond:N0} ms: chunks read in {chunkReadTicks / ticksPerMillisecond:N0} ms, parsed in {Interlocked.Read(ref parseTicks) / ticksPerMillisecond:N0} ms on {settings.Parallelism:N0} threads, reading waited {slotWaitTicks / ticksPerMillisecond:N0} ms for the statement and the statement {waitTicks / ticksPerMillisecond:N0} ms for rows.; the threads of the read spent {cpuNs / 1_000_000.0:N0} ms of processor time and allocated {heapBytes:N0} bytes, reported to the step",
        "itgencdm051",
        LoggingLevel.Debug,
        tableName: tableName,
        partitionCode: partitionCode,
        rows: Interlocked.Read(ref rowsParsed),
        durationMs: (Stopwatch.GetTimestamp() - startedTimestamp) / ticksPerMillisecond,
        parameter1: chunksRead,
        parameter2: bytesRead,
        parameter3: segments,
        parameter4: chunkReadTicks / ticksPerMillisecond,
        parameter5: Interlocked.Read(ref parseTicks) / ticksPerMillisecond,
        parameter6: slotWaitTicks / ticksPerMillisecond,
        parameter7: waitTicks / ticksPerMillisecond,
        parameter8: cpuNs / 1_000_000.0,
        parameter9: heapBytes
      );

      // These are disposed last, after the producer and every parse task have finished with them.
      cancellation.Dispose();
      slots.Dispose();
      queue.Dispose();
    }
  }
}
