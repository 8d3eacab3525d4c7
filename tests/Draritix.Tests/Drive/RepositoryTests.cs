using System.Text;
using Draritix.Basics;
using Draritix.Drive.Gateway;
using Draritix.Drive.Repository;
using Draritix.Drive.Repository.InMemory;
using Draritix.Drive.Repository.Sqlite;
using Microsoft.VisualStudio.TestTools.UnitTesting;

namespace Draritix.Tests.Drive;

/// <summary>
/// The repositories of Draritix Drive (010 in memory, 031 SQLite) list, read, write, move and delete files through the
/// repository contract, as the engine calls them through the gateway (024); and the gateway's licence gate.
/// </summary>
[TestClass]
public class RepositoryTests
{
    /// <summary>
    /// The jobs of a repository, on the folders both repositories start with: SubDir1 (11) and SubDir2 (12) holding
    /// File1.txt.
    /// </summary>
    private static void ListReadWriteMoveDelete(ICloudRepo repository)
    {
        CollectionAssert.AreEquivalent(new[] { "SubDir1", "SubDir2" }, repository.GetDirectoryById(1).SubDirectories.Select(d => d.Name).ToArray());

        var file1 = repository.GetDirectoryById(12).Files.Single(f => f.Name == "File1.txt");
        Assert.AreEqual("Dit is dummy content", Encoding.UTF8.GetString(repository.GetFileContentsById(file1.Id, 0, 100)));
        Assert.AreEqual("dummy", Encoding.UTF8.GetString(repository.GetFileContentsById(file1.Id, 7, 5)));

        var version = Guid.NewGuid();
        Assert.IsTrue(repository.CreateFile(@"SubDir1\notes.txt", version, 11));
        Assert.IsTrue(repository.SetFileContents(@"SubDir1\notes.txt", version, 0, 11, "hello "u8.ToArray()));
        Assert.IsTrue(repository.SetFileContents(@"SubDir1\notes.txt", version, 6, 11, "world"u8.ToArray()));
        Assert.AreEqual("hello world", Encoding.UTF8.GetString(repository.GetFileContentsById(version, 0, 100)));
        Assert.IsFalse(repository.CreateFile(@"SubDir1\notes.txt", Guid.NewGuid(), 1), "a taken name");

        int archive = repository.CreateDirectory(@"SubDir1\Archive");
        Assert.AreNotEqual(0, archive);
        Assert.AreEqual(@"SubDir1\Archive", repository.GetDirectoryPath(archive));
        Assert.IsTrue(repository.MoveFile(version, @"SubDir1\Archive\kept.txt"));
        Assert.AreEqual("kept.txt", repository.GetDirectoryById(archive).Files.Single().Name);
        Assert.IsFalse(repository.GetDirectoryById(11).Files.Any());
        Assert.IsTrue(repository.MoveDirectory(archive, @"SubDir2\Archive"));
        Assert.AreEqual(@"SubDir2\Archive", repository.GetDirectoryPath(archive));
        Assert.IsFalse(repository.MoveDirectory(12, @"SubDir2\Archive\Loop"), "a folder into itself");

        Assert.IsTrue(repository.DeleteFile(version));
        Assert.IsFalse(repository.GetDirectoryById(archive).Files.Any());
        Assert.IsTrue(repository.DeleteDirectory(archive));
        Assert.IsFalse(repository.DeleteDirectory(1), "the root");
        CollectionAssert.AreEqual(new[] { "File1.txt", "File2.txt" }, repository.GetDirectoryById(12).Files.Select(f => f.Name).Order().ToArray());
    }

    [TestMethod]
    public void InMemoryRepositoryListsReadsWritesMovesAndDeletesFiles()
    {
        ListReadWriteMoveDelete(new InMemoryRepo());
    }

    [TestMethod]
    public void SqliteRepositoryListsReadsWritesMovesAndDeletesFiles()
    {
        string folder = Directory.CreateTempSubdirectory("draritix-drive-sqlite").FullName;

        using (var repository = new SQLiteRepo(Path.Combine(folder, "drive.db")))
        {
            ListReadWriteMoveDelete(repository);
        }

        Directory.Delete(folder, true);
    }

    /// <summary>
    /// A write under a version the repository does not know makes a new version of the file at the path: the old
    /// version keeps its content under its own id, and the folder is reported changed.
    /// </summary>
    [TestMethod]
    public void InMemoryRepositoryKeepsTheFormerVersionOfARewrittenFile()
    {
        var repository = new InMemoryRepo();
        Guid former = repository.GetDirectoryById(12).Files.Single(f => f.Name == "File1.txt").Id;
        long before = repository.GetLatestChange();

        var next = Guid.NewGuid();
        Assert.IsTrue(repository.SetFileContents(@"SubDir2\File1.txt", next, 0, 3, "new"u8.ToArray()));

        Assert.AreEqual("new", Encoding.UTF8.GetString(repository.GetFileContentsById(next, 0, 10)));
        Assert.AreEqual("Dit is dummy content", Encoding.UTF8.GetString(repository.GetFileContentsById(former, 0, 100)));
        Assert.AreEqual(next, repository.GetDirectoryById(12).Files.Single(f => f.Name == "File1.txt").Id);
        CollectionAssert.AreEqual(new[] { 12 }, repository.GetDirectoriesChangedSince(before).ToArray());
    }

    /// <summary>
    /// SQLite keeps a file in segments of 1 MiB: a file written in two pieces across a segment boundary reads back
    /// whole after the database is opened again, and the change feed of its triggers names the folder, also when the
    /// file is written again at the same version and size.
    /// </summary>
    [TestMethod]
    public void SqliteRepositoryKeepsAFileAcrossSegmentsAndReopening()
    {
        string folder = Directory.CreateTempSubdirectory("draritix-drive-sqlite").FullName;
        string path = Path.Combine(folder, "drive.db");
        byte[] content = Enumerable.Range(0, SQLiteRepo.SegmentSize + 1000).Select(i => (byte)(i % 253)).ToArray();
        var version = Guid.NewGuid();
        long before;

        using (var repository = new SQLiteRepo(path))
        {
            before = repository.GetLatestChange();
            Assert.IsTrue(repository.CreateFile(@"SubDir1\big.bin", version, content.Length));
            Assert.IsTrue(repository.SetFileContents(@"SubDir1\big.bin", version, 0, content.Length, content[..(SQLiteRepo.SegmentSize - 10)]));
            Assert.IsTrue(repository.SetFileContents(@"SubDir1\big.bin", version, SQLiteRepo.SegmentSize - 10, content.Length, content[(SQLiteRepo.SegmentSize - 10)..]));
        }

        using (var repository = new SQLiteRepo(path))
        {
            CollectionAssert.AreEqual(content, repository.GetFileContentsById(version, 0, content.Length));
            CollectionAssert.AreEqual(content[(SQLiteRepo.SegmentSize - 5)..(SQLiteRepo.SegmentSize + 5)], repository.GetFileContentsById(version, SQLiteRepo.SegmentSize - 5, 10));
            CollectionAssert.AreEqual(new[] { 11 }, repository.GetDirectoriesChangedSince(before).ToArray());

            long read = repository.GetLatestChange();
            Assert.IsTrue(repository.SetFileContents(@"SubDir1\big.bin", version, 0, content.Length, content[..10]));
            CollectionAssert.AreEqual(new[] { 11 }, repository.GetDirectoriesChangedSince(read).ToArray(), "a rewrite of the same size");
        }

        Directory.Delete(folder, true);
    }

    /// <summary>
    /// The COM gateway's calls are the repository's: a folder's contents come as parallel arrays, a refusal of the
    /// repository becomes a validation failure, and changed folders come only when the change sequence moved.
    /// </summary>
    [TestMethod]
    public void GatewayPassesItsCallsToTheRepository()
    {
        IRepositoryGateway gateway = new RepositoryGateway(new InMemoryRepo());

        gateway.GetDirectoryContents(12, out int subDirectories, out _, out _, out int files, out string?[]? names, out long[]? sizes, out _, out _, out Guid[]? versions);
        Assert.AreEqual(0, subDirectories);
        Assert.AreEqual(2, files);
        Assert.AreEqual(20, sizes![Array.IndexOf(names!, "File1.txt")]);

        int bytes = 100;
        gateway.GetFileContentsById(versions![Array.IndexOf(names!, "File1.txt")], 0, ref bytes, out byte[] content);
        Assert.AreEqual(20, bytes);
        Assert.AreEqual("Dit is dummy content", Encoding.UTF8.GetString(content));

        gateway.GetChanges(0, out long latest, out int changed, out _);
        Assert.AreEqual(0, changed);

        gateway.CreateDirectory(@"SubDir1\New", out int created);
        gateway.GetChanges(latest, out _, out changed, out int[] directories);
        Assert.AreEqual(1, changed);
        Assert.AreEqual(11, directories[0]);
        gateway.GetDirectoryPath(created, out string path);
        Assert.AreEqual(@"SubDir1\New", path);

        Assert.AreEqual("itgendrv133", Assert.ThrowsExactly<ValidationException>(() => gateway.MoveDirectory(created, @"Nowhere\New")).MessageCode);
    }

    /// <summary>
    /// The gateway's repository is used only once a licence lets it start: until then every call of the repository is
    /// refused with the reason, the polling calls answer as a read-only repository without changes, and the status
    /// reports the reason; an activation after a licence appeared starts it.
    /// </summary>
    [TestMethod]
    public void LicensedHostRefusesCallsUntilTheRepositoryStarts()
    {
        bool licensed = false;
        var host = new LicensedRepositoryHost(() => licensed ? new InMemoryRepo() : throw new DriveLicenseRequiredException("No licence of Draritix Drive."));

        Assert.AreEqual("No licence of Draritix Drive.", host.LicenseReason);
        Assert.AreEqual("No licence of Draritix Drive.", host.GetStatus().LicenseReason);
        Assert.IsTrue(host.IsReadOnly);
        Assert.AreEqual(0, host.GetLatestChange());
        var refused = Assert.ThrowsExactly<ValidationException>(() => host.GetDirectoryById(1));
        Assert.AreEqual("itgendrv132", refused.MessageCode);
        StringAssert.Contains(refused.Message, "No licence of Draritix Drive.");

        licensed = true;

        Assert.IsTrue(host.TryActivate());
        Assert.IsNull(host.GetStatus().LicenseReason);
        Assert.AreEqual(2, host.GetDirectoryById(1).SubDirectories.Count);
    }
}
