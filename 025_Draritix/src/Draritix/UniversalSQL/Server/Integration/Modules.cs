/*
 * Declares no members of its own and only marks itself as an IModuleCollection.
 */
using Draritix.Data;

namespace Draritix.UniversalSQL.Server.Integration
{
  public class Modules : IModuleCollection
  {
  }
}
