/*
 * Where a provider attribute's new value came from, such as a SET statement, provider file,
 * connection string or command line.
 */
namespace Draritix.Data;


public enum ProviderAttributeNewValueOrigin
{
  SetStatement,
  ProviderFile,
  ConnectionString,
  LogOn,
  InternalCode,
  InitialValue,
  ResetToDefault,
  CommandLine
}
