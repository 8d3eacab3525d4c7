namespace Draritix.Data.Providers.OData;

/// <summary>
/// Navigation from an entity to a collection of related entities.
/// </summary>
public class EdmEntityCollectionNavigation
{
    private readonly string _name;
    private readonly string _targetEntityTypeName;
    private readonly string _reverseReferenceEdmNavigationPropertyName;

    /// <summary>
    /// Starts false and is only set internally after construction.
    /// </summary>
    private bool _isSelfReferencing;

    /// <summary>
    /// Constructor.
    /// </summary>
    /// <param name="name">Name of the collection in the navigation.</param>
    /// <param name="targetEntityTypeName">Entity type name of the collection.</param>
    /// <param name="reverseForeignKeyColumnName">Name of the reverse navigation collection.</param>
    public EdmEntityCollectionNavigation(string name, string targetEntityTypeName, string reverseForeignKeyColumnName)
    {
        _name = name;
        this._targetEntityTypeName = targetEntityTypeName;
        // A null reverse name makes IsJoinableFromChild false, so the collection cannot be joined
        // from child to parent.
        _reverseReferenceEdmNavigationPropertyName = reverseForeignKeyColumnName;
    }

    /// <summary>
    /// Collection name.
    /// </summary>
    public string Name => _name;
    
    /// <summary>
    /// Target entity type name.
    /// </summary>
    public string TargetEntityTypeName => _targetEntityTypeName;
    
    /// <summary>
    /// Reverse foreign key column name.
    /// </summary>
    public string ReverseForeignKeyColumnName => _reverseReferenceEdmNavigationPropertyName; 

    /// <summary>
    /// Can this collection be joined in a reverse way (child to parent)?
    /// </summary>
    public bool IsJoinableFromChild => ReverseForeignKeyColumnName != null;

    /// <summary>
    /// Is this entity self referencing?
    /// </summary>
    public bool IsSelfReferencing { get => _isSelfReferencing; internal set => _isSelfReferencing = value; }
}
