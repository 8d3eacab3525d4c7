/*
 * A RichTextBox that can size its height to its line count and can add a line-wrap toggle to an
 * existing context menu. When BorderStyle is Fixed3D and visual styles are on, it replaces the
 * sunken edge with the themed edit-box border. CreateParams drops the client-edge style.
 * WmNCCalcSize shrinks the client area by the theme's border widths and stores them in
 * _nonClientSize, and WmNCPaint then draws the themed border into that frame. Both handlers let
 * the base control process the message first and only then adjust the result.
 */
using System;
using System.Drawing;
using System.Runtime.InteropServices;
using System.ComponentModel;
using System.Windows.Forms;
using Draritix.Basics;
using Draritix.Data;

namespace Draritix.Producer.Windows.Forms;

[System.Runtime.Versioning.SupportedOSPlatform("windows10.0")]
public class AdvancedRichTextBox : RichTextBox
{
    [DllImport("user32", CharSet = CharSet.Ansi, SetLastError = true, ExactSpelling = true)]
    private static extern int SendMessageA(int hwnd, int wMsg, int wParam, int lParam);

    private const int EM_GETLINECOUNT = 186;
    /// <summary>
    /// Border widths per side (left, top, right, bottom) from the last successful non-client
    /// calculation; they stay zero until one succeeds, and WmNCPaint uses them to clip out the
    /// client area.
    /// </summary>
    private NativeMethods.RECT _nonClientSize;
    private readonly GlobalState _globalState;
    private readonly ExecutionOptions _executionOptions;
    private bool _autoHeight;

    public AdvancedRichTextBox()
    {
        _globalState = GlobalState.ForWinForms(this, "AdvancedRichTextBox");
        _executionOptions = ProducerExecutionOptions.GetExecutionOptions(_globalState, null);
    }

    [DefaultValue(false)]
    public bool AutoHeight
    {
        get => _autoHeight;
        set => _autoHeight = value;
    }

    protected override void OnTextChanged(EventArgs e)
    {
        base.OnTextChanged(e);

        if (AutoHeight)
            HandleAutoHeight();
    }

    protected override void OnBindingContextChanged(EventArgs e)
    {
        base.OnBindingContextChanged(e);

        if (AutoHeight)
            HandleAutoHeight();
    }

    public void AddLineWrapContextMenuItem()
    {
        // The caption is a resource marker translated once, in the language current at this call;
        // the item starts checked and WordWrap is forced on to match it.
        ToolStripMenuItem lineWrapMenuItem = new ToolStripMenuItem(
            Helpers.Translations.GetTranslation(_globalState, _executionOptions, "{res:fenladex_line_wrap}"),
            null,
            ManageLineWrap)
        {
            Checked = true,
            CheckState = CheckState.Checked,
            ShortcutKeys = Keys.Alt | Keys.W
        };
        lineWrapMenuItem.BackColor = Color.FromKnownColor(KnownColor.Control);

        // A separator is added only when the menu already has items; ContextMenuStrip must be
        // assigned before this call, since the item is added to it in any case.
        if (ContextMenuStrip != null && ContextMenuStrip.Items.Count > 0)
            ContextMenuStrip.Items.Add(new ToolStripSeparator());

        ContextMenuStrip!.Items.Add(lineWrapMenuItem);
        WordWrap = true;
    }

    private void ManageLineWrap(object? sender, EventArgs e)
    {
        if (sender is not ToolStripMenuItem lineWrapMenuItem)
            return;

        // selectionStart is zero before calling text setter if not saved
        int selectionStart = SelectionStart;
        int selectionLength = SelectionLength;
        string currentText = Text;

        WordWrap = !WordWrap;
        Text = currentText; // necessary to prevent auto-scrolling to the top

        SelectionStart = selectionStart;
        SelectionLength = selectionLength;

        if (WordWrap)
        {
            lineWrapMenuItem.Checked = true;
        }
        else
        {
            lineWrapMenuItem.Checked = false;
        }
    }

    private void HandleAutoHeight()
    {
        // Reading Handle creates the window if needed; EM_GETLINECOUNT counts display lines, so
        // wrapped lines count as well.
        int lines = SendMessageA(Handle.ToInt32(), EM_GETLINECOUNT, 0, 0);
        // Each line gets the font height plus 2 pixels, with at least one line: a 15-pixel font
        // and 3 lines give 51 pixels.
        Height = (Font.Height + 2) * Math.Max(1, lines);
    }

    protected override void WndProc(ref Message m)
    {
        switch (m.Msg)
        {
            case 133: // WM_NCCALCSIZE
                WmNCCalcSize(ref m);
                break;
            case 131: // WM_NCPAINT
                WmNCPaint(ref m);
                break;
            case 794: // WM_REFLECT + WM_NOTIFY
                // This message is consumed rather than passed to the base; UpdateStyles re-reads
                // CreateParams so the client-edge style follows the current border decision.
                UpdateStyles();
                break;
            default:
                base.WndProc(ref m);
                break;
        }
    }

    void WmNCCalcSize(ref Message m)
    {
        base.WndProc(ref m);
        if (!ShouldHaveFancyBorder()) return;

        // With WParam zero, LParam points to a single RECT; otherwise it points to an
        // NCCALCSIZE_PARAMS whose first rectangle is the proposed client area.
        bool isRect = m.WParam == IntPtr.Zero;
        NativeMethods.NCCALCSIZE_PARAMS csparams = default;
        NativeMethods.RECT clientRect;
        if (isRect)
        {
            clientRect = (NativeMethods.RECT)(Marshal.PtrToStructure(m.LParam,
                typeof(NativeMethods.RECT)));
        }
        else
        {
            csparams = (NativeMethods.NCCALCSIZE_PARAMS)
                (Marshal.PtrToStructure(m.LParam,
                 typeof(NativeMethods.NCCALCSIZE_PARAMS)));
            clientRect = csparams.rgrc0;
        }
        //Get device context
        IntPtr dc = NativeMethods.GetWindowDC(Handle);

        try
        {
            //Get theme handle
            IntPtr hTheme = NativeMethods.OpenThemeData(Handle, "EDIT");
            // Asks the EDIT theme, part 1 and state 1, for its content rectangle inside
            // clientRect; on any non-zero result the base calculation stays as it is, and the
            // theme handle and DC are released on every path.
            try
            {
                //Calculate client area height needed for a border
                if (NativeMethods.GetThemeBackgroundContentRect(hTheme, dc, 1, 1
                    , ref clientRect, out var contentRect) == 0)
                {
                    //Got clientsize inside element's content area  which can be used directly
                    contentRect.Inflate(-1, -1);
                    // Example: a client rect of (0,0,100,30) with content (2,2,98,28) is shrunk to
                    // (3,3,97,27), so each side's stored width is 3.
                    _nonClientSize = new NativeMethods.RECT(
                        contentRect.Left - clientRect.Left
                        , contentRect.Top - clientRect.Top
                        , clientRect.Right - contentRect.Right
                        , clientRect.Bottom - contentRect.Bottom);
                    if (isRect)
                    {
                        Marshal.StructureToPtr(contentRect, m.LParam, false);
                    }
                    else
                    {
                        csparams.rgrc0 = contentRect;
                        Marshal.StructureToPtr(csparams, m.LParam, false);
                    }
                    //Tell operating system to use the calculated rectangle
                    m.Result = new IntPtr(768); // WVR_REDRAW
                }
            }
            finally
            {
                NativeMethods.CloseThemeData(hTheme);
            }
        }
        finally
        {
            NativeMethods.ReleaseDC(Handle, dc);
        }
    }

    void WmNCPaint(ref Message m)
    {
        base.WndProc(ref m);
        if (!ShouldHaveFancyBorder()) return;

        int EP_EDITTEXT = 1;
        int state;
        if (Enabled)
        {
            if (ReadOnly)
            {
                state = 6; // EBS_READONLY
            }
            else
            {
                state = 1; // EBS_NORMAL
            }
        }
        else
        {
            state = 4; // EBS_DISABLED
        }
        NativeMethods.RECT cbox;
        NativeMethods.GetWindowRect(Handle, out cbox);
        // Converts the screen rectangle to window-relative coordinates: (200,100,300,130) becomes
        // (0,0,100,30).
        cbox.Right -= cbox.Left;
        cbox.Bottom -= cbox.Top;
        cbox.Top = cbox.Left = 0;



        IntPtr dc = NativeMethods.GetWindowDC(Handle);
        try
        {
            // Insetting by the stored border widths gives the client area, which is excluded from
            // clipping so only the border frame is painted over.
            NativeMethods.RECT cboxSize = cbox;
            cboxSize.Left += _nonClientSize.Left;
            cboxSize.Top += _nonClientSize.Top;
            cboxSize.Right -= _nonClientSize.Right;
            cboxSize.Bottom -= _nonClientSize.Bottom;
            NativeMethods.ExcludeClipRect(dc, cboxSize.Left, cboxSize.Top
                , cboxSize.Right, cboxSize.Bottom);

            IntPtr hTheme = NativeMethods.OpenThemeData(Handle, "EDIT");
            try
            {
                //Fill the client area (needed for disabled or read-only state)
                if (NativeMethods.IsThemeBackgroundPartiallyTransparent(hTheme, EP_EDITTEXT, 1) != 0)
                {
                    // Transparent parts of the themed border would otherwise show stale pixels, so
                    // the parent background is drawn underneath first.
                    NativeMethods.DrawThemeParentBackground(Handle, dc, ref cbox);
                }


                //Draw border
                NativeMethods.DrawThemeBackground(hTheme, dc, EP_EDITTEXT, state, ref cbox, IntPtr.Zero);



            }
            finally
            {
                NativeMethods.CloseThemeData(hTheme);
            }
        }
        finally
        {
            NativeMethods.ReleaseDC(Handle, dc);
        }

        m.Result = IntPtr.Zero;
    }

    private bool IsVisualStylesEnabled()
    {
        // When Application.RenderWithVisualStyles exists, its value decides; the version and theme
        // checks below run only if that property lookup fails.
        var property =
        typeof(System.Windows.Forms.Application).GetProperty("RenderWithVisualStyles");
        if (property == null)
        {
            OperatingSystem osInfo = Environment.OSVersion;
            // This path requires NT 5.1 or later, a major version above 5 from DllGetVersion, and
            // an active theme applied to this application; anything else returns false.
            if (osInfo.Platform == PlatformID.Win32NT
                && ((osInfo.Version.Major == 5 && osInfo.Version.Minor >= 1)
                    || osInfo.Version.Major > 5))
            {
                NativeMethods.DLLVersionInfo dvi = new NativeMethods.DLLVersionInfo();
                dvi.cbSize = Marshal.SizeOf(typeof(NativeMethods.DLLVersionInfo));
                int result = NativeMethods.DllGetVersion(ref dvi);
                if (result == 0)
                {
                    return dvi.dwMajorVersion > 5
                            && NativeMethods.IsThemeActive()
                            && NativeMethods.IsAppThemed();
                }
            }
            return false;
        }
        else
        {
            return (bool)(property.GetValue(null, null));
        }
    }

    bool ShouldHaveFancyBorder()
    {
        // Only Fixed3D gets the themed border; None and FixedSingle keep standard drawing.
        return BorderStyle == BorderStyle.Fixed3D && IsVisualStylesEnabled();
    }

    protected override CreateParams CreateParams
    {
        get
        {
            CreateParams cparams = base.CreateParams;
            // XOR clears the client-edge bit because it is applied only when the bit is set; the
            // themed frame replaces that edge.
            if (ShouldHaveFancyBorder() && ((cparams.ExStyle & (int)WindowStylesEx.WS_EX_CLIENTEDGE) == (int)WindowStylesEx.WS_EX_CLIENTEDGE))
            {
                cparams.ExStyle ^= (int)WindowStylesEx.WS_EX_CLIENTEDGE;
            }
            return cparams;
        }
    }
}
