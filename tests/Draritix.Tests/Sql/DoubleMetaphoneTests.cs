using Draritix.Basics;
using Draritix.Sql.V1;
using Microsoft.VisualStudio.TestTools.UnitTesting;

namespace Draritix.Tests.Sql;

/// <summary>
/// The keys of the SQL functions dmetaphone and dmetaphone_alt (TransformToExpression, as the engine calls them) for
/// plain words.
/// </summary>
[TestClass]
public class DoubleMetaphoneTests
{
    private static readonly GlobalState owner = GlobalState.ForMethod(nameof(DoubleMetaphoneTests));
    private static readonly ExecutionOptions executionOptions = ExecutionOptions.GetDefaultExecutionOptions(owner, null, null, true, nameof(DoubleMetaphoneTests));

    private static string Key(string word) => TransformToExpression.DoubleMetaphoneText(owner, executionOptions, null, null, word);

    /// <summary>
    /// Short words, words that start with CH or GY and words that end in GN, GE, AH or UM get a key.
    /// </summary>
    [TestMethod]
    public void ShortAndEndingWordsGetAKey()
    {
        Assert.AreEqual("XRX", Key("church"));
        Assert.AreEqual("XRK", TransformToExpression.DoubleMetaphoneAlternativeText(owner, executionOptions, null, null, "church"));
        Assert.AreEqual("XP", Key("chip"));
        Assert.AreEqual("SN", Key("sign"));
        Assert.AreEqual("KM", Key("gym"));
        Assert.AreEqual("PJ", Key("page"));
        Assert.AreEqual("SR", Key("sarah"));
        Assert.AreEqual("TRM", Key("drum"));
    }

    /// <summary>
    /// A doubled B, a -TION ending, CK and a soft C at the end are each coded once, and the letters after them still are.
    /// </summary>
    [TestMethod]
    public void EachLetterGroupIsCodedOnce()
    {
        Assert.AreEqual("HPS", Key("hobbs"));
        Assert.AreEqual("NXN", Key("nation"));
        Assert.AreEqual("PK", Key("back"));
        Assert.AreEqual("RS", Key("rice"));
    }
}
