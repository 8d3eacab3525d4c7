using System.CodeDom;
using Microsoft.Win32;
using RegistryView = Microsoft.Win32.RegistryView;

namespace Draritix.Data.Providers.Odbc
{
  /// <summary>
  /// Defines the DSN info.
  /// </summary>
  public class OdbcDataSource
  {
    /// <summary>
    /// Driver description
    /// </summary>
    public DriverInfo Driver { get; set; }

    /// <summary>
    /// Connection description
    /// </summary>
    public string ConnectionDescription { get; set; }

    /// <summary>
    /// User or system defined name to connect to and persist in ODBC Manager
    /// </summary>
    public string ConnectionName { get; set; }

    /// <summary>
    /// DSN description
    /// </summary>
    public string DsnDescription { get; set; }

    /// <summary>
    /// DSN Name
    /// </summary>
    public string DsnName { get; set; }

    /// <summary>
    /// Driver Name
    /// </summary>
    public string DriverName { get; set; }

    /// <summary>
    /// Logon User
    /// </summary>
    public string LastUser { get; set; }

    /// <summary>
    /// Connection string generated based on driver and connection information
    /// </summary>
    public string OdbcConnectionString { get; set; }

    /// <summary>
    /// Target DSN is 32 Bit
    /// </summary>
    public bool Is32Bit { get; set; }

    /// <summary>
    /// Registry view reference
    /// </summary>
    public RegistryView RegistryView { get; set; }
  }
}
