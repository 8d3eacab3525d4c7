using System.Text.RegularExpressions;

namespace Draritix.Tests.Deploy;

/// <summary>
/// 036's setup program, started as from its command line.
/// </summary>
[TestClass]
public class SetupProgramTests
{
    /// <summary>
    /// /movefileaway:&lt;path&gt; renames the file to &lt;path&gt;-&lt;local time&gt;.bak; a drive-less path with colons
    /// stays whole, and a missing file is left alone.
    /// </summary>
    [TestMethod]
    public void MoveFileAwayRenamesTheFileWithItsTimestamp()
    {
        string folder = Directory.CreateTempSubdirectory("setup").FullName;
        try
        {
            string path = Path.Combine(folder, "x:1.bat");
            File.WriteAllText(path, "echo");

            Draritix.Setup.Program.Main(new[] { "/MoveFileAway:" + path });

            Assert.IsFalse(File.Exists(path));
            string moved = Assert.ContainsSingle(Directory.GetFiles(folder));
            StringAssert.Matches(Path.GetFileName(moved), new Regex(@"^x:1\.bat-\d{14}\.bak$"));
            Assert.AreEqual("echo", File.ReadAllText(moved));

            Draritix.Setup.Program.Main(new[] { "/movefileaway:" + path });
            Assert.AreEqual(1, Directory.GetFiles(folder).Length);
        }
        finally
        {
            Directory.Delete(folder, true);
        }
    }
}
