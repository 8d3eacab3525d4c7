namespace Draritix.Producer.Control;

/// <summary>
/// Value stored in the function cache.
/// </summary>
public class UdfFunctionRowsCacheEntryValue
{
    /// <summary>
    /// The fingerprint.
    /// </summary>
    public string fingerPrint { get; set; }

    /// <summary>
    /// The function invocation result.
    /// </summary>
    public object ReturnValue { get; set; }
        
    public UdfFunctionRowsCacheEntryValue(string fingerPrint, object returnValue)
    {
        this.fingerPrint = fingerPrint;
        this.ReturnValue = returnValue;
    }

    /// <summary>
    /// Reports a size of zero for every entry.
    /// </summary>
    public long? GetEstimatedSizeBytes()
    {
        return 0;
    }
}
