using Draritix.Basics;
using Microsoft.Extensions.Configuration;
using Microsoft.VisualStudio.TestTools.UnitTesting;

namespace Draritix.Tests.Basics;

[TestClass]
public class ConfigurationTests
{
    private static readonly GlobalState owner = GlobalState.ForMethod(nameof(ConfigurationTests));
    private static readonly ExecutionOptions executionOptions = ExecutionOptions.GetDefaultExecutionOptions(owner, null, null, true, nameof(ConfigurationTests));

    /// <summary>
    /// appsettings.json of the configuration folder is read, and the command line wins over it.
    /// </summary>
    [TestMethod]
    public void ConfigurationReadsSettingsFileAndCommandLine()
    {
        // The test run forces the configuration folder to a folder of its own (DataLayerStart).
        string folder = ConfigurationUtility.GetConfigurationFolder(owner, executionOptions);
        string fileName = Path.Combine(folder, "appsettings.json");
        Directory.CreateDirectory(folder);
        File.WriteAllText(fileName, "{ \"Server\": { \"NodeName\": \"from-file\", \"Mode\": \"Local\" } }");

        try
        {
            IConfigurationRoot configuration = ConfigurationUtility.GetConfiguration(owner, executionOptions, ["--Server:NodeName=from-command-line"]);

            Assert.AreEqual("Local", configuration["Server:Mode"]);
            Assert.AreEqual("from-command-line", configuration["Server:NodeName"]);
        }
        finally
        {
            File.Delete(fileName);
        }
    }
}
