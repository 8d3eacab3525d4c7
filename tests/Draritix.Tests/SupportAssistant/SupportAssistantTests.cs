using System.Globalization;
using Draritix.Basics;
using Microsoft.VisualStudio.TestTools.UnitTesting;

namespace Draritix.Tests.SupportAssistant;

/// <summary>
/// The rule of the Support Assistant's Office add-in tools that is not WPF or Windows (the program is WPF and compiles
/// only; 022's DataUtility.cs is compiled into the tests): an Office version key is read as a number the same way in
/// every culture, so that only 15.0 and later get the add-in exemptions.
/// </summary>
[TestClass]
public class SupportAssistantTests
{
    private static readonly GlobalState owner = GlobalState.ForMethod(nameof(SupportAssistantTests));
    private static readonly ExecutionOptions executionOptions = ExecutionOptions.GetDefaultExecutionOptions(owner, null, null, true, nameof(SupportAssistantTests));

    [TestMethod]
    public void OfficeVersionsAreReadAsNumbersInEveryCulture()
    {
        CultureInfo culture = CultureInfo.CurrentCulture;
        CultureInfo.CurrentCulture = CultureInfo.GetCultureInfo("nl-NL");

        try
        {
            Assert.IsTrue(Draritix.SupportAssistant.DataUtility.ConvertToDecimal(owner, executionOptions, "16.0") >= 15);
            Assert.IsTrue(Draritix.SupportAssistant.DataUtility.ConvertToDecimal(owner, executionOptions, "15.0") >= 15);
            Assert.IsFalse(Draritix.SupportAssistant.DataUtility.ConvertToDecimal(owner, executionOptions, "14.0") >= 15);
            Assert.AreEqual(1234.5m, Draritix.SupportAssistant.DataUtility.ConvertToDecimal(owner, executionOptions, "1,234.5"));
            Assert.IsNull(Draritix.SupportAssistant.DataUtility.ConvertToDecimal(owner, executionOptions, string.Empty));
        }
        finally
        {
            CultureInfo.CurrentCulture = culture;
        }

        Assert.ThrowsExactly<ValidationException>(() => Draritix.SupportAssistant.DataUtility.ConvertToDecimal(owner, executionOptions, "Office"));
        Assert.ThrowsExactly<DraritixSystemException>(() => Draritix.SupportAssistant.DataUtility.ConvertToDecimal(owner, executionOptions, new byte[] { 1, 2 }));
    }
}
