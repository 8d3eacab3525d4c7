using Expressions;
using Draritix.Basics;
using Draritix.Data;

namespace Draritix.Sql.V2;

/// <summary>
/// Holds the mode, scope, calling provider and options a procedural block runs with.
/// </summary>
class ExecutionEnvironment
{

  /// <summary>
  /// Create a new PSQL program execution container.
  /// </summary>
  public ExecutionEnvironment(
    QueryMode mode, SqlScope scope, ExecutionOptions executionOptions)
  {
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
    QueryMode mode,
    SqlScope scope,
    IDataProvider callingProvider,
    ExecutionOptions executionOptions)
  {
    Mode = mode;
    PSqlScope = scope;
    CallingProvider = callingProvider;
    ExecutionOptions = executionOptions;
  }


  /// <summary>
  /// Clone the provided execution environment.
  /// </summary>
  public ExecutionEnvironment(
    ExecutionEnvironment executionEnvironment,
    QueryMode mode,
    ExecutionOptions executionOptionsFallBack)
  {
    Mode = mode;
    // A null source gives a null scope and provider; options then fall back to
    // executionOptionsFallBack.
    PSqlScope = executionEnvironment?.PSqlScope;
    CallingProvider = executionEnvironment?.CallingProvider;
    // The fallback is also used when the source exists but its options are null.
    ExecutionOptions = executionEnvironment?.ExecutionOptions ?? executionOptionsFallBack;
  }


  public QueryMode Mode { get; set; }

  public ExecutionOptions ExecutionOptions { get; set; }

  public SqlScope PSqlScope { get; set; }

  public IDataProvider CallingProvider { get; set; }
}
