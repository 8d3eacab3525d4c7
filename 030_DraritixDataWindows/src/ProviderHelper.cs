using Draritix.Basics;

namespace Draritix.Data.Windows;
#nullable enable

/// <summary>
/// Provider helper for Base on a desktop.
/// </summary>
public class ProviderHelper : Basics.IProviderHelper
{
}
#nullable restore
