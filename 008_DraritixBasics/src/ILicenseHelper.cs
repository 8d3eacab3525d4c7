namespace Draritix.Basics;

/// <summary>
/// Marks a helper that checks the licence; see <see cref="LicenseHelperBase"/>.
/// </summary>
public interface ILicenseHelper
{
}
