/*
 * Editor kinds for provider attributes; None comes first, so it is the default.
 */
using System;

namespace Draritix.Producer;

public enum ProviderAttributeEditorKind
{
    None,
    Text,
    Password,
    Boolean,
    Integer,
    Fraction,
    Directory,
    DirectoryList,
    Choice,
}
