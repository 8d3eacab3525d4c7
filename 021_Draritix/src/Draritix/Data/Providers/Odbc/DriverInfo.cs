using System;
using System.Diagnostics;

namespace Draritix.Data.Providers.Odbc;

/// <summary>
/// ODBC driver information.
/// </summary>
public class DriverInfo {
  /// <summary>
  /// Level of compatibility supported by the driver.
  /// </summary>
  public Int16 ApiLevel { get; set; }

  /// <summary>
  /// Description of the compatibility level.
  /// </summary>
  public string ApiLevelDescription { get; set; }

  /// <summary>
  /// File providing the driver.
  /// </summary>
  public string DsnDllDriver { get; set; }

  /// <summary>
  /// Company providing the driver.
  /// </summary>
  public string DsnDllDriverCompany
  {
    get {

      // Null when DsnDllDriverVersionInfo is unset; otherwise the file's company name, which can
      // itself be null.
      return
        DsnDllDriverVersionInfo != null
        ? DsnDllDriverVersionInfo.CompanyName
        : null;
    }
  }

  /// <summary>
  /// Version of the driver.
  /// </summary>
  public string DsnDllDriverVersion {
    get {
      // Reports ProductVersion from the file's version resource, not FileVersion; the two can
      // differ. Null when no version info is set.
      return
        DsnDllDriverVersionInfo != null
        ? DsnDllDriverVersionInfo.ProductVersion
        : null;
    }
  }

  /// <summary>
  /// Version information of the driver.
  /// </summary>
  public FileVersionInfo DsnDllDriverVersionInfo { get; set; }

  /// <summary>
  /// File extensions supported by the driver. Only relevant for text file access.
  /// </summary>
  public string[] FileExtensions { get; set; }

  /// <summary>
  /// Capability of the driver to treat a data source as a file driver.
  /// </summary>
  public Int16 FileUsage { get; set; }

  /// <summary>
  /// Whether running a data source on a 64-bit operating system would
  /// require WOW64 mapping.
  /// </summary>
  public bool IsWow64MappingRequired { get; set; }

  /// <summary>
  /// SQL capabilities of the driver.
  /// </summary>
  public Int16 SqlLevel { get; set; }

  /// <summary>
  /// Description of the SQl capabilities.
  /// </summary>
  public string SqlLevelDescription { get; set; }

  /// <summary>
  /// ODBC version supported by the driver.
  /// </summary>
  public string VersionSupported { get; set; }
}
