using Antlr4.Runtime.Tree;
using Draritix.Basics;
using Draritix.Data;
using Draritix.Sql;
using Draritix.Sql.V1;
using Microsoft.VisualStudio.TestTools.UnitTesting;

namespace Draritix.Tests.Sql;

/// <summary>
/// Statement texts are parsed by the SQL engine of the connection manager with the DraritixSQL grammar; a syntax error
/// gives the engine's own message, position and hint.
/// </summary>
[TestClass]
public class SqlParsingTests
{
    private static readonly GlobalState owner = GlobalState.ForMethod(nameof(SqlParsingTests));
    private static readonly ExecutionOptions executionOptions = ExecutionOptions.GetDefaultExecutionOptions(owner, null, null, true, nameof(SqlParsingTests));

    private static DraritixSqlException GetSyntaxError(string sql)
    {
        return Assert.ThrowsExactly<DraritixSqlException>(() => SqlEngine.CheckSyntax(owner, executionOptions, sql));
    }

    /// <summary>
    /// A batch of two statements parses into one batch tree with both statements; the same text is then taken from the
    /// parse tree cache.
    /// </summary>
    [TestMethod]
    public void BatchParsesIntoItsStatementsOnce()
    {
        var connectionManager = new ConnectionManager(owner, executionOptions);
        const string batch = "select dummy_string from dual where dummy_int32 = 25; select count(*) from weekdays@datadictionary";

        IParseTree[] trees = connectionManager.SqlEngine.GetParseTrees(owner, executionOptions, batch);

        var parsed = (DraritixSQL.SqlBatchContext)trees.Single();
        Assert.AreEqual(2, parsed.sqlOrPSqlStatement().Length);
        Assert.IsNotNull(parsed.sqlOrPSqlStatement()[1].sqlStatement());
        Assert.AreSame(trees, connectionManager.SqlEngine.GetParseTrees(owner, executionOptions, batch));
        Assert.AreEqual(1L, connectionManager.SqlEngine.NumberOfStatementsParsed);
    }

    /// <summary>
    /// A statement that ends too early gives the syntax error message with what was expected as hint.
    /// </summary>
    [TestMethod]
    public void PrematureEndGivesSyntaxErrorWithExpectedItems()
    {
        DraritixSqlException ex = GetSyntaxError("select * from dual where");

        StringAssert.StartsWith(ex.MessageCode, "itgensyn");
        Assert.AreEqual("premature-end", ex.Data["draritix-sql-syntax-kind"]);
        StringAssert.Contains((string)ex.Data["draritix-sql-syntax-expected"], "expression");
        Assert.IsFalse(string.IsNullOrEmpty(ex.KindRequest), "The hint names what was expected.");
    }

    /// <summary>
    /// The error is placed by line and column, in an excerpt of the lines up to it with a caret under the offending
    /// token.
    /// </summary>
    [TestMethod]
    public void ErrorPositionIsShownInExcerpt()
    {
        DraritixSqlException ex = GetSyntaxError("select 1\nfrom dual\nwhere )");

        Assert.AreEqual(3, ex.Data["draritix-sql-error-line"]);
        Assert.AreEqual(7, ex.Data["draritix-sql-error-column"]);
        StringAssert.Contains((string)ex.Data["draritix-exception-sql-fragment"], "   3 | where )" + Environment.NewLine + "     |       ^");
    }

    /// <summary>
    /// The hint lists what was expected only when that is a short list: the closing parenthesis or a comma inside
    /// parentheses, but not the many statements that may follow at the start of a statement.
    /// </summary>
    [TestMethod]
    public void HintListsExpectedItemsOnlyWhenFew()
    {
        DraritixSqlException few = GetSyntaxError("select (1 from dual");

        Assert.AreEqual(")\n,", few.Data["draritix-sql-syntax-expected"]);
        Assert.IsFalse(string.IsNullOrEmpty(few.KindRequest));

        DraritixSqlException many = GetSyntaxError("selec * from dual");

        Assert.AreEqual("no-viable", many.Data["draritix-sql-syntax-kind"]);
        Assert.IsTrue(string.IsNullOrEmpty(many.KindRequest));
    }
}
