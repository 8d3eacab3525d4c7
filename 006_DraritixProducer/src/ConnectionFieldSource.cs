namespace Draritix.Producer;

/// <summary>
/// Where a connection field originates from, which decides how the wizard collects it.
/// </summary>
public enum ConnectionFieldSource
{
    /// <summary>
    /// The data source enumerated the field on connect. The framework fills it:
    /// database or table parameters enumerate choices, the rest is typed.
    /// </summary>
    Native,

    /// <summary>
    /// The account carries the value as an attribute. The wizard defaults the field
    /// from the value the user already logged on with and still accepts an override.
    /// </summary>
    Attribute,

    /// <summary>
    /// The source does not supply the field. The field is unspecified and the
    /// wizard offers no pages for it.
    /// </summary>
    Other,
}
