using System;
using System.Security.Cryptography.X509Certificates;
using Draritix.UniversalSQL.Server.Models.Configuration;
using Microsoft.Data.Tools.TdsLib.IO.Connection;

namespace Draritix.UniversalSQL.Server;

/// <summary>
/// Options of an accepted TDS connection: the packet size, the certificate for TLS, whether the
/// client must start with TLS (TDS 8), the time the log-on may take and the log-on place held.
/// </summary>
public class TcpServerConnectionOptions : ConnectionOptions
{
  public X509Certificate2? SslCertificate { get; init; }

  public ClientCertificateMode ClientCertificateMode { get; init; }

  /// <summary>
  /// Whether TLS starts before pre-login, as with TDS 8.
  /// </summary>
  public bool UseTds8Mode { get; init; }

  /// <summary>
  /// Time the log-on may take; zero for no limit.
  /// </summary>
  public TimeSpan LogOnTimeout { get; init; }

  /// <summary>
  /// The log-on place of the admission, given back when the log-on has ended.
  /// </summary>
  public IDisposable? LogOnPlace { get; init; }
}
