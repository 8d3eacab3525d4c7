using Draritix.Basics;
using Draritix.Data;
using Draritix.Data.Kdbx;
using Microsoft.VisualStudio.TestTools.UnitTesting;

namespace Draritix.Tests.Data;

/// <summary>
/// KeePass files are opened as the KeePass provider opens them, with the connection manager, the path, the master
/// password and the key file. The files in Data/KeePass were written by the kdbxweb library with master password
/// 's3cret-pw' (v4keyfile.kdbx also with key file kf.keyx).
/// </summary>
[TestClass]
public class KdbxFileTests
{
    private static readonly GlobalState owner = GlobalState.ForMethod(nameof(KdbxFileTests));
    private static readonly ExecutionOptions executionOptions = ExecutionOptions.GetDefaultExecutionOptions(owner, null, null, true, nameof(KdbxFileTests));
    private static readonly ConnectionManager manager = new ConnectionManager(owner, executionOptions);

    private const string Password = "s3cret-pw";

    private static string GetPath(string fileName) => Path.Combine(AppContext.BaseDirectory, "Data", "KeePass", fileName);

    /// <summary>
    /// A KDBX 4 file with Argon2id gives its groups and entries, the protected values decrypted, with their history.
    /// </summary>
    [TestMethod]
    public void Kdbx4FileGivesGroupsAndEntries()
    {
        var kdbx = new KdbxFile(owner, executionOptions, manager, GetPath("v4argon2id.kdbx"), Password, null);

        Assert.AreEqual(4, kdbx.MajorVersion);
        Assert.AreEqual("TestDb v4argon2id", kdbx.Metadata.DatabaseName);

        Entity mail = kdbx.Entities.Single(c => c.Name == "Mail");
        Assert.AreEqual(EntityType.Entry, mail.Type);
        Assert.AreEqual("alice@example.org", mail.Username);
        Assert.AreEqual("p@ss wörd", mail.Password);
        Assert.AreEqual("hidden value", mail.StringFields["Custom"]);
        Assert.AreEqual("first", mail.HistoryEntries.Single().Notes);

        Entity bank = kdbx.Entities.Single(c => c.Name == "Bank");
        Entity sub = kdbx.Entities.Single(c => c.Id == bank.ParentEntryId);
        Assert.AreEqual("Sub", sub.Name);
        Assert.AreEqual(EntityType.Group, sub.Type);
        Assert.AreEqual("1234", bank.Password);
    }

    /// <summary>
    /// A KDBX 3.1 file (AES-KDF, Salsa20 protected values, header hash in the XML) is read as well, and a key file is
    /// part of the composite key.
    /// </summary>
    [TestMethod]
    public void Kdbx3FileAndKeyFileAreRead()
    {
        var kdbx3 = new KdbxFile(owner, executionOptions, manager, GetPath("v3aes.kdbx"), Password, null);

        Assert.AreEqual(3, kdbx3.MajorVersion);
        Assert.AreEqual("p@ss wörd", kdbx3.Entities.Single(c => c.Name == "Mail").Password);

        var withKeyFile = new KdbxFile(owner, executionOptions, manager, GetPath("v4keyfile.kdbx"), Password, GetPath("kf.keyx"));

        Assert.IsTrue(withKeyFile.Entities.Any(c => c.Name == "WithKeyFile"));
    }

    /// <summary>
    /// A wrong password, a missing key file and a missing file are refused with their own message codes.
    /// </summary>
    [TestMethod]
    public void WrongKeyOrMissingFileIsRefused()
    {
        Assert.AreEqual("itgenkdf027", Assert.ThrowsExactly<ValidationException>(() => new KdbxFile(owner, executionOptions, manager, GetPath("v4argon2id.kdbx"), "wrong", null)).MessageCode);
        Assert.AreEqual("itgenkdf027", Assert.ThrowsExactly<ValidationException>(() => new KdbxFile(owner, executionOptions, manager, GetPath("v4keyfile.kdbx"), Password, null)).MessageCode);
        Assert.AreEqual("itgenkdf006", Assert.ThrowsExactly<ValidationException>(() => new KdbxFile(owner, executionOptions, manager, GetPath("v4keyfile.kdbx"), Password, GetPath("none.keyx"))).MessageCode);
        Assert.AreEqual("itgenkdf002", Assert.ThrowsExactly<ValidationException>(() => new KdbxFile(owner, executionOptions, manager, GetPath("none.kdbx"), Password, null)).MessageCode);
    }
}
