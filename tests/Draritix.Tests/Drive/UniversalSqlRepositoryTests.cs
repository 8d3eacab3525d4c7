using System.Text;
using Draritix.Basics;
using Draritix.Data;
using Draritix.Data.Providers.Dummy;
using Draritix.Drive.Repository.UniversalSql;
using Microsoft.VisualStudio.TestTools.UnitTesting;
using DriveConnector = global::Drive.DriveConnector;

namespace Draritix.Tests.Drive;

/// <summary>
/// The universal-SQL repository (027) opens the databases of the drive through a connection manager, whose licence
/// check refuses them here (no key). Behind that check, the connector the repository builds over the file-management
/// connections serves their files under one folder per connection: the Dummy provider's file store, as a PostgreSQL
/// connection offers no file management.
/// </summary>
[TestClass]
public class UniversalSqlRepositoryTests
{
    private static readonly GlobalState owner = GlobalState.ForMethod(nameof(UniversalSqlRepositoryTests));
    private static readonly ExecutionOptions executionOptions = ExecutionOptions.GetDefaultExecutionOptions(owner, null, null, true, nameof(UniversalSqlRepositoryTests));

    private static string PostgreSqlConnectionString
        => Environment.GetEnvironmentVariable("DRARITIX_TEST_POSTGRESQL") is { Length: > 0 } value
            ? value
            : "Host=127.0.0.1;Port=5432;Database=draritix_test;Username=draritix;Password=draritix;SSL Mode=Disable";

    private static IFileManagementProvider DummyConnection()
    {
        var connectionManager = new ConnectionManager(owner, executionOptions);
        connectionManager.RegisterProviders(owner, executionOptions, null, connectionManager.GetProviderRegistrations(owner, executionOptions, new Dictionary<string, Type> { ["Dummy"] = typeof(DummyProvider) }));

        return (IFileManagementProvider)connectionManager.InstantiateProvider(owner, executionOptions, "Dummy");
    }

    [TestMethod]
    public void RepositoryOfAPostgreSqlDatabaseIsRefusedAtTheLicenceCheck()
    {
        string mapping = Path.Combine(Directory.CreateTempSubdirectory("draritix-drive-mapping").FullName, "mapping.db");

        var refused = Assert.Throws<DraritixLicenceException>(() => new UniversalSqlRepo(UniversalSqlSource.Local("sales", "PostgreSql", PostgreSqlConnectionString), mapping));

        StringAssert.StartsWith(refused.MessageCode, "itgenlic");
    }

    /// <summary>
    /// A connection's top folder lists its files, less the excluded ones; its files are read, written, moved and
    /// deleted by their drive paths, and a change is reported on the folder it happened in.
    /// </summary>
    [TestMethod]
    public void ConnectorListsReadsWritesMovesAndDeletesTheFilesOfItsConnection()
    {
        var connector = new DriveConnector(owner, executionOptions, [("Docs", DummyConnection(), new HashSet<string>(["Pictures"], StringComparer.OrdinalIgnoreCase))], true);
        string cursor = connector.GetChanges(null).Cursor;

        CollectionAssert.AreEqual(new[] { "Docs" }, connector.ListFolder(string.Empty)!.Select(e => e.Path).ToArray());
        var top = connector.ListFolder("Docs")!.Select(e => e.Path).ToArray();
        CollectionAssert.Contains(top, "Docs/Documents");
        CollectionAssert.DoesNotContain(top, "Docs/Pictures");
        Assert.IsNull(connector.ReadFile("Docs/Pictures/Pattern.bin", null, 0, 10), "an excluded top folder");

        StringAssert.StartsWith(Encoding.UTF8.GetString(connector.ReadFile("Docs/Documents/Readme.txt", null, 0, 200)!), "Files of the Dummy driver");

        FileManagementEntry written = connector.WriteFile("Docs/Documents/note.txt", 0, 5, "hello"u8.ToArray(), true)!;
        Assert.AreEqual("Docs/Documents/note.txt", written.Path);
        Assert.AreEqual("Draritix Drive", written.Properties["Draritix.Drive.ProcessorName"]);
        Assert.AreEqual("hello", Encoding.UTF8.GetString(connector.ReadFile("Docs/Documents/note.txt", written.Version, 0, 10)!));
        CollectionAssert.Contains(connector.GetChanges(cursor).ChangedFolderPaths.ToArray(), "Docs/Documents");

        Assert.AreEqual("Docs/Documents/Reports/note.txt", connector.MoveItem("Docs/Documents/note.txt", "Docs/Documents/Reports/note.txt")!.Path);
        CollectionAssert.Contains(connector.ListFolder("Docs/Documents/Reports")!.Select(e => e.Name).ToArray(), "note.txt");

        connector.DeleteItem("Docs/Documents/Reports/note.txt");
        CollectionAssert.DoesNotContain(connector.ListFolder("Docs/Documents/Reports")!.Select(e => e.Name).ToArray(), "note.txt");
    }

    /// <summary>
    /// The top folders (databases and connections) cannot change, a file does not move to another connection, and
    /// nothing changes while changes are switched off.
    /// </summary>
    [TestMethod]
    public void ConnectorRefusesChangesOfTopFoldersAcrossConnectionsAndWhenSwitchedOff()
    {
        var none = new HashSet<string>();
        var connector = new DriveConnector(owner, executionOptions, [("Docs", DummyConnection(), none), ("Old", DummyConnection(), none)], true);

        Assert.AreEqual("itgendrv002", Assert.ThrowsExactly<ValidationException>(() => connector.MoveItem("Docs/Documents/Readme.txt", "Old/Readme.txt")).MessageCode);
        Assert.AreEqual("itgendrv002", Assert.ThrowsExactly<ValidationException>(() => connector.DeleteItem("Docs")).MessageCode);

        var readOnly = new DriveConnector(owner, executionOptions, [("Docs", DummyConnection(), none)], false);

        Assert.AreEqual("itgendrv004", Assert.ThrowsExactly<ValidationException>(() => readOnly.WriteFile("Docs/Documents/x.txt", 0, 1, [1], true)).MessageCode);
        Assert.IsNotNull(readOnly.ReadFile("Docs/Documents/Readme.txt", null, 0, 10));
    }
}
