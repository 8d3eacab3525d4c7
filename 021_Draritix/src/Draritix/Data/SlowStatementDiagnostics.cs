using System;
using System.Collections.Generic;
using System.Threading;

using Draritix.Basics;

namespace Draritix.Data
{
    /// <summary>
    /// <para>
    /// Meldt en documenteert trage statements: het registreren, het vastleggen van het
    /// bewijs, de statistieken per gegevensbron en het schrijven van het eindbeeld.
    /// </para>
    /// <para>
    /// Het werk verloopt aan het einde van elk statement. Een trage uitvoering vraagt
    /// de eerste keer per vorm een uitvoeringsplan op en, uitsluitend bij annulering of
    /// time-out, een naloopcontrole van het achtergrondproces. Die twee hangen elk af
    /// van de verklaarde bekwaamheden ("SlowStatementCapabilities.PlanCapture" en
    /// "SlowStatementCapabilities.AfterCancelCheck"), zijn begrensd in tijd
    /// ("ProbeTimeoutSec") en in aantal per minuut, samen gedeeld
    /// ("SlowStatementRuntimeSettings.MaximumProbesPerMinute").
    /// </para>
    /// </summary>
    public sealed class SlowStatementDiagnostics
    {
        /// <summary>
        /// De tekst voor een controle die niet ondersteund wordt.
        /// </summary>
        private const string TEXT_PROBE_NOT_SUPPORTED = "not-supported: not supported by this driver or version";

        /// <summary>
        /// De tijdbron.
        /// </summary>
        private readonly global::System.TimeProvider _timeProvider;

        /// <summary>
        /// De actuele instellingen, bij elk gebruik opnieuw opgevraagd.
        /// </summary>
        private readonly Func<SlowStatementRuntimeSettings> _settings;

        /// <summary>
        /// Het dialect waarvan wordt uitgegaan wanneer een statement geen eigen
        /// dialect heeft meegekregen.
        /// </summary>
        private readonly StatementTextDialect _dialect;

        /// <summary>
        /// Overlaat aan het uitvoeringspad het herkennen van aanmeldgegevens in de
        /// tekst. Kan ontbreken.
        /// </summary>
        private readonly Func<GlobalState, ExecutionOptions, string, bool> _containsCredentials;

        /// <summary>
        /// Geeft de vorm van de parameters terug en houdt de waarden zelf buiten
        /// het rapport.
        /// </summary>
        private readonly Func<GlobalState, ExecutionOptions, object, string> _describeParameters;

        /// <summary>
        /// Het correlatiesysteem krijgt een meting.
        /// </summary>
        private readonly Action<GlobalState, ExecutionOptions, SlowStatementTraceRecord> _sink;

        /// <summary>
        /// De begrenzer voor de rijen over trage statements.
        /// </summary>
        private readonly SlowStatementRateLimiter _recordLimiter;

        /// <summary>
        /// De begrenzer voor de aanvullende controles.
        /// </summary>
        private readonly SlowStatementRateLimiter _probeLimiter;

        /// <summary>
        /// Het onthouden van ontbrekende rechten en ontbrekende ondersteuning per controle.
        /// </summary>
        private readonly ProbePermissionMemory _permissions;

        /// <summary>
        /// Het aantal mislukkingen van de diagnostiek zelf.
        /// </summary>
        private long _internalFailures;

        /// <summary>
        /// Maakt de diagnostiek.
        /// </summary>
        /// <param name="timeProvider">De tijdbron.</param>
        /// <param name="settings">De actuele instellingen.</param>
        /// <param name="isServerProduct">Of dit een serverproduct is; bepaalt de levensduur van de regels in het register.</param>
        /// <param name="dialect">Het tekstdialect van het uitvoeringspad.</param>
        /// <param name="containsCredentials">Het herkennen van aanmeldgegevens, overgelaten aan het uitvoeringspad.</param>
        /// <param name="describeParameters">Het opsommen van de vorm van de parameters.</param>
        /// <param name="sink">Het correlatiesysteem.</param>
        /// <remarks>
        /// De omvang en de levensduur van het register worden eenmalig bij het maken gelezen.
        /// </remarks>
        public SlowStatementDiagnostics(
            global::System.TimeProvider timeProvider
            , Func<SlowStatementRuntimeSettings> settings
            , bool isServerProduct
            , StatementTextDialect dialect
            , Func<GlobalState, ExecutionOptions, string, bool> containsCredentials
            , Func<GlobalState, ExecutionOptions, object, string> describeParameters
            , Action<GlobalState, ExecutionOptions, SlowStatementTraceRecord> sink
        )
        {
            _timeProvider = timeProvider;
            _settings = settings;
            _dialect = dialect;
            _containsCredentials = containsCredentials;
            _describeParameters = describeParameters;
            _sink = sink;

            // The registry's size and lifetime are taken from this first read only. Later changes
            // to these settings have no effect.
            SlowStatementRuntimeSettings current = settings();

            // The lifetime depends on whether this is a server product: ServerLifetimeSec if so,
            // ClientLifetimeSec otherwise.
            Statements = new SlowStatementRegistry(
                timeProvider
                , current.Registry.MaximumEntries
                , current.Registry.EntriesAfterEviction
                , isServerProduct
                    ? current.Registry.ServerLifetimeSec
                    : current.Registry.ClientLifetimeSec
            );

            Containers = new ContainerStatisticsRegistry(1000);
            // The limiters receive a delegate, so each request reads the current ceiling. Plan
            // capture and the after-cancel check share the single probe limiter.
            _recordLimiter = new SlowStatementRateLimiter(timeProvider, () => RecordCeilingPerMinute);
            _probeLimiter = new SlowStatementRateLimiter(timeProvider, () => ProbeCeilingPerMinute);
            _permissions = new ProbePermissionMemory(timeProvider);
        }

        /// <summary>
        /// De begrenzer voor de rijen over trage statements.
        /// </summary>
        public SlowStatementRateLimiter RecordLimiter { get { return _recordLimiter; } }

        /// <summary>
        /// De begrenzer voor de aanvullende controles.
        /// </summary>
        public SlowStatementRateLimiter ProbeLimiter { get { return _probeLimiter; } }

        /// <summary>
        /// Het onthouden van ontbrekende rechten en ontbrekende ondersteuning per controle.
        /// </summary>
        public ProbePermissionMemory Permissions { get { return _permissions; } }

        /// <summary>
        /// Het register van de statementvormen.
        /// </summary>
        public SlowStatementRegistry Statements { get; }

        /// <summary>
        /// De statistieken per gegevensbron.
        /// </summary>
        public ContainerStatisticsRegistry Containers { get; }

        /// <summary>
        /// Maximum aantal statementvormen in het eindbeeld.
        /// </summary>
        public const int SNAPSHOT_MAXIMUM_ENTRIES = 20;

        /// <summary>
        /// Het aantal mislukkingen van de diagnostiek zelf.
        /// </summary>
        public long InternalFailures { get { return Interlocked.Read(ref _internalFailures); } }

        /// <summary>
        /// Het eindbeeld mag hoogstens één keer worden geschreven:
        /// het product kan via verschillende wegen na elkaar sluiten.
        /// </summary>
        private int _snapshotWritten;

        /// <summary>
        /// Neemt het voltooien van een statement in ontvangst.
        /// </summary>
        /// <param name="owner">De eigenaar van de uitvoering.</param>
        /// <param name="executionOptions">De uitvoeringsopties.</param>
        /// <param name="completion">De beschrijving van de uitvoering.</param>
        /// <remarks>
        /// Werkt bij elk statement de statistieken per gegevensbron bij.
        /// Gooit nooit een uitzondering: een mislukking wordt geteld en gemeld.
        /// </remarks>
        public void OnStatementCompleted(
            GlobalState owner
            , ExecutionOptions executionOptions
            , in StatementCompletion completion
        )
        {
            try
            {
                // The settings are read once here, so every step for this statement works from the
                // same values.
                SlowStatementRuntimeSettings current = _settings();

                // When diagnostics are disabled, nothing is kept, including the per-source
                // statistics.
                if (!current.Enabled)
                {
                    return;
                }

                // The raw hash is computed before any cleaning, so the fast path can count the
                // statement without cleaning its text.
                ulong hash = SlowStatementTextCleaner.HashRaw(completion.Sql);

                // Per-source statistics take in every statement while diagnostics are enabled,
                // fast or slow, successful or failed.
                Containers.Add(
                    completion.ProviderName
                    , completion.ProviderAlias
                    , completion.PoolWaitMs
                    , completion.ToFirstRowMs
                    , completion.FetchWaitMs
                    , completion.DurationMs
                    , completion.Rows
                );

                // The threshold is in seconds and the duration in milliseconds. For example, 2.5 s
                // becomes 2500 ms, and a statement of exactly 2500 ms counts as slow. With a
                // threshold of 0, every statement takes the slow path.
                bool slow = completion.DurationMs >= current.MinimumDurationSec * 1000.0;

                // A failed statement always takes the slow path, however short it was.
                if (completion.Success && !slow)
                {
                    Statements.TryRecordFast(hash, completion.DurationMs);

                    return;
                }

                RecordSlow(owner, executionOptions, in completion, current, hash);
            }
            catch (Exception exception)
            {
                // Een mislukking van de diagnostiek raakt het statement niet.
                RecordFailure(owner, executionOptions, in completion, exception);
            }
        }

        /// <summary>
        /// Legt een traag of mislukt statement vast.
        /// </summary>
        /// <param name="owner">De eigenaar van de uitvoering.</param>
        /// <param name="executionOptions">De uitvoeringsopties.</param>
        /// <param name="completion">De omschrijving van de uitvoering.</param>
        /// <param name="current">De huidige instellingen.</param>
        /// <param name="hash">De hash van de ruwe tekst.</param>
        private void RecordSlow(
            GlobalState owner
            , ExecutionOptions executionOptions
            , in StatementCompletion completion
            , SlowStatementRuntimeSettings current
            , ulong hash
        )
        {
            // Regels waarvan de levensduur verstreken is, worden hier afgesloten en gemeld.
            foreach (SlowStatementFigures ending in Statements.SweepIfDue())
            {
                // Each ended entry needs its own record token. When none is left, that ending is
                // not reported. Entries only end here, on the slow path, so the sweep waits for
                // the next slow or failed statement.
                if (_recordLimiter.TryAcquire())
                {
                    // The provider and alias in this record come from the statement that triggered
                    // the sweep, not from the entries that ended.
                    Record(owner, executionOptions, Describe(in completion, ending));
                }
            }

            // This is null when no recognizer is given. Otherwise it binds the owner and options,
            // so the cleaner can pass only the text.
            Func<string, bool> isCredential = _containsCredentials is null ? null : t => _containsCredentials(owner, executionOptions, t);

            // A dialect given with the statement takes precedence over the default of this
            // execution path.
            CleanedStatementText clean = SlowStatementTextCleaner.Clean(
                completion.Sql
                , completion.Dialect ?? _dialect
                , current.MaximumStatementTextBytes
                , isCredential
            );

            // The shape hash is taken from the cleaned text, so texts that differ only in what the
            // cleaner removes share one shape. The raw hash from OnStatementCompletion still tells
            // exact texts apart.
            string shape = SlowStatementTextCleaner.HashStatement(clean.Text);

            // A statement that did not succeed counts as a failure in the shape figures.
            SlowStatementFigures figures = Statements.RecordSlow(
                shape
                , hash
                , completion.DurationMs
                , !completion.Success
                , out bool seenBefore
            );

            // Eviction runs after the new figures are recorded, so the entry just added counts
            // toward the size.
            SlowStatementEviction eviction = Statements.EvictWhenTooLarge();

            long suppressed = _recordLimiter.TakeSuppressedOfEarlierWindows();

            if (suppressed > 0 || (!(eviction is null)))
            {
                // This record is written without taking a record token. It is not itself held back
                // by the limit it reports on.
                Record(owner, executionOptions, Describe(in completion, current, suppressed, eviction));
            }

            // The record token is taken before the shape is marked as written. A statement refused
            // here leaves its shape unmarked, so the text and plan are still captured by a later
            // occurrence that gets a token.
            if (!_recordLimiter.TryAcquire())
            {
                return;
            }

            // Alleen de eerste keer per vorm worden de tekst en het plan vastgelegd.
            bool probeShape = Statements.TryMarkShapeWritten(shape, out DateTime seenAtUtc);
            // The end time is read before any probe runs. The after-cancel check therefore gets
            // the moment the statement was handled, not a moment after the delay.
            DateTime endedUtc = _timeProvider.GetUtcNow().UtcDateTime;

            ISlowStatementProbes probes = completion.Probes;

            // Without probes, no capability is declared, and every probe reports not supported.
            SlowStatementCapabilities capabilities = probes?.GetCapabilities(owner, executionOptions)
                ?? SlowStatementCapabilities.None;

            // When the shape was written earlier, the plan stays NotNeeded and no plan probe is
            // run.
            ProbeOutcome plan = new(ProbeStatus.NotNeeded, null);

            if (probeShape)
            {
                // These values are copied into locals because an "in" parameter cannot be captured
                // by a lambda.
                string sql = completion.Sql;
                string planBackendId = completion.BackendId;

                plan = Probe(
                    in completion
                    , "plan"
                    , capabilities
                    , SlowStatementCapabilities.PlanCapture
                    , current
                    , probes is null
                        ? null
                        : () => probes.CapturePlan(
                            owner
                            , executionOptions
                            , sql
                            , planBackendId
                            , current.ProbeTimeoutSec)
                );
            }

            ProbeOutcome concluded = new(ProbeStatus.NotNeeded, null);

            // Only a timeout or a cancellation leads to the after-cancel check.
            bool afterCancel = completion.Cause == SlowStatementCause.Timeout
                || completion.Cause == SlowStatementCause.Canceled;

            if (afterCancel)
            {
                string backendId = completion.BackendId;

                // Without a backend id, the check is reported as not supported without calling
                // Probe. No token is used and nothing is remembered.
                concluded = backendId is null
                    ? new ProbeOutcome(ProbeStatus.NotSupported, null)
                    : Probe(
                        in completion
                        , "after-cancel"
                        , capabilities
                        , SlowStatementCapabilities.AfterCancelCheck
                        , current
                        , probes is null
                            ? null
                            : () =>
                            {
                                // The delay runs inside the probe, after a probe token has been
                                // taken. It blocks the thread that reports the completion for the
                                // whole delay.
                                if (current.AfterCancelDelayMs > 0)
                                {
                                    Thread.Sleep(current.AfterCancelDelayMs);
                                }

                                return probes.CheckBackendAfterCancel(
                                    owner
                                    , executionOptions
                                    , backendId
                                    , endedUtc
                                    , current.ProbeTimeoutSec
                                ) ?? new ProbeOutcome(ProbeStatus.NoAnswer, null);
                            }
                    );
            }

            Record(owner, executionOptions, Describe(owner, executionOptions, in completion, current, shape, figures, seenBefore, seenAtUtc, capabilities, plan, concluded));

            if (probeShape)
            {
                Record(owner, executionOptions, Describe(in completion, shape, clean, current, plan));
            }

            // Probe never produces NotNeeded itself, so this only skips the record when the check
            // returned NotNeeded.
            if (afterCancel && concluded.Status != ProbeStatus.NotNeeded)
            {
                Record(owner, executionOptions, Describe(in completion, shape, current, concluded));
            }
        }

        /// <summary>
        /// Voert een aanvullende controle begrensd uit, en slaat deze over wanneer zij
        /// niet ondersteund of niet toegestaan is.
        /// </summary>
        /// <param name="completion">De beschrijving van de uitvoering.</param>
        /// <param name="probe">De naam van de controle.</param>
        /// <param name="declared">De bekwaamheden die het product verklaart.</param>
        /// <param name="required">De benodigde bekwaamheid.</param>
        /// <param name="current">De huidige instellingen.</param>
        /// <param name="run">De eigenlijke vraag; ontbreekt deze, dan wordt de controle niet ondersteund.</param>
        /// <returns>De uitkomst.</returns>
        private ProbeOutcome Probe(
            in StatementCompletion completion
            , string probe
            , SlowStatementCapabilities declared
            , SlowStatementCapabilities required
            , SlowStatementRuntimeSettings current
            , Func<ProbeOutcome> run
        )
        {
            // A probe that is not declared, or has nothing to run, is reported as not supported.
            // It is not remembered and takes no token.
            if (run is null || !declared.HasFlag(required))
            {
                return new ProbeOutcome(ProbeStatus.NotSupported, null);
            }

            // Remembered refusals are kept per provider, alias and probe. A refusal on one data
            // source or for one probe does not affect the others.
            string name = string.Concat(completion.ProviderName, "|", completion.ProviderAlias, "|", probe);

            // Een eerder vastgestelde ontbrekende ondersteuning wordt niet opnieuw geprobeerd.
            if (_permissions.IsKnownNotSupported(name))
            {
                return new ProbeOutcome(ProbeStatus.NotSupported, null);
            }

            if (_permissions.IsKnownMissing(name, out DateTimeOffset _))
            {
                return new ProbeOutcome(ProbeStatus.NotPermittedRemembered, null);
            }

            if (!_probeLimiter.TryAcquire())
            {
                return new ProbeOutcome(ProbeStatus.SkippedRateLimit, null);
            }

            ProbeOutcome outcome;

            try
            {
                outcome = run();
            }
            catch (Exception)
            {
                // A throwing probe still costs its token. Its outcome is not remembered, so the
                // next slow statement tries the probe again.
                return new ProbeOutcome(ProbeStatus.Failed, null);
            }

            // The first refusal returns NotPermitted. Later calls within PermissionRetryAfterSec
            // return NotPermittedRemembered without running the probe.
            if (outcome.Status == ProbeStatus.NotPermitted)
            {
                _permissions.RememberMissing(name, current.PermissionRetryAfterSec);
            }
            else if (outcome.Status == ProbeStatus.NotSupported)
            {
                // Missing support is remembered without a retry period.
                _permissions.RememberNotSupported(name);
            }

            return outcome;
        }

        /// <summary>
        /// Naam van een uitkomst in de metingen.
        /// </summary>
        /// <param name="status">De uitkomst.</param>
        /// <returns>De naam.</returns>
        private static string StatusWord(ProbeStatus status)
        {
            // Any value not listed, NotNeeded included, is reported as "not-needed".
            return status switch
            {
                ProbeStatus.Ok => "ok"
                , ProbeStatus.NotSupported => TEXT_PROBE_NOT_SUPPORTED
                , ProbeStatus.NotPermitted => "not-permitted"
                , ProbeStatus.NotPermittedRemembered => "not-permitted-remembered"
                , ProbeStatus.SkippedPoolFull => "skipped-pool-full"
                , ProbeStatus.SkippedRateLimit => "skipped-rate-limit"
                , ProbeStatus.SkippedConnectionUnusable => "skipped-connection-unusable"
                , ProbeStatus.TimedOut => "timed-out"
                , ProbeStatus.Failed => "failed"
                , ProbeStatus.NoAnswer => "no-answer"
                , _ => "not-needed"
            };
        }

        /// <summary>
        /// Geeft een meting door aan het correlatiesysteem.
        /// </summary>
        /// <param name="owner">De eigenaar van de uitvoering.</param>
        /// <param name="executionOptions">De uitvoeringsopties.</param>
        /// <param name="record">De meting.</param>
        private void Record(GlobalState owner, ExecutionOptions executionOptions, SlowStatementTraceRecord record)
        {
            _sink(owner, executionOptions, record);
        }

        /// <summary>
        /// De naam van de afloop in de metingen.
        /// </summary>
        /// <param name="cause">De afloop.</param>
        /// <returns>De naam.</returns>
        private static string CauseWord(SlowStatementCause cause)
        {
            // Every cause other than the three listed is reported as "failed".
            return cause switch
            {
                SlowStatementCause.CompletedSlow => "completed-slow"
                , SlowStatementCause.Timeout => "timeout"
                , SlowStatementCause.Canceled => "canceled"
                , _ => "failed"
            };
        }

        /// <summary>
        /// Voegt een waarde toe, behalve wanneer deze niet te berekenen was.
        /// </summary>
        /// <param name="fields">De metingen.</param>
        /// <param name="name">De kolomnaam.</param>
        /// <param name="value">De waarde, of "double.NaN".</param>
        private static void Put(Dictionary<string, object> fields, string name, double value)
        {
            // NaN marks a value that could not be measured. The field is left out rather than
            // stored as NaN.
            if (!double.IsNaN(value))
            {
                fields[name] = value;
            }
        }

        /// <summary>
        /// Voegt de cijfers van een statementvorm toe aan de metingen.
        /// </summary>
        /// <param name="fields">De metingen.</param>
        /// <param name="figures">De cijfers.</param>
        private static void PutFigures(Dictionary<string, object> fields, SlowStatementFigures figures)
        {
            fields["StatementHash"] = figures.StatementHash;
            fields["HashCount"] = figures.Count;
            fields["HashFailureCount"] = figures.FailureCount;
            fields["HashFirstSeenUtc"] = figures.FirstSeenUtc;
            fields["HashLastSeenUtc"] = figures.LastSeenUtc;
            fields["HashMinMs"] = figures.MinMs;
            fields["HashMaxMs"] = figures.MaxMs;
            fields["HashMeanMs"] = figures.MeanMs;
        }

        /// <summary>
        /// Builds the main record for a slow, failed, timed-out or cancelled statement. It holds
        /// the timings, the shape figures, the per-source figures and the probe outcomes.
        /// </summary>
        private SlowStatementTraceRecord Describe(
            GlobalState owner
            , ExecutionOptions executionOptions
            , in StatementCompletion completion
            , SlowStatementRuntimeSettings current
            , string shape
            , SlowStatementFigures figures
            , bool seenBefore
            , DateTime seenAtUtc
            , SlowStatementCapabilities capabilities
            , ProbeOutcome plan
            , ProbeOutcome concluded
        )
        {
            Dictionary<string, object> fields = new();

            fields["Cause"] = CauseWord(completion.Cause);
            PutFigures(fields, figures);
            fields["ThresholdSec"] = current.MinimumDurationSec;

            Put(fields, "PoolWaitMs", completion.PoolWaitMs);
            Put(fields, "ToFirstRowMs", completion.ToFirstRowMs);
            Put(fields, "FetchWaitMs", completion.FetchWaitMs);

            // Het deel van de totale tijd dat overblijft na wachten, eerste rij en ophalen.
            if (!double.IsNaN(completion.ToFirstRowMs) && !double.IsNaN(completion.FetchWaitMs))
            {
                // Pool wait counts as 0 when it is unknown, while first row and fetch wait must
                // both be known. The result is clamped at 0. For example, 1200 − 0 − 300 − 500
                // gives 400 ms, and 1000 − 200 − 600 − 500 gives 0.
                fields["ConsumerMs"] = Math.Max(
                    0
                    , completion.DurationMs
                        - (double.IsNaN(completion.PoolWaitMs) ? 0 : completion.PoolWaitMs)
                        - completion.ToFirstRowMs
                        - completion.FetchWaitMs
                );
            }

            fields["SeenBefore"] = seenBefore ? "yes" : "no";
            fields["StatementHashSeenAtUtc"] = seenAtUtc;

            // These figures already include the current statement, because Containers.Add ran
            // earlier in OnStatementCompletion.
            ContainerFigures? container = Containers.Get(completion.ProviderName, completion.ProviderAlias);

            if (container.HasValue)
            {
                fields["ContainerStatementCount"] = container.Value.Count;
                fields["PoolWaitMeanMs"] = container.Value.PoolWaitMeanMs;
                fields["PoolWaitStdDevMs"] = container.Value.PoolWaitStandardDeviationMs;
                fields["ToFirstRowMeanMs"] = container.Value.ToFirstRowMeanMs;
                fields["ToFirstRowStdDevMs"] = container.Value.ToFirstRowStandardDeviationMs;
            }

            // Alleen de vorm van de parameters, niet de waarden.
            string shapeOfParameters = _describeParameters(owner, executionOptions, completion.Parameters);

            if (shapeOfParameters is not null)
            {
                fields["ParameterShape"] = shapeOfParameters;
            }

            if (completion.ErrorMessageCode is not null)
            {
                fields["ErrorMessageCode"] = completion.ErrorMessageCode;
            }

            // The database version is only added for statements that completed slowly. Timeouts,
            // cancellations and failures go without it.
            if (completion.Cause == SlowStatementCause.CompletedSlow && completion.DatabaseVersionNumber is not null)
            {
                fields["DatabaseVersionNumber"] = completion.DatabaseVersionNumber;
            }

            fields["CapabilitiesDeclared"] = capabilities.ToString();
            fields["ProbeStatus"] = $"plan: {StatusWord(plan.Status)}; after-cancel: {StatusWord(concluded.Status)}";

            if (completion.BackendId is not null)
            {
                fields["BackendKind"] = completion.BackendKind;
                fields["BackendId"] = completion.BackendId;
            }

            long failures = InternalFailures;

            if (failures > 0)
            {
                fields["DiagnosticsFailures"] = failures;
            }

            string message = FormattableString.Invariant($"Statement {shape} {CauseWord(completion.Cause)} after {completion.DurationMs:N0} ms for {completion.Rows:N0} rows; seen {figures.Count:N0} times, slowest {figures.MaxMs:N0} ms.");

            return new SlowStatementTraceRecord(
                SlowStatementRecordKind.Event
                , message
                , completion.DurationMs
                , completion.Rows
                , double.IsNaN(completion.LimitMs) ? null : completion.LimitMs
                , completion.ProviderName
                , completion.ProviderAlias
                , completion.TableName
                , fields
            );
        }

        /// <summary>
        /// Builds the record that carries the cleaned statement text and, when captured, the
        /// scrubbed plan. It is written once per shape.
        /// </summary>
        private static SlowStatementTraceRecord Describe(
            in StatementCompletion completion
            , string shape
            , CleanedStatementText clean
            , SlowStatementRuntimeSettings current
            , ProbeOutcome plan
        )
        {
            Dictionary<string, object> fields = new();

            fields["StatementHash"] = shape;
            fields["StatementLengthBytes"] = clean.LengthBytes;
            fields["Unclassified"] = clean.Unclassified;
            fields["WithheldBecauseOfCredentials"] = clean.WithheldBecauseOfCredentials;
            // A plan kind is only named when a plan was actually captured.
            fields["PlanKind"] = plan.Status == ProbeStatus.Ok && completion.Probes is not null ? completion.Probes.PlanKind : "none";
            fields["PlanStatus"] = StatusWord(plan.Status);

            if (plan.Status == ProbeStatus.Ok && plan.Text is not null && completion.Probes is not null)
            {
                // The provider scrubs the plan first, and only then is it cut to MaximumPlanBytes.
                // The recorded length comes from the truncated result.
                CleanedStatementText cleanedPlan = SlowStatementTextCleaner.Truncate(
                    completion.Probes.ScrubPlan(plan.Text)
                    , current.MaximumPlanBytes
                );

                fields["Plan"] = cleanedPlan.Text;
                fields["PlanLengthBytes"] = cleanedPlan.LengthBytes;
            }

            return new SlowStatementTraceRecord(
                SlowStatementRecordKind.Shape
                , clean.Text
                , null
                , null
                , null
                , completion.ProviderName
                , completion.ProviderAlias
                , completion.TableName
                , fields
            );
        }

        /// <summary>
        /// Builds the record of the after-cancel check for the backend that ran the statement.
        /// </summary>
        private static SlowStatementTraceRecord Describe(
            in StatementCompletion completion
            , string shape
            , SlowStatementRuntimeSettings current
            , ProbeOutcome concluded
        )
        {
            Dictionary<string, object> fields = new();

            fields["StatementHash"] = shape;
            fields["BackendKind"] = completion.BackendKind;
            fields["BackendId"] = completion.BackendId;
            fields["CheckedAfterMs"] = current.AfterCancelDelayMs;
            fields["ProbeStatus"] = StatusWord(concluded.Status);

            // Alleen een geslaagde controle zegt of het achtergrondproces nog actief is.
            string active = concluded.Status == ProbeStatus.Ok
                && !string.Equals(concluded.Text, "unknown", StringComparison.OrdinalIgnoreCase)
                ? (string.Equals(concluded.Text, "active", StringComparison.OrdinalIgnoreCase) ? "yes" : "no")
                : "unknown";

            fields["BackendStillActive"] = active;

            if (concluded.Text is not null)
            {
                fields["BackendState"] = concluded.Text;
            }

            string message = FormattableString.Invariant($"After the {CauseWord(completion.Cause)} of statement {shape} the backend {completion.BackendId} is {(active == "yes" ? "still executing" : active == "no" ? "no longer executing" : "not known to be")} it.");

            return new SlowStatementTraceRecord(
                SlowStatementRecordKind.AfterCancelCheck
                , message
                , null
                , null
                , null
                , completion.ProviderName
                , completion.ProviderAlias
                , completion.TableName
                , fields
            );
        }

        /// <summary>
        /// Builds the record that reports suppressed records of earlier minutes and any eviction
        /// from the registry.
        /// </summary>
        private SlowStatementTraceRecord Describe(
            in StatementCompletion completion
            , SlowStatementRuntimeSettings current
            , long suppressed
            , SlowStatementEviction eviction
        )
        {
            Dictionary<string, object> fields = new();

            fields["Suppressed"] = suppressed;
            fields["LimitPerMinute"] = current.MaximumRecordsPerMinute;

            if (eviction is not null)
            {
                fields["Evicted"] = eviction.Removed;
                fields["EvictedSlowestMsUpTo"] = eviction.SlowestMsUpTo;
            }

            string message = FormattableString.Invariant($"Slow statements: {suppressed:N0} over the limit of {current.MaximumRecordsPerMinute:N0} records a minute in earlier minutes{(eviction is null ? string.Empty : $"; {eviction.Removed:N0} entries of the registry removed up to a slowest duration of {eviction.SlowestMsUpTo:N0} ms")}.");

            return new SlowStatementTraceRecord(
                SlowStatementRecordKind.Suppressed
                , message
                , null
                , null
                , null
                , completion.ProviderName
                , completion.ProviderAlias
                , null
                , fields
            );
        }

        /// <summary>
        /// Schrijft het eindbeeld: de geregistreerde statementvormen, de traagste
        /// eerst, en de statistieken per gegevensbron.
        /// </summary>
        /// <param name="owner">De eigenaar van de uitvoering.</param>
        /// <param name="executionOptions">De uitvoeringsopties.</param>
        /// <returns>
        /// <c>true</c> wanneer een eindbeeld is weggeschreven, anders <c>false</c>.
        /// </returns>
        /// <remarks>
        /// Wordt hoogstens één keer geschreven, ook wanneer het afsluiten via meerdere
        /// wegen verloopt.
        /// </remarks>
        public bool WriteSnapshot(GlobalState owner, ExecutionOptions executionOptions)
        {
            // The flag is set before the Enabled and emptiness checks. A first call that writes
            // nothing still uses up the single chance, and every later call returns false.
            if (Interlocked.CompareExchange(ref _snapshotWritten, 1, 0) != 0)
            {
                return false;
            }

            if (!_settings().Enabled)
            {
                return false;
            }

            // At most SNAPSHOT_MAXIMUM_ENTRIES shapes are written. The message still reports the
            // full registry count.
            IReadOnlyList<SlowStatementFigures> slowest = Statements.GetSlowest(SNAPSHOT_MAXIMUM_ENTRIES);
            IReadOnlyList<(string Provider, string Alias, ContainerFigures Figures)> containers = Containers.GetAll();

            // With nothing registered and no per-source statistics, no snapshot record is written.
            if (slowest.Count == 0 && containers.Count == 0)
            {
                return false;
            }

            List<Dictionary<string, object>> entries = new(slowest.Count);

            System.Text.StringBuilder message = new(
                slowest.Count == 0
                    ? FormattableString.Invariant($"Slow statements at the end of the process: none in the registry; {containers.Count:N0} data containers.")
                    : FormattableString.Invariant($"Slow statements at the end of the process: {slowest.Count:N0} of {Statements.Count:N0} entries, slowest first; {containers.Count:N0} data containers.")
            );

            foreach (SlowStatementFigures figures in slowest)
            {
                Dictionary<string, object> fields = new();
                PutFigures(fields, figures);
                entries.Add(fields);

                message.Append(FormattableString.Invariant($"\n  {figures.StatementHash}: {figures.Count:N0} times ({figures.FailureCount:N0} failed) between {figures.FirstSeenUtc:yyyy-MM-dd HH:mm:ss} and {figures.LastSeenUtc:yyyy-MM-dd HH:mm:ss} UTC, from {figures.MinMs:N0} to {figures.MaxMs:N0} ms, mean {figures.MeanMs:N0} ms"));
            }

            List<Dictionary<string, object>> containerFields = new(containers.Count);

            foreach ((string provider, string alias, ContainerFigures figures) in containers)
            {
                Dictionary<string, object> fields = new();

                fields["Provider"] = provider;
                fields["Alias"] = alias;
                fields["ContainerStatementCount"] = figures.Count;
                Put(fields, "PoolWaitMeanMs", figures.PoolWaitMeanMs);
                Put(fields, "PoolWaitStdDevMs", figures.PoolWaitStandardDeviationMs);
                Put(fields, "ToFirstRowMeanMs", figures.ToFirstRowMeanMs);
                Put(fields, "ToFirstRowStdDevMs", figures.ToFirstRowStandardDeviationMs);
                Put(fields, "FetchWaitMeanMs", figures.FetchWaitMeanMs);
                Put(fields, "DurationMeanMs", figures.DurationMeanMs);
                Put(fields, "DurationStdDevMs", figures.DurationStandardDeviationMs);
                Put(fields, "RowsMean", figures.RowsMean);
                containerFields.Add(fields);

                // NaN means are printed as they are in this message, while Put leaves them out of
                // the fields.
                message.Append(FormattableString.Invariant($"\n  {provider}@{alias}: {figures.Count:N0} statements, mean {figures.DurationMeanMs:N0} ms (standard deviation {figures.DurationStandardDeviationMs:N0} ms), pool wait mean {figures.PoolWaitMeanMs:N1} ms"));
            }

            // De gestructureerde vorm van het eindbeeld.
            Dictionary<string, object> fieldsOfSnapshot = new()
            {
                ["EntryCount"] = Statements.Count
                , ["EntriesWritten"] = slowest.Count
                , ["Entries"] = entries
                , ["Containers"] = containerFields
            };

            Record(
                owner
                , executionOptions
                , new SlowStatementTraceRecord(
                    SlowStatementRecordKind.Snapshot
                    , message.ToString()
                    , null
                    , slowest.Count
                    , null
                    , string.Empty
                    , string.Empty
                    , null
                    , fieldsOfSnapshot
                )
            );

            return true;
        }

        /// <summary>
        /// Builds the record for a shape whose lifetime in the registry has ended. Its duration is
        /// the slowest time seen, and its rows are the number of times seen.
        /// </summary>
        private SlowStatementTraceRecord Describe(
            in StatementCompletion completion
            , SlowStatementFigures figures
        )
        {
            Dictionary<string, object> fields = new();

            PutFigures(fields, figures);
            fields["Reason"] = "lifetime";

            string message = FormattableString.Invariant($"Statement {figures.StatementHash} not seen any more: {figures.Count:N0} times between {figures.FirstSeenUtc:yyyy-MM-dd HH:mm:ss} and {figures.LastSeenUtc:yyyy-MM-dd HH:mm:ss} UTC, from {figures.MinMs:N0} to {figures.MaxMs:N0} ms, mean {figures.MeanMs:N0} ms.");

            return new SlowStatementTraceRecord(
                SlowStatementRecordKind.EntryEnded
                , message
                , figures.MaxMs
                , figures.Count
                , null
                , completion.ProviderName
                , completion.ProviderAlias
                , null
                , fields
            );
        }

        /// <summary>
        /// Een uitzondering uit de diagnostiek: altijd geteld, en hooguit eenmaal in de
        /// minuut gemeld.
        /// </summary>
        /// <param name="owner">De eigenaar van de uitvoering.</param>
        /// <param name="executionOptions">De uitvoeringsopties.</param>
        /// <param name="completion">De beschrijving van de uitvoering.</param>
        /// <param name="exception">De uitzondering.</param>
        private void RecordFailure(
            GlobalState owner
            , ExecutionOptions executionOptions
            , in StatementCompletion completion
            , Exception exception
        )
        {
            // Every failure is counted, even those not reported. The count also appears in later
            // slow records.
            Interlocked.Increment(ref _internalFailures);

            try
            {
                DateTime now = _timeProvider.GetUtcNow().UtcDateTime;

                // At most one failure report per minute. The field starts at DateTime.MinValue, so
                // the first failure is always reported.
                if (now - _lastFailureEmittedUtc < _failureEmitInterval)
                {
                    return;
                }

                _lastFailureEmittedUtc = now;

                Dictionary<string, object> fields = new();
                // Only the exception type and message are reported, not the stack.
                fields["ExceptionType"] = exception.GetType().FullName;
                fields["Failures"] = InternalFailures;

                Record(
                    owner
                    , executionOptions
                    , new SlowStatementTraceRecord(
                        SlowStatementRecordKind.DiagnosticsFailed
                        , "The recording of slow statements failed: " + exception.Message
                        , null
                        , null
                        , null
                        , completion.ProviderName
                        , completion.ProviderAlias
                        , null
                        , fields
                    )
                );
            }
            catch (Exception)
            {
                // Ook het melden van de mislukking mag de uitvoering niet hinderen.
            }
        }

        #region begrenzing

        /// <summary>
        /// De minimale tijd tussen twee meldingen van een mislukking van de diagnostiek.
        /// </summary>
        private static readonly TimeSpan _failureEmitInterval = TimeSpan.FromMinutes(1);

        /// <summary>
        /// Het tijdstip van de laatst gemelde mislukking van de diagnostiek.
        /// </summary>
        private DateTime _lastFailureEmittedUtc = DateTime.MinValue;

        // Wordt bij elke aanvraag opnieuw gelezen, zodat een gewijzigde instelling direct geldt.
        private int RecordCeilingPerMinute => _settings().MaximumRecordsPerMinute;

        /// <summary>
        /// This is read on every probe request, like the record ceiling above.
        /// </summary>
        private int ProbeCeilingPerMinute => _settings().MaximumProbesPerMinute;
        #endregion
    }

    /// <summary>
    /// De uitkomst van het inkorten van het register.
    /// </summary>
    /// <param name="Removed">
    /// Het aantal verwijderde regels.
    /// </param>
    /// <param name="SlowestMsUpTo">
    /// De traagste duur, in ms, tot waar regels zijn verwijderd.
    /// </param>
    public sealed record class SlowStatementEviction(
        int Removed,
        double SlowestMsUpTo
    );
}
