namespace Draritix.Data;

/// <summary>
/// See https://stackoverflow.com/questions/18668747/is-there-a-way-to-output-dictionarytkey-tvalue-trygetvalue-and-check-the-resul.
/// </summary>
public struct TryGetValueResult<TKey, TValue>
{
    /// <summary>
    /// The fields are readonly, so a result never changes once built. A default instance has
    /// Success false and default key and value.
    /// </summary>
    private readonly bool _success;
    private readonly TKey _key;
    private readonly TValue _value;

    ///<summary>
    /// Initializes a new instance of the <see cref="TryGetValueResult{TKey, TValue}"/> struct.
    /// </summary>
    public TryGetValueResult(bool success, TKey key, TValue value)
    {
        _success = success;
        _key = key;
        _value = value;
    }

    ///<summary>
    /// Whether try get value was success or not
    /// </summary>
    public bool Success => _success;

    ///<summary>
    /// Key of output
    /// </summary>
    public TKey Key => _key;

    ///<summary>
    /// Value of output
    /// </summary>
    public TValue Value => _value;
}
