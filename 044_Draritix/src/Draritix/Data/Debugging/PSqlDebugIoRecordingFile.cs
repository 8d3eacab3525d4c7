using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

using Draritix.Basics;
using Draritix.Sql.V1.Debugging;

namespace Draritix.Data.Debugging
{
    /// <summary>
    /// A file in which the debugger of PSQL records the answers of the platforms to the requests
    /// of a run, or from which it plays them back to a later run.
    /// </summary>
    /// <remarks>
    /// A recording holds one JSON document per line: a header line with the version of the format,
    /// followed by one line per answer, tied to its request. Each request carries its position
    /// among the requests with the same key, so that a play back hands out the answer recorded at
    /// that position.
    /// </remarks>
    public sealed class PSqlDebugIoRecordingFile : IDisposable
    {
        /// <summary>
        /// The version of the format of the recording; a player rejects recordings of some other
        /// version with an error.
        /// </summary>
        public const int Version = 1;

        /// <summary>
        /// The notice on the content of the recording, written in the header line.
        /// </summary>
        public const string Holds =
            "Answers of the platforms to one run, customer content included, credentials left out; keep it as you keep the data itself.";

        private readonly object           sync = new object();
        private readonly StreamWriter     writer;
        private          bool             closed;

        private readonly Dictionary<string, List<PSqlDebugIoAnswer>> answers
            = new Dictionary<string, List<PSqlDebugIoAnswer>>(StringComparer.Ordinal);

        private readonly Dictionary<string, int> positions
            = new Dictionary<string, int>(StringComparer.Ordinal);

        private PSqlDebugIoRecordingFile(string path, PSqlDebugIoRecordingMode mode, StreamWriter writer)
        {
            Path   = path;
            Mode   = mode;
            this.writer = writer;
        }

        /// <summary>
        /// The file recorded into, or played back from.
        /// </summary>
        public string Path { get; }

        /// <summary>
        /// Whether the file is recorded into or played back from.
        /// </summary>
        public PSqlDebugIoRecordingMode Mode { get; }

        /// <summary>
        /// The number of answers written into the recording, or handed back from it.
        /// </summary>
        public int Count { get; private set; }

        /// <summary>
        /// Creates or truncates the file to be recorded into and writes the header line with the
        /// generator and the version of the format.
        /// </summary>
        public static PSqlDebugIoRecordingFile Create(string path, string productName)
        {
            // UTF-8 without a byte order mark and "\n" endings keep the file one JSON document per
            // line; AutoFlush leaves every answer on disk when it is written.
            StreamWriter writer = new StreamWriter(path, false, new UTF8Encoding(false))
                                  { AutoFlush = true, NewLine = "\n" };

            PSqlDebugIoRecordingFile recording = new PSqlDebugIoRecordingFile(path, PSqlDebugIoRecordingMode.Record, writer);

            // The header is written first, because a player accepts a file only when its first
            // line is of kind "recording".
            writer.WriteLine(PSqlDebugJson.Serialize(new RecordingLine { kind = "recording", version = Version, holds = Holds, generator = productName, generated = DateTime.UtcNow }));

            return recording;
        }

        /// <summary>
        /// Opens a recording to be played back, reading every answer of it by the key and the
        /// position of its request.
        /// </summary>
        public static PSqlDebugIoRecordingFile Open(GlobalState owner, ExecutionOptions executionOptions, string path)
        {
            if (!File.Exists(path))
            {
                throw new ValidationException(owner, executionOptions, "itgendbg015",
                    $"The recording '{path}' to play back does not exist.");
            }

            PSqlDebugIoRecordingFile recording = new PSqlDebugIoRecordingFile(path, PSqlDebugIoRecordingMode.PlayBack, null);

            int      line   = 0;
            Exception failed = null;
            long?    bytes  = null;

            try
            {
                foreach (string row in File.ReadLines(path, Encoding.UTF8))
                {
                    line++;

                    // Empty lines are skipped but still counted, so line numbers in errors match
                    // the file.
                    if (row.Length == 0)
                    {
                        continue;
                    }

                    RecordingLine read;

                    try
                    {
                        read = PSqlDebugJson.Deserialize<RecordingLine>(row);
                    }
                    catch (Exception exception)
                    {
                        throw new ValidationException(owner, executionOptions, "itgendbg015",
                            $"Line {line} of the recording '{path}' is no JSON: {exception.Message}");
                    }

                    // The header is checked by counted line number, so an empty first line makes
                    // the next line be read as an answer and the header check never runs.
                    if (line == 1)
                    {
                        if (read.kind != "recording")
                        {
                            throw new ValidationException(owner, executionOptions, "itgendbg015",
                                $"The file '{path}' is no recording of I/O of the PSQL debugger: its first line is not of kind 'recording'.");
                        }

                        if (read.version != Version)
                        {
                            throw new ValidationException(owner, executionOptions, "itgendbg015",
                                $"The recording '{path}' has version {read.version}, which this release cannot play back; it plays back version {Version}.");
                        }

                        continue;
                    }

                    // Lines of other kinds and answers without a usable request are passed over
                    // silently.
                    if (read.kind != "answer" || read.request == null || read.request.Position < 1)
                    {
                        continue;
                    }

                    List<PSqlDebugIoAnswer> chain;

                    if (!recording.answers.TryGetValue(read.request.Key, out chain))
                    {
                        chain = new List<PSqlDebugIoAnswer>();
                        recording.answers.Add(read.request.Key, chain);
                    }

                    // Positions may arrive out of order or with gaps; the list is padded with
                    // nulls, and Read treats a null slot as missing.
                    while (chain.Count < read.request.Position)
                    {
                        chain.Add(null);
                    }

                    // An answer recorded twice at the same position replaces the earlier one.
                    chain[read.request.Position - 1] = read.answer;
                }

                bytes = new FileInfo(path).Length;
            }
            catch (Exception exception)
            {
                failed = exception;
                throw;
            }
            finally
            {
                // The read is registered whether it succeeded or failed; the size is set only
                // after every line was read.
                ManagedFilesUtility.RegisterFileAction(owner, executionOptions,
                    ManagedFileStoreAction.Read,
                    ManagedFileTypes.Other,
                    "itgendbg220",
                    path, bytes, null, false, failed);
            }

            // A file with no lines at all is rejected; a file with only a header plays back
            // nothing.
            if (line == 0)
            {
                throw new ValidationException(owner, executionOptions, "itgendbg015",
                    $"The recording '{path}' is empty.");
            }

            return recording;
        }

        /// <summary>
        /// Opens the recording of the plan of a debugger's session: creates or opens its file as the
        /// mode of the plan says.
        /// </summary>
        public static PSqlDebugIoRecordingFile FromPlan(GlobalState owner, ExecutionOptions executionOptions, PSqlDebugPlan.PlanRecording recording, string productName)
        {
            if (string.IsNullOrWhiteSpace(recording.File))
            {
                throw new ValidationException(owner, executionOptions, "itgendbg012",
                    "The recording of the debug plan names no file ($.recording.file).");
            }

            if (string.Equals(recording.Mode, "record", StringComparison.OrdinalIgnoreCase))
            {
                return Create(recording.File, productName);
            }

            if (string.Equals(recording.Mode, "playBack", StringComparison.OrdinalIgnoreCase))
            {
                return Open(owner, executionOptions, recording.File);
            }

            throw new ValidationException(owner, executionOptions, "itgendbg012",
                $"The recording of the debug plan has the mode '{recording.Mode}' ($.recording.mode); it is 'record' or 'playBack'.");
        }

        /// <summary>
        /// Gives the request its position within all requests of the same key so far; under a
        /// lock, so that requests from several threads are counted one by one.
        /// </summary>
        public void Position(PSqlDebugIoRequest request)
        {
            lock (sync)
            {
                int position;

                positions.TryGetValue(request.Key, out position);
                // Positions start at 1 for each key: the third request with key K gets position 3.
                positions[request.Key] = ++position;

                request.Position = position;
            }
        }

        /// <summary>
        /// Writes the answer to the request into the recording under a lock, so that answers from
        /// several threads are written one by one and whole. Nothing is written after the close.
        /// </summary>
        public void Write(PSqlDebugIoRequest request, PSqlDebugIoAnswer answer)
        {
            // The line is serialized outside the lock so that only the write waits for other
            // threads.
            string line = PSqlDebugJson.Serialize(new RecordingLine
            {
                kind    = "answer",
                request = request,
                answer  = answer
            });

            lock (sync)
            {
                // After the close an answer is dropped without an error and is not counted.
                if (writer != null && !closed)
                {
                    writer.WriteLine(line);
                    Count++;
                }
            }
        }

        /// <summary>
        /// The recorded answer to the request at its position. Having none of it is an error.
        /// </summary>
        public PSqlDebugIoAnswer Read(GlobalState owner, ExecutionOptions executionOptions, PSqlDebugIoRequest request)
        {
            lock (sync)
            {
                List<PSqlDebugIoAnswer> chain;

                // A position of 0 or below fails the lookup by the index check, and the error
                // below is thrown.
                if (answers.TryGetValue(request.Key, out chain)
                    && request.Position <= chain.Count
                    && chain[request.Position - 1] is PSqlDebugIoAnswer answer)
                {
                    Count++;

                    return answer;
                }

                int held = chain?.Count ?? 0;

                throw new ValidationException(owner, executionOptions, "itgendbg013",
                    FormattableString.Invariant(
                        $"The recording '{Path}' lacks request {request.Position} of '{request.Key}' of the driver {request.Provider}; it holds {held} of that request. Nothing was sent: a play back asks the platform nothing."));
            }
        }

        /// <summary>
        /// Closes the recording; after the close, writing into the file is withheld, yet reading
        /// answers back stays possible.
        /// </summary>
        public void Dispose()
        {
            lock (sync)
            {
                // Only the writer is disposed; the answers read for play back stay in memory and
                // Read keeps working.
                closed = true;

                writer?.Dispose();
            }
        }

        /// <summary>
        /// One line of the recording: the header, or one answer tied to its request.
        /// </summary>
        private sealed class RecordingLine
        {
            public string                  kind    { get; set; } = string.Empty;
            public int?                    version { get; set; }
            public string                  holds   { get; set; }
            public string                  generator { get; set; }
            public DateTime?               generated { get; set; }

            public PSqlDebugIoRequest      request { get; set; }
            public PSqlDebugIoAnswer       answer  { get; set; }
        }
    }
}
