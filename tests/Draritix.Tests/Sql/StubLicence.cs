using System.Reflection;
using Draritix.Basics;
using Draritix.Basics.Licensing;

namespace Draritix.Tests.Sql;

/// <summary>
/// The product's own test licence system (<see cref="StubLicenseSystem"/>: a valid unpaid licence that allows the
/// modules DraritixSqlSelect, DraritixSqlInsert, DraritixSqlUpdate and DraritixSqlDelete and the providers PostgreSql
/// and LastResort, and refuses the rest), installed by a test's own call through <see cref="LicenseUtility.Init"/> for
/// the duration of the test; disposing puts back the licence system that was in use, whose refusals other tests expect.
/// </summary>
internal sealed class StubLicence : IDisposable
{
    private static readonly FieldInfo licenceSystemInUse = typeof(LicenseUtility).GetField("_default", BindingFlags.NonPublic | BindingFlags.Static);

    private readonly GlobalState owner;
    private readonly ExecutionOptions executionOptions;
    private readonly ILicenceSystem replaced;

    private StubLicence(GlobalState owner, ExecutionOptions executionOptions)
    {
        this.owner = owner;
        this.executionOptions = executionOptions;
        // The static constructor of LicenseUtility chooses the licence system of the program first.
        LicenseUtility.GetIsLicensePresent(owner, executionOptions);
        replaced = (ILicenceSystem)licenceSystemInUse.GetValue(null);
        LicenseUtility.Init(owner, executionOptions, new StubLicenseSystem());
    }

    public static StubLicence Install(GlobalState owner, ExecutionOptions executionOptions) => new(owner, executionOptions);

    public void Dispose() => LicenseUtility.Init(owner, executionOptions, replaced);
}
