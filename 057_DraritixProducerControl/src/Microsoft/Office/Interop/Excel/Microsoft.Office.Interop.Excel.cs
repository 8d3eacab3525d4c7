/*
 * Declares the COM interfaces and handler delegates that let managed code work with Excel objects
 * through IDispatch: add-ins and their collection, areas, autocorrect settings, autofilters, cell
 * comments, and application event handler signatures. Nothing here has a body. Each member call is
 * routed by the runtime to the COM object's IDispatch::Invoke using the member's DispId, and
 * arguments and results are converted as their MarshalAs attributes say. TypeIdentifier lets the
 * runtime treat these types as equivalent to types with the same Guid or identifier in other
 * assemblies. Collection interfaces enumerate through the standard new-enum id, so foreach works
 * over them.
 */
using System;
using System.CodeDom.Compiler;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Security.Permissions;
using System.Windows.Forms;

namespace Microsoft.Office.Interop.Excel
{
    /// <summary>
    /// The Guid must stay exactly as written, because type equivalence and QueryInterface both
    /// match on it. InterfaceIsIDispatch means every member is called by DispId through Invoke
    /// rather than through a vtable, so the order of members here has no effect.
    /// </summary>
    [TypeIdentifier]
    [Guid("00020857-0000-0000-C000-000000000046")]
    [ComImport]
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface AddIn
    {
        /// <summary>
        /// Read-write property. Getter and setter share DispId 550 because IDispatch tells a
        /// property get from a put by its invoke flags, not by id. Assigning it is a call into
        /// Excel, not a field write.
        /// </summary>
        [DispId(550)]
        bool Installed
        {
            [MethodImpl(MethodImplOptions.InternalCall | MethodImplOptions.PreserveSig), DispId(550)]
            get;
            [MethodImpl(MethodImplOptions.InternalCall | MethodImplOptions.PreserveSig), DispId(550)]
            set;
        }
        /// <summary>
        /// Excel returns the value as a BSTR, which the BStr return marshaling turns into a managed
        /// string. The read-only string properties below follow the same pattern.
        /// </summary>
        [DispId(110)]
        string Name
        {
            [MethodImpl(MethodImplOptions.InternalCall | MethodImplOptions.PreserveSig), DispId(110)]
            [return: MarshalAs(UnmanagedType.BStr)]
            get;
        }
        [DispId(289)]
        string FullName
        {
            [MethodImpl(MethodImplOptions.InternalCall | MethodImplOptions.PreserveSig), DispId(289)]
            [return: MarshalAs(UnmanagedType.BStr)]
            get;
        }
        [DispId(2043)]
        string CLSID
        {
            [MethodImpl(MethodImplOptions.InternalCall | MethodImplOptions.PreserveSig), DispId(2043)]
            [return: MarshalAs(UnmanagedType.BStr)]
            get;
        }
        /// <summary>
        /// There is no setter, so assigning this property does not compile; the value can only be
        /// read from Excel.
        /// </summary>
        [DispId(2865)]
        bool IsOpen
        {
            [MethodImpl(MethodImplOptions.InternalCall | MethodImplOptions.PreserveSig), DispId(2865)]
            get;
        }
        [DispId(199)]
        string Title
        {
            [MethodImpl(MethodImplOptions.InternalCall | MethodImplOptions.PreserveSig), DispId(199)]
            [return: MarshalAs(UnmanagedType.BStr)]
            get;
        }
        [DispId(953)]
        string Subject
        {
            [MethodImpl(MethodImplOptions.InternalCall | MethodImplOptions.PreserveSig), DispId(953)]
            [return: MarshalAs(UnmanagedType.BStr)]
            get;
        }
        [DispId(574)]
        string Author
        {
            [MethodImpl(MethodImplOptions.InternalCall | MethodImplOptions.PreserveSig), DispId(574)]
            [return: MarshalAs(UnmanagedType.BStr)]
            get;
        }
    }

    [ComImport]
    [Guid("00020858-0000-0000-C000-000000000046")]
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    [TypeIdentifier]
    public interface AddIns : IEnumerable
    {
        /// <summary>
        /// DispId 0 is the dispatch value member, so this indexer is the collection's default
        /// member, and IndexerName gives it the name _Default. The index is marshaled as a VARIANT,
        /// so the caller's value is passed through as whatever kind it is, and the returned
        /// interface pointer is wrapped as AddIn.
        /// </summary>
        [IndexerName("_Default"), DispId(0)]
        AddIn this[[In, MarshalAs(UnmanagedType.Struct)] object Index]
        {
            [MethodImpl(MethodImplOptions.InternalCall | MethodImplOptions.PreserveSig), DispId(0)]
            [return: MarshalAs(UnmanagedType.Interface)]
            get;
        }
        /// <summary>
        /// DispId -4 is the standard new-enum id. The custom marshaler wraps the IEnumVARIANT that
        /// Excel returns as a managed IEnumerator. Declaring it with new hides
        /// IEnumerable.GetEnumerator, so foreach binds to this member.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall | MethodImplOptions.PreserveSig), DispId(-4)]
        [return: MarshalAs(UnmanagedType.CustomMarshaler, MarshalType = "System.Runtime.InteropServices.CustomMarshalers.EnumeratorToEnumVariantMarshaler, CustomMarshalers, Version=2.0.0.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a")]
        new IEnumerator GetEnumerator();
        /// <summary>
        /// Filename is sent as a BSTR. CopyFile is an optional VARIANT, so when a C# caller leaves
        /// it out, Type.Missing is passed and COM sees an omitted argument.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall | MethodImplOptions.PreserveSig), DispId(0xb5)]
        [return: MarshalAs(UnmanagedType.Interface)]
        AddIn Add([MarshalAs(UnmanagedType.BStr), In] string Filename, [Optional, MarshalAs(UnmanagedType.Struct), In] object CopyFile);
    }

    /// <summary>
    /// This enumeration-only interface has its own Guid. A cast to it succeeds only if the COM
    /// object answers QueryInterface for that Guid, whatever it answers for AddIns.
    /// </summary>
    [Guid("000244B5-0000-0000-C000-000000000046")]
    [ComImport]
    [TypeIdentifier]
    [DefaultMember("_Default")]
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface AddIns2 : IEnumerable
    {
        /// <summary>
        /// Uses the same new-enum id and custom marshaler as AddIns, so items come back as object
        /// and must be cast by the caller.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall | MethodImplOptions.PreserveSig), DispId(-4)]
        [return: MarshalAs(UnmanagedType.CustomMarshaler, MarshalType = "System.Runtime.InteropServices.CustomMarshalers.EnumeratorToEnumVariantMarshaler, CustomMarshalers, Version=2.0.0.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a")]
        new IEnumerator GetEnumerator();
    }

    /// <summary>
    /// The two-argument TypeIdentifier gives a scope Guid and a full type name. Delegates are
    /// matched for equivalence by that pair, so both strings must stay exactly as written. This
    /// handler takes no arguments.
    /// </summary>
    [TypeIdentifier("00020813-0000-0000-c000-000000000046", "Microsoft.Office.Interop.Excel.AppEvents_AfterCalculateEventHandler")]
    public delegate void AppEvents_AfterCalculateEventHandler();

    /// <summary>
    /// The workbook arrives as an interface pointer wrapped as Workbook; the handler returns
    /// nothing to the caller.
    /// </summary>
    [TypeIdentifier("00020813-0000-0000-c000-000000000046", "Microsoft.Office.Interop.Excel.AppEvents_NewWorkbookEventHandler")]
    public delegate void AppEvents_NewWorkbookEventHandler([In, MarshalAs(UnmanagedType.Interface)] Workbook Wb);

    [TypeIdentifier("00020813-0000-0000-c000-000000000046", "Microsoft.Office.Interop.Excel.AppEvents_ProtectedViewWindowActivateEventHandler")]
    public delegate void AppEvents_ProtectedViewWindowActivateEventHandler([In, MarshalAs(UnmanagedType.Interface)] ProtectedViewWindow Pvw);

    /// <summary>
    /// Cancel is passed by reference in both directions, so a handler that sets it to true writes
    /// that value back to the caller. Reason is input only and arrives as an
    /// XlProtectedViewCloseReason value.
    /// </summary>
    [TypeIdentifier("00020813-0000-0000-c000-000000000046", "Microsoft.Office.Interop.Excel.AppEvents_ProtectedViewWindowBeforeCloseEventHandler")]
    public delegate void AppEvents_ProtectedViewWindowBeforeCloseEventHandler([In, MarshalAs(UnmanagedType.Interface)] ProtectedViewWindow Pvw, [In] XlProtectedViewCloseReason Reason, [Out, In] ref bool Cancel);

    /// <summary>
    /// Cancel follows the same in/out pattern, so setting it is the handler's only way to return a
    /// decision.
    /// </summary>
    [TypeIdentifier("00020813-0000-0000-c000-000000000046", "Microsoft.Office.Interop.Excel.AppEvents_ProtectedViewWindowBeforeEditEventHandler")]
    public delegate void AppEvents_ProtectedViewWindowBeforeEditEventHandler([In, MarshalAs(UnmanagedType.Interface)] ProtectedViewWindow Pvw, [Out, In] ref bool Cancel);

    [TypeIdentifier("00020813-0000-0000-c000-000000000046", "Microsoft.Office.Interop.Excel.AppEvents_ProtectedViewWindowDeactivateEventHandler")]
    public delegate void AppEvents_ProtectedViewWindowDeactivateEventHandler([In, MarshalAs(UnmanagedType.Interface)] ProtectedViewWindow Pvw);

    [TypeIdentifier("00020813-0000-0000-c000-000000000046", "Microsoft.Office.Interop.Excel.AppEvents_ProtectedViewWindowOpenEventHandler")]
    public delegate void AppEvents_ProtectedViewWindowOpenEventHandler([In, MarshalAs(UnmanagedType.Interface)] ProtectedViewWindow Pvw);

    /// <summary>
    /// Sh is marshaled as IDispatch and typed object, so the handler receives the raw sheet object
    /// and must cast it to the interface it expects. The same holds for every Sh parameter below.
    /// </summary>
    [TypeIdentifier("00020813-0000-0000-c000-000000000046", "Microsoft.Office.Interop.Excel.AppEvents_SheetActivateEventHandler")]
    public delegate void AppEvents_SheetActivateEventHandler([In, MarshalAs(UnmanagedType.IDispatch)] object Sh);

    [TypeIdentifier("00020813-0000-0000-c000-000000000046", "Microsoft.Office.Interop.Excel.AppEvents_SheetBeforeDeleteEventHandler")]
    public delegate void AppEvents_SheetBeforeDeleteEventHandler([In, MarshalAs(UnmanagedType.IDispatch)] object Sh);

    /// <summary>
    /// Target arrives as a Range interface, and Cancel is again passed by reference in both
    /// directions.
    /// </summary>
    [TypeIdentifier("00020813-0000-0000-c000-000000000046", "Microsoft.Office.Interop.Excel.AppEvents_SheetBeforeDoubleClickEventHandler")]
    public delegate void AppEvents_SheetBeforeDoubleClickEventHandler([In, MarshalAs(UnmanagedType.IDispatch)] object Sh, [In, MarshalAs(UnmanagedType.Interface)] Range Target, [Out, In] ref bool Cancel);

    [TypeIdentifier("00020813-0000-0000-c000-000000000046", "Microsoft.Office.Interop.Excel.AppEvents_SheetCalculateEventHandler")]
    public delegate void AppEvents_SheetCalculateEventHandler([In, MarshalAs(UnmanagedType.IDispatch)] object Sh);

    /// <summary>
    /// Both arguments are input only; a change handler has no way to send a value back through this
    /// signature.
    /// </summary>
    [TypeIdentifier("00020813-0000-0000-c000-000000000046", "Microsoft.Office.Interop.Excel.AppEvents_SheetChangeEventHandler")]
    public delegate void AppEvents_SheetChangeEventHandler([In, MarshalAs(UnmanagedType.IDispatch)] object Sh, [In, MarshalAs(UnmanagedType.Interface)] Range Target);

    [TypeIdentifier("00020813-0000-0000-c000-000000000046", "Microsoft.Office.Interop.Excel.AppEvents_SheetDeactivateEventHandler")]
    public delegate void AppEvents_SheetDeactivateEventHandler([In, MarshalAs(UnmanagedType.IDispatch)] object Sh);

    [TypeIdentifier("00020813-0000-0000-c000-000000000046", "Microsoft.Office.Interop.Excel.AppEvents_SheetSelectionChangeEventHandler")]
    public delegate void AppEvents_SheetSelectionChangeEventHandler([In, MarshalAs(UnmanagedType.IDispatch)] object Sh, [In, MarshalAs(UnmanagedType.Interface)] Range Target);

    /// <summary>
    /// Both the workbook and its window are passed, so a handler can tell which of several windows
    /// on one workbook was activated.
    /// </summary>
    [TypeIdentifier("00020813-0000-0000-c000-000000000046", "Microsoft.Office.Interop.Excel.AppEvents_WindowActivateEventHandler")]
    public delegate void AppEvents_WindowActivateEventHandler([In, MarshalAs(UnmanagedType.Interface)] Workbook Wb, [In, MarshalAs(UnmanagedType.Interface)] Window Wn);

    [TypeIdentifier("00020813-0000-0000-c000-000000000046", "Microsoft.Office.Interop.Excel.AppEvents_WindowDeactivateEventHandler")]
    public delegate void AppEvents_WindowDeactivateEventHandler([In, MarshalAs(UnmanagedType.Interface)] Workbook Wb, [In, MarshalAs(UnmanagedType.Interface)] Window Wn);

    [TypeIdentifier("00020813-0000-0000-c000-000000000046", "Microsoft.Office.Interop.Excel.AppEvents_WorkbookActivateEventHandler")]
    public delegate void AppEvents_WorkbookActivateEventHandler([In, MarshalAs(UnmanagedType.Interface)] Workbook Wb);

    [TypeIdentifier("00020813-0000-0000-c000-000000000046", "Microsoft.Office.Interop.Excel.AppEvents_WorkbookAddinInstallEventHandler")]
    public delegate void AppEvents_WorkbookAddinInstallEventHandler([In, MarshalAs(UnmanagedType.Interface)] Workbook Wb);

    [TypeIdentifier("00020813-0000-0000-c000-000000000046", "Microsoft.Office.Interop.Excel.AppEvents_WorkbookAddinUninstallEventHandler")]
    public delegate void AppEvents_WorkbookAddinUninstallEventHandler([In, MarshalAs(UnmanagedType.Interface)] Workbook Wb);

    /// <summary>
    /// Success is input only. Unlike the Before handlers, this signature gives nothing to send
    /// back.
    /// </summary>
    [TypeIdentifier("00020813-0000-0000-c000-000000000046", "Microsoft.Office.Interop.Excel.AppEvents_WorkbookAfterSaveEventHandler")]
    public delegate void AppEvents_WorkbookAfterSaveEventHandler([In, MarshalAs(UnmanagedType.Interface)] Workbook Wb, [In] bool Success);

    /// <summary>
    /// Cancel is in/out, as in the other Before handlers; its value after the handler returns is
    /// what the caller sees.
    /// </summary>
    [TypeIdentifier("00020813-0000-0000-c000-000000000046", "Microsoft.Office.Interop.Excel.AppEvents_WorkbookBeforeCloseEventHandler")]
    public delegate void AppEvents_WorkbookBeforeCloseEventHandler([In, MarshalAs(UnmanagedType.Interface)] Workbook Wb, [Out, In] ref bool Cancel);

    [TypeIdentifier("00020813-0000-0000-c000-000000000046", "Microsoft.Office.Interop.Excel.AppEvents_WorkbookBeforePrintEventHandler")]
    public delegate void AppEvents_WorkbookBeforePrintEventHandler([In, MarshalAs(UnmanagedType.Interface)] Workbook Wb, [Out, In] ref bool Cancel);

    /// <summary>
    /// SaveAsUI is input only while Cancel is in/out, so the handler can read the first and only
    /// change the second.
    /// </summary>
    [TypeIdentifier("00020813-0000-0000-c000-000000000046", "Microsoft.Office.Interop.Excel.AppEvents_WorkbookBeforeSaveEventHandler")]
    public delegate void AppEvents_WorkbookBeforeSaveEventHandler([In, MarshalAs(UnmanagedType.Interface)] Workbook Wb, [In] bool SaveAsUI, [Out, In] ref bool Cancel);

    [TypeIdentifier("00020813-0000-0000-c000-000000000046", "Microsoft.Office.Interop.Excel.AppEvents_WorkbookDeactivateEventHandler")]
    public delegate void AppEvents_WorkbookDeactivateEventHandler([In, MarshalAs(UnmanagedType.Interface)] Workbook Wb);

    /// <summary>
    /// The chart arrives typed as Chart, unlike the sheet in the NewSheet handler, which arrives as
    /// a plain object.
    /// </summary>
    [TypeIdentifier("00020813-0000-0000-c000-000000000046", "Microsoft.Office.Interop.Excel.AppEvents_WorkbookNewChartEventHandler")]
    public delegate void AppEvents_WorkbookNewChartEventHandler([In, MarshalAs(UnmanagedType.Interface)] Workbook Wb, [In, MarshalAs(UnmanagedType.Interface)] Chart Ch);

    /// <summary>
    /// The new sheet comes as an IDispatch object, not a typed interface, so the handler must cast
    /// it.
    /// </summary>
    [TypeIdentifier("00020813-0000-0000-c000-000000000046", "Microsoft.Office.Interop.Excel.AppEvents_WorkbookNewSheetEventHandler")]
    public delegate void AppEvents_WorkbookNewSheetEventHandler([In, MarshalAs(UnmanagedType.Interface)] Workbook Wb, [In, MarshalAs(UnmanagedType.IDispatch)] object Sh);

    [TypeIdentifier("00020813-0000-0000-c000-000000000046", "Microsoft.Office.Interop.Excel.AppEvents_WorkbookOpenEventHandler")]
    public delegate void AppEvents_WorkbookOpenEventHandler([In, MarshalAs(UnmanagedType.Interface)] Workbook Wb);

    /// <summary>
    /// This enumeration-only interface has its own Guid. Enumeration runs through the same new-enum
    /// id and custom marshaler as AddIns.
    /// </summary>
    [ComImport]
    [TypeIdentifier]
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    [DefaultMember("_Default")]
    [Guid("00020860-0000-0000-C000-000000000046")]
    public interface Areas : IEnumerable
    {
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall), DispId(-4)]
        [return: MarshalAs(UnmanagedType.CustomMarshaler, MarshalType = "System.Runtime.InteropServices.CustomMarshalers.EnumeratorToEnumVariantMarshaler, CustomMarshalers, Version=2.0.0.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a")]
        new IEnumerator GetEnumerator();
    }

    /// <summary>
    /// Exposes one read-write setting through IDispatch; nothing is cached on the managed side, so
    /// each read goes to Excel.
    /// </summary>
    [ComImport]
    [TypeIdentifier]
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    [Guid("000208D4-0000-0000-C000-000000000046")]
    public interface AutoCorrect
    {
        /// <summary>
        /// The getter and setter share DispId 2642, told apart by the invoke flags. Each access is
        /// a separate call into Excel.
        /// </summary>
        [DispId(2642)]
        bool AutoFillFormulasInLists
        {
            [MethodImpl(MethodImplOptions.InternalCall | MethodImplOptions.PreserveSig), DispId(2642)]
            get;
            [MethodImpl(MethodImplOptions.InternalCall | MethodImplOptions.PreserveSig), DispId(2642)]
            set;
        }
    }

    [TypeIdentifier]
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    [ComImport]
    [Guid("00024432-0000-0000-C000-000000000046")]
    public interface AutoFilter
    {
        /// <summary>
        /// Takes no arguments and returns nothing; calling it only runs the Invoke with id 0x31a on
        /// the filter object.
        /// </summary>
        [DispId(0x31a), MethodImpl(MethodImplOptions.InternalCall | MethodImplOptions.PreserveSig)]
        void ShowAllData();
    }

    [ComImport]
    [TypeIdentifier]
    [Guid("00024427-0000-0000-C000-000000000046")]
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface Comment
    {
        /// <summary>
        /// Declared as a method, not a property, so each call invokes it with method semantics. All
        /// three arguments are optional VARIANTs, so a call with none sends three omitted
        /// arguments, and the BSTR that comes back is converted to a string.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall | MethodImplOptions.PreserveSig), DispId(0x8a)]
        [return: MarshalAs(UnmanagedType.BStr)]
        string Text([In, Optional, MarshalAs(UnmanagedType.Struct)] object Text, [In, Optional, MarshalAs(UnmanagedType.Struct)] object Start, [In, Optional, MarshalAs(UnmanagedType.Struct)] object Overwrite);
    }
}
