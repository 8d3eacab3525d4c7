using Draritix.Basics;
using Microsoft.VisualStudio.TestTools.UnitTesting;

namespace Draritix.Basics.UnitTest
{
    /// <summary>
    /// Test for obfuscation.
    /// </summary>
    [TestClass]
    [TestCategory("Smoke")]
    public class ObfuscationAsserterTest
    {
        /// <summary>
        /// Static fields, so every test method in the class reuses the same owner and options.
        /// </summary>
        protected static readonly GlobalState owner = GlobalState.ForProperty("owner");

        protected static readonly ExecutionOptions executionOptions =
            ExecutionOptions.GetDefaultExecutionOptions(GlobalState.ForConstructor("ObfuscationAsserterTest"));

        /// <summary>
        /// Check obfuscation.
        /// </summary>
        [TestMethod]
        public void ObfuscationAsserterTest1()
        {
            ObfuscationAsserter.Check(
                owner,
                executionOptions);
        }
    }
}
