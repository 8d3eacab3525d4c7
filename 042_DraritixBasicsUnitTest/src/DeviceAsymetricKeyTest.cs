/*
 * Declares an empty MSTest smoke-test class and an empty helper class; neither has members.
 */
using System.Security.Cryptography;
using Microsoft.VisualStudio.TestTools.UnitTesting;

namespace Draritix.Basics.UnitTest
{
    [TestClass]
    [TestCategory("Smoke")]
    public class DeviceAsymetricKeyTest
    {
    }

    public class DeviceAsymetricKeyTestHelper
    {
    }
}
