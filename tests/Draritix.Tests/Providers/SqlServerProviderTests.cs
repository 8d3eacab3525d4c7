using System.Globalization;
using Draritix.Basics;
using Draritix.Data;
using Draritix.Data.Providers.SqlServer;
using Microsoft.VisualStudio.TestTools.UnitTesting;

namespace Draritix.Tests.Providers;

/// <summary>
/// The SQL Server provider's own SQL dialect: its paging statement, LIKE escaping, DDL lock statements and the
/// statements of its slow-statement review. No server runs here, so the statements are checked as the provider
/// builds them.
/// </summary>
[TestClass]
public class SqlServerProviderTests
{
    private static readonly GlobalState owner = GlobalState.ForMethod(nameof(SqlServerProviderTests));
    private static readonly ExecutionOptions executionOptions = ExecutionOptions.GetDefaultExecutionOptions(owner, null, null, true, nameof(SqlServerProviderTests));

    private sealed class SqlServer() : SqlServerProvider(owner, executionOptions, null)
    {
        public string Page(long startIndex, long numberOfRows, string sortClause)
            => BuildSqlStatementWithPaging(owner, executionOptions, null, null, new QueryObject { StartIndex = startIndex, NumberOfRows = numberOfRows }, "[dbo].[t]", sortClause, "e.[a]", false).Single().Item1;

        public object EscapeLike(object value) => EscapeSqlFilterValueForLike(owner, executionOptions, value);

        public string LockSql(string resource) => GetDdlLockSql(resource);

        public string PlanSql(string backendId) => BuildPlanStatement("select 1", backendId);

        public string CancelCheckSql(string backendId, DateTime endedUtc) => BuildAfterCancelCheckStatement(backendId, endedUtc);

        // The statements of a DDL step are kept instead of run, on a container without tables.
        public string LastSql;

        public override DataContainerMetadata GetDataContainerMetadata(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep)
            => new(owner, executionOptions, this);

        public override (ActionResultStatus resultStatus, long lastRowCount) PassthroughSqlAction(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, string actionSql, ParameterList parameters, string callSafeNameOverrule)
        {
            LastSql = actionSql;
            return (ActionResultStatus.Successful, 0);
        }
    }

    [TestMethod]
    public void FirstPageTakesTopAndLaterPagesOffsetFetch()
    {
        var provider = new SqlServer();

        StringAssert.Contains(provider.Page(0, 10, null), "top 10 e.[a] from [dbo].[t] e");
        Assert.DoesNotContain("offset", provider.Page(0, 10, null));

        // SQL Server refuses OFFSET without ORDER BY: an unsorted page gets one that does not sort.
        StringAssert.EndsWith(provider.Page(20, 10, null), " order by (select null) offset 20 rows fetch next 10 rows only");
        StringAssert.EndsWith(provider.Page(20, 10, "order by e.[a]"), " order by e.[a] offset 20 rows fetch next 10 rows only");

        // No number of rows: every row after the offset.
        StringAssert.EndsWith(provider.Page(20, 0, "order by e.[a]"), " offset 20 rows");
    }

    [TestMethod]
    public void LikeValueEscapesOpeningBracketOnly()
    {
        var provider = new SqlServer();

        Assert.AreEqual("a[[]b]%", provider.EscapeLike("a[b]%"));
        Assert.AreEqual(12, provider.EscapeLike(12));
    }

    [TestMethod]
    public void CaseInsensitiveInListLowersEachValue()
    {
        var group = new FilterGroup(owner, executionOptions);
        group.SimpleFilters.Add(new SimpleFilter(owner, executionOptions, new DatabaseColumn(owner, executionOptions, "name", "string"), CompareOperator.In, new[] { "Ada", "Bob" }, equationOperation: EquationOperation.ToLower));
        int parameterCounter = 0, numberOfItemsInGroups = 0;
        bool needsWhere = false;

        // The list of texts is compared case-insensitively, each value lowered as the column is.
        string sql = new SqlServer().GetFilterGroupSqlWhereClause(owner, executionOptions, null, group, null, false, ref parameterCounter, ref numberOfItemsInGroups, ref needsWhere, true);

        StringAssert.Contains(sql, "lower(name) in (lower(@");
        StringAssert.Contains(sql, "), lower(@");
    }

    [TestMethod]
    public void DdlLockResourceIsQuotedLiteral()
    {
        var sql = new SqlServer().LockSql("O'Hara");

        StringAssert.Contains(sql, "@Resource = N'dm:O''Hara'");
        StringAssert.Contains(sql, "@LockTimeout = 0");
    }

    [TestMethod]
    public void SlowStatementReviewTakesOnlySessionNumbers()
    {
        var provider = new SqlServer();

        StringAssert.Contains(provider.PlanSql("57"), "where c.session_id = 57");
        Assert.IsNull(provider.PlanSql("57; drop table t"));
        Assert.IsNull(provider.CancelCheckSql("x", DateTime.UtcNow));

        // The time bound is written invariantly, also where the culture separates hours by another sign; it looks one
        // second past the end of the statement.
        var culture = CultureInfo.CurrentCulture;

        try
        {
            CultureInfo.CurrentCulture = new CultureInfo("fi-FI");
            StringAssert.Contains(provider.CancelCheckSql("57", new DateTime(2026, 1, 2, 3, 4, 5, DateTimeKind.Utc)), "'2026-01-02T03:04:06.0000000'");
        }
        finally
        {
            CultureInfo.CurrentCulture = culture;
        }
    }

    /// <summary>
    /// A column of the type null (a result column holding only nulls) is created as text: varchar of the largest length.
    /// </summary>
    [TestMethod]
    public void ColumnOfTypeNullIsCreatedAsVarcharMax()
    {
        var column = new ColumnSpecification(owner, executionOptions, "note", "null", null, null, null, null, true, null, null, null, null, null, null);

        Assert.AreEqual("varchar(MAX)", new SqlServer().ConvertToDatabaseDatatype(owner, executionOptions, "t", column, true));
    }

    /// <summary>
    /// A nullable column that exists keeps its nulls when its specification with a default is applied again: only a new
    /// column has them filled with the default.
    /// </summary>
    [TestMethod]
    public void ExistingNullableColumnKeepsItsNulls()
    {
        var provider = new SqlServer();
        var column = new ColumnSpecification(owner, executionOptions, "note", "string", null, 100, null, null, true, "'-'", null, null, null, null, null);

        provider.EnsureColumnExists(owner, executionOptions, null, null, "t", column, null);

        string sql = provider.LastSql;
        StringAssert.Contains(sql.Substring(0, sql.IndexOf("\r\nelse\r\n")), "update /* itgenspr071 */");
        Assert.DoesNotContain("update /* itgenspr071 */", sql.Substring(sql.IndexOf("\r\nelse\r\n")));
    }
}
