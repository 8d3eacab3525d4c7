using Draritix.Data.Providers.Dummy;
using Microsoft.VisualStudio.TestTools.UnitTesting;

namespace Draritix.Tests.Data;

/// <summary>
/// The translation of the select of a view over the estate, declared as the Dummy provider's views are.
/// </summary>
[TestClass]
public class ExpressionEvaluatorTests
{
    /// <summary>
    /// A cast whose type arguments are not closed before the end of the text is refused instead of read without end.
    /// </summary>
    [TestMethod]
    [Timeout(20000)]
    public void CastWithUnclosedTypeArgumentsIsRefused()
    {
        DummyEstateViewDefinitions.Define("unclosed_cast", "select cast(1 as decimal(10, 2");

        Assert.AreEqual("Expected ')' but found the end of the text.", DummyEstateViewDefinitions.Check("unclosed_cast"));
    }
}
