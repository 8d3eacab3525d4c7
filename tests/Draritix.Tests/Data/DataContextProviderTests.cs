using Draritix.Data;
using Microsoft.VisualStudio.TestTools.UnitTesting;

namespace Draritix.Tests.Data;

/// <summary>
/// The user name and password of a log on follow the editability of the active connection of the settings file.
/// </summary>
[TestClass]
public class DataContextProviderTests
{
    /// <summary>
    /// What the user enters counts where the connection lets it be edited; a connection that never asks gives its own.
    /// </summary>
    [TestMethod]
    public void LogOnUsesEnteredValuesUnlessTheConnectionNeverAsks()
    {
        string settingsFileName = Path.Combine(Directory.CreateTempSubdirectory("draritix-tests").FullName, "connections.xml");
        File.WriteAllText(settingsFileName,
            "<connections><group name=\"Main\">"
            + "<connection name=\"Editable\" usernameMode=\"Editable\" passwordMode=\"Editable\" username=\"default-user\" password=\"default-password\" />"
            + "<connection name=\"Never\" usernameMode=\"Never\" passwordMode=\"Never\" username=\"service-user\" password=\"service-password\" />"
            + "</group></connections>");

        DataContextProvider provider = DataContextProvider.Current;
        Assert.IsTrue(provider.ReadSettingsFromFile(settingsFileName));

        provider.Username = "typed-user";
        provider.Password = "typed-password";

        provider.ConnectionName = "Editable";
        Assert.AreEqual("typed-user", provider.Username);
        Assert.AreEqual("typed-password", provider.Password);

        provider.ConnectionName = "Never";
        Assert.AreEqual("service-user", provider.Username);
        Assert.AreEqual("service-password", provider.Password);
    }
}
