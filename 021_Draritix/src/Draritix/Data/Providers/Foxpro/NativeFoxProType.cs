namespace Draritix.Data.Providers.Foxpro;

/// <summary>
/// Native FoxPro data types based on the supported OLE format.
/// </summary>
public enum NativeFoxProType : byte
{
    /// <summary>
    /// Represents the Y data type.
    /// </summary>
    Currency = 89, // Y

    /// <summary>
    /// Represents the T data type.
    /// </summary>
    DateTime = 84, // T

    /// <summary>
    /// Represents the V data type.
    /// </summary>
    Varchar = 86 // V
}
