using System.Threading;

using Draritix.Basics;

namespace Draritix.Sql.V1;

/// <summary>
/// Global switches for the plan reuse mechanism and its counters.
/// </summary>
public static class PlanReuseControl
{
  private static volatile bool disableExpressionKey;
  private static volatile bool disableReopen;
  private static volatile bool disableConstantLifting;
  private static volatile bool disableEmbeddedStatementReuse;
  private static volatile bool disableStatementConstantLifting;

  private static volatile bool disableShapeOnlyKey;
  private static long embeddedStatementsBuilt;
  private static long embeddedStatementsReopened;
  private static long embeddedStatementsRefused;

  private static long expressionKeyHits;
  private static long expressionKeyStored;

  private static long subPlansBuilt;
  private static long subPlansReopened;
  private static long subPlansRefused;
  private static long subPlansBusy;

  static PlanReuseControl()
  {
    var configuration = RuntimeSettings.Current.Sql.V1.PlanReuse;

    disableExpressionKey = !configuration.ExpressionKeyEnabled;
    disableReopen = !configuration.ReopenEnabled;
    disableConstantLifting = !configuration.ConstantLiftingEnabled;
    disableEmbeddedStatementReuse = !configuration.EmbeddedStatementReuseEnabled;
    disableStatementConstantLifting = !configuration.StatementConstantLiftingEnabled;
  }
  /// <summary>
  /// Disables statement-level shape-only keys and placeholders.
  /// Initialized from the runtime settings.
  /// </summary>
  public static bool DisableStatementConstantLifting
  {
    get => disableStatementConstantLifting; set => disableStatementConstantLifting = value;
  }

  /// <summary>
  /// Disables shape-only fragments and shape-only parse trees.
  /// Default false.
  /// </summary>
  public static bool DisableShapeOnlyKey
  {
    get => disableShapeOnlyKey; set => disableShapeOnlyKey = value;
  }

  /// <summary>
  /// Disables the embedded-component statement-reuse registry.
  /// Initialized from the runtime settings.
  /// </summary>
  public static bool DisableEmbeddedStatementReuse
  {
    get => disableEmbeddedStatementReuse; set => disableEmbeddedStatementReuse = value;
  }
  /// <summary>Number of embedded statements built.</summary>
  public static long EmbeddedStatementsBuilt => Interlocked.Read(ref embeddedStatementsBuilt);

  /// <summary>Number of embedded statements re-opened from the cross-occurrence registry.</summary>
  public static long EmbeddedStatementsReopened => Interlocked.Read(ref embeddedStatementsReopened);

  /// <summary>Number of embedded statements refused for reuse.</summary>
  public static long EmbeddedStatementsRefused => Interlocked.Read(ref embeddedStatementsRefused);

  internal static void CountEmbeddedStatementBuilt()
  {
    Interlocked.Increment(ref embeddedStatementsBuilt);
  }

  internal static void CountEmbeddedStatementReopened()
  {
    Interlocked.Increment(ref embeddedStatementsReopened);
  }

  internal static void CountEmbeddedStatementRefused()
  {
    Interlocked.Increment(ref embeddedStatementsRefused);
  }

  /// <summary>
  /// Disables constant lifting for alternating-parameter reuse.
  /// Initialized from the runtime settings.
  /// </summary>
  public static bool DisableConstantLifting
  {
    get => disableConstantLifting; set => disableConstantLifting = value;
  }

  /// <summary>
  /// Disables the expression-structure pattern key for parameterized views.
  /// Initialized from the runtime settings.
  /// </summary>
  public static bool DisableExpressionKey
  {
    get => disableExpressionKey; set => disableExpressionKey = value;
  }

  /// <summary>
  /// Disables re-binding of released plans at an incompatible column signature.
  /// Initialized from the runtime settings.
  /// </summary>
  public static bool DisableReopen
  {
    get => disableReopen; set => disableReopen = value;
  }

  /// <summary>Number of expression-structure instance key hits.</summary>
  public static long ExpressionKeyHits => Interlocked.Read(ref expressionKeyHits);

  /// <summary>Number of expression-structure pattern keys stored.</summary>
  public static long ExpressionKeyStored => Interlocked.Read(ref expressionKeyStored);

  /// <summary>Number of promoted sub-query virtual tables built.</summary>
  public static long SubPlansBuilt => Interlocked.Read(ref subPlansBuilt);

  /// <summary>Number of release-and-reopen operations (Reopen).</summary>
  public static long SubPlansReopened => Interlocked.Read(ref subPlansReopened);

  /// <summary>Number of released plans not reused because the signature mismatched.</summary>
  public static long SubPlansRefused => Interlocked.Read(ref subPlansRefused);

  /// <summary>Number of hits on a still-running plan (concurrent sharing).</summary>
  public static long SubPlansBusy => Interlocked.Read(ref subPlansBusy);

  /// <summary>Resets all counters.</summary>
  public static void Reset()
  {
    Interlocked.Exchange(ref expressionKeyHits, 0);
    Interlocked.Exchange(ref expressionKeyStored, 0);
    Interlocked.Exchange(ref subPlansBuilt, 0);
    Interlocked.Exchange(ref subPlansReopened, 0);
    Interlocked.Exchange(ref subPlansRefused, 0);
    Interlocked.Exchange(ref subPlansBusy, 0);
    Interlocked.Exchange(ref embeddedStatementsBuilt, 0);
    Interlocked.Exchange(ref embeddedStatementsReopened, 0);
    Interlocked.Exchange(ref embeddedStatementsRefused, 0);
  }

  internal static void CountExpressionKeyHit()
  {
    Interlocked.Increment(ref expressionKeyHits);
  }

  internal static void CountExpressionKeyStored()
  {
    Interlocked.Increment(ref expressionKeyStored);
  }

  internal static void CountSubPlanBuilt()
  {
    Interlocked.Increment(ref subPlansBuilt);
  }

  internal static void CountSubPlanReopened()
  {
    Interlocked.Increment(ref subPlansReopened);
  }

  internal static void CountSubPlanRefused()
  {
    Interlocked.Increment(ref subPlansRefused);
  }

  internal static void CountSubPlanBusy()
  {
    Interlocked.Increment(ref subPlansBusy);
  }
}
