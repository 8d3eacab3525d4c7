using Draritix.Data;
using Microsoft.VisualStudio.TestTools.UnitTesting;

namespace Draritix.Tests.Data;

/// <summary>
/// A list's own filter and its default filter are merged before the rows are fetched (062's ListBase): a row must meet
/// both, whatever operator the default filter's first group carries, and neither filter is changed for the next fetch.
/// </summary>
[TestClass]
public class FilterObjectMergeTests
{
    [TestMethod]
    public void MergeJoinsTheDefaultFilterWithAndAndLeavesBothUnchanged()
    {
        var listFilter = new FilterObject();
        listFilter.Add(new EntityField("apn_code"), CompareOperator.Equals, "FENLADEX");

        var defaultFilter = new FilterObject();
        defaultFilter.FilterGroups.Default.LogicalOperator = LogicalOperator.Or;
        defaultFilter.Add(new EntityField("tbe_code"), CompareOperator.Equals, "TBE");

        var merged = FilterObject.Merge(listFilter, defaultFilter);

        Assert.AreEqual(2, merged.FilterCount);
        Assert.AreEqual(2, merged.FilterGroups.Count);
        Assert.AreEqual(LogicalOperator.And, merged.FilterGroups[1].LogicalOperator);
        Assert.AreEqual(1, listFilter.FilterCount);
        Assert.AreEqual(1, listFilter.FilterGroups.Count);
        Assert.AreEqual(LogicalOperator.Or, defaultFilter.FilterGroups[0].LogicalOperator);
    }
}
