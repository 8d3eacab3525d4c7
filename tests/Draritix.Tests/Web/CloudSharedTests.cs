using Draritix.Basics;
using Draritix.Cloud.Shared;
using Draritix.Data;
using Microsoft.VisualStudio.TestTools.UnitTesting;

namespace Draritix.Tests.Web;

/// <summary>
/// The cloud's shared code as the web servers join it.
/// </summary>
[TestClass]
public class CloudSharedTests
{
    private static readonly GlobalState owner = GlobalState.ForMethod(nameof(CloudSharedTests));

    /// <summary>
    /// A cloud text accessor answers the text stored under its own name in the run's translations, in the language of
    /// the execution options.
    /// </summary>
    [TestMethod]
    public void CloudTextAccessorsAnswerTheTextOfTheirOwnKey()
    {
        ExecutionOptions executionOptions = ExecutionOptions.GetDefaultExecutionOptions(owner, null, null, true, nameof(CloudSharedTests));
        executionOptions.GuiLanguage = "nl";

        ((BaseTranslationsHelper)Helpers.Translations).LoadTranslationsFromText(owner, executionOptions,
            "<hash>nl||||||0-0||Master Repository|</hash>\n{ \"translations\": { \"fenladex_cloud_itgenboe226_hint\": \"Kies de juiste vorige run.\", \"fenladex_cloud_get_google_plitgen_cloud_download_proton_passay_store\": \"Google Play Store\" } }", "nl", null);

        Assert.AreEqual("Kies de juiste vorige run.", DefaultCloudTranslations.fenladex_cloud_itgenboe226_hint(owner, executionOptions));
        Assert.AreEqual("Google Play Store", DefaultCloudTranslations.fenladex_cloud_get_google_plitgen_cloud_download_proton_passay_store(owner, executionOptions));
    }
}
