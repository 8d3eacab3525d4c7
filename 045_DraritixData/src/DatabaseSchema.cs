namespace Draritix.Data;

using System.Collections.Generic;

/// <summary>
/// Definition of a database.
/// </summary>
public class DatabaseSchema
    : Dictionary<string, ObjectDefinition>
{
}
