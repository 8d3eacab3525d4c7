using System;

using Draritix.Basics;

namespace Draritix.Data;

/// <summary>
/// One object the background predictor advises fetching ahead of need.
///
/// <para>
/// A candidate names an object and a partition but carries no connection: the
/// data provider hands back its own tables, whose connection is reachable
/// through <c>ObjectDefinition.DataConnection</c>, so the provider attaches
/// that when the candidate comes back from <c>GetPreemptiveLoadCandidates</c>.
/// Host data containers therefore report candidates across every data source
/// they carry.
/// </para>
/// </summary>
public sealed class PreemptiveLoadCandidate
  {
  private readonly ObjectDefinition _objectDefinition;
  private readonly PreemptiveLoadKind            _kind;
  private readonly PreemptiveLoadPartitionScope _partitionScope;
  private readonly string?                                       _partitionCode;
  private readonly PreemptiveLoadPriority                    _priority;
  private readonly long?                         _estimatedCallCount;
  private readonly long?                         _estimatedRowCount;
  private readonly long?                         _maximumNumberOfRows;
  private readonly bool                                       _includeOnFirstUse;
  private readonly double                        _freshnessAgeSec;
  private readonly double                        _prior;

  /// <summary>
  /// The fields from here on are set after construction by the predictor, journal or provider, so
  /// they stay mutable while the constructor arguments are read-only.
  /// </summary>
  private bool                                               _isKeptOnlyWhenReadWhole;
  private long                                               _id;
  private string?                                _dataContainerAlias;
  private IDataProvider?                                     _provider;
  private PreemptiveLoadAdvisor?                             _advisor;
  private string?                                _advisorContext;
  private long?                                  _hintedMaximumNumberOfRows;
  private bool                                               _hintedWholeSet;
  private DateTime?                              _interestUntilUtc;
  private double                                             _score;
  private double                                             _scoreFromPrior;
  private double                                             _scoreFromHint;
  private double                                             _scoreFromJournal;

  /// <summary>
  /// Creates a pre-emptive load candidate.
  /// </summary>
  /// <exception cref="DraritixSystemException">
  /// When <paramref name="objectDefinition"/> is null, or when the candidate
  /// covers one partition but names none.
  /// </exception>
  public PreemptiveLoadCandidate(
    GlobalState              owner,
    ExecutionOptions         executionOptions,
    ObjectDefinition         objectDefinition,
    PreemptiveLoadKind                     kind,
    PreemptiveLoadPartitionScope    partitionScope,
    string?                                partitionCode,
    PreemptiveLoadPriority                 priority,
    long?                      estimatedCallCount,
    long?                      estimatedRowCount,
    long?                      maximumNumberOfRows,
    bool                                   includeOnFirstUse,
    double                     freshnessAgeSec,
    double                     prior
    )
    {
    // The object definition is required because ToString and the partition key read its TableName.
    if (objectDefinition is null)
      {
      throw new DraritixSystemException(
        owner,
        executionOptions,
        "itgenple001",
        "A pre-emptive load candidate without an object states nothing that can be fetched.");
      }

    // A single-partition scope without a code cannot be resolved by the provider, so this case is
    // refused when the candidate is created rather than when it is acted on.
    if (partitionScope == PreemptiveLoadPartitionScope.One
        && string.IsNullOrEmpty(partitionCode))
      {
      throw new DraritixSystemException(
        owner,
        executionOptions,
        "itgenple002",
        "A pre-emptive load candidate on object '{0}' covers one partition, but names none.".FormatSafe(objectDefinition.TableName));
      }

    _objectDefinition         = objectDefinition;
    _kind                     = kind;
    _partitionScope           = partitionScope;
    _partitionCode            = partitionCode;
    _priority                 = priority;
    _estimatedCallCount       = estimatedCallCount;
    _estimatedRowCount        = estimatedRowCount;
    _maximumNumberOfRows      = maximumNumberOfRows;
    _includeOnFirstUse        = includeOnFirstUse;
    _freshnessAgeSec          = freshnessAgeSec;
    // The prior is clamped into [0, 1]; for example 1.4 becomes 1 and -0.2 becomes 0. A NaN passes
    // through unchanged, because Math.Min and Math.Max propagate NaN.
    _prior                    = Math.Max(0, Math.Min(1, prior));
    }

  /// <summary>
  /// The object now known to be worth fetching.
  /// </summary>
  public ObjectDefinition ObjectDefinition
    {
    get => _objectDefinition;
    }

  /// <summary>
  /// Whether to download the object wholly or only part of it.
  /// </summary>
  public PreemptiveLoadKind Kind
    {
    get => _kind;
    }

  /// <summary>
  /// Whether the fetch covers the whole object or the partition named in
  /// <see cref="PartitionCode"/>.
  /// </summary>
  public PreemptiveLoadPartitionScope PartitionScope
    {
    get => _partitionScope;
    }

  /// <summary>
  /// The partition to fetch when <see cref="PartitionScope"/> is
  /// <c>Partition</c>; otherwise <c>null</c>.
  ///
  /// <para>
  /// Resolving the code to a concrete partition is left to the provider, which
  /// has the <c>PartitionDefinition</c> the code belongs to.
  /// </para>
  /// </summary>
  public string? PartitionCode
    {
    get => _partitionCode;
    }

  /// <summary>
  /// How urgent the fetch is.
  /// </summary>
  public PreemptiveLoadPriority Priority
    {
    get => _priority;
    }

  /// <summary>
  /// Remote calls the fetch is expected to save, where the object's cost model
  /// says how many calls filling its cache takes.
  ///
  /// <para>
  /// <c>null</c> where it does not: the provider counted remote calls itself
  /// (as Dynamics AX does), or the object's calls are not amenable to counting
  /// at all.
  /// </para>
  /// </summary>
  public long? EstimatedCallCount
    {
    get => _estimatedCallCount;
    }

  /// <summary>
  /// Rows the fetch is expected to add, where the object's row model or the
  /// object's own cache knowledge says how many. <c>null</c> where neither
  /// applies.
  /// </summary>
  public long? EstimatedRowCount
    {
    get => _estimatedRowCount;
    }

  /// <summary>
  /// The largest result the provider is willing to hold for one whole-object
  /// fetch; <c>null</c> for no limit.
  ///
  /// <para>
  /// The provider enforces the limit itself, because only the provider knows
  /// what a whole-object fetch of its object costs: an OData provider answers
  /// with an error, a finance and operations provider streams the result to a
  /// temporary file.
  /// </para>
  /// </summary>
  public long? MaximumNumberOfRows
    {
    get => _maximumNumberOfRows;
    }

  /// <summary>
  /// Whether the candidate qualifies without any recorded use.
  ///
  /// <para>
  /// True for a whole-object fetch of an object the platform keeps entirely in
  /// memory anyway: downloading it costs one call, occupies nothing further,
  /// and saves the wait the first read would otherwise spend. There is no
  /// journal evidence for it because its reads are answered from memory, so
  /// without this flag the advisor could never start an object from the cold.
  /// </para>
  /// </summary>
  public bool IncludeOnFirstUse
    {
    get => _includeOnFirstUse;
    }

  /// <summary>
  /// How old the freshest cached data for this exact fetch is, in seconds;
  /// 0, when nothing usable is cached.
  ///
  /// <para>
  /// Determines how soon a refresh is worthwhile, independently of any hint by
  /// the object.
  /// </para>
  /// </summary>
  public double FreshnessAgeSec
    {
    get => _freshnessAgeSec;
    }

  /// <summary>
  /// The empirical rate at which intercepted calls on this object have
  /// occurred before: the share of the journal's historical windows in which
  /// the object was read at all, from 0 to 1.
  ///
  /// <para>
  /// This is the predictor's belief that the object is intercepted at all,
  /// before any evidence about the current moment is taken into account; the
  /// advisor starts from it as its prior and updates it with what the current
  /// window shows. It is 0 when the object has no recorded use.
  /// </para>
  /// </summary>
  public double Prior
    {
    get => _prior;
    }

  /// <summary>
  /// Whether the prepared query keeps its local evaluator because it orders
  /// rows or answers over a group; see
  /// <c>PreemptiveLoadRequest.KeepLocalEvaluatorOnlyWhenReadWhole</c>.
  /// </summary>
  public bool IsKeptOnlyWhenReadWhole
    {
    get
      {
      return _isKeptOnlyWhenReadWhole;
      }
    set
      {
      _isKeptOnlyWhenReadWhole = value;
      }
    }

  /// <summary>
  /// Identifier under which the candidate was last predicted and acted on;
  /// 0 for a candidate that was never recorded.
  ///
  /// <para>
  /// Assigned by the journal when the candidate is predicted, so the eventual
  /// outcome can be attributed to the prediction it follows and the learning
  /// knows which hypothesis it confirms or refutes. It is an identifier of the
  /// act the candidate describes, not a database key: a journal-less host
  /// leaves it at 0 and the act goes unrecorded.
  /// </para>
  /// </summary>
  public long Id
    {
    get
      {
      return _id;
      }
    set
      {
      _id = value;
      }
    }

  /// <summary>
  /// The data container the act runs in; stamped by the predictor, which
  /// carries one call per container it queries.
  ///
  /// <para>
  /// The journal keys each Finance and Operations date partition of an object
  /// by partition and container, so an object one container downloads may be
  /// complete while another has only fetched part of it. The partition scope
  /// and code decide which partition the act concerns. <c>null</c> where the
  /// container did not name itself.
  /// </para>
  /// </summary>
  public string? DataContainerAlias
    {
    get
      {
      return _dataContainerAlias;
      }
    set
      {
      _dataContainerAlias = value;
      }
    }

  /// <summary>
  /// The data provider the candidate's object belongs to, so the act runs in
  /// the same provider and connection that served the traffic; stamped by the
  /// predictor alongside the container.
  ///
  /// <para>
  /// <c>null</c> until stamped, in which case the act runs in a container fresh
  /// from the candidate's connection: enough for a coordinator that tracks no
  /// traffic, and for any provider whose preemption acts need no more than a
  /// connection.
  /// </para>
  /// </summary>
  public IDataProvider? Provider
    {
    get
      {
      return _provider;
      }
    set
      {
      _provider = value;
      }
    }

  /// <summary>
  /// The advisor that proposed this candidate, so the act runs on the advisor
  /// that proposed it rather than wherever the host happens to keep one.
  ///
  /// <para>
  /// <c>null</c> until stamped, in which case the act falls back on
  /// acquisition order: the advisor in the container it runs in, then the
  /// provider's, then the connection's. A candidate proposed by the operator's
  /// advisor is acted on there; one from the platform's prognosis in the
  /// platform's; only a candidate proposed by the same advisor the act runs
  /// on uses the fallback order, and that is the only case where it may.
  /// </para>
  /// </summary>
  public PreemptiveLoadAdvisor? Advisor
    {
    get
      {
      return _advisor;
      }
    set
      {
      _advisor = value;
      }
    }

  /// <summary>
  /// The advisor's own dimension of the prediction this candidate serves; this
  /// is for the advisor alone, and nothing else may interpret it.
  ///
  /// <para>
  /// Handed back opaquely to <see cref="PreemptiveLoadAdvisor.Observe"/> and to
  /// <see cref="PreemptiveLoadAdvisor.InStrengthTime"/> so that the advisor to
  /// which the outcome belongs can recover its accounting: the operator's
  /// holds the remote calls of its operation, the platform's holds a key
  /// identifying the call on the service the platform adapts. Carried on the
  /// <c>PreemptiveLoadAdvice</c> that produced the candidate; <c>null</c> for a
  /// candidate the advisor issued on its own.
  /// </para>
  /// </summary>
  public string? AdvisorContext
    {
    get
      {
      return _advisorContext;
      }
    set
      {
      _advisorContext = value;
      }
    }

  /// <summary>
  /// The number of rows the object's hint predicted, stamped by the
  /// <see cref="PreemptiveLoadPredictor"/> when it queried the object and
  /// carried forward to the act it advises; <c>null</c> where the object
  /// offered no hint or none applied.
  /// </summary>
  public long? HintedMaximumNumberOfRows
    {
    get
      {
      return _hintedMaximumNumberOfRows;
      }
    set
      {
      _hintedMaximumNumberOfRows = value;
      }
    }

  /// <summary>
  /// Whether the object's hint predicted that these objects would all be read
  /// at that moment, carried forward to the act it advises.
  /// </summary>
  public bool HintedWholeSet
    {
    get
      {
      return _hintedWholeSet;
      }
    set
      {
      _hintedWholeSet = value;
      }
    }

  /// <summary>
  /// Until when the object asks to retain the data pre-emptively loaded for
  /// the window this candidate advises, in UTC; <c>null</c> where the object
  /// asks nothing, in which case eviction stays LRU-only
  /// (see <c>PreemptiveLoadRequest.InterestUntilUtc</c>).
  /// </summary>
  public DateTime? InterestUntilUtc
    {
    get
      {
      return _interestUntilUtc;
      }
    set
      {
      _interestUntilUtc = value;
      }
    }

  /// <summary>
  /// The score the candidate received in the predictor's ranked output, from
  /// 0 (not worth the load) to 1 (clearly worth it); assigned by the
  /// predictor, 0 before it ranks the candidates.
  ///
  /// <para>
  /// The three components it combines are kept as
  /// <see cref="ScoreFromPrior"/>, <see cref="ScoreFromHint"/> and
  /// <see cref="ScoreFromJournal"/>, so the advice predicted for the window
  /// can be examined afterwards. They are 0 before the predictor ranks the
  /// candidates.
  /// </para>
  /// </summary>
  public double Score
    {
    get
      {
      return _score;
      }
    set
      {
      _score = value;
      }
    }

  /// <summary>
  /// The score the candidate's object's reporter gave it, from [0, 1]; 0
  /// before it is assigned.
  /// </summary>
  public double ScoreFromPrior
    {
    get
      {
      return _scoreFromPrior;
      }
    set
      {
      _scoreFromPrior = value;
      }
    }

  /// <summary>
  /// The score the candidate's object's hint gave it, from [0, 1]; 0 before
  /// it is assigned.
  /// </summary>
  public double ScoreFromHint
    {
    get
      {
      return _scoreFromHint;
      }
    set
      {
      _scoreFromHint = value;
      }
    }

  /// <summary>
  /// The score the candidate's object's access journal gave it, from
  /// [0, 1]; 0 before it is assigned.
  /// </summary>
  public double ScoreFromJournal
    {
    get
      {
      return _scoreFromJournal;
      }
    set
      {
      _scoreFromJournal = value;
      }
    }

  public override string ToString()
    {
    // For a single partition the partition code is shown in place of the scope name, so one label
    // tells single-partition candidates apart.
    return "{0} on {1} ({2}, {3}, score {4:N3})".FormatSafe(
      Kind,
      ObjectDefinition.TableName,
      PartitionScope == PreemptiveLoadPartitionScope.One
        ? PartitionCode
        : PartitionScope.ToString(),
      Priority,
      Score);
    }
  }
