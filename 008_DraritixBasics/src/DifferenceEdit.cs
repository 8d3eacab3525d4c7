namespace Draritix.Basics;

/// <summary>
/// Edit represents the operation needed to transform a node from A to B.
/// </summary>
public enum DifferenceEdit
{
    /// <summary>
    /// Delete right is refer one node to be deleted in right side.
    /// </summary>
    DeleteRight = 0,

    /// <summary>
    /// Delete left is refer one node to be deleted in left side.
    /// </summary>
    DeleteLeft = 1,

    /// <summary>
    /// Insert down is refer one node to be inserted in left side.
    /// </summary>
    InsertDown = 2,

    /// <summary>
    /// Insert up is refer one node to be inserted in right side.
    /// </summary>
    InsertUp = 3,

    /// <summary>
    /// Copy node(no change in this node).
    /// </summary>
    Copy = 4,

    /// <summary>
    /// Replace node(means in this node are some changes).
    /// </summary>
    Replace = 5
}
