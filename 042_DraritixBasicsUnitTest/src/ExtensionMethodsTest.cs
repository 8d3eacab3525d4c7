/*
 * Exercises two string extension methods with fixed inputs: CutOutWithEllipsis, which shortens a
 * string to a target length by putting a filler in its middle, and SubstringAtMost, which trims a
 * substring request to what the string holds. Each cut case checks both the exact text and its
 * length.
 */
using System.Web;
using Microsoft.VisualStudio.TestTools.UnitTesting;

namespace Draritix.Basics.UnitTest
{
    /// <summary>
    /// Test for extension methods.
    /// </summary>
    [TestClass]
    [TestCategory("Smoke")]
    public class ExtensionMethodsTest
    {
        /// <summary>
        /// Do we properly cut out the string in the middle?
        /// </summary>
        [TestMethod]
        public void CutOutWithEllipsisTest1()
        {
            // With target n and filler length f, the n−f kept characters split with the head
            // getting the smaller half: n=10, f=6 keeps "cu" and "on".
            var test = "currentdivision"; // 15 characters

            Assert.AreEqual(
                "cuabcdefon",
                test.CutOutWithEllipsis(10, "abcdef"),
                "Case 1a"
                );

            Assert.AreEqual(
                10,
                test.CutOutWithEllipsis(10, "abcdef").Length,
                "Case 1b"
                );

            // An odd remainder goes to the tail: 10−5 leaves 5, so "cu" before and "ion" after the
            // filler.
            Assert.AreEqual(
                "cuabcdeion",
                test.CutOutWithEllipsis(10, "abcde"),
                "Case 2a"
                );

            Assert.AreEqual(
                10,
                test.CutOutWithEllipsis(10, "abcde").Length,
                "Case 2b"
                );

            Assert.AreEqual(
                "cabcdefon",
                test.CutOutWithEllipsis(9, "abcdef"),
                "Case 3a"
                );

            Assert.AreEqual(
                9,
                test.CutOutWithEllipsis(9, "abcdef").Length,
                "Case 3b"
                );
        }

        /// <summary>
        /// Do we properly take a substring of at most the given length?
        /// </summary>
        [TestMethod]
        public void SubstringAtMostTest1()
        {
            // A start index past the end yields an empty string instead of throwing.
            Assert.AreEqual(
                string.Empty,
                string.Empty.SubstringAtMost(10, 20));

            Assert.AreEqual(
                string.Empty,
                string.Empty.SubstringAtMost(0, 10));

            var test = "abcdefghijklm"; // 13 characters

            Assert.AreEqual(
                "",
               test.SubstringAtMost(0, 0));

            Assert.AreEqual(
                "abc",
                test.SubstringAtMost(0, 3));

            // A length past the end is clamped, so 26 on 13 characters returns the whole string.
            Assert.AreEqual(
                "abcdefghijklm",
                test.SubstringAtMost(0, 26));
        }
    }
}
