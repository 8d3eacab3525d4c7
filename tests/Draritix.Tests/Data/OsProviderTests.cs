using Draritix.Basics;
using Draritix.Data;
using Draritix.Data.Core.Providers.Os;
using Draritix.Tests.Sql;
using Microsoft.VisualStudio.TestTools.UnitTesting;

namespace Draritix.Tests.Data;

/// <summary>
/// The OS provider, registered as the provider registration of the data core registers it once access to the
/// operating system is allowed, lists files through the files table function. The rows are read behind the licence
/// check of a SELECT (see <see cref="DataDictionaryQueryTests"/>), as the select tree reads a data source.
/// </summary>
[TestClass]
public class OsProviderTests
{
    private static readonly GlobalState owner = GlobalState.ForMethod(nameof(OsProviderTests));
    private static readonly ExecutionOptions executionOptions = ExecutionOptions.GetDefaultExecutionOptions(owner, null, null, true, nameof(OsProviderTests));

    private static ConnectionManager CreateConnectionManagerWithOsProvider()
    {
        var connectionManager = new ConnectionManager(owner, executionOptions);

        connectionManager.RegisterProviders(owner, executionOptions, null, connectionManager.GetProviderRegistrations(owner, executionOptions, new Dictionary<string, Type> { ["Os"] = typeof(OsProvider) }));

        return connectionManager;
    }

    private static ResultSet ListFiles(ConnectionManager connectionManager, string path, string searchPattern)
    {
        var parameters = new ParameterList();
        parameters.Add(owner, executionOptions, "path", "string", path);
        parameters.Add(owner, executionOptions, "search_pattern", "string", searchPattern);

        return DataDictionaryQueryTests.FetchFromService(connectionManager, "Os", "files", parameters);
    }

    /// <summary>
    /// The files of a folder matching the pattern are listed, those of its sub folders not.
    /// </summary>
    [TestMethod]
    public void FilesTableFunctionListsFilesOfFolder()
    {
        string folder = Directory.CreateTempSubdirectory("draritix-os").FullName;
        File.WriteAllText(Path.Combine(folder, "a.txt"), "a");
        File.WriteAllText(Path.Combine(folder, "b.txt"), "b");
        File.WriteAllText(Path.Combine(folder, "c.csv"), "c");
        Directory.CreateDirectory(Path.Combine(folder, "sub"));
        File.WriteAllText(Path.Combine(folder, "sub", "d.txt"), "d");

        try
        {
            ResultSet resultSet = ListFiles(CreateConnectionManagerWithOsProvider(), folder, "*.txt");

            CollectionAssert.AreEquivalent(new[] { Path.Combine(folder, "a.txt"), Path.Combine(folder, "b.txt") }, resultSet.Data.Select(c => (string)c[0]).ToArray());
        }
        finally
        {
            Directory.Delete(folder, true);
        }
    }

    /// <summary>
    /// A folder that does not exist has no files; an empty path is refused.
    /// </summary>
    [TestMethod]
    public void MissingFolderHasNoFilesAndEmptyPathIsRefused()
    {
        ConnectionManager connectionManager = CreateConnectionManagerWithOsProvider();
        string missing = Path.Combine(Path.GetTempPath(), "draritix-os-" + Guid.NewGuid().ToString("N"));

        Assert.AreEqual(0, ListFiles(connectionManager, missing, "*").Data.Count);

        var ex = Assert.ThrowsExactly<ValidationException>(() => ListFiles(connectionManager, "", "*"));
        Assert.AreEqual("itgenrest007", ex.MessageCode);
    }

    /// <summary>
    /// A copy into a folder that does not exist, with errors ignored and no folder creation asked for, is done as an
    /// ignored failure: the insert of the copy action succeeds.
    /// </summary>
    [TestMethod]
    public void CopyIntoMissingFolderWithErrorsIgnoredSucceeds()
    {
        string folder = Directory.CreateTempSubdirectory("draritix-os").FullName;
        File.WriteAllText(Path.Combine(folder, "a.txt"), "a");

        try
        {
            var provider = (OsProvider)CreateConnectionManagerWithOsProvider().GetActiveProviderByConnectionAlias(owner, executionOptions, null, "Os", true);
            ObjectDefinition copyActions = provider.GetDataContainerMetadata(owner, executionOptions, null).GetObjectDefinitionByName(owner, executionOptions, null, "file_copy_actions");
            var parameters = new ParameterList();
            parameters.Add(owner, executionOptions, "file_path_source", "string", Path.Combine(folder, "a.txt"));
            parameters.Add(owner, executionOptions, "file_path_target", "string", Path.Combine(folder, "missing", "a.txt"));
            parameters.Add(owner, executionOptions, "ignore_error", "boolean", true);

            var (_, response) = provider.InsertReturnAffectedCount(owner, executionOptions, new SqlExecutionStep(owner, executionOptions, "test", null), new DynamicEntityFieldCollection(owner, executionOptions, null, copyActions), parameters, null, null, null);

            Assert.AreEqual(1, response.RowsInserted);
        }
        finally
        {
            Directory.Delete(folder, true);
        }
    }
}
