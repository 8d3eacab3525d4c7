using Draritix.Basics;
using Draritix.Data;

namespace Draritix.Sql.V1;

/// <summary>
/// Holds the mode, scope, calling provider and options a procedural block runs with.
/// </summary>
public class ExecutionEnvironment
{

  /// <summary>
  /// Create a new PSQL program execution container.
  /// </summary>
  public ExecutionEnvironment(
    GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, QueryMode mode, PSqlScope? scope = null)
  {
    Owner = owner;
    SqlExecutionStep = sqlExecutionStep;
    Mode = mode;
    PSqlScope = scope;
    // No calling provider is known in this context.
    CallingProvider = null;
    ExecutionOptions = executionOptions;
  }


  /// <summary>
  /// Create a new PSQL program execution container.
  /// </summary>
  public ExecutionEnvironment(
    GlobalState owner,
    ExecutionOptions executionOptions,
    SqlExecutionStep sqlExecutionStep,
    QueryMode mode,
    PSqlScope? scope,
    IDataProvider? callingProvider,
    IQueryStatePerExecution? queryStatePerExecution = null)
  {
    Owner = owner;
    SqlExecutionStep = sqlExecutionStep;
    Mode = mode;
    PSqlScope = scope;
    CallingProvider = callingProvider;
    ExecutionOptions = executionOptions;
    QueryStatePerExecutionOfThisTree = queryStatePerExecution;
  }


  /// <summary>
  /// Clone the provided execution environment.
  /// </summary>
  public ExecutionEnvironment(
    GlobalState owner,
    ExecutionOptions executionOptionsFallBack,
    SqlExecutionStep sqlExecutionStep,
    ExecutionEnvironment executionEnvironment,
    QueryMode mode)
  {
    Owner = owner;
    SqlExecutionStep = sqlExecutionStep;
    Mode = mode;
    // A null source gives a null scope and provider; options then fall back to
    // executionOptionsFallBack.
    PSqlScope = executionEnvironment?.PSqlScope;
    CallingProvider = executionEnvironment?.CallingProvider;
    // The fallback is also used when the source exists but its options are null.
    ExecutionOptions = executionEnvironment?.ExecutionOptions ?? executionOptionsFallBack;
  }


  public GlobalState Owner { get; }

  public SqlExecutionStep SqlExecutionStep { get; }

  public QueryMode Mode { get; set; }

  public ExecutionOptions ExecutionOptions { get; set; }

  public PSqlScope? PSqlScope { get; set; }

  public IDataProvider? CallingProvider { get; set; }

  /// <summary>
  /// State of the one execution this tree runs in; null while it is only being compiled.
  /// </summary>
  public IQueryStatePerExecution? QueryStatePerExecutionOfThisTree { get; set; }
}
