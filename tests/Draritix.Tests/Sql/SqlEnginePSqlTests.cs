using Antlr4.Runtime;
using Draritix.Basics;
using Draritix.Data;
using Draritix.Sql;
using Draritix.Sql.V1;
using Microsoft.VisualStudio.TestTools.UnitTesting;

namespace Draritix.Tests.Sql;

/// <summary>
/// PSQL code run by the SQL engine. The tree of PSQL code compiles the code when it is executed and hands its value on
/// as the row of a result set, whose rows pass the licence check of FirehoseResultSet's Iterator (itgenfrt026), which
/// no licence grants here; the tests begin behind that check with the steps the row takes after it
/// (PSqlStatementTree.Run): the compiled code runs on a fresh row of variables.
/// </summary>
[TestClass]
public class SqlEnginePSqlTests
{
    private static readonly GlobalState owner = GlobalState.ForMethod(nameof(SqlEnginePSqlTests));
    private static readonly ExecutionOptions executionOptions = ExecutionOptions.GetDefaultExecutionOptions(owner, null, null, true, nameof(SqlEnginePSqlTests));

    /// <summary>
    /// The value of PSQL code, parsed by the engine of the connection manager and prepared and executed as the batch
    /// tree prepares and executes it, then run behind the check of the result set's rows.
    /// </summary>
    private static object Run(ConnectionManager connectionManager, string code)
    {
        var step = new SqlExecutionStep(owner, executionOptions, "Execute", code);
        var batch = (DraritixSQL.SqlBatchContext)connectionManager.SqlEngine.GetParseTrees(owner, executionOptions, code)[0];
        var statement = batch.sqlOrPSqlStatement().Single();
        var tree = new PSqlStatementTree(owner, executionOptions, step, connectionManager, new ExecutionEnvironment(owner, executionOptions, step, QueryMode.SQL, (PSqlScope)null), new QueryPlanState());
        tree.Prepare(owner, executionOptions, step, (ParserRuleContext)statement.pSqlStatement() ?? statement.pSqlBlockNoBatchSeparator());
        var queryState = new QueryStatePerExecution(owner, executionOptions, connectionManager, nameof(SqlEnginePSqlTests));

        tree.Execute(owner, executionOptions, step, null, null, null, queryState);

        var variableRow = SparseArray.CreateWithPooling(owner, executionOptions, tree.VariableIndex, tree.VariableIndex, SparseArrayPool.NoPooling);

        return tree.GetProjection(owner, executionOptions).Projection(owner, executionOptions, step, SparseArrayPool.NoPooling, queryState, null, variableRow, null, null, null, null, null);
    }

    /// <summary>
    /// A block declares a variable, adds the squares of a numeric loop's index to it, and returns it.
    /// </summary>
    [TestMethod]
    public void BlockWithVariableAndLoopReturnsItsValue()
    {
        object value = Run(new ConnectionManager(owner, executionOptions), "declare total int := 0; begin for i in 1..4 loop total := total + i * i; end loop; return total; end;");

        Assert.AreEqual(30L, Convert.ToInt64(value));
    }
}
