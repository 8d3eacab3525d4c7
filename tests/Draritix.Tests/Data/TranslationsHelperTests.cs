using Draritix.Basics;
using Draritix.Data;
using Microsoft.VisualStudio.TestTools.UnitTesting;

namespace Draritix.Tests.Data;

/// <summary>
/// The translations of a language are loaded from text, as a translations file gives them, and translated with.
/// </summary>
[TestClass]
public class TranslationsHelperTests
{
    private static readonly GlobalState owner = GlobalState.ForMethod(nameof(TranslationsHelperTests));
    private static readonly ExecutionOptions executionOptions = ExecutionOptions.GetDefaultExecutionOptions(owner, null, null, true, nameof(TranslationsHelperTests));

    /// <summary>
    /// Texts translated after a load use the loaded translations, also a text translated before it.
    /// </summary>
    [TestMethod]
    public void LoadedTranslationsAreUsedByLaterTranslations()
    {
        var helper = new SharedTranslationsHelper(owner, executionOptions);

        helper.GetTranslation(owner, executionOptions, "{res:fenladex_about}", "nl");

        helper.LoadTranslationsFromText(owner, executionOptions, "<hash>nl||||||0-0||Master Repository|</hash>\n{ \"translations\": { \"fenladex_about\": \"Over\" } }", "nl", null);

        Assert.AreEqual("Over", helper.GetTranslationOfKey(owner, executionOptions, "fenladex_about", "nl"));
        Assert.AreEqual("Over", helper.GetTranslation(owner, executionOptions, "{res:fenladex_about}", "nl"));
    }
}
