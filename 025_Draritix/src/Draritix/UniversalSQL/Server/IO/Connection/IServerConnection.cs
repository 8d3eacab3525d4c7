using System;
using Draritix.Basics;

namespace Draritix.UniversalSQL.Server.IO.Connection;

/// <summary>
/// A client connection of the server as the log-on deadline sees it: the log-on place it holds,
/// and an abort that ends it.
/// </summary>
public interface IServerConnection
{
  IDisposable? LogOnPlace { get; }

  void Abort(GlobalState owner, ExecutionOptions executionOptions);
}
