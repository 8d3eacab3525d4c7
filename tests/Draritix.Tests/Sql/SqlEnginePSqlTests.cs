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
    /// A block declares a variable, adds the squares of a numeric loop's index to it, and returns it; a continue
    /// statement ends only its iteration, after which the index still steps on, and REVERSE counts the index down.
    /// </summary>
    [TestMethod]
    public void BlockWithVariableAndLoopReturnsItsValue()
    {
        object value = Run(new ConnectionManager(owner, executionOptions), "declare total int := 0; begin for i in 1..4 loop total := total + i * i; end loop; return total; end;");

        Assert.AreEqual(30L, Convert.ToInt64(value));

        object continued = Run(new ConnectionManager(owner, executionOptions), "declare total int := 0; n int := 0; begin for i in 1..5 loop n := n + 1; exit when n > 10; continue when i = 2 or i = 4; total := total + i; end loop; return total || ':' || n; end;");

        Assert.AreEqual("9:5", continued);

        object reversed = Run(new ConnectionManager(owner, executionOptions), "declare n int := 0; begin for i in reverse 1..3 loop n := n * 10 + i; end loop; return n; end;");

        Assert.AreEqual(321L, Convert.ToInt64(reversed));
    }

    /// <summary>
    /// A cursor loop adds a column of each row of a select to a variable; the select is planned and read while the
    /// code compiles and runs, behind its licence checks (the select's module and the result set's rows) by the
    /// product's test licence system installed for the test (<see cref="StubLicence"/>).
    /// </summary>
    [TestMethod]
    public void BlockLoopsOverCursorRows()
    {
        using var licence = StubLicence.Install(owner, executionOptions);
        object value = Run(new ConnectionManager(owner, executionOptions), "declare total int := 0; begin for r in (select day from weekdays@datadictionary) loop total := total + r.day; end loop; return total; end;");

        Assert.AreEqual(28L, Convert.ToInt64(value));
    }

    /// <summary>
    /// A while loop ends at its exit condition, before its own condition fails, and only the branch of the if
    /// statement that holds runs; an error raised while the code runs is caught by the handler that names it, which
    /// returns in its place.
    /// </summary>
    [TestMethod]
    public void WhileLoopExitsAndHandlerCatchesItsError()
    {
        var connectionManager = new ConnectionManager(owner, executionOptions);

        object exited = Run(connectionManager, "declare n int := 0; s varchar(20) := ''; begin while n < 10 loop n := n + 1; if n = 2 or n = 4 then s := s || n; end if; exit when n >= 7; end loop; return s || ':' || n; end;");
        object handled = Run(connectionManager, "declare n int := 0; begin n := 5 / n; return 'divided'; exception when no_data_found then return 'no data'; when zero_divide then return 'zero divide'; end;");

        Assert.AreEqual("24:7", exited);
        Assert.AreEqual("zero divide", handled);
    }

    /// <summary>
    /// A block creates a function and a procedure and calls both: the units are kept in the data dictionary as the block
    /// compiles (its database opened behind the licence checks, see <see cref="StubLicence"/>), so the statements after them
    /// call them; the procedure's output reaches the DBMS output of the session,
    /// the function's value the block's. A call of the procedure with another number of arguments than it declares is
    /// refused by the PSQL parser (itgenpse029).
    /// </summary>
    [TestMethod]
    public void BlockCreatesAFunctionAndAProcedureAndCallsBoth()
    {
        using var licence = StubLicence.Install(owner, executionOptions);
        var connectionManager = new ConnectionManager(owner, executionOptions);

        object value = Run(connectionManager, "declare total int := 0; begin "
            + "create function block_square(n int) return int as begin return n * n; end; "
            + "create procedure block_report(n int, caption varchar2) as begin dbms_output.put_line(caption || ' ' || block_square(n)); end; "
            + "block_report(7, 'square'); total := block_square(3) + block_square(4); return total; end;");

        Assert.AreEqual(25L, Convert.ToInt64(value));
        string output = string.Concat(connectionManager.DbmsOutput.GetChannels(owner, executionOptions).ToList().Select(channel => connectionManager.DbmsOutput.GetAndClean(owner, executionOptions, channel)));
        StringAssert.Contains(output, "square 49");

        var wrongCount = Assert.Throws<ValidationException>(() => Run(connectionManager, "begin block_report(7); end;"));
        Assert.AreEqual("itgenpse029", wrongCount.MessageCode);
    }

    /// <summary>
    /// The excel package fills a worksheet with the rows of a query, below a header row, in the query's order.
    /// </summary>
    [TestMethod]
    public void ExcelWorksheetIsFilledInTheQuerysRowOrder()
    {
        using var licence = StubLicence.Install(owner, executionOptions);
        var xlsx = (byte[])Run(new ConnectionManager(owner, executionOptions), "declare wb excel_workbook; ws excel_worksheet; begin wb := excel.new(); ws := excel.add_worksheet(wb, 'days'); excel.fill_using_query(ws, 'select day from weekdays@datadictionary order by day desc'); return excel.export_to_xlsx(wb); end;");

        using var package = new OfficeOpenXml.ExcelPackage(new MemoryStream(xlsx));
        var sheet = package.Workbook.Worksheets["days"];
        Assert.AreEqual("7 6 5 4 3 2 1", string.Join(" ", Enumerable.Range(2, 7).Select(row => Convert.ToInt64(sheet.Cells[row, 1].Value))));
    }

    /// <summary>
    /// An assignment to a variable that no scope declares gives the message code of the PSQL parser.
    /// </summary>
    [TestMethod]
    public void UnknownVariableGivesItsMessageCode()
    {
        var unknownVariable = Assert.Throws<DraritixSqlException>(() => Run(new ConnectionManager(owner, executionOptions), "declare total int := 0; begin totl := 1; end;"));

        Assert.AreEqual("itgenpse004", unknownVariable.MessageCode);
    }

    /// <summary>
    /// A SQL statement in a block is handed to the tree of its kind, whose licence check stays in force: a delete is
    /// refused without the licensed module DraritixSqlDelete.
    /// </summary>
    [TestMethod]
    public void StatementInBlockMeetsItsOwnLicenceCheck()
    {
        var refused = Assert.Throws<DraritixLicenceException>(() => Run(new ConnectionManager(owner, executionOptions), "begin delete from weekdays@datadictionary where day = 9; end;"));

        Assert.AreEqual("itgenlic209", refused.MessageCode);
    }
}
