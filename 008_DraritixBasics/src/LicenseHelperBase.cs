using System.Diagnostics.CodeAnalysis;

namespace Draritix.Basics;

/// <summary>
///     Abstract base class for license checking helpers.
/// </summary>
[ExcludeFromCodeCoverage]
// It is impossible to fully test a licensing helper.
public abstract class LicenseHelperBase
  : ILicenseHelper
  , ISignedHelper
{
  #region Constructors

  /// <summary>
  /// Protected so only derived helpers can construct it; the base adds no state of its own.
  /// </summary>
  protected LicenseHelperBase()
  {
  }

  #endregion
}
