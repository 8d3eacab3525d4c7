namespace Draritix.Data;

/// <summary>
///   One trace record consumed by
///   <see cref="SentinelTrace.SlowStatement(SlowStatementTraceRecord)" />. Carries the
///   distilled statement description a downstream consumer (for example
///   <c>draritix-sentinel</c>) renders into its own trace stream. Narrower than the raw
///   <see cref="StatementCompletion" />: the SQL text and per-event probes remain local to
///   <c>Draritix.Data.Providers</c>; only the latency numbers, identification metadata, and an
///   optional per-record field bag travel through the host hook.
/// </summary>
/// <param name="Kind">Whether the record is the slow-path or fast-path companion of a completion.</param>
/// <param name="Message">Human-readable message (text, key=value, or JSON per host configuration).</param>
/// <param name="DurationMs">Wall-clock duration of the measured phase in milliseconds.</param>
/// <param name="Quantity">Optional row count or fetch count attached to the completion.</param>
/// <param name="LimitMs">Time budget against which the duration was compared.</param>
/// <param name="ProviderName">Provider canonical identifier.</param>
/// <param name="ProviderAlias">Operator-assigned connection alias.</param>
/// <param name="TableName">Resolved target name when known.</param>
/// <param name="Fields">Optional bag of named native values, carried over as-is.</param>
public sealed record SlowStatementTraceRecord(
  SlowStatementRecordKind Kind,
  string Message,
  double? DurationMs,
  long? Quantity,
  double? LimitMs,
  string ProviderName,
  string ProviderAlias,
  string TableName,
  IReadOnlyDictionary<string, object> Fields);

/// <summary>
///   Listener notification a provider emits through <see cref="SentinelTrace.SlowStatement" />
///   when a statement finishes. Carries the operator-facing identification metadata, the
///   wall-clock outcome, the per-stage probe readings, the budget the duration was compared
///   against, and the classification of the cost.
/// </summary>
/// <param name="ProviderName">Provider canonical identifier.</param>
/// <param name="ProviderAlias">Operator-assigned connection alias.</param>
/// <param name="TableName">Resolved target name when known; otherwise <c>null</c>.</param>
/// <param name="Sql">SQL text exactly as the caller submitted it.</param>
/// <param name="Parameters">Parameter bag as supplied by the caller.</param>
/// <param name="DurationMs">Wall-clock duration of the call in milliseconds.</param>
/// <param name="Rows">
///   Diagnostic count of rows returned to or accepted from the caller.
/// </param>
/// <param name="Success">
///   <c>true</c> when the call completed without raising; <c>false</c> when it raised.
/// </param>
/// <param name="Cause">
///   Coarse classification of the dominant cost component. Authoritative when the wall-clock
///   overshoot across the major buckets dominates the per-probe sum; otherwise a hint.
/// </param>
/// <param name="ErrorMessageCode">
///   Stable identifier of the failure category; <c>ERR-NNNN</c> for framework exceptions,
///   provider-internal code such as <c>PG40001</c>, or a synthetic marker such as
///   <c>cancelled</c>. <c>null</c> on success.
/// </param>
/// <param name="LimitMs">Time budget against which the duration was compared.</param>
/// <param name="PoolWaitMs">Stage 1 probe: acquisition wait.</param>
/// <param name="ToFirstRowMs">Stage 2 probe: planner / first-row latency.</param>
/// <param name="FetchWaitMs">Stage 3 probe: cumulative fetch wait.</param>
/// <param name="DatabaseVersionNumber">
///   DBMS server version cached on the connection or session; <c>null</c> when not reported.
/// </param>
/// <param name="Dialect">
///   Optional per-provider classification of the escape and quoting rules the SQL string must
///   follow on the connection. When supplied, embedded <c>'</c> / <c>"</c> / <c>\</c> in
///   <paramref name="Sql" /> are elided per the dialect's rules before the rendered message is
///   built; omit (or pass an instance with all flags false) for the historical
///   unmodified-string behaviour.
/// </param>
/// <param name="Probes">
///   Optional set of free-form per-event readings (e.g. Postgres rollback-cost components
///   <c>PG_RB_*_MS</c>) the provider chose to surface. Pass-through only: the framework does
///   not interpret these values, but downstream consumers (inv-sentinel for trace rendering,
///   the framework <see cref="AggregatedStatementCompletion" /> for histogram rollup) read
///   them via <see cref="ISlowStatementProbes.TryGet" />. Pass <c>null</c> for the historical
///   "no probes" behaviour.
/// </param>
/// <param name="BackendKind">
///   Optional backend family tag (<c>proxy</c>, <c>ssh-tunnel</c>, <c>local</c>, &#x2026;).
///   <c>null</c> when the provider is not wired for transport-specific context.
/// </param>
/// <param name="BackendId">
///   Optional stable identifier of the backend target. Paired with
///   <paramref name="BackendKind" />; <c>null</c> when no transport-specific context is active.
/// </param>
public readonly record struct StatementCompletion(
  string ProviderName,
  string ProviderAlias,
  string TableName,
  string Sql,
  object Parameters,
  double DurationMs,
  long Rows,
  bool Success,
  SlowStatementCause Cause,
  string ErrorMessageCode,
  double PoolWaitMs,
  double ToFirstRowMs,
  double FetchWaitMs,
  double LimitMs,
  string DatabaseVersionNumber,
  StatementTextDialect Dialect = null,
  ISlowStatementProbes? Probes = null,
  string? BackendKind = null,
  string? BackendId = null
);

/// <summary>
///   Per-connection view of the escape and quoting rules the SQL string must follow when
///   submitted. Defaults match the ANSI / T-SQL baseline: single quote doubles to escape, no
///   backslash semantics, no dollar quoting. Providers set the flags to match their
///   dialect; the framework's message composer applies the matching elision step before
///   building the operator-facing trace message.
/// </summary>
public sealed class StatementTextDialect
{
  /// <summary>
  ///   <c>true</c> when the connection treats backslash as a generic escape introducer
  ///   (MySQL / MariaDB default, Postgres with <c>standard_conforming_strings = off</c>,
  ///   InterBase / Firebird). <c>\'</c> is then read as a literal <c>'</c>, so a string
  ///   consisting of <c>...\'...'</c> would terminate the literal at the embedded quote.
  /// </summary>
  public bool BackslashEscapes
  {
    // Init-only, so the flag is fixed once the dialect is built; every completion sharing this
    // instance reads the same rules. Left unset it stays false, which is the quote-doubling
    // baseline described on the class.
    get; init;
  }

  /// <summary>
  ///   <c>true</c> when backslash acts as an escape introducer inside escape string literals.
  /// </summary>
  public bool BackslashEscapesInEscapeStrings
  {
    // Nothing ties this flag to BackslashEscapes. Either can be set alone or both together, and
    // the combination is taken as given.
    get; init;
  }

  /// <summary>
  ///   <c>true</c> when the connection supports dollar-quoted string literals.
  /// </summary>
  public bool DollarQuoting
  {
    // Because the setter is init-only, an instance cannot follow a connection whose quoting
    // setting changes later. A new dialect instance has to be built and passed with the completion
    // instead.
    get; init;
  }

  /// <summary>
  ///   <c>true</c> when the connection supports alternative quoting of string literals.
  /// </summary>
  public bool AlternativeQuoting
  {
    // No flag excludes another. A provider may declare several literal forms at once, and each is
    // carried exactly as set.
    get; init;
  }

  /// <summary>
  ///   <c>true</c> when double-quoted text is read as a string literal instead of an identifier.
  /// </summary>
  public bool DoubleQuotesAreStrings
  {
    // Left false, double-quoted text keeps its baseline meaning as an identifier, so its content
    // is not treated as a string literal.
    get; init;
  }

  /// <summary>
  ///   <c>true</c> when <c>#</c> introduces a comment.
  /// </summary>
  public bool HashComments
  {
    // Unlike the other flags, this one concerns comment syntax rather than string literals. Left
    // false, # has no comment meaning under this dialect.
    get; init;
  }
}
