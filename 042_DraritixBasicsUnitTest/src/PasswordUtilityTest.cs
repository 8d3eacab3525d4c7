/*
 * Checks SecurityUtility's fixed-key password encryption in three ways. It must yield different
 * bytes than plain fixed-key encryption of the same UTF-8 text. Decrypting its output must restore
 * the password. A stored Base64 ciphertext must still decrypt to the known value.
 */
using System;
using System.Text;
using Microsoft.VisualStudio.TestTools.UnitTesting;

namespace Draritix.Basics.UnitTest
{
    /// <summary>
    /// Test for encryption.
    /// Deals with glue characters in the encryption.
    /// </summary>
    [TestClass]
    [TestCategory("Smoke")]
    public class PasswordUtilityTest
    {
        protected static readonly GlobalState owner = GlobalState.ForProperty("owner");

        protected static readonly ExecutionOptions executionOptions =
            ExecutionOptions.GetDefaultExecutionOptions(GlobalState.ForConstructor("PasswordUtilityTest"));

        /// <summary>
        /// Check password encryption.
        /// </summary>
        [TestMethod]
        public void PasswordUtilityTest1()
        {
            String plainPassword = "locked";

            var pwdEnc1 = SecurityUtility.EncryptPasswordFixedKey(owner, executionOptions, plainPassword);
            var pwdEnc2 = SecurityUtility.EncryptFixedKey(owner, executionOptions, Encoding.UTF8.GetBytes(plainPassword));

            // The cast to ReadOnlySpan<byte> makes SequenceEqual compare contents, so the test
            // fails only if both paths produce identical bytes.
            Assert.IsFalse(((ReadOnlySpan<byte>)pwdEnc1).SequenceEqual(pwdEnc2));
        }

        /// <summary>
        /// Check password encryption.
        /// </summary>
        [TestMethod]
        public void PasswordUtilityTest2()
        {
            String plainPassword = "locked";

            var pwdEnc1 = SecurityUtility.EncryptPasswordFixedKey(owner, executionOptions, plainPassword);

            // A round trip through the same fixed key must return the original text.
            Assert.AreEqual(SecurityUtility.DecryptPasswordFixedKey(owner, executionOptions, pwdEnc1), plainPassword);
        }

        /// <summary>
        /// Check password encryption.
        /// </summary>
        [TestMethod]
        public void PasswordUtilityTestDraritixControl1()
        {
            // A fixed ciphertext pins the key and format, so any change that stops stored
            // passwords from decrypting makes the final assert fail.
            String base64Password = "SQKBnNPZGCC5GTmqDpl5/cUMyE==";

            var pwdEnc1 = Encryption.FromBase64String(owner, executionOptions, base64Password);

            var decryptedPassword = SecurityUtility.DecryptPasswordFixedKey(owner, executionOptions, pwdEnc1);

            Assert.AreEqual("locked", decryptedPassword);
        }
    }
}
