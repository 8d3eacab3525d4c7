using Draritix.Basics;
using Draritix.Data;
using QRCoder;

namespace Draritix.Sql.V1;

/// <summary>
/// PDF package.
/// </summary>
public static class Pdf
{
  /// <summary>
  /// The name of the local package.
  /// </summary>
  private const string PackageName = "pdf";

  /// <summary>
  /// Registers the PDF package.
  /// </summary>
  public static void RegisterPackage(
    GlobalState owner,
    ExecutionOptions executionOptions,
    PredefinedPackages packages)
  {
    // Registers the package under the local name "pdf" with its display title and description; no
    // functions of the package are registered here.
    packages.Add(
      owner,
      executionOptions,
      PackageName,
      "PDF package",
      $"The PDF package enables generation of PDF documents.");
  }
}
