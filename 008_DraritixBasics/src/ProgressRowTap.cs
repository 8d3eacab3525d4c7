namespace Draritix.Basics;

using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

/// <summary>
/// Adds interactive progress tracking to statement execution. Per statement step it counts the
/// rows that passed and keeps formatted cell texts of rows. It applies a pace throttle that can
/// release rows step by step, on a rate per second, or all at once. Steps are grouped into
/// registered group cards which share one control.
/// </summary>
public sealed class ProgressRowTap
    : DrabeDexExecutionRowTap
{
    /// <summary>
    /// Formats the cell texts of kept rows. May be null, in which case no row is ever formatted or
    /// kept.
    /// </summary>
    private readonly IProgressRowFormatter rowFormatter;

    /// <summary>
    /// Maximum number of rows kept.
    /// </summary>
    private const int MaximumRowsKept = 100;

    /// <summary>
    /// Controls per step id. The steps of a group card and the card itself share the card's control.
    /// </summary>
    private readonly ConcurrentDictionary<long, ProgressStepControl> controls =
        new();

    /// <summary>
    /// Throughput gates per step id, for steps without a shared control.
    /// </summary>
    private readonly ConcurrentDictionary<long, PaceGate> stepGates =
        new();

    /// <summary>
    /// Throughput gates per shared control of a group card.
    /// </summary>
    private readonly ConcurrentDictionary<ProgressStepControl, PaceGate> cardGates =
        new();

    /// <summary>
    /// The registered group cards, each collecting a number of actual query steps.
    /// </summary>
    private readonly List<RegisteredCard> cards =
        new();

    /// <summary>
    /// Steps which could not be attributed to a group card yet, with the number of registered cards
    /// at the time of the check. Re-checked once the number of registered cards grows.
    /// </summary>
    private readonly ConcurrentDictionary<long, int> unresolvedStepsAtCardCount =
        new();

    /// <summary>
    /// Number of group cards registered so far. Incremented once per registration.
    /// </summary>
    private volatile int cardCount;

    /// <summary>
    /// Pace of cards which do not have a specific one. Inherited is meaningless at statement level.
    /// </summary>
    private volatile int statementPace = (int)ProgressPace.FullSpeed;

    /// <summary>
    /// Rows to release per control by the latest release order, negative for all at once /
    /// continuously.
    /// </summary>
    private long rowsToReleasePerCard = -1;

    /// <summary>
    /// Bumped for every release order, so a control which did not apply the latest release order
    /// yet catches up with it.
    /// </summary>
    private long releaseGeneration = 1;

    /// <summary>
    /// True to format every row, even without a peek or freeze condition.
    /// </summary>
    private volatile bool peekEveryEdge;

    /// <summary>
    /// The owner and the execution options are not used here. Only the formatter is stored.
    /// </summary>
    public ProgressRowTap(
        GlobalState owner,
        ExecutionOptions executionOptions,
        IProgressRowFormatter rowFormatter)
    {
        this.rowFormatter = rowFormatter;
    }

    public ProgressPace StatementPace
    {
        get => (ProgressPace)this.statementPace;
        set => this.statementPace = (int)value;
    }

    /// <summary>
    /// True to format every row, even without a peek or freeze condition.
    /// </summary>
    public bool PeekEveryEdge
    {
        get => this.peekEveryEdge;
        set => this.peekEveryEdge = value;
    }

    /// <inheritdoc />
    public ProgressStepControl GetControl(
        GlobalState owner,
        ExecutionOptions executionOptions,
        long stepId)
    {
        // A new control starts out carrying the current release order, so a step created while
        // everything is frozen stays held until the next release.
        return this.controls.GetOrAdd(stepId, this.NewSyncedControl);
    }

    /// <inheritdoc />
    public ProgressStepControl FindControl(
        GlobalState owner,
        ExecutionOptions executionOptions,
        long stepId)
    {
        return this.controls.TryGetValue(stepId, out var control) ? control : null;
    }

    /// <inheritdoc />
    public ProgressStepControl GetGroupControl(
        GlobalState owner,
        ExecutionOptions executionOptions,
        ProgressNode card,
        long? anchorStepId,
        IReadOnlyList<SqlExecutionStep> steps)
    {
        RegisteredCard cardInfo;

        // Lookup and registration happen under one lock, so two callers cannot both register the
        // same card id.
        lock (this.cards)
        {
            cardInfo = this.cards.Find(registered => registered.Id == card.Id);

            if (cardInfo is null)
            {
                // A control that already exists for the card id is reused, so a freeze, pace or
                // release already set on the card itself is kept.
                var gate = this.FindControl(owner, executionOptions, card.Id) ?? this.NewSyncedControl(card.Id);

                gate.IsShared = true;

                cardInfo = new RegisteredCard(
                    card.Id,
                    anchorStepId,
                    card.Kind,
                    card.StepDescription,
                    card.StepParameters,
                    card.DataContainerAlias,
                    gate);

                this.cards.Add(cardInfo);

                // This is only raised after the card is in the list. Steps parked at the old count
                // are then rechecked against a list that already holds the card.
                this.cardCount++;
            }
        }

        // Every step not yet attributed to the card is moved over, and its rows out are added to
        // the rows collected for the card.
        var collected = 0L;

        foreach (var step in steps)
        {
            // A step already mapped to this card is skipped, so calling this again for the same
            // steps does not count their rows twice.
            if (!this.controls.TryGetValue(step.Id, out var mapped) ||
                !ReferenceEquals(mapped, cardInfo.Gate))
            {
                // Takes the larger of the final and the running count. For example, RowsOut 40 and
                // RowsOutSoFar 55 add 55, and a null RowsOut with 12 so far adds 12.
                collected += Math.Max(
                    step.RowsOut ?? 0,
                    step.RowsOutSoFar);

                this.controls[step.Id] = cardInfo.Gate;
            }
        }

        // The card id itself maps to the shared control as well, so a lookup by card id finds the
        // same control as its steps.
        this.controls[card.Id] = cardInfo.Gate;

        // This is set from the rows of the steps newly moved in this call only. Steps that were
        // already mapped add nothing.
        cardInfo.Gate.SetRowsOut(collected);

        return cardInfo.Gate;
    }

    /// <summary>
    /// Attributes a step to a registered group card. Returns null while the step could not be
    /// attributed yet; it is then re-checked only once a new card has been registered.
    /// </summary>
    private ProgressStepControl TryResolveCard(
        GlobalState owner,
        ExecutionOptions executionOptions,
        SqlExecutionStep step)
    {
        // The count is read once before the checks. A card registered during the scan then raises
        // the count above the stored value, and the step is rechecked next time.
        var cardCount = this.cardCount;

        // This skips the scan and the classifier call for a step already found to have no card at
        // the current card count.
        if (this.unresolvedStepsAtCardCount.TryGetValue(step.Id, out var checkedAtCardCount) &&
            checkedAtCardCount == cardCount)
        {
            return null;
        }

        RegisteredCard[] snapshot;

        // The scan runs on a copy, so GetGroupControl can register cards meanwhile without
        // changing the list being enumerated.
        lock (this.cards)
        {
            snapshot = this.cards.ToArray();
        }

        var kind = ProgressOperatorClassifier.GetKind(
            owner,
            executionOptions,
            step);

        var galvoDor = step.LoggedSessionGalvoDor;
        var sourcedName = galvoDor.GetFirstDataContainerAlias();

        foreach (var card in snapshot)
        {
            if (card.Kind != kind ||
                !string.Equals(card.Description, step.Description, StringComparison.Ordinal) ||
                !string.Equals(card.Parameters, step.Parameters, StringComparison.Ordinal))
            {
                continue;
            }

            // The data container alias only rules a card out when both sides have an alias. A
            // missing alias on either side matches any card.
            if (sourcedName is not null &&
                card.SourcedName is not null &&
                !string.Equals(sourcedName, card.SourcedName, StringComparison.OrdinalIgnoreCase))
            {
                continue;
            }

            if (!IsUnderAnchor(step, card.AnchorStepId))
            {
                continue;
            }

            // GetOrAdd keeps a control that another thread has mapped meanwhile, so the step is
            // not moved between controls in a race.
            return this.controls.GetOrAdd(step.Id, card.Gate);
        }

        // Re-check this step once more cards are registered.
        this.unresolvedStepsAtCardCount[step.Id] = cardCount;

        return null;
    }

    /// <summary>
    /// True when <paramref name="step"/> lies underneath the given step id in the execution step
    /// tree. False without a given step id.
    /// </summary>
    private static bool IsUnderAnchor(
        SqlExecutionStep step,
        long? anchorStepId)
    {
        // A card registered without an anchor step never matches any step through TryResolveCard.
        // Its steps are only attached when passed to GetGroupControl.
        if (!anchorStepId.HasValue)
        {
            return false;
        }

        // Only ancestors are checked. The anchor step itself does not count as lying under its own
        // id.
        for (var chainParent = step.Parent; chainParent is not null; chainParent = chainParent.Parent)
        {
            if (chainParent.Id == anchorStepId.Value)
            {
                return true;
            }
        }

        return false;
    }

    public IReadOnlyDictionary<long, ProgressStepControl> GetControls(
        GlobalState owner,
        ExecutionOptions executionOptions)
    {
        // A snapshot.
        return new Dictionary<long, ProgressStepControl>(this.controls);
    }

    /// <inheritdoc />
    public void FreezeEverything(
        GlobalState owner,
        ExecutionOptions executionOptions,
        bool frozen)
    {
        // The statement pace becomes the single source. Every control is reset to Inherited below,
        // which also drops the pace and freeze set on individual cards.
        this.StatementPace = frozen ? ProgressPace.Frozen : ProgressPace.FullSpeed;

        foreach (var pair in this.controls)
        {
            pair.Value.Pace = ProgressPace.Inherited;
        }

        // Zero holds every row. Minus one releases without limit, which CheckPause treats as
        // passing once it is synced.
        this.InitiateRelease(owner, executionOptions, frozen ? 0 : -1);
    }

    /// <summary>
    /// Orders the release of the given number of rows per control and bumps the release
    /// generation, so every control picks up the new order.
    /// </summary>
    private void InitiateRelease(
        GlobalState owner,
        ExecutionOptions executionOptions,
        long rowsToReleasePerCard)
    {
        // The amount is written before the generation is raised. A control that sees the new
        // generation therefore reads the new amount.
        Interlocked.Exchange(
            ref this.rowsToReleasePerCard,
            rowsToReleasePerCard);

        Interlocked.Increment(ref this.releaseGeneration);
    }

    /// <summary>
    /// Applies the latest release order to a control, if it has not applied it yet.
    /// </summary>
    private void SyncRelease(
        GlobalState owner,
        ExecutionOptions executionOptions,
        ProgressStepControl control)
    {
        var generation = Interlocked.Read(ref this.releaseGeneration);

        // Each control applies a release order at most once. Its remaining RowsToRelease is not
        // reset by later checks under the same generation.
        if (control.ReleaseGeneration == generation)
        {
            return;
        }

        control.ReleaseGeneration = generation;
        control.RowsToRelease = Interlocked.Read(ref this.rowsToReleasePerCard);
    }

    /// <inheritdoc />
    public void Step(
        GlobalState owner,
        ExecutionOptions executionOptions,
        long? stepId,
        long rowCount)
    {
        if (stepId.HasValue)
        {
            var control = GetControl(owner, executionOptions, stepId.Value);
            // A targeted release sets the amount directly and marks the control as up to date, so
            // SyncRelease does not overwrite it with the statement-wide order.
            control.RowsToRelease = rowCount;
            control.ReleaseGeneration = Interlocked.Read(ref this.releaseGeneration);

            return;
        }

        // Without a step, release rowCount rows on every control.
        this.InitiateRelease(owner, executionOptions, rowCount);
    }

    /// <inheritdoc />
    public async ValueTask OnStepStartingAsync(
        GlobalState owner,
        ExecutionOptions executionOptions,
        SqlExecutionStep sqlExecutionStep,
        CancellationToken cancellationToken)
    {
        // Attribution is only tried when cards exist and the step has no control yet, so the
        // common case costs no classifier call.
        if (this.cardCount > 0 &&
            this.FindControl(owner, executionOptions, sqlExecutionStep.Id) is null)
        {
            // Try to attribute the step to a group card as soon as it starts.
            this.TryResolveCard(owner, executionOptions, sqlExecutionStep);
        }

        // Polls every 100 ms until the step is released or unfrozen. On cancellation it returns
        // without an error.
        while (this.CheckPause(owner, executionOptions, sqlExecutionStep, false))
        {
            if (cancellationToken.IsCancellationRequested)
            {
                return;
            }

            await this.Sleep(owner, executionOptions, sqlExecutionStep, 100, cancellationToken)
                .ConfigureAwait(false);
        }
    }

    /// <inheritdoc />
    public ValueTask<SqlExecutionRowTapVerdict> OnRowOutAsync(
        GlobalState owner,
        ExecutionOptions executionOptions,
        SqlExecutionStep sqlExecutionStep,
        object row,
        CancellationToken cancellationToken)
    {
        var control = this.FindControl(owner, executionOptions, sqlExecutionStep.Id);

        // A row from a step not yet attributed tries the cards again. TryResolveCard makes this
        // cheap while the card count stays the same.
        if (control is null &&
            this.cardCount > 0)
        {
            control = this.TryResolveCard(owner, executionOptions, sqlExecutionStep);
        }

        var frozen = this.CheckPause(owner, executionOptions, sqlExecutionStep, true);

        // The typical case: not frozen and no pace, so no async state machine is needed.
        if (!frozen &&
            this.GetEffectivePerSecond(owner, executionOptions, control) <= 0d)
        {
            return ValueTask.FromResult(
                this.RecordRow(owner, executionOptions, sqlExecutionStep, row, control));
        }

        // The async path is only taken when frozen or when a pace is set.
        return this.RecordRowAsync(owner, executionOptions, sqlExecutionStep, row, control, frozen, cancellationToken);
    }

    /// <summary>
    /// Cold path of <see cref="OnRowOutAsync"/>: waits while frozen and gates on throughput before
    /// recording the row.
    /// </summary>
    private async ValueTask<SqlExecutionRowTapVerdict> RecordRowAsync(
        GlobalState owner,
        ExecutionOptions executionOptions,
        SqlExecutionStep sqlExecutionStep,
        object row,
        ProgressStepControl control,
        bool frozen,
        CancellationToken cancellationToken)
    {
        while (frozen)
        {
            if (cancellationToken.IsCancellationRequested)
            {
                // On cancellation the row is passed without being recorded or counted.
                return SqlExecutionRowTapVerdict.Pass;
            }

            await this.Sleep(owner, executionOptions, sqlExecutionStep, 100, cancellationToken)
                .ConfigureAwait(false);

            // The control might also have been attributed meanwhile, so look it up again.
            control = this.FindControl(owner, executionOptions, sqlExecutionStep.Id);

            frozen = this.CheckPause(owner, executionOptions, sqlExecutionStep, true);
        }

        var perSecond = this.GetEffectivePerSecond(owner, executionOptions, control);

        if (perSecond > 0)
        {
            // Shared across the steps of a card, each card having its own; other steps have a gate
            // of their own.
            var gate = control is { IsShared: true }
                ? this.cardGates.GetOrAdd(control, static _ => new PaceGate())
                : this.stepGates.GetOrAdd(sqlExecutionStep.Id, static _ => new PaceGate());

            int wait;

            // The wait is recomputed after each sleep, since other rows sharing the gate may have
            // used the freed token.
            while ((wait = gate.GetWaitMilliseconds(perSecond)) > 0)
            {
                if (cancellationToken.IsCancellationRequested)
                {
                    return SqlExecutionRowTapVerdict.Pass;
                }

                await this.Sleep(owner, executionOptions, sqlExecutionStep, wait, cancellationToken)
                    .ConfigureAwait(false);
            }
        }

        return this.RecordRow(owner, executionOptions, sqlExecutionStep, row, control);
    }

    /// <summary>
    /// Registers the row at the step itself and, when the row is to be kept for presentation, keeps it.
    /// </summary>
    private SqlExecutionRowTapVerdict RecordRow(
        GlobalState owner,
        ExecutionOptions executionOptions,
        SqlExecutionStep sqlExecutionStep,
        object row,
        ProgressStepControl control)
    {
        // Step level counter.
        var ordinal = sqlExecutionStep.RegisterRowOut(owner, executionOptions);

        // Without a control and without peek-every mode, only the step counter is raised. No
        // control is created for every step.
        if (control is null &&
            !this.PeekEveryEdge)
        {
            return SqlExecutionRowTapVerdict.Pass;
        }

        control ??= this.GetControl(owner, executionOptions, sqlExecutionStep.Id);

        control.BeginPeek();

        // A shared control counts the rows of the whole card; an unshared one uses the step count.
        var shownOrdinal = control.IsShared
            ? control.RegisterRow(1)
            : ordinal;

        var freezeConfigured = control.FreezeOnValue is not null;

        // Only format when someone peeks or a freeze value is configured, so no row is formatted for
        // nothing.
        if ((control.IsPeeking ||
             this.PeekEveryEdge ||
             freezeConfigured) &&
            this.rowFormatter is not null)
        {
            // The column names are determined lazily, so once per control only.
            control.PeekColumnNames ??= this.rowFormatter.GetColumnNames(
                owner,
                executionOptions,
                sqlExecutionStep);

            var values = this.rowFormatter.Format(
                owner,
                executionOptions,
                sqlExecutionStep,
                row);

            control.KeepRow(
                owner,
                executionOptions,
                values);

            // Freeze on arrival. Evaluated after KeepRow, so the matching row has been kept.
            if (this.MatchesFreezeOn(
                    owner,
                    executionOptions,
                    control,
                    values))
            {
                control.Pace = ProgressPace.Frozen;

                // Cancel any pending release order at once.
                control.RowsToRelease = 0;
            }
        }

        // Countdown towards the freeze.
        if (control.FreezeAfterRows >= 0 &&
            shownOrdinal >= control.FreezeAfterRows)
        {
            control.Pace = ProgressPace.Frozen;
            control.RowsToRelease = 0;
            control.FreezeAfterRows = -1;
        }

        // A stop fires on every row from that ordinal on, because StopAfterRows is not reset.
        if (control.StopAfterRows >= 0 &&
            shownOrdinal >= control.StopAfterRows)
        {
            return SqlExecutionRowTapVerdict.Stop;
        }

        return SqlExecutionRowTapVerdict.Pass;
    }

    /// <summary>
    /// Evaluates the configured freeze condition against the formatted cell texts of one row.
    /// </summary>
    private bool MatchesFreezeOn(
        GlobalState owner,
        ExecutionOptions executionOptions,
        ProgressStepControl control,
        string[] values)
    {
        if (!control.FreezeOnColumn.HasValue ||
            control.FreezeOnValue is null)
        {
            return false;
        }

        var position = control.FreezeOnColumn.Value;

        // A column position outside the formatted row never matches and never throws.
        if (position < 0 ||
            position >= values.Length)
        {
            return false;
        }

        var value = values[position] ?? string.Empty;

        return control.FreezeComparison switch
        {
            ProgressFreezeComparison.Contains =>
                value.IndexOf(control.FreezeOnValue, StringComparison.OrdinalIgnoreCase) >= 0,
            ProgressFreezeComparison.GreaterThan =>
                string.Compare(value, control.FreezeOnValue, StringComparison.OrdinalIgnoreCase) > 0,
            ProgressFreezeComparison.LessThan =>
                string.Compare(value, control.FreezeOnValue, StringComparison.OrdinalIgnoreCase) < 0,
            _ =>
                string.Equals(value, control.FreezeOnValue, StringComparison.OrdinalIgnoreCase),
        };
    }

    /// <summary>
    /// Waits the requested number of milliseconds and registers the pause as sleep time on the step
    /// with message code itgenqtp010. Nothing is registered when cancelled.
    /// </summary>
    private async ValueTask Sleep(
        GlobalState owner,
        ExecutionOptions executionOptions,
        SqlExecutionStep sqlExecutionStep,
        int requestedMilliSeconds,
        CancellationToken cancellationToken)
    {
        // Measured in wall clock time, so the recorded actual time can differ from the requested
        // time, for example through timer resolution.
        var started = DateTime.UtcNow;

        try
        {
            await Task.Delay(requestedMilliSeconds, cancellationToken)
                .ConfigureAwait(false);
        }
        catch (OperationCanceledException)
        {
            // A cancelled wait records no sleep time at all, not even the part already waited.
            return;
        }

        var ended = DateTime.UtcNow;

        sqlExecutionStep.RegisterSleepTime(
            owner,
            executionOptions,
            requestedMilliSeconds,
            (ended - started).TotalMilliseconds,
            "itgenqtp010",
            "held by the user",
            null,
            null,
            started,
            ended);
    }

    /// <summary>
    /// Pace in rows per second to apply now. Non positive if no pace is in effect.
    /// </summary>
    private double GetEffectivePerSecond(
        GlobalState owner,
        ExecutionOptions executionOptions,
        ProgressStepControl control)
    {
        var pace = control?.Pace ?? ProgressPace.Inherited;

        if (pace == ProgressPace.Inherited)
        {
            pace = this.StatementPace;
        }

        // Frozen, Off and any other value give zero, which means no rate limit. Freezing is
        // handled only by CheckPause.
        return pace switch
        {
            ProgressPace.OnePerSecond => 1,
            ProgressPace.TenPerSecond => 10,
            ProgressPace.HundredPerSecond => 100,
            ProgressPace.ThousandPerSecond => 1000,
            ProgressPace.TenThousandPerSecond => 10000,
            _ => 0,
        };
    }

    /// <summary>
    /// True when the step is frozen now. <paramref name="onlyRelease"/> is true for a row: then only
    /// rows left to release let it pass. When false, any release lets it pass, except a continuous
    /// release on a data stream step.
    /// </summary>
    private bool CheckPause(
        GlobalState owner,
        ExecutionOptions executionOptions,
        SqlExecutionStep sqlExecutionStep,
        bool onlyRelease)
    {
        var control = this.FindControl(owner, executionOptions, sqlExecutionStep.Id);

        var pace = control?.Pace ?? ProgressPace.Inherited;

        if (pace == ProgressPace.Inherited)
        {
            pace = this.StatementPace;
        }

        if (pace != ProgressPace.Frozen)
        {
            return false;
        }

        // A control is only created here when frozen, so a step that is not frozen never gets a
        // control from this check.
        if (control is null)
        {
            // Created so the release orders can be attached to it too.
            control = this.GetControl(owner, executionOptions, sqlExecutionStep.Id);
        }

        this.SyncRelease(
            owner,
            executionOptions,
            control);

        // For a row, only a positive amount lets it pass. A continuous release (negative) passes
        // rows only when the statement or control is no longer Frozen.
        if (onlyRelease &&
            control.RowsToRelease > 0)
        {
            return false;
        }

        if (!onlyRelease &&
            control.RowsToRelease != 0)
        {
            // Released, continuously or with rows left to release.
            if (control.RowsToRelease > 0 ||
                !IsDataStreamRow(sqlExecutionStep))
            {
                return false;
            }
        }

        return true;
    }

    /// <summary>
    /// True when the step writes to a data container or synchronizes.
    /// </summary>
    private static bool IsDataStreamRow(
        SqlExecutionStep sqlExecutionStep)
    {
        return sqlExecutionStep.Kind is
            SqlExecutionStepKind.DataContainerWrite or
            SqlExecutionStepKind.Synchronize;
    }

    /// <summary>
    /// A control which carries the current release order already, so a step which is attributed
    /// afterwards is still held back by it.
    /// </summary>
    private ProgressStepControl NewSyncedControl(
        long stepId)
    {
        var control = new ProgressStepControl();

        control.ReleaseGeneration = Interlocked.Read(ref this.releaseGeneration);
        control.RowsToRelease = Interlocked.Read(ref this.rowsToReleasePerCard);

        return control;
    }

    /// <summary>
    /// A group card registered for this statement, caching the decisive attributes of its planned
    /// query step so the card can be selected without any lookup on the plan tree later on.
    /// </summary>
    private sealed class RegisteredCard
    {
        public long Id { get; }

        public long? AnchorStepId { get; }

        public ProgressOperatorKind Kind { get; }

        public string Description { get; }

        public string Parameters { get; }

        public string? SourcedName { get; }

        public ProgressStepControl Gate { get; }

        public RegisteredCard(
            long id,
            long? anchorStepId,
            ProgressOperatorKind kind,
            string description,
            string parameters,
            string? sourcedName,
            ProgressStepControl gate)
        {
            this.Id = id;
            this.AnchorStepId = anchorStepId;
            this.Kind = kind;
            this.Description = description;
            this.Parameters = parameters;
            this.SourcedName = sourcedName;
            this.Gate = gate;
        }
    }

    /// <summary>
    /// A throughput gate, serializing the pauses of the concurrent rows of a step or a card.
    /// </summary>
    private sealed class PaceGate
    {
        private readonly object locker = new();

        private double tokens;

        private DateTime lastRelease = DateTime.UtcNow;

        /// <summary>
        /// Zero when a row may pass now, otherwise the milliseconds to wait before the next one.
        /// </summary>
        public int GetWaitMilliseconds(
            double perSecond)
        {
            lock (this.locker)
            {
                var now = DateTime.UtcNow;

                // Token bucket: the tokens refill at perSecond per elapsed second and are capped
                // at one second's worth. At 10 per second, up to 10 rows can pass in a burst after
                // an idle second.
                this.tokens = Math.Min(
                    perSecond,
                    this.tokens + ((now - this.lastRelease).TotalSeconds * perSecond));

                this.lastRelease = now;

                if (this.tokens >= 1.0)
                {
                    this.tokens -= 1.0;

                    return 0;
                }

                // This is the time until the missing part of a token refills. At 10 per second
                // with 0.25 tokens, ceil(0.75 * 1000 / 10) gives a wait of 75 ms.
                return (int)Math.Ceiling((1.0 - this.tokens) * 1000 / perSecond);
            }
        }
    }
}
