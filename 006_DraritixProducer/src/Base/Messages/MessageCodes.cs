using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;

namespace Draritix.Producer.Base.Messages;

/// <summary>
///   Message codes that can be used within a message.
/// </summary>
[System.CodeDom.Compiler.GeneratedCodeAttribute("Manual", null)]
[DebuggerNonUserCode]
[ExcludeFromCodeCoverage]
public class MessageCodes
  : Data.Messages.MessageCodes
{
}
