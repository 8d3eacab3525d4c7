/*
 * Callback that maps a name, with an optional parent name, within an XML object definition to a
 * string, or to null.
 */
using Draritix.Basics;

namespace Draritix.Data;

public delegate string? XmlColumnMappingFunc(
    GlobalState owner,
    ExecutionOptions executionOptions,
    XmlObjectDefinition xmlObjectDefinition,
    string? parentName,
    string name);
