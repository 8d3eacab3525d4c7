/*
 * Keeps, for derived Postman models, any JSON members that Newtonsoft.Json matches to no declared
 * property, in a lazily created dictionary.
 */
namespace Draritix.Data.Providers.Postman;

/// <summary>
/// Base Classes
/// </summary>
public abstract class Base
{
    private System.Collections.Generic.IDictionary<string, object> _additionalProperties;

    /// <summary>
    /// Additional properties not deserialized
    /// </summary>
    [Newtonsoft.Json.JsonExtensionData]
    public System.Collections.Generic.IDictionary<string, object> AdditionalProperties
    {
        // Never returns null, because a null assignment is replaced by a new dictionary on the
        // next read.
        get => _additionalProperties ??= new System.Collections.Generic.Dictionary<string, object>();
        set => _additionalProperties = value;
    }
}
