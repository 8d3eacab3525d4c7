using Draritix.Basics;
using Draritix.Data;
using Draritix.Sql.V2;

namespace App.Firehose;

/// <summary>
/// Firehose step that only holds its settings and cannot deliver data.
/// </summary>
internal sealed class StubFirehoseStep : global::A.FirehoseStepBase
{
  private readonly FirehoseSettings settings;
  /// <summary>
  /// All four options are nullable, so null means the value was not given, which is distinct from
  /// false or zero.
  /// </summary>
  private readonly bool? preferSorted;
  private readonly int? batchSize;
  private readonly int? timeout;
  private readonly bool? allowParallel;

  /// <summary>
  /// Construct the firehose step.
  /// </summary>
  /// <param name="globalState">The global state.</param>
  /// <param name="executionOptions">The execution options.</param>
  /// <param name="settings">The firehose settings.</param>
  /// <param name="preferSorted">Whether sorted output is preferred.</param>
  /// <param name="batchSize">The batch size.</param>
  /// <param name="allowParallel">Whether parallel execution is allowed.</param>
  /// <param name="timeout">The timeout.</param>

  public StubFirehoseStep(GlobalState globalState, ExecutionOptions executionOptions, FirehoseSettings settings, bool? preferSorted, int? batchSize, bool? allowParallel, int? timeout) : base(globalState, executionOptions)
  {
    // Settings are stored as given, with no null check or range check on batch size or timeout.
    this.settings = settings;
    this.preferSorted = preferSorted;
    this.batchSize = batchSize;
    this.allowParallel = allowParallel;
    this.timeout = timeout;
  }

  /// <summary>
  /// Returns the firehose settings.
  /// </summary>

  public FirehoseSettings Settings
  {
    get
    {
      return settings;
    }
  }

  /// <summary>
  /// Returns whether sorted output is preferred.
  /// </summary>

  public bool? PreferSorted
  {
    get
    {
      return preferSorted;
    }
  }

  /// <summary>
  /// Returns the batch size.
  /// </summary>

  public int? BatchSize
  {
    get
    {
      return batchSize;
    }
  }

  /// <summary>
  /// Returns the timeout.
  /// </summary>

  public int? Timeout
  {
    get
    {
      return timeout;
    }
  }

  /// <summary>
  /// Returns whether parallel execution is allowed.
  /// </summary>

  public bool? AllowParallel
  {
    get
    {
      return allowParallel;
    }
  }



  /// <summary>
  /// Optimization has nothing to rewrite here, so the same instance is returned and its settings
  /// carry through unchanged.
  /// </summary>
  public override global::A.FirehoseStepBase Optimize(GlobalState globalState, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, global::A.OptimizerContext optimizerContext, OptimizerMode optimizerMode)
  {
    return this;
  }

  /// <summary>
  /// Binding resolves nothing and returns this instance, so a stub stays a stub after binding and
  /// only fails once columns or rows are requested.
  /// </summary>
  public override global::A.FirehoseStepBase Bind(GlobalState globalState, ExecutionOptions executionOptions)
  {
    return this;
  }

  public override DatabaseColumnDefinitionCollection GetColumnDefinitions(GlobalState globalState, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep)
  {
    // Any caller that needs the output schema stops here; the full type name is passed so the
    // error identifies which step was reached.
    throw new DraritixSystemException(globalState, executionOptions, "itgensql625", "Not available.", null, null, GetType().FullName, null);
  }


  public override FirehoseResultSet ReadFirehose(GlobalState globalState, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, global::A.ExpressionContext expressionContext, FirehoseResultSet resultSet)
  {
    // Reading always throws and never returns the incoming result set, so no rows flow through
    // this step.
    throw new DraritixSystemException(globalState, executionOptions, "itgensql626", "Not available.", null, null, GetType().FullName, null);
  }
}
