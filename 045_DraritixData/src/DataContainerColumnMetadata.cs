namespace Draritix.Data;

using System.Collections.Generic;

/// <summary>
/// Metadata for columns of the result.
/// </summary>
/// <remarks>
/// Each column name should be unique.
/// </remarks>
public class DataContainerColumnMetadata
    : Dictionary<string, ObjectDefinition>
{
    /// <summary>
    /// Constructs an empty instance.
    /// </summary>
    public DataContainerColumnMetadata()
    {
    }

    /// <summary>
    /// Constructs an empty instance with initial capacity.
    /// </summary>
    /// <param name="capacity">Initial capacity.</param>
    public DataContainerColumnMetadata(int capacity)
        : base(capacity)
    {
    }

    /// <summary>
    /// Constructs an instance with initial contents.
    /// </summary>
    /// <param name="dictionary">Information to put in the result.</param>
    public DataContainerColumnMetadata(IDictionary<string, ObjectDefinition> dictionary)
        : base(dictionary)
    {
    }
}
