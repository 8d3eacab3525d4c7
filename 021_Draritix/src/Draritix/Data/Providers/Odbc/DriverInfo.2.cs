using System.Diagnostics;

namespace Draritix.Data.Providers.Odbc
{
  /// <summary>
  /// Driver information
  /// </summary>
  public class DriverInfo
  {
    /// <summary>
    /// Driver supported ODBC API level.
    /// </summary>
    public short ApiLevel { get; set; }

    /// <summary>
    /// ODBC API level description
    /// </summary>
    public string ApiLevelDescription { get; set; }

    /// <summary>
    /// Driver DLL
    /// </summary>
    public string DsnDllDriver { get; set; }

    /// <summary>
    /// Driver DLL Company
    /// </summary>
    public string DsnDllDriverCompany
    {
      get
      {
        // Null until DsnDllDriverVersionInfo is set. The value is read through on each get, so
        // assigning new version info changes it. There is no setter; set DsnDllDriverVersionInfo
        // instead.
        return DsnDllDriverVersionInfo?.CompanyName;
      }
    }

    /// <summary>
    /// Driver DLL version
    /// </summary>
    public string DsnDllDriverVersion
    {
      get
      {
        // Also derived from DsnDllDriverVersionInfo, so it is null until that is set and never
        // drifts from it. It can be null even then, if the file carries no product version.
        return DsnDllDriverVersionInfo?.ProductVersion;
      }
    }

    /// <summary>
    /// DSN version information
    /// </summary>
    public FileVersionInfo DsnDllDriverVersionInfo { get; set; }
    /// <summary>
    /// Driver supported file extensions
    /// </summary>
    public string[] FileExtensions { get; set; }
    /// <summary>
    /// Indicates if driver is single or double tier
    /// </summary>
    public short FileUsage { get; set; }
    /// <summary>
    /// Indicates if mapping is required between 32-bit to 64-bit. Will be true if driver is 
    /// 32-bit.
    /// </summary>
    public bool IsWow64MappingRequired { get; set; }
    /// <summary>
    /// Driver ODBC compatibility.
    /// </summary>
    public short SqlLevel { get; set; }
    /// <summary>
    /// Driver ODBC compatibility description.
    /// </summary>
    public string SqlLevelDescription { get; set; }

    /// <summary>
    /// Driver version supported.
    /// </summary>
    public string VersionSupported { get; set; }
  }
}
