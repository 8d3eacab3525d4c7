namespace Draritix.Sql.V1;

using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Linq.Expressions;

using Draritix.Basics;
using Draritix.Data;

#nullable enable

/// <summary>
/// A record of a trigger, such as :old or :new, whose fields are the columns of a table: each
/// field is a trigger variable reading or writing its column in the row the trigger runs on.
/// </summary>
internal sealed class SqlColumnFieldBackedPSqlVariable
{
    private readonly ObjectDefinition objectDefinition;

    private readonly ConcurrentDictionary<string, PSqlTriggerVariable> variables = new(SqlUtility.ColumnNameComparer);

    /// <summary>
    /// Constructs a record.
    /// </summary>
    /// <param name="owner">Owner.</param>
    /// <param name="executionOptions">Execution options.</param>
    /// <param name="objectDefinition">Table whose columns are the fields.</param>
    /// <param name="triggerVariableType">Which record it is.</param>
    /// <param name="alias">Name of the record in the code, such as 'old'.</param>
    public SqlColumnFieldBackedPSqlVariable(
        GlobalState         owner,
        ExecutionOptions    executionOptions,
        ObjectDefinition    objectDefinition,
        TriggerVariableType triggerVariableType,
        string              alias)
    {
        this.objectDefinition = objectDefinition ?? throw new DraritixSystemException(owner, executionOptions, "itgenpse301", "A trigger record needs the definition of its table.");
        TriggerVariableType   = triggerVariableType;
        Alias                 = alias;
    }

    /// <summary>
    /// Which record it is.
    /// </summary>
    public TriggerVariableType TriggerVariableType { get; }

    /// <summary>
    /// Name of the record in the code.
    /// </summary>
    public string Alias { get; }

    /// <summary>
    /// Parameter of the compiled code holding the row of the record.
    /// </summary>
    public ParameterExpression ValueExpression
        => TriggerVariableType switch
           {
               TriggerVariableType.Old => PSqlRuntimeParameters.ObjectArraysParameter,
               TriggerVariableType.New => PSqlRuntimeParameters.AwsS3ClientParameter,
               _                       => PSqlRuntimeParameters.CsvShimQueryStateParameter
           };

    /// <summary>
    /// Columns of the table, which are the fields of the record.
    /// </summary>
    public IEnumerable<DatabaseColumn> GetColumns(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep)
    {
        return objectDefinition.GetFields(owner, executionOptions, sqlExecutionStep);
    }

    /// <summary>
    /// The field of the name; false when the table has no column of the name.
    /// </summary>
    public bool TryGetVariable(
        GlobalState                                   owner,
        ExecutionOptions                              executionOptions,
        SqlExecutionStep                              sqlExecutionStep,
        IProviderManager                              manager,
        string                                        name,
        [NotNullWhen(true)] out PSqlTriggerVariable? variable)
    {
        if (variables.TryGetValue(name, out variable))
        {
            return true;
        }

        var field = GetColumns(owner, executionOptions, sqlExecutionStep).FirstOrDefault(column => SqlUtility.ColumnNameComparer.Equals(column.Name, name));

        if (field == null)
        {
            variable = null;

            return false;
        }

        variable = variables.GetOrAdd(name, _ => new PSqlTriggerVariable(owner, executionOptions, sqlExecutionStep, manager, field, TriggerVariableType, ValueExpression));

        return true;
    }
}
