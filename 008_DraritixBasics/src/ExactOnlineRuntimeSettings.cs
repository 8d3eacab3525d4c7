namespace Draritix.Basics
{
  /// <summary>
  /// Settings of the driver of Exact Online.
  /// </summary>
  [JsonDocumentation (
  "Settings of the driver of Exact Online.",
  Title          = "Exact Online Runtime Settings",
  AvailableSince = "27.1")]
  public class ExactOnlineRuntimeSettings
  {
    /// <summary>
    /// How the image of an incremental table is read.
    /// </summary>
    [JsonDocumentation (
    "How the image of an incremental table is read.",
    AvailableSince = "27.1")]
    public ExactOnlineIncrementalReadRuntimeSettings IncrementalRead { get; set; } =
      new ExactOnlineIncrementalReadRuntimeSettings ();

    /// <summary>
    /// How the image of an incremental table is written.
    /// </summary>
    [JsonDocumentation (
    "How the image of an incremental table is written.",
    AvailableSince = "27.1")]
    public ExactOnlineIncrementalWriteRuntimeSettings IncrementalWrite { get; set; } =
      new ExactOnlineIncrementalWriteRuntimeSettings ();
  }

  /// <summary>
  /// How the image of an incremental table of Exact Online is read.
  /// </summary>
  [JsonDocumentation (
  "How the image of an incremental table of Exact Online is read.",
  Title          = "Exact Online Incremental Read Runtime Settings",
  AvailableSince = "27.1")]
  public class ExactOnlineIncrementalReadRuntimeSettings
  {
    /// <summary>
    /// The number of threads which parse the image; 0 reads a JSON image on the thread of the
    /// statement.
    ///
    /// When absent: the logical processors less two, at least 1 and at most 4.
    /// </summary>
    [JsonDocumentation (
    "The number of threads which parse the image; 0 reads a JSON image on the thread of the " +
    "statement. When absent: the logical processors less two, at least 1 and at most 4.",
    Example        = "2",
    AvailableSince = "27.1")]
    public int? Parallelism { get; set; }

    /// <summary>
    /// The number of parts of the image which are read but not yet handed to the statement, which
    /// bounds the memory of a parallel read.
    ///
    /// When absent: the threads plus one, at most 4.
    /// </summary>
    [JsonDocumentation (
    "The number of parts of the image which are read but not yet handed to the statement, which " +
    "bounds the memory of a parallel read. When absent: the threads plus one, at most 4.",
    Example        = "4",
    AvailableSince = "27.1")]
    public int? SegmentsInFlight { get; set; }

    /// <summary>
    /// Whether the decompressed body of a chunk is streamed from the decrypted bytes and not held
    /// as a whole.
    /// </summary>
    [JsonDocumentation (
    "Whether the decompressed body of a chunk is streamed from the decrypted bytes and not held " +
    "as a whole.",
    Example        = "true",
    Default        = true,
    AvailableSince = "27.1")]
    public bool StreamEnabled { get; set; } = true;

    /// <summary>
    /// Whether the columns which a statement does not use are skipped when the image is only read
    /// and not saved again.
    /// </summary>
    [JsonDocumentation (
    "Whether the columns which a statement does not use are skipped when the image is only read " +
    "and not saved again.",
    Example        = "true",
    Default        = true,
    AvailableSince = "27.1")]
    public bool SkipUnusedColumnsEnabled { get; set; } = true;

    /// <summary>
    /// Whether the rows of the answer of a statement are made on the threads which parse the image,
    /// rather than on the thread of the statement, when the image is only read and not saved again.
    /// </summary>
    [JsonDocumentation (
    "Whether the rows of the answer of a statement are made on the threads which parse the image, " +
    "rather than on the thread of the statement, when the image is only read and not saved again.",
    Example        = "true",
    Default        = true,
    AvailableSince = "27.1")]
    public bool ConvertOnParseThreadsEnabled { get; set; } = true;

    /// <summary>
    /// Whether the values of an image in the binary format are decoded straight into the rows of the
    /// answer of the statement, without a named array per row in between, when the rows of the
    /// answer are made on the threads which parse.
    /// </summary>
    [JsonDocumentation (
    "Whether the values of an image in the binary format are decoded straight into the rows of " +
    "the answer of the statement, without a named array per row in between, when the rows of the " +
    "answer are made on the threads which parse.",
    Example        = "true",
    Default        = true,
    AvailableSince = "27.1")]
    public bool DirectDecodeEnabled { get; set; } = true;

    /// <summary>
    /// Whether the values of the rows of the answer made on the threads which parse the image are
    /// shared between rows, as the engine shares the values of every row it makes.
    ///
    /// False, the default, keeps every value but a decimal as it was read: measured on a million
    /// rows of fifty columns as a third less wall time and 37 per cent less processor time for
    /// about 3 per cent more memory kept by the answer; a table whose rows repeat many values
    /// keeps more.
    /// </summary>
    [JsonDocumentation (
    "Whether the values of the rows of the answer made on the threads which parse the image are " +
    "shared between rows, as the engine shares the values of every row it makes. " +
    "False, the default, keeps every value but a decimal as it was read: measured on a million " +
    "rows of fifty columns as a third less wall time and 37 per cent less processor time for " +
    "about 3 per cent more memory kept by the answer; a table whose rows repeat many values " +
    "keeps more.",
    Example        = "false",
    Default        = false,
    AvailableSince = "27.1")]
    public bool ShareValuesEnabled { get; set; } = false;

    /// <summary>
    /// Whether a decimal of the rows of the answer made on the threads which parse the image is
    /// shared between rows through the locked table of the engine, also when the other values are
    /// not.
    ///
    /// True, the default, answers a decimal as the engine does (the first occurrence of a small
    /// whole value with its own scale, later ones without trailing zeroes); false keeps every
    /// decimal as it was read, without the lock.
    /// </summary>
    [JsonDocumentation (
    "Whether a decimal of the rows of the answer made on the threads which parse the image is " +
    "shared between rows through the locked table of the engine, also when the other values are " +
    "not. True, the default, answers a decimal as the engine does (the first occurrence of a " +
    "small whole value with its own scale, later ones without trailing zeroes); false keeps " +
    "every decimal as it was read, without the lock.",
    Example        = "true",
    Default        = true,
    AvailableSince = "27.1")]
    public bool ShareDecimalsEnabled { get; set; } = true;
  }
}
