using System.CodeDom.Compiler;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;

namespace Draritix.Producer.Windows.Forms.Integration.Messages;

/// <summary>
/// Contains all codes for error and warning messages.
/// </summary>
/// <remarks>
/// Code format:
/// - [fenladexXYZ] Integration component where:
/// - X is the class number in the namespace starting as 1 and incremented for each following class, e.g. this class would probably be 0
/// - Y is the method number within a class, incremented per method
/// - Z the message number within a method.
/// </remarks>
[GeneratedCode("Manual", null)]
[DebuggerNonUserCode]
[ExcludeFromCodeCoverage]
public class MessageCodes : Draritix.Producer.Base.Messages.MessageCodes
{
#region Manual message pieces
    public const string itgendtr001 = "itgendtr001";
    public const string itgendtr002 = "itgendtr002";
    public const string itgendtr003 = "itgendtr003";
    public const string itgenbgr001 = "itgenbgr001";
    public const string itgenbgr002 = "itgenbgr002";
    #endregion Manual message pieces
}
