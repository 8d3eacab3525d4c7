/*
 * Holds a chunk size and a context string with delegates supplied by the caller to read a chunk as
 * bytes, open it as a stream, or write it. The two data classes pass the chunk number, and for
 * writes its bytes, to those delegates.
 */
namespace Draritix.Data.Providers.ExactOnline;

public class ChunkedDiskCacheStreamConfig {
    public int ChunkSize { get; set; }
    public string Context { get; set; }
    public Func<ReadChunkData, byte[]> ReadChunk { get; set; }
    public Func<ReadChunkData, Stream> OpenChunk { get; set; }
    public Action<WriteChunkData> WriteChunk { get; set; }
}

public class ReadChunkData {
    public ReadChunkData(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions, int chunk) {
        Chunk = chunk;
    }

    public int Chunk { get; }

    /// <summary>
    /// The constructor does not set this, so it stays null until a caller assigns it.
    /// </summary>
    public ExecutionStatistics ExecutionStatistics { get; set; }
}

public class WriteChunkData {
    public WriteChunkData(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions, int chunk, byte[] data) {
        Chunk = chunk;
        Data  = data;
    }

    public int Chunk { get; }
    public byte[] Data { get; }
}
