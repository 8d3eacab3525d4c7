using System.Net;
using System.Web;
using Microsoft.VisualStudio.TestTools.UnitTesting;

namespace Draritix.Basics.UnitTest
{
    /// <summary>
    /// Test for basic HTTP functionality.
    /// </summary>
    [TestClass]
    [TestCategory("Smoke")]
    public class HttpHelperTest
    {
        protected static readonly GlobalState owner = GlobalState.ForProperty("owner");

        protected static readonly ExecutionOptions executionOptions =
            ExecutionOptions.GetDefaultExecutionOptions(GlobalState.ForConstructor("HttpHelperTest"));

        /// <summary>
        /// Check escaping of values.
        /// </summary>
        [TestMethod]
        public void HttpHelperUrlEncodeTest1()
        {
            // Plain alphanumerics pass through unchanged.
            Assert.AreEqual(
                "password",
                HttpHelper.UrlEncode(owner, executionOptions, "password")
                );

            // According to https://champion.microfocus.com/docs/DOC-110334 the / needs
            // to be replaced by --slash--. Probably for .NET Core since this didn't happen
            // for perl.

            Assert.AreEqual(
                "a%2Fb%26c%3Dd",
                HttpHelper.UrlEncode(owner, executionOptions, "a/b&c=d")
                );

            // A literal plus must become %2B. Otherwise decoding would turn it back into a space.
            Assert.AreEqual(
                "a%2Bb%2Bd",
                HttpHelper.UrlEncode(owner, executionOptions, "a+b+d")
                );

            Assert.AreEqual(
                "a%5Cbd",
                HttpHelper.UrlEncode(owner, executionOptions, @"a\bd")
                );

            // Without the flag, spaces encode as "+", form style.
            Assert.AreEqual(
                "a+b++d",
                HttpHelper.UrlEncode(owner, executionOptions, "a b  d")
                );
        }

        /// <summary>
        /// Check escaping of values.
        /// </summary>
        [TestMethod]
        public void HttpHelperUrlEncodeTest2()
        {
            // These calls pass true, and everything except the space handling matches the cases
            // above.
            Assert.AreEqual(
                "password",
                HttpHelper.UrlEncode(owner, executionOptions, "password", true)
                );

            // According to https://champion.microfocus.com/docs/DOC-110334 the / needs
            // to be replaced by --slash--. Probably for .NET Core since this didn't happen
            // for perl.

            Assert.AreEqual(
                "a%2Fb%26c%3Dd",
                HttpHelper.UrlEncode(owner, executionOptions, "a/b&c=d", true)
                );

            Assert.AreEqual(
                "a%2Bb%2Bd",
                HttpHelper.UrlEncode(owner, executionOptions, "a+b+d", true)
                );

            Assert.AreEqual(
                "a%5Cbd",
                HttpHelper.UrlEncode(owner, executionOptions, @"a\bd", true)
                );

            // With the flag, spaces encode as %20 instead of "+".
            Assert.AreEqual(
                "a%20b%20%20d",
                HttpHelper.UrlEncode(owner, executionOptions, "a b  d", true)
                );
        }

        /// <summary>
        /// Check inverse escaping-unescaping of values.
        /// </summary>
        [TestMethod]
        public void HttpHelperUrlEncodeTest3()
        {
            // The decode side is WebUtility.UrlDecode, so these round trips show the default
            // encoding is what that decoder expects.
            Assert.AreEqual(
                "password",
                WebUtility.UrlDecode(HttpHelper.UrlEncode(owner, executionOptions, "password"))
                );

            // According to https://champion.microfocus.com/docs/DOC-110334 the / needs
            // to be replaced by --slash--. Probably for .NET Core since this didn't happen
            // for perl.

            Assert.AreEqual(
                "a/b&c=d",
                WebUtility.UrlDecode(HttpHelper.UrlEncode(owner, executionOptions, "a/b&c=d"))
                );

            // The colon is mixed in with the pluses here. The pluses only survive because they
            // were encoded as %2B.
            Assert.AreEqual(
                "a+b:+d",
            WebUtility.UrlDecode(HttpHelper.UrlEncode(owner, executionOptions, "a+b:+d"))
                );

            Assert.AreEqual(
                @"a\bd",
            WebUtility.UrlDecode(HttpHelper.UrlEncode(owner, executionOptions, @"a\bd"))
                );

            Assert.AreEqual(
                "a b  d",
            WebUtility.UrlDecode(HttpHelper.UrlEncode(owner, executionOptions, "a b  d"))
                );
            
            // WebUtility.UrlDecode accepts %20 as well as "+", so output from either encoding mode
            // decodes to the same text.
            Assert.AreEqual(
                "a b  d",
            WebUtility.UrlDecode("a%20b%20%20d")
                );
        }

        /// <summary>
        /// Check escaping of values.
        /// </summary>
        [TestMethod]
        public void HttpHelperUrlEncodeTest4()
        {
            // The @ sign is percent-encoded too, not only separators and spaces.
            Assert.AreEqual(
                "p%40ass%20word",
                HttpHelper.UrlEncode(owner, executionOptions, "p@ass word", true)
                );
        }
    }
}
