/*
 * Declares a COM interface so managed code can call an unmanaged menu object through interop.
 */
using System;
using System.Runtime.InteropServices;
using System.Text;
using System.Runtime.CompilerServices;

namespace Draritix.Producer.Windows.Forms;

/// <summary>
/// Declaration order fixes the vtable slots, so reordering these methods breaks calls.
/// </summary>
[ComImport, InterfaceType(ComInterfaceType.InterfaceIsIUnknown), Guid("000214e4-0000-0000-c000-000000000046")]
public interface IContextMenu
{
    /// <summary>
    /// PreserveSig returns the raw HRESULT as an int instead of throwing on failure.
    /// </summary>
    [PreserveSig] int QueryContextMenu(IntPtr hMenu,
        uint indexMenu,
        uint idCmdFirst,
        uint idCmdLast,
        uint uFlags);

    void InvokeCommand(IntPtr pici);
    void GetCommandString(UIntPtr idCmd, uint uFlags, IntPtr pReserved, StringBuilder pszName, uint cchMax);

}
