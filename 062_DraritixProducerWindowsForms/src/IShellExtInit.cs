/*
 * Declares a COM interop interface with one initialization call taking raw pointers.
 */
using System;
using System.Runtime.InteropServices;

namespace Draritix.Producer.Windows.Forms;

[ComImport, InterfaceType (ComInterfaceType.InterfaceIsIUnknown), Guid("000214e8-0000-0000-c000-000000000046")]
public interface IShellExtInit
{
    /// <summary>
    /// A failure HRESULT here surfaces as an exception.
    /// </summary>
    void Initialize(IntPtr pidlFolder, IntPtr pDataObj, IntPtr hKeyProgID);
}
