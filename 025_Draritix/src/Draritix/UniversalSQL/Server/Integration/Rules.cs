/*
 * Declares no members of its own and only marks itself as an IRuleCollection.
 */
using Draritix.Data;

namespace Draritix.UniversalSQL.Server.Integration;

public class Rules : IRuleCollection
{
}
