/*
 * Checks that a licence check given no key throws exactly a DraritixLicenceException, and that the
 * library afterwards reports no valid licence.
 */
using Draritix.Basics;
using Microsoft.VisualStudio.TestTools.UnitTesting;

namespace Draritix.Tests.Basics;

/// <summary>
/// The licence check stays in force: no key passes it here.
/// </summary>
[TestClass]
public class LicensingTests
{
    private static readonly GlobalState owner = GlobalState.ForMethod(nameof(LicensingTests));
    private static readonly ExecutionOptions executionOptions = ExecutionOptions.GetDefaultExecutionOptions(owner, null, null, true, nameof(LicensingTests));

    [TestMethod]
    public void EmptyLicenceKeyIsRefused()
    {
        Assert.ThrowsExactly<DraritixLicenceException>(() => LicenseUtility.CheckNewLicense(owner, executionOptions, null, null, null, false, null));
        // Throwing is not enough: the refused check must also leave GetIsLicenseValid reporting
        // false.
        Assert.IsFalse(LicenseUtility.GetIsLicenseValid(owner, executionOptions));
    }
}
