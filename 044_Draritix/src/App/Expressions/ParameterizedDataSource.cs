/*
 * A data source that carries an optional array of parameter definitions on top of the state held
 * by DataSourceBase. BindParameters leaves this instance unchanged and returns a new one that
 * shares the base-class values but holds a fresh copy of every parameter. GetFields2 takes its
 * column list straight from the object definition rather than from the parameters.
 */
using Expressions;
using Draritix.Basics;
using Draritix.Sql.Rewriting;

namespace App.Expressions
{
  /// <summary>
  /// Source to fetch data from a procedure, view, table or other data storage.
  /// 
  /// The object can be fetched with an optional list of named parameters and
  /// optional distributed aliases.
  /// </summary>
  internal sealed class ParameterizedDataSource: DataSourceBase
  {
    /// <summary>
    /// May be null; BindParameters keeps a null array null instead of making it empty.
    /// </summary>
    private readonly ParameterDefinition[] parameters;

    /// <summary>
    /// Every argument except parameters goes unchanged to DataSourceBase; the array is stored as
    /// given, not copied.
    /// </summary>
    public ParameterizedDataSource(GlobalState globalState, ExecutionOptions executionOptions, Draritix.Data.ObjectSpecification objectSpecification, System.String[] distributedAliases, Draritix.Data.IDataProvider provider, ParameterDefinition[] parameters, Draritix.Data.ObjectDefinition objectDefinition, Draritix.Data.DataContainerColumnMetadata columnMetadata) :
      base(globalState, executionOptions, objectSpecification, distributedAliases, provider, objectDefinition, columnMetadata)
    {
      this.parameters = parameters;
    }

    public ParameterDefinition[] Parameters
    {
      get
      {
        return parameters;
      }
    }

    /// <summary>
    /// Adds nothing to the base optimization, so the parameters play no part in it.
    /// </summary>
    public override ExecutionResult Optimize(GlobalState globalState, ExecutionOptions executionOptions, SqlExecutionStep parent, ExpressionScope parserState, Draritix.Sql.V2.OptimizerMode optimizerMode)
    {
      return base.Optimize(globalState, executionOptions, parent, parserState, optimizerMode);
    }

    public override ExecutionResult BindParameters(GlobalState globalState, ExecutionOptions executionOptions)
    {
      // Stays null when there are no parameters, so the bound source also reports Parameters as
      // null.
      ParameterDefinition[] preCompileParameters = null;
      if (Parameters != null)
      {
        preCompileParameters = new ParameterDefinition[Parameters.Length];

        for (int i = 0; i < Parameters.Length; i++)
        {
          ParameterDefinition expression = Parameters[i];

          // Each parameter is copied through its own Copy, so the bound source does not share
          // ParameterDefinition objects with this one; the order and count stay the same.
          preCompileParameters[i] =
            expression.Copy(
              globalState,
              executionOptions);
        }
      }

      // Builds a new instance from the current base-class values and the copied parameters, using
      // the state and options given to this call.
      return new ParameterizedDataSource(globalState, executionOptions, this.ObjectSpecification, this.DistributedAliases, this.Provider, preCompileParameters, this.ObjectDefinition, this.ColumnMetadata);
    }


    public override Draritix.Data.DatabaseColumnDefinitionCollection GetFields2(GlobalState globalState, ExecutionOptions executionOptions, SqlExecutionStep parent)
    {
      // Returns null when no object definition is set.
      return this.ObjectDefinition?.GetFields(globalState, executionOptions, parent);
    }
  }
}
