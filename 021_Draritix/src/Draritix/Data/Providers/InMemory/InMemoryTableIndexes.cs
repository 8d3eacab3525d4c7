/*
 * Names a dictionary from long keys to InMemoryTableIndex instances and adds no members.
 */
using System.Collections.Generic;

namespace Draritix.Data.Providers.InMemory;

public class InMemoryTableIndexes : Dictionary<long, InMemoryTableIndex>
{
}
