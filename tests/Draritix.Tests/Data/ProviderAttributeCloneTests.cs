using Draritix.Basics;
using Draritix.Data;
using Microsoft.VisualStudio.TestTools.UnitTesting;

namespace Draritix.Tests.Data;

/// <summary>
/// A copy of a provider attribute, as the combined Exact Online provider takes of its sub-providers' attributes, shares the
/// attribute's getter and setter: the copy keeps the value that was set, and so does the attribute, instead of the default
/// that the copy's construction applies.
/// </summary>
[TestClass]
public class ProviderAttributeCloneTests
{
    private static readonly GlobalState owner = GlobalState.ForMethod(nameof(ProviderAttributeCloneTests));
    private static readonly ExecutionOptions executionOptions = ExecutionOptions.GetDefaultExecutionOptions(owner, null, null, true, nameof(ProviderAttributeCloneTests));

    [TestMethod]
    public void ACopyOfAnAttributeKeepsTheValueSet()
    {
        object pageSize = null;
        var attribute = new GenericProviderAttribute(owner, executionOptions, null, typeof(ProviderAttributeCloneTests), typeof(string), "page-size", null, "Rows per page.", null,
            (_, _, _) => "100", (_, _, _) => pageSize, (_, _, _, value) => pageSize = value, true, true, true, false, ProviderAttributeValueDisplaySecurityLevel.Show, null);
        attribute.SetValue(owner, executionOptions, null, "500");

        IProviderAttribute copy = attribute.Clone(owner, executionOptions, null);

        Assert.AreEqual("500", copy.GetValue(owner, executionOptions, null));
        Assert.AreEqual("500", attribute.GetValue(owner, executionOptions, null));
    }

    [TestMethod]
    public void ACopyOfATypedAttributeKeepsTheValueSet()
    {
        int pageSize = 0;
        var attribute = new ProviderAttribute<int>(owner, executionOptions, null, typeof(ProviderAttributeCloneTests), "page-size", null, "Rows per page.", null,
            (_, _, _) => 100, (_, _, _) => pageSize, (_, _, _, value) => pageSize = value);
        attribute.SetValue(owner, executionOptions, null, 500);

        IProviderAttribute copy = attribute.Clone(owner, executionOptions, null);

        Assert.AreEqual(500, copy.GetValue(owner, executionOptions, null));
        Assert.AreEqual(500, attribute.GetValue(owner, executionOptions, null));
    }
}
