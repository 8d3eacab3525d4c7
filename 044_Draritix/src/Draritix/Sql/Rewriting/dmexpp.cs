/*
 * Two node types that hold a nullable enabled flag, a nullable required flag and a nullable
 * decimal value. Both have the same shape: the constructor stores the three values and ignores the
 * state and options it is given. Optimize returns the node unchanged, and Copy builds a new node
 * with the same three values.
 */
using Expressions;
using Draritix.Basics;

namespace Draritix.Sql.Rewriting
{
  /// <summary>
  /// Has the same members and behaviour as NullableOptions below.
  /// </summary>
  internal class NullableSettings: OptimizableNode
  {
    private readonly bool? enabled;
    private readonly bool? required;
    private readonly decimal? value;

    /// <summary>
    /// globalState and executionOptions are accepted to match the node constructor pattern but are
    /// not stored or used.
    /// </summary>
    public NullableSettings(
              Draritix.Basics.GlobalState? globalState, ExecutionOptions? executionOptions,
              bool? enabled, bool? required, decimal? value)
    {
      this.enabled = enabled;
      this.required = required;
      this.value = value;
    }

    public bool? Enabled
    {
      get
      {
        return enabled;
      }
    }

    public bool? Required
    {
      get
      {
        return required;
      }
    }

    public decimal? Value
    {
      get
      {
        return value;
      }
    }

    /// <summary>
    /// The node holds only constant values and no sub-expressions, so optimizing it returns the
    /// same instance.
    /// </summary>
    public override OptimizableNode Optimize(GlobalState globalState, ExecutionOptions executionOptions, SqlExecutionStep parent, ExpressionScope parserState, Draritix.Sql.V2.OptimizerMode optimizerMode)
    {
      return this;
    }

    /// <summary>
    /// Produces a separate instance with equal values; the state and options passed in are dropped
    /// by the constructor.
    /// </summary>
    public override OptimizableNode Copy(GlobalState? globalState, ExecutionOptions? executionOptions)
    {
      return new NullableSettings(
        globalState,
        executionOptions,
        Enabled,
        Required,
        Value);
    }
  }

  /// <summary>
  /// Holds the same three values as NullableSettings and behaves the same way.
  /// </summary>
  internal class NullableOptions: OptimizableNode
  {
    private readonly bool? enabled;
    private readonly bool? required;
    private readonly decimal? value;

    public NullableOptions(
      Draritix.Basics.GlobalState? globalState,
      ExecutionOptions? executionOptions,
      bool? enabled,
      bool? required,
      decimal? value)
    {
      this.enabled = enabled;
      this.required = required;
      this.value = value;
    }

    public bool? Enabled
    {
      get
      {
        return enabled;
      }
    }

    public bool? Required
    {
      get
      {
        return required;
      }
    }

    public decimal? Value
    {
      get
      {
        return value;
      }
    }

    public override OptimizableNode Optimize(Draritix.Basics.GlobalState globalState, ExecutionOptions executionOptions, SqlExecutionStep parent, ExpressionScope parserState, Draritix.Sql.V2.OptimizerMode optimizerMode)
    {
      return this;
    }

    /// <summary>
    /// Copies only the three stored values, so the copy is equal in content but is a different
    /// object.
    /// </summary>
    public override OptimizableNode Copy(Draritix.Basics.GlobalState? globalState, ExecutionOptions? executionOptions)
    {
      return new NullableOptions(
        globalState,
        executionOptions,
        Enabled,
        Required,
        Value);
    }
  }
}
