using System.IO;
using Microsoft.VisualStudio.TestTools.UnitTesting;

namespace Draritix.Basics.UnitTest
{
    /// <summary>
    /// Test for common file utilities.
    /// </summary>
    [TestClass]
    [TestCategory("Smoke")]
    public class FileBasicUtilityTest
    {
        /// <summary>
        /// Owner and options are static, so every test in this class shares them.
        /// </summary>
        protected static readonly GlobalState owner = GlobalState.ForConstructor("FileBasicUtilityTest");

        protected static readonly ExecutionOptions executionOptions =
            ExecutionOptions.GetDefaultExecutionOptions(GlobalState.ForConstructor("FileBasicUtilityTest"));

        /// <summary>
        /// Check if file names are properly recognized as correct/possibly correct folder references.
        /// Includes checks with both forward and backward slashes.
        /// </summary>
        [TestMethod]
        public void FileBasicUtilityCanBeValidPathNameTest()
        {
            Assert.IsTrue(FileBasicUtility.CanBeValidPathName(owner, executionOptions, @"c:\temp"));
            // The semicolon and the trailing backslash still count as a possibly valid path, so
            // this check is looser than a real path parse.
            Assert.IsTrue(FileBasicUtility.CanBeValidPathName(owner, executionOptions, @"c;\bureaublad\nieuwe map\"));
            Assert.IsTrue(FileBasicUtility.CanBeValidPathName(owner, executionOptions, @"c:/xaf"));
        }

        /// <summary>
        /// Check if file name existence is properly checked for existing file.
        /// </summary>
        [TestMethod]
        public void FileBasicUtilityCheckFileExists1()
        {
            // GetTempFileName creates an empty file on disk. These tests do not delete it
            // afterwards.
            string tempFileName = Path.GetTempFileName();

            var content = "hoi";

            FileBasicUtility.WriteAllTextToFile(
                owner,
                executionOptions, 
                tempFileName,
                content);

            Assert.IsTrue(FileBasicUtility.CheckFileExists(owner, executionOptions, tempFileName, true), "File not found but was expected to be found.");
        }

        /// <summary>
        /// Check if file name existence is properly checked for non-existing file.
        /// </summary>
        [TestMethod]
        public void FileBasicUtilityCheckFileExists2()
        {
            // GetTempFileName gives a unique name, so after the delete nothing can already sit at
            // that path.
            string tempFileName = Path.GetTempFileName();
            
            File.Delete(tempFileName);

            Assert.IsFalse(FileBasicUtility.CheckFileExists(owner, executionOptions, tempFileName, true), "File found but should not exist.");
        }
    }
}
