using System;
using System.Collections.Generic;
using System.Net.Sockets;
using System.Threading;
using System.Threading.Tasks;
using Draritix.Basics;
using Draritix.UniversalSQL.Server.Integration;
using Draritix.UniversalSQL.Server.IO.Connection;
using Microsoft.Data.Tools.TdsLib;
using Microsoft.Data.Tools.TdsLib.Buffer;
using Microsoft.Data.Tools.TdsLib.IO.Connection.Tcp;
using Microsoft.Data.Tools.TdsLib.Messages;
using Microsoft.Data.Tools.TdsLib.Packets;
using Microsoft.Data.Tools.TdsLib.Payloads;
using Microsoft.Data.Tools.TdsLib.Payloads.Login7;
using Microsoft.Data.Tools.TdsLib.Payloads.PreLogin;
using Microsoft.Data.Tools.TdsLib.Tokens;
using Microsoft.Data.Tools.TdsLib.Tokens.ColMetadata;
using Microsoft.Data.Tools.TdsLib.Tokens.Done;
using Microsoft.Data.Tools.TdsLib.Tokens.EnvChange;
using Microsoft.Data.Tools.TdsLib.Tokens.Error;
using Microsoft.Data.Tools.TdsLib.Tokens.Info;
using Microsoft.Data.Tools.TdsLib.Tokens.LoginAck;

namespace Draritix.UniversalSQL.Server;

/// <summary>
/// One TDS session of a client: the pre-login, the log-on through the helper of the server mode,
/// and then each request message, handed to the request handler (HandleQuery), whose tokens go
/// back to the client.
/// </summary>
public partial class TdsServer : IServerConnection
{
  /// <summary>
  /// Version the server reports in the pre-login answer and the log-on acknowledgement.
  /// </summary>
  private static readonly ProgVersion ServerVersion = new ProgVersion(16, 0, 1000);

  private readonly TcpServerConnectionOptions options;

  private readonly ByteBufferPools pool = new ByteBufferPools(64);

  private MessageHandler? messageHandler;

  private TokenStreamHandler? tokenStreamHandler;

  private TdsServerContext? tdsServerContext;

  public TdsServer(GlobalState owner, ExecutionOptions executionOptions, Guid connectionId, string serverHostName, TcpServerConnectionOptions options, Socket socket, ITdsServerHelper serverHelper)
  {
    ConnectionId = connectionId;
    ServerHostName = serverHostName;
    ServerHelper = serverHelper;
    this.options = options;
    Connection = new TcpServerConnection(socket, options, options.SslCertificate);
  }

  public Guid ConnectionId { get; }

  public string ServerHostName { get; }

  /// <summary>
  /// Helper of the server mode: log-on, data context and catalog.
  /// </summary>
  public ITdsServerHelper ServerHelper { get; }

  public TcpServerConnection Connection { get; }

  /// <summary>
  /// TDS version agreed at the log-on.
  /// </summary>
  public TdsVersion TdsVersion { get; private set; } = TdsVersion.V7_4;

  public IDisposable? LogOnPlace => options.LogOnPlace;

  public void Abort(GlobalState owner, ExecutionOptions executionOptions)
  {
    Connection.Abort(owner, executionOptions);
  }

  /// <summary>
  /// Serves the client until it closes the connection or the server stops.
  /// </summary>
  public async Task Run(GlobalState owner, ExecutionOptions executionOptions, IDraritixCentralizedMonitoring? monitoring, CancellationToken cancellationToken)
  {
    messageHandler = new MessageHandler(Connection);
    tokenStreamHandler = new TokenStreamHandler(messageHandler);

    var statistics = ServerHelper.ServerConnectionStatistics;

    using (var deadline = new LogOnDeadline(owner, executionOptions, this, options.LogOnTimeout))
    {
      if (options.UseTds8Mode)
      {
        await Connection.StartStrictTls(owner, executionOptions).ConfigureAwait(false);
        statistics.UsedTds8 = true;
      }

      statistics.Phase = "PRELOGIN";

      bool loginOnlyEncrypted = await PreLogin(owner, executionOptions, cancellationToken).ConfigureAwait(false);

      statistics.Phase = "LOGIN";

      if (!await Login(owner, executionOptions, loginOnlyEncrypted, cancellationToken).ConfigureAwait(false))
      {
        return;
      }

      deadline.Complete();
    }

    statistics.Phase = "READY";

    Task<Message?> receive = messageHandler.ReceiveMessage(owner, executionOptions, pool, cancellationToken)!;

    while (!cancellationToken.IsCancellationRequested)
    {
      Message? message = await receive.ConfigureAwait(false);

      if (message == null)
      {
        // The client closed the connection.
        return;
      }

      statistics.LastActivityUtc = DateTime.UtcNow;
      statistics.IsBusy = true;

      if (message.PacketType == PacketType.Attention)
      {
        statistics.AttentionCount++;
      }

      var sqlExecutionStep = new SqlExecutionStep(owner, executionOptions, "TDS Request", message.PacketType.ToString());

      // While a request runs, the client sends nothing but an attention (its cancel): it cancels the request, whose
      // handler ends the statement with the acknowledgement.
      using var attention = CancellationTokenSource.CreateLinkedTokenSource(cancellationToken);
      receive = messageHandler.ReceiveMessage(owner, executionOptions, pool, cancellationToken)!;

      try
      {
        Task request = GetResultTokensAsync(owner, executionOptions, sqlExecutionStep, pool, tdsServerContext!, message.PacketType, (RawPayload)message.Payload, monitoring, null, attention.Token);

        if (await Task.WhenAny(request, receive).ConfigureAwait(false) == receive && receive.IsCompletedSuccessfully && receive.Result?.PacketType == PacketType.Attention)
        {
          statistics.AttentionCount++;
          attention.Cancel();
          receive = messageHandler.ReceiveMessage(owner, executionOptions, pool, cancellationToken)!;
        }

        await request.ConfigureAwait(false);
      }
      catch (Exception exception) when (!cancellationToken.IsCancellationRequested)
      {
        // A request that fails outside the statement's own handling, such as the open of its data context, is
        // answered as a failed statement is (error 49003, severity 16) and the session goes on.
        var error = new ErrorToken(owner, executionOptions, 49003, 0, 16, exception.GetAllMessages(owner, executionOptions, false, null, true, true, true, true), ServerHostName, null, 1, null, exception);
        HandleError(owner, executionOptions, null, error, exception);

        await tokenStreamHandler.SendTokensAsync(owner, executionOptions, pool, new List<Token> { error, new DoneToken(DoneStatus.Error, 0, 0) }, ConnectionId, cancellationToken).ConfigureAwait(false);
      }
      finally
      {
        sqlExecutionStep.End(owner, executionOptions, null, null, null, null, null, null);
        statistics.IsBusy = false;
      }
    }
  }

  /// <summary>
  /// Answers the pre-login with the server version and the encryption agreed, and starts TLS
  /// when it is agreed. Tells whether only the log-on is to be encrypted.
  /// </summary>
  private async Task<bool> PreLogin(GlobalState owner, ExecutionOptions executionOptions, CancellationToken cancellationToken)
  {
    Message? message = await messageHandler!.ReceiveMessage(owner, executionOptions, pool, cancellationToken).ConfigureAwait(false);

    if (message == null || message.PacketType != PacketType.PreLogin)
    {
      throw new DraritixTdsException(owner, executionOptions, "itgenusr300", $"The client started with {message?.PacketType.ToString() ?? "nothing"} instead of a pre-login.");
    }

    var request = PreLoginPayload.FromBuffer(owner, executionOptions, pool, ((ITdsPayload)message.Payload).Buffer);

    PreLoginEncryption encryption =
      options.UseTds8Mode
        ? PreLoginEncryption.NotSupported
        : PreLoginPayload.NegotiateEncryption(request.Encryption ?? PreLoginEncryption.NotSupported, Connection.HasCertificate, false);

    var response = PreLoginPayload.CreateResponse(owner, executionOptions, ServerVersion.Major, ServerVersion.Minor, ServerVersion.Build, 0, encryption);

    await messageHandler.SendMessage(owner, executionOptions, pool, PacketType.TabularResult, response, TdsVersion).ConfigureAwait(false);

    if (encryption == PreLoginEncryption.On || encryption == PreLoginEncryption.Required || encryption == PreLoginEncryption.Off)
    {
      await Connection.StartTls(owner, executionOptions, pool).ConfigureAwait(false);
    }

    ServerHelper.ServerConnectionStatistics.TlsConfigured = Connection.IsEncrypted;
    ServerHelper.ServerConnectionStatistics.TlsProtocol = Connection.SslProtocol?.ToString();
    ServerHelper.ServerConnectionStatistics.Encryption = encryption.ToString();

    return encryption == PreLoginEncryption.Off;
  }

  /// <summary>
  /// Logs the user on through the helper of the server mode and answers with the environment,
  /// the acknowledgement and done; a refused log-on gets error 18456 and ends the session.
  /// </summary>
  private async Task<bool> Login(GlobalState owner, ExecutionOptions executionOptions, bool loginOnlyEncrypted, CancellationToken cancellationToken)
  {
    Message? message = await messageHandler!.ReceiveMessage(owner, executionOptions, pool, cancellationToken).ConfigureAwait(false);

    if (message == null || message.PacketType != PacketType.Login7)
    {
      throw new DraritixTdsException(owner, executionOptions, "itgenusr301", $"The client sent {message?.PacketType.ToString() ?? "nothing"} instead of a log-on.");
    }

    var login = Login7Payload.FromBuffer(owner, executionOptions, pool, ((ITdsPayload)message.Payload).Buffer);

    TdsVersion = options.UseTds8Mode ? TdsVersion.V8_0 : login.TdsVersion < TdsVersion.V7_4 ? login.TdsVersion : TdsVersion.V7_4;
    tokenStreamHandler!.TdsVersion = TdsVersion;

    var statistics = ServerHelper.ServerConnectionStatistics;
    statistics.TdsVersion = TdsVersion;
    statistics.UserName = login.UserName;
    statistics.AppName = login.AppName;
    statistics.LibraryName = login.ClientInterfaceName;
    statistics.ClientHostname = login.HostName;
    statistics.DatabaseServerName = login.ServerName;
    statistics.DatabaseName = login.Database;

    if (login.PacketSize > 0)
    {
      options.SetPacketSize(owner, executionOptions, (int)login.PacketSize);
    }

    statistics.PacketSize = options.PacketSize;

    var sqlExecutionStep = new SqlExecutionStep(owner, executionOptions, "TDS Log-on", login.UserName);

    bool accepted;
    string? database = null;

    try
    {
      accepted = await ServerHelper.ValidateUser(owner, executionOptions, sqlExecutionStep, ServerHostName, login.ServerName, login.UserName, login.Password, login.Language).ConfigureAwait(false);

      // The database the log-on lands in, as the server mode resolves the client's; none refuses the log-on.
      if (accepted)
      {
        database = await ServerHelper.ResolveDatabaseNameForLogon(owner, executionOptions, sqlExecutionStep, ServerHostName, login.ServerName, login.Database).ConfigureAwait(false);
        accepted = database != null;
      }
    }
    finally
    {
      sqlExecutionStep.End(owner, executionOptions, null, null, null, null, null, null);
    }

    var tokens = new List<Token>();

    if (!accepted)
    {
      tokens.Add(new ErrorToken(owner, executionOptions, 18456, 1, 14, $"Login failed for user '{login.UserName}'.", ServerHostName, null, 1, null, null));
      tokens.Add(new DoneToken(DoneStatus.Error, 0, 0));

      await tokenStreamHandler.SendTokensAsync(owner, executionOptions, pool, tokens, ConnectionId, cancellationToken).ConfigureAwait(false);

      return false;
    }

    tdsServerContext = new TdsServerContext(ServerHostName, login.UserName, login.AppName, database);

    tokens.Add(new DatabaseEnvChangeToken("master", database));
    tokens.Add(new InfoToken(5701, 2, 0, $"Changed database context to '{database}'.", ServerHostName, null, 1));
    tokens.Add(new SqlCollationEnvChangeToken(null, Collation.Default));
    tokens.Add(new LanguageEnvChangeToken(null, "us_english"));
    tokens.Add(new PacketSizeEnvChangeToken((int)options.PacketSize, (int)options.PacketSize));
    tokens.Add(new LoginAckToken(LoginAckToken.InterfaceTransactSql, TdsVersion, "Draritix UniversalSQL Server", ServerVersion));
    tokens.Add(new DoneToken(DoneStatus.Final, 0, 0));

    await tokenStreamHandler.SendTokensAsync(owner, executionOptions, pool, tokens, ConnectionId, cancellationToken).ConfigureAwait(false);

    if (loginOnlyEncrypted)
    {
      await EndTLS(owner, executionOptions, TdsVersion).ConfigureAwait(false);
    }

    return true;
  }

  /// <summary>
  /// Hands an error sent to the client to the helper for logging.
  /// </summary>
  private void HandleError(GlobalState owner, ExecutionOptions executionOptions, Draritix.Data.IProviderManager? manager, ErrorToken error, Exception? originalException)
  {
    ServerHelper.ServerConnectionStatistics.RegisterError((int)error.Number, error.Message);
    ServerHelper.RegisterError(owner, executionOptions, manager, error, originalException);
  }

  /// <summary>
  /// Keeps the alias of the client's host on the options of its connection (Startup gives the pool
  /// identity); nothing in the server reads it back.
  /// </summary>
  public static void SetCustomerHostAlias(GlobalState owner, ExecutionOptions executionOptions, string hostAlias)
  {
    executionOptions.Data["CustomerHostAlias"] = hostAlias;
  }

  public void Dispose()
  {
    Connection.Dispose();
  }
}
