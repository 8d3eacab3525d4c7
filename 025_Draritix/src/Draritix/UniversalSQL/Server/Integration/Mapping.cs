/*
 * Pairs a logging code with the preprocessor delegate to run; both are fixed at construction.
 */
using System;

namespace Draritix.UniversalSQL.Server.Integration;

public class Mapping
{
  public Mapping(string loggingCode, SqlPreprocessorFunc action)
  {
    LoggingCode = loggingCode;
    Action = action;
  }

  public string LoggingCode { get; }
  public SqlPreprocessorFunc Action { get; }
}
