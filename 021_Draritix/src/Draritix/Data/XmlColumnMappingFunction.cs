using Draritix.Basics;

#nullable enable

namespace Draritix.Data;

/// <summary>
/// Naming procedure constructed from XML object definition.
/// </summary>
/// <param name="executionOptions">Current execution options.</param>
/// <param name="xmlObjectDefinition">Current object definition.</param>
/// <param name="parentName">Parent (null for entity) of name to map to.</param>
/// <param name="name">Full qualified name to map to.</param>
/// <param name="owner">Owning object.</param>
/// <returns>Name to be used after mapping.</returns>
public delegate string? XmlColumnMappingFunc(GlobalState owner, ExecutionOptions executionOptions, XmlObjectDefinition xmlObjectDefinition, string? parentName, string name);
