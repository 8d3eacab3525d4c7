namespace Draritix.Basics.Messages;

/// <summary>
/// Codes of localized messages logged, for example "Feature activated succesfully.".
/// </summary>
public partial class MessageCodes
{
}
