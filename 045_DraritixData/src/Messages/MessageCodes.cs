using System.CodeDom.Compiler;

using Draritix.Basics;
using System.Diagnostics.CodeAnalysis;
using System.Resources;

namespace Draritix.Data.Messages;

/// <summary>
/// Message codes play an important role in providing exceptions and logging a clear context. They allow to
/// track a message/event triggering the exception/message.
///
/// This class provides strongly typed message codes.
/// </summary>
public partial class MessageCodes
    : Basics.Messages.MessageCodes
{
}
