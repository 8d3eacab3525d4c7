using System.CodeDom.Compiler;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;

namespace Draritix.Producer.QueryTool.Messages;

[GeneratedCode(tool: "Manual", version: null)]
[ExcludeFromCodeCoverage]
[DebuggerNonUserCode]
public class MessageCodes
  : Windows.Forms.Messages.MessageCodes
{
}
