using Draritix.Basics;
using Microsoft.VisualStudio.TestTools.UnitTesting;

namespace Draritix.Basics.UnitTest
{
    /// <summary>
    /// Test for license variants.
    /// </summary>
    [TestClass]
    [TestCategory("Smoke")]
    public class LicenseVariantsTest
    {
        /// <summary>
        /// Show license variants.
        /// </summary>
        [TestMethod]
        public void LicenseVariantsTest1()
        {
            // The loop body is empty, so this only fails if enumerating the variants throws.
            foreach (LicenseVariant variant in LicenseVariants.AvailableLicenseVariants)
            {
            }
        }
    }
}
