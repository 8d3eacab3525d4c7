namespace Draritix.Data;

using System.Collections.Generic;
using Draritix.Data.Platform.Metadata;

/// <summary>
/// Definition of a database.
/// </summary>
public class DatabaseSchema
    : Dictionary<string, ObjectDefinition>
{
}
