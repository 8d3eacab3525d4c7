using Draritix.Basics;
using Draritix.Data;
using Microsoft.VisualStudio.TestTools.UnitTesting;

namespace Draritix.Tests.Sql;

/// <summary>
/// Selects on the data dictionary, which every session has. A SELECT of the SQL engine needs the licensed module
/// DraritixSqlSelect, which no licence grants here: the select is refused, and the rows are read behind that check
/// through the connection manager, as the select tree reads them from the data container.
/// </summary>
[TestClass]
public class DataDictionaryQueryTests
{
    private static readonly GlobalState owner = GlobalState.ForMethod(nameof(DataDictionaryQueryTests));
    private static readonly ExecutionOptions executionOptions = ExecutionOptions.GetDefaultExecutionOptions(owner, null, null, true, nameof(DataDictionaryQueryTests));

    /// <summary>
    /// The rows of a table of the data dictionary, read as the engine reads a data source: by its object definition.
    /// </summary>
    internal static ResultSet FetchFromService(ConnectionManager connectionManager, string alias, string tableName, ParameterList parameters)
    {
        IDataProvider provider = connectionManager.GetActiveProviderByConnectionAlias(owner, executionOptions, null, alias, true);
        ObjectDefinition objectDefinition = provider.GetDataContainerMetadata(owner, executionOptions, null).GetObjectDefinitionByName(owner, executionOptions, null, tableName);

        return connectionManager.Fetch(owner, executionOptions, null, new DynamicEntityFieldCollection(owner, executionOptions, null, objectDefinition), null, parameters, false, false, 0, false, alias);
    }

    /// <summary>
    /// The licence check of a SELECT stays in force: without the licensed module the statement is refused.
    /// </summary>
    [TestMethod]
    public void SelectIsRefusedWithoutLicensedModule()
    {
        var connectionManager = new ConnectionManager(owner, executionOptions);

        var ex = Assert.ThrowsExactly<DraritixLicenceException>(() => connectionManager.PassthroughSqlActionTable(owner, executionOptions, "select * from dual", null, null, null));

        Assert.AreEqual("itgenlic211", ex.MessageCode);
    }

    /// <summary>
    /// DUAL gives its single row with one value of each kind.
    /// </summary>
    [TestMethod]
    public void DualGivesItsRow()
    {
        ResultSet resultSet = FetchFromService(new ConnectionManager(owner, executionOptions), "DataDictionary", "DUAL", null);

        Assert.AreEqual(1, resultSet.Data.Count);
        Assert.AreEqual("DUMMY_STRING", resultSet.Fields[0].Name);
        Assert.AreEqual("A", resultSet.Data[0][0]);
        Assert.AreEqual(25, resultSet.Data[0][2]);
    }

    /// <summary>
    /// CALENDAR generates the days that the bounds of the query leave: an upper bound on the day number inside the
    /// year asked ends the days there, and an equal day number or day date gives its one day.
    /// </summary>
    [TestMethod]
    public void CalendarGeneratesTheDaysOfItsBounds()
    {
        Assert.AreEqual("2020-01-01 43830;2020-01-11 43840", CalendarDays(("YEAR_NUMBER", CompareOperator.Equals, 2020), ("DAY_SINCE_19000101_NUMBER", CompareOperator.LessThanOrEqual, 43840L)));
        Assert.AreEqual("2020-01-11 43840;2020-01-11 43840", CalendarDays(("DAY_SINCE_19000101_NUMBER", CompareOperator.Equals, 43840L)));
        Assert.AreEqual("2020-01-05 43834;2020-01-05 43834", CalendarDays(("DAY_DATE", CompareOperator.Equals, new DateTime(2020, 1, 5))));
    }

    private static string CalendarDays(params (string Column, CompareOperator Operator, object Value)[] conditions)
    {
        IDataProvider provider = new ConnectionManager(owner, executionOptions).GetActiveProviderByConnectionAlias(owner, executionOptions, null, "DataDictionary", true);
        ObjectDefinition calendar = provider.GetDataContainerMetadata(owner, executionOptions, null).GetObjectDefinitionByName(owner, executionOptions, null, "CALENDAR");
        DatabaseColumnDefinitionCollection fields = calendar.GetFields(owner, executionOptions, null);
        var query = new QueryObject(owner, executionOptions, conditions.Select(c => new SimpleFilter(owner, executionOptions, fields.GetDatabaseColumnDefinitionByColumnNameUnsafe(owner, executionOptions, c.Column, true), c.Operator, c.Value)).ToArray());

        (_, YieldedResultSet rows) = provider.FetchYieldUnfiltered(owner, executionOptions, null, new DynamicEntityFieldCollection(owner, executionOptions, null, calendar), query, null, false, false, 0, false);
        var days = rows.Data.SelectMany(partition => partition.Data.ToBlockingEnumerable()).Select(row => $"{(DateTime)row[1]:yyyy-MM-dd} {row[14]}").ToList();

        return days.Count == 0 ? "" : $"{days[0]};{days[^1]}";
    }
}
