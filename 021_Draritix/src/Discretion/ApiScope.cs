namespace Discretion;

/// <summary>
/// The values run from 0 to 5 without gaps. Global is the default.
/// </summary>
internal enum ApiScope
{
    Global = 0,
    PerDebtor = 1,
    PerCompany = 2,
    Parameterized = 3,
    PerEmployee = 4,
    PerPayrollRun = 5,
}
