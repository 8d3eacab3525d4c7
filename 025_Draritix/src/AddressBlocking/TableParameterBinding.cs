/*
 * Holds a parameter name and its table-valued parameters as a read-only pair; the owner and
 * execution options given to the constructor are not stored.
 */
using Draritix.Basics;

using Microsoft.Data.Tools.TdsLib.Payloads.RpcRequest;

namespace AddressBlocking;

internal class TableParameterBinding
{
  private readonly string name;
  private readonly TableValuedParameters tableValues;

  public TableParameterBinding(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions, string name, TableValuedParameters tableValues)
  {
    this.name = name;
    this.tableValues = tableValues;
  }

  public string Name { get { return name; } }

  public TableValuedParameters TableValues { get { return tableValues; } }
}
