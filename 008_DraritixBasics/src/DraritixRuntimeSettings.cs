using System.Text.Json.Serialization;

using Newtonsoft.Json;

namespace Draritix.Basics
{
  /// <summary>
  /// Settings of the runtime of Draritix products which are almost never changed,
  /// comparable with the kernel parameters of an operating system. A setting is changed on the
  /// advice of Draritix or for a measurement, and a restart of the process applies it. Read on .NET 10 only.
  /// </summary>
  [JsonDocumentation(
    "Settings of the runtime of Draritix products which are almost never changed, comparable with the kernel parameters of an operating system. A setting is changed on the advice of Draritix or for a measurement, and a restart of the process applies it. Read on .NET 10 only.",
    Title = "Draritix Runtime Settings",
    AvailableSince = "27.1")]
  public class DraritixRuntimeSettings
  {
    /// <summary>
    /// Settings of UniversalSQL and its drivers.
    /// </summary>
    [JsonDocumentation(
      "Settings of Draritix UniversalSQL and its drivers.",
      Title = "Draritix Data Runtime Settings",
      AvailableSince = "27.1")]
    public DataRuntimeSettings Data { get; set; } = new();

    /// <summary>
    /// Settings of the engine of UniversalSQL.
    /// </summary>
    [JsonDocumentation(
      "Settings of the engine of Draritix UniversalSQL.",
      Title = "Draritix Sql Runtime Settings",
      AvailableSince = "27.1")]
    public SqlRuntimeSettings Sql { get; set; } = new();

    /// <summary>
    /// Settings of Draritix.Basics itself.
    /// </summary>
    [JsonDocumentation(
      "Settings of Draritix.Basics.",
      Title = "Draritix Basics Runtime Settings",
      AvailableSince = "27.1")]
    public BasicsRuntimeSettings Basics { get; set; } = new();
  }

  /// <summary>
  /// Settings of the data layer: UniversalSQL and its drivers.
  /// </summary>
  [JsonDocumentation(
    "Settings of Draritix UniversalSQL and its drivers.",
    Title = "Draritix Data Runtime Settings",
    AvailableSince = "27.1")]
  public class DataRuntimeSettings
  {
    /// <summary>
    /// The column mapping cache.
    /// </summary>
    [JsonDocumentation(
      "Settings of the cache which remembers how the columns of a statement were mapped.",
      Title = "Column Mapping Cache Runtime Settings",
      AvailableSince = "27.1")]
    public ColumnMappingCacheRuntimeSettings ColumnMappingCache { get; set; } = new();

    /// <summary>
    /// The storage of the rows of a result.
    /// </summary>
    [JsonDocumentation(
      "Settings of the storage of the rows of a result.",
      Title = "Dense Rows Runtime Settings",
      AvailableSince = "27.1")]
    public DenseRowsRuntimeSettings DenseRows { get; set; } = new();

    /// <summary>
    /// Reductions of the fixed cost of starting a statement.
    /// </summary>
    [JsonDocumentation(
      "Settings of the reductions of the fixed cost of a statement.",
      Title = "Statement Fixed Cost Runtime Settings",
      AvailableSince = "27.1")]
    public StatementFixedCostRuntimeSettings StatementFixedCost { get; set; } = new();

    /// <summary>
    /// The query plan history.
    /// </summary>
    [JsonDocumentation(
      "How long and how many executions of one statement the cache of query plans keeps with their statistics.",
      Title = "Query Plan History Runtime Settings",
      AvailableSince = "27.1")]
    public QueryPlanHistoryRuntimeSettings QueryPlanHistory { get; set; } = new();

    /// <summary>
    /// The expression cache.
    /// </summary>
    [JsonDocumentation(
      "Settings of the cache which keeps the compiled code of the expressions of statements.",
      Title = "Expression Cache Runtime Settings",
      AvailableSince = "27.1")]
    public ExpressionCacheRuntimeSettings ExpressionCache { get; set; } = new();

    /// <summary>
    /// The parse tree cache.
    /// </summary>
    [JsonDocumentation(
      "Settings of the cache which keeps the parsed form of statement texts for their next execution.",
      Title = "Parse Tree Cache Runtime Settings",
      AvailableSince = "27.1")]
    public ParseTreeCacheRuntimeSettings ParseTreeCache { get; set; } = new();

    /// <summary>
    /// The drivers.
    /// </summary>
    [JsonDocumentation(
      "Settings of the drivers of Draritix UniversalSQL.",
      Title = "Draritix Data Providers Runtime Settings",
      AvailableSince = "27.1")]
    public ProvidersRuntimeSettings Providers { get; set; } = new();

    /// <summary>
    /// Queues between producers and consumers in the internal data processing.
    /// </summary>
    [JsonDocumentation(
      "Settings of the producer and consumer queues in the internal data processing.",
      Title = "Producer Consumer Runtime Settings",
      AvailableSince = "27.1")]
    public ProducerConsumerRuntimeSettings ProducerConsumer { get; set; } = new();

    /// <summary>
    /// The in-memory dummy driver.
    /// </summary>
    [JsonDocumentation(
      "Settings of the in-memory dummy driver and the tests which run on it.",
      Title = "Dummy Runtime Settings",
      AvailableSince = "27.1")]
    public DummyRuntimeSettings Dummy { get; set; } = new();

    /// <summary>
    /// The successors of refresh tokens.
    /// </summary>
    [JsonDocumentation(
      "Settings of the register through which the connections of one process hand a rotated OAuth refresh token and its access token to each other.",
      Title = "OAuth Refresh Token Successors Runtime Settings",
      AvailableSince = "27.1")]
    public OAuthRefreshTokenSuccessorsRuntimeSettings OAuthRefreshTokenSuccessors { get; set; } = new();
  }

  /// <summary>
  /// Settings of the register through which the connections of one process hand a rotated
  /// OAuth refresh token and its access token to each other.
  /// </summary>
  [JsonDocumentation(
    "Settings of the register through which the connections of one process hand a rotated OAuth refresh token and its access token to each other.",
    Title = "OAuth Refresh Token Successors Runtime Settings",
    AvailableSince = "27.1")]
  public class OAuthRefreshTokenSuccessorsRuntimeSettings
  {
    /// <summary>
    /// The number of minutes a successor is kept after it was registered. A connection which
    /// holds the replaced refresh token longer refreshes with it, and so fails on a platform
    /// which rotates its tokens. A value below 1 means the default.
    /// </summary>
    [JsonDocumentation(
      "The number of minutes a successor of a refresh token is kept after it was registered; a connection which holds the replaced token longer refreshes with it and fails on a platform which rotates its tokens. A value below 1 keeps the default.",
      Example = "1440",
      Default = 1440,
      AvailableSince = "27.1")]
    public int RetentionMinutes { get; set; } = 1440;

    /// <summary>
    /// The number of entries above which those beyond the retention, and then the oldest, are removed.
    /// An entry takes a few kilobytes. A value below 1 means the default.
    /// </summary>
    [JsonDocumentation(
      "The number of successors of refresh tokens above which those beyond the retention, and then the oldest, are removed. An entry takes a few kilobytes. A value below 1 keeps the default.",
      Example = "10000",
      Default = 10000,
      AvailableSince = "27.1")]
    public int MaximumEntries { get; set; } = 10000;
  }

  /// <summary>
  /// Settings of the in-memory dummy driver and the tests which run on it.
  /// </summary>
  [JsonDocumentation(
    "Settings of the in-memory dummy driver and the tests which run on it.",
    Title = "Dummy Runtime Settings",
    AvailableSince = "27.1")]
  public class DummyRuntimeSettings
  {
    /// <summary>
    /// The run of the sqllogictest set.
    /// </summary>
    [JsonDocumentation(
      "Settings of the run of the sqllogictest set of the catalog Reference as a benchmark of the engine.",
      Title = "Sql Logic Test Runtime Settings",
      AvailableSince = "27.1")]
    public SqlLogicTestRuntimeSettings SqlLogicTest { get; set; } = new();
  }

  /// <summary>
  /// Settings of the run of the sqllogictest set of the catalog Reference as a benchmark of the engine.
  /// </summary>
  [JsonDocumentation(
    "Settings of the run of the sqllogictest set of the catalog Reference as a benchmark of the engine.",
    Title = "Sql Logic Test Runtime Settings",
    AvailableSince = "27.1")]
  public class SqlLogicTestRuntimeSettings
  {
    /// <summary>
    /// Whether the run of the set also writes <c>perf.json</c>: the wall and processor time, the
    /// allocations and the collections of the run, the split between the engine and the runner, the
    /// spans of the engine with their time and allocation, and the heap and the caches per file. A
    /// listener on the spans costs about 5 per cent of the run.
    /// </summary>
    [JsonDocumentation(
      "Whether the run of the sqllogictest set also writes perf.json: the wall, processor, allocation and collector of the run, the split between engine and runner, the spans of the engine with their time and allocation, and the heap and caches per file. A listener on the spans costs about 5 per cent of the run.",
      Example = "true",
      AvailableSince = "27.1")]
    public bool MeasurementEnabled { get; set; }

    /// <summary>
    /// Whether the cache of parse trees and the cache of query plans of the engine are emptied after
    /// each file of the run, to measure what their growth costs. Clearing changes the cost of the run,
    /// not its outcomes.
    /// </summary>
    [JsonDocumentation(
      "Whether the parse trees and the query plans which the engine keeps are emptied after each file of the run, to measure what their growth costs. Changes the cost of the run, not its outcomes.",
      Example = "true",
      AvailableSince = "27.1")]
    public bool CacheClearingPerFileEnabled { get; set; }
  }

  /// <summary>
  /// Settings of the cache which keeps the compiled code of the expressions of statements.
  /// </summary>
  [JsonDocumentation(
    "Settings of the cache which keeps the compiled code of the expressions of statements.",
    Title = "Expression Cache Runtime Settings",
    AvailableSince = "27.1")]
  public class ExpressionCacheRuntimeSettings
  {
    /// <summary>
    /// The number of compiled expressions the cache of one engine keeps. Beyond it the least recently
    /// used go, also when they were used within the last minute. A compiled expression costs some
    /// kilobytes. A value below 1 means the default.
    /// </summary>
    [JsonDocumentation(
      "The number of compiled expressions the cache of one engine keeps. Beyond it the least recently used go, also when they were used within the last minute. A compiled expression costs some kilobytes; a value below 1 means the default.",
      Example = "10000",
      Default = 10000,
      AvailableSince = "27.1")]
    public int MaximumEntries { get; set; } = 10000;
  }

  /// <summary>
  /// Settings of the cache which keeps the parsed form of statement texts, so that a text executed
  /// again is not parsed again. The cache is bounded in memory; beyond the bound the least recently
  /// used texts go.
  /// </summary>
  [JsonDocumentation(
    "Settings of the cache which keeps the parsed form of statement texts, so that a text executed again is not parsed again. The cache is bounded in memory; beyond the bound the least recently used texts go.",
    Title = "Parse Tree Cache Runtime Settings",
    AvailableSince = "27.1")]
  public class ParseTreeCacheRuntimeSettings
  {
    /// <summary>
    /// The number of megabytes the parse trees of one engine may take, estimated from their number of
    /// tokens. When an addition passes it the least recently used trees go until 90 per cent remains. A
    /// value below 1 means the default.
    /// </summary>
    [JsonDocumentation(
      "The number of megabytes the parse trees of one engine may take, estimated from their number of tokens. When an addition passes it, the least recently used trees go until 90 per cent remains. A value below 1 means the default.",
      Example = "512",
      Default = 256,
      AvailableSince = "27.1")]
    public int MaximumMegabytes { get; set; } = 256;

    /// <summary>
    /// Whether the parse tree of a text is kept only when the text is parsed for the second
    /// time, so that the statements which run once do not push the recurring ones out of
    /// the cache; a text run twice is then parsed twice. Off keeps every tree from the first
    /// parse on, until the process passes <see cref="AdmissionOnSecondParseAfterParses"/>.
    /// </summary>
    [JsonDocumentation(
      "Whether the parse tree of a text is kept only when the text is parsed for the second time, so that statements which run once do not push recurring ones out of the cache; a text run twice is then parsed twice. Off keeps every tree from the first parse on, until the process passes the number of parses of AdmissionOnSecondParseAfterParses.",
      Example = "true",
      Default = false,
      AvailableSince = "27.1")]
    public bool AdmissionOnSecondParseEnabled { get; set; }

    /// <summary>
    /// The number of statement texts parsed across the whole process, by all engines
    /// together, after which the admission on the second parse starts by itself for
    /// the rest of that process, also when <see cref="AdmissionOnSecondParseEnabled"/> is off.
    /// An interactive user stays below, whereas a server or an intensively used script passes it.
    /// A value below 1 means that it never starts by itself.
    /// </summary>
    [JsonDocumentation(
      "The number of statement texts parsed in the whole process, by all engines together, after which the admission on the second parse starts by itself for the rest of the process, also when AdmissionOnSecondParseEnabled is off. An interactive user stays below it, whereas a server or an intensive script passes it. A value below 1 means never by itself.",
      Example = "50000",
      Default = 1000,
      AvailableSince = "27.1")]
    public int AdmissionOnSecondParseAfterParses { get; set; } = 1000;

    /// <summary>
    /// The number of texts of one engine remembered as parsed once, for the admission on
    /// the second parse;  8 bytes each. Beyond it the oldest half is forgotten. A value
    /// below 1 means the default.
    /// </summary>
    [JsonDocumentation(
      "The number of texts of one engine remembered as parsed once, for the admission on the second parse; 8 bytes each. Beyond it the oldest half is forgotten. A value below 1 means the default.",
      Example = "100000",
      Default = 100000,
      AvailableSince = "27.1")]
    public int SeenTextsMaximumEntries { get; set; } = 100000;
  }

  /// <summary>
  /// Settings of the cache which remembers how the columns of a SELECT were mapped, by
  /// the statement text and the database, so that the next execution of the same text
  /// against the same database uses that mapping and does not do it again.
  /// </summary>
  [JsonDocumentation(
    "Settings of the cache which remembers how the columns of a statement were mapped.",
    Title = "Column Mapping Cache Runtime Settings",
    AvailableSince = "27.1")]
  public class ColumnMappingCacheRuntimeSettings
  {
    /// <summary>
    /// Whether the columns of a statement are mapped once per statement text and
    /// database, and that mapping is reused by the next execution of the same text.
    /// That saves memory and processor time of a server which runs the same
    /// statements repeatedly. It applies to PostgreSQL.<br />
    /// <br />
    /// A change of nullability, precision or scale of a column is seen within five minutes. A change of the
    /// name, the data type or the number of columns made by another program fails with
    /// itgenase653 once. From release 28.0 on the cached mapping also decides whether the platform is
    /// asked for the columns of the statement at all.
    /// </summary>
    [JsonDocumentation(
      "Whether the columns of a statement are mapped once per statement text and database, and that mapping is reused by the next execution of the same text. This saves memory and processor time of a server which runs the same statements repeatedly, and from release 28.0 also the call which asks the platform for the columns of the statement. Applies to PostgreSQL. A change of nullability, precision or scale of a column is seen within 5 minutes. A change of the name, the data type or the number of columns made by another program fails the first read after it once with itgenase653, after which the columns are read again.",
      Example = "true",
      Default = true,
      AvailableSince = "27.1")]
    public bool Enabled { get; set; } = true;
  }

  /// <summary>
  /// Settings of the engine of UniversalSQL. Read on .NET 10 only.
  /// </summary>
  [JsonDocumentation(
    "Settings of the engine of Draritix UniversalSQL.",
    Title = "Draritix Sql Runtime Settings",
    AvailableSince = "27.1")]
  public class SqlRuntimeSettings
  {
    /// <summary>
    /// The optimisations of the query plan and of the evaluation of expressions.
    /// Every optimisation runs by default. A differential test or the bisection of an incident can
    /// switch one off to compare the answers.
    /// </summary>
    [JsonDocumentation(
      "Settings of the optimisations of the query plan and of the evaluation of expressions. Every optimisation runs by default; a differential test or the bisection of an incident switches one off to compare the answers.",
      AvailableSince = "27.1")]
    public SqlV1RuntimeSettings V1 { get; set; } = new();
  }
}
