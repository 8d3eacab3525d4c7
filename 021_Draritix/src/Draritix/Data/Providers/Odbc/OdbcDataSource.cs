using Microsoft.Win32;

namespace Draritix.Data.Providers.Odbc;

/// <summary>
/// Data source currently registered at the system.
/// </summary>
public class OdbcDataSource {
  /// <summary>
  /// Driver information.
  /// </summary>
  public DriverInfo Driver { get; set; }

  /// <summary>
  /// Description of the connection.
  /// </summary>
  public string ConnectionDescription { get; set; }

  /// <summary>
  /// Name of the connection.
  /// </summary>
  public string ConnectionName { get; set; }

  /// <summary>
  /// Description of the DSN name.
  /// </summary>
  public string DsnDescription { get; set; }

  /// <summary>
  /// Data source identifier which can be used in a connection string.
  /// </summary>
  public string DsnName { get; set; }

  /// <summary>
  /// Name of the ODBC driver.
  /// </summary>
  public string DriverName { get; set; }

  /// <summary>
  /// Name of the most recent user.
  /// </summary>
  public string LastUser { get; set; }

  /// <summary>
  /// Connection string to connect to the data source.
  /// </summary>
  public string OdbcConnectionString { get; set; }

  /// <summary>
  /// Whether the data source requires a 32-bit ODBC connection to connect.
  /// </summary>
  public bool Is32Bit { get; set; }

  /// <summary>
  /// Registry view for the ODBC data source.
  /// </summary>
  public RegistryView RegistryView { get; set; }
}
