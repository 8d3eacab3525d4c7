using Draritix.Data;
using Microsoft.VisualStudio.TestTools.UnitTesting;

namespace Draritix.Tests.Data;

/// <summary>
/// The debugger's messages are masked before they are shown in its panes, its export and on its socket: the value of a
/// field whose name says it is secret is masked wherever the field stands in the text, not only after a query separator.
/// </summary>
[TestClass]
public class PSqlDebugMaskTests
{
    [TestMethod]
    public void TheValueOfASecretFieldIsMaskedAtTheStartAndAfterASpace()
    {
        Assert.AreEqual("password=[masked: 6 characters]", PSqlDebugMask.MaskText("password=geheim"));
        Assert.AreEqual("Log on with pwd=[masked: 6 characters] failed.", PSqlDebugMask.MaskText("Log on with pwd=geheim failed."));
    }
}
