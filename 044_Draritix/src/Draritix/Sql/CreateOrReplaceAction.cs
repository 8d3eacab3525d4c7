namespace Draritix.Sql.V1;

/// <summary>
/// What a CREATE, CREATE OR REPLACE, CREATE ... IF NOT EXISTS or REPLACE does with an object of the
/// same name which exists already.
/// </summary>
public enum CreateOrReplaceAction
{
    /// <summary>
    /// CREATE: an existing object is an error.
    /// </summary>
    CreateStrict,

    /// <summary>
    /// CREATE ... IF NOT EXISTS: an existing object is left in place.
    /// </summary>
    CreateIfNotExists,

    /// <summary>
    /// CREATE OR REPLACE: an existing object is replaced, a missing one created.
    /// </summary>
    CreateOrReplace,

    /// <summary>
    /// REPLACE: the object is replaced; it must exist.
    /// </summary>
    Replace
}
