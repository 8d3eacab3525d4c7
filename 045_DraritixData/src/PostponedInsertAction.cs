/*
 * Describes one deferred insert: an identifier, the target it attaches to, the entity fields and
 * parameter values, and an optional partition code. Every field is set once in the constructor and
 * is read-only. Child actions are added through ChildActions, which always returns the same
 * collection, so actions can nest into a tree.
 */
using Draritix.Basics;

namespace Draritix.Data;

public class PostponedInsertAction
{
    private readonly string?              _partitionCode;

    private readonly string?              _identifiedBy;
    private readonly string               _attachTo;
    private readonly EntityFieldCollection _entityFields;
    private readonly ParameterList        _values;

    private readonly PostponedInsertActions _childActions;

    public PostponedInsertAction(GlobalState owner, string identifiedBy, string attachTo, EntityFieldCollection entityFields, ParameterList values, string? partitionCode)
    {
        _partitionCode = partitionCode;

        _identifiedBy  = identifiedBy;
        _attachTo      = attachTo;
        _entityFields  = entityFields;
        _values        = values;
        // Starts empty for every instance, so ChildActions never returns null.
        _childActions  = new PostponedInsertActions();
    }

    public string? PartitionCode => _partitionCode;

    public string? IdentifiedBy => _identifiedBy;

    public string? AttachTo => _attachTo;

    public EntityFieldCollection EntityFields => _entityFields;

    public ParameterList Values => _values;

    public PostponedInsertActions ChildActions => _childActions;
}
