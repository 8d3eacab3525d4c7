using System.CodeDom.Compiler;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;

using Draritix.Basics;
using Draritix.Producer.Windows.Forms.Messages;

namespace Draritix.Producer.DataLoader.Messages;

/// <summary>
/// The messages codes used in this tool.
/// </summary>
[GeneratedCode("Manual", null),
 DebuggerNonUserCode,
 ExcludeFromCodeCoverage]
public class MessageCodes : Draritix.Producer.Windows.Forms.Messages.MessageCodes
{
    public const string itgendlr001 = nameof(itgendlr001);
    public const string itgendlr002 = nameof(itgendlr002);
    public const string itgendlr003 = nameof(itgendlr003);
    public const string itgendlr004 = nameof(itgendlr004);
    public const string itgendlr005 = nameof(itgendlr005);
    public const string itgendlr006 = nameof(itgendlr006);
    public const string itgendlr007 = nameof(itgendlr007);
    public const string itgendlr008 = nameof(itgendlr008);

}
