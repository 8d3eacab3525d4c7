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
    /// appsettings.json of the forced configuration folder is read, and the command line wins over it.
    /// </summary>
    [TestMethod]
    public void ConfigurationReadsSettingsFileAndCommandLine()
    {
        string folder = Directory.CreateTempSubdirectory("draritix-config").FullName;
        File.WriteAllText(Path.Combine(folder, "appsettings.json"), "{ \"Server\": { \"NodeName\": \"from-file\", \"Mode\": \"Local\" } }");
        Environment.SetEnvironmentVariable(EnvironmentVariableNames.ENVIRONMENT_VARIABLE_CONFIGURATION_FOLDER, folder);

        try
        {
            IConfigurationRoot configuration = ConfigurationUtility.GetConfiguration(owner, executionOptions, ["--Server:NodeName=from-command-line"]);

            Assert.AreEqual("Local", configuration["Server:Mode"]);
            Assert.AreEqual("from-command-line", configuration["Server:NodeName"]);
        }
        finally
        {
            Environment.SetEnvironmentVariable(EnvironmentVariableNames.ENVIRONMENT_VARIABLE_CONFIGURATION_FOLDER, null);
        }
    }
}
