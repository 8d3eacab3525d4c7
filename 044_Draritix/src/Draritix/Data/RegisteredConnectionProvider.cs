using System;

namespace Draritix.Data;

/// <summary>
/// An connection type provider object descriptor.
/// </summary>
public class RegisteredConnectionProvider
{
    /// <summary>
    /// Standard constructor.
    /// </summary>
    /// <param name="objectType">Object type.</param>
    /// <param name="handlingOrder">Order of preference of handling among others.</param>
    /// <param name="isLicensed">Whether the connection type is licensed.</param>
    public RegisteredConnectionProvider(Type objectType, int handlingOrder, Func<bool>? isLicensed)
    {
        // A null license check is kept as null; this class does not decide what null means.
        ProviderType  = objectType;
        HandlingOrder = handlingOrder;
        IsLicensed    = isLicensed;
    }

    /// <summary>
    /// Type of the object.
    /// </summary>
    public Type ProviderType { get; set; }

    /// <summary>
    /// Order of handling. Multiple providers may match a string. The one with the highest handling preference wins.
    /// </summary>
    public int HandlingOrder { get; set; }        

    /// <summary>
    /// Whether this connection type is licensed.
    /// </summary>
    public Func<bool>? IsLicensed { get; set; }
}
